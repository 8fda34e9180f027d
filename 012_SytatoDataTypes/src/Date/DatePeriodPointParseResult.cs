/*
 * Pairs a parsed period point with the qualifier-presence value found beside it. Instances are
 * immutable, and each Convert method returns a fresh result that replaces one part and keeps the
 * other, so a parser can refine its result step by step.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
  internal class DatePeriodPointParseResult
  {
    readonly DatePeriodPoint m_period;
    readonly DatePeriodYearQualifierPresence m_qualifierPresence;

    public DatePeriodPointParseResult(DatePeriodPoint period, DatePeriodYearQualifierPresence qualifierPresence)
    {
      if (period == null)
        throw new ArgumentNullException("period");
      m_period = period;
      m_qualifierPresence = qualifierPresence;
    }

    public DatePeriodPoint Period
    {
      get { return m_period; }
    }

    public DatePeriodYearQualifierPresence QualifierPresence
    {
      get { return m_qualifierPresence; }
    }

    public DatePeriodPointParseResult ConvertToPresentQualifier()
    {
      return new DatePeriodPointParseResult(m_period, DatePeriodYearQualifierPresence.Present);
    }

    public DatePeriodPointParseResult ConvertToNewPeriod(DatePeriodPoint newPeriod)
    {
      if (newPeriod == null)
      {
        // A null replacement returns this result unchanged instead of reaching the constructor,
        // which would throw.
        return this;
      }
      return new DatePeriodPointParseResult(newPeriod, m_qualifierPresence);
    }

    public override string ToString()
    {
      return StringUtility.FormatInvariant("ParseResult:[Period={0}, Qualifier={1}]", m_period, m_qualifierPresence);
    }
  }
}
