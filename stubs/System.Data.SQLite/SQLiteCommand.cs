// Stand-in for System.Data.SQLite's SQLiteCommand: a command of Mono's provider whose errors are
// reported as SQLiteException.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
	/// <summary>
	/// Forwards each member to a Mono SqliteCommand; Prepare, ExecuteNonQuery, ExecuteScalar and
	/// ExecuteReader turn a SqliteException into SQLiteException and report it to SQLiteLog.
	/// </summary>
	public sealed class SQLiteCommand : DbCommand
	{
		public SQLiteCommand(string commandText, SQLiteConnection connection)
		{
			m_inner = connection != null ? connection.Inner.CreateCommand() : new SqliteCommand();
			m_connection = connection;
			if (commandText != null)
				m_inner.CommandText = commandText;
		}

		public override string CommandText { get => m_inner.CommandText; set => m_inner.CommandText = value; }
		public override int CommandTimeout { get => m_inner.CommandTimeout; set => m_inner.CommandTimeout = value; }
		public override CommandType CommandType { get => m_inner.CommandType; set => m_inner.CommandType = value; }
		public override bool DesignTimeVisible { get => m_inner.DesignTimeVisible; set => m_inner.DesignTimeVisible = value; }
		public override UpdateRowSource UpdatedRowSource { get => m_inner.UpdatedRowSource; set => m_inner.UpdatedRowSource = value; }

		protected override DbConnection DbConnection
		{
			get => m_connection;
			set
			{
				m_connection = (SQLiteConnection) value;
				m_inner.Connection = m_connection?.Inner;
			}
		}

		/// <summary>
		/// Parameters and new parameters are Mono's SqliteParameterCollection and SqliteParameter
		/// objects here, whereas the library's command uses its own SQLiteParameterCollection and
		/// SQLiteParameter.
		/// </summary>
		protected override DbParameterCollection DbParameterCollection => m_inner.Parameters;

		protected override DbTransaction DbTransaction
		{
			get => m_transaction;
			set
			{
				m_transaction = (SQLiteTransaction) value;
				m_inner.Transaction = m_transaction?.Inner;
			}
		}

		public override void Cancel() => m_inner.Cancel();
		public override void Prepare() => SQLiteException.Wrap(m_inner.Prepare);
		protected override DbParameter CreateDbParameter() => m_inner.CreateParameter();

		public override int ExecuteNonQuery() => SQLiteException.Wrap(m_inner.ExecuteNonQuery);
		public override object ExecuteScalar() => SQLiteException.Wrap(m_inner.ExecuteScalar);

		public new SQLiteDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);
		public new SQLiteDataReader ExecuteReader(CommandBehavior behavior)
			=> new SQLiteDataReader(SQLiteException.Wrap(() => m_inner.ExecuteReader(behavior)));
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_inner.Dispose();
			base.Dispose(disposing);
		}

		readonly SqliteCommand m_inner;
		SQLiteConnection m_connection;
		SQLiteTransaction m_transaction;
	}
}
