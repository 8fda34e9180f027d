using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
    // this class only contains data to be given directly to the client;
    // use ResourceSearcherUtility methods to convert search engine results to this type
    public sealed class HitsByResourceResults
    {
        private readonly int m_nStartIndex;

        private readonly ReadOnlyCollection<ResourceHitsSearchResult> m_collResources;

        /// <summary>
        /// collResources is kept by reference and is expected to be non-null.
        /// </summary>
        public HitsByResourceResults(int nStartIndex, ReadOnlyCollection<ResourceHitsSearchResult> collResources)
        {
            m_nStartIndex = nStartIndex;
            m_collResources = collResources;
        }

        /// <summary>
        /// The empty result has StartIndex 0 and an empty collection, never null.
        /// </summary>
        internal HitsByResourceResults()
        {
            m_collResources = ListUtility.AsReadOnly(new ResourceHitsSearchResult[0]);
        }

        public int StartIndex
        {
            get { return m_nStartIndex; }
        }

        public ReadOnlyCollection<ResourceHitsSearchResult> Resources
        {
            get { return m_collResources; }
        }
    }
}
