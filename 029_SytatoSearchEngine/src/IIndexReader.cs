namespace Sytato.SearchEngine {
    using System;
    using System.Collections.Generic;

    using Sytato.Utility;

    /// <summary>
    /// What the query processor reads from an open index: its document metadata, fields, lexicon
    /// and postings.
    /// </summary>
    internal interface IIndexReader : IDisposable {
        IDocumentMetadataManager DocumentMetadataManager { get; }

        FieldManager FieldManager { get; }

        Lexicon Lexicon { get; }

        IPostingReader OpenTermPostings(int termId, long fileOffset);

        IBitReader OpenBitReader(int termId, long fileOffset);

        SearchResultReader CreateSearchResultReader(int queryTermId, IBitReader bitReader,
            int defaultDocumentSectionCount, QueryProcessor.Options options, HashSet<int> setSubTermIds,
            FieldMatcher fieldMatcher, float defaultWeight, MarkupMatcher markupMatcher);
    }
}
