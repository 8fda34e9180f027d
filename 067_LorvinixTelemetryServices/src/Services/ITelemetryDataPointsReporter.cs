/*
 * Uploads batches of telemetry data points for a device. TelemetryManager calls BeginReporting
 * before an upload pass and EndReporting when the pass finishes.
 */
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.TelemetryServices.Data;
using System.Collections.Generic;

namespace Lorvinix.TelemetryServices.Services
{
	internal interface ITelemetryDataPointsReporter
	{
		void BeginReporting();

		void Report(IEnumerable<TelemetryDataPoint> dataPoints, WebServiceRequestSettings requestSettings, string deviceRegistrationId, bool anonymizeUser, IWorkState workState);

		void EndReporting();
	}
}
