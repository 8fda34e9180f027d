/*
 * Fetches the telemetry configuration for a device registration, using the given request settings
 * and a cancellable work state.
 */
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.TelemetryServices.Data;

namespace Lorvinix.TelemetryServices.Services
{
	internal interface ITelemetryConfigurationRetriever
	{
		TelemetryConfiguration GetTelemetryConfiguration(ApplicationProperties properties, WebServiceRequestSettings requestSettings, IWorkState workState);
	}
}
