using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Tracks continuations posted to a synchronization context. Canceled ones that have not run
	/// are aborted, and the callback of an aborted one is run on a work item.
	/// </summary>
	internal static class SynchronizationContextOperationManager
	{
		static readonly object s_lock = new object();
		static readonly List<OperationState> s_operations = new List<OperationState>();

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification="By design.")]
		static SynchronizationContextOperationManager()
		{
			// A single background thread, started once by the static constructor, so it never
			// keeps the process alive.
			Thread thread = new Thread( ThreadProc );
			thread.IsBackground = true;
			thread.Name = "SynchronizationContextOperationManager";
			thread.Start();
		}

		public static void Add( ISynchronizationContext synchronizationContext, SendOrPostCallback continuationCallback, ExecutionPriority priority, IWorkState workState )
		{
			// Must be called from a thread other than the context's own thread.
			Verify.IsFalse( synchronizationContext.CheckAccess() );

			// Post happens outside s_lock; only the list update is locked.
			ISynchronizationContextOperation operation = synchronizationContext.Post( continuationCallback, priority );

			lock ( s_lock )
			{
				s_operations.Add( new OperationState( operation, continuationCallback, workState ) );
				// Wakes the polling thread if it is waiting on an empty list.
				Monitor.Pulse( s_lock );
			}
		}

		private static void ThreadProc()
		{
			while ( true )
			{
				lock ( s_lock )
				{
					while ( s_operations.Count == 0 )
						Monitor.Wait( s_lock );
				}

				// Each pass takes roughly 0.25 seconds: the sleep below uses whatever time the
				// scan left over.
				TimeoutTimer timer = new TimeoutTimer( TimeSpan.FromSeconds( 0.25 ) );

				// Only this thread removes entries, and Add only appends. A removal shifts the
				// next entry into readIndex, so the index advances only when an entry is kept.
				int readIndex = 0;

				while ( true )
				{
					OperationState operation;

					lock ( s_lock )
					{
						// Count is read again under the lock at every step, so entries added
						// during the scan are seen in the same pass.
						if ( readIndex == s_operations.Count )
							break;

						operation = s_operations[readIndex];
					}

					// The continuation may not have executed yet.  But the
					// operation may indicate that it has been dispatched.  Because
					// Dispatched may be set as soon as the synchronization context
					// executes the continuation, we first check to see if the
					// operation has been dispatched.  If it has, we can be sure
					// that it won't get aborted afterwards because Dispatched is
					// set only after synchronization operation has been removed
					// from the synchronization context's internal list.

					SynchronizationContextOperationStatus status = operation.Operation.GetStatus();
					bool remove = false;
					bool abort = false;

					if ( status == SynchronizationContextOperationStatus.Created )
					{
						// Continuation has not executed yet.  If work is canceled,
						// abort the queued continuation.

						if ( operation.WorkState.Canceled )
						{
							remove = true;
							// If Abort succeeds, the callback is still run below on a work item,
							// not on the context.
							abort = operation.Operation.Abort();
						}
					}
					else
					{
						// Continuation has executed.  The only thing we need to do is
						// remove the operation from the queue because we no longer need
						// to track it.

						remove = true;

						// If the continuation was dispatched but aborted by the
						// framework (not by calling Abort), manually post it using
						// the fallback strategy.  When in doubt, use AsyncWorkItem to
						// execute the continuation.  There aren't currently any uses of
						// SynchronizationContextOperationManager that can distinguish
						// the cases where this would be problematic; so do it anyway.
						//
						// The continuation will be executed outside of the lock.

						abort = ( status == SynchronizationContextOperationStatus.Aborted && operation.WorkState.Canceled );
					}

					if ( remove )
					{
						lock ( s_lock )
							s_operations.RemoveAt( readIndex );
					}
					else
					{
						readIndex++;
					}

					// Runs after removal and outside s_lock.
					if ( abort )
						AsyncWorkImpl.QueueWorkItem( operation.WorkState as AsyncWorkItem, o => { operation.Callback( o ); } );
				}

				Thread.Sleep( timer.RemainingMilliseconds );
			}
		}

		private struct OperationState
		{
			private readonly ISynchronizationContextOperation m_operation;
			private readonly SendOrPostCallback m_callback;
			private readonly IWorkState m_workState;

			public OperationState( ISynchronizationContextOperation operation, SendOrPostCallback callback, IWorkState workState )
			{
				m_operation = operation;
				m_workState = workState;
				m_callback = callback;
			}

			public ISynchronizationContextOperation Operation
			{
				get
				{
					return m_operation;
				}
			}

			public SendOrPostCallback Callback
			{
				get
				{
					return m_callback;
				}
			}

			public IWorkState WorkState
			{
				get
				{
					return m_workState;
				}
			}
		}
	}
}
