/*
 * Models a diagram shape that is either a half-ellipse arc bulging left, right, up or down, or a
 * full ellipse drawn as two mirrored half-ellipses. The geometry lives in resize points in
 * shape-local coordinates: Start, End and Middle (the apex of the bulge), plus a mirrored apex in
 * Ellipse mode, with an attachment point at each of the same locations. A drag enters ResizeCore,
 * which routes to endpoint or midpoint helpers chosen by the handle and the active attachment
 * point. NormalizePoints then moves Start back to the origin, UpdateParts rebuilds the curve and
 * arrow parts from the points, and children are rescaled from the old parts onto the new ones.
 * Left and Right use the vertical helpers with a vertical chord; Top, Bottom and Ellipse use the
 * horizontal ones.
 */
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;
using Sytato.Utility.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    /// <summary>
    /// After each pass through ResizeCore, Start sits at (0,0) and End shares its X (Left/Right) or
    /// its Y (other modes), so the chord lies on an axis and Middle's other coordinate is the
    /// bulge.
    /// </summary>
    public sealed class ArcShape : DiagramShape
    {
        /// <summary>
        /// UpdateParts copies the Middle, End and mirrored-apex locations onto these attachment
        /// points; Start's attachment is not set there, since Start is kept at the origin.
        /// </summary>
        private readonly AttachmentPoint m_attachmentStart;
        private readonly AttachmentPoint m_attachmentMiddle;
        private readonly AttachmentPoint m_attachmentEnd;
        /// <summary>
        /// Created only in Ellipse mode and null otherwise, which is why the ellipse-only paths
        /// test m_mode first.
        /// </summary>
        private readonly AttachmentPoint m_attachmentEllipseMiddle;

        private readonly ResizePoint m_resizePointStart;
        private readonly ResizePoint m_resizePointMiddle;
        private readonly ResizePoint m_resizePointEnd;
        /// <summary>
        /// Ellipse-only, like m_attachmentEllipseMiddle; its location is re-derived from Middle on
        /// every horizontal rebuild.
        /// </summary>
        private readonly ResizePoint m_resizePointEllipseMiddle;

        private readonly ArcShapeMode m_mode;
        /// <summary>
        /// True only for Left and Right; Ellipse counts as horizontal.
        /// </summary>
        private readonly bool m_bIsVertical;

        /// <summary>
        /// UpdateParts replaces this with a new instance instead of editing it, so ResizeCore can
        /// keep the old one and rescale children across.
        /// </summary>
        private Parts.HalfEllipsePart m_partEllipse;
        /// <summary>
        /// Assigned only in Ellipse mode, on the horizontal path; null otherwise.
        /// </summary>
        private Parts.HalfEllipsePart m_partMirrorEllipse;
        /// <summary>
        /// End-cap arrows, built only for the four arc modes; stays null for Ellipse.
        /// </summary>
        private ArrowEndCapParts m_partsArrows;

        /// <summary>
        /// Selected attachment point, or null. The resize helpers read it to decide what stays
        /// anchored; for example, with End active, midpoint drags keep End fixed and move Start.
        /// </summary>
        private AttachmentPoint m_attachmentActive;

        /// <summary>
        /// Each factory ignores the creation options and builds the default 65-unit shape in the
        /// given mode.
        /// </summary>
        public static readonly DiagramShapeKind LeftCurveShapeKind = new DiagramShapeKind(
            "LeftCurve",
            false,
            (options, style, settings) => new ArcShape(ArcShapeMode.Left, style, settings));
        public static readonly DiagramShapeKind RightCurveShapeKind = new DiagramShapeKind(
            "RightCurve",
            false,
            (options, style, settings) => new ArcShape(ArcShapeMode.Right, style, settings));
        public static readonly DiagramShapeKind TopCurveShapeKind = new DiagramShapeKind(
            "TopCurve",
            false,
            (options, style, settings) => new ArcShape(ArcShapeMode.Top, style, settings));
        public static readonly DiagramShapeKind BottomCurveShapeKind = new DiagramShapeKind(
            "BottomCurve",
            false,
            (options, style, settings) => new ArcShape(ArcShapeMode.Bottom, style, settings));
        public static readonly DiagramShapeKind EllipseShapeKind = new DiagramShapeKind(
            "Ellipse",
            false,
            (options, style, settings) => new ArcShape(ArcShapeMode.Ellipse, style, settings));

        /// <summary>
        /// Restores a shape from a snapshot. The ellipse-only members are read only in Ellipse
        /// mode, and the parts are rebuilt at the end because they are not stored.
        /// </summary>
        internal ArcShape(ArcShapeSnapshot snapshot)
            : base(snapshot)
        {
            m_attachmentEnd = snapshot.AttachmentEnd.CreateAttachment();
            m_attachmentMiddle = snapshot.AttachmentMiddle.CreateAttachment();
            m_attachmentStart = snapshot.AttachmentStart.CreateAttachment();

            m_bIsVertical = snapshot.IsVertical;
            m_mode = snapshot.ShapeMode;

            m_resizePointEnd = snapshot.ResizePointEnd.CreateResizePoint();
            m_resizePointMiddle = snapshot.ResizePointMiddle.CreateResizePoint();
            m_resizePointStart = snapshot.ResizePointStart.CreateResizePoint();

            if (m_mode == ArcShapeMode.Ellipse)
            {
                m_attachmentEllipseMiddle = snapshot.AttachmentEllipseMiddle.CreateAttachment();
                m_resizePointEllipseMiddle = snapshot.ResizePointEllipseMiddle.CreateResizePoint();
            }

            if (snapshot.ActiveAttachmentId != null)
            {
                // Resolved by id only after every attachment field is assigned, because the active
                // point must be one of them.
                m_attachmentActive = this.GetAttachmentPoint(snapshot.ActiveAttachmentId.Value);
            }

            UpdateParts();
        }

        protected override int? GetDefaultAttachmentPointIdCore()
        {
            return null;
        }

        protected override int? GetActiveAttachmentPointIdCore()
        {
            // Null when no attachment point is active.
            return m_attachmentActive.IfNotNull(x => x.Id);
        }

        /// <summary>
        /// Three points in every mode, plus the mirrored apex in Ellipse mode.
        /// </summary>
        protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
        {
            yield return m_attachmentStart;
            yield return m_attachmentMiddle;
            yield return m_attachmentEnd;

            if (m_mode == ArcShapeMode.Ellipse)
            {
                yield return m_attachmentEllipseMiddle;
            }
        }

        /// <summary>
        /// Content parts come first and handles after. Each handle slot yields whatever
        /// ResizeOrAttachment picks for that point given the active attachment.
        /// </summary>
        protected override IEnumerable<DiagramPart> GetPartsCore()
        {
            yield return m_partEllipse;

            if (m_mode == ArcShapeMode.Ellipse)
            {
                yield return m_partMirrorEllipse;
                yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentEllipseMiddle, m_resizePointEllipseMiddle);
            }

            if (m_partsArrows != null)
            {
                foreach (var linePart in m_partsArrows.YieldParts())
                {
                    yield return linePart;
                }
            }

            yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentStart, m_resizePointStart);
            yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentMiddle, m_resizePointMiddle);
            yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentEnd, m_resizePointEnd);
        }

        /// <summary>
        /// Maps a handle id to the handle's current local position; an id matching none of the
        /// checks ends in an exception.
        /// </summary>
        protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
        {
            if (nResizeHandleId == m_resizePointStart.Id)
            {
                return m_resizePointStart.CurrentLocation;
            }
            else if (nResizeHandleId == m_resizePointMiddle.Id)
            {
                return m_resizePointMiddle.CurrentLocation;
            }
            else if (nResizeHandleId == m_resizePointEnd.Id)
            {
                return m_resizePointEnd.CurrentLocation;
            }
            else if (nResizeHandleId == m_resizePointEllipseMiddle.Id)
            {
                return m_resizePointEllipseMiddle.CurrentLocation;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Builds the default shape: Start at the origin and a 65-unit chord. Right puts End at
        /// (0,65) and Middle at (32.5,32.5), and Left negates the bulge to (-32.5,32.5). Horizontal
        /// modes put End at (65,0) and Middle at (32.5,32.5), and Top negates Y to (32.5,-32.5).
        /// Because the bulge equals half the chord, each default is a semicircle.
        /// </summary>
        private ArcShape(ArcShapeMode mode, DiagramShapeStyleData dataStyle, DiagramShapeDisplaySettingsData settingsDisplay)
            : base(DiagramShapeCreationOptions.None, dataStyle, SupportedShapeStyles.StandardLines | SupportedShapeStyles.LineEndCap, settingsDisplay)
        {
            m_attachmentStart = new AttachmentPoint();
            m_attachmentMiddle = new AttachmentPoint();
            m_attachmentEnd = new AttachmentPoint();

            m_mode = mode;

            m_bIsVertical = m_mode == ArcShapeMode.Left
                         || m_mode == ArcShapeMode.Right;

            double curveLen = 65;
            double curveMid = curveLen / 2;

            m_resizePointStart = new ResizePoint(new Point());

            if (m_bIsVertical)
            {
                m_resizePointEnd = new ResizePoint(new Point(0, curveLen));

                if (m_mode == ArcShapeMode.Left)
                {
                    // Only the bulge direction flips. End was already placed with the positive
                    // length, and curveMid stays positive.
                    curveLen *= -1;
                }

                m_resizePointMiddle = new ResizePoint(new Point(curveLen / 2, curveMid));
            }
            else
            {
                m_resizePointEnd = new ResizePoint(new Point(curveLen, 0));

                if (m_mode == ArcShapeMode.Top)
                {
                    curveLen *= -1;
                }

                m_resizePointMiddle = new ResizePoint(new Point(curveMid, curveLen / 2));
            }

            if (m_mode == ArcShapeMode.Ellipse)
            {
                m_attachmentEllipseMiddle = new AttachmentPoint();
                // The ellipse apex is Middle reflected across the chord: (32.5,-32.5) for the
                // default.
                m_resizePointEllipseMiddle = new ResizePoint(new Point(m_resizePointMiddle.CurrentLocation.X, -m_resizePointMiddle.CurrentLocation.Y));
            }

            UpdateParts();
        }

        /// <summary>
        /// Right, Bottom and Ellipse count as clockwise. The flag sets the sweep of the
        /// half-ellipse parts and the sign of the Shift-forced bulge in UpdateMiddleX and
        /// UpdateMiddleY.
        /// </summary>
        private bool IsClockwise
        {
            get
            {
                return m_mode == ArcShapeMode.Right
                    || m_mode == ArcShapeMode.Bottom
                    || m_mode == ArcShapeMode.Ellipse;
            }
        }

        /// <summary>
        /// Handles a drag of one handle, then re-anchors and rebuilds. It returns the offset the
        /// dragged point actually moved, which can differ from vectOffset where clamps apply. Shift
        /// becomes the force-aspect flag for the helpers.
        /// </summary>
        protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
        {
            Vector vectResult;

            if (nResizeHandleId == m_resizePointStart.Id)
            {
                // resizeA is the dragged endpoint and resizeB its partner; the helpers give both
                // the same chord coordinate.
                vectResult = MoveEndpoint(vectOffset, m_resizePointStart, m_resizePointEnd, keysDown.HasFlag(DiagramKey.Shift));
            }
            else if (nResizeHandleId == m_resizePointEnd.Id)
            {
                vectResult = MoveEndpoint(vectOffset, m_resizePointEnd, m_resizePointStart, keysDown.HasFlag(DiagramKey.Shift));
            }
            else if (nResizeHandleId == m_resizePointMiddle.Id)
            {
                // Ellipse with the mirrored apex anchored: Start and End move by half the Y
                // offset, and UpdateMiddleX moves Middle by twice that. After normalization the
                // mirrored apex therefore stays in place. For example, with a height of 60 and a
                // drag of 10 down, the chord drops 5, Middle drops 10, and the height becomes 70.
                if (m_mode == ArcShapeMode.Ellipse && m_attachmentActive == m_attachmentEllipseMiddle)
                {
                    vectResult = MoveEndpoint(new Vector(0, vectOffset.Y / 2), m_resizePointStart, m_resizePointEnd, keysDown.HasFlag(DiagramKey.Shift));
                }
                else
                {
                    vectResult = UpdateMidpoint(vectOffset, keysDown.HasFlag(DiagramKey.Shift));
                }
            }
            else if (nResizeHandleId == m_resizePointEllipseMiddle.Id)
            {
                // The same half-offset stretch, used when Middle is the anchor. Here Middle stays
                // put while the chord moves half the offset, so the mirrored apex, re-derived from
                // Middle, follows the full Y offset.
                if (m_attachmentActive == m_attachmentMiddle)
                {
                    vectResult = MoveEndpoint(new Vector(0, vectOffset.Y / 2), m_resizePointStart, m_resizePointEnd, keysDown.HasFlag(DiagramKey.Shift));
                }
                else
                {
                    // With no such anchor, this handle drives Middle with Y flipped, because it
                    // sits at Middle reflected across the chord.
                    vectResult = UpdateMidpoint(new Vector(vectOffset.X, -vectOffset.Y), keysDown.HasFlag(DiagramKey.Shift));
                }
            }
            else
            {
                throw new InvalidOperationException();
            }

            // Kept before UpdateParts replaces them, so children placed along the old curves can
            // be rescaled onto the new ones.
            var oldEllipse = m_partEllipse;
            var oldMirrorEllipse = m_partMirrorEllipse;
            var oldArrows = m_partsArrows;

            // Normalizing first means the new parts are built from Start-relative points.
            NormalizePoints();
            UpdateParts();

            ScaleChildrenOnHalfEllipse(oldEllipse, m_partEllipse);

            // The mirror half exists only in Ellipse mode.
            if (oldMirrorEllipse != null)
            {
                ScaleChildrenOnHalfEllipse(oldMirrorEllipse, m_partMirrorEllipse);
            }

            if (m_partsArrows != null)
            {
                ArrowEndCapParts.ScaleChildrenOnLine(oldArrows, m_partsArrows, Style.LineEndCap, ScaleChildrenOnLine);
            }

            return vectResult;
        }

        /// <summary>
        /// The chord axis picks the variant: vertical for Left and Right, horizontal for the rest.
        /// </summary>
        private Vector MoveEndpoint(Vector vectOffset, ResizePoint resizeA, ResizePoint resizeB, bool bForceAspectRatio)
        {
            return m_bIsVertical
                ? MoveEndpointVertical(vectOffset, resizeA, resizeB, bForceAspectRatio)
                : MoveEndpointHorizontal(vectOffset, resizeA, resizeB, bForceAspectRatio);
        }

        private Vector UpdateMidpoint(Vector vectOffset, bool bForceAspectRatio)
        {
            return m_bIsVertical
                ? UpdateMidpointVertical(vectOffset, bForceAspectRatio)
                : UpdateMidpointHorizontal(vectOffset, bForceAspectRatio);
        }

        /// <summary>
        /// Rebuilds the curve and arrow parts from the resize points, then moves the attachment
        /// points onto the new locations so attachments follow the geometry.
        /// </summary>
        private void UpdateParts()
        {
            if (m_bIsVertical)
            {
                UpdatePartsVertical();
            }
            else
            {
                UpdatePartsHorizontal();
            }

            m_attachmentMiddle.SetPoint(m_resizePointMiddle.CurrentLocation);
            m_attachmentEnd.SetPoint(m_resizePointEnd.CurrentLocation);

            if (m_mode == ArcShapeMode.Ellipse)
            {
                m_attachmentEllipseMiddle.SetPoint(m_resizePointEllipseMiddle.CurrentLocation);
            }
        }

        /// <summary>
        /// Moves the apex of a Left/Right arc while the fixed endpoint stays put. The other
        /// endpoint moves twice the apex's Y shift, which keeps Middle at the chord's midpoint.
        /// </summary>
        private Vector UpdateMidpointVertical(Vector vectOffset, bool bForceAspectRatio)
        {
            ResizePoint resizeFixed;
            ResizePoint resizeMovable;
            GetResizePoints(out resizeFixed, out resizeMovable);

            double fX = m_resizePointMiddle.CurrentLocation.X + vectOffset.X;
            // Keeps the bulge at least 20 from the chord line x = 0: X of at least 20 for Right,
            // at most -20 for Left.
            if (m_mode == ArcShapeMode.Right)
            {
                fX = Math.Max(20, fX);
            }
            else
            {
                fX = Math.Min(-20, fX);
            }

            double fY = m_resizePointMiddle.CurrentLocation.Y + vectOffset.Y;

            // When Middle is below the fixed point, Y stays at least 20; otherwise it stays at
            // most End's Y minus 20.
            if (m_resizePointMiddle.CurrentLocation.Y > resizeFixed.CurrentLocation.Y)
            {
                fY = Math.Max(20, fY);
            }
            else
            {
                fY = Math.Min(m_resizePointEnd.CurrentLocation.Y - 20, fY);
            }

            var ptDest = new Point(fX, fY);
            if (bForceAspectRatio)
            {
                // Shift snaps the apex to a 45-degree line from the fixed endpoint.
                ptDest = DiagramShapeUtility.ConstrainTo45Degrees(ptDest, resizeFixed.CurrentLocation);
            }

            var vectOffsetActual = m_resizePointMiddle.MoveTo(ptDest);
            // Worked case: Start fixed at (0,0), Middle at (32.5,32.5), End at (0,65). Dragging
            // Middle down 10 puts it at y 42.5 and End at 85, so Middle stays halfway. End's X is
            // set to 0, the chord line.
            resizeMovable.MoveTo(new Point(0, resizeMovable.CurrentLocation.Y + vectOffsetActual.Y * 2));

            return vectOffsetActual;
        }

        /// <summary>
        /// Moves the dragged endpoint of a Left/Right arc. Both endpoints end with the same X, so
        /// the chord stays vertical.
        /// </summary>
        private Vector MoveEndpointVertical(Vector vectOffset, ResizePoint resizeA, ResizePoint resizeB, bool bForceAspectRatio)
        {
            double fX;
            // X is frozen when an endpoint is the active attachment, or under Shift unless Middle
            // is the anchor. Otherwise the chord slides sideways within the limits set by
            // CalculateNewX.
            if (m_attachmentActive == m_attachmentEnd || m_attachmentActive == m_attachmentStart || (bForceAspectRatio && m_attachmentActive != m_attachmentMiddle))
            {
                fX = resizeA.CurrentLocation.X;
            }
            else
            {
                fX = CalculateNewX(vectOffset, resizeA);
            }

            double fY;
            // With Middle anchored and Shift held, the endpoint's Y puts it 45 degrees from
            // Middle.
            if (m_attachmentActive == m_attachmentMiddle && bForceAspectRatio)
            {
                fY = CalculateYConstrained(resizeA, resizeB);
            }
            else
            {
                fY = resizeA.CurrentLocation.Y + vectOffset.Y;
                // Otherwise the endpoints stay at least 40 apart, each on its current side, so a
                // drag cannot cross over or collapse the chord.
                if (resizeA.CurrentLocation.Y < resizeB.CurrentLocation.Y)
                {
                    fY = Math.Min(resizeB.CurrentLocation.Y - 40, fY);
                }
                else
                {
                    fY = Math.Max(resizeB.CurrentLocation.Y + 40, fY);
                }
            }

            // The partner moves first to the shared X; UpdateMiddleY may then change its Y.
            resizeB.MoveTo(new Point(fX, resizeB.CurrentLocation.Y));
            Vector vectOffsetActual = resizeA.MoveTo(new Point(fX, fY));

            UpdateMiddleY(vectOffsetActual, resizeB, bForceAspectRatio);

            return vectOffsetActual;
        }

        /// <summary>
        /// Horizontal counterpart of UpdateMidpointVertical. The apex X stays 20 from the fixed
        /// endpoint on Middle's current side. The apex Y stays at least 20 below the chord (Bottom
        /// and Ellipse) or 20 above it (Top). The movable endpoint shifts by twice the apex's X
        /// move along y = 0.
        /// </summary>
        private Vector UpdateMidpointHorizontal(Vector vectOffset, bool bForceAspectRatio)
        {
            ResizePoint resizeFixed;
            ResizePoint resizeMovable;
            GetResizePoints(out resizeFixed, out resizeMovable);

            double fX = m_resizePointMiddle.CurrentLocation.X + vectOffset.X;

            if (m_resizePointMiddle.CurrentLocation.X > resizeFixed.CurrentLocation.X)
            {
                fX = Math.Max(resizeFixed.CurrentLocation.X + 20, fX);
            }
            else
            {
                fX = Math.Min(resizeFixed.CurrentLocation.X - 20, fX);
            }

            double fY = m_resizePointMiddle.CurrentLocation.Y + vectOffset.Y;

            if (m_mode == ArcShapeMode.Top)
            {
                fY = Math.Min(-20, fY);
            }
            else
            {
                fY = Math.Max(20, fY);
            }

            var ptDest = new Point(fX, fY);

            if (bForceAspectRatio)
            {
                ptDest = DiagramShapeUtility.ConstrainTo45Degrees(ptDest, resizeFixed.CurrentLocation);
            }

            var vectOffsetActual = m_resizePointMiddle.MoveTo(ptDest);
            // For example, with Start fixed at 0, End at 65 and Middle x at 32.5, moving Middle
            // right by 10 to 42.5 moves End to 85.
            resizeMovable.MoveTo(new Point(resizeMovable.CurrentLocation.X + vectOffsetActual.X * 2, 0));

            return vectOffsetActual;
        }

        /// <summary>
        /// End is fixed only when End's attachment is active. In every other case, including no
        /// active attachment, Start is fixed.
        /// </summary>
        private void GetResizePoints(out ResizePoint resizeFixed, out ResizePoint resizeMoveable)
        {
            if (m_attachmentActive == m_attachmentEnd)
            {
                resizeFixed = m_resizePointEnd;
                resizeMoveable = m_resizePointStart;
            }
            else
            {
                resizeFixed = m_resizePointStart;
                resizeMoveable = m_resizePointEnd;
            }
        }

        /// <summary>
        /// Mirrors MoveEndpointVertical with the axes swapped: the endpoints share Y, CalculateNewY
        /// keeps that Y 20 short of the apex, and X stays 40 from the partner.
        /// </summary>
        private Vector MoveEndpointHorizontal(Vector vectOffset, ResizePoint resizeA, ResizePoint resizeB, bool bForceAspectRatio)
        {
            double fY;
            if (m_attachmentActive == m_attachmentEnd || m_attachmentActive == m_attachmentStart || (bForceAspectRatio && m_attachmentActive != m_attachmentMiddle))
            {
                fY = resizeA.CurrentLocation.Y;
            }
            else
            {
                fY = CalculateNewY(resizeA, vectOffset);
            }

            double fX;
            // With Middle anchored and Shift held, X puts the endpoint 45 degrees from Middle.
            if (m_attachmentActive == m_attachmentMiddle && bForceAspectRatio)
            {
                fX = CalculateXConstrained(resizeA, resizeB);
            }
            else
            {
                fX = resizeA.CurrentLocation.X + vectOffset.X;
                if (resizeA.CurrentLocation.X < resizeB.CurrentLocation.X)
                {
                    fX = Math.Min(resizeB.CurrentLocation.X - 40, fX);
                }
                else
                {
                    fX = Math.Max(resizeB.CurrentLocation.X + 40, fX);
                }
            }

            resizeB.MoveTo(new Point(resizeB.CurrentLocation.X, fY));
            Vector vectOffsetActual = resizeA.MoveTo(new Point(fX, fY));

            UpdateMiddleX(vectOffsetActual, resizeB, bForceAspectRatio);

            return vectOffsetActual;
        }

        /// <summary>
        /// Returns an X as far from Middle horizontally as resizeA is vertically, on resizeA's side
        /// of resizeB. For example, Middle at (32.5,32.5) and resizeA as End at (65,0), right of
        /// Start, give a distance of 32.5 and X = 65.
        /// </summary>
        private double CalculateXConstrained(ResizePoint resizeA, ResizePoint resizeB)
        {
            double fY = Math.Abs(resizeA.CurrentLocation.Y - m_resizePointMiddle.CurrentLocation.Y);

            double fX;
            if (resizeA.CurrentLocation.X > resizeB.CurrentLocation.X)
            {
                fX = m_resizePointMiddle.CurrentLocation.X + fY;
            }
            else
            {
                fX = m_resizePointMiddle.CurrentLocation.X - fY;
            }

            return fX;
        }

        /// <summary>
        /// Same as CalculateXConstrained with the axes swapped: the vertical offset equals
        /// resizeA's horizontal distance from Middle.
        /// </summary>
        private double CalculateYConstrained(ResizePoint resizeA, ResizePoint resizeB)
        {
            double fX = Math.Abs(resizeA.CurrentLocation.X - m_resizePointMiddle.CurrentLocation.X);

            double fY;
            if (resizeA.CurrentLocation.Y > resizeB.CurrentLocation.Y)
            {
                fY = m_resizePointMiddle.CurrentLocation.Y + fX;
            }
            else
            {
                fY = m_resizePointMiddle.CurrentLocation.Y - fX;
            }

            return fY;
        }

        /// <summary>
        /// Builds the half-ellipse for a Left/Right arc, plus its end-cap arrows in arc modes. For
        /// the default Right arc both radii are 32.5.
        /// </summary>
        private void UpdatePartsVertical()
        {
            // The width radius is the absolute bulge, so Left arcs with negative X still get a
            // positive radius. The height radius is likewise taken as absolute, whichever side of
            // Start the End lies on.
            double fEllipseWidthRadius = Math.Abs(m_resizePointMiddle.CurrentLocation.X);
            double fEllipseHeightRadius = Math.Abs(m_resizePointEnd.CurrentLocation.Y) / 2;

            m_partEllipse = new Parts.HalfEllipsePart(PartPurpose.Content, HalfEllipseKind.Vertical, fEllipseWidthRadius, fEllipseHeightRadius, IsClockwise);
            if (m_mode != ArcShapeMode.Ellipse)
            {
                m_partsArrows = ArrowEndCapParts.CreateForHalfEllipse(
                    Style.LineEndCap,
                    m_partEllipse.StartPoint,
                    m_partEllipse.EndPoint,
                    fEllipseWidthRadius,
                    fEllipseHeightRadius,
                    true,
                    IsClockwise);
            }
        }

        /// <summary>
        /// In horizontal modes the width radius is half the chord and the height radius is the
        /// bulge. The main half sweeps opposite to IsClockwise, and in Ellipse mode a second half
        /// sweeping the other way closes the shape.
        /// </summary>
        private void UpdatePartsHorizontal()
        {
            double fEllipseWidthRadius = Math.Abs(m_resizePointEnd.CurrentLocation.X) / 2;
            double fEllipseHeightRadius = Math.Abs(m_resizePointMiddle.CurrentLocation.Y);

            m_partEllipse = new Parts.HalfEllipsePart(PartPurpose.Content, HalfEllipseKind.Horizontal, fEllipseWidthRadius, fEllipseHeightRadius, !IsClockwise);
            if (m_mode == ArcShapeMode.Ellipse)
            {
                m_partMirrorEllipse = new Parts.HalfEllipsePart(PartPurpose.Content, HalfEllipseKind.Horizontal, fEllipseWidthRadius, fEllipseHeightRadius, IsClockwise);
                // The mirrored apex is re-derived from Middle here rather than moved by the drag
                // helpers or NormalizePoints, so after each rebuild it is Middle reflected across
                // the chord.
                m_resizePointEllipseMiddle.MoveTo(new Point(m_resizePointMiddle.CurrentLocation.X, -m_resizePointMiddle.CurrentLocation.Y));
            }
            else
            {
                m_partsArrows = ArrowEndCapParts.CreateForHalfEllipse(
                    Style.LineEndCap,
                    m_partEllipse.StartPoint,
                    m_partEllipse.EndPoint,
                    fEllipseWidthRadius,
                    fEllipseHeightRadius,
                    false,
                    IsClockwise);
            }
        }

        /// <summary>
        /// Keeps a dragged endpoint of a Left arc at least 20 right of the apex, and of a Right arc
        /// at least 20 left of it, so the bulge keeps its direction.
        /// </summary>
        private double CalculateNewX(Vector vectOffset, ResizePoint resizePoint)
        {
            double fX = resizePoint.CurrentLocation.X + vectOffset.X;
            if (m_mode == ArcShapeMode.Left)
            {
                return Math.Max(m_resizePointMiddle.CurrentLocation.X + 20, fX);
            }
            else
            {
                return Math.Min(m_resizePointMiddle.CurrentLocation.X - 20, fX);
            }
        }

        /// <summary>
        /// The Y version: Top arcs keep the endpoints at least 20 below the apex, and other modes
        /// at least 20 above it.
        /// </summary>
        private double CalculateNewY(ResizePoint resizePoint, Vector vectOffset)
        {
            double fY = resizePoint.CurrentLocation.Y + vectOffset.Y;

            if (m_mode == ArcShapeMode.Top)
            {
                return Math.Max(m_resizePointMiddle.CurrentLocation.Y + 20, fY);
            }
            else
            {
                return Math.Min(m_resizePointMiddle.CurrentLocation.Y - 20, fY);
            }
        }

        /// <summary>
        /// Shifts the three main points so Start is back at (0,0) and passes Start's former
        /// position to ShiftOrigin. For example, if Start is at (0,5) after a drag, all three move
        /// by (0,-5) and ShiftOrigin gets (0,5).
        /// </summary>
        private void NormalizePoints()
        {
            // Nothing to do when Start has not moved.
            if (m_resizePointStart.CurrentLocation == new Point())
            {
                return;
            }

            var vectOffest = new Vector(-m_resizePointStart.CurrentLocation.X, -m_resizePointStart.CurrentLocation.Y);

            m_resizePointStart.Move(vectOffest);
            m_resizePointMiddle.Move(vectOffest);
            m_resizePointEnd.Move(vectOffest);

            ShiftOrigin(-vectOffest);
        }

        /// <summary>
        /// Runs after an endpoint drag. With Middle anchored, the partner moves the opposite way,
        /// so the chord grows symmetrically around Middle. Otherwise Middle is recentred on the
        /// chord, and Shift sets the bulge to half the chord for a semicircle: Start (0,0) and End
        /// (0,80) give Middle (40,40) for Right and (-40,40) for Left.
        /// </summary>
        private void UpdateMiddleY(Vector vectOffset, ResizePoint resizePoint, bool bForceAspectRatio)
        {
            if (m_attachmentActive == m_attachmentMiddle)
            {
                resizePoint.MoveTo(new Point(resizePoint.CurrentLocation.X, resizePoint.CurrentLocation.Y - vectOffset.Y));
            }
            else
            {
                double sizeOfSide = (m_resizePointEnd.CurrentLocation.Y - m_resizePointStart.CurrentLocation.Y) / 2;

                var middleY = m_resizePointStart.CurrentLocation.Y + sizeOfSide;

                var middleX = m_resizePointMiddle.CurrentLocation.X;
                if (bForceAspectRatio)
                {
                    middleX = m_resizePointStart.CurrentLocation.X + (IsClockwise ? sizeOfSide : -sizeOfSide);
                }

                m_resizePointMiddle.MoveTo(new Point(middleX, middleY));
            }
        }

        /// <summary>
        /// Horizontal version of UpdateMiddleY, with an added ellipse case. When the mirrored apex
        /// is anchored, Middle moves twice the chord's Y shift and the partner mirrors the X shift.
        /// Under Shift, Start (0,0) and End (80,0) give Middle (40,40) for Bottom and Ellipse and
        /// (40,-40) for Top.
        /// </summary>
        private void UpdateMiddleX(Vector vectOffset, ResizePoint resizePoint, bool bForceAspectRatio)
        {
            if (m_attachmentActive == m_attachmentMiddle)
            {
                resizePoint.MoveTo(new Point(resizePoint.CurrentLocation.X - vectOffset.X, resizePoint.CurrentLocation.Y));
            }
            else if (m_mode == ArcShapeMode.Ellipse && m_attachmentActive == m_attachmentEllipseMiddle)
            {
                m_resizePointMiddle.Move(new Vector(0, vectOffset.Y * 2));
                resizePoint.MoveTo(new Point(resizePoint.CurrentLocation.X - vectOffset.X, resizePoint.CurrentLocation.Y));
            }
            else
            {
                double sizeOfSide = (m_resizePointEnd.CurrentLocation.X - m_resizePointStart.CurrentLocation.X) / 2;

                var middleX = m_resizePointStart.CurrentLocation.X + sizeOfSide;

                var middleY = m_resizePointMiddle.CurrentLocation.Y;
                if (bForceAspectRatio)
                {
                    middleY = m_resizePointStart.CurrentLocation.Y + (IsClockwise ? sizeOfSide : -sizeOfSide);
                }

                m_resizePointMiddle.MoveTo(new Point(middleX, middleY));
            }
        }

        /// <summary>
        /// Null clears the selection; otherwise the point with the matching id becomes the active
        /// one.
        /// </summary>
        protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId)
        {
            if (nAttachmentPointId == null)
            {
                m_attachmentActive = null;
            }
            else if (nAttachmentPointId == m_attachmentStart.Id)
            {
                m_attachmentActive = m_attachmentStart;
            }
            else if (nAttachmentPointId == m_attachmentMiddle.Id)
            {
                m_attachmentActive = m_attachmentMiddle;
            }
            else if (nAttachmentPointId == m_attachmentEnd.Id)
            {
                m_attachmentActive = m_attachmentEnd;
            }
            else if (nAttachmentPointId == m_attachmentEllipseMiddle.Id)
            {
                m_attachmentActive = m_attachmentEllipseMiddle;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Goes through Resize on a handle. For Left and Right the width is the bulge, so Middle's
        /// X moves to the width (negated for Left). For the other modes the width is the chord
        /// length, set by moving End. The helper clamps can leave the result different from fWidth.
        /// </summary>
        protected override void SetWidthCore(double fWidth)
        {
            if (m_bIsVertical)
            {
                if (m_mode == ArcShapeMode.Left)
                {
                    fWidth *= -1;
                }

                this.Resize(
                    m_resizePointMiddle.Id,
                    new Vector(fWidth - m_resizePointMiddle.CurrentLocation.X, 0));
            }
            else
            {
                this.Resize(
                    m_resizePointEnd.Id,
                    new Vector(fWidth - m_resizePointEnd.CurrentLocation.X, 0));
            }
        }

        /// <summary>
        /// Height is the chord length for Left and Right (End's Y) and the one-sided bulge for the
        /// other modes (Middle's Y, negated for Top).
        /// </summary>
        protected override void SetHeightCore(double fHeight)
        {
            if (m_bIsVertical)
            {
                this.Resize(
                    m_resizePointEnd.Id,
                    new Vector(0, fHeight - m_resizePointEnd.CurrentLocation.Y));
            }
            else
            {
                if (m_mode == ArcShapeMode.Top)
                {
                    fHeight *= -1;
                }

                this.Resize(
                    m_resizePointMiddle.Id,
                    new Vector(0, fHeight - m_resizePointMiddle.CurrentLocation.Y));
            }
        }

        /// <summary>
        /// The parts are rebuilt because the arrows depend on Style.LineEndCap.
        /// </summary>
        protected override void OnStyleChanged()
        {
            UpdateParts();
            RaiseRenderingChanged();
        }

        /// <summary>
        /// Fits the shape to a drawn point list and returns the offset for its origin. The ellipse
        /// takes half the bounding-box height as bulge and the full width as chord, and returns the
        /// box's left edge and vertical centre. For a box at (10,20) sized 100x60, Middle's Y
        /// becomes 30, the mirrored apex -30, and the result (10,50), as long as the box passes the
        /// clamps.
        /// </summary>
        protected override Vector ConformToDrawingCore(ReadOnlyCollection<MathPoint> listPoints)
        {
            var rectOriginal = listPoints.ComputeBoundingBox().ToRect();
            var vectOriginalOffset = new Vector();

            if (m_mode == ArcShapeMode.Ellipse)
            {
                Resize(
                    m_resizePointMiddle.Id,
                    new Vector(0, (rectOriginal.Height / 2) - m_resizePointMiddle.CurrentLocation.Y));

                Resize(
                    m_resizePointEnd.Id,
                    new Vector(rectOriginal.Width - m_resizePointEnd.CurrentLocation.X, 0));

                vectOriginalOffset = new Vector(rectOriginal.Left, rectOriginal.Top - m_resizePointEllipseMiddle.CurrentLocation.Y);
            }
            else
            {
                // Arcs take Start from the first point and End from the last, push the bulge to
                // the bounding-box edge on the arc's side, and return the first point as the
                // offset.
                Point ptStartOriginal = listPoints[0].ToPoint();
                Point ptEndOriginal = listPoints[listPoints.Count - 1].ToPoint();
                vectOriginalOffset = (Vector)ptStartOriginal;

                // End is resized relative to the first point, so the chord spans the drawn
                // endpoints.
                this.Resize(
                    m_resizePointEnd.Id,
                    ptEndOriginal - ptStartOriginal - (Vector)m_resizePointEnd.CurrentLocation);

                if (m_bIsVertical)
                {
                    double fX = m_mode == ArcShapeMode.Right ? rectOriginal.Right - ptStartOriginal.X : rectOriginal.Left - ptStartOriginal.X;

                    this.Resize(
                        m_resizePointMiddle.Id,
                        new Vector(fX - m_resizePointMiddle.CurrentLocation.X, 0));
                }
                else
                {
                    double fY = m_mode == ArcShapeMode.Top ? rectOriginal.Top - ptStartOriginal.Y : rectOriginal.Bottom - ptStartOriginal.Y;

                    this.Resize(
                        m_resizePointMiddle.Id,
                        new Vector(0, fY - m_resizePointMiddle.CurrentLocation.Y));
                }
            }

            return vectOriginalOffset;
        }

        /// <summary>
        /// The ellipse-only members are stored as null outside Ellipse mode, which matches what the
        /// snapshot constructor reads.
        /// </summary>
        protected override DiagramShapeSnapshot CreateSnapshotCore()
        {
            return new ArcShapeSnapshot
            {
                ActiveAttachmentId = m_attachmentActive.IfNotNull(x => x.Id),
                AttachmentEnd = m_attachmentEnd.CreateSnapshot(),
                AttachmentMiddle = m_attachmentMiddle.CreateSnapshot(),
                AttachmentStart = m_attachmentStart.CreateSnapshot(),
                AttachmentEllipseMiddle = m_attachmentEllipseMiddle.IfNotNull(x => x.CreateSnapshot()),
                ShapeMode = m_mode,
                IsVertical = m_bIsVertical,
                ResizePointEnd = m_resizePointEnd.CreateSnapshot(),
                ResizePointMiddle = m_resizePointMiddle.CreateSnapshot(),
                ResizePointStart = m_resizePointStart.CreateSnapshot(),
                ResizePointEllipseMiddle = m_resizePointEllipseMiddle.IfNotNull(x => x.CreateSnapshot())
            };
        }
    }
}
