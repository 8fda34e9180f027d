/*
 * Builds a culture-specific grammar for references with two levels: a title taken from a title
 * table, followed by a chapter-style number. Each title or number is tagged as a start or end
 * field, so a reference can be a single position or a range. GenerateGrammar stores every element
 * in a dictionary keyed by name. Rules can name other rules before those rules are defined,
 * because a name that is not yet in the dictionary gets an empty NonTerminal on first use. When
 * parseType is Simple, the list-continuation productions (";" or "," followed by another item) are
 * left out.
 */
using System;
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
    /// Grammar-driven data type whose parsed values are tagged with the field names listed in
    /// StartHierarchy and EndHierarchy.
    /// </summary>
    public sealed class EphraimDataType : GrammarDrivenDataTypeBase
    {
        public EphraimDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Field names of a reference's start, outer to inner: the grammar tags the title-table
        /// match as start-field1 and the number as start-field2.
        /// </summary>
        protected override string[] StartHierarchy { get { return new[] {"start-field1", "start-field2"}; } }
        /// <summary>
        /// Field names of a range end, in the same order as StartHierarchy; end-field1 holds a
        /// title and end-field2 holds a number.
        /// </summary>
        protected override string[] EndHierarchy { get { return new[] {"end-field1", "end-field2"}; } }

        /// <summary>
        /// Calls Initialize before returning the instance, which the constructor alone does not do.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new EphraimDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Returns the dictionary of all named elements, including the top-level rules detect,
        /// parse-none, parse-data-type and parse-level0 to parse-level2. It rebuilds the grammar
        /// for each culture and parse type it is called with.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up in the dictionary and, if it is absent, inserts a new empty
            // NonTerminal under that name. Because of this, a production can refer to a rule such
            // as "next-Chapter" before that rule gets any productions.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The "as" cast yields null for any element that is not a NonTerminal. Use it only for
            // names this method builds as rules, not for base-supplied elements such as "ws".
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Registers elements supplied by the base class under fixed names. Dictionary.Add
            // throws on a duplicate key, so these must stay before any fnGetElement call with the
            // same name, which would otherwise insert a NonTerminal first.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Matches a number written with a thousands comma: one or two digits, a culture-aware
            // comma, then exactly three digits.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                        (lst) => new GrammarParsingResult(lst.Aggregate("", (str, result) => str + result.Original))
                        {
                            // The value is the first terminal times 1000 plus the third; lst[1] is
                            // the comma. For "12,345": 12*1000 + 345 = 12345, and Original
                            // concatenates all three parts back to "12,345".
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = lst[0].NumericValue*1000 + lst[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        }, (str) => Regex.IsMatch(str, "^[0-9]{1,2}$")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        }, (str) => Regex.IsMatch(str, "^[0-9]{3}$"))));
                }));

            // Title values come from a culture-aware title table instead of a number pattern.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));

            // Matches any Unicode dash-punctuation character (\p{Pd}), with optional whitespace on
            // either side.
            var production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("dash").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("period").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("colon").AddProduction(production);

            // Unlike dash, period and colon, the semicolon and comma rules require whitespace
            // after the symbol, so "3;4" does not match semicolon-ws while "3; 4" does.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws"));
            fnGetNonTerminal("semicolon-ws").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws"));
            fnGetNonTerminal("comma-ws").AddProduction(production);

            // A rule that also succeeds on no whitespace at all, giving an empty separator
            // alternative.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("optional-ws").AddProduction(production);

            // Productions added to the same NonTerminal are alternatives: a range-end number may
            // be upper roman, lower roman or arabic, and each is tagged as end-field2.
            production = CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            // Same three number styles for a reference's starting number, tagged as start-field2.
            production = CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            // A title matched in the work table becomes end-field1 here and start-field1 below.
            production = CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Work-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Work-default").AddProduction(production);

            // Items in a list are separated by ";" or "," followed by whitespace.
            production = CreateProduction(
                fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(production);

            // X-Y-separator allows whitespace, a comma with whitespace, a colon or a period
            // between levels.
            production = CreateProduction(
                fnGetElement("ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            // Same as X-Y-separator, except the whitespace alternative is optional, so an empty
            // separator is accepted.
            production = CreateProduction(
                fnGetElement("optional-ws"));
            fnGetNonTerminal("Arabic-Letter-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws"));
            fnGetNonTerminal("Arabic-Letter-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("colon"));
            fnGetNonTerminal("Arabic-Letter-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("period"));
            fnGetNonTerminal("Arabic-Letter-separator").AddProduction(production);

            // Separates a title from its number, either by whitespace or by a comma followed by
            // whitespace.
            production = CreateProduction(
                fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            // External anchored forms start with a title: an anchored ending is a full title-led
            // range end, and an anchored range is a full title-led reference.
            production = CreateProduction(
                fnGetElement("Work-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            // Both anchored rules have an internal and an external alternative.
            production = CreateProduction(
                fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);

            // After a list separator, the next item may be a full title-led reference or a bare
            // number range that keeps the previous title.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);

            // List continuation after a range end is only added when parseType is not Simple.
            if (parseType != ParseType.Simple)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Chapter-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-ending-cont"));
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            // A range end is a number tagged end-field2 followed by whatever continuation
            // Chapter-ending-cont allows.
            production = CreateProduction(
                fnGetElement("end-Chapter-default"),
                fnGetElement("Chapter-default-ending-cont"));
            fnGetNonTerminal("Chapter-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            // After a starting number, a list of further items is only allowed when parseType is
            // not Simple.
            if (parseType != ParseType.Simple)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Chapter").AddProduction(production);
            }

            // A range may end with a full title-led end or with a bare number. The title-led
            // alternative is listed first.
            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Chapter-ending"));
            fnGetNonTerminal("more-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-cont"));
            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

            // Trace of a title followed by "3-5": Work-range leads to Work-asc, which tags the
            // title as start-field1. X-YWord-separator consumes the space. Chapter-asc tags 3 as
            // start-field2. more-Chapter consumes the dash. end-Chapter-default tags 5 as
            // end-field2.
            production = CreateProduction(
                fnGetElement("start-Chapter-default"),
                fnGetElement("Chapter-default-cont"));
            fnGetNonTerminal("Chapter-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Chapter-range").AddProduction(production);

            // Unlike next-Chapter, a list item after a title-only reference must itself start with
            // a title.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Work").AddProduction(production);

            if (parseType != ParseType.Simple)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Work-ending").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Work-ending").AddProduction(production);

            // This overload receives the parse type and may return null. In that case
            // Work-ending-cont gets no production from this step, which the null check below
            // allows for.
            production = CreateProduction(parseType, null, 0, null,
                    fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));

            if (production != null)
                fnGetNonTerminal("Work-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-ending-cont"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            // A title-led range end may carry its own number, as in the end of "T1 4 - T2 7",
            // where T2 is end-field1 and 7 is end-field2.
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            // A title-led range end is a title tagged end-field1 followed by its allowed
            // continuation.
            production = CreateProduction(
                fnGetElement("end-Work-default"),
                fnGetElement("Work-default-ending-cont"));
            fnGetNonTerminal("Work-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-ending-asc"));
            fnGetNonTerminal("Work-ending").AddProduction(production);

            if (parseType != ParseType.Simple)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Work").AddProduction(production);
            }

            // A reference made of a title alone may be extended with a dash and a title-led end.
            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Work").AddProduction(production);

            // Same nullable overload as for Work-ending-cont; Work-cont may therefore lack this
            // production.
            production = CreateProduction(parseType, null, 0, null,
                    fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Work-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-cont"));
            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            // When a number follows the title, any range or list after it is handled by the
            // chapter rules through Chapter-asc, not by more-Work.
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            // The start of a full reference is a title tagged start-field1 followed by either
            // nothing further or a separator and a number.
            production = CreateProduction(
                fnGetElement("start-Work-default"),
                fnGetElement("Work-default-cont"));
            fnGetNonTerminal("Work-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-asc"));
            fnGetNonTerminal("Work-range").AddProduction(production);

            // Detection, parse-none, parse-data-type and parse-level0 all come down to
            // external-anchored-range, so each requires the text to begin with a title.
            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(production);

            production = CreateProduction(
                fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(production);

            // Each parse level includes the anchors of the level below it, so a rule accepted at a
            // lower level is also accepted at higher ones.
            production = CreateProduction(
                fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level1").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level2").AddProduction(production);

            // Only parse-level2 also accepts a bare number range with no title; it yields
            // start-field2 and possibly end-field2 without field1.
            production = CreateProduction(
                fnGetElement("Chapter-range"));
            fnGetNonTerminal("parse-level2").AddProduction(production);

            // The dictionary also holds every NonTerminal created on demand by fnGetElement,
            // including names that received no productions here.
            return dictElements;
        }
    }
}
