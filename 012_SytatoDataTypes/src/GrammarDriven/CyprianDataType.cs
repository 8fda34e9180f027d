/*
 * Parses citation-style references into up to three nested fields, each tagged as a start or end
 * value: a work title (plain or ambiguous), a book and a chapter, optionally led by an author
 * name. GenerateGrammar builds a fresh dictionary of named grammar elements for one culture and
 * parse type. It registers leaf elements first, then punctuation tokens, then nonterminals for
 * each level wired together by name, and finally entry nonterminals such as parse-data-type,
 * detect and parse-level0 to parse-level3. Nonterminals are created on first mention, so a rule
 * may refer to one whose productions are added later. Non-English parse types also accept
 * separator-delimited lists of references.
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
	public sealed class CyprianDataType : GrammarDrivenDataTypeBase
	{
		public CyprianDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Field names from outermost to innermost, matching the AsField tags in GenerateGrammar:
		/// start-field1 gets the work or ambiguous-work title, start-field2 the book number or
		/// preface entry, and start-field3 the chapter number. A new array is built on each read.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", }; }
		}

		/// <summary>
		/// Closing side of a range, in the same order as StartHierarchy; in this grammar the end
		/// fields are reached only after a range separator (a dash).
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", }; }
		}

		/// <summary>
		/// Builds the type and calls Initialize on it before handing it back, so callers of this
		/// factory get an initialized instance.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var cyd = new CyprianDataType(strName);
			cyd.Initialize();
			return cyd;
		}

		/// <summary>
		/// All elements share one dictionary, so every mention of a name resolves to the same
		/// object and the grammar forms a graph that can be recursive. For example, in non-English
		/// grammars more-Chapter reaches next-Chapter, which leads back through Chapter-range to
		/// more-Chapter.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Looks up a name and, if it is absent, inserts an empty NonTerminal under it; the
			// first mention of any name creates it and every later mention returns that same
			// object.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// Same lookup, cast to NonTerminal so productions can be added; the as cast yields
			// null for names registered below as other element kinds, such as ws, so nt must only
			// be used on names not added in that block.
			Func<string, NonTerminal<string, GrammarParsingResult>> nt = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			#region complex productions
			// These Add calls must come before any fnGetElement of the same names; otherwise a
			// NonTerminal would already sit under the name and Add would throw on the duplicate
			// key.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// Matches a number written with a thousands comma as three parts. For 12,345 the parts
			// are 12, the comma and 345, giving NumericValue 12 * 1000 + 345 = 12345, with
			// Original built by concatenating each part's Original in order. The comma part,
			// list[1], does not enter the value.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With((nonTerminal) =>
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>((list) => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
				{
					NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue,
					NumberStyle = NumberStyle.Arabic
				}, new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str)
				{
					NumericValue = int.Parse(str),
					NumberStyle = NumberStyle.Arabic
				}, (str) => Regex.IsMatch(str, "[0-9]{1,2}")),
				MatchString(",", culture, parseType),
				new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str)
				{
					NumericValue = int.Parse(str),
					NumberStyle = NumberStyle.Arabic
				}, (str) => Regex.IsMatch(str, "[0-9]{3}")))
			)));

			// Title-table leaves, each filled for this culture and parse type; the work and
			// ambiguous-work tables read the same work key, but the ambiguous one goes through
			// SpecificValuesFromTitleTable.
			dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
			dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", new string[] { "1" }));
			dictElements.Add("ambiguouswork-table", SpecificValuesFromTitleTable(culture, parseType, "ambiguouswork-table", "work", new string[] { "1" }));
			dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType, "preface-table", "preface"));
			#endregion

			#region simple productions
			#region tokens

			// Any Unicode dash punctuation (\p{Pd}, such as hyphen-minus or en dash) with optional
			// whitespace on either side, so 3-4, 3 – 4 and 3 -4 all separate a range.
			nt("dash").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchRegex("\\p{Pd}"),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			)
			);

			// Period and colon allow optional whitespace on both sides and are used only as X-Y
			// separators between book and chapter.
			nt("period").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			)
			);
			
			nt("colon").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			)
			);

			// Unlike the tokens above, whitespace after the semicolon is required, so 3; 4 matches
			// here while 3;4 does not.
			nt("semicolon-ws").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(";", culture, parseType),
				fnGetElement("ws")
			)
			);

			// Trailing whitespace is required here too: 3, 4 matches this token, 3,4 does not.
			nt("comma-ws").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(",", culture, parseType),
				fnGetElement("ws")
			)
			);

			// Each level value is an upper or lower Roman or an Arabic numeral, tagged into the
			// field for its level and side: chapters into field3, books into field2 (which also
			// accepts preface-table entries) and titles into field1.
			nt("end-Chapter-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))));
			nt("end-Chapter-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))));
			nt("end-Chapter-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));

			nt("start-Chapter-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))));
			nt("start-Chapter-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))));
			nt("start-Chapter-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

			nt("end-Book-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))));
			nt("end-Book-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))));
			nt("end-Book-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
			nt("end-Book-default").AddProduction(CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field2"))));

			nt("start-Book-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))));
			nt("start-Book-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))));
			nt("start-Book-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
			nt("start-Book-default").AddProduction(CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field2"))));

			nt("end-AmbiguousWork-default").AddProduction(CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("end-field1"))));
			nt("start-AmbiguousWork-default").AddProduction(CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("start-field1"))));

			nt("end-Work-default").AddProduction(CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))));
			nt("start-Work-default").AddProduction(CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))));

			// Author names come from author-table and are not tagged into any field, so the field
			// hierarchy starts at the work title that follows.
			nt("Author-default").AddProduction(CreateProduction(fnGetElement("author-table")));

			// list-separator splits the items of a list; range-separator joins the start and end
			// of a range.
			nt("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
			nt("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			nt("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

			// X-Y-separator sits between book and chapter, so 3 12, 3, 12, 3:12 and 3.12 all read
			// as book 3 chapter 12; X-YWord-separator sits between a title and its book and
			// accepts only whitespace or a comma.
			nt("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			nt("X-Y-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			nt("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));
			nt("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));

			nt("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			nt("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			#endregion
			#region anchored work-based ranges

			// Anchored references start with a title: internal ones with an ambiguous-work title,
			// external ones with a work title or an author. The -range forms open a reference and
			// the -ending forms close one after a dash.
			nt("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-ending")));
			nt("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));
			nt("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Work-ending")));
			nt("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Author-ending")));
			nt("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Work-range")));
			nt("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Author-range")));

			nt("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
			nt("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));

			nt("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
			nt("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			#region AmbiguousWork

			// An item following a list separator after an ambiguous-work reference must itself
			// start with a title.
			nt("next-AmbiguousWork").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			// List alternatives are added only for non-English parse types, so an English grammar
			// has no separator-delimited lists at any level and no recursion through the next-*
			// rules.
			if (parseType != ParseType.English)
			{
				nt("more-AmbiguousWork-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)
				));
			}

			nt("more-AmbiguousWork-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())));

			{
				// This CreateProduction overload can return null depending on the parse type; the
				// nonterminal is then left without this production.
				var p = CreateProduction(parseType, null, 0, null,
					fnGetElement("more-AmbiguousWork-ending").AsOptional(() => GrammarParsingResult.Empty())
				);
				if (p != null)
					nt("AmbiguousWork-ending-cont").AddProduction(p);
			}

			// After a closing ambiguous-work title, either the reference ends, or the title is
			// followed by a closing book (and optionally a chapter) through Book-ending-asc.
			nt("AmbiguousWork-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("AmbiguousWork-ending-cont")
			));

			nt("AmbiguousWork-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Book-ending-asc")
			));

			nt("AmbiguousWork-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-AmbiguousWork-default"),
				fnGetElement("AmbiguousWork-default-ending-cont")));

			nt("AmbiguousWork-ending").AddProduction(CreateProduction(
				fnGetElement("AmbiguousWork-ending-asc")));

			if (parseType != ParseType.English)
			{
				nt("more-AmbiguousWork").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)
				));
			}

			// A dash after an ambiguous-work start may only be followed by another titled
			// reference, not by a bare book or chapter.
			nt("more-AmbiguousWork").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			));

			{
				var p = CreateProduction(parseType, null, 0, null, 
					fnGetElement("more-AmbiguousWork").AsOptional(() => GrammarParsingResult.Empty())
				);
				if (p != null)
					nt("AmbiguousWork-cont").AddProduction(p);
			}

			nt("AmbiguousWork-default-cont").AddProduction(CreateProduction(
				fnGetElement("AmbiguousWork-cont")
			));

			// A title followed by a book descends into Book-asc, which may in turn descend to a
			// chapter.
			nt("AmbiguousWork-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Book-asc")
			));

			nt("AmbiguousWork-asc").AddProduction(CreateProduction(
				fnGetElement("start-AmbiguousWork-default"),
				fnGetElement("AmbiguousWork-default-cont")));

			nt("AmbiguousWork-range").AddProduction(CreateProduction(
				fnGetElement("AmbiguousWork-asc")));

			#endregion
			#region Chapter

			// After a chapter, a list item may be a new titled reference or just another chapter,
			// optionally with its book, as in 3.12; 14 or 3.12; 4.2.
			nt("next-Chapter").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			nt("next-Chapter").AddProduction(CreateProduction(fnGetElement("Chapter-range")));

			if (parseType != ParseType.English)
			{
				nt("more-Chapter-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
				));
			}

			nt("more-Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())
			));

			// Unlike the title levels, the chapter continuation is always added, without the
			// parse-type-dependent overload.
			nt("Chapter-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Chapter-ending").AsOptional(() => GrammarParsingResult.Empty())
			));

			nt("Chapter-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Chapter-ending-cont")
			));

			// Optional book prefix on the closing chapter: 3.12-4.2 ends at book 4 chapter 2,
			// while 3.12-15 fills only end-field3 with 15.
			nt("desc-from-Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("end-Book-default"),
				fnGetElement("X-Y-separator")
			));

			nt("Chapter-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Chapter-default"),
				fnGetElement("Chapter-default-ending-cont")
			));

			nt("Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")
			));

			nt("Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Chapter-ending").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("Chapter-ending-asc")
			));

			if (parseType != ParseType.English)
			{
				nt("more-Chapter").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
				));
			}

			// Two range forms after a dash: a titled reference, or a closing chapter with an
			// optional book as defined by Chapter-ending.
			nt("more-Chapter").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			));

			nt("more-Chapter").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Chapter-ending")
			));

			nt("Chapter-cont").AddProduction(CreateProduction(
				fnGetElement("more-Chapter").AsOptional(() => GrammarParsingResult.Empty())
			));

			nt("Chapter-default-cont").AddProduction(CreateProduction(
				fnGetElement("Chapter-cont")
			));

			nt("desc-from-Chapter").AddProduction(CreateProduction(
				fnGetElement("start-Book-default"),
				fnGetElement("X-Y-separator")
			));

			nt("Chapter-asc").AddProduction(CreateProduction(
				fnGetElement("start-Chapter-default"),
				fnGetElement("Chapter-default-cont")
			));

			// The optional leading book lets a chapter reference carry its book, as in 4.2;
			// Chapter-range is used on its own by next-Chapter and parse-level3.
			nt("Chapter-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-Chapter").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("Chapter-asc")
			));

			#endregion
			#region Book

			// Book rules repeat the chapter pattern one level up: Book-asc reads a starting book,
			// then either a continuation or an X-Y-separator followed by Chapter-asc.
			nt("next-Book").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			nt("next-Book").AddProduction(CreateProduction(fnGetElement("Book-range")));

			if (parseType != ParseType.English)
			{
				nt("more-Book-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
				));
			}

			nt("more-Book-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())
			));

			nt("Book-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Book-ending").AsOptional(() => GrammarParsingResult.Empty())
			));

			nt("Book-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Book-ending-cont")
			));

			// A closing book may carry a closing chapter, so 3-4.2 ends at book 4 chapter 2, while
			// 3-4 sets only end-field2.
			nt("Book-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Chapter-ending-asc")
			));

			nt("Book-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Book-default"),
				fnGetElement("Book-default-ending-cont")
			));

			nt("Book-ending").AddProduction(CreateProduction(
				fnGetElement("Book-ending-asc")
			));

			if (parseType != ParseType.English)
			{
				nt("more-Book").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
				));
			}

			nt("more-Book").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			));

			nt("more-Book").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Book-ending")
			));

			nt("Book-cont").AddProduction(CreateProduction(
				fnGetElement("more-Book").AsOptional(() => GrammarParsingResult.Empty())
			));

			nt("Book-default-cont").AddProduction(CreateProduction(
				fnGetElement("Book-cont")
			));

			nt("Book-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Chapter-asc")
			));

			nt("Book-asc").AddProduction(CreateProduction(
				fnGetElement("start-Book-default"),
				fnGetElement("Book-default-cont")
			));

			nt("Book-range").AddProduction(CreateProduction(
				fnGetElement("Book-asc")
			));

			#endregion
			#region Work

			// Work rules mirror the ambiguous-work ones but use work-table; a list after a work
			// must also continue with a titled reference.
			nt("next-Work").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			if (parseType != ParseType.English)
			{
				nt("more-Work-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
				));
			}

			nt("more-Work-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())
			));

			{
				var p = CreateProduction(parseType, null, 0, null, 
					fnGetElement("more-Work-ending").AsOptional(() => GrammarParsingResult.Empty())
				);
				if (p != null)
					nt("Work-ending-cont").AddProduction(p);
			}

			nt("Work-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Work-ending-cont")
			));

			nt("Work-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Book-ending-asc")
			));

			nt("Work-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Work-default"),
				fnGetElement("Work-default-ending-cont")
			));

			nt("Work-ending").AddProduction(CreateProduction(
				fnGetElement("Work-ending-asc")
			));

			if (parseType != ParseType.English)
			{
				nt("more-Work").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
				));
			}

			nt("more-Work").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			));

			{
				var p = CreateProduction(parseType, null, 0, null, 
					fnGetElement("more-Work").AsOptional(() => GrammarParsingResult.Empty())
				);
				if (p != null)
					nt("Work-cont").AddProduction(p);
			}

			nt("Work-default-cont").AddProduction(CreateProduction(
				fnGetElement("Work-cont")
			));

			nt("Work-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Book-asc")
			));

			nt("Work-asc").AddProduction(CreateProduction(
				fnGetElement("start-Work-default"),
				fnGetElement("Work-default-cont")
			));

			nt("Work-range").AddProduction(CreateProduction(
				fnGetElement("Work-asc")
			));

			#endregion
			#region Author

			// An author reference needs a work or ambiguous-work title after the name, separated
			// by whitespace or a comma; the name alone never forms a reference.
			nt("Author-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("AmbiguousWork-ending-asc")
			));

			nt("Author-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Work-ending-asc")
			));

			nt("Author-ending-asc").AddProduction(CreateProduction(
				fnGetElement("Author-default"),
				fnGetElement("Author-default-ending-cont")
			));

			nt("Author-ending").AddProduction(CreateProduction(
				fnGetElement("Author-ending-asc")
			));

			nt("Author-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("AmbiguousWork-asc")
			));

			nt("Author-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Work-asc")
			));

			nt("Author-asc").AddProduction(CreateProduction(
				fnGetElement("Author-default"),
				fnGetElement("Author-default-cont")
			));

			nt("Author-range").AddProduction(CreateProduction(
				fnGetElement("Author-asc")
			));

			#endregion
			#region generics

			{
				// detect gets the ambiguous-work alternative only when this overload returns a
				// production for the parse type; titled work and author references are added to
				// detect for every parse type.
				var p = CreateProduction(parseType, 80, 80, null, fnGetElement("AmbiguousWork-range"));
				if (p != null)
					nt("detect").AddProduction(p);
			}

			nt("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			// parse-none delegates to detect.
			nt("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));

			#endregion
			#endregion
			#region standard driver

			// parse-data-type accepts any reference that starts with a title, including
			// ambiguous-work ones, for every parse type.
			nt("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			nt("parse-data-type").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));

			nt("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			nt("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));

			// The anchors chain passes only title-led references down to each level: level0 and
			// level1 accept just those, level2 adds a bare book range such as 3-4, and level3 adds
			// a bare chapter range such as 12 or 3.12-15. level3 does not include Book-range
			// itself.
			nt("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			nt("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			nt("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));

			nt("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			nt("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
			nt("parse-level2").AddProduction(CreateProduction(fnGetElement("Book-range")));

			nt("parse-level3-anchors").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
			nt("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
			nt("parse-level3").AddProduction(CreateProduction(fnGetElement("Chapter-range")));
			#endregion
			#endregion
			// Every element built above is returned keyed by name, including the leaf elements and
			// the entry nonterminals.
			return dictElements;
		}
	}
}
