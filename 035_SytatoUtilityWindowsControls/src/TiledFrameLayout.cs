/*
 * Holds an arrangement of rectangular tiles on a grid of Settings.Columns by Settings.Rows cells,
 * where each tile carries a list of panel ids, and edits it without changing it in place. Each
 * editing method copies the tile list, swaps the affected tiles for new ones and returns a new
 * layout, or this same instance when nothing moves. Line-based edits first call
 * GetTilesAt…Boundary, which gathers the tiles whose edges lie on a line and widens the line until
 * that set stops growing. Move…Boundary then clamps a requested shift to the tiles' minimum spans,
 * pushing farther lines recursively when a tile runs out of room. CloseHoles chains merges,
 * neighbour growth and these boundary moves, restarting after each change until a pass finds
 * nothing to do.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Wintellect.PowerCollections;
using Sytato.Utility;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Tiles are matched in two ways: the panel, removal and insert methods compare the caller's
    /// tile with ==, while the boundary-moving code compares TileId, so a tile rebuilt by a
    /// recursive move on another layout instance is still recognised.
    /// </summary>
    public sealed class TiledFrameLayout
    {
        /// <summary>
        /// Passed unchanged to every layout derived from this one, so grid size and minimum spans
        /// stay the same across a chain of edits.
        /// </summary>
        private readonly TiledFrameLayoutSettings m_settings;
        /// <summary>
        /// List order only decides scan order: CloseHoles and the clamping loops walk it front to
        /// back, so earlier tiles are tried first. No method here changes this list after the
        /// constructor; each edit builds a new list.
        /// </summary>
        private readonly List<TiledFrameLayoutTile> m_listTiles;

        /// <summary>
        /// Starts from one tile with no panels that covers the whole grid from cell (0, 0), which
        /// is exactly the state IsEmpty reports as true.
        /// </summary>
        public TiledFrameLayout(TiledFrameLayoutSettings settings)
            : this(settings, CollectionUtility.Enumerate(new TiledFrameLayoutTile(new Guid[0], 0, 0, settings.Columns, settings.Rows)))
        {
        }

        /// <summary>
        /// Copies the sequence into a new list, so later changes to the caller's collection do not
        /// reach this layout; the tile objects themselves are shared. Nothing here checks that the
        /// tiles fit the grid or do not overlap.
        /// </summary>
        public TiledFrameLayout(TiledFrameLayoutSettings settings, IEnumerable<TiledFrameLayoutTile> tiles)
        {
            m_settings = settings;
            m_listTiles = new List<TiledFrameLayoutTile>(tiles);
        }

        public TiledFrameLayoutSettings Settings
        {
            get
            {
                return m_settings;
            }
        }

        /// <summary>
        /// AsReadOnly wraps the internal list instead of copying it, so callers can read the tiles
        /// but cannot add, remove or replace them through this property.
        /// </summary>
        public ReadOnlyCollection<TiledFrameLayoutTile> Tiles
        {
            get
            {
                return m_listTiles.AsReadOnly();
            }
        }

        /// <summary>
        /// True only when the whole layout is one empty tile, such as the one the single-argument
        /// constructor makes. With several empty tiles this is false while HasHoles is true.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (m_listTiles.Count == 1) && m_listTiles[0].IsEmpty;
            }
        }

        /// <summary>
        /// True when any tile reports IsEmpty, including the single-tile empty layout.
        /// </summary>
        public bool HasHoles
        {
            get
            {
                return m_listTiles.Any((tile) => tile.IsEmpty);
            }
        }

        /// <summary>
        /// Finds the tile in this layout with the same TileId as tile, which may come from another
        /// layout. Returns the first match in list order, or null when no tile has that id.
        /// </summary>
        public TiledFrameLayoutTile FindOriginalTileMatch(TiledFrameLayoutTile tile)
        {
            var tileId = tile.TileId;
            foreach (TiledFrameLayoutTile tileOriginal in m_listTiles)
            {
                if (tileOriginal.TileId == tileId)
                {
                    return tileOriginal;
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the tile instead of deleting it: a tile with no panels takes its place with the
        /// same position and size, so the grid stays covered and CloseHoles can fill the gap later.
        /// If no tile equals tile under ==, the new layout holds the same tiles as before.
        /// </summary>
        public TiledFrameLayout RemoveTile(TiledFrameLayoutTile tile)
        {
            List<TiledFrameLayoutTile> listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile t in m_listTiles)
            {
                if (t == tile)
                {
                    listNewTiles.Add(new TiledFrameLayoutTile(new Guid[0], tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan));
                }
                else
                {
                    listNewTiles.Add(t);
                }
            }

            return new TiledFrameLayout(m_settings, listNewTiles);
        }

        /// <summary>
        /// Keeps every panel id of the matched tile except guidPanelId, using Algorithms.FindWhere.
        /// The tile keeps its place even when its last panel goes, which leaves a hole that
        /// CloseHoles can close.
        /// </summary>
        public TiledFrameLayout RemovePanel(TiledFrameLayoutTile tile, Guid guidPanelId)
        {
            // Remove the specified panel from the tile
            List<TiledFrameLayoutTile> listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile t in m_listTiles)
            {
                if (t == tile)
                {
                    listNewTiles.Add(new TiledFrameLayoutTile(Algorithms.FindWhere(tile.PanelIds, (guid) => guid != guidPanelId), tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan));
                }
                else
                {
                    listNewTiles.Add(t);
                }
            }

            return new TiledFrameLayout(m_settings, listNewTiles);
        }

        /// <summary>
        /// Swaps guidPanelIdOld for guidPanelIdNew in the matched tile through Algorithms.Replace.
        /// The tile's position and size do not change, and every other tile is carried over as it
        /// is.
        /// </summary>
        public TiledFrameLayout ReplacePanel(TiledFrameLayoutTile tile, Guid guidPanelIdOld, Guid guidPanelIdNew)
        {
            List<TiledFrameLayoutTile> listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile t in m_listTiles)
            {
                if (t == tile)
                {
                    listNewTiles.Add(new TiledFrameLayoutTile(Algorithms.Replace(tile.PanelIds, guidPanelIdOld, guidPanelIdNew), tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan));
                }
                else
                {
                    listNewTiles.Add(t);
                }
            }

            return new TiledFrameLayout(m_settings, listNewTiles);
        }

        /// <summary>
        /// Works on copies and restarts from the top after each single change, so every step sees a
        /// consistent layout. A pass first merges two empty tiles that share a whole edge. Failing
        /// that, for each hole that passes the settings test, it tries growing a neighbour over it
        /// in the order top, bottom, left, right, and then moves the lines around it. The loop ends
        /// after a pass that changes nothing.
        /// </summary>
        public TiledFrameLayout CloseHoles()
        {
            // layout holds the latest accepted state; the boundary moves below read and replace
            // it, while listTiles is the working copy for merges and growth.
            TiledFrameLayout layout = this;
            List<TiledFrameLayoutTile> listTiles;
            // Records whether any pass made a change; it decides between returning this and
            // building a new layout.
            bool fUpdated = false;

            while (true)
            {
                // Close lateral holes
                bool fInLoop = false;
                // A fresh copy on every pass, so the previous pass's change is seen and no
                // existing layout's list is touched.
                listTiles = new List<TiledFrameLayoutTile>(layout.m_listTiles);
                for (int i = 0; i < listTiles.Count; i++)
                {
                    TiledFrameLayoutTile tileHole1 = listTiles[i];
                    // Holes are found by panel count here, not through IsEmpty.
                    if (tileHole1.PanelIds.Count == 0)
                    {
                        for (int j = i + 1; j < listTiles.Count; j++)
                        {
                            TiledFrameLayoutTile tileHole2 = listTiles[j];
                            if (tileHole2.PanelIds.Count == 0)
                            {
                                // Vertical merge: both holes start at the same column and are
                                // equally wide, and one sits directly above the other. Example:
                                // holes at row 2 span 1 and row 3 span 2 in the same columns
                                // become one hole at row 2 with span 3.
                                if (tileHole1.ColumnIndex == tileHole2.ColumnIndex && tileHole1.ColumnSpan == tileHole2.ColumnSpan)
                                {
                                    if (tileHole1.RowIndex + tileHole1.RowSpan == tileHole2.RowIndex)
                                    {
                                        listTiles[i] = new TiledFrameLayoutTile(tileHole1.PanelIds, tileHole1.ColumnIndex, tileHole1.RowIndex, tileHole1.ColumnSpan, tileHole1.RowSpan + tileHole2.RowSpan);
                                        listTiles.RemoveAt(j);
                                        fInLoop = true;
                                    }
                                    else if (tileHole2.RowIndex + tileHole2.RowSpan == tileHole1.RowIndex)
                                    {
                                        // Here tileHole2 is the upper one, so the merged hole
                                        // starts at its row.
                                        listTiles[i] = new TiledFrameLayoutTile(tileHole1.PanelIds, tileHole1.ColumnIndex, tileHole2.RowIndex, tileHole1.ColumnSpan, tileHole1.RowSpan + tileHole2.RowSpan);
                                        listTiles.RemoveAt(j);
                                        fInLoop = true;
                                    }
                                }
                                else if (tileHole1.RowIndex == tileHole2.RowIndex && tileHole1.RowSpan == tileHole2.RowSpan)
                                {
                                    // Horizontal merge: both holes start on the same row with the
                                    // same height and touch side by side; the merged hole starts
                                    // at the left one's column.
                                    if (tileHole1.ColumnIndex + tileHole1.ColumnSpan == tileHole2.ColumnIndex)
                                    {
                                        listTiles[i] = new TiledFrameLayoutTile(tileHole1.PanelIds, tileHole1.ColumnIndex, tileHole1.RowIndex, tileHole1.ColumnSpan + tileHole2.ColumnSpan, tileHole1.RowSpan);
                                        listTiles.RemoveAt(j);
                                        fInLoop = true;
                                    }
                                    else if (tileHole2.ColumnIndex + tileHole2.ColumnSpan == tileHole1.ColumnIndex)
                                    {
                                        listTiles[i] = new TiledFrameLayoutTile(tileHole1.PanelIds, tileHole2.ColumnIndex, tileHole1.RowIndex, tileHole1.ColumnSpan + tileHole2.ColumnSpan, tileHole1.RowSpan);
                                        listTiles.RemoveAt(j);
                                        fInLoop = true;
                                    }
                                }

                                // Stops after one merge, because listTiles has just lost an
                                // element and the indices i and j no longer point at the tiles
                                // they did.
                                if (fInLoop)
                                {
                                    break;
                                }
                            }
                        }

                        if (fInLoop)
                        {
                            break;
                        }
                    }
                }

                if (fInLoop)
                {
                    // Adopts the merged list and starts a new pass, so merges keep chaining until
                    // no two adjacent holes remain.
                    layout = new TiledFrameLayout(m_settings, listTiles);
                    fUpdated = true;
                    continue;
                }

                // Close full height holes
                for (int i = 0; i < listTiles.Count; i++)
                {
                    TiledFrameLayoutTile tileHole = listTiles[i];
                    if (tileHole.PanelIds.Count == 0)
                    {
                        // A hole is worked on only if the CloseFullHeightHoles option is set, or
                        // it is at most a third of the grid wide (integer division, so 10 columns
                        // allow widths up to 3), or it leaves at least MinRowSpan rows of the grid
                        // outside its height. Example: with 12 rows and MinRowSpan 2, holes up to
                        // 10 rows high qualify. Any other hole is left as it is.
                        if ((m_settings.Options & TiledFrameLayoutSettingsOptions.CloseFullHeightHoles) == TiledFrameLayoutSettingsOptions.CloseFullHeightHoles ||
                            tileHole.ColumnSpan <= m_settings.Columns / 3 ||
                            tileHole.RowSpan <= m_settings.Rows - m_settings.MinRowSpan)
                        {
                            // Resize the tile on top of the hole
                            for (int j = 0; j < listTiles.Count; j++)
                            {
                                TiledFrameLayoutTile tileTop = listTiles[j];
                                // A tile qualifies when its bottom edge is the hole's top edge and
                                // its columns lie inside the hole's columns, so growing it
                                // straight down covers only cells of the hole.
                                if (tileTop.RowIndex + tileTop.RowSpan == tileHole.RowIndex &&
                                    tileTop.ColumnIndex >= tileHole.ColumnIndex && tileTop.ColumnIndex + tileTop.ColumnSpan <= tileHole.ColumnIndex + tileHole.ColumnSpan)
                                {
                                    // Grows the tile down by the hole's height. Example: hole at
                                    // ColumnIndex 0 with ColumnSpan 6, row 4 span 2, and a tile at
                                    // column 2 span 2 covering rows 0 span 4: the tile becomes
                                    // rows 0 span 6.
                                    listTiles[j] = new TiledFrameLayoutTile(tileTop.PanelIds, tileTop.ColumnIndex, tileTop.RowIndex, tileTop.ColumnSpan, tileTop.RowSpan + tileHole.RowSpan, tileTop);
                                    // The hole goes, and the parts of its row band not covered by
                                    // the grown tile come back as new empty tiles. Entry j was
                                    // already replaced, so the index shift caused by this removal
                                    // does not matter.
                                    listTiles.RemoveAt(i);
                                    // Leftover to the right of the grown tile; in the example,
                                    // column 4 span 2, rows 4 span 2.
                                    if (tileTop.ColumnIndex + tileTop.ColumnSpan < tileHole.ColumnIndex + tileHole.ColumnSpan)
                                    {
                                        listTiles.Insert(i, new TiledFrameLayoutTile(new Guid[0],
                                            tileTop.ColumnIndex + tileTop.ColumnSpan, tileHole.RowIndex,
                                            tileHole.ColumnIndex + tileHole.ColumnSpan - (tileTop.ColumnIndex + tileTop.ColumnSpan), tileHole.RowSpan));
                                    }
                                    // Leftover to the left, inserted at i after the right one so
                                    // it ends up before it; in the example, column 0 span 2.
                                    if (tileTop.ColumnIndex > tileHole.ColumnIndex)
                                    {
                                        listTiles.Insert(i, new TiledFrameLayoutTile(new Guid[0],
                                            tileHole.ColumnIndex, tileHole.RowIndex,
                                            tileTop.ColumnIndex - tileHole.ColumnIndex, tileHole.RowSpan));
                                    }
                                    fInLoop = true;
                                    // Adopts the edited list; the break and the fInLoop checks
                                    // after each loop leave the hole loop, and the outer loop
                                    // starts a new pass.
                                    layout = new TiledFrameLayout(m_settings, listTiles);
                                    break;
                                }
                            }

                            if (fInLoop)
                            {
                                break;
                            }

                            // Resize the tile under the hole
                            for (int j = 0; j < listTiles.Count; j++)
                            {
                                TiledFrameLayoutTile tileBottom = listTiles[j];
                                // Mirror of the top case: a tile whose top edge is the hole's
                                // bottom edge and whose columns lie inside the hole moves up to
                                // the hole's row and grows by the hole's height, with leftovers
                                // beside it kept as empty tiles.
                                if (tileBottom.RowIndex == tileHole.RowIndex + tileHole.RowSpan &&
                                    tileBottom.ColumnIndex >= tileHole.ColumnIndex && tileBottom.ColumnIndex + tileBottom.ColumnSpan <= tileHole.ColumnIndex + tileHole.ColumnSpan)
                                {
                                    listTiles[j] = new TiledFrameLayoutTile(tileBottom.PanelIds, tileBottom.ColumnIndex, tileHole.RowIndex, tileBottom.ColumnSpan, tileBottom.RowSpan + tileHole.RowSpan, tileBottom);
                                    listTiles.RemoveAt(i);
                                    if (tileBottom.ColumnIndex + tileBottom.ColumnSpan < tileHole.ColumnIndex + tileHole.ColumnSpan)
                                    {
                                        listTiles.Insert(i, new TiledFrameLayoutTile(new Guid[0],
                                            tileBottom.ColumnIndex + tileBottom.ColumnSpan, tileHole.RowIndex,
                                            tileHole.ColumnIndex + tileHole.ColumnSpan - (tileBottom.ColumnIndex + tileBottom.ColumnSpan), tileHole.RowSpan));
                                    }
                                    if (tileBottom.ColumnIndex > tileHole.ColumnIndex)
                                    {
                                        listTiles.Insert(i, new TiledFrameLayoutTile(new Guid[0],
                                            tileHole.ColumnIndex, tileHole.RowIndex,
                                            tileBottom.ColumnIndex - tileHole.ColumnIndex, tileHole.RowSpan));
                                    }
                                    fInLoop = true;
                                    layout = new TiledFrameLayout(m_settings, listTiles);
                                    break;
                                }
                            }

                            if (fInLoop)
                            {
                                break;
                            }

                            // Resize the tile left of the hole
                            for (int j = 0; j < listTiles.Count; j++)
                            {
                                TiledFrameLayoutTile tileLeft = listTiles[j];
                                // Side case: a tile whose right edge is the hole's left edge and
                                // whose rows lie inside the hole's rows grows right across the
                                // whole hole width.
                                if (tileLeft.ColumnIndex + tileLeft.ColumnSpan == tileHole.ColumnIndex &&
                                    tileLeft.RowIndex >= tileHole.RowIndex && tileLeft.RowIndex + tileLeft.RowSpan <= tileHole.RowIndex + tileHole.RowSpan)
                                {
                                    listTiles[j] = new TiledFrameLayoutTile(tileLeft.PanelIds, tileLeft.ColumnIndex, tileLeft.RowIndex, tileLeft.ColumnSpan + tileHole.ColumnSpan, tileLeft.RowSpan, tileLeft);
                                    listTiles.RemoveAt(i);
                                    // Leftover below the grown tile, from its bottom edge to the
                                    // hole's bottom edge; the one above is inserted afterwards at
                                    // i, so it comes first.
                                    if (tileLeft.RowIndex + tileLeft.RowSpan < tileHole.RowIndex + tileHole.RowSpan)
                                    {
                                        listTiles.Insert(i, new TiledFrameLayoutTile(new Guid[0],
                                            tileHole.ColumnIndex, tileLeft.RowIndex + tileLeft.RowSpan,
                                            tileHole.ColumnSpan, tileHole.RowIndex + tileHole.RowSpan - (tileLeft.RowIndex + tileLeft.RowSpan)));
                                    }
                                    if (tileLeft.RowIndex > tileHole.RowIndex)
                                    {
                                        listTiles.Insert(i, new TiledFrameLayoutTile(new Guid[0],
                                            tileHole.ColumnIndex, tileHole.RowIndex,
                                            tileHole.ColumnSpan, tileLeft.RowIndex - tileHole.RowIndex));
                                    }
                                    fInLoop = true;
                                    layout = new TiledFrameLayout(m_settings, listTiles);
                                    break;
                                }
                            }

                            if (fInLoop)
                            {
                                break;
                            }

                            // Resize the tile right of the hole
                            for (int j = 0; j < listTiles.Count; j++)
                            {
                                TiledFrameLayoutTile tileRight = listTiles[j];
                                // A tile whose left edge is the hole's right edge moves to the
                                // hole's column and widens by the hole width, with leftovers above
                                // and below kept empty.
                                if (tileRight.ColumnIndex == tileHole.ColumnIndex + tileHole.ColumnSpan &&
                                    tileRight.RowIndex >= tileHole.RowIndex && tileRight.RowIndex + tileRight.RowSpan <= tileHole.RowIndex + tileHole.RowSpan)
                                {
                                    listTiles[j] = new TiledFrameLayoutTile(tileRight.PanelIds, tileHole.ColumnIndex, tileRight.RowIndex, tileRight.ColumnSpan + tileHole.ColumnSpan, tileRight.RowSpan, tileRight);
                                    listTiles.RemoveAt(i);
                                    if (tileRight.RowIndex + tileRight.RowSpan < tileHole.RowIndex + tileHole.RowSpan)
                                    {
                                        listTiles.Insert(i, new TiledFrameLayoutTile(new Guid[0],
                                            tileHole.ColumnIndex, tileRight.RowIndex + tileRight.RowSpan,
                                            tileHole.ColumnSpan, tileHole.RowIndex + tileHole.RowSpan - (tileRight.RowIndex + tileRight.RowSpan)));
                                    }
                                    if (tileRight.RowIndex > tileHole.RowIndex)
                                    {
                                        listTiles.Insert(i, new TiledFrameLayoutTile(new Guid[0],
                                            tileHole.ColumnIndex, tileHole.RowIndex,
                                            tileHole.ColumnSpan, tileRight.RowIndex - tileHole.RowIndex));
                                    }
                                    fInLoop = true;
                                    layout = new TiledFrameLayout(m_settings, listTiles);
                                    break;
                                }
                            }

                            if (fInLoop)
                            {
                                break;
                            }

                            // Skipped when the hole is the only tile, since there is then no tile
                            // beside it to receive the space.
                            if (listTiles.Count > 1)
                            {
                                // Move the top boundary
                                var boundHTop = new TiledFrameHorizontalBoundary(tileHole.RowIndex, tileHole.ColumnIndex, tileHole.ColumnSpan);
                                List<TiledFrameLayoutTile> listTop = new List<TiledFrameLayoutTile>();
                                List<TiledFrameLayoutTile> listBottom = new List<TiledFrameLayoutTile>();
                                layout.GetTilesAtHorizontalBoundary(boundHTop, TiledFrameLayout.MoveBoundaryFlags.None, listTop, listBottom);

                                var boundHBottom = new TiledFrameHorizontalBoundary(tileHole.RowIndex + tileHole.RowSpan, tileHole.ColumnIndex, tileHole.ColumnSpan);
                                List<TiledFrameLayoutTile> listTopOfBottom = new List<TiledFrameLayoutTile>();
                                List<TiledFrameLayoutTile> listBottomOfBottom = new List<TiledFrameLayoutTile>();
                                layout.GetTilesAtHorizontalBoundary(boundHBottom, TiledFrameLayout.MoveBoundaryFlags.None, listTopOfBottom, listBottomOfBottom);

                                var nSmallestRowSpanTop = GetSmallestRowSpan(listBottom);
                                var nSmallestRowSpanBottom = GetSmallestRowSpan(listTopOfBottom);
                                
                                // Half the height rounded half up: RowSpan 3 gives 1.5 + 0.5 = 2
                                // steps, RowSpan 4 gives 2.
                                int nStepsDesired = (int)((float)tileHole.RowSpan / 2.0F + 0.5F);

                                int nStepsMovedTop = 0;
                                // Positive steps move the line down: tiles above it grow, and
                                // tiles starting on it, the hole among them, shrink from the top.
                                // An empty tile may shrink to zero, and since KeepEmptyTiles is
                                // not passed, a tile left with no rows is dropped.
                                layout = layout.MoveHorizontalBoundary(boundHTop, MoveBoundaryFlags.None, nStepsDesired, out nStepsMovedTop);
                                // Asks the bottom line to move up by the part the top move did not
                                // take; with RowSpan 4 and 2 steps moved at the top, this asks for
                                // -2.
                                int nStepsToMoveBottom = -(tileHole.RowSpan - nStepsMovedTop);
                                int nStepsMovedBottom = 0;
                                layout = layout.MoveHorizontalBoundary(boundHBottom, MoveBoundaryFlags.None, nStepsToMoveBottom, out nStepsMovedBottom);

                                // Any movement at either line counts as progress and restarts the
                                // pass.
                                if (nStepsMovedTop > 0 || nStepsMovedBottom < 0)
                                {
                                    fInLoop = true;
                                }

                                // When the top line moved fully but the bottom fell short, the top
                                // line, taken at its new row, is pushed down by the shortfall.
                                // Example: -2 asked and -1 moved at the bottom gives one more step
                                // down for the tiles above.
                                if (nStepsToMoveBottom != nStepsMovedBottom && nStepsDesired == nStepsMovedTop)
                                {
                                    boundHTop = new TiledFrameHorizontalBoundary(boundHTop.RowIndex + nStepsMovedTop, boundHTop.ColumnIndex, boundHTop.ColumnSpan);
                                    layout = layout.MoveHorizontalBoundary(boundHTop, MoveBoundaryFlags.None, -(nStepsToMoveBottom - nStepsMovedBottom), out nStepsMovedTop);
                                }
                            }

                            if (fInLoop)
                            {
                                break;
                            }

                            if (listTiles.Count > 1)
                            {
                                // Move the left boundary
                                var boundVLeft = new TiledFrameVerticalBoundary(tileHole.ColumnIndex, tileHole.RowIndex, tileHole.RowSpan);
                                List<TiledFrameLayoutTile> listLeft = new List<TiledFrameLayoutTile>();
                                List<TiledFrameLayoutTile> listRight = new List<TiledFrameLayoutTile>();
                                layout.GetTilesAtVerticalBoundary(boundVLeft, TiledFrameLayout.MoveBoundaryFlags.None, listLeft, listRight);

                                var boundVRight = new TiledFrameVerticalBoundary(tileHole.ColumnIndex + tileHole.ColumnSpan, tileHole.RowIndex, tileHole.RowSpan);
                                List<TiledFrameLayoutTile> listLeftOfRight = new List<TiledFrameLayoutTile>();
                                List<TiledFrameLayoutTile> listRightOfRight = new List<TiledFrameLayoutTile>();
                                layout.GetTilesAtVerticalBoundary(boundVRight, TiledFrameLayout.MoveBoundaryFlags.None, listLeftOfRight, listRightOfRight);

                                var nSmallestColumnSpanLeft = GetSmallestColumnSpan(listRight);
                                var nSmallestColumnSpanRight = GetSmallestColumnSpan(listLeftOfRight);

                                // ColumnSpan 5 gives (2.5 + 0.5) = 3 steps for the left line,
                                // after which the right line is asked for -2 if the left moved all
                                // 3.
                                int nStepsDesired = (int)((float)tileHole.ColumnSpan / 2.0F + 0.5F);

                                int nStepsMovedLeft = 0;
                                layout = layout.MoveVerticalBoundary(boundVLeft, MoveBoundaryFlags.None, nStepsDesired, out nStepsMovedLeft);
                                int nStepsToMoveRight = -(tileHole.ColumnSpan - nStepsMovedLeft);
                                int nStepsMovedRight = 0;
                                layout = layout.MoveVerticalBoundary(boundVRight, MoveBoundaryFlags.None, nStepsToMoveRight, out nStepsMovedRight);

                                if (nStepsMovedLeft > 0 || nStepsMovedRight < 0)
                                {
                                    fInLoop = true;
                                }

                                if (nStepsToMoveRight != nStepsMovedRight && nStepsDesired == nStepsMovedLeft)
                                {
                                    boundVLeft = new TiledFrameVerticalBoundary(boundVLeft.ColumnIndex + nStepsMovedLeft, boundVLeft.RowIndex, boundVLeft.RowSpan);
                                    layout = layout.MoveVerticalBoundary(boundVLeft, MoveBoundaryFlags.None, -(nStepsToMoveRight - nStepsMovedRight), out nStepsMovedLeft);
                                }
                            }

                            if (fInLoop)
                            {
                                break;
                            }
                        }
                    }
                }

                if (fInLoop)
                {
                    fUpdated = true;
                    continue;
                }

                // Reached only after a pass in which nothing was merged, grown or moved.
                break;
            }

            // Return the original if we didn't update, otherwise create the new layout
            if (!fUpdated)
            {
                return this;
            }

            return new TiledFrameLayout(m_settings, listTiles);
        }

        /// <summary>
        /// Moves a vertical line by nStepsToMove columns, positive to the right: tiles ending at
        /// the line widen and tiles starting at it move right and narrow. nStepsMoved returns the
        /// move actually made after clamping, with the same sign; it can be smaller than asked or
        /// zero.
        /// </summary>
        public TiledFrameLayout MoveVerticalBoundary(TiledFrameVerticalBoundary bound, MoveBoundaryFlags flags, int nStepsToMove, out int nStepsMoved)
        {
            // A zero request returns this instance without scanning any tiles.
            if (nStepsToMove == 0)
            {
                nStepsMoved = 0;
                return this;
            }

            bool fKeepEmptyTiles = (flags & MoveBoundaryFlags.KeepEmptyTiles) == MoveBoundaryFlags.KeepEmptyTiles;

            List<TiledFrameLayoutTile> listInsideBoundary = new List<TiledFrameLayoutTile>();
            List<TiledFrameLayoutTile> listOutsideBoundary = new List<TiledFrameLayoutTile>();

            // Tiles left of the line go to listInsideBoundary and tiles right of it to
            // listOutsideBoundary, with the line's rows widened until no more tiles touch it. Both
            // lists come from this layout and are later matched by TileId against layouts produced
            // by recursion.
            bound = GetTilesAtVerticalBoundary(bound, flags, listInsideBoundary, listOutsideBoundary);

            TiledFrameLayout layout = this;
            bool fRepeatOutterLoop = false;

            do
            {
                fRepeatOutterLoop = false;

                // Each round restarts from the full request, because a recursive push in the
                // previous round may have made room.
                nStepsMoved = nStepsToMove;
                foreach (TiledFrameLayoutTile tile in layout.Tiles)
                {
                    // Zero-width or zero-height tiles, which a recursive push can leave behind,
                    // take no part in clamping.
                    if (tile.ColumnSpan == 0 || tile.RowSpan == 0)
                    {
                        continue;
                    }

                    if (listInsideBoundary.Exists((tileInside) => tileInside.TileId == tile.TileId))
                    {
                        // An empty tile may give up all its columns; a tile with panels must keep
                        // MinColumnSpan.
                        int nMinSpan = tile.IsEmpty ? 0 : m_settings.MinColumnSpan;
                        // The move to the left exceeds what this tile can give, so the excess is
                        // passed on to the tile's own left edge. Example: MinColumnSpan 2,
                        // ColumnSpan 3, request -4: the tile can give 1 column, so its left edge
                        // is asked to move -3.
                        if (nStepsMoved < -(tile.ColumnSpan - nMinSpan))
                        {
                            // A tile at column 0 has no left edge to push, so the move is simply
                            // clamped.
                            if (tile.ColumnIndex > 0)
                            {
                                var boundRecurse = new TiledFrameVerticalBoundary(tile.ColumnIndex, tile.RowIndex, tile.RowSpan);
                                var nStepsToMoveRecurse = nStepsMoved + (tile.ColumnSpan - nMinSpan);
                                int nStepsMovedRecurse;
                                // The recursion keeps zero-width tiles, so tiles it squeezes to
                                // nothing stay in the list, where the span check above skips them.
                                var layoutNew = layout.MoveVerticalBoundary(boundRecurse, MoveBoundaryFlags.KeepEmptyTiles, nStepsToMoveRecurse, out nStepsMovedRecurse);
                                // If the push moved at all, this tile has grown (to 6 columns
                                // after -3 in the example), so clamping starts over on the pushed
                                // layout.
                                if (nStepsMovedRecurse < 0)
                                {
                                    layout = layoutNew;
                                    fRepeatOutterLoop = true;
                                    break;
                                }
                            }
                            // Otherwise the whole move is cut to what this tile allows; later
                            // tiles can only cut it further.
                            nStepsMoved = -(tile.ColumnSpan - nMinSpan);
                        }
                        continue;
                    }

                    if (listOutsideBoundary.Exists((tileOutside) => tileOutside.TileId == tile.TileId))
                    {
                        int nMinSpan = tile.IsEmpty ? 0 : m_settings.MinColumnSpan;
                        // Mirror for tiles right of the line when moving right: the excess is
                        // passed to the tile's right edge unless that edge is already the grid's
                        // last column.
                        if (nStepsMoved > tile.ColumnSpan - nMinSpan)
                        {
                            if (tile.ColumnIndex + tile.ColumnSpan < m_settings.Columns)
                            {
                                var boundRecurse = new TiledFrameVerticalBoundary(tile.ColumnIndex + tile.ColumnSpan, tile.RowIndex, tile.RowSpan);
                                var nStepsToMoveRecurse = nStepsMoved - (tile.ColumnSpan - nMinSpan);
                                int nStepsMovedRecurse;
                                var layoutNew = layout.MoveVerticalBoundary(boundRecurse, MoveBoundaryFlags.KeepEmptyTiles, nStepsToMoveRecurse, out nStepsMovedRecurse);
                                if (nStepsMovedRecurse > 0)
                                {
                                    layout = layoutNew;
                                    fRepeatOutterLoop = true;
                                    break;
                                }
                            }
                            nStepsMoved = tile.ColumnSpan - nMinSpan;
                        }
                        continue;
                    }
                }
            } while (fRepeatOutterLoop);

            // Nothing can move; layout is returned and may already hold changes from a recursive
            // push.
            if (nStepsMoved == 0)
            {
                return layout;
            }

            List<TiledFrameLayoutTile> listTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile tile in layout.Tiles)
            {
                if (listInsideBoundary.Exists((tileInside) => tileInside.TileId == tile.TileId))
                {
                    // Tiles left of the line keep their start and change width by nStepsMoved,
                    // which is negative when moving left.
                    var nNewSpan = tile.ColumnSpan + nStepsMoved;
                    if (fKeepEmptyTiles || nNewSpan > 0)
                    {
                        listTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex, nNewSpan, tile.RowSpan, tile));
                    }
                    continue;
                }

                if (listOutsideBoundary.Exists((tileOutside) => tileOutside.TileId == tile.TileId))
                {
                    var nNewSpan = tile.ColumnSpan - nStepsMoved;
                    // A tile reduced to zero columns is dropped unless KeepEmptyTiles is set.
                    if (fKeepEmptyTiles || nNewSpan > 0)
                    {
                        // Tiles right of the line shift by the move and narrow by the same amount,
                        // so their right edge stays put. Example: a tile at column 4 span 3 moved
                        // +2 becomes column 6 span 1.
                        listTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex + nStepsMoved, tile.RowIndex, nNewSpan, tile.RowSpan, tile));
                    }
                    continue;
                }

                // Tiles away from the line are copied, except zero-span leftovers, which are
                // dropped unless KeepEmptyTiles is set.
                if (fKeepEmptyTiles || (tile.RowSpan != 0 && tile.ColumnSpan != 0))
                {
                    listTiles.Add(tile);
                    continue;
                }
            }

            return new TiledFrameLayout(m_settings, listTiles);
        }

        /// <summary>
        /// Puts panel ids into tileInsert's list at nIndex and takes out any of them already in
        /// that tile, so an id is not listed there twice. Ids held by other tiles are not touched.
        /// </summary>
        public TiledFrameLayout InsertPanels(TiledFrameLayoutTile tileInsert, int nIndex, IEnumerable<Guid> seqPanelIdsToInsert)
        {
            int nCountPanelsTarget = tileInsert.PanelIds.Count;
            // Valid positions run from 0 to the current count inclusive; the count itself means
            // append.
            if (nIndex < 0 || nIndex > nCountPanelsTarget)
            {
                throw new ArgumentOutOfRangeException("nIndex");
            }

            List<TiledFrameLayoutTile> listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile tile in m_listTiles)
            {
                if (tile == tileInsert)
                {
                    // The sequence is read once into a list, because it is used both for Contains
                    // and for AddRange.
                    var listSeqPanelIdsToInsert = new List<Guid>(seqPanelIdsToInsert);
                    var listNewPanelIds = new List<Guid>(nCountPanelsTarget + listSeqPanelIdsToInsert.Count);
                    for (int i = 0; i < nCountPanelsTarget; i++)
                    {
                        // Example: existing [A, B, C], insert [C] at 1: A is kept, C is added
                        // before B, B is kept and the old C is skipped, giving [A, C, B]. nIndex
                        // counts positions in the old list, including ids that get skipped.
                        if (i == nIndex)
                        {
                            listNewPanelIds.AddRange(listSeqPanelIdsToInsert);
                        }

                        var guidExistingPanel = tileInsert.PanelIds[i];
                        if (!listSeqPanelIdsToInsert.Contains(guidExistingPanel))
                        {
                            listNewPanelIds.Add(guidExistingPanel);
                        }
                    }

                    // The loop never reaches an index equal to the count, so the ids are appended
                    // here instead; with an empty tile and nIndex 0 this is the only add.
                    if (nCountPanelsTarget == nIndex)
                    {
                        listNewPanelIds.AddRange(listSeqPanelIdsToInsert);
                    }

                    // Builds from listNewPanelIds and keeps the tile's position and size; the last
                    // argument is the tile being replaced.
                    listNewTiles.Add(new TiledFrameLayoutTile(listNewPanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan, tile));
                }
                else
                {
                    listNewTiles.Add(tile);
                }
            }

            return new TiledFrameLayout(m_settings, listNewTiles);
        }

        /// <summary>
        /// Makes room for a new tile on a vertical line by narrowing the tiles on both sides, then
        /// places it between them across every row the widened line covers. tileCreated returns the
        /// new tile, which is appended at the end of the list.
        /// </summary>
        public TiledFrameLayout InsertTileAtVerticalBoundary(TiledFrameVerticalBoundary boundV, ReadOnlyCollection<Guid> listPanelIds, out TiledFrameLayoutTile tileCreated)
        {
            var listLeft = new List<TiledFrameLayoutTile>();
            var listRight = new List<TiledFrameLayoutTile>();
            boundV = GetTilesAtVerticalBoundary(boundV, TiledFrameLayout.MoveBoundaryFlags.None, listLeft, listRight);

            var nSmallestHeightLeft = GetSmallestColumnSpan(listLeft);
            var nSmallestHeightRight = GetSmallestColumnSpan(listRight);

            // With tiles on only one side, that side gives about half of its narrowest tile; with
            // both sides, each gives about a third. An empty side has smallest width 0 and gives
            // (0 + 1) / ratio = 0.
            var nRatio = listLeft.Count == 0 || listRight.Count == 0 ? 2 : 3;
            // Example: narrowest width 6 on both sides gives 7 / 3 = 2 columns each; with
            // MinColumnSpan 2, 6 - 2 = 4 stays above the limit, so the new tile is 4 columns wide.
            var nHeightToStealLeft = (nSmallestHeightLeft + 1) / nRatio;
            // A side is not narrowed if that would leave its narrowest tile below MinColumnSpan.
            if (nSmallestHeightLeft - nHeightToStealLeft < m_settings.MinColumnSpan)
            {
                nHeightToStealLeft = 0;
            }
            var nHeightToStealRight = (nSmallestHeightRight + 1) / nRatio;
            if (nSmallestHeightRight - nHeightToStealRight < m_settings.MinColumnSpan)
            {
                nHeightToStealRight = 0;
            }
            // If the two shares together are below MinColumnSpan, nothing is taken; the new tile
            // then has zero width but is still added.
            if (nHeightToStealRight + nHeightToStealLeft < m_settings.MinColumnSpan)
            {
                nHeightToStealRight = 0;
                nHeightToStealLeft = 0;
            }

            // Starts at the line minus the left share, so it fills exactly the columns given up by
            // both sides.
            tileCreated = new TiledFrameLayoutTile(listPanelIds,
                boundV.ColumnIndex - nHeightToStealLeft, boundV.RowIndex, nHeightToStealLeft + nHeightToStealRight, boundV.RowSpan);

            List<TiledFrameLayoutTile> listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile tile in m_listTiles)
            {
                if (listLeft.Contains(tile))
                {
                    // Left tiles keep their start and lose the left share from their right edge.
                    listNewTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan - nHeightToStealLeft, tile.RowSpan, tile));
                }
                else if (listRight.Contains(tile))
                {
                    // Right tiles start later by the right share and narrow by it, so their right
                    // edge stays put.
                    listNewTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex + nHeightToStealRight, tile.RowIndex, tile.ColumnSpan - nHeightToStealRight, tile.RowSpan, tile));
                }
                else
                {
                    listNewTiles.Add(tile);
                }
            }
            listNewTiles.Add(tileCreated);

            return new TiledFrameLayout(m_settings, listNewTiles);
        }

        // Moves the boundary by nStepsToMove steps; nStepsMoved has the number of steps actually moved
        public TiledFrameLayout MoveHorizontalBoundary(TiledFrameHorizontalBoundary bound, MoveBoundaryFlags flags, int nStepsToMove, out int nStepsMoved) 
        {
            if (nStepsToMove == 0)
            {
                nStepsMoved = 0;
                return this;
            }

            var listInsideBoundary = new List<TiledFrameLayoutTile>();
            var listOutsideBoundary = new List<TiledFrameLayoutTile>();
            bool fKeepEmptyTiles = (flags & MoveBoundaryFlags.KeepEmptyTiles) == MoveBoundaryFlags.KeepEmptyTiles;

            // Works like the vertical version with rows: tiles ending at the line are inside
            // (above), tiles starting at it are outside (below), and positive steps move the line
            // down.
            bound = GetTilesAtHorizontalBoundary(bound, flags, listInsideBoundary, listOutsideBoundary);

            TiledFrameLayout layout = this;
            bool fRepeatOutterLoop = false;

            do
            {
                fRepeatOutterLoop = false;

                // Each round restarts from the full request after a recursive push has changed the
                // layout.
                nStepsMoved = nStepsToMove;
                foreach (TiledFrameLayoutTile tile in layout.Tiles)
                {
                    if (tile.ColumnSpan == 0 || tile.RowSpan == 0)
                    {
                        continue;
                    }
                    if (listInsideBoundary.Exists((tileInside) => tileInside.TileId == tile.TileId))
                    {
                        // An empty tile may give up all its rows; a tile with panels must keep
                        // MinRowSpan.
                        int nMinSpan = tile.IsEmpty ? 0 : m_settings.MinRowSpan;
                        // Example: MinRowSpan 1, RowSpan 4, request -6: the tile can give 3 rows,
                        // so its top edge is asked to move -3, unless the tile starts at row 0.
                        if (nStepsMoved < -(tile.RowSpan - nMinSpan))
                        {
                            if (tile.RowIndex > 0)
                            {
                                var boundRecurse = new TiledFrameHorizontalBoundary(tile.RowIndex, tile.ColumnIndex, tile.ColumnSpan);
                                var nStepsToMoveRecurse = nStepsMoved + (tile.RowSpan - nMinSpan);
                                int nStepsMovedRecurse;
                                var layoutNew = layout.MoveHorizontalBoundary(boundRecurse, MoveBoundaryFlags.KeepEmptyTiles, nStepsToMoveRecurse, out nStepsMovedRecurse);
                                if (nStepsMovedRecurse < 0)
                                {
                                    layout = layoutNew;
                                    fRepeatOutterLoop = true;
                                    break;
                                }
                            }
                            nStepsMoved = -(tile.RowSpan - nMinSpan);
                        }
                        continue;
                    }
                    if (listOutsideBoundary.Exists((tileOutside) => tileOutside.TileId == tile.TileId))
                    {
                        int nMinSpan = tile.IsEmpty ? 0 : m_settings.MinRowSpan;
                        // Moving down by more than this lower tile can give passes the excess to
                        // its bottom edge, unless that edge is already the grid's last row.
                        if (nStepsMoved > (tile.RowSpan - nMinSpan))
                        {
                            if (tile.RowIndex + tile.RowSpan < m_settings.Rows)
                            {
                                var boundRecurse = new TiledFrameHorizontalBoundary(tile.RowIndex + tile.RowSpan, tile.ColumnIndex, tile.ColumnSpan);
                                var nStepsToMoveRecurse = nStepsMoved - (tile.RowSpan - nMinSpan);
                                int nStepsMovedRecurse;
                                var layoutNew = layout.MoveHorizontalBoundary(boundRecurse, MoveBoundaryFlags.KeepEmptyTiles, nStepsToMoveRecurse, out nStepsMovedRecurse);
                                if (nStepsMovedRecurse > 0)
                                {
                                    layout = layoutNew;
                                    fRepeatOutterLoop = true;
                                    break;
                                }
                            }
                            nStepsMoved = tile.RowSpan - nMinSpan;
                        }
                        continue;
                    }
                }
            } while (fRepeatOutterLoop);

            // Nothing can move; layout may still hold the result of a recursive push.
            if (nStepsMoved == 0)
            {
                return layout;
            }

            var listTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile tile in layout.Tiles)
            {
                    if (listInsideBoundary.Exists((tileInside) => tileInside.TileId == tile.TileId))
                    {
                        // Tiles above keep their row and change height by nStepsMoved.
                        var nNewSpan = tile.RowSpan + nStepsMoved;
                        if (fKeepEmptyTiles || nNewSpan > 0)
                        {
                            listTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, nNewSpan, tile));
                        }
                        continue;
                    }
                    if (listOutsideBoundary.Exists((tileOutside) => tileOutside.TileId == tile.TileId))
                    {
                        var nNewSpan = tile.RowSpan - nStepsMoved;
                        if (fKeepEmptyTiles || nNewSpan > 0)
                        {
                            // Tiles below shift by the move and shrink by the same amount.
                            // Example: a tile at row 5 span 4 moved +1 becomes row 6 span 3.
                            listTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex + nStepsMoved, tile.ColumnSpan, nNewSpan, tile));
                        }
                        continue;
                    }

                // Tiles away from the line are copied, except zero-span leftovers, which are
                // dropped unless KeepEmptyTiles is set.
                if (fKeepEmptyTiles || (tile.ColumnSpan != 0 && tile.RowSpan != 0))
                {
                    listTiles.Add(tile);
                    continue;
                }
            }

            return new TiledFrameLayout(m_settings, listTiles);
        }

        /// <summary>
        /// Row counterpart of InsertTileAtVerticalBoundary: tiles above lose rows from their
        /// bottom, tiles below start lower, and the new tile spans the line's widened column range.
        /// </summary>
        public TiledFrameLayout InsertTileAtHorizontalBoundary(TiledFrameHorizontalBoundary boundH, ReadOnlyCollection<Guid> listPanelIds, out TiledFrameLayoutTile tileCreated)
        {
            var listTop = new List<TiledFrameLayoutTile>();
            var listBottom = new List<TiledFrameLayoutTile>();
            boundH = GetTilesAtHorizontalBoundary(boundH, TiledFrameLayout.MoveBoundaryFlags.None, listTop, listBottom);

            var nSmallestHeightTop = GetSmallestRowSpan(listTop);
            var nSmallestHeightBottom = GetSmallestRowSpan(listBottom);

            // Example: only tiles above, narrowest height 5: ratio 2 takes 6 / 2 = 3 rows if 5 - 3
            // still meets MinRowSpan, the empty lower side gives (0 + 1) / 2 = 0, and the new tile
            // starts 3 rows above the line with height 3.
            var nRatio = listTop.Count == 0 || listBottom.Count == 0 ? 2 : 3;
            var nHeightToStealTop = (nSmallestHeightTop + 1) / nRatio;
            if (nSmallestHeightTop - nHeightToStealTop < m_settings.MinRowSpan)
            {
                nHeightToStealTop = 0;
            }
            var nHeightToStealBottom = (nSmallestHeightBottom + 1) / nRatio;
            if (nSmallestHeightBottom - nHeightToStealBottom < m_settings.MinRowSpan)
            {
                nHeightToStealBottom = 0;
            }
            // If the two shares together are below MinRowSpan, none is taken and the new tile has
            // zero height.
            if (nHeightToStealBottom + nHeightToStealTop < m_settings.MinRowSpan)
            {
                nHeightToStealTop = 0;
                nHeightToStealBottom = 0;
            }

            tileCreated = new TiledFrameLayoutTile(listPanelIds, 
                boundH.ColumnIndex, boundH.RowIndex - nHeightToStealTop, boundH.ColumnSpan, nHeightToStealTop + nHeightToStealBottom);

            List<TiledFrameLayoutTile> listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile tile in m_listTiles)
            {
                if (listTop.Contains(tile))
                {
                    listNewTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan - nHeightToStealTop, tile));
                }
                else if (listBottom.Contains(tile))
                {
                    listNewTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex + nHeightToStealBottom, tile.ColumnSpan, tile.RowSpan - nHeightToStealBottom, tile));
                }
                else 
                {
                    listNewTiles.Add(tile);
                }
            }
            listNewTiles.Add(tileCreated);

            return new TiledFrameLayout(m_settings, listNewTiles);
        }

        /// <summary>
        /// Centers each line that is given, skipping a null one; the horizontal line goes first and
        /// the vertical line is centred on the layout that step produced.
        /// </summary>
        public TiledFrameLayout CenterBoundaries(TiledFrameHorizontalBoundary boundH, TiledFrameVerticalBoundary boundV)
        {
            TiledFrameLayout layout = this;

            if (boundH != null)
            {
                layout = layout.CenterHorizontalBoundary(boundH);
            }

            if (boundV != null)
            {
                layout = layout.CenterVerticalBoundary(boundV);
            }

            return layout;
        }

        /// <summary>
        /// Calls to this method are compiled only when DEBUG is defined. It checks that each panel
        /// id is in at most one tile (Dictionary.Add throws ArgumentException on a repeat), that
        /// every tile fits in the grid, and that the tiles cover every cell exactly once.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ValidateTiles()
        {
            var dic = new Dictionary<Guid, TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile tile in m_listTiles)
            {
                foreach (Guid panelId in tile.PanelIds)
                {
                    dic.Add(panelId, tile);
                }
            }

            foreach (TiledFrameLayoutTile tile in m_listTiles)
            {
                if (tile.ColumnIndex + tile.ColumnSpan > m_settings.Columns || tile.RowIndex + tile.RowSpan > m_settings.Rows)
                {
                    throw new ArgumentException("tiles");
                }
            }

            {
                // Cell map indexed [column, row]; a cell already marked means two tiles overlap,
                // and a negative index throws from the array.
                var rib = new bool[m_settings.Columns, m_settings.Rows];
                foreach (TiledFrameLayoutTile tile in m_listTiles)
                {
                    for (int i = tile.ColumnIndex; i < tile.ColumnIndex + tile.ColumnSpan; i++)
                    {
                        for (int j = tile.RowIndex; j < tile.RowIndex + tile.RowSpan; j++)
                        {
                            if (rib[i, j])
                            {
                                throw new ArgumentException("tiles");
                            }
                            rib[i, j] = true;
                        }
                    }
                }

                // Any cell still unmarked is a gap no tile covers.
                foreach (bool f in rib)
                {
                    if (!f)
                    {
                        throw new ArgumentException();
                    }
                }
            }
        }

        /// <summary>
        /// DEBUG-only: for every row of the line, some tile must end at the line's column and some
        /// tile must start there, both covering that row; otherwise it throws ArgumentException.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ValidateVerticalBoundary(TiledFrameVerticalBoundary bound)
        {
            for (int nRowIndex = bound.RowIndex; nRowIndex < bound.RowIndex + bound.RowSpan; nRowIndex++)
            {
                bool fInside = false, fOutside = false;
                foreach (TiledFrameLayoutTile tile in m_listTiles)
                {
                    if (tile.ColumnIndex + tile.ColumnSpan == bound.ColumnIndex &&
                        nRowIndex >= tile.RowIndex && nRowIndex < tile.RowIndex + tile.RowSpan)
                    {
                        fInside = true;
                    }

                    if (tile.ColumnIndex == bound.ColumnIndex &&
                        nRowIndex >= tile.RowIndex && nRowIndex < tile.RowIndex + tile.RowSpan)
                    {
                        fOutside = true;
                    }
                }

                if (!fInside || !fOutside)
                {
                    throw new ArgumentException("bound");
                }
            }
        }

        /// <summary>
        /// DEBUG-only: for every column of the line, one tile must end at the line's row and one
        /// must start there, both covering that column.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ValidateHorizontalBoundary(TiledFrameHorizontalBoundary bound)
        {
            for (int nColumnIndex = bound.ColumnIndex; nColumnIndex < bound.ColumnIndex + bound.ColumnSpan; nColumnIndex++)
            {
                bool fInside = false;
                bool fOutside = false;
                foreach (TiledFrameLayoutTile tile in m_listTiles)
                {
                    if (tile.RowIndex + tile.RowSpan == bound.RowIndex &&
                        nColumnIndex >= tile.ColumnIndex && nColumnIndex < tile.ColumnIndex + tile.ColumnSpan)
                    {
                        fInside = true;
                    }

                    if (tile.RowIndex == bound.RowIndex &&
                        nColumnIndex >= tile.ColumnIndex && nColumnIndex < tile.ColumnIndex + tile.ColumnSpan)
                    {
                        fOutside = true;
                    }
                }

                if (!fInside || !fOutside)
                {
                    throw new ArgumentException("bound");
                }
            }
        }

        // Moves the horizontal boundary so that it is in the middle of the tiles on either side
        // Returns the resulting layout
        private TiledFrameLayout CenterHorizontalBoundary(TiledFrameHorizontalBoundary boundH)
        {
            var listTop = new List<TiledFrameLayoutTile>();
            var listBottom = new List<TiledFrameLayoutTile>();
            // LongBoundary also collects tiles that only meet the line's ends, so the line extends
            // along its full run before it is centred.
            boundH = GetTilesAtHorizontalBoundary(boundH, MoveBoundaryFlags.LongBoundary, listTop, listBottom);

            var nSmallestHeightTop = GetSmallestRowSpan(listTop);
            var nSmallestHeightBottom = GetSmallestRowSpan(listBottom);

            // Only the shortest tile on each side is centred; all tiles on a side move by the same
            // amount. Example: shortest top 2 and bottom 5 give total 7; top gets 4 (half rounded
            // up), an adjustment of +2, and bottom gets 3, an adjustment of -2. The two
            // adjustments always sum to zero.
            int nTotalHeight = nSmallestHeightTop + nSmallestHeightBottom;
            int nHeightTopAdj = (int)((float)nTotalHeight / 2.0F + 0.5F) - nSmallestHeightTop;
            int nHeightBottomAdj = nTotalHeight / 2 - nSmallestHeightBottom;

            List<TiledFrameLayoutTile> listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile tile in m_listTiles)
            {
                if (listTop.Contains(tile))
                {
                    listNewTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan + nHeightTopAdj, tile));
                }
                else if (listBottom.Contains(tile))
                {
                    // Subtracting a negative adjustment moves the start down, so bottom tiles lose
                    // rows from their top and keep their bottom edge.
                    listNewTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex - nHeightBottomAdj, tile.ColumnSpan, tile.RowSpan + nHeightBottomAdj, tile));
                }
                else
                {
                    listNewTiles.Add(tile);
                }
            }

            return new TiledFrameLayout(m_settings, listNewTiles);
        }

        /// <summary>
        /// Column counterpart of CenterHorizontalBoundary; when the total width is odd, the left
        /// side gets the extra column.
        /// </summary>
        private TiledFrameLayout CenterVerticalBoundary(TiledFrameVerticalBoundary boundV)
        {
            var listLeft = new List<TiledFrameLayoutTile>();
            var listRight = new List<TiledFrameLayoutTile>();
            boundV = GetTilesAtVerticalBoundary(boundV, MoveBoundaryFlags.LongBoundary, listLeft, listRight);

            var nSmallestWidthLeft = GetSmallestColumnSpan(listLeft);
            var nSmallestWidthRight = GetSmallestColumnSpan(listRight);

            int nTotalWidth = nSmallestWidthLeft + nSmallestWidthRight;
            // nTotalWidth / 2 + nTotalWidth % 2 is half rounded up for non-negative totals, the
            // same rounding the horizontal version gets with floats.
            int nWidthLeftAdj = nTotalWidth / 2 + nTotalWidth % 2 - nSmallestWidthLeft;
            int nWidthRightAdj = nTotalWidth / 2 - nSmallestWidthRight;

            List<TiledFrameLayoutTile> listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile tile in m_listTiles)
            {
                if (listLeft.Contains(tile))
                {
                    listNewTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan + nWidthLeftAdj, tile.RowSpan, tile));
                }
                else if (listRight.Contains(tile))
                {
                    listNewTiles.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex - nWidthRightAdj, tile.RowIndex, tile.ColumnSpan + nWidthRightAdj, tile.RowSpan, tile));
                }
                else
                {
                    listNewTiles.Add(tile);
                }
            }

            return new TiledFrameLayout(m_settings, listNewTiles);
        }

        /// <summary>
        /// Returns the smallest ColumnSpan in the list, or 0 for an empty list, which makes the
        /// insert and centering arithmetic treat a missing side as zero wide.
        /// </summary>
        private int GetSmallestColumnSpan(List<TiledFrameLayoutTile> listTiles)
        {
            int? nSmallest = null;
            foreach (TiledFrameLayoutTile tile in listTiles)
            {
                if (nSmallest == null || tile.ColumnSpan < nSmallest)
                {
                    nSmallest = tile.ColumnSpan;
                }
            }
            if (nSmallest == null)
            {
                return 0;
            }
            return nSmallest.Value;
        }

        /// <summary>
        /// Row counterpart: the smallest RowSpan, or 0 when the list is empty.
        /// </summary>
        private static int GetSmallestRowSpan(List<TiledFrameLayoutTile> listTiles)
        {
            int? nSmallest = null;
            foreach (TiledFrameLayoutTile tile in listTiles)
            {
                if (nSmallest == null || tile.RowSpan < nSmallest)
                {
                    nSmallest = tile.RowSpan;
                }
            }
            if (nSmallest == null)
            {
                return 0;
            }
            return nSmallest.Value;
        }

        // Gets the boundary that exactly separate tiles in listLeft and tiles in listRight
        private TiledFrameVerticalBoundary GetTilesAtVerticalBoundary(TiledFrameVerticalBoundary bound, Sytato.Utility.Windows.Controls.TiledFrameLayout.MoveBoundaryFlags flags, List<TiledFrameLayoutTile> listInsideBoundary, List<TiledFrameLayoutTile> listOutsideBoundary)
        {
            bool fMadeChange = false;
            // Repeats whole scans until one adds nothing, because widening the line can bring in
            // tiles an earlier scan missed. Example: line at column 4 over row 2 span 1; a left
            // tile at rows 0 span 4 widens it to rows 0 span 4, then a right tile at rows 3 span 3
            // widens it to rows 0 span 6.
            do
            {
                fMadeChange = false;

                foreach (TiledFrameLayoutTile tile in m_listTiles)
                {
                    // Tiles with no width or height lie on no line and are ignored.
                    if (tile.RowSpan == 0 || tile.ColumnSpan == 0)
                    {
                        continue;
                    }

                    bool fModified = false;
                    // Without LongBoundary a tile must share at least one row with the line; with
                    // it, a tile that only meets the line's first or last row edge also counts.
                    if ((flags & TiledFrameLayout.MoveBoundaryFlags.LongBoundary) == TiledFrameLayout.MoveBoundaryFlags.LongBoundary ?
                            bound.RowIndex + bound.RowSpan >= tile.RowIndex && bound.RowIndex <= tile.RowIndex + tile.RowSpan :
                            bound.RowIndex + bound.RowSpan > tile.RowIndex && bound.RowIndex < tile.RowIndex + tile.RowSpan)
                    {
                        // A tile whose right edge is on the line lies left of it (inside); one
                        // whose left edge is on it lies right of it (outside).
                        if (tile.ColumnIndex + tile.ColumnSpan == bound.ColumnIndex)
                        {
                            // Contains keeps a tile from being added twice across the repeated
                            // scans.
                            if (!listInsideBoundary.Contains(tile))
                            {
                                listInsideBoundary.Add(tile);
                                fModified = true;
                            }
                        }
                        else if (tile.ColumnIndex == bound.ColumnIndex)
                        {
                            if (!listOutsideBoundary.Contains(tile))
                            {
                                listOutsideBoundary.Add(tile);
                                fModified = true;
                            }
                        }
                    }

                    if (fModified)
                    {
                        // Widens the line upward or downward to cover the whole of the newly added
                        // tile.
                        if (tile.RowIndex < bound.RowIndex)
                        {
                            bound = new TiledFrameVerticalBoundary(bound.ColumnIndex, tile.RowIndex, bound.RowSpan + (bound.RowIndex - tile.RowIndex));
                        }
                        if (tile.RowIndex + tile.RowSpan > bound.RowIndex + bound.RowSpan)
                        {
                            bound = new TiledFrameVerticalBoundary(bound.ColumnIndex, bound.RowIndex, bound.RowSpan + ((tile.RowIndex + tile.RowSpan) - (bound.RowIndex + bound.RowSpan)));
                        }

                        fMadeChange = true;
                    }
                }
            } while (fMadeChange);

            // Callers use the widened line to size new tiles; the lists now hold every tile on
            // either side of it.
            return bound;
        }

        // Gets the boundary that exactly separate tiles in listTop and tiles in listBottom
        private TiledFrameHorizontalBoundary GetTilesAtHorizontalBoundary(TiledFrameHorizontalBoundary bound, MoveBoundaryFlags flags, List<TiledFrameLayoutTile> listInsideBoundary, List<TiledFrameLayoutTile> listOutsideBoundary)
        {
            bool fMadeChange = false;
            do
            {
                fMadeChange = false;

                foreach (TiledFrameLayoutTile tile in m_listTiles)
                {
                    if (tile.ColumnSpan == 0 || tile.RowSpan == 0)
                    {
                        continue;
                    }

                    bool fModified = false;
                    // Column counterpart: a tile sharing columns with the line counts as inside
                    // (above) when its bottom edge is the line's row, and as outside (below) when
                    // it starts there.
                    if ((flags & TiledFrameLayout.MoveBoundaryFlags.LongBoundary) == TiledFrameLayout.MoveBoundaryFlags.LongBoundary ?
                            bound.ColumnIndex + bound.ColumnSpan >= tile.ColumnIndex && bound.ColumnIndex <= tile.ColumnIndex + tile.ColumnSpan :
                            bound.ColumnIndex + bound.ColumnSpan > tile.ColumnIndex && bound.ColumnIndex < tile.ColumnIndex + tile.ColumnSpan)
                    {
                        if (tile.RowIndex + tile.RowSpan == bound.RowIndex)
                        {
                            if (!listInsideBoundary.Contains(tile))
                            {
                                listInsideBoundary.Add(tile);
                                fModified = true;
                            }
                        }
                        else if (tile.RowIndex == bound.RowIndex)
                        {
                            if (!listOutsideBoundary.Contains(tile))
                            {
                                listOutsideBoundary.Add(tile);
                                fModified = true;
                            }
                        }
                    }

                    if (fModified)
                    {
                        fMadeChange = true;
                        // Widens the line left or right to cover the whole of the newly added
                        // tile, which can pull more tiles in on the next scan.
                        if (tile.ColumnIndex < bound.ColumnIndex)
                        {
                            bound = new TiledFrameHorizontalBoundary(bound.RowIndex, tile.ColumnIndex, bound.ColumnSpan + (bound.ColumnIndex - tile.ColumnIndex));
                        }
                        if (tile.ColumnIndex + tile.ColumnSpan > bound.ColumnIndex + bound.ColumnSpan)
                        {
                            bound = new TiledFrameHorizontalBoundary(bound.RowIndex, bound.ColumnIndex, bound.ColumnSpan + ((tile.ColumnIndex + tile.ColumnSpan) - (bound.ColumnIndex + bound.ColumnSpan)));
                        }
                    }
                }
            } while (fMadeChange);

            return bound;
        }

        /// <summary>
        /// Options for the boundary methods; the values are bits and may be combined.
        /// </summary>
        [Flags]
        public enum MoveBoundaryFlags
        {
            None = 0x00,
            /// <summary>
            /// Counts tiles that only touch the line's ends when collecting tiles at a line; the
            /// centering methods pass it.
            /// </summary>
            LongBoundary = 0x01,
            /// <summary>
            /// Keeps tiles whose span becomes zero in the result instead of dropping them;
            /// recursive pushes in the move methods pass it.
            /// </summary>
            KeepEmptyTiles = 0x02,
        } ;
    }
}
