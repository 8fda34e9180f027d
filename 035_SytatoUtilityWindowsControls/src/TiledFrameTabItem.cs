/*
 * A WPF tab item binds one TiledFramePanel view model into a tile. It remembers the last element
 * focused inside it and keeps its maximized flag in two-way sync with the panel and with the
 * owning TiledFrameTabControl. Focus that lands on the item itself is handed to the owner's
 * FocusSelectedContent, which calls back into RestoreFocus. Focus moving anywhere else, except to
 * a menu item, is recorded. Reset collapses the item and drops its tile, panel and panel source so
 * the instance can be reused.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.ViewModels;

namespace Sytato.Utility.Windows.Controls
{
	public class TiledFrameTabItem : TabItem, Sytato.Utility.ViewModels.ITiledFrameTabItem
	{
		private static readonly Logger Log = LogManager.GetLogger("TiledFrameTabItem");
		private Sytato.Utility.ViewModels.TiledFrameLayoutTile m_tile;
		private Sytato.Utility.ViewModels.TiledFramePanel m_panel;
		private Sytato.Utility.ViewModels.TiledFramePanelSource m_panels;
		/// <summary>
		/// Cleared when the panel changes and by ResetFocus; read by RestoreFocus.
		/// </summary>
		private DependencyObject m_dLastKnownFocus;

		/// <summary>
		/// Changes go to TiledFrameTabItem_IsMaximizedChanged, which passes the value to the panel
		/// and the owner.
		/// </summary>
		public static readonly DependencyProperty IsMaximizedProperty =
			DependencyPropertyUtility.Register<bool, TiledFrameTabItem>(
					"IsMaximized",
					false,
					d => d.TiledFrameTabItem_IsMaximizedChanged);

		public bool IsMaximized
		{
			get { return (bool)GetValue(IsMaximizedProperty); }
			set { SetValue(IsMaximizedProperty, value); }
		}

		static TiledFrameTabItem()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TiledFrameTabItem), new FrameworkPropertyMetadata(typeof(TiledFrameTabItem)));
			EventManager.RegisterClassHandler(typeof(TiledFrameTabItem),
					CommandManager.ExecutedEvent,
					new ExecutedRoutedEventHandler(TiledFrameTabItem_Executed));

			// Class input bindings apply to every instance; Key.Prior and Key.Next are PageUp and
			// PageDown.
			CommandManager.RegisterClassInputBinding(typeof(TiledFrameTabItem), new KeyBinding(TiledFrame.ClosePanelCommand, new KeyGesture(Key.F4, ModifierKeys.Control)));
			CommandManager.RegisterClassInputBinding(typeof(TiledFrameTabItem), new KeyBinding(TiledFrame.ClosePanelCommand, new KeyGesture(Key.W, ModifierKeys.Control)));
			CommandManager.RegisterClassInputBinding(typeof(TiledFrameTabItem), new KeyBinding(TiledFrame.PreviousPanelInTileCommand, new KeyGesture(Key.Prior, ModifierKeys.Control)));
			CommandManager.RegisterClassInputBinding(typeof(TiledFrameTabItem), new KeyBinding(TiledFrame.NextPanelInTileCommand, new KeyGesture(Key.Next, ModifierKeys.Control)));
		}

		public TiledFrameTabItem()
		{
		}

		public Sytato.Utility.ViewModels.TiledFramePanelSource PanelSource
		{
			get { return m_panels; }
			set
			{
				// Only one assignment is expected per use; Reset clears the field so a new source
				// can be set.
				Verify.IsNull(m_panels);
				m_panels = value;
			}
		}

		public Sytato.Utility.ViewModels.TiledFrameLayoutTile LayoutTile
		{
			get { return m_tile; }
			set { m_tile = value; }
		}

		public Guid LayoutPanelId
		{
			// Guid.Empty stands for no panel.
			get { return ( m_panel != null ) ? m_panel.PanelId : Guid.Empty; }
		}

		public Sytato.Utility.ViewModels.TiledFramePanel Panel
		{
			get { return m_panel; }
			set { SetPanel(value); }
		}

		public void Reset()
		{
			Visibility = Visibility.Collapsed;
			m_tile = null;
			SetPanel(null);
			m_panels = null;
		}

		public bool RestoreFocus()
		{
			var focusable = m_dLastKnownFocus as IInputElement;
			if( focusable != null && focusable.Focusable )
			{
				Log.Debug("Setting focus to last known focus: " + VisualTreeUtility.GetAncestryAsString(focusable as DependencyObject));
				var focused = Keyboard.FocusedElement;
				try
				{
					// Success counts if Focus() reports it or if the focused element changed
					// anyway; an ArgumentNullException is treated as failure.
					if( focusable.Focus() || focused != Keyboard.FocusedElement )
						return true;
				}
				catch( ArgumentNullException ) { }
			}

			return false;
		}

		/// <summary>
		/// Forgets the remembered element. If focus is currently inside the content, it is moved to
		/// the content's default control.
		/// </summary>
		public void ResetFocus()
		{
			m_dLastKnownFocus = null;

			var content = Content as TiledFramePanelContent;
			if( content != null && content.IsKeyboardFocusWithin )
				ElementUtility.FocusDefault(content);
		}

		public void SetContent( TiledFramePanelContent content )
		{
			// Skipped only when both old and new are null; OnContentChanging sees both before the
			// assignment.
			if( content != null || Content != null )
			{
				OnContentChanging(Content, content);
				Content = content;
			}
		}

		#region ITiledFrameTabItem

		bool Sytato.Utility.ViewModels.ITiledFrameTabItem.IsVisible
		{
			get { return Visibility == Visibility.Visible; }
			set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		Object Sytato.Utility.ViewModels.ITiledFrameTabItem.Parent
		{
			get { return Parent; }
		}

		#endregion

		/// <summary>
		/// Moves the PropertyChanged subscription so only the current panel drives IsMaximized.
		/// </summary>
		protected virtual void OnPanelChanged( Sytato.Utility.ViewModels.TiledFramePanel panelOld, Sytato.Utility.ViewModels.TiledFramePanel panelNew )
		{
			if( panelOld != null )
				panelOld.PropertyChanged -= Panel_PropertyChanged;

			if( panelNew != null )
				panelNew.PropertyChanged += Panel_PropertyChanged;
		}

		protected virtual void OnContentChanging( Object oldContent, Object newContent )
		{
		}

		protected override void OnPreviewKeyDown( KeyEventArgs e )
		{
			// Modifiers must equal Control exactly, so Ctrl+Shift+PageUp is not caught. Handling
			// in the preview phase keeps these keys from descendants.
			if( e.Key == Key.Prior && e.KeyboardDevice.Modifiers == ModifierKeys.Control )
			{
				TiledFrame.PreviousPanelInTileCommand.Execute(null, this);
				e.Handled = true;
			}
			else if( e.Key == Key.Next && e.KeyboardDevice.Modifiers == ModifierKeys.Control )
			{
				TiledFrame.NextPanelInTileCommand.Execute(null, this);
				e.Handled = true;
			}

			if(!e.Handled)
				base.OnPreviewKeyDown(e);
		}

		protected override void OnPreviewGotKeyboardFocus( KeyboardFocusChangedEventArgs e )
		{
			// Focus landing on an unselected header selects it and promotes its panel in the panel
			// source.
			if( e.NewFocus == this && !IsSelected )
			{
				IsSelected = true;
				if( m_panels != null )
					m_panels.PromotePanel(m_panel.PanelId);

				e.Handled = true;
			}

			base.OnPreviewGotKeyboardFocus(e);
		}

		protected override void OnGotKeyboardFocus( KeyboardFocusChangedEventArgs e )
		{
			var newFocus = e.NewFocus;
			var newFocusDependencyObject = newFocus as DependencyObject;
			if( newFocus == this )
			{
				// We're being focused. Grab focus for the content instead.
				TiledFrameTabControl owner = VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabControl>(this );
				// Focus on the item itself is valid only while it is selected; either way the
				// event is handled here.
				if( owner.SelectedItem == this )
				{
					Log.Debug("Keyboard focus to tab item {0}; setting focus to content.", this);
					owner.FocusSelectedContent();
				}
				else
				{
					Log.Error("Keyboard focus to tab item {0} but tab item is not selected.", this);
				}

				e.Handled = true;
			}
			else if( newFocus is MenuItem )
			{
				// Don't remember focus on menu items.
				Log.Debug("Not remembering focused MenuItem in tab item: " + VisualTreeUtility.GetAncestryAsString(newFocusDependencyObject));

				// Don't set e.Handled - children still need to get focus.
			}
			else
			{
				// Remember where the focus went
				Log.Debug("Remembering newly focused element in tab item: " + VisualTreeUtility.GetAncestryAsString(newFocusDependencyObject));
				m_dLastKnownFocus = newFocusDependencyObject;
			}

			base.OnGotKeyboardFocus(e);
		}

		private void SetPanel( Sytato.Utility.ViewModels.TiledFramePanel panel )
		{
			// Same reference is a no-op. The new panel takes the item's IsMaximized before
			// OnPanelChanged subscribes, so this write does not echo back. Remembered focus
			// belonged to the old panel's content and is dropped.
			if( panel != m_panel )
			{
				Sytato.Utility.ViewModels.TiledFramePanel oldPanel = m_panel;
				m_panel = panel;

				if( m_panel != null )
					m_panel.IsMaximized = IsMaximized;

				m_dLastKnownFocus = null;

				OnPanelChanged(oldPanel, m_panel);

				AutoActivate.SetTarget(this, m_panel);
			}
		}

		private static void TiledFrameTabItem_Executed( object sender, ExecutedRoutedEventArgs e )
		{
			// The sender here is the tab item, so the re-executed close targets this panel.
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

	#region Event Forwarding
		/// <summary>
		/// Maximizing one item sets the owner, which then sets every sibling; this item sees an
		/// unchanged value, so no loop follows.
		/// </summary>
		private void TiledFrameTabItem_IsMaximizedChanged( bool bOld, bool bNew )
		{
			if( m_panel != null )
				m_panel.IsMaximized = bNew;

			// Fix the zindex, if part of a maximized tabcontrol set.
			TiledFrameTabControl owner = VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabControl>(this );
			if( owner != null )
				owner.IsMaximized = bNew;
		}

		private void Panel_PropertyChanged( Object sender, PropertyChangedEventArgs e )
		{
			// Only the panel's IsMaximized change is copied onto the item; the resulting write
			// back to the panel repeats the same value.
			if( e.HasChanged(Sytato.Utility.ViewModels.TiledFramePanel.IsMaximizedProperty) )
				IsMaximized = ((Sytato.Utility.ViewModels.TiledFramePanel)sender).IsMaximized;
		}
	#endregion
	}
}
