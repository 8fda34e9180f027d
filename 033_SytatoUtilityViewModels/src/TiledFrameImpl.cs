using System;
using System.Collections.Generic;
using System.Windows;

namespace Sytato.Utility.ViewModels;

/// <summary>
/// Implementation class for <see cref="ITiledFrame"/> that contains the common logic shared between
/// various implementations of the interface.  This is most usefully used from other implementations
/// of ITiledFrame.  This interface supports Layout control management and panel dragging and
/// dropping.
/// </summary>
/// <remarks>
/// <para>When the Layout property is changed, the Grid and PanelSource attached to this frame are
/// updated with the new layout details.</para>
/// <para>For dragging and dropping, this control needs to be able to convert incoming drop data
/// as well as duplicate panels if requested.</para>
/// <para>Lastly, this class keeps track of the maximized tab control and tile
/// selection direction keyboard handling.</para>
/// </remarks>
public class TiledFrameImpl
{
	private TiledFrameLayout m_layout;
	private ITiledFrameTabControl m_maximizedTabControl;
	private readonly ITiledFrame m_target;

	/// <summary>
	/// CTOR - Construct a new implementation by referencing the framework-level frame control.
	/// </summary>
	public TiledFrameImpl(ITiledFrame target)
	{
		// The target is needed for its Grid in layout changes and in tile navigation.
		if (target == null)
			throw new ArgumentNullException("target");

		m_target = target;
	}

	/// <summary>
	/// Gets/sets the panel source object that manages panel objects for this framework.
	/// </summary>
	public TiledFramePanelSource PanelSource { get; set; }

	/// <summary>
	/// Gets/sets the layout object that defines the layout, placing contents in tiles.
	/// This property triggers the LayoutChanged routine which passes the layout to the grid
	/// and notifies the panel source that the layout was manipulated.
	/// </summary>
	public TiledFrameLayout Layout
	{
		get { return m_layout; }
		set
		{
			// Setting the same layout again does nothing, which avoids an extra layout transaction
			// and its notification.
			if (value != m_layout)
			{
				m_layout = value;
				LayoutChanged();
			}
		}
	}

	/// <summary>
	/// Gets/sets which tab control is currently maximized to fill the entire grid.
	/// </summary>
	public ITiledFrameTabControl MaximizedTabControl
	{
		get
		{
			return m_maximizedTabControl;
		}
		set
		{
			// The old value is captured before assignment, so the change handler can clear its
			// maximized flag.
			if (value != m_maximizedTabControl)
			{
				var tcOld = m_maximizedTabControl;
				m_maximizedTabControl = value;
				MaximizedTabControlChanged(tcOld);
			}
		}
	}

	/// <summary>
	/// Overridden in derived implementations to indicate that incoming drop data is able
	/// to be converted into <see cref="TiledFramePanelsData"/>-type objects.
	/// </summary>
	public virtual bool CanConvertDropData(IDataObject data)
	{
		return false;
	}

	/// <summary>
	/// Overridden in derived implementations to actually convert dragged tab items from
	/// other labels to be accepted as drops on this tab control.  This routine is only
	/// invoked if it said it <see cref="CanConvertDropData"/> first.
	/// </summary>
	public virtual TiledFramePanelsData ConvertDropData(IDataObject data)
	{
		return null;
	}

	/// <summary>
	/// Overridden in derived implementations to indicate that the passed panel can be duplicated.
	/// </summary>
	public virtual bool CanDuplicatePanel(TiledFramePanel panel)
	{
		return false;
	}

	/// <summary>
	/// Called only if <see cref="CanDuplicatePanel"/> allows it, perform a duplication of the passed
	/// panel.  Derived implementations override this; the base implementation throws.
	/// </summary>
	public virtual TiledFramePanel DuplicatePanel(TiledFramePanel panel)
	{
		throw new System.InvalidOperationException();
	}

	/// <summary>
	/// Whenever a panel inside the frame gets the focus, various things are updated:
	/// 1. If no panel is given, the selected tab item of the focused tile is used.
	/// 2. The panel is promoted in the panel source.
	/// 3. A previously maximized tile other than the focused one is no longer maximized.
	/// </summary>
	public void PanelGotKeyboardFocus(ITiledFrame frame, ITiledFrameTabControl tcTile, ITiledFrameTabItem tiPanel)
	{
		// Focus changes caused by an internal drag are ignored, so panels are not promoted or
		// un-maximized in the middle of a drag.
		if (PanelSource != null && !PanelSource.IsInternalDrag)
		{
			// The maximized tile is read before promoting the panel, because promotion may change
			// the current state.
			var tcMaximizedOld = MaximizedTabControl;

			// a tile may receive focus without a panel, so use the tile's selected panel

			if (tiPanel == null && tcTile != null && tcTile.LayoutTile != null)
			{
				tiPanel = tcTile.SelectedTabItem;
			}

			if (tiPanel != null && tiPanel.LayoutTile != null)
			{
				PanelSource.PromotePanel(tiPanel.LayoutPanelId);
			}

			// Focus moving to another tile ends maximization. Focus staying inside the maximized
			// tile leaves it maximized.
			if (tcMaximizedOld != null && tcMaximizedOld != tcTile)
			{
				tcMaximizedOld.IsMaximized = false;
			}
		}
	}

	/// <summary>
	/// Called by tile control selection key handling, select the previously numbered tile relative
	/// to the active one.
	/// </summary>
	public void SelectPreviousTile(ITiledFrame frameActive, ITiledFrameTabControl tcActiveTile, ITiledFrameTabItem tiActivePanel)
	{
		SelectAdjacentTile(frameActive, tcActiveTile, tiActivePanel, -1);
	}

	/// <summary>
	/// Called by tile control selection key handling, select the next numbered tile relative to
	/// the active one.
	/// </summary>
	public void SelectNextTile(ITiledFrame frameActive, ITiledFrameTabControl tcActiveTile, ITiledFrameTabItem tiActivePanel)
	{
		SelectAdjacentTile(frameActive, tcActiveTile, tiActivePanel, 1);
	}

	/// <summary>
	/// Overridden in framework-specific implementations, attach the tab control to listen
	/// to selection changes.
	/// </summary>
	public virtual void AttachTabControl(ITiledFrameTabControl tc)
	{
	}

	/// <summary>
	/// Overridden in framework-specific implementations, detach a previously attached tab
	/// control.
	/// </summary>
	public virtual void DetachTabControl(ITiledFrameTabControl tc)
	{
	}

	private void SelectAdjacentTile(ITiledFrame frameActive, ITiledFrameTabControl tcActiveTile, ITiledFrameTabItem tiActivePanel, int nDirection)
	{
		if (tcActiveTile != null && tcActiveTile.LayoutTile != null)
		{
			// find current tile position in the active layout tiles

			var grid = m_target.Grid;
			// Only tiles showing a visible selected panel take part in navigation, so hidden tiles
			// are skipped.
			var listVisible = new List<ITiledFrameTabControl>();
			foreach (var tcTile in grid.TabControlChildren)
			{
				// ignore hidden or collapsed tiles
				if (tcTile.IsVisible && tcTile.SelectedTabItem != null && tcTile.SelectedTabItem.IsVisible)
					listVisible.Add(tcTile);
			} // foreach tcTile

			// Sorted in reading order, so the previous and next tile follow rows top to bottom and
			// columns left to right.
			listVisible.Sort(CompareTiles);
			var nIndex = listVisible.FindIndex(tc => tc == tcActiveTile);
			// The active tile must be among the visible tiles; otherwise the index would be -1.
			Verify.IsTrue(nIndex >= 0);

			// WRAP AROUND SUPPORT - implemented as modulus operation
			int nCount = listVisible.Count;
			// Adding nCount keeps the value non-negative for direction -1. For example, with index
			// 0, count 3 and direction -1, (0 + 3 - 1) % 3 = 2, which is the last tile.
			var tcNext = listVisible[(nIndex + nCount + nDirection) % nCount];

			// NOTE: leave focus inside the actual embedded control
			tcNext.FocusSelectedContent();
		}
	}

	#region Miscellant

	/// <summary>
	/// Ensures that objects are propertly informed that the layout of the tiled control
	/// has changed.
	/// </summary>
	private void LayoutChanged()
	{
		var grid = m_target.Grid;
		if (grid != null)
			grid.Layout = Layout;

		if (PanelSource != null)
		{
			// The notification is raised inside a layout transaction, so listeners see the
			// manipulation as a single change.
			using (PanelSource.StartLayoutTransaction())
			{
				PanelSource.RaiseLayoutManipulated();
			}
		}
	}



	/// <summary>
	/// Responds to a change in the maximized state of the tab control. Mostly, we just sync
	/// the MaximizedTabControl value to whatever any framework-specific tab control told us.
	/// </summary>
	private void MaximizedTabControlChanged(ITiledFrameTabControl tcOld)
	{
		// When the maximized tab control is changed, we need to
		// yield to the old control that its maximized state has disappeared.

		if (tcOld != null)
		{
			// The IsMaximized flags are only written when they differ. This guards against loops
			// if tab controls write back into MaximizedTabControl.
			if (tcOld.IsMaximized)
				tcOld.IsMaximized = false;
		}

		// when the new maximized label is set, we need to update it to be maximized.

		if (MaximizedTabControl != null && !MaximizedTabControl.IsMaximized)
		{
			MaximizedTabControl.IsMaximized = true;
		}

	}

	/// <summary>
	/// Performs the tile comparison to determine the order in with tiles are visited
	/// when tile selection is done with the keyboard.  Think of the normal reading order
	/// of a document, or rows of tiles where each row is read from left-to-right, then
	/// moved downward to the next row.
	/// </summary>
	private static int CompareTiles(ITiledFrameTabControl tcLeft, ITiledFrameTabControl tcRight)
	{
		int nResult;

		// Both tiles must have a LayoutTile; SelectAdjacentTile checks this only for the active
		// tile.
		var nRow = tcLeft.LayoutTile.RowIndex;
		nResult = nRow.CompareTo(tcRight.LayoutTile.RowIndex);
		if (nResult == 0)
		{
			nResult = tcLeft.LayoutTile.ColumnIndex.CompareTo(tcRight.LayoutTile.ColumnIndex);
		}

		return nResult;
	}

	#endregion
}
