/*
 * Pairs a season with a hint; DatePeriodPointSingleYear.TryCreateSeason reads both to pick a
 * quarter, and the SouthernSeason hint shifts each season by two quarters.
 */
using System.Xml.Schema;

using Sytato.Utility;

namespace Sytato.DataTypes.Date {
    public class DatePeriodPointSeasonData {
        private readonly DateReferenceSeason m_season;
        private readonly DateReferenceHint m_hint;

        public DatePeriodPointSeasonData(DateReferenceSeason season, DateReferenceHint hint) {
            m_season = season;
            m_hint = hint;
        }

        public DateReferenceSeason Season {
            get { return m_season; }
        }

        public DateReferenceHint Hint {
            get { return m_hint; }
        }
    }
}
