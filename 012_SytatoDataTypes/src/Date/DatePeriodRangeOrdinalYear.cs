/*
 * Represents a range of ordinal years that share one base precision length and qualifier, stored
 * as a start ordinal and start modifier beside the full end ordinal period. The start point is
 * rebuilt on each use from the end's base precision length and qualifier, with no multiplier and
 * null for the constructor's fifth argument. TryCreateFromPeriods accepts only two ordinal points
 * that have no multiplier and agree in base precision length and qualifier.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
  public class DatePeriodRangeOrdinalYear : DatePeriodRange
  {
    readonly DateReferenceModifier m_startModifier;
    readonly int m_startOrdinal;
    readonly DatePeriodPointOrdinalYear m_endYearPeriod;

    public DatePeriodRangeOrdinalYear(DateReferenceModifier startModifier, int startOrdinal, DatePeriodPointOrdinalYear endYearPeriod)
    {
      if (startOrdinal <= 0)
        throw new System.ArgumentException(StringUtility.FormatInvariant("Invalid startOrdinal:{0}", startOrdinal));
      if (endYearPeriod == null)
        throw new System.ArgumentNullException("endYearPeriod");
      // The required order depends on the end's qualifier. With AD the start ordinal must be
      // smaller (3 to 5 passes); with BC it must be larger (5 to 3 passes, 3 to 5 throws). Any
      // other qualifier value skips the order check.
      if ((endYearPeriod.Qualifier == DateReferenceYearQualifier.AD && startOrdinal >= endYearPeriod.Ordinal) || 
          (endYearPeriod.Qualifier == DateReferenceYearQualifier.BC && endYearPeriod.Ordinal >= startOrdinal))
      {
        throw new System.ArgumentException(StringUtility.FormatInvariant("startOrdinal:{0} is not before endYearPeriod:{1}", startOrdinal, endYearPeriod));
      }

      m_startModifier = startModifier;
      m_startOrdinal = startOrdinal;
      m_endYearPeriod = endYearPeriod;
    }

    public DateReferenceModifier StartModifier
    {
      get { return m_startModifier; }
    }

    public int StartOrdinal
    {
      get { return m_startOrdinal; }
    }

    public DatePeriodPointOrdinalYear EndYearPeriod
    {
      get { return m_endYearPeriod; }
    }

    public override DatePeriodPoint StartPeriod
    {
      get
      {
        return new DatePeriodPointOrdinalYear(
          m_startOrdinal, 
          m_endYearPeriod.BasePrecisionLength, m_endYearPeriod.Qualifier, 
          DatePeriodPointMultiplier.None, null, m_startModifier);
      }
    }

    DatePeriodPointOrdinalYear GetStartPeriod()
    {
      return new DatePeriodPointOrdinalYear(
        m_startOrdinal,
        m_endYearPeriod.BasePrecisionLength, m_endYearPeriod.Qualifier,
        DatePeriodPointMultiplier.None, null, m_startModifier);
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
      return new DateReferenceRangeData(GetStartPeriod().ToPointData(), m_endYearPeriod.ToPointData());
    }

    ///<summary>
    /// Get the point implied by the period.
    /// the period should not be invalid.
    ///</summary>
    internal static DatePeriodRangeOrdinalYear TryCreateFromPeriods(DatePeriod startPeriod, DatePeriod endPeriod)
    {
      if (!(startPeriod is DatePeriodPointOrdinalYear) || !(endPeriod is DatePeriodPointOrdinalYear))
        return null;

      var ordinalStart = (DatePeriodPointOrdinalYear)startPeriod;
      var ordinalEnd = (DatePeriodPointOrdinalYear)endPeriod;
      // A mismatch in base precision length or qualifier, or a multiplier on either end, gives
      // null, so the next, more general factory in the list can be tried.
      if (ordinalStart.BasePrecisionLength != ordinalEnd.BasePrecisionLength ||          
        ordinalStart.Multiplier != DatePeriodPointMultiplier.None || 
        ordinalEnd.Multiplier != DatePeriodPointMultiplier.None ||
        ordinalStart.Qualifier != ordinalEnd.Qualifier)
      {
        return null;
      }

      // A pair in the wrong order for its qualifier still throws in the constructor.
      return new DatePeriodRangeOrdinalYear(ordinalStart.Modifier, ordinalStart.Ordinal, ordinalEnd); 
    }

    internal override void Accept(IDatePeriodVisitor visitor)
    {
      visitor.Visit(this);
    }
  }
}
