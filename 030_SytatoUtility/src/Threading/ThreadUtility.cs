using System.Security;
using System.Security.Permissions;
using System.Threading;

namespace Sytato.Utility.Threading
{
	public static class ThreadUtility
	{
		// If we're going to something that will need a disk resource, this will cause that thread to not be scheduled OVER our thread, when we're doing things that are normal priority.
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlThread)]
		public static Scope EnterBackgroundProcessingMode()
		{
			using (var scopeThread = BeginThreadAffinity())
			{
				var hThread = SafeNativeMethods.GetCurrentThread();
				if (EnvironmentUtility.IsWindowsVistaOrLater() && (NativeMethods.SetThreadPriority(hThread, (int) ThreadPriorityMode.ModeBackgroundBegin)))
				{
					// Thread affinity has to stay in force until background mode ends, because the
					// priority belongs to this OS thread; the transfer stops the using block from
					// releasing it early.
					var scopeLocalAffinity = scopeThread.Transfer();
					return Scope.Create(() =>
					{
						// Restores normal priority before ending affinity, so the call still
						// reaches the same OS thread.
						NativeMethods.SetThreadPriority(hThread, (int) ThreadPriorityMode.ModeBackgroundEnd);
						scopeLocalAffinity.Dispose();
					});
				}
			}
			return Scope.Empty;
		}

		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlThread)]
		public static Scope BeginThreadAffinity()
		{
			Thread.BeginThreadAffinity();
			return Scope.Create(Thread.EndThreadAffinity);
		}
	}
}
