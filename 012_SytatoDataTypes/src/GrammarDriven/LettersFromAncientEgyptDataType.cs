/*
 * Builds the grammar for a data type that reads number references such as "3", "3-7" or a title
 * from a table followed by a number or range, and, when parsing is not for the data type itself,
 * lists of such references joined by semicolons or commas. GenerateGrammar fills one dictionary of
 * named elements: fixed building blocks are added first, then non-terminals are created on demand
 * by name and given their alternatives one AddProduction call at a time. Start and end numbers are
 * tagged as the fields start-field1 and end-field1, the names that StartHierarchy and EndHierarchy
 * report. Create constructs an instance and calls Initialize before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class LettersFromAncientEgyptDataType : GrammarDrivenDataTypeBase
    {
        public LettersFromAncientEgyptDataType(string strName)
            : base(strName)
        {

        }

        /// <summary>
        /// Each call returns a new one-element array with the field name that
        /// start-TextNumber-default assigns to the first number of a reference.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1" }; }
        }

        /// <summary>
        /// Each call returns a new one-element array with the field name that
        /// end-TextNumber-default assigns to the number after a range separator.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1" }; }
        }

        /// <summary>
        /// Initialize is called before returning, so the instance handed out is already
        /// initialized; the dtm argument is not read here.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dtt = new LettersFromAncientEgyptDataType(strName);
            dtt.Initialize();
            return dtt;
        }

        /// <summary>
        /// Returns every grammar element keyed by name; culture is passed to the separator
        /// matchers, and parseType decides whether list continuations are added and whether the
        /// bare-number alternative of detect exists.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element stored under a name, or stores and returns a new empty
            // NonTerminal of that name, so a name can be referenced before its productions are
            // added and later AddProduction calls on it add further alternatives.
            var fnGetElement = new Func<string, IProductionElement<string, GrammarParsingResult>>((str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)));
            // The "as" cast yields null for names whose stored element is not a NonTerminal, so
            // this is only used for names defined in this method as non-terminals.
            var fnGetNonTerminal = new Func<string, NonTerminal<string, GrammarParsingResult>>(str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);

            Production<string, GrammarParsingResult> production;

            // These fixed elements are added before any fnGetElement call, since Dictionary.Add
            // throws on a key that lazy creation would already have inserted.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal =>
                {
                    // Digits, comma and digits are combined as first * 1000 + third, with list[1]
                    // being the comma; for "12,345" that gives 12 * 1000 + 345 = 12345, and
                    // Original is the three matched texts concatenated.
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}"))));
                }));

            // Title values come from the table under the key "title" and are stored as one element
            // that Title-default wraps.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));

            // \p{Pd} matches any Unicode dash punctuation, and spaces on both sides are optional,
            // so "3-7" and "3 – 7" both match.
            production = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchRegex("\\p{Pd}"), fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("dash").AddProduction(production);

            // Space before the semicolon is optional but space after it is required, so "1; 2"
            // matches while "1;2" does not.
            production = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(";", culture, parseType), fnGetElement("ws"));
            fnGetNonTerminal("semicolon-ws").AddProduction(production);

            // Same shape as semicolon-ws: "1, 2" matches, "1,2" does not.
            production = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(",", culture, parseType), fnGetElement("ws"));
            fnGetNonTerminal("comma-ws").AddProduction(production);

            // setting of end-field1
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-TextNumber-default").AddProduction(production);

            // setting of start-field1
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-TextNumber-default").AddProduction(production);

            production = CreateProduction(fnGetElement("Title-table"));
            fnGetNonTerminal("Title-default").AddProduction(production);

            production = CreateProduction(fnGetElement("semicolon-ws"));
            // list-separator gets two alternatives, semicolon or comma, by adding a second
            // production to the same name below.
            fnGetNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("ws"));
            // A title and its number may be separated by plain whitespace or by a comma and
            // whitespace, as in "Title 3" or "Title, 3".
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            // Internal forms are bare numbers and external forms start with a title;
            // anchored-ending and anchored-range below accept either.
            production = CreateProduction(fnGetElement("TextNumber-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("TextNumber-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);

            production = CreateProduction(fnGetElement("Title-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("Title-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            production = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);

            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);

            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-TextNumber").AddProduction(production);

            // Only outside ParseType.DataType can an ending be followed by a list separator and
            // another reference, so data-type parsing accepts one reference or range at most.
            if (parseType != ParseType.DataType)
            {
                // AsNext marks the following reference as a further list item rather than part of
                // the current range.
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TextNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-TextNumber-ending").AddProduction(production);
            }

            // When "undefined" does not match, the optional yields GrammarParsingResult.Empty(),
            // so an ending may stand with nothing after it.
            production = CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("more-TextNumber-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("more-TextNumber-ending").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("TextNumber-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("TextNumber-ending-cont"));
            fnGetNonTerminal("TextNumber-default-ending-cont").AddProduction(production);

            // An ending is the end number tagged end-field1 followed by its optional continuation.
            production = CreateProduction(fnGetElement("end-TextNumber-default"), fnGetElement("TextNumber-default-ending-cont"));
            fnGetNonTerminal("TextNumber-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("TextNumber-ending-asc"));
            fnGetNonTerminal("TextNumber-ending").AddProduction(production);

            if (parseType != ParseType.DataType)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TextNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-TextNumber").AddProduction(production);
            }

            // A range continues with a dash and an ending that may itself carry a title, e.g.
            // "3-7" gives start-field1 3 and end-field1 7, and "3 - Title 7" also matches.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-TextNumber").AddProduction(production);

            // Because the continuation is optional, a lone start number such as "3" is already a
            // complete reference.
            production = CreateProduction(fnGetElement("more-TextNumber").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("TextNumber-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("TextNumber-cont"));
            fnGetNonTerminal("TextNumber-default-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("start-TextNumber-default"), fnGetElement("TextNumber-default-cont"));
            fnGetNonTerminal("TextNumber-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("TextNumber-asc"));
            fnGetNonTerminal("TextNumber-range").AddProduction(production);

            // Title-ending is a title, separator and end number; it is the external form of
            // anchored-ending used after a dash.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TextNumber-ending-asc"));
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont"));
            fnGetNonTerminal("Title-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Title-ending-asc"));
            fnGetNonTerminal("Title-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TextNumber-asc"));
            fnGetNonTerminal("Title-default-cont").AddProduction(production);

            // Title-range is a title, separator and then a full bare-number reference, e.g.
            // "Title, 3-7".
            production = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont"));
            fnGetNonTerminal("Title-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Title-asc"));
            fnGetNonTerminal("Title-range").AddProduction(production);

            // This overload can return null, in which case detect offers only the titled
            // alternative and bare numbers are not detected on their own.
            production = CreateProduction(parseType, 80, 80, null, fnGetElement("TextNumber-range"));
            if (production != null)
            {
                fnGetNonTerminal("detect").AddProduction(production);
            }

            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(production);

            // The top-level names below each accept a titled reference or a bare-number reference,
            // with parse-level1 reaching them through parse-level1-anchors and
            // parse-level0-anchors.
            production = CreateProduction(fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(production);

            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            production = CreateProduction(fnGetElement("TextNumber-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("TextNumber-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level1").AddProduction(production);

            // The result holds the fixed elements and every non-terminal created by name,
            // including names that were referenced here but given no productions.
            return dictElements;
        }
    }
}
