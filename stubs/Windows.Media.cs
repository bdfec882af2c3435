// Stand-in for the Windows sound APIs that SoundManager calls (Windows.Media.Playback,
// Windows.Media.Core, Windows.Storage.Streams), which exist only on Windows. It is a plain stand-in
// for the sound device: a player holds the WAV stream it was given and keeps the playback state
// that Play and Pause set; nothing is heard.
using Windows.Foundation;
using Windows.Media.Core;
using Windows.Storage.Streams;

namespace Windows.Foundation
{
    /// <summary>An operation that has already finished with its result.</summary>
    public sealed class AsyncOperation<TResult>
    {
        private readonly TResult _result;

        public AsyncOperation(TResult result) => _result = result;

        public Task<TResult> AsTask() => Task.FromResult(_result);
    }
}

namespace Windows.Storage.Streams
{
    public sealed class InMemoryRandomAccessStream : IDisposable
    {
        public MemoryStream Data { get; } = new();

        public void Seek(ulong position) => Data.Position = (long)position;

        public void Dispose() => Data.Dispose();
    }

    /// <summary>
    /// Bytes written wait in the writer until StoreAsync puts them in the stream. Disposing the
    /// writer closes a stream that is still attached.
    /// </summary>
    public sealed class DataWriter : IDisposable
    {
        private readonly MemoryStream _pending = new();
        private InMemoryRandomAccessStream? _stream;

        public DataWriter(InMemoryRandomAccessStream stream) => _stream = stream;

        public void WriteBytes(byte[] value) => _pending.Write(value);

        public AsyncOperation<uint> StoreAsync()
        {
            uint stored = (uint)_pending.Length;
            _pending.WriteTo(_stream!.Data);
            _pending.SetLength(0);
            return new AsyncOperation<uint>(stored);
        }

        public AsyncOperation<bool> FlushAsync() => new(true);

        public InMemoryRandomAccessStream? DetachStream()
        {
            var stream = _stream;
            _stream = null;
            return stream;
        }

        public void Dispose() => _stream?.Dispose();
    }
}

namespace Windows.Media.Core
{
    public sealed class MediaSource
    {
        private MediaSource(InMemoryRandomAccessStream stream, string contentType)
        {
            Stream = stream;
            ContentType = contentType;
        }

        public InMemoryRandomAccessStream Stream { get; }
        public string ContentType { get; }

        public static MediaSource CreateFromStream(InMemoryRandomAccessStream stream, string contentType)
            => new(stream, contentType);
    }
}

namespace Windows.Media.Playback
{
    public enum MediaPlayerAudioCategory
    {
        GameEffects,
    }

    public enum MediaPlaybackState
    {
        None,
        Opening,
        Playing,
        Paused,
    }

    public sealed class MediaPlaybackSession
    {
        public MediaPlaybackState PlaybackState { get; internal set; }
        public TimeSpan Position { get; set; }
    }

    public sealed class MediaPlayer : IDisposable
    {
        public MediaPlayerAudioCategory AudioCategory { get; set; }
        public bool IsLoopingEnabled { get; set; }
        public double Volume { get; set; }
        public MediaSource? Source { get; set; }
        public MediaPlaybackSession PlaybackSession { get; } = new();

        /// <summary>Plays only with a source to play.</summary>
        public void Play()
        {
            if (Source is not null)
                PlaybackSession.PlaybackState = MediaPlaybackState.Playing;
        }

        public void Pause() => PlaybackSession.PlaybackState = MediaPlaybackState.Paused;

        public void Dispose() => PlaybackSession.PlaybackState = MediaPlaybackState.None;
    }
}
