/*
 * Defines a citation grammar with four levels, each written to a pair of start and end fields:
 * field1 takes work titles (from the work or ambiguous-work tables), field2 the book, field3 the
 * chapter and field4 the paragraph, and an author title may come before a work. GenerateGrammar
 * fills one dictionary of named grammar elements, creating each nonterminal the first time its
 * name is mentioned, so rules can point at names whose productions are added further down. Each
 * level's rules build ascending chains (work, then book, chapter, paragraph), ranges joined by a
 * dash and lists joined by "; " or ", ", and several entry nonterminals pick which of these are
 * accepted. DeterminePointRenderCase adjusts the render case for points whose first value is 3,
 * and Create builds the type and calls Initialize before returning it.
 */
using System;
using System.Linq;
using Sytato.Utility.With;
using Sytato.Globalization;
using Sytato.DataTypes.Grammar;
using System.Text.RegularExpressions;
using Sytato.Utility;
using System.Collections.Generic;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Grammar-driven data type whose levels map onto the four field names returned by
    /// StartHierarchy and EndHierarchy.
    /// </summary>
    public sealed class GregoryTheGreatDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Returns the base class's case string and appends "moralia" when the first hierarchy
        /// value is 3. For example, Values [3, 2, 5] yields the base string followed by "moralia",
        /// while [4, 1] or an empty list leaves it unchanged.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            string ournote = base.DeterminePointRenderCase(point);
            // The Count check comes first so a point with no values never reaches the index.
            if (point.Values.Count > 0 && point.Values[0] == 3)
            {
                ournote += "moralia";
            }
            return ournote;
        }
        public GregoryTheGreatDataType(string strName) : base(strName) { }
        protected override string[] StartHierarchy
        {
            get
            {
                // Index 0 to 3 here match the field numbers used by the AsField calls below:
                // field1 is the work, field2 the book, field3 the chapter, field4 the paragraph. A
                // new array is built on each read.
                return new String[] { "start-field1", "start-field2", "start-field3", "start-field4" };
            }
        }
        protected override string[] EndHierarchy
        {
            get
            {
                // End fields follow the same order as StartHierarchy, so start and end entries at
                // the same index describe the same level.
                return new String[] { "end-field1", "end-field2", "end-field3", "end-field4" };
            }
        }
        /// <summary>
        /// Factory that returns a ready instance; the dtm argument is not read here.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            GregoryTheGreatDataType gregorytheGreatDataType = new GregoryTheGreatDataType(strName);
            // Initialize runs before the instance is handed out, so callers never see a type that
            // has only been constructed.
            gregorytheGreatDataType.Initialize();
            return gregorytheGreatDataType;
        }

        protected override Dictionary<String, IProductionElement<String, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Holds every element of the grammar by name: base-supplied elements, title tables and
            // all nonterminals created below. It is the value the method returns.
            var dictElements = new System.Collections.Generic.Dictionary<String, IProductionElement<String, GrammarParsingResult>>();
            // Looks a name up in dictElements and, when absent, stores a new empty NonTerminal
            // under that name. Because later lookups hit the same dictionary, names such as
            // "AmbiguousWork-ending" or "Paragraph-range" can be used in productions before their
            // own productions are added.
            Func<String, IProductionElement<String, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<String, GrammarParsingResult>(str));
            // Same lookup, cast with "as" so productions can be added. If the stored element is
            // not a NonTerminal, the result is null and the AddProduction call that follows would
            // throw, so this is only used for names whose productions are built in this method.
            Func<String, NonTerminal<String, GrammarParsingResult>> fnGetNt =
                str => fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;

            // Base-supplied elements are added first with Add, which throws on a duplicate key.
            // They must precede any fnGetElement call for the same name, otherwise a placeholder
            // nonterminal would already occupy the key.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Matches a number written with a thousands comma, as three parts: one or two digits,
            // a comma, then three digits. For "12,345" the value is 12 * 1000 + 345 = 12345, and
            // Original is the concatenation of the three parts' Original text.
            dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic").With(nonTerminal => nonTerminal.AddProduction(
                new Production<String, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                {
                    // list[0] and list[2] are the two digit groups; list[1] is the comma and adds
                    // nothing to the value.
                    NumberStyle = NumberStyle.Arabic,
                    NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                }, new[]
                {
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = int.Parse(str)
                    }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = int.Parse(str)
                    }, str => Regex.IsMatch(str, @"[0-9]{3}"))
                }))));
            // Title tables supply the named entries: authors, works, prologues and prefaces. The
            // work and ambiguous-work tables both read the "work" column and pass the extra "4"
            // argument, and the ambiguous one is built with SpecificValuesFromTitleTable instead
            // of ValuesFromTitleTable.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", "4"));
            dictElements.Add("ambiguouswork-table", SpecificValuesFromTitleTable(culture, parseType, "ambiguouswork-table", "work", "4"));
            dictElements.Add("prologue-table", ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));
            dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType, "preface-table", "preface"));

            Production<String, GrammarParsingResult> production;
            // A dash is any Unicode dash punctuation character (\p{Pd}); whitespace on either side
            // is optional and yields Empty when absent, so "3-5" and "3 – 5" both match.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("dash").AddProduction(production);

            // Period and colon take optional whitespace on both sides, so "2.3", "2 . 3" and "2:3"
            // all match.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("period").AddProduction(production);
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("colon").AddProduction(production);
            // Semicolon and comma require whitespace after the mark because the trailing "ws" is
            // not optional: "1; 2" matches semicolon-ws, "1;2" does not.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
            fnGetNt("semicolon-ws").AddProduction(production);
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
            fnGetNt("comma-ws").AddProduction(production);

            //-------------
            //End and Start
            //-------------

            //Paragraph.End
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNt("end-Paragraph-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNt("end-Paragraph-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNt("end-Paragraph-default").AddProduction(production);

            //Paragraph.Start
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNt("start-Paragraph-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNt("start-Paragraph-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNt("start-Paragraph-default").AddProduction(production);

            // Chapter end takes the three numeral styles in end-field3; the two productions after
            // it also let a preface or prologue table entry stand in the chapter slot.
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNt("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNt("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNt("end-Chapter-default").AddProduction(production);

            production = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNt("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNt("end-Chapter-default").AddProduction(production);

            //Chapter.Start
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNt("start-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNt("start-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNt("start-Chapter-default").AddProduction(production);

            production = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNt("start-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNt("start-Chapter-default").AddProduction(production);


            // Book end takes numerals or a preface or prologue entry, tagged as end-field2.
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNt("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNt("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNt("end-Book-default").AddProduction(production);

            production = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNt("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNt("end-Book-default").AddProduction(production);

            //Book.Start
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNt("start-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNt("start-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNt("start-Book-default").AddProduction(production);

            production = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNt("start-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNt("start-Book-default").AddProduction(production);

            // Both work kinds fill field1; they differ only in the table their titles come from.
            production = CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNt("end-AmbiguousWork-default").AddProduction(production);
            production = CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNt("start-AmbiguousWork-default").AddProduction(production);

            production = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNt("end-Work-default").AddProduction(production);
            production = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNt("start-Work-default").AddProduction(production);

            //-------------
            //table defaults
            //-------------
            production = CreateProduction(fnGetElement("author-table"));
            fnGetNt("Author-default").AddProduction(production);

            //-------------
            //common specific rules
            //-------------        
            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNt("list-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNt("list-separator").AddProduction(production);
            production = CreateProduction(fnGetNt("dash"));
            fnGetNt("range-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("ws"));
            fnGetNt("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNt("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("colon"));
            fnGetNt("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnGetNt("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("ws"));
            fnGetNt("X-YWord-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNt("X-YWord-separator").AddProduction(production);


            //-------------
            //anchored-ending intermediate rules
            //-------------
            production = CreateProduction(fnGetElement("AmbiguousWork-ending"));
            fnGetNt("internal-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-range"));
            fnGetNt("internal-anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-ending"));
            fnGetNt("external-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-ending"));
            fnGetNt("external-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-range"));
            fnGetNt("external-anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-range"));
            fnGetNt("external-anchored-range").AddProduction(production);

            // anchored-ending and anchored-range accept either kind, so a range end or the next
            // list item may restart at a new title.
            production = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNt("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNt("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNt("anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNt("anchored-range").AddProduction(production);

            // After a list separator, the next item following an ambiguous-work reference must
            // itself start with a title.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNt("next-AmbiguousWork").AddProduction(production);
            //-------------
            //The AmbiguousWork ending
            //-------------
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-AmbiguousWork-ending").AddProduction(production);
            }
            // "undefined" gets no productions in this method, so this alternative only succeeds
            // through its optional wrapper, yielding Empty.
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("more-AmbiguousWork-ending").AddProduction(production);
            // This overload takes the parse type and can return null, so the result is checked
            // before it is added.
            production = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-AmbiguousWork-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNt("AmbiguousWork-ending-cont").AddProduction(production);
            // The ending continues either by the optional list tail above or by a word separator
            // and a descending book ending, so an end such as "Title 2.3.4" tags field1, then
            // field2, field3 and field4.
            production = CreateProduction(fnGetElement("AmbiguousWork-ending-cont"));
            fnGetNt("AmbiguousWork-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc"));
            fnGetNt("AmbiguousWork-default-ending-cont").AddProduction(production);
            // The ending form of an ambiguous-work reference starts with an end-field1 title.
            production = CreateProduction(fnGetElement("end-AmbiguousWork-default"), fnGetElement("AmbiguousWork-default-ending-cont"));
            fnGetNt("AmbiguousWork-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-ending-asc"));
            fnGetNt("AmbiguousWork-ending").AddProduction(production);

            //-------------
            //The AmbiguousWork rule
            //-------------
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-AmbiguousWork").AddProduction(production);
            }
            // Besides a list, an ambiguous-work reference may be followed by a dash and an
            // anchored ending, so its range end must restart with a title.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNt("more-AmbiguousWork").AddProduction(production);
            production = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-AmbiguousWork").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNt("AmbiguousWork-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-cont"));
            fnGetNt("AmbiguousWork-default-cont").AddProduction(production);
            // After the title, a word separator leads into Book-asc, which can descend through
            // chapter and paragraph: "Title 2.3.4" gives start-field1 Title, start-field2 2,
            // start-field3 3, start-field4 4.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc"));
            fnGetNt("AmbiguousWork-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-AmbiguousWork-default"), fnGetElement("AmbiguousWork-default-cont"));
            fnGetNt("AmbiguousWork-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-asc"));
            fnGetNt("AmbiguousWork-range").AddProduction(production);

            //-------------
            //The Paragraph rule
            //-------------
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNt("next-Paragraph").AddProduction(production);
            production = CreateProduction(fnGetElement("Paragraph-range"));
            fnGetNt("next-Paragraph").AddProduction(production);
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-Paragraph-ending").AddProduction(production);
            }
            // As at the other levels, an empty alternative through the optional "undefined"
            // element.
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("more-Paragraph-ending").AddProduction(production);
            // At the paragraph, chapter and book levels the ending tail is built with the plain
            // CreateProduction, not the parse-type overload used for works and ambiguous works.
            production = CreateProduction(
                fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("Paragraph-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Paragraph-ending-cont"));
            fnGetNt("Paragraph-default-ending-cont").AddProduction(production);
            // A paragraph range end may restate its chapter, and through desc-from-Chapter-ending
            // also its book, each followed by a level separator.
            production = CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Chapter-default"), fnGetElement("X-Y-separator"));
            fnGetNt("desc-from-Paragraph-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Paragraph-default"), fnGetElement("Paragraph-default-ending-cont"));
            fnGetNt("Paragraph-ending-asc").AddProduction(production);
            // A paragraph range end is either a new title-anchored ending or an optional chapter
            // prefix plus an end-field4 value. "3.4–5" ends with paragraph 5; "3.4–4.2" ends with
            // chapter 4 (end-field3), paragraph 2 (end-field4).
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNt("Paragraph-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Paragraph-ending-asc"));
            fnGetNt("Paragraph-ending").AddProduction(production);

            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-Paragraph").AddProduction(production);
            }
            // A dash may lead to a title-anchored ending or to a paragraph ending, in that order
            // of alternatives.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNt("more-Paragraph").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("Paragraph-ending"));
            fnGetNt("more-Paragraph").AddProduction(production);
            production = CreateProduction(
                fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("Paragraph-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Paragraph-cont"));
            fnGetNt("Paragraph-default-cont").AddProduction(production);
            // desc-from-Paragraph is an optional book-and-separator prefix followed by a chapter
            // start and a separator.
            production = CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Chapter-default"), fnGetElement("X-Y-separator"));
            fnGetNt("desc-from-Paragraph").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Paragraph-default"), fnGetElement("Paragraph-default-cont"));
            fnGetNt("Paragraph-asc").AddProduction(production);
            // A paragraph-level reference may be bare ("5"), carry a chapter ("3.5") or carry book
            // and chapter ("2.3.5").
            production = CreateProduction(fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty), fnGetElement("Paragraph-asc"));
            fnGetNt("Paragraph-range").AddProduction(production);

            //-------------
            //The Chapter rule
            //-------------
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNt("next-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNt("next-Chapter").AddProduction(production);
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-Chapter-ending").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("more-Chapter-ending").AddProduction(production);
            production = CreateProduction(
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("Chapter-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-ending-cont"));
            fnGetNt("Chapter-default-ending-cont").AddProduction(production);
            // A chapter ending can descend into a paragraph ending through a level separator, so
            // "4.2" as a chapter ending means chapter 4, paragraph 2.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Paragraph-ending-asc"));
            fnGetNt("Chapter-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Book-default"), fnGetElement("X-Y-separator"));
            fnGetNt("desc-from-Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
            fnGetNt("Chapter-ending-asc").AddProduction(production);
            // Chapter range ends: a title-anchored ending, a bare end-field3 value with an
            // optional list tail, or a book prefix followed by a descending chapter ending.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNt("Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Chapter-ending"), fnGetElement("Chapter-ending-asc"));
            fnGetNt("Chapter-ending").AddProduction(production);

            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-Chapter").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNt("more-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
            fnGetNt("more-Chapter").AddProduction(production);
            production = CreateProduction(
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("Chapter-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-cont"));
            fnGetNt("Chapter-default-cont").AddProduction(production);
            // Chapter-asc can descend into Paragraph-asc, which ends the descent, since the
            // paragraph start has no lower level.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Paragraph-asc"));
            fnGetNt("Chapter-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Book-default"), fnGetElement("X-Y-separator"));
            fnGetNt("desc-from-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
            fnGetNt("Chapter-asc").AddProduction(production);
            // A bare chapter start does not descend into paragraphs; only the book-prefixed form
            // does. "3.4" read as a Chapter-range is therefore book 3, chapter 4, while the same
            // text read as a Paragraph-range is chapter 3, paragraph 4.
            production = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("Chapter-range").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Chapter"), fnGetElement("Chapter-asc"));
            fnGetNt("Chapter-range").AddProduction(production);

            //-------------
            //The Book rule
            //-------------
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNt("next-Book").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-range"));
            fnGetNt("next-Book").AddProduction(production);
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-Book-ending").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("more-Book-ending").AddProduction(production);
            production = CreateProduction(
                fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("Book-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-ending-cont"));
            fnGetNt("Book-default-ending-cont").AddProduction(production);
            // A book ending can descend into a chapter ending, and from there into a paragraph
            // ending.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
            fnGetNt("Book-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Book-default"), fnGetElement("Book-default-ending-cont"));
            fnGetNt("Book-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-ending-asc"));
            fnGetNt("Book-ending").AddProduction(production);

            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-Book").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNt("more-Book").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("Book-ending"));
            fnGetNt("more-Book").AddProduction(production);
            production = CreateProduction(
                fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("Book-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-cont"));
            fnGetNt("Book-default-cont").AddProduction(production);
            // Book-asc descends through Chapter-asc, so "2.3.4" as a Book-range tags book 2,
            // chapter 3, paragraph 4.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
            fnGetNt("Book-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Book-default"), fnGetElement("Book-default-cont"));
            fnGetNt("Book-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-asc"));
            fnGetNt("Book-range").AddProduction(production);

            //-------------
            //The Work rule
            //-------------
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNt("next-Work").AddProduction(production);
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-Work-ending").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNt("more-Work-ending").AddProduction(production);
            // Works, like ambiguous works, build their tails through the parse-type overload,
            // which may return null.
            production = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNt("Work-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-ending-cont"));
            fnGetNt("Work-default-ending-cont").AddProduction(production);
            // After a work title, only a word separator (space or ", ") leads into the book level.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc"));
            fnGetNt("Work-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont"));
            fnGetNt("Work-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-ending-asc"));
            fnGetNt("Work-ending").AddProduction(production);

            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnGetNt("more-Work").AddProduction(production);
            }
            // A work range ends only at a title-anchored ending.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNt("more-Work").AddProduction(production);
            production = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNt("Work-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-cont"));
            fnGetNt("Work-default-cont").AddProduction(production);
            // Work-asc mirrors AmbiguousWork-asc, reading its title from the work table instead.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc"));
            fnGetNt("Work-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Work-default"), fnGetElement("Work-default-cont"));
            fnGetNt("Work-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-asc"));
            fnGetNt("Work-range").AddProduction(production);

            //-------------
            //The Author rule
            //-------------
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("AmbiguousWork-ending-asc"));
            fnGetNt("Author-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-ending-asc"));
            fnGetNt("Author-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-ending-cont"));
            fnGetNt("Author-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-ending-asc"));
            fnGetNt("Author-ending").AddProduction(production);

            // The range form mirrors the ending form with the ascending work chains.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("AmbiguousWork-asc"));
            fnGetNt("Author-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-asc"));
            fnGetNt("Author-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-cont"));
            fnGetNt("Author-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-asc"));
            fnGetNt("Author-range").AddProduction(production);

            // "detect" accepts an ambiguous-work range through the parse-type overload, kept only
            // when it returns non-null, and always accepts a title-anchored work or author range.
            production = CreateProduction(parseType, 80, 80, null, fnGetElement("AmbiguousWork-range"));
            if (production != null)
                fnGetNt("detect").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNt("detect").AddProduction(production);

            // The ParseNone entry point accepts exactly what "detect" accepts.
            production = CreateProduction(fnGetElement("detect"));
            fnGetNt("parse-none").AddProduction(production);

            // Both alternatives require a title, so a bare numeric reference does not parse under
            // this entry.
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNt("parse-data-type").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-range"));
            fnGetNt("parse-data-type").AddProduction(production);

            // Each level's anchor set wraps the previous one, so every parse-levelN accepts the
            // same two title-anchored forms.
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNt("parse-level0-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-range"));
            fnGetNt("parse-level0-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNt("parse-level0").AddProduction(production);

            // Level 1 adds nothing beyond the anchors, so like level 0 it requires a title.
            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNt("parse-level1-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNt("parse-level1").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNt("parse-level2-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNt("parse-level2").AddProduction(production);
            // Level 2 also accepts a bare book range, for example "2.3.4" as book 2, chapter 3,
            // paragraph 4.
            production = CreateProduction(fnGetElement("Book-range"));
            fnGetNt("parse-level2").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNt("parse-level3-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNt("parse-level3").AddProduction(production);
            // Level 3 accepts a bare chapter range instead, so "3.4" becomes book 3, chapter 4.
            production = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNt("parse-level3").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNt("parse-level4-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNt("parse-level4").AddProduction(production);
            // Level 4 accepts a bare paragraph range, so "3.4" becomes chapter 3, paragraph 4;
            // book and chapter ranges are not alternatives here.
            production = CreateProduction(fnGetElement("Paragraph-range"));
            fnGetNt("parse-level4").AddProduction(production);

            // The returned dictionary holds every name created above, including elements that
            // received no productions in this method, such as "undefined".
            return dictElements;
        }
    }
}
