using System;
using System.Runtime.CompilerServices;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Represents a reference to information of a particular data type.
	/// To create a new reference, use <see cref="DataType.LoadReference(string)"/>.
	/// </summary>
	/// <devdoc>
	/// It does not make sense to have multiple cultures in the same app for a given data type,
	/// so the data type must provide a mechanism to remove ambiguity about how text should be rendered.
	/// However, it should not be ambiguous how another format should be parsed
	/// (for example, the ESV's verse format is always expected to be English: "Luke.1.1").
	/// <para />
	/// We expected this to be the base class of all reference classes below rather than using some
	/// kind of opaque data record type (the One True Reference Type) to keep static type checking.
	/// </devdoc>
	[ObjectiveCVisible]
	[JsonConverter(typeof(DataTypeReferenceJsonConverter))]
	public abstract class DataTypeReference : IEquatable<DataTypeReference>, IComparable<DataTypeReference>, IComparable
	{
		/// <summary>
		/// Gets the data type which created this reference.
		/// </summary>
		public DataType DataType => DataTypeCore;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public abstract bool Equals(DataTypeReference other);

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="obj">An object to compare with this object.</param>
		public abstract override bool Equals(object obj);

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public abstract override int GetHashCode();

		/// <summary>
		/// Compares two references as points.
		/// </summary>
		/// <param name="other">The other reference, of the same data type as this one.</param>
		/// <returns>The relationship.</returns>
		public abstract int CompareTo(DataTypeReference other);

		/// <summary>
		/// Compares two references as points.
		/// </summary>
		/// <param name="obj">The other reference, of the same data type as this one.</param>
		/// <returns>The relationship.</returns>
		public abstract int CompareTo(object obj);

		/// <summary>
		/// Compares two references to see how they relate as ranges.  See algorithm used in <see cref="DataTypeAlgorithms.ReferenceCompareToRange"/>.
		/// </summary>
		/// <param name="other">The other reference, of the same data type as this one.</param>
		/// <returns>The comparison results.</returns>
		/// <exception cref="WrongDataTypeException">The other reference is of a different data type.</exception>
		public abstract RangeCompare CompareToRange(DataTypeReference other);

		/// <summary>
		/// Gets the sort key representing the start of the range.
		/// </summary>
		/// <param name="aby">The array into which to store the sort key, or null to determine size.</param>
		/// <param name="nOffset">The offset at which to start storing data in the array.</param>
		/// <returns>The result of the get bytes operation, including the number of bytes inherently required to sort 
		/// and a boolean flag to indicate if there was too much data.  Returns -1 for unbounded sort keys.</returns>
		public abstract GetBytesResult GetSortKey(byte[] aby, int nOffset);

		/// <summary>
		/// Gets the sort key representing the start of the range.
		/// </summary>
		/// <returns>The array of bytes, never null.</returns>
		public byte[] GetSortKey()
		{
			// Gets the size first and then fills a buffer of that size.
			return GetBytesUtility.GetByteArray(GetSortKey);
		}

		/// <summary>
		/// Saves the data to a string representation.  The representation is stable and canonical form is retrievable
		/// by <see cref="DataType.LoadReference(System.String)"/>.
		/// </summary>
		/// <returns>The saved string, never null.</returns>
		/// <exception cref="DataTypeException">The information cannot be represented in a string.</exception>
		public abstract string SaveToString();

		/// <summary>
		/// Saves the data to a byte array.  The representation is stable and canonical form is retrievable
		/// by <see cref="DataType.LoadReference(System.Byte[])"/>.
		/// </summary>
		/// <param name="aby">The byte array, or null to determine size.</param>
		/// <param name="nOffset">The offset into the byte array at which to store the data.</param>
		/// <returns>The result of the get bytes operation, including the number of bytes required to save 
		/// and a boolean flag to indicate if there was too much data.  Never returns -1 for unbounded.</returns>
		/// <exception cref="DataTypeException">The information cannot be represented in a byte array.</exception>
		public abstract GetBytesResult SaveToBytes(byte[] aby, int nOffset);

		/// <summary>
		/// Saves the data to a byte array.  The representation is stable and canonical form is retrievable
		/// by <see cref="DataType.LoadReference(System.Byte[])"/>.
		/// </summary>
		/// <returns>The byte array, never null.</returns>
		public byte[] SaveToBytes()
		{
			// Same size-then-fill pattern as GetSortKey.
			return GetBytesUtility.GetByteArray(SaveToBytes);
		}

		/// <summary>
		/// Returns true if the reference is a range rather than a point.
		/// </summary>
		public abstract bool IsRange { get; }

		/// <summary>
		/// Splits a range into 2 points if it encloses a range.  If this reference is already
		/// a point, then the reference is made into a point and returned as
		/// both halves of the split.
		/// </summary>
		/// <param name="refStart">Receives the start.</param>
		/// <param name="refEnd">Receives the end.</param>
		/// <exception cref="DataTypeException">The information cannot be represented in a byte array.</exception>
		public abstract void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd);

		/// <summary>
		/// Gets whether the reference intersects another.
		/// </summary>
		/// <param name="other">The other reference.</param>
		/// <returns>True if the references intersect.</returns>
		/// <exception cref="WrongDataTypeException">The other reference is of a different data type.</exception>
		public virtual bool Intersects(DataTypeReference other)
		{
			// Null never intersects and does not throw.
			if (other == null)
				return false;

			// The types are compared by reference; a different data type throws even when the
			// other reference is shown in the same way.
			if (DataType != other.DataType)
				throw new WrongDataTypeException(null, nameof(other));

			// The base implementation counts only equality as intersection; range types need to
			// override this.
			return Equals(other);
		}

		/// <summary>
		/// Checks to see if the reference may have a syntactic or wildcard representation which includes
		/// "holes" (unresolvable segments) that would prevent it from being reversed using
		/// <see cref="DataTypeFormatInfo.ParseReference(string)"/>.
		/// </summary>
		/// <returns>True if it includes a wildcard that may be unresolvable.  If this always returns False, then
		/// the data type is "weakly syntactically invertible" because the mapping from reference to syntactic
		/// representation is unique.  (Important because of the way this is implemented and ParseReference.)</returns>
		public virtual bool HasWildcard => false;

		/// <summary>
		/// Retrieves the sort key for just the starting point at which this reference begins.
		/// Since each reference may have a range, this is the sort key for the lowest element in that range.
		/// </summary>
		/// <returns>The array of bytes, never null.</returns>
		public byte[] GetStartSortKey()
		{
			return GetBytesUtility.GetByteArray(GetStartSortKey);
		}
		/// <summary>
		/// Retrieves the sort key for just the starting point at which this reference begins.
		/// Since each reference may have a range, this is the sort key for the lowest element in that range.
		/// </summary>
		/// <param name="aby">The array into which to store the sort key.</param>
		/// <param name="nOffset">The offset within the specified array at which to store the sort key.</param>
		/// <returns>
		/// The result of the get bytes operation, including the number of bytes required to store the sort key 
		/// and a boolean flag to indicate if there was too much data.
		/// </returns>
		public abstract GetBytesResult GetStartSortKey(byte[] aby, int nOffset);

		/// <summary>
		/// Like <see cref="CompareTo(DataTypeReference)"/>, except that the intersection of points and ranges
		/// is exclusive.  If two references are against each other but the last point of one lies just outside
		/// the first point of the other, then this code returns -1;
		/// E.g. if x is a point only, and y is a range {start, end), then x.ComparePastEndTo(y) == -1.
		/// </summary>
		/// <param name="other">The other reference.</param>
		/// <returns>The comparison result.</returns>
		public abstract int ComparePastEndTo(DataTypeReference other);

		/// <summary>
		/// Like <see cref="ComparePastEndTo"/>, but compares past-the-ends.
		/// </summary>
		/// <param name="other">The other reference.</param>
		/// <returns>The comparison result.</returns>
		public abstract int ComparePastEndToPastEnd(DataTypeReference other);

		/// <summary>
		/// Retrieves the sort key for just the point which is one past the last element of this range.
		/// </summary>
		/// <returns>The array of bytes, never null.</returns>
		public byte[] GetPastEndSortKey()
		{
			return GetBytesUtility.GetByteArray(GetPastEndSortKey);
		}

		/// <summary>
		/// Retrieves the sort key for just the point which is one past the last element of this range.
		/// </summary>
		/// <param name="aby">The array into which to store the sort key, or null to determine size.</param>
		/// <param name="nOffset">The offset within the specified array at which to start storing the sort key.</param>
		/// <returns>
		/// The result of the get bytes operation, including the number of bytes required to store the sort key, 
		/// and a boolean flag to indicate if there was too much data.
		/// </returns>
		public abstract GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset);

		/// <summary>
		/// Compares two references to see if they are equal.
		/// </summary>
		/// <param name="left">The left reference, may be null.</param>
		/// <param name="right">The right reference, may be null.</param>
		/// <returns>True if the references are equal.</returns>
		public static bool operator ==(DataTypeReference left, DataTypeReference right)
		{
			// The operator delegates to Equals, so subclasses' equality decides the result.
			return ObjectImpl.OperatorEquality(left, right);
		}

		/// <summary>
		/// Compares two references to see if they are not equal.
		/// </summary>
		/// <param name="left">The left reference, may be null.</param>
		/// <param name="right">The right reference, may be null.</param>
		/// <returns>True if the references are not equal.</returns>
		public static bool operator !=(DataTypeReference left, DataTypeReference right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		/// <summary>
		/// Compares two references to see if one precedes the other in a sorted list.
		/// </summary>
		/// <param name="left">The left reference, may be null.</param>
		/// <param name="right">The right reference, may be null.</param>
		/// <returns>True if the left preceded the right or if left is null.</returns>
		[SpecialName]
		public static bool op_LessThan(DataTypeReference left, DataTypeReference right)
		{
			return ComparableImpl.OperatorLessThan(left, right);
		}

		/// <summary>
		/// Returns the string representation, which is as canonical as <see cref="SaveToString"/>.  Proper data types
		/// may have a more accurate representational form that they can use to override the default representation
		/// that <see cref="SaveToString"/> returns.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Renders using the current culture, so the text changes with the culture; use
			// SaveToString for a stable form.
			return DataType.CurrentCultureFormatInfo.RenderReference(this, DataTypeRenderStyle.Short);
		}

		/// <summary>
		/// Gets the data type.
		/// </summary>
		protected abstract DataType DataTypeCore { get; }
	}
}
