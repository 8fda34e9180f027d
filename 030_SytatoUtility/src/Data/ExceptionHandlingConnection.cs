/*
 * Wraps an IDbConnection so that commands created from it report DbExceptions to a callback.
 * CreateCommand is the only member that adds behavior: it wraps each new command with the same
 * callback. Opening, closing, transactions and properties forward directly, so failures there are
 * not reported.
 */
using System;
using System.Data;

namespace Sytato.Utility.Data
{
    internal sealed class ExceptionHandlingConnection : IDbConnection
    {
        private readonly IDbConnection m_connection;
        /// <summary>
        /// Passed unchanged to every command this connection creates; the connection never invokes
        /// it itself.
        /// </summary>
        private readonly Action<System.Data.Common.DbException, string> m_onException;

        /// <summary>Creates a new instance of this class.</summary>
        /// <param name="connection">The source connection.</param>
        public ExceptionHandlingConnection(IDbConnection connection, Action<System.Data.Common.DbException, string> onException)
        {
            m_connection = connection;
            m_onException = onException;
        }

        /// <see cref="IDisposable.Dispose()" />
        public void Dispose()
        {
            // Only the inner connection is disposed; the wrapper holds nothing else.
            m_connection.Dispose();
        }

        /// <see cref="IDbConnection.BeginTransaction()" />
        public IDbTransaction BeginTransaction()
        {
            // Transactions come back unwrapped, so a failing Commit or Rollback on them is not
            // reported.
            return m_connection.BeginTransaction();
        }

        /// <see cref="IDbConnection.BeginTransaction(IsolationLevel)" />
        public IDbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return m_connection.BeginTransaction(isolationLevel);
        }

        /// <see cref="IDbConnection.Close" />
        public void Close()
        {
            m_connection.Close();
        }

        /// <see cref="IDbConnection.CreateCommand" />
        public IDbCommand CreateCommand()
        {
            // Because of this wrapping, commands built through the connector's Connection property
            // report failures just like those made by the connector's own CreateCommand.
            return new ExceptionHandlingCommand(m_connection.CreateCommand(), m_onException);
        }

        /// <see cref="IDbConnection.Open" />
        public void Open()
        {
            m_connection.Open();
        }

        /// <see cref="IDbConnection.ConnectionString" />
        public string ConnectionString
        {
            get
            {
                return m_connection.ConnectionString;
            }
            set
            {
                m_connection.ConnectionString = value;
            }
        }

        /// <see cref="IDbConnection.ChangeDatabase" />
        public void ChangeDatabase(string databaseName) => m_connection.ChangeDatabase(databaseName);

        /// <see cref="IDbConnection.ConnectionTimeout" />
        public int ConnectionTimeout => m_connection.ConnectionTimeout;

        /// <see cref="IDbConnection.Database" />
        public string Database => m_connection.Database;

        /// <see cref="IDbConnection.State" />
        public ConnectionState State
        {
            get
            {
                return m_connection.State;
            }
        }
    }
}
