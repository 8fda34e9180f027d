/*
 * Orders search results by document id, then by position within the document. When no id comparer
 * is given, a case-sensitive comparer for the current format culture is used.
 */
using System.Collections.Generic;
using Sytato.Globalization;


namespace Sytato.SearchEngine
{
    public sealed class SearchResultPositionComparer : IComparer<SearchResult>
	{
        public SearchResultPositionComparer(IComparer<string> cmpDocumentId)
		{
            m_cmpDocumentId = cmpDocumentId ?? System.StringComparer.Create(Culture.Current.FormatCultureInfo, false);
		}

        public int Compare(SearchResult left, SearchResult right)
		{
			int n = m_cmpDocumentId.Compare(left.DocumentId, right.DocumentId);

			if (n == 0)
                n = left.Position.CompareTo(right.Position);

			return n;
		}

        private readonly IComparer<string> m_cmpDocumentId;
	}
}
