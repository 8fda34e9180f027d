/*
 * Holds one date parse outcome: either point data or range data with its score, or a fail-detect
 * flag that carries no data and a score of zero.
 */
namespace Sytato.DataTypes.Date
{
    internal class DateReferenceParseResult
    {
        private readonly DateReferencePointData m_pointData;
        private readonly DateReferenceRangeData m_rangeData;
        private readonly int m_score;
        private readonly bool m_failDetect;

        public DateReferenceParseResult(DateReferencePointData pointData, int score)
        {
            m_pointData = pointData;
            m_score = score;
        }
        public DateReferenceParseResult(DateReferenceRangeData rangeData, int score)
        {
            m_rangeData = rangeData;
            m_score = score;
        }

        public static DateReferenceParseResult CreateFailDetectResult()
        {
            // Gives FailDetect true, with both data properties null and Score 0.
            return new DateReferenceParseResult(true);
        }

        public DateReferencePointData PointData { get { return m_pointData; } }
        public DateReferenceRangeData RangeData { get { return m_rangeData; } }
        public int Score { get { return m_score; } }
        public bool FailDetect { get { return m_failDetect; } }

        /// <summary>
        /// Passing false gives an empty result that is not marked fail-detect, also with a score of
        /// 0.
        /// </summary>
        public DateReferenceParseResult(bool failDetect)
        {
            m_failDetect = failDetect;
        }
    }
}
