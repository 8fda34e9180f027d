using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Activity spinner that waits a certain period before displaying the spinner.
    /// The <see cref="IsWorking"/> property is the only property that needs to be controlled externally.
    /// Once set to true, <see cref="IsAnimating"/> will become true after the amount of time defined in <see cref="Delay"/>.
    /// Once set to false, <see cref="IsAnimating"/> will become false immediately. Be sure to set <see cref="IsWorking"/>
    /// false <b>after</b> an important process is done because this control will run in the background while being visible
    /// (and taking CPU resources).
    /// A bindable property (<see cref="IsAnimating"/>) has been included
    /// in case the wait indicator is used to control something else (play music, show status message, etc.).
    /// </summary>
    public sealed class IsWorkingControl : Control
    {
        #region Styled Properties

        public static readonly DependencyProperty IsWorkingProperty = DependencyPropertyUtility.Register<bool, IsWorkingControl>(
            "IsWorking", false, w => w.IsWorkingControl_IsWorkingChanged);
        
        public static readonly DependencyProperty DelayProperty = DependencyPropertyUtility.Register<TimeSpan, IsWorkingControl>(
            "Delay", TimeSpan.FromMilliseconds(500));
        
        public static readonly DependencyProperty IsAnimatingProperty = DependencyPropertyUtility.Register<bool, IsWorkingControl>(
            "IsAnimating", false);

        private static readonly Logger Log = LogManager.GetLogger("IsWorkingControl");

        #endregion

        #region Constructors
        static IsWorkingControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IsWorkingControl), new FrameworkPropertyMetadata(typeof(IsWorkingControl)));
            // The control starts collapsed, so nothing appears until IsWorking has stayed true for
            // Delay.
            VisibilityProperty.OverrideMetadata(typeof(IsWorkingControl), new FrameworkPropertyMetadata(Visibility.Collapsed));
            // The spinner lies over other content and must not block its input.
            IsHitTestVisibleProperty.OverrideMetadata(typeof(IsWorkingControl), new FrameworkPropertyMetadata(false));
            HorizontalAlignmentProperty.OverrideMetadata(typeof(IsWorkingControl), new FrameworkPropertyMetadata(HorizontalAlignment.Center));
            VerticalAlignmentProperty.OverrideMetadata(typeof(IsWorkingControl), new FrameworkPropertyMetadata(VerticalAlignment.Center));
        }
        
        public IsWorkingControl()
        {
            // IsAnimating also depends on being loaded and on effective visibility (for example a
            // hidden ancestor), so it is recomputed on each of these events.
            IsVisibleChanged += (s, r) => UpdateIsAnimating();
            Loaded += (s, r) => UpdateIsAnimating();
            Unloaded += (s, r) => UpdateIsAnimating();
        }

        #endregion

        #region Properties

        public bool IsWorking
        {
            get { return (bool)GetValue(IsWorkingProperty); }
            set { SetValue(IsWorkingProperty, value); }
        }
        
        public TimeSpan Delay
        {
            get { return (TimeSpan)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        public bool IsAnimating
        {
            get { return (bool)GetValue(IsAnimatingProperty); }
            set { SetValue(IsAnimatingProperty, value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Work that finishes within Delay never shows the spinner, because the pending timer is
        /// stopped below.
        /// </summary>
        private void IsWorkingControl_IsWorkingChanged(bool bOld, bool bNew)
        {
            if (bNew)
            {
                // show this wait indicator (after a delay)
                Log.Debug("Showing IsWorkingControl soon (name {0} id {1})", Name, GetHashCode());
                if (m_timerShowControl == null)
                {
                    // A zero or negative Delay shows the spinner at once instead of starting a
                    // timer.
                    if (Delay <= TimeSpan.Zero)
                    {
                        ShowControl();
                    }
                    else
                    {
                        m_timerShowControl = DispatcherUtility.CallSoon(Delay, ShowControl);
                    }
                }
            }
            else
            {
                // hide this
                Log.Debug("Hiding IsWorkingControl (name {0} id {1})", Name, GetHashCode());
                if (m_timerShowControl != null)
                {
                    // Stopping the timer stops a pending ShowControl from making the control
                    // visible after the work has ended.
                    m_timerShowControl.Stop();
                    m_timerShowControl = null;
                }
                Visibility = Visibility.Collapsed;
                UpdateIsAnimating();
            }
        }

        private void ShowControl()
        {
            Log.Debug("Showing IsWorkingControl (name {0} id {1})", Name, GetHashCode());
            // The timer has fired, so the reference is cleared to let a later IsWorking start a
            // new one.
            m_timerShowControl = null;
            Visibility = Visibility.Visible;
            UpdateIsAnimating();
        }

        private void UpdateIsAnimating()
        {
            // this property is true whenever the control is loaded and visible
            bool bNew = IsLoaded && IsVisible && Visibility == Visibility.Visible;
            if (bNew != IsAnimating)
            {
                Log.Debug("IsWorkingControl.IsAnimating = {0} (name {1} id {2})", bNew, Name, GetHashCode());
                IsAnimating = bNew;
            }
        }

        #endregion

        #region Private Member Variables

        private DispatcherTimer m_timerShowControl = null;
        #endregion
    }
}
