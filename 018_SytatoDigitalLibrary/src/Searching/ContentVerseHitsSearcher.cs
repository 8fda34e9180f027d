/*
 * Single-Searcher hit search over content-verse sections, marked obsolete except when one Searcher
 * is searched on purpose; the constructor only supplies that section type.
 */
using System;
using System.Collections.Generic;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching
{
    [Obsolete("Unless specifically searching one 'Searcher', use ContentVerseHitsLibrarySearcher.")]
    public class ContentVerseHitsSearcher : HitsByResourceSearcher
    {
        public ContentVerseHitsSearcher(Searcher searcher, SearchProcessors searchProcessor,
            IComparer<string> cmpDocumentIds, Query query)
            : base(searcher, searchProcessor, cmpDocumentIds, query, "content-verse")
        {
        }
    }
}
