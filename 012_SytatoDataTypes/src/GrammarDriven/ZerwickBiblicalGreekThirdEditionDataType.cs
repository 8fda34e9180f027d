/*
 * Builds, for a given culture and parse type, a named set of grammar elements that recognise a
 * reference. The reference is a title taken from a title table, an optional "§" and an arabic
 * section number. A dash may extend it to an ending. Outside ParseType.Normal, comma- or
 * semicolon-separated follow-on ranges may also extend it. Section numbers are tagged as
 * start-field1 or end-field1, which form the single level of both hierarchies. Rules refer to each
 * other by name through a lazy lookup, so a rule may use a nonterminal before that nonterminal's
 * productions are added.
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
    public sealed class ZerwickBiblicalGreekThirdEditionDataType : GrammarDrivenDataTypeBase
    {
        public ZerwickBiblicalGreekThirdEditionDataType(string strName)
            : base(strName)
        { }

        /// <summary>
        /// One level only: a parsed start is carried entirely by the start-field1 value that
        /// start-secnum produces.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] {"start-field1"}; }
        }

        protected override string[] EndHierarchy
        {
            get { return new[] {"end-field1"}; }
        }

        /// <summary>
        /// Pairs the start and end fields that the grammar fills from the two sides of a dashed
        /// range.
        /// </summary>
        protected override string[] LinkedFields
        {
            get { return new[] { "start-field1", "end-field1" }; }
        }

        /// <summary>
        /// Hides the base factory with "new", so callers going through this type get an instance
        /// that has already run Initialize before it is returned.
        /// </summary>
        public static new DataType Create(DataTypeManager dtm, string strName)
        {
            var dtDataType = new ZerwickBiblicalGreekThirdEditionDataType(strName);
            dtDataType.Initialize();
            return dtDataType;
        }

        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element registered under the name, or creates and stores an empty
            // NonTerminal for it. Every later reference to the same name therefore shares one
            // object, whether or not its productions have been added yet.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Meant for rule names that the lazy lookup creates. For the prebuilt entries such as
            // "ws" or "arabic", the "as" cast yields null.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGet = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These prebuilt elements must be added before any fnGetElement call uses their names.
            // Otherwise the lookup would already have stored a NonTerminal under the name, and
            // Dictionary.Add would throw on the duplicate key.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Reads a number written with a thousands comma. For "12,345", p[0] is 12, p[1] is the
            // comma and p[2] is 345, giving 12 * 1000 + 345 = 12345. The Original text is the
            // three parts joined back together.
            dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    p => new GrammarParsingResult(p.Aggregate("", (str, result) => str + result.Original))
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = p[0].NumericValue * 1000 + p[2].NumericValue
                    },
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str)},
                        str => Regex.IsMatch(str, "[0-9]{1,2}")
                    ),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str)},
                        str => Regex.IsMatch(str, "[0-9]{3}")
                    )
                ))
            ));

            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));

            // A dash is any character in the Unicode dash-punctuation category, with optional
            // whitespace on either side.
            var dash = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGet("dash").AddProduction(dash);

            var period = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGet("period").AddProduction(period);

            // Unlike the dash and period rules, whitespace after the semicolon is required, not
            // optional. The comma rule below follows the same pattern.
            var semicolonWs = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")
            );
            fnGet("semicolon-ws").AddProduction(semicolonWs);

            var commaWs = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")
            );
            fnGet("comma-ws").AddProduction(commaWs);

            var startSecnum = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
            );
            fnGet("start-secnum").AddProduction(startSecnum);

            var endSecnum = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
            );
            fnGet("end-secnum").AddProduction(endSecnum);

            var title = CreateProduction(
                fnGetElement("datatype-name")
            );
            fnGet("title").AddProduction(title);

            // list-sep has two alternatives: a comma or a semicolon, each followed by whitespace.
            var listSep = CreateProduction(
                fnGetElement("comma-ws")
            );
            fnGet("list-sep").AddProduction(listSep);

            listSep = CreateProduction(
                fnGetElement("semicolon-ws")
            );
            fnGet("list-sep").AddProduction(listSep);

            // Every part is optional, so this separator can match nothing at all and a title may
            // run straight into its section number.
            var titleSecnumSep = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString("§", culture, parseType).AsOptional(GrammarParsingResult.Empty),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGet("title-secnum-sep").AddProduction(titleSecnumSep);

            // An ending is either a bare section number or a new title with its own section
            // number.
            var anchoredEnding = CreateProduction(fnGetElement("secnum-ending"));
            fnGet("anchored-ending").AddProduction(anchoredEnding);
            anchoredEnding = CreateProduction(fnGetElement("title-ending"));
            fnGet("anchored-ending").AddProduction(anchoredEnding);

            var anchoredRange = CreateProduction(fnGetElement("secnum-range"));
            fnGet("anchored-range").AddProduction(anchoredRange);
            anchoredRange = CreateProduction(fnGetElement("title-range"));
            fnGet("anchored-range").AddProduction(anchoredRange);

            // List continuations are added only for non-Normal parse types. Such an ending is
            // followed by a separator and a further anchored range, which is marked as the next
            // result through AsNext. The sequence is validated before and after the continuation.
            if (parseType != ParseType.Normal)
            {
                var secnumEndingAsc = CreateProduction(
                    fnGetElement("end-secnum")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence)
                );
                fnGet("secnum-ending-asc").AddProduction(secnumEndingAsc);
            }

            // The plain alternative is always present, so in Normal parsing an ending is just a
            // single end-field1 number.
            var secnumEndingAsc2 = CreateProduction(
                fnGetElement("end-secnum")
            );
            fnGet("secnum-ending-asc").AddProduction(secnumEndingAsc2);

            var secnumEnding = CreateProduction(
                fnGetElement("secnum-ending-asc")
            );
            fnGet("secnum-ending").AddProduction(secnumEnding);

            // Same list continuation as for endings, but it starts from a start-field1 number, so
            // a starting number may be followed by separated further ranges.
            if (parseType != ParseType.Normal)
            {
                var secnumAsc = CreateProduction(
                    fnGetElement("start-secnum")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence)
                );
                fnGet("secnum-asc").AddProduction(secnumAsc);
            }

            // A start number with an optional dash and ending. For "3-5", the 3 becomes
            // start-field1, the dash is matched, and 5 reaches end-field1 through anchored-ending,
            // secnum-ending, secnum-ending-asc and end-secnum.
            var secnumAsc2 = CreateProduction(
                fnGetElement("start-secnum"),
                fnGetElement("dash")
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending"))
                .AsOptional(GrammarParsingResult.Empty)
            );
            fnGet("secnum-asc").AddProduction(secnumAsc2);

            var secnumRange = CreateProduction(
                fnGetElement("secnum-asc").Validate(ValidateRange).Validate(ValidateRange)
            );
            fnGet("secnum-range").AddProduction(secnumRange);

            // A title ending reuses secnum-ending-asc, so in non-Normal parsing a titled ending
            // may also carry list continuations.
            var titleEnding = CreateProduction(
                fnGetElement("title"),
                fnGetElement("title-secnum-sep"),
                fnGetElement("secnum-ending-asc")
            );
            fnGet("title-ending").AddProduction(titleEnding);

            // The title is validated on its own, then again once the separator and section number
            // are combined with it.
            var titleRange = CreateProduction(
                fnGetElement("title")
                .Validate(ValidateRange)
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-secnum-sep"))
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("secnum-asc"))
                .Validate(ValidateRange)
            );
            fnGet("title-range").AddProduction(titleRange);

            // detect
            var detect = CreateProduction(
                fnGetElement("title-range")
            );
            fnGet("detect").AddProduction(detect);

            // parse
            var parse = CreateProduction(
                parseType, 60, 60, null, fnGetElement("secnum-range")
            );

            if (parse != null)
            {
                fnGet("parse").AddProduction(parse);
            }

            parse = CreateProduction(
                fnGetElement("title-range")
            );
            fnGet("parse").AddProduction(parse);

            // Level-one parsing tries an anchored range, which is either a bare-number range or a
            // titled range, and otherwise falls back to the general parse rule.
            var parseLevel1 = CreateProduction(
                fnGetElement("anchored-range")
            );
            fnGet("parse-level1").AddProduction(parseLevel1);

            parseLevel1 = CreateProduction(
                fnGetElement("parse")
            );
            fnGet("parse-level1").AddProduction(parseLevel1);

            // parse-none and parse-data-type each add no rules of their own and resolve to the
            // general parse rule through one and two steps respectively.
            var parseNone = CreateProduction(
                fnGetElement("parse")
            );
            fnGet("parse-none").AddProduction(parseNone);

            var parseDataType = CreateProduction(
                fnGetElement("parse-none")
            );
            fnGet("parse-data-type").AddProduction(parseDataType);

            // The caller receives every named element, including intermediate rules, keyed by rule
            // name.
            return dictElements;
        }

    }
}
