/*
 * Immutable record linking a case summary and a person id to a start date and a nullable end date.
 */
using System;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzCaseInterval
	{
		public FogbugzCaseInterval(FogbugzCaseSummary fogbugzCase, int personId,
			DateTime startDate, DateTime? endDate)
		{
			Case = fogbugzCase;
			PersonId = personId;
			StartDate = startDate;
			// A null EndDate means no end was given for this interval.
			EndDate = endDate;
		}

		public DateTime? EndDate { get; private set; }
		public DateTime StartDate { get; private set; }
		public int PersonId { get; private set; }
		public FogbugzCaseSummary Case { get; private set; }
	}
}
