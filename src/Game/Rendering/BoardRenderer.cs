/*
 * Paints one frame of the Towers of Hanoi board onto a SkiaSharp canvas, using colours from the
 * current ThemePalette. Draw paints back to front: the grained table, the base with peg holes, the
 * pegs with any hover or illegal glow, the disks seated on the pegs, and then the single disk that
 * is animating, dragged or lifted. Later layers cover earlier ones. The two SKPaint objects are
 * reused by every step, so each step sets colour, width and shader before it draws, and resets the
 * shader to null afterwards. A disk that DrawSeatedDisks skips is the one DrawMovingOrHeld draws,
 * so no disk appears twice in two places.
 */
using SkiaSharp;
using TowersOfHanoi.Game.Rules;
using TowersOfHanoi.Game.Settings;
using TowersOfHanoi.Game.Animation;

namespace TowersOfHanoi.Game.Rendering;

public sealed class BoardRenderer : IDisposable
{
    /// <summary>
    /// Shared fill paint. Any step that assigns a Shader must clear it again, or later Color-only
    /// fills would still paint with that gradient.
    /// </summary>
    private readonly SKPaint _fill = new() { IsAntialias = true, Style = SKPaintStyle.Fill };
    private readonly SKPaint _stroke = new() { IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeCap = SKStrokeCap.Round };
    private bool _disposed;

    public ThemePalette Theme { get; set; } = ThemePalette.Brown();
    /// <summary>
    /// Peg under the pointer. It glows in the legal colour only when another peg is held and
    /// MoveValidator accepts the move from there to this peg.
    /// </summary>
    public PegIndex? HoverPeg { get; set; }
    public PegIndex? IllegalPeg { get; set; }
    /// <summary>
    /// Strength of the illegal-move glow on IllegalPeg. Values above 0.05 become visible, and at 1
    /// the glow alpha is 130.
    /// </summary>
    public float IllegalFlash { get; set; }

    public void SetScheme(ColorScheme scheme) => Theme = ThemePalette.For(scheme);

    public void Draw(SKCanvas canvas, SKImageInfo info, BoardLayout layout,
        TowersEngine engine, SKPoint? heldPointer, int? pointerDisk)
    {
        canvas.Clear(Theme.TableDark);

        DrawTable(canvas, layout);
        DrawBase(canvas, layout);
        DrawPegs(canvas, layout, engine);
        DrawSeatedDisks(canvas, layout, engine, pointerDisk);
        DrawMovingOrHeld(canvas, layout, engine, heldPointer, pointerDisk);
    }

    private void DrawTable(SKCanvas canvas, BoardLayout layout)
    {
        using var shader = SKShader.CreateLinearGradient(
            new SKPoint(0, 0), new SKPoint(layout.Width, layout.Height),
            new[] { Theme.TableDark, Theme.TableMid, Theme.TableDark },
            new[] { 0f, 0.45f, 1f }, SKShaderTileMode.Clamp);
        _fill.Shader = shader;
        canvas.DrawRect(0, 0, layout.Width, layout.Height, _fill);
        _fill.Shader = null;

        byte grainAlpha = Theme.Scheme == ColorScheme.Marble ? (byte)70 : (byte)36;
        _stroke.StrokeWidth = Theme.Scheme == ColorScheme.Marble ? 1.6f : 1.2f;
        // Draws 28 wavy vertical grain strokes spaced evenly across the width. Hash is a pure
        // function of its input, so the pattern is the same every frame and changes only with the
        // scheme.
        for (int i = 0; i < 28; i++)
        {
            // The scheme is part of the seed, so each scheme gets its own grain layout.
            int h = Hash(i * 17 + 3 + (int)Theme.Scheme * 9);
            // Hash never returns a negative value, so h % 11 - 5 shifts each line by -5 to +5
            // pixels. For i = 0 on a 560-wide board the line starts near 560 * 0.4 / 28 = 8 plus
            // that shift.
            float x = layout.Width * ((i + 0.4f) / 28f) + (h % 11 - 5);
            // Alpha is grainAlpha plus 0 to 27, which gives 70 to 97 on Marble and 36 to 63 on
            // other schemes.
            _stroke.Color = Theme.TableLight.WithAlpha((byte)(grainAlpha + h % 28));
            using var path = new SKPath();
            path.MoveTo(x, 0);
            path.CubicTo(x + 8, layout.Height * 0.33f, x - 10, layout.Height * 0.66f, x + 4, layout.Height);
            canvas.DrawPath(path, _stroke);
        }
    }

    private void DrawBase(SKCanvas canvas, BoardLayout layout)
    {
        var baseRect = new SKRect(layout.BaseLeft, layout.BaseTop,
            layout.BaseLeft + layout.BaseWidth, layout.BaseTop + layout.BaseHeight);
        float radius = layout.BaseHeight * 0.12f;

        // Translucent drop shadow, offset 6 right and 10 down, drawn first so the base covers most
        // of it.
        _fill.Color = new SKColor(0, 0, 0, 70);
        canvas.DrawRoundRect(baseRect.Left + 6, baseRect.Top + 10, baseRect.Width, baseRect.Height, radius, radius, _fill);

        using var shader = SKShader.CreateLinearGradient(
            new SKPoint(baseRect.Left, baseRect.Top), new SKPoint(baseRect.Left, baseRect.Bottom),
            new[] { Theme.BaseTop, Theme.BaseMid, Theme.BaseEdge },
            new[] { 0f, 0.55f, 1f }, SKShaderTileMode.Clamp);
        _fill.Shader = shader;
        canvas.DrawRoundRect(baseRect, radius, radius, _fill);
        _fill.Shader = null;

        _stroke.Color = Theme.BaseTop.WithAlpha(200);
        _stroke.StrokeWidth = 2;
        canvas.DrawLine(baseRect.Left + radius, baseRect.Top + 3, baseRect.Right - radius, baseRect.Top + 3, _stroke);

        if (Theme.Scheme == ColorScheme.Marble)
            DrawMarbleVeins(canvas, baseRect);

        // Dark oval hole at the foot of each peg. The hole sits slightly below PegBottom so the
        // peg drawn later appears to stand in it.
        for (int i = 0; i < BoardState.PegCount; i++)
        {
            float x = layout.PegX[i];
            float y = layout.PegBottom + layout.PegRadius * 0.15f;
            _fill.Color = Theme.Hole;
            canvas.DrawOval(x, y, layout.PegRadius * 1.35f, layout.PegRadius * 0.55f, _fill);
        }
    }

    private void DrawMarbleVeins(SKCanvas canvas, SKRect rect)
    {
        _stroke.StrokeWidth = 1.4f;
        for (int i = 0; i < 8; i++)
        {
            // Fixed seeds that do not depend on the scheme, so the marble veins have the same
            // layout every frame.
            int h = Hash(400 + i * 23);
            _stroke.Color = new SKColor(150, 148, 154, (byte)(50 + h % 40));
            using var path = new SKPath();
            float x = rect.Left + rect.Width * ((i + 0.2f) / 8f);
            path.MoveTo(x, rect.Top);
            path.CubicTo(x + 18, rect.MidY, x - 22, rect.MidY + 8, x + 6, rect.Bottom);
            canvas.DrawPath(path, _stroke);
        }
    }

    private void DrawPegs(SKCanvas canvas, BoardLayout layout, TowersEngine engine)
    {
        for (int i = 0; i < BoardState.PegCount; i++)
        {
            var peg = (PegIndex)i;
            float x = layout.PegX[i];
            float top = layout.PegTop;
            float bottom = layout.PegBottom;
            float radius = layout.PegRadius;
            float glow = 0;
            // Legal glow needs a held peg that differs from this peg and a move the validator
            // allows. Hovering the held peg itself never glows.
            if (HoverPeg == peg && engine.HeldPeg is { } held && held != peg && MoveValidator.CanMove(engine.Board, held, peg))
                glow = 1;
            // Takes the larger of the two glows so an illegal flash can add to a legal highlight
            // but cannot dim it.
            if (IllegalPeg == peg)
                glow = Math.Max(glow, IllegalFlash);

            if (glow > 0.05f)
            {
                // The hue follows IllegalPeg even when the strength comes from the hover test.
                // Alpha runs from 50 at zero glow up to 130 at full glow.
                _fill.Color = (IllegalPeg == peg ? Theme.IllegalGlow : Theme.LegalGlow).WithAlpha((byte)(50 + 80 * glow));
                canvas.DrawRoundRect(x - radius * 3.2f, top - radius * 2.0f, radius * 6.4f, bottom - top + radius * 3.0f, radius, radius, _fill);
            }

            // Horizontal gradient across the peg's width gives it a rounded, lit look.
            using var shader = SKShader.CreateLinearGradient(
                new SKPoint(x - radius, top), new SKPoint(x + radius, top),
                new[] { Theme.PegDark, Theme.PegHighlight, Theme.PegMid, Theme.PegDark },
                new[] { 0f, 0.28f, 0.62f, 1f }, SKShaderTileMode.Clamp);
            _fill.Shader = shader;
            canvas.DrawRoundRect(x - radius, top, radius * 2, bottom - top, radius, radius, _fill);
            _fill.Shader = null;

            // Two stacked ovals at the top of the peg form a rounded cap: a wider highlight with a
            // smaller mid-tone oval inside it.
            _fill.Color = Theme.PegHighlight;
            canvas.DrawOval(x, top + radius * 0.15f, radius * 1.05f, radius * 0.55f, _fill);
            _fill.Color = Theme.PegMid;
            canvas.DrawOval(x, top + radius * 0.28f, radius * 0.85f, radius * 0.38f, _fill);
        }
    }

    private void DrawSeatedDisks(SKCanvas canvas, BoardLayout layout, TowersEngine engine, int? pointerDisk)
    {
        int? movingDisk = engine.Motion?.Disk;
        for (int s = 0; s < BoardState.PegCount; s++)
        {
            var stack = engine.Board.Stacks[s];
            // Index 0 is the top of the stack. Looping from Count-1 down to 0 paints bottom to
            // top, so each disk overlaps the one below it.
            for (int i = stack.Count - 1; i >= 0; i--)
            {
                int size = stack[i];
                // The animating disk is drawn by DrawMovingOrHeld at its path position.
                if (movingDisk == size)
                    continue;
                // While the pointer drags the top disk of the held peg, it is drawn under the
                // pointer instead of on its seat.
                if (engine.HeldPeg == (PegIndex)s && i == 0 && pointerDisk == size)
                    continue;

                float cx = layout.PegX[s];
                float width = layout.DiskWidth(size);
                // Centre of slot i, measured up from PegBottom. With Count 3, the bottom disk (i =
                // 2) is centred 0.5 disk heights up and the top disk (i = 0) 2.5 heights up.
                float cy = layout.PegBottom - (stack.Count - i - 0.5f) * layout.DiskHeight;
                DrawDisk(canvas, cx, cy, width, layout.DiskHeight, size, engine.Board.DiskCount, hole: true);
            }
        }
    }

    private void DrawMovingOrHeld(SKCanvas canvas, BoardLayout layout, TowersEngine engine,
        SKPoint? heldPointer, int? pointerDisk)
    {
        // Only one disk is drawn here. An active motion comes first, then a pointer drag, then a
        // lifted top disk.
        var motion = engine.Motion;
        if (motion != null)
        {
            int toCount = engine.Board.Stacks[(int)motion.To].Count;
            int fromCount = engine.Board.Stacks[(int)motion.From].Count;
            // Current stack counts are passed so the layout can place the flying disk's path
            // relative to both pegs.
            var (cx, cy) = layout.MotionPosition(motion, fromCount, toCount);
            DrawDisk(canvas, cx, cy, layout.DiskWidth(motion.Disk), layout.DiskHeight, motion.Disk, engine.Board.DiskCount, hole: false);
            return;
        }

        if (engine.HeldPeg is not null && pointerDisk is int disk && heldPointer is { } pos)
        {
            DrawDisk(canvas, pos.X, pos.Y, layout.DiskWidth(disk), layout.DiskHeight, disk, engine.Board.DiskCount, hole: false);
            return;
        }

        // Held but not dragged: the top disk is drawn again 0.35 disk heights above its seat, on
        // top of the seated disks. An empty held peg draws nothing.
        if (engine.HeldPeg is { } p)
        {
            var stack = engine.Board.Stacks[(int)p];
            if (stack.Count == 0) return;
            int topDisk = stack[0];
            float cy = layout.PegBottom - (stack.Count - 0.5f) * layout.DiskHeight - layout.DiskHeight * 0.35f;
            DrawDisk(canvas, layout.PegX[(int)p], cy, layout.DiskWidth(topDisk), layout.DiskHeight, topDisk,
                engine.Board.DiskCount, hole: false);
        }
    }

    private void DrawDisk(SKCanvas canvas, float cx, float cy, float width, float height,
        int size, int diskCount, bool hole)
    {
        var baseColor = Theme.DiskColor(size, diskCount);
        // Forces full opacity whatever alpha DiskColor returns.
        baseColor = new SKColor(baseColor.Red, baseColor.Green, baseColor.Blue, 255);

        var outer = new SKRect(cx - width * 0.5f, cy - height * 0.5f, cx + width * 0.5f, cy + height * 0.5f);
        // The corner radius is capped by both sides. For example, height 20 and width 100 give
        // min(8.4, 18) = 8.4.
        float cornerRadius = Math.Min(height * 0.42f, width * 0.18f);

        // Clears any shader and blend mode left on the shared paint before the disk's plain-colour
        // shadow is drawn.
        _fill.Shader = null;
        _fill.BlendMode = SKBlendMode.SrcOver;
        _fill.Color = Darken(baseColor, 0.35f);
        // Small dark oval at the bottom edge, shifted 2 px right, acts as a contact shadow.
        canvas.DrawOval(cx + 2, outer.Bottom - 2, width * 0.46f, height * 0.18f, _fill);

        using var shader = SKShader.CreateLinearGradient(
            new SKPoint(outer.Left, cy), new SKPoint(outer.Right, cy),
            new[] { Darken(baseColor, 0.78f), baseColor, Lighten(baseColor, 1.12f), baseColor, Darken(baseColor, 0.8f) },
            new[] { 0f, 0.18f, 0.4f, 0.78f, 1f }, SKShaderTileMode.Clamp);
        _fill.Shader = shader;
        _fill.Color = baseColor;
        canvas.DrawRoundRect(outer, cornerRadius, cornerRadius, _fill);
        _fill.Shader = null;

        _fill.Color = Lighten(baseColor, 1.16f);
        var highlight = new SKRect(outer.Left + 3, outer.Top + 2, outer.Right - 3, outer.Top + height * 0.38f);
        canvas.DrawRoundRect(highlight, cornerRadius * 0.7f, cornerRadius * 0.7f, _fill);

        _fill.Color = Darken(baseColor, 0.7f);
        var shadow = new SKRect(outer.Left + 4, outer.Bottom - height * 0.22f, outer.Right - 4, outer.Bottom - 2);
        canvas.DrawRoundRect(shadow, cornerRadius * 0.4f, cornerRadius * 0.4f, _fill);

        if (Theme.Scheme == ColorScheme.Marble)
        {
            _stroke.Color = Darken(baseColor, 0.82f);
            _stroke.StrokeWidth = Math.Max(1.5f, height * 0.05f);
            canvas.DrawLine(outer.Left + width * 0.2f, outer.MidY - 2, outer.Right - width * 0.15f, outer.MidY + 2, _stroke);
        }

        // Seated disks show a two-ring hole where the peg passes through. Moving or held disks are
        // drawn without it.
        if (hole)
        {
            float holeRadius = Math.Min(width * 0.07f, height * 0.28f);
            _fill.Color = Darken(baseColor, 0.55f);
            canvas.DrawCircle(cx, cy - height * 0.06f, holeRadius, _fill);
            _fill.Color = Darken(baseColor, 0.72f);
            canvas.DrawCircle(cx, cy - height * 0.06f, holeRadius * 0.45f, _fill);
        }

        // The outline is drawn last so it stays crisp over the highlight and shadow fills. Its
        // width grows with disk height but never drops below 2.5 px.
        _stroke.Color = Theme.DiskOutline;
        _stroke.StrokeWidth = Math.Max(2.5f, height * 0.08f);
        canvas.DrawRoundRect(outer, cornerRadius, cornerRadius, _stroke);
    }

    /// <summary>
    /// Scales each channel by f and makes the result opaque. Callers pass f below 1, so the channel
    /// values stay within byte range.
    /// </summary>
    private static SKColor Darken(SKColor c, float f) =>
        new(
            (byte)(c.Red * f),
            (byte)(c.Green * f),
            (byte)(c.Blue * f),
            255);

    /// <summary>
    /// Clamps each channel to 255 before the byte cast. For example, 240 * 1.16 = 278.4 becomes
    /// 255.
    /// </summary>
    private static SKColor Lighten(SKColor c, float f) =>
        new(
            (byte)Math.Min(255, c.Red * f),
            (byte)Math.Min(255, c.Green * f),
            (byte)Math.Min(255, c.Blue * f),
            255);

    /// <summary>
    /// Integer mixing that relies on unchecked overflow. The final mask clears the sign bit, so the
    /// result is never negative and modulo results stay non-negative.
    /// </summary>
    private static int Hash(int x)
    {
        x *= 16777619;
        x ^= x >> 13;
        x *= 16777619;
        return x & 0x7fffffff;
    }

    public void Dispose()
    {
        // Repeated calls do nothing, so the paints are disposed only once.
        if (_disposed) return;
        _disposed = true;
        _fill.Dispose();
        _stroke.Dispose();
    }
}
