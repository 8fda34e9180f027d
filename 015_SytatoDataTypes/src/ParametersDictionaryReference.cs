/*
 * Represents one parameters dictionary as a reference of its data type. Equality ignores pair
 * order, and hashing matches that. Ordering compares saved strings by code point after an equality
 * check. It is never a range: start and end are the reference itself, and past-end results treat
 * its end as lying just after itself.
 */
using System;
using System.Text;

using Sytato.Utility;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 659 // GetHashCode defined in DataTypeReference.

namespace Sytato.DataTypes
{
	public sealed class ParametersDictionaryReference : DataTypeReference, IEquatable<ParametersDictionaryReference>, IComparable<ParametersDictionaryReference>
	{
		private readonly ParametersDictionaryDataTypeBase m_dt;
		private readonly ParametersDictionary m_dictionary;

		public ParametersDictionary Parameters
		{
			get
			{
				return m_dictionary;
			}
		}
		
		public ParametersDictionaryDataTypeBase DataType
		{
			get
			{
				return m_dt;
			}
		}

		#region IEquatable
		public bool Equals(ParametersDictionaryReference other)
		{
			if (other == null || this.DataType != other.DataType)
				return false;

			// With equal counts, finding each of this dictionary's pairs in the other makes the
			// two match regardless of order.
			if (m_dictionary.Count != other.m_dictionary.Count)
				return false;
			
			foreach (var kvp in m_dictionary)
			{
				if (!other.m_dictionary.Contains(kvp))
					return false;
			}
			
			return true;
		}

		public override bool Equals(DataTypeReference other)
		{
			return Equals(other as ParametersDictionaryReference);
		}
		
		public override bool Equals(object obj)
		{
			return Equals(obj as ParametersDictionaryReference);
		}
		#endregion // IEquatable
		
		public override int GetHashCode()
		{
			// Sums the hashes of the pairs, so equal sets in a different order hash alike.
			int nHash = 0;
			foreach (var kvp in m_dictionary)
				nHash = unchecked(nHash + StringUtility.GetPersistentHashCode(kvp.ToString()));
			return nHash;
		}

		#region IComparable
		public int CompareTo(ParametersDictionaryReference other)
		{
			if (other == null)
				return 1;

			if (this.DataType != other.DataType)
				throw new WrongDataTypeException(null, "other");

			// Checking Equals first keeps the order consistent with equality. Otherwise the saved
			// strings decide, and since both share the type name prefix, the dictionary text sets
			// the order.
			if (this.Equals(other))
				return 0;
				
			return StringUtility.CompareByCodePoint(this.SaveToString(), other.SaveToString());
		}

		public override int CompareTo(DataTypeReference other)
		{
			return CompareTo(DataType.CastReference(other, "other"));
		}

		public override int CompareTo(object obj)
		{
			return ComparableImpl.CompareToObject(this, obj);
		}
		#endregion // IComparable
		
		public override RangeCompare CompareToRange(DataTypeReference other)
		{
			// The reference is a single point, so the range comparison is built from the plain
			// comparison result.
			return new RangeCompare(CompareTo(DataType.CastReference(other, "other")));
		}

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte,
				new GetBytesHandler[]
				{
					GetBytes,
				});
		}

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// The length-prefixed dictionary text is what LoadReferenceFromBytes in the data type
			// reads back.
			return GetBytesUtility.GetLengthPrefixedBytesForString(m_dictionary.ToString(), aby, nOffset);
		}

		public override bool IsRange
		{
			get
			{
				return false;
			}
		}

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = this;
			refEnd = this;
		}
		
		public override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(DataType.CastReference(other, "other"));
		}
		
		public int ComparePastEndTo(ParametersDictionaryReference other)
		{
			// The past end lies just after this reference, so a tie becomes 1 and any other result
			// stands. A null other also gives 1 through CompareTo.
			int n = CompareTo(other);
			if (n != 0)
				return n;
			
			return 1;
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
		}
		
		public int ComparePastEndToPastEnd(ParametersDictionaryReference other)
		{
			// Both sides shift past their end alike, so the plain order holds.
			return CompareTo(other);
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return GetSortKey(aby, nOffset);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// Same layout as GetSortKey with OneByte in place of ZeroByte, so the past-end key
			// differs from the start key only in that marker.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.OneByte,
				new GetBytesHandler[]
				{
					GetBytes,
				});
		}

		public static bool operator ==(ParametersDictionaryReference left, ParametersDictionaryReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(ParametersDictionaryReference left, ParametersDictionaryReference right)
		{
			return !(left == right);
		}

		protected override DataType DataTypeCore
		{
			get
			{
				return DataType;
			}
		}

		internal ParametersDictionaryReference(ParametersDictionaryDataTypeBase dt, ParametersDictionary paramDict)
		{
			m_dictionary = paramDict;
			m_dt = dt;
		}

		public override string SaveToString()
		{
			return DataType.SaveReferenceToString(this);
		}
		
		private GetBytesResult GetBytes(byte[] aby, int nOffset)
		{
			// The key body is the UTF-8 bytes of the dictionary text, whose byte order matches the
			// code-point order that CompareTo uses on the saved text.
			return GetBytesUtility.CopyBytes(Encoding.UTF8.GetBytes(m_dictionary.ToString()), aby, nOffset);
		}
	}
}
