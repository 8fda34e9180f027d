using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Sytato.Utility.Invariant;

namespace Sytato.Utility.Logging
{
  /// <summary>
  /// A logging component that uses <see cref="M:System.Diagnostics.Trace.WriteLine"/> to log to debug tools.
  /// </summary>
  public sealed class TraceLoggerCore : LoggerCore
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TraceLoggerCore"/> class.
    /// </summary>
    /// <param name="loggerName">Name of the logger.</param>
    /// <exception cref="System.ArgumentNullException"><paramref name="loggerName"/> is <see langword="null" />.</exception>
    public TraceLoggerCore(string loggerName)
    {
      // The name is checked at construction because every entry includes it.
      if (loggerName == null)
        throw new ArgumentNullException("loggerName");  //$NON-NLS-1$

      m_loggerName = loggerName;
    }

    /// <summary>
    /// Gets a value indicating whether logging of debug messages is enabled.
    /// </summary>
    /// <value><see langword="true"/> if logging of debug messages is enabled; otherwise, <see langword="false"/>.</value>
    protected override bool IsDebugEnabledCore
    {
      // Every level reports enabled, so filtering is left to the trace listeners rather than done
      // here.
      get { return true; }
    }

    /// <summary>
    /// Gets a value indicating whether logging of info messages is enabled.
    /// </summary>
    protected override bool IsInfoEnabledCore
    {
      get { return true; }
    }

    /// <summary>
    /// Gets a value indicating whether logging of warning messages is enabled.
    /// </summary>
    /// <value><see langword="true"/> if logging of warning messages is enabled; otherwise, <see langword="false"/>.</value>
    protected override bool IsWarnEnabledCore
    {
      get { return true; }
    }

    /// <summary>
    /// Gets a value indicating whether logging of error messages is enabled.
    /// </summary>
    /// <value><see langword="true"/> if logging of error messages is enabled; otherwise, <see langword="false"/>.</value>
    protected override bool IsErrorEnabledCore
    {
      get { return true; }
    }

    /// <summary>
    /// Gets a value indicating whether logging of fatal messages is enabled.
    /// </summary>
    /// <value><see langword="true"/> if logging of fatal messages is enabled; otherwise, <see langword="false"/>.</value>
    protected override bool IsFatalEnabledCore
    {
      get { return true; }
    }

    /// <summary>
    /// Writes the diagnostic message at the Debug level using the specified parameters.
    /// </summary>
    /// <param name="message">A message.</param>
    /// <param name="args">Message formatting arguments. Can be <see langword="null"/>, in which case the message will not be formatted.</param>
    protected override void DebugCore(string message, object[] args)
    {
      LogMessage(message, args, "Debug");  //$NON-NLS-1$
    }

    /// <summary>
    /// Writes the diagnostic message at the Info level using the parameters.
    /// </summary>
    /// <param name="message">A message.</param>
    /// <param name="args">Message formatting arguments. Can be <see langword="null"/>, in which case the message will not be formatted.</param>
    protected override void InfoCore(string message, object[] args)
    {
      LogMessage(message, args, "Info");  //$NON-NLS-1$
    }

    /// <summary>
    /// Writes the diagnostic message at the Warn level using the specified parameters.
    /// </summary>
    /// <param name="message">A message.</param>
    /// <param name="args">Message formatting arguments. Can be <see langword="null"/>, in which case the message will not be formatted.</param>
    protected override void WarnCore(string message, object[] args)
    {
      LogMessage(message, args, "Warn");  //$NON-NLS-1$
    }

    /// <summary>
    /// Writes the diagnostic message at the Error level using the specified parameters.
    /// </summary>
    /// <param name="message">A message.</param>
    /// <param name="args">Message formatting arguments. Can be <see langword="null"/>, in which case the message will not be formatted.</param>
    protected override void ErrorCore(string message, object[] args)
    {
      LogMessage(message, args, "Error");  //$NON-NLS-1$
    }

    /// <summary>
    /// Writes the diagnostic message at the Fatal level using the specified parameters.
    /// </summary>
    /// <param name="message">A message.</param>
    /// <param name="args">Message formatting arguments. Can be <see langword="null"/>, in which case the message will not be formatted.</param>
    protected override void FatalCore(string message, object[] args)
    {
      LogMessage(message, args, "Fatal");  //$NON-NLS-1$
    }

    private void LogMessage(string message, object[] args, string category)
    {
      // One line per entry with space-separated fields: UTC ISO 8601 time, managed thread id,
      // level, logger name, then the message. For example, a time, "7", "Warn", "Sync" and "done"
      // join to a single line in that order.
      string entry = string.Join(" ", new[] {
          DateTimeUtility.ToIso8601(DateTime.UtcNow),
          InvariantConvert.ToInvariantString(Thread.CurrentThread.ManagedThreadId),
          category,
          m_loggerName,
          args == null || args.Length == 0 ? message : StringUtility.FormatInvariant(message, args)
        });

      // Trace output reaches whatever trace listeners are configured; with none attached the entry
      // is dropped.
      Trace.WriteLine(entry);
    }

    private readonly string m_loggerName;
  }
}
