/*
 * Builds, for one culture and parse type, a grammar that reads references made of arabic numbers,
 * title words and section words, joined by lists and dash ranges. Every element is kept in one
 * dictionary keyed by name. The local lookup helper creates an empty nonterminal the first time a
 * name is used, so a rule can refer to another rule that only gets its productions further down.
 * Low-level pieces (punctuation, separators, tagged numbers) feed the plain section rules. Those
 * feed the title- and section-word anchored rules, which in turn feed the detect and parse entry
 * nonterminals, and the filled dictionary is returned.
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
	public sealed partial class CatechismOfTheCatholicChurchDataType
	{
		/// <summary>
		/// Runs once per culture and parse type. The parse type decides whether list continuations
		/// are added and whether the two parse-type-dependent detect productions come back
		/// non-null.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Shared state for the whole method: every grammar element, keyed by name. A name can
			// be added only once, because Dictionary.Add throws on a duplicate key.
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Returns the element stored under the name, or adds a new empty NonTerminal when the
			// name is absent. This is what lets productions reference rules such as
			// SectionWord-ending before they are filled in.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
				(str) => dictElements.GetOrAddValue(str, () => new Sytato.DataTypes.Grammar.NonTerminal<string, GrammarParsingResult>(str));
			// Uses an as cast, so a name that maps to a base element which is not a NonTerminal
			// yields null instead of throwing.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
				(str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// Base elements
			dictElements.Add("ws", Whitespace);
			// These names are added with Add before either lookup helper is first called, so none
			// of them can already exist from an on-demand creation.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// long-arabic matches one or two digits, a comma, then three digits. Its value is the
			// first group times 1000 plus the third (list[1] is the comma), and its original text
			// is all pieces joined. For example, "12,345" gives 12 * 1000 + 345 = 12345.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
				(nonTerminal) => nonTerminal.AddProduction(
				new Production<string, GrammarParsingResult>((list) => new GrammarParsingResult(list.Aggregate("", (str, res) => str + res.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
					new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) }, (str) => Regex.IsMatch(str, "[0-9]{1,2}")),
					MatchString(",", culture, parseType),
					new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) }, (str) => Regex.IsMatch(str, "[0-9]{3}")))))
			);

			// Word ranges
			dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));
			// Title and section word lists come from the same table helper and differ only in the
			// element name and the key passed.
			dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));

			// Element definitions
			Production<string, GrammarParsingResult> prod;
			var dash = fnGetNonTerminal("dash");
			// A dash is any Unicode dash punctuation character (\p{Pd}), with optional whitespace
			// on both sides, so both "12-15" and "12 – 15" match.
			prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex("\\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			dash.AddProduction(prod);

			var period = fnGetNonTerminal("period");
			prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			period.AddProduction(prod);

			var colon = fnGetNonTerminal("colon");
			prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			colon.AddProduction(prod);

			var semicolon_ws = fnGetNonTerminal("semicolon-ws");
			// Unlike dash, period and colon, the semicolon and comma forms require whitespace
			// after the mark. Whitespace before the mark stays optional.
			prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
			semicolon_ws.AddProduction(prod);

			var comma_ws = fnGetNonTerminal("comma-ws");
			prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
			comma_ws.AddProduction(prod);

			var optional_ws = fnGetNonTerminal("optional-ws");
			// optional-ws can match while consuming nothing, which is why it works as the empty
			// alternative of X-Y-separator.
			prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			optional_ws.AddProduction(prod);

			var end_field1 = fnGetNonTerminal("end-Section-default");
			// The arabic number at the end of a range is tagged end-field1 and the one at the
			// start start-field1. These are the same names the class returns as its end and start
			// hierarchies.
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
			end_field1.AddProduction(prod);

			var start_field1 = fnGetNonTerminal("start-Section-default");
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
			start_field1.AddProduction(prod);

			var SectionWord_def = fnGetNonTerminal("SectionWord-default");
			prod = CreateProduction(fnGetElement("section-table"));
			SectionWord_def.AddProduction(prod);

			var Title_def = fnGetNonTerminal("Title-default");
			prod = CreateProduction(fnGetElement("title-table"));
			Title_def.AddProduction(prod);

			var list_separator = fnGetNonTerminal("list-separator");
			// Items in a list are separated by either a semicolon plus whitespace or a comma plus
			// whitespace.
			prod = CreateProduction(fnGetElement("semicolon-ws"));
			list_separator.AddProduction(prod);

			prod = CreateProduction(fnGetElement("comma-ws"));
			list_separator.AddProduction(prod);

			var range_separator = fnGetNonTerminal("range-separator");
			prod = CreateProduction(fnGetElement("dash"));
			range_separator.AddProduction(prod);

			// Word-X-Y separator
			var X_Y_separator = fnGetNonTerminal("X-Y-separator");
			// A section word and its number may be joined by nothing, whitespace, a colon or a
			// period. The alternatives are added in that order.
			prod = CreateProduction(fnGetElement("optional-ws"));
			X_Y_separator.AddProduction(prod);

			prod = CreateProduction(fnGetElement("ws"));
			X_Y_separator.AddProduction(prod);

			prod = CreateProduction(fnGetElement("colon"));
			X_Y_separator.AddProduction(prod);

			prod = CreateProduction(fnGetElement("period"));
			X_Y_separator.AddProduction(prod);

			var XWord_Y_separator = fnGetNonTerminal("XWord-Y-separator");
			// After a title word, the next part is set off by whitespace or by a comma with
			// whitespace; unlike X-Y-separator, there is no empty choice.
			prod = CreateProduction(fnGetElement("ws"));
			XWord_Y_separator.AddProduction(prod);

			prod = CreateProduction(fnGetElement("comma-ws"));
			XWord_Y_separator.AddProduction(prod);

			// X-YWord-separator
			var X_YWord_separator = fnGetNonTerminal("X-YWord-separator");
			prod = CreateProduction(fnGetElement("ws"));
			X_YWord_separator.AddProduction(prod);

			prod = CreateProduction(fnGetElement("comma-ws"));
			X_YWord_separator.AddProduction(prod);

			// Anchors
			var internal_anchored_ending = fnGetNonTerminal("internal-anchored-ending");
			// Internal anchors begin with a section word and external anchors with a title word.
			// anchored-ending and anchored-range each accept either kind.
			prod = CreateProduction(fnGetElement("SectionWord-ending"));
			internal_anchored_ending.AddProduction(prod);

			var internal_anchored_range = fnGetNonTerminal("internal-anchored-range");
			prod = CreateProduction(fnGetElement("SectionWord-range"));
			internal_anchored_range.AddProduction(prod);

			var external_anchored_ending = fnGetNonTerminal("external-anchored-ending");
			prod = CreateProduction(fnGetElement("Title-ending"));
			external_anchored_ending.AddProduction(prod);

			var external_anchored_range = fnGetNonTerminal("external-anchored-range");
			prod = CreateProduction(fnGetElement("Title-range"));
			external_anchored_range.AddProduction(prod);

			var anchored_ending = fnGetNonTerminal("anchored-ending");
			prod = CreateProduction(fnGetElement("internal-anchored-ending"));
			anchored_ending.AddProduction(prod);

			prod = CreateProduction(fnGetElement("external-anchored-ending"));
			anchored_ending.AddProduction(prod);

			var anchored_range = fnGetNonTerminal("anchored-range");
			prod = CreateProduction(fnGetElement("internal-anchored-range"));
			anchored_range.AddProduction(prod);

			prod = CreateProduction(fnGetElement("external-anchored-range"));
			anchored_range.AddProduction(prod);

			// Words
			var next_Section = fnGetNonTerminal("next-Section");
			// A list item that follows a separator may restart with a word-anchored range, or it
			// may be a plain number range.
			prod = CreateProduction(fnGetElement("anchored-range"));
			next_Section.AddProduction(prod);

			prod = CreateProduction(fnGetElement("Section-range"));
			next_Section.AddProduction(prod);

			// unanchored "Section ending"
			var more_Section_ending = fnGetNonTerminal("more-Section-ending");

			// term_more_Section_ending_titles
			if (parseType != ParseType.None)
			{
				// A list continuation exists only when a parse type is set. The following item
				// goes through the AsNext transform.
				prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
				more_Section_ending.AddProduction(prod);
			}

			// The last alternative of more-Section-ending is an optional "undefined" element,
			// which yields the Empty result when it does not match.
			prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			more_Section_ending.AddProduction(prod);

			// term_Section_ending_cont
			var term_Section_ending_cont = fnGetNonTerminal("Section-ending-cont");
			prod = CreateProduction(fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty));
			term_Section_ending_cont.AddProduction(prod);

			// term_Section_ding_cont_default
			var term_Section_ding_cont_default = fnGetNonTerminal("Section-default-ending-cont");
			prod = CreateProduction(fnGetElement("Section-ending-cont"));
			term_Section_ding_cont_default.AddProduction(prod);

			// term_Section_ending_asc
			var term_Section_ending_asc = fnGetNonTerminal("Section-ending-asc");
			// A section ending is an end-field1 number followed by an optional list continuation,
			// for example the "15" in "12-15".
			prod = CreateProduction(fnGetElement("end-Section-default"), fnGetElement("Section-default-ending-cont"));
			term_Section_ending_asc.AddProduction(prod);

			// term_Section_ending
			var term_Section_ending = fnGetNonTerminal("Section-ending");
			prod = CreateProduction(fnGetElement("Section-ending-asc"));
			term_Section_ending.AddProduction(prod);

			// Sections
			var more_Section = fnGetNonTerminal("more-Section");

			// term_more_Section_titles
			if (parseType != ParseType.None)
			{
				// After a start number, more-Section offers three choices: a list continuation
				// (only when a parse type is set), a dash to a word-anchored ending, or a dash to
				// a plain number ending.
				prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
				more_Section.AddProduction(prod);
			}

			prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
			more_Section.AddProduction(prod);

			prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Section-ending"));
			more_Section.AddProduction(prod);

			var term_Section_cont = fnGetNonTerminal("Section-cont");
			// Because this is optional, a single number on its own is a complete Section-range.
			// For "12-15; 20", start-field1 is 12; the dash branch reaches end-field1 15, and 15's
			// continuation lists 20 through next-Section.
			prod = CreateProduction(fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty));
			term_Section_cont.AddProduction(prod);

			var term_Section_cont_default = fnGetNonTerminal("Section-default-cont");
			prod = CreateProduction(fnGetElement("Section-cont"));
			term_Section_cont_default.AddProduction(prod);

			var term_Section_asc = fnGetNonTerminal("Section-asc");
			prod = CreateProduction(fnGetElement("start-Section-default"), fnGetElement("Section-default-cont"));
			term_Section_asc.AddProduction(prod);

			// term_Section
			var term_Section = fnGetNonTerminal("Section-range");
			prod = CreateProduction(fnGetElement("Section-asc"));
			term_Section.AddProduction(prod);

			// Word-X-Y, Word-XWord-Y, Word-X-YWord range terms
			// Word-X-Y
			var term_SectionWord_default_cont = fnGetNonTerminal("SectionWord-default-ending-cont");
			// A section word, a separator, and an ending number, so the far end of a range can be
			// written as a word followed by a number.
			prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Section-ending-asc"));
			term_SectionWord_default_cont.AddProduction(prod);

			var term_SectionWord_ending_asc = fnGetNonTerminal("SectionWord-ending-asc");
			prod = CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-ending-cont"));
			term_SectionWord_ending_asc.AddProduction(prod);

			var term_SectionWord_ending = fnGetNonTerminal("SectionWord-ending");
			prod = CreateProduction(fnGetElement("SectionWord-ending-asc"));
			term_SectionWord_ending.AddProduction(prod);

			// Word-XWord-Y
			// Word-X-YWord
			var term_SectionWord_default_cont_ascending = fnGetNonTerminal("SectionWord-default-cont");
			// A section word, a separator, and a full Section-asc, so the number after the word
			// can itself start a list or a range.
			prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Section-asc"));
			term_SectionWord_default_cont_ascending.AddProduction(prod);

			var term_SectionWord_asc = fnGetNonTerminal("SectionWord-asc");
			prod = CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-cont"));
			term_SectionWord_asc.AddProduction(prod);

			var term_SectionWord_term = fnGetNonTerminal("SectionWord-range");
			prod = CreateProduction(fnGetElement("SectionWord-asc"));
			term_SectionWord_term.AddProduction(prod);

			// Word-X-Word-Y
			var term_Title_default_cont = fnGetNonTerminal("Title-default-ending-cont");
			// A title word may be followed either by a bare ending number or by a section word
			// with its own number.
			prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-ending-asc"));
			term_Title_default_cont.AddProduction(prod);

			prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("SectionWord-ending-asc"));
			term_Title_default_cont.AddProduction(prod);

			var term_Title_ending_asc = fnGetNonTerminal("Title-ending-asc");
			prod = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont"));
			term_Title_ending_asc.AddProduction(prod);

			// term_Title_ending
			var term_Title_ending = fnGetNonTerminal("Title-ending");
			prod = CreateProduction(fnGetElement("Title-ending-asc"));
			term_Title_ending.AddProduction(prod);

			// Word-XWord-Y
			// Word-X-YWord
			var term_Title_cont = fnGetNonTerminal("Title-default-cont");
			// The start of a title range offers the same two choices, and each can continue with a
			// list or a range.
			prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-asc"));
			term_Title_cont.AddProduction(prod);

			prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("SectionWord-asc"));
			term_Title_cont.AddProduction(prod);

			var term_Title_asc = fnGetNonTerminal("Title-asc");
			prod = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont"));
			term_Title_asc.AddProduction(prod);

			// term_Title_term
			var term_Title_term = fnGetNonTerminal("Title-range");
			prod = CreateProduction(fnGetElement("Title-asc"));
			term_Title_term.AddProduction(prod);

			Production<string, GrammarParsingResult> result;

			// Detect productions
			result = CreateProduction(parseType, 80, 80, null, fnGetElement("Section-range"));
			if (result != null) fnGetNonTerminal("detect").AddProduction(result);

			result = CreateProduction(parseType, 80, 80, null, fnGetElement("SectionWord-range"));
			if (result != null) fnGetNonTerminal("detect").AddProduction(result);

			// The title-anchored range is added to detect unconditionally.
			result = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("detect").AddProduction(result);

			// Parse all productions
			result = CreateProduction(fnGetElement("detect"));
			// parse-none reaches the grammar only through detect.
			fnGetNonTerminal("parse-none").AddProduction(result);

			result = CreateProduction(fnGetElement("external-anchored-range"));
			// parse-data-type accepts title-anchored ranges, plain number ranges and section-word
			// ranges.
			fnGetNonTerminal("parse-data-type").AddProduction(result);

			result = CreateProduction(fnGetElement("Section-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(result);

			result = CreateProduction(fnGetElement("SectionWord-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(result);

			result = CreateProduction(fnGetElement("external-anchored-range"));
			// Level 0 accepts only word-anchored ranges. Level 1 reuses the same anchors through
			// parse-level1-anchors.
			fnGetNonTerminal("parse-level0-anchors").AddProduction(result);

			result = CreateProduction(fnGetElement("SectionWord-range"));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(result);

			result = CreateProduction(fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level0").AddProduction(result);

			result = CreateProduction(fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level1-anchors").AddProduction(result);

			result = CreateProduction(fnGetElement("parse-level1-anchors"));
			fnGetNonTerminal("parse-level1").AddProduction(result);

			// Bare number ranges are accepted at level 1 but not at level 0.
			result = CreateProduction(fnGetElement("Section-range"));
			fnGetNonTerminal("parse-level1").AddProduction(result);

			// The map also holds every nonterminal that the lookup helper created on demand,
			// including detect and the parse entry names.
			return dictElements;
		}
	}
}
