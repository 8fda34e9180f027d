/*
 * Converts Mishnah-style references between dotted strings and lists of integer values for the
 * numeric hierarchy base. Up to four numeric levels may be followed by a fifth level written as
 * lowercase letters, which AlphabeticNumerals converts to an integer and back. PointToStringData
 * and PointValuesFromStringData mirror each other level by level. DeterminePointRenderCase adds a
 * suffix to the base render case, chosen from the first value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
    public sealed class MishnahDataType : NumericHierarchyDataTypeBase
    {
        private MishnahDataType(string strName)
            : base(strName)
        {
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            MishnahDataType mnuDataType = new MishnahDataType(strName);
            mnuDataType.Initialize();
            return mnuDataType;
        }

        /// <summary>
        /// Extends the base case string with a suffix picked by the first value, but only when the
        /// point has at least two values. A point holding just one value, or a first value outside
        /// 1 to 6, keeps the base case unchanged.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder sbCase = new StringBuilder(base.DeterminePointRenderCase(point));
            if (point.Values.Count > 1)
            {
                switch (point.Values[0])
                {
                    case 1:
                        sbCase.Append("zeraim");
                        break;
                    case 2:
                        sbCase.Append("moed");
                        break;
                    case 3:
                        sbCase.Append("nashim");
                        break;
                    case 4:
                        sbCase.Append("nezaqin");
                        break;
                    case 5:
                        sbCase.Append("qodashin");
                        break;
                    case 6:
                        sbCase.Append("toharot");
                        break;
                }
            }
            return sbCase.ToString();
        }

        /// <summary>
        /// Writes up to five values joined by dots, using the invariant culture so no group
        /// separators or native digits appear. Values beyond the fifth are not written, and an
        /// empty point gives an empty string; values 1, 2, 3 give "1.2.3".
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sbOut = new StringBuilder();
            NumericHierarchyReferencePointValueCollection rgOut = point.Values;
            int cValues = rgOut.Count;
            if (cValues > 0)
            {
                sbOut.Append(rgOut[0].ToString(CultureInfo.InvariantCulture));
                if (cValues > 1)
                {
                    sbOut.Append('.');
                    sbOut.Append(rgOut[1].ToString(CultureInfo.InvariantCulture));
                    if (cValues > 2)
                    {
                        sbOut.Append('.');
                        sbOut.Append(rgOut[2].ToString(CultureInfo.InvariantCulture));
                        if (cValues > 3)
                        {
                            sbOut.Append('.');
                            sbOut.Append(rgOut[3].ToString(CultureInfo.InvariantCulture));
                            if (cValues > 4)
                            {
                                sbOut.Append('.');
                                // The fifth level is written as lowercase letters, matching the
                                // letters group that PointValuesFromStringData accepts.
                                sbOut.Append(AlphabeticNumerals.ToLowerCaseString(rgOut[4]));
                            }
                        }
                    }
                }
            }

            return sbOut.ToString();
        }

        /// <summary>
        /// Each level sits inside the previous optional group, so letters can appear only after
        /// four numbers and no level may be skipped. The anchors force the whole string to match,
        /// and ExplicitCapture stops the unnamed groups from capturing.
        /// </summary>
        static private readonly Regex s_reMishnahDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'segment4'[0-9]+)(\.(?'letters'[a-z]+))?)?)?)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        protected override int[] PointValuesFromStringData(Utility.StringSegment segData)
        {
            List<int> list = new List<int>();

            Match match = s_reMishnahDataTypeReference.Match(segData.ToString());
            if (!match.Success)
            {
                throw new FormatException(Utility.StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            if (match.Groups["segment1"].Success)
            {
                // NumberStyles.None accepts digits only, which the regex already guarantees; a run
                // of digits too large for an int still makes int.Parse throw an OverflowException.
                list.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["segment2"].Success)
            {
                list.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["segment3"].Success)
            {
                list.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["segment4"].Success)
            {
                list.Add(int.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["letters"].Success)
            {
                list.Add(AlphabeticNumerals.ToInteger(match.Groups["letters"].Value));
            }

            // Values come out in level order, so "3.7" yields two values, 3 then 7, and the full
            // five-level form yields five.
            return list.ToArray();
        }
    }
}
