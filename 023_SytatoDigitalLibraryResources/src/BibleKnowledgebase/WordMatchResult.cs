/*
 * Carries one result of WordMatchUtility's matching. It holds the key that every word shared, the
 * first match in that key's first group, the key's groups in word order, and one chosen word index
 * per word. The constructor stores whatever it is given and does no checks.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    internal class WordMatchResult<TKey, TMatch>
    {
        private readonly TKey m_key;
        private readonly TMatch m_firstMatch;
        private readonly ReadOnlyCollection<IGrouping<TKey, TMatch>> m_wordMatchGroups;
        /// <summary>
        /// Position i is the index chosen for group i of WordMatchGroups. All values are distinct,
        /// as GetSolutionForIndexes requires.
        /// </summary>
        private readonly ReadOnlyCollection<int> m_wordIndexMatchesSolution;

        public WordMatchResult(TKey key, TMatch firstMatch, ReadOnlyCollection<IGrouping<TKey, TMatch>> wordMatchGroups, ReadOnlyCollection<int> wordIndexMatchesSolution)
        {
            m_key = key;
            m_firstMatch = firstMatch;
            m_wordMatchGroups = wordMatchGroups;
            m_wordIndexMatchesSolution = wordIndexMatchesSolution;
        }

        public TKey Key
        {
            get { return m_key; }
        }

        public TMatch FirstMatch
        {
            get { return m_firstMatch; }
        }

        public ReadOnlyCollection<IGrouping<TKey, TMatch>> WordMatchGroups
        {
            get { return m_wordMatchGroups; }
        }

        public ReadOnlyCollection<int> WordIndexMatchesSolution
        {
            get { return m_wordIndexMatchesSolution; }
        }
    }
}
