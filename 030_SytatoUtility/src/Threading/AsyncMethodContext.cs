using System;
using System.Collections.Generic;
using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// What an async method started by <see cref="AsyncWorker"/> knows of its work item: its state,
	/// token, group and synchronization context, and awaitables that switch thread.
	/// </summary>
	public sealed class AsyncMethodContext
	{
		internal AsyncMethodContext(AsyncWorkItem workItem)
		{
			m_workItem = workItem;
		}

		/// <summary>
		/// The work state of the method.
		/// </summary>
		public IWorkState WorkState
		{
			get { return m_workItem; }
		}

		/// <summary>
		/// The token that is canceled when the method is asked to stop.
		/// </summary>
		public CancellationToken CancellationToken
		{
			get { return m_workItem.CancellationToken; }
		}

		/// <summary>
		/// The group of the method's work item.
		/// </summary>
		public AsyncWorkGroup WorkGroup
		{
			get { return m_workItem.Group; }
		}

		/// <summary>
		/// The synchronization context of the method's work item, or null.
		/// </summary>
		public ISynchronizationContext SynchronizationContext
		{
			get { return ((ISynchronizationContextProvider) m_workItem).SynchronizationContext; }
		}

		/// <summary>
		/// Throws <see cref="OperationCanceledException"/> if the method has been asked to stop.
		/// </summary>
		public void ThrowIfCanceled()
		{
			CancellationToken.ThrowIfCancellationRequested();
		}

		/// <summary>
		/// Takes the token of an awaited switch; the method stops here if it has been canceled.
		/// </summary>
		public void Switch(SwitchToken token)
		{
			ThrowIfCanceled();
		}

		/// <summary>
		/// Awaiting this continues the method on a thread-pool thread.
		/// </summary>
		public IAwaitable<SwitchToken> ToThreadPool()
		{
			return new ThreadPoolAwaitable(this);
		}

		/// <summary>
		/// Awaiting this continues the method on the synchronization context.
		/// </summary>
		public IAwaitable<SwitchToken> ToSyncContext(ExecutionPriority priority)
		{
			return new SynchronizationContextAwaitable(this, priority);
		}

		/// <summary>
		/// Awaiting this runs the sequence as a work item of the same group and returns its result.
		/// </summary>
		public IAwaitable<T> Execute<T>(IEnumerable<AsyncAction> work)
		{
			return new AsyncWorkAwaitable<T>(this, work);
		}

		/// <summary>
		/// Awaiting this begins the IAsyncResult method and returns its result; canceling the
		/// method calls cancel.
		/// </summary>
		public IAwaitable<T> WaitForAsyncMethod<T>(Func<AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, T> end, Action cancel)
		{
			return new ApmMethodAwaitable<T>(this, begin, end, cancel);
		}

		/// <summary>
		/// Awaiting this begins the IAsyncResult method and waits for it to end.
		/// </summary>
		public IAwaitable WaitForAsyncMethod(Func<AsyncCallback, object, IAsyncResult> begin, Action<IAsyncResult> end, Action cancel)
		{
			return new ApmMethodAwaitableVoid(this, begin, end, cancel);
		}

		private sealed class ThreadPoolAwaitable : AsyncMethodContextAwaitableBase<SwitchToken>, IAwaiter<SwitchToken>
		{
			public ThreadPoolAwaitable(AsyncMethodContext context)
				: base(context)
			{
			}

			public override IAwaiter<SwitchToken> GetAwaiter()
			{
				return this;
			}

			public bool IsCompleted
			{
				get { return false; }
			}

			public void OnCompleted(Action continuation)
			{
				AsyncWorkImpl.QueueWorkItem(AsyncMethodContext.WorkGroup, x => continuation());
			}

			public SwitchToken GetResult()
			{
				return new SwitchToken();
			}
		}

		readonly AsyncWorkItem m_workItem;
	}
}
