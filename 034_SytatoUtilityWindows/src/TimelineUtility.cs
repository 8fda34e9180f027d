/*
 * Adds a LogCurrentState attached property that, when set to true on a Timeline, logs each
 * CurrentStateInvalidated event at Info level. The change handler subscribes or unsubscribes the
 * logging handler, but only while Info logging is enabled at the moment of the change.
 */
using Sytato.Utility.Logging;
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Sytato.Utility.Windows
{
    public static class TimelineUtility
    {
        // Attached properties

        // attached dependency property for LogCurrentState
        public static readonly DependencyProperty LogCurrentStateProperty =
            DependencyPropertyUtility.RegisterAttached<bool, Timeline>(
                typeof(TimelineUtility),
                "LogCurrentState",
                false,
                TimelineUtility_LogCurrentStateChanged);
        /// <summary>
        /// The accessors accept any DependencyObject, but the registration restricts the change
        /// handler to Timeline targets, so setting the property on other objects has no effect.
        /// </summary>
        public static bool GetLogCurrentState(DependencyObject d) { return (bool)d.GetValue(LogCurrentStateProperty); }
        public static void SetLogCurrentState(DependencyObject d, bool value) { d.SetValue(LogCurrentStateProperty, value); }


        // Attached property Changed handlers

        static void TimelineUtility_LogCurrentStateChanged(Timeline timeline, bool bOld, bool bNew)
        {
            // With Info logging off, the change is stored but no subscription or unsubscription
            // happens.
            if (Log.IsInfoEnabled == false)
                return;

            if (bNew == true)
                timeline.CurrentStateInvalidated += Timeline_CurrentStateInvalidated;
            else
                timeline.CurrentStateInvalidated -= Timeline_CurrentStateInvalidated;
        }


        // Event handlers

        private static void Timeline_CurrentStateInvalidated(object sender, EventArgs e)
        {
            // For this event WPF passes the Clock as sender, not the Timeline, so the state comes
            // from the clock and the name comes from its timeline.
            var clock = (Clock)sender;
            // The hash code separates timelines that have the same name or no name.
            Log.Info("Timeline state changed to {0} (timeline {1} id {2})", clock.CurrentState, clock.Timeline.Name, clock.Timeline.GetHashCode());
        }

        private static readonly Logger Log = LogManager.GetLogger("TimelineUtility");
    }
}
