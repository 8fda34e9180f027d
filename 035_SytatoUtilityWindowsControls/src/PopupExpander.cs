using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

// using Sytato.Utility.Windows.Automation; (nothing of that namespace is used here, and no part defines it)

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Expander button that has the content in a popup
	/// </summary>
	public class PopupExpander : Expander{
		public static readonly DependencyProperty ToggleButtonStyleProperty;
		public static readonly DependencyProperty PopupContentStyleProperty;
		public static readonly DependencyProperty PopupPlacementProperty;
		public static readonly DependencyProperty CustomPopupPlacementCallbackProperty;
		public static readonly DependencyProperty PopupHorizontalOffsetProperty;
		public static readonly DependencyProperty PopupVerticalOffsetProperty;
		public static readonly DependencyProperty PopupAnimationProperty;
		public static readonly DependencyProperty PopupAllowsTransparencyProperty;
		public static readonly DependencyProperty CloseOnClickOutsidePopupProperty;

		public PopupExpander() {
		}

		/// <summary>
		/// Style for the toggle button
		/// </summary>
		public Style ToggleButtonStyle {
			get { return (Style)GetValue(ToggleButtonStyleProperty); }
			set { SetValue(ToggleButtonStyleProperty, value); }
		}
		/// <summary>
		/// Style for the popup content
		/// </summary>
		public Style PopupContentStyle {
			get { return (Style)GetValue(PopupContentStyleProperty); }
			set { SetValue(PopupContentStyleProperty, value); }
		}
		public PlacementMode PopupPlacement {
			get { return (PlacementMode)GetValue(PopupPlacementProperty); }
			set { SetValue(PopupPlacementProperty, value); }
		}
		public CustomPopupPlacementCallback CustomPopupPlacementCallback {
			get { return (CustomPopupPlacementCallback)GetValue(CustomPopupPlacementCallbackProperty); }
			set { SetValue(CustomPopupPlacementCallbackProperty, value); }
		}
		public double PopupHorizontalOffset {
			get { return (double)GetValue(PopupHorizontalOffsetProperty); }
			set { SetValue(PopupHorizontalOffsetProperty, value); }
		}
		public double PopupVerticalOffset {
			get { return (double)GetValue(PopupVerticalOffsetProperty); }
			set { SetValue(PopupVerticalOffsetProperty, value); }
		}
		public PopupAnimation PopupAnimation {
			get { return (PopupAnimation)GetValue(PopupAnimationProperty); }
			set { SetValue(PopupAnimationProperty, value); }
		}
		public bool PopupAllowsTransparency {
			get { return (bool)GetValue(PopupAllowsTransparencyProperty); }
			set { SetValue(PopupAllowsTransparencyProperty, value); }
		}
		/// <summary>
		/// Closes the popup content when they user clicks outside of the expanded content
		/// </summary>
		public bool CloseOnClickOutsidePopup {
			get { return (bool)GetValue(CloseOnClickOutsidePopupProperty); }
			set { SetValue(CloseOnClickOutsidePopupProperty, value); }
		}

		/// <summary>
		/// Returns class specific System.Windows.Automation.Peers.AutomationPeer subclass to
		/// expose UIElement information to UI Automation clients and Microsoft Active Accessibility (MSAA) clients via
		/// a UI Automation proxy.
		/// </summary>
		/// <returns>
		/// The class-specific subclass that is associated with the UIElement.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			// No automation peer is created, so this control exposes no peer of its own to UI
			// Automation clients.
			return null;
		}

		static PopupExpander() {
			ToggleButtonStyleProperty = DependencyPropertyUtility.Register<Style, PopupExpander>("ToggleButtonStyle");
			PopupContentStyleProperty = DependencyPropertyUtility.Register<Style, PopupExpander>("PopupContentStyle");
			// AddOwner reuses PopupDecorator's property identifiers and metadata, so defaults come
			// from PopupDecorator. Templates can bind these values straight through to a
			// PopupDecorator.
			PopupPlacementProperty = PopupDecorator.PopupPlacementProperty.AddOwner(typeof(PopupExpander));
			CustomPopupPlacementCallbackProperty = PopupDecorator.CustomPopupPlacementCallbackProperty.AddOwner(typeof(PopupExpander));
			PopupHorizontalOffsetProperty = PopupDecorator.PopupHorizontalOffsetProperty.AddOwner(typeof(PopupExpander));
			PopupVerticalOffsetProperty = PopupDecorator.PopupVerticalOffsetProperty.AddOwner(typeof(PopupExpander));
			PopupAnimationProperty = PopupDecorator.PopupAnimationProperty.AddOwner(typeof(PopupExpander));
			PopupAllowsTransparencyProperty = PopupDecorator.PopupAllowsTransparencyProperty.AddOwner(typeof(PopupExpander));
			CloseOnClickOutsidePopupProperty = PopupDecorator.CloseOnClickOutsidePopupProperty.AddOwner(typeof(PopupExpander));

			// This selects the PopupExpander theme style instead of the Expander one.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupExpander),
				new FrameworkPropertyMetadata(
				typeof(PopupExpander)));
			// Content is centred on both axes by default, instead of the Left and Top defaults
			// inherited from Control.
			Control.HorizontalContentAlignmentProperty.OverrideMetadata(
				typeof(PopupExpander),
				new FrameworkPropertyMetadata(HorizontalAlignment.Center, null));
			Control.VerticalContentAlignmentProperty.OverrideMetadata(
				typeof(PopupExpander),
				new FrameworkPropertyMetadata(VerticalAlignment.Center, null));
		}
	}
}
