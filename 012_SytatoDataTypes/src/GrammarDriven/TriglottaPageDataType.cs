/*
 * Builds the grammar for a single-level page reference: a page number preceded by a page title, or
 * by the type's name, a separator and a page title, with an optional dash range, and, except when
 * detecting, semicolon-joined lists. Every element is kept by name in one dictionary. A
 * non-terminal is created empty on its first mention, so rules may refer to names whose
 * productions are added later, including the recursive sequence rules. The chain runs from
 * terminals through separators, fields, points and ranges to sequences and the entry names, and
 * the filled dictionary is returned to the caller.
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
    public sealed class TriglottaPageDataType : GrammarDrivenDataTypeBase
    {
        public TriglottaPageDataType(string strName)
            : base(strName)
        { }

        protected override string[] StartHierarchy
        {
            get
            {
                // A page reference has only one level, so each hierarchy holds a single field.
                return new string[] { "start-field1" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1" };
            }
        }

        protected override string[] LinkedFields
        {
            get
            {
                // Names the same start and end pair that the two hierarchies use.
                return new string[] { "start-field1", "end-field1" };
            }
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var type = new TriglottaPageDataType(strName);
            // Initialize runs before the instance is returned, so callers only ever receive a
            // set-up type.
            type.Initialize();
            return type;
        }

        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
            Culture culture,
            ParseType parseType)
        {
            // Dictionary.Add throws on a duplicate key, so each terminal and title element is
            // added before any fnGetElement lookup of that name; a lookup made first would create
            // a NonTerminal under the name and the later Add would fail.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Looks a name up and, when it is absent, stores and returns a new empty NonTerminal,
            // which is what lets rules reference names defined further down.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The as cast yields null for names added as terminals or title tables, so this is
            // only used for names that fnGetElement creates itself; AddProduction on such a null
            // would throw.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnNonTerminal =
                (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            /// Set up the productions for the various terminals

            // white space
            dictElements.Add("ws", Whitespace);

            // roman numeral
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);

            // arabic numeral
            dictElements.Add("arabic", ArabicNumber);

            // letter numeral
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            /// Create some utility non terminals
            // Long Arabic Numeral
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With((nonTerminal) =>
                    nonTerminal.AddProduction(
                            new Production<string, GrammarParsingResult>(
                                (list) =>
                                    new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                    {
                                        // list[1] is the comma match, so only list[0] and list[2]
                                        // carry numbers.
                                        NumberStyle = NumberStyle.Arabic,
                                        NumericValue = (list[0].NumericValue * 1000) + (list[2].NumericValue)
                                    },
                                new Terminal<string, GrammarParsingResult>(
                                    (str) => new GrammarParsingResult(str)
                                    {
                                        NumberStyle = NumberStyle.Arabic,
                                        NumericValue = int.Parse(str)
                                    },
                                    (str) => Regex.IsMatch(str, @"[0-9]{1,2}")
                                ),
                                MatchString(",", culture, parseType),
                                new Terminal<string, GrammarParsingResult>(
                                    (str) => new GrammarParsingResult(str)
                                    {
                                        NumberStyle = NumberStyle.Arabic,
                                        NumericValue = int.Parse(str)
                                    },
                                    (str) => Regex.IsMatch(str, "[0-9]{3}")
                                )
                            )
                        )
                )
            );

            /// Set up Titles
            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
            dictElements.Add("page", ValuesFromTitleTable(culture, parseType, "page", "page"));

            // semicolon with whitespace surrounding
            var prod = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnNonTerminal("semicolon").AddProduction(prod);


            // dash with whitespace surrounding
            prod = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnNonTerminal("dash").AddProduction(prod);

            // period with whitespace surrounding
            prod = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnNonTerminal("period").AddProduction(prod);

            // comma followed by whitespace
            prod = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")
            );
            fnNonTerminal("comma-ws").AddProduction(prod);

            /// Set up separators
            // range separator
            prod = CreateProduction(fnGetElement("dash"));
            fnNonTerminal("range-sep").AddProduction(prod);
            // sequence separator
            prod = CreateProduction(fnGetElement("semicolon"));
            fnNonTerminal("seq-sep").AddProduction(prod);
            // name separator
            prod = CreateProduction(fnGetElement("period"));
            fnNonTerminal("name-sep").AddProduction(prod);
            prod = CreateProduction(fnGetElement("comma-ws"));
            fnNonTerminal("name-sep").AddProduction(prod);
            prod = CreateProduction(fnGetElement("ws"));
            fnNonTerminal("name-sep").AddProduction(prod);

            /// Set up End Fields
            prod = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
            );
            fnNonTerminal("end-field1").AddProduction(prod);

            /// Set up Start Fields
            prod = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
            );
            fnNonTerminal("start-field1").AddProduction(prod);
            
            /// Key Off Page map if it exists for different hierarchies
            // when there is a prefix for the page portion and the point value is not the first of a reference
            prod = CreateProduction(
                fnGetElement("page").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws").AsOptional(GrammarParsingResult.Empty))
                    .AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-field1")
            );
            fnNonTerminal("field1-point-prefix-not-first").AddProduction(prod);
            // The fullest form: type name, separator, page title, optional whitespace, number; all
            // parts but the whitespace are required.
            prod = CreateProduction(
                fnGetElement("datatype-name"),
                fnGetElement("name-sep"),
                fnGetElement("page"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-field1")
            );
            fnNonTerminal("field1-point-prefix-trigpg").AddProduction(prod);
            // This overload also takes the parse type, 60, 0 and null; when it yields null,
            // field1-point-prefix is left with no production.
            prod = CreateProduction(
                parseType,
                60,
                0,
                null,
                fnGetElement("page"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-field1")
            );
            if (prod != null) fnNonTerminal("field1-point-prefix").AddProduction(prod);

            /// Key of Titles for different hierarchies
            // Not First Field
            prod = CreateProduction(
                fnGetElement("field1-point-prefix-not-first")
            );
            fnNonTerminal("field1-point-not-first").AddProduction(prod);
            prod = CreateProduction(
                fnGetElement("field1-point-prefix-trigpg")
            );
            fnNonTerminal("field1-point-trigpg").AddProduction(prod);
            prod = CreateProduction(
                fnGetElement("field1-point-prefix")
            );
            fnNonTerminal("field1-point").AddProduction(prod);

            // Field1 definition
            // one reference range
            prod = CreateProduction(
                fnGetElement("field1-point-not-first")
            );
            fnNonTerminal("field1-range-not-first").AddProduction(prod);
            // another reference range
            prod = CreateProduction(
                fnGetElement("field1-point-not-first"),
                fnGetElement("range-sep"),
                fnGetElement("end-field1")
            );
            fnNonTerminal("field1-range-not-first").AddProduction(prod);
            // one reference range
            prod = CreateProduction(
                fnGetElement("field1-point-trigpg")
            );
            fnNonTerminal("field1-range-trigpg").AddProduction(prod);
            // another reference range
            prod = CreateProduction(
                fnGetElement("field1-point-trigpg"),
                fnGetElement("range-sep"),
                fnGetElement("end-field1")
            );
            fnNonTerminal("field1-range-trigpg").AddProduction(prod);
            // one reference range
            prod = CreateProduction(
                fnGetElement("field1-point")
            );
            fnNonTerminal("field1-range").AddProduction(prod);
            // another reference range
            prod = CreateProduction(
                fnGetElement("field1-point"),
                fnGetElement("range-sep"),
                fnGetElement("end-field1")
            );
            fnNonTerminal("field1-range").AddProduction(prod);

            /// Sequence definitions
            // one reference range
            prod = CreateProduction(
                fnGetElement("field1-range-not-first")
            );
            fnNonTerminal("sequences-not-first").AddProduction(prod);
            prod = CreateProduction(
                fnGetElement("field1-range-trigpg")
            );
            fnNonTerminal("sequences-not-first").AddProduction(prod);
            // another reference range
            if (parseType != ParseType.Detect)
            {
                // Recursive: the tail is again sequences-not-first, marked AsNext, so every item
                // after a semicolon may omit its page title.
                prod = CreateProduction(
                    fnGetElement("field1-range-not-first"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext)
                );
                fnNonTerminal("sequences-not-first").AddProduction(prod);
            }
            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(
                    fnGetElement("field1-range-trigpg"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext)
                );
                fnNonTerminal("sequences-not-first").AddProduction(prod);
            }
            // Now, the ordinary sequences is these plus the one that's fulled identified (no ambiguity possible)
            // one reference range
            prod = CreateProduction(
                fnGetElement("field1-range-trigpg")
            );
            fnNonTerminal("sequences").AddProduction(prod);
            prod = CreateProduction(
                fnGetElement("field1-range")
            );
            fnNonTerminal("sequences").AddProduction(prod);
            // another reference range
            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(
                    fnGetElement("field1-range-trigpg"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext)
                );
                fnNonTerminal("sequences").AddProduction(prod);
            }
            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(
                    fnGetElement("field1-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext)
                );
                fnNonTerminal("sequences").AddProduction(prod);
            }
            // parse-level1 accepts a bare first number, whereas parse, detect and parse-none all
            // go through sequences and so need a titled first item.
            prod = CreateProduction(fnGetElement("sequences-not-first"));
            fnNonTerminal("parse-level1").AddProduction(prod);
            prod = CreateProduction(fnGetElement("sequences"));
            fnNonTerminal("parse").AddProduction(prod);
            prod = CreateProduction(fnGetElement("parse"));
            fnNonTerminal("detect").AddProduction(prod);
            prod = CreateProduction(fnGetElement("parse"));
            fnNonTerminal("parse-none").AddProduction(prod);

            /// Finalize Set up To Go Through One Path
            prod = CreateProduction(fnGetElement("parse-none"));
            fnNonTerminal("parse-data-type").AddProduction(prod);

            // The dictionary holds every terminal and non-terminal by name, including the entry
            // names defined just above.
            return dictElements;
        }
    }
}
