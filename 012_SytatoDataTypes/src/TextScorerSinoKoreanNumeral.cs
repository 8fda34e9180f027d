/*
 * Reads a Sino-Korean numeral from text into the configured field and returns the configured
 * score, or 100 when the score attribute gives none.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Sytato.Utility.Numerals;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Parses a sino-korean numbers.
    /// </summary>
    public sealed class TextScorerSinoKoreanNumeral : TextScorer
    {
        private string m_strField;
        private int m_nScore;
        private int? m_nDefaultValue;

        private TextScorerSinoKoreanNumeral() { }

        static public TextScorerSinoKoreanNumeral Load(XmlReader reader)
        {
            if (reader.LocalName != "sino-korean-numeral")
                return null;

            TextScorerSinoKoreanNumeral scorer = new TextScorerSinoKoreanNumeral();
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_nScore = ParseAttributeValueInteger(reader.GetAttribute("score", "")) ?? 100;
            scorer.m_nDefaultValue = ParseAttributeValueInteger(reader.GetAttribute("default", ""));

            return scorer;
        }

        #region Implementation of TextScorer

        /// <summary>
        /// Failure is signalled by a null from SinoKoreanNumerals.ToInteger rather than a sentinel
        /// number, so every integer it returns, including 0, is stored.
        /// </summary>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
                strTextToScore = PrepareTextForScoring(strTextToScore);

            int iValue;
            // Empty text takes the default only when one was loaded; without it, the empty text
            // goes to the converter and its result decides.
            if (String.IsNullOrEmpty(strTextToScore) && m_nDefaultValue.HasValue)
                iValue = m_nDefaultValue.Value;
            else
            {
                int? n = SinoKoreanNumerals.ToInteger(strTextToScore);
                if (!n.HasValue)
                    return null;
                iValue = n.Value;
            }

            // The value is written only after it has been accepted.
            dictFields[m_strField] = iValue;
            return m_nScore;
        }
        #endregion
    }
}
