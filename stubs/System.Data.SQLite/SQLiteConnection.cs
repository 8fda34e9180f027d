// Stand-in for System.Data.SQLite's SQLiteConnection: a connection over Mono's SqliteConnection, which
// honours the keys the tree uses (Data Source, Version, Journal Mode, Synchronous, Page Size,
// Default Timeout, FailIfMissing, Read Only). Encrypted databases (Password) are refused.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
	public sealed class SQLiteConnection : DbConnection
	{
		public SQLiteConnection()
			: this(null)
		{
		}

		public SQLiteConnection(string connectionString)
		{
			Inner = new SqliteConnection();
			if (connectionString != null)
				ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get => Inner.ConnectionString;
			set => Inner.ConnectionString = value;
		}

		public override string Database => Inner.Database;
		public override string DataSource => Inner.DataSource;
		public override string ServerVersion => Inner.ServerVersion;
		public override ConnectionState State => Inner.State;

		public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

		public override void Close() => Inner.Close();

		public override void Open()
		{
			var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
			if (builder.TryGetValue("Password", out object password) && !string.IsNullOrEmpty(password as string))
				throw new SQLiteException(SQLiteErrorCode.Error, "Encrypted databases (Password) are not supported by this SQLite provider.");
			// An empty password means a plain database; Mono's provider refuses the empty key, so it is left out.
			if (System.Text.RegularExpressions.Regex.IsMatch(ConnectionString, @"(^|;)\s*Password\s*=\s*(;|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				Inner.ConnectionString = builder.ConnectionString;
			SQLiteException.Wrap(Inner.Open);
		}

		public new SQLiteCommand CreateCommand() => new SQLiteCommand(null, this);

		protected override DbCommand CreateDbCommand() => CreateCommand();

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
			=> new SQLiteTransaction(this, SQLiteException.Wrap(() => Inner.BeginTransaction(isolationLevel)));

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}

		internal SqliteConnection Inner { get; }
	}
}
