/*
 * Adds a bubbling Hover routed event that fires once the mouse has rested over an element for its
 * tooltip initial show delay. Setting the RaisesHover attached property to true subscribes the
 * element's mouse enter, move and leave events. Entering creates a per-element DispatcherTimer
 * stored in a private attached property, each move restarts it, and leaving stops and discards it.
 * The timer's tick raises Hover and then discards the timer, so Hover fires at most once per
 * entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
    public static class HoverUtility
    {
        public static readonly RoutedEvent HoverEvent = EventManager.RegisterRoutedEvent("Hover", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HoverUtility));
        /// <summary>
        /// Changing this value runs RaisesHoverChanged, which attaches or detaches the mouse
        /// handlers.
        /// </summary>
        public static readonly DependencyProperty RaisesHoverProperty = DependencyProperty.RegisterAttached("RaisesHover", typeof(bool), typeof(HoverUtility), new UIPropertyMetadata(false, RaisesHoverChanged));
        /// <summary>
        /// Each element gets its own timer slot, so elements that hover at the same time do not
        /// affect each other.
        /// </summary>
        private static readonly DependencyProperty HoverTimerProperty = DependencyProperty.RegisterAttached("HoverTimer", typeof(DispatcherTimer), typeof(HoverUtility), new UIPropertyMetadata(null));

        public static bool GetRaisesHover(DependencyObject d) { return (bool)d.GetValue(RaisesHoverProperty); }
        public static void SetRaisesHover(DependencyObject d, bool value) { d.SetValue(RaisesHoverProperty, value); }

        private static DispatcherTimer GetHoverTimer(DependencyObject obj) { return (DispatcherTimer)obj.GetValue(HoverTimerProperty); }
        private static void SetHoverTimer(DependencyObject obj, DispatcherTimer value) { obj.SetValue(HoverTimerProperty, value); }

        private static void RaisesHoverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Objects that are not UIElements can hold the flag, but they never raise Hover.
            if (d is UIElement element)
            {
                // Handlers are removed first, so setting true twice does not subscribe twice.
                // Removing handlers that were never added has no effect.
                element.MouseEnter -= Element_MouseEnter;
                element.MouseMove -= Element_MouseMove;
                element.MouseLeave -= Element_MouseLeave;

                if ((bool)e.NewValue)
                {
                    element.MouseEnter += Element_MouseEnter;
                    element.MouseMove += Element_MouseMove;
                    element.MouseLeave += Element_MouseLeave;
                }
            }
        }

        private static void Element_MouseLeave(object sender, MouseEventArgs e)
        {
            var uiElement = (UIElement)sender;
            RemoveHoverTimer(uiElement);
        }

        private static void Element_MouseMove(object sender, MouseEventArgs e)
        {
            var uiElement = (UIElement)sender;
            // Stopping and starting the timer makes it count the full delay from the latest move.
            // If the delay were 500 ms, Hover would fire 500 ms after the mouse stops moving.
            ResetHoverTimer(uiElement);
        }

        private static void Element_MouseEnter(object sender, MouseEventArgs e)
        {
            var uiElement = (UIElement)sender;
            CreateHoverTimer(uiElement);
        }

        private static void RemoveHoverTimer(UIElement element)
        {
            var timer = GetHoverTimer(element);
            if (timer != null)
            {
                timer.Stop();
                element.ClearValue(HoverTimerProperty);
            }
        }

        private static void ResetHoverTimer(UIElement element)
        {
            var timer = GetHoverTimer(element);
            if (timer != null)
            {
                timer.Stop();
                timer.Start();
            }
        }

        private static void CreateHoverTimer(UIElement element)
        {
            // The timer is created stopped, so nothing fires until the first MouseMove starts it
            // through ResetHoverTimer.
            var timer = new DispatcherTimer(DispatcherPriority.Normal)
            {
                Interval = TimeSpan.FromMilliseconds(ToolTipService.GetInitialShowDelay(element))
            };

            timer.Tick += (sender, e) =>
            {
                // The timer is stopped before the event is raised so that it cannot tick again
                // while handlers run.
                timer.Stop();
                element.RaiseEvent(new RoutedEventArgs(HoverEvent, element));
                // Clearing the timer here means later moves find no timer and cannot re-arm Hover
                // until the mouse leaves and enters again.
                RemoveHoverTimer(element);
            };

            SetHoverTimer(element, timer);
        }
    }
}
