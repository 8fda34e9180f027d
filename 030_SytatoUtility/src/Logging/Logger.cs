using System;

namespace Sytato.Utility.Logging
{
  /// <summary>
  /// Writes log messages through the back end that <see cref="LogManager"/> holds.
  /// </summary>
  public sealed class Logger
  {
    /// <summary>
    /// Creates a logger with the given name.
    /// </summary>
    public Logger(string name)
    {
      if (name == null)
        throw new ArgumentNullException("name");
      m_name = name;
      m_nGeneration = -1;
    }

    /// <summary>
    /// Creates a logger named after the type.
    /// </summary>
    public Logger(Type type)
      : this(type.Name)
    {
    }

    /// <summary>
    /// The name of the logger.
    /// </summary>
    public string Name
    {
      get { return m_name; }
    }

    /// <summary>
    /// Raised when the configuration of the back end changes, or another back end is installed.
    /// </summary>
    public event EventHandler LoggerReconfigured;

    public bool IsDebugEnabled
    {
      get { return IsEnabled(LogLevel.Debug); }
    }

    public bool IsInfoEnabled
    {
      get { return IsEnabled(LogLevel.Info); }
    }

    public bool IsWarnEnabled
    {
      get { return IsEnabled(LogLevel.Warn); }
    }

    public bool IsErrorEnabled
    {
      get { return IsEnabled(LogLevel.Error); }
    }

    public bool IsFatalEnabled
    {
      get { return IsEnabled(LogLevel.Fatal); }
    }

    /// <summary>
    /// True if messages at the level are written.
    /// </summary>
    public bool IsEnabled(LogLevel level)
    {
      return GetImpl().IsLevelEnabled(level);
    }

    /// <summary>
    /// Writes a message at the level, formatted with the arguments in the invariant culture.
    /// </summary>
    public void Write(LogLevel level, string format, params object[] args)
    {
      WriteCore(level, null, format, args);
    }

    /// <summary>
    /// Writes a trace (the most detailed debug) message.
    /// </summary>
    public void Trace(string message)
    {
      WriteCore(LogLevel.Debug, null, message, null);
    }

    /// <summary>
    /// Writes a trace (the most detailed debug) message, formatted with the arguments in the invariant culture.
    /// </summary>
    public void Trace(string format, params object[] args)
    {
      WriteCore(LogLevel.Debug, null, format, args);
    }

    /// <summary>
    /// Writes a trace (the most detailed debug) message with an exception.
    /// </summary>
    public void Trace(Exception exception, string format, params object[] args)
    {
      WriteCore(LogLevel.Debug, exception, format, args);
    }

    /// <summary>
    /// Writes a debug message.
    /// </summary>
    public void Debug(string message)
    {
      WriteCore(LogLevel.Debug, null, message, null);
    }

    /// <summary>
    /// Writes a debug message, formatted with the arguments in the invariant culture.
    /// </summary>
    public void Debug(string format, params object[] args)
    {
      WriteCore(LogLevel.Debug, null, format, args);
    }

    /// <summary>
    /// Writes a debug message with an exception.
    /// </summary>
    public void Debug(Exception exception, string format, params object[] args)
    {
      WriteCore(LogLevel.Debug, exception, format, args);
    }

    /// <summary>
    /// Writes a info message.
    /// </summary>
    public void Info(string message)
    {
      WriteCore(LogLevel.Info, null, message, null);
    }

    /// <summary>
    /// Writes a info message, formatted with the arguments in the invariant culture.
    /// </summary>
    public void Info(string format, params object[] args)
    {
      WriteCore(LogLevel.Info, null, format, args);
    }

    /// <summary>
    /// Writes a info message with an exception.
    /// </summary>
    public void Info(Exception exception, string format, params object[] args)
    {
      WriteCore(LogLevel.Info, exception, format, args);
    }

    /// <summary>
    /// Writes a warning message.
    /// </summary>
    public void Warn(string message)
    {
      WriteCore(LogLevel.Warn, null, message, null);
    }

    /// <summary>
    /// Writes a warning message, formatted with the arguments in the invariant culture.
    /// </summary>
    public void Warn(string format, params object[] args)
    {
      WriteCore(LogLevel.Warn, null, format, args);
    }

    /// <summary>
    /// Writes a warning message with an exception.
    /// </summary>
    public void Warn(Exception exception, string format, params object[] args)
    {
      WriteCore(LogLevel.Warn, exception, format, args);
    }

    /// <summary>
    /// Writes a error message.
    /// </summary>
    public void Error(string message)
    {
      WriteCore(LogLevel.Error, null, message, null);
    }

    /// <summary>
    /// Writes a error message, formatted with the arguments in the invariant culture.
    /// </summary>
    public void Error(string format, params object[] args)
    {
      WriteCore(LogLevel.Error, null, format, args);
    }

    /// <summary>
    /// Writes a error message with an exception.
    /// </summary>
    public void Error(Exception exception, string format, params object[] args)
    {
      WriteCore(LogLevel.Error, exception, format, args);
    }

    /// <summary>
    /// Writes a fatal message.
    /// </summary>
    public void Fatal(string message)
    {
      WriteCore(LogLevel.Fatal, null, message, null);
    }

    /// <summary>
    /// Writes a fatal message, formatted with the arguments in the invariant culture.
    /// </summary>
    public void Fatal(string format, params object[] args)
    {
      WriteCore(LogLevel.Fatal, null, format, args);
    }

    /// <summary>
    /// Writes a fatal message with an exception.
    /// </summary>
    public void Fatal(Exception exception, string format, params object[] args)
    {
      WriteCore(LogLevel.Fatal, exception, format, args);
    }

    /// <summary>
    /// Returns a scope that, when disposed, writes the message with the time elapsed at the Info level.
    /// </summary>
    public Scope TimedInfo(string format, params object[] args)
    {
      return LogUtility.TimedInfo(this, format, args);
    }

    /// <summary>
    /// Returns a scope that, when disposed, writes the message with the time elapsed at the Debug level.
    /// </summary>
    public Scope TimedDebug(string format, params object[] args)
    {
      return LogUtility.TimedDebug(this, format, args);
    }

    private void WriteCore(LogLevel level, Exception exception, string format, object[] args)
    {
      LoggerImpl impl = GetImpl();
      if (impl.IsLevelEnabled(level))
        impl.Write(level, exception, format, args);
    }

    private LoggerImpl GetImpl()
    {
      // A back end installed by LogManager.Initialize after this logger was created replaces the
      // one it has.
      int nGeneration = LogManager.Generation;
      LoggerImpl impl = m_impl;
      if (impl != null && m_nGeneration == nGeneration)
        return impl;

      lock (m_lock)
      {
        if (m_impl == null || m_nGeneration != nGeneration)
        {
          if (m_impl != null)
            m_impl.ConfigurationUpdated -= OnConfigurationUpdated;
          bool bReplaced = m_impl != null;
          m_impl = LogManager.CreateLoggerImpl(m_name);
          m_nGeneration = nGeneration;
          m_impl.ConfigurationUpdated += OnConfigurationUpdated;
          if (bReplaced)
            OnConfigurationUpdated(this, EventArgs.Empty);
        }
        return m_impl;
      }
    }

    private void OnConfigurationUpdated(object sender, EventArgs e)
    {
      LoggerReconfigured.Raise(this);
    }

    readonly string m_name;
    readonly object m_lock = new object();
    volatile LoggerImpl m_impl;
    volatile int m_nGeneration;
  }
}
