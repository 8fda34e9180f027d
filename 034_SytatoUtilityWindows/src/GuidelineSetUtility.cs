using System.Windows;
using System.Windows.Media;

using JetBrains.Annotations;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Utility for generating GuidelineSets from basic geometric data.
    /// </summary>
    public static class GuidelineSetUtility
    {
        /// <summary>
        /// Converts a WPF rectangle into a guideline set by generating guidelines for all of
        /// the edges of the rectangle.
        /// </summary>
        /// <param name="rect">WPF rectangle to convert to a guideline set. Dimensions
        /// of this rectangle must be non-negative and NaN is not valid.</param>
        /// <returns>WPF guideline set for use in a drawing context where it will be set on
        /// any geometry drawn via that drawing context.</returns>
        [NotNull]
        public static GuidelineSet ToGuidelineSet(this Rect rect)
        {
			// An axis with zero or negative extent gets no guidelines, because snapping a single
			// degenerate edge would not help.
			var set = new GuidelineSet(rect.Width > 0 ? new[] { rect.Left, rect.Right } : null,
									   rect.Height > 0 ? new[] { rect.Top, rect.Bottom } : null);
			// The set is frozen so it can be shared and reused across threads and drawing
			// contexts.
			return set.Frozen();
        }

        /// <summary>
        /// Converts a WPF rectangle into a guideline set by generating guidelines for all of
        /// the edges of the rectangle that are inset from the stroking pen's thickness.
        /// </summary>
        /// <param name="rect">WPF rectangle to convert to a guideline set. Dimensions
        /// of this rectangle must be non-negative and NaN is not valid.</param>
        /// <param name="pen">WPF pen that may be used for rendering the rectangle.</param>
        /// <returns>WPF guideline set for use in a drawing context where it will be set on
        /// any geometry drawn via that drawing context.</returns>
        [NotNull]
        public static GuidelineSet ToGuidelineSetWithPen(this Rect rect, [NotNull] Pen pen)
        {
            // Guidelines go on both sides of each edge, half a pen width apart, so both boundaries
            // of the stroke snap to pixels. For example, thickness 2 at Left 10 gives 9 and 11.
            double offset = pen.Thickness / 2.0;
			// A zero-width axis still gets the pair around its single edge, because the pen stroke
			// itself has width.
			var set = new GuidelineSet(rect.Width > 0 ? new[] { rect.Left - offset, rect.Left + offset, rect.Right - offset, rect.Right + offset } : new[] { rect.Left - offset, rect.Left + offset },
									   rect.Height > 0 ? new[] { rect.Top - offset, rect.Top + offset, rect.Bottom - offset, rect.Bottom + offset } : new[] { rect.Top - offset, rect.Top + offset });
			return set.Frozen();
        }

        /// <summary>
        /// Converts a WPF size into a guideline set by generating guidelines for all of
        /// the edges of such a size at origin and with the size's dimension.
        /// </summary>
        /// <param name="size">WPF size to convert to a guideline set. Dimensions
        /// of this rectangle must be non-negative and NaN is not valid.</param>
        /// <returns>WPF guideline set for use in a drawing context where it will be set on
        /// any geometry drawn via that drawing context.</returns>
        [NotNull]
        public static GuidelineSet ToGuidelineSet(this Size size)
        {
			var set = new GuidelineSet(size.Width > 0 ? new[] { 0, size.Width } : null,
									   size.Height > 0 ? new[] { 0, size.Height } : null);
			return set.Frozen();
        }

        /// <summary>
        /// Converts a WPF size into a guideline set by generating guidelines for all of
        /// the edges of such a size at origin and with the size's dimension that are inset
        /// from the stroking pen's thickness.
        /// </summary>
        /// <param name="size">WPF size to convert to a guideline set. Dimensions
        /// of this rectangle must be non-negative and NaN is not valid.</param>
        /// <param name="pen">WPF pen that may be used for rendering the size.</param>
        /// <returns>WPF guideline set for use in a drawing context where it will be set on
        /// any geometry drawn via that drawing context.</returns>
        [NotNull]
        public static GuidelineSet ToGuidelineSetWithPen(this Size size, [NotNull] Pen pen)
        {
            double offset = pen.Thickness / 2.0;
			// The same as the Rect overload with the origin at 0, so the first edge straddles
			// zero: thickness 1 gives -0.5 and 0.5.
			var set = new GuidelineSet(size.Width > 0 ? new[] { -offset, offset, size.Width - offset, size.Width + offset } : new[] { -offset, offset },
									   size.Height > 0 ? new[] { -offset, offset, size.Height - offset, size.Height + offset } : new[] { -offset, offset });
			return set.Frozen();
        }
    }
}
