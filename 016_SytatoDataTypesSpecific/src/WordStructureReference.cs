/*
 * Represents one word-structure value as an analysis string, a language, a text and a homograph
 * tag, which are held by the base class, together with the data type object that owns it.
 * Equality, hashing, ordering, sort keys, string and byte serialization, parsing and rendering all
 * work from those four fields, mostly by handing them to AnalyzedTextUtility. Two references are
 * only equal or comparable when they share the very same data type instance. The value is a single
 * point rather than a range, so the range methods return it as both ends, and its past-end
 * position sorts just after an equal value.
 */
using System;
using Sytato.Utility;
using JetBrains.Annotations;

namespace Sytato.DataTypes.Specific
{
    public sealed class WordStructureReference : AnalyzedTextReferenceBase,
                                                 IEquatable<WordStructureReference>,
                                                 IComparable<WordStructureReference>
    {
        /// <summary>
        /// The owning data type is compared by reference identity in Equals and CompareTo, so two
        /// references with identical fields but different data type instances are never equal. It
        /// also supplies the name prefix in SaveToString.
        /// </summary>
        [NotNull]
        private readonly WordStructureDataType m_dataType;

        #region IEquatable<ReferenceBase> Members

        public bool Equals(WordStructureReference other)
        {
            // A null argument or a different data type gives false here, whereas CompareTo throws
            // for a different data type.
            if (other == null || !ReferenceEquals(m_dataType, other.m_dataType))
            {
                return false;
            }

            return Analysis == other.Analysis && Language == other.Language && Text == other.Text &&
                   Homograph == other.Homograph;
        }

        #endregion IEquatable<ReferenceBase> Members

        #region ReferenceBase members

        public override bool Equals(DataTypeReference other)
        {
            return Equals(other as WordStructureReference);
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as WordStructureReference);
        }

        /// <summary>
        /// The data type is left out of the hash. That stays consistent with Equals, because equal
        /// references always share a data type and all four fields.
        /// </summary>
        public override int GetHashCode()
        {
            return AnalyzedTextUtility.GetHashCode(Analysis, Language, Text, Homograph);
        }

        #endregion ReferenceBase members

        #region IComparable<WordStructureReference> Members

        public int CompareTo(WordStructureReference other)
        {
            if (other == null)
            {
                return 1;
            }

            // Ordering references from different data type instances is refused outright, so
            // sorting a mixed collection fails instead of interleaving them.
            if (!ReferenceEquals(m_dataType, other.m_dataType))
            {
                throw new WrongDataTypeException(null, "other");
            }

            return s_comparison(this, other);
        }

        #endregion IComparable<WordStructureReference> Members

        #region ReferenceBase members

        public override int CompareTo(DataTypeReference other)
        {
            // The data type's CastReference turns the untyped argument into this type before the
            // typed comparison runs.
            return CompareTo(m_dataType.CastReference(other, "other"));
        }

        public override int CompareTo(Object obj)
        {
            return CompareTo(obj as DataTypeReference);
        }

        #endregion ReferenceBase members

        /// <summary>
        /// Comparisons are chained in the order analysis, language, text, homograph. Text is
        /// compared by code point rather than by UTF-16 unit, so U+FF01 sorts before U+1F600,
        /// although its single unit 0xFF01 is greater than the first surrogate unit 0xD83D.
        /// </summary>
        private static readonly Func<WordStructureReference, WordStructureReference, int> s_comparison =
            ComparisonUtility.CreateChainedComparison(
                delegate (WordStructureReference left, WordStructureReference right)
                {
                    return String.CompareOrdinal(left.Analysis, right.Analysis);
                },
                (left, right) => left.Language.CompareTo(right.Language),
                delegate (WordStructureReference left, WordStructureReference right)
                {
                    return StringUtility.CompareByCodePoint(left.Text, right.Text);
                },
                delegate (WordStructureReference left, WordStructureReference right)
                {
                    return String.CompareOrdinal(left.Homograph, right.Homograph);
                }
                ).Invoke;

        #region ReferenceBase members

        /// <summary>
        /// Here `as` turns a reference of another type into null, and CompareTo(null) returns 1, so
        /// such a reference counts as greater instead of causing an exception.
        /// </summary>
        public override RangeCompare CompareToRange(DataTypeReference other)
        {
            return new RangeCompare(CompareTo(other as WordStructureReference));
        }

        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            return AnalyzedTextUtility.GetSortKey(aby, nOffset, Analysis, Language, Text, Homograph);
        }

        public override string SaveToString()
        {
            // The data type name and a dot are written before the field data, for example
            // "Name.<data>".
            return m_dataType.Name + "." + AnalyzedTextUtility.GetStringData(
                       Analysis, Language, Text, Homograph);
        }

        public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            return AnalyzedTextUtility.SaveToBytes(aby, nOffset, Analysis, Language, Text, Homograph);
        }

        public override bool IsRange
        {
            get { return false; }
        }

        /// <summary>
        /// Because the value is not a range, both ends are this same instance.
        /// </summary>
        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            refStart = this;
            refEnd = this;
        }

        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            return GetSortKey(aby, nOffset);
        }

        public int ComparePastEndTo(WordStructureReference other)
        {
            // A null other yields 1 from CompareTo and is returned here unchanged.
            int result = CompareTo(other);
            if (result != 0)
            {
                return result;
            }

            // On a tie, this reference's past-end point lies just after the equal reference, so
            // the result is 1 and never 0.
            return 1;
        }

        public override int ComparePastEndTo(DataTypeReference other)
        {
            // As in CompareToRange, a reference of another type becomes null here and so gives 1.
            return ComparePastEndTo(other as WordStructureReference);
        }

        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            // Both past-end points are shifted past their values in the same way, so comparing
            // them comes down to the plain comparison.
            return CompareTo(other);
        }

        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            return AnalyzedTextUtility.GetPastEndSortKey(aby, nOffset, Analysis, Language, Text, Homograph);
        }

        #endregion ReferenceBase members

        public static bool operator ==(WordStructureReference left, WordStructureReference right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(WordStructureReference left, WordStructureReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        protected override DataType DataTypeCore
        {
            get { return m_dataType; }
        }

        [NotNull]
        internal static WordStructureReference LoadFromStringData([NotNull] WordStructureDataType dataType,
                                                                  [NotNull] String data)
        {
            String analysis;
            LanguageName language;
            String text;
            String homograph;

            // The four fields are read through out parameters and then passed to the private
            // constructor.
            AnalyzedTextUtility.LoadFromStringData(data, out analysis, out language, out text, out homograph);

            return new WordStructureReference(dataType, analysis, language, text, homograph);
        }

        [NotNull]
        internal static WordStructureReference LoadFromBytes([NotNull] WordStructureDataType dataType,
                                                             [NotNull] Byte[] aby, Int32 offset, out Int32 bytesRead)
        {
            String analysis;
            LanguageName language;
            String text;
            String homograph;

            AnalyzedTextUtility.LoadFromBytes(aby, offset, out bytesRead, out analysis, out language, out text,
                                              out homograph);

            return new WordStructureReference(dataType, analysis, language, text, homograph);
        }

        [CanBeNull]
        internal static WordStructureReference Parse([NotNull] WordStructureDataType dataType, [NotNull] String rendered)
        {
            // The '·' separator is the same one Render uses, so text produced by Render uses the
            // separator this parser expects. The result may be null, so callers must check it.
            return AnalyzedTextUtility.Parse(rendered, '·',
                                             (analysis, language, text, homograph) =>
                                             new WordStructureReference(dataType, analysis, language, text, homograph));
        }

        [CanBeNull]
        internal static WordStructureReference Parse([NotNull] WordStructureDataType dataType,
                                                     [NotNull] String analysis, LanguageName language,
                                                     [NotNull] String rendered)
        {
            // Analysis and language are supplied by the caller, so only the text and the homograph
            // are read from the rendered string.
            return AnalyzedTextUtility.Parse(analysis, language, rendered, '·',
                                             (text, homograph) =>
                                             new WordStructureReference(dataType, analysis, language, text, homograph));
        }

        [NotNull]
        internal static String Render(WordStructureReference reference, DataTypeRenderStyle style)
        {
            return AnalyzedTextUtility.Render(reference.Analysis, reference.Language, reference.Text,
                                              reference.Homograph, '·', style);
        }

        /// <summary>
        /// Because the constructor is private, instances come only from the Load and Parse
        /// factories above.
        /// </summary>
        private WordStructureReference(WordStructureDataType dataType, String analysis, LanguageName language,
                                       String text,
                                       String homograph)
            : base(analysis, language, text, homograph)
        {
            m_dataType = dataType;
        }
    }
}
