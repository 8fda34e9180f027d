using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

	/// <summary>
	/// Visits the kinds of diagram parts (a renderer draws each kind its own way).
	/// </summary>
	public interface IDiagramPartVisitor
	{
		bool Visit(LinePart part);
		bool Visit(PathPart part);
		bool Visit(RectanglePart part);
		bool Visit(TextPart part);
		bool Visit(HalfEllipsePart part);
		bool Visit(AttachmentHandlePart part);
		bool Visit(ResizeHandlePart part);
	}

	/// <summary>
	/// One drawable piece of a shape, in the shape's coordinates.
	/// </summary>
	public abstract class DiagramPart
	{
		protected DiagramPart(PartPurpose purpose)
		{
			Purpose = purpose;
		}

		public PartPurpose Purpose { get; }

		public abstract bool Accept(IDiagramPartVisitor visitor);

		/// <summary>
		/// Returns a copy of the part with each point mapped by the function (e.g. to canvas coordinates).
		/// </summary>
		public DiagramPart ToAbsoluteCoordinates(Func<Point, Point> fnGetAbsolutePoint)
		{
			return ToAbsoluteCoordinatesCore(fnGetAbsolutePoint);
		}

		public abstract Rect GetBounds();

		/// <summary>
		/// The point of the part the given point hits, or null.
		/// </summary>
		public abstract Point? HitTest(Point pt, HitTestKind kind);

		/// <summary>
		/// True when the part crosses the rectangle.
		/// </summary>
		public virtual bool IntersectsWith(Rect rect, HitTestKind kind)
		{
			return HitTestUtility.RectIntersectsRect(GetBounds(), rect, kind);
		}

		protected abstract DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint);
	}

}

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts
{
	/// <summary>
	/// A straight line.
	/// </summary>
	public sealed class LinePart : DiagramPart
	{
		public LinePart(PartPurpose purpose, Point ptStart, Point ptEnd)
			: base(purpose)
		{
			Start = ptStart;
			End = ptEnd;
		}

		public Point Start { get; }
		public Point End { get; }

		/// <summary>The end with the smaller X.</summary>
		public Point Left { get { return Start.X <= End.X ? Start : End; } }
		/// <summary>The end with the larger X.</summary>
		public Point Right { get { return Start.X <= End.X ? End : Start; } }
		/// <summary>The end with the smaller Y.</summary>
		public Point Top { get { return Start.Y <= End.Y ? Start : End; } }
		/// <summary>The end with the larger Y.</summary>
		public Point Bottom { get { return Start.Y <= End.Y ? End : Start; } }
		public Point Middle { get { return Start + (End - Start) / 2; } }

		/// <summary>True when both ends have the same Y (within the equivalence tolerance).</summary>
		public bool IsHorizontal { get { return Math.Abs(Start.Y - End.Y) < HitTestUtility.GetEpsilon(HitTestKind.Equivalence); } }
		/// <summary>True when both ends have the same X (within the equivalence tolerance).</summary>
		public bool IsVertical { get { return Math.Abs(Start.X - End.X) < HitTestUtility.GetEpsilon(HitTestKind.Equivalence); } }

		public override bool Accept(IDiagramPartVisitor visitor) { return visitor.Visit(this); }

		public override Rect GetBounds() { return new Rect(Start, End); }

		public override Point? HitTest(Point pt, HitTestKind kind) { return HitTestUtility.HitTestLine(Start, End, pt, kind); }

		public override bool IntersectsWith(Rect rect, HitTestKind kind) { return HitTestUtility.LineIntersectsRect(rect, Start, End, kind); }

		protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
		{
			return new LinePart(Purpose, fnGetAbsolutePoint(Start), fnGetAbsolutePoint(End));
		}
	}

	/// <summary>
	/// A line through several points.
	/// </summary>
	public sealed class PathPart : DiagramPart
	{
		public PathPart(PartPurpose purpose, ReadOnlyCollection<Point> listPoints)
			: base(purpose)
		{
			Points = listPoints;
		}

		public ReadOnlyCollection<Point> Points { get; }

		public override bool Accept(IDiagramPartVisitor visitor) { return visitor.Visit(this); }

		public override Rect GetBounds()
		{
			Rect rect = Rect.Empty;
			foreach (Point pt in Points)
				rect.Union(pt);
			return rect;
		}

		public override Point? HitTest(Point pt, HitTestKind kind) { return HitTestUtility.HitTestPath(Points, pt, kind); }

		public override bool IntersectsWith(Rect rect, HitTestKind kind) { return HitTestUtility.PathIntersectsRect(rect, Points, kind); }

		protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
		{
			return new PathPart(Purpose, Points.Select(fnGetAbsolutePoint).ToList().AsReadOnly());
		}
	}

	/// <summary>
	/// A rectangle (a text background or a selection outline).
	/// </summary>
	public sealed class RectanglePart : DiagramPart
	{
		public RectanglePart(PartPurpose purpose, Rect rect)
			: base(purpose)
		{
			Rect = rect;
		}

		public Rect Rect { get; }

		public override bool Accept(IDiagramPartVisitor visitor) { return visitor.Visit(this); }

		public override Rect GetBounds() { return Rect; }

		public override Point? HitTest(Point pt, HitTestKind kind) { return HitTestUtility.HitTestRectangle(Rect, pt, kind); }

		protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
		{
			return new RectanglePart(Purpose, new Rect(fnGetAbsolutePoint(Rect.TopLeft), fnGetAbsolutePoint(Rect.BottomRight)));
		}
	}

	/// <summary>
	/// One measured line of text at a location.
	/// </summary>
	public sealed class TextPart : DiagramPart
	{
		public TextPart(PartPurpose purpose, Point ptLocation, ITextDimensions text, TextLineKind line)
			: base(purpose)
		{
			Location = ptLocation;
			Text = text;
			Line = line;
		}

		public Point Location { get; }
		public ITextDimensions Text { get; }
		public TextLineKind Line { get; }

		public override bool Accept(IDiagramPartVisitor visitor) { return visitor.Visit(this); }

		public override Rect GetBounds() { return new Rect(Location, new Size(Text.Width, Text.Height)); }

		public override Point? HitTest(Point pt, HitTestKind kind)
		{
			return HitTestUtility.PointIntersectsRect(GetBounds(), pt, kind) ? pt : null;
		}

		protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
		{
			return new TextPart(Purpose, fnGetAbsolutePoint(Location), Text, Line);
		}
	}

	/// <summary>
	/// Which way a half ellipse's chord runs.
	/// </summary>
	public enum HalfEllipseKind
	{
		/// <summary>The chord is vertical: from the top of the ellipse to its bottom.</summary>
		Vertical,
		/// <summary>The chord is horizontal: from the left of the ellipse to its right.</summary>
		Horizontal
	}

	/// <summary>
	/// Half of an ellipse, cut along its vertical or horizontal axis. Without a center, a vertical half
	/// starts at (0,0) and ends at (0, 2·radiusY); a horizontal half starts at (0,0) and ends at (2·radiusX, 0).
	/// Clockwise (from start to end) chooses the half drawn.
	/// </summary>
	public sealed class HalfEllipsePart : DiagramPart
	{
		public HalfEllipsePart(PartPurpose purpose, HalfEllipseKind kind, double fRadiusX, double fRadiusY, bool bIsClockwise)
			: this(purpose, kind, kind == HalfEllipseKind.Vertical ? new Point(0, fRadiusY) : new Point(fRadiusX, 0), fRadiusX, fRadiusY, bIsClockwise)
		{
		}

		public HalfEllipsePart(PartPurpose purpose, HalfEllipseKind kind, Point ptCenter, double fRadiusX, double fRadiusY, bool bIsClockwise)
			: base(purpose)
		{
			Kind = kind;
			Center = ptCenter;
			RadiusX = fRadiusX;
			RadiusY = fRadiusY;
			IsClockwise = bIsClockwise;
		}

		public HalfEllipseKind Kind { get; }
		public Point Center { get; }
		public double RadiusX { get; }
		public double RadiusY { get; }
		public bool IsClockwise { get; }

		public Point StartPoint
		{
			get { return Kind == HalfEllipseKind.Vertical ? new Point(Center.X, Center.Y - RadiusY) : new Point(Center.X - RadiusX, Center.Y); }
		}

		public Point EndPoint
		{
			get { return Kind == HalfEllipseKind.Vertical ? new Point(Center.X, Center.Y + RadiusY) : new Point(Center.X + RadiusX, Center.Y); }
		}

		/// <summary>
		/// The point of the arc halfway between its ends.
		/// </summary>
		public Point MidPoint
		{
			get
			{
				// Clockwise in screen coordinates (Y down): from top to bottom through the right side,
				// from left to right through the top.
				if (Kind == HalfEllipseKind.Vertical)
					return new Point(Center.X + (IsClockwise ? RadiusX : -RadiusX), Center.Y);
				return new Point(Center.X, Center.Y + (IsClockwise ? -RadiusY : RadiusY));
			}
		}

		public override bool Accept(IDiagramPartVisitor visitor) { return visitor.Visit(this); }

		public override Rect GetBounds()
		{
			Rect rect = new Rect(StartPoint, EndPoint);
			rect.Union(MidPoint);
			return rect;
		}

		public override Point? HitTest(Point pt, HitTestKind kind)
		{
			return HitTestUtility.HitTestEllipse(GetBounds(), StartPoint, EndPoint, MidPoint, Center, RadiusX, RadiusY, pt, kind);
		}

		public override bool IntersectsWith(Rect rect, HitTestKind kind)
		{
			return HitTestUtility.EllipseIntersectsRectEdge(rect, GetBounds(), Center, RadiusX, RadiusY, kind);
		}

		protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
		{
			return new HalfEllipsePart(Purpose, Kind, fnGetAbsolutePoint(Center), RadiusX, RadiusY, IsClockwise);
		}
	}

	/// <summary>
	/// A square handle drawn around a point (resize or attachment); its size is the base size argument.
	/// </summary>
	public abstract class HandlePart : DiagramPart
	{
		protected HandlePart(PartPurpose purpose, int nHandleId, Point pt, double fSize)
			: base(purpose)
		{
			HandleId = nHandleId;
			Point = pt;
			Size = fSize;
		}

		public int HandleId { get; }
		public Point Point { get; }
		public double Size { get; }

		public override Rect GetBounds()
		{
			return new Rect(Point.X - Size, Point.Y - Size, Size * 2, Size * 2);
		}

		public override Point? HitTest(Point pt, HitTestKind kind)
		{
			return HitTestUtility.PointIntersectsRect(GetBounds(), pt, kind) ? Point : null;
		}
	}

	/// <summary>
	/// The right edge of a wrapping column: dragging it resizes the column (through the resize point of the id).
	/// </summary>
	public sealed class WrappingColumnResizeLinePart : DiagramPart
	{
		public WrappingColumnResizeLinePart(int nResizeHandleId, Point ptStart, Point ptEnd)
			: base(PartPurpose.Selection)
		{
			ResizeHandleId = nResizeHandleId;
			Start = ptStart;
			End = ptEnd;
		}

		public int ResizeHandleId { get; }
		public Point Start { get; }
		public Point End { get; }

		public override bool Accept(IDiagramPartVisitor visitor) { return visitor.Visit(new LinePart(Purpose, Start, End)); }

		public override Rect GetBounds() { return new Rect(Start, End); }

		public override Point? HitTest(Point pt, HitTestKind kind) { return HitTestUtility.HitTestLine(Start, End, pt, kind); }

		public override bool IntersectsWith(Rect rect, HitTestKind kind) { return HitTestUtility.LineIntersectsRect(rect, Start, End, kind); }

		protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
		{
			return new WrappingColumnResizeLinePart(ResizeHandleId, fnGetAbsolutePoint(Start), fnGetAbsolutePoint(End));
		}
	}

	/// <summary>
	/// The left edge of a wrapping column: the handle the column is moved by.
	/// </summary>
	public sealed class WrappingColumnMovementHandleLinePart : DiagramPart
	{
		public WrappingColumnMovementHandleLinePart(Point ptStart, Point ptEnd)
			: base(PartPurpose.Selection)
		{
			Start = ptStart;
			End = ptEnd;
		}

		public Point Start { get; }
		public Point End { get; }

		public override bool Accept(IDiagramPartVisitor visitor) { return visitor.Visit(new LinePart(Purpose, Start, End)); }

		public override Rect GetBounds() { return new Rect(Start, End); }

		public override Point? HitTest(Point pt, HitTestKind kind) { return HitTestUtility.HitTestLine(Start, End, pt, kind); }

		public override bool IntersectsWith(Rect rect, HitTestKind kind) { return HitTestUtility.LineIntersectsRect(rect, Start, End, kind); }

		protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
		{
			return new WrappingColumnMovementHandleLinePart(fnGetAbsolutePoint(Start), fnGetAbsolutePoint(End));
		}
	}
}
