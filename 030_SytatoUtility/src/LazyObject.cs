using System;
using System.Threading;

namespace Sytato.Utility
{
	/// <summary>
	/// A value created on first use (once, even when several threads ask at the same time). Disposing it disposes the
	/// value if it was created and is disposable.
	/// </summary>
	public sealed class LazyObject<T> : IDisposable
	{
		public LazyObject(Func<T> create)
		{
			if (create == null)
				throw new ArgumentNullException("create");
			m_lazy = new Lazy<T>(create, LazyThreadSafetyMode.ExecutionAndPublication);
		}

		/// <summary>
		/// Gets the value, creating it on first use.
		/// </summary>
		/// <exception cref="ObjectDisposedException">The object is disposed.</exception>
		public T Value
		{
			get
			{
				if (m_bDisposed)
					throw new ObjectDisposedException(GetType().Name);
				return m_lazy.Value;
			}
		}

		/// <summary>
		/// Gets whether the value has been created.
		/// </summary>
		public bool IsValueCreated
		{
			get { return m_lazy.IsValueCreated; }
		}

		public void Dispose()
		{
			if (!m_bDisposed)
			{
				m_bDisposed = true;
				if (m_lazy.IsValueCreated)
				{
					IDisposable disposable = m_lazy.Value as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
			}
		}

		readonly Lazy<T> m_lazy;
		bool m_bDisposed;
	}
}
