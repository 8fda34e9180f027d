/*
 * Turns strings of three dot-separated numbers with an optional numeric addition into apparatus
 * references. Create checks the name and sets the pattern; TryCreateReferenceCore resolves the
 * numbers through the Bible data type and returns null if either step fails.
 */
namespace Sytato.DataTypes.Specific
{
    using Bible;
    using System;
    using System.Text.RegularExpressions;
    using Utility;

    public sealed class BhqApparatusDataType : ApparatusDataTypeBase
    {
        private readonly Regex m_reReference;

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Any name with this ordinal prefix is accepted.
            if (!strName.StartsWith("bhqcapp", StringComparison.Ordinal))
                throw new ArgumentOutOfRangeException("strName");

            BhqApparatusDataType dt = new BhqApparatusDataType(strName, new Regex(@"^(?'bibleReference'\d+\.\d+\.\d+)(\.(?'additionValue'\d+))?$", RegexOptions.ExplicitCapture));
            dt.Initialize();

            return dt;
        }

        protected override ApparatusReference TryCreateReferenceCore(string strValue)
        {
            Match m = m_reReference.Match(strValue);

            if (!m.Success)
                return null;

            // "1.2.3" is loaded as the Bible data type's name, a dot, then "1.2.3".
            BibleReference bibleReference = this.BibleDataType.LoadReference(StringUtility.FormatInvariant("{0}.{1}", this.BibleDataType.Name, m.Groups["bibleReference"].Value));
            if (bibleReference == null)
                return null;

            // With no addition the value is an empty string.
            return new ApparatusReference(this, bibleReference, m.Groups["additionValue"]?.Value ?? "");
        }

        private BhqApparatusDataType(string strName, Regex reReference) : base(strName)
        {
            m_reReference = reReference;
        }
    }
}
