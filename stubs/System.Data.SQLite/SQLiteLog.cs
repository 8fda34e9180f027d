// Stand-in for System.Data.SQLite's SQLiteLog: raises Log for every SQLite error the stand-in reports.
namespace System.Data.SQLite
{
	public delegate void SQLiteLogEventHandler(object sender, LogEventArgs e);

	/// <summary>
	/// The code and message of one logged SQLite error.
	/// </summary>
	public sealed class LogEventArgs : EventArgs
	{
		internal LogEventArgs(SQLiteErrorCode errorCode, string message)
		{
			ErrorCode = errorCode;
			Message = message;
		}

		public SQLiteErrorCode ErrorCode { get; }
		public string Message { get; }
	}

	public static class SQLiteLog
	{
		public static event SQLiteLogEventHandler Log;

		internal static void OnLog(SQLiteErrorCode errorCode, string message)
		{
			Log?.Invoke(null, new LogEventArgs(errorCode, message));
		}
	}
}
