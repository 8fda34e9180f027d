/*
 * Handles four-level references: a text number followed either by a letter with optional section
 * and subsection, or by a number with an optional section. Parsing maps both forms onto four fixed
 * slots, with slot 1 held at 0 when the numeric form is used, and trims trailing zeros. Formatting
 * skips a zero slot 1, so each form comes back in its own shape.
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
	public sealed class HittiteMythsDataType : GrammarDrivenDataTypeBase
	{
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder output = new StringBuilder();

			var values = point.Values;
			var numValues = values.Count;

			if (numValues > 0)
			{
				output.Append(values[0].ToString());
				// A zero second value marks the numeric branch, so no letter segment is written
				// and the remaining values follow the text number directly.
				if ((numValues > 1) && (values[1] != 0))
				{
					output.Append('.');
					output.Append(values[1].ToLowerCaseString());
				}
				if (numValues > 2)
				{
					output.Append('.');
					output.Append(values[2].ToString());
					// The fourth value is written only after the third, matching the nesting in
					// the regex.
					if (numValues > 3)
					{
						output.Append('.');
						output.Append(values[3].ToString());
					}
				}
			}

			return output.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Slots are text, letter value, number or section, section or subsection. Example:
			// "4.2.1" gives [4, 0, 2, 1] and formats back as "4.2.1".
			int[] ret = new int[4];
			Match match = s_reStringFormatFreference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			Group group = match.Groups["text"];
			if (group.Success)
			{
				ret[0] = int.Parse(group.Value);
				Group groupLetters = match.Groups["subLetter"];
				Group groupNumber = match.Groups["subNumber"];
				Group groupSection = match.Groups["section"];
				Group groupSubsection = match.Groups["subsection"];

				// Letter branch example: "4.b.2" fills slots 0 to 2, leaves slot 3 at 0, and the
				// trim removes it.
				if (groupLetters.Success)
				{
					ret[1] = Numerals.AlphabeticNumerals.ToInteger(groupLetters.Value);
					if (groupSection.Success)
						ret[2] = int.Parse(groupSection.Value);
					if (groupSubsection.Success)
						ret[3] = int.Parse(groupSubsection.Value);
				}
				else if (groupNumber.Success)
				{
					// In the numeric branch, everything shifts one slot right of the letter
					// branch, so the number lands in slot 2 and the section in slot 3.
					ret[1] = 0;
					ret[2] = int.Parse(groupNumber.Value);
					if (groupSection.Success)
						ret[3] = int.Parse(groupSection.Value);
				}
			}

			// We need to ignore trailing zeros in the array so the parser 
			// can properly parse references abbreviated on the left in the
			// text.
			return ret.TrimEndWhere(nValue => nValue == 0).ToArray();
		}

		public HittiteMythsDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new HittiteMythsDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
		}

		/// <summary>
		/// The two alternatives share the group name "section"; which one matched is known from
		/// whether subLetter or subNumber succeeded. Letters and digits can't overlap, so the
		/// branches never compete.
		/// </summary>
		private static readonly Regex s_reStringFormatFreference =
			new Regex(@"^(?'text'[0-9]+)(\.((?'subLetter'[a-z]+)(\.(?'section'[0-9]+)(\.(?'subsection'[0-9]+))?)?|(?'subNumber'[0-9]+)(\.(?'section'[0-9]+))?))?$",
				RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase |
				RegexOptions.IgnorePatternWhitespace);
	}
}
