using System;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Hands the completion of an IAsyncResult method to its parent, whether the method completes
	/// before or after the parent callback is set; the parent is called once.
	/// </summary>
	public sealed class AsyncMethodTracker
	{
		public AsyncMethodTracker()
		{
			m_lock = new object();
		}

		/// <summary>
		/// Sets the callback to call when the method completes, calling it now if it has.
		/// </summary>
		public void SetParentCallback(AsyncCallback callback)
		{
			bool isCompleted;
			lock (m_lock)
			{
				m_parentCallback = callback;
				isCompleted = m_isCompleted;
			}
			if (isCompleted)
				callback(m_asyncResult);
		}

		/// <summary>
		/// Reports the completion of the method (with a null result if it failed or was canceled).
		/// </summary>
		public void Callback(IAsyncResult asyncResult)
		{
			AsyncCallback parentCallback;
			lock (m_lock)
			{
				m_asyncResult = asyncResult;
				m_isCompleted = true;
				parentCallback = m_parentCallback;
			}
			if (parentCallback != null)
				parentCallback(asyncResult);
		}

		readonly object m_lock;
		AsyncCallback m_parentCallback;
		IAsyncResult m_asyncResult;
		bool m_isCompleted;
	}
}
