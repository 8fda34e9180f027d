using System;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.Utility.Threading
{
    /// <summary>
    /// An <see cref="AsyncAction"/> that waits for an APM method to complete.
    /// </summary>
    public class AsyncMethodAsyncActionVoid : AsyncMethodAsyncAction<VoidType>
    {

        /// <summary>
        /// Constructs the instance and tracks the method.
        /// </summary>
        /// <param name="fnBegin">A method to invoke to begin the asynchronous method call.</param>
        /// <param name="fnEnd">A method to invoke to end the asynchronous method call.</param>
        /// <param name="fnCancel">The method to call on cancellation, or null to do nothing.</param>
        internal static AsyncMethodAsyncActionVoid Create(Func<AsyncCallback, object, IAsyncResult> fnBegin,
            Action<IAsyncResult> fnEnd, Action fnCancel)
        {
            if (fnBegin == null)
            {
                throw new ArgumentNullException("fnBegin");
            }

            if (fnEnd == null)
            {
                throw new ArgumentNullException("fnEnd");
            }

            var amt = new AsyncMethodTracker();

            // Adapts the void end call by returning VoidType.Value, so the generic state machine
            // can be reused.
            return new AsyncMethodAsyncActionVoid(amt, fnBegin, ar => {fnEnd(ar); return VoidType.Value;}, fnCancel);
        }

        /// <summary>
        /// This method is for internal use only and will throw on access.
        /// </summary>
        public VoidType Result
        {
            get
            {
                // The hidden base Result carries no useful value; Verify is the way to check for
                // failure.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Verifies that the method worked as expected, throwing the method's exception if it failed.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "Required for side-effect.")]
        public void Verify()
        {
            // Reading base Result is done only for its side effect, rethrowing a stored exception.
            VoidType r = base.Result;
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        /// <param name="amt">An <see cref="AsyncMethodTracker"/> which manages the lifetime
        /// of the ar method (at all times whether it is pending or not).</param>
        /// <param name="fnBegin">A method to invoke to begin the asynchronous method call.</param>
        /// <param name="fnEnd">A method to invoke to end the asynchronous method call.</param>
        /// <param name="fnCancel">The method to call on cancellation, or null to do nothing.</param>
        AsyncMethodAsyncActionVoid(AsyncMethodTracker amt, Func<AsyncCallback, object, IAsyncResult> fnBegin,
            Func<IAsyncResult, VoidType> fnEnd, Action fnCancel)
            : base(amt, fnBegin, fnEnd, fnCancel)
        {}
    }
}
