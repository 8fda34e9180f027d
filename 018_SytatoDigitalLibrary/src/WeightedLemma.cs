/*
 * Pairs a lemma reference with a weighted word in a read-only holder; neither constructor argument
 * is checked before being stored.
 */
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary
{
    public class WeightedLemma
    {
        readonly LemmaReference m_lemmaReference;
        readonly WeightedWord m_weightedWord;

        public WeightedLemma(LemmaReference lemmaReference, WeightedWord weightedWord)
        {
            m_lemmaReference = lemmaReference;
            m_weightedWord = weightedWord;
        }

        public LemmaReference LemmaReference
        {
            get { return m_lemmaReference; }
        }

        public WeightedWord WeightedWord
        {
            get { return m_weightedWord; }
        }
    }
}
