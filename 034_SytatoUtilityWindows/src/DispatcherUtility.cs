/*
 * Runs delegates on a WPF Dispatcher's thread, either queued or synchronously, and delays a
 * delegate with a one-shot timer. The "IfNecessary" and synchronous Invoke overloads call the
 * delegate directly when the caller already owns the dispatcher. The IWorkState overload waits in
 * half-second steps so that a canceled state can end the wait and abort the queued call.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Windows {
	public static class DispatcherUtility {
		public static DispatcherOperation BeginInvoke(Dispatcher dispatcher, Action fn) {
			return BeginInvoke(dispatcher, DispatcherPriority.Normal, fn);
		}

		public static DispatcherOperation BeginInvoke(Dispatcher dispatcher, DispatcherPriority priority, Action fn) {
			// The lambda ignores the callback argument, so the null state is never read. The call
			// is always queued, even from the dispatcher's own thread.
			return dispatcher.BeginInvoke(priority, new SendOrPostCallback(param => fn()), null);
		}

		public static DispatcherOperation BeginInvokeIfNecessary(this Dispatcher dispatcher, Action fn) {
			return BeginInvokeIfNecessary(dispatcher, DispatcherPriority.Normal, fn);
		}

		/// <summary>
		/// On the dispatcher thread fn runs at once and null is returned, so callers must expect a
		/// null operation.
		/// </summary>
		public static DispatcherOperation BeginInvokeIfNecessary(this Dispatcher dispatcher, DispatcherPriority priority, Action fn) {
			if (dispatcher.CheckAccess()) {
				fn();
				return null;
			}
			return BeginInvoke(dispatcher, priority, fn);
		}


		public static void Invoke(Dispatcher dispatcher, Action fn) {
			Invoke(dispatcher, DispatcherPriority.Normal, fn);
		}

		/// <summary>
		/// Calling fn directly on the owning thread skips the queue, so fn runs before any work
		/// already queued.
		/// </summary>
		public static void Invoke(Dispatcher dispatcher, DispatcherPriority priority, Action fn) {
			if (dispatcher.CheckAccess()) {
				fn();
			} else {
				dispatcher.Invoke(priority, new SendOrPostCallback(param => fn()), null);
			}
		}


		public static void Invoke(this Dispatcher dispatcher, IWorkState state, Action fn) {
			Invoke(dispatcher, DispatcherPriority.Normal, state, fn);
		}

		/// <summary>
		/// The state object is passed to the dispatcher and checked again inside the callback. A
		/// call canceled while it waits in the queue therefore skips fn even if it is later
		/// dispatched.
		/// </summary>
		public static void Invoke(Dispatcher dispatcher, DispatcherPriority priority, IWorkState state, Action fn) {
			if (dispatcher.CheckAccess()) {
				if (!state.Canceled) {
					fn();
				}
			} else {
				DispatcherOperation opInvoke = dispatcher.BeginInvoke(priority, new SendOrPostCallback(s => {
					if (!((IWorkState)s).Canceled) {
						fn();
					}
				}), state);
				// Each half-second wait ends the loop early if the operation completed or was
				// aborted; otherwise Canceled is checked before waiting again.
				do {
					DispatcherOperationStatus status = opInvoke.Wait(s_tsHalfSecond);
					if (DispatcherOperationStatus.Completed == status) {
						return;
					}
					
					if (DispatcherOperationStatus.Aborted == status) {
						return;
					}
				} while ( !state.Canceled );

				// Abort fails once the operation is no longer pending. The final Wait then blocks
				// until fn has finished, so fn is not still running when this method returns.
				if (!opInvoke.Abort()) {
					opInvoke.Wait();
				}
			}
		}
		
		public static DispatcherTimer CallSoon(TimeSpan ts, Action fn) {
			return CallSoon(Dispatcher.CurrentDispatcher, ts, DispatcherPriority.Background, fn);
		}

		public static DispatcherTimer CallSoon(TimeSpan ts, DispatcherPriority priority, Action fn) {
			return CallSoon(Dispatcher.CurrentDispatcher, ts, priority, fn);
		}

		public static DispatcherTimer CallSoon(Dispatcher dispatcher, TimeSpan ts, Action fn) {
			return CallSoon(dispatcher, ts, DispatcherPriority.Background, fn);
		}

		/// <summary>
		/// The handler stops the timer before calling fn, so fn runs at most once per call.
		/// Stopping the returned timer before it ticks prevents fn from running at all.
		/// </summary>
		public static DispatcherTimer CallSoon(Dispatcher dispatcher, TimeSpan ts, DispatcherPriority priority, Action fn) {
			DispatcherTimer timer = new DispatcherTimer(priority, dispatcher);
			timer.Tick += delegate {
				timer.Stop();
				fn();
			};

			timer.Interval = ts;
			timer.Start();

			return timer;
		}


		/// <summary>
		/// Sets how often the IWorkState overload of Invoke rechecks cancellation while waiting.
		/// </summary>
		private static readonly TimeSpan s_tsHalfSecond = TimeSpan.FromMilliseconds(500d);
	}
}
