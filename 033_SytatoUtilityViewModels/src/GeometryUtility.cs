using System.Linq;
using System.Windows;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	///   Provides a number of convenience methodsneeded by other classes.</summary>
	[ObjectiveCVisible]
	public static class GeometryUtility
	{
		#region Utility Methods

		/// <summary>
		///   Draws an arrow in Windows Form style.</summary>
		/// <param name="drawingContext">
		///   A drawing context used to construct the geometry.</param>
		/// <param name="vectDirection">
		///   The direction the arrow is pointing.</param>
		/// <param name="ptLocation">
		///   An offset to the start position of the line following the direction vector.
		///   Example: if direction vector is (1, 0) and ptStart = (1,3), then the arrow will
		///   start from (2, 3) or (1 + 1, 3).</param>
		/// <param name="data">
		///   Includes properties about width, height, fillColor, outlining, and connected status.</param>
		public static IGeometry CreateArrow(IDrawingContext drawingContext, Vector vectDirection, Point ptLocation,
			ArrowData data)
		{
			return drawingContext.BuildGeometry(geometry =>
			{
				// Normalizing first lets Height, Inset and Width act as multiples of Thickness
				// along a unit vector; a zero direction vector yields NaN components and so NaN
				// points.
				vectDirection.Normalize();

				// Vertical vector to vertex V(t) of the direction vector.
				Vector vectVertical = new Vector(-vectDirection.Y, vectDirection.X);

				// Calculate the start point for the two end lines, the last two points
				// of the arrow shape, using an inset.
				Point ptArrowStart = ptLocation + vectDirection * data.Height * data.Thickness;

				// This point serves two purposes: as the inset for the end lines and as the exact point
				// where the connection line ends.
				Point ptConnectStart = ptLocation + vectDirection * data.Inset * data.Thickness;

				// Calculate the end points, the first and last points of the arrow shape.
				double fHalfWidth = data.Width * data.Thickness / 2;
				Point ptLeft = ptLocation + vectVertical * fHalfWidth;
				Point ptRight = ptLocation - vectVertical * fHalfWidth;

				if (data.Filled)
				{
					// The connection line is a separate unfilled figure so that the line does not
					// take part in the arrow's fill.
					if (data.Connected)
					{
						// Draw connection line from end points.
						geometry.BeginFigure(ptLocation, true, false);
						geometry.LineTo(ptConnectStart, true, false);
					}

					// Now draw the arrow outline, starting at a border corner.
					geometry.BeginFigure(ptArrowStart, true, false);
					geometry.LineTo(ptLeft, false, true);
					geometry.LineTo(ptConnectStart, false, true);
					geometry.LineTo(ptRight, false, true);
					geometry.LineTo(ptArrowStart, false, true);
				}
				else
				{
					if (data.Connected)
					{
						// When not filled, the connection runs all the way to the tip instead of
						// stopping at the inset point.
						geometry.BeginFigure(ptLocation, false, false);
						geometry.LineTo(ptArrowStart, true, false);
					}

					// Now draw the arrow outline, starting at a middle point, drawing to each border corner.
					geometry.BeginFigure(ptLeft, false, false);
					geometry.LineTo(ptArrowStart, true, false);
					geometry.LineTo(ptRight, true, false);
				}
			});
		}

		/// <summary>
		///   Creates a bezier geometry model to be used for rendering.</summary>
		/// <param name="drawingContext">
		///   A drawing context used to construct the geometry.</param>
		/// <param name="figure">
		///   The figure to construct.</param>
		public static IGeometry CreateBezierGeometry(this IDrawingContext drawingContext, BezierFigureData figure)
		{
			return drawingContext.BuildGeometry(geometry =>
			{
				// Each segment supplies two control points and an end point; an empty Segments
				// list leaves only the start point.
				geometry.BeginFigure(new Point(figure.StartX, figure.StartY), figure.IsFilled, figure.IsClosed);
				foreach (var segment in figure.Segments)
				{
					geometry.BezierTo(new Point(segment.X1, segment.Y1), new Point(segment.X2, segment.Y2), new Point(segment.X3, segment.Y3),
						segment.IsStroked, segment.IsSmoothJoin);
				}
			});
		}

		/// <summary>
		///   Creates a rectangle geometry that is scalable.</summary>
		/// <param name="drawingContext">
		///   A drawing context used to construct the geometry.</param>
		/// <param name="fWidth">
		///   The width of the rectangle.</param>
		/// <param name="fHeight">
		///   The height of the rectangle.</param>
		/// <param name="bIsFilled">
		///   If true, then the geometry will be filled. Else false.</param>
		/// <param name="bIsStroked">
		///   If true, then the geometry will be outlined. Else false.</param>
		public static IGeometry CreateRectangleGeometry(IDrawingContext drawingContext, double fWidth, double fHeight, bool bIsFilled,
			bool bIsStroked)
		{
			return drawingContext.BuildGeometry(geometry =>
			{
				// The figure starts at the origin and is closed, so the fourth edge back to (0, 0)
				// comes from closing, not from a LineTo.
				geometry.BeginFigure(new Point(), bIsFilled, true);

				geometry.LineTo(new Point(fWidth, 0), bIsStroked, true);
				geometry.LineTo(new Point(fWidth, fHeight), bIsStroked, true);
				geometry.LineTo(new Point(0, fHeight), bIsStroked, true);
			});
		}

		/// <summary>
		///   Creates a rounded rectangle geometry that is scalable.</summary>
		/// <param name="drawingContext">
		///   A drawing context used to construct the geometry.</param>
		/// <param name="bounds">
		///   The bounds of the rectangle.</param>
		/// <param name="radiusX">
		///   The rounded radius for the left and right corners.</param>
		/// <param name="radiusY">
		///   The rounded radius for the top and bottom corners.</param>
		/// <param name="bIsFilled">
		///   If true, then the geometry will be filled. Else false.</param>
		/// <param name="bIsStroked">
		///   If true, then the geometry will be outlined. Else false.</param>
		public static IGeometry CreateRoundedRectangleGeometry(IDrawingContext drawingContext, Rect bounds, double radiusX, double radiusY,
			bool bIsFilled, bool bIsStroked)
		{
			return drawingContext.BuildGeometry(geometry =>
			{
				double fLeft = bounds.X;
				double fRight = bounds.X + bounds.Width;
				double fTop = bounds.Y;
				double fBottom = bounds.Y + bounds.Height;

				// Drawing starts just left of the top-right corner and goes clockwise; each corner
				// is a quarter arc of radiusX by radiusY. Radii larger than half the bounds make
				// the straight edges run backwards.
				geometry.BeginFigure(new Point(fRight - radiusX, fTop), bIsFilled, true);

				geometry.ArcTo(new Point(fRight, fTop + radiusY), radiusX, radiusY, false, true, bIsStroked, true);
				geometry.LineTo(new Point(fRight, fBottom - radiusY), bIsStroked, true);

				geometry.ArcTo(new Point(fRight - radiusX, fBottom), radiusX, radiusY, false, true, bIsStroked, true);
				geometry.LineTo(new Point(fLeft + radiusX, fBottom), bIsStroked, true);

				geometry.ArcTo(new Point(fLeft, fBottom - radiusY), radiusX, radiusY, false, true, bIsStroked, true);
				geometry.LineTo(new Point(fLeft, fTop + radiusY), bIsStroked, true);

				geometry.ArcTo(new Point(fLeft + radiusX, fTop), radiusX, radiusY, false, true, bIsStroked, true);
			});
		}

		/// <summary>
		///   Creates an ellipse geometry that is scalable.</summary>
		/// <param name="drawingContext">
		///   A drawing context used to construct the geometry.</param>
		/// <param name="fRadiusX">
		///   The x-axis radius of the ellipse.</param>
		/// <param name="fRadiusY">
		///   The y-axis radius of the ellipse.</param>
		/// <param name="bIsFilled">
		///   If true, then the ellipse will be filled. Else false.</param>
		/// <param name="bIsStroked">
		///   If true, then the ellipse will be outlined. Else false.</param>
		public static IGeometry CreateEllipseGeometry(this IDrawingContext drawingContext, double fRadiusX, double fRadiusY,
			bool bIsFilled, bool bIsStroked)
		{
			return drawingContext.BuildGeometry(geometry =>
			{
				// Two half arcs from the left edge to the right and back trace the whole ellipse
				// inside the box from (0, 0) to (2 * fRadiusX, 2 * fRadiusY).
				geometry.BeginFigure(new Point(0, fRadiusY), bIsFilled, true);
				geometry.ArcTo(new Point(fRadiusX * 2, fRadiusY), fRadiusX, fRadiusY, false, true, bIsStroked, true);
				geometry.ArcTo(new Point(0, fRadiusY), fRadiusX, fRadiusY, false, true, bIsStroked, true);
			});
		}

		/// <summary>
		///   Creates an arc geometry that is scalable.</summary>
		/// <param name="drawingContext">
		///   A drawing context used to construct the geometry.</param>
		/// <param name="ptStart">
		///   The starting point of the arc.</param>
		/// <param name="ptEnd">
		///   The ending point of the arc.</param>
		/// <param name="fRadiusX">
		///   The width of the arc.</param>
		/// <param name="fRadiusY">
		///   The height of the arc.</param>
		/// <param name="bIsClockwise">
		///   If true, then arc will be drawn in a clockwise motion; else it will
		///   be drawn in a counter-clockwise motion.</param>
		public static IGeometry CreateArcGeometry(IDrawingContext drawingContext, Point ptStart, Point ptEnd, double fRadiusX, double fRadiusY,
			bool bIsClockwise)
		{
			return drawingContext.BuildGeometry(geometry =>
			{
				geometry.BeginFigure(ptStart, false, false);
				// The arc is always the small one, so for two given end points only bIsClockwise
				// picks which side it bulges to.
				geometry.ArcTo(ptEnd, fRadiusX, fRadiusY, false, bIsClockwise, true /* bIsStroked */, false);
			});
		}

		/// <summary>
		///   Creates a line geometry that is scalable.</summary>
		/// <param name="drawingContext">
		///   A drawing context used to construct the geometry.</param>
		/// <param name="fDistanceX">
		///   The distance in pixels the line will cover in the x-axis.</param>
		/// <param name="fDistanceY">
		///   The distance in pixels the line will cover in the y-axis.</param>
		/// <param name="bIsStroked">
		///   If true, then the line will have an outline and can be drawn with a pen.</param>
		public static IGeometry CreateLineGeometry(IDrawingContext drawingContext, double fDistanceX, double fDistanceY,
			bool bIsStroked)
		{
			return drawingContext.BuildGeometry(geometry =>
			{
				geometry.BeginFigure(new Point(), false, false);
				geometry.LineTo(new Point(fDistanceX, fDistanceY), bIsStroked, true /* bSmoothJoin */);
			});
		}

		/// <summary>
		///   Creates a path geometry from a list of points, useful for creating a paths from a list
		///   of figures at Design time by parsing an AttributedText/XML string.</summary>
		/// <param name="listPoints">
		///   A list of points to parse. If the list contains only one point, then a figure is started,
		///   but it's IsFilled and IsClosed properties are not explicitly enabled unless using this
		///   point as a guide for containing geometries.</param>
		/// <param name="drawingContext">
		///   A drawing context used to construct the geometry.</param>
		/// <returns>
		///   A path geometry.</returns>
		public static IGeometry CreatePathGeometry(IDrawingContext drawingContext, System.Collections.Generic.IList<Point> listPoints)
		{
			return drawingContext.BuildGeometry(geometry =>
			{
				// With no points the geometry stays empty instead of throwing on the index below.
				if (listPoints.Count == 0)
					return;

				// A single point gives a figure with a start and no segments.
				geometry.BeginFigure(listPoints[0], false, false);

				if (listPoints.Count > 1)
					geometry.PolyLineTo(listPoints.Skip(1).ToList(), true, true);
			});
		}

		#endregion
	}
}
