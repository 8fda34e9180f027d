/*
 * Builds the grammar that recognises and parses multi-level numbered references: dotted chains of
 * up to nine levels, named level1, level3 and so on up to level17, optionally preceded by a title,
 * joined by dashes into ranges and, outside ParseType.Min, by commas or semicolons into lists.
 * Level1 is always an arabic number, and every deeper level may be an arabic number or a lower- or
 * upper-case letter. GenerateGrammar fills one dictionary that maps element names to tokens and
 * nonterminals, and it obtains nonterminals through a get-or-add lookup by name, so a rule can
 * name an element whose productions are added further down. Each level's rules build shallower
 * prefixes (the desc forms) and deeper continuations (the asc and cont forms) by pointing at the
 * levels two numbers away. The entry points are detect, parse, the parse-levelN family, parse-none
 * and parse-data-type, and all of them sit in the returned dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed partial class GreekGrammarBeyondTheBasicsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Builds a new dictionary on each call. The culture only reaches MatchString and
        /// ValuesFromTitleTable. The parseType does two jobs: each `parseType != ParseType.Min`
        /// check uses it to decide whether list productions are added, and it is passed to the
        /// CreateProduction overloads that can return null. The method returns the grammar as data
        /// and attaches nothing to the instance.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // This is the single registry for the grammar. Tokens are added to it explicitly
            // below, and each nonterminal is stored here the first time its name is requested. The
            // caller receives this same dictionary as the result.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Name lookup shared by every rule. It passes GetOrAddValue a factory that builds a
            // NonTerminal with the same name. Forward references depend on that lookup returning
            // the entry already stored under the name. For example, level17-ending names
            // level15-ending-desc long before that element gets its production, and later rules
            // must reach the same object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) =>
            {
                return dictElements.GetOrAddValue(str, () => { return new NonTerminal<string, GrammarParsingResult>(str); });
            };

            // This variant is used wherever productions are attached. It casts with `as`, so a
            // name bound to something other than a NonTerminal gives null, and the AddProduction
            // call that follows would throw a NullReferenceException. Below, only nonterminal
            // names are passed to it. Token names such as ws, arabic or the letter tokens go
            // through fnGetElement.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNT = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            #region Define Tokens

            // Tokens are added with Dictionary.Add before any rule calls fnGetElement, and that
            // order matters. If a token name were looked up first, the lookup would already have
            // stored a NonTerminal under that key, and this Add would then throw an
            // ArgumentException for a duplicate key.
            dictElements.Add("ws", Whitespace);

            // The roman-number tokens are registered by name like the others. The level rules in
            // this method refer to arabic, lower-letter and upper-letter, and to no roman token.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);

            // The letter tokens feed start-levelN and end-levelN for each level from 3 to 17.
            // Level1 is built from arabic alone.
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // A comma-grouped number built inline from two arabic terminals with a culture-aware
            // comma between them. The combining delegate joins the Original text of all three
            // children and computes the value from positions 0 and 2, skipping the comma at
            // position 1. For "12,345" the parts are 12, "," and 345, which gives 12 * 1000 + 345
            // = 12345.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                nonTerminal.AddProduction(
                    new Production<string, GrammarParsingResult>(
                        list =>
                        {
                            // Aggregate starts from an empty string and appends each child's
                            // Original in list order. The combined result therefore keeps the
                            // comma exactly as it was written, while NumericValue is taken from
                            // the outer two entries only.
                            return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                            };
                        },
                        new Terminal<string, GrammarParsingResult>(
                            str =>
                            {
                                // Left-hand part of the number. The predicate below passes the
                                // token to Regex.IsMatch with the pattern [0-9]{1,2}, and
                                // int.Parse turns the text into NumericValue. int.Parse throws a
                                // FormatException on text that is not a whole number, so a token
                                // the predicate accepts must also parse.
                                return new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = int.Parse(str)
                                };
                            },
                            str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                            str =>
                            {
                                // Right-hand part, tested with the pattern [0-9]{3}. Its value is
                                // added unchanged to the left-hand value times 1000, so "3,050"
                                // gives 3 * 1000 + 50 = 3050.
                                return new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = int.Parse(str)
                                };
                            },
                            str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))));
            }));

            // Title words come from a table lookup keyed by "datatype-name" and "name" for the
            // given culture and parseType. The title nonterminal below has this element as its
            // only production.
            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));

            #endregion

            #region Define Production Elements & Rules

            #region Elements

            // Handles for the four separators and for the innermost level's two number slots.
            // Their productions are added just below, and later rules reach the same objects again
            // by name through fnGetElement.
            var ndDash = fnGetNT("dash");
            var ndPeriod = fnGetNT("period");
            var ndSemicolonWS = fnGetNT("semicolon-ws");
            var ndCommaWS = fnGetNT("comma-ws");

            // Despite the Field16 in their names, these two variables hold the end-level17 and
            // start-level17 nonterminals, which are the deepest level of the hierarchy.
            var ndEndField16 = fnGetNT("end-level17");
            var ndStartField16 = fnGetNT("start-level17");

            #endregion

            // Reused for each production built with the CreateProduction overload that takes
            // parseType. That overload can return null, so each result is checked before it is
            // attached.
            Production<string, GrammarParsingResult> production;

            #region Separators
            #region Dash: <ws>? <dash> <ws>?
            // The dash accepts any character in the Unicode dash-punctuation category \p{Pd}, so a
            // hyphen-minus, an en dash or an em dash can all separate the two ends of a range.
            // Whitespace on either side is optional, and a missing side contributes
            // GrammarParsingResult.Empty.
            ndDash.AddProduction(
                CreateProduction(
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region Period: <ws>? <period> <ws>?
            // The period separates one level from the next deeper level. Each levelN-levelM-sep
            // element below reduces to this one element, which allows optional whitespace on both
            // sides.
            ndPeriod.AddProduction(
                CreateProduction(
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region Semicolon-ws: <ws>? <semicolon> <ws>
            // List separator. Whitespace before the semicolon is optional, but the trailing ws is
            // not wrapped in AsOptional. So "3; 4" matches this element and "3;4" does not.
            ndSemicolonWS.AddProduction(
                CreateProduction(
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")));
            #endregion

            #region Comma-ws: <ws>? <comma> <ws>
            // Same shape as semicolon-ws, with a comma. "3, 4" matches, and "3,4" does not,
            // because whitespace after the comma is required.
            ndCommaWS.AddProduction(
                CreateProduction(
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws")));
            #endregion
            #endregion

            #region Book Parts
            #region <Range-ending> <lower-letter> <Duration> parts
            // Each number slot for levels 3 to 17 gets three alternatives, one per numbering form,
            // for both its end and start variants. The number itself is labelled with AsField as
            // field N, and the paired field N-1 receives a fixed value: 1 for the letter forms and
            // 0 for arabic. For example, "b" as a level17 end is labelled end-field17 and assigns
            // 1 to end-field16.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments:new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field16", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field17")));

            // When CreateProduction returns null for this parseType, end-level17 simply has no
            // lower-letter alternative. The remaining forms are still added.
            if (production != null) ndEndField16.AddProduction(production);

            // Start-side twin of the production above. It uses the same token and the same
            // assignment value, with start-field names in place of end-field names.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field16", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field17")));

            if (production != null) ndStartField16.AddProduction(production);


            #endregion

            #region <Range-ending> <upper-letter> <Duration> parts
            // Upper-case letters get the same assignment value, 1, as lower-case ones. The paired
            // field therefore does not distinguish the two letter cases; only the arabic
            // alternative below assigns 0.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field16", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field17")));

            if (production != null) ndEndField16.AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field16", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field17")));

            if (production != null) ndStartField16.AddProduction(production);
            #endregion

            #region <Range-ending> <arabic> <Duration> parts
            // Arabic alternative for level17. It assigns 0 to end-field16 and labels the number
            // end-field17. Its start twin follows with the start-field names.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field16", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field17")));

            if (production != null) ndEndField16.AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field16", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field17")));

            if (production != null) ndStartField16.AddProduction(production);
            #endregion

            #region <Range-ending> <lower-letter> <Duration> parts
            // Level15 repeats the pattern one step up, using fields 15 and 14. These nonterminals
            // are reached only by name, with no local variables.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field14", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field15")));

            if (production != null) fnGetNT("end-level15").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field14", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field15")));

            if (production != null) fnGetNT("start-level15").AddProduction(production);


            #endregion

            #region <Range-ending> <upper-letter> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field14", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field15")));

            if (production != null) fnGetNT("end-level15").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field14", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field15")));

            if (production != null) fnGetNT("start-level15").AddProduction(production);
            #endregion

            #region <Range-ending> <arabic> <Duration> parts
            // Arabic alternative for level15, with 0 in the paired field. The same three-way
            // choice is repeated for levels 13, 11, 9, 7, 5 and 3 below, each using fields N and
            // N-1.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field14", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field15")));

            if (production != null) fnGetNT("end-level15").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field14", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field15")));

            if (production != null) fnGetNT("start-level15").AddProduction(production);
            #endregion

            #region <Range-ending> <lower-alpha> <Duration> parts
            // Level13 slots, using field 13 for the number and field 12 for the assignment.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field12", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field13")));

            if (production != null) fnGetNT("end-level13").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field12", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field13")));

            if (production != null) fnGetNT("start-level13").AddProduction(production);


            #endregion

            #region <Range-ending> <upper-alpha> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field12", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field13")));

            if (production != null) fnGetNT("end-level13").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field12", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field13")));

            if (production != null) fnGetNT("start-level13").AddProduction(production);
            #endregion

            #region <Range-ending> <arabic> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field12", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field13")));

            if (production != null) fnGetNT("end-level13").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field12", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field13")));

            if (production != null) fnGetNT("start-level13").AddProduction(production);
            #endregion

            #region <Range-ending> <lower-alpha> <Duration> parts
            // Level11 slots, using fields 11 and 10.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field10", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field11")));

            if (production != null) fnGetNT("end-level11").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field10", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field11")));

            if (production != null) fnGetNT("start-level11").AddProduction(production);


            #endregion

            #region <Range-ending> <upper-alpha> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field10", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field11")));

            if (production != null) fnGetNT("end-level11").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field10", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field11")));

            if (production != null) fnGetNT("start-level11").AddProduction(production);
            #endregion

            #region <Range-ending> <arabic> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field10", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field11")));

            if (production != null) fnGetNT("end-level11").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field10", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field11")));

            if (production != null) fnGetNT("start-level11").AddProduction(production);
            #endregion

            #region <Range-ending> <lower-alpha> <Duration> parts
            // Level9 slots, using fields 9 and 8.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field8", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field9")));

            if (production != null) fnGetNT("end-level9").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field8", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field9")));

            if (production != null) fnGetNT("start-level9").AddProduction(production);


            #endregion

            #region <Range-ending> <upper-alpha> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field8", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field9")));

            if (production != null) fnGetNT("end-level9").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field8", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field9")));

            if (production != null) fnGetNT("start-level9").AddProduction(production);
            #endregion

            #region <Range-ending> <arabic> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field8", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field9")));

            if (production != null) fnGetNT("end-level9").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field8", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field9")));

            if (production != null) fnGetNT("start-level9").AddProduction(production);
            #endregion

            #region <Range-ending> <lower-alpha> <Duration> parts
            // Level7 slots, using fields 7 and 6.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field6", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field7")));

            if (production != null) fnGetNT("end-level7").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field6", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field7")));

            if (production != null) fnGetNT("start-level7").AddProduction(production);


            #endregion

            #region <Range-ending> <upper-alpha> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field6", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field7")));

            if (production != null) fnGetNT("end-level7").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field6", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field7")));

            if (production != null) fnGetNT("start-level7").AddProduction(production);
            #endregion

            #region <Range-ending> <arabic> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field6", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field7")));

            if (production != null) fnGetNT("end-level7").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field6", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field7")));

            if (production != null) fnGetNT("start-level7").AddProduction(production);
            #endregion

            #region <Range-ending> <lower-alpha> <Duration> parts
            // Level5 slots, using fields 5 and 4.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5")));

            if (production != null) fnGetNT("end-level5").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null) fnGetNT("start-level5").AddProduction(production);


            #endregion

            #region <Range-ending> <upper-alpha> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field5")));

            if (production != null) fnGetNT("end-level5").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null) fnGetNT("start-level5").AddProduction(production);
            #endregion

            #region <Range-ending> <arabic> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));

            if (production != null) fnGetNT("end-level5").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null) fnGetNT("start-level5").AddProduction(production);
            #endregion

            #region <Range-ending> <lower-alpha> <Duration> parts
            // Level3 slots, using fields 3 and 2. This is the shallowest level with letter
            // alternatives.
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field2", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3")));

            if (production != null) fnGetNT("end-level3").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field2", 1) },
                                        elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3")));

            if (production != null) fnGetNT("start-level3").AddProduction(production);


            #endregion

            #region <Range-ending> <upper-alpha> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field2", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field3")));

            if (production != null) fnGetNT("end-level3").AddProduction(production);

            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field2", 1) },
                                        elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field3")));

            if (production != null) fnGetNT("start-level3").AddProduction(production);
            #endregion

            #region <Range-ending> <arabic> <Duration> parts
            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field2", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));

            if (production != null) fnGetNT("end-level3").AddProduction(production);


            production = CreateProduction(
                                        parseType,
                                        aFieldAssignments: new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field2", 0) },
                                        elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));

            if (production != null) fnGetNT("start-level3").AddProduction(production);
            #endregion

            #region <Range-ending> arabic
            // Level1 is built with the plain CreateProduction overload, so no null check is
            // needed. It has no paired field assignment: the arabic number is labelled end-field1
            // here, or start-field1 below, and nothing else is set.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNT("end-level1").AddProduction(production);
            #endregion

            #region <Range-ending> arabic
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNT("start-level1").AddProduction(production);
            #endregion

            #region <title>
            // The title is the table-driven datatype-name element on its own. title-range and
            // title-ending place it in front of the level1 numbers.
            production = CreateProduction(
                fnGetElement("datatype-name"));
            fnGetNT("title").AddProduction(production);
            #endregion
            #endregion

            #region <list-sep>
            // list-sep has two alternatives, comma-ws and semicolon-ws. It appears only in the
            // productions added when parseType is not ParseType.Min.
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNT("list-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNT("list-sep").AddProduction(production);
            #endregion
            
            #region <level15-level17-sep>
            // Every separator between two adjacent levels is a period, each under its own name. To
            // change the punctuation between one pair of levels, change only that name's
            // production, and the rules that use the name pick it up.
            production = CreateProduction(fnGetElement("period"));
            fnGetNT("level15-level17-sep").AddProduction(production);
            #endregion

            #region <level13-level15-sep>
            production = CreateProduction(fnGetElement("period"));
            fnGetNT("level13-level15-sep").AddProduction(production);
            #endregion

            #region <level11-level13-sep>
            production = CreateProduction(fnGetElement("period"));
            fnGetNT("level11-level13-sep").AddProduction(production);
            #endregion

            #region <level9-level11-sep>
            production = CreateProduction(fnGetElement("period"));
            fnGetNT("level9-level11-sep").AddProduction(production);
            #endregion

            #region <level7-level9-sep>
            production = CreateProduction(fnGetElement("period"));
            fnGetNT("level7-level9-sep").AddProduction(production);
            #endregion

            #region <level5-level7-sep>
            production = CreateProduction(fnGetElement("period"));
            fnGetNT("level5-level7-sep").AddProduction(production);
            #endregion

            #region <level3-level5-sep>
            production = CreateProduction(fnGetElement("period"));
            fnGetNT("level3-level5-sep").AddProduction(production);
            #endregion

            #region <level1-level3-sep>
            production = CreateProduction(fnGetElement("period"));
            fnGetNT("level1-level3-sep").AddProduction(production);
            #endregion
            
            #region <title-level1-sep>
            // Between the title and level1 only optional whitespace is needed. So "Name 2" and
            // "Name2" both read 2 as level1, provided the title element accepts "Name".
            production = CreateProduction(fnGetElement("ws")
                                            .AsOptional(GrammarParsingResult.Empty));

            fnGetNT("title-level1-sep").AddProduction(production);
            #endregion

            #region <anchored>
            // anchored-ending and anchored-range simply restate title-ending and title-range.
            // Every next-levelN and levelN-ending offers one of them as its first alternative, so
            // a list item or a range end may start over with a full title.
            production = CreateProduction(fnGetElement("title-ending"));
            fnGetNT("anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("title-range"));
            fnGetNT("anchored-range").AddProduction(production);

            #endregion

            #region <Level17-Ending> Rules

            // next-level17 is what may follow a list separator at level17. It is either a
            // title-anchored range or another level17-range. That range can itself carry a further
            // list, so lists of any length chain through this recursion.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNT("next-level17").AddProduction(production);

            production = CreateProduction(fnGetElement("level17-range"));
            fnGetNT("next-level17").AddProduction(production);

            #region <Level17-Ending>
            // Under ParseType.Min no list productions are added, which leaves only single values
            // and dash ranges. The same check guards every list production at every level.
            if (parseType != ParseType.Min)
            {
                // A list of range ends. end-level17 is checked alone with ValidateSequence, then
                // combined with list-sep and the next item marked by AsNext. The whole combination
                // is then checked with ValidateSequence again. Because the calls are chained, the
                // first Validate applies to end-level17 only and the last applies to the full
                // sequence.
                var local_anchored = fnGetNT("end-level17");

                production = CreateProduction(
                   local_anchored
                      .Validate(ValidateSequence)
                      .FollowedBy(GrammarParsingResult.Combine,
                                  fnGetElement("list-sep"))
                      .FollowedBy(GrammarParsingResult.Combine,
                                  fnGetElement("next-level17")
                                      .Transform(GrammarParsingResult.AsNext))
                      .Validate(ValidateSequence));

                fnGetNT("level17-ending-asc").AddProduction(production);
            }

            // A single end value. When parseType is Min this is the only production of
            // level17-ending-asc.
            production = CreateProduction(fnGetElement("end-level17"));
            fnGetNT("level17-ending-asc").AddProduction(production);

            // level17-ending, used after a dash, is either a title-anchored ending or an optional
            // level15 prefix followed by the level17 end. The prefix lets a range end restate
            // higher levels. For example, in "4.2-5.1" the end "5." restates level15 and 1 is the
            // level17 end.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNT("level17-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("level15-ending-desc")
                                                .AsOptional(GrammarParsingResult.Empty),
                                          fnGetElement("level17-ending-asc"));
            fnGetNT("level17-ending").AddProduction(production);
            #endregion

            #region <Level17-Asc>

            // Start-side list: start-level17, a list separator and the next item. It uses the same
            // two-stage ValidateSequence wrapping as the ending list above.
            if (parseType != ParseType.Min)
            {
                production = CreateProduction(
                    fnGetElement("start-level17")
                       .Validate(ValidateSequence)
                       .FollowedBy(GrammarParsingResult.Combine, 
                                   fnGetElement("list-sep"))
                       .FollowedBy(GrammarParsingResult.Combine, 
                                   fnGetElement("next-level17")
                                        .Transform(GrammarParsingResult.AsNext))
                       .Validate(ValidateSequence));

                fnGetNT("level17-asc").AddProduction(production);
            }

            // A start value with an optional tail made of a dash and level17-ending. When the tail
            // is missing, the optional yields GrammarParsingResult.Empty, so a lone "3" is
            // accepted at this level as well as "3-7". Level17 has no cont element because no
            // deeper level exists.
            production = CreateProduction(
                fnGetElement("start-level17"), 
                fnGetElement("dash")
                    .FollowedBy(GrammarParsingResult.Combine, 
                                fnGetElement("level17-ending"))
                    .AsOptional(GrammarParsingResult.Empty));

            fnGetNT("level17-asc").AddProduction(production);
            #endregion

            #region <Level17-Range>

            // level17-range is an optional level15 prefix followed by level17-asc. The prefix is
            // checked with ValidateRange even when it came back Empty, and ValidateRange is
            // applied again to the combined result.
            production = CreateProduction(
                fnGetElement("level15-desc")
                    .AsOptional(GrammarParsingResult.Empty)
                    .Validate(ValidateRange)
                    .FollowedBy(GrammarParsingResult.Combine,
                                fnGetElement("level17-asc"))
                    .Validate(ValidateRange));

            fnGetNT("level17-range").AddProduction(production);
            #endregion
            #endregion

            #region <Level15-Ending> Rules

            // Level15 and each shallower level follow one template made of next, ending-desc-all,
            // ending-desc, ending-asc, ending, desc-all, desc, cont, asc and range elements. The
            // ending-desc and desc forms are prefixes that end in this level's separator. The
            // ending-asc and cont forms extend downward into the next deeper level.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNT("next-level15").AddProduction(production);

            production = CreateProduction(fnGetElement("level15-range"));
            fnGetNT("next-level15").AddProduction(production);

            #region <Level15-Ending-Desc>
            // The -all variant makes the level13 prefix mandatory, while level15-ending-desc just
            // below accepts it as optional.
            production = CreateProduction(fnGetElement("level13-ending-desc"), fnGetElement("end-level15"), fnGetElement("level15-level17-sep"));
            fnGetNT("level15-ending-desc-all").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("level13-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level15"),
                    fnGetElement("level15-level17-sep"));

            fnGetNT("level15-ending-desc").AddProduction(production);
            #endregion

            #region <Level15-Ending-Asc>
            if (parseType != ParseType.Min)
            {
                var local_anchored = fnGetNT("end-level15");

                production = CreateProduction(
                   local_anchored
                      .Validate(ValidateSequence)
                      .FollowedBy(GrammarParsingResult.Combine,
                                  fnGetElement("list-sep"))
                      .FollowedBy(GrammarParsingResult.Combine,
                                  fnGetElement("next-level15")
                                      .Transform(GrammarParsingResult.AsNext))
                      .Validate(ValidateSequence));

                fnGetNT("level15-ending-asc").AddProduction(production);
            }

            // A single end value with an optional descent made of a period and level17-ending-asc.
            // So after a dash, "6.2" can mean level15 value 6 with level17 value 2.
            production = CreateProduction(
                fnGetElement("end-level15"),
                fnGetElement("level15-level17-sep")
                    .FollowedBy(GrammarParsingResult.Combine, 
                                fnGetElement("level17-ending-asc"))
                    .AsOptional(GrammarParsingResult.Empty));

            fnGetNT("level15-ending-asc").AddProduction(production);
            #endregion

            #region <Level15-Ending>
            // The level15-ending alternatives, in the order they are added: a title-anchored
            // ending, the list form (skipped under Min), a full higher-level prefix with descent
            // into level17, and an optional prefix with the end value alone.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNT("level15-ending").AddProduction(production);

            if (parseType != ParseType.Min)
            {
                // A list whose first item may carry a restated level13 prefix. The optional prefix
                // is validated alone; end-level15, list-sep and the AsNext-marked next item are
                // then combined, and the whole is validated.
                production = CreateProduction(
                    fnGetElement("level13-ending-desc")
                       .AsOptional(GrammarParsingResult.Empty)
                       .Validate(ValidateSequence)
                       .FollowedBy(GrammarParsingResult.Combine,
                                   fnGetElement("end-level15"))
                       .FollowedBy(GrammarParsingResult.Combine,
                                   fnGetElement("list-sep"))
                       .FollowedBy(GrammarParsingResult.Combine,
                                   fnGetElement("next-level15")
                                            .Transform(GrammarParsingResult.AsNext))
                       .Validate(ValidateSequence));

                fnGetNT("level15-ending").AddProduction(production);
            }

            // All four parts are mandatory here: level13-ending-desc-all, the end value, the
            // separator and level17-ending-asc. A range end of this shape both restates every
            // higher level and descends one level.
            production = CreateProduction(
                fnGetElement("level13-ending-desc-all"),
                fnGetElement("end-level15"),
                fnGetElement("level15-level17-sep"),
                fnGetElement("level17-ending-asc"));
            fnGetNT("level15-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("level13-ending-desc").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-level15"));
            fnGetNT("level15-ending").AddProduction(production);
            #endregion

            #region <Level15-Desc-All>
            // Prefix for a range whose start restates the higher levels: level13-desc-all, then
            // start-level15 and the separator.
            production = CreateProduction(
                fnGetElement("level13-desc-all"),
                fnGetElement("start-level15"),
                fnGetElement("level15-level17-sep"));
            fnGetNT("level15-desc-all").AddProduction(production);
            #endregion

            #region <Level15-Desc>
            // Optional-prefix form of the start chain. level17-range uses it, so a range start can
            // give the higher levels or leave them out.
            production = CreateProduction(
                fnGetElement("level13-desc")
                    .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level15"),
                    fnGetElement("level15-level17-sep"));
            fnGetNT("level15-desc").AddProduction(production);
            #endregion

            #region <Level15-Cont>
            // level15-cont continues a start value in one of two ways. It can go sideways into a
            // range, with a dash and level15-ending, or downward, with the separator and
            // level17-asc. The downward branch can carry its own dash range at level17.
            production = CreateProduction(
                fnGetElement("dash"),
                fnGetElement("level15-ending"));
            fnGetNT("level15-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("level15-level17-sep"),
                fnGetElement("level17-asc"));
            fnGetNT("level15-cont").AddProduction(production);
            #endregion

            #region <Level15-Asc>

            // A list of start values at level15, validated the same way as the other list
            // productions.
            if (parseType != ParseType.Min)
            {
                production = CreateProduction(
                    fnGetElement("start-level15")
                       .Validate(ValidateSequence)
                       .FollowedBy(GrammarParsingResult.Combine,
                                   fnGetElement("list-sep"))
                       .FollowedBy(GrammarParsingResult.Combine,
                                   fnGetElement("next-level15")
                                        .Transform(GrammarParsingResult.AsNext))
                       .Validate(ValidateSequence));

                fnGetNT("level15-asc").AddProduction(production);
            }

            // A start value with an optional continuation. With no cont, the result is
            // start-level15 combined with Empty.
            production = CreateProduction(
                fnGetElement("start-level15"),
                fnGetElement("level15-cont")
                    .AsOptional(GrammarParsingResult.Empty));

            fnGetNT("level15-asc").AddProduction(production);
            #endregion

            #region <Level15-Range>
            // level15-range has three forms: a full prefix with a start and a mandatory
            // continuation, a list of start values (skipped under Min), and an optional prefix
            // with a start and an optional dash range. ValidateRange wraps the first form twice,
            // once on the leading prefix and once on the combined result.
            production = CreateProduction(
                fnGetElement("level13-desc-all")
                    .Validate(ValidateRange)
                    .FollowedBy(GrammarParsingResult.Combine,
                                fnGetElement("start-level15"))
                    .FollowedBy(GrammarParsingResult.Combine,
                                fnGetElement("level15-cont"))
                    .Validate(ValidateRange));

            fnGetNT("level15-range").AddProduction(production);

            if (parseType != ParseType.Min)
            {
                production = CreateProduction(
                    fnGetElement("level13-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level15")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("next-level15")
                                        .Transform(GrammarParsingResult.AsNext))
                        .Validate(ValidateSequence));

                fnGetNT("level15-range").AddProduction(production);
            }

            // In this form the inner Validate applies to start-level15 alone, before the optional
            // dash and level15-ending. The outer Validate then sees the start and the ending
            // together. The optional level13-desc sits outside both checks.
            production = CreateProduction(
                fnGetElement("level13-desc").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-level15")
                   .Validate(ValidateRange)
                   .FollowedBy(GrammarParsingResult.Combine,
                               fnGetElement("dash")
                                   .FollowedBy(GrammarParsingResult.Combine,
                                               fnGetElement("level15-ending"))
                                   .AsOptional(GrammarParsingResult.Empty))
                   .Validate(ValidateRange));

            fnGetNT("level15-range").AddProduction(production);
            #endregion
            #endregion

            #region <Level13-Ending> Rules

            // Level13 mirrors the level15 block with every name shifted by two. Its descent goes
            // to level15-asc and level15-ending-asc, and its prefixes come from level11.
            fnGetNT("next-level13")
                .AddProduction(CreateProduction(fnGetElement("anchored-range")));

            fnGetNT("next-level13")
                .AddProduction(CreateProduction(fnGetElement("level13-range")));

            #region <Level13-Ending-Desc-All>
            // Level13's mandatory-prefix ending form, built from level11-ending-desc, the end
            // value and the level13-to-level15 separator.
            fnGetNT("level13-ending-desc-all")
                .AddProduction(CreateProduction(
                     fnGetElement("level11-ending-desc"),
                     fnGetElement("end-level13"),
                     fnGetElement("level13-level15-sep")));
            #endregion

            #region <Level13-Ending-Desc>
            fnGetNT("level13-ending-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level11-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level13"),
                    fnGetElement("level13-level15-sep")));
            #endregion

            #region <Level13-Ending-Asc>
            // A list of level13 end values. Like the other list forms, it is skipped under Min and
            // validated first on end-level13 alone and then on the whole list.
            if (parseType != ParseType.Min)
            {
                fnGetNT("level13-ending-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("end-level13")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level13")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // An end value with an optional descent into level15-ending-asc. That element can
            // itself descend into level17, so a single ending may spell out several deeper levels.
            fnGetNT("level13-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level13"),
                    fnGetElement("level13-level15-sep")
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level15-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level13-Ending>
            fnGetNT("level13-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-ending")));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level13-ending")
                    .AddProduction(CreateProduction(
                        fnGetElement("level11-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("end-level13"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level13")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // Full prefix plus descent, the same four-part shape as at level15, built here on the
            // level11 ending prefix.
            fnGetNT("level13-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level11-ending-desc-all"),
                    fnGetElement("end-level13"),
                    fnGetElement("level13-level15-sep"),
                    fnGetElement("level15-ending-asc")));

            fnGetNT("level13-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level11-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level13")));
            #endregion

            #region <Level13-Desc-All>
            // level13-desc-all requires level11-desc as its prefix. level11-desc allows its own
            // prefix to be absent, so the mandatory part reaches only one level back.
            fnGetNT("level13-desc-all")
                .AddProduction(CreateProduction(
                    fnGetElement("level11-desc"),
                    fnGetElement("start-level13"),
                    fnGetElement("level13-level15-sep")));
            #endregion

            #region <Level13-Desc>
            fnGetNT("level13-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level11-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level13"),
                    fnGetElement("level13-level15-sep")));
            #endregion

            #region <Level13-Cont>
            // level13-cont, like the level15 version, either takes a dash and level13-ending or
            // descends through the separator into level15-asc.
            fnGetNT("level13-cont").AddProduction(CreateProduction(
                fnGetElement("dash"),
                fnGetElement("level13-ending")));

            fnGetNT("level13-cont").AddProduction(CreateProduction(
                fnGetElement("level13-level15-sep"),
                fnGetElement("level15-asc")));
            #endregion

            #region <Level13-Asc>
            if (parseType != ParseType.Min)
            {
                fnGetNT("level13-asc")
                    .AddProduction(
                        CreateProduction(
                            fnGetNT("start-level13")
                                .Validate(ValidateSequence)
                                .FollowedBy(GrammarParsingResult.Combine,
                                            fnGetElement("list-sep"))
                                .FollowedBy(GrammarParsingResult.Combine,
                                            fnGetElement("next-level13")
                                                .Transform(GrammarParsingResult.AsNext))
                                .Validate(ValidateSequence)));
            }

            fnGetNT("level13-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-level13"),
                    fnGetElement("level13-cont")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level13-Range>
            // Range forms for level13, in the same order as at level15: full prefix with
            // continuation, list of starts, then optional prefix with an optional dash range.
            fnGetNT("level13-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("level11-desc-all")
                            .Validate(ValidateRange)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("start-level13"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("level13-cont"))
                            .Validate(ValidateRange)));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level13-range")
                    .AddProduction(
                        CreateProduction(
                            fnGetElement("level11-desc")
                                .AsOptional(GrammarParsingResult.Empty),
                            fnGetElement("start-level13")
                                .Validate(ValidateSequence)
                                .FollowedBy(GrammarParsingResult.Combine,
                                            fnGetElement("list-sep"))
                                .FollowedBy(GrammarParsingResult.Combine,
                                            fnGetElement("next-level13")
                                                .Transform(GrammarParsingResult.AsNext))
                                .Validate(ValidateSequence)));
            }

            fnGetNT("level13-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("level11-desc").AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level13")
                            .Validate(ValidateRange)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("dash")
                                            .FollowedBy(GrammarParsingResult.Combine,
                                                        fnGetElement("level13-ending"))
                                            .AsOptional(GrammarParsingResult.Empty))
                            .Validate(ValidateRange)));
            #endregion
            #endregion

            #region <Level11-Ending> Rules

            // Level11 block, with the same template shifted again. Its prefixes come from level9
            // and its descent goes to level13.
            fnGetNT("next-level11")
                .AddProduction(CreateProduction(fnGetElement("anchored-range")));

            fnGetNT("next-level11")
                .AddProduction(CreateProduction(fnGetElement("level11-range")));

            #region <Level11-Ending-Desc-All>
            // level11-ending-desc-all requires the level9 ending prefix, while level11-ending-desc
            // below accepts it as optional.
            fnGetNT("level11-ending-desc-all")
                .AddProduction(CreateProduction(
                     fnGetElement("level9-ending-desc"),
                     fnGetElement("end-level11"),
                     fnGetElement("level11-level13-sep")));
            #endregion

            #region <Level11-Ending-Desc>
            fnGetNT("level11-ending-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level9-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level11"),
                    fnGetElement("level11-level13-sep")));
            #endregion

            #region <Level11-Ending-Asc>
            if (parseType != ParseType.Min)
            {
                fnGetNT("level11-ending-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("end-level11")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, 
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, 
                                        fnGetElement("next-level11")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // An end value with an optional descent into level13-ending-asc, which can continue on
            // to level15 and level17.
            fnGetNT("level11-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level11"), 
                    fnGetElement("level11-level13-sep")
                        .FollowedBy(GrammarParsingResult.Combine, 
                                    fnGetElement("level13-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level11-Ending>
            // The level11-ending alternatives: title-anchored, list (skipped under Min), full
            // prefix with descent, and optional prefix with the end value.
            fnGetNT("level11-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-ending")));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level11-ending")
                    .AddProduction(CreateProduction(
                        fnGetElement("level9-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("end-level11"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level11")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // All four parts are mandatory: the level9 full ending prefix, end-level11, the
            // separator and level13-ending-asc.
            fnGetNT("level11-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level9-ending-desc-all") ,
                    fnGetElement("end-level11") ,
                    fnGetElement("level11-level13-sep") ,
                    fnGetElement("level13-ending-asc")));

            fnGetNT("level11-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level9-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level11")));
            #endregion

            #region <Level11-Desc-All>
            // Mandatory-prefix start chain ending at level11, used by level13-range's first form
            // through level11-desc-all.
            fnGetNT("level11-desc-all")
                .AddProduction(CreateProduction(
                    fnGetElement("level9-desc"),
                    fnGetElement("start-level11"),
                    fnGetElement("level11-level13-sep")));
            #endregion

            #region <Level11-Desc>
            // Optional-prefix start chain. It lets level13 ranges and the deeper levels restate
            // level11 and any shallower levels, or none of them.
            fnGetNT("level11-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level9-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level11"),
                    fnGetElement("level11-level13-sep")));
            #endregion

            #region <Level11-Cont>
            // level11-cont: either a dash and a level11 ending, or a period descending into
            // level13-asc.
            fnGetNT("level11-cont").AddProduction(CreateProduction(
                fnGetElement("dash"),
                fnGetElement("level11-ending")));

            fnGetNT("level11-cont").AddProduction(CreateProduction(
                fnGetElement("level11-level13-sep"),
                fnGetElement("level13-asc")));
            #endregion

            #region <Level11-Asc>

            if (parseType != ParseType.Min)
            {
                fnGetNT("level11-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("start-level11")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level11")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // A start value at level11 with an optional continuation sideways or downward.
            fnGetNT("level11-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-level11"),
                    fnGetElement("level11-cont")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level11-Range>
            // The three range forms for level11, matching the shape used at levels 13 and 15.
            fnGetNT("level11-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level9-desc-all")
                        .Validate(ValidateRange)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("start-level11"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("level11-cont"))
                            .Validate(ValidateRange)));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level11-range")
                    .AddProduction(CreateProduction(
                        fnGetElement("level9-desc")
                            .AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level11")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level11")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            fnGetNT("level11-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level9-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level11")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("dash")
                                        .FollowedBy(GrammarParsingResult.Combine,
                                                    fnGetElement("level11-ending"))
                                        .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            #endregion
            #endregion

            #region <Level9-Ending> Rules

            // Level9 block, with prefixes from level7 and descent into level11.
            fnGetNT("next-level9")
                .AddProduction(CreateProduction(fnGetElement("anchored-range")));

            fnGetNT("next-level9")
                .AddProduction(CreateProduction(fnGetElement("level9-range")));

            #region <Level9-Ending-Desc-All>
            // The level9 ending prefix with mandatory level7 ending prefix, end-level9 and
            // separator.
            fnGetNT("level9-ending-desc-all")
                .AddProduction(CreateProduction(
                     fnGetElement("level7-ending-desc"),
                     fnGetElement("end-level9"),
                     fnGetElement("level9-level11-sep")));
            #endregion

            #region <Level9-Ending-Desc>
            fnGetNT("level9-ending-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level7-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level9"),
                    fnGetElement("level9-level11-sep")));
            #endregion

            #region <Level9-Ending-Asc>
            if (parseType != ParseType.Min)
            {
                fnGetNT("level9-ending-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("end-level9")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, 
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level9")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // An end value with an optional descent through the separator into level11-ending-asc.
            fnGetNT("level9-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level9"), 
                    fnGetElement("level9-level11-sep")
                        .FollowedBy(GrammarParsingResult.Combine, 
                                    fnGetElement("level11-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level9-Ending>
            // The level9-ending alternatives, in the same order as the deeper levels.
            fnGetNT("level9-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-ending")));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level9-ending")
                    .AddProduction(CreateProduction(
                        fnGetElement("level7-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("end-level9"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level9")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // A full ending prefix from level7 down, end-level9, separator and level11-ending-asc,
            // with no part optional.
            fnGetNT("level9-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level7-ending-desc-all") , 
                    fnGetElement("end-level9") , 
                    fnGetElement("level9-level11-sep") , 
                    fnGetElement("level11-ending-asc")));

            fnGetNT("level9-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level7-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level9")));
            #endregion

            #region <Level9-Desc-All>
            fnGetNT("level9-desc-all")
                .AddProduction(CreateProduction(
                    fnGetElement("level7-desc"),
                    fnGetElement("start-level9"),
                    fnGetElement("level9-level11-sep")));
            #endregion

            #region <Level9-Desc>
            fnGetNT("level9-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level7-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level9"),
                    fnGetElement("level9-level11-sep")));
            #endregion

            #region <Level9-Cont>
            // level9-cont: either a dash and a level9 ending, or a period leading into
            // level11-asc.
            fnGetNT("level9-cont").AddProduction(CreateProduction(
                fnGetElement("dash"),
                fnGetElement("level9-ending")));

            fnGetNT("level9-cont").AddProduction(CreateProduction(
                fnGetElement("level9-level11-sep"),
                fnGetElement("level11-asc")));
            #endregion

            #region <Level9-Asc>

            if (parseType != ParseType.Min)
            {
                fnGetNT("level9-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("start-level9")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level9")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            fnGetNT("level9-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-level9"),
                    fnGetElement("level9-cont")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level9-Range>
            // The level9 ranges: full prefix and continuation, list of starts (skipped under Min),
            // and optional prefix with an optional dash range.
            fnGetNT("level9-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level7-desc-all")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("start-level9"))
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level9-cont"))
                        .Validate(ValidateRange)));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level9-range")
                    .AddProduction(CreateProduction(
                        fnGetElement("level7-desc")
                            .AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level9")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level9")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            fnGetNT("level9-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level7-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level9")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("dash")
                                        .FollowedBy(GrammarParsingResult.Combine,
                                                    fnGetElement("level9-ending"))
                                        .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            #endregion
            #endregion

            #region <Level7-Ending> Rules

            // Level7 block, with prefixes from level5 and descent into level9.
            fnGetNT("next-level7")
                .AddProduction(CreateProduction(fnGetElement("anchored-range")));

            fnGetNT("next-level7")
                .AddProduction(CreateProduction(fnGetElement("level7-range")));

            #region <Level7-Ending-Desc-All>
            // The level7 ending prefix with mandatory level5 ending prefix.
            fnGetNT("level7-ending-desc-all")
                .AddProduction(CreateProduction(
                     fnGetElement("level5-ending-desc"),
                     fnGetElement("end-level7"),
                     fnGetElement("level7-level9-sep")));
            #endregion

            #region <Level7-Ending-Desc>
            fnGetNT("level7-ending-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level5-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level7"),
                    fnGetElement("level7-level9-sep")));
            #endregion

            #region <Level7-Ending-Asc>
            if (parseType != ParseType.Min)
            {
                fnGetNT("level7-ending-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("end-level7")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, 
                                        fnGetElement("next-level7")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // An end value optionally followed by a period and level9-ending-asc.
            fnGetNT("level7-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level7"),
                    fnGetElement("level7-level9-sep")
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level9-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level7-Ending>
            fnGetNT("level7-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-ending")));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level7-ending")
                    .AddProduction(CreateProduction(
                        fnGetElement("level5-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("end-level7"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level7")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // A four-part ending built from level5-ending-desc-all, end-level7, its separator and
            // level9-ending-asc.
            fnGetNT("level7-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level5-ending-desc-all") , 
                    fnGetElement("end-level7") , 
                    fnGetElement("level7-level9-sep") , 
                    fnGetElement("level9-ending-asc")));

            fnGetNT("level7-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level5-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level7")));
            #endregion

            #region <Level7-Desc-All>
            fnGetNT("level7-desc-all")
                .AddProduction(CreateProduction(
                    fnGetElement("level5-desc"),
                    fnGetElement("start-level7"),
                    fnGetElement("level7-level9-sep")));
            #endregion

            #region <Level7-Desc>
            fnGetNT("level7-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level5-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level7"),
                    fnGetElement("level7-level9-sep")));
            #endregion

            #region <Level7-Cont>
            // level7-cont: either a dash range or a downward step into level9-asc.
            fnGetNT("level7-cont").AddProduction(CreateProduction(
                fnGetElement("dash"),
                fnGetElement("level7-ending")));

            fnGetNT("level7-cont").AddProduction(CreateProduction(
                fnGetElement("level7-level9-sep"),
                fnGetElement("level9-asc")));
            #endregion

            #region <Level7-Asc>

            if (parseType != ParseType.Min)
            {
                fnGetNT("level7-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("start-level7")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level7")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            fnGetNT("level7-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-level7"),
                    fnGetElement("level7-cont")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level7-Range>
            // The level7 ranges in the shared three-form order.
            fnGetNT("level7-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level5-desc-all")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("start-level7"))
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level7-cont"))
                        .Validate(ValidateRange)));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level7-range")
                    .AddProduction(CreateProduction(
                        fnGetElement("level5-desc")
                            .AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level7")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level7")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            fnGetNT("level7-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level5-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level7")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("dash")
                                        .FollowedBy(GrammarParsingResult.Combine,
                                                    fnGetElement("level7-ending"))
                                        .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            #endregion
            #endregion

            #region <Level5-Ending> Rules

            // Level5 block, with prefixes from level3 and descent into level7.
            fnGetNT("next-level5")
                .AddProduction(CreateProduction(fnGetElement("anchored-range")));

            fnGetNT("next-level5")
                .AddProduction(CreateProduction(fnGetElement("level5-range")));

            #region <Level5-Ending-Desc-All>
            // The level5 ending prefix with mandatory level3 ending prefix.
            fnGetNT("level5-ending-desc-all")
                .AddProduction(CreateProduction(
                     fnGetElement("level3-ending-desc"),
                     fnGetElement("end-level5"),
                     fnGetElement("level5-level7-sep")));
            #endregion

            #region <Level5-Ending-Desc>
            fnGetNT("level5-ending-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level3-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level5"),
                    fnGetElement("level5-level7-sep")));
            #endregion

            #region <Level5-Ending-Asc>
            if (parseType != ParseType.Min)
            {
                fnGetNT("level5-ending-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("end-level5")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, 
                                        fnGetElement("next-level5")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // An end value optionally followed by a period and level7-ending-asc.
            fnGetNT("level5-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level5"),
                    fnGetElement("level5-level7-sep")
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level7-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level5-Ending>
            fnGetNT("level5-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-ending")));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level5-ending")
                    .AddProduction(CreateProduction(
                        fnGetElement("level3-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("end-level5"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level5")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // A four-part ending: level3-ending-desc-all, end-level5, its separator and
            // level7-ending-asc.
            fnGetNT("level5-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level3-ending-desc-all") , 
                    fnGetElement("end-level5") , 
                    fnGetElement("level5-level7-sep") , 
                    fnGetElement("level7-ending-asc")));

            fnGetNT("level5-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level3-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level5")));
            #endregion

            #region <Level5-Desc-All>
            fnGetNT("level5-desc-all")
                .AddProduction(CreateProduction(
                    fnGetElement("level3-desc"),
                    fnGetElement("start-level5"),
                    fnGetElement("level5-level7-sep")));
            #endregion

            #region <Level5-Desc>
            fnGetNT("level5-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level3-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level5"),
                    fnGetElement("level5-level7-sep")));
            #endregion

            #region <Level5-Cont>
            // level5-cont: either a dash and level5-ending, or a period leading into level7-asc.
            fnGetNT("level5-cont").AddProduction(CreateProduction(
                fnGetElement("dash"),
                fnGetElement("level5-ending")));

            fnGetNT("level5-cont").AddProduction(CreateProduction(
                fnGetElement("level5-level7-sep"),
                fnGetElement("level7-asc")));
            #endregion

            #region <Level5-Asc>

            if (parseType != ParseType.Min)
            {
                fnGetNT("level5-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("start-level5")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level5")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            fnGetNT("level5-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-level5"),
                    fnGetElement("level5-cont")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level5-Range>
            // The level5 ranges: level3-desc-all with start and continuation, the list form, then
            // optional prefix with start and optional dash range.
            fnGetNT("level5-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level3-desc-all")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("start-level5"))
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level5-cont"))
                        .Validate(ValidateRange)));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level5-range")
                    .AddProduction(CreateProduction(
                        fnGetElement("level3-desc")
                            .AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level5")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level5")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            fnGetNT("level5-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level3-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level5")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("dash")
                                        .FollowedBy(GrammarParsingResult.Combine,
                                                    fnGetElement("level5-ending"))
                                        .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            #endregion
            #endregion

            #region <Level3-Ending> Rules

            // Level3 block, whose prefixes come from level1 and whose descent goes to level5. Its
            // ending and first range form are shaped differently from the deeper levels.
            fnGetNT("next-level3")
                .AddProduction(CreateProduction(fnGetElement("anchored-range")));

            fnGetNT("next-level3")
                .AddProduction(CreateProduction(fnGetElement("level3-range")));

            #region <Level3-Ending-Desc-All>
            // level3-ending-desc-all uses level1-ending-desc, which is just a level1 end and a
            // period, because level1 has nothing shallower.
            fnGetNT("level3-ending-desc-all")
                .AddProduction(CreateProduction(
                     fnGetElement("level1-ending-desc"),
                     fnGetElement("end-level3"),
                     fnGetElement("level3-level5-sep")));
            #endregion

            #region <Level3-Ending-Desc>
            fnGetNT("level3-ending-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level1-ending-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level3"),
                    fnGetElement("level3-level5-sep")));
            #endregion

            #region <Level3-Ending-Asc>
            if (parseType != ParseType.Min)
            {
                fnGetNT("level3-ending-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("end-level3")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, 
                                        fnGetElement("next-level3")
                                            .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // An end value optionally followed by a period and level5-ending-asc.
            fnGetNT("level3-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level3"),
                    fnGetElement("level3-level5-sep")
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level5-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level3-Ending>
            fnGetNT("level3-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-ending")));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level3-ending")
                    .AddProduction(CreateProduction(
                        fnGetElement("level1-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("end-level3"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level3")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // At level3 the restating ending is a level1 end with its separator followed by
            // level3-ending-asc, with the prefix mandatory in that form. The last alternative is
            // end-level3 alone. There is no -desc-all ending form built on the end-level3 value
            // directly.
            fnGetNT("level3-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level1-ending-desc"),
                    fnGetElement("level3-ending-asc")));

            fnGetNT("level3-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level3")));
            #endregion

            #region <Level3-Desc-All>
            // level3-desc-all requires level1-desc, which is a start value and a period.
            fnGetNT("level3-desc-all")
                .AddProduction(CreateProduction(
                    fnGetElement("level1-desc"),
                    fnGetElement("start-level3"),
                    fnGetElement("level3-level5-sep")));
            #endregion

            #region <Level3-Desc>
            fnGetNT("level3-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("level1-desc")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level3"),
                    fnGetElement("level3-level5-sep")));
            #endregion

            #region <Level3-Cont>
            // level3-cont: either a dash and level3-ending, or a period leading into level5-asc.
            fnGetNT("level3-cont").AddProduction(CreateProduction(
                fnGetElement("dash"),
                fnGetElement("level3-ending")));

            fnGetNT("level3-cont").AddProduction(CreateProduction(
                fnGetElement("level3-level5-sep"),
                fnGetElement("level5-asc")));
            #endregion

            #region <Level3-Asc>

            if (parseType != ParseType.Min)
            {
                fnGetNT("level3-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("start-level3")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level3")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            fnGetNT("level3-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-level3"),
                    fnGetElement("level3-cont")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level3-Range>
            // The first level3-range form needs the level1 prefix and then level3-asc, which
            // already holds the start value and its optional continuation. It is not split into
            // start plus cont as at the deeper levels.
            fnGetNT("level3-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level1-desc")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level3-asc"))
                        .Validate(ValidateRange)));

            if (parseType != ParseType.Min)
            {
                fnGetNT("level3-range")
                    .AddProduction(CreateProduction(
                        fnGetElement("level1-desc")
                            .AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level3")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("next-level3")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // Optional level1 prefix, a validated start value and an optional dash with
            // level3-ending. For "2.3-5", 2. is the prefix, 3 is the start and 5 is end-level3.
            fnGetNT("level3-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level3")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("dash")
                                        .FollowedBy(GrammarParsingResult.Combine,
                                                    fnGetElement("level3-ending"))
                                        .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            #endregion
            #endregion

            #region <Level1-Ending> Rules

            // Level1 has no shallower level. Its desc and ending-desc forms are just a number and
            // a period, and its ending offers only an anchored ending or level1-ending-asc.
            fnGetNT("next-level1")
                .AddProduction(CreateProduction(fnGetElement("anchored-range")));

            fnGetNT("next-level1")
                .AddProduction(CreateProduction(fnGetElement("level1-range")));

            #region <Level1-Ending-Desc>
            // Prefix for level3 ends: end-level1 and a period, as in the "3." of a range end
            // "3.5".
            fnGetNT("level1-ending-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level1"),
                    fnGetElement("level1-level3-sep")));
            #endregion

            #region <Level1-Ending-Asc>
            // A list of level1 end values, skipped under Min. The next item may be a
            // title-anchored range or another level1-range.
            if (parseType != ParseType.Min)
            {
                fnGetNT("level1-ending-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("end-level1")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // An end value optionally followed by a period and level3-ending-asc, so an ending can
            // continue down through every deeper level.
            fnGetNT("level1-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-level1"),
                    fnGetElement("level1-level3-sep")
                        .FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("level3-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level1-Ending>
            fnGetNT("level1-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-ending")));

            // Unlike the deeper levels, level1-ending has no prefix alternative. It relies on
            // level1-ending-asc for both single values and lists.
            fnGetNT("level1-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("level1-ending-asc")));
            #endregion

            #region <Level1-Desc>
            // level1-desc is a start value followed by the level1-to-level3 separator. It is the
            // root of every desc chain.
            fnGetNT("level1-desc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-level1"),
                    fnGetElement("level1-level3-sep")));
            #endregion

            #region <Level1-Cont>
            // level1-cont: "2-4" takes the dash branch into level1-ending, and "2.3" takes the
            // separator branch into level3-asc.
            fnGetNT("level1-cont").AddProduction(CreateProduction(
                fnGetElement("dash"),
                fnGetElement("level1-ending")));

            fnGetNT("level1-cont").AddProduction(CreateProduction(
                fnGetElement("level1-level3-sep"),
                fnGetElement("level3-asc")));
            #endregion

            #region <Level1-Asc>

            // A list of level1 start values, such as "2, 5", under the same two-stage
            // ValidateSequence checks used at every level.
            if (parseType != ParseType.Min)
            {
                fnGetNT("level1-asc")
                    .AddProduction(CreateProduction(
                        fnGetNT("start-level1")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1")
                                                .Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }

            // level1-asc is where a bare reference begins. In "2.3-5", 2 is start-level1 and
            // level1-cont takes the period and level3-asc. There 3 is start-level3, and
            // level3-cont takes the dash and level3-ending, with 5 as end-level3.
            fnGetNT("level1-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-level1"),
                    fnGetElement("level1-cont")
                        .AsOptional(GrammarParsingResult.Empty)));
            #endregion

            #region <Level1-Range>
            // level1-range is level1-asc under two successive ValidateRange checks, and both
            // checks apply to the same element.
            fnGetNT("level1-range")
                .AddProduction(CreateProduction(
                    fnGetElement("level1-asc")
                        .Validate(ValidateRange)
                        .Validate(ValidateRange)));
            #endregion

            #endregion

            #region <title-range>
            // title-range applies ValidateRange to the title alone, adds the optional-whitespace
            // separator and level1-asc, then applies ValidateRange to the combined result. The
            // deeper indentation of the second FollowedBy does not change anything: both calls
            // extend the same chain.
            fnGetNT("title-range")
                .AddProduction(CreateProduction(
                    fnGetElement("title")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level1-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-asc"))
                        .Validate(ValidateRange)));
            #endregion

            #region <title-ending>
            // title-ending is the anchored form used after a dash or a list separator. It ends in
            // level1-ending-asc rather than level1-asc, so its numbers take the end fields.
            fnGetNT("title-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("title"),
                    fnGetElement("title-level1-sep"),
                    fnGetElement("level1-ending-asc")));
            #endregion

            #region <Detection cascade>
            // Detection accepts only title-range, so input without a matching title is not
            // detected by this element, even when parse could read bare numbers.
            fnGetNT("detect").AddProduction(CreateProduction(fnGetElement("title-range")));
            #endregion

            #region <Parsing cascade>

            // A bare level1-range is offered to parse through the parseType-aware overload, called
            // with two numeric arguments of 60. When that overload returns null, parse keeps only
            // the title-range alternative below.
            production = CreateProduction(parseType, 60, 60, elements: fnGetElement("level1-range"));
            if (production != null) fnGetNT("parse").AddProduction(production);

            fnGetNT("parse").AddProduction(CreateProduction(fnGetElement("title-range")));

            #endregion

            #region <Parse-Level-1>
            // parse-level1 differs from the other parse-levelN entries. Its second alternative is
            // the whole parse element rather than level1-range, so it takes on both of parse's
            // alternatives, including the bare range that is added only when CreateProduction
            // returned one.
            fnGetNT("parse-level1")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNT("parse-level1")
                .AddProduction(CreateProduction(
                    fnGetElement("parse")));
            #endregion

            #region <Parse-Level-3>
            // Each parse-levelN entry for N from 3 to 17 accepts either a title-anchored range or
            // a range rooted at level N. A caller can therefore start parsing at a given depth,
            // reading "3-5" directly as level3 values, for example.
            fnGetNT("parse-level3")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNT("parse-level3")
                .AddProduction(CreateProduction(
                    fnGetElement("level3-range")));
            #endregion

            #region <Parse-Level-5>
            fnGetNT("parse-level5")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNT("parse-level5")
                .AddProduction(CreateProduction(
                    fnGetElement("level5-range")));
            #endregion

            #region <Parse-Level-7>
            fnGetNT("parse-level7")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNT("parse-level7")
                .AddProduction(CreateProduction(
                    fnGetElement("level7-range")));
            #endregion

            #region <Parse-Level-9>
            fnGetNT("parse-level9")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNT("parse-level9")
                .AddProduction(CreateProduction(
                    fnGetElement("level9-range")));
            #endregion

            #region <Parse-Level-11>
            fnGetNT("parse-level11")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNT("parse-level11")
                .AddProduction(CreateProduction(
                    fnGetElement("level11-range")));
            #endregion

            #region <Parse-Level-13>
            fnGetNT("parse-level13")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNT("parse-level13")
                .AddProduction(CreateProduction(
                    fnGetElement("level13-range")));
            #endregion

            #region <Parse-Level-15>
            fnGetNT("parse-level15")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNT("parse-level15")
                .AddProduction(CreateProduction(
                    fnGetElement("level15-range")));
            #endregion

            #region <Parse-Level-17>
            // The deepest entry point: a title-anchored range or a level17-range, which may still
            // carry an optional level15 prefix.
            fnGetNT("parse-level17")
               .AddProduction(CreateProduction(
                   fnGetElement("anchored-range")));

            fnGetNT("parse-level17")
                .AddProduction(CreateProduction(
                    fnGetElement("level17-range")));
            #endregion


            #region <Parse-None>
            // parse-none forwards to parse unchanged, and parse-data-type forwards to parse-none,
            // so all three accept the same input through one chain.
            fnGetNT("parse-none").AddProduction(CreateProduction(fnGetElement("parse")));
            #endregion

            #region <Parse-DataType>
            fnGetNT("parse-data-type").AddProduction(CreateProduction(fnGetElement("parse-none")));
            #endregion

            #endregion

            // The dictionary holds the registered tokens and every nonterminal named anywhere
            // above. That includes names that are only referenced, which appear as NonTerminal
            // entries created by the lookup even if no production was added to them.
            return dictElements;
        }
    }
}
