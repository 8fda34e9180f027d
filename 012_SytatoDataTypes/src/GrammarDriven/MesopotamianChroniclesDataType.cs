/*
 * Builds a grammar for references made of an entry from the "Title-table" lookup and/or Arabic
 * numbers. Numbers can form dash ranges and lists joined by semicolons or commas. GenerateGrammar
 * fills a dictionary of named productions, and names are resolved lazily so a rule can refer to
 * one whose productions are added later. Numbers that open a range are tagged start-field1 and
 * numbers that close one are tagged end-field1, the same names StartHierarchy and EndHierarchy
 * return. Create constructs the type and runs Initialize before handing it out.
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
    /// Grammar-driven data type whose hierarchy has a single field level, used for both the start
    /// and the end of a range.
    /// </summary>
    public sealed class MesopotamianChroniclesDataType : GrammarDrivenDataTypeBase
    {
        public MesopotamianChroniclesDataType(string strName) : base(strName) {}

        /// <summary>
        /// The only start field; the same name is assigned to opening numbers by
        /// AsField("start-field1") in GenerateGrammar.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1" }; }
        }

        /// <summary>
        /// The only end field; the same name is assigned to closing numbers by
        /// AsField("end-field1").
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1" }; }
        }

        /// <summary>
        /// Returns the new instance only after Initialize has run on it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dataType = new MesopotamianChroniclesDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        /// <summary>
        /// Builds a fresh dictionary on each call, because culture and parseType change what the
        /// grammar accepts. They control the literal matches, the title values and whether list
        /// continuations are added.
        /// </summary>
        protected override Dictionary<string, IProductionElement<String, GrammarParsingResult>>
            GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<String, GrammarParsingResult>>();

            // Returns the element already stored under the name, or stores and returns a new empty
            // NonTerminal. A name used before its rules are written therefore resolves to the same
            // object that later receives those productions.
            Func<string, IProductionElement<String, GrammarParsingResult>> fnGetElement = (str) =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<String, GrammarParsingResult>(str));

            // The `as` cast yields null if the stored element is not a NonTerminal, so this is
            // called only with names that productions are added to.
            Func<string, NonTerminal<String, GrammarParsingResult>> fnGetNonTerminal = (str) =>
                fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;


            {   //Elements
                // These fixed elements must be added before any fnGetElement lookup of the same
                // name. A lookup would first store a placeholder NonTerminal, and Dictionary.Add
                // would then throw on the duplicate key.
                dictElements.Add("ws", Whitespace);
                dictElements.Add("upper-roman", UpperRomanNumber);
                dictElements.Add("lower-roman", LowerRomanNumber);
                dictElements.Add("arabic", ArabicNumber);
                dictElements.Add("upper-letter", UpperLetterNumber);
                dictElements.Add("lower-letter", LowerLetterNumber);

                // Matches one or two digits, a comma and three digits. The value is the first
                // number times 1000 plus the third, with the comma at list[1] skipped. For
                // "12,345" that gives 12*1000+345 = 12345, and Original is the three pieces joined
                // back into "12,345".
                dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    },
                        (new Terminal<String, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        }, str => Regex.IsMatch(str, "[0-9]{1,2}"))),
                        MatchString(",", culture, parseType),
                        new Terminal<String, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        }, str => Regex.IsMatch(str, "[0-9]{3}"))
                        )
                    );
                }
            ));


                // Title words come from the "Title-table" values for the current culture and parse
                // type.
                dictElements.Add("Title-table",
                    ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            }

            {   //Terminals

                // A dash is any Unicode dash-punctuation character (\p{Pd}) with optional
                // whitespace on each side, so "3-5" and "3 – 5" both match.
                Production<String, GrammarParsingResult> production =
                    CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex("\\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("dash").AddProduction(production);

                // Whitespace after the semicolon is required and whitespace before it is optional,
                // so "3; 7" matches this rule but "3;7" does not; the comma rule below works the
                // same way.
                production =
                       CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
                fnGetNonTerminal("semicolon-ws").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
                fnGetNonTerminal("comma-ws").AddProduction(production);

                // A closing number is a plain Arabic number relabelled as the end field.
                production =
                    CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
                fnGetNonTerminal("end-TextNumber-default").AddProduction(production);

                // An opening number is a plain Arabic number relabelled as the start field.
                production =
                    CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
                fnGetNonTerminal("start-TextNumber-default").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("Title-table"));
                fnGetNonTerminal("Title-default").AddProduction(production);

                // list-separator gets two alternatives, the semicolon form here and the comma form
                // next.
                production =
                    CreateProduction(fnGetElement("semicolon-ws"));
                fnGetNonTerminal("list-separator").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("comma-ws"));
                fnGetNonTerminal("list-separator").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("dash"));
                fnGetNonTerminal("range-separator").AddProduction(production);

                // Separates a title from its number, either by whitespace alone or by a comma and
                // whitespace, as in "Title 3" or "Title, 3".
                production =
                    CreateProduction(fnGetElement("ws"));
                fnGetNonTerminal("X-YWord-separator").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("comma-ws"));
                fnGetNonTerminal("X-YWord-separator").AddProduction(production);
            }
            {   //Non-Terminals

                // Internal-anchored forms begin with a number, and external-anchored forms begin
                // with a title.
                Production<String, GrammarParsingResult> production =
                    CreateProduction(fnGetElement("TextNumber-ending"));
                fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("TextNumber-range"));
                fnGetNonTerminal("internal-anchored-range").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("Title-ending"));
                fnGetNonTerminal("external-anchored-ending").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("Title-range"));
                fnGetNonTerminal("external-anchored-range").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("internal-anchored-ending"));
                fnGetNonTerminal("anchored-ending").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("external-anchored-ending"));
                fnGetNonTerminal("anchored-ending").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("internal-anchored-range"));
                fnGetNonTerminal("anchored-range").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("external-anchored-range"));
                fnGetNonTerminal("anchored-range").AddProduction(production);

                // Each list item after a separator is a full anchored range, which may itself
                // start with a title.
                production =
                    CreateProduction(fnGetElement("anchored-range"));
                fnGetNonTerminal("next-TextNumber").AddProduction(production);

                // List continuations are added only when parsing, so in ParseNone mode an ending
                // cannot chain further list items.
                if (ParseType.ParseNone != parseType)
                {
                    production =
                         CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TextNumber").Transform(GrammarParsingResult.AsNext));
                    fnGetNonTerminal("more-TextNumber-ending").AddProduction(production);
                }
                // The fallback alternative matches nothing and yields Empty through AsOptional,
                // letting an ending stop right after its number.
                production =
                    CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("more-TextNumber-ending").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("more-TextNumber-ending").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("TextNumber-ending-cont").AddProduction(production);

                production =
                     CreateProduction(fnGetElement("TextNumber-ending-cont"));
                fnGetNonTerminal("TextNumber-default-ending-cont").AddProduction(production);

                // A closing part is the end number followed by an optional list continuation.
                production =
                    CreateProduction(fnGetElement("end-TextNumber-default"), fnGetElement("TextNumber-default-ending-cont"));
                fnGetNonTerminal("TextNumber-ending-asc").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("TextNumber-ending-asc"));
                fnGetNonTerminal("TextNumber-ending").AddProduction(production);

                if (ParseType.ParseNone != parseType)
                {
                    production =
                         CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TextNumber").Transform(GrammarParsingResult.AsNext));
                    fnGetNonTerminal("more-TextNumber").AddProduction(production);
                }

                // Range continuation: a dash followed by an anchored ending. For "3-5; 7", 3
                // becomes start-field1, "-" is read here and 5 becomes end-field1. The "; " is
                // then a list-separator, and 7 is parsed as a next item wrapped by AsNext.
                production =
                    CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
                fnGetNonTerminal("more-TextNumber").AddProduction(production);

                // Wrapping the continuation in AsOptional lets a single number such as "3" stand
                // alone as a range.
                production =
                    CreateProduction(fnGetElement("more-TextNumber").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("TextNumber-cont").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("TextNumber-cont"));
                fnGetNonTerminal("TextNumber-default-cont").AddProduction(production);

                // A number range is the start number followed by its optional continuation.
                production =
                    CreateProduction(fnGetElement("start-TextNumber-default"), fnGetElement("TextNumber-default-cont"));
                fnGetNonTerminal("TextNumber-asc").AddProduction(production);

                production =
                     CreateProduction(fnGetElement("TextNumber-asc"));
                fnGetNonTerminal("TextNumber-range").AddProduction(production);

                // In a title-anchored ending, a separator and a closing number follow the title,
                // as in the "Title 5" of "3-Title 5".
                production =
                     CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TextNumber-ending-asc"));
                fnGetNonTerminal("Title-default-ending-cont").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont"));
                fnGetNonTerminal("Title-ending-asc").AddProduction(production);

                production =
                     CreateProduction(fnGetElement("Title-ending-asc"));
                fnGetNonTerminal("Title-ending").AddProduction(production);

                production =
                     CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TextNumber-asc"));
                fnGetNonTerminal("Title-default-cont").AddProduction(production);

                // A title-anchored range is a title, a separator and a number range, for example
                // "Title, 3-5".
                production =
                    CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont"));
                fnGetNonTerminal("Title-asc").AddProduction(production);

                production =
                     CreateProduction(fnGetElement("Title-asc"));
                fnGetNonTerminal("Title-range").AddProduction(production);

                // This overload can return null, and then detect keeps only the title-anchored
                // alternative; otherwise bare number ranges are detectable too.
                production =
                     CreateProduction(parseType, 80, 80, null, fnGetElement("TextNumber-range"));
                if (null != production)
                {
                    fnGetNonTerminal("detect").AddProduction(production);
                }
                production =
                    CreateProduction(fnGetElement("external-anchored-range"));
                fnGetNonTerminal("detect").AddProduction(production);

                // parse-none has a single alternative, detect.
                production =
                    CreateProduction(fnGetElement("detect"));
                fnGetNonTerminal("parse-none").AddProduction(production);

                // For parse-data-type, a range may be anchored by a title or by a number.
                production =
                    CreateProduction(fnGetElement("external-anchored-range"));
                fnGetNonTerminal("parse-data-type").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("TextNumber-range"));
                fnGetNonTerminal("parse-data-type").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("external-anchored-range"));
                fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("TextNumber-range"));
                fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

                // Level 0 and level 1 both resolve to the same two anchored alternatives through
                // parse-level0-anchors.
                production =
                     CreateProduction(fnGetElement("parse-level0-anchors"));
                fnGetNonTerminal("parse-level0").AddProduction(production);

                production =
                     CreateProduction(fnGetElement("parse-level0-anchors"));
                fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

                production =
                    CreateProduction(fnGetElement("parse-level1-anchors"));
                fnGetNonTerminal("parse-level1").AddProduction(production);
            }

            // The returned dictionary also contains every placeholder NonTerminal created by the
            // lookups above.
            return dictElements;
        }
    }
}
