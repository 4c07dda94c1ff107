// Stand-in for Silverlight's System.Windows.Threading: the UI thread's Dispatcher, whose queued
// work the host runs while it waits, and the SynchronizationContext that posts to it.
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();

        public void BeginInvoke(Action a)
        {
            _queue.Enqueue(a);
        }

        /// <summary>
        /// Runs the work queued so far; work that it queues waits for the next call.
        /// </summary>
        internal void ProcessQueue()
        {
            for (int i = _queue.Count; i > 0 && _queue.TryDequeue(out Action a); i--)
            {
                Run(a);
            }
        }

        /// <summary>
        /// Runs a handler as the plug-in does: what it throws goes to Application.UnhandledException.
        /// </summary>
        internal static void Run(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception ex)
            {
                Application.Current.OnUnhandledException(ex);
            }
        }
    }

    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherSynchronizationContext(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _dispatcher.BeginInvoke(() => d(state));
        }
    }
}
