/*
 * Holds one validated date and time point with a precision unit and length, a modifier and a hint,
 * and orders and encodes it. The internal constructor checks a DateReferencePointData and copies
 * it into readonly fields. Comparisons and sort keys work either on a fresh copy from
 * GetCopyOfData or on the past-end copy from GetNextPointData, which moves the start forward by
 * PrecisionLength units of PrecisionUnit. CompareData orders by date values first and then by tie
 * rules that depend on the comparison kind. WriteBinaryKeyForData and ReadDataFromBinaryKey must
 * keep the same bit layout in step.
 */
namespace Sytato.DataTypes.Date
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.IO;
	using Sytato.Utility;

	public class DateReferencePoint : DateReference, IEquatable<DateReferencePoint>, IStandardRangedReferencePointImpl<DateReferencePoint>
	{
		private readonly DateDataType m_dataType;
		private readonly long m_year;
		private readonly int m_month;
		private readonly int m_day;
		private readonly int m_hour;
		private readonly int m_minute;
		private readonly int m_second;
		private readonly DateReferencePrecisionUnit m_precisionUnit;
		private readonly long m_precisionLength;
		private readonly DateReferenceModifier m_modifier;
		private readonly DateReferenceHint m_hint;
		private enum SortKeyKind
		{
			Start, PastEnd
		}
		private enum DataComparisonKind
		{
			StartToStart, PastEndToStart, PastEndToPastEnd
		}
		/// <summary>
		/// Days per month in a non-leap year, indexed by month number. Entry 0 is padding so that
		/// January is index 1. GetDaysInMonth returns 29 in place of the February entry in leap
		/// years.
		/// </summary>
		private static readonly ReadOnlyCollection<int> s_daysInMonth = new List<int> { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 }.CreateReadOnlyCollection();

		/// <summary>
		/// Period factories are tried in this order. GetPeriod keeps the first non-null result, and
		/// HasValidRendering rejects data for which every factory returns null.
		/// </summary>
		private static readonly ReadOnlyCollection<Func<DateReferencePointData, DatePeriodPoint>> s_pointToPeriodFuncs = new List<Func<DateReferencePointData, DatePeriodPoint>>
		{
			DatePeriodPointOrdinalYear.TryCreateFromPointData,
			DatePeriodPointCardinalYear.TryCreateFromPointData,
			DatePeriodPointSingleYear.TryCreateFromPointData,
			DatePeriodPointMonth.TryCreateFromPointData,
			DatePeriodPointDay.TryCreateFromPointData,
			DatePeriodPointTime.TryCreateFromPointData
		}.CreateReadOnlyCollection();

		#region Properties
		/// <inheritdoc/>
		public override DateDataType DataType { get { return this.m_dataType; } }

		public long Year { get { return this.m_year; } }
		public int Month { get { return this.m_month; } }
		public int Day { get { return this.m_day; } }
		public int Hour { get { return this.m_hour; } }
		public int Minute { get { return this.m_minute; } }
		public int Second { get { return this.m_second; } }
		public DateReferencePrecisionUnit PrecisionUnit { get { return this.m_precisionUnit; } }
		public long PrecisionLength { get { return this.m_precisionLength; } }
		public DateReferenceModifier Modifier { get { return this.m_modifier; } }
		public DateReferenceHint Hint { get { return this.m_hint; } }

		public DateReferenceYearQualifier YearQualifier
		{
			get
			{
				// Year 0 would also count as BC, but validation rejects it, so stored BC years are
				// always negative.
				if (this.m_year <= 0)
					return DateReferenceYearQualifier.BC;
				return DateReferenceYearQualifier.AD;
			}
		}

		public override DateReferencePoint StartPoint { get { return this; } }
		public override DateReferencePoint EndPoint { get { return this; } }

		/// <summary>
		/// True when this point's past end has the same year through second values as other's
		/// start; precision, modifier and hint are not compared. For example, 1990 with precision
		/// unit Year and length 10 has a past end of 2000, so it is adjacent before a point
		/// starting in 2000.
		/// </summary>
		public bool IsAdjacentBefore(DateReferencePoint other)
		{
			if (other == null)
				return false;

			return GetNextPointData().ValuesEqual(other.GetCopyOfData());
		}

		#endregion Properties

		#region Public Methods

		public override bool Equals(DateReference other)
		{
			return Equals(other as DateReferencePoint);
		}

		public bool Equals(DateReferencePoint other)
		{
			// Equality also requires the same DataType, and then a StartToStart comparison of
			// zero, which includes precision, modifier and hint.
			if (other == null || this.DataType != other.DataType)
				return false;
			return this.CompareTo(other) == 0;
		}

		public override int CompareTo(DateReferencePoint other)
		{
			// A null argument sorts after this point.
			if (other == null)
				return -1;
			return CompareData(this.GetCopyOfData(), other.GetCopyOfData(), DataComparisonKind.StartToStart);
		}

		public override int CompareTo(DateReferenceRange other)
		{
			if (other == null)
				return 1;

			// If this gives 0 then the range has to be greater since they don't share the same
			// start value.
			int comparison = this.CompareTo(other.StartPoint);
			if (comparison == 0)
				comparison = -1;
			return comparison;
		}

		/// <summary>
		/// A point's start and end are the same, so its single key is the start key.
		/// </summary>
		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// Points are the same start/end
			return this.GetSortKeyForKind(aby, nOffset, SortKeyKind.Start);
		}

		public override string SaveToString()
		{
			return this.DataType.SaveReferenceToString(this);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(this.m_year.GetHashCode(),
				this.m_month,
				this.m_day,
				(int)this.m_precisionUnit,
				this.m_precisionLength.GetHashCode(),
				(int)this.m_modifier,
				(int)this.m_hint);
		}

		public override int ComparePastEndTo(DateReference other)
		{
			if (other == null)
				return 1;

			return CompareData(this.GetNextPointData(), other.StartPoint.GetCopyOfData(), DataComparisonKind.PastEndToStart);
		}

		public override int ComparePastEndToPastEnd(DateReference other)
		{
			if (other == null)
				return 1;

			return CompareData(this.GetNextPointData(), other.EndPoint.GetNextPointData(), DataComparisonKind.PastEndToPastEnd);
		}

		public override bool IsRange
		{
			get { return false; }
		}

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// A point splits into itself as both the start and the end.
			refStart = this;
			refEnd = this;
		}

		/// <inheritdoc/>
		public override DatePeriod GetPeriod()
		{
			// Each factory receives its own copy of the data, so a factory cannot change this
			// point's fields.
			return s_pointToPeriodFuncs.Select(func => func(this.GetCopyOfData())).WhereNotNull().FirstOrDefault();
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return this.GetSortKeyForKind(aby, nOffset, SortKeyKind.Start);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			return this.GetSortKeyForKind(aby, nOffset, SortKeyKind.PastEnd);
		}

		#endregion Public Methods

		#region Internal Methods

		internal DateReferencePoint(DateDataType dateDataType, DateReferencePointData data)
		{
			// Validation runs before any field is set, so invalid data throws FormatException and
			// no object is built.
			ValidateData(data);
			this.m_dataType = dateDataType;
			this.m_year = data.Year;
			this.m_month = data.Month;
			this.m_day = data.Day;
			this.m_hour = data.Hour;
			this.m_minute = data.Minute;
			this.m_second = data.Second;
			this.m_precisionUnit = data.PrecisionUnit;
			this.m_precisionLength = data.PrecisionLength;
			this.m_modifier = data.Modifier;
			this.m_hint = data.Hint;
		}

		internal static bool IsLeapYear(long year)
		{
			// Gregorian rule applied to any year, including negative ones: 2000 is a leap year,
			// 1900 is not, and 1996 is.
			return year % 400 == 0 || (year % 100 != 0 && year % 4 == 0);
		}

		internal static int GetDaysInMonth(long year, int month)
		{
			// The month must be 1 to 12; index 0 would return 0, and other values fall outside the
			// table.
			if (month == 2 && IsLeapYear(year))
				return 29;
			return s_daysInMonth[month];
		}

		internal static bool IsDataValid(DateReferencePointData data)
		{
			// A non-throwing form of ValidateData with the same three checks, plus a null check.
			return data != null && AreValuesValid(data) && AreMinValuesSetForPrecision(data) && HasValidRendering(data);
		}

		internal static bool IsMonthValid(int month)
		{
			return month >= 1 && month <= 12;
		}

		internal static bool IsDayValid(int day)
		{
			// Checks only the 1 to 31 range, not the length of a particular month.
			return day >= 1 && day <= 31;
		}

		// During a Complete refactoring we may reopen this visibility.  If that
		// is the case then we should feel free to remove this comment.
		internal DateReferencePointData GetCopyOfData()
		{
			// Returns a new mutable object each time, so callers such as GetNextPointData can call
			// Add on it without changing this point.
			return new DateReferencePointData
			{
				Year = this.m_year,
				Month = this.m_month,
				Day = this.m_day,
				Hour = this.m_hour,
				Minute = this.m_minute,
				Second = this.m_second,
				PrecisionLength = this.m_precisionLength,
				PrecisionUnit = this.m_precisionUnit,
				Modifier = this.m_modifier,
				Hint = this.m_hint
			};
		}

		internal static DateReferencePoint ReadDatePointFromBits(BitReader reader, DateDataType dataType)
		{
			// The reader must be positioned at a start key, because ReadDataFromBinaryKey requires
			// the start bit.
			return new DateReferencePoint(dataType, ReadDataFromBinaryKey(reader));
		}

		GetBytesResult IStandardRangedReferencePointImpl<DateReferencePoint>.GetSortKeyCore(byte[] abyDestination, int nOffset)
		{
			throw new NotSupportedException();
		}

		/// <inheritdoc />
		WriteBitsResult IStandardRangedReferencePointImpl<DateReferencePoint>.GetSortKeyCore(BitWriter writer, ref int nAvailableBits)
		{
			// Writes the start key into the caller's writer and ignores nAvailableBits.
			return WriteBinaryKey(writer, SortKeyKind.Start);
		}

		internal WriteBitsHandler GetBinaryKeyHandler()
		{
			// Builds a handler that writes the start key of this point.
			return this.GetBinaryKeyHandler(SortKeyKind.Start);
		}
		#endregion Internal Methods

		#region Private Methods

		private static bool IsYearValidForPersistence(long year)
		{
			// The lower bound equals the offset added for sentinel 0 in WriteBinaryKeyForData, so
			// the shifted year is never negative. The upper bound is below int.MaxValue, so
			// sentinel 3 years fit in 31 bits.
			return year != 0 && year >= -1000000000000000L && year <= 2147481001L;
		}

		private static void ValidateData(DateReferencePointData data)
		{
			// The checks run in this order, and the first failing check decides which
			// FormatException message is thrown.
			if (!AreValuesValid(data))
				throw new FormatException(StringUtility.FormatInvariant("Invalid date: {0}", data));

			if (!AreMinValuesSetForPrecision(data))
				throw new FormatException(StringUtility.FormatInvariant("For this precision, more precise values must have the minimum value: {0}", data));

			if (!HasValidRendering(data))
				throw new FormatException(StringUtility.FormatInvariant("No valid rendering for: {0})", data));
		}

		private static DateReferencePointData ReadDataFromBinaryKey(BitReader reader)
		{
			var data = new DateReferencePointData();
			// A 2-bit sentinel selects how the year is stored. The values rise with the year
			// range, from 0 for the lowest years to 3 for the highest.
			int sentinel = reader.ReadInt32(2);

			switch (sentinel)
			{
			case 3:
				data.Year = reader.ReadInt32(31);
				break;
			// Stored as year + 2000 in 12 bits, covering years -2000 to 2095.
			case 2:
				data.Year = reader.ReadInt32(12) - 2000;
				break;
			// Stored as year + 1050576 in 20 bits, covering years -1050576 to -2001.
			case 1:
				data.Year = reader.ReadInt32(20) - 1050576;
				break;
			// Rebuilds the offset year from its high 19 bits and low 31 bits, then removes the
			// offset of 10^15.
			case 0:
				long savedBits = reader.ReadInt32(19);
				data.Year = (savedBits << 31) + reader.ReadInt32(31) - 1000000000000000L;
				break;
			default:
				throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid sentinel value: {0}", sentinel));
			}

			// These bit widths must match the writer: 4 bits for month, 5 for day, 5 for hour, and
			// 6 each for minute and second.
			data.Month = reader.ReadInt32(4);
			data.Day = reader.ReadInt32(5);
			data.Hour = reader.ReadInt32(5);
			data.Minute = reader.ReadInt32(6);
			data.Second = reader.ReadInt32(6);

			// Only start keys carry a 1 here and the fields that follow it, so a past-end key
			// cannot be read back.
			Verify.IsTrue(reader.ReadBit() == 1);

			// Each unary field is written as its value plus one, so one is subtracted here.
			data.PrecisionUnit = (DateReferencePrecisionUnit)(reader.ReadUnary() - 1);

			// The writer stored 12 minus the digit count. For example, a stored 10 gives an
			// exponent of 2.
			int precisionUnits = 12 - reader.ReadInt32(4);

			// Undoes the writer's 8 - shift - 1, giving the leading digit of PrecisionLength,
			// capped at 7.
			int digitsFromHighest = 8 - (reader.ReadInt32(3) + 1);

			// Only the leading digit and digit count are kept, e.g. length 300 reads back as 3
			// times 10^2, but length 950 reads back as 700.
			data.PrecisionLength = (PowLong(10, precisionUnits) * digitsFromHighest);
			// Maps the stored sort order back to a modifier, so Circa and None return to their own
			// enum values.
			data.Modifier = GetModifierForSortOrder(reader.ReadUnary() - 1);
			data.Hint = (DateReferenceHint)(reader.ReadUnary() - 1);

			return data;
		}

		private WriteBitsResult WriteBinaryKey(BitWriter writer, SortKeyKind keyKind)
		{
			// A start key encodes this point's own values; a past-end key encodes the values after
			// its span.
			return WriteBinaryKeyForData(keyKind == SortKeyKind.Start ? this.GetCopyOfData() : this.GetNextPointData(), writer, keyKind);
		}

		private static WriteBitsResult WriteBinaryKeyForData(DateReferencePointData data, BitWriter writer, SortKeyKind keyKind)
		{
			// The starting position is recorded so that the number of bits written can be
			// returned.
			long bitPosStart = writer.BitPosition;
			if (data.Year > 2095)
			{
				// Years above 2095 are written directly in 31 bits under sentinel 3.
				writer.Write(3, 2);
				writer.Write(unchecked ((int)data.Year), 31);
			}
			else if (data.Year >= -2000)
			{
				// Years -2000 to 2095 are written as 0 to 4095, which exactly fills 12 bits.
				writer.Write(2, 2);
				writer.Write((int)(data.Year + 2000), 12);
			}
			else if (data.Year >= -1050576)
			{
				// Years -1050576 to -2001 are written as 0 to 1048575, which is the full 20-bit
				// range.
				writer.Write(1, 2);
				writer.Write((int)(data.Year + 1050576), 20);
			}
			else
			{
				// Lower years are shifted up by 10^15. The shifted value is written as its top 19
				// bits followed by its low 31 bits.
				writer.Write(0, 2);
				Verify.IsTrue(data.Year >= -1000000000000000L);
				long shiftedYear = data.Year + 1000000000000000L;
				writer.Write((int)(shiftedYear >> 31), 19);
				writer.Write((int)(shiftedYear & int.MaxValue), 31);
			}

			writer.Write(data.Month, 4);
			writer.Write(data.Day, 5);
			writer.Write(data.Hour, 5);
			writer.Write(data.Minute, 6);
			writer.Write(data.Second, 6);
			// When the date values are equal, the 0 bit places a past-end key before any start
			// key. This matches CompareData returning -1 for PastEndToStart ties.
			writer.WriteBit(keyKind == SortKeyKind.Start ? 1 : 0);

			// Past-end keys end after the marker bit; precision, modifier and hint are written
			// only for start keys.
			if (keyKind == SortKeyKind.Start)
			{
				writer.WriteUnary((int)data.PrecisionUnit + 1);

				// LogLong returns the digit count minus one, for example 2 for 300. The Verify
				// call keeps the 4-bit inverse between 1 and 12.
				int digits = LogLong(data.PrecisionLength, 10);
				Verify.IsTrue(digits < 12);
				// Fewer digits store a larger value, so longer lengths get smaller keys. This
				// matches CompareData, which puts the longer length first.
				int inverse = (12 - digits);
				writer.Write(inverse, 4);

				// Leading digit of the length, capped at 7 so 8 - shift - 1 fits in 3 bits; 8 and 9
				// are stored as 7.
				int shift = (int)(data.PrecisionLength / PowLong(10, digits));
				if (shift > 7)
					shift = 7;
				shift = 8 - shift;
				writer.Write(shift - 1, 3);

				// Modifiers are written in sort order, with Circa before None, to match
				// CompareData.
				writer.WriteUnary(GetSortOrderForModifier(data.Modifier) + 1);
				writer.WriteUnary((int)data.Hint + 1);
			}
			// Reports how many bits were written, measured from the position recorded at the
			// start.
			return new WriteBitsResult((int)(writer.BitPosition - bitPosStart), true);
		}

		/// <summary>
		/// Basically a log function that we can't calculate with base e or 2 that is exact.  We
		/// want exact precision.
		/// </summary>
		/// <param name="number">The number whose logarithm is taken.</param>
		/// <param name="baseNumber">The base of a logarithm that is raised to the power of to generate number.
		/// e.g. 10^(LogLong(val, 10)) = val</param>
		/// <returns>The logarithm raised to the power of...</returns>
		private static int LogLong(long number, int baseNumber)
		{
			int result = 0;
			long end = number;
			long baseLong = baseNumber;

			// Trace for 950: end becomes 95 and then 9, so the loop stops with a result of 2.
			// Numbers below the base return 0.
			while (end >= baseNumber)
			{
				result++;
				end = number / baseLong;
				baseLong *= baseNumber;
			}
			return result;
		}

		private static long PowLong(long number, int power)
		{
			// Uses repeated multiplication; a power of zero or below returns 1.
			long result = 1;
			while (power > 0)
			{
				result *= number;
				power--;
			}
			return result;
		}

		private static bool HasValidRendering(DateReferencePointData data)
		{
			// At least one period factory must accept the data.
			return s_pointToPeriodFuncs.Any(func => func(data) != null);
		}

		/// <summary>
		/// Tests the validity of the data passed in as a parameter
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private static bool AreValuesValid(DateReferencePointData data)
		{
			// Each field is checked against its own range only; the day is not checked against the
			// length of the month.
			return IsYearValidForPersistence(data.Year) && IsMonthValid(data.Month) && IsDayValid(data.Day) && data.Hour >= 0 && data.Hour <= 23 && data.Minute >= 0 && data.Minute <= 59 && data.Second >= 0 && data.Second <= 59;
		}

		private static bool AreMinValuesSetForPrecision(DateReferencePointData data)
		{
			// Every field finer than the precision unit must hold its minimum value. For example,
			// precision Month with Day 1 at 00:00:00 passes, but Day 2 fails. Any precision unit
			// not listed returns false.
			if (data.PrecisionUnit == DateReferencePrecisionUnit.Year && data.Month == 1 && data.Day == 1 && data.Hour == 0 && data.Minute == 0 && data.Second == 0)
				return true;

			if (data.PrecisionUnit == DateReferencePrecisionUnit.Month && data.Day == 1 && data.Hour == 0 && data.Minute == 0 && data.Second == 0)
				return true;

			if (data.PrecisionUnit == DateReferencePrecisionUnit.Day && data.Hour == 0 && data.Minute == 0 && data.Second == 0)
				return true;

			if (data.PrecisionUnit == DateReferencePrecisionUnit.Hour && data.Minute == 0 && data.Second == 0)
				return true;

			if (data.PrecisionUnit == DateReferencePrecisionUnit.Minute && data.Second == 0)
				return true;

			if (data.PrecisionUnit == DateReferencePrecisionUnit.Second)
				return true;

			return false;
		}

		private static int CompareData(DateReferencePointData left, DateReferencePointData right, DataComparisonKind kind)
		{
			if (left == null)
				throw new ArgumentNullException("left");

			if (right == null)
				throw new ArgumentNullException("right");

			// Date values decide the order first; the kind only breaks ties.
			int compare = left.CompareValuesTo(right);
			if (compare != 0)
				return compare;

			if (kind == DataComparisonKind.StartToStart)
			{
				// There are four main criteria that need to be sorted here
				// PrecisionUnit - UNIT < Unit since we are sorting an open set starting at the Unit
				// PrecisionLength - break ties with higher sorted first since we are still working with
				//                   open sets starting at the higher value
				// Modifier - Just sort by priority
				// Hint - Just sort by priority

				compare = left.PrecisionUnit.CompareTo(right.PrecisionUnit);
				if (compare != 0)
					return compare;

				// Reverse the sort on this
				compare = left.PrecisionLength.CompareTo(right.PrecisionLength);
				// For example, at the same start a length of 10 sorts before a length of 1.
				if (compare != 0)
					return -compare;

				// Compares the mapped sort orders, so Circa sorts before None and both sort before
				// the other modifiers.
				compare = GetSortOrderForModifier(left.Modifier).CompareTo(GetSortOrderForModifier(right.Modifier));
				if (compare != 0)
					return compare;

				compare = left.Hint.CompareTo(right.Hint);
				return compare;
			}
			else if (kind == DataComparisonKind.PastEndToStart)
			{
				// If these start points are the same, this has to be earlier since the 
				// PastEnd is open.
				return -1;
			}
			else if (kind == DataComparisonKind.PastEndToPastEnd)
			{
				// They have the same past end point so they're equal as far as we are concerned
				return 0;
			}
			else
			{
				throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown DataComparisonKind:{0}", kind));
			}
		}

		/// <summary>
		/// The next two methods (GetSortOrderForModifier and GetModifierForSortOrder) make
		/// a particular order of sorts.  The desired sort order is Circa, None, then the
		/// remaining modifiers. This method performs the conversion.
		/// </summary>
		/// <param name="modifier">DateReferenceModifier enumerated value.
		/// Reversed by: GetModifierForSortOrder.</param>
		/// <returns>The sort order for the date reference modifier. Circa first, then None, then the others.</returns>
		private static int GetSortOrderForModifier(DateReferenceModifier modifier)
		{
			if (modifier == DateReferenceModifier.Circa)
				return 0;
			if (modifier == DateReferenceModifier.None)
				return 1;

			return (int)modifier;
		}

		private static DateReferenceModifier GetModifierForSortOrder(int modifierSortOrder)
		{
			// The reverse of GetSortOrderForModifier: 0 and 1 swap back to Circa and None, and
			// other values cast directly to the enum.
			switch (modifierSortOrder)
			{
				case 1:
				return DateReferenceModifier.None;
				case 0:
				return DateReferenceModifier.Circa;
				default:
				return (DateReferenceModifier)modifierSortOrder;
			}
		}

		internal DateReferencePointData GetNextPointData()
		{
			// The copy is moved forward by one span. For example, day precision with length 1 on
			// 31 January becomes 1 February, because Add carries a month and resets the day to 1.
			DateReferencePointData nextPointData = this.GetCopyOfData();

			nextPointData.Add(this.m_precisionLength, this.m_precisionUnit);

			return nextPointData;
		}

		private WriteBitsHandler GetBinaryKeyHandler(SortKeyKind kind)
		{
			// The lambda captures this point and the key kind, and ignores nAvailableBits.
			return (BitWriter writer, ref int nAvailableBits) => this.WriteBinaryKey(writer, kind);
		}

		private GetBytesResult GetSortKeyForKind(byte[] aby, int nOffset, SortKeyKind kind)
		{
			var writer = this.GetBinaryKeyHandler(kind);
			// A null buffer means measure only: the key is written to a scratch stream and only
			// its byte length is returned.
			if (null == aby)
			{
				int nBits = 0;
				using (var memoryStream = new MemoryStream())
				using (var bitWriter = new BitWriter(memoryStream, Ownership.None))
				{
					var result = WriteBitsUtility.WriteBits(bitWriter, ref nBits, writer, 0, 1);
					// Bits are rounded up to whole bytes. For example, 50 bits gives (49 / 8) + 1
					// = 7 bytes.
					return new GetBytesResult((result.Length - 1) / 8 + 1, result.Success);
				}
			}
			else
			{
				// The bit budget is the space left in the caller's buffer after nOffset.
				int nBits = (aby.Length - nOffset) * 8;
				using (var memoryStream = new MemoryStream(aby.Length - nOffset))
				using (var bitWriter = new BitWriter(memoryStream, Ownership.None))
				{
					WriteBitsUtility.WriteBits(bitWriter, ref nBits, writer, 0, 1);
					// Flushes before the stream is read, so everything written through the
					// BitWriter is in it.
					bitWriter.Flush();
					// Copies the encoded bytes into aby starting at nOffset and returns CopyBytes'
					// result.
					return GetBytesUtility.CopyBytes(memoryStream.GetBufferOrArray(), 0, (int)memoryStream.Length, aby, nOffset);
				}
			}
		}
		#endregion Private Methods
	}
}
