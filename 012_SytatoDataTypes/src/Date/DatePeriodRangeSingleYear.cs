/*
 * Represents a range of two single-year points kept whole, unlike the day and month ranges, so
 * each end keeps its own qualifier and modifier. The constructor checks only for null and not for
 * order. TryCreateFromPeriods accepts two single-year points and passes them through
 * IsSimpleYearRange, giving null when that check fails.
 */
namespace Sytato.DataTypes.Date
{
  public class DatePeriodRangeSingleYear : DatePeriodRange
  {
    readonly DatePeriodPointSingleYear m_start;
    readonly DatePeriodPointSingleYear m_end;

    public DatePeriodRangeSingleYear(DatePeriodPointSingleYear start, DatePeriodPointSingleYear end)
    {
      if (start == null)
        throw new System.ArgumentNullException("start");
      if (end == null)
        throw new System.ArgumentNullException("end");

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
      return new DateReferenceRangeData(m_start.ToPointData(), m_end.ToPointData());
    }

    internal static DatePeriodRange TryCreateFromPeriods(DatePeriod start, DatePeriod end)
    {
      if (!(start is DatePeriodPointSingleYear) || !(end is DatePeriodPointSingleYear))
        return null;

      var yearSingleStart = (DatePeriodPointSingleYear)start;
      var yearSingleEnd = (DatePeriodPointSingleYear)end;
      // Multiplied years are left for the generic range, which takes any two points.
      if (!IsSimpleYearRange(yearSingleStart, yearSingleEnd))
        return null;

      return new DatePeriodRangeSingleYear(yearSingleStart, yearSingleEnd); 
    }

    internal static bool IsSimpleYearRange(DatePeriodPointSingleYear start, DatePeriodPointSingleYear end)
    {
      // A pair counts as simple only when neither end carries a multiplier. Qualifiers and order
      // are not compared, so 1950 to 1940 is accepted.
      return start.Multiplier == DatePeriodPointMultiplier.None && end.Multiplier == DatePeriodPointMultiplier.None;
    }

    internal override void Accept(IDatePeriodVisitor visitor)
    {
      visitor.Visit(this);
    }
  }
}
