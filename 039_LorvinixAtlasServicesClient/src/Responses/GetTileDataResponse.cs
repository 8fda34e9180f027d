/*
 * Response for tile data: OK holds a read-only list of records, each with image URI, image key and
 * hot spot grid; NotFound carries an AtlasErrorDto.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{
	public sealed class GetTileDataResponse : LorvinixAuthenticationWebServiceResponse
	{
		public ReadOnlyCollection<TileIdentifierWithDataDto> OK { get; set; }

		public AtlasErrorDto NotFound { get; set; }
	}
}
