using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{
	/// <summary>
	/// This class contains the result of an upload operation against the system.
	/// </summary>
	public sealed class UploadNewMapResult : LorvinixAuthenticationWebServiceResponse
	{
		/// <summary>
		/// Identifier assigned to the new map; NotFound holds the upload error code on failure.
		/// </summary>
		public MapIdentifierDto OK { get; set; }

		public AtlasUploadErrorDto NotFound { get; set; }
	}
}
