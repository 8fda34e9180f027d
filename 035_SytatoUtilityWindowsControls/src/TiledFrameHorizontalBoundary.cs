/*
 * Stores a row index, a starting column index and a column span, set once in the constructor and
 * read back through get-only properties.
 */
namespace Sytato.Utility.Windows.Controls
{
    public sealed class TiledFrameHorizontalBoundary
    {
        /// <summary>
        /// No values are checked, so negative or zero arguments are stored unchanged.
        /// </summary>
        public TiledFrameHorizontalBoundary( int nRowIndex, int nColumnIndex, int nColumnSpan )
        {
            m_nRowIndex = nRowIndex;
            m_nColumnIndex = nColumnIndex;
            m_nColumnSpan = nColumnSpan;
        }
        
        public int RowIndex { get { return m_nRowIndex; } }
        public int ColumnIndex { get { return m_nColumnIndex; } }
        public int ColumnSpan { get { return m_nColumnSpan; } }

        private int m_nRowIndex, m_nColumnIndex, m_nColumnSpan;
    }
}
