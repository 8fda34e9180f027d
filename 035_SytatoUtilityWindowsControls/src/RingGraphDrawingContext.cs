using Sytato.Utility.ViewModels;
using System;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// A wrapper around <see cref="System.Windows.Media.DrawingContext"/> that can be used to draw ring graph
	/// segments.
	/// </summary>
	internal sealed class RingGraphDrawingContext : WpfDrawingContext<RingGraphControl>, IRingGraphDrawingContext
	{
		/// <summary>
		/// Instantiates an instance of <see cref="RingGraphDrawingContext"/>.
		/// </summary>
		public RingGraphDrawingContext(RingGraphControl control, DrawingContext context)
			: base(control, context)
		{
		}

		/// <summary>
		/// Fills the segment with the control's brush for its color index. When bStroked is true,
		/// it also outlines the segment with a frozen white pen one unit wide. The segment's View
		/// must be a WpfGeometry.
		/// </summary>
		public void DrawSegment(RingGraphSegment segment, bool bStroked)
		{
			WpfGeometry geometry = segment.View as WpfGeometry;
			if (geometry == null)
			{
				throw new ArgumentException("segment must be a RingGraphSegmentView.", "segment");
			}
			Brush fillBrush = Element.GetBrushByIndex(segment.Data.Color);
			Pen strokePen = bStroked ? new Pen(System.Windows.Media.Brushes.White, 1).Frozen() : null;
			DrawingContext.DrawGeometry(fillBrush, strokePen, geometry.Geometry);
		}
	}
}
