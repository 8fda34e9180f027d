using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// The VirtualItemsControl is an items control which only instantiates only the visual representation
    /// of visible items from its ItemsSource. This approach is particularly useful when the ItemsSource
    /// includes a large number of items, as it reduces the startup time of such an application.
    /// </summary>
    public class VirtualItemsControl : Control
    {
        /// <summary>
        /// Identifies the Orientation dependency property.
        /// 
        /// Determines whether the visual representations of the elements will be stacked horizontally
        /// or vertically.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyPropertyUtility.Register<Orientation, VirtualItemsControl>("Orientation", Orientation.Vertical, x => x.OrientationChanged);

        /// <summary>
        /// Identifies the ItemsSource dependency property.
        /// 
        /// The source from which elements are produced for the virtual control.
        /// </summary>
        public static DependencyProperty ItemsSourceProperty = DependencyPropertyUtility.Register<IList, VirtualItemsControl>("ItemsSource", null, x => x.ItemsSourceChanged);

        /// <summary>
        /// Identifies the ItemTemplate dependency property.
        /// 
        /// The data template used to render the items.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyPropertyUtility.Register<DataTemplate, VirtualItemsControl>("ItemTemplate", null, x => x.ItemTemplateChanged);

        /// <summary>
        /// Identifies the ItemTemplateSelector dependency property.
        /// 
        /// Allows a different data template to be selected for individual items. If this value
        /// is non-null, then it takes precedence over ItemTemplate.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyPropertyUtility.Register<DataTemplateSelector, VirtualItemsControl>("ItemTemplateSelector", null, x => x.ItemTemplateSelectorChanged);

        /// <summary>
        /// Identifies the ScrollToTopOnItemsSourceChanged dependency property.
        /// 
        /// Instructs the control to scroll to the top of the content when the ItemsSource changes.
        /// </summary>
        public static readonly DependencyProperty ScrollToTopOnItemsSourceChangedProperty = DependencyPropertyUtility.Register<bool, VirtualItemsControl>("ScrollToTopOnItemsSourceChanged", false);

        private static readonly DependencyPropertyKey TopItemIndexPropertyKey = DependencyPropertyUtility.RegisterReadOnly<int, VirtualItemsControl>("TopItemIndex", 0);
        /// <summary>
        /// Identifies the TopItemIndex dependency property.
        /// 
        /// The index of the item at the top of the VirtualItemsControl.
        /// </summary>
        public static readonly DependencyProperty TopItemIndexProperty = TopItemIndexPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey TopItemOffsetPropertyKey = DependencyPropertyUtility.RegisterReadOnly<double, VirtualItemsControl>("TopItemOffset", 0.0);
        /// <summary>
        /// Identifies the TopItemOffset dependency property.
        /// 
        /// The offset of the item at the top of the VirtualItemsControl.
        /// </summary>
        public static readonly DependencyProperty TopItemOffsetProperty = TopItemOffsetPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey TopItemOffsetRatioPropertyKey = DependencyPropertyUtility.RegisterReadOnly<double, VirtualItemsControl>("TopItemOffsetRatio", 0.0);
        /// <summary>
        /// Identifies the TopItemOffsetRatio dependency property.
        /// 
        /// The ratio of the item that is above the top of the VirtualItemsControl.
        /// </summary>
        public static readonly DependencyProperty TopItemOffsetRatioProperty = TopItemOffsetRatioPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey BottomItemIndexPropertyKey = DependencyPropertyUtility.RegisterReadOnly<int, VirtualItemsControl>("BottomItemIndex", 0);
        /// <summary>
        /// Identifies the BottomItemIndex dependency property.
        /// 
        /// The index of the item at the bottom of the VirtualItemsControl.
        /// </summary>
        public static readonly DependencyProperty BottomItemIndexProperty = BottomItemIndexPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey BottomItemOffsetPropertyKey = DependencyPropertyUtility.RegisterReadOnly<double, VirtualItemsControl>("BottomItemOffset", 0.0);
        /// <summary>
        /// Identifies the BottomItemOffset dependency property.
        /// 
        /// The offset of the item at the bottom of the VirtualItemsControl.
        /// </summary>
        public static readonly DependencyProperty BottomItemOffsetProperty = BottomItemOffsetPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey BottomItemOffsetRatioPropertyKey = DependencyPropertyUtility.RegisterReadOnly<double, VirtualItemsControl>("BottomItemOffsetRatio", 0.0);
        /// <summary>
        /// Identifies the BottomItemOffsetRatio dependency property.
        /// 
        /// The ratio of the item that is above the bottom of the VirtualItemsControl.
        /// </summary>
        public static readonly DependencyProperty BottomItemOffsetRatioProperty = BottomItemOffsetRatioPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey HorizontalOffsetPropertyKey = DependencyPropertyUtility.RegisterReadOnly<double, VirtualItemsControl>("HorizontalOffset", 0.0);
        /// <summary>
        /// Identifies the HorizontalOffset dependency property.
        /// 
        /// The visual horizontal offset in pixels of the content in the VirtualItemsControl, used by the scroll bar.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = HorizontalOffsetPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey VerticalOffsetPropertyKey = DependencyPropertyUtility.RegisterReadOnly<double, VirtualItemsControl>("VerticalOffset", 0.0);
        /// <summary>
        /// Identifies the VerticalOffset dependency property.
        /// 
        /// The visual vertical offset in pixels of the content in the VirtualItemsControl, used by the scroll bar.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty = VerticalOffsetPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the HorizontalOverflowDirection dependency property.
        /// 
        /// The direction that the content will overflow horizontally.
        /// </summary>
        public static readonly DependencyProperty HorizontalOverflowDirectionProperty = DependencyPropertyUtility.Register<HorizontalOverflowDirection, VirtualItemsControl>("HorizontalOverflowDirection", HorizontalOverflowDirection.Right, x => x.HorizontalOverflowDirectionChanged);

        /// <summary>
        /// Identifies the VerticalOverflowDirection dependency property.
        /// 
        /// The direction that the content will overflow vertically.
        /// </summary>
        public static readonly DependencyProperty VerticalOverflowDirectionProperty = DependencyPropertyUtility.Register<VerticalOverflowDirection, VirtualItemsControl>("VerticalOverflowDirection", VerticalOverflowDirection.Bottom, x => x.VerticalOverflowDirectionChanged);

        static VirtualItemsControl()
        {
            // The default style key makes the theme style for this type apply. The control itself
            // takes no focus, and both scroll bars default to Auto.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VirtualItemsControl),
                new FrameworkPropertyMetadata(typeof(VirtualItemsControl)));

            FocusableProperty.OverrideMetadata(typeof(VirtualItemsControl),
                new FrameworkPropertyMetadata(false));

            ScrollViewer.VerticalScrollBarVisibilityProperty.OverrideMetadata(typeof(VirtualItemsControl),
                new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));

            ScrollViewer.HorizontalScrollBarVisibilityProperty.OverrideMetadata(typeof(VirtualItemsControl),
                new FrameworkPropertyMetadata(ScrollBarVisibility.Auto)); 
        }

        private readonly DispatcherCaller m_callerClearPending;

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualItemsControl"/> class.
        /// </summary>
        public VirtualItemsControl()
        {
            // Every scroll request calls CallSoon on this caller after recording its pending
            // values. ClearPending later drops all of them at Background priority.
            m_callerClearPending = new DispatcherCaller(DispatcherPriority.Background, TimeSpan.FromMilliseconds(500), ClearPending);
        }
        /// <summary>
        /// Gets or sets whether the visual representations of the
        /// items will be stacked horizontally or vertically.
        /// </summary>
        /// <value>The orientation.</value>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        /// <value>
        /// The data source used to material the children.
        /// </value>     
        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Gets or sets the template to use when materializing the items from the data source.
        /// </summary>
        /// <value>
        /// The template to use.
        /// </value>   
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets a DataTemplateSelector instance, which allows a different template to be selected for each item.
        /// </summary>
        public DataTemplateSelector ItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the control should automatically scroll to the top
        /// when the ItemsSource property is changed.
        /// </summary>
        /// <value>
        /// Whether to scroll to top.
        /// </value>
        public bool ScrollToTopOnItemsSourceChanged
        {
            get { return (bool)GetValue(ScrollToTopOnItemsSourceChangedProperty); }
            set { SetValue(ScrollToTopOnItemsSourceChangedProperty, value); }
        }

        /// <summary>
        /// Gets the index of the item that is at the top of the VirtualItemsControl.
        /// </summary>
        /// <value>
        /// The index of the top item.
        /// </value>
        public int TopItemIndex
        {
            get { return (int)GetValue(TopItemIndexProperty); }
            private set { SetValue(TopItemIndexPropertyKey, value); }
        }
        /// <summary>
        /// Gets the offset at the top of the VirtualItemsControl for the item at index TopItemIndex.
        /// </summary>
        /// <value>
        /// The top offset.
        /// </value>     
        public double TopItemOffset
        {
            get { return (double)GetValue(TopItemOffsetProperty); }
            private set { SetValue(TopItemOffsetPropertyKey, value); }
        }
        /// <summary>
        /// Gets the ratio of the item that is above the top of the VirtualItemsControl.
        /// </summary>
        /// <value>
        /// The top offset ratio.
        /// </value>        
        public double TopItemOffsetRatio
        {
            get { return (double)GetValue(TopItemOffsetRatioProperty); }
            private set { SetValue(TopItemOffsetRatioPropertyKey, value); }
        }

        /// <summary>
        /// Gets the index of the item that is at the bottom of the VirtualItemsControl.
        /// </summary>
        /// <value>
        /// The index of the bottom item.
        /// </value>        
        public int BottomItemIndex
        {
            get { return (int)GetValue(BottomItemIndexProperty); }
            private set { SetValue(BottomItemIndexPropertyKey, value); }
        }
        /// <summary>
        /// Gets the offset at the bottom of the VirtualItemsControl for the item at index BottomItemIndex.
        /// </summary>
        /// <value>
        /// The bottom offset.
        /// </value>          
        public double BottomItemOffset
        {
            get { return (double)GetValue(BottomItemOffsetProperty); }
            private set { SetValue(BottomItemOffsetPropertyKey, value); }
        }

        /// <summary>
        /// Gets the ratio of the item that is above the bottom of the VirtualItemsControl.
        /// </summary>
        /// <value>
        /// The bottom offset ratio.
        /// </value>  
        public double BottomItemOffsetRatio
        {
            get { return (double)GetValue(BottomItemOffsetRatioProperty); }
            private set { SetValue(BottomItemOffsetRatioPropertyKey, value); }
        }

        /// <summary>
        /// Gets the visual horizontal scroll offset.
        /// </summary>
        /// <value>
        /// The horizontal offset.
        /// </value>  
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            private set { SetValue(HorizontalOffsetPropertyKey, value); }
        }

        /// <summary>
        /// Gets the visual vertical scroll offset.
        /// </summary>
        /// <value>
        /// The vertical offset.
        /// </value>  
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            private set { SetValue(VerticalOffsetPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal direction for content overflow.
        /// </summary>
        /// <value>
        /// The direction of horizontal content overflow.
        /// </value>
        public HorizontalOverflowDirection HorizontalOverflowDirection
        {
            get { return (HorizontalOverflowDirection)GetValue(HorizontalOverflowDirectionProperty); }
            set { SetValue(HorizontalOverflowDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical direction for content overflow.
        /// </summary>
        /// <value>
        /// The direction of vertical content overflow.
        /// </value>
        public VerticalOverflowDirection VerticalOverflowDirection
        {
            get { return (VerticalOverflowDirection)GetValue(VerticalOverflowDirectionProperty); }
            set { SetValue(VerticalOverflowDirectionProperty, value); }
        }

        /// <summary>
        /// Event raised when the position of the content changes.
        /// </summary>
        public event EventHandler PositionChanged;
        /// <summary>
        /// Gets an opaque anchor corresponding to the TopItemOffset   
        /// </summary>
        /// <returns>An object that can be used with ScrollToItemAnchor.</returns>
        public object GetTopItemAnchor()
        {
            // Null without a presenter or a top item presenter. Since ConvertOffsetToAnchorCore
            // returns null unless overridden, the base control always yields null here, and
            // ScrollToItemAnchor then falls back to ScrollToItem.
            ContentPresenter presenter = m_presenter == null ? null : m_presenter.TopItemPresenter;
            if (presenter == null)
                return null;

            return ConvertOffsetToAnchor(TopItemOffset, presenter);
        }
        /// <summary>
        /// Scrolls the item at the specified index into view.
        /// Note: Due to the constantly changing position of
        /// the item, the position will end up the same, or above,
        /// the top of the content, or below the bottom of the
        /// content. The position cannot be calculated in the
        /// middle because the size of the item may change
        /// not only after the item will have been scrolled
        /// into view (i.e. instantited), but not necessarily
        /// after any other method has been called on the 
        /// control (i.e.ScrollVerically).
        /// 
        /// </summary>
        /// <param name="nIndex">Index of the item. The value is confined to [0, ItemsSource.Count).</param>
        public void ScrollItemIntoView(int nIndex)
        {
            // With a valid layout, TopItemIndex and BottomItemIndex reflect what is on screen, so
            // the check runs now. Otherwise it is queued at Render priority rather than compared
            // with a position a pending layout may still change.
            if (IsLayoutValid)
            {
                DoScrollItemIntoView(nIndex);
                return;
            }

            DispatcherUtility.BeginInvoke(Dispatcher, DispatcherPriority.Render, new Action(() => DoScrollItemIntoView(nIndex)));
        }
        /// <summary>
        /// Scrolls to the specified item.
        /// </summary>
        /// <param name="nIndex">
        /// The index of the item to scroll to. 
        /// </param>
        /// <remarks>
        /// Only one call is made per invocation. The
        /// call is deferred until there is idle time. If there
        /// is no time available, the call is never made.
        /// </remarks> 
        public void ScrollToItem(int nIndex)
        {
            ScrollToItemOffset(nIndex, 0);
        }

        /// <summary>
        /// Scrolls the item a certain number of pixels above or below the top of the control.
        /// The value may be confined to a valid value based on the actual size of the items 
        /// in the VirtualItemsControl and the size of the VirtualItemsControl itself.
        /// </summary>
        /// <param name="nIndex">
        /// The index of the item to scroll to. The value is confined to [0, ItemsSource.Count).
        /// Due to the nature of the control, it is impossible to know whether the value is 
        /// valid without attempting it.
        /// </param>
        /// <param name="fOffset">
        /// The number of pixels below the top of the item. The value is confined
        /// to [0, d), where d is the number of pixels of the item.
        /// </param>        
        /// <remarks>
        /// Only one call is made per invocation. The
        /// call is deferred until there is idle time. If there
        /// is no time available, the call is never made.
        /// </remarks>
        public void ScrollToItemOffset(int nIndex, double fOffset)
        {
            int nSearchStart = (ItemsSource == null) ? 0 : ItemsSource.Count;
            // A negative index becomes item 0, and an index at or past the count becomes the
            // count. Either way the offset becomes 0.
            if (nIndex < 0)
            {
                nIndex = 0;
                fOffset = 0;
            }
            else if (nIndex >= nSearchStart)
            {
                nIndex = nSearchStart;
                fOffset = 0;
            }

            // A request within one pixel of the current position records nothing and triggers no
            // layout. Example: current offset 10.4, requested 10.9, difference 0.5, ignored.
            // Clamped requests are compared after clamping.
            if ((nIndex != TopItemIndex) || !ArePixelCountsEquivalent(fOffset, TopItemOffset))
            {
                Log.Debug("ScrollToItemOffset: index {0}, offset {1}", nIndex, fOffset);
                // Setting the offset clears the ratio and the anchor, so at most one kind of top
                // position is pending at a time.
                PendingTopItemIndex = nIndex;
                PendingTopItemOffset = fOffset;
                PendingTopItemOffsetRatio = null;
                PendingTopItemAnchor = null;
                InvalidatePresenterMeasure();
                m_callerClearPending.CallSoon();
            }

        }
        /// <summary>
        /// Scrolls the item a certain number of pixels above or below the top of
        /// the control. The number is expressed as a ratio of 
        /// the pixels of the item.
        /// </summary>
        /// <param name="nIndex">
        /// The index of the item to scroll to. The value is confined to [0, ItemsSource.Count).
        /// </param>
        /// <param name="fOffsetRatio">
        /// The the ratio of the number of pixels below the top of the item. The value is confined
        /// to [0, 1].
        /// </param>        
        /// <remarks>
        /// Only one call is made per invocation. The
        /// call is deferred until there is idle time. If there
        /// is no time available, the call is never made.
        /// </remarks>
        public void ScrollToItemOffsetRatio(int nIndex, double fOffsetRatio)
        {
            int cItems = (ItemsSource == null) ? 0 : ItemsSource.Count;
            // The same clamping as ScrollToItemOffset, with the ratio reset to 0 whenever the
            // index is clamped.
            if (nIndex < 0)
            {
                nIndex = 0;
                fOffsetRatio = 0.0;
            }
            else if (nIndex >= cItems)
            {
                nIndex = cItems;
                fOffsetRatio = 0.0;
            }

            // Ratios are compared with a 0.001 tolerance. Example: current 0.2505, requested
            // 0.251, no request is recorded.
            if (nIndex != TopItemIndex || !AreRatiosEquivalent(fOffsetRatio, TopItemOffsetRatio))
            {
                Log.Debug("ScrollToItemOffsetRatio: index {0}, offset ratio {1}", nIndex, fOffsetRatio);
                PendingTopItemIndex = nIndex;
                PendingTopItemOffset = null;
                PendingTopItemOffsetRatio = fOffsetRatio;
                PendingTopItemAnchor = null;
                InvalidatePresenterMeasure();
                m_callerClearPending.CallSoon();
            }
        }
        /// <summary>
        /// Scrolls the item to align an opaque anchor returned from GetTopItemAnchor.
        /// </summary>
        /// <param name="nIndex">
        /// The index of the item to scroll to. The value is confined to [0, ItemsSource.Count).
        /// </param> 
        /// <param name="objAnchor">An anchor returned from GetTopItemAnchor; may be null.</param>   
        /// <remarks>
        /// If the anchor is null, then ScrollToItem is called with nIndex.
        /// Only one call is made per invocation. The
        /// call is deferred until there is idle time. If there
        /// is no time available, the call is never made.
        /// </remarks>
        public void ScrollToItemAnchor(int nIndex, object objAnchor)
        {
            // A null anchor carries no position within the item, so the request becomes a plain
            // scroll to the item's top.
            if (objAnchor == null)
            {
                ScrollToItem(nIndex);
                return;
            }
            Log.Debug("ScrollToItemAnchor: index {0}, anchor type {1}", nIndex, objAnchor.GetType());
            // Unlike the offset and ratio variants, the index is not confined here and the request
            // is recorded even if it matches the current position.
            PendingTopItemIndex = nIndex;
            PendingTopItemOffset = null;
            PendingTopItemOffsetRatio = null;
            PendingTopItemAnchor = objAnchor;
            InvalidatePresenterMeasure();
            m_callerClearPending.CallSoon();
        }
        /// <summary>
        /// Scrolls the content vertically the specified number of pixels.
        /// The value may be confined based on the dimensions of the content.
        /// A temporary limitation of this control is that it is currently
        /// impossible to know the valid values. Attempted values that are
        /// out of bounds will result in bringing the top or bottom into
        /// view.
        /// </summary>
        /// <param name="fOffset">The number of offset pixels. This value 
        /// can be a negative number to scroll toward the top of the content.
        /// </param>
        /// <remarks>
        /// Only one call is made per invocation. The
        /// call is deferred until there is idle time. If there
        /// is no time available, the call is never made.
        /// </remarks>
        public void ScrollVertically(double fOffset)
        {
            // In vertical orientation, vertical scrolling runs along the stack, so it is expressed
            // as a change of the top item offset. Example: top index 5, offset 10,
            // ScrollVertically(30) requests index 5 at offset 40. Across the stack it is a plain
            // pixel offset.
            if (Orientation == Orientation.Vertical)
                ScrollToItemOffset(TopItemIndex, TopItemOffset + fOffset);
            else
                ScrollToVerticalOffset(VerticalOffset + fOffset);
        }
        /// <summary>
        /// Scrolls the content horizontally the specified number of pixels.
        /// The value may be confined based on the dimensions of the content.
        /// A temporary limitation of this control is that it is currently
        /// impossible to know the valid values. Attempted values that are
        /// out of bounds will result in bringing the start or end into
        /// view.
        /// </summary>
        /// <param name="fOffset">The number of offset pixels. This value 
        /// can be a negative number to scroll toward the start of the content.
        /// </param>
        /// <remarks>
        /// Only one call is made per invocation. The
        /// call is deferred until there is idle time. If there
        /// is no time available, the call is never made.
        /// </remarks>
        public void ScrollHorizontally(double fOffset)
        {
            // Mirrors ScrollVertically: horizontal scrolling is a pixel offset across a vertical
            // stack and an item offset along a horizontal one.
            if (Orientation == Orientation.Vertical)
            {
                ScrollToHorizontalOffset(HorizontalOffset + fOffset);
                return;
            }
            
            ScrollToItemOffset(TopItemIndex, TopItemOffset + fOffset);
        }
        /// <summary>
        /// Scrolls to the specified horizontal offset of the stack of items.
        /// This method is used by the scroll bar or other 
        /// controls that operate with pixel values instead of item indexes. 
        /// It only has an effect when the Orientation is Vertical.
        /// </summary>
        /// <param name="fOffset">The horizontal offset in pixels of the stack of items. The value may be confined
        /// to a valid value based on the actual size of the items in the VirtualItemsControl and
        /// the size of the VirtualItemsControl itself.</param>
        /// <remarks>
        /// Only one call is made per invocation. The
        /// call is deferred until there is idle time. If there
        /// is no time available, the call is never made.
        /// </remarks>
        public void ScrollToHorizontalOffset(double fOffset)
        {
            // Horizontal pixel offsets only apply across a vertical stack. In horizontal
            // orientation the request is dropped, because that axis is driven by item offsets.
            if (Orientation == Orientation.Vertical && !ArePixelCountsEquivalent(fOffset, HorizontalOffset))
            {
                Log.Debug("ScrollToHorizontalOffset: offset {0}", fOffset);
                PendingHorizontalOffset = fOffset;
                InvalidatePresenterMeasure();
                m_callerClearPending.CallSoon();
            }
        }
        /// <summary>
        /// Scrolls to the specified vertical offset of the stack of items.
        /// This method is used by the scroll bar or other 
        /// controls that operate with pixel values instead of item indexes. 
        /// It only has an effect when the Orientation is Horizontal.
        /// </summary>
        /// <param name="fOffset">The vertical offset in pixels of the stack of items. The value may be confined
        /// to a valid value based on the actual size of the items in the VirtualItemsControl and
        /// the size of the VirtualItemsControl itself.</param>
        /// <remarks>
        /// Only one call is made per invocation. The
        /// call is deferred until there is idle time. If there
        /// is no time available, the call is never made.
        /// </remarks>
        public void ScrollToVerticalOffset(double fOffset)
        {
            // Vertical pixel offsets only apply across a horizontal stack, with the same one-pixel
            // tolerance.
            if (Orientation == Orientation.Horizontal && !ArePixelCountsEquivalent(fOffset, VerticalOffset))
            {
                Log.Debug("ScrollToverticalOffset: offset {0}", fOffset);
                PendingVerticalOffset = fOffset;
                InvalidatePresenterMeasure();
                m_callerClearPending.CallSoon();
            }
        }

        /// <summary>
        /// Gets the index of the item from its visual linked object.
        /// </summary>
        /// <param name="d">An object belonging to the visual tree of a visual, which 
        /// element was created from one of the items.
        /// </param>
        /// <returns>The index of the associated item from the ItemsSource collection.</returns>
        public int? GetItemIndexForElement(DependencyObject d)
        {
            // Null when there is no presenter, as opposed to an element the presenter does not
            // recognize.
            if (m_presenter == null)
                return null;

            return m_presenter.GetItemIndexForElement(d);
        }
        /// <summary>
        /// Gets the visual representation of the item at the specified index.
        /// </summary>
        /// <param name="nIndex">The item index.</param>
        /// <returns>The element, or null if there is no presenter.</returns>
        public FrameworkElement GetElementForItemIndex(int nIndex)
        {
            if (m_presenter == null)
                return null;

            return m_presenter.GetElementForItemIndex(nIndex);
        }
        /// <summary>
        /// Resets the position and refreshes the content materialized for
        /// the ItemsSource @ TopItemIndex, TopItemOffset.
        /// </summary>
        public void RefreshItemElements()
        {
            // Rebuilds the item elements while keeping the current top index and offset.
            ResetPresenter(TopItemIndex, TopItemOffset);
        }

        /// <summary>
        /// Converts the given offset to an anchor.
        /// </summary>
        /// <param name="fOffset">The offset.</param>
        /// <param name="presenter">The presenter.</param>
        /// <returns>An anchor.</returns>
        protected virtual object ConvertOffsetToAnchorCore(double fOffset, ContentPresenter presenter)
        {
            return null;
        }

        /// <summary>
        /// Converts the given anchor to an offset.
        /// </summary>
        /// <param name="objAnchor">The anchor.</param>
        /// <param name="presenter">The presenter.</param>
        /// <returns>An offset.</returns>
        protected virtual double ConvertAnchorToOffsetCore(object objAnchor, ContentPresenter presenter)
        {
            return 0.0;
        }
        /// <summary>
        /// Gets whether or not the rendered items will be correct.
        /// </summary>
        protected bool IsLayoutValid
        {
            get
            {
                // False whenever there is no presenter.
                return m_presenter != null && m_presenter.IsMeasureValid && m_presenter.IsArrangeValid;
            }
        }
        /// <summary>
        /// Null means no request of that kind is outstanding. ClearPending resets all six together.
        /// </summary>
        internal int? PendingTopItemIndex { get; set; }
        internal double? PendingTopItemOffset { get; set; }
        internal double? PendingTopItemOffsetRatio { get; set; }
        internal object PendingTopItemAnchor { get; set; }
        internal double? PendingHorizontalOffset { get; set; }
        internal double? PendingVerticalOffset { get; set; }
        internal object ConvertOffsetToAnchor(double fOffset, ContentPresenter presenter)
        {
            return ConvertOffsetToAnchorCore(fOffset, presenter);
        }
        internal double ConvertAnchorToOffset(object objAnchor, ContentPresenter presenter)
        {
            return ConvertAnchorToOffsetCore(objAnchor, presenter);
        }
        internal void UpdatePosition(int nTopItemIndex, double fTopItemOffset, double fTopItemOffsetRatio, 
                                     int nBottomItemIndex, double fBottomItemOffset, double fBottomItemOffsetRatio,
                                     bool bAtTheBottom)
        {
            // The position is compared with the same tolerances used for scroll requests, so
            // sub-pixel layout changes neither update these properties nor raise PositionChanged.
            // As a result, the stored values may differ from the latest layout by less than a
            // pixel or 0.001. A change only in m_bAtTheBottom still counts as a new position.
            if (TopItemIndex != nTopItemIndex ||
                !ArePixelCountsEquivalent(TopItemOffset, fTopItemOffset) ||
                !AreRatiosEquivalent(TopItemOffsetRatio, fTopItemOffsetRatio) ||

                BottomItemIndex != nBottomItemIndex ||
                !ArePixelCountsEquivalent(BottomItemOffset, fBottomItemOffset) ||
                !AreRatiosEquivalent(BottomItemOffsetRatio, fBottomItemOffsetRatio) ||

                m_bAtTheBottom != bAtTheBottom)
            {
                Log.Debug("New position: TopItemIndex={0}, TopItemOffset={1}, TopItemOffsetRatio={2}", nTopItemIndex, fTopItemOffset, fTopItemOffsetRatio);
                // All six properties and m_bAtTheBottom are set before the event is raised, so
                // handlers read one consistent position.
                TopItemIndex = nTopItemIndex;
                TopItemOffset = fTopItemOffset;
                TopItemOffsetRatio = fTopItemOffsetRatio;
                Log.Debug("New position: BottomItemIndex={0}, BottomItemOffset={1}, BottomItemOffsetRatio={2}", nBottomItemIndex, fBottomItemOffset, fBottomItemOffsetRatio);
                BottomItemIndex = nBottomItemIndex;
                BottomItemOffset = fBottomItemOffset;
                BottomItemOffsetRatio = fBottomItemOffsetRatio;
                m_bAtTheBottom = bAtTheBottom;
                EventHandlerUtility.Raise(PositionChanged, this);
            }
        }
        internal void UpdateHorizontalOffset(double fOffset)
        {
            if (!ArePixelCountsEquivalent(fOffset, HorizontalOffset))
                HorizontalOffset = fOffset;
        }
        internal void UpdateVerticalOffset(double fOffset)
        {
            if (!ArePixelCountsEquivalent(fOffset, VerticalOffset))
                VerticalOffset = fOffset;
        }
        /// <summary>
        /// Until a presenter is set, scroll requests only record pending values, resets do nothing,
        /// and queries answer null.
        /// </summary>
        internal void UpdateItemsPresenter(VirtualItemsPresenter presenter)
        {
            m_presenter = presenter;
        }
        /// <summary>
        /// Positions are treated as equal when they differ by less than one pixel. Example: 99.2
        /// and 100.1 are equal, while 99.0 and 100.0 are not.
        /// </summary>
        private static bool ArePixelCountsEquivalent(double fA, double fB)
        {
            return Math.Abs(fB - fA) < 1.0;
        }
        /// <summary>
        /// Ratios are treated as equal when they differ by less than 0.001.
        /// </summary>
        private static bool AreRatiosEquivalent(double fA, double fB)
        {
            return Math.Abs(fB - fA) < 0.001;
        }

        private void InvalidatePresenterMeasure()
        {
            if (m_presenter != null)
            {
                Log.Debug("InvalidatePresenterMeasure");
                m_presenter.InvalidateMeasure();
            }
        }
        /// <summary>
        /// Does nothing while there is no presenter, so no position is recorded either. The
        /// explicit re-measure after ScrollToItemOffset is needed because ScrollToItemOffset
        /// records nothing when the target matches the current position within a pixel.
        /// </summary>
        private void ResetPresenter(int nIndex, double fOffset)
        {
            if (m_presenter != null)
            {
                m_presenter.Reset();
                ScrollToItemOffset(nIndex, fOffset);
                InvalidatePresenterMeasure();
            }
        }
        /// <summary>
        /// Orientation and overflow changes only need a new measure. The materialized items and the
        /// top position are kept.
        /// </summary>
        private void OrientationChanged(Orientation orientationOld, Orientation orientationNew)
        {
            InvalidatePresenterMeasure();
        }

        private void HorizontalOverflowDirectionChanged(HorizontalOverflowDirection directionOld, HorizontalOverflowDirection directionNew)
        {
            InvalidatePresenterMeasure();
        }

        private void VerticalOverflowDirectionChanged(VerticalOverflowDirection directionOld, VerticalOverflowDirection directionNew)
        {
            InvalidatePresenterMeasure();
        }

        /// <summary>
        /// A new template can change item sizes, so the old offset inside the top item is discarded
        /// and the top index is kept.
        /// </summary>
        private void ItemTemplateChanged(DataTemplate dtOld, DataTemplate dtNew)
        {
            ResetPresenter(TopItemIndex, 0);
        }

        private void ItemTemplateSelectorChanged(DataTemplateSelector dtsOld, DataTemplateSelector dtsNew)
        {
            ResetPresenter(TopItemIndex, 0);
        }

        private void ItemsSourceChanged(IList listOld, IList listNew)
        {
            // Exactly one event is watched per list: CollectionChanged if the list provides it,
            // otherwise PropertyChanged. The unsubscription mirrors the subscription below, so the
            // handler removed is the one that was added. A list providing both is reset only once
            // per change.
            INotifyCollectionChanged cc = listOld as INotifyCollectionChanged;
            if (cc != null)
            {
                cc.CollectionChanged -= ItemsSource_CollectionChanged;
            }
            else
            {
                INotifyPropertyChanged pc = listOld as INotifyPropertyChanged;
                if (pc != null)
                    pc.PropertyChanged -= ItemsSource_PropertyChanged;
            }

            // The reset runs before the new list is watched. Without
            // ScrollToTopOnItemsSourceChanged, the old top index and offset are applied to the new
            // list and confined there.
            if (ScrollToTopOnItemsSourceChanged)
                ResetPresenter(0, 0);
            else
                ResetPresenter(TopItemIndex, TopItemOffset);


            cc = listNew as INotifyCollectionChanged;
            if (cc != null)
            {
                cc.CollectionChanged += ItemsSource_CollectionChanged;
            }
            else
            {
                INotifyPropertyChanged pc = listNew as INotifyPropertyChanged;
                if (pc != null)
                    pc.PropertyChanged += ItemsSource_PropertyChanged;
            }
        }

        /// <summary>
        /// Add and Remove are resolved against TopItemIndex so the item that was on top stays on
        /// top. An Add or Remove whose item list is empty breaks out of the switch and causes no
        /// reset at all. Any other action, such as Reset, returns to the start of the list.
        /// </summary>
        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        int cItemsAdded = GetEnumerableCount(e.NewItems);
                        if (cItemsAdded > 0)
                        {
                            int cItemsTotal = GetEnumerableCount(ItemsSource);
                            // The top index moves only when the insertion is at or before the top
                            // item and the list held items before the add. Example: top
                            // index 10, three items inserted at index 4, so the view resets to
                            // index 13 with the same offset. A list that was empty before
                            // the add keeps the current top index.
                            if (cItemsTotal > cItemsAdded && e.NewStartingIndex <= TopItemIndex)
                            {
                                ResetPresenter(TopItemIndex + cItemsAdded, TopItemOffset);
                            }
                            else
                            {
                                ResetPresenter(TopItemIndex, TopItemOffset);
                            }
                            return;
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        int cItemsRemoved = GetEnumerableCount(e.OldItems);
                        if (cItemsRemoved > 0)
                        {
                            // The whole removed range lies above the top item, so the top index
                            // shifts up by the removed count. Example: top index 10, three items
                            // removed starting at index 2 (indexes 2 to 4), 2 + 3 = 5 <= 10, so
                            // the view resets to index 7.
                            if (e.OldStartingIndex + cItemsRemoved <= TopItemIndex)
                            {
                                ResetPresenter(TopItemIndex - cItemsRemoved, TopItemOffset);
                            }
                            else if (e.OldStartingIndex <= TopItemIndex)
                            {
                                ResetPresenter(e.OldStartingIndex, 0);
                            }
                            else
                            {
                                ResetPresenter(TopItemIndex, TopItemOffset);
                            }
                            return;
                        }
                        break;
                    }
                // The replaced or moved items may differ in size from the old ones, so the top
                // index is kept but the offset within the item is dropped.
                case NotifyCollectionChangedAction.Replace:
                    ResetPresenter(TopItemIndex, 0);
                    return;
                case NotifyCollectionChangedAction.Move:
                    ResetPresenter(TopItemIndex, 0);
                    return;
                default:
                    ResetPresenter(0, 0);
                    break;
            }
        }

        private void DoScrollItemIntoView(int nIndex)
        {
            // An item at or above the top is brought to the top. An item at or past
            // BottomItemIndex is also brought to the top, unless the content is already at its
            // bottom and cannot scroll further. Items strictly between top and bottom are left
            // where they are.
            if (nIndex <= TopItemIndex)
            {
                ScrollToItem(nIndex);
                return;
            }

            if (nIndex >= BottomItemIndex && !m_bAtTheBottom)
            {
                ScrollToItem(nIndex);
            }
        }

        /// <summary>
        /// A null sequence counts as 0. An ICollection reports its Count directly, and anything
        /// else is enumerated to the end once.
        /// </summary>
        private static int GetEnumerableCount(IEnumerable seq)
        {
            if (seq == null)
                return 0;
            ICollection coll = seq as ICollection;
            if (coll != null)
                return coll.Count;

            int nReturn = 0;

            IEnumerator en = seq.GetEnumerator();
            while (en.MoveNext())
            {
                nReturn++;
            }

            // The enumerator is disposed only after a full pass. An exception thrown during
            // MoveNext skips this call.
            DisposableUtility.DisposeObject(ref en);
            return nReturn;
        }

        private void ItemsSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This handler only serves lists without CollectionChanged. "Item[]" reports changed
            // elements, so the index is kept and the offset dropped. A null name or "Count" means
            // the length may have changed, so the view returns to the start. Other property names
            // are ignored.
            if (e.PropertyName == "Item[]")
            {
                ResetPresenter(TopItemIndex, 0);
            }
            else if (e.PropertyName == null || e.PropertyName == "Count")
            {
                ResetPresenter(0, 0);
            }
        }
        /// <summary>
        /// Clears every pending request, so a request not yet applied is dropped here.
        /// </summary>
        private void ClearPending()
        {
            PendingTopItemIndex = null;
            PendingTopItemOffset = null;
            PendingTopItemOffsetRatio = null;
            PendingTopItemAnchor = null;
            PendingHorizontalOffset = null;
            PendingVerticalOffset = null;
        }

        private VirtualItemsPresenter m_presenter;
        private static readonly Logger Log = LogManager.GetLogger("VirtualItemsControl");
        /// <summary>
        /// Set only by UpdatePosition. It is consulted by DoScrollItemIntoView before scrolling
        /// past the bottom.
        /// </summary>
        private bool m_bAtTheBottom = false;
    }
}
