using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.TelemetryServices.Data;
using Lorvinix.TouchPoints.Models;
using Lorvinix.TouchPoints.Models.Telemetry;
using Lorvinix.TouchPoints.Proxy;

namespace Lorvinix.TelemetryServices.Services
{
	/// <summary>
	/// Provides access to the TouchPoints telemetry service.
	/// </summary>
	internal sealed class TouchPointsService : ITelemetryConfigurationRetriever, ITelemetryDataPointsReporter
	{
		private readonly TouchPointsProxy m_proxy;

		/// <summary>
		/// Creates a new TouchPointsService.
		/// </summary>
		public TouchPointsService(bool useInternalEndpoints)
		{
			m_proxy = new TouchPointsProxy(useInternalEndpoints);
		}

		/// <summary>
		/// Creates a new TouchPointsService.
		/// </summary>
		internal TouchPointsService(Uri serviceBaseUri)
		{
			if (serviceBaseUri == null)
				throw new ArgumentNullException("serviceBaseUri");

			m_proxy = new TouchPointsProxy(serviceBaseUri);
		}

		/// <summary>
		/// These are empty because reporting needs no setup or teardown.
		/// </summary>
		public void BeginReporting()
		{}

		public void EndReporting()
		{}

        /// <summary>
        /// Synchronously reports a collection of data points to the TouchPoints reporting service.
        /// </summary>
        /// <param name="dataPoints">The collection of data points to be reported.</param>
        /// <param name="requestSettings">Connection settings for the reporting service.</param>
		/// <param name="deviceRegistrationId">ID of current device.</param>
        /// <param name="anonymizeUser">Whether to anonymize the user.</param>
        /// <param name="workState">Current operation state.</param>
		public void Report(IEnumerable<TelemetryDataPoint> dataPoints, WebServiceRequestSettings requestSettings, string deviceRegistrationId, bool anonymizeUser, IWorkState workState)
		{
			// A null data set or registration ID causes a silent return, so nothing is sent and
			// nothing is thrown; the caller cannot tell this apart from a successful send.
			if (dataPoints == null)
				return;

		    if (deviceRegistrationId == null)
		        return;

            var dataPointCollectionDto = ConvertToEventWithRegistrationCollectionDto(dataPoints, deviceRegistrationId, anonymizeUser);
		    m_proxy.Events(dataPointCollectionDto, requestSettings, workState);
		}

		/// <summary>
		/// Retrieves the telemetry configuration values calculated by the service.
		/// </summary>
		/// <param name="properties">Application reporting properties.</param>
		/// <param name="requestSettings">Connection settings for reporting service.</param>
		/// <param name="workState">The state token for the current operation.</param>
		/// <returns>Returns the telemetry configuration or null if it fails.</returns>
		public TelemetryConfiguration GetTelemetryConfiguration(ApplicationProperties properties, WebServiceRequestSettings requestSettings, IWorkState workState)
		{
			if (properties == null)
				throw new ArgumentNullException("properties");

			var telemetryConfigurationDto = m_proxy.GetConfiguration(properties.ToApplicationPropertiesDto(), requestSettings, workState);

			// A null DTO from the proxy becomes a null configuration, and the caller must fall
			// back, for example to the locally stored ratio.
			return telemetryConfigurationDto != null ? telemetryConfigurationDto.ToTelemetryConfiguration() : null;
		}

		/// <summary>
		/// Converts a collection of TelemetryDataPoints into an equivalent
		/// EventWithRegistrationCollectionDto.
		/// </summary>
		/// <param name="dataPoints">Collection of data points to be converted.</param>
		/// <param name="deviceRegistrationId">Device registration id.</param>
		/// <param name="anonymizeUser">Whether the user should be anonymized.</param>
		internal static EventWithRegistrationCollectionDto ConvertToEventWithRegistrationCollectionDto(IEnumerable<TelemetryDataPoint> dataPoints, string deviceRegistrationId, bool anonymizeUser)
		{
			// The whole batch is sent as one event, with the points under the "Operations" key.
			var dataPointCollectionDto = new EventWithRegistrationDto
                                                          {
                                                              EventType = "Telemetry",
                                                              RegistrationId = deviceRegistrationId,
                                                              UserId = anonymizeUser ? TelemetryConstants.AnonymizeEventUser : (int?) null,
                                                              Data = new Dictionary<string, object>()
                };

			dataPointCollectionDto.Data.Add("Operations",
			                                from dataPoint in dataPoints
			                                select dataPoint.ToTelemetryDataPointDto());

            var wrapper = new EventWithRegistrationCollectionDto
                              {
                                  Events = new List<EventWithRegistrationDto>(1) {dataPointCollectionDto}
                              };
		    return wrapper;
		}
	}
}
