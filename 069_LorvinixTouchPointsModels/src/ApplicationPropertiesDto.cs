/*
 * Carries a registration id and event type; Json.NET rejects input missing either value.
 */
using Newtonsoft.Json;

namespace Lorvinix.TouchPoints.Models
{
	public class ApplicationPropertiesDto
	{
		[JsonProperty(Required = Required.Always)]
		public string RegistrationId { get; set; }

		[JsonProperty(Required = Required.Always)]
		public string EventType { get; set; }
	}
}
