/*
 * Holds the numeric reference range and the shared range algorithms behind it.
 * NumericReferenceRange wraps a DataTypeReferenceRangeData value that holds start and end points,
 * validated by TryInitialize, and forwards equality, ordering, hashing, sort keys and
 * serialization to it. DataTypeAlgorithms supplies the separator bytes for range sort keys, a
 * render-style check, two ways of comparing one range with another into a RangeCompare, and a
 * lenient integer conversion. A range must be set through TryInitialize before use, since the
 * internal constructor leaves both points null.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    #region NumericDataTypeContainer
    /// <summary>
    /// A closed range of two numeric points; its data type comes from the start point and its
    /// PastEnd from the end point, while comparison, hashing, keys and serialized form are
    /// delegated to m_data.
    /// </summary>
    [Serializable]
    public sealed class NumericReferenceRange :
        NumericReference,
        IEquatable<NumericReferenceRange>
    {
        internal NumericReferenceRange()
        {
            // Both points begin null; TryInitialize must return true before DataType, PastEnd,
            // hashing or comparison are used, as each reads a point.
            m_data = default(DataTypeReferenceRangeData<NumericReferencePoint>);
        }

        /// <summary>
        /// The base restores its part first, then the points are rebuilt from the "start" and "end"
        /// entries.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        private NumericReferenceRange(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_data = new DataTypeReferenceRangeData<NumericReferencePoint>(info, context);
        }

        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The points go in under "start" and "end", the names the deserializing constructor
            // reads back.
            m_data.GetObjectData(info, context);
        }

        internal override NumericReferencePoint PastEnd
        {
            get { return m_data.End.PastEnd; }
        }

        /// <summary>
        /// Returns false, or throws when throws is ThrowOnError.Yes, for a null point or a start
        /// that ComparePastEndTo places after the end; on failure the range keeps what it held.
        /// </summary>
        internal bool TryInitialize(
            ThrowOnError throws,
            NumericReferencePoint refStart,
            NumericReferencePoint refEnd)
        {
            return m_data.TryInitialize(throws, refStart, refEnd);
        }

        public override NumericDataTypeBase DataType
        {
            get { return m_data.Start.DataType; }
        }

        public bool Equals( NumericReferenceRange other )
        {
            // A null other is never equal; otherwise both start points and both end points must be
            // equal.
            return !( other == null ) && m_data.Equals( other.m_data );
        }

        public override bool Equals( NumericReference other )
        {
            // A reference of any other kind, a single point included, casts to null here and so is
            // unequal.
            return Equals( other as NumericReferenceRange );
        }

        public override bool Equals( DataTypeReference other )
        {
            return Equals( other as NumericReferenceRange );
        }

        public override bool Equals( object obj )
        {
            return Equals( obj as NumericReferenceRange );
        }

        public override int GetHashCode()
        {
            // Hashes the same two points Equals compares, so equal ranges hash alike.
            return m_data.GetHashCode();
        }

        public override int CompareTo( NumericReferenceRange other )
        {
            // Null sorts below every range, hence 1; otherwise ranges order by start point, then
            // by end point.
            return other == null
                ? 1
                : m_data.CompareTo( other.m_data );
        }

        public override int CompareTo( NumericReferencePoint other )
        {
            // Delegates to the point and negates its answer so both directions agree: if the point
            // reports -1, below this range, this returns 1.
            return other == null
                ? 1
                : -other.CompareTo( this );
        }

        public override GetBytesResult GetSortKey( byte[] aby, int nOffset )
        {
            return m_data.GetSortKey( aby, nOffset );
        }

        public override GetBytesResult GetStartSortKey( byte[] aby, int nOffset )
        {
            // Uses the start point's own start key, so a range and its start point begin their
            // keys alike.
            return m_data.Start.GetStartSortKey( aby, nOffset );
        }

        public override string SaveToString()
        {
            // The data type, not the range, decides the saved string form.
            return DataType.SaveReferenceToString( this );
        }

        public override bool IsRange
        {
            get { return true; }
        }
        
        public override NumericReferencePoint StartPoint
        {
            get { return m_data.Start; }
        }

        public override NumericReferencePoint EndPoint
        {
            get { return m_data.End; }
        }

        public override void SplitRange( out DataTypeReference refStart, out DataTypeReference refEnd )
        {
            refStart = m_data.Start;
            refEnd = m_data.End;
        }

        public static bool operator ==( NumericReferenceRange left, NumericReferenceRange right )
        {
            return ObjectImpl.OperatorEquality( left, right );
        }

        public static bool operator !=( NumericReferenceRange left, NumericReferenceRange right )
        {
            return ObjectImpl.OperatorInequality( left, right );
        }

        public static bool operator <( NumericReferenceRange left, NumericReferenceRange right )
        {
            return ComparableImpl.OperatorLessThan( left, right );
        }

        public static bool operator >( NumericReferenceRange left, NumericReferenceRange right )
        {
            return ComparableImpl.OperatorGreaterThan( left, right );
        }

        public static bool operator <=( NumericReferenceRange left, NumericReferenceRange right )
        {
            return ComparableImpl.OperatorLessThanOrEqual( left, right );
        }

        public static bool operator >=( NumericReferenceRange left, NumericReferenceRange right )
        {
            return ComparableImpl.OperatorGreaterThanOrEqual( left, right );
        }

        /// <summary>
        /// A mutable struct in a non-readonly field, so TryInitialize updates this field in place
        /// rather than a copy.
        /// </summary>
        private DataTypeReferenceRangeData<NumericReferencePoint> m_data;
    }
    #endregion

    #region DataTypeRange
    /// <summary>
    /// Value type pairing a range's start and end; its default holds two null points until
    /// TryInitialize succeeds.
    /// </summary>
    internal struct DataTypeReferenceRangeData<TPoint> :
            IEquatable<DataTypeReferenceRangeData<TPoint>>,
            IComparable<DataTypeReferenceRangeData<TPoint>>
        where TPoint : DataTypeReference, IEquatable<TPoint>, IComparable<TPoint>, IStandardRangedReferencePointImpl<TPoint>
    {
        public DataTypeReferenceRangeData( SerializationInfo info, StreamingContext context )
        {
            // Reads the entries GetObjectData writes; each cast requires the stored value to be a
            // TPoint.
            m_refStart = (TPoint)info.GetValue( "start", typeof( TPoint ) );
            m_refEnd = (TPoint)info.GetValue( "end", typeof( TPoint ) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            if ( info == null )
                throw new ArgumentNullException( "info" );
            // Only info is checked; null points are written as they are.
            info.AddValue( "start", m_refStart );
            info.AddValue( "end", m_refEnd );
        }

        public bool TryInitialize( ThrowOnError throws, TPoint refStart, TPoint refEnd )
        {
            if ( refStart == null )
            {
                if ( throws == ThrowOnError.Yes )
                    throw new ArgumentNullException( "refStart" );
                return false;
            }
            if ( refEnd == null )
            {
                if ( throws == ThrowOnError.Yes )
                    throw new ArgumentNullException( "refEnd" );
                return false;
            }
            
            // The start is tested against the end with ComparePastEndTo, and only a positive
            // result rejects; zero or below passes.
            if ( refStart.ComparePastEndTo( refEnd ) > 0 )
            {
                if ( throws == ThrowOnError.Yes )
                    throw new ArgumentOutOfRangeException( "refEnd", Messages.ReferenceRangeOutOfOrder );
                return false;
            }

            // Points are stored only after all three checks pass, so a failed call changes
            // nothing.
            m_refStart = refStart;
            m_refEnd = refEnd;

            return true;
        }

        public TPoint Start { get { return m_refStart; } }
        public TPoint End { get { return m_refEnd; } }

        public override bool Equals( object obj )
        {
            return obj is DataTypeReferenceRangeData<TPoint> && Equals( (DataTypeReferenceRangeData<TPoint>)obj );
        }

        public bool Equals( DataTypeReferenceRangeData<TPoint> other )
        {
            // Calls Equals on the stored start point, so both points must be set before comparing.
            return m_refStart.Equals( other.m_refStart ) && m_refEnd.Equals( other.m_refEnd );
        }

        public static bool operator ==( DataTypeReferenceRangeData<TPoint> rangeA, DataTypeReferenceRangeData<TPoint> rangeB )
        {
            return rangeA.Equals( rangeB );
        }

        public static bool operator !=( DataTypeReferenceRangeData<TPoint> rangeA, DataTypeReferenceRangeData<TPoint> rangeB )
        {
            return !rangeA.Equals( rangeB );
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes( m_refStart.GetHashCode(), m_refEnd.GetHashCode() );
        }

        public int CompareTo( DataTypeReferenceRangeData<TPoint> other )
        {
            // Ranges order by start, and only equal starts fall through to the end: 3 to 5 sorts
            // before 4 to 4, and 3 to 4 before 3 to 5.
            int nStartCompare = Start.CompareTo( other.Start );
            if ( 0 == nStartCompare )
            {
                nStartCompare = End.CompareTo( other.End );
            }
            return nStartCompare;
        }

        /// <summary>
        /// The range's sort key: the start point's key, a one byte, the end point's key, then a zero byte. A point's
        /// key is its core then a zero byte, so a range sorts just after its start point and before later points.
        /// </summary>
        public GetBytesResult GetSortKey( byte[] aby, int nOffset )
        {
            return GetBytesUtility.JoinBytes( aby, nOffset, null, DataTypeAlgorithms.OneByte, DataTypeAlgorithms.ZeroByte,
                m_refStart.GetSortKeyCore,
                m_refEnd.GetSortKeyCore );
        }

        /// <summary>
        /// The bit-level sort key: the start point's key, a one bit, then the end point's key.
        /// </summary>
        public WriteBitsResult GetSortKey( BitWriter writer, ref int nAvailableBits )
        {
            return WriteBitsUtility.JoinBits( writer, ref nAvailableBits, null, null, 0, 0, 1, 1,
                m_refStart.GetSortKeyCore,
                m_refEnd.GetSortKeyCore );
        }

        private TPoint m_refStart;
        private TPoint m_refEnd;
    } ;
    #endregion

    internal static class DataTypeAlgorithms
    {
        #region Sort Keys

        /// <summary>
        /// Shared one-byte arrays used in range sort keys; readonly stops reassignment but not
        /// writes to the element, and a write would alter every key built afterwards.
        /// </summary>
        internal static readonly byte[] ZeroByte = new byte[] { 0 };
        internal static readonly byte[] OneByte = new byte[] { 1 };

        #endregion

        #region Rendering

        /// <summary>
        /// True only for exactly one of the four style bits: None and combinations such as Long |
        /// Short give false. Every alias equals one of the four, so aliases pass.
        /// </summary>
        public static bool IsValidRenderStyle( this DataTypeRenderStyle style )
        {
            switch ( style )
            {
                case DataTypeRenderStyle.Long:
                case DataTypeRenderStyle.Medium:
                case DataTypeRenderStyle.Short:
                case DataTypeRenderStyle.Display:
                    return true;

                default:
                    return false;
            }
        }
        #endregion

        #region Core Range Algorithms

        /// <summary>
        /// Compares two closed ranges. Two nulls are equal and a null side is below the other.
        /// Disjoint ranges return only a sign; overlapping ones pass start against start, left
        /// start against right end, left end against right start, and end against end. Example:
        /// left 3 to 6 and right 5 to 9 overlap, giving signs negative, negative, positive,
        /// negative.
        /// </summary>
        public static RangeCompare ReferenceCompareToRange<TReferenceType>(
            IStandardRangedReferenceDefinition<TReferenceType> refLeft,
            IStandardRangedReferenceDefinition<TReferenceType> refRight )
            where TReferenceType : DataTypeReference, IComparable<TReferenceType>
        {
            if ( refLeft == null || refRight == null )
            {
                if ( refLeft == refRight )
                {
                    return new RangeCompare( 0 );
                }

                // null is less than anything
                if ( refRight == null )
                {
                    return new RangeCompare( 1 );
                }
				
                return new RangeCompare( -1 );
            }
			
            // Closed ranges still overlap when the left start equals the right end, so only a
            // strictly greater start returns early.
            int nUpperCompare = refLeft.StartPoint.CompareTo( refRight.EndPoint );
            if ( nUpperCompare > 0 )
            {
                // start of left is above the end of the right, so left is completely above right
                return new RangeCompare( 1 );
            }
			
            int nLowerCompare = refLeft.EndPoint.CompareTo( refRight.StartPoint );
            if ( nLowerCompare < 0 )
            {
                // end of left is below the start of the right, so left is completely below right
                return new RangeCompare( -1 );
            }
			
            int nLowerEndpointCompare = refLeft.StartPoint.CompareTo( refRight.StartPoint );
            int nUpperEndpointCompare = refLeft.EndPoint.CompareTo( refRight.EndPoint );
            return new RangeCompare(
                nLowerEndpointCompare,
                nUpperCompare,
                nLowerCompare,
                nUpperEndpointCompare );
        }

        //
        // Ranges are considered overlapping based on past end comparisons!
        //

        public static RangeCompare HierarchyReferenceCompareToRange<TReferenceType>(
            IStandardRangedReferenceDefinition<TReferenceType> refLeft,
            IStandardRangedReferenceDefinition<TReferenceType> refRight )
            where TReferenceType : DataTypeReference, IComparable<TReferenceType>
        {
            // Same null handling and result shape as ReferenceCompareToRange; the disjointness
            // tests and the end-to-end comparison use past-end comparisons instead of CompareTo.
            if ( refLeft == null || refRight == null )
            {
                if ( refLeft == refRight )
                {
                    return new RangeCompare( 0 );
                }

                // null is less than anything
                if ( refRight == null )
                {
                    return new RangeCompare( 1 );
                }

                return new RangeCompare( -1 );
            }
            
            TReferenceType lhsStartPoint = refLeft.StartPoint;
            TReferenceType lhsEndPoint = refLeft.EndPoint;
            TReferenceType rhsStartPoint = refRight.StartPoint;
            TReferenceType rhsEndPoint = refRight.EndPoint;

            // Negated so that a positive result means the left start lies beyond the right range,
            // matching the sign of the early return.
            int nPastUpperCompare = -rhsEndPoint.ComparePastEndTo( lhsStartPoint );
            if ( nPastUpperCompare > 0 )
            {
                // start of left is above the end of the right, so left is completely above right
                return new RangeCompare( 1 );
            }
			
            // A negative result means the left range ends before the right one starts.
            int nPastLowerCompare = lhsEndPoint.ComparePastEndTo( rhsStartPoint );
            if ( nPastLowerCompare < 0 )
            {
                // end of left is below the start of the right, so left is completely below right
                return new RangeCompare( -1 );
            }
            
            int nUpperCompare;
            // Positive values already returned, so this branch runs only at zero, which becomes 1;
            // otherwise an exact CompareTo of left start and right end gives 0, anything else -1.
            if ( nPastUpperCompare >= 0 )
            {
                nUpperCompare = 1;
            }
            else if ( lhsStartPoint.CompareTo( rhsEndPoint ) == 0 )
            {
                nUpperCompare = 0;
            }
            else
            {
                nUpperCompare = -1;
            }

            int nLowerCompare;
            // Negative values already returned, so this branch runs only at zero, which becomes
            // -1; otherwise an exact CompareTo of left end and right start gives 0, anything else
            // 1.
            if ( nPastLowerCompare <= 0 )
            {
                nLowerCompare = -1;
            }
            else if ( lhsEndPoint.CompareTo( rhsStartPoint ) == 0 )
            {
                nLowerCompare = 0;
            }
            else
            {
                nLowerCompare = 1;
            }

            int nLowerEndpointCompare = lhsStartPoint.CompareTo( rhsStartPoint );
            // Starts use CompareTo as in ReferenceCompareToRange, but the ends use
            // ComparePastEndToPastEnd.
            int nUpperEndpointCompare = lhsEndPoint.ComparePastEndToPastEnd( rhsEndPoint );
            return new RangeCompare( nLowerEndpointCompare, nUpperCompare, nLowerCompare,
                                    nUpperEndpointCompare );
        }

        #endregion
        #region IO Algorithms
        /// <summary>
        /// Null and unparsable input give null, and a boxed int comes back as is. Other values go
        /// through ToString and an invariant parse with NumberStyles.None, which accepts digits
        /// only: "42" gives 42 and a boxed long 5 gives 5, but "-1", " 7", "1,000" and anything
        /// past int.MaxValue give null, though a boxed int -1 returns -1.
        /// </summary>
        public static int? ObjectToInteger( this object objValue )
        {
            if ( objValue == null ) return null;
            if ( objValue is int ) return (int)objValue;

            int nValue;
            if ( !int.TryParse( objValue.ToString(), NumberStyles.None,
                               CultureInfo.InvariantCulture, out nValue ) )
                return null;

            return nValue;
        }
        #endregion
    }
}
