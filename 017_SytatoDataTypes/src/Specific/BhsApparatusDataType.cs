/*
 * Turns strings of three dot-separated numbers with an optional small addition into apparatus
 * references for the data type named exactly "bhscapp". Trailing zero parts are stripped before
 * the Bible data type resolves the reference, and a failed match or load gives null.
 */
using System.Text.RegularExpressions;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    public sealed class BhsApparatusDataType : ApparatusDataTypeBase
    {
        private readonly Regex m_reReference;
        /// <summary>
        /// Matches one or more trailing ".0" parts, so "1.2.0" becomes "1.2" and "1.0.0" becomes
        /// "1".
        /// </summary>
        private static readonly Regex s_reZeroPadding = new Regex(@"(?:\.0)+$");

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            if (strName != "bhscapp")
                throw new System.ArgumentOutOfRangeException("strName");

            // The addition is a digit 1 to 9, optionally followed by a 1, as in "7" or "21"; "0"
            // or "12" fails the match.
            BhsApparatusDataType dt = new BhsApparatusDataType(strName, new Regex(@"^(?'BibleReference'\d+\.\d+\.\d+)(\.(?'AdditionValue'[1-9]1?))?$", RegexOptions.ExplicitCapture));
            dt.Initialize();

            return dt;
        }

        protected override ApparatusReference TryCreateReferenceCore(string strValue)
        {
            Match m = m_reReference.Match(strValue);

            if (!m.Success)
                return null;

            // The stripped numbers are prefixed with the Bible data type's name and a dot before
            // loading.
            BibleReference bibleReference = this.BibleDataType.LoadReference(StringUtility.FormatInvariant("{0}.{1}", this.BibleDataType.Name, s_reZeroPadding.Replace(m.Groups["BibleReference"].Value, string.Empty)));
            if (bibleReference == null)
                return null;

            return new ApparatusReference(this, bibleReference, m.Groups["AdditionValue"]?.Value ?? "");
        }

        public BhsApparatusDataType(string strName, Regex reReference) : base(strName)
        {
            m_reReference = reReference;
        }
    }
}
