/*
 * Immutable pair of a document id and an article id, set in the constructor and read back through
 * properties, for placeholder search results.
 */
namespace Sytato.DigitalLibrary.Searching
{
    public sealed class CollapsableArticlePlaceHolderSearchResult
    {
        private readonly string m_documentId;
        private readonly int m_articleId;
        public CollapsableArticlePlaceHolderSearchResult(string documentId, int articleId)
        {
            m_documentId = documentId;
            m_articleId = articleId;
        }
        public int ArticleId { get { return m_articleId; } }
        public string DocumentId { get { return m_documentId; } }
    }
}
