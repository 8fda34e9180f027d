/*
 * Pairs a milestone with its list of burn-down points. The list is stored by reference, not
 * copied, so changes made by the caller or through Points show up here.
 */
using System.Collections.Generic;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzMilestoneBurnDown
	{
		private readonly FogbugzMilestone m_milestone;
		private readonly List<FogbugzMilestoneBurnDownPoint> m_points;

		public FogbugzMilestoneBurnDown(FogbugzMilestone milestone, List<FogbugzMilestoneBurnDownPoint> points)
		{
		    m_milestone = milestone;
		    m_points = points;
		}

		public FogbugzMilestone Milestone
		{
			get { return m_milestone; }
		}
		public List<FogbugzMilestoneBurnDownPoint> Points
		{
			get { return m_points; }
		}
	}
}
