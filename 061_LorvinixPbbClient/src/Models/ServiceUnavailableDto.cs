/*
 * Receives the "code" JSON field from a service-unavailable response body.
 */
using Newtonsoft.Json;

namespace Lorvinix.Pbb.Client.Models
{
	public sealed class ServiceUnavailableDto
	{
		[JsonProperty("code")]
		public string Code { get; set; }
	}
}
