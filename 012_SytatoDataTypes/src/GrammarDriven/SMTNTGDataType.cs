/*
 * Builds and serves a grammar-driven data type whose points hold a leading number and up to two
 * further levels, each level stored as a kind marker (0 number, 1 letter, 2 remark) followed by
 * its value. GenerateGrammar fills a dictionary of named grammar elements in layers: primitives,
 * separators, field productions, points, ranges, separated sequences and finally entry
 * non-terminals such as parse, detect and parse-data-type. PointValuesFromStringData and
 * PointToStringData convert between the value array and dotted text such as 12.3.4, using the
 * regex declared at the end of the class. DeterminePointRenderCase adds a remark suffix to the
 * base render case when a level's kind is 2. Create constructs an instance and runs Initialize on
 * it before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Wintellect.PowerCollections;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// The grammar tags level kinds as start-field2 and start-field4 (or their end twins) and level
    /// values as start-field3 and start-field5, which matches indexes 1 to 4 as read by
    /// PointToStringData. Value arrays built by PointValuesFromStringData therefore hold 1, 3 or 5
    /// entries.
    /// </summary>
    public sealed class SMTNTGDataType : GrammarDrivenDataTypeBase
    {
        #region Constructors

        /// <summary>
        /// Only hands the name to the base class. Create is the factory that also runs Initialize,
        /// so an instance made with this constructor directly has not had Initialize run by it.
        /// </summary>
        public SMTNTGDataType(string strName)
            : base(strName)
        {
            // Do nothing
        }

        #endregion

        #region Hierarchy Position Properties

        /// <summary>
        /// The five start-side field names, from outermost to innermost. The grammar below tags its
        /// results with these same strings through AsField and the field-2 and field-4 kind pairs,
        /// so a renamed entry here would no longer match those tags.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                // A fresh array is built on every read, so a caller that changes its elements does
                // not affect later reads.
                return new string[]
                {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                    "start-field4",
                    "start-field5"
                };
            }
        }

        /// <summary>
        /// End-side counterparts of StartHierarchy, in the same order. These are the names the
        /// productions that close a range tag their results with.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[]
                {
                    "end-field1",
                    "end-field2",
                    "end-field3",
                    "end-field4",
                    "end-field5"
                };
            }
        }

        /// <summary>
        /// Lists each start field immediately followed by its end field, level by level, so the ten
        /// names pair up as the start and end of the same position.
        /// </summary>
        protected override string[] LinkedFields
        {
            get
            {
                return new string[]
                {
                    "start-field1",
                    "end-field1",
                    "start-field2",
                    "end-field2",
                    "start-field3",
                    "end-field3",
                    "start-field4",
                    "end-field4",
                    "start-field5",
                    "end-field5"
                };
            }
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Factory that hides the base Create. It constructs the type with the given name and runs
        /// Initialize before handing it back.
        /// </summary>
        public new static DataType Create(DataTypeManager dtm, string strName)
        {
            SMTNTGDataType dt = new SMTNTGDataType(strName);
            // Initialize runs here, after construction, so callers of Create get an instance on
            // which it has already run; the constructor itself does not call it.
            dt.Initialize();

            return (dt);
        }

        /// <summary>
        /// Builds the whole grammar as a name-to-element dictionary. Culture is passed to
        /// MatchString and ValuesFromTitleTable. parseType decides which productions exist at all:
        /// CreateProduction calls that take parseType may return null and are then skipped, and
        /// every production that chains one sequence item to the next is left out when parseType is
        /// ProduceNoTree.
        /// </summary>
        protected override
            Dictionary<string, IProductionElement<string, GrammarParsingResult>>
            GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Shared by the two lookup delegates below. Every element named in this method ends up
            // in it, and it is what the method returns.
            var dictElements =
                    new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Get-or-create lookup. The first time a name is seen, a new empty NonTerminal is
            // stored under it, and later calls return that same object. This lets a production
            // refer to a non-terminal whose own productions are added further down, and lets
            // sequences5, sequences3 and sequences1-not-first refer to themselves recursively.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                delegate(string str)
                    {
                        return dictElements.GetOrAddValue(
                            str,
                            () => new NonTerminal<string, GrammarParsingResult>(str));
                    };

            // Casts the looked-up element with as, so a name bound to an element that is not a
            // NonTerminal gives null. Here it is only applied to names whose productions are
            // defined in this method.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Holds the result of each CreateProduction call that takes parseType, so the result
            // can be checked for null before it is added.
            Production<string, GrammarParsingResult> production;

            //
            // Primitives
            //

            dictElements.Add(
                "ws",
                Whitespace);
            // The primitives go in with Dictionary.Add, which throws on a duplicate key. They must
            // be added before any fnGetElement call for the same name; otherwise that call would
            // already have stored an empty NonTerminal under the name and this Add would fail.
            dictElements.Add(
                "upper-roman",
                UpperRomanNumber);
            dictElements.Add(
                "lower-roman",
                LowerRomanNumber);
            dictElements.Add(
                "arabic",
                ArabicNumber);
            dictElements.Add(
                "upper-letter",
                UpperLetterNumber);
            dictElements.Add(
                "lower-letter",
                LowerLetterNumber);
            // Thousands-grouped number: one or two digits, a culture-matched comma, then three
            // digits. The value is the first part times 1000 plus the third, and the original text
            // is all three parts joined. For example, 12,345 yields NumericValue 12 * 1000 + 345 =
            // 12345 and Original 12,345.
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic")
                    .With(nonTerminal =>
                    {
                        nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                            list => new GrammarParsingResult(
                                list.Aggregate("", (str, result) => str + result.Original))
                            {
                                // list[0] and list[2] are the two digit terminals, whose
                                // NumericValue comes from int.Parse of their text. list[1] is the
                                // comma and does not contribute to the value.
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                            },
                            new Terminal<string, GrammarParsingResult>(str =>
                                new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = int.Parse(str)
                                },
                                str => Regex.IsMatch(str, "[0-9]{1,2}")),
                            MatchString(",", culture, parseType),
                            new Terminal<string, GrammarParsingResult>(str =>
                                new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = int.Parse(str)
                                },
                                str => Regex.IsMatch(str, "[0-9]{3}"))
                        ));
                    }));
            // Name words for the data type, drawn by ValuesFromTitleTable from the name entries of
            // the datatype-name table for this culture and parse type. Only
            // field1-point-prefix-smtntg uses this element, so only the name-prefixed forms begin
            // with it.
            dictElements.Add(
                "datatype-name",
                ValuesFromTitleTable(culture, parseType, "datatype-name", "name")
                );
            // Remark words. Every production below that uses this element pairs it with kind 2 for
            // its level.
            dictElements.Add(
                "remark",
                ValuesFromTitleTable(culture, parseType, "remark", "remark")
                );
            // Lettered section words. Every field production below that uses them pairs them with
            // kind 1.
            dictElements.Add(
                "lettered-section",
                ValuesFromTitleTable(culture, parseType, "lettered-section", "lettered-section")
                );
            // Section words from the section entries of the section-table table. They are used
            // only inside name-sep, just before field1.
            dictElements.Add(
                "section-table",
                ValuesFromTitleTable(culture, parseType, "section-table", "section")
                );

            //
            // Non-primitive productions
            //

            fnGetNonTerminal("semicolon").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // The semicolon above, and the dash and period here, allow optional whitespace on both
            // sides. The dash is any Unicode dash punctuation (\p{Pd}), so hyphen, en dash and em
            // dash all join a range.
            fnGetNonTerminal("dash").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("period").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Unlike the other punctuation, this comma requires whitespace after it. A comma
            // directly followed by a digit is therefore not a comma-ws match.
            fnGetNonTerminal("comma-ws").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws")));
            // Ranges are joined only by the dash.
            fnGetNonTerminal("range-sep").AddProduction(
                CreateProduction(
                    fnGetElement("dash")));
            // Items of a sequence are separated either by a comma with following whitespace or by
            // a semicolon; this production and the next are the two alternatives.
            fnGetNonTerminal("seq-sep").AddProduction(
                CreateProduction(
                    fnGetElement("comma-ws")));
            fnGetNonTerminal("seq-sep").AddProduction(
                CreateProduction(
                    fnGetElement("semicolon")));
            // Separator between the data type name, or the start of a later item, and field1. The
            // first two forms consume a section word, the second with a comma before it. The
            // remaining forms accept a period, a comma with whitespace, or bare whitespace.
            fnGetNonTerminal("name-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("section-table"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("name-sep").AddProduction(
                CreateProduction(
                    fnGetElement("comma-ws"),
                    fnGetElement("section-table"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("name-sep").AddProduction(
                CreateProduction(
                    fnGetElement("period")));
            fnGetNonTerminal("name-sep").AddProduction(
                CreateProduction(
                    fnGetElement("comma-ws")));
            fnGetNonTerminal("name-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws")));
            // Separator between levels inside a point: a period, a comma with whitespace, or
            // whitespace alone. Because comma-ws is also a seq-sep alternative, a comma followed
            // by whitespace can appear both between levels and between items.
            fnGetNonTerminal("field-sep").AddProduction(
                CreateProduction(
                    fnGetElement("period")));
            fnGetNonTerminal("field-sep").AddProduction(
                CreateProduction(
                    fnGetElement("comma-ws")));
            fnGetNonTerminal("field-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws")));

            // Innermost value on the end side. Each of the three alternatives tags the matched
            // element as end-field5 and pairs end-field4 with a kind: 2 for a remark, 1 for a
            // lettered section, 0 for an Arabic number. These are the same kind markers
            // PointValuesFromStringData writes before a level's value.
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field4", 2) },
                fnGetElement("remark")
                    .Transform(GrammarParsingResult.AsField("end-field5")));
            // CreateProduction can return null for this parse type. When it does, the alternative
            // is left out instead of being added.
            if (production != null)
                fnGetNonTerminal("end-field5-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field4", 1) },
                fnGetElement("lettered-section")
                    .Transform(GrammarParsingResult.AsField("end-field5")));
            if (production != null)
                fnGetNonTerminal("end-field5-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field4", 0) },
                fnGetElement("arabic")
                    .Transform(GrammarParsingResult.AsField("end-field5")));
            if (production != null)
                fnGetNonTerminal("end-field5-any").AddProduction(production);
            // Start-side twin of end-field5-any, with the same three kinds, tagged as start-field4
            // and start-field5.
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field4", 2) },
                fnGetElement("remark")
                    .Transform(GrammarParsingResult.AsField("start-field5")));
            if (production != null)
                fnGetNonTerminal("start-field5-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field4", 1) },
                fnGetElement("lettered-section")
                    .Transform(GrammarParsingResult.AsField("start-field5")));
            if (production != null)
                fnGetNonTerminal("start-field5-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field4", 0) },
                fnGetElement("arabic")
                    .Transform(GrammarParsingResult.AsField("start-field5")));
            if (production != null)
                fnGetNonTerminal("start-field5-any").AddProduction(production);
            // Level-two value restricted to a remark, with kind 2 for end-field2. It is kept apart
            // from end-field3-any below, which offers a remark among several kinds.
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field2", 2) },
                fnGetElement("remark")
                    .Transform(GrammarParsingResult.AsField("end-field3")));
            if (production != null)
                fnGetNonTerminal("end-field3-remark").AddProduction(production);
            // end-field3-any accepts a remark (kind 2), upper or lower roman numerals and Arabic
            // numbers (all kind 0), and a lettered section (kind 1). Roman numerals share kind 0
            // with Arabic digits, so PointToStringData writes any such level back in Arabic
            // digits.
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field2", 2) },
                fnGetElement("remark")
                    .Transform(GrammarParsingResult.AsField("end-field3")));
            if (production != null)
                fnGetNonTerminal("end-field3-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field2", 0) },
                fnGetElement("upper-roman")
                    .Transform(GrammarParsingResult.AsField("end-field3")));
            if (production != null)
                fnGetNonTerminal("end-field3-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, 0,
                new[] { new KeyValuePair<string, int>("end-field2", 0) },
                fnGetElement("lower-roman")
                    .Transform(GrammarParsingResult.AsField("end-field3")));
            if (production != null)
                fnGetNonTerminal("end-field3-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field2", 0) },
                fnGetElement("arabic")
                    .Transform(GrammarParsingResult.AsField("end-field3")));
            if (production != null)
                fnGetNonTerminal("end-field3-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field2", 1) },
                fnGetElement("lettered-section")
                    .Transform(GrammarParsingResult.AsField("end-field3")));
            if (production != null)
                fnGetNonTerminal("end-field3-any").AddProduction(production);
            // end-field3-let offers only the lettered form. Its single use is the
            // field1-to-field5-range alternative that ends at field1 and a lettered field3.
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field2", 1) },
                fnGetElement("lettered-section")
                    .Transform(GrammarParsingResult.AsField("end-field3")));
            if (production != null)
                fnGetNonTerminal("end-field3-let").AddProduction(production);
            // start-field3-remark allows only a remark at level two. sequences5 uses it for a
            // later item given as a field1 point plus a remark.
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field2", 2) },
                fnGetElement("remark")
                    .Transform(GrammarParsingResult.AsField("start-field3")));
            if (production != null)
                fnGetNonTerminal("start-field3-remark").AddProduction(production);
            // start-field3-any mirrors end-field3-any on the start side: remark, upper roman,
            // lower roman, Arabic and lettered values, with kinds 2, 0, 0, 0 and 1.
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field2", 2) },
                fnGetElement("remark")
                    .Transform(GrammarParsingResult.AsField("start-field3")));
            if (production != null)
                fnGetNonTerminal("start-field3-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field2", 0) },
                fnGetElement("upper-roman")
                    .Transform(GrammarParsingResult.AsField("start-field3")));
            if (production != null)
                fnGetNonTerminal("start-field3-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, 0,
                new[] { new KeyValuePair<string, int>("start-field2", 0) },
                fnGetElement("lower-roman")
                    .Transform(GrammarParsingResult.AsField("start-field3")));
            if (production != null)
                fnGetNonTerminal("start-field3-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field2", 0) },
                fnGetElement("arabic")
                    .Transform(GrammarParsingResult.AsField("start-field3")));
            if (production != null)
                fnGetNonTerminal("start-field3-any").AddProduction(production);
            production = CreateProduction(
                parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field2", 1) },
                fnGetElement("lettered-section")
                    .Transform(GrammarParsingResult.AsField("start-field3")));
            if (production != null)
                fnGetNonTerminal("start-field3-any").AddProduction(production);

            // Field1, on either side of a range, is only ever an Arabic number.
            fnGetNonTerminal("end-field1").AddProduction(
                CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("start-field1").AddProduction(
                CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
            // Prefix for items after the first in a sequence. The name separator is optional, so a
            // later item can begin with just its number.
            fnGetNonTerminal("field1-point-prefix-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("name-sep").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-field1")));
            // Name-prefixed form: the data type name, a required name-sep and then field1, with no
            // optional parts.
            fnGetNonTerminal("field1-point-prefix-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("datatype-name"),
                    fnGetElement("name-sep"),
                    fnGetElement("start-field1")));
            // Plain prefix for a first item, with an optional name-sep. It goes through
            // CreateProduction with parseType and the extra arguments 60 and 0, and is added only
            // when that call returns a production.
            production = CreateProduction(
                parseType, 60, 0, null,
                fnGetElement("name-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-field1"));
            if (production != null)
                fnGetNonTerminal("field1-point-prefix").AddProduction(production);
            // Point shapes named fieldX-to-fieldY start at level X and stop at level Y, with
            // levels joined by field-sep. The bare field5 and field3 forms are reached only
            // through sequences5 and sequences3, after an earlier item.
            fnGetNonTerminal("field5-to-field5-point").AddProduction(
                CreateProduction(
                    fnGetElement("start-field5-any")));
            fnGetNonTerminal("field3-to-field5-point").AddProduction(
                CreateProduction(
                    fnGetElement("start-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field5-any")));
            fnGetNonTerminal("field3-to-field3-point").AddProduction(
                CreateProduction(
                    fnGetElement("start-field3-any")));
            // Full points come in three families: -not-first (optional name-sep), -smtntg (data
            // type name required) and plain (field1-point-prefix). Within each family a point has
            // one, two or three levels: field1; field1 and field3; or field1, field3 and field5.
            fnGetNonTerminal("field1-to-field5-point-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix-not-first"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field5-any")));
            fnGetNonTerminal("field1-to-field3-point-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix-not-first"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field3-any")));
            fnGetNonTerminal("field1-to-field1-point-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix-not-first")));
            fnGetNonTerminal("field1-to-field5-point-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix-smtntg"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field5-any")));
            fnGetNonTerminal("field1-to-field3-point-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix-smtntg"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field3-any")));
            fnGetNonTerminal("field1-to-field1-point-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix-smtntg")));
            fnGetNonTerminal("field1-to-field5-point").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field5-any")));
            fnGetNonTerminal("field1-to-field3-point").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field3-any")));
            fnGetNonTerminal("field1-to-field1-point").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix")));
            // Possible ends for a range whose start reached level 5: the innermost value alone,
            // the last two levels, or all three, each separated by field-sep. For example, -4
            // supplies only end-field5, and -2.1.4 supplies end-field1, end-field3 and end-field5.
            fnGetNonTerminal("field5-endpoints").AddProduction(
                CreateProduction(
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field5-endpoints").AddProduction(
                CreateProduction(
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field5-endpoints").AddProduction(
                CreateProduction(
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            // Ends for a range whose start reached level 3: the level-two value alone, or field1
            // together with it.
            fnGetNonTerminal("field3-endpoints").AddProduction(
                CreateProduction(
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field3-endpoints").AddProduction(
                CreateProduction(
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any")));
            // Each range is either its point alone, or the point followed by a dash and an end.
            fnGetNonTerminal("field5-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field5-to-field5-point")));
            fnGetNonTerminal("field5-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field5-to-field5-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("field5-endpoints")));
            fnGetNonTerminal("field3-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field3-to-field5-point")));
            fnGetNonTerminal("field3-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field3-to-field5-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("field5-endpoints")));
            fnGetNonTerminal("field3-to-field3-range").AddProduction(
                CreateProduction(
                    fnGetElement("field3-to-field3-point")));
            fnGetNonTerminal("field3-to-field3-range").AddProduction(
                CreateProduction(
                    fnGetElement("field3-to-field3-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("field3-endpoints")));
            // Shapes for a -not-first range starting at a full point: the point alone, or a dash
            // followed by the innermost value, the last two levels, or all levels. The rules after
            // these let a shorter start close with a longer end.
            fnGetNonTerminal("field1-to-field5-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point-not-first")));
            fnGetNonTerminal("field1-to-field5-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            // Three-level start with a full end. For example, 2.3-3.1.4 reads 2.3 as a
            // field1-to-field3 point, then end-field1 3, end-field3 1 and end-field5 4.
            fnGetNonTerminal("field1-to-field5-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            // Level-3 ranges: a field1-to-field3 start may end at field3 alone or at field1 plus
            // field3, and a field1-only start may end at field1 plus field3.
            fnGetNonTerminal("field1-to-field3-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-not-first")));
            fnGetNonTerminal("field1-to-field3-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field1-to-field3-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field1-to-field3-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any")));
            // Level-1 ranges end only at another field1.
            fnGetNonTerminal("field1-to-field1-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point-not-first")));
            fnGetNonTerminal("field1-to-field1-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point-not-first"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1")));
            // The -smtntg family repeats the -not-first range shapes one for one, using
            // name-prefixed points as starts.
            fnGetNonTerminal("field1-to-field5-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point-smtntg")));
            fnGetNonTerminal("field1-to-field5-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field3-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-smtntg")));
            fnGetNonTerminal("field1-to-field3-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field1-to-field3-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field1-to-field3-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field1-to-field1-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point-smtntg")));
            fnGetNonTerminal("field1-to-field1-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point-smtntg"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1")));
            // The plain family has the same shapes as the other two families, plus the alternative
            // two rules below that ends at field1 and a lettered field3 with no field5.
            fnGetNonTerminal("field1-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point")));
            fnGetNonTerminal("field1-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            // Only lettered level-two values are accepted in this field1-plus-field3 end, through
            // end-field3-let, while the start is still a full three-level point.
            fnGetNonTerminal("field1-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-let")));
            fnGetNonTerminal("field1-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field5-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field5-any")));
            fnGetNonTerminal("field1-to-field3-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point")));
            fnGetNonTerminal("field1-to-field3-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field1-to-field3-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field1-to-field3-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1"),
                    fnGetElement("field-sep"),
                    fnGetElement("end-field3-any")));
            fnGetNonTerminal("field1-to-field1-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point")));
            fnGetNonTerminal("field1-to-field1-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-point"),
                    fnGetElement("range-sep"),
                    fnGetElement("end-field1")));
            // Each family's -range non-terminal collects its three depths as alternatives. The
            // same holds for the two groups below.
            fnGetNonTerminal("field1-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-range-not-first")));
            fnGetNonTerminal("field1-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-range-not-first")));
            fnGetNonTerminal("field1-range-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-range-not-first")));
            fnGetNonTerminal("field1-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-range-smtntg")));
            fnGetNonTerminal("field1-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-range-smtntg")));
            fnGetNonTerminal("field1-range-smtntg").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-range-smtntg")));
            fnGetNonTerminal("field1-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-range")));
            fnGetNonTerminal("field1-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-range")));
            fnGetNonTerminal("field1-range").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field1-range")));
            // seq-smtntg is a name-prefixed range followed by more items. The continuation depends
            // on how deep that range went: five levels continue in sequences5, three in
            // sequences3, and one in sequences1-not-first. The tail's result is passed through
            // AsNext. All three rules are skipped for ProduceNoTree, which leaves seq-smtntg with
            // no productions in that mode.
            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("seq-smtntg").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field5-range-smtntg"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences5")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("seq-smtntg").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field3-range-smtntg"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences3")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("seq-smtntg").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field1-range-smtntg"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences1-not-first")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            // sequences5 parses the items that follow a five-level item. A later item may be a
            // field1 point with a remark at level two and an optional dash and field3 end; a full
            // -not-first range; a level-3-to-5 range or a level-5-only range; or a new
            // name-prefixed range.
            fnGetNonTerminal("sequences5").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix-not-first"),
                    fnGetElement("field-sep"),
                    fnGetElement("start-field3-remark"),
                    fnGetElement("range-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("field3-endpoints"))
                        .AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("sequences5").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-range-not-first")));
            fnGetNonTerminal("sequences5").AddProduction(
                CreateProduction(
                    fnGetElement("field3-to-field5-range")));
            fnGetNonTerminal("sequences5").AddProduction(
                CreateProduction(
                    fnGetElement("field5-to-field5-range")));
            fnGetNonTerminal("sequences5").AddProduction(
                CreateProduction(
                    fnGetElement("field1-range-smtntg")));
            // Recursive forms: each single-item alternative above, followed by seq-sep and the
            // rest of the list as sequences5 wrapped in AsNext. They are added only when parseType
            // is not ProduceNoTree, so in that mode no production in this method links one item to
            // the next.
            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences5").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-point-prefix-not-first"),
                        fnGetElement("field-sep"),
                        fnGetElement("start-field3-remark"),
                        fnGetElement("range-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("field3-endpoints"))
                            .AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences5")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences5").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field5-range-not-first"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences5")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences5").AddProduction(
                    CreateProduction(
                        fnGetElement("field3-to-field5-range"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences5")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences5").AddProduction(
                    CreateProduction(
                        fnGetElement("field5-to-field5-range"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences5")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            // Every list, at any depth, may continue with a name-prefixed item through seq-smtntg.
            fnGetNonTerminal("sequences5").AddProduction(
                CreateProduction(
                    fnGetElement("seq-smtntg")));
            // sequences3 parses the items after a three-level item: a field1 point with an
            // optional dash and field1 end, a -not-first five-level or three-level range, a bare
            // level-3 range, or a name-prefixed range.
            fnGetNonTerminal("sequences3").AddProduction(
                CreateProduction(
                    fnGetElement("field1-point-prefix-not-first"),
                    fnGetElement("range-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field1"))
                        .AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("sequences3").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field5-range-not-first")));
            fnGetNonTerminal("sequences3").AddProduction(
                CreateProduction(
                    fnGetElement("field1-to-field3-range-not-first")));
            fnGetNonTerminal("sequences3").AddProduction(
                CreateProduction(
                    fnGetElement("field3-to-field3-range")));
            fnGetNonTerminal("sequences3").AddProduction(
                CreateProduction(
                    fnGetElement("field1-range-smtntg")));
            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences3").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-point-prefix-not-first"),
                        fnGetElement("range-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field1"))
                            .AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences3")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            // After a five-level item the list continues in sequences5, so the depth used for the
            // next item follows the latest item, not the first.
            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences3").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field5-range-not-first"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences5")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences3").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field3-range-not-first"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences3")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences3").AddProduction(
                    CreateProduction(
                        fnGetElement("field3-to-field3-range"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences3")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            fnGetNonTerminal("sequences3").AddProduction(
                CreateProduction(
                    fnGetElement("seq-smtntg")));
            // sequences1-not-first parses the items after a one-level item: any -not-first range
            // or a name-prefixed range. Its recursive forms pick the next list by the depth of the
            // item just read.
            fnGetNonTerminal("sequences1-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-range-not-first")));
            fnGetNonTerminal("sequences1-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("field1-range-smtntg")));
            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences1-not-first").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field5-range-not-first"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences5")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences1-not-first").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field3-range-not-first"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences3")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences1-not-first").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field1-range-not-first"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences1-not-first")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            fnGetNonTerminal("sequences1-not-first").AddProduction(
                CreateProduction(
                    fnGetElement("seq-smtntg")));
            // sequences1 parses the first item of a whole reference. It may be a name-prefixed
            // range, a plain range built on field1-point-prefix, or a name-prefixed item with a
            // continuation. Unlike the later lists, it never accepts the bare field3 or field5
            // forms.
            fnGetNonTerminal("sequences1").AddProduction(
                CreateProduction(
                    fnGetElement("field1-range-smtntg")));
            fnGetNonTerminal("sequences1").AddProduction(
                CreateProduction(
                    fnGetElement("field1-range")));
            fnGetNonTerminal("sequences1").AddProduction(
                CreateProduction(
                    fnGetElement("seq-smtntg")));
            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences1").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field5-range"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences5")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences1").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field3-range"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences3")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            if (parseType != ParseType.ProduceNoTree)
            {
                fnGetNonTerminal("sequences1").AddProduction(
                    CreateProduction(
                        fnGetElement("field1-to-field1-range"),
                        fnGetElement("seq-sep"),
                        fnGetElement("sequences1-not-first")
                            .Transform(GrammarParsingResult.AsNext)));
            }

            // Entry points: parse starts at sequences1, and detect and parse-none simply delegate
            // to parse.
            fnGetNonTerminal("parse").AddProduction(
                CreateProduction(
                    fnGetElement("sequences1")));

            fnGetNonTerminal("detect").AddProduction(
                CreateProduction(
                    fnGetElement("parse")));

            fnGetNonTerminal("parse-none").AddProduction(
                CreateProduction(
                    fnGetElement("parse")));

            // parse-level5, parse-level3 and parse-level1 start directly in sequences5, sequences3
            // and sequences1-not-first. Their first item may therefore take the forms otherwise
            // reserved for later items.
            fnGetNonTerminal("parse-level5").AddProduction(
                CreateProduction(
                    fnGetElement("sequences5")));

            fnGetNonTerminal("parse-level3").AddProduction(
                CreateProduction(
                    fnGetElement("sequences3")));

            fnGetNonTerminal("parse-level1").AddProduction(
                CreateProduction(
                    fnGetElement("sequences1-not-first")));

            //
            // Production
            //

            fnGetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("parse-none")));

            // The dictionary holds the primitives and every non-terminal named above, including
            // any that received no productions for this parse type.
            return dictElements;
        }

        /// <summary>
        /// Extends the base render case with the suffix remark when a sub-level is a remark. The
        /// kind markers sit at index 1 and index 3, and the count tests keep short arrays from
        /// being indexed past their end. For [4] nothing is appended; for [4, 2, 1] or [4, 0, 7, 2,
        /// 1] the suffix is added once, even when both levels are remarks.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder bld = new StringBuilder(base.DeterminePointRenderCase(point));

            if (((point.Values.Count > 1) && (point.Values[1] == 2)) ||
                ((point.Values.Count > 3) && (point.Values[3] == 2)))
            {
                bld.Append("remark");
            }

            return (bld.ToString());
        }

        /// <summary>
        /// Renders a value array as dotted text. Index 0 is written in invariant digits; indexes 1
        /// and 2 give the second level's kind and value, and indexes 3 and 4 the third's. values[2]
        /// is read whenever count exceeds 1, so arrays of length 2 or 4 would be indexed past their
        /// end. Kind 0 writes digits, kinds 1 and 2 both write AlphabeticNumerals.ToLowerCaseString
        /// of the value, and any other kind writes nothing after the period. Example: [12, 0, 3]
        /// becomes 12.3.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var builder = new StringBuilder();
            var values = point.Values;
            int count = values.Count;

            // Field 1 always exists, and is always represented in Arabic digits
            builder.Append(values[0].ToString(CultureInfo.InvariantCulture));

            // See if another level exists
            if (count > 1)
            {
                // The period written here is the level separator that PointValuesFromStringData's
                // regex expects.
                builder.Append(".");

                // Generate the sub-level value
                int val = values[1];
                // Kind 0 is a plain number, written with invariant digits so the output does not
                // vary with the current culture.
                if (val == 0)
                {
                    builder.Append(
                        values[2].ToString(CultureInfo.InvariantCulture));
                }
                else if (val == 1)
                {
                    // Lower-case letters
                    builder.Append(
                        AlphabeticNumerals.ToLowerCaseString(values[2]));
                }
                else if (val == 2)
                {
                    // r = Remark
                    builder.Append(
                        AlphabeticNumerals.ToLowerCaseString(values[2]));
                }

                // See if another level exists
                if (count > 3)
                {
                    // The third level follows the same rules, reading its kind from index 3 and
                    // its value from index 4.
                    builder.Append(".");

                    // Generate the sub-level value
                    val = values[3];
                    if (val == 0)
                    {
                        builder.Append(
                            values[4].ToString(CultureInfo.InvariantCulture));
                    }
                    else if (val == 1)
                    {
                        // Lower-case letters
                        builder.Append(
                            AlphabeticNumerals.ToLowerCaseString(values[4]));
                    }
                    else if (val == 2)
                    {
                        // r = Remark
                        builder.Append(
                            AlphabeticNumerals.ToLowerCaseString(values[4]));
                    }
                }
            }

            return (builder.ToString());
        }

        /// <summary>
        /// Parses dotted text back into a value array. The whole string must match the class regex,
        /// or a FormatException is thrown. Each level that is present then appends a kind marker
        /// and its value: digits give 0 and the parsed number, letters a to d give 1, and runs of r
        /// give 2; both letter kinds are converted by AlphabeticNumerals.ToInteger. So 12 gives
        /// [12], 12.3 gives [12, 0, 3], and 12.3.4 gives [12, 0, 3, 0, 4].
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            var values = new List<int>();
            // segData is converted to a string first, so the regex anchors ^ and $ apply to this
            // segment's text alone.
            Match match = s_reSyntaxoftheMoodsandTensesofNTGreekDataTypeReference.Match(segData.ToString());
            if (!match.Success)
            {
                // The message quotes segData.Owner rather than the segment text.
                throw new FormatException(
                    StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            // segment1 is not optional in the pattern, so after a successful match this branch
            // always runs and fills index 0.
            if (match.Groups["segment1"].Success)
            {
                // NumberStyles.None accepts digits only, which the regex already guarantees. A
                // digit run too long for int still makes int.Parse throw an OverflowException.
                values.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }

            // The three level-two groups are alternatives in the pattern, so at most one succeeds.
            // The kind is pushed before the value to match PointToStringData's layout.
            if (match.Groups["segment2number"].Success)
            {
                values.Add(0);
                values.Add(int.Parse(match.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment2letter"].Success)
            {
                values.Add(1);
                values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2letter"].Value));
            }
            else if (match.Groups["segment2remark"].Success)
            {
                values.Add(2);
                values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2remark"].Value));
            }

            // Level three can only match after level two, so these values always land at indexes 3
            // and 4.
            if (match.Groups["segment3number"].Success)
            {
                values.Add(0);
                values.Add(int.Parse(match.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment3letter"].Success)
            {
                values.Add(1);
                values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3letter"].Value));
            }
            else if (match.Groups["segment3remark"].Success)
            {
                values.Add(2);
                values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3remark"].Value));
            }

            // The result has length 1, 3 or 5, the only lengths PointToStringData handles.
            return values.ToArray();
        }

        /// <summary>
        /// Anchored pattern for the dotted text: a digit run, then optionally a period and a second
        /// level, then optionally a period and a third. Each level is a digit run, lowercase
        /// letters a to d, or a run of r. ExplicitCapture makes only the named groups capture, so
        /// the unnamed parentheses serve purely for grouping and optionality.
        /// </summary>
        static readonly Regex s_reSyntaxoftheMoodsandTensesofNTGreekDataTypeReference = new Regex(
            "^(?'segment1'[0-9]+)" +
            @"(\." +
            @"((?'segment2number'[0-9]+)|(?'segment2letter'[a-d]+)|(?'segment2remark'[r]+))" +
            @"(\." +
            @"((?'segment3number'[0-9]+)|(?'segment3letter'[a-d]+)|(?'segment3remark'[r]+))" +
            "?)?)?$",
            RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        #endregion
    }
}
