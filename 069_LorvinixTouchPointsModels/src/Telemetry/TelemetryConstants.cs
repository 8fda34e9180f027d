/*
 * Constants for telemetry events; SerializerKey matches TelemetryDataDto's Operations property
 * name.
 */
namespace Lorvinix.TouchPoints.Models.Telemetry
{
    public static class TelemetryConstants
    {
        public const int AnonymizeEventUser = -99;
        public const string EventType = "Telemetry";
        public const string SerializerKey = "Operations";
    }
}
