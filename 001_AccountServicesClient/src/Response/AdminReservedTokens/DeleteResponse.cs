/*
 * Reports a delete outcome as one flag tied to the JsonMap key "204".
 */
using Sytato.Utility.Json;

namespace AccountServices.Client.Response.AdminReservedTokens
{
    public class DeleteResponse : AccountServicesResponseBase
    {
        [JsonMap("204")]
        public bool NoContent { get; private set; }
    }
}
