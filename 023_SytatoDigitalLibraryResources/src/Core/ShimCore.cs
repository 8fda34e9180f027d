using System;

namespace Sytato.DigitalLibrary.Resources.Core
{
	/// <summary>
	/// A shared core behind a public shim object. The core creates its shim on first use and holds it
	/// weakly, so the shim can be collected while the core stays cached; a core whose shim is gone
	/// can be freed (see <see cref="ResourceCache"/>).
	/// </summary>
	/// <typeparam name="T">The type of the shim.</typeparam>
	public abstract class ShimCore<T> : IDisposable where T : class
	{
		/// <summary>
		/// Creates the public shim object for this core.
		/// </summary>
		protected abstract T CreateShim();

		/// <summary>
		/// Gets the shim, creating a new one when there is none or the last one has been collected.
		/// </summary>
		public T Shim
		{
			get
			{
				lock (m_lock)
				{
					if (m_bDisposed)
						throw new ObjectDisposedException(GetType().Name);

					T shim = m_weakShim == null ? null : (T) m_weakShim.Target;
					if (shim == null)
					{
						shim = CreateShim();
						m_weakShim = new WeakReference(shim);
					}
					return shim;
				}
			}
		}

		/// <summary>
		/// True while a shim created by this core is still reachable.
		/// </summary>
		public bool IsShimAlive
		{
			get
			{
				lock (m_lock)
					return m_weakShim != null && m_weakShim.IsAlive;
			}
		}

		/// <summary>
		/// Disposes the core if its shim is no longer alive.
		/// </summary>
		/// <returns>True if the core was disposed.</returns>
		public bool TryDispose()
		{
			lock (m_lock)
			{
				if (m_bDisposed)
					return true;
				if (m_weakShim != null && m_weakShim.IsAlive)
					return false;
				Dispose();
				return true;
			}
		}

		public void Dispose()
		{
			lock (m_lock)
			{
				if (m_bDisposed)
					return;
				m_bDisposed = true;
			}
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool bDisposing)
		{
		}

		/// <summary>
		/// Throws ObjectDisposedException once the core has been disposed.
		/// </summary>
		protected void VerifyNotDisposed()
		{
			if (m_bDisposed)
				throw new ObjectDisposedException(GetType().Name);
		}

		private readonly object m_lock = new object();
		private WeakReference m_weakShim;
		private bool m_bDisposed;
	}
}
