/*
 * Holds the in-app help text as a single constant string.
 */
namespace TowersOfHanoi;

public static class UserGuide
{
    /// <summary>
    /// The raw literal strips the indentation of its closing quotes from every line, so the text
    /// starts flush left. Its figures fit 2ⁿ − 1: seven disks give 127 moves and sixteen give
    /// 65,535. The disk and speed ranges it states are prose only; nothing in this class checks
    /// them.
    /// </summary>
    public const string Text = """
        Towers of Hanoi

        A wooden puzzle first sold in 1883. Three pegs sit on a block. A stack of disks starts on one peg, largest on the bottom and smallest on top. Move the whole stack to another peg.

        Rules
        • Move only one disk at a time.
        • Only the top disk of a peg can move.
        • Never put a larger disk on a smaller disk.

        How to play
        • Tap a peg to pick up its top disk, then tap another peg to set it down.
        • Or press a disk, drag it to another peg, and release.
        • An illegal drop stays in your hand and makes a dull thunk.

        Options
        • Disks: 2 to 16. Seven is the classic toy (127 moves).
        • Start peg and end peg: Left, Middle, or Right.
        • Solve lets the computer finish from the current position. Stop cancels.
        • The Speed slider (0.01–2.00 seconds per move) stays live while the computer is solving. Disks always animate — they never teleport.
        • Color scheme: Brown, Silver, Gold, Marble, or Light Grey.

        The smallest number of moves is 2ⁿ − 1. Sixteen disks is 65,535 moves.
        """;
}
