/*
 * Outcome of an article-hit request: the success constructor stores the ArticleHitsDto as given,
 * and the error constructor passes a LibApiServiceError to the base and leaves ArticleHits null.
 */
using Sytato.DigitalLibrary.LibApi.Models;

namespace Sytato.DigitalLibrary.LibApi.Service
{
    public sealed class ArticleHitsResult : LibApiServiceResult
    {
        public ArticleHitsResult(ArticleHitsDto articleHits)
            : base()
        {
            m_articleHits = articleHits;
        }

        public ArticleHitsResult(LibApiServiceError error)
            : base(error)
        {
        }

        public ArticleHitsDto ArticleHits => m_articleHits;

        readonly ArticleHitsDto m_articleHits;
    }
}
