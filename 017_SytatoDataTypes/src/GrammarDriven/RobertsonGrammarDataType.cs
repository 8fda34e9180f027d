/*
 * A grammar-driven data type whose render case adds suffixes for certain leading values, and whose
 * parser accepts one extra text form before falling back to the base parser. Text of the form
 * XIX.B(x), with x one of a, b or c, becomes the fixed values 19, 2, 0 followed by the letter's
 * AlphabeticNumerals integer. The start and end hierarchies name six fields each.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class RobertsonGrammarDataType : GrammarDrivenDataTypeBase
	{
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder rv = new StringBuilder(base.DeterminePointRenderCase(point));
            if (point.Values.Count > 1 && point.Values[0] == 19)
            {
                if (point.Values.Count == 4 && point.Values[2] == 0)
                {
                    return "level4ntpad";
                }
                rv.Append("nt");
            }

            if (point.Values.Count > 2)
            {
                // This comes before the switch check, so a five-value point starting with 21 never
                // gets the "switch" suffix.
                if (point.Values.Count == 5 && point.Values[0] == 21)
                {
                    return "level5tw";
                }
                if (point.Values[0] == 7 || point.Values[0] == 18 || point.Values[0] == 20 || point.Values[0] == 21)
                {
                    rv.Append("switch");
                }
            }

            return rv.ToString();
        }


        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            Match m = s_reRobertsonDataTypeReference.Match(segData.ToString());
            if (m.Success)
            {
                // The first three values are fixed. Only the letter in parentheses varies.
                int[] values = new List<int>() { 19, 2, 0, AlphabeticNumerals.ToInteger(m.Groups["segment3"].Value) }.ToArray();
                return values;
            }
            else
            {
                return base.PointValuesFromStringData(segData);
            }
        }

        /// <summary>
        /// Matches only the exact upper-case prefix XIX.B and a lower-case letter in parentheses.
        /// Anything else goes to the base parser.
        /// </summary>
        private static readonly Regex s_reRobertsonDataTypeReference = new Regex(
            @"^XIX\.B\((?'segment3'[abc])\)$",
                RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);


		public RobertsonGrammarDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Runs Initialize on the new instance before returning it.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			RobertsonGrammarDataType rv = new RobertsonGrammarDataType(strName);
			rv.Initialize();
			return rv;
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" }; }
		}

	}
}
