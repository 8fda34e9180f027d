/*
 * Handles two-level references: a number and an optional letter segment. Parsing builds a list
 * from whichever groups matched instead of a fixed array, so no trailing zeros need trimming.
 * Formatting writes the number and, when present, a dot and the letters. The LinkedFields property
 * pairs each start field with its end field at the same level.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class HittiteLawsDataType : GrammarDrivenDataTypeBase
	{
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder output = new StringBuilder();

			NumericHierarchyReferencePointValueCollection values = point.Values;
			int numValues = values.Count;

			// values[0] is read without a count check, so the point needs at least one value.
			output.Append(values[0].ToString(System.Globalization.CultureInfo.InvariantCulture));

			if (numValues > 1)
			{
				output.Append(".");
				output.Append(values[1].ToLowerCaseString());
			}

			return output.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// A list grows only with the groups that matched. Example: "12" gives [12] and "12.b"
			// gives two values.
			var ret = new List<int>();

			Match match = s_reHittiteLawsDataTypeReference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (match.Groups["segment1"].Success)
			{
				// NumberStyles.None accepts only digits, which the regex already guarantees, so a
				// sign or spaces never reach this parse.
				ret.Add(int.Parse(match.Groups["segment1"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
			}
			// The letter is read only when its group matched; the regex lets it appear only after
			// the number.
			if (match.Groups["segment2"].Success)
				ret.Add(Numerals.AlphabeticNumerals.ToInteger(match.Groups["segment2"].Value));

			return ret.ToArray();
		}

		public HittiteLawsDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new HittiteLawsDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2" }; }
		}

		/// <summary>
		/// Fields are listed in start/end pairs, level by level, matching the order of the two
		/// hierarchies.
		/// </summary>
		protected override string[] LinkedFields
		{
			get { return new string[] { "start-field1", "end-field1", "start-field2", "end-field2" }; }
		}

		/// <summary>
		/// IgnorePatternWhitespace lets the pattern span several lines. Without IgnoreCase, only
		/// lowercase letters match, so "12.B" is rejected.
		/// </summary>
		private static readonly Regex s_reHittiteLawsDataTypeReference =
			new Regex(@"^
	(?'segment1'[0-9]+)
	(\.(?'segment2'[a-z]+))?
	$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
	}
}
