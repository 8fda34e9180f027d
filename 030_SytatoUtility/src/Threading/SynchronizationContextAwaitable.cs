/*
 * Awaiting this moves the method onto the context's synchronization context. The awaiter reports
 * completed when CheckAccess on that context returns true. Otherwise it queues the continuation
 * through SynchronizationContextOperationManager with the chosen priority and the context's work
 * state. The result is a new SwitchToken.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Sytato.Utility.Threading
{
	internal sealed class SynchronizationContextAwaitable : AsyncMethodContextAwaitableBase<SwitchToken>
	{
		public SynchronizationContextAwaitable( AsyncMethodContext asyncMethodContext, ExecutionPriority executionPriority) : base(asyncMethodContext)
		{
			m_executionPriority = executionPriority;
		}

		public override IAwaiter<SwitchToken> GetAwaiter()
		{
			return new Awaiter(this.AsyncMethodContext, m_executionPriority);
		}

		private sealed class Awaiter : IAwaiter<SwitchToken>
		{
			public Awaiter( AsyncMethodContext asyncMethodContext, ExecutionPriority executionPriority)
			{
				m_asyncMethodContext = asyncMethodContext;
				m_executionPriority = executionPriority;
			}

			public bool IsCompleted
			{
				get
				{
					return m_asyncMethodContext.SynchronizationContext.CheckAccess();
				}
			}

			public void OnCompleted( Action continuation )
			{
				// Each awaiter holds one continuation; a second OnCompleted call is checked by
				// Verify.IsNull.
				Verify.IsNull( m_continuation );
				m_continuation = continuation;
				SynchronizationContextOperationManager.Add(m_asyncMethodContext.SynchronizationContext, RunContinuation, m_executionPriority, m_asyncMethodContext.WorkState );
			}

			public SwitchToken GetResult()
			{
				return new SwitchToken();
			}

			/// <summary>
			/// The state argument is ignored, because the stored continuation carries everything it
			/// needs.
			/// </summary>
			private void RunContinuation( Object state )
			{
				m_continuation();
			}

			private readonly AsyncMethodContext m_asyncMethodContext;
			private readonly ExecutionPriority m_executionPriority;
			private Action m_continuation;
		}

		private readonly ExecutionPriority m_executionPriority;
	}
}
