using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Torbevex.Data
{
	/// <summary>
	/// Runs SQL on a database connection: parameters are name/value pairs (names without the '@'); each row is read
	/// into a scalar, an enum, a record class (columns set the properties of the same name) or a value tuple of these,
	/// whose items are separated by a column named <c>null</c> (an item whose columns are all NULL is null).
	/// </summary>
	/// <remarks>The NoCache forms are for SQL built on the fly; commands are not kept between calls, so both forms
	/// prepare a new command.</remarks>
	public abstract class DbConnector : IDisposable
	{
		/// <summary>
		/// Creates a connector for the connection.
		/// </summary>
		public static DbConnector Create(IDbConnection connection, DbConnectorSettings settings = null) =>
			new StandardDbConnector(connection, settings ?? new DbConnectorSettings());

		/// <summary>
		/// The connection (opened if needed).
		/// </summary>
		public abstract IDbConnection Connection { get; }

		/// <summary>
		/// The current transaction, if any.
		/// </summary>
		public abstract IDbTransaction Transaction { get; }

		/// <summary>
		/// Begins a transaction; disposing the result rolls it back unless it was committed.
		/// </summary>
		public abstract DbConnectorTransaction BeginTransaction();

		/// <summary>
		/// Commits the current transaction.
		/// </summary>
		public abstract void CommitTransaction();

		/// <summary>
		/// Rolls back the current transaction.
		/// </summary>
		public abstract void RollbackTransaction();

		/// <summary>
		/// Disposes the connector.
		/// </summary>
		public abstract void Dispose();

		/// <summary>
		/// Disposes the connector.
		/// </summary>
		public virtual ValueTask DisposeAsync()
		{
			Dispose();
			return default;
		}

		public int Execute(string sql, params (string Name, object Value)[] parameters) => ExecuteNoCache(sql, parameters);
		public int Execute(string sql, IEnumerable<(string Name, object Value)> parameters) => ExecuteNoCache(sql, parameters);
		public int ExecuteNoCache(string sql, params (string Name, object Value)[] parameters) => ExecuteNoCache(sql, (IEnumerable<(string, object)>) parameters);

		/// <summary>
		/// Executes the SQL, returning the number of rows affected.
		/// </summary>
		public int ExecuteNoCache(string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			using (var command = CreateCommand(sql, parameters))
				return command.ExecuteNonQuery();
		}

		public IReadOnlyList<T> Query<T>(string sql, params (string Name, object Value)[] parameters) => EnumerateNoCache<T>(sql, parameters).ToList();
		public IReadOnlyList<T> Query<T>(string sql, IEnumerable<(string Name, object Value)> parameters) => EnumerateNoCache<T>(sql, parameters).ToList();
		public IReadOnlyList<T> QueryNoCache<T>(string sql, params (string Name, object Value)[] parameters) => EnumerateNoCache<T>(sql, parameters).ToList();
		public IReadOnlyList<T> QueryNoCache<T>(string sql, IEnumerable<(string Name, object Value)> parameters) => EnumerateNoCache<T>(sql, parameters).ToList();

		public T QueryFirst<T>(string sql, params (string Name, object Value)[] parameters) => QueryFirstNoCache<T>(sql, parameters);
		public T QueryFirst<T>(string sql, IEnumerable<(string Name, object Value)> parameters) => QueryFirstNoCache<T>(sql, parameters);
		public T QueryFirstNoCache<T>(string sql, params (string Name, object Value)[] parameters) => QueryFirstNoCache<T>(sql, (IEnumerable<(string, object)>) parameters);

		/// <summary>
		/// Reads the first row; throws if there is none.
		/// </summary>
		public T QueryFirstNoCache<T>(string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			foreach (var value in EnumerateNoCache<T>(sql, parameters))
				return value;
			throw new InvalidOperationException("The query returned no rows.");
		}

		public T QueryFirstOrDefault<T>(string sql, params (string Name, object Value)[] parameters) => QueryFirstOrDefaultNoCache<T>(sql, parameters);
		public T QueryFirstOrDefault<T>(string sql, IEnumerable<(string Name, object Value)> parameters) => QueryFirstOrDefaultNoCache<T>(sql, parameters);
		public T QueryFirstOrDefaultNoCache<T>(string sql, params (string Name, object Value)[] parameters) => QueryFirstOrDefaultNoCache<T>(sql, (IEnumerable<(string, object)>) parameters);

		/// <summary>
		/// Reads the first row, or returns the default if there is none.
		/// </summary>
		public T QueryFirstOrDefaultNoCache<T>(string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			foreach (var value in EnumerateNoCache<T>(sql, parameters))
				return value;
			return default;
		}

		public IEnumerable<T> Enumerate<T>(string sql, params (string Name, object Value)[] parameters) => EnumerateNoCache<T>(sql, parameters);
		public IEnumerable<T> Enumerate<T>(string sql, IEnumerable<(string Name, object Value)> parameters) => EnumerateNoCache<T>(sql, parameters);
		public IEnumerable<T> EnumerateNoCache<T>(string sql, params (string Name, object Value)[] parameters) => EnumerateNoCache<T>(sql, (IEnumerable<(string, object)>) parameters);

		/// <summary>
		/// Reads the rows lazily, one value per row.
		/// </summary>
		public IEnumerable<T> EnumerateNoCache<T>(string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			using (var command = CreateCommand(sql, parameters))
			using (var reader = command.ExecuteReader())
			{
				DbRecordReader recordReader = null;
				while (reader.Read())
				{
					recordReader = recordReader ?? new DbRecordReader(reader);
					yield return (T) recordReader.Read(typeof(T));
				}
			}
		}

		private IDbCommand CreateCommand(string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			var command = Connection.CreateCommand();
			command.CommandText = sql;
			command.Transaction = Transaction;
			foreach (var (name, value) in parameters ?? Enumerable.Empty<(string, object)>())
			{
				var parameter = command.CreateParameter();
				parameter.ParameterName = name.StartsWith("@", StringComparison.Ordinal) ? name : "@" + name;
				parameter.Value = value is null ? DBNull.Value : value is Enum ? Convert.ToInt64(value) : value;
				command.Parameters.Add(parameter);
			}
			return command;
		}

		private sealed class StandardDbConnector : DbConnector
		{
			public StandardDbConnector(IDbConnection connection, DbConnectorSettings settings)
			{
				m_connection = connection;
				m_settings = settings;
				m_transaction = settings.CurrentTransaction;
			}

			public override IDbConnection Connection
			{
				get
				{
					if (m_settings.AutoOpen && m_connection.State == ConnectionState.Closed)
						m_connection.Open();
					return m_connection;
				}
			}

			public override IDbTransaction Transaction => m_transaction;

			public override DbConnectorTransaction BeginTransaction()
			{
				if (m_transaction != null)
					throw new InvalidOperationException("A transaction is already running.");
				var transaction = m_transaction = Connection.BeginTransaction();
				return new DbConnectorTransaction(CommitTransaction, () =>
				{
					if (m_transaction == transaction)
						RollbackTransaction();
				});
			}

			public override void CommitTransaction()
			{
				var transaction = m_transaction ?? throw new InvalidOperationException("No transaction is running.");
				m_transaction = null;
				transaction.Commit();
				transaction.Dispose();
			}

			public override void RollbackTransaction()
			{
				var transaction = m_transaction ?? throw new InvalidOperationException("No transaction is running.");
				m_transaction = null;
				transaction.Rollback();
				transaction.Dispose();
			}

			public override void Dispose()
			{
				if (m_transaction != null && m_transaction != m_settings.CurrentTransaction)
					RollbackTransaction();
				if (!m_settings.NoDispose)
					m_connection.Dispose();
			}

			private readonly IDbConnection m_connection;
			private readonly DbConnectorSettings m_settings;
			private IDbTransaction m_transaction;
		}
	}

	/// <summary>
	/// A transaction begun by <see cref="DbConnector.BeginTransaction"/>: disposing it rolls it back unless it was committed.
	/// </summary>
	public sealed class DbConnectorTransaction : IDisposable
	{
		internal DbConnectorTransaction(Action commit, Action dispose)
		{
			m_commit = commit;
			m_dispose = dispose;
		}

		/// <summary>
		/// Commits the transaction.
		/// </summary>
		public void CommitTransaction() => m_commit();

		/// <summary>
		/// Rolls the transaction back if it was not committed.
		/// </summary>
		public void Dispose() => m_dispose();

		private readonly Action m_commit;
		private readonly Action m_dispose;
	}
}
