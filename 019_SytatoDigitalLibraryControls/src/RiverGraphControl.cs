namespace Sytato.DigitalLibrary.Controls {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Input;

	using Sytato.DigitalLibrary.ViewModels;
	using Sytato.Utility;
	using Sytato.Utility.Windows;
	using Sytato.Utility.Windows.Controls;
	using Sytato.Utility.ViewModels;

	public class RiverGraphControl : FrameworkElement {

	    private const bool c_bIsGraphItemStroked = true;
	    private const bool c_bIsGraphItemClosed = true;

	    /// <summary>
	    /// Used as the pen thickness of every grid line.
	    /// </summary>
	    private const double c_fGridLineHitboxOffset = 1.0;

	    private const double c_fLabelAnimationDuration = 100;

	    // Duration of one pulse of the highlighted river, and of the fade back once it is no longer selected.
	    private const double c_fAnimationDuration = 2000;
	    private const double c_fStopAnimationDuration = 500;

	    #region Input Dependency Properties
	    public RiverGraphViewModel Model {
	        get { return (RiverGraphViewModel)GetValue(ModelProperty); }
	        set { SetValue(ModelProperty, value); }
	    }

	    public Orientation Orientation {
	        get { return (Orientation)GetValue(OrientationProperty); }
	        set { SetValue(OrientationProperty, value); }
	    }

	    public int? SelectedIndex {
	        get { return (int?)GetValue(SelectedIndexProperty); }
	        set { SetValue(SelectedIndexProperty, value); }
	    }

	    public Brush BorderBrush {
	        get { return (Brush)GetValue(BorderBrushProperty); }
	        set { SetValue(BorderBrushProperty, value); }
	    }

	    public double BorderThickness {
	        get { return (double)GetValue(BorderThicknessProperty); }
	        set { SetValue(BorderThicknessProperty, value); }
	    }

	    public Brush RiverHighlightBrush {
	        get { return (Brush)GetValue(RiverHighlightBrushProperty); }
	        set { SetValue(RiverHighlightBrushProperty, value); }
	    }

	    public Brush RiverBorderBrush {
	        get { return (Brush)GetValue(RiverBorderBrushProperty); }
	        set { SetValue(RiverBorderBrushProperty, value); }
	    }

	    public double RiverBorderThickness {
	        get { return (double)GetValue(RiverBorderThicknessProperty); }
	        set { SetValue(RiverBorderThicknessProperty, value); }
	    }

	    public Brush GridColor {
	        get { return (Brush)GetValue(GridColorProperty); }
	        set { SetValue(GridColorProperty, value); }
	    }

	    public Brush GridHoverColor {
	        get { return (Brush)GetValue(GridHoverColorProperty); }
	        set { SetValue(GridHoverColorProperty, value); }
	    }

	    public Brush LabelHoverColor {
	        get { return (Brush)GetValue(LabelHoverColorProperty); }
	        set { SetValue(LabelHoverColorProperty, value); }
	    }

	    public Brush Background {
	        get { return (Brush)GetValue(BackgroundProperty); }
	        set { SetValue(BackgroundProperty, value); }
	    }

	    public double PlotPadding {
	        get { return (double)GetValue(PlotPaddingProperty); }
	        set { SetValue(PlotPaddingProperty, value); }
	    }

	    public Thickness LabelMargin {
	        get { return (Thickness)GetValue(LabelMarginProperty); }
	        set { SetValue(LabelMarginProperty, value); }
	    }

	    public IList<Brush> RiverBrushes {
	        get { return (IList<Brush>)GetValue(RiverBrushesProperty); }
	        set { SetValue(RiverBrushesProperty, value); }
	    }

	    public Brush Foreground {
	        get { return (Brush)GetValue(ForegroundProperty); }
	        set { SetValue(ForegroundProperty, value); }
	    }

	    public double FontSize {
	        get { return (double)GetValue(FontSizeProperty); }
	        set { SetValue(FontSizeProperty, value); }
	    }
	    #endregion

	    public RiverGraphControl() {
	        // Empty collections let mouse events that arrive before the first render find nothing,
	        // instead of hitting null.
	        m_collLabelViews = ListUtility.CreateReadOnlyCollection<LabelView>();
	        m_collPlots = ListUtility.CreateReadOnlyCollection<Geometry>();
	        m_collBrushes = ListUtility.CreateReadOnlyCollection<Brush>();
	    }

	    #region Input dependency properties
	    public static readonly DependencyProperty ModelProperty = DependencyPropertyUtility.Register<RiverGraphViewModel, RiverGraphControl>(
	        "Model",
	        null,
	        FrameworkPropertyMetadataOptions.AffectsRender,
	        x => x.ModelChanged);

	    public static readonly DependencyProperty OrientationProperty = DependencyPropertyUtility.Register<Orientation, RiverGraphControl>(
	        "Orientation",
	        Orientation.Horizontal,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    /// <summary>
	    /// Selection changes are shown by animating a river brush, not by a new render, so this
	    /// property does not affect rendering.
	    /// </summary>
	    public static readonly DependencyProperty SelectedIndexProperty = DependencyPropertyUtility.Register<int?, RiverGraphControl>(
	        "SelectedIndex",
	        null,
	        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
	        x => x.SelectedIndexChanged);

	    public static readonly DependencyProperty BorderBrushProperty = DependencyPropertyUtility.Register<Brush, RiverGraphControl>(
	        "BorderBrush",
	        null,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty BorderThicknessProperty = DependencyPropertyUtility.Register<double, RiverGraphControl>(
	        "BorderThickness",
	        0.0,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    /// <summary>
	    /// This brush's Color is read only when the selection changes, so it is expected to be a
	    /// SolidColorBrush.
	    /// </summary>
	    public static readonly DependencyProperty RiverHighlightBrushProperty = DependencyPropertyUtility.Register<Brush, RiverGraphControl>(
	        "RiverHighlightBrush",
	        Brushes.White);

	    public static readonly DependencyProperty RiverBorderBrushProperty = DependencyPropertyUtility.Register<Brush, RiverGraphControl>(
	        "RiverBorderBrush",
	        null,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty RiverBorderThicknessProperty = DependencyPropertyUtility.Register<double, RiverGraphControl>(
	        "RiverBorderThickness",
	        0.0,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty GridColorProperty = DependencyPropertyUtility.Register<Brush, RiverGraphControl>(
	        "GridColor", 
	        Brushes.Black, 
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty GridHoverColorProperty = DependencyPropertyUtility.Register<Brush, RiverGraphControl>(
	        "GridHoverColor",
	        Brushes.Black,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty LabelHoverColorProperty = DependencyPropertyUtility.Register<Brush, RiverGraphControl>(
	        "LabelHoverColor",
	        Brushes.Black,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty BackgroundProperty = DependencyPropertyUtility.Register<Brush, RiverGraphControl>(
	        "Background",
	        null,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty PlotPaddingProperty = DependencyPropertyUtility.Register<double, RiverGraphControl>(
	        "PlotPadding",
	        0.0,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty LabelMarginProperty = DependencyPropertyUtility.Register<Thickness, RiverGraphControl>(
	        "LabelMargin",
	        new Thickness(),
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty RiverBrushesProperty = DependencyPropertyUtility.Register<IList<Brush>, RiverGraphControl>(
	        "RiverBrushes", 
	        ColorUtility.DefaultBrushes,
	        FrameworkPropertyMetadataOptions.AffectsRender);

	    public static readonly DependencyProperty ForegroundProperty =
	        TextElement.ForegroundProperty.AddOwner(typeof(RiverGraphControl));

	    public static readonly DependencyProperty FontSizeProperty = TextElement.FontSizeProperty.AddOwner(typeof(RiverGraphControl));
	    #endregion

	    private double m_fBarWidth;
	    private LabelView m_labelHovered;
	    private Rect m_rectPlot;

	    private ReadOnlyCollection<TupleStruct<LabelView, int>> m_collSortedLabelViews;
	    private ReadOnlyCollection<LabelView> m_collLabelViews;
	    private ReadOnlyCollection<Geometry> m_collPlots;
	    private ReadOnlyCollection<Brush> m_collBrushes;
	    private Brush m_brushAnimated;

	    private LabelView HoveredLabel {
	        get { return m_labelHovered; }
	        set {
	            if (m_labelHovered != value) {
	                // The label's own CanStopHover and CanHover decide whether its colours change.
	                // The hand cursor is shown only for a label that can be hovered.
	                if (m_labelHovered != null && m_labelHovered.Label.CanStopHover()) {
	                    m_labelHovered.StopHover();
	                }

	                if (value != null && value.Label.CanHover()) {
	                    Cursor = Cursors.Hand;
	                    value.Hover();
	                }
	                else {
	                    ClearValue(FrameworkElement.CursorProperty);
	                }

	                m_labelHovered = value;
	            }
	        }
	    }

	    #region Events
	    protected override void OnPreviewMouseDown(MouseButtonEventArgs e) {
	        // We check for the HoveredLabel rather than the SelectedIndex because the user needs to have
	        // the mouse down on the grid hitbox and the text rectangle to count as a mouse-down, i.e.,
	        // click.

	        if (HoveredLabel != null && e.ChangedButton == MouseButton.Left) {
	            // Capture keeps the mouse-up event coming to this control even if the button is
	            // released outside it. OnPreviewMouseUp then decides whether the press counts as a
	            // click.
	            CaptureMouse();
	            e.Handled = true;
	        }

	        base.OnPreviewMouseDown(e);
	    }

	    protected override void OnPreviewMouseUp(MouseButtonEventArgs e) {
	        if (HoveredLabel != null && IsMouseCaptured) {
	            // Releasing outside the label that was pressed cancels the click: the hover is
	            // cleared and nothing is opened.
	            if (!HoveredLabel.Contains(e.GetPosition(this))) {
	                HoveredLabel = null;
	            }
	            else {
	                HoveredLabel.Label.Navigate();
	            }
	        }

	        // Capture is released on every mouse-up, including ones that did not start on a label.
	        ReleaseMouseCapture();
	        base.OnPreviewMouseUp(e);
	    }

	    protected override void OnMouseLeave(MouseEventArgs e) {
	        HoveredLabel = null;
	        // Clearing SelectedIndex here runs SelectedIndexChanged, which fades out any
	        // highlighted river.
	        SelectedIndex = null;

	        e.Handled = true;
	    }

	    protected override void OnMouseMove(MouseEventArgs e) {
	        Point pointMouse = e.GetPosition(this);

	        // If we are capturing the mouse, we don't want to change which label is hovered if the
	        // user moves off the grid hitbox to prevent navigation.

	        if (!IsMouseCaptured) {
	            HoveredLabel = (from label in m_collLabelViews
	                            where label.Contains(pointMouse)
	                            select label).FirstOrDefault();
	        }

	        // Cast to int? first so that no match yields null rather than 0. That null clears the
	        // selection and stops the highlight animation.
	        SelectedIndex = (from tuple in m_collPlots.Zip(Enumerable.Range(0, m_collPlots.Count))
	                         where tuple.First.FillContains(pointMouse)
	                         select tuple.Second).Cast<int?>().FirstOrDefault();

	        e.Handled = true;
	    }

	    protected override void OnRender(DrawingContext drawingContext) {
	        // Just a canvas for the mouse so it can hover above the entire control and not just
	        // the plot area.
	        drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));

	        // RenderLabels indexes the last label, so nothing but the transparent hit area is
	        // drawn when there are no labels.
	        if (Model != null && Model.Labels.Count > 0) {
	            // CreateLabels must run first, because CalculatePlotSize reads the widest label
	            // from m_collSortedLabelViews.
	            CreateLabels();
	            CalculatePlotSize();

	            // This can happen if there is literally no space to draw the graph. Anyway,
	            // we cannot continue past this point if there is no space for the graph.
	            if (m_fBarWidth <= 0) {
	                return;
	            }

	            // A guideline set tricks the stupid Canvas renderer into rendering borders properly,
	            // because there is a fail case where there is a 0.5 line width pen and the whole
	            // thing appears to be uninitialized and just not draw anything.
	            double[] adX, adY;

	            if (Orientation == Orientation.Horizontal) {
	                // Guidelines sit on every grid line and on the plot edges, so lines and
	                // borders snap to device pixels.
	                adX = (from n in Enumerable.Range(0, Model.Labels.Count)
	                       select m_rectPlot.Left + n * m_fBarWidth).ToArray();
	                adY = new double[] { m_rectPlot.Top, m_rectPlot.Bottom };
	            }
	            else {
	                adX = new double[] { m_rectPlot.Left, m_rectPlot.Right };
	                adY = (from n in Enumerable.Range(0, Model.Labels.Count)
	                       select m_rectPlot.Top + n * m_fBarWidth).ToArray();
	            }

	            drawingContext.PushGuidelineSet(new GuidelineSet(adX, adY));

	            drawingContext.DrawRectangle(
	                Background,
	                new Pen(BorderBrush, BorderThickness),
	                m_rectPlot
	            );

	            RenderRivers(drawingContext);
	            RenderLabels(drawingContext);

	            // The grid hitboxes depend on the plot size and bar width calculated above,
	            // so they can only be created here.
	            CreateGridHitboxes();
	        }
	        else {
	            m_collLabelViews = ListUtility.CreateReadOnlyCollection<LabelView>();
	            m_collPlots = ListUtility.CreateReadOnlyCollection<Geometry>();
	            m_collBrushes = ListUtility.CreateReadOnlyCollection<Brush>();
	        }
	    }
	    #endregion

	    private void RenderRivers(DrawingContext drawingContext) {
	        // The rivers are laid out as if the graph were horizontal and withhold PlotPadding on
	        // both sides across their flow, so they don't touch the edges of the plot. For the
	        // vertical orientation the bounds are transposed here and the geometries afterwards.

	        Rect rectPlotBounds;
	        if (Orientation == Orientation.Horizontal) {
	            // Math.Max keeps the height from going negative when the padding is larger than
	            // half the plot.
	            double fHeight = Math.Max(0, m_rectPlot.Height - (2.0 * PlotPadding));
	            rectPlotBounds = new Rect(
	                m_rectPlot.Left,
	                m_rectPlot.Top + PlotPadding,
	                m_rectPlot.Width,
	                fHeight
	            );
	        }
	        else {
	            double fWidth = Math.Max(0, m_rectPlot.Width - (2.0 * PlotPadding));
	            rectPlotBounds = new Rect(
	                m_rectPlot.Top,
	                m_rectPlot.Left + PlotPadding,
	                m_rectPlot.Height,
	                fWidth
	            );
	        }

	        // The sequence is materialised here so that the transform, the drawing and the hit
	        // test in OnMouseMove all use the same geometry instances. It is rebuilt on every
	        // render.
	        m_collPlots = GetRiverGeometries(rectPlotBounds).ToList().AsReadOnly();

	        if (Orientation == Orientation.Vertical) {
	            // This matrix swaps x and y. The bounds above were built already swapped (Top as
	            // x, Left plus padding as y), so after the transform the rivers run top to bottom.
	            Transform transform = new MatrixTransform(0, 1, 1, 0, 0, 0);
	            m_collPlots.ForEach(geometry => { geometry.Transform = transform; });
	        }

	        // Each river gets its own clone so SelectedIndexChanged can animate one river's colour
	        // without touching RiverBrushes or the other rivers. The modulo reuses brushes when
	        // there are more rivers than brushes; for example, river 6 of 7 with 5 brushes takes
	        // brush 1.
	        m_collBrushes = (from nIndex in Enumerable.Range(0, m_collPlots.Count)
	                         select RiverBrushes[nIndex % RiverBrushes.Count].Clone()).ToList().AsReadOnly();

	        foreach (TupleStruct<Geometry, Brush> tuple in m_collPlots.Zip(m_collBrushes)) {
	            Geometry geometry = tuple.First;
	            Brush brush = tuple.Second;

	            drawingContext.DrawGeometry(brush,
	                                        new Pen(RiverBorderBrush, RiverBorderThickness),
	                                        geometry);
	        }
	    }

	    private void RenderLabels(DrawingContext drawingContext) {
	        // The last position is marked as taken because a label drawn at the last point
	        // would just be cut off.

	        bool[] abPositionsTaken = new bool[Model.Labels.Count];
	        abPositionsTaken[Model.Labels.Count - 1] = true;

	        foreach (TupleStruct<LabelView, int> tuple in m_collSortedLabelViews) {
	            LabelView label = tuple.First;
	            int nRow = tuple.Second;
	            // Positions can run past the last column for wide labels. The check below tests
	            // the bound before it indexes abPositionsTaken, so the order of the two conditions
	            // matters.
	            var labelPositions = GetLabelPositions(nRow, label).ToList();

	            Point pointFirst, pointSecond;

	            if (Orientation == Orientation.Horizontal) {
	                double x = m_rectPlot.Left + (nRow * m_fBarWidth);

	                pointFirst = new Point(x, m_rectPlot.Top);
	                pointSecond = new Point(x, m_rectPlot.Bottom);
	            }
	            else {
	                double y = m_rectPlot.Top + (nRow * m_fBarWidth);

	                pointFirst = new Point(m_rectPlot.Left, y);
	                pointSecond = new Point(m_rectPlot.Right, y);
	            }

	            // If all the nRows are false, that means the label position is valid, so we just draw
	            // the whole thing and put it in the set as taken.

	            if (!labelPositions.Any(n => (n > (Model.Labels.Count - 1)) || abPositionsTaken[n])) {
	                label.Draw(drawingContext, pointFirst, pointSecond, Orientation);
	                labelPositions.ForEach(n => { abPositionsTaken[n] = true; });
	            }
	            else {
	                // Here we just draw the gridline and not the text.
	                label.DrawWithoutText(drawingContext, pointFirst, pointSecond);
	            }
	        }
	    }

	    private IEnumerable<int> GetLabelPositions(int nStartPosition, LabelView label) {
	        // Returns the positions the label's text covers, starting at its own position.
	        double fTextSize;
	        if (Orientation == Orientation.Horizontal) {
	            fTextSize = label.TextWidth + LabelMargin.Right;
	        }
	        else {
	            fTextSize = label.TextHeight + LabelMargin.Bottom;
	        }
	        // For example, text 45 wide plus a right margin of 5, with a bar width of 20, covers
	        // Math.Ceiling(2.5) = 3 positions. m_fBarWidth is positive here, because OnRender
	        // returns earlier otherwise.
	        int nNumPositions = (int)Math.Ceiling(fTextSize / m_fBarWidth);

	        return Enumerable.Range(nStartPosition, nNumPositions);
	    }

	    private void CalculatePlotSize() {
	        if (Orientation == Orientation.Horizontal) {
	            // The space below the plot is kept for one line of label text plus its top margin,
	            // where LabelView.Draw places the text.
	            double fPlotHeight = Math.Max(0, RenderSize.Height - (LabelMargin.Top + FontSize));

	            m_rectPlot = new Rect(0, 0, RenderSize.Width, fPlotHeight);
	            // With n columns there are n - 1 gaps; for example, a width of 300 and 4 columns
	            // gives columns at 0, 100, 200 and 300. A single column takes the whole width.
	            // With no columns the division gives zero or a negative width, which OnRender
	            // stops on.
	            m_fBarWidth = (Model.Data.Count == 1)
	                        ? m_rectPlot.Width
	                        : m_rectPlot.Width / (Model.Data.Count - 1);

	        }
	        else {
	            // The widest label's text and the left margin are kept free to the right of the
	            // plot, where vertical labels are drawn.
	            double fWidth = Math.Max(0,
	                                     RenderSize.Width
	                                        - (LabelMargin.Left + m_collSortedLabelViews[0].First.TextWidth));
	            m_rectPlot = new Rect(0, 0, fWidth, RenderSize.Height);
	            m_fBarWidth = (Model.Data.Count == 1)
	                        ? m_rectPlot.Height
	                        : m_rectPlot.Height / (Model.Data.Count - 1);
	        }
	    }

	    // Unlike the hitboxes which we need to know the boundaries of to tell each grid a hitbox,
	    // we can create the right-sized LabelViews once we know the size of the plot.

	    private void CreateLabels() {
	        // For some odd reason if OnRender gets called after the model is nulled we
	        // need to vomit here.

	        if (Model == null) {
	            return;
	        }

	        Typeface typeface = new Typeface(
	            TextElement.GetFontFamily(this),
	            TextElement.GetFontStyle(this),
	            TextElement.GetFontWeight(this),
	            TextElement.GetFontStretch(this)
	        );

	        // The hover colours are taken from the Color of these brushes, so they are expected to
	        // be SolidColorBrushes.
	        var colorOnHover = (Color)LabelHoverColor.GetValue(SolidColorBrush.ColorProperty);
	        var colorGridHover = (Color)GridHoverColor.GetValue(SolidColorBrush.ColorProperty);

	        List<LabelView> listViews = new List<LabelView>();

	        foreach (RiverGraphLabel label in Model.Labels) {
	            // Each label gets its own text and grid brush, because hovering sets the Color on
	            // these brushes and must change only that label.
	            Brush brushText = Foreground.Clone();
	            Brush brushGrid = GridColor.Clone();

	            var text = new FormattedText(
	                label.Title,
	                CultureInfo.CurrentCulture,
	                FlowDirection,
	                typeface,
	                FontSize,
	                brushText);

	            // Buuuut we also need to know what the hitbox size and other stuff is so whatever.
	            listViews.Add(new LabelView(label, text, brushText, brushGrid, colorOnHover, colorGridHover,
	                                        LabelMargin));
	        }

	        m_collLabelViews = listViews.AsReadOnly();
	        // Widest labels come first, so RenderLabels gives them the first claim on free
	        // positions. CalculatePlotSize reads the first entry as the widest text. The second
	        // tuple value keeps each label's own column index.
	        m_collSortedLabelViews = (from t in listViews.Zip(Enumerable.Range(0, listViews.Count))
	                                  orderby t.First.TextWidth descending
	                                  select t).ToList().AsReadOnly();
	    }

	    // The geometries are laid out horizontally; the vertical graph transposes them afterwards.
	    // With a single column of data the geometries are stacked rectangles (or a line if the
	    // column is empty); otherwise each river is a smooth band between two stacked boundaries.
	    private IEnumerable<Geometry> GetRiverGeometries(Rect rectPlotBounds) {
	        // A first column with no values yields no rivers, which leaves nothing to hit-test or
	        // highlight.
	        if (Model.Data[0].Count == 0) {
	            yield break;
	        }

	        if (Model.Data.Count == 1) {
	            // With a single column, the values split the full height in proportion. For
	            // example, a height of 200 and values 1 and 3 give bands of 50 and 150.
	            double fTotal = Model.Data[0].Sum();

	            // A zero total would divide by zero below, so a flat line through the middle is
	            // drawn instead.
	            if (fTotal == 0) {
	                double yMiddle = (rectPlotBounds.Height / 2.0) + rectPlotBounds.Top;
	                yield return new LineGeometry(new Point(rectPlotBounds.Left, yMiddle),
	                                              new Point(rectPlotBounds.Right, yMiddle));
	                yield break;
	            }

	            double yTop = rectPlotBounds.Top;
	            foreach (double fBar in Model.Data.First()) {
	                double fBarScaled = rectPlotBounds.Height * (fBar / fTotal);
	                yield return new RectangleGeometry(new Rect(rectPlotBounds.Left, yTop, rectPlotBounds.Width, fBarScaled));
	                yTop += fBarScaled;
	            }

	            yield break;
	        }

	        // The tallest column fills the whole height. When every column sums to zero, fBarMax
	        // becomes 1 so the divisions below stay finite, and all boundaries collapse onto the
	        // middle line.
	        double fBarMax = Model.Data.Select(collBars => collBars.Sum()).Max();
	        if (fBarMax == 0) {
	            fBarMax = 1;
	        }

	        // Each river is bounded by two lists of points; the rivers share their inner boundaries.
	        var lpoints = new List<List<Point>>();
	        // Every column must hold as many values as the first one, since there is one boundary
	        // list per value plus the top boundary, and a longer column would index past the end
	        // of lpoints.
	        int nBarCount = Model.Data.First().Count;

	        for (int nIndex = 0; nIndex <= nBarCount; nIndex++) {
	            lpoints.Add(new List<Point>());
	        }

	        double xp = rectPlotBounds.Left;

	        foreach (ReadOnlyCollection<double> collBars in Model.Data) {
	            // Each column is centered vertically.
	            double yp = (rectPlotBounds.Height * (1.0 - (collBars.Sum() / fBarMax)) / 2.0) + rectPlotBounds.Top;
	            lpoints[0].Add(new Point(xp, yp));

	            int nBar = 1;
	            foreach (double fBar in collBars) {
	                yp += rectPlotBounds.Height * (fBar / fBarMax);
	                lpoints[nBar].Add(new Point(xp, yp));
	                nBar++;
	            }

	            xp += m_fBarWidth;
	        }

	        for (int nGeometry = 0; nGeometry < nBarCount; nGeometry++) {
	            // Walk along one boundary and back along the next so the outline is closed.
	            IEnumerable<Point> pointsReversed = lpoints[nGeometry]
	                                                .Concat(((IEnumerable<Point>) lpoints[nGeometry + 1]).Reverse());

	            yield return GetGeometryForPoints(pointsReversed);
	        }
	    }

	    // All the arcs to produce this geometry are bezier segments that intersect between
	    // the two points. There's a fake bezier segment because you still need two points
	    // for bezier point count purposes so this is needed even if the first vectors are
	    // 0, 0.

	    // Since a river is a closed geometry by definition we are allowed to assume
	    // that it is closed.

	    private Geometry GetGeometryForPoints(IEnumerable<Point> seqPoints) {
	        var lsegments = new List<PathSegment>();
	        Point pointCurrent = seqPoints.First();
	        Point pointPrevious = pointCurrent;

	        foreach (Point pointNext in seqPoints.Skip(1)) {
	            // Both control points sit at the horizontal midpoint, at the previous and next
	            // heights, so each segment leaves and enters its points flat and forms an S-curve.
	            // Where the path turns from one boundary to the next, both points share the same X
	            // and the segment runs straight across.
	            double fMidpoint = (pointPrevious.X + pointNext.X) / 2.0;
	            var point1 = new Point(fMidpoint, pointPrevious.Y);
	            var point2 = new Point(fMidpoint, pointNext.Y);

	            lsegments.Add(new BezierSegment(point1, point2, pointNext, c_bIsGraphItemStroked));

	            pointPrevious = pointNext;
	        }

	        // If we have more than one point in the geometry we won't hit the problem
	        // but if we did have only one point we would need this line.

	        // This actually has to be /here/ because you cannot create a PathFigure
	        // with an empty list of segments so if we have one point we have to make
	        // it a line still despite the one-point bezier above.

	        lsegments.Add(new LineSegment(pointCurrent, isStroked: true));

	        // The figure is closed, so the fill and the hit test cover the whole band.
	        var lfigures = new List<PathFigure> { new PathFigure(pointCurrent, lsegments, c_bIsGraphItemClosed) };

	        return new PathGeometry(lfigures);
	    }

	    // We need to calculate the hitboxes in OnRender or m_fBarWidth is incorrect.

	    private void CreateGridHitboxes() {
	        double xCenter;
	        Func<double, double, Rect> getHitboxRectangle;

	        if (Orientation == Orientation.Horizontal) {
	            xCenter = m_rectPlot.Left;
	            getHitboxRectangle = (f1, f2) => {
	                return new Rect(new Point(f1, m_rectPlot.Top),
	                                new Point(f2, m_rectPlot.Bottom));
	            };
	        }
	        else {
	            xCenter = m_rectPlot.Top;
	            getHitboxRectangle = (f1, f2) => {
	                return new Rect(new Point(m_rectPlot.Left, f1),
	                                new Point(m_rectPlot.Right, f2));
	            };
	        }

	        double fHalfWidth = m_fBarWidth / 2.0;

	        // Hitboxes follow the label order, so label i sits on column i. Each one is one bar
	        // wide and centred on its grid line, so the first and last reach half a bar outside
	        // the plot. For example, with a bar width of 100 and a left edge of 0, label 0 covers
	        // -50 to 50 and label 1 covers 50 to 150.
	        foreach (LabelView labelView in m_collLabelViews) {
	            double xFirst = xCenter - fHalfWidth;
	            double xSecond = xCenter + fHalfWidth;

	            xCenter += m_fBarWidth;

	            labelView.GridHitbox = getHitboxRectangle(xFirst, xSecond);
	        }
	    }

	    private void ExpandsLabelHitboxChanged(bool bOld, bool bNew) {
	        CreateGridHitboxes();
	    }

	    private void SelectedIndexChanged(int? fOld, int? fNew) {
	        if (m_brushAnimated != null) {
	            // With neither From nor To set, the animation runs from the current animated
	            // colour back to the brush's base colour, so the highlight fades out instead of
	            // snapping.
	            var animateBack = new ColorAnimation();
	            animateBack.Duration = new Duration(TimeSpan.FromMilliseconds(c_fStopAnimationDuration));

	            m_brushAnimated.BeginAnimation(SolidColorBrush.ColorProperty, animateBack);
	            m_brushAnimated = null;
	        }

	        // SelectedIndex binds two-way and can be set from outside. A negative or out-of-range
	        // value only stops the previous highlight.
	        if (fNew != null && fNew >= 0 && fNew < m_collBrushes.Count) {
	            m_brushAnimated = m_collBrushes[(int) fNew];

	            var colorAnimation = new ColorAnimation();
	            colorAnimation.To = (Color) RiverHighlightBrush.GetValue(SolidColorBrush.ColorProperty);
	            colorAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(c_fAnimationDuration));
	            // AutoReverse with Forever makes the river pulse: it moves toward the highlight
	            // colour for c_fAnimationDuration, back again, and repeats until the selection
	            // changes.
	            colorAnimation.AutoReverse = true;
	            colorAnimation.RepeatBehavior = RepeatBehavior.Forever;

	            m_brushAnimated.BeginAnimation(SolidColorBrush.ColorProperty, colorAnimation);
	        }
	    }

	    private void ModelChanged(RiverGraphViewModel modelOld, RiverGraphViewModel modelNew) {
	        ViewModelWithBitmapUtility.SetModel(this, modelNew);
	    }

	    #region LabelView
	    private class LabelView {
	        public LabelView(
	            RiverGraphLabel label,
	            FormattedText text,
	            Brush brushText,
	            Brush brushGrid,
	            Color colorHover,
	            Color colorGridHover,
	            Thickness thicknessMargin)
	        {
	            if (label == null) {
	                throw new ArgumentNullException("label");
	            }
	            else if (text == null) {
	                throw new ArgumentNullException("text");
	            }
	            else if (brushText == null) {
	                throw new ArgumentNullException("brushText");
	            }
	            else if (brushGrid == null) {
	                throw new ArgumentNullException("brushGrid");
	            }

	            m_label = label;
	            m_text = text;
	            m_brushText = brushText;
	            // The starting colours are kept so StopHover can restore them after hover changes
	            // the brushes.
	            m_colorText = (Color)brushText.GetValue(SolidColorBrush.ColorProperty);
	            m_brushGrid = brushGrid;
	            m_colorGrid = (Color)brushGrid.GetValue(SolidColorBrush.ColorProperty);
	            m_colorGridHover = colorGridHover;
	            m_colorHover = colorHover;
	            m_thicknessMargin = thicknessMargin;
	        }

	        public RiverGraphLabel Label {
	            get { return m_label; }
	        }

	        public double TextHeight {
	            get { return m_text.Height; }
	        }

	        public double TextWidth {
	            get { return m_text.Width; }
	        }

	        public Rect GridHitbox { get; set; }

	        /// <summary>
	        /// The text area counts only while the text is drawn. A label whose text was crowded
	        /// out can be hit only through its grid line.
	        /// </summary>
	        public bool Contains(Point point) {
	            return GridHitbox.Contains(point)
	                || (m_bIsTextDrawn && m_rectTextHitbox.Contains(point));
	        }

	        public void Draw(DrawingContext drawingContext, Point pointFirst, Point pointSecond,
	                         Orientation orientation) {
	            drawingContext.DrawLine(new Pen(m_brushGrid, c_fGridLineHitboxOffset), pointFirst,
	                                    pointSecond);

	            Point pointText;
	            if (orientation == Orientation.Horizontal) {
	                // Horizontal text sits below the bottom end of the grid line, shifted by the
	                // top margin. Vertical text sits to the right of the line, shifted by the left
	                // margin.
	                pointText = new Point(pointSecond.X, pointSecond.Y + m_thicknessMargin.Top);
	            }
	            else {
	                pointText = new Point(pointSecond.X + m_thicknessMargin.Left, pointSecond.Y);
	            }

	            drawingContext.DrawText(m_text, pointText);

	            m_rectTextHitbox = new Rect(pointText, new Size(m_text.Width, m_text.Height));
	            m_bIsTextDrawn = true;
	        }

	        // Draws only the grid, not the text.
	        public void DrawWithoutText(DrawingContext drawingContext, Point pointFirst, Point pointSecond) {
	            drawingContext.DrawLine(new Pen(m_brushGrid, c_fGridLineHitboxOffset), pointFirst,
	                                    pointSecond);

	            m_bIsTextDrawn = false;
	        }

	        public void Hover() {
	            Label.Hover();
	            m_brushText.SetValue(SolidColorBrush.ColorProperty, m_colorHover);
	            m_brushGrid.SetValue(SolidColorBrush.ColorProperty, m_colorGridHover);
	        }

	        public void StopHover() {
	            Label.StopHover();
	            m_brushText.SetValue(SolidColorBrush.ColorProperty, m_colorText);
	            m_brushGrid.SetValue(SolidColorBrush.ColorProperty, m_colorGrid);
	        }

	        private readonly RiverGraphLabel m_label;
	        private readonly FormattedText m_text;
	        private readonly Brush m_brushText;
	        private readonly Brush m_brushGrid;

	        private readonly Color m_colorHover;
	        private readonly Color m_colorText;
	        private readonly Color m_colorGrid;
	        private readonly Color m_colorGridHover;

	        private readonly Thickness m_thicknessMargin;

	        // Whether the text was drawn, so the text hitbox is only used when the text is visible.

	        private bool m_bIsTextDrawn;
	        private Rect m_rectTextHitbox;
	    }
	    #endregion
	}
}
