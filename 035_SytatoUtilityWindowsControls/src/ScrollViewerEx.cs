using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;

using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows.Controls
{
    // This class is almost the same as ScrollViewer, except you can customize the way the mouse wheel and mouse buttons
    // affect the scrolling. For instance, you can turn OFF the use of the mouse wheel to scroll the window, but still
    // allow controls contained inside the ScrollViewerEx to use the mouse wheel by themselves.
    public class ScrollViewerEx : ScrollViewer
    {
        // Whether or not to intercept the mouse wheel's MouseWheel event to cause scrolling, or let the controls
        // within the ScrollViewer handle on their own.
        public static readonly DependencyProperty MouseWheelScrollsProperty = DependencyPropertyUtility.Register<bool, ScrollViewerEx>("MouseWheelScrolls", true);
        public bool MouseWheelScrolls { get { return (bool)GetValue(MouseWheelScrollsProperty); } set { SetValue(MouseWheelScrollsProperty, value); } }

        // Whether or not to allow the mouse wheel to bubble up to controls further up the visual tree.
        public static readonly DependencyProperty MouseWheelBubblesProperty = DependencyPropertyUtility.Register<bool, ScrollViewerEx>("MouseWheelBubbles", true);
        public bool MouseWheelBubbles { get { return (bool)GetValue(MouseWheelBubblesProperty); } set { SetValue(MouseWheelBubblesProperty, value); } }

        // Whether or not to allow mouse left button clicks to bubble up to controls further up the visual tree.
        public static readonly DependencyProperty MouseButtonBubblesProperty = DependencyPropertyUtility.Register<bool, ScrollViewerEx>("MouseButtonBubbles", false);
        public bool MouseButtonBubbles { get { return (bool)GetValue(MouseButtonBubblesProperty); } set { SetValue(MouseButtonBubblesProperty, value); } }

		private static readonly Logger Log = LogManager.GetLogger("ScrollViewerEx");

        static ScrollViewerEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ScrollViewerEx), new FrameworkPropertyMetadata(typeof(ScrollViewerEx)));
            EventManager.RegisterClassHandler(typeof(ScrollViewerEx), RequestBringIntoViewEvent, new RequestBringIntoViewEventHandler(OnRequestBringIntoView));
            EventManager.RegisterClassHandler(typeof(ScrollViewerEx), UnloadedEvent, new RoutedEventHandler(OnUnloaded));
        }

        public ScrollViewerEx()
        {
            // The interval is the system double-click time, so a deferred bring-into-view runs
            // only after a double-click could have finished.
            m_timerBringIntoView = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(MouseUtility.GetDoubleClickTime()) };
            m_timerBringIntoView.Tick += delegate
            {
                m_timerBringIntoView.Stop();
                
                // The element may have left this viewer while the timer ran, so it is checked
                // again before scrolling.
                if (m_elemBringIntoView != null && VisualTreeUtility.IsWithin(m_elemBringIntoView, this))
                {
                    // Uses the rectangle from the last deferred request. The timer is already
                    // stopped, so the request this raises takes the normal path.
                    m_elemBringIntoView.BringIntoView(m_rectLastBroughtIntoView);
                    m_elemBringIntoView = null;
                }
            };
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // If the original mouse wheel event originated from within a control inside the ScrollViewer,
            // that control can decide whether or not to handle the event itself. This allows the ability to
            // scroll a ScrollViewer with the mouse, while still allowing controls within the ScrollViewer
            // to use the mouse wheel to scroll the text within them, for instance.
            var parentScrollViewer = VisualTreeUtility.FindAncestorOrSelf<DependencyObject>(e.OriginalSource as DependencyObject, x => x == this);
            if (parentScrollViewer == null)
                e.Handled = true;
            
            if (!e.Handled && ScrollInfo != null && MouseWheelScrolls)
            {
				// Delta builds up across events in steps of 120, one wheel notch. For example, two
				// events of -60 scroll down once, on the second event. The remainder carries over
				// to later events.
				m_nMouseWheelDelta += e.Delta;

				while (m_nMouseWheelDelta <= -120)
				{
					// At the bottom the notch is used up without handling the event, so an outer
					// scroller can still take it.
					if (ScrollInfo.VerticalOffset < ScrollInfo.ExtentHeight - ScrollInfo.ViewportHeight)
					{
						ScrollInfo.MouseWheelDown();
						e.Handled = true;
					}
					m_nMouseWheelDelta += 120;
				}
				while (m_nMouseWheelDelta >= 120)
				{
					// At the top, likewise, the event stays unhandled for an outer scroller.
					if (ScrollInfo.VerticalOffset > 0.0)
					{
						ScrollInfo.MouseWheelUp();
						e.Handled = true;
					}
					m_nMouseWheelDelta -= 120;
				}
			}

            // Stops unhandled wheel events here when bubbling is turned off.
            if (!e.Handled && !MouseWheelBubbles)
            {
                e.Handled = true;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Already-handled clicks skip the base behaviour entirely.
            if (!e.Handled)
            {
                base.OnMouseLeftButtonDown(e);

                if (MouseButtonBubbles)
                {
                    // Clearing Handled after the base call lets the click keep bubbling up the
                    // tree.
                    e.Handled = false;
                }
            }
        }

		protected override void OnPreviewMouseLeftButtonDown( MouseButtonEventArgs e )
		{
			// Each single click restarts the deferral window. Later clicks of a multi-click leave
			// it running.
			if ( e.ClickCount == 1 )
			{
				m_timerBringIntoView.Stop();
				m_elemBringIntoView = null;
				m_timerBringIntoView.Start();
			}
			
			base.OnPreviewMouseLeftButtonDown( e );
		}

		protected override void OnScrollChanged( ScrollChangedEventArgs e )
		{
			base.OnScrollChanged( e );

			// The current offset is reapplied whenever the extent shrinks. The previous extents
			// start at 0, so the first change never does this.
			if ( e.ExtentHeight < m_fPreviousExtentHeight )
			{
				ScrollToVerticalOffset( e.VerticalOffset );
			}
			if ( e.ExtentWidth < m_fPreviousExtentWidth )
			{
				ScrollToHorizontalOffset( e.HorizontalOffset );
			}
			m_fPreviousExtentHeight = e.ExtentHeight;
			m_fPreviousExtentWidth = e.ExtentWidth;
		}

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Space without modifiers pages down, but only if nothing below or in the base handled
            // it.
            if (!e.Handled && e.Key == Key.Space && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                PageDown();
                e.Handled = true;
            }
        }

        private static void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            var elem = (ScrollViewerEx)sender;
            var frameworkElement = e.TargetObject as FrameworkElement;

            // While the click window is open, requests are swallowed and only the latest target
            // and rectangle are kept for the timer.
            if (elem.m_timerBringIntoView.IsEnabled)
            {
                elem.m_elemBringIntoView = frameworkElement;
                elem.m_rectLastBroughtIntoView = e.TargetRect;
                e.Handled = true;
                return;
            }

            // When focus is inside the target, a repeated request for the same element and
            // rectangle is dropped so the view does not jump again.
            if (!(frameworkElement is ScrollViewer) && VisualTreeUtility.IsWithin(Keyboard.FocusedElement as DependencyObject, frameworkElement))
			{
				if (frameworkElement == elem.m_elemLastBroughtIntoView && e.TargetRect == elem.m_rectLastBroughtIntoView )
				{
					e.Handled = true;
					return;
				}

				elem.m_elemLastBroughtIntoView = frameworkElement;
				elem.m_rectLastBroughtIntoView = e.TargetRect;
			}
        }

        private static void OnUnloaded(object sender, RoutedEventArgs e)
        {
            var elem = (ScrollViewerEx)sender;
            // Stops a pending deferred scroll for a viewer that is no longer loaded.
            elem.m_timerBringIntoView.Stop();
        }

		private readonly DispatcherTimer m_timerBringIntoView;
		private FrameworkElement m_elemBringIntoView;
		private int m_nMouseWheelDelta;
		private double m_fPreviousExtentHeight;
		private double m_fPreviousExtentWidth;
		private FrameworkElement m_elemLastBroughtIntoView;
		private Rect m_rectLastBroughtIntoView;
    }
}
