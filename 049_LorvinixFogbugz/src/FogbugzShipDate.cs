/*
 * Immutable pairing of a date with an integer probability, stored as given with no range check.
 */
using System;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzShipDate
	{
		private readonly DateTime m_date;
		private readonly int m_nProbability;
		public FogbugzShipDate(DateTime date, int nProbability)
		{
		    m_date = date;
		    m_nProbability = nProbability;
		}

		public int Probability
		{
			get { return m_nProbability; }
		}

		public DateTime Date
		{
			get { return m_date; }
		}
	}
}
