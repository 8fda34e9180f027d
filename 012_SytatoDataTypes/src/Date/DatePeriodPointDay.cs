/*
 * Represents one day, or a two-day run when the multiplier is Double, as a date period point built
 * from a year, month and day, with the base class holding the qualifier, multiplier and modifier.
 * Stepping and serialization lean on the month level. GetMonthPeriod yields the enclosing month,
 * whose own next-period logic handles month and year rollover, and whose point data is extended
 * with the day fields. Instances come from the constructor, from TryCreate on top of a single-year
 * period, or from TryCreateFromPointData for Day-unit data. The date fields are readonly, so each
 * step returns a new object.
 */
using System;

using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public class DatePeriodPointDay : DatePeriodPoint, IEquatable<DatePeriodPointDay>
    {
        /// <summary>
        /// Throws ArgumentException for an invalid year, month or day, or for any multiplier other
        /// than None or Double; the base always receives a null part.
        /// </summary>
        public DatePeriodPointDay(long year, int month, int day, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, DateReferenceModifier modifier) :
            base(qualifier, multiplier, null, modifier)
        {
            if (!DatePeriodPointSingleYear.IsValidYear(year))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid year:{0}", year));
            }

            if (!DateReferencePoint.IsMonthValid(month))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid month:{0}", month));
            }

            if (!DateReferencePoint.IsDayValid(day))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid day:{0}", day));
            }

            if (multiplier != DatePeriodPointMultiplier.None && multiplier != DatePeriodPointMultiplier.Double)
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid multiplier:{0}", multiplier));

            m_year = year;
            m_month = month;
            m_day = day;
        }

        public long Year { get { return m_year; } }
        public int Month { get { return m_month; } }
        public int Day { get { return m_day; } }

        /// <summary>
        /// The month is built with no multiplier and no modifier, so callers get the plain
        /// enclosing month whatever this day's settings are.
        /// </summary>
        public DatePeriodPointMonth GetMonthPeriod()
        {
            return new DatePeriodPointMonth(m_year, m_month, Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
        }

        public override DatePeriodPoint GetNextPeriod()
        {
            // A Double day period covers two days, so the next one starts two days later.
            int increment = (Multiplier == DatePeriodPointMultiplier.None) ? 1 : 2;

            long nextYear = m_year;
            int nextMonth = m_month;
            int nextDay = m_day + increment;
            DateReferenceYearQualifier nextQualifier = Qualifier;

            // Month length comes from the current year and month, before any rollover.
            int numDaysInMonth = DateReferencePoint.GetDaysInMonth(m_year, m_month);

            // Example: 31 January with Double gives nextDay 33, above 31, so the month advances to
            // February and the day becomes 33 - 31 = 2; the -1 and +1 in the wrap cancel out.
            if (nextDay > numDaysInMonth)
            {
                // Rollover is delegated to the month period, so its next-period logic picks the
                // following month, year and qualifier, including the year change after December.
                DatePeriodPointMonth nextMonthPeriod = (DatePeriodPointMonth)GetMonthPeriod().GetNextPeriod();
                nextYear = nextMonthPeriod.Year;
                nextMonth = nextMonthPeriod.Month;
                nextQualifier = nextMonthPeriod.Qualifier;

                // account for wrap over, i.e. monthly period advance
                nextDay = nextDay - numDaysInMonth - 1 + 1; // the one accounts for monthly period increment, the - 1 is so to wrap nextDay, the + 1 is to 1-index it
            }

            return new DatePeriodPointDay(nextYear, nextMonth, nextDay,
                nextQualifier, Multiplier, Modifier);
        }

        public override DateReferencePointData ToPointData()
        {
            // Starts from the month's point data, which already holds the year and month, then
            // narrows the unit to Day; the modifier is set here because GetMonthPeriod drops it.
            DateReferencePointData data = GetMonthPeriod().ToPointData();
            data.Day = m_day;
            data.PrecisionLength = (Multiplier == DatePeriodPointMultiplier.None) ? 1 : 2;
            data.PrecisionUnit = DateReferencePrecisionUnit.Day;
            data.Modifier = Modifier;
            return data;
        }

        public override DatePeriodPoint GetBasePeriod()
        {
            // Keeps date and modifier but drops the multiplier, so a two-day run maps to its first
            // day.
            return new DatePeriodPointDay(m_year, m_month, m_day, Qualifier, DatePeriodPointMultiplier.None, Modifier);
        }

        public override bool Equals(object obj)
        {
            return (obj is DatePeriodPointDay) && Equals((DatePeriodPointDay)obj);
        }

        public override bool Equals(DatePeriodPoint other)
        {
            return (other is DatePeriodPointDay) && Equals((DatePeriodPointDay)other);
        }

        public bool Equals(DatePeriodPointDay other)
        {
            // Compares every date field and every base property; Part is included even though the
            // constructor always passes a null part.
            return other != null && m_year == other.m_year && m_month == other.m_month && m_day == other.m_day &&
                Qualifier == other.Qualifier && Multiplier == other.Multiplier &&
                Part == other.Part && Modifier == other.Modifier;
        }

        public override int GetHashCode()
        {
            // Hashes the same fields Equals compares, so equal periods hash alike.
            return HashCodeUtility.CombineHashCodes(
                m_year.GetHashCode(), m_month, m_day,
                Qualifier.GetHashCode(), Multiplier.GetHashCode(), Part.GetHashCode(), Modifier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override string ToString()
        {
            return StringUtility.FormatInvariant("DayPeriod: Year:{0}, Month:{1}, Day:{2}, Qualifier:{3}, Multiplier:{4}, Part:{5}, Modifier:{6}",
                m_year, m_month, m_day, Qualifier, Multiplier, Part, Modifier);
        }

        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier,
            DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            // Day periods take no part, so newPart is not used; the constructor still rejects
            // multipliers other than None and Double.
            return new DatePeriodPointDay(m_year, m_month, m_day,
                newQualifier, newMultiplier, newModifier);
        }

        internal static bool IsValidDayPeriod(long year, int month, int day, DateReferenceYearQualifier qualifier)
        {
            // Valid when year and month form a valid month period and the day passes IsDayValid.
            return DatePeriodPointMonth.IsValidMonthPeriod(year, month, qualifier) &&
                DateReferencePoint.IsDayValid(day);
        }

        /// <summary>
        /// The argument order is day, then month.
        /// </summary>
        internal static DatePeriodPointDay TryCreate(int day, int month, DatePeriodPoint yearPeriod)
        {
            // Only a single-year period can host a day; any other period type, or null, yields
            // null.
            if (!(yearPeriod is DatePeriodPointSingleYear))
            {
                return null;
            }

            DatePeriodPointSingleYear singleYearPeriod = (DatePeriodPointSingleYear)yearPeriod;
            if (!IsValidDayPeriod(singleYearPeriod.Year, month, day, singleYearPeriod.Qualifier))
            {
                return null;
            }

            // The day inherits year and qualifier from the year period but starts with no
            // multiplier and no modifier.
            return new DatePeriodPointDay(singleYearPeriod.Year, month, day, singleYearPeriod.Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
        }

        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            // Only Day-unit data of length 1 or 2 maps to a day period; anything else returns
            // null.
            if (data.PrecisionUnit != DateReferencePrecisionUnit.Day || (data.PrecisionLength != 1 && data.PrecisionLength != 2))
                return null;

            long year;
            DateReferenceYearQualifier qualifier;
            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out year, out qualifier);

            int month = data.Month;
            int day = data.Day;
            // Length 2 becomes Double. Month and day are not prechecked, so out-of-range values
            // make the constructor throw ArgumentException instead of returning null.
            DatePeriodPointMultiplier multiplier = (data.PrecisionLength == 1) ? DatePeriodPointMultiplier.None : DatePeriodPointMultiplier.Double;

            return new DatePeriodPointDay(year, month, day, qualifier, multiplier, data.Modifier);
        }

        private readonly long m_year;
        private readonly int m_month;
        private readonly int m_day;
    }
}
