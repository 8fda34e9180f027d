using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// A running sequence of <see cref="AsyncAction"/>s (a coroutine). Each action decides where the
	/// sequence goes on; between two actions the item checks for cancellation.
	/// </summary>
	public class AsyncWorkItem : IWorkState, IHasCancellationToken, ISynchronizationContextProvider
	{
		internal AsyncWorkItem(AsyncWorkGroup group, IEnumerable<AsyncAction> sequence, AsyncWorkOptions options,
			CancellationToken cancellationToken, ISynchronizationContext synchronizationContext, bool linkToGroup)
		{
			if (sequence == null)
				throw new ArgumentNullException("sequence");

			m_lock = new object();
			m_group = group;
			m_sequence = sequence;
			m_options = options;
			m_synchronizationContext = synchronizationContext;
			m_continueCallback = ContinueCallback;
			m_cancellationTokenSource = new CancellationTokenSource();
			m_cancellationToken = m_cancellationTokenSource.Token;
			m_state = c_stateRunning;

			// The item's own source is canceled by the group, by the caller's token or by
			// RequestCancel; the links are dropped when the item ends.
			m_links = new List<CancellationTokenRegistration>();
			if (linkToGroup && group != null)
				m_links.Add(group.CancellationToken.Register(CancelSource, m_cancellationTokenSource));
			m_links.Add(cancellationToken.Register(CancelSource, m_cancellationTokenSource));
			m_cancellationRegistration = m_cancellationToken.Register(OnCancellationRequested);
		}

		/// <summary>
		/// The work item whose sequence is running on the calling thread, or null.
		/// </summary>
		public static AsyncWorkItem Current
		{
			get { return t_current; }
		}

		/// <summary>
		/// Runs fn on a thread-pool thread as a work item of the group.
		/// </summary>
		public static AsyncWorkItem Start(AsyncWorkGroup group, Action<object> fn)
		{
			AsyncWorkItem item = new AsyncWorkItem<VoidType>(group, InvokeAction(() => fn(null)), AsyncWorkOptions.None,
				CancellationToken.None, null, true);
			AsyncWorkImpl.QueueWorkItem(group, x => item.Run());
			return item;
		}

		/// <summary>
		/// The group the item belongs to.
		/// </summary>
		public AsyncWorkGroup Group
		{
			get { return m_group; }
		}

		/// <summary>
		/// The token that is canceled when the item is asked to stop.
		/// </summary>
		public CancellationToken CancellationToken
		{
			get { return m_cancellationToken; }
		}

		/// <summary>
		/// True once the item has been asked to stop.
		/// </summary>
		public bool Canceled
		{
			get { return m_cancellationToken.IsCancellationRequested; }
		}

		/// <summary>
		/// True once the sequence has ended, by finishing, failing or being canceled.
		/// </summary>
		public bool IsCompleted
		{
			get
			{
				lock (m_lock)
					return m_isCompleted;
			}
		}

		ISynchronizationContext ISynchronizationContextProvider.SynchronizationContext
		{
			get { return m_synchronizationContext; }
		}

		/// <summary>
		/// Asks the item to stop; it ends as canceled before its next step.
		/// </summary>
		public void RequestCancel()
		{
			m_cancellationTokenSource.Cancel();
		}

		/// <summary>
		/// Blocks until the item has ended.
		/// </summary>
		public void Wait()
		{
			ManualResetEvent completed;
			lock (m_lock)
			{
				if (m_isCompleted)
					return;
				completed = m_completedEvent ?? (m_completedEvent = new ManualResetEvent(false));
			}
			completed.WaitOne();
		}

		/// <summary>
		/// Rethrows the exception the sequence ended with, if any.
		/// </summary>
		public void Verify()
		{
			ExceptionDispatchInfo exceptionDispatchInfo;
			Verify(out exceptionDispatchInfo);
			if (exceptionDispatchInfo != null)
				exceptionDispatchInfo.Throw();
		}

		/// <summary>
		/// Gets the exception the sequence ended with, or null.
		/// </summary>
		public void Verify(out Exception exception)
		{
			ExceptionDispatchInfo exceptionDispatchInfo;
			Verify(out exceptionDispatchInfo);
			exception = exceptionDispatchInfo == null ? null : exceptionDispatchInfo.SourceException;
		}

		/// <summary>
		/// Gets the exception the sequence ended with, or null.
		/// </summary>
		public void Verify(out ExceptionDispatchInfo exceptionDispatchInfo)
		{
			lock (m_lock)
			{
				m_isObserved = true;
				exceptionDispatchInfo = m_exception;
			}
		}

		/// <summary>
		/// Runs the action once the item has ended, on a thread-pool thread.
		/// </summary>
		public AsyncWorkItem ContinueWith(Action<AsyncWorkItem> action)
		{
			return ContinueWith(action, ContinuationProcessing.Asynchronous);
		}

		/// <summary>
		/// Runs the action once the item has ended (at once if it has). The returned work item
		/// runs the action; it is not canceled with the group.
		/// </summary>
		public AsyncWorkItem ContinueWith(Action<AsyncWorkItem> action, ContinuationProcessing processing)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			AsyncWorkItem continuation = new AsyncWorkItem<VoidType>(m_group, InvokeAction(() => action(this)),
				AsyncWorkOptions.None, CancellationToken.None, m_synchronizationContext, false);
			Action start = processing == ContinuationProcessing.Synchronous ?
				(Action) continuation.Run :
				() => AsyncWorkImpl.QueueWorkItem(m_group, x => continuation.Run());

			lock (m_lock)
			{
				if (!m_isCompleted)
				{
					m_continuations.Add(start);
					return continuation;
				}
			}
			start();
			return continuation;
		}

		/// <summary>
		/// Says that nobody will verify the item: an exception it ends with is logged.
		/// </summary>
		public void Forget()
		{
			lock (m_lock)
				m_isForgotten = true;
			LogIfUnobserved();
		}

		/// <summary>
		/// Runs the sequence on the calling thread until an action continues it later.
		/// </summary>
		internal void Run()
		{
			if (m_exclusiveKey != null)
				m_group.StartExclusive(m_exclusiveKey, RunSteps);
			else
				RunSteps();
		}

		/// <summary>
		/// Makes the item wait for earlier work of its group that runs the same iterator method.
		/// </summary>
		internal void SetExclusive()
		{
			m_exclusiveKey = m_sequence.GetType();
		}

		/// <summary>
		/// Takes the result of a result action; only work items with a result use it.
		/// </summary>
		internal virtual void SetResult(AsyncAction action)
		{
		}

		private void RunSteps()
		{
			AsyncWorkItem previous = t_current;
			t_current = this;
			m_runningThread = Thread.CurrentThread;
			try
			{
				while (true)
				{
					if (m_cancellationToken.IsCancellationRequested)
					{
						Finish(null, true);
						return;
					}

					try
					{
						if (m_enumerator == null)
							m_enumerator = m_sequence.GetEnumerator();
						if (!m_enumerator.MoveNext())
						{
							Finish(null, false);
							return;
						}

						AsyncAction action = m_enumerator.Current;
						m_currentAction = action;
						ContinueAction next = action.InternalStart(this, m_continueCallback, m_synchronizationContext);
						if (next == ContinueAction.Completed)
						{
							SetResult(action);
							Finish(null, false);
							return;
						}

						// A continuation that the action made on this thread, inside Start, is run by
						// this thread; a cancel that came while running ends the sequence here.
						if (next == ContinueAction.Future && Interlocked.CompareExchange(ref m_state, c_stateWaiting, c_stateRunning) == c_stateRunning)
						{
							if (!m_cancellationToken.IsCancellationRequested || Interlocked.CompareExchange(ref m_state, c_stateRunning, c_stateWaiting) != c_stateWaiting)
								return;
						}
						Volatile.Write(ref m_state, c_stateRunning);
					}
					catch (Exception exception)
					{
						Finish(ExceptionDispatchInfo.Capture(exception), false);
						return;
					}
				}
			}
			finally
			{
				t_current = previous;
			}
		}

		private void ContinueCallback(object unused)
		{
			// The work goes on on the thread of the continuation, once the thread that started the
			// action has left the loop.
			SpinWait spinWait = new SpinWait();
			while (true)
			{
				int state = Interlocked.CompareExchange(ref m_state, c_stateRunning, c_stateWaiting);
				if (state == c_stateWaiting)
				{
					RunSteps();
					return;
				}
				if (state == c_stateDone)
					return;
				if (state == c_stateRunning && m_runningThread == Thread.CurrentThread)
				{
					Interlocked.CompareExchange(ref m_state, c_stateContinued, c_stateRunning);
					return;
				}
				spinWait.SpinOnce();
			}
		}

		private void OnCancellationRequested()
		{
			// A sequence waiting for an action ends now; a running one ends before its next step.
			if (Interlocked.CompareExchange(ref m_state, c_stateRunning, c_stateWaiting) == c_stateWaiting)
				RunSteps();
		}

		private void Finish(ExceptionDispatchInfo exception, bool canceled)
		{
			Volatile.Write(ref m_state, c_stateDone);
			m_cancellationRegistration.Dispose();
			foreach (CancellationTokenRegistration link in m_links)
				link.Dispose();

			if (canceled && m_currentAction != null)
				m_currentAction.InternalWasCanceled();

			// Disposing the enumerator runs the iterator's finally blocks.
			try
			{
				if (m_enumerator != null)
					m_enumerator.Dispose();
			}
			catch (Exception disposeException)
			{
				if (exception == null)
					exception = ExceptionDispatchInfo.Capture(disposeException);
			}

			List<Action> continuations;
			lock (m_lock)
			{
				m_exception = exception;
				m_isCompleted = true;
				if (m_completedEvent != null)
					m_completedEvent.Set();
				continuations = m_continuations;
				m_continuations = null;
			}

			if (m_exclusiveKey != null)
				m_group.EndExclusive(m_exclusiveKey);

			if (exception != null && (m_options & AsyncWorkOptions.CatchExceptions) == 0)
				Log.Error("Work item ended with an exception: {0}", exception.SourceException);
			LogIfUnobserved();

			foreach (Action continuation in continuations)
				continuation();
		}

		private void LogIfUnobserved()
		{
			ExceptionDispatchInfo exception;
			lock (m_lock)
			{
				if (!m_isForgotten || m_isObserved || m_exception == null || (m_options & AsyncWorkOptions.CatchExceptions) == 0)
					return;
				m_isObserved = true;
				exception = m_exception;
			}
			Log.Error("Forgotten work item ended with an exception: {0}", exception.SourceException);
		}

		private static IEnumerable<AsyncAction> InvokeAction(Action action)
		{
			action();
			yield break;
		}

		private static void CancelSource(object source)
		{
			((CancellationTokenSource) source).Cancel();
		}

		static readonly Logger Log = LogManager.GetLogger("AsyncWorkItem");

		[ThreadStatic]
		static AsyncWorkItem t_current;

		const int c_stateRunning = 0;
		const int c_stateWaiting = 1;
		const int c_stateContinued = 2;
		const int c_stateDone = 3;

		readonly object m_lock;
		readonly AsyncWorkGroup m_group;
		readonly IEnumerable<AsyncAction> m_sequence;
		readonly AsyncWorkOptions m_options;
		readonly ISynchronizationContext m_synchronizationContext;
		readonly WaitCallback m_continueCallback;
		readonly CancellationTokenSource m_cancellationTokenSource;
		readonly CancellationToken m_cancellationToken;
		readonly List<CancellationTokenRegistration> m_links;
		CancellationTokenRegistration m_cancellationRegistration;
		List<Action> m_continuations = new List<Action>();
		IEnumerator<AsyncAction> m_enumerator;
		AsyncAction m_currentAction;
		volatile Thread m_runningThread;
		object m_exclusiveKey;
		int m_state;
		bool m_isCompleted;
		bool m_isObserved;
		bool m_isForgotten;
		ExceptionDispatchInfo m_exception;
		ManualResetEvent m_completedEvent;
	}

	/// <summary>
	/// A work item whose sequence returns a result through <see cref="AsyncActions.Return{T}"/>.
	/// </summary>
	public sealed class AsyncWorkItem<T> : AsyncWorkItem
	{
		internal AsyncWorkItem(AsyncWorkGroup group, IEnumerable<AsyncAction> sequence, AsyncWorkOptions options,
			CancellationToken cancellationToken, ISynchronizationContext synchronizationContext, bool linkToGroup)
			: base(group, sequence, options, cancellationToken, synchronizationContext, linkToGroup)
		{
		}

		/// <summary>
		/// The result the sequence returned, or the default if it returned none.
		/// </summary>
		public T Result
		{
			get { return m_result; }
		}

		internal override void SetResult(AsyncAction action)
		{
			ResultAsyncAction<T> resultAction = action as ResultAsyncAction<T>;
			if (resultAction != null)
				m_result = resultAction.Result;
		}

		T m_result;
	}
}
