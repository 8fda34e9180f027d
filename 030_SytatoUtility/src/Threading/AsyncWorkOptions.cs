using System;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Options for starting a work item.
	/// </summary>
	[Flags]
	public enum AsyncWorkOptions
	{
		/// <summary>
		/// No options: the work item uses the caller's synchronization context, and an exception it
		/// ends with is logged as well as kept for Verify.
		/// </summary>
		None = 0,

		/// <summary>
		/// An exception the work ends with is only kept for Verify (or EndExecute), not logged.
		/// </summary>
		CatchExceptions = 1,

		/// <summary>
		/// Work items of the same group that run the same iterator method run one after another.
		/// </summary>
		ExclusiveIfDuplicate = 2,

		/// <summary>
		/// The work item does not take the caller's synchronization context.
		/// </summary>
		SynchronizationContextIndependent = 4,
	}
}
