/*
 * Represents a span of ordinal years that share one qualifier and base precision, stored as a
 * start ordinal and modifier plus a full end year point. The start point is rebuilt from the end's
 * precision and qualifier, both by StartPeriod and by GetStartPeriod for ToRangeData.
 * TryCreateFromPeriods accepts only two ordinal year points without multipliers whose precision
 * and qualifier agree, and returns null otherwise.
 */
#region using

using System;
using Sytato.Utility;


#endregion

namespace Sytato.DataTypes.Date
{
    public class DatePeriodRangeOrdinalYear : DatePeriodRange
    {
        private readonly DateReferenceModifier m_startModifier;
        private readonly int m_startOrdinal;
        private readonly DatePeriodPointOrdinalYear m_endYearPeriod;

        /// <summary>
        /// Zero and negative ordinals are rejected before the null check.
        /// </summary>
        public DatePeriodRangeOrdinalYear(DateReferenceModifier startModifier, int startOrdinal, DatePeriodPointOrdinalYear endYearPeriod)
        {
            if (startOrdinal <= 0)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid startOrdinal:{0}", startOrdinal));
            }

            if (endYearPeriod == null)
            {
                throw new ArgumentNullException("endYearPeriod");
            }

            // Since && binds tighter than ||, this reads as (AD and start >= end) or (BC and end
            // >= start), so AD ordinals must rise and BC ordinals must fall. For an end of 3, an
            // AD start of 2 passes and 5 throws, while a BC start of 5 passes and 2 throws. Any
            // other qualifier skips the ordering check.
            if (endYearPeriod.Qualifier == DateReferenceYearQualifier.AD &&
                    startOrdinal >= endYearPeriod.Ordinal
                || (endYearPeriod.Qualifier == DateReferenceYearQualifier.BC) &&
                     endYearPeriod.Ordinal >= startOrdinal)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("startOrdinal:{0} is not before endYearPeriod:{1}", 
                             startOrdinal, endYearPeriod));
            }

            m_startModifier = startModifier;
            m_startOrdinal = startOrdinal;
            m_endYearPeriod = endYearPeriod;
        }

        public DateReferenceModifier StartModifier
        {
            get
            {
                return m_startModifier;
            }
        }

        public int StartOrdinal
        {
            get
            {
                return m_startOrdinal;
            }
        }

        public DatePeriodPointOrdinalYear EndYearPeriod
        {
            get
            {
                return m_endYearPeriod;
            }
        }

        public override DatePeriodPoint StartPeriod
        {
            get
            {
                // Passes null for the fifth argument and no multiplier, the same values
                // GetStartPeriod uses, so StartPeriod and the range data agree.
                return new DatePeriodPointOrdinalYear(m_startOrdinal, m_endYearPeriod.BasePrecisionLength, 
                                                      m_endYearPeriod.Qualifier, DatePeriodPointMultiplier.None, 
                                                      null, m_startModifier);
            }
        }

        public override DatePeriodPoint EndPeriod
        {
            get
            {
                return m_endYearPeriod;
            }
        }

        public override DateReferenceRangeData ToRangeData()
        {
            return new DateReferenceRangeData(GetStartPeriod().ToPointData(), 
                                               m_endYearPeriod.ToPointData());
        }

        internal static DatePeriodRangeOrdinalYear TryCreateFromPeriods(DatePeriod startPeriod, DatePeriod endPeriod)
        {
            if (!(startPeriod is DatePeriodPointOrdinalYear) ||
                !(endPeriod is DatePeriodPointOrdinalYear))
            {
                return null;
            }
            var startYear = (DatePeriodPointOrdinalYear)startPeriod;
            var endYear = (DatePeriodPointOrdinalYear)endPeriod;
            // The ordinal order is left to the constructor, so a matching pair in the wrong order
            // throws rather than returning null.
            if (startYear.BasePrecisionLength != endYear.BasePrecisionLength ||
                    startYear.Multiplier != DatePeriodPointMultiplier.None ||
                    endYear.Multiplier != DatePeriodPointMultiplier.None ||
                    startYear.Qualifier != endYear.Qualifier)
            {
                return null;
            }

            return new DatePeriodRangeOrdinalYear(startYear.Modifier, startYear.Ordinal, endYear);
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Builds a fresh start point on each call from the stored ordinal and modifier.
        /// </summary>
        private DatePeriodPointOrdinalYear GetStartPeriod()
        {
            return new DatePeriodPointOrdinalYear(
                                m_startOrdinal,
                                m_endYearPeriod.BasePrecisionLength,
                                m_endYearPeriod.Qualifier,
                                DatePeriodPointMultiplier.None,
                                null,
                                m_startModifier);
        }
    }
}
