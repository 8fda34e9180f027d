/*
 * Defines a data type whose grammar parses references built from one numeric field, given as a
 * single number or a dash range, optionally led by the data type's name, and joined into
 * semicolon-separated sequences. The overrides name the start-field1 and end-field1 fields that
 * the grammar's AsField transforms assign. GenerateGrammar fills a dictionary of named elements:
 * shared number and whitespace elements from the base class, a comma-grouped number, a title-table
 * lookup, and nonterminals that are created on first lookup and then given their productions.
 * Recursive sequence productions are left out when parseType is Detect.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// A data-type for the Mekhiltade Rabbi Shimon Bar Yohai EM
    /// </summary>
    public sealed class MekhiltadeRabbiShimonBarYohaiEMDataType : GrammarDrivenDataTypeBase
    {
        //  constructor
        public MekhiltadeRabbiShimonBarYohaiEMDataType(string strName)
            : base(strName)
        {
        }

        #region overrides
        /// <summary>
        /// Both hierarchies hold one level, so a parsed value has a single start field and a single
        /// end field; these strings must match the names given to GrammarParsingResult.AsField
        /// further down.
        /// </summary>
        protected override string[] StartHierarchy { get { return new [] { "start-field1" }; } }
        protected override string[] EndHierarchy { get { return new [] { "end-field1" }; } }
        /// <summary>
        /// Pairs the start and end fields, so a range such as 5-7 yields start-field1 = 5 and
        /// end-field1 = 7.
        /// </summary>
        protected override string[] LinkedFields { get { return new [] 
            {
                "start-field1", "end-field1"
            }; } }
        #endregion

        /// <summary>
        /// Initialize is called before the instance is returned, so callers of Create need no
        /// separate setup step.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dataType = new MekhiltadeRabbiShimonBarYohaiEMDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        #region Grammar Generation
        /// <summary>
        /// Builds the grammar from the top down: punctuation, then separators, points, ranges and
        /// sequences, and finally the entry nonterminals detect, parse-none and parse-data-type.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // The factory creates an empty NonTerminal for any name not yet present. That lets a
            // production refer to a nonterminal before it has productions, as the recursive
            // sequence rules do with sequences-not-first.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                    dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

            // The "as" cast yields null for elements that are not NonTerminals, such as the
            // predefined entries. It is only called with names that this method creates as
            // nonterminals.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnNonTerminalElement = str =>
                    fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These entries use Add, which throws on a duplicate key, so they must be registered
            // before any fnGetElement call for the same name creates a placeholder under it.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Matches one or two digits, a comma and three digits. The value ignores the comma at
            // list[1]: "12,345" gives 12 * 1000 + 345 = 12345.
            dictElements.Add("long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                    nonTerminal.AddProduction(
                    new Production<string, GrammarParsingResult>(list => {
						// Original keeps the text of all three parts in order, comma included, so
						// "12,345" is preserved as written.
						return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        {
                            NumberStyle = NumberStyle.Arabic,
							NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
                        };
                    },
                    new Terminal<string, GrammarParsingResult>(str=>new GrammarParsingResult(str)
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = int.Parse(str)
                    }, str=>Regex.IsMatch(str, @"[0-9]{1,2}")),
                    
                    MatchString(",", culture, parseType),

                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = int.Parse(str)
                    }, str=>Regex.IsMatch(str,@"[0-9]{3}"))))));

            // This element matches the data type's name. It is referenced only by the named prefix
            // rule below.
            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));

            #region Productions

            // Each punctuation rule allows optional whitespace around its symbol. AsOptional
            // substitutes GrammarParsingResult.Empty when the whitespace is absent.
            var production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnNonTerminalElement("semicolon").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnNonTerminalElement("dash").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnNonTerminalElement("period").AddProduction(production);

            // Only leading whitespace is optional for the section sign. Whitespace after it can be
            // consumed by nothing here, so "§ 5" depends on how the base grammar treats spacing.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString("§", culture, parseType));
            fnNonTerminalElement("section").AddProduction(production);

            // Unlike the other punctuation rules, the trailing "ws" here is not optional, so a
            // comma must be followed by whitespace to act as a name separator.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType), fnGetElement("ws"));
            fnNonTerminalElement("comma-ws").AddProduction(production);


            // range-sep and seq-sep are single-alternative aliases for dash and semicolon, which
            // keeps the structural rules independent of the concrete punctuation.
            production = CreateProduction(fnGetElement("dash"));
            fnNonTerminalElement("range-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("semicolon"));
            fnNonTerminalElement("seq-sep").AddProduction(production);

            // A name separator may be a section sign, a period, a comma followed by whitespace, or
            // plain whitespace. Each is added as a separate alternative.
            production = CreateProduction(fnGetElement("section"));
            fnNonTerminalElement("name-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnNonTerminalElement("name-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnNonTerminalElement("name-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("ws"));
            fnNonTerminalElement("name-sep").AddProduction(production);

            // Both field nonterminals parse a plain arabic number and tag the result with the
            // field name, so long-arabic values never fill these fields.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
            fnNonTerminalElement("end-field1").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
            fnNonTerminalElement("start-field1").AddProduction(production);

            // This variant is for items after the first. The separator is optional and no name is
            // required, so in "Name 3; 5" the 5 can stand alone.
            production = CreateProduction(fnGetElement("name-sep").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-field1"));
            fnNonTerminalElement("field1-point-prefix-not-first").AddProduction(production);

            // The named form requires the name, a separator and a number, e.g. the name, "§", then
            // "12".
            production = CreateProduction(fnGetElement("datatype-name"),
                fnGetElement("name-sep"), fnGetElement("start-field1"));
            fnNonTerminalElement("field1-point-prefix-mkhlyem").AddProduction(production);

            // This overload takes parseType and extra arguments and can return null. In that case
            // field1-point-prefix gets no production from here.
            production = CreateProduction(parseType, 60, 0,
                        null, fnGetElement("name-sep").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field1"));
            if (production != null) fnNonTerminalElement("field1-point-prefix").AddProduction(production);


            // The point nonterminals are one-to-one wrappers around their prefix rules.
            production = CreateProduction(fnGetElement("field1-point-prefix-not-first"));
            fnNonTerminalElement("field1-point-not-first").AddProduction(production);
            
            production = CreateProduction(fnGetElement("field1-point-prefix-mkhlyem"));
            fnNonTerminalElement("field1-point-mkhlyem").AddProduction(production);

            production = CreateProduction(fnGetElement("field1-point-prefix"));
            fnNonTerminalElement("field1-point").AddProduction(production);


            // Each range level accepts either a bare point or a point, a dash and an end number.
            // "4-9" sets start-field1 to 4 and end-field1 to 9.
            production = CreateProduction(fnGetElement("field1-point-not-first"));
            fnNonTerminalElement("field1-range-not-first").AddProduction(production);

            production = CreateProduction(fnGetElement("field1-point-not-first"),
                    fnGetElement("range-sep"), fnGetElement("end-field1"));
            fnNonTerminalElement("field1-range-not-first").AddProduction(production);

            production = CreateProduction(fnGetElement("field1-point-mkhlyem"));
            fnNonTerminalElement("field1-range-mkhlyem").AddProduction(production);

            production = CreateProduction(fnGetElement("field1-point-mkhlyem"),
                    fnGetElement("range-sep"), fnGetElement("end-field1"));
            fnNonTerminalElement("field1-range-mkhlyem").AddProduction(production);

            production = CreateProduction(fnGetElement("field1-point"));
            fnNonTerminalElement("field1-range").AddProduction(production);

            production = CreateProduction(fnGetElement("field1-point"),
                    fnGetElement("range-sep"), fnGetElement("end-field1"));
            fnNonTerminalElement("field1-range").AddProduction(production);


            // A later sequence item may be in the unnamed form or may repeat the name.
            production = CreateProduction(fnGetElement("field1-range-not-first"));
            fnNonTerminalElement("sequences-not-first").AddProduction(production);

            production = CreateProduction(fnGetElement("field1-range-mkhlyem"));
            fnNonTerminalElement("sequences-not-first").AddProduction(production);

            // The rest of a sequence is parsed recursively and wrapped with AsNext, chaining each
            // later item onto the one before it. Without this rule, only one range could follow a
            // separator.
            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("field1-range-not-first"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext)
                    );

                fnNonTerminalElement("sequences-not-first").AddProduction(production);
            }

            // The same recursion applies after a named range, so named and unnamed items can
            // alternate.
            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("field1-range-mkhlyem"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext)
                    );
                fnNonTerminalElement("sequences-not-first").AddProduction(production);
            }

            // The first item of a top-level sequence uses the named form or the field1-range form.
            // Later items go through sequences-not-first, where the name may be omitted.
            production = CreateProduction(fnGetElement("field1-range-mkhlyem"));
            fnNonTerminalElement("sequences").AddProduction(production);

            production = CreateProduction(fnGetElement("field1-range"));
            fnNonTerminalElement("sequences").AddProduction(production);

            // Like the sequences-not-first recursion, these are skipped in Detect mode, so
            // detection matches only a single first range.
            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("field1-range-mkhlyem"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext)
                    );
                fnNonTerminalElement("sequences").AddProduction(production);
            }
            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("field1-range"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext)
                    );
                fnNonTerminalElement("sequences").AddProduction(production);
            }


            // parse-level1 accepts sequences that start with a later-item form.
            production = CreateProduction(
                fnGetElement("sequences-not-first"));
            fnNonTerminalElement("parse-level1").AddProduction(production);

            // The entry points detect, parse-none and parse-data-type all reduce to parse, and
            // parse reduces to sequences, so each mode shares one structure. Only the
            // Detect-dependent rules differ between modes.
            production = CreateProduction(fnGetElement("sequences"));
            fnNonTerminalElement("parse").AddProduction(production);


            production = CreateProduction(
                fnGetElement("parse"));
            fnNonTerminalElement("detect").AddProduction(production);


            production = CreateProduction(
                fnGetElement("parse"));
            fnNonTerminalElement("parse-none").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-none"));
            fnNonTerminalElement("parse-data-type").AddProduction(production);
            #endregion

            // The returned dictionary holds the predefined elements and every nonterminal created
            // through fnGetElement, keyed by the names used above.
            return dictElements;
        }
        #endregion
    }
}
