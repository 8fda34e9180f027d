namespace Sytato.Utility
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Security.Permissions;
	using Sytato.Utility.Threading;

	/// <summary>
	/// Methods for controlling the hardware and global state of the computer.
	/// </summary>
	public static class PowerManagement
	{
		/// <summary>
		/// Prevents the system from entering Sleep mode. When the caller finishes,
		/// allow System Sleep by invoking the <see cref="IDisposable"/> object returned.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "SetThreadExecutionState result not needed.")]
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.ControlThread)]
		public static Scope PreventSystemSleep()
		{
			// SetThreadExecutionState applies to the calling thread, so the thread must stay fixed
			// until the state is restored.
			using (var scopeFirstAffthread = ThreadUtility.BeginThreadAffinity())
			{
				// ES_CONTINUOUS makes the state remain in effect until it is changed again, rather
				// than only resetting the idle timer once.
				const uint ES_CONTINUOUS = 0x80000000; // Informs the system that the state being set should remain in effect until the next call that uses ES_CONTINUOUS and one of the other state flags is cleared.
				const uint ES_SYSTEM_REQUIRED = 0x00000001; // Forces the system to be in the working state by resetting the system idle timer.
				const uint desiredExecutionState = ES_CONTINUOUS | ES_SYSTEM_REQUIRED;

				var previousExecutionState = NativeMethods.SetThreadExecutionState(desiredExecutionState);
				// A zero result means the call failed, so nothing needs restoring and the thread
				// affinity is released when the using block ends.
				if (previousExecutionState != 0)
				{
					// Transfer moves thread affinity to the returned scope, so disposing the using
					// block does not release it while sleep is still blocked.
					var scopeLocalAffinity = scopeFirstAffthread.Transfer();

					// Disposing the scope restores the state that was in effect before, so nested
					// calls unwind correctly when disposed in reverse order.
					return Scope.Create(() =>
					{
						// This must run on the same thread as the original call; the affinity kept
						// until the next line is what keeps that thread fixed.
						NativeMethods.SetThreadExecutionState(previousExecutionState);
						scopeLocalAffinity.Dispose();
					});
				}
			}

			// Returned when the call failed; disposing it does nothing.
			return Scope.Empty;
		}

		/// <summary>
		/// Resets the inactive (idle) time of the sleep and screen saver timers.
		/// Calling this method repeatedly does not cause the computer to stay "awake"
		/// as <see cref="PreventSystemSleep"/> does; this method only resets the timers.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "SetThreadExecutionState result not needed.")]
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlThread)]
		public static void ResetSystemIdleTimer()
		{
			const uint ES_SYSTEM_REQUIRED = 0x00000001; // Forces the system to be in the working state by resetting the system idle timer.

			// Without ES_CONTINUOUS this only resets the idle timer once and leaves no lasting
			// state, which is why nothing needs to be undone.
			NativeMethods.SetThreadExecutionState(ES_SYSTEM_REQUIRED);
		}
	}
}
