/*
 * Stores the raw input string in the configured field and returns the configured score, or 100
 * when the score attribute gives none.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Sets a value to a known string.
    /// </summary>
    public sealed class TextScorerString : TextScorer
    {
        private string m_strField;
        private int m_nScore;
        private string m_strDefaultValue;

        private TextScorerString() { }

        static public TextScorerString Load(XmlReader reader)
        {
            if (reader.LocalName != "string")
                return null;

            TextScorerString scorer = new TextScorerString();
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_nScore = ParseAttributeValueInteger(reader.GetAttribute("score", "")) ?? 100;
            scorer.m_strDefaultValue = reader.GetAttribute("default", "");

            return scorer;
        }

        #region Implementation of TextScorer

        /// <summary>
        /// The text is not prepared, so spacing and punctuation are stored as given.
        /// </summary>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            string strValue = strTextToScore;
            // Null or empty text falls back to the default attribute. If that attribute was
            // absent, GetAttribute gave null and the scorer returns null, whereas a present but
            // empty attribute stores an empty string.
            if (String.IsNullOrEmpty(strTextToScore))
            {
                if (m_strDefaultValue == null)
                    return null;

                strValue = m_strDefaultValue;
            }

            dictFields[m_strField] = strValue;
            return m_nScore;
        }
        #endregion
    }
}
