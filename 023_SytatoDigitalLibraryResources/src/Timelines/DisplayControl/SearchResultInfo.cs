using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Structure that holds the results of a search in the timeline component.
    /// </summary>
    /// <typeparam name="T">The type of object to be returned from the search.</typeparam>
    internal sealed class SearchResultInfo<T> where T : class
    {
        private readonly string m_strSearchQuery;
        private readonly ReadOnlyCollection<T> m_listSearchHits;

        private int m_nCurIndex;

        /// <summary>
        /// Initializes an instance of <see cref="SearchResultInfo{T}"/>.
        /// </summary>
        /// <param name="strSearchQuery">The string query of the search.</param>
        /// <param name="listSearchHits">A collection of objects which were found from the search.</param>
        public SearchResultInfo(string strSearchQuery, ReadOnlyCollection<T> listSearchHits)
        {
            m_strSearchQuery = strSearchQuery;
            m_listSearchHits = listSearchHits;
            // -1 means no hit is selected. Current returns null until MoveNext or SetCurrentIndex
            // is called.
            m_nCurIndex = -1;
        }

        /// <summary>
        /// Gets an empty instance of <see cref="SearchResultInfo{T}"/>.
        /// </summary>
        public static SearchResultInfo<T> Default
        {
            // Each get returns a new instance, so callers never share one cursor.
            get { return new SearchResultInfo<T>("", ListUtility.CreateReadOnlyCollection<T>()); }
        }

        /// <summary>
        /// Gets the string query.
        /// </summary>
        public string SearchQuery
        {
            get { return m_strSearchQuery; }
        }

        /// <summary>
        /// Gets the collection of search hits.
        /// </summary>
        public ReadOnlyCollection<T> SearchHits
        {
            get { return m_listSearchHits; }
        }

        /// <summary>
        /// Gets the currently selected serch hit.
        /// </summary>
        public T Current
        {
            get
            {
                // An out-of-range index returns null instead of throwing, since SetCurrentIndex
                // accepts any value.
                if (m_listSearchHits != null && m_nCurIndex >= 0 && m_nCurIndex < m_listSearchHits.Count)
                {
                    return m_listSearchHits[m_nCurIndex];
                }

                return default(T);
            }
        }

        /// <summary>
        /// Moves the position to the next search hit.
        /// </summary>
        /// <returns>True if the next search hit was highlighted, false if no hits exist.</returns>
        public bool MoveNext()
        {
            // With 3 hits, starting from -1, the index moves to 0, 1 and 2, then returns false.
            // There is no wrap. With no hits, -1 < -1 fails.
            bool bCanMoveNext = m_listSearchHits != null && m_nCurIndex < m_listSearchHits.Count - 1;
            if (bCanMoveNext)
            {
                m_nCurIndex++;
            }

            return bCanMoveNext;
        }

        /// <summary>
        /// Moves the position to the previous search hit.
        /// </summary>
        /// <returns>True if the previous search hit was highlighted, false if no hits exist.</returns>
        public bool MovePrevious()
        {
            // Stops at index 0. From -1 it returns false.
            bool bCanMovePrevious = m_listSearchHits != null && m_nCurIndex > 0;
            if (bCanMovePrevious)
            {
                m_nCurIndex--;
            }

            return bCanMovePrevious;
        }

        /// <summary>
        /// Sets the current search hit index.
        /// </summary>
        /// <param name="nIndex">The index to set.</param>
        public void SetCurrentIndex(int nIndex)
        {
            // There is no range check. MoveNext and MovePrevious continue from whatever index is
            // set.
            m_nCurIndex = nIndex;
        }
    }
}
