using System;
using System.Threading;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Each instance is bound to the Dispatcher of the thread that created it, and all use must
	/// stay on that thread.
	/// </summary>
	public abstract class NotifyPropertyChangedDispatcherBase : NotifyPropertyChangedBase
	{
		readonly Dispatcher m_dispatcher;

		protected Dispatcher Dispatcher
		{
			get { return m_dispatcher; }
		}

		public void VerifyAccess()
		{
			m_dispatcher.VerifyAccess();
		}

		protected bool CheckAccess()
		{
			return m_dispatcher.CheckAccess();
		}

		protected NotifyPropertyChangedDispatcherBase()
		{
			// Dispatcher.FromThread returns null rather than creating a Dispatcher, so
			// construction fails on threads that have none.
			m_dispatcher = Dispatcher.FromThread(Thread.CurrentThread);

			if(m_dispatcher == null)
				throw new InvalidOperationException("This Dispatcher-affined object cannot be created on a thread that has no associated Dispatcher.");
		}

		protected sealed override void LockPropertyChanged()
		{
			// Since NotifyPropertyChangedDispatcherBase should only be dealt with on one thread (the thread
			// of the dispatcher), we don't need to lock during PropertyChanged.
		}

		protected sealed override void LockPropertyChanging()
		{
			// Since NotifyPropertyChangedDispatcherBase should only be dealt with on one thread (the thread
			// of the dispatcher), we don't need to lock during PropertyChanging.
		}

		/// <summary>
		/// Nothing to release, since the lock overrides take no lock.
		/// </summary>
		protected sealed override void UnlockPropertyChanged()
		{
		}
	}
}
