/*
 * Answers the logging base's level checks by comparing the configured Level, and sends each
 * level's message, formatted with the invariant culture when arguments are given, to the
 * subclass's single Write.
 */
using System;
using System.Globalization;
using Sytato.Utility.Logging;

namespace Lorvinix.Mobile
{
	/// <summary>
	/// A logger back end that writes every message at or above its level through one method.
	/// </summary>
	public abstract class SimpleLoggerCore : LoggerCore
	{
		/// <summary>
		/// The checks compare by declaration order, Trace lowest: with Level Warn, Debug and Info
		/// are off while Warn, Error and Fatal are on.
		/// </summary>
		public enum LogLevel
		{
			Trace,
			Debug,
			Info,
			Warn,
			Error,
			Fatal,
		}

		protected SimpleLoggerCore(string loggerName, LogLevel level)
		{
			LoggerName = loggerName;
			Level = level;
		}

		public string LoggerName { get; }

		public LogLevel Level { get; }

		protected abstract void Write(LogLevel level, string message);

		protected override bool IsDebugEnabledCore => Level <= LogLevel.Debug;
		protected override bool IsInfoEnabledCore => Level <= LogLevel.Info;
		protected override bool IsWarnEnabledCore => Level <= LogLevel.Warn;
		protected override bool IsErrorEnabledCore => Level <= LogLevel.Error;
		protected override bool IsFatalEnabledCore => Level <= LogLevel.Fatal;

		protected override void DebugCore(string message, object[] args) => WriteFormatted(LogLevel.Debug, message, args);
		protected override void InfoCore(string message, object[] args) => WriteFormatted(LogLevel.Info, message, args);
		protected override void WarnCore(string message, object[] args) => WriteFormatted(LogLevel.Warn, message, args);
		protected override void ErrorCore(string message, object[] args) => WriteFormatted(LogLevel.Error, message, args);
		protected override void FatalCore(string message, object[] args) => WriteFormatted(LogLevel.Fatal, message, args);

		private void WriteFormatted(LogLevel level, string message, object[] args)
		{
			// Null args leaves the message as it is, braces included; otherwise placeholders such
			// as {0} are filled, and a double 1.5 prints as 1.5 in any culture.
			Write(level, args == null ? message : string.Format(CultureInfo.InvariantCulture, message, args));
		}
	}
}
