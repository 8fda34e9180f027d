/*
 * Parses a floating-point number from text for the configured field and returns the configured
 * score, or 100 when the score attribute gives none. It returns null when the text cannot be
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Sets a value to a known double.
    /// </summary>
    public sealed class TextScorerDouble : TextScorer
    {
        private string m_strField;
        private int m_nScore;
        private double? m_fDefaultValue;

        private TextScorerDouble() { }

        static public TextScorerDouble Load(XmlReader reader)
        {
            if (reader.LocalName != "double")
                return null;

            TextScorerDouble scorer = new TextScorerDouble();
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_nScore = ParseAttributeValueInteger(reader.GetAttribute("score", "")) ?? 100;
            scorer.m_fDefaultValue = ParseAttributeValueDouble(reader.GetAttribute("default", ""));

            return scorer;
        }

        #region Implementation of TextScorer

        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            // Punctuation is kept so decimal points, signs and exponents reach the parser.
            if (strTextToScore != null)
                strTextToScore = PrepareTextForScoring(strTextToScore, PrepareTextOptions.KeepPunctuation); // No separator given

            double fDoubleValue;
            // Empty text takes the default if one exists; otherwise NumberStyles.Float with the
            // caller's culture decides. Because Float allows no group separators, "1,5" is 1.5
            // under a comma-decimal culture and fails under one that uses a dot.
            if (String.IsNullOrEmpty(strTextToScore) && m_fDefaultValue.HasValue)
                fDoubleValue = m_fDefaultValue.Value;
            else if (!Double.TryParse(strTextToScore, NumberStyles.Float, culture.FormatCultureInfo, out fDoubleValue))
                return null;

            dictFields[m_strField] = fDoubleValue;
            return m_nScore;
        }
        #endregion
    }
}
