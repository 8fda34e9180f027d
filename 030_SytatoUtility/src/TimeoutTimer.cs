using System;
using System.Diagnostics;
using System.Threading;

namespace Sytato.Utility
{
	/// <summary>
	/// Tracks a timeout that started when the timer was created or last reset. A timeout of
	/// <see cref="Timeout.InfiniteTimeSpan"/> never ends; the default timer has timed out from the start.
	/// </summary>
	public sealed class TimeoutTimer
	{
		/// <summary>
		/// Creates a timer whose timeout is zero, so it has already timed out.
		/// </summary>
		public TimeoutTimer()
			: this(TimeSpan.Zero)
		{
		}

		/// <summary>
		/// Creates a timer that times out after the timeout (which may be infinite).
		/// </summary>
		public TimeoutTimer(TimeSpan timeout)
		{
			m_stopwatch = new Stopwatch();
			Reset(timeout);
		}

		/// <summary>
		/// Restarts the timer with a new timeout.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The timeout is negative and not infinite.</exception>
		public void Reset(TimeSpan timeout)
		{
			if (timeout < TimeSpan.Zero && timeout != Timeout.InfiniteTimeSpan)
				throw new ArgumentOutOfRangeException("timeout");
			m_timeout = timeout;
			m_stopwatch.Restart();
		}

		/// <summary>
		/// Restarts the timer with a new timeout in milliseconds (<see cref="Timeout.Infinite"/> for none).
		/// </summary>
		public void Reset(int millisecondsTimeout)
		{
			Reset(millisecondsTimeout == Timeout.Infinite ? Timeout.InfiniteTimeSpan : TimeSpan.FromMilliseconds(millisecondsTimeout));
		}

		/// <summary>
		/// Gets whether the timeout is infinite.
		/// </summary>
		public bool IsInfinite
		{
			get { return m_timeout == Timeout.InfiniteTimeSpan; }
		}

		/// <summary>
		/// Gets whether the timeout has passed.
		/// </summary>
		public bool TimedOut
		{
			get { return !IsInfinite && m_stopwatch.Elapsed >= m_timeout; }
		}

		/// <summary>
		/// Gets the time left (zero once timed out, infinite for an infinite timeout).
		/// </summary>
		public TimeSpan RemainingTimeSpan
		{
			get
			{
				if (IsInfinite)
					return Timeout.InfiniteTimeSpan;
				TimeSpan remaining = m_timeout - m_stopwatch.Elapsed;
				return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
			}
		}

		/// <summary>
		/// Gets the milliseconds left, or <see cref="Timeout.Infinite"/> (-1) for an infinite timeout.
		/// </summary>
		public int RemainingMilliseconds
		{
			get { return IsInfinite ? Timeout.Infinite : (int) Math.Min(int.MaxValue, Math.Ceiling(RemainingTimeSpan.TotalMilliseconds)); }
		}

		readonly Stopwatch m_stopwatch;
		TimeSpan m_timeout;
	}
}
