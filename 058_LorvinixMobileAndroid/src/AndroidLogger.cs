using Android.Util;

namespace Lorvinix.Mobile.Android
{
	/// <summary>
	/// Writes the app's log to the Android log, tagged with the logger's name.
	/// </summary>
	public sealed class AndroidLogger : SimpleLoggerCore
	{
		public AndroidLogger(string loggerName, LogLevel level)
			: base(loggerName, level)
		{
		}

		protected override void Write(LogLevel level, string message)
		{
			switch (level)
			{
			case LogLevel.Trace:
			case LogLevel.Debug:
				Log.Debug(LoggerName, message);
				break;
			case LogLevel.Info:
				Log.Info(LoggerName, message);
				break;
			case LogLevel.Warn:
				Log.Warn(LoggerName, message);
				break;
			default:
				Log.Error(LoggerName, message);
				break;
			}
		}
	}
}
