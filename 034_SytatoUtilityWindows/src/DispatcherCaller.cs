#region Using Directives

using System;
using System.Windows.Threading;

#endregion

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Encapsulates how to "bundle" up a bunch of calls behind a DispatcherTimer
	/// in order to call the supplied delegate at the proper time.
	/// </summary>
	public sealed class DispatcherCaller
	{
		#region Fields

		private readonly DispatcherTimer m_timer;
		private readonly Action m_fn;
		private readonly object m_lock;

		#endregion

		#region Constructors

		/// <summary>
		/// Primary Constructor
		/// </summary>
		/// <param name="tsInterval">The amount of time to wait after calling CallSoon</param>
		/// <param name="fn">The delegate to call soon.</param>
		/// <exception cref="ArgumentNullException">fn is null.</exception>
		public DispatcherCaller(TimeSpan tsInterval, Action fn) :
			this(DispatcherPriority.Background, tsInterval, fn)
		{
		}

		/// <summary>
		/// Alternate Constructor
		/// </summary>
		/// <param name="priority">The dispatcher priority of the timer.</param>
		/// <param name="tsInterval">The amount of time to wait after calling CallSoon</param>
		/// <param name="fn">The delegate to call soon.</param>
		/// <exception cref="ArgumentNullException">fn is null.</exception>
		public DispatcherCaller(DispatcherPriority priority, TimeSpan tsInterval, Action fn)
		{
			if (fn == null)
				throw new ArgumentNullException("fn");

			m_lock = new object();
			// The timer is bound to the dispatcher of the constructing thread, and the delegate
			// always runs on that thread.
			m_timer = new DispatcherTimer(priority) { Interval = tsInterval };
			m_timer.Tick += DispatcherTimer_Tick;
			m_fn = fn;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets whether the CallSoon has been called and call back is pending.
		/// </summary>
		public bool IsPending
		{
			get
			{
				lock (m_lock)
					return m_timer.IsEnabled;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Stops the timer and immediately calls the supplied delegate.
		/// </summary>
		public void CallNow()
		{
			lock (m_lock)
				m_timer.Stop();
			// The call happens outside the lock so the delegate can call back into this object
			// without blocking; it runs even when nothing was pending.
			m_timer.Dispatcher.Invoke(DispatcherPriority.Send, m_fn);
		}

		public void CallNowIfPending()
		{
			// get timer status into a local variable
			bool bWasPending;
			lock (m_lock)
			{
				// Reading and stopping under one lock means only one caller sees the pending state
				// and runs the delegate.
				bWasPending = m_timer.IsEnabled;
				if (bWasPending)
					m_timer.Stop();
			}

			if (bWasPending)
				m_timer.Dispatcher.Invoke(DispatcherPriority.Send, m_fn);
		}

		/// <summary>
		/// Starts the timer and waits for the timeout to call the supplied delegate
		/// in the appropriate thread.
		/// </summary>
		public void CallSoon()
		{
			lock (m_lock)
			{
				// Stop then Start restarts the interval, so the delegate runs one full interval
				// after the latest call.
				m_timer.Stop();
				m_timer.Start();
			}
		}

		/// <summary>
		/// Kills the current dispatcher timer without calling the underlying function.
		/// </summary>
		public void Cancel()
		{
			lock (m_lock)
				m_timer.Stop();
		}

		/// <summary>
		/// Callback to stop the timer and call the delegate.
		/// </summary>
		void DispatcherTimer_Tick(object sender, EventArgs e)
		{
			// The timer stops before the delegate runs, so the delegate runs once per CallSoon
			// burst and may call CallSoon itself to schedule again.
			lock (m_lock)
				m_timer.Stop();
			m_fn.Invoke();
		}

		#endregion

	}
}
