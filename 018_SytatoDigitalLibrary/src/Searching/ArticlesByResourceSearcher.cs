/*
 * Single-Searcher article search: a document-sections searcher with a null section type, marked
 * obsolete except when one Searcher is searched on purpose.
 */
using System;
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
    [Obsolete("Unless specifically searching one 'Searcher', use ArticlesByResourceLibrarySearcher.")]
    [ObjectiveCVisible]
    public sealed class ArticlesByResourceSearcher : DocumentSectionsByResourceSearcher
    {
        public ArticlesByResourceSearcher(Searcher searcher, SearchProcessors searchProcessor,
            IComparer<string> cmpDocumentIds, Query query)
            : base(searcher, searchProcessor, cmpDocumentIds, query, null)
        {
        }
    }
}
