using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Specifies settings that impact how a text search engine performs text matching.
    /// </summary>
    public class TextMatchSettings
    {
        /// <summary>
        /// Constructs a search engine settings object whose values are set afterwards.
        /// </summary>
        public TextMatchSettings()
        {
        }

        /// <summary>
        /// Constructs a search engine settings object.
        /// </summary>
        /// <param name="caseSensitivity">Specifies whether or not searches will be case sensitive.</param>
        /// <param name="textMatch">Specifies the text matching style to use.</param>
        public TextMatchSettings(CaseSensitivity caseSensitivity, TextMatch textMatch)
            : this(caseSensitivity, null, textMatch, null)
        {
        }

        /// <summary>
        /// Constructs a search engine settings object.
        /// </summary>
        /// <param name="caseSensitivity">Specifies whether or not searches will be case sensitive.</param>
        /// <param name="languageInfo">Specifies the <see cref="LanguageInfo" /> for this provider (within which to perform e.g., stemming), or <c>null</c> to use the application's current culture.</param>
        /// <param name="textMatch">Specifies the text matching style to use.</param>
        public TextMatchSettings(CaseSensitivity caseSensitivity, LanguageInfo languageInfo, TextMatch textMatch)
            : this(caseSensitivity, languageInfo, textMatch, null)
        {
        }

        /// <summary>
        /// Constructs a search engine settings object.
        /// </summary>
        /// <param name="caseSensitivity">Specifies whether or not searches will be case sensitive.</param>
        /// <param name="languageInfo">Specifies the <see cref="LanguageInfo" /> for this provider (within which to perform e.g., stemming), or <c>null</c> to use the application's current culture.</param>
        /// <param name="textMatch">Specifies the text matching style to use.</param>
        /// <param name="languageComparer">Specifies the <see cref="IEqualityComparer{T}"/> within which language matching will be performed.</param>
        public TextMatchSettings(CaseSensitivity caseSensitivity, LanguageInfo languageInfo, TextMatch textMatch, IEqualityComparer<LanguageName> languageComparer)
        {
            // Values are stored as given, without validation. The two-argument constructor leaves
            // LanguageInfo and LanguageComparer null.
            CaseSensitivity = caseSensitivity;
            LanguageInfo = languageInfo;
            TextMatch = textMatch;
            // A null comparer makes TextTermEqualityComparer ignore language when comparing terms.
            LanguageComparer = languageComparer;
        }

        /// <summary>
        /// Gets the case sensitivity rules used for matching.
        /// </summary>
        public CaseSensitivity CaseSensitivity { get; set; }

        /// <summary>
        /// Gets the text matching behavior.
        /// </summary>
        public TextMatch TextMatch { get; set; }

        /// <summary>
        /// Gets the <see cref="LanguageInfo" /> of the text being matched. Some text matching behaviors require language
        /// info to function. If <c>null</c>, the current application culture is assumed.
        /// </summary>
        public LanguageInfo LanguageInfo { get; set; }

        /// <summary>
        /// Gets the equality comparer used to compare two terms based on their language.
        /// </summary>
        /// <remarks>If <c>null</c>, language info is not used when comparing two terms for equality.</remarks>
        public IEqualityComparer<LanguageName> LanguageComparer { get; }

        /// <summary>
        /// Gets a <see cref="TextMatchSettings" /> object that stems against the current culture, using case-insensitive matching.
        /// </summary>
        public static TextMatchSettings StemCurrentCulture
            => new TextMatchSettings(CaseSensitivity.CaseInsensitive, new LanguageInfo(Culture.Current.LanguageName), TextMatch.Stem);
    }
}
