/*
 * Exclusive lock on a private object. Lock enters the monitor and returns a LockHolder whose
 * Dispose exits it, so a using block releases the lock even when an exception is thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Sytato.Utility.Threading
{
	public sealed class TimedMonitor
	{
		public TimedMonitor()
		{
			m_lock = new object();
		}

		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "By design optimization.")]
		public struct LockHolder : IDisposable
		{
			public void Dispose()
			{
				Monitor.Exit(m_lock);
			}
			readonly object m_lock;
			/// <summary>
			/// Internal, so code outside the assembly can get a holder only from Lock, after the
			/// monitor has been entered.
			/// </summary>
			internal LockHolder(object objLock)
			{
				m_lock = objLock;
			}
		}

		public LockHolder Lock()
		{
			Monitor.Enter(m_lock);
			return new LockHolder(m_lock);
		}

		public long EnterCount
		{
			get { return 0; }
		}

		public TimeSpan WaitTime
		{
			get { return new TimeSpan(); }
		}

		readonly object m_lock;
	}
}
