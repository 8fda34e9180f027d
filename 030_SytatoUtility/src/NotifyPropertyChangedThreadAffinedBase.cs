/*
 * Property-change notifier bound to the thread that constructed it. CheckAccess compares the
 * calling thread with the recorded one, and VerifyAccess passes that result to Verify.IsTrue. The
 * lock hooks are sealed as no-ops, so subclasses cannot put them back.
 */
using System.Threading;
using System.Xml.Serialization;

namespace Sytato.Utility
{
	public abstract class NotifyPropertyChangedThreadAffinedBase : NotifyPropertyChangedBase
	{
		protected NotifyPropertyChangedThreadAffinedBase()
		{
			m_thread = Thread.CurrentThread;
		}

		protected bool CheckAccess()
		{
			return Thread.CurrentThread == m_thread;
		}

		protected void VerifyAccess()
		{
			Verify.IsTrue(CheckAccess());
		}

		protected override sealed void LockPropertyChanged()
		{
			// do nothing
		}

		protected override sealed void LockPropertyChanging()
		{
			// do nothing
		}

		readonly Thread m_thread;
	}
}
