/*
 * Hosts a single UIElement, scales it by a percentage Zoom, and reports extent, viewport and
 * offset to an owning ScrollViewer through IScrollInfo, so that content larger than the view can
 * be scrolled. Zoom requests come from the mouse wheel, two-finger pinch gestures,
 * ZoomScrollManager events or direct sets of Zoom. Each request updates ZoomMode and Zoom under
 * scoped guard flags so the change handlers don't react, invalidates layout, and may queue an
 * offset correction through FinishZoom. MeasureOverride sizes the child from its attached
 * NaturalWidth/Height and Artwork margins, recomputes the extent, runs the queued correction and
 * then writes Zoom back from the measured size. ArrangeOverride clamps the offsets and places the
 * child. Bleed margins around the content can be inherited from ancestors through the
 * DescendantBleed attached properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// This element is similar to a ScrollViewer, but it allows its content to zoom in or out.
    /// </summary>
    [ContentProperty("Children")]
    public sealed class ZoomScrollViewer : FrameworkElement, IScrollInfo
    {
        #region Constants
        /// <summary>
        /// Wheel and zoom-manager step factors. Since 1.25 × 0.8 = 1, one step in followed by one
        /// step out returns to the same zoom unless a clamp to 100% or to the fit ratio intervened.
        /// </summary>
        private const double c_fZoomInMultiplier = 1.25;

        private const double c_fZoomOutMultiplier = .8;

        /// <summary>
        /// Smaller per-event factors for pinch gestures, because OnManipulationDelta fires
        /// repeatedly during one gesture. Each qualifying delta applies one factor.
        /// </summary>
        private const double c_fZoomInTouchMultiplier = 1.08;

        private const double c_fZoomOutTouchMultiplier = .92;

        /// <summary>
        /// Pixels moved by each LineLeft/Right/Up/Down call.
        /// </summary>
        private const int c_nLinePixelSize = 16;

        /// <summary>
        /// Tolerance for comparing zoom ratios and offsets. Values closer than 0.001 count as
        /// equal; for example, a current ratio of 0.9995 counts as already at full size in ZoomIn's
        /// clamp test.
        /// </summary>
        private const double c_fEpsilon = .001;

        /// <summary>
        /// Pixels per wheel notch, computed once from the system setting: with 3 wheel lines per
        /// notch it is 3 × 16 = 48.
        /// </summary>
        private static readonly int c_nWheelPixelSize = SystemParameters.WheelScrollLines * c_nLinePixelSize;
        #endregion

        /// <summary>
        /// Creates the child bookkeeping before subscribing to the children collection, so that
        /// CollectionChanged can immediately mirror additions into the visual and logical trees.
        /// Manipulation is enabled so pinch gestures reach OnManipulationDelta. The Loaded handler
        /// picks up inherited bleed values once the element is in a tree.
        /// </summary>
        public ZoomScrollViewer()
        {
            m_listVisualChildren = new List<Visual>();
            m_dictLastMeasurement = new Dictionary<UIElement, Size>();
            m_collChildren = ObservableCollectionUtility.Create<UIElement>();
            ((INotifyCollectionChanged)m_collChildren).CollectionChanged += new NotifyCollectionChangedEventHandler(Children_CollectionChanged);
            m_pointOffset = new Point();
            m_sbInMeasure = new Scoped<bool>();
            m_sbSettingZoom = new Scoped<bool>();
            m_sbSettingZoomMode = new Scoped<bool>();

            IsManipulationEnabled = true;

            this.Loaded += new RoutedEventHandler(ZoomScrollViewer_Loaded);
        }

        #region Overrides

        /// <summary>
        /// Visual children are served from m_listVisualChildren, which AddChild and RemoveChild
        /// keep in step with m_collChildren.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return m_listVisualChildren.Count; }
        }

        protected override Visual GetVisualChild(int nIndex)
        {
            return m_listVisualChildren[nIndex];
        }

        /// <summary>
        /// Logical children are enumerated directly from the children collection.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get { return m_collChildren.GetEnumerator(); }
        }

        /// <summary>
        /// Content property. Assigning a new collection first removes every current child; the list
        /// is copied before this because RemoveChild mutates m_collChildren during the loop. It
        /// then moves the change handler and adds the new items. The value must be an
        /// ObservableCollection&lt;UIElement&gt;, and each item must be a UIElement that is not
        /// already hosted.
        /// </summary>
        public IList Children
        {
            get { return m_collChildren; }
            set
            {
                Verify.IsTrue(value is ObservableCollection<UIElement>);

                RemoveChildren(new List<UIElement>(m_collChildren));

                ((INotifyCollectionChanged)m_collChildren).CollectionChanged -= new NotifyCollectionChangedEventHandler(Children_CollectionChanged);
                this.AddChildren(value);
                m_collChildren = (ObservableCollection<UIElement>)value;
                ((INotifyCollectionChanged)m_collChildren).CollectionChanged += new NotifyCollectionChangedEventHandler(Children_CollectionChanged);
            }
        }

        /// <summary>
        /// Zooms toward the pointer on each wheel notch unless MouseWheelZoomRequiresCtrlKey is
        /// set, in which case Ctrl must be held. The event is marked handled either way, so it
        /// never routes on to an enclosing handler.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (!MouseWheelZoomRequiresCtrlKey || (Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                HandleMouseWheelZoom(e);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Layout runs only while IsStopped is false and the viewer has a logical parent, and it
        /// expects exactly one child. The full available size is always returned, so the viewer
        /// fills its slot whatever the content size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (!IsStopped)
            {
                if (Parent != null)
                {
                    Verify.IsTrue(m_collChildren.Count == 1);
                    Verify.IsTrue(!m_sbInMeasure.Value);
                    // m_sbInMeasure relaxes the offset checks in GetChildRectForZoomMode and
                    // GetChildRectForFitMode during measure, because offsets may be out of step
                    // here until ArrangeOverride clamps them.
                    using (m_sbInMeasure.SetValue(true))
                    {
                        if (m_bShowDebug)
                            Console.WriteLine("ZSV.MeasureOverride {0}", availableSize);

                        // A changed viewport needs new scroll bounds. If the content was in None
                        // mode at or below 100% and the previous extent fits inside the new size,
                        // Zoom is reset to 100 and the mode switches to Fit. The guard flags keep
                        // both change handlers from reacting to these writes.
                        if (m_sizeViewport != availableSize)
                        {
                            if (ZoomMode == StandardZoomMode.None && Zoom <= 100 && m_sizeExtent.Width <= availableSize.Width && m_sizeExtent.Height <= availableSize.Height)
                            {
                                Verify.IsTrue(!m_sbSettingZoom.Value);
                                using (m_sbSettingZoom.SetValue(true))
                                {
                                    Zoom = 100;
                                }

                                Verify.IsTrue(!m_sbSettingZoomMode.Value);
                                using (m_sbSettingZoomMode.SetValue(true))
                                {
                                    ZoomMode = StandardZoomMode.Fit;
                                }
                            }
                            m_sizeViewport = availableSize;
                            m_bNeedsScrollInvalidation = true;
                            m_bNeedsScrollBoundsCheck = true;
                        }

                        // Propagate the measurement pass through the hierarchy.
                        Rect rectChildren = Rect.Empty;
                        // Each child is measured at the rect its zoom mode calls for. The size is
                        // cached in m_dictLastMeasurement so the zoom can be read back from it
                        // below.
                        foreach (UIElement child in m_collChildren)
                        {
                            Rect rectChild = GetChildRect(availableSize, child);
                            m_dictLastMeasurement[child] = rectChild.Size;
                            child.Measure(rectChild.Size);
                            rectChildren = Union(rectChildren, rectChild);
                        }

                        // Careful! We use the post-hierarchy measurement (possibly different from the current child measurements) to produce the extent.
                        Rect rectExtent = GetExtentRect(rectChildren, availableSize);
                        if (m_sizeExtent != rectExtent.Size)
                        {
                            m_sizeExtent = rectExtent.Size;
                            m_bNeedsScrollBoundsCheck = true;
                            m_bNeedsScrollInvalidation = true;
                        }

                        // Execute any queued scroll-to-zoom handling.
                        if (m_fnScrollToZoom != null)
                        {
                            // Runs the offset correction queued by FinishZoom. This happens after
                            // m_sizeExtent reflects the new zoom, because SetHorizontalOffset and
                            // SetVerticalOffset clamp against the extent. The correction is
                            // cleared afterwards so it runs only once.
                            m_fnScrollToZoom();
                            m_fnScrollToZoom = null;
                        }

                        // Update the value of zoom to match whatever the measured extent is.
                        if (m_collChildren.Count != 0 && m_dictLastMeasurement[m_collChildren[0]].Width != 0 && m_dictLastMeasurement[m_collChildren[0]].Height != 0 && GetNaturalWidth(m_collChildren[0]) != 0 && GetNaturalHeight(m_collChildren[0]) != 0)
                        {
                            // Zoom is rewritten from the child's measured size so that in Fit mode
                            // it shows the actual fitted percentage. This is skipped while the
                            // cached or natural size is zero. Example: a fitted 480 × 300 for a
                            // natural 960 × 600 gives Zoom 50.
                            Verify.IsTrue(!m_sbSettingZoom.Value);
                            using (m_sbSettingZoom.SetValue(true))
                            {
                                Zoom = ComputeChildZoom(m_collChildren[0], m_dictLastMeasurement[m_collChildren[0]]) * 100;
                            }
                        }

                        // Requests a new arrange so offsets can be clamped against the new extent.
                        // This only happens when a ScrollOwner exists; otherwise the flag stays
                        // set for a later pass.
                        if (m_bNeedsScrollInvalidation)
                        {
                            InvalidateScrollInfo(ScrollInvalidationOptions.InvalidateArrange);
                        }

                        if (m_bShowDebug)
                            Console.WriteLine("ZSV.MeasureOverride rectExtent={0}, m_sizeViewport={1}, m_pointOffset={2}", rectExtent, m_sizeViewport, m_pointOffset);
                    }
                }
            }
            return availableSize;
        }

        /// <summary>
        /// First clamps the offsets if measure flagged it, so the child rects computed next use
        /// in-range offsets. Each child is then arranged at the same kind of rect measure used, and
        /// the extent is recomputed.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (!IsStopped)
            {
                if (Parent != null)
                {
                    Verify.IsTrue(m_collChildren.Count == 1);

                    if (m_bShowDebug)
                        Console.WriteLine("ZSV.ArrangeOverride {0}", finalSize);

                    if (m_bNeedsScrollBoundsCheck)
                    {
                        EnforceScrollBounds();
                        m_bNeedsScrollBoundsCheck = false;
                    }

                    // Propagate the arrange pass through the hierarchy.
                    Rect rectChildren = Rect.Empty;
                    foreach (UIElement child in m_collChildren)
                    {
                        Rect rectChild = GetChildRect(finalSize, child);
                        m_dictLastMeasurement[child] = rectChild.Size;
                        child.Arrange(rectChild);
                        rectChildren = Union(rectChildren, rectChild);
                    }

                    {
                        // Careful! We use the post-hierarchy arrangement (possibly different from the current child arrangements) to produce the extent.
                        Rect rectExtent = GetExtentRect(rectChildren, finalSize);
                        // A changed extent here passes ScrollInvalidationOptions.None, so the
                        // owner is notified but no further arrange is requested from this pass.
                        if (m_sizeExtent != rectExtent.Size)
                        {
                            m_sizeExtent = rectExtent.Size;
                            m_bNeedsScrollInvalidation = true;
                        }

                        if (m_bNeedsScrollInvalidation)
                        {
                            InvalidateScrollInfo(ScrollInvalidationOptions.None);
                        }

                        if (m_bShowDebug)
                            Console.WriteLine("ZSV.ArrangeOverride rectExtent={0}, m_sizeViewport={1}, m_pointOffset={2}", rectExtent, m_sizeViewport, m_pointOffset);
                    }
                }
            }
            return finalSize;
        }

        /// <summary>
        /// Fills the viewport rectangle with Background, which is transparent by default. The child
        /// draws itself as a visual child, not here.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background, null, new Rect(m_sizeViewport));
        }

        #endregion
        #region Helpers

        /// <summary>
        /// Returns the zoom ratio (1 = 100%) that a child of the given outer size represents.
        /// Artwork margins are removed from each axis, the remainder is divided by the natural
        /// size, and the smaller axis wins. Example: size 500 × 300, artwork left and right 10
        /// each, natural 240 × 200 gives min(480/240, 300/200) = 1.5. A zero natural dimension
        /// yields 0.
        /// </summary>
        private double ComputeChildZoom(UIElement child, Size sizeChild)
        {
            double fZoom1 = GetNaturalWidth(child) == 0 ? 0 : Math.Max(sizeChild.Width - GetArtworkLeft(child) - GetArtworkRight(child), 0) / GetNaturalWidth(child);
            double fZoom2 = GetNaturalHeight(child) == 0 ? 0 : Math.Max(sizeChild.Height - GetArtworkTop(child) - GetArtworkBottom(child), 0) / GetNaturalHeight(child);
            return Math.Min(fZoom1, fZoom2);
        }

        /// <summary>
        /// Clamps each offset into [0, extent − viewport], or to 0 when the content is smaller than
        /// the viewport, and flags a scroll-info refresh when a value moves. Example: extent width
        /// 1000 with viewport 400 allows 0..600, so an offset of 700 becomes 600.
        /// </summary>
        private void EnforceScrollBounds()
        {
            double fOffsetX = Math.Min(Math.Max(m_pointOffset.X, 0), Math.Max(m_sizeExtent.Width - m_sizeViewport.Width, 0));
            if (m_pointOffset.X != fOffsetX)
            {
                m_pointOffset.X = fOffsetX;
                m_bNeedsScrollInvalidation = true;
            }

            double fOffsetY = Math.Min(Math.Max(m_pointOffset.Y, 0), Math.Max(m_sizeExtent.Height - m_sizeViewport.Height, 0));
            if (m_pointOffset.Y != fOffsetY)
            {
                m_pointOffset.Y = fOffsetY;
                m_bNeedsScrollInvalidation = true;
            }
        }

        /// <summary>
        /// Grows the union of the child rects by the bleed margins on each side to form the
        /// scrollable extent. In Fit mode the extent is capped at the viewport, so nothing can
        /// scroll. Fit-mode rects start at BleedLeft/BleedTop plus a non-negative centering offset,
        /// so the checked X and Y stay non-negative after the bleed is subtracted.
        /// </summary>
        private Rect GetExtentRect(Rect rectChildren, Size sizeViewport)
        {
            Rect rect = rectChildren;
            rect.X -= BleedLeft;
            rect.Y -= BleedTop;
            rect.Width += BleedLeft + BleedRight;
            rect.Height += BleedTop + BleedBottom;

            if (ZoomMode == StandardZoomMode.Fit)
            {
                Verify.IsTrue(rect.X >= 0);
                Verify.IsTrue(rect.Y >= 0);
                rect.Width = Math.Min(rect.Width, sizeViewport.Width);
                rect.Height = Math.Min(rect.Height, sizeViewport.Height);
            }

            return rect;
        }

        private Rect GetChildRect(Size sizeViewport, UIElement child)
        {
            return GetChildRect(sizeViewport, child, Zoom);
        }

        /// <summary>
        /// Picks the child's rect by ZoomMode. None sizes the child at fZoom percent and applies
        /// the scroll offset; Fit shrinks it into the space inside the bleed margins; any other
        /// mode throws. The overload above uses the current Zoom, while ZoomPropertyChanged passes
        /// the old value to capture the pre-zoom rect.
        /// </summary>
        private Rect GetChildRect(Size sizeViewport, UIElement child, double fZoom)
        {
            switch (ZoomMode)
            {
                case StandardZoomMode.None:
                    {
                        Size sizeChild = GetChildSizeForZoomMode(child, fZoom);
                        return GetChildRectForZoomMode(child, sizeChild, GetAvailableSize(sizeViewport));
                    }
                case StandardZoomMode.Fit:
                    {
                        Size sizeChild = GetChildSizeForFitMode(child, GetAvailableSize(sizeViewport));
                        return GetChildRectForFitMode(child, sizeChild, GetAvailableSize(sizeViewport));
                    }
                default:
                    throw new InvalidOperationException("ZoomScrollViewer only supports StandardZoomMode.None and StandardZoomMode.Fit");
            }
        }

        /// <summary>
        /// Room left for content after the bleed margins, never negative. Example: a viewport 800
        /// wide with BleedLeft 20 and BleedRight 30 leaves 750.
        /// </summary>
        private Size GetAvailableSize(Size sizeViewport)
        {
            return new Size(Math.Max(sizeViewport.Width - BleedLeft - BleedRight, 0), Math.Max(sizeViewport.Height - BleedTop - BleedBottom, 0));
        }

        /// <summary>
        /// Centers a child that is smaller than the available space, otherwise pins it to the bleed
        /// edge, then shifts it left and up by the scroll offset. Example: 750 available and a
        /// 550-wide child give a centering offset of 100, so X = BleedLeft + 100 − offset.X.
        /// Outside measure, an axis that is being centered must have a zero offset, or the method
        /// throws.
        /// </summary>
        private Rect GetChildRectForZoomMode(UIElement child, Size sizeChild, Size sizeAvailable)
        {
            double fCenteringOffsetX = Math.Max((sizeAvailable.Width - sizeChild.Width) / 2, 0);
            double fCenteringOffsetY = Math.Max((sizeAvailable.Height - sizeChild.Height) / 2, 0);

            if (!m_sbInMeasure.Value && ((fCenteringOffsetX >= .1 && Math.Abs(m_pointOffset.X) >= c_fEpsilon) || (fCenteringOffsetY >= .1 && Math.Abs(m_pointOffset.Y) >= c_fEpsilon)))
            {
                string strMessage = StringUtility.FormatInvariant("fCenteringOffsetX ({0}) >= 0.1 && Math.Abs(m_pointOffset.X ({1})) >= c_fEpsilon ({2})", fCenteringOffsetX, m_pointOffset.X, c_fEpsilon) + " && " + StringUtility.FormatInvariant("fCenteringOffsetY ({0}) >= 0.1 && Math.Abs(m_pointOffset.Y ({1})) >= c_fEpsilon ({2})", fCenteringOffsetY, m_pointOffset.Y, c_fEpsilon);
                throw new InvalidOperationException(strMessage);
            }

            double fX = BleedLeft + fCenteringOffsetX;
            double fY = BleedTop + fCenteringOffsetY;
            return new Rect(new Point(fX - m_pointOffset.X, fY - m_pointOffset.Y), sizeChild);
        }

        /// <summary>
        /// Places the child centered inside the bleed margins with no scrolling. Outside measure,
        /// any non-zero offset throws, which is why the offset setters switch ZoomMode to None when
        /// they move.
        /// </summary>
        private Rect GetChildRectForFitMode(UIElement child, Size sizeChild, Size sizeAvailable)
        {
            double fCenteringOffsetX = Math.Max((sizeAvailable.Width - sizeChild.Width) / 2, 0);
            double fCenteringOffsetY = Math.Max((sizeAvailable.Height - sizeChild.Height) / 2, 0);

            if (!m_sbInMeasure.Value && (Math.Abs(m_pointOffset.X) >= c_fEpsilon || Math.Abs(m_pointOffset.Y) >= c_fEpsilon))
            {
                throw new InvalidOperationException(StringUtility.FormatInvariant("Math.Abs(m_pointOffset.X ({0})) >= c_fEpsilon ({2}) || Math.Abs(m_pointOffset.Y ({1})) >= c_fEpsilon ({2})", m_pointOffset.X, m_pointOffset.Y, c_fEpsilon));
            }

            double fX = BleedLeft + fCenteringOffsetX;
            double fY = BleedTop + fCenteringOffsetY;
            return new Rect(new Point(fX, fY), sizeChild);
        }

        /// <summary>
        /// Outer size at fZoom percent: the natural size is scaled and the artwork margins are
        /// added unscaled. Example: natural width 400 at Zoom 150 with 10-pixel artwork on each
        /// side gives 620.
        /// </summary>
        private Size GetChildSizeForZoomMode(UIElement child, double fZoom)
        {
            double fWidth = GetNaturalWidth(child) * fZoom / 100 + GetArtworkLeft(child) + GetArtworkRight(child);
            double fHeight = GetNaturalHeight(child) * fZoom / 100 + GetArtworkTop(child) + GetArtworkBottom(child);
            return new Size(fWidth, fHeight);
        }

        /// <summary>
        /// Largest ratio at which the child fits on both axes, capped at 1, so fitting never
        /// enlarges content past its natural size.
        /// </summary>
        private double GetChildFitZoom(UIElement child, Size sizeAvailable)
        {
            double fZoomWidth, fZoomHeight;
            GetChildFitZooms(child, sizeAvailable, out fZoomWidth, out fZoomHeight);
            return Math.Min(Math.Min(fZoomWidth, fZoomHeight), 1);
        }

        /// <summary>
        /// Per-axis ratios of the room left after artwork margins to the natural size. Negative
        /// room is floored at 0.
        /// </summary>
        private void GetChildFitZooms(UIElement child, Size sizeAvailable, out double fZoomWidth, out double fZoomHeight)
        {
            double fWidthAvailable = Math.Max(sizeAvailable.Width - GetArtworkLeft(child) - GetArtworkRight(child), 0);
            double fHeightAvailable = Math.Max(sizeAvailable.Height - GetArtworkTop(child) - GetArtworkBottom(child), 0);
            fZoomWidth = Math.Max(fWidthAvailable / GetNaturalWidth(child), 0);
            fZoomHeight = Math.Max(fHeightAvailable / GetNaturalHeight(child), 0);
        }

        /// <summary>
        /// Outer size for Fit mode. When both ratios are at least 1 the child keeps its natural
        /// size. Otherwise the tighter axis fills the available space and the other axis scales by
        /// the same ratio. Example: 600 × 400 available and natural 800 × 400 with no artwork give
        /// ratios 0.75 and 1, so the result is 600 × 300. Equal ratios below 1 return the available
        /// size itself.
        /// </summary>
        private Size GetChildSizeForFitMode(UIElement child, Size sizeAvailable)
        {
            double fZoomWidth, fZoomHeight;
            GetChildFitZooms(child, sizeAvailable, out fZoomWidth, out fZoomHeight);

            if (Math.Min(fZoomWidth, fZoomHeight) >= 1)
            {
                return new Size(GetNaturalWidth(child) + GetArtworkLeft(child) + GetArtworkRight(child), GetNaturalHeight(child) + GetArtworkTop(child) + GetArtworkBottom(child));
            }

            if (fZoomWidth < fZoomHeight)
            {
                return new Size(sizeAvailable.Width, fZoomWidth * GetNaturalHeight(child) + GetArtworkTop(child) + GetArtworkBottom(child));
            }

            if (fZoomHeight < fZoomWidth)
            {
                return new Size(fZoomHeight * GetNaturalWidth(child) + GetArtworkLeft(child) + GetArtworkRight(child), sizeAvailable.Height);
            }

            return sizeAvailable;
        }

        /// <summary>
        /// Mirrors collection changes into the visual and logical trees. A Replace carries both old
        /// and new items and is handled as a removal followed by an addition.
        /// </summary>
        void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RemoveChildren(EnumerableUtility.EmptyIfNull(e.OldItems));
            AddChildren(EnumerableUtility.EmptyIfNull(e.NewItems));
        }

        /// <summary>
        /// Adds the element to m_collChildren only when it is absent, so a call triggered by that
        /// collection's own CollectionChanged does not add a duplicate. A zero size is seeded in
        /// the measurement cache so MeasureOverride can read it before the first measure.
        /// </summary>
        private void AddChild(UIElement element)
        {
            if (!m_collChildren.Contains(element))
            {
                m_collChildren.Add(element);
            }

            AddVisualChild(element);
            AddLogicalChild(element);
            m_listVisualChildren.Add(element);
            m_dictLastMeasurement.Add(element, new Size());
        }

        /// <summary>
        /// Undoes AddChild. Removing from m_collChildren only when present avoids a second removal
        /// when the call came from that collection's own change notification.
        /// </summary>
        private void RemoveChild(UIElement element)
        {
            if (m_collChildren.Contains(element))
            {
                m_collChildren.Remove(element);
            }

            RemoveVisualChild(element);
            RemoveLogicalChild(element);
            m_listVisualChildren.Remove(element);
            m_dictLastMeasurement.Remove(element);
        }

        /// <summary>
        /// Each item must be a UIElement that is not already a visual child. These checks run
        /// before AddChild, whose Dictionary.Add would otherwise throw on a duplicate key.
        /// </summary>
        private void AddChildren(System.Collections.IEnumerable seq)
        {
            foreach (Object o in seq)
            {
                Verify.IsTrue(o is UIElement);
                Verify.IsTrue(!m_listVisualChildren.Contains((UIElement)o));
                AddChild((UIElement)o);
            }
        }

        /// <summary>
        /// Each item must currently be hosted before it is removed.
        /// </summary>
        private void RemoveChildren(System.Collections.IEnumerable seq)
        {
            foreach (Object o in seq)
            {
                Verify.IsTrue(o is UIElement);
                Verify.IsTrue(m_listVisualChildren.Contains((UIElement)o));
                RemoveChild((UIElement)o);
            }
        }

        /// <summary>
        /// Bounding rectangle of two rects, treating Rect.Empty in the first argument as no rect,
        /// so folding from Rect.Empty over the children yields their bounds. Example: (0,0,10,10)
        /// and (5,5,10,10) give (0,0,15,15).
        /// </summary>
        private static Rect Union(Rect rectFirst, Rect rectSecond)
        {
            Rect rectUnion = rectSecond;
            if (rectFirst != Rect.Empty)
            {
                double fLeft = Math.Min(rectFirst.X, rectSecond.X);
                double fTop = Math.Min(rectFirst.Y, rectSecond.Y);
                rectUnion = new Rect { X = fLeft, Y = fTop, Width = Math.Max(rectFirst.Right, rectSecond.Right) - fLeft, Height = Math.Max(rectFirst.Bottom, rectSecond.Bottom) - fTop };
            }
            return rectUnion;
        }

        #endregion

        #region Layout Property: IsStopped

        /// <summary>
        /// While true, layout, zoom handling and zoom-manager requests are skipped, and measure and
        /// arrange simply return the size they were given.
        /// </summary>
        public static readonly DependencyProperty IsStoppedProperty = DependencyPropertyUtility.Register<bool, ZoomScrollViewer>("IsStopped", false);

        public bool IsStopped
        {
            get { return (bool)GetValue(IsStoppedProperty); }
            set { SetValue(IsStoppedProperty, value); }
        }

        #endregion

        #region Layout Property: Zoom

        /// <summary>
        /// Zoom percentage, where 100 means natural size. It binds two-way by default and is
        /// coerced to 100 when AllowZoom is false.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DependencyPropertyUtility.Register<double, ZoomScrollViewer>("Zoom", 100.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, x => x.ZoomPropertyChanged, viewer => viewer.CoerceZoomProperty);

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// Reacts to an outside change of Zoom; internal writes raise m_sbSettingZoom and return at
        /// once. A value at or below the fit ratio snaps to that ratio and switches to Fit, and
        /// anything higher switches to None. Example: with a fit of 0.6, setting 50 gives Zoom 60
        /// in Fit mode, while setting 150 keeps 150 in None mode and queues FinishZoom around the
        /// centre of the available area.
        /// </summary>
        void ZoomPropertyChanged(double fOldValue, double fNewValue)
        {
            if (m_sbSettingZoom.Value)
                return;

            if (IsStopped)
                return;

            if (m_collChildren.Count != 0 && Parent != null && AllowZoom)
            {
                // The fit ratio is floored at 0.01 so that a tiny or empty viewport still gives a
                // usable lower bound. The rect is taken at the old zoom so FinishZoom can locate
                // the view centre in the content as it was before the change.
                double fFitValue = Math.Max(GetChildFitZoom(m_collChildren[0], GetAvailableSize(m_sizeViewport)), .01);
                double fCurrentValue = fOldValue / 100;

                Size sizeAvailable = GetAvailableSize(m_sizeViewport);
                Rect rectChild = GetChildRect(m_sizeViewport, m_collChildren[0], fOldValue);

                // Toggle the zoom mode if crossing the fit threshold.
                double fTargetValue;
                StandardZoomMode standardZoomMode;
                if (fNewValue / 100 <= fFitValue)
                {
                    fTargetValue = fFitValue;
                    standardZoomMode = StandardZoomMode.Fit;
                }
                else
                {
                    fTargetValue = fNewValue / 100;
                    standardZoomMode = StandardZoomMode.None;
                }

                Verify.IsTrue(!m_sbSettingZoomMode.Value);
                using (m_sbSettingZoomMode.SetValue(true))
                {
                    ZoomMode = standardZoomMode;
                }

                // Clamp to the next mode if near the fit threshold.
                Verify.IsTrue(!m_sbSettingZoom.Value);
                using (m_sbSettingZoom.SetValue(true))
                {
                    Zoom = fTargetValue * 100;
                }

                this.InvalidateMeasure();
                this.InvalidateArrange();

                // No offset correction is queued when the result equals the fit ratio, because Fit
                // mode requires zero offsets.
                if (Math.Abs(fTargetValue - fFitValue) > c_fEpsilon)
                {
                    FinishZoom(m_collChildren[0], rectChild, fCurrentValue, BleedLeft + sizeAvailable.Width / 2, BleedTop + sizeAvailable.Height / 2);
                }
            }
        }

        private object CoerceZoomProperty(double input)
        {
            return AllowZoom ? input : 100;
        }

        #endregion

        #region Layout Property: AllowZoom

        /// <summary>
        /// Gate for zooming, read by both coercion callbacks and both property-changed handlers.
        /// </summary>
        public static readonly DependencyProperty AllowZoomProperty = DependencyPropertyUtility.Register<bool, ZoomScrollViewer>("AllowZoom", true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault);

        public bool AllowZoom
        {
            get { return (bool)GetValue(AllowZoomProperty); }
            set { SetValue(AllowZoomProperty, value); }
        }

        #endregion

        #region Layout Property: ZoomMode

        /// <summary>
        /// Fit, the default, shrinks content to the viewport with no scrolling; None sizes it at
        /// Zoom percent and allows scrolling. The value is coerced to Fit when AllowZoom is false.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty = DependencyPropertyUtility.Register<StandardZoomMode, ZoomScrollViewer>("ZoomMode", StandardZoomMode.Fit, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, x => x.ZoomModePropertyChanged, viewer => viewer.CoerceZoomModeProperty);

        public StandardZoomMode ZoomMode
        {
            get { return (StandardZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>
        /// Only outside changes reach the layout request, because internal writes raise
        /// m_sbSettingZoomMode. The new layout then rewrites Zoom from the resulting child size.
        /// </summary>
        void ZoomModePropertyChanged(StandardZoomMode oldValue, StandardZoomMode newValue)
        {
            if (m_sbSettingZoomMode.Value)
                return;

            if (IsStopped)
                return;

            if (m_collChildren.Count != 0 && Parent != null && AllowZoom)
            {
                this.InvalidateMeasure();
                this.InvalidateArrange();
            }
        }

        private object CoerceZoomModeProperty(StandardZoomMode input)
        {
            return AllowZoom ? input : StandardZoomMode.Fit;
        }

        #endregion

        #region Layout Property: ZoomScrollManager

        /// <summary>
        /// Optional source of zoom-in and zoom-out commands.
        /// </summary>
        public static readonly DependencyProperty ZoomScrollManagerProperty = DependencyPropertyUtility.Register<ZoomScrollManager, ZoomScrollViewer>("ZoomScrollManager", null, x => x.ZoomScrollManagerPropertyChanged);

        public ZoomScrollManager ZoomScrollManager
        {
            get { return (ZoomScrollManager)GetValue(ZoomScrollManagerProperty); }
            set { SetValue(ZoomScrollManagerProperty, value); }
        }

        /// <summary>
        /// Moves the zoom event subscriptions from the old manager to the new one, so only the
        /// current manager drives this viewer.
        /// </summary>
        void ZoomScrollManagerPropertyChanged(ZoomScrollManager oldValue, ZoomScrollManager newValue)
        {
            if (oldValue != null)
            {
                oldValue.ZoomInRequested -= ZoomViewerManager_ZoomInRequested;
                oldValue.ZoomOutRequested -= ZoomViewerManager_ZoomOutRequested;
            }
            if (newValue != null)
            {
                newValue.ZoomInRequested += ZoomViewerManager_ZoomInRequested;
                newValue.ZoomOutRequested += ZoomViewerManager_ZoomOutRequested;
            }
        }

        /// <summary>
        /// Manager requests zoom around the centre of the area inside the bleed margins, as if the
        /// pointer were there.
        /// </summary>
        void ZoomViewerManager_ZoomInRequested(object sender, EventArgs e)
        {
            if (!IsStopped && m_collChildren.Count != 0)
            {
                Size sizeAvailable = GetAvailableSize(m_sizeViewport);
                ZoomIn(m_collChildren[0], BleedLeft + sizeAvailable.Width / 2, BleedTop + sizeAvailable.Height / 2);
            }
        }

        void ZoomViewerManager_ZoomOutRequested(object sender, EventArgs e)
        {
            if (!IsStopped && m_collChildren.Count != 0)
            {
                Size sizeAvailable = GetAvailableSize(m_sizeViewport);
                ZoomOut(m_collChildren[0], BleedLeft + sizeAvailable.Width / 2, BleedTop + sizeAvailable.Height / 2);
            }
        }
        #endregion

        #region Layout Property: Background

        /// <summary>
        /// Brush that OnRender paints across the viewport.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyPropertyUtility.Register<Brush, ZoomScrollViewer>("Background", Brushes.Transparent);

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        #endregion

        #region Layout Properties: BleedLeft, BleedTop, BleedRight, BleedBottom

        /// <summary>
        /// Bleed margins pad the content inside the viewport and are added to the extent. Changing
        /// one remeasures and rearranges the viewer.
        /// </summary>
        public static readonly DependencyProperty BleedLeftProperty = DependencyPropertyUtility.Register<double, ZoomScrollViewer>("BleedLeft", 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

        public double BleedLeft
        {
            get { return (double)GetValue(BleedLeftProperty); }
            set { SetValue(BleedLeftProperty, value); }
        }

        public static readonly DependencyProperty BleedTopProperty = DependencyPropertyUtility.Register<double, ZoomScrollViewer>("BleedTop", 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

        public double BleedTop
        {
            get { return (double)GetValue(BleedTopProperty); }
            set { SetValue(BleedTopProperty, value); }
        }

        public static readonly DependencyProperty BleedRightProperty = DependencyPropertyUtility.Register<double, ZoomScrollViewer>("BleedRight", 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

        public double BleedRight
        {
            get { return (double)GetValue(BleedRightProperty); }
            set { SetValue(BleedRightProperty, value); }
        }

        public static readonly DependencyProperty BleedBottomProperty = DependencyPropertyUtility.Register<double, ZoomScrollViewer>("BleedBottom", 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

        public double BleedBottom
        {
            get { return (double)GetValue(BleedBottomProperty); }
            set { SetValue(BleedBottomProperty, value); }
        }

        #endregion

        #region Layout Property: MouseWheelZoomRequiresCtrlKey

        /// <summary>
        /// When true, the wheel zooms only while Ctrl is held.
        /// </summary>
        public static readonly DependencyProperty MouseWheelZoomRequiresCtrlKeyProperty = DependencyPropertyUtility.Register<bool, ZoomScrollViewer>("MouseWheelZoomRequiresCtrlKey", false);

        public bool MouseWheelZoomRequiresCtrlKey
        {
            get { return (bool)GetValue(MouseWheelZoomRequiresCtrlKeyProperty); }
            set { SetValue(MouseWheelZoomRequiresCtrlKeyProperty, value); }
        }

        #endregion

        #region Intermediate Property: NaturalWidth, NaturalHeight

        /// <summary>
        /// Attached to the child: its unscaled content width, against which zoom ratios are
        /// computed. A change remeasures and rearranges the parent, and the change callback writes
        /// a line to the console.
        /// </summary>
        public static readonly DependencyProperty NaturalWidthProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "NaturalWidth", 0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange,
            NaturalWidthChanged);

        public static double GetNaturalWidth(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(NaturalWidthProperty);
        }

        public static void SetNaturalWidth(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(NaturalWidthProperty, value);
        }

        private static void NaturalWidthChanged(UIElement element, double fOld, double fNew)
        {
            Console.WriteLine("NaturalWidthChanged: Element={0}, OldValue={1}, NewValue={2}", element.GetHashCode(), fOld, fNew);
        }

        public static readonly DependencyProperty NaturalHeightProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "NaturalHeight", 0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange,
            NaturalHeightChanged);

        public static double GetNaturalHeight(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(NaturalHeightProperty);
        }

        public static void SetNaturalHeight(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(NaturalHeightProperty, value);
        }

        private static void NaturalHeightChanged(UIElement element, double fOld, double fNew)
        {
            Console.WriteLine("NaturalHeightChanged: Element={0}, OldValue={1}, NewValue={2}", element.GetHashCode(), fOld, fNew);
        }

        #endregion

        #region Intermediate Property: ArtworkLeft, ArtworkTop, ArtworkRight, ArtworkBottom

        /// <summary>
        /// Attached to the child: fixed margins around the scaled content. They are added to the
        /// child's size unscaled and removed before a zoom ratio is computed.
        /// </summary>
        public static readonly DependencyProperty ArtworkLeftProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "ArtworkLeft", 0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange);

        public static double GetArtworkLeft(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(ArtworkLeftProperty);
        }

        public static void SetArtworkLeft(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(ArtworkLeftProperty, value);
        }

        public static readonly DependencyProperty ArtworkTopProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "ArtworkTop", 0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange);

        public static double GetArtworkTop(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(ArtworkTopProperty);
        }

        public static void SetArtworkTop(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(ArtworkTopProperty, value);
        }

        public static readonly DependencyProperty ArtworkRightProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "ArtworkRight", 0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange);

        public static double GetArtworkRight(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(ArtworkRightProperty);
        }

        public static void SetArtworkRight(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(ArtworkRightProperty, value);
        }

        public static readonly DependencyProperty ArtworkBottomProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "ArtworkBottom", 0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange);

        public static double GetArtworkBottom(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(ArtworkBottomProperty);
        }

        public static void SetArtworkBottom(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(ArtworkBottomProperty, value);
        }

        #endregion

        #region Not Intermediate Property: DescendantBleedLeft, DescendantBleedTop, DescendantBleedRight, DescendantBleedBottom

        /// <summary>
        /// NaN means unset. Setting a number on any element copies it into the matching Bleed
        /// property of each ZoomScrollViewer found below that element. Viewers loaded later pick
        /// the value up from an ancestor in ZoomScrollViewer_Loaded.
        /// </summary>
        public static readonly DependencyProperty DescendantBleedLeftProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "DescendantBleedLeft", double.NaN, DescendantBleedLeftChanged);

        public static double GetDescendantBleedLeft(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(DescendantBleedLeftProperty);
        }

        public static void SetDescendantBleedLeft(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(DescendantBleedLeftProperty, value);
        }

        public static readonly DependencyProperty DescendantBleedTopProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "DescendantBleedTop", double.NaN, DescendantBleedTopChanged);

        public static double GetDescendantBleedTop(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(DescendantBleedTopProperty);
        }

        public static void SetDescendantBleedTop(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(DescendantBleedTopProperty, value);
        }

        public static readonly DependencyProperty DescendantBleedRightProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "DescendantBleedRight", double.NaN, DescendantBleedRightChanged);

        public static double GetDescendantBleedRight(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(DescendantBleedRightProperty);
        }

        public static void SetDescendantBleedRight(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(DescendantBleedRightProperty, value);
        }

        public static readonly DependencyProperty DescendantBleedBottomProperty = DependencyPropertyUtility.RegisterAttached<double, UIElement>(typeof(ZoomScrollViewer), "DescendantBleedBottom", double.NaN, DescendantBleedBottomChanged);

        public static double GetDescendantBleedBottom(DependencyObject dependencyObject)
        {
            return (double)dependencyObject.GetValue(DescendantBleedBottomProperty);
        }

        public static void SetDescendantBleedBottom(DependencyObject dependencyObject, double value)
        {
            dependencyObject.SetValue(DescendantBleedBottomProperty, value);
        }

        /// <summary>
        /// A reset to NaN is ignored, so descendant viewers keep the bleed they last received.
        /// </summary>
        private static void DescendantBleedLeftChanged(UIElement element, double fOld, double fNew)
        {
            if (!double.IsNaN(fNew))
            {
                foreach (ZoomScrollViewer zoomScrollViewer in VisualTreeUtility.FindDescendants<ZoomScrollViewer>(element, TreeTraversal.MultipleLevels))
                {
                    zoomScrollViewer.BleedLeft = GetDescendantBleedLeft(element);
                }
            }
        }

        private static void DescendantBleedTopChanged(UIElement element, double fOld, double fNew)
        {
            if (!double.IsNaN(fNew))
            {
                foreach (ZoomScrollViewer zoomScrollViewer in VisualTreeUtility.FindDescendants<ZoomScrollViewer>(element, TreeTraversal.MultipleLevels))
                {
                    zoomScrollViewer.BleedTop = GetDescendantBleedTop(element);
                }
            }
        }

        private static void DescendantBleedRightChanged(UIElement element, double fOld, double fNew)
        {
            if (!double.IsNaN(fNew))
            {
                foreach (ZoomScrollViewer zoomScrollViewer in VisualTreeUtility.FindDescendants<ZoomScrollViewer>(element, TreeTraversal.MultipleLevels))
                {
                    zoomScrollViewer.BleedRight = GetDescendantBleedRight(element);
                }
            }
        }

        private static void DescendantBleedBottomChanged(UIElement element, double fOld, double fNew)
        {
            if (!double.IsNaN(fNew))
            {
                foreach (ZoomScrollViewer zoomScrollViewer in VisualTreeUtility.FindDescendants<ZoomScrollViewer>(element, TreeTraversal.MultipleLevels))
                {
                    zoomScrollViewer.BleedBottom = GetDescendantBleedBottom(element);
                }
            }
        }

        #endregion

        /// <summary>
        /// Pulls each bleed side from the ancestor that FindAncestor reports with a non-NaN
        /// DescendantBleed value, covering viewers created after the value was set. Sides with no
        /// such ancestor keep their current bleed.
        /// </summary>
        private void ZoomScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            DependencyObject dependencyObject = VisualTreeUtility.FindAncestor<DependencyObject>(this, (obj) => !double.IsNaN(ZoomScrollViewer.GetDescendantBleedLeft(obj)));
            if (dependencyObject != null)
            {
                BleedLeft = GetDescendantBleedLeft(dependencyObject);
            }
            dependencyObject = VisualTreeUtility.FindAncestor<DependencyObject>(this, (obj) => !double.IsNaN(ZoomScrollViewer.GetDescendantBleedTop(obj)));
            if (dependencyObject != null)
            {
                BleedTop = GetDescendantBleedTop(dependencyObject);
            }
            dependencyObject = VisualTreeUtility.FindAncestor<DependencyObject>(this, (obj) => !double.IsNaN(ZoomScrollViewer.GetDescendantBleedRight(obj)));
            if (dependencyObject != null)
            {
                BleedRight = GetDescendantBleedRight(dependencyObject);
            }
            dependencyObject = VisualTreeUtility.FindAncestor<DependencyObject>(this, (obj) => !double.IsNaN(ZoomScrollViewer.GetDescendantBleedBottom(obj)));
            if (dependencyObject != null)
            {
                BleedBottom = GetDescendantBleedBottom(dependencyObject);
            }
        }

        #region IScrollInfo implementation

        /// <summary>
        /// Set by the hosting ScrollViewer. InvalidateScrollInfo notifies it of changes to extent,
        /// viewport and offset.
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get { return m_viewerOwner; }
            set { m_viewerOwner = value; }
        }

        /// <summary>
        /// Stored for the owner as IScrollInfo requires. The offsets here are clamped by the
        /// extent, not by these flags.
        /// </summary>
        public bool CanHorizontallyScroll
        {
            get { return m_bCanHorizontallyScroll; }
            set { m_bCanHorizontallyScroll = value; }
        }

        public bool CanVerticallyScroll
        {
            get { return m_bCanVerticallyScroll; }
            set { m_bCanVerticallyScroll = value; }
        }

        /// <summary>
        /// Offsets, viewport and extent are in pixels and hold the values from the last layout pass
        /// or offset change.
        /// </summary>
        public double HorizontalOffset
        {
            get { return m_pointOffset.X; }
        }

        public double VerticalOffset
        {
            get { return m_pointOffset.Y; }
        }

        public double ViewportWidth
        {
            get { return m_sizeViewport.Width; }
        }

        public double ViewportHeight
        {
            get { return m_sizeViewport.Height; }
        }

        public double ExtentWidth
        {
            get { return m_sizeExtent.Width; }
        }

        public double ExtentHeight
        {
            get { return m_sizeExtent.Height; }
        }

        /// <summary>
        /// Converts the visual's bounds into content coordinates by adding the current offset, then
        /// scrolls just far enough to bring the overflowing edge into view, checking the left and
        /// top edges first. Example: a viewport 400 wide at offset 100 and a rect spanning content
        /// X 450–520 overflows by 20, so the offset becomes 120. On scrolled axes the returned rect
        /// is trimmed to the viewport size, and it stays in content coordinates.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rect)
        {
            Rect rectBounds = VisualTreeUtility.GetTransformedBounds((FrameworkElement)visual, this);
            Rect rectShifted = new Rect(new Point(rectBounds.X + m_pointOffset.X, rectBounds.Y + m_pointOffset.Y), rectBounds.Size);

            if (rectShifted.Left < m_pointOffset.X)
            {
                SetHorizontalOffset(rectShifted.X);
                rectShifted.Width = Math.Min(rectShifted.Width, m_sizeViewport.Width);
            }
            else if (rectShifted.Right > m_pointOffset.X + m_sizeViewport.Width)
            {
                SetHorizontalOffset(m_pointOffset.X + (rectShifted.Right - (m_pointOffset.X + m_sizeViewport.Width)));
                rectShifted.Width = Math.Min(rectShifted.Width, m_sizeViewport.Width);
            }

            if (rectShifted.Top < m_pointOffset.Y)
            {
                SetVerticalOffset(rectShifted.Y);
                rectShifted.Height = Math.Min(rectShifted.Height, m_sizeViewport.Height);
            }
            else if (rectShifted.Bottom > m_pointOffset.Y + m_sizeViewport.Height)
            {
                SetVerticalOffset(m_pointOffset.Y + (rectShifted.Bottom - (m_pointOffset.Y + m_sizeViewport.Height)));
                rectShifted.Height = Math.Min(rectShifted.Height, m_sizeViewport.Height);
            }

            return rectShifted;
        }

        /// <summary>
        /// Clamps to [0, extent − viewport]. When the offset moves, ZoomMode switches to None,
        /// because Fit-mode placement requires a zero offset; the owner is then notified and an
        /// arrange requested. An unchanged value does nothing.
        /// </summary>
        public void SetHorizontalOffset(double fOffset)
        {
            double fMaxOffset = Math.Max(m_sizeExtent.Width - m_sizeViewport.Width, 0);
            double fNewOffset = Math.Min(Math.Max(fOffset, 0), fMaxOffset);
            if (m_pointOffset.X != fNewOffset)
            {
                m_pointOffset.X = fNewOffset;
                if (m_bShowDebug)
                    Console.WriteLine("Horizontal Offset attempted: {0}, set: {1}", fOffset, fNewOffset);

                Verify.IsTrue(!m_sbSettingZoomMode.Value);
                using (m_sbSettingZoomMode.SetValue(true))
                {
                    ZoomMode = StandardZoomMode.None;
                }
                InvalidateScrollInfo(ScrollInvalidationOptions.InvalidateArrange);
            }
        }

        /// <summary>
        /// Vertical counterpart of SetHorizontalOffset, clamped to [0, extent height − viewport
        /// height].
        /// </summary>
        public void SetVerticalOffset(double fOffset)
        {
            double fMaxOffset = Math.Max(m_sizeExtent.Height - m_sizeViewport.Height, 0);
            double fNewOffset = Math.Min(Math.Max(fOffset, 0), fMaxOffset);
            if (m_pointOffset.Y != fNewOffset)
            {
                m_pointOffset.Y = fNewOffset;
                if (m_bShowDebug)
                    Console.WriteLine("Vertical Offset attempted: {0}, set: {1}", fOffset, fNewOffset);

                Verify.IsTrue(!m_sbSettingZoomMode.Value);
                using (m_sbSettingZoomMode.SetValue(true))
                {
                    ZoomMode = StandardZoomMode.None;
                }
                InvalidateScrollInfo(ScrollInvalidationOptions.InvalidateArrange);
            }
        }

        /// <summary>
        /// Line, wheel and page moves all go through the offset setters, so each is clamped. A page
        /// is one viewport width or height.
        /// </summary>
        public void LineLeft()
        {
            SetHorizontalOffset(m_pointOffset.X - c_nLinePixelSize);
        }

        public void LineRight()
        {
            SetHorizontalOffset(m_pointOffset.X + c_nLinePixelSize);
        }

        public void LineUp()
        {
            SetVerticalOffset(m_pointOffset.Y - c_nLinePixelSize);
        }

        public void LineDown()
        {
            SetVerticalOffset(m_pointOffset.Y + c_nLinePixelSize);
        }

        public void MouseWheelLeft()
        {
            SetHorizontalOffset(m_pointOffset.X - c_nWheelPixelSize);
        }

        public void MouseWheelRight()
        {
            SetHorizontalOffset(m_pointOffset.X + c_nWheelPixelSize);
        }

        public void MouseWheelUp()
        {
            SetVerticalOffset(m_pointOffset.Y - c_nWheelPixelSize);
        }

        public void MouseWheelDown()
        {
            SetVerticalOffset(m_pointOffset.Y + c_nWheelPixelSize);
        }

        public void PageLeft()
        {
            SetHorizontalOffset(m_pointOffset.X - m_sizeViewport.Width);
        }

        public void PageRight()
        {
            SetHorizontalOffset(m_pointOffset.X + m_sizeViewport.Width);
        }

        public void PageUp()
        {
            SetVerticalOffset(m_pointOffset.Y - m_sizeViewport.Height);
        }

        public void PageDown()
        {
            SetVerticalOffset(m_pointOffset.Y + m_sizeViewport.Height);
        }

        /// <summary>
        /// Notifies the owner and, with InvalidateArrange, requests a new arrange.
        /// m_bNeedsScrollInvalidation is cleared only when an owner exists, so without one the
        /// request stays pending.
        /// </summary>
        private void InvalidateScrollInfo(ScrollInvalidationOptions option)
        {
            if (m_viewerOwner != null)
            {
                m_bNeedsScrollInvalidation = false;
                m_viewerOwner.InvalidateScrollInfo();
                if (option == ScrollInvalidationOptions.InvalidateArrange)
                {
                    this.InvalidateArrange();
                }
            }
        }

        #endregion

        #region Zoom Helpers

        /// <summary>
        /// A positive delta zooms in and anything else, including 0, zooms out. The pointer
        /// position in this element's coordinates is the fixed point of the zoom.
        /// </summary>
        private void HandleMouseWheelZoom(MouseWheelEventArgs e)
        {
            Point pointMouse = e.GetPosition(this);

            if (e.Delta > 0)
            {
                ZoomIn(m_collChildren[0], pointMouse.X, pointMouse.Y);
            }
            else
            {
                ZoomOut(m_collChildren[0], pointMouse.X, pointMouse.Y);
            }
        }

        /// <summary>
        /// Makes this element the reference frame, so ManipulationOrigin arrives in the same
        /// coordinates the zoom methods expect.
        /// </summary>
        protected override void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            e.ManipulationContainer = this;
            e.Handled = true;

            base.OnManipulationStarting(e);
        }

        /// <summary>
        /// Only two-finger gestures zoom, at the gesture origin. An expansion vector longer than 2
        /// pixels with positive X zooms in, and one with negative X zooms out. Gestures with other
        /// finger counts are left unhandled.
        /// </summary>
        protected override void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            if (Children.Count > 0 && e.Manipulators.CountIsExactly(2))
            {
                // Pinch to zoom
                Point pointManipulationOrigin = e.ManipulationOrigin;
                Vector vectorExpansion = e.DeltaManipulation.Expansion;
                UIElement child = (UIElement)Children[0];

                if (vectorExpansion.X > 0 && vectorExpansion.Length > 2)
                {
                    ZoomIn(child, pointManipulationOrigin.X, pointManipulationOrigin.Y, c_fZoomInTouchMultiplier);
                }

                if (vectorExpansion.X < 0 && vectorExpansion.Length > 2)
                {
                    ZoomOut(child, pointManipulationOrigin.X, pointManipulationOrigin.Y, c_fZoomOutTouchMultiplier);
                }

                e.Handled = true;
            }

            base.OnManipulationDelta(e);
        }

        private void ZoomIn(UIElement child, double fCenterX, double fCenterY)
        {
            ZoomIn(child, fCenterX, fCenterY, c_fZoomInMultiplier);
        }

        /// <summary>
        /// Multiplies the current ratio by the factor and switches to None. A step that would jump
        /// past 100% from below stops at exactly 100%: 0.9 × 1.25 = 1.125 becomes 1.0, and from 1.0
        /// the next step gives 1.25. The rect is captured before Zoom changes so FinishZoom can
        /// keep the point under the centre fixed.
        /// </summary>
        private void ZoomIn(UIElement child, double fCenterX, double fCenterY, double zoomMultiplier)
        {
            double fCurrentValue = Zoom / 100;
            double fTargetValue = Math.Max((Zoom / 100) * zoomMultiplier, 0.01);
            Rect rectChild = GetChildRect(m_sizeViewport, child);

            // Clamp to a fit of full size if near that threshold (but not crossing it).
            if (1 - fCurrentValue > c_fEpsilon && 1 - fTargetValue < -c_fEpsilon)
            {
                fTargetValue = 1;
            }

            Verify.IsTrue(!m_sbSettingZoomMode.Value);
            using (m_sbSettingZoomMode.SetValue(true))
            {
                ZoomMode = StandardZoomMode.None;
            }

            Verify.IsTrue(!m_sbSettingZoom.Value);
            using (m_sbSettingZoom.SetValue(true))
            {
                Zoom = fTargetValue * 100;
            }

            this.InvalidateMeasure();
            this.InvalidateArrange();

            FinishZoom(child, rectChild, fCurrentValue, fCenterX, fCenterY);
        }

        /// <summary>
        /// Zooming out is allowed while the content overflows the viewport on either axis or Zoom
        /// exceeds 100.
        /// </summary>
        private bool CanZoomOut()
        {
            return m_sizeExtent.Width > m_sizeViewport.Width || m_sizeExtent.Height > m_sizeViewport.Height || Zoom > 100;
        }

        private void ZoomOut(UIElement child, double fCenterX, double fCenterY)
        {
            ZoomOut(child, fCenterX, fCenterY, c_fZoomOutMultiplier);
        }

        /// <summary>
        /// Scales down, but never below the fit ratio, which is itself floored at 0.01. A step
        /// crossing 100% from above stops at 100%; for example, 1.2 × 0.8 = 0.96 becomes 1. A
        /// target within 0.001 of the fit ratio snaps to it and switches to Fit, and no offset
        /// correction is queued since Fit keeps offsets at zero. Other targets use None.
        /// </summary>
        private void ZoomOut(UIElement child, double fCenterX, double fCenterY, double zoomMultiplier)
        {
            if (CanZoomOut())
            {
                double fFitValue = Math.Max(GetChildFitZoom(child, GetAvailableSize(m_sizeViewport)), .01);
                double fCurrentValue = Zoom / 100;
                double fTargetValue = Math.Max((Zoom / 100) * zoomMultiplier, fFitValue);
                Rect rectChild = GetChildRect(m_sizeViewport, child);

                // Clamp to a fit of full size if near that threshold (but not crossing it).
                if (1 - fCurrentValue < -.001 && 1 - fTargetValue > c_fEpsilon)
                {
                    fTargetValue = 1;
                }

                // Toggle the zoom mode if crossing the fit threshold.
                if (Math.Abs(fTargetValue - fFitValue) < c_fEpsilon)
                {
                    fTargetValue = fFitValue;
                    Verify.IsTrue(!m_sbSettingZoomMode.Value);
                    using (m_sbSettingZoomMode.SetValue(true))
                    {
                        ZoomMode = StandardZoomMode.Fit;
                    }
                }
                else
                {
                    Verify.IsTrue(!m_sbSettingZoomMode.Value);
                    using (m_sbSettingZoomMode.SetValue(true))
                    {
                        ZoomMode = StandardZoomMode.None;
                    }
                }

                Verify.IsTrue(!m_sbSettingZoom.Value);
                using (m_sbSettingZoom.SetValue(true))
                {
                    Zoom = fTargetValue * 100;
                }

                this.InvalidateMeasure();
                this.InvalidateArrange();

                if (Math.Abs(fTargetValue - fFitValue) > c_fEpsilon)
                {
                    FinishZoom(child, rectChild, fCurrentValue, fCenterX, fCenterY);
                }
            }
        }

        /// <summary>
        /// Records which fraction of the content lies under the centre point and where that point
        /// sits in the viewport. It then queues a closure for the next MeasureOverride that sets
        /// offsets so the same content fraction lands at the same viewport position. Example:
        /// centre X 300 in a 600-wide viewport, content left edge at 50, natural width 400 at old
        /// ratio 1 give a content fraction of 0.625 and a viewport fraction of 0.5. At Zoom 125 the
        /// new width is 500, so with no artwork or bleed the offset becomes 312.5 − 300 = 12.5.
        /// </summary>
        private void FinishZoom(UIElement child, Rect rectChild, double fOldZoom, double fCenterX, double fCenterY)
        {
            // Figure out our content and mouse percentages before the zoom.
            double fDeltaX = fCenterX - (rectChild.Left + GetArtworkLeft(child));
            double fDeltaY = fCenterY - (rectChild.Top + GetArtworkTop(child));

            double fWidth = GetNaturalWidth(child) * fOldZoom;
            double fHeight = GetNaturalHeight(child) * fOldZoom;

            double fHorizontalContentPercent, fVerticalContentPercent;
            if (fWidth != 0 && fHeight != 0)
            {
                // Content fractions are clamped to 0..1, so a centre outside the content anchors
                // to its nearest edge. Zero content sizes fall back to 0.
                fHorizontalContentPercent = Math.Min(Math.Max(fDeltaX / fWidth, 0), 1);
                fVerticalContentPercent = Math.Min(Math.Max(fDeltaY / fHeight, 0), 1);
            }
            else
            {
                fHorizontalContentPercent = fVerticalContentPercent = 0;
            }

            double fHorizontalMousePercent, fVerticalMousePercent;
            if (m_sizeViewport.Width != 0 && m_sizeViewport.Height != 0)
            {
                fHorizontalMousePercent = fCenterX / m_sizeViewport.Width;
                fVerticalMousePercent = fCenterY / m_sizeViewport.Height;
            }
            else
            {
                fHorizontalMousePercent = fVerticalMousePercent = 0;
            }

            // Queue up the zoom adjustment
            m_fnScrollToZoom = () =>
                {
                    // Zoom is read when the closure runs, so it is the value set by the zoom
                    // method. The extent the offset setters clamp against is the one measure has
                    // just computed.
                    double fNewWidth = GetNaturalWidth(child) * Zoom / 100;
                    double fNewHeight = GetNaturalHeight(child) * Zoom / 100;

                    double fTargetX = (fHorizontalContentPercent * fNewWidth) + GetArtworkLeft(child) + BleedLeft - fHorizontalMousePercent * m_sizeViewport.Width;
                    double fTargetY = (fVerticalContentPercent * fNewHeight) + GetArtworkTop(child) + BleedTop - fVerticalMousePercent * m_sizeViewport.Height;

                    SetHorizontalOffset(fTargetX);
                    SetVerticalOffset(fTargetY);
                };
        }

        /// <summary>
        /// Whether InvalidateScrollInfo should also request a new arrange.
        /// </summary>
        private enum ScrollInvalidationOptions
        {
            None,
            InvalidateArrange
        }

        #endregion

        #region Variables
        /// <summary>
        /// Offset correction queued by FinishZoom and run once by MeasureOverride. A second zoom
        /// before the next measure replaces it.
        /// </summary>
        private Action m_fnScrollToZoom;
        private ObservableCollection<UIElement> m_collChildren;
        /// <summary>
        /// Last size given to each child in measure or arrange, read back to recompute Zoom.
        /// </summary>
        private readonly Dictionary<UIElement, Size> m_dictLastMeasurement;
        /// <summary>
        /// Scroll offset in pixels, kept in [0, extent − viewport] by the setters and
        /// EnforceScrollBounds.
        /// </summary>
        private Point m_pointOffset;
        private Size m_sizeExtent;
        /// <summary>
        /// Last available size from measure, used as the viewport for scrolling and for zoom
        /// centring.
        /// </summary>
        private Size m_sizeViewport;
        private bool m_bCanHorizontallyScroll;
        private bool m_bCanVerticallyScroll;
        private ScrollViewer m_viewerOwner;
        /// <summary>
        /// Set when the extent, viewport or offset changed and the owner has not been told yet.
        /// </summary>
        private bool m_bNeedsScrollInvalidation;
        /// <summary>
        /// Set by measure when the extent or viewport changed, so the next arrange clamps the
        /// offsets.
        /// </summary>
        private bool m_bNeedsScrollBoundsCheck;
        /// <summary>
        /// Scoped guards. m_sbInMeasure relaxes the offset checks during measure, and the other two
        /// mark internal writes of Zoom and ZoomMode so their change handlers ignore them. Each
        /// guard is verified clear before it is raised, so a nested write trips the check.
        /// </summary>
        private readonly Scoped<bool> m_sbInMeasure;
        private readonly Scoped<bool> m_sbSettingZoom;
        private readonly Scoped<bool> m_sbSettingZoomMode;
        /// <summary>
        /// Visual children in index order, served by GetVisualChild.
        /// </summary>
        private readonly List<Visual> m_listVisualChildren;
        private bool m_bShowDebug;
        #endregion
    }
}
