/*
 * Plays named one-shot sounds through small pools of MediaPlayer objects, each loaded from WAV
 * bytes built by ProceduralSoundGenerator. InitializeAsync builds the pools on a thread-pool task,
 * and Play stays silent until that work has set _initialized. If initialization throws, the
 * manager is marked failed and releases its players, so it stays silent from then on. Play allows
 * each sound name to start at most once per 40 ms, then uses an idle player from that name's pool
 * or restarts the first one. Dispose releases every player and makes later calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Media.Core;
using Windows.Media.Playback;
using Windows.Storage.Streams;

namespace TowersOfHanoi.Game.Audio;

/// <summary>
/// WinUI one-shot playback via MediaPlayer pools. A few players per sound let
/// rapid agent moves overlap instead of cutting each other off.
/// </summary>
public sealed class SoundManager : IDisposable
{
    private bool _initialized;
    private bool _failed;
    private bool _disposed;
    /// <summary>
    /// Up to three copies of one sound can play at once; a fourth request cuts one off.
    /// </summary>
    private const int PoolSize = 3;
    private static readonly string[] SoundNames =
    { "slide_up", "slide_down", "clap", "illegal", "win" };
    private readonly Dictionary<string, List<MediaPlayer>> _pools = new(StringComparer.Ordinal);
    private readonly Dictionary<string, DateTime> _lastPlayed = new(StringComparer.Ordinal);
    private readonly TimeSpan _minInterval = TimeSpan.FromMilliseconds(40);
    private readonly object _gate = new();

    public bool Enabled { get; set; } = true;

    public Task InitializeAsync()
    {
        // Once setup has succeeded, failed or the manager is disposed, further calls do nothing.
        if (_initialized || _failed || _disposed)
            return Task.CompletedTask;
        return Task.Run(() =>
        {
            try
            {
                InitCore();
                _initialized = true;
            }
            catch
            {
                _failed = true;
                DisposePlayers();
            }
        });
    }

    private void InitCore()
    {
        foreach (string name in SoundNames)
        {
            byte[] wav = ProceduralSoundGenerator.GenerateWav(name);
            var pool = new List<MediaPlayer>(PoolSize);
            for (int i = 0; i < PoolSize; i++)
            {
                // A player that fails to build is skipped, so a pool may hold fewer than three.
                MediaPlayer? p = CreateWindowsPlayer(wav);
                if (p is not null)
                    pool.Add(p);
            }

            // A name with no working player gets no entry, and PlayWindows then returns silently
            // for it.
            if (pool.Count > 0)
                _pools[name] = pool;
        }
    }

    private static MediaPlayer? CreateWindowsPlayer(byte[] wav)
    {
        try
        {
            var player = new MediaPlayer
            {
                AudioCategory = MediaPlayerAudioCategory.GameEffects,
                IsLoopingEnabled = false,
                Volume = 1.0,
            };

            var stream = new InMemoryRandomAccessStream();
            // DetachStream before the writer is disposed keeps the in-memory stream open for the
            // MediaSource that reads it later.
            using (var writer = new DataWriter(stream))
            {
                writer.WriteBytes(wav);
                writer.StoreAsync().AsTask().GetAwaiter().GetResult();
                writer.FlushAsync().AsTask().GetAwaiter().GetResult();
                writer.DetachStream();
            }

            // Rewind so the media source reads the WAV from its header at offset zero.
            stream.Seek(0);
            player.Source = MediaSource.CreateFromStream(stream, "audio/wav");
            return player;
        }
        catch
        {
            return null;
        }
    }

    private void PlayWindows(string soundType)
    {
        if (!_pools.TryGetValue(soundType, out var pool) || pool.Count == 0)
            return;

        // Takes the first player that is not actively playing; if every one is busy, pool[0] is
        // cut off and reused.
        MediaPlayer? player = null;
        foreach (MediaPlayer candidate in pool)
        {
            MediaPlaybackState state = candidate.PlaybackSession.PlaybackState;
            if (state == MediaPlaybackState.None
                || state == MediaPlaybackState.Opening
                || state == MediaPlaybackState.Paused)
            {
                player = candidate;
                break;
            }
        }

        player ??= pool[0];
        try
        {
            // Pausing and seeking to zero makes a reused player restart from the beginning rather
            // than resume.
            player.Pause();
            player.PlaybackSession.Position = TimeSpan.Zero;
            player.Play();
        }
        catch
        {
        }
    }

    public void Play(string soundType)
    {
        if (!Enabled || !_initialized || _failed || _disposed || string.IsNullOrEmpty(soundType))
            return;

        // Cap overlapping one-shots: a burst of agent slide_down/clap callbacks
        // would otherwise stack identical wavs into a jarring pile-up.
        lock (_gate)
        {
            // The throttle is kept per name: two "clap" calls 25 ms apart play once, 50 ms apart
            // play twice, and a "slide_up" never blocks a "clap". The time is recorded before
            // playback, so a failed play still counts.
            if (_lastPlayed.TryGetValue(soundType, out DateTime last) &&
                DateTime.UtcNow - last < _minInterval)
                return;
            _lastPlayed[soundType] = DateTime.UtcNow;
        }

        try
        {
            PlayWindows(soundType);
        }
        catch
        {
        }
    }

    private void DisposePlayers()
    {
        foreach (List<MediaPlayer> pool in _pools.Values)
        {
            foreach (MediaPlayer p in pool)
            {
                try
                {
                    p.Pause();
                    p.Source = null;
                    p.Dispose();
                }
                catch
                {
                }
            }
        }

        // With the pools empty, PlayWindows finds no player and returns.
        _pools.Clear();
    }

    public void Dispose()
    {
        if (_disposed)
            return;
        // The flag is set first, so Play and InitializeAsync return early from here on.
        _disposed = true;
        DisposePlayers();
    }
}
