/*
 * Decides whether an option text matches a query text, given a match style, case rule, language
 * and string folder. IsMatch branches on the style: stemming with a check on case shape, folded
 * equality or prefix, exact folding, or a regular expression that uses the query as its pattern.
 * ConvertWildcardToRegexOrPrefix rewrites a wildcard query into a Prefix or Regex query, since
 * IsMatch throws for any style it does not list. DetectCase classifies the letter-case shape of a
 * term for the stemming branch. GetCompareInfo keeps one CompareInfo per language, under a lock,
 * for prefix tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Contains utility methods for performing text matching with a search engine.
    /// </summary>
    public static class TextMatchUtility
    {
        /// <summary>
        /// Returns whether a given term is equal, according to the provided search engine settings.
        /// </summary>
        /// <param name="strText">Specifies the option text to compare.</param>
        /// <param name="strQueryText">Specifies the query text to compare.</param>
        /// <param name="stringFolder">Specifies the <see cref="StringFolder" /> with which to transform the string.</param>
        public static bool IsMatch(string strText, string strQueryText, LanguageInfo li, TextMatch match,
            CaseSensitivity caseSensitivity, StringFolder stringFolder)
        {
            switch (match)
            {
                case TextMatch.Stem:
                    // Stemming applies only when the language can stem the script of the option
                    // text and both stems are equal. Otherwise control falls through to the Simple
                    // comparison below.
                    if (li.CanStemScript(strText.GetTextScript()) && li.Stem(strText) == li.Stem(strQueryText))
                    {
                        if (caseSensitivity == CaseSensitivity.CaseInsensitive)
                            return true;

                        // A case-sensitive stem match also needs compatible case shapes. An option
                        // whose shape is Other (mixed case, or containing a non-letter) must match
                        // exactly instead.
                        TermCase optionTermCase = DetectCase(strText);
                        if (optionTermCase == TermCase.Other)
                            goto case TextMatch.Exact;

                        TermCase queryTermCase = DetectCase(strQueryText);

                        // Differing shapes match only when one side is a lone capital
                        // (UpperOrSentenceCase) and the other is UpperCase or SentenceCase. For
                        // example, option "Apple" (SentenceCase) with query "apple" (LowerCase)
                        // returns false.
                        if (optionTermCase != queryTermCase)
                        {
                            if (optionTermCase == TermCase.UpperOrSentenceCase && (queryTermCase == TermCase.UpperCase || queryTermCase == TermCase.SentenceCase))
                                return true;
                            return queryTermCase == TermCase.UpperOrSentenceCase && (optionTermCase == TermCase.UpperCase || optionTermCase == TermCase.SentenceCase);
                        }

                        return true;
                    }

                    goto case TextMatch.Simple;
                case TextMatch.Simple:
                case TextMatch.Prefix:
                {
                    byte[] abOptionNormalizationFixups;
                    string strNormalizedOption = stringFolder.Fold(strText, caseSensitivity, out abOptionNormalizationFixups);

                    byte[] abQueryNormalizationFixups;
                    string strNormalizedQuery = stringFolder.Fold(strQueryText, caseSensitivity, out abQueryNormalizationFixups);

                    // Prefix compares the folded strings using the culture rules of the language's
                    // CompareInfo. Simple, and the stem fallback, compare the folded text together
                    // with the fixup bytes that folding produced.
                    if (match == TextMatch.Prefix)
                        return GetCompareInfo(li.Language.ToString()).IsPrefix(strNormalizedOption, strNormalizedQuery);
                    return StringFoldingUtility.AreEquivalent(strNormalizedOption, abOptionNormalizationFixups, strNormalizedQuery, abQueryNormalizationFixups);
                }
                case TextMatch.Exact:
                {
                    StringFolding sf = StringFoldings.Exact;
                    byte[] abOptionNormalizationFixups;
                    string strNormalizedOption = sf.Fold(strText, caseSensitivity, out abOptionNormalizationFixups);

                    byte[] abQueryNormalizationFixups;
                    string strNormalizedQuery = sf.Fold(strQueryText, caseSensitivity, out abQueryNormalizationFixups);
                    return StringFoldingUtility.AreEquivalent(strNormalizedOption, abOptionNormalizationFixups, strNormalizedQuery, abQueryNormalizationFixups);
                }
                case TextMatch.Regex:
                {
                    byte[] foldingFixups;
                    // Only the option text is folded, and always case-sensitively. The query is
                    // used unfolded as the regex pattern, and case is handled by IgnoreCase
                    // instead.
                    string textFolded = stringFolder.Fold(strText, CaseSensitivity.CaseSensitive, out foldingFixups);
                    return Regex.IsMatch(textFolded, strQueryText, RegexOptions.CultureInvariant | (caseSensitivity == CaseSensitivity.CaseInsensitive ? RegexOptions.IgnoreCase : RegexOptions.None));
                }
                default:
                    // Any other value, Wildcard included, throws, so a wildcard query must first
                    // be rewritten by ConvertWildcardToRegexOrPrefix.
                    throw new ArgumentOutOfRangeException(nameof(match));
            }
        }

        internal static void ConvertWildcardToRegexOrPrefix(ref string strText, ref TextMatch match)
        {
            // A single trailing star after at least one non-wildcard character becomes a plain
            // prefix query: "run*" gives "run" with Prefix.
            if (Regex.IsMatch(strText, @"^[^?*]+\*$"))
            {
                strText = strText.Substring(0, strText.Length - 1);
                match = TextMatch.Prefix;
            }
            else
            {
                bool bQuestionMarkAtEnd = strText.EndsWith("?", StringComparison.Ordinal);

                // Otherwise the text is escaped so that other regex metacharacters stay literal.
                // The escaped \* and \? then become .* and ., anchored at both ends: "r?n*" gives
                // "^r.n.*$".
                strText = Regex.Escape(strText);
                strText = "^" + strText.Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
                match = TextMatch.Regex;
                // A trailing ? is loosened to match zero or one character: "ca?" first becomes
                // "^ca.$", and dropping its last two characters gives "^ca.?$".
                if (bQuestionMarkAtEnd)
                    strText = strText.Substring(0, strText.Length - 2) + ".?$";
            }
        }

        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, CompareInfo> s_dictLanguageCompareInfo = new Dictionary<string, CompareInfo>();

        private static CompareInfo GetCompareInfo(string strLanguage)
        {
            // The lock guards the shared dictionary, since Dictionary does not support concurrent
            // writes. Each language string gets its CompareInfo created once and then reused.
            lock (s_lock)
            {
                CompareInfo compareInfo;
                if (!s_dictLanguageCompareInfo.TryGetValue(strLanguage, out compareInfo))
                {
                    compareInfo = Culture.Create(new LanguageName(strLanguage)).FormatCultureInfo.CompareInfo;
                    s_dictLanguageCompareInfo.Add(strLanguage, compareInfo);
                }

                return compareInfo;
            }
        }

        /// <summary>
        /// These are the letter-case shapes that DetectCase returns. UpperOrSentenceCase is the
        /// ambiguous shape of a term whose only letter so far is a single capital.
        /// </summary>
        internal enum TermCase
        {
            /// <summary>
            /// Specifies that a term is in another case.
            /// </summary>
            Other,

            /// <summary>
            /// Specifies that a term is lowercase.
            /// </summary>
            LowerCase,

            /// <summary>
            /// Specifies that a term is uppercase.
            /// </summary>
            UpperCase,

            /// <summary>
            /// Specifies that a term is sentence case.
            /// </summary>
            SentenceCase,

            /// <summary>
            /// Specifies that a term is uppercase or sentence case.
            /// </summary>
            UpperOrSentenceCase,
        }

        internal static TermCase DetectCase(string term)
        {
            TermCase terminology = TermCase.Other;

            // Nonspacing marks and apostrophes, straight or typographic, are ignored. Any other
            // non-letter makes the whole term Other, and an empty term also yields Other.
            for (int i = 0; i < term.Length; i += UnicodeUtility.GetCharacterLength(term, i))
            {
                UnicodeCategory category = char.GetUnicodeCategory(term, i);
                if (category == UnicodeCategory.NonSpacingMark)
                    continue;
                if (term[i] == '\'' || term[i] == '’')
                    continue;
                if (category != UnicodeCategory.LowercaseLetter && category != UnicodeCategory.UppercaseLetter && category != UnicodeCategory.TitlecaseLetter)
                    return TermCase.Other;

                // The letter at index 0 sets the starting shape. If index 0 is a skipped mark or
                // apostrophe, the shape stays Other, which the switch below never changes, so the
                // result is Other.
                if (i == 0)
                {
                    terminology = category == UnicodeCategory.TitlecaseLetter ? TermCase.SentenceCase :
                        category == UnicodeCategory.LowercaseLetter ? TermCase.LowerCase : TermCase.UpperOrSentenceCase;
                }
                else
                {
                    switch (terminology)
                    {
                        case TermCase.LowerCase:
                        case TermCase.SentenceCase:
                            if (category != UnicodeCategory.LowercaseLetter)
                                return TermCase.Other;
                            break;
                        // A first capital stays ambiguous until the second letter decides it:
                        // "HELLO" becomes UpperCase and "Hello" becomes SentenceCase, while "McD"
                        // turns Other at the D.
                        case TermCase.UpperOrSentenceCase:
                            if (category == UnicodeCategory.UppercaseLetter)
                                terminology = TermCase.UpperCase;
                            else if (category == UnicodeCategory.LowercaseLetter)
                                terminology = TermCase.SentenceCase;
                            else
                                return TermCase.Other;
                            break;
                        case TermCase.UpperCase:
                            if (category != UnicodeCategory.UppercaseLetter)
                                return TermCase.Other;
                            break;
                    }
                }
            }
            return terminology;
        }
    }
}
