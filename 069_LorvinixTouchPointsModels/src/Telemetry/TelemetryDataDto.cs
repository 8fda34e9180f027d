/*
 * Internal wrapper that holds a list of telemetry data points named Operations.
 */
using System.Collections.Generic;
namespace Lorvinix.TouchPoints.Models.Telemetry
{
    internal class TelemetryDataDto
    {
        public List<TelemetryDataPointDto> Operations { get; set; }
    }
}
