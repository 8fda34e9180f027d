using System;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// A value handed out while a lock (or wait) on it is held; disposing releases the hold.
	/// </summary>
	public sealed class LockedData<T> : IDisposable
	{
		internal LockedData(T value, IDisposable hold)
		{
			m_value = value;
			m_hold = hold;
		}

		/// <summary>Gets the value; it may be used until this is disposed.</summary>
		public T Value
		{
			get
			{
				if (m_bDisposed)
					throw new ObjectDisposedException(GetType().Name);
				return m_value;
			}
		}

		public void Dispose()
		{
			if (m_bDisposed)
				return;
			m_bDisposed = true;
			if (m_hold != null)
				m_hold.Dispose();
		}

		readonly T m_value;
		readonly IDisposable m_hold;
		bool m_bDisposed;
	}

	/// <summary>
	/// Creates <see cref="LockedData{T}"/>.
	/// </summary>
	public static class LockedData
	{
		/// <summary>Hands out the value until the returned data is disposed, which disposes the hold.</summary>
		public static LockedData<T> Create<T>(T value, IDisposable hold)
		{
			return new LockedData<T>(value, hold);
		}
	}
}
