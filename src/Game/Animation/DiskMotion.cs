using System;
using TowersOfHanoi.Game.Rules;

namespace TowersOfHanoi.Game.Animation;

/// <summary>
/// One disk's move, played as lift → glide to the target peg → drop. Once the
/// drop finishes the disk is marked as seated. The three together create a
/// convincing "disk came from here, now it is here" cue for every move.
/// </summary>
public sealed class DiskMotion
{
    public enum Phase { Lift, Travel, Drop }

    /// <summary>
    /// The three fractions add up to 1.0, so a move lasts exactly totalMoveSeconds; e.g. 1 s gives
    /// 0.30, 0.38 and 0.32 s.
    /// </summary>
    public const float LiftFraction = 0.30f;
    public const float TravelFraction = 0.38f;
    public const float DropFraction = 0.32f;

    public int Disk { get; }
    public PegIndex From { get; }
    public PegIndex To { get; }
    public bool PlayLiftSound { get; }

    public Phase Current { get; private set; } = Phase.Lift;
    public float PhaseT { get; private set; }
    public bool IsComplete { get; private set; }
    public bool DropStarted { get; private set; }
    public bool Seated { get; private set; }

    public DiskMotion(int disk, PegIndex from, PegIndex to, bool playLiftSound)
    {
        Disk = disk;
        From = from;
        To = to;
        PlayLiftSound = playLiftSound;
    }

    public void Update(float dt, float totalMoveSeconds)
    {
        if (IsComplete)
            return;

        // A 0.01 s floor keeps the phase length above zero.
        float total = Math.Max(0.01f, totalMoveSeconds);
        float phaseSeconds = Current == Phase.Lift ? total * LiftFraction
            : Current == Phase.Travel ? total * TravelFraction
            : total * DropFraction;

        // Any excess time past 1.0 is discarded at the phase change, so a long frame advances at
        // most one phase.
        PhaseT += dt / phaseSeconds;
        if (PhaseT < 1f)
            return;

        PhaseT = 1f;
        switch (Current)
        {
            case Phase.Lift:
                Current = Phase.Travel;
                PhaseT = 0f;
                break;
            case Phase.Travel:
                Current = Phase.Drop;
                PhaseT = 0f;
                // Raised when the drop begins, before the disk is seated, so landing feedback can
                // start on the way down.
                DropStarted = true;
                break;
            case Phase.Drop:
                IsComplete = true;
                Seated = true;
                break;
        }
    }
}
