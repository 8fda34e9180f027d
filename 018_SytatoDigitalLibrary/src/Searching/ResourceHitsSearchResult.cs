/*
 * Holds the hit results for one resource: its id, a hit count and the listed hits. The count can
 * exceed the list, because IncreaseCounts adds hits that are counted but not listed.
 */
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Searching {
    public sealed class ResourceHitsSearchResult {
        readonly string m_strResourceId;
        readonly int m_nHitCount;
        readonly ReadOnlyCollection<ResourceHitSearchResult> m_collHits;

        public ResourceHitsSearchResult(string strResourceId, int nHitCount, ReadOnlyCollection<ResourceHitSearchResult> collHits) {
            m_strResourceId = strResourceId;
            m_nHitCount     = nHitCount;
            m_collHits      = collHits;
        }

        public string          ResourceId { get { return m_strResourceId; } }
        public int             HitCount   { get { return m_nHitCount; } }
        public ReadOnlyCollection<ResourceHitSearchResult> Hits {
            get {
                // This does not need to copy the collection, because it is already readonly
                return m_collHits;
            }
        }

        /// <summary>
        /// Builds a new instance instead of changing this one, and the hit collection is shared; a
        /// negative difference lowers the count.
        /// </summary>
        public ResourceHitsSearchResult IncreaseCounts(int nHitCountDifference) {
            return new ResourceHitsSearchResult(m_strResourceId, m_nHitCount + nHitCountDifference, m_collHits);
        }
    }
}
