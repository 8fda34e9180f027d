using System;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Encapsulates a Notifier that executes on a specific dispatcher.
	/// </summary>
	public class DispatcherNotifier : Notifier
	{
		/// <summary>
		/// Initializes a new instance of the DispatcherNotifier class that
		/// executes handlers at <see cref="DispatcherPriority.Normal"/> priority.
		/// </summary>
		public DispatcherNotifier()
			: this(DispatcherPriority.Normal)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DispatcherNotifier class that
		/// executes handlers at a specific priority.
		/// </summary>
		public DispatcherNotifier(DispatcherPriority priority)
		{
			m_priority = priority;
			// The dispatcher is captured from the creating thread, so the notifier must be built
			// on a UI thread; RaiseNotifySoon may be called from any thread and still raises
			// Notify on that dispatcher.
			m_dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
			if (m_dispatcher == null)
				throw new InvalidOperationException("This Dispatcher-affined object cannot be created on a thread that has no associated Dispatcher.");
		}

		/// <summary>
		/// Call to request that the Notify event execute soon.
		/// </summary>
		public void RaiseNotifySoon()
		{
			// Notify is queued rather than raised inline, so handlers run after work of higher
			// priority already queued on the dispatcher.
			DispatcherUtility.BeginInvoke(Dispatcher, m_priority, (Action)base.RaiseNotify);
		}

		#region Properties
		/// <summary>
		/// Gets the associated dispatcher.
		/// </summary>
		protected Dispatcher Dispatcher
		{
			get
			{
				return m_dispatcher;
			}
		}
		#endregion

		#region fields
		private readonly Dispatcher m_dispatcher;
		private readonly DispatcherPriority m_priority;
		#endregion
	}
}
