using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;


namespace Sytato.SearchEngine
{
	/// <summary>
	/// Represents a matched document returned during a search.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class SearchResult
	{
		private readonly string m_strDocumentId;
		private readonly SearchResultPosition m_position;
		private readonly int m_nSectionLength;
		private readonly SearchResultHit[] m_aHits;
		private readonly int m_nHitCount;


		#region Constructors

		internal SearchResult(string strDocumentId, SearchResultPosition position, int nSectionLength, IList<SearchResultHit> listHits, int? nMaxHits)
		{
			m_strDocumentId = strDocumentId;
			m_position = position;
			m_nSectionLength = nSectionLength;
			// HitCount keeps the full number of hits even when fewer are stored. For example, 10
			// hits with nMaxHits 3 give HitCount 10 and three stored hits. A null nMaxHits stores
			// all of them.
			m_nHitCount = listHits.Count;

			int nHitsToStore = nMaxHits.HasValue ? Math.Min(listHits.Count, nMaxHits.Value) : listHits.Count;
			m_aHits = new SearchResultHit[nHitsToStore];
			ListUtility.CopyTo(listHits, 0, m_aHits, 0, m_aHits.Length);
		}

		internal SearchResult(string documentId, SearchResultPosition position, int nSectionLength, int hitCount, IEnumerable<SearchResultHit> hits)
		{
			m_strDocumentId = documentId;
			m_position = position;
			m_nSectionLength = nSectionLength;
			// The count comes from the caller and is not compared with the number of hits
			// supplied.
			m_nHitCount = hitCount;
			m_aHits = hits.ToArray();
		}
		#endregion


		/// <summary>
		/// Gets the ID of the document this search result refers to.
		/// </summary>
		public string DocumentId
		{
			get { return m_strDocumentId; }
		}

		/// <summary>
		/// Gets the section offset of the matched document section.
		/// </summary>
		public int SectionOffset
		{
			get { return m_position.SectionOffset; }
		}

		/// <summary>
		/// Gets the section length of the matched document section.
		/// </summary>
		public int SectionLength
		{
			get { return m_nSectionLength; }
		}

		/// <summary>
		/// Gets or sets the numeric score of this document.
		/// </summary>
		/// <remarks>
		/// <para>The score is populated by searches that support scoring. The higher the score of this document, the higher the document's relevance to the search query.</para>
		/// </remarks>
		public int Score { get; internal set; }

		/// <summary>
		/// Gets the total number of hits returned from the search, regardless of the section slice.
		/// </summary>
		public int HitCount
		{
			get { return this.m_nHitCount; }
		}

		/// <summary>
		/// Gets a list of hits matched during the search.
		/// </summary>
		public IList<SearchResultHit> Hits
		{
			// The array is wrapped read-only so callers cannot alter the stored hits.
			get { return ListUtility.AsReadOnly(m_aHits); }
		}

		internal SearchResultPosition Position
		{
			get { return m_position; }
		}

	}
}
