/*
 * Ship date report for one person on one milestone. It holds the milestone, the person and a fixed
 * list of FogbugzShipDate entries.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzPersonShipDateReport
	{
		private readonly ReadOnlyCollection<FogbugzShipDate> m_listShipDates;
		private readonly FogbugzMilestone m_milestone;
		private readonly FogbugzPerson m_person;
		public FogbugzPersonShipDateReport(FogbugzMilestone milestone, FogbugzPerson person, IEnumerable<FogbugzShipDate> seqShipDates)
		{
			// All three arguments are required, and each null throws ArgumentNullException naming
			// the parameter.
			if (milestone == null)
				throw new ArgumentNullException("milestone");
			if (person == null)
				throw new ArgumentNullException("person");
			if (seqShipDates == null)
				throw new ArgumentNullException("seqShipDates");

			m_milestone = milestone;
			m_person = person;
		    // ToList takes a snapshot, so a lazy sequence is enumerated once here, and later
		    // changes to the source do not reach ShipDates.
		    m_listShipDates = seqShipDates.ToList().AsReadOnly();
		}

		public FogbugzPerson Person
		{
			get { return m_person; }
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
