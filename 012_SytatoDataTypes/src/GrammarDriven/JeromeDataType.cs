/*
 * Parses references in a four-level hierarchy (work or ambiguous work, book, chapter, paragraph),
 * which may be led by an author and may form ranges and lists, using a grammar of named elements.
 * GenerateGrammar fills one dictionary keyed by element name. Non-terminals are created the first
 * time a name is looked up, so a rule can use a name whose productions are added further down.
 * Each number or title is tagged with a field name from StartHierarchy or EndHierarchy. List
 * continuations are left out for the Bible parse type, and some alternatives depend on a
 * CreateProduction overload that may return null. Create builds an instance and calls Initialize
 * on it before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.Globalization;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Gives GrammarDrivenDataTypeBase the four field names and the grammar. It declares no fields,
    /// so each call to GenerateGrammar builds a new dictionary from only the culture and parse type
    /// it is given.
    /// </summary>
    public sealed class JeromeDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Starts from the base class's render case and appends "pref" only when the point's values
        /// begin 1, 0. For values [1, 0, 7] or [1, 0] the result is the base string plus "pref".
        /// For [1], [1, 2] or [2, 0] the base string comes back unchanged.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // The builder is seeded with the base result, so the suffix can only be added after it
            // and never replaces it.
            var caseSensitiveComponents = new StringBuilder(base.DeterminePointRenderCase(point));

            int count = point.Values.Count;
            // The count test comes first, and && short-circuits, so Values[1] is never read on a
            // point with fewer than two values.
            if (count > 1 && point.Values[0] == 1 && point.Values[1] == 0)
            {
                caseSensitiveComponents.Append("pref");
            }

            return caseSensitiveComponents.ToString();
        }

        /// <summary>
        /// Only passes the name to the base constructor. Create is the path that also runs
        /// Initialize.
        /// </summary>
        public JeromeDataType(string strName) : base(strName) { }

        /// <summary>
        /// Start-side field names, outermost level first. The grammar below tags work and
        /// ambiguous-work titles with start-field1, books with start-field2, chapters with
        /// start-field3 and paragraphs with start-field4 through AsField calls that use these same
        /// strings, so a name changed here must also change there.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                // A new array is built on every read, so a caller that changes the array it
                // receives does not affect later reads.
                return new[]
                {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                    "start-field4"
                };
            }
        }

        /// <summary>
        /// End-side counterpart of StartHierarchy, in the same order. The end-Work, end-Book,
        /// end-Chapter and end-Paragraph rules tag results with end-field1 to end-field4.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new[]
                {
                    "end-field1",
                    "end-field2",
                    "end-field3",
                    "end-field4"
                };
            }
        }

        /// <summary>
        /// Factory that builds the data type and runs Initialize on it before returning it, so the
        /// caller receives an instance that has already been initialized.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dataType = new JeromeDataType(strName);
            // Initialize runs here, after the constructor has finished, and before the instance
            // leaves Create.
            dataType.Initialize();
            return dataType;
        }

        /// <summary>
        /// Builds the whole grammar for one culture and parse type as a map from element name to
        /// element. Rules are defined level by level: separators and field-tagged values first,
        /// then paragraph, chapter, book, work and author rules, then entry points. No other rule
        /// here refers to parse-none, parse-data-type or parse-level0 to parse-level4, so those are
        /// reached only by name from the returned dictionary.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // The one registry for all elements. Rules are linked only by name, so a misspelled
            // name passed to fnGetElement makes a new, separate non-terminal rather than reaching
            // the intended one.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Resolves a name through GetOrAddValue, whose factory makes a NonTerminal named after
            // the key when none is stored. This is what lets a rule use a name before that name's
            // productions are added. For example, "Book-ending-asc" is used inside
            // AmbiguousWork-default-ending-cont long before its own production is defined.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                (string str) =>
                {
                    return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
                };

            // Same lookup, cast with as to NonTerminal so productions can be added to it. The as
            // cast yields null for an element of another type, so this is applied only to names
            // whose productions this method builds, never to the fixed elements added next.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (string str) => { return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>; };

            // The fixed elements go in with Dictionary.Add before any lookup, because Add throws
            // on a key that is already present. If fnGetElement ran first for one of these names,
            // it would store a NonTerminal under that key and this Add would fail.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Number written with a thousands comma: one or two digits, a comma matched through
            // MatchString, then three digits. Each digit part is checked with Regex.IsMatch and
            // turned into a number with int.Parse. The production joins the Original of all three
            // parts into one result.
            dictElements.Add("long-arabic",
                            new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                             {
                                 nonTerminal.AddProduction(new Production<string, GrammarParsingResult>((list) =>
                                    new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                    {
                                        // Indices 0 and 2 are the digit terminals, and index 1 is
                                        // the comma, which adds nothing to the value. For parts
                                        // 12, the comma and 345, the value is 12 * 1000 + 345 =
                                        // 12345 and the original is the three pieces joined in
                                        // order.
                                        NumberStyle = NumberStyle.Arabic,
                                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                                    },
                                  new Terminal<string, GrammarParsingResult>(str =>
                                                                                new GrammarParsingResult(str)
                                                                                {
                                                                                    NumberStyle =
                                                                                        NumberStyle.Arabic,
                                                                                    NumericValue = int.Parse(str)
                                                                                },
                                                                                str =>
                                                                                System.Text.RegularExpressions.Regex.
                                                                                    IsMatch(str, "[0-9]{1,2}")),
                                  MatchString(",", culture, parseType), new Terminal<string, GrammarParsingResult>(
                                                                            str =>
                                                                            new GrammarParsingResult(str)
                                                                            {
                                                                                NumberStyle =
                                                                                    NumberStyle.Arabic,
                                                                                NumericValue = int.Parse(str)
                                                                            },
                                                                            str =>
                                                                            System.Text.RegularExpressions.Regex.IsMatch(
                                                                                str, "[0-9]{3}")))
                                   );
                             }));

            // Title lookups. Each element name is its key with "-table" added, and
            // ValuesFromTitleTable builds each one from the culture, the parse type, the element
            // name and the key.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            // The work table passes three extra arguments, "2", "13" and "14", which the author,
            // prologue and preface tables do not.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", "2", "13", "14"));
            // Reads the same "work" key with the same extra arguments, but through
            // SpecificValuesFromTitleTable. It feeds only the AmbiguousWork rules, while
            // work-table feeds the Work rules, so the two kinds of title stay in separate rule
            // families.
            dictElements.Add("ambiguouswork-table", SpecificValuesFromTitleTable(culture, parseType, "ambiguouswork-table", "work", "2", "13", "14"));
            dictElements.Add("prologue-table", ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));
            dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType, "preface-table", "preface"));

            // A dash is any character in the Unicode dash-punctuation category \p{Pd}, so a
            // hyphen-minus, an en dash and an em dash all qualify. Whitespace on either side is
            // optional.
            Production<string, GrammarParsingResult> production = CreateProduction(
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    MatchRegex(@"\p{Pd}"),
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                                                    );
            fnGetNonTerminal("dash").AddProduction(production);

            // Period with optional whitespace on both sides. It is one of the four X-Y-separator
            // alternatives between hierarchy levels.
            production = CreateProduction(
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(".", culture, parseType),
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                 );
            fnGetNonTerminal("period").AddProduction(production);

            // Colon with the same optional surrounding whitespace as the period. It too is only
            // used as an X-Y-separator.
            production = CreateProduction(
                                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                MatchString(":", culture, parseType),
                                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                );
            fnGetNonTerminal("colon").AddProduction(production);

            // Unlike period and colon, this ends with a ws element not wrapped in AsOptional. The
            // whitespace after the semicolon is therefore a required part of the sequence.
            production = CreateProduction(
                                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                MatchString(";", culture, parseType),
                                fnGetElement("ws")
                                );
            fnGetNonTerminal("semicolon-ws").AddProduction(production);

            // Comma-ws feeds list-separator, X-Y-separator and X-YWord-separator. A comma followed
            // by whitespace can thus start a new list item or step down a level, and the
            // surrounding rule decides which.
            production = CreateProduction(
                                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                MatchString(",", culture, parseType),
                                fnGetElement("ws")
                                );
            fnGetNonTerminal("comma-ws").AddProduction(production);

            // Paragraph values are arabic only and go into field4, the innermost level. This end
            // form and the start form below are used only by the paragraph rules.
            production = CreateProduction(
                                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
                                );
            fnGetNonTerminal("end-Paragraph-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
                                  );
            fnGetNonTerminal("start-Paragraph-default").AddProduction(production);

            // A chapter end can be upper-roman, lower-roman or arabic. Each style is a separate
            // production on the same non-terminal, and all three are tagged end-field3.
            production = CreateProduction(
                                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))
                                );
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))
                                  );
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
                                  );
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            // The start side of a chapter accepts the same three numeral styles, tagged
            // start-field3.
            production = CreateProduction(
                                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))
                                );
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))
                                );
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
                                  );
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            // A book end accepts the three numeral styles plus entries from the preface and
            // prologue tables, all tagged end-field2, so a preface or prologue title takes the
            // book position.
            production = CreateProduction(
                                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))
                                );
            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))
                                  );
            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
                                  );
            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field2"))
                                );
            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2"))
                                  );
            fnGetNonTerminal("end-Book-default").AddProduction(production);

            // Start-side book alternatives mirror the end side exactly: three numeral styles and
            // the preface and prologue tables, all tagged start-field2.
            production = CreateProduction(
                                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))
                                );
            fnGetNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))
                                  );
            fnGetNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
                                  );
            fnGetNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field2"))
                                );
            fnGetNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2"))
                                );
            fnGetNonTerminal("start-Book-default").AddProduction(production);

            // Both kinds of work title fill field1. The AmbiguousWork and Work rule families
            // differ here only in which table supplies the title.
            production = CreateProduction(
                                fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("end-field1"))
                                );
            fnGetNonTerminal("end-AmbiguousWork-default").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("start-field1"))
                                );
            fnGetNonTerminal("start-AmbiguousWork-default").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))
                                );
            fnGetNonTerminal("end-Work-default").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))
                                );
            fnGetNonTerminal("start-Work-default").AddProduction(production);

            // Author names are not passed through AsField, so an author fills no hierarchy field.
            // Every author rule below goes on to a work or ambiguous-work title.
            production = CreateProduction(
                                fnGetElement("author-table")
                                );
            fnGetNonTerminal("Author-default").AddProduction(production);

            // A list separator is either a semicolon or a comma, each followed by the required
            // trailing whitespace.
            production = CreateProduction(
                                  fnGetElement("semicolon-ws")
                                  );
            fnGetNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("comma-ws")
                                  );
            fnGetNonTerminal("list-separator").AddProduction(production);

            // Ranges are formed only with a dash-category character.
            production = CreateProduction(
                                  fnGetElement("dash")
                                  );
            fnGetNonTerminal("range-separator").AddProduction(production);

            // Separator between a level and the one below it: whitespace, a comma with whitespace,
            // a colon or a period. For example, after book 2 either "." or ":" can precede chapter
            // 3.
            production = CreateProduction(
                                  fnGetElement("ws")
                                  );
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("comma-ws")
                                  );
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("colon")
                                );
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("period")
                                  );
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            // Narrower separator used after a title (author, work or ambiguous work). It offers
            // only whitespace or a comma with whitespace, so in these rules a colon or period
            // never follows a title directly.
            production = CreateProduction(
                                  fnGetElement("ws")
                                  );
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("comma-ws")
                                  );
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            // Title-led references. The internal forms cover ambiguous-work titles; the external
            // forms cover work titles and author-led references.
            production = CreateProduction(
                                  fnGetElement("AmbiguousWork-ending")
                                  );
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("AmbiguousWork-range")
                                  );
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Work-ending")
                                  );
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Author-ending")
                                  );
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Work-range")
                                  );
            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Author-range")
                                  );
            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            // anchored-ending and anchored-range accept both forms. Every level's more- rules let
            // a range end fall back to anchored-ending, and every next- rule accepts
            // anchored-range.
            production = CreateProduction(
                                  fnGetElement("internal-anchored-ending")
                                  );
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("external-anchored-ending")
                                  );
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("internal-anchored-range")
                                  );
            fnGetNonTerminal("anchored-range").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("external-anchored-range")
                                  );
            fnGetNonTerminal("anchored-range").AddProduction(production);

            // At the ambiguous-work level, the item after a list separator must be another
            // title-led range. The book, chapter and paragraph next- rules also accept a bare
            // range of their own level.
            production = CreateProduction(
                                  fnGetElement("anchored-range")
                                  );
            fnGetNonTerminal("next-AmbiguousWork").AddProduction(production);

            // Every production of the form list-separator plus next- item sits behind this same
            // check. For the Bible parse type, a list separator therefore never continues a
            // reference at any level. The range continuations below are added for every parse
            // type.
            if (parseType != ParseType.Bible)
            {
                // Only the following item passes through AsNext. The separator's result is kept as
                // it is.
                production = CreateProduction(
                                        fnGetElement("list-separator"),
                                        fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)
                                        );
                fnGetNonTerminal("more-AmbiguousWork-ending").AddProduction(production);
            }

            // No production is ever added to "undefined" in this method. This alternative is
            // wrapped in AsOptional with GrammarParsingResult.Empty, as are the same alternatives
            // at the other levels.
            production = CreateProduction(
                                        fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                                        );
            fnGetNonTerminal("more-AmbiguousWork-ending").AddProduction(production);

            // This CreateProduction overload takes the parse type and further arguments (null, 0
            // and null here) and can return null. The check below then leaves this alternative
            // out. Since nothing else is added to AmbiguousWork-ending-cont, that non-terminal
            // would then have no production at all.
            production = CreateProduction(
                                  parseType,
                                  null,
                                  0,
                                  null,
                                  fnGetElement("more-AmbiguousWork-ending").AsOptional(GrammarParsingResult.Empty)
                                  );
            if (production != null)
            {
                fnGetNonTerminal("AmbiguousWork-ending-cont").AddProduction(production);
            }

            // An ambiguous-work end either stops after its own continuation or, after
            // X-YWord-separator, steps down into a book end. A range can thus end at a title
            // followed by a book, chapter and paragraph.
            production = CreateProduction(
                                fnGetElement("AmbiguousWork-ending-cont")
                                );
            fnGetNonTerminal("AmbiguousWork-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("X-YWord-separator"),
                                  fnGetElement("Book-ending-asc")
                                  );
            fnGetNonTerminal("AmbiguousWork-default-ending-cont").AddProduction(production);

            // The end form of an ambiguous work: a title tagged end-field1, then either of the
            // continuations defined just above.
            production = CreateProduction(
                                  fnGetElement("end-AmbiguousWork-default"),
                                  fnGetElement("AmbiguousWork-default-ending-cont")
                                  );
            fnGetNonTerminal("AmbiguousWork-ending-asc").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("AmbiguousWork-ending-asc")
                                );
            fnGetNonTerminal("AmbiguousWork-ending").AddProduction(production);

            // Besides the list continuation, more-AmbiguousWork allows a range separator followed
            // by any title-led end. An ambiguous-work reference can therefore run to another
            // title.
            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                                        fnGetElement("list-separator"),
                                        fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)
                                        );
                fnGetNonTerminal("more-AmbiguousWork").AddProduction(production);
            }

            production = CreateProduction(
                                  fnGetElement("range-separator"),
                                  fnGetElement("anchored-ending")
                                  );
            fnGetNonTerminal("more-AmbiguousWork").AddProduction(production);

            // Same nullable overload as for the ending continuation, with the same arguments.
            // AmbiguousWork-cont has no other production either.
            production = CreateProduction(
                                  parseType,
                                  null,
                                  0,
                                  null,
                                  fnGetElement("more-AmbiguousWork").AsOptional(GrammarParsingResult.Empty)
                                  );
            if (production != null)
            {
                fnGetNonTerminal("AmbiguousWork-cont").AddProduction(production);
            }

            production = CreateProduction(
                                fnGetElement("AmbiguousWork-cont")
                                );
            fnGetNonTerminal("AmbiguousWork-default-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("X-YWord-separator"),
                                  fnGetElement("Book-asc")
                                  );
            fnGetNonTerminal("AmbiguousWork-default-cont").AddProduction(production);

            // The start form of an ambiguous work: a title in start-field1, then either its own
            // continuation or, after X-YWord-separator, Book-asc. Book-asc can go on down to
            // chapter and paragraph.
            production = CreateProduction(
                                  fnGetElement("start-AmbiguousWork-default"),
                                  fnGetElement("AmbiguousWork-default-cont")
                                  );
            fnGetNonTerminal("AmbiguousWork-asc").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("AmbiguousWork-asc")
                                );
            fnGetNonTerminal("AmbiguousWork-range").AddProduction(production);

            // After a list separator, a paragraph-level item is either a title-led range or a bare
            // paragraph range with its optional chapter and book prefix.
            production = CreateProduction(
                                fnGetElement("anchored-range")
                                );
            fnGetNonTerminal("next-Paragraph").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Paragraph-range")
                                );
            fnGetNonTerminal("next-Paragraph").AddProduction(production);

            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                                        fnGetElement("list-separator"),
                                        fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)
                                        );
                fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);
            }

            production = CreateProduction(
                                  fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);

            // Paragraph-ending-cont and Paragraph-cont use the plain CreateProduction, not the
            // nullable overload. Unlike the work levels, they are added for every parse type.
            production = CreateProduction(
                                  fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("Paragraph-ending-cont").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Paragraph-ending-cont")
                                );
            fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(production);

            // Prefix that lets a paragraph end name its chapter, and optionally its book, first.
            // For an end written 4.7.9, desc-from-Chapter-ending puts 4 in end-field2, this rule
            // puts 7 in end-field3, and 9 is left for end-Paragraph-default as end-field4.
            production = CreateProduction(
                                  fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                                  fnGetElement("end-Chapter-default"),
                                  fnGetElement("X-Y-separator")
                                  );
            fnGetNonTerminal("desc-from-Paragraph-ending").AddProduction(production);

            // The paragraph end proper. Its continuation holds only the optional list
            // continuation, because nothing lies below paragraph.
            production = CreateProduction(
                                  fnGetElement("end-Paragraph-default"),
                                  fnGetElement("Paragraph-default-ending-cont")
                                  );
            fnGetNonTerminal("Paragraph-ending-asc").AddProduction(production);

            // A paragraph range may end at a title-led reference or at a paragraph end with an
            // optional chapter/book prefix.
            production = CreateProduction(
                                fnGetElement("anchored-ending")
                                );
            fnGetNonTerminal("Paragraph-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
                                  fnGetElement("Paragraph-ending-asc")
                                  );
            fnGetNonTerminal("Paragraph-ending").AddProduction(production);

            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                      fnGetElement("list-separator"),
                      fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)
                      );
                fnGetNonTerminal("more-Paragraph").AddProduction(production);
            }

            // A paragraph range may run to a title-led end. The next alternative lets it run to a
            // paragraph end instead, so 5-9 puts 5 in start-field4 and 9 in end-field4.
            production = CreateProduction(
                                  fnGetElement("range-separator"),
                                  fnGetElement("anchored-ending")
                                  );
            fnGetNonTerminal("more-Paragraph").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("range-separator"),
                                  fnGetElement("Paragraph-ending")
                                  );
            fnGetNonTerminal("more-Paragraph").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("Paragraph-cont").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Paragraph-cont")
                                );
            fnGetNonTerminal("Paragraph-default-cont").AddProduction(production);

            // Start-side counterpart of the ending prefix: an optional book with separator, the
            // chapter in start-field3, then a separator. For 2.3.5 this takes 2 and 3 and leaves 5
            // for Paragraph-asc.
            production = CreateProduction(
                                  fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                                  fnGetElement("start-Chapter-default"),
                                  fnGetElement("X-Y-separator")
                                  );
            fnGetNonTerminal("desc-from-Paragraph").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("start-Paragraph-default"),
                                  fnGetElement("Paragraph-default-cont")
                                  );
            fnGetNonTerminal("Paragraph-asc").AddProduction(production);

            // A paragraph reference: the optional prefix, then the paragraph and its continuation.
            // In 2.3.5-9, the prefix fills start-field2 with 2 and start-field3 with 3.
            // Paragraph-asc puts 5 in start-field4, and more-Paragraph with Paragraph-ending puts
            // 9 in end-field4.
            production = CreateProduction(
                                  fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
                                  fnGetElement("Paragraph-asc")
                                  );
            fnGetNonTerminal("Paragraph-range").AddProduction(production);

            // A chapter-level list item is either a title-led range or a bare chapter range.
            production = CreateProduction(
                                fnGetElement("anchored-range")
                                );
            fnGetNonTerminal("next-Chapter").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Chapter-range")
                                );
            fnGetNonTerminal("next-Chapter").AddProduction(production);

            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                                        fnGetElement("list-separator"),
                                        fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
                                        );
                fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            }
            // As at the other levels, only the optional "undefined" alternative is added here for
            // the Bible parse type.
            production = CreateProduction(
                                  fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("more-Chapter-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("Chapter-ending-cont").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Chapter-ending-cont")
                                );
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            // A chapter end can go down to a paragraph end after X-Y-separator. An end of 7.9
            // gives end-field3 7 and end-field4 9.
            production = CreateProduction(
                                  fnGetElement("X-Y-separator"),
                                  fnGetElement("Paragraph-ending-asc")
                                  );
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            // Book prefix for chapter ends: a book in end-field2 followed by a separator.
            // desc-from-Paragraph-ending also uses it as its optional first part.
            production = CreateProduction(
                                  fnGetElement("end-Book-default"),
                                  fnGetElement("X-Y-separator")
                                  );
            fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("end-Chapter-default"),
                                  fnGetElement("Chapter-default-ending-cont")
                                  );
            fnGetNonTerminal("Chapter-ending-asc").AddProduction(production);

            // A chapter range can end in three ways: at a title-led reference, at a bare chapter
            // with an optional list continuation, or at a book prefix followed by a chapter end
            // that can go down to a paragraph. In 2.3-4.7 the third way puts 4 in end-field2 and 7
            // in end-field3.
            production = CreateProduction(
                                fnGetElement("anchored-ending")
                                );
            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("end-Chapter-default"),
                                  fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("desc-from-Chapter-ending"),
                                  fnGetElement("Chapter-ending-asc")
                                  );
            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                                        fnGetElement("list-separator"),
                                        fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
                                        );
                fnGetNonTerminal("more-Chapter").AddProduction(production);
            }

            // The range continuations, unlike the list continuation above, are added for every
            // parse type.
            production = CreateProduction(
                                  fnGetElement("range-separator"),
                                  fnGetElement("anchored-ending")
                                  );
            fnGetNonTerminal("more-Chapter").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("range-separator"),
                                  fnGetElement("Chapter-ending")
                                  );
            fnGetNonTerminal("more-Chapter").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("Chapter-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Chapter-cont")
                                  );
            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

            // A chapter start can go down to a paragraph: 3.5 gives start-field3 3 and
            // start-field4 5.
            production = CreateProduction(
                                  fnGetElement("X-Y-separator"),
                                  fnGetElement("Paragraph-asc")
                                  );
            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

            // Book prefix for chapter starts: start-field2 then a separator. desc-from-Paragraph
            // also uses it, as an optional part.
            production = CreateProduction(
                                  fnGetElement("start-Book-default"),
                                  fnGetElement("X-Y-separator")
                                  );
            fnGetNonTerminal("desc-from-Chapter").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("start-Chapter-default"),
                                  fnGetElement("Chapter-default-cont")
                                  );
            fnGetNonTerminal("Chapter-asc").AddProduction(production);

            // Chapter-range has two forms. The first is a bare chapter with an optional
            // more-Chapter tail: in 3-5, 3 goes to start-field3, and the dash and Chapter-ending
            // put 5 in end-field3. The second is a book prefix followed by Chapter-asc, as in
            // 2.3-4.7.
            production = CreateProduction(
                                  fnGetElement("start-Chapter-default"),
                                  fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("Chapter-range").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("desc-from-Chapter"),
                                  fnGetElement("Chapter-asc")
                                  );
            fnGetNonTerminal("Chapter-range").AddProduction(production);

            // A book-level list item is either a title-led range or a bare book range.
            production = CreateProduction(
                                fnGetElement("anchored-range")
                                );
            fnGetNonTerminal("next-Book").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Book-range")
                                );
            fnGetNonTerminal("next-Book").AddProduction(production);

            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                                        fnGetElement("list-separator"),
                                        fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
                                        );
                fnGetNonTerminal("more-Book-ending").AddProduction(production);
            }

            production = CreateProduction(
                                  fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("more-Book-ending").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("Book-ending-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Book-ending-cont")
                                  );
            fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);

            // A book end can go down to a chapter end and from there to a paragraph end, so an end
            // of 4.7.9 fits here as well.
            production = CreateProduction(
                                  fnGetElement("X-Y-separator"),
                                  fnGetElement("Chapter-ending-asc")
                                  );
            fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);

            // The book end proper. Book-ending, defined next, offers only this form, and the
            // title-led fallback comes through more-Book.
            production = CreateProduction(
                                  fnGetElement("end-Book-default"),
                                  fnGetElement("Book-default-ending-cont")
                                  );
            fnGetNonTerminal("Book-ending-asc").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Book-ending-asc")
                                  );
            fnGetNonTerminal("Book-ending").AddProduction(production);

            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                                      fnGetElement("list-separator"),
                                      fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
                                      );
                fnGetNonTerminal("more-Book").AddProduction(production);
            }

            // A book range can end at a title-led reference or at another book end, for example
            // 2-4 with 2 in start-field2 and 4 in end-field2.
            production = CreateProduction(
                                  fnGetElement("range-separator"),
                                  fnGetElement("anchored-ending")
                                  );
            fnGetNonTerminal("more-Book").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("range-separator"),
                                  fnGetElement("Book-ending")
                                  );
            fnGetNonTerminal("more-Book").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("Book-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Book-cont")
                                  );
            fnGetNonTerminal("Book-default-cont").AddProduction(production);

            // A book start can go down through Chapter-asc and from there into Paragraph-asc.
            // Book-asc alone therefore covers starts such as 2, 2.3 and 2.3.5.
            production = CreateProduction(
                                  fnGetElement("X-Y-separator"),
                                  fnGetElement("Chapter-asc")
                                  );
            fnGetNonTerminal("Book-default-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("start-Book-default"),
                                  fnGetElement("Book-default-cont")
                                  );
            fnGetNonTerminal("Book-asc").AddProduction(production);

            // Book-range has no prefix form, unlike Chapter-range and Paragraph-range, because no
            // numbered level lies above book.
            production = CreateProduction(
                                  fnGetElement("Book-asc")
                                  );
            fnGetNonTerminal("Book-range").AddProduction(production);

            // Only title-led ranges may follow a list separator at the work level.
            production = CreateProduction(
                                fnGetElement("anchored-range")
                                );
            fnGetNonTerminal("next-Work").AddProduction(production);

            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                                        fnGetElement("list-separator"),
                                        fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
                                        );
                fnGetNonTerminal("more-Work-ending").AddProduction(production);
            }

            production = CreateProduction(
                                  fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                                  );
            fnGetNonTerminal("more-Work-ending").AddProduction(production);

            // Same nullable overload and arguments as for the ambiguous-work continuations. When
            // it returns null, Work-ending-cont has no production.
            production = CreateProduction(
                                  parseType,
                                  null,
                                  0,
                                  null,
                                  fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty)
                                  );
            if (production != null)
            {
                fnGetNonTerminal("Work-ending-cont").AddProduction(production);
            }

            production = CreateProduction(
                                fnGetElement("Work-ending-cont")
                                );
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            // After a work title at a range end, X-YWord-separator leads into a book end, which
            // can go down to chapter and paragraph.
            production = CreateProduction(
                                  fnGetElement("X-YWord-separator"),
                                  fnGetElement("Book-ending-asc")
                                  );
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("end-Work-default"),
                                  fnGetElement("Work-default-ending-cont")
                                  );
            fnGetNonTerminal("Work-ending-asc").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Work-ending-asc")
                                  );
            fnGetNonTerminal("Work-ending").AddProduction(production);

            if (parseType != ParseType.Bible)
            {
                production = CreateProduction(
                                        fnGetElement("list-separator"),
                                        fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
                                        );
                fnGetNonTerminal("more-Work").AddProduction(production);
            }

            production = CreateProduction(
                                  fnGetElement("range-separator"),
                                  fnGetElement("anchored-ending")
                                  );
            fnGetNonTerminal("more-Work").AddProduction(production);

            // When this returns null, Work-cont has no production, so Work-default-cont can only
            // step down into a book.
            production = CreateProduction(
                                  parseType,
                                  null,
                                  0,
                                  null,
                                  fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty)
                                  );
            if (production != null)
            {
                fnGetNonTerminal("Work-cont").AddProduction(production);
            }

            production = CreateProduction(
                                fnGetElement("Work-cont")
                                );
            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            // After a work title, X-YWord-separator and then Book-asc reach the book, chapter and
            // paragraph starts, for example a title, a space and 2.3.5.
            production = CreateProduction(
                                  fnGetElement("X-YWord-separator"),
                                  fnGetElement("Book-asc")
                                  );
            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("start-Work-default"),
                                  fnGetElement("Work-default-cont")
                                  );
            fnGetNonTerminal("Work-asc").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Work-asc")
                                );
            fnGetNonTerminal("Work-range").AddProduction(production);

            // An author end has no continuation of its own. The author must be followed by an
            // ambiguous-work or work end, which carries the end-field1 title.
            production = CreateProduction(
                                  fnGetElement("X-YWord-separator"),
                                  fnGetElement("AmbiguousWork-ending-asc")
                                  );
            fnGetNonTerminal("Author-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("X-YWord-separator"),
                                  fnGetElement("Work-ending-asc")
                                  );
            fnGetNonTerminal("Author-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("Author-default"),
                                  fnGetElement("Author-default-ending-cont")
                                  );
            fnGetNonTerminal("Author-ending-asc").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Author-ending-asc")
                                );
            fnGetNonTerminal("Author-ending").AddProduction(production);

            // Same requirement on the start side: after the author, an ambiguous-work or work
            // start must follow, so a lone author name never forms an Author-range.
            production = CreateProduction(
                                  fnGetElement("X-YWord-separator"),
                                  fnGetElement("AmbiguousWork-asc")
                                  );
            fnGetNonTerminal("Author-default-cont").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("X-YWord-separator"),
                                  fnGetElement("Work-asc")
                                  );
            fnGetNonTerminal("Author-default-cont").AddProduction(production);

            // The author title comes first and is not field-tagged. The fields are filled by the
            // work rules that follow it.
            production = CreateProduction(
                                  fnGetElement("Author-default"),
                                  fnGetElement("Author-default-cont")
                                  );
            fnGetNonTerminal("Author-asc").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("Author-asc")
                                );
            fnGetNonTerminal("Author-range").AddProduction(production);

            // detect gets an ambiguous-work range only if this overload, called here with 80 and
            // 80, returns a production for the current parse type. The external-anchored
            // alternative that follows is always added, so detect always has at least one
            // production.
            production = CreateProduction(
                                  parseType,
                                  80,
                                  80,
                                  null,
                                  fnGetElement("AmbiguousWork-range")
                                  );
            if (production != null)
            {
                fnGetNonTerminal("detect").AddProduction(production);
            }

            production = CreateProduction(
                                  fnGetElement("external-anchored-range")
                                  );
            fnGetNonTerminal("detect").AddProduction(production);

            // parse-none accepts exactly what detect accepts.
            production = CreateProduction(
                                fnGetElement("detect")
                                );
            fnGetNonTerminal("parse-none").AddProduction(production);

            // Unlike detect, parse-data-type adds AmbiguousWork-range with the plain
            // CreateProduction, so it has both title-led alternatives for every parse type.
            production = CreateProduction(
                                fnGetElement("external-anchored-range")
                                );
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            production = CreateProduction(
                                fnGetElement("AmbiguousWork-range")
                                );
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            // Level 0 accepts only title-led references: work or author ranges, and ambiguous-work
            // ranges.
            production = CreateProduction(
                                  fnGetElement("external-anchored-range")
                                  );
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("AmbiguousWork-range")
                                  );
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("parse-level0-anchors")
                                  );
            fnGetNonTerminal("parse-level0").AddProduction(production);

            // Each parse-levelN-anchors holds only the anchors of the level above, so every level
            // accepts the same title-led references. parse-level1 adds nothing more.
            production = CreateProduction(
                                  fnGetElement("parse-level0-anchors")
                                  );
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("parse-level1-anchors")
                                  );
            fnGetNonTerminal("parse-level1").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("parse-level1-anchors")
                                  );
            fnGetNonTerminal("parse-level2-anchors").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("parse-level2-anchors")
                                  );
            fnGetNonTerminal("parse-level2").AddProduction(production);

            // parse-level2 also accepts a bare book range. This comes in only through parse-level2
            // itself, not through the anchors chain, so level 3 and level 4 do not inherit it.
            production = CreateProduction(
                                  fnGetElement("Book-range")
                                  );
            fnGetNonTerminal("parse-level2").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("parse-level2-anchors")
                                  );
            fnGetNonTerminal("parse-level3-anchors").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("parse-level3-anchors")
                                  );
            fnGetNonTerminal("parse-level3").AddProduction(production);

            // parse-level3 adds a bare chapter range, including the form with a book prefix, but
            // not a bare book range.
            production = CreateProduction(
                                  fnGetElement("Chapter-range")
                                  );
            fnGetNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("parse-level3-anchors")
                                  );
            fnGetNonTerminal("parse-level4-anchors").AddProduction(production);

            production = CreateProduction(
                                  fnGetElement("parse-level4-anchors")
                                  );
            fnGetNonTerminal("parse-level4").AddProduction(production);

            // parse-level4 adds a bare paragraph range, with its optional chapter and book prefix,
            // on top of the shared title-led references.
            production = CreateProduction(
                                  fnGetElement("Paragraph-range")
                                  );
            fnGetNonTerminal("parse-level4").AddProduction(production);

            // The dictionary returned holds every fixed element, table, separator, level rule and
            // entry point under its name. It also holds non-terminals that were only ever looked
            // up, such as "undefined".
            return dictElements;
        }
    }
}
