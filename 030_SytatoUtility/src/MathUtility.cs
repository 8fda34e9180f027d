using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;

namespace Sytato.Utility
{
	/// <summary>
	/// Geometry and numeric helpers. Angles taken in degrees are measured from the positive x axis towards the
	/// positive y axis.
	/// </summary>
	public static class MathUtility
	{
		/// <summary>
		/// Returns the value limited to the range from <paramref name="min"/> to <paramref name="max"/>.
		/// </summary>
		public static double Clamp(this double value, double min, double max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		public static int Clamp(int value, int min, int max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		public static long Clamp(long value, long min, long max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		public static double DegreesToRadians(this double fDegrees)
		{
			return fDegrees * Math.PI / 180.0;
		}

		public static double RadiansToDegrees(double fRadians)
		{
			return fRadians * 180.0 / Math.PI;
		}

		/// <summary>
		/// Returns the point at the angle (degrees) on a circle of the radius centred on the origin.
		/// </summary>
		public static void PointOnCircle(double fAngle, double fRadius, out double x, out double y)
		{
			PointOnEllipse(fAngle, fRadius * 2, fRadius * 2, out x, out y);
		}

		/// <summary>
		/// Returns the point at the angle (degrees) on an ellipse of the width and height centred on the origin.
		/// </summary>
		public static void PointOnEllipse(double fAngle, double fWidth, double fHeight, out double x, out double y)
		{
			double fRadians = DegreesToRadians(fAngle);
			x = fWidth / 2 * Math.Cos(fRadians);
			y = fHeight / 2 * Math.Sin(fRadians);
		}

		public static double CalculateEuclidianDistance(double x1, double y1, double x2, double y2)
		{
			double dx = x2 - x1, dy = y2 - y1;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		public static double CalculateEuclidianDistance(MathPoint pt1, MathPoint pt2)
		{
			return CalculateEuclidianDistance(pt1.X, pt1.Y, pt2.X, pt2.Y);
		}

		/// <summary>
		/// Returns the angle (radians, -π to π) of the vector from the first point to the second.
		/// </summary>
		public static double GetVectorAngle(double x1, double y1, double x2, double y2)
		{
			return Math.Atan2(y2 - y1, x2 - x1);
		}

		/// <summary>
		/// Returns the slope and constant of the line y = mx + c through two points (the slope is infinite for a
		/// vertical line).
		/// </summary>
		public static void GetLineEquation(double x1, double y1, double x2, double y2, out double fSlope, out double fConstant)
		{
			fSlope = (y2 - y1) / (x2 - x1);
			fConstant = y1 - fSlope * x1;
		}

		/// <summary>
		/// Returns the value the fraction <paramref name="t"/> of the way from <paramref name="fStart"/> to <paramref name="fEnd"/>.
		/// </summary>
		public static double GetLinearInterpolation(double fStart, double fEnd, double t)
		{
			return fStart + (fEnd - fStart) * t;
		}

		/// <summary>
		/// Returns the median (the mean of the two middle values for an even count).
		/// </summary>
		/// <exception cref="ArgumentException">There are no values.</exception>
		public static double GetMedian(IEnumerable<double> values)
		{
			double[] sorted = values.OrderBy(x => x).ToArray();
			if (sorted.Length == 0)
				throw new ArgumentException("There are no values.", "values");
			int nMiddle = sorted.Length / 2;
			return sorted.Length % 2 == 1 ? sorted[nMiddle] : (sorted[nMiddle - 1] + sorted[nMiddle]) / 2;
		}

		/// <summary>
		/// Returns the distance along the surface of a sphere of the radius between two points given as latitude and
		/// longitude in degrees (haversine formula).
		/// </summary>
		public static double GreatCircleDistance(double fRadius, double fLatitude1, double fLongitude1, double fLatitude2, double fLongitude2)
		{
			double fLat1 = DegreesToRadians(fLatitude1), fLat2 = DegreesToRadians(fLatitude2);
			double fHalfDLat = (fLat2 - fLat1) / 2, fHalfDLon = DegreesToRadians(fLongitude2 - fLongitude1) / 2;
			double a = Math.Sin(fHalfDLat) * Math.Sin(fHalfDLat) + Math.Cos(fLat1) * Math.Cos(fLat2) * Math.Sin(fHalfDLon) * Math.Sin(fHalfDLon);
			return fRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
		}

		/// <summary>
		/// Finds where the line through the first two points meets the line through the last two; false (and NaN) when
		/// they are parallel.
		/// </summary>
		public static bool LineIntersection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, out double x, out double y)
		{
			double fDenominator = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);
			if (fDenominator == 0)
			{
				x = y = double.NaN;
				return false;
			}
			double a = x1 * y2 - y1 * x2, b = x3 * y4 - y3 * x4;
			x = (a * (x3 - x4) - (x1 - x2) * b) / fDenominator;
			y = (a * (y3 - y4) - (y1 - y2) * b) / fDenominator;
			return true;
		}

		/// <summary>
		/// Finds the first point, going from (x1, y1) to (x2, y2), where the segment crosses the border of the rectangle.
		/// </summary>
		public static bool RectLineSegmentIntersection(double fRectX, double fRectY, double fRectWidth, double fRectHeight,
			double x1, double y1, double x2, double y2, out double x, out double y)
		{
			double fBest = double.MaxValue;
			x = y = double.NaN;
			double fRight = fRectX + fRectWidth, fBottom = fRectY + fRectHeight;
			double[,] edges =
			{
				{ fRectX, fRectY, fRight, fRectY },
				{ fRight, fRectY, fRight, fBottom },
				{ fRectX, fBottom, fRight, fBottom },
				{ fRectX, fRectY, fRectX, fBottom },
			};
			for (int i = 0; i < 4; i++)
			{
				double t, u;
				if (SegmentIntersection(x1, y1, x2, y2, edges[i, 0], edges[i, 1], edges[i, 2], edges[i, 3], out t, out u) && t < fBest)
				{
					fBest = t;
					x = x1 + t * (x2 - x1);
					y = y1 + t * (y2 - y1);
				}
			}
			return fBest != double.MaxValue;
		}

		/// <summary>
		/// Returns the points (First is x, Second is y) where the segment from (x1, y1) to (x2, y2) meets the ellipse with
		/// the radii centred on (fCenterX, fCenterY).
		/// </summary>
		public static IEnumerable<Pair<double, double>> EllipseLineSegmentInterception(double fRadiusX, double fRadiusY, double fCenterX, double fCenterY,
			double x1, double y1, double x2, double y2)
		{
			// scale to the unit circle and solve |p + t d|² = 1 for t in [0, 1]
			double px = (x1 - fCenterX) / fRadiusX, py = (y1 - fCenterY) / fRadiusY;
			double dx = (x2 - x1) / fRadiusX, dy = (y2 - y1) / fRadiusY;
			double a = dx * dx + dy * dy, b = 2 * (px * dx + py * dy), c = px * px + py * py - 1;
			var points = new List<Pair<double, double>>();
			double fDiscriminant = b * b - 4 * a * c;
			if (a == 0 || fDiscriminant < 0)
				return points;
			double fRoot = Math.Sqrt(fDiscriminant);
			foreach (double t in fRoot == 0 ? new[] { -b / (2 * a) } : new[] { (-b - fRoot) / (2 * a), (-b + fRoot) / (2 * a) })
			{
				if (t >= 0 && t <= 1)
					points.Add(new Pair<double, double>(x1 + t * (x2 - x1), y1 + t * (y2 - y1)));
			}
			return points;
		}

		private static bool SegmentIntersection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, out double t, out double u)
		{
			double fDenominator = (x2 - x1) * (y4 - y3) - (y2 - y1) * (x4 - x3);
			t = u = 0;
			if (fDenominator == 0)
				return false;
			t = ((x3 - x1) * (y4 - y3) - (y3 - y1) * (x4 - x3)) / fDenominator;
			u = ((x3 - x1) * (y2 - y1) - (y3 - y1) * (x2 - x1)) / fDenominator;
			return t >= 0 && t <= 1 && u >= 0 && u <= 1;
		}
	}
}
