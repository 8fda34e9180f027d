/*
 * Pairs a milestone with a fixed list of its ship dates.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzShipDateReport
	{
		private readonly ReadOnlyCollection<FogbugzShipDate> m_listShipDates;
	    private readonly FogbugzMilestone m_milestone;
		public FogbugzShipDateReport(FogbugzMilestone milestone, IEnumerable<FogbugzShipDate> seqShipDates)
		{
		    m_milestone = milestone;
		    // ToList copies the sequence once, so later changes to the source are not seen.
		    // Neither argument is checked for null.
		    m_listShipDates = seqShipDates.ToList().AsReadOnly();
		}

	    public FogbugzMilestone Milestone
	    {
	        get { return m_milestone; }
	    }

	    public ReadOnlyCollection<FogbugzShipDate> ShipDates
		{
			get { return m_listShipDates; }
		}
	}
}
