using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Starts sequences of <see cref="AsyncAction"/>s (coroutines) as work items. The first step runs
	/// on the calling thread; each action then says where the sequence goes on.
	/// </summary>
	public static class AsyncWorker
	{
		/// <summary>
		/// Starts the sequence in the group, with the caller's synchronization context.
		/// </summary>
		public static AsyncWorkItemController Start(AsyncWorkGroup group, IEnumerable<AsyncAction> seq)
		{
			return Start(group, seq, AsyncWorkOptions.None, CancellationToken.None);
		}

		/// <summary>
		/// Starts the sequence in the group; it is canceled with the group or the token.
		/// </summary>
		public static AsyncWorkItemController Start(AsyncWorkGroup group, IEnumerable<AsyncAction> seq,
			AsyncWorkOptions options, CancellationToken cancellationToken)
		{
			return Start(group, seq, options, cancellationToken, GetCurrentSynchronizationContext(options));
		}

		/// <summary>
		/// Starts the sequence in the group, posting SwitchToSyncContext steps to synchronizationContext.
		/// </summary>
		public static AsyncWorkItemController Start(AsyncWorkGroup group, IEnumerable<AsyncAction> seq,
			AsyncWorkOptions options, CancellationToken cancellationToken, ISynchronizationContext synchronizationContext)
		{
			return Start<VoidType>(group, seq, options, cancellationToken, synchronizationContext);
		}

		/// <summary>
		/// Starts a sequence that returns a result through <see cref="AsyncActions.Return{T}"/>.
		/// </summary>
		public static AsyncWorkItemController<T> Start<T>(AsyncWorkGroup group, IEnumerable<AsyncAction> seq,
			AsyncWorkOptions options, CancellationToken cancellationToken, ISynchronizationContext synchronizationContext)
		{
			AsyncWorkItem<T> workItem = new AsyncWorkItem<T>(group, seq, options, cancellationToken, synchronizationContext, true);
			if ((options & AsyncWorkOptions.ExclusiveIfDuplicate) != 0)
				workItem.SetExclusive();
			workItem.Run();
			return new AsyncWorkItemController<T>(workItem);
		}

		/// <summary>
		/// Starts an async method as a work item; the method gets the item through its context.
		/// </summary>
		public static IAsyncWorkItemController Start(AsyncWorkGroup group, Func<AsyncMethodContext, Task> asyncMethod,
			CancellationToken cancellationToken)
		{
			if (asyncMethod == null)
				throw new ArgumentNullException("asyncMethod");

			return Start(group, RunAsyncMethod(asyncMethod), AsyncWorkOptions.None, cancellationToken);
		}

		private static IEnumerable<AsyncAction> RunAsyncMethod(Func<AsyncMethodContext, Task> asyncMethod)
		{
			TaskAsyncAction waitForMethod = AsyncActions.WaitForTask(asyncMethod(new AsyncMethodContext(AsyncWorkItem.Current)));
			yield return waitForMethod;
			waitForMethod.Verify();
		}

		private static ISynchronizationContext GetCurrentSynchronizationContext(AsyncWorkOptions options)
		{
			SynchronizationContext context = SynchronizationContext.Current;
			if (context == null || (options & AsyncWorkOptions.SynchronizationContextIndependent) != 0)
				return null;
			return new SynchronizationContextAdapter(context);
		}

		/// <summary>
		/// Posts to a <see cref="SynchronizationContext"/>; its thread is the one it runs posts on.
		/// </summary>
		private sealed class SynchronizationContextAdapter : ISynchronizationContext
		{
			public SynchronizationContextAdapter(SynchronizationContext context)
			{
				m_context = context;
			}

			public bool CheckAccess()
			{
				return SynchronizationContext.Current == m_context;
			}

			public ISynchronizationContextOperation Post(SendOrPostCallback callback, ExecutionPriority priority)
			{
				Operation operation = new Operation(callback);
				m_context.Post(operation.Execute, null);
				return operation;
			}

			readonly SynchronizationContext m_context;
		}

		private sealed class Operation : ISynchronizationContextOperation
		{
			public Operation(SendOrPostCallback callback)
			{
				m_callback = callback;
			}

			public void Execute(object state)
			{
				if (Interlocked.CompareExchange(ref m_status, (int) SynchronizationContextOperationStatus.Executing, (int) SynchronizationContextOperationStatus.Pending) != (int) SynchronizationContextOperationStatus.Pending)
					return;
				try
				{
					m_callback(state);
				}
				finally
				{
					Volatile.Write(ref m_status, (int) SynchronizationContextOperationStatus.Completed);
				}
			}

			public SynchronizationContextOperationStatus GetStatus()
			{
				return (SynchronizationContextOperationStatus) Volatile.Read(ref m_status);
			}

			public bool Abort()
			{
				return Interlocked.CompareExchange(ref m_status, (int) SynchronizationContextOperationStatus.Aborted, (int) SynchronizationContextOperationStatus.Pending) == (int) SynchronizationContextOperationStatus.Pending;
			}

			readonly SendOrPostCallback m_callback;
			int m_status;
		}
	}
}
