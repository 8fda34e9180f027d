/*
 * Immutable holder that pairs a presentation name with a read-only, ordered sequence of
 * DatePeriodPresentationPart entries, keeping the collection reference it was given.
 */
using System.Collections.ObjectModel;

namespace Sytato.DataTypes.Date
{
    internal class DatePeriodPresentation
    {
        public DatePeriodPresentation(string name, ReadOnlyCollection<DatePeriodPresentationPart> parts)
        {
            m_name = name;
            m_parts = parts;
        }

        public string Name { get { return m_name; } }
        public ReadOnlyCollection<DatePeriodPresentationPart> Parts { get { return m_parts; } }

        private readonly string m_name;
        private readonly ReadOnlyCollection<DatePeriodPresentationPart> m_parts;
    }
}
