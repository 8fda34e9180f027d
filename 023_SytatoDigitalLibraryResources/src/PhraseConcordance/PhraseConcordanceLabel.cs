using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PhraseConcordance
{
    /// <summary>
    /// A phrase label that can be used as a string to match phrases
    /// </summary>
    public sealed class PhraseConcordanceLabel
    {
        /// <summary>
        /// The string that can be used to match this phrase.
        /// </summary>
        [NotNull]
        public string Text { get; private set; }
        /// <summary>
        /// Specifies the language that the string is in.
        /// </summary>
        public LanguageName Language { get; private set; }
        /// <summary>
        /// True if this is the original language of the scripture the phrase is in, false otherwise.
        /// </summary>
        public bool IsOriginalLanguage { get; private set; }

        /// <summary>
        /// Only code in this assembly can create labels. The text is stored without a null check
        /// despite the NotNull annotation.
        /// </summary>
        internal PhraseConcordanceLabel(string text, LanguageName language, bool isOriginalLanguage)
        {
            Text = text;
            Language = language;
            IsOriginalLanguage = isOriginalLanguage;
        }
    }
}
