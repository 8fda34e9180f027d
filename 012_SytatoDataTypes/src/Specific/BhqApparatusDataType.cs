/*
 * Defines an apparatus data type whose values are three dot-separated numbers, optionally followed
 * by a fourth. The first three numbers are turned into a Bible reference string and loaded through
 * BibleDataType, and the fourth is kept as an extra string on the reference. Create builds the
 * parsing pattern and calls Initialize.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Bible;
using Sytato.Utility.IfNotNull;

namespace Sytato.DataTypes.Specific
{
    [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "The null reference checks that ReSharper is complaining about are all covered by the Code Contracts already.")]
    public sealed class BhqApparatusDataType : ApparatusDataTypeBase
    {
        /// <summary>
        /// Joins the Bible data type's name with the captured numbers. For a type named N and a
        /// capture of 1.2.3, the string is N.1.2.3.
        /// </summary>
        const string c_strStringBibleReference = "{0}.{1}";

        readonly Regex m_reReference;

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Names are matched by ordinal prefix, and any other name is rejected with
            // ArgumentOutOfRangeException.
            if (!strName.StartsWith("bhqcapp", StringComparison.Ordinal))
                throw new ArgumentOutOfRangeException("strName");

            var btdt = new BhqApparatusDataType(strName, new Regex(@"^(?'bibleReference'\d+\.\d+\.\d+)(\.(?'additionValue'\d+))?$", RegexOptions.ExplicitCapture));
            btdt.Initialize();
            return btdt;
        }

        protected override ApparatusReference TryCreateReferenceCore(string strValue)
        {
            var match = m_reReference.Match(strValue);
            if (!match.Success)
                return null;

            var bibleReference = BibleDataType.LoadReference(string.Format(c_strStringBibleReference, BibleDataType.Name, match.Groups["bibleReference"].Value));
            // If the Bible part does not load, the whole value is rejected.
            if (bibleReference == null)
                return null;

            // When the optional fourth number is absent its group does not succeed, and the stored
            // addition is empty.
            return new ApparatusReference(this, bibleReference, match.Groups["additionValue"].IfNotNull(group => @group.Value, string.Empty));
        }

        #region Ctor

        BhqApparatusDataType(string strName, Regex reReference)
            : base(strName)
        {
            m_reReference = reReference;
        }

        #endregion
    }
}
