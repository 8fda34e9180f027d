/*
 * Reads a Roman numeral from text into the configured field and returns the configured score, or
 * 100 when the score attribute gives none. This scorer has no default value.
 */
using System.Collections.Generic;
using System.Xml;
using Sytato.Utility.Numerals;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Sets a value to a known Roman numeral.
    /// </summary>
    public sealed class TextScorerRomanNumeral : TextScorer
    {
        private string m_strField;
        private int m_nScore;

        private TextScorerRomanNumeral() { }

        static public TextScorerRomanNumeral Load(XmlReader reader)
        {
            if (reader.LocalName != "roman-numeral")
                return null;

            TextScorerRomanNumeral scorer = new TextScorerRomanNumeral();
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_nScore = ParseAttributeValueInteger(reader.GetAttribute("score", "")) ?? 100;

            return scorer;
        }

        #region Implementation of TextScorer

        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
                strTextToScore = PrepareTextForScoring(strTextToScore); // No separator given

            // Null text is passed straight to RomanNumerals.ToInteger. A result of 0 is treated as
            // no match, so null is returned and the field is left unset.
            int iValue = RomanNumerals.ToInteger(strTextToScore);
            if (iValue == 0)
                return null;

            dictFields[m_strField] = iValue;
            return m_nScore;
        }
        #endregion
    }
}
