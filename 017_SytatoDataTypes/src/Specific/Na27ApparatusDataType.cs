namespace Sytato.DataTypes.Specific
{
    public sealed class Na27ApparatusDataType : ApparatusDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Only the name "na27capp" is accepted, so the hard-coded reference pattern always
            // goes with that name.
            if (strName != "na27capp")
                throw new System.ArgumentOutOfRangeException("strName");

            Na27ApparatusDataType dt = new Na27ApparatusDataType(strName, new System.Text.RegularExpressions.Regex(
                    @"^(?'BibleReference'\d+\.\d+\.\d+)(\.(?'AdditionValue'[a-z]+[123]?))?$",
                    System.Text.RegularExpressions.RegexOptions.ExplicitCapture));

            dt.Initialize();
            return dt;
        }

        public Na27ApparatusDataType(string strName, System.Text.RegularExpressions.Regex reReference)
            : base(strName)
        {
            m_reReference = reReference;
        }

        /// <summary>
        /// Tries to create a reference of this data type from a string.
        /// If the string is invalid syntax to create a reference then null is returned.
        /// </summary>
        /// <param name="strValue">The string to create the reference from.</param>
        /// <returns>The reference, or null if the string isn't valid.</returns>
        protected override ApparatusReference TryCreateReferenceCore(string strValue)
        {
            System.Text.RegularExpressions.Match m = m_reReference.Match(strValue);
            if (!m.Success)
                return null;

            // Trailing ".0" parts are removed before the Bible reference is loaded. For example,
            // "40.5.0" loads as "40.5" and "40.0.0" loads as "40".
            Sytato.DataTypes.Bible.BibleReference brefApparatus = BibleDataType.LoadReference(Sytato.Utility.StringUtility.FormatInvariant("{0}.{1}", BibleDataType.Name, s_reZeroPadding.Replace(m.Groups["BibleReference"].Value, string.Empty)));
            if (null == brefApparatus)
                return null;

            // A match without an addition gives an empty string, never null.
            return new ApparatusReference(this, brefApparatus, m.Groups["AdditionValue"]?.Value ?? "");
        }

        private readonly System.Text.RegularExpressions.Regex m_reReference;

        private static readonly System.Text.RegularExpressions.Regex s_reZeroPadding = new System.Text.RegularExpressions.Regex(@"(?:\.0)+$");
    }
}
