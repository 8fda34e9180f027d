/*
 * Maps references to fifth-century Aramaic papyri between dotted text and the integer values of a
 * numeric hierarchy point, with special cases keyed on the first value. The text "bi" stands for
 * first value 84. Documents 35, 36, 68, 69 and 84 use letters, sigla or side markers in later
 * segments; parsing turns these into numeric codes and formatting turns them back.
 * DeterminePointRenderCase appends suffixes to the base render case name for the same documents.
 * The three methods share these codes, so changing one mapping means changing the matching branch
 * in the others.
 */
#region Using Directives
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections.Generic;
using Sytato.Utility;
using SytatoUtilityNumerals = Sytato.Utility.Numerals;
using SytatoData = Sytato.DataTypes.DataType;
#endregion

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// This class contains the logic to process a reference for the AramaicPapyriFifthCenturyDataType.
    /// </summary>
    public sealed class AramaicPapyriFifthCenturyDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Starts from the base name and appends suffixes in order, so one point can collect
        /// several. [84, 1, 2, 1] gives the base name plus behistunbab, and [68, 5, 2] gives the
        /// base name plus side.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));

            if (point.Values.Count > 0 && point.Values[0] == 84)	// 84 == Behistun
                sb.Append("behistun");

            if (point.Values.Count > 1)
            {
                // Documents 35 and 36 get fragletter whenever a second value exists, whether it is
                // a letter numeral or the number marker.
                if (point.Values[0] == 35 || point.Values[0] == 36)
                    sb.Append("fragletter");
                else if (point.Values[0] == 69)
                    sb.Append("fragletter69");
                else if (point.Values[0] == 84 && point.Values[1] == 1)  // 84 == Behistun (bi)
                    sb.Append("bab");
            }

            if (point.Values.Count > 2)
            {
                if (point.Values[0] == 68)
                {
                    sb.Append("side");
                }
                else if (point.Values[0] == 35 || point.Values[0] == 36)
                {
                    // A second value of 1 is the marker that parsing adds for a plain number after
                    // 35 or 36, so "35.4" becomes [35, 1, 4]. The suppress suffix tags that case,
                    // in which PointToStringData writes no letter.
                    if (point.Values[1] == 1)
                        sb.Append("suppress");
                }
            }
            if (point.Values.Count > 3)
            {
                // Under bi.56 the fourth value is a side, so side is appended here, as document 68
                // gets for its third value.
                if (point.Values[0] == 84 && point.Values[1] == 56)	// 84 == Behistun (bi)
                    sb.Append("side");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Chooses each segment's form from the first value, and for the fourth segment also from
        /// the second. For example, [84, 1, 2, 3] becomes "bi.bab.2.aAST", [68, 5, 2] becomes
        /// "68.5.r" and [35, 1, 4] becomes "35.4".
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();
            NumericHierarchyReferencePointValueCollection ptvals = point.Values;
            int ptvalcount = ptvals.Count;

            if (ptvalcount > 0)
            {
                if (ptvals[0] == 84) // Behistun (bi)
                    sb.Append("bi");
                else
                    sb.Append(ptvals[0].ToString(CultureInfo.InvariantCulture));
                if (ptvalcount > 1)
                {
                    if (ptvals[0] == 35 || ptvals[0] == 36)
                    {
                        // For 35 and 36, a second value of 1 is the number-only marker, so neither
                        // a dot nor a letter is written and the third value supplies the number.
                        if (ptvals[1] != 1)
                        {
                            sb.Append(".");
                            sb.Append(SytatoUtilityNumerals.AlphabeticNumerals.ToLowerCaseString(ptvals[1]));
                        }
                    }
                    else if (ptvals[0] == 69)
                    {
                        sb.Append(".");
                        // Document 69 writes its siglum in upper case. Codes 2 and 3 are the fixed
                        // values that parsing assigns to BDCF and E.
                        switch (ptvals[1])
                        {
                            case 2:    // 2 == BDCF
                                sb.Append("BDCF");
                                break;
                            case 3:    // 3 == E
                                sb.Append("E");
                                break;
                            default:
                                sb.Append(SytatoUtilityNumerals.AlphabeticNumerals.ToUpperCaseString(ptvals[1]));
                                break;
                        }
                    }
                    else if (ptvals[0] == 84 && ptvals[1] == 1)  // 84 == Behistun (bi.bab)
                    {
                        sb.Append(".");
                        sb.Append("bab");
                    }
                    else
                    {
                        sb.Append(".");
                        sb.Append(ptvals[1].ToString(CultureInfo.InvariantCulture));
                    }
                    if (ptvalcount > 2)
                    {
                        sb.Append(".");
                        if (ptvals[0] == 68)
                        {
                            // For document 68 the third value is a side, written as o for 1 and r
                            // for 2, the inverse of GetSideValue.
                            switch (ptvals[2])
                            {
                                case 1: // obverse
                                    sb.Append("o");
                                    break;
                                case 2: // reverse
                                    sb.Append("r");
                                    break;
                            }
                        }
                        else
                        {
                            sb.Append(ptvals[2].ToString(CultureInfo.InvariantCulture));
                        }
                        if (ptvalcount > 3)
                        {
                            sb.Append(".");
                            if (ptvals[0] == 84 && ptvals[1] == 1)  // 84 == Behistun (bi.bab)
                            {
                                // Under bi.bab the fourth value is a siglum code from parsing: 1,
                                // 2 and 3 stand for AST, DAG and aAST.
                                switch (ptvals[3])
                                {
                                    case 1:    // 1 == AST
                                        sb.Append("AST");
                                        break;
                                    case 2:    // 2 == DAG
                                        sb.Append("DAG");
                                        break;
                                    case 3:    // 3 == aAST
                                        sb.Append("aAST");
                                        break;
                                }

                            }
                            else if (ptvals[0] == 84 && ptvals[1] == 56) // 84 == Behistun (bi.56)
                            {
                                // Under bi.56 the fourth value is a side code, as returned by
                                // GetSideValue.
                                switch (ptvals[3])
                                {
                                    case 1: // obverse
                                        sb.Append("o");
                                        break;
                                    case 2: // reverse
                                        sb.Append("r");
                                        break;
                                }

                            }
                            else
                            {
                                sb.Append(ptvals[3].ToString(CultureInfo.InvariantCulture));
                            }

                            if (ptvalcount > 4)
                            {
                                sb.Append(".");
                                sb.Append(ptvals[4].ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds a variable-length list with one value per segment, plus a marker value in the
        /// 35/36 number case. Each later segment is read according to the first value already
        /// stored in ptvals[0]. The regex makes segment1 mandatory, so that value exists whenever a
        /// later group matched. Combinations rejected by the checks below throw FormatException
        /// naming the owning string.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> ptvals = new List<int>();

            Match m = s_reAramaicPapyriFifthCenturyDataTypeReference.Match(segData.ToString());
            if (!m.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            if (m.Groups["segment1"].Success)
            {
                // Numbers in segment1 only reach 83 under the regex, so 84 comes only from "bi".
                if (m.Groups["segment1"].Value == "bi")
                    ptvals.Add(84);    // Behistun
                else
                    ptvals.Add(int.Parse(m.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (m.Groups["segment2"].Success)
            {
                if (ptvals[0] == 35 || ptvals[0] == 36)
                {
                    // For 35 and 36, a letter b to f in either case is stored as its numeral. A
                    // bare number is stored as marker 1 followed by the number, so "36.7" gives
                    // [36, 1, 7]. A bare number with a third segment after it is rejected, because
                    // the number already takes the third slot.
                    if (Regex.IsMatch(m.Groups["segment2"].Value, @"^(?i)[b-f]$"))
                        ptvals.Add(SytatoUtilityNumerals.AlphabeticNumerals.ToInteger(m.Groups["segment2"].Value));
                    else if (!m.Groups["segment3"].Success)
                    {
                        ptvals.Add(1);
                        ptvals.Add(int.Parse(m.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
                    }
                    else
                        throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
                }
                else if (ptvals[0] == 69)
                {
                    // Document 69 accepts only non-numeric sigla here, and digits throw. A, BDCF
                    // and E get codes 1, 2 and 3, the letters listed below get 0, and any other
                    // text gets its alphabetic numeral.
                    if (!Regex.IsMatch(m.Groups["segment2"].Value, @"^[0-9]+$"))
                    {
                        switch (m.Groups["segment2"].Value)
                        {
                            case "A":
                                ptvals.Add(1);
                                break;
                            case "BDCF":
                                ptvals.Add(2);
                                break;
                            case "E":
                                ptvals.Add(3);
                                break;
                            case "a":
                            case "b":
                            case "c":
                            case "e":
                            case "B":
                            case "C":
                                ptvals.Add(0);
                                break;
                            default:
                                ptvals.Add(SytatoUtilityNumerals.AlphabeticNumerals.ToInteger(m.Groups["segment2"].Value));
                                break;
                        }
                    }
                    else
                        throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
                }
                else if (ptvals[0] == 84)   // 84 == Behistun
                {
                    // For 84, only bab (code 1) and the numbers 56 and 57 are accepted as the
                    // second segment.
                    if (m.Groups["segment2"].Value == "bab")
                        ptvals.Add(1);
                    else if (m.Groups["segment2"].Value == "56" || m.Groups["segment2"].Value == "57")
                        ptvals.Add(int.Parse(m.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
                    else
                        throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
                }
                else
                    ptvals.Add(int.Parse(m.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (m.Groups["segment3"].Success)
            {
                // For document 68 the third segment is a side coded by GetSideValue. The regex
                // lets only digits, o or r through here, so a number throws.
                if (ptvals[0] == 68)
                {
                    ptvals.Add(GetSideValue(m.Groups["segment3"].Value));
                }
                else
                {
                    ptvals.Add(int.Parse(m.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
                }

            }
            if (m.Groups["segment4"].Success)
            {
                // For bi.bab the fourth segment must be one of three sigla, each written all in
                // upper or all in lower case. They are coded 1 to 3 to match PointToStringData,
                // and any other text throws.
                if (ptvals[0] == 84 && ptvals[1] == 1)    // 84 == Behistun, 1 == bab. (bi.1)
                {
                    switch (m.Groups["segment4"].Value)
                    {
                        case "AST":
                        case "ast":
                            ptvals.Add(1);
                            break;
                        case "DAG":
                        case "dag":
                            ptvals.Add(2);
                            break;
                        case "aAST":
                        case "aast":
                            ptvals.Add(3);
                            break;
                        default:
                            throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
                    }

                }
                else if (ptvals[0] == 84 && ptvals[1] == 56)	// 84 == Behistun, 56 (bi.56)
                {
                    // For bi.56 the fourth segment is a side, o or r.
                    ptvals.Add(GetSideValue(m.Groups["segment4"].Value));
                }
                else
                {
                    ptvals.Add(int.Parse(m.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
                }
            }
            // A fifth number is stored as is, whatever the document.
            if (m.Groups["segment5"].Success)
                ptvals.Add(int.Parse(m.Groups["segment5"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            return ptvals.ToArray();
        }

        /// <summary>
        /// Maps a side marker to 1 for the obverse spellings and 2 for the reverse spellings,
        /// matching the o and r that PointToStringData writes. Any other text throws
        /// FormatException with the shared InvalidLoadReferenceFormat message. Through the regex
        /// only o, r or digits can arrive here.
        /// </summary>
        private static int GetSideValue(string strSegmentMatch)
        {
            int nSide = 0;

            switch (strSegmentMatch)
            {
                case "o":
                case "obv":
                case "obverse":
                    nSide = 1;
                    break;
                case "r":
                case "rev":
                case "reverse":
                    nSide = 2;
                    break;
                default:
                    throw new FormatException(Messages.InvalidLoadReferenceFormat);
            }

            return nSide;
        }

        /// <summary>
        /// Requires segment1 as 0 to 83 or "bi", followed by up to four dotted segments. Each
        /// segment admits the union of forms any document may use, and PointValuesFromStringData
        /// then narrows them per document. IgnorePatternWhitespace lets the pattern span lines, and
        /// ExplicitCapture keeps only the named groups.
        /// </summary>
        private static readonly Regex s_reAramaicPapyriFifthCenturyDataTypeReference = new Regex(@"^
			(?'segment1'(?:[0-9]|[1-7][0-9]|8[0-3]|bi))
				(\.(?'segment2'(?:[0-9]+|BDCF|(?i)[a-f]|bab))
					(\.(?'segment3'(?:[0-9]+|[or]))
						(\.(?'segment4'(?:[0-9]+|[or]|a?(?i)(?:AST|DAG)))
							(\.(?'segment5'[0-9]+)
							)?
						)?
					)?
				)?$",
			RegexOptions.CultureInvariant |
			RegexOptions.ExplicitCapture |
			RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">The name of the data type.</param>
        public AramaicPapyriFifthCenturyDataType(string strName)
                : base(strName)
        {
            // empty
        }

        /// <summary>
        /// Creates a new AramaicPapyriFifthCenturyDataType object.
        /// </summary>
        /// <param name="dtm">The DataTypeManager that uses this factory function.</param>
        /// <param name="strName">The name of the data type.</param>
        /// <returns>A new AramaicPapyriFifthCenturyDataType data type.</returns>
        public static SytatoData Create(DataTypeManager dtm, string strName)
        {
            // Initialize runs before the new instance is handed back.
            AramaicPapyriFifthCenturyDataType ret = new AramaicPapyriFifthCenturyDataType(strName);
            ret.Initialize();
            return ret;
        }

        #region Grammar-Driven data type pure virtual method implementation

        /// <summary>
        /// Five start field names, one per level, matching the at most five segments the parser
        /// produces.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[]{"start-field1",
								   "start-field2",
								   "start-field3",
								   "start-field4",
								   "start-field5"};
            }
        }
        /// <summary>
        /// Five end field names, mirroring StartHierarchy.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[]{"end-field1",
								   "end-field2",
								   "end-field3",
								   "end-field4",
								   "end-field5"};
            }
        }

        #endregion
    }
}
