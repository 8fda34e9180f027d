/*
 * Builds a grammar for references made of an arabic page number and a column given as a letter or
 * arabic number. A reference may start with a title or a page or column word taken from lookup
 * tables, and may form a range, a list, or an ending that restates only part of the start.
 * GenerateGrammar registers terminal elements in a dictionary keyed by rule name, then attaches
 * productions to nonterminals that are created on first lookup, so a rule can be referenced before
 * its productions are added. Matched numbers are tagged as start-field1/start-field2 or
 * end-field1/end-field2, the names that StartHierarchy and EndHierarchy report. The returned
 * dictionary holds entry rules such as "detect", "parse-data-type" and "parse-level0" to
 * "parse-level2".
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
    /// Grammar-driven data type for page and column references into the BDB lexicon.
    /// </summary>
    public sealed class BrownDriverBriggsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Creates a new instance of the BrownDriverBriggsDataType
        /// </summary>
        public BrownDriverBriggsDataType(string strName) : base(strName)
        {
        }

        /// <summary>
        /// Gets (start-field1, start-field2)
        /// </summary>
        protected override string[] StartHierarchy {  get { return new [] { "start-field1", "start-field2" }; } }

        /// <summary>
        /// Gets (end-field1, end-field2)
        /// </summary>
        protected override string[] EndHierarchy {  get { return new [] { "end-field1", "end-field2" }; } }

        /// <summary>
        /// Creates the new instance of the DataType
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Create calls Initialize on the new instance before returning it, so callers of
            // Create get the grammar-driven type already set up.
            var result = new BrownDriverBriggsDataType(strName);
            result.Initialize();
            return result;
        }

		/// <summary>
		/// Gets the Grammar to use for the specified culture and parse type.
		/// </summary>
		/// <returns>Returns the grammar to use for the specified culture</returns>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
            // One dictionary holds both terminals and nonterminals by rule name; it is the
            // method's result, so every name looked up below ends up in it.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
		    // Returns the element already stored under the name, or creates and stores an empty
		    // NonTerminal with that name. Forward references such as "Column-range" inside
		    // "next-Column" therefore resolve to the same object that later receives its
		    // productions.
		    Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement 
                = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

            // The cast yields null for names stored as non-NonTerminal elements such as "ws", so
            // this helper is only used on names that receive productions below.
            Func<string, NonTerminal<string, GrammarParsingResult>> 
                fnGetNonTermianl = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
			#region terminal elements
			// Terminals are added with Dictionary.Add, which throws on a duplicate key, so they
			// are registered before any lookup through fnGetElement could create an entry of the
			// same name.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// long-arabic is a group of one or two digits, a comma, and a group of three digits.
			// Its value is the first group times 1000 plus the third, and the comma at index 1 is
			// ignored. For "12,345" the value is 12 * 1000 + 345 = 12345. Original joins the
			// originals of all three parts back into "12,345".
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			    {
			        nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str,result) => str + result.Original)){ NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue  }, 
                            new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str){ NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}") ),
                            MatchString(",", culture, parseType),
                            new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str){ NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}") )));
			    }));
			// Each table-backed element is built for the current culture and parse type from a
			// named table and key. These three elements are the only sources of the words that
			// anchor the Title, PageWord and ColumnWord forms below.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			dictElements.Add("PageWord-table", ValuesFromTitleTable(culture, parseType, "PageWord-table", "page"));
			dictElements.Add("ColumnWord-table", ValuesFromTitleTable(culture, parseType, "ColumnWord-table", "column"));
			#endregion

			#region nonterminal elements
			// A dash is any Unicode dash punctuation character (\p{Pd}) with optional whitespace
			// on either side. When that whitespace is absent, AsOptional supplies
			// GrammarParsingResult.Empty.
			fnGetNonTermianl("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			// Semicolon and comma require whitespace after them, while period and colon take it
			// optionally. So "12; 13" can form a list, but "12;13" cannot be split by
			// semicolon-ws.
			fnGetNonTermianl("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")));
			fnGetNonTermianl("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")));
			fnGetNonTermianl("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTermianl("colon").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			// optional-ws lets X-Y-separator match nothing, so "12a" can parse as page 12 followed
			// directly by column a.
			fnGetNonTermianl("optional-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// A column start or end may be an upper letter, a lower letter or an arabic number.
			// Transform stores the match under end-field2 or start-field2.
			fnGetNonTermianl("end-Column-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))));
			fnGetNonTermianl("end-Column-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))));
			fnGetNonTermianl("end-Column-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
			fnGetNonTermianl("start-Column-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))));
			fnGetNonTermianl("start-Column-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))));
			fnGetNonTermianl("start-Column-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
			fnGetNonTermianl("ColumnWord-default").AddProduction(CreateProduction(fnGetElement("ColumnWord-table")));

			// Pages accept only arabic numbers and are stored in field1.
			fnGetNonTermianl("end-Page-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
			fnGetNonTermianl("start-Page-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
			fnGetNonTermianl("PageWord-default").AddProduction(CreateProduction(fnGetElement("PageWord-table")));
			fnGetNonTermianl("Title-default").AddProduction(CreateProduction(fnGetElement("Title-table")));
			
            // Items of a list are separated by a semicolon or comma followed by whitespace, and
            // the two ends of a range are separated by a dash.
            fnGetNonTermianl("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
			fnGetNonTermianl("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			fnGetNonTermianl("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));
			// After a word (XWord-Y), the number must be separated by whitespace or comma plus
			// whitespace. Between page and column (X-Y), nothing, a comma, a colon or a period is
			// also accepted.
			fnGetNonTermianl("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			fnGetNonTermianl("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			fnGetNonTermianl("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			fnGetNonTermianl("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			fnGetNonTermianl("X-Y-separator").AddProduction(CreateProduction(fnGetElement("optional-ws")));
			fnGetNonTermianl("X-Y-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			fnGetNonTermianl("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));
			fnGetNonTermianl("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));
			// An anchored form starts with a column word or page word (internal) or with a title
			// (external). anchored-ending and anchored-range accept either kind.
			fnGetNonTermianl("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("ColumnWord-ending")));
			fnGetNonTermianl("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("PageWord-ending")));
			fnGetNonTermianl("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("ColumnWord-range")));
			fnGetNonTermianl("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("PageWord-range")));
			fnGetNonTermianl("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));
			fnGetNonTermianl("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));
			fnGetNonTermianl("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
			fnGetNonTermianl("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
			fnGetNonTermianl("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
			fnGetNonTermianl("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			// A list item after a column may start over with an anchored range or be a bare
			// Column-range.
			fnGetNonTermianl("next-Column").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTermianl("next-Column").AddProduction(CreateProduction(fnGetElement("Column-range")));
			// List continuations exist only when the parse type is not RecognizeDatatype; in that
			// mode a reference is a single range. The next item is wrapped with AsNext.
			if (parseType != ParseType.RecognizeDatatype)
			{
				fnGetNonTermianl("more-Column-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTermianl("more-Column-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			// Both levels of continuation are optional, so a column ending can stand alone.
			fnGetNonTermianl("Column-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Column-ending").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTermianl("Column-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Column-ending-cont")));
			// An ending may restate the page before its column. For "12a-13b",
			// desc-from-Column-ending takes 13 as end-field1 and Column-ending-asc takes b as
			// end-field2. For "12a-b", only end-field2 is set.
			fnGetNonTermianl("desc-from-Column-ending").AddProduction(CreateProduction(fnGetElement("end-Page-default"), fnGetElement("X-Y-separator")));
			fnGetNonTermianl("Column-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Column-default"), fnGetElement("Column-default-ending-cont")));
			// A column ending can also start over with a title, page word or column word through
			// anchored-ending.
			fnGetNonTermianl("Column-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
			fnGetNonTermianl("Column-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Column-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Column-ending-asc")));
			if (parseType != ParseType.RecognizeDatatype)
			{
				fnGetNonTermianl("more-Column").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext)));
			}
			// After a column start, a dash leads either to an anchored ending or to a plain
			// Column-ending; the list alternative is added above only outside RecognizeDatatype.
			fnGetNonTermianl("more-Column").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			fnGetNonTermianl("more-Column").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Column-ending")));
			fnGetNonTermianl("Column-cont").AddProduction(CreateProduction(fnGetElement("more-Column").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTermianl("Column-default-cont").AddProduction(CreateProduction(fnGetElement("Column-cont")));
			fnGetNonTermianl("desc-from-Column").AddProduction(CreateProduction(fnGetElement("start-Page-default"), fnGetElement("X-Y-separator")));
			fnGetNonTermianl("Column-asc").AddProduction(CreateProduction(fnGetElement("start-Column-default"), fnGetElement("Column-default-cont")));
			// Column-range optionally begins with a page and separator, then a column start and
			// its optional continuation. Tracing "12a": start-field1 is 12, X-Y-separator matches
			// nothing, and start-field2 is a.
			fnGetNonTermianl("Column-range").AddProduction(CreateProduction(fnGetElement("desc-from-Column").AsOptional(GrammarParsingResult.Empty), fnGetElement("Column-asc")));
			// ColumnWord forms put a column word before the column number, separated by
			// XWord-Y-separator. An optional page before the word is separated by
			// X-YWord-separator, which accepts whitespace or comma plus whitespace.
			fnGetNonTermianl("ColumnWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Column-ending-asc")));
			fnGetNonTermianl("desc-from-ColumnWord-ending").AddProduction(CreateProduction(fnGetElement("end-Page-default"), fnGetElement("X-YWord-separator")));
			fnGetNonTermianl("ColumnWord-ending-asc").AddProduction(CreateProduction(fnGetElement("ColumnWord-default"), fnGetElement("ColumnWord-default-ending-cont")));
			fnGetNonTermianl("ColumnWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-ColumnWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("ColumnWord-ending-asc")));
			fnGetNonTermianl("ColumnWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Column-asc")));
			fnGetNonTermianl("desc-from-ColumnWord").AddProduction(CreateProduction(fnGetElement("start-Page-default"), fnGetElement("X-YWord-separator")));
			fnGetNonTermianl("ColumnWord-asc").AddProduction(CreateProduction(fnGetElement("ColumnWord-default"), fnGetElement("ColumnWord-default-cont")));
			fnGetNonTermianl("ColumnWord-range").AddProduction(CreateProduction(fnGetElement("desc-from-ColumnWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("ColumnWord-asc")));
			// A list item after a page may start over with an anchored range or be a bare
			// Page-range.
			fnGetNonTermianl("next-Page").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTermianl("next-Page").AddProduction(CreateProduction(fnGetElement("Page-range")));
			if (parseType != ParseType.RecognizeDatatype)
			{
				fnGetNonTermianl("more-Page-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Page").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTermianl("more-Page-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			// Without a list, the continuation after an end page is optional, so "12-13" ends
			// after 13 with end-field1 set.
			fnGetNonTermianl("Page-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Page-ending").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTermianl("Page-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Page-ending-cont")));
			// An end page may carry its own column, either bare as in "12-13b" or introduced by a
			// column word.
			fnGetNonTermianl("Page-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Column-ending-asc")));
			fnGetNonTermianl("Page-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ColumnWord-ending-asc")));
			// Page-ending-asc always starts with end-Page-default, so every page ending sets
			// end-field1.
			fnGetNonTermianl("Page-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Page-default"), fnGetElement("Page-default-ending-cont")));
			fnGetNonTermianl("Page-ending").AddProduction(CreateProduction(fnGetElement("Page-ending-asc")));
			if (parseType != ParseType.RecognizeDatatype)
			{
				fnGetNonTermianl("more-Page").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Page").Transform(GrammarParsingResult.AsNext)));
			}
			// After a start page, a dash leads either to an anchored ending or to a Page-ending.
			// Tracing "12-13": start-field1 is 12, the dash matches range-separator, and
			// Page-ending sets end-field1 to 13.
			fnGetNonTermianl("more-Page").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			fnGetNonTermianl("more-Page").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Page-ending")));
			fnGetNonTermianl("Page-cont").AddProduction(CreateProduction(fnGetElement("more-Page").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTermianl("Page-default-cont").AddProduction(CreateProduction(fnGetElement("Page-cont")));
			// A start page may be followed by a bare column or by a column word and column, which
			// continue through the Column rules.
			fnGetNonTermianl("Page-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Column-asc")));
			fnGetNonTermianl("Page-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ColumnWord-asc")));
			fnGetNonTermianl("Page-asc").AddProduction(CreateProduction(fnGetElement("start-Page-default"), fnGetElement("Page-default-cont")));
			fnGetNonTermianl("Page-range").AddProduction(CreateProduction(fnGetElement("Page-asc")));
			// PageWord forms put a page word, then XWord-Y-separator, then a page with the same
			// continuations as a bare page.
			fnGetNonTermianl("PageWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Page-ending-asc")));
			fnGetNonTermianl("PageWord-ending-asc").AddProduction(CreateProduction(fnGetElement("PageWord-default"), fnGetElement("PageWord-default-ending-cont")));
			fnGetNonTermianl("PageWord-ending").AddProduction(CreateProduction(fnGetElement("PageWord-ending-asc")));
			fnGetNonTermianl("PageWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Page-asc")));
			fnGetNonTermianl("PageWord-asc").AddProduction(CreateProduction(fnGetElement("PageWord-default"), fnGetElement("PageWord-default-cont")));
			fnGetNonTermianl("PageWord-range").AddProduction(CreateProduction(fnGetElement("PageWord-asc")));
			// Title forms put a title, then X-YWord-separator, then either a bare page or a page
			// word form, for both the start and the ending.
			fnGetNonTermianl("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Page-ending-asc")));
			fnGetNonTermianl("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PageWord-ending-asc")));
			fnGetNonTermianl("Title-ending-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));
			fnGetNonTermianl("Title-ending").AddProduction(CreateProduction(fnGetElement("Title-ending-asc")));
			fnGetNonTermianl("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Page-asc")));
			fnGetNonTermianl("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PageWord-asc")));
			fnGetNonTermianl("Title-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));
			fnGetNonTermianl("Title-range").AddProduction(CreateProduction(fnGetElement("Title-asc")));
			// This CreateProduction overload takes the parse type and may return null. In that
			// case detect gets no Page-range alternative for this parse type.
			var detectPageRange = CreateProduction(parseType, 80, 80, null, fnGetElement("Page-range"));
			if (detectPageRange != null)
			{
				fnGetNonTermianl("detect").AddProduction(detectPageRange);
			}
			// The PageWord-range alternative of detect follows the same null check as the
			// Page-range one.
			var detectPageWordRange = CreateProduction(parseType, 80, 80, null, fnGetElement("PageWord-range"));
			if (detectPageWordRange != null)
			{
				fnGetNonTermianl("detect").AddProduction(detectPageWordRange);
			}
			// Whatever the two checks above return, detect always offers the title-anchored range.
			fnGetNonTermianl("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			// parse-none delegates to detect. parse-data-type accepts a title-anchored range, a
			// bare page range or a page word range.
			fnGetNonTermianl("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));
			fnGetNonTermianl("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTermianl("parse-data-type").AddProduction(CreateProduction(fnGetElement("Page-range")));
			fnGetNonTermianl("parse-data-type").AddProduction(CreateProduction(fnGetElement("PageWord-range")));
			// The numbered levels widen step by step. Level 0 takes title or page word ranges.
			// Level 1 adds column word ranges and bare page ranges. Level 2 takes the level 1
			// anchors plus a bare Column-range.
			fnGetNonTermianl("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTermianl("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("PageWord-range")));
			fnGetNonTermianl("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			fnGetNonTermianl("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			fnGetNonTermianl("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("ColumnWord-range")));
			fnGetNonTermianl("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			fnGetNonTermianl("parse-level1").AddProduction(CreateProduction(fnGetElement("Page-range")));
			fnGetNonTermianl("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			fnGetNonTermianl("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
			fnGetNonTermianl("parse-level2").AddProduction(CreateProduction(fnGetElement("Column-range")));
			#endregion
            // The dictionary also holds every nonterminal created on demand by fnGetElement,
            // including those reached only through other rules.
            return dictElements;
        }
	}
}
