/*
 * Represents a single day, or a two-day span when the multiplier is Double, as a year, month and
 * day plus the qualifier, multiplier and modifier held by the base class. Stepping forward and
 * conversion to point data both go through the month period from GetMonthPeriod, which in turn
 * uses the single-year period. So month and year rollover, and the year fields of the point data,
 * follow those types' rules. Instances come from the constructor, from a single-year period, or
 * from point data with Day precision.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// A specific day year period, such as date 1974-5-2.
    /// </summary>
    public class DatePeriodPointDay : DatePeriodPoint, IEquatable<DatePeriodPointDay>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DatePeriodPointDay(Int64 year, int month, int day, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, DateReferenceModifier modifier)
            : base(qualifier, multiplier, null, modifier)
        {
            if (!DatePeriodPointSingleYear.IsValidYear(year))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid year:{0}", year));
            }

            if (!DateReferencePoint.IsMonthValid(month))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid month:{0}", month));
            }

            // IsDayValid receives only the day, so the day is not checked against the number of
            // days in this particular month and year.
            if (!DateReferencePoint.IsDayValid(day))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid day:{0}", day));
            }

            // Only single and double day spans are allowed; Half and any other multiplier throw.
            // The Multiplier property is read after the base constructor has run with the same
            // argument, and the part is always passed to the base as null.
            if (Multiplier != DatePeriodPointMultiplier.None
                && Multiplier != DatePeriodPointMultiplier.Double)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid multiplier:{0}", multiplier));
            }

            m_year = year;
            m_month = month;
            m_day = day;
        }

        /// <summary>
        /// Date year point.
        /// </summary>
        public Int64 Year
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

        /// <summary>
        /// Builds the enclosing month with no multiplier and no modifier, so it spans exactly one
        /// month; GetNextPeriod relies on that to step a single month, and ToPointData overwrites
        /// the modifier it lacks.
        /// </summary>
        public DatePeriodPointMonth GetMonthPeriod()
        {
            return new DatePeriodPointMonth(m_year, m_month, Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
        }

        /// <summary>
        /// Advances by the span length: one day for None, two for Double. When the result runs past
        /// the end of the month, the surplus carries into the following month, whose year and
        /// qualifier come from the month period's own GetNextPeriod. For example, a double period
        /// on 31 January gives 33, which is over 31, so the result is a double period on 2
        /// February.
        /// </summary>
        public override DatePeriodPoint GetNextPeriod()
        {
            // Create the next day.
            int dayOffset = Multiplier == DatePeriodPointMultiplier.None ? 1 : 2;
            int nextDay = m_day + dayOffset;

            int daysInMonth = DateReferencePoint.GetDaysInMonth(m_year, m_month);
            Int64 nextYear = m_year;
            int nextMonth = m_month;
            DateReferenceYearQualifier nextQualifier = Qualifier;

            if (nextDay > daysInMonth)
            {
                // Create the next month.
                DatePeriodPointMonth nextMonthPeriod = (DatePeriodPointMonth)GetMonthPeriod().GetNextPeriod();
                nextYear = nextMonthPeriod.Year;
                nextMonth = nextMonthPeriod.Month;
                nextQualifier = nextMonthPeriod.Qualifier;
                // Subtracting the old month's length leaves the day in the new month; e.g. 30
                // April plus two is 32, minus 30 gives 2 May.
                nextDay -= daysInMonth;
            }

            // Multiplier and modifier carry over unchanged, so stepping a double period yields
            // another double period.
            return new DatePeriodPointDay(nextYear, nextMonth, nextDay, nextQualifier, Multiplier, Modifier);
        }

        public override DateReferencePointData ToPointData()
        {
            // Year and month fields, including the qualifier-dependent year encoding, come from
            // the month period's point data. The day, precision and unit are then written over
            // them. The modifier is set here because the month period was built with
            // Modifier.None.
            DateReferencePointData data = GetMonthPeriod().ToPointData();
            data.Day = m_day;
            data.PrecisionLength = (Multiplier == DatePeriodPointMultiplier.None ? 1 : 2);
            data.PrecisionUnit = DateReferencePrecisionUnit.Day;
            data.Modifier = Modifier;

            return data;
        }

        public override DatePeriodPoint GetBasePeriod()
        {
            // Keeps the date, qualifier and modifier but drops the multiplier, so a two-day span
            // reduces to a single-day period at the same date.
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
            // Part is compared as well, matching the fields combined in GetHashCode so that equal
            // instances hash alike.
            return other != null
                && m_year == other.m_year
                && m_month == other.m_month
                && m_day == other.m_day
                && Qualifier == other.Qualifier
                && Multiplier == other.Multiplier
                && Part == other.Part
                && Modifier == other.Modifier;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                m_year.GetHashCode(),
                m_month,
                m_day,
                Qualifier.GetHashCode(),
                Multiplier.GetHashCode(),
                Part.GetHashCode(),
                Modifier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override String ToString()
        {
            return StringUtility.FormatInvariant(
                "DayPeriod: Year:{0}, Month:{1}, Day:{2}, Qualifier:{3}, Multiplier:{4}, Part:{5}, Modifier:{6}",
                m_year, m_month, m_day, Qualifier, Multiplier, Part, Modifier);
        }

        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            return new DatePeriodPointDay(m_year, m_month, m_day, newQualifier, newMultiplier, newModifier);
        }

        internal static bool IsValidDayPeriod(Int64 year, int month, int day, DateReferenceYearQualifier qualifier)
        {
            // The qualifier is only forwarded to the month check; the day is validated by
            // IsDayValid alone, not against the month's length.
            return DatePeriodPointMonth.IsValidMonthPeriod(year, month, qualifier) && DateReferencePoint.IsDayValid(day);
        }

        /// <summary>
        /// Returns null unless the year period is a DatePeriodPointSingleYear and the date passes
        /// IsValidDayPeriod. Year and qualifier are taken from that period, and the result has no
        /// multiplier or modifier.
        /// </summary>
        internal static DatePeriodPointDay TryCreate(int day, int month, DatePeriodPoint yearPeriod)
        {
            if (!(yearPeriod is DatePeriodPointSingleYear))
            {
                return null;
            }

            DatePeriodPointSingleYear datePeriodSingleYear = (DatePeriodPointSingleYear)yearPeriod;
            if (!IsValidDayPeriod(datePeriodSingleYear.Year, month, day, datePeriodSingleYear.Qualifier))
            {
                return null;
            }

            return new DatePeriodPointDay(datePeriodSingleYear.Year, month, day, datePeriodSingleYear.Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
        }

        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            // Only Day precision with a length of one or two maps to this type; anything else
            // returns null.
            if (data.PrecisionUnit != DateReferencePrecisionUnit.Day
                || data.PrecisionLength != 1 && data.PrecisionLength != 2)
            {
                return null;
            }

            DateReferenceYearQualifier qualifier;
            Int64 year;

            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out year, out qualifier);
            int month = data.Month;
            int day = data.Day;
            DatePeriodPointMultiplier multiplier = (data.PrecisionLength == 1 ? DatePeriodPointMultiplier.None : DatePeriodPointMultiplier.Double);

            // Month and day are not checked before construction, so out-of-range values in the
            // data throw ArgumentException here instead of returning null.
            return new DatePeriodPointDay(year, month, day, qualifier, multiplier, data.Modifier);
        }

        #region Fields

        private readonly Int64 m_year;
        private readonly int m_month;
        private readonly int m_day;

        #endregion
    }
}
