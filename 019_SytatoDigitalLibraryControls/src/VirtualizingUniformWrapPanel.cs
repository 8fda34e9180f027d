/*
 * Virtualizing panel that lays out equally sized items in wrapped rows, or in columns when
 * Orientation is Vertical, and scrolls them itself through IScrollInfo. Scroll calls clamp the
 * pixel offset, turn it into a row index and invalidate measure. MeasureOverride then counts how
 * many items fit across the viewport and recomputes the extent. It drops containers outside the
 * realized window, reuses or creates background Row panels, and realizes the window's items
 * through the item container generator, recording each child's rectangle in extent coordinates.
 * ArrangeOverride places every child at that rectangle minus the scroll offset. OnSizeChanged
 * keeps the first item in view when the number of items per row changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
    public sealed class VirtualizingUniformWrapPanel : VirtualizingPanel, IScrollInfo
    {
        #region dependency properties
        /// <summary>
        /// Size given to every item; the pitch between rows or columns is this plus Spacing, and a
        /// zero width or height makes MeasureOverride return early.
        /// </summary>
        public static readonly DependencyProperty ItemSizeProperty = DependencyPropertyUtility.Register<Size, VirtualizingUniformWrapPanel>("ItemSize", new Size(1.0, 1.0),
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender);

        /// <summary>
        /// Shares WrapPanel's Orientation. Horizontal fills rows across the width and scrolls
        /// vertically; Vertical fills columns down the height and scrolls horizontally.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = WrapPanel.OrientationProperty.AddOwner(typeof(VirtualizingUniformWrapPanel),
                new FrameworkPropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// Minimum gap between items; leftover space along the wrapping axis is spread over the
        /// gaps in GenerateElements.
        /// </summary>
        public static readonly DependencyProperty SpacingProperty = DependencyPropertyUtility.Register<Size, VirtualizingUniformWrapPanel>("Spacing", new Size(0.0, 0.0),
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender);

        /// <summary>
        /// Applied to each Row panel when it is created; row panels that already exist keep the
        /// style they were built with.
        /// </summary>
        public static readonly DependencyProperty RowStyleProperty = DependencyPropertyUtility<VirtualizingUniformWrapPanel>.Register(x => x.RowStyle, null,
                FrameworkPropertyMetadataOptions.AffectsRender);
        #endregion

        #region Scrolling Members

        public static readonly DependencyProperty CanVerticallyScrollProperty = DependencyPropertyUtility.Register<bool, VirtualizingUniformWrapPanel>("CanVerticallyScroll", default(bool));

        public static readonly DependencyProperty CanHorizontallyScrollProperty = DependencyPropertyUtility.Register<bool, VirtualizingUniformWrapPanel>("CanHorizontallyScroll", default(bool));

        /// <summary>
        /// The scroll metrics are read-only dependency properties, set only through the private
        /// setters that hold these keys.
        /// </summary>
        private static readonly DependencyPropertyKey ExtentWidthPropertyKey =
            DependencyProperty.RegisterReadOnly("ExtentWidth", typeof(double), typeof(VirtualizingUniformWrapPanel), new PropertyMetadata(1.0));

        public static readonly DependencyProperty ExtentWidthProperty = ExtentWidthPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ExtentHeightPropertyKey =
            DependencyProperty.RegisterReadOnly("ExtentHeight", typeof(double), typeof(VirtualizingUniformWrapPanel), new PropertyMetadata(1.0));

        public static readonly DependencyProperty ExtentHeightProperty = ExtentHeightPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ViewportWidthPropertyKey =
            DependencyProperty.RegisterReadOnly("ViewportWidth", typeof(double), typeof(VirtualizingUniformWrapPanel), new PropertyMetadata(1.0));

        public static readonly DependencyProperty ViewportWidthProperty = ViewportWidthPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ViewportHeightPropertyKey =
            DependencyProperty.RegisterReadOnly("ViewportHeight", typeof(double), typeof(VirtualizingUniformWrapPanel), new PropertyMetadata(1.0));

        public static readonly DependencyProperty ViewportHeightProperty = ViewportHeightPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey HorizontalOffsetPropertyKey =
            DependencyProperty.RegisterReadOnly("HorizontalOffset", typeof(double), typeof(VirtualizingUniformWrapPanel), new PropertyMetadata(1.0));

        public static readonly DependencyProperty HorizontalOffsetProperty = HorizontalOffsetPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey VerticalOffsetPropertyKey =
            DependencyProperty.RegisterReadOnly("VerticalOffset", typeof(double), typeof(VirtualizingUniformWrapPanel), new PropertyMetadata(1.0));

        public static readonly DependencyProperty VerticalOffsetProperty = VerticalOffsetPropertyKey.DependencyProperty;
        #endregion

        #region data
        // element extents in respect to column, row counts
        private int m_elementExtentHeight;
        /// <summary>
        /// Layout size counted in items. In Horizontal orientation the width is the items per row
        /// and the height is the number of rows; in Vertical the width is the number of columns and
        /// the height is the items per column.
        /// </summary>
        private int m_elementExtentWidth;

        // element extents in respect to viewport size
        private int m_elementViewportHeight;
        /// <summary>
        /// Number of whole items that fit across the viewport in each direction, never less than
        /// one; set by MeasureOverride.
        /// </summary>
        private int m_elementViewportWidth;

        // element offsets derived from scroll offsets
        private int m_elementOffsetX;
        /// <summary>
        /// Number of whole pitches scrolled past, found in ValidateOffset by flooring the pixel
        /// offset. For example, a VerticalOffset of 250 with a 108-pixel pitch gives 2.
        /// </summary>
        private int m_elementOffsetY;

        /// <summary>
        /// Rectangle of each realized child, items and Row panels alike, in extent coordinates
        /// before the scroll offset is subtracted. It is cleared and rebuilt on every measure, and
        /// ArrangeOverride needs an entry for every child.
        /// </summary>
        private readonly Dictionary<UIElement, Rect> m_realizedArrangements;
        private ItemsControl m_itemsControl;
        /// <summary>
        /// Maps item indexes to containers and back; it is taken in OnInitialized, so
        /// initialization must come before any measure.
        /// </summary>
        private IItemContainerGenerator m_generator;

        // item element count retrieved from items collection
        private int m_totalElementCount;

        // maintained by container for scroll adjustments
        private int m_firstItem;

        /// <summary>
        /// Row panels reused from one measure to the next, in the order of the rows they back.
        /// </summary>
        private readonly List<Row> m_childRows;

        /// <summary>
        /// Row count at the start of the current measure. CleanupElements uses it to skip the row
        /// panels, which it expects at the end of InternalChildren, and CleanupRows uses it to trim
        /// the surplus.
        /// </summary>
        private int m_childRowCount;
        #endregion

        #region constructors
        public VirtualizingUniformWrapPanel()
        {
            m_realizedArrangements = new Dictionary<UIElement, Rect>();
            m_childRows = new List<Row>();
        }
        #endregion

        #region properties
        public Size ItemSize
        {
            get { return (Size)GetValue(ItemSizeProperty); }
            set { SetValue(ItemSizeProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public Size Spacing
        {
            get { return (Size)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        public Style RowStyle
        {
            get { return (Style)GetValue(RowStyleProperty); }
            set { SetValue(RowStyleProperty, value); }
        }
        #endregion

        #region IScrollInfo Members

        public void LineUp()
        {
            // Moves by one row pitch; SetVerticalOffset clamps the result to the scrollable range.
            SetVerticalOffset(this.VerticalOffset - (this.ItemSize.Height + this.Spacing.Height));
        }

        public void LineDown()
        {
            SetVerticalOffset(this.VerticalOffset + (this.ItemSize.Height + this.Spacing.Height));
        }

        public void LineLeft()
        {
            SetHorizontalOffset(this.HorizontalOffset - (this.ItemSize.Width + this.Spacing.Width));
        }

        public void LineRight()
        {
            SetHorizontalOffset(this.HorizontalOffset + (this.ItemSize.Width + this.Spacing.Width));
        }

        public void PageUp()
        {
            // Moves by one whole viewport height.
            SetVerticalOffset(VerticalOffset - ViewportHeight);
        }

        public void PageDown()
        {
            SetVerticalOffset(VerticalOffset + ViewportHeight);
        }

        public void PageLeft()
        {
            SetHorizontalOffset(HorizontalOffset - ViewportWidth);
        }

        public void PageRight()
        {
            SetHorizontalOffset(HorizontalOffset + ViewportWidth);
        }

        public void MouseWheelUp()
        {
            // One wheel notch scrolls a third of a row pitch.
            SetVerticalOffset(VerticalOffset - (this.ItemSize.Height + this.Spacing.Height) * 0.33);
        }

        public void MouseWheelDown()
        {
            SetVerticalOffset(VerticalOffset + (this.ItemSize.Height + this.Spacing.Height) * 0.33);
        }

        public void MouseWheelLeft()
        {
            SetHorizontalOffset(HorizontalOffset - (this.ItemSize.Width + this.Spacing.Width) * 0.33);
        }

        public void MouseWheelRight()
        {
            SetHorizontalOffset(HorizontalOffset + (this.ItemSize.Width + this.Spacing.Width) * 0.33);
        }

        public void SetVerticalOffset(double offset)
        {
            // A negative offset, or content that fits entirely, resets to 0; ValidateOffset then
            // clamps the far end and recomputes the row offset.
            if (offset < 0 || ViewportHeight >= ExtentHeight)
            {
                offset = 0;
            }

            VerticalOffset = offset;
            ValidateOffset();

            if (ScrollOwner != null)
                ScrollOwner.InvalidateScrollInfo();

            // Read after ValidateOffset because FirstRealizedElement depends on the row offset
            // that ValidateOffset just set. OnSizeChanged later uses this index to keep the same
            // items in view.
            m_firstItem = FirstRealizedElement;
            // The newly visible rows are realized in the next MeasureOverride.
            InvalidateMeasure();
        }

        public void SetHorizontalOffset(double offset)
        {
            if (offset < 0 || ViewportWidth >= ExtentWidth)
            {
                offset = 0;
            }

            HorizontalOffset = offset;
            ValidateOffset();

            if (ScrollOwner != null)
                ScrollOwner.InvalidateScrollInfo();

            m_firstItem = FirstRealizedElement;
            InvalidateMeasure();
        }

        /// <summary>
        /// Scrolls only along the wrapping axis, by the smallest amount that brings the element's
        /// edge to the viewport edge. The visual must be a realized child with an arrangement, or lie
        /// inside one, which is then brought into view. The rectangle is returned unchanged.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            // Climbs to the direct child of this panel, since only direct children have an entry
            // in m_realizedArrangements.
            while (VisualTreeHelper.GetParent(visual) != this)
                visual = (Visual) VisualTreeHelper.GetParent(visual);

            // Both rectangles are in extent coordinates, so they can be compared directly.
            Rect viewportRect = new Rect(this.HorizontalOffset, this.VerticalOffset, this.ViewportWidth, this.ViewportHeight);
            Rect elementRect = m_realizedArrangements[(UIElement) visual];

            if (!viewportRect.Contains(elementRect))
            {
                double elementOffset = (Orientation == Orientation.Horizontal) ? elementRect.Top : elementRect.Left;
                double viewportOffset = (Orientation == Orientation.Horizontal) ? this.VerticalOffset : this.HorizontalOffset;

                if (Orientation == Orientation.Horizontal)
                {
                    // If the element lies below the viewport, it scrolls forward just far enough
                    // to align the element's bottom with the viewport's bottom. For example,
                    // offset 200, viewport height 300 and element bottom 620 give 200 + (620 -
                    // 500) = 320.
                    if (elementOffset > viewportOffset)
                        SetVerticalOffset(this.VerticalOffset + (elementRect.Bottom - (viewportOffset + this.ViewportHeight)));
                    else
                        SetVerticalOffset(this.VerticalOffset + (elementRect.Top - viewportOffset));
                }
                else
                {
                    if (elementOffset > viewportOffset)
                        SetHorizontalOffset(this.HorizontalOffset + (elementRect.Right - (viewportOffset + this.ViewportWidth)));
                    else
                        SetHorizontalOffset(this.HorizontalOffset + (elementRect.Left - viewportOffset));
                }
            }

            return rectangle;
        }

        public bool CanVerticallyScroll
        {
            get { return (bool)GetValue(CanVerticallyScrollProperty); }
            set { SetValue(CanVerticallyScrollProperty, value); }
        }

        public bool CanHorizontallyScroll
        {
            get { return (bool)GetValue(CanHorizontallyScrollProperty); }
            set { SetValue(CanHorizontallyScrollProperty, value); }
        }

        public double ExtentWidth
        {
            get { return (double)GetValue(ExtentWidthProperty); }
            private set { SetValue(ExtentWidthPropertyKey, value); }
        }

        public double ExtentHeight
        {
            get { return (double)GetValue(ExtentHeightProperty); }
            private set { SetValue(ExtentHeightPropertyKey, value); }
        }

        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            private set { SetValue(ViewportWidthPropertyKey, value); }
        }

        public double ViewportHeight
        {
            get { return (double)GetValue(ViewportHeightProperty); }
            private set { SetValue(ViewportHeightPropertyKey, value); }
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            private set { SetValue(HorizontalOffsetPropertyKey, value); }
        }

        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            private set { SetValue(VerticalOffsetPropertyKey, value); }
        }

        public ScrollViewer ScrollOwner { get; set; }

        #endregion IScrollInfo Members

        #region private properties

        private int ItemsPerRow
        {
            // Items per row in Horizontal orientation, items per column in Vertical.
            get { return Orientation == Orientation.Horizontal ? m_elementExtentWidth : m_elementExtentHeight; }
        }

        private int FirstRealizedElement
        {
            get
            {
                // Starts one row before the first visible row, so a partly scrolled row above is
                // realized. With 4 items per row and row offset 10 this is 9 × 4 = 36; at row
                // offset 0 or 1 it is 0.
                return (Orientation == Orientation.Horizontal)
                    ? Math.Max(0, m_elementOffsetY - 1) * m_elementExtentWidth
                    : Math.Max(0, m_elementOffsetX - 1) * m_elementExtentHeight;
            }
        }

        private int RealizedElementCount
        {
            get
            {
                // Covers the rows that fit in the viewport plus three more: one before the first
                // visible row and two after. With 4 per row and 5 rows fitting, that is 4 × 8 = 32
                // items.
                return (Orientation == Orientation.Horizontal)
                           ? m_elementViewportWidth * (m_elementViewportHeight + 3)
                           : (m_elementViewportWidth + 3) * m_elementViewportHeight;
            }
        }

        private int LastRealizedElement
        {
            // Inclusive last index; in the example above, 36 + 32 - 1 = 67, which may lie past the
            // last item.
            get { return FirstRealizedElement + RealizedElementCount - 1; }
        }
        #endregion

        #region internal methods

        /// <seealso cref="FrameworkElement.OnInitialized"/>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Collections must be initialized after any of its child elements
            m_itemsControl = ItemsControl.GetItemsOwner(this);

            if (InternalChildren.Count != -1)
                m_generator = ItemContainerGenerator;
            // The panel must be the items host of an ItemsControl, because m_itemsControl is
            // dereferenced here and in MeasureOverride.
            m_totalElementCount = m_itemsControl.Items.Count;

            // Size.Empty has negative infinite dimensions; replacing it keeps the pitch arithmetic
            // finite.
            if (Spacing == Size.Empty)
                Spacing = new Size(0.0, 0.0);

            // Subscribed once; after a layout change OnSizeChanged moves the offset so that
            // m_firstItem stays in view.
            SizeChanged += OnSizeChanged;
        }

        /// <seealso cref="VirtualizingPanel.MeasureOverride"/>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (m_itemsControl.Items.Count == 0 || ItemSize.Height == 0 || ItemSize.Width == 0)
                return availableSize; // avoid division by 0 later on

            m_totalElementCount = m_itemsControl.Items.Count;
            // Snapshot of the row panels before cleanup; both CleanupElements and CleanupRows rely
            // on it.
            m_childRowCount = m_childRows.Count;

            // The viewport is the whole available size, and that size is also returned, so the
            // panel always takes all the space it is offered.
            ViewportHeight = availableSize.Height;
            ViewportWidth = availableSize.Width;

            // see how many elements can fit in the viewport
            //  if there are any columns which
            //  don't fit entirely, then we have less elements
            //  available, but never fewer than one
            m_elementViewportWidth = Math.Max(1, (int) Math.Floor((ViewportWidth + Spacing.Width) / (ItemSize.Width + Spacing.Width)));
            // Adding one spacing to the numerator allows for n items needing only n - 1 gaps. For
            // example, height 300, item 100 and spacing 8 give floor(308 / 108) = 2, and width 500
            // gives floor(508 / 108) = 4.
            m_elementViewportHeight = Math.Max(1, (int) Math.Floor((ViewportHeight + Spacing.Height) / (ItemSize.Height + Spacing.Height)));

            // Uses the viewport counts just computed, and must run before cleanup because the
            // realized window depends on the clamped row offset.
            UpdateMeasurements();

            // The order matters. Stale containers are removed while the row panels still sit at
            // the end of the children; rows and arrangements are then rebuilt before items are
            // realized.
            CleanupElements();
            CleanupRows();
            GenerateRows();
            GenerateElements();

            return availableSize;
        }

        /// <seealso cref="VirtualizingPanel.ArrangeOverride"/>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                // Every child, Row panels included, must have an arrangement from the last
                // measure.
                Rect arrangement = m_realizedArrangements[child];
                // Rect is a struct, so only a copy is moved from extent to viewport coordinates;
                // the stored rectangle keeps its extent position.
                arrangement.Location = new Point(arrangement.Location.X - HorizontalOffset, arrangement.Location.Y - VerticalOffset);
                child.Arrange(arrangement);
            }

            return finalSize;
        }

        /// <summary>
        /// Occurs whenever the size of an element changes or is realized.  Reapplies scroll pixel offset based on 
        /// the maintained first realized element.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            // A nonzero RealizedElementCount means at least one item is counted per row, so the
            // divisions below cannot be by zero.
            if (ViewportWidth != 0.0 && ViewportHeight != 0.0 && RealizedElementCount != 0)
            {
                UpdateMeasurements();

                // Recovers the row that holds m_firstItem under the current items per row. For
                // example, with m_firstItem 36 after a resize to 6 per row, 36 / 6 = 6.
                int newOffsetY = m_firstItem / ItemsPerRow;

                // FirstRealizedElement begins one row before the visible row whenever the offset
                // is nonzero, so that row is added back: 6 becomes 7.
                if ((Orientation == Orientation.Horizontal ? m_elementOffsetY : m_elementOffsetX) != 0)
                    newOffsetY++;

                // Moves only when the row changes, which avoids a new measure on every size
                // change.
                if (newOffsetY != m_elementOffsetY)
                    SetVisibleRow(newOffsetY);
            }
        }

        private void SetVisibleRow(int newRow)
        {
            if (Orientation == Orientation.Horizontal)
            {
                // Replaces the whole-row part of the offset and keeps the fraction within the row.
                // For example, offset 1100 at row 10 with a 108-pixel pitch becomes 1100 - 1080 +
                // 756 = 776 at row 7.
                VerticalOffset = VerticalOffset - m_elementOffsetY*(ItemSize.Height + Spacing.Height) +
                                 newRow*(ItemSize.Height + Spacing.Height);

                m_elementOffsetY = newRow;
            }
            else
            {
                HorizontalOffset = HorizontalOffset - m_elementOffsetX*(ItemSize.Width + Spacing.Width) +
                                   newRow*(ItemSize.Width + Spacing.Width);

                m_elementOffsetX = newRow;
            }

            InvalidateMeasure();
        }

        /// <summary>
        /// Rounds the item count up to whole rows. For example, 10 items at 4 per row gives (9 / 4)
        /// + 1 = 3 rows, so 3 × 108 = 324 pixels. Zero items still yields one row, because integer
        /// division truncates toward zero. MeasureOverride counts at least one item across the viewport.
        /// </summary>
        private void UpdateMeasurements()
        {
            if (Orientation == Orientation.Horizontal)
            {
                m_elementExtentWidth = m_elementViewportWidth;
                m_elementExtentHeight = ((m_totalElementCount - 1) / m_elementExtentWidth) + 1;
                // Horizontal layouts never scroll sideways, because the extent width equals the
                // viewport width.
                ExtentWidth = ViewportWidth;
                ExtentHeight = m_elementExtentHeight*(ItemSize.Height + Spacing.Height);
            }
            else
            {
                m_elementExtentWidth = ((m_totalElementCount - 1) / m_elementViewportHeight) + 1;
                m_elementExtentHeight = m_elementViewportHeight;
                ExtentWidth = m_elementExtentWidth*(ItemSize.Width + Spacing.Width);
                ExtentHeight = ViewportHeight;
            }

            // Clamping is redone because the extent may have shrunk below the current offset.
            ValidateOffset();

            if (ScrollOwner != null)
                ScrollOwner.InvalidateScrollInfo();
        }

        private void ValidateOffset()
        {
            // Pulls the offset back so the viewport ends at the extent's end, or to 0 when the
            // content is smaller than the viewport.
            if (HorizontalOffset + ViewportWidth > ExtentWidth)
                HorizontalOffset = Math.Max(0, ExtentWidth - ViewportWidth);

            if (VerticalOffset + ViewportHeight > ExtentHeight)
                VerticalOffset = Math.Max(0, ExtentHeight - ViewportHeight);

            m_elementOffsetX = (int) Math.Floor(HorizontalOffset/(ItemSize.Width + Spacing.Width));
            m_elementOffsetY = (int) Math.Floor(VerticalOffset/(ItemSize.Height + Spacing.Height));
        }

        /// <summary>
        /// Generates row wrappers for all the realized elements that are
        /// currently in the internal children collection.
        /// </summary>
        private void GenerateRows()
        {
            // In Horizontal orientation this is (items per row × (rows fitting + 3)) / items per
            // row, which is the rows fitting plus three.
            int rowCount = RealizedElementCount / ItemsPerRow;
            // Row index of the first realized element, one row before the first visible row.
            int firstRowOffset = FirstRealizedElement / ItemsPerRow;

            for (int i = 0; i < rowCount; i++)
            {
                Row rowPanel;
                // Row panels are reused by position; the ones still needed are created and
                // appended to the children.
                if (i >= m_childRows.Count)
                {
                    rowPanel = new Row(this);
                    m_childRows.Add(rowPanel);
                    AddInternalChild(rowPanel);
                }
                else
                {
                    rowPanel = m_childRows[i];
                }

                // A row spans the whole viewport across and one pitch along the scroll axis, at
                // the same extent position as the items it backs.
                Rect rowLayouting = Orientation == Orientation.Horizontal
                                        ? new Rect(new Point(0, (firstRowOffset + i) * (ItemSize.Height + Spacing.Height)),
                                                   new Size(ViewportWidth, ItemSize.Height + Spacing.Height))
                                        : new Rect(new Point((firstRowOffset + i) * (ItemSize.Width + Spacing.Width), 0), 
                                                   new Size(ItemSize.Width + Spacing.Width, ViewportHeight));

                rowPanel.Measure(rowLayouting.Size);
                // Stored like an item arrangement, so ArrangeOverride moves rows with the scroll
                // offset.
                m_realizedArrangements[rowPanel] = rowLayouting;
            }
        }

        /// <summary>
        /// Generates UI wrappers for all the realized elements.
        /// </summary>
        private void GenerateElements()
        {
            // spacing to split inbetweened elements
            //  so that they stretch out to fill the
            //  remainder space
            double stretchedSpacingPerElement = Orientation == Orientation.Horizontal
                                                    ? (double)
                                                      (ViewportWidth -
                                                       ((m_elementViewportWidth*ItemSize.Width) +
                                                        ((m_elementViewportWidth - 1)*Spacing.Width)))/
                                                      Math.Max(1, m_elementViewportWidth - 1)
                                                    : (double)
                                                      (ViewportHeight -
                                                       ((m_elementViewportHeight*ItemSize.Height) +
                                                        ((m_elementViewportHeight - 1)*Spacing.Height)))/
                                                      Math.Max(1, m_elementViewportHeight - 1);

            // find the position in the items control where we want to
            //  start realizing elements
            GeneratorPosition startPos = m_generator.GeneratorPositionFromIndex(FirstRealizedElement);

            // Offset 0 means the start item is already realized at child index Index. Otherwise
            // the position is relative to the realized child at Index, so new containers go just
            // after it.
            var visualIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            
            // start realizing elements using an item generator
            var firstRealizedElement = FirstRealizedElement;
            var realizedElementCount = RealizedElementCount;
            // Passing true lets generation start on an already realized item, so existing
            // containers are handed back instead of new ones.
            using (m_generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                // The loop covers the whole window even past the last item; beyond the end
                // GenerateNext returns null and nothing is added.
                for (var count = 0; count < realizedElementCount; count++)
                {
                    var currentElement = firstRealizedElement + count;
                    int itemsPerRow = ItemsPerRow;
                    // Row and column are absolute across the whole list, so the positions come out
                    // in extent coordinates.
                    var row = currentElement / itemsPerRow;
                    var column = currentElement % itemsPerRow;

                    bool newlyRealizedElement;
                    var child = m_generator.GenerateNext(out newlyRealizedElement) as UIElement;

                    if (child != null)
                    {
                        if (newlyRealizedElement)
                        {
                            // Containers are placed in item order; once the target index passes
                            // the end of the children they are appended.
                            if (visualIndex + count >= InternalChildren.Count)
                                AddInternalChild(child);
                            else
                                InsertInternalChild(visualIndex + count, child);

                            // Prepared after it has been added to the children, so the container
                            // is already in the panel when it is prepared.
                            m_generator.PrepareItemContainer(child);
                        }

                        // Each item is measured at exactly ItemSize, whatever its own desired
                        // size.
                        child.Measure(ItemSize);
                        m_realizedArrangements[child] = new Rect(MakeOffsetPoint(row, column, stretchedSpacingPerElement), ItemSize);
                    }
                }
            }
        }

        /// <summary>
        /// In Horizontal orientation, column positions include the stretch share. For example,
        /// width 500 with four 100-wide items and spacing 8 leaves 500 - 424 = 76 spread over 3
        /// gaps, 25.33 each. Column 3 then starts at 3 × 133.33 = 400 and ends at the viewport's
        /// right edge. With one item per row the division is by 1, and column 0 gets no stretch.
        /// </summary>
        private Point MakeOffsetPoint(int row, int column, double stretchSpacing)
        {
            return Orientation == Orientation.Horizontal
                       ? new Point(column*(ItemSize.Width + Spacing.Width + stretchSpacing), row*(ItemSize.Height + Spacing.Height))
                       : new Point(row * (ItemSize.Width + Spacing.Width), column * (ItemSize.Height + Spacing.Height + stretchSpacing));
        }

        private void CleanupRows()
        {
            // If more rows are tracked than there are children, the list is emptied and
            // GenerateRows creates fresh row panels.
            if (m_childRows.Count > InternalChildren.Count)
            {
                m_childRows.Clear();
            }

            int rowCount = RealizedElementCount / ItemsPerRow;
            // Surplus rows are taken from the end of both the list and the children, where the row
            // panels are expected to be.
            if (rowCount < m_childRowCount)
            {
                int childCount = m_childRowCount - rowCount;
                m_childRows.RemoveRange(rowCount, childCount);
                RemoveInternalChildRange(InternalChildren.Count - childCount, childCount);
            }

            // GenerateRows and GenerateElements rebuild the arrangements from scratch.
            m_realizedArrangements.Clear();
        }

        private void CleanupElements()
        {
            // The realized window for the current offset is computed once, before any children are
            // removed.
            int firstRealizedElement = FirstRealizedElement;
            int lastRealizedElement = LastRealizedElement;

            // Walks the item containers from last to first, so a removal never shifts an index
            // still to be visited. The last m_childRowCount children are row panels and are
            // skipped.
            for (int i = InternalChildren.Count - (1 + m_childRowCount); i >= 0; i--)
            {
                GeneratorPosition childGeneratorPos = new GeneratorPosition(i, 0);              
                // Generator position (i, 0) names the i-th realized container, which is taken to
                // match child i.
                int itemIndex = m_generator.IndexFromGeneratorPosition(childGeneratorPos);

                if (itemIndex < firstRealizedElement || itemIndex > lastRealizedElement)
                {
                    // The container is released from the generator and from the children together,
                    // so the two stay in step.
                    m_generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }
        #endregion

        private class Row : Panel 
        {
            /// <summary>
            /// Row panels are drawn behind the item containers (ZIndex -1) and styled once from
            /// RowStyle, so a style can give each row its own look.
            /// </summary>
            public Row(VirtualizingUniformWrapPanel wrapPanel)
            {
                Style = wrapPanel.RowStyle;
                SetZIndex(this, -1);
            }
        }
    }
}
