using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    /// <summary>
    /// Attached-property helpers that add wheel and pinch zoom to a ScrollViewer and switch its
    /// Target between stretch mode and zoom mode. Zoom levels are percentages, so 100 means the
    /// target shows at its natural size.
    /// </summary>
    public class MediaItemZoomUtility
    {
        /// <summary>
        /// 1.25 and 0.8 are reciprocals, so one wheel notch in followed by one notch out returns to
        /// the same zoom, for example 100 to 125 and back to 100.
        /// </summary>
        private const double c_fZoomInMultiplier = 1.25d;
        private const double c_fZoomOutMultiplier = 0.8d;
        private const double c_fActualSizeZoom = 100d;
        /// <summary>
        /// Touch steps are much smaller than wheel steps because a pinch fires many deltas in a
        /// row.
        /// </summary>
        private const double c_fZoomInTouchMultiplier = 1.06d;
        private const double c_fZoomOutTouchMultiplier = 0.94d;
        /// <summary>
        /// Change in cumulative expansion length that a pinch must pass before a touch zoom step is
        /// taken, which keeps small finger jitter from zooming.
        /// </summary>
        private const double c_cummulativePinchZoomDistanceFactor = 10d;
        private static readonly Logger Log = LogManager.GetLogger("MediaItemZoomUtility");

        public static readonly DependencyProperty SupportsMouseWheelZoomProperty =
            DependencyPropertyUtility.RegisterAttached <bool, ScrollViewer>(
                typeof(MediaItemZoomUtility),
                "SupportsMouseWheelZoom",
                false,
                SupportsMouseWheelZoomChanged);

        public static bool GetSupportsMouseWheelZoom(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(SupportsMouseWheelZoomProperty);
        }

        public static void SetSupportsMouseWheelZoom(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(SupportsMouseWheelZoomProperty, value);
        }

        public static readonly DependencyProperty TargetProperty =
            DependencyPropertyUtility.RegisterAttached <FrameworkElement, ScrollViewer>(
                typeof(MediaItemZoomUtility),
                "Target",
                default(FrameworkElement),
                TargetPropertyChanged);

        public static FrameworkElement GetTarget(DependencyObject dependencyObject)
        {
            return (FrameworkElement)dependencyObject.GetValue(TargetProperty);
        }

        public static void SetTarget(DependencyObject dependencyObject, FrameworkElement value)
        {
            dependencyObject.SetValue(TargetProperty, value);
        }

        public static readonly DependencyProperty SizeChangingElementProperty =
            DependencyPropertyUtility.RegisterAttached<FrameworkElement, ScrollViewer>(
                typeof(MediaItemZoomUtility),
                "SizeChangingElement",
                default(FrameworkElement), 
                SizeChangingElementChanged);

        public static FrameworkElement GetSizeChangingElement(DependencyObject dependencyObject)
        {
            return (FrameworkElement)dependencyObject.GetValue(SizeChangingElementProperty);
        }

        public static void SetSizeChangingElement(DependencyObject dependencyObject, FrameworkElement value)
        {
            dependencyObject.SetValue(SizeChangingElementProperty, value);
        }

        /// <summary>
        /// Back-reference from the watched element to its ScrollViewer, so the shared static
        /// SizeChanged handler can find which viewer to adjust.
        /// </summary>
        private static readonly DependencyProperty SizeChangingElementViewerProperty =
            DependencyPropertyUtility.RegisterAttached <ScrollViewer, FrameworkElement>(
                typeof (MediaItemZoomUtility),
                "SizeChangingElementViewer",
                default(ScrollViewer));

        private static ScrollViewer GetSizeChangingElementViewer(DependencyObject dependencyObject)
        {
            return (ScrollViewer)dependencyObject.GetValue(SizeChangingElementViewerProperty);
        }

        private static void SetSizeChangingElementViewer(DependencyObject dependencyObject, ScrollViewer value)
        {
            dependencyObject.SetValue(SizeChangingElementViewerProperty, value);
        }

        /// <summary>
        /// Event handler for the value of ScrollViewer.SizeChangingElement changing.
        /// </summary>
        private static void SizeChangingElementChanged(
            ScrollViewer target,
            FrameworkElement oldValue,
            FrameworkElement newValue)
        {
            // Unhook the old element and clear its back-reference before hooking the new one, so
            // one element never drives two viewers.
            if (oldValue != null)
            {
                oldValue.SizeChanged -= SizeChangingElement_SizeChanged;
                SetSizeChangingElementViewer(oldValue, null);
            }

            if (newValue != null)
            {
                newValue.SizeChanged += SizeChangingElement_SizeChanged;
                SetSizeChangingElementViewer(newValue, target);
            }
        }

        /// <summary>
        /// Event handler for the SizeChangingElement changing size.
        /// </summary>
        private static void SizeChangingElement_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Assumes the back-reference was set when the handler was attached; the viewer is not
            // checked for null.
            var viewer = GetSizeChangingElementViewer((FrameworkElement)sender);
            double fDeltaWidth = e.NewSize.Width - e.PreviousSize.Width;
            double fDeltaHeight = e.NewSize.Height - e.PreviousSize.Height;
            // Only act when the viewer is scrolling now and would stop scrolling after this
            // growth. For example, ScrollableWidth 30 with the element 40 wider leaves -10, so the
            // content fits and stretch mode is restored.
            bool fNeedsAdjusting = viewer.ScrollableWidth > 0 || viewer.ScrollableHeight > 0;
            bool fCanNowFit = viewer.ScrollableHeight - fDeltaHeight <= 0 && viewer.ScrollableWidth - fDeltaWidth <= 0;
            if (fNeedsAdjusting && fCanNowFit)
            {
                ApplyStretchMode(viewer);
            }
        }

        /// <summary>
        /// Event handler for the value of ScrollViewer.SupportsMouseWheelZoomProperty changing.
        /// </summary>
        private static void SupportsMouseWheelZoomChanged(
            ScrollViewer target, 
            bool oldValue, 
            bool newValue)
        {
            // Only act on real false/true transitions, so a handler is never attached twice or
            // removed when it was never added.
            if ((oldValue == true) && (newValue == false))
            {
                target.PreviewMouseWheel -= ScrollViewer_PreviewMouseWheel;
                target.DataContextChanged -= ScrollViewer_DataContextChanged;
            }

            if ((newValue == true) && (oldValue == false))
            {
                target.DataContextChanged += ScrollViewer_DataContextChanged;
                target.PreviewMouseWheel += ScrollViewer_PreviewMouseWheel;
            }
        }

        /// <summary>
        /// Event handler for the ScrollViewer.Target property changing.
        /// </summary>
        private static void TargetPropertyChanged(
            ScrollViewer scrollViewer,
            FrameworkElement oldTarget, 
            FrameworkElement newTarget)
        {
            if (oldTarget != null)
            {
                oldTarget.ManipulationStarting -= ZoomElementOnManipulationStarting;
                oldTarget.ManipulationDelta -= ZoomElementOnManipulationDelta;
            }
            if (newTarget != null)
            {
                // Manipulation events are raised only when IsManipulationEnabled is true, so this
                // must be set before the pinch handlers can fire.
                newTarget.IsManipulationEnabled = true;
                newTarget.ManipulationStarting += ZoomElementOnManipulationStarting;
                newTarget.ManipulationDelta += ZoomElementOnManipulationDelta;
            }
        }

        /// <summary>
        /// Event handler of the Target handling the ManipulationStarting event.
        /// </summary>
        private static void ZoomElementOnManipulationStarting(
            object sender,
            ManipulationStartingEventArgs e)
        {
            // Manipulation coordinates are reported relative to the containing ScrollViewer, so
            // the zoom center matches the offsets that FinishZoom uses.
            var scrollViewer = ((FrameworkElement)sender).FindAncestor<ScrollViewer>();
            e.ManipulationContainer = scrollViewer;
            // The viewer's Tag holds the expansion length at the last applied zoom step, reset to
            // 0 for each new manipulation; the delta handler casts it back to double.
            scrollViewer.Tag = 0d;
            e.Handled = true;
        }

        /// <summary>
        /// Event handler of the Target handling the ManipulationDelta event.
        /// </summary>
        private static void ZoomElementOnManipulationDelta(
            object sender,
            ManipulationDeltaEventArgs e)
        {
            // Only two-finger gestures zoom; one or three fingers are ignored and stay unhandled.
            if (e.Manipulators.CountIsExactly(2))
            {
                var fManOrigin = e.ManipulationOrigin;
                var vecCumulativeExpansion = e.CumulativeManipulation.Expansion;
                var vecDeltaExpansion = e.DeltaManipulation.Expansion;
                var viewer = (ScrollViewer)e.ManipulationContainer;
                var info = (MediaItemDisplayModel)viewer.DataContext;
                var dStartZoomDistance = (double)viewer.Tag;
                
                // Compares the total expansion with the length at the last step, so zoom steps
                // happen once per 10 units of pinch, not on every delta event.
                var fZoomDistanceDelta = Math.Abs(vecCumulativeExpansion.Length - dStartZoomDistance);
                if (fZoomDistanceDelta > c_cummulativePinchZoomDistanceFactor)
                {
                    // The sign of this event's horizontal expansion decides the direction, so a
                    // pinch that is purely vertical (X of 0) moves the baseline without zooming.
                    if (vecDeltaExpansion.X > 0)
                    {
                        ZoomIn(viewer, fManOrigin.X, fManOrigin.Y, info, c_fZoomInTouchMultiplier);
                    }
                    else if (vecDeltaExpansion.X < 0)
                    {
                        ZoomOut(viewer, fManOrigin.X, fManOrigin.Y, info, c_fZoomOutTouchMultiplier);
                    }
                    // Moving the baseline is what spaces out the next step.
                    viewer.Tag = vecCumulativeExpansion.Length;
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Event handled fired when a ScrollViewer's DataContext changes.
        /// </summary>
        private static void ScrollViewer_DataContextChanged(
            object sender,
            DependencyPropertyChangedEventArgs e)
        {
            // A null DataContext means there is no item to lay out; ApplyStretchMode would
            // otherwise work on a target with nothing bound.
            if (e.NewValue != null)
            {
                ApplyStretchMode((ScrollViewer)sender);
            }
        }

        /// <summary>
        /// Event handler fired when a ScrollViewer handles a mouse wheel previewe event.
        /// </summary>
        private static void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            var info = (MediaItemDisplayModel)scrollViewer.DataContext;
            if (info == null)
            {
                return;
            }
            Point mousePos = e.GetPosition(scrollViewer);
            // Any delta that is not positive, including 0, counts as zoom out.
            if (e.Delta > 0)
            {
                ZoomIn(
                    scrollViewer,
                    mousePos.X,
                    mousePos.Y,
                    info);
            }
            else
            {
                ZoomOut(
                    scrollViewer,
                    mousePos.X,
                    mousePos.Y,
                    info);
            }
            // Handled so the ScrollViewer does not also scroll on the wheel.
            e.Handled = true;
        }

        /// <summary>
        /// Uses a ScrollViewer's properties to figure out how to appropriately center the zoom as it changes.
        /// Should be called after the zoom has been applied.
        /// </summary>
        /// <param name="viewer">The viewer containing the zoomed element.</param>
        /// <param name="fCenterX">The x-coordinate of the center point for the zoom, measured from the left side of the viewer.</param>
        /// <param name="fCenterY">The y-coordinate of the center point for the zoom, measured from the top of the viewer.</param>
        private static void FinishZoom(ScrollViewer viewer, double fCenterX, double fCenterY)
        {
            // A zero extent or viewport would divide by zero below and give NaN offsets.
            if ((viewer.ExtentWidth == 0) || (viewer.ExtentHeight == 0))
            {
                Log.Warn(
                    "FinishZoom failed, viewer extent is not valid: {0}, {1}",
                    viewer.ExtentWidth,
                    viewer.ExtentHeight);
                return;
            }

            if ((viewer.ViewportWidth == 0) || (viewer.ViewportHeight == 0))
            {
                Log.Warn(
                    "FinishZoom failed, viewer viewport size is not valid: {0}, {1}",
                    viewer.ViewportWidth,
                    viewer.ViewportHeight);
                return;
            }

            // Fraction of the content under the zoom point, taken before layout. For example,
            // offset 100 plus center 50 over an extent of 600 gives 0.25.
            double extentX = (viewer.HorizontalOffset + fCenterX) / viewer.ExtentWidth;
            double extentY = (viewer.VerticalOffset + fCenterY) / viewer.ExtentHeight;
            
            // Fraction of the viewport where the zoom point sits, so that the same content
            // fraction can be put back there.
            double viewportX = fCenterX / viewer.ViewportWidth;
            double viewportY = fCenterY / viewer.ViewportHeight;

            // Forces the new size into ExtentWidth and ExtentHeight; without it, the scroll below
            // would use the pre-zoom extent.
            viewer.UpdateLayout();
            // New offset = content fraction × new extent − viewport fraction × viewport. For
            // example, 0.25 × 750 − 50 = 137.5 keeps the point under the cursor.
            viewer.ScrollToHorizontalOffset((extentX * viewer.ExtentWidth) - (viewportX * viewer.ViewportWidth));
            viewer.ScrollToVerticalOffset((extentY * viewer.ExtentHeight) - (viewportY * viewer.ViewportHeight));
        }

        /// <summary>
        /// Zooms the target to its actual size.
        /// </summary>
        /// <param name="viewer">The viewer containing the zoom target element.</param>
        /// <param name="fCenterX">The x-coordinate of the center point for the zoom, measured from the left side of the viewer.</param>
        /// <param name="fCenterY">The y-coordinate of the center point for the zoom, measured from the top of the viewer.</param>
        /// <param name="model">Zoom information to store the new zoom level in.</param>
        public static void ZoomActualSize(
            ScrollViewer viewer,
            double fCenterX,
            double fCenterY,
            MediaItemDisplayModel model)
        {
            FrameworkElement elemTarget = GetTarget(viewer);

            model.Zoom = c_fActualSizeZoom;
            // Must come before FinishZoom, which reads the extent that zoom mode produces.
            EnsureZoomMode(viewer, elemTarget);
            FinishZoom(viewer, fCenterX, fCenterY);
        }

        /// <summary>
        /// Zooms in the target.
        /// </summary>
        /// <param name="viewer">The viewer containing the zoom target element.</param>
        /// <param name="fCenterX">The x-coordinate of the center point for the zoom, measured from the left side of the viewer.</param>
        /// <param name="fCenterY">The y-coordinate of the center point for the zoom, measured from the top of the viewer.</param>
        /// <param name="model">Zoom information to store the new zoom level in.</param>
        public static void ZoomIn(
            ScrollViewer viewer,
            double fCenterX,
            double fCenterY,
            MediaItemDisplayModel model)
        {
            ZoomIn(viewer, fCenterX, fCenterY, model, c_fZoomInMultiplier);
        }

        /// <summary>
        /// Zooms in the target.
        /// </summary>
        /// <param name="viewer">The viewer containing the zoom target element.</param>
        /// <param name="fCenterX">The x-coordinate of the center point for the zoom, measured from the left side of the viewer.</param>
        /// <param name="fCenterY">The y-coordinate of the center point for the zoom, measured from the top of the viewer.</param>
        /// <param name="model">Zoom information to store the new zoom level in.</param>
        /// <param name="zoomInMultiplier">Zoom multiplier.</param>
        public static void ZoomIn(
            ScrollViewer viewer,
            double fCenterX,
            double fCenterY,
            MediaItemDisplayModel model, 
            double zoomInMultiplier)
        {
            FrameworkElement target = GetTarget(viewer);

            // Works out the current zoom from the rendered height, not from model.Zoom, so it is
            // correct after stretch mode has shrunk the target. A NaturalHeight of 0 gives
            // Infinity or NaN here.
            double currentZoomLevel = Math.Round(target.ActualHeight / model.NaturalHeight * c_fActualSizeZoom);
            double newZoomLevel = currentZoomLevel * zoomInMultiplier;
            // Snaps to 100 when a step would pass natural size from below. For example, 90 × 1.25
            // = 112.5 becomes 100, so actual size is always one stop.
            if (currentZoomLevel < c_fActualSizeZoom &&
                newZoomLevel > c_fActualSizeZoom)
            {
                newZoomLevel = c_fActualSizeZoom;
            }

            model.Zoom = newZoomLevel;
            EnsureZoomMode(viewer, target);
            FinishZoom(viewer, fCenterX, fCenterY);
        }

        /// <summary>
        /// Zooms out the target, switching to stretch mode once the content fits the scroll viewer.
        /// </summary>
        /// <param name="viewer">The viewer containing the zoom target element.</param>
        /// <param name="fCenterX">The x-coordinate of the center point for the zoom, measured from the left side of the viewer.</param>
        /// <param name="fCenterY">The y-coordinate of the center point for the zoom, measured from the top of the viewer.</param>
        /// <param name="model">Zoom information to store the new zoom level in.</param>
        public static void ZoomOut(
            ScrollViewer viewer,
            double fCenterX,
            double fCenterY,
            MediaItemDisplayModel model)
        {
            ZoomOut(viewer, fCenterX, fCenterY, model, c_fZoomOutMultiplier);
        }

        /// <summary>
        /// Zooms out the target, switching to stretch mode once the content fits the scroll viewer.
        /// </summary>
        /// <param name="viewer">The viewer containing the zoom target element.</param>
        /// <param name="fCenterX">The x-coordinate of the center point for the zoom, measured from the left side of the viewer.</param>
        /// <param name="fCenterY">The y-coordinate of the center point for the zoom, measured from the top of the viewer.</param>
        /// <param name="model">Zoom information to store the new zoom level in.</param>
        /// <param name="zoomOutMultiplier">Zoom multiplier.</param>
        public static void ZoomOut(
            ScrollViewer viewer,
            double fCenterX,
            double fCenterY, 
            MediaItemDisplayModel model,
            double zoomOutMultiplier)
        {
            double dWidth = viewer.ScrollableWidth;
            double dHeight = viewer.ScrollableHeight;
            double dCurZoom = model.Zoom;

            // Zooming out is allowed while content still scrolls or while zoom is above 100;
            // otherwise it is a no-op apart from recentering.
            bool fCanZoomOut = dWidth > 0 || dHeight > 0;
            bool fCanZoomFurther = dCurZoom > c_fActualSizeZoom;

            if (fCanZoomOut || fCanZoomFurther)
            {
                double fMultiplier = zoomOutMultiplier;
                double dNewZoom = dCurZoom * fMultiplier;
                // This clamp only matters for multipliers above 1. When it fires, fMultiplier is
                // reset so that the fit test below scales the extent by the real change.
                if (dCurZoom < c_fActualSizeZoom && dNewZoom > c_fActualSizeZoom)
                {
                    dNewZoom = c_fActualSizeZoom;
                    fMultiplier = c_fActualSizeZoom / dCurZoom;
                }

                model.Zoom = dNewZoom;

                // Determine if the size of the scrollviewer will now fit all of our content
                // If it will, then switch to stretch mode instead of zoom mode
                bool fCanFit =
                    dNewZoom <= c_fActualSizeZoom &&
                    viewer.ExtentWidth * fMultiplier <= viewer.ViewportWidth &&
                    viewer.ExtentHeight * fMultiplier <= viewer.ViewportHeight;
                if (fCanFit)
                {
                    ApplyStretchMode(viewer);
                }
            }

            FinishZoom(viewer, fCenterX, fCenterY);
        }

        /// <summary>
        /// Makes the content fit the viewer area (Actual size when smaller, Fit when larger) and removes any scroll bars.
        /// </summary>
        public static void ApplyStretchMode(ScrollViewer viewer)
        {
            // Stretch mode lets the target size to the viewer, capped at its natural size by the
            // MaxWidth and MaxHeight bindings, with scrolling disabled.
            FrameworkElement elemTarget = GetTarget(viewer);
            if (elemTarget == null)
            {
                Log.Warn("ApplyStretchMode failed, target is null");
                return;
            }

            // This makes the content view snap to the top
            viewer.ScrollToHorizontalOffset(0);
            viewer.ScrollToVerticalOffset(0);

            // Disabled scroll bars give the content the viewport size, which makes it fit.
            // EnsureZoomMode also uses this value to detect stretch mode.
            viewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            elemTarget.SetBinding(FrameworkElement.MaxWidthProperty, MediaItemDisplayModel.NaturalWidthProperty);
            elemTarget.SetBinding(FrameworkElement.MaxHeightProperty, MediaItemDisplayModel.NaturalHeightProperty);
            // NaN means Auto size, which drops the zoom-mode Width and Height bindings.
            elemTarget.Height = double.NaN;
            elemTarget.Width = double.NaN;
        }

        /// <summary>
        /// Configures a ScrollViewer's target to be in zoom mode (Bounded by natural height/width, and don't fit to the ViewPort)
        /// </summary>
        /// <param name="viewer">The viewer containing the zoom target element.</param>
        /// <param name="elemTarget">The ZoomTarget to modify.</param>
        private static void EnsureZoomMode(ScrollViewer viewer, FrameworkElement elemTarget)
        {
            // stretch mode is identifiable by scroll bars being disabled
            if (viewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled)
            {
                ApplyZoomMode(viewer, elemTarget);
            }
        }
        
        /// <summary>
        /// Applies the zoom mode settings for the given viewer and scroll target.
        /// </summary>
        /// <param name="viewer">The viewer containing the zoom target element.</param>
        /// <param name="elemTarget">The ZoomTarget to modify.</param>
        private static void ApplyZoomMode(ScrollViewer viewer, FrameworkElement elemTarget)
        {
            viewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            viewer.ScrollToHorizontalOffset(0);
            viewer.ScrollToVerticalOffset(0);

            // Removes the natural-size caps from stretch mode so zoom levels above 100 can grow
            // past natural size.
            elemTarget.MaxWidth = double.PositiveInfinity;
            elemTarget.MaxHeight = double.PositiveInfinity;
            // Size comes from the model's display size, which the caller has just updated through
            // model.Zoom.
            elemTarget.SetBinding(FrameworkElement.WidthProperty, MediaItemDisplayModel.DisplayWidthProperty);
            elemTarget.SetBinding(FrameworkElement.HeightProperty, MediaItemDisplayModel.DisplayHeightProperty);
        }
    }
}
