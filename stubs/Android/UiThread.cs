// Stand-in for Android's main looper: the thread that starts the app is the UI thread.
using System.Runtime.ExceptionServices;

namespace AndroidStandIn;

/// <summary>
/// The UI thread's queue. Work posted from any thread runs on the UI thread when the device pumps;
/// background work and async-void operations are counted so the pump waits for them.
/// </summary>
public static class UiThread
{
    private static readonly object _lock = new();
    private static readonly Queue<Action> _queue = new();
    private static Thread? _thread;
    private static int _operations;
    private static int _background;

    public static bool IsCurrent => Thread.CurrentThread == _thread;

    /// <summary>Makes the calling thread the UI thread, with an empty queue.</summary>
    internal static void Attach()
    {
        lock (_lock)
        {
            _thread = Thread.CurrentThread;
            _queue.Clear();
            _operations = 0;
            _background = 0;
        }
        SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
    }

    public static void Post(Action action)
    {
        lock (_lock)
        {
            _queue.Enqueue(action);
            Monitor.PulseAll(_lock);
        }
    }

    /// <summary>
    /// Runs work on a background thread, as the device raises scanner events. An exception there
    /// ends the app on the UI thread, as an uncaught exception on any thread does on Android.
    /// </summary>
    public static void RunInBackground(Action action)
    {
        lock (_lock) _background++;
        new Thread(() =>
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Post(() => ExceptionDispatchInfo.Throw(exception));
            }
            finally
            {
                lock (_lock)
                {
                    _background--;
                    Monitor.PulseAll(_lock);
                }
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Runs queued work until nothing is queued, running in the background or awaited. Queued work
    /// waits while background work runs, so a background handler finishes before what it posted.
    /// Returns false when the timeout passes first.
    /// </summary>
    public static bool Pump(TimeSpan timeout)
    {
        SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
        var deadline = DateTime.UtcNow + timeout;
        while (true)
        {
            Action next;
            lock (_lock)
            {
                while (_background > 0 || (_queue.Count == 0 && _operations > 0))
                {
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) return false;
                    Monitor.Wait(_lock, left);
                }
                if (_queue.Count == 0) return true;
                next = _queue.Dequeue();
            }
            next();
        }
    }

    private sealed class UiSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => UiThread.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object? state)
        {
            if (IsCurrent) d(state);
            else throw new NotSupportedException("Send to the UI thread from another thread.");
        }

        public override void OperationStarted()
        {
            lock (_lock) _operations++;
        }

        public override void OperationCompleted()
        {
            lock (_lock)
            {
                _operations--;
                Monitor.PulseAll(_lock);
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
