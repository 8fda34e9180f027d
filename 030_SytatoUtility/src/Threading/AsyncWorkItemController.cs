namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Controls a work item started by <see cref="AsyncWorker"/>.
	/// </summary>
	public class AsyncWorkItemController : IAsyncWorkItemController, global::System.IDisposable
	{
		internal AsyncWorkItemController(AsyncWorkItem workItem)
		{
			m_workItem = workItem;
		}

		/// <summary>
		/// The work item.
		/// </summary>
		public AsyncWorkItem AsyncWorkItem
		{
			get { return m_workItem; }
		}

		/// <summary>
		/// Asks the work item to stop; it ends as canceled at its next step.
		/// </summary>
		public void Cancel()
		{
			m_workItem.RequestCancel();
		}

		/// <summary>
		/// Cancels the work item (its owner disposes the controller when it no longer needs the work).
		/// </summary>
		public void Dispose()
		{
			Cancel();
		}

		readonly AsyncWorkItem m_workItem;
	}

	/// <summary>
	/// Controls a work item that returns a result.
	/// </summary>
	public sealed class AsyncWorkItemController<T> : AsyncWorkItemController
	{
		internal AsyncWorkItemController(AsyncWorkItem<T> workItem)
			: base(workItem)
		{
			m_workItem = workItem;
		}

		/// <summary>
		/// The work item.
		/// </summary>
		public new AsyncWorkItem<T> AsyncWorkItem
		{
			get { return m_workItem; }
		}

		readonly AsyncWorkItem<T> m_workItem;
	}
}
