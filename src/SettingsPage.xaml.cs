/*
 * A settings screen that loads saved game settings, shows them in a slider, pickers and a switch,
 * and saves each user change straight back to the default directory. A suppress flag keeps the
 * change handlers from reacting to values the code sets itself. After a peg change, both pickers
 * are reset to whatever Clamp leaves. Back and new game both save before going up one level, and
 * new game also sets a flag on MainPage first.
 */
namespace TowersOfHanoi;

public partial class SettingsPage : ContentPage
{
    private readonly Game.Settings.GameSettings _settings;
    /// <summary>
    /// True while code assigns control values, so the handlers return early instead of saving.
    /// </summary>
    private bool _suppress;

    public SettingsPage()
    {
        InitializeComponent();
        _settings = Game.Settings.GameSettings.Load(Game.Settings.GameSettings.DefaultDirectory());

        // Each assignment below can raise a change handler, and the flag makes it return without
        // saving.
        _suppress = true;
        DisksSlider.Value = _settings.DiskCount;
        DisksValueLabel.Text = _settings.DiskCount.ToString();
        StartPicker.ItemsSource = PegNames;
        EndPicker.ItemsSource = PegNames;
        // The index is cast directly to the enum, so it only works if PegNames is in PegIndex
        // order.
        StartPicker.SelectedIndex = (int)_settings.StartPeg;
        EndPicker.SelectedIndex = (int)_settings.EndPeg;
        SoundSwitch.IsToggled = _settings.SoundEnabled;
        SchemePicker.ItemsSource = SchemeNames;
        SchemePicker.SelectedIndex = (int)_settings.ColorScheme;
        _suppress = false;
    }

    private void OnSchemeChanged(object? sender, EventArgs e)
    {
        // A picker reports -1 when nothing is selected, and casting that would give no valid
        // scheme.
        if (_suppress || SchemePicker.SelectedIndex < 0)
            return;
        _settings.ColorScheme = (Game.Settings.ColorScheme)SchemePicker.SelectedIndex;
        Persist();
    }

    private void OnDisksChanged(object? sender, ValueChangedEventArgs e)
    {
        if (_suppress) return;
        // The slider gives a double, so a value of 4.6 becomes 5 disks.
        _settings.DiskCount = (int)Math.Round(e.NewValue);
        DisksValueLabel.Text = _settings.DiskCount.ToString();
        Persist();
    }

    private void OnStartChanged(object? sender, EventArgs e)
    {
        if (_suppress || StartPicker.SelectedIndex < 0) return;
        _settings.StartPeg = (Game.Rules.PegIndex)StartPicker.SelectedIndex;
        _settings.Clamp();
        // Clamp may have moved EndPeg, so the picker is reset under suppression to avoid calling
        // OnEndChanged again.
        _suppress = true;
        EndPicker.SelectedIndex = (int)_settings.EndPeg;
        _suppress = false;
        Persist();
    }

    private void OnEndChanged(object? sender, EventArgs e)
    {
        if (_suppress || EndPicker.SelectedIndex < 0) return;
        _settings.EndPeg = (Game.Rules.PegIndex)EndPicker.SelectedIndex;
        _settings.Clamp();
        _suppress = true;
        StartPicker.SelectedIndex = (int)_settings.StartPeg;
        EndPicker.SelectedIndex = (int)_settings.EndPeg;
        _suppress = false;
        Persist();
    }

    private void OnSoundToggled(object? sender, ToggledEventArgs e)
    {
        if (_suppress) return;
        _settings.SoundEnabled = e.Value;
        Persist();
    }

    private async void OnUserGuideClicked(object? sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(UserGuidePage));
    }

    private async void OnBackClicked(object? sender, EventArgs e)
    {
        Persist();
        await Shell.Current.GoToAsync("..");
    }

    /// <summary>Applies geometry and begins a fresh puzzle on the existing game page.</summary>
    private async void OnNewGameClicked(object? sender, EventArgs e)
    {
        Persist();
        // The flag is set before navigating, so it is already in place when the game page shows
        // again.
        MainPage.PendingNewGame = true;
        await Shell.Current.GoToAsync("..");
    }

    private void Persist()
    {
        _settings.Clamp();
        _settings.Save(Game.Settings.GameSettings.DefaultDirectory());
    }

    /// <summary>
    /// The array order must match the enum values, because the picker indexes are cast to them.
    /// </summary>
    private static readonly string[] PegNames = { "Left", "Middle", "Right" };
    private static readonly string[] SchemeNames = { "Brown", "Silver", "Gold", "Marble", "Light Grey" };
}
