/*
 * Holds the outcome of parsing a date reference: either point data or range data with a score, or
 * a marker that detection failed. Each constructor sets only its own fields, so the rest keep
 * their defaults of null, zero or false.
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

        /// <summary>
        /// Leaves PointData null, so callers can tell a range result from a point result by which
        /// property is set.
        /// </summary>
        public DateReferenceParseResult(DateReferenceRangeData rangeData, int score)
        {
            m_rangeData = rangeData;
            m_score = score;
        }

        /// <summary>
        /// The result carries no data and a score of zero.
        /// </summary>
        public static DateReferenceParseResult CreateFailDetectResult()
        {
            return new DateReferenceParseResult(true);
        }

        public DateReferencePointData PointData
        {
            get { return m_pointData; }
        }

        public DateReferenceRangeData RangeData
        {
            get { return m_rangeData; }
        }

        public int Score
        {
            get { return m_score; }
        }

        public bool FailDetect
        {
            get { return m_failDetect; }
        }

        /// <summary>
        /// Passing false yields a result with no data, zero score and FailDetect false.
        /// </summary>
        public DateReferenceParseResult(bool failDetect)
        {
            m_failDetect = failDetect;
        }
    }
}
