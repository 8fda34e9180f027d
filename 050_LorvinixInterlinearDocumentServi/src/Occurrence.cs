/*
 * Occurrence rule made of a required source line, a count and an OccurrenceKind, whose strings
 * "less" and "more" are handled by OccurrenceKindMapper. Equivalence compares the source, the
 * count and the kind.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class Occurrence
        :
            IHasEquivalence<Occurrence>
    {
        public Occurrence(DocumentOrResourceLine source, int count, OccurrenceKind kind)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            m_source = source;
            // The count is stored unchecked, so zero and negative values are accepted.
            m_count = count;
            m_kind = kind;
        }

        public bool IsEquivalentTo(Occurrence other)
        {
            return
                Equivalence.AreEquivalent(other.Source, this.Source) &&
                other.Count == this.Count &&
                other.Kind == this.Kind;
        }

        public DocumentOrResourceLine Source
        {
            get
            {
                return m_source;
            }
        }

        public int Count
        {
            get
            {
                return m_count;
            }
        }

        public OccurrenceKind Kind
        {
            get
            {
                return m_kind;
            }
        }

        private readonly DocumentOrResourceLine m_source;

        private readonly int m_count;

        private readonly OccurrenceKind m_kind;
    }
}
