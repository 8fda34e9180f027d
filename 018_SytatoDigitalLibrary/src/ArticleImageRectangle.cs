using System.Diagnostics;
using System.Windows;

namespace Sytato.DigitalLibrary
{
	[DebuggerDisplay("L: {Left}, T: {Top}, W: {Width}, H: {Height}")]
	public struct ArticleImageRectangle
	{
		/// <summary>
		/// Values are in the rectangle's relative units, where 10,000 spans the full page width or
		/// height.
		/// </summary>
		public ArticleImageRectangle(int left, int top, int width, int height)
		{
			m_left = left;
			m_top = top;
			m_width = width;
			m_height = height;
		}

		// Returns whether the provided 'followingRectangle' is adjacent to this rectangle.
		public bool IsAdjacentTo(ArticleImageRectangle followingRectangle)
		{
			return m_top == followingRectangle.m_top &&
				m_left < followingRectangle.m_left &&
				followingRectangle.m_left - m_left - m_width < kMaximumAdjacentDistance;
		}

		// Merge this rectangle with the provided one. This assumes that the two rectangles are adjacent.
		public ArticleImageRectangle MergeWith(ArticleImageRectangle followingRectangle)
		{
			// The merged width runs from this left edge to the following rectangle's right edge,
			// e.g. left 100, next left 700 width 300 gives width 900.
			int width = (followingRectangle.m_left - m_left) + followingRectangle.m_width;
			return new ArticleImageRectangle(m_left, m_top, width, m_height);
		}

		public Rect Scale(int width, int height)
		{
			return new Rect(
				ScaleValue(m_left, width),
				ScaleValue(m_top, height),
				ScaleValue(m_width, width),
				ScaleValue(m_height, height));
		}
		/// <summary>
		/// Example: value 2,500 relative to 800 pixels gives 200; the product is computed in int,
		/// so it can overflow for large inputs.
		/// </summary>
		private static int ScaleValue(int value, int relativeTo)
		{
			// The units that the values of the rectangle are in are defined it slightly odd units. The relative
			// way to interpret these units are to just divide by 10,000 to give a true relative distance.
			return (int)((value * relativeTo) / (double)kRelativeSpacing);
		}

		private readonly int m_left;
		private readonly int m_top;
		private readonly int m_width;
		private readonly int m_height;

		private const int kMaximumAdjacentDistance = 500;
		private const int kRelativeSpacing = 10000;
	}
}
