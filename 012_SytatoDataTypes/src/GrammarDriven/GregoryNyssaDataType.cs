/*
 * Builds a parsing grammar for references that go from a work down through a book to a chapter,
 * with an optional author in front. GenerateGrammar keeps every grammar element in one dictionary
 * keyed by name, so any rule can refer to another before that rule has its own productions. The
 * ordering levels are wired the same way: start-X-default opens a level and X-default-cont either
 * continues at that level or moves down to the next one, and the ending rules mirror this for the
 * far end of a range. Numbers and table matches are tagged with one of the three start or end
 * field names, and the parse-levelN and detect entry points decide which top levels a reference
 * may start from. DeterminePointRenderCase adjusts the render case of a numeric point after the
 * base class picks one.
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
    /// Only the constructor, the two field-name arrays, the grammar and one render-case adjustment
    /// are specific to this type; Create is the factory that returns it ready to use.
    /// </summary>
    public sealed class GregoryNyssaDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Starts from the base render case and appends "intro" only when the point has at least
        /// two values and they begin 6 then 0, in that order.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            var s = new System.Text.StringBuilder(base.DeterminePointRenderCase(point));
            var count = point.Values.Count;
            // Count is checked first so that Values[1] is only read when it exists: Values [6, 0,
            // 3] gives the base case plus "intro", [6, 2] and [6] give the base case unchanged.
            if (count > 1 && point.Values[0] == 6 && point.Values[1] == 0)
                s.Append("intro");
            return s.ToString();
        }

        /// <summary>
        /// All setup is left to the base constructor; the grammar is only built later, through
        /// Initialize in Create.
        /// </summary>
        public GregoryNyssaDataType(string strName)
            :
            base(strName)
        {
        }

        /// <summary>
        /// Index 0 is the field set by start-Work-default and start-AmbiguousWork-default, index 1
        /// by start-Book-default and index 2 by start-Chapter-default. A new array is built on each
        /// read, so the grammar code below indexes a fresh copy each time.
        /// </summary>
        protected override String[] StartHierarchy {
            get {
                return new String[] {"start-field1", "start-field2", "start-field3"};
            }
        }
        /// <summary>
        /// Ends of ranges use the same layout as StartHierarchy: index 0 for the work rules, 1 for
        /// book and 2 for chapter, so the two arrays must keep the same order.
        /// </summary>
        protected override String[] EndHierarchy {
            get {
                return new String[] {"end-field1", "end-field2", "end-field3"};
            }
        }

        /// <summary>
        /// Initialize is called on the new instance before it is returned, so callers of Create get
        /// a type that has already run its setup; the constructor alone skips that call.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new GregoryNyssaDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Returns the name-to-element map that the base class works from; entry points such as
        /// detect, parse-none, parse-data-type and parse-level0 through parse-level3 are among the
        /// names defined here. Which productions exist depends on parseType: list continuations are
        /// left out for ParseType.NoSeparation, and the CreateProduction overload that takes
        /// parseType can return null, in which case its target gets nothing from that call.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // keep track of the elements by name. this helps me find the elements without explicitly keeping track of each one.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // A name that is not yet in the map gets a new NonTerminal through GetOrAddValue, so a
            // rule can be used here before its productions are added further down, as
            // Book-ending-asc is used at the AmbiguousWork level long before its own production.
            // Later lookups of the same name reach that one object.
            Func<String, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<String, GrammarParsingResult>(str));

            // make sure we got our element the way we expect.
            Func<String, NonTerminal<String, GrammarParsingResult>> fnGetNonTerminal = (String str) => fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;

            // add all the "basic" terminals to the dictionary (strings, numbers, things like that)
            dictElements.Add("ws", Whitespace);
            // These Add calls have to run before any fnGetElement call with the same name, because
            // Dictionary.Add throws on a key that fnGetElement has already created. They are also
            // terminals or prebuilt elements, so fnGetNonTerminal would give null for them and
            // AddProduction would then fail.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Accepts one or two digits, a comma matched through MatchString with the culture and
            // parse type, then three digits, and builds a single Arabic number from the three
            // parts.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal => {
                    // Original joins the three matched texts and the value is first part times
                    // 1000 plus the third part, so "12,345" gives Original "12,345" and
                    // NumericValue 12 * 1000 + 345 = 12345; list[1] is the comma and adds nothing
                    // to the value.
                    nonTerminal.AddProduction(new Production<String, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) {
                        NumberStyle = NumberStyle.Arabic, NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue },
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
                            str => Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
                            str => Regex.IsMatch(str, "[0-9]{3}"))
                        ));
                }));
            
            // Each table element is built for the given culture and parse type and is stored under
            // its own name so later rules can reach it through fnGetElement.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            // The work and ambiguous work tables are both given the same string pair "1" and "13",
            // but through two different helpers, so the two tables are built differently from the
            // same title table "work".
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", new string[]{"1","13"}));
            dictElements.Add("ambiguouswork-table", SpecificValuesFromTitleTable(culture, parseType, "ambiguouswork-table", "work", new string[] { "1", "13" }));
            dictElements.Add("prologue-table", ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));
            dictElements.Add("introduction-table", ValuesFromTitleTable(culture, parseType, "introduction-table", "introduction"));

            // define the ending productions:
            fnGetNonTerminal("dash").AddProduction(CreateProduction(
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    MatchRegex(@"\p{Pd}"),
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Period, colon and dash each allow optional whitespace on both sides and yield
            // GrammarParsingResult.Empty when none is there; the dash is any character in the
            // Unicode dash punctuation class \p{Pd}, not only the hyphen.
            fnGetNonTerminal("period").AddProduction(CreateProduction(
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    MatchString(".", culture, parseType),
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("colon").AddProduction(CreateProduction(
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    MatchString(":", culture, parseType),
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Unlike period and colon, semicolon-ws and comma-ws need whitespace after the mark,
            // so "1;2" or "1,2" does not match them while "1; 2" and "1, 2" do.
            fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    MatchString(";", culture, parseType),
                                                                    fnGetElement("ws")));
             fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    MatchString(",", culture, parseType),
                                                                    fnGetElement("ws")));

            // Chapters accept upper or lower Roman numerals or Arabic digits, and the end form
            // puts the matched value in EndHierarchy[2], the third field.
            fnGetNonTerminal("end-Chapter-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[2])))); // chapter was at Index 2 in the array of limits fields "(3)" = index 2
            fnGetNonTerminal("end-Chapter-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[2]))));

            fnGetNonTerminal("end-Chapter-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(EndHierarchy[2]))));


            fnGetNonTerminal("start-Chapter-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[2]))));
            fnGetNonTerminal("start-Chapter-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[2]))));
            fnGetNonTerminal("start-Chapter-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(StartHierarchy[2]))));

            // Books accept the same three number styles as chapters plus the introduction and
            // prologue tables, all stored in field index 1 of the matching hierarchy.
            fnGetNonTerminal("end-Book-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[1])))); // book was at Index 1 in the array of limits fields "(2)" = index 1
            fnGetNonTerminal("end-Book-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[1]))));
            fnGetNonTerminal("end-Book-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(EndHierarchy[1]))));
            fnGetNonTerminal("end-Book-default").AddProduction(CreateProduction(fnGetElement("introduction-table").Transform(GrammarParsingResult.AsField(EndHierarchy[1]))));
            fnGetNonTerminal("end-Book-default").AddProduction(CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField(EndHierarchy[1]))));
            
            fnGetNonTerminal("start-Book-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[1]))));
            fnGetNonTerminal("start-Book-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[1]))));
            fnGetNonTerminal("start-Book-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(StartHierarchy[1]))));
            fnGetNonTerminal("start-Book-default").AddProduction(CreateProduction(fnGetElement("introduction-table").Transform(GrammarParsingResult.AsField(StartHierarchy[1]))));
            fnGetNonTerminal("start-Book-default").AddProduction(CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField(StartHierarchy[1]))));

            // Both the ambiguous work table and the work table fill index 0, so a reference names
            // one or the other at the work level and never both.
            fnGetNonTerminal("end-AmbiguousWork-default").AddProduction(CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField(EndHierarchy[0])))); // work was at Index 0 in the array of limits fields "(1)" = index 0 
            fnGetNonTerminal("start-AmbiguousWork-default").AddProduction(CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField(StartHierarchy[0]))));
            fnGetNonTerminal("end-Work-default").AddProduction(CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField(EndHierarchy[0]))));
            fnGetNonTerminal("start-Work-default").AddProduction(CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField(StartHierarchy[0]))));


            // The author match has no Transform, so it is not stored in any of the three hierarchy
            // fields.
            fnGetNonTerminal("Author-default").AddProduction(CreateProduction(fnGetElement("author-table")));
            // define the separator:
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            // A list of references is joined by a semicolon or a comma, each needing whitespace
            // after it.
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws"))); 
            // define the range separator
            fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));
            // Between a higher and a lower level (book to chapter, or work to book through the
            // word variant below) any of whitespace alone, comma, colon or period is accepted;
            // "III.4" and "III: 4" both match.
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));

            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));
            // After a word such as a work or author name only whitespace or a comma with
            // whitespace may follow; colon and period are not accepted there.
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));


            // Internal anchors begin with an ambiguous work and external anchors begin with a work
            // or an author; the detect and parse entry points below choose between these two
            // groups differently.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-ending")));
            fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));

            fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Work-ending")));
            fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Author-ending")));
            fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Work-range")));
            fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Author-range")));

            // anchored-ending and anchored-range simply allow either group, so every lower level
            // can jump back up to a new work or author after a separator.
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));



            // A list item following an ambiguous work may only be a new anchored range, never a
            // bare book or chapter.
            fnGetNonTerminal("next-AmbiguousWork").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            // Under ParseType.NoSeparation the list branch is skipped here and for every other
            // level, so only a single reference or range can be parsed.
            if (parseType != ParseType.NoSeparation)
            {
                fnGetNonTerminal("more-AmbiguousWork-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)));
            }

            // only accept "blank" if we're on the end of a verse range (i.e. there's no more to the reference)
            fnGetNonTerminal("more-AmbiguousWork-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            // This overload also takes a detect score limit, none here, and a parse score limit of
            // 0; if it returns null, AmbiguousWork-ending-cont gets no production from this
            // method.
            var production = CreateProduction(parseType,
                                                                                 nMaxDetectScore: null, nMaxParseScore: 0,
                                                                                 aFieldAssignments: null,
                                                                                 elements: fnGetElement("more-AmbiguousWork-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("AmbiguousWork-ending-cont").AddProduction(production);



            // An ambiguous work ending either stops or continues with further list items, or
            // descends after a word separator into a book ending, which can itself descend to a
            // chapter ending.
            fnGetNonTerminal("AmbiguousWork-default-ending-cont").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-ending-cont")));
            fnGetNonTerminal("AmbiguousWork-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc")));

            // The end value is read first into EndHierarchy[0], then one of the continuations
            // above.
            fnGetNonTerminal("AmbiguousWork-ending-asc").AddProduction(CreateProduction(fnGetElement("end-AmbiguousWork-default"), fnGetElement("AmbiguousWork-default-ending-cont")));
            fnGetNonTerminal("AmbiguousWork-ending").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-ending-asc")));



            if (parseType != ParseType.NoSeparation)
            {
                fnGetNonTerminal("more-AmbiguousWork").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)));
            }

            // After an ambiguous work, a dash may only lead to an anchored ending, so a range from
            // one work to another is allowed but one from a work to a bare book is not.
            fnGetNonTerminal("more-AmbiguousWork").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));


            //necessary for multiple sets of anchored verses:
           production = CreateProduction(parseType, nMaxDetectScore: null, nMaxParseScore: 0,
                                                              aFieldAssignments: null,
                                                              elements: fnGetElement("more-AmbiguousWork").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("AmbiguousWork-cont").AddProduction(production);



            // Same shape as the ending form: either stay at the work level or descend through a
            // word separator into Book-asc.
            fnGetNonTerminal("AmbiguousWork-default-cont").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-cont")));
            fnGetNonTerminal("AmbiguousWork-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc")));

            // The start value goes to StartHierarchy[0] before the continuation is tried.
            fnGetNonTerminal("AmbiguousWork-asc").AddProduction(CreateProduction(fnGetElement("start-AmbiguousWork-default"), fnGetElement("AmbiguousWork-default-cont")));
            fnGetNonTerminal("AmbiguousWork-range").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-asc")));

            // A list item after a chapter can be a full anchored range or another bare chapter
            // range such as "4; 7".
            fnGetNonTerminal("next-Chapter").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Chapter").AddProduction(CreateProduction(fnGetElement("Chapter-range")));

            if (parseType != ParseType.NoSeparation)
            {
                fnGetNonTerminal("more-Chapter-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)));
            }

            // only accept "blank" if we're on the end of a verse range (i.e. there's no more to the reference)
            fnGetNonTerminal("more-Chapter-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
          

            // Unlike the work levels, the chapter ending continuation is added for every parse
            // type without the nullable CreateProduction overload.
            fnGetNonTerminal("Chapter-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Chapter-ending-cont")));
            
            // This lets an ending restate the book before its chapter, as in "III, 4-IV, 2", where
            // "IV, " is read into EndHierarchy[1] before the chapter.
            fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(CreateProduction(fnGetElement("end-Book-default"), fnGetElement("X-Y-separator")));

            fnGetNonTerminal("Chapter-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont")));
            
            fnGetNonTerminal("Chapter-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
            // A chapter range can end either at a new anchored reference or at an optional book
            // followed by the end chapter.
            fnGetNonTerminal("Chapter-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Chapter-ending-asc")));
            

            if (parseType != ParseType.NoSeparation)
            {
                fnGetNonTerminal("more-Chapter").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Chapter").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            // Both dash branches are kept: one for an anchored end, one for an end that is only a
            // chapter or a book and chapter.
            fnGetNonTerminal("more-Chapter").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending")));

            fnGetNonTerminal("Chapter-cont").AddProduction(CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Chapter-default-cont").AddProduction(CreateProduction(fnGetElement("Chapter-cont")));

            fnGetNonTerminal("desc-from-Chapter").AddProduction(CreateProduction(fnGetElement("start-Book-default"), fnGetElement("X-Y-separator")));

            // For "III, 4-5" reached from Book-range: "III" fills StartHierarchy[1], ", " is an
            // X-Y separator, "4" fills StartHierarchy[2] here, more-Chapter takes "-", and
            // Chapter-ending reads "5" into EndHierarchy[2] with the optional book left empty.
            fnGetNonTerminal("Chapter-asc").AddProduction(CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont")));

            // With desc-from-Chapter optional, "4-5" on its own parses as a chapter range and
            // "III, 4-5" can also start here with the book included.
            fnGetNonTerminal("Chapter-range").AddProduction(CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("Chapter-asc")));

            // A list item after a book may be an anchored range or another book range.
            fnGetNonTerminal("next-Book").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Book").AddProduction(CreateProduction(fnGetElement("Book-range")));
            if (parseType != ParseType.NoSeparation)
            {
                fnGetNonTerminal("more-Book-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)));
            }

            // only accept "blank" if we're on the end of a verse range (i.e. there's no more to the reference)
            fnGetNonTerminal("more-Book-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Book-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Book-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Book-ending-cont")));
            // A book ending can stop at the book or descend through an X-Y separator into a
            // chapter ending.
            fnGetNonTerminal("Book-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc")));

            // The book value goes to EndHierarchy[1] before the continuation, so its field is set
            // even when a chapter follows.
            fnGetNonTerminal("Book-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Book-default"), fnGetElement("Book-default-ending-cont")));

            fnGetNonTerminal("Book-ending").AddProduction(CreateProduction(fnGetElement("Book-ending-asc")));

            if (parseType != ParseType.NoSeparation)
            {
                fnGetNonTerminal("more-Book").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)));
            }

            fnGetNonTerminal("more-Book").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            // The dash after a start book may end at an anchored reference or at a book ending,
            // which may in turn carry a chapter.
            fnGetNonTerminal("more-Book").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Book-ending")));

            fnGetNonTerminal("Book-cont").AddProduction(CreateProduction(fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Book-default-cont").AddProduction(CreateProduction(fnGetElement("Book-cont")));

            // Descending from a start book into Chapter-asc is what lets "III, 4" hold both a book
            // and a chapter start.
            fnGetNonTerminal("Book-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc")));

            fnGetNonTerminal("Book-asc").AddProduction(CreateProduction(fnGetElement("start-Book-default"), fnGetElement("Book-default-cont")));

            fnGetNonTerminal("Book-range").AddProduction(CreateProduction(fnGetElement("Book-asc")));

            /***********WORK****/
            fnGetNonTerminal("next-Work").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            if (parseType != ParseType.NoSeparation)
            {
                fnGetNonTerminal("more-Work-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)));
            }

            // only accept "blank" if we're on the end of a verse range (i.e. there's no more to the reference)
            fnGetNonTerminal("more-Work-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            // As with the ambiguous work, a null result leaves Work-ending-cont with no production
            // from this method.
            production = CreateProduction(parseType,
                                                                                 nMaxDetectScore: null, nMaxParseScore: 0,
                                                                                 aFieldAssignments: null,
                                                                                 elements: fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Work-ending-cont").AddProduction(production);



            fnGetNonTerminal("Work-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Work-ending-cont")));
            // A work ending descends only through a word separator, so a work name is followed by
            // whitespace or a comma before its book.
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc")));

            fnGetNonTerminal("Work-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont")));
            fnGetNonTerminal("Work-ending").AddProduction(CreateProduction(fnGetElement("Work-ending-asc")));



            if (parseType != ParseType.NoSeparation)
            {
                fnGetNonTerminal("more-Work").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)));
            }

            // As for the ambiguous work, a dash after a work start only accepts an anchored
            // ending.
            fnGetNonTerminal("more-Work").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));


            //necessary for multiple sets of anchored verses:
            production = CreateProduction(parseType, nMaxDetectScore: null, nMaxParseScore: 0,
                                                               aFieldAssignments: null,
                                                               elements: fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Work-cont").AddProduction(production);



            fnGetNonTerminal("Work-default-cont").AddProduction(CreateProduction(fnGetElement("Work-cont")));
            fnGetNonTerminal("Work-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc")));

            fnGetNonTerminal("Work-asc").AddProduction(CreateProduction(fnGetElement("start-Work-default"), fnGetElement("Work-default-cont")));
            fnGetNonTerminal("Work-range").AddProduction(CreateProduction(fnGetElement("Work-asc")));

            // An author ending always has a work or ambiguous work after it; there is no
            // production that ends at the author alone.
            fnGetNonTerminal("Author-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("AmbiguousWork-ending-asc")));
            fnGetNonTerminal("Author-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-ending-asc")));
            
            // The author match is read first, then its required work ending.
            fnGetNonTerminal("Author-ending-asc").AddProduction(CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-ending-cont")));

            fnGetNonTerminal("Author-ending").AddProduction(CreateProduction(fnGetElement("Author-ending-asc")));
            /*************************/
    

            fnGetNonTerminal("Author-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),  fnGetElement("AmbiguousWork-asc")));
            // An author starting a range likewise needs a work or ambiguous work start after the
            // word separator.
            fnGetNonTerminal("Author-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),  fnGetElement("Work-asc")));

            // Author-range is reached through external-anchored-range, so an author always counts
            // as an external anchor.
            fnGetNonTerminal("Author-asc").AddProduction(CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-cont")));
            fnGetNonTerminal("Author-range").AddProduction(CreateProduction(fnGetElement("Author-asc")));


            /*************************/

            production = CreateProduction(parseType, nMaxParseScore: 80, nMaxDetectScore: 80, aFieldAssignments: null, elements: fnGetElement("AmbiguousWork-range"));
            // The ambiguous work range is given detect and parse score limits of 80 in detection
            // and may be dropped if CreateProduction returns null; the external anchored range is
            // added to detect without limits.
            if (production != null)
                fnGetNonTerminal("detect").AddProduction(production);
            fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            // parse-none has no rules of its own and accepts exactly what detect accepts.
            fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));

            // parse-data-type accepts external anchored ranges or ambiguous work ranges, without
            // the score limits used in detect.
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));
            

            // Level 0 allows only references that begin at an anchor, external or ambiguous work.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));

      
            /**************************/

            fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
            // Each level's anchor set is the one below it, so all anchor rules up to level 3 are
            // the same two level 0 choices.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));   

            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));

            fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));

            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
            // From level 2 a reference may start at a bare book range, so "III, 4-5" parses here
            // but not at level 0 or 1.
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("Book-range")));
 
            fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));

            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
            // Level 3 adds bare chapter ranges, so "4-5" parses here but not at lower levels.
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("Chapter-range")));
             // The returned map holds every named element, including terminals, tables and names
             // such as "undefined" that were only created through fnGetElement and given no
             // production in this method.
             return dictElements;
        }
    }
}
