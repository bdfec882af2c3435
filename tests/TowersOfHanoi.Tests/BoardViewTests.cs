/*
 * These tests wire a `HanoiBoardView` directly to a 3-disk engine running at 0.01 s per move, lay
 * it out at 480×560, and feed it synthetic touch events. A separate `BoardLayout` computed for the
 * same size and disk count supplies the touch points, so they land where the view draws its pegs.
 * `Frames` advances the `HostDispatcher` clock so the view's loop runs its animation. The tests
 * then check the engine's phase, held peg, move count and stacks. Private renderer and sound state
 * is read by reflection.
 */
using System.Reflection;
using HeadlessHost;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using TowersOfHanoi.Game;
using TowersOfHanoi.Game.Audio;
using TowersOfHanoi.Game.Rendering;
using TowersOfHanoi.Game.Rules;
using TowersOfHanoi.Game.Settings;
using TowersOfHanoi.Views;
using Windows.Media.Playback;

namespace TowersOfHanoi.Tests;

/// <summary>The board as MainPage joins it: a HanoiBoardView over a TowersEngine and a SoundManager.</summary>
public sealed class BoardViewTests
{
    private readonly HostDispatcher _dispatcher = new();
    private readonly TowersEngine _engine = new();
    private readonly SoundManager _sound = new();
    private readonly HanoiBoardView _view;
    /// <summary>
    /// This layout matches the view's only while both are computed for 480×560 and 3 disks, the
    /// same values given to `Arrange` and `NewGame`.
    /// </summary>
    private readonly BoardLayout _layout = new();

    public BoardViewTests()
    {
        _engine.NewGame(new GameSettings { DiskCount = 3, MoveSeconds = 0.01 });
        _view = new HanoiBoardView(_engine, _sound);
        _view.Arrange(new Rect(0, 0, 480, 560));
        _layout.Compute(480, 560, 3);
        _view.StartLoop();
    }

    /// <summary>
    /// The point sits 10 px above the peg bottom, inside the hit band that the hit-test checks in
    /// `RulesTests` accept.
    /// </summary>
    private SKPoint At(PegIndex peg) => new(_layout.PegX[(int)peg], _layout.PegBottom - 10);

    /// <summary>
    /// A press and a release at the same point with no move between them count as a tap.
    /// </summary>
    private void Tap(PegIndex peg)
    {
        _view.SendTouch(SKTouchAction.Pressed, At(peg));
        _view.SendTouch(SKTouchAction.Released, At(peg));
    }

    private void Frames(double seconds) => _dispatcher.Run(TimeSpan.FromSeconds(seconds));

    /// <summary>
    /// This looks up the private field by name, so renaming `_renderer` breaks these tests at run
    /// time.
    /// </summary>
    private BoardRenderer Renderer => (BoardRenderer)typeof(HanoiBoardView)
        .GetField("_renderer", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(_view)!;

    [Fact]
    public void TapTapMovesTheDiskThroughItsAnimationAndCountsIt()
    {
        Tap(PegIndex.Left);
        Assert.Equal(PegIndex.Left, _engine.HeldPeg);
        Tap(PegIndex.Right);
        Assert.Equal(EnginePhase.Animating, _engine.Phase);
        // 0.3 s is enough for the 0.01 s move to lift, travel and drop before the stacks are read.
        Frames(0.3);
        // Stacks list disks smallest first: disk 1 is the smallest.
        Assert.Equal(new[] { 1 }, _engine.Board.Stacks[(int)PegIndex.Right]);
        Assert.Equal(1, _engine.MovesMade);
        Assert.Equal(EnginePhase.Playing, _engine.Phase);

        // Tapping the peg a disk came from puts it back, uncounted.
        Tap(PegIndex.Left);
        // The first tap lifts disk 2 from Left, and the second puts it straight back without
        // counting a move.
        Tap(PegIndex.Left);
        Assert.Null(_engine.HeldPeg);
        Assert.Equal(1, _engine.MovesMade);
    }

    [Fact]
    public void DragReleasedOverAnotherPegMovesTheDisk()
    {
        _view.SendTouch(SKTouchAction.Pressed, At(PegIndex.Left));
        _view.SendTouch(SKTouchAction.Moved, At(PegIndex.Middle));
        Assert.Equal(PegIndex.Middle, Renderer.HoverPeg);
        _view.SendTouch(SKTouchAction.Released, At(PegIndex.Middle));
        Frames(0.3);
        Assert.Equal(new[] { 1 }, _engine.Board.Stacks[(int)PegIndex.Middle]);
        Assert.Equal(1, _engine.MovesMade);
    }

    [Fact]
    public void RefusedDropStaysHeldAndFlashesThePeg()
    {
        Tap(PegIndex.Left);
        Tap(PegIndex.Right);
        Frames(0.3);
        Tap(PegIndex.Left);
        // Disk 2 is held over Right, where the smaller disk 1 sits, so the drop is refused.
        Tap(PegIndex.Right);

        Assert.Equal(PegIndex.Left, _engine.HeldPeg);
        Assert.Equal(new[] { 2, 3 }, _engine.Board.Stacks[(int)PegIndex.Left]);
        Assert.Equal(PegIndex.Right, Renderer.IllegalPeg);
        // The flash starts at full strength and has faded to 0 within 0.8 s.
        Assert.Equal(1f, Renderer.IllegalFlash);
        Frames(0.8);
        Assert.Equal(0f, Renderer.IllegalFlash);
        Assert.Equal(1, _engine.MovesMade);
    }

    [Fact]
    public void SolveRunsToTheWinAndStopHaltsAfterTheDiskInFlight()
    {
        _engine.StartSolve();
        // Two seconds comfortably covers the 7 moves (2^3 − 1) at 0.01 s each.
        Frames(2);
        Assert.Equal(EnginePhase.Won, _engine.Phase);
        Assert.Equal(7, _engine.MovesMade);
        Assert.Equal(new[] { 1, 2, 3 }, _engine.Board.Stacks[(int)PegIndex.Right]);

        _engine.NewGame(new GameSettings { DiskCount = 3, MoveSeconds = 0.5 });
        _engine.StartSolve();
        Frames(0.1);
        // The stop comes 0.1 s into a 0.5 s move. The phase stays `Solving` until that disk lands,
        // and then exactly one move is counted.
        _engine.StopSolve();
        Assert.Equal(EnginePhase.Solving, _engine.Phase);
        Frames(1);
        Assert.Equal(EnginePhase.Playing, _engine.Phase);
        Assert.Equal(1, _engine.MovesMade);
    }

    /// <summary>
    /// The player pools are keyed by sound name. A sound counts as heard if any player in its pool
    /// is in the `Playing` state.
    /// </summary>
    private bool Playing(string sound) =>
        ((Dictionary<string, List<MediaPlayer>>)typeof(SoundManager)
            .GetField("_pools", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(_sound)!)[sound]
        .Any(p => p.PlaybackSession.PlaybackState == MediaPlaybackState.Playing);

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MoveSoundsReachThePlayerOnlyWithSoundOn(bool enabled)
    {
        // A blocking wait: the player pools are built on the thread pool, and this thread is the
        // dispatcher's, which an await would leave.
#pragma warning disable xUnit1031
        _sound.InitializeAsync().Wait();
#pragma warning restore xUnit1031
        // This is set after initialisation, so the players exist in both cases and only the flag
        // differs.
        _sound.Enabled = enabled;
        Tap(PegIndex.Left);
        Tap(PegIndex.Right);
        Frames(0.3);
        // With sound on, one move leaves both the lift sound and the landing sound playing, and
        // with sound off neither plays.
        Assert.Equal(enabled, Playing("slide_up"));
        Assert.Equal(enabled, Playing("clap"));
    }
}
