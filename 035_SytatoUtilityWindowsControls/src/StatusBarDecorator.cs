using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// A control that floats over its content to provide a means by which controls nested inside the status bar will easily be
	/// able to show status text regarding that control.
	/// </summary>
	public class StatusBarDecorator
		: Decorator
	{
		#region . fields .
		//--------------------------

		/// <summary>
		/// Identifies the <see cref="StatusBarDecorator.ToolTipStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ToolTipStyleProperty;

		/// <summary>
		/// Identifies the StatusText attached dependency property.
		/// </summary>
		public static readonly DependencyProperty StatusTextProperty;

		/// <summary>
		/// Identifies the <see cref="StatusBarDecorator.UpdateStatusTextEvent"/> routed event.
		/// </summary>
		public static readonly RoutedEvent UpdateStatusTextEvent;

		/// <summary>
		/// Identifies the <see cref="StatusBarDecorator.PreviewUpdateStatusTextEvent"/> routed event.
		/// </summary>
		public static readonly RoutedEvent PreviewUpdateStatusTextEvent;

		/// <summary>
		/// Disposing this removes the handler watching the element whose text is shown. It is
		/// disposed before every update and on unload, so at most one element is watched at a time.
		/// </summary>
		private Scope m_scopeWatching;

		/// <summary>
		/// Created on the first non-empty text only.
		/// </summary>
		private ToolTip m_tooltip;

		//--------------------------
		#endregion

		#region .ctor .
		
		/// <summary>
		/// Initializes the <see cref="StatusBarDecorator"/> type.
		/// </summary>
		static StatusBarDecorator
			()
		{
			ToolTipStyleProperty = DependencyPropertyUtility.Register<Style, StatusBarDecorator>("ToolTipStyle", null);
			// The change callback attaches the focus and mouse-enter handlers to any element given
			// non-empty text.
			StatusTextProperty = DependencyPropertyUtility.RegisterAttached<string, DependencyObject>(typeof(StatusBarDecorator), "StatusText", string.Empty, StatusBarDecorator_StatusTextChanged);

			// The bubbling event travels up from the element to the enclosing decorator, whose
			// class handler below shows the text.
			UpdateStatusTextEvent = EventManager.RegisterRoutedEvent("UpdateStatusText", RoutingStrategy.Bubble, typeof(EventHandler<UpdateStatusTextEventArgs>), typeof(StatusBarDecorator));
			PreviewUpdateStatusTextEvent = EventManager.RegisterRoutedEvent("PreviewUpdateStatusText", RoutingStrategy.Tunnel, typeof(EventHandler<UpdateStatusTextEventArgs>), typeof(StatusBarDecorator));

			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(StatusBarDecorator), new FrameworkPropertyMetadata(typeof(StatusBarDecorator)));

			ElementUtility.RegisterClassHandler<StatusBarDecorator, UpdateStatusTextEventArgs>(UpdateStatusTextEvent,
				(s, e) => s.UpdateStatusText(e.StatusText, e.Reason, e.Source as DependencyObject));
		}

		/// <summary>
		/// Initializes a new instance of <see cref="StatusBarDecorator"/>.
		/// </summary>
		public StatusBarDecorator
			()
		{
			// Unloading closes the tooltip and stops watching the last element.
			this.Unloaded += StatusBarDecorator_Unloaded;
		}

		//--------------------------
		#endregion

		#region . properties .
		//--------------------------

		/// <summary>
		/// Gets or sets the style of the tool tip that will be shown.
		/// </summary>
		public Style ToolTipStyle
		{
			get { return (Style)GetValue(ToolTipStyleProperty); }
			set { SetValue(ToolTipStyleProperty, value); }
		}

		/// <summary>
		/// Gets the value for the <see cref="StatusTextProperty"/> on the specified <see cref="DependencyObject"/>.
		/// </summary>
		/// <param name="d">The element from which the <see cref="StatusTextProperty"/> value is read.</param>
		/// <returns>The value of the <see cref="StatusTextProperty"/> attached property of the specified object.</returns>
		public static string GetStatusText(DependencyObject d)
		{
			return (string)d.GetValue(StatusTextProperty);
		}

		/// <summary>
		/// Sets the value of the <see cref="StatusTextProperty"/> property on the specified
		/// <see cref="DependencyObject"/>.
		/// </summary>
		/// <param name="d">The element for which to set the <see cref="StatusTextProperty"/> value.</param>
		/// <param name="value">The string to set as the status text for the current element.</param>
		public static void SetStatusText(DependencyObject d, string value)
		{
			d.SetValue(StatusTextProperty, value);
		}

		/// <summary>
		/// Registers a handler for an <see cref="UpdateStatusTextEvent"/> event on a specific element.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="handler">The handler to attach.</param>
		public static void AddUpdateStatusTextHandler(DependencyObject element, EventHandler<UpdateStatusTextEventArgs> handler)
		{
			((IInputElement)element).AddHandler(UpdateStatusTextEvent, handler);
		}

		/// <summary>
		/// Removes a handler from an element.
		/// </summary>
		/// <param name="element">The element to which the handler is attached.</param>
		/// <param name="handler">The handler to remove.</param>
		public static void RemoveUpdateStatusTextHandler(DependencyObject element, EventHandler<UpdateStatusTextEventArgs> handler)
		{
			((IInputElement)element).RemoveHandler(UpdateStatusTextEvent, handler);
		}

		/// <summary>
		/// Registers a handler for an <see cref="PreviewUpdateStatusTextEvent"/> event on a specific element.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="handler">The handler to attach.</param>
		public static void AddPreviewUpdateStatusTextHandler(DependencyObject element, EventHandler<UpdateStatusTextEventArgs> handler)
		{
			((IInputElement)element).AddHandler(PreviewUpdateStatusTextEvent, handler);
		}

		/// <summary>
		/// Removes a handler from an element.
		/// </summary>
		/// <param name="element">The element to which the handler is attached.</param>
		/// <param name="handler">The handler to remove.</param>
		public static void RemovePreviewUpdateStatusTextHandler(DependencyObject element, EventHandler<UpdateStatusTextEventArgs> handler)
		{
			((IInputElement)element).RemoveHandler(PreviewUpdateStatusTextEvent, handler);
		}

		//--------------------------
		#endregion

		#region . methods public .
		//--------------------------

		/// <summary>
		/// Shows a tool tip with the specified content at the bottom of the window.
		/// </summary>
		/// <param name="strStatusText">The status text to display in the status bar.</param>
		public void SetStatusText(string strStatusText)
		{
			// Null or empty text only closes an existing tooltip; it never creates one.
			if (string.IsNullOrEmpty(strStatusText))
			{
				if (m_tooltip != null)
					m_tooltip.IsOpen = false;
				return;
			}

			if (m_tooltip == null)
				CreateToolTip();

			m_tooltip.Content = strStatusText;

			m_tooltip.IsOpen = true;
			// This runs after opening because it reads the tooltip's rendered size.
			AvoidMouseCursor();
		}

		//--------------------------
		#endregion

		#region . methods internal .
		//--------------------------

		/// <summary>
		/// Shows the status text and watches the source element to hide it again.
		/// </summary>
		/// <param name="strStatusText">The status text to display.</param>
		/// <param name="reason">The reason the status text is being updated.</param>
		/// <param name="dSource">The element the status text belongs to.</param>
		public void UpdateStatusText(string strStatusText, UpdateStatusTextReason reason, DependencyObject dSource)
		{
			// The old watcher is removed first, so a focus loss or mouse leave on the previous
			// element cannot clear the text about to be shown.
			Sytato.Utility.DisposableUtility.Dispose(ref m_scopeWatching);

			switch (reason)
			{
				case UpdateStatusTextReason.None:
					SetStatusText(strStatusText);
					break;
				case UpdateStatusTextReason.KeyboardFocus:
					var inputElement = dSource as IInputElement;
					// Text is shown only if the element still has focus when the event is handled.
					if (inputElement != null && inputElement.IsKeyboardFocusWithin)
					{
						SetStatusText(strStatusText);
						DependencyPropertyChangedEventHandler eventHandler = (s, e) =>
						{
							// Only losing focus clears the text. The handler stays attached until
							// the next update or unload.
							if ((bool)e.NewValue == false)
								SetStatusText(string.Empty);
						};
						ElementUtility.AddIsKeyboardFocusWithinChangedHandler(dSource, eventHandler);
						m_scopeWatching = Scope.Create(() => ElementUtility.RemoveIsKeyboardFocusWithinChangedHandler(dSource, eventHandler));
					}
					break;
				case UpdateStatusTextReason.CursorOver:
					var mouseOverElement = dSource as IInputElement;
					// Text is shown only while the mouse is still over the element; leaving it
					// clears the text.
					if (mouseOverElement != null && mouseOverElement.IsMouseOver)
					{
						SetStatusText(strStatusText);
						MouseEventHandler mouseHandler = (s, e) => SetStatusText(string.Empty);
						ElementUtility.AddHandler(dSource, Mouse.MouseLeaveEvent, mouseHandler);
						m_scopeWatching = Scope.Create(() => ElementUtility.RemoveHandler(dSource, Mouse.MouseLeaveEvent, mouseHandler));
					}
					break;
				default:
					// Only the three known reasons are accepted.
					throw new ArgumentOutOfRangeException("reason");
			}
		}

		/// <summary>
		/// Moves the open tool tip out of the way of the mouse cursor.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			// Repositioning happens only while the tooltip is open.
			if (m_tooltip != null && m_tooltip.IsOpen)
				AvoidMouseCursor();

			base.OnPreviewMouseMove(e);
		}

		//--------------------------
		#endregion

		#region . methods private .
		//--------------------------

		private void AvoidMouseCursor()
		{
			Point ptMouse = Mouse.GetPosition(this);
			Size size = this.RenderSize;
			Size sizeTip = m_tooltip.RenderSize;

			// the following buffer it to prevent the mouse from being directly over the tooltip.  It gives extra room to the
			// top so that the tooltip won't get knocked down to this popup's window.
			// 16px is the size of a regular cursor.
			Rect rect = new Rect(0, size.Height - sizeTip.Height - 16, sizeTip.Width, sizeTip.Height + 16);
			// For example, with a height of 300 and a tooltip height of 20, the rectangle spans
			// 264 to 300. A mouse at y 280 over the tooltip's width shifts it by 16; anywhere else
			// the offset is 0.
			m_tooltip.VerticalOffset = rect.Contains(ptMouse) ? ptMouse.Y - rect.Y : 0;
		}

		//--------------------------
		#endregion

		#region . event handlers .
		//--------------------------


		private void StatusBarDecorator_Unloaded(object sender, RoutedEventArgs e)
		{
			DisposableUtility.Dispose(ref m_scopeWatching);
			SetStatusText(string.Empty);
		}

		#endregion

		#region . event handlers static.
		//--------------------------

		private static void StatusBarDecorator_StatusTextChanged(DependencyObject d, string strOld, string strNew)
		{
			// Handlers are removed for old text and added for new text. Changing one non-empty
			// text to another therefore keeps exactly one subscription, and empty text leaves
			// none. The handlers are static, so the delegates passed for removal match the ones
			// added.
			if (!string.IsNullOrEmpty(strOld))
			{
				ElementUtility.RemoveIsKeyboardFocusWithinChangedHandler(d, StatusBarDecoratorElement_IsKeyboardFocusWithinChanged);
				ElementUtility.RemoveHandler(d, Mouse.MouseEnterEvent, (MouseEventHandler)StatusBarDecoratorElement_MouseEnter);
			}

			if (!string.IsNullOrEmpty(strNew))
			{
				ElementUtility.AddIsKeyboardFocusWithinChangedHandler(d, StatusBarDecoratorElement_IsKeyboardFocusWithinChanged);
				ElementUtility.AddHandler(d, Mouse.MouseEnterEvent, (MouseEventHandler)StatusBarDecoratorElement_MouseEnter);
			}
		}

		private static void StatusBarDecoratorElement_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only gaining focus raises the event; losing focus is handled by the watcher set up
			// in UpdateStatusText.
			if ((bool)e.NewValue)
			{
				var dependencyObject = sender as DependencyObject;
				var inputElement = sender as IInputElement;
				if (dependencyObject != null && inputElement != null)
					inputElement.RaiseEvent(new UpdateStatusTextEventArgs { StatusText = GetStatusText(dependencyObject), Reason = UpdateStatusTextReason.KeyboardFocus });
			}
		}
		private static void StatusBarDecoratorElement_MouseEnter(object sender, MouseEventArgs e)
		{
			var dependencyObject = sender as DependencyObject;
			var inputElement = sender as IInputElement;
			if (dependencyObject != null && inputElement != null)
				inputElement.RaiseEvent(new UpdateStatusTextEventArgs { StatusText = GetStatusText(dependencyObject), Reason = UpdateStatusTextReason.CursorOver });
		}

		private void CreateToolTip()
		{
			// StaysOpen keeps the tooltip open when the user clicks elsewhere. The placement puts
			// the tooltip at the decorator's bottom-left: a target height of 300 and a tooltip
			// height of 20 gives y 280.
			m_tooltip = new ToolTip()
			{
				StaysOpen = true,
				HasDropShadow = false,
				Placement = PlacementMode.Custom,
				PlacementTarget = this,
				CustomPopupPlacementCallback = (sizePopup, sizeTarget, ptOffset) => new CustomPopupPlacement[] {
					new CustomPopupPlacement(new Point(0, sizeTarget.Height - sizePopup.Height), PopupPrimaryAxis.Horizontal) }
			};

			// The style is bound rather than copied, so later changes to ToolTipStyle reach the
			// existing tooltip.
			m_tooltip.SetBinding(System.Windows.Controls.ToolTip.StyleProperty, new System.Windows.Data.Binding() { Path = new PropertyPath(StatusBarDecorator.ToolTipStyleProperty), Source = this });
		}

		//--------------------------
		#endregion
	}
}
