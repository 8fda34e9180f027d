/*
 * Base for upload-service responses that adds bad-request, not-found and service-unavailable
 * results. When ServiceUnavailable is set, the handling hook reads an optional JSON body for a
 * code and normalizes it. It then combines that code with the Retry-After header into
 * ServiceUnavailableDetails before the base handler runs.
 */
using System;
using System.Globalization;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.Pbb.Client.Models;

namespace Lorvinix.Pbb.Client
{
	public abstract class PbbUploadClientResponse : LorvinixAuthenticationWebServiceResponse
	{
		private ServiceUnavailableDetails m_serviceUnavailableDetails;

		public ServiceErrorDto BadRequest { get; set; }
		public bool NotFound { get; set; }
		public bool ServiceUnavailable { get; set; }
		public ServiceUnavailableDetails ServiceUnavailableDetails { get { return m_serviceUnavailableDetails; } }

		protected override void OnResponseHandledCore(WebServiceResponseHandlerInfo info)
		{
			if (ServiceUnavailable)
			{
				var code = ServiceUnavailableCode.Unspecified;

				// The body is read only if no earlier handler has consumed it, and marking it read
				// first stops later handlers from reading it again.
				if (!info.IsContentRead && info.WebResponse.HasJson())
				{
					info.MarkContentAsRead();
					var serviceUnavailableDto = info.WebResponse.GetJsonAs<ServiceUnavailableDto>();
					if (serviceUnavailableDto != null)
						code = ServiceUnavailableCode.GetCleanCode(serviceUnavailableDto.Code);
				}

				// Without a usable body, the code stays Unspecified.
				m_serviceUnavailableDetails = CreateServiceUnavailableDetails(code, info.WebResponse.GetResponseHeader("Retry-After"));
			}

			base.OnResponseHandledCore(info);
		}

		private static ServiceUnavailableDetails CreateServiceUnavailableDetails(string code, string retryAfter)
		{
			if (!retryAfter.IsNullOrEmpty())
			{
				int retryAfterSeconds;
				// Retry-After may be a whole number of seconds, such as "120", or an RFC 1123 date
				// parsed as UTC. Any other value, or no header, keeps only the code.
				if (int.TryParse(retryAfter, out retryAfterSeconds))
					return new ServiceUnavailableDetails(code, retryAfterSeconds: retryAfterSeconds);
				DateTime retryAfterDate;
				if (DateTime.TryParseExact(retryAfter, "R", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out retryAfterDate))
					return new ServiceUnavailableDetails(code, retryAfterDate: retryAfterDate);
			}

			return new ServiceUnavailableDetails(code);
		}
	}
}
