/*
 * Converts a canvas size and disk count into board geometry: the base rectangle, peg positions,
 * disk row height and lift height. Compute must run before the other methods, because they all
 * read the values it stores, and again after any resize or disk-count change.
 */
using TowersOfHanoi.Game.Animation;
using TowersOfHanoi.Game.Rules;
using TowersOfHanoi.Game.Settings;

namespace TowersOfHanoi.Game.Rendering;

public sealed class BoardLayout
{
    public const float PreferredDiskHeight = 44;
    public const float MinDiskHeight = 4;
    public const int ExtraDiskSlots = 1;

    public float Width { get; private set; }
    public float Height { get; private set; }
    public float BaseLeft { get; private set; }
    public float BaseTop { get; private set; }
    public float BaseWidth { get; private set; }
    public float BaseHeight { get; private set; }
    public float PegRadius { get; private set; }
    public float PegTop { get; private set; }
    public float PegBottom { get; private set; }
    public float DiskHeight { get; private set; }
    public float LiftY { get; private set; }
    public int DiskCount { get; private set; }

    public void Compute(float width, float height, int diskCount)
    {
        Width = width;
        Height = height;
        DiskCount = Math.Clamp(diskCount, 1, GameSettings.MaxDisks);

        // The margin is 5% of the smaller side. For 1000x800 it is 40, which gives a base 920 wide
        // and 90 tall (112 clamped) with its top at 682.
        float margin = Math.Min(width, height) * 0.05f;
        BaseWidth = width - margin * 2f;
        BaseHeight = Math.Clamp(height * 0.14f, 36f, 90f);
        BaseLeft = margin;
        BaseTop = height - margin * 0.7f - BaseHeight;

        float pegOffset = BaseWidth * 0.18f;
        PegX[0] = BaseLeft + pegOffset;
        PegX[1] = BaseLeft + BaseWidth * 0.5f;
        PegX[2] = BaseLeft + BaseWidth - pegOffset;

        PegBottom = BaseTop + BaseHeight * 0.22f;
        PegRadius = Math.Clamp(BaseWidth * 0.018f, 6f, 16f);

        int slots = DiskCount + ExtraDiskSlots;
        float headroom = PegRadius * 2.2f;
        float minPegTop = margin * 1.4f;
        // Rows share the height between PegBottom and minPegTop, less headroom, counted as slots +
        // 1.6 rows, and no row drops below MinDiskHeight. For 1000x800 with 7 disks the budget is
        // 610.6 and ideal is 422.4, so DiskHeight is 422.4 / 9.6 = 44.
        float diskBudget = Math.Max(MinDiskHeight * (slots + 1.6f), PegBottom - minPegTop - headroom);
        float idealDisk = Math.Min(PreferredDiskHeight * (slots + 1.6f), diskBudget);
        DiskHeight = Math.Clamp(idealDisk / (slots + 1.6f), MinDiskHeight, PreferredDiskHeight);

        // In that example PegTop is 701.8 - 352 - 35.2 = 314.6 and LiftY is 270.6. The floor keeps
        // PegTop at least 1.6 rows below minPegTop, so LiftY, one row up, stays under it.
        PegTop = PegBottom - DiskHeight * slots - headroom;
        if (PegTop < minPegTop + DiskHeight * 1.6f)
            PegTop = minPegTop + DiskHeight * 1.6f;
        LiftY = PegTop - DiskHeight;
    }

    public float[] PegX { get; } = new float[BoardState.PegCount];

    public float DiskWidth(int size)
    {
        // Width grows linearly from minWidth for disk 1 to maxWidth (88% of peg spacing) for the
        // largest disk. minWidth is capped at 45% of maxWidth so the range never inverts. With
        // spacing 294.4 and radius 16, disk 4 of 7 is 67.2 + 191.9 * 0.5 ≈ 163.1.
        float maxWidth = (PegX[1] - PegX[0]) * 0.88f;
        float minWidth = PegRadius * 4.2f;
        if (minWidth > maxWidth * 0.45f)
            minWidth = maxWidth * 0.45f;
        if (DiskCount <= 1)
            return maxWidth;
        float t = (float)(size - 1) / (DiskCount - 1);
        return minWidth + (maxWidth - minWidth) * t;
    }

    public float StackTopY(int stackCount) => PegBottom - stackCount * DiskHeight;

    /// <summary>
    /// Bottom-up row for the disk at the given 0-based index from the top of its stack.
    /// </summary>
    public (float X, float CenterY, float Top, float Height) RestingDisk(PegIndex peg, int indexFromTop, int stackCount)
    {
        // indexFromTop 0 is the top disk, so in a 3-disk stack it sits in bottom-up row 2,
        // centered 2.5 rows above PegBottom.
        int rowBottomUp = stackCount - 1 - indexFromTop;
        float centerY = PegBottom - (rowBottomUp + 0.5f) * DiskHeight;
        return (PegX[(int)peg], centerY, centerY - DiskHeight * 0.5f, DiskHeight);
    }

    /// <summary>
    /// Animated 2D position of the moving disk's visual center during the current phase.
    /// </summary>
    public (float X, float Y) MotionPosition(DiskMotion motion, int sourceStackAfterPickup, int destStackCountBeforeLanding)
    {
        // Both counts leave out the moving disk, so they equal its source row and its landing row.
        // Lift rises to LiftY, Travel slides across at LiftY, and any other phase descends to the
        // landing row, each eased by Smooth01.
        float sourceX = PegX[(int)motion.From];
        float destX = PegX[(int)motion.To];
        float u = Smooth01(motion.PhaseT);

        float sourceRowCenter = PegBottom - (sourceStackAfterPickup + 0.5f) * DiskHeight;
        float destRowCenter = PegBottom - (destStackCountBeforeLanding + 0.5f) * DiskHeight;

        switch (motion.Current)
        {
            case DiskMotion.Phase.Lift:
                return (sourceX, Lerp(sourceRowCenter, LiftY, u));
            case DiskMotion.Phase.Travel:
                return (Lerp(sourceX, destX, u), LiftY);
            default:
                return (destX, Lerp(LiftY, destRowCenter, u));
        }
    }

    /// <summary>
    /// Hit test uses only X span and Y band.
    /// </summary>
    public PegIndex? HitTest(float x, float y)
    {
        // Points more than 3 peg radii above PegTop, or below the base, miss. Otherwise the
        // nearest peg within 48% of the spacing wins, and ties go to the lower index.
        if (y < PegTop - PegRadius * 3 || y > BaseTop + BaseHeight) return null;

        int best = -1;
        float bestDist = float.MaxValue;
        float halfSpan = (PegX[1] - PegX[0]) * 0.48f;
        for (int i = 0; i < PegX.Length; i++)
        {
            float d = Math.Abs(x - PegX[i]);
            if (d < bestDist && d <= halfSpan)
            {
                bestDist = d;
                best = i;
            }
        }
        return best >= 0 ? (PegIndex)best : null;
    }

    public static float Smooth01(float t)
    {
        t = Math.Clamp(t, 0f, 1f);
        // smoothstep for slide motion
        return t * t * (3f - 2f * t);
    }

    private static float Lerp(float a, float b, float t) => a + (b - a) * t;
}
