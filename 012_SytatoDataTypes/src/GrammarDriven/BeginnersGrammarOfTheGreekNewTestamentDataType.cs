/*
 * Builds a parsing grammar for references given as a title, a part and a numbered subdivision,
 * with ranges and comma- or semicolon-separated lists. GenerateGrammar registers the terminals
 * (numbers in several styles, grouped Arabic numbers, values from title tables) and then layers
 * nonterminals from separators up to the top-level "parse" and "detect" entries. Each parsed
 * number is tagged with one of the four field names that the hierarchy properties list, so the
 * base class can map results onto start and end points. Many alternatives depend on the ParseType
 * passed in, and some come from CreateProduction overloads that may return null, in which case
 * that alternative is skipped. DeterminePointRenderCase then adjusts the base class's render case
 * when the first hierarchy value is 2.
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
    /// <summary>
    /// Grammar-driven data type whose fields, grammar and point rendering are supplied by the
    /// overrides below, while parsing itself is driven by GrammarDrivenDataTypeBase.
    /// </summary>
    public sealed class BeginnersGrammarOfTheGreekNewTestamentDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Only forwards the name to the base class; the grammar is not built here but when
        /// Initialize runs, as Create shows.
        /// </summary>
        public BeginnersGrammarOfTheGreekNewTestamentDataType(string strName)
            : base(strName)
        { }

        /// <summary>
        /// Field names for a start point, outermost first; they match the names given to results by
        /// GrammarParsingResult.AsField in GenerateGrammar ("start-spec-part"/"start-part" write
        /// start-field1, "start-par-sec" writes start-field2).
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1", "start-field2" }; }
        }

        /// <summary>
        /// Same layout as StartHierarchy for the end point, filled by "end-spec-part"/"end-part"
        /// (end-field1) and "end-par-sec" (end-field2).
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2" }; }
        }

        /// <summary>
        /// Names the second-level start and end fields together; both are the fields the
        /// subdivision number rules write to.
        /// </summary>
        protected override string[] LinkedFields
        {
            get { return new[] { "start-field2", "end-field2" }; }
        }

        /// <summary>
        /// Factory that constructs the type and runs Initialize before handing it out, so callers
        /// get an instance ready to use.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new BeginnersGrammarOfTheGreekNewTestamentDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Returns every grammar element keyed by name, terminals and nonterminals alike; the
        /// culture and parse type flow into the string matchers, table lookups and the conditional
        /// CreateProduction overloads.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Looks a name up and creates an empty NonTerminal on first use, which lets rules
            // refer to elements such as "part-ending" or "anchored-range" before their productions
            // are added further down.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Casts with "as", so it is only meant for nonterminal names; for a terminal name such
            // as "ws" it yields null and a following AddProduction call would throw.
            Func<string, NonTerminal<string, GrammarParsingResult>> get = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
            // Reused for each alternative built by a CreateProduction overload that can return
            // null, so it is checked before being attached.
            Production<string, GrammarParsingResult> production;
            // BUILD TERMINALS
            dictElements.Add("ws", Whitespace);
            // Terminals are added with Dictionary.Add before any fnGetElement call touches these
            // names; if a lookup ran first, a NonTerminal would already sit under the key and Add
            // would throw ArgumentException.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Grouped Arabic number: a short digit run, a comma, then a three-digit group,
            // combined into one value.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal =>
                {
                    // The production's list holds one result per element in order: list[0] the
                    // leading digits, list[1] the comma, list[2] the three-digit group.
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                        list => new GrammarParsingResult(list.Aggregate<GrammarParsingResult, string>("", (str, result) => str + result.Original))
                        {
                            // For input "12,345" the first terminal gives 12 and the last gives
                            // 345, so the value is 12 * 1000 + 345 = 12345, while Original is the
                            // concatenation "12,345" of all three originals.
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str),
                            },
                            str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str),
                            },
                            str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))));
                }));
            // Title words come from the title table under the "title-titles" key with "dtname" as
            // the further argument; they feed the "title" nonterminal below.
            dictElements.Add("title-titles", ValuesFromTitleTable(culture, parseType, "title-titles", "dtname"));
            // Part names from the same table under "part-table", used by "start-part" and
            // "end-part".
            dictElements.Add("part-table", ValuesFromTitleTable(culture, parseType, "part-table", "part"));

            // SEPERATORS
            get("dash").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex("\\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            get("colon").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            get("period").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            get("semicolon-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")));
            get("comma-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")));

            // BUILD NON-TERMINALS

            // Numbers
            production = CreateProduction(parseType, null, 80, null, fnGetElement("upper-roman"));
            // Roman styles are attached only if this CreateProduction overload yields a production
            // for the given parse type and arguments; the Arabic alternative after them is added
            // unconditionally, so "number-styles" has at least that one.
            if (production != null)
                get("number-styles").AddProduction(production);
            production = CreateProduction(parseType, null, 80, null, fnGetElement("lower-roman"));
            if (production != null)
                get("number-styles").AddProduction(production);
            get("number-styles").AddProduction(CreateProduction(
                fnGetElement("arabic")));
            // Start/end numbers
            get("start-par-sec").AddProduction(CreateProduction(
                fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2"))));
            get("end-par-sec").AddProduction(CreateProduction(
                fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2"))));
            get("start-spec-part").AddProduction(CreateProduction(
                fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field1"))));
            get("end-spec-part").AddProduction(CreateProduction(
                fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field1"))));
            get("start-part").AddProduction(CreateProduction(
                fnGetElement("part-table").Transform(GrammarParsingResult.AsField("start-field1"))));
            get("end-part").AddProduction(CreateProduction(
                fnGetElement("part-table").Transform(GrammarParsingResult.AsField("end-field1"))));
            // Titles
            get("title").AddProduction(CreateProduction(
                fnGetElement("title-titles")));
            // Separators
            get("list-sep").AddProduction(CreateProduction(
                fnGetElement("comma-ws")));
            get("list-sep").AddProduction(CreateProduction(
                fnGetElement("semicolon-ws")));
            get("spec-part-start-par-sep").AddProduction(CreateProduction(
                fnGetElement("colon")));
            get("spec-part-start-par-sep").AddProduction(CreateProduction(
                fnGetElement("period")));
            get("spec-part-start-par-sep").AddProduction(CreateProduction(
                fnGetElement("comma-ws")));
            get("spec-part-start-par-sep").AddProduction(CreateProduction(
                fnGetElement("ws")));
            get("part-par-sec-sep").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            get("title-part-sep").AddProduction(CreateProduction(
                fnGetElement("comma-ws")));
            get("title-part-sep").AddProduction(CreateProduction(
                fnGetElement("ws")));
            // Endings, Ranges
            get("anchored-ending").AddProduction(CreateProduction(fnGetElement("part-ending")));
            get("anchored-ending").AddProduction(CreateProduction(fnGetElement("title-ending")));
            get("anchored-range").AddProduction(CreateProduction(fnGetElement("part-range")));
            get("anchored-range").AddProduction(CreateProduction(fnGetElement("title-range")));
            get("next-special").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            get("next-special").AddProduction(CreateProduction(fnGetElement("special-range")));

            // Special
            get("special-ending-desc").AddProduction(CreateProduction(
                fnGetElement("end-spec-part"),
                fnGetElement("spec-part-start-par-sep")));
            // List-continuation alternatives (a number, a list separator, then another reference
            // marked with AsNext) are only added when parseType is not ParseType.Parse; the same
            // guard recurs for each list form below.
            if (parseType != ParseType.Parse)
            {
                // End subdivision followed by a list separator and the next special reference;
                // ValidateSequence runs on the bare number and again on the combined result, and
                // the "end-field1" pair is passed through to CreateProduction.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 1) },
                    fnGetElement("end-par-sec")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("next-special")
                        .Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence));
                // Null means the overload declined this alternative, so "special-ending" keeps
                // only its remaining productions.
                if (production != null)
                    get("special-ending").AddProduction(production);
            }
            // Same list form as above, but led by an explicit end part with its separator
            // ("special-ending-desc").
            if (parseType != ParseType.Parse)
                get("special-ending").AddProduction(CreateProduction(
                    fnGetElement("special-ending-desc")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("end-par-sec"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("next-special")
                        .Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence)));
            // Plain end subdivision with no list continuation, added for every parse type when
            // CreateProduction returns one.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("end-par-sec"));
            // Together with the next alternative, "special-ending" always offers the form that
            // names the end part before the subdivision.
            if (production != null)
                get("special-ending").AddProduction(production);
            get("special-ending").AddProduction(CreateProduction(
                fnGetElement("special-ending-desc"),
                fnGetElement("end-par-sec")));

            // Special Desc
            get("special-desc").AddProduction(CreateProduction(
                fnGetElement("start-spec-part"),
                fnGetElement("spec-part-start-par-sep")));
            // Specials
            if (parseType != ParseType.Parse)
            {
                // Start-side counterpart of the list alternative at "special-ending": a start
                // subdivision, separator, then the next special reference marked as following.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 1) },
                    fnGetElement("start-par-sec")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("next-special")
                        .Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence));
                // Skipped when the overload returns null; the explicit-part list form below is
                // still added for non-Parse types.
                if (production != null)
                    get("special-range").AddProduction(production);
            }
            // List form led by "special-desc", so the start part and its separator (colon, period,
            // comma or whitespace) precede the subdivision.
            if (parseType != ParseType.Parse)
                get("special-range").AddProduction(CreateProduction(
                    fnGetElement("special-desc")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("start-par-sec"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("next-special")
                        .Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence)));
            // Range form: a start subdivision optionally followed by a dash and a
            // "special-ending"; if the dash part fails to match, AsOptional substitutes
            // GrammarParsingResult.Empty, and ValidateRange checks both the start alone and the
            // combined range.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("start-par-sec")
                .Validate(ValidateRange)
                .FollowedBy(GrammarParsingResult.Combine,
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine,
                    fnGetElement("special-ending"))
                    .AsOptional(GrammarParsingResult.Empty))
                .Validate(ValidateRange));
            // Added only when non-null; the following alternative, which names the start part, is
            // added unconditionally.
            if (production != null)
                get("special-range").AddProduction(production);
            get("special-range").AddProduction(CreateProduction(
                fnGetElement("special-desc")
                .Validate(ValidateRange)
                .FollowedBy(GrammarParsingResult.Combine,
                    fnGetElement("start-par-sec"))
                .FollowedBy(GrammarParsingResult.Combine,
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine,
                    fnGetElement("special-ending"))
                    .AsOptional(GrammarParsingResult.Empty))
                .Validate(ValidateRange)));

            // Par-sec
            get("next-par-sec").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            get("next-par-sec").AddProduction(CreateProduction(fnGetElement("par-sec-range")));

            // Par-sec ending
            if (parseType != ParseType.Parse)
                get("par-sec-ending-asc").AddProduction(CreateProduction(
                    fnGetElement("end-par-sec")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("next-par-sec")
                        .Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence)));
            get("par-sec-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-par-sec")));
            get("par-sec-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")));
            get("par-sec-ending").AddProduction(CreateProduction(
                fnGetElement("par-sec-ending-asc")));


            // Par-sec asc
            if (parseType != ParseType.Parse)
                get("par-sec-asc").AddProduction(CreateProduction(
                    fnGetElement("start-par-sec")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("next-par-sec")
                        .Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence)));
            get("par-sec-asc").AddProduction(CreateProduction(
                fnGetElement("start-par-sec"),
                fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine,
                fnGetElement("par-sec-ending"))
                .AsOptional(GrammarParsingResult.Empty)));
            // Par-sec range
            get("par-sec-range").AddProduction(CreateProduction(
                fnGetElement("par-sec-asc")
                .Validate(ValidateRange)
                .Validate(ValidateRange)));

            // Parts
            if (parseType != ParseType.Parse)
                get("part-ending-asc").AddProduction(CreateProduction(
                    fnGetElement("end-part")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("anchored-range")
                        .Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence)));
            get("part-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-part"),
                fnGetElement("part-par-sec-sep").FollowedBy(GrammarParsingResult.Combine,
                fnGetElement("par-sec-ending-asc"))
                .AsOptional(GrammarParsingResult.Empty)));
            get("part-ending").AddProduction(CreateProduction(
                fnGetElement("part-ending-asc")));

            // Title
            get("title-ending").AddProduction(CreateProduction(
                fnGetElement("title"),
                fnGetElement("title-part-sep"),
                fnGetElement("part-ending-asc")));

            // Continuation
            get("part-cont").AddProduction(CreateProduction(
                fnGetElement("dash"),
                fnGetElement("anchored-ending")));
            get("part-cont").AddProduction(CreateProduction(
                fnGetElement("part-par-sec-sep"),
                fnGetElement("par-sec-asc")));
            production = CreateProduction(parseType, null, 0, null,
                fnGetElement("special-range"));
            if (production != null)
                get("title-cont").AddProduction(production);
            get("title-cont").AddProduction(CreateProduction(
                fnGetElement("part-asc")));

            // Part asc
            if (parseType != ParseType.Parse)
                get("part-asc").AddProduction(CreateProduction(
                    fnGetElement("start-part")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine,
                        fnGetElement("anchored-range")
                        .Transform(GrammarParsingResult.AsNext))
                    .Validate(ValidateSequence)));
            get("part-asc").AddProduction(CreateProduction(
                fnGetElement("start-part"),
                fnGetElement("part-cont").AsOptional(GrammarParsingResult.Empty)));
            get("part-range").AddProduction(CreateProduction(
                fnGetElement("part-asc")
                .Validate(ValidateRange)
                .Validate(ValidateRange)));

            // Title range
            get("title-range").AddProduction(CreateProduction(
                fnGetElement("title")
                .Validate(ValidateRange)
                .FollowedBy(GrammarParsingResult.Combine,
                    fnGetElement("title-part-sep"))
                .FollowedBy(GrammarParsingResult.Combine,
                    fnGetElement("title-cont"))
                .Validate(ValidateRange)));
            // Top-level
            get("detect").AddProduction(CreateProduction(
                fnGetElement("title-range")));

            production = CreateProduction(parseType, 60, null, null,
                fnGetElement("special-range"));
            if (production != null)
                get("parse").AddProduction(production);
            production = CreateProduction(parseType, 60, null, null,
                fnGetElement("part-range"));
            if (production != null)
                get("parse").AddProduction(production);
            get("parse").AddProduction(CreateProduction(
                fnGetElement("title-range")));
            get("parse-level1").AddProduction(CreateProduction(
                fnGetElement("anchored-range")));
            get("parse-level2").AddProduction(CreateProduction(
                fnGetElement("anchored-range")));
            get("parse-level2").AddProduction(CreateProduction(
                fnGetElement("par-sec-range")));
            get("parse-none").AddProduction(CreateProduction(
                fnGetElement("parse")));
            get("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("parse-none")));

            return dictElements;
        }

        /// <summary>
        /// Takes the render case chosen by the base class and, when the first hierarchy value of
        /// the point equals 2, appends "sup"; for example a base result "x" becomes "xsup" for such
        /// a point and stays "x" otherwise.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // The base computation always runs first, so this override only ever extends its
            // result and never replaces it.
            var strBaseRenderCase = base.DeterminePointRenderCase(point);
            // Values[0] is the outermost level of the point, which GenerateGrammar fills from
            // start-field1 or end-field1.
            if (point.Values[0] == 2)
                strBaseRenderCase += "sup";
            // Returned unchanged for any point whose first value differs from 2.
            return strBaseRenderCase;
        }
    }
}
