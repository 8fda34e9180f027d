using System;
using Sytato.Utility;
using System.Runtime.Serialization;
using System.Security.Permissions;


namespace Sytato.DataTypes
{
	/// <summary>
	/// Base for numeric references, whether a single point or a range. Ordering and past-end
	/// comparisons here are expressed through StartPoint, EndPoint and PastEnd.
	/// </summary>
	[Serializable]
	public abstract class NumericReference : DataTypeReference, IEquatable<NumericReference>, IComparable<NumericReference>,
		IComparable<NumericReferencePoint>, IComparable<NumericReferenceRange>, IStandardRangedReferenceDefinition<NumericReferencePoint>
	{
		public abstract NumericDataTypeBase DataType { get; }

		public abstract bool Equals( NumericReference other );

		public abstract override bool Equals( object obj );

		public abstract override int GetHashCode( );

		public abstract NumericReferencePoint StartPoint { get; }

		public abstract NumericReferencePoint EndPoint { get; }

		/// <summary>
		/// Null sorts first: any reference compares greater than null. Dispatch follows IsRange, so
		/// a subclass reporting IsRange must be a NumericReferenceRange, or the cast throws
		/// InvalidCastException.
		/// </summary>
		public int CompareTo( NumericReference other )
		{
			if ( other == null )
				return 1;
			if ( other.IsRange )
				return CompareTo( (NumericReferenceRange)other );
			else
				return CompareTo( (NumericReferencePoint)other );
		} // CompareTo(other)

		/// <summary>
		/// The untyped overloads pass the argument through DataType.CastReference before the typed
		/// comparison.
		/// </summary>
		public sealed override int CompareTo( DataTypeReference other )
		{
			return ( CompareTo( DataType.CastReference( other, "other" ) ) );
		} // CompareTo(other)

		public sealed override int CompareTo( object obj )
		{
			return ComparableImpl.CompareToObject<DataTypeReference>( this, obj );
		} // CompareTo(obj)

		public abstract int CompareTo( NumericReferencePoint other );

		public abstract int CompareTo( NumericReferenceRange other );

		public override GetBytesResult SaveToBytes( byte[] aby, int nOffset )
		{
			return DataType.ReferenceToBytes( this, aby, nOffset );
		}

		/// <summary>
		/// Compares this range reference to another reference and indicates if the reference
		/// "intersects" with this range, that is to say, the references and this range have at least
		/// one point reference in common.
		/// </summary>
		/// <param name="other">The reference to compare this reference to.</param>
		/// <returns>A <see cref="RangeCompare"/> describing how <paramref name="other"/> relates to this reference's range.</returns>
		public sealed override RangeCompare CompareToRange( DataTypeReference other )
		{
			return CompareToRange( DataType.CastReference( other, "other" ) );
		} // CompareToRange(other)

		public sealed override bool Intersects( DataTypeReference other )
		{
			return Intersects( DataType.CastReference( other, "other" ) );
		}

		public bool Intersects( NumericReference other )
		{
			return CompareToRange( other ).Intersects;
		} // Intersects( NumericReference other )

		public RangeCompare CompareToRange( NumericReference other )
		{
			return DataTypeAlgorithms.ReferenceCompareToRange( this, other );
		} // CompareToRange( NumericReference other )

		/// <summary>
		/// PastEnd is the first point after this reference's end. For point 5 it is point 6, so
		/// comparing point 5 past-end to point 6 gives 0.
		/// </summary>
		public int ComparePastEndTo( NumericReference other )
		{
			return PastEnd.CompareTo( other );
		} // ComparePastEndTo( other )

		public sealed override int ComparePastEndTo( DataTypeReference other )
		{
			return ComparePastEndTo( DataType.CastReference( other, "other" ) );
		} // ComparePastEndTo( other )

		/// <summary>
		/// Compares the points just past each end. For a point, a null other makes this one compare
		/// greater.
		/// </summary>
		public int ComparePastEndToPastEnd( NumericReference other )
		{
			return PastEnd.CompareTo( other == null ? null : other.PastEnd );
		} // ComparePastEnd( other )

		public sealed override int ComparePastEndToPastEnd( DataTypeReference other )
		{
			return ComparePastEndToPastEnd( DataType.CastReference( other, "other" ) );
		} // ComparePastEndToPastEnd( other )

		/// <summary>
		/// The sort key of the point just past the end, not of the end itself.
		/// </summary>
		public sealed override GetBytesResult GetPastEndSortKey( byte[] aby, int nOffset )
		{
			return PastEnd.GetSortKey( aby, nOffset );
		}

#region ISerializable Interface ( Implemenation )

		/// <summary>
		/// This level adds no serialized fields; subclasses write their own.
		/// </summary>
		[SecurityPermission( SecurityAction.LinkDemand, SerializationFormatter = true )]
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
		} // GetObjectData( info, context )

#endregion ISerializable Interface ( Implementation )

		#region Overloaded Operators

		public static bool operator ==( NumericReference left, NumericReference right )
		{
			return ObjectImpl.OperatorEquality( left, right );
		} // operator == (NumericReference, NumericReference)

		public static bool operator !=( NumericReference left, NumericReference right )
		{
			return ObjectImpl.OperatorInequality( left, right );
		} // operator != (NumericReference, NumericReference)

		public static bool operator <( NumericReference left, NumericReference right )
		{
			return ComparableImpl.OperatorLessThan( left, right );
		} // operator < (NumericReference, NumericReference)

		public static bool operator >( NumericReference left, NumericReference right )
		{
			return ComparableImpl.OperatorGreaterThan( left, right );
		} // operator > (NumericReference, NumericReference)

		public static bool operator <=( NumericReference left, NumericReference right )
		{
			return ComparableImpl.OperatorLessThanOrEqual( left, right );
		} // operator <= (NumericReference, NumericReference)

		public static bool operator >=( NumericReference left, NumericReference right )
		{
			return ComparableImpl.OperatorGreaterThanOrEqual( left, right );
		} // operator >= (NumericReference, NumericReference)

		#endregion Overloaded Operators

		/// <summary>
		/// For subclasses; deserialization uses the other constructor.
		/// </summary>
		protected NumericReference( ) { }

		[SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
		protected NumericReference( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{ } // NumericReference( info, context )

		/// <summary>
		/// Sealed so that DataTypeCore and the typed DataType can't disagree.
		/// </summary>
		protected sealed override DataType DataTypeCore { get { return DataType; } }

		/// <summary>
		/// Subclasses build this fresh; a point returns its value plus one.
		/// </summary>
		internal abstract NumericReferencePoint PastEnd { get; }
	} // class NumericReference
} // namespace Sytato.DataTypes
