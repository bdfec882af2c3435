/*
 * Holds one complete colour set for the board renderer, with a factory method for each
 * ColorScheme. For picks the factory for a scheme and falls back to Brown for any value it does
 * not list. Each factory has to set every required property, so a palette can never lack a colour.
 * DiskColor is separate from the fixed colours: it blends between two endpoint colours for the
 * scheme, chosen by disk size.
 */
using SkiaSharp;
using TowersOfHanoi.Game.Settings;

namespace TowersOfHanoi.Game.Rendering;

public sealed class ThemePalette
{
    public required SKColor TableDark { get; init; }
    public required SKColor TableMid { get; init; }
    public required SKColor TableLight { get; init; }
    public required SKColor BaseTop { get; init; }
    public required SKColor BaseMid { get; init; }
    public required SKColor BaseEdge { get; init; }
    public required SKColor PegDark { get; init; }
    public required SKColor PegMid { get; init; }
    public required SKColor PegHighlight { get; init; }
    public required SKColor Hole { get; init; }
    public required SKColor LegalGlow { get; init; }
    public required SKColor IllegalGlow { get; init; }
    public required SKColor DiskOutline { get; init; }
    /// <summary>
    /// The scheme this palette was built for. BoardRenderer checks it for Marble-only details and
    /// uses it to seed the grain pattern.
    /// </summary>
    public required ColorScheme Scheme { get; init; }

    public static ThemePalette For(ColorScheme scheme) => scheme switch
    {
        ColorScheme.Silver => Silver(),
        ColorScheme.Gold => Gold(),
        ColorScheme.Marble => Marble(),
        ColorScheme.LightGrey => LightGrey(),
        _ => Brown(),
    };

    public SKColor DiskColor(int size, int diskCount)
    {
        // Maps size 1 to t = 0 (first colour) and size diskCount to t = 1 (second colour). A
        // single disk, or none, uses t = 0, which avoids dividing by zero.
        float t = diskCount <= 1 ? 0f : (float)(size - 1) / (diskCount - 1);
        // Each scheme blends between two RGB endpoints. For example, Brown with 5 disks and size 3
        // gives t = 0.5, which is (178, 113, 45).
        return Scheme switch
        {
            ColorScheme.Silver => LerpRgb(new SKColor(245, 248, 252), new SKColor(96, 104, 116), t),
            ColorScheme.Gold => LerpRgb(new SKColor(255, 220, 96), new SKColor(176, 108, 16), t),
            ColorScheme.Marble => LerpRgb(new SKColor(244, 236, 228), new SKColor(72, 118, 148), t),
            ColorScheme.LightGrey => LerpRgb(new SKColor(252, 252, 255), new SKColor(110, 114, 122), t),
            _ => LerpRgb(new SKColor(236, 168, 72), new SKColor(120, 58, 18), t),
        };
    }

    /// <summary>
    /// True for the two schemes whose table colours are pale greys.
    /// </summary>
    public bool LightTable => Scheme is ColorScheme.Marble or ColorScheme.LightGrey;

    public static ThemePalette Brown() => new()
    {
        Scheme = ColorScheme.Brown,
        TableDark = new SKColor(30, 20, 12),
        TableMid = new SKColor(62, 40, 22),
        TableLight = new SKColor(88, 58, 32),
        BaseTop = new SKColor(196, 148, 84),
        BaseMid = new SKColor(168, 118, 62),
        BaseEdge = new SKColor(110, 72, 36),
        PegDark = new SKColor(58, 34, 18),
        PegMid = new SKColor(90, 54, 30),
        PegHighlight = new SKColor(168, 122, 78),
        Hole = new SKColor(28, 16, 10),
        LegalGlow = new SKColor(232, 196, 122),
        IllegalGlow = new SKColor(180, 48, 36),
        DiskOutline = new SKColor(40, 22, 10),
    };

    public static ThemePalette Silver() => new()
    {
        Scheme = ColorScheme.Silver,
        TableDark = new SKColor(28, 30, 34),
        TableMid = new SKColor(52, 56, 62),
        TableLight = new SKColor(92, 98, 108),
        BaseTop = new SKColor(198, 204, 212),
        BaseMid = new SKColor(148, 156, 166),
        BaseEdge = new SKColor(88, 94, 104),
        PegDark = new SKColor(70, 76, 84),
        PegMid = new SKColor(150, 158, 168),
        PegHighlight = new SKColor(230, 234, 238),
        Hole = new SKColor(24, 26, 30),
        LegalGlow = new SKColor(190, 210, 230),
        IllegalGlow = new SKColor(200, 60, 50),
        DiskOutline = new SKColor(30, 32, 36),
    };

    public static ThemePalette Gold() => new()
    {
        Scheme = ColorScheme.Gold,
        TableDark = new SKColor(36, 22, 8),
        TableMid = new SKColor(72, 42, 12),
        TableLight = new SKColor(120, 78, 22),
        BaseTop = new SKColor(228, 186, 72),
        BaseMid = new SKColor(188, 138, 36),
        BaseEdge = new SKColor(118, 78, 16),
        PegDark = new SKColor(96, 62, 12),
        PegMid = new SKColor(196, 148, 40),
        PegHighlight = new SKColor(255, 226, 130),
        Hole = new SKColor(40, 24, 8),
        LegalGlow = new SKColor(255, 220, 120),
        IllegalGlow = new SKColor(180, 40, 30),
        DiskOutline = new SKColor(70, 42, 8),
    };

    public static ThemePalette Marble() => new()
    {
        Scheme = ColorScheme.Marble,
        TableDark = new SKColor(168, 170, 174),
        TableMid = new SKColor(210, 210, 214),
        TableLight = new SKColor(236, 236, 238),
        BaseTop = new SKColor(244, 242, 238),
        BaseMid = new SKColor(214, 210, 204),
        BaseEdge = new SKColor(150, 148, 146),
        PegDark = new SKColor(120, 124, 130),
        PegMid = new SKColor(188, 190, 196),
        PegHighlight = new SKColor(250, 250, 252),
        Hole = new SKColor(90, 92, 96),
        LegalGlow = new SKColor(120, 170, 190),
        IllegalGlow = new SKColor(180, 60, 50),
        DiskOutline = new SKColor(70, 72, 76),
    };

    public static ThemePalette LightGrey() => new()
    {
        Scheme = ColorScheme.LightGrey,
        TableDark = new SKColor(170, 172, 176),
        TableMid = new SKColor(200, 202, 206),
        TableLight = new SKColor(228, 228, 232),
        BaseTop = new SKColor(232, 232, 236),
        BaseMid = new SKColor(196, 198, 202),
        BaseEdge = new SKColor(140, 142, 146),
        PegDark = new SKColor(110, 112, 116),
        PegMid = new SKColor(168, 170, 174),
        PegHighlight = new SKColor(240, 240, 244),
        Hole = new SKColor(80, 82, 86),
        LegalGlow = new SKColor(80, 140, 190),
        IllegalGlow = new SKColor(190, 50, 45),
        DiskOutline = new SKColor(48, 50, 54),
    };

    /// <summary>
    /// Clamps t so a size outside 1 to diskCount stays between the two endpoints. The byte cast
    /// truncates, and the result is opaque because the three-argument SKColor constructor is used.
    /// </summary>
    private static SKColor LerpRgb(SKColor a, SKColor b, float t)
    {
        t = Math.Clamp(t, 0, 1);
        return new SKColor(
            (byte)(a.Red + (b.Red - a.Red) * t),
            (byte)(a.Green + (b.Green - a.Green) * t),
            (byte)(a.Blue + (b.Blue - a.Blue) * t));
    }
}
