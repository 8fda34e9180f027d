/*
 * A one-shot delay. After dueTime, the callback runs once with its state on the default scheduler.
 * Dispose cancels the delay's token, so a callback that is still pending never runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Sytato.Utility.Portable
{
	[Obsolete]
	public delegate void TimerCallback( Object state );

	[Obsolete]
	public sealed class Timer : CancellationTokenSource, IDisposable
	{
		public Timer(TimerCallback callback, Object state, TimeSpan dueTime, TimeSpan period)
		{
			// OnlyOnRanToCompletion skips the callback when the delay ends by cancellation. The
			// callback and state reach the continuation as a tuple in its state argument.
			Task.Delay(dueTime, this.Token).ContinueWith((t, s) =>
			{
				var tuple = (Tuple<TimerCallback, object>) s;
				tuple.Item1(tuple.Item2);
			}, Tuple.Create<TimerCallback, object>( callback, state), CancellationToken.None,
				TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.LazyCancellation, TaskScheduler.Default);
		}

		public void Dispose()
		{
#pragma warning disable 618
			this.Cancel();
#pragma warning restore 618
		}
	}
}
