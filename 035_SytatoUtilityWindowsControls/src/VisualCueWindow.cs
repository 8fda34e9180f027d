/*
 * Shows a VisualCue in its own borderless, transparent window that ignores input and never takes
 * focus. The window's Left and Top stay bound to the cue's absolute coordinates. A close requested
 * before the window has a native handle is postponed until the handle exists. Once the handle
 * exists, the window is made layered.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Controls
{
    public sealed class VisualCueWindow : Window
    {
        /// <summary>
        /// Set once a close survives the base handlers, so OnSourceInitialized can finish a
        /// postponed close.
        /// </summary>
        private bool m_bClosed;

        private VisualCueWindow()
        {
            AllowDrop = false;
            ShowInTaskbar = false;
            IsHitTestVisible = false;
            Focusable = false;
            ShowActivated = false;
            IsEnabled = false;
            WindowStyle = WindowStyle.None;
            Background = Brushes.Transparent;
            AllowsTransparency = true;
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        public static void ShowCue(VisualCue cue, Window windowOwner)
        {
            VisualCueWindow window = new VisualCueWindow();
            // A cue can be hosted only once. A reused cue throws here, and the new window is never
            // shown.
            if (cue.Window != null)
                throw new InvalidOperationException("Cue has already been shown.");
            cue.Window = window;
            // Binding means later changes to the cue's coordinates move the window.
            window.SetBinding(LeftProperty, new Binding()
                {
                    Source = cue,
                    Path = new PropertyPath(VisualCue.AbsoluteXProperty)
                });
            window.SetBinding(TopProperty, new Binding()
                {
                    Source = cue,
                    Path = new PropertyPath(VisualCue.AbsoluteYProperty)
                });
            window.Content = cue;
            window.Owner = windowOwner;
            window.Visibility = Visibility.Visible;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (m_bClosed)
                // If the cue has already been closed before we initialized our source, this will close us.
                Close();
            else
                WindowUtility.MakeWindowLayered(this);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
            {
                m_bClosed = true;
                // With no handle yet, the close is cancelled and left to OnSourceInitialized.
                if (new WindowInteropHelper(this).Handle == IntPtr.Zero)
                    e.Cancel = true;
            }
        }
    }
}
