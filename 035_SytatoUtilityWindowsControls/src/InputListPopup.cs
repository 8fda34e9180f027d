/*
 * Shows a list popup beside a text box and decides when it opens and closes. OnApplyTemplate takes
 * the popup, the list and the root element from the template, and the text box is the popup's
 * placement target. Focus, clicks and ordinary keys on the text box open the popup. Escape, focus
 * leaving the control, a window click outside the control, or a close command run under a chosen
 * ancestor close it. Up and Down keys on the text box move the list selection while typing focus
 * stays put. Nearly every open or close writes to the inner popup's IsOpen, so the template must
 * be applied before any handler fires.
 */
namespace Sytato.Utility.Windows.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Automation;
	using System.Collections;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media.Animation;
	using System.Linq;
	using NLog;
	using System.Windows.Threading;
	using Sytato.Utility;
	using Sytato.Utility.Windows;

	public class InputListPopup : Control
	{
		/// <summary>
		/// A change to IsOpen is copied to the inner popup, but only once the template has supplied
		/// it.
		/// </summary>
		public static readonly DependencyProperty IsOpenProperty =
			DependencyPropertyUtility.Register<bool, InputListPopup>("IsOpen", false,
				popup => popup.IsOpenPropertyChanged);

		public static readonly DependencyProperty PlacementTargetProperty =
			DependencyPropertyUtility.Register<UIElement, InputListPopup>("PlacementTarget", default(UIElement));

		public static readonly DependencyProperty PopupPlacementProperty =
			DependencyPropertyUtility.Register<PlacementMode, InputListPopup>("PopupPlacement", PlacementMode.Bottom);

		public static readonly DependencyProperty CustomPopupPlacementCallbackProperty =
			DependencyPropertyUtility.Register<CustomPopupPlacementCallback, InputListPopup>(
				"CustomPopupPlacementCallback", default(CustomPopupPlacementCallback));

		public static readonly DependencyProperty PopupHorizontalOffsetProperty =
			DependencyPropertyUtility.Register<double, InputListPopup>("PopupHorizontalOffset", 0.0);

		public static readonly DependencyProperty PopupVerticalOffsetProperty =
			DependencyPropertyUtility.Register<double, InputListPopup>("PopupVerticalOffset", 0.0);

		public static readonly DependencyProperty PopupAnimationProperty =
			DependencyPropertyUtility.Register<PopupAnimation, InputListPopup>("PopupAnimation", PopupAnimation.None);

		public static readonly DependencyProperty PopupAllowsTransparencyProperty =
			DependencyPropertyUtility.Register<bool, InputListPopup>("PopupAllowsTransparency", false);

		public static readonly DependencyProperty ItemsViewSourceProperty =
			DependencyPropertyUtility.Register<IEnumerable, InputListPopup>("ItemsViewSource", default(IEnumerable));

		/// <summary>
		/// Setting this ancestor re-attaches the command listener only when the control is loaded.
		/// Before loading, the Loaded handler attaches it instead.
		/// </summary>
		public static readonly DependencyProperty CloseInputListPopupAncestorProperty =
			DependencyPropertyUtility.Register<DependencyObject, InputListPopup>("CloseInputListPopupAncestor", default(DependencyObject),
				x => x.InputListPopup_CloseInputListPopupAncestorChanged);

		/// <summary>
		/// Bubbles from this control each time the inner popup reports Opened.
		/// </summary>
		public static readonly RoutedEvent OpenedEvent =
			RoutedEventUtility.RegisterRoutedEvent<RoutedEventArgs, InputListPopup>("Opened", RoutingStrategy.Bubble);

		private Window m_window;
		private UIElement m_rootElement;
		private Popup m_popup;
		private ListBox m_itemsHost;
		private TextBox m_textbox;
		/// <summary>
		/// Holds the disposable that removes the ancestor's command handler. It is null when no
		/// handler is attached.
		/// </summary>
		private IDisposable m_scopeCloseInputListPopupAncestor;
		
		public InputListPopup()
		{   
			this.Loaded += InputListPopup_Loaded;
			this.Unloaded += InputListPopup_Unloaded;
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the DropDown is displayed. 
		/// </summary>
		public bool IsOpen
		{
			get { return (bool)GetValue(IsOpenProperty); }
			set { SetValue(IsOpenProperty, value); }
		}

		/// <summary>
		/// Specifies the element that the DropDown aligns with. 
		/// </summary>
		public UIElement PlacementTarget
		{
			get { return (UIElement)GetValue(PlacementTargetProperty); }
			set { SetValue(PlacementTargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the DropDown is displayed relative to the top, bottom, left, or right side of the target element. 
		/// </summary>
		public PlacementMode PopupPlacement
		{
			get { return (PlacementMode)GetValue(PopupPlacementProperty); }
			set { SetValue(PopupPlacementProperty, value); }
		}

		public CustomPopupPlacementCallback CustomPopupPlacementCallback
		{
			get { return (CustomPopupPlacementCallback)GetValue(CustomPopupPlacementCallbackProperty); }
			set { SetValue(CustomPopupPlacementCallbackProperty, value); }
		}

		/// <summary>
		/// Gets or sets the horizontal distance between the target origin and the popup alignment point. 
		/// </summary>
		public double PopupHorizontalOffset
		{
			get { return (double)GetValue(PopupHorizontalOffsetProperty); }
			set { SetValue(PopupHorizontalOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the vertical distance between the target origin and the popup alignment point. 
		/// </summary>
		public double PopupVerticalOffset
		{
			get { return (double)GetValue(PopupVerticalOffsetProperty); }
			set { SetValue(PopupVerticalOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the popup animation behavior. 
		/// </summary>
		public PopupAnimation PopupAnimation
		{
			get { return (PopupAnimation)GetValue(PopupAnimationProperty); }
			set { SetValue(PopupAnimationProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the popup can contain transparent content. 
		/// </summary>
		public bool PopupAllowsTransparency
		{
			get { return (bool)GetValue(PopupAllowsTransparencyProperty); }
			set { SetValue(PopupAllowsTransparencyProperty, value); }
		}

		public IEnumerable ItemsViewSource
		{
			get { return (IEnumerable)GetValue(ItemsViewSourceProperty); }
			set { SetValue(ItemsViewSourceProperty, value); }
		}

		public DependencyObject CloseInputListPopupAncestor
		{
			get { return (DependencyObject)GetValue(CloseInputListPopupAncestorProperty); }
			set { SetValue(CloseInputListPopupAncestorProperty, value); }
		}

		public event RoutedEventHandler<RoutedEventArgs> Opened
		{
			add { this.AddHandler(OpenedEvent, value); }
			remove { this.RemoveHandler(OpenedEvent, value); }
		}

		/// <summary>
		/// Old handlers are removed before the parts are looked up again, so a second template
		/// application does not subscribe the text box or popup twice.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (m_textbox != null)
			{
				m_textbox.GotKeyboardFocus         -= InputBox_GotKeyboardFocus;
				m_textbox.LostKeyboardFocus        -= InputBox_LostKeyboardFocus;
				m_textbox.PreviewKeyDown           -= InputBox_PreviewKeyDown;
				m_textbox.PreviewMouseLeftButtonDown -= InputBox_PreviewMouseLeftButtonDown;
			}

			if (m_popup != null)
			{
				this.m_popup.Opened -= Popup_Opened;
			}

			m_popup     = (Popup)Template.FindName("PART_Popup",      this);
			m_itemsHost = (ListBox)Template.FindName("PART_ItemsHost", this);
			m_rootElement = (UIElement)Template.FindName("PART_RootElement", this);

			// The text box is not a named part. It is whatever the template binds as the popup's
			// placement target, and the cast requires that to be a TextBox.
			m_textbox = (TextBox)m_popup.PlacementTarget;

			// The root element must be focusable so focus can move onto it without the lost-focus
			// check closing the popup.
			m_rootElement.Focusable = true;

			if (m_popup != null)
			{
				m_popup.Opened += Popup_Opened;
			}

			if (m_textbox != null)
			{
				m_textbox.GotKeyboardFocus         += InputBox_GotKeyboardFocus;
				m_textbox.LostKeyboardFocus        += InputBox_LostKeyboardFocus;
				m_textbox.PreviewKeyDown           += InputBox_PreviewKeyDown;
				m_textbox.PreviewMouseLeftButtonDown += InputBox_PreviewMouseLeftButtonDown;
			}
		}

		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnLostKeyboardFocus(e);

			HandleLostKeyboardFocus(e);
		}

		/// <summary>
		/// Escape closes the popup only when no modifier keys are held, for example not with
		/// Shift+Escape.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Key == Key.Escape && e.KeyboardDevice.Modifiers == ModifierKeys.None)
			{
				HandleEscKey(e);
			}
		}

		/// <summary>
		/// The window is looked up at load time, when the control is in a window's tree. The
		/// ancestor handler is attached here because a change made before loading does nothing.
		/// </summary>
		private void InputListPopup_Loaded(object sender, EventArgs e)
		{
			m_window = Window.GetWindow(this);

			if (m_window != null)
			{
				m_window.MouseDown += Window_MouseDown;
			}

			ResetCloseInputListPopupAncestor();
		}

		/// <summary>
		/// Unhooking the window's MouseDown drops the window's reference to this control. The
		/// ancestor handler is detached as well.
		/// </summary>
		private void InputListPopup_Unloaded(object sender, EventArgs e)
		{
			if (m_window != null)
			{
				m_window.MouseDown -= Window_MouseDown;
			};
			m_window = null;

			DetatchCloseInputListPopupAncestor();
		}

		private void InputListPopup_CloseInputListPopupAncestorChanged(DependencyObject dOld, DependencyObject dNew)
		{
			if (IsLoaded)
			{
				ResetCloseInputListPopupAncestor();
			}
		}

		/// <summary>
		/// Detaching first keeps at most one handler on the ancestor. HandledEventsToo makes the
		/// handler run even after another element has marked the command handled.
		/// </summary>
		private void ResetCloseInputListPopupAncestor()
		{
			DetatchCloseInputListPopupAncestor();

			var d = this.CloseInputListPopupAncestor;
			if (d != null)
			{
				var handler = this.GetCloseInputListPopupAncestorHandler(d);
				ElementUtility.AddHandler(d, CommandManager.ExecutedEvent, handler, ElementEventHandlerOptions.HandledEventsToo);
				
				// The removal captures the same ancestor and handler, so disposing it undoes
				// exactly this subscription.
				m_scopeCloseInputListPopupAncestor = Scope.Create(() => ElementUtility.RemoveHandler(d, CommandManager.ExecutedEvent, handler));			
			}
		}

		private void DetatchCloseInputListPopupAncestor()
		{
			if (m_scopeCloseInputListPopupAncestor != null)
			{
				DisposableUtility.Dispose(ref m_scopeCloseInputListPopupAncestor);
			};
		}

		/// <summary>
		/// A command closes the popup when the ancestor is flagged to close on any command, when
		/// the command equals its single close command, or when it is in its close-command
		/// collection. The event is then marked handled.
		/// </summary>
		private ExecutedRoutedEventHandler GetCloseInputListPopupAncestorHandler(DependencyObject d)
		{
			return
				new ExecutedRoutedEventHandler((sender, e) =>
					{
						if (d == null) return;

						if (PopupUtility.GetClosePopupAnyCommand(d) || PopupUtility.GetClosePopupCommand(d) == e.Command || (PopupUtility.GetClosePopupCommands(d) != null && PopupUtility.GetClosePopupCommands(d).Contains(e.Command)))
						{
							m_popup.IsOpen = false;

							e.Handled = true;
						};
					});
		}

		private void Popup_Opened(object sender, EventArgs e)
		{
			this.RaiseEvent(new RoutedEventArgs(OpenedEvent));
		}

		/// <summary>
		/// Any mouse press in the window closes the popup unless the pointer is over this control.
		/// </summary>
		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (!this.IsMouseOver)
			{
				m_popup.IsOpen = false;
			}
		}

		/// <summary>
		/// The Preview event runs before the text box handles the key itself. Arrows drive the
		/// list, Escape closes, and any other key, such as a letter typed, opens the popup.
		/// </summary>
		private void InputBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down || e.Key == Key.Up)
			{
				HandleArrowKeys(e);
			}
			else if (e.Key == Key.Escape && e.KeyboardDevice.Modifiers == ModifierKeys.None)
			{
				HandleEscKey(e);
			}
			else
			{
				UpdatePopupStatus();
			}
		}

		private void InputBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			UpdatePopupStatus();
		}

		private void InputBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			UpdatePopupStatus();
		}

		private void InputBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			HandleLostKeyboardFocus(e);
		}

		/// <summary>
		/// The popup stays open when focus moves into the root element, the popup or the text box,
		/// such as onto a list item. Anywhere else closes it.
		/// </summary>
		private void HandleLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			var newFocus = e.NewFocus as DependencyObject;
			if (!VisualTreeUtility.IsDescendant(m_rootElement, newFocus) &&
				!VisualTreeUtility.IsDescendant(m_popup, newFocus) &&
				!VisualTreeUtility.IsDescendant(m_textbox, newFocus))
			{
				m_popup.IsOpen = false;
			};
		}

		private void HandleEscKey(KeyEventArgs e)
		{
			m_popup.IsOpen = false;

			e.Handled = true;
		}

		/// <summary>
		/// With 3 items and index 2, Down leaves the index at 2 and nothing scrolls. With nothing
		/// selected (index -1), Down selects 0 and Up does nothing.
		/// </summary>
		private void HandleArrowKeys(KeyEventArgs e)
		{
			if (this.IsEnabled)
			{
				int iOldSelected = m_itemsHost.SelectedIndex;

				if (e.Key == Key.Down && iOldSelected < m_itemsHost.Items.Count - 1)
				{
					m_itemsHost.SelectedIndex++;
				}
				else if (e.Key == Key.Up && iOldSelected > 0)
				{
					m_itemsHost.SelectedIndex--;
				};

				//only scroll if there is a change
				if (iOldSelected != m_itemsHost.SelectedIndex)
				{
					m_itemsHost.ScrollIntoView(m_itemsHost.SelectedItem);
				}
			}

			// The key is marked handled even when the control is disabled, so the text box never
			// receives Up or Down.
			e.Handled = true;
		}

		/// <summary>
		/// Only opens the popup and never closes it, so repeated clicks or keys leave an open popup
		/// open.
		/// </summary>
		private void UpdatePopupStatus()
		{
			if (!m_popup.IsOpen)
			{
				m_popup.IsOpen = true;
			}
		}

		/// <summary>
		/// Before the template is applied the inner popup is null and the new value is not applied.
		/// </summary>
		private void IsOpenPropertyChanged(bool bOldValue, bool bNewValue)
		{
			if (m_popup != null)
			{
				m_popup.IsOpen = bNewValue;
			}
		}

		/// <summary>
		/// Closes the inner popup of the InputListPopup that raised the command.
		/// </summary>
		private static void CloseInputListPopupCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var popup = sender as InputListPopup;

			popup.m_popup.IsOpen = false;
		}
	}
}
