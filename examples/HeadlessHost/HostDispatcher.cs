// Part of the stand-in for the app's host: the main-thread dispatcher a platform gives MAUI. Work
// and timers run on the thread that made it, only while Run pumps them.
namespace HeadlessHost;

public sealed class HostDispatcher : IDispatcher, IDispatcherProvider
{
    private readonly Thread _thread = Thread.CurrentThread;
    /// <summary>
    /// Ordered by due time, then by a counter that grows with each enqueue, so work due at the same
    /// instant runs in the order it was dispatched.
    /// </summary>
    private readonly PriorityQueue<Action, (DateTime Due, long Order)> _queue = new();
    private long _order;

    public HostDispatcher()
    {
        // Becomes MAUI's dispatcher provider and installs a context that posts into this queue, so
        // continuations captured on this thread come back through Run.
        DispatcherProvider.SetCurrent(this);
        SynchronizationContext.SetSynchronizationContext(new Context(this));
    }

    public bool IsDispatchRequired => Thread.CurrentThread != _thread;

    public IDispatcher? GetForCurrentThread() => IsDispatchRequired ? null : this;

    public bool Dispatch(Action action) => DispatchDelayed(TimeSpan.Zero, action);

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        lock (_queue)
            _queue.Enqueue(action, (DateTime.UtcNow + delay, _order++));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    /// <summary>Runs the work that falls due within the given time, then all that is due at its end.</summary>
    public void Run(TimeSpan span)
    {
        DateTime end = DateTime.UtcNow + span;
        while (true)
        {
            Action? action = null;
            DateTime now = DateTime.UtcNow;
            lock (_queue)
            {
                // Only the earliest item is looked at: if it is not due, nothing is. The loop then
                // sleeps a millisecond, or returns once the end has passed. Work run here may
                // queue more, and the next pass sees it.
                if (_queue.TryPeek(out _, out var key) && key.Due <= now)
                    action = _queue.Dequeue();
            }
            if (action is not null)
                action();
            else if (now >= end)
                return;
            else
                Thread.Sleep(1);
        }
    }

    private sealed class Context(HostDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => dispatcher.Dispatch(() => d(state));
    }

    private sealed class Timer(HostDispatcher dispatcher) : IDispatcherTimer
    {
        private long _generation;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler? Tick;

        public void Start()
        {
            // A second Start while running does nothing. Otherwise a fresh generation makes any
            // tick still queued from an earlier run be ignored.
            if (IsRunning) return;
            IsRunning = true;
            Schedule(++_generation);
        }

        public void Stop()
        {
            IsRunning = false;
            _generation++;
        }

        private void Schedule(long generation) => dispatcher.DispatchDelayed(Interval, () =>
        {
            // A tick from a stopped or restarted run finds a newer generation and drops out. A
            // repeating timer reschedules before raising Tick, so the next tick falls Interval
            // after this one began, and a Stop inside a handler still cancels it.
            if (generation != _generation) return;
            if (IsRepeating) Schedule(generation);
            else IsRunning = false;
            Tick?.Invoke(this, EventArgs.Empty);
        });
    }
}
