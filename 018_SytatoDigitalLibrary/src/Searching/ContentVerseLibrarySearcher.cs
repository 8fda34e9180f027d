/*
 * Document-sections searcher fixed to content-verse sections. Every constructor chains down to the
 * form taking a preview length. When no length is given it uses Int32.MaxValue instead of the base
 * default of 200, so this limit does not shorten previews.
 */
using System;
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    public sealed class ContentVerseLibrarySearcher : DocumentSectionsByResourceLibrarySearcher
    {
        public ContentVerseLibrarySearcher(LibraryIndex libraryIndex, IComparer<string> cmpDocumentIds, Query query) :
            this(new[] {libraryIndex}, cmpDocumentIds, query)
        {
        }

        public ContentVerseLibrarySearcher(IEnumerable<LibraryIndex> indexes,
            IComparer<string> cmpDocumentIds, Query query)
            : this(indexes, cmpDocumentIds, query, Int32.MaxValue)
        {
        }

        public ContentVerseLibrarySearcher(IEnumerable<LibraryIndex> indexes,
            IComparer<string> cmpDocumentIds, Query query, int nPreviewLength)
            : base(indexes, cmpDocumentIds, query, "content-verse", nPreviewLength)
        {
        }
    }
}
