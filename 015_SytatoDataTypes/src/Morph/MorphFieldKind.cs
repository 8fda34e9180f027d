/*
 * Represents one field of a morph data type: its name, the values it can take, and the mapping
 * from each value code to its display name. Equality and ordering use the owning data type by
 * reference plus the ordinal field name. Comparing kinds from different data types throws
 * WrongDataTypeException. Besides the listed values, it hands out wildcard values built purely as
 * codes: "?" for any, "-" and "%" for none, and "[...]" or "[^...]" groups that include or exclude
 * listed codes. MorphFieldValue interprets these codes by their first characters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Sytato.DataTypes.ProtoBuf;
using NU = Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
    [NU.ObjectiveCVisible]
    public sealed class MorphFieldKind :
        IEquatable<MorphFieldKind>,
        IComparable<MorphFieldKind>, IComparable
    {
        private readonly MorphDataType m_dt;
        private readonly string m_strName;

        // Null, unless "analysis" hard-coded replacement.
        private readonly string m_analysisColumnNameOverride;
        private readonly bool m_bIsSecondary;
        /// <summary>
        /// Values in the order seqValues supplied them.
        /// </summary>
        private readonly ReadOnlyCollection<MorphFieldValue> m_listValues;
        /// <summary>
        /// Code-to-name lookup behind MorphFieldValue.Name, keyed by code with ordinal string
        /// equality.
        /// </summary>
        private readonly Dictionary<string, string> m_dictFieldValueNames;

        #region internal
        /// <summary>
        /// Each FieldValueInfo becomes a MorphFieldValue owned by this kind, carrying its code,
        /// case sensitivity and similar-value ids; seqValues is enumerated once.
        /// </summary>
        internal MorphFieldKind(MorphDataType dt, string strName, string analysisColumnNameOverride,
            IEnumerable<FieldValueInfo> seqValues, bool bIsSecondary)
        {
            m_dt = dt;
            m_strName = strName;
            m_analysisColumnNameOverride = analysisColumnNameOverride;
            m_bIsSecondary = bIsSecondary;

            var listT = new List<MorphFieldValue>();
            var dictT = new Dictionary<string, string>();

            foreach (FieldValueInfo infoCurrent in seqValues)
            {
                listT.Add(new MorphFieldValue(this, infoCurrent.Code, infoCurrent.IsCodeCaseSensitive,
                    infoCurrent.SimilarValues.ToArray()));

                // If we've got multiple codes with the same meaning, we just use the last one for our
                // mapping.
                dictT[infoCurrent.Code] = infoCurrent.Name;
            }
            m_listValues = listT.AsReadOnly();
            m_dictFieldValueNames = dictT;
        }

        internal bool IsSecondary
        {
            get { return m_bIsSecondary; }
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a code not among the values,
        /// including wildcard codes; MorphFieldValue.Name avoids this by returning empty for
        /// wildcards.
        /// </summary>
        internal string GetFieldValueName(string strCode)
        {
            return m_dictFieldValueNames[strCode];
        }
        #endregion

        #region public
        public MorphDataType DataType
        {
            get { return m_dt; }
        }

        public string Name
        {
            get { return m_strName; }
        }

        // It's unclear whether or not the specific order of this list is important.
        // We'll see. Rather than depend on it, just specify everything in columns. There
        // shouldn't be any special first columns here or anything.
        public ReadOnlyCollection<MorphFieldValue> Values
        {
            get { return m_listValues; }
        }

        /// <summary>
        /// Each wildcard property builds a fresh value; two of them still compare equal because
        /// MorphFieldValue equality uses only the kind and the code.
        /// </summary>
        public MorphFieldValue WildcardAny
        {
            get
            {
                return new MorphFieldValue(this, "?", true, null);
            }
        }

        public MorphFieldValue GeneralNone
        {
            get
            {
                return new MorphFieldValue(this, "-", true, null);
            }
        }

        /// <summary>
        /// MorphFieldValue.WildcardKind treats '%' as None just like '-', and CompareTo ranks them
        /// as equal, but the codes differ, so Equals says they are not equal.
        /// </summary>
        internal MorphFieldValue InsertedNone
        {
            get
            {
                return new MorphFieldValue(this, "%", true, null);
            }
        }

        public MorphFieldValue CreateWildcardIncludes(
            IEnumerable<MorphFieldValue> seqValues)
        {
            return CreateWildcard(true, seqValues);
        }

        public MorphFieldValue CreateWildcardExcludes(
            IEnumerable<MorphFieldValue> seqValues)
        {
            return CreateWildcard(false, seqValues);
        }
        #endregion

        #region IEquatable<MorphFieldKind> Members

        public override bool Equals(object obj)
        {
            return Equals(obj as MorphFieldKind);
        }

        public bool Equals(MorphFieldKind other)
        {
            // DataType is compared by reference, so kinds with the same name under different data
            // type instances are not equal.
            return
                other != null
                && (Object)DataType == (Object)other.DataType
                && m_strName == other.m_strName;
        }

        public override int GetHashCode()
        {
            return NU.HashCodeUtility.CombineHashCodes(m_dt.GetHashCode(), m_strName.GetHashCode());
        }

        #endregion

        #region IComparable<MorphFieldKind> Members

        public int CompareTo(MorphFieldKind other)
        {
            // Matching kinds return 0 before the data type check, and a null argument sorts before
            // any kind.
            if (other == this)
            {
                return 0;
            }
            if (other == null)
            {
                return +1;
            }
            // Kinds from different data types have no defined order.
            if ((Object)DataType != (Object)other.DataType)
            {
                throw new WrongDataTypeException(null, "other");
            }
            return String.CompareOrdinal(m_strName, other.m_strName);
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            return NU.ComparableImpl.CompareToObject(this, obj);
        }

        #endregion

        #region Operators

        public static bool operator ==(MorphFieldKind left, MorphFieldKind right)
        {
            return NU.ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(MorphFieldKind left, MorphFieldKind right)
        {
            return NU.ObjectImpl.OperatorInequality(left, right);
        }

        #endregion

        #region private
        private MorphFieldValue CreateWildcard(bool bIncludes, IEnumerable<MorphFieldValue> seqValues)
        {
            // An empty sequence is rejected for both group kinds; excluding nothing is expressed
            // with WildcardAny instead.
            if (seqValues.ToList().Count < 1)
            {
                if (bIncludes)
                {
                    throw new ArgumentException("Include wildcards should have at least one value.");
                }
                else
                {
                    throw new ArgumentException("Exclude wildcards should have at least one value; use 'any' to exclude nothing.");
                }
            }
            // Codes are concatenated with no separator: including codes N and A gives "[NA]", and
            // excluding them gives "[^NA]". MorphFieldValue.GetWildcardValues later splits them
            // back by matching the longest known codes first.
            var sb = new StringBuilder();
            sb.Append('[');
            if (bIncludes == false)
            {
                sb.Append('^');
            }
            foreach (MorphFieldValue fieldValue in seqValues)
            {
                if (fieldValue.FieldKind != this)
                {
                    throw new ArgumentException(
                        "Field value does not match this field kind.", "seqValues");
                }
                // Only plain listed values may go into a group, so groups never nest and never
                // contain '?', '-' or '%'.
                if (fieldValue.WildcardKind != MorphFieldWildcardKind.Normal)
                {
                    throw new ArgumentException(
                        "All specified field values must be non-wildcard values.", "seqValues");
                }
                sb.Append(fieldValue.Code);
            }
            sb.Append(']');

            // The group value is marked case sensitive and has no similar-value ids.
            return new MorphFieldValue(this, sb.ToString(), true, null);
        }
        #endregion
    }
}
