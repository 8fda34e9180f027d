/*
 * Draws timeline events with a hand-drawn cartoon look, on top of the shared skin base. The
 * constructor loads the XAML resources. It then lets the base read its common resources through
 * InitializeCore. Next it replaces the event point size with the size of a styled HandDrawnEllipse
 * and reads four span measurements. DrawEventSpan fills a four-sided shape whose bottom-left
 * corner is pulled inward, then strokes a slightly tilted inner outline over it. DrawEventPoint
 * fills and strokes a hand-drawn ellipse centred in the given bounds. Both draw methods take their
 * colours from the base class's colour sets, so colorsetIndex must be within that range.
 */
using System.Windows;
using System.Windows.Media;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline.Skins
{
    public sealed partial class CartoonUniversalTimelineSkin : UniversalTimelineSkin
    {
        #region Construction

        public CartoonUniversalTimelineSkin()
        {
            InitializeComponent();

            // The ellipse is never displayed; it only carries the width, height, stroke thickness
            // and randomness that EventPointStyle assigns, which DrawEventPoint reads back.
            m_eventPointHandDrawnEllipse = new HandDrawnEllipse { Style = (Style)this["EventPointStyle"] };

            // InitializeCore must run after InitializeComponent, because it reads the resources
            // the XAML has just loaded into this dictionary.
            InitializeCore();

            // This has to follow InitializeCore, which sets the point size from a plain Ellipse;
            // calling it afterwards overwrites that size with the hand-drawn ellipse's size.
            InitializeEventPointSize(new Size(m_eventPointHandDrawnEllipse.Width, m_eventPointHandDrawnEllipse.Height));

            // These are unboxing casts, so a missing key yields null and the cast throws. The
            // stored values are unscaled; the draw code multiplies the spacings and line thickness
            // by fontScale.
            m_spanCornerInset = (double)this["SpanCornerInset"];
            m_innerSpanVerticalSpacing = (double)this["InnerSpanVerticalSpacing"];
            m_innerSpanHorizontalSpacing = (double)this["InnerSpanHorizontalSpacing"];
            m_innerSpanEventLineThickness = (double)this["InnerSpanEventLineThickness"];
        }

        #endregion

        #region IUniversalTimelineSkin

        public override UniversalTimelineSkinKind Kind
        {
            get { return UniversalTimelineSkinKind.Cartoon; }
        }

        public override string Title
        {
            get { return SkinTitle; }
        }

        /// <summary>
        /// Static, so the title can be read without building a skin and loading its XAML.
        /// </summary>
        public static string SkinTitle
        {
            get { return OurResources.SkinTitleCartoon; }
        }

        public override void DrawEventSpan(IDrawingContext drawingContext, Rect bounds, int colorsetIndex, double fontScale)
        {
            double innerSpanVerticalSpacing = m_innerSpanVerticalSpacing * fontScale;
            double innerSpanHorizontalSpacing = m_innerSpanHorizontalSpacing * fontScale;

            // Outer shape in local coordinates: the top and right edges span the full bounds,
            // while the bottom edge stops at m_spanCornerInset, so the left edge slants from (0,0)
            // to (inset, Height).
            using (var outerGeometry = drawingContext.BuildGeometry(x =>
                                       {
                                           x.BeginFigure(new Point(0, 0), true, true);
                                           x.LineTo(new Point(bounds.Width, 0), true, false);
                                           x.LineTo(new Point(bounds.Width, bounds.Height), true, false);
                                           x.LineTo(new Point(m_spanCornerInset, bounds.Height), true, false);
                                       }))
            {
                // GetScaledPen works on a scaled clone; a line that ends up thinner than one unit
                // is drawn at width 1 with its opacity lowered instead.
                Pen innerGeometryPen = GetScaledPen(new Pen(GetBorderBrush(colorsetIndex), m_innerSpanEventLineThickness), fontScale);
                double halfVerticalSpacing = innerSpanVerticalSpacing / 2;
                // Inner outline example with Width 100, Height 20, horizontal spacing 4, vertical
                // spacing 6 and inset 8: the points are (4,6), (96,3), (96,17), (12,14). The right
                // side sits higher by half the vertical spacing, which tilts the line.
                using (
                    var innerGeometry = drawingContext.BuildGeometry(x =>
                                                                     {
                                                                         x.BeginFigure(new Point(innerSpanHorizontalSpacing, innerSpanVerticalSpacing), true, true);
                                                                         x.LineTo(new Point(bounds.Width - innerSpanHorizontalSpacing, halfVerticalSpacing), true, false);
                                                                         x.LineTo(new Point(bounds.Width - innerSpanHorizontalSpacing, bounds.Height - halfVerticalSpacing), true, false);
                                                                         x.LineTo(new Point(m_spanCornerInset + innerSpanHorizontalSpacing, bounds.Height - innerSpanVerticalSpacing), true, false);
                                                                     }))
                using (drawingContext.ScopedPushTranslateTransform(bounds.Left, bounds.Top))
                {
                    using (drawingContext.ScopedPushGuidelineSet(new GuidelineSet(new[] { bounds.Right }, new[] { bounds.Top, bounds.Bottom })))
                    {
                        // Fill only, with no pen; the visible outline is the inner stroke, drawn
                        // next so it lies on top of the fill.
                        drawingContext.DrawGeometry(GetEventBrush(colorsetIndex), null, outerGeometry);
                    }
                    drawingContext.DrawGeometry(null, innerGeometryPen, innerGeometry);
                }
            }
        }

        public override void DrawEventPoint(IDrawingContext drawingContext, Rect bounds, int colorsetIndex, double fontScale)
        {
            var brush = GetEventBrush(colorsetIndex);
            // The thickness is the style's stroke thickness times fontScale and does not go
            // through GetScaledPen, so there is no opacity adjustment for sub-unit widths here.
            var pen = new Pen(GetBorderBrush(colorsetIndex), m_eventPointHandDrawnEllipse.StrokeThickness * fontScale);
            pen.Frozen();
            double radius = m_eventPointHandDrawnEllipse.Width / 2 * fontScale;
            // Centres the ellipse in bounds. Example: bounds at (10,20) with size 30×10, width 12,
            // scale 1 gives radius 6 and offset (19,19).
            Point offset = new Point(bounds.Left + bounds.Width / 2 - radius, bounds.Top + bounds.Height / 2 - radius);
            var bezierFigureData = HandDrawnUtility.CreateEllipseData(m_eventPointHandDrawnEllipse.Width * fontScale,
                                                                      m_eventPointHandDrawnEllipse.Height * fontScale,
                                                                      colorsetIndex + 1,
                                                                      m_eventPointHandDrawnEllipse.Randomness,
                                                                      true);
            using (var ellipseGeometry = drawingContext.CreateBezierGeometry(bezierFigureData))
            using (drawingContext.ScopedPushTranslateTransform(offset.X, offset.Y))
            {
                drawingContext.DrawGeometry(brush, pen, ellipseGeometry);
            }
        }

        #endregion

        #region Private Fields

        private readonly HandDrawnEllipse m_eventPointHandDrawnEllipse;
        private readonly double m_spanCornerInset;
        private readonly double m_innerSpanVerticalSpacing;
        private readonly double m_innerSpanHorizontalSpacing;
        private readonly double m_innerSpanEventLineThickness;

        #endregion
    }
}
