namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Waits for another work item to end, then continues the work on a thread-pool thread.
	/// </summary>
	public sealed class AsyncWorkItemAsyncAction : AsyncMethodAsyncActionBase
	{
		internal AsyncWorkItemAsyncAction(AsyncWorkItem workItem)
			: base(ContinuationProcessing.Asynchronous)
		{
			workItem.ContinueWith(x => HandleAsyncCompletion(), ContinuationProcessing.Synchronous);
		}
	}
}
