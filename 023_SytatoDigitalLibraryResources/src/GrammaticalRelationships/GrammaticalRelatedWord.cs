/*
 * Pairs a lemma with a read-only list of grammatical hits, copying the supplied sequence once when
 * constructed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
    public sealed class GrammaticalRelatedWord
    {
        private readonly ReadOnlyCollection<GrammaticalHit> m_collHits;
        private readonly LemmaReference m_lemma;

        public GrammaticalRelatedWord(LemmaReference dtrLemma, IEnumerable<GrammaticalHit> seqHits)
        {
            m_lemma = dtrLemma;
            // ToList copies the sequence into a new list, so later changes to the source don't
            // show in Hits; a null sequence throws here.
            m_collHits = seqHits.ToList().AsReadOnly();
        }

        public LemmaReference Lemma { get { return m_lemma; } }
        public ReadOnlyCollection<GrammaticalHit> Hits { get { return m_collHits; } }
    }
}
