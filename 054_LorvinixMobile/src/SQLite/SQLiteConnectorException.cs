using System;

namespace Lorvinix.Mobile.SQLite
{
	/// <summary>
	/// An SQLite call that failed: SQLite's message and its result code.
	/// </summary>
	public sealed class SQLiteConnectorException : Exception
	{
		public SQLiteConnectorException(string message, int resultCode)
			: base(message)
		{
			ResultCode = resultCode;
		}

		public int ResultCode { get; }
	}
}
