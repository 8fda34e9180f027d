/*
 * Converts Catholic liturgical calendar references between dotted text and integer value lists for
 * a grammar-driven data type. PointValuesFromStringData matches the text against a regex and, past
 * the third level, may insert marker values: 1 before a number and 0 before a letter.
 * PointToStringData drops those markers again and writes each value after a 0 marker as a
 * lowercase letter. DeterminePointRenderCase adds a Named suffix to the base render case for named
 * references. Three static predicates, keyed on the leading values, decide whether a reference has
 * a week field or a liturgy field and whether it is named, and these steer all three conversions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;
using System.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class CatholicLiturgicalCalendarDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Adds a suffix built from the leading values when a reference has two or more values and
		/// is named. For example, [2,1,1,1,5] has both fields and five values, so it gets
		/// Named2-1-1. [1,5,3,4,1,6] has only a week field and six values, so it gets Named1-5.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase (point));

			string ptStr = point.SaveToString();
			if (point.Values.Count > 1 && IsNamedReference(point.Values))
			{
				// With neither field, only the first value goes into the suffix.
				if (!HasWeekField(point.Values) && !HasLiturgyField(point.Values))
				{
					sb.Append(string.Format("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
				}
				else if (!HasLiturgyField(point.Values) || !HasWeekField(point.Values))
				{
					// This branch is reached only when exactly one of the two fields is present.
					if (point.Values.Count == 2)
					{
						sb.Append(string.Format("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
					}
					else
					{
						sb.Append(string.Format("Named{0}-{1}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture)));
					}
				}
				else if (HasWeekField(point.Values))
				{
					// Both fields are present here, so up to three leading values go into the
					// suffix.
					if (point.Values.Count == 2)
					{
						sb.Append(string.Format("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
					}
					else if (point.Values.Count == 3)
					{
						sb.Append(string.Format("Named{0}-{1}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture)));
					}
					else
					{
						sb.Append(string.Format("Named{0}-{1}-{2}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture), point.Values[2].ToString(CultureInfo.InvariantCulture)));
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// The first three values are always written. Later positions may hold markers, which are
		/// skipped, and a value that follows a 0 marker is written as a lowercase letter. Example:
		/// [8,2,3,0,v] has no week or liturgy field, so the 0 is skipped and v is written as a
		/// letter, giving 8.2.3 followed by that letter.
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
						sb.Append(point.Values[2].ToString(CultureInfo.InvariantCulture));
						if (point.Values.Count > 3)
						{
							// When either field is present, the fourth value is data, not a
							// marker.
							if (HasWeekField(point.Values) || HasLiturgyField(point.Values))
							{
								sb.Append(".");
								sb.Append(point.Values[3].ToString(CultureInfo.InvariantCulture));
							}

							if (point.Values.Count > 4)
							{
								// With neither field, the fourth value was a marker that decides
								// letter or number for the fifth. With both fields, the fifth
								// value is a plain number. With exactly one field, nothing is
								// written here, because the fifth value is the marker for the
								// sixth.
								if (!HasWeekField(point.Values) && !HasLiturgyField(point.Values))
								{
									sb.Append(".");
									if (point.Values[3] == 0)
									{
										sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[4]));
									}
									else
									{
										sb.Append(point.Values[4]);
									}
								}
								else if(HasLiturgyField(point.Values) && HasWeekField(point.Values))
								{
									sb.Append(".");
									sb.Append(point.Values[4]);
								}

								if (point.Values.Count > 5)
								{
									// The fifth value is read as the marker for the sixth unless
									// both fields are present.
									if (!HasLiturgyField(point.Values) || !HasWeekField(point.Values))
									{
										sb.Append(".");
										if (point.Values[4] == 0)
										{
											sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[5]));
										}
										else
										{
											sb.Append(point.Values[5]);
										}
									}

									// The sixth value is read as the marker for the seventh in
									// every case.
									if (point.Values.Count > 6)
									{
										sb.Append(".");
										if (point.Values[5] == 0)
										{
											sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[6]));
										}
										else
										{
											sb.Append(point.Values[6]);
										}
									}
								}
							}
						}
					}
				}
			}

			return sb.ToString();
		}


		/// <summary>
		/// Accepts one to six period-separated segments. The first three must be digits, and each
		/// later one is either digits or a single letter from a to c. The pairs 4/5, 6/7 and 8/9
		/// capture those two alternatives for each position.
		/// </summary>
		private static readonly Regex s_catholicCalendarDataTypeReferencePattern = new Regex
		(@"^
			(?'segment1'\d+)
			(\.(?'segment2'\d+)
				(\.(?'segment3'\d+)
					(\.((?'segment4'\d+)|(?'segment5'[a-c]))
						(\.((?'segment6'\d+)|(?'segment7'[a-c]))
							(\.((?'segment8'\d+)|(?'segment9'[a-c])))?
						)?
					)?
				)?
			)?$",
			RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace
		);

		/// <summary>
		/// Each marker test builds a collection from the values parsed so far, so a field can start
		/// to apply partway through the parse. For 2.1.1.1.5, the prefix [2,1,1] has a week field
		/// but not yet a liturgy field, so the fourth 1 is added without a marker. [2,1,1,1] then
		/// has both fields, so 5 also follows without a marker, giving [2,1,1,1,5].
		/// PointToStringData writes that list back unchanged.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var retval = new List<int>();

			Match m = s_catholicCalendarDataTypeReferencePattern.Match(segData.ToString());
			if (!m.Success)
			{
				// Any text the pattern rejects, including empty text, fails here.
				throw new FormatException(Messages.InvalidLoadReferenceFormat);
			}

			// segment1 is always present after a match; int.Parse throws OverflowException for
			// digit runs beyond the int range.
			retval.Add(int.Parse(m.Groups["segment1"].Value));
			if (m.Groups["segment2"].Success)
			{
				retval.Add(int.Parse(m.Groups["segment2"].Value));
			}
			if (m.Groups["segment3"].Success)
			{
				retval.Add(int.Parse(m.Groups["segment3"].Value));
			}
			// With neither field, a 1 marker goes before a numeric fourth segment, so rendering
			// writes it back as a number.
			if (m.Groups["segment4"].Success)
			{
				var values = new NumericHierarchyReferencePointValueCollection(retval.ToArray());
				if (!HasWeekField(values) && !HasLiturgyField(values))
				{
					retval.Add(1);
				}
				retval.Add(int.Parse(m.Groups["segment4"].Value));
			}
			else if (m.Groups["segment5"].Success)
			{
				// With neither field, a 0 marker flags the next value as a letter, so rendering
				// writes it back in lowercase.
				var values = new NumericHierarchyReferencePointValueCollection(retval.ToArray());
				if (!HasWeekField(values) && !HasLiturgyField(values))
				{
					retval.Add(0);
				}
				retval.Add(AlphabeticNumerals.ToInteger(m.Groups["segment5"].Value));
			}
			if (m.Groups["segment6"].Success)
			{
				var values = new NumericHierarchyReferencePointValueCollection(retval.ToArray());
				// Markers are added at this level only when exactly one field is present. For
				// 1.5.3.4.6, the prefix [1,5,3,4] has only a week field, so a 1 goes before the 6,
				// giving [1,5,3,4,1,6].
				if (HasWeekField(values) != HasLiturgyField(values))
				{
					retval.Add(1);
				}
				retval.Add(int.Parse(m.Groups["segment6"].Value));
			}
			else if (m.Groups["segment7"].Success)
			{
				var values = new NumericHierarchyReferencePointValueCollection(retval.ToArray());
				if (HasWeekField(values) != HasLiturgyField(values))
				{
					retval.Add(0);
				}
				retval.Add(AlphabeticNumerals.ToInteger(m.Groups["segment7"].Value));
			}
			if (m.Groups["segment8"].Success)
			{
				// With both fields, a number in the last segment carries the marker 1; a letter
				// always carries the marker 0.
				var values = new NumericHierarchyReferencePointValueCollection(retval.ToArray());
				if (HasWeekField(values) && HasLiturgyField(values))
				{
					retval.Add(1);
				}
				retval.Add(int.Parse(m.Groups["segment8"].Value));
			}
			else if (m.Groups["segment9"].Success)
			{
				retval.Add(0);
				retval.Add(AlphabeticNumerals.ToInteger(m.Groups["segment9"].Value));
			}

			return retval.ToArray();
		}

		/// <summary>
		/// A reference lacks a week field only when its first value is 7, 8 or 20, or its first two
		/// values are 9 and 8. values[0] is read without a count check, so at least one value is
		/// needed.
		/// </summary>
		static bool HasWeekField(NumericHierarchyReferencePointValueCollection values)
		{
			if (values[0] == 7 || values[0] == 8 || (values.Count > 1 && values[0] == 9 && values[1] == 8) || values[0] == 20)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true only for the listed prefixes. Each of these needs at least three leading
		/// values, so a list of two or fewer values never counts as having a liturgy field.
		/// </summary>
		static bool HasLiturgyField(NumericHierarchyReferencePointValueCollection values)
		{
			if (
				(values.Count > 3 && values[0] == 2 && values[1] == 1 && values[2] == 1 && values[3] == 1) ||
				(values.Count > 3 && values[0] == 2 && values[1] == 4 && values[2] == 1 && values[3] == 1) ||
				(values.Count > 2 && values[0] == 7 && values[1] == 1 && values[2] == 1) ||
				(values.Count > 2 && values[0] == 7 && values[1] == 5 && values[2] == 1) ||
				(values.Count > 3 && values[0] == 9 && values[1] == 1 && values[2] == 1 && values[3] == 1) ||
				(values.Count > 3 && values[0] == 9 && values[1] == 6 && values[2] == 8 && values[3] == 1) ||
				(values.Count > 2 && values[0] == 9 && values[1] == 8 && values[2] == 1) ||
				(values.Count > 2 && values[0] == 20 && values[1] == 91 && values[2] == 1) ||
				(values.Count > 2 && values[0] == 20 && values[1] == 94 && values[2] == 1) ||
				(values.Count > 2 && values[0] == 20 && values[1] == 134 && values[2] == 1)
				)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// values[0] is read without a guard; the caller in DeterminePointRenderCase runs this only
		/// when there is more than one value.
		/// </summary>
		static bool IsNamedReference(NumericHierarchyReferencePointValueCollection values)
		{
			if (
				(values.Count > 1 && values[0] == 1 && values[1] == 5) ||
				(values[0] == 2) ||
				(values.Count > 1 && values[0] == 5 && values[1] == 0) ||
				(values[0] == 7 || values[0] == 8) ||
				(values.Count > 1 && values[0] == 9 && values[1] == 1) ||
				(values.Count > 2 && values[0] == 9 && values[1] == 6 && values[2] == 8) ||
				(values.Count > 1 && values[0] == 9 && values[1] == 8) ||
				(values.Count > 1 && values[0] == 10 && values[1] == 0) ||
				(values.Count > 1 && values[0] == 20) ||
				(values.Count > 1 && values[0] == 25)

				)
			{
				return true;
			}

			return false;
		}

		public CatholicLiturgicalCalendarDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Seven field names per end of a range, one for each hierarchy level.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7" }; }
		}

		/// <summary>
		/// The grammar of the 7 levels this type holds: the numbers of a point joined by periods (as its string
		/// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
		/// by a comma or semicolon.
		/// No titles are read, so a detection finds nothing; an untitled parse scores 60.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			return GenerateNumberedLevelsGrammar(culture, parseType);
		}

		/// <summary>
		/// Initialize runs before the instance is returned; using the constructor alone skips that
		/// step.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			CatholicLiturgicalCalendarDataType retval = new CatholicLiturgicalCalendarDataType(strName);
			retval.Initialize();
			return retval;
		}
	}
}
