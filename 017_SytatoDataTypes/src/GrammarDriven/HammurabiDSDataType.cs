/*
 * Handles three-level references: a section number, an optional subsection number, and an optional
 * letter sub-subsection. Parsing fills a fixed three-slot array from named regex groups and trims
 * trailing zeros. Formatting joins whichever values exist with dots. ScoreDetectResult gives a
 * lower score to grammar matches that have no third-level field on either end, so other data types
 * can outrank this one when there is no letter level.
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
	public sealed class HammurabiDSDataType : GrammarDrivenDataTypeBase
	{
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder output = new StringBuilder();

			var values = point.Values;
			var numValues = values.Count;

			if (numValues > 0)
			{
				// Each deeper level is appended only when the level above it exists, mirroring the
				// nested optional groups in the regex.
				output.Append(values[0].ToString());
				if (numValues > 1)
				{
					output.Append('.');
					output.Append(values[1].ToString());
					if (numValues > 2)
					{
						output.Append('.');
						// Only the third level is written as letters; the first two stay decimal
						// digits.
						output.Append(values[2].ToLowerCaseString());
					}
				}
			}

			return output.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Slots are section, subsection, and letter value. Example: "5.2" fills [5, 2, 0] and
			// is trimmed to [5, 2].
			int[] ret = new int[3];
			Match match = s_reStringFormatReference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			Group group = match.Groups["section"];
			if (group.Success)
			{
				ret[0] = int.Parse(group.Value);
				Group subGroup = match.Groups["subsection"];
				// Each group is read only when its parent matched, because the regex nests each
				// level inside the previous one's optional group.
				if (subGroup.Success)
				{
					ret[1] = int.Parse(subGroup.Value);
					Group subSubGroup = match.Groups["subsubsection"];
					if (subSubGroup.Success)
						ret[2] = Numerals.AlphabeticNumerals.ToInteger(subSubGroup.Value);
				}
			}
			// We need to ignore trailing zeros in the array so the parser 
			// can properly parse references abbreviated on the left in the
			// text.
			return ret.TrimEndWhere(nValue => nValue == 0).ToArray();
		}

		// This data type uses the same overall grammar format.
		// Results without a third-level field get a lower score.
		protected override int ScoreDetectResult(GrammarParsingResult result)
		{
			// Full score when start-field3 or end-field3 is present; only a result with neither
			// drops to 80.
			int nScore = 100;
			var dict = result.Fields;
			if (!dict.ContainsKey("start-field3") && !dict.ContainsKey("end-field3"))
				nScore = 80;

			return nScore;
		}

		public HammurabiDSDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new HammurabiDSDataType(strName);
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
		/// The nested optional groups mean a letter level can appear only after a subsection, so
		/// "5.a" is rejected.
		/// </summary>
		private static readonly Regex s_reStringFormatReference =
			new Regex(@"^(?'section'[0-9]+)(\.(?'subsection'[0-9]+)(\.(?'subsubsection'[a-z]+))?)?$",
				RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase |
				RegexOptions.IgnorePatternWhitespace);
	}
}
