/*
 * Shows the UserGuide text in the page's label once it is built.
 */
namespace TowersOfHanoi;

public partial class UserGuidePage : ContentPage
{
    public UserGuidePage()
    {
        InitializeComponent();
        GuideLabel.Text = UserGuide.Text;
    }
}
