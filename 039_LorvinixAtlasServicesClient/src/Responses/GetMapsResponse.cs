/*
 * Response with a batch of map identifiers and a next batch token in OK; NotFound is only a flag.
 */
using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{
	public sealed class GetMapsResponse : LorvinixAuthenticationWebServiceResponse
	{
		public MapIdentifierCollectionDto OK { get; set; }
		public bool NotFound { get; set; }
	}
}
