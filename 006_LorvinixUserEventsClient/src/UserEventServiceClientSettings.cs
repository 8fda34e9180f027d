using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.UserEvents.Client
{
    /// <summary>
    /// Makes the JSON output settings settable by callers, so the client can serialize raised
    /// events with them.
    /// </summary>
    public sealed class UserEventServiceClientSettings : JsonWebServiceClientSettings
    {
        // overriding this will make it public instead of protected
        public new JsonOutputSettings JsonOutputSettings { get; set; }
    }
}
