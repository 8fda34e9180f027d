/*
 * Supplies the skip-list posting and search-result readers on top of StandardIndexReaderBase. The
 * base constructor accepts only versions 8, 9, 10 and 11.
 */
namespace Sytato.SearchEngine {
    using System.Collections.Generic;

    using Sytato.Utility;

    /// <summary>
    /// Reader for file-format versions 8 to 11, which read postings through skip lists.
    /// </summary>
    internal sealed class Version10IndexReader : StandardIndexReaderBase {
        public Version10IndexReader(IndexParameters parameters) : base(parameters, 8, 9, 10, 11) {}

        /// <summary>
        /// The document manager is cast to ISimpleDocumentMetadataManager, so a manager that
        /// doesn't implement it throws InvalidCastException here.
        /// </summary>
        protected override IPostingReader OpenTermPostingsCore(int termId, IBitReader bitReader) {
            return new SkipListTermPostingReader(bitReader, termId,
                (ISimpleDocumentMetadataManager)this.DocumentManager);
        }

        protected override SearchResultReader CreateSearchResultReaderCore(int queryTermId, IBitReader bitReader,
            int defaultDocumentSectionCount, QueryProcessor.Options options, HashSet<int> setSubTermIds,
            FieldMatcher fieldMatcher, float defaultWeight, MarkupMatcher markupMatcher) {
            // Passes the shared document and field managers along with the query options and
            // matchers.
            return new SkipListPostingSearchResultReader(queryTermId, bitReader, defaultDocumentSectionCount,
                this.DocumentManager, options, setSubTermIds, fieldMatcher, this.FieldManager, defaultWeight,
                markupMatcher);
        }
    }
}
