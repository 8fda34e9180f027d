using System;
using System.Windows;

namespace Sytato.Utility.Windows.Controls {
  /// <summary>
  /// Calculates Geometry for the Arrangement Mechanism.
  /// </summary>
  /// <remarks>
  /// An instance of this class is created whenever the arrangement mechanism needs to know
  /// something about arrangement modes, tiles, or boundaries.  This class uses the pattern of an
  /// immutable data snapshot. In other words, the return values of its various Get* methods stay
  /// valid until a new instance of this class is created.
  /// 
  /// Coordinate data is relative to the client area root <see cref="UIElement"/>, which is the
  /// outer bounds of the client area.
  /// </remarks>
  internal sealed class TiledFrameCalculator {

    /// <summary>
    /// The amount of buffer space that is on either side of a boundary that is also near an
    /// intersection.  This is measured in the number of boundary widths.
    /// </summary>
    const double s_fNearIntersectionBoundaryWidths = 4; // value was experimentally determined.

    /// <summary>
    /// These values are set once in the constructor and never changed, which keeps earlier results
    /// valid.
    /// </summary>
    TiledFrameLayout   m_layout;
    Size          m_sizeAvailable;
    Size          m_sizeBoundary;
    Size          m_sizeCell;

    /// <summary>
    /// Construct a <see cref="TiledFrameCalculator"/>.
    /// </summary>
    /// <param name="layout">The <see cref="TiledFrameLayout"/> to use for this instance.</param>
    /// <param name="sizeAvailable">
    /// The total size of tiled layout space, excluding boundaries.
    /// </param>
    /// <param name="sizeBoundary">
    /// The size of tile boundaries.
    /// </param>
    public TiledFrameCalculator(TiledFrameLayout layout, Size sizeAvailable, Size sizeBoundary) {
      m_layout = layout;
      m_sizeAvailable = sizeAvailable;
      m_sizeBoundary = sizeBoundary;
      // Each cell holds one tile plus one trailing boundary, and n columns have only n - 1
      // boundaries, so one boundary is added back before dividing. For example, width 300,
      // boundary 6 and 3 columns give (300 + 6) / 3 = 102 per cell, so each tile is 96 and 3 * 96
      // + 2 * 6 = 300. A Columns or Rows value of zero yields an infinite cell size, not an
      // exception.
      m_sizeCell = new Size(
        (sizeAvailable.Width + sizeBoundary.Width) / layout.Settings.Columns,
        (sizeAvailable.Height + sizeBoundary.Height) / layout.Settings.Rows
      );
    }

    /// <summary>
    /// Gets the <see cref="TiledFrameLayout"/> that was given to the constructor.
    /// </summary>
    public TiledFrameLayout Layout { get { return m_layout; } }

    /// <summary>
    /// Gets the available size that was given to the constructor.
    /// </summary>
    public Size AvailableSize { get { return m_sizeAvailable; } }

    /// <summary>
    /// Gets the boundary size that was given to the constructor.
    /// </summary>
    public Size BoundarySize { get { return m_sizeBoundary; } }

    /// <summary>
    /// Gets the size of a single cell.
    /// </summary>
    public Size CellSize { get { return m_sizeCell; } }

    /// <summary>
    /// Gets the size of the specified tile.
    /// </summary>
    /// <param name="tile">The tile for which to find the size.</param>
    /// <returns>The size of the specified <see cref="TiledFrameLayoutTile"/>.</returns>
    public Size GetTileSize(TiledFrameLayoutTile tile) {
      // Removes this tile's trailing boundary. The clamp keeps a tile at zero size when the
      // boundary is larger than the cell.
      return new Size(
        Math.Max(0, m_sizeCell.Width * tile.ColumnSpan - m_sizeBoundary.Width),
        Math.Max(0, m_sizeCell.Height * tile.RowSpan - m_sizeBoundary.Height)
      );
    }

    /// <summary>
    /// Gets the rect of the specified tile.
    /// </summary>
    /// <param name="tile">The tile for which to find the rect.</param>
    /// <returns>The <see cref="Rect"/> of the specified <see cref="TiledFrameLayoutTile"/>.</returns>
    public Rect GetTileRectangle(TiledFrameLayoutTile tile) {
      // A tile starts at a whole multiple of the cell size. A tile in column 1 starts at 102, just
      // past the 96-wide tile and 6-wide gap in column 0.
      return new Rect(
        new Point(
          m_sizeCell.Width * tile.ColumnIndex,
          m_sizeCell.Height * tile.RowIndex
        ),
        GetTileSize(tile)
      );
    }

    /// <summary>
    /// Gets the row index of the boundary nearest the specified point.
    /// </summary>
    /// <param name="ptCursor">A point near a row boundary.</param>
    /// <returns>
    /// The row index of the boundary nearest the specified point.  Zero is the first boundary
    /// after row zero.  One is the second.
    /// </returns>
    public int GetNearestHorizontalBoundaryRowIndex(Point ptCursor) {
      // Adding half a boundary and then 0.5 before truncating rounds to the nearest multiple of
      // the cell height. With cell 102 and boundary 6, Y = 99 gives (99 + 3) / 102 + 0.5 = 1.5, so
      // the result is 1. Negative sums truncate toward zero.
      return (int)((ptCursor.Y + m_sizeBoundary.Height / 2) / m_sizeCell.Height + 0.5);
    }

    /// <summary>
    /// Gets the column index of the boundary nearest the specified point.
    /// </summary>
    /// <param name="ptCursor">A point near a column boundary.</param>
    /// <returns>
    /// The column index of the boundary nearest the specified point.  Zero is the first boundary
    /// after column zero.  One is the second.
    /// </returns>
    public int GetNearestVerticalBoundaryColumnIndex(Point ptCursor) {
      return (int)((ptCursor.X + m_sizeBoundary.Width / 2) / m_sizeCell.Width + 0.5);
    }

    /// <summary>
    /// Finds the tiles that span the specified point, where a standard of closeness is used
    /// to find that the point is near or at one or more tile boundaries.
    /// </summary>
    /// <param name="point">The point to use to find the tiles.</param>
    /// <param name="tileWest">The tile that spans the point from the West or null.</param>
    /// <param name="tileNorth">The tile that spans the point from the North or null.</param>
    /// <param name="buffer">
    /// The type of buffer to use to consider how much of the nearby region can be considered a
    /// target.
    /// </param>
    /// <remarks>
    /// This method is used to determine whether or not a target tile or pair of tiles exists
    /// near the mouse position. (These tiles are the ones touched by the boundary line that is
    /// being dragged around).
    /// </remarks>
    public void GetTilesAtBoundaryPoint(Point point, out TiledFrameLayoutTile tileWest,
    out TiledFrameLayoutTile tileNorth, TiledFrameBoundaryBuffer buffer) {
      bool
        bLeftTouch = false,       // set true if point is on a east/west boundary
        bLeftNearTouch = false,   // set true if point is near a point in an east/west boundary
        bRightTouch = false,      // set true if point is on a north/south boundary
        bRightNearTouch = false,  // set true if point is near a point in a north/south boundary
        bIntersectionNear = false; // set true if both a nearTouch/Touch combination occurred

      // This assumes that the buffer space can never overlap two or more boundaries and that
      // both the touch buffer and the near buffer are in the same directions at the same time.
      TiledFrameLayoutTile
        tileNullableWest = null,  // set to the tile on the east/west boundary
        tileNullableNorth = null; // set to the tile on the north/south boundary

      // Find the west/north boundary that we are touching or near.
      foreach (TiledFrameLayoutTile tileTest in m_layout.Tiles) {
        Rect rectArrange = GetTileRectangle(tileTest);

        // Tiles that reach the last column are skipped because their east edge is the frame edge
        // and has no divider to drag. Once an exact touch is found, this guard stops the kept west
        // tile from being replaced.
        if (!bLeftTouch && tileTest.ColumnIndex + tileTest.ColumnSpan < m_layout.Settings.Columns) {
          // test to see if we are near or on a right side boundary (the left tile is the "match")
          bLeftTouch = IsPointOnEastBoundary(point, rectArrange, buffer);
          // A touch also counts as near, so the tile is stored even when it is only near. It is
          // reported only if the touch or crossing test below holds.
          if (bLeftTouch || IsPointNearEastBoundary(point, rectArrange)) {
            bLeftNearTouch = true;
            tileNullableWest = tileTest;
          }
        }

        // Tiles that reach the last row have no divider below them, so they are skipped.
        if (!bRightTouch && tileTest.RowIndex + tileTest.RowSpan < m_layout.Settings.Rows) {
          // test to see if we are near or on a bottom boundary (the top tile is the "match")
          bRightTouch = IsPointOnSouthBoundary(point, rectArrange, buffer);
          if (bRightTouch || IsPointNearSouthBoundary(point, rectArrange)) {
            bRightNearTouch = true;
            tileNullableNorth = tileTest;
          }
        }

        // A crossing is reported only when one axis is touched exactly and the other is at least
        // near. The loop stops at the first such tile, so later tiles cannot replace the tiles
        // already kept.
        bIntersectionNear = (bRightTouch && bLeftNearTouch) || (bLeftTouch && bRightNearTouch);
        if (bIntersectionNear) {
          break;  // we know everything we need to know
        }
      }

      // A tile that is only near its boundary, with no crossing, is dropped so that it does not
      // start a drag.
      if (bIntersectionNear || bLeftTouch) {
        tileWest = tileNullableWest;
      } else {
        tileWest = null;
      }

      if (bIntersectionNear || bRightTouch) {
        tileNorth = tileNullableNorth;
      } else {
        tileNorth = null;
      }
    }

    /// <summary>
    /// Gets the tile that spans the specified point.  If none apply, null is returned.
    /// </summary>
    /// <param name="ptCursor">The point that must span the final tile.</param>
    /// <param name="tile">
    /// The tile that spans the point specified.  If none could apply, null is returned.
    /// </param>
    /// <param name="rectTile">
    /// The rect of the tile that spans the point specified.  If none could apply,
    /// <see cref="Rect.Empty"/> is returned.
    /// </param>
    public void GetTileAtPoint(Point ptCursor, out TiledFrameLayoutTile tile, out Rect rectTile) {
      foreach (TiledFrameLayoutTile tileTemp in m_layout.Tiles) {
        Rect rectArrange = GetTileRectangle(tileTemp);

        // Rect.Contains includes the edges, and the first tile in list order wins. A point inside
        // a boundary gap matches no tile.
        if (rectArrange.Contains(ptCursor)) {
          tile = tileTemp;
          rectTile = rectArrange;
          return;
        }
      }
      // Reached for points in gaps or outside the layout, including when the layout has no tiles.
      tile = null;
      rectTile = Rect.Empty;
    }

    /// <summary>
    /// Gets the boundary rectangle that is to the right of the specified rectangle.
    /// </summary>
    /// <param name="rectArrange">The rectangle for which to find the boundary rectangle.</param>
    /// <param name="intersection">
    /// If true, finds the entire boundary, including area near arrangement mode intersections.
    /// </param>
    /// <returns>The boundary rectangle.</returns>
    Rect GetEastBoundary(Rect rectArrange, TiledFrameBoundaryBuffer intersection) {
      // The standard strip spans one boundary width on each side of the tile's right edge. That
      // covers the gap before the next tile plus an equal margin inside this tile. With width 6
      // and Right 96 it spans 90 to 102. Double spans two widths on each side, so the same tile
      // gives 84 to 108. The strip is as tall as the tile only.
      return new Rect(
        rectArrange.Right - m_sizeBoundary.Width * (intersection == TiledFrameBoundaryBuffer.Double ? 2 : 1),
        rectArrange.Top,
        m_sizeBoundary.Width * (intersection == TiledFrameBoundaryBuffer.Double ? 4 : 2),
        rectArrange.Height);
    }

    /// <summary>
    /// Gets the boundary rectangle that is below the specified rectangle.
    /// </summary>
    /// <param name="rectArrange">The rectangle for which to find the boundary rectangle.</param>
    /// <param name="intersection">
    /// If true, finds the entire boundary, including area near arrangement mode intersections.
    /// </param>
    /// <returns>The boundary rectangle.</returns>
    Rect GetSouthBoundary(Rect rectArrange, TiledFrameBoundaryBuffer intersection) {
      // The same layout as the east strip, turned to run along the bottom edge. With height 6 and
      // Bottom 96 the standard strip spans 90 to 102 and Double spans 84 to 108.
      return new Rect(
        rectArrange.Left,
        rectArrange.Bottom - m_sizeBoundary.Height * (intersection == TiledFrameBoundaryBuffer.Double ? 2 : 1),
        rectArrange.Width,
        m_sizeBoundary.Height * (intersection == TiledFrameBoundaryBuffer.Double ? 4 : 2));
    }

    /// <summary>
    /// Determines whether or not the specified point is on the east boundary.
    /// </summary>
    /// <param name="ptCursor">The point to check.</param>
    /// <param name="rectArrange">The rectangle of the tile to check.</param>
    /// <param name="intersection">
    /// If true, uses a wider definition to include area near arrangement mode intersections.
    /// </param>
    /// <returns>
    /// True if the specified point is on the east boundary; otherwise, false.
    /// </returns>
    bool IsPointOnEastBoundary(Point ptCursor, Rect rectArrange,
    TiledFrameBoundaryBuffer intersection) {
      return GetEastBoundary(rectArrange, intersection).Contains(ptCursor);
    }

    /// <summary>
    /// Determines whether or not the specified point is on the south boundary.
    /// </summary>
    /// <param name="ptCursor">The point to check.</param>
    /// <param name="rectArrange">The rectangle of the tile to check.</param>
    /// <param name="intersection">
    /// If true, uses a wider definition to include area near arrangement mode intersections.
    /// </param>
    /// <returns>
    /// True if the specified point is on the south boundary; otherwise, false.
    /// </returns>
    bool IsPointOnSouthBoundary(Point ptCursor, Rect rectArrange,
    TiledFrameBoundaryBuffer intersection) {
      return GetSouthBoundary(rectArrange, intersection).Contains(ptCursor);
    }

    /// <summary>
    /// Determines whether or not the specified point is near the east boundary.
    /// </summary>
    /// <param name="ptCursor">The point to check.</param>
    /// <param name="rectArrange">The rectangle of the tile to check.</param>
    /// <returns>
    /// True if the specified point is near the east boundary; otherwise, false.
    /// </returns>
    bool IsPointNearEastBoundary(Point ptCursor, Rect rectArrange) {
      Rect rectArrangeBoundary = GetEastBoundary(rectArrange, TiledFrameBoundaryBuffer.Standard);

      // this must be just slightly bigger than half the width between boundaries otherwise the
      // user will always be in a near mode, which eliminates the mouse down behavior.
      rectArrangeBoundary.Inflate(s_fNearIntersectionBoundaryWidths, 5.0f);
      return rectArrangeBoundary.Contains(ptCursor);
    }

    /// <summary>
    /// Determines whether or not the specified point is near the south boundary.
    /// </summary>
    /// <param name="ptCursor">The point to check.</param>
    /// <param name="rectArrange">The rectangle of the tile to check.</param>
    /// <returns>
    /// True if the specified point is near the south boundary; otherwise, false.
    /// </returns>
    bool IsPointNearSouthBoundary(Point ptCursor, Rect rectArrange) {
      Rect rectArrangeBoundary = GetSouthBoundary(rectArrange, TiledFrameBoundaryBuffer.Standard);

      // this must be just slightly bigger than half the width between boundaries otherwise the
      // user will always be in a near mode, which eliminates the mouse down behavior.
      rectArrangeBoundary.Inflate(s_fNearIntersectionBoundaryWidths, 5.0f);
      return rectArrangeBoundary.Contains(ptCursor);
    }
  }
}
