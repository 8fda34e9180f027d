using System;
using System.Collections.Generic;
using MvvmCross.Platform;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// Implements <see cref="IOurMvxCommandHelper"/> with strong references to the "CanExecuteChanged" event handlers.
	/// </summary>
	public class OurMvxStrongCommandHelper : IOurMvxCommandHelper
	{
		public OurMvxStrongCommandHelper()
		{
		}

		public event EventHandler CanExecuteChanged;

		public void RaiseCanExecuteChanged(object sender)
		{
			EventHandler handler = CanExecuteChanged;
			if (null != handler)
				handler(sender, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Implements <see cref="IOurMvxCommandHelper"/> with weak references to the "CanExecuteChanged" event handlers.
	/// </summary>
	public class OurMvxWeakCommandHelper : IOurMvxCommandHelper
	{
		/// <summary>
		/// Handlers are held weakly so a subscribed view can be collected without unsubscribing.
		/// Dead entries are only pruned when the event is raised.
		/// </summary>
		readonly List<WeakReference> m_eventHandlers = new List<WeakReference>();

		public OurMvxWeakCommandHelper()
		{
		}

		public event EventHandler CanExecuteChanged
		{
			add
			{
				m_eventHandlers.Add(new WeakReference(value));
			}
			
			remove
			{
				// Break right after Remove, since continuing to enumerate a modified List would
				// throw.
				foreach (var weakReference in m_eventHandlers)
				{
					if (weakReference.IsAlive && (EventHandler)weakReference.Target == value)
					{
						m_eventHandlers.Remove(weakReference);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Builds a strong copy before invoking, so handlers may subscribe or unsubscribe during
		/// the raise without changing the list being enumerated.
		/// </summary>
		private IEnumerable<EventHandler> SafeCopyEventHandlerList()
		{
			var strongRefs = new List<EventHandler>();
			var refsToRemove = new List<WeakReference>();

			foreach (WeakReference weakReference in m_eventHandlers)
			{
				// A reference can die between IsAlive and Target, so the null check below is still
				// needed.
				if (!weakReference.IsAlive)
				{
					refsToRemove.Add(weakReference);
					continue;
				}

				var value = (EventHandler) weakReference.Target;
				if (value != null)
					strongRefs.Add(value);
			}

			// Removal happens in a second pass because removing while enumerating m_eventHandlers
			// would throw.
			foreach (WeakReference weakReference in refsToRemove)
			{
				m_eventHandlers.Remove(weakReference);
			}

			return strongRefs;
		}

		public void RaiseCanExecuteChanged(object sender)
		{
			IEnumerable<EventHandler> handlers = SafeCopyEventHandlerList();

			foreach (var handler in handlers)
			{
				handler(sender, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Command base that allows the event to be removed as well as added and allows multiple
	/// <see cref="OurMvxCommandBase"/> to share an <see cref="IOurMvxCommandHelper"/> which can be used to use
	/// weak event handlers instead of the default strong event handlers.
	/// </summary>
	public class OurMvxCommandBase
	{
		readonly IOurMvxCommandHelper m_commandHelper;

		public OurMvxCommandBase()
		{
			// A registered helper, if any, is shared by every command, which lets the app switch
			// all commands to weak handlers at once. Otherwise each command gets its own strong
			// helper.
			if (!Mvx.TryResolve(out m_commandHelper))
			{
				m_commandHelper = new OurMvxStrongCommandHelper();
			}
		}

		/// <summary>
		/// Event which is raised when the effective value of the MvxCanExecute changes
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add { m_commandHelper.CanExecuteChanged += value; }
			remove { m_commandHelper.CanExecuteChanged -= value; }
		}

		public void RaiseCanExecuteChanged()
		{
			// The command itself is passed as sender, even when the helper is shared among
			// commands.
			m_commandHelper.RaiseCanExecuteChanged(this);
		}
	}
}
