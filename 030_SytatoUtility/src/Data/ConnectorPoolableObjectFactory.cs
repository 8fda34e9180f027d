/*
 * Supplies an object pool with connectors. New ones come from the function given to the
 * constructor, which receives the pool. A pooled connector is kept only while its connection is
 * usable, and is destroyed through PoolableConnector's own disposal.
 */
using System;

namespace Sytato.Utility.Data
{
    public sealed class ConnectorPoolableObjectFactory : IPoolableObjectFactory<IConnector>
    {
        readonly Func<ObjectPool<IConnector>, PoolableConnector> m_fnMakeConnector;

        public IConnector MakeObject(ObjectPool<IConnector> pool)
            => m_fnMakeConnector(pool);

        public void ActivateObject(IConnector obj)
        { }

        public void DeactivateObject(IConnector obj)
        { }

        /// <summary>
        /// Any state other than Closed or Broken passes, so a connection that is still Connecting
        /// counts as usable; a null connection fails.
        /// </summary>
        public bool ValidateObject(IConnector obj)
            => obj.Connection != null
            && obj.Connection.State != System.Data.ConnectionState.Closed
            && obj.Connection.State != System.Data.ConnectionState.Broken;

        public void DestroyObject(IConnector obj)
            => ((PoolableConnector)obj).DisposeConnector();

        public ConnectorPoolableObjectFactory(Func<ObjectPool<IConnector>, PoolableConnector> fnMakeConnector)
        {
            if (null == fnMakeConnector)
                throw new ArgumentNullException(nameof(fnMakeConnector));

            m_fnMakeConnector = fnMakeConnector;
        }
    }
}
