/*
 * Extends a clause search hit with an analysis of the clause. It adds the clause text, its
 * polarity, the verb's lemma, gloss, morphology and roots, and the clause's arguments. The base
 * class keeps the reference, clause words and ordinal, and this constructor passes them straight
 * through. The verb members may be null, while the clause text and argument list are annotated
 * non-null.
 */
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
    public sealed class ClauseSearchAnalysisResult : ClauseSearchResult
    {
        [NotNull]
        public string ClauseText { get; private set; }

        public ClausePolarity Polarity { get; private set; }

        [CanBeNull]
        public LemmaReference VerbLemma { get; private set; }

        [CanBeNull]
        public string VerbGloss { get; private set; }

        [CanBeNull]
        public MorphReference VerbMorph { get; private set; }

        [CanBeNull]
        public ReadOnlyCollection<RootReference> VerbRoots { get; private set; }

        [NotNull]
        public ReadOnlyCollection<ClauseArgument> ClauseArguments { get; private set; }

        /// <summary>
        /// Only code in this assembly can build these results, so the nullability contract depends
        /// on those internal callers. The constructor checks nothing itself.
        /// </summary>
        internal ClauseSearchAnalysisResult(BibleReference reference, ReadOnlyCollection<WordNumberReference> clauseWords,
            int ordinal, string clauseText, ClausePolarity polarity, LemmaReference verbLemma, string verbGloss, MorphReference verbMorph,
            ReadOnlyCollection<RootReference> verbRoots, ReadOnlyCollection<ClauseArgument> clauseArguments) : base(reference, clauseWords, ordinal)
        {
            ClauseText = clauseText;
            Polarity = polarity;
            VerbLemma = verbLemma;
            VerbGloss = verbGloss;
            VerbMorph = verbMorph;
            VerbRoots = verbRoots;
            ClauseArguments = clauseArguments;
        }
    }
}
