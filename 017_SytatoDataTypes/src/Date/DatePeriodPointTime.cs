/*
 * Represents a single hour, minute or second on a given calendar day, with precision set by which
 * of minute and second are present. The multiplier is fixed to None and the part to null, so the
 * base type's scaling does not apply. Instances come from a year period plus month, day and
 * DatePeriodPointTimeData, or from point data, and convert back through ToPointData. GetNextPeriod
 * advances by one unit of the finest precision and carries overflow into minutes, hours and,
 * through DatePeriodPointDay, into the next day.
 */
using System;
using System.Xml.Schema;

using Sytato.Utility;

namespace Sytato.DataTypes.Date {
    public class DatePeriodPointTime : DatePeriodPoint, IEquatable<DatePeriodPointTime> {
        /// <summary>
        /// Stored as a magnitude with the era in Qualifier; the constructor does not range-check
        /// this or any other field.
        /// </summary>
        private readonly long m_year;
        private readonly int m_month;
        private readonly int m_day;
        private readonly int m_hour;
        /// <summary>
        /// A null minute means hour precision; a null second means at most minute precision.
        /// </summary>
        private readonly int? m_minute;
        private readonly int? m_second;

        public DatePeriodPointTime(long year, int month, int day, int hour, int? minute, int? second,
                                   DateReferenceYearQualifier qualifier, DateReferenceModifier modifier) : 
            base(qualifier, DatePeriodPointMultiplier.None, null, modifier) {
            m_year = year;
            m_month = month;
            m_day = day;
            m_hour = hour;
            m_minute = minute;
            m_second = second;
        }

        public long Year {
            get { return m_year; }
        }

        public int Month {
            get { return m_month; }
        }

        public int Day {
            get { return m_day; }
        }

        public int Hour {
            get { return m_hour; }
        }

        public int? Minute {
            get { return m_minute; }
        }

        public int? Second {
            get { return m_second; }
        }

        public DatePeriodPointDay GetDayPeriod() {
            // The modifier is reset, so the day period used for carrying in GetNextPeriod does not
            // inherit this time's modifier.
            return new DatePeriodPointDay(m_year, m_month, m_day, Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
        }

        public override DatePeriodPoint GetNextPeriod() {
            int newHour = m_hour;
            int? newMinute = m_minute;
            int? newSecond = m_second;
            DatePeriodPointDay newDayPeriod = GetDayPeriod();
            // Steps the finest unit present: 10:15:59 becomes 10:16:00, 10:59 becomes 11:00, and
            // hour 23 wraps to hour 0 of the next day.
            if (m_second.HasValue) {
                newSecond = m_second.Value + 1;
                if (newSecond > 59) {
                    newSecond = 0;
                    IncrementMinute(ref newMinute, ref newHour, ref newDayPeriod);
                }
            } else if (m_minute.HasValue) {
                IncrementMinute(ref newMinute, ref newHour, ref newDayPeriod);
            } else {
                IncrementHour(ref newHour, ref newDayPeriod);
            }
            // Year, month, day and era come from the possibly advanced day period; the modifier is
            // not carried over.
            return new DatePeriodPointTime(newDayPeriod.Year, newDayPeriod.Month, newDayPeriod.Day, newHour, newMinute, newSecond, newDayPeriod.Qualifier, DateReferenceModifier.None);
        }

        public override DateReferencePointData ToPointData() {
            // Precision starts at Hour and is refined to Minute, then Second, so Second wins when
            // both are set.
            DateReferencePrecisionUnit unit = DateReferencePrecisionUnit.Hour;
            if (m_minute.HasValue) {
                unit = DateReferencePrecisionUnit.Minute;
            }
            if (m_second.HasValue) {
                unit = DateReferencePrecisionUnit.Second;
            }
            DateReferencePointData data = new DateReferencePointData {
                Year = DatePeriodPointSingleYear.GetSignedYearFromYearAndQualifier(m_year, Qualifier),
                Month = m_month, Day = m_day, Hour = m_hour, 
                PrecisionUnit = unit, 
                PrecisionLength = 1, 
                Modifier = Modifier
            };
            // Minute and Second are written only when present, leaving the point data's own values
            // otherwise.
            if( m_minute.HasValue )
                data.Minute = m_minute.Value;
            if( m_second.HasValue )
                data.Second = m_second.Value;
            return data;
        }

        public override DatePeriodPoint GetBasePeriod() {
            // A time has no multiplier to strip, so it is already its own base period.
            return this;
        }

        public override bool Equals(object obj) {
            return ((obj is DatePeriodPointTime) && Equals((DatePeriodPointTime)obj));
        }

        public override bool Equals(DatePeriodPoint other) {
            return ((other is DatePeriodPointTime) && Equals((DatePeriodPointTime)other));
        }

        public bool Equals(DatePeriodPointTime other) {
            // Part and Multiplier are always null and None for this type but are compared anyway;
            // GetHashCode mixes the same fields.
            return ((other != null) && m_year == other.m_year && m_month == other.m_month && m_day == other.m_day &&
                    m_hour == other.m_hour && m_minute == other.m_minute && m_second == other.m_second &&
                    Qualifier == other.Qualifier && Modifier == other.Modifier && Part == other.Part && Multiplier == other.Multiplier);
        }

        public override int GetHashCode() {
            return HashCodeUtility.CombineHashCodes(m_year.GetHashCode(), m_month, m_day, m_hour,
                              m_minute.GetHashCode(), m_second.GetHashCode(),
                              Qualifier.GetHashCode(), Modifier.GetHashCode(), Part.GetHashCode(), Multiplier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor) {
            visitor.Visit(this);
        }

        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier) {
            // newMultiplier and newPart are ignored because the constructor fixes them; only era
            // and modifier change.
            return new DatePeriodPointTime(m_year, m_month, m_day, m_hour, m_minute, m_second, newQualifier, newModifier);
        }

        internal static DatePeriodPointTime TryCreateFromTimeData(DatePeriodPoint yearPeriod, int month, int day, DatePeriodPointTimeData timeData) {
            DatePeriodPointSingleYear singleYear = yearPeriod as DatePeriodPointSingleYear;
            // Only a plain year (not double, half or quarter) can carry a time of day; month and
            // day are taken unchecked.
            if (singleYear == null || singleYear.Multiplier != DatePeriodPointMultiplier.None || timeData == null)
                return null;
            return new DatePeriodPointTime(singleYear.Year, month, day, timeData.Hour, timeData.Minute, timeData.Second, singleYear.Qualifier, DateReferenceModifier.None);
        }

        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data) {
            // Accepts only a single hour, minute or second; a coarser unit or a precision length
            // other than 1 returns null.
            if ((data.PrecisionUnit != DateReferencePrecisionUnit.Hour && 
                data.PrecisionUnit != DateReferencePrecisionUnit.Minute && 
                data.PrecisionUnit != DateReferencePrecisionUnit.Second) || 
                data.PrecisionLength != 1)
                return null;

            long year;
            DateReferenceYearQualifier qualifier;
            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out year, out qualifier);

            // Finer fields are read only when the unit reaches them, so hour precision ignores any
            // Minute or Second in the data.
            int? minute = (data.PrecisionUnit == DateReferencePrecisionUnit.Minute || data.PrecisionUnit == DateReferencePrecisionUnit.Second) ?
                data.Minute : (int?)null;
            int? second = (data.PrecisionUnit == DateReferencePrecisionUnit.Second) ? data.Second : (int?)null;

            return new DatePeriodPointTime(year, data.Month, data.Day, data.Hour, minute, second, qualifier,
                                           data.Modifier);
        }

        /// <summary>
        /// Minute 59 becomes 0 and bumps the hour, which in turn may roll the day.
        /// </summary>
        private static void IncrementMinute(ref int? minute, ref int hour, ref DatePeriodPointDay dayPeriod) {
            minute = minute + 1;
            if (minute > 59) {
                minute = 0;
                IncrementHour(ref hour, ref dayPeriod);
            }
        }

        private static void IncrementHour(ref int hour, ref DatePeriodPointDay dayPeriod) {
            hour = hour + 1;
            if (hour > 23) {
                hour = 0;
                // The day period's own GetNextPeriod handles month and year rollover; the cast
                // expects it to return a DatePeriodPointDay.
                dayPeriod = (DatePeriodPointDay) dayPeriod.GetNextPeriod();
            }
        }
    }
}
