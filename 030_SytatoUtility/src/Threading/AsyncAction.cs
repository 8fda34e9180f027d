using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
    /// <summary>
    ///     A logical unit of work that can be (asynchronously) executed by an <see cref="AsyncWorker" />.
    /// </summary>
    public abstract class AsyncAction
    {
        private AsyncWorkGroup m_workGroup;
        private CancellationToken m_cancellationToken;
        private WaitCallback m_continueCallback;
        private ISynchronizationContext m_synchronizationContext;
        private IWorkState m_state;

        /// <summary>
        /// Stores the group, token, callback and context before Start, because the continuation
        /// helpers read these fields.
        /// </summary>
        internal ContinueAction InternalStart(AsyncWorkItem workItem, WaitCallback continueCallback,
                                              ISynchronizationContext synchronizationContext)
        {
            // Get everything needed on the worker thread.
            m_workGroup = workItem.Group;
            m_cancellationToken = workItem.CancellationToken;
            m_continueCallback = continueCallback;
            m_synchronizationContext = synchronizationContext;
            // The work item travels as the state of any operation posted to the synchronization
            // context.
            m_state = workItem;

            return Start();
        }

        internal void InternalWasCanceled()
        {
            OnWasCanceled();
        }


        protected abstract ContinueAction Start();


        protected virtual void OnWasCanceled()
        {
        }


        /// <summary>
        ///     Continues processing on the same thread that is calling this method.
        /// </summary>
        protected void Continue()
        {
            // Resumes inline on the calling thread, so the continuation runs on the current call
            // stack.
            m_continueCallback(null);
        }


        /// <summary>
        ///  Requests that processing continue on a thread pool worker thread.
        /// </summary>
        protected void ContinueOnThreadPool()
        {
            // Queues the continuation in the same work group instead of running it here.
            AsyncWorkImpl.QueueWorkItem(m_workGroup, m_continueCallback);
        }


        /// <summary>
        /// Posts an action to the synchronization context, if necessary.
        ///  Returns ContinueAction.Immediate if already on the synchronization context.
        ///  Returns ContinueAction.Future if the the action was posted to execute later.
        /// </summary>
        /// <param name="priority">The priority of the posted action.</param>
        protected ContinueAction PostToSyncContext(ExecutionPriority priority)
        {
            if (m_synchronizationContext == null)
            {
                throw new InvalidOperationException("SyncContextAsyncAction cannot be used unless a synchronization delegate is passed to AsyncWorker.Start.");
            }

            // Already on the context, so the caller resumes inline and nothing is posted.
            if (m_synchronizationContext.CheckAccess())
            {
                return ContinueAction.Immediate;
            }

            // Queues ContinueCallback at the given priority. The caller must return Future and
            // must not continue itself.
            SynchronizationContextOperationManager.Add(m_synchronizationContext, ContinueCallback, priority, m_state);
            return ContinueAction.Future;
        }

        /// <summary>
        /// Gets the work cancellation token.
        /// </summary>
        public CancellationToken WorkCancellationToken
        {
            get
            {
                return m_cancellationToken;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Ignores its argument and resumes with a null state, the same as Continue.
        /// </summary>
        private void ContinueCallback(object unused)
        {
            m_continueCallback(null);
        }

        #endregion
    }
}
