/*
 * Handles three-level references: a text number, an optional letter, and an optional section
 * number. Parsing always sets slot 1, using 0 when there is no letter, so the section stays in
 * slot 2. Formatting skips a zero slot 1 to avoid an empty segment, and trailing zeros are trimmed
 * after parsing.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;


namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class HittitePrayersDataType : GrammarDrivenDataTypeBase
	{
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder output = new StringBuilder();

			var values = point.Values;
			var numValues = values.Count;

			if (numValues > 0)
			{
				output.Append(values[0].ToString());
				// A zero second value stands for a missing letter. Example: [7, 0, 2] formats as
				// "7.2".
				if ((numValues > 1) && (values[1] != 0))
				{
					output.Append('.');
					output.Append(values[1].ToLowerCaseString());
				}
				if (numValues > 2)
				{
					output.Append('.');
					output.Append(values[2].ToString());
				}
			}

			return output.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Slots are text, letter value, section. Example: "7" gives [7, 0, 0], trimmed to [7].
			int[] ret = new int[3];
			Match match = s_reStringFormatFreference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			Group group = match.Groups["text"];
			if (group.Success)
			{
				ret[0] = int.Parse(group.Value);
				Group groupLetters = match.Groups["subLetter"];
				Group groupSection = match.Groups["section"];

				if (groupLetters.Success)
				{
					ret[1] = Numerals.AlphabeticNumerals.ToInteger(groupLetters.Value);
				}
				else
				{
					// Slot 1 gets 0 whenever there is no letter, whether or not a section follows.
					ret[1] = 0;
				}

				// The section always goes to slot 2, so "7.2" keeps a zero placeholder in slot 1.
				if (groupSection.Success)
					ret[2] = int.Parse(groupSection.Value);
			}

			// We need to ignore trailing zeros in the array so the parser 
			// can properly parse references abbreviated on the left in the
			// text.
			return ret.TrimEndWhere(nValue => nValue == 0).ToArray();
		}

		public HittitePrayersDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new HittitePrayersDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
		}

		/// <summary>
		/// The letter and section groups are independent, so a section may follow the text number
		/// directly. IgnoreCase accepts uppercase letters too.
		/// </summary>
		private static readonly Regex s_reStringFormatFreference =
			new Regex(@"^(?'text'[0-9]+)(\.(?'subLetter'[a-z]+))?(\.(?'section'[0-9]+))?$",
				RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase |
				RegexOptions.IgnorePatternWhitespace);
	}
}
