using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    /// <summary>
    /// Utility class that helps find objects on the diagram canvases
    /// contained in a shape.
    /// </summary>
    public static class HitTestUtility
    {
        public const int MaxPrecision = 4;

        private const double c_fAttachmentEpsilon = 5;
        private const double c_fDrawingEpsilon = 15;
        private const double c_fEquivalenceEpsilon = 0.001;
        private const double c_fImportEpsilon = 2;
        private const double c_fNearbyEpsilon = 10;
        private const double c_fSelectionEpsilon = 5;

        #region Public Members

        /// <summary>
        /// Perform a hit test on the diagram searching for a diagram
        /// shape which has a diagram part of the specified type that is
        /// hit by the given point.
        /// </summary>
        /// <param name="seqShapes">The list of shapes to be searched.</param>
        /// <param name="pt">The point causing the hit test.  Relative to the canvas.</param>
        /// <param name="set">The filter to apply to find only specific parts.</param>
        /// <param name="kind">What the hit test will be used to determine.</param>
        /// <returns>A IEnumerable with all shapes which are hit.</returns>
        public static IEnumerable<ShapeHitTestResult> HitTest(IEnumerable<DiagramShape> seqShapes,
            Point pt, PartPurpose set, HitTestKind kind)
        {
            // PartPurpose.None is passed as the exclude filter.
            return HitTest(seqShapes, pt, set, kind, PartPurpose.None);
        }

        /// <summary>
        /// Perform a hit test on the diagram searching for a diagram
        /// shape which has a diagram part of the specified type that is
        /// hit by the given point.
        /// </summary>
        /// <param name="seqShapes">The list of shapes to be searched.</param>
        /// <param name="pt">The point causing the hit test.  Relative to the canvas.</param>
        /// <param name="set">The filter to apply to find only specific parts.</param>
        /// <param name="kind">What the hit test will be used to determine.</param>
        /// <param name="excludeFilter">Filter to exclude specific parts.</param>
        /// <returns>A IEnumerable with all shapes which are hit.</returns>
        public static IEnumerable<ShapeHitTestResult> HitTest(IEnumerable<DiagramShape> seqShapes,
            Point pt, PartPurpose set, HitTestKind kind, PartPurpose excludeFilter)
        {
            // Results are produced lazily, each shape's own parts before its children's.
            foreach (DiagramShape shape in seqShapes)
            {
                // Converts to the shape's local coordinates. Children are searched with this local
                // point, so their locations are relative to the parent.
                Point ptShape = new Point(pt.X - shape.AttachedLocation.X,
                    pt.Y - shape.AttachedLocation.Y);

                // Quick test to find out if the point is withing the bounds.
                var rect = shape.GetBounds();
                // A shape with empty bounds is skipped together with all of its children.
                if (!rect.IsEmpty &&
                    HitTestUtility.PointIntersectsRect(rect, ptShape, kind))
                {
                    foreach (PartHitTestResult part in shape.HitTest(ptShape, set, kind, excludeFilter))
                    {
                        yield return new ShapeHitTestResult(shape, part);
                    }

                    foreach (ShapeHitTestResult result in HitTest(shape.Children, ptShape, set, kind, excludeFilter))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Perform a hit test on the diagram to determine which shapes intersect
        /// with the given bounding rectangle.
        /// </summary>
        /// <param name="seqShapes">The list of shapes to be searched.</param>
        /// <param name="rect">The rectangle bounds to search for shapes in. Relative to the canvas.</param>
        /// <param name="set">The filter to apply to find only specific shapes.</param>
        /// <param name="kind">What the hit test will be used to determine.</param>
        /// <returns>A IEnumerable with all shapes which are hit.</returns>
        public static IEnumerable<DiagramShape> HitTestIntersects(IEnumerable<DiagramShape> seqShapes,
            Rect rect, PartPurpose set, HitTestKind kind)
        {
            foreach (DiagramShape shape in seqShapes)
            {
                // The box is shifted into the shape's local space; its size is kept.
                Rect rectShape = new Rect(new Point(rect.X - shape.AttachedLocation.X,
                    rect.Y - shape.AttachedLocation.Y), rect.Size);

                Rect rectShapeBounds = shape.GetBounds();
                if (!rectShapeBounds.IsEmpty && HitTestUtility.RectIntersectsRect(rectShapeBounds, rectShape, kind))
                {
                    // A child can be returned even when its parent itself is not.
                    if (shape.HitTestIntersectsWith(rectShape, set, kind))
                        yield return shape;

                    foreach (DiagramShape cs in HitTestIntersects(shape.Children, rectShape, set, kind))
                        yield return cs;
                }
            }
        }

        /// <summary>
        /// Snaps a point near a rectangle onto its outline; returns null when the point is outside
        /// the rectangle inflated by the epsilon.
        /// </summary>
        public static Point? HitTestRectangle(Rect rect, Point pt, HitTestKind kind)
        {
            if (HitTestUtility.PointIntersectsRect(rect, pt, kind))
            {
                double x, y;

                double dx1 = Math.Abs(pt.X - rect.Left);
                double dx2 = Math.Abs(pt.X - rect.Right);
                double dy1 = Math.Abs(pt.Y - rect.Top);
                double dy2 = Math.Abs(pt.Y - rect.Bottom);

                // Projects onto whichever side is closer. Example: rect (0,0,100,50), pt (3,20):
                // dx1 = 3 beats dy1 = 20, giving (0,20).
                if (Math.Min(dx1, dx2) < Math.Min(dy1, dy2))
                {
                    x = (dx1 < dx2) ? rect.Left : rect.Right;
                    y = MathUtility.Clamp(pt.Y, rect.Top, rect.Bottom);
                }
                else
                {
                    x = MathUtility.Clamp(pt.X, rect.Left, rect.Right);
                    y = (dy1 < dy2) ? rect.Top : rect.Bottom;
                }

                // Corners and edge midpoints win over the plain projection and are tried clockwise
                // from the top left; the first within epsilon is returned, even when a later one
                // is nearer.
                double fEpsilon = GetEpsilon(kind);

                if (CalculateEuclidianDistance(rect.TopLeft, pt) <= fEpsilon)
                    return rect.TopLeft;

                if (CalculateEuclidianDistance(ComputeMidpoint(rect.TopLeft, rect.TopRight), pt) <= fEpsilon)
                    return ComputeMidpoint(rect.TopLeft, rect.TopRight);

                if (CalculateEuclidianDistance(rect.TopRight, pt) <= fEpsilon)
                    return rect.TopRight;

                if (CalculateEuclidianDistance(ComputeMidpoint(rect.TopRight, rect.BottomRight), pt) <= fEpsilon)
                    return ComputeMidpoint(rect.TopRight, rect.BottomRight);

                if (CalculateEuclidianDistance(rect.BottomRight, pt) <= fEpsilon)
                    return rect.BottomRight;

                if (CalculateEuclidianDistance(ComputeMidpoint(rect.BottomRight, rect.BottomLeft), pt) <= fEpsilon)
                    return ComputeMidpoint(rect.BottomRight, rect.BottomLeft);

                if (CalculateEuclidianDistance(rect.BottomLeft, pt) <= fEpsilon)
                    return rect.BottomLeft;

                if (CalculateEuclidianDistance(ComputeMidpoint(rect.BottomLeft, rect.TopLeft), pt) <= fEpsilon)
                    return ComputeMidpoint(rect.BottomLeft, rect.TopLeft);

                // In the example, the left midpoint (0,25) is about 5.83 away, beyond the
                // Selection epsilon of 5, so (0,20) is returned.
                return new Point(x, y);
            }

            return null;
        }

        /// <summary>
        /// The start point, the midpoint and the end point take priority, in that order, over a
        /// point along the segment.
        /// </summary>
        public static Point? HitTestLine(Point ptLineStart, Point ptLineEnd, Point pt, HitTestKind kind)
        {
            double fEpsilon = GetEpsilon(kind);

            if (CalculateEuclidianDistance(ptLineStart, pt) <= fEpsilon)
                return ptLineStart;

            if (CalculateEuclidianDistance(ComputeMidpoint(ptLineStart, ptLineEnd), pt) <= fEpsilon)
                return ComputeMidpoint(ptLineStart, ptLineEnd);

            if (CalculateEuclidianDistance(ptLineEnd, pt) <= fEpsilon)
                return ptLineEnd;

            double fDistance;
            return DoLineHitTest(ptLineStart, ptLineEnd, pt, fEpsilon, out fDistance);
        }

        /// <summary>
        /// First() throws on an empty list. With one point, only the endpoint checks can hit.
        /// </summary>
        public static Point? HitTestPath(ReadOnlyCollection<Point> listPoints, Point pt, HitTestKind kind)
        {
            double fEpsilon = GetEpsilon(kind);

            // The path's endpoints take priority over any closer point along a segment.
            if (CalculateEuclidianDistance(listPoints.First(), pt) <= fEpsilon)
                return listPoints.First();

            if (CalculateEuclidianDistance(listPoints.Last(), pt) <= fEpsilon)
                return listPoints.Last();

            Point? ptRet = null;
            double fMinDistance = double.MaxValue;
            int cPoints = listPoints.Count;

            for (int i = 0; i < cPoints - 1; i++)
            {
                Point ptStart = listPoints[i];
                Point ptEnd = listPoints[i + 1];

                double fDistance;
                Point? pt1 = DoLineHitTest(ptStart, ptEnd, pt, fEpsilon, out fDistance);
                // A strict comparison keeps the earlier segment when two are equally near.
                if (pt1.HasValue && (fDistance < fMinDistance))
                {
                    ptRet = pt1.Value;
                    fMinDistance = fDistance;
                }
            }

            return ptRet;
        }

        /// <summary>
        /// Finds the point on the segment nearest to pt and returns it only when it lies within
        /// fEpsilon; fDistance is always set, even on a miss, so callers can rank candidate
        /// segments.
        /// </summary>
        private static Point? DoLineHitTest(Point ptLineStart, Point ptLineEnd, Point pt, double fEpsilon, out double fDistance)
        {
            // Compute the perpendicular intercept.
            // Line Equations are of the form: y = mx + c
            double fSlope, fConstant;

            MathUtility.GetLineEquation(ptLineStart.X, ptLineStart.Y, ptLineEnd.X, ptLineEnd.Y, out fSlope, out fConstant);

            // Dividing by a zero slope yields negative infinity rather than throwing, which is
            // what lets the horizontal case below be detected.
            double fPerpSlope = -1 / fSlope;

            double fX,
                fY;

            // Horizontal / Vertical
            if (double.IsInfinity(fSlope))
            {
                // An infinite slope means a vertical line, so the nearest point shares the line's
                // X and the probe's Y.
                fX = ptLineStart.X;
                fY = pt.Y;
            }
            else if (double.IsInfinity(fPerpSlope))
            {
                // An infinite perpendicular slope means a horizontal line, so the nearest point
                // shares the probe's X and the line's Y.
                fX = pt.X;
                fY = ptLineStart.Y;
            }
            else
            {
                double fPerpConstant = pt.Y - pt.X * fPerpSlope;

                // Intersection of y = m*x + c with the perpendicular through pt, solved for x.
                fX = (fConstant - fPerpConstant) / (fPerpSlope - fSlope);
                fY = (fSlope * fX) + fConstant;
            }

            // Each axis is clamped separately, so a foot falling past an end is pulled back to
            // that end.
            Point ptLine = new Point(
                ConstrainToLineSegment(fX, ptLineStart.X, ptLineEnd.X),
                ConstrainToLineSegment(fY, ptLineStart.Y, ptLineEnd.Y));

            fDistance = CalculateEuclidianDistance(ptLine, pt);

            return (fDistance <= fEpsilon) ? ptLine : null;
        }

        /// <summary>
        /// Tests the collision of a position to an ellipse.
        /// </summary>
        /// <param name="rectEllipseBounds">The bounding rectangle of the ellipse.</param>
        /// <param name="ptStart">The start of the arc.</param>
        /// <param name="ptEnd">The end of the arc.</param>
        /// <param name="ptMidpoint">The midpoint of the arc.</param>
        /// <param name="ptCenter">The center of the ellipse.</param>
        /// <param name="fRadiusX">The X radius of the ellipse.</param>
        /// <param name="fRadiusY">The Y radius of the ellipse.</param>
        /// <param name="pt">The point to check for collision at.</param>
        /// <param name="kind">What the hit test will be used to determine.</param>
        /// <returns>The point of collision on the edge of the ellipse, or null if there was no collision.</returns>
        public static Point? HitTestEllipse(Rect rectEllipseBounds, Point ptStart, Point ptEnd, Point ptMidpoint,
            Point ptCenter, double fRadiusX, double fRadiusY, Point pt, HitTestKind kind)
        {
            double fEpsilon = GetEpsilon(kind);

            /* Points interesting to attachment part. */
            if (CalculateEuclidianDistance(ptStart, pt) <= fEpsilon)
                return ptStart;

            if (CalculateEuclidianDistance(ptEnd, pt) <= fEpsilon)
                return ptEnd;

            if (CalculateEuclidianDistance(ptMidpoint, pt) <= fEpsilon)
                return ptMidpoint;

            Rect rectFuzzyEllipseBounds = GetFuzzyRect(rectEllipseBounds, kind);
            if (PointIntersectsRect(rectFuzzyEllipseBounds, pt)
                && PointIntersectsEllipseEdge(pt, ptCenter, fRadiusX, fRadiusY, kind))
                return GetPointOnEllipse(pt, ptCenter, fRadiusX, fRadiusY);
            
            return null;
        }

        public static bool PointIntersectsRect(Rect rect, Point pt, HitTestKind kind)
        {
            return PointIntersectsRect(GetFuzzyRect(rect, kind), pt);
        }

        public static bool RectIntersectsRect(Rect rect, Rect rectOther, HitTestKind kind)
        {
            return GetFuzzyRect(rect, kind).IntersectsWith(rectOther);
        }

        public static bool LineIntersectsRect(Rect rect, Point ptStart, Point ptEnd, HitTestKind kind)
        {
            Rect rectFuzzy = GetFuzzyRect(rect, kind);
            // Checking the start point covers a segment lying wholly inside the box.
            return rectFuzzy.Contains(ptStart) || DoLineIntersectsRect(rectFuzzy, ptStart, ptEnd);
        }

        private static bool DoLineIntersectsRect(Rect rectFuzzy, Point ptStart, Point ptEnd)
        {
            double fInter1, fInter2;

            return MathUtility.RectLineSegmentIntersection(rectFuzzy.X, rectFuzzy.Y, rectFuzzy.Width, rectFuzzy.Height,
                ptStart.X, ptStart.Y, ptEnd.X, ptEnd.Y, out fInter1, out fInter2);
        }

        public static bool PathIntersectsRect(Rect rect, ReadOnlyCollection<Point> listPoints, HitTestKind kind)
        {
            Rect rectFuzzy = GetFuzzyRect(rect, kind);
            // Indexing throws on an empty list. A path whose first point lies inside counts at
            // once.
            bool fRet = rectFuzzy.Contains(listPoints[0]);

            if (!fRet)
            {
                int cPoints = listPoints.Count;

                for (int i = 0; i < cPoints - 1; i++)
                {
                    fRet = DoLineIntersectsRect(rectFuzzy, listPoints[i], listPoints[i + 1]);
                    if (fRet)
                        break;
                }
            }

            return fRet;
        }

        public static bool EllipseIntersectsRectEdge(Rect rect, Rect rectEllipseBounds, Point ptCenter, double fRadiusX, double fRadiusY, HitTestKind kind)
        {
            Rect rectFuzzy = GetFuzzyRect(rect, kind);

            // An ellipse wholly inside the box counts even though no side crosses it.
            if (rectFuzzy.Contains(rectEllipseBounds))
                return true;

            return new[]
                {
                    TupleStruct.Create(rectFuzzy.TopLeft, rectFuzzy.TopRight),
                    TupleStruct.Create(rectFuzzy.TopRight, rectFuzzy.BottomRight),
                    TupleStruct.Create(rectFuzzy.BottomRight, rectFuzzy.BottomLeft),
                    TupleStruct.Create(rectFuzzy.BottomLeft, rectFuzzy.TopLeft)
                }
                .Enumerate()
                .Any(tupleLine => MathUtility.EllipseLineSegmentInterception(fRadiusX, fRadiusY,
                    ptCenter.X, ptCenter.Y, tupleLine.First.X, tupleLine.First.Y, tupleLine.Second.X, tupleLine.Second.Y)
                        .Where(tuplePoint => rectEllipseBounds.Contains(tuplePoint.First, tuplePoint.Second))
                        .Any());
        }

        /// <summary>
        /// True when the point lies in a ring around the ellipse outline, from radius minus epsilon
        /// to radius plus epsilon.
        /// </summary>
        public static bool PointIntersectsEllipseEdge(Point ptFindHit, Point ptCenter, double fRadiusX, double fRadiusY, HitTestKind kind)
        {
            // A floor of 1 keeps the ring usable for Equivalence, whose epsilon of 0.001 would
            // otherwise leave almost no width.
            double fEpsilon = Math.Max(1, GetEpsilon(kind));

            return EllipseContainsPoint(ptFindHit, ptCenter, fRadiusX + fEpsilon, fRadiusY + fEpsilon)
                   && !EllipseContainsPoint(ptFindHit, ptCenter, Math.Max(0, fRadiusX - fEpsilon), Math.Max(0, fRadiusY - fEpsilon));
        }

        public static Point GetPointOnEllipse(Point ptOnEllipse, Point ptCenter, double fRadiusX, double fRadiusY)
        {
            // The offsets are divided by the radii before Atan2, so the angle is the ellipse's
            // parametric angle rather than the direct angle to pt.
            double fAngle = MathUtility.RadiansToDegrees(Math.Atan2((ptOnEllipse.Y - ptCenter.Y) / fRadiusY, (ptOnEllipse.X - ptCenter.X) / fRadiusX));

            return GetPointOnEllipse(fAngle, ptCenter, fRadiusX, fRadiusY);
        }

        public static Point GetPointOnEllipse(double fAngle, Point ptCenter, double fRadiusX, double fRadiusY)
        {
            double fDeltaY, fDeltaX;
            // PointOnEllipse is given diameters, twice each radius.
            MathUtility.PointOnEllipse(fAngle, fRadiusX * 2, fRadiusY * 2, out fDeltaX, out fDeltaY);
            // Rounded to MaxPrecision decimals, 4, so repeated snaps to the same spot produce
            // equal coordinates.
            return new Point(Math.Round(ptCenter.X + fDeltaX, MaxPrecision), Math.Round(ptCenter.Y + fDeltaY, MaxPrecision));
        }

        /// <summary>
        /// Throws for any kind without an epsilon listed here.
        /// </summary>
        public static double GetEpsilon(HitTestKind kind)
        {
            switch (kind)
            {
                case HitTestKind.Equivalence:
                    return c_fEquivalenceEpsilon;
                case HitTestKind.Attachment:
                    return c_fAttachmentEpsilon;
                case HitTestKind.Drawing:
                    return c_fDrawingEpsilon;
                case HitTestKind.Import:
                    return c_fImportEpsilon;
                case HitTestKind.Nearby:
                    return c_fNearbyEpsilon;
                case HitTestKind.Selection:
                    return c_fSelectionEpsilon;
                default:
                    throw new ArgumentOutOfRangeException("kind");
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Orders the bounds first, since the segment may run in either direction.
        /// </summary>
        private static double ConstrainToLineSegment(double fValue, double fOne, double fTwo)
        {
            return (fOne > fTwo) ? MathUtility.Clamp(fValue, fTwo, fOne) :
                MathUtility.Clamp(fValue, fOne, fTwo);
        }

        /// <summary>
        /// Inflates the rectangle by epsilon on every side. Example: 100x50 at (0,0) with Selection
        /// becomes 110x60 at (-5,-5).
        /// </summary>
        private static Rect GetFuzzyRect(Rect rect, HitTestKind kind)
        {
            double fEpsilon = GetEpsilon(kind);
            return Rect.Inflate(rect, fEpsilon, fEpsilon);
        }

        private static bool PointIntersectsRect(Rect rect, Point point)
        {
            // A zero-size rectangle at the point, so a point exactly on an edge still counts as
            // intersecting.
            return rect.IntersectsWith(new Rect(point, new Size()));
        }

        private static void CalculateEllipseFocusPoints(Point ptCenter, double fHorizontalRadius,
            double fVerticalRadius, out Point ptFocusOne, out Point ptFocusTwo)
        {
            if (fHorizontalRadius > fVerticalRadius)
            {
                double fCornerOffsetX = Math.Sqrt(Math.Pow(fHorizontalRadius, 2) - Math.Pow(fVerticalRadius, 2)) + 0.5;
                ptFocusOne = new Point(ptCenter.X + fCornerOffsetX, ptCenter.Y);
                ptFocusTwo = new Point(ptCenter.X - fCornerOffsetX, ptCenter.Y);
            }
            else
            {
                double fCornerOffsetY = Math.Sqrt(Math.Pow(fVerticalRadius, 2) - Math.Pow(fHorizontalRadius, 2));
                ptFocusOne = new Point(ptCenter.X, ptCenter.Y + fCornerOffsetY);
                ptFocusTwo = new Point(ptCenter.X, ptCenter.Y - fCornerOffsetY);
            }
        }

        // Is the point contained in an ellipse?
        private static bool EllipseContainsPoint(Point ptFindHit, Point ptCenter, double fHorizontalRadius, double fVerticalRadius)
        {
            bool fIsInsideEllipse = false;

            Point ptFocusOne;
            Point ptFocusTwo;
            CalculateEllipseFocusPoints(ptCenter, fHorizontalRadius, fVerticalRadius, out ptFocusOne, out ptFocusTwo);

            Point ptTopCenter = new Point(ptCenter.X, ptCenter.Y - fVerticalRadius);

            double fMaxDistance = CalculateEuclidianDistance(ptTopCenter, ptFocusOne) +
                                  CalculateEuclidianDistance(ptTopCenter, ptFocusTwo);

            double fDistance = CalculateEuclidianDistance(ptFindHit, ptFocusOne) + CalculateEuclidianDistance(ptFindHit, ptFocusTwo);

            if (fDistance <= fMaxDistance)
                fIsInsideEllipse = true;

            return fIsInsideEllipse;
        }

        private static Point ComputeMidpoint(Point ptOne, Point ptTwo)
        {
            // Computed as start plus half the offset vector, (ptTwo - ptOne) / 2.
            return ptOne + (ptTwo - ptOne) / 2;
        }

        private static double CalculateEuclidianDistance(Point ptOne, Point ptTwo)
        {
            return MathUtility.CalculateEuclidianDistance(ptOne.X, ptOne.Y, ptTwo.X, ptTwo.Y);
        }

        #endregion
    }
}
