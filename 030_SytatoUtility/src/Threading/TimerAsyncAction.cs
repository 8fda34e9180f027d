using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Continues the work on a thread-pool thread after a delay, or as soon as the work is canceled.
	/// </summary>
	internal sealed class TimerAsyncAction : AsyncAction
	{
		public TimerAsyncAction(TimeSpan delay)
		{
			m_delay = delay;
		}

		protected override ContinueAction Start()
		{
			m_timer = new Timer(OnElapsed, null, m_delay, Timeout.InfiniteTimeSpan);
			m_cancellationRegistration = WorkCancellationToken.Register(() => OnElapsed(null));
			return ContinueAction.Future;
		}

		private void OnElapsed(object unused)
		{
			// The timer and a cancel race; only the first continues the work.
			if (Interlocked.Exchange(ref m_isElapsed, 1) != 0)
				return;
			m_cancellationRegistration.Dispose();
			ContinueOnThreadPool();
		}

		readonly TimeSpan m_delay;
		// Held so the timer is not collected before it fires.
		Timer m_timer;
		CancellationTokenRegistration m_cancellationRegistration;
		int m_isElapsed;
	}
}
