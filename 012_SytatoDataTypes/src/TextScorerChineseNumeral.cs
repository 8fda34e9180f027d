using System.Collections.Generic;
using System.Xml;
using Sytato.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Assigns a score to text that is a Chinese numeral.
    /// </summary>
    public sealed class TextScorerChineseNumeral : TextScorer
    {
        /// <summary>
        /// Returns a text scorer for Chinese numerals.
        /// </summary>
        /// <param name="reader">The XmlReader that contains the definition.  The reader must be positioned on a "chinese-numeral" node.</param>
        /// <returns>The new text scorer.</returns>
        public static TextScorerChineseNumeral Load (XmlReader reader)
        {
            // Returns null without reading any attributes when the reader is on another element.
            if (reader.LocalName != "chinese-numeral")
                return null;

            var scorer = new TextScorerChineseNumeral();
            scorer.m_strField = reader.GetAttribute ("field", "");
            // A missing or empty score gives 100. A value with anything but digits throws rather
            // than falling back.
            scorer.m_nScore = ParseAttributeValueInteger (reader.GetAttribute ("score", "")) ?? 100;
            // Stays null when absent, and empty text then gets no default.
            scorer.m_nDefaultValue = ParseAttributeValueInteger (reader.GetAttribute ("default", ""));

            return scorer;
        }

        private TextScorerChineseNumeral()
        {
        }

        /// <summary>
        /// Scores the text and converts it to a typed value.
        /// </summary>
        /// <param name="strTextToScore">The text to score.</param>
        /// <param name="culture">The culture of the text, ignored since all Chinese text uses certain characters to represent a numeral.</param>
        /// <param name="dictFields">The dictionary in which to record the typed value.  The key will be the name of the field.
        /// The value will be the integer value of the Chinese numeral.</param>
        /// <param name="settings">Settings that may affect the score, such as the headword matching type.</param>
        /// <returns>The score to assign to the text.</returns>
        public override int? ScoreText (string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            // Null input skips preparation and counts as empty text below.
            if (strTextToScore != null)
                strTextToScore = PrepareTextForScoring (strTextToScore);

            int nField;

            // The default applies only when nothing remains after preparation, such as text that
            // was whitespace or punctuation only.
            if (string.IsNullOrEmpty(strTextToScore) && m_nDefaultValue.HasValue)
            {
                nField = m_nDefaultValue.Value;
            }
            else
            {
                int? nTemp = ChineseNumerals.ToInteger(strTextToScore);
                if (!nTemp.HasValue)
                    return null;
                nField = nTemp.Value;
            }

            // Written only on success, replacing any earlier value. A null return leaves the
            // dictionary untouched.
            dictFields [m_strField] = nField;

            // The same score comes back whether the value came from the text or the default.
            return m_nScore;
        }

        /// <summary>
        /// The field in which to store the value.
        /// </summary>
        private string m_strField;

        /// <summary>
        /// The score to assign when the text is Chinese numeral.
        /// </summary>
        private int m_nScore;

        /// <summary>
        /// The value to use when text is empty.
        /// </summary>
        private int? m_nDefaultValue;
    }
}
