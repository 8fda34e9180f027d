using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PhraseConcordance
{
    /// <summary>
    /// This class provides a list of occurrences of a specific phrase translation.
    /// </summary>
    public sealed class PhraseConcordancePhraseOccurrences
    {
        /// <summary>
        /// The label of the translated phrase.
        /// </summary>
        [NotNull]
        public string Label { get; private set; }

        /// <summary>
        /// The language of the translated phrase.
        /// </summary>
        public LanguageName Language { get; private set; }

        /// <summary>
        /// The occurrences of the phrase translation are provided as a list of 
        /// lists of WordNumberReferences.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<ReadOnlyCollection<WordNumberReference>> Occurrences { get; private set; }


        /// <summary>
        /// Each inner list holds the word numbers for one occurrence. Nothing is copied or
        /// validated.
        /// </summary>
        internal PhraseConcordancePhraseOccurrences(string label, LanguageName language, ReadOnlyCollection<ReadOnlyCollection<WordNumberReference>> occurrences)
        {
            Label = label;
            Language = language;
            Occurrences = occurrences;
        }
    }
}
