using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching {
	/// <summary>Represents a summary of the result of a search operation performed on one or more resources.</summary>
	[ObjectiveCVisible]
	public sealed class SearchResultSummary {
		/// <summary>
		/// Shared instance with every count zero; it can be shared because all fields are read-only
		/// once constructed.
		/// </summary>
		internal static readonly SearchResultSummary Empty = new SearchResultSummary(0, 0, 0, 0);

		private readonly int m_nArticleCount;
		private readonly int m_nHitCount;
		private readonly int m_nPageCount;
		private readonly int m_nResourceCount;

		/// <summary>Gets the number of results that are pages.</summary>
		public int ResultCount {
			get { return m_nPageCount; }
		}

		/// <summary>Gets the number of results that are articles.</summary>
		public int ArticleCount {
			get { return m_nArticleCount; }
		}

		/// <summary>Gets the total number of search hits.</summary>
		public int HitCount {
			get { return m_nHitCount; }
		}

		/// <summary>Gets the number of resources that were searched.</summary>
		public int ResourceCount {
			get { return m_nResourceCount; }
		}

		internal SearchResultSummary(int nResultCount, int nArticleCount, int nHitCount, int nResourceCount) {
			m_nArticleCount = nArticleCount;
			m_nHitCount = nHitCount;
			// The first argument fills the page count, which ResultCount returns; the other three
			// arguments map to the fields of the same name.
			m_nPageCount = nResultCount;
			m_nResourceCount = nResourceCount;
		}
	}
}
