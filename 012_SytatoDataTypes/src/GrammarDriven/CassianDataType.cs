/*
 * Builds a parser grammar for references with up to four nested levels: Work, Book, Chapter and
 * Paragraph. Each matched value is tagged with one of the start-field1..4 or end-field1..4 names
 * that the two hierarchy overrides list. GenerateGrammar first registers building blocks
 * (whitespace, roman, arabic and letter numbers, and title tables), then adds productions to
 * nonterminals that are created on first mention, so a rule may name a nonterminal before that
 * nonterminal's own rules are written. Each level has a start rule, a continuation that can
 * descend through a separator into the next lower level, and an optional range end or list
 * continuation, and list continuations are left out when parseType is VerifyString. The returned
 * dictionary holds every named element, including the parse-level entry points added at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed data type whose parsing comes entirely from the grammar built in GenerateGrammar and
    /// the field hierarchy it reports to the base class.
    /// </summary>
    public sealed class CassianDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Only forwards the name; a usable instance also needs Initialize, which Create calls.
        /// </summary>
        public CassianDataType(String strName) :
            base(strName)
        { }

        #region GrammarDrivenDataTypeBase overrides
        /// <summary>
        /// Field names run from outermost to innermost: field1 is filled by the work-table rules,
        /// field2 by Book, field3 by Chapter and field4 by Paragraph, matching the AsField tags
        /// below. A new array is built on each read, so no caller can alter a shared one.
        /// </summary>
        protected override String[] StartHierarchy { get { return new String[] { "start-field1", "start-field2", "start-field3", "start-field4" }; } }
        /// <summary>
        /// Same order as StartHierarchy, for the end of a range; renaming an entry here means
        /// renaming the matching AsField("end-fieldN") tags as well.
        /// </summary>
        protected override String[] EndHierarchy { get { return new String[] { "end-field1", "end-field2", "end-field3", "end-field4" }; } }
        #endregion

        /// <summary>
        /// Constructs the type and calls Initialize before returning it, so the caller never
        /// receives an instance that has not been initialized.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, String strName)
        {
            var result = new CassianDataType(strName);
            result.Initialize();
            return result;
        }

        /// <summary>
        /// Returns a map from rule name to production element for the given culture and parse type.
        /// Each AddProduction call adds one more alternative to a nonterminal, so a name that
        /// receives several calls accepts any of them. The attribute silences the analyzer's
        /// unused-local warning for result and production.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "result"), SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "production")]
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Holds both the fixed building blocks and every nonterminal, and is the value
            // returned at the end.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up and, on first use, stores a new empty NonTerminal under it; this is
            // how forward references such as next-Paragraph work before their rules exist.
            // fnFindNonTerminal below casts with as, so it must only be called with names that
            // hold a NonTerminal, because any other element type yields null.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)));

            // We need to explicity state the nonterminal's type so the result isn't cast to an IProductionElement<>
            // It fails otherwise b/c the base interface lacks the methods used during grammar generation
            Func<string, NonTerminal<string, GrammarParsingResult>> fnFindNonTerminal = (str =>
                fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);
            #region alphabet of building-blocks

            #region whitespace
            // These use Dictionary.Add, which throws on a duplicate key, so they must run before
            // any fnGetElement call with the same name; otherwise fnGetElement would already have
            // inserted a NonTerminal under that name.
            dictElements.Add("ws", Whitespace);
            #endregion
            #region _roman
            // Roman numerals serve as Chapter and Book numbers in the default rules below, with
            // the upper and lower forms added as separate alternatives.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            #endregion
            #region _arabic (includes the colon and period, needed to handle long-arabic values)
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // long-arabic accepts one or two digits, a culture-matched comma, then exactly three
            // digits, in the shape of thousands grouping.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                // The combining function joins the Original text of all three parts and computes
                // the value from the outer two. For "12,345" it gives 12 * 1000 + 345 = 12345;
                // index 1 is the comma, whose own result does not enter the number.
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
            // apply the arabic number rule to what's returned by the two productions
                    list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    },
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Int32.Parse(str)
                        },
                        str => Regex.IsMatch(str, "[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Int32.Parse(str)
                        },
                    str => Regex.IsMatch(str, "[0-9]{3}"))
                    ));
            }));
            #endregion
            #region _tabletables
            // Title tables supply the names that fill the Work field and the preface names that
            // the Chapter and Book defaults accept alongside numbers.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType,
                                                                        "work-table", "work"));

            dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType,
                                                                        "preface-table", "preface"));
            #endregion

            #region _punctuation
            // Reassigned for every rule below, and each value is handed to AddProduction before
            // the next assignment, so nothing depends on its previous content.
            Production<string, GrammarParsingResult> production;

            // A dash is any Unicode dash-punctuation character (\p{Pd}) with optional whitespace
            // on both sides, so "3-5" and "3 – 5" both separate a range.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchRegex(@"\p{Pd}"),
                                          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("dash").AddProduction(production);

            // Period and colon follow the same pattern, with optional whitespace on either side,
            // and are matched through MatchString using the culture and parse type.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(".", culture, parseType),
                                          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("period").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(":", culture, parseType),
                                          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("colon").AddProduction(production);

            // Unlike dash, period and colon, the semicolon and comma rules require whitespace
            // after the mark, so "3;4" does not match semicolon-ws while "3; 4" does.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(";", culture, parseType),
                                          fnGetElement("ws"));
            fnFindNonTerminal("semicolon-ws").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(",", culture, parseType),
                                          fnGetElement("ws"));
            fnFindNonTerminal("comma-ws").AddProduction(production);
            #endregion

            #region start/end-x-default
            // Each *-default rule wraps a number element in Transform(AsField(...)) so that the
            // matched value is tagged with its hierarchy field; Paragraph accepts only arabic
            // numbers, tagged as field4.
            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
            fnFindNonTerminal("end-Paragraph-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
            fnFindNonTerminal("start-Paragraph-default").AddProduction(production);

            // Chapter ends and starts (field3) accept upper roman, lower roman, arabic or a
            // preface-table entry, each as its own alternative.
            production = CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnFindNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnFindNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnFindNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field3")));
            fnFindNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnFindNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnFindNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnFindNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field3")));
            fnFindNonTerminal("start-Chapter-default").AddProduction(production);

            // Book (field2) takes the same four alternatives as Chapter, so a lone numeral fits
            // either level; which one applies depends on the rule that invokes it.
            production = CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnFindNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnFindNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnFindNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field2")));
            fnFindNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnFindNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnFindNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnFindNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field2")));
            fnFindNonTerminal("start-Book-default").AddProduction(production);

            // Work (field1) is matched only from the work table and never from a number.
            production = CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnFindNonTerminal("end-Work-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnFindNonTerminal("start-Work-default").AddProduction(production);
            #endregion

            #region separators
            // A list separator is "; " or ", ", while a range separator is a dash.
            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnFindNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("comma-ws"));
            fnFindNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("dash"));
            fnFindNonTerminal("range-separator").AddProduction(production);

            // X-Y-separator joins a higher level to the next lower one, as in "II 3", "II, 3",
            // "II:3" or "II.3". comma-ws appears here as well as in list-separator, so ", " can be
            // read either way.
            production = CreateProduction(fnGetElement("ws"));
            fnFindNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("comma-ws"));
            fnFindNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("colon"));
            fnFindNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("period"));
            fnFindNonTerminal("X-Y-separator").AddProduction(production);

            // Between a Work title and its Book, only whitespace or ", " is allowed; colon and
            // period are not.
            production = CreateProduction(fnGetElement("ws"));
            fnFindNonTerminal("X-YWord-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("comma-ws"));
            fnFindNonTerminal("X-YWord-separator").AddProduction(production);

            #endregion

            #region starts & ends
            // The external forms start from the Work level, so an external anchored reference
            // names its work title.
            production = CreateProduction(fnGetElement("Work-ending"));
            fnFindNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("Work-range"));
            fnFindNonTerminal("external-anchored-range").AddProduction(production);

            // anchored-ending and anchored-range each accept an internal or an external form, and
            // they are reached from every level, which makes the grammar recursive through
            // Work-range and Work-ending.
            production = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnFindNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("external-anchored-ending"));
            fnFindNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("internal-anchored-range"));
            fnFindNonTerminal("anchored-range").AddProduction(production);

            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnFindNonTerminal("anchored-range").AddProduction(production);


            // After a list separator, a paragraph-level item may be a full anchored reference or
            // just another paragraph range; outside VerifyString, for example, the "7" in "3:5, 7"
            // is read this way.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnFindNonTerminal("next-Paragraph").AddProduction(production);

            production = CreateProduction(fnGetElement("Paragraph-range"));
            fnFindNonTerminal("next-Paragraph").AddProduction(production);

            // Only add the next routine if 'parsing' the data, for validating the boundaries
            //  are the same, but retuning the order they are specified in the string
            if (parseType != ParseType.VerifyString)
            {
                // The next item's result goes through Transform(AsNext) instead of being tagged as
                // a field. In VerifyString mode this alternative is absent, so "3; 4" cannot be
                // accepted as a list.
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
                fnFindNonTerminal("more-Paragraph-ending").AddProduction(production);
            }

            // The other alternative is an optional 'undefined' element whose fallback is
            // GrammarParsingResult.Empty.
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("more-Paragraph-ending").AddProduction(production);

            // Wrapping more-Paragraph-ending as optional lets an ending stop right after its
            // number.
            production = CreateProduction(
                fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("Paragraph-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Paragraph-ending-cont"));
            fnFindNonTerminal("Paragraph-default-ending-cont").AddProduction(production);


            // This prefix lets a range end restate the higher levels, as in "II.3-III.4", where
            // "III" is the end-Chapter value and "." the separator. It requires a Chapter end and
            // an X-Y separator, and may be preceded by a Book end.
            production = CreateProduction(
                fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Chapter-default"),
                fnGetElement("X-Y-separator"));
            fnFindNonTerminal("desc-from-Paragraph-ending").AddProduction(production);

            // An end-field4 value followed by its optional continuation.
            production = CreateProduction(
                fnGetElement("end-Paragraph-default"),
                fnGetElement("Paragraph-default-ending-cont"));
            fnFindNonTerminal("Paragraph-ending-asc").AddProduction(production);

            // A paragraph ending is either a fully anchored reference or a paragraph number with
            // an optional higher-level prefix.
            production = CreateProduction(
                fnGetElement("anchored-ending"));
            fnFindNonTerminal("Paragraph-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Paragraph-ending-asc"));
            fnFindNonTerminal("Paragraph-ending").AddProduction(production);

            if (parseType != ParseType.VerifyString)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
                fnFindNonTerminal("more-Paragraph").AddProduction(production);
            }

            // After the dash, the end may be anchored or a paragraph ending; the list alternative
            // above exists only outside VerifyString.
            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnFindNonTerminal("more-Paragraph").AddProduction(production);

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Paragraph-ending"));
            fnFindNonTerminal("more-Paragraph").AddProduction(production);


            // Paragraph-cont is optional, so a single paragraph with nothing after it is accepted.
            production = CreateProduction(
                fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("Paragraph-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Paragraph-cont"));
            fnFindNonTerminal("Paragraph-default-cont").AddProduction(production);


            // Mirror of desc-from-Paragraph-ending on the start side: an optional Book prefix,
            // then a Chapter start and a separator.
            production = CreateProduction(
                fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Chapter-default"),
                fnGetElement("X-Y-separator"));
            fnFindNonTerminal("desc-from-Paragraph").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Paragraph-default"),
                fnGetElement("Paragraph-default-cont"));
            fnFindNonTerminal("Paragraph-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Paragraph-asc"));
            // Trace of "II.3-5": desc-from-Paragraph reads "II" as start-field3 followed by ".";
            // Paragraph-asc reads "3" as start-field4; Paragraph-cont then leads to
            // more-Paragraph, which takes "-", and Paragraph-ending reads "5" as end-field4.
            fnFindNonTerminal("Paragraph-range").AddProduction(production);

            // next-Chapter is the item form used after a list separator at the Chapter level.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnFindNonTerminal("next-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-range"));
            fnFindNonTerminal("next-Chapter").AddProduction(production);

            if (parseType != ParseType.VerifyString)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnFindNonTerminal("more-Chapter-ending").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("more-Chapter-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("Chapter-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-ending-cont"));
            fnFindNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            // This second alternative lets a Chapter end descend to a paragraph, as in an "IV.9"
            // range end, where "." is the X-Y separator and "9" becomes end-field4.
            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Paragraph-ending-asc"));
            fnFindNonTerminal("Chapter-default-ending-cont").AddProduction(production);


            // Only a Book end can precede a Chapter end here; unlike the paragraph form, there is
            // no further optional prefix.
            production = CreateProduction(
                fnGetElement("end-Book-default"),
                fnGetElement("X-Y-separator"));
            fnFindNonTerminal("desc-from-Chapter-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Chapter-default"),
                fnGetElement("Chapter-default-ending-cont"));
            fnFindNonTerminal("Chapter-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("anchored-ending"));
            fnFindNonTerminal("Chapter-ending").AddProduction(production);

            // Chapter-ending has three alternatives: an anchored reference, a bare Chapter end
            // with an optional list continuation, or a Book prefix followed by Chapter-ending-asc.
            production = CreateProduction(
                fnGetElement("end-Chapter-default"),
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("Chapter-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-Chapter-ending"),
                fnGetElement("Chapter-ending-asc"));
            fnFindNonTerminal("Chapter-ending").AddProduction(production);


            if (parseType != ParseType.VerifyString)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnFindNonTerminal("more-Chapter").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnFindNonTerminal("more-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Chapter-ending"));
            fnFindNonTerminal("more-Chapter").AddProduction(production);


            production = CreateProduction(
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("Chapter-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-cont"));
            fnFindNonTerminal("Chapter-default-cont").AddProduction(production);

            // The same descent on the start side: after the Chapter start, a separator and
            // Paragraph-asc may follow in place of the plain continuation.
            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Paragraph-asc"));
            fnFindNonTerminal("Chapter-default-cont").AddProduction(production);


            production = CreateProduction(
                fnGetElement("start-Book-default"),
                fnGetElement("X-Y-separator"));
            fnFindNonTerminal("desc-from-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Chapter-default"),
                fnGetElement("Chapter-default-cont"));
            fnFindNonTerminal("Chapter-asc").AddProduction(production);

            // A Chapter range is either a bare Chapter start with an optional continuation, which
            // does not descend into paragraphs, or a Book prefix followed by Chapter-asc, which
            // may.
            production = CreateProduction(
                fnGetElement("start-Chapter-default"),
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("Chapter-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-Chapter"),
                fnGetElement("Chapter-asc"));
            fnFindNonTerminal("Chapter-range").AddProduction(production);

            // After a list separator, a Book-level item is either anchored or another Book-range.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnFindNonTerminal("next-Book").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Book-range"));
            fnFindNonTerminal("next-Book").AddProduction(production);

            if (parseType != ParseType.VerifyString)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                fnFindNonTerminal("more-Book-ending").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("more-Book-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("Book-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Book-ending-cont"));
            fnFindNonTerminal("Book-default-ending-cont").AddProduction(production);

            // A Book end may descend into Chapter-ending-asc, so in a range end such as "2 5", "2"
            // is end-field2, the space is the separator and "5" is end-field3.
            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-ending-asc"));
            fnFindNonTerminal("Book-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Book-default"),
                fnGetElement("Book-default-ending-cont"));
            fnFindNonTerminal("Book-ending-asc").AddProduction(production);


            // Book-ending has only the ascending form, with no anchored alternative and no higher
            // prefix; anchored ends are offered through more-Book instead.
            production = CreateProduction(
                fnGetElement("Book-ending-asc"));
            fnFindNonTerminal("Book-ending").AddProduction(production);

            if (parseType != ParseType.VerifyString)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                fnFindNonTerminal("more-Book").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnFindNonTerminal("more-Book").AddProduction(production);

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Book-ending"));
            fnFindNonTerminal("more-Book").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("Book-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Book-cont"));
            fnFindNonTerminal("Book-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-asc"));
            fnFindNonTerminal("Book-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Book-default"),
                fnGetElement("Book-default-cont"));
            fnFindNonTerminal("Book-asc").AddProduction(production);

            // Trace of "I 4:7-9": start-Book reads "I" as start-field2, then a space;
            // start-Chapter reads "4" as start-field3, then ":"; start-Paragraph reads "7" as
            // start-field4, then "-" and "9" become end-field4 through Paragraph-ending.
            production = CreateProduction(
                fnGetElement("Book-asc"));
            fnFindNonTerminal("Book-range").AddProduction(production);

            // At the Work level a list item can only be another anchored range, so each listed
            // item restates a title.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnFindNonTerminal("next-Work").AddProduction(production);
            if (parseType != ParseType.VerifyString)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnFindNonTerminal("more-Work-ending").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnFindNonTerminal("more-Work-ending").AddProduction(production);

            // This overload takes the parse type and extra arguments and may return null;
            // assigning inside the condition lets a null result skip AddProduction, so no null
            // alternative is added.
            if ((production = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty))) != null)
                fnFindNonTerminal("Work-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-ending-cont"));
            fnFindNonTerminal("Work-default-ending-cont").AddProduction(production);

            // Descent from Work to Book uses X-YWord-separator, so a title is followed by
            // whitespace or ", " before a Book end.
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-ending-asc"));
            fnFindNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Work-default"),
                fnGetElement("Work-default-ending-cont"));
            fnFindNonTerminal("Work-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-ending-asc"));
            fnFindNonTerminal("Work-ending").AddProduction(production);

            if (parseType != ParseType.VerifyString)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnFindNonTerminal("more-Work").AddProduction(production);
            }

            // A Work range ends only at an anchored reference; Work-ending is reached through
            // external-anchored-ending rather than from more-Work.
            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnFindNonTerminal("more-Work").AddProduction(production);

            // The same null-checked overload as for Work-ending-cont.
            if ((production = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty))) != null)
                fnFindNonTerminal("Work-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-cont"));
            fnFindNonTerminal("Work-default-cont").AddProduction(production);

            // Work-default-cont either continues at the Work level or descends into Book-asc, so a
            // full reference can run from title through book and chapter to paragraph.
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-asc"));
            fnFindNonTerminal("Work-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Work-default"),
                fnGetElement("Work-default-cont"));
            fnFindNonTerminal("Work-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-asc"));
            fnFindNonTerminal("Work-range").AddProduction(production);

            // Exposed routines
            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            // The entry points detect, parse-none, parse-data-type and parse-level0 accept only an
            // external anchored range, that is, one that begins with a work title.
            fnFindNonTerminal("detect").AddProduction(production);

            production = CreateProduction(
                fnGetElement("detect"));
            fnFindNonTerminal("parse-none").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnFindNonTerminal("parse-data-type").AddProduction(production);

            // Each parse-levelN-anchors rule reuses the one above it, so all of them lead to
            // external-anchored-range; parse-level2, 3 and 4 each add one more alternative so they
            // can take a reference that leaves out the outer parts.
            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnFindNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level0-anchors"));
            fnFindNonTerminal("parse-level0").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level0-anchors"));
            fnFindNonTerminal("parse-level1-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level1-anchors"));
            fnFindNonTerminal("parse-level1").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level1-anchors"));
            fnFindNonTerminal("parse-level2-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level2-anchors"));
            fnFindNonTerminal("parse-level2").AddProduction(production);

            // Level 2 adds a bare Book-range, so "II 3" parses as Book II, Chapter 3 without a
            // title.
            production = CreateProduction(
                fnGetElement("Book-range"));
            fnFindNonTerminal("parse-level2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level2-anchors"));
            fnFindNonTerminal("parse-level3-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level3-anchors"));
            fnFindNonTerminal("parse-level3").AddProduction(production);

            // Level 3 adds a bare Chapter-range alongside everything that level 2 anchors accept.
            production = CreateProduction(
                fnGetElement("Chapter-range"));
            fnFindNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level3-anchors"));
            fnFindNonTerminal("parse-level4-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level4-anchors"));
            fnFindNonTerminal("parse-level4").AddProduction(production);

            // Level 4 adds a bare Paragraph-range, so "3-5" on its own parses as a paragraph range
            // at this level.
            production = CreateProduction(
                fnGetElement("Paragraph-range"));
            fnFindNonTerminal("parse-level4").AddProduction(production);

            #endregion

            #endregion

            // The dictionary holds the building blocks plus every nonterminal named anywhere
            // above, whether or not that nonterminal received rules.
            return dictElements;
        }
    }
}
