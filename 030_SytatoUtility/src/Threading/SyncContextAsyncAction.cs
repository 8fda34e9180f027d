/*
 * Starts by handing PostToSyncContext a priority fixed at construction and returning its
 * ContinueAction.
 */
namespace Sytato.Utility.Threading
{
    class SyncContextAsyncAction : AsyncAction
    {
        /// <summary>
        /// Set once by the constructor and passed unchanged on every Start.
        /// </summary>
        readonly ExecutionPriority m_priority;

        protected override ContinueAction Start() { return PostToSyncContext(m_priority); }

        internal SyncContextAsyncAction(ExecutionPriority priority)
        {
            m_priority = priority;
        }
    }
}
