/*
 * Holds a bad-request error body: a message read from JSON field msg plus a code; both constant
 * strings also appear as InterlinearDocumentResponseCodeMapper keys.
 */
using Newtonsoft.Json;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public static class BadRequestCode
	{
		public static readonly string WrongServerId = "wrongServerId";
		public static readonly string InvalidLineKind = "invalidLineKind";
	}

	public sealed class BadRequestResponseDto
	{
		[JsonProperty("msg")]
		public string Message { get; set; }

		public string Code { get; set; }
	}
}
