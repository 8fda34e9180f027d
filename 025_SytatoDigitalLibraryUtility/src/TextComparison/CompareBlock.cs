/*
 * Immutable holder for one block of text in a comparison, with its run-level comparison result, a
 * data type reference and a language. Values are stored exactly as passed, with no checks for
 * null.
 */
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility.TextComparison
{
    public sealed class CompareBlock
    {
        private readonly string m_strText;
        private readonly Comparison<CompareRun> m_comparison;
        private readonly DataTypeReference m_dtr;

        public CompareBlock(string strText, Comparison<CompareRun> comparison, DataTypeReference dtr, LanguageName language)
        {
            m_strText = strText;
            m_comparison = comparison;
            m_dtr = dtr;
            Language = language;
        }

        public DataTypeReference Reference
        {
            get { return m_dtr; }
        }

        public Comparison<CompareRun> Comparison
        {
            get { return m_comparison; }
        }

        public string Text
        {
            get { return m_strText; }
        }

        /// <summary>
        /// Set only by the constructor, since the setter is private.
        /// </summary>
        public LanguageName Language { get; private set; }
    }
}
