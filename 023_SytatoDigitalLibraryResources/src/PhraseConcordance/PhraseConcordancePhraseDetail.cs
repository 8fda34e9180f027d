using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Resources.PhraseConcordance
{
    /// <summary>
    /// Contains information about a specific phrase.
    /// </summary>
    public class PhraseConcordancePhraseDetail : PhraseConcordancePhraseInfo
    {
        /// <summary>
        /// Contains information about the definition of this phrase.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<RichTextElement> Definition { get; private set; }

        /// <summary>
        /// Provides a simple list of BibleReferences indicating where this phrase occurs.
        /// This should correspond to the list that is returned from 
        /// <see cref="PhraseConcordanceResource.GetPhraseOccurrencesForOriginalLanguage"/>
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<BibleReference> References { get; private set; }

        /// <summary>
        /// Collections are stored as given, with no null checks despite the NotNull annotations.
        /// </summary>
        internal PhraseConcordancePhraseDetail(string id, double rank, ReadOnlyCollection<PhraseConcordanceLabel> labels, ReadOnlyCollection<RichTextElement> definition, ReadOnlyCollection<BibleReference> references)
            : base(id, rank, labels)
        {
            Definition = definition;
            References = references;
        }

        /// <summary>
        /// Copies the fields from another detail, sharing its collections, so subclasses can wrap
        /// an existing phrase.
        /// </summary>
        internal PhraseConcordancePhraseDetail(PhraseConcordancePhraseDetail phrase)
            : base(phrase.PhraseId, phrase.Rank, phrase.Labels)
        {
            Definition = phrase.Definition;
            References = phrase.References;
        }
    }
}
