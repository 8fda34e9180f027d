using System.Threading.Tasks;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Utility class for use with tasks.
	/// </summary>
	public static class TaskUtility
	{
		/// <summary>
		/// Produces a Task which has already completed with the given result.
		/// </summary>
		public static Task<TResult> FromResult<TResult>(TResult result)
		{
			// Wraps Task.FromResult, so the task is already complete when returned and awaiting it
			// continues without suspending.
			return Task.FromResult( result );
		}

		/// <summary>
		/// A Task which has already completed succesfully. This Task is usually used for
		/// optimization in cases that no operation is required, but the code still expects
		/// a Task.
		/// </summary>
		public static readonly Task Completed = FromResult<object>( null );
	}
}
