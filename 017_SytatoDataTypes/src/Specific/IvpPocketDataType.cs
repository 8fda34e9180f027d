using System.Linq;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// A reference to a term in one of four pocket dictionaries, each identified by a single
    /// resource letter: a, b, g or t.
    /// </summary>
    public sealed class IvpPocketDataType : StandardDataType<IvpPocketReference>
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            IvpPocketDataType dt = new IvpPocketDataType(strName);
            dt.Initialize();
            return dt;
        }

        private IvpPocketDataType(string strName)
            : base(strName)
        {
        }

        #region Properties

        /// <summary>
        /// When overridden in a derived class, gets the maximum length of sort keys for references in the data type.
        /// Returning a null value indicates that there is no maximum length for sort keys.
        /// </summary>
        public override int? MaxSortKeyLength
        {
            get
            {
                // Keys are built from free-text terms, so their length has no upper bound.
                return null;
            }
        }

        #endregion

        internal string SaveReferenceToString(IvpPocketReference reference)
        {
            // The saved form is "<data type name>.<resource>.<term>". For example,
            // "name.b.covenant".
            return Name + "." + reference.ToData();
        }
        /// <summary>
        /// Loads a reference from the string data of this data type.
        /// </summary>
        /// <param name="segData">The string data from which to load the reference.</param>
        /// <returns>The reference loaded from the string data of this data type.</returns>
        /// <exception cref="FormatException">The data represents a syntactically invalid string.</exception>
        protected override IvpPocketReference LoadReferenceFromStringData(Sytato.Utility.StringSegment segData)
        {
            // The data here is "<resource>.<term>" with no type-name prefix. It throws
            // FormatException instead of returning null.
            return IvpPocketReference.FromData(this, segData.ToString());
        }

        /// <summary>
        /// Loads a reference from bytes starting at the specified offset.
        /// </summary>
        /// <param name="aby">The source of the bytes from which to load the reference.</param>
        /// <param name="nOffset">The offset in bytes at which to begin loading the reference.</param>
        /// <param name="nBytesRead">The number of bytes read from the array.</param>
        /// <returns>The reference loaded from the bytes at the specified offset.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="nOffset"/> is an invalid offset index in <paramref name="aby"/>.</exception>
        /// <exception cref="System.FormatException"><paramref name="aby"/> is an invalid source of bytes to load from.</exception>
        protected override IvpPocketReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            // The layout is the length-prefixed resource followed by the length-prefixed term, in
            // the same order that SaveToBytes writes them.
            int nCurOffset = nOffset;
            int nBytesReadLocal;

            string strResource = Sytato.Utility.GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nCurOffset, out nBytesReadLocal);
            nCurOffset += nBytesReadLocal;

            string strTerm = Sytato.Utility.GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nCurOffset, out nBytesReadLocal);
            nCurOffset += nBytesReadLocal;

            // The bytes consumed are reported even if validation then fails, so a caller that
            // catches the exception still knows how far the reading advanced.
            nBytesRead = nCurOffset - nOffset;

            IvpPocketReference reference = TryCreateReference(strResource, strTerm);
            if (reference == null)
                throw new System.FormatException();

            return reference;
        }

        #region Standard Data Type Members

        /// <summary>
        /// Parses a reference from a string for rendering with the specified options, culture, and context.
        /// </summary>
        /// <param name="strText">The string to parse the reference from.</param>
        /// <param name="infoCulture">The culture used to parse the reference from the text.</param>
        /// <param name="context">The context used to parse the reference from the text.</param>
        /// <param name="options">The options used to parse the reference from the text.</param>
        /// <param name="nScore">The score of this parse's accuracy as a value ranging from 0 to 100, where 100 signifies perfect accuracy.</param>
        /// <returns>The reference parsed from the text.</returns>
        protected override IvpPocketReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            IvpPocketReference reference = IvpPocketReference.Parse(this, strText);
            // A parse either succeeds exactly or fails, so the score is always 100 or 0.
            nScore = (null != reference ? 100 : 0);
            return reference;
        }

        /// <summary>
        /// Renders the specified reference to a string using the specified culture, style, and context.
        /// </summary>
        /// <param name="reference">The reference to render to a string.</param>
        /// <param name="infoCulture">The culture used to render the reference.</param>
        /// <param name="style">The style used to render the reference.</param>
        /// <param name="context">The context used to render the reference.</param>
        /// <returns>The string rendered from the reference.</returns>
        protected override string RenderStandardReferenceCore(IvpPocketReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The rendered form is "Term (Resource Title)". Parse reverses this, so a change to
            // the titles here has to be matched by the names Parse recognizes.
            sb.Append(reference.Term);

            switch (reference.Resource)
            {
                case "a":
                    sb.Append(" (Apologetics & Philosophy of Religion)");
                    break;

                case "b":
                    sb.Append(" (Biblical Studies)");
                    break;

                case "g":
                    sb.Append(" (New Testament Greek)");
                    break;

                case "t":
                    sb.Append(" (Theological Terms)");
                    break;

                default:
                    {
                        // Only letters that pass s_reResource can reach this point through
                        // TryCreateReference.
                        throw new System.ArgumentException("Invalid resource letter (accepted letters are a, b, g, and t).", "reference");
                    }
            }

            string strResult = sb.ToString();

            // Handle underscores in the resource titles.
            strResult = s_reRenderSpace.Replace(strResult, " ");

            return Sytato.Utility.TitleCaseUtility.ToTitleCase(strResult, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion

        #region Custom Member Overrides

        /// <summary>
        /// Returns a collection of specific-type render values to be passed to a formatted string generator.
        /// </summary>
        /// <param name="reference">The reference to get the specific-type render values from.</param>
        /// <returns>A collection of specific-type render values passed to a formatted string generator.</returns>
        protected override object[] GetRenderValuesForReference(IvpPocketReference reference)
        {
            // This type renders through RenderStandardReferenceCore instead of formatted field
            // strings. The formatted-string path is never expected to reach these members.
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Retrieves a format provider to be passed to a formatted string generator.
        /// </summary>
        /// <param name="infoCulture">The culture used to retrieve the format provider.</param>
        /// <param name="style">The style used to retrieve the format provider.</param>
        /// <returns>A format provider passed to a formatted string generator.</returns>
        protected override System.IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Builds a reference from a collection of field values parsed from a string, using the specified culture, context, and options.
        /// </summary>
        /// <param name="listFields">A collection of field values parsed from the string.</param>
        /// <param name="culture">The culture used to parse the string.</param>
        /// <param name="strContextType">The case used to parse the string, or null if unspecified.</param>
        /// <param name="context">The context used to parse the string.</param>
        /// <param name="options">The options used to parse the string.</param>
        /// <param name="nScore">The score of the parse of the string.</param>
        /// <returns>The reference built from the collection of parsed field values parsed from a string.</returns>
        protected override IvpPocketReference BuildParsedReferenceCore(System.Collections.Generic.SortedList<string, object> listFields, Sytato.Globalization.Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            throw new System.InvalidOperationException();
        }

        #endregion

        internal IvpPocketReference TryCreateReference(string strResource, string strTerm)
        {
            // A reference is created only when the resource is exactly one of a, b, g or t. The
            // term is not checked and may be empty.
            if (strResource.Length == 0)
                return null;
            if (!s_reResource.IsMatch(strResource))
                return null;

            return new IvpPocketReference(this, strResource, strTerm);
        }

        private static readonly System.Text.RegularExpressions.Regex s_reResource = new System.Text.RegularExpressions.Regex("^[abgt]$");

        private static readonly System.Text.RegularExpressions.Regex s_reRenderSpace = new System.Text.RegularExpressions.Regex("_");
    }
}
