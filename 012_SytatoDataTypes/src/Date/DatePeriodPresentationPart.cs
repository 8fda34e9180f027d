/*
 * Immutable pair of a variable name and a content string, stored without checks;
 * DatePeriodPresentation keeps these in order.
 */
namespace Sytato.DataTypes.Date
{
    internal class DatePeriodPresentationPart
    {
        public DatePeriodPresentationPart(string variable, string content)
        {
            m_variable = variable;
            m_content = content;
        }

        public string Variable { get { return m_variable; } }
        public string Content { get { return m_content; } }

        private readonly string m_variable;
        private readonly string m_content;
    }
}
