/*
 * Builds WPF path objects from Bézier figure data, and builds frozen arrowhead geometry.
 * ToPathFigure copies the figure's start point and flags, then converts each segment record in
 * order through ToBezierSegment. CreateArrow does not use the other two methods: it draws into a
 * StreamGeometry from a direction, an anchor point and the size factors in ArrowData.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.Windows
{
    public static class GeometryUtility
    {
        public static PathFigure ToPathFigure(this BezierFigureData figureData)
        {
            // Segments keep the order of figureData.Segments, and an empty list gives a figure
            // with only a start point.
            var pathFigure = new PathFigure
            {
                StartPoint = new Point(figureData.StartX, figureData.StartY),
                IsClosed = figureData.IsClosed,
                IsFilled = figureData.IsFilled,
                Segments = new PathSegmentCollection(figureData
                    .Segments
                    .Select(x => x
                        .ToBezierSegment())

                    .Upcast<BezierSegment, PathSegment>())
            };

            return pathFigure;
        }

        public static BezierSegment ToBezierSegment(this BezierSegmentData segmentData)
        {
            // WPF's cubic BezierSegment uses Point1 and Point2 as control points and Point3 as the
            // end point; the start comes from the previous segment or from the figure's
            // StartPoint.
            var bezierSegment = new BezierSegment
            {
                Point1 = new Point(segmentData.X1, segmentData.Y1),
                Point2 = new Point(segmentData.X2, segmentData.Y2),
                Point3 = new Point(segmentData.X3, segmentData.Y3),
                IsStroked = segmentData.IsStroked,
                IsSmoothJoin = segmentData.IsSmoothJoin
            };

            return bezierSegment;
        }

        /// <summary>
        /// Every ArrowData length is multiplied by Thickness, so Thickness scales the whole arrow.
        /// The direction is normalised inside, so its length does not matter, but a zero vector
        /// gives NaN coordinates.
        /// </summary>
        public static Geometry CreateArrow(Vector vectDirection, Point ptLocation, ArrowData data)
        {
            var geometry = new StreamGeometry();

            using (StreamGeometryContext ctx = geometry.Open())
            {
                // normalize our vector
                vectDirection.Normalize();

                // flip our direction vector and turn it sideways
                var vectSideways = new Vector(-vectDirection.Y, vectDirection.X);

                // calculate the three points of our arrow
                var ptHead = ptLocation + vectDirection * data.Height * data.Thickness;
                // With direction (3,4), normalised to (0.6,0.8), the sideways vector is
                // (-0.8,0.6). With Height 2 and Thickness 5, ptHead sits at ptLocation + (6,8),
                // and ptInset is placed along the same line using Inset.
                var ptInset = ptLocation + vectDirection * data.Inset * data.Thickness;
                var adjustedWidth = data.Width * data.Thickness / 2.0;

                // ptLeft and ptRight straddle ptLocation along the sideways vector, so the full
                // base width is Width * Thickness.
                var ptLeft = ptLocation + vectSideways * adjustedWidth;
                var ptRight = ptLocation - vectSideways * adjustedWidth;

                if (data.Filled)
                {
                    // With Connected set, a stroked line runs from ptLocation to ptInset before
                    // the head is drawn.
                    if (data.Connected)
                    {
                        // create the front-half figure
                        ctx.BeginFigure(ptLocation, true, false);
                        ctx.LineTo(ptInset, true, false);
                    }

                    // create our filled figure
                    ctx.BeginFigure(ptHead, true, false);
                    // Every LineTo of the head outline (head, left, inset, right, head) passes
                    // isStroked false, so the filled arrow shows fill only and no outline.
                    ctx.LineTo(ptLeft, false, true);
                    ctx.LineTo(ptInset, false, true);
                    ctx.LineTo(ptRight, false, true);
                    ctx.LineTo(ptHead, false, true);
                }
                else
                {
                    // The open form draws a stroked line from ptLocation to the tip, then an
                    // unfilled chevron from left to tip to right; ptInset is not used in this
                    // branch.
                    if (data.Connected)
                    {
                        // create the front-half figure
                        ctx.BeginFigure(ptLocation, false, false);
                        ctx.LineTo(ptHead, true, false);
                    }

                    // create our non-filled figure
                    ctx.BeginFigure(ptLeft, false, false);
                    ctx.LineTo(ptHead, true, false);
                    ctx.LineTo(ptRight, true, false);
                }
            }

            // Freezing makes the geometry read-only, so it can be shared and used across threads.
            geometry.Freeze();
            return geometry;
        }
    }
}
