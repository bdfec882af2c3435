/*
 * Sets up the shell and registers the settings and guide pages as navigation routes.
 */
namespace TowersOfHanoi;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();
        Routing.RegisterRoute(nameof(SettingsPage), typeof(SettingsPage));
        Routing.RegisterRoute(nameof(UserGuidePage), typeof(UserGuidePage));
    }
}
