using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Resources.PhraseConcordance
{
    /// <summary>
    /// This class encapsulates the information about a phrase as it pertains to a specific query of the 
    /// Phrase Concordance.
    /// </summary>
    public sealed class PhraseConcordancePhraseMatchDetail : PhraseConcordancePhraseDetail
    {
        /// <summary>
        /// The labels that match the search term.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<string> MatchedLabels { get; private set; }

        /// <summary>
        /// Reuses every field of the given phrase and adds the labels matched by a query.
        /// </summary>
        internal PhraseConcordancePhraseMatchDetail(PhraseConcordancePhraseDetail phrase,
                                                    ReadOnlyCollection<string> matchedLabels)
            : base(phrase)
        {
            MatchedLabels = matchedLabels;
        }
    }
}
