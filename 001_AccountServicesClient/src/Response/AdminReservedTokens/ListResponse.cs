/*
 * Exposes a ReservedTokenCollectionDto, a collection result rather than one token, under the
 * JsonMap key "200".
 */
using AccountServices.Models.ReservedTokens;
using Sytato.Utility.Json;

namespace AccountServices.Client.Response.AdminReservedTokens
{
    public class ListResponse : AccountServicesResponseBase
    {
        [JsonMap("200")]
        public ReservedTokenCollectionDto OK { get; private set; }
    }
}
