using Newtonsoft.Json;

namespace Lorvinix.LbidServices.Client.Dtos
{
	/// <summary>Represents the JSON response body of a 400 Bad Request response.</summary>
	public sealed class BadRequestResponseDto
	{
		/// <summary>
		/// Maps the service's "msg" field; any other error fields in the body are ignored.
		/// </summary>
		[JsonProperty("msg")]
		public string Message { get; set; }
	}
}
