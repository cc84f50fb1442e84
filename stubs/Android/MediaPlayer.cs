// Stand-in for Android.Media's MediaPlayer. A device stand-in: it plays nothing; it keeps its data
// source, state, duration and position (a clock while it plays), raises Prepared and Completion on
// another thread as a device does, and prints what it is asked to play.
using System.Collections.Concurrent;

namespace Android.Media
{
    public enum AudioContentType { Music = 2 }

    public enum AudioUsageKind { Media = 1 }

    public class AudioAttributes
    {
        public class Builder
        {
            public Builder SetContentType(AudioContentType value) => this;
            public Builder SetUsage(AudioUsageKind value) => this;
            public AudioAttributes Build() => new();
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        /// <summary>The length in ms of each track the device can play, given by the host (nothing is decoded here);
        /// any other source is a stream of unknown length (-1).</summary>
        public static readonly ConcurrentDictionary<string, int> Lengths = new();

        enum State { Idle, Initialized, Preparing, Prepared, Started, Paused, Stopped, Completed, End }

        readonly object gate = new();
        State state;
        string source;
        int position;
        long startedAt;
        Timer endTimer;

        public event EventHandler Prepared;
        public event EventHandler Completion;
        /// <summary>Nothing fails here.</summary>
        public event EventHandler Error { add { } remove { } }

        public int Duration => state >= State.Prepared && state != State.End ? Lengths.GetValueOrDefault(source, -1) : -1;
        public int CurrentPosition { get { lock (gate) return Now(); } }
        public bool IsPlaying => state == State.Started;

        public void SetAudioAttributes(AudioAttributes attributes) { }
        public void SetVolume(float left, float right) { }

        public void SetDataSource(string path)
        {
            source = path;
            state = State.Initialized;
        }

        /// <summary>Preparing takes a moment, as on a device: Prepared comes afterwards on another thread.</summary>
        public void PrepareAsync()
        {
            state = State.Preparing;
            Task.Delay(50).ContinueWith(_ =>
            {
                lock (gate)
                {
                    if (state != State.Preparing)
                        return;
                    state = State.Prepared;
                }
                Prepared?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Start()
        {
            Change(State.Started, state == State.Completed ? 0 : null);
            Console.WriteLine($"[media] play {source}");
        }

        public void Pause() => Change(State.Paused);

        public void Stop()
        {
            Change(State.Stopped);
            Console.WriteLine($"[media] stop {source}");
        }

        public void SeekTo(int msec) => Change(state, msec);

        public void Release() => Change(State.End);

        int Now()
        {
            var at = state == State.Started ? position + (int)(Environment.TickCount64 - startedAt) : position;
            var length = Duration;
            return length >= 0 ? Math.Min(at, length) : at;
        }

        /// <summary>Moves to a state (and a position), restarting the clock and the timer for the end of the track.</summary>
        void Change(State next, int? to = null)
        {
            lock (gate)
            {
                position = Math.Max(0, to ?? Now());
                startedAt = Environment.TickCount64;
                state = next;
                endTimer?.Dispose();
                endTimer = null;
                var length = Duration;
                if (state == State.Started && length >= 0)
                    endTimer = new Timer(_ => End(), null, Math.Max(0, length - position), Timeout.Infinite);
            }
        }

        void End()
        {
            lock (gate)
            {
                if (state != State.Started || Now() < Duration)
                    return;
                position = Duration;
                state = State.Completed;
            }
            Completion?.Invoke(this, EventArgs.Empty);
        }
    }
}
