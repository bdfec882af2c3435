/*
 * Produces Tower of Hanoi moves in two ways. GetOptimalMove computes the k-th move of a full
 * start-to-end transfer without simulating it. MovesToGoal reads the live board and lazily yields
 * moves that finish the puzzle from its current position.
 */
using TowersOfHanoi.Game.Rules;

namespace TowersOfHanoi.Game.Solver;

/// <summary>
/// Closed-form optimal Tower of Hanoi moves between two arbitrary pegs,
/// independent of where the game currently stands.
/// </summary>
public static class HanoiSolver
{
    public static PegMove GetOptimalMove(int diskCount, PegIndex start, PegIndex end, long moveIndex1Based)
    {
        if (start == end)
            throw new ArgumentException("Start and end pegs must differ.", nameof(end));
        if (diskCount < 1 || diskCount > 62)
            throw new ArgumentOutOfRangeException(nameof(diskCount));

        long total = MoveValidator.MinimumMoves(diskCount);
        if (moveIndex1Based < 1 || moveIndex1Based > total)
            throw new ArgumentOutOfRangeException(nameof(moveIndex1Based));

        long k = moveIndex1Based;
        // For k = 1 these give 0 to 2, and for k = 2 they give 0 to 1, which fits an odd-sized
        // tower ending on peg 2. Even sizes swap pegs 1 and 2 below, so their first move goes to
        // the spare.
        int a = (int)((k & (k - 1)) % 3);
        int b = (int)(((k | (k - 1)) + 1) % 3);
        if ((diskCount & 1) == 0)
        {
            a = SwapSpareEnd(a);
            b = SwapSpareEnd(b);
        }

        PegIndex spare = Other(start, end);
        return new PegMove(MapCanonical(a, start, spare, end), MapCanonical(b, start, spare, end));
    }

    /// <summary>Optimal solution from the live board.</summary>
    public static IEnumerable<PegMove> MovesToGoal(BoardState board)
    {
        // loc maps each disk number to its peg, and index 0 is unused.
        PegIndex[] loc = new PegIndex[board.DiskCount + 1];
        for (int p = 0; p < BoardState.PegCount; p++)
            foreach (int disk in board.Stacks[p])
                loc[disk] = (PegIndex)p;

        foreach (PegMove move in MoveTower(board.DiskCount, board.EndPeg, loc))
            yield return move;
    }

    private static IEnumerable<PegMove> MoveTower(int disk, PegIndex dest, PegIndex[] loc)
    {
        if (disk < 1)
            yield break;
        // To place disk d on dest when it sits elsewhere, the smaller disks go to the third peg,
        // then d moves, then the smaller disks follow onto dest. loc is updated only when the
        // consumer resumes after the yield, so the moves must be read in order.
        PegIndex current = loc[disk];
        if (current != dest)
        {
            PegIndex spare = Other(current, dest);
            foreach (PegMove move in MoveTower(disk - 1, spare, loc))
                yield return move;
            yield return new PegMove(current, dest);
            loc[disk] = dest;
        }
        foreach (PegMove move in MoveTower(disk - 1, dest, loc))
            yield return move;
    }

    private static int SwapSpareEnd(int peg) => peg == 0 ? 0 : 3 - peg;

    private static PegIndex MapCanonical(int canonical, PegIndex start, PegIndex spare, PegIndex end)
    {
        return canonical switch
        {
            0 => start,
            1 => spare,
            _ => end,
        };
    }

    /// <summary>
    /// Relies on the three peg values 0, 1 and 2 summing to 3, and needs a and b to differ.
    /// </summary>
    private static PegIndex Other(PegIndex a, PegIndex b) => (PegIndex)(3 - (int)a - (int)b);
}
