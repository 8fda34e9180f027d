/*
 * Immutable sample on a burn-down chart, holding the time it was calculated and three hour
 * figures: low, medium and high.
 */
using System;
using Lorvinix.Fogbugz;

namespace Lorvinix.Fogbugz
{
    public sealed class FogbugzMilestoneBurnDownPoint
    {
		private readonly DateTime m_calculated;
        private readonly double m_hoursLow;
        private readonly double m_hoursMedium;
        private readonly double m_hoursHigh;

        /// <summary>
        /// Hours are taken in low, medium, high order and stored unchanged. Nothing checks that low
        /// is at most medium or that medium is at most high.
        /// </summary>
        public FogbugzMilestoneBurnDownPoint(DateTime calculated, double hoursLow, double hoursMedium, double hoursHigh)
        {
			m_calculated = calculated;
            m_hoursLow = hoursLow;
            m_hoursMedium = hoursMedium;
            m_hoursHigh = hoursHigh;
        }

        public double HoursHigh
        {
            get { return m_hoursHigh; }
        }

        public double HoursMedium
        {
            get { return m_hoursMedium; }
        }

        public double HoursLow
        {
            get { return m_hoursLow; }
        }

        public DateTime Calculated
        {
            get { return m_calculated; }
        }
    }
}
