using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// A thread (or set of threads) that work can be posted to, such as a UI dispatcher.
	/// </summary>
	public interface ISynchronizationContext
	{
		/// <summary>
		/// True if the calling thread belongs to the context.
		/// </summary>
		bool CheckAccess();

		/// <summary>
		/// Queues the callback to run on the context with the given priority.
		/// </summary>
		ISynchronizationContextOperation Post(SendOrPostCallback callback, ExecutionPriority priority);
	}
}
