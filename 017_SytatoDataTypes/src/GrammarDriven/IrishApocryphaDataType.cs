/*
 * Converts references of up to three dot-separated parts between text and an integer array, and
 * derives render and parse-context names from those values. After the first number, index 1 holds
 * a flag set by PointValuesFromStringData: 0 for a numeric second part, 1 for a letter second
 * part, and 2 when both the second and third parts are numeric. PointToStringData reads this flag
 * to choose digits or lowercase letters for the later parts. DeterminePointRenderCase and
 * DetermineParseContextType give a flag of 2, or a first value of 19, their own "rom" names.
 * DetermineParseContextType also marks flag 1 with "let-". Create runs Initialize on each new
 * instance before returning it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class IrishApocryphaDataType : GrammarDrivenDataTypeBase
	{
		#region Overrides
		
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));
			// When the first value is 19 or the flag is 2, the base case is replaced rather than
			// extended. A three-value point gets "level3rom" and any other count "level4rom", so
			// [5, 2, 3, 7] gives "level4rom".
			if ((point.Values.Count > 1) && (point.Values[0] == 19 || point.Values[1] == 2))
			{
				if (point.Values.Count == 3)
					return "level3rom";
				return "level4rom";
			}
			return sb.ToString();
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection list = point.Values;
			int count = list.Count;
			if (count > 0)
			{
				sb.Append(list[0].ToString(CultureInfo.InvariantCulture));
				// A two-value point prints only its first value, because index 1 is a flag and the
				// part it describes sits at index 2.
				if (count > 2)
				{
					// Flags 0 and 2 mean the second part was a number and flag 1 means letters;
					// any other flag writes nothing for this part.
					if (list[1] == 0 || list[1] == 2)
					{
						sb.Append(".");
						sb.Append(list[2].ToString(CultureInfo.InvariantCulture));
					}
					else if (point.Values[1] == 1)
					{
						sb.Append(".");
						sb.Append(list[2].ToLowerCaseString());
					}
					if (count > 3)
					{
						// Flags 1 and 2 write the third part as digits, so [5, 1, L, 4] renders
						// the letters of L followed by ".4". Flag 0 writes it as letters, as in
						// "5.3.b".
						if (list[1] == 1 || list[1] == 2)
						{
							sb.Append(".");
							sb.Append(list[3].ToString(CultureInfo.InvariantCulture));
						}
						else if (point.Values[1] == 0)
						{
							sb.Append(".");
							sb.Append(list[3].ToLowerCaseString());
						}
					}
				}
			}
			return sb.ToString();
		}

		#endregion
	

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> values = new List<int>();
			Match match = s_reIrishApocryphaDataTypeReference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (match.Groups["segment1"].Success) values.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if (match.Groups["segment2number"].Success)
			{
				values.Add(0);
				values.Add(int.Parse(match.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment2letter"].Success)
			{
				values.Add(1);
				values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2letter"].Value));
			}
			// A numeric third part after a numeric second part rewrites the flag at index 1 from 0
			// to 2, so "5.3.7" gives [5, 2, 3, 7]. "5.3.b" keeps flag 0 and gives [5, 0, 3,
			// AlphabeticNumerals.ToInteger("b")]. The third part gets no flag of its own.
			if (match.Groups["segment3number"].Success)
			{
				if (match.Groups["segment2number"].Success) values[1] = 2;
				values.Add(int.Parse(match.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment3letter"].Success)
			{
				values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3letter"].Value));
			}
			
			return values.ToArray();
		}

		protected override string DetermineParseContextType(object context)
		{
			NumericHierarchyReference reference = context as NumericHierarchyReference;
			// A context that is not a NumericHierarchyReference goes straight to the base name.
			if (reference == null) return base.DetermineParseContextType(context);

			NumericHierarchyReferencePointValueCollection endvalues = reference.EndPoint.Values;
			if (endvalues.Count > 1)
			{
				// Only the end point's values are examined. The "rom-" test comes first, so an end
				// point starting with 19 gets "rom-" even when its flag is 1.
				if ((endvalues.ToArray()[0] == 19) || (endvalues.ToArray()[1] == 2))
				{
					return "rom-" + base.DetermineParseContextType(context);
				}
			}

			if (endvalues.Count > 1)
			{
				if (endvalues.ToArray()[1] == 1)
				{
					return "let-" + base.DetermineParseContextType(context);
				}
			}
			return base.DetermineParseContextType(context);
		}

		/// <summary>
		/// Initializes a new instance of the IrishApocryphaDataType class
		/// with the specified name.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>
		public IrishApocryphaDataType(string strName) : base(strName) { }

		/// <summary>
		/// Creates and initializes a new instance of this data type.
		/// </summary>
		/// <returns>A new instance of this data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			IrishApocryphaDataType me = new IrishApocryphaDataType(strName);
			me.Initialize();
			return me;
		}
		#region Profile
		/// <summary>
		/// Four names, matching the longest array the parser produces, such as [5, 2, 3, 7].
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };
			}
		}
		protected override string[] LinkedFields
		{
			get
			{
				return new string[] {"start-field1", "end-field1"};
			}
		}

		#endregion

		#region Regex patterns

		//Ascending from Front: Manuscript(Division == 19 or 2)  Book?.Chapter.Verse   ex: Macal.28.5
		//                      Translation(Division == 1)  Book.Verse								ex: Margal.2.19	
		//                      Translation (Division == 0 or 2)  Book?.Chapter.Verse   ex: Laisc.2.19 and Laisc.2
		private static readonly Regex s_reIrishApocryphaDataTypeReference = new Regex(@"^
(?'segment1'[0-9]+)
(
	\.
    (
		(?'segment2number'[0-9]+)
		|
		(?'segment2letter'[a-z]+)
	)
	(
		\.
		(
			(?'segment3number'[0-9]+)
			|
			(?'segment3letter'[a-z]+)
		)
	)?
)?
$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

		#endregion
	}
}
