/*
 * Base class for timeline skins. It is a ResourceDictionary whose keyed resources are read once
 * into fields and then handed out, mostly multiplied by a font scale, to the code that lays out
 * and draws a timeline. A subclass loads its dictionary and then calls InitializeCore, which reads
 * brushes, pens, margins, text styles, the colour sets and the event span and point shapes.
 * Getters scale margins, sizes, pens and text configurations on every call from stored values that
 * stay unscaled; pens and text configs are returned as clones. Colour-set lookups take an index
 * and throw when it is out of range. The virtual draw methods paint spans, points and fuzzy spans,
 * and a subclass can override them for a different look.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline.Skins
{
    [ObjectiveCVisible]
    public abstract class UniversalTimelineSkin : ResourceDictionary, IUniversalTimelineSkin
    {
        #region Construction

        /// <summary>
        /// The list starts empty and is filled only by InitializeCore. Until then GetColorSetCount
        /// returns 0 and every colour-set getter throws.
        /// </summary>
        protected UniversalTimelineSkin()
        {
            m_listEventBrushes = new List<UniversalTimelineSkinColorSet>();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Call this only after the resources are loaded. Keys read with a cast to a value type
        /// must be present, because a missing key gives null and unboxing it throws. Each call
        /// appends the colour sets again.
        /// </summary>
        protected virtual void InitializeCore()
        {
            // Background resources
            m_headerBackgroundBrush = this.GetFrozenResource<Brush>("HeaderBackgroundBrush");
            m_headerBackgroundAlternateBrush = this.GetFrozenResource<Brush>("HeaderBackgroundAlternateBrush");
            m_headerPen = this.GetFrozenResource<Pen>("HeaderPen");
            m_majorGuidelinePen = this.GetFrozenResource<Pen>("MajorGuideLinePen");
            m_minorGuidelinePen = this.GetFrozenResource<Pen>("MinorGuideLinePen");
            m_timelineBackgroundBrush = this.GetFrozenResource<Brush>("TimelineBackgroundBrush");
            m_timelineBackgroundAlternateBrush = this.GetFrozenResource<Brush>("TimelineBackgroundAlternateBrush");
            m_linkedResourceSeparatorPen = this.GetFrozenResource<Pen>("LinkedResourceSeparatorPen");

            // Thickness resources
            m_eventMargin = (Thickness)this["EventMargin"];
            m_eventTextMargin = (Thickness)this["EventTextMargin"];
            m_eventTextSpacing = (double)this["EventTextSpacing"];
            m_headerTextMargin = (Thickness)this["HeaderTextMargin"];
            m_majorGuideInterval = (int)this["MajorGuideInterval"];
            m_linkedResourceCornerRadius = (double)this["LinkedResourceCornerRadius"];
            m_linkedResourceMargin = (Thickness)this["LinkedResourceMargin"];
            m_linkedResourceSeparatorMargin = (Thickness)this["LinkedResourceSeparatorMargin"];
            m_minimumEventSpanWidth = (double)this["MinimumEventSpanWidth"];
            // Used only to build the pens for each colour set below; a value of zero or less means
            // no pen is created.
            double fuzzyEventSpanLineThickness = (double)this["ImpreciseEventLineThickness"];
            double borderThickness = (double)this["EventBorderThickness"];

	        // Color sets
            var listEventBrushes = (ArrayList)this["listEventColors"];
            foreach (ArrayList listEventBrush in listEventBrushes)
            {
                if (listEventBrush.Count != 5)
                {
                    throw new InvalidOperationException("Colorset array with {0} objects does not match 5 object requirement.".FormatInvariant(listEventBrush.Count));
                }

                var eventBrush = ((Brush)listEventBrush[0]).Frozen();
                var borderBrush = ((Brush)listEventBrush[1]).Frozen();
                // When the thickness is zero or less the pen is null. GetScaledPen passes null
                // through, so spans and points are then drawn without an outline.
                var borderPen = borderThickness > 0 ? new Pen(borderBrush, borderThickness).Frozen() : null;
                var preciseTextBrush = ((Brush)listEventBrush[2]).Frozen();
                var impreciseTextBrush = ((Brush)listEventBrush[3]).Frozen();
                var imprecisePenBrush = (((Brush)listEventBrush[4]).Frozen());
                var imprecisePen = fuzzyEventSpanLineThickness > 0 ? new Pen(imprecisePenBrush, fuzzyEventSpanLineThickness).Frozen() : null;
                m_listEventBrushes.Add(new UniversalTimelineSkinColorSet(eventBrush, borderPen, borderBrush, preciseTextBrush, impreciseTextBrush, imprecisePen, imprecisePenBrush));
	        }
            
            // Text configs
            var preciseEventTextBlock = Contains("EventTextStyle") ? new TextBlock() { Style = (Style)this["EventTextStyle"] } : new TextBlock();
            var imprecisePenEventTextBlock = Contains("EventDateTextStyle") ? new TextBlock() { Style = (Style)this["EventDateTextStyle"] } : new TextBlock();
            var headerMajorTextBlock = Contains("HeaderTextMajorStyle") ? new TextBlock() { Style = (Style)this["HeaderTextMajorStyle"] } : new TextBlock();
            var headerMinorTextBlock = Contains("HeaderTextMinorStyle") ? new TextBlock() { Style = (Style)this["HeaderTextMinorStyle"] } : new TextBlock();
            var linkedResourceTextBlock = Contains("LinkedResourceStyle") ? new TextBlock() { Style = (Style)this["LinkedResourceStyle"] } : new TextBlock();
            m_eventTextConfig = new TextDimensionsConfig(preciseEventTextBlock) { MaxLines = 1 };
            m_eventDateTextConfig = new TextDimensionsConfig(imprecisePenEventTextBlock) { MaxLines = 1 };
            m_headerTextMajorConfig = new TextDimensionsConfig(headerMajorTextBlock) { MaxLines = 1 };
            m_headerTextMinorConfig = new TextDimensionsConfig(headerMinorTextBlock) { MaxLines = 1 };
            m_linkedResourceTextConfig = new TextDimensionsConfig(linkedResourceTextBlock) { MaxLines = 1 };

            // Geometry
            Style spanStyle = Contains("EventSpanStyle") ? (Style)this["EventSpanStyle"] : null;
            // The span style is applied only when it targets Rectangle; otherwise a plain
            // Rectangle with zero corner radii is used, which gives square corners.
            m_eventSpanRectangle = spanStyle != null && spanStyle.TargetType == typeof(Rectangle) ? new Rectangle { Style = spanStyle } : new Rectangle();

            Style pointStyle = Contains("EventPointStyle") ? (Style)this["EventPointStyle"] : null;
            // Without an Ellipse-targeted point style, the point falls back to a 10×10 ellipse.
            m_eventPointEllipse = pointStyle != null && pointStyle.TargetType == typeof(Ellipse) ? new Ellipse { Style = pointStyle } : new Ellipse { Height = c_defaultEventPointSize, Width = c_defaultEventPointSize };
            // A subclass may call InitializeEventPointSize again after InitializeCore to replace
            // this size, and the last call wins.
            InitializeEventPointSize(new Size(m_eventPointEllipse.Width, m_eventPointEllipse.Height));
        }

        #endregion

        #region IUniversalTimelineSkin

        public abstract UniversalTimelineSkinKind Kind { get; }

        public abstract string Title { get; }

        public int GetColorSetCount()
        {
            return m_listEventBrushes.Count;
        }

        public Thickness GetEventMargin(double fontScale)
        {
            return m_eventMargin.Multiply(fontScale);
        }

        public Thickness GetEventTextMargin(double fontScale)
        {
            return m_eventTextMargin.Multiply(fontScale);
        }

        public double GetEventTextSpacing(double fontScale)
        {
            return m_eventTextSpacing * fontScale;
        }

        public double GetMinimumEventSpanWidth(double fontScale)
        {
            return m_minimumEventSpanWidth * fontScale;
        }

        /// <summary>
        /// Scales the size stored by InitializeEventPointSize, not the size of the current ellipse.
        /// </summary>
        public Size GetPointMarkerSize(double fontScale)
        {
            return new Size(m_eventPointSize.Width * fontScale, m_eventPointSize.Height * fontScale);
        }

        public TextDimensionsConfig GetEventTextConfig(double fontScale)
        {
            return GetScaledTextDimensionsConfig(m_eventTextConfig, fontScale);
        }

        public TextDimensionsConfig GetEventDateTextConfig(double fontScale)
        {
            return GetScaledTextDimensionsConfig(m_eventDateTextConfig, fontScale);
        }

        public TextDimensionsConfig GetHeaderTextMajorConfig(double fontScale)
        {
            return GetScaledTextDimensionsConfig(m_headerTextMajorConfig, fontScale);
        }

        public TextDimensionsConfig GetHeaderTextMinorConfig(double fontScale)
        {
            return GetScaledTextDimensionsConfig(m_headerTextMinorConfig, fontScale);
        }

        public Brush GetHeaderBackgroundBrush()
        {
            return m_headerBackgroundBrush;
        }

        public Brush GetHeaderBackgroundAlternateBrush()
        {
            return m_headerBackgroundAlternateBrush;
        }

        public Pen GetHeaderPen(double fontScale)
        {
            return GetScaledPen(m_headerPen, fontScale);
        }

        public Thickness GetHeaderTextMargin(double fontScale)
        {
            return m_headerTextMargin.Multiply(fontScale);
        }

        public int GetMajorGuideInterval()
        {
            return m_majorGuideInterval;
        }

        public Pen GetMajorGuideLinePen(double fontScale)
        {
            return GetScaledPen(m_majorGuidelinePen, fontScale);
        }

        public Pen GetMinorGuideLinePen(double fontScale)
        {
            return GetScaledPen(m_minorGuidelinePen, fontScale);
        }

        public Brush GetTimelineBackgroundBrush()
        {
            return m_timelineBackgroundBrush;
        }

        public Brush GetTimelineBackgroundAlternateBrush()
        {
            return m_timelineBackgroundAlternateBrush;
        }

        public TextDimensionsConfig GetLinkedResourceTextConfig(double fontScale)
        {
            return GetScaledTextDimensionsConfig(m_linkedResourceTextConfig, fontScale);
        }

        public double GetLinkedResourceCornerRadius(double fontScale)
        {
            return m_linkedResourceCornerRadius * fontScale;
        }

        public Thickness GetLinkedResourceMargin(double fontScale)
        {
            return m_linkedResourceMargin.Multiply(fontScale);
        }

        public Pen GetLinkedResourceSeparatorPen(double fontScale)
        {
            return GetScaledPen(m_linkedResourceSeparatorPen, fontScale);
        }

        public Thickness GetLinkedResourceSeparatorMargin(double fontScale)
        {
            return m_linkedResourceSeparatorMargin.Multiply(fontScale);
        }

        public double GetMaximumEventPadding(double fontScale)
        {
            // Adds the event's right margin to the date text's and the event text's maximum
            // widths, each with its own left and right text margins. Example at scale 1 with
            // margin right 4, text margins 2 and 2, date width 60 and event width 100:
            // 4+2+60+2+2+100+2 = 172.
            return fontScale * (m_eventMargin.Right + m_eventTextMargin.Left + m_eventDateTextConfig.MaxWidth + m_eventTextMargin.Right + 
                                  m_eventTextMargin.Left + m_eventTextConfig.MaxWidth + m_eventTextMargin.Right);
        }

        /// <summary>
        /// Every colour-set getter checks the index against the loaded sets, so an index of 0
        /// throws when none were loaded.
        /// </summary>
        public Brush GetEventBrush(int colorsetIndex)
        {
            if (colorsetIndex < 0 || colorsetIndex >= m_listEventBrushes.Count)
            {
                throw new ArgumentOutOfRangeException("colorsetIndex");
            }

            return m_listEventBrushes[colorsetIndex].EventBrush;
        }

        public Brush GetPreciseTextBrush(int colorsetIndex)
        {
            if (colorsetIndex < 0 || colorsetIndex >= m_listEventBrushes.Count)
            {
                throw new ArgumentOutOfRangeException("colorsetIndex");
            }

            return m_listEventBrushes[colorsetIndex].PreciseTextBrush;
        }

        public Brush GetImpreciseTextBrush(int colorsetIndex)
        {
	        if (colorsetIndex < 0 || colorsetIndex >= m_listEventBrushes.Count)
            {
                throw new ArgumentOutOfRangeException("colorsetIndex");
            }

            return m_listEventBrushes[colorsetIndex].ImpreciseTextBrush;
        }

        public Brush GetBorderBrush(int colorsetIndex)
        {
            if (colorsetIndex < 0 || colorsetIndex >= m_listEventBrushes.Count)
            {
                throw new ArgumentOutOfRangeException("colorsetIndex");
            }

            return m_listEventBrushes[colorsetIndex].BorderBrush;
        }

        /// <summary>
        /// Returns null when EventBorderThickness was zero or less.
        /// </summary>
        public Pen GetBorderPen(int colorsetIndex, double fontScale)
        {
            if (colorsetIndex < 0 || colorsetIndex >= m_listEventBrushes.Count)
            {
                throw new ArgumentOutOfRangeException("colorsetIndex");
            }

            return GetScaledPen(m_listEventBrushes[colorsetIndex].BorderPen, fontScale);
        }

        public Pen GetImprecisePen(int colorsetIndex, double fontScale)
        {
            if (colorsetIndex < 0 || colorsetIndex >= m_listEventBrushes.Count)
            {
                throw new ArgumentOutOfRangeException("colorsetIndex");
            }

            return GetScaledPen(m_listEventBrushes[colorsetIndex].ImprecisePen, fontScale);
        }

        public Brush GetImpreciseBrush(int colorsetIndex)
        {
            if (colorsetIndex < 0 || colorsetIndex >= m_listEventBrushes.Count)
            {
                throw new ArgumentOutOfRangeException("colorsetIndex");
            }

            return m_listEventBrushes[colorsetIndex].ImpreciseBrush;
        }

        /// <summary>
        /// Draws a rounded rectangle whose corner radii come from the span style, scaled by
        /// fontScale. The guidelines on all four edges snap the rectangle to device pixels.
        /// </summary>
        public virtual void DrawEventSpan(IDrawingContext drawingContext, Rect bounds, int colorsetIndex, double fontScale)
        {
            var brush = GetEventBrush(colorsetIndex);
            var pen = GetBorderPen(colorsetIndex, fontScale);
            using (drawingContext.ScopedPushGuidelineSet(new GuidelineSet(new[] { bounds.Left, bounds.Right }, new[] { bounds.Top, bounds.Bottom })))
            {
                drawingContext.DrawRoundedRectangle(brush, pen, bounds, m_eventSpanRectangle.RadiusX * fontScale, m_eventSpanRectangle.RadiusY * fontScale);
            }
        }

        public virtual void DrawEventPoint(IDrawingContext drawingContext, Rect bounds, int colorsetIndex, double fontScale)
        {
            var brush = GetEventBrush(colorsetIndex);
            var pen = GetBorderPen(colorsetIndex, fontScale);

            // The radius is taken from the width alone, so the marker is circular. The offset
            // centres it: bounds at (0,0) with size 20×20, width 10 and scale 1 give radius 5 and
            // offset (5,5).
            double radius = m_eventPointEllipse.Width / 2 * fontScale;
            Point offset = new Point(bounds.Left + bounds.Width / 2 - radius, bounds.Top + bounds.Height / 2 - radius);
            using (var ellipseGeometry = drawingContext.CreateEllipseGeometry(radius, radius, brush != null, false))
            using (drawingContext.ScopedPushTranslateTransform(offset.X, offset.Y))
            {
                drawingContext.DrawGeometry(brush, pen, ellipseGeometry);
            }
        }

        /// <summary>
        /// Fills with the imprecise brush, using the same corner radii as a normal span but no
        /// outline.
        /// </summary>
        public virtual void DrawFuzzyEventSpan(IDrawingContext drawingContext, Rect bounds, int colorsetIndex, double fontScale)
        {
            var brush = GetImpreciseBrush(colorsetIndex);
            using (drawingContext.ScopedPushGuidelineSet(new GuidelineSet(new[] { bounds.Left, bounds.Right }, new[] { bounds.Top, bounds.Bottom })))
            {
                drawingContext.DrawRoundedRectangle(brush, null, bounds, m_eventSpanRectangle.RadiusX * fontScale, m_eventSpanRectangle.RadiusY * fontScale);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Works on a clone so the stored config stays unscaled. Example: 12 points with a maximum
        /// width of 200 at scale 1.5 becomes 18 points and 300.
        /// </summary>
        protected static TextDimensionsConfig GetScaledTextDimensionsConfig(TextDimensionsConfig config, double fontScale)
        {
            config = config.Clone();
            config.FontSizePoints *= fontScale;
            config.MaxWidth *= fontScale;
            return config;
        }

        /// <summary>
        /// A null pen stays null. The pen is cloned so the stored pen keeps its thickness. Example:
        /// thickness 2 at scale 0.25 gives 0.5, so the opacity is halved and the thickness set to
        /// 1. A thickness of zero is left as it is.
        /// </summary>
        protected static Pen GetScaledPen(Pen pen, double fontScale)
        {
            if (pen == null)
            {
                return null;
            }

            pen = pen.Clone();
            pen.Thickness *= fontScale;
            if (pen.Thickness < 1 && pen.Thickness > 0)
            {
                // Pen is too thin to be seen using Drawing.Pen.Thickness, but we can sometimes arrive at a
                // useable look by scaling the opacity
                pen.Brush.Opacity *= pen.Thickness;
                pen.Thickness = 1;
            }

            return pen.Frozen();
        }

        protected void InitializeEventPointSize(Size eventPointSize)
        {
            m_eventPointSize = eventPointSize;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Width and height used for the fallback ellipse when no point style targets Ellipse.
        /// </summary>
        private const double c_defaultEventPointSize = 10;

        private Brush m_headerBackgroundBrush;
        private Brush m_headerBackgroundAlternateBrush;
        private Pen m_headerPen;
        private Pen m_majorGuidelinePen;
        private Pen m_minorGuidelinePen;
        private Brush m_timelineBackgroundBrush;
        private Brush m_timelineBackgroundAlternateBrush;
        private TextDimensionsConfig m_linkedResourceTextConfig;
        private double m_linkedResourceCornerRadius;
        private Thickness m_linkedResourceMargin;
        private Pen m_linkedResourceSeparatorPen;
        private Thickness m_linkedResourceSeparatorMargin;
        
        ///<summary>Holds construction ordered list of 5 element brush and pen values.</summary>
        private readonly List<UniversalTimelineSkinColorSet> m_listEventBrushes;
        private TextDimensionsConfig m_eventTextConfig;
        private TextDimensionsConfig m_eventDateTextConfig;
        private TextDimensionsConfig m_headerTextMajorConfig;
        private TextDimensionsConfig m_headerTextMinorConfig;
        private Thickness m_eventMargin;
        private Thickness m_eventTextMargin;
        private double m_eventTextSpacing;
        private Thickness m_headerTextMargin;
        private int m_majorGuideInterval;
        private double m_minimumEventSpanWidth;
        private Size m_eventPointSize;

        /// <summary>
        /// These shapes are never displayed; they only hold the values their styles assign, such as
        /// corner radii and point width.
        /// </summary>
        private Rectangle m_eventSpanRectangle;
        private Ellipse m_eventPointEllipse;


        #endregion
    }
}
