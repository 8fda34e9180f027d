using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lorvinix.Mobile
{
	/// <summary>
	/// Runs an action on a task scheduler a fixed delay after it is asked for, unless canceled first.
	/// </summary>
	public sealed class DelayedTaskCaller
	{
		readonly TimeSpan m_delay;
		readonly Action m_action;
		readonly TaskScheduler m_scheduler;
		CancellationTokenSource m_pending;

		public DelayedTaskCaller(TimeSpan delay, Action action, TaskScheduler scheduler)
		{
			m_delay = delay;
			m_action = action;
			m_scheduler = scheduler;
		}

		/// <summary>
		/// Runs the action after the delay; a call already waiting keeps its time.
		/// </summary>
		public void CallSoon()
		{
			CancellationTokenSource pending;
			lock (this)
			{
				if (m_pending != null)
					return;
				pending = m_pending = new CancellationTokenSource();
			}

			Task.Delay(m_delay, pending.Token).ContinueWith(t =>
				{
					lock (this)
					{
						if (m_pending != pending)
							return;
						m_pending = null;
					}
					m_action();
				}, pending.Token, TaskContinuationOptions.OnlyOnRanToCompletion, m_scheduler);
		}

		/// <summary>
		/// Cancels any waiting call and runs the action now, on the calling thread.
		/// </summary>
		public void CallNow()
		{
			Cancel();
			m_action();
		}

		public void Cancel()
		{
			lock (this)
			{
				m_pending?.Cancel();
				m_pending = null;
			}
		}
	}
}
