/*
 * Holds a column index, a starting row index and a row span as a value that cannot change once
 * built.
 */
namespace Sytato.Utility.Windows.Controls {

    public sealed class TiledFrameVerticalBoundary {

        /// <summary>
        /// Values are stored as given; unlike TiledFrameLayoutTile, negative numbers are not
        /// rejected.
        /// </summary>
        public TiledFrameVerticalBoundary(int nColumnIndex, int nRowIndex, int nRowSpan) {
            m_nColumnIndex = nColumnIndex;
            m_nRowIndex = nRowIndex;
            m_nRowSpan = nRowSpan;
        }

        public int ColumnIndex {
            get {
                return m_nColumnIndex;
            }
        }

        public int RowIndex {
            get {
                return m_nRowIndex;
            }
        }

        public int RowSpan {
            get {
                return m_nRowSpan;
            }
        }

        private int m_nColumnIndex;

        private int m_nRowIndex;

        private int m_nRowSpan;

    }

}
