using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Sytato.Utility;

namespace Sytato.DataTypes
{
	/// <summary>
	/// A class to represent a primitive data type reference (e.g., string, decimal).  See
	/// <see cref="DataTypeReference"/> for more information.
	/// </summary>
	[Serializable]
	[ObjectiveCVisible]
	// important: do not implement IDeserializationCallback; it will result in deserialization problems
	public class StringReference : DataTypeReference, IEquatable<StringReference>, IComparable<StringReference>
	{
		/// <summary>
		/// Gets the string value that this reference points to.
		/// </summary>
		/// <value>The string value that this reference points to.</value>
		public string Value { get { return m_strValue; } }

		/// <summary>
		/// Gets the data type associated with this object.
		/// </summary>
		/// <value>The data type associated with this object.</value>
		public StringDataTypeBase DataType { get { return m_dt; } }

		/// <summary>
		/// Checks for equality with another reference.
		/// </summary>
		/// <param name="other">The other string reference to check.</param>
		/// <returns>True if the two references are equal; otherwise, false.</returns>
		public bool Equals([AllowNull] StringReference other)
		{
			// References of different data types are never equal, even when their strings match.
			// This keeps Equals in step with CompareTo, which throws when the data types differ.
			if (other == null || DataType != other.DataType)
			{
				return false;
			}

			// String == is ordinal, so it agrees with the code-point order in CompareTo:
			// references are equal here exactly when CompareTo returns zero.
			return m_strValue == other.m_strValue;
		}

		/// <summary>
		/// Checks for equality with another data type reference.
		/// </summary>
		/// <param name="other">The reference to check.</param>
		/// <returns>True if the two references are equal; otherwise, false.</returns>
		public sealed override bool Equals(DataTypeReference other)
		{
			// Anything that is not a StringReference, including null, becomes null through the
			// cast and compares unequal.
			return Equals(other as StringReference);
		}

		/// <summary>
		/// Checks for equality between this data type reference and another object.
		/// </summary>
		/// <param name="obj">The object to check.</param>
		/// <returns>True if the two references are equal; otherwise, false.</returns>
		public sealed override bool Equals(object obj)
		{
			return Equals(obj as StringReference);
		}

		/// <summary>
		/// Returns the hash code for this data type reference.
		/// </summary>
		/// <returns>The hash code for this data type reference.</returns>
		public sealed override int GetHashCode()
		{
			// Only the string feeds the hash. Equal references always share a value, so they hash
			// alike. References of different data types with the same string collide but stay
			// unequal.
			return StringUtility.GetPersistentHashCode(m_strValue);
		}

		/// <summary>
		/// Determines the sort order between this object and another in the same data type.
		/// </summary>
		/// <param name="other">The other reference to compare to.</param>
		/// <returns>
		/// A number less than zero if this object comes before the other in sort order, zero
		/// if they are tied, and greater than zero if this object comes after the other.
		/// </returns>
		public int CompareTo([AllowNull] StringReference other)
		{
			// A null reference sorts before every non-null one.
			if (other == null)
			{
				return 1;
			}

			if (DataType != other.DataType)
			{
				// Mixed data types have no defined order, so comparing them throws instead of
				// falling back to string order.
				throw new WrongDataTypeException(null, "other");
			}

			// The order is by code point and does not depend on culture. UTF-8 byte order matches
			// code-point order, so the UTF-8 sort keys below sort the same way.
			return StringUtility.CompareByCodePoint(m_strValue, other.m_strValue);
		}

		/// <summary>
		/// Determines the sort order between this object and another in the same data type.
		/// </summary>
		/// <param name="other">The other reference to compare to.</param>
		/// <returns>
		/// A number less than zero if this object comes before the other in sort order, zero
		/// if they are tied, and greater than zero if this object comes after the other.
		/// </returns>
		public sealed override int CompareTo(DataTypeReference other)
		{
			// CastReference checks that the reference belongs to this data type; "other" names the
			// argument in any exception it raises.
			return CompareTo(DataType.CastReference(other, "other"));
		}

		/// <summary>
		/// Determines the sort order between this object and another in the same data type.
		/// </summary>
		/// <param name="obj">The other reference to compare to.</param>
		/// <returns>
		/// A number less than zero if this object comes before the other in sort order, zero
		/// if they are tied, and greater than zero if this object comes after the other.
		/// </returns>
		public sealed override int CompareTo(object obj)
		{
			return ComparableImpl.CompareToObject<DataTypeReference>(this, obj);
		}

		/// <summary>
		/// Compares one reference to another, which could be a range, in the same data type.  For a
		/// range reference (one where <see cref="DataTypeReference.IsRange"/> is true), a correct implementation of this
		/// method should ignore the ending reference of the range.
		/// </summary>
		/// <param name="other">The other reference to compare to.</param>
		/// <returns>The comparison between this reference and the other.</returns>
		public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			// A string reference is never a range, so a plain point comparison is all the range
			// comparison needs.
			return new RangeCompare(CompareTo(DataType.CastReference(other, "other")));
		}

		/// <summary>
		/// Gets a sort key for this reference.  In many cases, a sort key will be longer than the underlying
		/// data you are sorting - this is so that you can quickly perform many comparisons without recalculating
		/// the sort key when the sort keys are stored in a persistent location.
		/// </summary>
		/// <param name="aby">The <see cref="T:Byte[]"/> to store the sort key in.</param>
		/// <param name="nOffset">The position in the destination to place the sort key.</param>
		/// <returns>
		/// Both a byte count of the sort key and an error code.  The sort key can be included in a
		/// larger sort key.  If the byte array is too small to hold the sort key, no error is reported
		/// and the length of the would-be sort key is returned.  <paramref name="aby"/> may be null;
		/// in that case, <see cref="GetBytesResult.Success"/> will still be returned with the length
		/// of a sort key.  If any error occurs, a negative byte count is returned.
		/// </returns>
		public sealed override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// The key is the UTF-8 bytes of the value with ZeroByte as the trailing argument.
			// GetPastEndSortKeyForString builds the same layout with OneByte instead, so the two
			// must change together.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte, new[]
				{
					GetBytesUtility.CreateHandler(
						System.Text.Encoding.UTF8.GetBytes(m_strValue)),
				});
		}

		/// <summary>
		/// Saves this reference to a string.
		/// </summary>
		/// <returns>A string which can be passed to <see cref="DataType.LoadReference(string)"/>.</returns>
		public sealed override string SaveToString()
		{
			// The data type owns the string form, so LoadReference on the same data type can read
			// it back.
			return DataType.SaveReferenceToString(this);
		}

		/// <summary>
		/// Saves this reference into bytes, which can later be deserialized by <see cref="DataType.LoadReference(byte[],int,out int)"/>.
		/// </summary>
		/// <param name="aby">The buffer to store the bytes in.</param>
		/// <param name="nOffset">The position to start saving bytes to.</param>
		/// <returns>Both the number of bytes needed to save this reference to bytes, and an error code.</returns>
		public sealed override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// Unlike the sort key, the saved form is length-prefixed so it can be read back from
			// the middle of a larger buffer.
			return GetBytes(aby, nOffset);
		}

		/// <summary>
		/// Gets a value indicating whether or not this reference refers to a range of data (instead of
		/// a single point).
		/// </summary>
		/// <value>True if this reference refers to a range of data (instead of a single point); otherwise, false.</value>
		public sealed override bool IsRange { get { return false; } }

		/// <summary>
		/// Splits a range reference into the start and end points of its range.
		/// </summary>
		/// <param name="refStart">Contains, upon return, the starting point of the range reference.</param>
		/// <param name="refEnd">Contains, upon return, the ending point of the range reference.</param>
		/// <remarks>
		/// This method is only defined for data types where <see cref="DataType.References"/> is equal
		/// to <see cref="DataTypeCapability.Splittable"/>.  This method will also be defined for data
		/// types where all of the references actually handled by this class are ranges.
		/// </remarks>
		public sealed override void SplitRange(out DataTypeReference refStart, [AllowNull] out DataTypeReference refEnd)
		{
			// A single point splits into itself at both ends.
			refStart = this;
			refEnd = this;
		}


        /// <summary>
        /// Compares this reference to a past-the-end point on its range, or some other reference.  This
        /// method is functionally equivalent to starting with a point that has the same location as
        /// this reference, performing <see cref="NudgePastEnd"/>, and calling <see cref="CompareTo(DataTypeReference)"/>.
        /// Data types may implement this method as an optimization, but it is not required.
        /// </summary>
        /// <param name="other">The other reference to compare to.</param>
        /// <returns>A value less than zero if this reference comes before the other in sort order, 0 if they are tied, or a value greater than zero if this reference comes after.</returns>
        /// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="other"/> is null.</exception>
        public override int ComparePastEndTo(DataTypeReference other)
        {
            // Casting first rejects a reference of another data type before any past-end logic
            // runs.
            return ComparePastEndTo(DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Compares a past-the-end reference to another reference of the same type.  This method
        /// is very similar to <see cref="ComparePastEndTo(DataTypeReference)"/>, except the
        /// comparison is always performed with this reference as the left hand side of the
        /// comparison, and the other reference as the right hand side of the comparison.
        /// </summary>
        /// <param name="other">The other reference to compare to.</param>
        /// <returns>A value less than zero if this reference comes before the other in sort order, 0 if they are tied, or a value greater than zero if this reference comes after.</returns>
        /// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="other"/> is null.</exception>
        public int ComparePastEndTo([DisallowNull] StringReference other)
        {
            // The call goes through the virtual core so subclasses such as WordNumberReference can
            // change the rule while callers keep this entry point.
            return ComparePastEndToCore(other);
        }

        /// <summary>
        /// Derived data types should override this method if they need to better optimize
        /// past end comparisons between two references.
        /// </summary>
        /// <param name="other">The other reference to compare to.</param>
        /// <returns>A value less than zero if this reference comes before the other in sort order, 0 if they are tied, or a value greater than zero if this reference comes after.</returns>
        protected virtual int ComparePastEndToCore(StringReference other)
        {
            // The past-end point lies just after this reference, so any non-zero order is kept. A
            // tie becomes 1 because the past-end point comes after the reference itself.
            int n = CompareTo(other);

            if (n != 0) return n;

            return 1;
        }

        /// <summary>
        /// Compares a past-the-end reference to another reference of the same type.  This method
        /// is functionally equivalent to calling <see cref="NudgePastEnd"/> on both references and
        /// calling
        /// <see cref="CompareTo(DataTypeReference)"/>.  Data types may implement this method as an
        /// optimization to avoid allocating a second reference, but it is not required.
        /// </summary>
        /// <param name="other">The other reference to compare to.</param>
        /// <returns>A value less than zero if this reference comes before the other in sort order, 0 if they are tied, or a value greater than zero if this reference comes after.</returns>
        /// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Compares a past-the-end reference to another reference of the same type.  This
        /// method is functionally equivalent to calling <see cref="NudgePastEnd"/> on both
        /// references and calling
        ///
        /// <see cref="CompareTo(DataTypeReference)"/>.  Data types may implement this
        /// method as an optimization to avoid allocating a second reference, but it is
        /// not required.
        /// </summary>
        /// <param name="other">The other reference to compare to.</param>
        /// <returns>
        /// A value less than zero if this reference comes before the other in sort
        /// order, 0 if they are tied, or a value greater than zero if this reference
        /// comes after.
        /// </returns>
        public int ComparePastEndToPastEnd([DisallowNull] StringReference other)
        {
            return ComparePastEndToPastEndCore(other);
        }

        /// <summary>
        /// Derived data types should override this method if they need to better optimize comparisons
        /// between a past-the-end value and another one of their references.
        /// </summary>
        /// <param name="other">The other reference to compare to.</param>
        /// <returns>
        /// A value less than zero if this reference comes before the other in sort
        /// order, 0 if they are tied, or a value greater than zero if this reference
        /// comes after.
        /// </returns>
        protected virtual int ComparePastEndToPastEndCore(StringReference other)
        {
            // Two past-end points order the same way as the references they follow, so ties stay
            // ties.
            return CompareTo(other);
        }

        /// <summary>
        /// Gets a sort key for this reference, intended to be suitable for a starting boundary.
        /// </summary>
        /// <param name="aby">The <see cref="T:Byte[]"/> to store the sort key in.</param>
        /// <param name="nOffset">The position in the destination to place the single point sort key.</param>
        /// <returns>
        /// Both a byte count of the starting boundary sort key and an error code.  The sort key can
        /// be included in a larger sort key.  If the byte array is too small to hold the sort key,
        /// no error is reported and the length of the would-be sort key is returned.
        /// <paramref name="aby"/> may be null; in that case, <see cref="GetBytesResult.Success"/>
        /// will still be returned with the length of a sort key.  If an error occurs, a negative
        /// byte count is returned.
        /// </returns>
        public sealed override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // For a single point the start boundary is the point itself.
            return GetSortKey(aby, nOffset);
        }

        /// <summary>
        /// Gets a sort key for this reference, intended to be suitable for an ending boundary.
        /// </summary>
        /// <param name="aby">The <see cref="T:Byte[]"/> to store the sort key in.</param>
        /// <param name="nOffset">The position in the destination to place the past-the-end sort key.</param>
        /// <returns>
        /// Both a byte count of the ending boundary sort key and an error code.  The sort key can
        /// be included in a larger sort key.  If the byte array is too small to hold the sort key,
        /// no error is reported and the length of the would-be sort key is returned.
        /// <paramref name="aby"/> may be null; in that case, <see cref="GetBytesResult.Success"/>
        /// will still be returned with the length of a sort key.  If an error occurs, a negative
        /// byte count is returned.
        /// </returns>
        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            // The value is used as is; WordNumberReference passes a changed string to the same
            // helper.
            return GetPastEndSortKeyForString(aby, nOffset, m_strValue);
        }

		/// <summary>
		/// Performs .NET serialization of this instance.
		/// </summary>
		/// <param name="info">Serialization information to use.</param>
		/// <param name="context">Context information to use.</param>
		[SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Checked first so a null argument reports ArgumentNullException rather than failing
			// inside AddValue.
			if (info == null)
			{
				throw new ArgumentNullException(nameof(info));
			}

			// The data type is stored by name and looked up again in DataTypeManager.Instance on
			// load, so the name must be registered there. The keys "dt" and "value" must match the
			// deserialization constructor.
			info.AddValue("dt", m_dt.Name);
			info.AddValue("value", m_strValue);
		}

		/// <summary>
		/// Checks two references for equality (used for the == operator).
		/// </summary>
		/// <param name="left">The first reference to check.</param>
		/// <param name="right">The second reference to check.</param>
		/// <returns>True if the two references are equal; otherwise, false.</returns>
		public static bool operator ==([AllowNull] StringReference left, [AllowNull] StringReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		/// <summary>
		/// Checks two references for inequality (used for the != operator).
		/// </summary>
		/// <param name="left">The first reference to check.</param>
		/// <param name="right">The second reference to check.</param>
		/// <returns>True if the two references are not equal; otherwise, false.</returns>
		public static bool operator !=([AllowNull] StringReference left, [AllowNull] StringReference right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		/// <summary>
		/// Checks to see if the first reference comes before the second (used for the &lt; operator).
		/// </summary>
		/// <param name="left">The first, left hand side of the inequality.</param>
		/// <param name="right">The second, right hand side of the inequality.</param>
		/// <returns>True if the first reference comes before the second; otherwise, false.</returns>
		/// <exception cref="ArgumentNullException">Either <paramref name="left"/> or <paramref name="right"/> is null.</exception>
		/// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
		public static bool operator <(StringReference left, StringReference right)
		{
			return ComparableImpl.OperatorLessThan(left, right);
		}

		/// <summary>
		/// Checks to see if the first reference comes after the second (used for the &gt; operator).
		/// </summary>
		/// <param name="left">The first, left hand side of the inequality.</param>
		/// <param name="right">The second, right hand side of the inequality.</param>
		/// <returns>True if the first reference comes after the second; otherwise, false.</returns>
		/// <exception cref="ArgumentNullException">Either <paramref name="left"/> or <paramref name="right"/> is null.</exception>
		/// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
		public static bool operator >(StringReference left, StringReference right)
		{
			return ComparableImpl.OperatorGreaterThan(left, right);
		}

		/// <summary>
		/// Checks to see if the first reference comes before or is the same as the second (used for the &lt;= operator).
		/// </summary>
		/// <param name="left">The first, left hand side of the inequality.</param>
		/// <param name="right">The second, right hand side of the inequality.</param>
		/// <returns>True if the first reference comes before the second; otherwise, false.</returns>
		/// <exception cref="ArgumentNullException">Either <paramref name="left"/> or <paramref name="right"/> is null.</exception>
		/// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
		public static bool operator <=(StringReference left, StringReference right)
		{
			return ComparableImpl.OperatorLessThanOrEqual(left, right);
		}

		/// <summary>
		/// Checks to see if the first reference comes after or is the same as the second (used for the &gt;= operator).
		/// </summary>
		/// <param name="left">The first, left hand side of the inequality.</param>
		/// <param name="right">The second, right hand side of the inequality.</param>
		/// <returns>True if the first reference comes after the second; otherwise, false.</returns>
		/// <exception cref="ArgumentNullException">Either <paramref name="left"/> or <paramref name="right"/> is null.</exception>
		/// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
		public static bool operator >=(StringReference left, StringReference right)
		{
			return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
		}

		/// <summary>
		/// Gets the <see cref="DataType"/> object for this reference.
		/// </summary>
		/// <value>The <see cref="DataType"/> object for this reference.</value>
		protected sealed override DataType DataTypeCore { get { return DataType; } }

        /// <summary>
        /// A helper method for generating past-the-end sort keys for string data types.
        /// </summary>
        /// <param name="aby">The destination byte array, or null.</param>
        /// <param name="nOffset">The destination byte array offset.</param>
        /// <param name="strValue">The string value to incorporate into the sort key.</param>
        /// <returns>Both a byte count of the past-the-end sort key and an error code.  The sort key can be included in a larger sort key.  If the byte array is too small to hold the sort key, no error is reported and the length of the would-be sort key is returned.  <paramref name="aby"/> may be null; in that case, <see cref="GetBytesResult.Success"/> will still be returned with the length of a sort key. If an error occurs, a negative byte count is returned.</returns>
        protected GetBytesResult GetPastEndSortKeyForString(byte[] aby, int nOffset, string strValue)
        {
            // Same layout as GetSortKey, but with OneByte where GetSortKey passes ZeroByte. Keep
            // the two in step, or the start and past-end keys of one string stop lining up.
            return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.OneByte, new[]
                {
                    GetBytesUtility.CreateHandler(
                        System.Text.Encoding.UTF8.GetBytes(strValue)),
                });
        }

		/// <summary>
		/// Constructs an instance of this object with a data type and string value.
		/// </summary>
		/// <param name="dt">The data type this instance will be associated with.</param>
		/// <param name="strValue">The string value to associate with this instance.</param>
		internal StringReference(StringDataTypeBase dt, string strValue)
		{
			// No validation happens here. Subclasses that need a format parse the value in their
			// own constructors after this one runs.
			m_dt = dt;
			m_strValue = strValue;
		}

		/// <summary>
		/// Implements <see cref="SaveToBytes"/>, but for a string.
		/// </summary>
		/// <param name="aby">The buffer to store the bytes in.</param>
		/// <param name="nOffset">The position to start saving bytes to.</param>
		/// <returns>Both the number of bytes needed to save this range to bytes, and an error code.</returns>
		private GetBytesResult GetBytes(byte[] aby, int nOffset)
		{
			// These are length-prefixed string bytes, the form SaveToBytes produces for loading
			// back.
			return GetBytesUtility.GetLengthPrefixedBytesForString(m_strValue, aby, nOffset);
		}

		/// <summary>
		/// Performs .NET deserialization of this instance.
		/// </summary>
		/// <param name="info">Serialization information to use.</param>
		/// <param name="context">Context information to use.</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		protected StringReference(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The cast yields null when the name resolves to a data type that is not string-based,
			// and Verify then fails.
			m_dt = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as StringDataTypeBase;
			Verify.IsNotNull(m_dt);
			// Set here, before any subclass constructor body runs, so subclasses that parse Value
			// during deserialization see it.
			m_strValue = info.GetString("value");
		}

		private readonly StringDataTypeBase m_dt;

		private readonly string m_strValue;
	}
}
