using System;
using System.Threading;

namespace Sytato.Utility
{
	/// <summary>
	/// An <see cref="IDisposable"/> that runs an action (once) when disposed, unless it is cancelled first.
	/// </summary>
	public sealed class Scope : IDisposable
	{
		/// <summary>
		/// A scope that does nothing when disposed.
		/// </summary>
		public static Scope Empty
		{
			get { return new Scope(null); }
		}

		/// <summary>
		/// Creates a scope that runs the action when disposed.
		/// </summary>
		public static Scope Create(Action action)
		{
			return new Scope(action);
		}

		/// <summary>
		/// Creates a scope that disposes the object (if not null) when disposed.
		/// </summary>
		public static Scope Create(IDisposable disposable)
		{
			return new Scope(disposable == null ? null : (Action) disposable.Dispose);
		}

		private Scope(Action action)
		{
			m_action = action;
		}

		/// <summary>
		/// Disarms the scope: disposing it afterwards does nothing.
		/// </summary>
		public void Cancel()
		{
			m_action = null;
		}

		/// <summary>
		/// Moves the action to a new scope and disarms this one.
		/// </summary>
		public Scope Transfer()
		{
			return new Scope(Interlocked.Exchange(ref m_action, null));
		}

		/// <summary>
		/// Runs the action, if it has not yet run or been cancelled.
		/// </summary>
		public void Dispose()
		{
			Action action = Interlocked.Exchange(ref m_action, null);
			if (action != null)
				action();
		}

		/// <summary>
		/// Runs the action, if any, and forgets it (same as <see cref="Dispose"/>).
		/// </summary>
		public void DisposeAndNull()
		{
			Dispose();
		}

		Action m_action;
	}
}
