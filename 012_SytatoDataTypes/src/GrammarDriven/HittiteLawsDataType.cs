/*
 * Converts references to sections and lettered subsections of the Hittite Laws between a compact
 * stored string such as "12.b" and integer point values, and builds a grammar for references
 * written in free text. PointValuesFromStringData and PointToStringData map between the stored
 * string and one or two values (section number, then subsection letter). GenerateGrammar collects
 * named grammar elements in one dictionary, creating non-terminals on first use so a rule can name
 * an element defined further down. Parsed results are tagged with the field names listed in
 * StartHierarchy, EndHierarchy and LinkedFields, so those lists and the AsField tags must use the
 * same strings.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using System.Globalization;

using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Globalization;

using Sytato.DataTypes.Grammar;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Data type for references to sections and subsections of the Hittite Laws.
	/// </summary>
	public sealed class HittiteLawsDataType : GrammarDrivenDataTypeBase
	{

		#region Constants
		/// <summary>
		/// Anchored pattern for the stored form: one or more digits, then optionally a dot and
		/// lowercase letters. "12" and "12.b" match, while "12.B" and "12." fail because there is
		/// no IgnoreCase flag and the dot needs letters after it. ExplicitCapture keeps only the
		/// two named groups.
		/// </summary>
		static readonly Regex s_reHittiteLawsDataTypeReference = new Regex(@"^
			(?'segment1'[0-9]+)
			(\.(?'segment2'[a-z]+))?
			$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
		#endregion

		#region Overrides
		/// <summary>
		/// Writes the first value as an invariant decimal and, if a second exists, appends a dot
		/// and its lowercase letter form. Values after the second are not written. values[0] is
		/// read unconditionally, so the point must hold at least one value.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();
			var values = point.Values;
			int cValues = values.Count;

			sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
			if (cValues > 1) {
				sb.Append(".");
				sb.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Reverses PointToStringData: "12.b" yields 12 followed by
		/// AlphabeticNumerals.ToInteger("b"). A string that fails the pattern throws
		/// FormatException quoting segData.Owner rather than the segment alone.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var rgVal = new List<int>();
			var match = s_reHittiteLawsDataTypeReference.Match(segData.ToString());

			if (!match.Success)
				throw new FormatException( StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner ) );

			// segment1 is required by the pattern, so it is present on every successful match.
			// NumberStyles.None accepts digits only, and a digit run too large for Int32 throws
			// OverflowException.
			if (match.Groups["segment1"].Success)
				rgVal.Add(Int32.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment2"].Success)
				rgVal.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2"].Value));

			return rgVal.ToArray();
		}
		#endregion

		public HittiteLawsDataType(string strName)
			: base(strName)
		{
		}

		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1", "start-field2" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1", "end-field2" };
			}
		}

		protected override string[] LinkedFields
		{
			get
			{
				return new[] { "start-field1", "end-field1", "start-field2", "end-field2" };
			}
		}

		/// <summary>
		/// Builds the instance and runs the base class's Initialize on it before returning it.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var hl = new HittiteLawsDataType(strName);
			hl.Initialize();
			return hl;
		}

		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			#region Element Definitions
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Looks a name up and, if it is absent, stores a new NonTerminal under it. This is why
			// "section-ending", "subsection-range" and others can be referenced before their own
			// productions are added.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// The as-cast returns null for any entry that is not a NonTerminal, so this helper is
			// only applied to names the grammar builds itself.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// Shared token elements from the base class, registered under the names the
			// productions below use.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches a thousands-grouped number: one or two digits, a comma, then three digits.
			// The value is the first part times 1000 plus the third, e.g. "1,234" gives 1*1000+234
			// = 1234. The Original text is rebuilt by concatenating every part, the comma
			// included.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list =>
				{
					return new GrammarParsingResult(list.Aggregate("", ( str, result ) => str + result.Original))
					{
						NumberStyle = NumberStyle.Arabic,
						NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
					};
				},
					new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
							str => Regex.IsMatch(str, @"[0-9]{1,2}")
						),
					MatchString(",", culture, parseType),
					new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
							str => Regex.IsMatch(str, @"[0-9]{3}")
						)));
			} ));
			// The data type's name, drawn from the title table's "name" column; the "title"
			// non-terminal wraps it.
			dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
			#endregion

			#region Grammar Definition
			#region Element Definition
			{
				// Accepts any Unicode dash punctuation (\p{Pd}), not just the hyphen, with
				// optional whitespace on either side.
				var prod = CreateProduction(
					//Whitespace, dash, whitespace
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchRegex(@"\p{Pd}"),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
				fnGetNonTerminal("dash").AddProduction(prod);

				prod = CreateProduction(
					//Whitespace, period, whitespace
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(".", culture, parseType),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
				fnGetNonTerminal("period").AddProduction(prod);

				//Whitespace, semicolon, whitespace
				prod = CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(";", culture, parseType),
					fnGetElement("ws")
				);
				// Unlike dash and period, the two list separators do not wrap their trailing
				// whitespace in AsOptional.
				fnGetNonTerminal("semicolon-ws").AddProduction(prod);

				prod = CreateProduction(
					//Whitespace, comma, whitespace
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(",", culture, parseType),
					fnGetElement("ws")
				);
				fnGetNonTerminal("comma-ws").AddProduction(prod);

				//Field 2
				prod = CreateProduction(
					fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))
				);
				// A subsection letter may be upper or lower case, and either form is tagged
				// start-field2.
				fnGetNonTerminal("start-subsection").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))
				);
				fnGetNonTerminal("start-subsection").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))
				);
				fnGetNonTerminal("end-subsection").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))
				);
				fnGetNonTerminal("end-subsection").AddProduction(prod);

				//Field 1
				prod = CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
				);
				// Section numbers are plain Arabic numbers tagged start-field1, and end-section
				// tags the same token end-field1.
				fnGetNonTerminal("start-section").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
				);
				fnGetNonTerminal("end-section").AddProduction(prod);

				//Title
				prod = CreateProduction(
					fnGetElement("datatype-name")
				);
				fnGetNonTerminal("title").AddProduction(prod);
			}
			#endregion

			#region Semantics Definition
			{
				var prod = CreateProduction(
					fnGetElement("comma-ws")
				);
				// Items in a list may be separated by either a comma or a semicolon.
				fnGetNonTerminal("list-sep").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("semicolon-ws")
				);
				fnGetNonTerminal("list-sep").AddProduction(prod);

				//Field-1 separator
				prod = CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
				// Section and subsection are joined by optional whitespace alone, so a section
				// number directly followed by a letter, such as "12b", forms one reference.
				fnGetNonTerminal("section-subsection-sep").AddProduction(prod);

				//Title/Field-1 separator
				prod = CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString("§", culture, parseType).AsOptional(GrammarParsingResult.Empty),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
				// The § sign and the whitespace around it are all optional, so the title may be
				// followed directly by the section number.
				fnGetNonTerminal("title-section-sep").AddProduction(prod);

				//Section endings
				prod = CreateProduction(
					fnGetElement("section-ending")
				);
				// An anchored ending restates a section number, with or without the title, instead
				// of giving only a letter.
				fnGetNonTerminal("anchored-ending").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("title-ending")
				);
				fnGetNonTerminal("anchored-ending").AddProduction(prod);

				//Section ranges
				prod = CreateProduction(
					fnGetElement("section-range")
				);
				fnGetNonTerminal("anchored-range").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("title-range")
				);
				fnGetNonTerminal("anchored-range").AddProduction(prod);

				//Next
				prod = CreateProduction(
					fnGetElement("anchored-range")
				);
				// After a list separator inside subsections, the next item may be either a fully
				// anchored range or another bare subsection range.
				fnGetNonTerminal("next-subsection").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("subsection-range")
				);
				fnGetNonTerminal("next-subsection").AddProduction(prod);

				//Field-2 linkages
				if (parseType != ParseType.Syntax)
				{
					// List chaining is only built when parseType is not Syntax. The item after the
					// separator is marked with AsNext, and ValidateSequence checks the first item
					// alone and then the combined result.
					prod = CreateProduction(
						fnGetElement("end-subsection").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine,
										fnGetElement("next-subsection").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
					fnGetNonTerminal("subsection-ending-asc").AddProduction(prod);
				}

				prod = CreateProduction(
					fnGetElement("end-subsection")
				);
				fnGetNonTerminal("subsection-ending-asc").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("anchored-ending")
				);
				fnGetNonTerminal("subsection-ending").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("subsection-ending-asc")
				);
				fnGetNonTerminal("subsection-ending").AddProduction(prod);

				if (parseType != ParseType.Syntax)
				{
					prod = CreateProduction(
						fnGetElement("start-subsection").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine,
										fnGetElement("next-subsection").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
					fnGetNonTerminal("subsection-asc").AddProduction(prod);
				}

				// A start letter may be followed by a dash and an ending, e.g. "b-d", or by an
				// ending that moves on to another section.
				prod = CreateProduction(
					fnGetElement("start-subsection"), fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("subsection-ending")).AsOptional(GrammarParsingResult.Empty)
				);
				fnGetNonTerminal("subsection-asc").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("subsection-asc").Validate(ValidateRange).Validate(ValidateRange)
				);
				fnGetNonTerminal("subsection-range").AddProduction(prod);

				//Field-1 linkages
				if (parseType != ParseType.Syntax)
				{
					prod = CreateProduction(
						fnGetElement("end-section").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine,
										fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
					fnGetNonTerminal("section-ending-asc").AddProduction(prod);
				}

				// An end section may carry its own subsection after the separator, as in the "14c"
				// of "12-14c".
				prod = CreateProduction(
					fnGetElement("end-section"), fnGetElement("section-subsection-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("subsection-ending-asc")).AsOptional(GrammarParsingResult.Empty)
				);
				fnGetNonTerminal("section-ending-asc").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("section-ending-asc")
				);
				fnGetNonTerminal("section-ending").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("dash"),
					fnGetElement("anchored-ending")
				);
				// After a start section comes either a dash and an anchored ending ("12-14") or a
				// subsection, which can itself open a letter range.
				fnGetNonTerminal("section-cont").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("section-subsection-sep"),
					fnGetElement("subsection-asc")
				);
				fnGetNonTerminal("section-cont").AddProduction(prod);

				if (parseType != ParseType.Syntax)
				{
					prod = CreateProduction(
						fnGetElement("start-section").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine,
										fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
					fnGetNonTerminal("section-asc").AddProduction(prod);
				}

				prod = CreateProduction(
					fnGetElement("start-section"), fnGetElement("section-cont").AsOptional(GrammarParsingResult.Empty)
				);
				fnGetNonTerminal("section-asc").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("section-asc").Validate(ValidateRange).Validate(ValidateRange)
				);
				fnGetNonTerminal("section-range").AddProduction(prod);

				//Title endings
				prod = CreateProduction(
					fnGetElement("title"),
					fnGetElement("title-section-sep"),
					fnGetElement("section-ending-asc")
				);
				// A range ending may restate the full title, optional § and section.
				fnGetNonTerminal("title-ending").AddProduction(prod);

				//Title ranges
				prod = CreateProduction(
					fnGetElement("title").Validate(ValidateRange)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-section-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("section-asc"))
						.Validate(ValidateRange)
				);
				fnGetNonTerminal("title-range").AddProduction(prod);

				//Top-level detect
				prod = CreateProduction(
					fnGetElement("title-range")
				);
				// Detection only accepts title-range, so free text is recognized only when the
				// data type's name comes first.
				fnGetNonTerminal("detect").AddProduction(prod);
			}
			#endregion

			#region Top-level Tokens and Productions
			{
				// This overload can return null, and then bare section ranges are not added to
				// "parse". The title-range production below is added in every case.
				Production<string, GrammarParsingResult> prod = CreateProduction(parseType, 60, 60, null, fnGetElement("section-range"));
				if (prod != null)
					fnGetNonTerminal("parse").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("title-range")
				);
				fnGetNonTerminal("parse").AddProduction(prod);

				#region parse-level1
				prod = CreateProduction(
					fnGetElement("anchored-range")
				);
				// parse-level1 also accepts a range anchored by a section number with no title.
				fnGetNonTerminal("parse-level1").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("parse")
				);
				fnGetNonTerminal("parse-level1").AddProduction(prod);
				#endregion parse-level1
				#region parse-level2
				prod = CreateProduction(
					fnGetElement("anchored-range")
				);
				// parse-level2 additionally accepts a bare subsection range such as "b-c".
				fnGetNonTerminal("parse-level2").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("subsection-range")
				);
				fnGetNonTerminal("parse-level2").AddProduction(prod);

				prod = CreateProduction(
					fnGetElement("parse")
				);
				fnGetNonTerminal("parse-level2").AddProduction(prod);
				#endregion parse-level2
				#region parse-none
				prod = CreateProduction(
					fnGetElement("parse")
				);
				fnGetNonTerminal("parse-none").AddProduction(prod);
				#endregion parse-none

				prod = CreateProduction(
					fnGetElement("parse-none")
				);
				// The root element uses parse-none, which accepts only what "parse" accepts.
				fnGetNonTerminal("parse-data-type").AddProduction(prod);
			}
			#endregion
			#endregion
			// The dictionary holds the base tokens plus every non-terminal that fnGetElement
			// created along the way.
			return dictElements;
		}
	}
}
