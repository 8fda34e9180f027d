/*
 * Represents an hour, minute or second on a given day, with the precision set by which of minute
 * and second are present. GetNextPeriod advances the finest present field and carries overflow up
 * through minute and hour into the next day. That calendar step is delegated to
 * DatePeriodPointDay.GetNextPeriod. ToPointData and TryCreateFromPointData convert to and from
 * DateReferencePointData with length 1 in the matching unit. TryCreateFromTimeData builds a point
 * from a plain single year plus month, day and DatePeriodPointTimeData.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public class DatePeriodPointTime : DatePeriodPoint,IEquatable<DatePeriodPointTime>
    {
        /// <summary>
        /// Values are stored as given; the multiplier is fixed to None and the part to null.
        /// </summary>
        public DatePeriodPointTime(long year, int month, int day, int hour, int? minute, int? second, DateReferenceYearQualifier qualifier, DateReferenceModifier modifier)
            : base(qualifier, DatePeriodPointMultiplier.None, null, modifier)
        {
            m_year = year;
            m_month = month;
            m_day = day;
            m_hour = hour;
            m_minute = minute;
            m_second = second;
        }

        private readonly long m_year;
        private readonly int m_month;
        private readonly int m_day;
        private readonly int m_hour;
        private readonly int? m_minute;
        private readonly int? m_second;

        public long Year { get { return m_year; } }
        public int Month { get { return m_month; } }
        public int Day { get { return m_day; } }
        public int Hour { get { return m_hour; } }
        public int? Minute { get { return m_minute; } }
        public int? Second { get { return m_second; } }

        /// <summary>
        /// Uses the same year, month, day and qualifier with modifier None, so the calendar
        /// rollover can be delegated to the day point.
        /// </summary>
        public DatePeriodPointDay GetDayPeriod()
        {
            return new DatePeriodPointDay(m_year, m_month, m_day, Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
        }

        public override DatePeriodPoint GetNextPeriod()
        {
            var newHour = m_hour;
            var newMinute = m_minute;
            var newSecond = m_second;
            var dayPeriod = GetDayPeriod();
            // With seconds present, the second is stepped and carries into the minute once it
            // passes DateReferencePoint.MaxSecond.
            if(m_second.HasValue)
            {
                newSecond = m_second.Value + 1;

                if (newSecond > DateReferencePoint.MaxSecond)
                {
                    newSecond = 0;
                    IncrementMinute(ref newMinute, ref newHour, ref dayPeriod);
                }
            }
            else if(m_minute.HasValue)
            {
                IncrementMinute(ref newMinute, ref newHour, ref dayPeriod);
            }
            else
            {
                IncrementHour(ref newHour, ref dayPeriod);
            }

            // Year, month, day and qualifier come from the possibly advanced day period; the
            // modifier is reset to None.
            return new DatePeriodPointTime(dayPeriod.Year, dayPeriod.Month, dayPeriod.Day, newHour, newMinute, newSecond, dayPeriod.Qualifier, DateReferenceModifier.None);
        }

        /// <summary>
        /// Second wins over minute, and minute wins over hour, when choosing the unit; minute and
        /// second are only written when present.
        /// </summary>
        public override DateReferencePointData ToPointData()
        {
            var precisionUnit = DateReferencePrecisionUnit.Hour;
            if (m_minute.HasValue) precisionUnit = DateReferencePrecisionUnit.Minute;
            if (m_second.HasValue) precisionUnit = DateReferencePrecisionUnit.Second;
            
            var data = new DateReferencePointData
            {
                Year = DatePeriodPointSingleYear.GetSignedYearFromYearAndQualifier(m_year, Qualifier),
                Month = m_month,
                Day = m_day,
                Hour = m_hour,
                PrecisionUnit = precisionUnit,
                PrecisionLength = 1,
                Modifier = Modifier,
            };
            if (m_minute != null) data.Minute = m_minute.Value;
            if (m_second != null) data.Second = m_second.Value;

            return data;
        }

        /// <summary>
        /// A time point has no coarser base form, so it returns itself.
        /// </summary>
        public override DatePeriodPoint GetBasePeriod()
        {
            return this;
        }

        public override bool Equals(object obj)
        {
            return (obj is DatePeriodPointTime) && Equals((DatePeriodPointTime) obj);
        }
        public override bool Equals(DatePeriodPoint other)
        {
            return (other is DatePeriodPointTime) && Equals((DatePeriodPointTime) other);
        }
        public bool Equals(DatePeriodPointTime other)
        {
            return (other != null)
                && (m_year == other.m_year)
                && (m_month == other.m_month)
                && (m_day == other.m_day)
                && (m_hour == other.m_hour)
                && (m_minute == other.m_minute)
                && (m_second == other.m_second)
                && (Qualifier == other.Qualifier)
                && (Modifier == other.Modifier)
                && (Part == other.Part)
                && (Multiplier == other.Multiplier);
        }
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(m_year.GetHashCode(), m_month, m_day, m_hour, m_minute.GetHashCode(), m_second.GetHashCode(), Qualifier.GetHashCode(), Modifier.GetHashCode(), Part.GetHashCode(), Multiplier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// The multiplier and part arguments are ignored because the constructor always fixes them.
        /// </summary>
        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            return new DatePeriodPointTime(m_year, m_month, m_day, m_hour, m_minute, m_second, newQualifier, newModifier);
        }

        /// <summary>
        /// Returns null unless the year period is a single year without a multiplier and time data
        /// is given; month and day are passed through unchecked.
        /// </summary>
        internal static DatePeriodPointTime TryCreateFromTimeData(DatePeriodPoint yearPeriod, int month, int day, DatePeriodPointTimeData timeData)
        {
            var yearPeriodSP = yearPeriod as DatePeriodPointSingleYear;
            if (yearPeriodSP == null || (yearPeriodSP.Multiplier != DatePeriodPointMultiplier.None) || timeData == null) return null;

            return new DatePeriodPointTime(yearPeriodSP.Year, month, day, timeData.Hour, timeData.Minute, timeData.Second, yearPeriodSP.Qualifier, DateReferenceModifier.None);
        }

        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            // Because && binds tighter than ||, this rejects data whose unit is none of hour,
            // minute or second, or whose length is not 1.
            if (data.PrecisionUnit != DateReferencePrecisionUnit.Hour && data.PrecisionUnit != DateReferencePrecisionUnit.Minute && data.PrecisionUnit != DateReferencePrecisionUnit.Second
                || data.PrecisionLength != 1) return null;

            long year;
            DateReferenceYearQualifier qualifier;
            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out year, out qualifier);

            // Minute is kept for minute and second precision and second only for second precision,
            // matching how ToPointData chooses the unit.
            int? minute = (data.PrecisionUnit == DateReferencePrecisionUnit.Minute || data.PrecisionUnit == DateReferencePrecisionUnit.Second) ? data.Minute : null;
            int? second = (data.PrecisionUnit == DateReferencePrecisionUnit.Second) ? data.Second : null;

            return new DatePeriodPointTime(year, data.Month, data.Day, data.Hour, minute, second, qualifier, data.Modifier);
        }

        /// <summary>
        /// Adds one minute; past DateReferencePoint.MaxMinute the minute resets to 0 and carries
        /// into the hour.
        /// </summary>
        private static void IncrementMinute(ref int? minute, ref int hour, ref DatePeriodPointDay dayPeriod)
        {
            minute = minute + 1;
            if (minute > DateReferencePoint.MaxMinute)
            {
                minute = 0;
                IncrementHour(ref hour, ref dayPeriod);
            }
        }
        /// <summary>
        /// Past DateReferencePoint.MaxHour the hour resets to 0 and the day period is replaced by
        /// the one GetNextPeriod returns.
        /// </summary>
        private static void IncrementHour(ref int hour, ref DatePeriodPointDay dayPeriod)
        {
            hour++;
            if (hour > DateReferencePoint.MaxHour)
            {
                hour = 0;
                dayPeriod = (DatePeriodPointDay) dayPeriod.GetNextPeriod();
            }
        }
    }
}
