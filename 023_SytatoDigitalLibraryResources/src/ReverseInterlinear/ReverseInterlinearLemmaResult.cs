 /*
  * Immutable result that pairs one LemmaReference with its
  * ReverseInterlinearOriginalWordOccurrence values, copied at construction into a read-only list.
  */
 using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
 using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
    public sealed class ReverseInterlinearLemmaResult
    {
        private readonly LemmaReference m_lemma;
        private readonly ReadOnlyCollection<ReverseInterlinearOriginalWordOccurrence> m_collOccurrences;
        /// <summary>
        /// The lemma is stored without a null check, a null occurrence sequence makes ToList throw,
        /// and an empty one gives an empty Occurrences list.
        /// </summary>
        public ReverseInterlinearLemmaResult(LemmaReference lemma, IEnumerable<ReverseInterlinearOriginalWordOccurrence> seqOccurences)
        {
            m_lemma = lemma;
            m_collOccurrences = seqOccurences.ToList().AsReadOnly();
        }

        public LemmaReference Lemma { get { return m_lemma; } }

        public ReadOnlyCollection<ReverseInterlinearOriginalWordOccurrence> Occurrences { get { return m_collOccurrences; } }
    }
}
