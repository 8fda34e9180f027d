/*
 * Hour with optional minute and second, handed to DatePeriodPointTime.TryCreateFromTimeData, which
 * copies the three values into a new time point; a null minute or second lowers that point's
 * precision.
 */
namespace Sytato.DataTypes.Date {
    public class DatePeriodPointTimeData {
        private readonly int m_hour;
        private readonly int? m_minute;
        private readonly int? m_second;

        public DatePeriodPointTimeData(int hour, int? minute, int? second) {
            m_hour = hour;
            m_minute = minute;
            m_second = second;
        }

        public int Hour {
            get { return m_hour; }
        }

        public int? Minute {
            get { return m_minute; }
        }

        public int? Second {
            get { return m_second; }
        }
    }
}
