/*
 * A stilt-shaped diagram element in upper and lower variants, built from four line parts around
 * one attachment point at the origin. A small two-line triangle leads to a vertical line running
 * from the triangle's apex to a corner point, and a horizontal line runs from that corner to an
 * end point. The end and corner resize points hold the geometry. Width, height and drawing-conform
 * requests become Resize calls on the end handle. ResizeCore clamps the new location, moves both
 * points to a common Y, and calls UpdateParts to rebuild the lines. Right-to-left layout mirrors
 * X, and direction Up places the stilt at negative Y.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	public sealed class StiltShape : DiagramShape
	{
		/// <summary>
		/// Both kinds use this same class and differ only in the direction passed to the private
		/// constructor.
		/// </summary>
		public static readonly DiagramShapeKind UpperStiltShapeKind		= new DiagramShapeKind("UpperStilt", true, (options, style, settings) => new StiltShape(ShapeDirection.Up, options, style, settings));
		public static readonly DiagramShapeKind LowerStiltShapeKind		= new DiagramShapeKind("LowerStilt", true, (options, style, settings) => new StiltShape(ShapeDirection.Down, options, style, settings));

		private const double c_fDefaultWidth		= 30;
		private const double c_fDefaultHeight		= 60;
		private const double c_fMinX				= 23.33;
		private const double c_fMinY				= 26.66;
		private const double c_fDefaultOffset		= 10;

		/// <summary>
		/// Horizontal spacing of the triangle and the vertical line; it is negative in
		/// right-to-left layout so the shape extends toward negative X.
		/// </summary>
		private readonly double				m_fOffset			= 0;
		private readonly ShapeDirection		m_direction			= ShapeDirection.Up;

		private readonly ResizePoint		m_resizePointEnd			= null;
		private readonly ResizePoint		m_resizePointCorner			= null;
		private readonly AttachmentPoint	m_attachment				= null;

		/// <summary>
		/// Not readonly because UpdateParts replaces all four after each resize.
		/// </summary>
		private LinePart m_partTriangleA				= null;
		private LinePart m_partTriangleB				= null;
		private LinePart m_partVerticalLine				= null;
		private LinePart m_partHorizontalLine			= null;

		/// <summary>
		/// Called by <see cref="StiltShapeSnapshot.CreateShapeCore"/>.
		/// </summary>
		internal StiltShape(StiltShapeSnapshot snapshot) : base(snapshot)
		{
			// The offset is not kept in the snapshot and is recomputed from IsRightToLeft.
			// UpdateParts runs last because it reads the offset and both resize points.
			m_fOffset			= IsRightToLeft ? -c_fDefaultOffset : c_fDefaultOffset;
			m_attachment		= snapshot.Attachment.CreateAttachment();
			m_direction			= snapshot.Direction;
			m_resizePointCorner = snapshot.ResizePointCorner.CreateResizePoint();
			m_resizePointEnd	= snapshot.ResizePointEnd.CreateResizePoint();

			UpdateParts();
		}

		#region Override
		protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId)
		{ /* No-op */ }

		/// <summary>
		/// Moves the end point so that its absolute X equals fWidth. For end X 30 and width 50, cx
		/// is 20 and X becomes 50; in right-to-left with X -30, the offset is -20, giving -50.
		/// </summary>
		protected override void SetWidthCore(double fWidth)
		{
			var cx = fWidth - Math.Abs(m_resizePointEnd.CurrentLocation.X);
			if (IsRightToLeft)
			{ cx *= -1; }
			Resize(m_resizePointEnd.Id, new Vector(cx, 0));
		}

		/// <summary>
		/// Height arrives as a positive size, so for Up it is negated into the stilt's negative-Y
		/// space. With end Y -60 and height 80 the target is -80, so the Y offset is -20.
		/// </summary>
		protected override void SetHeightCore(double fHeight)
		{
			if (m_direction == ShapeDirection.Up)
			{ fHeight *= -1; }
			Resize(m_resizePointEnd.Id, new Vector(0, fHeight - m_resizePointEnd.CurrentLocation.Y));
		}

		/// <summary>
		/// Needs at least one point. The end point is moved to the stroke's last point measured
		/// from its first, and a zero vector is returned.
		/// </summary>
		protected override Vector ConformToDrawingCore(ReadOnlyCollection<MathPoint> listPoints)
		{
			Point ptStart	= listPoints[0].ToPoint();
			Point ptEnd		= listPoints[listPoints.Count - 1].ToPoint();
			if (m_direction == ShapeDirection.Up)
			{ Resize(m_resizePointEnd.Id, ptEnd - ptStart - (Vector)m_resizePointEnd.CurrentLocation); }
			else
			{ Resize(m_resizePointEnd.Id, ptEnd - ptStart - (Vector)m_resizePointEnd.CurrentLocation); }
			return new Vector();
		}

		protected override int? GetDefaultAttachmentPointIdCore()
		{ return m_attachment.Id; }

		protected override int? GetActiveAttachmentPointIdCore()
		{ return m_attachment.Id; }

		protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
		{ yield return m_attachment; }

		/// <summary>
		/// The four lines come first, then handle parts built fresh from the current locations on
		/// each enumeration; the attachment handle sits at the origin.
		/// </summary>
		protected override IEnumerable<DiagramPart> GetPartsCore()
		{
			yield return m_partHorizontalLine;
			yield return m_partVerticalLine;
			yield return m_partTriangleA;
			yield return m_partTriangleB;

			yield return new ResizeHandlePart(m_resizePointEnd.Id, m_resizePointEnd.CurrentLocation);
			yield return new ResizeHandlePart(m_resizePointCorner.Id, m_resizePointCorner.CurrentLocation);
			yield return new AttachmentHandlePart(m_attachment.Id, new Point());
		}

		/// <summary>
		/// Only the two resize handle ids are known; any other id throws.
		/// </summary>
		protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
		{
			if (nResizeHandleId == m_resizePointEnd.Id)
			{ return m_resizePointEnd.CurrentLocation; }
			else if (nResizeHandleId == m_resizePointCorner.Id)
			{ return m_resizePointCorner.CurrentLocation; }
			throw new InvalidOperationException();
		}

		protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
		{
			Vector actualOffset;
			// Kept because UpdateParts replaces the horizontal line, and its old start is needed
			// to shift the children attached to it.
			LinePart partHorizontalOld = m_partHorizontalLine;
			if (nResizeHandleId == m_resizePointEnd.Id)
			{
				var ptOffset	= m_resizePointEnd.CurrentLocation;
				var cx			= ptOffset.X + vectOffset.X;
				// X stays at least c_fMinX from the origin on the shape's side; in left-to-right
				// layout a requested 10 becomes 23.33.
				cx = IsRightToLeft ? Math.Min(-c_fMinX, cx) : Math.Max(c_fMinX, cx);
				var cy			= CalculateNewY(m_resizePointEnd, vectOffset);
				// The corner follows the end's new Y but keeps its own X, so the horizontal line
				// stays level.
				m_resizePointCorner.MoveTo(new Point(m_resizePointCorner.CurrentLocation.X, cy));
				actualOffset = m_resizePointEnd.MoveTo(new Point(cx, cy));
			}
			else if (nResizeHandleId == m_resizePointCorner.Id)
			{
				// The new Y is taken from the end point, whose Y matches the corner's as both
				// branches here keep them. For this handle only Y changes, and the corner's X
				// stays put.
				double cy = CalculateNewY(m_resizePointEnd, vectOffset);
				m_resizePointEnd.MoveTo(new Point(m_resizePointEnd.CurrentLocation.X, cy));
				actualOffset = m_resizePointCorner.MoveTo(new Point(m_resizePointCorner.CurrentLocation.X, cy));
			}
			else
			{
				throw new InvalidOperationException();
			}

			UpdateParts();
			// Children on the old horizontal line move by as far as its start moved.
			MoveChildrenOnLine(partHorizontalOld, m_partHorizontalLine.Start - partHorizontalOld.Start);

			return actualOffset;
		}

		protected override DiagramShapeSnapshot CreateSnapshotCore()
		{
			return new StiltShapeSnapshot
			{
				Attachment				= m_attachment.CreateSnapshot(),
				Direction				= m_direction,
				ResizePointCorner		= m_resizePointCorner.CreateSnapshot(),
				ResizePointEnd			= m_resizePointEnd.CreateSnapshot(),
			};
		}
		#endregion

		#region Private
		private StiltShape(ShapeDirection direction, DiagramShapeCreationOptions options, DiagramShapeStyleData data, DiagramShapeDisplaySettingsData settingsDisplay)
			: base(options, data, SupportedShapeStyles.StandardLines, settingsDisplay)
		{
			m_direction = direction;
			m_attachment = new AttachmentPoint();
			m_fOffset = IsRightToLeft ? -c_fDefaultOffset : c_fDefaultOffset;

			// The default end is (30, -60) for an upper stilt in left-to-right layout. The corner
			// starts at (m_fOffset, end Y), for example (10, -60), which makes the vertical line
			// straight.
			m_resizePointEnd = new ResizePoint(new Point(IsRightToLeft ? -c_fDefaultWidth : +c_fDefaultWidth, m_direction == ShapeDirection.Up ? -c_fDefaultHeight : +c_fDefaultHeight));
			m_resizePointCorner = new ResizePoint(new Point(m_fOffset, m_resizePointEnd.CurrentLocation.Y));

			UpdateParts();
		}

		/// <summary>
		/// Clamps so the horizontal line stays at least c_fMinY from the origin. For Up, Y -60 with
		/// offset +50 gives -10, which is clamped to -26.66.
		/// </summary>
		private double CalculateNewY(ResizePoint resizePoint, Vector vectOffset)
		{
			double newY = resizePoint.CurrentLocation.Y + vectOffset.Y;
			if (m_direction == ShapeDirection.Up)
			{ return Math.Min(-c_fMinY, newY); }
			else
			{ return Math.Max(c_fMinY, newY); }
		}

		private void UpdateParts()
		{
			// The triangle's apex is 18 units from the origin toward the stilt. For an upper stilt
			// in left-to-right layout this gives lines (0,0)-(10,-18)-(20,0), then the vertical
			// line from (10,-18) to the corner.
			double dStiltEnd = (m_direction == ShapeDirection.Down ? 18 : -18);
			m_partTriangleA			= new LinePart(PartPurpose.Content, new Point(), new Point(m_fOffset, dStiltEnd));
			m_partTriangleB			= new LinePart(PartPurpose.Content, new Point(m_fOffset, dStiltEnd), new Point(m_fOffset * 2, 0));
			m_partVerticalLine		= new LinePart(PartPurpose.Content, new Point(m_fOffset, dStiltEnd), m_resizePointCorner.CurrentLocation);
			m_partHorizontalLine	= new LinePart(PartPurpose.Content, m_resizePointCorner.CurrentLocation, m_resizePointEnd.CurrentLocation);
		}
		#endregion
	}
}
