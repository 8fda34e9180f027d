/*
 * Response shape whose OK property carries resource search hits.
 */
using Sytato.DigitalLibrary.LibApi.Models;

namespace Sytato.DigitalLibrary.LibApi.Service {
	internal sealed class ResourceHitsResponse : LibApiServiceResponse {
		public ResourceHitsDto OK { get; set; }
	}
}
