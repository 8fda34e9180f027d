/*
 * A straight-line diagram shape with two resize handles, three attachment points (start, middle,
 * end) and optional arrow end caps. The three shape kinds build it with the style's end cap
 * unchanged, set to Arrow, or set to DoubleArrow. A resize moves one handle through ResizeLine and
 * rebuilds the line and arrow parts in UpdateParts. It then slides child shapes onto the new line
 * and rescales the children that sit on the arrows. Which attachment point is active decides
 * whether the middle point stays fixed as a pivot for both ends. Snapshots save and restore the
 * points and the active attachment id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.Utility.Windows;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.Utility.IfNotNull;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	public sealed class LineShape : DiagramShape
	{
		/// <summary>
		/// The options argument is ignored, and the style is used as given.
		/// </summary>
		public static readonly DiagramShapeKind LineShapeKind = new DiagramShapeKind
		(
			"Line",
			false,
			delegate( DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settings )
			{
				return new LineShape( style, settings );
			}
		);

		public static readonly DiagramShapeKind ArrowShapeKind = new DiagramShapeKind
		(
			"Arrow",
			false,
			delegate( DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settings )
			{
				return new LineShape( style.With( x => x.LineEndCap = LineEndCapKind.Arrow ), settings );
			}
		);

		public static readonly DiagramShapeKind DoubleArrowShapeKind = new DiagramShapeKind
		(	
			"DoubleArrow",
			false,
			delegate( DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settings )
			{
				return new LineShape( style.With( x => x.LineEndCap = LineEndCapKind.DoubleArrow ), settings );
			}
		);

		/// <summary>
		/// The active attachment is looked up by id only after all three attachment points are
		/// rebuilt, because the lookup searches among them. UpdateParts then recomputes the parts
		/// and the start and end attachment positions from the resize points.
		/// </summary>
		internal LineShape( LineShapeSnapshot snapshot )
			: base( snapshot )
		{
			m_attachmentEnd = snapshot.AttachmentEnd.CreateAttachment();
			m_attachmentMiddle = snapshot.AttachmentMiddle.CreateAttachment();
			m_attachmentStart = snapshot.AttachmentStart.CreateAttachment();
			m_resizePointEnd = snapshot.ResizePointEnd.CreateResizePoint();
			m_resizePointStart = snapshot.ResizePointStart.CreateResizePoint();

			if( snapshot.ActiveAttachmentId.HasValue )
			{
				m_attachmentActive = this.GetAttachmentPoint( snapshot.ActiveAttachmentId.Value );
			}

			UpdateParts();
		}

		public AttachmentPoint StartAttachment { get { return m_attachmentStart; } }
		public AttachmentPoint MiddleAttachment { get { return m_attachmentMiddle; } }
		public AttachmentPoint EndAttachment { get { return m_attachmentEnd; } }
		public ResizePoint StartResizePoint { get { return m_resizePointStart; } }
		public ResizePoint EndResizePoint { get { return m_resizePointEnd; } }

		protected override int? GetDefaultAttachmentPointIdCore()
		{
			return null;
		}

		protected override int? GetActiveAttachmentPointIdCore()
		{
			return m_attachmentActive.IfNotNull( x => (int?) x.Id );
		}

		/// <summary>
		/// Yields start, end, middle in that order.
		/// </summary>
		protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
		{
			yield return m_attachmentStart;
			yield return m_attachmentEnd;
			yield return m_attachmentMiddle;
		}

		/// <summary>
		/// Yields the line, then any arrow cap parts, then one handle part for each end, chosen by
		/// ResizeOrAttachment from the active attachment. The middle handle appears only while the
		/// middle point is active.
		/// </summary>
		protected override IEnumerable<DiagramPart> GetPartsCore()
		{
			var partLine = m_partLine;
			yield return partLine;

			foreach( var part in m_partsArrows.YieldParts() )
			{
				yield return part;
			}

			yield return DiagramShapeUtility.ResizeOrAttachment( m_attachmentActive, m_attachmentStart, m_resizePointStart );
			yield return DiagramShapeUtility.ResizeOrAttachment( m_attachmentActive, m_attachmentEnd, m_resizePointEnd );

			if( m_attachmentActive == m_attachmentMiddle )
			{
				yield return new AttachmentHandlePart( m_attachmentMiddle.Id, m_attachmentMiddle.Point );
			}
		}

		protected override Point GetResizeHandleLocationCore( int nResizeHandleId )
		{
			if( nResizeHandleId == m_resizePointStart.Id ) { return m_resizePointStart.CurrentLocation; }
			if( nResizeHandleId == m_resizePointEnd.Id ) { return m_resizePointEnd.CurrentLocation; }
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Without Shift the line angle is constrained. With Shift held it moves freely. An id that
		/// matches neither handle throws.
		/// </summary>
		protected override Vector ResizeCore( int nResizeHandleId, Vector vectOffset, DiagramKey keysDown )
		{
			Vector vect;
			// Holds the arrow parts from before UpdateParts replaces m_partsArrows, so
			// ScaleChildrenOnLine can compare the old caps with the new ones.
			var partsArrows = m_partsArrows;

			if( nResizeHandleId == m_resizePointStart.Id )
			{
				vect = ResizeLine(
					vectOffset,
					m_resizePointStart,
					m_resizePointEnd,
					!keysDown.HasFlag( DiagramKey.Shift )
				);
			}
			else if( nResizeHandleId == m_resizePointEnd.Id )
			{
				vect = ResizeLine(
					vectOffset,
					m_resizePointEnd,
					m_resizePointStart,
					!keysDown.HasFlag( DiagramKey.Shift )
				);
			}
			else
			{
				throw new InvalidOperationException();
			}

			// Must run before RotateChildren, which reads the rebuilt m_partLine.
			UpdateParts();

			// m_partLine is built from the end point to the start point. When the start handle is
			// dragged, the first argument is therefore the end point, and the moved point comes
			// second.
			if( nResizeHandleId == m_resizePointStart.Id )
			{
				RotateChildren( m_partLine.Start, m_partLine.End );
			}
			else
			{
				RotateChildren( m_partLine.End, m_partLine.Start );
			}

			ArrowEndCapParts.ScaleChildrenOnLine(
				partsArrows,
				this.m_partsArrows,
				this.Style.LineEndCap,
				ScaleChildrenOnLine
			);

			return vect;
		}

		/// <summary>
		/// A null id clears the active point. An id that matches none of the three points throws.
		/// </summary>
		protected override void SetActiveAttachmentPointCore( int? nAttachmentPointId )
		{
			if( !nAttachmentPointId.HasValue )
			{
				m_attachmentActive = null;
				return;
			}
			if( nAttachmentPointId == m_attachmentStart.Id )
			{
				m_attachmentActive = m_attachmentStart;
				return;
			}
			if( nAttachmentPointId == m_attachmentMiddle.Id )
			{
				m_attachmentActive = m_attachmentMiddle;
				return;
			}
			if( nAttachmentPointId == m_attachmentEnd.Id )
			{
				m_attachmentActive = m_attachmentEnd;
				return;
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Moves the end handle horizontally so that its X becomes fWidth. Shift is passed so the
		/// angle is not constrained. For example, with the start at (0,0) and the end at (50,0), a
		/// width of 80 gives an offset of (30,0) and an end at (80,0).
		/// </summary>
		protected override void SetWidthCore( double fWidth )
		{
			this.Resize( m_resizePointEnd.Id, new Vector( fWidth - m_resizePointEnd.CurrentLocation.X, 0 ), DiagramKey.Shift );
		}

		protected override void SetHeightCore( double fHeight )
		{
			this.Resize( m_resizePointEnd.Id, new Vector( 0, fHeight - m_resizePointEnd.CurrentLocation.Y ), DiagramKey.Shift );
		}

		protected override void OnStyleChanged()
		{
			UpdateParts();
			this.RaiseRenderingChanged();
		}

		/// <summary>
		/// Only the first and last drawn points are used, so an empty list throws from the indexer.
		/// The end handle is moved so that its location equals the drawn span. For example, a
		/// drawing from (10,10) to (40,50) gives a span of (30,40), and with the end at (50,0) the
		/// offset is (-20,40).
		/// </summary>
		protected override Vector ConformToDrawingCore( ReadOnlyCollection<MathPoint> listPoints )
		{
			var ptStart = listPoints[ 0 ].ToPoint();
			var ptEnd = listPoints[ listPoints.Count - 1 ].ToPoint();
			var vect = ptEnd - ptStart;
			this.Resize( m_resizePointEnd.Id, vect - (Vector)m_resizePointEnd.CurrentLocation );
			return new Vector();
		}

		protected override DiagramShapeSnapshot CreateSnapshotCore()
		{
			return new LineShapeSnapshot()
			{
				ActiveAttachmentId = m_attachmentActive.IfNotNull( x => (int?) x.Id ),
				AttachmentEnd = m_attachmentEnd.CreateSnapshot(),
				AttachmentMiddle = m_attachmentMiddle.CreateSnapshot(),
				AttachmentStart = m_attachmentStart.CreateSnapshot(),
				ResizePointEnd = m_resizePointEnd.CreateSnapshot(),
				ResizePointStart = m_resizePointStart.CreateSnapshot(),
			};
		}

		/// <summary>
		/// By default the line is 50 units long and horizontal. UpdateParts places the attachment
		/// points on it.
		/// </summary>
		private LineShape(
			DiagramShapeStyleData style,
			DiagramShapeDisplaySettingsData settingsDisplay
		)
			: base(
				DiagramShapeCreationOptions.None,
				style,
				SupportedShapeStyles.StandardLines | SupportedShapeStyles.LineEndCap,
				settingsDisplay
			)
		{
			m_resizePointStart = new ResizePoint( new Point( 0, 0 ) );
			m_resizePointEnd = new ResizePoint( new Point( 50, 0 ) );
			m_attachmentStart = new AttachmentPoint();
			m_attachmentMiddle = new AttachmentPoint();
			m_attachmentEnd = new AttachmentPoint();
			UpdateParts();
		}

		/// <summary>
		/// Moves handle A by vectOffset and returns what MoveTo reports. When the middle point is
		/// active, A is measured from the middle, and B is rotated about the middle by the same
		/// angle so the middle stays still. Otherwise A is measured from B, and B does not move.
		/// </summary>
		private Vector ResizeLine(
			Vector vectOffset,
			ResizePoint resizePointA,
			ResizePoint resizePointB,
			bool bConstrainAngle
		)
		{
			Point ptDest;

			// Make sure to rotate the other end of the line around the middle if
			// the middle is a better attachment point.
			if( m_attachmentActive == m_attachmentMiddle )
			{
				ptDest = GetDestinationPoint(
					vectOffset,
					resizePointA.CurrentLocation,
					m_attachmentMiddle.Point,
					bConstrainAngle
				);

				var vectMiddleDest = ptDest - m_attachmentMiddle.Point;

				double dRotRad = Vector.AngleBetween(
					vectMiddleDest,
					resizePointA.CurrentLocation - m_attachmentMiddle.Point
				);

				// Have to reverse the angle because we get degrees clockwise.
				dRotRad = -dRotRad.DegreesToRadians();

				var vectEndOther = resizePointB.CurrentLocation - m_attachmentMiddle.Point;

				// From: http://en.wikipedia.org/wiki/Rotation_(mathematics)
				double dX2 = (
					( Math.Cos( dRotRad ) * vectEndOther.X ) - ( Math.Sin( dRotRad ) * vectEndOther.Y )
				);
				double dY2 = (
					( Math.Sin( dRotRad ) * vectEndOther.X ) + ( Math.Cos( dRotRad ) * vectEndOther.Y )
				);

				// Rounded to four decimal places, like the point returned by GetDestinationPoint.
				var vectDestOther = new Vector( Math.Round( dX2, 4 ), Math.Round( dY2, 4 ) );
				resizePointB.MoveTo( vectDestOther + m_attachmentMiddle.Point );
			}
			else
			{
				ptDest = GetDestinationPoint(
					vectOffset,
					resizePointA.CurrentLocation,
					resizePointB.CurrentLocation,
					bConstrainAngle
				);
			}
			return resizePointA.MoveTo( ptDest );
		}

		/// <summary>
		/// For each child, the distance from ptStart to the child's attachment point is laid along
		/// the new line direction, capped at the line length. The child is then shifted so its
		/// attachment point lands there. For example, with a line from (0,0) to a new end of
		/// (0,100) and a child point at (30,0), the ratio is 0.3, the target is (0,30), and
		/// AttachedLocation moves by (-30,30).
		/// </summary>
		private void RotateChildren( Point ptStart, Point ptEndNew )
		{
			foreach( DiagramShape shape in this.Children )
			{
				Point ptAP = shape.GetActiveAttachmentPointLocationRelativeToParent();
				var vectLineNew = ptEndNew - ptStart;
				var vectAP = ptAP - ptStart;

				var vectOffset = (Point)( vectLineNew * Math.Min( 1, vectAP.Length / vectLineNew.Length ) );

				shape.AttachedLocation += vectOffset + (Vector)ptStart - ptAP;
			}
		}

		/// <summary>
		/// The start and end attachment points always follow the resize points. The middle point is
		/// reset to the midpoint only when it is not active, so an active middle stays fixed as the
		/// pivot. For example, with the start at (0,0) and the end at (50,0), the middle is (25,0).
		/// </summary>
		private void UpdateParts()
		{
			m_partLine = new LinePart( PartPurpose.Content, m_resizePointEnd.CurrentLocation, m_resizePointStart.CurrentLocation );
			m_partsArrows = ArrowEndCapParts.CreateForLine( this.Style.LineEndCap, m_partLine.End, m_partLine.Start, m_partLine.End, m_partLine.Start );

			m_attachmentStart.SetPoint( m_resizePointStart.CurrentLocation );
			m_attachmentEnd.SetPoint( m_resizePointEnd.CurrentLocation );

			if( m_attachmentActive != m_attachmentMiddle )
			{
				Vector vect = Vector.Divide(
					Point.Subtract( m_resizePointEnd.CurrentLocation, m_resizePointStart.CurrentLocation ),
					2
				);
				m_attachmentMiddle.SetPoint( Vector.Add( vect, m_resizePointStart.CurrentLocation ) );
			}
		}

		/// <summary>
		/// Returns B plus the vector from B to A+offset, with that vector's angle from horizontal
		/// optionally passed through SnapValue and its length raised to at least 10. Without the
		/// constraint and above the minimum length, the result is simply A+offset, rounded to four
		/// decimal places.
		/// </summary>
		private static Point GetDestinationPoint(
			Vector vectOffset,
			Point ptA,
			Point ptB,
			bool bConstrainAngle
		)
		{
			var vectStartToEnd = ( ptA + vectOffset ) - ptB;
			double fAngleFromHorizontal = Vector.AngleBetween( vectStartToEnd, new Vector( 1.0, 0.0 ) );

			double fAngleToUse = ( bConstrainAngle
				? DiagramShapeUtility.SnapValue( fAngleFromHorizontal, c_fSnapAngle )
				: fAngleFromHorizontal 
			);

			fAngleToUse = -fAngleToUse.DegreesToRadians();

			// For example, a vector of (3,4) has length 5, which is raised to 10, so the point
			// lands at B+(6,8).
			double fLength = Math.Max( 10.0, vectStartToEnd.Length );
			double dBOppositeNew = fLength * Math.Cos( fAngleToUse );
			double dAOppositeNew = fLength * Math.Sin( fAngleToUse );

			return new Point(
				Math.Round( ptB.X + dBOppositeNew, 4 ),
				Math.Round( ptB.Y + dAOppositeNew, 4 )
			);
		}

		/// <summary>
		/// The angle step in degrees handed to SnapValue when the angle is constrained.
		/// </summary>
		private const double c_fSnapAngle = 15.0;

		private readonly ResizePoint m_resizePointStart;
		private readonly ResizePoint m_resizePointEnd;
		private readonly AttachmentPoint m_attachmentStart;
		private readonly AttachmentPoint m_attachmentMiddle;
		private readonly AttachmentPoint m_attachmentEnd;

		/// <summary>
		/// Null when no point is active. While the middle is active, resizing pivots about it.
		/// </summary>
		private AttachmentPoint m_attachmentActive;
		/// <summary>
		/// m_partLine and m_partsArrows are replaced as a whole by each call to UpdateParts.
		/// </summary>
		private LinePart m_partLine;
		private ArrowEndCapParts m_partsArrows;
	}
}
