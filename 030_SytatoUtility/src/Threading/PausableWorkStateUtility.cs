namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Pausing helpers that take any work state.
	/// </summary>
	public static class PausableWorkStateUtility
	{
		/// <summary>
		/// Waits while the state is paused, if it can be paused.
		/// </summary>
		public static void WaitWhilePaused(this IWorkState state)
		{
			if (state is IPausableWorkState pausable)
				pausable.WaitWhilePaused();
		}

		/// <summary>
		/// Waits while the state is paused, then returns false if the work has been canceled.
		/// </summary>
		public static bool TryBeginWork(this IWorkState state)
		{
			state.WaitWhilePaused();
			return !state.Canceled;
		}
	}
}
