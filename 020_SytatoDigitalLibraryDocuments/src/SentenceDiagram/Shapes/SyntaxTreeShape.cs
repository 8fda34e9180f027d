/*
 * A syntax-tree branch shape: two content lines run from the origin (0,0) out to the left and
 * right, and each ends at twice its resize point's location. There is also a single attachment
 * point. A resize moves one resize point and rebuilds both lines through UpdateParts. It then
 * passes each old and new line pair to ScaleChildrenOnLine. CreateComposedShape recognises two
 * drawn lines, or one existing tree shape, that meet at a peak, and builds a new tree sized to
 * match. ConformToDrawingCore fits the shape to a drawn stroke, and snapshots save the attachment
 * point and both resize points.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;
using Sytato.Utility.Windows;

/// <summary/>
namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	/// <summary/>
	public sealed class SyntaxTreeShape : DiagramShape
	{
		/// <summary>
		/// These are half the default spread: the resize points start at (±40, 25), so the lines
		/// initially reach (±80, 50).
		/// </summary>
		private const double c_fDefaultHeight = 25d;
		private const double c_fDefaultWidth = 40d;

		/// <summary/>
		public static readonly DiagramShapeKind SyntaxTreeShapeKind = new DiagramShapeKind(
			"SyntaxTree",
			false,
			(options, style, settings) => new SyntaxTreeShape(options, style, settings));

		/// <summary>
		/// Each resize point marks the midpoint of its line, because ExtendLine doubles it to get
		/// the line's end.
		/// </summary>
		private readonly ResizePoint m_resizePointLeft;
		private readonly ResizePoint m_resizePointRight;
		private readonly AttachmentPoint m_attachment;

		/// <summary>
		/// Replaced by UpdateParts after every resize; ResizeCore keeps the previous pair so
		/// children can be rescaled.
		/// </summary>
		private Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart m_partLineLeft;
		private Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart m_partLineRight;

		/// <summary/>
		public static ShapeCompositionResult CreateComposedShape(ReadOnlyDictionary<DiagramShape, ReadOnlyCollection<DiagramPart>> dictAbsoluteParts, bool bRightToLeft, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay)
		{
			ShapeCompositionResult result = null;
			// Accepts exactly two shapes that are all LineShapes, or exactly one shape that is a
			// SyntaxTreeShape. Any other input returns null.
			if ((dictAbsoluteParts.Keys.All(shape => shape is LineShape) && dictAbsoluteParts.Count == 2) ||
				(dictAbsoluteParts.Keys.OfType<SyntaxTreeShape>().CountIsExactly(1) && dictAbsoluteParts.Count == 1))
			{
				List<Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart> listParts;
				// Two line shapes contribute the first LinePart of each. A single tree shape
				// contributes every LinePart it has.
				if (dictAbsoluteParts.Count == 2)
				{
					listParts = dictAbsoluteParts
						.Where(pair => pair.Key is LineShape)
						.Select(pair => pair.Value.OfType<Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart>().First())
						.ToList();
				}
				else
				{
					listParts = dictAbsoluteParts.Values.First().OfType<Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart>().ToList();
				}

				// The left branch is a line whose angle from Left to Right is strictly between 0
				// and 90. The right branch is one whose angle from Right to Left is strictly
				// between 90 and 180. Angles of exactly 0, 90 or 180 match neither.
				Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart partLeft = listParts.FirstOrDefault(part =>
				{
					double fAngle = part.Left.ComputeAngle(part.Right);
					return ((fAngle > 0) && (fAngle < 90));
				});
				Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart partRight = listParts.FirstOrDefault(part =>
				{
					double fAngle = part.Right.ComputeAngle(part.Left);
					return ((fAngle > 90) && (fAngle < 180));
				});
				// The branches must meet: the left line's right end must be equivalent to the
				// right line's left end, and that point becomes the result's location.
				if (partLeft != null && partRight != null && ShapeCompositionUtility.AreEquivalent(partLeft.Right, partRight.Left))
				{
					SyntaxTreeShape lineResult = new SyntaxTreeShape(DiagramShapeCreationOptions.HintText, style, settingsDisplay);
					// Each resize point goes to half its line vector measured from the peak. For
					// example, a left line from (0,50) to (80,0) gives (80,-50), which is negated
					// and halved to (-40,25). Subtracting the current location turns that target
					// into an offset.
					lineResult.Resize(lineResult.m_resizePointLeft.Id, -(partLeft.Right - partLeft.Left) / 2 - (Vector)lineResult.m_resizePointLeft.CurrentLocation);
					// For the right branch, Right minus Left already points away from the peak, so
					// it is only halved. ResizeLine's clamping still applies.
					lineResult.Resize(lineResult.m_resizePointRight.Id, (partRight.Right - partRight.Left) / 2 - (Vector)lineResult.m_resizePointRight.CurrentLocation);

					result = new ShapeCompositionResult(lineResult, partLeft.Right);
				}
			}

			return result;
		}

		internal SyntaxTreeShape(SyntaxTreeShapeSnapshot snapshot)
			: base(snapshot)
		{
			// Attachment point
			m_attachment = snapshot.Attachment.CreateAttachment();

			// Resize points
			m_resizePointLeft = snapshot.ResizePointLeft.CreateResizePoint();
			m_resizePointRight = snapshot.ResizePointRight.CreateResizePoint();

			// The lines are derived from the resize points, so they are built only after both
			// points are restored.
			UpdateParts();
		}

		/// <summary/>
		protected override Nullable<int> GetDefaultAttachmentPointIdCore()
		{
			return m_attachment.Id;
		}

		/// <summary/>
		protected override Nullable<int> GetActiveAttachmentPointIdCore()
		{
			// There is only one attachment point, so the default and active ids are the same.
			return m_attachment.Id;
		}

		/// <summary/>
		protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
		{
			yield return m_attachment;
		}

		/// <summary/>
		protected override IEnumerable<DiagramPart> GetPartsCore()
		{
			yield return m_partLineLeft;
			yield return m_partLineRight;

			// Handles are drawn at the resize points, which are the midpoints of the lines.
			yield return new ResizeHandlePart(m_resizePointLeft.Id, m_resizePointLeft.CurrentLocation);
			yield return new ResizeHandlePart(m_resizePointRight.Id, m_resizePointRight.CurrentLocation);
			yield return new AttachmentHandlePart(m_attachment.Id, m_attachment.Point);
		}

		/// <summary/>
		protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
		{
			if (nResizeHandleId == m_resizePointLeft.Id)
			{
				return m_resizePointLeft.CurrentLocation;
			}
			else if (nResizeHandleId == m_resizePointRight.Id)
			{
				return m_resizePointRight.CurrentLocation;
			}
			else
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary/>
		protected override Vector ResizeCore(Int32 nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
		{
			Vector result;
			// The pre-resize lines are kept so that children can be scaled from the old geometry
			// to the new.
			Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart partOldLeft = m_partLineLeft;
			Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart partOldRight = m_partLineRight;

			if (nResizeHandleId == m_resizePointLeft.Id)
			{
				// Holding Shift mirrors the opposite resize point to the same Y and the negated X.
				result = ResizeLine(vectOffset, m_resizePointLeft, m_resizePointRight, keysDown.HasFlag(DiagramKey.Shift));
			}
			else if (nResizeHandleId == m_resizePointRight.Id)
			{
				result = ResizeLine(vectOffset, m_resizePointRight, m_resizePointLeft, keysDown.HasFlag(DiagramKey.Shift));
			}
			else
			{
				throw new InvalidOperationException();
			}

			// UpdateParts must run before ScaleChildrenOnLine; otherwise the old lines would be
			// passed as the new ones.
			UpdateParts();

			ScaleChildrenOnLine(partOldLeft, m_partLineLeft);
			ScaleChildrenOnLine(partOldRight, m_partLineRight);

			return result;
		}

		/// <summary/>
		protected override void SetActiveAttachmentPointCore(Nullable<int> nAttachmentPointId)
		{
			// Only the single attachment id is accepted; null or any other id throws.
			if (nAttachmentPointId != m_attachment.Id)
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary/>
		protected override void SetWidthCore(double fWidth)
		{
			// Do nothing
		}

		/// <summary/>
		protected override void SetHeightCore(double fHeight)
		{
			// Do nothing
		}

		/// <summary/>
		protected override Vector ConformToDrawingCore(ReadOnlyCollection<MathPoint> listPoints)
		{
			// The stroke's last point is taken as its bottom-right end. The comparer makes Max
			// return the point with the smallest Y, which is used as the top.
			Point ptBottomRight = listPoints[listPoints.Count - 1].ToPoint();
			Point ptTop = listPoints.Max((first, second) => first.Y < second.Y ? 1 : (first.Y > second.Y ? -1 : 0)).ToPoint();

			// Lines reach twice their resize point, so the target is half the top-to-end vector.
			// For example, top (100,0) and end (180,50) give an offset of (40,25).
			Point pt = m_attachment.Point +
				new Vector((ptBottomRight.X - ptTop.X) / 2, (ptBottomRight.Y - ptTop.Y) / 2);

			// Passing Shift mirrors the left branch to match.
			Resize(m_resizePointRight.Id, pt - m_resizePointRight.CurrentLocation, DiagramKey.Shift);

			// The returned value is the vector from the attachment point to the stroke's top.
			return ptTop - m_attachment.Point;
		}

		/// <summary/>
		protected override DiagramShapeSnapshot CreateSnapshotCore()
		{
			return new SyntaxTreeShapeSnapshot
			{
				Attachment = m_attachment.CreateSnapshot(),
				ResizePointLeft = m_resizePointLeft.CreateSnapshot(),
				ResizePointRight = m_resizePointRight.CreateSnapshot(),
			};
		}

		private SyntaxTreeShape(DiagramShapeCreationOptions options, DiagramShapeStyleData data, DiagramShapeDisplaySettingsData settingsDisplay)
			: base(options, data, SupportedShapeStyles.StandardLines, settingsDisplay)
		{
			// Attachment point
			m_attachment = new AttachmentPoint();

			// Resize points
			m_resizePointLeft = new ResizePoint(new Point(-c_fDefaultWidth, c_fDefaultHeight));
			m_resizePointRight = new ResizePoint(new Point(c_fDefaultWidth, c_fDefaultHeight));

			// Hint text
			if (options.HasFlag(DiagramShapeCreationOptions.HintText))
			{
				// With HintText, a "Category" label is attached top-middle at the far end of each
				// line.
				AddHintText(
					data,
					settingsDisplay,
					"Category",
					ExtendLine(m_resizePointLeft.CurrentLocation),
					TextAttachmentPoint.TopMiddle
					);
				AddHintText(
					data,
					settingsDisplay,
					"Category",
					ExtendLine(m_resizePointRight.CurrentLocation),
					TextAttachmentPoint.TopMiddle
					);
			}

			UpdateParts();
		}

		private void UpdateParts()
		{
			m_partLineLeft = new Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart(
				PartPurpose.Content,
				new Point(0, 0),
				ExtendLine(m_resizePointLeft.CurrentLocation)
				);

			m_partLineRight = new Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts.LinePart(
				PartPurpose.Content,
				new Point(0, 0),
				ExtendLine(m_resizePointRight.CurrentLocation)
				);
		}

		/// <summary>
		/// Doubling means each handle sits halfway along its line from the origin.
		/// </summary>
		private static Point ExtendLine(Point ptEnd)
		{
			return new Point(ptEnd.X * 2, ptEnd.Y * 2);
		}

		/// <summary>
		/// Moves ptA by the offset but keeps it on its own side: X at least 10 if ptA was right of
		/// ptB, at most -10 otherwise, and Y at least 10. For example, the left point (-40,25)
		/// dragged by (50,-30) gives x=10, clamped to -10, and y=-5, raised to 10.
		/// </summary>
		private static Vector ResizeLine(Vector vectOffset, ResizePoint ptA, ResizePoint ptB, bool bMirrorSides)
		{
			double x, y, fRadiusLimit;
			x = ptA.CurrentLocation.X + vectOffset.X;
			fRadiusLimit = 10;
			if (ptA.CurrentLocation.X > ptB.CurrentLocation.X)
			{
				x = Math.Max(fRadiusLimit, x);
			}
			else
			{
				x = Math.Min(-fRadiusLimit, x);
			}
			y = ptA.CurrentLocation.Y + vectOffset.Y;
			y = Math.Max(fRadiusLimit, y);

			if (bMirrorSides)
			{
				// The mirrored move happens first, and its return value is discarded; the caller
				// gets only ptA's result.
				ptB.MoveTo(new Point(-x, y));
			}

			return ptA.MoveTo(new Point(x, y));
		}
	}
}
