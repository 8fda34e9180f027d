/*
 * Hosts tiled, tabbed panels. TiledFrame tracks which panel the user is working in and provides
 * commands that move focus between tiles. Keyboard focus entering the frame, or its window being
 * activated, walks up from the focused element to its tab item and asks the panel source to
 * promote that panel, unless the source reports an internal drag. A new Layout is pushed to the
 * first TiledFrameGrid descendant and announced through the panel source inside a layout
 * transaction. The previous and next tile commands order the visible tiles by row, then column,
 * and wrap around at either end.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace Sytato.Utility.Windows.Controls
{
	public class TiledFrame : Control
	{
		public TiledFrame ()
		{
			Focusable = false ;

			// The window is looked up on Loaded, once the frame sits in a window's tree, and its
			// Activated handler is dropped on Unloaded so the window no longer calls into a
			// detached frame.
			Loaded += TiledFrame_Loaded ;
			Unloaded += TiledFrame_Unloaded ;

			CommandBindings.Add (new CommandBinding (PreviousTileCommand, PreviousTileCommand_Executed)) ;
			CommandBindings.Add (new CommandBinding (NextTileCommand, NextTileCommand_Executed)) ;
		}

		public TiledFramePanelSource PanelSource
		{
			get
			{
				return m_panels ;
			}

			set
			{
				m_panels = value ;
			}
		}

		public TiledFrameLayout Layout
		{
			get
			{
				return (TiledFrameLayout) GetValue (LayoutProperty) ;
			}

			set
			{
				SetValue (LayoutProperty, value) ;
			}
		}

		public Size BoundarySize
		{
			get
			{
				return (Size) GetValue (BoundarySizeProperty) ;
			}

			set
			{
				SetValue (BoundarySizeProperty, value) ;
			}
		}

		/// <summary>
		/// Each search starts from the nearest result found so far: the tab control is sought from
		/// the tab item, or from d if there is none, and the frame from the tab control, or from d.
		/// The method returns true whenever a frame is found, even if tc or ti is null.
		/// </summary>
		public static Boolean FindTiledFrameAncestors (DependencyObject d, out TiledFrame frame, out TiledFrameTabControl tc, out TiledFrameTabItem ti)
		{
			ti = d.FindAncestorOrSelf<TiledFrameTabItem> () ;
			tc = (ti ?? d).FindAncestorOrSelf<TiledFrameTabControl> () ;
			frame = (tc ?? d).FindAncestorOrSelf<TiledFrame> () ;

			return frame != null ;
		}

		protected internal virtual TiledFrameTabControl CreateTabControl ()
		{
			return new TiledFrameTabControl () ;
		}

		protected internal virtual TiledFrameTabItem CreateTabItem ()
		{
			return new TiledFrameTabItem () ;
		}

		/// <summary>
		/// Promotion happens in the preview phase, so focus moving to any element inside the frame
		/// promotes its panel.
		/// </summary>
		protected override void OnPreviewGotKeyboardFocus (KeyboardFocusChangedEventArgs e)
		{
			base.OnPreviewGotKeyboardFocus (e) ;

			PromoteSourcePanel (e.OriginalSource) ;
		}

		void TiledFrame_LayoutChanged (TiledFrameLayout layoutOld, TiledFrameLayout layoutNew)
		{
			var panel = this.FindDescendant<TiledFrameGrid> () ;

			if (panel != null)
			{
				panel.Layout = layoutNew ;
			}

			if (m_panels != null)
			{
				// The using block disposes the transaction right after the layout event is raised.
				using (m_panels.StartLayoutTransaction ())
				{
					m_panels.RaiseLayoutManipulated () ;
				}
			}
		}

		void TiledFrame_Loaded (Object sender, RoutedEventArgs e)
		{
			m_window = Window.GetWindow (this) ;

			if (m_window != null)
			{
				m_window.Activated += Window_Activated ;
			}
		}

		void TiledFrame_Unloaded (Object sender, RoutedEventArgs e)
		{
			if (m_window != null)
			{
				m_window.Activated -= Window_Activated ;
				m_window = null ;
			}
		}

		void Window_Activated (Object sender, EventArgs e)
		{
			this.PromoteSourcePanel (Keyboard.FocusedElement) ;
		}

		void PromoteSourcePanel (Object objSource)
		{
			TiledFrame frame ;
			TiledFrameTabControl tc ;
			TiledFrameTabItem ti ;

			// A source that is not a DependencyObject arrives as null.
			if (m_panels != null && !m_panels.IsInternalDrag && TiledFrame.FindTiledFrameAncestors (objSource as DependencyObject, out frame, out tc, out ti))
			{
				// When focus sits on a tab control itself rather than inside one of its items, the
				// panel promoted is that tile's selected item.
				if (ti == null && tc != null && tc.LayoutTile != null)
				{
					ti = tc.SelectedItem as TiledFrameTabItem ;
				}

				if (ti != null && ti.LayoutTile != null)
				{
					m_panels.PromotePanel (ti.LayoutPanelId) ;
				}
			}
		}

		void PreviousTileCommand_Executed (Object sender, ExecutedRoutedEventArgs e)
		{
			this.SelectNextTile (e.OriginalSource as DependencyObject, -1) ;
		}

		void NextTileCommand_Executed (Object sender, ExecutedRoutedEventArgs e)
		{
			this.SelectNextTile (e.OriginalSource as DependencyObject, 1) ;
		}

		void SelectNextTile (DependencyObject dSource, Int32 nDirection)
		{
			TiledFrame frame ;
			TiledFrameTabControl tcActiveTile ;
			TiledFrameTabItem ti ;

			if (TiledFrame.FindTiledFrameAncestors (dSource, out frame, out tcActiveTile, out ti))
			{
				// The command's source must lie inside this frame.
				Verify.AreSame (frame, this) ;

				if (tcActiveTile != null && tcActiveTile.LayoutTile != null)
				{
					var panel = this.FindDescendant<TiledFrameGrid> () ;
					var tiles = new List<TiledFrameTabControl> () ;

					foreach (TiledFrameTabControl tc in panel.Children)
					{
						// Only tiles that are visible and show a visible selected item take part
						// in the cycle. The foreach cast assumes every child of the grid is a
						// TiledFrameTabControl.
						if (tc.IsVisible && tc.SelectedItem != null && (tc.SelectedItem as TiledFrameTabItem).IsVisible)
						{
							tiles.Add (tc) ;
						}
					}

					tiles.Sort (CompareTiles) ;

					var nIndexTile = tiles.FindIndex (tc => tc == tcActiveTile) ;
					Verify.IsTrue (nIndexTile >= 0) ;

					var nTileCount = tiles.Count ;
					// Adding the count keeps the dividend non-negative, because C# % keeps the
					// sign of the dividend. With 4 tiles, index 0 and direction -1 gives (0+4-1)%4
					// = 3, the last tile. Index 3 and direction +1 gives (3+4+1)%4 = 0, the first
					// tile.
					var tcNext = tiles[(nIndexTile + nTileCount + nDirection) % nTileCount] ;

					tcNext.FocusSelectedContent () ;
				}
			}
		}

		/// <summary>
		/// Orders tiles row-major, so a tile at row 0, column 1 comes before one at row 1, column
		/// 0.
		/// </summary>
		int CompareTiles (TiledFrameTabControl tcLeft, TiledFrameTabControl tcRight)
		{
			int nDiff ;

			nDiff = tcLeft.LayoutTile.RowIndex.CompareTo (tcRight.LayoutTile.RowIndex) ;

			if (nDiff == 0)
			{
				nDiff = tcLeft.LayoutTile.ColumnIndex.CompareTo (tcRight.LayoutTile.ColumnIndex) ;
			}

			return nDiff ;
		}

		public static readonly DependencyProperty LayoutProperty = DependencyPropertyUtility.Register<TiledFrameLayout, TiledFrame> (
			"Layout",
			null,
			FrameworkPropertyMetadataOptions.None,
			d => d.TiledFrame_LayoutChanged) ;

		/// <summary>
		/// AddOwner shares TiledFrameGrid's BoundarySize property with TiledFrame rather than
		/// registering a new one.
		/// </summary>
		public static readonly DependencyProperty BoundarySizeProperty = TiledFrameGrid.BoundarySizeProperty.AddOwner (typeof (TiledFrame)) ;

		public static readonly RoutedCommand ClosePanelCommand = new RoutedCommand ("ClosePanel", typeof (TiledFrame)) ;
		public static readonly RoutedCommand CloseTileCommand = new RoutedCommand ("CloseTile", typeof (TiledFrame)) ;
		public static readonly RoutedCommand PreviousPanelInTileCommand = new RoutedCommand ("PreviousPanelInTile", typeof (TiledFrame)) ;
		public static readonly RoutedCommand NextPanelInTileCommand = new RoutedCommand ("NextPanelInTile", typeof (TiledFrame)) ;
		public static readonly RoutedCommand PreviousTileCommand = new RoutedCommand ("PreviousTile", typeof (TiledFrame)) ;
		public static readonly RoutedCommand NextTileCommand = new RoutedCommand ("NextTile", typeof (TiledFrame)) ;

		private TiledFramePanelSource m_panels ;
		private Window m_window ;

		static TiledFrame ()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata (typeof (TiledFrame), new FrameworkPropertyMetadata (typeof (TiledFrame))) ;
		}
	}
}
