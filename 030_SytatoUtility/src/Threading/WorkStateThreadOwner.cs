using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Owns a background thread that runs threadProc with a pausable work state; at most one
	/// uncanceled thread runs at a time.
	/// </summary>
	public sealed class WorkStateThreadOwner<T> : IDisposable
	{
		public WorkStateThreadOwner(Action<IPausableWorkState, T> threadProc, string threadName, ThreadPriority priority)
		{
			if (threadProc == null)
				throw new ArgumentNullException("threadProc");

			m_lock = new object();
			m_threadProc = threadProc;
			m_threadName = threadName;
			m_priority = priority;
		}

		/// <summary>
		/// Starts a thread for data; a thread started earlier keeps running unless it was canceled.
		/// </summary>
		public void Start(T data)
		{
			lock (m_lock)
				StartThread(data);
		}

		/// <summary>
		/// Starts a thread for data unless an uncanceled thread is still running.
		/// </summary>
		public bool TryStart(T data)
		{
			lock (m_lock)
			{
				if (m_thread != null && m_thread.IsAlive && !m_state.Canceled)
					return false;
				StartThread(data);
				return true;
			}
		}

		/// <summary>
		/// Cancels the running thread's work state.
		/// </summary>
		public void Cancel()
		{
			lock (m_lock)
			{
				if (m_state != null)
					m_state.Cancel();
			}
		}

		/// <summary>
		/// Cancels the running thread's work state and waits for the thread to end.
		/// </summary>
		public void CancelAndWait()
		{
			Thread thread;
			lock (m_lock)
			{
				if (m_state != null)
					m_state.Cancel();
				thread = m_thread;
			}
			if (thread != null && thread != Thread.CurrentThread)
				thread.Join();
		}

		/// <summary>
		/// Pauses the work: the thread blocks at its next WaitWhilePaused.
		/// </summary>
		public void Pause()
		{
			lock (m_lock)
			{
				m_isPaused = true;
				if (m_state != null)
					m_state.SetPaused(true);
			}
		}

		/// <summary>
		/// Resumes paused work.
		/// </summary>
		public void Resume()
		{
			lock (m_lock)
			{
				m_isPaused = false;
				if (m_state != null)
					m_state.SetPaused(false);
			}
		}

		public void Dispose()
		{
			CancelAndWait();
		}

		private void StartThread(T data)
		{
			ThreadWorkState state = new ThreadWorkState(m_isPaused);
			Thread thread = new Thread(() => m_threadProc(state, data));
			thread.Name = m_threadName;
			thread.Priority = m_priority;
			thread.IsBackground = true;
			m_state = state;
			m_thread = thread;
			thread.Start();
		}

		/// <summary>
		/// The work state of one thread: canceled once, paused and resumed by the owner.
		/// </summary>
		private sealed class ThreadWorkState : IPausableWorkState, IHasCancellationToken
		{
			public ThreadWorkState(bool isPaused)
			{
				m_cancellationTokenSource = new CancellationTokenSource();
				m_resumed = new ManualResetEventSlim(!isPaused);
			}

			public bool Canceled
			{
				get { return m_cancellationTokenSource.IsCancellationRequested; }
			}

			public CancellationToken CancellationToken
			{
				get { return m_cancellationTokenSource.Token; }
			}

			public void WaitWhilePaused()
			{
				try
				{
					m_resumed.Wait(m_cancellationTokenSource.Token);
				}
				catch (OperationCanceledException)
				{
				}
			}

			public void Cancel()
			{
				m_cancellationTokenSource.Cancel();
			}

			public void SetPaused(bool isPaused)
			{
				if (isPaused)
					m_resumed.Reset();
				else
					m_resumed.Set();
			}

			readonly CancellationTokenSource m_cancellationTokenSource;
			readonly ManualResetEventSlim m_resumed;
		}

		readonly object m_lock;
		readonly Action<IPausableWorkState, T> m_threadProc;
		readonly string m_threadName;
		readonly ThreadPriority m_priority;
		Thread m_thread;
		ThreadWorkState m_state;
		bool m_isPaused;
	}
}
