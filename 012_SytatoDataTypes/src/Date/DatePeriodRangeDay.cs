/*
 * Represents a range of days within one month, stored as a bare start day number beside the
 * complete end day period. The start's year, month and qualifier are always taken from the end, so
 * both ends share a month by construction. Both start views build that start point afresh on each
 * call, with no multiplier or modifier. TryCreateFromPeriods turns a pair of parsed periods into
 * this form when both are day points of the same month, and returns null otherwise.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
  public class DatePeriodRangeDay : DatePeriodRange
  {
    readonly int m_startDay;
    readonly DatePeriodPointDay m_endDayPeriod;

    public DatePeriodRangeDay(int startDay, DatePeriodPointDay endDayPeriod)
    {
      if (startDay < DateReferencePoint.MinDay || startDay > DateReferencePoint.MaxDay)
        throw new System.ArgumentException(StringUtility.FormatInvariant("Invalid day: {0}", startDay));
      if (endDayPeriod == null)
        throw new System.ArgumentNullException("endDayPeriod");
      // The start must be strictly earlier: start 12 with end day 20 passes, while 20 to 20 or 25
      // to 20 throws.
      if (startDay >= endDayPeriod.Day)
        throw new System.ArgumentException(StringUtility.FormatInvariant("Start day:{0} is not before end day:{1}", startDay, endDayPeriod));

      m_startDay = startDay;
      m_endDayPeriod = endDayPeriod;
    }

    public int StartDay
    {
      get { return m_startDay; }
    }

    public DatePeriodPointDay EndDayPeriod
    {
      get { return m_endDayPeriod; }
    }

    public override DatePeriodPoint StartPeriod
    {
      get
      {
        return new DatePeriodPointDay(
          m_endDayPeriod.Year, m_endDayPeriod.Month, m_startDay, 
          m_endDayPeriod.Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
      }
    }

    DatePeriodPointDay GetStartDayPeriod()
    {
      return new DatePeriodPointDay(
        m_endDayPeriod.Year, m_endDayPeriod.Month, m_startDay,
        m_endDayPeriod.Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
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

    ///<summary>
    /// Get the point implied by the period.
    /// the period should not be invalid.
    ///</summary>
    internal static DatePeriodRangeDay TryCreateFromPeriods(DatePeriod startPeriod, DatePeriod endPeriod)
    {
      if (!(startPeriod is DatePeriodPointDay) || !(endPeriod is DatePeriodPointDay))
        return null;

      var dayStart = (DatePeriodPointDay)startPeriod;
      var dayEnd = (DatePeriodPointDay)endPeriod;
      if (!dayStart.GetMonthPeriod().Equals(dayEnd.GetMonthPeriod()))
        return null;

      // Only the start's Day number is kept, and its other parts come from dayEnd. Days in the
      // same month that are not in order reach the constructor and throw instead of giving null.
      return new DatePeriodRangeDay(dayStart.Day, dayEnd); 
    }
  }
}
