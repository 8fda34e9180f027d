/*
 * Defines a data type that parses hierarchical references with up to six levels, written as chains
 * such as upper-roman, "." upper-roman, "(" lower-letter ")", arabic and "(" greek-letter ")".
 * Each level is stored under a StartHierarchy or EndHierarchy field, so a reference can be a
 * single point or a dashed start-end range. GenerateGrammar builds every rule into one dictionary
 * keyed by name, creating nonterminals on first mention so rules can refer to each other before
 * they are filled in. First-level values 21, 20, 18 and 7 use one set of sub-level formats and 19
 * uses another. DeterminePointRenderCase and PointValuesFromStringData test the same first-level
 * values, so grammar, rendering and string decoding must be changed together.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    using System;
    using System.Collections.Generic;
    using Sytato.DataTypes.Grammar;
    using Sytato.Globalization;
    using System.Linq;
    using Sytato.Utility;
    using Numerals = Sytato.Utility.Numerals;
    using Sytato.Utility.With;

    /// <summary>
    /// Implements the actual grammar for the Robertson reference data type
    /// </summary>
    public sealed class RobertsonGrammarDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Constructs a data type
        /// </summary>
        /// <param name="strName">name of the data type</param>
        public RobertsonGrammarDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// The start hierarchy fields
        /// </summary>
        protected override string[] StartHierarchy
        {
            // Builds a new six-element array on every call, so callers cannot change the names
            // seen later. Index n is level n+1. The plain start chain uses indices 0 to 4, while
            // the switch and nt chains also reach index 5.
            get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" }; }
        }

        /// <summary>
        /// The end hierarchy fields
        /// </summary>
        protected override string[] EndHierarchy
        {
            // Mirrors StartHierarchy index for index, so EndHierarchy[i] always names the same
            // level as StartHierarchy[i] on the end side of a dashed range.
            get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" }; }
        }

        /// <summary>
        /// Creates data type
        /// </summary>
        /// <param name="dtm">DataTypeManager</param>
        /// <param name="strName">name of the data type</param>
        /// <returns>Data type</returns>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // The dtm argument is not used. The instance is built from the name alone.
            var dt = new RobertsonGrammarDataType(strName);
            // Create always runs Initialize right after construction. A caller who uses the
            // constructor directly must call Initialize as well.
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Generate grammar
        /// </summary>
        /// <param name="culture">culture indicator</param>
        /// <param name="parseType"></param>
        /// <returns></returns>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Holds the shared table for this call. It receives the fixed elements added below and
            // every nonterminal created on demand, and all of it is returned at the end.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Function to get a terminal by name, but make sure it isn't defined twice
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = 
                (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The cast with "as" gives null for any entry that is not a NonTerminal, for example
            // the fixed elements added directly below. Calling AddProduction on that null would
            // throw, so only names first created by fnGetElement are passed here.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Ignorable White-Space
            dictElements.Add(
                "ws",
                Whitespace);

            // Roman numerals
            dictElements.Add(
                "upper-roman",
                UpperRomanNumber);
            // These direct Add calls must run before fnGetElement first asks for the same name.
            // Otherwise GetOrAddValue would already have put a placeholder NonTerminal under that
            // key, and Dictionary.Add would throw on the duplicate.
            dictElements.Add(
                "lower-roman",
                LowerRomanNumber);

            // Arabic and Alphabetic numbers, upper and lower 
            dictElements.Add(
                "arabic",
                ArabicNumber);
            // "arabic" is the number form used at level four of the plain chain and at level three
            // of the switch chain.
            dictElements.Add(
                "upper-letter",
                UpperLetterNumber);
            // "upper-letter" is used only by the nt chains, at their second level.
            dictElements.Add(
                "lower-letter",
                LowerLetterNumber);

            // Long arabic number
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
                    nonTerminal =>
                        nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                            list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                            {
                                // The production sees three items: the 1–2 digit terminal, the ","
                                // match and the 3-digit terminal. So list[1] is the separator and
                                // is skipped. For example, "12", ",", "345" gives 12 * 1000 + 345
                                // = 12345, and the Original text "12,345" built by the Aggregate
                                // above.
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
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

            // Data type and Greek-letter
            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
            // Both entries come from title tables that depend on culture and parseType.
            // "greek-letter" fills the deepest parenthesised level of every chain, and
            // "datatype-name" is the optional prefix before a reference and after a dash or
            // semicolon.
            dictElements.Add("greek-letter", ValuesFromTitleTable(culture, parseType, "greek-letter", "greek-letter"));

            // This variable is reused by every conditional rule below. CreateProduction with
            // parseType can return null, and each result is added only when it is non-null.
            Production<string, GrammarParsingResult> production;

            // Optional whitespace on both sides of each punctuation rule lets "( a )" and "(a)"
            // parse alike. Each rule gets its own AsOptional wrapper around the shared "ws"
            // element.
            fnGetNonTerminal("right-paren").AddProduction(
                // optional-ws ")" optional-ws
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(")", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // "left-paren" and "right-paren" wrap every lower-letter, lower-roman and greek-letter
            // level in all the chains below.
            fnGetNonTerminal("left-paren").AddProduction(
                // optional-ws "(" optional-ws
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString("(", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // "period" introduces the second and third levels of the plain chain and most levels
            // of the switch and nt chains.
            fnGetNonTerminal("period").AddProduction(
                // optional-ws . optional-ws
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // \p{Pd} is the Unicode dash-punctuation category, so a hyphen, an en dash or an em
            // dash can all separate the start and end of a range.
            fnGetNonTerminal("dash").AddProduction(
                // optional-ws \p{Pd} optional-ws
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // The semicolon separates consecutive references in "range-next" further down.
            fnGetNonTerminal("semicolon").AddProduction(
                // optional-ws ";" optional-ws
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // (x(N)y(N)z(N)...)
            // (x(a))        - end5-next
            // (y(1))        - end4-next
            // (z(a))        - end3-next
            // .P(ii))       - end2-next
            // .53(I)        - end1-next
            // ...(2)   -    - end
            fnGetNonTerminal("end5-next").AddProduction(
                // "(" greek-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("greek-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[4])),
                    fnGetElement("right-paren")));
            // Level four is a bare arabic number with no punctuation before it, so "(b)2" is valid
            // and maps 2 to EndHierarchy[3].
            fnGetNonTerminal("end4-next").AddProduction(
                // arabic end5-next?
                CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField(EndHierarchy[3])),
                    fnGetElement("end5-next").AsOptional(GrammarParsingResult.Empty)));
            // Each level makes every deeper level optional, so a reference may stop at any depth.
            // Nothing deeper can appear unless the shallower level is present.
            fnGetNonTerminal("end3-next").AddProduction(
                // "(" lower-letter ")" end4-next?
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[2])),
                    fnGetElement("right-paren"),
                    fnGetElement("end4-next").AsOptional(GrammarParsingResult.Empty)));
            // Here the period belongs to the second level itself. "II.IV" gives EndHierarchy[0] =
            // II and EndHierarchy[1] = IV.
            fnGetNonTerminal("end2-next").AddProduction(
                // "." upper-roman end3-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[1])),
                    fnGetElement("end3-next").AsOptional(GrammarParsingResult.Empty)));
            // "end1-next" is the generic entry for any upper-roman first level. The switch and nt
            // alternatives added to "end" further down match only their own fixed literals.
            fnGetNonTerminal("end1-next").AddProduction(
                // upper-roman end2-next?
                CreateProduction(
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[0])),
                    fnGetElement("end2-next").AsOptional(GrammarParsingResult.Empty)));
            // This is the first of several productions for "end". The XXI, XX, XVIII, VII and XIX
            // alternatives are appended to the same nonterminal later.
            fnGetNonTerminal("end").AddProduction(
                // end1-next
                CreateProduction(fnGetElement("end1-next")));

            // (x(N)y(N)z(N)...)
            // (x(a))        - start5-next
            // (y(1))        - start4-next
            // (z(a))        - start3-next
            // .P(ii))       - start2-next
            // .53(I)        - start1-next
            // ...(2)   -    - start
            fnGetNonTerminal("start5-next").AddProduction(
                // "(" greek-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("greek-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[4])),
                    fnGetElement("right-paren")));
            // This start chain has the same shape as the end chain above, but writes
            // StartHierarchy fields. The two must be kept in step.
            fnGetNonTerminal("start4-next").AddProduction(
                // arabic start5-next?
                CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField(StartHierarchy[3])),
                    fnGetElement("start5-next").AsOptional(GrammarParsingResult.Empty)));
            // "(" lower-letter ")" fills StartHierarchy[2], for example "(c)" in "III.IV(c)".
            fnGetNonTerminal("start3-next").AddProduction(
                // "(" lower-letter ")" start4-next?
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[2])),
                    fnGetElement("right-paren"),
                    fnGetElement("start4-next").AsOptional(GrammarParsingResult.Empty)));
            // The optional tail is "start3-next", so the third level can follow only after a
            // period-led second level.
            fnGetNonTerminal("start2-next").AddProduction(
                // "." upper-roman start3-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[1])),
                    fnGetElement("start3-next").AsOptional(GrammarParsingResult.Empty)));
            // Every plain start begins with an upper-roman value stored in StartHierarchy[0].
            fnGetNonTerminal("start1-next").AddProduction(
                // upper-roman start2-next?
                CreateProduction(
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[0])),
                    fnGetElement("start2-next").AsOptional(GrammarParsingResult.Empty)));
            // Outside Detect mode, "start" first gets the form that ends in a "range-next".
            // Because "range-next" itself ends in "start", references chain: "I.II; III.IV; V" is
            // start, then range-next, then start, then range-next, then start. In Detect mode only
            // the plain form below exists, so semicolon chains are not built through "start".
            if (parseType != ParseType.Detect)
                fnGetNonTerminal("start").AddProduction(
                    // start1-next (dash (datatype-name ws?)? end)? range-next
                    CreateProduction(
                        fnGetElement("start1-next"), 
                        fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("datatype-name").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)).AsOptional(GrammarParsingResult.Empty)).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end")).AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("range-next").Transform(GrammarParsingResult.AsNext)));
            // The optional tail is "dash", then an optional datatype-name with optional
            // whitespace, then "end", with the parts joined by Combine. For example, "I.II–III.IV"
            // yields a start with fields 0 and 1 and an end with fields 0 and 1.
            fnGetNonTerminal("start").AddProduction(
                // start1-next (dash (datatype-name ws?)? end)?
                CreateProduction(
                    fnGetElement("start1-next"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("datatype-name").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)).AsOptional(GrammarParsingResult.Empty)).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end")).AsOptional(GrammarParsingResult.Empty)));

            // (vi(N)vii(N)viii(N)x...)
            // (vi(A))          - end6
            // (v(a))           - end5
            // (vi(2))          - end4
            // ...ii(P))        - end3
            // ...XXIV(.53)     - end2
            // ...(2)      -    - end1
            // context:         (continued) level-n + rest (of possibilities)
            // pre-start:       any full start
            // parse:           pre-start/sequence range
            fnGetNonTerminal("switch-end6-next").AddProduction(
                // "(" greek-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("greek-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[5])),
                    fnGetElement("right-paren")));
            // This level has two alternatives. The first is "(" lower-roman ")", which may be
            // followed by a sixth level.
            fnGetNonTerminal("switch-end5-next").AddProduction(
                // "(" lower-roman ")" switch-end6-next?
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[4])),
                    fnGetElement("right-paren"),
                    fnGetElement("switch-end6-next").AsOptional(GrammarParsingResult.Empty)));
            // The second alternative is a bare "(" greek-letter ")" at level five, with no sixth
            // level after it. Both alternatives fill EndHierarchy[4].
            fnGetNonTerminal("switch-end5-next").AddProduction(
                // "(" greek-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("greek-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[4])),
                    fnGetElement("right-paren")));
            // In the switch chain, lower letters sit at level four, not level three as in the
            // plain chain.
            fnGetNonTerminal("switch-end4-next").AddProduction(
                // "(" lower-letter ")" switch-end5-next?
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[3])),
                    fnGetElement("right-paren"),
                    fnGetElement("switch-end5-next").AsOptional(GrammarParsingResult.Empty)));
            // The switch chain's level three is an arabic number after a period. In the plain
            // chain the arabic number is unpunctuated at level four.
            fnGetNonTerminal("switch-end3-next").AddProduction(
                // "." arabic switch-end4-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField(EndHierarchy[2])),
                    fnGetElement("switch-end4-next").AsOptional(GrammarParsingResult.Empty)));
            // The level-two format matches the plain chain (period and upper-roman), but it
            // continues into the switch-specific levels.
            fnGetNonTerminal("switch-end2-next").AddProduction(
                // "." upper-roman switch-end3-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[1])),
                    fnGetElement("switch-end3-next").AsOptional(GrammarParsingResult.Empty)));
            // The first level is the fixed text "XXI", and its value comes from the pair
            // (EndHierarchy[0], 21), not from parsing the literal. The same text can also match
            // the generic upper-roman path in "end1-next".
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(EndHierarchy[0], 21) }, 
                    // (XXI switch-end2-next)
                    MatchString("XXI", culture, parseType), 
                    fnGetElement("switch-end2-next"))) != null)
                fnGetNonTerminal("end").AddProduction(production);
            // The same rule as for XXI, with the literal "XX" paired with 20. The tails of these
            // four switch rules are identical; only the literal and its number differ.
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(EndHierarchy[0], 20) }, 
                    // (XX switch-end2-next)
                    MatchString("XX", culture, parseType), 
                    fnGetElement("switch-end2-next"))) != null)
                fnGetNonTerminal("end").AddProduction(production);
            // "XVIII" is paired with 18.
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(EndHierarchy[0], 18) }, 
                    // (XVIII switch-end2-next)
                    MatchString("XVIII", culture, parseType), 
                    fnGetElement("switch-end2-next"))) != null)
                fnGetNonTerminal("end").AddProduction(production);
            // "VII" is paired with 7. The values 21, 20, 18 and 7 are the same set that
            // DeterminePointRenderCase checks before appending "switch".
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(EndHierarchy[0], 7) },
                    // (VII switch-end2-next)
                    MatchString("VII", culture, parseType), 
                    fnGetElement("switch-end2-next"))) != null)
                fnGetNonTerminal("end").AddProduction(production);

            // This is the start-side copy of the switch chain, writing StartHierarchy fields at
            // the same indices as the end side.
            fnGetNonTerminal("switch-start6-next").AddProduction(
                // "(" greek-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("greek-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[5])),
                    fnGetElement("right-paren")));
            // "(" lower-roman ")" at level five. It may be followed by a sixth level.
            fnGetNonTerminal("switch-start5-next").AddProduction(
                // "(" lower-roman ")" switch-start6-next?
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[4])),
                    fnGetElement("right-paren"),
                    fnGetElement("switch-start6-next").AsOptional(GrammarParsingResult.Empty)));
            // The other level-five alternative is a greek letter with nothing deeper, the same as
            // on the end side.
            fnGetNonTerminal("switch-start5-next").AddProduction(
                // "(" greek-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("greek-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[4])),
                    fnGetElement("right-paren")));
            // Lower letter at level four, optionally followed by either level-five form.
            fnGetNonTerminal("switch-start4-next").AddProduction(
                // "(" lower-letter ")" switch-start5-next?
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[3])),
                    fnGetElement("right-paren"),
                    fnGetElement("switch-start5-next").AsOptional(GrammarParsingResult.Empty)));
            // Arabic number after a period at level three.
            fnGetNonTerminal("switch-start3-next").AddProduction(
                // "." arabic switch-start4-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField(StartHierarchy[2])),
                    fnGetElement("switch-start4-next").AsOptional(GrammarParsingResult.Empty)));
            // Upper-roman after a period at level two. This is the common entry into the deeper
            // switch levels.
            fnGetNonTerminal("switch-start2-next").AddProduction(
                // "." upper-roman switch-start3-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[1])),
                    fnGetElement("switch-start3-next").AsOptional(GrammarParsingResult.Empty)));
            // Switch start rules take the same optional "dash … end" tail as the plain start, so a
            // range may end in any "end" form, switch or not. Unlike the plain start, they have no
            // "range-next" alternative here. Semicolon chains reach them only through "pre-start"
            // or through a "start" that is reached after a semicolon.
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(StartHierarchy[0], 21) }, 
                    // (XXI switch-start2-next)
                    MatchString("XXI", culture, parseType), 
                    fnGetElement("switch-start2-next"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("datatype-name").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)).AsOptional(GrammarParsingResult.Empty)).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end")).AsOptional(GrammarParsingResult.Empty))) != null)
                fnGetNonTerminal("start").AddProduction(production);
            // "XX" is paired with StartHierarchy[0] = 20. The rest of the rule is the same as XXI.
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(StartHierarchy[0], 20) }, 
                    // (XX switch-start2-next)
                    MatchString("XX", culture, parseType), 
                    fnGetElement("switch-start2-next"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("datatype-name").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)).AsOptional(GrammarParsingResult.Empty)).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end")).AsOptional(GrammarParsingResult.Empty))) != null)
                fnGetNonTerminal("start").AddProduction(production);
            // "XVIII" is paired with 18.
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(StartHierarchy[0], 18) }, 
                    // (XVIII switch-start2-next)
                    MatchString("XVIII", culture, parseType),
                    fnGetElement("switch-start2-next"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("datatype-name").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)).AsOptional(GrammarParsingResult.Empty)).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end")).AsOptional(GrammarParsingResult.Empty))) != null)
                fnGetNonTerminal("start").AddProduction(production);
            // "VII" is paired with 7.
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(StartHierarchy[0], 7) }, 
                    // (VII switch-start2-next)
                    MatchString("VII", culture, parseType), 
                    fnGetElement("switch-start2-next"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("datatype-name").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)).AsOptional(GrammarParsingResult.Empty)).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end")).AsOptional(GrammarParsingResult.Empty))) != null)
                fnGetNonTerminal("start").AddProduction(production);

            // (xi(N)xii(N)xiii(N)xiv...)
            // (xii(a))       - nt-end6-next
            // (xiv(1))        - nt-end5-next
            // (xv(a))        - nt-end4-next
            // .P(ii))        - nt-end3-next
            // .53(I))        - nt-end2-next
            // ...(XIX(2))    - end
            fnGetNonTerminal("nt-end6-next").AddProduction(
                // "(" greek-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("greek-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[5])),
                    fnGetElement("right-paren")));
            // In the nt chain, level five is "(" lower-letter ")" and may be followed by a
            // greek-letter sixth level.
            fnGetNonTerminal("nt-end5-next").AddProduction(
                // "(" lower-letter ")" nt-end6-next?
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[4])),
                    fnGetElement("right-paren"),
                    fnGetElement("nt-end6-next").AsOptional(GrammarParsingResult.Empty)));
            // Arabic number after a period, stored in EndHierarchy[3].
            fnGetNonTerminal("nt-end4-next").AddProduction(
                // "." arabic nt-end5-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField(EndHierarchy[3])),
                    fnGetElement("nt-end5-next").AsOptional(GrammarParsingResult.Empty)));
            // The first "nt-end3-next" alternative skips level three. A parenthesised lower letter
            // right after the second level goes straight into EndHierarchy[3]. Unlike the
            // start-side counterpart, no value is supplied for EndHierarchy[2].
            fnGetNonTerminal("nt-end3-next").AddProduction(
                // "(" lower-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[3])),
                    fnGetElement("right-paren")));
            // The second alternative continues the full chain with a period, an upper-roman value
            // in EndHierarchy[2] and then the optional deeper levels.
            fnGetNonTerminal("nt-end3-next").AddProduction(
                // "." upper-roman nt-end4-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(EndHierarchy[2])),
                    fnGetElement("nt-end4-next").AsOptional(GrammarParsingResult.Empty)));
            // The nt chain's level two is an upper letter after a period, where the other chains
            // use upper-roman.
            fnGetNonTerminal("nt-end2-next").AddProduction(
                // "." upper-letter nt-end3-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField(EndHierarchy[1])),
                    fnGetElement("nt-end3-next").AsOptional(GrammarParsingResult.Empty)));
            // "XIX" supplies EndHierarchy[0] = 19. The value 19 is the one
            // DeterminePointRenderCase uses to append "nt".
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(EndHierarchy[0], 19) }, 
                    // (XIX nt-end2-next)
                    MatchString("XIX", culture, parseType), 
                    fnGetElement("nt-end2-next"))) != null)
                fnGetNonTerminal("end").AddProduction(production);

            // This is the start-side nt chain, which mirrors the end side level by level.
            fnGetNonTerminal("nt-start6-next").AddProduction(
                // "(" greek-letter ")"
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("greek-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[5])),
                    fnGetElement("right-paren")));
            // Lower letter at level five, optionally followed by a greek letter at level six.
            fnGetNonTerminal("nt-start5-next").AddProduction(
                // "(" lower-letter ")" nt-start6-next?
                CreateProduction(
                    fnGetElement("left-paren"),
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[4])),
                    fnGetElement("right-paren"),
                    fnGetElement("nt-start6-next").AsOptional(GrammarParsingResult.Empty)));
            // Arabic number after a period at level four.
            fnGetNonTerminal("nt-start4-next").AddProduction(
                // "." arabic nt-start5-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField(StartHierarchy[3])),
                    fnGetElement("nt-start5-next").AsOptional(GrammarParsingResult.Empty)));
            // This padded alternative supplies StartHierarchy[2] = 0 and puts the lower letter in
            // StartHierarchy[3]. So "XIX.B(a)" yields four values with 0 at index 2. That is the
            // shape DeterminePointRenderCase turns into "level4ntpad" and
            // PointValuesFromStringData builds directly.
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(StartHierarchy[2], 0) }, 
                    // "(" lower-letter ")"
                    fnGetElement("left-paren"),
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[3])),
                    fnGetElement("right-paren"))) != null)
                fnGetNonTerminal("nt-start3-next").AddProduction(production);
            // The full alternative puts the upper-roman value after the period into
            // StartHierarchy[2] and continues with the deeper levels.
            fnGetNonTerminal("nt-start3-next").AddProduction(
                // "." upper-roman nt-start4-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField(StartHierarchy[2])),
                    fnGetElement("nt-start4-next").AsOptional(GrammarParsingResult.Empty)));
            // Upper letter after a period at level two. It leads into either "nt-start3-next"
            // alternative.
            fnGetNonTerminal("nt-start2-next").AddProduction(
                // "." upper-letter nt-start3-next?
                CreateProduction(
                    fnGetElement("period"),
                    fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField(StartHierarchy[1])),
                    fnGetElement("nt-start3-next").AsOptional(GrammarParsingResult.Empty)));
            // "XIX" paired with 19 starts the nt chain. Like the switch starts, it takes the
            // optional "dash … end" tail.
            if ((production = CreateProduction(
                    parseType, null, null, new[] { new KeyValuePair<string, int>(StartHierarchy[0], 19) }, 
                    // (XIX nt-start2-next)
                    MatchString("XIX", culture, parseType), 
                    fnGetElement("nt-start2-next"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("datatype-name").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)).AsOptional(GrammarParsingResult.Empty)).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end")).AsOptional(GrammarParsingResult.Empty))) != null)
                fnGetNonTerminal("start").AddProduction(production);

            // A semicolon, an optional data type name with optional whitespace, then another full
            // "start". This is the recursion point for chains of references.
            fnGetNonTerminal("range-next").AddProduction(
                // ";" (datatype-name ws?)? start
                CreateProduction(fnGetElement("semicolon"), fnGetElement("datatype-name").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)).AsOptional(GrammarParsingResult.Empty), fnGetElement("start")));
            // Outside Detect mode, "pre-start" can also be a start followed by a "range-next"
            // marked with AsNext. This adds one more link on top of any chaining already inside
            // "start".
            if (parseType != ParseType.Detect)
                fnGetNonTerminal("pre-start").AddProduction(
                    // start range
                    CreateProduction(fnGetElement("start"), fnGetElement("range-next").Transform(GrammarParsingResult.AsNext)));

            // This plain form is always present, so "pre-start" accepts a single reference in
            // every mode.
            fnGetNonTerminal("pre-start").AddProduction(
                // start
                CreateProduction(fnGetElement("start")));

            // "context" accepts either a reference with a data type name in front (sequences) or a
            // bare one (pre-start). Both are always available.
            fnGetNonTerminal("context").AddProduction(
                // sequences
                CreateProduction(fnGetElement("sequences")));
            // The bare form here is unconditional, unlike the conditional bare form in
            // "pre-sequences" below.
            fnGetNonTerminal("context").AddProduction(
                // pre-start
                CreateProduction(fnGetElement("pre-start")));

            // The data type name comes first, with optional whitespace between it and the
            // reference.
            fnGetNonTerminal("sequences").AddProduction(
                // datatype-name ws? pre-start
                CreateProduction(fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("pre-start")));
            // The bare pre-start form of "pre-sequences" is added only when this CreateProduction
            // overload returns non-null for the current parseType and arguments. When it is not
            // added, "parse" accepts only input that begins with a data type name.
            if ((production = CreateProduction(
                    parseType, 60, 0, null, 
                    // pre-start
                    fnGetElement("pre-start"))) != null)
                fnGetNonTerminal("pre-sequences").AddProduction(production);
            // The data-type-prefixed form is always present in "pre-sequences".
            fnGetNonTerminal("pre-sequences").AddProduction(
                // sequences
                CreateProduction(fnGetElement("sequences")));

            // "parse" reaches references only through "pre-sequences", so it is affected by the
            // conditional rule above. The level entries further down go through "context" instead.
            fnGetNonTerminal("parse").AddProduction(
                // pre-sequences
                CreateProduction(fnGetElement("pre-sequences")));

            // "detect", "parse-none" and "parse-data-type" each have just this one production, so
            // they accept exactly what "parse" accepts.
            fnGetNonTerminal("detect").AddProduction(
                // parse
                CreateProduction(fnGetElement("parse")));

            // Same single production as "detect".
            fnGetNonTerminal("parse-none").AddProduction(
                // parse
                CreateProduction(fnGetElement("parse")));

            // Same single production as "detect".
            fnGetNonTerminal("parse-data-type").AddProduction(
                // parse
                CreateProduction(fnGetElement("parse")));

            // All six level entries point to "context", so each accepts both the prefixed and the
            // bare forms in every mode.
            fnGetNonTerminal("parse-level6").AddProduction(
                // context
                CreateProduction(fnGetElement("context")));

            // Same as parse-level6.
            fnGetNonTerminal("parse-level5").AddProduction(
                // context
                CreateProduction(fnGetElement("context")));

            // Same as parse-level6.
            fnGetNonTerminal("parse-level4").AddProduction(
                // context
                CreateProduction(fnGetElement("context")));

            // Same as parse-level6.
            fnGetNonTerminal("parse-level3").AddProduction(
                // context
                CreateProduction(fnGetElement("context")));

            // Same as parse-level6.
            fnGetNonTerminal("parse-level2").AddProduction(
                // context
                CreateProduction(fnGetElement("context")));

            // Same as parse-level6.
            fnGetNonTerminal("parse-level1").AddProduction(
                // context
                CreateProduction(fnGetElement("context")));

            // The returned dictionary holds the fixed elements, including the unreferenced
            // "long-arabic", and every nonterminal created by name above.
            return dictElements;
        }

        /// <summary>
        /// Determine the render case of the point. As appropriate
        /// </summary>
        /// <param name="point">the point to render</param>
        /// <returns>render case of the point</returns>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // The base render case is the starting text. Suffixes are appended to it, but the two
            // special cases below return fixed strings and drop it.
            var sb = new System.Text.StringBuilder(base.DeterminePointRenderCase(point));
            /* dts is nt* at any level */
            if (point.Values.Count > 1 && point.Values[0] == 19)
            {
                // Four values with 19 first and 0 third are exactly the padded nt shape from
                // "nt-start3-next" and PointValuesFromStringData. For example, {19, 2, 0, 1} gives
                // "level4ntpad".
                if (point.Values.Count == 4 && point.Values[2] == 0)
                    return "level4ntpad";
                // At least two values are needed. A lone {19} gets no "nt" suffix.
                sb.Append("nt");
            }
            // The switch suffix needs three or more values, so {7, 2} keeps only the base text.
            // Since 19 is not in the switch list, "nt" and "switch" are never both appended.
            if (point.Values.Count > 2)
            {
                /* special cases */
                if (point.Values.Count == 5 && point.Values[0] == 21)
                    return "level5tw";
                /* dts is switch at any level over 2 */
                if (point.Values[0] == 7 || point.Values[0] == 18 || point.Values[0] == 20 || point.Values[0] == 21)
                    sb.Append("switch");
            }
            // If the base returned B, then {20, 1, 3} gives B + "switch", {19, 2, 4} gives B +
            // "nt", and {21, 1, 2, 3, 4} gives "level5tw".
            return sb.ToString();
        }

        /// <summary>
        /// Gets the point values from string data
        /// </summary>
        /// <param name="segData">string data segment</param>
        /// <returns>data values</returns>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // The regex is anchored at both ends and accepts only "XIX.B(" followed by one of a, b
            // or c and ")". Any extra text fails the match.
            var match = RobertsonGrammarDataType.s_reRobertsonDataTypeReference.Match(segData.ToString());
            // With ExplicitCapture set, only the named group segment3 is captured, and it holds
            // the single letter.
            if (match.Success)
            {
                // The first three values are fixed and the fourth is the letter converted by
                // AlphabeticNumerals.ToInteger. The 0 in the third position matches the padded
                // level that the grammar supplies in "nt-start3-next".
                return new List<int>(new[]
                {
                    /* Pray-H-Sol-Cant-End-Start */
                    19, 2, 0,
                    /* Level-3 */
                    Numerals.AlphabeticNumerals.ToInteger(match.Groups["segment3"].Value)
                }).ToArray();
            }
            // Any string that fails the regex goes to the base implementation unchanged.
            return base.PointValuesFromStringData(segData);
        }

        /// <summary>
        /// Regex to get ordinal segment
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex s_reRobertsonDataTypeReference =
            new System.Text.RegularExpressions.Regex(@"^XIX\.B\((?'segment3'[abc])\)$",
                System.Text.RegularExpressions.RegexOptions.ExplicitCapture |
                System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace |
                System.Text.RegularExpressions.RegexOptions.CultureInvariant);
    }
}
