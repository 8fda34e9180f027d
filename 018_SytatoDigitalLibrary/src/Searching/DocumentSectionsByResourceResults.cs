using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
    // this class only contains data to be given directly to the client;
    // use ResourceSearcherUtility methods to convert search engine results to this type
    public sealed class DocumentSectionsByResourceResults
    {
        private readonly int m_nStartIndex;

        private readonly ReadOnlyCollection<ResourcePreviewsSearchResult> m_collResources;

        /// <summary>
        /// collResources is stored as given, without copying.
        /// </summary>
        internal DocumentSectionsByResourceResults(int nStartIndex,
                                                ReadOnlyCollection<ResourcePreviewsSearchResult> collResources)
        {
            m_nStartIndex = nStartIndex;
            m_collResources = collResources;
        }

        /// <summary>
        /// The empty result has StartIndex 0 and a zero-length collection, never null.
        /// </summary>
        internal DocumentSectionsByResourceResults()
        {
            m_collResources = ListUtility.AsReadOnly(new ResourcePreviewsSearchResult[0]);
        }

        public int StartIndex
        {
            get { return m_nStartIndex; }
        }

        public ReadOnlyCollection<ResourcePreviewsSearchResult> Resources
        {
            get { return m_collResources; }
        }
    }
}
