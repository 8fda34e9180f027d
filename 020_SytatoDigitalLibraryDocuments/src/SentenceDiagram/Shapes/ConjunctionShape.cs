/*
 * Draws a sentence-diagram conjunction: a triangle with its apex at the local origin, plus a top
 * and a bottom line that run from the triangle's vertical side out to an end X, with the bottom
 * half mirroring the top across Y = 0. Only the top end and top corner are stored as resize
 * points; the bottom handles, all five line parts and the corner's X are derived from them and
 * from m_fCornerRatio. Handle drags in ResizeCore go through DoResizeEnd, which clamps the
 * geometry, rebuilds the lines with UpdateParts and then moves or scales children that sat on the
 * old lines. ConjunctionShapeSnapshot saves the direction, attachment and both points to XML and
 * rebuilds the shape from them.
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
    /// <summary>
    /// Left keeps the corner X between -60 and -10 and the end at least 10 units to its right;
    /// Right mirrors this, with the corner X between 10 and 60 and the end at least 10 units to its
    /// left.
    /// </summary>
    public class ConjunctionShape : DiagramShape
    {
        /// <summary>
        /// The two kinds differ only in the direction passed to the private constructor.
        /// </summary>
        public static readonly DiagramShapeKind LeftConjunctionShapeKind = new DiagramShapeKind( "LeftConjunction", false,
            ( options, style, settings ) => new ConjunctionShape( options, style, settings, ShapeDirection.Left ) );

        public static readonly DiagramShapeKind RightConjunctionShapeKind = new DiagramShapeKind( "RightConjunction", false,
            ( options, style, settings ) => new ConjunctionShape( options, style, settings, ShapeDirection.Right ) );

        /// <summary>
        /// Returns null unless the dictionary holds exactly one shape and that shape is a
        /// conjunction. The new shape is placed against the parent's bottom line.
        /// </summary>
        public static ShapeCompositionResult CreateComposedShape( ReadOnlyDictionary<DiagramShape, ReadOnlyCollection<DiagramPart>> dictAbsoluteParts, bool bRightToLeft, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay )
        {
            ShapeCompositionResult result = null;

            if ( dictAbsoluteParts.Keys.OfType<ConjunctionShape>().CountIsExactly( 1 ) && ( dictAbsoluteParts.Count == 1 ) )
            {
                ConjunctionShape shapeParent = ( ConjunctionShape )dictAbsoluteParts.Keys.First();
                // The composed shape takes the parent's direction and always gets hint text.
                ConjunctionShape shapeComposed = new ConjunctionShape( DiagramShapeCreationOptions.HintText, style, settingsDisplay, shapeParent.m_direction );

                // Left takes the bottom line's Right point and Right takes its Left point, both in
                // the parent's local coordinates.
                Point ptTopRight = ( shapeParent.m_direction == ShapeDirection.Left ) ? shapeParent.m_partBottomLine.Right : shapeParent.m_partBottomLine.Left;

                // The offset moves the new shape's bottom-end handle to that point relative to the
                // parent's attachment. Example: a fresh Left shape has its bottom end at (100,
                // 25); with the target at (160, 25) and the attachment at (0, 0), the offset is
                // (60, 0).
                shapeComposed.Resize( c_nBottomEndResizeId, ptTopRight - shapeParent.m_attachment.Point - ( Vector )shapeComposed.GetResizeHandleLocation( c_nBottomEndResizeId ) );

                // The result is anchored at the parent's attachment point in absolute coordinates.
                result = new ShapeCompositionResult( shapeComposed, shapeParent.GetAbsolutePoint( shapeParent.m_attachment.Point ) );
            }

            return result;
        }

        public void SetSize( double fWidth, double fHeight, double fFrontsize )
        {
            // Height is negated because the top half lies at negative Y.
            fHeight *= -1;
            if ( m_direction == ShapeDirection.Left )
            {
                m_resizePointTopEnd.MoveTo( new Point( -fWidth, fHeight ) );
                m_resizePointTopCorner.MoveTo( new Point( -fFrontsize, fHeight ) );
            }
            else
            {
                m_resizePointTopEnd.MoveTo( new Point( fWidth, fHeight ) );
                m_resizePointTopCorner.MoveTo( new Point( fFrontsize, fHeight ) );
            }

            // The ratio is recomputed so that later GetCornerX calls reproduce the front size.
            // Unlike DoResizeEnd, this path does not clamp the height or the corner, and it does
            // not move children.
            m_fCornerRatio = Math.Abs( m_resizePointTopCorner.CurrentLocation.X/m_resizePointTopCorner.CurrentLocation.Y );
            UpdateParts();
        }

        internal ConjunctionShape( ConjunctionShapeSnapshot snapshot ) : base( snapshot )
        {
            m_attachment = snapshot.Attachment.CreateAttachment();
            m_direction = snapshot.Direction;
            m_resizePointTopEnd = snapshot.ResizePointTop.CreateResizePoint();

            // A snapshot without a corner point gets the default corner, derived from the top
            // end's Y.
            if ( snapshot.ResizePointCorner != null )
            {
                m_resizePointTopCorner = snapshot.ResizePointCorner.CreateResizePoint();
                m_fCornerRatio = Math.Abs( m_resizePointTopCorner.CurrentLocation.X/m_resizePointTopCorner.CurrentLocation.Y );
            }
            else
            {
                // GetDefaultCornerX also sets m_fCornerRatio as a side effect.
                m_resizePointTopCorner = new ResizePoint( new Point( GetDefaultCornerX( m_resizePointTopEnd.CurrentLocation.Y ),
                    m_resizePointTopEnd.CurrentLocation.Y ) );
            }

            UpdateParts();
        }

        /// <summary>
        /// There is a single attachment, so it is both the default and the active one.
        /// </summary>
        protected override int? GetDefaultAttachmentPointIdCore() => m_attachment.Id;
        protected override int? GetActiveAttachmentPointIdCore() => m_attachment.Id;

        protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore() { yield return m_attachment; }

        /// <summary>
        /// Yields the triangle lines, the two horizontal lines, four resize handles and the
        /// attachment handle.
        /// </summary>
        protected override IEnumerable<DiagramPart> GetPartsCore()
        {
            yield return m_partTriangleA;
            yield return m_partTriangleB;
            yield return m_partTriangleC;
            yield return m_partTopLine;
            yield return m_partBottomLine;
            yield return new ResizeHandlePart( m_resizePointTopEnd.Id, m_resizePointTopEnd.CurrentLocation );
            yield return new ResizeHandlePart( m_resizePointTopCorner.Id, m_resizePointTopCorner.CurrentLocation );
            // The bottom handles are mirror images of the stored top points and are not stored
            // themselves.
            yield return new ResizeHandlePart( c_nBottomEndResizeId, new Point( m_resizePointTopEnd.CurrentLocation.X,
                -m_resizePointTopEnd.CurrentLocation.Y ) );
            yield return new ResizeHandlePart( c_nBottomCornerResizeId, new Point( m_resizePointTopCorner.CurrentLocation.X, - m_resizePointTopCorner.CurrentLocation.Y ) );
            // The attachment handle sits at the origin, the apex shared by triangle lines B and C.
            yield return new AttachmentHandlePart( m_attachment.Id, new Point() );
        }

        /// <summary>
        /// The stored point ids are compared before the fixed bottom ids. An unknown id throws.
        /// </summary>
        protected override Point GetResizeHandleLocationCore( int nResizeHandleId )
        {
            if ( nResizeHandleId == m_resizePointTopEnd.Id )
            {
                return m_resizePointTopEnd.CurrentLocation;
            }
            else if ( nResizeHandleId == c_nBottomEndResizeId )
            {
                Point ptTopEnd = m_resizePointTopEnd.CurrentLocation;
                return new Point( ptTopEnd.X, -m_resizePointTopEnd.CurrentLocation.Y );
            }
            else if ( nResizeHandleId == m_resizePointTopCorner.Id )
            {
                return m_resizePointTopCorner.CurrentLocation;
            }
            else if ( nResizeHandleId == c_nBottomCornerResizeId )
            {
                Point ptTopCorner = m_resizePointTopCorner.CurrentLocation;
                return new Point( ptTopCorner.X, -m_resizePointTopCorner.CurrentLocation.Y );
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Replaces all five parts with new objects. The corner X comes from the ratio, not from
        /// the stored corner point. Example for Left with the end at (100,-25) and ratio 1: the
        /// corner X is -25, A runs from (-25,-25) to (-25,25), and the top line runs from (-25,-25)
        /// to (100,-25).
        /// </summary>
        private void UpdateParts()
        {
            double fTopEndX = m_resizePointTopEnd.CurrentLocation.X;
            double fTopEndY = m_resizePointTopEnd.CurrentLocation.Y;
            double fCornerX = GetCornerX( fTopEndY );

            m_partTriangleA = new LinePart( PartPurpose.Content, new Point( fCornerX, fTopEndY ), new Point( fCornerX, -fTopEndY ) );
            m_partTriangleB = new LinePart( PartPurpose.Content, new Point(), new Point( fCornerX, -fTopEndY ) );
            m_partTriangleC = new LinePart( PartPurpose.Content, new Point(), new Point( fCornerX, fTopEndY ) );
            m_partTopLine = new LinePart( PartPurpose.Content, new Point( fCornerX, fTopEndY ), new Point( fTopEndX, fTopEndY ) );
            m_partBottomLine = new LinePart( PartPurpose.Content, new Point( fCornerX, -fTopEndY ), new Point( fTopEndX, -fTopEndY ) );
        }

        /// <summary>
        /// An unknown handle id leaves the shape unchanged and returns a zero vector.
        /// </summary>
        protected override Vector ResizeCore( int nResizeHandleId, Vector vectOffset, DiagramKey keysDown )
        {
            Vector vectActualOffset = new Vector();

            if ( nResizeHandleId == m_resizePointTopEnd.Id )
            {
                vectActualOffset = DoResizeEnd( vectOffset );
            }
            else if ( nResizeHandleId == c_nBottomEndResizeId )
            {
                // A bottom-end drag is mirrored into a top-end drag, and the applied offset is
                // mirrored back for the caller.
                vectActualOffset = DoResizeEnd( new Vector( vectOffset.X, -vectOffset.Y ) );
                vectActualOffset = new Vector( vectActualOffset.X, -vectActualOffset.Y );
            }
            else if ( nResizeHandleId == m_resizePointTopCorner.Id )
            {
                // A corner drag first fixes the new ratio, then moves the end by the same clamped
                // offset. Example for Left: corner (-25,-25) dragged by (-10,0) gives ratio 1.4,
                // the end X moves from 100 to 90, and the corner is recomputed at -35.
                vectOffset = UpdateCornerRatio( vectOffset );
                vectActualOffset = DoResizeEnd( vectOffset );
            }
            else if ( nResizeHandleId == c_nBottomCornerResizeId )
            {
                // Mirrored in the same way as a bottom-end drag.
                vectOffset = UpdateCornerRatio( new Vector( vectOffset.X, -vectOffset.Y ) );
                vectActualOffset = DoResizeEnd( vectOffset );
                vectActualOffset = new Vector( vectActualOffset.X, -vectActualOffset.Y );
            }

            return vectActualOffset;
        }

        /// <summary>
        /// With only one attachment point there is nothing to switch.
        /// </summary>
        protected override void SetActiveAttachmentPointCore( int? nAttachmentPointId ) { }

        protected override void SetWidthCore( double fWidth )
        {
            // Right ends sit at negative X, so the width is negated to get the target end X.
            if ( m_direction == ShapeDirection.Right ) fWidth *= -1;
            Resize( m_resizePointTopEnd.Id, new Vector( fWidth - m_resizePointTopEnd.CurrentLocation.X, 0 ) );
        }
        /// <summary>
        /// The target top Y is -fHeight. The offset is the difference from the current top end's Y.
        /// </summary>
        protected override void SetHeightCore( double fHeight ) { Resize( m_resizePointTopEnd.Id, new Vector( 0, -fHeight - m_resizePointTopEnd.CurrentLocation.Y ) ); }

        /// <summary>
        /// Takes the last drawn point as the bottom end. The top peak is the point with the
        /// greatest X for Left, or the smallest X for Right, as ranked by the comparison passed to
        /// Max.
        /// </summary>
        protected override Vector ConformToDrawingCore( ReadOnlyCollection<MathPoint> listPoints )
        {
            Point ptBottomPeak = listPoints[listPoints.Count - 1].ToPoint();
            Point ptTopPeak;

            if ( m_direction == ShapeDirection.Left )
            {
                ptTopPeak = listPoints.Max( ( first, second ) => first.X > second.X ? 1 : ( ( first.X < second.X ) ? -1 : 0 ) ).ToPoint();
            }
            else
            {
                ptTopPeak = listPoints.Max( ( first, second ) => first.X < second.X ? 1 : ( ( first.X > second.X ) ? -1 : 0 ) ).ToPoint();
            }

            // Moves the bottom-end handle so that, measured from the top peak, it lands on the
            // bottom peak.
            Resize( c_nBottomEndResizeId, ptBottomPeak - ptTopPeak - ( Vector )GetResizeHandleLocation( c_nBottomEndResizeId ) );

            // Returns the vector from the attachment point to the top peak.
            return ptTopPeak - m_attachment.Point;
        }

        /// <summary>
        /// The corner point is always written, so reloading restores the saved ratio.
        /// </summary>
        protected override DiagramShapeSnapshot CreateSnapshotCore()
        {
            return new ConjunctionShapeSnapshot
            {
                Attachment = m_attachment.CreateSnapshot(),
                Direction = m_direction,
                ResizePointTop = m_resizePointTopEnd.CreateSnapshot(),
                ResizePointCorner = m_resizePointTopCorner.CreateSnapshot()
            };
        }

        private ConjunctionShape( DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, ShapeDirection direction )
            : base( options, style, SupportedShapeStyles.StandardLines, settingsDisplay )
        {
            m_direction = direction;

            m_attachment = new AttachmentPoint();
            // Left defaults to an end at (100,-25) and Right to one at (-100,-25).
            double fMultiplier = ( m_direction == ShapeDirection.Left ) ? 100 : -100;
            const double fDefaultTopY = -25;
            m_resizePointTopEnd = new ResizePoint( new Point( fMultiplier, fDefaultTopY ) );
            // This call must come before GetCornerX below, because it sets m_fCornerRatio.
            m_resizePointTopCorner = new ResizePoint( new Point( GetDefaultCornerX( fDefaultTopY ), fDefaultTopY ) );

            double fLeftX = GetCornerX( fDefaultTopY );
            double fRightX = fMultiplier;
            const double fOffsetY = 25;
            // The midpoint between the corner X and the end X. For Left with the defaults, (100 -
            // -25)/2 + -25 = 37.5.
            double fMeanX = ( fRightX - fLeftX )/2 + fLeftX;

            // The top hint goes at the top line's height and the bottom hint at the mirrored
            // height.
            if ( options.HasFlag( DiagramShapeCreationOptions.HintText ) )
            {
                AddHintText( style, settingsDisplay, OurResources.SentenceDiagramConjunctionTopHintText,
                    new Point( fMeanX, fDefaultTopY ) );
                AddHintText( style, settingsDisplay, OurResources.SentenceDiagramConjunctionBottomHintText,
                    new Point( fMeanX, fOffsetY ) );
            }

            UpdateParts();
        }

        /// <summary>
        /// Applies an offset to the top end and returns the offset that MoveTo actually applied.
        /// The bottom side follows through mirroring.
        /// </summary>
        private Vector DoResizeEnd( Vector offset )
        {
            double fTopEndX = m_resizePointTopEnd.CurrentLocation.X + offset.X;
            double fTopEndY = m_resizePointTopEnd.CurrentLocation.Y;
            double fTopY = fTopEndY + offset.Y;

            // The old parts are captured because UpdateParts replaces these fields with new
            // objects, and the child moves below need both old and new lines.
            LinePart linePartOldTop = m_partTopLine;
            LinePart linePartOldBottom = m_partBottomLine;
            LinePart linePartOldTriangleA = m_partTriangleA;
            LinePart linePartOldTriangleB = m_partTriangleB;
            LinePart linePartOldTriangleC = m_partTriangleC;

            // Keeps the top at Y of at most -10, so each half is at least 10 high. Example:
            // current Y -25 with offset +30 gives 5, which is clamped to -10.
            fTopY = Math.Min( fTopY, -10 );
            double fCornerX = GetCornerX( fTopY );

            if ( m_direction == ShapeDirection.Left )
            {
                // Keeps the end at least c_fMinSize beyond the corner, in the direction's sense.
                fTopEndX = Math.Max( fCornerX + c_fMinSize, fTopEndX );
            }
            else
            {
                fTopEndX = Math.Min( fCornerX - c_fMinSize, fTopEndX );
            }

            m_resizePointTopCorner.MoveTo( new Point( fCornerX, fTopY ) );
            Vector vectActualOffset = m_resizePointTopEnd.MoveTo( new Point( fTopEndX, fTopY ) );

            UpdateParts();

            // Children on the horizontal lines shift by the change in the line's start, while
            // children on the triangle lines are scaled from the old line to the new one.
            MoveChildrenOnLine( linePartOldTop, m_partTopLine.Start - linePartOldTop.Start );
            MoveChildrenOnLine( linePartOldBottom, m_partBottomLine.Start - linePartOldBottom.Start );
            ScaleChildrenOnLine( linePartOldTriangleA, m_partTriangleA );
            ScaleChildrenOnLine( linePartOldTriangleB, m_partTriangleB );
            ScaleChildrenOnLine( linePartOldTriangleC, m_partTriangleC );

            return vectActualOffset;
        }

        /// <summary>
        /// The corner distance equals the half-height, capped at 60, and the resulting ratio is
        /// stored. Example: top Y -25 gives 25 and ratio 1; top Y -100 gives 60 and ratio 0.6.
        /// </summary>
        private double GetDefaultCornerX( double fTopY )
        {
            const double c_fMaxTriangleSize = 60;
            double fCornerX = -fTopY;

            if( fCornerX > c_fMaxTriangleSize )
            {
                fCornerX = c_fMaxTriangleSize;
            }
            
            m_fCornerRatio = Math.Abs( fCornerX/fTopY );

            if ( m_direction == ShapeDirection.Left )
            {
                fCornerX *= -1;
            }

            return fCornerX;
        }

        /// <summary>
        /// Scales the corner distance with the height by the stored ratio. Example: top Y -45 with
        /// ratio 1 gives 45, which is -45 for Left. The result is then clamped.
        /// </summary>
        private double GetCornerX( double fTopY )
        {
            double fCornerX = -fTopY*m_fCornerRatio;
            if ( m_direction == ShapeDirection.Left ) fCornerX *= -1;

            return ConstrainCornerX( fCornerX );
        }

        /// <summary>
        /// Keeps the corner distance from the apex between c_fMinSize and 60, negative for Left and
        /// positive for Right.
        /// </summary>
        private double ConstrainCornerX( double fCornerX )
        {
            const double c_fMaxTriangleSize = 60;
            double fConstrainedX = fCornerX;

            if ( m_direction == ShapeDirection.Left )
            {
                fConstrainedX = Math.Min( -c_fMinSize, fConstrainedX );
                fConstrainedX = Math.Max( -c_fMaxTriangleSize, fConstrainedX );
            }
            else
            {
                fConstrainedX = Math.Max( c_fMinSize, fConstrainedX );
                fConstrainedX = Math.Min( c_fMaxTriangleSize, fConstrainedX );
            }

            // Writes a message to standard error whenever clamping changed the value.
            if ( fCornerX != fConstrainedX ) Console.Error.WriteLine( "Constrained ConrnerX" );

            return fConstrainedX;
        }

        /// <summary>
        /// Clamps the dragged corner like DoResizeEnd does, derives the ratio from the clamped
        /// position, and returns the clamped offset so that the end moves consistently.
        /// </summary>
        private Vector UpdateCornerRatio( Vector vectOffset )
        {
            double fCornerX = ConstrainCornerX( m_resizePointTopCorner.CurrentLocation.X + vectOffset.X );
            double fCornerY = Math.Min( -10, m_resizePointTopCorner.CurrentLocation.Y + vectOffset.Y );

            m_fCornerRatio = Math.Abs( fCornerX/fCornerY );

            return new Vector( fCornerX - m_resizePointTopCorner.CurrentLocation.X, fCornerY - m_resizePointTopCorner.CurrentLocation.Y );
        }

        private const double c_fDefaultTopY = -25;
        private const double c_fMaxTriangleSize = 60;
        private const double c_fMinSize = 10;
        /// <summary>
        /// Fixed ids for the mirrored bottom handles, which have no ResizePoint of their own.
        /// </summary>
        private const int c_nBottomEndResizeId = 42;
        private const int c_nBottomCornerResizeId = 69;

        private readonly AttachmentPoint m_attachment;
        private readonly ResizePoint m_resizePointTopEnd;
        private readonly ResizePoint m_resizePointTopCorner;
        private readonly ShapeDirection m_direction;

        private LinePart m_partTriangleA;
        private LinePart m_partTriangleB;
        private LinePart m_partTriangleC;
        private LinePart m_partTopLine;
        private LinePart m_partBottomLine;
        /// <summary>
        /// The ratio |corner X / top Y|. It lets the triangle's width follow height changes in
        /// GetCornerX.
        /// </summary>
        private double m_fCornerRatio;
    }

    /// <summary>
    /// Serializable state: the direction as an XML attribute, and the attachment and both resize
    /// points as child elements.
    /// </summary>
    internal sealed class ConjunctionShapeSnapshot : DiagramShapeSnapshot
    {
        public ConjunctionShapeSnapshot() : base( SnapshotName ) { }

        public static string SnapshotName = "ConjunctionShapeSnapshot";

        public AttachmentPointSnapshot Attachment { get; set; }
        public ShapeDirection Direction { get; set; }
        public ResizePointSnapshot ResizePointTop { get; set; }
        public ResizePointSnapshot ResizePointCorner { get; set; }

        protected override void SaveAttributesCore( System.Xml.XmlWriter writer )
        {
            base.SaveAttributesCore( writer );
            DiagramShapeSerializerUtility.WriteAttributeEnum( writer, "Direction", Direction );
        }

        protected override void SaveElementsCore( System.Xml.XmlWriter writer )
        {
            base.SaveElementsCore( writer );
            DiagramShapeSerializerUtility.WriteElement( writer, "Attachment", Attachment );
            DiagramShapeSerializerUtility.WriteElement( writer, "ResizePointTop", ResizePointTop );
            DiagramShapeSerializerUtility.WriteElement( writer, "ResizePointCorner", ResizePointCorner );
        }

        protected override void LoadAttributesCore( System.Xml.XmlReader reader )
        {
            base.LoadAttributesCore( reader );
            Direction = DiagramShapeSerializerUtility.ReadAttributeEnum<ShapeDirection>( reader, "Direction" );
        }

        /// <summary>
        /// Fills in only the elements it recognizes by local name, after the base class has read
        /// the element.
        /// </summary>
        protected override void LoadElementCore( System.Xml.XmlReader reader )
        {
            base.LoadElementCore( reader );

            switch ( reader.LocalName )
            {
                case "Attachment":
                    Attachment = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot( reader );
                    break;

                case "ResizePointTop":
                    ResizePointTop = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot( reader );
                    break;

                case "ResizePointCorner":
                    ResizePointCorner = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot( reader );
                    break;

            }
        }

        /// <summary>
        /// Rebuilds through the snapshot constructor, which fills in a default corner when none was
        /// loaded.
        /// </summary>
        protected override DiagramShape CreateShapeCore()
        {
            return new ConjunctionShape( this );
        }
    }
}
