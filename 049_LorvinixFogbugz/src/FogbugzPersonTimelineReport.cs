/*
 * Groups one person's ship date reports into a read-only list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzPersonTimelineReport
	{
		private readonly FogbugzPerson m_person;
		private readonly ReadOnlyCollection<FogbugzPersonShipDateReport> m_shipDateReports;

		public FogbugzPersonTimelineReport(FogbugzPerson person, IEnumerable<FogbugzPersonShipDateReport> shipDateReports)
		{
		    m_person = person;
		    // ToList copies the sequence at construction. Unlike FogbugzPersonShipDateReport, no
		    // argument is checked here, so a null sequence throws ArgumentNullException from
		    // ToList.
		    m_shipDateReports = shipDateReports.ToList().AsReadOnly();
		}

		public ReadOnlyCollection<FogbugzPersonShipDateReport> ShipDateReports
		{
			get { return m_shipDateReports; }
		}

	    public FogbugzPerson Person
	    {
	        get { return m_person; }
	    }
	}
}
