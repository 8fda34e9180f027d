using System;
using System.Collections.Generic;
using System.Windows;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	/// The tiled frame control, as TiledFrameImpl and TiledFrameGridImpl drive it.
	/// </summary>
	public interface ITiledFrame
	{
		ITiledFrameGrid Grid { get; }
		TiledFramePanelSource PanelSource { get; }
		TiledFrameLayout Layout { get; set; }
		bool CanConvertDropData(IDataObject data);
		TiledFramePanelsData ConvertDropData(IDataObject data);
		bool CanDuplicatePanel(TiledFramePanel panel);
		TiledFramePanel DuplicatePanel(TiledFramePanel panel);
		ITiledFrameTabControl CreateTabControl();
		ITiledFrameTabItem CreateTabItem();
		void AttachTabControl(ITiledFrameTabControl tc);
		void DetachTabControl(ITiledFrameTabControl tc);
	}

	/// <summary>
	/// The panel of a tiled frame that lays out one tab control per layout tile, with boundaries between them.
	/// </summary>
	public interface ITiledFrameGrid
	{
		ITiledFrame TiledFrame { get; }
		TiledFrameLayout Layout { get; set; }
		ITiledFrameTabControl MaximizedTabControl { get; set; }
		ICollection<ITiledFrameTabControl> TabControlChildren { get; }
		Size BoundarySize { get; }
		double ActualWidth { get; }
		double ActualHeight { get; }
		double MinWidth { get; set; }
		double MinHeight { get; set; }
		bool IsMouseCaptured { get; }
		bool CaptureMouse();
		void ReleaseMouseCapture();
		void UpdateLayout();
		void KillFocus();
		Rect GetTabItemBounds(ITiledFrameTabItem tabItem);
		Rect GetTabPanelBounds(ITiledFrameTabControl tabControl);
		Rect GetControlInnerRectangle(ITiledFrameTabControl tabControl);
		void SetTabItemContent(ITiledFrameTabControl control, ITiledFrameTabItem item, TiledFramePanel panel);
		void ResetTabItemContent(ITiledFrameTabItem item);
		void ListenForDragCancel();
		void StopListeningForDragCancel();
		bool GetShiftKeyState();
		bool GetControlKeyState();
		IDisposable OverrideCursor(ResizeType resizeType);
	}

	/// <summary>
	/// A tab control that shows the panels of one layout tile.
	/// </summary>
	public interface ITiledFrameTabControl
	{
		TiledFrameLayoutTile LayoutTile { get; set; }
		IList<ITiledFrameTabItem> Items { get; }
		ITiledFrameTabItem SelectedTabItem { get; }
		int SelectedIndex { get; set; }
		bool IsVisible { get; set; }
		bool IsMaximized { get; set; }
		bool IsKeyboardFocusWithin { get; }
		void Measure(Size availableSize);
		void Arrange(Rect finalRect);
		void FocusSelectedContent();
		void Reset();
	}

	/// <summary>
	/// A tab that shows one panel.
	/// </summary>
	public interface ITiledFrameTabItem
	{
		TiledFramePanel Panel { get; set; }
		TiledFramePanelSource PanelSource { get; set; }
		Guid LayoutPanelId { get; }
		TiledFrameLayoutTile LayoutTile { get; set; }
		bool IsVisible { get; set; }
		bool IsKeyboardFocusWithin { get; }
		object Parent { get; }
		void Reset();
	}

	/// <summary>
	/// Where a dragged tab or panel would land in a tiled frame.
	/// </summary>
	public enum DropTargetArea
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

		// The names TiledFrameGrid's drop-target adorner uses for the same areas.
		QuadrantLeft = TileLeft,
		QuadrantTop = TileTop,
		QuadrantRight = TileRight,
		QuadrantBottom = TileBottom,
		Middle = TileFull,
		MiddlePre = TileEmpty,
		MiddlePost = Boundary,
		TabPreABC = TabLeft,
		TabPostABC = TabRight,
	}

	/// <summary>
	/// Which way a tiled-frame boundary under the mouse can be dragged (and the cursor it shows).
	/// </summary>
	public enum ResizeType
	{
		None,
		Horizontal,
		Vertical,
		Both,
		NorthSouth = Vertical,
		WestEast = Horizontal,
		All = Both,
	}
}
