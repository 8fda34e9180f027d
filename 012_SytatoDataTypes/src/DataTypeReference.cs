using System;
using System.Runtime.Serialization;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Base for data type values. Covers equality, ordering, range comparison, text and byte
	/// storage, and sort keys.
	/// </summary>
	[Serializable]
	[ObjectiveCVisible]
	[JsonConverter(typeof(DataTypeReferenceJsonConverter))]
	public abstract class DataTypeReference : IEquatable<DataTypeReference>, IComparable<DataTypeReference>, IComparable, ISerializable
	{
		public abstract bool Equals(DataTypeReference other);
		
		public abstract override bool Equals(object obj);
		
		public abstract override int GetHashCode();
		
		public abstract int CompareTo(DataTypeReference other);
		
		public abstract int CompareTo(object obj);
		
		public abstract RangeCompare CompareToRange(DataTypeReference other);
		
		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.LinkDemand,
			SerializationFormatter=true)]
		public abstract void GetObjectData(SerializationInfo info, StreamingContext context);
		
		public DataType DataType { get { return DataTypeCore; } }
		protected abstract DataType DataTypeCore { get; }
		
		/// <summary>
		/// Returns whether this DataTypeReference might intersect <paramref name="other" />,
		/// without deeply checking whether they actually intersect.
		/// </summary>
		/// <param name="other">The DataTypeReference to check for intersection.</param>
		/// <returns>
		/// Returns <code>false</code> if they can't possibly intersect;
		/// returns <code>true</code> if they might intersect,
		/// which means they might intersect, or cause a WrongDataTypeException as the
		/// <paramref name="other" /> could be the wrong data type.
		/// </returns>
		public virtual bool Intersects(DataTypeReference other)
		{
			// Null never intersects.
			if (other == null)
				return false;
			// A different data type throws here instead of returning false.
			if (this.DataType != other.DataType)
				throw new WrongDataTypeException(null, "other");
			// The default treats the reference as a point, so only an equal reference intersects.
			return this.Equals(other);
		}
		
		/// <summary>
		/// Builds a new array from the buffer-writing overload below.
		/// </summary>
		public byte[] GetSortKey()
		{
			return GetBytesUtility.GetByteArray(GetSortKey);
		}
		
		public abstract GetBytesResult GetSortKey(byte[] aby, int nOffset);
		
		
		public abstract string SaveToString();
		
		public abstract GetBytesResult SaveToBytes(byte[] aby, int nOffset);
		
		/// <returns><code>SaveToBytes</code> results in a byte array.</returns>
		public byte[] SaveToBytes()
		{
			return GetBytesUtility.GetByteArray(SaveToBytes);
		}
		
		public abstract bool IsRange { get; }

		public virtual bool HasWildcard { get { return false; } }
		
		/// <summary>
		/// A point reference may return itself as both start and end.
		/// </summary>
		public abstract void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd);
		
		/// <param name="aby">The buffer to put the results in, or <code>null</code> to
		/// calculate the size only.</param>
		/// <param name="nOffset">The offset into the buffer to write the results.</param>
		/// <returns>The sequence of methods for the sort key and the actual
		/// sort key bytes.</returns>
		public abstract GetBytesResult GetStartSortKey(byte[] aby, int nOffset);
		
		/// <summary>
		/// Compares the position just past this reference's end with the other reference.
		/// </summary>
		public abstract int ComparePastEndTo(DataTypeReference other);
		
		public abstract int ComparePastEndToPastEnd(DataTypeReference other);
		
		/// <param name="aby">The buffer to put the results in, or <code>null</code> to
		/// calculate the size only.</param>
		/// <param name="nOffset">The offset into the buffer to write the results.</param>
		/// <returns>The sequence of methods for the sort key and the actual
		/// sort key bytes.</returns>
		public abstract GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset);
		
		/// <returns>A sort key for the result of calling <code>GetStartSortKey</code>.</returns>
		public byte[] GetStartSortKey()
		{
			return GetBytesUtility.GetByteArray(GetStartSortKey);
		}
		
		/// <returns>A sort key for the result of calling <code>GetPastEndSortKey</code>.</returns>
		public byte[] GetPastEndSortKey()
		{
			return GetBytesUtility.GetByteArray(GetPastEndSortKey);
		}
		
		/// <returns>The narrowest DataTypeReference that's still a superset of this, if
		/// available; otherwise <code>null</code>.</returns>
		public DataTypeReference GetNarrowSuperset()
		{
			return GetNarrowSupersetCore();
		}
		
		/// <summary>
		/// By default no narrower superset is known.
		/// </summary>
		protected virtual DataTypeReference GetNarrowSupersetCore()
		{
			return null;
		}
		
		public static bool operator == (DataTypeReference left, DataTypeReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}
		
		public static bool operator != (DataTypeReference left, DataTypeReference right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
		
		public static bool operator < (DataTypeReference left, DataTypeReference right)
		{
			return ComparableImpl.OperatorLessThan(left, right);
		}
		
		public static bool operator > (DataTypeReference left, DataTypeReference right)
		{
			return ComparableImpl.OperatorGreaterThan(left, right);
		}
		
		public static bool operator <= (DataTypeReference left, DataTypeReference right)
		{
			return ComparableImpl.OperatorLessThanOrEqual(left, right);
		}
		
		public static bool operator >= (DataTypeReference left, DataTypeReference right)
		{
			return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
		}
		
		/// <summary>
		/// Output follows the current culture, so use SaveToString for persistent text.
		/// </summary>
		public override string ToString()
		{
			return DataType.CurrentCultureFormatInfo.RenderReference(this, DataTypeRenderStyle.Short);
		}
		
		protected DataTypeReference() {}
		
		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand,
			SerializationFormatter=true)]
		protected DataTypeReference(SerializationInfo info, StreamingContext context) {}
	}
}
