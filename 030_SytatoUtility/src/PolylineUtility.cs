using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for polylines given as sequences of <see cref="MathPoint"/>.
	/// </summary>
	public static class PolylineUtility
	{
		/// <summary>
		/// Returns the smallest rectangle that holds every point.
		/// </summary>
		/// <exception cref="ArgumentException">There are no points.</exception>
		public static MathRect ComputeBoundingBox(this IEnumerable<MathPoint> points)
		{
			double fLeft = double.MaxValue, fTop = double.MaxValue, fRight = double.MinValue, fBottom = double.MinValue;
			bool bAny = false;
			foreach (MathPoint pt in points)
			{
				fLeft = Math.Min(fLeft, pt.X);
				fTop = Math.Min(fTop, pt.Y);
				fRight = Math.Max(fRight, pt.X);
				fBottom = Math.Max(fBottom, pt.Y);
				bAny = true;
			}
			if (!bAny)
				throw new ArgumentException("There are no points.", "points");
			return new MathRect(fLeft, fTop, fRight - fLeft, fBottom - fTop);
		}
	}
}
