using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    /// <summary>
    /// A data type reference point for NumericHierarchyDataTypeBase.
    /// See that class for more description.
    /// </summary>
    [Serializable]
    [ObjectiveCVisible]
    public class NumericHierarchyReferencePoint : NumericHierarchyReference, IEquatable<NumericHierarchyReferencePoint>, IStandardRangedReferencePointImpl<NumericHierarchyReferencePoint>
    {
        private readonly NumericHierarchyDataTypeBase m_dt;
        private readonly int[] m_anValues;

        /// <summary>
        /// Gets the data type object this reference belongs to.
        /// </summary>
        public sealed override NumericHierarchyDataTypeBase DataType => m_dt;

		/// <summary>
		/// Gets the values used to build this object.
		/// </summary>
		/// <value>The values used to build this object.</value>
		public NumericHierarchyReferencePointValueCollection Values
        {
            get
            {
                // Each call builds a new collection over the stored values.
                return new NumericHierarchyReferencePointValueCollection(m_anValues);
            }
		}

		#region IEquatable Members

		/// <summary>
		/// Determines whether the specified object's value is equal to the current instance's value.
		/// </summary>
		/// <param name="other">The object to compare with the current object instance.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public bool Equals(NumericHierarchyReferencePoint other)
		{
			// Points of different data types are never equal, even with identical values.
			if (other == null || this.DataType != other.DataType)
			{
				return false;
			}
			else
			{
				// Equality is element by element over the values, the same values GetHashCode
				// combines.
				return ArrayUtility.AreEqual(m_anValues, other.m_anValues);
			}
		}

		/// <summary>
		/// Determines whether the specified object's value is equal to the current instance's value.
		/// </summary>
		/// <param name="other">The object to compare with the current object instance.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public sealed override bool Equals(NumericHierarchyReference other)
		{
			return this.Equals(other as NumericHierarchyReferencePoint);
		}

		/// <summary>
		/// Determines whether the specified object's value is equal to the current instance's value.
		/// </summary>
		/// <param name="other">The object to compare with the current object instance.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public sealed override bool Equals(DataTypeReference other)
		{
			return this.Equals(other as NumericHierarchyReferencePoint);
		}

		/// <summary>
		/// Determines whether the specified object's value is equal to the current instance's value.
		/// </summary>
		/// <param name="obj">The object to compare with the current object instance.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public sealed override bool Equals(object obj)
		{
			return this.Equals(obj as NumericHierarchyReferencePoint);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public sealed override int GetHashCode()
		{
			// The data type is left out of the hash; equal points still hash alike, since Equals
			// requires the same data type.
			return HashCodeUtility.CombineHashCodes(m_anValues);
		}

		#endregion IEquatable Members

		#region IComparable Members

		/// <summary>
		/// Compares two object instances to determine their sort order.
		/// </summary>
		/// <param name="other">The other object to compare to this object.</param>
		/// <returns>Less than 0 if this object sorts before the other object, 
		/// 0 if this object has the same sort order as the other object, greater than 0 if this object 
		/// sorts after the other object, and greater than 0 if the other object is null.</returns>
		/// <exception cref="WrongDataTypeException">If the other object is another DataTypeReference object, 
		/// but of the wrong type.</exception>
		public sealed override int CompareTo(NumericHierarchyReferencePoint other)
		{
			// A null other sorts first, so this point compares greater.
			if (other == null)
			{
				return 1;
			}

			if (this.DataType != other.DataType)
			{
				// Points of different data types are not ordered against each other; the
				// comparison throws.
				throw new WrongDataTypeException("other");
			}

			// The values are compared in order, so the first differing value decides the sort order.
			return ArrayUtility.Compare(m_anValues, other.m_anValues);
		}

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

			if (this.DataType != other.DataType)
			{
				throw new WrongDataTypeException(null, "other");
			}

			// A point is ordered against a range by the range's start point.
			int nResult = CompareTo(other.StartPoint);

			if (nResult == 0)
			{
				// Points are used for ranges, so this point comes before any range
				// that happens to start at the same point.
				nResult = -1;
			}

			return nResult;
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
			// Each value adds its own integer sort key in stored order, so earlier values weigh
			// more, as in CompareTo.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte, new GetBytesHandler[]{GetSortKeyCore});
		}
		
		private GetBytesResult GetSortKeyCore(byte[] abyDestination, int nDestinationOffset)
		{
			return GetBytesUtility.JoinBytes(abyDestination, nDestinationOffset, null, DataTypeAlgorithms.OneByte,
				DataTypeAlgorithms.ZeroByte, from nValue in m_anValues select new GetBytesHandler((aby, nOffset) => SortKeyUtility.GetSortKeyForInteger(nValue, aby, nOffset)));
		}

		GetBytesResult IStandardRangedReferencePointImpl<NumericHierarchyReferencePoint>.GetSortKeyCore(byte[] abyDestination, int nOffset)
		{
			return GetSortKeyCore(abyDestination, nOffset);
		}

		WriteBitsResult IStandardRangedReferencePointImpl<NumericHierarchyReferencePoint>.GetSortKeyCore(BitWriter writer, ref int nAvailableBits)
		{
			// Only byte-array sort keys are supported; the bit-writer path always throws.
			throw new NotSupportedException();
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
            // A point is its own start, so its start key is its whole sort key.
            return this.GetSortKey(aby, nOffset);
        }
		#endregion Start Sort Key Members

		/// <summary>
		/// Serialize this reference into a string for later parsing
		/// for this data type.
		/// </summary>
		/// <returns>The string representation of this reference.</returns>
		public sealed override string SaveToString()
        {
            return this.DataType.SaveReferenceToString(this);
        }

        #region Range-mimic members

		/// <summary>
		/// Gets a value indicating whether the reference is a range.
		/// Points are never ranges.
		/// </summary>
		/// <value><c>True</c> if this instance is a range; otherwise, <c>false</c>.</value>
		public sealed override bool IsRange
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// Gets the start point of the range.
		/// </summary>
		/// <remarks>Points return themselves, due to being inherently single points.</remarks>
		/// <value>The start point of the range.</value>
		public sealed override NumericHierarchyReferencePoint StartPoint
        {
            get
            {
                return this;
            }
        }

		/// <summary>
		/// Gets the end point of the range.
		/// </summary>
		/// <remarks>Points return themselves, due to being inherently single points.</remarks>
		/// <value>The end point of the range.</value>
		public sealed override NumericHierarchyReferencePoint EndPoint
        {
            get
            {
                return this;
            }
        }

		/// <summary>
		/// Splits the range into its end points.
		/// </summary>
		/// <remarks>Points return themselves, due to being inherently single points.</remarks>
		/// <param name="refStart">The reference pointing to the start of the range.</param>
		/// <param name="refEnd">The reference pointing to the end of the range.</param>
		public sealed override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            refStart = this;
            refEnd = this;
		}

#endregion Range-mimic members

		/// <summary>
		/// Sets the SerializationInfo with the data needed to serialize this reference.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		[SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            base.GetObjectData(info, context);

            // The data type is saved by Name and found again by that name when read back, so the
            // name must be registered in DataTypeManager.Instance on the reading side.
            info.AddValue("dt", m_dt.Name);
            // The serialization constructor reads back the same "dt" and "values" keys.
            info.AddValue("values", m_anValues, typeof(int[]));
        }

		#region Operator overloads

        /// <summary>
        /// Performs an equality check on two NumericHierarchyReferencePoint instances.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>true</c> if the objects are equal; otherwise, <c>false</c>.</returns>
        public static bool operator ==(NumericHierarchyReferencePoint left, NumericHierarchyReferencePoint right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        /// <summary>
        /// Performs an equality check on two NumericHierarchyReferencePoint instances.
        /// </summary>
        /// <param name="left">The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns><c>false</c> if the objects are equal; otherwise, <c>true</c>.</returns>
        public static bool operator !=(NumericHierarchyReferencePoint left, NumericHierarchyReferencePoint right)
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
        public static bool operator <(NumericHierarchyReferencePoint left, NumericHierarchyReferencePoint right)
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
        public static bool operator >(NumericHierarchyReferencePoint left, NumericHierarchyReferencePoint right)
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
        public static bool operator <=(NumericHierarchyReferencePoint left, NumericHierarchyReferencePoint right)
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
        public static bool operator >=(NumericHierarchyReferencePoint left, NumericHierarchyReferencePoint right)
        {
            return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }

		#endregion Operator overloads

        /// <summary>
        /// Lets us create a new point pointing at the location after
        /// this one in the data.
        /// </summary>
        internal sealed override NumericHierarchyReferencePoint PastEnd
        {
            get
            {
                // The values are cloned and only the last one is raised by one, with no carry into
                // earlier values, e.g. {3, 0, 12} gives {3, 0, 13}.
                int [] anStartValues = ArrayUtility.Clone(m_anValues);
                anStartValues[anStartValues.Length - 1]++;
                // The result is a plain NumericHierarchyReferencePoint, not one made by the data
                // type's OnCreateReferencePoint.
                return new NumericHierarchyReferencePoint(m_dt, anStartValues);
            }
        }

        internal NumericHierarchyReferencePoint(NumericHierarchyDataTypeBase dt, int[] anValues)
		{
            m_dt = dt;
            // Cloning keeps later changes to the caller's array from altering this point's
            // equality, hash or sort key.
            m_anValues = ArrayUtility.Clone(anValues); // Defensive programming
		}

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected NumericHierarchyReferencePoint(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // A name that maps to a type other than NumericHierarchyDataTypeBase gives null
            // through as, which Verify rejects.
            m_dt = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as NumericHierarchyDataTypeBase;
            Verify.IsNotNull(m_dt);
            m_anValues = (int[])info.GetValue("values", typeof(int[]));
        }
	}
}
