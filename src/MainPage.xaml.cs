/*
 * Runs the Towers of Hanoi game page. It builds an engine, a sound manager and a board view that
 * uses both, then loads saved settings into them. A text HUD is kept in step with the engine's
 * phase and move counts. Settings are read again from disk when the page appears and when a new
 * game starts, so changes saved elsewhere take effect here. Speed-slider changes are saved at
 * once, and the board's loop runs only while the page is shown.
 */
using TowersOfHanoi.Game;
using TowersOfHanoi.Game.Audio;
using TowersOfHanoi.Game.Settings;

namespace TowersOfHanoi;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// A one-shot flag that OnAppearing reads and clears; when it is set, the next appearance
    /// starts a new game from the saved settings.
    /// </summary>
    public static bool PendingNewGame { get; set; }

    private readonly TowersEngine _engine = new();
    private readonly SoundManager _sound = new();
    private readonly GameSettings _settings;
    private Views.HanoiBoardView _board;

    public MainPage()
    {
        InitializeComponent();

        _settings = GameSettings.Load(GameSettings.DefaultDirectory());
        _engine.NewGame(_settings);
        _sound.Enabled = _settings.SoundEnabled;
        // Settings keep the speed as a double, while the engine takes a float.
        _engine.MoveSeconds = (float)_settings.MoveSeconds;
        SpeedSlider.Value = _settings.MoveSeconds;

        _board = new Views.HanoiBoardView(_engine, _sound);
        CanvasHost.Content = _board;
        _engine.StateChanged += OnEngineState;

        // The board already exists at this point, so ApplyTheme passes the scheme to it instead of
        // skipping it as null.
        ApplyTheme(_settings.ColorScheme);
        RefreshHud();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // Reload the colour scheme in case Settings were changed while this page was hidden.
        var fresh = GameSettings.Load(GameSettings.DefaultDirectory());
        _settings.ColorScheme = fresh.ColorScheme;
        _settings.SoundEnabled = fresh.SoundEnabled;
        _sound.Enabled = _settings.SoundEnabled;
        ApplyTheme(_settings.ColorScheme);

        _board?.StartLoop();
        // Sound is enabled or disabled from settings before this await, so the flag is in place
        // before initialisation.
        await _sound.InitializeAsync();

        if (PendingNewGame)
        {
            // The flag is cleared before the game starts, so a later appearance does not start
            // another one.
            PendingNewGame = false;
            StartNewGameFromSettings();
        }

        RefreshHud();
    }

    protected override void OnDisappearing()
    {
        _board?.StopLoop();
        base.OnDisappearing();
    }

    private async void OnSettingsClicked(object? sender, EventArgs e)
        => await Shell.Current.GoToAsync(nameof(SettingsPage));

    public void StartNewGameFromSettings() => OnNewGameClicked(this, EventArgs.Empty);

    private void OnNewGameClicked(object? sender, EventArgs e)
    {
        // "New Game" always starts a fresh playthrough of the configured puzzle.
        var fresh = GameSettings.Load(GameSettings.DefaultDirectory());
        _settings.DiskCount = fresh.DiskCount;
        _settings.StartPeg = fresh.StartPeg;
        _settings.EndPeg = fresh.EndPeg;
        _settings.SoundEnabled = fresh.SoundEnabled;
        _settings.ColorScheme = fresh.ColorScheme;
        // Speed comes from the slider, not the file, and the merged settings are then written back
        // to disk.
        _settings.MoveSeconds = SpeedSlider.Value;
        _settings.Save(GameSettings.DefaultDirectory());

        _sound.Enabled = _settings.SoundEnabled;
        ApplyTheme(_settings.ColorScheme);
        // The engine is reset only after every setting has been merged, so the new game uses the
        // loaded disk count and pegs.
        _engine.NewGame(_settings);
        RefreshHud();
    }

    private void ApplyTheme(ColorScheme scheme)
    {
        if (_board is not null)
            _board.ColorScheme = scheme;

        // Marble and LightGrey get light page colours; every other scheme gets dark ones.
        var isLight = scheme is ColorScheme.Marble or ColorScheme.LightGrey;
        BackgroundColor = isLight ? Color.FromArgb("#D8D8DC") : Color.FromArgb("#2B1C10");
        CanvasHost.BackgroundColor = isLight ? Color.FromArgb("#C8C8CC") : Color.FromArgb("#1E140C");
    }

    private void OnSolveClicked(object? sender, EventArgs e)
    {
        _engine.StartSolve();
        RefreshHud();
    }

    private void OnStopClicked(object? sender, EventArgs e)
    {
        _engine.StopSolve();
        RefreshHud();
    }

    private void OnSpeedChanged(object? sender, ValueChangedEventArgs e)
    {
        SpeedValueLabel.Text = $"{e.NewValue:0.00} s / move";
        _engine.MoveSeconds = (float)e.NewValue;
        _settings.MoveSeconds = e.NewValue;
        _settings.Save(GameSettings.DefaultDirectory());
    }

    /// <summary>
    /// Posts the refresh to the UI thread, whatever thread raises StateChanged.
    /// </summary>
    private void OnEngineState()
        => MainThread.BeginInvokeOnMainThread(RefreshHud);

    private void RefreshHud()
    {
        MovesLabel.Text = $"Moves {FormatCount(_engine.MovesMade)} / {FormatCount(_engine.MinimumMoves)}";
        // Solve is enabled only while Playing and Stop only while Solving, so both are disabled
        // once the game is Won.
        StopButton.IsEnabled = _engine.Phase == EnginePhase.Solving;
        SolveButton.IsEnabled = _engine.Phase == EnginePhase.Playing;

        // A win counts as perfect only at the minimum: 7 moves against a minimum of 7 adds
        // "Perfect.", while 9 against 7 does not.
        StatusLabel.Text = _engine.Phase switch
        {
            EnginePhase.Solving => $"Computer solving… {FormatCount(_engine.MovesMade)} of {FormatCount(_engine.MinimumMoves)}",
            EnginePhase.Won => _engine.MovesMade == _engine.MinimumMoves
                ? $"Solved in {FormatCount(_engine.MovesMade)} moves. Perfect."
                : $"Solved in {FormatCount(_engine.MovesMade)} moves.",
            _ => $"Move the stack from {Name(_engine.Board.StartPeg)} to {Name(_engine.Board.EndPeg)}",
        };
    }

    /// <summary>
    /// Every peg other than Left or Middle is shown as "Right".
    /// </summary>
    private static string Name(Game.Rules.PegIndex peg) => peg switch
    {
        Game.Rules.PegIndex.Left => "Left",
        Game.Rules.PegIndex.Middle => "Middle",
        _ => "Right",
    };

    /// <summary>
    /// "N0" adds digit grouping with no decimals, so 1023 shows as "1,023" under an English
    /// culture.
    /// </summary>
    private static string FormatCount(long n) => n.ToString("N0");
}
