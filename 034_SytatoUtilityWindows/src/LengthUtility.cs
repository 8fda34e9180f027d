/*
 * Converts lengths between pixels, points, twips, inches and millimeters, taking 96 pixels and 72
 * points per inch, so a pixel is 0.75 point or 15 twips and a point is 20 twips.
 */
using System.Windows;

namespace Sytato.Utility.Windows
{
	public static class LengthUtility
	{
		private const double c_fPixelsPerInch = 96;
		private const double c_fMillimetersPerInch = 25.4;
		private const double c_fPointsPerInch = 72;

		public static double PointsToTwips(double points)
		{
			return points * 20;
		}

		public static double TwipsToPoints(double twips)
		{
			return twips / 20;
		}

		public static double PixelsToTwips(double pixels)
		{
			return pixels * 15;
		}

		public static double TwipsToPixels(double fTwips)
		{
			return fTwips / 15;
		}

		/// <summary>
		/// These two are extension methods on double, unlike the rest, so 16.0.PixelsToPoints()
		/// gives 12.
		/// </summary>
		public static double PixelsToPoints(this double f)
		{
			return f * 0.75;
		}

		public static double PointsToPixels(this double f)
		{
			return f / 0.75;
		}

		public static double PixelsToInches(double f)
		{
			return f / c_fPixelsPerInch;
		}

		public static double PixelsToMillimeters(double f)
		{
			// Multiplying by 25.4 before dividing by 96 gives the same result as going through
			// inches: 96 pixels become 25.4 mm.
			return PixelsToInches(InchesToMillimeters(f));
		}

		public static double InchesToPixels(double f)
		{
			return f * c_fPixelsPerInch;
		}

		public static double MillimetersToInches(double f)
		{
			return f / c_fMillimetersPerInch;
		}

		public static double InchesToMillimeters(double f)
		{
			return f * c_fMillimetersPerInch;
		}

		public static double MillimetersToPixels(double f)
		{
			return InchesToPixels(MillimetersToInches(f));
		}

		public static double InchesToPoints(double inches)
		{
			return c_fPointsPerInch * inches;
		}
	}
}
