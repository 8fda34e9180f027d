/*
 * Draws a continuation curve of two stacked vertical half-ellipses joined at their shared height
 * by a horizontal line, with arrow parts chosen by the style's line end cap, and lets the user
 * reshape it through four resize handles. The stored state is the two X radii plus the handle
 * positions. UpdateParts derives the Y radii and the middle, top-arc and bottom-arc handle
 * positions from that state and rebuilds every part, so construction, SetDimensions, ResizeCore
 * and style changes each end by calling it. Right-to-left layout mirrors the curve by flipping the
 * sign of X coordinates. Snapshots save this state and rebuild the shape from it.
 */
namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
    using Sytato.Utility;
    using Sytato.Utility.Windows;

    /// <summary>
    /// Heights are measured from Y 0. The top arc's height equals the middle handle's Y, and the
    /// bottom arc spans from there down to the bottom handle's Y, so each Y radius is half its
    /// span. Left-to-right, the top arc bulges toward +X and the bottom handle sits at negative X.
    /// </summary>
    public sealed class CurveShape : DiagramShape
    {
        /// <summary>
        /// Fraction of an arc's relative change in Y radius that is applied to its X radius when
        /// the middle or bottom handle is dragged, so arcs widen more slowly than they grow taller.
        /// </summary>
        private const double c_fResizeRatio = 0.75;
        /// <summary>
        /// Default Y radius of each arc. The default X radii are twice it, and the middle and
        /// bottom handles start at two and four times it (26.6 and 53.2).
        /// </summary>
        private const double c_fDefaultRadius = 13.3;
        /// <summary>
        /// Default side offset of the bottom handle, which is the starting length of the middle
        /// line; its sign follows the layout direction.
        /// </summary>
        private const double c_fMiddleLineLength = 14;

        private readonly AttachmentPoint m_attachment;
        private readonly ResizePoint m_resizePointTopArc;
        private readonly ResizePoint m_resizePointMiddle;
        private readonly ResizePoint m_resizePointBottomArc;
        private readonly ResizePoint m_resizePointBottom;

        /// <summary>
        /// X radii are independent state. The Y radii are overwritten from handle heights on every
        /// UpdateParts call.
        /// </summary>
        private double m_fTopRadiusX;
        private double m_fTopRadiusY;
        private double m_fBottomRadiusX;
        private double m_fBottomRadiusY;

        /// <summary>
        /// Replaced with new instances by each UpdateParts call, which lets ResizeCore keep the old
        /// instances for child scaling.
        /// </summary>
        private HalfEllipsePart m_partTopEllipse;
        private HalfEllipsePart m_partBottomEllipse;
        private LinePart m_partMiddleLine;
        private ArrowEndCapParts m_partsArrows;

        /// <summary>
        /// Registers the kind named Curve with a factory that builds a default shape from creation
        /// options, style data and display settings.
        /// </summary>
        public static readonly DiagramShapeKind CurveShapeKind = new DiagramShapeKind("Curve", true,
            (options, style, settings) => new CurveShape(options, style, settings));

		/// <summary>
		/// Takes widths and half-heights. fTopHeight and fBottomHeight become the arcs' Y radii
		/// because the handle spans are set to twice them, and the width left after both X radii
		/// becomes the middle line's length. Example: total 100, top 40, bottom 30 and both heights
		/// 25 put the middle handle at Y 50 and, left-to-right, the bottom handle at (-30, 100). No
		/// child scaling is done here.
		/// </summary>
		public void SetDimensions(double fTotalWidth, double fTopWidth, double fTopHeight, double fBottomWidth, double fBottomHeight)
		{
			// Both X radii must fit in the total width, so the middle line length computed next is
			// never negative.
			Verify.IsTrue(fTopWidth + fBottomWidth <= fTotalWidth);
			double fMiddleLineLocationX = fTotalWidth - (fTopWidth + fBottomWidth);
			// Left-to-right the bottom arc lies at negative X.
			if (!this.IsRightToLeft)
				fMiddleLineLocationX *= -1;

			m_fTopRadiusX = fTopWidth;
			m_fBottomRadiusX = fBottomWidth;

			// Only Y matters here; UpdateParts recentres the middle handle's X on the middle line.
			m_resizePointMiddle.MoveTo(new Point(m_resizePointMiddle.CurrentLocation.X, fTopHeight * 2));

			m_resizePointBottom.MoveTo(new Point(fMiddleLineLocationX,
				m_resizePointMiddle.CurrentLocation.Y + fBottomHeight*2));
			
			UpdateParts();
		}

		/// <summary>
		/// The Y radii copied from the snapshot are replaced by UpdateParts, which recomputes them
		/// from the restored handle heights.
		/// </summary>
		internal CurveShape(CurveShapeSnapshot snapshot)
            : base(snapshot)
        {
            m_attachment = snapshot.Attachment.CreateAttachment();
            m_fBottomRadiusX = snapshot.BottomRadiusX;
            m_fBottomRadiusY = snapshot.BottomRadiusY;
            m_resizePointBottom = snapshot.ResizePointBottom.CreateResizePoint();
            m_resizePointBottomArc = snapshot.ResizePointBottomArc.CreateResizePoint();
            m_resizePointMiddle = snapshot.ResizePointMiddle.CreateResizePoint();
            m_resizePointTopArc = snapshot.ResizePointTopArc.CreateResizePoint();
            m_fTopRadiusX = snapshot.TopRadiusX;
            m_fTopRadiusY = snapshot.TopRadiusY;

            UpdateParts();
        }

        #region General

        /// <summary>
        /// There is a single attachment point, so it serves as both the default and the active one.
        /// </summary>
        protected override int? GetDefaultAttachmentPointIdCore()
        {
            return m_attachment.Id;
        }

        protected override int? GetActiveAttachmentPointIdCore()
        {
            return m_attachment.Id;
        }

        protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
        {
            yield return m_attachment;
        }

        /// <summary>
        /// Yields content parts, then arrow lines, then handle parts. The handle parts are built
        /// from current handle locations on every enumeration, so all of them reflect the last
        /// UpdateParts call.
        /// </summary>
        protected override IEnumerable<DiagramPart> GetPartsCore()
        {
            yield return m_partTopEllipse;
            yield return m_partBottomEllipse;
            yield return m_partMiddleLine;

            foreach (LinePart part in m_partsArrows.YieldParts())
                yield return part;

            yield return new ResizeHandlePart(
                m_resizePointTopArc.Id, m_resizePointTopArc.CurrentLocation);

            yield return new ResizeHandlePart(
                m_resizePointMiddle.Id, m_resizePointMiddle.CurrentLocation);

            yield return new ResizeHandlePart(
                m_resizePointBottomArc.Id, m_resizePointBottomArc.CurrentLocation);

            yield return new ResizeHandlePart(
                m_resizePointBottom.Id, m_resizePointBottom.CurrentLocation);

            yield return new AttachmentHandlePart(
                m_attachment.Id, m_attachment.Point);
        }
        #endregion

        #region Resize

        /// <summary>
        /// Maps a handle id to its location; any id other than the four resize handles throws.
        /// </summary>
        protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
        {
            if (nResizeHandleId == m_resizePointTopArc.Id)
                return m_resizePointTopArc.CurrentLocation;

            if (nResizeHandleId == m_resizePointMiddle.Id)
                return m_resizePointMiddle.CurrentLocation;

            if (nResizeHandleId == m_resizePointBottomArc.Id)
                return m_resizePointBottomArc.CurrentLocation;

            if (nResizeHandleId == m_resizePointBottom.Id)
                return m_resizePointBottom.CurrentLocation;
           
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Applies a drag of one handle by vectOffset and clamps the result so that arcs and the
        /// middle line keep a minimum size. It then rebuilds the parts and rescales attached
        /// children from the old parts to the new ones. The return value is whatever the dragged
        /// handle's MoveTo returned.
        /// </summary>
        protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
        {
            // Smallest allowed gap, in shape units, between a handle and the edge or handle it is
            // measured against.
            const double c_fMinimumDistance = 10;

            Vector vectNewSize;

            // Moving the top resize arc is easy -- simply reposition it

            if (nResizeHandleId == m_resizePointTopArc.Id)
            {
                double fNewX = vectOffset.X + m_resizePointTopArc.CurrentLocation.X;
                // Keeps the handle at least 10 out on its bulging side (X of 10 or more
                // left-to-right, -10 or less right-to-left), so the top X radius never drops below
                // 10.
                fNewX = this.IsRightToLeft ?
                    Math.Min(-c_fMinimumDistance, fNewX) :
                    Math.Max(c_fMinimumDistance, fNewX);

                double fNewY = vectOffset.Y + m_resizePointTopArc.CurrentLocation.Y;
                // Keeps the top arc's Y at least 10 from the top and from half the bottom handle's
                // height. If the bottom handle's Y is below 40, the upper limit is raised to the
                // lower one.
                fNewY = MathUtility.Clamp(fNewY, c_fMinimumDistance,
                    Math.Max(c_fMinimumDistance, m_resizePointBottom.CurrentLocation.Y / 2 - c_fMinimumDistance));

                m_fTopRadiusX = Math.Abs(fNewX);

                // Putting the middle handle at twice fNewY makes UpdateParts derive a top Y radius
                // equal to fNewY, which keeps the arc handle at the arc's mid-height. The bottom
                // arc's Y radius absorbs the change because the bottom handle stays put.
                m_resizePointMiddle.MoveTo(new Point(m_resizePointMiddle.CurrentLocation.X, fNewY * 2));
                vectNewSize = m_resizePointTopArc.MoveTo(new Point(fNewX, fNewY));
            }

            // Moving the middle resize point is only slightly more difficult.
            // Move the resize point first.  The arcs are attached to it
            // at the top and bottom, respectively, so we move them differently

            else if (nResizeHandleId == m_resizePointMiddle.Id)
            {
                double fNewY = vectOffset.Y + m_resizePointMiddle.CurrentLocation.Y;
                // Keeps the middle handle at least 10 below the top and 10 above the bottom
                // handle.
                fNewY = MathUtility.Clamp(fNewY, c_fMinimumDistance,
                    m_resizePointBottom.CurrentLocation.Y - c_fMinimumDistance);

                // Save the old scale for the top and bottom arcs

                double fOldScaleTop = m_resizePointMiddle.CurrentLocation.Y / 2;
                double fOldScaleBottom = (m_resizePointBottom.CurrentLocation.Y - m_resizePointMiddle.CurrentLocation.Y) / 2;

                // Actually move the middle resizer

                vectNewSize = m_resizePointMiddle.MoveTo(new Point(m_resizePointMiddle.CurrentLocation.X, fNewY));

                // And update its arcs

                double fNewScale = m_resizePointMiddle.CurrentLocation.Y / 2;
                // Each X radius changes by 75% of the relative change in its arc's Y radius.
                // Example from the defaults: moving the middle handle from 26.6 to 36.6 takes the
                // top Y radius from 13.3 to 18.3, so the top X radius becomes 26.6 × (1 + 5 × 0.75
                // / 13.3) ≈ 34.1.
                m_fTopRadiusX *= 1.0 +
                    (fNewScale - fOldScaleTop) * c_fResizeRatio / fOldScaleTop;

                // The bottom handle did not move, so the bottom arc loses what the top gained; in
                // the example its Y radius falls to 8.3 and its X radius to about 19.1.
                fNewScale = (m_resizePointBottom.CurrentLocation.Y - m_resizePointMiddle.CurrentLocation.Y) / 2;
                m_fBottomRadiusX *= 1.0 +
                    (fNewScale - fOldScaleBottom) * c_fResizeRatio / fOldScaleBottom;
            }

            // Moving the bottom arc is slightly more complicated, since we
            // actually move the bottom resize handle to do it (to accurately
            // track around the mouse).  The proportion of the bottom Y needs
            // to remain the same as the top Y (for the middle resize handle)

            else if (nResizeHandleId == m_resizePointBottomArc.Id)
            {
                double fNewX = vectOffset.X + m_resizePointBottomArc.CurrentLocation.X;
                // Keeps the arc handle at least 10 beyond the bottom handle on the outward side,
                // so the bottom X radius is at least 10.
                fNewX = this.IsRightToLeft ?
                    Math.Max(m_resizePointBottom.CurrentLocation.X + c_fMinimumDistance, fNewX) :
                    Math.Min(m_resizePointBottom.CurrentLocation.X - c_fMinimumDistance, fNewX);

                double fNewY = vectOffset.Y + m_resizePointBottomArc.CurrentLocation.Y;
                // Keeps the bottom arc's mid-height at least 10 below the middle line.
                fNewY = Math.Max(m_resizePointMiddle.CurrentLocation.Y + c_fMinimumDistance, fNewY);

                vectNewSize = m_resizePointBottomArc.MoveTo(new Point(fNewX, fNewY));

                m_fBottomRadiusX = Math.Abs(m_resizePointBottom.CurrentLocation.X - fNewX);

                // The arc handle marks the bottom arc's mid-height, so the bottom handle goes to
                // twice that depth below the middle line, and UpdateParts then puts the arc handle
                // back at fNewY. Example: middle 26.6 and fNewY 40 give a bottom Y of 53.4.
                double fDeltaY = fNewY - m_resizePointMiddle.CurrentLocation.Y;
                m_resizePointBottom.MoveTo(new Point(m_resizePointBottom.CurrentLocation.X,
                    m_resizePointMiddle.CurrentLocation.Y + fDeltaY * 2));
            }

            // Finally, moving the bottom resize handle

            else if (nResizeHandleId == m_resizePointBottom.Id)
            {
                double fNewX = vectOffset.X + m_resizePointBottom.CurrentLocation.X;
                // Keeps the middle line at least 20 long on the layout's side.
                fNewX = this.IsRightToLeft ?
                    Math.Max(20, fNewX) :
                    Math.Min(-20, fNewX);

                double fNewY = vectOffset.Y + m_resizePointBottom.CurrentLocation.Y;
                // Keeps the bottom arc at least 20 tall, so its Y radius is at least 10.
                fNewY = Math.Max(m_resizePointMiddle.CurrentLocation.Y + 20, fNewY);

                double fOldScale = (m_resizePointBottom.CurrentLocation.Y - m_resizePointMiddle.CurrentLocation.Y) / 2;
                vectNewSize = m_resizePointBottom.MoveTo(new Point(fNewX, fNewY));

                double fNewScale = (m_resizePointBottom.CurrentLocation.Y - m_resizePointMiddle.CurrentLocation.Y) / 2;
                // Same 75% rule as the middle handle, applied only to the bottom arc; the top arc
                // is not touched.
                m_fBottomRadiusX *= 1.0 + (fNewScale - fOldScale) * c_fResizeRatio / fOldScale;
            }

            else throw new InvalidOperationException();

            // Captured before UpdateParts replaces these fields, because each scaling call below
            // needs the old and the new version of the same part.
            HalfEllipsePart partTopEllipseOldValue = m_partTopEllipse;
            HalfEllipsePart partBottomEllipseOldValue = m_partBottomEllipse;
            LinePart partMiddleLineOldValue = m_partMiddleLine;
            ArrowEndCapParts partsArrowsOldValue = m_partsArrows;

            UpdateParts();

            ScaleChildrenOnLine(partMiddleLineOldValue, m_partMiddleLine);
            ScaleChildrenOnHalfEllipse(partTopEllipseOldValue, m_partTopEllipse);
            ScaleChildrenOnHalfEllipse(partBottomEllipseOldValue, m_partBottomEllipse);

            // Arrow lines are matched old to new through the end cap style and rescaled with the
            // same line-scaling routine.
            ArrowEndCapParts.ScaleChildrenOnLine(
                partsArrowsOldValue, m_partsArrows, this.Style.LineEndCap,
                this.ScaleChildrenOnLine);

            return vectNewSize;
        }
        #endregion Resize

        #region Various resizing support

        /// <summary>
        /// These requests do nothing. The single attachment point needs no switching, and the size
        /// is set through the handles, SetDimensions and ConformToDrawingCore instead.
        /// </summary>
        protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId) { }
        protected override void SetWidthCore(double fWidth) { }
        protected override void SetHeightCore(double fHeight) { }

        /// <summary>
        /// The arrow parts depend on Style.LineEndCap, so the parts are rebuilt before the
        /// rendering change is raised.
        /// </summary>
        protected override void OnStyleChanged()
        {
            UpdateParts();
            RaiseRenderingChanged();
        }

        /// <summary>
        /// Fits the curve to a freehand stroke. The first point is taken as the top and the last as
        /// the bottom, each arc gets a quarter of the vertical span (at least 10), and the bounding
        /// box's side room is split between the two arcs. Example, left-to-right: top (0,0), bottom
        /// (-30,100) and bounds -60..40 give widths 40 and 30, total 100 and Y radii 25. Returns a
        /// zero vector.
        /// </summary>
        protected override Vector ConformToDrawingCore(ReadOnlyCollection<MathPoint> listPoints)
        {
            Point pntTop = listPoints[0].ToPoint();
            Point pntBottom = listPoints[listPoints.Count - 1].ToPoint();
            Rect rectBounds = PolylineUtility.ComputeBoundingBox(listPoints).ToRect();

            double fHeight = Math.Max(pntBottom.Y - pntTop.Y, 40) / 4;
            double fLeftWidth, fRightWidth;

            // fLeftWidth measures the top arc's side and fRightWidth the bottom arc's side.
            // Right-to-left, the top arc extends left of the start point and the bottom arc right
            // of the end point; left-to-right mirrors both.
            if (this.IsRightToLeft)
            {
                fLeftWidth = Math.Max(pntTop.X - rectBounds.Left, 10);
                fRightWidth = Math.Max(rectBounds.Right - pntBottom.X, 10);
            }
            else
            {
                fLeftWidth = Math.Max(rectBounds.Right - pntTop.X, 10);
                fRightWidth = Math.Max(pntBottom.X - rectBounds.Left, 10);
            }
            
            // The combined arc width is capped at the box width less 20, which leaves room for the
            // middle line, and has a floor of 20. For example, 40 + 30 in a 100-wide box stays 70.
            double fMaxWidth = Math.Max(Math.Min(fLeftWidth + fRightWidth, rectBounds.Width - 2 * 10), 2 * 10);

            double fLeftRatio = fLeftWidth / (fLeftWidth + fRightWidth);

            // The total width of at least 40 always satisfies the check in SetDimensions, even
            // when fMaxWidth falls back to 20.
            SetDimensions(
                Math.Max(rectBounds.Width, 40),
                fLeftRatio * fMaxWidth,
                fHeight,
                (1.0 - fLeftRatio) * fMaxWidth,
                fHeight);

            return new Vector();
        }

        /// <summary>
        /// Captures the radii and every handle so that CurveShapeSnapshot can rebuild the same
        /// geometry.
        /// </summary>
        protected override DiagramShapeSnapshot CreateSnapshotCore()
        {
            return new CurveShapeSnapshot
            {
                Attachment = m_attachment.CreateSnapshot(),
                BottomRadiusX = m_fBottomRadiusX,
                BottomRadiusY = m_fBottomRadiusY,
                ResizePointBottom = m_resizePointBottom.CreateSnapshot(),
                ResizePointBottomArc = m_resizePointBottomArc.CreateSnapshot(),
                ResizePointMiddle = m_resizePointMiddle.CreateSnapshot(),
                ResizePointTopArc = m_resizePointTopArc.CreateSnapshot(),
                TopRadiusX = m_fTopRadiusX,
                TopRadiusY = m_fTopRadiusY
            };
        }
        #endregion Various resizing support

        /// <summary>
        /// Both arcs start with Y radius 13.3 and X radius 26.6, and the bottom handle sits 14 to
        /// the side. The arc handles start at the origin and are placed by UpdateParts.
        /// Left-to-right this gives middle (-7, 26.6), top arc (26.6, 13.3) and bottom arc (-40.6,
        /// 39.9).
        /// </summary>
        private CurveShape(DiagramShapeCreationOptions creationOptions, DiagramShapeStyleData data, DiagramShapeDisplaySettingsData settingsDisplay)
            : base(creationOptions, data, SupportedShapeStyles.StandardLines | SupportedShapeStyles.LineEndCap, settingsDisplay)
        {
            m_attachment = new AttachmentPoint();

            m_resizePointMiddle = new ResizePoint(new Point(0, c_fDefaultRadius * 2));
            m_resizePointBottom = new ResizePoint(new Point(this.IsRightToLeft ?
                c_fMiddleLineLength : -c_fMiddleLineLength, 4 * c_fDefaultRadius));

            m_fTopRadiusX = c_fDefaultRadius * 2;
            m_fBottomRadiusX = c_fDefaultRadius * 2;
            m_resizePointTopArc = new ResizePoint(new Point());
            m_resizePointBottomArc = new ResizePoint(new Point());

            UpdateParts();
        }

        /// <summary>
        /// Derives everything else from the X radii and the middle and bottom handle positions.
        /// Each Y radius is half its arc's height span, the middle handle is centred on the middle
        /// line, and each arc handle sits one X radius out at its arc's mid-height. Every part is
        /// then rebuilt.
        /// </summary>
        private void UpdateParts()
        {
            m_fTopRadiusY = m_resizePointMiddle.CurrentLocation.Y / 2;
            m_fBottomRadiusY = (m_resizePointBottom.CurrentLocation.Y - m_resizePointMiddle.CurrentLocation.Y) / 2;

            double fMiddleLineX = Math.Abs(m_resizePointBottom.CurrentLocation.X);
            // Both branches give half the bottom handle's X, which is the midpoint of the middle
            // line from X 0; for example, a bottom X of -14 gives -7.
            double fOffsetFromMiddle = this.IsRightToLeft ?
                m_resizePointBottom.CurrentLocation.X - fMiddleLineX / 2 :
                m_resizePointBottom.CurrentLocation.X + fMiddleLineX / 2;
            
            // Make sure all the other resize handles are in the correct place

            m_resizePointMiddle.MoveTo(new Point(
                fOffsetFromMiddle,
                m_resizePointMiddle.CurrentLocation.Y));

            m_resizePointTopArc.MoveTo(new Point(
                this.IsRightToLeft ? -m_fTopRadiusX : m_fTopRadiusX,
                m_fTopRadiusY));

            double fBottomArcX = this.IsRightToLeft ?
                m_resizePointBottom.CurrentLocation.X + m_fBottomRadiusX :
                m_resizePointBottom.CurrentLocation.X - m_fBottomRadiusX;
            
            m_resizePointBottomArc.MoveTo(new Point(
                fBottomArcX,
                m_resizePointBottom.CurrentLocation.Y - m_fBottomRadiusY));

            // Update parts

            m_partTopEllipse = new HalfEllipsePart(
                PartPurpose.Content, HalfEllipseKind.Vertical, m_fTopRadiusX, m_fTopRadiusY, !this.IsRightToLeft);

            // The bottom arc is centred at the bottom handle's X, at the middle handle's height.
            Point pntBottomCenter = new Point(m_resizePointBottom.CurrentLocation.X, m_resizePointMiddle.CurrentLocation.Y);
            m_partBottomEllipse = new HalfEllipsePart(
                PartPurpose.Content, HalfEllipseKind.Vertical, pntBottomCenter, m_fBottomRadiusX, m_fBottomRadiusY, this.IsRightToLeft);

            Point pntMiddleEnd = new Point(0, m_resizePointMiddle.CurrentLocation.Y);
            // The middle line runs horizontally at the middle height, from the bottom arc's centre
            // to X 0.
            m_partMiddleLine = new LinePart(
                PartPurpose.Content, pntBottomCenter, pntMiddleEnd);

            // Arrow caps use the top arc's start, the bottom arc's end and both arcs' radii, so
            // they must be built after the two ellipses.
            m_partsArrows = ArrowEndCapParts.CreateForContinuationCurve(
                this.Style.LineEndCap,
                m_partTopEllipse.StartPoint, m_fTopRadiusX, m_fTopRadiusY,
                m_partBottomEllipse.EndPoint, m_fBottomRadiusX, m_fBottomRadiusY,
                this.IsRightToLeft);
        }
    }
}
