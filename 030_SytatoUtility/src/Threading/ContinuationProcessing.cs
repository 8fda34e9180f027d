namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Where a continuation runs once the work it waits for is done.
	/// </summary>
	public enum ContinuationProcessing
	{
		/// <summary>
		/// On the thread that finished the work.
		/// </summary>
		Synchronous,

		/// <summary>
		/// On a thread-pool thread.
		/// </summary>
		Asynchronous,
	}
}
