using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// An <see cref="IAsyncResult"/> for Begin/End methods: Finish completes it and calls the
	/// callback, EndInvoke waits for it and rethrows the exception it finished with.
	/// </summary>
	public class AsyncResult : IAsyncResult
	{
		public AsyncResult(AsyncCallback callback, object state)
		{
			m_lock = new object();
			m_callback = callback;
			m_state = state;
		}

		public object AsyncState
		{
			get { return m_state; }
		}

		public WaitHandle AsyncWaitHandle
		{
			get
			{
				lock (m_lock)
					return m_waitHandle ?? (m_waitHandle = new ManualResetEvent(m_isCompleted));
			}
		}

		public bool CompletedSynchronously
		{
			get { return m_completedSynchronously; }
		}

		public bool IsCompleted
		{
			get
			{
				lock (m_lock)
					return m_isCompleted;
			}
		}

		/// <summary>
		/// Completes the operation successfully.
		/// </summary>
		public void Finish(bool completedSynchronously)
		{
			Finish((Exception) null, completedSynchronously);
		}

		/// <summary>
		/// Completes the operation with an exception (or none), which EndInvoke rethrows.
		/// </summary>
		public void Finish(Exception exception, bool completedSynchronously)
		{
			lock (m_lock)
			{
				if (m_isCompleted)
					throw new InvalidOperationException("The operation has already finished.");
				m_exception = exception == null ? null : ExceptionDispatchInfo.Capture(exception);
				m_completedSynchronously = completedSynchronously;
				m_isCompleted = true;
				if (m_waitHandle != null)
					m_waitHandle.Set();
			}

			if (m_callback != null)
				m_callback(this);
		}

		/// <summary>
		/// Waits for the operation to finish and rethrows the exception it finished with.
		/// </summary>
		public void EndInvoke()
		{
			if (!IsCompleted)
				AsyncWaitHandle.WaitOne();
			if (m_exception != null)
				m_exception.Throw();
		}

		readonly object m_lock;
		readonly AsyncCallback m_callback;
		readonly object m_state;
		ManualResetEvent m_waitHandle;
		ExceptionDispatchInfo m_exception;
		bool m_completedSynchronously;
		bool m_isCompleted;
	}

	/// <summary>
	/// An <see cref="AsyncResult"/> that carries a result.
	/// </summary>
	public class AsyncResult<T> : AsyncResult
	{
		public AsyncResult(AsyncCallback callback, object state)
			: base(callback, state)
		{
		}

		/// <summary>
		/// Completes the operation with a result.
		/// </summary>
		public void Finish(T result, bool completedSynchronously)
		{
			m_result = result;
			Finish((Exception) null, completedSynchronously);
		}

		/// <summary>
		/// Waits for the operation to finish and returns its result, or rethrows its exception.
		/// </summary>
		public new T EndInvoke()
		{
			base.EndInvoke();
			return m_result;
		}

		T m_result;
	}
}
