/*
 * Describes one tile in the tiled frame: the panels it holds, its grid position and span, and an
 * identity. It cannot be changed after construction. The constructor rejects a null sequence and
 * negative indices or spans, and copies the panel ids into a read-only array, so later changes to
 * the source sequence do not reach the tile. A tile built from another keeps that tile's id;
 * otherwise it gets a new one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.Utility.ViewModels
{
    [ObjectiveCVisible]
    public sealed class TiledFrameLayoutTile
    {
        public TiledFrameLayoutTile(IEnumerable<Guid> seqPanelIds, int nColumn, int nRow, int nColumnSpan, int nRowSpan) : this(seqPanelIds, nColumn, nRow, nColumnSpan, nRowSpan, null) { }

        public TiledFrameLayoutTile(IEnumerable<Guid> seqPanelIds, int nColumn, int nRow, int nColumnSpan, int nRowSpan, TiledFrameLayoutTile tileBasedOn)
        {
            // Zero spans are accepted, since only negative values are rejected. The calculator's
            // clamp then gives such a tile zero size.
            if (seqPanelIds == null) throw new ArgumentNullException("seqPanelIds");
            if (nColumn < 0) throw new ArgumentOutOfRangeException("nColumn");
            if (nColumnSpan < 0) throw new ArgumentOutOfRangeException("nColumnSpan");
            if (nRow < 0) throw new ArgumentOutOfRangeException("nRow");
            if (nRowSpan < 0) throw new ArgumentOutOfRangeException("nRowSpan");

            // The sequence is enumerated once, here, and copied.
            m_listPanelIds = seqPanelIds.ToArray().AsReadOnly();
            m_nColumnIndex = nColumn;
            m_nColumnSpan = nColumnSpan;
            m_nRowIndex = nRow;
            m_nRowSpan = nRowSpan;

            // Reusing the id lets a rebuilt tile with new position or panels keep the identity of
            // the one it replaces.
            m_guidTile = tileBasedOn != null ? tileBasedOn.TileId : Guid.NewGuid();
        }

        public ReadOnlyCollection<Guid> PanelIds
        {
            get { return m_listPanelIds; }
        }

        public int ColumnIndex
        {
            get { return m_nColumnIndex; }
        }

        public int ColumnSpan
        {
            get { return m_nColumnSpan; }
        }

        public int RowIndex
        {
            get { return m_nRowIndex; }
        }

        public int RowSpan
        {
            get { return m_nRowSpan; }
        }

        public Guid TileId
        {
            get { return m_guidTile; }
        }

        public bool IsEmpty
        {
            // Empty means the tile holds no panels, regardless of its span.
            get { return m_listPanelIds.Count == 0; }
        }

        private readonly ReadOnlyCollection<Guid> m_listPanelIds;
        private readonly int m_nColumnIndex;
        private readonly int m_nColumnSpan;
        private readonly int m_nRowIndex;
        private readonly int m_nRowSpan;
        private readonly Guid m_guidTile;
    }
}
