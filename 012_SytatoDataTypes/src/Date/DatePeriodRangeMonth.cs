/*
 * Represents a range of months within one year, stored as a start month and start modifier beside
 * the full end month period. The start point takes the end's year and qualifier and is rebuilt on
 * each use with no multiplier. StartPeriod and the private GetStartPeriod, which ToRangeData uses,
 * build that same point. TryCreateFromPeriods accepts two month points of the same year and gives
 * null for anything else.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
  public class DatePeriodRangeMonth : DatePeriodRange
  {
    readonly DateReferenceModifier m_startModifier;
    readonly int m_startMonth;
    readonly DatePeriodPointMonth m_endMonthPeriod;

    public DatePeriodRangeMonth(DateReferenceModifier startModifier, int startMonth, DatePeriodPointMonth endMonthPeriod)
    {
      if (startMonth < DateReferencePoint.MinMonth || startMonth > DateReferencePoint.MaxMonth)
        throw new System.ArgumentException(StringUtility.FormatInvariant("Invalid month:{0}", startMonth));
      if (endMonthPeriod == null)
        throw new System.ArgumentNullException("endMonthPeriod");
      // The start month must be strictly below the end's month: 1 to March passes, while 3 to
      // March or 5 to March throws.
      if (startMonth >= endMonthPeriod.Month)
        throw new System.ArgumentException(StringUtility.FormatInvariant("Start month:{0} is not before the end month:{1}", startMonth, endMonthPeriod));

      m_startModifier = startModifier;
      m_startMonth = startMonth;
      m_endMonthPeriod = endMonthPeriod;
    }

    public DateReferenceModifier StartModifier
    {
      get { return m_startModifier; }
    }

    public int StartMonth
    {
      get { return m_startMonth; }
    }

    public DatePeriodPointMonth EndMonthPeriod
    {
      get { return m_endMonthPeriod; }
    }

    public override DatePeriodPoint StartPeriod
    {
      get
      {
        // Keeps m_startModifier, as GetStartPeriod (used by ToRangeData) does.
        return new DatePeriodPointMonth(
          m_endMonthPeriod.Year, m_startMonth, 
          m_endMonthPeriod.Qualifier, DatePeriodPointMultiplier.None, m_startModifier);
      }
    }

    DatePeriodPointMonth GetStartPeriod()
    {
      return new DatePeriodPointMonth(
        m_endMonthPeriod.Year, m_startMonth,
        m_endMonthPeriod.Qualifier, DatePeriodPointMultiplier.None, m_startModifier);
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

    ///<summary>
    /// Get the point implied by the period.
    /// the period should not be invalid.
    ///</summary>
    internal static DatePeriodRangeMonth TryCreateFromPeriods(DatePeriod startPeriod, DatePeriod endPeriod)
    {
      if (!(startPeriod is DatePeriodPointMonth) || !(endPeriod is DatePeriodPointMonth))
        return null;

      var monthStart = (DatePeriodPointMonth)startPeriod;
      var monthEnd = (DatePeriodPointMonth)endPeriod;
      // Months in different years are refused here, since this type can hold only one year.
      if (!monthStart.GetYearPeriod().Equals(monthEnd.GetYearPeriod()))
        return null;

      // Only the start point's modifier and month survive. Its qualifier and multiplier are
      // replaced by the end's qualifier and no multiplier, and months out of order still throw in
      // the constructor.
      return new DatePeriodRangeMonth(monthStart.Modifier, monthStart.Month, monthEnd); 
    }

    internal override void Accept(IDatePeriodVisitor visitor)
    {
      visitor.Visit(this);
    }
  }
}
