/*
 * Represents one validated date or time point with a precision span, a modifier and a hint, and
 * encodes it as an order-preserving bit key. Construction goes through ValidateData, which checks
 * field ranges, minimum values below the precision unit and at least one period rendering before
 * any field is set. Comparisons and past-end queries work on mutable DateReferencePointData
 * copies: GetCopyOfData gives the start and GetNextPointData advances it by the precision span.
 * WriteBinaryKeyForData writes sort keys and ReadDataFromBinaryKey reads them back, so both must
 * keep the same field order and bit widths. GetPeriod maps a point to the first period type in
 * s_pointToPeriodFuncs that accepts its data.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Security.Permissions;
using System.Text;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    namespace Date
    {

        /// <summary>
        /// Instances never change after construction; Add and GetNextPointByPeriod return new
        /// points instead.
        /// </summary>
        [Serializable]
        public class DateReferencePoint : DateReference, IEquatable<DateReferencePoint>,
                                          IStandardRangedReferencePointImpl<DateReferencePoint>
        {
            /// <summary>
            /// Year bounds enforced by IsYearValidForPersistence, which also rejects year zero.
            /// </summary>
            public const long MinYear = -1000000000000000L;
            public const long MaxYear = 2147481001;
            public const int MinMonth = 1;
            public const int MaxMonth = 12;
            public const int MinDay = 1;
            public const int MaxDay = 31;

            public const int MinHour = 0;
            public const int MaxHour = 23;
            public const int MinMinute = 0;
            public const int MaxMinute = 59;
            public const int MinSecond = 0;
            public const int MaxSecond = 59;

            /// <summary>
            /// Derived counts: 10 decades per century, 6 months per half year, 3 per quarter and so
            /// 4 quarters per year.
            /// </summary>
            public const int YearsInMillennium = 1000;
            public const int YearsInHalfMillennium = YearsInMillennium/2;
            public const int YearsInCentury = 100;
            public const int YearsInHalfCentury = YearsInCentury/2;
            public const int MonthsInYear = 12;
            public const int HoursInDay = 24;
            public const int MinutesInHour = 60;
            public const int SecondsInMinute = 60;
            public const int YearsInDecade = 10;
            public const int MaxDecadeInCentury = YearsInCentury / YearsInDecade;
            public const int MonthsInHalfYear = MonthsInYear/2;
            public const int MonthsInQuarterYear = MonthsInYear/4;
            public const int QuartersInWhole = MonthsInYear/MonthsInQuarterYear;
            /// <summary>
            /// First month of each three-month quarter, 1, 4, 7 and 10, labelled by
            /// northern-hemisphere season.
            /// </summary>
            public const int MonthForWinterSeasonNorth = 1;
            public const int MonthForSpringSeasonNorth = 4;
            public const int MonthForSummerSeasonNorth = 7;
            public const int MonthForFallSeasonNorth = 10;

            private const int c_monthOfFebruary = 2;
            private const int c_daysInFebruaryLeapYear = 29;

            /// <summary>
            /// Indexed directly by month number, so slot 0 is a placeholder. February holds 28, and
            /// GetDaysInMonth substitutes 29 in leap years.
            /// </summary>
            private static readonly ReadOnlyCollection<int> s_daysInMonth = ListUtility.CreateReadOnlyCollection(
                new[]
                    {
                        0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31
                    });

            /// <summary>
            /// Bit widths for the time fields in the binary key: 4 bits hold months up to 12, 5
            /// bits hold days up to 31 and hours up to 23, and 6 bits hold minutes and seconds up
            /// to 59.
            /// </summary>
            private const int c_monthBits = 4;
            private const int c_dayBits = 5;
            private const int c_hourBits = 5;
            private const int c_minuteBits = 6;
            private const int c_secondBits = 6;

            /// <summary>
            /// Two-bit prefix that selects how the year is encoded. Values rise with the year
            /// ranges they cover, so a bitwise key comparison orders the earliest range first and
            /// the latest last.
            /// </summary>
            private const int c_latestRangeSentinel = 3;
            private const int c_coreRangeSentinel = 2;
            private const int c_earlierRangeSentinel = 1;
            private const int c_earliestRangeSentinel = 0;

            private const int c_sentinelBits = 2;
            /// <summary>
            /// Offset width per range. The core range stores year minus -2000 in 12 bits, covering
            /// -2000 to 2095 (offsets 0 to 4095). The earlier range stores year minus -1050576 in
            /// 20 bits, covering -1050576 to -2001 (offsets 0 to 1048575). Years above 2095 are
            /// written directly in 31 bits.
            /// </summary>
            private const int c_coreRangeBits = 12;
            private const int c_earlierRangeBits = 20;
            private const int c_latestRangeBits = 31;
            private const int c_minCoreRange = -2000;
            private const int c_maxCoreRange = 2095;
            private const int c_minEarlierRange = -1050576;

            /// <summary>
            /// Years below the earlier range are stored as year minus MinYear. That offset is split
            /// into a 19-bit upper part and a 31-bit lower part, written upper first so the key
            /// still orders by year.
            /// </summary>
            private const int c_largeBcYearUpperBits = c_latestRangeBits - c_coreRangeBits;
            private const int c_largeBcYearLowerBits = c_latestRangeBits;
            private const long c_largeBcYearLowerMask = (1L << c_largeBcYearLowerBits) - 1;
            /// <summary>
            /// Precision length is encoded as a power of ten below 12, stored reversed in 4 bits,
            /// plus a leading coefficient clamped to 8, stored reversed in 3 bits.
            /// </summary>
            private const int c_maxPrecisionPower = 12;
            private const int c_precisionPowerBits = 4;
            private const int c_precisionCoefficientBits = 3;
            private const int c_maxPrecisionCoefficient = 8;

            /// <summary>
            /// Period factories are tried in this order, and each returns null when the data does
            /// not fit its shape. GetPeriod takes the first non-null result and HasValidRendering
            /// requires at least one, so reordering changes which period a point maps to.
            /// </summary>
            private static readonly ReadOnlyCollection<Func<DateReferencePointData, DatePeriodPoint>>
                s_pointToPeriodFuncs =
                    ListUtility.CreateReadOnlyCollection(new Func<DateReferencePointData, DatePeriodPoint>[] {
                                                                DatePeriodPointOrdinalYear.TryCreateFromPointData, 
                                                                DatePeriodPointCardinalYear.TryCreateFromPointData, 
                                                                DatePeriodPointSingleYear.TryCreateFromPointData,
                                                                DatePeriodPointMonth.TryCreateFromPointData, 
                                                                DatePeriodPointDay.TryCreateFromPointData,
                                                                DatePeriodPointTime.TryCreateFromPointData
                                                            });

            /// <summary>
            /// Start writes the point's own data together with its precision fields. PastEnd writes
            /// the data advanced by the precision span and stops after the kind bit.
            /// </summary>
            private enum SortKeyKind
            {
                Start,
                PastEnd
            }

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

            /// <summary>
            /// Validation runs before any field is assigned, so invalid data throws FormatException
            /// and no instance results. Values are copied out of data; the object itself is not
            /// kept.
            /// </summary>
            internal DateReferencePoint(DateDataType dateDataType, DateReferencePointData data)
            {
                ValidateData(data);

                m_dataType = dateDataType;
                m_year = data.Year;
                m_month = data.Month;
                m_day = data.Day;
                m_hour = data.Hour;
                m_minute = data.Minute;
                m_second = data.Second;
                m_precisionUnit = data.PrecisionUnit;
                m_precisionLength = data.PrecisionLength;
                m_modifier = data.Modifier;
                m_hint = data.Hint;
            }

            public override DateDataType DataType
            {
                get { return m_dataType; }
            }

            public long Year
            {
                get { return m_year; }
            }

            public int Month
            {
                get { return m_month; }
            }

            public int Day
            {
                get { return m_day; }
            }

            public int Hour
            {
                get { return m_hour; }
            }

            public int Minute
            {
                get { return m_minute; }
            }

            public int Second
            {
                get { return m_second; }
            }

            public DateReferencePrecisionUnit PrecisionUnit
            {
                get { return m_precisionUnit; }
            }
            
            public long PrecisionLength
            {
                get { return m_precisionLength; }
            }

            public DateReferenceModifier Modifier
            {
                get { return m_modifier; }
            }

            public DateReferenceHint Hint
            {
                get { return m_hint; }
            }

            /// <summary>
            /// Year zero never passes validation, so positive years are AD and negative years are
            /// BC.
            /// </summary>
            public DateReferenceYearQualifier YearQualifier { get { return m_year > 0 ? DateReferenceYearQualifier.AD : DateReferenceYearQualifier.BC; } }

            public override DateReferencePoint StartPoint
            {
                get { return this; }
            }

            public override DateReferencePoint EndPoint
            {
                get { return this; }
            }

            /// <summary>
            /// True when stepping this point forward by its own precision span gives data that
            /// ValuesEqual matches against other's data. Null gives false.
            /// </summary>
            public bool IsAdjacentBefore(DateReferencePoint other)
            {
                if (ReferenceEquals(other, null))
                {
                    return false;
                }

                return GetNextPointData().ValuesEqual(other.GetCopyOfData());
            }

            /// <summary>
            /// Checks both directions, so the result does not depend on argument order; null gives
            /// false.
            /// </summary>
            public bool IsAdjacent(DateReferencePoint other)
            {
                if (ReferenceEquals(other, null))
                {
                    return false;
                }

                return IsAdjacentBefore(other) || other.IsAdjacentBefore(this);
            }

            /// <summary>
            /// Gregorian rule: divisible by 400, or by 4 but not by 100, so 2000 is a leap year and
            /// 1900 is not. The C# remainder keeps the sign, so negative years use the same test
            /// and -4 counts as leap.
            /// </summary>
            internal static bool IsLeapYear(long year)
            {
                return year % 400 == 0 || (year % 100 != 0 && year % 4 == 0);
            }

            /// <summary>
            /// Only February varies. Months 1 to 12 index the table, month 0 returns the
            /// placeholder 0, and values outside 0 to 12 throw from the collection indexer.
            /// </summary>
            internal static int GetDaysInMonth(long year, int month)
            {
                if (month == c_monthOfFebruary && IsLeapYear(year))
                {
                    return c_daysInFebruaryLeapYear;
                }
                else
                {
                    return s_daysInMonth[month];
                }
            }

            /// <summary>
            /// Works on a copy, so this point stays unchanged. A negative value throws. A result
            /// that fails IsDataValid, for example a year beyond MaxYear, yields null instead of an
            /// exception.
            /// </summary>
            internal DateReferencePoint Add(int value, DateReferencePrecisionUnit unit)
            {
                if (value < 0)
                {
                    throw new ArgumentException(@"value must be non-negative.", "value");
                }

                DateReferencePointData copy = GetCopyOfData();
                copy.Add(value, unit);

                if (!IsDataValid(copy))
                {
                    return null;
                }

                return new DateReferencePoint(DataType, copy);
            }

            /// <summary>
            /// Non-throwing counterpart of ValidateData: the same three checks plus a null test,
            /// for callers that map invalid results to null.
            /// </summary>
            internal static bool IsDataValid(DateReferencePointData data)
            {
                return data != null && AreValuesValid(data) && AreMinValuesSetForPrecision(data) &&
                       HasValidRendering(data);
            }

            internal static bool IsMonthValid(int month)
            {
                return month >= MinMonth && month <= MaxMonth;
            }

            internal static bool IsDayValid(int day)
            {
                return day >= MinDay && day <= MaxDay;
            }

            /// <summary>
            /// Returns a fresh mutable data object on each call, so callers such as Add and
            /// GetNextPointData can change it without affecting this point.
            /// </summary>
            internal DateReferencePointData GetCopyOfData()
            {
                return new DateReferencePointData
                {
                    Year = m_year,
                    Month = m_month,
                    Day = m_day,
                    Hour = m_hour,
                    Minute = m_minute,
                    Second = m_second,
                    PrecisionLength = m_precisionLength,
                    PrecisionUnit = m_precisionUnit,
                    Modifier = m_modifier,
                    Hint = m_hint
                };
            }

            /// <summary>
            /// Decodes a start key written by WriteBinaryKeyForData; the constructor then validates
            /// the decoded data again.
            /// </summary>
            internal static DateReferencePoint ReadDatePointFromBits(BitReader reader, DateDataType dataType)
            {
                return new DateReferencePoint(dataType, ReadDataFromBinaryKey(reader));
            }

            /// <summary>
            /// Streaming constructor paired with GetObjectData. The data type is resolved by name
            /// through DataTypeManager and must exist, and every key here must match the keys
            /// written there.
            /// </summary>
            [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
            private DateReferencePoint(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
                m_dataType = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as DateDataType;
                Verify.IsNotNull(m_dataType);

                m_year = info.GetInt64("year");
                m_month = info.GetInt32("month");
                m_day = info.GetInt32("day");
                m_hour = info.GetInt32("hour");
                m_minute = info.GetInt32("minute");
                m_second = info.GetInt32("second");

                m_precisionUnit = (DateReferencePrecisionUnit)info.GetInt32("precisionUnit");
                m_precisionLength = info.GetInt64("precisionLength");

                m_modifier = (DateReferenceModifier)info.GetInt32("modifier");
                m_hint = (DateReferenceHint)info.GetInt32("hint");
            }

            /// <summary>
            /// Stores the data type by name rather than as an object, plus every field under the
            /// keys the streaming constructor reads. Enum fields are read back there as Int32 and
            /// cast.
            /// </summary>
            [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                base.GetObjectData(info, context);

                info.AddValue("dt", DataType.Name);
                info.AddValue("year", m_year);
                info.AddValue("month", m_month);
                info.AddValue("day", m_day);
                info.AddValue("hour", m_hour);
                info.AddValue("minute", m_minute);
                info.AddValue("second", m_second);
                info.AddValue("precisionUnit", m_precisionUnit);
                info.AddValue("precisionLength", m_precisionLength);
                info.AddValue("modifier", m_modifier);
                info.AddValue("hint", m_hint);
            }

            /// <summary>
            /// Points of different data types are never equal. Otherwise equality means CompareTo
            /// returns 0, which also requires matching precision, modifier and hint.
            /// </summary>
            public bool Equals(DateReferencePoint other)
            {
                if (ReferenceEquals(other, null) || DataType != other.DataType)
                {
                    return false;
                }

                return CompareTo(other) == 0;
            }

            public override bool Equals(DateReference other)
            {
                return Equals(other as DateReferencePoint);
            }

            /// <summary>
            /// A null argument gives -1, so a point orders before null. Otherwise CompareData with
            /// StartToStart compares values first, then precision unit, precision length (larger
            /// first), modifier order and hint.
            /// </summary>
            public override int CompareTo(DateReferencePoint other)
            {
                if (ReferenceEquals(other, null))
                {
                    return -1;
                }

                return CompareData(GetCopyOfData(), other.GetCopyOfData(), DataComparisonKind.StartToStart);
            }

            /// <summary>
            /// Compares against the range's start point. A tie becomes -1, so a point sorts before
            /// a range that starts at the same place. Null gives 1.
            /// </summary>
            public override int CompareTo(DateReferenceRange other)
            {
                if (ReferenceEquals(other, null))
                {
                    return 1;
                }

                int comparison = CompareTo(other.StartPoint);

                if (comparison == 0)
                {
                    comparison = -1;
                }

                return comparison;
            }

            /// <summary>
            /// Produces the same key as GetStartSortKey.
            /// </summary>
            public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
            {
                return GetSortKeyForKind(aby, nOffset, SortKeyKind.Start);
            }

            public override string SaveToString()
            {
                return DataType.SaveReferenceToString(this);
            }

            /// <summary>
            /// Hash combines year, month, day, precision unit and length, modifier and hint; hour,
            /// minute, second and data type are not included.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCodeUtility.CombineHashCodes(m_year.GetHashCode(),
                                                        m_month,
                                                        m_day,
                                                        (int)m_precisionUnit,
                                                        m_precisionLength.GetHashCode(),
                                                        (int)m_modifier,
                                                        (int)m_hint);
            }

            /// <summary>
            /// Compares this point's past-end data (its start advanced by the precision span) with
            /// other's start. Equal values give -1, so a point that ends where other begins sorts
            /// before it.
            /// </summary>
            public override int ComparePastEndTo(DateReference other)
            {
                if (ReferenceEquals(other, null))
                {
                    return 1;
                }

                return CompareData(GetNextPointData(), other.StartPoint.GetCopyOfData(), DataComparisonKind.PastEndToStart);
            }

            /// <summary>
            /// Both sides use past-end data, and equal values give 0; precision, modifier and hint
            /// are not consulted.
            /// </summary>
            public override int ComparePastEndToPastEnd(DateReference other)
            {
                if (ReferenceEquals(other, null))
                {
                    return 1;
                }

                return CompareData(GetNextPointData(), other.EndPoint.GetNextPointData(), DataComparisonKind.PastEndToPastEnd);
            }

            public override bool IsRange
            {
                get { return false; }
            }

            /// <summary>
            /// A point is its own start and its own end.
            /// </summary>
            public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
            {
                refStart = this;
                refEnd = this;
            }

            /// <summary>
            /// Returns null when no factory accepts the data; points built through the data
            /// constructor have already passed that check in HasValidRendering.
            /// </summary>
            public override DatePeriod GetPeriod()
            {
                return s_pointToPeriodFuncs.Select(func => func(GetCopyOfData())).WhereNotNull().FirstOrDefault();
            }

            /// <summary>
            /// Steps to the period after this point's period and converts it back to point data.
            /// Returns null when there is no next period or its data fails IsDataValid.
            /// </summary>
            public DateReferencePoint GetNextPointByPeriod()
            {
                var dataTypePeriodPoint = (DatePeriodPoint) GetPeriod();
                DatePeriodPoint nextPoint = dataTypePeriodPoint.GetNextPeriod();
                DateReferencePointData nextPointData = nextPoint != null ? nextPoint.ToPointData() : null;
                if(nextPointData == null || !IsDataValid(nextPointData))
                {
                    return null;
                }

                return new DateReferencePoint(m_dataType, nextPointData);
            }

            public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
            {
                return GetSortKeyForKind(aby, nOffset, SortKeyKind.Start);
            }

            public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
            {
                return GetSortKeyForKind(aby, nOffset, SortKeyKind.PastEnd);
            }

            /// <summary>
            /// This byte-array form is not supported; sort keys come from the BitWriter overload
            /// below or from GetSortKeyForKind.
            /// </summary>
            GetBytesResult IStandardRangedReferencePointImpl<DateReferencePoint>.GetSortKeyCore(byte[] abyDestination,
                                                                                                int nOffset)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Writes the start key; nAvailableBits is not consulted.
            /// </summary>
            WriteBitsResult IStandardRangedReferencePointImpl<DateReferencePoint>.GetSortKeyCore(BitWriter writer,
                                                                                                 ref int nAvailableBits)
            {
                return WriteBinaryKey(writer, SortKeyKind.Start);
            }

            /// <summary>
            /// Returns a handler that writes this point's start key when invoked.
            /// </summary>
            internal WriteBitsHandler GetBinaryKeyHandler()
            {
                return GetBinaryKeyHandler(SortKeyKind.Start);
            }

            /// <summary>
            /// Zero is excluded, so the year sequence runs -1 then 1.
            /// </summary>
            private static bool IsYearValidForPersistence(long year)
            {
                return year != 0 && year >= MinYear && year <= MaxYear;
            }

            /// <summary>
            /// Checks run in order and each throws FormatException with its own message: field
            /// ranges first, then minimum values below the precision unit, then at least one period
            /// rendering.
            /// </summary>
            private static void ValidateData(DateReferencePointData data)
            {
                if (!AreValuesValid(data))
                {
                    throw new FormatException(StringUtility.FormatInvariant("Invalid date: {0}", data));
                }

                if (!AreMinValuesSetForPrecision(data))
                {
                    throw new FormatException(StringUtility.FormatInvariant(
                        "For this precision, more precise values must have the minimum value: {0}", data));
                }

                if (!HasValidRendering(data))
                {
                    throw new FormatException(StringUtility.FormatInvariant("No valid rendering for: {0})", data));
                }
            }

            /// <summary>
            /// Mirrors WriteBinaryKeyForData field by field: sentinel and year offset, the five
            /// time fields, the kind bit, then precision unit, precision length, modifier and hint.
            /// Only start keys can be decoded, because past-end keys stop after the kind bit.
            /// </summary>
            private static DateReferencePointData ReadDataFromBinaryKey(BitReader reader)
            {
                var data = new DateReferencePointData();

                const int yearSentinelBits = c_sentinelBits;
                int sentinel = reader.ReadInt32(yearSentinelBits);

                // Each branch undoes the offset applied when writing. For example, core sentinel 2
                // with a stored value of 4000 gives year 4000 + (-2000) = 2000.
                switch (sentinel)
                {
                    case c_latestRangeSentinel:
                        data.Year = reader.ReadInt32(c_latestRangeBits);
                        break;

                    case c_coreRangeSentinel:
                        data.Year = reader.ReadInt32(c_coreRangeBits) + c_minCoreRange;
                        break;

                    case c_earlierRangeSentinel:
                        data.Year = reader.ReadInt32(c_earlierRangeBits) + c_minEarlierRange;
                        break;

                    case c_earliestRangeSentinel:
                        data.Year = ((long) reader.ReadInt32(c_largeBcYearUpperBits)
                                     << c_largeBcYearLowerBits) + reader.ReadInt32(c_largeBcYearLowerBits) + MinYear;
                        break;

                    default:
                        throw new InvalidOperationException(StringUtility.FormatInvariant(
                            "Invalid sentinel value: {0}", sentinel));
                }

                data.Month = reader.ReadInt32(c_monthBits);
                data.Day = reader.ReadInt32(c_dayBits);
                data.Hour = reader.ReadInt32(c_hourBits);
                data.Minute = reader.ReadInt32(c_minuteBits);
                data.Second = reader.ReadInt32(c_secondBits);

                // The kind bit must be 1, the Start marker.
                Verify.IsTrue(reader.ReadBit() == 1);

                // Unary fields were written as value + 1, so 1 is subtracted here.
                data.PrecisionUnit = (DateReferencePrecisionUnit)(BitUtility.ReadUnary(reader) - 1);

                // Both precision parts were stored reversed. Stored power 11 and stored
                // coefficient 5 give power 12 - 11 = 1 and coefficient 8 - 6 = 2, so length 10 * 2
                // = 20.
                int precisionPower = c_maxPrecisionPower - reader.ReadInt32(c_precisionPowerBits);
                int precisionCoefficient = c_maxPrecisionCoefficient - (reader.ReadInt32(c_precisionCoefficientBits) + 1);
                data.PrecisionLength = PowLong(10, precisionPower)*precisionCoefficient;

                data.Modifier = GetModifierForSortOrder(BitUtility.ReadUnary(reader) - 1);
                data.Hint = (DateReferenceHint)(BitUtility.ReadUnary(reader) - 1);

                return data;
            }

            /// <summary>
            /// PastEnd keys encode the data advanced by the precision span, so a point's past-end
            /// key lines up with the start key of whatever begins there.
            /// </summary>
            private WriteBitsResult WriteBinaryKey(BitWriter writer, SortKeyKind keyKind)
            {
                DateReferencePointData data = keyKind == SortKeyKind.Start ? GetCopyOfData() : GetNextPointData();
                return WriteBinaryKeyForData(data, writer, keyKind);
            }

            /// <summary>
            /// The year encoding is chosen by range, and each sentinel is larger than those of
            /// lower ranges. Bitwise key order therefore follows year order before the
            /// month-to-second fields are compared.
            /// </summary>
            private static WriteBitsResult WriteBinaryKeyForData(DateReferencePointData data, BitWriter writer, SortKeyKind keyKind)
            {
                long startPosition = writer.BitPosition;

                const int coreRangeSentinelBit = c_coreRangeSentinel;
                const int earlierRangeSentinelBit = c_earlierRangeSentinel;
                const int earliestRangeSentinelBit = c_earliestRangeSentinel;

                // Years above 2095 are written as a plain 31-bit int, and MaxYear is below 2^31.
                if (data.Year > c_maxCoreRange)
                {
                    writer.Write(c_latestRangeSentinel, c_sentinelBits);
                    writer.Write((int)data.Year, c_latestRangeBits);
                }
                else if (data.Year >= c_minCoreRange)
                {
                    writer.Write(coreRangeSentinelBit, c_sentinelBits);
                    writer.Write((int)(data.Year - c_minCoreRange), c_coreRangeBits);
                }
                else if (data.Year >= c_minEarlierRange)
                {
                    writer.Write(earlierRangeSentinelBit, c_sentinelBits);
                    writer.Write((int)(data.Year - c_minEarlierRange), c_earlierRangeBits);
                }
                else
                {
                    writer.Write(earliestRangeSentinelBit, c_sentinelBits);
                    // Reached only for years below -1050576; MinYear is the lower bound checked
                    // here.
                    Verify.IsTrue(data.Year >= MinYear);

                    // The offset from MinYear is non-negative and is split so its upper 19 bits
                    // are written before its lower 31.
                    long yearForEarliestRange = data.Year - MinYear;
                    writer.Write((int)(yearForEarliestRange >> c_largeBcYearLowerBits), c_largeBcYearUpperBits);
                    writer.Write((int)(yearForEarliestRange & c_largeBcYearLowerMask), c_largeBcYearLowerBits);
                }

                writer.Write(data.Month, c_monthBits);
                writer.Write(data.Day, c_dayBits);
                writer.Write(data.Hour, c_hourBits);
                writer.Write(data.Minute, c_minuteBits);
                writer.Write(data.Second, c_secondBits);
                // Kind bit: PastEnd writes 0 and Start writes 1. When the date fields match, a
                // past-end key therefore sorts before a start key, which agrees with
                // ComparePastEndTo returning -1.
                writer.WriteBit(keyKind == SortKeyKind.Start ? 1 : 0);

                // Only start keys carry precision, modifier and hint; past-end keys end here.
                if (keyKind == SortKeyKind.Start)
                {
                    BitUtility.WriteUnary(writer, (int)data.PrecisionUnit + 1);

                    // Power is floor(log10 length), so 20 gives 1. It is stored reversed so larger
                    // lengths produce smaller values and sort first, as in CompareData.
                    int precisionPower = LogLong(data.PrecisionLength, 10);
                    Verify.IsTrue(precisionPower < c_maxPrecisionPower);
                    int reversedPrecisionPower = c_maxPrecisionPower - precisionPower;
                    writer.Write(reversedPrecisionPower, c_precisionPowerBits);

                    // Only the leading digit of the length is kept, and digits above 8 become 8. A
                    // length of 25 is written as 2 times 10 and reads back as 20.
                    int precisionCoefficient = (int)(data.PrecisionLength / PowLong(10, precisionPower));

                    if (precisionCoefficient > c_maxPrecisionCoefficient)
                    {
                        precisionCoefficient = c_maxPrecisionCoefficient;
                    }

                    // The coefficient is reversed as well, so larger coefficients give smaller
                    // stored values: coefficient 2 becomes 6, and 5 is written.
                    precisionCoefficient = c_maxPrecisionCoefficient - precisionCoefficient;
                    writer.Write(precisionCoefficient - 1, c_precisionCoefficientBits);

                    // The modifier is written through its sort order, which places Circa before
                    // None as CompareData does.
                    BitUtility.WriteUnary(writer, GetSortOrderForModifier(data.Modifier) + 1);
                    BitUtility.WriteUnary(writer, (int)data.Hint + 1);
                }

                // Bit count measured from the starting position; the result reports success.
                int writtenBits = (int)(writer.BitPosition - startPosition);

                return new WriteBitsResult(writtenBits, true);
            }

            /// <summary>
            /// Integer floor of the logarithm, found by dividing the original number by growing
            /// powers of the base. In base 10, 1000 passes through 1000, 100 and 10 and returns 3.
            /// Numbers below the base, including 0, give 0.
            /// </summary>
            private static int LogLong(long number, int baseNumber)
            {
                int power = 0;

                long currentNumber = number;
                long divisor = baseNumber;

                while (currentNumber >= baseNumber)
                {
                    power++;
                    currentNumber = number / divisor;
                    divisor *= baseNumber;
                }

                return power;
            }

            /// <summary>
            /// Repeated multiplication; a power of 0 or less returns 1.
            /// </summary>
            private static long PowLong(long number, int power)
            {
                long result = 1L;
                for (; power > 0; power--)
                {
                    result *= number;
                }

                return result;
            }

            /// <summary>
            /// True when at least one period factory accepts the data.
            /// </summary>
            private static bool HasValidRendering(DateReferencePointData data)
            {
                return s_pointToPeriodFuncs.Any(func => func(data) != null);
            }

            /// <summary>
            /// Each field is checked against its Min and Max constants, and year also goes through
            /// IsYearValidForPersistence.
            /// </summary>
            private static bool AreValuesValid(DateReferencePointData data)
            {
                return IsYearValidForPersistence(data.Year) &&
                       IsMonthValid(data.Month) &&
                       IsDayValid(data.Day) &&
                       data.Hour >= MinHour && data.Hour <= MaxHour &&
                       data.Minute >= MinMinute && data.Minute <= MaxMinute &&
                       data.Second >= MinSecond && data.Second <= MaxSecond;
            }

            /// <summary>
            /// Accepts the data when every field finer than the precision unit is at its minimum.
            /// Year needs month 1, day 1 and time 0; Month needs day 1 and time 0; and so on down
            /// to Second, which needs nothing. Month precision with day 15, or any unit outside
            /// these six, returns false.
            /// </summary>
            private static bool AreMinValuesSetForPrecision(DateReferencePointData data)
            {
                if (data.PrecisionUnit != DateReferencePrecisionUnit.Year || data.Month != MinMonth || data.Day != MinDay ||
                    data.Hour != MinHour || data.Minute != MinMinute || data.Second != MinSecond)
                {
                    if (data.PrecisionUnit != DateReferencePrecisionUnit.Month || data.Day != MinDay || data.Hour != MinHour ||
                        data.Minute != MinMinute || data.Second != MinSecond)
                    {
                        if (data.PrecisionUnit != DateReferencePrecisionUnit.Day || data.Hour != MinHour || data.Minute != MinMinute ||
                            data.Second != MinSecond)
                        {
                            if (data.PrecisionUnit != DateReferencePrecisionUnit.Hour || data.Minute != MinMinute || data.Second != MinSecond)
                            {
                                if (data.PrecisionUnit != DateReferencePrecisionUnit.Minute || data.Second != MinSecond)
                                {
                                    if (data.PrecisionUnit != DateReferencePrecisionUnit.Second)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }
            
            /// <summary>
            /// Selects how CompareData breaks ties on values.
            /// </summary>
            private enum DataComparisonKind
            {
                StartToStart,
                PastEndToStart,
                PastEndToPastEnd
            }
        
            /// <summary>
            /// CompareValuesTo decides first. On a tie, StartToStart orders by precision unit, then
            /// larger precision length first, then modifier sort order, then hint. PastEndToStart
            /// returns -1, so an end that meets a start comes before it. PastEndToPastEnd treats
            /// ties as equal. Null arguments throw.
            /// </summary>
            private static int CompareData(DateReferencePointData left, DateReferencePointData right, DataComparisonKind kind)
            {
                if (left == null)
                {
                    throw new ArgumentNullException("left");
                }
                
                if (right == null)
                {
                    throw new ArgumentNullException("right");
                }

                int comparison = left.CompareValuesTo(right);
                
                if (comparison != 0)
                {
                    return comparison;
                }

                if (kind == DataComparisonKind.StartToStart)
                {
                    comparison = left.PrecisionUnit.CompareTo(right.PrecisionUnit);
                             
                    if (comparison != 0)
                    {
                        return comparison;
                    }
                                   
                    comparison = left.PrecisionLength.CompareTo(right.PrecisionLength); // Date with larger precision come first
            
                    if (comparison != 0)
                    {
                        return -comparison;
                    }
            
                    comparison = GetSortOrderForModifier(left.Modifier).CompareTo(GetSortOrderForModifier(right.Modifier));
                    
                    if (comparison != 0)
                    {
                        return comparison;
                    }
            
                    comparison = left.Hint.CompareTo(right.Hint);
             
                    return comparison;
                }
                else if (kind == DataComparisonKind.PastEndToStart)
                {
                    return -1;
                }
                else if (kind == DataComparisonKind.PastEndToPastEnd)
                {
                    return 0;
                }

                throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown DataComparisonKind:{0}", kind));
            }

            /// <summary>
            /// Swaps Circa and None so Circa sorts first; every other modifier keeps its numeric
            /// value. GetModifierForSortOrder is the inverse, so the two must change together.
            /// </summary>
            private static int GetSortOrderForModifier(DateReferenceModifier modifier)
            {
                switch (modifier)
                {
                    case DateReferenceModifier.Circa:
                        return 0;

                    case DateReferenceModifier.None:
                        return 1;

                    default:
                        return (int)modifier;
                }
            }

            /// <summary>
            /// Inverse of GetSortOrderForModifier, used when decoding keys.
            /// </summary>
            private static DateReferenceModifier GetModifierForSortOrder(int modifierSortOrder)
            {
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

            /// <summary>
            /// Start data advanced by one precision span in the precision unit: the position just
            /// past this point's end.
            /// </summary>
            internal DateReferencePointData GetNextPointData()
            {
                DateReferencePointData nextPointData = GetCopyOfData();
                nextPointData.Add(m_precisionLength, m_precisionUnit);
                return nextPointData;
            }

            /// <summary>
            /// Captures kind in a closure so the key writer can run later through WriteBitsUtility;
            /// nAvailableBits is ignored.
            /// </summary>
            private WriteBitsHandler GetBinaryKeyHandler(SortKeyKind kind)
            {
                return (BitWriter writer, ref int nAvailableBits) => WriteBinaryKey(writer, kind);
            }

            /// <summary>
            /// With a null array this only measures: it writes the key to a scratch stream and
            /// rounds the bit length up to bytes, so 45 bits give (44 / 8) + 1 = 6. Otherwise it
            /// writes the key into a stream sized to the space after nOffset, with that many bits
            /// allowed, and copies the bytes into aby at nOffset.
            /// </summary>
            private GetBytesResult GetSortKeyForKind(byte[] aby, int nOffset, SortKeyKind kind)
            {
                WriteBitsHandler handler = GetBinaryKeyHandler(kind);

                if (aby == null)
                {
                    int bytesWritten = 0;
                    using (var destinationStream = new MemoryStream())
                    using (var bitWriterDestination = new BitWriter(destinationStream, Ownership.None))
                    {
                        var writeResults = WriteBitsUtility.WriteBits(bitWriterDestination, ref bytesWritten, handler,
                                                                      0, 1);
                        int actualBytesWritten = ((writeResults.Length - 1)/8) + 1;
                        return new GetBytesResult(actualBytesWritten, writeResults.Success);
                    }
                }
                else
                {
                    int maxBitsWritten = (aby.Length - nOffset)*8;
                    using (var destinationStream = new MemoryStream(aby.Length - nOffset))
                    using (var bitWriterDestination = new BitWriter(destinationStream, Ownership.None))
                    {
                        WriteBitsUtility.WriteBits(bitWriterDestination, ref maxBitsWritten, handler, 0, 1);
                        // Flushing emits a partly filled last byte before the copy.
                        bitWriterDestination.Flush();
                        // GetBuffer can return an array longer than the data, so only Length bytes
                        // are copied.
                        return GetBytesUtility.CopyBytes(destinationStream.GetBuffer(), 0, (int) destinationStream.Length, aby, nOffset);
                    }
                }
            }
        }
    }
}
