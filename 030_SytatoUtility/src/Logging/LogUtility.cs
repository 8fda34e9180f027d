using System;

namespace Sytato.Utility.Logging
{
  /// <summary>
  /// Helper methods for logging.
  /// </summary>
  public static class LogUtility
  {
    /// <summary>
    /// Returns a scope that, when disposed, writes the message with the time elapsed at the Info level.
    /// </summary>
    public static Scope TimedInfo(Logger logger, string format, params object[] args)
    {
      return Timed(logger, LogLevel.Info, format, args);
    }

    /// <summary>
    /// Returns a scope that, when disposed, writes the message with the time elapsed at the Debug level.
    /// </summary>
    public static Scope TimedDebug(Logger logger, string format, params object[] args)
    {
      return Timed(logger, LogLevel.Debug, format, args);
    }

    private static Scope Timed(Logger logger, LogLevel level, string format, object[] args)
    {
      // Nothing is timed when the level is off.
      if (!logger.IsEnabled(level))
        return Scope.Empty;

      string message = args == null || args.Length == 0 ? format : StringUtility.FormatInvariant(format, args);
      LoggingStopwatch stopwatch = LoggingStopwatch.StartNew();
      return Scope.Create(() => logger.Write(level, "{0} ({1})", message, stopwatch));
    }
  }
}
