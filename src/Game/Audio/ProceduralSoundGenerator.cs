using System;

namespace TowersOfHanoi.Game.Audio;

/// <summary>
/// Hand-authored waveforms for the four one-shots and the solve finish. Two wood
/// materials: a soft, slow glide for the carry (no transient, so it never
/// clicks), and a small click + warm knock for a drop. Everything sits far below
/// full scale.
/// </summary>
public static class ProceduralSoundGenerator
{
    /// <summary>WAV bytes for a named one-shot.</summary>
    public static byte[] GenerateWav(string soundType, int sampleRate = 44100)
    {
        // Unknown names fall back to the illegal-move knock, so a misspelt sound still plays
        // something rather than throwing.
        return soundType switch
        {
            // Gentle swelling glide, fading back down: no transient, the disk
            // reads as drifting between pegs rather than clattering along rails.
            "slide_up" => WoodSlide(sampleRate, duration: 0.38f, rising: true),
            "slide_down" => WoodSlide(sampleRate, duration: 0.40f, rising: false),
            // A wooden disk touching a peg: a soft tick of contact, then a warm,
            // dead, natural low body. No sharp ring, fading fast.
            "clap" => WoodLand(sampleRate),
            // A muted wooden knock for an invalid placement: low and soft.
            "illegal" => WoodKnock(sampleRate),
            "win" => Win(sampleRate),
            _ => WoodKnock(sampleRate)
        };
    }

    /// <summary>Wooden glide: soft low-passed turbulence in a slow swell over a
    /// gentle tonal whine that pitches up (rising) or down (falling) with the
    /// travel.</summary>
    private static byte[] WoodSlide(int sampleRate, float duration, bool rising)
    {
        int n = (int)(sampleRate * duration);
        var pcm = new short[n];
        // Fixed seeds make each glide's noise identical on every run, so the same move always
        // sounds the same.
        var rng = new Random(rising ? 17 : 41);

        double lp1 = 0, lp2 = 0, lp3 = 0, lp4 = 0;
        double ph1 = 0, ph2 = 0;

        for (int i = 0; i < n; i++)
        {
            // Normalised position 0..1 across the clip; assumes at least two samples, since n - 1
            // is the divisor.
            float t = i / (float)(n - 1);

            // Soft envelope: a swelling in and a gentle ease back out,
            // so the disk drifts rather than slicing along a rail (no fast edges).
            float attack = Smooth(Math.Clamp(t / 0.1f, 0f, 1f));
            // Release starts at 70% of the clip and reaches zero at the end, so the last sample is
            // silent and never clicks.
            float release = 1f - Smooth(Math.Clamp((t - 0.7f) / 0.3f, 0f, 1f));
            float env = attack * release;

            // Wind noise, heavily low-passed so it stays smooth and deep.
            double white = rng.NextDouble() * 2.0 - 1.0;
            // Leaky integrator: 0.987 decay keeps the summed noise from drifting without bound.
            lp1 = (lp1 + white * 0.035) * 0.987;
            // Three one-pole smoothers in series strip the remaining hiss, leaving only a deep
            // rumble.
            lp2 += (lp1 - lp2) * 0.045;
            lp3 += (lp2 - lp3) * 0.055;
            lp4 += (lp3 - lp4) * 0.070;

            double tt = i / (double)sampleRate;

            // Two gliding partials that follow the direction of travel.
            double f0 = rising ? 92.0 + 18.0 * t : 118.0 - 22.0 * t;
            // Rising sweeps 168 to 192 Hz and falling 196 to 168 Hz, so the two directions end
            // near each other's start.
            double f1 = rising ? 168.0 + 24.0 * t : 196.0 - 28.0 * t;
            // Phase is accumulated rather than computed from f*t, because a changing frequency in
            // sin(2πft) would warp the sweep.
            ph1 += Math.PI * 2 * f0 / sampleRate;
            ph2 += Math.PI * 2 * f1 / sampleRate;
            double tone = Math.Sin(ph1) * 0.42 + Math.Sin(ph2) * 0.22;

            // A slow swell over the whole glide.
            double spin = 0.88 + 0.12 * Math.Sin(Math.PI * 2 * 7.5 * tt);

            double value = (lp4 * 2.4 + tone) * spin * env;
            pcm[i] = ToSample(value, peak: 0.78);
        }
        return WrapWav(pcm, sampleRate);
    }

    /// <summary>A wooden disk landing on a peg: a soft tick of contact followed
    /// by a warm, dead, natural woody body. Low fundamentals with some upper
    /// partials and no vibrato — substance, not noise. A quick fade tail keeps it
    /// light and clear of other landings.</summary>
    private static byte[] WoodLand(int sampleRate)
    {
        // 0.26 s at 44100 Hz is 11466 samples.
        int n = (int)(sampleRate * 0.26f);
        var pcm = new short[n];
        var rng = new Random(8);

        // The body: clean low partials, each with its own decay — substance, no vibrato.
        var parts = new[]
        {
            (78.0, 0.62, 9.5),
            (118.0, 0.48, 12.0),
            (176.0, 0.28, 16.0),
            (248.0, 0.16, 22.0),
            (340.0, 0.08, 30.0),
        };

        double tick = 0;

        for (int i = 0; i < n; i++)
        {
            float t = i / (float)sampleRate;

            // A 6 ms fade-in keeps the summed sine partials from starting on a hard edge.
            float env = Smooth(Math.Clamp(t / 0.006f, 0f, 1f));

            double white = rng.NextDouble() * 2.0 - 1.0;
            // One-pole low-pass of white noise turns the contact tick into a soft thud rather than
            // a hiss.
            tick += (white - tick) * 0.08;

            // The soft tick: a quick low-passed burst at the very onset.
            double value = t < 0.018 ? tick * (1.0 - t / 0.018) * 0.35 : 0.0;
            // Higher partials decay faster, from 9.5/s up to 30/s, so the knock darkens as it
            // fades.
            foreach (var (freq, amp, decay) in parts)
                value += Math.Sin(Math.PI * 2 * freq * t) * Math.Exp(-t * decay) * amp;

            pcm[i] = ToSample(value * env, peak: 0.86);
        }
        return WrapWav(pcm, sampleRate);
    }

    /// <summary>Wooden knock for an illegal move: a muted, low-pitched body.
    /// Uses low frequencies so the note stays melodic rather than a screech.</summary>
    private static byte[] WoodKnock(int sampleRate)
    {
        int n = (int)(sampleRate * 0.16f);
        var pcm = new short[n];
        for (int i = 0; i < n; i++)
        {
            float t = i / (float)sampleRate;
            // A low tone with a fast decay.
            double env = Math.Exp(-t * 16);
            double body = Math.Sin(Math.PI * 2 * 96 * t) * 0.55
                        + Math.Sin(Math.PI * 2 * 168 * t) * 0.30
                        + Math.Sin(Math.PI * 2 * 250 * t) * 0.12;
            pcm[i] = ToSample(body * env, peak: 0.7);
        }
        return WrapWav(pcm, sampleRate);
    }

    /// <summary>Short, tasteful major chord for completion.</summary>
    private static byte[] Win(int sampleRate)
    {
        int n = (int)(sampleRate * 0.62f);
        var pcm = new short[n];
        // Roughly G, B and D, a G major triad arpeggiated 0.16 s apart.
        double[] notes = { 196, 247, 294 };
        double[] starts = { 0.00, 0.16, 0.32 };
        for (int i = 0; i < n; i++)
        {
            float t = i / (float)sampleRate;
            double sample = 0;
            for (int note = 0; note < notes.Length; note++)
            {
                double local = t - starts[note];
                // Each note sounds for 0.22 s; the linear factor forces it to exactly zero at the
                // end, avoiding a click.
                if (local < 0 || local > 0.22) continue;
                double env = Math.Exp(-local * 9) * (1.0 - local / 0.22);
                sample += Math.Sin(Math.PI * 2 * notes[note] * local) * env * 0.38;
                sample += Math.Sin(Math.PI * 2 * notes[note] * 2.01 * local) * env * 0.08;
            }
            pcm[i] = ToSample(sample, peak: 0.72);
        }
        return WrapWav(pcm, sampleRate);
    }

    /// <summary>
    /// Smoothstep: 0 to 1 with zero slope at both ends.
    /// </summary>
    private static float Smooth(float t) => t * t * (3f - 2f * t);

    /// <summary>
    /// Clamping before the cast stops loud sums wrapping around to the opposite sign.
    /// </summary>
    private static short ToSample(double value, double peak) =>
        (short)(Math.Clamp(value * peak, -1.0, 1.0) * short.MaxValue);

    private static byte[] WrapWav(short[] pcm, int sampleRate)
    {
        // Standard 44-byte RIFF header for mono 16-bit PCM, followed by the samples.
        var bytes = new byte[44 + pcm.Length * 2];
        WriteAscii(bytes, 0, "RIFF");
        WriteInt(bytes, 4, bytes.Length - 8);
        WriteAscii(bytes, 8, "WAVE");
        WriteAscii(bytes, 12, "fmt ");
        WriteInt(bytes, 16, 16);
        WriteShort(bytes, 20, 1);
        WriteShort(bytes, 22, 1);
        WriteInt(bytes, 24, sampleRate);
        // Byte rate is sampleRate × 2 because each frame is one channel of two bytes.
        WriteInt(bytes, 28, sampleRate * 2);
        WriteShort(bytes, 32, 2);
        WriteShort(bytes, 34, 16);
        WriteAscii(bytes, 36, "data");
        WriteInt(bytes, 40, pcm.Length * 2);
        Buffer.BlockCopy(pcm, 0, bytes, 44, pcm.Length * 2);
        return bytes;
    }

    private static void WriteAscii(byte[] b, int o, string s)
    {
        for (int i = 0; i < s.Length; i++) b[o + i] = (byte)s[i];
    }

    private static void WriteInt(byte[] b, int o, int v)
    {
        // RIFF fields are little-endian.
        b[o] = (byte)v; b[o + 1] = (byte)(v >> 8); b[o + 2] = (byte)(v >> 16); b[o + 3] = (byte)(v >> 24);
    }

    private static void WriteShort(byte[] b, int o, int v)
    {
        b[o] = (byte)v; b[o + 1] = (byte)(v >> 8);
    }
}
