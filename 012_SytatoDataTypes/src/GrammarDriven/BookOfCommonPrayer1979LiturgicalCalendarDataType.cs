using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// This datatype represents a reference to the 1979 Book of Common Prayer liturgical calendar.
	/// </summary>
	public sealed class BookOfCommonPrayer1979LiturgicalCalendarDataType : GrammarDrivenDataTypeBase
	{
		#region Constants

		/// <summary>
		/// The regular expression pattern for references to the liturgical calendar.
		/// </summary>
		private static readonly Regex s_catholicCalendarDataTypeReferencePattern = new Regex(@"^
			(?'segment1'\d+)
			(\.(?'segment2'\d+)
				(\.((?'segment3'\d+))
					(\.((?'segment4'\d+)|(?'segment5'[a-c]))
						(\.((?'segment6'\d+)|(?'segment7'[a-c]))
							(\.((?'segment8'[12])|(?'segment9'[a-c])))?
						)?
					)?
				)?
			)?$",
			RegexOptions.ExplicitCapture |
			RegexOptions.IgnorePatternWhitespace |
			RegexOptions.CultureInvariant);

		#endregion

		#region Protected Methods

		/// <summary>
		/// Determines the render case for a specific reference point.
		/// </summary>
		/// <param name="point">The reference point.</param>
		/// <returns>The rendered case string.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// Starts from the base render case and appends suffixes. The named, week and liturgy
			// tests index values[0], so the point needs at least one value.
			var sb = new StringBuilder(base.DeterminePointRenderCase(point));

			point.SaveToString();

			if (point.Values.Count > 1)
			{
				if (IsNamedReference(point.Values))
				{
					if (!HasWeekField(point.Values) && !HasLiturgyField(point.Values))
					{
						// Neither a week nor a liturgy field is present, so only the first value
						// picks the variant. For example, 20.3 gives "Named20".
						sb.Append(string.Format("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
					}
					else if (!HasLiturgyField(point.Values) || !HasWeekField(point.Values))
					{
						if (point.Values.Count == 2)
							sb.Append(string.Format("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
						else
							sb.Append(string.Format("Named{0}-{1}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture)));
					}
					else if (HasWeekField(point.Values))
					{
						// Reached only when both fields are present, so up to three leading values
						// pick the variant. For example, 9.1.1.1.3 gives "Named9-1-1".
						if (point.Values.Count == 2)
							sb.Append(string.Format("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
						else if (point.Values.Count == 3)
							sb.Append(string.Format("Named{0}-{1}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture)));
						else
							sb.Append(string.Format("Named{0}-{1}-{2}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture), point.Values[2].ToString(CultureInfo.InvariantCulture)));
					}
				}
				else if (point.Values[0] == 11)
				{
					sb.Append("Proper");
				}
			}

			// Checked outside the named and proper branches, so "Office" can follow either suffix.
			if (IsOfficeLiturgy(point.Values))
			{
				sb.Append("Office");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Converts the reference point to the format used internally.
		/// </summary>
		/// <param name="point">The reference point.</param>
		/// <returns>A string representation of the reference point.</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();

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
							sb.Append(".");
							// Each field is written as digits or as a letter by the same
							// predicates. The reader must get the same values back, so this must
							// stay in step with the regex, which accepts only a-c in letter
							// positions.
							if (HasWeekField(point.Values) || HasLiturgyField(point.Values) || IsOfficeLiturgy(point.Values))
								sb.Append(point.Values[3].ToString(CultureInfo.InvariantCulture));
							else
								sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[3]));

							if (point.Values.Count > 4)
							{
								sb.Append(".");
								if ((HasLiturgyField(point.Values) && HasWeekField(point.Values)) || IsOfficeLiturgy(point.Values))
								{
									// With both week and liturgy fields, the fifth field is
									// written as digits, and the regex reads it back through
									// segment6.
									sb.Append(point.Values[4]);
								}
								else
								{
									sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[4]));
								}

								if (point.Values.Count > 5)
								{
									sb.Append(".");

									// The regex takes only 1 or 2 as a digit sixth field
									// (segment8). Any other digit value here will not load again.
									if (IsOfficeLiturgy(point.Values))
										sb.Append(point.Values[5]);
									else
										sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[5]));
								}
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Gets the reference point values from a string representation of data in the format
		/// used internally.
		/// </summary>
		/// <param name="segData">The segment containing the string representation.</param>
		/// <returns>The values of the reference point.</returns>
		/// <exception cref="FormatException">If the data is not valid or is not of the exact format.</exception>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var values = new List<int>();
			// The pattern allows at most six values. Fields four to six are either digits or one
			// of a-c, never both, because the groups are alternatives.
			Match m = s_catholicCalendarDataTypeReferencePattern.Match(segData.ToString());

			if (!m.Success)
				throw new FormatException(Messages.InvalidLoadReferenceFormat);

			// The pattern has already checked these groups as digits. A digit run too long for an
			// int makes int.Parse throw OverflowException, not FormatException.
			values.Add(int.Parse(m.Groups["segment1"].Value));
			if (m.Groups["segment2"].Success)
			{
				values.Add(int.Parse(m.Groups["segment2"].Value));
			}
			if (m.Groups["segment3"].Success)
			{
				values.Add(int.Parse(m.Groups["segment3"].Value));
			}
			if (m.Groups["segment4"].Success)
			{
				values.Add(int.Parse(m.Groups["segment4"].Value));
			}
			else if (m.Groups["segment5"].Success)
			{
				values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment5"].Value));
			}
			if (m.Groups["segment6"].Success)
			{
				values.Add(int.Parse(m.Groups["segment6"].Value));
			}
			else if (m.Groups["segment7"].Success)
			{
				values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment7"].Value));
			}
			if (m.Groups["segment8"].Success)
			{
				values.Add(int.Parse(m.Groups["segment8"].Value));
			}
			else if (m.Groups["segment9"].Success)
			{
				values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment9"].Value));
			}

			return values.ToArray();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Determines if there is a week field in the numeric hierarchy reference point.
		/// </summary>
		/// <param name="values">The values being tested for a week field.</param>
		/// <returns>True if there is a week field.</returns>
		private static bool HasWeekField(NumericHierarchyReferencePointValueCollection values)
		{
			// Positions of the fields depend on the first value. These first values, and 11.0,
			// have no week field, so their later fields shift one place left.
			if(values[0] == 2 || values[0] == 7 || (values.Count > 1 && values[0] == 11 && values[1] == 0) || values[0] == 20 || values[0] == 21 || values[0] == 25 || values[0] == 31)
				return false;
			return true;
		}

		/// <summary>
		/// Determines if there is a liturgy field in the numeric hierarchy reference point.
		/// </summary>
		/// <param name="values">The values being tested for a liturgy field.</param>
		/// <returns>True if there is a liturgy field.</returns>
		private static bool HasLiturgyField(NumericHierarchyReferencePointValueCollection values)
		{
			// Only these fixed prefixes carry a liturgy field. The count checks keep the indexing
			// in range, and each requires at least one value after the prefix.
			if ((values.Count > 3 && values[0] == 2 && values[1] == 1 && values[2] == 1) || (values.Count > 3 && values[0] == 7 && values[1] == 1 && values[2] == 1)
				|| (values.Count > 4 && values[0] == 9 && values[1] == 1 && values[2] == 1 && values[3] == 1) 
				|| (values.Count > 4 && values[0] == 9 && values[1] == 7 && values[2] == 8 && values[3] == 1) 
				|| (values.Count > 3 && values[0] == 25)
				|| (values.Count > 3 && values[0] == 31 && values[1] == 15 && values[2] == 1)
				|| (values.Count > 3 && values[0] == 31 && values[1] == 16 && values[2] == 1)
				|| (values.Count > 3 && values[0] == 31 && values[1] == 19 && values[2] == 1)
				)
				return true;

			return false;
		}

		/// <summary>
		/// Determines if the values are for an office liturgy
		/// </summary>
		/// <param name="values">The values being tested for an office liturgy.</param>
		/// <returns>True if it is an office liturgy</returns>
		private static bool IsOfficeLiturgy(NumericHierarchyReferencePointValueCollection values)
		{
			// If the week field is present then the 4th value will be a 2 indicating that it is an office reference
			// otherwise the third value will be a 2
			return (HasWeekField(values)    && values.Count > 4 && values[3] == 2)
			    || (!HasWeekField(values)   && values.Count > 3 && values[2] == 2);
		}

		private static bool IsNamedReference(NumericHierarchyReferencePointValueCollection values)
		{
			// Prefixes that render with a "Named" variant. The shorter count checks come before
			// the indexing so that short points do not index out of range.
			if ((values.Count > 2 && values[0] == 1 && values[1] == 4 && values[2] == 24)
				|| (values.Count > 1 && values[0] == 2)
				|| (values.Count > 1 && values[0] == 3 && values[1] == 0)
				|| (values.Count > 1 && values[0] == 3 && values[1] == 10)
				|| (values.Count > 1 && values[0] == 5 && values[1] == 0)
				|| (values.Count > 1 && values[0] == 7 && values[1] != 8)
				|| (values.Count > 1 && values[0] == 9 && values[1] == 1)
				|| (values.Count > 2 && values[0] == 9 && values[1] == 6 && values[2] == 5)
				|| (values.Count > 2 && values[0] == 9 && values[1] == 7 && values[2] == 8)
				|| (values.Count > 1 && values[0] == 11 && values[1] == 0)
				|| (values.Count > 1 && values[0] == 20)
				|| (values.Count > 1 && values[0] == 21)
				|| (values.Count > 1 && values[0] == 25)
				|| (values.Count > 1 && values[0] == 31)
				)
				return true;

			return false;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the data type.
		/// </summary>
		/// <param name="strName">The name of the instance created.</param>
		public BookOfCommonPrayer1979LiturgicalCalendarDataType(string strName) : base(strName) { }

		#endregion

		#region Members

		/// <summary>
		/// The list of reference point types at the start of a range.
		/// </summary>
		protected override string[] StartHierarchy
		{
			// Six names, matching the six values the reference pattern can produce.
			get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" }; }
		}

		/// <summary>
		/// The list of reference point types at the end of a range.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" }; }
		}

		/// <summary>
		/// The grammar of the 6 levels this type holds: the numbers of a point joined by periods (as its string
		/// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
		/// by a comma or semicolon.
		/// No titles are read, so a detection finds nothing; an untitled parse scores 60.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			return GenerateNumberedLevelsGrammar(culture, parseType);
		}
		#endregion

		#region Factory

		/// <summary>
		/// Creates an instance of the data type.
		/// </summary>
		/// <param name="dtm">The data type manager that manages the data type being created.</param>
		/// <param name="strName">The name of the instance created.</param>
		/// <returns>The newly created data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new BookOfCommonPrayer1979LiturgicalCalendarDataType(strName);
			// Initialize runs only after construction has finished, so this factory returns an
			// initialized instance.
			dt.Initialize();
			return dt;
		}

		#endregion
	}
}
