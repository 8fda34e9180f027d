using System.Collections.Generic;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Provides an interface for forward iteration of search result hits.
	/// </summary>
	internal abstract class SearchResultHitReader {
		/// <summary>
		/// Retrieves the current search result hit, or null if at the end of the collection.
		/// </summary>
		public abstract SearchResultHit Current { get; }


		/// <summary>
		/// Moves the reader cursor to the next SearchResultHit that is at or after the minimum offset.
		/// </summary>
		/// <param name="minimumOffset">The offset at or after to which to advance the cursor.</param>
		/// <returns>False if the minimum offset could not be moved to; otherwise, true.</returns>
		public abstract bool MoveToNextHit(int minimumOffset);
	}


	/// <summary>
	/// The default, in-memory implementation of the SearchResultHitReader for search results.
	/// </summary>
	internal sealed class StandardSearchResultHitReader : SearchResultHitReader {
		private readonly IList<SearchResultHit> m_hits;
		private int m_index;


		/// <summary>
		/// Constructs a new StandardSearchResultHitReader using the specified hits as input.
		/// </summary>
		/// <param name="hits">The hits to read.</param>
		public StandardSearchResultHitReader(IList<SearchResultHit> hits) {
			// The list is held, not copied. The cursor starts at index 0, so Current is the first
			// hit before any move.
			m_hits = hits;
		}


		/// <summary>
		/// Retrieves the current search result hit, or null if at the end of the collection.
		/// </summary>
		public override SearchResultHit Current {
			get {
				// Past the end, Current yields null rather than throwing.
				if (m_index >= m_hits.Count) {
					return null;
				}

				return m_hits[m_index];
			}
		}


		/// <summary>
		/// Moves the reader cursor to the next SearchResultHit that is at or after the minimum offset.
		/// </summary>
		/// <param name="minimumOffset">The offset at or after to which to advance the cursor.</param>
		/// <returns>False if the minimum offset could not be moved to; otherwise, true.</returns>
		public override bool MoveToNextHit(int minimumOffset) {
			// The cursor always advances at least one hit, even when the current hit already
			// satisfies minimumOffset.
			m_index++;

			// Skipping stops at the first hit whose Offset is at or above minimumOffset. This only
			// skips correctly when hits are ordered by Offset.
			while (m_index < m_hits.Count && m_hits[m_index].Offset < minimumOffset) {
				m_index++;
			}

			return m_index < m_hits.Count;
		}
	}
}
