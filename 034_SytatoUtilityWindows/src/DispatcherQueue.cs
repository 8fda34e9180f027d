/*
 * Batches actions and runs them on a dispatcher thread in one blocking call instead of one call
 * each. Add flushes once 10 ms have passed since the last flush or clear; earlier actions wait for
 * a later Add, Flush or Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
    public sealed class DispatcherQueue : IDisposable
    {
        private readonly Dispatcher m_dispatcher;
        private readonly List<Action> m_listActions;
        private DateTime m_lastFlushed;
        private readonly TimeSpan m_flushTimeout;

        public DispatcherQueue(Dispatcher dispatcher)
        {
            m_dispatcher = dispatcher;
            m_lastFlushed = DateTime.Now;

            m_listActions = new List<Action>();
            // 10.0 / 1000.0 seconds gives a 10 ms batching window.
            m_flushTimeout = TimeSpan.FromSeconds(10.0 / 1000.0);
        }

        public void Dispose()
        {
            Flush();
        }

        // Flush the queue
        public void Flush()
        {
            if (m_listActions.Count > 0)
            {
                // Invoke blocks until every queued action has run, so the Clear below drops only
                // actions already executed.
                m_dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        foreach (var item in m_listActions)
                        {
                            item.Invoke();
                        }
                    }));
            }
            Clear();
        }

        // Add a task to the queue
        public void Add(Action fnAction)
        {
            m_listActions.Add(fnAction);
            // With the last flush at 0 ms, an Add at 4 ms only queues, while an Add at 12 ms
            // flushes both actions.
            if ((DateTime.Now - m_lastFlushed) >= m_flushTimeout)
            {
                Flush();
            }
        }

        // Clear the queue
        public void Clear()
        {
            m_listActions.Clear();
            m_lastFlushed = DateTime.Now;
        }
    }
}
