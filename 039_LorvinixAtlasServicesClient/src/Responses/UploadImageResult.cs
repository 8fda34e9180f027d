/*
 * Upload response whose OK payload maps string keys to string values and whose NotFound carries an
 * AtlasUploadErrorDto code.
 */
using System.Collections.Generic;
using Sytato.Utility.Json.Web;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Lorvinix.AtlasServices.Client.Responses
{
	public sealed class UploadImageResult : LorvinixAuthenticationWebServiceResponse
	{
		public IDictionary<string, string> OK { get; set; }

		public AtlasUploadErrorDto NotFound { get; set; }
	}
}
