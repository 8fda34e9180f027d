using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Smooth curves through points.
	/// </summary>
	public static class SplineUtility
	{
		/// <summary>
		/// Approximates the cardinal spline through the points with straight segments: the first point, then
		/// <paramref name="nSegmentsPerSpan"/> points on each span between neighbouring points, ending on the
		/// last point. A tension of 0.5 gives a Catmull-Rom spline; 0 gives the straight polyline. Fewer than
		/// three points are returned as they are.
		/// </summary>
		public static List<MathPoint> CreateSplineCurveApproximation(this IList<MathPoint> points, double fTension, int nSegmentsPerSpan)
		{
			if (points == null)
				throw new ArgumentNullException(nameof(points));
			if (nSegmentsPerSpan < 1)
				throw new ArgumentOutOfRangeException(nameof(nSegmentsPerSpan));

			var result = new List<MathPoint>();
			if (points.Count < 3)
			{
				result.AddRange(points);
				return result;
			}

			result.Add(points[0]);
			for (int i = 0; i < points.Count - 1; i++)
			{
				MathPoint p0 = points[Math.Max(i - 1, 0)];
				MathPoint p1 = points[i];
				MathPoint p2 = points[i + 1];
				MathPoint p3 = points[Math.Min(i + 2, points.Count - 1)];

				double m1x = fTension * (p2.X - p0.X), m1y = fTension * (p2.Y - p0.Y);
				double m2x = fTension * (p3.X - p1.X), m2y = fTension * (p3.Y - p1.Y);

				for (int s = 1; s <= nSegmentsPerSpan; s++)
				{
					double t = (double) s / nSegmentsPerSpan, t2 = t * t, t3 = t2 * t;
					double h1 = 2 * t3 - 3 * t2 + 1, h2 = -2 * t3 + 3 * t2, h3 = t3 - 2 * t2 + t, h4 = t3 - t2;
					result.Add(new MathPoint(
						h1 * p1.X + h2 * p2.X + h3 * m1x + h4 * m2x,
						h1 * p1.Y + h2 * p2.Y + h3 * m1y + h4 * m2y));
				}
			}
			return result;
		}
	}
}
