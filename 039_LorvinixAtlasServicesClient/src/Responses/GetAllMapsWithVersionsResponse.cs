/*
 * Response whose OK payload is a read-only list of per-map publication state and version records;
 * it defines no NotFound property.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{
	public sealed class GetAllMapsWithVersionsResponse : LorvinixAuthenticationWebServiceResponse
	{
		public ReadOnlyCollection<MapPublicationStateAndVersionDto> OK { get; set; }
	}
}
