/*
 * Maps a grid layout of tiles onto pixel geometry. The constructor spreads the available size plus
 * one divider thickness evenly over the layout's columns and rows, so each cell includes one
 * trailing divider. Tile sizes, tile rectangles, nearest-divider indices and hit tests are all
 * derived from that cell size. GetTilesAtBoundaryPoint scans the layout's tiles and tests strips
 * around their east and south edges to find which tiles border a point, including points where two
 * dividers cross.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Sytato.Utility.ViewModels
{
    [ObjectiveCVisible]
    public sealed class TiledFrameCalculator
    {
        public TiledFrameCalculator(TiledFrameLayout layout, Size sizeAvailable, Size sizeBoundary)
        {
            m_layout = layout;
            m_sizeAvailable = sizeAvailable;
            m_sizeBoundary = sizeBoundary;

            // Example: width 300, divider 4 and 3 columns give (300+4)/3 = 101.33 per cell. Each
            // one-column tile is then 97.33 wide, and 3 × 97.33 + 2 × 4 = 300 fills the space
            // exactly.
            m_sizeCell = new Size(
                (sizeAvailable.Width + sizeBoundary.Width) / layout.Settings.Columns,
                (sizeAvailable.Height + sizeBoundary.Height) / layout.Settings.Rows
            );
        }

        public TiledFrameLayout Layout
        {
            get { return m_layout; }
        }

        public Size AvailableSize
        {
            get { return m_sizeAvailable; }
        }

        public Size BoundarySize
        {
            get { return m_sizeBoundary; }
        }

        public Size CellSize
        {
            get { return m_sizeCell; }
        }

        public Size GetTileSize(TiledFrameLayoutTile tile)
        {
            // One divider is subtracted because the cell size includes a trailing divider. A
            // two-column span with cell 101.33 and divider 4 is 198.67 wide. The clamp at 0 keeps
            // a zero span from giving a negative size.
            return new Size(
                Math.Max(
                    0,
                    m_sizeCell.Width * tile.ColumnSpan
                        - m_sizeBoundary.Width
                ),
                Math.Max(
                    0,
                    m_sizeCell.Height * tile.RowSpan
                        - m_sizeBoundary.Height
                )
            );
        }

        public Rect GetTileRectangle(TiledFrameLayoutTile tile)
        {
            // With the numbers above, a tile in column 1 starts at x = 101.33, just after column
            // 0's tile (0 to 97.33) and its divider (97.33 to 101.33).
            Point ptLocation = new Point(
                m_sizeCell.Width * tile.ColumnIndex,
                m_sizeCell.Height * tile.RowIndex
            );

            return new Rect(ptLocation, GetTileSize(tile));
        }

        public int GetNearestHorizontalBoundaryRowIndex(Point ptCursor)
        {
            // Divider i lies just above row i and is centred at i × cell − divider/2. Adding half
            // the divider, dividing by the cell height and adding .5 before truncating therefore
            // rounds to the nearest divider. Example with cell 101.33 and divider 4: y = 99 gives
            // 1.497, so index 1; y = 40 gives 0.914, so index 0.
            return (int)((ptCursor.Y + m_sizeBoundary.Height / 2.0) / m_sizeCell.Height + .5);
        }

        public int GetNearestVerticalBoundaryColumnIndex(Point ptCursor)
        {
            return (int)((ptCursor.X + m_sizeBoundary.Width / 2.0) / m_sizeCell.Width + .5);
        }

        public void GetTilesAtBoundaryPoint(
            Point point,
            out TiledFrameLayoutTile tileWest,
            out TiledFrameLayoutTile tileNorth,
            TiledFrameBoundaryBuffer buffer
        )
        {
            // A Found flag means the point lies in the chosen buffer strip, and a Near flag means
            // it lies in the wider standard strip inflated by a fixed margin. Once an exact hit is
            // found on one axis, that axis is no longer tested. The loop stops when one axis has
            // an exact hit and the other at least a near hit.
            bool bFoundVertical = false;
            bool bFoundVerticalNear = false;
            bool bFoundHorizontal = false;
            bool bFoundHorizontalNear = false;
            bool bFoundBoth = false;

            TiledFrameLayoutTile tileWestNear = null, tileNorthNear = null;

            foreach (var tile in Layout.Tiles)
            {
                Rect rectCell = GetTileRectangle(tile);

                // Only tiles that do not reach the last column are tested, so the frame's outer
                // right edge never counts as a divider.
                if (!bFoundVertical && tile.ColumnIndex + tile.ColumnSpan < Layout.Settings.Columns)
                {
                    bFoundVertical = IsPointOnEastBoundary(point, rectCell, buffer);

                    // Each near match overwrites tileWestNear until an exact hit stops further
                    // vertical tests. The recorded tile is therefore the exact one, or else the
                    // last near one.
                    if (bFoundVertical || IsPointNearEastBoundary(point, rectCell))
                    {
                        bFoundVerticalNear = true;
                        tileWestNear = tile;
                    }
                }

                if (!bFoundHorizontal && tile.RowIndex + tile.RowSpan < Layout.Settings.Rows)
                {
                    bFoundHorizontal = IsPointOnSouthBoundary(point, rectCell, buffer);

                    if (bFoundHorizontal || IsPointNearSouthBoundary(point, rectCell))
                    {
                        bFoundHorizontalNear = true;
                        tileNorthNear = tile;
                    }
                }

                // When the loop ends without this break, bFoundBoth is false. A near match on an
                // axis is then reported only if that axis also had an exact hit.
                bFoundBoth = bFoundHorizontal && bFoundVerticalNear
                    || bFoundVertical && bFoundHorizontalNear;

                if (bFoundBoth) break;
            }

            if (bFoundBoth || bFoundVertical)
            {
                tileWest = tileWestNear;
            }
            else
            {
                tileWest = null;
            }

            if (bFoundBoth || bFoundHorizontal)
            {
                tileNorth = tileNorthNear;
            }
            else
            {
                tileNorth = null;
            }
        }

        /// <summary>
        /// Points inside a divider gap fall in no tile rectangle and give null. If the divider size
        /// is zero, tiles share edges and the first tile in layout order wins, because
        /// Rect.Contains includes edges.
        /// </summary>
        public void GetTileAtPoint(Point ptCursor, out TiledFrameLayoutTile tile)
        {
            foreach (var tileLayout in Layout.Tiles)
            {
                Rect rectArrange = GetTileRectangle(tileLayout);

                if (rectArrange.Contains(ptCursor))
                {
                    tile = tileLayout;
                    return;
                }
            }

            tile = null;
        }

        /// <summary>
        /// The strip is centred on the tile's right edge, where the divider begins. With divider 4,
        /// Standard spans Right−8 to Right+8 and Double spans Right−16 to Right+16.
        /// </summary>
        private Rect GetEastBoundary(Rect rectArrange, TiledFrameBoundaryBuffer intersection)
        {
            return new Rect(
                rectArrange.Right - m_sizeBoundary.Width * (intersection == TiledFrameBoundaryBuffer.Double ? c_fNearIntersectionBoundaryWidths : 2.0),
                rectArrange.Top,
                m_sizeBoundary.Width * (intersection == TiledFrameBoundaryBuffer.Double ? 2.0 * c_fNearIntersectionBoundaryWidths : 4.0),
                rectArrange.Height
            );
        }

        private Rect GetSouthBoundary(Rect rectArrange, TiledFrameBoundaryBuffer intersection)
        {
            return new Rect(
                rectArrange.Left,
                rectArrange.Bottom - m_sizeBoundary.Height * (intersection == TiledFrameBoundaryBuffer.Double ? c_fNearIntersectionBoundaryWidths : 2.0),
                rectArrange.Width,
                m_sizeBoundary.Height * (intersection == TiledFrameBoundaryBuffer.Double ? 2.0 * c_fNearIntersectionBoundaryWidths : 4.0)
            );
        }

        private bool IsPointOnEastBoundary(Point ptCursor, Rect rectArrange, TiledFrameBoundaryBuffer intersection)
        {
            return GetEastBoundary(rectArrange, intersection).Contains(ptCursor);
        }

        private bool IsPointOnSouthBoundary(Point ptCursor, Rect rectArrange, TiledFrameBoundaryBuffer intersection)
        {
            return GetSouthBoundary(rectArrange, intersection).Contains(ptCursor);
        }

        private bool IsPointNearEastBoundary(Point ptCursor, Rect rectArrange)
        {
            Rect rectBoundary = GetEastBoundary(rectArrange, TiledFrameBoundaryBuffer.Standard);

            // The constant is used here as an absolute margin, 4 on each side across the strip and
            // 5 along it, not as a multiple of the divider width. The extra length along the strip
            // lets points in the crossing gap beyond the tile's end count as near.
            rectBoundary.Inflate(c_fNearIntersectionBoundaryWidths, c_fNearIntersectionBoundaryWidths + 1);

            return rectBoundary.Contains(ptCursor);
        }

        private bool IsPointNearSouthBoundary(Point ptCursor, Rect rectArrange)
        {
            Rect rectBoundary = GetSouthBoundary(rectArrange, TiledFrameBoundaryBuffer.Standard);

            rectBoundary.Inflate(c_fNearIntersectionBoundaryWidths, c_fNearIntersectionBoundaryWidths + 1);

            return rectBoundary.Contains(ptCursor);
        }

        private const double c_fNearIntersectionBoundaryWidths = 4.0;

        private readonly TiledFrameLayout m_layout;

        private readonly Size m_sizeAvailable;
        private Size m_sizeBoundary;
        private Size m_sizeCell;
    }
}
