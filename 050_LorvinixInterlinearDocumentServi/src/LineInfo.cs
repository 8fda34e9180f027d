/*
 * Immutable per-line information: an optional note plus either a list of values or a merge string,
 * never both. The three public constructors all chain to one private constructor, which checks the
 * values and the note, and then each constructor adds its own checks. Equivalence compares the
 * values with AreEqual and compares the merge and the note ordinally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class LineInfo
        :
            IHasEquivalence<LineInfo>
    {
        /// <summary>
        /// Inclusive bound for a non-null merge string, which must hold 1 to 50 characters.
        /// </summary>
        public static readonly int MaxMergeLength = 50;

        /// <summary>
        /// Inclusive note bound: 512 characters pass and 513 throw. It is checked in the private
        /// constructor, so it applies to every public constructor.
        /// </summary>
        public static readonly int MaxNoteLength = 512;

        public LineInfo(IEnumerable<string> values, string note)
            : this(
                values,
                (string)null,
                note
            )
        {
            // Runs after the chained private constructor, so a null values argument is refused
            // only here, after the note length has been checked.
            if (values == null)
                throw new ArgumentNullException("values");
        }

        public LineInfo(string merge, string note)
            : this(
                null,
                merge,
                note
            )
        {
            // A null merge is allowed and gives an instance with neither values nor a merge.
            if (merge != null && merge.Length == 0)
                throw new ArgumentException("Merge must not be empty.");

            if (merge != null && merge.Length > MaxMergeLength)
                throw new ArgumentException(StringUtility.FormatInvariant("Merge length must not exceed {0} characters.", MaxMergeLength));
        }

        /// <summary>
        /// Note-only form: values and merge are both null.
        /// </summary>
        public LineInfo(string note)
            : this(
                null,
                (string)null,
                note
            )
        {
        }

        public ReadOnlyCollection<string> Values
        {
            get
            {
                return m_values;
            }
        }

        public string Merge
        {
            get
            {
                return m_merge;
            }
        }

        public string Note
        {
            get
            {
                return m_note;
            }
        }

        public bool IsEquivalentTo(LineInfo other)
        {
            return
                other.Values.AreEqual(this.Values) &&
                other.Merge == this.Merge &&
                other.Note == this.Note;
        }

        private LineInfo(IEnumerable<string> values, string merge, string note)
        {
            // The values are converted once, and the entry check and the stored field both use the
            // converted collection.
            var valuesReadOnly = values != null ? values.ToReadOnlyCollection() : null;

            // Every entry needs visible content: ["a", " "] throws because " " is whitespace.
            if (ListUtility.EmptyIfNull(valuesReadOnly).Any(string.IsNullOrWhiteSpace))
                throw new ArgumentException("Values must not contain any null or whitespace entries.");

            if (note != null && note.Length > MaxNoteLength)
                throw new ArgumentException(StringUtility.FormatInvariant("Note length must not exceed {0} characters.", MaxNoteLength));

            m_values = valuesReadOnly;
            m_merge = merge;
            m_note = note;
        }

        private readonly ReadOnlyCollection<string> m_values;

        private readonly string m_merge;

        private readonly string m_note;
    }
}
