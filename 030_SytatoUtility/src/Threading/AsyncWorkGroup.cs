using System;
using System.Collections.Generic;
using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// A set of work items that are canceled together. Disposing the group cancels its work.
	/// </summary>
	public sealed class AsyncWorkGroup : IDisposable
	{
		public AsyncWorkGroup()
		{
			m_lock = new object();
			m_cancellationTokenSource = new CancellationTokenSource();
			m_exclusiveWork = new Dictionary<object, Queue<Action>>();
		}

		/// <summary>
		/// The token of the group's current work; canceled by CancelAll and Dispose.
		/// </summary>
		public CancellationToken CancellationToken
		{
			get
			{
				lock (m_lock)
					return m_cancellationTokenSource.Token;
			}
		}

		/// <summary>
		/// True once the group has been disposed.
		/// </summary>
		public bool IsDisposed
		{
			get
			{
				lock (m_lock)
					return m_isDisposed;
			}
		}

		/// <summary>
		/// Cancels all the work started so far; work started later runs normally.
		/// </summary>
		public void CancelAll()
		{
			CancellationTokenSource canceled;
			lock (m_lock)
			{
				if (m_isDisposed)
					return;
				canceled = m_cancellationTokenSource;
				m_cancellationTokenSource = new CancellationTokenSource();
			}
			canceled.Cancel();
		}

		/// <summary>
		/// Cancels all the work of the group, including work started later.
		/// </summary>
		public void Dispose()
		{
			lock (m_lock)
			{
				if (m_isDisposed)
					return;
				m_isDisposed = true;
			}
			m_cancellationTokenSource.Cancel();
		}

		/// <summary>
		/// Runs start now, or once the earlier work with the same key has ended.
		/// </summary>
		internal void StartExclusive(object key, Action start)
		{
			lock (m_lock)
			{
				Queue<Action> waiting;
				if (m_exclusiveWork.TryGetValue(key, out waiting))
				{
					waiting.Enqueue(start);
					return;
				}
				m_exclusiveWork.Add(key, new Queue<Action>());
			}
			start();
		}

		/// <summary>
		/// Ends the work with the key, and starts the next work waiting for it on the thread pool.
		/// </summary>
		internal void EndExclusive(object key)
		{
			Action next = null;
			lock (m_lock)
			{
				Queue<Action> waiting = m_exclusiveWork[key];
				if (waiting.Count == 0)
					m_exclusiveWork.Remove(key);
				else
					next = waiting.Dequeue();
			}
			if (next != null)
				AsyncWorkImpl.QueueWorkItem(this, x => next());
		}

		readonly object m_lock;
		readonly Dictionary<object, Queue<Action>> m_exclusiveWork;
		CancellationTokenSource m_cancellationTokenSource;
		bool m_isDisposed;
	}
}
