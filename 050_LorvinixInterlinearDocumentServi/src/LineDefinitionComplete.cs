/*
 * Completion rule for a line definition in one of three shapes: an all-words flag, an Occurrence
 * or a Match. Each shape has its own constructor, which leaves the other two fields at their
 * defaults of false or null. Equivalence compares all three fields and passes the nested objects
 * to Equivalence.AreEquivalent.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class LineDefinitionComplete
        :
            IHasEquivalence<LineDefinitionComplete>
    {
        /// <summary>
        /// Both true and false give a valid instance whose Occurrence and Match are null.
        /// </summary>
        public LineDefinitionComplete(bool allWords)
        {
            m_allWords = allWords;
        }

        public LineDefinitionComplete(Occurrence occurrence)
        {
            if (occurrence == null)
                throw new ArgumentNullException("occurrence");

            m_occurrence = occurrence;
        }

        public LineDefinitionComplete(Match match)
        {
            if (match == null)
                throw new ArgumentNullException("match");

            m_match = match;
        }

        /// <summary>
        /// Returns false for null. Because each constructor sets only one field, two instances
        /// built through different constructors differ in at least the unset fields, except when
        /// the flag passed is false.
        /// </summary>
        public bool IsEquivalentTo(LineDefinitionComplete other)
        {
            return
                other != null &&
                this.AllWords == other.AllWords &&
                Equivalence.AreEquivalent(other.Occurrence, this.Occurrence) &&
                Equivalence.AreEquivalent(other.Match, this.Match);
        }

        public bool AllWords
        {
            get
            {
                return m_allWords;
            }
        }

        public Occurrence Occurrence
        {
            get
            {
                return m_occurrence;
            }
        }

        public Match Match
        {
            get
            {
                return m_match;
            }
        }

        private readonly bool m_allWords;

        private readonly Occurrence m_occurrence;

        private readonly Match m_match;
    }
}
