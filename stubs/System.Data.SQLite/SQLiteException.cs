// Stand-in for System.Data.SQLite's SQLiteException: every error the stand-in's provider raises reaches
// callers as this type, with the SQLite result code.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
	/// <summary>
	/// An error reported by SQLite. <see cref="ExternalException.ErrorCode"/> holds the same result code.
	/// </summary>
	[Serializable]
	public sealed class SQLiteException : DbException
	{
		public SQLiteException(SQLiteErrorCode resultCode, string message)
			: base(message, (int) resultCode)
		{
			ResultCode = resultCode;
		}

		public SQLiteErrorCode ResultCode { get; }

		/// <summary>
		/// Runs a call into Mono's provider, turning its exceptions into <see cref="SQLiteException"/>
		/// (and reporting them to <see cref="SQLiteLog"/>).
		/// </summary>
		internal static T Wrap<T>(Func<T> fn)
		{
			try
			{
				return fn();
			}
			catch (SqliteException ex)
			{
				var code = (SQLiteErrorCode) (int) ex.ErrorCode;
				SQLiteLog.OnLog(code, ex.Message);
				throw new SQLiteException(code, ex.Message);
			}
		}

		internal static void Wrap(Action fn) => Wrap(() => { fn(); return 0; });
	}
}
