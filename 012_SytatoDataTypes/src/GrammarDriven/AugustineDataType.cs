/*
 * Defines a grammar-driven data type that recognises references built from an optional author, a
 * work title, and book, chapter and paragraph values, joined into ranges and lists.
 * GenerateGrammar builds the whole grammar as a dictionary from rule names to production elements.
 * Base-supplied and title-table elements are registered first, then punctuation, then one group of
 * rules per level from Paragraph up to Author, and finally the top-level entry rules. Each level
 * value is tagged with a start-fieldN or end-fieldN name, and those same names make up
 * StartHierarchy and EndHierarchy. Rules refer to one another by name, so a rule can be used
 * before its productions are added.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Sytato.DataTypes;
    using Sytato.DataTypes.Grammar;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.With;
    using Antlr.Runtime;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Sealed. All grammar detail lives in GenerateGrammar and the two hierarchy overrides;
    /// everything else comes from GrammarDrivenDataTypeBase.
    /// </summary>
    public sealed class AugustineDataType : GrammarDrivenDataTypeBase
    {
        #region Constructors
        /// <summary>
        /// Only forwards the name to the base constructor. Create pairs construction with the
        /// Initialize call.
        /// </summary>
        public AugustineDataType(string strName)
            : base(strName)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Start field names ordered field1 to field4. GenerateGrammar tags Work, Book, Chapter and
        /// Paragraph start values with these, in that order. A fresh array is returned on each get,
        /// so a caller that changes it does not affect later reads.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };
            }
        }
        /// <summary>
        /// End-of-range counterpart of StartHierarchy, using the end-fieldN names that the ending
        /// rules attach to Work, Book, Chapter and Paragraph values.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Factory that builds the type and returns it as a DataType only after Initialize has run
        /// on it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            AugustineDataType dataType = new AugustineDataType(strName);
            // Initialize runs on the fresh instance before any caller can reach it.
            dataType.Initialize();
            return dataType;
        }



        /// <summary>
        /// Builds the grammar for one culture and parse type and returns every rule keyed by its
        /// name. culture and parseType are passed on to MatchString and ValuesFromTitleTable.
        /// parseType also decides whether the list productions are added at each level.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Single shared registry. Raw elements go in with Add, and every other rule is fetched
            // or created through fnGetElement, so all references to one name share one instance.
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element for a name, creating an empty NonTerminal when the name is new.
            // This lets a rule be referenced before its own productions are added. For example,
            // Work-ending is used in the anchored-ending section long before the Work section
            // fills it in.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

            // Casts with as, so it yields null for a name whose registered element is not a
            // NonTerminal. It is applied only to names that fnGetElement creates as nonterminals,
            // never to the raw elements added below.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            #region The "raw" elements

            #region Regular expressions
            // Raw elements must be added before any fnGetElement call uses their names. Otherwise
            // a placeholder NonTerminal would already hold the key, and Dictionary.Add would throw
            // ArgumentException.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // A number with a comma group separator, built as its own NonTerminal with one
            // three-part production: a short digit run, a comma matched for the culture, and a
            // three-digit run.
            dictElements.Add("long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    // Original joins the Original text of all three parts, while the value ignores
                    // the comma at index 1. For 12,345 the parts are 12, the comma and 345, so
                    // Original is 12,345 and NumericValue is 12 * 1000 + 345 = 12345.
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    },
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}"))));
                }));
            // Title tables for authors, works and prefaces. In each call the third argument
            // repeats the registry key.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));
            dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType, "preface-table", "preface"));
            #endregion
            #region Terminal elements
            #region New NonTerminal Construct
            // Punctuation rules allow optional whitespace on each side of the mark, and the
            // optional parts yield GrammarParsingResult.Empty when absent. The pattern \p{Pd}
            // matches any Unicode dash punctuation character, so both a hyphen and an en dash
            // separate ranges.
            Production<string, GrammarParsingResult> production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("dash").AddProduction(production);
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("period").AddProduction(production);
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("colon").AddProduction(production);
            // Unlike dash, period and colon, the semicolon and comma rules use ws after the mark
            // without AsOptional.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
            fnGetNonTerminal("semicolon-ws").AddProduction(production);
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
            fnGetNonTerminal("comma-ws").AddProduction(production);
            // Level values get field names through AsField. Paragraph uses field4 and accepts only
            // arabic numbers.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNonTerminal("end-Paragraph-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNonTerminal("start-Paragraph-default").AddProduction(production);
            // end-Chapter-default gets four alternatives tagged end-field3: upper roman, lower
            // roman, arabic, or a preface-table entry. start-Chapter-default below repeats them
            // with start-field3.
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);
            production = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);
            // Book repeats the same four alternatives, on end-field2 and start-field2.
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Book-default").AddProduction(production);
            production = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Book-default").AddProduction(production);
            // Work values come only from work-table and use field1.
            production = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Work-default").AddProduction(production);
            production = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Work-default").AddProduction(production);
            // Author values come from author-table with no Transform, so no field name is attached
            // to them and they appear in neither hierarchy.
            production = CreateProduction(fnGetElement("author-table"));
            fnGetNonTerminal("Author-default").AddProduction(production);
            #endregion

            // list-separator (semicolon or comma) joins list items. range-separator (dash) joins
            // the start and end of a range.
            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(production);
            // X-Y-separator divides two levels inside one reference. It accepts whitespace, a
            // comma, a colon or a period, so 2.3 and 2:3 both split Book 2 from Chapter 3.
            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            // X-YWord-separator follows a work or author name and accepts only whitespace or a
            // comma, never a colon or a period.
            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            #region Anchored-Ending nonterminals
            // Work-ending and Author-ending are forward references here. The Work and Author
            // sections later add productions to these same instances.
            production = CreateProduction(fnGetElement("Work-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);
            #endregion

            #region Anchored-Range nonterminals
            // external-anchored-range covers the forms that begin with a work or an author. Every
            // top-level rule at the end reaches it.
            production = CreateProduction(fnGetElement("Work-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);
            #endregion

            #region Anchored nonterminals
            // anchored-ending and anchored-range each gather the internal- and external- rules
            // under one name. Each level's more-X and next-X rules accept them, so a list or range
            // can switch to a fully named reference.
            production = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);
            #endregion

            #region next-Paragraph nonterminals
            // next-Paragraph is what may follow a list separator in a paragraph list: either an
            // anchored reference or a plain Paragraph-range.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Paragraph").AddProduction(production);
            production = CreateProduction(fnGetElement("Paragraph-range"));
            fnGetNonTerminal("next-Paragraph").AddProduction(production);
            #endregion

            #region Paragraph nonterminals

            // For ParseType.Short the list continuation is skipped, here and at every other level,
            // leaving only single references and dash ranges.
            if (parseType != ParseType.Short)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);
            }
            // more-Paragraph-ending also accepts undefined wrapped in AsOptional, so it has an
            // alternative that yields Empty.
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Paragraph-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Paragraph-ending-cont"));
            fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(production);
            // desc-from-Paragraph-ending supplies the coarser end values in front of an ending
            // paragraph: an optional book ending, then a chapter ending, each followed by
            // X-Y-separator.
            production = CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Chapter-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Paragraph-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Paragraph-default"), fnGetElement("Paragraph-default-ending-cont"));
            fnGetNonTerminal("Paragraph-ending-asc").AddProduction(production);
            // Paragraph-ending has two forms: an anchored ending, or an end paragraph with
            // optional end chapter and book in front. For 2.3.12-4.1, the part after the dash
            // takes 4 as end-field3, the period, then 1 as end-field4.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Paragraph-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Paragraph-ending-asc"));
            fnGetNonTerminal("Paragraph-ending").AddProduction(production);
            if (parseType != ParseType.Short)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Paragraph").AddProduction(production);
            }
            // After a dash, a paragraph range may end with either an anchored ending or a
            // Paragraph-ending.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Paragraph").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("Paragraph-ending"));
            fnGetNonTerminal("more-Paragraph").AddProduction(production);
            production = CreateProduction(fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Paragraph-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Paragraph-cont"));
            fnGetNonTerminal("Paragraph-default-cont").AddProduction(production);
            // desc-from-Paragraph carries the start values above a paragraph: an optional book
            // from desc-from-Chapter, then a chapter, each closed by X-Y-separator.
            production = CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Chapter-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Paragraph").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Paragraph-default"), fnGetElement("Paragraph-default-cont"));
            fnGetNonTerminal("Paragraph-asc").AddProduction(production);
            // Traced on 2.3.12: desc-from-Chapter takes 2 as start-field2 plus the period,
            // desc-from-Paragraph adds 3 as start-field3 plus the next period, and Paragraph-asc
            // takes 12 as start-field4 before the optional continuation.
            production = CreateProduction(fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty), fnGetElement("Paragraph-asc"));
            fnGetNonTerminal("Paragraph-range").AddProduction(production);
            #endregion

            #region next-Chapter nonterminals
            // next-Chapter mirrors next-Paragraph: either an anchored reference or a plain
            // Chapter-range.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);
            #endregion

            #region Chapter nonterminals
            if (parseType != ParseType.Short)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-ending-cont"));
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);
            // The second alternative lets a chapter ending descend into a paragraph ending after
            // X-Y-separator.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Paragraph-ending-asc"));
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Book-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
            fnGetNonTerminal("Chapter-ending-asc").AddProduction(production);
            // Chapter-ending has three forms: anchored; a bare end chapter with optional further
            // endings; or one that must start with an end book from desc-from-Chapter-ending,
            // followed by Chapter-ending-asc.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Chapter-ending"), fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);
            if (parseType != ParseType.Short)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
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
            // The second alternative descends into Paragraph-asc after X-Y-separator, so a chapter
            // can carry a paragraph start.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Paragraph-asc"));
            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Book-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
            fnGetNonTerminal("Chapter-asc").AddProduction(production);
            // Chapter-range takes either a bare chapter with an optional more-Chapter, or a book
            // prefix followed by Chapter-asc. Chapter-asc, and with it any paragraph below a
            // chapter, is reached only in the second form. In that form, 2.3.12 gives start-field2
            // = 2, start-field3 = 3 and start-field4 = 12.
            production = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-range").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Chapter"), fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Chapter-range").AddProduction(production);
            #endregion

            #region next-Book nonterminals
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Book").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-range"));
            fnGetNonTerminal("next-Book").AddProduction(production);
            #endregion

            #region Book nonterminals
            // The Book rules mirror the Chapter ones, except that Book-ending and Book-range each
            // have only their -asc form.
            if (parseType != ParseType.Short)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Book-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Book-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Book-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-ending-cont"));
            fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);
            // A book ending can continue into a chapter ending, which in turn can reach a
            // paragraph ending.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Book-default"), fnGetElement("Book-default-ending-cont"));
            fnGetNonTerminal("Book-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-ending-asc"));
            fnGetNonTerminal("Book-ending").AddProduction(production);
            if (parseType != ParseType.Short)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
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
            // Book-asc descends to Chapter-asc after X-Y-separator, so a book range such as 2.3.12
            // sets start-field2, start-field3 and start-field4.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Book-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Book-default"), fnGetElement("Book-default-cont"));
            fnGetNonTerminal("Book-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Book-asc"));
            fnGetNonTerminal("Book-range").AddProduction(production);
            #endregion

            #region next-Work nonterminals
            // next-Work has only the anchored form, so after a list separator in a work range
            // another named reference must follow.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Work").AddProduction(production);
            #endregion

            #region Work nonterminals
            if (parseType != ParseType.Short)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Work-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Work-ending").AddProduction(production);
            // This CreateProduction overload takes the parse type and may return null. The check
            // handles that case by adding nothing to Work-ending-cont.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Work-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-ending-cont"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);
            // After a work name, the ending descends through X-YWord-separator rather than
            // X-Y-separator, so only whitespace or a comma can sit between the title and the book
            // value.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont"));
            fnGetNonTerminal("Work-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-ending-asc"));
            fnGetNonTerminal("Work-ending").AddProduction(production);
            if (parseType != ParseType.Short)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Work").AddProduction(production);
            }
            // more-Work gets its range production only through anchored-ending. Unlike the lower
            // levels, it has no range-separator plus Work-ending pair.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Work").AddProduction(production);
            // Same nullable overload as for Work-ending-cont, here for Work-cont.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Work-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-cont"));
            fnGetNonTerminal("Work-default-cont").AddProduction(production);
            // Work-default-cont either stops at Work-cont or continues into Book-asc. A work-table
            // title followed by 2.3.12 therefore sets start-field1 through start-field4.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc"));
            fnGetNonTerminal("Work-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Work-default"), fnGetElement("Work-default-cont"));
            fnGetNonTerminal("Work-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Work-asc"));
            fnGetNonTerminal("Work-range").AddProduction(production);
            #endregion

            #region Author nonterminals
            // An author must be followed by a work. Author-default-ending-cont and
            // Author-default-cont each have one production, requiring X-YWord-separator and then a
            // work.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-ending-asc"));
            fnGetNonTerminal("Author-default-ending-cont").AddProduction(production);
            // Author-ending-asc and Author-asc both begin with Author-default, whose result
            // carries no field tag.
            production = CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-ending-cont"));
            fnGetNonTerminal("Author-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-ending-asc"));
            fnGetNonTerminal("Author-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-asc"));
            fnGetNonTerminal("Author-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-cont"));
            fnGetNonTerminal("Author-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Author-asc"));
            fnGetNonTerminal("Author-range").AddProduction(production);
            #endregion

            #region Top-Level
            // detect, parse-none and parse-data-type each accept only external-anchored-range,
            // meaning references that start with a work or an author.
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(production);
            production = CreateProduction(fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);
            // The levelN-anchors rules form a chain in which each produces only the previous one,
            // so every one of them resolves to external-anchored-range.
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
            // parse-level2 adds a bare Book-range. Each level builds on its own anchors rule
            // rather than on the previous level, so parse-level3 and parse-level4 do not accept a
            // bare Book-range.
            production = CreateProduction(fnGetElement("Book-range"));
            fnGetNonTerminal("parse-level2").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level3").AddProduction(production);
            // parse-level3 adds a bare Chapter-range on top of the anchored forms.
            production = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("parse-level3").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level4-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level4").AddProduction(production);
            // parse-level4 adds a bare Paragraph-range on top of the anchored forms.
            production = CreateProduction(fnGetElement("Paragraph-range"));
            fnGetNonTerminal("parse-level4").AddProduction(production);
            #endregion
            #endregion
            #endregion

            // The dictionary holds the raw elements and every rule created through the lookup
            // helpers, and no start symbol is chosen here.
            return dictElements;
        }





        #endregion
    }
}
