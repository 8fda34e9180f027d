/*
 * Defines a single-level reference data type whose points hold one value, written and read as one
 * letter, with a separate render case for the value 20. PointToStringData and
 * PointValuesFromStringData convert between point values and that lowercase letter form.
 * GenerateGrammar builds a name-keyed dictionary of grammar elements for references led by a
 * letter, a section word or a title word, followed by ranges and, outside auto-detection, lists.
 * Nonterminals are created on first mention, so a rule can refer to one that gets its productions
 * later. Create constructs an instance and calls Initialize before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class LawsOfXDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Accepts exactly one letter from a to t, in either case, as the whole string; the named
        /// group is the only capture kept.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex("^(?'section'[a-t])$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        /// <summary>
        /// Appends "epilogue" to the base case name when the first value is 20. The count check
        /// keeps a point with no values from indexing past the end, and such a point falls through
        /// to the unchanged base case.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            if (point.Values.Count != 0 && point.Values[0] == 20)
                return base.DeterminePointRenderCase(point) + "epilogue";
            return base.DeterminePointRenderCase(point);
        }


        /// <summary>
        /// Only the first value is written, as a lowercase letter; any further values are ignored,
        /// and a point with no values yields an empty string.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder();
            var values = point.Values;

            int cValues = values.Count;

            if (cValues > 0)
            {
                sb.Append(AlphabeticNumerals.ToLowerCaseString(values[0]));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Parses string data back into point values: the segment must be a single letter a–t,
        /// otherwise a FormatException naming the owning string is thrown.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // A one-slot array, since this type has only one level.
            var values = new int[1];

            var match = s_reStringFormatReference.Match(segData.ToString());
            if (!match.Success)
                throw new System.FormatException("The string '{0}' has an invalid format.".FormatInvariant(segData.Owner));

            var section = match.Groups["section"];
            // The section group is required by the pattern, so it always succeeds once the match
            // has.
            if (section.Success)
                values[0] = AlphabeticNumerals.ToInteger(section.Value);

            // Trailing zeros are removed, so if the letter converts to 0 the result is an empty
            // array rather than one element.
            return values.TrimEndWhere(nValue => nValue == 0).ToArray();
        }

        public LawsOfXDataType(string strName) : base(strName)
        {
        }

        /// <summary>
        /// The single start field name matches the AsField("start-field1") tag applied to the start
        /// letter rules in GenerateGrammar.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1" }; }
        }

        /// <summary>
        /// The single end field name matches the AsField("end-field1") tag applied to the end
        /// letter rules in GenerateGrammar.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1" }; }
        }

        /// <summary>
        /// Creates a datatype instance and initializes it.
        /// </summary>
        /// <param name="dtm">The DataTypeManager this datatype will belong to.</param>
        /// <param name="strName">The name of the datatype to be created.</param>
        /// <returns>The created datatype instance.</returns>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var lawsOfX = new LawsOfXDataType(strName);
            // Initialize must run on the new instance before it is handed out; callers should use
            // Create rather than the constructor alone.
            lawsOfX.Initialize();

            return lawsOfX;
        }

        /// <summary>
        /// Generates the grammatical rules needed to parse a reference.
        /// </summary>
        /// <param name="culture">The Culture being used to parsed.</param>
        /// <param name="parseType">The desired parsing mode.</param>
        /// <returns>A dictionary containing all the production elements needed to parse references.</returns>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Holds every grammar element by name, both the prebuilt basic elements and the
            // nonterminals created on demand below; it is the method's result.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // helper function to add the element to dictElements if needed, and return a reference to it
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The `as` cast gives null for a name bound to a non-NonTerminal element such as "ws",
            // so this helper is only called with names of nonterminals.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            #region Basic Elements

            // ws
            dictElements.Add("ws", Whitespace);

            // Numbers

            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // A number written with a thousands comma. For "10,235" the first terminal gives 10,
            // the comma is matched, the last gives 235, so NumericValue is 10*1000+235 = 10235 and
            // Original is the three pieces concatenated, "10,235".
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(

                        list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                        },

                        // First 1 or 2 digits, followed by ',' then 3 more digits, e.g. 10,000 or 1,235
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        }, str => Regex.IsMatch(str, @"[0-9]{3}"))
                    ));
            }));

            // table matching (word Titles and Sections)
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
            dictElements.Add("epilogue-table", ValuesFromTitleTable(culture, parseType, "epilogue-table", "epilogue"));

            #endregion // Basic Elements

            #region Addition to IS

            // A dash is any Unicode dash punctuation character, with optional whitespace on either
            // side, so "a-c" and "a – c" both match.
            fnGetNonTerminal("dash").AddProduction(/* " - " */ CreateProduction(/* " " */ fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                                /* "-" */ MatchRegex(@"\p{Pd}"),
                                                                                /* " " */ fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // Whitespace before the semicolon is optional but whitespace after it is required.
            fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
                                                                /* " " */ fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                /* ";" */ MatchString(";", culture, parseType),
                                                                /*" " */ fnGetElement("ws")));

            // Same shape as the semicolon form: optional whitespace before the comma, required
            // whitespace after it.
            fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
                                                                /* " " */ fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                /* "," */ MatchString(",", culture, parseType),
                                                                /*" " */ fnGetElement("ws")));

            // Wraps optional whitespace so a separator rule can accept nothing at all.
            fnGetNonTerminal("optional-ws").AddProduction(/* " " */ CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // A range end is an upper-case letter, a lower-case letter or an epilogue word, and
            // each alternative is tagged as the end field so the parsed value lands in the end
            // point.
            fnGetNonTerminal("end-Section-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform<string, GrammarParsingResult>(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("end-Section-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform<string, GrammarParsingResult>(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("end-Section-default").AddProduction(CreateProduction(fnGetElement("epilogue-table").Transform<string, GrammarParsingResult>(GrammarParsingResult.AsField("end-field1"))));

            // The same three alternatives for a range start, tagged as the start field.
            fnGetNonTerminal("start-Section-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform<string, GrammarParsingResult>(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("start-Section-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform<string, GrammarParsingResult>(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("start-Section-default").AddProduction(CreateProduction(fnGetElement("epilogue-table").Transform<string, GrammarParsingResult>(GrammarParsingResult.AsField("start-field1"))));

            fnGetNonTerminal("SectionWord-default").AddProduction(CreateProduction(fnGetElement("section-table")));

            fnGetNonTerminal("Title-default").AddProduction(CreateProduction(fnGetElement("Title-table")));

            // List items may be separated by a semicolon or a comma, each followed by whitespace.
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            // Ranges are joined only by a dash.
            fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

            // Between a section word and its letter whitespace is optional.
            fnGetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("optional-ws")));

            // Between a title word and what follows, either required whitespace or a comma is
            // accepted.
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            // Internal anchors start at a letter or a section word; the external kind, below,
            // starts at a title word.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("Section-ending")));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending")));

            fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("Section-range")));
            fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));

            fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));

            // Combines both anchor kinds so a range end may carry its own section or title word.
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));

            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // An item after a list separator must itself be a full anchored range.
            fnGetNonTerminal("next-Section").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            // if we aren't autodetecting the datatype, we don't need this level of redundancy
            // This would also dramatically increase the number of duplicates being parsed later on
            if (parseType != ParseType.AutoDetect)
                fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("list-separator"),
                                                                                        fnGetElement("next-Section").Transform<string, GrammarParsingResult>(GrammarParsingResult.AsNext)));
            // The other alternative for what follows a range end is the optional "undefined"
            // element, so an end can also stand alone.
            fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            // Making the continuation optional lets a range end be complete after its letter.
            fnGetNonTerminal("Section-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Section-ending-cont")));

            // A range end is a tagged end letter followed by its optional continuation.
            fnGetNonTerminal("Section-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("Section-default-ending-cont")));

            fnGetNonTerminal("Section-ending").AddProduction(CreateProduction(fnGetElement("Section-ending-asc")));

            // if we aren't autodetecting the datatype, we don't need this level of redundancy
            // This would also dramatically increase the number of duplicates being parsed later on
            if (parseType != ParseType.AutoDetect)
                fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("list-separator"),
                                                                                fnGetElement("next-Section").Transform<string, GrammarParsingResult>(GrammarParsingResult.AsNext)));
            // After a start letter, a dash followed by an anchored ending forms a range, for
            // example "a - c" or "a - Section c" when the section table holds that word.
            fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));

            // The continuation is optional, so a bare start letter is already a complete
            // Section-range.
            fnGetNonTerminal("Section-cont").AddProduction(CreateProduction(fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("Section-cont")));

            // A section range is a tagged start letter followed by its optional continuation.
            fnGetNonTerminal("Section-asc").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("Section-default-cont")));

            fnGetNonTerminal("Section-range").AddProduction(CreateProduction(fnGetElement("Section-asc")));

            // A section word, an optional space, then an ending letter with its continuation.
            fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-ending-asc")));

            fnGetNonTerminal("SectionWord-ending-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-ending-cont")));

            fnGetNonTerminal("SectionWord-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending-asc")));

            // The same word-then-letter shape for the start of a range.
            fnGetNonTerminal("SectionWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-asc")));

            fnGetNonTerminal("SectionWord-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-cont")));

            fnGetNonTerminal("SectionWord-range").AddProduction(CreateProduction(fnGetElement("SectionWord-asc")));

            // After a title word and its separator, either a bare letter ending or a section word
            // ending may follow.
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-ending-asc")));
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-ending-asc")));

            fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));

            fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(fnGetElement("Title-ending-asc")));

            // After a title word and its separator, either a bare start letter or a section word
            // start may follow.
            fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-asc")));
            fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-asc")));

            // A title word followed by its continuation; Title-range and external-anchored-range
            // both resolve to this.
            fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));

            fnGetNonTerminal("Title-range").AddProduction(CreateProduction(fnGetElement("Title-asc")));

            // basic pase detection
            var productionOptionalDetect = CreateProduction(parseType,
                                                            80,
                                                            80,
                                                            null,
                                                            new[]
                                                                   {
                                                                       fnGetElement("Section-range"),
                                                                   });

            // This CreateProduction overload can return null, presumably depending on parseType,
            // so the production is added only when one was built.
            if (productionOptionalDetect != null)
                fnGetNonTerminal("detect").AddProduction(productionOptionalDetect);

            productionOptionalDetect = CreateProduction(parseType,
                                                        80,
                                                        80,
                                                        null,
                                                        new[]
                                                               {
                                                                   fnGetElement("SectionWord-range")
                                                               });

            if (productionOptionalDetect != null)
                fnGetNonTerminal("detect").AddProduction(productionOptionalDetect);

            // Title-led references are added to detection unconditionally, unlike the two
            // letter-led forms above.
            fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // Parsing with no declared data type goes through the detection rules.
            fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));

            // With the data type known, a reference may start at a title word, a bare letter or a
            // section word.
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("Section-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            // The level-0 anchors accept the same three starting forms as parse-data-type.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("Section-range")));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

            // Level 1 adds no anchors of its own and defers to level 0.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));

            #endregion // Addition to IS

            // Every nonterminal named through the helper is now in the dictionary, including any
            // that received no productions in this method.
            return dictElements;
        }
    }
}
