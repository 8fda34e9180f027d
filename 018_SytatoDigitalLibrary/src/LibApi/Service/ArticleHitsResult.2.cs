/*
 * Wraps either the article hits from a successful call or a service error; built from an error,
 * ArticleHits stays null.
 */
using Sytato.DigitalLibrary.LibApi.Models;

namespace Sytato.DigitalLibrary.LibApi.Service {
	public sealed class ArticleHitsResult : LibApiServiceResult {
		private readonly ArticleHitsDto m_articleHits;

		public ArticleHitsResult(ArticleHitsDto articleHits) {
			m_articleHits = articleHits;
		}

		public ArticleHitsResult(LibApiServiceError error) : base(error) { }

		public ArticleHitsDto ArticleHits {
			get { return m_articleHits; }
		}
	}
}
