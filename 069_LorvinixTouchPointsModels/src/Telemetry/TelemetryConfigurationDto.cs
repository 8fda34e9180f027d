/*
 * Holds a single telemetry setting, a double ratio, for serialization.
 */
namespace Lorvinix.TouchPoints.Models.Telemetry
{
    public sealed class TelemetryConfigurationDto
    {
        public double RatioTelemetrySessionsCaptured { get; set; }
    }
}
