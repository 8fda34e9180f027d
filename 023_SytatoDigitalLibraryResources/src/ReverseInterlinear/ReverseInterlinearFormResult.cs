 /*
  * Immutable result holders that pair either a form string, a set of lemmas, or a set of
  * translation words with the DataTypeReference values that go with them. Each constructor copies
  * its input sequences into a new list and wraps it read-only, so later changes to the caller's
  * sequence don't show through. A null sequence makes ToList throw.
  */
 using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
 using Sytato.DataTypes;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
    public sealed class ReverseInterlinearFormResult
    {
        private readonly string m_strForm;
        private readonly ReadOnlyCollection<DataTypeReference> m_collReferences;
        /// <summary>
        /// The reference sequence is enumerated once, here, while strForm is stored as given, null
        /// included.
        /// </summary>
        public ReverseInterlinearFormResult(string strForm, IEnumerable<DataTypeReference> collReferences)
        {
            m_strForm = strForm;
            m_collReferences = collReferences.ToList().AsReadOnly();
        }
        public string Form { get { return m_strForm; } }

        public ReadOnlyCollection<DataTypeReference> References { get { return m_collReferences; } }
    }

    public sealed class ReverseInterlinearJoinedLemmaResult
    {
        private readonly ReadOnlyCollection<LemmaReference> m_collLemmas;
        private readonly ReadOnlyCollection<DataTypeReference> m_collReferences;
        /// <summary>
        /// The two sequences are copied independently, and nothing checks that their counts match
        /// or that items line up by position.
        /// </summary>
        public ReverseInterlinearJoinedLemmaResult(IEnumerable<LemmaReference> seqLemmas, IEnumerable<DataTypeReference> seqReferences)
        {
            m_collLemmas = seqLemmas.ToList().AsReadOnly();
            m_collReferences = seqReferences.ToList().AsReadOnly();
        }

        public ReadOnlyCollection<LemmaReference> Lemmas { get { return m_collLemmas; } }
        public ReadOnlyCollection<DataTypeReference> References { get { return m_collReferences; } }
    }

    public sealed class ReverseInterlinearJoinedTranslationResult
    {
        private readonly ReadOnlyCollection<string> m_collTranslationWords;
        private readonly ReadOnlyCollection<DataTypeReference> m_listReferences;
        public ReverseInterlinearJoinedTranslationResult(IEnumerable<string> seqTranslationWords, IEnumerable<DataTypeReference> seqReferences )
        {
            m_collTranslationWords = seqTranslationWords.ToList().AsReadOnly();
            m_listReferences = seqReferences.ToList().AsReadOnly(); 
        }

        public ReadOnlyCollection<string> TranslationWords { get { return m_collTranslationWords; } }
        /// <summary>
        /// Returns the list built from seqReferences, under the name Occurrences rather than the
        /// References name used by the two classes above.
        /// </summary>
        public ReadOnlyCollection<DataTypeReference> Occurrences { get { return m_listReferences;} }
    }
}
