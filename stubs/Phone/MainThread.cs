// Stands in for the phone's main thread: what the app posts is queued and run on the thread that
// reads the commands, and the async void handlers still running are counted.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int running;

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            d(state);
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref running);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref running);
        }

        /// <summary>
        /// Runs the action here, then what it posts, until no handler is running or one waits.
        /// </summary>
        public void Run(Action action, Func<bool> waiting)
        {
            SynchronizationContext outer = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
                while (queue.TryTake(out Action next) || (running > 0 && !waiting() && queue.TryTake(out next, Timeout.Infinite)))
                {
                    next();
                }
            }
            finally
            {
                SetSynchronizationContext(outer);
            }
        }
    }
}
