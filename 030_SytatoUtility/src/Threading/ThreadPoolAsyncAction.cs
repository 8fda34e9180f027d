namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Continues the work on a thread-pool thread.
	/// </summary>
	internal sealed class ThreadPoolAsyncAction : AsyncAction
	{
		protected override ContinueAction Start()
		{
			ContinueOnThreadPool();
			return ContinueAction.Future;
		}
	}
}
