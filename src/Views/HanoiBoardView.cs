using System.Diagnostics;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using TowersOfHanoi.Game;
using TowersOfHanoi.Game.Audio;
using TowersOfHanoi.Game.Rendering;
using TowersOfHanoi.Game.Rules;
using TowersOfHanoi.Game.Settings;

namespace TowersOfHanoi.Views;

/// <summary>
/// The playfield: paints the engine every frame and turns touches into picks and drops. A press on
/// a peg lifts its top disk; a tap on another peg, or a drag released over it, drops the disk there.
/// </summary>
public sealed class HanoiBoardView : SKCanvasView
{
    /// <summary>
    /// An illegal drop lights the peg at full strength, fading to nothing over this many seconds.
    /// </summary>
    private const float IllegalFlashSeconds = 0.6f;

    private readonly TowersEngine _engine;
    private readonly BoardLayout _layout = new();
    private readonly BoardRenderer _renderer = new();
    private readonly Stopwatch _frameClock = new();
    private IDispatcherTimer? _timer;
    /// <summary>
    /// While a drag is on: the disk lifted by the press, and where the pointer holds it.
    /// </summary>
    private int? _pointerDisk;
    private SKPoint? _heldPointer;

    public HanoiBoardView(TowersEngine engine, SoundManager sound)
    {
        _engine = engine;
        EnableTouchEvents = true;
        _engine.SoundRequested += sound.Play;
        _engine.StateChanged += InvalidateSurface;
    }

    public ColorScheme ColorScheme
    {
        get => _renderer.Theme.Scheme;
        set
        {
            _renderer.SetScheme(value);
            InvalidateSurface();
        }
    }

    /// <summary>About 60 frames a second, on the dispatcher's timer.</summary>
    public void StartLoop()
    {
        if (_timer is null)
        {
            _timer = Dispatcher.CreateTimer();
            _timer.Interval = TimeSpan.FromMilliseconds(16);
            _timer.Tick += (_, _) => OnFrame();
        }
        _frameClock.Restart();
        _timer.Start();
    }

    public void StopLoop() => _timer?.Stop();

    private void OnFrame()
    {
        float dt = (float)_frameClock.Elapsed.TotalSeconds;
        _frameClock.Restart();
        _engine.Update(dt);
        _renderer.IllegalFlash = Math.Max(0f, _renderer.IllegalFlash - dt / IllegalFlashSeconds);
        InvalidateSurface();
    }

    protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
    {
        _layout.Compute(e.Info.Width, e.Info.Height, _engine.Board.DiskCount);
        _renderer.Draw(e.Surface.Canvas, e.Info, _layout, _engine, _heldPointer, _pointerDisk);
    }

    protected override void OnTouch(SKTouchEventArgs e)
    {
        e.Handled = true;
        PegIndex? peg = _layout.HitTest(e.Location.X, e.Location.Y);
        switch (e.ActionType)
        {
            case SKTouchAction.Pressed when _engine.HeldPeg is null:
                if (peg is { } from && _engine.TryPick(from))
                    _pointerDisk = _engine.Board.Stacks[(int)from][0];
                break;
            case SKTouchAction.Pressed:
                if (peg is { } to)
                    Drop(to);
                break;
            case SKTouchAction.Moved:
                _renderer.HoverPeg = peg;
                if (_pointerDisk is not null)
                    _heldPointer = e.Location;
                break;
            case SKTouchAction.Released:
                // Only a drag drops on release; a press and release on one peg leaves the disk held.
                if (_heldPointer is not null && peg is { } target && target != _engine.HeldPeg)
                    Drop(target);
                _pointerDisk = null;
                _heldPointer = null;
                break;
        }
        InvalidateSurface();
    }

    /// <summary>A refused drop keeps the disk held and flashes the peg it was refused on.</summary>
    private void Drop(PegIndex peg)
    {
        if (_engine.TryDrop(peg) || _engine.HeldPeg is null)
            return;
        _renderer.IllegalPeg = peg;
        _renderer.IllegalFlash = 1f;
    }
}
