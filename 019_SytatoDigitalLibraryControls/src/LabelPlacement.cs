using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// Moves a label so that it does not hide anything. If
	/// labels are not too crowded, this will work fine.
	/// </summary>
	public static class LabelPlacement
	{
		#region Defaults

		/// <summary>
		/// Multiplier on the offset for the side positions, so the gap there is wider than the
		/// plain offset: an offset of 10 leaves a 13.3 px gap.
		/// </summary>
		private const double c_fCardinalWidthCorrection = 1.33;
		/// <summary>
		/// Multiplier on the vertical part of the offset for the diagonal positions: an offset of
		/// 10 puts the label 6.5 px above or below the point.
		/// </summary>
		private const double c_fIntercardinalHeightCorrection = 0.65;

		/// <summary>
		/// PlaceLabel tests this fixed 100 by 15 footprint against the drawing instead of measuring
		/// the presenter.
		/// </summary>
		private static readonly Size s_szDefault = new Size(100, 15);
		#endregion

		#region Positions

		/// <summary>
		/// Enum declaration order is the order positions are tried, and the first value is the
		/// attached property's default. Reordering the enum changes which free spot wins.
		/// </summary>
		private static readonly LabelPosition[] s_aPositions = (LabelPosition[])Enum.GetValues(typeof(LabelPosition));
		#endregion

		#region GetPosition / SetPosition / PositionProperty/ TryUpdateLabel

		/// <summary>
		/// Holds the position a label was last moved to. TryUpdateLabel tries only this one
		/// position.
		/// </summary>
		public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached("Position", typeof(LabelPosition), typeof(LabelPlacement), new UIPropertyMetadata(s_aPositions[0]));

		public static LabelPosition GetPosition(DependencyObject obj)
		{
			return (LabelPosition)obj.GetValue(PositionProperty);
		}

		public static void SetPosition(DependencyObject obj, LabelPosition value)
		{
			obj.SetValue(PositionProperty, value);
		}

		/// <summary>
		/// <para>Attempts to update the position of the given label. Returns true if the label was </para>
		/// <para>successfully labeled. </para>
		/// </summary>
		/// <param name="visLabel">label to update the position of</param>
		/// <param name="ptLabelLocation">Fixed point the label will try to hug</param>
		/// <param name="fOffset">Offset in pixels </param>
		/// <param name="collVisualsToHitTest">Collection of visuals to hit test</param>
		/// <returns>true if it was successful at updating the position, false otherwise</returns>
		public static bool TryUpdateLabel(UIElement visLabel, Point ptLabelLocation, double fOffset, IEnumerable<Visual> collVisualsToHitTest)
		{
			// Only the stored position is tried. The label is left there even when it occludes,
			// and false is returned.
			var position = GetPosition(visLabel);
			var size = VisualTreeHelper.GetDescendantBounds(visLabel).Size;

			MoveLabelTo(position, ptLabelLocation, fOffset, size, visLabel);
			var bLabelOccludes = LabelOccludesInCurrentPosition(visLabel, size, collVisualsToHitTest);

			return !bLabelOccludes;
		}

		/// <summary>
		/// Updates the position of the label. It moves the label until 
		/// it is not occluding. If it is not able to find a suitable position,
		/// the label stays at the last position tried. 
		/// </summary>
		/// <param name="visLabel">label to update the position of</param>
		/// <param name="ptLabelLocation">Fixed point the label will try to hug</param>
		/// <param name="fOffset">Offset in pixels </param>
		/// <param name="collVisualsToHitTest">Collection of visuals to hit test</param>
		public static void FindBestPosition(UIElement visLabel, Point ptLabelLocation, double fOffset, IEnumerable<Visual> collVisualsToHitTest)
		{
			Size size = VisualTreeHelper.GetDescendantBounds(visLabel).Size;

            // If every position occludes, the loop ends with the label at the last position tried,
            // and the caller gets no signal.
            foreach (var position in s_aPositions)
			{
				MoveLabelTo(position, ptLabelLocation, fOffset, size, visLabel);

				if (!LabelOccludesInCurrentPosition(visLabel, size, collVisualsToHitTest)) return;
			}

		}

		/// <summary>
		/// Stops at the first visual that reports occlusion, so later visuals are not tested. An
		/// empty collection means no occlusion.
		/// </summary>
		public static bool LabelOccludesInCurrentPosition(UIElement visLabel, Size size, IEnumerable<Visual> collVisualsToHitTest)
		{
			var bLabelOccludesInCurrentPosition = false;
			foreach (var visual in collVisualsToHitTest)
			{
				if (visual is Viewport3DVisual)
				{
					bLabelOccludesInCurrentPosition = LabelOccludesInCurrentPosition(visLabel, size, (Viewport3DVisual)visual);
				}
				else
				{
					bLabelOccludesInCurrentPosition = LabelOccludesInCurrentPosition(visLabel, size, visual);
				}
				if (bLabelOccludesInCurrentPosition) break;
			}

			return bLabelOccludesInCurrentPosition;
		}

		/// <summary>
		/// Only TextBlock hits count as occlusion. Other visuals under the label, such as shapes,
		/// are ignored.
		/// </summary>
		public static bool LabelOccludesInCurrentPosition(UIElement visLabel, Size size, Visual visHitTestAgainst)
		{
			#region Build Hit Test Parameters (Geometry of Label)

			var htParameters = GetHitTestParameters(visLabel, size);

			#endregion

			#region Test for Hit, Returns boolean indicating if occlusion occured

			var bLabelOccludesInCurrentPosition = false;
			// The flag is OR-ed across hits, so once it is set it stays set.
			VisualTreeHelper.HitTest
			(	visHitTestAgainst,
				null,             /* Filter: Used to take a hit result with a top most hit test res */
				htresult =>
				{
					var htv = htresult.VisualHit as TextBlock;
					if (htv != null)
					{
                        bLabelOccludesInCurrentPosition |= htv.TemplatedParent != visLabel;
						// A text block whose templated parent is the label being positioned is
						// ignored, so that the label does not occlude itself.

						// Continue if the thing being tested against is
						// not occluding so far (and there's still more to check.)
						return (bLabelOccludesInCurrentPosition) ?
							HitTestResultBehavior.Stop : HitTestResultBehavior.Continue;

					}

					// If this wasn't a textblock (e.g. was a button)... continue checking
					return HitTestResultBehavior.Continue;
				},
				htParameters
			);

			#endregion

			return bLabelOccludesInCurrentPosition;
		}

		/// <summary>
		/// Probes eight points inside the label's rectangle and reports occlusion if any ray hits a
		/// GeometryModel3D. The points are interpreted in the viewport's coordinates, so the
		/// label's canvas and the viewport must share an origin.
		/// </summary>
		public static bool LabelOccludesInCurrentPosition(UIElement visLabel, Size size, Viewport3DVisual visViewport)
		{
			#region Repeated Picking

			foreach (var hittestParam in GetPointHitTestParameters(visLabel, size))
			{
				// Reset for each point, so a point that hits nothing does not carry over a
				// previous result.
				var bLabelOccludesInCurrentPosition = false;
				VisualTreeHelper.HitTest
				(	visViewport,
					null,
					htResult =>
					{
						if (htResult is RayMeshGeometry3DHitTestResult)
						{
							var ht3DResult = (RayMeshGeometry3DHitTestResult)htResult;
							// As this is a basic HitTest for visibility with no explicit sortorder, check that the result
							// model hit is not null, indicating that the ray hit a valid 3D model.
							bLabelOccludesInCurrentPosition = (ht3DResult.ModelHit as GeometryModel3D) != null;
						}

						return (bLabelOccludesInCurrentPosition) ? HitTestResultBehavior.Stop : HitTestResultBehavior.Continue;
					},
					hittestParam
				);

				// Exit at first hit
				if (bLabelOccludesInCurrentPosition) return bLabelOccludesInCurrentPosition;
			}

			return false;
			#endregion
		}
		#endregion
		#region Sets the position of an element around the given point

		/// <summary>
		/// Sets the position of an element around the given point.
		/// </summary>
		public static void MoveLabelTo(LabelPosition position, Point ptLabelLocation, double fOffset, Size sizeLabel, UIElement elemLabel)
		{
			// Computes the label's top-left corner. For Left with point (200,100), label 100x15
			// and offset 10: left = 200-100-13.3 = 86.7 and top = 100-7.5 = 92.5.
			switch (position)
			{
				case LabelPosition.Left:
					MoveLabel(elemLabel, position, ptLabelLocation.X - (sizeLabel.Width) - (fOffset * c_fCardinalWidthCorrection), ptLabelLocation.Y - (sizeLabel.Height / 2));
					break;
				case LabelPosition.TopLeft:
					MoveLabel(elemLabel, position, ptLabelLocation.X - (sizeLabel.Width) - (fOffset), ptLabelLocation.Y - (sizeLabel.Height) - (fOffset * c_fIntercardinalHeightCorrection));
					break;
				case LabelPosition.BottomLeft:
					MoveLabel(elemLabel, position, ptLabelLocation.X - (sizeLabel.Width) - (fOffset), ptLabelLocation.Y + (fOffset * c_fIntercardinalHeightCorrection));
					break;
				case LabelPosition.Top:
					MoveLabel(elemLabel, position, ptLabelLocation.X - (sizeLabel.Width / 2), ptLabelLocation.Y - (sizeLabel.Height) - (fOffset * c_fCardinalWidthCorrection));
					break;
				case LabelPosition.Bottom:
					MoveLabel(elemLabel, position, ptLabelLocation.X - (sizeLabel.Width / 2), ptLabelLocation.Y + (fOffset));
					break;
				case LabelPosition.TopRight:
					MoveLabel(elemLabel, position, ptLabelLocation.X + (fOffset), ptLabelLocation.Y - (sizeLabel.Height) - (fOffset * c_fIntercardinalHeightCorrection));
					break;
				case LabelPosition.BottomRight:
					MoveLabel(elemLabel, position, ptLabelLocation.X + (fOffset), ptLabelLocation.Y + (fOffset * c_fIntercardinalHeightCorrection));
					break;
				case LabelPosition.Right:
					MoveLabel(elemLabel, position, ptLabelLocation.X + (fOffset * c_fCardinalWidthCorrection), ptLabelLocation.Y - (sizeLabel.Height/2));
					break;
				default:
					// Any value outside the eight named positions throws.
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Moves the given element to the left and top using the DependencyPropertys.
		/// Also, sets the position of the visual to match the given position.
		/// </summary>
		private static void MoveLabel(UIElement elemLabel, LabelPosition position, double fCanvasLeft, double fCanvasTop)
		{
			// The position is stored together with the move, so a later TryUpdateLabel starts from
			// the spot last tried.
			SetPosition(elemLabel, position);
			Canvas.SetLeft(elemLabel, fCanvasLeft);
			Canvas.SetTop(elemLabel, fCanvasTop);
		}

		#endregion

		#region Hit Test Parameter Building for 2D and 3D Hit Tests

		#region 2D

		/// <summary>
		/// Canvas.Left and Top must already be set, as MoveLabel does. When unset they are NaN and
		/// the rectangle is meaningless.
		/// </summary>
		private static Rect GetVisualRect(UIElement visual, Size size)
		{
			var left = Canvas.GetLeft(visual);
			var top = Canvas.GetTop(visual);
			var topleft = new Point(left, top);
			var rect = new Rect(topleft, size);

			// Inflating Rect.Empty throws, which happens when the size is empty. A 100x15
			// rectangle grows by 1.5 px per side to 103x18.
			if (rect != Rect.Empty)
			{
				// Expand dimensions by 10% of the height in each direction
				rect.Inflate(rect.Height * 0.1, rect.Height * 0.1);
			}
			return rect;
		}

		private static GeometryHitTestParameters GetHitTestParameters(UIElement visual, Size size)
		{
			var rect = GetVisualRect(visual, size);
			var circle = new RectangleGeometry(rect);
			return new GeometryHitTestParameters(circle);
		}

		#endregion

		#region 3D

		/// <summary>
		/// Returns an enumerable of point hit test parameters.
		/// 
		/// These parameters will be for sampling the points of a 2d rectangle (the passed in label). The
		/// sampling follows the pattern returned by PointsToHitTest.
		/// </summary>
		/// <param name="visual">Label to hit test for (this produces the rectangle as its getting the visuals bounds/size)</param>
		/// <param name="size">Size of the visual</param>
		/// <returns>An IEnumerable of hittest parameters for hittesting a visual.</returns>
		/// <remarks>
		///rect is the dims of the 2d text block
		///its updated to move the text block on the screen
		///pts are the points that are queried/hit test for to see if there is an object
		///in the 3d viewport visual under that rectangle (which is hidden by the invisible 3d viewport visual)
		/// </remarks>
		private static IEnumerable<PointHitTestParameters> GetPointHitTestParameters(UIElement visual, Size size)
		{
			// The shrink uses the inflated height, so 103x18 shrinks by 1.8 px per side to
			// 99.4x14.4, slightly smaller than the label itself.
			var rect = GetVisualRect(visual, size);
			if (rect != Rect.Empty)
			{
				// Shrink the sampled area again by 10% of the height in each direction
				rect.Inflate(-rect.Height * 0.1, -rect.Height * 0.1);
			}
			foreach (var ptPercent in PointsToHitTest())
			{
				// Maps fractions onto the rectangle: (0.25,0.5) on a rectangle at (10,20) sized
				// 100x15 gives (35,27.5).
				var pt = new Point(rect.X + (ptPercent.X * rect.Width),rect.Y + (ptPercent.Y * rect.Height));

				yield return new PointHitTestParameters(pt);
			}
		}

		/// <summary>
		/// Returns an enumerable of points for hit testing.
		/// 
		/// The points returned sample a rectangle in the following order:
		/// 
		/// 1-2-3
		/// 4-#-5
		/// 6-7-8
		/// 
		/// Any points that are 0.5 correspond to the midpoint of two corners.
		/// </summary>
		/// <returns>An IEnumerable of points (one as a percentage (0-1) in the x, and one as a percentage in the y)</returns>
		private static IEnumerable<Point> PointsToHitTest()
		{
			yield return new Point(0, 0); // 1
			yield return new Point(0.5, 0); // 2
			yield return new Point(1, 0); // 3
			// The middle-row samples sit at a quarter and three quarters of the width. The centre
			// itself is not sampled.
			yield return new Point(0.25, 0.5); // 4
			yield return new Point(0.75, 0.5); // 5
			yield return new Point(0, 1);  // 6
			yield return new Point(0.5, 1);  // 7
			yield return new Point(1, 1);  // 8
		}
		#endregion

		#endregion

		#region Determining Best Label Position

		/// <summary>
		/// <para>Given a drawing group, an associated geometry and where a label should be,</para>
		/// <para>find the best position for the label without overlapping anything in the</para>
		/// <para>drawingGroup. </para>
		/// </summary>
		/// <remarks>
		/// Makes no assumptions about the drawingGroup.
		/// </remarks>
		/// <param name="drawingGroup">The drawing group to find associations in.</param>
		/// <param name="geoAssociated">THe geometry associated with the point.</param>
		/// <param name="ptLabel">The location of the label.</param>
		/// <param name="nOffsetX">The horizontal offset from the location selected.</param>
		/// <param name="nOffsetY">The vertical offset from the location selected.</param>
		/// <param name="cpTitle">The presenter of the label that is moved.</param>
		public static void PlaceLabel(DrawingGroup drawingGroup, Geometry geoAssociated, Point ptLabel, int nOffsetX, int nOffsetY, ContentPresenter cpTitle)
		{
			// MoveLabelTo only replaces this geometry's Transform, and Bounds include that
			// transform, so the overlap test sees the shifted rectangle.
			var geoLabel = new RectangleGeometry(new Rect(ptLabel, s_szDefault));
			var bFoundSpot = false;

			var htIntersection = new Dictionary<LabelPosition, List<GeometryDrawing>>();
			foreach (var p in s_aPositions)
			{
				// 1 Move label to given position.
				MoveLabelTo(p, geoAssociated, cpTitle, geoLabel);
                // Only direct GeometryDrawing children are checked, by bounding box rather than
                // exact shape. Hit-test drawings added by earlier calls are included, so labels
                // placed earlier block later ones.
                var overlapping = drawingGroup.Children.OfType<GeometryDrawing>()
					.Where(g => g.Geometry.Bounds.IntersectsWith(geoLabel.Bounds)).ToList();


				// 2 Get intersection and type of intersection.
				bFoundSpot = (0 == overlapping.Count);

				// 3 Test to see if it's adequate enough to place. 
				if (bFoundSpot)
				{
					// This cast relies on MoveLabelTo always assigning a TranslateTransform. The
					// presenter ends up at the point plus the offset plus the position shift.
					var tt = (TranslateTransform)geoLabel.Transform;
					cpTitle.RenderTransform = new TranslateTransform(ptLabel.X + nOffsetX + tt.X, ptLabel.Y + nOffsetY + tt.Y);
					break;
				}

				// 4 At the end add it onto the list of things it did intersect with
				htIntersection.Add(p, overlapping);
			}

			// The drawing is added even when no spot was free. The geometry then keeps the last
			// position tried, while the presenter is not moved.
			var gdHitTest = new GeometryDrawing(Brushes.Transparent, null, geoLabel);
			// 5 Freeze objects
			Utility.Windows.FreezableUtility.TryFreeze(gdHitTest.Geometry);
			Utility.Windows.FreezableUtility.TryFreeze(gdHitTest);

			// 6 Add a hit test drawing (in the spot chosen or after failure) to the drawing group
			drawingGroup.Children.Add(gdHitTest);
		}
		
		/// <summary>
		/// <para>Moves geoLabel to the given position around the point specified by geoPoint,</para>
		/// <para>as close to the point as possible.</para>
		/// </summary>
		public static void MoveLabelTo(LabelPosition posMoveTo, Geometry geoPoint, ContentPresenter cpTitle, Geometry geoLabel)
		{
			// Shifts are relative to the label's top-left at ptLabel and scale with the associated
			// geometry's bounds, not with the label size. For 20x10 bounds, Left shifts by
			// (-(20+10*1.33), -5) = (-33.3, -5).
			var bndPoint = geoPoint.Bounds;
			var nWR = bndPoint.Width / 2;
            var nHR = bndPoint.Height / 2;
			switch (posMoveTo)
			{
				case LabelPosition.Left:
					geoLabel.Transform = new TranslateTransform(-1 * (bndPoint.Width + (nWR * c_fCardinalWidthCorrection)), -1 * bndPoint.Height / 2);
					break;
                case LabelPosition.TopLeft:
                    geoLabel.Transform = new TranslateTransform(-1 * (bndPoint.Width + nWR), -1 * (bndPoint.Height + (nHR * c_fIntercardinalHeightCorrection)));
					break;
                case LabelPosition.BottomLeft:
                    geoLabel.Transform = new TranslateTransform(-1 * (bndPoint.Width + nWR), (nHR * c_fIntercardinalHeightCorrection));
					break;
				case LabelPosition.Top:
                    geoLabel.Transform = new TranslateTransform(-1 * bndPoint.Width / 2, -1 * (bndPoint.Height / 2 + nHR));
					break;
				case LabelPosition.Bottom:
                    geoLabel.Transform = new TranslateTransform(-1 * bndPoint.Width / 2, nHR);
					break;
                case LabelPosition.TopRight:
                    geoLabel.Transform = new TranslateTransform(nWR, -1 * (bndPoint.Height + (nHR*c_fIntercardinalHeightCorrection)));
					break;
                case LabelPosition.BottomRight:
                    geoLabel.Transform = new TranslateTransform(nWR, (nHR*c_fIntercardinalHeightCorrection));
					break;
				case LabelPosition.Right:
					geoLabel.Transform = new TranslateTransform(nWR * c_fCardinalWidthCorrection, -1 * bndPoint.Height / 2);
					break;
				default:
					throw new InvalidOperationException();
			}
		}
		#endregion
	}
}
