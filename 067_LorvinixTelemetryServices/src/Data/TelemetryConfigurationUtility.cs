/*
 * Copies the sampling ratio from the service's configuration DTO into the local
 * TelemetryConfiguration that LocalSqlCache saves and reads back.
 */
using Lorvinix.TouchPoints.Models.Telemetry;

namespace Lorvinix.TelemetryServices.Data
{
	internal static class TelemetryConfigurationUtility
	{
		public static TelemetryConfiguration ToTelemetryConfiguration(this TelemetryConfigurationDto telemetryConfigurationDto)
		{
			return new TelemetryConfiguration
			{
				RatioTelemetrySessionsCaptured = telemetryConfigurationDto.RatioTelemetrySessionsCaptured
			};
		}
	}
}
