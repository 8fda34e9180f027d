using Sytato.Utility;
using System;

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// Represents the result of a DatePeriodPoint parse
	/// </summary>
	/// <remarks>
	/// Sometimes points are parsed with an implicit qualifier, for example the year "1990" could be considered
	/// 1990 AD or 1990 BC depending on the XML file.  This result works to indicate if the qualifier was explicity
	/// specified while parsing or not, allowing future conversion to a real period while knowing if the qualifier
	/// was implicity or explicity set while parsing if there is one.
	/// </remarks>
	internal class DatePeriodPointParseResult
	{
		private readonly DatePeriodPoint m_period;
		private readonly DatePeriodYearQualifierPresence m_qualifierPresence;

		/// <summary>
		/// A null period is rejected, so Period is never null.
		/// </summary>
		public DatePeriodPointParseResult (DatePeriodPoint period, DatePeriodYearQualifierPresence qualifierPresence)
		{
			if (period == null)
				throw new ArgumentNullException ("period");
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

		/// <summary>
		/// Create a new parse result with a new period.  Useful for getting an actual DatePeriodPoint when the
		/// original had no period, but rather just presence information like if the qualifier was contained.
		/// </summary>
		/// <param name="newPeriod">The new period that should be used for the given presence information</param>
		/// <returns>A new parse result using the new period provided</returns>
		public DatePeriodPointParseResult ConvertToNewPeriod (DatePeriodPoint newPeriod)
		{
			// The same instance comes back unchanged, keeping its current period.
			if (newPeriod == null)
				return this; // NOTE: This is a no-op
			// The qualifier presence is carried over, so it still tells whether the era was
			// written explicitly.
			return new DatePeriodPointParseResult (newPeriod, m_qualifierPresence);
		}

		public override string ToString ()
		{
			return StringUtility.FormatInvariant ("ParseResult:[Period={0}, Qualifier={1}]", m_period, m_qualifierPresence);
		}
	}
}
