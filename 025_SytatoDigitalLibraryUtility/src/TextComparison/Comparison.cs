/*
 * Immutable comparison result: a fixed list of content items plus word and difference totals. The
 * constructor copies the input sequence once into a read-only list, so later changes to the source
 * do not affect Content.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Utility.TextComparison
{
    public sealed class Comparison<T>
    {
        private readonly int m_nTotalDifferences;
        private readonly int m_nTotalWords;
        private readonly ReadOnlyCollection<T> m_seqContent;

        /// <summary>
        /// A null seqContent makes ToList throw ArgumentNullException; the two totals are not
        /// checked against the content or each other.
        /// </summary>
        public Comparison(IEnumerable<T> seqContent, int nTotalWords, int nTotalDifferences)
        {
            m_seqContent = seqContent.ToList().AsReadOnly();
            m_nTotalWords = nTotalWords;
            m_nTotalDifferences = nTotalDifferences;
        }

        public ReadOnlyCollection<T> Content
        {
            get { return m_seqContent; }
        }

        public int TotalWords
        {
            get { return m_nTotalWords; }
        }

        public int TotalDifferences
        {
            get { return m_nTotalDifferences; }
        }
    }
}
