using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	/// Defines constants for consistent drawing.
	/// </summary>
	public static class DiagramSkinUtility
	{
		/// <summary>Inset used for arrow end caps</summary>
		private const double c_fArrowInset = 0.0;

		/// <summary>Width of the gap in broken lines</summary>
		private const double c_fBreakWidth = 4;

		/// <summary>
		/// Given an array of points, draws the poly line at predetermined offset intervals.
		/// </summary>
		public static void DrawPolyLine(
			IDiagramEdgesDrawingContext drawingContext,
			IList<Point> listPoints,
			string strClass,
			double fParallelOffset,
			DiagramEdgeEndCap capStart, DiagramEdgeEndCap capEnd,
			double fCurveDepth, Pen penSolid, Pen penDash)
		{
			// Each case first lets the end caps pull the line ends back, then draws the shortened
			// points, so every stroke stops behind the arrow instead of running into its tip.
			// Unknown classes fall through to a single solid line.
			switch (strClass)
			{
				case "Marriage":
					listPoints = DrawEndCaps(drawingContext, listPoints, fParallelOffset / 2, fParallelOffset / 2, capStart, capEnd, penSolid);
					DrawParallelPolyLine(drawingContext, listPoints, fParallelOffset, penSolid, penSolid);
					break;
				case "Illicit":
					listPoints = DrawEndCaps(drawingContext, listPoints, fParallelOffset / 2, fParallelOffset / 2, capStart, capEnd, penSolid);
					DrawParallelPolyLine(drawingContext, listPoints, fParallelOffset, penDash, penDash);
					break;
				case "Concubine":
					listPoints = DrawEndCaps(drawingContext, listPoints, fParallelOffset / 2, fParallelOffset / 2, capStart, capEnd, penSolid);
					DrawParallelPolyLine(drawingContext, listPoints, fParallelOffset, penDash, penDash);
					break;
				case "Servant":
					listPoints = DrawEndCaps(drawingContext, listPoints, 0.0, fParallelOffset / 2, capStart, capEnd, penSolid);
					DrawPolyLine(drawingContext, listPoints, penDash);
					break;
				case "ConcubineWife":
					listPoints = DrawEndCaps(drawingContext, listPoints, fParallelOffset / 2, fParallelOffset / 2, capStart, capEnd, penSolid);
					DrawParallelPolyLine(drawingContext, listPoints, fParallelOffset, penDash, penSolid);
					break;
				case "Broken":
					listPoints = DrawEndCaps(drawingContext, listPoints, fParallelOffset / 2, fParallelOffset / 2, capStart, capEnd, penSolid);
					DrawBrokenParallelPolyLine(drawingContext, listPoints, fParallelOffset, penSolid, penDash);
					break;
				case "Continuation":
					// Arcs use only the first two points, so any further points in the list are
					// ignored for this class.
					listPoints = DrawArcEndCaps(drawingContext, listPoints, capStart, capEnd, penSolid, fCurveDepth, fParallelOffset / 2);
					DrawArc(drawingContext, listPoints, penDash, fCurveDepth);
					break;
				default:
					listPoints = DrawEndCaps(drawingContext, listPoints, 0.0, fParallelOffset / 2, capStart, capEnd, penSolid);
					DrawPolyLine(drawingContext, listPoints, penSolid);
					break;
			}
		}

		/// <summary>
		/// Draws an arc from the first point to the second point, bulging by the given curve depth.
		/// A negative curve depth bends the arc to the other side.
		/// </summary>
		private static void DrawArc( IDiagramEdgesDrawingContext drawingContext, IList<Point> listPoints,Pen pen, double fCurveDepth)
		{
			using (var geometry = drawingContext.CreateGeometry())
			{
				using (geometry.Open())
				{
					Point ptStart = listPoints[0];
					Point ptEnd = listPoints[1];

					// Only the size of the depth feeds the radius; its sign picks the sweep
					// direction passed to ArcTo.
					bool isModify = fCurveDepth < 0;
					if (isModify == true)
					{
						fCurveDepth = -fCurveDepth;
					}

					double lenght = (listPoints[0] - listPoints[1]).Length;

					// Once the depth reaches half the chord, the arc is at least a semicircle and
					// must take the large-arc flag.
					bool isLargeArc = fCurveDepth >= (lenght / 2);
					// Radius of the circle through both ends with the given sagitta: r = ((L/2)^2
					// + d^2) / (2d). For a chord of 100 and a depth of 10 this is (2500 + 100) /
					// 20 = 130.
					double r = (Math.Pow((lenght / 2), 2) + Math.Pow(fCurveDepth, 2)) / (2 * fCurveDepth);
					geometry.BeginFigure(ptStart, false, false);

					geometry.ArcTo(ptEnd, r, r, isLargeArc, isModify, true, true);
				}

				drawingContext.DrawGeometry(null, pen, geometry);
			}
		}

		/// <summary>
		/// Given an array of points, draws a poly line with the given pen, snapped to pixel guidelines.
		/// </summary>
		private static void DrawPolyLine(IDiagramEdgesDrawingContext drawingContext, IList<Point> listPoints, Pen pen)
		{
			using (var geometry = drawingContext.CreateGeometry())
			{
				var guidelinset = new System.Windows.Media.GuidelineSet();

				using (geometry.Open())
				{
					var ptStart = listPoints[0];
					// Guidelines half a pixel off each vertex snap the strokes to device pixels,
					// which keeps thin lines sharp.
					guidelinset.GuidelinesX.Add(ptStart.X - 0.5);
					guidelinset.GuidelinesY.Add(ptStart.Y - 0.5);
					geometry.BeginFigure(ptStart, false, false);

					var listRemaining = listPoints.Skip(1).ToList();
					foreach (var pt in listRemaining)
					{
						guidelinset.GuidelinesX.Add(pt.X - 0.5);
						guidelinset.GuidelinesY.Add(pt.Y - 0.5);
					}
					geometry.PolyLineTo(listRemaining, true, true);
				}

				// The guideline set must be pushed before drawing and popped afterwards, so it
				// affects only this geometry.
				drawingContext.PushGuidelineSet(guidelinset);
				drawingContext.DrawGeometry(null, pen, geometry);
				drawingContext.Pop();
			}
		}

		/// <summary>
		/// Given an array of points, draws a multiple choice line group by replicating their execution.
		/// </summary>
		private static void DrawParallelPolyLine(
			IDiagramEdgesDrawingContext drawingContext,
			IList<Point> listPoints,
			double fGapWidth, params Pen[] pens)
		{
			// The offsets are centred on the path. With two pens and a gap of g, the lines sit at
			// +g and 0, and the caller has already offset the caps by g/2.
			var fOffset = fGapWidth * (pens.Length - 1);
			for (var nIter = 0; nIter < pens.Length; nIter++)
			{
				// The offset is read at each call, so every pen gets its own displacement.
				DiagramSkinUtility.DrawPolyLine(drawingContext, listPoints.Select((pt, n) => DiagramSkinUtility.GetParallelPoint(listPoints, n, fOffset)).ToList(), pens[nIter]);
				fOffset -= fGapWidth;
			} // for nIter
		}

		/// <summary>
		/// Receives an array of points and an index. Determines the line segments before and after the index
		/// and calculates the perpendicular direction.
		/// </summary>
		private static Point GetParallelPoint(IList<Point> listPoints, int nIndex, double fOffset)
		{
			Point ptThis = listPoints[nIndex];

			// CALCULATE HORIZONTAL OFFSET
			Point ptEarly = nIndex == 0 ? listPoints[0] : listPoints[nIndex - 1];
			// The last point has no following segment, so ptLate equals ptThis. The vector is then
			// zero and the normal is only used after the end-point branch below.
			Point ptLate = nIndex == listPoints.Count - 1 ? listPoints[nIndex] : listPoints[nIndex + 1];

			Vector vect = ptLate - ptThis;
			vect.Normalize();
			Vector vectNormal = new Vector(-vect.Y, vect.X) * fOffset;

			// Purely axis-aligned normals that point toward +X or +Y are flipped, so horizontal
			// and vertical segments always offset to the same side whatever their direction.
			if ((vectNormal.Y > 0 && vectNormal.X == 0) || (vectNormal.X > 0 && vectNormal.Y == 0))
				vectNormal.Negate();

			// for start point, just return the horizontally-displaced point
			// this has the effect of horizontally displacing the entire line
			if (nIndex == 0)
				return ptThis + vectNormal;

			// calculate displacement of the previous segment
			Vector vectLast = ptThis - ptEarly;
			vectLast.Normalize();
			Vector vectNormalLast = new Vector(-vectLast.Y, vectLast.X) * fOffset;

			if ((vectNormalLast.Y > 0 && vectNormalLast.X == 0) || (vectNormalLast.X > 0 && vectNormalLast.Y == 0))
				vectNormalLast.Negate();

			// for end point, return the displacement of the last segment
			if (nIndex == listPoints.Count - 1)
				return ptThis + vectNormalLast;

			// CALCULATE POINT AFTER DISPLACEMENT - LAST SEGMENT
			Point ptLastA = ptEarly + vectNormalLast;
			Point ptLastB = ptThis + vectNormalLast;

			// CALCULATE POINT AFTER DISPLACEMENT - THIS SEGMENT
			Point ptThisA = ptThis + vectNormal;
			Point ptThisB = ptLate + vectNormal;

			// CALCULATE INTERSECTION
			double fIntersectX;
			double fIntersectY;

			// An inner vertex goes to the meeting point of the two offset segments, which keeps
			// the parallel lines joined at corners. Collinear segments depend on how
			// LineIntersection handles parallel lines.
			MathUtility.LineIntersection(
				ptLastA.X, ptLastA.Y,
				ptLastB.X, ptLastB.Y,
				ptThisA.X, ptThisA.Y,
				ptThisB.X, ptThisB.Y,
				out fIntersectX, out fIntersectY);

			return new Point(fIntersectX, fIntersectY);
		}

		#region End Caps

		/// <summary>
		/// Use to enable various line endings on polylines.
		/// </summary>
		private static List<Point> DrawEndCaps(
			IDiagramEdgesDrawingContext drawingContext,
			IList<Point> listPoints,
			double fPerpendicularOffset, double fArrowOffset,
			DiagramEdgeEndCap capStart, DiagramEdgeEndCap capEnd,
			Pen penEndCap)
		{
			// A copy is returned, so the caller's list stays untouched. Lists with fewer than two
			// points are passed through without caps.
			var listPointsOut = listPoints.ToList();

			if (capStart == DiagramEdgeEndCap.Arrow && listPoints.Count > 1)
				listPointsOut[0] = DrawArrowEndCap(drawingContext, fPerpendicularOffset, fArrowOffset, listPoints[1], listPoints[0], penEndCap);

			if (capEnd == DiagramEdgeEndCap.Arrow && listPoints.Count > 1)
				listPointsOut[listPoints.Count - 1] = DrawArrowEndCap(drawingContext, fPerpendicularOffset, fArrowOffset, listPoints[listPoints.Count - 2], listPoints[listPoints.Count - 1], penEndCap);

			return listPointsOut;
		}

		/// <summary>
		/// Draws an arrow-style end cap on the given line segment.
		/// </summary>
		/// <returns>Point to use for ending line pointing to arrow.</returns>
		private static Point DrawArrowEndCap(IDiagramEdgesDrawingContext drawingContext, double fOffset, double fArrowOffset, Point ptStart, Point ptEnd, Pen penEndCap)
		{
			// The arrow size is four times the arrow offset, half the gap width, so single lines,
			// which have no perpendicular offset, get the same arrow as parallel pairs.
			double fArrowLength = fArrowOffset * 4;
			double fArrowWidth = fArrowOffset * 4;

			Vector vLine = ptEnd - ptStart;

			// get the normalized perpendicular line

			Vector vTrans = GetNormalizedPerpendicularVector(vLine);
			vTrans *= fOffset;

			Vector vDir = vLine;
			vDir.Normalize();
			vDir *= (fArrowLength);

			// The tip is moved sideways by the perpendicular offset so that it lines up with the
			// centre of a parallel pair.
			Point ptArrowTip = ptEnd + vTrans - vDir;

			// arrow size
			using (var arrow = GeometryUtility.CreateArrow(
				drawingContext,
				vLine,
				ptArrowTip,
				new ArrowData(
					penEndCap.Thickness,
					fArrowLength,
					fArrowWidth,
					c_fArrowInset,
					false, false)))
			{
				drawingContext.DrawGeometry(null, penEndCap, arrow);
			}

			// The line end is pulled back by one arrow length, so the stroke ends at the arrow
			// base.
			return ptEnd - vDir;
		}



		/// <summary>
		/// Use to enable various line endings on polylines.
		/// </summary>
		private static List<Point> DrawArcEndCaps(
			IDiagramEdgesDrawingContext drawingContext,
			IList<Point> listPoints,
			DiagramEdgeEndCap capStart, DiagramEdgeEndCap capEnd,
			Pen penEndCap, double fCurveDepth,
			double fOffset)
		{
			var listPointsOut = listPoints.ToList();

			if (capStart == DiagramEdgeEndCap.Arrow && listPoints.Count > 1)
				listPointsOut[0] = DrawArcArrowEndCap(drawingContext, listPoints[1], listPoints[0], penEndCap, fCurveDepth, true, fOffset);

			if (capEnd == DiagramEdgeEndCap.Arrow && listPoints.Count > 1)
				listPointsOut[listPoints.Count - 1] = DrawArcArrowEndCap(drawingContext, listPoints[listPoints.Count - 2], listPoints[listPoints.Count - 1], penEndCap, fCurveDepth, false, fOffset);

			return listPointsOut;
		}

		/// <summary>
		/// Arc counterpart of DrawArrowEndCap. It orients the arrow along the arc tangent at ptEnd
		/// rather than along the chord, and returns the pulled-back end point.
		/// </summary>
		private static Point DrawArcArrowEndCap(
			IDiagramEdgesDrawingContext drawingContext,
			Point ptStart, Point ptEnd,
			Pen penEndCap,
			double fCurveDepth,
			bool isStartCap,
			double fOffset)
		{
			double fArrowLength = fOffset * 4;
			double fArrowWidth = fOffset * 4;

			Vector vLine = ptEnd - ptStart;
			double l = vLine.Length;
			// Same radius formula as DrawArc. Here the depth keeps its sign, so r carries it too,
			// and a zero depth divides by zero.
			double r = (Math.Pow((l / 2), 2) + Math.Pow(fCurveDepth, 2)) / (2 * fCurveDepth);

			Point ptMid = ptStart + (ptEnd - ptStart) / 2;
			// This moves the chord midpoint along the chord normal by |r| - |d| to reach the
			// circle centre. Which side it goes to depends on the sign of the depth and on which
			// end is being capped, because the start cap gets its points in reverse order.
			ptMid.X += (Math.Abs(r) - Math.Abs(fCurveDepth)) * (ptStart.Y - ptEnd.Y) / l * ((((fCurveDepth > 0) ^ !(isStartCap))) ? 1 : -1);
			ptMid.Y += (Math.Abs(r) - Math.Abs(fCurveDepth)) * (ptEnd.X - ptStart.X) / l * ((((fCurveDepth > 0) ^ !(isStartCap))) ? 1 : -1);

			// The tangent at ptEnd is perpendicular to the radius from the centre to ptEnd.
			Vector vDir = new Vector(-((ptEnd - ptMid).Y), (ptEnd - ptMid).X);
			vDir.Normalize();
			vDir *= (fArrowLength);

			// This flips the tangent so that it points back along the arc away from ptEnd, to
			// match the sign of the depth and the cap end.
			if ((fCurveDepth > 0) ^ (isStartCap))
				vDir.Negate();

			Vector vTrans = GetNormalizedPerpendicularVector(vDir);
			Point ptArrowTip = ptEnd + vTrans - vDir;

			// arrow size
			using (var arrow = GeometryUtility.CreateArrow(
				drawingContext,
				vDir,
				ptArrowTip,
				new ArrowData(
					penEndCap.Thickness,
					fArrowLength,
					fArrowWidth,
					c_fArrowInset,
					false, false)))
			{
				drawingContext.DrawGeometry(null, penEndCap, arrow);
			}

			return ptEnd - vDir;
		}

		#endregion

		#region Special Durrent Lines

		/// <summary>
		/// Draws a parallel poly line broken in the middle of its longest segment, with a pair of
		/// lines drawn across the gap.
		/// </summary>
		private static void DrawBrokenParallelPolyLine(
			IDiagramEdgesDrawingContext drawingContext,
			IList<Point> listPoints,
			double fGapWidth, Pen s_penSolid, Pen s_penDash)
		{
			// find longest segment
			Vector vectLongest = new Vector();
			// Index of the end point of the longest segment. It starts at 1, so a line with no
			// segment longer than zero is split on its first segment.
			int nLongest = 1;

			for (int i = 1; i < listPoints.Count; i++)
			{
				Vector vect = listPoints[i] - listPoints[i - 1];
				if (vect.Length > vectLongest.Length)
				{
					nLongest = i;
					vectLongest = vect;
				} // if vect > vectLongest
			} // for i


			// insert two spots (4 px apart) to split the line of the longest segment in half - separate into early and late
			List<Point> listEarlyPoints = listPoints.Take(nLongest).ToList();
			Vector vectOffset = vectLongest * 0.5;
			Vector vectNormalizedOffset = vectOffset;
			vectNormalizedOffset.Normalize();
			vectNormalizedOffset *= c_fBreakWidth / 2;

			Point ptSplit = listPoints[nLongest - 1];

			Point ptEarlyEnd = ptSplit + (vectOffset - vectNormalizedOffset);
			listEarlyPoints.Add(ptEarlyEnd);

			DrawParallelPolyLine(drawingContext, listEarlyPoints, fGapWidth, s_penSolid, s_penSolid);

			Point ptLateStart = ptSplit + (vectOffset + vectNormalizedOffset);
			List<Point> listLatePoints = new List<Point>
				{
					ptLateStart
				};
			listLatePoints.AddRange(listPoints.Skip(nLongest));
			DrawParallelPolyLine(drawingContext, listLatePoints, fGapWidth, s_penSolid, s_penSolid);

			// draw the lines across the gap
			Vector vectNormal = GetNormalizedPerpendicularVector(vectLongest);

			Point ptWideStart = ptEarlyEnd;
			// For axis-aligned segments the cross marks start from the larger-coordinate side of
			// the gap, which gives the same placement whichever way the line runs.
			if (ptEarlyEnd.X == ptLateStart.X)
				ptWideStart = new Point(ptEarlyEnd.X, Math.Max(ptEarlyEnd.Y, ptLateStart.Y));
			else if (ptEarlyEnd.Y == ptLateStart.Y)
				ptWideStart = new Point(Math.Max(ptEarlyEnd.X, ptLateStart.X), ptEarlyEnd.Y);

			// The cross marks reach from one gap width on one side of the line to two gap widths
			// on the other, which covers both parallel strokes plus a margin.
			Point ptWideEnd = ptWideStart - vectNormal * fGapWidth;
			Point ptWideRight = ptWideStart + vectNormal * (fGapWidth * 2);
			// Two short parallel strokes across the break, c_fBreakWidth apart.
			DrawParallelPolyLine(drawingContext, new[] { ptWideEnd, ptWideRight }, c_fBreakWidth, s_penSolid, s_penSolid);
		}

		/// <summary>
		/// Get a normalized perpendicular vector
		/// </summary>
		private static Vector GetNormalizedPerpendicularVector(Vector vector)
		{
			// This uses the same flip rule as GetParallelPoint, so caps and break marks offset to
			// the same side as the parallel lines.
			Vector vectNormalized = new Vector(-vector.Y, vector.X);
			vectNormalized.Normalize();
			if (vectNormalized.Y > 0 && vectNormalized.X == 0)
				vectNormalized.Negate();
			else if (vectNormalized.X > 0 && vectNormalized.Y == 0)
				vectNormalized.Negate();

			return vectNormalized;
		}

		#endregion
	}
}
