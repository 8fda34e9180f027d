/*
 * One page of article previews ranked by relevance, together with its start index.
 */
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
	[ObjectiveCVisible]
	public sealed class ArticlesByRelevanceResults
	{
		public int StartIndex { get { return m_nStartIndex; } }
		public ReadOnlyCollection<ResourceArticlePreviewSearchResult> Articles { get { return m_collArticles; } }

		/// <summary>
		/// The empty result has a start index of 0 and an empty collection rather than null, so
		/// callers can enumerate it without a check.
		/// </summary>
		internal ArticlesByRelevanceResults()
		{
			m_collArticles = ListUtility.CreateReadOnlyCollection<ResourceArticlePreviewSearchResult>();
		}

		/// <summary>
		/// The collection is stored as given, not copied.
		/// </summary>
		internal ArticlesByRelevanceResults(int nStartIndex, ReadOnlyCollection<ResourceArticlePreviewSearchResult> collArticles)
		{
			m_nStartIndex = nStartIndex;
			m_collArticles = collArticles;
		}

		private readonly int m_nStartIndex;
		private readonly ReadOnlyCollection<ResourceArticlePreviewSearchResult> m_collArticles;
	}
}
