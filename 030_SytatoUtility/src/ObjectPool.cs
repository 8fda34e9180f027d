using System;
using System.Collections.Generic;
using System.Threading;

namespace Sytato.Utility
{
    /// <summary>
    /// Lends out objects made by an <see cref="IPoolableObjectFactory{T}"/> and keeps returned ones for reuse.
    /// </summary>
    /// <remarks>
    /// An idle object is validated by the factory before it is lent out again; one that fails is destroyed.
    /// Disposing the pool destroys its idle objects, and objects returned afterwards.
    /// </remarks>
    public sealed class ObjectPool<T> : IDisposable
    {
        public ObjectPool(IPoolableObjectFactory<T> factory, ObjectPoolConfig config)
        {
            m_factory = factory ?? throw new ArgumentNullException(nameof(factory));
            m_config = config ?? throw new ArgumentNullException(nameof(config));
            m_idle = new Stack<T>();
            m_lock = new object();
        }

        /// <summary>
        /// Lends out an idle object, or a new one while fewer than MaxActive are lent out.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The pool has been disposed.</exception>
        /// <exception cref="InvalidOperationException">All objects are lent out and the pool is set to fail.</exception>
        public T BorrowObject()
        {
            while (true)
            {
                T obj;
                lock (m_lock)
                {
                    if (m_disposed)
                        throw new ObjectDisposedException(GetType().Name);

                    if (m_idle.Count == 0)
                    {
                        if (m_active >= m_config.MaxActive)
                        {
                            if (m_config.WhenExhaustedAction == WhenExhaustedAction.Fail)
                                throw new InvalidOperationException("All pooled objects are in use.");
                            if (m_config.WhenExhaustedAction == WhenExhaustedAction.Block)
                            {
                                Monitor.Wait(m_lock);
                                continue;
                            }
                        }

                        // reserve the slot, then make the object outside the lock
                        m_active++;
                        obj = default(T);
                    }
                    else
                    {
                        obj = m_idle.Pop();
                        if (!m_factory.ValidateObject(obj))
                        {
                            m_factory.DestroyObject(obj);
                            continue;
                        }
                        m_active++;
                        m_factory.ActivateObject(obj);
                        return obj;
                    }
                }

                try
                {
                    obj = m_factory.MakeObject(this);
                    m_factory.ActivateObject(obj);
                    return obj;
                }
                catch
                {
                    ReleaseSlot();
                    throw;
                }
            }
        }

        /// <summary>
        /// Takes back a lent object, keeping it for reuse while fewer than MaxIdle are idle.
        /// </summary>
        public void ReturnObject(T obj)
        {
            m_factory.DeactivateObject(obj);
            bool keep;
            lock (m_lock)
            {
                keep = !m_disposed && m_idle.Count < m_config.MaxIdle;
                if (keep)
                    m_idle.Push(obj);
            }
            if (!keep)
                m_factory.DestroyObject(obj);
            ReleaseSlot();
        }

        /// <summary>
        /// Destroys the idle objects; objects still lent out are destroyed when they are returned.
        /// </summary>
        public void Dispose()
        {
            T[] idle;
            lock (m_lock)
            {
                m_disposed = true;
                idle = m_idle.ToArray();
                m_idle.Clear();
                Monitor.PulseAll(m_lock);
            }
            foreach (T obj in idle)
                m_factory.DestroyObject(obj);
        }

        private void ReleaseSlot()
        {
            lock (m_lock)
            {
                m_active--;
                Monitor.Pulse(m_lock);
            }
        }

        readonly IPoolableObjectFactory<T> m_factory;
        readonly ObjectPoolConfig m_config;
        readonly Stack<T> m_idle;
        readonly object m_lock;
        int m_active;
        bool m_disposed;
    }
}
