namespace TowersOfHanoi.Game.Rules;

public static class MoveValidator
{
    /// <summary>
    /// Standard Hanoi restriction: any disk on any peg. Only a smaller disk may sit on a larger one.
    /// </summary>
    public static bool CanMove(BoardState board, PegIndex from, PegIndex to)
    {
        if (from == to) return false;
        var src = board.Stacks[(int)from];
        if (src.Count == 0) return false;
        var dst = board.Stacks[(int)to];
        if (dst.Count == 0) return true;
        // Index 0 is the top disk, and a lower number means a smaller disk.
        return src[0] < dst[0];
    }

    public static bool TryMove(BoardState board, PegIndex from, PegIndex to)
    {
        if (!CanMove(board, from, to)) return false;
        int disk = board.MutableStack(from)[0];
        board.MutableStack(from).RemoveAt(0);
        board.MutableStack(to).Insert(0, disk);
        return true;
    }

    public static long MinimumMoves(int diskCount)
    {
        if (diskCount < 1 || diskCount > 62) throw new ArgumentOutOfRangeException(nameof(diskCount));
        // 2^n - 1; for 7 disks this gives 127.
        return (1L << diskCount) - 1;
    }
}
