using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Queues engine callbacks to the thread pool.
	/// </summary>
	internal static class AsyncWorkImpl
	{
		/// <summary>
		/// Runs the callback on a thread-pool thread for work of the group.
		/// </summary>
		public static void QueueWorkItem(AsyncWorkGroup group, WaitCallback callback)
		{
			ThreadPool.QueueUserWorkItem(callback);
		}

		/// <summary>
		/// Runs the callback on a thread-pool thread for the work item, which may be null.
		/// </summary>
		public static void QueueWorkItem(AsyncWorkItem workItem, WaitCallback callback)
		{
			QueueWorkItem(workItem == null ? null : workItem.Group, callback);
		}
	}
}
