/*
 * Turns a Begin/End pair into an awaitable whose awaiter reads a TaskCompletionSource. m_state
 * moves once, by compare-exchange, from running to either canceled or completed, so only the first
 * of cancellation or the End callback settles the task. If cancellation wins, a later callback
 * still calls End and passes the returned value on for disposal. The Void subclass maps End to
 * VoidType and wraps the awaiter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Sytato.Utility.Threading
{
	internal class ApmMethodAwaitable<T> : AsyncMethodContextAwaitableBase<T>
	{
		private readonly Func<AsyncCallback, Object, IAsyncResult> m_begin;
		private readonly Func<IAsyncResult, T> m_end;
		private readonly Action m_cancel;

		private readonly TaskCompletionSource<T> m_tcs;
		private readonly CancellationTokenRegistration m_cancellationRegistration;

		private int m_state;
		private const int c_stateRunning = 0;
		private const int c_stateCanceled = 1;
		private const int c_stateCompleted = 2;

		public ApmMethodAwaitable(AsyncMethodContext context, Func<AsyncCallback, Object, IAsyncResult> begin, Func<IAsyncResult, T> end, Action cancel) :
			base(context)
		{
			m_begin = begin;
			m_end = end;
			m_cancel = cancel;
			m_tcs = new TaskCompletionSource<T>();
			// If the token is canceled after the base constructor's check, Register runs
			// OnCanceled at once, so state is already canceled before any Begin call.
			m_cancellationRegistration = this.AsyncMethodContext.CancellationToken.Register(this.OnCanceled);
		}

		public override IAwaiter<T> GetAwaiter()
		{
			// Begin is skipped once cancellation has won. Each GetAwaiter call that gets past this
			// check calls Begin again.
			if ( Thread.VolatileRead( ref m_state ) != c_stateCanceled )
				m_begin(this.Callback, null);
			return new TaskCompletionSourceWrapperAwaiter<T>(m_tcs);
		}

		private void OnCanceled()
		{
			if ( Interlocked.CompareExchange( ref m_state, c_stateCanceled, c_stateRunning ) == c_stateRunning )
			{
				m_cancellationRegistration.Dispose();

				// Exceptions from the cancel action are swallowed, so the task is still marked
				// canceled.
				try
				{
					if ( m_cancel != null )
						m_cancel();
				}
				catch ( Exception )
				{
				}

				m_tcs.SetCanceled();
			}
		}

		private void Callback( IAsyncResult ar )
		{
			// The prior state decides ownership: running means this callback settles the task;
			// canceled means the task is already settled.
			var state = Interlocked.CompareExchange( ref m_state, c_stateCompleted, c_stateRunning );

			if ( state == c_stateRunning )
			{
				m_cancellationRegistration.Dispose();
			}

			try
			{
				var value = m_end(ar);

				if ( state == c_stateRunning )
				{
					m_tcs.SetResult( value );
				}
				else
				{
					// Cancellation already settled the task, so the value End returned has no
					// consumer.
					DisposableUtility.DisposeObject( ref value );
				}
			}
			catch ( OperationCanceledException )
			{
				// End throwing OperationCanceledException gives a canceled task rather than a
				// faulted one.
				if ( state == c_stateRunning )
				{
					m_tcs.SetCanceled();
				}
			}
			catch ( Exception exception )
			{
				if ( state == c_stateRunning )
				{
					m_tcs.SetException( exception );
				}
			}
		}
	}

	/// <summary>
	/// Wraps End so that it returns VoidType.Value, which lets the generic machinery serve
	/// Begin/End pairs that have no result.
	/// </summary>
	internal class ApmMethodAwaitableVoid : ApmMethodAwaitable<VoidType>, IAwaitable
	{
		public ApmMethodAwaitableVoid( AsyncMethodContext context, Func<AsyncCallback, Object, IAsyncResult> begin, Action<IAsyncResult> end, Action cancel ) :
			base( context, begin, ar => { end( ar ); return VoidType.Value; }, cancel )
		{
		}

		/// <summary>
		/// new hides the generic GetAwaiter, so await on this type gets an awaiter whose GetResult
		/// returns nothing.
		/// </summary>
		public new IAwaiter GetAwaiter()
		{
			return new VoidAwaiter( base.GetAwaiter() );
		}

		private sealed class VoidAwaiter : IAwaiter
		{
			public VoidAwaiter(IAwaiter<VoidType> awaiter)
			{
				m_awaiter = awaiter;
			}

			public void OnCompleted( Action continuation )
			{
				m_awaiter.OnCompleted( continuation );
			}

			public bool IsCompleted
			{
				get
				{
					return m_awaiter.IsCompleted;
				}
			}

			public void GetResult()
			{
				m_awaiter.GetResult();
			}

			private readonly IAwaiter<VoidType> m_awaiter;
		}
	}
}
