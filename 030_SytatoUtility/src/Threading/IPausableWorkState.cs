namespace Sytato.Utility.Threading
{
	/// <summary>
	/// A work state whose work can also be paused.
	/// </summary>
	public interface IPausableWorkState : IWorkState
	{
		/// <summary>
		/// Blocks the calling thread while the work is paused; returns at once otherwise, or when
		/// the work is canceled.
		/// </summary>
		void WaitWhilePaused();
	}
}
