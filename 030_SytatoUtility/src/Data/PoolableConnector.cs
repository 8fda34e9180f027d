using System;
using System.Data;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// A connector lent out by an <see cref="ObjectPool{T}"/>: disposing it returns it to the pool, which
    /// disposes the wrapped connector through <see cref="DisposeConnector"/>.
    /// </summary>
    public sealed class PoolableConnector : IConnector
    {
        public PoolableConnector(IDbConnection connection, ObjectPool<IConnector> pool)
            : this(new Connector(connection), pool)
        {
        }

        public PoolableConnector(IConnector connector, ObjectPool<IConnector> pool)
        {
            m_connector = connector ?? throw new ArgumentNullException(nameof(connector));
            m_pool = pool ?? throw new ArgumentNullException(nameof(pool));
        }

        public IDbConnection Connection => m_connector.Connection;
        public IDbTransaction Transaction => m_connector.Transaction;
        public Scope OpenConnection() => m_connector.OpenConnection();
        public Scope BeginTransaction() => m_connector.BeginTransaction();
        public Scope BeginTransaction(IsolationLevel isolationLevel) => m_connector.BeginTransaction(isolationLevel);
        public void CommitTransaction() => m_connector.CommitTransaction();
        public int ExecuteNonQuery(string text, params object[] parameterNamesAndValues) => m_connector.ExecuteNonQuery(text, parameterNamesAndValues);
        public IDataReader ExecuteReader(string text, params object[] parameterNamesAndValues) => m_connector.ExecuteReader(text, parameterNamesAndValues);
        public T ExecuteScalar<T>(string text, params object[] parameterNamesAndValues) => m_connector.ExecuteScalar<T>(text, parameterNamesAndValues);
        public IDbCommand CreateCommand(string text, params object[] parameterNamesAndValues) => m_connector.CreateCommand(text, parameterNamesAndValues);

        /// <summary>
        /// Returns the connector to its pool.
        /// </summary>
        public void Dispose()
        {
            m_pool.ReturnObject(this);
        }

        /// <summary>
        /// Disposes the wrapped connector; called by the pool when it destroys this one.
        /// </summary>
        public void DisposeConnector()
        {
            m_connector.Dispose();
        }

        readonly IConnector m_connector;
        readonly ObjectPool<IConnector> m_pool;
    }
}
