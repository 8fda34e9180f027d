/*
 * Holds a named presentation as a read-only list of parts, each pairing a variable with content.
 * Both classes keep readonly fields set only in their constructors and expose them through
 * getters; the parts collection reference is stored as received.
 */
using System.Collections.ObjectModel;

namespace Sytato.DataTypes.Date {
    class DatePeriodPresentation {
        private readonly string m_name;
        private readonly ReadOnlyCollection<DatePeriodPresentationPart> m_parts;
        public DatePeriodPresentation(string name, ReadOnlyCollection<DatePeriodPresentationPart> parts) {
            m_name = name;
            m_parts = parts;
        }

        public string Name {
            get { return m_name; }
        }

        public ReadOnlyCollection<DatePeriodPresentationPart> Parts {
            get { return m_parts; }
        }
    }

    class DatePeriodPresentationPart {
        private readonly string m_variable;
        private readonly string m_content;
        public DatePeriodPresentationPart(string variable, string content) {
            m_variable = variable;
            m_content = content;
        }

        public string Variable {
            get { return m_variable; }
        }

        public string Content {
            get { return m_content; }
        }
    }
}
