// Stand-in for System.Data.SQLite's SQLiteTransaction: a transaction of Mono's provider whose errors
// are reported as SQLiteException.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
	/// <summary>
	/// Internal here, unlike the library's public class, so callers reach it only as DbTransaction;
	/// Commit, Rollback and disposal report errors as SQLiteException.
	/// </summary>
	internal sealed class SQLiteTransaction : DbTransaction
	{
		public SQLiteTransaction(SQLiteConnection connection, SqliteTransaction inner)
		{
			m_connection = connection;
			Inner = inner;
		}

		public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
		protected override DbConnection DbConnection => m_connection;

		public override void Commit() => SQLiteException.Wrap(Inner.Commit);
		public override void Rollback() => SQLiteException.Wrap(Inner.Rollback);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				SQLiteException.Wrap(Inner.Dispose);
			base.Dispose(disposing);
		}

		internal SqliteTransaction Inner { get; }
		readonly SQLiteConnection m_connection;
	}
}
