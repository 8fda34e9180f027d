/*
 * Builds a grammar for citations made of up to three nested numbers, called Volume, Article and
 * Page in rule names and stored as field1, field2 and field3, optionally led by words from title,
 * article or page tables. GenerateGrammar fills a dictionary of named elements, creating each
 * non-terminal the first time its name is mentioned, so a rule can refer to one whose productions
 * are added further down. Each number passes through AsField, which tags it as start-fieldN or
 * end-fieldN to match the StartHierarchy and EndHierarchy lists. Semicolon and comma list
 * continuations are added only when the parse type is not DataType. The detect, parse-none,
 * parse-data-type and parse-level rules at the end choose the unit a bare number starts at.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Gives the base class two field hierarchies and a grammar. Everything specific to this type
    /// lives in those overrides and in the Create factory.
    /// </summary>
    public sealed class JournalOfHebrewScripturesDataType : GrammarDrivenDataTypeBase
    {
        public JournalOfHebrewScripturesDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Start fields from coarsest to finest. The grammar below writes start Volume numbers to
        /// start-field1, start Article numbers to start-field2 and start Page numbers to
        /// start-field3. A new array is built on each get.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] {"start-field1", "start-field2", "start-field3"}; }
        }

        /// <summary>
        /// End fields in the same order. The -ending rules write end Volume, Article and Page
        /// numbers to end-field1, end-field2 and end-field3. These strings must stay in step with
        /// the AsField calls in GenerateGrammar, or parsed numbers land in fields these lists do
        /// not name.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] {"end-field1", "end-field2", "end-field3"}; }
        }

        /// <summary>
        /// Constructs the type and calls Initialize before returning it, so callers receive an
        /// instance that has already run the base initialisation.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new JournalOfHebrewScripturesDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Builds the whole grammar for one culture and parse type. Each AddProduction call appends
        /// one alternative to a non-terminal, so a name with several AddProduction calls is a
        /// choice between them. Rules come in pairs. The -range rules use start fields for the
        /// first reference. The -ending rules use end fields for the part after a range dash. The
        /// -asc rules read a number and then descend to finer units. The desc-from rules supply the
        /// coarser numbers that come before a finer one.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
            Culture culture, ParseType parseType)
        {
            // Registry of every element by name. It is both the grammar that is returned and the
            // store the two helper lambdas read and fill.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element stored under the name. If none is stored, it creates an empty
            // NonTerminal with that name, stores it and returns it. For example,
            // fnGetElement("Page-range") inside the next-Page rule creates the placeholder that
            // the Page-range rule further down then fills.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Uses as, so a name stored with an element that is not a NonTerminal yields null and
            // the AddProduction that follows would throw. None of the names passed to this helper
            // below is one of the preset names added next.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These base-class elements must be added before any fnGetElement call with the same
            // name. Dictionary.Add throws ArgumentException on a duplicate key, so an earlier
            // placeholder under one of these names would make these lines fail.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Number with a thousands comma, built from three parts: an int.Parse terminal, a
            // comma matched by MatchString, and a second int.Parse terminal. The combined result
            // joins every part's Original text in order. Its value comes from parts 0 and 2 only;
            // the comma's result does not enter it.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal => nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                {
                                    // Worked example: the parts "12", "," and "345" give Original
                                    // "12,345" and NumericValue 12 * 1000 + 345 = 12345.
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
                                },
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                                                        {
                                                                            NumberStyle = NumberStyle.Arabic,
                                                                            NumericValue = int.Parse(str)
                                                                        }, str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                                                        {
                                                                            NumberStyle = NumberStyle.Arabic,
                                                                            NumericValue = int.Parse(str)
                                                                        }, str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))))));
            // Word tables for the three levels, each built by the base ValuesFromTitleTable with
            // the current culture and parse type. Within this grammar they are reached only
            // through Title-default, ArticleWord-default and PageWord-default.
            dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));
            dictElements.Add("article-table", ValuesFromTitleTable(culture, parseType, "article-table", "article"));
            dictElements.Add("page-table", ValuesFromTitleTable(culture, parseType, "page-table", "page"));

            // Each rule below assigns its new production to this local. It is read only by the two
            // null checks near the end, where the base CreateProduction overload may return null.
            Production<string, GrammarParsingResult> production;
            // Dash, period and colon each allow optional whitespace on both sides, with
            // GrammarParsingResult.Empty() standing in when it is absent. The dash matches the
            // Unicode Pd (dash punctuation) category, so hyphen, en dash and em dash are all
            // accepted.
            fnGetNonTerminal("dash").AddProduction(production =
                CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                            MatchRegex(@"\p{Pd}"),
                            fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("period").AddProduction(production =
                CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                            MatchString(".", culture, parseType),
                            fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("colon").AddProduction(production =
                CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                            MatchString(":", culture, parseType),
                            fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));

            // Unlike dash, period and colon, the whitespace after a semicolon or comma is not
            // wrapped in AsOptional, so these separators need the whitespace element to match
            // after the mark.
            fnGetNonTerminal("semicolon-ws").AddProduction(production =
                CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                            MatchString(";", culture, parseType),
                            fnGetElement("ws")));

            fnGetNonTerminal("comma-ws").AddProduction(production =
                CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                            MatchString(",", culture, parseType),
                            fnGetElement("ws")));

            // Each level's number is the base arabic element re-tagged by AsField: Page to field3,
            // Article to field2 and Volume to field1. There is one start and one end form per
            // level.
            fnGetNonTerminal("end-Page-default").AddProduction(production =
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));

            fnGetNonTerminal("start-Page-default").AddProduction(production =
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

            // The word rules forward to the table elements, so each level has its own named entry
            // for a leading word, separate from its number rules.
            fnGetNonTerminal("PageWord-default").AddProduction(production =
                CreateProduction(fnGetElement("page-table")));

            fnGetNonTerminal("end-Article-default").AddProduction(production =
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

            fnGetNonTerminal("start-Article-default").AddProduction(production =
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

            fnGetNonTerminal("ArticleWord-default").AddProduction(production =
                CreateProduction(fnGetElement("article-table")));

            fnGetNonTerminal("end-Volume-default").AddProduction(production =
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));

            fnGetNonTerminal("start-Volume-default").AddProduction(production =
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));

            fnGetNonTerminal("Title-default").AddProduction(production =
                CreateProduction(fnGetElement("title-table")));

            // A new list item is introduced by a semicolon or comma followed by whitespace. These
            // separators are used only in the more-* rules added when parseType is not DataType.
            fnGetNonTerminal("list-separator").AddProduction(production =
                CreateProduction(fnGetElement("semicolon-ws")));
            fnGetNonTerminal("list-separator").AddProduction(production =
                CreateProduction(fnGetElement("comma-ws")));

            // Ranges are joined only by a dash. "5-9" therefore continues a range, while "5; 9"
            // starts a new list item.
            fnGetNonTerminal("range-separator").AddProduction(production =
                CreateProduction(fnGetElement("dash")));

            // Between two numbers, such as a Volume and an Article, whitespace, a colon or a
            // period is accepted. "3:12", "3.12" and "3 12" all pass through this rule.
            fnGetNonTerminal("X-Y-separator").AddProduction(production =
                CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-Y-separator").AddProduction(production =
                CreateProduction(fnGetElement("colon")));
            fnGetNonTerminal("X-Y-separator").AddProduction(production =
                CreateProduction(fnGetElement("period")));

            // Between a table word and the number after it, only whitespace is accepted.
            fnGetNonTerminal("XWord-Y-separator").AddProduction(production =
                CreateProduction(fnGetElement("ws")));

            // Between a number and a following table word, whitespace or a comma plus whitespace
            // is accepted. An example is "12" followed by a comma, a space and a page-table word.
            fnGetNonTerminal("X-YWord-separator").AddProduction(production =
                CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production =
                CreateProduction(fnGetElement("comma-ws")));

            // Internal anchors start with an article or page word, and the external anchor starts
            // with a title word. The -ending forms tag end fields and the -range forms tag start
            // fields.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production =
                CreateProduction(fnGetElement("PageWord-ending")));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production =
                CreateProduction(fnGetElement("ArticleWord-ending")));

            fnGetNonTerminal("internal-anchored-range").AddProduction(production =
                CreateProduction(fnGetElement("PageWord-range")));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production =
                CreateProduction(fnGetElement("ArticleWord-range")));

            fnGetNonTerminal("external-anchored-ending").AddProduction(production =
                CreateProduction(fnGetElement("Title-ending")));

            fnGetNonTerminal("external-anchored-range").AddProduction(production =
                CreateProduction(fnGetElement("Title-range")));

            // anchored-ending and anchored-range accept either kind of anchor. They let the part
            // after a dash or a list separator switch to a reference that starts with a word.
            fnGetNonTerminal("anchored-ending").AddProduction(production =
                CreateProduction(fnGetElement("internal-anchored-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(production =
                CreateProduction(fnGetElement("external-anchored-ending")));

            fnGetNonTerminal("anchored-range").AddProduction(production =
                CreateProduction(fnGetElement("internal-anchored-range")));
            fnGetNonTerminal("anchored-range").AddProduction(production =
                CreateProduction(fnGetElement("external-anchored-range")));

            // After a list separator, a page item may be a new anchored range or a plain
            // Page-range. Through desc-from-Page, a Page-range can itself carry Volume and Article
            // numbers before the page.
            fnGetNonTerminal("next-Page").AddProduction(production =
                CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Page").AddProduction(production =
                CreateProduction(fnGetElement("Page-range")));

            // In a DataType parse this block is skipped, so more-Page-ending keeps only the empty
            // alternative below and page endings cannot be followed by list items.
            if (parseType != ParseType.DataType)
            {
                fnGetNonTerminal("more-Page-ending").AddProduction(production =
                                                                   CreateProduction(
                                                                       fnGetElement("list-separator"),
                                                                       fnGetElement("next-Page").Transform(
                                                                           GrammarParsingResult.AsNext)));
            }
            // No production is added to "undefined" in this method, so this alternative relies on
            // the AsOptional fallback, GrammarParsingResult.Empty().
            fnGetNonTerminal("more-Page-ending").AddProduction(production =
                                                               CreateProduction(fnGetElement("undefined").
                                                                                    AsOptional(() =>
                                                                                               GrammarParsingResult.
                                                                                                   Empty())));

            // Wraps the list tail in AsOptional again, so a page ending may stop right after its
            // number.
            fnGetNonTerminal("Page-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("more-Page-ending").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("Page-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("Page-ending-cont")));

            // Prefix for an end page: an optional end Volume with separator, then an end Article
            // and separator. For "4:2:7" after a dash, 4 becomes end-field1, 2 becomes end-field2,
            // and Page-ending-asc then tags 7 as end-field3.
            fnGetNonTerminal("desc-from-Page-ending").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-Article-ending").AsOptional(() => GrammarParsingResult.Empty()),
                            fnGetElement("end-Article-default"),
                            fnGetElement("X-Y-separator")));

            fnGetNonTerminal("Page-ending-asc").AddProduction(production =
                CreateProduction(fnGetElement("end-Page-default"), fnGetElement("Page-default-ending-cont")));

            // An end page is either an anchored ending, or bare end numbers that descend to the
            // page through the optional prefix above.
            fnGetNonTerminal("Page-ending").AddProduction(production =
                CreateProduction(fnGetElement("anchored-ending")));
            fnGetNonTerminal("Page-ending").AddProduction(production =
                CreateProduction(
                    fnGetElement("desc-from-Page-ending").AsOptional(() => GrammarParsingResult.Empty()),
                    fnGetElement("Page-ending-asc")));

            if (parseType != ParseType.DataType)
            {
                // more-Page continues a start page in one of three ways: a list item (not in a
                // DataType parse), or a dash followed by either an anchored ending or a
                // Page-ending. For "5-9", 5 becomes start-field3 through Page-asc, and after the
                // dash 9 becomes end-field3.
                fnGetNonTerminal("more-Page").AddProduction(production =
                                                            CreateProduction(
                                                                fnGetElement("list-separator"),
                                                                fnGetElement("next-Page").Transform(
                                                                    GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Page").AddProduction(production =
                                                        CreateProduction(fnGetElement("range-separator"),
                                                                         fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Page").AddProduction(production =
                                                        CreateProduction(fnGetElement("range-separator"),
                                                                         fnGetElement("Page-ending")));

            fnGetNonTerminal("Page-cont").AddProduction(production =
                CreateProduction(fnGetElement("more-Page").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("Page-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("Page-cont")));

            // Prefix for a start page: an optional start Volume with separator, then a start
            // Article and separator. "3:12:5" gives start-field1 = 3, start-field2 = 12 and
            // start-field3 = 5.
            fnGetNonTerminal("desc-from-Page").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-Article").AsOptional(() => GrammarParsingResult.Empty()),
                            fnGetElement("start-Article-default"),
                            fnGetElement("X-Y-separator")));

            fnGetNonTerminal("Page-asc").AddProduction(production =
                CreateProduction(fnGetElement("start-Page-default"), fnGetElement("Page-default-cont")));

            // Bare-number entry at page level. It is used by next-Page and by parse-level3.
            fnGetNonTerminal("Page-range").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-Page").AsOptional(() => GrammarParsingResult.Empty()),
                            fnGetElement("Page-asc")));

            // After a page word, whitespace leads into the same number rules as a bare end page,
            // so the word itself produces no number here.
            fnGetNonTerminal("PageWord-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("XWord-Y-separator"),
                            fnGetElement("Page-ending-asc")));

            fnGetNonTerminal("desc-from-PageWord-ending").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-Article-ending").AsOptional(() => GrammarParsingResult.Empty()),
                            fnGetElement("end-Article-default"),
                            fnGetElement("X-YWord-separator")));

            // A page word followed by its page number, both tagged as the end of a range.
            fnGetNonTerminal("PageWord-ending-asc").AddProduction(production =
                CreateProduction(fnGetElement("PageWord-default"), fnGetElement("PageWord-default-ending-cont")));

            fnGetNonTerminal("PageWord-ending").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-PageWord-ending").AsOptional(() => GrammarParsingResult.Empty()),
                            fnGetElement("PageWord-ending-asc")));

            fnGetNonTerminal("PageWord-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("XWord-Y-separator"),
                            fnGetElement("Page-asc")));

            // Before a page word, a start Article may appear, with an optional start Volume before
            // that. The Article and the word are joined by X-YWord-separator, while Volume and
            // Article use X-Y-separator, as in "3:12" followed by a comma, a space, a page word
            // and 5.
            fnGetNonTerminal("desc-from-PageWord").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-Article").AsOptional(() => GrammarParsingResult.Empty()),
                            fnGetElement("start-Article-default"),
                            fnGetElement("X-YWord-separator")));

            fnGetNonTerminal("PageWord-asc").AddProduction(production =
                CreateProduction(fnGetElement("PageWord-default"), fnGetElement("PageWord-default-cont")));

            fnGetNonTerminal("PageWord-range").AddProduction(production =
                CreateProduction(
                    fnGetElement("desc-from-PageWord").AsOptional(() => GrammarParsingResult.Empty()),
                    fnGetElement("PageWord-asc")));

            // Same two choices as next-Page, one level up: an anchored range or a plain
            // Article-range.
            fnGetNonTerminal("next-Article").AddProduction(production =
                                                           CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Article").AddProduction(production =
                                                           CreateProduction(fnGetElement("Article-range")));

            if (parseType != ParseType.DataType)
            {
                fnGetNonTerminal("more-Article-ending").AddProduction(production =
                                                                      CreateProduction(
                                                                          fnGetElement("list-separator"),
                                                                          fnGetElement("next-Article").Transform(
                                                                              GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Article-ending").AddProduction(production =
                                                                  CreateProduction(fnGetElement("undefined").
                                                                                       AsOptional(
                                                                                           () =>
                                                                                           GrammarParsingResult.
                                                                                               Empty())));

            fnGetNonTerminal("Article-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("more-Article-ending").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("Article-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("Article-ending-cont")));
            // Besides the optional list tail, an Article ending may descend to a page, either
            // directly after X-Y-separator or through a page word. After a dash, "12:4" tags 12 as
            // end-field2 and 4 as end-field3.
            fnGetNonTerminal("Article-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("X-Y-separator"),
                            fnGetElement("Page-ending-asc")));
            fnGetNonTerminal("Article-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("X-YWord-separator"),
                            fnGetElement("PageWord-ending-asc")));

            // Prefix for an end Article: an end Volume and a separator. It is required inside this
            // rule; the bare end Article case is covered by a separate Article-ending alternative.
            fnGetNonTerminal("desc-from-Article-ending").AddProduction(production =
                CreateProduction(fnGetElement("end-Volume-default"),
                            fnGetElement("X-Y-separator")));

            fnGetNonTerminal("Article-ending-asc").AddProduction(production =
                CreateProduction(fnGetElement("end-Article-default"), fnGetElement("Article-default-ending-cont")));

            // There are three choices for the part after an Article dash. The first is an anchored
            // ending. The second is a bare end Article with an optional list tail. The third is an
            // end Volume, a separator and Article-ending-asc, as in "4:2" or "4:2:7". Descending
            // to a page after the end Article comes from the third choice through
            // Article-default-ending-cont.
            fnGetNonTerminal("Article-ending").AddProduction(production =

                                                             CreateProduction(fnGetElement("anchored-ending")));
            fnGetNonTerminal("Article-ending").AddProduction(production =
                CreateProduction(fnGetElement("end-Article-default"),
                            fnGetElement("more-Article-ending").AsOptional(() => GrammarParsingResult.Empty())));
            fnGetNonTerminal("Article-ending").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-Article-ending"), fnGetElement("Article-ending-asc")));

            if (parseType != ParseType.DataType)
            {
                fnGetNonTerminal("more-Article").AddProduction(production =
                                                               CreateProduction(
                                                                   fnGetElement("list-separator"),
                                                                   fnGetElement("next-Article").Transform(
                                                                       GrammarParsingResult.AsNext)));
            }
            // A dash after a start Article leads to an anchored ending or an Article-ending. List
            // items are added above only when the parse type is not DataType.
            fnGetNonTerminal("more-Article").AddProduction(production =
                                                           CreateProduction(fnGetElement("range-separator"),
                                                                            fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Article").AddProduction(production =
                                                           CreateProduction(fnGetElement("range-separator"),
                                                                            fnGetElement("Article-ending")));

            fnGetNonTerminal("Article-cont").AddProduction(production =
                CreateProduction(fnGetElement("more-Article").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("Article-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("Article-cont")));
            // A start Article may descend to a page through a separator or a page word. "12:5"
            // gives start-field2 = 12 and start-field3 = 5, and Page-asc can then continue with a
            // page range.
            fnGetNonTerminal("Article-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("X-Y-separator"),
                            fnGetElement("Page-asc")));
            fnGetNonTerminal("Article-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("X-YWord-separator"),
                            fnGetElement("PageWord-asc")));

            // Prefix for a start Article: a start Volume and a separator. It is required inside
            // this rule, and callers wrap it in AsOptional where it may be left out.
            fnGetNonTerminal("desc-from-Article").AddProduction(production =
                CreateProduction(fnGetElement("start-Volume-default"),
                            fnGetElement("X-Y-separator")));

            fnGetNonTerminal("Article-asc").AddProduction(production =
                CreateProduction(fnGetElement("start-Article-default"), fnGetElement("Article-default-cont")));

            // The first choice reads a bare start Article and an optional more-Article. The second
            // reads a Volume prefix and then Article-asc, which can also descend to pages. For
            // "3:12:5-9", 3, 12 and 5 go to start-field1 to start-field3, and 9 after the dash
            // goes to end-field3.
            fnGetNonTerminal("Article-range").AddProduction(production =
                                                            CreateProduction(
                                                                fnGetElement("start-Article-default"),
                                                                fnGetElement("more-Article").AsOptional(
                                                                    () => GrammarParsingResult.Empty())));
            fnGetNonTerminal("Article-range").AddProduction(production =
                                                            CreateProduction(fnGetElement("desc-from-Article"),
                                                                             fnGetElement("Article-asc")));

            fnGetNonTerminal("ArticleWord-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("XWord-Y-separator"),
                            fnGetElement("Article-ending-asc")));

            // In the article-word ending forms, an end Volume is joined to the word by
            // X-YWord-separator, and the word is followed by whitespace and Article-ending-asc.
            fnGetNonTerminal("desc-from-ArticleWord-ending").AddProduction(production =
                CreateProduction(fnGetElement("end-Volume-default"),
                            fnGetElement("X-YWord-separator")));

            fnGetNonTerminal("ArticleWord-ending-asc").AddProduction(production =
                CreateProduction(fnGetElement("ArticleWord-default"),
                            fnGetElement("ArticleWord-default-ending-cont")));

            fnGetNonTerminal("ArticleWord-ending").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-ArticleWord-ending")
                    .AsOptional(() => GrammarParsingResult.Empty()),
                            fnGetElement("ArticleWord-ending-asc")));

            fnGetNonTerminal("ArticleWord-default-cont").AddProduction(production =
                CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("Article-asc")));

            fnGetNonTerminal("desc-from-ArticleWord").AddProduction(production =
                CreateProduction(fnGetElement("start-Volume-default"),
                            fnGetElement("X-YWord-separator")));

            fnGetNonTerminal("ArticleWord-asc").AddProduction(production =
                CreateProduction(fnGetElement("ArticleWord-default"),
                            fnGetElement("ArticleWord-default-cont")));

            // An optional start Volume joined by X-YWord-separator, then an article word,
            // whitespace and Article-asc. For example, "3" followed by a comma, a space, an
            // article word and "12:5" tags the fields 3, 12 and 5 as starts.
            fnGetNonTerminal("ArticleWord-range").AddProduction(production =
                CreateProduction(fnGetElement("desc-from-ArticleWord")
                    .AsOptional(() => GrammarParsingResult.Empty()),
                            fnGetElement("ArticleWord-asc")));

            // next-Volume offers an anchored range or a Volume-range as the item after a list
            // separator.
            fnGetNonTerminal("next-Volume").AddProduction(production =
                                                          CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Volume").AddProduction(production =
                                                          CreateProduction(fnGetElement("Volume-range")));

            if (parseType != ParseType.DataType)
            {
                fnGetNonTerminal("more-Volume-ending").AddProduction(production =
                                                                     CreateProduction(
                                                                         fnGetElement("list-separator"),
                                                                         fnGetElement("next-Volume").Transform(
                                                                             GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Volume-ending").AddProduction(production =
                                                                 CreateProduction(fnGetElement("undefined").
                                                                                      AsOptional(
                                                                                          () =>
                                                                                          GrammarParsingResult.
                                                                                              Empty())));

            fnGetNonTerminal("Volume-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("more-Volume-ending").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("Volume-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("Volume-ending-cont")));
            // A Volume ending may descend to an Article ending, either directly after
            // X-Y-separator or through an article word after X-YWord-separator.
            fnGetNonTerminal("Volume-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("X-Y-separator"),
                            fnGetElement("Article-ending-asc")));
            fnGetNonTerminal("Volume-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("X-YWord-separator"),
                            fnGetElement("ArticleWord-ending-asc")));

            fnGetNonTerminal("Volume-ending-asc").AddProduction(production =
                CreateProduction(
                    fnGetElement("end-Volume-default"), fnGetElement("Volume-default-ending-cont")));

            // Volume-ending has no anchored-ending alternative of its own. An anchored ending
            // after a Volume dash is reached through the more-Volume alternative instead.
            fnGetNonTerminal("Volume-ending").AddProduction(production =
                CreateProduction(
                    fnGetElement("Volume-ending-asc")));

            if (parseType != ParseType.DataType)
            {
                fnGetNonTerminal("more-Volume").AddProduction(production =
                                                              CreateProduction(
                                                                  fnGetElement("list-separator"),
                                                                  fnGetElement("next-Volume").Transform(
                                                                      GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Volume").AddProduction(production =
                                                          CreateProduction(fnGetElement("range-separator"),
                                                                           fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Volume").AddProduction(production =
                                                          CreateProduction(fnGetElement("range-separator"),
                                                                           fnGetElement("Volume-ending")));

            fnGetNonTerminal("Volume-cont").AddProduction(production =
                CreateProduction(fnGetElement("more-Volume").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("Volume-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("Volume-cont")));
            // A start Volume may descend to an Article, either directly, as in "3:12", or through
            // an article word after a comma or whitespace.
            fnGetNonTerminal("Volume-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("X-Y-separator"),
                            fnGetElement("Article-asc")));
            fnGetNonTerminal("Volume-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("X-YWord-separator"),
                            fnGetElement("ArticleWord-asc")));

            fnGetNonTerminal("Volume-asc").AddProduction(production =
                CreateProduction(fnGetElement("start-Volume-default"), fnGetElement("Volume-default-cont")));

            // Bare-number entry at volume level. It is used by next-Volume, parse-level1, detect
            // and parse-data-type.
            fnGetNonTerminal("Volume-range").AddProduction(production =
                                                           CreateProduction(fnGetElement("Volume-asc")));

            // After a title word, whitespace leads into Volume-ending-asc, so a title-led ending
            // always carries an end Volume number.
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(production =
                CreateProduction(fnGetElement("XWord-Y-separator"),
                            fnGetElement("Volume-ending-asc")));

            fnGetNonTerminal("Title-ending-asc").AddProduction(production =
                CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));

            fnGetNonTerminal("Title-ending").AddProduction(production =
                CreateProduction(
                    fnGetElement("Title-ending-asc")));

            // A title word, whitespace, then Volume-asc. A title word followed by "3:12:5" gives
            // start fields 3, 12 and 5.
            fnGetNonTerminal("Title-default-cont").AddProduction(production =
                CreateProduction(fnGetElement("XWord-Y-separator"),
                            fnGetElement("Volume-asc")));

            fnGetNonTerminal("Title-asc").AddProduction(production =
                CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));

            fnGetNonTerminal("Title-range").AddProduction(production =
                                                          CreateProduction(
                                                              fnGetElement("Title-asc")));

            // The base overload receives parseType, the values 60 and 60, null and the
            // Volume-range element, and its result is added only when it is not null. When it is
            // null, detect is left with only the title-led alternative.
            if ((production = base.CreateProduction(parseType, 60, 60, null, fnGetElement("Volume-range"))) != null)
            {
                fnGetNonTerminal("detect").AddProduction(production);
            }
            // This title-led alternative is added whatever the base call above returned.
            fnGetNonTerminal("detect").AddProduction(production =
                                                     CreateProduction(fnGetElement("external-anchored-range")));

            // parse-none only forwards to detect.
            fnGetNonTerminal("parse-none").AddProduction(production =
                                                         CreateProduction(fnGetElement("detect")));

            // Holds the same two alternatives as detect, but here the title-led range is added
            // before the base production.
            fnGetNonTerminal("parse-data-type").AddProduction(production =
                                                              CreateProduction(
                                                                  fnGetElement("external-anchored-range")));
            if ((production = base.CreateProduction(parseType, 60, 60, null, fnGetElement("Volume-range"))) != null)
            {
                fnGetNonTerminal("parse-data-type").AddProduction(production);
            }

            // Each parse-levelN-anchors extends the previous level's anchors: level0 has title
            // words, level1 adds article words, level2 adds page words, and level3 adds nothing
            // new. parse-level0 offers only these title-led anchors and no bare-number
            // alternative.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production =
                                                                   CreateProduction(
                                                                       fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-level0").AddProduction(production =
                                                           CreateProduction(fnGetElement("parse-level0-anchors")));

            fnGetNonTerminal("parse-level1-anchors").AddProduction(production =
                                                                   CreateProduction(fnGetElement("parse-level0-anchors")));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production =
                                                                   CreateProduction(
                                                                       fnGetElement("ArticleWord-range")));

            fnGetNonTerminal("parse-level1").AddProduction(production =
                                                           CreateProduction(fnGetElement("parse-level1-anchors")));
            // At level1 a bare citation starts at Volume, so "3:12" gives start-field1 = 3 and
            // start-field2 = 12.
            fnGetNonTerminal("parse-level1").AddProduction(production =
                                                           CreateProduction(fnGetElement("Volume-range")));

            fnGetNonTerminal("parse-level2-anchors").AddProduction(production =
                                                                   CreateProduction(fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(production =
                                                                   CreateProduction(
                                                                       fnGetElement("PageWord-range")));

            fnGetNonTerminal("parse-level2").AddProduction(production =
                                                           CreateProduction(fnGetElement("parse-level2-anchors")));
            // At level2 a bare citation starts at Article. A lone "12" becomes start-field2, while
            // a Volume prefix is still possible through desc-from-Article.
            fnGetNonTerminal("parse-level2").AddProduction(production =
                                                           CreateProduction(fnGetElement("Article-range")));

            fnGetNonTerminal("parse-level3-anchors").AddProduction(production =
                                                                   CreateProduction(fnGetElement("parse-level2-anchors")));

            fnGetNonTerminal("parse-level3").AddProduction(production =
                                                           CreateProduction(fnGetElement("parse-level3-anchors")));

            // At level3 a bare citation starts at Page. A lone "5" becomes start-field3, while
            // Volume and Article prefixes are still possible through desc-from-Page.
            fnGetNonTerminal("parse-level3").AddProduction(production =
                                                           CreateProduction(fnGetElement("Page-range")));
            // The returned registry holds the preset base elements, the placeholder "undefined"
            // and every rule above, including the detect, parse-none, parse-data-type and
            // parse-level0 to parse-level3 entries.
            return dictElements;
        }
    }
}
