/*
 * Abstract logging back end: the internal IsLevelEnabled and Write methods forward to protected
 * abstract Core methods that a subclass implements, with the Write overload lacking an exception
 * passing null. A subclass calls RaiseConfigurationUpdated to notify subscribers of
 * ConfigurationUpdated. Null is a shared back end that reports every level disabled and discards
 * all writes.
 */
using System;

namespace Sytato.Utility.Logging
{
    public abstract class LoggerImpl
    {
        protected LoggerImpl()
        {
        }

        internal event EventHandler ConfigurationUpdated;

        internal bool IsLevelEnabled(LogLevel level)
        {
            return IsLevelEnabledCore(level);
        }

        internal void Write(LogLevel level, string message, params object[] args)
        {
            WriteCore(level, null, message, args);
        }

        internal void Write(LogLevel level, Exception exception, string message, params object[] args)
        {
            WriteCore(level, exception, message, args);
        }

        /// <summary>
        /// Tells the loggers that use this back end that its configuration changed.
        /// </summary>
        protected void RaiseConfigurationUpdated()
        {
            // Copying the delegate to a local first keeps a handler removed between the null check
            // and the call from causing a null invocation.
            EventHandler handler = ConfigurationUpdated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected abstract bool IsLevelEnabledCore(LogLevel level);
        protected abstract void WriteCore(LogLevel level, Exception exception, string message, object[] args);

        internal static readonly LoggerImpl Null = new NullLoggerImpl();

        private class NullLoggerImpl : LoggerImpl
        {
            protected override bool IsLevelEnabledCore(LogLevel level)
            {
                return false;
            }

            protected override void WriteCore(LogLevel level, Exception exception, string message, object[] args)
            {
            }
        }
    }
}
