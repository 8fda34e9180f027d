/*
 * Builds the grammar that parses two-level numeric references, optionally led by a name taken from
 * a title table, such as a name followed by "3:4-5:6". GenerateGrammar registers each named
 * element in a dictionary and wires them into rules that read a start and end value at two levels.
 * Each number is tagged with the field it fills: start-field1 and start-field2, or end-field1 and
 * end-field2. The base class reads these field names through StartHierarchy, EndHierarchy and
 * LinkedFields. Unless the parse type is Anchored, the grammar also accepts comma- or
 * semicolon-separated lists of such references, checked with ValidateSequence and ValidateRange.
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
    /// A grammar-driven data type whose references have two numeric levels, with ':' between the
    /// levels and a dash between the start and end of a range.
    /// </summary>
    public sealed class PapiasDataType
        : GrammarDrivenDataTypeBase
    {
        #region Constructors

        public PapiasDataType(string strName)
          : base(strName)
        {
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Field names from outer to inner level for the start of a reference; the productions tag
        /// numbers with these same strings through GrammarParsingResult.AsField.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2" }; }
        }

        /// <summary>
        /// End-of-range counterpart of StartHierarchy, listed in the same outer-to-inner order.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2" }; }
        }

        /// <summary>
        /// Lists each start field next to the end field of the same level, so the first level's
        /// pair comes before the second level's pair.
        /// </summary>
        protected override string[] LinkedFields
        {
            get { return new string[] { "start-field1", "end-field1", "start-field2", "end-field2" }; }
        }

        #endregion


        #region Public Methods

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // create a new PapiasDataType with the given name
            var dt = new PapiasDataType(strName);

            // Initialize runs before the instance is handed out, so callers of Create get an
            // initialized object, unlike a bare call to the constructor.
            dt.Initialize();
            return dt;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Returns every named element of the grammar, keyed by name; the entry points defined at
        /// the end are "detect", "parse", "parse-level1", "parse-level2", "parse-none" and
        /// "parse-data-type". The Anchored parse type leaves out every list alternative.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
            Culture culture,
            ParseType parseType
            )
        {
            // Elements are looked up by name through fnGetElement, which creates an empty
            // NonTerminal on first use. That lets a rule refer to an element, such as
            // "title-ending", before its productions are added further down.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // define a function to get a production element, creating it if necessary
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                (str) => dictElements.GetOrAddValue(
                str,
                () => new Sytato.DataTypes.Grammar.NonTerminal<string, GrammarParsingResult>(str)
                );

            // and a function to get a NonTerminal production element (a bit less noisy)
            Func<string, NonTerminal<string, GrammarParsingResult>> fnNonTerminal =
                (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;


            // first, create the terminal production elements to be used (note that 
            // we are reusing definitions in most cases so as to maintain consistency)
            dictElements.Add("ws", Whitespace);
            // The shared terminals are registered with Add before any fnGetElement call asks for
            // their names. Dictionary.Add throws on a duplicate key, so moving these lines after a
            // lookup of the same name would break generation.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // include a more specialized long-arabic form, which includes three digits
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(
                nonTerminal =>
                {
                    // One production of three elements: a one- or two-digit group, a
                    // culture-matched comma, and a three-digit group. The action joins the
                    // original text and combines the values, so "12,345" gives 12 * 1000 + 345 =
                    // 12345. list[1] is the comma and is skipped.
                    nonTerminal.AddProduction(
                        new Production<string, GrammarParsingResult>(
                        list =>
                        {
                            // the result collection contains value of each of the elements below in
                            // list[0], .. , list[2]
                            return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                            {
                                // NOTE that we can set custom properties for the GrammarParsingResult, in this
                                // case, the number style and numeric value:
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue,
                            };
                        },
                        // here we are defining a custom tagged numeric form, where each of the terminal
                        // productions handle the semantic action for the tag
                        new Terminal<string, GrammarParsingResult>(
                        str =>
                        {
                            // Semantic action for the leading group; its NumericValue becomes
                            // list[0] in the combining action above.
                            return new GrammarParsingResult(str)
                            {
                                // NOTE that we can set custom properties for the GrammarParsingResult, in this
                                // case, the number style and numeric value:
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str),
                            };
                        },
                        str => Regex.IsMatch(str, "[0-9]{1,2}")
                        ),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                        str =>
                        {
                            // Action for the trailing three-digit group; its value becomes list[2]
                            // and is added without scaling.
                            return new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str),
                            };
                        },
                        str => Regex.IsMatch(str, "[0-9]{3}")
                        )
                        ));
                })
                );

            // The "title" element matches values from the title table named "datatype-name",
            // column "name", for the given culture and parse type.
            dictElements.Add(
                "datatype-name",
                ValuesFromTitleTable(culture, parseType, "datatype-name", "name")
            );


            // create each of the required production elements in the same way that PEG is build
            // from the bottom up, starting with productions which 'define' or 'interpret' nonterminal
            // elements in a rule
            //
            // - first, create the whitespace-surrounded string tokens 
            var prod = CreateProduction(
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
            MatchRegex(@"\p{Pd}"),
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Matches one character of the Unicode dash-punctuation class \p{Pd}, with optional
            // whitespace on either side; it separates the start and end of a range.
            fnNonTerminal("dash").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
            MatchString(".", culture, parseType),
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Whitespace is optional on both sides of the period.
            fnNonTerminal("period").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
            MatchString(";", culture, parseType),
            fnGetElement("ws")
            );
            // Unlike the dash and colon tokens, the semicolon must be followed by whitespace,
            // because the trailing "ws" is not wrapped in AsOptional.
            fnNonTerminal("semicolon-ws").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
            MatchString(":", culture, parseType),
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // The colon separates the first level from the second, as in "3:4".
            fnNonTerminal("colon").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
            MatchString(",", culture, parseType),
            fnGetElement("ws")
            );
            // Like the semicolon token, this requires whitespace after the comma.
            fnNonTerminal("comma-ws").AddProduction(prod);

            // then, create the definitions for the structured fields:
            prod = CreateProduction(
            fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
            );
            // Each level's number is an arabic value tagged with its field name, so the parsing
            // result records which part of the reference it fills.
            fnNonTerminal("start-level2").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
            );
            fnNonTerminal("end-level2").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
            );
            fnNonTerminal("start-level1").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
            );
            fnNonTerminal("end-level1").AddProduction(prod);

            // then, the definitions for production elements which are abstracted above, such as ranges
            prod = CreateProduction(
            fnGetElement("datatype-name")
            );
            // "title" is a plain alias of the table lookup, so the rules below refer to it only by
            // this name.
            fnNonTerminal("title").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("comma-ws")
            );
            // "list-sep" has two alternatives, comma or semicolon, each requiring trailing
            // whitespace.
            fnNonTerminal("list-sep").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("semicolon-ws")
            );
            fnNonTerminal("list-sep").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("colon")
            );
            fnNonTerminal("level1-level2-sep").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Between the name and the first number, whitespace is optional.
            fnNonTerminal("title-level1-sep").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("title-ending")
            );
            // The "anchored" names are aliases for the titled forms, so an item in a list can
            // start again with its own name.
            fnNonTerminal("anchored-ending").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("title-range")
            );
            fnNonTerminal("anchored-range").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("anchored-range")
            );
            // After a list separator, a second-level item may be a full titled reference or
            // another second-level range.
            fnNonTerminal("next-level2").AddProduction(prod);


            prod = CreateProduction(
            fnGetElement("level2-range")
            );
            fnNonTerminal("next-level2").AddProduction(prod);


            if (parseType != ParseType.Anchored)
            {
                // List form at the second level: an end value, a separator, then the next item
                // marked with AsNext. ValidateSequence runs on the first value and again on the
                // combined result. It is added only for non-anchored parsing.
                prod = CreateProduction(
                fnGetElement("end-level2")
                .Validate(ValidateSequence)
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
                .Validate(ValidateSequence)
                );
                // Registering the list form before the single-value alternative puts the longer
                // match first among this element's alternatives.
                fnNonTerminal("level2-ending-asc").AddProduction(prod);
            }

            prod = CreateProduction(
            fnGetElement("end-level2")
            );
            fnNonTerminal("level2-ending-asc").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("anchored-ending")
            );
            fnNonTerminal("level2-ending").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("level1-ending-desc").AsOptional(GrammarParsingResult.Empty),
            fnGetElement("level2-ending-asc")
            );
            // The end of a second-level range may restate the first level, as in "3:4-5:6", where
            // "5:" is matched by level1-ending-desc. Without it, only the second level changes, as
            // in "3:4-6".
            fnNonTerminal("level2-ending").AddProduction(prod);

            if (parseType != ParseType.Anchored)
            {
                // Same list construction as the ending form, but started from a second-level start
                // value.
                prod = CreateProduction(
                fnGetElement("start-level2")
                .Validate(ValidateSequence)
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
                .Validate(ValidateSequence)
                );
                fnNonTerminal("level2-asc").AddProduction(prod);
            }

            prod = CreateProduction(
            fnGetElement("start-level2"),
            fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-ending")).AsOptional(GrammarParsingResult.Empty)
            );
            // A second-level start, optionally followed by a dash and a range ending, so both "4"
            // and "4-6" match.
            fnNonTerminal("level2-asc").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty)
            .Validate(ValidateRange)
            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-asc"))
            .Validate(ValidateRange)
            );
            // An optional "N:" prefix before the second-level part lets inputs such as "3:4-6" and
            // "4-6" both form a second-level range; ValidateRange checks the prefix and the
            // combined result.
            fnNonTerminal("level2-range").AddProduction(prod);


            prod = CreateProduction(
            fnGetElement("anchored-range")
            );
            fnNonTerminal("next-level1").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("level1-range")
            );
            fnNonTerminal("next-level1").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("end-level1"),
            fnGetElement("level1-level2-sep")
            );
            // An end value at the first level followed by the colon. It is used only inside a
            // second-level ending, where the second-level number follows.
            fnNonTerminal("level1-ending-desc").AddProduction(prod);

            if (parseType != ParseType.Anchored)
            {
                // First-level list form for range ends, built the same way as the second-level
                // one, with the next item drawn from "next-level1".
                prod = CreateProduction(
                fnGetElement("end-level1")
                .Validate(ValidateSequence)
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
                .Validate(ValidateSequence)
                );
                fnNonTerminal("level1-ending-asc").AddProduction(prod);
            }

            // A first-level end, optionally followed by a colon and a second-level ending, so "5"
            // and "5:6" both close a range.
            prod = CreateProduction(
            fnGetElement("end-level1"),
            fnGetElement("level1-level2-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-ending-asc")).AsOptional(GrammarParsingResult.Empty)
            );
            fnNonTerminal("level1-ending-asc").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("anchored-ending")
            );
            fnNonTerminal("level1-ending").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("level1-ending-asc")
            );
            // A first-level ending is either a new titled ending or a plain first-level ending.
            fnNonTerminal("level1-ending").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("start-level1"),
            fnGetElement("level1-level2-sep")
            );
            // A first-level start followed by the colon; "level2-range" uses it as an optional
            // prefix.
            fnNonTerminal("level1-desc").AddProduction(prod);

            // the continuation of a level1 range (e.g. "-1:1" from "1:1-1:1")
            prod = CreateProduction(
            fnGetElement("dash"),
            fnGetElement("level1-ending")
            );
            fnNonTerminal("level1-cont").AddProduction(prod);


            // the continuation of a level1 reference with a level2 part (e.g. ":1" from "1:1")
            prod = CreateProduction(
            fnGetElement("level1-level2-sep"),
            fnGetElement("level2-asc")
            );
            fnNonTerminal("level1-cont").AddProduction(prod);

            // First-level list form, for inputs where a separator follows a start value; only
            // built when parsing is not anchored.
            if (parseType != ParseType.Anchored)
            {
                prod = CreateProduction(
                fnGetElement("start-level1")
                .Validate(ValidateSequence)
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
                .Validate(ValidateSequence)
                );
                fnNonTerminal("level1-asc").AddProduction(prod);
            }

            // Worked trace for "3:4-5:6": start-level1 takes 3. level1-cont's dash alternative
            // fails on ':', so the colon alternative runs level2-asc: start-level2 takes 4, and
            // after the dash level2-ending matches "5:" then 6. The fields are 3, 4, 5 and 6 in
            // start-field1, start-field2, end-field1 and end-field2.
            prod = CreateProduction(
            fnGetElement("start-level1"),
            fnGetElement("level1-cont").AsOptional(GrammarParsingResult.Empty)
            );
            fnNonTerminal("level1-asc").AddProduction(prod);


            // The first-level range is the ascending form with range validation applied to its
            // result.
            prod = CreateProduction(
            fnGetElement("level1-asc")
            .Validate(ValidateRange)
            .Validate(ValidateRange)
            );
            fnNonTerminal("level1-range").AddProduction(prod);

            // A titled ending repeats the name before the first-level end value.
            prod = CreateProduction(
            fnGetElement("title"),
            fnGetElement("title-level1-sep"),
            fnGetElement("level1-ending-asc")
            );
            fnNonTerminal("title-ending").AddProduction(prod);

            // A titled range: the name, optional whitespace, then a first-level reference;
            // ValidateRange runs on the name alone and on the full combination.
            prod = CreateProduction(
            fnGetElement("title")
            .Validate(ValidateRange)
            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level1-sep"))
            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-asc"))
            .Validate(ValidateRange)
            );
            fnNonTerminal("title-range").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("title-range")
            );
            // Detection accepts only the titled form, so text without a leading name is not
            // detected.
            fnNonTerminal("detect").AddProduction(prod);



            // This overload of CreateProduction takes the parse type and further settings, and may
            // return null; the untitled "level1-range" alternative is added to "parse" only when
            // it does not.
            prod = CreateProduction(
                parseType,
                60,
                60,
                null,
                fnGetElement("level1-range")
            );
            if (prod != null)
            {
                fnNonTerminal("parse").AddProduction(prod);
            }

            prod = CreateProduction(
            fnGetElement("title-range")
            );
            // "parse" always has the titled range as an alternative, even when the untitled one
            // above was left out.
            fnNonTerminal("parse").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("anchored-range")
            );
            // Parsing at the first level accepts a titled range or anything "parse" accepts.
            fnNonTerminal("parse-level1").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("parse")
            );
            fnNonTerminal("parse-level1").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("anchored-range")
            );
            // Parsing at the second level accepts a titled range or a bare second-level range such
            // as "4-6" or "3:4-6".
            fnNonTerminal("parse-level2").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("level2-range")
            );
            fnNonTerminal("parse-level2").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("parse")
            );
            fnNonTerminal("parse-none").AddProduction(prod);

            prod = CreateProduction(
            fnGetElement("parse-none")
            );
            // "parse-data-type" resolves through "parse-none" to "parse", so both accept the same
            // inputs.
            fnNonTerminal("parse-data-type").AddProduction(prod);

            // The returned dictionary holds the shared terminals, "long-arabic", "datatype-name"
            // and every NonTerminal created by name above.
            return dictElements;
        }

        #endregion
    }
}
