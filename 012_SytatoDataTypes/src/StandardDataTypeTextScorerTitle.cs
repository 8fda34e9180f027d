/*
 * Scores text against a named table of titles from StandardDataTypeCultureInfo, optionally limited
 * to title groups of one type. An exact match against any title returns that title's score at
 * once. Otherwise the first prefix match found becomes a partial score, returned after all groups
 * have been searched. On a match, the group's value is written to the configured field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Sytato.Utility;
using Sytato.Globalization;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes
{
    internal sealed class StandardDataTypeTextScorerTitle : TextScorer
    {
        private string m_strTable;
        private string m_strType;
        private string m_strField;
        private StandardDataTypeCultureInfo m_oci;

        private StandardDataTypeTextScorerTitle() { }

        static public StandardDataTypeTextScorerTitle Load(XmlReader reader, StandardDataTypeCultureInfo oci)
        {
            // Returns null unless the reader sits on a title element. Absent attributes come back
            // null from GetAttribute, which turns the type filter off and disables field writing.
            if (reader.LocalName != "title")
                return null;

            StandardDataTypeTextScorerTitle scorer = new StandardDataTypeTextScorerTitle();
            scorer.m_strTable = reader.GetAttribute("table", "");
            scorer.m_strType = reader.GetAttribute("type", "");
            scorer.m_strField = reader.GetAttribute("field", "");
            scorer.m_oci = oci;

            return scorer;
        }

        #region Implementation of TextScorer

        public override int? ScoreText(string strText, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            // Two prepared forms are made, one keeping punctuation, and each title uses the form
            // that matches its IgnorePunctuation setting.
            string strTextFormatted = strText == null ? null : PrepareTextForScoring(strText, PrepareTextOptions.KeepPunctuation);
            string strTextToScore = strText == null ? null : PrepareTextForScoring(strText);
            StandardDataTypeTitles[] rgTitles;
            if (!m_oci.TitleTables.TryGetValue(m_strTable, out rgTitles))
                return null;

            CultureInfo cultureInfo = culture.FormatCultureInfo;
            bool fStrict = (settings & ScoreTextSettings.Strict) == ScoreTextSettings.Strict;
            // Text with no lowercase or titlecase letters, such as all capitals, may still match
            // case-insensitively under Strict. In non-strict mode, each title's IgnoreCase alone
            // decides.
            bool fLookForStrictMatchesOnly = strText != null && !Regex.IsMatch(strText, @"[\p{Ll}\p{Lt}]");
            int? nScorePartial = null;
            foreach (StandardDataTypeTitles titles in rgTitles)
            {
                if (m_strType == null || ( titles.Types != null && Array.IndexOf( titles.Types, m_strType ) >= 0 ))
                {
                    foreach (StandardDataTypeTitle title in titles.Titles)
                    {
                        string strTextOfTitle = title.IgnorePunctuation ? strTextToScore : strTextFormatted;
                        if (String.Compare(strTextOfTitle, title.TextForScoring, (!fStrict || fLookForStrictMatchesOnly) && title.IgnoreCase, cultureInfo) == 0)
                        {
                            if (m_strField != null)
                                dictFields[m_strField] = titles.Value;
                            return title.Score;
                        }
                    }
                    // Only the first group that yields a partial match sets the score. Later
                    // groups are still searched for an exact match, which overrides the partial
                    // score and may overwrite the field.
                    if (!nScorePartial.HasValue)
                    {
                        foreach (StandardDataTypeTitle title in titles.Titles)
                        {
                            string strTextOfTitle = title.IgnorePunctuation ? strTextToScore : strTextFormatted;
                            // A partial match needs a title's scoring text to be a prefix of the
                            // input, and some title's Text in the same group to begin with the
                            // input, so the input lies between a short and a long form. The score
                            // taken is that longer title's.
                            if (strTextOfTitle != null && strTextOfTitle.StartsWith(title.TextForScoring, (!fStrict || fLookForStrictMatchesOnly) && title.IgnoreCase, cultureInfo))
                            {
                                foreach (StandardDataTypeTitle titleAlt in titles.Titles)
                                {
                                    if (titleAlt.Text.StartsWith(strTextOfTitle, titleAlt.IgnoreCase, cultureInfo))
                                    {
                                        if (m_strField != null)
                                            dictFields[m_strField] = titles.Value;
                                        nScorePartial = titleAlt.Score;
                                        break;
                                    }
                                }
                                if (nScorePartial.HasValue)
                                    break;
                            }
                        }
                    }
                }
            }

            return nScorePartial;
        }
        #endregion
    }
}
