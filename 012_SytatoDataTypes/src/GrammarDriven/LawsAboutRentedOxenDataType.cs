/*
 * Builds the parsing grammar for a data type that reads references made of an optional title word,
 * an optional section word and arabic section numbers, joined into ranges with a dash and into
 * lists with commas or semicolons. GenerateGrammar fills one dictionary with named grammar
 * elements and creates a non-terminal the first time a name is mentioned, so rules can point at
 * names whose productions are added later. The numbers that open and close a range are tagged
 * start-field1 and end-field1, the same names the two hierarchy properties return. List
 * continuations are only wired in when the parse type is not None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A grammar-driven data type whose behaviour comes from the element table built in
	/// GenerateGrammar and the two field hierarchies below.
	/// </summary>
	public sealed class LawsAboutRentedOxenDataType : GrammarDrivenDataTypeBase
	{
		public LawsAboutRentedOxenDataType(string strName) : base(strName) { }

		/// <summary>
		/// Holds the field name that start-Section-default gives to the first number of a range, so
		/// the two must be renamed together.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] { "start-field1" }; }
		}

		/// <summary>
		/// Pairs with end-Section-default, which tags the closing number of a range with this name.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1" }; }
		}

		/// <summary>
		/// Runs Initialize on the new instance before returning it, so callers get a ready data
		/// type rather than a bare constructed one.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new LawsAboutRentedOxenDataType(strName);

			dataType.Initialize();

			return dataType;
		}

		/// <summary>
		/// Returns every named element for the given culture and parse type; the comma and
		/// semicolon matchers, the table lookups, the list rules and the detect productions are the
		/// parts that use these two arguments.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Looks a name up and, if it is absent, stores a new empty non-terminal under it,
			// which is how later lines can reference rules such as Section-ending before their
			// productions exist.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
				str => dictElements
					.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// Used to attach productions; every name passed to it in this method is created by
			// fnGetElement as a non-terminal, never one of the basic entries registered just
			// below.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
				str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// The base-class number and whitespace recognisers are registered first, so later
			// lookups find them instead of creating placeholder non-terminals.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// Matches a one- or two-digit group, a culture-matched comma and a three-digit group;
			// the original text concatenates all three parts and the value skips the comma at
			// index 1, so "12,345" gives 12 * 1000 + 345 = 12345.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
				.With(nonTerminal => nonTerminal.AddProduction(new Production<string, GrammarParsingResult>((list =>
					new GrammarParsingResult(list.Aggregate("", (str, result) => (str + result.Original)))
					{
						NumberStyle = NumberStyle.Arabic
						,
						NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
					}), new Terminal<string, GrammarParsingResult>(str =>
						new GrammarParsingResult(str)
						{
							NumberStyle = NumberStyle.Arabic
							,
							NumericValue = int.Parse(str)
						}, str => Regex.IsMatch(str, @"[0-9]{1,2}")), GrammarDrivenDataTypeBase.MatchString(",", culture, parseType), new Terminal<string,GrammarParsingResult>(str =>
								new GrammarParsingResult(str)
								{
									NumberStyle = NumberStyle.Arabic
									,
									NumericValue = int.Parse(str)
								}, str => Regex.IsMatch(str, @"[0-9]{3}"))))));

			// Title words and section words come from table lookups built from the element name
			// and the table entry name.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));

			dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));

			// Accepts any Unicode dash character with whitespace allowed but not required on
			// either side, so "3-7" and "3 – 7" both match.
			fnGetNonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// Whitespace before the semicolon is optional but whitespace after it is required;
			// comma-ws follows the same rule.
			fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")));

			fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")));

			fnGetNonTerminal("optional-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("end-Section-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
			fnGetNonTerminal("start-Section-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
			fnGetNonTerminal("SectionWord-default").AddProduction(CreateProduction(fnGetElement("section-table")));

			fnGetNonTerminal("Title-default").AddProduction(CreateProduction(fnGetElement("Title-table")));

			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

			// A section word may touch its number or be spaced from it, while a title word needs
			// whitespace or a comma before what follows.
			fnGetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("optional-ws")));
			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			// Internal anchors start at a section number or section word, external ones start at a
			// title word, and anchored-ending and anchored-range accept either kind.
			fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("Section-ending")));
			fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending")));

			fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("Section-range")));
			fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

			fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));
			fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));

			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));

			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			fnGetNonTerminal("next-Section").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			// When the parse type is None this alternative is left out, so a range ending is not
			// offered a separator followed by another reference; each further reference is marked
			// with AsNext.
			if (parseType != ParseType.None)
			{
				fnGetNonTerminal("more-Section-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator")
						, fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
						)
					);
			}

			// The optional wrapper lets the ending continuation match nothing, and
			// Section-ending-cont is optional again, so a closing number may stand alone.
			fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Section-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Section-ending-cont")));
			// A range ending is an arabic number tagged end-field1 followed by the ending
			// continuation, which offers a list but no second dash.
			fnGetNonTerminal("Section-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("Section-default-ending-cont")));
			fnGetNonTerminal("Section-ending").AddProduction(CreateProduction(fnGetElement("Section-ending-asc")));

			if (parseType != ParseType.None)
			{
				fnGetNonTerminal("more-Section")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator")
						, fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
						)
					);
			}

			// Besides the list form, a started section can continue with a dash and an anchored
			// ending; for "5-9", 5 becomes start-field1 and 9, reached through anchored-ending,
			// internal-anchored-ending, Section-ending and end-Section-default, becomes
			// end-field1.
			fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));

			fnGetNonTerminal("Section-cont").AddProduction(CreateProduction(fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("Section-cont")));
			// A section range opens with an arabic number tagged start-field1 and everything after
			// it is optional, so a single number is a complete range.
			fnGetNonTerminal("Section-asc").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("Section-default-cont")));
			fnGetNonTerminal("Section-range").AddProduction(CreateProduction(fnGetElement("Section-asc")));

			// A section-table word, optional whitespace, then the numeric rule; the ending and
			// starting variants differ only in which numeric rule follows the word.
			fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-ending-asc")));
			fnGetNonTerminal("SectionWord-ending-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-ending-cont")));
			fnGetNonTerminal("SectionWord-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending-asc")));

			fnGetNonTerminal("SectionWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-asc")));
			fnGetNonTerminal("SectionWord-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-cont")));
			fnGetNonTerminal("SectionWord-range").AddProduction(CreateProduction(fnGetElement("SectionWord-asc")));

			// A title word must be followed by whitespace or a comma with whitespace, then either
			// a bare number or a section word with its number.
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-ending-asc")));
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-ending-asc")));
			fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));
			fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(fnGetElement("Title-ending-asc")));

			fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-asc")));
			fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-asc")));
			fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));
			fnGetNonTerminal("Title-range").AddProduction(CreateProduction(fnGetElement("Title-asc")));

			// This overload takes the parse type and may return null, so its result is checked
			// before being added to detect; the title-anchored alternative further down is added
			// without such a check.
			var production = CreateProduction(parseType, 80, 80, null, fnGetElement("Section-range"));

			if (production != null)
				fnGetNonTerminal("detect").AddProduction(production);

			production = CreateProduction(parseType, 80, 80, null, fnGetElement("SectionWord-range"));

			if (production != null)
				fnGetNonTerminal("detect").AddProduction(production);

			fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));
			// parse-data-type and parse-level0-anchors accept the same three starts:
			// title-anchored, bare-number and section-word ranges.
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("Section-range")));
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("Section-range")));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

			fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

			// Level 1 adds no alternatives of its own and reuses the level 0 anchors.
			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));

			// The dictionary holds the basic recognisers, the tables and every non-terminal
			// created by name along the way, including detect, parse-none, parse-data-type,
			// parse-level0 and parse-level1.
			return dictElements;
		}
	}
}
