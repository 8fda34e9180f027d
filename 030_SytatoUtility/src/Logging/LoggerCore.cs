using System;

namespace Sytato.Utility.Logging
{
  /// <summary>
  /// Base for logger back ends that handle each level in its own method, such as
  /// <see cref="TraceLoggerCore"/>; <see cref="LogManager.Initialize"/> installs them.
  /// </summary>
  public abstract class LoggerCore : LoggerImpl
  {
    protected abstract bool IsDebugEnabledCore { get; }
    protected abstract bool IsInfoEnabledCore { get; }
    protected abstract bool IsWarnEnabledCore { get; }
    protected abstract bool IsErrorEnabledCore { get; }
    protected abstract bool IsFatalEnabledCore { get; }

    /// <summary>
    /// Writes a message at the Debug level.
    /// </summary>
    /// <param name="message">A message.</param>
    /// <param name="args">Message formatting arguments. Can be <see langword="null"/>, in which case the message will not be formatted.</param>
    protected abstract void DebugCore(string message, object[] args);
    protected abstract void InfoCore(string message, object[] args);
    protected abstract void WarnCore(string message, object[] args);
    protected abstract void ErrorCore(string message, object[] args);
    protected abstract void FatalCore(string message, object[] args);

    protected sealed override bool IsLevelEnabledCore(LogLevel level)
    {
      switch (level)
      {
      case LogLevel.Debug:
        return IsDebugEnabledCore;
      case LogLevel.Info:
        return IsInfoEnabledCore;
      case LogLevel.Warn:
        return IsWarnEnabledCore;
      case LogLevel.Error:
        return IsErrorEnabledCore;
      default:
        return IsFatalEnabledCore;
      }
    }

    protected sealed override void WriteCore(LogLevel level, Exception exception, string message, object[] args)
    {
      if (exception != null)
      {
        // The level methods take no exception, so it is appended to the formatted message.
        if (args != null && args.Length != 0)
          message = StringUtility.FormatInvariant(message, args);
        message = message + Environment.NewLine + exception;
        args = null;
      }

      switch (level)
      {
      case LogLevel.Debug:
        DebugCore(message, args);
        break;
      case LogLevel.Info:
        InfoCore(message, args);
        break;
      case LogLevel.Warn:
        WarnCore(message, args);
        break;
      case LogLevel.Error:
        ErrorCore(message, args);
        break;
      default:
        FatalCore(message, args);
        break;
      }
    }
  }
}
