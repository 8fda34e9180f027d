namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Controls a started work item.
	/// </summary>
	public interface IAsyncWorkItemController
	{
		/// <summary>
		/// The work item.
		/// </summary>
		AsyncWorkItem AsyncWorkItem { get; }

		/// <summary>
		/// Asks the work item to stop.
		/// </summary>
		void Cancel();
	}
}
