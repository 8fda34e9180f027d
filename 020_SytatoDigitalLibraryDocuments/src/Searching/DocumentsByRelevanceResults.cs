using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.DigitalLibrary.Searching;
using Sytato.Utility.Threading;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Searching {
    /// <summary>
    /// The results of a <see cref="DocumentsByRelevanceSearcher"/>, grouped by document.
    /// Retrieved from <see cref="DocumentsByRelevanceSearcher.GetResults"/>
    /// </summary>
    public sealed class DocumentsByRelevanceResults {
        /// <summary>
        /// Offset in the full ranked list of the first entry in Results; used for paging.
        /// </summary>
        private readonly int m_nStartIndex;
        private readonly ReadOnlyCollection<SearchResult> m_collResults;
        private readonly ReadOnlyCollection<string> m_collDocuments;

        /// <summary>
        /// The index of the first result in the <see cref="Results"/> collection
        /// </summary>
        public int StartIndex {
            get { return m_nStartIndex; }
        }

        /// <summary>
        /// A collection of all the document IDs in descending order of relevance.
        /// May contain duplicate matches depending on the options.
        /// Populated by <see cref="DocumentsByRelevanceSearcher.GetResults"/>
        /// </summary>
        public ReadOnlyCollection<string> Documents {
            get { return m_collDocuments; }
        }

        /// <summary>
        /// A collection of all search results in descending order of relevance.
        /// Populated by <see cref="DocumentsByRelevanceSearcher.GetResults"/>
        /// </summary>
        public ReadOnlyCollection<SearchResult> Results {
            get { return m_collResults; }
        }

        /// <summary>
        /// Empty results for a search that produced no collection; StartIndex is 0.
        /// </summary>
        internal DocumentsByRelevanceResults() {
            m_nStartIndex = 0;
            m_collResults = ListUtility.CreateReadOnlyCollection<SearchResult>();
            m_collDocuments = ListUtility.CreateReadOnlyCollection<string>();
        }

        /// <summary>
        /// The documents found without a search of the index (by their stored references): no search results.
        /// </summary>
        internal DocumentsByRelevanceResults(int nStartIndex, ReadOnlyCollection<string> collDocumentIds) {
            m_nStartIndex = nStartIndex;
            m_collResults = ListUtility.CreateReadOnlyCollection<SearchResult>();
            m_collDocuments = collDocumentIds;
        }

        internal DocumentsByRelevanceResults(int nStartIndex, ReadOnlyCollection<SearchResult> collResults) {
            m_nStartIndex = nStartIndex;
            m_collResults = collResults;
            // One id per result, in the same order as Results, so the same document can appear
            // more than once.
            m_collDocuments = collResults.Select<SearchResult, string>(result => result.DocumentId).ToList().AsReadOnly();
        }
    }
}
