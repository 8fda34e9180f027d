/*
 * Holds a range between any two period points, storing both as given and returning them unchanged
 * from StartPeriod and EndPeriod. It checks nothing beyond null: neither their order nor whether
 * they are the same kind of point.
 */
#region using

using System;


#endregion

namespace Sytato.DataTypes.Date
{
    public class DatePeriodRangeGeneric : DatePeriodRange
    {
        private readonly DatePeriodPoint m_start;
        private readonly DatePeriodPoint m_end;

        public DatePeriodRangeGeneric(DatePeriodPoint start, DatePeriodPoint end)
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
            return new DateReferenceRangeData(m_start.ToPointData(), m_end.ToPointData());
        }

        /// <summary>
        /// Returns null only when either argument is not a point; two points of different kinds, or
        /// an end before the start, still produce a range.
        /// </summary>
        internal static DatePeriodRange TryCreateFromPeriods(DatePeriod start, DatePeriod end)
        {
            if (!(start is DatePeriodPoint) ||
                !(end is DatePeriodPoint))
            {
                return null;
            }
            return new DatePeriodRangeGeneric((DatePeriodPoint)start, (DatePeriodPoint)end);
        }

        /// <summary>
        /// Double dispatch: calls the visitor overload that takes this type.
        /// </summary>
        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
