using System;

namespace Sytato.Utility
{
    /// <summary>
    /// Base class for services that need to be notified when disposing.
    /// </summary>
    public abstract class DisposableService : IDisposable
    {
        private readonly object m_objDisposingLock;
        private EventHandler m_fnDisposing;
        private volatile bool m_bDisposing;
        private volatile bool m_bDisposed;

        /// <summary>
        /// Being disposed
        /// </summary>
        public event EventHandler Disposing
        {
            add
            {
                lock (m_objDisposingLock)
                {
                    VerifyNotDisposed();
                    m_fnDisposing += value;
                }
            }

            remove
            {
                lock (m_objDisposingLock)
                {
                    m_fnDisposing -= value;
                }
            }
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public void Dispose()
        {
            EventHandler fnDisposing;
            lock (m_objDisposingLock)
            {
                // Only the first call gets past this check. Later or concurrent calls return at
                // once, even before the first has finished.
                if (m_bDisposing)
                {
                    return;
                }

                m_bDisposing = true;
                // Take the handlers and clear the field under the lock, so each subscriber is
                // notified once and the list holds no references afterwards.
                fnDisposing = m_fnDisposing;
                m_fnDisposing = null;
            }

            // The field always holds the handler added by the constructor, so the snapshot is
            // non-null here. Subscribers run outside the lock, after OnDisposing.
            fnDisposing.Invoke(this, EventArgs.Empty);
            // This is set only after the notification, so VerifyNotDisposed still passes while
            // handlers run. Adding a listener throws only from here on.
            m_bDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected DisposableService()
        {
            // OnDisposing goes first in the list, so it runs before any external subscriber.
            m_fnDisposing += (a, b) => OnDisposing();
            m_objDisposingLock = new object();
        }

        protected virtual void Dispose(bool disposing) { }

        protected void VerifyNotDisposed()
        {
            if (m_bDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        protected virtual void OnDisposing() { }
    }

    /// <summary>
    /// Utility for working with disposable objects.
    /// </summary>
    public static class DisposableUtility
    {
        /// <summary>
        /// Dispose a service object and set it to null
        /// </summary>
        /// <typeparam name="T">Type of service to dispose</typeparam>
        /// <param name="obj">Service object</param>
        public static void Dispose<T>(ref T obj)
            where T: class, IDisposable
        {
            if(obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Disposes the object if it is not null (the extension form; it cannot clear the caller's field).
        /// </summary>
        public static void DisposeAndNull<T>(this T obj)
            where T : class, IDisposable
        {
            obj?.Dispose();
        }

        /// <summary>
        /// Disposes the object if it is not null (the name IndexerProcess calls; see <see cref="DisposeAndNull{T}"/>).
        /// </summary>
        public static void DisposeAndNullOutReference<T>(this T obj)
            where T : class, IDisposable
        {
            DisposeAndNull(obj);
        }

        /// <summary>
        /// Dispose an object if it is disposable and set it to its default value
        /// </summary>
        /// <param name="obj">Object to dispose</param>
        public static void DisposeObject<T>(ref T obj)
        {
            if(obj is IDisposable asDisposableObj)
            {
                asDisposableObj.Dispose();
            }
            // The reference is reset even when the value is not disposable.
            obj = default;
        }

        /// <summary>
        /// Perform an operation on a disposable object and then dispose it.
        /// </summary>
        /// <typeparam name="TInput">Input disposable type</typeparam>
        /// <typeparam name="TOutput">Output type</typeparam>
        /// <param name="disposable">Object to dispose</param>
        /// <param name="action">Action to perform</param>
        /// <returns>Result of action</returns>
        public static TOutput DisposeAfter<TInput, TOutput>(this TInput disposable, Func<TInput, TOutput> action)
            where TInput : IDisposable
        {
            // The object is disposed even if the action throws. A null value skips disposal but is
            // still passed to the action.
            using (disposable)
            {
                return action(disposable);
            }
        }
    }
}
