/*
 * Models a two-level reference of a decimal number optionally followed by a letter, written like
 * "12.a". PointValuesFromStringData parses that form into one or two values and PointToStringData
 * writes them back, matching the two-entry start and end hierarchies. Create constructs and
 * initializes instances.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Provider;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class GeseniusLexiconDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// One value gives just the number; a second value adds a dot and its lowercase alphabetic
        /// form.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder builder = new StringBuilder();

            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nLength = values.Count;
            if (nLength > 0)
            {
                builder.Append(values[0].ToString());

                if (nLength > 1)
                {
                    builder.Append('.');
                    builder.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
                }
             }

            return builder.ToString();
        }

        /// <summary>
        /// The second part may only be the letter a or b, in either case because of IgnoreCase.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex(@"^(?'field1'[0-9]+)(\.(?'field2'[ab]))?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

        /// <summary>
        /// Fills a two-slot array whose unset slot stays 0 and passes it to TrimEndWhere with a
        /// zero test, so "12" leaves the second slot at 0. int.Parse uses the current culture and
        /// throws OverflowException for a digit run too large for an int. Text outside the pattern
        /// throws FormatException quoting segData.Owner.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            int[] values = new int[2];

            Match matchData = s_reStringFormatReference.Match(segData.ToString());
            if (!matchData.Success)
            {
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }
            Group gField1 = matchData.Groups["field1"];
            if (gField1.Success)
            {
                values[0] = int.Parse(gField1.Value);
                Group gField2 = matchData.Groups["field2"];
                if (gField2.Success)
                {
                    values[1] = AlphabeticNumerals.ToInteger(gField2.Value);
                }
            }

            return values.TrimEndWhere(nValue => nValue == 0).ToArray();
        }

        public GeseniusLexiconDataType(string strName)
            : base(strName)
        {
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            GeseniusLexiconDataType dataTypeMain = new GeseniusLexiconDataType(strName);
            dataTypeMain.Initialize();
            return dataTypeMain;
        }

        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2" };
            }
        }
    }
}
