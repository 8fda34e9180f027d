/*
 * Parses an integer from text into the configured field and returns the configured score, or 100
 * when the score attribute gives none. It returns null when parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Parses plain integers
    /// </summary>
    public sealed class TextScorerInteger : TextScorer
    {
        private string m_strField;
        private int m_nScore;
        private int? m_nDefaultValue;

        private TextScorerInteger() { }

        static public TextScorerInteger Load(XmlReader reader)
        {
            if (reader.LocalName != "integer")
                return null;

            TextScorerInteger scorer = new TextScorerInteger();
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_nScore = ParseAttributeValueInteger(reader.GetAttribute("score", "")) ?? 100;
            scorer.m_nDefaultValue = ParseAttributeValueInteger(reader.GetAttribute("default", ""));

            return scorer;
        }

        #region Implementation of TextScorer

        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            // Punctuation is kept so a decimal separator reaches the parser and "1.5" is no integer.
            if (strTextToScore != null)
                strTextToScore = PrepareTextForScoring(strTextToScore, PrepareTextOptions.KeepPunctuation); // No separator given

            int iValue;
            // NumberStyles.Any lets the culture's group separators, currency symbol, parentheses
            // and a zero fraction through. Under en-US, "1,000" gives 1000, "(5)" gives -5 and
            // "2.0" gives 2. Empty text without a default fails the parse and returns null.
            if (String.IsNullOrEmpty(strTextToScore) && m_nDefaultValue.HasValue)
                iValue = m_nDefaultValue.Value;
            else if (!Int32.TryParse(strTextToScore, NumberStyles.Any, culture.FormatCultureInfo, out iValue))
                return null;

            // The field is written only after a successful parse or an applied default.
            dictFields[m_strField] = iValue;
            return m_nScore;
        }
        #endregion
    }
}
