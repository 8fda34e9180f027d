using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// An immutable pair of resource letter and term. Equality, hashing and ordering all use both
    /// parts.
    /// </summary>
    public class IvpPocketReference : DataTypeReference, System.IEquatable<IvpPocketReference>, System.IComparable<IvpPocketReference>
    {
        internal IvpPocketReference(IvpPocketDataType dt, string strDocument, string strPiece)
        {
            m_dt = dt;
            m_strResource = strDocument;
            m_strTerm = strPiece;
        }

        internal static IvpPocketReference FromData(IvpPocketDataType dt, string strData)
        {
            IvpPocketReference reference;

            // Any input other than exactly "<resource>.<term>" throws instead of returning null.
            if (!TryFromString(dt, strData, '.', out reference))
                throw new System.FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));

            return reference;
        }

        internal static IvpPocketReference Parse(IvpPocketDataType dt, string strData)
        {
            // Convert the string to lowercase.
            string strSearchResultData = strData.ToLowerInvariant();

            // Replace any multiple spaces with a single underscore.
            strSearchResultData = s_reParseSpace.Replace(strSearchResultData, "_");

            // Find the document type and the document name using a regex.
            System.Text.RegularExpressions.GroupCollection groups = s_reParseFields.Match(strSearchResultData).Groups;
            // The term is the shortest text before "_(" and the resource title is whatever sits
            // inside the final parentheses.
            if (!groups[1].Success || !groups[2].Success)
                return null;

            // Normalize the document type.
            string strTerm = groups[1].Value;
            string strResource = groups[2].Value;
            // A title that is not listed is left as it is, and TryCreateReference then rejects it
            // because it is not a single letter.
            switch (strResource)
            {
                case "apologetics_&_philosophy_of_religion":
                    strResource = "a";
                    break;

                case "biblical_studies":
                    strResource = "b";
                    break;

                case "new_testament_greek":
                    strResource = "g";
                    break;

                case "theological_terms":
                    strResource = "t";
                    break;
            }

            // Append the document type and the rendered bible reference.
            strSearchResultData = strResource + "." + strTerm;

            // Try to create the reference.
            IvpPocketReference href;
            // A term that contains '.' splits into more than two parts here, so the parse fails.
            if (!TryFromString(dt, strSearchResultData, '.', out href))
                return null;

            return href;
        }

        internal string ToData()
        {
            return m_strResource + "." + m_strTerm;
        }

        private static bool TryFromString(IvpPocketDataType dt, string strData, char chSplit, out IvpPocketReference reference)
        {
            reference = null;

            // Because the text is split on every '.', a term that contains '.' cannot be loaded
            // back.
            string[] aStr = strData.Split(chSplit);

            int nCount = aStr.Length;
            if (nCount > 2)
                return false;

            if (nCount == 2)
            {
                string strDocument = aStr[0];
                string strPiece = aStr[1];
                reference = dt.TryCreateReference(strDocument, strPiece);
            }

            // One part, or a resource that is not valid, leaves reference null, so the result is
            // false.
            return (null != reference);
        }

        /// <summary>
        /// Gets the <see cref="IvpPocketDataType"/> this reference is assigned to.
        /// </summary>
        public IvpPocketDataType DataType
        {
            get
            {
                return m_dt;
            }
        }

        /// <summary>
        /// Gets the resource this reference is assigned to.
        /// </summary>
        public string Resource
        {
            get
            {
                return m_strResource;
            }
        }

        /// <summary>
        /// Gets the term this reference is assigned to.
        /// </summary>
        public string Term
        {
            get
            {
                return m_strTerm;
            }
        }

        #region Core Members

        /// <summary>
        /// Gets the data type this reference is assigned to.
        /// </summary>
        protected sealed override DataType DataTypeCore
        {
            get
            {
                return DataType;
            }
        }

        #endregion

        #region Equatable / Comparable Members

        /// <summary>
        /// Indicates whether the current reference is equal to the specified reference.
        /// </summary>
        /// <param name="other">A reference to compare with this reference.</param>
        /// <returns>true if the current reference is equal to the <paramref name="other"/> reference; otherwise, false.</returns>
        public bool Equals(IvpPocketReference other)
        {
            // References that belong to different data type instances are never equal, even when
            // their text matches.
            if (null == (object)other || DataType != other.DataType)
                return false;

            return m_strResource == other.Resource && m_strTerm == other.Term;
        }

        /// <summary>
        /// Indicates whether the current reference is equal to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns><c>true</c> if the references are equal otherwise <c>false</c>.</returns>
        /// <exception cref="WrongDataTypeException"><paramref name="other" /> is not assigned to the data type of this reference.</exception>
        public override bool Equals(DataTypeReference other)
        {
            return Equals(other as IvpPocketReference);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this reference.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this reference.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this reference; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as IvpPocketReference);
        }

        /// <summary>
        /// Gets the hash code of this reference.
        /// </summary>
        /// <returns>The hash code of this reference.</returns>
        public override int GetHashCode()
        {
            // This combines the same two fields that Equals compares, so equal references hash the
            // same.
            return Sytato.Utility.HashCodeUtility.CombineHashCodes(m_strResource.GetHashCode(), m_strTerm.GetHashCode());
        }

        /// <summary>
        /// Indicates whether the current reference is greater than, less than, or equal to the specified reference.
        /// </summary>
        /// <param name="other">An reference to compare with this reference.</param>
        /// <returns>
        /// The return value is greater than zero when the current reference is greater than the <paramref name="other"/> reference.
        /// If this reference is less than the <paramref name="other"/> reference, the return value is less than zero.
        /// The return value is equal to zero if this reference is equal to the <paramref name="other"/> reference.
        /// </returns>
        public int CompareTo(IvpPocketReference other)
        {
            // A null reference sorts before every reference.
            if (null == (object)other)
                return 1;

            if (DataType != other.DataType)
                throw new WrongDataTypeException(null, "other");

            // Ordering is ordinal, by resource first and then by term. For example, "a.z" comes
            // before "b.a".
            return s_comparison(this, other);
        }

        /// <summary>
        /// Compares this reference to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// A positive integer if this reference is after the other; a negative integer if this reference occurs
        /// before the other; otherwise, zero if the references are equal.
        /// </returns>
        /// <exception cref="WrongDataTypeException"><paramref name="other" /> is not assigned to the data type of this reference.</exception>
        public override int CompareTo(DataTypeReference other)
        {
            return CompareTo(DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether
        /// the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>
        /// A positive integer if this reference is after the other; a negative integer if this reference occurs
        /// before the other; otherwise, zero if the objects are of the same type and the references are equal.
        /// </returns>
        public override int CompareTo(object obj)
        {
            return CompareTo(obj as DataTypeReference);
        }

        #endregion

        #region Comparison Members

        /// <summary>
        /// Compares this reference with another reference to determine whether they are equal, or whether this reference
        /// is less than or greater than the other.
        /// </summary>
        /// <param name="other">The other reference being compared to this one.</param>
        /// <returns>A <see cref="RangeCompare"/> value that indicates whether the two references are equal or not.</returns>
        public sealed override RangeCompare CompareToRange(DataTypeReference other)
        {
            // A reference of another type becomes null through the cast and then compares as
            // greater.
            return new RangeCompare(CompareTo(other as IvpPocketReference));
        }

        /// <summary>
        /// Gets a sort key used to sort this reference in isolation, or if this reference is a range, the full range it covers.
        /// This method is used in conjunction with other <see cref="SaveToBytes"/> and <see cref="GetPastEndSortKey"/>.
        /// To ensure the sort keys are correct when their byte arrays are concatenated, they must not exceed the value
        /// of <see cref="DataType.MaxSortKeyLength"/> of this reference's <see cref="DataTypeBase.DataType"/>.
        /// </summary>
        /// <param name="aby">The byte array to contain the sort key or null if this method is being called solely to
        /// determine the key's <see cref="BytesResult.BytesProcessed"/>.</param>
        /// <param name="nOffset">The offset at which to initially store to bytes in <paramref name="aby"/>.</param>
        /// <returns>A <see cref="BytesResult"/> that determines the sort key's <see cref="BytesResult.BytesProcessed"/> value.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="nOffset"/> is an invalid offset index in <paramref name="aby"/>.</exception>
        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            // A sort key is the resource followed by the term, but for compatibility with
            // Bible references, they need to include two zero bytes following the resource
            // and another two following the term.
            return GetBytesUtility.JoinBytes(
                    aby, nOffset,
                    null,
                    DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte,
                    GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strResource)),
                    GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strTerm)));
        }

        /// <summary>
        /// Gets a sort key used to sort this reference's start within a range due to this reference being a range or otherwise.
        /// This method is used in conjunction with other <see cref="SaveToBytes"/> and <see cref="GetSortKey"/>.
        /// To ensure the sort keys are correct when their byte arrays are concatenated, they must not exceed the value
        /// of <see cref="DataType.MaxSortKeyLength"/> of this reference's <see cref="DataTypeBase.DataType"/>.
        /// </summary>
        /// <param name="aby">The byte array to contain the sort key or null if this method is being called solely to
        /// determine the key's <see cref="BytesResult.BytesProcessed"/>.</param>
        /// <param name="nOffset">The offset at which to initially store to bytes in <paramref name="aby"/>.</param>
        /// <returns>A <see cref="BytesResult"/> that determines the sort key's <see cref="BytesResult.BytesProcessed"/> value.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="nOffset"/> is an invalid offset index in <paramref name="aby"/>.</exception>
        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // A sort key is the resource followed by the term, but for compatibility with
            // Bible references, they need to include two zero bytes following the resource
            // and another two following the term.
            return GetBytesUtility.JoinBytes(
                    aby, nOffset,
                    null,
                    DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte,
                    GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strResource)),
                    GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strTerm)));
        }

        /// <summary>
        /// Saves the specified reference to an array of bytes at the specified offset.
        /// </summary>
        /// <param name="aby">The array of bytes to save the reference to, or null if to denote the amount of bytes used by the save.</param>
        /// <param name="nOffset">The offset in <paramref name="aby"/> to save the reference to.</param>
        /// <returns>A <see cref="BytesResult"/> structure detailing the number of bytes the reference
        /// occupies or occupied at the specified offset and the array of bytes the reference is saved to.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="nOffset"/> is an invalid offset index in <paramref name="aby"/>.</exception>
        public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            // These are the length-prefixed strings that LoadReferenceFromBytes reads back in the
            // same order. No sort-key prefix bytes are written.
            return GetBytesUtility.JoinBytes(aby, nOffset, null, null, null,
                    (a, n) => { return GetBytesUtility.GetLengthPrefixedBytesForString(m_strResource, a, n); },
                    (a, n) => { return GetBytesUtility.GetLengthPrefixedBytesForString(m_strTerm, a, n); });
        }

        #endregion

        #region Range Members

        /// <summary>
        /// Gets a value indicating whether this reference is actually a range.
        /// </summary>
        public override bool IsRange
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Splits this reference into the starting and ending references in the range.
        /// </summary>
        /// <param name="refStart">The starting reference in the range.</param>
        /// <param name="refEnd">The ending reference in the range.</param>
        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            refStart = this;
            refEnd = this;
        }

        /// <summary>
        /// Compares this reference's end to another reference's beginning.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// A positive integer if this reference's end is after the other's beginning;
        /// a negative integer if this reference's end occurs before the other's beginning;
        /// otherwise, zero if the references are compatible to be the end of one reference and the beginning of another.
        /// </returns>
        public override int ComparePastEndTo(DataTypeReference other)
        {
            return ComparePastEndTo(other as IvpPocketReference);
        }

        /// <summary>
        /// Compares this reference's end to another reference's beginning.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>
        /// A positive integer if this reference's end is after the other's beginning;
        /// a negative integer if this reference's end occurs before the other's beginning;
        /// otherwise, zero if the references are compatible to be the end of one reference and the beginning of another.
        /// </returns>
        public int ComparePastEndTo(IvpPocketReference other)
        {
            // Past-end means just beyond this reference, so it is later than this reference
            // itself. It therefore returns 1 instead of 0 on equality.
            int nResult = CompareTo(other);
            if (0 != nResult)
                return nResult;

            // Equal references are not greater than themselves.
            return 1;
        }

        /// <summary>
        /// Compares the past end of this reference to another reference's past end.
        /// </summary>
        /// <param name="other">The other reference being compared to this one.</param>
        /// <returns>
        /// A positive integer if this reference's end is after the other's end;
        /// a negative integer if this reference's end occurs before the other's end;
        /// otherwise, zero if the references are compatible to be the end of one reference and the end of another.
        /// </returns>
        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(other as IvpPocketReference);
        }

        /// <summary>
        /// Compares the past end of this reference to another reference's past end.
        /// </summary>
        /// <param name="other">The other reference being compared to this one.</param>
        /// <returns>
        /// A positive integer if this reference's end is after the other's end;
        /// a negative integer if this reference's end occurs before the other's end;
        /// otherwise, zero if the references are compatible to be the end of one reference and the end of another.
        /// </returns>
        public int ComparePastEndToPastEnd(IvpPocketReference other)
        {
            return CompareTo(other);
        }

        /// <summary>
        /// Gets the sort key used to sort the end of a range due to this reference being a range or otherwise.
        /// This method is used in conjunction with <see cref="SaveToBytes"/> and <see cref="GetSortKey"/>.
        /// To ensure the sort key is correct when its byte arrays are concatenated, it must not exceed
        /// the value of <see cref="DataType.MaxSortKeyLength"/> of this reference's <see cref="DataTypeBase.DataType"/>.
        /// </summary>
        /// <param name="aby">The byte array to contain the sort key or null if this method is being called solely to
        /// determine the key's <see cref="BytesResult.BytesProcessed"/>.</param>
        /// <param name="nOffset">The offset at which to initially store to bytes in <paramref name="aby"/>.</param>
        /// <returns>A <see cref="BytesResult"/> that determines the sort key's <see cref="BytesResult.BytesProcessed"/> value.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="nOffset"/> is an invalid offset index in <paramref name="aby"/>.</exception>
        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            // A sort key is the resource followed by the term.
            return GetBytesUtility.JoinBytes(
                    aby, nOffset,
                    null,
                    DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte,
                    GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strResource)),
                    GetBytesUtility.CreateHandler(System.Text.Encoding.UTF8.GetBytes(m_strTerm)));
        }

        #endregion

        /// <summary>
        /// Saves this reference to a string.
        /// </summary>
        /// <returns>The string representation of this reference.</returns>
        public override string SaveToString()
        {
            return DataType.SaveReferenceToString(this);
        }

        private readonly IvpPocketDataType m_dt;

        private readonly string m_strResource;
        private readonly string m_strTerm;

        private static readonly System.Text.RegularExpressions.Regex s_reParseSpace = new System.Text.RegularExpressions.Regex(@"\s+");
        private static readonly System.Text.RegularExpressions.Regex s_reParseFields = new System.Text.RegularExpressions.Regex(@"^(.+?)_\((.+)\)$");
        private static readonly System.Func<IvpPocketReference, IvpPocketReference, int> s_comparison = ComparisonUtility.CreateChainedComparison<IvpPocketReference>(
            (left, right) => string.CompareOrdinal(left.Resource, right.Resource),
            (left, right) => string.CompareOrdinal(left.Term, right.Term));
    }
}
