/*
 * Decorates an IConnector so that DbExceptions raised by its operations are passed to a callback
 * and then rethrown unchanged. Direct calls are guarded by exception filters. Commands, data
 * readers and the exposed connection are returned inside wrappers that share the same callback, so
 * failures that happen later, during execution or reading, are reported too. The callback receives
 * the SQL text where there is one, and otherwise the name of the failing method.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Sytato.Utility.Data
{
    public sealed class ExceptionHandlingConnector : IConnector
    {
        private readonly IConnector m_connector;
        private readonly Action<DbException, string> m_onException;
        /// <summary>
        /// Built once in the constructor from the inner connector's Connection at that time; the
        /// Connection property always returns this same wrapper.
        /// </summary>
        private readonly ExceptionHandlingConnection m_connection;

        /// <summary>Creates a new instance of this class.</summary>
        /// <param name="connector">The source connector.</param>
        public ExceptionHandlingConnector(IConnector connector, Action<DbException, string> onException)
        {
            // A null connector or callback is rejected at construction, before
            // connector.Connection is read below.
            this.m_connector = connector ?? throw new ArgumentNullException(nameof(connector));
            this.m_onException = onException ?? throw new ArgumentNullException(nameof(onException));
            this.m_connection = new ExceptionHandlingConnection(connector.Connection, m_onException);
        }

        /// <see cref="IConnector.Connection" />
        public IDbConnection Connection { get => m_connection; }

        /// <see cref="IConnector.Transaction" />
        public IDbTransaction Transaction { get => m_connector.Transaction; }

        /// <see cref="IConnector.OpenConnection" />
        public Scope OpenConnection()
        {
            try
            {
                return m_connector.OpenConnection();
            }
            catch (DbException ex) when (HandleException(ex, nameof(OpenConnection))) { throw; }
        }

        /// <see cref="IConnector.BeginTransaction()"/>
        public Scope BeginTransaction()
        {
            try
            {
                return m_connector.BeginTransaction();
            }
            catch (DbException ex) when (HandleException(ex, nameof(BeginTransaction))) { throw; }
        }

        /// <see cref="IConnector.BeginTransaction(IsolationLevel)"/>
        public Scope BeginTransaction(IsolationLevel isolationLevel)
        {
            try
            {
                return m_connector.BeginTransaction(isolationLevel);
            }
            catch (DbException ex) when (HandleException(ex, nameof(BeginTransaction))) { throw; }
        }

        /// <see cref="IConnector.CreateCommand(string, object[])"/>
        public IDbCommand CreateCommand(string text, params object[] parameterNamesAndValues)
        {
            // Creating the command is not guarded; only its later execution goes through the
            // wrapper. Parameters are passed through untouched.
            return new ExceptionHandlingCommand(m_connector.CreateCommand(text, parameterNamesAndValues), m_onException);
        }

        /// <see cref="IConnector.CommitTransaction()"/>
        public void CommitTransaction()
        {
            try
            {
                m_connector.CommitTransaction();
            }
            catch (DbException ex) when (HandleException(ex, nameof(CommitTransaction))) { throw; }
        }

        /// <see cref="IConnector.ExecuteNonQuery(string, object[])"/>
        public int ExecuteNonQuery(string text, params object[] parameterNamesAndValues)
        {
            try
            {
                return m_connector.ExecuteNonQuery(text, parameterNamesAndValues);
            }
            catch (DbException ex) when (HandleException(ex, text)) { throw; }
        }

        /// <see cref="IConnector.ExecuteReader(string, object[])"/>
        public IDataReader ExecuteReader(string text, params object[] parameterNamesAndValues)
        {
            try
            {
                // Two layers cover this call: the filter reports failures during execution, and
                // the returned reader reports failures while reading, both with the same text.
                return new ExceptionHandlingDataReader(m_connector.ExecuteReader(text, parameterNamesAndValues), text, m_onException);
            }
            catch (DbException ex) when (HandleException(ex, text)) { throw; }
        }

        /// <see cref="IConnector.ExecuteScalar{T}(string, object[])"/>
        public T ExecuteScalar<T>(string text, params object[] parameterNamesAndValues)
        {
            try
            {
                return m_connector.ExecuteScalar<T>(text, parameterNamesAndValues);
            }
            catch (DbException ex) when (HandleException(ex, text)) { throw; }
        }

        /// <see cref="IDisposable.Dispose()" />
        public void Dispose()
        {
            m_connector.Dispose();
        }

        /// <summary>
        /// Returns false so the filter never catches, and the exception continues upward with its
        /// original stack trace.
        /// </summary>
        private bool HandleException(DbException ex, string query)
        {
            this.m_onException(ex, query);

            return false;
        }
    }
}
