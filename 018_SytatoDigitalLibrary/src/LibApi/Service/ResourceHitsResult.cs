/*
 * Holds either resource search hits from a successful call or a service error. When built from an
 * error, ResourceHits stays null.
 */
using Sytato.DigitalLibrary.LibApi.Models;

namespace Sytato.DigitalLibrary.LibApi.Service {
	public sealed class ResourceHitsResult : LibApiServiceResult {
		private readonly ResourceHitsDto m_resourceHits;

		public ResourceHitsResult(ResourceHitsDto resourceHits) {
			m_resourceHits = resourceHits;
		}

		public ResourceHitsResult(LibApiServiceError error) : base(error) { }

		public ResourceHitsDto ResourceHits {
			get { return m_resourceHits; }
		}
	}
}
