/*
 * Maps the JSON "msg" field of a bad-request reply to Message.
 */
using Newtonsoft.Json;

namespace Lorvinix.WebSections.Client.Dtos
{
    public sealed class BadRequestResponseDto
    {
        [JsonProperty("msg")]
        public string Message { get; set; }
    }
}
