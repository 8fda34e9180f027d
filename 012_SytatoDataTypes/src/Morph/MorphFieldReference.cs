/*
 * Immutable value naming one field of a morph data type by two strings: the morph type name and a
 * field name that may itself contain dots. Equality and ordering compare both strings ordinally,
 * type name first, and require both references to belong to the same MorphFieldDataType. The same
 * two strings feed the sort keys, the length-prefixed byte form read back by
 * MorphFieldDataType.LoadReferenceFromBytes, and the dotted text form parsed by FromData. A
 * reference is never a range: it is its own start and end, and its past-end position compares just
 * after itself.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Sytato.Utility;

#endregion

namespace Sytato.DataTypes.Morph
{

    [ObjectiveCVisible]
    public class MorphFieldReference : DataTypeReference, IEquatable<MorphFieldReference>, IComparable<MorphFieldReference>
    {

        /// <summary>
        /// Owning data type; Equals and CompareTo both demand the same data type on the two sides.
        /// </summary>
        private readonly MorphFieldDataType m_dt;
        private readonly string m_strMorphDataTypeName;
        private readonly string m_strMorphFieldName;

        /// <summary>
        /// Chained ordinal comparison where the field name decides only when type names tie, e.g.
        /// ("a","z") sorts before ("b","a").
        /// </summary>
        private static readonly Func<MorphFieldReference, MorphFieldReference, int> s_comparison = ComparisonUtility.CreateChainedComparison<MorphFieldReference>(
            (left, right) => string.CompareOrdinal(left.m_strMorphDataTypeName, right.m_strMorphDataTypeName),
            (left, right) => string.CompareOrdinal(left.m_strMorphFieldName, right.m_strMorphFieldName)
        );

        public MorphFieldDataType DataType
        {
            get { return m_dt; }
        }

        public string MorphDataTypeName
        {
            get { return m_strMorphDataTypeName; }
        }

        public string MorphFieldName
        {
            get { return m_strMorphFieldName; }
        }

        public bool Equals(MorphFieldReference other)
        {
            // References from different MorphFieldDataType objects are never equal, even with
            // identical names.
            if (other == null || DataType != other.DataType)
            {
                return false;
            }
            else
            {
                // String == compares ordinally and is case-sensitive.
                return (
                    (m_strMorphDataTypeName == other.m_strMorphDataTypeName) &&
                    (m_strMorphFieldName == other.m_strMorphFieldName)
                );
            }
        }

        public override bool Equals(DataTypeReference other)
        {
            return Equals(other as MorphFieldReference);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MorphFieldReference);
        }

        public override int GetHashCode()
        {
            // The hash uses only the two names; equal references always share both names, so it
            // agrees with Equals.
            return HashCodeUtility.CombineHashCodes(
                m_strMorphDataTypeName.GetHashCode(),
                m_strMorphFieldName.GetHashCode()
            );
        }

        public int CompareTo(MorphFieldReference other)
        {
            if (other == null)
            {
                // A null other sorts first, so any reference compares greater than null.
                return +1;
            }
            if (DataType != other.DataType)
            {
                // Ordering across different data types is not defined here, so it throws rather
                // than returning a value.
                throw new WrongDataTypeException(null, "other");
            }
            return s_comparison(this, other);
        }

        public override int CompareTo(DataTypeReference other)
        {
            // CastReference converts other to this reference type or fails, reporting the
            // parameter as "other".
            return CompareTo(DataType.CastReference(other, "other"));
        }

        public override int CompareTo(object obj)
        {
            return CompareTo(obj as DataTypeReference);
        }

        public sealed override RangeCompare CompareToRange(DataTypeReference other)
        {
            // An other that is not a MorphFieldReference becomes null here and so compares as +1.
            return new RangeCompare(CompareTo(other as MorphFieldReference));
        }

        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            // The key is the UTF-8 bytes of the type name and then the field name, joined by
            // JoinBytes with ZeroByte in its last two slots.
            return GetBytesUtility.JoinBytes(
                aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte,
                GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strMorphDataTypeName)),
                GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strMorphFieldName))
            );
        }

        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // Not a range, so its start key is its ordinary key.
            return GetSortKey(aby, nOffset);
        }

        public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            // Two length-prefixed strings with no separator, the same layout and order that
            // LoadReferenceFromBytes reads back.
            return GetBytesUtility.JoinBytes(
                aby, nOffset, null, null, null,
                (a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strMorphDataTypeName, a, n),
                (a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strMorphFieldName, a, n)
            );
        }

        public override bool IsRange
        {
            get { return false; }
        }

        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            // A single value is its own start and end.
            refStart = this;
            refEnd = this;
        }

        public override int ComparePastEndTo(DataTypeReference other)
        {
            return ComparePastEndTo(other as MorphFieldReference);
        }

        public int ComparePastEndTo(MorphFieldReference other)
        {
            // Compares this reference's past-end against other's start: different names order as
            // usual, and equal names give +1 because the end of a value lies just after the value.
            int nComparison = CompareTo(other);
            if (nComparison != 0)
            {
                return nComparison;
            }
            return +1;
        }

        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(other as MorphFieldReference);
        }

        public int ComparePastEndToPastEnd(MorphFieldReference other)
        {
            // Both sides are past-end positions, so the shift cancels and plain order applies.
            return CompareTo(other);
        }

        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            // Same layout as GetSortKey except for OneByte in the final slot, which keeps this key
            // apart from the plain key of the same names.
            return GetBytesUtility.JoinBytes(
                aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte,
                GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strMorphDataTypeName)),
                GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strMorphFieldName))
            );
        }

        public override string SaveToString()
        {
            // The text form is the data type's name followed by ToData, built by
            // MorphFieldDataType.
            return DataType.SaveReferenceToString(this);
        }

        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            info.AddValue("dt", m_dt.Name);
            throw new InvalidOperationException();
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        private MorphFieldReference(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_dt = (MorphFieldDataType)DataTypeManager.Instance.DataTypes[info.GetString("dt")];
            throw new InvalidOperationException();
        }

        public static bool operator ==(MorphFieldReference left, MorphFieldReference right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(MorphFieldReference left, MorphFieldReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        public static bool operator <(MorphFieldReference left, MorphFieldReference right)
        {
            return ComparableImpl.OperatorLessThan(left, right);
        }

        public static bool operator >(MorphFieldReference left, MorphFieldReference right)
        {
            return ComparableImpl.OperatorGreaterThan(left, right);
        }

        public static bool operator <=(MorphFieldReference left, MorphFieldReference right)
        {
            return ComparableImpl.OperatorLessThanOrEqual(left, right);
        }

        public static bool operator >=(MorphFieldReference left, MorphFieldReference right)
        {
            return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }

        protected sealed override DataType DataTypeCore
        {
            get { return DataType; }
        }

        internal MorphFieldReference(MorphFieldDataType dt, string strMorphDataTypeName, string strMorphFieldName)
        {
            // No checks here; MorphFieldDataType.CreateReference and FromData validate before
            // calling.
            m_dt = dt;
            m_strMorphDataTypeName = strMorphDataTypeName;
            m_strMorphFieldName = strMorphFieldName;
        }

        internal static MorphFieldReference FromData(MorphFieldDataType dt, string strData)
        {
            // Splits at the first dot only, so "in-morph+se.gender.masculine" gives "in-morph+se"
            // and "gender.masculine".
            string[] astrData = strData.Split(new char[] { '.' }, 2);
            if (astrData.Length < 2)
            {
                // Data with no dot at all, e.g. "noun", is rejected.
                throw new FormatException();
            }
            string strMorphDataTypeName = astrData[0];
            string strMorphFieldName = astrData[1];
            // An empty part, as in ".noun" or "in-morph+se.", is rejected as well.
            if (strMorphDataTypeName.Length == 0)
            {
                throw new FormatException();
            }
            if (strMorphFieldName.Length == 0)
            {
                throw new FormatException();
            }
            return new MorphFieldReference(dt, strMorphDataTypeName, strMorphFieldName);
        }

        internal string ToData()
        {
            // Reverses FromData as long as the type name contains no dot.
            return m_strMorphDataTypeName + "." + m_strMorphFieldName;
        }

    }

}
