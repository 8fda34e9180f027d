using System;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// The <see cref="IAsyncResult"/> of <see cref="ApmAsyncWorker.BeginExecute{T}"/>: it finishes
	/// when the work item ends, with the item's result, its exception, or an
	/// <see cref="OperationCanceledException"/> if the item was canceled.
	/// </summary>
	internal sealed class AsyncWorkResult<T> : AsyncResult<T>
	{
		public AsyncWorkResult(AsyncCallback callback, object state, AsyncWorkItem<T> workItem)
			: base(callback, state)
		{
			workItem.ContinueWith(x => OnWorkItemEnded(workItem), ContinuationProcessing.Synchronous);
		}

		private void OnWorkItemEnded(AsyncWorkItem<T> workItem)
		{
			Exception exception;
			workItem.Verify(out exception);
			if (exception != null)
				Finish(exception, false);
			else if (workItem.Canceled)
				Finish(new OperationCanceledException(workItem.CancellationToken), false);
			else
				Finish(workItem.Result, false);
		}
	}
}
