using System;
using System.Collections.Concurrent;
using System.Threading;


namespace Sytato.Utility.Threading
{
    /// <summary>
    /// Runs posted callbacks one at a time, in posting order, through the inner context. At most
    /// one drain is scheduled at any moment.
    /// </summary>
    public sealed class ActorSynchronizationContext : SynchronizationContext
    {
        private readonly SynchronizationContext m_innerContext;
        private readonly ConcurrentQueue<Action> m_pendingActions = new ConcurrentQueue<Action>();

        private int m_pendingActionCount;


        public ActorSynchronizationContext() : this(null)
        {
        }


        public ActorSynchronizationContext(SynchronizationContext innerContext)
        {
            // With no inner context, the base SynchronizationContext queues each drain to the
            // thread pool.
            m_innerContext = innerContext ?? new SynchronizationContext();
        }


        public override void Post(SendOrPostCallback d, object state)
        {
            if (d == null)
            {
                throw new ArgumentNullException("d");
            }

            m_pendingActions.Enqueue(() => d(state));

            // Only the post that raises the count from 0 to 1 schedules a drain. Later posts are
            // picked up by the drain already running.
            if (Interlocked.Increment(ref m_pendingActionCount) == 1)
            {
                m_innerContext.Post(ExecuteActions, null);
            }
        }


        public override void Send(SendOrPostCallback d, object state)
        {
            throw new NotSupportedException();
        }


        public override SynchronizationContext CreateCopy()
        {
            // Returns this instance so every copy shares one queue and one count.
            return this;
        }


        private void ExecuteActions(object state)
        {
            SynchronizationContext oldSyncContext = SynchronizationContext.Current;

            try
            {
                // While the actor is executing, it is the current sync context. This allows await (SynchronizationContext)
                // to automatically continue execution... on the actor's context thusly enabling async support.
                SetSynchronizationContext(this);

                // We must have 1 or more items
                do
                {
                    // Get the action...
                    Action action;
                    // Each post enqueues before it increments, and the count drops only after an
                    // action has run. So while the count is positive, an item is waiting.
                    m_pendingActions.TryDequeue(out action);

                    // ... invoke it.
                    action();
                    // Decrement the pending count and, if there are still unexecuted actions,
                    // continue on.
                } while (Interlocked.Decrement(ref m_pendingActionCount) > 0);
            }
            finally
            {
                // Restores the thread's previous context so this actor does not stay current for
                // unrelated work.
                SetSynchronizationContext(oldSyncContext);
            }
        }
    }
}
