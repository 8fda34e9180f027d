/*
 * Accumulates totals for a milestone as cases are fed in through AddCase. Equals and GetHashCode
 * use only Id, so summaries with the same id match in sets whatever their counts.
 */
using System;

namespace Lorvinix.Fogbugz
{
	public class FogbugzMilestoneSummary
	{
		public FogbugzMilestoneSummary(int id, string name, DateTime? due)
		{
			Id = id;
			Name = name;
			Due = due;
		}

		public void AddCase(double estimatedHours, double elapsedHours)
		{
			++CaseCount;
			// Estimates below 0.0001 count as unestimated. For example, AddCase(0, 3) only bumps
			// UnestimatedCaseCount, AddCase(5, 2) adds 3 hours, and AddCase(5, 7) adds nothing,
			// because overrun never lowers the total.
			if(estimatedHours - 0 < .0001)
				++UnestimatedCaseCount;
			else if(elapsedHours < estimatedHours)
				HoursRemaining += estimatedHours - elapsedHours;
		}

		public int Id { get; private set; }
		public string Name { get; private set; }
		public int CaseCount { get; private set; }
		public int UnestimatedCaseCount { get; private set; }
		public double HoursRemaining { get; private set; }
		public DateTime? Due { get; private set; }

		public override bool Equals(object obj)
		{
			var fogbugzMilestone = obj as FogbugzMilestoneSummary;
			return fogbugzMilestone != null && fogbugzMilestone.Id == Id;
		}

		public override int GetHashCode()
		{
			return Id;
		}
	}
}
