/*
 * An Expander whose content is shown in a Popup that closes itself when keyboard focus leaves it.
 * When the popup opens, focus is pushed inside it. Escape, a click on the toggle button or the
 * close-popup command move focus back out, and the lost-focus handler then closes the popup.
 * During a drag, losing focus only collapses the popup's child, and the drag's finish decides
 * whether to close. The template parts PART_Popup and PART_ToggleButton are looked up in
 * OnApplyTemplate, and most handlers depend on them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Sytato.Utility.Windows.Controls
{
	public class PopupExpander : Expander
	{
		static PopupExpander()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupExpander), new FrameworkPropertyMetadata(typeof(PopupExpander)));
			// Content is centered both ways unless a style or local value overrides it.
			VerticalContentAlignmentProperty.OverrideMetadata(typeof(PopupExpander), new FrameworkPropertyMetadata(VerticalAlignment.Center));
			HorizontalContentAlignmentProperty.OverrideMetadata(typeof(PopupExpander), new FrameworkPropertyMetadata(HorizontalAlignment.Center));

			// The final true registers the handler even for DragStart events another handler
			// already marked handled, so such drags are still tracked.
			EventManager.RegisterClassHandler(typeof(PopupExpander), DragDropSource.DragStartEvent, new DragStartEventHandler(PopupExpander_DragStart), true);
		}

		public PopupExpander()
		{
			// Each instance handles PopupUtility.ClosePopupCommand when it is raised on this
			// expander or routes up to it.
			CommandBindings.Add(new CommandBinding(PopupUtility.ClosePopupCommand, PopupExpander_ClosePopupExecuted, PopupExpander_ClosePopupCanExecute));
		}

		/// <summary>
		/// Gets or sets the style of the toggle button
		/// </summary>
		public Style ToggleButtonStyle
		{
			get { return (Style)GetValue(ToggleButtonStyleProperty); }
			set { SetValue(ToggleButtonStyleProperty, value); }
		}

		public Style PopupContentStyle
		{
			get { return (Style)GetValue(PopupContentStyleProperty); }
			set { SetValue(PopupContentStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the placement of the popup relative to the PlacementTarget.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Controls.Primitives.PlacementMode"/> enumeration values that specifies the placement of the popup window relative to the target element.
		/// </returns>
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
		/// Returns or sets horizontal distance between the target origin and the popup alignment point.
		/// </summary>
		public double PopupHorizontalOffset
		{
			get { return (double)GetValue(PopupHorizontalOffsetProperty); }
			set { SetValue(PopupHorizontalOffsetProperty, value); }
		}

		/// <summary>
		/// Returns or sets vertical distance between the target origin and the popup alignment point.
		/// </summary>
		public double PopupVerticalOffset
		{
			get { return (double)GetValue(PopupVerticalOffsetProperty); }
			set { SetValue(PopupVerticalOffsetProperty, value); }
		}

		/// <summary>
		/// Returns or sets the animation used when the popup opens.
		/// </summary>
		public PopupAnimation PopupAnimation
		{
			get { return (PopupAnimation)GetValue(PopupAnimationProperty); }
			set { SetValue(PopupAnimationProperty, value); }
		}

		/// <summary>
		/// Returns or sets a value that indicates whether the popup is allowing transparency.
		/// </summary>
		public bool PopupAllowsTransparency
		{
			get { return (bool)GetValue(PopupAllowsTransparencyProperty); }
			set { SetValue(PopupAllowsTransparencyProperty, value); }
		}

		/// <summary>
		/// When overridden in a derived class, is called when a System.Windows.Controls.ControlTemplate is applied
		/// to a class that derives from this one.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Handlers come off the old popup before the lookup, so applying a template again
			// doesn't leave them wired to a discarded popup or add them twice.
			if(m_popup != null)
			{
				m_popup.Opened -= Popup_Opened;
				m_popup.LostKeyboardFocus -= Popup_LostKeyboardFocus;
				m_popup.KeyDown -= Popup_KeyDown;
			}

			ControlTemplate ct = Template;

			m_popup = ct.FindName("PART_Popup", this) as Popup;
			// Either part may be missing, leaving its field null; the mouse handler and
			// KillPopupFocus check for that.
			m_button = ct.FindName("PART_ToggleButton", this) as ToggleButton;

			if(m_popup != null)
			{
				m_popup.Opened += Popup_Opened;
				m_popup.LostKeyboardFocus += Popup_LostKeyboardFocus;
				m_popup.KeyDown += Popup_KeyDown;
			}
		}

		/// <summary>
		/// Provides class handling for the System.Windows.UIElement.PreviewMouseLeftButtonDown
		/// routed event that occurs when the left mouse button is pressed.
		/// </summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// This applies only when the popup is open and the press lands on the toggle button.
			// Moving focus out closes the popup through Popup_LostKeyboardFocus. Marking the press
			// handled keeps the toggle button from also acting on the same click.
			if(m_popup != null && m_button != null && m_popup.IsOpen && m_button.InputHitTest(e.GetPosition(m_button)) != null)
			{
				Log.Trace("OnPreviewMouseLeftButtonDown on toggle button; calling KillPopupFocus.");
				KillPopupFocus();
				e.Handled = true;
			}
		}

		void Popup_KeyDown(object sender, KeyEventArgs e)
		{
			// Only a bare Escape counts; with Shift, Ctrl or Alt held the key is ignored. Closing
			// happens indirectly, when the focus move makes the popup lose keyboard focus.
			if(e.Key == Key.Escape && e.KeyboardDevice.Modifiers == ModifierKeys.None)
			{
				Log.Trace("Esc key pressed; calling KillPopupFocus.");
				KillPopupFocus();
			}
		}



		void Popup_Opened(object sender, System.EventArgs e)
		{
			Popup popup = (Popup)sender;

			FrameworkElement feChild = popup.Child as FrameworkElement;

			// Keyboard focus must end up inside the popup, because closing relies on it later
			// losing that focus. Three tries, in order: the default-focus helper, the first
			// focusable descendant, then the child itself made focusable.
			if(feChild != null)
			{
				Log.Trace("Popup_Opened setting focus to default focus.");
				if(!ElementUtility.FocusDefault(feChild))
				{
					Log.Trace("Popup_Opened setting focus to first focusable item.");
					if(!feChild.MoveFocus(new TraversalRequest(FocusNavigationDirection.First)))
					{
						Log.Trace("Popup_Opened couldn't find focusable item; setting focus to popup child.");
						feChild.Focusable = true;
						feChild.Focus();
					}
				}
			}
		}

		void Popup_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			Popup popup = (Popup)sender;
			DependencyObject doNewFocus = e.NewFocus as DependencyObject;

			// LostKeyboardFocus also reaches here when focus moves between elements inside the
			// popup, so only a new focus outside the popup's child counts. doNewFocus is null when
			// the new focus is no DependencyObject.
			if(!VisualTreeUtility.IsDescendant(popup.Child, doNewFocus))
			{
				if(m_bDragging)
				{
					Log.Trace("Popup_LostKeyboardFocus hiding popup (dragging); lost focus to " + VisualTreeUtility.GetAncestryAsString(doNewFocus));

					// Mid-drag the popup is kept open and only its child is hidden.
					// PopupExpander_DragFinished later restores the child and decides whether to
					// close.
					popup.Child.Visibility = Visibility.Collapsed;
				}
				else
				{
					Log.Trace("Popup_LostKeyboardFocus closing popup; lost focus to " + VisualTreeUtility.GetAncestryAsString(doNewFocus));

					popup.IsOpen = false;
				}
			}
		}


		static void PopupExpander_ClosePopupExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			PopupExpander pe = sender as PopupExpander;

			if(pe != null)
			{
				Log.Debug("PopupExpander_ClosePopupExecuted closing popup and calling KillPopupFocus soon.");

				// The popup closes at once, but moving focus back out is queued at Background
				// priority, so it runs after pending higher-priority dispatcher work.
				pe.m_popup.IsOpen = false;

				DispatcherUtility.BeginInvoke(pe.Dispatcher, DispatcherPriority.Background, new Action(pe.KillPopupFocus));
			}
		}

		static void PopupExpander_ClosePopupCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			PopupExpander pe = sender as PopupExpander;

			if(pe != null)
			{
				// The command is available only while the popup is open; marking the query handled
				// stops it routing further.
				e.CanExecute = pe.m_popup.IsOpen;
				e.Handled = true;
			}
		}

		static void PopupExpander_DragStart(object sender, DragStartEventArgs e)
		{
			PopupExpander px = (PopupExpander)sender;

			// Started and Finished are subscribed on this drag's own event args, which ties the
			// dragging flag to this drag.
			e.Started += px.PopupExpander_DragStarted;
			e.Finished += px.PopupExpander_DragFinished;
		}

		void PopupExpander_DragStarted(object sender, System.EventArgs e)
		{
			// Drags must not overlap: Verify flags a second start before the previous finish.
			Verify.IsFalse(m_bDragging);
			m_bDragging = true;
		}

		void PopupExpander_DragFinished(object sender, DragFinishEventArgs e)
		{
			Verify.IsTrue(m_bDragging);
			m_bDragging = false;

			// After the drag, the popup stays open only if keyboard focus came back inside it.
			if(!m_popup.IsKeyboardFocusWithin)
			{
				Log.Trace("PopupExpander_DragFinished closing popup.");
				m_popup.IsOpen = false;
			}

			// Clearing the local value undoes the Collapsed set in Popup_LostKeyboardFocus, so the
			// child's visibility falls back to its style or default.
			m_popup.Child.ClearValue(UIElement.VisibilityProperty);
		}


		void KillPopupFocus()
		{
			bool bFocusedSomething = false;

			// Fallback chain: the toggle button first, then the expander itself, and if neither
			// takes focus, keyboard focus is cleared; each Focus call reports whether it
			// succeeded.
			if(m_button != null)
			{
				Log.Trace("KillPopupFocus setting focus to button.");
				bFocusedSomething = m_button.Focus();
			}

			if(!bFocusedSomething)
			{
				Log.Trace("KillPopupFocus setting focus to PopupExpander.");
				bFocusedSomething = Focus();
			}

			if(!bFocusedSomething)
			{
				Log.Trace("KillPopupFocus setting focus to nothing.");
				Keyboard.Focus(null);
			}
		}



		// Dependency Properties

		public static readonly DependencyProperty ToggleButtonStyleProperty = DependencyPropertyUtility.Register<Style, PopupExpander>("ToggleButtonStyle", null);
		public static readonly DependencyProperty PopupContentStyleProperty = DependencyPropertyUtility.Register<Style, PopupExpander>("PopupContentStyle", null);
		/// <summary>
		/// No code in this class reads these popup settings; they are only exposed as properties.
		/// </summary>
		public static readonly DependencyProperty PopupPlacementProperty = DependencyPropertyUtility.Register<PlacementMode, PopupExpander>("PopupPlacement", PlacementMode.Bottom);
		public static readonly DependencyProperty CustomPopupPlacementCallbackProperty = DependencyPropertyUtility.Register<CustomPopupPlacementCallback, PopupExpander>("CustomPopupPlacementCallback", null);
		public static readonly DependencyProperty PopupHorizontalOffsetProperty = DependencyPropertyUtility.Register<double, PopupExpander>("PopupHorizontalOffset", 0.0);
		public static readonly DependencyProperty PopupVerticalOffsetProperty = DependencyPropertyUtility.Register<double, PopupExpander>("PopupVerticalOffset", 0.0);
		public static readonly DependencyProperty PopupAnimationProperty = DependencyPropertyUtility.Register<PopupAnimation, PopupExpander>("PopupAnimation", PopupAnimation.None);
		public static readonly DependencyProperty PopupAllowsTransparencyProperty = DependencyPropertyUtility.Register<bool, PopupExpander>("PopupAllowsTransparency", false);



		Popup m_popup;
		ToggleButton m_button;

		static readonly NLog.Logger Log = NLog.LogManager.GetLogger("PopupExpander");
		/// <summary>
		/// True from a drag's Started to its Finished; Popup_LostKeyboardFocus reads it to hide the
		/// child instead of closing.
		/// </summary>
		bool m_bDragging;
	}
}
