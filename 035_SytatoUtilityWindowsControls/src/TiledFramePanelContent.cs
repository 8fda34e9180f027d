using System.Windows;
using System.Windows.Controls;

// using Sytato.Utility.Windows.Automation; (nothing of that namespace is used here, and no part defines it)
using System.Windows.Input;
namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Represents the contents of a panel in a TiledFrame.
	/// </summary>
	/// <remarks>
	/// This control is based on the ContentControl's base functionality, but provides additional
	/// functionality and limits the keyboard navigation to a cycle, because TiledFrames will
	/// cycle to the next/previous TiledFramePanel when reaching the start/end of it's children.
	/// </remarks>
	public class TiledFramePanelContent : ContentControl {
		public static readonly DependencyProperty ParentTabControlProperty;
		public static readonly DependencyProperty ParentTabItemProperty;

		public TiledFrameTabControl ParentTabControl {
			get { return (TiledFrameTabControl)GetValue(ParentTabControlProperty); }
			set { SetValue(ParentTabControlProperty, value); }
		}
		public TiledFrameTabItem ParentTabItem {
			get { return (TiledFrameTabItem)GetValue(ParentTabItemProperty); }
			set { SetValue(ParentTabItemProperty, value); }
		}

		static TiledFramePanelContent() {
			ParentTabControlProperty = DependencyPropertyUtility.Register<TiledFrameTabControl, TiledFramePanelContent>("ParentTabControl");
			ParentTabItemProperty = DependencyPropertyUtility.Register<TiledFrameTabItem, TiledFramePanelContent>("ParentTabItem");
			// A null FocusVisualStyle draws no focus rectangle around the host itself.
			FocusVisualStyleProperty.OverrideMetadata(typeof(TiledFramePanelContent), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
			// Arrow-key navigation wraps within this panel instead of leaving it at the first or
			// last child.
			KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(TiledFramePanelContent), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
			// The host is not a Tab stop itself, so tabbing goes straight to its children.
			KeyboardNavigation.IsTabStopProperty.OverrideMetadata(typeof(TiledFramePanelContent), new FrameworkPropertyMetadata(false));
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnGotKeyboardFocus(e);

			// This runs only when focus lands on the host itself, not when the event bubbles up
			// from a child. Focus is passed to a default child, and the event counts as handled
			// only if that succeeds.
			if (!e.Handled && e.NewFocus == this) {
				e.Handled = ElementUtility.FocusDefault(this);
			}
		}
	}
}
