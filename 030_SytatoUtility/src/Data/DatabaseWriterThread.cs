using System;
using System.Collections.Generic;
using System.Threading;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// Writes posted items to a database on a background thread, in batches, through a connector created for
    /// each batch.
    /// </summary>
    public sealed class DatabaseWriterThread<T> : IDisposable
    {
        /// <param name="name">The name of the thread.</param>
        /// <param name="fnCreateConnector">Creates the connector for one batch; it is disposed after the batch.</param>
        /// <param name="fnWriteData">Writes a batch of items, in the order they were posted.</param>
        public DatabaseWriterThread(string name, Func<IConnector> fnCreateConnector, Action<IConnector, T[]> fnWriteData)
        {
            m_fnCreateConnector = fnCreateConnector ?? throw new ArgumentNullException(nameof(fnCreateConnector));
            m_fnWriteData = fnWriteData ?? throw new ArgumentNullException(nameof(fnWriteData));
            m_lock = new object();
            m_pending = new List<T>();
            m_thread = new Thread(Run) { Name = name, IsBackground = true };
            m_thread.Start();
        }

        /// <summary>
        /// Queues an item to be written.
        /// </summary>
        public void PostData(T data)
        {
            lock (m_lock)
            {
                if (m_stopping)
                    throw new ObjectDisposedException(GetType().Name);
                m_pending.Add(data);
                m_posted++;
                Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>
        /// Waits until every item posted so far has been written.
        /// </summary>
        public void Flush()
        {
            lock (m_lock)
            {
                long target = m_posted;
                while (m_written < target)
                    Monitor.Wait(m_lock);
            }
        }

        /// <summary>
        /// Writes the items still queued, then ends the thread.
        /// </summary>
        public void Dispose()
        {
            lock (m_lock)
            {
                m_stopping = true;
                Monitor.PulseAll(m_lock);
            }
            m_thread.Join();
        }

        private void Run()
        {
            while (true)
            {
                T[] batch;
                lock (m_lock)
                {
                    while (m_pending.Count == 0 && !m_stopping)
                        Monitor.Wait(m_lock);
                    if (m_pending.Count == 0)
                        return;
                    batch = m_pending.ToArray();
                    m_pending.Clear();
                }

                try
                {
                    using (IConnector connector = m_fnCreateConnector())
                        m_fnWriteData(connector, batch);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Writing {0} item(s) on thread {1} failed.", batch.Length, m_thread.Name);
                }

                lock (m_lock)
                {
                    m_written += batch.Length;
                    Monitor.PulseAll(m_lock);
                }
            }
        }

        static readonly Logger Log = LogManager.GetLogger("DatabaseWriterThread");

        readonly Func<IConnector> m_fnCreateConnector;
        readonly Action<IConnector, T[]> m_fnWriteData;
        readonly object m_lock;
        readonly List<T> m_pending;
        readonly Thread m_thread;
        long m_posted;
        long m_written;
        bool m_stopping;
    }
}
