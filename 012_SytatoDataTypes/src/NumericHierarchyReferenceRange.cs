using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    /// <summary>
    /// A data type reference that describes a range of locations within a NumericHierarchyReference
    /// object.
    /// </summary>
    [Serializable]
    public class NumericHierarchyReferenceRange : NumericHierarchyReference, IEquatable<NumericHierarchyReferenceRange>
	{
		/// <summary>
		/// Gets the data type object this reference belongs to.
		/// </summary>
		public sealed override NumericHierarchyDataTypeBase DataType
		{
			get
			{
				// A range takes its data type from its start point, so the end points must be set
				// before this is read.
				return m_data.Start.DataType;
			}
		}

		#region IEquatable Members

		/// <summary>
		/// Determines whether the specified object's value is equal to the current instance's value.
		/// </summary>
		/// <param name="other">The object to compare with the current object instance.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public bool Equals(NumericHierarchyReferenceRange other)
		{
			if (other == null)
			{
				return false;
			}

			// Two ranges are equal when their m_data compares equal; the hash below comes from the
			// same data.
			return m_data.Equals(other.m_data);
		}

		/// <summary>
		/// Determines whether the specified object's value is equal to the current instance's value.
		/// </summary>
		/// <param name="other">The object to compare with the current object instance.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public sealed override bool Equals(NumericHierarchyReference other)
		{
			return this.Equals(other as NumericHierarchyReferenceRange);
		}

		/// <summary>
		/// Determines whether the specified object's value is equal to the current instance's value.
		/// </summary>
		/// <param name="other">The object to compare with the current object instance.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public sealed override bool Equals(DataTypeReference other)
		{
			return this.Equals(other as NumericHierarchyReferenceRange);
		}

		/// <summary>
		/// Determines whether the specified object's value is equal to the current instance's value.
		/// </summary>
		/// <param name="obj">The object to compare with the current object instance.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public sealed override bool Equals(object obj)
		{
			return this.Equals(obj as NumericHierarchyReferenceRange);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public sealed override int GetHashCode()
		{
			return m_data.GetHashCode();
		}
		
		#endregion IEquatable Members

		#region IComparable Members

		/// <summary>
		/// Compares this object to a DataTypeReferenceRange object.
		/// </summary>
		/// <param name="other">The DataTypeReferenceRange object to compare to this object.</param>
		/// <returns>Less than 0 if this object sorts before the other object, 
		/// 0 if this object has the same sort order as the other object, greater than 0 if this object 
		/// sorts after the other object, and greater than 0 if the other object is null.</returns>
		public sealed override int CompareTo(NumericHierarchyReferenceRange other)
		{
			if (other == null)
			{
				return 1;
			}

			// Range order is decided by DataTypeReferenceRangeData.
			return m_data.CompareTo(other.m_data);
		}

		/// <summary>
		/// Compares this object to a DataTypeReferencePoint object.
		/// </summary>
		/// <param name="other">The DataTypeReferencePoint object to compare to this object.</param>
		/// <returns>Less than 0 if this object sorts before the other object, 
		/// 0 if this object has the same sort order as the other object, greater than 0 if this object 
		/// sorts after the other object, and greater than 0 if the other object is null.</returns>
		public sealed override int CompareTo(NumericHierarchyReferencePoint other)
		{
			if (other == null)
			{
				return 1;
			}

			// Negating the point-to-range result keeps both directions consistent: a range
			// starting where a point sits compares greater than that point. Points of a different
			// data type throw there.
			return -other.CompareTo(this);
		}

		#endregion IComparable Members

		#region Sort Key Members

		/// <summary>
		/// Gets the sort key for the reference.
		/// </summary>
		/// <param name="aby">The destination of the sort key.</param>
		/// <param name="nOffset">The location to start at in the destination array.</param>
		/// <returns>The number of bytes written to the byte array in fulfillment of the request.</returns>
		public sealed override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// The range's sort key comes wholly from m_data.
			return m_data.GetSortKey(aby, nOffset);
		}

		#endregion Sort Key Members

		#region Start Sort Key Members

        /// <summary>
        /// Gets the start sort key for the reference.
        /// </summary>
        /// <param name="aby">The destination of the sort key.</param>
        /// <param name="nOffset">The location to start at in the destination array.</param>
        /// <returns>The number of bytes written to the byte array in fulfillment of the request.</returns>
        public sealed override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // The start key is the start point's key, so a range and a point at its start share a
            // start key even though CompareTo puts the point first.
            return m_data.Start.GetStartSortKey(aby, nOffset);
        }
		#endregion

		/// <summary>
		/// Serialize this reference into a string for later parsing
		/// for this data type.
		/// </summary>
		/// <returns>The string representation of this reference.</returns>
		public sealed override string SaveToString()
        {
            return this.DataType.SaveReferenceToString(this);
        }

		#region Range Members

		/// <summary>
		/// Gets a value indicating whether the reference is a range.
		/// Always returns <c>true</c>, due to the nature of this class.
		/// </summary>
		/// <value><c>True</c> if this instance is a range; otherwise, <c>false</c>.</value>
		public sealed override bool IsRange
        {
            get
            {
                return true;
            }
        }

		/// <summary>
		/// Gets the start point of the range.
		/// </summary>
		/// <value>The start point of the range.</value>
		public sealed override NumericHierarchyReferencePoint StartPoint
        {
            get
            {
                return m_data.Start;
            }
        }

		/// <summary>
		/// Gets the end point of the range.
		/// </summary>
		/// <value>The end point of the range.</value>
		public sealed override NumericHierarchyReferencePoint EndPoint
        {
            get
            {
                return m_data.End;
            }
        }

        /// <summary>
        /// Splits the range into its end points.
        /// </summary>
        /// <param name="refStart">The start point of the range.</param>
        /// <param name="refEnd">The end point of the range.</param>
        public sealed override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            refStart = m_data.Start;
            refEnd = m_data.End;
        }

		#endregion Range Members
		#region Operator overloads

		/// <summary>
		/// Performs an equality check on two NumericHierarchyReferenceRange instances.
		/// </summary>
		/// <param name="left">The left instance to compare.</param>
		/// <param name="right">The right instance to compare.</param>
		/// <returns><c>true</c> if the objects are equal; otherwise, <c>false</c>.</returns>
		public static bool operator ==(NumericHierarchyReferenceRange left, NumericHierarchyReferenceRange right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        /// <summary>
        /// Performs an equality check on two NumericHierarchyReferenceRange instances.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>false</c> if the objects are equal; otherwise, <c>true</c>.</returns>
        public static bool operator !=(NumericHierarchyReferenceRange left, NumericHierarchyReferenceRange right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        /// <summary>
        /// Implements the comparison operator to sort the data type references correctly.
        /// </summary>
        /// <param name="left">The left reference.</param>
        /// <param name="right">The right reference.</param>
        /// <returns><c>true</c> if <c>left</c> refers to a location that comes before the <c>right</c> location;
        /// otherwise <c>false</c>.</returns>
        public static bool operator <(NumericHierarchyReferenceRange left, NumericHierarchyReferenceRange right)
        {
            return ComparableImpl.OperatorLessThan(left, right);
        }

        /// <summary>
        /// Implements the comparison operator to sort the data type references correctly.
        /// </summary>
        /// <param name="left">The left reference.</param>
        /// <param name="right">The right reference.</param>
        /// <returns><c>true</c> if <c>left</c> refers to a location that comes after the <c>right</c> location;
        /// otherwise <c>false</c>.</returns>
        public static bool operator >(NumericHierarchyReferenceRange left, NumericHierarchyReferenceRange right)
        {
            return ComparableImpl.OperatorGreaterThan(left, right);
        }

        /// <summary>
        /// Implements the comparison operator to sort the data type references correctly.
        /// </summary>
        /// <param name="left">The left reference.</param>
        /// <param name="right">The right reference.</param>
        /// <returns><c>true</c> if <c>left</c> refers to a location that comes before or matches the <c>right</c> location;
        /// otherwise <c>false</c>.</returns>
        public static bool operator <=(NumericHierarchyReferenceRange left, NumericHierarchyReferenceRange right)
        {
            return ComparableImpl.OperatorLessThanOrEqual(left, right);
        }

        /// <summary>
        /// Implements the comparison operator to sort the data type references correctly.
        /// </summary>
        /// <param name="left">The left reference.</param>
        /// <param name="right">The right reference.</param>
        /// <returns><c>true</c> if <c>left</c> refers to a location that comes after or matches the <c>right</c> location;
        /// otherwise <c>false</c>.</returns>
        public static bool operator >=(NumericHierarchyReferenceRange left, NumericHierarchyReferenceRange right)
        {
            return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }
		#endregion Operator overloads

		/// <summary>
		/// No end points are set here; TryInitialize supplies them through m_data.
		/// </summary>
		internal NumericHierarchyReferenceRange()
            : base()
        {
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected NumericHierarchyReferenceRange(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The range data is read from the same SerializationInfo the base used, matching
            // GetObjectData, which writes the base data and then m_data into one info.
            m_data = new DataTypeReferenceRangeData<NumericHierarchyReferencePoint>(info, context);
        }

        /// <summary>
        /// Sets the SerializationInfo with the data needed to serialize this reference.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The base data is written first and m_data next into the same info, the order the
            // serialization constructor reads them back in.
            m_data.GetObjectData(info, context);
        }

        /// <summary>
        /// Lets us create a new point pointing at the location after
        /// the end of this one in the data.
        /// </summary>
        internal sealed override NumericHierarchyReferencePoint PastEnd
        {
            get
            {
                // Past the end of a range is past its end point, e.g. an end of {3, 0, 12} gives
                // {3, 0, 13}.
                return m_data.End.PastEnd;
			}
        }

        internal bool TryInitialize(ThrowOnError throws, NumericHierarchyReferencePoint refStart, NumericHierarchyReferencePoint refEnd)
        {
            // The result of m_data.TryInitialize is returned unchanged; throws is passed through
            // to it.
            return m_data.TryInitialize(throws, refStart, refEnd);
        }

        /// <summary>
        /// m_data is not readonly, so calls on it such as TryInitialize can update it in place.
        /// </summary>
        private DataTypeReferenceRangeData<NumericHierarchyReferencePoint> m_data;
    }
}
