/*
 * Represents a span between two single year points that carry no multiplier, keeping both points
 * exactly as given. StartPeriod and EndPeriod return those stored instances rather than rebuilding
 * them, and ToRangeData converts each one directly. TryCreateFromPeriods uses IsSimpleYearRange to
 * decide whether two periods fit this form, returning null if they do not.
 */
#region using

using System;


#endregion

namespace Sytato.DataTypes.Date
{
    public class DatePeriodRangeSingleYear: DatePeriodRange
    {
        private readonly DatePeriodPointSingleYear m_start;
        private readonly DatePeriodPointSingleYear m_end;

        /// <summary>
        /// Only nulls are rejected here. The constructor checks neither the order of the years nor
        /// their multipliers, so direct callers can build ranges that TryCreateFromPeriods would
        /// refuse.
        /// </summary>
        public DatePeriodRangeSingleYear(DatePeriodPointSingleYear start, DatePeriodPointSingleYear end)
        {
            if (start == null)
            {
                throw new ArgumentNullException("start");
            }

            if (end == null)
            {
                throw new ArgumentNullException("end");
            }

            m_start = start;
            m_end = end;
        }

        public DatePeriodPointSingleYear StartYearPeriod
        {
            get
            {
                return m_start;
            }
        }

        public DatePeriodPointSingleYear EndYearPeriod
        {
            get
            {
                return m_end;
            }
        }

        public override DatePeriodPoint StartPeriod
        {
            get
            {
                return m_start;
            }
        }

        public override DatePeriodPoint EndPeriod
        {
            get
            {
                return m_end;
            }
        }

        public override DateReferenceRangeData ToRangeData()
        {
            return new DateReferenceRangeData(m_start.ToPointData(), 
                                              m_end.ToPointData());
        }
        
        /// <summary>
        /// Both arguments must be single year points. A pair where either point has a multiplier
        /// yields null.
        /// </summary>
        internal static DatePeriodRange TryCreateFromPeriods(DatePeriod start, DatePeriod end)
        {
            if (!(start is DatePeriodPointSingleYear) ||
                !(end is DatePeriodPointSingleYear))
            {
                return null;
            }

            var startYear = (DatePeriodPointSingleYear)start;
            var endYear = (DatePeriodPointSingleYear)end;
            if (!IsSimpleYearRange(startYear, endYear))
            {
                return null;
            }

            return new DatePeriodRangeSingleYear(startYear, endYear);
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// True only when neither point has a multiplier. Both arguments are read without a null
        /// check, so they must be non-null.
        /// </summary>
        internal static bool IsSimpleYearRange(DatePeriodPointSingleYear start, DatePeriodPointSingleYear end)
        {
            return start.Multiplier == DatePeriodPointMultiplier.None && end.Multiplier == DatePeriodPointMultiplier.None;
        }
    }
}
