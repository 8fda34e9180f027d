/*
 * One failed upload item: id, message from msg, error code from code, and free-form JSON details.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class ErrorItemDto
	{
		public string Id { get; set; }

		[JsonProperty("msg")]
		public string Message { get; set; }

		[JsonProperty("code")]
		public string ErrorCode { get; set; }

		public JToken Details { get; set; }
	}
}
