/*
 * Virtualizes a list inside a ScrollViewer: the element creates and arranges ContentPresenter
 * children only for the items of its owner VirtualItemsControl that fit the viewport, and recycles
 * the rest through a pool. MeasureOverride works out the visible run from the control's top item
 * index and pixel offset, or from pending values set by scroll requests. It maps item indices to
 * child indices, reports the resulting position back to the control, and publishes a scroll extent
 * in which every item counts as a fixed number of units. ArrangeOverride then stacks the mapped
 * children from the top item, parks unused or off-screen children beyond the far edge, and sets
 * the child order that GetVisualChild reports. IScrollInfo line, page and wheel requests are
 * forwarded to the control as pixel deltas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Panel-like element that owns its ContentPresenter children directly. Children are never
    /// removed: once created, a presenter keeps its index in m_listVisualChildren and is either
    /// mapped to an item or sitting in the unused pool.
    /// </summary>
    public class VirtualItemsPresenter : FrameworkElement, IScrollInfo
    {
        /// <summary>
        /// All collections start empty; presenters are created lazily by GetContentPresenterForItem
        /// during measure.
        /// </summary>
        public VirtualItemsPresenter()
        {
            m_listVisualChildren = new List<ContentPresenter>();
            m_dictItemsToVisuals = new Dictionary<int, int>();
            m_listUnusedVisuals = new List<int>();
            m_scrollData = new ScrollData();
        }

        #region IScrollInfo Members

        bool IScrollInfo.CanHorizontallyScroll { get; set; }

        bool IScrollInfo.CanVerticallyScroll { get; set; }

        /// <summary>
        /// Each line step scrolls 16 pixels through the control. When the owner control can't be
        /// resolved, the request is silently dropped, as in every other scroll command below.
        /// </summary>
        void IScrollInfo.LineDown()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollVertically(c_fLineScrollHeight);
            }
        }

        void IScrollInfo.LineLeft()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollHorizontally(-c_fLineScrollWidth);
            }
        }

        void IScrollInfo.LineRight()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollHorizontally(c_fLineScrollWidth);
            }
        }

        void IScrollInfo.LineUp()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollVertically(-c_fLineScrollHeight);
            }
        }

        /// <summary>
        /// Returns Rect.Empty whenever nothing can be computed, including when the target is off
        /// screen and a scroll to its item is only requested. A rectangle is returned only for a
        /// visual inside a presenter that is laid out on screen now.
        /// </summary>
        Rect IScrollInfo.MakeVisible(Visual visual, Rect rectangle)
        {
            bool bDebug = Log.IsDebugEnabled;

            if (bDebug)
            {
                Log.Debug("MakeVisible rectangle=" + rectangle + ", visual=" + visual);
            }

            VirtualItemsControl control = OwnerControl;

            // Only descendants of this element can be brought into view, and the ScrollViewer must
            // be known because its size defines the viewport.
            if (rectangle.IsEmpty || visual == null || visual == this || !IsAncestorOf(visual) ||
                control == null || m_scrollData.Owner == null)
            {
                if (bDebug)
                {
                    Log.Debug("MakeVisible: Unable to make visual visible.");
                }
                return Rect.Empty;
            }

            // The predicate skips ContentPresenters created by item templates: only presenters
            // owned here carry a non-null IsVisualOnScreen value.
            ContentPresenter itemContainer =
                VisualTreeUtility.FindAncestorOrSelf<ContentPresenter>(
                    visual,
                    delegate(ContentPresenter x)
                    {
                        return GetIsVisualOnScreen(x) != null;
                    });

            if (itemContainer != null)
            {
                // The value is non-null here because the ancestor search demanded it; false means
                // the presenter holds an item kept only for keyboard focus.
                bool bIsOnScreen = GetIsVisualOnScreen(itemContainer).Value;
                if (bIsOnScreen)
                {
                    // After the transform the rectangle is in this element's coordinates, whose
                    // origin is the viewport's top left, so it can be compared directly against
                    // the viewport width and height.
                    rectangle = visual.TransformToAncestor(this).TransformBounds(rectangle);

                    // Only the Width and Height of this rectangle are read below; its location is
                    // unused by the comparisons.
                    Rect viewrect = new Rect(m_scrollData.Owner.HorizontalOffset, m_scrollData.Owner.VerticalOffset,
                                          m_scrollData.Owner.ActualWidth, m_scrollData.Owner.ActualHeight);

                    // The vertical scroll amount stays 0 when the rectangle is already inside the
                    // viewport or straddles it in a way the two rules below don't cover.
                    double fVerticalOffset = 0;
                    // Below the viewport and starting in its lower half: scroll down far enough to
                    // show the bottom, but never past the rectangle's top. Example with height
                    // 100, top 80, bottom 130: min(30, 80) = 30, giving 50..100. Above the
                    // viewport and ending in its upper half: scroll up, as with top -20, bottom 30
                    // giving max(-70, -20) = -20.
                    if ((rectangle.Bottom > viewrect.Height) && (rectangle.Top > viewrect.Height / 2))
                    {
                        fVerticalOffset = Math.Min(rectangle.Bottom - viewrect.Height, rectangle.Top);
                    }
                    else if (rectangle.Top < 0 && rectangle.Bottom < viewrect.Height / 2)
                    {
                        fVerticalOffset = Math.Max(rectangle.Bottom - viewrect.Height, rectangle.Top);
                    }

                    if (fVerticalOffset != 0)
                    {
                        if (bDebug)
                        {
                            Log.Debug("MakeVisible: vertical offset: " + fVerticalOffset);
                        }
                        // The returned rectangle is shifted by the requested scroll so it
                        // describes where the visual will sit once the scroll has been applied.
                        rectangle.Offset(0, -fVerticalOffset);
                        control.ScrollVertically(fVerticalOffset);
                    }

                    // Same two rules as the vertical case, applied to left and right against the
                    // viewport width.
                    double fHorizontalOffset = 0;
                    if ((rectangle.Right > viewrect.Width) && (rectangle.Left > viewrect.Width / 2))
                    {
                        fHorizontalOffset = Math.Min(rectangle.Right - viewrect.Width, rectangle.Left);
                    }
                    else if (rectangle.Left < 0 && rectangle.Right < viewrect.Width / 2)
                    {
                        fHorizontalOffset = Math.Max(rectangle.Right - viewrect.Width, rectangle.Left);
                    }

                    if (fHorizontalOffset != 0)
                    {
                        if (bDebug)
                        {
                            Log.Debug("MakeVisible: horizontal offset: " + fHorizontalOffset);
                        }
                        rectangle.Offset(-fHorizontalOffset, 0);
                        control.ScrollHorizontally(fHorizontalOffset);
                    }

                    return rectangle;
                }

                // An off-screen presenter still records its item index, so the control can scroll
                // the item in by index instead of by pixels.
                int? nVisualItemIndex = GetVisualItemIndex(itemContainer);
                if (nVisualItemIndex != null)
                {
                    if (bDebug)
                    {
                        Log.Debug("MakeVisible: Scrolling to item index: " + nVisualItemIndex.Value);
                    }
                    control.ScrollItemIntoView(nVisualItemIndex.Value);
                    return Rect.Empty;
                }

                if (bDebug)
                {
                    Log.Debug("MakeVisible: ContentPresenter has no item index.");
                }
                return Rect.Empty;
            }

            if (bDebug)
            {
                Log.Debug("MakeVisible: Unable to find ContentPresenter for visual.");
            }
            return Rect.Empty;
        }

        void IScrollInfo.MouseWheelDown()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                // The wheel scrolls the system wheel line count times the 16 pixel line height;
                // horizontal wheel steps below move a single line.
                control.ScrollVertically(SystemParameters.WheelScrollLines * c_fLineScrollHeight);
            }
        }

        void IScrollInfo.MouseWheelLeft()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollHorizontally(-c_fLineScrollWidth);
            }
        }

        void IScrollInfo.MouseWheelRight()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollHorizontally(c_fLineScrollWidth);
            }
        }

        void IScrollInfo.MouseWheelUp()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollVertically(SystemParameters.WheelScrollLines * -c_fLineScrollHeight);
            }
        }

        /// <summary>
        /// A page is 90% of the control's actual height, so some of the previous page stays
        /// visible.
        /// </summary>
        void IScrollInfo.PageDown()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollVertically(control.ActualHeight * c_fPageHeightRatio);
            }
        }

        void IScrollInfo.PageLeft()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollHorizontally(-control.ActualWidth * c_fPageWidthRatio);
            }
        }

        void IScrollInfo.PageRight()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollHorizontally(control.ActualWidth * c_fPageWidthRatio);
            }
        }

        void IScrollInfo.PageUp()
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                control.ScrollVertically(-control.ActualHeight * c_fPageHeightRatio);
            }
        }

        /// <summary>
        /// The ScrollViewer that hosts this element; MakeVisible, the offset setters and
        /// UpdateScrollData all need it.
        /// </summary>
        ScrollViewer IScrollInfo.ScrollOwner
        {
            get
            {
                return m_scrollData.Owner;
            }
            set
            {
                m_scrollData.Owner = value;
            }
        }

        /// <summary>
        /// Offsets arrive in the virtual units reported by UpdateScrollData, not in pixels, in the
        /// scrolling dimension.
        /// </summary>
        void IScrollInfo.SetHorizontalOffset(double fOffset)
        {
            SetHorizontalOffsetCore(fOffset);
        }

        void IScrollInfo.SetVerticalOffset(double fOffset)
        {
            SetVerticalOffsetCore(fOffset);
        }

        /// <summary>
        /// These values come from m_scrollData, which UpdateScrollData rewrites at the end of each
        /// measure pass.
        /// </summary>
        double IScrollInfo.HorizontalOffset
        {
            get
            {
                return m_scrollData.Offset.X;
            }
        }

        double IScrollInfo.VerticalOffset
        {
            get
            {
                return m_scrollData.Offset.Y;
            }
        }

        double IScrollInfo.ViewportWidth
        {
            get
            {
                return m_scrollData.Viewport.Width;
            }
        }

        double IScrollInfo.ViewportHeight
        {
            get
            {
                return m_scrollData.Viewport.Height;
            }
        }

        double IScrollInfo.ExtentWidth
        {
            get
            {
                return m_scrollData.Extent.Width;
            }
        }

        double IScrollInfo.ExtentHeight
        {
            get
            {
                return m_scrollData.Extent.Height;
            }
        }

        #endregion

        /// <summary>
        /// Lays out the visible run of items: reuse or create presenters, measure them until the
        /// viewport length is filled, correct the top position, release presenters that fell out of
        /// view, and push the new position and scroll data back to the control. The order matters,
        /// because each step consumes the top index and offset left by the previous one.
        /// </summary>
        protected override Size MeasureOverride(Size sizeConstraint)
        {
            bool bDebug = Log.IsDebugEnabled;

            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                // How much space is available in the dimension we scroll in?
                Size sizeAvailableToItem;
                // Items get unlimited length in the scrolling dimension. The opposite dimension is
                // unlimited too, unless the ScrollViewer disables that scroll bar, in which case
                // items are held to the constraint.
                if (control.Orientation == Orientation.Vertical)
                {
                    bool bHorizontalScrollingAllowed = m_scrollData.Owner == null ||
                                                       m_scrollData.Owner.HorizontalScrollBarVisibility !=
                                                       ScrollBarVisibility.Disabled;
                    sizeAvailableToItem = new Size(bHorizontalScrollingAllowed
                                                       ? Double.PositiveInfinity
                                                       : sizeConstraint.Width,
                                                   Double.PositiveInfinity);
                }
                else
                {
                    bool bVerticalScrollingAllowed = m_scrollData.Owner == null ||
                                                     m_scrollData.Owner.VerticalScrollBarVisibility !=
                                                     ScrollBarVisibility.Disabled;
                    sizeAvailableToItem = new Size(Double.PositiveInfinity,
                                                   bVerticalScrollingAllowed
                                                       ? Double.PositiveInfinity
                                                       : sizeConstraint.Height);
                }

                // Parameters for item layout
                IList listSource = control.ItemsSource;
                // A null ItemsSource counts as zero items, so the loops below do nothing and the
                // children are released.
                int nItems = listSource == null ? 0 : listSource.Count;
                // Cleared here and set by MakeVisualUnused if a released presenter held focus;
                // ArrangeOverride acts on it afterwards.
                m_bFocusLost = false;

                // A pending Reset releases every mapped presenter, so each item gets a freshly
                // assigned presenter with current content and template.
                if (m_bResetAllVisuals)
                {
                    if (bDebug) { Log.Debug("Resetting all visuals."); }

                    // The values are copied to an array before the presenters are released.
                    foreach (int nUsedVisualIndex in m_dictItemsToVisuals.Values.ToArray())
                    {
                        MakeVisualUnused(nUsedVisualIndex);
                    }

                    m_dictItemsToVisuals.Clear();
                    m_bResetAllVisuals = false;
                }

                // The previous pass's mapping becomes the kept set, and the new mapping starts
                // empty. GetContentPresenterForItem moves entries from the kept set into the new
                // one, so anything still kept after layout is no longer visible.
                Dictionary<int, int> dictKeptItemsToVisuals = m_dictItemsToVisuals;
                m_dictItemsToVisuals = new Dictionary<int, int>();
                // Until ArrangeOverride stores a new order, GetVisualChild falls back to plain
                // child indices, which stay valid while children are added.
                m_listVisualChildrenZOrder = null;

                double fTopItemOppositeLength = 0;

                // If a pending top item index was set, use it
                if (control.PendingTopItemIndex >= nItems && control.PendingTopItemIndex != null)
                {
                    // With no items, the pending position collapses to item 0 at offset 0.
                    if (nItems == 0)
                    {
                        control.PendingTopItemIndex = 0;
                        control.PendingTopItemAnchor = null;
                        control.PendingTopItemOffset = 0.0;
                        control.PendingTopItemOffsetRatio = null;
                    }
                    else
                    {
                        // A pending index past the end becomes the last item scrolled fully out of
                        // view (ratio 1.0). The quarter-viewport fill further down then pulls
                        // earlier items back in.
                        control.PendingTopItemIndex = nItems - 1;
                        control.PendingTopItemAnchor = null;
                        control.PendingTopItemOffset = null;
                        control.PendingTopItemOffsetRatio = 1.0;
                    }
                }

                // Storage for item layout loop
                int nTopItemIndex = control.PendingTopItemIndex ?? control.TopItemIndex;
                // Kept because the top fill loop below may lower nTopItemIndex, while the forward
                // loop must still start at the requested item.
                int nOriginalTopItemIndex = nTopItemIndex;
                DataTemplate template = control.ItemTemplate;
                DataTemplateSelector templateSelector = control.ItemTemplateSelector;

                // A ratio of exactly 0 is the same as pixel offset 0, so it is turned into an
                // offset, which avoids the ratio logic in the loop.
                if (control.PendingTopItemOffsetRatio == 0.0 && control.PendingTopItemOffsetRatio != null)
                {
                    control.PendingTopItemOffset = 0.0;
                    control.PendingTopItemOffsetRatio = null;
                }
                // Positive offsets mean pixels of the top item scrolled out above the viewport;
                // negative offsets mean blank space above it. A pending index without a pending
                // offset starts at offset 0 instead of inheriting the old item's offset.
                double fTopItemOffset = control.PendingTopItemOffset ??
                                        (control.PendingTopItemIndex != null ? 0 : control.TopItemOffset);
                // Length used inside the viewport so far. It starts negative by the hidden part of
                // the top item, so adding that item's length leaves only its visible part.
                double fTotalUsedLength = Math.Min(0, -fTopItemOffset);
                // Positive only when the offset is negative, that is, when blank space above the
                // top item needs earlier items to fill it.
                double fTopWhiteSpace = -fTopItemOffset;
                double fTopItemLength = 0;
                if (bDebug)
                {
                    Log.Debug("MeasureOverride: sizeConstraint=" + sizeConstraint + ", sizeAvailableToItem=" + sizeAvailableToItem + ", nItems=" + nItems + ", nTopItemIndex=" + nTopItemIndex + ", fTopItemOffset=" + fTopItemOffset);
                }

                // Will we need to restart from item 0 to fill in whitespace?
                bool bRestart = false;

                // Fill in whitespace on top
                while (fTopWhiteSpace > 0 && nTopItemIndex > 0)
                {
                    // Earlier items are pulled in one at a time until the gap is covered or item 0
                    // is reached. Example: offset -30 with a 50 pixel item above adds 30 to the
                    // used length, leaves -20 blank space, and gives a new top offset of 20.
                    nTopItemIndex--;

                    // The kept mapping is passed so an item visible in the last pass reuses its
                    // presenter.
                    ContentPresenter presenterTop = GetContentPresenterForItem(listSource, template, templateSelector, nTopItemIndex, dictKeptItemsToVisuals);

                    presenterTop.Measure(sizeAvailableToItem);
                    Size sizeTopChild = presenterTop.DesiredSize;

                    fTopItemLength = GetLength(control, sizeTopChild);
                    // Signals to the forward loop that the top item has moved, so a pending offset
                    // ratio for the original top item is not applied.
                    bRestart = true;

                    if (bDebug)
                    {
                        Log.Debug("  Fill whitespace: nTopItemIndex=" + nTopItemIndex + " fills fTopWhiteSpace=" + fTopWhiteSpace + " with fTopItemLength=" + fTopItemLength);
                    }

                    // Despite its name, this tracks the widest (or tallest) opposite-dimension
                    // size over every item measured in this pass, and it becomes the opposite
                    // scroll extent.
                    fTopItemOppositeLength = Math.Max(fTopItemOppositeLength, GetOppositeLength(control, sizeTopChild));
                    // Only the part of the item that fills the gap counts as used; the rest lies
                    // above the viewport.
                    fTotalUsedLength += Math.Min(fTopWhiteSpace, GetLength(control, sizeTopChild));
                    
                    fTopWhiteSpace -= GetLength(control, sizeTopChild);
                }
                // Leftover gap at item 0 gives offset 0; overshoot becomes the hidden part of the
                // new top item.
                fTopItemOffset = Math.Max(0, -fTopWhiteSpace);

                // Fill in visible area on bottom with available content
                int nCurrentItemIndex;
                // Items are added from the original top item until the list ends or the used
                // length reaches the viewport length.
                for (nCurrentItemIndex = nOriginalTopItemIndex;
                     nCurrentItemIndex < nItems && fTotalUsedLength < GetLength(control, sizeConstraint);
                     nCurrentItemIndex++)
                {
                    // Items already placed by the top fill loop are not re-measured here, since
                    // the loop starts at the original top item.
                    ContentPresenter presenter = GetContentPresenterForItem(listSource, template, templateSelector, nCurrentItemIndex, dictKeptItemsToVisuals);

                    // Assume item resizes to fit presenter size
                    presenter.Measure(sizeAvailableToItem);
                    Size sizeCurrentItem = presenter.DesiredSize;
                    double fItemLength = GetLength(control, sizeCurrentItem);

                    if (bDebug)
                    {
                        Log.Debug("  Add item: nCurrentItemIndex=" + nCurrentItemIndex + " adds fItemLength=" + fItemLength + " to fTotalUsedLength=" + fTotalUsedLength);
                    }

                    // The opposite-size maximum includes every forward item, as in the top fill
                    // loop.
                    fTopItemOppositeLength = Math.Max(fTopItemOppositeLength, GetOppositeLength(control, sizeCurrentItem));

                    // Deal with the top item
                    if (nCurrentItemIndex == nTopItemIndex)
                    {
                        // Records the top item's length for the ratio reported to the control and
                        // the ratio applied next.
                        fTopItemLength = fItemLength;
                        if (bDebug)
                        {
                            Log.Debug("  Process top item: fTopItemLength=" + fTopItemLength);
                        }

                        if (!bRestart)
                        {
                            if (control.PendingTopItemOffsetRatio != null && nCurrentItemIndex == nOriginalTopItemIndex)
                            {
                                double fTopItemOffsetRatio = control.PendingTopItemOffsetRatio.Value;
                                // The ratio is clamped to 0..1 and scaled by the item's measured
                                // length. Example: ratio 0.25 on a 40 pixel item gives offset 10
                                // and a used length of -10, then 30 after the item is added.
                                fTopItemOffset = Math.Max(0, Math.Min(1, fTopItemOffsetRatio)) * fTopItemLength;
                                fTotalUsedLength = -fTopItemOffset;

                                if (bDebug)
                                {
                                    Log.Debug("  Adjusting top item for requested ratio: fTopItemOffsetRatio=" + fTopItemOffsetRatio + " so fTopItemOffset=" + fTopItemOffset + " and fTotalUsedLength=" + fTotalUsedLength);
                                }
                            }
                        }
                    }

                    // Still negative after adding the item means the whole item lies above the
                    // viewport.
                    fTotalUsedLength += fItemLength;

                    // Deal with items that shift out of view
                    if (fTotalUsedLength < 0)
                    {
                        // The top advances past the hidden item, and the offset shrinks by its
                        // length. Example: offset 70 with items of 40 and 50 leaves the used
                        // length at -30, so the next item becomes top with offset 30, and adding
                        // its 50 gives 20.
                        nTopItemIndex++;
                        fTopItemOffset -= fItemLength;

                        // The corrected position is written back as pending right away, so the
                        // control sees the new top even mid-pass.
                        control.PendingTopItemIndex = nTopItemIndex;
                        control.PendingTopItemAnchor = null;
                        control.PendingTopItemOffset = fTopItemOffset;
                        control.PendingTopItemOffsetRatio = null;
                        // The hidden item's mapping goes back to the kept set, so it is released
                        // or held for focus like any other item that left view.
                        dictKeptItemsToVisuals[nCurrentItemIndex] = m_dictItemsToVisuals[nCurrentItemIndex];
                        m_dictItemsToVisuals.Remove(nCurrentItemIndex);

                        if (bDebug)
                        {
                            Log.Debug("  Item above top: fTotalUsedLength=" + fTotalUsedLength + " so nTopItemIndex=" + nTopItemIndex + " and fTopItemOffset=" + fTopItemOffset);
                        }
                    }
                }

                // Find out if we're at the bottom
                bool bAtTheBottom = (nCurrentItemIndex == nItems && fTotalUsedLength <= GetLength(control, sizeConstraint) + 1);

                // Reaching every item with no more than one pixel beyond the viewport counts as
                // being at the bottom. The fill amount is what is still missing for content to
                // cover a quarter of the viewport length; content ending higher than that is
                // pulled down.
                double fLengthToFill = GetLength(control, sizeConstraint) / 4 - fTotalUsedLength;

                // Below one pixel nothing is adjusted, so rounding noise doesn't move the list.
                if (fLengthToFill >= 1)
                {
                    // Filling top whitespace - Check if enough text is available that we can remove
                    // white space easily
                    if (fTopItemOffset >= fLengthToFill)
                    {
                        // The shortfall fits inside the hidden part of the top item, so only the
                        // offset shrinks. Example: offset 50 with a shortfall of 40 leaves offset
                        // 10.
                        fTopItemOffset -= fLengthToFill;
                        if (bDebug)
                        {
                            Log.Debug("  Remove whitespace from offset: fWhiteSpaceLength=" + fLengthToFill + " results in fTopItemOffset=" + fTopItemOffset);
                        }
                    }
                    else
                    {
                        // Otherwise all of the hidden part is shown first, and earlier items cover
                        // the rest of the shortfall.
                        fLengthToFill -= fTopItemOffset;
                        fTotalUsedLength += fTopItemOffset;
                        if (bDebug)
                        {
                            Log.Debug("  Remove offset from whitespace: fTopItemOffset=" + fTopItemOffset + " results in fWhiteSpaceLength=" + fLengthToFill + " and fTotalUsedLength=" + fTotalUsedLength);
                        }

                        // Decrement index until you run out of whitespace
                        int i;
                        // Walks back from the item above the top. Example after the end-of-list
                        // clamp, with viewport 400 and last item 40: the shortfall is 100, then 60
                        // once the offset is consumed; items of 50 and 50 take it to 10 and then
                        // -40, so the top is that item at offset 40.
                        for (i = nTopItemIndex - 1; i >= 0; i--)
                        {
                            ContentPresenter presenterTop = GetContentPresenterForItem(listSource, template, templateSelector, i, dictKeptItemsToVisuals);

                            presenterTop.Measure(sizeAvailableToItem);
                            Size sizeTopChild = presenterTop.DesiredSize;

                            fTopItemLength = GetLength(control, sizeTopChild);
                            if (bDebug)
                            {
                                Log.Debug("  Fill whitespace: nTopItemIndex=" + nTopItemIndex + " fills fTopWhiteSpace=" + fTopWhiteSpace + " with fTopItemLength=" + fTopItemLength);
                            }

                            fTopItemOppositeLength = Math.Max(fTopItemOppositeLength, GetOppositeLength(control, sizeTopChild));
                            fTotalUsedLength += fTopItemLength;
                            fLengthToFill -= fTopItemLength;

                            if (fLengthToFill <= 0)
                            {
                                break;
                            }
                        }
                        // A loop that stopped before index -1 broke with the shortfall covered,
                        // and the overshoot becomes the hidden part of the new top item.
                        if (i >= 0)
                        {
                            if (fLengthToFill <= 0)
                            {
                                nTopItemIndex = i;
                                fTopItemOffset = -fLengthToFill;
                            }
                            else
                            {
                                nTopItemIndex = i + 1;
                                fTopItemOffset = 0;
                            }
                        }
                        else
                        {
                            // Running past item 0 pins the list to the very top.
                            nTopItemIndex = 0;
                            fTopItemOffset = 0;
                        }

                        if (bDebug)
                        {
                            Log.Debug("  Done filling whitespace: nTopItemIndex=" + nTopItemIndex + ", fTopItemOffset=" + fTopItemOffset);
                        }
                    }
                }

                // At the top when item 0 leads with no part hidden; UpdateScrollData uses this to
                // size the extent.
                bool bAtTheTop = (nTopItemIndex == 0 && fTopItemOffset <= 0);

                // Top-level opposite-dimension layout
                double fOppositeOffset;
                bool bIsOppositeOverflowAligned;

                // The opposite-dimension offset is in pixels. A pending value from a scroll
                // request wins over the current one, and both pending values are cleared right
                // after being read.
                if (control.Orientation == Orientation.Vertical)
                {
                    fOppositeOffset = control.PendingHorizontalOffset ?? control.HorizontalOffset;
                    bIsOppositeOverflowAligned = control.HorizontalOverflowDirection == HorizontalOverflowDirection.Left;
                }
                else
                {
                    fOppositeOffset = control.PendingVerticalOffset ?? control.VerticalOffset;
                    bIsOppositeOverflowAligned = control.VerticalOverflowDirection == VerticalOverflowDirection.Top;
                }
                control.PendingHorizontalOffset = control.PendingVerticalOffset = null;

                // With overflow toward the left (vertical) or the top (horizontal), the offset is
                // corrected by how much the content size and the viewport size changed since the
                // last pass, so content stays put against its far edge. It is then floored at 0.
                if (bIsOppositeOverflowAligned)
                {
                    // m_scrollData still holds the previous pass's extent and viewport here, which
                    // is what makes this a change amount.
                    double fOppositeOverflowAmount = GetOppositeLength(control,m_scrollData.Extent) - fTopItemOppositeLength;
                    fOppositeOffset -= fOppositeOverflowAmount;

                    double fOppositeViewportSize = GetOppositeLength(control, m_scrollData.Viewport) - GetOppositeLength(control, sizeConstraint);
                    fOppositeOffset = Math.Max(0, fOppositeOffset + fOppositeViewportSize);
                }

                // Now position the visuals!
                foreach (KeyValuePair<int, int> kvpItemAndVisual in dictKeptItemsToVisuals)
                {
                    // Whatever is left in the kept set is no longer in view. A presenter holding
                    // keyboard focus stays mapped, so focus is not lost, but it is marked off
                    // screen and excluded from keyboard navigation until it comes back into view.
                    ContentPresenter presenter = m_listVisualChildren[kvpItemAndVisual.Value];
                    if (presenter.IsKeyboardFocusWithin)
                    {
                        presenter.Measure(sizeAvailableToItem);
                        m_dictItemsToVisuals[kvpItemAndVisual.Key] = kvpItemAndVisual.Value;
                        SetIsVisualOnScreen(presenter, false);
                        KeyboardNavigation.SetDirectionalNavigation(presenter, KeyboardNavigationMode.None);
                        KeyboardNavigation.SetTabNavigation(presenter, KeyboardNavigationMode.None);
                        KeyboardNavigation.SetControlTabNavigation(presenter, KeyboardNavigationMode.None);
                        SetVisualItemIndex(presenter, kvpItemAndVisual.Key);
                    }
                    else
                    {
                        // Every other leftover presenter has its content cleared and goes back to
                        // the pool.
                        MakeVisualUnused(kvpItemAndVisual.Value);
                    }
                }

                // The loop variable holds child indices from the pool. Pooled presenters are
                // measured too, so they have a desired size when ArrangeOverride parks them.
                foreach (int nItemIndex in m_listUnusedVisuals)
                {
                    ContentPresenter presenter = m_listVisualChildren[nItemIndex];
                    presenter.Measure(sizeAvailableToItem);
                }

                // The opposite offset is capped so content can't scroll past its far edge. When
                // content is no larger than the viewport, the cap is 0.
                double fActualOppositeLength = GetOppositeLength(control, sizeConstraint);
                double fMaxOppositeLength = Math.Max(fTopItemOppositeLength, fActualOppositeLength);
                double fMaxOffset = fMaxOppositeLength - fActualOppositeLength;
                if (fOppositeOffset > fMaxOffset)
                {
                    fOppositeOffset = fMaxOffset;
                }

                //
                // Update the pending top values, because those change during the measure process
                // Now that the measure determined them, figure out the rest of the information
                //

                // Provide bottom offset to track bottom
                double fBottomOffset = -GetLength(control, sizeConstraint) + fTopItemOffset;

                // Walks the consecutive mapped items starting at the top, adding their lengths and
                // ending on the last one. The walk stops at the first unmapped index, so a
                // focus-held item beyond a gap is not counted.
                double fBottomItemLength = 0;
                int nBottomItemIndex = nTopItemIndex;
                int nBottomVisualIndex;
                while (m_dictItemsToVisuals.TryGetValue(nBottomItemIndex, out nBottomVisualIndex))
                {
                    ContentPresenter presenter = m_listVisualChildren[nBottomVisualIndex];
                    fBottomItemLength = GetLength(control, presenter.DesiredSize);
                    fBottomOffset += fBottomItemLength;
                    nBottomItemIndex++;
                }
                // The loop overshoots by one, so the index is stepped back to the last mapped
                // item.
                nBottomItemIndex--;
                fBottomOffset = fBottomItemLength - fBottomOffset;

                // Reports top and bottom index, offset and offset-to-length ratio to the control.
                // A zero length yields ratio 0 instead of a division by zero.
                control.UpdatePosition(nTopItemIndex, fTopItemOffset, fTopItemLength == 0 ? 0 : fTopItemOffset / fTopItemLength, nBottomItemIndex, fBottomOffset, fBottomItemLength == 0 ? 0 : fBottomOffset / fBottomItemLength, bAtTheBottom);

                // Update the opposite pending offset so it doesn't get lost
                if (control.Orientation == Orientation.Vertical)
                {
                    // The clamped opposite offset is stored on the control, which ArrangeOverride
                    // reads as the current horizontal or vertical offset.
                    control.UpdateHorizontalOffset(fOppositeOffset);
                }
                else
                {
                    control.UpdateVerticalOffset(fOppositeOffset);
                }

                // Update the scroll data and let the scroll owner know
                UpdateScrollData(control, GetOppositeLength(control,sizeConstraint), fTopItemOppositeLength, bAtTheTop, bAtTheBottom);
            }

            if (bDebug)
            {
                Log.Debug("MeasureOverride finished: " + m_dictItemsToVisuals.Count + " used of " + m_listVisualChildren.Count + " visual children");
            }

            // The full constraint is always returned as the desired size, whatever the item count.
            return sizeConstraint;
        }

        /// <summary>
        /// Places the mapped presenters end to end from the control's top item, starting above the
        /// viewport by TopItemOffset. It then parks every other child outside the visible area,
        /// applies a pending anchor, and restores focus if measure released the focused presenter.
        /// </summary>
        protected override Size ArrangeOverride(Size sizeFinal)
        {
            bool bDebug = Log.IsDebugEnabled;

            VirtualItemsControl control = OwnerControl;
            if (control != null)
            {
                double fOppositeDimension = 0;

                // The first item starts above the viewport by the hidden part, so the visible part
                // fills from the top edge.
                double yPosition = -control.TopItemOffset;
                // How far the widest item exceeds the viewport in the opposite dimension, from the
                // scroll data of the last measure.
                double fOppositeOversizeAmount =
                    GetOppositeLength(control, m_scrollData.Extent) -
                    GetOppositeLength(control, m_scrollData.Viewport);
                
                double nOpposite;
                bool bVertical = control.Orientation == Orientation.Vertical;
                bool bVerticalRight = bVertical && control.HorizontalOverflowDirection == HorizontalOverflowDirection.Right;
                bool bHorizontalBottom = !bVertical && control.VerticalOverflowDirection == VerticalOverflowDirection.Bottom;

                // The opposite offset is in pixels; it is the value MeasureOverride wrote back
                // through UpdateHorizontalOffset or UpdateVerticalOffset.
                double fCurrentOppositeOffset = bVertical ? control.HorizontalOffset : control.VerticalOffset;

                // Right or bottom overflow places items at the near edge, shifted back by the
                // offset. The other directions start from the oversize amount so that scrolling at
                // offset 0 shows the far edge.
                if (bVerticalRight || bHorizontalBottom)
                {
                    nOpposite = -fCurrentOppositeOffset;
                }
                else
                {
                    nOpposite = fOppositeOversizeAmount - fCurrentOppositeOffset;
                }

                // Visible presenters are listed first in this order, then parked ones, and
                // GetVisualChild returns children in this order.
                List<int> listVisualChildrenZOrder = new List<int>();

                int nCurrentItemIndex = control.TopItemIndex;
                m_presenterTop = null;
                int nCurrentVisualIndex;
                // A copy is used so removing entries leaves behind exactly the mapped items that
                // are not part of the visible run.
                Dictionary<int, int> dictItemsToVisuals = new Dictionary<int, int>(m_dictItemsToVisuals);
                // The run stops at the first index without a presenter; MeasureOverride maps a
                // contiguous range, and focus-held items outside it stay in the copy.
                while (dictItemsToVisuals.TryGetValue(nCurrentItemIndex, out nCurrentVisualIndex))
                {
                    dictItemsToVisuals.Remove(nCurrentItemIndex);
                    ContentPresenter presenter = m_listVisualChildren[nCurrentVisualIndex];
                    // The first presenter arranged becomes the top presenter, used for anchors and
                    // exposed through TopItemPresenter.
                    m_presenterTop = m_presenterTop ?? presenter;

                    listVisualChildrenZOrder.Add(nCurrentVisualIndex);

                    Size childRequestedSize = presenter.DesiredSize;

                    Point positionX;
                    // Four placement cases: near-edge vertical, near-edge horizontal, and far-edge
                    // cases where an item larger than the viewport is moved back by its excess so
                    // its far side lines up.
                    if (bVerticalRight)
                    {
                        positionX = new Point(nOpposite, yPosition);
                    }
                    else if (bHorizontalBottom)
                    {
                        positionX = new Point(yPosition, nOpposite);
                    }
                    else if (bVertical)
                    {
                        // Example: viewport width 300, item width 500, oversize 200, offset 0: the
                        // x position is 200 - 200 = 0.
                        positionX = new Point(nOpposite - Math.Max(0, childRequestedSize.Width - sizeFinal.Width), yPosition);
                    }
                    else
                    {
                        positionX = new Point(yPosition, nOpposite - Math.Max(0, childRequestedSize.Height - sizeFinal.Height));
                    }
                    
                    // Resize items that fill completely to make them fill the viewport
                    // (If an item is opposite-justified, it's larger than the viewport, which is what we
                    // want here.)
                    Size arrangeSize = bVertical 
                        ? new Size(Math.Max(childRequestedSize.Width, sizeFinal.Width), childRequestedSize.Height)
                        : new Size(childRequestedSize.Width, Math.Max(childRequestedSize.Height, sizeFinal.Height));
                    // Items are stretched to at least the viewport size in the opposite dimension,
                    // while their length in the scrolling dimension stays as measured.
                    Rect arrangeRect = new Rect(positionX, arrangeSize);

                    presenter.Arrange(arrangeRect);

                    if (bDebug)
                    {
                        Log.Debug("  Arranged index " + nCurrentItemIndex + " to " + arrangeRect);
                    }

                    // fOppositeDimension is accumulated but not read afterwards in this method.
                    fOppositeDimension = Math.Max(fOppositeDimension, GetOppositeLength(control, childRequestedSize));
                    yPosition += GetLength(control, childRequestedSize);

                    nCurrentItemIndex++;
                }

                // Hide any remaining visuals
                foreach (int nOffscreenVisualIndex in dictItemsToVisuals.Values.Concat(m_listUnusedVisuals))
                {
                    // Pooled and focus-held presenters are arranged past the far edge of the
                    // viewport, including the margins, so they stay in the visual tree but out of
                    // sight.
                    ContentPresenter presenter = m_listVisualChildren[nOffscreenVisualIndex];
                    Size childRequestedSize = presenter.DesiredSize;
                    Size arrangeSize = bVertical 
                        ? new Size(Math.Max(childRequestedSize.Width, sizeFinal.Width), childRequestedSize.Height)
                        : new Size(childRequestedSize.Width, Math.Max(childRequestedSize.Height, sizeFinal.Height));
                    Rect arrangeRect = bVertical
                                           ? new Rect(new Point(0, sizeFinal.Height + Margin.Top + Margin.Bottom), arrangeSize)
                                           : new Rect(new Point(sizeFinal.Width + Margin.Left + Margin.Right, 0), arrangeSize);
                    presenter.Arrange(arrangeRect);
                    // Parked presenters still need a place in the child order, because
                    // VisualChildrenCount counts every child.
                    listVisualChildrenZOrder.Add(nOffscreenVisualIndex);

                    if (bDebug)
                    {
                        Log.Debug("  Arranged off-screen or unused visual {0} to {1}", nOffscreenVisualIndex, arrangeRect);
                    }
                }

                // Calculate the scroll offset to align the anchored item
                if (control.PendingTopItemAnchor != null && m_presenterTop != null)
                {
                    // A pending anchor can be turned into a pixel offset only once the top
                    // presenter is arranged. It is cleared before scrolling so a second pass does
                    // not apply it again.
                    double fAnchoredOffset = control.ConvertAnchorToOffset(control.PendingTopItemAnchor, m_presenterTop);
                    control.PendingTopItemAnchor = null;
                    // Scrolling happens only if the anchor gives a different offset, which avoids
                    // an extra layout pass when nothing changes.
                    if (fAnchoredOffset != control.TopItemOffset)
                    {
                        if (bDebug)
                        {
                            Log.Debug("TopItemAnchor was set; scrolling to top item index " + control.TopItemIndex + " offset " + fAnchoredOffset);
                        }
                        control.ScrollToItemOffset(control.TopItemIndex, fAnchoredOffset);
                    }
                }

                // Published only now, so GetVisualChild never sees an order shorter than the child
                // list during measure.
                m_listVisualChildrenZOrder = listVisualChildrenZOrder;
            }

            // Runs even without an owner control, because the flag may have been set during a
            // Reset.
            if (m_bFocusLost)
            {
                DependencyObject doFocused = Keyboard.FocusedElement as DependencyObject;
                // Focus is moved only if it didn't already end up on another element inside this
                // presenter.
                if (VisualTreeUtility.FindAncestorOrSelf<VirtualItemsPresenter>(doFocused) != this)
                {
                    // Focus goes to the first focusable UIElement found by searching upward from
                    // the owner control with the Focusable predicate.
                    UIElement refocused =
                        VisualTreeUtility.FindAncestorOrSelf<UIElement>(
                            OwnerControl, delegate(UIElement x) { return x.Focusable; });
                    if (refocused != null)
                    {
                        refocused.Focus();
                    }
                }
                m_bFocusLost = false;
            }

            if (bDebug)
            {
                Log.Debug("ArrangeOverride finished: sizeFinal=" + sizeFinal);
            }

            return sizeFinal;
        }

        /// <summary>
        /// Every presenter ever created; a child's index here is its permanent identity in the
        /// mappings and the pool.
        /// </summary>
        private readonly List<ContentPresenter> m_listVisualChildren;
        /// <summary>
        /// Arrange order of child indices, or null between measure and arrange.
        /// </summary>
        private List<int> m_listVisualChildrenZOrder;
        /// <summary>
        /// Item index to child index for the presenters in use, including off-screen ones kept for
        /// focus.
        /// </summary>
        private Dictionary<int, int> m_dictItemsToVisuals;
        /// <summary>
        /// Child indices of released presenters available for reuse, used as a stack.
        /// </summary>
        private readonly List<int> m_listUnusedVisuals;
        /// <summary>
        /// Cached owner control, resolved lazily by OwnerControl.
        /// </summary>
        private VirtualItemsControl m_control;
        /// <summary>
        /// Scroll state reported to the ScrollViewer through IScrollInfo.
        /// </summary>
        private readonly ScrollData m_scrollData;
        /// <summary>
        /// First presenter arranged in the last arrange pass, or null when nothing was arranged.
        /// </summary>
        private ContentPresenter m_presenterTop;
        /// <summary>
        /// Set when a released presenter held keyboard focus, and handled at the end of
        /// ArrangeOverride.
        /// </summary>
        private bool m_bFocusLost;

        /// <summary>
        /// Counts pooled and parked presenters too, so the z-order list must always cover every
        /// child.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return m_listVisualChildren.Count;
            }
        }

        /// <summary>
        /// Maps the requested position through the arrange order when there is one, so the visible
        /// items come first in tree order.
        /// </summary>
        protected override Visual GetVisualChild(int nIndex)
        {
            if (m_listVisualChildrenZOrder != null)
            {
                nIndex = m_listVisualChildrenZOrder[nIndex];
            }
            return m_listVisualChildren[nIndex];
        }

        /// <summary>
        /// Offsets in the scrolling dimension are virtual item units converted by SetOffsetCore; in
        /// the opposite dimension they are passed to the control as pixels.
        /// </summary>
        protected virtual void SetVerticalOffsetCore(double fOffset)
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null && m_scrollData.Owner != null)
            {
                if (control.Orientation == Orientation.Vertical)
                {
                    SetOffsetCore(fOffset, m_scrollData.Offset.Y, c_fItemScrollHeight, control);
                }
                else if (m_scrollData.Offset.Y != fOffset)
                {
                    // The opposite dimension is forwarded only on an actual change, so requesting
                    // the current offset again causes no scroll.
                    control.ScrollToVerticalOffset(fOffset);
                }
            }
        }

        /// <summary>
        /// Mirror of SetVerticalOffsetCore with the roles of the two axes swapped by orientation.
        /// </summary>
        protected virtual void SetHorizontalOffsetCore(double fOffset)
        {
            VirtualItemsControl control = OwnerControl;
            if (control != null && m_scrollData.Owner != null)
            {
                if (control.Orientation == Orientation.Vertical)
                {
                    if (m_scrollData.Offset.X != fOffset)
                    {
                        control.ScrollToHorizontalOffset(fOffset);
                    }
                }
                else
                {
                    SetOffsetCore(fOffset, m_scrollData.Offset.X, c_fItemScrollWidth, control);
                }
            }
        }

        /// <summary>
        /// Returns the item index for any element inside one of the presenters owned here, or null
        /// when the element isn't inside one or its presenter was released.
        /// </summary>
        internal int? GetItemIndexForElement(DependencyObject d)
        {
            // The same search as MakeVisible, which skips presenters created by item templates.
            ContentPresenter itemContainer =
                VisualTreeUtility.FindAncestorOrSelf<ContentPresenter>(
                    d,
                    delegate(ContentPresenter x)
                    {
                        return GetIsVisualOnScreen(x) != null;
                    });

            if (itemContainer == null)
            {
                return null;
            }

            return GetVisualItemIndex(itemContainer);
        }

        /// <summary>
        /// Linear scan over every child; released presenters have a null index and never match,
        /// while a presenter kept off screen for focus can.
        /// </summary>
        internal FrameworkElement GetElementForItemIndex(int nIndex)
        {
            foreach (ContentPresenter presenter in m_listVisualChildren)
            {
                int? itemIndex = GetVisualItemIndex(presenter);
                if (itemIndex == nIndex)
                {
                    return presenter;
                }
            }
            return null;
        }

        /// <summary>
        /// Only sets a flag; the next MeasureOverride releases and rebinds every presenter. The
        /// method doesn't trigger that measure itself, and since a reused presenter keeps its old
        /// content, this is what updates items whose data changed in place.
        /// </summary>
        internal void Reset()
        {
            m_bResetAllVisuals = true;
        }

        /// <summary>
        /// Valid only after an arrange pass, and null if that pass placed no item.
        /// </summary>
        internal ContentPresenter TopItemPresenter
        {
            get { return m_presenterTop; }
        }

        /// <summary>
        /// Null on presenters not owned here, true for presenters placed in the current pass, and
        /// false for released or focus-held presenters.
        /// </summary>
        private static readonly DependencyProperty IsVisualOnScreenProperty =
            DependencyPropertyUtility.RegisterAttached<bool?, DependencyObject>(
                typeof(VirtualItemsPresenter), "IsVisualOnScreen", null);

        private static bool? GetIsVisualOnScreen(DependencyObject d)
        {
            return (bool?)d.GetValue(IsVisualOnScreenProperty);
        }

        private static void SetIsVisualOnScreen(DependencyObject d, bool? b)
        {
            d.SetValue(IsVisualOnScreenProperty, b);
        }

        /// <summary>
        /// Item index shown by a presenter, or null once it is released to the pool.
        /// </summary>
        private static readonly DependencyProperty VisualItemIndexProperty =
            DependencyPropertyUtility.RegisterAttached<int?, DependencyObject>(
                typeof(VirtualItemsPresenter), "VisualItemIndex", null);

        private static int? GetVisualItemIndex(DependencyObject d)
        {
            return (int?)d.GetValue(VisualItemIndexProperty);
        }

        private static void SetVisualItemIndex(DependencyObject d, int? n)
        {
            d.SetValue(VisualItemIndexProperty, n);
        }

        /// <summary>
        /// Returns a presenter to the pool and clears its content and templates, which
        /// GetContentPresenterForItem checks before reuse. The caller is responsible for removing
        /// the item mapping.
        /// </summary>
        private void MakeVisualUnused(int nUnusedVisualIndex)
        {
            ContentPresenter presenter = m_listVisualChildren[nUnusedVisualIndex];
            // Records that focus is about to leave the list, so ArrangeOverride can move it
            // somewhere sensible.
            if (presenter.IsKeyboardFocusWithin)
            {
                m_bFocusLost = true;
            }
            presenter.ClearValue(ContentPresenter.ContentProperty);
            presenter.ClearValue(ContentPresenter.ContentTemplateProperty);
            presenter.ClearValue(ContentPresenter.ContentTemplateSelectorProperty);
            SetIsVisualOnScreen(presenter, false);
            SetVisualItemIndex(presenter, null);
            // A child index pushed twice would be handed out twice, so each index must be released
            // only once per use.
            m_listUnusedVisuals.Add(nUnusedVisualIndex);
        }

        /// <summary>
        /// Converts a virtual scroll offset into a scroll request. Plus or minus infinity mean the
        /// very end or start; any other value is split into an item index and a fraction of an
        /// item.
        /// </summary>
        private static void SetOffsetCore(double fOffset, double xyCoordinate, double itemScrollLength, VirtualItemsControl control)
        {
            if (fOffset == Double.NegativeInfinity)
            {
                control.ScrollToItemOffset(0, 0);
            }
            else if (fOffset == Double.PositiveInfinity)
            {
                // Asks for the index equal to the item count; MeasureOverride clamps a pending
                // index past the end to the last item.
                int nItems = control.ItemsSource == null ? 0 : control.ItemsSource.Count;
                control.ScrollToItemOffset(nItems, 0);
            }
            else if (fOffset != xyCoordinate)
            {
                // Each item spans itemScrollLength units. Example: 2350 with 1000 per item gives
                // item 2 and ratio 0.35. Requests equal to the current coordinate are ignored.
                int nFloorItemIndex = (int)(fOffset / itemScrollLength);
                double fOffsetRatio = (fOffset - itemScrollLength * nFloorItemIndex) / itemScrollLength;
                control.ScrollToItemOffsetRatio(nFloorItemIndex, fOffsetRatio);
            }
        }

        /// <summary>
        /// Resolved from TemplatedParent on first successful access, which also registers this
        /// element with the control through UpdateItemsPresenter. While the parent is not a
        /// VirtualItemsControl, every access tries again and returns null.
        /// </summary>
        private VirtualItemsControl OwnerControl
        {
            get
            {
                if (m_control == null)
                {
                    m_control = TemplatedParent as VirtualItemsControl;
                    if (m_control != null)
                    {
                        m_control.UpdateItemsPresenter(this);
                    }
                }
                return m_control;
            }
        }

        /// <summary>
        /// Builds the scroll data the ScrollViewer sees. In the scrolling dimension each item is
        /// 1000 units and the viewport is always one item long, so the scroll bar tracks item index
        /// rather than pixels; the opposite dimension uses real pixels.
        /// </summary>
        private void UpdateScrollData(VirtualItemsControl control, double fViewportOppositeLength, double fExtentOppositeLength, bool bAtTheTop, bool bAtTheBottom)
        {
            if (control != null)
            {
                IList listSource = control.ItemsSource;
                int cItems = listSource == null ? 0 : listSource.Count;

                bool bVertical = control.Orientation == Orientation.Vertical;

                double fItemScrollSingleItem = bVertical ? c_fItemScrollHeight : c_fItemScrollWidth;

                // The offset is 1000 times the top index, and the opposite component is the
                // control's pixel offset.
                Point ptOffset = bVertical
                                     ? new Point(control.HorizontalOffset, fItemScrollSingleItem * control.TopItemIndex)
                                     : new Point(fItemScrollSingleItem * control.TopItemIndex, control.VerticalOffset);
                int nPresenterIndex;
                // Adds the scrolled-out fraction of the top item. Example: top index 3 with 10 of
                // 40 pixels hidden gives 3000 + 250 = 3250.
                if (!bAtTheTop && m_dictItemsToVisuals.TryGetValue(control.TopItemIndex, out nPresenterIndex))
                {
                    double fOffsetRatio = fItemScrollSingleItem * (control.TopItemOffset / GetLength(control, m_listVisualChildren[nPresenterIndex].DesiredSize));
                    ptOffset = bVertical
                                   ? new Point(ptOffset.X, ptOffset.Y + fOffsetRatio)
                                   : new Point(ptOffset.X + fOffsetRatio, ptOffset.Y);
                }

                // When the whole list fits (at top and at bottom), the extent equals the one-item
                // viewport, so no scrolling is possible. Otherwise it is item count plus one items
                // long, so the last item can reach the top.
                double fWidthLength = bAtTheTop && (bAtTheBottom != false) ? fItemScrollSingleItem : fItemScrollSingleItem * (cItems + 1);
                // The opposite extent is at least the viewport, so the offset range there is never
                // negative.
                double fOppositeLength = Math.Max(fExtentOppositeLength, fViewportOppositeLength);
                Size sizeExtent = bVertical ? new Size(fOppositeLength, fWidthLength) : new Size(fWidthLength, fOppositeLength);

                Size sizeViewport = bVertical ? new Size(fViewportOppositeLength, fItemScrollSingleItem) : new Size(fItemScrollSingleItem, fViewportOppositeLength);

                // The ScrollViewer is notified only when one of the three values changed.
                if (sizeViewport != m_scrollData.Viewport || sizeExtent != m_scrollData.Extent || ptOffset != m_scrollData.Offset)
                {
                    m_scrollData.Viewport = sizeViewport;
                    m_scrollData.Extent = sizeExtent;
                    m_scrollData.Offset = ptOffset;

                    if (m_scrollData.Owner != null)
                    {
                        m_scrollData.Owner.InvalidateScrollInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the presenter for an item in this priority: an existing mapping from the last
        /// pass or this pass, then a pooled presenter, then a newly created child. In every case
        /// the item is recorded in m_dictItemsToVisuals.
        /// </summary>
        private ContentPresenter GetContentPresenterForItem(IList listSource, DataTemplate template, DataTemplateSelector templateSelector, int nItemIndex, Dictionary<int, int> dictItemsToVisuals)
        {
            bool bDebug = Log.IsDebugEnabled;

            // See if it's in this pass yet
            int nVisualChildIndex;
            ContentPresenter presenter;
            // Checking the new mapping as well covers an item requested twice in one pass, as when
            // the fill loops overlap.
            if (dictItemsToVisuals.TryGetValue(nItemIndex, out nVisualChildIndex) || m_dictItemsToVisuals.TryGetValue(nItemIndex, out nVisualChildIndex))
            {
                if (bDebug)
                {
                    Log.Debug("GetContentPresenterForItem found an existing presenter for nItemIndex=" + nItemIndex);
                }
                presenter = m_listVisualChildren[nVisualChildIndex];
                // Removing the item from the kept set keeps MeasureOverride from releasing it
                // after layout.
                dictItemsToVisuals.Remove(nItemIndex);
                // A reused presenter keeps its content and template and is only marked visible
                // again, with keyboard navigation restored after a focus hold.
                SetIsVisualOnScreen(presenter, true);
                presenter.ClearValue(KeyboardNavigation.DirectionalNavigationProperty);
                presenter.ClearValue(KeyboardNavigation.TabNavigationProperty);
                presenter.ClearValue(KeyboardNavigation.ControlTabNavigationProperty);
            }
            else
            {
                // How about a recycled visual?
                if (m_listUnusedVisuals.Count != 0)
                {
                    if (bDebug)
                    {
                        Log.Debug("GetContentPresenterForItem recycled a presenter for nItemIndex=" + nItemIndex);
                    }
                    // The most recently released child index is reused first.
                    nVisualChildIndex = ListUtility.Pop(m_listUnusedVisuals);
                    presenter = m_listVisualChildren[nVisualChildIndex];
                }
                else
                {
                    // How about a new visual?
                    if (bDebug)
                    {
                        Log.Debug("GetContentPresenterForItem created a new presenter for nItemIndex=" + nItemIndex);
                    }

                    // The new child's index is the list count before adding, which keeps list
                    // position and child index equal.
                    nVisualChildIndex = m_listVisualChildren.Count;
                    presenter = new ContentPresenter();
                    m_listVisualChildren.Add(presenter);
                    // Registers the presenter as a visual child of this element; it is never
                    // removed afterwards.
                    AddVisualChild(presenter);
                }

                // Pooled presenters must have been cleared by MakeVisualUnused; a failed check
                // means a child was pooled without being released.
                Verify.IsNull(presenter.Content);
                Verify.IsNull(presenter.ContentTemplate);
                Verify.IsNull(presenter.ContentTemplateSelector);
                // The item is looked up by index at binding time; a later change to the list at
                // that index isn't picked up unless Reset is called.
                presenter.Content = listSource[nItemIndex];
                presenter.ContentTemplate = template;
                presenter.ContentTemplateSelector = templateSelector;
                SetIsVisualOnScreen(presenter, true);
                presenter.ClearValue(KeyboardNavigation.DirectionalNavigationProperty);
                presenter.ClearValue(KeyboardNavigation.TabNavigationProperty);
                presenter.ClearValue(KeyboardNavigation.ControlTabNavigationProperty);
                SetVisualItemIndex(presenter, nItemIndex);
            }

            // The mapping is set or refreshed on every path, including the reuse of an existing
            // presenter.
            m_dictItemsToVisuals[nItemIndex] = nVisualChildIndex;
            return presenter;
        }

        /// <summary>
        /// Length along the scrolling axis, which is height for vertical lists; GetOppositeLength
        /// gives the cross axis.
        /// </summary>
        private double GetLength(VirtualItemsControl control, Size size)
        {
            return control.Orientation == Orientation.Vertical ? size.Height : size.Width;
        }

        private double GetOppositeLength(VirtualItemsControl control, Size size)
        {
            return control.Orientation == Orientation.Vertical ? size.Width : size.Height;
        }

        /// <summary>
        /// Mutable holder for the IScrollInfo state and the ScrollViewer that owns it.
        /// </summary>
        private sealed class ScrollData
        {
            internal ScrollViewer Owner;
            internal Size Extent;
            internal Size Viewport;
            internal Point Offset;
        }

        /// <summary>
        /// Virtual units per item in the scrolling dimension, used for both the viewport and the
        /// extent.
        /// </summary>
        private const double c_fItemScrollWidth = 1000;
        private const double c_fItemScrollHeight = 1000;

        /// <summary>
        /// Pixel distance of one line scroll; the mouse wheel multiplies it by the system wheel
        /// line count.
        /// </summary>
        private const double c_fLineScrollHeight = 16;
        private const double c_fLineScrollWidth = 16;
        /// <summary>
        /// Fraction of the control's actual size moved by one page scroll.
        /// </summary>
        private const double c_fPageHeightRatio = 0.9;
        private const double c_fPageWidthRatio = 0.9;

        /// <summary>
        /// Set by Reset and cleared once MeasureOverride has released every presenter.
        /// </summary>
        private bool m_bResetAllVisuals;

        /// <summary>
        /// Shared by all instances; debug messages are built only when debug logging is enabled.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("VirtualItemsPresenter");
    }
}
