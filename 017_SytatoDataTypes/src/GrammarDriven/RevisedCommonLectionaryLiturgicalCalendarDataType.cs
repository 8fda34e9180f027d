/*
 * Converts calendar reference points, each a list of up to five integers, between dotted text and
 * integer values, and picks a render-case name for each point. PointValuesFromStringData parses
 * text such as "9.1.4.2.b" with one regular expression: digit segments become integers, and single
 * letters a to c become integers through AlphabeticNumerals. PointToStringData writes the values
 * back, choosing digits or lower-case letters for some segments. The private predicates
 * HasWeekField, HasLiturgyField and IsNamedReference classify a point by its leading values and
 * drive both the render case and the text form, so changing one predicate changes both outputs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using Wintellect.PowerCollections;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.Diagnostics;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class RevisedCommonLectionaryLiturgicalCalendarDataType : GrammarDrivenDataTypeBase
	{
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder rv = new StringBuilder(base.DeterminePointRenderCase(point));
            DataTypeReference dtr = (DataTypeReference)point;
            string s = dtr.SaveToString();

            // A single-value point keeps the base render case unchanged.
            if (point.Values.Count > 1)
            {
                // Check for a named entry
                if (IsNamedReference(point.Values))
                {
                    // HasWeekField is false only when the first value is 2 or 20.
                    if (!HasWeekField(point.Values) && !HasLiturgyField(point.Values))
                    {
                        // R.1
                        rv.Append(StringUtility.FormatInvariant("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
                    }
                    else if (!HasLiturgyField(point.Values) || !HasWeekField(point.Values))
                    {
                        // R.2
                        if (point.Values.Count == 2)
                            rv.Append(StringUtility.FormatInvariant("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
                        else
                            rv.Append(StringUtility.FormatInvariant("Named{0}-{1}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture)));
                    }
                    else if (HasWeekField(point.Values))
                    {
                        // R.3
                        if (point.Values.Count == 2)
                            rv.Append(StringUtility.FormatInvariant("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
                        else if (point.Values.Count == 3)
                            rv.Append(StringUtility.FormatInvariant("Named{0}-{1}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture)));
                        else
                            rv.Append(StringUtility.FormatInvariant("Named{0}-{1}-{2}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture), point.Values[2].ToString(CultureInfo.InvariantCulture)));
                    }
                }
                else if (point.Values[0] == 11)
                {
                    // R.4
                    rv.Append("Proper");
                }
            }
            return rv.ToString();
        }

		/// <summary>
		/// Joins the values with dots and returns an empty string when there are no values. The
		/// first two values are always written as digits and the fifth as a lower-case letter. The
		/// third value is written as digits when the point has a week or liturgy field, and the
		/// fourth only when it has both. Otherwise AlphabeticNumerals writes a letter.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();

            if (point.Values.Count > 0)
            {
                sb.Append(point.Values[0].ToString(CultureInfo.InvariantCulture));
                if (point.Values.Count > 1)
                {
                    sb.Append(".");
                    sb.Append(point.Values[1].ToString(CultureInfo.InvariantCulture));
                    if (point.Values.Count > 2)
                    {
                        sb.Append(".");
                        if (HasWeekField(point.Values) || HasLiturgyField(point.Values))
                        {
                            sb.Append(point.Values[2].ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[2]));
                        }
                        if (point.Values.Count > 3)
                        {
                            sb.Append(".");
                            if (HasLiturgyField(point.Values) && HasWeekField(point.Values))
                            {
                                sb.Append(point.Values[3]);
                            }
                            else
                            {
                                sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[3]));
                            }
                            if (point.Values.Count > 4)
                            {
                                sb.Append(".");
                                sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[4]));
                            }
                        }
                    }
                }
            }

			return sb.ToString();
		}

		/// <summary>
		/// Builds the value list in segment order. The regex only lets a later segment match when
		/// all earlier ones matched, so the list never has gaps. Text that does not match throws
		/// FormatException. A digit run too large for int makes int.Parse throw OverflowException.
		/// Segments three and four accept digits or a letter, whatever the predicates that
		/// PointToStringData consults would choose.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
            List<int> rv = new List<int>();

            Match m = s_catholicCalendarDataTypeReferencePattern.Match(segData.ToString());
            if (!m.Success)
            {
                throw new FormatException(Messages.InvalidLoadReferenceFormat);
            }

            // Mandatory value
            rv.Add(int.Parse(m.Groups["segment1"].Value));

            // Optional segment, but if it is there, it MUST be a number.
            if (m.Groups["segment2"].Success)
            {
                rv.Add(int.Parse(m.Groups["segment2"].Value));
            }

            // Optional that can be a number or only one alphabetic
            if (m.Groups["segment3"].Success)
            {
                rv.Add(int.Parse(m.Groups["segment3"].Value));
            }
            else if (m.Groups["segment4"].Success)
            {
                rv.Add(AlphabeticNumerals.ToInteger(m.Groups["segment4"].Value));
            }

            // Optional that can be a number or only one alphabetic
            if (m.Groups["segment5"].Success)
            {
                rv.Add(int.Parse(m.Groups["segment5"].Value));
            }
            else if (m.Groups["segment6"].Success)
            {
                rv.Add(AlphabeticNumerals.ToInteger(m.Groups["segment6"].Value));
            }

            // Optional that can only be one alphabetic
            if (m.Groups["segment7"].Success)
            {
                rv.Add(AlphabeticNumerals.ToInteger(m.Groups["segment7"].Value));
            }

            return rv.ToArray();
		}

        /// <summary>
        /// The pattern is anchored at both ends, and its layout whitespace is ignored. Only the
        /// named groups capture. Letters are limited to lower-case a to c, so "5.6.A" fails. Each
        /// nested optional group needs the one before it, so "5.6.4.2.b" matches but "5.a" does
        /// not.
        /// </summary>
        private static readonly Regex s_catholicCalendarDataTypeReferencePattern = new Regex(
            @"^
			(?'segment1'\d+)
			(\.(?'segment2'\d+)
				(\.((?'segment3'\d+)|(?'segment4'[a-c]))
					(\.((?'segment5'\d+)|(?'segment6'[a-c]))
						(\.(?'segment7'[a-c]))?
					)?
				)?
			)?$",
            RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant
        );

		/// <summary>
		/// Reads values[0], so values must not be empty.
		/// </summary>
		private static Boolean HasWeekField(NumericHierarchyReferencePointValueCollection values)
		{
			return values[0] != 2 && values[0] != 20;
		}

		/// <summary>
		/// Each Count check comes before its indexing, and &amp;&amp; short-circuits, so short
		/// lists return false instead of throwing. Matches 2.1 and 2.9 with at least three values,
		/// and 5.6.4 and 9.1.4 with at least four.
		/// </summary>
		private static Boolean HasLiturgyField(NumericHierarchyReferencePointValueCollection values)
		{
			return (values.Count > 2 && values[0] == 2 && values[1] == 1) ||
				(values.Count > 2 && values[0] == 2 && values[1] == 9) ||
				(values.Count > 3 && values[0] == 5 && values[1] == 6 && values[2] == 4) ||
				(values.Count > 3 && values[0] == 9 && values[1] == 1 && values[2] == 4);
		}

		/// <summary>
		/// Every case needs at least two values, so a one-value point is never named. The Count
		/// guards stop short lists from being indexed out of range.
		/// </summary>
		private static Boolean IsNamedReference(NumericHierarchyReferencePointValueCollection values)
		{
			return (values.Count > 1 && values[0] == 1 && values[1] == 5) ||
				(values.Count > 1 && values[0] == 2) ||
				(values.Count > 1 && values[0] == 3 && values[1] == 0) ||
				(values.Count > 1 && values[0] == 3 && values[1] == 1) ||
				(values.Count > 1 && values[0] == 3 && values[1] == 10) ||
				(values.Count > 2 && values[0] == 5 && values[1] == 1 && values[2] == 0) ||
				(values.Count > 2 && values[0] == 5 && values[1] == 6) ||
				(values.Count > 1 && values[0] == 5 && values[1] == 7) ||
				(values.Count > 2 && values[0] == 9 && values[1] == 1) ||
				(values.Count > 2 && values[0] == 9 && values[1] == 7 && values[2] == 1) ||
				(values.Count > 1 && values[0] == 9 && values[1] == 8) ||
				(values.Count > 1 && values[0] == 11 && values[1] == 0) ||
				(values.Count > 1 && values[0] == 11 && values[1] == 29) ||
				(values.Count > 1 && values[0] == 20);
		}


		public RevisedCommonLectionaryLiturgicalCalendarDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Runs Initialize on the new instance before returning it.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			RevisedCommonLectionaryLiturgicalCalendarDataType rv = new RevisedCommonLectionaryLiturgicalCalendarDataType(strName);
			rv.Initialize();
			return rv;
		}

		/// <summary>
		/// Five start field names, one for each value the parser can produce.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
		}

		/// <summary>
		/// End field names follow the same five-level order as StartHierarchy.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
		}

	}
}
