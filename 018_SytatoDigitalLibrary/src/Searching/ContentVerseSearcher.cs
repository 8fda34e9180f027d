/*
 * Single-Searcher form of the content-verse section search, marked obsolete except when one
 * Searcher is searched on purpose. Without an explicit length the preview limit is Int32.MaxValue,
 * and the section type is always content-verse.
 */
using System;
using System.Collections.Generic;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching
{
    [Obsolete("Unless specifically searching one 'Searcher', use ContentVerseLibrarySearcher.")]
    public sealed class ContentVerseSearcher : DocumentSectionsByResourceSearcher
    {
        public ContentVerseSearcher(Searcher searcher, SearchProcessors searchProcessor,
            IComparer<string> cmpDocumentIds, Query query) : this(searcher, searchProcessor, cmpDocumentIds, query,
                Int32.MaxValue)
        {
        }

        public ContentVerseSearcher(Searcher searcher, SearchProcessors searchProcessor,
            IComparer<string> cmpDocumentIds, Query query, int nPreviewLength)
            : base(searcher, searchProcessor, cmpDocumentIds, query, "content-verse", nPreviewLength)
        {
        }
    }
}
