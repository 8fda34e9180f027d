using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.Utility;
using NU = Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// One value of a field kind. Plain codes and wildcard codes ("?", "-", "%", "[...]", "[^...]")
    /// share this form, and WildcardKind reads the kind from the first character. A default
    /// instance has a null code; GetWildcardValues uses that to detect a failed lookup.
    /// </summary>
    [NU.ObjectiveCVisible]
    public struct MorphFieldValue :
        IEquatable<MorphFieldValue>,
        IComparable<MorphFieldValue>, IComparable
    {
        private readonly bool m_bIsCaseSensitive;
        private readonly string m_strCode;
        private readonly MorphFieldKind m_fieldKind;
        private readonly int[] m_aSimilarValues;

        internal MorphFieldValue(MorphFieldKind fieldKind, string strCode, bool bIsCaseSensitive,
            int[] aSimilarValues)
        {
            m_fieldKind = fieldKind;
            m_strCode = strCode;
            m_bIsCaseSensitive = bIsCaseSensitive;
            m_aSimilarValues = aSimilarValues;
        }

        // See if this is the code following nOffset in strCodes.
        // The length of this code is used as the length in strCodes.
        // As such, both the offset is checked and the length of characters after the offset.
        internal bool CompareSimilarCodes(string strCodes, int nOffset)
        {
            // Compares m_strCode.Length characters of strCodes at nOffset with this code, ignoring
            // case when the value is not case-sensitive. Example: strCodes "[ab]" at offset 1
            // matches code "a". If fewer characters remain, the result is false.
            return String.Compare(strCodes, nOffset, m_strCode, 0, m_strCode.Length,
                m_bIsCaseSensitive
                ? StringComparison.Ordinal
                : StringComparison.OrdinalIgnoreCase)
                == 0;
        }

        // This would also be called "contains" or "accepts".
        internal bool InternalIntersects(MorphFieldValue value)
        {
            // Note: takes all wildcards, including empty wildcards, into account.
            if (m_strCode == value.m_strCode)
            {
                return true;
            }

            // Equal codes have already returned true, so two identical group wildcards intersect
            // rather than throw. Any is checked before None, so "?" intersects "-", and "-" and
            // "%" intersect each other.
            MorphFieldWildcardKind kindWild1 = WildcardKind;
            MorphFieldWildcardKind kindWild2 = value.WildcardKind;

            if (kindWild1 == MorphFieldWildcardKind.Any
                || kindWild2 == MorphFieldWildcardKind.Any)
            {
                return true;
            }

            // None (or empty, -, etc.) only intersects a ? or another -.
            if (kindWild1 == MorphFieldWildcardKind.None
                || kindWild2 == MorphFieldWildcardKind.None)
            {
                return kindWild1 == MorphFieldWildcardKind.None
                    && kindWild2 == MorphFieldWildcardKind.None;
            }

            // Neither is a ? or a -. Therefore, there is no match unless one is a [] or [^].
            if (kindWild1 == MorphFieldWildcardKind.Normal)
            {
                if (kindWild2 == MorphFieldWildcardKind.Normal
                    || kindWild2 == MorphFieldWildcardKind.None)
                {
                    return false;
                }
                // Handle case of 2 = [].
                return IntersectsNormalToWildcard(value);
            }
            if (kindWild2 == MorphFieldWildcardKind.Normal)
            {
                // Handle case of 1 = [].
                return value.IntersectsNormalToWildcard(this);
            }

            // Both are wildcards ([] and [^])
            throw new NotSupportedException("Intersecting two group wildcards is not supported.");
        }

        // Assumes strCode[nCodeIndex] is the last [ or ^ before the first code, and
        // that the code doesn't have a trailing ] (if it does, we'll be parsing through
        // through that into separate codes incorrectly).
        // Returns with nCodeIndex pointed past the final ].
        internal static ReadOnlyCollection<MorphFieldValue> GetWildcardValues(MorphFieldKind fieldKind,
            string strCode, ref int nCodeIndex)
        {
            int nOurCodeIndex = nCodeIndex;
            // Longest codes are tried first, so a code wins over a shorter code that is its
            // prefix. Example: with codes "a" and "ab", "[ab]" gives the single value "ab".
            ReadOnlyCollection<MorphFieldValue> listValues =
                fieldKind.Values.OrderByDescending(x => x.m_strCode.Length).ToList().AsReadOnly();
            var list = new List<MorphFieldValue>();

            // The public overload starts just past "[" or "[^". A ']' there at once yields an
            // empty list.
            while (strCode[nOurCodeIndex] != ']')
            {
                MorphFieldValue fieldValue =
                    listValues.FirstOrDefault(x => x.CompareSimilarCodes(strCode, nOurCodeIndex));
                // A null code means no value matched; wildcard characters inside a group fail here
                // too.
                if (fieldValue.m_strCode == null)
                {
                    throw new ArgumentException(StringUtility.FormatInvariant(
                        "Field '{1}': Unknown code '{0}' in wildcard",
                        strCode[nOurCodeIndex], fieldKind.Name));
                }
                list.Add(fieldValue);
                nOurCodeIndex += fieldValue.m_strCode.Length;
                // Stops before reading past the end when no ']' follows the last code.
                if (nOurCodeIndex >= strCode.Length)
                {
                    throw new ArgumentException("Group end code not found.",
                        "strCode");
                }
            }
            nCodeIndex = nOurCodeIndex + 1;
            return new ReadOnlyCollection<MorphFieldValue>(list);
        }

        #region public

        public MorphFieldKind FieldKind
        {
            get { return m_fieldKind; }
        }

        // Always non-null. Empty string for wildcards.
        public string Name
        {
            get
            {
                if (WildcardKind != MorphFieldWildcardKind.Normal)
                {
                    return String.Empty;
                }
                return m_fieldKind.GetFieldValueName(m_strCode);
            }
        }

        // The code in the morph database for this value. Always non-null.
        public string Code
        {
            get { return m_strCode; }
        }

        /// <summary>
        /// Only the first character decides the kind, plus the second for groups. Groups built by
        /// CreateWildcard have at least three characters.
        /// </summary>
        public MorphFieldWildcardKind WildcardKind
        {
            get
            {
                switch (m_strCode[0])
                {
                    case '?':
                        return MorphFieldWildcardKind.Any;

                    case '-':
                        return MorphFieldWildcardKind.None;

                    case '%':
                        return MorphFieldWildcardKind.None;

                    case '[':
                        if (m_strCode[1] != '^')
                        {
                            return MorphFieldWildcardKind.Includes;
                        }
                        return MorphFieldWildcardKind.Excludes;

                    default:
                        return MorphFieldWildcardKind.Normal;
                }
            }
        }

        /// <summary>
        /// Field kinds must be equal: the same MorphDataType instance and the same name.
        /// </summary>
        public bool Intersects(MorphFieldValue value)
        {
            if (value.m_fieldKind != m_fieldKind)
            {
                throw new ArgumentException("Field kinds do not match.", "value");
            }
            return InternalIntersects(value);
        }

        // Code for wildcards (non-checked).
        // returns null except for Excludes/Includes (OR lists)
        public ReadOnlyCollection<MorphFieldValue> GetWildcardValues()
        {
            string strCode = m_strCode;

            if (strCode[0] != '[')
            {
                return null;
            }
            int nCodeIndex = strCode[1] == '^' ? 2 : 1;
            return GetWildcardValues(m_fieldKind, strCode, ref nCodeIndex);
        }

        // True if a given value can't be (reasonably) distinguished from this value,
        // when they have the same code. That is, for this to return TRUE, there
        // must exist one or more morphological codes that will cause them to be
        // identical.
        public bool IsSimilarToField(MorphFieldValue value)
        {
            return m_aSimilarValues.EmptyIfNull().Intersect(
                value.m_aSimilarValues.EmptyIfNull()).Any();
        }

        // Used to generate a list of values that are similar to a given value, since
        // these are a custom equals function.
        public static readonly SimilarFieldComparerImpl SimilarFieldComparer =
            new SimilarFieldComparerImpl();
        public class SimilarFieldComparerImpl : IEqualityComparer<MorphFieldValue>
        {
            public bool Equals(MorphFieldValue x, MorphFieldValue y)
            {
                return x.IsSimilarToField(y);
            }

            public int GetHashCode(MorphFieldValue fieldValue)
            {
                // Similarity is not tied to the code, so every value shares one bucket.
                return 0;
            }
        }

        #endregion

        #region IEquatable<MorphFieldValue> Members

        public override bool Equals(object obj)
        {
            return obj is MorphFieldValue && Equals((MorphFieldValue)obj);
        }

        /// <summary>
        /// Codes compare case-sensitively, even for a value whose matching ignores case.
        /// </summary>
        public bool Equals(MorphFieldValue other)
        {
            return m_fieldKind == other.m_fieldKind
                   && m_strCode == other.m_strCode;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_fieldKind),
                ObjectUtility.GetHashCode(m_strCode));
        }

        #endregion

        #region IComparable<MorphFieldValue> Members

        /// <summary>
        /// Compares kind first, then code by ordinal. Any two None codes, "-" and "%", rank equal
        /// although Equals tells them apart.
        /// </summary>
        public int CompareTo(MorphFieldValue other)
        {
            int nComparison = m_fieldKind.CompareTo(other.m_fieldKind);
            if (nComparison == 0)
            {
                MorphFieldWildcardKind kindWild = WildcardKind;
                if (kindWild == MorphFieldWildcardKind.None && kindWild == other.WildcardKind)
                {
                    nComparison = 0;
                }
                else
                {
                    nComparison = String.CompareOrdinal(m_strCode, other.m_strCode);
                }
            }
            return nComparison;
        }
        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            return ComparableImpl.CompareToObject(this, obj);
        }
        #endregion

        // The wildcard must be an include or exclude group.
        private bool IntersectsNormalToWildcard(MorphFieldValue valueWildcard)
        {
            string strCode = m_strCode;
            // Membership is by exact code, and a '^' group inverts it. Example: "b" against
            // "[^ab]" is false, while "c" is true.
            bool bFound = valueWildcard.GetWildcardValues().Any(x => x.Code == strCode);
            if (valueWildcard.Code[1] == '^')
            {
                bFound = !bFound;
            }
            return bFound;
        }
    }
}
