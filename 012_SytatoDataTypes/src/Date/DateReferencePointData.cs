using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Layout for a serialized date reference point.
    /// 
    /// Here's some example XML, specifying the Gregorian Calendar Date (00) of Oct 23, 2004 11AM at High precision:
    /// <![CDATA[
    /// <date:reference type="CalendarDate" subtype="00">
    ///     <date:year>2004</date:year>
    ///     <date:month>10</date:month>
    ///     <date:day>23</date:day>
    ///     <date:hour>11</date:hour>
    ///     <date:precision unit="Day">1</date:precision>
    ///     <date:precision unit="Hour">1</date:precision>
    /// </date:reference>
    /// ]]>
    /// </summary>
    public class DateReferencePointData
    {
        /// <summary>
        /// Defaults describe 1 January of year 1 at midnight, with Year precision of length 1.
        /// </summary>
        public DateReferencePointData()
        {
            m_year = 1;
            m_day = 1;
            m_month = 1;
            m_hour = 0;
            m_minute = 0;
            m_second = 0;
            m_precisionUnit = DateReferencePrecisionUnit.Year;
            m_precisionLength = 1;
            m_modifier = DateReferenceModifier.None;
            m_hint = DateReferenceHint.None;
        }

        public long Year
        {
            get { return m_year; }
            set
            {
                m_year = value;
            }
        }

        public int Month
        {
            get { return m_month; }
            set { m_month = value; }
        }

        public int Day
        {
            get { return m_day; }
            set { m_day = value; }
        }

        public int Hour
        {
            get { return m_hour; }
            set { m_hour = value; }
        }

        public int Minute
        {
            get { return m_minute; }
            set { m_minute = value; }
        }

        public int Second
        {
            get { return m_second; }
            set { m_second = value; }
        }

        public DateReferencePrecisionUnit PrecisionUnit
        {
            get { return m_precisionUnit; }
            set { m_precisionUnit = value; }
        }

        public long PrecisionLength
        {
            get { return m_precisionLength; }
            set { m_precisionLength = value; }
        }

        public DateReferenceModifier Modifier
        {
            get { return m_modifier; }
            set { m_modifier = value; }
        }

        public DateReferenceHint Hint { get { return m_hint; } set { m_hint = value; } }

        /// <summary>
        /// Each Has property is true when the precision unit is that level or finer; with Year
        /// precision all five are false, though the fields still hold their defaults.
        /// </summary>
        public bool HasMonth { get { return m_precisionUnit == DateReferencePrecisionUnit.Month || m_precisionUnit == DateReferencePrecisionUnit.Day || m_precisionUnit == DateReferencePrecisionUnit.Hour || m_precisionUnit == DateReferencePrecisionUnit.Minute || m_precisionUnit == DateReferencePrecisionUnit.Second; } }
        public bool HasDay { get { return m_precisionUnit == DateReferencePrecisionUnit.Day || m_precisionUnit == DateReferencePrecisionUnit.Hour || m_precisionUnit == DateReferencePrecisionUnit.Minute || m_precisionUnit == DateReferencePrecisionUnit.Second; } }
        public bool HasHour { get { return m_precisionUnit == DateReferencePrecisionUnit.Hour || m_precisionUnit == DateReferencePrecisionUnit.Minute || m_precisionUnit == DateReferencePrecisionUnit.Second; } }
        public bool HasMinute { get { return m_precisionUnit == DateReferencePrecisionUnit.Minute || m_precisionUnit == DateReferencePrecisionUnit.Second; } }
        public bool HasSecond { get { return m_precisionUnit == DateReferencePrecisionUnit.Second; } }

        /// <summary>
        /// Copies all ten fields from data, making this instance a value copy; a null argument
        /// throws NullReferenceException on the first field read.
        /// </summary>
        public void SetAllData(DateReferencePointData data)
        {
            m_year = data.m_year;
            m_month = data.m_month;
            m_day = data.m_day;
            m_hour = data.m_hour;
            m_minute = data.m_minute;
            m_second = data.m_second;
            m_precisionUnit = data.m_precisionUnit;
            m_precisionLength = data.m_precisionLength;
            m_modifier = data.m_modifier;
            m_hint = data.m_hint;
        }

        public override string ToString()
        {
            return StringUtility.FormatInvariant("PointData: Year:{0}, Month:{1}, Day:{2}, Hour:{3}, Minute:{4}, Second:{5}, PrecisionUnit:{6}, PrecisionLength:{7}, Modifier:{8}, Hint:{9}",
                m_year, m_month, m_day, m_hour, m_minute, m_second, m_precisionUnit, m_precisionLength, m_modifier, m_hint);

        }

        /// <summary>
        /// Only the six date and time fields are compared; precision unit, precision length,
        /// modifier and hint are ignored, and null gives false.
        /// </summary>
        internal bool ValuesEqual(DateReferencePointData other)
        {
            return other != null &&
                m_year == other.m_year &&
                m_month == other.m_month &&
                m_day == other.m_day &&
                m_hour == other.m_hour &&
                m_minute == other.m_minute &&
                m_second == other.m_second;
        }

        /// <summary>
        /// Orders by year, then month, day, hour, minute and second, returning the first non-zero
        /// comparison; like ValuesEqual it ignores precision, modifier and hint.
        /// </summary>
        internal int CompareValuesTo(DateReferencePointData other)
        {
            // A null other sorts before this instance.
            if (ReferenceEquals(other, null))
            {
                return 1;
            }

            int year = m_year.CompareTo(other.m_year);
            if (year != 0)
            {
                return year;
            }

            int month = m_month.CompareTo(other.m_month);
            if (month != 0)
            {
                return month;
            }

            int day = m_day.CompareTo(other.m_day);
            if (day != 0)
            {
                return day;
            }

            int hour = m_hour.CompareTo(other.m_hour);
            if (hour != 0)
            {
                return hour;
            }

            int minute = m_minute.CompareTo(other.m_minute);
            if (minute != 0)
            {
                return minute;
            }

            return m_second.CompareTo(other.m_second);
        }

        /// <summary>
        /// Adds value in the given unit in place; overflow past a field's maximum carries into the
        /// next larger unit through recursive calls, so one call may change several fields.
        /// </summary>
        internal void Add(long value, DateReferencePrecisionUnit unit)
        {
            if (value == 0)
            {
                return;
            }

            // Non-year units are cast to int below, so values above int.MaxValue are rejected
            // first.
            if (unit != DateReferencePrecisionUnit.Year && value > int.MaxValue)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Value {0} is too large for unit {1}", value, unit));
            }

            int intValue = (int)value;
            switch (unit)
            {
                case DateReferencePrecisionUnit.Year:
                    // There is no year zero: when a positive step takes a negative year to zero or
                    // above, one more is added. Example: -1 plus 1 gives 0, which is at least 0
                    // and below 1, so it becomes 1; -3 plus 5 gives 2, below 5, so it becomes 3.
                    m_year += value;
                    if (m_year >= 0 && m_year < value)
                    {
                        ++m_year;
                    }

                    break;
                case DateReferencePrecisionUnit.Month:
                    // Example with a 1 to 12 range: month 11 plus 3 gives 14, AdjustAndCarry
                    // returns 2 and carries 1 year.
                    m_month = AdjustAndCarry(m_month + intValue, DateReferencePoint.MinMonth, DateReferencePoint.MaxMonth, v => Add(v, DateReferencePrecisionUnit.Year));
                    break;
                case DateReferencePrecisionUnit.Day:
                    // Days go one month at a time because month lengths vary: each pass either
                    // fits the rest into the current month or moves to day 1 of the next month and
                    // keeps the remainder. Example: 30 January plus 5 gives 35, above 31, so the
                    // remainder is 3, the date becomes 1 February, and the next pass lands on 4
                    // February.
                    while (value > 0)
                    {
                        int newDay = m_day + (int)value;
                        // Read on each pass, so after the month Add below it reflects the new
                        // month and year.
                        int daysInMonth = DateReferencePoint.GetDaysInMonth(m_year, m_month);
                        if (newDay > daysInMonth)
                        {
                            value = newDay - daysInMonth - 1;
                            newDay = 1;
                            Add(1, DateReferencePrecisionUnit.Month);
                        }
                        else
                        {
                            value = 0;
                        }
                        m_day = newDay;
                    }
                    break;
                case DateReferencePrecisionUnit.Hour:
                    // Hours carry into days, which go through the day loop above so month lengths
                    // are respected.
                    m_hour = AdjustAndCarry(m_hour + intValue, DateReferencePoint.MinHour, DateReferencePoint.MaxHour, v => Add(v, DateReferencePrecisionUnit.Day));
                    break;
                case DateReferencePrecisionUnit.Minute:
                    m_minute = AdjustAndCarry(m_minute + intValue, DateReferencePoint.MinMinute, DateReferencePoint.MaxMinute, v => Add(v, DateReferencePrecisionUnit.Hour));
                    break;
                case DateReferencePrecisionUnit.Second:
                    m_second = AdjustAndCarry(m_second + intValue, DateReferencePoint.MinSecond, DateReferencePoint.MaxSecond, v => Add(v, DateReferencePrecisionUnit.Minute));
                    break;
            }
        }

        /// <summary>
        /// Converts the point to a fractional year: the year plus the share of that year elapsed
        /// before this instant. Example: 1 March 2004 at midnight is in a leap year, so 60 days
        /// over 366 gives about 2004.164.
        /// </summary>
        internal double ToDouble()
        {
            // Leap years follow the Gregorian rule only after 1582; years up to 1582, negative
            // ones included, always use the 365-day table.
            bool isLeapYear = Year > 1582 && (Year % 4 == 0 && Year % 100 != 0 || Year % 400 == 0);
            // Entry i holds the days in the months before month i + 1, and entry 12 is the year
            // length used as the divisor.
            int[] cumulativeDaysPerMonth = isLeapYear
                ? new[] { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 }
                : new[] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };
            double daysFromSeconds = Second / 60.0;
            double daysFromMinutes = (Minute + daysFromSeconds) / 60.0;
            // Seconds fold into minutes, minutes into hours, and hours into a fraction of a day.
            double daysFromHours = (Hour + daysFromMinutes) / 24.0;
            double day = ((cumulativeDaysPerMonth[Month - 1]) + (Day - 1) + daysFromHours) / (cumulativeDaysPerMonth[12]);
            // Negative years get one added because there is no year zero, so year -1 maps into the
            // range 0 to 1, directly below year 1.
            return Year + (Year < 0 ? 1 : 0) + day;
        }

        /// <summary>
        /// Wraps newValue into minValue..maxValue and passes the number of whole wraps to the
        /// higher unit; only values above maxValue are changed. Example for 0 to 59: 130 gives
        /// adjust 60, carry 2 and a result of 10.
        /// </summary>
        private static int AdjustAndCarry(int newValue, int minValue, int maxValue, Action<long> addToHigherUnit)
        {
            if (newValue > maxValue)
            {
                int adjust = maxValue - minValue + 1;
                long carry = (newValue - minValue) / adjust;
                newValue = (newValue - minValue) % adjust + minValue;
                addToHigherUnit(carry);
            }

            return newValue;
        }

        private long m_year;
        private int m_month; // 1-12
        private int m_day; // 1..

        private int m_hour; // in 24 hour format, 0-23
        private int m_minute; // 0-59
        private int m_second; // 0-59

        /// <summary>
        /// Unit and length say how coarse the point is, for example Day with length 2 for a two-day
        /// period; they drive the Has properties but not the comparisons.
        /// </summary>
        private DateReferencePrecisionUnit m_precisionUnit;
        private long m_precisionLength;

        private DateReferenceModifier m_modifier;
        private DateReferenceHint m_hint;
    }
}
