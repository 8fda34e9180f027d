/*
 * Geometry helpers for attaching line parts. They find the angle of a line attached at a given Y
 * by an endpoint or by its middle, hit-test a point against a horizontal line, and compare values
 * so that anything within a hit-test epsilon counts as equal.
 */
using System;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	internal static class ShapeCompositionUtility
	{
		/// <summary>
		/// If <paramref name="partAttached"/> is vertically attached to <paramref name="fAttachedY"/>, then compute the angle of its attachment after it was re-attached.
		/// </summary>
		public static double? ComputeVerticallyAttachedEndpointsAngle(LinePart partAttached, double fAttachedY)
		{
			// Start is tested first, so a horizontal line lying at fAttachedY gets the angle from
			// Start to End. The result is null when neither endpoint lies at that Y.
			double? dAngle = null;
			if (AreEquivalent(partAttached.Start.Y, fAttachedY))
			{ dAngle = SentenceDiagramUtility.ComputeAngle(partAttached.Start, partAttached.End); }
			else if (AreEquivalent(partAttached.End.Y, fAttachedY))
			{ dAngle = SentenceDiagramUtility.ComputeAngle(partAttached.End, partAttached.Start); }

			return dAngle;
		}

		/// <summary>
		/// If <paramref name="partAttached"/> is vertically attached to <paramref name="fAttachedY"/>, then compute the angle of its attachment after it was re-attached.
		/// </summary>
		public static double? ComputeVerticallyAttachedMidpointAngle(LinePart partAttached, double fAttachedY)
		{
			double? dAngle = null;
			// Only the middle's Y is checked. The angle is measured from the endpoint with the
			// larger Y toward the other, and equal Ys take End as the origin.
			if (AreEquivalent(partAttached.Middle.Y, fAttachedY))
			{
				if (partAttached.Start.Y > partAttached.End.Y)
				{ dAngle = SentenceDiagramUtility.ComputeAngle(partAttached.Start, partAttached.End); }
				else
				{ dAngle = SentenceDiagramUtility.ComputeAngle(partAttached.End, partAttached.Start); }
			}

			return dAngle;
		}

		public static bool IsPointOnHorizontalLine(Point pt, LinePart line)
		{
			// Bounds are inclusive and only Left.Y is compared, so this treats the line as
			// horizontal with Left.X at or below Right.X.
			if (pt.X >= line.Left.X && pt.X <= line.Right.X)
				return AreEquivalent(pt.Y, line.Left.Y);
			else
				return false;
		}

		public static bool AreEquivalent(this Point ptFirst, Point ptSecond)
		{ return (ptFirst - ptSecond).Length < HitTestUtility.GetEpsilon(HitTestKind.Equivalence); }

		public static bool AreEquivalent(this double fFirst, double fSecond)
		{ return Math.Abs(fFirst - fSecond) < HitTestUtility.GetEpsilon(HitTestKind.Equivalence); }

		/// <summary>
		/// A difference within epsilon counts as neither greater nor less. With epsilon e, fFirst =
		/// fSecond + e/2 gives false here and in IsLessThan, but true in AreEquivalent.
		/// </summary>
		public static bool IsGreaterThan(this double fFirst, double fSecond)
		{ return fFirst - fSecond > HitTestUtility.GetEpsilon(HitTestKind.Equivalence); }

		public static bool IsLessThan(this double fFirst, double fSecond)
		{ return fFirst - fSecond < -HitTestUtility.GetEpsilon(HitTestKind.Equivalence); }

		/// <summary>
		/// Same distance test as the point AreEquivalent, but using the Drawing epsilon instead of
		/// Equivalence.
		/// </summary>
		public static bool AreDrawingClose(this Point ptFirst, Point ptSecond)
		{ return (ptFirst - ptSecond).Length < HitTestUtility.GetEpsilon(HitTestKind.Drawing); }
	}
}
