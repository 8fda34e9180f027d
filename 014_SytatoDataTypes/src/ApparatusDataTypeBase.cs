namespace Sytato.DataTypes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Reflection;
    using Sytato.DataTypes.Bible;
    using Sytato.DataTypes.ProtoBuf;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;

    /// <summary>
    /// Provides an abstract base class for apparatus data types.
    /// </summary>
    [CLSCompliant(false)]
    [Obfuscation(Exclude = true)]
    public abstract class ApparatusDataTypeBase : StandardDataType<ApparatusReference>
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ApparatusDataTypeBase"/> class.
        /// </summary>
        /// <param name="strName">The name of the data type.</param>
        protected ApparatusDataTypeBase([Localizable(false)] string strName)
            : base(strName)
        {
        }
        #endregion

        #region Fields
        /// <summary>
        /// Set only by ReadSpecializedDataTypeInfo. Until then it is null, and loading or parsing
        /// references fails.
        /// </summary>
        private BibleDataType m_dtBible;
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets the <see cref="Bible.BibleDataType"/> instance.
        /// </summary>
        /// <value>The <see cref="Bible.BibleDataType"/> instance.</value>
        public BibleDataType BibleDataType => m_dtBible;
        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Creates the reference of the specified value.
        /// </summary>
        /// <param name="strValue">The value of the reference.</param>
        /// <returns>A <see cref="ApparatusReference"/> instance.</returns>
        /// <exception cref="FormatException">
        /// <para><paramref name="strValue"/> is invalid string.</para>
        /// </exception>
        public ApparatusReference CreateReference(string strValue)
        {
            // Null and empty strings also end here, because TryCreateReference returns null for
            // them.
            var reference = TryCreateReference(strValue);
            if (reference == null)
            {
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strValue));
            }

            return reference;
        }

        /// <summary>
        /// Tries the to create the reference of the specified value.
        /// </summary>
        /// <param name="strValue">The value of the reference.</param>
        /// <returns>A <see cref="ApparatusReference"/> instance or <c>null</c>.</returns>
        public ApparatusReference TryCreateReference(string strValue)
        {
            // Null and empty input stops here, so TryCreateReferenceCore only ever sees a
            // non-empty string.
            if (StringUtility.IsNullOrEmpty(strValue))
            {
                return null;
            }

            return TryCreateReferenceCore(strValue);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Tries to create the reference of the specified non-empty value.
        /// </summary>
        /// <param name="strValue">The value of the reference.</param>
        /// <returns>A <see cref="ApparatusReference"/> instance or <c>null</c>.</returns>
        protected abstract ApparatusReference TryCreateReferenceCore(string strValue);

        /// <summary>
        /// Loads the reference from the string data.
        /// </summary>
        /// <param name="segData">The string data.</param>
        /// <returns>A <see cref="ApparatusReference"/> instance.</returns>
        protected sealed override ApparatusReference LoadReferenceFromStringData(StringSegment segData)
        {
            // An empty segment throws FormatException through CreateReference.
            return CreateReference(segData.ToString());
        }

        /// <summary>
        /// Loads the reference from bytes.
        /// </summary>
        /// <param name="aby">The byte array containing a data type reference.</param>
        /// <param name="nOffset">The offset at which the the data type reference starts.</param>
        /// <param name="nBytesRead">Set to the number of bytes read.</param>
        /// <returns>A <see cref="ApparatusReference"/> instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", MessageId = "bitReader")]
        protected override ApparatusReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            // The Bible part takes its length from its own leading bits. The bit reader only reads
            // that header so the key length can be worked out.
            nBytesRead = 0;

            int nKeyBytes;
            using (var stream = new MemoryStream(aby, nOffset, aby.Length - nOffset))
            using (var bitReader = new BitReader(stream))
            {
                // The shortest Bible key is two bytes long.
                if (nOffset + 2 > aby.Length)
                {
                    throw new FormatException();
                }

                // Five bits hold both component flags as start * 5 + end, so only 0 to 24 is
                // valid. For example, 13 gives start 2 and end 3.
                var nBibleReferenceFlags = bitReader.ReadInt32(5);
                if (nBibleReferenceFlags < 0 || nBibleReferenceFlags > 24)
                {
                    throw new FormatException();
                }

                var nStartReferenceFlags = nBibleReferenceFlags / 5;
                var nEndReferenceFlags = nBibleReferenceFlags % 5;

                // Two bits count padding bytes, 0 to 2, that are added to the key length.
                var nPaddingFlags = bitReader.ReadInt32(2);
                if (nPaddingFlags < 0 || nPaddingFlags > 2)
                {
                    throw new FormatException();
                }

                // The last header bit marks a range, and an apparatus reference only takes a
                // single point.
                if (bitReader.ReadBit() != 0)
                {
                    throw new FormatException("The bible reference must be a point.");
                }

                // The key is 2 bytes, plus 1 for start flag 1, 2 or 4, or 2 for start flag 3. Only
                // if start is set, end flag 1 or 2 adds 1 more, 3 adds 2 and 4 adds 3. Padding is
                // added last. Flags 13 with padding 1 give 2 + 1 + 2 + 1 = 6 bytes.
                nKeyBytes = 2;
                if (nStartReferenceFlags != 0)
                {
                    nKeyBytes += (nStartReferenceFlags - 1) == 2 ? 2 : 1;
                    if (nEndReferenceFlags != 0)
                    {
                        ++nKeyBytes;
                        if (nEndReferenceFlags != 1)
                        {
                            nKeyBytes += nEndReferenceFlags - 2;
                        }
                    }
                }

                nKeyBytes += nPaddingFlags;

                if (nOffset + nKeyBytes > aby.Length)
                {
                    throw new FormatException();
                }
            }

            // The copy starts at nOffset, so the header bits are part of the key handed to the
            // Bible data type.
            var aKeyBytes = new byte[nKeyBytes];
            Array.Copy(aby, nOffset, aKeyBytes, 0, nKeyBytes);

            var bibleReference = m_dtBible.LoadReference(aKeyBytes);

            nBytesRead += nKeyBytes;

            // Bytes that follow the key are read as a length-prefixed addition. A key that reaches
            // the end of the array yields an empty addition.
            var verseAddition = string.Empty;
            if (nOffset + nBytesRead < aby.Length)
            {
                int bytesRead;
                verseAddition = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset + nBytesRead, out bytesRead);
                nBytesRead += bytesRead;
            }

            return new ApparatusReference(this, bibleReference, verseAddition);
        }

        /// <summary>
        /// Gets the render values for the specified reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <returns>An array containing the render values.</returns>
        protected override object[] GetRenderValuesForReference(ApparatusReference reference)
        {
            // Slot 0 is empty, slot 1 holds the Bible reference and slot 2 the addition. An
            // addition that parses as an int is passed as a number, so numeric formats apply and
            // "07" renders as 7.
            int verseAddition;
            if (!int.TryParse(reference.AdditionValue, out verseAddition))
            {
                return new object[] { string.Empty, reference.BibleReference, reference.AdditionValue };
            }

            return new object[] { string.Empty, reference.BibleReference, verseAddition };
        }

        /// <summary>
        /// Determines the way <paramref name="point"/> is rendered.
        /// </summary>
        /// <param name="point">The reference being rendered.</param>
        /// <returns>
        /// A value that identifies how <paramref name="point" /> is to be rendered.  Use the empty string (i.e. <c>string.Empty</c>) for the default rendering.
        /// </returns>
        protected override string DetermineRenderCase(ApparatusReference point)
        {
            // An empty addition selects the "BibleReferenceOnly" render case; a non-empty one
            // keeps the default rendering.
            if (point.AdditionValue.Length != 0)
            {
                // the default
                return string.Empty;
            }

            return "BibleReferenceOnly";
        }

        /// <summary>
        /// Gets the format provider.
        /// </summary>
        /// <param name="infoCulture">The culture information.</param>
        /// <param name="style">The render style.</param>
        /// <returns>An <see cref="IFormatProvider"/> instance.</returns>
        protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            // Each step receives the provider built so far as its fallback. The chain ends with
            // the provider that handles the "bible" format.
            IFormatProvider fp = infoCulture.Culture.FormatCultureInfo;
            fp = AlphabeticNumerals.GetFormatProvider(fp);
            fp = GetTitleTableFormatProvider(style, infoCulture, fp);
            fp = GetBibleReferenceFormatProvider(style, infoCulture.Culture, fp);

            return fp;
        }

        /// <summary>
        /// Gets the format provider to use for Bible references. This can be overridden to customize rendering.
        /// </summary>
        /// <param name="style">The <see cref="DataTypeRenderStyle"/>.</param>
        /// <param name="culture">The <see cref="Culture"/>.</param>
        /// <param name="fpFallback">The fallback <see cref="IFormatProvider"/>.</param>
        /// <returns>An <see cref="IFormatProvider"/> instance.</returns>
        protected IFormatProvider GetBibleReferenceFormatProvider(DataTypeRenderStyle style, Culture culture, IFormatProvider fpFallback)
        {
            return new ApparatusDataTypeBibleReferenceFormatProvider(style, culture, fpFallback);
        }

        /// <summary>
        /// Builds the reference from the fields.
        /// </summary>
        /// <param name="listFields">The fields.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="strContextType">Type of the context.</param>
        /// <param name="context">The context.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="nScore">The confidence score of the reference, higher is better.</param>
        /// <returns>A <see cref="ApparatusReference"/> instance.</returns>
        protected override ApparatusReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            // Both the "BibleReference" and "AdditionValue" fields must be present. A missing
            // field yields no reference rather than an error.
            object objBibleReference;
            if (!listFields.TryGetValue("BibleReference", out objBibleReference))
            {
                return null;
            }

            string strBibleReference = objBibleReference as string;
            if (StringUtility.IsNullOrEmpty(strBibleReference))
            {
                return null;
            }

            // The text is parsed with the Bible data type's format info for the same culture. A
            // result of another reference type throws on the cast.
            var bibleReference = (BibleReference)BibleDataType.GetFormatInfo(culture).ParseReference(strBibleReference);
            if (bibleReference == null)
            {
                return null;
            }

            object objVerseAddition;
            if (!listFields.TryGetValue("AdditionValue", out objVerseAddition))
            {
                return null;
            }

            // The addition field holds either a string or a boxed int, and 0 means no addition: 12
            // becomes "12" and 0 becomes "". Any other type throws on unboxing.
            string strVerseAddition = objVerseAddition is string ? objVerseAddition as string : ((int)objVerseAddition != 0 ? ((int)objVerseAddition).ToString() : string.Empty);
            if (strVerseAddition == null)
            {
                return null;
            }

            return new ApparatusReference(this, bibleReference, strVerseAddition);
        }

        /// <summary>
        /// Reads the DataTypeInfo information into the data type.
        /// </summary>
        /// <param name="dataTypeInfo">The DataTypeInfo to read.</param>
        protected override void ReadSpecializedDataTypeInfo(DataTypeInfo dataTypeInfo)
        {
            // The data type info must name a Bible data type. That name is looked up in the shared
            // DataTypeManager and cast to BibleDataType.
            Verify.IsTrue(dataTypeInfo.BibleDataTypeSpecified);
            m_dtBible = (BibleDataType)DataTypeManager.Instance.DataTypes[dataTypeInfo.BibleDataType];
        }
        #endregion

        #region MaxSortKeyLength
        /// <summary>
        /// The maximum Bytes a sort key of the this type can have. Return <c>null</c> to indicate no limit.
        /// </summary>
        public sealed override int? MaxSortKeyLength => null;
        #endregion
    }
}
