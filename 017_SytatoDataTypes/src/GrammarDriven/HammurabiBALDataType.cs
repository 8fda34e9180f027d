/*
 * Handles two-level references made of a number and an optional letter segment.
 * PointValuesFromStringData matches the text with an anchored regex, puts the number and the
 * letter value into fixed slots, and trims trailing zeros. PointToStringData writes those values
 * back with a dot between them. Create builds the instance and runs Initialize before handing it
 * out, so callers get a ready type.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class HammurabiBALDataType : GrammarDrivenDataTypeBase
	{
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder output = new StringBuilder();

			NumericHierarchyReferencePointValueCollection values = point.Values;
			int numValues = values.Count;
			if (numValues > 0)
			{
				// The first value is written as plain digits, and the second only if present, as
				// lowercase letters, matching the letter segment the regex accepts.
				output.Append(values[0].ToString());
				if (numValues > 1)
				{
					output.Append('.');
					output.Append(values[1].ToLowerCaseString());
				}
			}

			return output.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Slot 0 holds the number and slot 1 the letter value; a slot that is not filled stays
			// 0. Example: "12" gives [12, 0], trimmed to [12].
			int[] ret = new int[2];
			Match match = s_reHammurabibalgapDataTypeReference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			Group group = match.Groups["law"];
			if (group.Success)
			{
				ret[0] = int.Parse(group.Value);
				Group groupLetter = match.Groups["letter"];
				if (groupLetter.Success)
					ret[1] = Numerals.AlphabeticNumerals.ToInteger(groupLetter.Value);
			}
			// We need to ignore trailing zeros in the array so the parser
			// can properly parse references abbreviated on the left in the
			// text.
			return ret.TrimEndWhere(nValue => nValue == 0).ToArray();
		}

		public HammurabiBALDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new HammurabiBALDataType(strName);
			// Initialize runs before the instance is returned, so instances built through this
			// path are set up before use.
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
		/// The pattern is anchored at both ends, so the whole segment must match; IgnoreCase lets
		/// "12.B" match as well as "12.b".
		/// </summary>
		private static readonly Regex s_reHammurabibalgapDataTypeReference =
			new Regex(@"^(?'law'[0-9]+)(\.(?'letter'[a-z]+))?$",
				RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase |
				RegexOptions.IgnorePatternWhitespace);
	}
}
