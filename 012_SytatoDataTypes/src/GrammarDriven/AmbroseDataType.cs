/*
 * Builds and registers a parser grammar for references that step down from an author or work name
 * through book, chapter and paragraph numbers, written as single positions, ranges and lists.
 * GenerateGrammar fills one dictionary with named grammar elements, and the same dictionary serves
 * as the symbol table while productions are added. Matched numbers and table values are stored in
 * result fields: start-field1 to start-field4 and end-field1 to end-field4, one pair per level
 * from work (1) to paragraph (4), as StartHierarchy and EndHierarchy list them. The parseType
 * argument decides whether list continuations are added. ScoreDetectResult later grades what a
 * detection pass matched.
 */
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
    /// Sealed grammar-driven data type whose level fields are numbered outermost first: field1
    /// work, field2 book, field3 chapter, field4 paragraph, as the Transform calls in
    /// GenerateGrammar assign them.
    /// </summary>
    public sealed class AmbroseDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Passes the name to the base class unchanged; the grammar itself is built later in
        /// GenerateGrammar, not here.
        /// </summary>
        public AmbroseDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Start-of-range field names ordered from the outermost level (work, filled from
        /// work-table) to the innermost (paragraph, filled from arabic numbers). A new array is
        /// returned on each read, so callers that change it do not affect later reads.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }

        /// <summary>
        /// End-of-range field names, index-aligned with StartHierarchy, so end-fieldN closes the
        /// range opened by start-fieldN at the same position.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }

        /// <summary>
        /// Factory that pairs construction with Initialize, so an instance obtained here has
        /// already been through Initialize before it is returned to the caller.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dataType = new AmbroseDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        /// <summary>
        /// Returns every named element of the grammar. Entry points are detect, parse-none,
        /// parse-data-type and parse-level0 to parse-level4. Culture and parseType reach the
        /// literal matchers and title tables, and parseType also gates each list continuation.
        /// Rules are added in an order where a name may be used before its productions exist.
        /// Lookup creates an empty NonTerminal on first use and productions are attached to it
        /// later. For example, Work-ending is referenced by external-anchored-ending well before
        /// its own production is added near the end.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Doubles as the returned grammar and the lookup table used by both helper lambdas
            // below; every element reachable from the entry points ends up as a value here.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element already registered under the name, or creates a NonTerminal of
            // that name, stores it and returns it. Two calls with the same name therefore always
            // yield the same object, which is what lets separate blocks add alternatives to one
            // rule.
            System.Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Casts the looked-up element with as, so a name bound to an element that is not a
            // NonTerminal would give null. It is only called with names whose productions are
            // defined in this method.
            System.Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Predefined elements are put in with Dictionary.Add before any lookup runs. Add
            // throws on a duplicate key, so if any fnGetElement call for one of these names came
            // first, the auto-created NonTerminal would make the Add fail.
            dictElements.Add("ws", Whitespace);

            // Number forms inherited from the base class. Roman, arabic and letter numerals become
            // the building blocks that the level rules below wrap with Transform to assign fields.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Number with a thousands comma: one or two digits, a comma, then three digits. The
            // value is list[0] times 1000 plus list[2], and list[1] (the comma) is ignored. For
            // "12,345" this gives 12 × 1000 + 345 = 12345, with Original rebuilt by joining all
            // three pieces. The value is marked as arabic style.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    list =>
                        new GrammarParsingResult(list.Aggregate<GrammarParsingResult, string>("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}"))))));

            // authors; works; prologue
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            // Each table's dictionary key equals the name passed to ValuesFromTitleTable, so later
            // fnGetElement("work-table") and similar lookups find these elements and do not create
            // empty NonTerminals in their place.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));
            dictElements.Add("prologue-table", ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));

            {
                // dash accepts any Unicode dash-punctuation character (category Pd, covering
                // hyphen, en dash and em dash), with optional whitespace on either side, so "3-5",
                // "3 – 5" and "3—5" all separate a range.
                var prod =
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("dash").AddProduction(prod);
            }
            {
                // period with optional whitespace on both sides; used only as one of the X-Y
                // separators between hierarchy levels, as in "III.4".
                var prod =
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("period").AddProduction(prod);
            }
            {
                // colon with optional whitespace on both sides; like period it only separates
                // levels, as in "3:4" or "3 : 4".
                var prod =
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(":", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("colon").AddProduction(prod);
            }
            {
                // Unlike dash, period and colon, the trailing whitespace here is not optional, so
                // "3; 5" matches semicolon-ws but "3;5" does not.
                var prod =
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws"));
                fnGetNonTerminal("semicolon-ws").AddProduction(prod);
            }
            {
                // Same shape as semicolon-ws: a comma needs following whitespace to count as
                // comma-ws, so "3, 5" matches and "3,5" does not.
                var prod =
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws"));
                fnGetNonTerminal("comma-ws").AddProduction(prod);
            }

            {
                // Paragraph numbers are arabic only. A matched paragraph end is stored under
                // end-field4, the innermost level.
                var prod = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")) );
                fnGetNonTerminal("end-Paragraph-default").AddProduction(prod);
            }
            {
                // Paragraph start, stored under start-field4; pairs with end-Paragraph-default
                // above.
                var prod = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")) );
                fnGetNonTerminal("start-Paragraph-default").AddProduction(prod);
            }

            {
                // Chapter ends accept four alternatives, all stored under end-field3: upper roman,
                // lower roman, arabic or a prologue-table entry. Each AddProduction on the same
                // name adds another alternative to that rule.
                var prod = CreateProduction(
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")) );
                fnGetNonTerminal("end-Chapter-default").AddProduction(prod);
            }
            {
                // Lower-roman alternative for a chapter end, also stored in end-field3.
                var prod = CreateProduction(
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")) );
                fnGetNonTerminal("end-Chapter-default").AddProduction(prod);
            }
            {
                // Arabic alternative for a chapter end, stored in end-field3.
                var prod = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")) );
                fnGetNonTerminal("end-Chapter-default").AddProduction(prod);
            }
            {
                // Prologue-table values may stand where a chapter number would, going into the
                // same end-field3.
                var prod = CreateProduction(
                    fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field3")) );
                fnGetNonTerminal("end-Chapter-default").AddProduction(prod);
            }
            {
                // Chapter starts mirror chapter ends: the same four alternatives, each stored
                // under start-field3.
                var prod = CreateProduction(
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")) );
                fnGetNonTerminal("start-Chapter-default").AddProduction(prod);
            }
            {
                // Lower-roman alternative for a chapter start, stored in start-field3.
                var prod = CreateProduction(
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")) );
                fnGetNonTerminal("start-Chapter-default").AddProduction(prod);
            }
            {
                // Arabic alternative for a chapter start, stored in start-field3.
                var prod = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")) );
                fnGetNonTerminal("start-Chapter-default").AddProduction(prod);
            }
            {
                // Prologue-table alternative for a chapter start, stored in start-field3.
                var prod = CreateProduction(
                    fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field3")) );
                fnGetNonTerminal("start-Chapter-default").AddProduction(prod);
            }
            {
                // Book ends take roman or arabic numbers into end-field2. Unlike chapters there is
                // no prologue-table alternative.
                var prod = CreateProduction(
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")) );
                fnGetNonTerminal("end-Book-default").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")) );
                fnGetNonTerminal("end-Book-default").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")) );
                fnGetNonTerminal("end-Book-default").AddProduction(prod);
            }
            {
                // Book starts take the same three number forms as book ends, stored under
                // start-field2.
                var prod = CreateProduction(
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")) );
                fnGetNonTerminal("start-Book-default").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")) );
                fnGetNonTerminal("start-Book-default").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")) );
                fnGetNonTerminal("start-Book-default").AddProduction(prod);
            }
            {
                // Work names come only from work-table and fill the outermost field, end-field1
                // here and start-field1 below.
                var prod = CreateProduction(
                    fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")) );
                fnGetNonTerminal("end-Work-default").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")) );
                fnGetNonTerminal("start-Work-default").AddProduction(prod);
            }

            {
                // The author is matched from author-table with no Transform. Unlike the other
                // levels it is not written to any start or end field, so the author has no slot in
                // the field hierarchy.
                var prod = CreateProduction(
                    fnGetElement("author-table") );
                fnGetNonTerminal("Author-default").AddProduction(prod);
            }

            {
                // Items in a list are separated by a semicolon or comma, each followed by required
                // whitespace.
                var prod = CreateProduction(fnGetElement("semicolon-ws"));
                fnGetNonTerminal("list-separator").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("comma-ws"));
                fnGetNonTerminal("list-separator").AddProduction(prod);
            }

            {
                // Ranges are separated only by dash, so "4–6" is a range and "4, 6" is a list.
                var prod = CreateProduction(fnGetElement("dash"));
                fnGetNonTerminal("range-separator").AddProduction(prod);
            }

            {
                // Separates one level number from the next lower one. Four forms are allowed:
                // whitespace, comma-ws, colon or period. So "3 4", "3, 4", "3:4" and "3.4" all
                // descend from chapter 3 to paragraph 4.
                var prod = CreateProduction(fnGetElement("ws"));
                fnGetNonTerminal("X-Y-separator").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("comma-ws"));
                fnGetNonTerminal("X-Y-separator").AddProduction(prod);
            }

            {
                var prod = CreateProduction(fnGetElement("colon"));
                fnGetNonTerminal("X-Y-separator").AddProduction(prod);
            }

            {
                var prod = CreateProduction(fnGetElement("period"));
                fnGetNonTerminal("X-Y-separator").AddProduction(prod);
            }

            {
                // Used after a work or author name instead of X-Y-separator. Only whitespace or
                // comma-ws are allowed there, so a colon or period directly after a name is not
                // accepted.
                var prod = CreateProduction(fnGetElement("ws"));
                fnGetNonTerminal("X-YWord-separator").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("comma-ws"));
                fnGetNonTerminal("X-YWord-separator").AddProduction(prod);
            }

            {
                // An ending that starts from a work or author name, as opposed to a bare number.
                var prod = CreateProduction(fnGetElement("Work-ending"));
                fnGetNonTerminal("external-anchored-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("Author-ending"));
                fnGetNonTerminal("external-anchored-ending").AddProduction(prod);
            }

            {
                // A range that starts from a work or author name. It is the root of detect,
                // parse-data-type and the anchor chain of every parse level.
                var prod = CreateProduction(fnGetElement("Work-range"));
                fnGetNonTerminal("external-anchored-range").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("Author-range"));
                fnGetNonTerminal("external-anchored-range").AddProduction(prod);
            }

            {
                var prod = CreateProduction(fnGetElement("internal-anchored-ending"));
                fnGetNonTerminal("anchored-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("external-anchored-ending"));
                fnGetNonTerminal("anchored-ending").AddProduction(prod);
            }

            {
                var prod = CreateProduction(fnGetElement("internal-anchored-range"));
                fnGetNonTerminal("anchored-range").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("external-anchored-range"));
                fnGetNonTerminal("anchored-range").AddProduction(prod);
            }
            {
                // What may follow a list separator at paragraph level: either a fresh anchored
                // range or another paragraph range, optionally with chapter and book in front.
                var prod = CreateProduction(fnGetElement("anchored-range"));
                fnGetNonTerminal("next-Paragraph").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("Paragraph-range"));
                fnGetNonTerminal("next-Paragraph").AddProduction(prod);
            }

            // When parseType is Detect this alternative is left out. A detected match then cannot
            // continue past a list separator, while the other parse types accept lists. The
            // following item is wrapped with AsNext.
            if (parseType != ParseType.Detect)
            {
                var prod = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext) );
                fnGetNonTerminal("more-Paragraph-ending").AddProduction(prod);
            }

            {
                var prod = CreateProduction(
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("more-Paragraph-ending").AddProduction(prod);
            }
            {
                // Paragraph-ending-cont is more-Paragraph-ending made optional, with
                // GrammarParsingResult.Empty supplied as the fallback value.
                var prod = CreateProduction(
                    fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("Paragraph-ending-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Paragraph-ending-cont") );
                fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(prod);
            }
            {
                // Higher-level prefix for a paragraph ending: an optional book prefix, then a
                // chapter end (end-field3) and a level separator. For "7.3" before the paragraph
                // end, end-field3 is set from "7".
                var prod = CreateProduction(
                    fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Chapter-default"),
                    fnGetElement("X-Y-separator") );
                fnGetNonTerminal("desc-from-Paragraph-ending").AddProduction(prod);
            }
            {
                // Paragraph end number into end-field4, followed by the optional list
                // continuation.
                var prod = CreateProduction(
                    fnGetElement("end-Paragraph-default"),
                    fnGetElement("Paragraph-default-ending-cont") );
                fnGetNonTerminal("Paragraph-ending-asc").AddProduction(prod);
            }

            {
                // A paragraph-level range may end in two ways. It can end with a full anchored
                // reference. It can also end with a paragraph number, optionally prefixed by
                // chapter (and book), so "4–7.2" can close in a different chapter.
                var prod = CreateProduction(
                    fnGetElement("anchored-ending") );
                fnGetNonTerminal("Paragraph-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("Paragraph-ending-asc") );
                fnGetNonTerminal("Paragraph-ending").AddProduction(prod);
            }

            // Continuations after a paragraph start. There are three: a list separator and next
            // item (not in Detect), or a dash followed by either an anchored ending or a
            // paragraph-level ending.
            if (parseType != ParseType.Detect)
            {
                var prod = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext) );
                fnGetNonTerminal("more-Paragraph").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending") );
                fnGetNonTerminal("more-Paragraph").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Paragraph-ending") );
                fnGetNonTerminal("more-Paragraph").AddProduction(prod);
            }


            {
                // Makes the continuation optional, so a single paragraph like "3:4" is a complete
                // match without any range or list after it.
                var prod = CreateProduction(
                    fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("Paragraph-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Paragraph-cont") );
                fnGetNonTerminal("Paragraph-default-cont").AddProduction(prod);
            }
            {
                // Chapter prefix on a paragraph start: an optional book prefix, the chapter start
                // (start-field3), then a level separator.
                var prod = CreateProduction(
                    fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-Chapter-default"),
                    fnGetElement("X-Y-separator") );
                fnGetNonTerminal("desc-from-Paragraph").AddProduction(prod);
            }
            {
                // Paragraph start number into start-field4, followed by its optional continuation.
                var prod = CreateProduction(
                    fnGetElement("start-Paragraph-default"),
                    fnGetElement("Paragraph-default-cont") );
                fnGetNonTerminal("Paragraph-asc").AddProduction(prod);
            }

            {
                // Example "3:4–6": desc-from-Paragraph reads "3" as start-field3 and ":" as
                // separator. Paragraph-asc reads "4" as start-field4. The continuation then reads
                // "–", and Paragraph-ending-asc reads "6" as end-field4. No end-field3 is set on
                // this path.
                var prod = CreateProduction(
                    fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("Paragraph-asc") );
                fnGetNonTerminal("Paragraph-range").AddProduction(prod);
            }

            {
                // List items at chapter level may be an anchored range or another chapter range.
                var prod = CreateProduction(
                    fnGetElement("anchored-range") );
                fnGetNonTerminal("next-Chapter").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Chapter-range") );
                fnGetNonTerminal("next-Chapter").AddProduction(prod);
            }

            // Chapter-level list continuation, not added for Detect, with the next item wrapped by
            // AsNext.
            if (parseType != ParseType.Detect)
            {
                var prod = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext) );
                fnGetNonTerminal("more-Chapter-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("more-Chapter-ending").AddProduction(prod);
            }

            {
                var prod = CreateProduction(
                    fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("Chapter-ending-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Chapter-ending-cont") );
                fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(prod);
            }
            {
                // Second alternative: after a chapter end, a level separator and a paragraph end
                // may follow. This lets an ending such as "5.2" set end-field3 and end-field4
                // together.
                var prod = CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Paragraph-ending-asc") );
                fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(prod);
            }
            {
                // Book-end prefix for a chapter ending: end-field2 followed by a level separator.
                var prod = CreateProduction(
                    fnGetElement("end-Book-default"),
                    fnGetElement("X-Y-separator") );
                fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("end-Chapter-default"),
                    fnGetElement("Chapter-default-ending-cont") );
                fnGetNonTerminal("Chapter-ending-asc").AddProduction(prod);
            }

            {
                // Three ways to end a chapter-level range: an anchored ending, a bare chapter end
                // with optional list continuation, or a required book prefix followed by the
                // chapter ending with its optional paragraph.
                var prod = CreateProduction(
                    fnGetElement("anchored-ending") );
                fnGetNonTerminal("Chapter-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("end-Chapter-default"),
                    fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("Chapter-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("desc-from-Chapter-ending"),
                    fnGetElement("Chapter-ending-asc") );
                fnGetNonTerminal("Chapter-ending").AddProduction(prod);
            }
            
            // Chapter continuations mirror the paragraph ones. There is a list item (not in
            // Detect), a dash followed by an anchored ending, or a dash followed by a
            // chapter-level ending.
            if (parseType != ParseType.Detect)
            {
                var prod = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Chapter").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"));
                fnGetNonTerminal("more-Chapter").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Chapter-ending"));
                fnGetNonTerminal("more-Chapter").AddProduction(prod);
            }
            {
                // Optional continuation so a lone chapter start is a complete chapter range.
                var prod = CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("Chapter-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(fnGetElement("Chapter-cont"));
                fnGetNonTerminal("Chapter-default-cont").AddProduction(prod);
            }
            {
                // A chapter start followed by a level separator may go down into a paragraph start
                // and its continuation, as in "3:4–6".
                var prod = CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Paragraph-asc") );
                fnGetNonTerminal("Chapter-default-cont").AddProduction(prod);
            }
            {
                // Book-start prefix: start-field2 followed by a level separator.
                var prod = CreateProduction(
                    fnGetElement("start-Book-default"),
                    fnGetElement("X-Y-separator") );
                fnGetNonTerminal("desc-from-Chapter").AddProduction(prod);
            }
            {
                // Chapter start into start-field3 followed by its continuation, which may descend
                // into paragraphs.
                var prod = CreateProduction(
                    fnGetElement("start-Chapter-default"),
                    fnGetElement("Chapter-default-cont") );
                fnGetNonTerminal("Chapter-asc").AddProduction(prod);
            }

            {
                // The first alternative is a chapter start with optional continuation and no
                // paragraph descent. The second needs a book prefix and allows descent through
                // Chapter-asc. A bare "3:4" is therefore reached through Paragraph-range, not
                // here.
                var prod = CreateProduction(
                    fnGetElement("start-Chapter-default"),
                    fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("Chapter-range").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("desc-from-Chapter"),
                    fnGetElement("Chapter-asc") );
                fnGetNonTerminal("Chapter-range").AddProduction(prod);
            }

            {
                // List items at book level may be an anchored range or another book range.
                var prod = CreateProduction(
                    fnGetElement("anchored-range") );
                fnGetNonTerminal("next-Book").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Book-range") );
                fnGetNonTerminal("next-Book").AddProduction(prod);
            }

            // Book-level list continuation, not added for Detect, with the next item wrapped by
            // AsNext.
            if (parseType != ParseType.Detect)
            {
                var prod = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext) );
                fnGetNonTerminal("more-Book-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("more-Book-ending").AddProduction(prod);
            }

            {
                var prod = CreateProduction(
                    fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("Book-ending-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Book-ending-cont") );
                fnGetNonTerminal("Book-default-ending-cont").AddProduction(prod);
            }
            {
                // After a book end, a level separator may lead into a chapter end and, through
                // Chapter-ending-asc, on into a paragraph end.
                var prod = CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Chapter-ending-asc") );
                fnGetNonTerminal("Book-default-ending-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("end-Book-default"),
                    fnGetElement("Book-default-ending-cont") );
                fnGetNonTerminal("Book-ending-asc").AddProduction(prod);
            }
            {
                // Book-ending has only the ascending form; unlike Chapter-ending and
                // Paragraph-ending it has no anchored-ending alternative of its own.
                var prod = CreateProduction(
                    fnGetElement("Book-ending-asc") );
                fnGetNonTerminal("Book-ending").AddProduction(prod);
            }

            // Book continuations follow the same pattern: a list item (not in Detect), a dash
            // followed by an anchored ending, or a dash followed by a book-level ending.
            if (parseType != ParseType.Detect)
            {
                var prod = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext) );
                fnGetNonTerminal("more-Book").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending") );
                fnGetNonTerminal("more-Book").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Book-ending") );
                fnGetNonTerminal("more-Book").AddProduction(prod);
            }

            {
                // Optional continuation so a lone book start is complete.
                var prod = CreateProduction(
                    fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("Book-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Book-cont") );
                fnGetNonTerminal("Book-default-cont").AddProduction(prod);
            }
            {
                // A book start may descend through a level separator into a chapter start and then
                // further through Chapter-asc.
                var prod = CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Chapter-asc") );
                fnGetNonTerminal("Book-default-cont").AddProduction(prod);
            }
            {
                // Book start into start-field2 followed by its continuation.
                var prod = CreateProduction(
                    fnGetElement("start-Book-default"),
                    fnGetElement("Book-default-cont") );
                fnGetNonTerminal("Book-asc").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Book-asc") );
                fnGetNonTerminal("Book-range").AddProduction(prod);
            }

            {
                // next-Work is given only the anchored-range alternative here, with no bare
                // work-range alternative as the other levels have.
                var prod = CreateProduction(
                    fnGetElement("anchored-range") );
                fnGetNonTerminal("next-Work").AddProduction(prod);
            }

            // Work-level list continuation, not added for Detect, with the next item wrapped by
            // AsNext.
            if (parseType != ParseType.Detect)
            {
                var prod = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext) );
                fnGetNonTerminal("more-Work-ending").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) );
                fnGetNonTerminal("more-Work-ending").AddProduction(prod);
            }

            {
                // This CreateProduction overload takes parseType and extra arguments, passed here
                // as null, 0 and null, and may return null. In that case Work-ending-cont receives
                // no production from this block.
                var prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
                if (prod != null)
                    fnGetNonTerminal("Work-ending-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Work-ending-cont") );
                fnGetNonTerminal("Work-default-ending-cont").AddProduction(prod);
            }
            {
                // After a work name, the word separator may lead into a book end and then, through
                // the ascending chain, into chapter and paragraph ends.
                var prod = CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Book-ending-asc") );
                fnGetNonTerminal("Work-default-ending-cont").AddProduction(prod);
            }
            {
                // Work name into end-field1 followed by its continuation.
                var prod = CreateProduction(
                    fnGetElement("end-Work-default"),
                    fnGetElement("Work-default-ending-cont") );
                fnGetNonTerminal("Work-ending-asc").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Work-ending-asc") );
                fnGetNonTerminal("Work-ending").AddProduction(prod);
            }

            // Work continuations: a list item (not in Detect) or a dash followed by an anchored
            // ending. There is no dash-plus-Work-ending alternative like the one at the lower
            // levels.
            if (parseType != ParseType.Detect)
            {
                var prod = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext) );
                fnGetNonTerminal("more-Work").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending") );
                fnGetNonTerminal("more-Work").AddProduction(prod);
            }
            {
                // Same nullable overload as for Work-ending-cont. When null comes back, Work-cont
                // gets no production from this block.
                var prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
                if (prod != null)
                    fnGetNonTerminal("Work-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Work-cont") );
                fnGetNonTerminal("Work-default-cont").AddProduction(prod);
            }
            {
                // A work name followed by the word separator may descend into a book start and
                // from there into chapters and paragraphs.
                var prod = CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Book-asc") );
                fnGetNonTerminal("Work-default-cont").AddProduction(prod);
            }
            {
                // Work name into start-field1 followed by its continuation.
                var prod = CreateProduction(
                    fnGetElement("start-Work-default"),
                    fnGetElement("Work-default-cont") );
                fnGetNonTerminal("Work-asc").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Work-asc") );
                fnGetNonTerminal("Work-range").AddProduction(prod);
            }

            {
                // The only Author continuation shown: the word separator, then a work ending. An
                // author on its own therefore does not form an Author-ending here.
                var prod = CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Work-ending-asc") );
                fnGetNonTerminal("Author-default-ending-cont").AddProduction(prod);
            }
            {
                // Author-table match followed by its work-based continuation; the author itself
                // contributes no field.
                var prod = CreateProduction(
                    fnGetElement("Author-default"),
                    fnGetElement("Author-default-ending-cont") );
                fnGetNonTerminal("Author-ending-asc").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Author-ending-asc") );
                fnGetNonTerminal("Author-ending").AddProduction(prod);
            }

            {
                // As with the ending, an Author range here continues only into a work range after
                // the word separator.
                var prod = CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Work-asc") );
                fnGetNonTerminal("Author-default-cont").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Author-default"),
                    fnGetElement("Author-default-cont") );
                fnGetNonTerminal("Author-asc").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("Author-asc") );
                fnGetNonTerminal("Author-range").AddProduction(prod);
            }

            {
                // Detection accepts only references that start with a work or author name, through
                // external-anchored-range. List continuations are already excluded for Detect
                // above.
                var prod = CreateProduction(
                    fnGetElement("external-anchored-range") );
                fnGetNonTerminal("detect").AddProduction(prod);
            }

            {
                // parse-none has the same single alternative as detect.
                var prod = CreateProduction(
                    fnGetElement("detect") );
                fnGetNonTerminal("parse-none").AddProduction(prod);
            }

            {
                // parse-data-type accepts the same anchored ranges as detect, without the
                // Detect-only restrictions on lists.
                var prod = CreateProduction(
                    fnGetElement("external-anchored-range") );
                fnGetNonTerminal("parse-data-type").AddProduction(prod);
            }

            {
                // Level chain: each parse-levelN-anchors includes the previous level's anchors,
                // down to external-anchored-range at level 0. Levels 0 and 1 accept only anchored
                // references.
                var prod = CreateProduction(
                    fnGetElement("external-anchored-range") );
                fnGetNonTerminal("parse-level0-anchors").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("parse-level0-anchors") );
                fnGetNonTerminal("parse-level0").AddProduction(prod);
            }

            {
                var prod = CreateProduction(
                    fnGetElement("parse-level0-anchors") );
                fnGetNonTerminal("parse-level1-anchors").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("parse-level1-anchors") );
                fnGetNonTerminal("parse-level1").AddProduction(prod);
            }

            {
                var prod = CreateProduction(
                    fnGetElement("parse-level1-anchors") );
                fnGetNonTerminal("parse-level2-anchors").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("parse-level2-anchors") );
                fnGetNonTerminal("parse-level2").AddProduction(prod);
            }
            {
                // From level 2 on, a bare range starting at the matching level is also accepted.
                // Level 2 adds Book-range, level 3 adds Chapter-range and level 4 adds
                // Paragraph-range. Each level adds only its own bare range, not those of lower
                // levels.
                var prod = CreateProduction(
                    fnGetElement("Book-range") );
                fnGetNonTerminal("parse-level2").AddProduction(prod);
            }

            {
                // parse-level3-anchors inherits everything parse-level2-anchors accepts.
                var prod = CreateProduction(
                    fnGetElement("parse-level2-anchors") );
                fnGetNonTerminal("parse-level3-anchors").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("parse-level3-anchors") );
                fnGetNonTerminal("parse-level3").AddProduction(prod);
            }
            {
                // Bare chapter ranges are accepted at level 3, alongside the inherited anchors.
                var prod = CreateProduction(
                    fnGetElement("Chapter-range") );
                fnGetNonTerminal("parse-level3").AddProduction(prod);
            }

            {
                var prod = CreateProduction(
                    fnGetElement("parse-level3-anchors") );
                fnGetNonTerminal("parse-level4-anchors").AddProduction(prod);
            }
            {
                var prod = CreateProduction(
                    fnGetElement("parse-level4-anchors") );
                fnGetNonTerminal("parse-level4").AddProduction(prod);
            }
            {
                // Bare paragraph ranges such as "3:4–6" are accepted at level 4.
                var prod = CreateProduction(
                    fnGetElement("Paragraph-range") );
                fnGetNonTerminal("parse-level4").AddProduction(prod);
            }


            // The returned dictionary holds the predefined elements, the tables and every
            // NonTerminal created by lookup, including names that only had productions attached.
            return dictElements;
        }

        /// <summary>
        /// Starts from a score of 100 and lowers it to 80 when either outermost field, start-field1
        /// or end-field1, has a NumericValue of 9. The two checks assign rather than subtract, so
        /// both matching still gives 80, not a lower score. Other fields never change the score.
        /// </summary>
        protected override int ScoreDetectResult(GrammarParsingResult result)
        {
            // Fields is read by key; both checks test ContainsKey first, so a result without a
            // work-level field keeps the full score of 100.
            var dictFields = result.Fields;

            var score = 100;

            if (dictFields.ContainsKey("start-field1"))
            {
                var startField = dictFields["start-field1"];
                if (startField.NumericValue == 9)
                    score = 80;
            }

            // The local reuses the name startField but holds the end-field1 value; it is compared
            // against the same value 9 as the start check.
            if (dictFields.ContainsKey("end-field1"))
            {
                var startField = dictFields["end-field1"];
                if (startField.NumericValue == 9)
                    score = 80;
            }

            return score;
        }
    }
}
