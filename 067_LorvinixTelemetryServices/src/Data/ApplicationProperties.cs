using System;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Newtonsoft.Json;
using Lorvinix.TouchPoints.Models;

namespace Lorvinix.TelemetryServices.Data
{
	/// <summary>
	/// Provides methods for reporting and retrieving telemetry properties from
	/// a ReportingService.
	/// </summary>
	internal sealed class ApplicationProperties
	{
		/// <summary>
		/// Creates a new ApplicationProperties.
		/// </summary>
		/// <param name="registrationId">Application or device registration ID.</param>
		public ApplicationProperties(string registrationId)
		{
			// A null ID is rejected here, so the DTO conversion never sends a missing registration
			// ID.
			if (registrationId == null)
				throw new ArgumentNullException("registrationId");

			RegistrationId = registrationId;
		}

		/// <summary>
		/// The registration ID of the application, or the device ID of the device on which the
		/// application is installed.
		/// </summary>
		public string RegistrationId { get; private set; }
	}

	/// <summary>
	/// Contains static extensions for ApplicationProperties.
	/// </summary>
	internal static class ApplicationPropertiesUtility
	{
		/// <summary>
		/// Converts a ApplicationProperties into an ApplicationPropertiesDto.
		/// </summary>
		/// <param name="applicationProperties">Application properties to convert.</param>
		/// <returns>A serializable version of applicationProperties.</returns>
		public static ApplicationPropertiesDto ToApplicationPropertiesDto(this ApplicationProperties applicationProperties)
		{
			return new ApplicationPropertiesDto
			{
                EventType = "Telemetry",
				RegistrationId = applicationProperties.RegistrationId
			};
		}
	}


}
