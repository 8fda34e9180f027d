/*
 * Draws a three-segment step: a vertical line from the top point down to a middle height, a
 * horizontal line across to the bottom point's X, and a vertical line down to the bottom point,
 * with optional arrow end caps. Three resize points hold the geometry, and UpdateParts rebuilds
 * every line part, arrow and attachment position from them after construction, resizing or a style
 * change. m_fHeightRatio keeps the horizontal line at the same fraction of the height when the top
 * or bottom point moves. CreateComposedShape builds this shape from three separate line shapes,
 * and the snapshot constructor and CreateSnapshotCore save and restore the same fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility.Windows;


namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	public sealed class VerticalContinuationShape : DiagramShape
	{
		/// <summary>
		/// Registers the shape kind with a factory that calls the private default constructor.
		/// </summary>
		public static readonly DiagramShapeKind VerticalContinuationShapeKind = new DiagramShapeKind(
			"VerticalContinuation",
			true,
			(options, style, settings) => new VerticalContinuationShape(options, style, settings));

		const double c_fDefaultWidth = 150;
		const double c_fDefaultHeight = 50;

		readonly ResizePoint m_resizePointTop;
		readonly ResizePoint m_resizePointMiddle;
		readonly ResizePoint m_resizePointBottom;
		readonly AttachmentPoint m_attachmentTop;
		readonly AttachmentPoint m_attachmentBottom;

		/// <summary>
		/// Fraction of the top-to-bottom height at which the horizontal middle line sits; 0.5 means
		/// halfway.
		/// </summary>
		double m_fHeightRatio;
		LinePart m_partTopLine;
		LinePart m_partMiddleLine;
		LinePart m_partBottomLine;
		ArrowEndCapParts m_partsArrows;

		/// <summary>
		/// Either m_attachmentTop, m_attachmentBottom or null; GetPartsCore draws the active one
		/// instead of its resize handle.
		/// </summary>
		AttachmentPoint m_attachmentActive;

		/// <summary>
		/// Returns null unless the three lines form the step this shape draws; otherwise returns a
		/// new shape sized to match, plus the point where it should be placed.
		/// </summary>
		public static ShapeCompositionResult CreateComposedShape(
			ReadOnlyDictionary<DiagramShape, ReadOnlyCollection<DiagramPart>> dictAbsoluteParts,
			bool bRightToLeft,
			DiagramShapeStyleData style,
			DiagramShapeDisplaySettingsData settingsDisplay)
		{
			ShapeCompositionResult result = null;

			if ( dictAbsoluteParts.Keys.All(shape => shape is LineShape) == true &&
				 dictAbsoluteParts.Count == 3 )
			{
				// 3 lines necessary
				var listLineParts = dictAbsoluteParts.Where(pair => pair.Key is LineShape).Select(pair => pair.Value.OfType<LinePart>().First()).ToList();
				// This list takes the lines whose IsHorizontal is true, so it holds the step's
				// horizontal middle segment, and the next list holds the two upright segments.
				var listVerticalLines = listLineParts.Where(x => x.IsHorizontal).ToList();
				var listHorizontalLines = listLineParts.Where(x => x.IsVertical).ToList();

				// 1 horizontal line, 2 vertical lines, vertical lines line up with the horizontal line's ends
				if (listHorizontalLines.Count == 2 && listVerticalLines.Count == 1)
				{
					var lineVertical = listVerticalLines[0];
					// One upright line is picked by comparing Left.X; the other becomes
					// lineHorizontalShort, and the checks below decide whether that split matches
					// the step.
					var lineHorizontalLong = EnumerableUtility.Max(listHorizontalLines, (first, second) => second.Left.X.CompareTo(first.Left.X));
					listHorizontalLines.Remove(lineHorizontalLong);
					var lineHorizontalShort = listHorizontalLines[0];

					// Left to right, the first upright line must end at the middle line's left end
					// and rise above it, and the second must start at its right end and drop below
					// it; right to left, the first drops from the left end and the second rises to
					// the right end.
					if ((bRightToLeft == false &&
							ShapeCompositionUtility.AreEquivalent(lineHorizontalLong.Bottom, lineVertical.Left) &&
							ShapeCompositionUtility.IsLessThan(lineHorizontalLong.Top.Y, lineVertical.Left.Y) &&
							ShapeCompositionUtility.AreEquivalent(lineHorizontalShort.Top, lineVertical.Right) &&
							ShapeCompositionUtility.IsGreaterThan(lineHorizontalShort.Bottom.Y, lineVertical.Right.Y)) ||
						(bRightToLeft == true &&
							ShapeCompositionUtility.AreEquivalent(lineHorizontalLong.Top, lineVertical.Left) &&
							ShapeCompositionUtility.IsGreaterThan(lineHorizontalLong.Bottom.Y, lineVertical.Left.Y) &&
							ShapeCompositionUtility.AreEquivalent(lineHorizontalShort.Bottom, lineVertical.Right) &&
							ShapeCompositionUtility.IsLessThan(lineHorizontalShort.Top.Y, lineVertical.Right.Y)))
					{
						var shapeResult = new VerticalContinuationShape(bRightToLeft ? DiagramShapeCreationOptions.RightToLeft : DiagramShapeCreationOptions.None, style, settingsDisplay);

						// Example, left to right: uprights (10,10)-(10,40) and (110,40)-(110,90)
						// with middle line (10,40)-(110,40) give width 100 and height 80, then the
						// middle handle moves to Y 30 relative to the top, making the ratio 30/80
						// = 0.375.
						if (bRightToLeft == false)
						{
							shapeResult.SetWidth(lineVertical.Right.X - lineVertical.Left.X);
							shapeResult.SetHeight(lineHorizontalShort.Bottom.Y - lineHorizontalLong.Top.Y);
							shapeResult.Resize(shapeResult.m_resizePointMiddle.Id, new Vector(0, lineVertical.Start.Y - lineHorizontalLong.Top.Y - shapeResult.m_resizePointMiddle.CurrentLocation.Y));
							result = new ShapeCompositionResult(shapeResult, lineHorizontalLong.Top);
						}
						else
						{
							// Right to left the shape extends to negative X, so the width is
							// negated, and the origin becomes the top of the short right-hand
							// segment.
							shapeResult.SetWidth(-(lineVertical.Right.X - lineVertical.Left.X));
							shapeResult.SetHeight(lineHorizontalLong.Bottom.Y - lineHorizontalShort.Top.Y);
							shapeResult.Resize(shapeResult.m_resizePointMiddle.Id, new Vector(0, lineVertical.Start.Y - lineHorizontalShort.Top.Y - shapeResult.m_resizePointMiddle.CurrentLocation.Y));
							result = new ShapeCompositionResult(shapeResult, lineHorizontalShort.Top);
						}
					}
				}
			}

			return result;
		}

		internal VerticalContinuationShape(VerticalContinuationShapeSnapshot snapshot)
			: base(snapshot)
		{
			// Attachments can be absent in the snapshot and stay null here; the resize points are
			// required.
			m_attachmentBottom = snapshot.AttachmentBottom.IfNotNull(x => x.CreateAttachment());
			m_attachmentTop = snapshot.AttachmentTop.IfNotNull(x => x.CreateAttachment());

			m_fHeightRatio = snapshot.HeightRatio;
			m_resizePointBottom = snapshot.ResizePointBottom.CreateResizePoint();
			m_resizePointMiddle = snapshot.ResizePointMiddle.CreateResizePoint();
			m_resizePointTop = snapshot.ResizePointTop.CreateResizePoint();

			if (snapshot.ActiveAttachmentId.HasValue)
			{
				// Looked up only after both attachment points are assigned, since the lookup must
				// find one of them.
				m_attachmentActive = GetAttachmentPoint(snapshot.ActiveAttachmentId.Value);
			}

			// Line parts are not stored in the snapshot, so they are rebuilt from the restored
			// points.
			UpdateParts();
		}

		protected override int? GetDefaultAttachmentPointIdCore()
		{
			// No attachment point is chosen by default.
			return null;
		}

		protected override int? GetActiveAttachmentPointIdCore()
		{
			return m_attachmentActive.IfNotNull(x => x.Id, (int?) null);
		}

		protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
		{
			yield return m_attachmentTop;
			yield return m_attachmentBottom;
		}

		protected override IEnumerable<DiagramPart> GetPartsCore()
		{
			yield return m_partTopLine;
			yield return m_partMiddleLine;
			// Order is top, middle and bottom lines, then arrows, then handles, which drawing
			// order may rely on.
			yield return m_partBottomLine;

			// each arrow is considered content
			foreach (var part in m_partsArrows.YieldParts())
				yield return part;

			// The top and bottom handles show as attachments when active; the middle one is always
			// a plain resize handle.
			yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentTop, m_resizePointTop);
			yield return new ResizeHandlePart(m_resizePointMiddle.Id, m_resizePointMiddle.CurrentLocation);
			yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentBottom, m_resizePointBottom);
		}

		protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
		{
			if (nResizeHandleId == m_resizePointTop.Id)
				return m_resizePointTop.CurrentLocation;
			else if (nResizeHandleId == m_resizePointMiddle.Id)
				return m_resizePointMiddle.CurrentLocation;
			else if (nResizeHandleId == m_resizePointBottom.Id)
				return m_resizePointBottom.CurrentLocation;
			// Only the three handles this shape owns are valid.
			throw new InvalidOperationException();
		}

		protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
		{
			Vector result;

			// remember the old line parts so that we can reposition their child parts later
			var partTopLineOld = m_partTopLine;
			var partMiddleLineOld = m_partMiddleLine;
			var partBottomLineOld = m_partBottomLine;
			var partsArrowsOld = m_partsArrows;

			if (nResizeHandleId == m_resizePointTop.Id)
			{
				var fX1 = vectOffset.X + m_resizePointTop.CurrentLocation.X;
				// The top point stays at least 20 units on its own side of the bottom point's X
				// and at least 40 above it, so the height never drops below 40 and
				// CalculateMidpoint's ratio bounds cannot cross.
				var fX2 = IsRightToLeft == false ? Math.Min(m_resizePointBottom.CurrentLocation.X - 20, fX1) : Math.Max(m_resizePointBottom.CurrentLocation.X + 20, fX1);
				var fY1 = vectOffset.Y + m_resizePointTop.CurrentLocation.Y;
				var fY2 = Math.Min(m_resizePointBottom.CurrentLocation.Y - 40, fY1);
				result = m_resizePointTop.MoveTo(new Point(fX2, fY2));
			}
			else if (nResizeHandleId == m_resizePointMiddle.Id)
			{
				// The middle handle changes only the height ratio; its new position is set below
				// through CalculateMidpoint, so X from the offset is ignored.
				var fY1 = vectOffset.Y + m_resizePointMiddle.CurrentLocation.Y;
				{
					var fMinY = m_resizePointTop.CurrentLocation.Y;
					var fMaxY = m_resizePointBottom.CurrentLocation.Y;

					// Clamped to 20 units inside the top and bottom; example with top 0, bottom 80
					// and a drag to 70: Y becomes 60 and the ratio 0.75.
					fY1 = Math.Max(fMinY + 20, fY1);
					fY1 = Math.Min(fMaxY - 20, fY1);

					m_fHeightRatio = (fY1 - fMinY) / (fMaxY - fMinY);

					result = new Vector(0, fY1 - m_resizePointMiddle.CurrentLocation.Y);
				}
			}
			else if (nResizeHandleId == m_resizePointBottom.Id)
			{
				var fX1 = vectOffset.X + m_resizePointBottom.CurrentLocation.X;
				// Mirror of the top-handle limits: at least 20 units past the top point's X and 40
				// below it.
				var fX2 = IsRightToLeft == false ? Math.Max(m_resizePointTop.CurrentLocation.X + 20, fX1) : Math.Min(m_resizePointTop.CurrentLocation.X - 20, fX1);
				var fY1 = vectOffset.Y + m_resizePointBottom.CurrentLocation.Y;
				var fY2 = Math.Max(m_resizePointTop.CurrentLocation.Y + 40, fY1);
				result = m_resizePointBottom.MoveTo(new Point(fX2, fY2));
			}
			else
				throw new InvalidOperationException();

			// Every handle path ends here, so the middle line is re-placed from the stored ratio
			// even after a top or bottom move.
			var fYMid = CalculateMidpoint();

			var fXMid = m_resizePointBottom.CurrentLocation.X - m_resizePointTop.CurrentLocation.X;
			// The middle handle sits halfway between the top and bottom X values at the new
			// midpoint height.
			m_resizePointMiddle.MoveTo(new Point(fXMid / 2 + m_resizePointTop.CurrentLocation.X, fYMid));

			UpdateParts();

			// initially, parts are positioned relative to their parent (which is this shape)
			// but after aggregation (when VerticalContinuationShape instances are merged) they're no longer
			// so we need to scale those children now to put them in the right place
			ScaleChildrenOnLine(partTopLineOld, m_partTopLine);
			ScaleChildrenOnLine(partMiddleLineOld, m_partMiddleLine);
			ScaleChildrenOnLine(partBottomLineOld, m_partBottomLine);
			// The arrow parts are rescaled separately, reusing the same per-line scaling for each
			// arrow line.
			ArrowEndCapParts.ScaleChildrenOnLine(partsArrowsOld, m_partsArrows, Style.LineEndCap, ScaleChildrenOnLine);
			return result;
		}

		protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId)
		{
			// Null clears the active attachment; an ID that is neither top nor bottom throws.
			if (!nAttachmentPointId.HasValue)
			{
				m_attachmentActive = null;
			}
			else
			{
				if (nAttachmentPointId.Value == m_attachmentTop.Id)
				{
					m_attachmentActive = m_attachmentTop;
				}
				else if (nAttachmentPointId.Value == m_attachmentBottom.Id)
				{
					m_attachmentActive = m_attachmentBottom;
				}
				else
				{
					throw new InvalidOperationException();
				}
			}
		}

		protected override void SetWidthCore(double fWidth)
		{
			// Moves the bottom point so its X equals fWidth in shape coordinates, keeping Y;
			// ResizeCore's limits still apply.
			Resize(m_resizePointBottom.Id, new Vector(fWidth - m_resizePointBottom.CurrentLocation.X, 0));
		}

		protected override void SetHeightCore(double fHeight)
		{
			// Same as SetWidthCore but on Y, so the bottom point lands at fHeight if it is at
			// least 40 below the top.
			Resize(m_resizePointBottom.Id, new Vector(0, fHeight - m_resizePointBottom.CurrentLocation.Y));
		}

		protected override void OnStyleChanged()
		{
			// Arrow parts depend on Style.LineEndCap, so a style change must rebuild the parts
			// before the rendering event.
			UpdateParts();
			RaiseRenderingChanged();
		}

		protected override Vector ConformToDrawingCore(ReadOnlyCollection<MathPoint> listPoints)
		{
			// Only the first and last drawn points count; points between them are ignored.
			Point pt1 = listPoints[0].ToPoint();
			Point pt2 = listPoints[listPoints.Count - 1].ToPoint();

			// Size this shape to match the drawing exactly
			Resize(m_resizePointBottom.Id, (pt2 - pt1) - (Vector) m_resizePointBottom.CurrentLocation);

			// A zero vector is returned, so the shape's origin is not shifted.
			return new Vector();
		}

		protected override DiagramShapeSnapshot CreateSnapshotCore()
		{
			return new VerticalContinuationShapeSnapshot
			{
				ActiveAttachmentId = m_attachmentActive.IfNotNull(x => x.Id, (int?) null),
				AttachmentBottom = m_attachmentBottom.IfNotNull(x => x.CreateSnapshot()),
				AttachmentTop = m_attachmentTop.IfNotNull(x => x.CreateSnapshot()),
				HeightRatio = m_fHeightRatio,
				ResizePointBottom = m_resizePointBottom.CreateSnapshot(),
				ResizePointMiddle = m_resizePointMiddle.CreateSnapshot(),
				ResizePointTop = m_resizePointTop.CreateSnapshot(),
			};
		}

		VerticalContinuationShape(DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay)
			: base(options, style, SupportedShapeStyles.StandardLines | SupportedShapeStyles.LineEndCap, settingsDisplay)
		{
			// Determine the points of the vertical continuation shape.
			m_resizePointTop = new ResizePoint(new Point(0, 0));

			// Defaults give a 150 by 50 step with the middle handle centred, matching the 0.5
			// ratio set below.
			var fMiddleX = 75.0;
			var fBottomX = c_fDefaultWidth;

			// Flip the figure left/right if we're right-to-left
			if (IsRightToLeft)
			{
				// Right to left the middle and bottom X values go negative, so the step runs
				// leftward from the origin.
				fMiddleX *= -1;
				fBottomX *= -1;
			}

			m_resizePointMiddle = new ResizePoint(new Point(fMiddleX, c_fDefaultHeight / 2));
			m_resizePointBottom = new ResizePoint(new Point(fBottomX, c_fDefaultHeight));

			// Initialize the attachment points.
			m_attachmentTop = new AttachmentPoint();
			m_attachmentBottom = new AttachmentPoint();

			m_fHeightRatio = 0.5;

			UpdateParts();
		}

		void UpdateParts()
		{
			var fMidY = m_resizePointMiddle.CurrentLocation.Y;
			m_partTopLine = new LinePart(PartPurpose.Content, m_resizePointTop.CurrentLocation, new Point(m_resizePointTop.CurrentLocation.X, fMidY));
			m_partMiddleLine = new LinePart(PartPurpose.Content, new Point(m_resizePointTop.CurrentLocation.X, fMidY), new Point(m_resizePointBottom.CurrentLocation.X, fMidY));
			m_partBottomLine = new LinePart(PartPurpose.Content, new Point(m_resizePointBottom.CurrentLocation.X, fMidY), m_resizePointBottom.CurrentLocation);
			// End caps are placed on the top line's two ends and the bottom line's two ends, never
			// on the middle line.
			m_partsArrows = ArrowEndCapParts.CreateForLine(Style.LineEndCap, m_partTopLine.Start, m_partTopLine.End, m_partBottomLine.Start, m_partBottomLine.End);

			// Attachment points follow the top and bottom resize points, so they move on every
			// rebuild.
			m_attachmentTop.SetPoint(m_resizePointTop.CurrentLocation);
			m_attachmentBottom.SetPoint(m_resizePointBottom.CurrentLocation);
		}

		double CalculateMidpoint()
		{
			var fHeight = m_resizePointBottom.CurrentLocation.Y - m_resizePointTop.CurrentLocation.Y;
			// The ratio is held between 20/height and 1 - 20/height, keeping the middle line at
			// least 20 units from each end; example: height 100 and stored ratio 0.1 give 0.2, so
			// Y is 20 below the top.
			var fMinRatio = 20 / fHeight;
			var fRatio = Math.Max(fMinRatio, Math.Min(1 - fMinRatio, m_fHeightRatio));
			return (fHeight * fRatio) + m_resizePointTop.CurrentLocation.Y;
		}
	}
}
