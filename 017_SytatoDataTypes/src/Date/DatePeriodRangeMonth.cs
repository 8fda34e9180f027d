/*
 * Represents a span of months within one year, stored as a start month number and modifier plus a
 * full end month point. The start point is rebuilt from the end's year and qualifier by
 * StartPeriod and, identically, by GetStartPeriod for ToRangeData. TryCreateFromPeriods converts
 * two month points sharing a year into this form and returns null for anything else.
 */
#region using

using System;
using Sytato.Utility;


#endregion

namespace Sytato.DataTypes.Date
{
    public class DatePeriodRangeMonth : DatePeriodRange
    {
        private readonly DateReferenceModifier m_startModifier;
        private readonly int m_startMonth;
        private readonly DatePeriodPointMonth m_endMonthPeriod;

        /// <summary>
        /// The modifier is stored without checks. With an end of June (6), a start of 3 is
        /// accepted, while 6 or 9 throws; months outside 1 to 12 throw before the null check runs.
        /// </summary>
        public DatePeriodRangeMonth(DateReferenceModifier startModifier, int startMonth, DatePeriodPointMonth endMonthPeriod)
        {
            if (startMonth < 1 || startMonth > 12)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid month:{0}", startMonth));
            }

            if (endMonthPeriod == null)
            {
                throw new ArgumentNullException("endMonthPeriod");
            }

            if (startMonth >= endMonthPeriod.Month)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Start month:{0} is not before the end month:{1}", 
                                            startMonth, endMonthPeriod));
            }
            
            m_startModifier = startModifier;
            m_startMonth = startMonth;
            m_endMonthPeriod = endMonthPeriod;
        }

        public DateReferenceModifier StartModifier
        {
            get
            {
                return m_startModifier;
            }
        }

        public int StartMonth
        {
            get
            {
                return m_startMonth;
            }
        }

        public DatePeriodPointMonth EndMonthPeriod
        {
            get
            {
                return m_endMonthPeriod;
            }
        }

        public override DatePeriodPoint StartPeriod
        {
            get
            {
                // This public start keeps the stored modifier, as GetStartPeriod does, so
                // stored range data and StartPeriod agree.
                return new DatePeriodPointMonth(m_endMonthPeriod.Year, m_startMonth,
                                                m_endMonthPeriod.Qualifier, DatePeriodPointMultiplier.None, m_startModifier);
            }
        }

        public override DatePeriodPoint EndPeriod
        {
            get
            {
                return m_endMonthPeriod;
            }
        }

        public override DateReferenceRangeData ToRangeData()
        {
            return new DateReferenceRangeData(GetStartPeriod().ToPointData(), m_endMonthPeriod.ToPointData());
        }

        /// <summary>
        /// Whether both months share a year is judged by comparing the year periods each point
        /// yields. The start keeps its month and modifier but loses its own multiplier and
        /// qualifier. A start month not before the end month makes the constructor throw instead of
        /// returning null.
        /// </summary>
        internal static DatePeriodRangeMonth TryCreateFromPeriods(DatePeriod startPeriod, DatePeriod endPeriod)
        {
            if (!(startPeriod is DatePeriodPointMonth) ||
                !(endPeriod is DatePeriodPointMonth))
            {
                return null;
            }
            var startMonth = (DatePeriodPointMonth)startPeriod;
            var endMonth = (DatePeriodPointMonth)endPeriod;
            if (!startMonth.GetYearPeriod().Equals(endMonth.GetYearPeriod()))
            {
                return null;
            }
            return new DatePeriodRangeMonth(startMonth.Modifier, startMonth.Month, endMonth);
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Builds a fresh start point with no multiplier on each call; any change here must be
        /// mirrored in StartPeriod, which constructs the same value.
        /// </summary>
        private DatePeriodPointMonth GetStartPeriod()
        {
            return new DatePeriodPointMonth(m_endMonthPeriod.Year, m_startMonth,
                                    m_endMonthPeriod.Qualifier, DatePeriodPointMultiplier.None, m_startModifier);
        }
    }
}
