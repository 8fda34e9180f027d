using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Sytato.Utility.Logging
{
  /// <summary>
  /// Creates loggers, and holds the back end that they write to.
  /// </summary>
  /// <remarks>Until <see cref="Initialize"/> is called, loggers write nothing. Loggers created before
  /// <see cref="Initialize"/> switch to the new back end.</remarks>
  public static class LogManager
  {
    /// <summary>
    /// Sets the function that creates the back end of each named logger.
    /// </summary>
    public static void Initialize(Func<string, LoggerCore> createLoggerCore)
    {
      if (createLoggerCore == null)
        throw new ArgumentNullException("createLoggerCore");

      s_createLoggerCore = createLoggerCore;
      Interlocked.Increment(ref s_nGeneration);
    }

    /// <summary>
    /// Gets the logger with the given name.
    /// </summary>
    public static Logger GetLogger(string name)
    {
      if (name == null)
        throw new ArgumentNullException("name");
      return s_loggers.GetOrAdd(name, x => new Logger(x));
    }

    /// <summary>
    /// Gets the logger named after the type.
    /// </summary>
    public static Logger GetLogger(Type type)
    {
      return GetLogger(type.Name);
    }

    /// <summary>
    /// Gets the logger for the calling class.
    /// </summary>
    public static Logger GetCurrentClassLogger(Type type)
    {
      return GetLogger(type);
    }

    internal static int Generation
    {
      get { return Volatile.Read(ref s_nGeneration); }
    }

    internal static LoggerImpl CreateLoggerImpl(string name)
    {
      Func<string, LoggerCore> createLoggerCore = s_createLoggerCore;
      return createLoggerCore == null ? LoggerImpl.Null : (LoggerImpl) createLoggerCore(name) ?? LoggerImpl.Null;
    }

    static readonly ConcurrentDictionary<string, Logger> s_loggers = new ConcurrentDictionary<string, Logger>();
    static volatile Func<string, LoggerCore> s_createLoggerCore;
    static int s_nGeneration;
  }
}
