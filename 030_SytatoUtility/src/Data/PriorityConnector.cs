/*
 * Wraps another connector so that starting a transaction first enters a shared PriorityMonitor at
 * a fixed priority, and leaves it only when the returned transaction scope is disposed. Every
 * other member passes straight through to the wrapped connector, including OpenConnection, which
 * does not touch the monitor. The monitor and priority are fixed at construction; the wrapped
 * connector is owned by this object and disposed with it.
 */
using System;
using System.Data;
using Sytato.Utility.Threading;
namespace Sytato.Utility.Data
{
    public sealed class PriorityConnector : IConnector, IDisposable
    {
        /// <summary>
        /// Both the monitor and the wrapped connector must be non-null; the priority is stored as
        /// given and checked by nothing here.
        /// </summary>
        public PriorityConnector(PriorityMonitor priorityMonitor, int priority, IConnector connector)
        {
            if (priorityMonitor == null)
            {
                throw new ArgumentNullException("priorityMonitor");
            }
            if (connector == null)
            {
                throw new ArgumentNullException("connector");
            }
            m_priorityMonitor = priorityMonitor;
            m_priority = priority;
            m_baseConnector = connector;
        }
        public void Dispose()
        {
            // Only the wrapped connector is disposed; the monitor is shared and is left alone. The
            // field is passed by reference, which is why it is not readonly.
            DisposableUtility.Dispose(ref m_baseConnector);
        }
        public IDbConnection Connection
        {
            get
            {
                return m_baseConnector.Connection;
            }
        }
        public IDbTransaction Transaction
        {
            get
            {
                return m_baseConnector.Transaction;
            }
        }
        public Scope OpenConnection()
        {
            return m_baseConnector.OpenConnection();
        }
        public Scope BeginTransaction()
        {
            return DoBeginTransaction(null);
        }
        public Scope BeginTransaction(IsolationLevel isolationLevel)
        {
            return DoBeginTransaction(isolationLevel);
        }
        /// <summary>
        /// A null isolation level picks the parameterless base overload, so the base connector's
        /// own default applies rather than a value chosen here.
        /// </summary>
        private Scope DoBeginTransaction(IsolationLevel? isolationLevel)
        {
            // Enter comes before the base transaction starts, so a transaction only runs once the
            // monitor admits this priority. If the base BeginTransaction throws, no scope is
            // returned, so the monitor is released here before the exception goes on.
            m_priorityMonitor.Enter(m_priority);
            Scope baseScope;
            try
            {
                if (isolationLevel.HasValue == false)
                {
                    baseScope = m_baseConnector.BeginTransaction();
                }
                else
                {
                    baseScope = m_baseConnector.BeginTransaction(isolationLevel.Value);
                }
            }
            catch
            {
                m_priorityMonitor.Exit();
                throw;
            }
            // The returned scope undoes things in reverse order: the base transaction scope is
            // disposed first, then the monitor is exited, so the monitor stays held until the
            // transaction has fully ended. A caller that never disposes this scope keeps the
            // monitor entered.
            return Scope.Create(() =>
            {
                baseScope.Dispose();
                m_priorityMonitor.Exit();
            });
        }
        /// <summary>
        /// Commit goes straight to the base connector and does not exit the monitor; that happens
        /// only when the transaction scope is disposed.
        /// </summary>
        public void CommitTransaction()
        {
            m_baseConnector.CommitTransaction();
        }
        public int ExecuteNonQuery(string text, params object[] parameterNamesAndValues)
        {
            return m_baseConnector.ExecuteNonQuery(text, parameterNamesAndValues);
        }
        public IDataReader ExecuteReader(string text, params object[] parameterNamesAndValues)
        {
            return m_baseConnector.ExecuteReader(text, parameterNamesAndValues);
        }
        public T ExecuteScalar<T>(string text, params object[] parameterNamesAndValues)
        {
            return m_baseConnector.ExecuteScalar<T>(text, parameterNamesAndValues);
        }
        public IDbCommand CreateCommand(string text, params object[] parameterNamesAndValues)
        {
            return m_baseConnector.CreateCommand(text, parameterNamesAndValues);
        }
        private readonly PriorityMonitor m_priorityMonitor;
        private readonly int m_priority;
        private IConnector m_baseConnector;
    }
}
