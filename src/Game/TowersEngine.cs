/*
 * Runs one game as a state machine over EnginePhase, turning pick/drop input or the solver's move
 * stream into animated disk moves. Each move takes the disk off its source stack at once and holds
 * it only in Motion while Update advances the animation. CompleteMotion then inserts it on the
 * destination. While solving, each finished move sets a pending flag so that the next Update
 * starts the following solver move. StateChanged fires after visible changes, and SoundRequested
 * names the sound to play.
 */
using TowersOfHanoi.Game.Animation;
using TowersOfHanoi.Game.Rules;
using TowersOfHanoi.Game.Settings;
using TowersOfHanoi.Game.Solver;

namespace TowersOfHanoi.Game;

public sealed class TowersEngine
{
    /// <summary>
    /// Holds the lazy solver sequence; it is disposed and cleared whenever solving ends or
    /// restarts.
    /// </summary>
    private IEnumerator<PegMove>? _solveMoves;
    /// <summary>
    /// Set by StopSolve while a move is still animating, so that CompleteMotion returns to Playing
    /// instead of continuing.
    /// </summary>
    private bool _stopAfterMotion;
    private bool _pendingSolverStep;

    public EnginePhase Phase { get; private set; }
    public BoardState Board { get; private set; } = BoardState.NewGame(GameSettings.DefaultDisks, PegIndex.Left, PegIndex.Right);
    public long MinimumMoves { get; private set; } = MoveValidator.MinimumMoves(GameSettings.DefaultDisks);
    public float MoveSeconds { get; set; } = (float)GameSettings.DefaultMoveSeconds;

    public DiskMotion? Motion { get; private set; }
    public PegIndex? HeldPeg { get; private set; }
    public long MovesMade { get; private set; }

    /// <summary>"clap", "win", "illegal", "slide_up", "slide_down"</summary>
    public event Action<string>? SoundRequested;
    public event Action? StateChanged;

    public void NewGame(GameSettings settings)
    {
        // Clamp mutates the caller's settings, so the board and MinimumMoves both use the repaired
        // disk count.
        settings.Clamp();
        StopSolveEnumerator();
        Board = BoardState.NewGame(settings.DiskCount, settings.StartPeg, settings.EndPeg);
        Phase = EnginePhase.Playing;
        Motion = null;
        HeldPeg = null;
        MovesMade = 0;
        MinimumMoves = MoveValidator.MinimumMoves(settings.DiskCount);
        MoveSeconds = (float)settings.MoveSeconds;
        _stopAfterMotion = false;
        _pendingSolverStep = false;
        RaiseState();
    }

    public bool TryPick(PegIndex peg)
    {
        if (Phase != EnginePhase.Playing) return false;
        if (Board.Stacks[(int)peg].Count == 0) return false;
        HeldPeg = peg;
        RaiseState();
        return true;
    }

    public bool TryDrop(PegIndex peg)
    {
        if (Phase != EnginePhase.Playing || HeldPeg is null) return false;
        PegIndex from = HeldPeg.Value;
        // Dropping on the peg that was picked cancels the pick and counts as handled.
        if (from == peg)
        {
            CancelPick();
            return true;
        }
        if (!MoveValidator.CanMove(Board, from, peg))
        {
            // An illegal drop keeps HeldPeg set, so the player can still drop on another peg.
            SoundRequested?.Invoke("illegal");
            RaiseState();
            return false;
        }
        BeginMove(from, peg, playLiftSound: false);
        return true;
    }

    public void CancelPick()
    {
        if (HeldPeg is null) return;
        HeldPeg = null;
        RaiseState();
    }

    public void StartSolve()
    {
        if (Phase == EnginePhase.Solving || Phase == EnginePhase.Animating || Phase == EnginePhase.Won)
            return;
        HeldPeg = null;
        // A board that is already finished goes straight to Won without creating a solver.
        if (Board.IsWon)
        {
            Phase = EnginePhase.Won;
            RaiseState();
            return;
        }
        StopSolveEnumerator();
        _solveMoves = HanoiSolver.MovesToGoal(Board).GetEnumerator();
        Phase = EnginePhase.Solving;
        _stopAfterMotion = false;
        _pendingSolverStep = false;
        TryStartNextSolveMove();
    }

    public void StopSolve()
    {
        if (Phase != EnginePhase.Solving) return;
        _stopAfterMotion = true;
        _pendingSolverStep = false;
        StopSolveEnumerator();
        // With no disk in flight, solving ends now. Otherwise Phase stays Solving until
        // CompleteMotion sees the stop flag.
        if (Motion is null)
        {
            Phase = Board.IsWon ? EnginePhase.Won : EnginePhase.Playing;
            _stopAfterMotion = false;
            RaiseState();
        }
    }

    public void Update(float dt)
    {
        if (dt < 0f) dt = 0f;
        if (Motion is not null)
        {
            var wasPhase = Motion.Current;
            bool dropped = Motion.DropStarted;
            Motion.Update(dt, MoveSeconds);
            // slide_down is requested once, on the update where DropStarted first turns true.
            if (!dropped && Motion.DropStarted)
                SoundRequested?.Invoke("slide_down");
            if (Motion.IsComplete)
            {
                CompleteMotion();
                return;
            }
            if (Motion.Current != wasPhase)
                RaiseState();
            return;
        }

        if (Phase == EnginePhase.Solving && _pendingSolverStep && !_stopAfterMotion)
            TryStartNextSolveMove();
    }

    private void BeginMove(PegIndex from, PegIndex to, bool playLiftSound)
    {
        // The disk leaves its source stack here and is on no stack until CompleteMotion inserts
        // it.
        var source = Board.MutableStack(from);
        int disk = source[0];
        source.RemoveAt(0);
        HeldPeg = null;
        Motion = new DiskMotion(disk, from, to, playLiftSound);
        // Solver moves keep Phase as Solving, while manual moves switch it to Animating.
        Phase = Phase == EnginePhase.Solving ? EnginePhase.Solving : EnginePhase.Animating;
        SoundRequested?.Invoke("slide_up");
        RaiseState();
    }

    private void CompleteMotion()
    {
        var mover = Motion!;
        Board.MutableStack(mover.To).Insert(0, mover.Disk);
        Motion = null;
        MovesMade++;
        SoundRequested?.Invoke("clap");

        // The win check runs before the solving branch, so the last move of a solve or a manual
        // game ends in Won, with the clap sound followed by the win sound.
        if (Board.IsWon)
        {
            StopSolveEnumerator();
            Phase = EnginePhase.Won;
            SoundRequested?.Invoke("win");
            _pendingSolverStep = false;
            RaiseState();
            return;
        }

        if (Phase == EnginePhase.Solving)
        {
            if (_stopAfterMotion)
            {
                Phase = EnginePhase.Playing;
                _stopAfterMotion = false;
                _pendingSolverStep = false;
            }
            else
            {
                // The next solver move starts on the following Update, not inside this call.
                _pendingSolverStep = true;
            }
        }
        else
        {
            Phase = EnginePhase.Playing;
        }
        RaiseState();
    }

    private void TryStartNextSolveMove()
    {
        _pendingSolverStep = false;
        // An exhausted sequence ends solving as either Won or Playing, depending on the board.
        if (_solveMoves is null || !_solveMoves.MoveNext())
        {
            StopSolveEnumerator();
            Phase = Board.IsWon ? EnginePhase.Won : EnginePhase.Playing;
            RaiseState();
            return;
        }
        PegMove move = _solveMoves.Current;
        if (!MoveValidator.CanMove(Board, move.From, move.To))
        {
            // Board already diverged from the canonical solution — hand control back.
            StopSolveEnumerator();
            Phase = EnginePhase.Playing;
            RaiseState();
            return;
        }
        BeginMove(move.From, move.To, playLiftSound: true);
    }

    private void StopSolveEnumerator()
    {
        _solveMoves?.Dispose();
        _solveMoves = null;
    }

    private void RaiseState() => StateChanged?.Invoke();
}
