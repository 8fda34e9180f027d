/*
 * Defines a grammar-driven data type that reads references built from a title, a tractate, a
 * chapter and a line, where each level may be introduced by a word from a table, as single values,
 * ranges and lists. GenerateGrammar builds the grammar as a dictionary of named elements: fixed
 * terminals and table elements are registered first, then nonterminals are fetched or created by
 * name and given productions, so a rule can name another before that rule is filled in. Tractate,
 * chapter and line values are tagged start-field1..3 or end-field1..3, matching StartHierarchy and
 * EndHierarchy. The parse type decides whether list continuations exist, and the detect,
 * parse-none, parse-data-type and parse-level0 to parse-level3 elements choose which rules can be
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Sealed grammar data type whose own behaviour is the field hierarchy and the grammar below;
	/// Create builds an instance and runs Initialize on it.
	/// </summary>
	public sealed class MekhiltadeRabbiIshmaelDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Passes the name to the base constructor and does nothing else; Create pairs it with
		/// Initialize.
		/// </summary>
		public MekhiltadeRabbiIshmaelDataType(string strName) : base(strName) {}

		/// <summary>
		/// Start field names in hierarchy order, outermost first: field1 receives the tractate,
		/// field2 the chapter number and field3 the line number, as the AsField transforms in
		/// GenerateGrammar assign them. A new array is returned on each read, so changing one
		/// returned array does not affect later reads.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] { "start-field1", "start-field2", "start-field3" }; }
		}

		/// <summary>
		/// End counterparts of StartHierarchy in the same order; the end-Tractate, end-Chapter and
		/// end-Line rules set them when a range has a second half.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1", "end-field2", "end-field3" }; }
		}

		/// <summary>
		/// Factory that builds the type with the given name and calls Initialize before returning
		/// it, so callers receive an initialized instance.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			MekhiltadeRabbiIshmaelDataType dt = new MekhiltadeRabbiIshmaelDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Built for one culture and parse type: the comma, period, colon and semicolon go through
		/// MatchString with both, the tables are loaded for both, and parseType decides whether
		/// list continuations are added. Each level follows one pattern: X-range is a higher-level
		/// prefix (desc-from-X, usually optional) plus X-asc, which is a start value tagged
		/// start-fieldN and a continuation. The continuation either lists another item
		/// (list-separator then next-X, wrapped by AsNext) or ends a range (range-separator then
		/// X-ending, tagged end-fieldN).
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Every element of the grammar, terminal or nonterminal, is keyed by name here, and
			// this dictionary is also the return value.
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Returns the element stored under a name, with the factory supplying a NonTerminal of
			// that name when none exists. Rules below name elements such as
			// desc-from-Chapter-ending before that element's productions are added, which relies
			// on later lookups returning the same entry.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// Same lookup cast with as, so an entry that is not a NonTerminal gives null and the
			// AddProduction that follows would throw; in this method it is called only for names
			// that receive productions here.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => (fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);

			// terminals
			dictElements.Add("ws", Whitespace);
			// Terminals must be added before any fnGetElement call for the same name, ws included:
			// Dictionary.Add throws on a duplicate key, and an earlier lookup would already have
			// stored a NonTerminal under that name.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Comma-grouped number: the first terminal takes a one- or two-digit part, the middle
			// element is the culture's comma, and the last terminal takes three digits. The value
			// is list[0] * 1000 + list[2] and the original text joins all three parts, so "12",
			// ",", "345" gives Original "12,345" and NumericValue 12345. The comma at list[1] adds
			// text only.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal => 
			{ 
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
					list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue }
					, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}"))
					, MatchString(",", culture, parseType)
					, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}"))
				));
			}));
			
			// Table-driven elements for Title, TractateWord, Tractate, ChapterWord and LineWord,
			// each built by ValuesFromTitleTable for this culture and parse type from the entry
			// named by the last argument. Tractate-table is the only one whose match becomes a
			// field value; the other tables only introduce or anchor a level.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			dictElements.Add("TractateWord-table", ValuesFromTitleTable(culture, parseType, "TractateWord-table", "tractate-word"));
			dictElements.Add("Tractate-table", ValuesFromTitleTable(culture, parseType, "Tractate-table", "tractate"));
			dictElements.Add("ChapterWord-table", ValuesFromTitleTable(culture, parseType, "ChapterWord-table", "chapter"));
			dictElements.Add("LineWord-table", ValuesFromTitleTable(culture, parseType, "LineWord-table", "line"));

			(fnGetNonTerminal("dash")).AddProduction(		CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			(fnGetNonTerminal("period")).AddProduction(		CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			(fnGetNonTerminal("colon")).AddProduction(		CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			(fnGetNonTerminal("semicolon-ws")).AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")));
			(fnGetNonTerminal("comma-ws")).AddProduction(	CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")));

			// Line

			(fnGetNonTerminal("end-Line-default")).AddProduction(		CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));
			(fnGetNonTerminal("start-Line-default")).AddProduction(		CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));
			(fnGetNonTerminal("LineWord-default")).AddProduction(		CreateProduction(fnGetElement("LineWord-table")));

			// Chapter

			(fnGetNonTerminal("end-Chapter-default")).AddProduction(	CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
			(fnGetNonTerminal("start-Chapter-default")).AddProduction(	CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
			(fnGetNonTerminal("ChapterWord-default")).AddProduction(	CreateProduction(fnGetElement("ChapterWord-table")));

			// Tractate

			(fnGetNonTerminal("end-Tractate-default")).AddProduction(	CreateProduction(fnGetElement("Tractate-table").Transform(GrammarParsingResult.AsField("end-field1"))));
			(fnGetNonTerminal("start-Tractate-default")).AddProduction(	CreateProduction(fnGetElement("Tractate-table").Transform(GrammarParsingResult.AsField("start-field1"))));
			(fnGetNonTerminal("TractateWord-default")).AddProduction(	CreateProduction(fnGetElement("TractateWord-table")));

			// Title

			(fnGetNonTerminal("Title-default")).AddProduction(		CreateProduction(fnGetElement("Title-table")));

			// Connections

			fnGetNonTerminal("list-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("semicolon-ws"))));
			// Second list separator: a comma. comma-ws and semicolon-ws require whitespace after
			// the mark and allow it only optionally before, so "3, 5" continues a list but "3,5"
			// does not match this separator.
			fnGetNonTerminal("list-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("comma-ws"))));

			// Ranges use dash, which matches any Unicode dash punctuation character (\p{Pd}) with
			// optional whitespace on both sides, so both "5-7" and "5 – 7" qualify.
			fnGetNonTerminal("range-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("dash"))));
			// Separator between two numeric levels, such as chapter and line: whitespace, colon or
			// period, with whitespace allowed around the last two, e.g. "3:5", "3.5" or "3 5".
			fnGetNonTerminal("X-Y-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("ws"))));
			fnGetNonTerminal("X-Y-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("colon"))));
			fnGetNonTerminal("X-Y-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("period"))));
			// Between a level word and the value it introduces, only whitespace is accepted.
			fnGetNonTerminal("XWord-Y-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("ws"))));
			// Used after a tractate value and before a LineWord, ChapterWord or TractateWord:
			// whitespace, or a comma followed by whitespace.
			fnGetNonTerminal("X-YWord-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("ws"))));
			fnGetNonTerminal("X-YWord-separator").With(x => x.AddProduction(CreateProduction(fnGetElement("comma-ws"))));

			// anchored ending
			fnGetNonTerminal("internal-anchored-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("LineWord-ending"))));
			// Word-introduced endings at the three inner levels, as distinct from the title-based
			// external form.
			fnGetNonTerminal("internal-anchored-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("ChapterWord-ending"))));
			fnGetNonTerminal("internal-anchored-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("TractateWord-ending"))));

			// anchored range
			fnGetNonTerminal("internal-anchored-range").With(x => x.AddProduction(CreateProduction(fnGetElement("LineWord-range"))));
			// The same three word-introduced alternatives, for a whole range instead of its
			// ending.
			fnGetNonTerminal("internal-anchored-range").With(x => x.AddProduction(CreateProduction(fnGetElement("ChapterWord-range"))));
			fnGetNonTerminal("internal-anchored-range").With(x => x.AddProduction(CreateProduction(fnGetElement("TractateWord-range"))));

			// External anchors start from a Title table match; Title-range requires a tractate
			// after the title, so a title alone never completes one.
			fnGetNonTerminal("external-anchored-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("Title-ending"))));
			fnGetNonTerminal("external-anchored-range").With(x => x.AddProduction(CreateProduction(fnGetElement("Title-range"))));

			// anchored-ending and anchored-range join the internal and external forms; every
			// next-X and more-X rule refers to them, so a list or range can go on with a new word-
			// or title-introduced reference.
			fnGetNonTerminal("anchored-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("internal-anchored-ending"))));
			fnGetNonTerminal("anchored-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("external-anchored-ending"))));

			fnGetNonTerminal("anchored-range").With(x => x.AddProduction(CreateProduction(fnGetElement("internal-anchored-range"))));
			fnGetNonTerminal("anchored-range").With(x => x.AddProduction(CreateProduction(fnGetElement("external-anchored-range"))));

			// next anchored
 
			fnGetNonTerminal("next-Line").With(x => x.AddProduction(CreateProduction(fnGetElement("anchored-range"))));
			// An item after a list separator at line level is either a new anchored reference or
			// another plain Line-range; the referring rule wraps it with AsNext.
			fnGetNonTerminal("next-Line").With(x => x.AddProduction(CreateProduction(fnGetElement("Line-range"))));

			// next more

			if (parseType != ParseType.ParseNone)
				(fnGetNonTerminal("more-Line-ending")).AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
			(fnGetNonTerminal("more-Line-ending")).AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			
			// The continuation after a line ending is optional here, so a line ending with nothing
			// after it still matches.
			fnGetNonTerminal("Line-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty))));
			// This wrapper adds no alternatives at line level; at chapter and tractate level the
			// same wrapper also takes a descent to the next lower level.
			fnGetNonTerminal("Line-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("Line-ending-cont"))));

			// Line

			fnGetNonTerminal("desc-from-Line-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Chapter-default"), fnGetElement("X-Y-separator"))));

			// A line-level ending value is an arabic number tagged end-field3, followed by the
			// optional list continuation.
			fnGetNonTerminal("Line-ending-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("end-Line-default"), fnGetElement("Line-default-ending-cont"))));

			fnGetNonTerminal("Line-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("anchored-ending"))));
			fnGetNonTerminal("Line-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Line-ending-asc"))));

			// Under ParseNone the list alternative is not added, so more-Line can then only start
			// a range.
			if (parseType != ParseType.ParseNone)
				(fnGetNonTerminal("more-Line")).AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
			(fnGetNonTerminal("more-Line")).AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			(fnGetNonTerminal("more-Line")).AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Line-ending")));
			
			// Line-cont makes the continuation optional, so a single line number with nothing
			// after it completes Line-asc.
			fnGetNonTerminal("Line-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty))));
			fnGetNonTerminal("Line-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("Line-cont"))));

			// Prefix before a line number: an optional tractate part, a start chapter tagged
			// start-field2, and a numeric separator. With T matching the tractate table, "T 3:5"
			// gives T as start-field1, then whitespace, 3 as start-field2, the colon, and 5 as
			// start-field3 in Line-asc.
			fnGetNonTerminal("desc-from-Line").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Chapter-default"), fnGetElement("X-Y-separator"))));

			// Line-asc is the start line tagged start-field3, followed by its optional
			// continuation.
			fnGetNonTerminal("Line-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("start-Line-default"), fnGetElement("Line-default-cont"))));

			// Unanchored line reference used by next-Line and parse-level3; the prefix is
			// optional, so a bare "5" is accepted.
			fnGetNonTerminal("Line-range").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty), fnGetElement("Line-asc"))));

			// LineWord

			fnGetNonTerminal("LineWord-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Line-ending-asc"))));

			// Word-introduced line endings mirror the plain ones, but the higher prefix ends with
			// X-YWord-separator because a LineWord follows it.
			fnGetNonTerminal("desc-from-LineWord-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Chapter-default"), fnGetElement("X-YWord-separator"))));

			// The line word, whitespace, then the same Line-ending-asc as the plain form, so the
			// word itself sets no field.
			fnGetNonTerminal("LineWord-ending-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("LineWord-default"), fnGetElement("LineWord-default-ending-cont"))));

			fnGetNonTerminal("LineWord-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-LineWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("LineWord-ending-asc"))));

			// Start form: line word, whitespace, then Line-asc with its list or range
			// continuation.
			fnGetNonTerminal("LineWord-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Line-asc"))));

			fnGetNonTerminal("desc-from-LineWord").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Chapter-default"), fnGetElement("X-YWord-separator"))));
			fnGetNonTerminal("LineWord-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("LineWord-default"), fnGetElement("LineWord-default-cont"))));
			// LineWord-range is one of the internal anchors and also part of parse-level2-anchors.
			fnGetNonTerminal("LineWord-range").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-LineWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("LineWord-asc"))));

			// next anchored

			(fnGetNonTerminal("next-Chapter")).AddProduction(CreateProduction(fnGetElement("anchored-range"))); 
			(fnGetNonTerminal("next-Chapter")).AddProduction(CreateProduction(fnGetElement("Chapter-range")));

			// next more

			if (parseType != ParseType.ParseNone)
				(fnGetNonTerminal("more-Chapter-ending")).AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)));
			(fnGetNonTerminal("more-Chapter-ending")).AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			
			// Mirrors the line version: an optional list continuation after an end chapter.
			fnGetNonTerminal("Chapter-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty))));
			// Chapter-default-ending-cont has three alternatives: the optional continuation added
			// here, a numeric separator with a line ending, or a word separator with a LineWord
			// ending, letting an end chapter reached through Chapter-ending-asc carry an end line.
			fnGetNonTerminal("Chapter-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("Chapter-ending-cont"))));

			// Chapter

			fnGetNonTerminal("Chapter-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-ending-asc"))));
			// Word separator followed by a word-introduced line ending.
			fnGetNonTerminal("Chapter-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-ending-asc"))));

			// An end tractate tagged end-field1 and a word separator; it is also the optional
			// prefix inside desc-from-Line-ending and desc-from-LineWord-ending.
			fnGetNonTerminal("desc-from-Chapter-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("end-Tractate-default"), fnGetElement("X-YWord-separator"))));

			// End chapter tagged end-field2, then one of the three ending continuations.
			fnGetNonTerminal("Chapter-ending-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"))));

			// Three forms: an anchored ending; an end chapter with an optional list tail and no
			// descent to a line; or an end tractate prefix with Chapter-ending-asc, which may
			// descend to a line. Without a tractate, "3-4" therefore ends at chapter 4 and takes
			// no line after it at this level.
			fnGetNonTerminal("Chapter-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("anchored-ending"))));
			fnGetNonTerminal("Chapter-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty))));
			fnGetNonTerminal("Chapter-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-Chapter-ending"), fnGetElement("Chapter-ending-asc"))));
			
			// Same ParseNone rule as at line level: the list alternative of more-Chapter is
			// skipped.
			if (parseType != ParseType.ParseNone)
				(fnGetNonTerminal("more-Chapter")).AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)));
			(fnGetNonTerminal("more-Chapter")).AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			(fnGetNonTerminal("more-Chapter")).AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending")));
			
			// Chapter-cont makes more-Chapter optional.
			fnGetNonTerminal("Chapter-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty))));
			// Three alternatives: Chapter-cont, descent to a line start via a numeric separator,
			// or a LineWord start via a word separator.
			fnGetNonTerminal("Chapter-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("Chapter-cont"))));

			fnGetNonTerminal("Chapter-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-asc"))));
			fnGetNonTerminal("Chapter-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-asc"))));

			// Start tractate tagged start-field1 and a word separator; optional before a chapter
			// inside desc-from-Line but required in the second Chapter-range form.
			fnGetNonTerminal("desc-from-Chapter").With(x => x.AddProduction(CreateProduction(fnGetElement("start-Tractate-default"), fnGetElement("X-YWord-separator"))));

			// Start chapter, then Chapter-default-cont, so a chapter here can descend to a line.
			fnGetNonTerminal("Chapter-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"))));

			// Without a tractate the start chapter can be followed only by more-Chapter, not by a
			// line; a line after the chapter needs the tractate prefix and Chapter-asc. A bare
			// "3:5" goes through Line-range instead.
			fnGetNonTerminal("Chapter-range").With(x => x.AddProduction(CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty))));
			fnGetNonTerminal("Chapter-range").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-Chapter"), fnGetElement("Chapter-asc"))));

			// ChapterWord

			fnGetNonTerminal("ChapterWord-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Chapter-ending-asc"))));

			// ChapterWord forms mirror the LineWord ones one level higher: an optional end
			// tractate with word separator, then the chapter word, whitespace and a chapter ending
			// that may descend.
			fnGetNonTerminal("desc-from-ChapterWord-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("end-Tractate-default"), fnGetElement("X-YWord-separator"))));

			fnGetNonTerminal("ChapterWord-ending-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("ChapterWord-default"), fnGetElement("ChapterWord-default-ending-cont"))));

			fnGetNonTerminal("ChapterWord-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-ChapterWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("ChapterWord-ending-asc"))));

			fnGetNonTerminal("ChapterWord-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Chapter-asc"))));

			// Start counterpart: start tractate and word separator (optional in
			// ChapterWord-range), the chapter word, whitespace, then Chapter-asc.
			fnGetNonTerminal("desc-from-ChapterWord").With(x => x.AddProduction(CreateProduction(fnGetElement("start-Tractate-default"), fnGetElement("X-YWord-separator"))));
			fnGetNonTerminal("ChapterWord-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("ChapterWord-default"), fnGetElement("ChapterWord-default-cont"))));
			// ChapterWord-range is an internal anchor and the item that parse-level1-anchors adds.
			fnGetNonTerminal("ChapterWord-range").With(x => x.AddProduction(CreateProduction(fnGetElement("desc-from-ChapterWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("ChapterWord-asc"))));

			// Tractate

			// next anchored
			(fnGetNonTerminal("next-Tractate")).AddProduction(CreateProduction(fnGetElement("anchored-range")));
			(fnGetNonTerminal("next-Tractate")).AddProduction(CreateProduction(fnGetElement("Tractate-range")));

			// next more
			if (parseType != ParseType.ParseNone)
				(fnGetNonTerminal("more-Tractate-ending")).AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext)));
			(fnGetNonTerminal("more-Tractate-ending")).AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			
			// The tractate level repeats the pattern one step higher: after an end tractate the
			// continuation can stop here or, after a word separator, go on to a chapter ending or
			// a ChapterWord ending.
			fnGetNonTerminal("Tractate-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("more-Tractate-ending").AsOptional(GrammarParsingResult.Empty))));
			fnGetNonTerminal("Tractate-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("Tractate-ending-cont"))));

			// Tractate

			fnGetNonTerminal("Tractate-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Chapter-ending-asc"))));
			fnGetNonTerminal("Tractate-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-ending-asc"))));

			// End tractate tagged end-field1, then that continuation.
			fnGetNonTerminal("Tractate-ending-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("end-Tractate-default"), fnGetElement("Tractate-default-ending-cont"))));

			// Unlike Line-ending and Chapter-ending, Tractate-ending has no anchored alternative
			// of its own; more-Tractate offers anchored-ending separately.
			fnGetNonTerminal("Tractate-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("Tractate-ending-asc"))));
	
			// ParseNone again leaves out the list alternative of more-Tractate.
			if (parseType != ParseType.ParseNone)
				(fnGetNonTerminal("more-Tractate")).AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext)));
			(fnGetNonTerminal("more-Tractate")).AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			(fnGetNonTerminal("more-Tractate")).AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Tractate-ending")));
			
			// Tractate-cont makes more-Tractate optional.
			fnGetNonTerminal("Tractate-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("more-Tractate").AsOptional(GrammarParsingResult.Empty))));
			// Stop after the tractate, or descend through a word separator to a chapter start or a
			// ChapterWord start.
			fnGetNonTerminal("Tractate-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("Tractate-cont"))));

			fnGetNonTerminal("Tractate-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Chapter-asc"))));
			fnGetNonTerminal("Tractate-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-asc"))));

			// Start tractate, then its continuation; there is no higher numeric level, so
			// Tractate-range has no prefix.
			fnGetNonTerminal("Tractate-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("start-Tractate-default"), fnGetElement("Tractate-default-cont"))));

			fnGetNonTerminal("Tractate-range").With(x => x.AddProduction(CreateProduction(fnGetElement("Tractate-asc"))));

			// TractateWord

			fnGetNonTerminal("TractateWord-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Tractate-ending-asc"))));

			// The tractate word, whitespace, then the plain tractate ending; only the title rules
			// lead into these forms from above.
			fnGetNonTerminal("TractateWord-ending-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("TractateWord-default"), fnGetElement("TractateWord-default-ending-cont"))));

			fnGetNonTerminal("TractateWord-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("TractateWord-ending-asc"))));

			fnGetNonTerminal("TractateWord-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Tractate-asc"))));

			// TractateWord-range appears in the internal anchors, detect, parse-data-type and
			// parse-level0-anchors.
			fnGetNonTerminal("TractateWord-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("TractateWord-default"), fnGetElement("TractateWord-default-cont"))));
			fnGetNonTerminal("TractateWord-range").With(x => x.AddProduction(CreateProduction(fnGetElement("TractateWord-asc"))));

			// Title

			fnGetNonTerminal("Title-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Tractate-ending-asc"))));
			// Whitespace then a plain tractate ending, or a word separator and a TractateWord
			// ending; there is no alternative that ends at the title itself.
			fnGetNonTerminal("Title-default-ending-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TractateWord-ending-asc"))));

			// A Title table match, then that continuation.
			fnGetNonTerminal("Title-ending-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont"))));

			fnGetNonTerminal("Title-ending").With(x => x.AddProduction(CreateProduction(fnGetElement("Title-ending-asc"))));

			// Start continuation mirrors the ending one, using Tractate-asc and TractateWord-asc,
			// so a title must be followed by a tractate.
			fnGetNonTerminal("Title-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Tractate-asc"))));
			fnGetNonTerminal("Title-default-cont").With(x => x.AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TractateWord-asc"))));

			// Title-range is the only external anchored range.
			fnGetNonTerminal("Title-asc").With(x => x.AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont"))));
			fnGetNonTerminal("Title-range").With(x => x.AddProduction(CreateProduction(fnGetElement("Title-asc"))));

			// detect production
			Production<string, GrammarParsingResult> productionDetectTractate = CreateProduction(parseType, 80, 80, null, fnGetElement("Tractate-range"));
			// CreateProduction with the parse type and the two numbers may return null; each
			// result is added to detect only when it is not null.
			if (productionDetectTractate != null)
				fnGetNonTerminal("detect").AddProduction(productionDetectTractate);
			Production<string, GrammarParsingResult> productionDetectTractateWord = CreateProduction(parseType, 80, 80, null, fnGetElement("TractateWord-range"));
			if (productionDetectTractateWord != null)
				fnGetNonTerminal("detect").AddProduction(productionDetectTractateWord);
			// The external anchored range is added to detect regardless of parse type.
			CreateProduction(fnGetElement("external-anchored-range")).With(x => fnGetNonTerminal("detect").AddProduction(x));

			// parse-none delegates to detect.
			fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));

			// grammar parse productions are lossy, i.e. intentionally throwing away non-relevant addressing data in occurrences of the grammar anchors to
			// generate an anchored subtree

			// level0 = short form with at least title anchor
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			// Accepts a title-anchored range, a plain tractate range or a TractateWord range.
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("Tractate-range")));
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("TractateWord-range")));

			// Title-anchored or TractateWord ranges; each later anchors set contains the one
			// before and adds one more word-introduced level.
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("TractateWord-range")));

			// parse-level0 accepts anchored forms only.
			fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

			// level1 = short form with at most TractateWord or XTractate anchor
			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("ChapterWord-range")));

			// Each parse-levelN adds the plain range of its own depth to its anchors:
			// Tractate-range here, Chapter-range at level 2, Line-range at level 3. Plain ranges
			// of shallower depths are not carried over, so parse-level2 accepts no bare tractate.
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("Tractate-range")));

			// level2 = short form with at most ChapterWord or XChapter anchor
			fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("LineWord-range")));

			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("Chapter-range")));
			
			// level3 = all variants
			fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));

			// parse-level3-anchors adds nothing to the level 2 anchors; parse-level3 adds
			// Line-range.
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("Line-range")));

			// Holds the terminals, the table elements and every nonterminal created by name above.
			return dictElements;
		}
	}
}
