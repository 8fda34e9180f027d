/*
 * A WPF panel that lays out tiled tab controls and lets the user resize their boundaries and drag
 * tabs between them. Measuring, arranging, mouse handling and drag decisions are all handed to a
 * TiledFrameGridImpl, and the grid answers that object's questions about the visual tree: bounds,
 * key states, cursors and the focus window. Drag starts arrive through a class handler and go to
 * the impl, which may replace the drag data. Drag-enter and drag-over call the impl, which picks a
 * drop rectangle and area that an adorner draws. Drop and drag-leave clear that highlight. Loading
 * pulls the layout from the enclosing TiledFrame, subscribes to its panel source and adds the
 * adorner, and unloading reverses the subscription and the adorner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using Sytato.Utility.ViewModels;
using MouseUtility = Sytato.Utility.Windows.MouseUtility;

namespace Sytato.Utility.Windows.Controls
{
    public sealed class TiledFrameGrid : Panel, ITiledFrameGrid
    {
        // Dependency properties
        public static readonly DependencyProperty LayoutProperty =
            DependencyPropertyUtility.Register<TiledFrameLayout, TiledFrameGrid>("Layout", (TiledFrameLayout)null,
                FrameworkPropertyMetadataOptions.AffectsMeasure,
                d => d.LayoutChanged);
        /// <summary>
        /// Default is 4x4. The validator accepts only a width and height above zero and not
        /// positive infinity, so 0x4, a negative size and NaN are all rejected.
        /// </summary>
        public static readonly DependencyProperty BoundarySizeProperty =
            DependencyPropertyUtility.Register<Size, TiledFrameGrid>("BoundarySize", new Size(4, 4),
                FrameworkPropertyMetadataOptions.AffectsMeasure,
                d => d.BoundarySizeChanged,
                IsNonNegativeAndFiniteSize);
        /// <summary>
        /// Affects measure, so setting or clearing it starts a new measure pass on the grid.
        /// </summary>
        public static readonly DependencyProperty MaximizedTabControlProperty =
            DependencyPropertyUtility.Register<TiledFrameTabControl, TiledFrameGrid>("MaximizedTabControl", (TiledFrameTabControl)null,
                FrameworkPropertyMetadataOptions.AffectsMeasure);
        /// <summary>
        /// When null, the adorner fills drop areas with its own lazily built default brush.
        /// </summary>
        public static readonly DependencyProperty DropTargetBrushProperty =
            DependencyPropertyUtility.Register<Brush, TiledFrameGrid>("DropTargetBrush", null);
        /// <summary>
        /// When null, the adorner draws tab insertion lines with its own default pen.
        /// </summary>
        public static readonly DependencyProperty DropTargetPenProperty =
            DependencyPropertyUtility.Register<Pen, TiledFrameGrid>("DropTargetPen", null);

        // Inner classes
        private sealed class DropTargetAdorner : Adorner
        {
            private readonly TiledFrameGrid m_grid;
            /// <summary>
            /// Both fields are written only by Update and read by OnRender.
            /// </summary>
            private Rect m_rectDropTarget;
            private DropTargetArea m_areaDropTarget;

            /// <summary>
            /// Lazily created, frozen fallbacks used only while the grid's DropTargetBrush or
            /// DropTargetPen is null.
            /// </summary>
            private Brush m_brushArea;
            private Pen m_penTabLines;

            public DropTargetAdorner(TiledFrameGrid grid)
                : base(grid)
            {
                m_grid = grid;
            }

            // Methods
            public void Update(Rect rectTarget, DropTargetArea areaTarget)
            {
                // The target is stored before the layer is asked to update, so the re-render that
                // follows draws the new target.
                m_rectDropTarget = rectTarget;
                m_areaDropTarget = areaTarget;

                // Tell the parent window to re-render
                var element = AdornedElement;
                var layer = AdornerLayer.GetAdornerLayer(element);
                layer.Update(element);
            }

            // Adorner overrides
            protected override void OnRender(DrawingContext drawingContext)
            {
                // always call base
                base.OnRender(drawingContext);

                // Area kinds in the first group get a filled rounded rectangle with 3-pixel
                // corners. TabPreABC draws a line down the rectangle's left edge and TabPostABC
                // draws one down its right edge. None and any other value draw nothing, so
                // Update(Rect.Empty, DropTargetArea.None) clears the highlight.
                switch (m_areaDropTarget)
                {
                    case DropTargetArea.QuadrantLeft:
                    case DropTargetArea.QuadrantTop:
                    case DropTargetArea.QuadrantRight:
                    case DropTargetArea.QuadrantBottom:
                    case DropTargetArea.MiddlePre:
                    case DropTargetArea.MiddlePost:
                    case DropTargetArea.Middle:
                    {
                        drawingContext.DrawRoundedRectangle(m_grid.DropTargetBrush ?? GetDefaultBrush(), null, m_rectDropTarget, 3, 3);
                        break;
                    }

                    case DropTargetArea.TabPreABC:
                    {
                        drawingContext.DrawLine(m_grid.DropTargetPen ?? GetDefaultPen(), m_rectDropTarget.TopLeft, m_rectDropTarget.BottomLeft);
                        break;
                    }

                    case DropTargetArea.TabPostABC:
                    {
                        drawingContext.DrawLine(m_grid.DropTargetPen ?? GetDefaultPen(), m_rectDropTarget.TopRight, m_rectDropTarget.BottomRight);
                        break;
                    }
                }
            }

            private Brush GetDefaultBrush()
            {
                // Uses the same color as the default pen but with an alpha of 0x33 instead of
                // 0xFF, so the filled area stays see-through. It is frozen once and cached.
                return m_brushArea ?? (m_brushArea = FreezableUtility.Frozen(new SolidColorBrush(Color.FromArgb(0x33, 0x22, 0x78, 0xAE))));
            }

            private Pen GetDefaultPen()
            {
                // Builds a 2-pixel pen on a frozen brush, freezes the pen as well, and caches it
                // on first use.
                return m_penTabLines ?? (m_penTabLines = FreezableUtility.Frozen(new Pen(FreezableUtility.Frozen(new SolidColorBrush(Color.FromArgb(0xFF, 0x22, 0x78, 0xAE))), 2)));
            }
        }

        /// <summary>
        /// Exposes the grid's InternalChildren as a collection of ITiledFrameTabControl. Each call
        /// casts to TiledFrameTabControl, so an item of any other implementing type throws
        /// InvalidCastException.
        /// </summary>
        private sealed class TabControlChildrenProxy : ICollection<ITiledFrameTabControl>
        {
            private readonly TiledFrameGrid m_parent;

            public TabControlChildrenProxy(TiledFrameGrid parent)
            {
                m_parent = parent;
            }

            // ICollection<ITiledFrameTabControl> implementation
            public void Add(ITiledFrameTabControl item)
            {
                m_parent.InternalChildren.Add((TiledFrameTabControl)item);
            }
            public void Clear()
            {
                m_parent.InternalChildren.Clear();
            }
            public bool Contains(ITiledFrameTabControl item)
            {
                return m_parent.InternalChildren.Contains((TiledFrameTabControl)item);
            }
            public void CopyTo(ITiledFrameTabControl[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }
            public int Count
            {
                get { return m_parent.InternalChildren.Count; }
            }
            public bool IsReadOnly
            {
                get { return false; }
            }
            public bool Remove(ITiledFrameTabControl item)
            {
                // The Contains check lets Remove report false for an item that isn't a child, as
                // the ICollection contract requires.
                if (Contains(item))
                {
                    m_parent.InternalChildren.Remove((TiledFrameTabControl)item);
                    return true;
                }

                return false;
            }

            // IEnumerable<ITiledFrameTabControl> implementation
            public IEnumerator<ITiledFrameTabControl> GetEnumerator()
            {
                // Cast converts each child lazily while enumerating, so a child that isn't a tab
                // control throws only when the enumeration reaches it.
                return m_parent.InternalChildren.Cast<ITiledFrameTabControl>().GetEnumerator();
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return m_parent.InternalChildren.GetEnumerator();
            }
        }

        // Fields
        private static readonly Logger Log = LogManager.GetLogger("TiledFrameGrid");
        /// <summary>
        /// Holds the layout and interaction logic. It is created once in the constructor with this
        /// grid as its host.
        /// </summary>
        private readonly TiledFrameGridImpl m_impl;

        /// <summary>
        /// Not null only between Loaded and Unloaded.
        /// </summary>
        private TiledFrameGrid.DropTargetAdorner m_adornerDropTarget;
        /// <summary>
        /// Disposing this scope unhooks the Escape-key handler from the window it was attached to.
        /// </summary>
        private IDisposable m_scopeWatchForEscKey;

        /// <summary>
        /// The enclosing frame's panel source. It is subscribed to while the grid is loaded and
        /// cleared on unload, so Loaded never subscribes twice.
        /// </summary>
        private TiledFramePanelSource m_panels;

        // Constructor
        public TiledFrameGrid()
        {
            // A non-null background makes the whole panel hit-testable, so mouse, cursor and drag
            // events in the gaps between child tab controls reach the grid.
            Background = Brushes.Transparent;
            AllowDrop = true;

            Loaded += TiledFrameGrid_Loaded;
            Unloaded += TiledFrameGrid_Unloaded;

            m_impl = new TiledFrameGridImpl(this);
        }

        // Dependency properties
        public TiledFrameLayout Layout
        {
            get
            {
                return (TiledFrameLayout)GetValue(LayoutProperty);
            }
            set
            {
                SetValue(LayoutProperty, value);
            }
        }
        public Size BoundarySize
        {
            get { return (Size)GetValue(BoundarySizeProperty); }
            set { SetValue(BoundarySizeProperty, value); }
        }

        public TiledFrameTabControl MaximizedTabControl
        {
            get { return (TiledFrameTabControl)GetValue(MaximizedTabControlProperty); }
            set { SetValue(MaximizedTabControlProperty, value); }
        }
        ITiledFrameTabControl ITiledFrameGrid.MaximizedTabControl
        {
            get { return MaximizedTabControl; }
            set { MaximizedTabControl = (TiledFrameTabControl)value; }
        }
        public Brush DropTargetBrush
        {
            get { return (Brush)GetValue(DropTargetBrushProperty); }
            set { SetValue(DropTargetBrushProperty, value); }
        }
        public Pen DropTargetPen
        {
            get { return (Pen)GetValue(DropTargetPenProperty); }
            set { SetValue(DropTargetPenProperty, value); }
        }

        // ITiledFrameGrid implementation
        public void KillFocus()
        {
            Keyboard.Focus(null);
        }
        void ITiledFrameGrid.UpdateLayout()
        {
            UpdateLayout();
        }
        public void SetTabItemContent(ITiledFrameTabControl control, ITiledFrameTabItem item, TiledFramePanel panel)
        {
            // Both casts fail for implementations of the interfaces other than the concrete WPF
            // types.
            var tc = (TiledFrameTabControl)control;
            var tabitem = (TiledFrameTabItem)item;

            // See if the tab item is already close to having the correct panel.
            if (!ReferenceEquals(tabitem.Header, panel))
            {
                // See if we have a content control available for use
                Log.Debug("Setting tab item header to panel {0}.", panel.PanelId);
                // Nothing happens when the header is already this panel. Otherwise the header is
                // set and the panel's single content control is created or moved.
                tabitem.Header = panel;
                var content = (TiledFramePanelContent)panel.ContentControl;
                if (content == null)
                {
                    // Make a new content control
                    Log.Debug("Creating new content for tab item {0}.", panel.PanelId);
                    // The new content control is stored on the panel, so later calls for the same
                    // panel reuse it instead of building another one.
                    content = new TiledFramePanelContent { Content = panel };
                    content.Loaded += TiledFramePanelContent_Loaded;
                    panel.ContentControl = content;
                }
                else
                {
                    // We have to steal the control from the last tab we owned
                    Log.Debug("Removing existing content from previous tab item.");
                    // A panel has one content control, so it must leave its old tab item before it
                    // can become another item's content. The old item is cleared only if its
                    // content is still this control.
                    var lastTabItem = LogicalTreeHelper.GetParent(content) as TiledFrameTabItem;
                    if (lastTabItem != null)
                    {
                        if (ReferenceEquals(lastTabItem.Content, content))
                        {
                            lastTabItem.SetContent(null);
                        }
                    }
                }

                // Set the tab item's content to the panel content
                tabitem.SetContent(content);
                // The back-references are set last, once the content is attached to the new tab
                // item.
                content.ParentTabControl = tc;
                content.ParentTabItem = tabitem;
            }
        }

        public void ResetTabItemContent(ITiledFrameTabItem item)
        {
            var tabitem = (TiledFrameTabItem)item;
            var content = tabitem.Content as TiledFramePanelContent;

            // Header and content are cleared on the tab item, and the content's back-references
            // are cleared only when the content was a TiledFramePanelContent.
            tabitem.Header = null;
            tabitem.SetContent(null);
            if (content != null)
            {
                content.ParentTabControl = null;
                content.ParentTabItem = null;
            }
        }

        public void ListenForDragCancel()
        {
            // Hack to get around WPF not routing OS-level drag events correctly.
            foreach (Window window in Application.Current.Windows)
            {
                if (window.IsActive)
                {
                    window.PreviewKeyDown += ActiveWindow_PreviewKeyDown;
                    // Disposing the old scope after adding the new handler still leaves exactly
                    // one subscription. If both scopes refer to the same window, the removal takes
                    // away one of the two identical delegates.
                    DisposableUtility.Dispose(ref m_scopeWatchForEscKey);
                    m_scopeWatchForEscKey = Scope.Create(() => window.PreviewKeyDown -= ActiveWindow_PreviewKeyDown);
                    break;
                }
            }
        }

        public void StopListeningForDragCancel()
        {
            DisposableUtility.Dispose(ref m_scopeWatchForEscKey);
        }

        public IDisposable OverrideCursor(ResizeType resizeType)
        {
            // The caller disposes the returned object to end the override. ResizeType.None maps to
            // a null cursor.
            return MouseUtility.OverrideCursor(CursorForResizeType(resizeType));
        }

        public ICollection<ITiledFrameTabControl> TabControlChildren
        {
            // Returns a new proxy on each call. It holds no items and reads the live children
            // whenever it is used.
            get { return new TabControlChildrenProxy(this); }
        }
        public ITiledFrame TiledFrame
        {
            // Walks up the visual tree on each access, and no result is cached.
            get { return VisualTreeUtility.FindAncestor<TiledFrame>(this); }
        }
        public bool GetShiftKeyState()
        {
            return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }
        public bool GetControlKeyState()
        {
            return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
        }
        public Rect GetTabPanelBounds(ITiledFrameTabControl tabControl)
        {
            // Returns an empty Rect at (0,0) when tabControl is null.
            var bounds = new Rect();
            if (tabControl != null)
            {
                // Finds the tab control's items host panel (the tab strip) by searching its
                // descendants depth-first from the back. The bounds are converted into grid
                // coordinates.
                var panel = VisualTreeUtility.FindDescendant<Panel>((TiledFrameTabControl)tabControl, TreeTraversal.DepthBackward, p => p.IsItemsHost);
                bounds = VisualTreeUtility.GetTransformedBounds(panel, this);
            }
            return bounds;
        }
        public Rect GetControlInnerRectangle(ITiledFrameTabControl tabControl)
        {
            var xbase = (TiledFrameTabControl)tabControl;
            // Throws through Verify when the template or its PART_SelectedContentHost presenter is
            // missing.
            Verify.IsNotNull(xbase.Template);
            var contentPresenter = xbase.Template.FindName("PART_SelectedContentHost", xbase) as ContentPresenter;
            Verify.IsNotNull(contentPresenter);
            var rectContentPresenter = VisualTreeUtility.GetTransformedBounds(contentPresenter, this);

            // Compute the rectangle that the user must drop over to drop "inside."
            // We use the inner quarter of the control
            return new Rect(
                rectContentPresenter.Left + rectContentPresenter.Width / 4.0,
                rectContentPresenter.Top + rectContentPresenter.Height / 4.0,
                rectContentPresenter.Width / 2.0,
                rectContentPresenter.Height / 2.0);
        }
        public Rect GetTabItemBounds(ITiledFrameTabItem tabItem)
        {
            return VisualTreeUtility.GetTransformedBounds((TiledFrameTabItem)tabItem, this);
        }

        // Panel overrides
        protected override Size MeasureOverride(Size sizeAvailable)
        {
            // Both layout passes are handled entirely by the impl, which knows the layout and
            // boundary sizes.
            return m_impl.Measure(sizeAvailable);
        }
        protected override Size ArrangeOverride(Size sizeFinal)
        {
            return m_impl.Arrange(sizeFinal);
        }

        // Event handling
        protected override void OnQueryCursor(QueryCursorEventArgs e)
        {
            // Only the grid's own surface, meaning the boundary gaps and not the child tab
            // controls, can show resize cursors. When the type is None the event is left unhandled
            // and the default cursor applies.
            if (!IsMouseDirectlyOver)
                return;
            var resizeType = m_impl.ResizeTypeForPoint(e.GetPosition(this));
            if (resizeType != ResizeType.None)
            {
                e.Cursor = CursorForResizeType(resizeType);
                e.Handled = true;
            }
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Each mouse override marks the event handled only when the impl reports that it used
            // it, so unused input keeps routing.
            if (m_impl.HandleLeftMouseButtonDown(e.GetPosition(this), e.ClickCount))
                e.Handled = true;
        }
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if (m_impl.HandleMouseRightButtonDown())
                e.Handled = true;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_impl.HandleMouseMove(e.GetPosition(this)))
                e.Handled = true;
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (m_impl.HandleMouseLeftButtonUp())
                e.Handled = true;
        }
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            if (m_impl.HandleMouseRightButtonUp())
                e.Handled = true;
        }
        protected override void OnDragEnter(DragEventArgs e)
        {
            try
            {
                // The base runs first, and the grid computes a drop target only if nothing has
                // handled the event yet. Any exception is logged and then the process is ended
                // through FailFast.
                base.OnDragEnter(e);
                if (!e.Handled)
                {
                    DoDragOver(e);
                }
            }
            catch (Exception x)
            {
                Log.Error("OnDragEnter exception: " + x.Message);
                ApplicationUtility.FailFast("OnDragEnter exception", x);
            }
        }
        protected override void OnDragOver(DragEventArgs e)
        {
            try
            {
                base.OnDragOver(e);
                if (!e.Handled)
                {
                    DoDragOver(e);
                }
            }
            catch (Exception x)
            {
                Log.Error("OnDragOver exception: " + x.Message);
                ApplicationUtility.FailFast("OnDragOver exception", x);
            }
        }   
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);

            // Effects stays None unless the impl accepts the drop. The nearest tab control and tab
            // item above the event source tell it where the drop landed.
            var effects = DragDropEffects.None;
            if (m_impl.HandleDrop(e.GetPosition(this), VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabControl>(e.Source as DependencyObject), VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabItem>(e.Source as DependencyObject), e.Data, e.AllowedEffects, ref effects))
            {
                e.Effects = effects;
                e.Handled = true;
            }
        }

        // Helper methods
        private static bool IsNonNegativeAndFiniteSize(Size size)
        {
            // Also used as the BoundarySize validator. A NaN side fails the greater-than test and
            // is rejected.
            return size.Width > 0 && !double.IsPositiveInfinity(size.Width) &&
                   size.Height > 0 && !double.IsPositiveInfinity(size.Height);
        }

        // Event handlers
        private void ActiveWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape is consumed only when the impl actually aborted a boundary drag. In every
            // other case the key keeps routing.
            if (e.Key == Key.Escape && m_impl.TryAbortBoundaryDrag())
            {
                e.Handled = true;
            }
        }
        private void TiledFrameGrid_DragLeaveHandledToo()
        {
            // Registered with HandledEventsToo, so the highlight clears even when a child handled
            // the drag-leave. The drop handler below follows the same pattern.
            if (m_adornerDropTarget != null)
            {
                m_adornerDropTarget.Update(Rect.Empty, DropTargetArea.None);
            }
        }
        private void TiledFrameGrid_DropHandledToo()
        {
            if (m_adornerDropTarget != null)
            {
                m_adornerDropTarget.Update(Rect.Empty, DropTargetArea.None);
            }
        }

        // Drag & Drop handling
        private void TiledFrameGrid_DragStart(DragStartEventArgs e)
        {
            // Looks up from the drag source to the nearest tab control or tab item. Only one of
            // the two casts below is non-null, or neither is when no such ancestor exists.
            var control = VisualTreeUtility.FindAncestorOrSelf<FrameworkElement>(e.Source as DependencyObject, d => d is TiledFrameTabControl || d is TiledFrameTabItem);
            var dragTabControl = control as TiledFrameTabControl;
            var dragTabItem = control as TiledFrameTabItem;

            var data = e.Data;
            var effects = DragDropEffects.None;
            // The impl may replace the drag data and choose the allowed effects. Subscribing to
            // Finished happens only for drags it accepts, so HandleDragFinish runs only for those.
            if (m_impl.HandleDragStart(dragTabControl, dragTabItem, ref data, ref effects))
            {
                e.Handled = true;
                e.Data = data;
                e.Effects = effects;
                e.Finished += TiledFrameGrid_DragFinish;
            }
        }
        private void TiledFrameGrid_DragFinish(object sender, DragFinishEventArgs e)
        {
            m_impl.HandleDragFinish(e.Effects);
        }
        private void DoDragOver(DragEventArgs e)
        {
            // Effects starts as everything the source allows, and the impl narrows it by
            // reference.
            var effects = e.AllowedEffects;
            Rect rectDrop = default(Rect);
            DropTargetArea area = default(DropTargetArea);
            if (m_impl.HandleDragOver(e.GetPosition(this), VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabControl>(e.Source as DependencyObject), VisualTreeUtility.FindAncestorOrSelf<TiledFrameTabItem>(e.Source as DependencyObject), e.Data, ref effects, out rectDrop, out area))
            {
                e.Handled = true;
                e.Effects = effects;
            }

            // The adorner is updated whether or not the impl handled the event, so whatever
            // rectangle and area it put out always reach the highlight.
            if (m_adornerDropTarget != null)
            {
                m_adornerDropTarget.Update(rectDrop, area);
            }
        }

        // Work with the adorner
        private void AddDropTargetAdorner()
        {
            // Does nothing when the adorner already exists, so repeated Loaded events add only one
            // adorner.
            if (m_adornerDropTarget == null)
            {
                var adorner = new TiledFrameGrid.DropTargetAdorner(this);

                var layer = AdornerLayer.GetAdornerLayer(this);
                // The whole adorner layer is made invisible to hit-testing, so the highlight never
                // intercepts the drag and mouse hit tests below it.
                layer.IsHitTestVisible = false;
                layer.Add(adorner);

                m_adornerDropTarget = adorner;
            }
        }
        private void RemoveDropTargetAdorner()
        {
            if (m_adornerDropTarget != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(this);
                // Removes the adorner from the layer and clears the reference so a later Loaded
                // can add a new one.
                layer.Remove(m_adornerDropTarget);

                m_adornerDropTarget = null;
            }
        }

        // Layout stuff
        private object CoerceMinWidth(object value)
        {
            var minWidth = (double)value;

            var layout = Layout;
            if (layout != null)
            {
                var settings = layout.Settings;
                // With integer settings this is Columns divided by MinColumnSpan, rounded up. For
                // 12 columns and a minimum span of 5, (12+5-1)/5 = 3, so with a 4-wide boundary
                // the minimum width is at least 4*3*2 = 24.
                var actualMinColumnSpan = (settings.Columns + settings.MinColumnSpan - 1) / settings.MinColumnSpan;
                minWidth = Math.Max(minWidth, BoundarySize.Width * actualMinColumnSpan * 2);
            }

            // The larger of the requested value and the computed minimum wins. Without a layout,
            // the requested value passes through unchanged.
            return minWidth;
        }
        private object CoerceMinHeight(object value)
        {
            var minHeight = (double)value;

            var layout = Layout;
            if (layout != null)
            {
                var settings = layout.Settings;
                // Same rounding-up division as for the width, using the row count, MinRowSpan and
                // the boundary height.
                var actualMinRowSpan = (settings.Rows + settings.MinRowSpan - 1) / settings.MinRowSpan;
                minHeight = Math.Max(minHeight, BoundarySize.Height * actualMinRowSpan * 2);
            }

            return minHeight;
        }

        // Dependency properties
        private void BoundarySizeChanged(Size sizeOld, Size sizeNew)
        {
            // Coerce the minimum width/height
            CoerceValue(MinWidthProperty);
            // The coerced minimum depends on BoundarySize, so it has to be recomputed whenever
            // that size changes.
            CoerceValue(MinHeightProperty);
        }
        private void LayoutChanged(TiledFrameLayout layoutOld, TiledFrameLayout layoutNew)
        {
            // The impl gets the new layout before coercion and the forced layout pass, so both
            // already see it.
            m_impl.Layout = layoutNew;

            // Coerce the minimum width/height
            CoerceValue(MinWidthProperty);
            CoerceValue(MinHeightProperty);

            // Changes to the layout always incur a layout cycle
            UpdateLayout();
        }

        // Event handlers
        private void TiledFramePanelContent_Loaded(object sender, RoutedEventArgs e)
        {
            // Hack: Set focus if the tab item owning us is the selected one
            {
                // Focus is set only when this content is the selected content of a tab control
                // that already holds keyboard focus.
                var control = (TiledFramePanelContent) sender;
                var tc = VisualTreeUtility.FindAncestor<TiledFrameTabControl>(sender as DependencyObject);
                if (tc != null && ReferenceEquals(tc.SelectedContent, control) && tc.IsKeyboardFocusWithin)
                {
                    Log.Debug("TiledFramePanelContent loaded for active tab, so setting focus once everything is loaded.");
                    // Deferred to Loaded priority so the focus call runs after the rest of the
                    // tree finishes loading. The check is repeated inside because selection or
                    // focus may change before the callback runs.
                    DispatcherUtility.BeginInvoke(Dispatcher, DispatcherPriority.Loaded,
                        () =>
                        {
                            // There are cases where we can get in here AFTER the user has either moved away from this tab,
                            // or some other control within Harvest has gained focus via keyboard or programmatically.
                            // In such cases we don't want want to set focus, because we'll take it away from the wrong control.
                            // Setting focus to a control off-screen, for example, is a bad thing.
                            if (ReferenceEquals(tc.SelectedContent, control) && tc.IsKeyboardFocusWithin)
                            {
                                Log.Debug("TiledFramePanelContent loaded for active tab, so setting focus now that everything is loaded.");
                                tc.FocusSelectedContent();
                            }
                        });
                }
            }
        }
        private void TiledFrameGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Copies the frame's layout once on each load. It is a copy, not a binding.
            Layout = VisualTreeUtility.FindAncestor<TiledFrame>(this).Layout;

            if (m_panels == null)
            {
                m_panels = TiledFrame.PanelSource;
                // Subscribes to the same TiledFrame's panel source. The null guard keeps one
                // subscription across repeated Loaded events.
                m_panels.PropertyChanged += PanelSource_PropertyChanged;
            }

            AddDropTargetAdorner();
        }
        private void PanelSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var panels = (TiledFramePanelSource) sender;
            // Changes made inside a layout transaction are ignored. Otherwise only a change to
            // OpenPanels refreshes which tab items are selected.
            if (!panels.IsInLayoutTransaction && e.HasChanged(TiledFramePanelSource.OpenPanelsProperty))
            {
                m_impl.UpdateSelectedTabItems();
            }
        }
        private void TiledFrameGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing and clearing the field lets the next Loaded subscribe again, possibly
            // to a different frame's source.
            if (m_panels != null)
            {
                m_panels.PropertyChanged -= PanelSource_PropertyChanged;
                m_panels = null;
            }

            RemoveDropTargetAdorner();
        }

        private static Cursor CursorForResizeType(ResizeType resizeType)
        {
            switch (resizeType)
            {
                case ResizeType.Both: return System.Windows.Input.Cursors.SizeAll;
                case ResizeType.Vertical: return System.Windows.Input.Cursors.SizeNS;
                case ResizeType.Horizontal: return System.Windows.Input.Cursors.SizeWE;
                // Any other type, ResizeType.None included, gets null, meaning no cursor override.
                default: return null;
            }
        }

        static TiledFrameGrid()
        {
            // Coercion callbacks
            MinWidthProperty.OverrideMetadata(typeof(TiledFrameGrid), new FrameworkPropertyMetadata(null, (d, value) => ((TiledFrameGrid)d).CoerceMinWidth(value)));
            MinHeightProperty.OverrideMetadata(typeof(TiledFrameGrid), new FrameworkPropertyMetadata(null, (d, value) => ((TiledFrameGrid)d).CoerceMinHeight(value)));

            // Routed events
            ElementUtility.RegisterClassHandler<TiledFrameGrid, DragStartEventArgs>(DragDropSource.DragStartEvent, (s, e) => s.TiledFrameGrid_DragStart(e));
            // HandledEventsToo makes the adorner clear on drag-leave and drop even when another
            // element already handled those events.
            ElementUtility.RegisterClassHandler<TiledFrameGrid, DragEventArgs>(System.Windows.DragDrop.DragLeaveEvent, (s, e) => s.TiledFrameGrid_DragLeaveHandledToo(), ElementEventHandlerOptions.HandledEventsToo);
            ElementUtility.RegisterClassHandler<TiledFrameGrid, DragEventArgs>(System.Windows.DragDrop.DropEvent, (s, e) => s.TiledFrameGrid_DropHandledToo(), ElementEventHandlerOptions.HandledEventsToo);
        }
    }
}
