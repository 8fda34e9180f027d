/*
 * Exposes a ReservedTokenDto under two JsonMap keys, "201" and "200"; the setters are private, so
 * callers only read them.
 */
using AccountServices.Models.ReservedTokens;
using Sytato.Utility.Json;

namespace AccountServices.Client.Response.AdminReservedTokens
{
    public class CreateResponse : AccountServicesResponseBase
    {
        [JsonMap("201")]
        public ReservedTokenDto Created { get; private set; }

        [JsonMap("200")]
        public ReservedTokenDto OK { get; private set; }
    }
}
