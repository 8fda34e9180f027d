/*
 * Response shape whose OK property carries a set of resources.
 */
using Sytato.DigitalLibrary.LibApi.Models;

namespace Sytato.DigitalLibrary.LibApi.Service {
	internal sealed class UnownedResourcesResponse : LibApiServiceResponse {
		public ResourcesDto OK { get; set; }
	}
}
