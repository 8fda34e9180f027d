using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Sytato.RichText;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	/// A geometry being built or tested, independent of the drawing toolkit (WpfGeometry).
	/// </summary>
	public interface IGeometry : IDisposable
	{
		IDisposable Open();
		void BeginFigure(Point pt, bool bIsFilled, bool bIsClosed);
		void LineTo(Point pt, bool isStroked, bool isSmoothJoin);
		void PolyLineTo(IList<Point> points, bool bIsStroked, bool bIsSmoothJoin);
		void BezierTo(Point pt1, Point pt2, Point pt3, bool bIsStroked, bool bIsSmoothJoin);
		void Arc(Point ptCenter, double fRadius, double fStartAngle, double fEndAngle, bool bIsClockwise);
		void Arc(Point ptCenter, double fRadiusX, double fRadiusY, double fStartAngle, double fEndAngle, bool bIsClockwise);
		void ArcTo(Point ptEnd, double fRadius, bool bIsLargeArc, bool bIsClockwise, bool bIsStroked, bool bIsSmoothJoin);
		void ArcTo(Point ptEnd, double fRadiusX, double fRadiusY, bool bIsLargeArc, bool bIsClockwise, bool bIsStroked, bool bIsSmoothJoin);
		bool Contains(Point pt);
		void Freeze();
	}

	/// <summary>
	/// A drawing surface, independent of the drawing toolkit (WpfDrawingContext).
	/// </summary>
	public interface IDrawingContext
	{
		void DrawGeometry(Brush brush, Pen pen, IGeometry geometry);
		void DrawImage(ImageSource imageSource, Rect rectangle);
		void DrawLine(Pen pen, Point start, Point end);
		void DrawRectangle(Brush brush, Pen pen, Rect rectangle);
		void DrawRoundedRectangle(Brush brush, Pen pen, Rect rectangle, double radiusX, double radiusY);
		void DrawText(ITextDimensions text, Point origin, TextAlignment alignment);
		void DrawFormattedRichText(IFormattedRichText text, Point origin);
		void Pop();
		void PushClip(IGeometry clipGeometry);
		void PushGuidelineSet(GuidelineSet guidelines);
		void PushOpacity(double opacity);
		void PushTransform(Transform transform);
		IGeometry CreateGeometry();
	}

	/// <summary>
	/// The drawing surface of a ring graph.
	/// </summary>
	public interface IRingGraphDrawingContext : IDrawingContext
	{
		void DrawSegment(RingGraphSegment segment, bool bStroked);
	}

	/// <summary>
	/// The drawing surface of a density graph.
	/// </summary>
	public interface IDensityGraphDrawingContext : IDrawingContext
	{
		void DrawRectangle(DensityDataColorIndex color, Rect rect);
	}

	/// <summary>
	/// The drawing surface of a diagram's edges.
	/// </summary>
	public interface IDiagramEdgesDrawingContext : IDrawingContext
	{
	}

	/// <summary>
	/// The measured size of a piece of text.
	/// </summary>
	public interface ITextDimensions
	{
		double Width { get; }
		double Height { get; }
		double LineHeight { get; }
		double BaseLine { get; }
		double MaxTextWidth { get; set; }
	}

	/// <summary>
	/// Text measured by WPF, which draws itself.
	/// </summary>
	public interface IWpfTextDimensions : ITextDimensions
	{
		void Draw(DrawingContext drawingContext, Point origin, TextAlignment textAlignment);
	}

	/// <summary>
	/// Rich text laid out at a width, with hyperlink hit testing.
	/// </summary>
	public interface IFormattedRichText
	{
		ReadOnlyCollection<RichTextElement> RichText { get; }
		RichTextFormatProperties DefaultFormat { get; }
		Size Size { get; }
		RichTextData HyperlinkAtPoint(Point point);
		RichTextData ActiveHyperlink { get; set; }
	}

	/// <summary>
	/// A ring (donut) graph control, as RingGraphViewImpl drives it.
	/// </summary>
	public interface IRingGraphView
	{
		RingGraphModel Model { get; }
		ReadOnlyCollection<RingGraphSegment> Segments { get; }
		double ActualWidth { get; }
		double ActualHeight { get; }
		Size RenderSize { get; }
		Thickness Margin { get; }
		double LabelOffset { get; }
		double OuterRadius { get; }
		double InnerRadiusScale { get; }
		double SelectionOffset { get; }
		int? SelectedIndex { get; set; }
		int? MouseHoverSegment { get; set; }
		bool IsMouseOverLabel { get; set; }
		bool IsCenterSelected { get; set; }
		IDictionary<int, object> TooltipCache { get; }
		ITextDimensions GetTitleDimensions();
		ITextDimensions GetSubtitleDimensions(string strSubtitle);
		ITextDimensions GetSubtitleDimensions(string strSubtitle, double? fMaxWidth);
		ITextDimensions GetLabelDimensions(RingGraphSegment segment);
		IGeometry CreateSegment();
		Point GetMousePosition();
		void SetTooltipOffset(Vector offset);
		void SetTooltipContent(object objContent);
		void ShowTooltipLoadingMessage();
		void ClearTooltip();
		void StartAnimating(int nTickCount);
		void StopAnimating();
		void InvalidateVisual();
	}

	/// <summary>
	/// A density bar graph control, as DensityGraphViewImpl drives it.
	/// </summary>
	public interface IDensityGraphView
	{
		DensityGraphModel Model { get; }
		Size RenderSize { get; }
		bool IsMouseOver { get; }
		double DensityGraphLeftEdge { get; set; }
		ITextDimensions GetLabelDimensions(Thickness textMargin);
		GuidelineSet CreateGuidelines(double fBarWidth);
		GuidelineSet CreateBorderGuidelines(double fHalfPenThickness);
		Point GetMousePosition();
		void SetTooltipOffset(Point pt);
		void SetTooltipContent(string str);
		void InvalidateVisual();
	}

	/// <summary>
	/// A diagram node control, as DiagramNodeViewImpl lays it out.
	/// </summary>
	public interface IDiagramNodeView
	{
		DiagramNodeModel Model { get; }
		Size DesiredSize { get; }
		bool HasContentPart { get; }
		Size ContentRenderSize { get; }
		double SnapOffsetX { get; }
		double SnapOffsetY { get; }
		Point TranslateContentPoint(Point ptSnap);
		void Measure(Size availableSize);
		void Arrange(Rect finalRect);
		void InvalidateMeasure();
		void InvalidateArrange();
	}

	/// <summary>
	/// A view model that draws itself into a bitmap through its NeedsBitmap handlers.
	/// </summary>
	public interface IViewModelWithBitmap
	{
		event EventHandler<NeedsBitmapEventArgs> NeedsBitmap;
	}

	/// <summary>
	/// A graph model whose data can be asked for again.
	/// </summary>
	public interface IGraphModelSource
	{
	}

	/// <summary>
	/// How a density graph draws its bars.
	/// </summary>
	public enum DensityGraphRenderingType
	{
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// The animation a ring-graph segment is in.
	/// </summary>
	public enum RingGraphAnimationState
	{
		None,
		Normal,
		PopIn,
		PopOut,
	}

	/// <summary>
	/// Which side of a ring graph a segment's label is drawn on.
	/// </summary>
	public enum RingGraphLabelPlacement
	{
		None,
		Left,
		Right,
	}

	/// <summary>
	/// How a zoomable view fits its content.
	/// </summary>
	public enum StandardZoomMode
	{
		None,
		Fit,
		FitPage,
		Manual,
	}

	/// <summary>
	/// The end of a diagram edge.
	/// </summary>
	public enum DiagramEdgeEndCap
	{
		None,
		Arrow,
	}
}
