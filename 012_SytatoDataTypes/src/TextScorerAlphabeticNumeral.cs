/*
 * Reads an alphabetic numeral from text and stores its integer value in the configured field,
 * returning the configured score, or 100 when the score attribute gives none.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Sytato.Utility.Numerals;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Sets a value to a known Alphabetic numeral.
    /// </summary>
    public sealed class TextScorerAlphabeticNumeral : TextScorer
    {
        private string m_strField;
        private int m_nScore;
        private int? m_nDefaultValue;

        private TextScorerAlphabeticNumeral() { }

        static public TextScorerAlphabeticNumeral Load(XmlReader reader)
        {
            if (reader.LocalName != "alphabetic-numeral")
                return null;

            TextScorerAlphabeticNumeral scorer = new TextScorerAlphabeticNumeral();
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_nScore = ParseAttributeValueInteger(reader.GetAttribute("score", "")) ?? 100;
            scorer.m_nDefaultValue = ParseAttributeValueInteger(reader.GetAttribute("default", ""));

            return scorer;
        }

        #region Implementation of TextScorer

        /// <summary>
        /// Text is prepared without keeping punctuation, then converted by AlphabeticNumerals. A
        /// result of 0 means no match and returns null, leaving the field untouched. Empty text
        /// uses the default when one was given; otherwise it too goes to the converter.
        /// </summary>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
                strTextToScore = PrepareTextForScoring(strTextToScore);

            int iValue;
            if (String.IsNullOrEmpty(strTextToScore) && m_nDefaultValue.HasValue)
                iValue = m_nDefaultValue.Value;
            else
                if ((iValue = AlphabeticNumerals.ToInteger(strTextToScore)) == 0)
                    return null;

            // The field is written only on success, so a failed score leaves earlier values in the
            // dictionary as they were.
            dictFields[m_strField] = iValue;
            return m_nScore;
        }
        #endregion
    }
}
