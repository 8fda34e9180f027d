/*
 * Awaits a sequence of AsyncAction work. GetAwaiter starts an AsyncWorker with the context's work
 * group, token and synchronization context, and attaches a synchronous continuation to one shared
 * awaiter. The awaiter's lock guards the finished work item and the registered continuation, so
 * whichever of Continuation or OnCompleted runs second invokes it. GetResult rethrows a captured
 * exception, then throws on cancellation, and otherwise returns the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Sytato.Utility.Threading
{
	internal sealed class AsyncWorkAwaitable<T> : AsyncMethodContextAwaitableBase<T>
	{
		public AsyncWorkAwaitable(AsyncMethodContext context, IEnumerable<AsyncAction> work) : base(context)
		{
			m_work = work;
			m_awaiter = new AsyncWorkItemAwaiter();
		}

		public override IAwaiter<T> GetAwaiter()
		{
			// Each call starts the work again but hands back the same awaiter.
			AsyncWorker.Start<T>(this.AsyncMethodContext.WorkGroup, m_work, AsyncWorkOptions.CatchExceptions, this.AsyncMethodContext.CancellationToken, this.AsyncMethodContext.SynchronizationContext).AsyncWorkItem.ContinueWith(m_awaiter.Continuation, ContinuationProcessing.Synchronous );
			return m_awaiter;
		}

		private sealed class AsyncWorkItemAwaiter : IAwaiter<T>
		{
			public AsyncWorkItemAwaiter()
			{
				m_lock = new Object();
			}

			public void Continuation(AsyncWorkItem workItem)
			{
				Action continuation;

				lock ( m_lock )
				{
					// The cast relies on Start<T> producing an AsyncWorkItem<T>.
					m_workItem = (AsyncWorkItem<T>) workItem;
					continuation = m_continuation;
				}

				// Runs outside the lock, so the continuation cannot deadlock against IsCompleted
				// or OnCompleted.
				if ( continuation != null )
					continuation();
			}

			public bool IsCompleted
			{
				get
				{
					lock ( m_lock )
					{
						return m_workItem != null;
					}
				}
			}

			public void OnCompleted( Action continuation )
			{
				AsyncWorkItem workItem;

				lock ( m_lock )
				{
					m_continuation = continuation;
					workItem = m_workItem;
				}

				// The work has already finished, so Continuation found no continuation to run; it
				// runs here instead.
				if ( workItem != null )
					continuation();
			}

			public T GetResult()
			{
				ExceptionDispatchInfo exceptionDispatchInfo;
				m_workItem.Verify( out exceptionDispatchInfo );

				if ( exceptionDispatchInfo != null )
					exceptionDispatchInfo.Throw();

				// This runs after the exception check, so a fault takes precedence over
				// cancellation.
				m_workItem.CancellationToken.ThrowIfCancellationRequested();
				return m_workItem.Result;
			}

			private readonly Object m_lock;
			private AsyncWorkItem<T> m_workItem;
			private Action m_continuation;
		}

		private readonly IEnumerable<AsyncAction> m_work;
		private readonly AsyncWorkItemAwaiter m_awaiter;
	}
}
