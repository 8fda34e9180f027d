/*
 * Declares what a Universal Timeline skin supplies for laying out and painting the timeline:
 * margins, spacings, sizes, text settings, brushes and pens, and three calls that paint an event
 * shape. Members with a fontScale argument return values for that scale, members with a
 * colorsetIndex argument pick one of the skin's color sets, and the remaining members take no
 * argument.
 */
using System.Windows;
using System.Windows.Media;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline.Skins
{
    /// <summary>
    /// A skin of the Universal Timeline: the sizes, text settings, brushes and pens it is drawn with,
    /// per color set and font scale.
    /// </summary>
    public interface IUniversalTimelineSkin
    {
        /// <summary>
        /// Which skin this is; the kind enumeration has only Cartoon.
        /// </summary>
        UniversalTimelineSkinKind Kind { get; }
        string Title { get; }
        /// <summary>
        /// The count of color sets that colorsetIndex chooses among in the per-color-set members
        /// below.
        /// </summary>
        int GetColorSetCount();
        Thickness GetEventMargin(double fontScale);
        Thickness GetEventTextMargin(double fontScale);
        double GetEventTextSpacing(double fontScale);
        double GetMinimumEventSpanWidth(double fontScale);
        Size GetPointMarkerSize(double fontScale);
        /// <summary>
        /// Text settings for event titles, event dates and the major and minor header rows, each at
        /// the given scale.
        /// </summary>
        TextDimensionsConfig GetEventTextConfig(double fontScale);
        TextDimensionsConfig GetEventDateTextConfig(double fontScale);
        TextDimensionsConfig GetHeaderTextMajorConfig(double fontScale);
        TextDimensionsConfig GetHeaderTextMinorConfig(double fontScale);
        Brush GetHeaderBackgroundBrush();
        Brush GetHeaderBackgroundAlternateBrush();
        Pen GetHeaderPen(double fontScale);
        Thickness GetHeaderTextMargin(double fontScale);
        int GetMajorGuideInterval();
        Pen GetMajorGuideLinePen(double fontScale);
        Pen GetMinorGuideLinePen(double fontScale);
        Brush GetTimelineBackgroundBrush();
        Brush GetTimelineBackgroundAlternateBrush();
        TextDimensionsConfig GetLinkedResourceTextConfig(double fontScale);
        double GetLinkedResourceCornerRadius(double fontScale);
        Thickness GetLinkedResourceMargin(double fontScale);
        Pen GetLinkedResourceSeparatorPen(double fontScale);
        Thickness GetLinkedResourceSeparatorMargin(double fontScale);
        double GetMaximumEventPadding(double fontScale);
        /// <summary>
        /// These vary by color set: fills, brushes for precise and imprecise text, and border and
        /// imprecise strokes; the pens also scale with the font.
        /// </summary>
        Brush GetEventBrush(int colorsetIndex);
        Brush GetPreciseTextBrush(int colorsetIndex);
        Brush GetImpreciseTextBrush(int colorsetIndex);
        Brush GetBorderBrush(int colorsetIndex);
        Pen GetBorderPen(int colorsetIndex, double fontScale);
        Pen GetImprecisePen(int colorsetIndex, double fontScale);
        Brush GetImpreciseBrush(int colorsetIndex);
        /// <summary>
        /// Each call paints one event shape inside bounds through the given drawing context, using
        /// the chosen color set and scale.
        /// </summary>
        void DrawEventSpan(IDrawingContext drawingContext, Rect bounds, int colorsetIndex, double fontScale);
        void DrawEventPoint(IDrawingContext drawingContext, Rect bounds, int colorsetIndex, double fontScale);
        void DrawFuzzyEventSpan(IDrawingContext drawingContext, Rect bounds, int colorsetIndex, double fontScale);
    }
}
