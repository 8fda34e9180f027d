/*
 * Copies X, Y, Width and Height between WPF Rect and MathRect, and finds a Rect's center.
 */
using System.Windows;

namespace Sytato.Utility.Windows
{
	public static class RectUtility
	{
		public static Rect ToRect(this MathRect rect)
		{
			return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static MathRect ToMathRect(this Rect rect)
		{
			return new MathRect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// This is also known as the centroid.
		/// </summary>
		public static Point GetCenter(this Rect rect)
		{
			// For Rect(10, 20, 100, 50) this gives (60, 45).
			return new Point(rect.X + rect.Width / 2,
				rect.Y + rect.Height / 2);
		}
	}
}
