using System.Collections.ObjectModel;
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.PhraseConcordance
{
    /// <summary>
    /// Contains basic information about a phrase.
    /// </summary>
    public class PhraseConcordancePhraseInfo
    {
        /// <summary>
        /// The identifier of the phrase.
        /// </summary>
        [NotNull]
        public string PhraseId { get; private set; }

        /// <summary>
        /// The rank of the phrase.
        /// </summary>
        public double Rank { get; private set; }

        /// <summary>
        /// The labels of the phrase.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<PhraseConcordanceLabel> Labels { get; private set; }

        /// <summary>
        /// The reference argument becomes PhraseId. The labels collection is stored as given.
        /// </summary>
        internal PhraseConcordancePhraseInfo(string reference, double rank, ReadOnlyCollection<PhraseConcordanceLabel> labels)
        {
            PhraseId = reference;
            Rank = rank;
            Labels = labels;
        }
    }
}
