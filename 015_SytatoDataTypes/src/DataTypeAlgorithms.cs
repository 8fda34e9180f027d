using System;
using System.Globalization;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Provides a critical set of algorithms for working with ranges and comparing references.
	/// </summary>
	internal static class DataTypeAlgorithms
	{
		/// <summary>
		/// Returns true if the render style is valid.
		/// </summary>
		/// <param name="style">The style.</param>
		/// <returns>True if valid.</returns>
		public static bool IsValidRenderStyle(DataTypeRenderStyle style) {
			// Only these four styles are accepted; any other enum value, including a numeric cast,
			// is rejected.
			return style == DataTypeRenderStyle.Long
			       || style == DataTypeRenderStyle.ShortAbbreviated
			       || style == DataTypeRenderStyle.Short
			       || style == DataTypeRenderStyle.Display;
		}

		/// Compares two references as ranges.
        /// <param name="refLeft">The left range.</param>
        /// <param name="refRight">The right range.</param>
        /// <returns>The relationship.</returns>
		/// <remarks>
		/// <para>
		/// Do not use this for set inclusion or membership.  Because references are treated as ranges, this method will
		/// return <see cref="RangeCompare.SameOrOverlaps"/> for cases where two ranges overlap but neither wholly includes the other.
		/// Use <see cref="DataTypeReference.Equals(DataTypeReference)"/> for correct determinations of equality.
		/// </para>
		/// <para>
		/// This is the algorithm we use to decide how to sort ranges.  The basic idea here is that the
		/// smaller range of the two is the one which begins closer to the front or which is shorter if they begin at
		/// exactly the same place.
		/// </para>
		/// </remarks>
		public static RangeCompare ReferenceCompareToRange<TReferenceType>(
			IStandardRangedReferenceDefinition<TReferenceType> refLeft,
			IStandardRangedReferenceDefinition<TReferenceType> refRight)
			where TReferenceType : DataTypeReference, IComparable<TReferenceType> {
			// cover cases where one or both are empty ranges.
			if (refLeft == null || refRight == null) {
				// Null stands for an empty range: two nulls are equal, and an empty range sorts
				// before any non-empty one.
				if (ReferenceEquals(refLeft, refRight))
					return new RangeCompare(0);

				if (refRight == null)
					return new RangeCompare(1);

				return new RangeCompare(-1);
			}

			// do the easy check for non-overlapping ranges
			int compareLeftStartToRightEnd = refLeft.StartPoint.CompareTo(refRight.EndPoint);
			// The left range starts after the right one ends, so they are disjoint and the left is
			// greater.
			if (compareLeftStartToRightEnd > 0)
				return new RangeCompare(1);

			// Comparing the left end to the right start means ranges that share a single endpoint
			// count as overlapping here.
			int compareLeftEndToRightStart = refLeft.EndPoint.CompareTo(refRight.StartPoint);
			if (compareLeftEndToRightStart < 0)
				return new RangeCompare(-1);

			// the hard check for overlapping ranges
			int compareLeftStartToRightStart = refLeft.StartPoint.CompareTo(refRight.StartPoint);
			int compareLeftEndToRightEnd = refLeft.EndPoint.CompareTo(refRight.EndPoint);

			// Both ranges now overlap, and all four endpoint comparisons are passed on so the
			// caller can tell overlap apart from containment.
			return new RangeCompare(compareLeftStartToRightStart, compareLeftStartToRightEnd, compareLeftEndToRightStart, compareLeftEndToRightEnd);
		}

		/// Compares two references as ranges, while acting as if the left edge of the
		/// range is not included in the range.  This is used to handle the case where ranges
		/// that meet at their edge count as intersecting.
		/// <param name="refLeft">The left range.</param>
		/// <param name="refRight">The right range.</param>
		/// <returns>The relationship.</returns>
		/// <remarks>
		/// <para>
		/// Do not use this for set inclusion or membership.  Because references are treated as ranges, this method will
		/// return <see cref="RangeCompare.SameOrOverlaps"/> for cases where two ranges overlap but neither wholly includes the other.
		/// Use <see cref="DataTypeReference.Equals(DataTypeReference)"/> for correct determinations of equality.
		/// </para>
		/// <para>
		/// This is the algorithm we use to decide how to sort ranges.  The basic idea here is that the
		/// smaller range of the two is the one which begins closer to the front or which is shorter if they begin at
		/// exactly the same place.
		/// </para>
		/// </remarks>
		public static RangeCompare HierarchyReferenceCompareToRange<TReferenceType>(
			IStandardRangedReferenceDefinition<TReferenceType> refLeft,
			IStandardRangedReferenceDefinition<TReferenceType> refRight)
			where TReferenceType : DataTypeReference, IComparable<TReferenceType> {
			// cover cases where one or both are empty ranges.
			if (refLeft == null || refRight == null) {
				// Nulls are handled the same way as in ReferenceCompareToRange.
				if (ReferenceEquals(refLeft, refRight))
					return new RangeCompare(0);

				if (refRight == null)
					return new RangeCompare(1);

				return new RangeCompare(-1);
			}

			// do the easy check for non-overlapping ranges
			TReferenceType refLeftStart = refLeft.StartPoint;
			TReferenceType refLeftEnd = refLeft.EndPoint;
			TReferenceType refRightStart = refRight.StartPoint;
			TReferenceType refRightEnd = refRight.EndPoint;
			// The sign is flipped because the comparison runs from the right end's side; a
			// positive result means the left start is at or past the right range's past-end point.
			int compareLeftStartToRightEnd = -refRightEnd.ComparePastEndTo(refLeftStart);
			if (compareLeftStartToRightEnd > 0)
				return new RangeCompare(1);

			// With past-end semantics, ranges that only touch at the boundary come out as before
			// here and are returned as disjoint.
			int compareLeftEndToRightStart = refLeftEnd.ComparePastEndTo(refRightStart);
			if (compareLeftEndToRightStart < 0)
				return new RangeCompare(-1);

			// the hard check for overlapping ranges
			int strictLeftStartToRightEnd;
			// The strict results are rebuilt from the past-end results plus a plain point
			// comparison, so RangeCompare gets values with the same meaning as in the
			// non-hierarchy version.
			if (compareLeftStartToRightEnd >= 0)
				strictLeftStartToRightEnd = 1;
			else if (((IComparable<TReferenceType>) refLeftStart).CompareTo(refRightEnd) == 0)
				strictLeftStartToRightEnd = 0;
			else
				strictLeftStartToRightEnd = -1;
			int strictLeftEndToRightStart;
			// A left end at or before the right start counts as before; only an exact point match
			// gives 0.
			if (compareLeftEndToRightStart <= 0)
				strictLeftEndToRightStart = -1;
			else if (((IComparable<TReferenceType>) refLeftEnd).CompareTo(refRightStart) == 0)
				strictLeftEndToRightStart = 0;
			else
				strictLeftEndToRightStart = 1;
			// Starts are compared as plain points, while ends are compared past-end to past-end.
			int compareLeftStartToRightStart = ((IComparable<TReferenceType>) refLeftStart).CompareTo(refRightStart);
			int compareLeftEndToRightEnd = refLeftEnd.ComparePastEndToPastEnd(refRightEnd);

			return new RangeCompare(compareLeftStartToRightStart, strictLeftStartToRightEnd, strictLeftEndToRightStart, compareLeftEndToRightEnd);
		}

		/// <summary>
		/// Converts an object to an integer value.
		/// </summary>
		/// <param name="objValue">The object.</param>
		/// <returns>The integer value or null.</returns>
		public static int? ObjectToInteger(object objValue) {
			// Null input gives null, not zero.
			if (objValue == null)
				return null;
			// A boxed int is returned directly without going through text.
			if (objValue is int)
				return (int?)(int)objValue;

			int integer;
			// NumberStyles.None allows no sign, spaces or separators, so "-5" or " 5" give null;
			// only plain ASCII digits are accepted.
			if (!int.TryParse(objValue.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out integer))
				return null;

			return (int?)integer;
		}

		/// <summary>
		/// These are shared one-byte arrays; a caller that writes into them changes them for every
		/// other user.
		/// </summary>
		internal static readonly byte[] ZeroByte = new byte[] { 0 };
		internal static readonly byte[] OneByte = new byte[] { 1 };
	}
}
