using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{

	/// <summary>
	/// Represents the client response to a GetMap request.
	/// </summary>
	public sealed class GetMapResponse : LorvinixAuthenticationWebServiceResponse
	{
		/// <summary>
		/// Holds the map definition on success, otherwise NotFound carries the error code.
		/// </summary>
		public MapDefinitionDto OK { get; set; }

		public AtlasErrorDto NotFound { get; set; }
	}
}
