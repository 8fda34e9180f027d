using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    /// <summary>
    /// Holds up to four arrowhead strokes, a top and a bottom at each end of a connector; any of
    /// them may be null.
    /// </summary>
    internal sealed class ArrowEndCapParts
    {
        /// <summary>
        /// Private Constructor to avoid using the "new" operator from outside of this class.
        /// Use the Create* functions to create instances of this class
        /// </summary>
        private ArrowEndCapParts(LinePart partStartTop, LinePart partStartBottom, LinePart partEndTop, LinePart partEndBottom)
        {
            m_partStartTop = partStartTop;
            m_partEndBottom = partEndBottom;
            m_partEndTop = partEndTop;
            m_partStartBottom = partStartBottom;
        }

        /// <summary>
        /// Distance of the helper lines from the arc's outer edge, 0.4 of the arrowhead length;
        /// with a length of 10 it is 4.
        /// </summary>
        private static readonly double s_fArrowOffset = DiagramShapeUtility.ArrowEndCapLength * 0.4;

        #region Properties
        public LinePart StartTopArrowPart { get { return m_partStartTop; } }

        public LinePart StartBottomArrowPart { get { return m_partStartBottom; } }

        public LinePart EndTopArrowPart { get { return m_partEndTop; } }

        public LinePart EndBottomArrowPart { get { return m_partEndBottom; } }
        #endregion

        #region Other Methods
        /// <summary>
        /// Yields only the strokes that exist, in the order start top, start bottom, end top, end
        /// bottom.
        /// </summary>
        public IEnumerable<LinePart> YieldParts()
        {
            if (StartTopArrowPart != null)
                yield return StartTopArrowPart;

            if (StartBottomArrowPart != null)
                yield return StartBottomArrowPart;

            if (EndTopArrowPart != null)
                yield return EndTopArrowPart;

            if (EndBottomArrowPart != null)
                yield return EndBottomArrowPart;
        }
        #endregion

        #region Create Methods
        /// <summary>
        /// Arrow puts a head only at the end point, DoubleArrow puts heads at both ends, and any
        /// other kind gives no strokes.
        /// </summary>
        public static ArrowEndCapParts CreateForLine(LineEndCapKind kind, 
                                               Point ptStartLineStart, 
                                               Point ptStartLineEnd, 
                                               Point ptEndLineStart, 
                                               Point ptEndLineEnd)
        {
            LinePart partStartTop = null;
            LinePart partStartBottom = null;
            LinePart partEndTop = null;
            LinePart partEndBottom = null;
            if (kind == LineEndCapKind.Arrow || kind == LineEndCapKind.DoubleArrow)
            {
                // The direction runs from the end segment's start to its end, so the head points
                // forward at ptEndLineEnd.
                double fEndAngle = MathUtility.GetVectorAngle(ptEndLineStart.X, ptEndLineStart.Y, ptEndLineEnd.X, ptEndLineEnd.Y);
                partEndTop = DiagramShapeUtility.CreateTopArrowLine(ptEndLineEnd, fEndAngle);
                partEndBottom = DiagramShapeUtility.CreateBottomArrowLine(ptEndLineEnd, fEndAngle);
                if (kind == LineEndCapKind.DoubleArrow)
                {
                    // Subtracting pi turns the start direction around, so the head at
                    // ptStartLineStart points backwards, away from the line.
                    double fStartAngle = MathUtility.GetVectorAngle(ptStartLineStart.X, ptStartLineStart.Y, ptStartLineEnd.X, ptStartLineEnd.Y) - Math.PI;
                    partStartTop = DiagramShapeUtility.CreateTopArrowLine(ptStartLineStart, fStartAngle);
                    partStartBottom = DiagramShapeUtility.CreateBottomArrowLine(ptStartLineStart, fStartAngle);
                }
            }
            return new ArrowEndCapParts(partStartTop, partStartBottom, partEndTop, partEndBottom);
        }

        /// <summary>
        /// Arrowheads for a half-ellipse arc from ptStart to ptEnd; a vertical arc has its center
        /// below ptStart by fRadiusY, a horizontal one to the right of it by fRadiusX.
        /// </summary>
        public static ArrowEndCapParts CreateForHalfEllipse(LineEndCapKind kind,
                                                                Point ptStart,
                                                                Point ptEnd,
                                                                double fRadiusX,
                                                                double fRadiusY,
                                                                bool bIsVertical,
                                                                bool bIsClockwise)
        {
            // compute the center of the Circle or Ellipse
            Point ptCenter;
            if (bIsVertical)
            {
                ptCenter = new Point(ptStart.X, ptStart.Y + fRadiusY);
            }
            else
            {
                ptCenter = new Point(ptStart.X + fRadiusX, ptStart.Y);
            }

            // Create 2 segments that are 2 points that represent the angle in the convex side of the 
            // arc half ellipse.
            // we start with ptStart, which is a point in the convex side of the ellipse, but off the visible line.
            // then we have two other points which are one in the vertical and one in the horizontal line passing
            // in the ptCenter point, so they pass over the line
            // Finally we send a last point to this angle that is the input ptEnd point.
            // NOTE: We add or subtract the offset IsClockwise and fIsVertical
            Point ptStartLineStart = ptStart;
            Point ptStartLineEnd = ptCenter;
            Point ptEndLineStart = ptCenter;
            Point ptEndLineEnd = ptEnd;
            if (bIsVertical)
            {
                // The offset has to lie inside the radius across the arc, or the shifted line can
                // miss the ellipse and Single below would throw.
                Verify.IsTrue(fRadiusX >= s_fArrowOffset);
                // The offset side depends on the direction of the arc; all four helper points
                // share it, so both helper lines are parallel to the arc's axis.
                double fOffset = ptStart.X + (bIsClockwise ? s_fArrowOffset : -s_fArrowOffset);
                ptStartLineStart.X = fOffset;
                ptStartLineEnd.X = fOffset;
                ptEndLineStart.X = fOffset;
                ptEndLineEnd.X = fOffset;
            }
            else
            {
                Verify.IsTrue(fRadiusY >= s_fArrowOffset);
                double fOffset = ptStart.Y + (bIsClockwise ? s_fArrowOffset : -s_fArrowOffset);
                ptStartLineStart.Y = fOffset;
                ptStartLineEnd.Y = fOffset;
                ptEndLineStart.Y = fOffset;
                ptEndLineEnd.Y = fOffset;
            }

            // calculate the exact points to cross the ellipses with the previously 
            // calculated lines
            // NOTE: This will only work if we have an ellipse that is only a quater
            // in the two quadrants, and the other two segments are internal
            // where ptStartLineStart and ptEndLineEnd are the external points, ant
            // ptStartLineEnd and ptEndLineStart are internal hence cross the ellipse
            Point ptLineAttStart = MathUtility.EllipseLineSegmentInterception(fRadiusX, fRadiusY,
                    ptCenter.X, ptCenter.Y,
                    ptStartLineStart.X, ptStartLineStart.Y,
                    ptStartLineEnd.X, ptStartLineEnd.Y).Select(x => new Point(x.First, x.Second)).Single();

            Point ptLineAttEnd = MathUtility.EllipseLineSegmentInterception(fRadiusX, fRadiusY,
                    ptCenter.X, ptCenter.Y,
                    ptEndLineStart.X, ptEndLineStart.Y,
                    ptEndLineEnd.X, ptEndLineEnd.Y).Select(x => new Point(x.First, x.Second)).Single();

            // and create the arrow parts from those points
            return ArrowEndCapParts.CreateForLine(kind, ptStart, ptLineAttStart, ptLineAttEnd, ptEnd);
        }

        /// <summary>
        /// Arrowheads for a curve of two quarter ellipses: the first has its center below
        /// ptFirstStart, the second above ptSecondEnd.
        /// </summary>
        public static ArrowEndCapParts CreateForContinuationCurve(LineEndCapKind kind,
                                                                 Point ptFirstStart,
                                                                 double fFirstRadiusX,
                                                                 double fFirstRadiusY,
                                                                 Point ptSecondEnd,
                                                                 double fSecondRadiusX,
                                                                 double fSecondRadiusY,
                                                                 bool bIsRightToLeft)
        {
            // compute the center of the Circle or Ellipse
            Point ptCenterOne = new Point(ptFirstStart.X, ptFirstStart.Y + fFirstRadiusY);
            Point ptCenterTwo = new Point(ptSecondEnd.X, ptSecondEnd.Y - fSecondRadiusY);

            Point ptStartLineStart = ptFirstStart;
            Point ptStartLineEnd = ptCenterOne;
            // The two ends are shifted in opposite directions along X, and bIsRightToLeft swaps
            // both sides.
            double fOffsetStart = ptFirstStart.X + (bIsRightToLeft ? -s_fArrowOffset : s_fArrowOffset);
            ptStartLineStart.X = fOffsetStart;
            ptStartLineEnd.X = fOffsetStart;

            // calculate the exact points to cross the ellipses with the previously 
            // calculated lines
            // NOTE: This will only work if we have an ellipse that is only a quater
            // in the two quadrants, and the other two segments are internal
            // where ptStartLineStart and ptEndLineEnd are the external points, ant
            // ptStartLineEnd and ptEndLineStart are internal hence cross the ellipse
            Point ptLineAttStart = MathUtility.EllipseLineSegmentInterception(fFirstRadiusX, fFirstRadiusY,
                    ptCenterOne.X, ptCenterOne.Y,
                    ptStartLineStart.X, ptStartLineStart.Y,
                    ptStartLineEnd.X, ptStartLineEnd.Y).Select(x => new Point(x.First, x.Second)).FirstOrDefault(ptFirstStart);

            Point ptEndLineStart = ptCenterTwo;
            Point ptEndLineEnd = ptSecondEnd;
            double fOffsetEnd = ptSecondEnd.X + (bIsRightToLeft ? s_fArrowOffset : -s_fArrowOffset);
            ptEndLineStart.X = fOffsetEnd;
            ptEndLineEnd.X = fOffsetEnd;

            Point ptLineAttEnd = MathUtility.EllipseLineSegmentInterception(fSecondRadiusX, fSecondRadiusY,
                    ptCenterTwo.X, ptCenterTwo.Y,
                    ptEndLineStart.X, ptEndLineStart.Y,
                    ptEndLineEnd.X, ptEndLineEnd.Y).Select(x => new Point(x.First, x.Second)).FirstOrDefault(ptSecondEnd);

            // and create the arrow parts from those points
            return ArrowEndCapParts.CreateForLine(kind, ptFirstStart, ptLineAttStart, ptLineAttEnd, ptSecondEnd);
        }
        
        /// <summary>
        /// Pairs matching strokes of two sets for the callback; it uses the same kind tests as
        /// CreateForLine, so both sets should have been made with this kind, or null strokes reach
        /// the callback.
        /// </summary>
        public static void ScaleChildrenOnLine(ArrowEndCapParts partsFrom, ArrowEndCapParts partsTo, 
                LineEndCapKind kind, Action<LinePart, LinePart> fnScaleChildrenOnLine)
        {
            if (kind == LineEndCapKind.Arrow || kind == LineEndCapKind.DoubleArrow)
            {
                fnScaleChildrenOnLine(partsFrom.EndTopArrowPart, partsTo.EndTopArrowPart);
                fnScaleChildrenOnLine(partsFrom.EndBottomArrowPart, partsTo.EndBottomArrowPart);
                if (kind == LineEndCapKind.DoubleArrow)
                {
                    fnScaleChildrenOnLine(partsFrom.StartTopArrowPart, partsTo.StartTopArrowPart);
                    fnScaleChildrenOnLine(partsFrom.StartBottomArrowPart, partsTo.StartBottomArrowPart);
                }
            }
        }
        #endregion

        #region Data Members
        /// <summary>
        /// Used during drawing and rendering.
        /// </summary>
        private readonly Parts.LinePart m_partStartTop;

        /// <summary>
        /// Used during drawing and rendering.
        /// </summary>
        private readonly Parts.LinePart m_partStartBottom;

        /// <summary>
        /// Used during drawing and rendering.
        /// </summary>
        private readonly Parts.LinePart m_partEndTop;

        /// <summary>
        /// Used during drawing and rendering.
        /// </summary>
        private readonly Parts.LinePart m_partEndBottom;
        #endregion
    }
}
