/*
 * Exposes a single ReservedTokenDto under the JsonMap key "200", readable but not settable by
 * callers.
 */
using AccountServices.Models.ReservedTokens;
using Sytato.Utility.Json;

namespace AccountServices.Client.Response.AdminReservedTokens
{
    public class GetByTokenResponse : AccountServicesResponseBase
    {
        [JsonMap("200")]
        public ReservedTokenDto OK { get; private set; }
    }
}
