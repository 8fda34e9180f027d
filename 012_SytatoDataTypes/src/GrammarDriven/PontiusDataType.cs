/*
 * Builds a grammar-driven data type that reads references made of an author, a work title, a book
 * number and a chapter number, such as a work title followed by "3:14-4:2", including ranges and,
 * outside stand-alone parsing, lists. GenerateGrammar fills one name-keyed dictionary, registering
 * built-in terminals first and then nonterminals that are created the first time a name is
 * mentioned and given productions afterwards, so a rule can name an element whose own productions
 * appear further down. Each parsed title or number is tagged with a start or end field name, and
 * these names match StartHierarchy and EndHierarchy. The culture and parse type flow into the
 * punctuation matchers and decide whether the list productions are built at all.
 */
namespace Sytato.DataTypes.GrammarDriven
{
	using Sytato.DataTypes.Grammar;
	using Sytato.Globalization;
	using Sytato.Utility;
	using Sytato.Utility.With;

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Sealed grammar data type whose only state lives in the base class; it supplies the field
	/// hierarchy and the grammar rules.
	/// </summary>
	public sealed class PontiusDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// The name goes to the base unchanged; Create also calls Initialize on the new instance.
		/// </summary>
		public PontiusDataType(string strName) : base(strName) { }

		/// <summary>
		/// Start field names from outer to inner level: the productions below tag work titles as
		/// start-field1, book numbers as start-field2 and chapter numbers as start-field3. Each
		/// read returns a new array.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] { "start-field1", "start-field2", "start-field3" }; }
		}

		/// <summary>
		/// End counterpart of StartHierarchy in the same order; end values are set only by the part
		/// of a range that follows a dash.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1", "end-field2", "end-field3" }; }
		}

		/// <summary>
		/// Pairs construction with Initialize, so callers receive a data type ready for use.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new PontiusDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <summary>
		/// Returns every grammar element by name; when parseType is StandAlone, every production
		/// that chains on a list separator is left out.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Holds terminals and nonterminals alike and is the method's result.
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Goes through GetOrAddValue with a factory that makes a NonTerminal of the given
			// name, so every mention of a rule name, even before that rule's productions are
			// added, resolves to the one object stored under it.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// The as-cast yields null for an element that is not a NonTerminal, so this helper is
			// only called with rule names, never with the built-in terminals registered below.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str =>
				fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Dictionary.Add throws on a key that already exists, so these built-ins go in before
            // any fnGetElement call could store a NonTerminal under the same name.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Matches a one- or two-digit token, a comma and a three-digit token; the value is
            // first times 1000 plus third, and Original joins the three originals. Example: "12",
            // ",", "345" gives "12,345" and 12 * 1000 + 345 = 12345. Regex.IsMatch is unanchored,
            // so each terminal's test passes when the token contains such a digit run, and
            // int.Parse then reads the whole token.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) {NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue},
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}"))))));
            // Title tables built from the culture and parse type; work entries are tagged as
            // field1 further down, while author entries pass through without a field tag.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));

			// Holds each production only until it is attached to its nonterminal.
			Production<string, GrammarParsingResult> p;

			// Any Unicode dash-punctuation character, with optional whitespace on both sides, so
			// "14-16" and "14 – 16" both match.
			p = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("dash").AddProduction(p);

			p = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("period").AddProduction(p);

			p = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("colon").AddProduction(p);

			// Unlike period and colon, the ws after the mark is not optional here, so "1, 2"
			// matches comma-ws and "1,2" does not.
			p = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
			fnGetNonTerminal("semicolon-ws").AddProduction(p);

			p = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
			fnGetNonTerminal("comma-ws").AddProduction(p);

			// Chapter numbers may be upper Roman, lower Roman or Arabic; this group tags them
			// end-field3 and the next group start-field3, so the same numeral lands in a different
			// field depending on its position in the reference.
			p = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal("end-Chapter-default").AddProduction(p);

			p = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal("end-Chapter-default").AddProduction(p);

			p = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal("end-Chapter-default").AddProduction(p);

			p = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal("start-Chapter-default").AddProduction(p);

			p = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal("start-Chapter-default").AddProduction(p);

			p = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal("start-Chapter-default").AddProduction(p);

			// Book numbers, tagged field2 in the same three styles.
			p = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTerminal("end-Book-default").AddProduction(p);

			p = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTerminal("end-Book-default").AddProduction(p);

			p = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTerminal("end-Book-default").AddProduction(p);

			p = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal("start-Book-default").AddProduction(p);

			p = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal("start-Book-default").AddProduction(p);

			p = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal("start-Book-default").AddProduction(p);

			// Work titles from the work table, tagged field1; Author-default below adds no tag.
			p = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNonTerminal("end-Work-default").AddProduction(p);

			p = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
			fnGetNonTerminal("start-Work-default").AddProduction(p);

			p = CreateProduction(fnGetElement("author-table"));
			fnGetNonTerminal("Author-default").AddProduction(p);

			// Lists are split by a semicolon or comma followed by whitespace, while a range needs
			// a dash.
			p = CreateProduction(fnGetElement("semicolon-ws"));
			fnGetNonTerminal("list-separator").AddProduction(p);

			p = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("list-separator").AddProduction(p);

			p = CreateProduction(fnGetElement("dash"));
			fnGetNonTerminal("range-separator").AddProduction(p);

			// Between a book and a chapter number any of whitespace, comma, colon or period may
			// stand, whereas the word separator used after a title allows only whitespace or a
			// comma.
			p = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("X-Y-separator").AddProduction(p);

			p = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("X-Y-separator").AddProduction(p);

			p = CreateProduction(fnGetElement("colon"));
			fnGetNonTerminal("X-Y-separator").AddProduction(p);

			p = CreateProduction(fnGetElement("period"));
			fnGetNonTerminal("X-Y-separator").AddProduction(p);

			p = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("X-YWord-separator").AddProduction(p);

			p = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("X-YWord-separator").AddProduction(p);

			// External anchored forms are those that begin with a work or author title.
			p = CreateProduction(fnGetElement("Work-ending"));
			fnGetNonTerminal("external-anchored-ending").AddProduction(p);

			p = CreateProduction(fnGetElement("Author-ending"));
			fnGetNonTerminal("external-anchored-ending").AddProduction(p);

			p = CreateProduction(fnGetElement("Work-range"));
			fnGetNonTerminal("external-anchored-range").AddProduction(p);

			p = CreateProduction(fnGetElement("Author-range"));
			fnGetNonTerminal("external-anchored-range").AddProduction(p);

			p = CreateProduction(fnGetElement("internal-anchored-ending"));
			fnGetNonTerminal("anchored-ending").AddProduction(p);

			p = CreateProduction(fnGetElement("external-anchored-ending"));
			fnGetNonTerminal("anchored-ending").AddProduction(p);

			p = CreateProduction(fnGetElement("internal-anchored-range"));
			fnGetNonTerminal("anchored-range").AddProduction(p);

			p = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("anchored-range").AddProduction(p);

			// What may follow a list separator at chapter level: a new title-anchored range or
			// another chapter range, each marked AsNext where it is used.
			p = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-Chapter").AddProduction(p);

			p = CreateProduction(fnGetElement("Chapter-range"));
			fnGetNonTerminal("next-Chapter").AddProduction(p);

			// Only non-stand-alone parses receive list continuations; in StandAlone a reference
			// ends after its single number or range.
			if (parseType != ParseType.StandAlone)
			{
				p = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Chapter-ending").AddProduction(p);
			}

			// The remaining alternative is wrapped in AsOptional with GrammarParsingResult.Empty
			// as its default.
			p = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("more-Chapter-ending").AddProduction(p);

			p = CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Chapter-ending-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("Chapter-ending-cont"));
			fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(p);

			// An end book number plus separator, which lets the end of a chapter range name a
			// different book.
			p = CreateProduction(fnGetElement("end-Book-default"), fnGetElement("X-Y-separator"));
			fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(p);

			p = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
			fnGetNonTerminal("Chapter-ending-asc").AddProduction(p);

			p = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("Chapter-ending").AddProduction(p);

			// A chapter range end is either title-anchored or an optional end book and separator
			// followed by the end chapter and its continuation.
			p = CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Chapter-ending-asc"));
			fnGetNonTerminal("Chapter-ending").AddProduction(p);

			if (parseType != ParseType.StandAlone)
			{
				p = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Chapter").AddProduction(p);
			}

			// After a start chapter: a list continuation (non-stand-alone only), a dash then a
			// title-anchored end, or a dash then a plain chapter end.
			p = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
			fnGetNonTerminal("more-Chapter").AddProduction(p);

			p = CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
			fnGetNonTerminal("more-Chapter").AddProduction(p);

			p = CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Chapter-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("Chapter-cont"));
			fnGetNonTerminal("Chapter-default-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("start-Book-default"), fnGetElement("X-Y-separator"));
			fnGetNonTerminal("desc-from-Chapter").AddProduction(p);

			p = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
			fnGetNonTerminal("Chapter-asc").AddProduction(p);

			// Trace of "3:14-4:2": desc-from-Chapter takes 3 as start-field2 and the colon,
			// Chapter-asc takes 14 as start-field3, more-Chapter takes the dash and
			// Chapter-ending, whose desc-from-Chapter-ending sets end-field2 to 4 and whose
			// Chapter-ending-asc sets end-field3 to 2. "14-16" skips both optional book parts and
			// fills only field3 values.
			p = CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("Chapter-asc"));
			fnGetNonTerminal("Chapter-range").AddProduction(p);

			p = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-Book").AddProduction(p);

			p = CreateProduction(fnGetElement("Book-range"));
			fnGetNonTerminal("next-Book").AddProduction(p);

			if (parseType != ParseType.StandAlone)
			{
				p = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Book-ending").AddProduction(p);
			}

			p = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("more-Book-ending").AddProduction(p);

			p = CreateProduction(fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Book-ending-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("Book-ending-cont"));
			fnGetNonTerminal("Book-default-ending-cont").AddProduction(p);

			// After an end book number, either the usual continuation or a separator and an end
			// chapter, as in the "4:2" of "3:1-4:2".
			p = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
			fnGetNonTerminal("Book-default-ending-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("end-Book-default"), fnGetElement("Book-default-ending-cont"));
			fnGetNonTerminal("Book-ending-asc").AddProduction(p);

			p = CreateProduction(fnGetElement("Book-ending-asc"));
			fnGetNonTerminal("Book-ending").AddProduction(p);

			if (parseType != ParseType.StandAlone)
			{
				p = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Book").AddProduction(p);
			}

			p = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
			fnGetNonTerminal("more-Book").AddProduction(p);

			// Lets a range join two plain book numbers: "3-5" gives start-field2 3 and end-field2
			// 5.
			p = CreateProduction(fnGetElement("range-separator"), fnGetElement("Book-ending"));
			fnGetNonTerminal("more-Book").AddProduction(p);

			p = CreateProduction(fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Book-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("Book-cont"));
			fnGetNonTerminal("Book-default-cont").AddProduction(p);

			// A start book may instead be followed by a separator and a whole chapter part, so
			// book and chapter ranges share one path.
			p = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
			fnGetNonTerminal("Book-default-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("start-Book-default"), fnGetElement("Book-default-cont"));
			fnGetNonTerminal("Book-asc").AddProduction(p);

			p = CreateProduction(fnGetElement("Book-asc"));
			fnGetNonTerminal("Book-range").AddProduction(p);

			p = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-Work").AddProduction(p);

			if (parseType != ParseType.StandAlone)
			{
				p = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Work-ending").AddProduction(p);
			}

			p = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("more-Work-ending").AddProduction(p);

			// This overload takes the parse type and its result is checked for null; when it is
			// null, Work-ending-cont gets no production from this line.
			p = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
			if (p != null)
				fnGetNonTerminal("Work-ending-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("Work-ending-cont"));
			fnGetNonTerminal("Work-default-ending-cont").AddProduction(p);

			// After an end work title, either the continuation or a word separator and an end book
			// part, as in a title followed by "4:2".
			p = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc"));
			fnGetNonTerminal("Work-default-ending-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont"));
			fnGetNonTerminal("Work-ending-asc").AddProduction(p);

			p = CreateProduction(fnGetElement("Work-ending-asc"));
			fnGetNonTerminal("Work-ending").AddProduction(p);

			if (parseType != ParseType.StandAlone)
			{
				p = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Work").AddProduction(p);
			}

			// Unlike the book and chapter levels, no plain Work-ending alternative is added here,
			// so the far end of a work range must itself be title-anchored.
			p = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
			fnGetNonTerminal("more-Work").AddProduction(p);

			p = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
			if (p != null)
				fnGetNonTerminal("Work-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("Work-cont"));
			fnGetNonTerminal("Work-default-cont").AddProduction(p);

			// A start work title may be followed by a word separator and a full book part, e.g. a
			// title then "3:14".
			p = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc"));
			fnGetNonTerminal("Work-default-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("start-Work-default"), fnGetElement("Work-default-cont"));
			fnGetNonTerminal("Work-asc").AddProduction(p);

			p = CreateProduction(fnGetElement("Work-asc"));
			fnGetNonTerminal("Work-range").AddProduction(p);

			// An author title must be followed by a word separator and a complete work reference,
			// both for the start and the end of a range.
			p = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-ending-asc"));
			fnGetNonTerminal("Author-default-ending-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-ending-cont"));
			fnGetNonTerminal("Author-ending-asc").AddProduction(p);

			p = CreateProduction(fnGetElement("Author-ending-asc"));
			fnGetNonTerminal("Author-ending").AddProduction(p);

			p = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-asc"));
			fnGetNonTerminal("Author-default-cont").AddProduction(p);

			p = CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-cont"));
			fnGetNonTerminal("Author-asc").AddProduction(p);

			p = CreateProduction(fnGetElement("Author-asc"));
			fnGetNonTerminal("Author-range").AddProduction(p);

			// detect, parse-none and parse-data-type all reduce to external-anchored-range, so
			// they match only references that start with a title.
			p = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("detect").AddProduction(p);

			p = CreateProduction(fnGetElement("detect"));
			fnGetNonTerminal("parse-none").AddProduction(p);

			p = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(p);

			p = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(p);

			// Each parse-levelN-anchors chains to the previous level's anchors, not to
			// parse-levelN itself; so parse-level2 adds a bare Book-range, parse-level3 adds a
			// bare Chapter-range, and parse-level3 does not reach Book-range through that chain.
			p = CreateProduction(fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level0").AddProduction(p);

			p = CreateProduction(fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level1-anchors").AddProduction(p);

			p = CreateProduction(fnGetElement("parse-level1-anchors"));
			fnGetNonTerminal("parse-level1").AddProduction(p);

			p = CreateProduction(fnGetElement("parse-level1-anchors"));
			fnGetNonTerminal("parse-level2-anchors").AddProduction(p);

			p = CreateProduction(fnGetElement("parse-level2-anchors"));
			fnGetNonTerminal("parse-level2").AddProduction(p);

			p = CreateProduction(fnGetElement("Book-range"));
			fnGetNonTerminal("parse-level2").AddProduction(p);

			p = CreateProduction(fnGetElement("parse-level2-anchors"));
			fnGetNonTerminal("parse-level3-anchors").AddProduction(p);

			p = CreateProduction(fnGetElement("parse-level3-anchors"));
			fnGetNonTerminal("parse-level3").AddProduction(p);

			p = CreateProduction(fnGetElement("Chapter-range"));
			fnGetNonTerminal("parse-level3").AddProduction(p);

			// The result holds the built-in terminals, the helper rules and every rule name
			// created through fnGetElement.
			return dictElements;
		}
	}
}
