/*
 * Orders search results by ascending score. Ties fall back to document id and then position, both
 * compared in reverse, so among equal scores the later ids and positions sort first.
 */
using System.Collections.Generic;
using Sytato.Globalization;


namespace Sytato.SearchEngine
{
    internal sealed class SearchResultScoreComparer : IComparer<SearchResult>
	{
        public SearchResultScoreComparer(IComparer<string> cmpDocumentId)
		{
            m_cmpDocumentId = cmpDocumentId ?? System.StringComparer.Create(Culture.Current.FormatCultureInfo, false);
		}

        public int Compare(SearchResult left, SearchResult right)
		{
			// Example: scores 5 and 3 give 2, so the left result sorts after the right one; a
			// difference outside int range throws OverflowException.
			int n = checked(left.Score - right.Score);

			if (n == 0)
				n = m_cmpDocumentId.Compare(right.DocumentId, left.DocumentId);

			if (n == 0)
                n = right.Position.CompareTo(left.Position);

			return n;
		}

        private readonly IComparer<string> m_cmpDocumentId;
	}
}
