/*
 * Immutable date value bound to one YearMonthDayDataType, with year, month and day fixed at
 * construction. Equality and ordering require the same data type instance, then compare year,
 * month and day in turn. The DataTypeReference and object overloads funnel into the typed ones.
 * The value persists as dotted text through ToData and FromData, and as bytes through SaveToBytes.
 * Its start and past-end sort keys differ only in their prefix marker, and a single date serves as
 * a range that starts and ends on itself.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    public class YearMonthDayReference : DataTypeReference, IEquatable<YearMonthDayReference>, IComparable<YearMonthDayReference>
	{
		private readonly YearMonthDayDataType m_dt;
		private readonly int m_nYear;
		private readonly int m_nMonth;
		private readonly int m_nDay;

		public YearMonthDayDataType DataType
		{
			get { return this.m_dt; }
		}

		public int Year
		{
			get { return this.m_nYear; }
		}

		public int Month
		{
			get { return this.m_nMonth; }
		}

		public int Day
		{
			get { return this.m_nDay; }
		}

		public override bool IsRange
		{
			get { return false; }
		}


		internal YearMonthDayReference(YearMonthDayDataType dt, int nYear, int nMonth, int nDay)
		{
			this.m_dt = dt;
			this.m_nYear = nYear;
			this.m_nMonth = nMonth;
			this.m_nDay = nDay;
		}

		#region Load/Save references

		internal static YearMonthDayReference FromData(YearMonthDayDataType dt, string strData)
		{
			YearMonthDayReference reference;
			// Splits on '.' only, and any failure becomes a FormatException quoting the input.
			if (!TryFromString(dt, strData, '.', out reference))
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));

			return reference;
		}

		internal string ToData()
		{
			// Writes the numbers unpadded: year 7, month 3, day 5 gives '7.3.5', which
			// TryFromString splits back.
			return string.Join(".", new string[] { 
				m_nYear.ToString(),
				m_nMonth.ToString(),
				m_nDay.ToString() });
		}

		#endregion

		#region IEquatable<YearMonthDayReference>

		public bool Equals(YearMonthDayReference other)
		{
			// Null, and references of another data type instance, are never equal. GetHashCode
			// leaves the data type out, which values that are equal still share.
			if (other == null)
				return false;

			if (this.DataType != other.DataType)
				return false;

			return
				this.m_nYear == other.m_nYear &&
				this.m_nMonth == other.m_nMonth &&
				this.m_nDay == other.m_nDay;
		}

		#endregion

		#region IEquatable<DataTypeReference>

		public override bool Equals(DataTypeReference other)
		{
			return this.Equals(other as YearMonthDayReference);
		}

		#endregion

		#region IEquatable<Object>

		public override bool Equals(object obj)
		{
			return this.Equals(obj as YearMonthDayReference);
		}

		#endregion

		#region Equality

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(
				this.m_nYear.GetHashCode(),
				this.m_nMonth.GetHashCode(),
				this.m_nDay.GetHashCode());
		}

		#endregion

		#region IComparable<YearMonthDayReference>

		/// <summary>
		/// Lexicographic order: year first, then month only on a year tie, then day only on a month
		/// tie.
		/// </summary>
		private static readonly Func<YearMonthDayReference, YearMonthDayReference, int> s_comparison =
			ComparisonUtility.CreateChainedComparison<YearMonthDayReference>(
				(left, right) => left.m_nYear.CompareTo(right.m_nYear),
				(left, right) => left.m_nMonth.CompareTo(right.m_nMonth),
				(left, right) => left.m_nDay.CompareTo(right.m_nDay));

		public int CompareTo(YearMonthDayReference other)
		{
			// A null other sorts before this, so the result is 1. A reference of a different data
			// type instance throws WrongDataTypeException.
			if (other == null)
				return 1;

			if (this.DataType != other.DataType)
				throw new WrongDataTypeException(null, "other");

			return s_comparison(this, other);
		}

		#endregion

		#region IComparable<DataTypeReference>

		public override int CompareTo(DataTypeReference other)
		{
			return this.CompareTo(this.DataType.CastReference(other, "other"));
		}

		#endregion

		#region IComparable

		public override int CompareTo(object obj)
		{
			return this.CompareTo(obj as DataTypeReference);
		}

		#endregion

		#region Range comparison

		public override RangeCompare CompareToRange(DataTypeReference other)
		{
			// A reference of another class becomes null here and therefore compares as 1.
			return new RangeCompare(CompareTo(other as YearMonthDayReference));
		}

		#endregion

		#region Parsing

		private static bool TryFromString(YearMonthDayDataType dt, string strData, char chSplit, out YearMonthDayReference reference)
		{
			reference = null;

			string[] aszParts = strData.Split(new char[] { chSplit }, 3, StringSplitOptions.None);
			if (aszParts.Length != 3)
				return false;

			int nYear;
			int nMonth;
			int nDay;
			if (int.TryParse(aszParts[0], out nYear) && int.TryParse(aszParts[1], out nMonth) && int.TryParse(aszParts[2], out nDay))
			{
				reference = dt.TryCreateReference(nYear, nMonth, nDay);
			}

			return reference != null;
		}

		#endregion

		#region IDataTypeReference

		public override string SaveToString()
		{
			return this.DataType.SaveReferenceToString(this);
		}

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// The year goes through Convert.ToUInt16, and month and day through Convert.ToByte. A
			// negative year or one above 65535 throws OverflowException, as does a month or day
			// outside 0–255.
			return GetBytesUtility.JoinBytes(aby, nOffset,
				null, null, null, // prefix
				GetBytesUtility.CreateHandler(BitConverter.GetBytes(Convert.ToUInt16(this.m_nYear))),
				GetBytesUtility.CreateHandler(new byte[] { Convert.ToByte(this.m_nMonth) }),
				GetBytesUtility.CreateHandler(new byte[] { Convert.ToByte(this.m_nDay) }));
		}

		/// <summary>
		/// A single date is a range whose start and end are both this reference.
		/// </summary>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			refStart = this;
			refEnd = this;
		}

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// Uses the same fields as SaveToBytes behind a ZeroByte prefix marker.
			// GetPastEndSortKey uses OneByte instead, and GetStartSortKey reuses this key.
			return GetBytesUtility.JoinBytes(aby, nOffset,
				null, null, DataTypeAlgorithms.ZeroByte, // prefix
				GetBytesUtility.CreateHandler(BitConverter.GetBytes(Convert.ToUInt16(this.m_nYear))),
				GetBytesUtility.CreateHandler(new byte[] { Convert.ToByte(this.m_nMonth) }),
				GetBytesUtility.CreateHandler(new byte[] { Convert.ToByte(this.m_nDay) }));
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			return GetBytesUtility.JoinBytes(aby, nOffset,
				null, null, DataTypeAlgorithms.OneByte, // prefix
				GetBytesUtility.CreateHandler(BitConverter.GetBytes(Convert.ToUInt16(this.m_nYear))),
				GetBytesUtility.CreateHandler(new byte[] { Convert.ToByte(this.m_nMonth) }),
				GetBytesUtility.CreateHandler(new byte[] { Convert.ToByte(this.m_nDay) }));
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return this.GetSortKey(aby, nOffset);
		}

		public override int ComparePastEndTo(DataTypeReference other)
		{
			return this.ComparePastEndTo(other as YearMonthDayReference);
		}

		public int ComparePastEndTo(YearMonthDayReference other)
		{
			// The past-end point of this date follows the date itself. Dates that differ compare
			// by date, and an equal date gives 1.
			int nCompare = this.CompareTo(other);
			if (nCompare != 0)
				return nCompare;

			return 1;
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return this.ComparePastEndToPastEnd(other as YearMonthDayReference);
		}

		public int ComparePastEndToPastEnd(YearMonthDayReference other)
		{
			// Past-end points of two dates order exactly as the dates do.
			return this.CompareTo(other);
		}

		#endregion

		protected override DataType DataTypeCore
		{
			get { return this.DataType; }
		}
	}
}
