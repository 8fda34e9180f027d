/*
 * Hit searcher fixed to content-verse sections; the single-index constructor wraps its index in a
 * one-element array and chains to the multi-index form.
 */
using System.Collections.Generic;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching
{
    public class ContentVerseHitsLibrarySearcher : HitsByResourceLibrarySearcher
    {
        public ContentVerseHitsLibrarySearcher(LibraryIndex libraryIndex, IComparer<string> cmpDocumentIds, Query query)
            : this(new[] { libraryIndex }, cmpDocumentIds, query)
        {
        }

        public ContentVerseHitsLibrarySearcher(IEnumerable<LibraryIndex> indexes,
            IComparer<string> cmpDocumentIds, Query query)
            : base(indexes, cmpDocumentIds, query, "content-verse")
        {
        }
    }
}
