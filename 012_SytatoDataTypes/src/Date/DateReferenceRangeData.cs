/*
 * Carries the start and end point data for building a range and lets parsing code overwrite them
 * in place. Each Set method copies period data into the two existing point-data objects and then
 * adjusts single fields. The fields are readonly references, but their contents change, so the
 * objects a caller passed in see every update. Each Set method returns without any change when a
 * period it needs is null.
 */
using System;

namespace Sytato.DataTypes.Date
{
  /// <summary>
  /// A data object that provides all of the information to construct a DateReferenceRange.
  /// </summary>
  public class DateReferenceRangeData
  {
    readonly DateReferencePointData m_start;
    readonly DateReferencePointData m_end;

    public DateReferenceRangeData(DateReferencePointData start, DateReferencePointData end)
    {
      if (start == null)
        throw new ArgumentNullException("start");
      m_start = start;
      m_end = end;
    }

    public DateReferencePointData Start
    {
      get { return m_start; }
    }

    public DateReferencePointData End
    {
      get { return m_end; }
    }

    public void SetPeriodRange(DatePeriodPoint startPeriod, DatePeriodPoint endPeriod)
    {
      DateReferencePoint startPoint;
      DateReferencePoint endPoint;

      if (startPeriod == null || endPeriod == null)
        return;

      startPoint = startPeriod.ToPoint(CommonDataTypes.Date);
      endPoint = endPeriod.ToPoint(CommonDataTypes.Date);

      // When the start converts to a later point than the end, an AD start is read as BC instead,
      // and the pair is then swapped if it is still out of order. For 200 AD to 300 BC, the start
      // becomes 200 BC, which is still after 300 BC, so the result is 300 BC to 200 BC.
      if (startPoint > endPoint)
      {
        if (startPeriod.Qualifier == DateReferenceYearQualifier.AD)
        {
          startPeriod = startPeriod.ConvertToQualifier(DateReferenceYearQualifier.BC);
          startPoint = startPeriod.ToPoint(CommonDataTypes.Date);
        }
      }

      // handle "x B.C. - y B.C."
      if (startPoint > endPoint && startPeriod.Qualifier == DateReferenceYearQualifier.BC)
      {
        DatePeriodPoint temp;

        temp = endPeriod;
        endPeriod = startPeriod;
        startPeriod = temp;
      }

      // Both ends are written only after the final order is settled. Only this method reorders;
      // the other Set methods store the ends as given.
      m_start.SetAllData(startPeriod.ToPointData());
      m_end.SetAllData(endPeriod.ToPointData());
    }

    public void SetYearRange(long startYearValue, DatePeriodPoint endYearPeriod)
    {
      SetYearRange(DateReferenceModifier.None, startYearValue, DateReferenceModifier.None, endYearPeriod);
    }

    public void SetYearRange(DateReferenceModifier startModifier, long startYearValue, DateReferenceModifier endModifier, DatePeriodPoint endYearPeriod)
    {
      if (endYearPeriod == null)
        return;

      // transfer over type and qualifier if it is an ordinal
      DatePeriodPoint startPeriod;
      // The start takes the end's kind and qualifier: an ordinal end gives an ordinal start with
      // the same base precision length, and any other end gives a single-year start.
      var ordinalYearPeriod = endYearPeriod as DatePeriodPointOrdinalYear;
      if (ordinalYearPeriod == null)
      {
        startPeriod = new DatePeriodPointSingleYear(startYearValue, endYearPeriod.Qualifier);
      }
      else
      {
        startPeriod = new DatePeriodPointOrdinalYear((int)startYearValue, ordinalYearPeriod.BasePrecisionLength, endYearPeriod.Qualifier);
      }
      
      m_start.SetAllData(startPeriod.ToPointData());
      m_end.SetAllData(endYearPeriod.ToPointData());

      // The modifiers are assigned after the copies, so they take effect over whatever the copied
      // data held.
      m_start.Modifier = startModifier;
      m_end.Modifier = endModifier;
    }

    public void SetYearRange(DatePeriodPoint startYearPeriod, DatePeriodPoint endYearPeriod)
    {
      if (startYearPeriod == null || endYearPeriod == null)
        return;

      m_start.SetAllData(startYearPeriod.ToPointData());
      m_end.SetAllData(endYearPeriod.ToPointData());
    }

    public void SetMonthRange(int startMonth, int endMonth, DatePeriodPoint yearPeriod)
    {
      SetMonthRange(DateReferenceModifier.None, startMonth, endMonth, yearPeriod);
    }

    public void SetMonthRange(DateReferenceModifier startModifier, int startMonth, int endMonth, DatePeriodPoint yearPeriod)
    {
      if (yearPeriod == null)
        return;

      // Both ends begin as copies of the year's point data, then get their own month, month
      // precision and a length of one. Only the start receives the given modifier, and month order
      // is not checked.
      DateReferencePointData yearPeriodPointData = yearPeriod.ToPointData();

      m_start.SetAllData(yearPeriodPointData);
      m_end.SetAllData(yearPeriodPointData);

      m_start.Modifier = startModifier;
      m_start.Month = startMonth;
      m_end.Month = endMonth;

      m_start.PrecisionUnit = DateReferencePrecisionUnit.Month;
      m_end.PrecisionUnit = DateReferencePrecisionUnit.Month;

      m_start.PrecisionLength = 1;
      m_end.PrecisionLength = 1;
    }

    public void SetDayRange(int startDay, int endDay, int month, DatePeriodPoint yearPeriod)
    {
      SetDayRange(DateReferenceModifier.None, startDay, endDay, month, yearPeriod);
    }

    public void SetDayRange(DateReferenceModifier startModifier, int startDay, int endDay, int month, DatePeriodPoint yearPeriod)
    {
      if (yearPeriod == null)
        return;

      // Works like SetMonthRange, except that both ends share the one month and differ only in
      // day, at day precision.
      DateReferencePointData yearPeriodPointData = yearPeriod.ToPointData();

      m_start.SetAllData(yearPeriodPointData);
      m_end.SetAllData(yearPeriodPointData);

      m_start.Modifier = startModifier;
      m_start.Day = startDay;
      m_end.Day = endDay;
      m_start.Month = month;
      m_end.Month = month;

      m_start.PrecisionUnit = DateReferencePrecisionUnit.Day;
      m_end.PrecisionUnit = DateReferencePrecisionUnit.Day;

      m_start.PrecisionLength = 1;
      m_end.PrecisionLength = 1;
    }
  }
}
