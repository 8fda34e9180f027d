/*
 * Lays out, draws and handles mouse input for a ring chart through the IRingGraphView interface.
 * BuildSegments wraps each model data point in a segment. ArrangeView then turns values into
 * angular sweeps, asks the view for one geometry per segment and places labels. A final pass
 * pushes overlapping labels apart and hides labels that end up too far from their slice.
 * DrawSegments paints the centre title, segments and labels from what ArrangeView stored, so
 * arrangement has to run first. Mouse-up toggles selection and starts pop animations that
 * UpdateAnimation advances each tick, while mouse-move drives hover tooltips that load
 * asynchronously and are cached per segment index.
 */
using Sytato.Utility;
// using Sytato.Utility.Collections; using Sytato.Utility.Drawing; (nothing of them is used here, and no part defines them)
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.ViewModels
{
	[ObjectiveCVisible]
	public static class RingGraphViewImpl
	{
		/// <summary>
		/// Length of the marker stub between the leader line and the label text. It is also added
		/// to the outer radius to place the label pivot, and used to nudge label rects
		/// horizontally.
		/// </summary>
		private const double c_fLabelMarkerLength = 5.0;
		/// <summary>
		/// Label rects are inflated by 5 on each side horizontally and 1 vertically (width +10,
		/// height +2), so labels that only touch still collide.
		/// </summary>
		private const int c_nLabelCollisionPadding = 5;
		private const int c_nLabelCollisionPaddingVertical = 1;
		/// <summary>
		/// A label stays visible after collision handling while its direction from the centre is
		/// within 40 degrees of its slice angle. The 320 test in OffsetLabelCollisions is the same
		/// 40 degrees across the 0/360 wrap.
		/// </summary>
		private const double c_fMaxAngle = 40.0;
		/// <summary>
		/// Used as the text's vertical offset in DrawLabel. In ArrangeLabel it is also a signed
		/// factor: a rect clamped at the top or bottom edge slides sideways by 1.5 times the clamp
		/// distance.
		/// </summary>
		private const double c_fLabelMarginWeight = 1.5;
		/// <summary>
		/// Environment.TickCount counts milliseconds, so dividing by this gives seconds for segment
		/// animation.
		/// </summary>
		const int c_nTicksPerSecond = 1000;

		/// <summary>
		/// One pen for all leader lines, created once and shared by every view.
		/// </summary>
		private static readonly Pen s_penLabelLine = new Pen(
			ColorUtility.ToSolidBrush(Color32.FromArgb(255, 211, 211, 211)), 1.0);

		/// <summary>
		/// Pending tooltip load, shared by all views. It is cancelled before a new hover load
		/// starts or when the tooltip is cleared, and CreateTooltipWork sets it back to null when
		/// it finishes.
		/// </summary>
		private static AsyncWorkToken s_work;

		/// <summary>
		/// As an iterator, this reads model.DataPoints only while the result is enumerated,
		/// yielding one segment per point in order. A null model gives an empty sequence. Geometry
		/// and label data are filled in later by ArrangeView.
		/// </summary>
		public static IEnumerable<RingGraphSegment> BuildSegments(RingGraphModel model)
		{
			if (model != null)
			{
				foreach (var dataPoint in model.DataPoints)
				{
					var segment = new RingGraphSegment();
					segment.Data = dataPoint;
					yield return segment;
				}
			}
		}

		public static void ArrangeView(IRingGraphView view, Size controlSize)
		{
			// Segment count drives the work, but the values array is sized from Model.DataPoints,
			// so Model must be set whenever there are segments.
			if (view.Segments != null &&
				view.Segments.Count > 0)
			{
				//**** Arrange Segments ****//

				double fOuterRadius = view.OuterRadius - Math.Max(view.Margin.Top, view.Margin.Bottom);
				// The inner radius uses the unreduced OuterRadius, while the outer edge shrinks by
				// the larger vertical margin. Example: OuterRadius 100, margins 10 and 20, scale
				// 0.6 gives outer 80 and inner 60.
				double fInnerRadius = view.OuterRadius * view.InnerRadiusScale;

				double fTotalValue = 0;
				int count = 0;
				double[] values = new double[view.Model.DataPoints.Count];
				foreach (var p in view.Model.DataPoints)
				{
					fTotalValue += p.Value;
					values[count++] = p.Value;
				}

				double fMedian = MathUtility.GetMedian(values);

				// The first slice starts at the median's share of the total, in degrees. Example:
				// with a total of 60 and a median of 20, the first slice starts at 120.
				double fCurrentRotation = fMedian / fTotalValue * 360;

				// The centre comes from ActualWidth and ActualHeight, not from controlSize.
				Point ptCenterPoint = new Point(
					view.ActualWidth / 2,
					view.ActualHeight / 2);

				//*** Generate Geometry For each Segment ***//
				double fCurrentAngle;
				double fCurrentPercentage;
				double fCurrentPopOut;
				IGeometry segmentGeometry;
				foreach (var v in view.Segments)
				{
					// Each slice sweeps its share of 360. With values 10, 20 and 30 the sweeps are
					// 60, 120 and 180, and the starts 120, 180 and 300. The rotation is never
					// wrapped, so ArrangeLabel takes it modulo 360.
					fCurrentAngle = (v.Data.Value * 360.0) / fTotalValue;
					fCurrentPercentage = v.Data.Value / fTotalValue;
					fCurrentPopOut = v.PopOutScale;

					// Each arrange requests a fresh geometry per segment from the view and stores
					// it on the segment once it is filled.
					segmentGeometry = view.CreateSegment();

					GenerateGeometry(
						segmentGeometry,
						fCurrentPercentage,
						fCurrentRotation,
						fCurrentPopOut,
						fInnerRadius,
						fOuterRadius,
						ptCenterPoint,
						view.SelectionOffset);

					v.View = segmentGeometry;

					// An explicit ShowLabel wins; when it is null, a label is arranged only for a
					// non-empty Title.
					if (v.Data.ShowLabel != null ? (bool)v.Data.ShowLabel : 
						(!String.IsNullOrEmpty(v.Data.Title)))
					{
						ArrangeLabel(
							view,
							v,
							fCurrentPercentage,
							fCurrentRotation,
							fCurrentPopOut,
							fCurrentAngle,
							fOuterRadius,
							ptCenterPoint);

					}

					// Advanced after ArrangeLabel, so the label sees this slice's start angle
					// rather than the next one's.
					fCurrentRotation = fCurrentRotation + fCurrentAngle;
				}

				// Runs only after every label is placed, because the pass compares each label with
				// its neighbours by index.
				OffsetLabelCollisions(view);
			}
		}

		public static void DrawSegments(IRingGraphView view, IRingGraphDrawingContext drawingContext)
		{
			if (view.Segments != null &&
				view.Segments.Count > 0)
			{
				Point ptCenterPoint = new Point(view.ActualWidth / 2, view.ActualHeight / 2);

				// The title and optional subtitle are centred vertically on the hole as one block:
				// for heights 20 and 14 the title is drawn 17 above the centre and the subtitle 3
				// below. The subtitle width is limited to the hole's diameter.
				ITextDimensions titleDimensions = view.GetTitleDimensions();
				double text_height = titleDimensions.Height;
				ITextDimensions subtitleDimensions = null;
				if (view.Model.Subtitle != null)
				{
					subtitleDimensions = view.GetSubtitleDimensions(view.Model.Subtitle, (view.OuterRadius * view.InnerRadiusScale) * 2);
					text_height += subtitleDimensions.Height;
				}
				Point drawTitlePoint = ptCenterPoint;
				drawTitlePoint.Y -= text_height / 2;

				drawingContext.DrawText(titleDimensions, drawTitlePoint, System.Windows.TextAlignment.Center);

				if (subtitleDimensions != null)
				{
					drawTitlePoint.Y += titleDimensions.Height;
					drawingContext.DrawText(subtitleDimensions, drawTitlePoint, System.Windows.TextAlignment.Center);
				}

				// A lone segment is drawn without a border.
				bool drawBorder = !(view.Segments.Count == 1);

				foreach (var v in view.Segments)
				{
					drawingContext.DrawSegment(v, drawBorder);

					DrawLabel(view, drawingContext, v);
				}
			}
		}

		/// <summary>
		/// Hit order is the hole first, then segments by index (their shape, or a visible label),
		/// and the first hit wins. Animations run only when there is more than one segment;
		/// otherwise only the selection state changes.
		/// </summary>
		public static void HandleMouseUp(IRingGraphView view, Point ptCursor)
		{
			if (view.Model == null)
				return;

			bool moveAnimations = (view.Segments.Count > 1);
			Point ptSelf = new Point(view.ActualWidth / 2, view.ActualHeight / 2);
			double fCenterCircleLength = view.OuterRadius * view.InnerRadiusScale;

			// Handle mouse clicks on Child Circle

			if ((Math.Pow(ptCursor.X - ptSelf.X, 2) + Math.Pow(ptCursor.Y - ptSelf.Y, 2)) < (fCenterCircleLength * fCenterCircleLength))
			{
				// The cursor is inside the hole when its squared distance from the centre is below
				// the squared inner radius. For inner radius 60, an offset of (30, 40) gives 2500
				// < 3600, which is inside.
				view.IsCenterSelected = !view.IsCenterSelected;
				if (view.SelectedIndex != null)
				{
					if (moveAnimations)
					{
						view.Segments[(int)view.SelectedIndex].AnimationState = RingGraphAnimationState.PopIn;
						view.StartAnimating(Environment.TickCount);
					}
					view.SelectedIndex = null;
				}
			}
			else
			{
				RingGraphSegment pS;
				bool fPoppingIn;
				for (int i = 0; i < view.Segments.Count; i++)
				{
					pS = view.Segments[i];

					// Handle selection of the clicked segment
					if (pS.View.Contains(ptCursor) ||
						( pS.LabelBounds.Contains(ptCursor) && pS.LabelPlacement != RingGraphLabelPlacement.None) )
					{
						view.IsCenterSelected = false;

						// Clicking the segment that is already selected deselects it instead of
						// selecting it again.
						fPoppingIn = (view.SelectedIndex != null) && (view.SelectedIndex == i);

						if (moveAnimations)
						{
							if (view.SelectedIndex != null)
							{
								// The previous selection always pops in; a different newly clicked
								// segment is then set to pop out below.
								view.Segments[(int)view.SelectedIndex].AnimationState = RingGraphAnimationState.PopIn;
							}
						}

						if (!fPoppingIn)
						{
							if (moveAnimations)
							{
								pS.AnimationState = RingGraphAnimationState.PopOut;
							}
							view.SelectedIndex = i;
						}
						else
						{
							view.SelectedIndex = null;
						}

						if (moveAnimations)
						{
							view.StartAnimating(Environment.TickCount);
						}

						// Returning on the first hit keeps a click from selecting two overlapping
						// segments or labels.
						return;
					}
				}
			}
		}

		public static void UpdateAnimation(IRingGraphView view, ref int? nLastTickCount)
		{
			int currentTick = Environment.TickCount;
			// A null last tick (the first call) gives zero elapsed time. Example: last 1000, now
			// 1250 gives t = 0.25 seconds.
			int elapsed = currentTick - (nLastTickCount ?? currentTick);
			nLastTickCount = currentTick;

			double t; // New time measurement
			t = elapsed / (double)c_nTicksPerSecond;

			bool fCloseAnimation = false;
			foreach (var v in view.Segments)
			{
				if (v.AnimationState != RingGraphAnimationState.Normal)
				{
					// The non-short-circuit | makes every animating segment advance even after one
					// has reported true. Animation stops once no segment returns true.
					fCloseAnimation = fCloseAnimation | v.UpdateAnimation(t);
				}
			}

			if (!fCloseAnimation)
			{
				view.StopAnimating();
			}
			else
			{
				view.InvalidateVisual();
			}
		}

		/// <summary>
		/// Tests run in order: segment shapes (only those with Data.Data set), then visible labels,
		/// then the hole. When nothing is hit, or there is no model, the tooltip is cleared.
		/// </summary>
		public static void HandleMouseMove(IRingGraphView view, Point ptCursor)
		{
			if (view.Model != null)
			{
				Point ptSelf = new Point(view.ActualWidth / 2, view.ActualHeight / 2);
				double fCenterCircleLength = view.OuterRadius * view.InnerRadiusScale;

				// Handle mouse click detection
				for (int nSegment = 0; nSegment < view.Segments.Count; nSegment++)
				{
					RingGraphSegment segment = view.Segments[nSegment];

					if (segment.View.Contains(ptCursor) && segment.Data.Data != null)
					{
						Point ptMousePosition = view.GetMousePosition();
						// The tooltip offset follows the mouse on every move inside a segment, but
						// content is fetched again only when the hovered index changes.
						view.SetTooltipOffset(new Vector(ptMousePosition.X + 16, ptMousePosition.Y + 16));

						// Test to see if the tooltip is already up and return
						// if so.
						// This helps prevent flicker due to updates of the
						// mouse hover.
						if (!view.MouseHoverSegment.HasValue || view.MouseHoverSegment.Value != nSegment)
						{
							// Abandons the load for the previously hovered segment before this
							// one's starts.
							AsyncWorkTokenUtility.Cancel(ref s_work);

							view.MouseHoverSegment = nSegment;

							if (view.Model.HasTooltip)
							{
								object tooltipContent;

								// The cache is keyed by segment index. A hit shows immediately; a
								// miss shows a loading message, and the async callback fills the
								// cache and shows the result.
								if (view.TooltipCache.TryGetValue(nSegment, out tooltipContent))
								{
									view.SetTooltipContent(tooltipContent);
								}
								else
								{
									view.ShowTooltipLoadingMessage();

									DispatcherAsyncWorker.Start(
										view.Model.AsyncWorkGroup,
										CreateTooltipWork(
											nSegment,
											view.Model,
											(x) =>
											{
												view.TooltipCache.Add(nSegment, x);

												view.SetTooltipContent(x);
											}),
										ref s_work);
								}
							}
						}

						view.IsMouseOverLabel = false;

						return;
					}
				}

				foreach (var v in view.Segments)
				{
					if (v.LabelBounds.Contains(ptCursor) && v.LabelPlacement != RingGraphLabelPlacement.None)
					{
						view.IsMouseOverLabel = true;

						return;
					}
				}

				if ((Math.Pow(ptCursor.X - ptSelf.X, 2) + Math.Pow(ptCursor.Y - ptSelf.Y, 2)) < (fCenterCircleLength * fCenterCircleLength))
				{
					RingGraphViewImpl.ClearTooltip(view);
					// Hovering the hole clears the tooltip and sets the same flag as hovering a
					// label.
					view.IsMouseOverLabel = true;

					return;
				}
			}

			ClearTooltip(view);

			view.IsMouseOverLabel = false;
		}

		public static void ClearTooltip(IRingGraphView view)
		{
			// Forgetting the hovered index makes the next hover, even over the same segment, go
			// through the cache lookup again.
			AsyncWorkTokenUtility.Cancel(ref s_work);
			view.MouseHoverSegment = null;
			view.ClearTooltip();
		}

		/// <summary>
		/// Iterator run by DispatcherAsyncWorker: nothing executes until the worker enumerates it.
		/// The first step starts the model's tooltip creation and yields it. After resuming, it
		/// calls Verify on the work item and clears s_work, so later Cancel calls find nothing
		/// pending.
		/// </summary>
		private static IEnumerable<AsyncAction> CreateTooltipWork(
			int nIndex,
			RingGraphModel model,
			Action<object> fnShowTooltip)
		{
			AsyncAction a;

			AsyncWorkItem workItem;

			a = AsyncActions.Execute(model.CreateTooltip(nIndex, fnShowTooltip), out workItem);

			yield return a;

			workItem.Verify();

			s_work = null;
		}

		private static void DrawLabel(IRingGraphView view, IRingGraphDrawingContext drawingContext, RingGraphSegment segment)
		{
			// Labels hidden by arrangement or collision handling are skipped entirely.
			if (segment.LabelPlacement == RingGraphLabelPlacement.None)
			{
				return;
			}

			Point ptCenterPoint = new Point(view.ActualWidth / 2, view.ActualHeight / 2);

			double fLabelAngle = segment.LabelAngle;

			// Create Drawing Point for the text within the frame
			//
			Point drawingPoint = new Point(
				segment.LabelBounds.X,
				segment.LabelBounds.Y + c_fLabelMarginWeight);

			Point drawingLinePoint = drawingPoint;
			Vector drawingLineVector = new Vector();

			// Tweak placement of line endpoints and selection of text alignment
			if ((fLabelAngle >= 90) && (fLabelAngle < 270))
			{
				segment.LabelPlacement = RingGraphLabelPlacement.Left;

				// Tweak Frame position
				drawingLinePoint = new System.Windows.Point(
					segment.LabelBounds.Right,
					segment.LabelBounds.Y + (segment.LabelBounds.Height / 2));
				drawingLineVector = new System.Windows.Vector(
					c_fLabelMarkerLength,
					0);
			}
			else
			{
				segment.LabelPlacement = RingGraphLabelPlacement.Right;

				drawingLinePoint = new System.Windows.Point(
					segment.LabelBounds.Left,
					segment.LabelBounds.Y + (segment.LabelBounds.Height / 2));
				drawingLineVector = new System.Windows.Vector(
					-c_fLabelMarkerLength,
					0);
			}

			drawingContext.DrawLine(s_penLabelLine, segment.LabelPivot, Point.Add(drawingLinePoint, drawingLineVector));

			ITextDimensions labelDimensions = view.GetLabelDimensions(segment);

			double outerCircleHorizontalPoint_X, outerCircleHorizontalPoint_Y;
			MathUtility.PointOnCircle(segment.LabelAngle, view.OuterRadius, out outerCircleHorizontalPoint_X, out outerCircleHorizontalPoint_Y);
			double maxLabelWidth;
			// The room for text is the horizontal gap between the centre's X and the ring edge at
			// the label angle, less LabelOffset. Example: centre X 200, ring X -100, offset 20
			// gives room 80, so a 120-wide label wraps at 80 and is left-aligned; narrower text is
			// centred in its bounds.
			if (labelDimensions.Width > Math.Abs(ptCenterPoint.X - Math.Abs(outerCircleHorizontalPoint_X) - view.LabelOffset))
			{
				maxLabelWidth = Math.Abs(ptCenterPoint.X - Math.Abs(outerCircleHorizontalPoint_X) - view.LabelOffset);
			}
			else
			{
				maxLabelWidth = 0;
			}

			if(maxLabelWidth != 0)
			{
				labelDimensions.MaxTextWidth = maxLabelWidth;

				drawingContext.DrawText(labelDimensions, drawingPoint, System.Windows.TextAlignment.Left);
			}
			else
			{
				//draw centered. 
				drawingContext.DrawText(labelDimensions, Point.Add(drawingPoint, new Vector(segment.LabelBounds.Width / 2, 0)), System.Windows.TextAlignment.Center);
			}

			// The subtitle sits one label height lower. It is left-aligned when either text needed
			// wrapping, and centred otherwise.
			if(segment.Data.Subtitle != null)
			{
				ITextDimensions subtitleDimensions = view.GetSubtitleDimensions(segment.Data.Subtitle);
				double maxSubtitleWidth;
				if (subtitleDimensions.Width > Math.Abs(ptCenterPoint.X - Math.Abs(outerCircleHorizontalPoint_X) - view.LabelOffset))
				{
					maxSubtitleWidth = Math.Abs(ptCenterPoint.X - Math.Abs(outerCircleHorizontalPoint_X) - view.LabelOffset);
				}
				else
				{
					maxSubtitleWidth = 0;
				}

				if (maxSubtitleWidth != 0 || maxLabelWidth != 0)
				{
					subtitleDimensions.MaxTextWidth = maxSubtitleWidth;

					drawingContext.DrawText(subtitleDimensions, Point.Add(drawingPoint, new Vector(0, labelDimensions.Height)), System.Windows.TextAlignment.Left);
				}
				else
				{
					subtitleDimensions.MaxTextWidth = labelDimensions.MaxTextWidth;
	
					drawingContext.DrawText(subtitleDimensions, Point.Add(drawingPoint, new Vector(segment.LabelBounds.Width / 2, labelDimensions.Height)), System.Windows.TextAlignment.Center); 
				}
			}
		}

		/// <summary>
		/// Generate ring segment geometry
		/// </summary>
		private static void GenerateGeometry(
			IGeometry view,
			double fPercentage,
			double fRotation,
			double fPopOutScale,
			double fInnerRadius,
			double fOuterRadius,
			Point ptCenterPoint,
			double fSelectionOffset)
		{
			// Capping the sweep below 360 keeps a single full segment's arc endpoints distinct; at
			// exactly 360 the start and end points would coincide.
			double fAngle = Math.Min(fPercentage * 360, 359.99);

			double offsetX, offsetY;
			// A popped-out segment is moved as a whole along its mid-angle. For example, offset 10
			// and scale 0.5 move it 5 units. Point is a struct, so only this copy of the centre
			// moves.
			double fPopOutAmount = (fSelectionOffset * fPopOutScale);
			if (fPopOutAmount > 0)
			{
				MathUtility.PointOnCircle(fRotation + (fAngle / 2), fPopOutAmount, out offsetX, out offsetY);

				ptCenterPoint.Offset(offsetX, offsetY);
			}

			double x, y;

			// Draw start point - Inner circle - Start Angle
			MathUtility.PointOnCircle(fRotation, fInnerRadius, out x, out y);
			Point startPoint = new Point(x + ptCenterPoint.X, y + ptCenterPoint.Y);

			// Draw start point - Inner circle - End Angle
			MathUtility.PointOnCircle((fRotation + fAngle), fInnerRadius, out x, out y);
			Point endInnerPoint = new Point(x + ptCenterPoint.X, y + ptCenterPoint.Y);

			// Draw start point - Outer circle - Start Angle
			MathUtility.PointOnCircle(fRotation, fOuterRadius, out x, out y);
			Point endOuterStartPoint = new Point(x + ptCenterPoint.X, y + ptCenterPoint.Y);

			// Draw start point - Outer circle - End Angle
			MathUtility.PointOnCircle((fRotation + fAngle), fOuterRadius, out x, out y);
			Point endOuterPoint = new Point(x + ptCenterPoint.X, y + ptCenterPoint.Y);

			using (view.Open())
			{
				// The outline runs from the inner start out to the outer start, along the outer
				// arc, back in to the inner end, and along the inner arc home. The large-arc flag
				// is set past 180 degrees. The next flag is true for the outer arc and false for
				// the inner one, which is traversed the other way.
				view.BeginFigure(startPoint, true, true);
				view.LineTo(endOuterStartPoint, true, true);

				view.ArcTo(endOuterPoint, fOuterRadius, fOuterRadius, (fAngle > 180.0), true, true, true);

				view.LineTo(endInnerPoint, true, true);

				view.ArcTo(startPoint, fInnerRadius, fInnerRadius, (fAngle > 180.0), false, true, true);
			}
		}

		/// <summary>
		/// Arrange a specific label for the given segment
		/// </summary>
		private static void ArrangeLabel(
			IRingGraphView view,
			RingGraphSegment segment,
			double fPercentage,
			double fRotation,
			double fPopOutScale,
			double fAngle,
			double fOuterRadius,
			Point ptCenter)
		{
			//** Only arrange label if control is Font Initialized (non zero actualWidth and actualHeight

			if (view.ActualWidth != 0)
			{
				// Calculate the Measured text dimensions
				double fCurrentSliceAngle = ((fRotation + (fAngle / 2)) % 360.0);
				
				// The slice mid-angle above lies in [0, 360) for a non-negative rotation. For
				// example, rotation 300 and sweep 180 give 390 % 360 = 30.
				ITextDimensions labelDimensions = view.GetLabelDimensions(segment);

				ITextDimensions subtitleDimensions = null;
				if(segment.Data.Subtitle != null)
				{
					subtitleDimensions = view.GetSubtitleDimensions(segment.Data.Subtitle);
				}

				double outerCircleX, outerCircleY;
				// Same room rule as DrawLabel, measured at the angle already stored on the
				// segment.
				MathUtility.PointOnCircle(segment.LabelAngle, view.OuterRadius, out outerCircleX, out outerCircleY);
				double maxLabelWidth = 0;
				if (labelDimensions.Width > Math.Abs(ptCenter.X - Math.Abs(outerCircleX) - view.LabelOffset))
				{
					maxLabelWidth = Math.Abs(ptCenter.X -  Math.Abs(outerCircleX) - view.LabelOffset);
				}

				double text_width = labelDimensions.Width;
				double text_height;
				if (maxLabelWidth != 0)
				{
					// Wrapped height is estimated as (LineHeight + Height) times the number of
					// lines. Example: width 120 and room 50 give 3 lines; with line height 12 and
					// height 14 that is 78. The width is read again after MaxTextWidth is applied.
					text_height = (labelDimensions.LineHeight + labelDimensions.Height) * Math.Ceiling(labelDimensions.Width / maxLabelWidth);
					labelDimensions.MaxTextWidth = maxLabelWidth;
					text_width = labelDimensions.Width;
				}
				else
				{
					text_height = labelDimensions.Height;
				}

				if(segment.Data.Subtitle != null)
				{
					subtitleDimensions = view.GetSubtitleDimensions(segment.Data.Subtitle);
					double maxSubTitleWidth = 0;
					if (subtitleDimensions.Width > Math.Abs(ptCenter.X - Math.Abs(outerCircleX) - view.LabelOffset))
					{
						maxSubTitleWidth = Math.Abs(ptCenter.X - Math.Abs(outerCircleX) - view.LabelOffset);
					}
					if (maxSubTitleWidth != 0)
					{
						text_height += (subtitleDimensions.LineHeight + subtitleDimensions.Height) * Math.Ceiling(subtitleDimensions.Width / maxSubTitleWidth);
						subtitleDimensions.MaxTextWidth = maxSubTitleWidth;
					}
					else
					{
						text_height += subtitleDimensions.Height;
					}
					text_width = Math.Max(labelDimensions.Width, subtitleDimensions.Width);
				}

				// Only the size matters here; the position is replaced by the final rect further
				// down.
				segment.LabelBounds = new Rect(
					segment.LabelBounds.X,
					segment.LabelBounds.Y,
					text_width,
					text_height);

				// Calulate Anchor point for text
				double anchorPoint_X, anchorPoint_Y;
				// A point on an ellipse sized by the text at the slice angle. Half of it is added
				// later, shifting the label away from the ring in the slice's direction.
				MathUtility.PointOnEllipse(fCurrentSliceAngle, text_width, text_height, out anchorPoint_X, out anchorPoint_Y);

				double baseline_X, baseline_Y;
				// The pivot sits the marker length outside the outer ring and moves with the
				// pop-out, so the leader line follows a popped segment.
				MathUtility.PointOnCircle(fCurrentSliceAngle , fOuterRadius + c_fLabelMarkerLength, out baseline_X, out baseline_Y);

				Point baseLinePivotPoint = new Point(
					baseline_X + ptCenter.X,
					baseline_Y + ptCenter.Y);

				double offsetX, offsetY;
				double fPopOutAmount = (view.SelectionOffset * fPopOutScale);
				if (fPopOutAmount > 0)
				{
					MathUtility.PointOnCircle(fCurrentSliceAngle, fPopOutAmount, out offsetX, out offsetY);

					baseLinePivotPoint.Offset(offsetX, offsetY);
				}

				segment.LabelPivot = baseLinePivotPoint;

				Point finalPoint = baseLinePivotPoint;
				// An extra gap along an ellipse twice as wide as LabelOffset and as tall as
				// LabelOffset.
				MathUtility.PointOnEllipse(fCurrentSliceAngle, view.LabelOffset * 2, view.LabelOffset, out offsetX, out offsetY);

				finalPoint.Offset(offsetX + (anchorPoint_X / 2), offsetY + (anchorPoint_Y / 2));

				//*** Determine Rect Position ***//
				double fAbsoluteRotation = Math.Abs(fCurrentSliceAngle);
				// Left-anchored rects extend leftwards from the final point, right-anchored ones
				// rightwards; both end at finalPoint.Y.
				bool fIsAnchorLeft = ((fAbsoluteRotation > 90) && (fAbsoluteRotation < 270));

				double fRectWeightedCorrection = (fIsAnchorLeft ? (-c_fLabelMarginWeight) : c_fLabelMarginWeight);

				Rect textRect;
				if ((fAbsoluteRotation > 90) && (fAbsoluteRotation < 270))
					textRect = new Rect(
						finalPoint.X - text_width,
						finalPoint.Y - text_height,
						text_width,
						text_height);
				else
					textRect = new Rect(
						finalPoint.X,
						finalPoint.Y - text_height,
						text_width,
						text_height);

				// Inflate the text margin to introduce some leeway for collision detection
				textRect.Inflate(c_nLabelCollisionPadding, c_nLabelCollisionPaddingVertical);

				// Handle text rect collision
				if (textRect.Y < 0)
				{
					// A rect above the top is moved down to 0 and slid sideways by 1.5 times the
					// overshoot. Example: Y of -8 on a left label gives Y 0 and X shifted by -12.
					double offsetTextX = 0 - textRect.Y;
					double offsetTextY = offsetTextX * fRectWeightedCorrection;
					textRect.X += offsetTextY;

					textRect.Y = 0;
				}
				else if (textRect.Bottom > view.RenderSize.Height)
				{
					// Mirror of the top case: the bottom edge is aligned to the render height,
					// with the same sideways slide.
					double offsetTextX = textRect.Bottom - view.RenderSize.Height;
					double offsetTextY = offsetTextX * fRectWeightedCorrection;
					textRect.X += offsetTextY;

					textRect.Y = view.RenderSize.Height - textRect.Height;
				}

				// Determine if aligned to right or left
				if ((fCurrentSliceAngle >= 90) && (fCurrentSliceAngle < 270))
				{
					// Exactly 90 counts as Left here, though the anchor test above needs more than
					// 90. Left rects move the marker length further left but not past 0; right
					// rects move right but keep their right edge inside the render width.
					segment.LabelPlacement = RingGraphLabelPlacement.Left;

					textRect.X = System.Math.Max(textRect.X - c_fLabelMarkerLength, 0);
				}
				else
				{
					segment.LabelPlacement = RingGraphLabelPlacement.Right;

					textRect.X = System.Math.Min(textRect.X + c_fLabelMarkerLength, view.RenderSize.Width - textRect.Width);
				}

				// Update Text Label Rect
				segment.LabelBounds = textRect;

				// Store Text angle
				segment.LabelAngle = fCurrentSliceAngle;
			}
		}

		/// <summary>
		/// Modifies the layout to avoid label collisions.
		/// </summary>
		private static void OffsetLabelCollisions(IRingGraphView view)
		{
			// pop the labels outward / upward
			for (int i = 0; i < view.Segments.Count; i++)
			{
				// Each visible label, in index order, pushes the lower-indexed labels before it.
				OffsetSurroundingLabels(view, i, true);
			}

			// hide labels that were pushed too far away from their segment, stopping at the first one that wasn't
			for (int i = (view.Segments.Count - 1); i > 0; i--)
			{
				if (view.Segments[i].LabelPlacement != RingGraphLabelPlacement.None)
				{

					Rect currentBounds = view.Segments[i].LabelBounds;

					double labelToInnerCircleAngle;
					// The measured corner is the rect's top edge when its bottom is below the
					// centre and its bottom edge otherwise, with the right edge for labels left of
					// the centre and the left edge otherwise.
					if (currentBounds.Bottom > (view.ActualHeight / 2))
					{
						if (currentBounds.Right < (view.ActualWidth / 2))
						{
							labelToInnerCircleAngle = MathUtility.RadiansToDegrees(Math.Atan2(currentBounds.Y - (view.ActualHeight / 2),
								currentBounds.Right - (view.ActualWidth / 2)));
						}
						else
						{
							labelToInnerCircleAngle = MathUtility.RadiansToDegrees(Math.Atan2(currentBounds.Y - (view.ActualHeight / 2),
								currentBounds.X - (view.ActualWidth / 2)));
						}
					}
					else
					{
						if (currentBounds.Right < (view.ActualWidth / 2))
						{
							labelToInnerCircleAngle = MathUtility.RadiansToDegrees(Math.Atan2(currentBounds.Bottom - (view.ActualHeight / 2),
								currentBounds.Right - (view.ActualWidth / 2)));
						}
						else
						{
							labelToInnerCircleAngle = MathUtility.RadiansToDegrees(Math.Atan2(currentBounds.Bottom - (view.ActualHeight / 2),
								currentBounds.X - (view.ActualWidth / 2)));
						}
					}

					// Normalises to [0, 360); for example, -30 becomes 330.
					if (labelToInnerCircleAngle < 0)
					{
						labelToInnerCircleAngle = labelToInnerCircleAngle + 360;
					}

					// The pair 350 and 10 differ by 340, which is above 320, so the label is close
					// across the wrap and kept.
					if ((Math.Abs(labelToInnerCircleAngle - view.Segments[i].LabelAngle) < c_fMaxAngle) ||
						(Math.Abs(labelToInnerCircleAngle - view.Segments[i].LabelAngle) > 320.0))
					{
						break;
					}

					view.Segments[i].LabelPlacement = RingGraphLabelPlacement.None;
				}
			}
		}

		/// <summary>
		/// Recursive cascade. Upwards, it visits lower indices down to 0 and always writes back the
		/// tested rect. A label that overlapped and could move vertically then pushes the ones
		/// below it. One that overlapped but hit the top or bottom edge reverses the cascade
		/// downward from itself, and the scan stops.
		/// </summary>
		private static void OffsetSurroundingLabels(IRingGraphView view, int nPushyLabelIndex, bool bAdjustUpwards)
		{
			if (view.Segments[nPushyLabelIndex].LabelPlacement != RingGraphLabelPlacement.None)
			{
				if (bAdjustUpwards == true)
				{
					for (int i = (nPushyLabelIndex - 1); i >= 0; i--)
					{
						if (view.Segments[i].LabelPlacement != RingGraphLabelPlacement.None)
						{
							Rect pushyRect = view.Segments[nPushyLabelIndex].LabelBounds;
							Rect wimpyRect = view.Segments[i].LabelBounds;

							bool bRequiredMove;
							bool result = OffsetLabelCollided(view, pushyRect, ref wimpyRect, view.Segments[nPushyLabelIndex].LabelAngle, view.Segments[i].LabelAngle, out bRequiredMove);
							view.Segments[i].LabelBounds = wimpyRect;

							if ((result == true) && (bRequiredMove != false))
							{
								OffsetSurroundingLabels(view, i, true);
							}
							else if (bRequiredMove == true)
							{
								// Don't bother offsetting any more labels since it won't have any affect.
								OffsetSurroundingLabels(view, i, false);
								break;
							}
						}
					}
				}
				else
				{
					// Downwards, a rect is written back only while vertical movement was allowed,
					// and that label pushes the later ones. A label that overlapped but was
					// clamped at an edge is hidden, and the scan stops.
					for (int i = (nPushyLabelIndex + 1); i < view.Segments.Count; i++)
					{
						if (view.Segments[i].LabelPlacement != RingGraphLabelPlacement.None)
						{
							Rect pushyRect = view.Segments[nPushyLabelIndex].LabelBounds;
							Rect wimpyRect = view.Segments[i].LabelBounds;

							bool bRequiredMove;
							if (OffsetLabelCollided(view, pushyRect, ref wimpyRect, view.Segments[nPushyLabelIndex].LabelAngle, view.Segments[i].LabelAngle, out bRequiredMove))
							{
								view.Segments[i].LabelBounds = wimpyRect;
								OffsetSurroundingLabels(view, i, false);
							}
							else if (bRequiredMove == true)
							{
								// Don't bother offsetting any more labels since it won't have any affect.
								view.Segments[i].LabelPlacement = RingGraphLabelPlacement.None;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false only when the wimpy rect overlapped and the move was clamped at the top or
		/// bottom. bRequiredMove is true whenever the rects intersect. The ref rect is changed only
		/// in that intersecting case.
		/// </summary>
		private static bool OffsetLabelCollided(IRingGraphView view, Rect rectPushyRect, ref Rect rectWimpyRect, double fPushyAngle, double fWimpyAngle, out bool bRequiredMove)
		{
			bool bAllowVerticalMove = true;
			bRequiredMove = false;

			double xDelta = rectPushyRect.X - rectWimpyRect.X;
			double xCollisionPadding;
			// figure out left and right
			if (xDelta <= 0)
			{
				// Horizontal overlap is the left rect's width minus the gap between left edges; it
				// is positive only when the x ranges overlap.
				xCollisionPadding = rectPushyRect.Width - System.Math.Abs(xDelta);
			}
			else
			{
				xCollisionPadding = rectWimpyRect.Width - System.Math.Abs(xDelta);
			}

			if (xCollisionPadding > 0)
			{
				double yDelta = rectPushyRect.Y - rectWimpyRect.Y;
				// figure out vertical shift
				double yCollisionPadding = 0;
				if (yDelta < 0)
				{
					// The vertical overlap is the distance that separates them. Example: pushy Y
					// 100 and wimpy Y 110, both height 20, give 20 - 10 = 10.
					yCollisionPadding = rectPushyRect.Height - System.Math.Abs(yDelta);
				}
				else
				{
					yCollisionPadding = rectWimpyRect.Height - System.Math.Abs(yDelta);
				}

				double yOffset = 0;
				if (((fWimpyAngle > 90) && (fWimpyAngle < 270)))
				{
					if (fWimpyAngle < fPushyAngle)
					{
						yOffset = yCollisionPadding;
					}
					else
					{
						yOffset = -yCollisionPadding;
					}
				}
				else
				{
					// Right-side angles run through 0, so adding 90 makes them compare
					// continuously. For example, wimpy 350 maps to 80 and pushy 10 maps to 100;
					// since 80 < 100, the wimpy label moves up.
					if (((fWimpyAngle + 90.0) % 360.0) < ((fPushyAngle + 90.0) % 360.0))
					{
						yOffset = -yCollisionPadding;
					}
					else
					{
						yOffset = yCollisionPadding;
					}
				}

				// Handle text collisions
				if (rectPushyRect.IntersectsWith(rectWimpyRect))
				{
					// offset wimpyRect away from pushyRect
					bRequiredMove = true;

					// The angle of a trial-moved copy, taken with Y negated, picks a point just
					// outside the ring. A label left of the centre whose right edge reaches past
					// that point is slid left to it, and a right-side label is mirrored.
					Rect rectTempCollisionRect = rectWimpyRect;
					rectTempCollisionRect.Offset(0, yOffset);

					double x;
					if (rectTempCollisionRect.Bottom > (view.ActualHeight / 2))
					{
                        x = MathUtility.RadiansToDegrees(Math.Atan2(-(rectTempCollisionRect.Y - (view.ActualHeight / 2)),
							rectTempCollisionRect.X - (view.ActualWidth / 2)));
					}
					else
					{
                        x = MathUtility.RadiansToDegrees(Math.Atan2(-(rectTempCollisionRect.Bottom - (view.ActualHeight / 2)), 
							rectTempCollisionRect.X - (view.ActualWidth / 2)));
					}

					if (x < 0)
					{
						x = x + 360;
					}

					double rectTempCollisionPoint_X, rectTempCollisionPoint_Y;
					MathUtility.PointOnCircle(x, view.OuterRadius + view.LabelOffset, out rectTempCollisionPoint_X, out rectTempCollisionPoint_Y);

					// Clamp text width to range
					if (rectWimpyRect.Right < (view.ActualWidth / 2) && rectWimpyRect.Right > rectTempCollisionPoint_X + (view.ActualWidth / 2))
					{
						rectWimpyRect.Offset((view.ActualWidth / 2) + rectTempCollisionPoint_X - rectWimpyRect.Right, 0);
					}
					else if (rectWimpyRect.Left > (view.ActualWidth / 2) && rectWimpyRect.Left < rectTempCollisionPoint_X + (view.ActualWidth / 2))
					{
						rectWimpyRect.Offset(rectTempCollisionPoint_X + (view.ActualWidth / 2) - rectWimpyRect.Left, 0);
					}

					// Clamp text height to range
					if (rectTempCollisionRect.Top < 0)
					{
						rectWimpyRect.Offset(0, -rectWimpyRect.Y);
						bAllowVerticalMove = false;
					}
					else if (rectTempCollisionRect.Bottom > view.RenderSize.Height)
					{
						rectWimpyRect.Offset(0, -(rectWimpyRect.Bottom - view.RenderSize.Height));
						bAllowVerticalMove = false;
					}
					else
					{
						rectWimpyRect.Offset(0, yOffset);
					}
				}
			}

			return bAllowVerticalMove;
		}
	}
}
