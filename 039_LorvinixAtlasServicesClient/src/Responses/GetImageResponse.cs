/*
 * Response holding raw image bytes in OK, or an AtlasErrorDto in NotFound.
 */
using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{
	public sealed class GetImageResponse : LorvinixAuthenticationWebServiceResponse
	{
		public byte[] OK { get; set; }

		public AtlasErrorDto NotFound { get; set; }
	}
}
