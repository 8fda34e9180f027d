/*
 * Contract for a disposable object whose CreateConnector method returns an IConnector.
 */
using System;

namespace Sytato.Utility.Data
{
    public interface IConnectorProvider : IDisposable
    {
        IConnector CreateConnector();
    }
}
