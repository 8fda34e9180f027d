/*
 * Holds one resource's id, article count and hit count, all fixed at construction, plus an
 * Expanded flag that searchers flip to show or hide the resource's individual hits.
 */
namespace Sytato.DigitalLibrary.Searching
{
    public class CollapsableResource
    {
        public CollapsableResource(string documentId, int articleCount, int hitCount)
        {
            m_documentId = documentId;
            m_articleCount = articleCount;
            m_hitCount = hitCount;
        }

        /// <summary>
        /// The only mutable state. It defaults to false, so a new resource starts collapsed.
        /// </summary>
        public bool Expanded { get; set; }

        public string DocumentId
        {
            get { return m_documentId; }
        }

        public int ArticleCount
        {
            get { return m_articleCount; }
        }

        public int HitCount
        {
            get { return m_hitCount; }
        }

        private readonly string m_documentId;
        private readonly int m_articleCount;
        private readonly int m_hitCount;
    }
}
