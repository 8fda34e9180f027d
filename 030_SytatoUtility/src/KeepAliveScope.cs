using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Keeps an object from being finalized until the scope is disposed, e.g. while a native resource that it owns is in use.
	/// </summary>
	public struct KeepAliveScope : IDisposable
	{
		public KeepAliveScope(object obj)
		{
			m_obj = obj;
		}

		public void Dispose()
		{
			GC.KeepAlive(m_obj);
		}

		readonly object m_obj;
	}
}
