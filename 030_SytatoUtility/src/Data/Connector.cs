using System;
using System.Data;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// The default <see cref="IConnector"/> over one <see cref="IDbConnection"/>, which it owns.
    /// </summary>
    /// <remarks>
    /// Commands and transactions open the connection when it is not open; once opened, it stays open until the
    /// connector is disposed, so a pooled connector keeps it.
    /// Transactions nest: only the outermost one begins, commits or rolls back the database transaction.
    /// </remarks>
    public sealed class Connector : IConnector
    {
        public Connector(IDbConnection connection)
        {
            m_connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        /// <see cref="IConnector.Connection" />
        public IDbConnection Connection => m_connection;

        /// <see cref="IConnector.Transaction" />
        public IDbTransaction Transaction => m_transaction;

        /// <see cref="IConnector.OpenConnection" />
        public Scope OpenConnection()
        {
            if (m_connection.State != ConnectionState.Open)
                m_connection.Open();
            return Scope.Empty;
        }

        /// <see cref="IConnector.BeginTransaction()" />
        public Scope BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.Unspecified);
        }

        /// <see cref="IConnector.BeginTransaction(IsolationLevel)" />
        public Scope BeginTransaction(IsolationLevel isolationLevel)
        {
            if (m_transactionDepth == 0)
            {
                OpenConnection();
                m_transaction = m_connection.BeginTransaction(isolationLevel);
            }
            m_transactionDepth++;

            return Scope.Create(() =>
            {
                if (--m_transactionDepth == 0)
                    EndTransaction();
            });
        }

        /// <see cref="IConnector.CommitTransaction" />
        public void CommitTransaction()
        {
            if (m_transactionDepth == 0)
                throw new InvalidOperationException("There is no transaction to commit.");

            // a nested transaction commits with the outermost one
            if (m_transactionDepth == 1 && m_transaction != null)
            {
                m_transaction.Commit();
                EndTransaction();
            }
        }

        /// <see cref="IConnector.ExecuteNonQuery" />
        public int ExecuteNonQuery(string text, params object[] parameterNamesAndValues)
        {
            using (IDbCommand command = CreateCommand(text, parameterNamesAndValues))
                return command.ExecuteNonQuery();
        }

        /// <see cref="IConnector.ExecuteReader" />
        public IDataReader ExecuteReader(string text, params object[] parameterNamesAndValues)
        {
            using (IDbCommand command = CreateCommand(text, parameterNamesAndValues))
                return command.ExecuteReader();
        }

        /// <see cref="IConnector.ExecuteScalar" />
        public T ExecuteScalar<T>(string text, params object[] parameterNamesAndValues)
        {
            using (IDbCommand command = CreateCommand(text, parameterNamesAndValues))
                return DataReaderUtility.CastValue<T>(command.ExecuteScalar());
        }

        /// <see cref="IConnector.CreateCommand" />
        public IDbCommand CreateCommand(string text, params object[] parameterNamesAndValues)
        {
            OpenConnection();
            return ConnectionUtility.CreateCommand(m_connection, m_transaction, text, parameterNamesAndValues);
        }

        /// <summary>
        /// Rolls back a transaction in progress and disposes the connection.
        /// </summary>
        public void Dispose()
        {
            EndTransaction();
            m_connection.Dispose();
        }

        private void EndTransaction()
        {
            // disposing a transaction that was not committed rolls it back
            DisposableUtility.Dispose(ref m_transaction);
        }

        readonly IDbConnection m_connection;
        IDbTransaction m_transaction;
        int m_transactionDepth;
    }
}
