using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using SytatoData = Sytato.DataTypes;
using Sytato.Utility;
using LibUtilityNumerals = Sytato.Utility.Numerals;


namespace Sytato.DataTypes.GrammarDriven
{

    /* The format is:
	   * IIIIII
	   * or
	   * IIIIII.[erv]
	   * or
	   * IIIIII.#
	   * or
	   * IIIIII.[erv].#
	   * or
	   * IIIIII.#.#
	   */

    /// <summary>
    /// This class contains the logic to process a reference for the AQHT driven StringDataType.
    /// </summary>
    public sealed class AqhtDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The pattern allows one to three dot-separated segments: a number, then optionally a
        /// number or one of the letters e, r, v, then optionally another number.
        /// </summary>
        private static readonly Regex s_reAqhtDataTypeReference =
            new Regex(@"^ (?'segment1'[0-9]+)
					(\.  ( (?'segment2number'[0-9]+)  |  (?'segment2letter'[erv]) )	
							(\. (?'segment3number'[0-9]+) )?				
					)?
			$",
            RegexOptions.CultureInvariant |
                RegexOptions.ExplicitCapture |
                RegexOptions.IgnorePatternWhitespace);


        /// <summary>
        /// Parsing stores the second segment as a flag followed by its value, so index 1 is the
        /// number-or-letter flag and index 2 is the segment's value; a point with exactly two
        /// values prints only the first segment.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();
            NumericHierarchyReferencePointValueCollection ptvals = point.Values;
            int ptvalcount = ptvals.Count;

            if (ptvalcount > 0)
            {
                sb.Append(ptvals[0].ToString(CultureInfo.InvariantCulture));
                if (ptvalcount > 2)
                {
                    sb.Append(".");
                    // Flag 0 means the second segment was numeric and is printed as digits; any
                    // other flag prints it as a lowercase letter.
                    if (ptvals[1] == 0)
                        sb.Append(ptvals[2].ToString(CultureInfo.InvariantCulture));
                    else
                        sb.Append(LibUtilityNumerals.AlphabeticNumerals.ToLowerCaseString(ptvals[2]));
                    if (ptvalcount > 3)
                    {
                        sb.Append(".");
                        sb.Append(ptvals[3].ToString(CultureInfo.InvariantCulture));
                    }
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// For example "12.r.3" yields {12, 1, letter value of r, 3}, and "12.4" yields {12, 0, 4}.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> ptvals = new List<int>();

            Match m = s_reAqhtDataTypeReference.Match(segData.ToString());
            // The regex anchors both ends, so any trailing or leading text fails the whole
            // reference.
            if (!m.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            if (m.Groups["segment1"].Success)
                ptvals.Add(int.Parse(m.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            // The 0 flag is inserted so a numeric second segment and a letter second segment with
            // the same value stay distinct.
            if (m.Groups["segment2number"].Success)
            {
                ptvals.Add(0);
                ptvals.Add(int.Parse(m.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (m.Groups["segment2letter"].Success)
            {
                // Mark the segment as a letter, then convert the letter to a number.
                ptvals.Add(1);
                ptvals.Add(LibUtilityNumerals.AlphabeticNumerals.ToInteger(m.Groups["segment2letter"].Value));
            }
            if (m.Groups["segment3number"].Success)
                ptvals.Add(int.Parse(m.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            return ptvals.ToArray();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">The name of the data type.</param>
        public AqhtDataType(string strName)
                : base(strName)
        {
            // empty
        }

        /// <summary>
        /// Creates a new AqhtDataType object.
        /// </summary>
        /// <param name="dtm">The DataTypeManager that uses this factory function.</param>
        /// <param name="strName">The name of the data type.</param>
        /// <returns>A new AqhtDataType data type.</returns>
        public static SytatoData.DataType Create(SytatoData.DataTypeManager dtm, string strName)
        {
            AqhtDataType ret = new AqhtDataType(strName);
            ret.Initialize();
            return ret;
        }


        /// <summary>
        /// One hierarchy field per point value; parsing can produce up to four values.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {    // These values are the defaults
                return new string[]{"start-field1", 
								   "start-field2", 
								   "start-field3", 
								   "start-field4"};
            }
        }
        protected override string[] EndHierarchy
        {
            get
            {    // These values are the defaults
                return new string[]{"end-field1", 
								   "end-field2", 
								   "end-field3", 
								   "end-field4"};
            }
        }
    }
}
