namespace Sytato.DataTypes.Specific
{
    using System;
    using Utility;

    /// <summary>
    /// A reference to a Andersen-Forbes syntax object.
    /// </summary>
    public sealed class AndersenForbesSyntaxReference : DataTypeReference, System.IEquatable<AndersenForbesSyntaxReference>, System.IComparable<AndersenForbesSyntaxReference>
    {
        private readonly AndersenForbesSyntaxDataType m_dt;
        private readonly AndersenForbesSyntaxLabel m_afsGrammaticalLabel;
        private readonly AndersenForbesSyntaxLabel m_afsLabel;
        private readonly AndersenForbesSyntaxSubLabel m_afsSubLabel;
        private readonly AndersenForbesSyntaxLicense m_afsLicense;

        /// <summary>
        /// The grammatical label of the Andersen-Forbes syntax object.
        /// </summary>
        public AndersenForbesSyntaxLabel GrammaticalLabel
        {
            get { return m_afsGrammaticalLabel; }
        }

        /// <summary>
        /// The label of the Andersen-Forbes syntax object.
        /// </summary>
        public AndersenForbesSyntaxLabel Label
        {
            get { return m_afsLabel; }
        }

        /// <summary>
        /// The sublabel of the Andersen-Forbes syntax object.
        /// </summary>
        public AndersenForbesSyntaxSubLabel SubLabel
        {
            get { return m_afsSubLabel; }
        }

        /// <summary>
        /// The license of the Andersen-Forbes syntax object.
        /// </summary>
        public AndersenForbesSyntaxLicense License
        {
            get { return m_afsLicense; }
        }

        /// <summary>
        /// The category of the Andersen-Forbes syntax object.
        /// </summary>
        public AndersenForbesSyntaxCategory Category
        {
            get
            {
                string licenseString = AndersenForbesSyntaxDataType.LicenseToString(m_afsLicense);
                AndersenForbesSyntaxCategory category = AndersenForbesSyntaxCategory.None;

                // A license that matches none of these patterns leaves the category as None unless
                // one of the label checks below applies.
                if (System.Text.RegularExpressions.Regex.IsMatch(licenseString, "^[QqFfWw-]$"))
                    category = AndersenForbesSyntaxCategory.SupraClausal;
                else if (System.Text.RegularExpressions.Regex.IsMatch(licenseString, "^[Oo]$"))
                    category = AndersenForbesSyntaxCategory.Clause;
                else if (System.Text.RegularExpressions.Regex.IsMatch(licenseString, "^[GgSsRr]$"))
                    category = AndersenForbesSyntaxCategory.ClauseIc;
                else if (System.Text.RegularExpressions.Regex.IsMatch(licenseString, "^[EeAaXxYyVvJjUuZzPpCcDdNnMmIiBb@+8Tt]$"))
                    category = AndersenForbesSyntaxCategory.Phrase;

                // The label overrides run after the license test and win over it; Unit or Sentence
                // is checked last, so it beats CognitiveComplement when both appear.
                if (m_afsGrammaticalLabel == AndersenForbesSyntaxLabel.CognitiveComplement || m_afsLabel == AndersenForbesSyntaxLabel.CognitiveComplement)
                    category = AndersenForbesSyntaxCategory.ClauseIc;

                if (m_afsGrammaticalLabel == AndersenForbesSyntaxLabel.Unit || m_afsGrammaticalLabel == AndersenForbesSyntaxLabel.Sentence || m_afsLabel == AndersenForbesSyntaxLabel.Unit || m_afsLabel == AndersenForbesSyntaxLabel.Sentence)
                    category = AndersenForbesSyntaxCategory.SupraClausal;

                return category;
            }
        }

        /// <summary>
        /// The data type of the Andersen-Forbes syntax object.
        /// </summary>
        public AndersenForbesSyntaxDataType DataType
        {
            get { return m_dt; }
        }

        /// <summary>
        /// Compares this reference to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>true if this reference is equal to the other one, or false otherwise.</returns>
        public bool Equals(AndersenForbesSyntaxReference other)
        {
            // References of different data types are never equal, even when every label, sublabel
            // and license matches.
            if (other == null || this.DataType != other.DataType)
            {
                return false;
            }
            else
            {
                return m_afsGrammaticalLabel == other.m_afsGrammaticalLabel
                    && m_afsLabel == other.m_afsLabel
                    && m_afsSubLabel == other.m_afsSubLabel
                    && m_afsLicense == other.m_afsLicense;
            }
        }

        /// <summary>
        /// Compares this reference to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>true if this reference is equal to the other one, or false otherwise.</returns>
        public sealed override bool Equals(DataTypeReference other)
        {
            return this.Equals(other as AndersenForbesSyntaxReference);
        }

        /// <summary>
        /// Compares this reference to another object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>true if the object is equal to the reference, or false otherwise.</returns>
        public sealed override bool Equals(object obj)
        {
            return this.Equals(obj as AndersenForbesSyntaxReference);
        }

        /// <summary>
        /// Computes a hash code for this reference.
        /// </summary>
        /// <returns>An integer that can be used as a hash code.</returns>
        public sealed override int GetHashCode()
        {
            // The data type is left out of the hash, which stays consistent with Equals because
            // equal references always share the same four field values.
            return HashCodeUtility.CombineHashCodes(m_afsGrammaticalLabel.GetHashCode(), m_afsLabel.GetHashCode(), m_afsSubLabel.GetHashCode(), m_afsLicense.GetHashCode());
        }

        #region IComparable<AndersenForbesSyntaxReference> Members

        /// <summary>
        /// Compares this reference to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>&lt;0 if this &lt; other; 0 if this == other; &gt;0 if this &gt; other.</returns>
        public int CompareTo(AndersenForbesSyntaxReference other)
        {
            // Compare to null.
            if (other == null)
                return 1;

            // Check whether the types mismatch.
            if (this.DataType != other.DataType)
                throw new WrongDataTypeException(null, "other");

            // Compare the labels, sublabel and license.
            if (m_afsGrammaticalLabel == other.m_afsGrammaticalLabel
                && m_afsLabel == other.m_afsLabel
                && m_afsSubLabel == other.m_afsSubLabel
                && m_afsLicense == other.m_afsLicense)

                return 0;
            else if (m_afsGrammaticalLabel == other.m_afsGrammaticalLabel
                && m_afsLabel == other.m_afsLabel
                && m_afsSubLabel == other.m_afsSubLabel)
                return Math.Sign((int)m_afsLicense - (int)other.m_afsLicense);
            else if (m_afsGrammaticalLabel == other.m_afsGrammaticalLabel)
            {
                // The grammatical label orders first, then the label, the sublabel and the license
                // last. Math.Sign limits each result to -1, 0 or 1.
                if (m_afsLabel != other.m_afsLabel)
                    return Math.Sign((int)m_afsLabel - (int)other.m_afsLabel);
                else
                    return Math.Sign((int)m_afsSubLabel - (int)other.m_afsSubLabel);
            }
            else
                return Math.Sign((int)m_afsGrammaticalLabel - (int)other.m_afsGrammaticalLabel);
        }

        #endregion

        /// <summary>
        /// Compares this reference to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>&lt;0 if this &lt; other; 0 if this == other; &gt;0 if this &gt; other.</returns>
        public sealed override int CompareTo(DataTypeReference other)
        {
            // CastReference receives the "other" parameter name for its error reporting; a
            // reference of another type does not reach the typed CompareTo as a plain mismatch.
            return this.CompareTo(this.DataType.CastReference(other, "other"));
        }

        /// <summary>
        /// Compares this reference to another reference.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>&lt;0 if this &lt; obj; 0 if this == obj; &gt;0 if this &gt; obj.</returns>
        public sealed override int CompareTo(object obj)
        {
            // The cast to the base class sends the call through the DataTypeReference overload, so
            // an object that is not a DataTypeReference goes through CastReference as null.
            return ((DataTypeReference)this).CompareTo(obj as DataTypeReference);
        }

        /// <summary>
        /// Compares this reference to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>Less if this &lt; other; equal if this == other; greater if this &gt; other; otherLess if other &lt; this; otherGreater if other &gt; this.</returns>
        public sealed override RangeCompare CompareToRange(DataTypeReference other)
        {
            // A reference of another type becomes null here, and the typed CompareTo returns 1 for
            // null instead of throwing.
            return new RangeCompare(this.CompareTo(other as AndersenForbesSyntaxReference));
        }

        /// <summary>
        /// Get the sort key of this reference.
        /// </summary>
        /// <param name="aby">The byte array that receives the sort key.</param>
        /// <param name="nOffset">The offset in the byte array to place the sort key.</param>
        /// <returns>The result of converting this reference into bytes.</returns>
        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            // The sort key puts the zero byte before the saved bytes, and the past-the-end key
            // puts the one byte there instead. This keeps every start key below the past-the-end
            // key of the same reference.
            return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.ZeroByte, new GetBytesHandler(this.GetBytes));
        }

        /// <summary>
        /// Gets the start of the range sort key of this reference.
        /// </summary>
        /// <param name="aby">The byte array that receives the sort key.</param>
        /// <param name="nOffset">The offset in the byte array to place the sort key.</param>
        /// <returns>The result of converting this reference into bytes.</returns>
        public sealed override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // A reference that is not a range starts at itself, so its start key is its ordinary
            // sort key.
            return GetSortKey(aby, nOffset);
        }

        /// <summary>
        /// Save this reference as binary data.
        /// </summary>
        /// <param name="aby">The byte array that stores the saved data.</param>
        /// <param name="nOffset">The offset in the byte array to save the data.</param>
        /// <returns>The length of the data in the byte array.</returns>
        public sealed override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            return this.GetBytes(aby, nOffset);
        }

        /// <summary>
        /// Determines whether this reference is a range.
        /// </summary>
        public sealed override bool IsRange
        {
            get { return false; }
        }

        /// <summary>
        /// Split the range referenced by this reference into two references.
        /// </summary>
        /// <param name="refStart">The reference to the start of the range.</param>
        /// <param name="refEnd">The reference to the end of the range.</param>
        public sealed override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            // A reference that is not a range is both the start and the end of its own range.
            refStart = this;
            refEnd = this;
        }

        /// <summary>
        /// Compares the past-the-end of this reference to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>&lt;0 if past-the-end of this &lt; other; &gt;0 otherwise.</returns>
        public sealed override int ComparePastEndTo(DataTypeReference other)
        {
            return this.ComparePastEndTo(other as AndersenForbesSyntaxReference);
        }

        /// <summary>
        /// Compares the past-the-end of this reference to another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>&lt;0 if past-the-end of this &lt; other; &gt;0 otherwise.</returns>
        public int ComparePastEndTo(AndersenForbesSyntaxReference other)
        {
            // The past end of a single reference sorts just after the reference itself. Equal
            // references therefore compare as greater, never as 0.
            int nResult = this.CompareTo(other);
            if (nResult != 0)
                return nResult;
            else
                return 1;
        }

        /// <summary>
        /// Compares the past-the-end of this reference to the past-the-end of another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>&lt;0 if past-the-end of this &lt; past-the-end of other; 0 if past-the-end of this == past-the-end of other; &gt;0 if past-the-end of this &gt; past-the-end of other.</returns>
        public sealed override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return this.ComparePastEndToPastEnd(other as AndersenForbesSyntaxReference);
        }

        /// <summary>
        /// Compares the past-the-end of this reference to the past-the-end of another reference.
        /// </summary>
        /// <param name="other">The other reference.</param>
        /// <returns>&lt;0 if past-the-end of this &lt; past-the-end of other; 0 if past-the-end of this == past-the-end of other; &gt;0 if past-the-end of this &gt; past-the-end of other.</returns>
        public int ComparePastEndToPastEnd(AndersenForbesSyntaxReference other)
        {
            // Both ends are one step past their references, so they compare in the same order as
            // the references.
            return this.CompareTo(other);
        }

        /// <summary>
        /// Gets the past-the-end sort key of this reference.
        /// </summary>
        /// <param name="aby">The byte array that receives the sort key.</param>
        /// <param name="nOffset">The offset in the byte array to place the sort key.</param>
        /// <returns>The result of converting this reference into bytes.</returns>
        public sealed override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            return GetBytesUtility.JoinBytes(aby, nOffset, null, null, DataTypeAlgorithms.OneByte, new GetBytesHandler(this.GetBytes));
        }

        /// <summary>
        /// Returns true if two references are equal; otherwise returns false.
        /// </summary>
        /// <param name="left">The first reference to compare.</param>
        /// <param name="right">The second reference to compare.</param>
        /// <returns>true if the objects are equal; otherwise, false.</returns>
        public static bool operator ==(AndersenForbesSyntaxReference left, AndersenForbesSyntaxReference right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        /// <summary>
        /// Returns true if two references are different; otherwise returns false.
        /// </summary>
        /// <param name="left">The first reference to compare.</param>
        /// <param name="right">The second reference to compare.</param>
        /// <returns>true if the objects are different; otherwise, false.</returns>
        public static bool operator !=(AndersenForbesSyntaxReference left, AndersenForbesSyntaxReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        /// <summary>
        /// Gets the data type. 
        /// </summary>
        protected sealed override DataType DataTypeCore
        {
            get { return this.DataType; }
        }

        // Construct a reference to an Andersen-Forbes syntax object.
        internal AndersenForbesSyntaxReference(AndersenForbesSyntaxDataType dt, AndersenForbesSyntaxLabel afsGrammaticalLabel, AndersenForbesSyntaxLabel afsLabel, AndersenForbesSyntaxSubLabel afsSubLabel, AndersenForbesSyntaxLicense afsLicense)
        {
            // Assigning the data type last keeps m_dt null until every label field is set.
            m_afsGrammaticalLabel = afsGrammaticalLabel;
            m_afsLabel = afsLabel;
            m_afsSubLabel = afsSubLabel;
            m_afsLicense = afsLicense;

            // set the datatype value last
            m_dt = dt;
        }

        /// <summary>
        /// Save a reference to a string.
        /// </summary>
        /// <returns>The string.</returns>
        public sealed override string SaveToString()
        {
            return this.DataType.SaveReferenceToString(this);
        }

        private GetBytesResult GetBytes(byte[] aby, int nOffset)
        {
            // This keeps only the text after the first dot of the saved string. The string must
            // contain a dot, or indexing [1] throws IndexOutOfRangeException. Any text after a
            // second dot is dropped.
            string strSaveToBytes = this.SaveToString().Split('.')[1];
            return GetBytesUtility.CopyBytes(System.Text.Encoding.UTF8.GetBytes(strSaveToBytes), aby, nOffset);
        }
    }
}
