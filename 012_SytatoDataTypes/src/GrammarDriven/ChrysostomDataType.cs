/*
 * Builds the citation grammar for this data type. The grammar is a table of named rules that
 * recognise references running from author and work (or an ambiguous work) down through book,
 * chapter and paragraph numbers, including lists and ranges. GenerateGrammar fills a dictionary
 * keyed by rule name, and two local helpers let any rule be referenced before its productions are
 * added. Number, whitespace and title-table elements come from inherited members, and leaf values
 * are tagged with the field names that StartHierarchy and EndHierarchy list. The parseType
 * argument drops list continuations in detect-only mode and is passed to the CreateProduction
 * overload that may yield no production. The last rules built, detect, parse-none, parse-data-type
 * and parse-level0 to parse-level4, are the top-level names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Only the grammar and the two field hierarchies are defined here; everything that consumes
	/// them is inherited from GrammarDrivenDataTypeBase.
	/// </summary>
	public sealed class ChrysostomDataType : GrammarDrivenDataTypeBase
	{
        public ChrysostomDataType(string strName) : base(strName) { }
         
        /// <summary>
        /// Field names ordered from the highest level down. In the grammar, field1 receives the
        /// work or ambiguous-work title, field2 the book (an arabic number or an argument-table
        /// value), field3 the chapter and field4 the paragraph. A fresh array is returned on every
        /// read.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] {"start-field1", "start-field2", "start-field3", "start-field4"}; }
        }

        /// <summary>
        /// Mirrors StartHierarchy position for position, so that index N names the end of the range
        /// whose start is at index N; the end-*-default rules tag their values with these names.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }

		//--------------------------------------------------------------------------------------------
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Construction is paired with the inherited Initialize call before the instance is
			// handed out. A caller that uses the constructor directly gets an instance on which
			// Initialize has not been called.
			var datatype = new ChrysostomDataType(strName);
			datatype.Initialize();
			return datatype;
		}

		/// <summary>
		/// Returns every named element of the grammar. Rules reference each other by name,
		/// including names such as AmbiguousWork-ending that are used well before their own
		/// productions are added, and recursive names such as next-Chapter that lead back into
		/// Chapter-range.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Resolves a rule name through GetOrAddValue, whose factory creates a NonTerminal
			// named after the key. The first mention of a name, whether as a use or a definition,
			// therefore registers the non-terminal that later AddProduction calls extend.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
				(str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// Casts with as, so the result is null for any element that is not a NonTerminal.
			// Every name passed to nt in this method is one that no Add call registers, so it
			// always reaches a NonTerminal created by fnGetElement.
			Func<string, NonTerminal<string, GrammarParsingResult>> nt =
				(str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			//--------------------------------------------------------------------------------------------
			// CHRYSOSTOM -- NON-TERMINAL RULES
			//--------------------------------------------------------------------------------------------
			dictElements.Add("ws", Whitespace);

			// Every Add has to run before fnGetElement first sees the same name. Otherwise the
			// helper would already have stored an empty NonTerminal under that key, and
			// Dictionary.Add would throw on the duplicate.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// A one- or two-digit group, a comma matched through MatchString with the current
			// culture and parse type, then a three-digit group. The With callback attaches the
			// single production to the new non-terminal before it is stored.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list =>
				  {
					  // Original is rebuilt by concatenating all three parts, comma included,
					  // while the value skips list[1]. For example, "12", "," and "345" give
					  // Original "12,345" and NumericValue 12 * 1000 + 345 = 12345.
					  return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
					  {
						  NumberStyle = NumberStyle.Arabic,
						  NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
					  };
				  },
				new[] { 
													  new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue=int.Parse(str)}, 
							str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                                                      MatchString(",", culture, parseType),
													  new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue=int.Parse(str)}, 
							str => Regex.IsMatch(str, @"[0-9]{3}")) }
													  ));
			}));
			dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
			// ValuesFromTitleTable reads the "work" column and takes an extra id list. The same
			// ids are repeated as a separate array for ambiguouswork-table on the next line, so
			// editing one list does not change the other.
			dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", new string[] { "20", "21", "22", "23", "24", "25", "26", "27", "28", "29", "30", "31", "32", "33", "34", "35", "36", "38" }));	// Add Chrysostom's Political Speeches (36 & 38)
            // Same title column and id list as work-table, but built with
            // SpecificValuesFromTitleTable. Its results feed the AmbiguousWork branch of the
            // grammar instead of the Work branch.
            dictElements.Add("ambiguouswork-table", SpecificValuesFromTitleTable(culture, parseType, "ambiguouswork-table", "work", new string[] { "20", "21", "22", "23", "24", "25", "26", "27", "28", "29", "30", "31", "32", "33", "34", "35", "36", "38" }));	// Add Chrysostom's Political Speeches (36 & 38)
			// Argument-table values are an alternative to arabic numbers at the book level; see
			// start-Book-default and end-Book-default below.
			dictElements.Add("argument-table", ValuesFromTitleTable(culture, parseType, "argument-table", "argument"));

			//------------------------------------
			// values
			//------------------------------------
			nt("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex("\\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // Period and colon allow optional whitespace on both sides, so "3.12", "3. 12" and "3
            // .12" all match the same way.
            nt("period").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			nt("colon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// Unlike period and colon, the whitespace after the semicolon is required here, and
			// the same holds for comma-ws below. A bare "3,12" therefore cannot use these
			// separators.
			nt("semicolon-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")));

			nt("comma-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")));

			//------------------------------------
			// Start/End Markers
			//------------------------------------
            nt("end-Paragraph-default").AddProduction(CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))));

            // The leaf tagging rules come in start and end pairs. Each one wraps a number or table
            // value with AsField, and it is this transform that puts the matched value into the
            // hierarchy fields.
            nt("start-Paragraph-default").AddProduction(CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))));

            // Chapter and paragraph accept only arabic numbers. The book level below has a second
            // alternative that takes argument-table values.
            nt("end-Chapter-default").AddProduction(CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));

            nt("start-Chapter-default").AddProduction(CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

			nt("end-Book-default").AddProduction(CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

			// A second production on the same name adds an alternative instead of replacing the
			// first. The end of a book can therefore be either a number or an argument-table
			// value.
			nt("end-Book-default").AddProduction(CreateProduction(
					fnGetElement("argument-table").Transform(GrammarParsingResult.AsField("end-field2"))));

			nt("start-Book-default").AddProduction(CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

			nt("start-Book-default").AddProduction(CreateProduction(
					fnGetElement("argument-table").Transform(GrammarParsingResult.AsField("start-field2"))));

            // Ambiguous works and ordinary works both write to field1, so a parsed reference
            // carries its title in the same slot whichever table matched.
            nt("end-AmbiguousWork-default").AddProduction(CreateProduction(
                    fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            nt("start-AmbiguousWork-default").AddProduction(CreateProduction(
                    fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            nt("end-Work-default").AddProduction(CreateProduction(
					fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))));

			nt("start-Work-default").AddProduction(CreateProduction(
					fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            // Author values pass through without AsField. No hierarchy field receives the author;
            // it only anchors what follows.
            nt("Author-default").AddProduction(CreateProduction(fnGetElement("author-table")));

			//------------------------------------
			// List-Separator
			//------------------------------------
			nt("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
			// Lists can be separated by "; " or ", ". Both forms need whitespace after the mark.
			nt("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			//------------------------------------
			// Range-Separator
			//------------------------------------
			nt("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

			//------------------------------------
			// X-Y-Separator
			//------------------------------------
			nt("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			// Between two numeric levels, whitespace, ", ", ":" or "." is accepted. For example,
			// book 3 and chapter 12 may be written "3 12", "3, 12", "3:12" or "3.12".
			nt("X-Y-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			nt("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));
			nt("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));

			//------------------------------------
			// X-YWord-Separator
			//------------------------------------
			nt("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			// After a title-level value (author, work or ambiguous work), only whitespace or ", "
			// may follow. Period and colon are not accepted at this point.
			nt("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));


			//--------------------------------------------------
			//==== anchored-technology.txt ========
			//--------------------------------------------------
			nt("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-ending")));
            // The internal anchor is the ambiguous-work title, and the external anchors are a work
            // title or an author. The anchored-* names group both kinds so that lists and ranges
            // at any level can restart from a title.
            nt("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));

			// Work-ending and Author-ending are used here before their own productions exist
			// further down. fnGetElement has already registered them.
			nt("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Work-ending")));
			nt("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Author-ending")));
			nt("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Work-range")));
			nt("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Author-range")));

			// Both anchored-ending and anchored-range accept either kind of anchor. Every level's
			// list continuation (next-*) and range end (more-*) can therefore switch to a new
			// title.
			nt("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
			nt("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
			nt("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
			nt("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			//------------------------------------
			// next-AmbiguousWork
			//------------------------------------
			nt("next-AmbiguousWork").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			//------------------------------------
			// AmbiguousWork-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				// Only in full parsing does a list separator continue into the next citation,
				// wrapped with AsNext. With DetectCitationsOnly this alternative is never added,
				// so these rules only continue a reference that has no list.
				nt("more-AmbiguousWork-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)));
			}
			// This alternative is added in every parse mode, so more-AmbiguousWork-ending always
			// has at least one production.
			nt("more-AmbiguousWork-ending").AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			// This overload takes the parse type plus extra arguments and can return null. The
			// guard below therefore adds the continuation only when a production comes back;
			// otherwise AmbiguousWork-ending-cont gets no production from this step.
			var production = CreateProduction(parseType, null, 0, null,
                                            new IProductionElement<string, GrammarParsingResult>[] 
                                            {
                                                fnGetElement("more-AmbiguousWork-ending").AsOptional(GrammarParsingResult.Empty) 
                                            });
			if (production != null)
				nt("AmbiguousWork-ending-cont").AddProduction(production);

            // The default continuation after an ambiguous-work end either carries on with a list
            // or, through the next alternative, descends to a book end after whitespace or ", ".
            nt("AmbiguousWork-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("AmbiguousWork-ending-cont")));

			nt("AmbiguousWork-default-ending-cont").AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Book-ending-asc")));

			// Each *-asc rule reads one level's value and then its default continuation. The
			// continuation either stops, lists or ranges at that level, or descends one level
			// through a separator and the next *-asc rule, so one pass reads a reference from the
			// top level downward.
			nt("AmbiguousWork-ending-asc").AddProduction(CreateProduction(
					fnGetElement("end-AmbiguousWork-default"),
					fnGetElement("AmbiguousWork-default-ending-cont")));
			nt("AmbiguousWork-ending").AddProduction(CreateProduction(
					fnGetElement("AmbiguousWork-ending-asc")));

			//------------------------------------
			// AmbiguousWork-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				nt("more-AmbiguousWork").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)));
			}
            nt("more-AmbiguousWork").AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")));

            production = CreateProduction(parseType, null, 0, null,
                                            new IProductionElement<string, GrammarParsingResult>[] 
                                            {
                                                fnGetElement("more-AmbiguousWork").AsOptional(GrammarParsingResult.Empty) 
                                            });
			if (production != null)
				nt("AmbiguousWork-cont").AddProduction(production);

			nt("AmbiguousWork-default-cont").AddProduction(CreateProduction(
					fnGetElement("AmbiguousWork-cont")));
			nt("AmbiguousWork-default-cont").AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Book-asc")));

			// An ambiguous-work start is a title from ambiguouswork-table in field1, optionally
			// followed by a book-level chain such as "<title> 3.12", which gives field2 = 3 and
			// field3 = 12.
			nt("AmbiguousWork-asc").AddProduction(CreateProduction(
					fnGetElement("start-AmbiguousWork-default"),
					fnGetElement("AmbiguousWork-default-cont")));

			nt("AmbiguousWork-range").AddProduction(CreateProduction(
					fnGetElement("AmbiguousWork-asc")));

			//--------------------------------------------------
			//==== paragraph.txt ========
			//--------------------------------------------------
			//------------------------------------
			// next-Paragraph
			//------------------------------------
			nt("next-Paragraph").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			// A list item after a paragraph may be a new anchored reference, or a Paragraph-range
			// that can repeat the chapter and book prefix through desc-from-Paragraph.
			nt("next-Paragraph").AddProduction(CreateProduction(fnGetElement("Paragraph-range")));

			//------------------------------------
			// Paragraph-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				// The paragraph is the lowest level. Its ending continuation only lists onward and
				// never descends further, unlike the Chapter and Book counterparts.
				nt("more-Paragraph-ending").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Paragraph-ending").AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			nt("Paragraph-ending-cont").AddProduction(CreateProduction(
					fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty)));

			nt("Paragraph-default-ending-cont").AddProduction(CreateProduction(
					fnGetElement("Paragraph-ending-cont")));

			// Builds the higher-level prefix of a range end from the top down.
			// desc-from-Chapter-ending supplies the book if present, then the chapter end and a
			// separator come before the paragraph end.
			nt("desc-from-Paragraph-ending").AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator")));

			nt("Paragraph-ending-asc").AddProduction(CreateProduction(
					fnGetElement("end-Paragraph-default"),
					fnGetElement("Paragraph-default-ending-cont")));
			// A paragraph range may end on a fresh anchor, the first alternative, or on numbers,
			// the second. In the numeric case, "3.12.5-4.2.7" yields end-field2 = 4, end-field3 =
			// 2 and end-field4 = 7 through the optional prefix.
			nt("Paragraph-ending").AddProduction(CreateProduction(
					fnGetElement("anchored-ending")));
			nt("Paragraph-ending").AddProduction(CreateProduction(
					fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Paragraph-ending-asc")));

			//------------------------------------
			// Paragraph-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				nt("more-Paragraph").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)));
			}
			// A range after a paragraph start ends either at a new anchor or at a Paragraph-ending
			// that may carry its own chapter and book prefix. The list alternative above exists
			// only when not in detect-only mode.
			nt("more-Paragraph").AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")));
			nt("more-Paragraph").AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Paragraph-ending")));

			nt("Paragraph-cont").AddProduction(CreateProduction(
					fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty)));

			nt("Paragraph-default-cont").AddProduction(CreateProduction(fnGetElement("Paragraph-cont")));

			// Mirrors desc-from-Paragraph-ending on the start side: an optional book prefix, then
			// the chapter start and a separator, placed before a paragraph start.
			nt("desc-from-Paragraph").AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator")));

			nt("Paragraph-asc").AddProduction(CreateProduction(
					fnGetElement("start-Paragraph-default"),
					fnGetElement("Paragraph-default-cont")));
			// The whole prefix is optional, so a bare "5" matches as a paragraph start. "3.12.5"
			// matches as start-field2 = 3, start-field3 = 12 and start-field4 = 5.
			nt("Paragraph-range").AddProduction(CreateProduction(
					fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Paragraph-asc")));


			//--------------------------------------------------
			//==== chapter.txt ========
			//--------------------------------------------------
			//------------------------------------
			// next-Chapter
			//------------------------------------
			nt("next-Chapter").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			// Chapter-range loops back into next-Chapter, so a list such as "3.12; 4.2" can
			// continue indefinitely. Each later item is marked with AsNext.
			nt("next-Chapter").AddProduction(CreateProduction(fnGetElement("Chapter-range")));

			//------------------------------------
			// Chapter-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				nt("more-Chapter-ending").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Chapter-ending").AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			nt("Chapter-ending-cont").AddProduction(CreateProduction(
					fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)));

			nt("Chapter-default-ending-cont").AddProduction(CreateProduction(
					fnGetElement("Chapter-ending-cont")));
			// After a chapter end, a separator may lead into a paragraph end, so "…-4.2.7" closes
			// at paragraph level rather than chapter level.
			nt("Chapter-default-ending-cont").AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Paragraph-ending-asc")));


			// Unlike desc-from-Paragraph-ending, the book here is required. The plain-chapter end
			// case is covered by the second alternative of Chapter-ending.
			nt("desc-from-Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("end-Book-default"),
				fnGetElement("X-Y-separator")));


			nt("Chapter-ending-asc").AddProduction(CreateProduction(
					fnGetElement("end-Chapter-default"),
					fnGetElement("Chapter-default-ending-cont")));
			nt("Chapter-ending").AddProduction(CreateProduction(
					fnGetElement("anchored-ending")));
			// A bare chapter number closes the range and may be followed by a list continuation.
			// For example, in "12-15; 20", 15 is end-field3 and "; 20" goes on through
			// next-Chapter.
			nt("Chapter-ending").AddProduction(CreateProduction(
					fnGetElement("end-Chapter-default"),
					fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)));
			// Book-prefixed end, such as "-4.2": end-field2 = 4 and end-field3 = 2, then the
			// continuation may list onward or descend into a paragraph end.
			nt("Chapter-ending").AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending"),
					fnGetElement("Chapter-ending-asc")));


			//------------------------------------
			// Chapter-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				nt("more-Chapter").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Chapter").AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")));
			nt("more-Chapter").AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Chapter-ending")));

			nt("Chapter-cont").AddProduction(CreateProduction(
					fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)));

			nt("Chapter-default-cont").AddProduction(CreateProduction(fnGetElement("Chapter-cont")));
			// After a chapter start, a separator and a paragraph start may follow, which is how
			// "3.12.5" reaches field4 when read from the book level.
			nt("Chapter-default-cont").AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Paragraph-asc")));

			nt("desc-from-Chapter").AddProduction(CreateProduction(
				fnGetElement("start-Book-default"),
				fnGetElement("X-Y-separator")));

			nt("Chapter-asc").AddProduction(CreateProduction(
					fnGetElement("start-Chapter-default"),
					fnGetElement("Chapter-default-cont")));
			// A chapter range without a book prefix. For example, "12-15" gives start-field3 = 12,
			// then a dash matched by \p{Pd} (so hyphen, en dash and em dash all qualify), then
			// end-field3 = 15 through Chapter-ending.
			nt("Chapter-range").AddProduction(CreateProduction(
					fnGetElement("start-Chapter-default"),
					fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)));
			// A book-prefixed chapter range. Chapter-asc then allows descent into paragraphs,
			// which the first alternative does not offer.
			nt("Chapter-range").AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter"),
					fnGetElement("Chapter-asc")));

			//--------------------------------------------------
			//==== book.txt ========
			//--------------------------------------------------
			//------------------------------------
			// next-Book
			//------------------------------------
			nt("next-Book").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			// Book-range is used here before its production is added below; the reference resolves
			// through fnGetElement.
			nt("next-Book").AddProduction(CreateProduction(fnGetElement("Book-range")));

			//------------------------------------
			// Book-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				nt("more-Book-ending").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Book-ending").AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			nt("Book-ending-cont").AddProduction(CreateProduction(
					fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty)));

			nt("Book-default-ending-cont").AddProduction(CreateProduction(
					fnGetElement("Book-ending-cont")));
			// A book end can descend into a chapter end, which can in turn descend into a
			// paragraph end. The end of a range can therefore stop at any of these three levels.
			nt("Book-default-ending-cont").AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Chapter-ending-asc")));

			nt("Book-ending-asc").AddProduction(CreateProduction(
					fnGetElement("end-Book-default"),
					fnGetElement("Book-default-ending-cont")));
			// Book-ending has a single numeric form. Ranges that end on a title reach it through
			// the anchored-ending alternative of more-Book instead.
			nt("Book-ending").AddProduction(CreateProduction(
					fnGetElement("Book-ending-asc")));


			//------------------------------------
			// Book-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				nt("more-Book").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Book").AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")));
			nt("more-Book").AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Book-ending")));

			nt("Book-cont").AddProduction(CreateProduction(
					fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty)));

			nt("Book-default-cont").AddProduction(CreateProduction(fnGetElement("Book-cont")));
			nt("Book-default-cont").AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Chapter-asc")));

			nt("Book-asc").AddProduction(CreateProduction(
					fnGetElement("start-Book-default"),
					fnGetElement("Book-default-cont")));
			// No desc-from prefix exists at the book level; a book reference always starts
			// directly with start-Book-default.
			nt("Book-range").AddProduction(CreateProduction(
					fnGetElement("Book-asc")));

			//--------------------------------------------------
			//==== work.txt ========
			//--------------------------------------------------
			//------------------------------------
			// next-Work
			//------------------------------------
			nt("next-Work").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			//------------------------------------
			// Work-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				nt("more-Work-ending").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Work-ending").AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			// Same conditional overload as for the ambiguous-work rules. When it yields nothing,
			// Work-ending-cont has no production, and Work-default-ending-cont still offers the
			// descent into a book end.
			production = CreateProduction(parseType, null, 0, null,
                                            new IProductionElement<string, GrammarParsingResult>[] 
                                            {
                                                fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty) 
                                            });
			if (production != null)
				nt("Work-ending-cont").AddProduction(production);

			nt("Work-default-ending-cont").AddProduction(CreateProduction(
					fnGetElement("Work-ending-cont")));
			// After a work title, whitespace or ", " leads into book-level numbers, as in "<work>
			// 3.12-15".
			nt("Work-default-ending-cont").AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Book-ending-asc")));

			nt("Work-ending-asc").AddProduction(CreateProduction(
					fnGetElement("end-Work-default"),
					fnGetElement("Work-default-ending-cont")));
			nt("Work-ending").AddProduction(CreateProduction(
					fnGetElement("Work-ending-asc")));

			//------------------------------------
			// Work-
			//------------------------------------
			if (parseType != ParseType.DetectCitationsOnly)
			{
				nt("more-Work").AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Work").AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")));

            production = CreateProduction(parseType, null, 0, null,
                                            new IProductionElement<string, GrammarParsingResult>[] 
                                            {
                                                fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty) 
                                            });
			if (production != null)
				nt("Work-cont").AddProduction(production);

			nt("Work-default-cont").AddProduction(CreateProduction(
					fnGetElement("Work-cont")));
			// The same descent on the start side. For example, "<work> 3.12" gives start-field1
			// from work-table, then start-field2 = 3 and start-field3 = 12 through Book-asc and
			// Chapter-asc.
			nt("Work-default-cont").AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Book-asc")));

			nt("Work-asc").AddProduction(CreateProduction(
					fnGetElement("start-Work-default"),
					fnGetElement("Work-default-cont")));

			nt("Work-range").AddProduction(CreateProduction(
					fnGetElement("Work-asc")));

			//--------------------------------------------------
			//==== author.txt ========
			//--------------------------------------------------
            nt("Author-default-ending-cont").AddProduction(CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("AmbiguousWork-ending-asc")));

            // An author must be followed by a title. Either an ambiguous-work title or a work
            // title is accepted, but a bare number cannot follow an author directly.
            nt("Author-default-ending-cont").AddProduction(CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Work-ending-asc")));

			// Author-ending and Author-asc share the Author-default prefix. They differ only in
			// whether the title after it is read as a range end or a range start.
			nt("Author-ending-asc").AddProduction(CreateProduction(
					fnGetElement("Author-default"),
					fnGetElement("Author-default-ending-cont")));
			nt("Author-ending").AddProduction(CreateProduction(
					fnGetElement("Author-ending-asc")));

			// Example trace: "<author> <title> 3.12" goes through Author-default, a whitespace
			// X-YWord-separator and Work-asc (or AmbiguousWork-asc), then on through Book-asc and
			// Chapter-asc.
			nt("Author-default-cont").AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("AmbiguousWork-asc")));
            nt("Author-default-cont").AddProduction(CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Work-asc")));

			nt("Author-asc").AddProduction(CreateProduction(
					fnGetElement("Author-default"),
					fnGetElement("Author-default-cont")));
			// Author-range is reached through external-anchored-range, which makes it one of the
			// anchors available in every next-* list.
			nt("Author-range").AddProduction(CreateProduction(
					fnGetElement("Author-asc")));

			//--------------------------------------------------
			//==== detect.txt ========
			//--------------------------------------------------
			production = CreateProduction(parseType, 80, 80, null,
                new IProductionElement<string, GrammarParsingResult>[] 
                { 
                    fnGetElement("AmbiguousWork-range")
                });
			// detect takes AmbiguousWork-range only when the conditional overload returns a
			// production for this parse type. External anchors on the next line are always
			// included.
			if (production != null)
				nt("detect").AddProduction(production);

            // parse-none simply reuses detect.
            nt("detect").AddProduction(CreateProduction(
                    fnGetElement("external-anchored-range")));

            nt("parse-none").AddProduction(CreateProduction(
                    fnGetElement("detect")));

            // parse-data-type and parse-level0-anchors accept the same two alternatives. Unlike
            // detect, they take AmbiguousWork-range unconditionally.
            nt("parse-data-type").AddProduction(CreateProduction(
                    fnGetElement("external-anchored-range")));
            nt("parse-data-type").AddProduction(CreateProduction(
                    fnGetElement("AmbiguousWork-range")));

            nt("parse-level0-anchors").AddProduction(CreateProduction(
                    fnGetElement("external-anchored-range")));
            nt("parse-level0-anchors").AddProduction(CreateProduction(
                    fnGetElement("AmbiguousWork-range")));

            // Each parse-levelN-anchors includes the previous level's anchors, so every level
            // accepts all anchored references. Each parse-levelN may also add one bare numeric
            // range of its own.
            nt("parse-level0").AddProduction(CreateProduction(
                    fnGetElement("parse-level0-anchors")));

            nt("parse-level1-anchors").AddProduction(CreateProduction(
                    fnGetElement("parse-level0-anchors")));

            nt("parse-level1").AddProduction(CreateProduction(
                    fnGetElement("parse-level1-anchors")));

            nt("parse-level2-anchors").AddProduction(CreateProduction(
                    fnGetElement("parse-level1-anchors")));

            nt("parse-level2").AddProduction(CreateProduction(
                    fnGetElement("parse-level2-anchors")));
            // Bare Book-range is an alternative here only. parse-level3 and parse-level4 chain
            // through the *-anchors names, which carry no bare ranges.
            nt("parse-level2").AddProduction(CreateProduction(
                    fnGetElement("Book-range")));

            nt("parse-level3-anchors").AddProduction(CreateProduction(
                    fnGetElement("parse-level2-anchors")));

            nt("parse-level3").AddProduction(CreateProduction(
                    fnGetElement("parse-level3-anchors")));
            // Chapter-range takes an optional book prefix through its second alternative, so
            // "12-15" and "3.12-15" both match at this level.
            nt("parse-level3").AddProduction(CreateProduction(
                    fnGetElement("Chapter-range")));

            nt("parse-level4-anchors").AddProduction(CreateProduction(
                    fnGetElement("parse-level3-anchors")));

            nt("parse-level4").AddProduction(CreateProduction(
                    fnGetElement("parse-level4-anchors")));
            // Paragraph-range makes the book and chapter prefixes optional. At this level, "5",
            // "12.5" and "3.12.5" can all match.
            nt("parse-level4").AddProduction(CreateProduction(
                    fnGetElement("Paragraph-range")));

			// The dictionary holds the base elements added at the start together with every
			// non-terminal created on first mention. This includes names that are only ever
			// referenced, such as "undefined".
			return dictElements;
		}
	}
}
