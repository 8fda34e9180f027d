/*
 * Response whose OK holds the map legend's rich text; NotFound carries an AtlasErrorDto error
 * code.
 */
using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{
	public sealed class GetLegendResponse : LorvinixAuthenticationWebServiceResponse
	{
		public LegendDto OK { get; set; }

		public AtlasErrorDto NotFound { get; set; }
	}
}
