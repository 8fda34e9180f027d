using Sytato.Utility.Logging;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.Windows
{
    public static class VisualUtility
    {
        /// <summary>
        /// Returns the point in the window's coordinates minus the window's screen origin, or
        /// PointOffScreen when no usable window or presentation source exists.
        /// </summary>
        public static Point PointToWpfScreen(this Visual visual, Point ptRelative)
        {
            // If this visual is a window, ptRelative is already as desired.
            var window = visual as Window;
            if (window == null)
            {
                // Find the window for this visual.
                window = Window.GetWindow(visual);
                if (window == null)
                {
                    Log.Error("PointToWpfScreen visual has no window; using main window. " + VisualTreeUtility.GetAncestryAsString(visual));
                    // This falls back to the main window, which may not be the one that holds the
                    // visual.
                    window = Application.Current.MainWindow;
                    if (window == null)
                    {
                        Log.Error("PointToWpfScreen has no main window; returning PointOffScreen.");
                        return PointOffScreen;
                    }
                }
                
                // If we are already minimized, the tooltip will not be correctly positioned. Return PointOffScreen
                if (window.WindowState == WindowState.Minimized)
                {
                    Log.Error("PointToWpfScreen called on a minimzed window; returning PointOffScreen.");
                    return PointOffScreen;
                }

                // If there is no visual source then the point won't get into WPF space when it is mapped. Return PointOffScreen.
                if( PresentationSource.FromVisual(visual) == null)
                {
                    Log.Error("PointToWpfScreen called on a visual without a PresentationSource; returning PointOffScreen.");
                    return PointOffScreen;
                }

                // Find the absolute point relative to the window.
                var ptAbsolute = visual.PointToScreen(ptRelative);
                ptRelative = window.PointFromScreen(ptAbsolute);
            }

            // Map the window point into WPF space
            var ptWindow = window.PointFromScreen(new Point(0, 0));
            // The point is shifted by the window's offset, as mapped from screen point (0, 0).
            return ptRelative - (Vector)ptWindow;
        }

        /// <summary>
        /// Inverse of PointToWpfScreen. With the visual's origin at (100, 50), the point (130, 70)
        /// maps to (30, 20).
        /// </summary>
        public static Point PointFromWpfScreen(this Visual visual, Point ptAbsolute)
        {
            var ptOrigin = visual.PointToWpfScreen(new Point(0, 0));
            return ptAbsolute - new Vector(ptOrigin.X, ptOrigin.Y);
        }

        /// <summary>
        /// A point far outside any screen, used when no real position can be worked out.
        /// </summary>
        public static readonly Point PointOffScreen = new Point(-32000, -32000);

        private static readonly Logger Log = LogManager.GetLogger("VisualUtility");
    }
}
