/*
 * Represents one month, or a two-month run when the multiplier is Double, within a year as a date
 * period point. It works one level above the day period. GetYearPeriod yields the enclosing
 * single-year period, whose next-period logic handles the move into the next year and any
 * qualifier change, and whose point data is extended with the month. Instances come from the
 * constructor, from TryCreate on top of a single-year period, or from TryCreateFromPointData for
 * Month-unit data; day periods also build months through their GetMonthPeriod.
 */
using System;

using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public class DatePeriodPointMonth : DatePeriodPoint, IEquatable<DatePeriodPointMonth>
    {
        /// <summary>
        /// Throws ArgumentException for a multiplier other than None or Double, an invalid year or
        /// an invalid month; the base always receives a null part.
        /// </summary>
        public DatePeriodPointMonth(long year, int month, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, DateReferenceModifier modifier) :
            base(qualifier, multiplier, null, modifier)
        {
            if (multiplier != DatePeriodPointMultiplier.None && multiplier != DatePeriodPointMultiplier.Double)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid multiplier:{0}", multiplier));
            }

            if (!DatePeriodPointSingleYear.IsValidYear(year))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid year:{0}", year));
            }

            if (!DateReferencePoint.IsMonthValid(month))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid month:{0}", month));
            }

            m_year = year;
            m_month = month;
        }

        public long Year { get { return m_year; } }
        /// <summary>
        /// The year period is given only year and qualifier, so this month's multiplier and
        /// modifier are not passed on.
        /// </summary>
        public DatePeriodPointSingleYear GetYearPeriod() { return new DatePeriodPointSingleYear(m_year, Qualifier); }

        public int Month { get { return m_month; } }

        public override DatePeriodPoint GetNextPeriod()
        {
            // A Double month period spans two months, so the next one starts two months on.
            int increment = (Multiplier == DatePeriodPointMultiplier.None) ? 1 : 2;
            int nextMonth = m_month + increment;

            long nextYear = m_year;
            DateReferenceYearQualifier nextQualifier = Qualifier;
            // Example: November with Double gives 13, above the maximum month, so it wraps to 13 -
            // 12 = 1 and the year advances; the -1 and +1 in the wrap cancel out.
            if (nextMonth > DateReferencePoint.MaxMonth)
            {
                // account for wrap over, i.e. year period advance
                nextMonth = nextMonth - 12 - 1 + 1; // the one accounts for yearly period increment, the - 1 is so to wrap nextMonth, the + 1 is to 1-index it

                // go to next year
                DatePeriodPointSingleYear nextYearPeriod = (DatePeriodPointSingleYear)GetYearPeriod().GetNextPeriod();
                // Year and qualifier both come from the single-year period's next period, so any
                // qualifier switch it makes is kept.
                nextQualifier = nextYearPeriod.Qualifier;
                nextYear = nextYearPeriod.Year;
            }
            return new DatePeriodPointMonth(nextYear, nextMonth,
                nextQualifier, Multiplier, Modifier);
        }

        public override DateReferencePointData ToPointData()
        {
            // Year fields come from the single-year period's data; month, length, unit and
            // modifier are then overwritten, the modifier because GetYearPeriod does not pass it.
            DateReferencePointData data = GetYearPeriod().ToPointData();
            data.Month = m_month;
            data.PrecisionLength = (Multiplier == DatePeriodPointMultiplier.None) ? 1 : 2;
            data.PrecisionUnit = DateReferencePrecisionUnit.Month;
            data.Modifier = Modifier;
            return data;
        }

        public override DatePeriodPoint GetBasePeriod()
        {
            // Keeps the month and modifier but drops the multiplier, so a two-month run maps to
            // its first month.
            return new DatePeriodPointMonth(m_year, m_month, Qualifier, DatePeriodPointMultiplier.None, Modifier);
        }

        public override bool Equals(object obj)
        {
            return (obj is DatePeriodPointMonth) && Equals((DatePeriodPointMonth)obj);
        }

        public override bool Equals(DatePeriodPoint other)
        {
            return (other is DatePeriodPointMonth) && Equals((DatePeriodPointMonth)other);
        }

        public bool Equals(DatePeriodPointMonth other)
        {
            // Compares year, month and every base property, Part included.
            return other != null && m_year == other.m_year && m_month == other.m_month &&
                Qualifier == other.Qualifier &&
                Multiplier == other.Multiplier && Part == other.Part && Modifier == other.Modifier;
        }

        public override int GetHashCode()
        {
            // Hashes the same fields Equals compares, so equal periods hash alike.
            return HashCodeUtility.CombineHashCodes(
                m_year.GetHashCode(), m_month, Qualifier.GetHashCode(),
                Multiplier.GetHashCode(), Part.GetHashCode(), Modifier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override string ToString()
        {
            return StringUtility.FormatInvariant("MonthPeriod: Year:{0}, Month:{1}, Qualifier:{2}, Multiplier:{3}, Part:{4}, Modifier:{5}",
                m_year, m_month, Qualifier, Multiplier, Part, Modifier);
        }

        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier,
            DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            // Month periods take no part, so newPart is not used; invalid multipliers still throw
            // from the constructor.
            return new DatePeriodPointMonth(m_year, m_month, newQualifier, newMultiplier, newModifier);
        }

        internal static bool IsValidMonthPeriod(long year, int month, DateReferenceYearQualifier qualifier)
        {
            // The qualifier is accepted but not used; only the year and the month range are
            // checked.
            return DatePeriodPointSingleYear.IsValidYear(year) && DateReferencePoint.IsMonthValid(month);
        }

        internal static DatePeriodPointMonth TryCreate(int month, DatePeriodPoint yearPeriod)
        {
            // Any period that is not a single year, and null, yields null.
            if (!(yearPeriod is DatePeriodPointSingleYear))
            {
                return null;
            }

            DatePeriodPointSingleYear singleYearPeriod = (DatePeriodPointSingleYear)yearPeriod;
            if (!IsValidMonthPeriod(singleYearPeriod.Year, month, singleYearPeriod.Qualifier))
            {
                return null;
            }

            // The month inherits year and qualifier but starts with no multiplier and no modifier.
            return new DatePeriodPointMonth(singleYearPeriod.Year, month, singleYearPeriod.Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
        }

        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            // Only Month-unit data of length 1 or 2 is accepted; anything else returns null.
            if (data.PrecisionUnit != DateReferencePrecisionUnit.Month || (data.PrecisionLength != 1 && data.PrecisionLength != 2))
                return null;

            long year;
            DateReferenceYearQualifier qualifier;
            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out year, out qualifier);

            int month = data.Month;
            // Length 2 means Double. An invalid month is not filtered here and makes the
            // constructor throw ArgumentException.
            DatePeriodPointMultiplier multiplier = (data.PrecisionLength == 1) ? DatePeriodPointMultiplier.None : DatePeriodPointMultiplier.Double;

            return new DatePeriodPointMonth(year, month, qualifier, multiplier, data.Modifier);
        }

        private long m_year;
        private int m_month;
    }
}
