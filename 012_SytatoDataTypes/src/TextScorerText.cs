/*
 * Compares input text with one fixed text read from the element content and returns the score of
 * the first matching tier: exact, abbreviation, extra, then partial. Each tier is active only when
 * its score attribute was given. On a match, the configured value is written to the configured
 * field when both the field and value attributes exist.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    public sealed class TextScorerText : TextScorer
    {
        private string m_strText;
        private string m_strField;
        private string m_strValue;
        private int? m_nExactScore;
        private int? m_nAbbrScore;
        private int? m_nExtraScore;
        private int? m_nPartialScore;
        private int? m_nMinAbbrChars;
        private int? m_nMinPartialChars;

        private TextScorerText() { }

        static public TextScorerText Load(XmlReader reader)
        {
            if (reader.LocalName != "text")
                return null;

            TextScorerText scorer = new TextScorerText();
            scorer.m_nExactScore = ParseAttributeValueInteger(reader.GetAttribute("exact", ""));
            scorer.m_nAbbrScore = ParseAttributeValueInteger(reader.GetAttribute("abbr", ""));
            scorer.m_nExtraScore = ParseAttributeValueInteger(reader.GetAttribute("extra", ""));
            scorer.m_nPartialScore = ParseAttributeValueInteger(reader.GetAttribute("partial", ""));
            scorer.m_nMinAbbrChars = ParseAttributeValueInteger(reader.GetAttribute("min-abbr-chars", ""));
            scorer.m_nMinPartialChars = ParseAttributeValueInteger(reader.GetAttribute("min-partial-chars", ""));
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_strValue = reader.GetAttribute("value", "");
            // Attributes are read before this call because ReadElementContentAsString moves the
            // reader past the element.
            scorer.m_strText = PrepareTextForScoring(reader.ReadElementContentAsString()); // No separator given

            return scorer;
        }

        #region Implementation of TextScorer

        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            CultureInfo cultureInfo = culture.FormatCultureInfo;

            if (strTextToScore == null)
                return null;

            strTextToScore = PrepareTextForScoring(strTextToScore); // No separator given

            int? nScore = null;

            // All comparisons ignore case under the caller's culture, and the input is prepared
            // the same way as the stored text.
            if (m_nExactScore != null && String.Compare(strTextToScore, m_strText, true, cultureInfo) == 0)
            {
                nScore = m_nExactScore;
            }
            else if (m_nAbbrScore.HasValue && strTextToScore.Length >= (m_nMinAbbrChars ?? 2) && m_strText.StartsWith(strTextToScore, true, cultureInfo))
            {
                // Abbreviation: the input has at least m_nMinAbbrChars characters, 2 by default,
                // and the stored text starts with it. With stored text "genesis", the input "gen"
                // lands here.
                nScore = m_nAbbrScore;
            }
            else if (m_nExtraScore != null && strTextToScore.StartsWith(m_strText, true, cultureInfo))
            {
                // Extra: the input starts with the whole stored text and goes on past it.
                nScore = m_nExtraScore;
            }
            else if (m_nPartialScore != null && String.Compare(strTextToScore, 0, m_strText, 0, m_nMinPartialChars ?? 2, true, cultureInfo) == 0)
            {
                // Partial: the first m_nMinPartialChars characters, 2 by default, agree, so "genx"
                // still matches "genesis" while a one-letter "g" does not.
                nScore = m_nPartialScore;
            }

            if (nScore != null && m_strField != null && m_strValue != null)
                dictFields[m_strField] = m_strValue;

            return nScore;
        }
        #endregion
    }
}
