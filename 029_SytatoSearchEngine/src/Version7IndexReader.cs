/*
 * Reads indexes with file format versions 6 and 7 through TermPostingReader and
 * PostingsFileSearchResultReader. Per-document limits for reading postings come from the document
 * metadata manager through GetMaximumDocumentOffset.
 */
namespace Sytato.SearchEngine {
    using System.Collections.Generic;

    using Sytato.Utility;

    internal sealed class Version7IndexReader : StandardIndexReaderBase {
        public Version7IndexReader(IndexParameters parameters)
            : base(parameters, 6, 7) {}

        /// <summary>
        /// TermPostingReader gets the document count and a delegate that it can call for any
        /// document id.
        /// </summary>
        protected override IPostingReader OpenTermPostingsCore(int termId, IBitReader bitReader) {
            return new TermPostingReader(bitReader, termId, this.DocumentManager.DocumentCount,
                GetMaximumDocumentOffset);
        }

        protected override SearchResultReader CreateSearchResultReaderCore(int queryTermId, IBitReader bitReader,
            int defaultDocumentSectionCount, QueryProcessor.Options options, HashSet<int> setSubTermIds,
            FieldMatcher fieldMatcher, float defaultWeight, MarkupMatcher markupMatcher) {
            return new PostingsFileSearchResultReader(queryTermId, bitReader, defaultDocumentSectionCount,
                this.DocumentManager, options, setSubTermIds, fieldMatcher, this.FieldManager, defaultWeight,
                markupMatcher);
        }

        /// <summary>
        /// Returns the second out value, uCount, from GetMinimumMaximumDocumentOffset; ulOffset is
        /// discarded.
        /// </summary>
        private int GetMaximumDocumentOffset(int documentId) {
            int ulOffset;
            int uCount;
            this.DocumentManager.GetMinimumMaximumDocumentOffset(documentId, out ulOffset, out uCount);

            return uCount;
        }
    }
}
