using System;
using System.Diagnostics;

namespace Sytato.Utility.Logging
{
    /// <summary>
    /// Stopwatch for logging. Wraps <see cref="Stopwatch"/> and handles limitations like
    /// <see cref="Stopwatch.Elapsed"/> sometimes returning negative values.
    /// </summary>
    public sealed class LoggingStopwatch
    {
        public static LoggingStopwatch StartNew()
        {
            return new LoggingStopwatch(Stopwatch.StartNew());
        }

        private LoggingStopwatch(Stopwatch stopwatch)
        {
            m_stopwatch = stopwatch;
        }

        /// <summary>
        /// Never negative: a negative reading from the wrapped stopwatch is clamped to zero.
        /// </summary>
        public TimeSpan Elapsed
        {
            get
            {
                TimeSpan elapsed = m_stopwatch.Elapsed;
                // A reading of, say, -3 ticks is returned as TimeSpan.Zero so logged durations
                // stay non-negative.
                return elapsed.Ticks < 0L ? TimeSpan.Zero : elapsed;
            }
        }

        public override string ToString()
        {
            // Formats the clamped value, so logged text never shows a negative time either.
            return TimeSpanUtility.FormatForLogging(Elapsed);
        }

        private readonly Stopwatch m_stopwatch;
    }
}
