/*
 * Defines a reference data type whose values are a page number with an optional column letter
 * after it, parsed from free text and converted to and from a compact "page.column" string.
 * GenerateGrammar registers named grammar elements in one dictionary, starting with fixed symbols
 * and punctuation. It then layers page, column, title and worded ("page"/"column" table) forms,
 * each in a start ("-asc") and an end ("-ending") variant, tagging numbers as start-field1/2 or
 * end-field1/2. Entry symbols at the bottom ("detect", "parse-none", "parse-data-type",
 * "parse-level0..2") choose which of those forms are accepted. PointToStringData and
 * PointValuesFromStringData give the inverse string format, so a point written by one can be read
 * back by the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.Globalization;
using Sytato.Utility.Numerals;
using Sytato.Utility;
using Sytato.DataTypes.Grammar;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Field1 carries the page (matched by "arabic") and field2 the column (matched by
    /// "upper-letter"/"lower-letter"); the grammar's AsField tags and the hierarchy arrays below
    /// must use the same names.
    /// </summary>
    public sealed class GeseniusLexiconDataType : GrammarDrivenDataTypeBase
    {
        #region Constructors
        /// <summary>
        /// Only passes the name to the base; Create is the path in this class that also calls
        /// Initialize.
        /// </summary>
        public GeseniusLexiconDataType (string strName) : base(strName) { }
        #endregion

        #region Public properties
        /// <summary>
        /// Start hierarchy.
        /// </summary>
        /// 
        protected override string[] StartHierarchy
        {
            get
            {
                // A new array is built on every get, so callers can modify the result without
                // affecting later reads; the order puts the page field before the column field,
                // matching the grammar's start-field tags.
                string[] ary = { "start-field1", "start-field2" };
                return ary;
            }
        }
        /// <summary>
        /// End hierarchy.
        /// </summary>
        /// 
        protected override string[] EndHierarchy
        {
            get
            {
                // Same order as StartHierarchy but with the end-field names that the "-ending"
                // productions assign to the far side of a range.
                string[] ary = { "end-field1", "end-field2" };
                return ary;
            }
        }
        #endregion

        #region Public static methods
        /// <summary>
        /// The DataTypeManager argument is not used here; the instance is built from the name
        /// alone.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var fastLexicon = new GeseniusLexiconDataType(strName);
            // Initialize runs on the new instance before it is handed out, so callers of Create
            // get a fully set-up type, unlike direct construction.
            fastLexicon.Initialize();

            return fastLexicon;
        }
        #endregion

        #region Protected override methods
        /// <summary>
        /// Builds the whole grammar for one culture/parse type as a name-to-element map and returns
        /// it. The map is filled bottom-up in text, but most names are resolved lazily, so an
        /// element may be referenced before its productions are added further down. Productions
        /// that continue a list are only added when parseType is not None.
        /// </summary>
        protected override Dictionary<String, IProductionElement<String, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            #region Generating Grammar

            #region Boilerplate

            // Every named symbol, fixed or generated, lives in this single map, and it is the
            // value returned at the end.
            var dictElements = new Dictionary<String, IProductionElement<String, GrammarParsingResult>>();

            // Looks a name up and, if absent, inserts an empty NonTerminal under that name; this
            // gives forward references, e.g. "Column-ending" is used in "internal-anchored-ending"
            // before its own productions are attached.
            var fnGetElement = new Func<string, IProductionElement<String, GrammarParsingResult>>
                                   (
                                       strName => dictElements.GetOrAddValue(
                                                      strName,
                                                      () => new NonTerminal<String, GrammarParsingResult>(strName)
                                                  )
                                   );

            // The as cast gives null for a name already bound to an element that is not a
            // NonTerminal, so AddProduction calls through this helper must only target generated
            // names, not the fixed symbol entries.
            var fnGetNonTerminal = new Func<string, NonTerminal<String, GrammarParsingResult>>
                                       (
                                           strName => fnGetElement(strName) as NonTerminal<String, GrammarParsingResult>
                                       );

            #endregion

            #region Overall structure

            // individual symbols
            dictElements.Add(
                "ws",
                Whitespace
            );

            // These fixed symbols are added with Dictionary.Add before any fnGetElement lookup of
            // the same name; reversing the order would let GetOrAddValue create an empty
            // NonTerminal first and the Add would then throw on the duplicate key.
            dictElements.Add(
                "upper-roman",
                UpperRomanNumber
            );

            dictElements.Add(
                "lower-roman",
                LowerRomanNumber
            );

            dictElements.Add(
                "arabic",
                ArabicNumber
            );

            dictElements.Add(
                "upper-letter",
                UpperLetterNumber
            );

            dictElements.Add(
                "lower-letter",
                LowerLetterNumber
            );

            dictElements.Add(
                "long-arabic",
                new NonTerminal<String, GrammarParsingResult>("long-arabic").With
                    (
                        nonTerminal =>
                            {
                                // One production with three parts: one or two digits, a comma,
                                // then three digits. The node kernel concatenates the Original
                                // text of all three results and computes the value from parts 0
                                // and 2, skipping the comma result in slot 1.
                                nonTerminal.AddProduction(
                                    new Production<String, GrammarParsingResult>
                                        (
                                            // node creation kernel
                                            // Aggregate all of the substrings to build the overall string
                                            (IList<GrammarParsingResult> list) => new GrammarParsingResult(list.Aggregate(String.Empty, (str, result) => str + result.Original))
                                            {
                                                // Thousands-separated value, e.g. "12,345": list[0]
                                                // is 12 and list[2] is 345, so 12 * 1000 + 345 =
                                                // 12345.
                                                NumberStyle = NumberStyle.Arabic,
                                                NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
                                            },
                                            new Terminal<String, GrammarParsingResult>(
                                                str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                               str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                                            MatchString(",", culture, parseType),
                                            new Terminal<String, GrammarParsingResult>(
                                                str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                               str => Regex.IsMatch(str, @"[0-9]{3}"))
                                    )
                                );
                            }
                    )
            );

            // Word tables for the culture: "Title-table" for titles, and the two below for the
            // words introducing a page or a column; each is used only through its matching
            // "-default" non-terminal.
            dictElements.Add(
                "Title-table",
                ValuesFromTitleTable(culture, parseType, "Title-table", "title")
            );

            dictElements.Add(
                "PageWord-table",
                ValuesFromTitleTable(culture, parseType, "PageWord-table", "page")
            );

            dictElements.Add(
                "ColumnWord-table",
                ValuesFromTitleTable(culture, parseType, "ColumnWord-table", "column")
            );

            // All of these things can be optional
            // in that case, the production simply pushes nothing onto the result stack

            var terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Range dash: any character in the Unicode dash-punctuation category (\p{Pd}), with
            // optional whitespace on either side.
            fnGetNonTerminal("dash").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(";", culture, parseType),
                fnGetElement("ws")
            );
            // Unlike the dash, the semicolon and comma require whitespace after them, so "12;13"
            // does not match as a list but "12; 13" does.
            fnGetNonTerminal("semicolon-ws").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
                fnGetElement("ws")
            );
            fnGetNonTerminal("comma-ws").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Period and colon allow optional whitespace on both sides; both serve only as
            // page-to-column separators through "X-Y-separator".
            fnGetNonTerminal("period").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("colon").AddProduction(terminal);

            //---------------
            // Stitching terminals
            //---------------
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Wraps optional whitespace so that "X-Y-separator" can match nothing at all, which
            // lets a page and column be written side by side as in "12a".
            fnGetNonTerminal("optional-ws").AddProduction(terminal);

            // Either letter case gives a column; the Transform stores it as end-field2 here and as
            // start-field2 in "start-Column-default" below, so the same letter lands in a
            // different field depending on which side of a range it is on.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("upper-letter").Transform(
                    GrammarParsingResult.AsField("end-field2")
                )
            );
            fnGetNonTerminal("end-Column-default").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("lower-letter").Transform(
                    GrammarParsingResult.AsField("end-field2")
                )
            );
            fnGetNonTerminal("end-Column-default").AddProduction(terminal);


            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("upper-letter").Transform(
                    GrammarParsingResult.AsField("start-field2")
                )
            );
            fnGetNonTerminal("start-Column-default").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("lower-letter").Transform(
                    GrammarParsingResult.AsField("start-field2")
                )
            );
            fnGetNonTerminal("start-Column-default").AddProduction(terminal);


            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ColumnWord-table")
            );
            // "ColumnWord-default" and "PageWord-default" are thin wrappers over their tables,
            // giving the word forms their own names within the grammar.
            fnGetNonTerminal("ColumnWord-default").AddProduction(terminal);


            // A plain number is always the page; it becomes end-field1 when it is matched as an
            // ending and start-field1 when it is matched as a start.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("arabic").Transform(
                    GrammarParsingResult.AsField("end-field1")
                )
            );
            fnGetNonTerminal("end-Page-default").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("arabic").Transform(
                    GrammarParsingResult.AsField("start-field1")
                )
            );
            fnGetNonTerminal("start-Page-default").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("PageWord-table")
            );
            fnGetNonTerminal("PageWord-default").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("Title-table")
            );
            fnGetNonTerminal("Title-default").AddProduction(terminal);


            // A list item may be separated by "; " or ", ".
            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(terminal);

            // Ranges are joined only by a dash, through "dash" and its optional surrounding
            // whitespace.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws"));
            // A word such as "page" must be followed by real whitespace before its number, e.g.
            // "page 12", never "page12".
            fnGetNonTerminal("XWord-Y-separator").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(terminal);

            // Between a leading number or title and a following worded part, either whitespace or
            // a comma plus whitespace is allowed, e.g. "12, column a".
            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("optional-ws"));
            // Page-to-column joiner: nothing/optional whitespace, ":" or "."; with "12.a" the
            // "period" alternative is taken.
            fnGetNonTerminal("X-Y-separator").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(terminal);

            // Endings anchored within one page (column or page forms, plain or worded) are grouped
            // so that the right side of a dash may be any of them.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Column-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ColumnWord-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Page-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("PageWord-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Column-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ColumnWord-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Page-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("PageWord-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(terminal);

            // The only "external" forms are the title forms, which carry a title before the page.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Title-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Title-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(terminal);

            // "anchored-ending" follows a dash and "anchored-range" follows a list separator; both
            // accept the internal and the external (title) forms.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(terminal);

            // Worded page ending, e.g. after a dash: "page" table entry, required whitespace, then
            // a normal page ending whose number becomes end-field1.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Page-ending-asc")
            );
            fnGetNonTerminal("PageWord-default-ending-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("PageWord-default"),
                fnGetElement("PageWord-default-ending-cont")
            );
            fnGetNonTerminal("PageWord-ending-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("PageWord-ending-asc"));
            fnGetNonTerminal("PageWord-ending").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Page-asc")
            );
            fnGetNonTerminal("PageWord-default-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("PageWord-default"),
                fnGetElement("PageWord-default-cont")
            );
            fnGetNonTerminal("PageWord-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("PageWord-asc"));
            fnGetNonTerminal("PageWord-range").AddProduction(terminal);


            // Each list item after a separator may start over with any anchored range, page,
            // column or title form.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Column").AddProduction(terminal);

            // List continuation for columns is only built when parseType is not None; with None,
            // "more-Column-ending" keeps only its empty alternative below.
            if (parseType != ParseType.None)
            {
                terminal = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Column").Transform(
                        GrammarParsingResult.AsNext
                    )
                );
                fnGetNonTerminal("more-Column-ending").AddProduction(terminal);
            }
            // No production is given to "undefined" in this method, so this alternative
            // contributes only through its optional Empty result, which lets an ending stop with
            // nothing after it.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("more-Column-ending").AddProduction(terminal);
            // An ending continues only with a list, never with a second dash, so "a–b–c" cannot be
            // parsed as one chained range.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("more-Column-ending").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("Column-ending-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Column-ending-cont"));
            fnGetNonTerminal("Column-default-ending-cont").AddProduction(terminal);

            // Column ending: a letter stored as end-field2 followed by an optional list
            // continuation.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Column-default"),
                fnGetElement("Column-default-ending-cont")
            );
            fnGetNonTerminal("Column-ending-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Column-ending-asc"));
            fnGetNonTerminal("Column-ending").AddProduction(terminal);

            // Same ParseType gate as for endings; when it applies, a column start may be followed
            // by "; next item", each marked through AsNext.
            if (parseType != ParseType.None)
            {
                terminal = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Column").Transform(
                        GrammarParsingResult.AsNext
                    )
                );
                fnGetNonTerminal("more-Column").AddProduction(terminal);
            }
            // Always available after a column start: a dash and any anchored ending, e.g. "a–b",
            // where the second letter becomes end-field2 through "Column-ending".
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            );
            fnGetNonTerminal("more-Column").AddProduction(terminal);
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("more-Column").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("Column-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Column-cont"));
            fnGetNonTerminal("Column-default-cont").AddProduction(terminal);

            // Column start: letter as start-field2, then either a range/list continuation or
            // nothing, because "Column-cont" is optional.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Column-default"),
                fnGetElement("Column-default-cont")
            );
            fnGetNonTerminal("Column-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Column-asc"));
            fnGetNonTerminal("Column-range").AddProduction(terminal);
            // Worded column forms mirror the page ones: the column word, required whitespace, then
            // the ordinary column form.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Column-ending-asc")
            );
            fnGetNonTerminal("ColumnWord-default-ending-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ColumnWord-default"),
                fnGetElement("ColumnWord-default-ending-cont")
            );
            fnGetNonTerminal("ColumnWord-ending-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ColumnWord-ending-asc"));
            fnGetNonTerminal("ColumnWord-ending").AddProduction(terminal);

            // "column a" reuses "Column-asc", so the dash and list continuations of a plain column
            // follow the worded one too.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Column-asc")
            );
            fnGetNonTerminal("ColumnWord-default-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ColumnWord-default"),
                fnGetElement("ColumnWord-default-cont")
            );
            fnGetNonTerminal("ColumnWord-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ColumnWord-asc"));
            fnGetNonTerminal("ColumnWord-range").AddProduction(terminal);


            // Page lists use the same "anchored-range" item as column lists, so a page list may
            // continue with column or title items.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Page").AddProduction(terminal);

            if (parseType != ParseType.None)
            {
                terminal = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Page").Transform(
                        GrammarParsingResult.AsNext
                    )
                );
                fnGetNonTerminal("more-Page-ending").AddProduction(terminal);
            }
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("more-Page-ending").AddProduction(terminal);
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("more-Page-ending").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("Page-ending-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Page-ending-cont"));
            fnGetNonTerminal("Page-default-ending-cont").AddProduction(terminal);
            // A page ending may carry its own column, e.g. the "13.b" in "12.a–13.b", where 13
            // becomes end-field1 and b becomes end-field2.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Column-ending-asc")
            );
            fnGetNonTerminal("Page-default-ending-cont").AddProduction(terminal);
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("ColumnWord-ending-asc")
            );
            fnGetNonTerminal("Page-default-ending-cont").AddProduction(terminal);

            // Page ending: the number is stored as end-field1, then a list continuation, a column
            // ending, a worded column ending, or nothing.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Page-default"),
                fnGetElement("Page-default-ending-cont")
            );
            fnGetNonTerminal("Page-ending-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Page-ending-asc"));
            fnGetNonTerminal("Page-ending").AddProduction(terminal);


            if (parseType != ParseType.None)
            {
                terminal = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Page").Transform(
                        GrammarParsingResult.AsNext
                    )
                );
                fnGetNonTerminal("more-Page").AddProduction(terminal);
            }
            // Page start continued by a dash, e.g. "12–14": 12 is start-field1, and 14 reaches
            // "Page-ending" through anchored-ending and becomes end-field1.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            );
            fnGetNonTerminal("more-Page").AddProduction(terminal);
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("more-Page").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("Page-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Page-cont"));
            fnGetNonTerminal("Page-default-cont").AddProduction(terminal);
            // Page start followed by its column, e.g. "12.a": 12 as start-field1, "." via
            // X-Y-separator, then "Column-asc" stores a as start-field2 and may itself continue
            // with a dash or list.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Column-asc")
            );
            fnGetNonTerminal("Page-default-cont").AddProduction(terminal);
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("ColumnWord-asc")
            );
            fnGetNonTerminal("Page-default-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Page-default"),
                fnGetElement("Page-default-cont")
            );
            fnGetNonTerminal("Page-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Page-asc"));
            fnGetNonTerminal("Page-range").AddProduction(terminal);


            // Title ending: a title table entry, a word separator, then a worded or plain page
            // ending; a title never stands alone.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("PageWord-ending-asc")
            );
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Page-ending-asc")
            );
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(terminal);

            // Only the title ending and title range are built from "Title-default"; both require a
            // page after the title.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("Title-default"),
                fnGetElement("Title-default-ending-cont")
            );
            fnGetNonTerminal("Title-ending-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Title-ending-asc"));
            fnGetNonTerminal("Title-ending").AddProduction(terminal);
            // Title start, e.g. title then ", page 12" or " 12": the page part is parsed by the
            // worded or plain page start rule.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("PageWord-asc")
            );
            fnGetNonTerminal("Title-default-cont").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Page-asc")
            );
            fnGetNonTerminal("Title-default-cont").AddProduction(terminal);

            // "Title-asc" feeds "Title-range", which reaches "external-anchored-range" and is
            // offered by every entry symbol below.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("Title-default"),
                fnGetElement("Title-default-cont")
            );
            fnGetNonTerminal("Title-asc").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Title-asc"));
            fnGetNonTerminal("Title-range").AddProduction(terminal);
            #endregion

            #region Standalone DataTypes
            // for Detect
            terminal = base.CreateProduction(
                parseType,
                80,
                80,
                null,
                fnGetElement("PageWord-range")
            );
            // base.CreateProduction may give null for this parse type, in which case "detect"
            // simply lacks the worded-page alternative.
            if (terminal != null)
                fnGetNonTerminal("detect").AddProduction(terminal);

            terminal = base.CreateProduction(
                parseType,
                80,
                80,
                null,
                fnGetElement("Page-range")
            );
            if (terminal != null)
                fnGetNonTerminal("detect").AddProduction(terminal);

            // The title form is added to "detect" without the null check and wrapper used for the
            // two page forms above.
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("external-anchored-range")
            );
            fnGetNonTerminal("detect").AddProduction(terminal);

            // for GrammarDriven
            // unlimited
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("detect")
            );
            // For ParseType.None the start symbol is "detect"; combined with the gated list rules,
            // it accepts single ranges only.
            fnGetNonTerminal("parse-none").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("external-anchored-range")
            );
            // Data-type parsing accepts title, worded-page and plain-page ranges; a bare column is
            // not a complete value here.
            fnGetNonTerminal("parse-data-type").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("PageWord-range")
            );
            fnGetNonTerminal("parse-data-type").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("Page-range")
            );
            fnGetNonTerminal("parse-data-type").AddProduction(terminal);

            // level 0
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("external-anchored-range")
            );
            // Level 0 accepts the same three forms as "parse-data-type"; each higher level
            // includes the one below through its "-anchors" symbol.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("Page-range")
            );
            fnGetNonTerminal("parse-level0-anchors").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("PageWord-range")
            );
            fnGetNonTerminal("parse-level0-anchors").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("parse-level0-anchors")
            );
            fnGetNonTerminal("parse-level0").AddProduction(terminal);
            
            // level 1
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("parse-level0-anchors")
            );
            // Level 1 adds free-standing column ranges, plain or worded, e.g. "a–b" without a
            // page.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("Column-range")
            );
            fnGetNonTerminal("parse-level1-anchors").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ColumnWord-range")
            );
            fnGetNonTerminal("parse-level1-anchors").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("parse-level1-anchors")
            );
            fnGetNonTerminal("parse-level1").AddProduction(terminal);

            // level 2
            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("parse-level1-anchors")
            );
            // Level 2 adds nothing beyond level 1; it exists as its own name so a caller can ask
            // for it.
            fnGetNonTerminal("parse-level2-anchors").AddProduction(terminal);

            terminal = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("parse-level2-anchors")
            );
            fnGetNonTerminal("parse-level2").AddProduction(terminal);
            #endregion

            // The caller receives every named element, including helpers and entry symbols, keyed
            // by the names used above.
            return dictElements;

            #endregion
        }

        // Implements logic relevant to this type of reference for converting point objects to string objects.
        protected override String PointToStringData(NumericHierarchyReferencePoint point)
        {
            // Writes the page, then "." and the column letter when a second value exists; values
            // past the first two are ignored and an empty point gives an empty string.
            var sb = new StringBuilder();
            var ptHandle = point.Values;

            int nLen = ptHandle.Count;
            if (nLen > 0)
            {
                sb.Append(ptHandle[0].ToString());
                if (nLen > 1)
                {
                    // E.g. values [12, n] give "12." followed by the lowercase alphabetic form of
                    // n, the format PointValuesFromStringData reads back.
                    sb.Append('.');
                    sb.Append(AlphabeticNumerals.ToLowerCaseString(ptHandle[1]));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Whole-string match: digits for field1, then optionally "." and a single a or b for
        /// field2; IgnoreCase also accepts A/B, and ExplicitCapture keeps the unnamed group from
        /// capturing.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex(
@"^(?'field1'[0-9]+)(\.(?'field2'[ab]))?$",
            RegexOptions.IgnoreCase
            | RegexOptions.ExplicitCapture
            | RegexOptions.IgnorePatternWhitespace
            | RegexOptions.CultureInvariant);

        // Implements logic relevant to this type of reference for converting string objects to point objects.
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // Fixed two slots, page then column; a missing column stays 0 until the trimming at
            // the end.
            var anValue = new int[2];
            // Only the text of the segment is matched, so surrounding text in the owner string
            // does not affect the result.
            var mt = s_reStringFormatReference.Match(segData.ToString());
            if (!mt.Success)
            {
                // Any text outside the pattern, e.g. "12.c" or "12a" without the period, ends
                // here; the message quotes segData.Owner.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            Group grpField1 = mt.Groups["field1"];
            if (grpField1.Success)
            {
                // field1 is pure digits, but a very long run can still make int.Parse throw an
                // OverflowException.
                anValue[0] = int.Parse(grpField1.Value);
                Group grpField2 = mt.Groups["field2"];
                if (grpField2.Success)
                {
                    // Converts the letter back to its number with the same AlphabeticNumerals
                    // helper PointToStringData uses, so "12.b" round-trips.
                    anValue[1] = AlphabeticNumerals.ToInteger(grpField2.Value);
                }
            }
            // Trailing zero entries are dropped, so "12" yields the single value 12 rather than
            // [12, 0].
            return anValue.TrimEndWhere(nValue => nValue == 0).ToArray();
        }
        #endregion
    }
}
