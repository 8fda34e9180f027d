/*
 * A WPF panel that shows one tab control per non-empty tile of a TiledFrameLayout, sized and
 * placed through a TiledFrameCalculator built in MeasureOverride. Setting Layout runs
 * LayoutChanged, which reuses, creates or hides tab controls and tab items until they match the
 * tiles and their panel ids. The calculator from the latest measure then drives arrange, boundary
 * cursors, boundary dragging and drop targeting. Drags and drops build new layouts and assign them
 * to Layout while in progress, and CommitCurrentLayout pushes the result to the ancestor
 * TiledFrame. During a panel drag the source is removed from the shown layout, and the finish
 * handler either restores the saved layout or commits the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Wintellect.PowerCollections;
using System.Collections.ObjectModel;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Expects to sit below a TiledFrame in the visual tree; several members look that ancestor up
	/// each time they run instead of caching it.
	/// </summary>
	public sealed class TiledFrameGrid : Panel
	{
		public TiledFrameGrid()
		{
			// A transparent background makes the gaps between tab controls hit-testable, so
			// boundary cursors, boundary drags and drops can reach the grid itself rather than
			// passing through.
			Background  = Brushes.Transparent;

			// AllowDrop is needed for the drag handlers below to be called at all.
			AllowDrop = true;
			// The drop-target adorner needs an adorner layer, which exists only once the grid is
			// in a visual tree, so it is added on Loaded and removed on Unloaded.
			Loaded   += TiledFrameGrid_Loaded;
			Unloaded += TiledFrameGrid_Unloaded;
		}

		/// <summary>
		/// Resolves the panel source from the ancestor TiledFrame on first use and subscribes to
		/// its changes once. Other members read m_panels directly, so they rely on this getter
		/// having already run, as LayoutChanged does.
		/// </summary>
		private TiledFramePanelSource PanelSource
		{
			get
			{
				if (m_panels == null)
				{
					TiledFrame frame = VisualTreeUtility.FindAncestor<TiledFrame>(this);
					m_panels = frame.PanelSource;
					m_panels.PropertyChanged += TiledFramePanelSource_PropertyChanged;
				}
				return m_panels;
			}
		}

		/// <summary>
		/// AffectsMeasure plus the LayoutChanged callback means each new layout both reconciles the
		/// children and triggers a new measure, which rebuilds m_calc.
		/// </summary>
		public static readonly DependencyProperty LayoutProperty = DependencyPropertyUtility.Register<TiledFrameLayout, TiledFrameGrid>
		(
			"Layout",
			null,
			FrameworkPropertyMetadataOptions.AffectsMeasure,
			x => x.LayoutChanged
		);

		public TiledFrameLayout Layout
		{
			get { return (TiledFrameLayout)GetValue(LayoutProperty); }
			set { SetValue(LayoutProperty, value); }
		}

		/// <summary>
		/// Reconciles Children with the tiles of layoutNew. Tab controls are matched by TileId and
		/// tab items by panel id. Unmatched elements are reused before new ones are created, and
		/// whatever is left over is parked with no tile, hidden and cleared rather than removed.
		/// </summary>
		private void LayoutChanged(TiledFrameLayout layoutOld, TiledFrameLayout layoutNew)
		{
			// Segregate children by tile

			Dictionary<Guid, TiledFrameTabControl> dictChildByTile = new Dictionary<Guid, TiledFrameTabControl>();

			// Pool of tab controls that have no tile; controls whose tile is missing from the new
			// layout join it later.
			List<TiledFrameTabControl> listEmptyChildren = new List<TiledFrameTabControl>();

			// Segregate children by panel

			Dictionary<Guid, TiledFrameTabItem> dictPanelItems = new Dictionary<Guid, TiledFrameTabItem>();

			// Pool of tab items that show no panel, reused before new items are created.
			List<TiledFrameTabItem> listEmptyPanelItems = new List<TiledFrameTabItem>();

			foreach (TiledFrameTabControl child in Children)
			{
				// If two children carry the same TileId, the later one wins and the earlier one is
				// neither pooled nor reassigned.
				if (child.LayoutTile != null)
					dictChildByTile[child.LayoutTile.TileId] = child;
				else
					listEmptyChildren.Add(child);

				foreach (TiledFrameTabItem item in child.Items)
				{
					// Each item must belong to its tab control's tile, or to no tile at all.
					Verify.IsTrue(item.LayoutTile == child.LayoutTile || item.LayoutTile == null);

					if (item.LayoutPanelId != Guid.Empty)
						dictPanelItems[item.LayoutPanelId] = item;
					else
						listEmptyPanelItems.Add(item);
				}
			}

			// Sync the children with the layouts

			List<KeyValuePair<TiledFrameLayoutTile, TiledFrameTabControl>> listLayoutChildPairs = new List<KeyValuePair<TiledFrameLayoutTile, TiledFrameTabControl>>();

			if (layoutNew != null)
			{
				foreach (TiledFrameLayoutTile tileNew in layoutNew.Tiles)
				{
					// Empty tiles get no tab control, so they stay blank areas of the grid.
					if (!tileNew.IsEmpty)
					{
						TiledFrameTabControl childMatched;

						if (dictChildByTile.TryGetValue(tileNew.TileId, out childMatched))
						{
							// Removing the match leaves in the dictionary only controls whose tile
							// no longer exists; those are pooled just below.
							dictChildByTile.Remove(tileNew.TileId);
							listLayoutChildPairs.Add(new KeyValuePair<TiledFrameLayoutTile, TiledFrameTabControl>(tileNew, childMatched));
						}
						else
							listLayoutChildPairs.Add(new KeyValuePair<TiledFrameLayoutTile, TiledFrameTabControl>(tileNew, null));
					}
				}
			}

			foreach (TiledFrameTabControl childRemove in dictChildByTile.Values)
				listEmptyChildren.Add(childRemove);

			TiledFrame frame = VisualTreeUtility.FindAncestor<TiledFrame>(this);
			TiledFramePanelSource panels = PanelSource;
			foreach (KeyValuePair<TiledFrameLayoutTile, TiledFrameTabControl> pair in listLayoutChildPairs)
			{
				TiledFrameLayoutTile tile = pair.Key;
				TiledFrameTabControl tabcontrol = pair.Value;
				if (tabcontrol == null)
				{
					// Takes the last pooled control. For example, with three spare controls, index
					// 2 is reused and the pool drops to two.
					int cChildrenReuse = listEmptyChildren.Count;
					if (cChildrenReuse > 0)
					{
						tabcontrol = listEmptyChildren[cChildrenReuse - 1];
						listEmptyChildren.RemoveAt(cChildrenReuse - 1);
					}
					else
					{
						// Only when no spare control is left is a new one created and added, so it
						// is measured and arranged with the others.
						tabcontrol = frame.CreateTabControl();
						Children.Add(tabcontrol);
					}
				}

				tabcontrol.LayoutTile = tile;

				ItemCollection items = tabcontrol.Items;
				int iItem = 0;
				// Walks the tile's panel ids in order so that item index iItem ends up showing the
				// iItem-th panel id.
				foreach (Guid panelId in tile.PanelIds)
				{
					TiledFrameTabItem item = iItem < items.Count ? (TiledFrameTabItem)items[iItem] : null;
					// An item that already shows this panel at this index stays in place and is
					// only taken out of the dictionary, so the cleanup below leaves it alone.
					if (item == null || item.LayoutPanelId != panelId)
					{
						// The item showing this panel may live in any tab control, including this
						// one; it is removed from its current parent before being inserted here.
						if (dictPanelItems.TryGetValue(panelId, out item))
						{
							dictPanelItems.Remove(panelId);
							TiledFrameTabControl itemParent = (TiledFrameTabControl)item.Parent;
							itemParent.Items.Remove(item);
							items.Insert(iItem, item);
						}
						else
						{
							// With no item for this panel anywhere, a spare item is taken from the
							// end of the pool and moved from its parent.
							int cItemsReuse = listEmptyPanelItems.Count;
							if (cItemsReuse > 0)
							{
								item = listEmptyPanelItems[cItemsReuse - 1];
								listEmptyPanelItems.RemoveAt(cItemsReuse - 1);
								TiledFrameTabControl itemParent = (TiledFrameTabControl)item.Parent;
								itemParent.Items.Remove(item);
								items.Insert(iItem, item);
							}
							else
							{
								// A brand-new item gets the panel source that the PanelSource
								// getter stored in m_panels a few lines above.
								item = frame.CreateTabItem();
								item.PanelSource = m_panels;
								items.Insert(iItem, item);
							}
						}
					}
					else
						dictPanelItems.Remove(panelId);

					// Advances only after the item at iItem holds the right panel; items past the
					// last panel id remain and are dealt with by the later passes.
					iItem += 1;

					TiledFramePanel panel = panels.GetPanel(panelId);
					item.LayoutTile = tile;
					item.Panel      = panel;
					item.Visibility = Visibility.Visible;

					// The header holds the panel itself, so comparing it shows whether this item
					// already displays the panel and its content needs no change.
					if (item.Header != panel)
					{
						item.Header = panel;

						// Each panel keeps a single content control, created on first display and
						// reused afterwards, so panel content is not rebuilt when it moves between
						// tiles.
						TiledFramePanelContent content = panel.ContentControl;
						if (content == null)
						{
							content          = new TiledFramePanelContent();
							content.Focusable = false;
							content.Content   = panel;
							// The Loaded handler gives focus to the content once it appears, if it
							// is the selected tab's content.
							content.Loaded += TiledFramePanelContent_Loaded;

							panel.ContentControl = content;
						}
						else
						{
							// Detaches the shared content from the tab item that showed it before,
							// so the same element is never Content of two tab items at once.
							TiledFrameTabItem item2 = LogicalTreeHelper.GetParent(content) as TiledFrameTabItem;
							if (item2 != null && item2.Content == content)
							{
								item2.Content = null;
							}
						}

						item.Content = content;
					}
				}
			}

			// Leftover controls stay in Children with no tile; measure and arrange give them zero
			// size.
			foreach (TiledFrameTabControl child in listEmptyChildren)
			{
				child.LayoutTile = null;
			}

			// Items whose panel id is not in the new layout are hidden and emptied so their
			// panel's content is freed for another item.
			foreach (TiledFrameTabItem item in dictPanelItems.Values)
			{
				item.LayoutTile = null;
				item.Panel      = null;
				item.Visibility = Visibility.Collapsed;
				item.Header     = null;
				item.Content    = null;
			}

			foreach (TiledFrameTabItem item in listEmptyPanelItems)
			{
				item.LayoutTile = null;
				item.Panel      = null;
				item.Visibility = Visibility.Collapsed;
				item.Header     = null;
				item.Content    = null;
			}

			// Picks the selected tab for each tab control from the order of m_panels.Panels. The
			// first panel in that order that this control shows wins, for example the item for the
			// second listed panel if the first is not in this tile.
			foreach (TiledFrameTabControl child in Children)
			{
				if (child.LayoutTile != null)
				{
					int itemCount = child.Items.Count;
					if (itemCount > 0)
					{
						int? iItemWithPanelNotEmptyId = null;
						int? iItemWithEmptyId = null;
						foreach (TiledFramePanel panel in m_panels.Panels)
						{
							for (int iItem = 0; iItem < itemCount; iItem += 1)
							{
								TiledFrameTabItem item = (TiledFrameTabItem)child.Items[iItem];
								if (item.LayoutPanelId == panel.PanelId)
								{
									iItemWithPanelNotEmptyId = iItem;
									break;
								}
								else if (item.LayoutPanelId != Guid.Empty)
								{
									// Remembers the last item with a non-empty panel id seen while
									// scanning, used as a fallback if no panel matches.
									iItemWithEmptyId = iItem;
								}
							}
							if (iItemWithPanelNotEmptyId != null)
								break;
						}

						// With neither a match nor a fallback, SelectedIndex is -1 and nothing is
						// selected.
						child.SelectedIndex = iItemWithPanelNotEmptyId ?? iItemWithEmptyId ?? -1;
					}
				}
			}

			// The minimum size depends on the layout's settings, so it is coerced again after the
			// layout changes.
			CoerceValue(MinWidthProperty);
			CoerceValue(MinHeightProperty);

		}

		/// <summary>
		/// Focuses panel content when it is loaded into the tab control's currently selected
		/// content.
		/// </summary>
		private void TiledFramePanelContent_Loaded(object sender, RoutedEventArgs e)
		{
			TiledFramePanelContent content = (TiledFramePanelContent)sender;

			TiledFrameTabControl tabcontrol = VisualTreeUtility.FindAncestor<TiledFrameTabControl>(sender as DependencyObject);
			if (tabcontrol != null && tabcontrol.SelectedContent == content)
			{
				tabcontrol.FocusSelectedContent();
			}
		}

		/// <summary>
		/// Gap between tiles, also used for boundary hit zones and the minimum size; defaults to 4
		/// by 4 and is checked by IsNonNegativeAndFiniteSize.
		/// </summary>
		public static readonly DependencyProperty BoundarySizeProperty = DependencyPropertyUtility.Register<Size, TiledFrameGrid>
		(
			"BoundarySize",
			new Size(4,4),
			FrameworkPropertyMetadataOptions.AffectsMeasure,
			x => x.BoundarySizeChanged,
			IsNonNegativeAndFiniteSize
		);

		public Size BoundarySize
		{
			get { return (Size)GetValue(BoundarySizeProperty); }
			set { SetValue(BoundarySizeProperty, value); }
		}

		/// <summary>
		/// A new gap changes the coerced minimum size just as a new layout does.
		/// </summary>
		private void BoundarySizeChanged(Size sizeOld, Size sizeNew)
		{
			CoerceValue(MinWidthProperty);
			CoerceValue(MinHeightProperty);
		}

		/// <summary>
		/// Accepts only sizes whose width and height are both greater than zero and not positive
		/// infinity.
		/// </summary>
		private static bool IsNonNegativeAndFiniteSize(Size size)
		{
			return size.Width  > 0 && !double.IsPositiveInfinity(size.Width ) &&
			       size.Height > 0 && !double.IsPositiveInfinity(size.Height);
		}


		/// <summary>
		/// Builds the calculator used by arrange and by all mouse and drag handlers; each handler
		/// treats a null m_calc as nothing to hit.
		/// </summary>
		protected override Size MeasureOverride(Size sizeAvailable)
		{
			// Cleared first so a grid without a layout leaves m_calc null until the next measure.
			m_calc = null;

			TiledFrameLayout layout = Layout;
			if (layout == null)
			{
				// With no layout, every child is measured at zero size and the grid takes all the
				// space offered.
				foreach (UIElement elem in InternalChildren)
				{
					elem.Measure(new Size(0,0));
				}

				return sizeAvailable;
			}
			else
			{
				// An unbounded width is replaced by MinWidth, which CoerceMinWidth keeps at least
				// large enough for the layout's columns.
				if (double.IsPositiveInfinity(sizeAvailable.Width))
					sizeAvailable.Width = MinWidth;

				if (double.IsPositiveInfinity(sizeAvailable.Height))
					sizeAvailable.Height = MinHeight;

				m_calc = new TiledFrameCalculator(layout, sizeAvailable, BoundarySize);

				// Measure tiled grid children

				foreach (TiledFrameTabControl elem in InternalChildren)
				{
					TiledFrameLayoutTile tile = elem.LayoutTile;
					if (tile != null)
					{
						// Each tiled child is measured at its tile's size; untiled children get
						// zero.
						elem.Measure(m_calc.GetTileSize(tile));
					}
					else
					{
						elem.Measure(new Size(0,0));
					}
				}

				return sizeAvailable;
			}
		}

		/// <summary>
		/// Uses the m_calc from the last measure; when it is null, every child is arranged to an
		/// empty rectangle at the origin.
		/// </summary>
		protected override Size ArrangeOverride(Size sizeFinal)
		{
			if (m_calc == null)
			{
				foreach (UIElement elem in InternalChildren)
				{
					elem.Arrange(new Rect(0,0,0,0));
				}

				return sizeFinal;
			}
			else
			{
				// Arrange the children tiled frame grids

				Verify.IsTrue(m_calc.Layout == Layout);
				// The check just above requires that no new layout was set between measure and
				// arrange.
				foreach (TiledFrameTabControl elem in InternalChildren)
				{
					TiledFrameLayoutTile tile = elem.LayoutTile;
					if (tile != null)
					{
						elem.Arrange(m_calc.GetTileRectangle(tile));
					}
					else
					{
						elem.Arrange(new Rect(0,0,0,0));
					}
				}

				// Returns the size the calculator was built with, not sizeFinal.
				return m_calc.AvailableSize;
			}
		}

		/// <summary>
		/// Set by the PanelSource getter; shared with every tab item this grid creates.
		/// </summary>
		private TiledFramePanelSource m_panels;
		/// <summary>
		/// Calculator for the current layout and measured size; null until measured or when there
		/// is no layout.
		/// </summary>
		private TiledFrameCalculator  m_calc;

		/// <summary>
		/// Shows a resize cursor only when the pointer is over the grid itself, meaning a gap
		/// between tab controls, never over a child.
		/// </summary>
		protected override void OnQueryCursor(QueryCursorEventArgs e)
		{
			if (m_calc == null)
				return;

			if (!IsMouseDirectlyOver)
				return;

			Point ptCurrent = e.GetPosition(this);

			TiledFrameLayoutTile tileWest;
			TiledFrameLayoutTile tileNorth;
			// Finds the tiles whose east or south edge lies at this point, using the standard hit
			// buffer.
			m_calc.GetTilesAtBoundaryPoint(ptCurrent, out tileWest, out tileNorth, TiledFrameBoundaryBuffer.Standard);
			// Points away from any boundary give a null cursor, and the event is left unhandled.
			Cursor cursor = GetCursorForBoundaries(tileWest, tileNorth);
			if (cursor != null)
			{
				e.Cursor = cursor;
				e.Handled = true;
			}
		}

		/// <summary>
		/// A double click on a boundary centers it; a single press on a boundary starts a boundary
		/// drag with mouse capture.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			if (m_calc == null)
				return;

			Point ptCursor = e.GetPosition(this);

			TiledFrameLayoutTile tileWest;
			TiledFrameLayoutTile tileNorth;
			m_calc.GetTilesAtBoundaryPoint(ptCursor, out tileWest, out tileNorth, TiledFrameBoundaryBuffer.Standard);

			if (e.ClickCount == 2)
			{
				if (tileWest != null || tileNorth != null)
				{
					TiledFrameVerticalBoundary   boundaryWest  = null;
					TiledFrameHorizontalBoundary boundaryNorth = null;

					// The vertical boundary sits at the west tile's right edge; a tile at column 2
					// spanning 3 columns gives a boundary at column index 5 across that tile's
					// rows.
					if (tileWest != null)
						boundaryWest = new TiledFrameVerticalBoundary(tileWest.ColumnIndex + tileWest.ColumnSpan, tileWest.RowIndex, tileWest.RowSpan);

					if (tileNorth != null)
						boundaryNorth = new TiledFrameHorizontalBoundary(tileNorth.RowIndex + tileNorth.RowSpan, tileNorth.ColumnIndex, tileNorth.ColumnSpan);

					// The centered layout is shown and committed to the frame at once, without a
					// drag.
					Layout = m_calc.Layout.CenterBoundaries(boundaryNorth, boundaryWest);
					CommitCurrentLayout();

					e.Handled = true;
					return;
				}
			}

			// If we are in the middle of a move operation, but the user presses
			// the mouse button, then simply identify the move completed.
			AcceptBoundaryDrag();

			// Without a boundary under the cursor no drag begins and the press is left for others.
			if (tileWest != null || tileNorth != null)
			{
				if (CaptureMouse())
				{
					// Listens for Escape on the first active window; the stored scope unhooks it
					// when StopBoundaryDrag disposes it.
					foreach (Window window in Application.Current.Windows)
					{
						if (window.IsActive)
						{
							KeyEventHandler handlerKeyDown = ActiveWindow_PreviewKeyDown;
							window.PreviewKeyDown += handlerKeyDown;

							m_scopeWatchForEscKey.Dispose();
							m_scopeWatchForEscKey = Scope.Create(delegate { window.PreviewKeyDown -= handlerKeyDown; });
							break;
						}
					}

					// Keeps the calculator from the start of the drag, so each move is computed
					// from the original layout and not from earlier moves.
					BoundaryDragState state = new BoundaryDragState();
					state.OriginalCalculator = m_calc;
					state.TileWestOfBoundary = tileWest;
					state.TileNorthOfBoundary = tileNorth;
					m_stateBoundaryDrag = state;
					// The cursor is overridden for the whole drag; the returned disposable is
					// released in StopBoundaryDrag.
					m_stateBoundaryDrag.RestoreCursor = MouseUtility.OverrideCursor(GetCursorForBoundaries(tileWest, tileNorth));

					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// A right press during a drag cancels it and marks the matching right release to be
		/// swallowed.
		/// </summary>
		protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
		{
			m_bEatMouseRightButtonUp = false;

			if (IsMouseCaptured)
			{
				AbortBoundaryDrag();
				m_bEatMouseRightButtonUp = true;
				e.Handled = true;
			}
		}

		/// <summary>
		/// Rebuilds the layout from the original one on every move. The vertical boundary is moved
		/// first; the north tile is then looked up again in the resulting layout before its
		/// horizontal boundary is moved.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (m_stateBoundaryDrag != null)
			{
				if (IsMouseCaptured)
				{
					Point ptCurrent = e.GetPosition(this);

					TiledFrameCalculator calcOriginal = m_stateBoundaryDrag.OriginalCalculator;
					TiledFrameLayout     layoutNew    = calcOriginal.Layout;
					// The flags passed depend on whether the drag grabbed a corner where two
					// boundaries meet or a single boundary.
					bool fBothTiles = m_stateBoundaryDrag.TileWestOfBoundary != null && m_stateBoundaryDrag.TileNorthOfBoundary != null;
					if (m_stateBoundaryDrag.TileWestOfBoundary != null)
					{
						TiledFrameLayoutTile tileOldWest = layoutNew.FindOriginalTileMatch(m_stateBoundaryDrag.TileWestOfBoundary);
						TiledFrameVerticalBoundary boundaryOldWest = new TiledFrameVerticalBoundary(tileOldWest.ColumnIndex + tileOldWest.ColumnSpan, tileOldWest.RowIndex, tileOldWest.RowSpan);
						// Distance in columns from the boundary's original index to the one
						// nearest the pointer; for example, nearest index 7 with the boundary at 5
						// gives a move of 2.
						int cMove = calcOriginal.GetNearestVerticalBoundaryColumnIndex(ptCurrent) - boundaryOldWest.ColumnIndex;
						int cMoved;
						layoutNew = layoutNew.MoveVerticalBoundary(boundaryOldWest, fBothTiles ? TiledFrameLayout.MoveBoundaryFlags.FitTileWest | TiledFrameLayout.MoveBoundaryFlags.TryTwoTiles : TiledFrameLayout.MoveBoundaryFlags.TryTwoTiles, cMove, out cMoved);
					}

					if (m_stateBoundaryDrag.TileNorthOfBoundary != null)
					{
						// The tile is matched in the layout that may already hold the vertical
						// move, so the horizontal boundary is built from its current row and span.
						TiledFrameLayoutTile tileNewNorth = layoutNew.FindOriginalTileMatch(m_stateBoundaryDrag.TileNorthOfBoundary);

						TiledFrameHorizontalBoundary boundaryNewNorth = new TiledFrameHorizontalBoundary(tileNewNorth.RowIndex + tileNewNorth.RowSpan, tileNewNorth.ColumnIndex, tileNewNorth.ColumnSpan);

						int cMove = calcOriginal.GetNearestHorizontalBoundaryRowIndex(ptCurrent) - boundaryNewNorth.RowIndex;
						int cMoved;
						layoutNew = layoutNew.MoveHorizontalBoundary(boundaryNewNorth,  fBothTiles ? TiledFrameLayout.MoveBoundaryFlags.FitTileWest : TiledFrameLayout.MoveBoundaryFlags.None, cMove, out cMoved);
					}

					// Assigning Layout on each move reconciles and re-measures the children, but
					// nothing reaches the frame until the drag is accepted.
					Layout = layoutNew;

					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Release commits when the layout actually changed during the drag and otherwise restores
		/// the original one.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			if (IsMouseCaptured)
			{
				if (Layout != m_stateBoundaryDrag.OriginalCalculator.Layout)
				// Accept movement
					AcceptBoundaryDrag();
				else
				// Abort movement
					AbortBoundaryDrag();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Swallows the right release that follows a right press used to cancel a drag.
		/// </summary>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			if (m_bEatMouseRightButtonUp)
			{
				m_bEatMouseRightButtonUp = false;
				e.Handled = true;
			}
		}

		/// <summary>
		/// Any exception thrown while handling drag feedback ends the process through
		/// Environment.FailFast with the exception's message.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs e)
		{
			try
			{
				base.OnDragEnter(e);
				if (!e.Handled)
					DoDragOver(e);
			}
			catch (Exception ex)
			{
				Environment.FailFast(ex.Message);
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			try
			{
				base.OnDragOver(e);
				if (!e.Handled)
					DoDragOver(e);
			}
			catch (Exception ex)
			{
				Environment.FailFast(ex.Message);
			}
		}

		/// <summary>
		/// Leaving the grid clears the drop highlight.
		/// </summary>
		protected override void OnDragLeave(DragEventArgs e)
		{
			try
			{
				base.OnDragLeave(e);
				if (m_adornerDropTarget != null)
					m_adornerDropTarget.Update(Rect.Empty, DropTargetArea.None);
			}
			catch (Exception ex)
			{
				Environment.FailFast(ex.Message);
			}
		}

		/// <summary>
		/// Applies a drop of panels from this grid's own panel source, trying targets in the same
		/// order as DoDragOver: grid edge, tab strip, tile boundary, then tile area.
		/// </summary>
		protected override void OnDrop(DragEventArgs e)
		{
			base.OnDrop(e);
			// Flagged before any early return so that the drag finish handler knows a drop reached
			// this panel source.
			m_panels.IsInternalDrop = true;

			if (m_adornerDropTarget != null)
				m_adornerDropTarget.Update(Rect.Empty, DropTargetArea.None);

			if (m_calc == null)
				return;

			// Only copy and move are accepted; with neither allowed, the drop does nothing.
			DragDropEffects effect = e.AllowedEffects & (DragDropEffects.Copy | DragDropEffects.Move);
			e.Effects = DragDropEffects.None;
			e.Handled = true;

			if (effect == DragDropEffects.None)
				return;

			TiledFramePanelsData panelsdata = null;
			if (DataObjectUtility.IsDataPresent<TiledFramePanelsData>(e.Data))
			{
				panelsdata = DataObjectUtility.GetData<TiledFramePanelsData>(e.Data);
				// Data from a different panel source is ignored.
				if (panelsdata.PanelSourceId != m_panels.Id)
					panelsdata = null;
			}

			if (panelsdata != null)
			{
				Point ptCursor = e.GetPosition(this);

				TiledFrameLayoutTile tileNew;
				TiledFrameLayout     layoutNew;

				GetLayoutAndTileForGridBoundaryDrop(ptCursor, panelsdata.PanelIds, out tileNew, out layoutNew);
				if (tileNew == null || layoutNew == null)
				{
					tileNew = null;
					layoutNew = null;

					TiledFrameTabControl tabcontrol = VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabControl>(e.Source as DependencyObject);

					Rect rectTabs = new Rect();
					if (tabcontrol != null)
					{
						Panel itemspanel = VisualTreeUtility.FindDescendant<Panel>(tabcontrol, p => p.IsItemsHost);
						rectTabs = VisualTreeUtility.GetTransformedBounds(itemspanel, this);
					}

					// A cursor above the bottom of the tab strip means inserting among the tabs
					// rather than splitting or filling a tile.
					if (tabcontrol != null && ptCursor.Y < rectTabs.Bottom)
					{
						TiledFrameTabItem tab = VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabItem>(e.Source as DependencyObject);
						// Dropping on the strip but not on a tab goes before the first visible
						// tab, or after the last one once the cursor is right of the first tab's
						// left edge.
						if (tab == null && tabcontrol.Items.Count > 0)
						{
							tab = GetFirstVisibleItem(tabcontrol.Items);
							Rect rectFirst = VisualTreeUtility.GetTransformedBounds(tab, this);
							if (ptCursor.X > rectFirst.Left)
								tab = GetLastVisibleItem(tabcontrol.Items);
						}

						layoutNew = GetLayoutForTabDrop(ptCursor, panelsdata.PanelIds, tab);
						tileNew = tab.LayoutTile;
					}
					else
					{
						GetLayoutAndTileForTileBoundaryDrop(ptCursor, panelsdata.PanelIds, out tileNew, out layoutNew);
						if (tileNew == null || layoutNew == null)
						{
							tileNew = null;
							layoutNew = null;
							GetLayoutAndTileForTileDrop(ptCursor, panelsdata.PanelIds, panelsdata.SourceId, out tileNew, out layoutNew);
						}
					}
				}

				// Nothing changes unless the new tile meets the minimum column and row spans.
				if (IsTileValidSizeForLayout(layoutNew, tileNew))
				{
					e.Effects = effect;

					int cPanels = panelsdata.PanelIds.Count;
					// Promotes the dropped panels from last to first, so the first id is promoted
					// last.
					for (int iPanel = cPanels - 1; iPanel >= 0; iPanel--)
						m_panels.PromotePanel(panelsdata.PanelIds[iPanel]);

					Layout = layoutNew;
					CommitCurrentLayout();
				}
			}
		}

		/// <summary>
		/// Disposing this scope unhooks the Escape key watcher hooked on the active window.
		/// </summary>
		private Scope m_scopeWatchForEscKey;
		/// <summary>
		/// Set by a right press that cancelled a drag, cleared by the next right release.
		/// </summary>
		private Boolean m_bEatMouseRightButtonUp;

		/// <summary>
		/// Ends a boundary drag in any state: restores the cursor, drops the drag state, releases
		/// capture and unhooks Escape.
		/// </summary>
		private void StopBoundaryDrag()
		{
			if (m_stateBoundaryDrag != null)
			{
				if (m_stateBoundaryDrag.RestoreCursor != null)
					m_stateBoundaryDrag.RestoreCursor.Dispose();

				m_stateBoundaryDrag = null;
			}

			if (IsMouseCaptured)
				ReleaseMouseCapture();

			m_scopeWatchForEscKey.Dispose();
		}

		/// <summary>
		/// Commits only while a drag is really active and captured; in every case the drag state is
		/// then cleared.
		/// </summary>
		private void AcceptBoundaryDrag()
		{
			if (m_stateBoundaryDrag != null)
				if (IsMouseCaptured)
					CommitCurrentLayout();

			StopBoundaryDrag();
		}

		/// <summary>
		/// Restores the layout saved at drag start before clearing the drag state.
		/// </summary>
		private void AbortBoundaryDrag()
		{
			if (m_stateBoundaryDrag != null)
				if (IsMouseCaptured)
					Layout = m_stateBoundaryDrag.OriginalCalculator.Layout;

			StopBoundaryDrag();
		}

		/// <summary>
		/// Escape aborts a running boundary drag and consumes the key so the window does not act on
		/// it.
		/// </summary>
		private void ActiveWindow_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				if (m_stateBoundaryDrag != null)
				{
					AbortBoundaryDrag();
					e.Handled = true;
				}
			}
		}

		private BoundaryDragState m_stateBoundaryDrag = null;

		/// <summary>
		/// Snapshot taken when a boundary drag starts: the calculator of the original layout, the
		/// tile west and tile north of the grabbed boundary, and the cursor override to undo.
		/// </summary>
		private sealed class BoundaryDragState
		{
			public TiledFrameCalculator  OriginalCalculator;
			public TiledFrameLayoutTile  TileWestOfBoundary;
			public TiledFrameLayoutTile  TileNorthOfBoundary;
			public IDisposable           RestoreCursor;
		}


		/// <summary>
		/// Starts a panel drag from a tab control or a tab item. The shown layout immediately drops
		/// the dragged panels so the grid previews the result of a move.
		/// </summary>
		private void TiledFrameGrid_DragStart(DragStartEventArgs e)
		{
			if (m_calc != null)
			{
				// Source can be any DependencyObject

				DependencyObject source                = e.Source as DependencyObject;
				FrameworkElement sourceTabControlOrTab = VisualTreeUtility.FindAncestorOrSelf<FrameworkElement>(source, delegate(FrameworkElement d) { return d is TiledFrameTabControl || d is TiledFrameTabItem; } );
				TiledFrameTabControl sourceTileAsSource = sourceTabControlOrTab as TiledFrameTabControl;
				TiledFrameTabItem sourceTabAsSource   = sourceTabControlOrTab as TiledFrameTabItem;
				if (sourceTileAsSource != null || sourceTabAsSource != null)
				{
					// If you SHIFT+drag the TabItem, then you can drag the entire tabcontrol

					if (sourceTabAsSource != null && (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
						sourceTileAsSource = sourceTabAsSource.Parent as TiledFrameTabControl;

					// Dragging a tab control carries all of its tile's panel ids; dragging a tab
					// carries only its own panel id.
					if (sourceTileAsSource != null)
						e.Data = new DataObject(new TiledFramePanelsData(m_panels, Guid.Empty, sourceTileAsSource.LayoutTile.PanelIds));
					else
						e.Data = new DataObject(new TiledFramePanelsData(m_panels, Guid.Empty, CollectionUtility.Enumerate<Guid>(sourceTabAsSource.LayoutPanelId)));

					e.Effects              = DragDropEffects.Copy | DragDropEffects.Move;
					e.Finished            += TiledFrameGrid_DragFinish;
					e.Handled              = true;

					// Saved so the finish handler can bring it back when no drop happened.
					TiledFrameLayout layoutBeforeDrag = m_calc.Layout;
					m_layoutBeforeDrag = layoutBeforeDrag;

					TiledFrameLayout layout;
					if (sourceTileAsSource != null)
						layout = layoutBeforeDrag.RemoveTile(sourceTileAsSource.LayoutTile);
					else
						layout = layoutBeforeDrag.RemovePanel(sourceTabAsSource.LayoutTile, sourceTabAsSource.LayoutPanelId);

					// Holes left by the removed tile or panel are closed before the reduced layout
					// is shown.
					layout = layout.CloseHoles();
					m_layoutDuringMove = layout;

					// Marks the drag as internal so DoDragOver prefers Move, resets the drop flag
					// that OnDrop sets, and opens a layout transaction held until the drag
					// finishes.
					m_panels.IsInternalDrag = true;
					m_panels.IsInternalDrop = false;
					m_scopeLayoutTransaction = m_panels.StartLayoutTransaction();

					Layout = m_layoutDuringMove;

					// Forces a layout pass now so m_calc matches the reduced layout before the
					// first drag-over event.
					UpdateLayout();
				}
			}
		}

		private TiledFrameLayout m_layoutBeforeDrag      = null;
		private TiledFrameLayout m_layoutDuringMove      = null;

		/// <summary>
		/// Restores the saved layout when no drop reached this panel source or the drag ended with
		/// no effect; otherwise commits the layout set by the drop. Either way the drag flags are
		/// reset and the transaction is closed.
		/// </summary>
		private void TiledFrameGrid_DragFinish(object sender, DragFinishEventArgs e)
		{			
			if (m_layoutBeforeDrag != null)
			{
				// If there's no drop, then just restore the layout
				if (!m_panels.IsInternalDrop || e.Effects == DragDropEffects.None)
					Layout = m_layoutBeforeDrag;
				else
				{
					// Otherwise, just update the frame
					CommitCurrentLayout();
				}

				m_layoutBeforeDrag       = null;
				m_layoutDuringMove       = null;
				m_panels.IsInternalDrag  = false;
				m_panels.IsInternalDrop  = false;
				m_scopeLayoutTransaction.Dispose();
				m_scopeLayoutTransaction = null;
			}
		}

		/// <summary>
		/// Layout transaction held for the whole of a panel drag, closed in
		/// TiledFrameGrid_DragFinish.
		/// </summary>
		IDisposable m_scopeLayoutTransaction = null;


		/// <summary>
		/// Computes the drop effect and the highlight for the cursor position, testing targets in a
		/// fixed order: grid edge, tab strip, tile boundary, then tile area.
		/// </summary>
		private void DoDragOver(DragEventArgs e)
		{
			DragDropEffects effect = DragDropEffects.None;
			Rect rectCursorShadow = new Rect(0,0,0,0);
			DropTargetArea areaDropTarget = DropTargetArea.None;

			if (m_calc != null)
			{
				TiledFramePanelsData panelsdata = null;
				if (e.Data.GetDataPresent(typeof(TiledFramePanelsData)))
				{
					panelsdata = (TiledFramePanelsData)e.Data.GetData(typeof(TiledFramePanelsData));
					if (panelsdata.PanelSourceId != m_panels.Id)
						panelsdata = null;
				}

				if (panelsdata != null)
				{
					effect = e.AllowedEffects & (DragDropEffects.Copy | DragDropEffects.Move);
					// When both effects are allowed, an internal drag moves and an external one
					// copies.
					if (effect == (DragDropEffects.Copy | DragDropEffects.Move))
					{
						if (m_panels.IsInternalDrag)
							effect = DragDropEffects.Move;
						else
							effect = DragDropEffects.Copy;
					}

					e.Effects = DragDropEffects.None;
					e.Handled = true;

					// Effect must be supported ...
					if (effect != DragDropEffects.None)
					{
						// ... and mouse must be within the boundaries of the grid
						Point ptCursor = e.GetPosition(this);
						// The cursor must lie inside the grid's own bounds; otherwise no target is
						// shown.
						if (!(ptCursor.X < 0 || ptCursor.X >= ActualWidth || ptCursor.Y < 0 || ptCursor.Y >= ActualHeight))
						{
							TiledFrameLayoutTile tileNew;
							TiledFrameLayout     layoutNew;

							GetLayoutAndTileForGridBoundaryDrop(ptCursor, panelsdata.PanelIds, out tileNew, out layoutNew);
							if (tileNew != null && layoutNew != null)
							{
								TiledFrameCalculator calcNew = new TiledFrameCalculator(layoutNew, m_calc.AvailableSize, m_calc.BoundarySize);
								// The highlight is the new tile's rectangle computed as if the new
								// layout were already applied, at the current size.
								rectCursorShadow = calcNew.GetTileRectangle(tileNew);
								areaDropTarget = DropTargetArea.Boundary;
							}
							else
							{								
								TiledFrameTabControl tabcontrol = VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabControl>(e.Source as DependencyObject);

								Rect rectTabs = new Rect();
								if (tabcontrol != null)
								{
									Panel itemspanel = VisualTreeUtility.FindDescendant<Panel>(tabcontrol, p => p.IsItemsHost);
									rectTabs = VisualTreeUtility.GetTransformedBounds(itemspanel, this);
								}

								if (tabcontrol != null && ptCursor.Y < rectTabs.Bottom)
								{
									TiledFrameTabItem tabitem;
									TiledFrameTabItem tab = VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabItem>(e.Source as DependencyObject);
									if (tab != null)
									{
										tabitem = tab;
										rectCursorShadow = VisualTreeUtility.GetTransformedBounds(tabitem, this);
										// The tab insertion marker goes to the right edge when the
										// cursor is past the middle of the tab, otherwise the left
										// edge.
										areaDropTarget = ptCursor.X > rectCursorShadow.X + rectCursorShadow.Width/2 ? DropTargetArea.TabRight : DropTargetArea.TabLeft;
									}
									else if (tabcontrol.Items.Count > 0)
									{
										tabitem = GetFirstVisibleItem(tabcontrol.Items);
										if (tabitem != null)
										{
											rectCursorShadow = VisualTreeUtility.GetTransformedBounds(tabitem, this);
											// Left of the first visible tab marks before it;
											// anywhere else on the strip marks after the last
											// visible tab.
											if (ptCursor.X < rectCursorShadow.Left)
												areaDropTarget = DropTargetArea.TabLeft;
											else
											{
												rectCursorShadow = VisualTreeUtility.GetTransformedBounds(GetLastVisibleItem(tabcontrol.Items), this);
												areaDropTarget = DropTargetArea.TabRight;
											}
										}
									}
								}
								else
								{
									GetLayoutAndTileForTileBoundaryDrop(ptCursor, panelsdata.PanelIds, out tileNew, out layoutNew);
									if (tileNew == null || layoutNew == null)
									{
										tileNew = null;
										layoutNew = null;
										areaDropTarget = GetLayoutAndTileForTileDrop(ptCursor, panelsdata.PanelIds, panelsdata.SourceId, out tileNew, out layoutNew);
									}
									else
										areaDropTarget = DropTargetArea.Boundary;

									// A zero span would give no area to highlight, so the shadow
									// is computed only for tiles with positive spans.
									if (tileNew != null && layoutNew != null && tileNew.RowSpan > 0 && tileNew.ColumnSpan > 0)
									{
										TiledFrameCalculator calcNew = new TiledFrameCalculator(layoutNew, m_calc.AvailableSize, m_calc.BoundarySize);
										rectCursorShadow = calcNew.GetTileRectangle(tileNew);
									}
								}
							}
						}
					}
				}
			}

			// Effects stay None unless some target area was found.
			if (areaDropTarget != DropTargetArea.None)
				e.Effects = effect;

			if (m_adornerDropTarget != null)
				m_adornerDropTarget.Update(rectCursorShadow, areaDropTarget);
		}

		/// <summary>
		/// Hidden items are skipped so insertion markers land next to tabs the user can see.
		/// </summary>
		private TiledFrameTabItem GetFirstVisibleItem(ItemCollection items)
		{
			return items.OfType<TiledFrameTabItem>().FirstOrDefault(item => item.IsVisible);
		}

		private TiledFrameTabItem GetLastVisibleItem(ItemCollection items)
		{
			return items.OfType<TiledFrameTabItem>().LastOrDefault(item => item.IsVisible);
		}

		/// <summary>
		/// Works out how dropping onto a tile's area would change the layout: filling it, or
		/// splitting it on the side nearest the cursor. Returns the area chosen and outputs the new
		/// tile and layout, or None with both outputs null.
		/// </summary>
		private DropTargetArea GetLayoutAndTileForTileDrop(Point ptCursor, ReadOnlyCollection<Guid> listPanelIds, Guid guidRestrictedDropTarget, out TiledFrameLayoutTile tileNew, out TiledFrameLayout layoutNew)
		{
			tileNew      = null;
			layoutNew    = null;

			Rect              rectTile;
			TiledFrameLayoutTile tileDrop;
			m_calc.GetTileAtPoint(ptCursor, out tileDrop, out rectTile);

			if (tileDrop == null)
				return DropTargetArea.None;

			// A tile that already holds the given id is refused as a target.
			if (tileDrop.PanelIds.Contains(guidRestrictedDropTarget))
				return DropTargetArea.None;

			TiledFrameLayout layout = m_calc.Layout;


			DropTargetArea areaDropTarget;
			// In an empty layout the inner zone is the middle half of the grid across the full
			// height; for a 400-wide grid that is x from 100 to 300.
			if (layout.IsEmpty)
			{
				// Empty tile is front-and-center
				Rect rectInner = new Rect(ActualWidth/4, 0, ActualWidth/2, ActualHeight);
				areaDropTarget = GetTileDropTargetArea(ptCursor, rectTile, rectInner, tileDrop);
				if (areaDropTarget == DropTargetArea.None)
					areaDropTarget = DropTargetArea.TileEmpty;
			}
			else if (tileDrop.IsEmpty)
			{
				// An empty tile in a non-empty layout can only be filled, never split.
				areaDropTarget = DropTargetArea.TileEmpty;
			}
			else
			{
				// The tab control showing the drop tile supplies the inner rectangle; one must
				// exist for every non-empty tile.
				TiledFrameTabControl tabcontrol = null;
				foreach (TiledFrameTabControl child in Children)
				{
					if (child.LayoutTile == tileDrop)
					{
						tabcontrol = child;
						break;
					}
				}
				Verify.IsNotNull(tabcontrol);
				Rect rectInner  = GetControlInnerRectangle(tabcontrol);

				areaDropTarget = GetTileDropTargetArea(ptCursor, rectTile, rectInner, tileDrop);
			}

			if (areaDropTarget == DropTargetArea.None)
				return DropTargetArea.None;


			// If splitting either left or right and the tile doesn't have sufficient
			// span to split into two minimum-span tiles, then no operation available.

			if (areaDropTarget == DropTargetArea.TileLeft || areaDropTarget == DropTargetArea.TileRight)
			{
				// Integer halving must still leave the minimum span; for example a 5-column tile
				// with a minimum of 3 gives 5/2 = 2, so no split.
				if (tileDrop.ColumnSpan / 2 < layout.Settings.MinColumnSpan)
					return DropTargetArea.None;
			}

			if (areaDropTarget == DropTargetArea.TileBottom || areaDropTarget == DropTargetArea.TileTop)
			{
				if (tileDrop.RowSpan / 2 < layout.Settings.MinRowSpan)
					return DropTargetArea.None;
			}

			// Otherwise, the drop region is available and the tile spans can be split.

			List<TiledFrameLayoutTile> tilesNew = new List<TiledFrameLayoutTile>();
			// Copies every tile unchanged except the drop tile, which becomes one or two tiles
			// according to the area.
			foreach (TiledFrameLayoutTile tile in layout.Tiles)
			{
				if (tile == tileDrop)
				{
					switch (areaDropTarget)
					{
						case DropTargetArea.TileFull:
						case DropTargetArea.TileEmpty:
							// Filling keeps the tile's position and appends the dropped panels
							// after its own.
							tileNew = new TiledFrameLayoutTile(Algorithms.Concatenate(tile.PanelIds, listPanelIds), tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan, tile);
							tilesNew.Add(tileNew);
							break;

						case DropTargetArea.TileLeft:
							// The new tile takes the larger half; a 5-column tile at column 0
							// becomes a new 3-column tile at 0 and the old panels in 2 columns
							// from column 3.
							tileNew = new TiledFrameLayoutTile(listPanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan - tile.ColumnSpan / 2, tile.RowSpan);
							tilesNew.Add(tileNew);
							tilesNew.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex + tile.ColumnSpan - tile.ColumnSpan/2, tile.RowIndex, tile.ColumnSpan/2, tile.RowSpan, tile));
							break;
				
						case DropTargetArea.TileRight:
							// The old panels keep the left half rounded down; the new tile takes
							// the rest, for example columns 2 to 4 of a 5-column tile.
							tilesNew.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan/2, tile.RowSpan, tile));
							tileNew = new TiledFrameLayoutTile(listPanelIds, tile.ColumnIndex + tile.ColumnSpan/2, tile.RowIndex, tile.ColumnSpan - tile.ColumnSpan/2, tile.RowSpan);
							tilesNew.Add(tileNew);
							break;

						case DropTargetArea.TileTop:
							// Top and bottom split rows the same way, the new tile again taking
							// the larger half.
							tileNew = new TiledFrameLayoutTile(listPanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan - tile.RowSpan / 2);
							tilesNew.Add(tileNew);
							tilesNew.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex + tile.RowSpan - tile.RowSpan/2, tile.ColumnSpan, tile.RowSpan/2, tile));
							break;
				
						case DropTargetArea.TileBottom:
							tilesNew.Add(new TiledFrameLayoutTile(tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan/2, tile));
							tileNew = new TiledFrameLayoutTile(listPanelIds, tile.ColumnIndex, tile.RowIndex + tile.RowSpan/2, tile.ColumnSpan, tile.RowSpan - tile.RowSpan/2);
							tilesNew.Add(tileNew);
							break;
				
						default:
							// Only the tile fill and split areas can reach here; any other area
							// throws.
							throw new InvalidOperationException();
					}

					continue;
				}

				tilesNew.Add(tile);
			}

			layoutNew = new TiledFrameLayout(layout.Settings, tilesNew);
			return areaDropTarget;
		}

		/// <summary>
		/// Inserts the panels at the source tab's position in its tile, or one position later when
		/// the cursor is in the tab's right half; for example a tab at index 1 gives insertion
		/// index 2.
		/// </summary>
		private TiledFrameLayout GetLayoutForTabDrop(Point ptCursor, ReadOnlyCollection<Guid> listPanelIds, TiledFrameTabItem tabSource)
		{
			int iPanel = Algorithms.FindFirstIndexWhere<Guid>(tabSource.LayoutTile.PanelIds, guid => guid == tabSource.LayoutPanelId);
			Rect rectSource = VisualTreeUtility.GetTransformedBounds(tabSource, this);
			if (ptCursor.X > rectSource.X + rectSource.Width/2) iPanel++;
			return m_calc.Layout.InsertPanels(tabSource.LayoutTile, iPanel, listPanelIds);
		}

		/// <summary>
		/// Inserts a new tile at the tile boundary under the cursor, using the double-width hit
		/// buffer; a vertical boundary takes precedence over a horizontal one.
		/// </summary>
		private void GetLayoutAndTileForTileBoundaryDrop(Point ptCursor, ReadOnlyCollection<Guid> listPanelIds, out TiledFrameLayoutTile tileNew, out TiledFrameLayout layoutNew)
		{
			TiledFrameLayoutTile tileWest;
			TiledFrameLayoutTile tileNorth;
			m_calc.GetTilesAtBoundaryPoint(ptCursor, out tileWest, out tileNorth, TiledFrameBoundaryBuffer.Double);

			tileNew = null;
			layoutNew = null;
			if (tileWest != null)
			{
				TiledFrameVerticalBoundary boundary = new TiledFrameVerticalBoundary(tileWest.ColumnIndex + tileWest.ColumnSpan, tileWest.RowIndex, tileWest.RowSpan);
				layoutNew = m_calc.Layout.InsertTileAtVerticalBoundary(boundary, listPanelIds, out tileNew);
			}
			else if (tileNorth != null)
			{
				TiledFrameHorizontalBoundary boundary = new TiledFrameHorizontalBoundary(tileNorth.RowIndex + tileNorth.RowSpan, tileNorth.ColumnIndex, tileNorth.ColumnSpan);
				layoutNew = m_calc.Layout.InsertTileAtHorizontalBoundary(boundary, listPanelIds, out tileNew);
			}
		}

		/// <summary>
		/// Inserts a new full-height or full-width tile at the grid's left, right or bottom edge;
		/// there is no top edge target. Results that break the minimum spans are discarded.
		/// </summary>
		private void GetLayoutAndTileForGridBoundaryDrop(Point ptCursor, ReadOnlyCollection<Guid> listPanelIds, out TiledFrameLayoutTile tileNew, out TiledFrameLayout layoutNew)
		{
			tileNew = null;
			layoutNew = null;
			if (!Layout.IsEmpty)
			{
				// Edge zones are twice the boundary size; with a 4-pixel boundary the cursor must
				// be within 8 pixels of the edge.
				bool fNearLeftBoundary   = ptCursor.X < m_calc.BoundarySize.Width*2;
				bool fNearRightBoundary  = ptCursor.X > ActualWidth  - m_calc.BoundarySize.Width*2;
				bool fNearBottomBoundary = ptCursor.Y > ActualHeight - m_calc.BoundarySize.Height*2;

				if (fNearLeftBoundary)
				{
					// The boundary spans every row of the layout, so the inserted tile spans every
					// row too.
					TiledFrameVerticalBoundary boundary = new TiledFrameVerticalBoundary(0, 0, m_calc.Layout.Settings.Rows);
					layoutNew = m_calc.Layout.InsertTileAtVerticalBoundary(boundary, listPanelIds, out tileNew);
				}
				else if (fNearRightBoundary)
				{
					TiledFrameVerticalBoundary boundary = new TiledFrameVerticalBoundary(m_calc.Layout.Settings.Columns, 0, m_calc.Layout.Settings.Rows);
					layoutNew = m_calc.Layout.InsertTileAtVerticalBoundary(boundary, listPanelIds, out tileNew);
				}
				else if (fNearBottomBoundary)
				{
					TiledFrameHorizontalBoundary boundary = new TiledFrameHorizontalBoundary(m_calc.Layout.Settings.Rows, 0, m_calc.Layout.Settings.Columns);
					layoutNew = m_calc.Layout.InsertTileAtHorizontalBoundary(boundary, listPanelIds, out tileNew);
				}

				if (!IsTileValidSizeForLayout(layoutNew, tileNew))
				{
					tileNew = null;
					layoutNew = null;
				}
			}
		}

		/// <summary>
		/// Accepts a tile only if both it and the layout exist and the tile meets both minimum
		/// spans.
		/// </summary>
		private static bool IsTileValidSizeForLayout(TiledFrameLayout layout, TiledFrameLayoutTile tile)
		{
			// Enforce Tile Span Constraints

			if (layout == null || tile == null || tile.ColumnSpan < layout.Settings.MinColumnSpan || tile.RowSpan < layout.Settings.MinRowSpan)
				return false;

			return true;
		}

		/// <summary>
		/// Returns the middle half of the tab control's content host; a 200 by 100 host at the
		/// origin gives (50, 25, 100, 50). Cursor positions outside it select a side split.
		/// </summary>
		private Rect GetControlInnerRectangle(TiledFrameTabControl control)
		{
			// The control is the cell

			// SHRINK OUTER BOUNDS to INNER BOUNDS

			// so generate a shadow's bounds based on dimensions in PART_SelectedContentHost

			// First, get the Visual Tree dimensions of the "parent" tile

			Verify.IsNotNull(control.Template);
			ContentPresenter contentpresenter = control.Template.FindName("PART_SelectedContentHost", control) as ContentPresenter;
			Verify.IsNotNull(contentpresenter);
			Rect rectInner = VisualTreeUtility.GetTransformedBounds(contentpresenter, this);

			// Scale innerRect size by half, moving the offset by quarters 
			return new Rect(rectInner.Left + rectInner.Width/4, rectInner.Top + rectInner.Height/4, rectInner.Width/2, rectInner.Height/2);

		}

		/// <summary>
		/// Chooses fill when the cursor is inside the inner rectangle, else the side it lies on. In
		/// corner regions, the slope from the inner corner to the cursor is compared with the inner
		/// rectangle's diagonal.
		/// </summary>
		private DropTargetArea GetTileDropTargetArea(Point ptCursor, Rect rectOuter, Rect rectInner, TiledFrameLayoutTile tileDrop)
		{
			DropTargetArea areaDropTarget = DropTargetArea.None;

			if (rectInner.Contains(ptCursor))
				return DropTargetArea.TileFull;

			bool fWest   = ptCursor.X < rectInner.Left;
			bool fEast   = ptCursor.X > rectInner.Right;
			bool fNorth  = ptCursor.Y < rectInner.Top;
			bool fSouth  = ptCursor.Y > rectInner.Bottom;

			if (fWest && fNorth)
			{
				// For a 100 by 50 inner rectangle the diagonal slope is 0.5; a cursor 10 left and
				// 20 above the top-left corner gives a slope of 2, so it counts as top.
				if((ptCursor.Y-rectInner.Top)/(ptCursor.X-rectInner.Left) > rectInner.Height/rectInner.Width)
					areaDropTarget = DropTargetArea.TileTop;
				else
					areaDropTarget = DropTargetArea.TileLeft;
			}
			else if (fEast && fNorth)
			{
				if((ptCursor.Y-rectInner.Top)/(ptCursor.X-rectInner.Right) > -rectInner.Height/rectInner.Width)
					areaDropTarget = DropTargetArea.TileRight;
				else
					areaDropTarget = DropTargetArea.TileTop;
			}
			else if (fWest && fSouth)
			{
				if((ptCursor.Y-rectInner.Bottom)/(ptCursor.X-rectInner.Left) > -rectInner.Height/rectInner.Width)
					areaDropTarget = DropTargetArea.TileLeft;
				else
					areaDropTarget = DropTargetArea.TileBottom;
			}
			else if (fEast && fSouth)
			{
				if((ptCursor.Y-rectInner.Bottom)/(ptCursor.X-rectInner.Right) > rectInner.Height/rectInner.Width)
					areaDropTarget = DropTargetArea.TileBottom;
				else
					areaDropTarget = DropTargetArea.TileRight;
			}
			else if (fWest)
				areaDropTarget = DropTargetArea.TileLeft;
			else if (fEast)
				areaDropTarget = DropTargetArea.TileRight;
			else if (fNorth)
				areaDropTarget = DropTargetArea.TileTop;
			else if (fSouth)
				areaDropTarget = DropTargetArea.TileBottom;
			else
				areaDropTarget = DropTargetArea.TileFull;

			// If user is trying to insert a tile where it would violate
			// minimum tile span constraints, then fall back to the full tile.
			if (areaDropTarget == DropTargetArea.TileLeft || areaDropTarget == DropTargetArea.TileRight)
				if (tileDrop.ColumnSpan < m_calc.Layout.Settings.MinColumnSpan * 2)
					areaDropTarget = DropTargetArea.TileFull;

			// For example a 3-row tile with a minimum row span of 2 is below 4, so a top or bottom
			// split becomes a fill.
			if (areaDropTarget == DropTargetArea.TileTop || areaDropTarget == DropTargetArea.TileBottom)
				if (tileDrop.RowSpan < m_calc.Layout.Settings.MinRowSpan * 2)
					areaDropTarget = DropTargetArea.TileFull;

			return areaDropTarget;
		}

		/// <summary>
		/// Both tiles present means a corner where two boundaries meet, so the move cursor; one
		/// tile gives a one-direction resize cursor; none gives null.
		/// </summary>
		private Cursor GetCursorForBoundaries(TiledFrameLayoutTile tileWest, TiledFrameLayoutTile tileNorth)
		{
			if (tileNorth != null)
			{
				if (tileWest == null)
					return Cursors.SizeNS;
				else
					return Cursors.SizeAll;
			}
			else if (tileWest != null)
			{
				return Cursors.SizeWE;
			}

			return null;
		}


		private void AddDropTargetAdorner()
		{
			DropTargetAdorner adorner = new DropTargetAdorner(this);
			AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
			// The layer ignores hit testing so the highlight never intercepts the drag events it
			// is drawn for.
			layer.IsHitTestVisible = false;
			layer.Add(adorner);

			m_adornerDropTarget = adorner;
		}

		/// <summary>
		/// Safe to call when no adorner was added, since it checks for one first.
		/// </summary>
		private void RemoveDropTargetAdorner()
		{
			if (m_adornerDropTarget != null)
			{
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
				layer.Remove(m_adornerDropTarget);
				m_adornerDropTarget = null;
			}
		}

		/// <summary>
		/// Drop target kinds: tile sides or full tile for splitting and filling, grid or tile
		/// boundaries for inserting a tile, and tab sides for inserting into a tab strip.
		/// </summary>
		private enum DropTargetArea
		{
			None,
			TileLeft,
			TileRight,
			TileTop,
			TileBottom,
			TileFull,
			TileEmpty,
			Boundary,
			TabLeft,
			TabRight,
		}

		private const double c_fNearIntersectionBoundaryWidths = 4;

		/// <summary>
		/// Draws the current drop target over the grid: a translucent fill for tile and boundary
		/// targets, a two-pixel red line on one side of a tab for tab targets.
		/// </summary>
		private sealed class DropTargetAdorner : Adorner
		{
			public DropTargetAdorner(UIElement elem) : base(elem)
			{
				// Brushes and pen are frozen since they never change after construction.
				m_brushArea = new SolidColorBrush(Color.FromArgb(64,0,174,239));
				m_brushArea.Freeze();
				SolidColorBrush brushRed = new SolidColorBrush(Color.FromArgb(255,255,0,0));
				brushRed.Freeze();
				m_penTabLines = new Pen(brushRed, 2);
				m_penTabLines.Freeze();
			}

			/// <summary>
			/// Stores the target and asks the adorner layer to redraw; an empty rect with None
			/// clears the highlight.
			/// </summary>
			public void Update(Rect rectTarget, DropTargetArea areaTarget)
			{
				m_rectDropTarget = rectTarget;
				m_areaDropTarget = areaTarget;

				UIElement elem = AdornedElement;
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(elem);
				layer.Update(elem);
			}

			protected override void OnRender(DrawingContext drawingContext)
			{
				base.OnRender(drawingContext);
			
				switch (m_areaDropTarget)
				{
					case DropTargetArea.TileLeft:
					case DropTargetArea.TileRight:
					case DropTargetArea.TileTop:
					case DropTargetArea.TileBottom:
					case DropTargetArea.TileFull:
					case DropTargetArea.TileEmpty:
					case DropTargetArea.Boundary:
						drawingContext.DrawRectangle(m_brushArea, null, m_rectDropTarget);
						break;

					case DropTargetArea.TabLeft:
						drawingContext.DrawLine(m_penTabLines, m_rectDropTarget.TopLeft, m_rectDropTarget.BottomLeft);
						break;

					case DropTargetArea.TabRight:
						drawingContext.DrawLine(m_penTabLines, m_rectDropTarget.TopRight, m_rectDropTarget.BottomRight);
						break;
				}
			}

			private Rect             m_rectDropTarget;
			private DropTargetArea   m_areaDropTarget;
			private Pen              m_penTabLines;
			private Brush            m_brushArea;
		}

		private void TiledFramePanelSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}

		private DropTargetAdorner m_adornerDropTarget = null;

		/// <summary>
		/// Pushes the grid's current layout to the ancestor TiledFrame inside its own layout
		/// transaction.
		/// </summary>
		private void CommitCurrentLayout()
		{
			using (m_panels.StartLayoutTransaction())
			{
				VisualTreeUtility.FindAncestor<TiledFrame>(this).Layout = Layout;
			}
		}

		/// <summary>
		/// Takes the frame's layout on load, which reconciles the children, and then adds the drop
		/// adorner.
		/// </summary>
		private void TiledFrameGrid_Loaded(object sender, RoutedEventArgs e)
		{
			TiledFrame frame = VisualTreeUtility.FindAncestor<TiledFrame>(this);
			Layout = frame.Layout;
			AddDropTargetAdorner();
		}

		private void TiledFrameGrid_Unloaded(object sender, RoutedEventArgs e)
		{
			RemoveDropTargetAdorner();
		}

		/// <summary>
		/// Routes the drag-start event of every grid to its own handler, and hooks MinWidth and
		/// MinHeight coercion so both depend on the layout and BoundarySize.
		/// </summary>
		static TiledFrameGrid()
		{
			EventManager.RegisterClassHandler(typeof(TiledFrameGrid), DragDropSource.DragStartEvent, new DragStartEventHandler((sender, e) => ((TiledFrameGrid)sender).TiledFrameGrid_DragStart(e)));


			FrameworkElement.MinWidthProperty .OverrideMetadata(typeof(TiledFrameGrid), new FrameworkPropertyMetadata(null, (d, value) => ((TiledFrameGrid)d).CoerceMinWidth (value)));
			FrameworkElement.MinHeightProperty.OverrideMetadata(typeof(TiledFrameGrid), new FrameworkPropertyMetadata(null, (d, value) => ((TiledFrameGrid)d).CoerceMinHeight(value)));
		}

		/// <summary>
		/// Raises MinWidth to two boundary widths per column of the most tiles a row can hold. With
		/// 12 columns, a minimum span of 5 and a 4-pixel boundary: (12 + 4) / 5 = 3 tiles, so at
		/// least 24.
		/// </summary>
		private object CoerceMinWidth(object value)
		{
			double result = (double)value;
			TiledFrameLayout layout = Layout;
			if (layout != null)
			{
				TiledFrameLayoutSettings settings = layout.Settings;
				int cColumnsMax = (settings.Columns + settings.MinColumnSpan - 1) / settings.MinColumnSpan;
				result = Math.Max(result, BoundarySize.Width * cColumnsMax * 2);
			}
			return result;
		}

		/// <summary>
		/// Same rule for height using rows and the minimum row span; 10 rows with a minimum span of
		/// 3 and a 4-pixel boundary give (10 + 2) / 3 = 4, so at least 32.
		/// </summary>
		private object CoerceMinHeight(object value)
		{
			double result = (double)value;
			TiledFrameLayout layout = Layout;
			if (layout != null)
			{
				TiledFrameLayoutSettings settings = layout.Settings;
				int cRowsMax = (settings.Rows + settings.MinRowSpan - 1) / settings.MinRowSpan;
				result = Math.Max(result, BoundarySize.Height * cRowsMax * 2);
			}
			return result;
		}
	}
}
