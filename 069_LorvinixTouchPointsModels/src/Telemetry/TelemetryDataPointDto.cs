using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
namespace Lorvinix.TouchPoints.Models.Telemetry
{
    public sealed class TelemetryDataPointDto
    {
        /// <summary>
        /// Every property except elapsed must be present and non-null, or deserialization throws.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Shortened to "n" in JSON.
        /// </summary>
        [JsonProperty("n", Required = Required.Always)]
        public long SequenceNumber { get; set; }

        [JsonProperty(Required = Required.Always)]
        public DateTimeOffset Time { get; set; }

        /// <summary>
        /// The "elapsed" key may be absent, and its value may be null. A null value is left
        /// out on write.
        /// </summary>
        [JsonProperty("elapsed", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? ElapsedMilliseconds { get; set; }

        // Attributes tightly attached to this data point
        [JsonProperty("attrib", Required = Required.Always)]
        public JObject Attributes { get; set; }
    }
}
