/*
 * Represents a span of days inside one month, stored as a bare start day number plus a full end
 * day point whose year, month and qualifier the start borrows. The constructor checks the numbers,
 * and TryCreateFromPeriods turns two periods into this form or returns null. StartPeriod and
 * ToRangeData both rebuild the start point from the end on every call.
 */
#region using

using System;
using Sytato.Utility;


#endregion

namespace Sytato.DataTypes.Date
{
    public class DatePeriodRangeDay: DatePeriodRange
    {
        private readonly int m_startDay;
        private readonly DatePeriodPointDay m_endDayPeriod;

        /// <summary>
        /// Checks run in order: day range, then null end, then ordering, so a start of 0 with a
        /// null end reports the day first. With an end day of 10, a start of 3 is kept, while a
        /// start of 10 or 12 throws.
        /// </summary>
        public DatePeriodRangeDay(int startDay, DatePeriodPointDay endDayPeriod)
        {
            if (startDay < 1 || startDay > 31)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid day: {0}",startDay));
            }

            if (endDayPeriod == null)
            {
                throw new ArgumentNullException("endDayPeriod");
            }

            if (startDay >= endDayPeriod.Day)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Start day:{0} is not before end day:{1}", startDay, endDayPeriod));
            }            
            
            m_startDay = startDay;
            m_endDayPeriod = endDayPeriod;
        }

        public int StartDay
        {
            get
            {
                return m_startDay;
            }
        }

        public DatePeriodPointDay EndDayPeriod
        {
            get
            {
                return m_endDayPeriod;
            }
        }

        public override DatePeriodPoint StartPeriod
        {
            get
            {
                // A new point with no multiplier or modifier is built on each read, so two reads
                // return separate instances.
                return new DatePeriodPointDay(m_endDayPeriod.Year, m_endDayPeriod.Month, m_startDay,
                                              m_endDayPeriod.Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
            }
        }

        public override DatePeriodPoint EndPeriod
        {
            get
            {
                return m_endDayPeriod;
            }
        }

        public override DateReferenceRangeData ToRangeData()
        {
            return new DateReferenceRangeData(GetStartDayPeriod().ToPointData(), m_endDayPeriod.ToPointData());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Only the start's Day survives; its qualifier, multiplier and modifier give way to the
        /// end's. Points in the same month still go to the constructor, so a start day not before
        /// the end day throws rather than returning null.
        /// </summary>
        internal static DatePeriodRangeDay TryCreateFromPeriods(DatePeriod startPeriod, DatePeriod endPeriod)
        {
            if (!(startPeriod is DatePeriodPointDay) ||
                !(endPeriod is DatePeriodPointDay))
            {
                return null;
            }
            var startDay = (DatePeriodPointDay)startPeriod;
            var endDay = (DatePeriodPointDay)endPeriod;
            if (!startDay.GetMonthPeriod().Equals(endDay.GetMonthPeriod()))
            {
                return null;
            }
            return new DatePeriodRangeDay(startDay.Day, endDay);
        }

        /// <summary>
        /// Builds the same value as StartPeriod, so a change to one must be made to the other for
        /// range data and StartPeriod to agree.
        /// </summary>
        private DatePeriodPointDay GetStartDayPeriod()
        {
            return new DatePeriodPointDay(
                                m_endDayPeriod.Year,
                                m_endDayPeriod.Month,
                                m_startDay,
                                m_endDayPeriod.Qualifier,
                                DatePeriodPointMultiplier.None,
                                DateReferenceModifier.None);
        }
    }
}
