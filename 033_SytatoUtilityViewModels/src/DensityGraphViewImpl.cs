/*
 * Computes the layout size, hover tooltip and drawing of a density bar graph for any
 * IDensityGraphView, with every bar a fixed 4 units wide. Render stores the bars' left edge in
 * view.DensityGraphLeftEdge, and HandleMouseMove reads that value to hit-test bars, so tooltips
 * follow the layout of the most recent render. In Vertical mode a label is placed to the left of
 * the bars. Otherwise the bars start at x = 0.
 */
using Sytato.Utility.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	///   Provides shared implementation code for DensityGraphViews.</summary>
	[ObjectiveCVisible]
	public static class DensityGraphViewImpl
	{
		/// <summary>
		///   Measures the view.</summary>
		/// <param name="view">
		///   The view.</param>
		/// <param name="renderingType">
		///   Type of the rendering.</param>
		/// <returns>
		///   The measured size.</returns>
		public static Size MeasureView(IDensityGraphView view, DensityGraphRenderingType renderingType)
		{
			// With no model, the size stays 0 x 0.
			double x = 0.0;
			double y = 0.0;

			if (view.Model != null)
			{
				// The same label measurement is used by Render, so the measured width matches the
				// drawn left edge.
				ITextDimensions dimensions = view.GetLabelDimensions(s_thicknessTextMargin);

				if (renderingType == DensityGraphRenderingType.Vertical)
					x += dimensions.Width + s_thicknessTextMargin.Left + s_thicknessTextMargin.Right + view.Model.Densities.Count * c_fBarWidth;
				else
					x += view.Model.Densities.Count * c_fBarWidth;

				// The height only covers the label and its margins. Example: a label 12 high gives
				// 12 + 3 + 1 = 16.
				y += dimensions.Height + s_thicknessTextMargin.Top + s_thicknessTextMargin.Bottom;
			}

			// Rounding up avoids clipping a fractional pixel. Example: Vertical, label width 30.2,
			// 10 bars gives 30.2 + 4 + 4 + 40 = 78.2, which becomes 79.
			return new Size(Math.Ceiling(x), Math.Ceiling(y));
		}

		/// <summary>
		///   Handles the mouse move.</summary>
		/// <param name="view">
		///   The view.</param>
		/// <param name="pt">
		///   The point.</param>
		public static void HandleMouseMove(IDensityGraphView view, Point pt)
		{
			if (view.Model != null)
			{
				// The tooltip offset is updated on every move, even when the pointer is outside
				// the bars.
				view.SetTooltipOffset(new Point(pt.X + 16, pt.Y + 16));

				// The right bound is inclusive, so X can equal the far edge exactly.
				if (pt.Y >= 0 && pt.Y <= view.RenderSize.Height &&
					view.Model.Densities.Count > 0 &&
					pt.X >= view.DensityGraphLeftEdge && pt.X <= view.DensityGraphLeftEdge + c_fBarWidth * view.Model.Densities.Count)
				{
					// Example: left edge 20 and X = 33 give floor(13 / 4) = 3, the fourth bar.
					int nTooltipIndex = (int) Math.Floor((pt.X - view.DensityGraphLeftEdge) / c_fBarWidth);

					// Only X exactly on the right edge yields Count. This clamps it to the last
					// bar.
					if (nTooltipIndex == view.Model.Densities.Count)
						nTooltipIndex -= 1;

					view.SetTooltipContent(view.Model.Densities[nTooltipIndex].Title);
				}
				else
					view.SetTooltipContent(view.Model.Title);

				// A repaint is needed so Render can move the hover highlight.
				view.InvalidateVisual();
			}
		}

		/// <summary>
		///   Renders the view.</summary>
		/// <param name="view">
		///   The view.</param>
		/// <param name="drawingContext">
		///   The drawing context.</param>
		/// <param name="renderingType">
		///   Type of the rendering.</param>
		public static void Render(IDensityGraphView view, IDensityGraphDrawingContext drawingContext, DensityGraphRenderingType renderingType)
		{
			// An empty list is skipped, because Max below would throw on no elements.
			if (view.Model != null && view.Model.Densities.Count > 0)
			{
				drawingContext.DrawRectangle(s_brushBackground, null, new Rect(view.RenderSize));

				if (renderingType == DensityGraphRenderingType.Vertical)
				{
					ITextDimensions dimensions = view.GetLabelDimensions(s_thicknessTextMargin);
					drawingContext.DrawText(dimensions, new Point(s_thicknessTextMargin.Left, s_thicknessTextMargin.Top), TextAlignment.Left);

					// Rounding up keeps the bars on whole pixels and matches MeasureView's rounded
					// width.
					view.DensityGraphLeftEdge = Math.Ceiling(dimensions.Width + s_thicknessTextMargin.Left + s_thicknessTextMargin.Right);
				}
				else
					view.DensityGraphLeftEdge = 0;

				using (DrawingContextUtility.ScopedPushGuidelineSet(drawingContext, view.CreateGuidelines(c_fBarWidth)))
				{
					double fLeft = view.DensityGraphLeftEdge;
					// A maximum of zero or less is handled below by giving every bar zero height.
					double fMaxDensity = view.Model.Densities.Max(d => d.Density);
					Point ptMouse = view.GetMousePosition();

					// Once set, no later bar is tested, so at most one highlight is drawn.
					bool bFoundCenter = false;
					foreach (DensityData dens in view.Model.Densities)
					{
						// Check for mouse over first, draw highlight first.
						if (view.IsMouseOver && !bFoundCenter)
						{
							// The 1-unit inset at top and bottom keeps the highlight clear of the
							// border lines.
							Rect rect = new Rect(fLeft, 1, c_fBarWidth, view.RenderSize.Height - 2);
							if (rect.Contains(ptMouse))
							{
								drawingContext.DrawRectangle(s_brushHighlight, null, rect);
								bFoundCenter = true;
							}
						}

						// Calculate rendering.
						var fDensityFraction = fMaxDensity > 0 ? dens.Density / fMaxDensity : 0;
						// Example: height 50, density 5 of max 10 gives ceil(48 × 0.5) = 24.
						double fVisibleHeight = Math.Ceiling((view.RenderSize.Height - 2) * fDensityFraction);
						// The bar is anchored at height − 1 (49 here) and grows upward, leaving
						// the bottom pixel row for the border.
						Rect rectDensityRect = new Rect(fLeft, view.RenderSize.Height - fVisibleHeight - 1, c_fBarWidth, fVisibleHeight);

						if (dens.Color != null)
							drawingContext.DrawRectangle(dens.Color.Value.ToSolidBrush(), null, rectDensityRect);
						else
							drawingContext.DrawRectangle(dens.ColorIndex, rectDensityRect);

						// Move over to next bar.
						fLeft += c_fBarWidth;
					}
				}

				// With a 1-unit pen, lines centered 0.5 from each edge fill exactly the top and
				// bottom pixel rows.
				using (DrawingContextUtility.ScopedPushGuidelineSet(drawingContext, view.CreateBorderGuidelines(c_fHalfPenThickness)))
				{
					// Draw border.
					drawingContext.DrawLine(s_penBorder, new Point(0, c_fHalfPenThickness),
						new Point(view.RenderSize.Width, c_fHalfPenThickness));

					drawingContext.DrawLine(s_penBorder, new Point(0, view.RenderSize.Height - c_fHalfPenThickness),
						new Point(view.RenderSize.Width, view.RenderSize.Height - c_fHalfPenThickness));
				}
			}
		}

		#region Private Static Data Members

		private static readonly Pen s_penBorder = new Pen(Color32.FromArgb(0x40, 0x98, 0x98, 0x9B).ToSolidBrush(), c_fPenThickness);
		private static readonly Brush s_brushBackground = Color32.FromArgb(0x0A, 0x98, 0x98, 0x9B).ToSolidBrush();
		private static readonly Brush s_brushHighlight = Color32.FromArgb(0xFF, 0xFF, 0xFF, 0x00).ToSolidBrush();
		/// <summary>
		/// The horizontal margins equal one bar width, so the label sits a bar's width from both
		/// the edge and the bars.
		/// </summary>
		private static readonly Thickness s_thicknessTextMargin = new Thickness(c_fBarWidth, 3, c_fBarWidth, 1);

		#endregion

		#region Private Data Members

		/// <summary>
		///   The pen thickness.</summary>
		private const double c_fPenThickness = 1;

		/// <summary>
		///   Half the pen thickness.</summary>
		private const double c_fHalfPenThickness = 0.5;

		/// <summary>
		///   The width of each bar for rendering.</summary>
		private const double c_fBarWidth = 4;

		#endregion
	}
}
