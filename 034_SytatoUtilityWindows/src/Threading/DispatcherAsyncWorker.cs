/*
 * Runs a sequence of AsyncAction steps through AsyncWorker, bound to the calling thread's
 * Dispatcher. A private ISynchronizationContext posts each callback with Dispatcher.BeginInvoke at
 * a priority mapped from ExecutionPriority. Each post is wrapped so its status and abort are
 * exposed through the DispatcherOperation it returned. The token overload cancels the run held in
 * the caller's variable before storing the new run's token there. Errors are re-thrown on the
 * dispatcher, wrapped in AsyncWorkException.
 */
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

using Sytato.Utility.Threading;

namespace Sytato.Utility.Windows.Threading
{
	[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Suppressed due to large number of false positives.")]
	[SuppressMessage("Microsoft.Design", "CA1501:AvoidExcessiveInheritance")]
	public static class DispatcherAsyncWorker
	{
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exception in an async operation must be caught")]
		public static void Start(AsyncWorkGroup group, IEnumerable<AsyncAction> seq)
		{
			// The token goes into a local and is then dropped, so this overload gives the caller
			// no handle for cancelling the run.
			AsyncWorkToken workToken = null;
			Start(Dispatcher.CurrentDispatcher, group, seq, ref workToken);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exception in an async operation must be caught")]
		public static void Start(AsyncWorkGroup group, IEnumerable<AsyncAction> seq, ref AsyncWorkToken token)
		{
			// Dispatcher.CurrentDispatcher belongs to the calling thread, so the work is
			// marshalled back to whichever thread starts it.
			Start(Dispatcher.CurrentDispatcher, group, seq, ref token);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Compiler does not recognize null check")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exception in an async operation must be caught")]
		private static void Start(Dispatcher dispatcher, AsyncWorkGroup group, IEnumerable<AsyncAction> seq, ref AsyncWorkToken token)
		{
			// Cancels the run this variable previously tracked before the variable is overwritten
			// with the new run's token.
			if (token != null)
			{
				token.Cancel();
			}
			AsyncWorkItemController controller = AsyncWorker.Start(group, seq, AsyncWorkOptions.None, CancellationToken.None, new DispatcherSynchronizationContext(dispatcher));
			// The exception callback does not throw inline. It queues a throw of
			// AsyncWorkException wrapping the error onto the dispatcher, so the error surfaces on
			// the dispatcher's thread, where Dispatcher.UnhandledException can observe it.
			token = AsyncWorkToken.Create(controller, ex =>
			{
				DispatcherUtility.BeginInvoke(dispatcher, () => { throw new AsyncWorkException(ex); });
			});
		}

		/// <summary>
		/// Low maps to Background, Normal to Normal, and High to Send, the dispatcher's highest
		/// priority; any other value throws.
		/// </summary>
		private static DispatcherPriority ToDispatcherPriority(ExecutionPriority priority)
		{
			switch (priority)
			{
				case ExecutionPriority.Low: return DispatcherPriority.Background;
				case ExecutionPriority.Normal: return DispatcherPriority.Normal;
				case ExecutionPriority.High: return DispatcherPriority.Send;
				default: throw new InvalidOperationException();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "No good way to indicate implementation-specificness to XAML with namespace visibility.")]
		private sealed class DispatcherSynchronizationContext : ISynchronizationContext
		{
			public DispatcherSynchronizationContext(Dispatcher dispatcher)
			{
				m_dispatcher = dispatcher;
			}

			public bool CheckAccess()
			{
				return m_dispatcher.CheckAccess();
			}

			public ISynchronizationContextOperation Post(SendOrPostCallback callback, ExecutionPriority priority)
			{
				// The callback is queued with null as its state argument, and the returned
				// DispatcherOperation is kept so the caller can query or abort it.
				return new DispatcherSynchronizationContextOperation(m_dispatcher.BeginInvoke(DispatcherAsyncWorker.ToDispatcherPriority(priority), callback, null));
			}

			private readonly Dispatcher m_dispatcher;
		}

		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "No good way to indicate implementation-specificness to XAML with namespace visibility.")]
		private sealed class DispatcherSynchronizationContextOperation : ISynchronizationContextOperation
		{
			public DispatcherSynchronizationContextOperation(DispatcherOperation operation)
			{
				m_operation = operation;
			}

			/// <summary>
			/// Aborted maps to Cancelled; the other three statuses map by name, and any unknown
			/// status throws.
			/// </summary>
			public SynchronizationContextOperationStatus GetStatus()
			{
				switch (m_operation.Status)
				{
					case DispatcherOperationStatus.Aborted: return SynchronizationContextOperationStatus.Cancelled;
					case DispatcherOperationStatus.Completed: return SynchronizationContextOperationStatus.Completed;
					case DispatcherOperationStatus.Executing: return SynchronizationContextOperationStatus.Executing;
					case DispatcherOperationStatus.Pending: return SynchronizationContextOperationStatus.Pending;
					default: throw new InvalidOperationException();
				}
			}

			/// <summary>
			/// DispatcherOperation.Abort succeeds only while the operation is still pending; the
			/// result says whether it was aborted.
			/// </summary>
			public bool Abort()
			{
				return m_operation.Abort();
			}

			private readonly DispatcherOperation m_operation;
		}

	}
}
