/*
 * A WPF tab control hosts the tab items of one tile in a TiledFrame. It pushes keyboard focus into
 * the selected panel's content and cycles through the visible panels. It also keeps a maximized
 * flag in step with its items and with the owning frame. The constructor binds the panel-cycling
 * commands and the Ctrl+F6 / Ctrl+Shift+F6 tile shortcuts. A class-level Executed handler
 * re-raises close commands with the sender as parameter. ItemsProxy exposes the untyped WPF Items
 * collection as the typed list the view-model interface asks for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows.Controls
{
	public class TiledFrameTabControl : TabControl, Sytato.Utility.ViewModels.ITiledFrameTabControl
	{
		/// <summary>
		/// Frame supplied at construction; maximizing or restoring this control writes itself into,
		/// or out of, the frame's MaximizedTabControl.
		/// </summary>
		private TiledFrame m_frame;
		private static readonly Logger Log = LogManager.GetLogger("TiledFrameTabControl");
		private Sytato.Utility.ViewModels.TiledFrameLayoutTile m_tile;

		/// <summary>
		/// Defaults to false; every change is routed to TiledFrameTabControl_IsMaximizedChanged.
		/// </summary>
		public static readonly DependencyProperty IsMaximizedProperty =
			DependencyPropertyUtility.Register<bool, TiledFrameTabControl>(
					"IsMaximized",
					false,
					FrameworkPropertyMetadataOptions.None,
					d => d.TiledFrameTabControl_IsMaximizedChanged);

		public bool IsMaximized
		{
			get { return (bool)GetValue(IsMaximizedProperty); }
			set { SetValue(IsMaximizedProperty, value); }
		}

		static TiledFrameTabControl()
		{
			// Makes WPF look up a style keyed by this type rather than the TabControl default
			// style.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TiledFrameTabControl), new FrameworkPropertyMetadata(typeof(TiledFrameTabControl)));
			// A class handler sees the Executed event of every instance before instance handlers
			// do, so close commands with no parameter can be rewritten here.
			EventManager.RegisterClassHandler(typeof(TiledFrameTabControl),
					CommandManager.ExecutedEvent,
					new ExecutedRoutedEventHandler(TiledFrameTabControl_Executed));
		}

		public TiledFrameTabControl( TiledFrame frame )
		{
			m_frame = frame;
			// Ctrl+PageUp/PageDown pressed inside a TiledFrameTabItem raise these commands, which
			// bubble up to these bindings.
			this.CommandBindings.Add(new CommandBinding(TiledFrame.PreviousPanelInTileCommand,
					new ExecutedRoutedEventHandler(PreviousPanelInTileCommand_Executed)));

			this.CommandBindings.Add(new CommandBinding(TiledFrame.NextPanelInTileCommand,
					new ExecutedRoutedEventHandler(NextPanelInTileCommand_Executed)));

			// These only raise the tile commands; this class adds no CommandBinding for them, so
			// handling happens in an element further up the route.
			this.InputBindings.Add(new KeyBinding(TiledFrame.PreviousTileCommand,
					new KeyGesture(Key.F6, ModifierKeys.Control | ModifierKeys.Shift)));

			this.InputBindings.Add(new KeyBinding(TiledFrame.NextTileCommand,
					new KeyGesture(Key.F6, ModifierKeys.Control)));
		}

		public Sytato.Utility.ViewModels.TiledFrameLayoutTile LayoutTile
		{
			get { return m_tile; }
			set { m_tile = value; }
		}

		/// <summary>
		/// Focus is moved only when it sits on tab chrome (this control, a tab item, a menu item)
		/// or lies outside this control, so a control already focused inside the content keeps it.
		/// The item's remembered element is tried first, then the content's default control.
		/// </summary>
		public void FocusSelectedContent()
		{
			Log.Debug("FocusSelectedContent called.");

			var item = SelectedItem as TiledFrameTabItem;
			var content = item == null ? null : item.Content as TiledFramePanelContent;
			var focused = Keyboard.FocusedElement;

			if( content != null &&
					( focused is TiledFrameTabControl ||
					  focused is TiledFrameTabItem ||
					  focused is MenuItem ||
					  !IsKeyboardFocusWithin) )
			{
				if( content.IsLoaded )
				{
					if( item != null && item.RestoreFocus() )
						Log.Debug("Focus restored to last-known control.");
					else if( ElementUtility.FocusDefault(content) )
						Log.Debug("Focus set to default control.");

					// Failure is only logged; nothing is thrown and focus stays wherever the
					// attempts left it.
					if( !content.IsKeyboardFocusWithin )
						Log.Error("Unable to set focus to the content ({0}) of tab item ({1}).", content, item);
				}
				else
				{
					Log.Debug("Content will be focused when it is loaded.");
					// Until the content is loaded nothing inside it can take focus, so focus is
					// parked on the tab control itself.
					Focus();
				}
			}
			else
			{
				Log.Debug("Content ({0}) of tab item ({1}) already has focus: {2}", content, item, VisualTreeUtility.GetAncestryAsString(focused as DependencyObject));
			}
		}

		public void Reset()
		{
			m_tile = null;
		}

		#region ITiledFrameTabControl

		public Sytato.Utility.ViewModels.ITiledFrameTabItem SelectedTabItem
		{
			// The cast throws if the selected item does not implement ITiledFrameTabItem; with no
			// selection it yields null.
			get { return (Sytato.Utility.ViewModels.ITiledFrameTabItem)SelectedItem; }
		}

		bool Sytato.Utility.ViewModels.ITiledFrameTabControl.IsVisible
		{
			get { return Visibility == Visibility.Visible; }
			// Collapsed rather than Hidden, so a hidden tab control takes no layout space.
			set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		IList<Sytato.Utility.ViewModels.ITiledFrameTabItem> Sytato.Utility.ViewModels.ITiledFrameTabControl.Items
		{
			// Each read builds a new wrapper over the live Items collection, so edits through it
			// change the control directly.
			get { return new ItemsProxy(this); }
		}

		void Sytato.Utility.ViewModels.ITiledFrameTabControl.Measure(Size b)
		{
			Measure(b);
		}

		void Sytato.Utility.ViewModels.ITiledFrameTabControl.Arrange(Rect b)
		{
			Arrange(b);
		}

		int Sytato.Utility.ViewModels.ITiledFrameTabControl.SelectedIndex
		{
			get { return SelectedIndex; }
			set { SelectedIndex = value; }
		}

		#endregion

		/// <summary>
		/// Reads cast each element to ITiledFrameTabItem, so an item of another type throws when it
		/// is indexed or enumerated.
		/// </summary>
		private sealed class ItemsProxy : IList<Sytato.Utility.ViewModels.ITiledFrameTabItem>
		{
			private readonly TiledFrameTabControl m_parent;
			public ItemsProxy(TiledFrameTabControl parent) { m_parent = parent; }

			#region IList<Sytato.Utility.ViewModels.ITiledFrameTabItem> Members

			public int IndexOf(Sytato.Utility.ViewModels.ITiledFrameTabItem item) { return m_parent.Items.IndexOf(item); }
			public void Insert(int index, Sytato.Utility.ViewModels.ITiledFrameTabItem item) { m_parent.Items.Insert(index, item); }
			public void RemoveAt(int index) { m_parent.Items.RemoveAt(index); }
			public Sytato.Utility.ViewModels.ITiledFrameTabItem this[int index]
			{
				get { return (Sytato.Utility.ViewModels.ITiledFrameTabItem)m_parent.Items[index]; }
				set { m_parent.Items[index] = value; }
			}

			#endregion

			#region ICollection<Sytato.Utility.ViewModels.ITiledFrameTabItem> Members

			public void Add(Sytato.Utility.ViewModels.ITiledFrameTabItem item) { m_parent.Items.Add(item); }
			public void Clear() { m_parent.Items.Clear(); }
			public bool Contains(Sytato.Utility.ViewModels.ITiledFrameTabItem item) { return m_parent.Items.Contains(item); }
			public void CopyTo(Sytato.Utility.ViewModels.ITiledFrameTabItem[] array, int arrayIndex) { throw new NotSupportedException(); }
			public int Count { get { return m_parent.Items.Count; } }
			public bool IsReadOnly { get { return false; } }

			/// <summary>
			/// Contains is checked first so Remove can return the bool that ICollection requires.
			/// </summary>
			public bool Remove(Sytato.Utility.ViewModels.ITiledFrameTabItem item)
			{
				if( Contains(item) )
				{
					m_parent.Items.Remove(item);
					return true;
				}
				return false;
			}

			#endregion

			#region IEnumerable<Sytato.Utility.ViewModels.ITiledFrameTabItem> Members

			public IEnumerator<Sytato.Utility.ViewModels.ITiledFrameTabItem> GetEnumerator()
			{
				return m_parent.Items.Cast<Sytato.Utility.ViewModels.ITiledFrameTabItem>().GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable)m_parent.Items).GetEnumerator();
			}

			#endregion
		}

		/// <summary>
		/// Subclass hook, called after the z-index, the frame and the items have been updated.
		/// </summary>
		protected virtual void OnIsMaximizedChanged(bool bIsMaximized)
		{
		}

		/// <summary>
		/// Acts only when this control itself, not a descendant, gets focus. The event counts as
		/// handled only if focus really moved away.
		/// </summary>
		protected override void OnGotKeyboardFocus( KeyboardFocusChangedEventArgs e )
		{
			base.OnGotKeyboardFocus(e);

			if( !e.Handled && e.NewFocus == this )
			{
				FocusSelectedContent();
				e.Handled = ( Keyboard.FocusedElement != this );
			}
		}

		protected override void OnItemsChanged( System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
		{
			base.OnItemsChanged(e);

			// Propagate maximized-ness to a new item, if one was added.
			IEnumerable items;
			// Reset carries no NewItems, so all items are re-stamped; Remove and Move need
			// nothing. The foreach cast throws if an item is not a TiledFrameTabItem.
			switch( e.Action )
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
					items = e.NewItems;
					break;

				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
					items = Items;
					break;

				default:
					items = null;
					break;
			}

			if( items != null )
			{
				foreach( TiledFrameTabItem tabItem in items )
					tabItem.IsMaximized = IsMaximized;
			}
		}

		private void PreviousPanelInTileCommand_Executed( object sender, ExecutedRoutedEventArgs e )
		{
			SelectNextPanel(-1);
		}

		private void NextPanelInTileCommand_Executed( object sender, ExecutedRoutedEventArgs e )
		{
			SelectNextPanel(1);
		}

		/// <summary>
		/// A close command with no parameter is handled and executed again with the sender as both
		/// parameter and target. The second run has a parameter, so it passes through.
		/// </summary>
		private static void TiledFrameTabControl_Executed( object sender, ExecutedRoutedEventArgs e )
		{
			if( e.Command == TiledFrame.ClosePanelCommand && e.Parameter == null )
			{
				e.Handled = true;
				TiledFrame.ClosePanelCommand.Execute(sender, sender as IInputElement);
			}

			else if( e.Command == TiledFrame.CloseTileCommand && e.Parameter == null )
			{
				e.Handled = true;
				TiledFrame.CloseTileCommand.Execute(sender, sender as IInputElement);
			}
		}

		/// <summary>
		/// Walks circularly from the selection and skips hidden items. For example, with 4 items,
		/// index 0 and direction -1, it tries (0+4-1)%4=3, then 2, then 1. Adding itemCount keeps
		/// the sum non-negative, even when SelectedIndex is -1. The current item is never
		/// revisited, and with 0 or 1 items nothing happens.
		/// </summary>
		private void SelectNextPanel( int nDirection )
		{
			var currentIndex = SelectedIndex;
			var itemCount = Items.Count;

			// Find the first TabItem in the commanded direction that's visible.
			for( int ii = 1; ii < itemCount; ii++ )
			{
				var nextIndex = ( currentIndex + itemCount + nDirection * ii ) % itemCount;
				var item = Items[nextIndex] as TiledFrameTabItem;
				if( item != null && item.IsVisible )
				{
					Log.Debug("Setting focus to next panel.");
					// Focusing the item runs its OnPreviewGotKeyboardFocus, which selects it.
					item.Focus();
					return;
				}
			}
		}

		private void TiledFrameTabControl_IsMaximizedChanged( bool bOld, bool bNew )
		{
			if( bNew )
			{
				// Z-index 1 lifts the maximized control above sibling tiles in the same Panel;
				// ClearValue restores the default.
				Panel.SetZIndex(this, 1);

				if( m_frame.MaximizedTabControl != this )
					m_frame.MaximizedTabControl = this;
			}
			else
			{
				ClearValue(Panel.ZIndexProperty);

				if( m_frame.MaximizedTabControl == this )
					m_frame.MaximizedTabControl = null;
			}

			// Each item's own change handler sets this property back to the same value, which
			// raises no further change, so this does not loop.
			foreach( TiledFrameTabItem child in Items )
				child.IsMaximized = bNew;

			OnIsMaximizedChanged(bNew);
		}
	}
}
