/*
 * Immutable holder for a presentation name and a read-only map from variable names to string
 * values; both references are stored as passed in, with no null checks.
 */
using System.Collections.ObjectModel;

namespace Sytato.DataTypes.Date
{
    internal class DatePeriodPresentationData
    {
        public DatePeriodPresentationData(string presentationName, ReadOnlyDictionary<string, string> variables)
        {
            m_presentationName = presentationName;
            m_variables = variables;
        }

        public string PresentationName { get { return m_presentationName; } }
        public ReadOnlyDictionary<string, string> Variables { get { return m_variables; } }

        private readonly string m_presentationName;
        private readonly ReadOnlyDictionary<string, string> m_variables;
    }
}
