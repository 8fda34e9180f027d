/*
 * Builds a grammar for parsing references, such as a work title followed by book and chapter
 * numbers, and returns it as a dictionary of named grammar elements for one culture and parse
 * type. The fixed terminals and title-table lookups are stored first. Nonterminals are then
 * fetched lazily by name and given their productions one at a time, so a rule can refer to a name
 * whose productions are added further down. Parsed values are tagged with the names in
 * StartHierarchy and EndHierarchy: works go to field1, books to field2 and chapters to field3.
 * Create constructs an instance and calls Initialize before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.With;

#pragma warning disable 1591 // Disable the missing XML comment.

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Adds no state of its own. What it contributes is the two field-name hierarchies and the
    /// production rules built in GenerateGrammar.
    /// </summary>
    public sealed class HilaryDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The name goes unchanged to the base constructor and no grammar is built here. A caller
        /// that uses this constructor directly does not get the Initialize call that Create
        /// performs.
        /// </summary>
        public HilaryDataType(string strName)
            : base(strName)
        {
        }
        /// <summary>
        /// Start-side field names, outermost level first. The grammar below tags work titles with
        /// start-field1, book numbers with start-field2 and chapter numbers with start-field3, so
        /// the array order follows work, book, chapter.
        /// </summary>
        protected override string[] StartHierarchy
        {
            // A new array is allocated on every read, so changing a returned array does not affect
            // what later reads see.
            get { return new[] { "start-field1", "start-field2", "start-field3" }; }
        }
        /// <summary>
        /// Mirror of StartHierarchy for the close of a range. In a chapter range such as 3.4-3.7,
        /// the second 3 becomes end-field2 and the 7 becomes end-field3.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2", "end-field3" }; }
        }
        /// <summary>
        /// Factory that returns the new instance typed as DataType, only after it has been
        /// initialized.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            HilaryDataType hilaryDataType = new HilaryDataType(strName);
            // Initialize is inherited from the base class. Create is the path that guarantees it
            // runs before anyone receives the instance.
            hilaryDataType.Initialize();
            return hilaryDataType;
        }
        /// <summary>
        /// Builds the whole grammar for one culture and parse type. The culture and parse type flow
        /// into MatchString, the title-table helpers and the parseType overload of
        /// CreateProduction. parseType also decides here whether list continuations exist at all.
        /// Nothing is cached: every call allocates new elements and a new dictionary.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Globalization.Culture culture, ParseType parseType)
        {
            // Serves both as the working symbol table while rules are built and as the method's
            // return value.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Looks a name up and, when it is missing, supplies a new empty NonTerminal under that
            // name. This lets a rule mention something such as Book-ending-asc long before that
            // nonterminal's own productions are added, and each mention resolves through the same
            // dictionary entry.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)
                    );
            // Uses an as-cast, so a name whose entry is not a NonTerminal yields null instead of
            // throwing. It is called only with names that are meant to receive productions.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
            
            // Dictionary.Add throws when a key is already present. The fixed elements are
            // therefore stored here, before any fnGetElement lookup of the same names further
            // down.
            dictElements.Add("ws", Whitespace);
            // Roman and arabic numbers from the base class are reused below as the alternatives
            // for both book and chapter values, on the start side and the end side alike.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // long-arabic is a three-part sequence: a digit terminal, a culture-matched comma, and
            // a second digit terminal. Its Original text is the Original text of all three parts
            // joined in order.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                                                      (list) => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                                      {
                                                          // The value is the first part times 1000 plus the
                                                          // third part; list[1] is the comma and is skipped.
                                                          // For 12,345 the terminals parse to 12 and 345 with
                                                          // int.Parse, so NumericValue is 12 * 1000 + 345 =
                                                          // 12345.
                                                          NumberStyle = NumberStyle.Arabic,
                                                          NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
                                                      },
                                                      new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                                                                        {
                                                                                            NumberStyle = NumberStyle.Arabic,
                                                                                            NumericValue = int.Parse(str)
                                                                                        }, str => System.Text.RegularExpressions.Regex.IsMatch(str, @"[0-9]{1,2}")),
                                                      MatchString(",", culture, parseType),
                                                      new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                                                                        {
                                                                                            NumberStyle = NumberStyle.Arabic,
                                                                                            NumericValue = int.Parse(str)
                                                                                        }, str => System.Text.RegularExpressions.Regex.IsMatch(str, @"[0-9]{3}"))))));
            // Author names are matched by ValuesFromTitleTable. Below, this element is used as
            // Author-default with no AsField transform, so an author match sets no start or end
            // field.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            // work-table and ambiguouswork-table get the same extra arguments but come from
            // different helpers. The first feeds the Work rules, which are grouped with Author as
            // external anchors. The second feeds the AmbiguousWork rules, which form the internal
            // anchors.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", "2", "4"));
            dictElements.Add("ambiguouswork-table", SpecificValuesFromTitleTable(culture, parseType, "ambiguouswork-table", "work", "2", "4"));

            // Dash, period and colon each allow optional whitespace on both sides, and an omitted
            // whitespace contributes GrammarParsingResult.Empty. The dash is matched with the
            // Unicode class \p{Pd}, so any dash-punctuation character, such as a hyphen or an en
            // dash, is accepted.
            var production = CreateProduction(
                                              fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                              MatchRegex(@"\p{Pd}"),
                                              fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                             );
            fnGetNonTerminal("dash").AddProduction(production);
            production = CreateProduction(
                                            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                            MatchString(".", culture, parseType),
                                            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                         );
            fnGetNonTerminal("period").AddProduction(production);
            production = CreateProduction(
                                            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                            MatchString(":", culture, parseType),
                                            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                         );
            fnGetNonTerminal("colon").AddProduction(production);
            // In the semicolon and comma rules the trailing whitespace is not wrapped in
            // AsOptional, unlike the leading whitespace and unlike the dash, period and colon
            // rules.
            production = CreateProduction(
                                          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(";", culture, parseType),
                                          fnGetElement("ws")
                                         );
            fnGetNonTerminal("semicolon-ws").AddProduction(production);
            production = CreateProduction(
                                          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(",", culture, parseType),
                                          fnGetElement("ws")
                                         );
            fnGetNonTerminal("comma-ws").AddProduction(production);
            ////////////////////////////// Chapters //////////////////////////////
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);
            ////////////////////////////// Books //////////////////////////////
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Book-default").AddProduction(production);
            ////////////////////////////// AmbiguousWork //////////////////////////////
            production = CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-AmbiguousWork-default").AddProduction(production);
            production = CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-AmbiguousWork-default").AddProduction(production);
            ////////////////////////////// Work //////////////////////////////
            production = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Work-default").AddProduction(production);
            production = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Work-default").AddProduction(production);
            ////////////////////////////// Author //////////////////////////////
            production = CreateProduction(fnGetElement("author-table"));
            fnGetNonTerminal("Author-default").AddProduction(production);
            ////////////////////////////// Generic //////////////////////////////
            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("ws"));
            // X-Y-separator splits a book from its chapter and accepts whitespace, comma, colon or
            // period, so 3.4, 3:4 and 3 4 each divide into book 3 and chapter 4.
            // X-YWord-separator, used after a title or author, keeps only the whitespace and comma
            // forms.
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);
            ////////////////////////////// AmbiguousWork //////////////////////////////
            production = CreateProduction(fnGetElement("AmbiguousWork-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);
            ////////////////////////////// Work //////////////////////////////
            production = CreateProduction(fnGetElement("Work-ending"));
            // Both Work-ending and Author-ending count as external endings, so a range can close
            // by naming a title again, with or without an author.
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);
            ////////////////////////////// AmbiguousWork Parsing //////////////////////////////
            ////////////////////////////// AmbiguousWork //////////////////////////////
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-AmbiguousWork").AddProduction(production);
            // List continuations are added only when parseType is not Absolute. An Absolute parse
            // therefore cannot use a comma or semicolon to introduce a further list item.
            if (parseType != ParseType.Absolute)
            {
                production = CreateProduction(fnGetElement("list-separator"),
                                              fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-AmbiguousWork-ending").AddProduction(production);
            }
            // AsOptional lets this alternative succeed with GrammarParsingResult.Empty. This gives
            // more-AmbiguousWork-ending a production in every parse type, including when the list
            // alternative above was skipped for Absolute.
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-AmbiguousWork-ending").AddProduction(production);
            // This overload takes parseType plus extra arguments and may return null. In that case
            // AmbiguousWork-ending-cont gets no production from this call, and the null check
            // keeps null out of AddProduction.
            production = CreateProduction(
                                          parseType,
                                          null,
                                          0,
                                          null,
                                          fnGetElement("more-AmbiguousWork-ending").AsOptional(GrammarParsingResult.Empty)
                                         );
            if (production != null)
                fnGetNonTerminal("AmbiguousWork-ending-cont").AddProduction(production);
            // Two alternatives: stop through AmbiguousWork-ending-cont, or pass a word separator
            // and continue into a book ending.
            production = CreateProduction(fnGetElement("AmbiguousWork-ending-cont"));
            fnGetNonTerminal("AmbiguousWork-default-ending-cont").AddProduction(production);
            // Descending into Book-ending-asc lets a range end read a title followed by numbers.
            // The number after the title is parsed by end-Book-default as end-field2.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc"));
            fnGetNonTerminal("AmbiguousWork-default-ending-cont").AddProduction(production);
            // The title is tagged end-field1 before any lower level is parsed, because the start
            // element of this sequence is end-AmbiguousWork-default.
            production = CreateProduction(fnGetElement("end-AmbiguousWork-default"), fnGetElement("AmbiguousWork-default-ending-cont"));
            fnGetNonTerminal("AmbiguousWork-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-ending-asc"));
            fnGetNonTerminal("AmbiguousWork-ending").AddProduction(production);
            if (parseType != ParseType.Absolute)
            {
                production = CreateProduction(fnGetElement("list-separator"),
                                              fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-AmbiguousWork").AddProduction(production);
            }
            // A range that starts at an ambiguous work may end only at another anchored ending,
            // meaning a new titled reference. Chapter and Book also offer a bare-number range end;
            // this level does not.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-AmbiguousWork").AddProduction(production);
            production = CreateProduction(
                                          parseType,
                                          null,
                                          0,
                                          null,
                                          fnGetElement("more-AmbiguousWork").AsOptional(GrammarParsingResult.Empty)
                                         );
            if (production != null)
                fnGetNonTerminal("AmbiguousWork-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-cont"));
            fnGetNonTerminal("AmbiguousWork-default-cont").AddProduction(production);
            // When the title is followed by numbers, parsing is handed to Book-asc, so the numbers
            // are read as book and then chapter under the same title.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc"));
            fnGetNonTerminal("AmbiguousWork-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-AmbiguousWork-default"), fnGetElement("AmbiguousWork-default-cont"));
            fnGetNonTerminal("AmbiguousWork-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-asc"));
            fnGetNonTerminal("AmbiguousWork-range").AddProduction(production);
            ////////////////////////////// Chapter //////////////////////////////
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);
            if (parseType != ParseType.Absolute)
            {
                production = CreateProduction(fnGetElement("list-separator"),
                                              fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            // Unlike the Work and AmbiguousWork blocks, Chapter-ending-cont is built with the
            // plain overload and added without a null check, so it always receives this
            // production.
            production = CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-ending-cont"));
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);
            // desc-from-Chapter-ending lets a chapter range end restate the book. In 3.4-3.7 the
            // second 3 becomes end-field2 through end-Book-default and the 7 becomes end-field3.
            // Because the prefix is optional, in 3.4-7 the ending tags only the 7, as end-field3.
            production = CreateProduction(fnGetElement("end-Book-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
            fnGetNonTerminal("Chapter-ending-asc").AddProduction(production);
            // With anchored-ending as an alternative, a chapter range may also end at a new titled
            // reference.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);
            if (parseType != ParseType.Absolute)
            {
                production = CreateProduction(fnGetElement("list-separator"),
                                              fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Chapter").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
            fnGetNonTerminal("more-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-cont"));
            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);
            // desc-from-Chapter gives a bare Chapter-range an optional leading book. 3.4 parses as
            // start-field2 = 3 and start-field3 = 4, while 4 alone sets only start-field3.
            production = CreateProduction(fnGetElement("start-Book-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
            fnGetNonTerminal("Chapter-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Chapter-range").AddProduction(production);
            ////////////////////////////// Book //////////////////////////////
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Book").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-range"));
            fnGetNonTerminal("next-Book").AddProduction(production);
            if (parseType != ParseType.Absolute)
            {
                production = CreateProduction(fnGetElement("list-separator"),
                                              fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Book-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Book-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Book-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-ending-cont"));
            fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);
            // A book range end may descend into a chapter ending. 2-3.1 parses as start-field2 =
            // 2, then through more-Book and Book-ending as end-field2 = 3 and end-field3 = 1.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Book-default"), fnGetElement("Book-default-ending-cont"));
            // end-Book-default reads the book number first. Book-default-ending-cont then either
            // stops or adds a chapter ending after an X-Y-separator.
            fnGetNonTerminal("Book-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-ending-asc"));
            fnGetNonTerminal("Book-ending").AddProduction(production);
            if (parseType != ParseType.Absolute)
            {
                production = CreateProduction(fnGetElement("list-separator"),
                                              fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Book").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Book").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("Book-ending"));
            fnGetNonTerminal("more-Book").AddProduction(production);
            production = CreateProduction(fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Book-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-cont"));
            fnGetNonTerminal("Book-default-cont").AddProduction(production);
            // Once a start book is followed by a chapter, any range continuation is handled by the
            // Chapter rules. 2.5-7 reaches more-Chapter, not more-Book, because Book-cont is the
            // only path to more-Book.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Book-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Book-default"), fnGetElement("Book-default-cont"));
            fnGetNonTerminal("Book-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-asc"));
            // Book-range has one alternative and is referenced by next-Book and by parse-level2.
            fnGetNonTerminal("Book-range").AddProduction(production);
            ////////////////////////////// Work //////////////////////////////
            production = CreateProduction(fnGetElement("anchored-range"));
            // next-Work has only the anchored-range alternative. A list item after a work must
            // therefore start with a new title, whereas Book and Chapter lists also accept bare
            // numbers.
            fnGetNonTerminal("next-Work").AddProduction(production);
            if (parseType != ParseType.Absolute)
            {
                production = CreateProduction(fnGetElement("list-separator"),
                                              fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Work-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Work-ending").AddProduction(production);
            // As in the AmbiguousWork block, the parseType overload may return null, and
            // Work-ending-cont then receives no production from this call.
            production = CreateProduction(
                                          parseType,
                                          null,
                                          0,
                                          null,
                                          fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty)
                                         );
            if (production != null)
                fnGetNonTerminal("Work-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-ending-cont"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont"));
            fnGetNonTerminal("Work-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-ending-asc"));
            fnGetNonTerminal("Work-ending").AddProduction(production);
            if (parseType != ParseType.Absolute)
            {
                production = CreateProduction(fnGetElement("list-separator"),
                                              fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Work").AddProduction(production);
            }
            // A work range ends only at another anchored ending, never at a bare number.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Work").AddProduction(production);
            production = CreateProduction(
                                          parseType,
                                          null,
                                          0,
                                          null,
                                          fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty)
                                         );
            if (production != null)
                fnGetNonTerminal("Work-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-cont"));
            fnGetNonTerminal("Work-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc"));
            fnGetNonTerminal("Work-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Work-default"), fnGetElement("Work-default-cont"));
            fnGetNonTerminal("Work-asc").AddProduction(production);
            // Work-range is reached only through external-anchored-range.
            production = CreateProduction(fnGetElement("Work-asc"));
            fnGetNonTerminal("Work-range").AddProduction(production);
            ////////////////////////////// Author //////////////////////////////
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("AmbiguousWork-ending-asc"));
            fnGetNonTerminal("Author-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-ending-asc"));
            fnGetNonTerminal("Author-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-ending-cont"));
            fnGetNonTerminal("Author-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-ending-asc"));
            fnGetNonTerminal("Author-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("AmbiguousWork-asc"));
            fnGetNonTerminal("Author-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-asc"));
            fnGetNonTerminal("Author-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-cont"));
            fnGetNonTerminal("Author-asc").AddProduction(production);
            // Author-range sits beside Work-range under external-anchored-range.
            production = CreateProduction(fnGetElement("Author-asc"));
            fnGetNonTerminal("Author-range").AddProduction(production);
            ////////////////////////////// Generic //////////////////////////////
            production = CreateProduction(
                                          parseType,
                                          80,
                                          80,
                                          null,
                                          fnGetElement("AmbiguousWork-range")
                                         );
            if (production != null)
                fnGetNonTerminal("detect").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(production);
            // parse-none goes through detect. parse-data-type instead lists the external and
            // ambiguous ranges directly, without that overload.
            production = CreateProduction(fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("AmbiguousWork-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);
            // Each parse-levelN-anchors wraps the previous level's anchors, so every level accepts
            // all titled references. parse-level2 also accepts a bare Book-range and parse-level3
            // a bare Chapter-range. Since parse-level3 builds on parse-level2-anchors rather than
            // on parse-level2, a bare Book-range is not among parse-level3's alternatives.
            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level1").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level2").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-range"));
            fnGetNonTerminal("parse-level2").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level3").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("parse-level3").AddProduction(production);
            // The caller receives every element created in this method, keyed by the names used
            // above.
            return dictElements;
        }
    }
}
