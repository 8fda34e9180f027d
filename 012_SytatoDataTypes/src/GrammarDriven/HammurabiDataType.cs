/*
 * Defines a data type whose references have one or two segments, each a number or a lower-case
 * letter, stored as a flat array of style-code and value pairs. GenerateGrammar builds, for a
 * given culture and parse type, a dictionary of named grammar elements. That grammar accepts
 * points, dash ranges, an optional leading data type name, P or E marked prologue and epilogue
 * numbers, and semicolon-separated sequences. PointValuesFromStringData parses the compact stored
 * form such as "12.b" into the value array, and PointToStringData writes it back.
 * DeterminePointRenderCase picks prologue or epilogue rendering from the second value. The three
 * hierarchy properties name the four start and end fields that the grammar's transforms fill.
 */
using Sytato.Utility.With;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Sytato.Globalization;
using Sytato.Utility.Numerals;
using Sytato.DataTypes.Grammar;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed; all of its behavior comes from overriding the base class's hierarchy, grammar,
    /// rendering and parsing hooks.
    /// </summary>
    public sealed class HammurabiDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Only forwards the name; the instance is not ready for use until Initialize runs, which
        /// Create does right after construction.
        /// </summary>
        public HammurabiDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Matches the compact stored form: a first segment of ASCII digits or lower-case ASCII
        /// letters, then optionally a period and an optional second segment of the same kinds.
        /// ExplicitCapture keeps only the named groups. "7", "b.12" and "7." match, while "7.B",
        /// ".3" and the empty string do not.
        /// </summary>
        static readonly Regex s_reHammurabiDataTypeReference = new Regex(
            @"^((?'segment1number'[0-9]+)|(?'segment1letter'[a-z]+))(\.((?'segment2number'[0-9]+)|(?'segment2letter'[a-z]+))?)?$",
            RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        #region Hierarchy Info

        /// <summary>
        /// Each getter builds a new array on every call. The grammar treats the four fields in the
        /// order PointValuesFromStringData returns them: field1 is the first segment's style code,
        /// field2 its value, field3 the second segment's style code, field4 its value.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };
            }
        }

        /// <summary>
        /// Interleaves start and end fields level by level, so each start field sits directly
        /// before its end counterpart.
        /// </summary>
        protected override string[] LinkedFields
        {
            get
            {
                return new string[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3", "start-field4", "end-field4" };
            }
        }

        #endregion

        #region Factory

        /// <summary>
        /// Initialize runs before the instance is returned, so this path never hands out an
        /// uninitialized instance.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            HammurabiDataType hdt = new HammurabiDataType(strName);
            hdt.Initialize();
            return hdt;
        }

        #endregion

        #region Grammar

        /// <summary>
        /// Builds the whole grammar into one dictionary keyed by element name and returns it; the
        /// entry names parse, detect, parse-none, parse-level4, parse-level2 and parse-data-type
        /// are wired up at the end. When parseType is Detect, all semicolon-sequence recursion is
        /// left out, and several productions depend on what the parseType overload of
        /// CreateProduction returns.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up and, on first use, creates an empty NonTerminal under it.
            // Productions can therefore refer to nonterminals such as sequences4 before their own
            // productions are added further down, and every later reference to the same name
            // reaches the same object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = delegate(string str)
            {
                return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            };

            // Same lookup, cast to NonTerminal so AddProduction can be called. The as cast yields
            // null for any registered element that is not a NonTerminal, so fn is applied only to
            // names created by fnGetElement and never to the fixed names added below.
            Func<string, NonTerminal<string, GrammarParsingResult>> fn = delegate(string str)
            {
                return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
            };

            // The fixed elements must be added before anything looks these names up, because
            // Dictionary.Add throws on a key that fnGetElement would already have created.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Builds a three-part number: a digit group, a comma matched through the culture and
            // parse type, and a second digit group.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    // The result keeps the text of all three parts concatenated through Aggregate.
                    // The first terminal's predicate tests the pattern [0-9]{1,2} and the third's
                    // tests [0-9]{3}.
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        // list[1] is the comma match, so it adds text to Original but nothing to
                        // the value. For "12,345" the value is 12 * 1000 + 345 = 12345.
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    }, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = int.Parse(str)
                    }, str => Regex.IsMatch(str, "[0-9]{1,2}")), MatchString(",", culture, parseType), new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = int.Parse(str)
                    }, str => Regex.IsMatch(str, "[0-9]{3}"))));
                }));
            // Names of this data type come from ValuesFromTitleTable with the datatype-name key
            // and the name column. Only the -hammu prefix below uses this element.
            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));

            // Reused for each production in turn. Results of the parseType overload of
            // CreateProduction are checked for null before being added.
            Production<string, GrammarParsingResult> production;

            // Separator nonterminals wrap their punctuation in optional whitespace on both sides,
            // so "1;2" and "1 ; 2" both match.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fn("semicolon").AddProduction(production);

            // \p{Pd} is the Unicode dash-punctuation category, so hyphen-minus, en dash and em
            // dash all act as the range dash.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex("\\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fn("dash").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fn("period").AddProduction(production);

            // Unlike the other separators, § takes optional whitespace only before it, not after.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString("§", culture, parseType));
            fn("section").AddProduction(production);

            // Whitespace after the comma is required, so "12,b" does not match this separator
            // while "12, b" does.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
            fn("comma-ws").AddProduction(production);

            // range-sep and seq-sep are single-alternative aliases of dash and semicolon; the
            // rules below refer only to the aliases.
            production = CreateProduction(fnGetElement("dash"));
            fn("range-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("semicolon"));
            fn("seq-sep").AddProduction(production);

            // name-sep, which follows a data type name, accepts §, a period, a comma followed by
            // space, or plain whitespace.
            production = CreateProduction(fnGetElement("section"));
            fn("name-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fn("name-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fn("name-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("ws"));
            fn("name-sep").AddProduction(production);

            // field-sep, used between a number and a letter, has the same alternatives as name-sep
            // except §.
            production = CreateProduction(fnGetElement("period"));
            fn("field-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fn("field-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("ws"));
            fn("field-sep").AddProduction(production);

            // Level-two terminals use the parseType overload with two null integers, one field and
            // value pair, and an element transformed to store its match in a named field. Here
            // end-field3 is paired with 0, the style code that PointValuesFromStringData and
            // PointToStringData use for a numeric segment, to match the arabic element. The letter
            // productions pair the style field with 1.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
                );
            // Only non-null productions are added, so which alternatives exist can vary with
            // parseType.
            if (production != null)
            {
                fn("end-field4-num").AddProduction(production);
            }

            // end-field4-letter gets upper-case and lower-case letters as two separate
            // productions, each paired with style code 1. Rendering later writes letters in lower
            // case only.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4"))
                );
            if (production != null)
            {
                fn("end-field4-letter").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))
                );
            if (production != null)
            {
                fn("end-field4-letter").AddProduction(production);
            }

            // The start-field4 nonterminals mirror the end-field4 ones, filling start-field4 and
            // pairing start-field3 with the style code.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
                );
            if (production != null)
            {
                fn("start-field4-num").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))
                );
            if (production != null)
            {
                fn("start-field4-letter").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))
                );
            if (production != null)
            {
                fn("start-field4-letter").AddProduction(production);
            }

            // The -either variants join the arabic number and both letter forms into one
            // nonterminal, for places where either kind may appear.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
                );
            if (production != null)
            {
                fn("end-field4-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4"))
                );
            if (production != null)
            {
                fn("end-field4-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))
                );
            if (production != null)
            {
                fn("end-field4-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
                );
            if (production != null)
            {
                fn("start-field4-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))
                );
            if (production != null)
            {
                fn("start-field4-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))
                );
            if (production != null)
            {
                fn("start-field4-either").AddProduction(production);
            }

            // Level-one terminals follow the same scheme one level up: end-field2 and start-field2
            // receive the value, and end-field1 and start-field1 are paired with 1 for letters or
            // 0 for arabic numbers.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))
                );
            if (production != null)
            {
                fn("end-field2-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))
                );
            if (production != null)
            {
                fn("end-field2-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
                );
            if (production != null)
            {
                fn("end-field2-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))
                );
            if (production != null)
            {
                fn("start-field2-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))
                );
            if (production != null)
            {
                fn("start-field2-either").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
                );
            if (production != null)
            {
                fn("start-field2-either").AddProduction(production);
            }

            // end-field2-letter and start-field2-letter repeat the letter productions of the
            // -either nonterminals without the arabic one.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))
                );
            if (production != null)
            {
                fn("end-field2-letter").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))
                );
            if (production != null)
            {
                fn("end-field2-letter").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))
                );
            if (production != null)
            {
                fn("start-field2-letter").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))
                );
            if (production != null)
            {
                fn("start-field2-letter").AddProduction(production);
            }

            // The -num variants take only arabic numbers at level one; every number-then-letter
            // point such as "12b" begins with one of them.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
                );
            if (production != null)
            {
                fn("end-field2-num").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
                );
            if (production != null)
            {
                fn("start-field2-num").AddProduction(production);
            }

            // Prologue and epilogue markers are a literal P or E matched through MatchString,
            // followed by a level-two number stored in end-field4, with end-field1 paired with 0.
            // These -no-context forms always require the letter.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 0) },
                MatchString("P", culture, parseType),
                fnGetElement("end-field4-num")
                );
            if (production != null)
                fn("end-prologue-no-context").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 0) },
                MatchString("E", culture, parseType),
                fnGetElement("end-field4-num")
                );
            if (production != null)
                fn("end-epilogue-no-context").AddProduction(production);

            // end-logue-no-context fixes the level-one value from the letter: the E form is paired
            // with end-field2 300 and the P form with end-field2 0. These are the same two values
            // DeterminePointRenderCase maps to "epilogue" and "prologue". For example, "E5" goes
            // through end-epilogue-no-context with 5 in end-field4 and end-field2 paired with 300.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field2", 300) },
                fnGetElement("end-epilogue-no-context")
                );
            if (production != null)
                fn("end-logue-no-context").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field2", 0) },
                fnGetElement("end-prologue-no-context")
                );
            if (production != null)
                fn("end-logue-no-context").AddProduction(production);

            // The in-context forms make the letter optional. end-epi and end-pro accept a bare
            // number, and end-epilogue and end-prologue pair it with 300 or 0, so in "E3-5" the
            // end 5 takes its epilogue value from the rule chosen for the start.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 0) },
                MatchString("E", culture, parseType).AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-field4-num")
                );
            if (production != null)
                fn("end-epi").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 0) },
                MatchString("P", culture, parseType).AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-field4-num")
                );
            if (production != null)
                fn("end-pro").AddProduction(production);

            // end-epilogue and end-prologue are referenced only after a matching start-epilogue or
            // start-prologue and a dash.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field2", 300) },
                fnGetElement("end-epi")
                );
            if (production != null)
                fn("end-epilogue").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field2", 0) },
                fnGetElement("end-pro")
                );
            if (production != null)
                fn("end-prologue").AddProduction(production);

            // The start-side -no-context forms mirror the end side, filling start-field4 and
            // pairing start-field1 and start-field2 the same way.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 0) },
                MatchString("P", culture, parseType),
                fnGetElement("start-field4-num")
                );
            if (production != null)
                fn("start-prologue-no-context").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 0) },
                MatchString("E", culture, parseType),
                fnGetElement("start-field4-num")
                );
            if (production != null)
                fn("start-epilogue-no-context").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field2", 300) },
                fnGetElement("start-epilogue-no-context")
                );
            if (production != null)
                fn("start-logue-no-context").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field2", 0) },
                fnGetElement("start-prologue-no-context")
                );
            if (production != null)
                fn("start-logue-no-context").AddProduction(production);

            // Unlike end-epi and end-pro, start-epi and start-pro keep E and P mandatory, so a
            // range start always shows its marker. They are reached only through start-epilogue
            // and start-prologue.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 0) },
                MatchString("E", culture, parseType),
                fnGetElement("start-field4-num")
                );
            if (production != null)
                fn("start-epi").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 0) },
                MatchString("P", culture, parseType),
                fnGetElement("start-field4-num")
                );
            if (production != null)
                fn("start-pro").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field2", 300) },
                fnGetElement("start-epi")
                );
            if (production != null)
                fn("start-epilogue").AddProduction(production);

            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field2", 0) },
                fnGetElement("start-pro")
                );
            if (production != null)
                fn("start-prologue").AddProduction(production);

            // Point prefixes decide whether a data type name may lead a point. The -not-first
            // prefix is only an optional name-sep, for items after the first in a sequence.
            production = CreateProduction(
                fnGetElement("name-sep").AsOptional(GrammarParsingResult.Empty)
                );
            fn("field2-point-prefix-not-first").AddProduction(production);

            // The -hammu prefix requires the data type name and a name-sep, for example the name
            // followed by "§" or ", " before the number.
            production = CreateProduction(
                fnGetElement("datatype-name"),
                fnGetElement("name-sep")
                );
            fn("field2-point-prefix-hammu").AddProduction(production);

            // The plain prefix is an optional name-sep built through the parseType overload with
            // the integers 60 and 0. It is added only if that call returns a production.
            production = CreateProduction(
                parseType,
                60,
                0,
                null,
                fnGetElement("name-sep").AsOptional(GrammarParsingResult.Empty)
                );
            if (production != null)
                fn("field2-point-prefix").AddProduction(production);

            // A level-two-only point is a bare number or letter in start-field4. It is used only
            // under sequences4, which is reached from parse-level4 or as the tail after a
            // semicolon that follows a range starting at a number-then-letter point.
            production = CreateProduction(
                fnGetElement("start-field4-either")
                );
            fn("field4-to-field4-point").AddProduction(production);

            // A two-level point is a prefix, an arabic start-field2, an optional field-sep, and
            // then a start-field4 letter, matching "12b", "12.b", "12, b" or "12 b". Number then
            // letter is the only two-level point shape offered.
            production = CreateProduction(
                fnGetElement("field2-point-prefix-not-first"),
                fnGetElement("start-field2-num"),
                fnGetElement("field-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-field4-letter")
                );
            fn("field2-to-field4-point-not-first").AddProduction(production);

            // A one-level point is either a P or E marked number or a single number or letter in
            // start-field2.
            production = CreateProduction(
                fnGetElement("field2-point-prefix-not-first"),
                fnGetElement("start-logue-no-context")
                );
            fn("field2-to-field2-point-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix-not-first"),
                fnGetElement("start-field2-either")
                );
            fn("field2-to-field2-point-not-first").AddProduction(production);

            // The -hammu and plain families below repeat the same point shapes with their own
            // prefix; the three families differ only in how a leading data type name is handled.
            production = CreateProduction(
                fnGetElement("field2-point-prefix-hammu"),
                fnGetElement("start-field2-num"),
                fnGetElement("field-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-field4-letter")
                );
            fn("field2-to-field4-point-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix-hammu"),
                fnGetElement("start-logue-no-context")
                );
            fn("field2-to-field2-point-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix-hammu"),
                fnGetElement("start-field2-either")
                );
            fn("field2-to-field2-point-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix"),
                fnGetElement("start-field2-num"),
                fnGetElement("field-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-field4-letter")
                );
            fn("field2-to-field4-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix"),
                fnGetElement("start-logue-no-context")
                );
            fn("field2-to-field2-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix"),
                fnGetElement("start-field2-either")
                );
            fn("field2-to-field2-point").AddProduction(production);

            // A level-two range can end at a bare level-two number or letter, at a P or E marked
            // number, or at a full number-then-letter end such as "14c".
            production = CreateProduction(
                fnGetElement("end-field4-either")
                );
            fn("field4-endpoints").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-logue-no-context")
                );
            fn("field4-endpoints").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-field2-num"),
                fnGetElement("field-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-field4-letter")
                );
            fn("field4-endpoints").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field4-to-field4-point")
                );
            fn("field4-to-field4-range").AddProduction(production);

            // A level-two range is either a point alone or a point, dash and endpoint, so one
            // nonterminal covers both single items and spans.
            production = CreateProduction(
                fnGetElement("field4-to-field4-point"),
                fnGetElement("range-sep"),
                fnGetElement("field4-endpoints")
                );
            fn("field4-to-field4-range").AddProduction(production);

            // Ranges starting at a two-level point may end at a marked prologue or epilogue, a
            // level-one number, a bare letter, or a full number-then-letter end, so "12b-d",
            // "12b-14" and "12b-14c" all match.
            production = CreateProduction(
                fnGetElement("field2-to-field4-point-not-first")
                );
            fn("field2-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point-not-first"),
                fnGetElement("range-sep"),
                fnGetElement("end-logue-no-context")
                );
            fn("field2-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point-not-first"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num")
                );
            fn("field2-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point-not-first"),
                fnGetElement("range-sep"),
                fnGetElement("end-field4-letter")
                );
            fn("field2-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point-not-first"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num"),
                fnGetElement("field-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-field4-letter")
                );
            fn("field2-to-field4-range-not-first").AddProduction(production);

            // A one-level start may still end at a two-level point, as in "12-14c".
            production = CreateProduction(
                fnGetElement("field2-to-field2-point-not-first"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num"),
                fnGetElement("field-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-field4-letter")
                );
            fn("field2-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point-not-first")
                );
            fn("field2-to-field2-range-not-first").AddProduction(production);

            // One-level ranges are a point alone, a point dashed to a number or letter, a P or E
            // range whose end may omit its marker ("E3-5"), or a point dashed to a marked end
            // ("12-E5").
            production = CreateProduction(
                fnGetElement("field2-to-field2-point-not-first"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-either")
                );
            fn("field2-to-field2-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix-not-first"),
                fnGetElement("start-epilogue"),
                fnGetElement("range-sep"),
                fnGetElement("end-epilogue")
                );
            fn("field2-to-field2-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix-not-first"),
                fnGetElement("start-prologue"),
                fnGetElement("range-sep"),
                fnGetElement("end-prologue")
                );
            fn("field2-to-field2-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point-not-first"),
                fnGetElement("range-sep"),
                fnGetElement("end-logue-no-context")
                );
            fn("field2-to-field2-range-not-first").AddProduction(production);

            // The same range shapes follow for points led by the data type name.
            production = CreateProduction(
                fnGetElement("field2-to-field4-point-hammu")
                );
            fn("field2-to-field4-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point-hammu"),
                fnGetElement("range-sep"),
                fnGetElement("end-logue-no-context")
                );
            fn("field2-to-field4-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point-hammu"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num")
                );
            fn("field2-to-field4-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point-hammu"),
                fnGetElement("range-sep"),
                fnGetElement("end-field4-letter")
                );
            fn("field2-to-field4-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point-hammu"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num"),
                fnGetElement("field-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-field4-letter")
                );
            fn("field2-to-field4-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point-hammu"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num"),
                fnGetElement("field-sep").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-field4-letter")
                );
            fn("field2-to-field4-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point-hammu")
                );
            fn("field2-to-field2-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point-hammu"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-either")
                );
            fn("field2-to-field2-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix-hammu"),
                fnGetElement("start-epilogue"),
                fnGetElement("range-sep"),
                fnGetElement("end-epilogue")
                );
            fn("field2-to-field2-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-point-prefix-hammu"),
                fnGetElement("start-prologue"),
                fnGetElement("range-sep"),
                fnGetElement("end-prologue")
                );
            fn("field2-to-field2-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point-hammu"),
                fnGetElement("range-sep"),
                fnGetElement("end-logue-no-context")
                );
            fn("field2-to-field2-range-hammu").AddProduction(production);

            // The same range shapes follow for the plain prefix family used by the first item at
            // top level.
            production = CreateProduction(
                fnGetElement("field2-to-field4-point")
                );
            fn("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point"),
                fnGetElement("range-sep"),
                fnGetElement("end-logue-no-context")
                );
            fn("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num")
                );
            fn("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point"),
                fnGetElement("range-sep"),
                fnGetElement("end-field4-letter")
                );
            fn("field2-to-field4-range").AddProduction(production);

            // In this family the full-end alternatives require a field-sep and take
            // end-field4-either for the final part. The -not-first and -hammu families make
            // field-sep optional and take only a letter there.
            production = CreateProduction(
                fnGetElement("field2-to-field4-point"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num"),
                fnGetElement("field-sep"),
                fnGetElement("end-field4-either")
                );
            fn("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-num"),
                fnGetElement("field-sep"),
                fnGetElement("end-field4-either")
                );
            fn("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point")
                );
            fn("field2-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point"),
                fnGetElement("range-sep"),
                fnGetElement("end-field2-either")
                );
            fn("field2-to-field2-range").AddProduction(production);


            production = CreateProduction(
                fnGetElement("field2-point-prefix"),
                fnGetElement("start-epilogue"),
                fnGetElement("range-sep"),
                fnGetElement("end-epilogue")
                );

            fn("field2-to-field2-range").AddProduction(production);
            production = CreateProduction(
                fnGetElement("field2-point-prefix"),
                fnGetElement("start-prologue"),
                fnGetElement("range-sep"),
                fnGetElement("end-prologue")
                );
            fn("field2-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point"),
                fnGetElement("range-sep"),
                fnGetElement("end-logue-no-context")
                );
            fn("field2-to-field2-range").AddProduction(production);

            // The field2-range nonterminals merge the two-level-start and one-level-start range
            // kinds for each prefix family.
            production = CreateProduction(
                fnGetElement("field2-to-field4-range-not-first")
                );
            fn("field2-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-range-not-first")
                );
            fn("field2-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-range-hammu")
                );
            fn("field2-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-range-hammu")
                );
            fn("field2-range-hammu").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-range")
                );
            fn("field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-range")
                );
            fn("field2-range").AddProduction(production);

            // Semicolon sequences are added only when parseType is not Detect, so detection
            // grammars match a single range with no chained items. seq-hammu chains a name-led
            // range to a tail passed through AsNext. After a two-level range the tail is
            // sequences4, which also accepts bare level-two items; after a one-level range it is
            // sequences2-not-first.
            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(
                    fnGetElement("field2-to-field4-range-hammu"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4").Transform(GrammarParsingResult.AsNext)
                    );
                fn("seq-hammu").AddProduction(production);
            }

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(
                    fnGetElement("field2-to-field2-range-hammu"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences2-not-first").Transform(GrammarParsingResult.AsNext)
                    );
                fn("seq-hammu").AddProduction(production);
            }

            // A lone one-level point may close a level-two sequence, optionally dashed to a marked
            // P or E end that FollowedBy joins through Combine. The whole dash part is optional,
            // so the point can stand alone.
            production = CreateProduction(
                fnGetElement("field2-to-field2-point-not-first"),
                fnGetElement("range-sep")
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-logue-no-context"))
                    .AsOptional(GrammarParsingResult.Empty)
                );
            fn("sequences4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-range-not-first")
                );
            fn("sequences4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field4-to-field4-range")
                );
            fn("sequences4").AddProduction(production);

            // sequences4 also accepts a name-led range or a name-led sequence, so a data type name
            // can restart in the middle of a sequence.
            production = CreateProduction(
                fnGetElement("field2-range-hammu")
                );
            fn("sequences4").AddProduction(production);

            // The recursion always puts one range first and the rest after the semicolon. "12b; c;
            // 14" is taken as "12b" followed by the tail "c; 14", whose own tail is "14".
            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(
                    fnGetElement("field2-to-field4-range-not-first"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4").Transform(GrammarParsingResult.AsNext)
                    );
                fn("sequences4").AddProduction(production);
            }

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(
                    fnGetElement("field4-to-field4-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4").Transform(GrammarParsingResult.AsNext)
                    );
                fn("sequences4").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("seq-hammu")
                );
            fn("sequences4").AddProduction(production);

            // sequences2-not-first is the tail after a one-level range. It lacks the bare
            // level-two items of sequences4 but switches to sequences4 after a two-level range.
            production = CreateProduction(
                fnGetElement("field2-range-not-first")
                );
            fn("sequences2-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-range-hammu")
                );
            fn("sequences2-not-first").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(
                    fnGetElement("field2-to-field4-range-not-first"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4").Transform(GrammarParsingResult.AsNext)
                    );
                fn("sequences2-not-first").AddProduction(production);
            }

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(
                    fnGetElement("field2-to-field2-range-not-first"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences2-not-first").Transform(GrammarParsingResult.AsNext)
                    );
                fn("sequences2-not-first").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("seq-hammu")
                );
            fn("sequences2-not-first").AddProduction(production);

            // sequences2 is the top-level form and differs from sequences2-not-first by using the
            // plain prefix family for its first item.
            production = CreateProduction(
                fnGetElement("field2-range-hammu")
                );
            fn("sequences2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-range")
                );
            fn("sequences2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("seq-hammu")
                );
            fn("sequences2").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(
                    fnGetElement("field2-to-field4-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4").Transform(GrammarParsingResult.AsNext)
                    );
                fn("sequences2").AddProduction(production);
            }

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(
                    fnGetElement("field2-to-field2-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences2-not-first").Transform(GrammarParsingResult.AsNext)
                    );
                fn("sequences2").AddProduction(production);
            }

            // Entry points: parse, detect, parse-none and parse-data-type all lead down to
            // sequences2, while parse-level4 and parse-level2 start directly in sequences4 or
            // sequences2-not-first.
            production = CreateProduction(fnGetElement("sequences2"));
            fn("parse").AddProduction(production);

            production = CreateProduction(fnGetElement("parse"));
            fn("detect").AddProduction(production);

            production = CreateProduction(fnGetElement("parse"));
            fn("parse-none").AddProduction(production);

            production = CreateProduction(fnGetElement("sequences4"));
            fn("parse-level4").AddProduction(production);

            production = CreateProduction(fnGetElement("sequences2-not-first"));
            fn("parse-level2").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-none"));
            fn("parse-data-type").AddProduction(production);

            // The dictionary holds the fixed elements and every nonterminal created by name,
            // including any whose parseType-dependent productions all came back null.
            return dictElements;
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Chooses "prologue" when the second value is 0 and "epilogue" when it is 300, the values
        /// the grammar's P and E forms pair with field2. The style code in the first value is not
        /// checked, and points with one value or none fall through to the base case.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            if (point.Values.Count > 1)
            {
                if (point.Values[1] == 0)
                {
                    return "prologue";
                }
                if (point.Values[1] == 300)
                {
                    return "epilogue";
                }
            }

            return base.DeterminePointRenderCase(point);
        }

        /// <summary>
        /// Inverse of PointValuesFromStringData: style code 0 gives invariant-culture digits and 1
        /// gives lower-case alphabetic numerals, with a period between the two segments. Values 1,
        /// 2, 0, 7 become the lower-case letter form of 2, a period, then "7". A style code other
        /// than 0 or 1 appends nothing for that segment.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            NumericHierarchyReferencePointValueCollection values = point.Values;

            int count = values.Count;

            if (values[0] == 0)
            {
                sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
            }
            else if (values[0] == 1)
            {
                sb.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
            }

            // Indexes 2 and 3 are read only when the array has more than two entries, so a
            // one-segment point renders with no period.
            if (count > 2)
            {
                sb.Append(".");

                if (values[2] == 0)
                {
                    sb.Append(values[3].ToString(CultureInfo.InvariantCulture));
                }
                else if (values[2] == 1)
                {
                    sb.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
                }
            }

            return sb.ToString();
        }

        #endregion Rendering

        /// <summary>
        /// Parses the compact form into style and value pairs, with 0 marking digits and 1 marking
        /// letters. "12" gives 0, 12, and "12.b" also appends 1 and the integer AlphabeticNumerals
        /// assigns to "b". A trailing period with no second segment, as in "12.", passes the regex
        /// and yields only the first pair.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> values = new List<int>();

            // The match runs on the segment's own text, while the error message below shows the
            // whole owner string.
            Match m = s_reHammurabiDataTypeReference.Match(segData.ToString());
            if (!m.Success)
            {
                throw new FormatException("The string '{0}' has an invalid format.".FormatInvariant(segData.Owner));
            }

            // The two first-segment groups are alternatives in the regex, so after a successful
            // match exactly one of them has succeeded.
            if (m.Groups["segment1number"].Success)
            {
                values.Add(0);
                // NumberStyles.None accepts only digits, which the regex already guarantees; a
                // digit run too long for int makes int.Parse throw OverflowException.
                values.Add(int.Parse(m.Groups["segment1number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (m.Groups["segment1letter"].Success)
            {
                values.Add(1);
                values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment1letter"].Value));
            }

            // Both second-segment groups fail when the period is absent or trailing, which leaves
            // a two-value array.
            if (m.Groups["segment2number"].Success)
            {
                values.Add(0);
                values.Add(int.Parse(m.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (m.Groups["segment2letter"].Success)
            {
                values.Add(1);
                values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment2letter"].Value));
            }

            // The result always has two or four values, because a failed match throws before any
            // value is added.
            return values.ToArray();
        }
    }
}
