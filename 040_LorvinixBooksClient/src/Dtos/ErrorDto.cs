using System;
using Newtonsoft.Json;

namespace Lorvinix.Books.Client.Dtos
{
    /// <summary>
    /// Represents an HTTP error.
    /// </summary>
    /// <remarks>
    ///  <para><b>Type</b>: error</para>
    /// </remarks>
    public sealed class ErrorDto
    {
        /// <summary>
        /// In case of a BadRequest, you could get a string error message. The string can't be localized, so you'll need to report the error to the user verbatim. In these cases, the server passes this string directly from the .NET API Server, or the APPHARBOR_SERVER.
        /// </summary>
        [JsonProperty("message")]
        public string Message
        {
            // Shown verbatim because the service does not localize it.
            get; set;
        }

        /// <summary>
        /// Not read by this client; the message is what callers are expected to show.
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            get; set;
        }
    }
}
