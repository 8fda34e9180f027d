/*
 * Records one clause search hit: the Bible reference, the words making up the clause, and an
 * internal ordinal. An internal constructor stores the values without checks.
 * ClauseSearchAnalysisResult extends this class with analysis details.
 */
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
    public class ClauseSearchResult
    {
        [NotNull]
        public BibleReference Reference { get; private set; }

        [NotNull]
        public ReadOnlyCollection<WordNumberReference> ClauseWords { get; private set; }

        internal int Ordinal { get; private set; }

        internal ClauseSearchResult(BibleReference reference, ReadOnlyCollection<WordNumberReference> clauseWords, int ordinal)
        {
            Reference = reference;
            ClauseWords = clauseWords;
            Ordinal = ordinal;
        }
    }
}
