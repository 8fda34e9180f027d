using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    /// <summary>
    /// A structure describing the relationship between a DataTypeReference as it relates to another DataTypeReference
    /// </summary>
    public struct RangeCompare : IEquatable<RangeCompare>
    {
        /// <summary>
        /// Each comparison is stored as one signed byte holding only -1, 0 or 1.
        /// </summary>
        private enum CompareData : sbyte
        {
            LowerThan = -1,
            Equal = 0,
            GreaterThan = 1
        }

        private readonly CompareData m_sbStartToStart;
        private readonly CompareData m_sbStartToEnd;
        private readonly CompareData m_sbEndToStart;
        private readonly CompareData m_sbEndToEnd;

        /// <summary>
        /// Initializes a new instance of the RangeCompare class, where all internal values are set to the given input
        /// </summary>
        /// <param name="nCompare">The result of the single comparison used to build the other comparison fields</param>
        public RangeCompare(int nCompare)
            : this(nCompare, nCompare, nCompare, nCompare)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RangeCompare class to indicate how one reference's range relates to another, resulting from the given comparisons
        /// </summary>
        /// <param name="nStartToStart">The comparison of the start of this range with the start of the other.</param>
        /// <param name="nStartToEnd">The comparison of the start of this range with the end of the other.</param>
        /// <param name="nEndToStart">The comparison of the end of this range with the start of the other.</param>
        /// <param name="nEndToEnd">The comparison of the end of this range with the end of the other.</param>
        public RangeCompare(int nStartToStart, int nStartToEnd, int nEndToStart, int nEndToEnd)
        {
            // A range's start is never after its end. So if this start is before the other's
            // start, it must also be before the other's end; for example StartToStart -1 with
            // StartToEnd 0 is rejected.
            if (nStartToStart < 0 && nStartToEnd >= 0)
                throw new ArgumentOutOfRangeException("nStartToEnd", Messages.RangeCompareStartGreaterStartLess);

            // If this start is after the other's start, this end, which is no earlier than this
            // start, must be after the other's start too.
            if (nStartToStart > 0 && nEndToStart <= 0)
                throw new ArgumentOutOfRangeException("nEndToStart", Messages.RangeCompareStartGreaterEndLess);

            // If this end is before the other's start, it must also be before the other's end.
            if (nEndToStart < 0 && nEndToEnd >= 0)
                throw new ArgumentOutOfRangeException("nEndToEnd", Messages.RangeCompareEndGreaterEndLess);

            // This end before the other's start puts this whole range before the other, so this
            // start cannot be after the other's end.
            if (nEndToStart < 0 && nStartToEnd > 0)
                throw new ArgumentOutOfRangeException("nEndToStart", Messages.RangeCompareEndLessStartGreater);

            // The checks above look only at signs, so they give the same result before and after
            // this step. Any magnitude collapses to its sign here, so RangeCompare(5) and
            // RangeCompare(1) hold the same values.
            m_sbStartToStart = NormalizeCompare(nStartToStart);
            m_sbStartToEnd = NormalizeCompare(nStartToEnd);
            m_sbEndToStart = NormalizeCompare(nEndToStart);
            m_sbEndToEnd = NormalizeCompare(nEndToEnd);
        }

        /// <summary>
        /// Gets a value indicating how the start of one range aligns with the start of the other
        /// </summary>
        public int StartToStart { get { return (sbyte)m_sbStartToStart; } }

        /// <summary>
        /// Gets a value indicating how the start of one range aligns with the end of the other
        /// </summary>
        public int StartToEnd { get { return (sbyte)m_sbStartToEnd; } }

        /// <summary>
        /// Gets a value indicating how the end of one range aligns with the start of the other
        /// </summary>
        public int EndToStart { get { return (sbyte)m_sbEndToStart; } }

        /// <summary>
        /// Gets a value indicating how the end of one range aligns with the end of the other
        /// </summary>
        public int EndToEnd { get { return (sbyte)m_sbEndToEnd; } }

        /// <summary>
        /// Gets a value indicating whether or not the ranges intersect
        /// </summary>
        public bool Intersects { get { return !IsAfter && !IsBefore; } }

        /// <summary>
        /// Gets a value indicating whether or not the ranges are exactly equivalent
        /// </summary>
        public bool IsEqual { get { return StartToStart == 0 && m_sbEndToEnd == CompareData.Equal; } }

        /// <summary>
        /// Gets a value indicating whether or not the other range is entirely after this one
        /// </summary>
        public bool IsAfter { get { return StartToEnd > 0; } }

        /// <summary>
        /// Gets a value indicating whether or not the other range is entirely before this one
        /// </summary>
        public bool IsBefore { get { return EndToStart < 0; } }

        /// <summary>
        /// Gets a value indicating whether or not this range is a subset of the other, i.e. the other's start & end partially or fully line up with this one's while this one's start/end are both within the other's start/end
        /// </summary>
        public bool IsSubset { get { return StartToStart >= 0 && EndToEnd <= 0; } }

        /// <summary>
        /// Gets a value indicating whether or not this range is a strict subset of the other, i.e. the other's start & end partially or fully line up with this one's while this one's start/end are both within the other's start/end
        /// </summary>
        public bool IsStrictSubset { get { return IsSubset && !IsEqual; } }

        /// <summary>
        /// Gets a value indicating whether or not this range is a superset of the other, i.e. this one's start & end partially or fully line up with the other's while the other's start/end are both within this one's start/end
        /// </summary>
        public bool IsSuperset { get { return StartToStart <= 0 && EndToEnd >= 0; } }

        /// <summary>
        /// Gets a value indicating whether or not this range is a strict superset of the other, i.e. this one's start & end partially or fully line up with the other's while the other's start/end are both within this one's start/end
        /// </summary>
        public bool IsStrictSuperset { get { return IsSuperset && !IsEqual; } }

        /// <summary>
        /// Compares the contents of a RangeCompare object to the contents of another RangeCompare object
        /// </summary>
        /// <param name="other">The object to compare to the current object</param>
        /// <returns>Whether or not the two objects have the same contents</returns>
        public bool Equals(RangeCompare other)
        {
            // Compares the stored signs, so instances built from different magnitudes of the same
            // sign are equal.
            return m_sbStartToStart == other.m_sbStartToStart &&
                   m_sbStartToEnd == other.m_sbStartToEnd &&
                   m_sbEndToStart == other.m_sbEndToStart &&
                   m_sbEndToEnd == other.m_sbEndToEnd;
        }

        /// <summary>
        /// Gets a hash code based on the state of this object
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // Built from the same four fields as Equals, so equal instances hash alike.
            return HashCodeUtility.CombineHashCodes(m_sbStartToStart.GetHashCode(), m_sbStartToEnd.GetHashCode(),
                                                    m_sbEndToStart.GetHashCode(), m_sbEndToEnd.GetHashCode());
        }

        /// <summary>
        /// Compares the contents of a RangeCompare object to another object
        /// </summary>
        /// <param name="obj">The object to compare to this one</param>
        /// <returns>Whether or not they are equal</returns>
        public override bool Equals(object obj)
        {
            // The is test yields false for null and for any other boxed type.
            return obj is RangeCompare && Equals((RangeCompare) obj);
        }

        /// <summary>
        /// Determines whether two RangeCompare instances are equivalent
        /// </summary>
        /// <param name="compareA">RangeCompare instance to check for equality</param>
        /// <param name="compareB">The RangeCompare instance to check for equality with A</param>
        /// <returns>Whether or not the two objects are equal</returns>
        public static bool operator ==(RangeCompare compareA, RangeCompare compareB)
        {
            return compareA.Equals(compareB);
        }

        /// <summary>
        /// Determines whether two RangeCompare instances are different
        /// </summary>
        /// <param name="compareA">RangeCompare instance to check for equality</param>
        /// <param name="compareB">The RangeCompare instance to check for equality with A</param>
        /// <returns>Whether or not the two objects are not equal</returns>
        public static bool operator !=(RangeCompare compareA, RangeCompare compareB)
        {
            return !compareA.Equals(compareB);
        }

        /// <summary>
        /// Tests against zero without negating, so Int32.MinValue maps to LowerThan with no
        /// overflow.
        /// </summary>
        private static CompareData NormalizeCompare(int nData)
        {
            if (nData == 0)
                return CompareData.Equal;
            if (nData < 0)
                return CompareData.LowerThan;
            return CompareData.GreaterThan;
        }
    }
}
