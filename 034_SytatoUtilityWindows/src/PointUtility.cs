/*
 * Converts between WPF Point and MathPoint by copying X and Y either way.
 */
using System.Windows;

namespace Sytato.Utility.Windows
{
	public static class PointUtility
	{
		public static Point ToPoint(this MathPoint pt)
		{
			return new Point(pt.X, pt.Y);
		}

		public static MathPoint ToMathPoint(this Point pt)
		{
			return new MathPoint(pt.X, pt.Y);
		}
	}
}
