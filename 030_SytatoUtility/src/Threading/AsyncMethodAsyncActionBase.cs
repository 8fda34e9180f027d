using System.Threading;


namespace Sytato.Utility.Threading
{
    /// <summary>
    /// Provides the canonical singular callback action for methods such as Bind().
    /// </summary>
    /// <remarks>
    /// Derived classes do not define work, but rather, react to the completion of work,
    /// completed by the algorithmic scope that they are nested with.
    /// </remarks>
    public abstract class AsyncMethodAsyncActionBase : AsyncAction
    {
        /// <summary>
        /// The lock orders Start against HandleAsyncCompletion, which may run on other threads, so
        /// exactly one of them resumes the work.
        /// </summary>
        private readonly object m_objLock;
        private readonly ContinuationProcessing m_continueInvocationKind;

        private bool m_bCallbackInvoked;
        private bool m_bStartInvoked;


        protected internal AsyncMethodAsyncActionBase(ContinuationProcessing continueInvocationKind)
        {
            m_objLock = new object();
            m_continueInvocationKind = continueInvocationKind;
        }

        protected sealed override ContinueAction Start()
        {
            lock (m_objLock)
            {
                m_bStartInvoked = true;

                // If the callback has already been invoked, then treat this as immediate.
                if (m_bCallbackInvoked)
                {
                    // Completion came first. On a pool thread, continue inline. Otherwise fall
                    // through and move to the pool.
                    if (Thread.CurrentThread.IsThreadPoolThread)
                    {
                        return ContinueAction.Immediate;
                    }
                }
                else
                {
                    // Completion is still pending, and HandleAsyncCompletion will resume the work.
                    return ContinueAction.Future;
                }
            }

            ContinueOnThreadPool();
            return ContinueAction.Future;
        }


        protected void HandleAsyncCompletion()
        {
            bool bStartInvoked;

            lock (m_objLock)
            {
                m_bCallbackInvoked = true;

                bStartInvoked = m_bStartInvoked;
            }

            // If Start has not run yet, it will see m_bCallbackInvoked and resume the work itself.
            if (bStartInvoked)
            {
                if (m_continueInvocationKind == ContinuationProcessing.Synchronous)
                {
                    Continue();
                }
                else
                {
                    ContinueOnThreadPool();
                }
            }
        }
    }
}
