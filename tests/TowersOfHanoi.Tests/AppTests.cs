/*
 * These tests drive the whole app through a HeadlessHost `Host` using text commands such as
 * "click", "set" and "wait", then read labels, buttons and the current page type. The constructor
 * deletes the settings directory before it builds the `Host`, so each test starts from defaults.
 * Under those defaults "Moves 0 / 127" is the minimum for seven disks (2^7 − 1). Persistence is
 * checked by reloading `GameSettings` from disk or by building a second `Host`.
 */
using HeadlessHost;
using TowersOfHanoi.Game.Rules;
using TowersOfHanoi.Game.Settings;

namespace TowersOfHanoi.Tests;

/// <summary>The app as MauiProgram builds it, run through its host stand-in.</summary>
public sealed class AppTests
{
    private readonly Host _host;
    /// <summary>
    /// Shared by every `Run` call for the test's whole life, so one stray message also fails every
    /// later check.
    /// </summary>
    private readonly StringWriter _output = new();

    public AppTests()
    {
        // This must come before the `Host` is built, or the app would start from whatever an
        // earlier test saved.
        TestSetup.ClearSettings();
        _host = new Host();
    }

    private void Run(params string[] commands)
    {
        foreach (string command in commands)
            _host.Run(command, _output);
        // The host writes nothing for commands it accepts, so any text here means a command was
        // rejected or failed.
        Assert.Equal("", _output.ToString());
    }

    private string Text(string label) => _host.Page.FindByName<Label>(label).Text;

    /// <summary>
    /// This reads the file the app wrote, so it checks what was persisted, not what the pages hold
    /// in memory.
    /// </summary>
    private static GameSettings Saved() => GameSettings.Load(GameSettings.DefaultDirectory());

    [Fact]
    public void StartShowsTheClassicPuzzleReadyToPlay()
    {
        Assert.IsType<MainPage>(_host.Page);
        Assert.Equal("Moves 0 / 127", Text("MovesLabel"));
        Assert.Equal("Move the stack from Left to Right", Text("StatusLabel"));
        Assert.True(_host.Page.FindByName<Button>("SolveButton").IsEnabled);
        Assert.False(_host.Page.FindByName<Button>("StopButton").IsEnabled);
    }

    [Fact]
    public void NewGameStartsThePuzzleTheSettingsFileHolds()
    {
        // With 3 disks the target becomes 2^3 − 1 = 7 moves, and the pegs show that New Game reads
        // the file rather than the running game.
        new GameSettings { DiskCount = 3, StartPeg = PegIndex.Middle, EndPeg = PegIndex.Left }
            .Save(GameSettings.DefaultDirectory());
        Run("click New Game");
        Assert.Equal("Moves 0 / 7", Text("MovesLabel"));
        Assert.Equal("Move the stack from Middle to Left", Text("StatusLabel"));
    }

    [Fact]
    public void SolveFinishesThePuzzleAndIsThenOff()
    {
        // The speed is set on the main page before switching to settings. At 0.01 s a move, two
        // disks need 3 moves, which fit well inside the one-second wait.
        Run("set SpeedSlider 0.01", "click SettingsButton", "set DisksSlider 2", "click New Game");
        Run("click Solve", "wait 1");
        Assert.Equal("Solved in 3 moves. Perfect.", Text("StatusLabel"));
        Assert.False(_host.Page.FindByName<Button>("SolveButton").IsEnabled);
        Assert.False(_host.Page.FindByName<Button>("StopButton").IsEnabled);
    }

    [Fact]
    public void SettingsAreSavedAndApplyOnlyToTheNextGame()
    {
        Run("click SettingsButton");
        Assert.IsType<SettingsPage>(_host.Page);
        // Index 0 is Left, which is already the start peg. The saved end peg therefore comes out
        // as Middle, and the picker is moved to index 1.
        Run("set DisksSlider 3", "set EndPicker 0", "set SchemePicker 4", "set SoundSwitch off");
        var saved = Saved();
        Assert.Equal((3, PegIndex.Left, PegIndex.Middle, ColorScheme.LightGrey, false),
            (saved.DiskCount, saved.StartPeg, saved.EndPeg, saved.ColorScheme, saved.SoundEnabled));
        Assert.Equal(1, _host.Page.FindByName<Picker>("EndPicker").SelectedIndex);

        // The running game keeps its 127-move target, but the colour scheme reaches the board at
        // once.
        Run("click Back");
        Assert.Equal("Moves 0 / 127", Text("MovesLabel"));
        Assert.Equal(ColorScheme.LightGrey, _host.Board.ColorScheme);

        Run("click SettingsButton", "click New Game");
        Assert.IsType<MainPage>(_host.Page);
        Assert.Equal("Moves 0 / 7", Text("MovesLabel"));
        Assert.Equal("Move the stack from Left to Middle", Text("StatusLabel"));
    }

    [Fact]
    public void HowToPlayShowsTheGuide()
    {
        Run("click SettingsButton", "click How to Play");
        Assert.IsType<UserGuidePage>(_host.Page);
        Assert.Equal(UserGuide.Text, Text("GuideLabel"));
    }

    [Fact]
    public void SpeedIsShownSavedAndLoadedAtTheNextStart()
    {
        Run("set SpeedSlider 0.5");
        Assert.Equal("0.50 s / move", Text("SpeedValueLabel"));
        Assert.Equal(0.5, Saved().MoveSeconds);
        // A second `Host` has to load the saved 0.5 from the file to set its slider.
        Assert.Equal(0.5, new Host().Page.FindByName<Slider>("SpeedSlider").Value);
    }
}
