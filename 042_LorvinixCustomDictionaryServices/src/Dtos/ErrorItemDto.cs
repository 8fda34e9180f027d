/*
 * Carries one per-item error from an upload result. The JSON keys "msg" and "code" map to Message
 * and ErrorCode, and Details stays raw JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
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
