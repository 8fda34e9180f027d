/*
 * Carries an hour with an optional minute and second; DatePeriodPointTime.TryCreateFromTimeData
 * copies them, and a missing minute or second lowers the resulting point's precision.
 */
namespace Sytato.DataTypes.Date
{
    public class DatePeriodPointTimeData
    {
        public DatePeriodPointTimeData(int hour, int? minute = null, int? second = null)
        {
            m_hour = hour;
            m_minute = minute;
            m_second = second;
        }

        public int Hour { get { return m_hour; } }
        public int? Minute { get { return m_minute; } }
        public int? Second { get { return m_second; } }

        private readonly int m_hour;
        private readonly int? m_minute;
        private readonly int? m_second;
    }
}
