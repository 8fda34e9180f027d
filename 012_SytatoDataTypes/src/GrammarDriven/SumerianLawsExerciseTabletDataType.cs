/*
 * Defines a grammar-driven data type whose parser recognises references made of a title word, a
 * section word and Arabic or colophon-table numbers, written as single values, ranges and lists.
 * GenerateGrammar builds a name-keyed table of grammar elements: shared terminals are registered
 * first, then non-terminals are created on first mention and filled with alternative productions.
 * The top-level entries (detect, parse-none, parse-data-type, parse-level0, parse-level1) route to
 * title-anchored and section-anchored ranges. Parsed numbers are tagged as start-field1 or
 * end-field1, which match the single-level StartHierarchy and EndHierarchy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class SumerianLawsExerciseTabletDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Points whose first value is 11 get "colophon" appended to the base render case, so they
		/// can render differently; e.g. values [11, 2] give base case plus "colophon". An empty
		/// Values list is checked first, so it never indexes past the end and falls back to the
		/// base case.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			if (point.Values.Count > 0 && point.Values[0] == 11)
				return base.DeterminePointRenderCase(point) + "colophon";
			else
				return base.DeterminePointRenderCase(point);
		}

		public SumerianLawsExerciseTabletDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// A single level named start-field1; the start-Section-default productions tag their
		/// numbers with exactly this name.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1" };
			}
		}

		/// <summary>
		/// A single level named end-field1, matching the tag applied by the end-Section-default
		/// productions.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1" };
			}
		}

		/// <summary>
		/// Factory that builds the instance and runs Initialize before returning it; the dtm
		/// argument is not used here.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			SumerianLawsExerciseTabletDataType dataType = new SumerianLawsExerciseTabletDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <summary>
		/// Builds the whole grammar for one culture and parse type and returns every named element,
		/// predefined and generated, in a single dictionary.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Sytato.Globalization.Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Looks up an element by name, creating and storing an empty NonTerminal if it is
			// absent. This allows a rule to refer to a non-terminal before its productions are
			// added.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) =>
			{
				return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			};
			// Uses an "as" cast, so a name bound to a predefined element that is not a NonTerminal
			// (such as "ws") yields null rather than a rule that can take productions.
			Func<string, NonTerminal<string, GrammarParsingResult>> GetNonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// These fixed elements must be added before any fnGetElement call for the same name.
			// Otherwise a placeholder NonTerminal would already exist and Dictionary.Add would
			// throw on the duplicate key.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches a number written with a thousands comma. The value is the first part times
			// 1000 plus the last part; e.g. "12,345" gives 12*1000+345 = 12345. The original text
			// is the three matched pieces joined.
			dictElements.Add("long-arabic",
				new NonTerminal<string, GrammarParsingResult>("long-arabic")
					.With(nonTerminal =>
								{
									nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue }, 
										new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}")),
										MatchString(",", culture, parseType),
										new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}"))));
								}
				)
			);

			// Word tables built from the culture's title data under three keys, used below for
			// title words, section words and colophon numbers.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
			dictElements.Add("colophon-table", ValuesFromTitleTable(culture, parseType, "colophon-table", "colophon"));

			Production<string, GrammarParsingResult> pr;
			// A hyphen or other Unicode dash-punctuation character (\p{Pd}), with optional
			// whitespace on both sides.
			pr = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
			GetNonTerminal("dash").AddProduction(pr);
			// Unlike the dash, a semicolon or comma separator needs whitespace after it; only the
			// whitespace before it is optional.
			pr = CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(";", culture, parseType),
				fnGetElement("ws")
			);
			GetNonTerminal("semicolon-ws").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(",", culture, parseType),
				fnGetElement("ws")
			);
			GetNonTerminal("comma-ws").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			);
			GetNonTerminal("optional-ws").AddProduction(pr);
			// A section end is either an Arabic number or a colophon-table value, tagged
			// end-field1. The start rule below mirrors it with start-field1.
			pr = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
			);
			GetNonTerminal("end-Section-default").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("colophon-table").Transform(GrammarParsingResult.AsField("end-field1"))
			);
			GetNonTerminal("end-Section-default").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
			);
			GetNonTerminal("start-Section-default").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("colophon-table").Transform(GrammarParsingResult.AsField("start-field1"))
			);
			GetNonTerminal("start-Section-default").AddProduction(pr);
			// The section and title words come straight from their tables, with no extra
			// decoration.
			pr = CreateProduction(fnGetElement("section-table"));
			GetNonTerminal("SectionWord-default").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Title-table"));
			GetNonTerminal("Title-default").AddProduction(pr);
			// A list item may be separated by either a semicolon or a comma.
			pr = CreateProduction(fnGetElement("semicolon-ws"));
			GetNonTerminal("list-separator").AddProduction(pr);
			pr = CreateProduction(fnGetElement("comma-ws"));
			GetNonTerminal("list-separator").AddProduction(pr);
			pr = CreateProduction(fnGetElement("dash"));
			GetNonTerminal("range-separator").AddProduction(pr);
			// Between a section word and its number, whitespace is optional.
			pr = CreateProduction(fnGetElement("optional-ws"));
			GetNonTerminal("XWord-Y-separator").AddProduction(pr);
			// Between a title and what follows, whitespace or a comma is required.
			pr = CreateProduction(fnGetElement("ws"));
			GetNonTerminal("X-YWord-separator").AddProduction(pr);
			pr = CreateProduction(fnGetElement("comma-ws"));
			GetNonTerminal("X-YWord-separator").AddProduction(pr);
			// Range endings and range starts come in two kinds: internal, anchored on a bare
			// number or a section word, and external, anchored on a title.
			pr = CreateProduction(fnGetElement("Section-ending"));
			GetNonTerminal("internal-anchored-ending").AddProduction(pr);
			pr = CreateProduction(fnGetElement("SectionWord-ending"));
			GetNonTerminal("internal-anchored-ending").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Section-range"));
			GetNonTerminal("internal-anchored-range").AddProduction(pr);
			pr = CreateProduction(fnGetElement("SectionWord-range"));
			GetNonTerminal("internal-anchored-range").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Title-ending"));
			GetNonTerminal("external-anchored-ending").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Title-range"));
			GetNonTerminal("external-anchored-range").AddProduction(pr);
			pr = CreateProduction(fnGetElement("internal-anchored-ending"));
			GetNonTerminal("anchored-ending").AddProduction(pr);
			pr = CreateProduction(fnGetElement("external-anchored-ending"));
			GetNonTerminal("anchored-ending").AddProduction(pr);
			pr = CreateProduction(fnGetElement("internal-anchored-range"));
			GetNonTerminal("anchored-range").AddProduction(pr);
			pr = CreateProduction(fnGetElement("external-anchored-range"));
			GetNonTerminal("anchored-range").AddProduction(pr);
			// A list item after a separator can be any kind of anchored range, with or without a
			// title.
			pr = CreateProduction(fnGetElement("anchored-range"));
			GetNonTerminal("next-Section").AddProduction(pr);
			// List continuation is added only when a parse type is set. With ParseType.None,
			// ranges are not chained into lists.
			if (parseType != ParseType.None)
			{
				pr = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
				);
				GetNonTerminal("more-Section-ending").AddProduction(pr);
			}
			// The fallback alternative wraps "undefined" as optional and yields an empty result.
			pr = CreateProduction(
				fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())
			);
			GetNonTerminal("more-Section-ending").AddProduction(pr);
			// The continuation after an ending is optional, so a lone end number is complete.
			pr = CreateProduction(fnGetElement("more-Section-ending").AsOptional(() => GrammarParsingResult.Empty()));
			GetNonTerminal("Section-ending-cont").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Section-ending-cont"));
			GetNonTerminal("Section-default-ending-cont").AddProduction(pr);
			// An ending is an end number followed by an optional list continuation. For example,
			// in "3-5; 7" the "5" is the end and "; 7" is the next item.
			pr = CreateProduction(
				fnGetElement("end-Section-default"),
				fnGetElement("Section-default-ending-cont")
			);
			GetNonTerminal("Section-ending-asc").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Section-ending-asc"));
			GetNonTerminal("Section-ending").AddProduction(pr);
			if (parseType != ParseType.None)
			{
				pr = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
				);
				GetNonTerminal("more-Section").AddProduction(pr);
			}
			// After a start number, a dash leads to an ending that may itself carry a section word
			// or title, e.g. "3-5".
			pr = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			GetNonTerminal("more-Section").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("more-Section").AsOptional(() => GrammarParsingResult.Empty())
			);
			GetNonTerminal("Section-cont").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Section-cont"));
			GetNonTerminal("Section-default-cont").AddProduction(pr);
			// A section range starts with a start-tagged number, then an optional dash ending or
			// list continuation.
			pr = CreateProduction(
				fnGetElement("start-Section-default"),
				fnGetElement("Section-default-cont")
			);
			GetNonTerminal("Section-asc").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Section-asc"));
			GetNonTerminal("Section-range").AddProduction(pr);
			// A section word followed by a number, with optional space between them; the number
			// then continues as a plain ending or range.
			pr = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Section-ending-asc")
			);
			GetNonTerminal("SectionWord-default-ending-cont").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("SectionWord-default"),
				fnGetElement("SectionWord-default-ending-cont")
			);
			GetNonTerminal("SectionWord-ending-asc").AddProduction(pr);
			pr = CreateProduction(fnGetElement("SectionWord-ending-asc"));
			GetNonTerminal("SectionWord-ending").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Section-asc")
			);
			GetNonTerminal("SectionWord-default-cont").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("SectionWord-default"),
				fnGetElement("SectionWord-default-cont")
			);
			GetNonTerminal("SectionWord-asc").AddProduction(pr);
			pr = CreateProduction(fnGetElement("SectionWord-asc"));
			GetNonTerminal("SectionWord-range").AddProduction(pr);
			// After a title, the ending may be a bare number or a section word plus number, always
			// through X-YWord-separator.
			pr = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Section-ending-asc")
			);
			GetNonTerminal("Title-default-ending-cont").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("SectionWord-ending-asc")
			);
			GetNonTerminal("Title-default-ending-cont").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-ending-cont")
			);
			GetNonTerminal("Title-ending-asc").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Title-ending-asc"));
			GetNonTerminal("Title-ending").AddProduction(pr);
			// A title-anchored range uses the same two choices as the title ending, but for
			// ranges.
			pr = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Section-asc")
			);
			GetNonTerminal("Title-default-cont").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("SectionWord-asc")
			);
			GetNonTerminal("Title-default-cont").AddProduction(pr);
			pr = CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-cont")
			);
			GetNonTerminal("Title-asc").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Title-asc"));
			GetNonTerminal("Title-range").AddProduction(pr);
			// This overload takes the parse type and two 80 arguments and may return null. The
			// production is added to detect only when one is built.
			pr = CreateProduction(parseType, 80, 80, null, fnGetElement("Section-range"));

			if (pr != null)
				GetNonTerminal("detect").AddProduction(pr);

			pr = CreateProduction(parseType, 80, 80, null, fnGetElement("SectionWord-range"));

			if (pr != null)
				GetNonTerminal("detect").AddProduction(pr);

			// Title-anchored ranges are always detectable, whatever the outcome of the two
			// conditional productions above.
			pr = CreateProduction(fnGetElement("external-anchored-range"));
			GetNonTerminal("detect").AddProduction(pr);
			pr = CreateProduction(fnGetElement("detect"));
			GetNonTerminal("parse-none").AddProduction(pr);
			// parse-data-type and parse-level0-anchors accept the same three alternatives:
			// title-anchored, numeric and section-word ranges.
			pr = CreateProduction(fnGetElement("external-anchored-range"));
			GetNonTerminal("parse-data-type").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Section-range"));
			GetNonTerminal("parse-data-type").AddProduction(pr);
			pr = CreateProduction(fnGetElement("SectionWord-range"));
			GetNonTerminal("parse-data-type").AddProduction(pr);
			pr = CreateProduction(fnGetElement("external-anchored-range"));
			GetNonTerminal("parse-level0-anchors").AddProduction(pr);
			pr = CreateProduction(fnGetElement("Section-range"));
			GetNonTerminal("parse-level0-anchors").AddProduction(pr);
			pr = CreateProduction(fnGetElement("SectionWord-range"));
			GetNonTerminal("parse-level0-anchors").AddProduction(pr);
			// Both parse-level0 and, through parse-level1-anchors, parse-level1 resolve to
			// parse-level0-anchors, so the two levels accept the same input.
			pr = CreateProduction(fnGetElement("parse-level0-anchors"));
			GetNonTerminal("parse-level0").AddProduction(pr);
			pr = CreateProduction(fnGetElement("parse-level0-anchors"));
			GetNonTerminal("parse-level1-anchors").AddProduction(pr);
			pr = CreateProduction(fnGetElement("parse-level1-anchors"));
			GetNonTerminal("parse-level1").AddProduction(pr);

			// The returned dictionary also holds every placeholder created through fnGetElement,
			// including names that received no productions here.
			return dictElements;
		}
	}
}
