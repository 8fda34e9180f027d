/*
 * Holds the message read from a 400 (Bad Request) JSON body.
 */
using Newtonsoft.Json;

namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class BadRequestResponseDto
    {
        /// <summary>
        /// Read from the JSON key msg.
        /// </summary>
        [JsonProperty("msg")]
        public string Message { get; set; }
    }
}
