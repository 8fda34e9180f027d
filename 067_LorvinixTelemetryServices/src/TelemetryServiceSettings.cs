/*
 * Carries the settings used to build telemetry services: a required connector provider factory,
 * rejected when null, and a flag for internal service endpoints.
 */
using Sytato.Utility.Data;
using System;

namespace Lorvinix.TelemetryServices
{
	public sealed class TelemetryServiceSettings
	{
		public TelemetryServiceSettings(IConnectorProviderFactory connectorProviderFactory)
		{
			if (connectorProviderFactory == null)
				throw new ArgumentNullException("connectorProviderFactory");

			ConnectorProviderFactory = connectorProviderFactory;
		}
		public bool UseInternalServiceEndpoints { get; set; }
		public Sytato.Utility.Data.IConnectorProviderFactory ConnectorProviderFactory { get; private set; }
	}
}
