/*
 * Carries the message from the JSON "error" field of bad-request responses.
 */
using Newtonsoft.Json;

namespace Lorvinix.Pbb.Client.Models
{
	public class ServiceErrorDto
	{
		[JsonProperty("error")]
		public string Error { get; set; }
	}
}
