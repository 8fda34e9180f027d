using System;
using System.Data;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// A session on one database connection: opening it, transactions, and commands built from SQL text and
    /// parameter name-value pairs.
    /// </summary>
    public interface IConnector : IDisposable
    {
        /// <summary>
        /// The connection the session runs on.
        /// </summary>
        IDbConnection Connection { get; }

        /// <summary>
        /// The transaction in progress, or null.
        /// </summary>
        IDbTransaction Transaction { get; }

        /// <summary>
        /// Opens the connection if it is not open.
        /// </summary>
        Scope OpenConnection();

        /// <summary>
        /// Begins a transaction; disposing the scope rolls it back unless <see cref="CommitTransaction"/> was called.
        /// </summary>
        Scope BeginTransaction();

        /// <summary>
        /// Begins a transaction with the specified isolation level.
        /// </summary>
        Scope BeginTransaction(IsolationLevel isolationLevel);

        /// <summary>
        /// Commits the transaction in progress.
        /// </summary>
        void CommitTransaction();

        int ExecuteNonQuery(string text, params object[] parameterNamesAndValues);

        IDataReader ExecuteReader(string text, params object[] parameterNamesAndValues);

        T ExecuteScalar<T>(string text, params object[] parameterNamesAndValues);

        /// <summary>
        /// Creates a command on the connection, in the transaction in progress.
        /// </summary>
        IDbCommand CreateCommand(string text, params object[] parameterNamesAndValues);
    }
}
