/*
 * Builds the parsing grammar for references shaped as author, work, book and chapter, and stores
 * each matched level in numbered start and end fields. GenerateGrammar fills one dictionary of
 * named production elements. Terminals go in first. Rules are then created as empty nonterminals
 * the first time they are mentioned and given their alternatives afterwards, so a rule can refer
 * to another before or after that rule is defined. Work and author names come from the title
 * table, and book and chapter numbers come from the roman, lower-roman and arabic number
 * terminals. The entry rules at the end decide how deep into the hierarchy a match may begin, and
 * list continuations are left out when the parse type is Detection.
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
	/// Data type for references to the works of Gregory Nazianzen.
	/// </summary>
	public sealed class GregoryNazianzenDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GregoryNazianzenDataType"/> class.
		/// </summary>
		public GregoryNazianzenDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Define the start hierarchy.
		/// </summary>
		protected override string[] StartHierarchy
		{
			// Index order ties the fields to levels: the AsField transforms below put the work in
			// start-field1, the book in start-field2 and the chapter in start-field3.
			get { return new[] { "start-field1", "start-field2", "start-field3" }; }
		}

		/// <summary>
		/// Define the end hierarchy.
		/// </summary>
		protected override string[] EndHierarchy
		{
			// Mirrors StartHierarchy for the closing side of a range, filled through the end-
			// rules; for example, end-field3 receives the last chapter parsed by
			// Chapter-ending-asc.
			get { return new[] { "end-field1", "end-field2", "end-field3" }; }
		}

		/// <summary>
		/// Builds the instance and runs Initialize on it before returning, so callers only get the
		/// object after that step has run.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var gndt = new GregoryNazianzenDataType(strName);
			gndt.Initialize();

			return gndt;
		}

		/// <summary>
		/// Each call returns a new dictionary, so grammars built for different cultures or parse
		/// types share no nonterminal objects created here. Entries are keyed by rule name, and
		/// matching would begin from the entry rules defined at the end (detect, parse-none,
		/// parse-data-type and parse-level0 to parse-level3).
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Looks up a name and, when it is absent, stores a new empty NonTerminal under it. A
			// rule can therefore be referenced before its productions exist, and later
			// AddProduction calls reach the same shared object.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// The as cast yields null for entries that are not NonTerminal, such as the terminals
			// added below, so only rule names should be passed here before calling AddProduction
			// on the result.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// Terminals
			dictElements.Add("ws", Whitespace);
			// Terminals are added with Add before any lookup through fnGetElement. If a lookup for
			// one of these keys ran first, it would store a NonTerminal under that key, and the
			// later Add would throw on the duplicate.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			//<long-arabic> ::= [0-9]{1,2} "," [0-9]{3}
			dictElements.Add("long-arabic",
				new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
					nonTerminal =>
					{
						// Matches one or two digits, then the comma for this culture, then three
						// digits. The combining lambda skips list[1], the comma, and joins all the
						// originals. For 12,345 the parts give 12 and 345, so NumericValue becomes
						// 12 * 1000 + 345 = 12345 and Original is the text 12,345.
						nonTerminal.AddProduction(
							new Production<string, GrammarParsingResult>(
								(list) => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
								new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, (str) => Regex.IsMatch(str, "[0-9]{1,2}")),
								MatchString(",", culture, parseType),
								new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, (str) => Regex.IsMatch(str, "[0-9]{3}"))));
					}));

			// <author-table> and <work-table> are read from the title table
			dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
			// Both tables are built by ValuesFromTitleTable for this culture and parse type. The
			// work-table result later fills field1, while the author-table result passes through
			// Author-default without being assigned to any field.
			dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));

			//<dash> ::= ws? \p{Pd} ws? </dash>
			var production = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// Whitespace on either side is optional and yields an Empty result, so both 3-4 and 3
			// – 4 match. The dash itself may be any character in the Unicode dash punctuation
			// category.
			fnGetNonTerminal("dash").AddProduction(production);

			//<period> ::= ws? "." ws? </period>
			production = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("period").AddProduction(production);

			//<colon> ::= ws? ":" ws? </colon>
			production = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("colon").AddProduction(production);

			//<semicolon-ws> ::= ws? ";" ws </semicolon-ws>
			production = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws"));
			// Unlike the dash, period and colon rules, the semicolon must be followed by
			// whitespace, so a semicolon with text directly after it does not match this rule.
			fnGetNonTerminal("semicolon-ws").AddProduction(production);

			//<comma-ws>::= ws? "," ws </comma-ws>
			production = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws"));
			// Same shape as semicolon-ws: a comma only counts here when whitespace follows it, so
			// a comma with a digit right after it does not satisfy this rule.
			fnGetNonTerminal("comma-ws").AddProduction(production);

			// <end-Chapter-default> | <start-Chapter-default> ::= <upper-roman> | <lower-roman> | <arabic>
			production = CreateProduction(
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
			// Each number style is a separate alternative. The Transform stores the match as
			// end-field3, the chapter slot of EndHierarchy, and the start- rules below store the
			// same three styles as start-field3.
			fnGetNonTerminal("end-Chapter-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal("end-Chapter-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal("end-Chapter-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal("start-Chapter-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal("start-Chapter-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal("start-Chapter-default").AddProduction(production);

			// <end-Book-default> | <start-Book-default> ::= <upper-roman> | <lower-roman> | <arabic>
			production = CreateProduction(
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
			// Book numbers accept the same three number styles as chapters but land in field2, one
			// level above the chapter.
			fnGetNonTerminal("end-Book-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTerminal("end-Book-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTerminal("end-Book-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal("start-Book-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal("start-Book-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal("start-Book-default").AddProduction(production);

			// <end-Work-default> | <start-Work-default> ::= <work-table>
			production = CreateProduction(
				fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
			// Work names come only from the title table, never from the number terminals, and they
			// fill field1.
			fnGetNonTerminal("end-Work-default").AddProduction(production);
			production = CreateProduction(
				fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
			fnGetNonTerminal("start-Work-default").AddProduction(production);

			// <Author-default> ::= <author-table>
			production = CreateProduction(
				fnGetElement("author-table"));
			// No AsField transform is applied here, so the author match fills none of the
			// hierarchy fields in this grammar.
			fnGetNonTerminal("Author-default").AddProduction(production);

			// <list-separator> ::= <semicolon-ws>
			production = CreateProduction(
				fnGetElement("semicolon-ws"));
			// List items may be separated by a semicolon or a comma, and both forms require
			// trailing whitespace.
			fnGetNonTerminal("list-separator").AddProduction(production);

			// <list-separator> ::= <comma-ws>
			production = CreateProduction(
				fnGetElement("comma-ws"));
			fnGetNonTerminal("list-separator").AddProduction(production);

			// <range-separator> ::= <dash>
			production = CreateProduction(
				fnGetElement("dash"));
			fnGetNonTerminal("range-separator").AddProduction(production);

			// <X-Y-separator> ::= <ws>|<comma-ws>|<period>|<colon>
			production = CreateProduction(
				fnGetElement("ws"));
			// Between book and chapter, any of four separators is accepted. For 2.3, 2:3, 2, 3 or
			// 2 3, the first number goes to field2 and the second to field3. Because comma-ws is
			// also a list separator, the same text can fit either reading, and choosing between
			// them is left to the parser.
			fnGetNonTerminal("X-Y-separator").AddProduction(production);

			production = CreateProduction(
				fnGetElement("comma-ws"));
			fnGetNonTerminal("X-Y-separator").AddProduction(production);

			production = CreateProduction(
				fnGetElement("colon"));
			fnGetNonTerminal("X-Y-separator").AddProduction(production);

			production = CreateProduction(
				fnGetElement("period"));
			fnGetNonTerminal("X-Y-separator").AddProduction(production);

			// <X-YWord-separator> ::= <ws>|<comma-ws> 
			production = CreateProduction(
				fnGetElement("ws"));
			// Between author and work, or between work and book, only whitespace or comma-ws is
			// accepted. Period and colon appear only in X-Y-separator, which joins book to
			// chapter.
			fnGetNonTerminal("X-YWord-separator").AddProduction(production);

			production = CreateProduction(
				fnGetElement("comma-ws"));
			fnGetNonTerminal("X-YWord-separator").AddProduction(production);

			// <internal-anchored-ending> ::= <Work-ending> 
			production = CreateProduction(
				fnGetElement("Work-ending"));
			// Anchored endings and ranges carry a whole work or author reference. This lets a
			// range end or a list item return to a higher level instead of giving only a chapter
			// or book.
			fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

			// <internal-anchored-range> ::= <Work-range> 
			production = CreateProduction(
				fnGetElement("Work-range"));
			fnGetNonTerminal("internal-anchored-range").AddProduction(production);

			// <external-anchored-ending>    ::= <Author-ending> 
			production = CreateProduction(
				fnGetElement("Author-ending"));
			// The external variants start at the author level, one step above the internal
			// variants, which start at the work.
			fnGetNonTerminal("external-anchored-ending").AddProduction(production);

			// <external-anchored-range> ::= <Author-range> 
			production = CreateProduction(
				fnGetElement("Author-range"));
			fnGetNonTerminal("external-anchored-range").AddProduction(production);

			//<anchored-ending> ::=<internal-anchored-ending> 
			production = CreateProduction(
				fnGetElement("internal-anchored-ending"));
			// anchored-ending and anchored-range only offer the internal and external variants as
			// alternatives.
			fnGetNonTerminal("anchored-ending").AddProduction(production);

			//<anchored-ending> ::=<external-anchored-ending> 
			production = CreateProduction(
				fnGetElement("external-anchored-ending"));
			fnGetNonTerminal("anchored-ending").AddProduction(production);

			//<anchored-range> ::= <internal-anchored-range> 
			production = CreateProduction(
				fnGetElement("internal-anchored-range"));
			fnGetNonTerminal("anchored-range").AddProduction(production);

			//<anchored-range> ::= <external-anchored-range> 
			production = CreateProduction(
				fnGetElement("external-anchored-range"));
			fnGetNonTerminal("anchored-range").AddProduction(production);

			#region Chapters

			// <next-Chapter> ::= <anchored-range>  | <Chapter-range>
			// <more-Chapter-ending> ::= <list-separator> <next-Chapter> | <undefined>?
			production = CreateProduction(
				fnGetElement("anchored-range"));
			fnGetNonTerminal("next-Chapter").AddProduction(production);

			production = CreateProduction(
				fnGetElement("Chapter-range"));
			fnGetNonTerminal("next-Chapter").AddProduction(production);

			// List continuations are added only when the parse type is not Detection. A detection
			// grammar therefore accepts at most a single reference or range, while the optional
			// alternative after this block is added in every parse type.
			if (parseType != ParseType.Detection)
			{
				production = CreateProduction(
					fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
			}

			// Wrapped in AsOptional with an Empty result, so this alternative can succeed without
			// consuming any text.
			production = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("more-Chapter-ending").AddProduction(production);

			// <Chapter-ending-cont>  ::= <more-Chapter-ending>?
			production = CreateProduction(
				fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Chapter-ending-cont").AddProduction(production);

			// <Chapter-default-ending-cont>  ::= <Chapter-ending-cont>
			production = CreateProduction(
				fnGetElement("Chapter-ending-cont"));
			fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

			// <desc-from-Chapter-ending> ::= <end-Book-default> <X-Y-separator> 
			production = CreateProduction(
				fnGetElement("end-Book-default"), fnGetElement("X-Y-separator"));
			// Lets a range ending restate its book before the chapter. In 3.4–5.6, the part after
			// the dash sets end-field2 to 5 through this rule and end-field3 to 6 through
			// Chapter-ending-asc.
			fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(production);

			// <Chapter-ending-asc>   ::= <end-Chapter-default> <Chapter-default-ending-cont>     
			production = CreateProduction(
				fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
			fnGetNonTerminal("Chapter-ending-asc").AddProduction(production);

			// <Chapter-ending>  ::= <anchored-ending> | <desc-from-Chapter-ending>? <Chapter-ending-asc> 
			production = CreateProduction(
				fnGetElement("anchored-ending"));
			fnGetNonTerminal("Chapter-ending").AddProduction(production);

			// desc-from-Chapter-ending is optional, so an ending of just 6 updates only end-field3
			// and leaves end-field2 unset by this rule.
			production = CreateProduction(
				fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Chapter-ending-asc"));
			fnGetNonTerminal("Chapter-ending").AddProduction(production);

			#endregion

			#region Chapter Range

			// <more-Chapter> ::= <list-separator> <next-Chapter> | <range-separator> <anchored-ending>
			// | <range-separator> <Chapter-ending>
			if (parseType != ParseType.Detection)
			{
				production = CreateProduction(
					fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Chapter").AddProduction(production);
			}

			// After a dash, a chapter range may close with either a full work or author ending or
			// with a chapter ending, which can itself restate the book.
			production = CreateProduction(
				fnGetElement("range-separator"), fnGetElement("anchored-ending"));
			fnGetNonTerminal("more-Chapter").AddProduction(production);

			production = CreateProduction(
				fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
			fnGetNonTerminal("more-Chapter").AddProduction(production);

			// <Chapter-cont> ::= <more-Chapter>?
			production = CreateProduction(
				fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Chapter-cont").AddProduction(production);

			// <Chapter-default-cont> ::= <Chapter-cont>
			production = CreateProduction(
				fnGetElement("Chapter-cont"));
			fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

			// <desc-from-Chapter> ::= <start-Book-default> <X-Y-separator> 
			production = CreateProduction(
				fnGetElement("start-Book-default"), fnGetElement("X-Y-separator"));
			fnGetNonTerminal("desc-from-Chapter").AddProduction(production);

			// <Chapter-asc> ::= <start-Chapter-default> <Chapter-default-cont> 
			production = CreateProduction(
				fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
			fnGetNonTerminal("Chapter-asc").AddProduction(production);

			// <Chapter-range> ::= <desc-from-Chapter>? <Chapter-asc>
			production = CreateProduction(
				fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("Chapter-asc"));
			// With the optional book prefix, a standalone fragment such as 2.3 sets start-field2
			// and start-field3; without the prefix, only start-field3 is set.
			fnGetNonTerminal("Chapter-range").AddProduction(production);

			#endregion

			#region Books

			// <next-Book> ::= <anchored-range>  | <Book-range>
			// <more-Book-ending> ::= <list-separator> <next-Book>

			production = CreateProduction(
				fnGetElement("anchored-range"));
			// A following list item may restate a full work or author reference, or be another
			// book range.
			fnGetNonTerminal("next-Book").AddProduction(production);

			production = CreateProduction(
				fnGetElement("Book-range"));
			fnGetNonTerminal("next-Book").AddProduction(production);

			if (parseType != ParseType.Detection)
			{
				production = CreateProduction(
					fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Book-ending").AddProduction(production);
			}

			// <more-Book-ending> ::= <undefined>
			production = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("more-Book-ending").AddProduction(production);

			// <Book-ending-cont>  ::= <more-Book-ending>
			production = CreateProduction(
				fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Book-ending-cont").AddProduction(production);

			// <Book-default-ending-cont> ::= <Book-ending-cont>
			production = CreateProduction(
				fnGetElement("Book-ending-cont"));
			fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);

			// <Book-default-ending-cont> ::= <X-Y-separator> <Chapter-ending-asc>
			production = CreateProduction(
				fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
			// The second alternative lets a book ending step down to a chapter. For 2–5.6 reached
			// through Book-range, 2 is start-field2, and after the dash 5 becomes end-field2 and 6
			// becomes end-field3.
			fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);

			// <Book-ending-asc>   ::= <end-Book-default> <Book-default-ending-cont>     
			production = CreateProduction(
				fnGetElement("end-Book-default"), fnGetElement("Book-default-ending-cont"));
			fnGetNonTerminal("Book-ending-asc").AddProduction(production);

			// <Book-ending>  ::= <Book-ending-asc> 
			production = CreateProduction(
				fnGetElement("Book-ending-asc"));
			fnGetNonTerminal("Book-ending").AddProduction(production);

			#endregion

			#region Book Range

			// <more-Book> ::= <list-separator> <next-Book> | <range-separator> <anchored-ending>
			// | <range-separator> <Book-ending>
			if (parseType != ParseType.Detection)
			{
				// The same Detection rule applies as for chapters: list continuation of books is
				// added only outside detection.
				production = CreateProduction(
					fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Book").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("range-separator"), fnGetElement("anchored-ending"));
			fnGetNonTerminal("more-Book").AddProduction(production);

			// A dash after a book may close with a book ending, which can go on to a chapter, or
			// with an anchored work or author ending.
			production = CreateProduction(
				fnGetElement("range-separator"), fnGetElement("Book-ending"));
			fnGetNonTerminal("more-Book").AddProduction(production);

			// <Book-cont> ::= <more-Book>?
			production = CreateProduction(
				fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Book-cont").AddProduction(production);

			// <Book-default-cont> ::= <Book-cont>
			production = CreateProduction(
				fnGetElement("Book-cont"));
			fnGetNonTerminal("Book-default-cont").AddProduction(production);

			// <Book-default-cont> ::= <X-Y-separator> <Chapter-asc>
			production = CreateProduction(
				fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
			// Book-default-cont either ends the book reference, with an optional list or range
			// continuation, or steps down to a chapter after an X-Y separator.
			fnGetNonTerminal("Book-default-cont").AddProduction(production);

			// <Book-asc> ::= <start-Book-default> <Book-default-cont> 
			production = CreateProduction(
				fnGetElement("start-Book-default"), fnGetElement("Book-default-cont"));
			fnGetNonTerminal("Book-asc").AddProduction(production);

			// <Book-range> ::= <Book-asc>
			production = CreateProduction(
				fnGetElement("Book-asc"));
			fnGetNonTerminal("Book-range").AddProduction(production);

			#endregion

			#region Works

			// <next-Work> ::= <anchored-range>
			// <more-Work-ending> ::= <list-separator> <next-Work>

			production = CreateProduction(
				fnGetElement("anchored-range"));
			// Unlike next-Book and next-Chapter, a following work item must be an anchored range,
			// so each list item after a work restates a full work or author reference.
			fnGetNonTerminal("next-Work").AddProduction(production);

			if (parseType != ParseType.Detection)
			{
				production = CreateProduction(
					fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Work-ending").AddProduction(production);
			}

			// <more-Work-ending> ::= <undefined>
			production = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("more-Work-ending").AddProduction(production);

			// <Work-ending-cont>  ::= <more-Work-ending>
			production = CreateProduction(parseType, null, 0, null,
				fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
			// This overload can return null, which the check allows for; the production is added
			// to Work-ending-cont only when one was built.
			if (production != null)
				fnGetNonTerminal("Work-ending-cont").AddProduction(production);

			// <Work-default-ending-cont> ::= <Work-ending-cont>
			production = CreateProduction(
				fnGetElement("Work-ending-cont"));
			fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

			// <Work-default-ending-cont> ::= <X-YWord-separator> <Book-ending-asc>
			production = CreateProduction(
				fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc"));
			// A work ending can descend to a book ending, which can descend further to a chapter
			// ending, so one ending may name a work, a book and a chapter.
			fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

			// <Work-ending-asc>   ::= <end-Work-default> <Work-default-ending-cont>     
			production = CreateProduction(
				fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont"));
			fnGetNonTerminal("Work-ending-asc").AddProduction(production);

			// <Work-ending>  ::= <Work-ending-asc> 
			production = CreateProduction(
				fnGetElement("Work-ending-asc"));
			fnGetNonTerminal("Work-ending").AddProduction(production);

			#endregion

			#region Work Range

			// <more-Work> ::= <list-separator> <next-Work> | <range-separator> <anchored-ending>
			if (parseType != ParseType.Detection)
			{
				production = CreateProduction(
					fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Work").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("range-separator"), fnGetElement("anchored-ending"));
			// Work ranges offer no dash followed by a bare Work-ending; after a dash, the work
			// level accepts only an anchored ending, meaning a full work or author reference.
			fnGetNonTerminal("more-Work").AddProduction(production);

			// <Work-cont> ::= <more-Work>?
			production = CreateProduction(parseType, null, 0, null,
				fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
			if (production != null)
				fnGetNonTerminal("Work-cont").AddProduction(production);

			// <Work-default-cont> ::= <Work-cont>
			production = CreateProduction(
				fnGetElement("Work-cont"));
			fnGetNonTerminal("Work-default-cont").AddProduction(production);

			// <Work-default-cont> ::= <X-YWord-separator> <Book-asc>
			production = CreateProduction(
				fnGetElement("X-YWord-separator"), fnGetElement("Book-asc"));
			fnGetNonTerminal("Work-default-cont").AddProduction(production);

			// <Work-asc> ::= <start-Work-default> <Work-default-cont> 
			production = CreateProduction(
				fnGetElement("start-Work-default"), fnGetElement("Work-default-cont"));
			// Worked path for a work name, whitespace, 2, a period, 3, a dash and 4: the work
			// fills start-field1; 2 enters Book-asc as start-field2; the period leads to
			// Chapter-asc, where 3 becomes start-field3; the dash goes through more-Chapter into
			// Chapter-ending-asc, which stores 4 as end-field3.
			fnGetNonTerminal("Work-asc").AddProduction(production);

			// <Work-range> ::= <Work-asc>
			production = CreateProduction(
				fnGetElement("Work-asc"));
			fnGetNonTerminal("Work-range").AddProduction(production);

			#endregion

			#region Authors

			// 	<Author-default-ending-cont> ::= <X-YWord-separator> <Work-ending-asc>
			production = CreateProduction(
				fnGetElement("X-YWord-separator"), fnGetElement("Work-ending-asc"));
			// Author endings and author ranges always continue into a work after a word separator,
			// so an author name on its own completes neither rule.
			fnGetNonTerminal("Author-default-ending-cont").AddProduction(production);

			// <Author-ending-asc>   ::= <Author-default> <Author-default-ending-cont>     
			production = CreateProduction(
				fnGetElement("Author-default"), fnGetElement("Author-default-ending-cont"));
			fnGetNonTerminal("Author-ending-asc").AddProduction(production);

			// <Author-ending>    ::= <Author-ending-asc> 
			production = CreateProduction(
				fnGetElement("Author-ending-asc"));
			fnGetNonTerminal("Author-ending").AddProduction(production);

			// 	<Author-default-cont> ::= <X-YWord-separator> <Work-asc>
			production = CreateProduction(
				fnGetElement("X-YWord-separator"), fnGetElement("Work-asc"));
			fnGetNonTerminal("Author-default-cont").AddProduction(production);

			// <Author-asc> ::= <Author-default> <Author-default-cont> 
			production = CreateProduction(
				fnGetElement("Author-default"), fnGetElement("Author-default-cont"));
			fnGetNonTerminal("Author-asc").AddProduction(production);

			// <Author-range>  ::= <Author-asc>
			production = CreateProduction(
				fnGetElement("Author-asc"));
			fnGetNonTerminal("Author-range").AddProduction(production);

			#endregion

			#region Detect

			// <detect> ::= <Work-range>
			production = CreateProduction(parseType, 80, 80, null,
				fnGetElement("Work-range"));
			// The work-led detect alternative uses the overload that can return null and is added
			// only when a production comes back; the author-led alternative below is always added.
			if (production != null)
				fnGetNonTerminal("detect").AddProduction(production);

			// <detect> ::= <external-anchored-range>
			production = CreateProduction(
				fnGetElement("external-anchored-range"));
			fnGetNonTerminal("detect").AddProduction(production);

			// <parse-none> ::= <detect>
			production = CreateProduction(
				fnGetElement("detect"));
			// parse-none accepts exactly what detect accepts.
			fnGetNonTerminal("parse-none").AddProduction(production);

			// <parse-data-type> ::= <external-anchored-range>
			production = CreateProduction(
				fnGetElement("external-anchored-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(production);

			// <parse-data-type> ::= <Work-range>
			production = CreateProduction(
				fnGetElement("Work-range"));
			// parse-data-type accepts either an author-led reference or a work-led reference.
			fnGetNonTerminal("parse-data-type").AddProduction(production);

			// <parse-level0-anchors> ::= <external-anchored-range>
			production = CreateProduction(
				fnGetElement("external-anchored-range"));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

			// <parse-level0-anchors> ::= <Work-range>
			production = CreateProduction(
				fnGetElement("Work-range"));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

			// <parse-level0> ::= <parse-level0-anchors>
			production = CreateProduction(
				fnGetElement("parse-level0-anchors"));
			// Each level's anchors rule includes the rule from the level below, so every level
			// accepts what level0 accepts. Level2 also accepts a bare book range, and level3 a
			// bare chapter range.
			fnGetNonTerminal("parse-level0").AddProduction(production);

			// <parse-level1-anchors> ::= <parse-level0-anchors>
			production = CreateProduction(
				fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

			// <parse-level1> ::= <parse-level1-anchors>
			production = CreateProduction(
				fnGetElement("parse-level1-anchors"));
			fnGetNonTerminal("parse-level1").AddProduction(production);

			// <parse-level2-anchors> ::= <parse-level1-anchors>
			production = CreateProduction(
				fnGetElement("parse-level1-anchors"));
			fnGetNonTerminal("parse-level2-anchors").AddProduction(production);

			// <parse-level2> ::= <parse-level2-anchors>
			production = CreateProduction(
				fnGetElement("parse-level2-anchors"));
			fnGetNonTerminal("parse-level2").AddProduction(production);

			// <parse-level2> ::= <Book-range>
			production = CreateProduction(
				fnGetElement("Book-range"));
			// Book-range lets level2 parsing begin directly at a book number with no work named
			// before it.
			fnGetNonTerminal("parse-level2").AddProduction(production);

			// <parse-level3-anchors> ::= <parse-level2-anchors>
			production = CreateProduction(
				fnGetElement("parse-level2-anchors"));
			fnGetNonTerminal("parse-level3-anchors").AddProduction(production);

			// <parse-level3> ::= <parse-level3-anchors>
			production = CreateProduction(
				fnGetElement("parse-level3-anchors"));
			fnGetNonTerminal("parse-level3").AddProduction(production);

			// <parse-level3> ::= <Chapter-range>
			production = CreateProduction(
				fnGetElement("Chapter-range"));
			// Chapter-range lets level3 parsing begin at a chapter number, optionally preceded by
			// its book.
			fnGetNonTerminal("parse-level3").AddProduction(production);

			#endregion

			// The dictionary holds the terminals, the title-table elements and every rule named
			// above, including nonterminals that were only referenced through fnGetElement and
			// given no productions here.
			return dictElements;
		}
	}
}
