namespace Sytato.DigitalLibrary.Lorvinix
{
    using System;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Sets a scroll bar from the renderer's scroll state (written for LorvinixDisplayControl).
    /// </summary>
    internal static class ScrollBarUtility
    {
        /// <summary>
        /// A position within a range of which a viewport is shown: the bar scrolls from 0 to range minus viewport,
        /// its thumb the viewport's size; when everything is shown the bar is disabled.
        /// </summary>
        public static void FPositionInRangeAndViewportSize(ScrollBar scrollbar, float fPos, float fRange, float fViewportSize)
        {
            if (scrollbar == null)
                return;
            double fMaximum = Math.Max(0, fRange - fViewportSize);
            scrollbar.Minimum = 0;
            scrollbar.Maximum = fMaximum;
            scrollbar.ViewportSize = fViewportSize;
            scrollbar.LargeChange = fViewportSize;
            scrollbar.Value = Math.Min(Math.Max(0, fPos), fMaximum);
            scrollbar.IsEnabled = fMaximum > 0;
        }
    }
}
