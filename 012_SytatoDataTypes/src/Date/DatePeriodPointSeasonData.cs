/*
 * Immutable pair of a season and a hint; DatePeriodPointSingleYear.TryCreateSeason reads both to
 * choose a quarter and copies the hint onto the result.
 */
namespace Sytato.DataTypes.Date
{
    public class DatePeriodPointSeasonData
    {
        public DatePeriodPointSeasonData(DateReferenceSeason season, DateReferenceHint hint)
        {
            m_season = season;
            m_hint = hint;
        }

        public DateReferenceSeason Season { get { return m_season; } }
        public DateReferenceHint Hint { get { return m_hint; } }

        private readonly DateReferenceSeason m_season;
        private readonly DateReferenceHint m_hint;
    }
}
