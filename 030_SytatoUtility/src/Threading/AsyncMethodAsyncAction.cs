using System;

namespace Sytato.Utility.Threading
{
    /// <summary>
    /// An <see cref="AsyncAction"/> that waits for an APM method to complete and returns the result.
    /// </summary>
    public class AsyncMethodAsyncAction : AsyncMethodAsyncActionBase
    {
        /// <summary>
        /// Constructs the instance and tracks the method using the specified <paramref name="amt"/>.
        /// </summary>
        /// <param name="amt">An <see cref="AsyncMethodTracker"/> which manages the lifetime
        /// of the IAsyncResult method (at all times whether it is pending or not).</param>
        protected internal AsyncMethodAsyncAction(AsyncMethodTracker amt)
            : base(ContinuationProcessing.Asynchronous)
        {
            if (amt == null)
            {
                throw new ArgumentNullException("amt");
            }

            // The tracker reports completion through this callback, which resumes the sequence
            // asynchronously.
            amt.SetParentCallback(MethodTrackerCallback);
        }

        private void MethodTrackerCallback(IAsyncResult ar)
        {
            HandleAsyncCompletion();
        }
    }
}
