using System.Collections.Generic;
using System.Xml;
using Sytato.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Assigns a score to text that is a number-number-letter numeral.
    /// </summary>
    public sealed class TextScorerNumberNumberLetterNumeral : TextScorer
    {
        /// <summary>
        /// Returns a text scorer for number-number-letter numerals.
        /// </summary>
        /// <param name="reader">The XmlReader that contains the definition.  The reader must be positioned on a "number-number-letter-numeral" node.</param>
        /// <returns>The new text scorer.</returns>
        public static TextScorerNumberNumberLetterNumeral Load(XmlReader reader)
        {
            // Returns null without reading any attributes when the reader is on another element.
            if (reader.LocalName != "number-number-letter-numeral")
                return null;

            var scorer = new TextScorerNumberNumberLetterNumeral();
            scorer.m_strField = reader.GetAttribute("field", "");
            // A missing or empty score gives 100. A value with anything but digits throws rather
            // than falling back.
            scorer.m_nScore = ParseAttributeValueInteger(reader.GetAttribute("score", "")) ?? 100;
            // Stays null when absent. The parse rejects signs, so a default can never be negative.
            scorer.m_nDefaultValue = ParseAttributeValueInteger(reader.GetAttribute("default", ""));

            return scorer;
        }

        private TextScorerNumberNumberLetterNumeral()
        {
        }

        /// <summary>
        /// Scores the text and converts it to a typed value.
        /// </summary>
        /// <param name="strTextToScore">The text to score.</param>
        /// <param name="culture">The culture of the text, ignored.</param>
        /// <param name="dictFields">The dictionary in which to record the typed value.  The key will be the name of the field.
        /// The value will be an integer.</param>
        /// <param name="settings">Settings that may affect the score, such as the headword matching type.</param>
        /// <returns>The score to assign to the text.</returns>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
                strTextToScore = PrepareTextForScoring(strTextToScore, PrepareTextOptions.KeepPunctuation);

            int nField;
            // The default applies only when nothing remains after trimming. Null input counts as
            // empty.
            if (string.IsNullOrEmpty(strTextToScore) && m_nDefaultValue.HasValue)
            {
                nField = m_nDefaultValue.Value;
            }
            else
            {
                nField = NumberNumberLetterNumerals.ToInteger(strTextToScore);
                // A negative result means the text did not match, so nothing is written.
                if (nField < 0)
                    return null;
            }

            // Written only on success, replacing any earlier value.
            dictFields[m_strField] = nField;

            return m_nScore;
        }

        /// <summary>
        /// The field in which to store the value.
        /// </summary>
        private string m_strField;

        /// <summary>
        /// The score to assign when the text is a number-number-letter numeral.
        /// </summary>
        private int m_nScore;

        /// <summary>
        /// The value to use when text is empty.
        /// </summary>
        private int? m_nDefaultValue;
    }
}
