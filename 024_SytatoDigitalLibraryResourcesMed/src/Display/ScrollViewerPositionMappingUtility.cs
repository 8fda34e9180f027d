/*
 * Keeps one element placed, through Canvas.Left and Canvas.Top, at the same top-left position as a
 * source element that sits inside a ScrollViewer. Setting PositioningElement on the target stores
 * a PositionInfo (common ancestor, source, target) on the target and registers the target on the
 * source's ScrollViewer. SizeUpdatingElement registers the target on another element whose size
 * changes should also trigger repositioning. Scroll and size events find the target through the
 * private PositionTargetElement property, read its PositionInfo and recompute the offset. Each
 * viewer or size element therefore drives one target at a time.
 */
using System.Windows;
using System.Windows.Controls;

using Sytato.Utility;
using Sytato.Utility.Windows;


namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    public class ScrollViewerPositionMappingUtility
    {
        public static FrameworkElement GetPositioningElement(DependencyObject dependencyObject) { return (FrameworkElement)dependencyObject.GetValue(PositioningElementProperty); }
        public static void SetPositioningElement(DependencyObject dependencyObject, FrameworkElement value) { dependencyObject.SetValue(PositioningElementProperty, value); }

        /// <summary>
        /// Tears down the old registration before building the new one; when there is a new source,
        /// its ScrollViewer ancestor is used without a null check, so the source is expected to lie
        /// within a ScrollViewer.
        /// </summary>
        private static void PositioningElementChanged(FrameworkElement elemTarget, FrameworkElement elemOld, FrameworkElement elemNew)
        {
            ScrollViewer viewer = VisualTreeUtility.FindAncestor<ScrollViewer>(elemNew);

            if (elemOld != null)
            {
                ScrollViewer viewerOld = VisualTreeUtility.FindAncestor<ScrollViewer>(elemOld);
                SetPositionInfo(elemTarget, null);

                if (viewerOld != null)
                {
                    SetPositionTargetElement(viewerOld, null);
                    viewerOld.ScrollChanged -= new ScrollChangedEventHandler(Viewer_ScrollChanged);
                }
                elemTarget.Loaded -= new RoutedEventHandler(Target_Loaded);
            }

            if (elemNew != null)
            {
                // Both bounds are later measured in this common ancestor, so the difference
                // between them is exactly the distance the target must move.
                FrameworkElement elemAncestor = (FrameworkElement)elemNew.FindCommonVisualAncestor(elemTarget);
                PositionInfo info = new PositionInfo(elemAncestor, elemNew, elemTarget);
                SetPositionInfo(elemTarget, info);

                // The viewer's single PositionTargetElement slot is overwritten, so a second
                // target on the same viewer replaces the first.
                SetPositionTargetElement(viewer, elemTarget);
                viewer.ScrollChanged += new ScrollChangedEventHandler(Viewer_ScrollChanged);

                // Bounds taken before the target is loaded would not reflect layout, so the first
                // placement is deferred to Loaded.
                if (elemTarget.IsLoaded)
                    UpdateCurrentPosition(info);
                else
                    elemTarget.Loaded += new RoutedEventHandler(Target_Loaded);
            }
        }

        private static void Target_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement elemTarget = (FrameworkElement)sender;
            // Unsubscribes at once so the placement runs only on the first Loaded.
            elemTarget.Loaded -= new RoutedEventHandler(Target_Loaded);

            ScrollViewerPositionMappingUtility.UpdateCurrentPosition(ScrollViewerPositionMappingUtility.GetPositionInfo(elemTarget));
        }

        public static FrameworkElement GetSizeUpdatingElement(DependencyObject dependencyObject) { return (FrameworkElement)dependencyObject.GetValue(SizeUpdatingElementProperty); }
        public static void SetSizeUpdatingElement(DependencyObject dependencyObject, FrameworkElement value) { dependencyObject.SetValue(SizeUpdatingElementProperty, value); }

        /// <summary>
        /// This link only points the size element back at the target; it has no PositionInfo of its
        /// own, so a resize moves nothing unless PositioningElement has also been set on the
        /// target.
        /// </summary>
        private static void SizeUpdatingElementChanged(FrameworkElement elemTarget, FrameworkElement elemOld, FrameworkElement elemNew)
        {
            if (elemOld != null)
            {
                SetPositionTargetElement(elemOld, null);
                elemOld.SizeChanged -= new SizeChangedEventHandler(SizeUpdatingElement_SizeChanged);
            }

            if (elemNew != null)
            {
                SetPositionTargetElement(elemNew, elemTarget);
                elemNew.SizeChanged += SizeUpdatingElement_SizeChanged;
            }
        }

        /// <summary>
        /// Does nothing when the element has no target linked; a target without PositionInfo is
        /// ignored by UpdateCurrentPosition.
        /// </summary>
        private static void SizeUpdatingElement_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            FrameworkElement elemSizeUpdating = (FrameworkElement)sender;

            FrameworkElement elemTarget = ScrollViewerPositionMappingUtility.GetPositionTargetElement(elemSizeUpdating);
            if (elemTarget != null)
                ScrollViewerPositionMappingUtility.UpdateCurrentPosition(ScrollViewerPositionMappingUtility.GetPositionInfo(elemTarget));
        }

        private static void Viewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer viewer = (ScrollViewer)sender;

            ScrollViewerPositionMappingUtility.UpdateCurrentPosition
            (
                ScrollViewerPositionMappingUtility.GetPositionTargetElement(viewer).IfNotNull(x => ScrollViewerPositionMappingUtility.GetPositionInfo(x))
            );
        }

        /// <summary>
        /// A null info is skipped, which the event handlers rely on when a target has no
        /// PositioningElement.
        /// </summary>
        private static void UpdateCurrentPosition(PositionInfo info)
        {
            if (info != null)
            {
                Point pointNew = CalculateCurrentPosition(info);

                FrameworkElement elemTarget = info.Target;
                elemTarget.SetValue(Canvas.LeftProperty, pointNew.X);
                elemTarget.SetValue(Canvas.TopProperty, pointNew.Y);
            }
        }

        /// <summary>
        /// Adds to the target's current Left and Top the gap between the source and target bounds,
        /// so the target lands on the source. Example: Left 5, source X 100, target X 30 gives a
        /// new Left of 75, after which the two X values agree.
        /// </summary>
        private static Point CalculateCurrentPosition(PositionInfo info)
        {
            Rect rectSource = VisualTreeUtility.GetTransformedBounds(info.Source, info.Ancestor);
            Rect rectTarget = VisualTreeUtility.GetTransformedBounds(info.Target, info.Ancestor);

            // Canvas.Left and Canvas.Top default to NaN when unset, so an unset value is treated
            // as 0.
            double left = (double)info.Target.GetValue(Canvas.LeftProperty);
            if (double.IsNaN(left))
                left = 0.0;

            double top = (double)info.Target.GetValue(Canvas.TopProperty);
            if (double.IsNaN(top))
                top = 0.0;
            
            return new Point(left + rectSource.X - rectTarget.X, top + rectSource.Y - rectTarget.Y);
        }

        private static FrameworkElement GetPositionTargetElement(DependencyObject dependencyObject) { return (FrameworkElement)dependencyObject.GetValue(PositionTargetElementProperty); }
        private static void SetPositionTargetElement(DependencyObject dependencyObject, FrameworkElement value) { dependencyObject.SetValue(PositionTargetElementProperty, value); }

        private static PositionInfo GetPositionInfo(DependencyObject dependencyObject) { return (PositionInfo)dependencyObject.GetValue(PositionInfoProperty); }
        private static void SetPositionInfo(DependencyObject dependencyObject, PositionInfo value) { dependencyObject.SetValue(PositionInfoProperty, value); }

        /// <summary>
        /// Immutable triple stored on the target: the common ancestor used as the measuring frame,
        /// the source to follow and the target to move.
        /// </summary>
        private class PositionInfo
        {
            private readonly FrameworkElement m_elemAncestor;
            private readonly FrameworkElement m_elemSource;
            private readonly FrameworkElement m_elemTarget;

            public PositionInfo(FrameworkElement elemAncestor, FrameworkElement elemSource, FrameworkElement elemTarget)
            {
                m_elemAncestor = elemAncestor;
                m_elemSource = elemSource;
                m_elemTarget = elemTarget;
            }

            public FrameworkElement Ancestor { get { return m_elemAncestor; } }
            public FrameworkElement Source { get { return m_elemSource; } }
            public FrameworkElement Target { get { return m_elemTarget; } }
        }

        /// <summary>
        /// Set on the element to be moved; its value is the element to follow.
        /// </summary>
        public static readonly DependencyProperty PositioningElementProperty = DependencyPropertyUtility.RegisterAttached
        <
            FrameworkElement,
            FrameworkElement
        >
        (
            typeof(ScrollViewerPositionMappingUtility), "PositioningElement",
            null,
            PositioningElementChanged
        );

        /// <summary>
        /// Set on the moved element; its value is an element whose SizeChanged should reposition
        /// it.
        /// </summary>
        public static readonly DependencyProperty SizeUpdatingElementProperty = DependencyPropertyUtility.RegisterAttached
        <
            FrameworkElement,
            FrameworkElement
        >
        (
            typeof(ScrollViewerPositionMappingUtility), "SizeUpdatingElement",
            null,
            SizeUpdatingElementChanged
        );

        /// <summary>
        /// Stored on a ScrollViewer or size-updating element, pointing back at the one target it
        /// drives.
        /// </summary>
        private static readonly DependencyProperty PositionTargetElementProperty = DependencyPropertyUtility.RegisterAttached<FrameworkElement, FrameworkElement>
        (
            typeof(ScrollViewerPositionMappingUtility), "PositionTargetElement",
            null
        );

        /// <summary>
        /// Stored on the target; holds the PositionInfo built when its PositioningElement was set
        /// and is cleared when that is replaced.
        /// </summary>
        private static readonly DependencyProperty PositionInfoProperty = DependencyPropertyUtility.RegisterAttached<PositionInfo, FrameworkElement>
        (
            typeof(ScrollViewerPositionMappingUtility), "PositionInfo",
            null
        );
    }
}
