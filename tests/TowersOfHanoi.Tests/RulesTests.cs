/*
 * These tests cover the game logic without any view. The solver is replayed through
 * `MoveValidator` from a partly played position, `GameSettings` clamping and loading are checked,
 * `BoardLayout` hit-testing is probed at pegs, gaps and outside the band, and `DiskMotion` is
 * stepped through its phases. Each test builds its own objects, and the load test uses a fresh
 * temporary directory.
 */
using TowersOfHanoi.Game.Animation;
using TowersOfHanoi.Game.Rendering;
using TowersOfHanoi.Game.Rules;
using TowersOfHanoi.Game.Settings;
using TowersOfHanoi.Game.Solver;

namespace TowersOfHanoi.Tests;

public sealed class RulesTests
{
    [Fact]
    public void SolverFinishesLegallyFromAMixedPosition()
    {
        // The puzzle has 4 disks going from Left to Middle. After the three moves below, Left
        // holds {1,3,4}, Middle holds {2} and Right is empty.
        var board = BoardState.NewGame(4, PegIndex.Left, PegIndex.Middle);
        Assert.True(MoveValidator.TryMove(board, PegIndex.Left, PegIndex.Right));
        Assert.True(MoveValidator.TryMove(board, PegIndex.Left, PegIndex.Middle));
        Assert.True(MoveValidator.TryMove(board, PegIndex.Right, PegIndex.Left));

        int moves = 0;
        // Each solver move is replayed through `TryMove`, so the first illegal one fails and names
        // the move.
        foreach (PegMove move in HanoiSolver.MovesToGoal(board))
        {
            Assert.True(MoveValidator.TryMove(board, move.From, move.To), $"illegal {move}");
            moves++;
        }
        Assert.True(board.IsWon);
        Assert.Equal(new[] { 1, 2, 3, 4 }, board.Stacks[(int)PegIndex.Middle]);
        // `MinimumMoves(4)` is 15 from a fresh start, and this position is already on the way.
        Assert.True(moves < MoveValidator.MinimumMoves(4));
    }

    [Fact]
    public void ClampRepairsEveryOutOfRangeValue()
    {
        // Each field is out of range: 1 disk becomes 2, 0 s becomes 0.01, an end peg equal to the
        // start (Right) becomes Left, and scheme 9 falls back to Brown.
        var low = new GameSettings { DiskCount = 1, MoveSeconds = 0, StartPeg = PegIndex.Right, EndPeg = PegIndex.Right, ColorScheme = (ColorScheme)9 };
        low.Clamp();
        Assert.Equal((2, 0.01, PegIndex.Left, ColorScheme.Brown), (low.DiskCount, low.MoveSeconds, low.EndPeg, low.ColorScheme));

        // 40 disks becomes 16, 9 s becomes 2.0 and peg 7 becomes Left. The end peg then equals the
        // start, so it becomes Middle.
        var high = new GameSettings { DiskCount = 40, MoveSeconds = 9, StartPeg = (PegIndex)7, EndPeg = PegIndex.Left };
        high.Clamp();
        Assert.Equal((16, 2.0, PegIndex.Left, PegIndex.Middle), (high.DiskCount, high.MoveSeconds, high.StartPeg, high.EndPeg));
    }

    [Fact]
    public void LoadFallsBackToDefaultsOnACorruptFile()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // The JSON is cut off mid-value, so it cannot be parsed.
        File.WriteAllText(Path.Combine(dir, GameSettings.FileName), "{ \"DiskCount\": ");
        var loaded = GameSettings.Load(dir);
        Assert.Equal((GameSettings.DefaultDisks, PegIndex.Left, PegIndex.Right), (loaded.DiskCount, loaded.StartPeg, loaded.EndPeg));
    }

    [Fact]
    public void HitTestFindsPegsButNotTheGapsOrOutsideTheBand()
    {
        var layout = new BoardLayout();
        layout.Compute(480, 560, 7);
        float y = layout.PegBottom - 5;
        // 20 px to either side of a peg's centre still hits, so each peg has a band wider than the
        // peg itself.
        Assert.Equal(PegIndex.Left, layout.HitTest(layout.PegX[0] + 20, y));
        Assert.Equal(PegIndex.Right, layout.HitTest(layout.PegX[2] - 20, y));
        // The midpoint between two pegs is a gap. The next two probes sit four radii above the peg
        // top and one pixel below the base.
        Assert.Null(layout.HitTest((layout.PegX[0] + layout.PegX[1]) / 2, y));
        Assert.Null(layout.HitTest(layout.PegX[1], layout.PegTop - layout.PegRadius * 4));
        Assert.Null(layout.HitTest(layout.PegX[1], layout.BaseTop + layout.BaseHeight + 1));
    }

    [Fact]
    public void DiskMotionLiftsGlidesAndDropsOnePhaseAFrameAtMost()
    {
        var motion = new DiskMotion(1, PegIndex.Left, PegIndex.Right, playLiftSound: true);
        // 0.15 s lands at `PhaseT` 0.5 within Lift, so Lift lasts 0.3 s here.
        motion.Update(0.15f, 1f);
        Assert.Equal((DiskMotion.Phase.Lift, 0.5f), (motion.Current, motion.PhaseT));
        // Even a 5 s step only reaches the start of Travel: one update crosses at most one phase
        // boundary.
        motion.Update(5f, 1f);
        Assert.Equal((DiskMotion.Phase.Travel, 0f), (motion.Current, motion.PhaseT));
        Assert.False(motion.DropStarted);
        // 0.38 s finishes Travel, enters Drop and sets `DropStarted`. A further 0.32 s completes
        // the drop and seats the disk.
        motion.Update(0.38f, 1f);
        Assert.Equal(DiskMotion.Phase.Drop, motion.Current);
        Assert.True(motion.DropStarted);
        Assert.False(motion.IsComplete);
        motion.Update(0.32f, 1f);
        Assert.True(motion.IsComplete && motion.Seated);
    }
}
