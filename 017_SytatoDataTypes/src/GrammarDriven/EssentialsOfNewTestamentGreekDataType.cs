/*
 * Models a reference type of up to three levels, two decimal numbers then a lowercase alphabetic
 * numeral, written in dotted form such as "4.12.c". PointToStringData and
 * PointValuesFromStringData convert in opposite directions. A change to one must be mirrored in
 * the other, in the regex, and in the three-entry start and end hierarchies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Provider;
using Sytato.Utility.Numerals;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class EssentialsOfNewTestamentGreekDataType : GrammarDrivenDataTypeBase
    {
        public EssentialsOfNewTestamentGreekDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Initialize is called on the new instance before it is returned, so callers receive a
        /// set-up type rather than a bare constructed one.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            EssentialsOfNewTestamentGreekDataType dataTypeMain = new EssentialsOfNewTestamentGreekDataType(strName);
            dataTypeMain.Initialize();
            return dataTypeMain;
        }

        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2", "start-field3" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2", "end-field3" };
            }
        }

        /// <summary>
        /// Start and end fields are interleaved level by level, pairing each level's start field
        /// with its end field.
        /// </summary>
        protected override string[] LinkedFields
        {
            get
            {
                return new[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3" };
            }
        }

        /// <summary>
        /// Writes only as many levels as the point holds: [4] gives "4", [4, 12] gives "4.12", and
        /// a third value goes after another dot in alphabetic form; values beyond the third are not
        /// written.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder builder = new StringBuilder();

            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nLength = values.Count;
            if (nLength > 0)
            {
                builder.Append(values[0].ToString(CultureInfo.InvariantCulture));

                if (nLength > 1)
                {
                    builder.Append(".");
                    builder.Append(values[1].ToString(CultureInfo.InvariantCulture));

                    if (nLength > 2)
                    {
                        builder.Append(".");
                        builder.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Each later part requires the earlier ones; the third part accepts lowercase ASCII
        /// letters only, since IgnoreCase is not set.
        /// </summary>
        private static readonly Regex s_reEssentialsOfNewTestamentGreekDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[a-z]+))?)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Adds one value per matched group in order, so "4.12" yields [4, 12]. NumberStyles.None
        /// admits plain digits only, and a digit run too large for an int makes int.Parse throw
        /// OverflowException.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> intValueContainer = new List<int>();

            Match match = s_reEssentialsOfNewTestamentGreekDataTypeReference.Match(segData.ToString());
            if (!match.Success)
            {
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            if (match.Groups["segment1"].Success)
            {
                intValueContainer.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }

            if (match.Groups["segment2"].Success)
            {
                intValueContainer.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }

            if (match.Groups["segment3"].Success)
            {
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment3"].Value)));
            }

            return intValueContainer.ToArray();
        }
    }
}
