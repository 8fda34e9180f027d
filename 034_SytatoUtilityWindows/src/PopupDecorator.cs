using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// A Decorator that also owns a Popup placed against it: PopupChild is shown in the popup while IsPopupOpen is
	/// true, with the popup settings below.
	/// </summary>
	public class PopupDecorator : Decorator
	{
		/// <summary>
		/// Binds two-way by default, so a binding on IsPopupOpen also learns when the popup closes
		/// itself.
		/// </summary>
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		/// <summary>
		/// The child is copied straight onto the popup whenever it changes; the popup already
		/// starts with no child, which matches the null default.
		/// </summary>
		public static readonly DependencyProperty PopupChildProperty = DependencyProperty.Register("PopupChild", typeof(UIElement), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(null, (d, e) => ((PopupDecorator) d).m_popup.Child = (UIElement) e.NewValue));
		public static readonly DependencyProperty PopupPlacementProperty = DependencyProperty.Register("PopupPlacement", typeof(PlacementMode), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(PlacementMode.Bottom));
		public static readonly DependencyProperty CustomPopupPlacementCallbackProperty = DependencyProperty.Register("CustomPopupPlacementCallback", typeof(CustomPopupPlacementCallback), typeof(PopupDecorator));
		public static readonly DependencyProperty PopupHorizontalOffsetProperty = DependencyProperty.Register("PopupHorizontalOffset", typeof(double), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(0.0));
		public static readonly DependencyProperty PopupVerticalOffsetProperty = DependencyProperty.Register("PopupVerticalOffset", typeof(double), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(0.0));
		public static readonly DependencyProperty PopupAnimationProperty = DependencyProperty.Register("PopupAnimation", typeof(PopupAnimation), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(PopupAnimation.None));
		public static readonly DependencyProperty PopupAllowsTransparencyProperty = DependencyProperty.Register("PopupAllowsTransparency", typeof(bool), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(false));
		public static readonly DependencyProperty CloseOnClickOutsidePopupProperty = DependencyProperty.Register("CloseOnClickOutsidePopup", typeof(bool), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(true));
		public static readonly DependencyProperty AutoFocusPopupProperty = DependencyProperty.Register("AutoFocusPopup", typeof(bool), typeof(PopupDecorator),
			new FrameworkPropertyMetadata(true));

		public PopupDecorator()
		{
			// Making this decorator the placement target means PopupPlacement and the offsets are
			// measured from the decorator.
			m_popup = new Popup { PlacementTarget = this };
			// TwoWay is what carries a popup-side close, such as a click outside, back into
			// IsPopupOpen.
			Bind(Popup.IsOpenProperty, IsPopupOpenProperty, BindingMode.TwoWay);
			Bind(Popup.PlacementProperty, PopupPlacementProperty, BindingMode.OneWay);
			Bind(Popup.CustomPopupPlacementCallbackProperty, CustomPopupPlacementCallbackProperty, BindingMode.OneWay);
			Bind(Popup.HorizontalOffsetProperty, PopupHorizontalOffsetProperty, BindingMode.OneWay);
			Bind(Popup.VerticalOffsetProperty, PopupVerticalOffsetProperty, BindingMode.OneWay);
			Bind(Popup.PopupAnimationProperty, PopupAnimationProperty, BindingMode.OneWay);
			Bind(Popup.AllowsTransparencyProperty, PopupAllowsTransparencyProperty, BindingMode.OneWay);
			// A popup that does not stay open closes when the user clicks outside it.
			m_popup.SetBinding(Popup.StaysOpenProperty, new Binding { Source = this, Path = new PropertyPath(CloseOnClickOutsidePopupProperty), Converter = s_not });
			// As a logical child, the popup and its content inherit properties and resources from
			// here. LogicalChildren must list it as well.
			AddLogicalChild(m_popup);
			m_popup.Opened += Popup_Opened;
			// A command for opening or closing the popup that reaches this element, for example
			// from the Child or from the popup content, sets IsPopupOpen.
			CommandBindings.Add(new CommandBinding(PopupUtility.OpenPopupCommand, (s, e) => IsPopupOpen = true));
			CommandBindings.Add(new CommandBinding(PopupUtility.ClosePopupCommand, (s, e) => IsPopupOpen = false));
		}

		public bool IsPopupOpen
		{
			get { return (bool) GetValue(IsPopupOpenProperty); }
			set { SetValue(IsPopupOpenProperty, value); }
		}

		public UIElement PopupChild
		{
			get { return (UIElement) GetValue(PopupChildProperty); }
			set { SetValue(PopupChildProperty, value); }
		}

		public PlacementMode PopupPlacement
		{
			get { return (PlacementMode) GetValue(PopupPlacementProperty); }
			set { SetValue(PopupPlacementProperty, value); }
		}

		public CustomPopupPlacementCallback CustomPopupPlacementCallback
		{
			get { return (CustomPopupPlacementCallback) GetValue(CustomPopupPlacementCallbackProperty); }
			set { SetValue(CustomPopupPlacementCallbackProperty, value); }
		}

		public double PopupHorizontalOffset
		{
			get { return (double) GetValue(PopupHorizontalOffsetProperty); }
			set { SetValue(PopupHorizontalOffsetProperty, value); }
		}

		public double PopupVerticalOffset
		{
			get { return (double) GetValue(PopupVerticalOffsetProperty); }
			set { SetValue(PopupVerticalOffsetProperty, value); }
		}

		public PopupAnimation PopupAnimation
		{
			get { return (PopupAnimation) GetValue(PopupAnimationProperty); }
			set { SetValue(PopupAnimationProperty, value); }
		}

		public bool PopupAllowsTransparency
		{
			get { return (bool) GetValue(PopupAllowsTransparencyProperty); }
			set { SetValue(PopupAllowsTransparencyProperty, value); }
		}

		public bool CloseOnClickOutsidePopup
		{
			get { return (bool) GetValue(CloseOnClickOutsidePopupProperty); }
			set { SetValue(CloseOnClickOutsidePopupProperty, value); }
		}

		/// <summary>
		/// Whether keyboard focus moves into the PopupChild when the popup opens; a popup that only shows tools for the
		/// Child (such as a toolbar over an editor) turns this off so that focus stays in the Child.
		/// </summary>
		public bool AutoFocusPopup
		{
			get { return (bool) GetValue(AutoFocusPopupProperty); }
			set { SetValue(AutoFocusPopupProperty, value); }
		}

		protected override IEnumerator LogicalChildren
		{
			// This must agree with AddLogicalChild: the popup is always listed, and Child is
			// listed only when it is set.
			get { return (Child == null ? new object[] { m_popup } : new object[] { Child, m_popup }).GetEnumerator(); }
		}

		/// <summary>
		/// Focus returns false for an element that cannot take focus; MoveFocus with First then
		/// goes to its first focusable descendant.
		/// </summary>
		private void Popup_Opened(object sender, System.EventArgs e)
		{
			// The PopupChild itself if it takes focus, else the first element inside it that does.
			if (AutoFocusPopup && PopupChild != null && !PopupChild.Focus())
				PopupChild.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
		}

		private void Bind(DependencyProperty popupProperty, DependencyProperty property, BindingMode mode)
		{
			m_popup.SetBinding(popupProperty, new Binding { Source = this, Path = new PropertyPath(property), Mode = mode });
		}

		/// <summary>
		/// The converter expects a bool. Both directions invert the value, so the StaysOpen binding
		/// can also flow back.
		/// </summary>
		private sealed class NotConverter : IValueConverter
		{
			public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) { return !(bool) value; }
			public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) { return !(bool) value; }
		}

		/// <summary>
		/// The converter holds no state, so one instance serves every decorator.
		/// </summary>
		static readonly IValueConverter s_not = new NotConverter();
		readonly Popup m_popup;
	}
}
