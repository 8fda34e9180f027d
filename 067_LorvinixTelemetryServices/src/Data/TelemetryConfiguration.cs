/*
 * Holds the fraction of sessions that TelemetryManager records, compared against a random draw.
 */
namespace Lorvinix.TelemetryServices.Data
{
	internal sealed class TelemetryConfiguration
	{
		public double RatioTelemetrySessionsCaptured { get; set; }
	}
}
