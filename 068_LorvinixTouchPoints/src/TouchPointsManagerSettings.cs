/*
 * Carries the required database connector factory and the internal-endpoint flag. The factory
 * cannot be null and is fixed after construction.
 */
using System;
using Sytato.Utility.Data;

namespace Lorvinix.TouchPoints
{
	public sealed class TouchPointsManagerSettings
	{
		public TouchPointsManagerSettings(IConnectorProviderFactory connectorProviderFactory)
		{
			if (connectorProviderFactory == null)
				throw new ArgumentNullException("connectorProviderFactory");

			ConnectorProviderFactory = connectorProviderFactory;
		}

		public bool UseInternalServiceEndpoints { get; set; }

		public IConnectorProviderFactory ConnectorProviderFactory { get; private set; }
	}
}
