/*
 * Represents a single integer position within one numeric data type, as the point form of
 * NumericReference. Equality, ordering and hashing use the integer value, but only between points
 * whose DataType is the same instance, and ordering across data types throws. Sort keys and the
 * string form are delegated to the data type and shared utilities, serialization saves the data
 * type name and value, and PastEnd supplies the next integer for the past-end comparisons defined
 * in NumericReference.
 */
using System;
using System.Text;
using Sytato.Utility;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Sytato.DataTypes
{
	[Serializable]
	public sealed class NumericReferencePoint : NumericReference, IEquatable<NumericReferencePoint>,
		IStandardRangedReferencePointImpl<NumericReferencePoint>
	{
		public int Value
		{
			get { return m_nValue; }
		} // Value

		public override NumericDataTypeBase DataType
		{
			get { return m_dt; }
		} // DataType

		public bool Equals( NumericReferencePoint other )
		{
			// Points from different data type instances are never equal, even when their values
			// match.
			if ( other == null || !ReferenceEquals( DataType, other.DataType ) )
				return false;
			return m_nValue == other.m_nValue;
		} // Equals( NumericReferencePoint other )

		/// <summary>
		/// Each Equals overload casts with 'as', so a null argument or a range reaches the typed
		/// Equals as null and yields false.
		/// </summary>
		public override bool Equals( NumericReference other )
		{
			return Equals( other as NumericReferencePoint );
		} // Equals( other )

		public override bool Equals( DataTypeReference other )
		{
			return Equals( other as NumericReferencePoint );
		} // Equals( other )

		public override bool Equals( object obj )
		{
			return Equals( obj as NumericReferencePoint );
		} // Equals( obj )

		public override int GetHashCode( )
		{
			// The value alone serves as the hash, since equal points always share both data type
			// and value.
			return m_nValue;
		} // GetHashCode()

		public override int CompareTo( NumericReferencePoint other )
		{
			if ( other == null )
				return 1;
			// Points of different data type instances cannot be ordered, so this throws
			// WrongDataTypeException instead of returning a result.
			if ( !ReferenceEquals( DataType, other.DataType ) )
				throw new WrongDataTypeException( null, "other" );
			return m_nValue - other.m_nValue;
		} // CompareTo(other)

		public override int CompareTo( NumericReferenceRange other )
		{
			if ( other == null )
				return 1;

			// A point sorts by the range's start point, and before a range starting at the same
			// value: point 5 against a range from 5 gets 0 and returns -1, while against a range
			// from 3 it returns a positive result.
			int cStart = CompareTo( other.StartPoint );
			return cStart == 0 ? -1 : cStart;
		} // CompareTo(other)

		public override GetBytesResult GetSortKey( byte[] aby, int nOffset )
		{
			// The key is built by GetBytesUtility.JoinBytes from DataTypeAlgorithms.ZeroByte and
			// the integer key that GetSortKeyCore writes.
			return GetBytesUtility.JoinBytes(
				aby, nOffset, null, null,
				 DataTypeAlgorithms.ZeroByte,
				 GetSortKeyCore );
		} // GetSortKey( aby, nOffset )

		GetBytesResult GetSortKeyCore( byte[] abyDestination, int nOffset )
		{
			return SortKeyUtility.GetSortKeyForInteger( m_nValue, abyDestination, nOffset );
		} // GetSortKeyCore( abyDestination, nOffset )

		GetBytesResult IStandardRangedReferencePointImpl<NumericReferencePoint>.GetSortKeyCore( byte[] abyDestination, int nOffset )
		{
			return GetSortKeyCore( abyDestination, nOffset );
		}

		/// <summary>
		/// Only the byte-array form of the sort key is supported; the bit-writer form throws
		/// NotSupportedException.
		/// </summary>
		WriteBitsResult IStandardRangedReferencePointImpl<NumericReferencePoint>.GetSortKeyCore( BitWriter writer, ref int nAvailableBits )
		{
			throw new NotSupportedException( );
		}

		/// <summary>
		/// A point starts at itself, so its start key is its ordinary sort key.
		/// </summary>
		public override GetBytesResult GetStartSortKey( byte[] aby, int nOffset )
		{
			return GetSortKey( aby, nOffset );
		} // GetStartSortKey( aby, nOffset )

		public override string SaveToString( )
		{
			return DataType.SaveReferenceToString( this );
		} // SaveToString()

		public override bool IsRange { get { return false; } }

		public override NumericReferencePoint StartPoint { get { return this; } }

		public override NumericReferencePoint EndPoint { get { return this; } }

		/// <summary>
		/// A point splits into itself on both sides, matching StartPoint and EndPoint.
		/// </summary>
		public override void SplitRange( out DataTypeReference refStart, out DataTypeReference refEnd )
		{
			refStart = this;
			refEnd = this;
		} // SplitRange(out refStart, out refEnd)

		#region ISerializable Interface ( Implemenation )

		[SecurityPermission( SecurityAction.LinkDemand, SerializationFormatter = true )]
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			if ( info == null )
				throw new ArgumentNullException( "info" );
			base.GetObjectData( info, context );
			// The keys "dt" and "value" must match the ones the serialization constructor reads
			// back.
			info.AddValue( "dt", DataType.Name );
			info.AddValue( "value", m_nValue );
		} // GetObjectData( info, context )

		#endregion ISerializable Interface ( Implementation )

		#region Overloaded Operators

		public static bool operator ==( NumericReferencePoint left, NumericReferencePoint right )
		{
			return ObjectImpl.OperatorEquality( left, right );
		} // operator == (NumericReferencePoint, NumericReferencePoint)

		public static bool operator !=( NumericReferencePoint left, NumericReferencePoint right )
		{
			return ObjectImpl.OperatorInequality( left, right );
		} // operator != (NumericReferencePoint, NumericReferencePoint)

		public static bool operator <( NumericReferencePoint left, NumericReferencePoint right )
		{
			return ComparableImpl.OperatorLessThan( left, right );
		} // operator < (NumericReferencePoint, NumericReferencePoint)

		public static bool operator >( NumericReferencePoint left, NumericReferencePoint right )
		{
			return ComparableImpl.OperatorGreaterThan( left, right );
		} // operator > (NumericReferencePoint, NumericReferencePoint)

		public static bool operator <=( NumericReferencePoint left, NumericReferencePoint right )
		{
			return ComparableImpl.OperatorLessThanOrEqual( left, right );
		} // operator <= (NumericReferencePoint, NumericReferencePoint)

		public static bool operator >=( NumericReferencePoint left, NumericReferencePoint right )
		{
			return ComparableImpl.OperatorGreaterThanOrEqual( left, right );
		} // operator >= (NumericReferencePoint, NumericReferencePoint)

		#endregion Overloaded Operators

		internal NumericReferencePoint( NumericDataTypeBase dt, int nValue )
		{
			m_dt = dt;
			m_nValue = nValue;
		} // NumericReferencePoint( dt, nValue )

		[SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
		NumericReferencePoint( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			// Resolves the data type by its saved name through the singleton manager;
			// Verify.IsNotNull rejects a name whose data type is not a NumericDataType.
			m_dt = DataTypeManager.Instance.DataTypes[info.GetString( "dt" )] as NumericDataType;
			Verify.IsNotNull( m_dt );
			m_nValue = info.GetInt32( "value" );
		} // NumericReferencePoint( info, context )

		internal override NumericReferencePoint PastEnd
		{
			get
			{
				// The next integer up, so a point of 7 gives 8; NumericReference uses it for the
				// past-end comparisons and the past-end sort key. A new point is built on each
				// read.
				return new NumericReferencePoint( m_dt, m_nValue + 1 );
			}
		}

		readonly NumericDataTypeBase m_dt;
		readonly int m_nValue;
	} // class NumericReferencePoint
} // namespace Sytato.DataTypes
