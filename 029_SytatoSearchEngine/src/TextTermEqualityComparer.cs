using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Provides a means for a practical check for equality between text terms. 
    /// </summary>
    public class TextTermEqualityComparer : IEqualityComparer<TextTerm>
    {
        /// <summary>
        /// Constructs this object.
        /// </summary>
        /// <param name="settings">Specifies the settings that define how the text comparison should occur.</param>
        public TextTermEqualityComparer(TextMatchSettings settings)
        {
            if (settings is null)
                throw new ArgumentNullException(nameof(settings));

            // LanguageInfo must be non-null, because Equals and GetHashCode always use its
            // StringFolder.
            m_languageInfo = settings.LanguageInfo;
            m_caseSensitivity = settings.CaseSensitivity;
            // Stem falls back to Simple when the language cannot stem, so Equals and GetHashCode
            // use the same mode.
            m_textMatch = settings.TextMatch == TextMatch.Stem ? m_languageInfo.CanStem ? TextMatch.Stem : TextMatch.Simple : settings.TextMatch;
            m_languageComparer = settings.LanguageComparer;
        }

        /// <summary>
        /// Returns whether the given items are equal.
        /// </summary>
        /// <param name="left">Specifies the left term.</param>
        /// <param name="right">Specifies the right term.</param>
        public bool Equals(TextTerm left, TextTerm right)
        {
            // Language is checked only when a comparer was given.
            return
                TextMatchUtility.IsMatch(left.Text, right.Text, m_languageInfo, m_textMatch, m_caseSensitivity, m_languageInfo.StringFolder)
                && (m_languageComparer is null || m_languageComparer.Equals(left.Language, right.Language));
        }

        /// <summary>
        /// Gets an aggregate hash code based on the hash code of each term, using the specified match type and <see cref="StringFolding" />.
        /// </summary>
        /// <param name="term">Specifies the term for which to get the hash code.</param>
        public int GetHashCode(TextTerm term)
        {
            // The hash never includes language. Terms differing only in language therefore share a
            // hash, which Equals permits.
            switch (m_textMatch)
            {
                case TextMatch.Stem:
                    // Equals also takes terms that fold alike, so the stem is taken of the folded
                    // text.
                    return m_languageInfo.Stem(m_languageInfo.StringFolder.Fold(term.Text, m_caseSensitivity, out _)).GetHashCode();
                case TextMatch.Simple:
                case TextMatch.Exact:
                    return m_languageInfo.StringFolder.Fold(term.Text, m_caseSensitivity, out _).GetHashCode();
                // These match a pattern, so terms that match can differ in folded text; only a
                // hash that every term shares keeps equal terms at equal hashes.
                case TextMatch.Regex:
                case TextMatch.Prefix:
                case TextMatch.Wildcard:
                    return 0;
                default:
                    throw new InvalidOperationException();
            }
        }

        private readonly LanguageInfo m_languageInfo;
        private readonly CaseSensitivity m_caseSensitivity;
        private readonly TextMatch m_textMatch;
        private readonly IEqualityComparer<LanguageName> m_languageComparer;
    }
}
