/*
 * Models the unowned-resources web service response with one property per named status: a
 * ResourcesDto for OK, a string for BadRequest, and bool flags for the others.
 */
using Sytato.DigitalLibrary.LibApi.Models;
using Sytato.Utility.Json.Web;

namespace Sytato.DigitalLibrary.LibApi
{
	internal sealed class LibApiClientUnownedResourcesResponse : LorvinixAuthenticationWebServiceResponse
	{
		public ResourcesDto OK { get; set; }
		public string BadRequest { get; set; }
		public bool Forbidden { get; set; }
		public bool NotFound { get; set; }
		public bool ServiceUnavailable { get; set; }
		public bool NoContent { get; set; }
	}
}
