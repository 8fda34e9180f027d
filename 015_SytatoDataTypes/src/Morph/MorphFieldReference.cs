/*
 * A reference value that names one field of one morph data type by two strings, the morph data
 * type name and the field name, and is tied to a MorphFieldDataType instance. The text form is
 * "type.field" (ToData/FromData). The byte form is two length-prefixed strings, read back by
 * MorphFieldDataType.LoadReferenceFromBytes. Sort keys are built from the UTF-8 bytes of both
 * names. Ordering is ordinal on the type name and then the field name, and is defined only between
 * references of the same MorphFieldDataType instance. A reference is a single point, never a
 * range.
 */
using System;
using System.Linq;
using System.Text;

using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
    [ObjectiveCVisible]
    public class MorphFieldReference : DataTypeReference,
        IEquatable<MorphFieldReference>,
        IComparable<MorphFieldReference>
    {
        private readonly MorphFieldDataType m_dt;
        private readonly string m_strMorphDataTypeName;
        private readonly string m_strMorphFieldName;

        #region internal
        internal MorphFieldReference(MorphFieldDataType dt, string strMorphDataTypeName,
            string strMorphFieldName)
        {
            m_dt = dt;
            m_strMorphDataTypeName = strMorphDataTypeName;
            m_strMorphFieldName = strMorphFieldName;
        }

        /// <summary>
        /// Splits at the first '.' only: "greek.case" gives ("greek", "case") and "a.b.c" gives
        /// ("a", "b.c"), while "greek", ".case" and "greek." throw FormatException.
        /// </summary>
        internal static MorphFieldReference FromData(MorphFieldDataType dt, string strData)
        {
            string[] strDataParts = strData.Split(new[] { '.' }, 2, StringSplitOptions.None);
            if (strDataParts.Length < 2)
            {
                throw new FormatException();
            }
            string strMorphDataTypeName = strDataParts[0];
            string strMorphFieldName = strDataParts[1];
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

        /// <summary>
        /// Round-trips through FromData only while the morph data type name contains no '.'.
        /// </summary>
        internal string ToData()
        {
            return m_strMorphDataTypeName + "." + m_strMorphFieldName;
        }
        #endregion

        #region public
        /// <summary>
        /// Hides the base DataType with the concrete MorphFieldDataType; DataTypeCore returns the
        /// same object.
        /// </summary>
        public new MorphFieldDataType DataType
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
        #endregion

        #region IEquatable<MorphFieldReference> Members

        public bool Equals(MorphFieldReference other)
        {
            // References from different MorphFieldDataType instances are never equal, even when
            // their names are identical.
            if (other == null || (Object)DataType != (Object)other.DataType)
            {
                return false;
            }
            return (m_strMorphDataTypeName == other.m_strMorphDataTypeName)
                && (m_strMorphFieldName == other.m_strMorphFieldName);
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
            // The hash leaves out the data type, which stays consistent with Equals because equal
            // references always have equal names.
            return HashCodeUtility.CombineHashCodes(m_strMorphDataTypeName.GetHashCode(),
                m_strMorphFieldName.GetHashCode());
        }
        #endregion

        #region IComparable<MorphFieldReference> Members

        /// <summary>
        /// Orders by morph data type name, then by field name, both ordinal; e.g. ("a", "z") sorts
        /// before ("b", "a").
        /// </summary>
        private static readonly Func<MorphFieldReference, MorphFieldReference, int> s_comparison =
            ComparisonUtility.CreateChainedComparison<MorphFieldReference>(
                (left, right) => String.CompareOrdinal(left.m_strMorphDataTypeName,
                    right.m_strMorphDataTypeName),
                (left, right) => String.CompareOrdinal(left.m_strMorphFieldName,
                    right.m_strMorphFieldName));


        public int CompareTo(MorphFieldReference other)
        {
            // Null sorts first.
            if (other == null)
            {
                return 1;
            }
            if ((Object)DataType != (Object)other.DataType)
            {
                throw new WrongDataTypeException(null, "other");
            }
            return s_comparison(this, other);
        }

        public override int CompareTo(DataTypeReference other)
        {
            return CompareTo(DataType.CastReference(other, "other"));
        }

        public override int CompareTo(object obj)
        {
            return CompareTo(obj as DataTypeReference);
        }
        #endregion

        #region overrides

        public sealed override RangeCompare CompareToRange(DataTypeReference other)
        {
            // Anything that is not a MorphFieldReference becomes null here and so compares as
            // greater.
            return new RangeCompare(this.CompareTo(other as MorphFieldReference));
        }

        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            // Joins the UTF-8 bytes of both names, with DataTypeAlgorithms.ZeroByte passed as both
            // byte arguments; GetPastEndSortKey differs only by passing OneByte as the second.
            return Sytato.Utility.GetBytesUtility.JoinBytes(aby, nOffset, null,
                DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte,
                Sytato.Utility.GetBytesUtility.CreateHandler(
                    Encoding.UTF8.GetBytes(m_strMorphDataTypeName)),
                Sytato.Utility.GetBytesUtility.CreateHandler(
                    Encoding.UTF8.GetBytes(m_strMorphFieldName)));
        }

        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            return GetSortKey(aby, nOffset);
        }

        public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            // Since we don't know the DataType here, let's use its name (also
            // in a length-prefixed byte array). Since this is Unicode, the
            // length prefix is hardly necessary, but this is consistent
            // with other constructs used.
            return GetBytesUtility.JoinBytes(aby, nOffset, null, null, null,
                (a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(
                            m_strMorphDataTypeName, a, n),

                (a, n) => GetBytesUtility.GetLengthPrefixedBytesForString(
                            m_strMorphFieldName, a, n));
        }

        public override bool IsRange
        {
            get { return false; }
        }

        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            // A single point, so both ends of the range are this reference.
            refStart = this;
            refEnd = this;
        }

        public override int ComparePastEndTo(DataTypeReference other)
        {
            return ComparePastEndTo(other as MorphFieldReference);
        }

        public int ComparePastEndTo(MorphFieldReference other)
        {
            // Different references keep their normal order; only an exact tie is decided below.
            int nResult = CompareTo(other);
            if (nResult != 0)
            {
                return nResult;
            }
            // In case of a tie, we are always past the end.
            return 1;
        }

        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(other as MorphFieldReference);
        }

        public int ComparePastEndToPastEnd(MorphFieldReference other)
        {
            // When both sides are past the end, the past-end marks cancel out and the normal order
            // applies.
            return CompareTo(other);
        }

        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            return Sytato.Utility.GetBytesUtility.JoinBytes(aby, nOffset, null,
                DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte,
                Sytato.Utility.GetBytesUtility.CreateHandler(
                    Encoding.UTF8.GetBytes(m_strMorphDataTypeName)),
                Sytato.Utility.GetBytesUtility.CreateHandler(
                    Encoding.UTF8.GetBytes(m_strMorphFieldName)));
        }

        // We need this to do the reverse transformation back from just
        // a reference to being a field with a DataType
        public override string SaveToString()
        {
            // Produces "Name.type.field" through MorphFieldDataType.SaveReferenceToString.
            return DataType.SaveReferenceToString(this);
        }

        protected sealed override DataType DataTypeCore
        {
            get { return DataType; }
        }
        #endregion

        #region Operators

        public static bool operator ==(MorphFieldReference left, MorphFieldReference right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(MorphFieldReference left, MorphFieldReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }
        #endregion
    }
}
