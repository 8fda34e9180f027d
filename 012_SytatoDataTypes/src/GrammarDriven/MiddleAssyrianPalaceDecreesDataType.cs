/*
 * Defines a data type whose grammar reads references built from a title, a section word and arabic
 * section numbers, and maps each reference onto one hierarchy level held in start-field1 and
 * end-field1. Create builds and initializes an instance. GenerateGrammar fills a dictionary of
 * named grammar elements, linking leaf tokens through separators, ranges and lists up to entry
 * points such as detect, parse-none, parse-data-type, parse-level0 and parse-level1. List
 * continuations are added only when the parse type is not CITATION. DeterminePointRenderCase
 * chooses a distinct render case for points whose first value is 24.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.DataTypes;
using Sytato.Utility.With;
using Sytato.Utility;



namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class MiddleAssyrianPalaceDecreesDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Appends "colophon" to the base render case when the point's first value is 24, so 24
		/// renders under a separate case name. A point with an empty Values list skips the index
		/// check and gets the base case unchanged.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			if (point.Values.Count > 0 && point.Values[0] == 24)
			{
				return base.DeterminePointRenderCase(point) + "colophon";
			}
			return base.DeterminePointRenderCase(point);
		}
		
		public MiddleAssyrianPalaceDecreesDataType(string strName) : base(strName) {}

		/// <summary>
		/// The only start field in the hierarchy; its name must match the AsField("start-field1")
		/// transforms in GenerateGrammar, or parsed start values would not reach this field.
		/// </summary>
		protected override string[] StartHierarchy { get { return new string[] { "start-field1" }; } }
		/// <summary>
		/// The matching end field; its name must equal the AsField("end-field1") transforms used by
		/// end-Section-default.
		/// </summary>
		protected override string[] EndHierarchy { get { return new string[] { "end-field1" }; } }
		
		/// <summary>
		/// Hides the base static Create and initializes the new instance before returning it; the
		/// manager argument is not read here.
		/// </summary>
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			MiddleAssyrianPalaceDecreesDataType type = new MiddleAssyrianPalaceDecreesDataType(strName);
			type.Initialize();
			return type;
		}

		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			
			// Looks a name up in dictElements or, through GetOrAddValue, stores a new NonTerminal
			// under it. This lets a name be referenced before its productions exist, as with
			// Section-ending used under internal-anchored-ending before its own production is
			// added further down.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) =>
			dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// Only applied to names this method creates as nonterminals; the as cast yields null
			// for any stored element of another type.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) =>
			fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
			// Dictionary.Add throws on a duplicate key, so these predefined elements must be
			// stored before any fnGetElement call could create a placeholder with the same name.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);


			// Matches one or two digits, a comma and three digits, keeping the concatenated text
			// as Original. The value is first * 1000 + third, with list[1] being the comma:
			// "12,345" gives 12 * 1000 + 345 = 12345.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => 
				new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
				{
					NumberStyle = NumberStyle.Arabic,
					NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
				}, 
				new Terminal<string, GrammarParsingResult>(str =>
				new GrammarParsingResult(str)
				{
					NumberStyle = NumberStyle.Arabic,
					NumericValue = int.Parse(str)
				}, str => Regex.IsMatch(str, @"[0-9]{1,2}")), MatchString(",", culture, parseType), new Terminal<string, GrammarParsingResult>(str =>
				new GrammarParsingResult(str)
				{
					NumberStyle = NumberStyle.Arabic,
					NumericValue = int.Parse(str)
				}, str => Regex.IsMatch(str, @"[0-9]{3}"))));
			}));
			
			// Three word tables built by ValuesFromTitleTable; colophon-table also serves as a
			// start or end value below, beside plain arabic numbers.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
			dictElements.Add("colophon-table", ValuesFromTitleTable(culture, parseType, "colophon-table", "colophon"));
			
			Production<string, GrammarParsingResult> production;
			
			// A dash is any Unicode dash punctuation (\p{Pd}) with optional whitespace on both
			// sides, so both "3-5" and "3 – 5" split there.
			production = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
			                              MatchRegex("\\p{Pd}"),
			                              fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
			fnGetNonTerminal("dash").AddProduction(production);
			
			// Whitespace after the semicolon is required but before it optional: "3; 5" matches
			// and "3;5" does not. The comma rule below behaves the same way.
			production = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
			                              MatchString(";", culture, parseType),
			                              fnGetElement("ws"));
			fnGetNonTerminal("semicolon-ws").AddProduction(production);
			
			production = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
			                              MatchString(",", culture, parseType),
			                              fnGetElement("ws"));
			fnGetNonTerminal("comma-ws").AddProduction(production);
			
			// Matches either whitespace or nothing, giving an always-optional gap.
			production = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
			fnGetNonTerminal("optional-ws").AddProduction(production);

			// An end value is either an arabic number or a colophon-table entry, tagged as
			// end-field1; start-Section-default below does the same for start-field1.
			production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNonTerminal("end-Section-default").AddProduction(production);
			
			production = CreateProduction(fnGetElement("colophon-table").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNonTerminal("end-Section-default").AddProduction(production);

			production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
			fnGetNonTerminal("start-Section-default").AddProduction(production);
			
			production = CreateProduction(fnGetElement("colophon-table").Transform(GrammarParsingResult.AsField("start-field1")));
			fnGetNonTerminal("start-Section-default").AddProduction(production);
			
			production = CreateProduction(fnGetElement("section-table"));
			fnGetNonTerminal("SectionWord-default").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Title-table"));
			fnGetNonTerminal("Title-default").AddProduction(production);
			
			// Semicolon and comma both separate list items; only the dash separates the two ends
			// of a range.
			production = CreateProduction(fnGetElement("semicolon-ws"));
			fnGetNonTerminal("list-separator").AddProduction(production);
			production = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("list-separator").AddProduction(production);
			production = CreateProduction(fnGetElement("dash"));
			fnGetNonTerminal("range-separator").AddProduction(production);
			
			// A section word may sit directly against its number ("§3" style) since the gap is
			// optional, but text after a title needs whitespace or a comma followed by whitespace.
			production = CreateProduction(fnGetElement("optional-ws"));
			fnGetNonTerminal("XWord-Y-separator").AddProduction(production);
			production = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("X-YWord-separator").AddProduction(production);
			production = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("X-YWord-separator").AddProduction(production);
			
			// Internal anchors are bare numbers or a section word with numbers; external anchors
			// begin with a title.
			production = CreateProduction(fnGetElement("Section-ending"));
			fnGetNonTerminal("internal-anchored-ending").AddProduction(production);
			production = CreateProduction(fnGetElement("SectionWord-ending"));
			fnGetNonTerminal("internal-anchored-ending").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Section-range"));
			fnGetNonTerminal("internal-anchored-range").AddProduction(production);
			production = CreateProduction(fnGetElement("SectionWord-range"));
			fnGetNonTerminal("internal-anchored-range").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Title-ending"));
			fnGetNonTerminal("external-anchored-ending").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Title-range"));
			fnGetNonTerminal("external-anchored-range").AddProduction(production);
			
			production = CreateProduction(fnGetElement("internal-anchored-ending"));
			fnGetNonTerminal("anchored-ending").AddProduction(production);
			production = CreateProduction(fnGetElement("external-anchored-ending"));
			fnGetNonTerminal("anchored-ending").AddProduction(production);
			
			production = CreateProduction(fnGetElement("internal-anchored-range"));
			fnGetNonTerminal("anchored-range").AddProduction(production);
			production = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("anchored-range").AddProduction(production);
			
			// An item following a list separator is a full anchored range, so it may be a bare
			// number, a section word phrase or a titled reference.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-Section").AddProduction(production);
			
			
			// In CITATION mode no list continuation is added, leaving only the empty alternative,
			// so a citation holds a single reference or range.
			if (parseType != ParseType.CITATION)
			{
				production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Section-ending").AddProduction(production);
			}
			
			// This optional alternative lets the continuation after an end value match nothing.
			production = CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
			fnGetNonTerminal("more-Section-ending").AddProduction(production);
			
			production = CreateProduction(fnGetElement("more-Section-ending").AsOptional(() => GrammarParsingResult.Empty()));
			fnGetNonTerminal("Section-ending-cont").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Section-ending-cont"));
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(production);
			
			// An end value followed by an optional list continuation; this chain is shared by
			// bare, section-word and titled endings.
			production = CreateProduction(fnGetElement("end-Section-default"), fnGetElement("Section-default-ending-cont"));
			fnGetNonTerminal("Section-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("Section-ending-asc"));
			fnGetNonTerminal("Section-ending").AddProduction(production);
			
			if (parseType != ParseType.CITATION)
			{
				production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Section").AddProduction(production);
			}
			
			// Trace of "3-5": start-Section-default reads 3 as start-field1, more-Section reads
			// the dash, and anchored-ending leads through Section-ending-asc to
			// end-Section-default, which reads 5 as end-field1 with an empty continuation.
			production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
			fnGetNonTerminal("more-Section").AddProduction(production);
			
			production = CreateProduction(fnGetElement("more-Section").AsOptional(() => GrammarParsingResult.Empty()));
			fnGetNonTerminal("Section-cont").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Section-cont"));
			fnGetNonTerminal("Section-default-cont").AddProduction(production);
			
			production = CreateProduction(fnGetElement("start-Section-default"), fnGetElement("Section-default-cont"));
			fnGetNonTerminal("Section-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("Section-asc"));
			fnGetNonTerminal("Section-range").AddProduction(production);
			
			
			// Section-word forms prefix the bare numeric chains with a section-word table entry
			// and the optional gap, for both the ending and the full range.
			production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-ending-asc"));
			fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(production);
			production = CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-ending-cont"));
			fnGetNonTerminal("SectionWord-ending-asc").AddProduction(production);
			production = CreateProduction(fnGetElement("SectionWord-ending-asc"));
			fnGetNonTerminal("SectionWord-ending").AddProduction(production);
			
			production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-asc"));
			fnGetNonTerminal("SectionWord-default-cont").AddProduction(production);
			production = CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-cont"));
			fnGetNonTerminal("SectionWord-asc").AddProduction(production);
			production = CreateProduction(fnGetElement("SectionWord-asc"));
			fnGetNonTerminal("SectionWord-range").AddProduction(production);
			
			
			// Titled forms accept after the title either a bare number chain or a section-word
			// chain, each reached through the whitespace or comma separator.
			production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-ending-asc"));
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(production);
			
			production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-ending-asc"));
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont"));
			fnGetNonTerminal("Title-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("Title-ending-asc"));
			fnGetNonTerminal("Title-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-asc"));
			fnGetNonTerminal("Title-default-cont").AddProduction(production);
			
			production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-asc"));
			fnGetNonTerminal("Title-default-cont").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont"));
			fnGetNonTerminal("Title-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("Title-asc"));
			fnGetNonTerminal("Title-range").AddProduction(production);
						
			// This overload, given the parse type, may return null; the production is added to
			// detect only when it is not null. If both return null, detect accepts titled ranges
			// only.
			production = CreateProduction(parseType, 80, 80, null, fnGetElement("Section-range"));
			if (production != null) fnGetNonTerminal("detect").AddProduction(production);

			production = CreateProduction(parseType, 80, 80, null, fnGetElement("SectionWord-range"));
			if (production != null) fnGetNonTerminal("detect").AddProduction(production);
			
			production = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("detect").AddProduction(production);
			
			
			// Parsing with no explicit level delegates entirely to detect.
			production = CreateProduction(fnGetElement("detect"));
			fnGetNonTerminal("parse-none").AddProduction(production);
			
			// Accepts the same three alternatives as parse-level0-anchors: titled, bare-number and
			// section-word ranges, tried in that listed order.
			production = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(production);
			
			
			production = CreateProduction(fnGetElement("Section-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(production);
			
			production = CreateProduction(fnGetElement("SectionWord-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(production);
			
			production = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(production);
			
			production = CreateProduction(fnGetElement("Section-range"));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(production);
			
			production = CreateProduction(fnGetElement("SectionWord-range"));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(production);
			
			
			// Level 0 and level 1 both resolve to parse-level0-anchors, so they accept the same
			// inputs.
			production = CreateProduction(fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level0").AddProduction(production);
			
			production = CreateProduction(fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level1-anchors").AddProduction(production);
			production = CreateProduction(fnGetElement("parse-level1-anchors"));
			fnGetNonTerminal("parse-level1").AddProduction(production);
			
			// The returned dictionary holds the predefined tokens, the tables and every
			// nonterminal created on demand above.
			return dictElements;
		}
	}
}
