using System;
using System.Threading;
using System.Windows.Threading;

using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Wraps an IConnectorProvider so that Connector(s) produced by it will block the foreground thread
    /// if any background Connector(s) are currently connected. To avoid deadlock, this provider should
    /// always be called from the foreground thread. 
    /// 
    /// Use this like other IConnectorProvider(s) using the 
    /// ConnectorProviders or Connection classes.
    /// </summary>
    public sealed class DispatcherPriorityConnectorProvider : IConnectorProvider
    {
        readonly PriorityMonitor m_priorityMonitor;

        IConnectorProvider m_connectorProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherPriorityConnectorProvider"/> class.
        /// </summary>
        /// <param name="connectorProvider">The connector provider.</param>
        /// <exception cref="System.ArgumentNullException">connectorProvider</exception>
        public DispatcherPriorityConnectorProvider(IConnectorProvider connectorProvider)
        {
            // The field is assigned before the null check; the constructor throws anyway, so no
            // instance is left with a null provider.
            m_connectorProvider = connectorProvider;
            if (connectorProvider == null)
                throw new ArgumentNullException("connectorProvider");
            m_priorityMonitor = new PriorityMonitor();
        }

        /// <summary>
        /// Creates a new IConnector instance which may or may not change the state of the IConnectorProvider
        /// when connected.
        /// </summary>
        /// <returns></returns>
        public IConnector CreateConnector()
        {
            // Threads that own a Dispatcher get priority 1 and all other threads get 0.
            // Dispatcher.FromThread does not create a dispatcher, so background threads stay at 0.
            int priority = Dispatcher.FromThread(Thread.CurrentThread) == null ? 0 : 1;
            return new PriorityConnector(m_priorityMonitor, priority, m_connectorProvider.CreateConnector());
        }

        public void Dispose()
        {
            // Disposing the provider also disposes the wrapped provider; the priority monitor is
            // not disposed.
            DisposableUtility.Dispose(ref m_connectorProvider);
        }
    }
}
