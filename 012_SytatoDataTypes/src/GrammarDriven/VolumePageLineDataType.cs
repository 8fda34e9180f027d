/*
 * Defines a data type that reads volume, page and line references such as 2:14-17 through a
 * grammar that this class builds and returns to its base class. GenerateGrammar fills one symbol
 * table with shared terminals, then wires nonterminals for three levels: volume, page and line.
 * Each level has an ascending start form, a prefix of higher-level numbers, an ending form after a
 * dash, and list continuations after a comma or semicolon. Every recognised number is tagged with
 * one of the field names that StartHierarchy and EndHierarchy list, so levels one to three fill
 * field1 to field3 on either side of a range. Nonterminals are created on first mention by name,
 * which lets rules refer to ones whose productions are added further down. Create builds an
 * instance and calls Initialize before handing it out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Utility.With;
using Sytato.Globalization;
using System.Runtime.CompilerServices;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    using SymbolTable = System.Collections.Generic.Dictionary<string, Grammar.IProductionElement<string, GrammarParsingResult>>;

    /// <summary>
    /// Sealed data type whose grammar recognises references with up to three nested levels; the
    /// rest of its behaviour is inherited from GrammarDrivenDataTypeBase.
    /// </summary>
    public sealed class VolumePageLineDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Passes the name straight to the base; Create pairs this construction with the Initialize
        /// call.
        /// </summary>
        public VolumePageLineDataType(string strName)
            : base(strName)
        { }

        /// <summary>
        /// Field names for the start of a range, ordered from the outer level to the inner: field1
        /// is set by start-Volume-default, field2 by start-Page-default and field3 by
        /// start-Line-default in GenerateGrammar. These strings must stay identical to the AsField
        /// arguments there, or the tagged numbers will not line up with the hierarchy.
        /// </summary>
        protected override string[] StartHierarchy
        {
            // A new array is returned on each get, so a caller that changes it cannot affect what
            // later calls see.
            get { return new[] { "start-field1", "start-field2", "start-field3" }; }
        }

        /// <summary>
        /// End-of-range counterpart of StartHierarchy; end-field1 to end-field3 are set by the
        /// end-*-default rules, so the 17 in 2:14-17 becomes end-field2.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2", "end-field3" }; }
        }

        /// <summary>
        /// Factory that builds and initialises an instance under the given name.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var vplDataType = new VolumePageLineDataType(strName);
            // Initialize runs before the object is returned, so callers of Create only receive an
            // initialised data type.
            vplDataType.Initialize();
            return vplDataType;
        }

        /// <summary>
        /// Builds the full grammar for one culture and parse type and returns it as a
        /// name-to-element table. Culture and parse type reach the punctuation matchers and the
        /// word tables, and ParseType.Compose drops every list continuation, so each combination
        /// yields its own table.
        /// </summary>
        protected override SymbolTable GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Every terminal and nonterminal of this grammar lives in this table under its rule
            // name, and rules refer to each other only through it.
            SymbolTable dictElements = new SymbolTable();

            // Looks a name up and, when it is absent, inserts an empty NonTerminal under it, so a
            // rule may use a name whose productions are added later. For example,
            // internal-anchored-ending refers to LineWord-ending well before LineWord-ending gets
            // its production. A misspelt name therefore creates a separate nonterminal instead of
            // failing.
            Func<string,IProductionElement<string,GrammarParsingResult>> fnGetElement = (str) => 
                        dictElements.GetOrAddValue(str, () => new NonTerminal<string,GrammarParsingResult>(str));

            // Shorthand used before each AddProduction. The as-cast yields null for an entry that
            // is not a NonTerminal, so nt is applied only to names that are not added in the block
            // below and that fnGetElement therefore creates as NonTerminal.
            Func<string,NonTerminal<string,GrammarParsingResult>> nt = (str) => fnGetElement(str) as NonTerminal<string,GrammarParsingResult>;

            // These built-in elements are added before any fnGetElement lookup, so that the shared
            // terminals, not lazily created placeholders, sit under these keys. Dictionary.Add
            // throws on a key already present, so moving these after a lookup of the same name
            // would fail.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // long-arabic reads a number written with a thousands comma as three parts: one or two
            // digits, a comma matched for the current culture and parse type, and exactly three
            // digits.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    // The regex filters on both terminals admit only ASCII digits, so int.Parse
                    // receives one to three digits and cannot overflow. A last group of two or
                    // four digits, as in 1,23, fails the {3} test.
                    nonTerminal.AddProduction(
                        new Production<string, GrammarParsingResult>(
                            (list) =>
                            {// sum of first number times 1000 + 3rd number
                                // Original joins the text of all three parts, while the comma at
                                // list[1] is left out of the value. For 12,345 the parts are 12,
                                // the comma and 345, giving NumericValue 12 * 1000 + 345 = 12345.
                                // Because the first group has at most two digits, the largest
                                // value is 99 * 1000 + 999 = 99999.
                                return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue };
                            },
                            new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, (str) => Regex.IsMatch(str, @"^[0-9]{1,2}$")),
                            MatchString(",", culture, parseType),
                            new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, (str) => Regex.IsMatch(str, @"^[0-9]{3}$"))));
                }));
            // Word tables for the three levels, each read through ValuesFromTitleTable for this
            // culture and parse type under its table name and the level word volume, page or line;
            // the *Word-default rules below wrap them.
            dictElements.Add("VolumeWord-table", ValuesFromTitleTable(culture, parseType, "VolumeWord-table", "volume"));
            dictElements.Add("PageWord-table", ValuesFromTitleTable(culture, parseType, "PageWord-table", "page"));
            dictElements.Add("LineWord-table", ValuesFromTitleTable(culture, parseType, "LineWord-table", "line"));

            // dash accepts any Unicode dash punctuation through \p{Pd}, so a hyphen, an en dash
            // and an em dash all separate a range, with optional whitespace on either side.
            nt("dash").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                ));
            // period and colon allow whitespace on both sides but need none, so 2.14, 2 . 14 and
            // 2:14 all reach X-Y-separator.
            nt("period").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                ));
            nt("colon").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                ));
            // Unlike period and colon, the trailing whitespace of semicolon-ws is mandatory, so a
            // semicolon with no gap after it does not match.
            nt("semicolon-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")
                ));
            // comma-ws likewise requires whitespace after the comma, so a comma followed directly
            // by digits, as in 12,345, does not match here and remains available to long-arabic.
            // The ff rule that follows matches f or ff as a whole word, optionally followed by a
            // period.
            nt("comma-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")
                ));
            // match "ff", optionally followed by "."
            nt("ff").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\bff?\b"),
                MatchString(".", culture, parseType).AsOptional(GrammarParsingResult.Empty)
                ));

            // end of Line (level 3), default
            nt("end-Line-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
                ));

            // start of Line (level 3), default
            nt("start-Line-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
                ));

            // Line-word
            nt("LineWord-default").AddProduction(CreateProduction(
                fnGetElement("LineWord-table")
                ));

            // end of Page (level 2), lone long-number (non-standard)
            nt("end-Page-default").AddProduction(CreateProduction(
                fnGetElement("long-arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
            // end of Page (level 2), lone number
            nt("end-Page-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
                ));
            // start of Page (level 2), long-number lone (non-standard)
            nt("start-Page-default").AddProduction(CreateProduction(
                fnGetElement("long-arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
            // start of Page (level 2), lone number
            nt("start-Page-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
                ));

            // Page word
            nt("PageWord-default").AddProduction(CreateProduction(
                fnGetElement("PageWord-table")
                ));

            // end of Volume (level 1)
            nt("end-Volume-default").AddProduction(CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field1"))
                ));
            // Volume numbers may be lower roman, upper roman or arabic. Pages, defined above,
            // accept long-arabic before plain arabic, and lines accept only arabic. Each
            // alternative here tags its number as end-field1.
            nt("end-Volume-default").AddProduction(CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field1"))
                ));
            nt("end-Volume-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
                ));

            // start of Volume (level 1)
            nt("start-Volume-default").AddProduction(CreateProduction(
            fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field1"))
                ));
            // The same three numeral styles are offered for the start of a volume, tagged
            // start-field1, so IV:3 and 4:3 both set the volume field.
            nt("start-Volume-default").AddProduction(CreateProduction(
            fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field1"))
                ));
            nt("start-Volume-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
                ));

            // Volume word
            nt("VolumeWord-default").AddProduction(CreateProduction(
                fnGetElement("VolumeWord-table")
                ));

            // component separators
            nt("list-separator").AddProduction(CreateProduction(
                fnGetElement("semicolon-ws")
                ));
            // A list item may be separated by either semicolon-ws or comma-ws. list-separator is
            // referenced only inside the more-* alternatives that Compose parsing leaves out.
            nt("list-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")
                ));
            // range-separator has a single alternative, so a range is always marked by a dash.
            nt("range-separator").AddProduction(CreateProduction(
                fnGetElement("dash")
                ));
            // Between a number and the next lower-level number, whitespace, a colon or a period
            // may stand, as in 2 14, 2:14 or 2.14.
            nt("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("ws")
                ));
            nt("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("colon")
                ));
            nt("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("period")
                ));
            // Between a level word and its number, only whitespace is allowed.
            nt("XWord-Y-separator").AddProduction(CreateProduction(
                fnGetElement("ws")
                ));
            // Between a higher-level number and a lower-level word, whitespace or comma-ws may
            // stand, so a volume number may be followed by a comma before the page word.
            nt("X-YWord-separator").AddProduction(CreateProduction(
                fnGetElement("ws")
                ));
            nt("X-YWord-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")
                ));

            // definitive rules

            // internal-anchored-*
            nt("internal-anchored-ending").AddProduction(CreateProduction(
                fnGetElement("LineWord-ending")
                ));
            // internal-anchored-ending lets the end of a range restart with a level word at any of
            // the three levels.
            nt("internal-anchored-ending").AddProduction(CreateProduction(
                fnGetElement("PageWord-ending")
                ));
            nt("internal-anchored-ending").AddProduction(CreateProduction(
                fnGetElement("VolumeWord-ending")
                ));
            // internal-anchored-range gathers the three word-led ranges. next-Line, next-Page and
            // next-Volume reach it through anchored-range, so a list item may begin with a level
            // word.
            nt("internal-anchored-range").AddProduction(CreateProduction(
                fnGetElement("LineWord-range")
                ));
            nt("internal-anchored-range").AddProduction(CreateProduction(
                fnGetElement("PageWord-range")
                ));
            nt("internal-anchored-range").AddProduction(CreateProduction(
                fnGetElement("VolumeWord-range")
                ));
            nt("anchored-ending").AddProduction(CreateProduction(
                fnGetElement("internal-anchored-ending")
                ));
            nt("anchored-ending").AddProduction(CreateProduction(
                fnGetElement("external-anchored-ending")
                ));
            // anchored-range and anchored-ending combine the word-led internal forms with
            // external-anchored-range and external-anchored-ending, which are looked up by name
            // like every other rule.
            nt("anchored-range").AddProduction(CreateProduction(
                fnGetElement("internal-anchored-range")
                ));
            nt("anchored-range").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")
                ));


            // next Line
            nt("next-Line").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
                ));
            // A list item after a line can be either word-anchored or a bare Line-range, which may
            // itself carry page and volume prefixes.
            nt("next-Line").AddProduction(CreateProduction(
                fnGetElement("Line-range")
                ));

            // more Line
            if (parseType != ParseType.Compose)
            {
                // Added only when not composing, so in Compose mode a line ending cannot be
                // followed by a list item.
                nt("more-Line-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext /* enables the algorithm to parse a lone separator*/)
                    ));
            }
            // This alternative wraps the element named undefined in AsOptional with
            // GrammarParsingResult.Empty as its default, and Line-ending-cont makes
            // more-Line-ending optional once more.
            nt("more-Line-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                ));
            // Line ending continue
            nt("Line-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)
                ));
            // Line ending, default continue
            nt("Line-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Line-ending-cont")
                ));

            // desc-from-Page-ending
            nt("desc-from-Line-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Page-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Page-default"),
                fnGetElement("X-Y-separator")
                ));

            // Line-ending
            nt("Line-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Line-default"),
                fnGetElement("Line-default-ending-cont")
                ));
            // A line ending is either word-anchored or a bare end line, optionally preceded by an
            // end page and an end volume taken through desc-from-Line-ending.
            nt("Line-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")
                ));
            // In 14:3-15:8 read as a Line-range, the ending 15:8 gives end-field2 15 through
            // desc-from-Line-ending and end-field3 8 through Line-ending-asc.
            nt("Line-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Line-ending-asc")
                ));
            // more Line
            if (parseType != ParseType.Compose)
            {
                // A line range may be followed by a list item only outside Compose.
                nt("more-Line").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext /* enables the algorithm to parse a lone separator*/)
                    ));
            }
            // A dash may be followed by a word-anchored ending, so the end of the range can
            // restart with a level word.
            nt("more-Line").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
                ));
            // Or it may be followed by a plain Line-ending, which lets the end restate the higher
            // levels, as in 3-15:8.
            nt("more-Line").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Line-ending")
                ));

            // Line continue
            nt("Line-cont").AddProduction(CreateProduction(
                fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)
                ));
            // Line, default continue
            nt("Line-default-cont").AddProduction(CreateProduction(
                fnGetElement("Line-cont")
                ));

            // desc-from-Page
            nt("desc-from-Line").AddProduction(CreateProduction(
            fnGetElement("desc-from-Page").AsOptional(GrammarParsingResult.Empty),
            fnGetElement("start-Page-default"),
            fnGetElement("X-Y-separator")
            ));

            // Line
            nt("Line-asc").AddProduction(CreateProduction(
            fnGetElement("start-Line-default"),
            fnGetElement("Line-default-cont")
            ));
            // Line-range is the entry for line-level references. It reads optional page and volume
            // prefixes through desc-from-Line, then the start line and its continuation, so the
            // start fields are filled from outer to inner in reading order.
            nt("Line-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Line-asc")
                ));

            // LineWord-ending
            nt("LineWord-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Line-ending-asc")
                ));
            // Word-led line endings mirror the bare ones, but X-YWord-separator stands between the
            // end page and the line word, which also allows a comma there.
            nt("desc-from-LineWord-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Page-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Page-default"),
                fnGetElement("X-YWord-separator")
                ));
            // The line word comes first, then XWord-Y-separator and the ascending line ending, so
            // the end number follows its word.
            nt("LineWord-ending-asc").AddProduction(CreateProduction(
                fnGetElement("LineWord-default"),
                fnGetElement("LineWord-default-ending-cont")
                ));
            nt("LineWord-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-LineWord-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("LineWord-ending-asc")
                ));

            // LineWord-Word-cont.
            nt("LineWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Line-asc")
                ));
            // desc-from-LineWord puts an optional volume and page ahead of the line word; the
            // separator before the word may be whitespace or comma-ws.
            nt("desc-from-LineWord").AddProduction(CreateProduction(
                fnGetElement("desc-from-Page").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Page-default"),
                fnGetElement("X-YWord-separator")
                ));
            // After the word and whitespace, LineWord-asc reuses Line-asc, so the start line, its
            // dash and any list continuation are parsed exactly as for a bare line.
            nt("LineWord-asc").AddProduction(CreateProduction(
                fnGetElement("LineWord-default"),
                fnGetElement("LineWord-default-cont")
                ));
            nt("LineWord-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-LineWord").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("LineWord-asc")
                ));



            // next Page
            nt("next-Page").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
                ));
            // next-Page mirrors next-Line: a list item after a page range is either word-anchored
            // or a bare Page-range.
            nt("next-Page").AddProduction(CreateProduction(
                fnGetElement("Page-range")
                ));

            // Page-terminator ('more Page' indicated by presence of terminator)
            nt("Page-terminator").AddProduction(CreateProduction(
                fnGetElement("ff").Transform(GrammarParsingResult.AsField("terminator")).AsOptional(GrammarParsingResult.Empty).Transform(GrammarParsingResult.AsField("terminator"))
                ));

            // more Page
            if (parseType != ParseType.Compose)
            {
                // A page ending may be followed by a list item only outside Compose.
                nt("more-Page-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Page").Transform(GrammarParsingResult.AsNext /* enables the algorithm to parse a lone separator*/)
                    ));
            }
            nt("more-Page-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                ));
            // Page ending continue
            nt("Page-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Page-terminator"),
                fnGetElement("more-Page-ending").AsOptional(GrammarParsingResult.Empty)
                ));
            // Page ending, default continue
            nt("Page-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Page-ending-cont")
                ));
            // After an end page, a numeric separator leads on to an end line. In 2:5-3:6:9, the
            // ending 3:6:9 gives end-field1 3, end-field2 6 and end-field3 9 through this
            // alternative.
            nt("Page-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Line-ending-asc")
                ));
            // The same descent can run through a line word after whitespace or a comma.
            nt("Page-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("LineWord-ending-asc")
                ));

            // desc-from-Volume-ending
            nt("desc-from-Page-ending").AddProduction(CreateProduction(
                fnGetElement("end-Volume-default"),
                fnGetElement("X-Y-separator")
                ));

            // Page-ending
            nt("Page-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Page-default"),
                fnGetElement("Page-default-ending-cont")
                ));
            // Page-ending offers three shapes: a word-anchored ending, a bare end page with
            // optional ff and list continuation, or an end volume and separator followed by
            // Page-ending-asc, which may go on down to a line.
            nt("Page-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")
                ));
            // This bare shape stops at page level after the optional ff and list continuation.
            nt("Page-ending").AddProduction(CreateProduction(
                fnGetElement("end-Page-default"),
                fnGetElement("Page-terminator"),
                fnGetElement("more-Page-ending").AsOptional(GrammarParsingResult.Empty)
                ));
            nt("Page-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Page-ending"),
                fnGetElement("Page-ending-asc")
                ));

            // more Page
            if (parseType != ParseType.Compose)
            {
                // List continuation after a page range is again limited to parsing that is not
                // Compose.
                nt("more-Page").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Page").Transform(GrammarParsingResult.AsNext /* enables the algorithm to parse a lone separator*/)
                    ));
            }
            // A dash after a start page may lead to a word-anchored ending or to a bare
            // Page-ending.
            nt("more-Page").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
                ));

            nt("more-Page").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Page-ending")
                ));

            // Page continue
            nt("Page-cont").AddProduction(CreateProduction(
                fnGetElement("Page-terminator"),
                fnGetElement("more-Page").AsOptional(GrammarParsingResult.Empty)
                ));
            // Page, default continue
            nt("Page-default-cont").AddProduction(CreateProduction(
                fnGetElement("Page-cont")
                ));
            nt("Page-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Line-asc")
                ));
            nt("Page-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("LineWord-asc")
                ));

            // desc-from-Volume
            nt("desc-from-Page").AddProduction(CreateProduction(
                fnGetElement("start-Volume-default"),
                fnGetElement("X-Y-separator")
                ));

            // Page
            nt("Page-asc").AddProduction(CreateProduction(
                fnGetElement("start-Page-default"),
                fnGetElement("Page-default-cont")
                ));
            // A bare start page may carry ff and then an optional dash or list continuation, so 14
            // ff and 14-17 both parse here, but this shape does not descend to a line.
            // Page-terminator tags its result as terminator even when ff is absent, because the
            // outer Transform also wraps the AsOptional default.
            nt("Page-range").AddProduction(CreateProduction(
                fnGetElement("start-Page-default"),
                fnGetElement("Page-terminator"),
                fnGetElement("more-Page").AsOptional(GrammarParsingResult.Empty)
                ));
            // With a volume prefix, the start page goes through Page-asc, which may continue down
            // to a line, as in 2:5:9.
            nt("Page-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-Page"),
                fnGetElement("Page-asc")
                ));

            // Page cont.
            nt("PageWord-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Page-ending-asc")
                ));
            // A word-led page ending has an optional end volume followed by whitespace or
            // comma-ws, then the page word, whitespace and the end page with its own continuation.
            nt("desc-from-PageWord-ending").AddProduction(CreateProduction(
                fnGetElement("end-Volume-default"),
                fnGetElement("X-YWord-separator")
                ));
            nt("PageWord-ending-asc").AddProduction(CreateProduction(
                fnGetElement("PageWord-default"),
                fnGetElement("PageWord-default-ending-cont")
                ));
            nt("PageWord-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-PageWord-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("PageWord-ending-asc")
                ));

            // Page cont.
            nt("PageWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Page-asc")
                ));
            // desc-from-PageWord lets a volume number stand before the page word. Unlike the line
            // variant, it has no further optional prefix.
            nt("desc-from-PageWord").AddProduction(CreateProduction(
                fnGetElement("start-Volume-default"),
                fnGetElement("X-YWord-separator")
                ));
            // PageWord-asc reuses Page-asc after the word, so descent to lines and list
            // continuation work as for a bare page.
            nt("PageWord-asc").AddProduction(CreateProduction(
                fnGetElement("PageWord-default"),
                fnGetElement("PageWord-default-cont")
                ));
            nt("PageWord-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-PageWord").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("PageWord-asc")
                ));

            // next Volume
            nt("next-Volume").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
                ));
            // next-Volume mirrors the other levels: a list item after a volume range is
            // word-anchored or a bare Volume-range.
            nt("next-Volume").AddProduction(CreateProduction(
                fnGetElement("Volume-range")
                ));

            // Volume-terminator ('more Volume' indicated by presence of terminator)
            nt("Volume-terminator").AddProduction(CreateProduction(
                fnGetElement("ff").Transform(GrammarParsingResult.AsField("terminator")).AsOptional(GrammarParsingResult.Empty).Transform(GrammarParsingResult.AsField("terminator"))
                ));

            // more Volume
            if (parseType != ParseType.Compose)
            {
                // A volume ending may be followed by a list item only outside Compose.
                nt("more-Volume-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext /* enables the algorithm to parse a lone separator*/)
                    ));
            }
            nt("more-Volume-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                ));
            // Volume ending continue
            nt("Volume-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Volume-terminator"),
                fnGetElement("more-Volume-ending").AsOptional(GrammarParsingResult.Empty)
                ));
            // Volume ending, default continue
            nt("Volume-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Volume-ending-cont")
                ));
            // An end volume may be followed by a numeric separator and an ending page, which may
            // itself descend to a line, so the ending in 2-3:6:9 gives end-field1 3, end-field2 6
            // and end-field3 9.
            nt("Volume-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Page-ending-asc")
                ));
            // The end volume may also be followed by whitespace or a comma and the page word, with
            // the same descent through PageWord-ending-asc.
            nt("Volume-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("PageWord-ending-asc")
                ));

            // Volume-ending
            nt("Volume-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Volume-default"),
                fnGetElement("Volume-default-ending-cont")
                ));
            // Volume-ending has a single alternative: unlike Page-ending and Line-ending, it has
            // no anchored form and no higher-level prefix.
            nt("Volume-ending").AddProduction(CreateProduction(
                fnGetElement("Volume-ending-asc")
                ));

            // more Volume
            if (parseType != ParseType.Compose)
            {
                // A volume range may be followed by a list item only outside Compose.
                nt("more-Volume").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext /* enables the algorithm to parse a lone separator*/)
                    ));
            }
            // A dash after a volume start may lead to a word-anchored ending or to a bare
            // Volume-ending.
            nt("more-Volume").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
                ));
            nt("more-Volume").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Volume-ending")
                ));

            // Volume cont.
            nt("Volume-cont").AddProduction(CreateProduction(
                fnGetElement("Volume-terminator"),
                fnGetElement("more-Volume").AsOptional(GrammarParsingResult.Empty)
                ));
            // Volume, default cont.
            nt("Volume-default-cont").AddProduction(CreateProduction(
                fnGetElement("Volume-cont")
                ));
            // A volume start descends here: either through Volume-cont with its optional ff and
            // continuation, or through a separator into Page-asc, or through a page word. For
            // 2:14, start-field1 is 2 and start-field2 is 14.
            nt("Volume-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Page-asc")
                ));
            nt("Volume-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("PageWord-asc")
                ));

            // Volume ascending
            nt("Volume-asc").AddProduction(CreateProduction(
                fnGetElement("start-Volume-default"),
                fnGetElement("Volume-default-cont")
                ));

            // Volume
            nt("Volume-range").AddProduction(CreateProduction(
                fnGetElement("Volume-asc")
                ));

            // Volume-Word-ending cont.
            nt("VolumeWord-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Volume-ending-asc")
                ));

            // VolumeWord-ending
            nt("VolumeWord-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("VolumeWord-default"),
                        fnGetElement("VolumeWord-default-ending-cont")
                        ));
            // VolumeWord-ending is the word-led volume ending: the volume word, whitespace, then
            // Volume-ending-asc with its descent to page and line.
            nt("VolumeWord-ending").AddProduction(CreateProduction(
                fnGetElement("VolumeWord-ending-asc")
                ));

            // Volume-Word cont.
            nt("VolumeWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Volume-asc")
                ));
            // VolumeWord-asc puts the volume word before Volume-asc, so after the word the
            // reference parses exactly as a bare volume range.
            nt("VolumeWord-asc").AddProduction(CreateProduction(
                fnGetElement("VolumeWord-default"),
                fnGetElement("VolumeWord-default-cont")
                ));
            nt("VolumeWord-range").AddProduction(CreateProduction(
                fnGetElement("VolumeWord-asc")
                ));

            // detect
            var production = CreateProduction(
                parseType, 60, 60, null,
                fnGetElement("Volume-range")
                );
            // The CreateProduction overload that takes the parse type and two numbers may return
            // null; in that case Volume-range is not offered to detect.
            if (production != null)
                nt("detect").AddProduction(production);
            // The word-led range is offered on the same terms, with 80 in place of 60 in both
            // numeric arguments.
            production = CreateProduction(
                parseType, 80, 80, null,
                fnGetElement("VolumeWord-range")
                );
            if (production != null)
                nt("detect").AddProduction(production);
            // external-anchored-range is added to detect unconditionally, whatever the two
            // conditional calls returned.
            nt("detect").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")
                ));
            // parse-none has one alternative, which delegates to detect.
            nt("parse-none").AddProduction(CreateProduction(
                fnGetElement("detect")
                ));

            // parse-data-type
            nt("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")
                ));
            // parse-data-type accepts external anchors, then a bare Volume-range when this
            // conditional production exists, and VolumeWord-range unconditionally.
            production = CreateProduction(
                parseType, 60, 60, null,
                fnGetElement("Volume-range")
                );
            if (production != null)
                nt("parse-data-type").AddProduction(production);
            nt("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("VolumeWord-range")
                ));

            // parse-level0
            nt("parse-level0-anchors").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")
                ));
            // parse-level0 accepts only anchored forms, namely external anchors and the volume
            // word range, so a bare number is not a level-0 reference.
            nt("parse-level0-anchors").AddProduction(CreateProduction(
                fnGetElement("VolumeWord-range")
                ));
            nt("parse-level0").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")
                ));

            // parse-level1
            nt("parse-level1-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")
                ));
            // Each level's anchor set extends the previous one by the next word range: level 1
            // adds PageWord-range and level 2 adds LineWord-range.
            nt("parse-level1-anchors").AddProduction(CreateProduction(
                fnGetElement("PageWord-range")
                ));
            // parse-level1 takes any level-1 anchor or a bare Volume-range, so at this level bare
            // numbers are read starting at the volume.
            nt("parse-level1").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")
                ));
            nt("parse-level1").AddProduction(CreateProduction(
                fnGetElement("Volume-range")
                ));

            // parse-level2
            nt("parse-level2-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")
                ));
            nt("parse-level2-anchors").AddProduction(CreateProduction(
                fnGetElement("LineWord-range")
                ));
            nt("parse-level2").AddProduction(CreateProduction(
                fnGetElement("parse-level2-anchors")
                ));
            // At level 2 a bare reference is read through Page-range, so 14-17 sets page fields,
            // while a volume prefix is still accepted.
            nt("parse-level2").AddProduction(CreateProduction(
                fnGetElement("Page-range")
				));

			// parse-level3
			nt("parse-level3-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level2-anchors")
				));
			// Level 3 adds no word range of its own: its anchors equal those of level 2, and a
			// bare reference is read as a Line-range.
			nt("parse-level3").AddProduction(CreateProduction(
				fnGetElement("parse-level3-anchors")
				));
			nt("parse-level3").AddProduction(CreateProduction(
				fnGetElement("Line-range")
				));

			// The returned table holds every rule name used above, including the entry points
			// detect, parse-none, parse-data-type and parse-level0 to parse-level3.
			return dictElements;
        }
    }
}
