using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Sytato.Utility;
using Wintellect.PowerCollections;
using System.Runtime.Serialization;

namespace Sytato.DataTypes
{
    /// <summary>
    /// References a ParametersDictionary-compatible DataType for a specific dictionary.
    /// </summary>
    [Serializable]
    public sealed class ParametersDictionaryReference : DataTypeReference, IEquatable<ParametersDictionaryReference>, IComparable<ParametersDictionaryReference>
    {
        /// <summary>
        /// Set only in constructors. Equals, GetHashCode and CompareTo all read these fields.
        /// </summary>
        readonly ParametersDictionaryDataTypeBase m_dt;
        readonly ParametersDictionary m_dictionary;

        /// <summary>
        /// Gets the ParametersDictionary that represents the canonical form of this Reference's parameters
        /// </summary>
        public ParametersDictionary Parameters { get { return m_dictionary; } }

        /// <summary>
        /// Gets the ParametersDictionaryDataType for this Reference
        /// </summary>
        public ParametersDictionaryDataTypeBase DataType { get { return m_dt; } }

        #region Object
        /// <summary>
        /// Indicates whether the current ParametersDictionaryReference is equal to another ParametersDictionaryReference.  ParametersDictionaryReferences
        /// are equivalent if they share a DataType and their key-value pairs are identical
        /// </summary>
        /// <param name="other">An  object to compare with this object.</param>
        /// <returns><see langword="true"/> if the current object is equal to the other parameter; otherwise, <see langword="false"/></returns>
        public bool Equals(ParametersDictionaryReference other)
        {
            // A reference of another DataType is never equal, even with identical parameters.
            if (other == null || DataType != other.DataType)
                return false;

            // With equal counts, finding every pair of this dictionary in the other means both
            // hold the same pairs, in any order. For example {a=1, b=2} equals {b=2, a=1}, but
            // {a=1} does not equal {a=2}.
            if (m_dictionary.Count != other.m_dictionary.Count)
                return false;

            foreach (KeyValuePair<string, string> kvp in m_dictionary)
            {
                // Contains matches key and value together, so a shared key with a different value
                // makes the references unequal.
                if (!other.m_dictionary.Contains(kvp))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <see langword="true"/> if the current object is equal to the other parameter; otherwise, <see langword="false"/>
        /// </returns>
        public override bool Equals(DataTypeReference other)
        {
            // A value that is not a ParametersDictionaryReference becomes null through the as
            // cast, and null is never equal.
            return Equals(other as ParametersDictionaryReference);
        }

        /// <see cref="ObjectImpl.Equals(object)">Overrides Object.Equals(object)</see>
        public override bool Equals(object obj)
        {
            // Same as above: any other type becomes null and compares unequal.
            return Equals(obj as ParametersDictionaryReference);
        }

        /// <summary>
        /// Gets a hash code for the object
        /// </summary>
        /// <returns>A hash code based on the contents of the Parameters.</returns>
        public override int GetHashCode()
        {
            // Sums the persistent hashes of the pairs, so equal sets in a different order hash alike.
            int nHash = 0;
            foreach (KeyValuePair<string, string> kvp in m_dictionary)
            {
                nHash = unchecked(nHash + StringUtility.GetPersistentHashCode(kvp.ToString()));
            }
            return nHash;
        }


        #endregion

        #region IComparable
        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared.
        /// </returns>
        public int CompareTo(ParametersDictionaryReference other)
        {
            // A null reference sorts before every reference.
            if (other == null)
                return 1;

            // References of different DataTypes have no defined order, so comparing them throws
            // rather than returning a value.
            if (DataType != other.DataType)
                throw new WrongDataTypeException(null, "other");

            // Equality is checked before the text compare so that references holding the same
            // pairs always give 0, whatever order their saved text would give.
            if (Equals(other))
                return 0;

            // Unequal references order by their saved text, compared by code point.
            return StringUtility.CompareByCodePoint(SaveToString(), other.SaveToString());
        }

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="other">The other DataType.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared.
        /// </returns>
        public override int CompareTo(DataTypeReference other)
        {
            return CompareTo(DataType.CastReference(other, "other"));
        }

        #endregion
        /// <summary>
        /// Compares the object to another object and returns a value indicating whether one is less than, equal to, or greater than the other, 
        /// based on the current DataType's comparison logic.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared.
        /// </returns>
        /// <seealso cref="ComparableImpl.CompareToObject{T}">Overrides IComparable.Compare(object)</seealso>
        public override int CompareTo(object obj)
        {
            return ComparableImpl.CompareToObject<DataTypeReference>(this, obj);
        }


        #region Range

        /// <summary>
        /// Describes how a range is positioned relative another range.
        /// </summary>
        /// <param name="other">The range.</param>
        /// <returns>A RangeCompare object describing the relationship of the two ranges.</returns>
        public override RangeCompare CompareToRange(DataTypeReference other)
        {
            // A single reference is a point, so all four range comparisons equal the plain
            // comparison. For example -1 gives (-1, -1, -1, -1), which the RangeCompare
            // constructor accepts.
            return new RangeCompare(CompareTo(DataType.CastReference(other, "other")));
        }

        /// <summary>
        /// Returns a compressed version of the reference intended for use as a sortable key that can be compared with byte compares (such as memcmp). 
        /// The result is copied to the provided buffer.
        /// </summary>
        /// <param name="aby">The buffer to which to write the sort key representation.</param>
        /// <param name="nOffset">The offset at which to start writing the sort key representation.</param>
        /// <returns>
        /// The length of the data written out to the buffer.
        /// </returns>
        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            // The sort key is the raw UTF-8 parameter text joined with ZeroByte. GetPastEndSortKey
            // builds the same key with OneByte, so the two must change together.
            return GetBytesUtility.JoinBytes(aby, nOffset, null, null,
                DataTypeAlgorithms.ZeroByte, new GetBytesHandler(GetBytes));
        }

        /// <summary>
        /// Determines how the reference serializes itself to a byte array.
        /// <para />
        /// The string representation of the parameters is stored prefixed by its length.
        /// </summary>
        /// <param name="aby">The buffer to which to write the serialized representation.</param>
        /// <param name="nOffset">The offset at which to start writing the serialized representation.</param>
        /// <returns>
        /// The length of the data written out to the buffer.
        /// </returns>
        /// <seealso cref="GetBytesUtility.GetLengthPrefixedBytesForString(string, byte[], int)"/>
        public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            // Writes the parameter text with a length prefix; the sort keys use the same text
            // without one.
            return GetBytesUtility.GetLengthPrefixedBytesForString(m_dictionary.ToString(), aby, nOffset);
        }

        /// <summary>
        /// Returns true if this reference represents a range bounded by inclusive start and end points
        /// </summary>
        /// <value>
        /// <see langword="false" />
        /// </value>
        public override bool IsRange
        {
            // Always false: this reference is a single point, which SplitRange and the past-end
            // comparisons rely on.
            get { return false; }
        }

        /// <summary>
        /// Takes a range reference and splits it into its start/end parts.
        /// </summary>
        /// <param name="refStart">The output reference.</param>
        /// <param name="refEnd">The output reference.</param>
        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            // Not a range, so the start and end are both this reference.
            refStart = this;
            refEnd = this;
        }

        /// <summary>
        /// Compares the reference with another reference past the end of the range and returns a value indicating whether one is less than, equal to, or greate than the other,
        /// based on the current DataType's comparison logic.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// A value that indicates the relative order of the references being compared.
        /// </returns>
        public override int ComparePastEndTo(DataTypeReference other)
        {
            return ComparePastEndTo(DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Compares the reference with another reference of the same type past the end of the range and returns a value indicating whether one is less than, equal to, or greate than the other,
        /// based on the current DataType's comparison logic.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// A value that indicates the relative order of the references being compared.
        /// </returns>
        public int ComparePastEndTo(ParametersDictionaryReference other)
        {
            // A single reference has no extent, so its past-end point lies just after itself. When
            // the two references are equal the past-end point is the greater and 1 is returned;
            // otherwise the plain order already decides.
            int nCompareOrdinal = CompareTo(other);
            if (nCompareOrdinal != 0)
                return nCompareOrdinal;
            else
                return 1;
        }


        /// <summary>
        /// Compares the reference to another reference of the same type past the end of their range relative to the current DataType's comparison logic.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// A value that indicates the relative order of the references past the ends of their ranges being compared.
        /// </returns>
        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Compares the reference to another reference of the same type past the end of their range relative to the current DataType's comparison logic.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// A value that indicates the relative order of the references past the ends of their ranges being compared.
        /// </returns>
        public int ComparePastEndToPastEnd(ParametersDictionaryReference other)
        {
            // Both sides are moved past their own ends by the same step, so they keep the plain
            // order of the references.
            return CompareTo(other);
        }

        /// <summary>
        /// Returns a compressed version of the beginning of the reference intended for use as a sortable key that can be compared with byte compares (such as memcmp). The result is copied to the provided buffer.
        /// </summary>
        /// <param name="aby">The buffer to which to write the sort key representation.</param>
        /// <param name="nOffset">The offset at which to start writing the start sort key representation.</param>
        /// <returns>The length of the data written out to the buffer.</returns>
        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // The start of a non-range reference is the reference itself, so it shares the plain
            // sort key.
            return GetSortKey(aby, nOffset);
        }

        /// <summary>
        /// Returns a compressed version of the beginning of the reference that is past the end of its range, intended for use as a sortable key that can be compared with byte compares (such as memcmp). The result is copied to the provided buffer.
        /// </summary>
        /// <param name="aby">The buffer to which to write the sort key representation.</param>
        /// <param name="nOffset">The offset at which to start writing the past end sort key representation.</param>
        /// <returns>The length of the data written out to the buffer.</returns>
        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            // Same as GetSortKey except that OneByte takes the place of ZeroByte.
            return GetBytesUtility.JoinBytes(aby, nOffset, null, null,
                DataTypeAlgorithms.OneByte, new GetBytesHandler(GetBytes));
        }

        #endregion

        /// <summary>
        /// Serializes the reference.
        /// </summary>
        /// <param name="info">[out] The SerializationInfo used to serialize the reference.</param>
        /// <param name="context">The StreamingContext for the reference.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // Stores the DataType by name and the parameters as text under "dt" and "value". The
            // deserializing constructor reads the same keys, so both must stay in step.
            info.AddValue("dt", m_dt.Name);
            info.AddValue("value", m_dictionary.ToString());
        }

        /// <summary>
        /// Initialize a new instance of the ParametersDictionaryReference class based on datatype and parameter string.
        /// </summary>
        /// <param name="info">An object that holds all the data needed to serialize or deserialize the instance of ParametersDictionaryReference.</param>
        /// <param name="context">The StreamingContext for the serialization.</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        ParametersDictionaryReference(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A name whose DataType is not a ParametersDictionaryDataTypeBase yields null here,
            // which the next check rejects before the parameters are read.
            m_dt = DataTypeManager.Instance.DataTypes[info.GetString("dt")] as ParametersDictionaryDataTypeBase;

            Verify.IsNotNull(m_dt);

            m_dictionary = new ParametersDictionary(info.GetString("value"));
        }

        #region ==, !=, <, >, <=, >=, GetHashCode, Equals, Format, ToString overrides (for compiler warnings)
        /// <summary>
        /// Determines whether two ParametersDictionaryReference values are equal.
        /// </summary>
        /// <param name="left">The first run to compare</param>
        /// <param name="right">The second run to compare</param>
        /// <returns><see langword="true" /> if left is equal to right; otherwise <see langword="false" /></returns>
        public static bool operator ==(ParametersDictionaryReference left, ParametersDictionaryReference right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        /// <summary>
        /// Determines whether two ParametersDictionaryReference values are not equal.
        /// </summary>
        /// <param name="left">The first run to compare</param>
        /// <param name="right">The second run to compare</param>
        /// <returns><see langword="false" /> if left is equal to right; otherwise <see langword="true" /></returns>
        public static bool operator !=(ParametersDictionaryReference left, ParametersDictionaryReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        /// <summary>
        /// Determines whether one ParametersDictionaryReferences is less than another.
        /// </summary>
        /// <param name="left">The first run to compare</param>
        /// <param name="right">The second run to compare</param>
        /// <returns><see langword="true" /> if left is less than right otherwise <see langword="false" /></returns>
        public static bool operator <(ParametersDictionaryReference left, ParametersDictionaryReference right)
        {
            return ComparableImpl.OperatorLessThan(left, right);
        }

        /// <summary>
        /// Determines whether one ParametersDictionaryReferences is greater than another.
        /// </summary>
        /// <param name="left">The first run to compare</param>
        /// <param name="right">The second run to compare</param>
        /// <returns><see langword="true" /> if left is greater than right otherwise <see langword="false" /></returns>
        public static bool operator >(ParametersDictionaryReference left, ParametersDictionaryReference right)
        {
            return ComparableImpl.OperatorGreaterThan(left, right);
        }

        /// <summary>
        /// Determines whether one ParametersDictionaryReferences is less than or equal to another.
        /// </summary>
        /// <param name="left">The first run to compare</param>
        /// <param name="right">The second run to compare</param>
        /// <returns><see langword="true" /> if left is less than or equal to right; otherwise <see langword="false" /></returns>
        public static bool operator <=(ParametersDictionaryReference left, ParametersDictionaryReference right)
        {
            return ComparableImpl.OperatorLessThanOrEqual(left, right);
        }

        /// <summary>
        /// Determines whether one ParametersDictionaryReferences is greater than or equal to another.
        /// </summary>
        /// <param name="left">The first run to compare</param>
        /// <param name="right">The second run to compare</param>
        /// <returns><see langword="true" /> if left is greater than or equal to right; otherwise <see langword="false" /></returns>
        public static bool operator >=(ParametersDictionaryReference left, ParametersDictionaryReference right)
        {
            return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }

        #endregion // ==, !=, <, >, <=, >=, GetHashCode, Equals, Format, ToString overrides (for compiler warnings)

        /// <summary>
        /// Gets the DataType
        /// </summary>
        /// <value>The DataType</value>
        protected override DataType DataTypeCore
        {
            get { return DataType; } 
        }

        /// <summary>
        /// Initializes a new instance of the ParametersDictionaryReference class based on a datatype and ParametersDictionary.
        /// </summary>
        /// <param name="dt">The ParametersDictionaryDataType used to initialize the reference.</param>
        /// <param name="paramDict">The ParameterDictionary of parameters of the reference.</param>
        internal ParametersDictionaryReference(ParametersDictionaryDataTypeBase dt, ParametersDictionary paramDict)
        {
            // The dictionary is kept as passed, not copied.
            m_dictionary = paramDict;
            m_dt = dt;
        }

        /// <summary>
        /// Returns a canonical string representation of the reference
        /// </summary>
        /// <returns>
        /// A string loadable by DataTypeManager.LoadReference that will reconstruct this reference
        /// </returns>
        public override string SaveToString()
        {
            // The saved text comes from the DataType and feeds both GetHashCode and CompareTo.
            return DataType.SaveReferenceToString(this);
        }

        /// <summary>
        /// Raw UTF-8 of the parameter text, with no length prefix, used inside both sort keys.
        /// </summary>
        GetBytesResult GetBytes(byte[] aby, int nOffset)
        {
            return GetBytesUtility.CopyBytes(System.Text.Encoding.UTF8.GetBytes(m_dictionary.ToString()), aby, nOffset);
        }        
    }
}
