/*
 * Describes one tile of a tiled frame layout: a block of grid cells given by a column and row
 * index plus spans, holding an ordered list of panel ids. An instance cannot change once built. To
 * describe a changed tile, a new instance can be built with the old one as tileBasedOn, which
 * carries the old TileId over so both share one identity. IsEmpty depends only on the panel list
 * and not on the spans.
 */
using System;
using System.Collections.Generic;

namespace Sytato.Utility.Windows.Controls {

    public sealed class TiledFrameLayoutTile {

        /// <summary>
        /// Chains to the full constructor with no base tile, so the new tile gets a fresh TileId.
        /// </summary>
        public TiledFrameLayoutTile(System.Collections.Generic.IEnumerable<System.Guid> collPanelIds, int nColumn, int nRow, int nColumnSpan, int nRowSpan)
            : this(collPanelIds, nColumn, nRow, nColumnSpan, nRowSpan, (TiledFrameLayoutTile)null) {
        }

        public TiledFrameLayoutTile(System.Collections.Generic.IEnumerable<System.Guid> collPanelIds, int nColumn,
            int nRow, int nColumnSpan, int nRowSpan, TiledFrameLayoutTile tileBasedOn) {
            // Null ids throw ArgumentNullException, and a negative index or span throws
            // ArgumentOutOfRangeException. A span of zero is accepted.
            if ((object)collPanelIds == null) {
                throw new System.ArgumentNullException("collPanels");
            }
            if (nColumn < 0) {
                throw new ArgumentOutOfRangeException("nColumn");
            }
            if (nColumnSpan < 0) {
                throw new ArgumentOutOfRangeException("nColumnSpan");
            }
            if (nRow < 0) {
                throw new ArgumentOutOfRangeException("nRow");
            }
            if (nRowSpan < 0) {
                throw new ArgumentOutOfRangeException("nRowSpan");
            }
            // Copies the ids into a new list, so later changes to the caller's sequence do not
            // reach the tile. Order is kept and duplicate ids are not removed.
            m_collPanelIds = new System.Collections.ObjectModel.ReadOnlyCollection<System.Guid>(new List<Guid>(collPanelIds));
            m_nColumnIndex = nColumn;
            m_nColumnSpan = nColumnSpan;
            m_nRowIndex = nRow;
            m_nRowSpan = nRowSpan;
            // When tileBasedOn is given, the new tile reuses its identity. Otherwise NewGuid makes
            // a new one.
            m_guidTile = tileBasedOn != null ? tileBasedOn.TileId : System.Guid.NewGuid();
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<System.Guid> PanelIds {
            get {
                return m_collPanelIds;
            }
        }

        public int ColumnIndex {
            get {
                return m_nColumnIndex;
            }
        }

        public int ColumnSpan {
            get {
                return m_nColumnSpan;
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

        public System.Guid TileId {
            get {
                return m_guidTile;
            }
        }

        /// <summary>
        /// True for a tile with no panel ids, whatever its position and spans.
        /// </summary>
        public bool IsEmpty {
            get {
                return m_collPanelIds.Count == 0;
            }
        }

        private System.Collections.ObjectModel.ReadOnlyCollection<System.Guid> m_collPanelIds;

        private int m_nColumnIndex;

        private int m_nColumnSpan;

        private int m_nRowIndex;

        private int m_nRowSpan;

        private Guid m_guidTile;

    }

}
