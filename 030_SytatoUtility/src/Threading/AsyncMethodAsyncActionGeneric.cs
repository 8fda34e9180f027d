using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Sytato.Utility.Threading
{
    /// <summary>
    /// An <see cref="AsyncAction"/> that waits for an APM method to complete and returns the result.
    /// </summary>
    /// <typeparam name="T">The result of the method call.</typeparam>
    public class AsyncMethodAsyncAction<T> : AsyncMethodAsyncAction
    {
        /// <summary>
        /// Constructs the instance and tracks the method.
        /// </summary>
        /// <param name="fnBegin">A method to invoke to begin the asynchronous method call.</param>
        /// <param name="fnEnd">A method to invoke to end the asynchronous method call.</param>
        /// <param name="fnCancel">The method to call on cancellation, or null to do nothing.</param>
        internal static AsyncMethodAsyncAction<T> Create(Func<AsyncCallback, object, IAsyncResult> fnBegin, 
            Func<IAsyncResult, T> fnEnd, Action fnCancel)
        {
            // fnCancel may be null; when it is, cancellation just finishes the action without
            // stopping the underlying call.
            if (fnBegin == null)
            {
                throw new ArgumentNullException("fnBegin");
            }

            if (fnEnd == null)
            {
                throw new ArgumentNullException("fnEnd");
            }

            var amt = new AsyncMethodTracker();

            return new AsyncMethodAsyncAction<T>(amt, fnBegin, fnEnd, fnCancel);
        }


        /// <summary>
        /// Returns the result of the method call or throws an exception if the method failed.
        /// </summary>
        public T Result
        {
            get
            {
                if (m_exception != null)
                {
                    // This rethrows the stored exception, whose stack trace was preserved when it
                    // was caught.
                    throw m_exception;
                }
                return m_result;
            }
        }

        /// <summary>
        /// Constructs the instance and tracks the method using the specified <paramref name="amt"/>.
        /// </summary>
        /// <param name="amt">An <see cref="AsyncMethodTracker"/> which manages the lifetime
        /// of the IAsyncResult method (at all times whether it is pending or not).</param>
        /// <param name="fnBegin">A method to invoke to begin the asynchronous method call.</param>
        /// <param name="fnEnd">A method to invoke to end the asynchronous method call.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Async infrastructure.")]
        protected AsyncMethodAsyncAction(AsyncMethodTracker amt, Func<AsyncCallback, object, IAsyncResult> fnBegin,
            Func<IAsyncResult, T> fnEnd, Action fnCancel)
            : base(amt)
        {
            m_amt = amt;
            m_fnEnd = fnEnd;
            m_fnCancel = fnCancel;

            try
            {
                // The constructor runs the begin call at once, so creating the action starts the
                // operation.
                fnBegin(Callback, null);
            }
            catch (Exception e)
            {
                // A failing begin call counts as completion, so Result rethrows this exception and
                // the tracker is told right away.
                m_exception = ExceptionUtility.PreserveStackTrace(e);
                m_state = c_stateCompleted;
                m_amt.Callback(null);
            }
            // Registers after begin so a token that is already canceled runs OnCanceled on this
            // thread; this needs AsyncWorkItem.Current to be non-null.
            m_cancellationRegistration = AsyncWorkItem.Current.CancellationToken.Register(OnCanceled);
            if (Interlocked.CompareExchange(ref m_state, c_stateRunning, c_stateRunning) != c_stateRunning)
            {
                m_cancellationRegistration.Dispose();
            }
        }

        /// <inheritdoc/>
        protected override void OnWasCanceled()
        {
            // A result that arrives after cancellation is disposed when it is a disposable, so
            // nothing leaks.
            DisposableUtility.DisposeObject(ref m_result);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Async infrastructure.")]
        private void Callback(IAsyncResult ar)
        {
            // The first of completion and cancellation to move the state away from running wins;
            // the other path only cleans up.
            int oldState = Interlocked.CompareExchange(ref m_state, c_stateCompleted, c_stateRunning);

            try
            {
                T result = m_fnEnd(ar);

                // The end call still runs after a cancel so the APM operation is closed out, but
                // its result is then disposed, not kept.
                if (oldState == c_stateRunning)
                {
                    m_result = result;
                }
                else
                {
                    DisposableUtility.DisposeObject(ref result);
                }
            }
            catch (Exception e)
            {
                m_exception = ExceptionUtility.PreserveStackTrace(e);
            }

            // Only the winning path signals the tracker, so it is called exactly once.
            if (oldState == c_stateRunning)
            {
                m_cancellationRegistration.Dispose();
                m_amt.Callback(ar);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Async infrastructure.")]
        private void OnCanceled()
        {
            // Loses to a completion that has already happened, and then does nothing.
            int oldState = Interlocked.CompareExchange(ref m_state, c_stateCanceled, c_stateRunning);

            if (oldState == c_stateRunning)
            {
                m_cancellationRegistration.Dispose();
                
                try
                {
                    // An exception from the cancel hook is swallowed so the tracker is still
                    // signaled.
                    if (m_fnCancel != null)
                    {
                        m_fnCancel();
                    }
                }
                catch (Exception)
                {
                    // oh well
                }

                // calling this will fire us back to make sure we dispose, etc...
                m_amt.Callback(null);
            }
        }

        private readonly AsyncMethodTracker m_amt;
        private readonly Func<IAsyncResult, T> m_fnEnd;
        private readonly Action m_fnCancel;

        private CancellationTokenRegistration m_cancellationRegistration;

        private const int c_stateRunning = 0;
        private const int c_stateCanceled = 1;
        private const int c_stateCompleted = 2;
        private int m_state;

        private T m_result;
        private Exception m_exception;
    }
}
