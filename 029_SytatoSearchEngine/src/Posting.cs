/*
 * Holds one search hit as a mutable struct of twelve integers and gives it value semantics.
 * Equality and hashing cover every field. Ordering is lexicographic over the same fields in
 * declaration order, so sorting postings groups them by term, then by document, then by character
 * offset, with the word, sub and field values breaking any remaining ties.
 */
using System;
using System.Diagnostics;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// A text location. Includes all of the necessary information for
    /// highlighting a single search result.
    /// </summary>
    /// <remarks>
    /// This class is <strong>not</strong> immutable nor should it be treated
    /// as if it were. It is an extremely lightweight class used heavily in
    /// the innermost loops of the search logic. Care should be taken not to
    /// modify any instances of this class once created so as not to corrupt
    /// the correctness of logic relying on it.
    /// </remarks>
    [DebuggerDisplay("T={TermId} D={DocumentId} O={Offset} L={Length} F={Field}")]
    public struct Posting : IEquatable<Posting>, IComparable<Posting>
    {
        /// <summary>
        /// First sort key in CompareTo, so all postings of one term sort together.
        /// </summary>
        public int TermId;
        /// <summary>
        /// Second sort key, so within one term the hits are grouped per document.
        /// </summary>
        public int DocumentId;
        /// <summary>
        /// Third sort key: inside a document, hits are ordered by this offset, and ties fall
        /// through to Length and then to the word and sub fields.
        /// </summary>
        public int Offset;
        public int Length;
        public int WordOffset;
        public int WordLength;
        public int SubOffset;
        public int SubLength;
        public int SubWordOffset;
        public int SubWordLength;
        public int SubTermId;
        /// <summary>
        /// Compared last in CompareTo, so two postings that differ only here are ordered by it
        /// alone; it is also the last value fed to the hash.
        /// </summary>
        public int Field;

        /// <summary>
        /// Copies each argument into the field of the matching name. Because this is a struct,
        /// assigning a Posting copies it, so changing the copy leaves the original untouched.
        /// </summary>
        public Posting(
            int nTermId,
            int nDocumentId,
            int nOffset,
            int nLength,
            int nWordOffset,
            int nWordLength,
            int nSubOffset,
            int nSubLength,
            int nSubWordOffset,
            int nSubWordLength,
            int nSubTermId,
            int nField)
        {
            TermId = nTermId;
            DocumentId = nDocumentId;
            Offset = nOffset;
            Length = nLength;
            WordOffset = nWordOffset;
            WordLength = nWordLength;
            SubOffset = nSubOffset;
            SubLength = nSubLength;
            SubWordOffset = nSubWordOffset;
            SubWordLength = nSubWordLength;
            SubTermId = nSubTermId;
            Field = nField;
        }

        public bool Equals(Posting other)
        {
            // Checks all twelve fields with short-circuit &&, stopping at the first mismatch. This
            // agrees with CompareTo, which returns 0 only when the same twelve fields match.
            return TermId == other.TermId &&
                DocumentId == other.DocumentId &&
                Offset == other.Offset &&
                Length == other.Length &&
                WordOffset == other.WordOffset &&
                WordLength == other.WordLength &&
                SubOffset == other.SubOffset &&
                SubLength == other.SubLength &&
                SubWordOffset == other.SubWordOffset &&
                SubWordLength == other.SubWordLength &&
                SubTermId == other.SubTermId &&
                Field == other.Field;
        }

        public override bool Equals(object obj)
        {
            // A boxed Posting is unboxed and sent to the typed overload; null or any other type
            // gives false.
            return ((obj is Posting) && Equals((Posting)obj));
        }

        public override int GetHashCode()
        {
            // Hashes the same twelve fields that Equals checks, so equal postings hash alike.
            // Changing a field of a posting held as a key in a hash set or dictionary changes its
            // hash.
            return HashCodeUtility.CombineHashCodes(
                TermId,
                DocumentId,
                Offset,
                Length,
                WordOffset,
                WordLength,
                SubOffset,
                SubLength,
                SubWordOffset,
                SubWordLength,
                SubTermId,
                Field);
        }

        /// <summary>
        /// Both == and != go through the typed Equals, so they compare field values rather than
        /// boxes.
        /// </summary>
        public static bool operator ==(Posting left, Posting right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Posting left, Posting right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Each field is tested with &lt; and then &gt;, and only an exact tie moves on to the next
        /// field. Example: TermId 3 with DocumentId 9 sorts before TermId 4 with DocumentId 1,
        /// because TermId decides first. Using comparisons avoids the overflow that subtracting two
        /// far-apart ints could cause.
        /// </summary>
        public int CompareTo(Posting other)
        {
            if (TermId < other.TermId)
            {
                return -1;
            }
            if (TermId > other.TermId)
            {
                return 1;
            }

            if (DocumentId < other.DocumentId)
            {
                return -1;
            }
            if (DocumentId > other.DocumentId)
            {
                return 1;
            }

            if (Offset < other.Offset)
            {
                return -1;
            }
            if (Offset > other.Offset)
            {
                return 1;
            }

            if (Length < other.Length)
            {
                return -1;
            }
            if (Length > other.Length)
            {
                return 1;
            }

            if (WordOffset < other.WordOffset)
            {
                return -1;
            }
            if (WordOffset > other.WordOffset)
            {
                return 1;
            }

            if (WordLength < other.WordLength)
            {
                return -1;
            }
            if (WordLength > other.WordLength)
            {
                return 1;
            }

            if (SubOffset < other.SubOffset)
            {
                return -1;
            }
            if (SubOffset > other.SubOffset)
            {
                return 1;
            }

            if (SubLength < other.SubLength)
            {
                return -1;
            }
            if (SubLength > other.SubLength)
            {
                return 1;
            }

            if (SubWordOffset < other.SubWordOffset)
            {
                return -1;
            }
            if (SubWordOffset > other.SubWordOffset)
            {
                return 1;
            }

            if (SubWordLength < other.SubWordLength)
            {
                return -1;
            }
            if (SubWordLength > other.SubWordLength)
            {
                return 1;
            }

            if (SubTermId < other.SubTermId)
            {
                return -1;
            }
            if (SubTermId > other.SubTermId)
            {
                return 1;
            }

            if (Field < other.Field)
            {
                return -1;
            }
            if (Field > other.Field)
            {
                return 1;
            }

            // All twelve fields are equal, which matches Equals returning true.
            return 0;
        }

        /// <summary>
        /// The relational operators turn the sign from CompareTo into a bool, so a &lt; b follows
        /// the same field-by-field order.
        /// </summary>
        public static bool operator <(Posting left, Posting right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator <=(Posting left, Posting right)
        {
            return left.CompareTo(right) <= 0;
        }

        public static bool operator >(Posting left, Posting right)
        {
            return left.CompareTo(right) > 0;
        }

        public static bool operator >=(Posting left, Posting right)
        {
            return left.CompareTo(right) >= 0;
        }
    }
}
