/*
 * Converts references of up to four dot-separated parts between text and a flat integer array.
 * Every part after the first is stored as a flag/value pair, with 0 for a number and 1 for
 * letters. The second part decides the shape: when it is a number, the third and fourth parts may
 * each be a number or letters; when it is letters, the parts after it must be numbers.
 * PointValuesFromStringData builds the pairs from the named groups of the static pattern.
 * PointToStringData reads the flags back to choose digits or lowercase letters. Create runs
 * Initialize on each new instance before returning it.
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
	public sealed class IntrotoAkkadianDataType : GrammarDrivenDataTypeBase
	{
		#region Overrides
		
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection list = point.Values;
			int count = list.Count;
			sb.Append(list[0].ToString(CultureInfo.InvariantCulture));

			// A count of 2 is skipped because a part is written only when both its flag and its
			// value are present; a full four-part reference has 7 values.
			if (count > 2)
			{
				sb.Append(".");

				// Flag 0 marks a numeric second part, and the later pairs' own flags then decide
				// digits or letters. For example, [2, 0, 4, 1, L, 0, 3] renders "2.4", then "."
				// and L as lowercase letters, then ".3".
				if (list[1] == 0)
				{
					sb.Append(list[2].ToString(CultureInfo.InvariantCulture));
					if (count > 4)
					{
						sb.Append(".");

						if (list[3] == 0)
						{
							sb.Append(list[4].ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							sb.Append(list[4].ToLowerCaseString());
						}

						if (count > 6)
						{
							sb.Append(".");

							if (list[5] == 0)
							{
								sb.Append(list[6].ToString(CultureInfo.InvariantCulture));
							}
							else
							{
								sb.Append(list[6].ToLowerCaseString());
							}
						}
					}
				}
				else
				{
					// The letter branch does not read the flags at indexes 3 and 5. The parser
					// stores only 0 there, so the values at indexes 4 and 6 are written as digits.
					sb.Append(list[2].ToLowerCaseString());
					if (count > 4)
					{
						sb.Append(".");
						sb.Append(list[4].ToString(CultureInfo.InvariantCulture));

						if (count > 6)
						{
							sb.Append(".");
							sb.Append(list[6].ToString(CultureInfo.InvariantCulture));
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
			Match match = s_reIntrotoAkkadianDataTypeReference.Match(segData.ToString());
			// The anchored pattern must match the whole text; otherwise a FormatException quoting
			// segData.Owner is thrown.
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (match.Groups["segment1"].Success) values.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			// A numeric second part adds a 0 flag and its value, then up to two more pairs. So
			// "2.4.a.3" gives [2, 0, 4, 1, AlphabeticNumerals.ToInteger("a"), 0, 3].
			if (match.Groups["segment3number"].Success)
			{
				values.Add(0);
				values.Add(int.Parse(match.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				
				if (match.Groups["segment5number"].Success)
				{
					values.Add(0);
					values.Add(int.Parse(match.Groups["segment5number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));						
				}
				else if (match.Groups["segment5letter"].Success)
				{
					values.Add(1);
					values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment5letter"].Value));
				}

				if (match.Groups["segment7number"].Success)
				{
					values.Add(0);
					values.Add(int.Parse(match.Groups["segment7number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));						
				}
				else if (match.Groups["segment7letter"].Success)
				{
					values.Add(1);
					values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment7letter"].Value));
				}
			}
			else if (match.Groups["segment3letter"].Success)
			{
				// A letter second part adds flag 1 and the letters' integer. The numeric parts
				// that follow each get a 0 flag, so they keep the same positions as in the numeric
				// branch.
				values.Add(1);
				values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3letter"].Value));

				if (match.Groups["segment4"].Success)
				{
					values.Add(0);
					values.Add(int.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}

				if (match.Groups["segment5"].Success)
				{
					values.Add(0);
					values.Add(int.Parse(match.Groups["segment5"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
			}

			return values.ToArray();
		}

		/// <summary>
		/// Initializes a new instance of the IntrotoAkkadianDataType class
		/// with the specified name.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>
		public IntrotoAkkadianDataType(string strName) : base(strName) { }

		/// <summary>
		/// Creates and initializes a new instance of this data type.
		/// </summary>
		/// <returns>A new instance of this data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			IntrotoAkkadianDataType me = new IntrotoAkkadianDataType(strName);
			me.Initialize();
			return me;
		}
		#region Profile
		protected override string[] StartHierarchy
		{
			get
			{
				// Seven names, matching the seven values of a full four-part reference.
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7" };
			}
		}

		#endregion

		#region Regex patterns

		private static readonly Regex s_reIntrotoAkkadianDataTypeReference = new Regex(@"^
	(?'segment1'[0-9]+)
	(\.
		(
			((?'segment3number'[0-9]+)
				(\.
					((?'segment5number'[0-9]+)
					|
					(?'segment5letter'[a-z]+))
					(\.
						(
							(?'segment7number'[0-9]+)
						|
							(?'segment7letter'[a-z]+)
						)
					)?
				)?
			)
			|
			((?'segment3letter'[a-z]+)
				(\.
					(?'segment4'[0-9]+)
					(\.
						(?'segment5'[0-9]+)
					)?
				)?
			)?
		)?
	)?
	$"
			, RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

		#endregion
	}
}
