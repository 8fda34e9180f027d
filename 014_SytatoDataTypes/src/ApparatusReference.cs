namespace Sytato.DataTypes
{
    using System;
    using System.Text;
    using Sytato.DataTypes.Bible;
    using Sytato.Utility;

    /// <summary>
    /// Represents an apparatus reference.
    /// </summary>
    public sealed class ApparatusReference : DataTypeReference, IEquatable<ApparatusReference>, IComparable<ApparatusReference>
    {
        /// <summary>
        /// All three fields are set once in the constructor, so the reference never changes after
        /// creation.
        /// </summary>
        private readonly BibleReference m_bibleReference;
        private readonly string m_strAdditionValue;
        private readonly ApparatusDataTypeBase m_dt;

        /// <summary>
        /// Gets the Bible reference associated with the reference.
        /// </summary>
        /// <value>The Bible reference.</value>
        public BibleReference BibleReference => m_bibleReference;

        /// <summary>
        /// Gets the verse addition value associated with the reference.
        /// </summary>
        /// <value>The verse addition value type.</value>
        public string AdditionValue => m_strAdditionValue;

        /// <summary>
        /// Gets the data type information instance.
        /// </summary>
        public ApparatusDataTypeBase DataType => m_dt;


        #region Equality Members

        /// <summary>
        /// Indicates whether the current instance is equal to another instance of the same type.
        /// </summary>
        /// <param name="other">An instance to compare with this instance.</param>
        /// <returns>
        /// true if the current instance is equal to the other instance; otherwise, false.
        /// </returns>
        public bool Equals(ApparatusReference other)
        {
            // References of different apparatus data types are never equal, even with the same
            // verse and addition.
            if (other == null || DataType != other.DataType)
            {
                return false;
            }

            // The addition is compared ordinally and is case-sensitive.
            return m_bibleReference == other.m_bibleReference && m_strAdditionValue == other.m_strAdditionValue;
        }

        /// <summary>
        /// Indicates whether the current instance is equal to another instance of the same type.
        /// </summary>
        /// <param name="other">An instance to compare with this instance.</param>
        /// <returns>
        /// true if the current instance is equal to the other instance; otherwise, false.
        /// </returns>
        public override bool Equals(DataTypeReference other)
        {
            return Equals(other as ApparatusReference);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current instance.</param>
        /// <returns>true if the specified object <paramref name="obj"/> is equal to the current instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ApparatusReference);
        }

        /// <summary>
        /// Returns a hash code for this instance, suitable for use in hashing algorithms
        /// and data structures such as a hash table.
        /// </summary>
        /// <returns>
        /// Returns a hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // The data type is left out of the hash. Equal references still hash alike, because
            // Equals compares both hashed fields.
            return HashCodeUtility.CombineHashCodes(m_bibleReference.GetHashCode(), StringUtility.GetPersistentHashCode(m_strAdditionValue));
        }
        #endregion

        #region Comparable Members
        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>
        /// A value that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </returns>
        public int CompareTo(ApparatusReference other)
        {
            // Null sorts before every reference. A reference of another data type throws instead
            // of being ordered.
            if (other == null)
            {
                return 1;
            }

            if (DataType != other.DataType)
            {
                throw new WrongDataTypeException(null, "other");
            }

            // The Bible reference decides first, then the addition by code point. An empty
            // addition sorts first, and "10" sorts before "9" because the order is not numeric.
            int c = m_bibleReference.CompareTo(other.m_bibleReference);
            if (c != 0)
            {
                return c;
            }

            return StringUtility.CompareByCodePoint(m_strAdditionValue, other.m_strAdditionValue);
        }

        /// <summary>
        /// Compares the current object to the specified reference.
        /// </summary>
        /// <param name="other">The reference to compare, or <c>null</c>.</param>
        /// <returns>-1, 0, or 1 depending on the comparison</returns>
        /// <remarks>
        /// A  value that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </remarks>
        public override int CompareTo(DataTypeReference other)
        {
            return CompareTo(DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Compares the current object to another object.
        /// </summary>
        /// <param name="obj">The object to compare, or null.</param>
        /// <returns>-1 , 0, or 1 depending on the comparison</returns>
        /// <exception cref="T:System.ArgumentException">
        ///   <paramref name="obj"/> is not null or a <see cref="T:Sytato.Utility.DataTypeReference`1"/> instance.
        /// </exception>
        public override int CompareTo(object obj)
        {
            return ComparableImpl.CompareToObject<DataTypeReference>(this, obj);
        }

        /// <summary>
        /// Compares the current object to the specified reference as a range and returns whether it contains the specified reference.
        /// </summary>
        /// <param name="other">The reference to compare, or <c>null</c>.</param>
        /// <returns>a <see cref="RangeCompare"/> value.</returns>
        /// <exception cref="T:Sytato.Utility.WrongDataTypeException">
        ///   <paramref name="other"/> is not a <see cref="ApparatusReference"/> of the same data type.
        /// </exception>
        public override RangeCompare CompareToRange(DataTypeReference other)
        {
            // A point has no extent, so the range comparison is just the plain comparison.
            return new RangeCompare(CompareTo(DataType.CastReference(other, "other")));
        }

        /// <summary>
        /// Retrieves a sortable version of the value suitable for use in sorting
        /// or keying as a byte array.
        /// </summary>
        /// <param name="aby">An array of bytes to copy the sort key into.  This may be <c>null</c> to signal a request for the number of bytes in the data representation.</param>
        /// <param name="nOffset">The offset with respect to <paramref name="aby" />.</param>
        /// <returns>
        /// Returns a number &gt;= 0 representing the number of bytes used representing the sort key.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The length of  <paramref name="aby" /> is insufficient to hold the requested value or <paramref name="nOffset" /> is incorrect with respect to  <paramref name="aby" />.
        /// </exception>
        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            // The key is the Bible sort key, a zero byte, then the addition in UTF-8. UTF-8 byte
            // order matches code-point order, so byte keys sort the same way CompareTo does.
            return GetBytesUtility.JoinBytes(
                aby,
                nOffset,
                m_bibleReference.GetSortKey(),
                null,
                DataTypeAlgorithms.ZeroByte,
                GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strAdditionValue)));
        }

        /// <summary>
        /// Returns a string version of the value, suitable for persisting to disk.
        /// </summary>
        /// <returns>
        /// String representing the value.
        /// </returns>
        /// <remarks>
        /// This string may be longer than <see cref="P:Sytato.Utility.DataTypeReference`1.MaxPersistentStringLength"/> since it my contain the full form of each component, as opposed to the abbreviated form.
        /// </remarks>
        public override string SaveToString()
        {
            // A missing chapter or verse is written as ".0", so the string always carries both
            // positions.
            string bibleReference = m_bibleReference.SaveToString();
            if (!m_bibleReference.StartPoint.HasChapter)
            {
                bibleReference += ".0";
            }

            if (!m_bibleReference.StartPoint.HasVerse)
            {
                bibleReference += ".0";
            }

            // Everything before the first '.' is replaced by this data type's name. The addition
            // follows after one more '.' only when it is non-empty.
            if (m_strAdditionValue.Length != 0)
            {
                return StringUtility.FormatInvariant("{0}{1}.{2}", DataType.Name, bibleReference.Substring(bibleReference.IndexOf('.')), m_strAdditionValue);
            }

            return StringUtility.FormatInvariant("{0}{1}", DataType.Name, bibleReference.Substring(bibleReference.IndexOf('.')));
        }

        /// <summary>
        /// Retrieves a byte representation of the value.
        /// </summary>
        /// <param name="aby">An array of bytes to copy the sort key into. This may be <c>null</c> to signal a request for the number of bytes in the data representation.</param>
        /// <param name="nOffset">The offset with respect to <paramref name="aby"/>.</param>
        /// <returns>
        /// Returns a number &gt;= 0 representing the number of bytes used by the raw representation.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The length of  <paramref name="aby"/> is insufficient to hold the requested value or <paramref name="nOffset"/> is
        /// incorrect with respect to  <paramref name="aby"/>.
        /// </exception>
        public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            // The Bible bytes come first so LoadReferenceFromBytes can size them from their
            // header. The addition always follows with a length prefix, even when it is empty.
            return GetBytesUtility.JoinBytes(
                 aby,
                nOffset,
                m_bibleReference.SaveToBytes(),
                null,
                null,
                GetAdditionValueBytes);
        }
        #endregion

        #region Range Compare Members
        /// <summary>
        /// Returns if this reference is actually a range or single point.
        /// </summary>
        /// <value>Returns <c>true</c> if the reference is a range.</value>
        public override bool IsRange => false;

        /// <summary>
        /// If the reference represents a range, this returns the start and end
        /// references.  Otherwise it returns the reference itself on both
        /// accounts.
        /// </summary>
        /// <param name="refStart">Returns the start of the range.</param>
        /// <param name="refEnd">Returns the end of the range.</param>
        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            // A point is its own start and end.
            refStart = refEnd = this;
        }

        /// <summary>
        /// Compares the current object to the specified reference as a range and returns
        /// an integer indicating the position of other with respect to the range (if it is a range).
        /// </summary>
        /// <param name="other">The reference to compare, or null.</param>
        /// <returns>-1, 0, or 1 depending on the comparison.  0 indicates the range contains the reference.</returns>
        /// <exception cref="T:System.ArgumentException">
        ///   <paramref name="other"/> is not the same type as the current object.
        /// </exception>
        public int ComparePastEndTo(ApparatusReference other)
        {
            // Equal references give 1, because the past-end of a point lies after the point
            // itself: a.ComparePastEndTo(a) is 1.
            var nCompare = CompareTo(other);
            if (nCompare != 0)
            {
                return nCompare;
            }

            return 1;
        }

        /// <summary>
        /// Compares the current object to the specified reference as a range and returns
        /// an integer indicating the position of other with respect to the range (if it is a range).
        /// </summary>
        /// <param name="other">The reference to compare, or null.</param>
        /// <returns>-1, 0, or 1 depending on the comparison.  0 indicates the range contains the reference.</returns>
        /// <exception cref="T:System.ArgumentException">
        ///   <paramref name="other"/> is not the same type as the current object.
        /// </exception>
        public override int ComparePastEndTo(DataTypeReference other)
        {
            return ComparePastEndTo(DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Compares the end of this reference to the end of the other reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// -1, 0 or +1 depending on the comparison.
        /// </returns>
        public int ComparePastEndToPastEnd(ApparatusReference other)
        {
            // For a point, the past-end order is the same as the plain order.
            return CompareTo(other);
        }

        /// <summary>
        /// Compares the end of this reference to the end of the other reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// -1, 0 or +1 depending on the comparison.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        ///   <paramref name="other"/> is not the same type as the current object.
        /// </exception>
        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Retrieves a sortable version of the start of the reference as a byte array.  This is useful
        /// when sorting references as ranges.
        /// </summary>
        /// <param name="aby">An array of bytes to copy the sort key into.  This may be <c>null</c> to signal a request for the number of bytes in the data representation.</param>
        /// <param name="nOffset">The offset with respect to <paramref name="aby"/>.</param>
        /// <returns>
        /// Returns a number &gt;= 0 representing the number of bytes used representing the sort key.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The length of  <paramref name="aby"/> is insufficient to hold the requested value or <paramref name="nOffset"/> is incorrect with respect to  <paramref name="aby"/>.
        /// </exception>
        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // Since single points have no span, it is the same as the normal sort key
            return GetSortKey(aby, nOffset);
        }

        /// <summary>
        /// Retrieves a sortable version of the end of the reference as a byte array.  This is useful
        /// when sorting references as ranges.
        /// </summary>
        /// <param name="aby">An array of bytes to copy the sort key into.  This may be <c>null</c> to signal a request for the number of bytes in the data representation.</param>
        /// <param name="nOffset">The offset with respect to <paramref name="aby" />.</param>
        /// <returns>
        /// Returns a number &gt;= 0 representing the number of bytes used representing the sort key.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The length of  <paramref name="aby"/> is insufficient to hold the requested value or <paramref name="nOffset"/> is incorrect with respect to  <paramref name="aby"/>.
        /// </exception>
        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            // This matches the sort key except that a one byte replaces the zero byte. For the
            // same Bible key, every past-end key therefore sorts after every start key, whatever
            // the additions.
            return GetBytesUtility.JoinBytes(
                aby,
                nOffset,
                m_bibleReference.GetSortKey(),
                null,
                DataTypeAlgorithms.OneByte,
                GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(m_strAdditionValue)));
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Gets the data type information instance.
        /// </summary>
        /// <value>The <see cref="DataType"/> instance.</value>
        protected override DataType DataTypeCore => DataType;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Nothing is validated here. The addition must not be null, because Length, hashing and
        /// UTF-8 encoding all use it; an empty string means no addition.
        /// </summary>
        internal ApparatusReference(ApparatusDataTypeBase dt, BibleReference bibleReference, string strAdditionValue)
        {
            m_dt = dt;
            m_bibleReference = bibleReference;
            m_strAdditionValue = strAdditionValue;
        }
        #endregion

        #region Methods
        private GetBytesResult GetAdditionValueBytes(byte[] aby, int nOffset)
        {
            // The length prefix tells the reader where the string ends.
            return GetBytesUtility.GetLengthPrefixedBytesForString(m_strAdditionValue, aby, nOffset);
        }
        #endregion
    }
}
