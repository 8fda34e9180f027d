/*
 * Declares the contract for grammatical-relationship lookups: three queries take the same lemma,
 * reference range and work state, and differ only in the element type of the read-only collection
 * they return, alongside an analysis string and an associated resource id.
 */
using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
    /// <summary>
    /// Finds where a lemma is used, grouped by grammatical context, constituent or preposition.
    /// </summary>
    public interface IGrammaticalRelationships
    {
        ReadOnlyCollection<GrammaticalContext> GetLemmaHitsByContext(LemmaReference refLemma, ReferenceRange referenceRange, IWorkState state);

        ReadOnlyCollection<GrammaticalConstituent> GetLemmaHitsByConstituent(LemmaReference refLemma, ReferenceRange referenceRange, IWorkState state);

        ReadOnlyCollection<GrammaticalPreposition> GetLemmaHitsByPreposition(LemmaReference refLemma, ReferenceRange referenceRange, IWorkState state);

        string Analysis { get; }

        string GetAssociatedResourceId();
    }
}
