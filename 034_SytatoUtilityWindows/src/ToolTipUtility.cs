/*
 * An extension method that decides whether a tooltip may open, given where the mouse is currently
 * captured.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
    public static class ToolTipUtility
    {
        public static bool ShouldAllowToolTip(this ToolTipEventArgs e)
        {
            // With no capture, a tooltip is always allowed. Otherwise the event's original source
            // is checked by MouseUtility.IsWithinCapture, and a source that is not a
            // DependencyObject is passed as null.
            return Mouse.Captured == null || MouseUtility.IsWithinCapture(e.OriginalSource as System.Windows.DependencyObject);
        }
    }
}
