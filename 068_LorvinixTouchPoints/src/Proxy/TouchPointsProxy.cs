/*
 * Sends telemetry as JSON POST requests to endpoint names resolved against one base URI. The
 * public constructor takes that base from application settings, picking the internal or regular
 * entry by flag. The internal constructor accepts any base and rejects null. Events posts a batch
 * and ignores the reply, while GetConfiguration reads a configuration back from the reply.
 */
using System;
using System.IO;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.TouchPoints.Models;
using Lorvinix.TouchPoints.Models.Telemetry;

namespace Lorvinix.TouchPoints.Proxy
{
	internal sealed class TouchPointsProxy
	{
		internal const string c_internalTouchPointsUri = @"http://internal.telemetry.example/v2/";
		internal const string c_productionTouchPointsUri = @"http://telemetry.example/v2/";

		private readonly Uri m_serviceBaseUri;

		/// <summary>
		/// The settings value is handed to the internal constructor, so a null setting fails there
		/// with ArgumentNullException.
		/// </summary>
		public TouchPointsProxy(bool useInternalEndpoints)
			: this(useInternalEndpoints ? Properties.Settings.Default.InternalTouchPointsUri : Properties.Settings.Default.TouchPointsUri)
		{
		}

		public void Events(EventWithRegistrationCollectionDto events, WebServiceRequestSettings requestSettings, IWorkState workState)
		{
			if (events == null)
				return;

			var request = new JsonWebServiceRequest(new Uri(m_serviceBaseUri, "Events"))
				.WithPostMethod()
				.WithAcceptedStatusCodes(HttpStatusCode.OK, HttpStatusCode.Accepted, HttpStatusCode.NoContent)
				.WithSettings(requestSettings)
				.WithContent(JsonWebServiceContent.FromValue(events));

			request.GetResponse(workState);
		}

		public TelemetryConfigurationDto GetConfiguration(ApplicationPropertiesDto properties, WebServiceRequestSettings requestSettings, IWorkState workState)
		{
			if (properties == null)
				throw new ArgumentNullException("properties");

			var request = new JsonWebServiceRequest(new Uri(m_serviceBaseUri, "GetConfiguration"))
				.WithPostMethod()
				.WithAcceptedStatusCodes(HttpStatusCode.OK, HttpStatusCode.Accepted)
				.WithSettings(requestSettings)
				.WithContent(JsonWebServiceContent.FromValue(properties));

			var response = request.GetResponse(workState);

			TelemetryConfigurationDto result = null;

			// A null response returns null to the caller, but a response whose JSON deserializes
			// to null throws InvalidDataException.
			if (response != null)
			{
				result = response.GetJsonAs<TelemetryConfigurationDto>();

				if (result == null)
					throw new InvalidDataException();
			}

			return result;
		}
		internal TouchPointsProxy(Uri serviceBaseUri)
		{
			if (serviceBaseUri == null)
				throw new ArgumentNullException("serviceBaseUri");

			m_serviceBaseUri = serviceBaseUri;
		}
	}
}
