/*
 * Immutable piece of compared text tagged with its CompareRunType and language; the values are
 * kept exactly as given to the constructor.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility.TextComparison
{
    public sealed class CompareRun
    {
        private readonly CompareRunType m_type;
        private readonly string m_strText;
        private readonly LanguageName m_language;

        /// <summary>
        /// No argument is checked, so a null text or language is stored and returned as is.
        /// </summary>
        public CompareRun(CompareRunType type, string strText, LanguageName language)
        {
            m_type = type;
            m_strText = strText;
            m_language = language;
        }

        public CompareRunType Type
        {
            get { return m_type; }
        }

        public string Text
        {
            get { return m_strText; }
        }

        public LanguageName Language
        {
            get { return m_language; }
        }
    }
}
