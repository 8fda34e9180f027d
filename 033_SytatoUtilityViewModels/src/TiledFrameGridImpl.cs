namespace Sytato.Utility.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using Sytato.Utility.Logging;
    using Sytato.Utility.Windows;

    /// <summary>
    /// This class handles the view logic for the TiledFrameGrid class.
    /// The main trick / insight is that when a view model object is used to generate view you can pass down a different
    /// proxy view model to descendents whose interface is different from the original view model allowing us to
    /// independently test the view model and view proxy layers without needing UI automation.
    /// </summary>
    public class TiledFrameGridImpl
    {
        #region State Data

        /// <summary>
        /// This is how much extra space we allow when determining the size of layout tiles
        /// for the purposes of deciding how to drag a new panel into the layout.  Normal
        /// size is just an edge on each side whereas this makes a much larger edge.
        /// </summary>
        private const double c_fBufferMultiplier = 8.0;

        /// <summary>
        /// This variable holds all the state data associated with moving boundaries aroundn the frame.
        /// </summary>
        private sealed class BoundaryDragState
        {
            public TiledFrameCalculator OriginalCalculator;
            public TiledFrameLayoutTile TileWestOfBoundary;
            public TiledFrameLayoutTile TileNorthOfBoundary;
            public IDisposable RestoreCursor;
        }

        /// <summary>
        /// Logs things for this class.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("TiledFrameGridImpl");

        /// <summary>
        /// Describes the current layout in use.
        /// </summary>
        private TiledFrameLayout m_layout;

        /// <summary>
        /// This is the layout before the drag started.  It is used to restore it if the drag is canceled.
        /// Null if not performing a drag.
        /// </summary>
        private TiledFrameLayout m_layoutBeforeDrag;

        /// <summary>
        /// This is the layout we see during the drag without the moving tile and panels.
        /// </summary>
        private TiledFrameLayout m_layoutDuringMove;

        /// <summary>
        /// This is an object use to define when a source drag is ended.
        /// </summary>
        private IDisposable m_scopeDragMove;

        /// <summary>
        /// This is a calculator that is used to discover the size of the layout and
        /// the individual tiles within it.  We use a calculator so that we provide the
        /// UI code with a way to ask how big things will be without needing them to actually
        /// be created yet.
        /// </summary>
        private TiledFrameCalculator m_calc;

        /// <summary>
        /// This is the variable that holds the boundary drag state.  It is null if not performing a boundary drag.
        /// </summary>
        private BoundaryDragState m_stateBoundaryDrag;

        /// <summary>
        /// This flag tracks whether to eat the next MouseRightButtonUp event.
        /// We set this flag when we abort a boundary drag after a right click is done to squelch the
        /// context menu because the user was only using the right click to cancel.
        /// </summary>
        private bool m_bEatMouseRightButtonUp;

        /// <summary>
        /// This is the object that we use to work with the panels.
        /// </summary>
        private TiledFramePanelSource m_panels;

        /// <summary>
        /// This is the target of the TiledFrameGridImpl which is the UI element used to view it.
        /// This allows the View model to be independent of GUI and also to be tested independently.
        /// </summary>
        private readonly ITiledFrameGrid m_target;

        #endregion

        /// <summary>
        /// This class initializes the TiledFrameGridImpl object.
        /// </summary>
        /// <param name="target">The target.</param>
        public TiledFrameGridImpl(ITiledFrameGrid target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            m_target = target;
        }

        /// <summary>
        /// Gets or sets the current layout.  May be null.
        /// </summary>
        public TiledFrameLayout Layout
        {
            get
            {
                return m_layout;
            }

            set
            {
                if (value != m_layout)
                {
                    TiledFrameLayout old = m_layout;
                    m_layout = value;

                    LayoutChanged(old);
                }
            }
        }

        /// <summary>
        /// Measures the layout of the control which means determining that tile positions are and how much more
        /// space there is to the right and below the ones that are there.
        /// </summary>
        /// <param name="sizeAvailable">Size available.</param>
        /// <returns>The size that everything after the layout apparently is willing to use.</returns>
        public Size Measure(Size sizeAvailable)
        {
            // Clear the layout calculator
            m_calc = null;

            // Get the layout
            TiledFrameLayout layout = Layout;
            if (layout == null)
            {
                // Measure all the tabs to have zero size
                foreach (var tabChild in m_target.TabControlChildren)
                {
                    tabChild.Measure(new Size());
                }

                // Return everything that was given because we aren't anything
                return sizeAvailable;
            }
            else
            {
                // Ensure the calculator gets actual numbers
                if (double.IsPositiveInfinity(sizeAvailable.Width))
                {
                    // The calculator needs finite sizes, so unbounded space falls back to the
                    // control's minimum size.
                    sizeAvailable.Width = m_target.MinWidth;
                }

                if (double.IsPositiveInfinity(sizeAvailable.Height))
                {
                    sizeAvailable.Height = m_target.MinHeight;
                }

                // Create the calculator
                m_calc = new TiledFrameCalculator(layout, sizeAvailable, m_target.BoundarySize);

                // Measure all the tabs to their new size
                var tabMaximized = m_target.MaximizedTabControl;
                foreach (var tabChild in m_target.TabControlChildren)
                {
                    // The maximized tab control is measured separately below with the full
                    // available size, not its tile size.
                    if (tabChild != tabMaximized)
                    {
                        TiledFrameLayoutTile tile = tabChild.LayoutTile;
                        if (tile != null)
                        {
                            tabChild.Measure(m_calc.GetTileSize(tile));
                        }
                        else
                        {
                            // Tab controls with no tile are measured at zero size, as hidden
                            // spares.
                            tabChild.Measure(new Size());
                        }
                    }
                }

                // We just say we need the same size that was offered
                if (tabMaximized != null)
                {
                    tabMaximized.Measure(sizeAvailable);
                }

                // Return what was available so we don't confuse people with excess space remaining
                return sizeAvailable;
            }
        }

        /// <summary>
        /// Arranges the layout of the control which means determining the actually final size of what we might have
        /// measured needs.
        /// </summary>
        /// <param name="sizeFinal">Gives the value to arrange the tile positions into if there is more than needed.</param>
        /// <returns>The actual final size of the control.</returns>
        public Size Arrange(Size sizeFinal)
        {
            // Determine what to arrange
            List<ITiledFrameTabControl> tabChildren = m_target.TabControlChildren.ToList();
            if (m_calc == null)
            {
                // Arrange all the tabs to have zero size
                foreach (var tabChild in tabChildren)
                {
                    tabChild.Arrange(new Rect());
                }

                // Return everything that was given because we aren't anything
                return sizeFinal;
            }
            else
            {
                // Arrange all the tabs to their new size
                var tabMaximized = m_target.MaximizedTabControl;
                foreach (var tabChild in tabChildren)
                {
                    if (tabChild != tabMaximized)
                    {
                        TiledFrameLayoutTile tile = tabChild.LayoutTile;
                        if (tile != null)
                        {
                            tabChild.Arrange(m_calc.GetTileRectangle(tile));
                        }
                        else
                        {
                            tabChild.Arrange(new Rect(0, 0, 0, 0));
                        }
                    }
                }

                // We just take up what was offered to us because we might need it
                if (tabMaximized != null)
                {
                    tabMaximized.Arrange(new Rect(0, 0, sizeFinal.Width, sizeFinal.Height));
                }

                // Return what is available
                return m_calc.AvailableSize;
            }
        }

        /// <summary>
        /// Determines the resize type that the container occupying a cursor position would consider.
        /// </summary>
        /// <param name="ptCursor">The cursor position to consider.</param>
        /// <returns>The resize type requested.</returns>
        public ResizeType ResizeTypeForPoint(Point ptCursor)
        {
            // Boundary resizing is disabled while a tab control is maximized.
            if ((m_calc == null) || (m_target.MaximizedTabControl != null))
            {
                return ResizeType.None;
            }

            TiledFrameLayoutTile tileWest;
            TiledFrameLayoutTile tileNorth;
            m_calc.GetTilesAtBoundaryPoint(ptCursor, out tileWest, out tileNorth, TiledFrameBoundaryBuffer.Standard);
            return GetResizeTypeForBoundaries(tileWest, tileNorth);
        }

        /// <summary>
        /// Handles when a left mouse button down occurs.
        /// </summary>
        /// <param name="ptCursor">Cursor position in widget.</param>
        /// <param name="nClickCount">Ignored.</param>
        /// <returns>True if the event was handled, or false otherwise.</returns>
        public bool HandleLeftMouseButtonDown(Point ptCursor, int nClickCount)
        {
            if ((m_calc == null) || (m_target.MaximizedTabControl != null))
            {
                return false;
            }

            TiledFrameLayoutTile tileWest;
            TiledFrameLayoutTile tileNorth;
            m_calc.GetTilesAtBoundaryPoint(ptCursor, out tileWest, out tileNorth, TiledFrameBoundaryBuffer.Standard);

            // Check for double click to center boundary
            if (nClickCount == 2)
            {
                if ((tileWest != null) || (tileNorth != null))
                {
                    TiledFrameVerticalBoundary vertical = null;
                    TiledFrameHorizontalBoundary horizontal = null;

                    if (tileWest != null)
                    {
                        vertical = new TiledFrameVerticalBoundary(
                            tileWest.ColumnIndex + tileWest.ColumnSpan,
                            tileWest.RowIndex,
                            tileWest.RowSpan);
                    }

                    if (tileNorth != null)
                    {
                        horizontal = new TiledFrameHorizontalBoundary(
                            tileNorth.RowIndex + tileNorth.RowSpan,
                            tileNorth.ColumnIndex,
                            tileNorth.ColumnSpan);
                    }

                    // A double click centers the boundary or boundaries under the cursor.
                    // CloseHoles then removes any gaps, and the result is committed immediately
                    // instead of going through a drag.
                    m_target.Layout = m_calc.Layout.CenterBoundaries(horizontal, vertical).CloseHoles();
                    CommitCurrentLayout();
                    return true;
                }
            }

            // On any other click we no longer need to handle a pending drag if there is one
            AcceptBoundaryDrag();

            // See if left the left button down on a boundary between two tiles
            if ((tileWest != null) || (tileNorth != null))
            {
                // The drag state is created only if capture succeeds. Without capture, mouse move
                // and button up would never reach this handler.
                if (m_target.CaptureMouse())
                {
                    m_target.ListenForDragCancel();

                    var state = new BoundaryDragState()
                    {
                        OriginalCalculator = m_calc,
                        TileWestOfBoundary = tileWest,
                        TileNorthOfBoundary = tileNorth
                    };
                    m_stateBoundaryDrag = state;
                    // The cursor override is kept so StopBoundaryDrag can dispose it and restore
                    // the cursor.
                    m_stateBoundaryDrag.RestoreCursor = m_target.OverrideCursor(GetResizeTypeForBoundaries(tileWest, tileNorth));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Handles the mouse right button down event.
        /// </summary>
        /// <returns>True if the event was handled or false otherwise.</returns>
        public bool HandleMouseRightButtonDown()
        {
            // This is cleared on every right press, so a stale flag from an earlier press cannot
            // swallow an unrelated button release.
            m_bEatMouseRightButtonUp = false;

            // We abort on right mouse button down if we were doing a boundary drag
            // because that is a commonly used click to abort stuff and otherwise the
            // context menu will interfer with clicking to abort.
            if (m_target.IsMouseCaptured)
            {
                AbortBoundaryDrag();
                // Setting the flag makes the matching right button release be swallowed, so no
                // context menu opens after a right click used to cancel.
                m_bEatMouseRightButtonUp = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles a mouse move event.
        /// </summary>
        /// <param name="ptCursor">The cursor position in the coordinate space of the control to consider.</param>
        /// <returns>True if the event was handled or false otherwise.</returns>
        public bool HandleMouseMove(Point ptCursor)
        {
            if ((m_stateBoundaryDrag != null) && (m_target.IsMouseCaptured))
            {
                TiledFrameCalculator calc = m_stateBoundaryDrag.OriginalCalculator;
                TiledFrameLayout layout = calc.Layout;
                // When both tiles are present, this flag is passed to both moves; it is true only
                // when the cursor sits on a crossing of both boundaries.
                bool bTileOnBothSides = (m_stateBoundaryDrag.TileWestOfBoundary != null) && (m_stateBoundaryDrag.TileNorthOfBoundary != null);

                // Move the vertical boundary if needed
                if (m_stateBoundaryDrag.TileWestOfBoundary != null)
                {
                    // The dragged tiles were captured from the original layout.
                    // FindOriginalTileMatch finds the matching tile in the layout being edited,
                    // which may be a newer instance after the vertical move.
                    TiledFrameLayoutTile tileWest = layout.FindOriginalTileMatch(m_stateBoundaryDrag.TileWestOfBoundary);
                    TiledFrameVerticalBoundary vertical =
                        new TiledFrameVerticalBoundary(tileWest.ColumnIndex + tileWest.ColumnSpan, tileWest.RowIndex, tileWest.RowSpan);
                    // The move is measured from the boundary's position in the layout captured at
                    // drag start, so each mouse move recomputes the result from scratch instead of
                    // adding up increments.
                    int nPossibleMove = calc.GetNearestVerticalBoundaryColumnIndex(ptCursor) - vertical.ColumnIndex;
                    layout = layout.MoveVerticalBoundary(vertical, bTileOnBothSides, nPossibleMove);
                }

                // Move the horizontal boundary if needed
                if (m_stateBoundaryDrag.TileNorthOfBoundary != null)
                {
                    // This lookup runs on the layout after the vertical move, so when both
                    // boundaries are dragged together the horizontal move builds on that result.
                    TiledFrameLayoutTile tileNorth = layout.FindOriginalTileMatch(m_stateBoundaryDrag.TileNorthOfBoundary);
                    TiledFrameHorizontalBoundary horizontal =
                        new TiledFrameHorizontalBoundary(tileNorth.RowIndex + tileNorth.RowSpan, tileNorth.ColumnIndex, tileNorth.ColumnSpan);
                    int nPossibleMove = calc.GetNearestHorizontalBoundaryRowIndex(ptCursor) - horizontal.RowIndex;
                    layout = layout.MoveHorizontalBoundary(horizontal, bTileOnBothSides, nPossibleMove);
                }

                // Update the layout from the current calculations
                m_target.Layout = layout;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles a left mouse button up event.
        /// </summary>
        /// <returns>True if the event was handled or false otherwise.</returns>
        public bool HandleMouseLeftButtonUp()
        {
            // This relies on m_stateBoundaryDrag being set whenever the mouse is captured, because
            // the capture is only taken in HandleLeftMouseButtonDown.
            if (m_target.IsMouseCaptured)
            {
                // If change commit otherwise abort
                if (Layout != m_stateBoundaryDrag.OriginalCalculator.Layout)
                {
                    AcceptBoundaryDrag();
                }
                else
                {
                    AbortBoundaryDrag();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles a right mouse button up event.
        /// </summary>
        /// <returns>True if the event was handled or false otherwise.</returns>
        public bool HandleMouseRightButtonUp()
        {
            if (m_bEatMouseRightButtonUp)
            {
                m_bEatMouseRightButtonUp = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles a drag and drop operation starting.  This can be on any drag command or dragging
        /// a tab item.
        /// </summary>
        /// <param name="tftc">The tftc for tab control dragging.</param>
        /// <param name="tfti">The tfti for panel dragging.</param>
        /// <param name="dragData">The data source items for drag.</param>
        /// <param name="effects">For returning effects the container should do.</param>
        /// <returns>True if the event was handled or false otherwise.</returns>
        public bool HandleDragStart(ITiledFrameTabControl tftc, ITiledFrameTabItem tfti, ref DataObject dragData, ref DragDropEffects effects)
        {
            // A drag source that has already been filled by another handler is left alone.
            if (dragData != null)
            {
                return false;
            }

            if ((m_calc == null) || (m_target.MaximizedTabControl != null))
            {
                return false;
            }

            // Nothing to drag unless either a control or a tab is specified
            if ((tftc == null) && (tfti == null))
            {
                // This reports the event as handled without starting a drag.
                return true;
            }
            else
            {
                // Change dragging a tab to dragging the tab control if the shift key is seen
                if ((tfti != null) && m_target.GetShiftKeyState())
                {
                    // With Shift held, dragging one tab drags its whole tab control. The cast
                    // yields null if the parent is something else, and then the branch below goes
                    // on to use tfti.
                    tftc = tfti.Parent as ITiledFrameTabControl;
                }

                // Get the object containing the panel ids to drag
                IEnumerable<Guid> panelIds;
                if (tftc != null)
                {
                    if ((tftc.LayoutTile == null) || (tftc.LayoutTile.PanelIds.Count == 0))
                    {
                        return false;
                    }
                    else
                    {
                        panelIds = tftc.LayoutTile.PanelIds;
                    }
                }
                else
                {
                    if (tfti.LayoutPanelId == Guid.Empty)
                    {
                        return false;
                    }
                    else
                    {
                        panelIds = EnumerableUtility.Enumerate(tfti.LayoutPanelId);
                    }
                }

                // Turn off drag move if copying with control key
                ITiledFrame frame = m_target.TiledFrame;
                // A copy happens only when Control is held and every panel can be duplicated.
                // Otherwise the drag becomes a move.
                bool bCopy = m_target.GetControlKeyState() && CanCopyPanelIds(frame, panelIds);

                // Lets them know what we are dragging
                dragData = new DataObject(new TiledFramePanelsData(m_panels, Guid.Empty, panelIds));
                effects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;

                // Start a copy or move operation which has side effects in the panel source which it tracks until destroyed.
                // For moves the panel source is also modifying the layout.  When copying it is not because the copy hasn't completed yet.
                m_panels.IsInternalDrag = true;
                m_panels.IsInternalCopy = bCopy;
                m_panels.IsInternalDrop = false;
                if (!bCopy)
                {
                    TiledFrameLayout layout = m_calc.Layout;
                    // The pre-drag layout is saved so HandleDragFinish can restore it if the drop
                    // fails or lands elsewhere.
                    m_layoutBeforeDrag = layout;
                    layout = (tftc != null) ? layout.RemovePanels(tftc.LayoutTile.PanelIds)
                        : layout.RemovePanel(tfti.LayoutPanelId);
                    layout = layout.CloseHoles();
                    m_layoutDuringMove = layout;
                    // The transaction stays open until HandleDragFinish disposes it, grouping the
                    // removal and the later drop into one layout change.
                    m_scopeDragMove = m_panels.StartLayoutTransaction();
                    m_target.Layout = m_layoutDuringMove;
                    // The layout is updated immediately so m_calc reflects the layout without the
                    // dragged panels before the first drag-over. Drop positions are computed
                    // against that layout.
                    m_target.UpdateLayout();
                }
                else
                {
                    // For a copy the layout is never modified, so HandleDragFinish has nothing to
                    // restore or commit.
                    m_layoutBeforeDrag = null;
                    m_layoutDuringMove = null;
                    m_scopeDragMove = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles the drag over event.
        /// </summary>
        /// <param name="ptCursor">The cursor position during the drag in the coordinate space of the control target.</param>
        /// <param name="control">Optional tab panel container under the cursor.</param>
        /// <param name="tabItem">Optional tab item directly under cursor.</param>
        /// <param name="dragData">The data object provided with the drag request.</param>
        /// <param name="dragEffects">On input the effects that should be available, on output the effects to apply.</param>
        /// <param name="rectDrop">Returns relative to drag target where item will go.</param>
        /// <param name="area">Returns the area type for the drop.</param>
        /// <returns>True if the event was handled or false otherwise.</returns>
        public bool HandleDragOver(
            Point ptCursor,
            ITiledFrameTabControl control,
            ITiledFrameTabItem tabItem,
            IDataObject dragData,
            ref DragDropEffects dragEffects,
            out Rect rectDrop,
            out DropTargetArea area)
        {
            bool bHandled = false;
            DragDropEffects effectFinal = DragDropEffects.None;
            rectDrop = default(Rect);
            area = DropTargetArea.None;

            if ((m_calc != null) && (m_target.MaximizedTabControl == null))
            {
                TiledFramePanelsData panelsData = null;

                // Check for showing drag move of our own data
                if (DataObjectUtility.IsDataPresent<TiledFramePanelsData>(dragData))
                {
                    panelsData = DataObjectUtility.GetData<TiledFramePanelsData>(dragData);
                    // Panel data from a different panel source is treated as foreign and goes
                    // through the conversion path instead.
                    if (panelsData.PanelSourceId != m_panels.Id)
                    {
                        panelsData = null;
                    }
                }

                // Convert the dragged item into our own internal format
                ITiledFrame frame = m_target.TiledFrame;
                if ((panelsData == null) && frame.CanConvertDropData(dragData))
                {
                    // Make data about dumb dragging
                    panelsData = new TiledFramePanelsData(m_panels, Guid.Empty, new Guid[0]);
                }

                // Determine if we can do anything with the data if we have it
                if (panelsData != null)
                {
                    // Find the effects that are available
                    effectFinal = dragEffects & (DragDropEffects.Copy | DragDropEffects.Move);

                    // When both effects are offered, an internal drag uses the mode chosen at drag
                    // start, and an external drag defaults to copy.
                    if (effectFinal == (DragDropEffects.Copy | DragDropEffects.Move))
                    {
                        if (m_panels.IsInternalDrag)
                        {
                            effectFinal = m_panels.IsInternalCopy ? DragDropEffects.Copy : DragDropEffects.Move;
                        }
                        else
                        {
                            effectFinal = DragDropEffects.Copy;
                        }
                    }

                    // Determine the widget drop position
                    dragEffects = DragDropEffects.None;

                    bHandled = true;
                    // Negated comparisons are used so that NaN coordinates also fail the bounds
                    // test.
                    if ((effectFinal != DragDropEffects.None)
                        && !(ptCursor.X < 0) && !(ptCursor.X >= m_target.ActualWidth)
                        && !(ptCursor.Y < 0) && !(ptCursor.Y >= m_target.ActualHeight))
                    {
                        // Determine the rectangle to show the preview within
                        TiledFrameLayoutTile tileNew;
                        TiledFrameLayout layoutNew;
                        // Edge-of-frame drops take priority over tab and tile drops, matching the
                        // order used in HandleDrop.
                        GetLayoutAndTileForGridBoundaryDrop(m_calc.Layout, ptCursor, panelsData.PanelIds, out tileNew, out layoutNew);

                        if ((tileNew != null) && (layoutNew != null))
                        {
                            // Try dropping on the border around the outside of the app
                            TiledFrameCalculator calcNew = new TiledFrameCalculator(layoutNew, m_calc.AvailableSize, m_calc.BoundarySize);
                            rectDrop = calcNew.GetTileRectangle(tileNew);
                            area = DropTargetArea.Boundary;
                        }
                        else
                        {
                            // Check for dropping on the tabs area which might be a specific tab or between them
                            Rect rect = m_target.GetTabPanelBounds(control);
                            // The tab strip counts as a target only above the bottom of the tab
                            // panel bounds. Anything lower falls through to boundary and tile
                            // checks.
                            if ((control != null) && (ptCursor.Y < rect.Bottom))
                            {
                                // If hovering over a tab get its rectangle and draw one after it.
                                if (tabItem != null)
                                {
                                    rectDrop = m_target.GetTabItemBounds(tabItem);
                                    area = (ptCursor.X > (rectDrop.X + (rectDrop.Width / 2.0))) ?
                                        DropTargetArea.TabRight : DropTargetArea.TabLeft;
                                }
                                else if (control.Items.Count > 0)
                                {
                                    // Area at the end of the tab panel, draw either before first or after last
                                    ITiledFrameTabItem item = GetFirstVisibleItem(control.Items);
                                    if (item != null)
                                    {
                                        rectDrop = m_target.GetTabItemBounds(item);
                                        // In the empty part of the strip, a point before the first
                                        // visible tab inserts at the front. Any other point
                                        // appends after the last visible tab.
                                        if (ptCursor.X < rectDrop.Left)
                                        {
                                            area = DropTargetArea.TabLeft;
                                        }
                                        else
                                        {
                                            rectDrop = m_target.GetTabItemBounds(GetLastVisibleItem(control.Items));
                                            area = DropTargetArea.TabRight;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Check for dropping on a boundary between two layout boxes, in these cases we need to create a new one
                                GetLayoutAndTileForTileBoundaryDrop(m_calc.Layout, ptCursor, panelsData.PanelIds, out tileNew, out layoutNew);
                                if ((tileNew == null) || (layoutNew == null))
                                {
                                    // Check for dropping within a box somewhere so we split it
                                    area = GetLayoutAndTileForTileDrop(m_calc.Layout, ptCursor, panelsData.PanelIds, out tileNew, out layoutNew);
                                }
                                else
                                {
                                    area = DropTargetArea.Boundary;
                                }

                                // Report the result if we have it
                                if ((tileNew != null) && (layoutNew != null) && (tileNew.RowSpan > 0) && (tileNew.ColumnSpan > 0))
                                {
                                    // Try dropping inside an existing layout box
                                    TiledFrameCalculator calcNew = new TiledFrameCalculator(layoutNew, m_calc.AvailableSize, m_calc.BoundarySize);
                                    rectDrop = calcNew.GetTileRectangle(tileNew);
                                }
                            }
                        }
                    }
                }
            }

            // Return the result
            if (area != DropTargetArea.None)
            {
                dragEffects = effectFinal;
            }

            return bHandled;
        }

        /// <summary>
        /// This method returns the first visible tab item if there is one.
        /// </summary>
        /// <param name="items">The items to get the first visible one from.</param>
        /// <returns>The first item visible or null if none are.</returns>
        private static ITiledFrameTabItem GetFirstVisibleItem(IEnumerable<ITiledFrameTabItem> items)
        {
            return items.FirstOrDefault(item => item.IsVisible);
        }

        /// <summary>
        /// This method returns the last visible tab item if there is one.
        /// </summary>
        /// <param name="items">The items to get the last visible one from.</param>
        /// <returns>The last item visible or null if none are.</returns>
        private static ITiledFrameTabItem GetLastVisibleItem(IEnumerable<ITiledFrameTabItem> items)
        {
            return items.LastOrDefault(item => item.IsVisible);
        }

        /// <summary>
        /// Determines the drop area and the layout / tile if one is found within the tiles area of the control.
        /// When out results are null it means we do not know where to drop this.
        /// </summary>
        /// <param name="layout">The current layout in use.</param>
        /// <param name="ptCursor">The cursor position in the widget to determine a drop area for.</param>
        /// <param name="listPanelIds">The panel ids to use for the tile.</param>
        /// <param name="tileNew">Returns the new tile to use.</param>
        /// <param name="layoutNew">Returns the new layout to use.</param>
        /// <returns>The output drop area to use.  If this is none then one of the other out items is null.</returns>
        private DropTargetArea GetLayoutAndTileForTileDrop(
            TiledFrameLayout layout,
            Point ptCursor,
            ReadOnlyCollection<Guid> listPanelIds,
            out TiledFrameLayoutTile tileNew,
            out TiledFrameLayout layoutNew)
        {
            tileNew = null;
            layoutNew = null;

            TiledFrameLayoutTile tile;
            m_calc.GetTileAtPoint(ptCursor, out tile);
            if (tile == null)
            {
                return DropTargetArea.None;
            }

            DropTargetArea area;
            if (layout.IsEmpty)
            {
                // Consider the target a tile in the middle for an empty layout which changes the
                // thresholds for determining where the cursor is.  The rest is just a normal drop.
                Rect rectInner = new Rect(m_target.ActualWidth / 4.0, 0, m_target.ActualWidth / 2.0, m_target.ActualHeight);
                area = GetTileDropTargetArea(layout, ptCursor, rectInner, tile);
                if (area == DropTargetArea.None)
                {
                    // In an empty layout a point with no specific area still counts as a drop into
                    // the empty tile.
                    area = DropTargetArea.TileEmpty;
                }
            }
            else if (tile.IsEmpty)
            {
                area = DropTargetArea.TileEmpty;
            }
            else
            {
                // Find the control with the corresponding tile object so we know how big it really is on the screen
                ITiledFrameTabControl control = null;
                foreach (ITiledFrameTabControl scan in m_target.TabControlChildren)
                {
                    if (scan.LayoutTile == tile)
                    {
                        control = scan;
                        break;
                    }
                }

                // Every non-empty tile is expected to have a tab control bound to it, because
                // LayoutChanged assigns one to each non-empty tile.
                Verify.IsNotNull(control);
                Rect rectInner = m_target.GetControlInnerRectangle(control);
                area = GetTileDropTargetArea(layout, ptCursor, rectInner, tile);
            }

            // Don't take dead space as a valid place to drop things
            if (area == DropTargetArea.None)
            {
                return DropTargetArea.None;
            }

            // Currently we dont allow creating two tiles in a space that would make one so small
            // that there is no room for a tab control or things become even smaller than the minimums available
            // for the entire layout overall.  Thereis probably an issue here with checking these arbitrarily when
            // the container size continues to afect it, but its not critical rigt now.
            if ((area == DropTargetArea.TileLeft) || (area == DropTargetArea.TileRight))
            {
                // This repeats the split guard using half the span rounded down, so it also
                // catches cases where the target area came from somewhere other than
                // GetTileDropTargetArea.
                if ((tile.ColumnSpan / 2) < layout.Settings.MinColumnSpan)
                {
                    return DropTargetArea.None;
                }
            }

            if ((area == DropTargetArea.TileBottom) || (area == DropTargetArea.TileTop))
            {
                if ((tile.RowSpan / 2) < layout.Settings.MinRowSpan)
                {
                    return DropTargetArea.None;
                }
            }

           // Build a new layout reflecting the change
            var listNewTiles = new List<TiledFrameLayoutTile>();
            foreach (TiledFrameLayoutTile scan in layout.Tiles)
            {
                if (scan.TileId == tile.TileId)
                {
                    switch (area)
                    {
                        case DropTargetArea.TileFull:
                        case DropTargetArea.TileEmpty:
                            // Keep the same layout tile but change the contents
                            tileNew = new TiledFrameLayoutTile(
                                scan.PanelIds.Concat(listPanelIds),
                                scan.ColumnIndex,
                                scan.RowIndex,
                                scan.ColumnSpan,
                                scan.RowSpan,
                                scan);
                            listNewTiles.Add(tileNew);
                            break;

                        case DropTargetArea.TileLeft:
                            // Add new area to left and copy contents
                            tileNew = new TiledFrameLayoutTile(
                                listPanelIds,
                                scan.ColumnIndex,
                                scan.RowIndex,
                                scan.ColumnSpan - (scan.ColumnSpan / 2),
                                scan.RowSpan);
                            listNewTiles.Add(tileNew);
                            listNewTiles.Add(
                                new TiledFrameLayoutTile(
                                    scan.PanelIds,
                                    scan.ColumnIndex + scan.ColumnSpan - (scan.ColumnSpan / 2),
                                    scan.RowIndex,
                                    scan.ColumnSpan / 2,
                                    scan.RowSpan,
                                    scan));
                            break;

                        case DropTargetArea.TileRight:
                            // Copy existing area and add new on right side
                            listNewTiles.Add(
                                new TiledFrameLayoutTile(
                                    scan.PanelIds,
                                    scan.ColumnIndex,
                                    scan.RowIndex,
                                    scan.ColumnSpan / 2,
                                    scan.RowSpan,
                                    scan));
                            tileNew = new TiledFrameLayoutTile(
                                listPanelIds,
                                scan.ColumnIndex + (scan.ColumnSpan / 2),
                                scan.RowIndex,
                                scan.ColumnSpan - (scan.ColumnSpan / 2),
                                scan.RowSpan);
                            listNewTiles.Add(tileNew);
                            break;

                        case DropTargetArea.TileTop:
                            // Add new area to top and copy contents
                            tileNew = new TiledFrameLayoutTile(
                                listPanelIds,
                                scan.ColumnIndex,
                                scan.RowIndex,
                                scan.ColumnSpan,
                                scan.RowSpan - (scan.RowSpan / 2));
                            listNewTiles.Add(tileNew);
                            listNewTiles.Add(
                                new TiledFrameLayoutTile(
                                    scan.PanelIds,
                                    scan.ColumnIndex,
                                    scan.RowIndex + scan.RowSpan - (scan.RowSpan / 2),
                                    scan.ColumnSpan,
                                    scan.RowSpan / 2,
                                    scan));
                            break;

                        case DropTargetArea.TileBottom:
                            // Copy existing area and add new on bottom
                            listNewTiles.Add(
                                new TiledFrameLayoutTile(
                                    scan.PanelIds,
                                    scan.ColumnIndex,
                                    scan.RowIndex,
                                    scan.ColumnSpan,
                                    scan.RowSpan / 2,
                                    scan));
                            tileNew = new TiledFrameLayoutTile(
                                listPanelIds,
                                scan.ColumnIndex,
                                scan.RowIndex + (scan.RowSpan / 2),
                                scan.ColumnSpan,
                                scan.RowSpan - (scan.RowSpan / 2));
                            listNewTiles.Add(tileNew);
                            break;

                        default:
                            // Only the tile-area values reach this point, because None has already
                            // returned earlier.
                            throw new InvalidOperationException();
                    }
                }
                else
                {
                    listNewTiles.Add(scan);
                }
            }

            // Create the new layout
            layoutNew = new TiledFrameLayout(layout.Settings, listNewTiles);
            return area;
        }

        /// <summary>
        /// Determines the drop target layout information given what the tab source is.
        /// </summary>
        /// <param name="layout">The current layout in use.</param>
        /// <param name="ptCursor">The cursor position to consider.</param>
        /// <param name="listPanelIds">The panel ids to add.</param>
        /// <param name="tabSource">The tab item source.</param>
        /// <returns>The new value for the layout to use.</returns>
        private TiledFrameLayout GetLayoutForTabDrop(
            TiledFrameLayout layout,
            Point ptCursor,
            ReadOnlyCollection<Guid> listPanelIds,
            ITiledFrameTabItem tabSource)
        {
            // Find the panel source tab and where the insertion should occur based on the cursor
            TiledFrameLayoutTile tileSource = tabSource.LayoutTile;
            // IndexOf is used on the source tile, which is the tile the tab was bound to when the
            // drag started.
            int nPanelIndex = tileSource.PanelIds.IndexOf(tabSource.LayoutPanelId);

            Rect rect = m_target.GetTabItemBounds(tabSource);
            // A cursor in the right half of the tab inserts after that tab instead of before it.
            if (ptCursor.X > (rect.X + (rect.Width / 2.0)))
            {
                ++nPanelIndex;
            }

            // Find the panel source tile and the panel for that index
            TiledFrameLayoutTile tileInsert = layout.Tiles.First(x => x.TileId == tabSource.LayoutTile.TileId);
            int nInsertIndex;
            while (true)
            {
                // The insertion point is found by panel id, not by raw index, because the target
                // layout may already have had the dragged panels removed during a move. If the
                // neighbouring id is gone, the search moves to the next id. Past the end of the
                // list, the panels are appended.
                nInsertIndex = (nPanelIndex >= tileSource.PanelIds.Count) ?
                    tileInsert.PanelIds.Count : tileInsert.PanelIds.IndexOf(tileSource.PanelIds[nPanelIndex]);
                if (nInsertIndex >= 0)
                {
                    break;
                }
                else
                {
                    ++nPanelIndex;
                }
            }

            return layout.InsertPanels(tileInsert, nInsertIndex, listPanelIds);
        }

        /// <summary>
        /// Determines the drop area and the layout / tile if one is found on a tile boundary.
        /// When out results are null it means we do not know where to drop this.
        /// </summary>
        /// <param name="layout">The layout to consider.</param>
        /// <param name="ptCursor">The cursor position for to consider for the drop.</param>
        /// <param name="listPanelIds">The panel ids to add.</param>
        /// <param name="tileNew">Returns the new tile to use.</param>
        /// <param name="layoutNew">Returns the new layout to use.</param>
        private void GetLayoutAndTileForTileBoundaryDrop(
            TiledFrameLayout layout,
            Point ptCursor,
            ReadOnlyCollection<Guid> listPanelIds,
            out TiledFrameLayoutTile tileNew,
            out TiledFrameLayout layoutNew)
        {
            TiledFrameLayoutTile tileWest;
            TiledFrameLayoutTile tileNorth;
            // The Double buffer widens the boundary hit zone so drops between tiles are easier to
            // hit than a boundary drag, which uses Standard.
            m_calc.GetTilesAtBoundaryPoint(ptCursor, out tileWest, out tileNorth, TiledFrameBoundaryBuffer.Double);
            tileNew = null;
            layoutNew = null;

            // The west tile is checked first, so at a crossing of two boundaries the drop goes to
            // the vertical boundary.
            if (tileWest != null)
            {
                // Insert horizontal between two
                TiledFrameVerticalBoundary vertical =
                    new TiledFrameVerticalBoundary(tileWest.ColumnIndex + tileWest.ColumnSpan, tileWest.RowIndex, tileWest.RowSpan);
                layoutNew = layout.InsertTileAtVerticalBoundary(vertical, listPanelIds, out tileNew);
            }
            else if (tileNorth != null)
            {
                // Insert vertical between two
                TiledFrameHorizontalBoundary horizontal =
                    new TiledFrameHorizontalBoundary(tileNorth.RowIndex + tileNorth.RowSpan, tileNorth.ColumnIndex, tileNorth.ColumnSpan);
                layoutNew = layout.InsertTileAtHorizontalBoundary(horizontal, listPanelIds, out tileNew);
            }
        }

        /// <summary>
        /// Handles stopping the boundary drag state which is the same for accepting or aborting except for
        /// what you do with the layout prior to calling this.
        /// </summary>
        private void StopBoundaryDrag()
        {
            if (m_stateBoundaryDrag != null)
            {
                if (m_stateBoundaryDrag.RestoreCursor != null)
                {
                    // Disposing the override restores the cursor that was in place before the
                    // drag.
                    m_stateBoundaryDrag.RestoreCursor.Dispose();
                }

                m_stateBoundaryDrag = null;
            }

            // Capture may already have been lost, so it is released only if still held. The drag
            // cancel listener is stopped in either case.
            if (m_target.IsMouseCaptured)
            {
                m_target.ReleaseMouseCapture();
            }

            m_target.StopListeningForDragCancel();
        }

        /// <summary>
        /// Handles committing the changes to the boundary drag by releasing the mouse capture.
        /// </summary>
        private void AcceptBoundaryDrag()
        {
            if ((m_stateBoundaryDrag != null) && (m_target.IsMouseCaptured))
            {
                CommitCurrentLayout();
            }

            StopBoundaryDrag();
        }

        /// <summary>
        /// Handles cancelling the boundary drag by letting go of the mouse capture.
        /// </summary>
        private void AbortBoundaryDrag()
        {
            if ((m_stateBoundaryDrag != null) && (m_target.IsMouseCaptured))
            {
                // Restores the layout from drag start. Nothing was committed to the frame during
                // the drag.
                m_target.Layout = m_stateBoundaryDrag.OriginalCalculator.Layout;
            }

            StopBoundaryDrag();
        }

        /// <summary>
        /// Determines whether panels designated by panel ids can be duplicated in the frame.
        /// When this is false they will be set to Empty.
        /// </summary>
        /// <param name="frame">The frame to check the panels on.</param>
        /// <param name="seqPanelIds">The panel ids to check if they can be copied or not.</param>
        /// <returns>True if the panel ids represent panels that can be copied.</returns>
        private bool CanCopyPanelIds(ITiledFrame frame, IEnumerable<Guid> seqPanelIds)
        {
            foreach (Guid id in seqPanelIds)
            {
                TiledFramePanel panel = m_panels.GetPanel(id);
                // A single panel that cannot be duplicated turns the whole drag into a move.
                if (!frame.CanDuplicatePanel(panel))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines the tile and layout to use when a panel is dragged onto the boundary
        /// of the entire frame.
        /// </summary>
        /// <param name="layout">The current layout to consider.</param>
        /// <param name="ptCursor">The cursor position for the drop.</param>
        /// <param name="listPanelIds">The panel ids to drop in.</param>
        /// <param name="tileNew">Returns the new tile to use.</param>
        /// <param name="layoutNew">Returns the new layout to use.</param>
        private void GetLayoutAndTileForGridBoundaryDrop(
            TiledFrameLayout layout,
            Point ptCursor,
            ReadOnlyCollection<Guid> listPanelIds,
            out TiledFrameLayoutTile tileNew,
            out TiledFrameLayout layoutNew)
        {
            tileNew = null;
            layoutNew = null;

            // This reads the Layout property rather than the layout parameter. An empty layout
            // never offers edge drops, and the drop instead takes the tile path.
            if (Layout.IsEmpty)
            {
                return;
            }

            // Determine which boundary the insert is on
            bool bWest = ptCursor.X < (m_calc.BoundarySize.Width * c_fBufferMultiplier);
            bool bEast = ptCursor.X > (m_target.ActualWidth - (m_calc.BoundarySize.Width * c_fBufferMultiplier));
            bool bSouth = ptCursor.Y > (m_target.ActualHeight - (m_calc.BoundarySize.Height * c_fBufferMultiplier));

            // Determine the tile / layout to use if it is a valid place to drop on the boundary
            if (bWest)
            {
                layoutNew = layout.InsertTileAtVerticalBoundary(new TiledFrameVerticalBoundary(0, 0, layout.Settings.Rows), listPanelIds, out tileNew);
            }
            else if (bEast)
            {
                layoutNew = layout.InsertTileAtVerticalBoundary(
                    new TiledFrameVerticalBoundary(layout.Settings.Columns, 0, layout.Settings.Rows), listPanelIds, out tileNew);
            }
            else if (bSouth)
            {
                layoutNew = layout.InsertTileAtHorizontalBoundary(
                    new TiledFrameHorizontalBoundary(layout.Settings.Rows, 0, layout.Settings.Columns), listPanelIds, out tileNew);
            }

            // Throw away the result if it is not valid
            if (!IsTileValidSizeForLayout(layoutNew, tileNew))
            {
                tileNew = null;
                layoutNew = null;
            }
        }

        /// <summary>
        /// Determines if the tile passed is sufficiently big for the layout.
        /// </summary>
        /// <param name="layout">The layout to use.</param>
        /// <param name="tile">The tile ot consider</param>
        /// <returns>True if the tile is big enough to use or false otherwise.</returns>
        private static bool IsTileValidSizeForLayout(TiledFrameLayout layout, TiledFrameLayoutTile tile)
        {
            // A null layout or tile also counts as invalid, so callers can pass results from any
            // failed lookup straight in.
            if ((layout == null) || (tile == null) || (tile.ColumnSpan < layout.Settings.MinColumnSpan)
                || (tile.RowSpan < layout.Settings.MinRowSpan))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines the drop area type for a cursor position and rectangle given.  This assumes it is inside of the inner rectangle but within
        /// the actual bounds of the tile.
        /// </summary>
        /// <param name="layout">The current layout.</param>
        /// <param name="ptCursor">The cursor position.</param>
        /// <param name="rectInner">The inner rectangle of the target tile.</param>
        /// <param name="tileDrop">The tile being dropped onto.</param>
        /// <returns>The drop area to use based on the provided parameters.</returns>
        private static DropTargetArea GetTileDropTargetArea(TiledFrameLayout layout, Point ptCursor, Rect rectInner, TiledFrameLayoutTile tileDrop)
        {
            // Points inside the inner rectangle always add the panels to the tile as tabs. Only
            // points outside it can split the tile.
            if (rectInner.Contains(ptCursor))
            {
                return DropTargetArea.TileFull;
            }

            // Compute the area selected - four large triangles determined by diagonals out from the rect
            DropTargetArea area;
            bool bLeft = ptCursor.X < rectInner.Left;
            bool bRight = ptCursor.X > rectInner.Right;
            bool bTop = ptCursor.Y < rectInner.Top;
            bool bBottom = ptCursor.Y > rectInner.Bottom;
            if (bLeft && bTop)
            {
                // Top-left corner region: both offsets are negative, so the slope is positive; a
                // slope steeper than the inner rectangle's diagonal means the point lies nearer
                // the top edge. Example: inner 100x50 gives a diagonal slope of 0.5, and a cursor
                // 10 left and 20 above gives 2, which is greater, so the drop area is Top.
                if ((ptCursor.Y - rectInner.Top) / (ptCursor.X - rectInner.Left) > rectInner.Height / rectInner.Width)
                {
                    area = DropTargetArea.TileTop;
                }
                else
                {
                    area = DropTargetArea.TileLeft;
                }
            }
            else if (bRight && bTop)
            {
                // Top-right corner region: the X offset is positive and the Y offset negative, so
                // the slope is negative. It is compared against the negated diagonal slope, and a
                // value above it (flatter) means the point is nearer the right edge.
                if ((ptCursor.Y - rectInner.Top) / (ptCursor.X - rectInner.Right) > (-rectInner.Height / rectInner.Width))
                {
                    area = DropTargetArea.TileRight;
                }
                else
                {
                    area = DropTargetArea.TileTop;
                }
            }
            else if (bLeft && bBottom)
            {
                // Bottom-left corner region mirrors the top-right case. A slope above the negated
                // diagonal slope means the point is nearer the left edge.
                if ((ptCursor.Y - rectInner.Bottom) / (ptCursor.X - rectInner.Left) > (-rectInner.Height / rectInner.Width))
                {
                    area = DropTargetArea.TileLeft;
                }
                else
                {
                    area = DropTargetArea.TileBottom;
                }
            }
            else if (bRight && bBottom)
            {
                // Bottom-right corner region: both offsets are positive. A slope steeper than the
                // diagonal means the point is nearer the bottom edge.
                if ((ptCursor.Y - rectInner.Bottom) / (ptCursor.X - rectInner.Right) > rectInner.Height / rectInner.Width)
                {
                    area = DropTargetArea.TileBottom;
                }
                else
                {
                    area = DropTargetArea.TileRight;
                }
            }
            else if (bLeft)
            {
                area = DropTargetArea.TileLeft;
            }
            else if (bRight)
            {
                area = DropTargetArea.TileRight;
            }
            else if (bTop)
            {
                area = DropTargetArea.TileTop;
            }
            else if (bBottom)
            {
                area = DropTargetArea.TileBottom;
            }
            else
            {
                area = DropTargetArea.TileFull;
            }

            // Prevent creating tiles that are too small
            if ((area == DropTargetArea.TileLeft) || (area == DropTargetArea.TileRight))
            {
                // A side split needs room for two tiles of the minimum span. If there is not
                // enough room, the drop falls back to adding tabs instead of being rejected.
                // Example: with a minimum of 3, a tile of 5 columns cannot be split left or right.
                if (tileDrop.ColumnSpan < (layout.Settings.MinColumnSpan * 2))
                {
                    area = DropTargetArea.TileFull;
                }
            }

            if ((area == DropTargetArea.TileTop) || (area == DropTargetArea.TileBottom))
            {
                // This is the same fallback for top and bottom splits, measured in rows.
                if (tileDrop.RowSpan < (layout.Settings.MinRowSpan * 2))
                {
                    area = DropTargetArea.TileFull;
                }
            }

            return area;
        }

        /// <summary>
        /// This method determines what the resize type required is based on the pair of tiles given.
        /// </summary>
        /// <param name="tileWest">The west tile or null.</param>
        /// <param name="tileNorth">The north tile or null.</param>
        /// <returns>The resize type to consider.</returns>
        private static ResizeType GetResizeTypeForBoundaries(TiledFrameLayoutTile tileWest, TiledFrameLayoutTile tileNorth)
        {
            if (tileNorth != null)
            {
                // A boundary point between both a west and a north tile allows resizing in both
                // directions.
                return (tileWest != null) ? ResizeType.All : ResizeType.NorthSouth;
            }
            else if (tileWest != null)
            {
                return ResizeType.WestEast;
            }
            else
            {
                return ResizeType.None;
            }
        }

        /// <summary>
        /// Properly handles the logic needed when the layout changes.
        /// This involves optmizing the tab controls and tabs to recycle as many as possible
        /// and stuff tabs with the panels.
        /// </summary>
        /// <param name="layoutOld">The old value for the layout to use.</param>
        private void LayoutChanged(TiledFrameLayout layoutOld)
        {
            TiledFrameLayout layout = Layout;
            Log.Debug("Start LayoutChanged from {0} to {1}.", layoutOld, layout);

            // Optimize the tab controls for what is actually needing to be done
            Dictionary<Guid, ITiledFrameTabControl> dictTiledFrameTabControlsMap = new Dictionary<Guid, ITiledFrameTabControl>();
            List<ITiledFrameTabControl> listTiledFrameTabControlsUnused = new List<ITiledFrameTabControl>();
            Dictionary<Guid, ITiledFrameTabItem> dictTiledFrameTabItemsMap = new Dictionary<Guid, ITiledFrameTabItem>();
            List<ITiledFrameTabItem> listTiledFrameTabItemsUnused = new List<ITiledFrameTabItem>();
            foreach (ITiledFrameTabControl tabControl in m_target.TabControlChildren)
            {
                if (tabControl.LayoutTile != null)
                {
                    // Existing tab controls are keyed by TileId so a tile kept across layouts
                    // keeps its control and tabs.
                    dictTiledFrameTabControlsMap[tabControl.LayoutTile.TileId] = tabControl;
                }
                else
                {
                    listTiledFrameTabControlsUnused.Add(tabControl);
                }

                Log.Debug("Found {0} used and {1} extra tab controls.", dictTiledFrameTabControlsMap.Count, listTiledFrameTabControlsUnused.Count);

                foreach (ITiledFrameTabItem tabItem in tabControl.Items)
                {
                    // Every tab item must be bound to the same tile as its parent control, or be
                    // unbound.
                    Verify.IsTrue((tabItem.LayoutTile == tabControl.LayoutTile) || (tabItem.LayoutTile == null));
                    if (tabItem.LayoutPanelId != Guid.Empty)
                    {
                        dictTiledFrameTabItemsMap[tabItem.LayoutPanelId] = tabItem;
                    }
                    else
                    {
                        listTiledFrameTabItemsUnused.Add(tabItem);
                    }
                }

                Log.Debug("Found {0} used and {1} extra tab items.", dictTiledFrameTabItemsMap.Count, listTiledFrameTabItemsUnused.Count);
            }

            // Build pairings of tabcontrol / tiles
            List<KeyValuePair<TiledFrameLayoutTile, ITiledFrameTabControl>> tiledFrameTabControlTiles = new List<KeyValuePair<TiledFrameLayoutTile, ITiledFrameTabControl>>();
            if (layout != null)
            {
                foreach (TiledFrameLayoutTile tile in layout.Tiles)
                {
                    // Skip empty tiles since these don't need tab controls
                    if (tile.IsEmpty)
                    {
                        continue;
                    }

                    // Find used items
                    ITiledFrameTabControl tabControl;
                    if (dictTiledFrameTabControlsMap.TryGetValue(tile.TileId, out tabControl))
                    {
                        Log.Debug("Used matching tab control for tile {0}.", tile.TileId);

                        // Removing the entry means controls left in the map afterwards belong to
                        // tiles that no longer exist, and they are recycled at the end.
                        dictTiledFrameTabControlsMap.Remove(tile.TileId);
                        tiledFrameTabControlTiles.Add(new KeyValuePair<TiledFrameLayoutTile, ITiledFrameTabControl>(tile, tabControl));
                    }
                    else
                    {
                        tiledFrameTabControlTiles.Add(new KeyValuePair<TiledFrameLayoutTile, ITiledFrameTabControl>(tile, null));
                    }
                }
            }

            // Get the frame and the panel source
            ITiledFrame frame = m_target.TiledFrame;
            // Reading the property here also loads m_panels lazily before it is used on tab items
            // below.
            TiledFramePanelSource panelsOld = PanelSource;

            // Update the tab controls bindings and parentage and hide the ones we don't need
            foreach (KeyValuePair<TiledFrameLayoutTile, ITiledFrameTabControl> pair in tiledFrameTabControlTiles)
            {
                // Set the tab control now to the new best match
                TiledFrameLayoutTile tile = pair.Key;
                bool bIsNew = false;
                ITiledFrameTabControl tabControl = pair.Value;
                if (tabControl == null)
                {
                    bIsNew = true;
                    int nUnused = listTiledFrameTabControlsUnused.Count;
                    if (nUnused > 0)
                    {
                        Log.Debug("Used extra tab control for tile {0}.", tile.TileId);

                        // Spare controls are taken from the end of the list so removal is cheap.
                        tabControl = listTiledFrameTabControlsUnused[nUnused - 1];
                        listTiledFrameTabControlsUnused.RemoveAt(nUnused - 1);
                    }
                    else
                    {
                        Log.Debug("Created new tab control for tile {0}.", tile.TileId);

                        tabControl = frame.CreateTabControl();
                        m_target.TabControlChildren.Add(tabControl);
                    }
                }

                // Finish configuring the underlying user control binding
                tabControl.LayoutTile = tile;
                tabControl.IsVisible = true;
                if (bIsNew)
                {
                    // Only recycled or new controls are attached to the frame. Reused controls
                    // were already attached.
                    frame.AttachTabControl(tabControl);
                }

                // Update the tabs in the tab control to match the panels all in this tile
                IList<ITiledFrameTabItem> tabItems = tabControl.Items;
                int nTabItem = 0;
                foreach (Guid idPanel in tile.PanelIds)
                {
                    // Find a tab item to use, preferring one that is supposed to be in this place, then from existing controls in the same tab control place, then extra ones
                    ITiledFrameTabItem tabItem = null;
                    // nTabItem is not reset between panels, so each search continues after the
                    // last placed tab and keeps the tile's panel order.
                    for (; nTabItem < tabItems.Count; nTabItem++)
                    {
                        ITiledFrameTabItem scan = tabItems[nTabItem];
                        if ((scan != null) && (tile.PanelIds.Contains(scan.LayoutPanelId)))
                        {
                            tabItem = scan;
                            break;
                        }
                    }

                    // Swap the tab item with what is in that position if needed
                    if ((tabItem == null) || (tabItem.LayoutPanelId != idPanel))
                    {
                        if (dictTiledFrameTabItemsMap.TryGetValue(idPanel, out tabItem))
                        {
                            Log.Debug("used existing tab item for panel {0}.", idPanel);

                            // Move tab item to correct place
                            dictTiledFrameTabItemsMap.Remove(idPanel);
                            MoveTabItem(tabItem, tabControl, ref nTabItem);
                        }
                        else
                        {
                            // No used tab items exist, so get unused or a new one
                            int nUnused = listTiledFrameTabItemsUnused.Count;
                            if (nUnused > 0)
                            {
                                Log.Debug("Used extra tab item for panel {0}.", idPanel);

                                // Use an extra one and move it
                                tabItem = listTiledFrameTabItemsUnused[nUnused - 1];
                                listTiledFrameTabItemsUnused.RemoveAt(nUnused - 1);
                                MoveTabItem(tabItem, tabControl, ref nTabItem);
                            }
                            else
                            {
                                Log.Debug("Used new tab item for panel {0}.", idPanel);

                                // Create a new one and add it
                                tabItem = frame.CreateTabItem();
                                tabItems.Insert(nTabItem, tabItem);
                            }

                            // Only recycled or new tab items get the panel source. A tab found by
                            // panel id already has it.
                            tabItem.PanelSource = m_panels;
                        }
                    }
                    else
                    {
                        Log.Debug("Used matching tab item for panel {0}.", idPanel);
                        dictTiledFrameTabItemsMap.Remove(idPanel);
                    }

                    // This item has been handled, move to the next item for searching
                    ++nTabItem;

                    // Update propertes of the tab item
                    TiledFramePanel panel = panelsOld.GetPanel(idPanel);
                    tabItem.LayoutTile = tile;
                    tabItem.Panel = panel;
                    tabItem.IsVisible = true;

                    // Update the presenter in the container in case it needs to know about the item
                    m_target.SetTabItemContent(tabControl, tabItem, panel);
                }
            }

            // Merge our unused extra tab controls back in
            foreach (ITiledFrameTabControl tabControl in dictTiledFrameTabControlsMap.Values)
            {
                listTiledFrameTabControlsUnused.Add(tabControl);
            }

            // Dispose of all remaining old bindings
            bool bFocusKill = false;
            foreach (ITiledFrameTabControl tabControl in listTiledFrameTabControlsUnused)
            {
                // This is checked before Reset and hiding, because afterwards the focused element
                // may no longer be reachable.
                if (tabControl.IsKeyboardFocusWithin)
                {
                    bFocusKill = true;
                }

                frame.DetachTabControl(tabControl);
                tabControl.Reset();
                tabControl.IsVisible = false;
            }

            foreach (ITiledFrameTabItem tabItem in dictTiledFrameTabItemsMap.Values.Concat(listTiledFrameTabItemsUnused))
            {
                if (tabItem.IsKeyboardFocusWithin)
                {
                    bFocusKill = true;
                }

                m_target.ResetTabItemContent(tabItem);
                tabItem.Reset();
                tabItem.IsVisible = false;
            }

            // Update selected items to be best choice for rendering
            UpdateSelectedTabItems();

            // If we destroyed the keyboard focus control then we need to give focus to the root
            // TFG (from where I observed this problem) so later it can remember the element so
            // things keep working within the frame.
            if (bFocusKill)
            {
                // Focus is moved only when a discarded control or tab held it, so focus elsewhere
                // is left unchanged.
                m_target.KillFocus();
            }

            Log.Debug("End LayoutChanged from {0} to {1}.", layoutOld, layout);
        }

        /// <summary>
        /// Updates the selected tab items based on panel source activity to have reasonably
        /// normal behavior when selecting panels in the app.
        /// </summary>
        public void UpdateSelectedTabItems()
        {
            foreach (ITiledFrameTabControl tabControl in m_target.TabControlChildren)
            {
                // Only deal with allocated tab items to make this code easier
                if (tabControl.LayoutTile != null)
                {
                    int nTabItemCount = tabControl.Items.Count;
                    if (nTabItemCount == 0)
                    {
                        continue;
                    }

                    // Search every available panel for the best tab to show, from most active to least active
                    int? nTabToShow = null;
                    int? nFallbackTabToShow = null;
                    // m_panels.Panels is searched in order, and the first panel whose tab is in
                    // this control wins. The comment above takes that order to be from most to
                    // least recently active.
                    foreach (TiledFramePanel panel in m_panels.Panels)
                    {
                        for (int i = 0; i < nTabItemCount; i++)
                        {
                            ITiledFrameTabItem scan = tabControl.Items[i];
                            if (scan.LayoutPanelId == panel.PanelId)
                            {
                                nTabToShow = i;
                                break;
                            }

                            if (scan.LayoutPanelId != Guid.Empty)
                            {
                                // The fallback is the last bound tab seen, and it is used only
                                // when no panel matches.
                                nFallbackTabToShow = i;
                            }
                        }

                        // Quit on first match
                        if (nTabToShow != null)
                        {
                            break;
                        }
                    }

                    // Pick fallback tab if nothing is found to show
                    tabControl.SelectedIndex = nTabToShow ?? nFallbackTabToShow ?? -1;
                }

                // Turn off empty tab if it is a special one because that can save rendering time
                else if ((tabControl.SelectedTabItem != null) && (tabControl.SelectedTabItem.Panel == null))
                {
                    tabControl.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Moves a tab item to a new tab control at a special index.
        /// It adjusts the index if it removed the item from the same tab control before it if
        /// not handled.
        /// </summary>
        /// <param name="tabItem">The tab item to move.</param>
        /// <param name="tabControl">The tab control to insert into.</param>
        /// <param name="nIndex">The desired insertion index.</param>
        private static void MoveTabItem(ITiledFrameTabItem tabItem, ITiledFrameTabControl tabControl, ref int nIndex)
        {
            ITiledFrameTabControl oldParent = (ITiledFrameTabControl)tabItem.Parent;
            int nOldIndex = oldParent.Items.IndexOf(tabItem);
            // The item is removed before insertion, because an item cannot belong to two
            // collections.
            oldParent.Items.RemoveAt(nOldIndex);
            // When moving within the same control to a later position, the removal shifts later
            // items left by one. Example: moving from index 1 to 4 inserts at 3, and the caller's
            // index follows that shift.
            if ((oldParent == tabControl) && (nOldIndex < nIndex))
            {
                nIndex = nIndex - 1;
            }

            tabControl.Items.Insert(nIndex, tabItem);
        }

        /// <summary>
        /// Handles committing the layout as a panel source transaction.
        /// </summary>
        private void CommitCurrentLayout()
        {
            // The commit to the frame runs inside a layout transaction on the panel source.
            using (m_panels.StartLayoutTransaction())
            {
                m_target.TiledFrame.Layout = Layout;
            }
        }

        /// <summary>
        /// Gets the panel source in use for the frame being used as our source of panels.
        /// </summary>
        private TiledFramePanelSource PanelSource
        {
            get
            {
                // The panel source is taken from the frame the first time it is needed and cached
                // after that.
                if (m_panels == null)
                {
                    m_panels = m_target.TiledFrame.PanelSource;
                }

                return m_panels;
            }
        }

        /// <summary>
        /// Handles completion of a dragging operation so it can be undone in teh case we were performing a drag movement.
        /// </summary>
        /// <param name="effects">The actual effects that occurred.</param>
        public void HandleDragFinish(DragDropEffects effects)
        {
            if (m_scopeDragMove != null)
            {
                // A move is undone if the drop did not land here or no effect happened. This
                // restores the layout that had the dragged panels removed.
                if ((!m_panels.IsInternalDrop) || (effects == DragDropEffects.None))
                {
                    // Restore the layout to what it was before we changed it
                    m_target.Layout = m_layoutBeforeDrag;
                }
                else
                {
                    // Commit the change
                    CommitCurrentLayout();
                }
            }

            // Reset the state flags
            m_layoutBeforeDrag = null;
            m_layoutDuringMove = null;
            m_panels.IsInternalDrag = false;
            m_panels.IsInternalCopy = false;
            m_panels.IsInternalDrop = false;
            DisposableUtility.Dispose(ref m_scopeDragMove);
        }

        /// <summary>
        /// Handles attempt to abort boundary drag.
        /// </summary>
        /// <returns>True if we aborted it or false if we didn't need to.</returns>
        public bool TryAbortBoundaryDrag()
        {
            if (m_stateBoundaryDrag != null)
            {
                AbortBoundaryDrag();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles completion of a drag and drop operation.
        /// </summary>
        /// <param name="ptCursor">The cursor position in the coordinate space for the target tile grid.</param>
        /// <param name="control">The optional tab control value.</param>
        /// <param name="tabItem">The optional tab item value.</param>
        /// <param name="dropData">The data that was dropped on it.</param>
        /// <param name="allowedEffects">The drags and drops allowed.</param>
        /// <param name="finalEffects">Returns whether and how the drop was performed so drag source cleanup can understand.</param>
        /// <returns>True if the event was handled or false otherwise.</returns>
        public bool HandleDrop(
            Point ptCursor,
            ITiledFrameTabControl control,
            ITiledFrameTabItem tabItem,
            IDataObject dropData,
            DragDropEffects allowedEffects,
            ref DragDropEffects finalEffects)
        {
            // The flag is set before the early returns, so HandleDragFinish treats even an
            // unhandled drop here as internal.
            m_panels.IsInternalDrop = true;

            if ((m_calc == null) || (m_target.MaximizedTabControl != null))
            {
                return false;
            }

            TiledFramePanelsData panelsData = null;
            if (DataObjectUtility.IsDataPresent<TiledFramePanelsData>(dropData))
            {
                panelsData = DataObjectUtility.GetData<TiledFramePanelsData>(dropData);
                if (panelsData.PanelSourceId != m_panels.Id)
                {
                    panelsData = null;
                }
            }

            ITiledFrame frame = m_target.TiledFrame;
            if (panelsData == null)
            {
                // Foreign data is converted only at drop time. The result may be null if
                // conversion fails.
                panelsData = frame.ConvertDropData(dropData);
            }

            if (panelsData != null)
            {
                // Find the effects that are available
                DragDropEffects effects = allowedEffects & (DragDropEffects.Copy | DragDropEffects.Move);
                if (effects == (DragDropEffects.Copy | DragDropEffects.Move))
                {
                    if (m_panels.IsInternalDrag)
                    {
                        effects = m_panels.IsInternalCopy ? DragDropEffects.Copy : DragDropEffects.Move;
                    }
                    else
                    {
                        effects = DragDropEffects.Copy;
                    }
                }

                // Report no effect unless the drop succeeds
                finalEffects = DragDropEffects.None;

                // Exit if no drag effect possible
                if (effects == DragDropEffects.None)
                {
                    return false;
                }

                // Determine the new layout for the panels being dropped based on cursor position
                TiledFrameLayout layoutOld = m_calc.Layout;
                TiledFrameLayout layoutNew;
                ReadOnlyCollection<Guid> listPanelIds = panelsData.PanelIds;

                // Duplicate panels being copied by TFG-internal drag
                if (m_panels.IsInternalDrag && m_panels.IsInternalCopy)
                {
                    // A copy drops duplicates of the dragged panels under new ids, leaving the
                    // originals where they are.
                    listPanelIds = ListUtility.AsReadOnly(
                        CollectionUtility.ToArray(listPanelIds, x => frame.DuplicatePanel(m_panels.GetPanel(x)).PanelId));
                }

                TiledFrameLayoutTile tileNew;
                GetLayoutAndTileForGridBoundaryDrop(layoutOld, ptCursor, listPanelIds, out tileNew, out layoutNew);
                if ((tileNew == null) || (layoutNew == null))
                {
                    // If this is over the tabs area then select different information
                    Rect rect = m_target.GetTabPanelBounds(control);
                    if ((control != null) && (ptCursor.Y < rect.Bottom))
                    {
                        // If this is an empty area over the tab controls then get the first or last one
                        if ((tabItem == null) && (control.Items.Count > 0))
                        {
                            // Get the first visible item, or the last one if it looks like they are dragging at the end
                            tabItem = GetFirstVisibleItem(control.Items);
                            Rect rectTab = m_target.GetTabItemBounds(tabItem);
                            // Unlike HandleDragOver, only points left of the first visible tab
                            // insert at the front. This path also assumes at least one visible
                            // tab.
                            if (ptCursor.X > rectTab.Left)
                            {
                                tabItem = GetLastVisibleItem(control.Items);
                            }
                        }

                        // If this is over a tab panel then build the new layout based on that
                        if (tabItem != null)
                        {
                            layoutNew = GetLayoutForTabDrop(layoutOld, ptCursor, listPanelIds, tabItem);
                            // This is the tab's tile from before the drop. It is only used for the
                            // size check below.
                            tileNew = tabItem.LayoutTile;
                        }
                    }
                    else
                    {
                        // If dragging onto a tile boundary then we can get a very specific layout for this
                        GetLayoutAndTileForTileBoundaryDrop(layoutOld, ptCursor, listPanelIds, out tileNew, out layoutNew);
                        if ((tileNew == null) || (layoutNew == null))
                        {
                            // If dragging is only over a tile then we can just drop it simply
                            GetLayoutAndTileForTileDrop(layoutOld, ptCursor, listPanelIds, out tileNew, out layoutNew);
                        }
                    }
                }

                // This encoutners defect 1099 and it is responsible for making sure we can't make tiles so small
                // that they can't display tabs properly and will eventually crash.
                if (IsTileValidSizeForLayout(layoutNew, tileNew))
                {
                    finalEffects = effects;

                    // Add these panels to the top of the stack in a reverse loop
                    for (int nPanel = listPanelIds.Count - 1; nPanel >= 0; nPanel--)
                    {
                        m_panels.PromotePanel(listPanelIds[nPanel]);
                    }

                    // CloseHoles removes any gaps before the new layout is shown and committed.
                    m_target.Layout = layoutNew.CloseHoles();
                    CommitCurrentLayout();
                }
            }

            // Returns true even when nothing was dropped, once the maximized and calculator checks
            // have passed.
            return true;
        }
    }
}
