using System;

namespace Sytato.Utility.Logging
{
  /// <summary>
  /// Hands out loggers to a component that may be given its own logging (the notes API and its repository take one in
  /// their settings).
  /// </summary>
  public class LoggingService
  {
    /// <summary>
    /// The service whose loggers are those of <see cref="LogManager"/>.
    /// </summary>
    public static LoggingService Default { get; } = new LoggingService();

    /// <summary>
    /// Gets the logger with the specified name.
    /// </summary>
    public virtual Logger GetLogger(string name) => LogManager.GetLogger(name);
  }
}
