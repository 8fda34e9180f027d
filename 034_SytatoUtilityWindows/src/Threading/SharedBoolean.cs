using System;
using System.Threading;
using System.Windows.Threading;

namespace Sytato.Utility.Windows.Threading
{
	/// <summary>
	/// A flag that is set while any of its holders holds it: each Set adds a holder until its scope is disposed. When
	/// the flag turns on or off, the change action runs on the dispatcher.
	/// </summary>
	public sealed class SharedBoolean
	{
		/// <summary>
		/// Creates the flag, not set; <paramref name="changed"/> runs on <paramref name="dispatcher"/> each time it turns on or off.
		/// </summary>
		public SharedBoolean(Dispatcher dispatcher, Action changed)
		{
			if (dispatcher == null)
				throw new ArgumentNullException("dispatcher");
			if (changed == null)
				throw new ArgumentNullException("changed");

			m_dispatcher = dispatcher;
			m_changed = changed;
		}

		/// <summary>
		/// Gets whether any holder holds the flag.
		/// </summary>
		public bool IsSet
		{
			get { return Thread.VolatileRead(ref m_nCount) != 0; }
		}

		/// <summary>
		/// Sets the flag until the returned scope is disposed.
		/// </summary>
		public Scope Set()
		{
			if (Interlocked.Increment(ref m_nCount) == 1)
				OnChanged();

			return Scope.Create(() =>
			{
				if (Interlocked.Decrement(ref m_nCount) == 0)
					OnChanged();
			});
		}

		private void OnChanged()
		{
			if (m_dispatcher.CheckAccess())
				m_changed();
			else
				m_dispatcher.BeginInvoke(m_changed);
		}

		readonly Dispatcher m_dispatcher;
		readonly Action m_changed;
		int m_nCount;
	}
}
