// Stand-in for the phone's UI thread and MAUI's dispatcher: one thread runs every posted action in
// order, with a SynchronizationContext so that awaits come back to it.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace ZalvaZo.Host
{
    public sealed class UiThread : SynchronizationContext, IDispatcher, IDispatcherProvider
    {
        readonly BlockingCollection<(SendOrPostCallback, object, bool)> queue = new();
        readonly Thread thread;
        int pending;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        /// <summary>Actions posted and not yet finished (timer ticks aside).</summary>
        public int Pending => Volatile.Read(ref pending);

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (action, state, counted) in queue.GetConsumingEnumerable())
            {
                // An exception from a posted action is printed and the loop goes on to the next
                // one, whereas in MAUI an exception left unhandled on the UI thread ends the app.
                try { action(state); }
                catch (Exception e) { Console.WriteLine("[crash] " + e); }
                finally { if (counted) Interlocked.Decrement(ref pending); }
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(d, state, true);

        void Post(SendOrPostCallback d, object state, bool counted)
        {
            if (counted) Interlocked.Increment(ref pending);
            try { queue.Add((d, state, counted)); }
            catch (InvalidOperationException) { }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (!IsDispatchRequired) { d(state); return; }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null, false);
            done.Wait();
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(error);
        }

        public void Stop() => queue.CompleteAdding();

        public override SynchronizationContext CreateCopy() => this;

        public bool IsDispatchRequired => Thread.CurrentThread != thread;

        public bool Dispatch(Action action)
        {
            Post(_ => action(), null);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => Dispatch(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new Timer(this);

        public IDispatcher GetForCurrentThread() => this;

        sealed class Timer(UiThread ui) : IDispatcherTimer
        {
            System.Threading.Timer timer;
            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning => timer != null;
            public event EventHandler Tick;

            public void Start()
            {
                Stop();
                timer = new System.Threading.Timer(_ => ui.Post(_ =>
                {
                    if (!IsRepeating) Stop();
                    Tick?.Invoke(this, EventArgs.Empty);
                }, null, false), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
            }

            public void Stop()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}
