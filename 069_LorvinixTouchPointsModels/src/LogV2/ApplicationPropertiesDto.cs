/*
 * Carries two string fields that Json.NET requires; deserializing throws if either key is missing
 * or null.
 */
using Newtonsoft.Json;
namespace Lorvinix.TouchPoints.Models.LogV2
{
    public class ApplicationPropertiesDto
    {
        [JsonProperty(Required = Required.Always)]
        public string RegistrationId { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string EventType { get; set; }
    }
}
