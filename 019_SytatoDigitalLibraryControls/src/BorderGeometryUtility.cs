/*
 * Builds WPF border geometries around a rectangle, drawing only the sides whose LineOptions flags
 * are set. GetGeometry chooses a builder by BorderStyle: hand-drawn lines for Informal, sampled
 * wave polylines for the three Wavy styles, and straight or rounded-corner paths for every other
 * style except Hidden. The wavy builder samples each side as if it were horizontal and transposes
 * the coordinates for vertical sides. It then chains adjacent selected sides into one open figure.
 * The only shared state is a process-wide value read once when the class is initialised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using Sytato.Utility.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Controls
{
	// *****************
	// Border Geometries
	// *****************
	public static class BorderGeometryUtility
	{
		#region Fields
		/// <summary>
		/// Read once when the type is initialised, so it differs between processes but stays fixed
		/// within one. The top and bottom informal lines both receive it.
		/// </summary>
		private static readonly int s_nInformalSeed = Environment.TickCount;
		/// <summary>
		/// Peak offset, in units, of the smooth and tight waves; the loose wave computes its own
		/// offsets.
		/// </summary>
		private const int c_nWavyAmplitude = 2;
		/// <summary>
		/// Four corners times four points each: where the straight edge ends, two Bezier control
		/// points, and where the arc ends.
		/// </summary>
		private const int c_nRoundedBorderPointCount = 16;
		/// <summary>
		/// Cubic Bezier handle length, as a fraction of the radius, that approximates a quarter
		/// circle.
		/// </summary>
		private const double c_arcAsBezier = 0.5522847498307935;
		#endregion

		#region Methods (Public)
		/// <summary>
		/// Only the standard builder uses fCornerRadius, and only the informal builder uses
		/// fBorderThickness.
		/// </summary>
		public static Geometry GetGeometry(BorderStyle style, LineOptions options, Rect rectBounds, double fCornerRadius, double fBorderThickness)
		{
			Geometry geometry = null;

			if(style == BorderStyle.Informal)
			{
				geometry = GetInformalBorderGeometry(fBorderThickness, options, rectBounds);
			}
			else if(style == BorderStyle.WavyLoose || style == BorderStyle.WavySmooth || style == BorderStyle.WavyTight)
			{
				geometry = GetWavyBorderGeometry(rectBounds,options,style);
			}
			else if(style != BorderStyle.Hidden)
			{
				geometry = GetStandardBorderGeometry(rectBounds,fCornerRadius,options);
			}

			return geometry.Frozen();
		}

		public static Geometry GetStandardBorderGeometry(Rect rect, double cornerRadius, LineOptions options)
		{
			// Calculate the geometry
			var geometry = new StreamGeometry();
			// Every branch below writes into this one context, which is closed only at the end of
			// the method.
			var graphicsPath = geometry.Open();

			// Calculate the graphics path for the border
			if(cornerRadius > 0)
			{
				// Constrain the radius to half the smallest dimension
				cornerRadius = Math.Min(Math.Min(rect.Width * 0.5,rect.Height * 0.5),cornerRadius);

				// Calculate the multiplier for calculating bezier handles for arcs with the specified radius
				double radiusBezierFactor = (1 - c_arcAsBezier) * cornerRadius;

				// Calculate point lists for figuring corners
				var pts = new Point[c_nRoundedBorderPointCount];
				// Points run clockwise in groups of four per corner: 0–3 top-left, 4–7 top-right,
				// 8–11 bottom-right, 12–15 bottom-left. Each group holds the edge end, two control
				// points and the arc end. A 30×20 rectangle asking for radius 15 is clamped to 10,
				// so radiusBezierFactor is about 4.48. For the top-left corner, pts[1] then sits
				// at Y+4.48 and pts[2] at X+4.48, each 5.52 (0.5523 × 10) from its arc endpoint.
				pts[0].X = rect.X;
				pts[1].X = rect.X;
				pts[2].X = rect.X + radiusBezierFactor;
				pts[3].X = rect.X + cornerRadius;
				pts[4].X = rect.Right - cornerRadius;
				pts[5].X = rect.Right - radiusBezierFactor;
				pts[6].X = rect.Right;
				pts[7].X = rect.Right;
				pts[8].X = rect.Right;
				pts[9].X = rect.Right;
				pts[10].X = rect.Right - radiusBezierFactor;
				pts[11].X = rect.Right - cornerRadius;
				pts[12].X = rect.X + cornerRadius;
				pts[13].X = rect.X + radiusBezierFactor;
				pts[14].X = rect.X;
				pts[15].X = rect.X;

				pts[0].Y = rect.Y + cornerRadius;
				pts[1].Y = rect.Y + radiusBezierFactor;
				pts[2].Y = rect.Y;
				pts[3].Y = rect.Y;
				pts[4].Y = rect.Y;
				pts[5].Y = rect.Y;
				pts[6].Y = rect.Y + radiusBezierFactor;
				pts[7].Y = rect.Y + cornerRadius;
				pts[8].Y = rect.Bottom - cornerRadius;
				pts[9].Y = rect.Bottom - radiusBezierFactor;
				pts[10].Y = rect.Bottom;
				pts[11].Y = rect.Bottom;
				pts[12].Y = rect.Bottom;
				pts[13].Y = rect.Bottom;
				pts[14].Y = rect.Bottom - radiusBezierFactor;
				pts[15].Y = rect.Bottom - cornerRadius;

				// Figure geometry of bounding box with specified corners
				switch (options)
				{
				// Single sides and opposite pairs share no corner, so they are drawn as straight,
				// separate open figures even when a radius is set.
				case LineOptions.Left:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.BottomLeft,true,false);
					break;
				}

				case LineOptions.Right:
				{
					graphicsPath.BeginFigure(rect.TopRight,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				case LineOptions.Left | LineOptions.Right:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.BottomLeft,true,false);
					graphicsPath.BeginFigure(rect.TopRight,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				case LineOptions.Top:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.TopRight,true,false);
					break;
				}

				case LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.BottomLeft,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				case LineOptions.Top | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.TopRight,true,false);
					graphicsPath.BeginFigure(rect.BottomLeft,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				// With three sides, only the two corners between selected sides are rounded. The
				// ends of the run go straight to the rectangle's own corners, so the corners next
				// to the missing side stay square.
				case LineOptions.Left | LineOptions.Top | LineOptions.Right:
				{
					graphicsPath.BeginFigure(rect.BottomLeft,false,false);
					graphicsPath.LineTo(pts[0],true,false);
					graphicsPath.BezierTo(pts[1],pts[2],pts[3],true,true);
					graphicsPath.LineTo(pts[4],true,false);
					graphicsPath.BezierTo(pts[5],pts[6],pts[7],true,true);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				// With two adjacent sides, only their shared corner is rounded; both ends run to
				// the rectangle's corners.
				case LineOptions.Top | LineOptions.Right:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(pts[4],true,false);
					graphicsPath.BezierTo(pts[5],pts[6],pts[7],true,true);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				case LineOptions.Left | LineOptions.Top | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.BottomRight,false,false);
					graphicsPath.LineTo(pts[12],true,false);
					graphicsPath.BezierTo(pts[13],pts[14],pts[15],true,true);
					graphicsPath.LineTo(pts[0],true,false);
					graphicsPath.BezierTo(pts[1],pts[2],pts[3],true,true);
					graphicsPath.LineTo(rect.TopRight,true,false);
					break;
				}

				// Runs up the left edge from the bottom-left corner, rounds the top-left corner
				// and ends at the top-right corner.
				case LineOptions.Left | LineOptions.Top:
				{
					if((options & LineOptions.Bottom) != LineOptions.Bottom)
					{
						graphicsPath.BeginFigure(rect.BottomLeft,false,false);							
					}
					graphicsPath.LineTo(pts[0],true,false);
					graphicsPath.BezierTo(pts[1],pts[2],pts[3],true,true);
					graphicsPath.LineTo(rect.TopRight,true,false);
					break;
				}

				case LineOptions.Left | LineOptions.Right | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopRight,false,false);
					graphicsPath.LineTo(pts[8],true,false);
					graphicsPath.BezierTo(pts[9],pts[10],pts[11],true,true);
					graphicsPath.LineTo(pts[12],true,false);
					graphicsPath.BezierTo(pts[13],pts[14],pts[15],true,true);
					graphicsPath.LineTo(rect.TopLeft,true,false);
					break;
				}

				case LineOptions.Left | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.BottomRight,false,false);
					graphicsPath.LineTo(pts[12],true,false);
					graphicsPath.BezierTo(pts[13],pts[14],pts[15],true,true);
					graphicsPath.LineTo(rect.TopLeft,true,false);
					break;
				}

				case LineOptions.Top | LineOptions.Right | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(pts[4],true,false);
					graphicsPath.BezierTo(pts[5],pts[6],pts[7],true,true);
					graphicsPath.LineTo(pts[8],true,false);
					graphicsPath.BezierTo(pts[9],pts[10],pts[11],true,true);
					graphicsPath.LineTo(rect.BottomLeft,true,false);
					break;
				}

				case LineOptions.Right | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopRight,false,false);
					graphicsPath.LineTo(pts[8],true,false);
					graphicsPath.BezierTo(pts[9],pts[10],pts[11],true,true);
					graphicsPath.LineTo(rect.BottomLeft,true,false);
					break;
				}

				// All four sides form one closed, filled figure. The final stretch from pts[15]
				// back to pts[0] along the left edge comes from isClosed rather than a LineTo.
				case LineOptions.Top | LineOptions.Left | LineOptions.Right | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(pts[0],true,true);
					graphicsPath.BezierTo(pts[1],pts[2],pts[3],true,false);
					graphicsPath.LineTo(pts[4],true,false);
					graphicsPath.BezierTo(pts[5],pts[6],pts[7],true,false);
					graphicsPath.LineTo(pts[8],true,false);
					graphicsPath.BezierTo(pts[9],pts[10],pts[11],true,false);
					graphicsPath.LineTo(pts[12],true,false);
					graphicsPath.BezierTo(pts[13],pts[14],pts[15],true,false);
					break;
				}

				// Reached when no listed combination matches, such as no sides at all, and leaves
				// the geometry without figures.
				default:
				{
					break;
				}
				}
			}
			else
			{
				// Figure geometry of bounding box with specified corners
				switch (options)
				{
				// Without a radius, sides that meet are drawn in one unfilled figure so the corner
				// is a joined vertex. This switch has no default, so an unmatched value adds
				// nothing.
				case LineOptions.Left:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.BottomLeft,true,false);
					break;
				}

				case LineOptions.Right:
				{
					graphicsPath.BeginFigure(rect.TopRight,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				case LineOptions.Left | LineOptions.Right:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.BottomLeft,true,false);
					graphicsPath.BeginFigure(rect.TopRight,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				case LineOptions.Top:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.TopRight,true,false);
					break;
				}

				case LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.BottomLeft,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				case LineOptions.Top | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.TopRight,true,false);
					graphicsPath.BeginFigure(rect.BottomLeft,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,false);
					break;
				}

				case LineOptions.Left | LineOptions.Top | LineOptions.Right:
				{
					graphicsPath.BeginFigure(rect.BottomRight,false,false);
					graphicsPath.LineTo(rect.TopRight,true,true);
					graphicsPath.LineTo(rect.TopLeft,true,true);
					graphicsPath.LineTo(rect.BottomLeft,true,true);
					break;
				}

				case LineOptions.Left | LineOptions.Top:
				{
					graphicsPath.BeginFigure(rect.TopRight,false,false);
					graphicsPath.LineTo(rect.TopLeft,true,true);
					graphicsPath.LineTo(rect.BottomLeft,true,true);
					break;
				}

				case LineOptions.Left | LineOptions.Top | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopRight,false,false);
					graphicsPath.LineTo(rect.TopLeft,true,true);
					graphicsPath.LineTo(rect.BottomLeft,true,true);
					graphicsPath.LineTo(rect.BottomRight,true,true);
					break;
				}

				case LineOptions.Left | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.BottomLeft,true,true);
					graphicsPath.LineTo(rect.BottomRight,true,true);
					break;
				}

				case LineOptions.Left | LineOptions.Right | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,false);
					graphicsPath.LineTo(rect.BottomLeft,true,true);
					graphicsPath.LineTo(rect.BottomRight,true,true);
					graphicsPath.LineTo(rect.TopRight,true,true);
					break;
				}

				case LineOptions.Right | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.BottomLeft,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,true);
					graphicsPath.LineTo(rect.TopRight,true,true);
					break;
				}

				case LineOptions.Top | LineOptions.Right | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.BottomLeft,false,false);
					graphicsPath.LineTo(rect.BottomRight,true,true);
					graphicsPath.LineTo(rect.TopRight,true,true);
					graphicsPath.LineTo(rect.TopLeft,true,true);
					break;
				}

				case LineOptions.Top | LineOptions.Right:
				{
					graphicsPath.BeginFigure(rect.BottomRight,false,false);
					graphicsPath.LineTo(rect.TopRight,true,true);
					graphicsPath.LineTo(rect.TopLeft,true,true);
					break;
				}

				// A closed but unfilled figure; the edge back to the top-left corner is implied by
				// isClosed.
				case LineOptions.Top | LineOptions.Left | LineOptions.Right | LineOptions.Bottom:
				{
					graphicsPath.BeginFigure(rect.TopLeft,false,true);
					graphicsPath.LineTo(rect.TopRight,true,true);
					graphicsPath.LineTo(rect.BottomRight,true,true);
					graphicsPath.LineTo(rect.BottomLeft,true,true);
					break;
				}
				}
			}

			// Close geometry
			graphicsPath.Close();

			// The figures land in the geometry only once the context has been closed above.
			return geometry;
		}

		/// <summary>
		/// Adds one hand-drawn line per selected side as a separate geometry, so the sides are
		/// never joined into one figure. The left and right lines run top to bottom; the top and
		/// bottom lines run left to right.
		/// </summary>
		public static Geometry GetInformalBorderGeometry(double fBorderThickness, LineOptions options, Rect rectBounds)
		{
			var ptBottomLeft = new Point(rectBounds.X,rectBounds.Y + rectBounds.Height);
			var ptTopLeft = new Point(rectBounds.X,rectBounds.Y);
			var ptTopRight = new Point(rectBounds.X + rectBounds.Width,rectBounds.Y);
			var ptBottomRight = new Point(rectBounds.X + rectBounds.Width,rectBounds.Y + rectBounds.Height);

			var glBounds = new PathGeometry();

			// left border
			if((options & LineOptions.Left) == LineOptions.Left)
			{
				// The left and right calls pass constant values in the third argument, where the
				// top and bottom calls pass s_nInformalSeed.
				glBounds.AddGeometry(HandDrawnShapeUtility.GetLineGeometry(ptTopLeft,ptBottomLeft,64,Math.PI,fBorderThickness));
			}

			// right border
			if((options & LineOptions.Right) == LineOptions.Right)
			{
				glBounds.AddGeometry(HandDrawnShapeUtility.GetLineGeometry(ptTopRight,ptBottomRight,76,Math.PI,fBorderThickness));
			}

			// top border
			if((options & LineOptions.Top) == LineOptions.Top)
			{
				glBounds.AddGeometry(HandDrawnShapeUtility.GetLineGeometry(ptTopLeft,ptTopRight,s_nInformalSeed,Math.PI,fBorderThickness));
			}

			// bottom border
			if((options & LineOptions.Bottom) == LineOptions.Bottom)
			{
				glBounds.AddGeometry(HandDrawnShapeUtility.GetLineGeometry(ptBottomLeft,ptBottomRight,s_nInformalSeed,Math.PI,fBorderThickness));
			}

			return glBounds;
		}

		/// <summary>
		/// Samples each selected side once per unit of length. Sides that are selected in a row, in
		/// the loop order Left, Top, Right, Bottom, share one open figure, and an unselected side
		/// ends the figure in progress. Because Bottom comes last and Left first, selecting only
		/// those two gives two separate figures.
		/// </summary>
		public static Geometry GetWavyBorderGeometry(Rect rect, LineOptions options, BorderStyle style)
		{
			// Determine the wave function that is to be used
			Action<Point,PointCollection,int> fnWaveCurveCalc = null;
			// A style other than the three Wavy values leaves the function unset; GetGeometry
			// routes only Wavy styles here.
			switch(style)
			{
			case BorderStyle.WavySmooth:	fnWaveCurveCalc = CalculateWaveSmooth;	break;
			case BorderStyle.WavyTight:		fnWaveCurveCalc = CalculateWaveTight;	break;
			case BorderStyle.WavyLoose:		fnWaveCurveCalc = CalculateWaveLoose;	break;
			}

			// Determine border's position, width, and height.
			var ptBottomLeft = new Point(rect.X,rect.Y + rect.Height);	// bottom-left
			var ptTopLeft = new Point(rect.X,rect.Y);					// top-left
			var ptTopRight = new Point(rect.X + rect.Width,rect.Y);		// top-right
			// Truncated to whole units because these values double as point counts: a side 100.7
			// wide gives 100 samples at x = X … X+99.
			int nHeight = (int)rect.Height;
			int nWidth = (int)rect.Width;

			var geometry = new PathGeometry();
			PathFigure pathFigure = null;

			// Reversing the Left and Bottom samples makes the walk run clockwise: up the left
			// side, right along the top, down the right side, then leftward along the bottom. That
			// way each side starts near where the previous one ended.
			foreach(var boundarySetting in new[] {
				new { LineOption = LineOptions.Left,	Origin = ptTopLeft,		IsReversed = true	},
				new { LineOption = LineOptions.Top,		Origin = ptTopLeft,		IsReversed = false	},
				new { LineOption = LineOptions.Right,	Origin = ptTopRight,	IsReversed = false	},
				new { LineOption = LineOptions.Bottom,	Origin = ptBottomLeft,	IsReversed = true	},
			})
			{
				bool bHasLine = (options & boundarySetting.LineOption) == boundarySetting.LineOption;
				bool bVertical = boundarySetting.LineOption == LineOptions.Left || boundarySetting.LineOption == LineOptions.Right;
				if(bHasLine)
				{
					// Calculate the array of points defining a wavy line in this orientation
					var points = CalculateWaveCurve(fnWaveCurveCalc,boundarySetting.Origin,bVertical ? nHeight : nWidth,bVertical);
					if(boundarySetting.IsReversed)
					{
						points = new PointCollection(points.Reverse());
					}

					// If this is the first point in this figure, set the start point of the geometry figure accordingly
					if(pathFigure == null)
					{
						// The first selected side of a figure sets its StartPoint. Each later
						// PolyLineSegment draws a straight connector from the previous segment's
						// last point to its own first point, which bridges the corner.
						SetFigureOrigin(ref pathFigure,points);
					}

					// Convert the points along this curve directly into a geometry figure
					AddPointCollection(pathFigure,points);
				}
				else if(pathFigure != null) // Otherwise we have no line in this orientation (thus breaking the geometry greater-figure's continuity).
				{
					// If a figure is already in progress, then add it to our overall geometry
					geometry.Figures.Add(pathFigure);
					// Clearing the variable makes the next selected side start a fresh figure.
					pathFigure = null;
				}
			}

			// If a figure is already in progress, then add it to our overall geometry
			if(pathFigure != null)
			{
				// Stores the figure still open after the last side, such as one ending with
				// Bottom.
				geometry.Figures.Add(pathFigure);
			}

			return geometry;
		}
		#endregion

		#region Methods (Private)
		/// <summary>
		/// The wave functions only advance along X and offset Y. A vertical side is therefore made
		/// by swapping the origin's coordinates, sampling, and swapping each point back. For the
		/// Right side of a W-wide rectangle at (0,0), sampling starts at (0, W), sample i is (i,
		/// W+offset), and it is returned as (W+offset, i).
		/// </summary>
		private static PointCollection CalculateWaveCurve(Action<Point,PointCollection,int> fnCalc, Point pt, int nPointCount, bool bVertical)
		{
			if(bVertical)
			{
				double temp = pt.X;
				pt.X = pt.Y;
				pt.Y = temp;
			}

			var points = new PointCollection(nPointCount);
			fnCalc(pt,points,nPointCount);

			// Transpose X and Y coordinates for each point if this is a vertical border
			if(bVertical)
			{
				var verticalPoints = new PointCollection(nPointCount);
				for(int i=0;i<nPointCount;++i)
				{
					Point ptTransposed = points[i];
					double temp = ptTransposed.X;
					ptTransposed.X = ptTransposed.Y;
					ptTransposed.Y = temp;
					verticalPoints.Add(ptTransposed);
				}

				points = verticalPoints;
			}

			return points;
		}

		/// <summary>
		/// Computes y = pt.Y − 2·sin(40°·x), a sine with a period of 9 units. Its phase follows the
		/// absolute coordinate x rather than the sample index i.
		/// </summary>
		private static void CalculateWaveSmooth(Point pt, ICollection<Point> points, int nPointCount)
		{
			for(int i=0;i<nPointCount;++i)
			{
				double x = i + pt.X;
				double y = pt.Y + -c_nWavyAmplitude * Math.Sin(Math.PI / 180 * (40 * x));
				points.Add(new Point(x,y));
			}
		}

		/// <summary>
		/// Offsets repeat every 4 units of the integer part of x: remainder 0 gives 0, 1 gives −2,
		/// 2 gives 0, and 3 gives +2, which makes a zigzag.
		/// </summary>
		private static void CalculateWaveTight(Point pt, ICollection<Point> points, int nPointCount)
		{
			for(int i=0;i<nPointCount;++i)
			{
				double x = i + pt.X;
				double y = pt.Y;

				int nX = ((int)x) % 4;
				if(nX == 1) y -= c_nWavyAmplitude;
				else if(nX == 3) y += c_nWavyAmplitude;

				points.Add(new Point(x,y));
			}
		}

		/// <summary>
		/// A triangle wave with period 8: remainders 0 to 7 give offsets 0, −1, −2, −1, 0, +1, +2,
		/// +1, so the peak offset is 2 in each direction.
		/// </summary>
		private static void CalculateWaveLoose(Point pt, ICollection<Point> points, int nPointCount)
		{
			for(int i=0;i<nPointCount;++i)
			{
				double x = i + pt.X;
				double y = pt.Y;

				int nX = ((int)x) % 8;
				if(nX <= 2) y -= nX;
				else if(nX > 6) y += 8 - nX;
				else y += nX - 4;

				points.Add(new Point(x,y));
			}
		}

		/// <summary>
		/// Creates the figure on first use as open and unfilled, then sets its start to the first
		/// point. A null or empty collection leaves pathFigure as it was, even if that is null.
		/// </summary>
		private static void SetFigureOrigin(ref PathFigure pathFigure, IList<Point> collPoints)
		{
			if(collPoints != null && collPoints.Count > 0)
			{
				if(pathFigure == null)
				{
					pathFigure = new PathFigure { IsClosed = false, IsFilled = false };
				}

				pathFigure.StartPoint = collPoints[0];
			}
		}

		/// <summary>
		/// Appends all the points as one stroked polyline, and does nothing when the figure is null
		/// or there are no points.
		/// </summary>
		private static void AddPointCollection(PathFigure pathFigure, ICollection<Point> collPoints)
		{
			if(pathFigure != null && collPoints != null && collPoints.Count > 0)
			{
				pathFigure.Segments.Add(new PolyLineSegment(collPoints,true));
			}
		}
		#endregion
	}
}
