/*
 * Runs a work function under a time limit and returns an empty collection if the limit, rather
 * than the caller's state, cancels it. It also times a block through a disposable scope and logs
 * its message at warn level when the block ran past a limit, or at debug level otherwise. The
 * IEnumerable overload feeds its results through EmptyIfCanceled and passes them on to the
 * ReadOnlyCollection overload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	public static class TimeoutUtility
	{
		public static IReadOnlyCollection<T> ExecuteWithTimeout<T>(TimeSpan timeout,
			IWorkState linkedState, Func<IWorkState, IEnumerable<T>> func)
		{
			return ExecuteWithTimeout(timeout, linkedState,
				state =>
				{
					IEnumerable<T> results = func(state);
					return results.EmptyIfCanceled(state);
				});
		}

		public static ReadOnlyCollection<T> ExecuteWithTimeout<T>(TimeSpan timeout, IWorkState linkedState, Func<IWorkState, ReadOnlyCollection<T>> func)
		{
			using (var timeoutSource = new CancellationTokenSource(timeout))
			{
				// The linked token is cancelled as soon as either the caller's token or the
				// timeout fires.
				using (var linkedSource = CancellationTokenSource.CreateLinkedTokenSource(
					linkedState.CancellationToken, timeoutSource.Token))
				{
					try
					{
						// Only cancellation is swallowed while the timeout has fired; a
						// cancellation from the caller alone propagates.
						return func(WorkState.FromCancellationToken(linkedSource.Token));
					}
					catch (OperationCanceledException) when (timeoutSource.IsCancellationRequested)
					{
					}
				}
			}
			return ListUtility.CreateReadOnlyCollection<T>();
		}
		/// <summary>
		/// If the Scope cleanup or Dispose method is not invoked, nothing will be logged.
		/// </summary>
		public static Scope WarnIfElapsedElseDebug(this Logger logger, TimeSpan limit, string message)
		{
			// When neither level would write anything, no stopwatch is started.
			if (!logger.IsWarnEnabled && !logger.IsDebugEnabled)
				return Scope.Empty;
			return LogIfElapsed(logger.Debug, logger.Warn, limit, message);
		}

		/// <summary>
		/// If the Scope cleanup or Dispose method is not invoked, nothing will be logged.
		/// </summary>
		private static Scope LogIfElapsed(Action<string> logBeforeLimit, Action<string> logAfterLimit, TimeSpan limit, string message)
		{
			Stopwatch stopwatch = Stopwatch.StartNew();
			return Scope.Create(() =>
			{
				stopwatch.Stop();

				if (stopwatch.Elapsed > limit)
				{
					// Negative elapsed ticks are clamped to zero before formatting.
					string actualElapsed = TimeSpanUtility.FormatForLogging(stopwatch.ElapsedTicks < 0 ? TimeSpan.Zero : stopwatch.Elapsed);
					string expectedLimit = TimeSpanUtility.FormatForLogging(limit);
					logAfterLimit($"({actualElapsed}, exceeded {expectedLimit}) {message}");
				}
				else
					logBeforeLimit(message);
			});
		}
	}
}
