/*
 * Reads a Greek numeral from text into the configured field, returning the configured score, or
 * 100 when the score attribute gives none.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Sytato.Utility.Numerals;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Parses Greek numerals.
    /// </summary>
    public sealed class TextScorerGreekNumeral : TextScorer
    {
        private string m_strField;
        private int m_nScore;
        private int? m_nDefaultValue;

        private TextScorerGreekNumeral() { }

        static public TextScorerGreekNumeral Load(XmlReader reader)
        {
            if (reader.LocalName != "greek-numeral")
                return null;

            TextScorerGreekNumeral scorer = new TextScorerGreekNumeral();
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_nScore = ParseAttributeValueInteger(reader.GetAttribute("score", "")) ?? 100;
            // The default stays null when the attribute is absent, which sends empty text to the
            // converter.
            scorer.m_nDefaultValue = ParseAttributeValueInteger(reader.GetAttribute("default", ""));

            return scorer;
        }

        #region Implementation of TextScorer

        /// <summary>
        /// Prepared text goes to GreekNumerals.ToInteger, where a result of 0 counts as no match
        /// and returns null. Empty text uses the default when present and is otherwise converted
        /// like any other text. The field is written only when a value was accepted.
        /// </summary>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
                strTextToScore = PrepareTextForScoring(strTextToScore);

            int iValue;
            if (String.IsNullOrEmpty(strTextToScore) && m_nDefaultValue.HasValue)
                iValue = m_nDefaultValue.Value;
            else
                if ((iValue = GreekNumerals.ToInteger(strTextToScore)) == 0)
                    return null;

            dictFields[m_strField] = iValue;
            return m_nScore;
        }
        #endregion
    }
}
