using System;
using System.Collections.Generic;

namespace Sytato.Utility.Threading
{
    /// <summary>
    /// Provides Asynchronous Programming Model (APM) support for
    /// <see cref="AsyncAction"/>.
    /// </summary>
    public static class ApmAsyncWorker
    {
        /// <summary>
        /// Begins an asynchronous operation to execute a sequence of actions.
        /// </summary>
        /// <param name="group">The group that the operation belongs to 
        /// (defines resource constraints).</param>
        /// <param name="seq">The set of actions to execute.</param>
        /// <param name="callback">The optional asynchronous callback to call when the operation
        /// is complete.</param>
        /// <param name="state">A user-provided object that distinguishes this particular
        /// asynchronous operation when it is returned to the callback.</param>
        /// <returns>An <see cref="IAsyncResult"/> that represents the asynchronous
        /// operation.</returns>
        public static IAsyncResult BeginExecute(AsyncWorkGroup group, IEnumerable<AsyncAction> seq,
            AsyncCallback callback, object state)
        {
            // The non-generic form runs as VoidType, so it must be ended with the non-generic
            // EndExecute or with EndExecute of VoidType.
            return BeginExecute<VoidType>(group, seq, callback, state);
        }

        /// <summary>
        /// Ends an asynchronous operation.
        /// </summary>
        /// <param name="asyncResult">
        /// An <see cref="IAsyncResult"/> that represents the asynchronous operation created by
        /// a <see cref="BeginExecute(AsyncWorkGroup, IEnumerable&lt;AsyncAction&gt;, AsyncCallback, object)"/>.
        /// </param>
        public static void EndExecute(IAsyncResult asyncResult)
        {
            EndExecute<VoidType>(asyncResult);
        }

        /// <summary>
        /// Begins an asynchronous operation to execute a sequence of actions.
        /// </summary>
        /// <typeparam name="T">The return type of the action sequence.</typeparam>
        /// <param name="group">The group that the operation belongs to 
        /// (defines resource constraints).</param>
        /// <param name="seq">The set of actions to execute.</param>
        /// <param name="callback">The optional asynchronous callback to call when the operation
        /// is complete.</param>
        /// <param name="state">A user-provided object that distinguishes this particular
        /// asynchronous operation when it is returned to the callback.</param>
        /// <returns>An <see cref="IAsyncResult"/> that represents the asynchronous
        /// operation.</returns>
        public static IAsyncResult BeginExecute<T>(AsyncWorkGroup group, IEnumerable<AsyncAction> seq,
            AsyncCallback callback, object state)
        {
            // Exceptions are caught so they surface from EndExecute instead of escaping on a
            // worker thread; there is no cancellation token and no synchronization context, so the
            // sequence cannot be canceled from outside or switch back to a UI thread.
            AsyncWorkItemController<T> controller = AsyncWorker.Start<T>(group, seq, AsyncWorkOptions.CatchExceptions,
                System.Threading.CancellationToken.None, (ISynchronizationContext) null);

            // The result object wraps the work item, so the caller's callback and state are
            // attached after the sequence has already started.
            return new AsyncWorkResult<T>(callback, state, controller.AsyncWorkItem);
        }

        /// <summary>
        /// Ends an asynchronous operation.
        /// </summary>
        /// <typeparam name="T">The return type of the action sequence.</typeparam>
        /// <param name="asyncResult">
        /// An <see cref="IAsyncResult"/> that represents the asynchronous operation created by
        /// a <see cref="BeginExecute{T}(AsyncWorkGroup, IEnumerable&lt;AsyncAction&gt;, AsyncCallback, object)"/>.
        /// </param>
        /// <returns>The result of the last <see cref="AsyncAction"/> executed by this operation.</returns>
        public static T EndExecute<T>(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }

            // Only results made by BeginExecute with the same T are accepted; a result from
            // another T fails this cast and is rejected like any foreign IAsyncResult.
            AsyncWorkResult<T> awResult = asyncResult as AsyncWorkResult<T>;
            if (awResult == null)
            {
                throw new ArgumentException(OurMessages.Argument_WrongAsyncResult, "asyncResult");
            }

            // Blocks until the sequence finishes and rethrows any exception it caught.
            return awResult.EndInvoke();
        }
    }
}
