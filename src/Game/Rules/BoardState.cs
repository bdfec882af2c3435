/*
 * Holds the three peg stacks of one puzzle, with index 0 of each list being the top disk. Stacks
 * and MutableStack expose the same lists, so a move made through MutableStack shows in Stacks at
 * once. Clone gives an independent copy for separate changes.
 */
namespace TowersOfHanoi.Game.Rules;

/// <summary>
/// Puzzle state. Disks are 1..N with 1 smallest. Each stack is ordered top → bottom.
/// </summary>
public sealed class BoardState
{
    public int DiskCount { get; }
    public PegIndex StartPeg { get; }
    public PegIndex EndPeg { get; }

    private readonly List<int>[] _stacks;

    public IReadOnlyList<int>[] Stacks { get; }

    public const int PegCount = 3;

    private BoardState(int diskCount, PegIndex start, PegIndex end, List<int>[] stacks)
    {
        DiskCount = diskCount;
        StartPeg = start;
        EndPeg = end;
        _stacks = stacks;
        Stacks = stacks;
    }

    public static BoardState NewGame(int diskCount, PegIndex start, PegIndex end)
    {
        if (diskCount < 1) throw new ArgumentOutOfRangeException(nameof(diskCount));
        if (start == end) throw new ArgumentException("Start and end pegs must differ.", nameof(end));
        List<int>[] stacks = new List<int>[PegCount];
        for (int i = 0; i < PegCount; i++) stacks[i] = new List<int>();
        List<int> startStack = stacks[(int)start];
        // Adding N..1 and then reversing leaves 1, 2, ..., N, so the smallest disk sits at index
        // 0, the top.
        for (int d = diskCount; d >= 1; d--) startStack.Add(d);
        startStack.Reverse();
        return new BoardState(diskCount, start, end, stacks);
    }

    public bool IsWon
    {
        get
        {
            // The puzzle counts as won only when the end peg holds every disk and both other pegs
            // are empty.
            if (_stacks[(int)EndPeg].Count != DiskCount) return false;
            for (int i = 0; i < PegCount; i++)
            {
                if (i == (int)EndPeg) continue;
                if (_stacks[i].Count != 0) return false;
            }
            return true;
        }
    }

    public List<int> MutableStack(PegIndex peg) => _stacks[(int)peg];

    public BoardState Clone()
    {
        List<int>[] copy = new List<int>[PegCount];
        // Each list is copied, so moves made on the clone leave this board unchanged.
        for (int i = 0; i < PegCount; i++) copy[i] = _stacks[i].ToList();
        return new BoardState(DiskCount, StartPeg, EndPeg, copy);
    }
}
