using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{


	/// <summary>
	/// This class contains the result of an upload operation against the system.
	/// </summary>
	public sealed class UploadResult : LorvinixAuthenticationWebServiceResponse
	{

		/// <summary>
		/// True when the upload succeeded; on failure NotFound holds the error code.
		/// </summary>
		public bool OK { get; set; }
		public AtlasUploadErrorDto NotFound { get; set; }

	}
}
