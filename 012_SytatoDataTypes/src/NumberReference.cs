using System;
using System.Linq;
using System.Runtime.Serialization;

using Sytato.Utility;

namespace Sytato.DataTypes
{
	#region NumberReference
	/// <summary>
	/// This class represents a reference to a possibly variable length reference of decimal format.
	/// </summary>
	[Serializable]
	public abstract class NumberReference : DataTypeReference, IEquatable<NumberReference>, IComparable<NumberReference>, IComparable<NumberReferencePoint>, IComparable<NumberReferenceRange>, IStandardRangedReferenceDefinition<NumberReferencePoint>
	{
		#region construction
		/// <summary>
		/// Initializes the instance.  Default constructor.
		/// </summary>
		protected NumberReference()
		{
		}
		/// <summary>
		/// Initializes the instance by deserializing from a serialization.
		/// </summary>
		/// <param name="info">the serialization object.</param>
		/// <param name="context">the context of the reader.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		protected NumberReference(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the data type.
		/// </summary>
		public abstract new NumberDataType DataType
		{
			get;
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected sealed override DataType DataTypeCore
		{
			get
			{
				return DataType;
			}
		}

		/// <summary>
		/// Gets the start of this reference.
		/// </summary>
		public abstract NumberReferencePoint StartPoint
		{
			get;
		}
		/// <summary>
		/// Gets the end of this reference.
		/// </summary>
		public abstract NumberReferencePoint EndPoint
		{
			get;
		}
		#endregion

		#region methods
		#region abstract
		/// <summary>
		/// Tests to see if this number reference is equal to another.
		/// </summary>
		/// <param name="other">the other reference to consider.</param>
		/// <returns>true if they are equal, false otherwise.</returns>
		public abstract bool Equals(NumberReference other);

		/// <summary>
		/// Compares this reference to a point.
		/// </summary>
		/// <param name="other">the point to compare to.</param>
		/// <returns>the result of the comparison.</returns>
		public abstract int CompareTo(NumberReferencePoint other);

		/// <summary>
		/// Compares this reference to a range.
		/// </summary>
		/// <param name="other">the range to compare to.</param>
		/// <returns>the result of the comparison.</returns>
		public abstract int CompareTo(NumberReferenceRange other);
		#endregion

		#region inherited
		#region overridden
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override bool Equals(DataTypeReference other)
		{
			return Equals(other as NumberReference);
		}
		/// <summary>
		/// Standard object equality method.
		/// </summary>
		/// <param name="obj">the object to compare to.</param>
		/// <returns>true if they are the same, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as NumberReference);
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int CompareTo(DataTypeReference other)
		{
			// remarks - comparison/sorting/positioning of references requires disambiguation of points and ranges,
			// and as such will not be here.
			return (CompareTo(DataType.CastReference(other, "other")));
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int CompareTo(object obj)
		{
			return ComparableImpl.CompareToObject(this, obj);
		}
		#endregion

		#region IComparable<DataTypeReference> Members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public int CompareTo(NumberReference other)
		{
			if (other == null)
			{
				// nulls sort to the front.
				return 1;
			}
			// IsRange decides the cast. Points report false and ranges true, so each goes to the
			// matching typed overload.
			if (!other.IsRange)
			{
				return CompareTo((NumberReferencePoint)other);
			}
			return CompareTo((NumberReferenceRange)other);
		}
		#endregion

		#region disambiguation related methods
		/// <summary>
		/// Sealed - use <see cref="CompareToRange(NumberReference)">the high performance typed version</see>.
		/// </summary>
		public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			// A reference of another data type fails in CastReference, and "other" is the argument
			// name it reports.
			return CompareToRange(DataType.CastReference(other, "other"));
		}
		/// <summary>
		/// Performs a compare to against the other argument.
		/// </summary>
		/// <param name="other">the number reference to compare to.</param>
		/// <returns>the results of the comparison, with relationship and indication of intersection of ranges.</returns>
		/// <remarks>This method is provided for performance reasons over the generic <see cref="CompareTo(DataTypeReference)">other</see> version.</remarks>
		public RangeCompare CompareToRange(NumberReference other)
		{
			return DataTypeAlgorithms.ReferenceCompareToRange(this, other);
		}

		/// <summary>
		/// Sealed - use <see cref="Intersects(NumberReference)">the high performance typed version</see>.
		/// </summary>
		public sealed override bool Intersects(DataTypeReference other)
		{
			return Intersects(DataType.CastReference(other, "other"));
		}
		/// <summary>
		/// Compares if this reference intersects the other reference, where a null reference
		/// is understood to intersect only another null reference.
		/// </summary>
		/// <param name="other">The other reference to consider.</param>
		/// <returns>true if they intersect, false if they do not.</returns>
		/// <remarks>This method is provided for performance reasons over the generic <see cref="Intersects(DataTypeReference)">other</see> version.</remarks>
		public bool Intersects(NumberReference other)
		{
			// Intersection is read from the full range comparison, so it follows the same rules as
			// CompareToRange.
			return CompareToRange(other).Intersects;
		}
		#endregion
		#endregion

		#region ==
		/// <summary>
		/// Defines equality with == for NumberReference.
		/// </summary>
		/// <param name="left">the left argument.</param>
		/// <param name="right">the right argument.</param>
		/// <returns>true if they are equal, false otherwise.</returns>
		public static bool operator ==(NumberReference left, NumberReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}
		#endregion

		#region !=
		/// <summary>
		/// Defines inequality with != for NumberReference.
		/// </summary>
		/// <param name="left">the left argument.</param>
		/// <param name="right">the right argument.</param>
		/// <returns>true if they are not equal, false otherwise.</returns>
		public static bool operator !=(NumberReference left, NumberReference right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
		#endregion

		#region <
		/// <summary>
		/// Defines less than with &lt; for NumberReference.
		/// </summary>
		/// <param name="left">the left argument.</param>
		/// <param name="right">the right argument.</param>
		/// <returns>true if the left argument is less than the right.</returns>
		public static bool operator <(NumberReference left, NumberReference right)
		{
			return ComparableImpl.OperatorLessThan(left, right);
		}
		#endregion

		#region >
		/// <summary>
		/// Defines greater than with &gt; for NumberReference.
		/// </summary>
		/// <param name="left">the left argument.</param>
		/// <param name="right">the right argument.</param>
		/// <returns>true if the left argument is greater than the right.</returns>
		public static bool operator >(NumberReference left, NumberReference right)
		{
			return ComparableImpl.OperatorGreaterThan(left, right);
		}
		#endregion

		#region <=
		/// <summary>
		/// Defines less than with &lt;= for NumberReference.
		/// </summary>
		/// <param name="left">the left argument.</param>
		/// <param name="right">the right argument.</param>
		/// <returns>true if the left argument is less than or equal to the right.</returns>
		public static bool operator <=(NumberReference left, NumberReference right)
		{
			return ComparableImpl.OperatorLessThanOrEqual(left, right);
		}
		#endregion

		#region >=
		/// <summary>
		/// Defines greater than or equal to with &gt;= for NumberReference.
		/// </summary>
		/// <param name="left">the left argument.</param>
		/// <param name="right">the right argument.</param>
		/// <returns>true if the left argument is greater than or equal to the right.</returns>
		public static bool operator >=(NumberReference left, NumberReference right)
		{
			return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
		}
		#endregion

		#region provided methods
		/// <summary>
		/// Compares this reference to an other where the comparison is done from a projection of this point past the end of
		/// the reference onto the other.  For example, NumberReference is infinitly precise, so the projection is a vanishing point,
		/// and the past end is equal to the last reference.
		/// </summary>
		/// <param name="other">the other reference</param>
		/// <returns>the applicable result</returns>
		public int ComparePastEndTo(NumberReference other)
		{
			// null sorts to the front.
			if (other == null)
				return 1;
			// This compares the past-end key of this reference against the start key of other. A
			// point at 3 against a point at 3 gives 1, since the past-end key sits one step above
			// the value.
			return ArrayUtility.Compare(GetPastEndSortKey(), other.GetSortKey());
		}

		/// <summary>
		/// Compares this reference to an other where the comparison is done from a projection of this point past the end of
		/// the reference onto the other.  For example, NumberReferencePoint is infinitly precise, so the projection is a vanishing point,
		/// and the past end is equal to the last reference.
		/// </summary>
		/// <param name="other">the other reference</param>
		/// <returns>the applicable result</returns>
		/// <exception cref="InvalidDataTypeException">If other is not the required type.</exception>
		public override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(DataType.CastReference(other, "other"));
		}

		/// <summary>
		/// Compares this reference to an other where the comparison is done from the past end of of
		/// the reference onto the other's past end.  For example, NumberReferencePoint is infinitly precise, so the past end
		/// is equal to the last reference.
		/// </summary>
		/// <param name="other">the other reference</param>
		/// <returns>the applicable result</returns>
		public int ComparePastEndToPastEnd(NumberReference other)
		{
			// null sorts to the front.
			if (other == null)
			{
				return 1;
			}
			// Both sides use past-end keys, so a range 1 to 3 and a point 3 compare equal here:
			// each ends just above 3.
			return ArrayUtility.Compare(GetPastEndSortKey(), other.GetPastEndSortKey());
		}

		/// <summary>
		/// Compares this reference to an other where the comparison is done from the past end of the
		/// reference onto the other's past end.  For example, NumberReferencePoint is infinitly precise, so the past end
		/// is equal to the last reference.
		/// </summary>
		/// <param name="other">the other reference</param>
		/// <returns>the applicable result</returns>
		/// <exception cref="InvalidDataTypeException">If other is not the required type.</exception>
		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public abstract override int GetHashCode();
		#endregion
		#endregion
	}
	#endregion

	/// <summary>
	/// This class represents an atomic number reference.
	/// </summary>
	/// <remarks>
	/// This class is being made immutable for performance reasons.
	/// </remarks>
	[Serializable]
	public sealed class NumberReferencePoint : NumberReference, IEquatable<NumberReferencePoint>, IStandardRangedReferencePointImpl<NumberReferencePoint>
	{
		readonly double m_fData;
		readonly NumberDataType m_dt;

		#region Construction
		internal NumberReferencePoint(NumberDataType dt, double fData)
		{
			m_dt = dt;
			m_fData = fData;
		}

		/// <summary>
		/// Deserializes the instance.
		/// </summary>
		/// <param name="info">the serialization information.</param>
		/// <param name="context">the context of the serialization.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		NumberReferencePoint(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The data type is found again by name in DataTypeManager.Instance. The name must be
			// registered there and belong to a NumberDataType; otherwise the "as" cast gives null
			// and Verify rejects it.
			m_dt = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as NumberDataType;
			Verify.IsNotNull(m_dt);

			m_fData = info.GetDouble("value");
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the value of this point.
		/// </summary>
		public double Value
		{
			get
			{
				return m_fData;
			}
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override NumberDataType DataType
		{
			get
			{
				return m_dt;
			}
		}

		/// <summary>
		/// Gets the start point in this reference.  For NumberReferencePoint,
		/// this is the same object.
		/// </summary>
		public override NumberReferencePoint StartPoint
		{
			get
			{
				return this;
			}
		}
		/// <summary>
		/// Gets the end point in this reference.  For NumberReferencePoint,
		/// this is the same object.
		/// </summary>
		public override NumberReferencePoint EndPoint
		{
			get
			{
				return this;
			}
		}
		#endregion

		#region method
		#region inherited
		#region IEquatable<NumberReference> Members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override bool Equals(NumberReference other)
		{
			return Equals(other as NumberReferencePoint);
		}
		#endregion

		#region IEquatable<NumberReferencePoint> Members
		/// <summary>
		/// Tests to see if this number reference is the same object as another.
		/// </summary>
		/// <param name="other">the other object to consider.</param>
		/// <returns>true if they are the same object.</returns>
		public bool Equals(NumberReferencePoint other)
		{
			// is other null.  If they're not the same data type, they're not the same reference.
			if (other == null || this.DataType != other.DataType)
			{
				return false;
			}
			// note - these comparisons are not truly extensional, nor should they be.
			return m_fData == other.m_fData;
		}
		#endregion
		#region overridden

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int CompareTo(NumberReferencePoint other)
		{
			// a null reference will sort first.
			if (other == null)
			{
				return 1;
			}
			// Double.CompareTo treats 0.0 and -0.0 as equal, which matches the single sign class
			// both get in GetSortKeyWithBias.
			return m_fData.CompareTo(other.m_fData);
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int CompareTo(NumberReferenceRange other)
		{
			// a null reference will sort first.
			if (other == null)
			{
				return 1;
			}
			// A point is placed by the range's start point. Point 3 against range 2 to 5 gives 1.
			// Point 2 against it gives -1, because a tie puts the point first.
			int nResult = CompareTo(other.StartPoint);
			if (nResult == 0)
			{
				// At this point, we know the start point matches the other's start point,
				// so we have to sort the ranges to the end.
				nResult = -1;
			}
			return nResult;
		}

		#region object

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int GetHashCode()
		{
			return m_fData.GetHashCode();
		}

		#endregion
		#region IComparableReference
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override GetBytesResult GetSortKey(Byte[] aby, int nOffset)
		{
			// The key is GetSortKeyWithBias with no bias plus DataTypeAlgorithms.ZeroByte.
			// GetPastEndSortKey uses the same bias method without that extra byte.
			return
				aby.JoinBytes
				(
					nOffset,
					null,
					null,
					DataTypeAlgorithms.ZeroByte,
					new GetBytesHandler[] { GetSortKeyCore }
				);
		}

		GetBytesResult GetSortKeyCore(Byte[] abyDestination, int nOffset)
		{
			return GetSortKeyWithBias(abyDestination, nOffset, 0);
		}
		GetBytesResult IStandardRangedReferencePointImpl<NumberReferencePoint>.GetSortKeyCore(Byte[] abyDestination, int nOffset)
		{
			return GetSortKeyCore(abyDestination, nOffset);
		}
		WriteBitsResult IStandardRangedReferencePointImpl<NumberReferencePoint>.GetSortKeyCore(BitWriter writer, ref int nAvailableBits)
		{
			// Only the byte form of the sort key exists for this type; the bit-writer form always
			// throws.
			throw new NotSupportedException();
		}
		#endregion
		#endregion
		#endregion

		#region inherited
		#region IDataTypeReference
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override String SaveToString()
		{
			return DataType.SaveReferenceToString(this);
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override GetBytesResult SaveToBytes(Byte[] aby, int nOffset)
		{
			// This is the layout NumberDataType.LoadReferenceFromBytes reads back: tag 0, then the
			// 8 bytes of BitConverter.GetBytes, 9 bytes in all. Both write and read follow the
			// machine's byte order.
			return
				aby.JoinBytes
				(
					nOffset,
					DataTypeAlgorithms.ZeroByte,
					null,
					null,
					new GetBytesHandler[]
					{
						(a, n) => BitConverter.GetBytes(m_fData).CopyBytes(a, n)
					}
				);
		}
		#endregion
		#region ISplittableReference
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override bool IsRange
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		/// <remarks>For NumberReference, it is the same point object.</remarks>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// A point splits into itself on both sides.
			refStart = refEnd = this;
		}
		#endregion
		#region IStandardReferenceDefinition
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override GetBytesResult GetStartSortKey(Byte[] aby, int nOffset)
		{
			return GetSortKey(aby, nOffset);
		}
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override GetBytesResult GetPastEndSortKey(Byte[] aby, int nOffset)
		{
			// Bias +1 gives the key of the next representable double above this one, so the past
			// end sorts just after the point's own key.
			return GetSortKeyWithBias(aby, nOffset, +1);
		}
		#endregion
		#region ISerializable Members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			// Only the data type name and the value are stored, and the deserializing constructor
			// looks the type up again by this name.
			info.AddValue("dt", m_dt.Name);
			info.AddValue("value", m_fData);
		}
		#endregion
		#endregion

		#region implementation
		GetBytesResult GetSortKeyWithBias(Byte[] abyTarget, int nTargetOffset, int nBias)
		{
			// The sort key is a sign-class byte followed by a fixed-length unsigned number built
			// from the raw IEEE 754 bits, so that byte order of keys follows numeric order. Class
			// 1 holds negatives, class 2 both zeros and class 3 positives.
			long nIntForm = BitConverter.DoubleToInt64Bits(m_fData);
			byte nSign;
			ulong nUnsignedData = 0;
			// "Positive zero and negative zero map to the same lexicographic class."
			// In practice, the difference in sign is immaterial to a programmer, so we collapse them into the same
			// equivalence class.
			if ((nIntForm == long.MinValue) || (nIntForm == 0))
			{
				// Bit patterns 0 and long.MinValue are +0.0 and -0.0. Both get class 2 and
				// magnitude 0, so their keys are identical.
				nSign = 2;
			}
			else if (nIntForm < 0)
			{
				// For negatives, long.MinValue minus the bits wraps to 2^64 minus the magnitude
				// bits, which reverses their order. -2.0 (magnitude 0x4000000000000000) maps to
				// 0xC000000000000000 and -1.0 (0x3FF0000000000000) maps to 0xC010000000000000, so
				// -2.0 sorts first.
				nUnsignedData = unchecked((ulong)(long.MinValue - nIntForm));

				// lower doubles sort to the front.
				nSign = 1;
			}
			else
			{
				// Positive bit patterns already rise with the value: 1.0 is 0x3FF0000000000000 and
				// 2.0 is 0x4000000000000000.
				nUnsignedData = unchecked((ulong)nIntForm);
				// upper doubles sort to the end.
				nSign = 3;
			}
			// The bias moves the key by one unit in the last place. For 1.0 the bits become
			// 0x3FF0000000000001, the next double above 1.0. For -1.0 the value 0xC010000000000001
			// stands for magnitude 0x3FEFFFFFFFFFFFFF, the next double toward zero, which is also
			// the next one above. Zero with the bias gets class 2 and magnitude 1, still below
			// every positive key in class 3.
			nUnsignedData += unchecked((ulong)nBias);
			return
				abyTarget.JoinBytes
				(
					nTargetOffset,
					new byte[] { nSign },
					null,
					null,
					new GetBytesHandler[]
					{
						(a, n) => SortKeyUtility.GetFixedLengthSortKeyForInteger(nUnsignedData, a, n)
					}
				);
		}
		#endregion
		#endregion
	}

	#region NumberReferenceRange class
	/// <summary>
	/// This class represents a number reference range.
	/// </summary>
	[Serializable]
	public sealed class NumberReferenceRange : NumberReference, IEquatable<NumberReferenceRange>
	{
		DataTypeReferenceRangeData<NumberReferencePoint> m_data;

		#region IEquatable<NumberReferenceRange> Members

		/// <summary>
		/// Tests to see if this number reference range is equal to another.
		/// </summary>
		/// <param name="other">the other object to consider.</param>
		/// <returns>true if they are the same object.</returns>
		public bool Equals(NumberReferenceRange other)
		{
			// is other null.  If they're not the same data type, they're not the same reference.
			if (other == null || this.DataType != other.DataType)
			{
				return false;
			}
			return m_data.Equals(other.m_data);
		}

		#endregion

		#region inherited members
		/// <summary>
		/// Gets the data.
		/// </summary>
		public override NumberDataType DataType
		{
			get
			{
				return m_data.Start.DataType;
			}
		}

		/// <summary>
		/// Gets the start point in this reference.
		/// </summary>
		public override NumberReferencePoint StartPoint
		{
			get
			{
				return m_data.Start;
			}
		}
		/// <summary>
		/// Gets the end point in this reference.
		/// </summary>
		public override NumberReferencePoint EndPoint
		{
			get
			{
				return m_data.End;
			}
		}
		#region IEquatable<NumberReference> Members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override bool Equals(NumberReference other)
		{
			return Equals(other as NumberReferenceRange);
		}
		#endregion
		#region IComparable<NumberReference> Members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int CompareTo(NumberReferencePoint other)
		{
			// a null reference will sort first.
			if (other != null)
			{
				// we're not the same type, so we have to keep the same type of object
				// as primary in the search, and negate the return value.
				return -other.CompareTo(this);
			}
			return 1;
		}
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int CompareTo(NumberReferenceRange other)
		{
			if (other != null)
			{
				return m_data.CompareTo(other.m_data);
			}
			// null references always sort first.
			return 1;
		}
		#endregion

		#region object
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int GetHashCode()
		{
			return m_data.GetHashCode();
		}
		#endregion

		#region IComparableReference members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override GetBytesResult GetSortKey(Byte[] aby, int nOffset)
		{
			return m_data.GetSortKey(aby, nOffset);
		}
		#endregion

		#region IDataTypeReference members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override String SaveToString()
		{
			return DataType.SaveReferenceToString(this);
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override GetBytesResult SaveToBytes(Byte[] aby, int nOffset)
		{
			// Tag 1 is followed by start and end as 8-byte doubles, 17 bytes in all, which is the
			// layout NumberDataType.LoadReferenceFromBytes expects.
			return
				aby.JoinBytes
				(
					nOffset,
					DataTypeAlgorithms.OneByte,
					null,
					null,
					new GetBytesHandler[]
					{
						GetBytesUtility.CreateHandler(BitConverter.GetBytes(m_data.Start.Value)),
						GetBytesUtility.CreateHandler(BitConverter.GetBytes(m_data.End.Value))
					}
				);
		}
		#endregion

		#region ISplittableReference members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override bool IsRange
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// Unlike a point, a range splits into two distinct points.
			refStart = StartPoint;
			refEnd = EndPoint;
		}
		#endregion

		#region IStandardReferenceDefinition members
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override GetBytesResult GetStartSortKey(Byte[] aby, int nOffset)
		{
			// A range spans from its start point's key up to its end point's past-end key. For 1
			// to 3 that runs from the key of 1 to just above the key of 3.
			return m_data.Start.GetStartSortKey(aby, nOffset);
		}
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override GetBytesResult GetPastEndSortKey(Byte[] aby, int nOffset)
		{
			return m_data.End.GetPastEndSortKey(aby, nOffset);
		}
		#endregion
		#endregion

		#region ISerializable Members

		/// <summary>
		/// This member supports the Base class infrastructure.
		/// </summary>
		/// <param name="info">the object that stores the serialization info.</param>
		/// <param name="context">the context of the serialization.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Serialization is handed entirely to the range data, which the deserializing
			// constructor reads back.
			m_data.GetObjectData(info, context);
		}
		#endregion

		/// <summary>
		/// CreateReferenceRangeCore hands a new range out only after this returns true.
		/// </summary>
		internal bool TryInitialize(ThrowOnError throws, NumberReferencePoint refStart, NumberReferencePoint refEnd)
        {
			return m_data.TryInitialize(throws, refStart, refEnd);
		}
		#region construction
		internal NumberReferenceRange()
		{
			m_data = default(DataTypeReferenceRangeData<NumberReferencePoint>);
		}

		/// <summary>
		/// Deserializes the instance.
		/// </summary>
		/// <param name="info">the serialization information.</param>
		/// <param name="context">the context of the serialization.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		NumberReferenceRange(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			m_data = new DataTypeReferenceRangeData<NumberReferencePoint>(info, context);
		}
		#endregion
	}
	#endregion
}
