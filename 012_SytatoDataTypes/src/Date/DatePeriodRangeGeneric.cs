/*
 * Represents a range whose ends are any two period points, stored as given with no check on their
 * kind, order or agreement. Its TryCreateFromPeriods only requires both inputs to be points, so
 * when it is tried after the narrower range kinds it accepts pairs they refuse.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
  public class DatePeriodRangeGeneric : DatePeriodRange
  {
    readonly DatePeriodPoint m_start;
    readonly DatePeriodPoint m_end;

    public DatePeriodRangeGeneric(DatePeriodPoint start, DatePeriodPoint end)
    {
      if (start == null)
        throw new System.ArgumentNullException("start");
      if (end == null)
        throw new System.ArgumentNullException("end");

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

    internal static DatePeriodRange TryCreateFromPeriods(DatePeriod start, DatePeriod end)
    {
      // Any input that is not a point, such as another range, gives null.
      if (!(start is DatePeriodPoint) || !(end is DatePeriodPoint))
        return null;

      return new DatePeriodRangeGeneric((DatePeriodPoint)start, (DatePeriodPoint)end);
    }

    internal override void Accept(IDatePeriodVisitor visitor)
    {
      visitor.Visit(this);
    }
  }
}
