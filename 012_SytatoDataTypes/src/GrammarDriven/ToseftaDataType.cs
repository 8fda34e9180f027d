/*
 * Defines a reference data type whose points hold up to six integers: a division, a tractate, a
 * sub-tractate, a chapter, a verse and a letter, in the order the grammar's field1 to field6
 * assign them. PointToStringData writes the values as a dotted string with the letter last, and
 * PointValuesFromStringData reads that form back through one regex, restoring the zero third value
 * the writer can leave out. GenerateGrammar builds a dictionary of named terminals and
 * nonterminals: lookup tables, punctuation, one block of productions per level, and the
 * parse-level entry points. AddTerminals adds two letter terminals to that dictionary.
 * DeterminePointRenderCase extends the base render case with a division name chosen from the first
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Wintellect.PowerCollections;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed, so its behaviour is changed only here, by editing these overrides. Its field
    /// numbering is shared by three places: the grammar's AsField tags, the StartHierarchy and
    /// EndHierarchy arrays, and the value positions used by the string conversion methods. Keep all
    /// three in step.
    /// </summary>
    public sealed class ToseftaDataType : GrammarDrivenDataTypeBase
    {
        #region Metadata

        /// <summary>
        /// Registers the "upper-letter-extended" and "lower-letter-extended" terminals, which the
        /// letter productions in GenerateGrammar look up by name. GenerateGrammar calls this before
        /// anything fetches these names through fnGetElement, because Dictionary.Add throws on a
        /// key that is already there. The culture and parseType arguments are passed through
        /// unchanged.
        /// </summary>
        private void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
        {
            // Builds the result for an accepted upper-case token. It keeps the original text, tags
            // it with NumberStyle.UpperLetter and takes NumericValue from
            // AlphabeticNumerals.ToInteger on the whole string, so a doubled letter is converted
            // as one unit.
            dictElements.Add("upper-letter-extended", new Terminal<string, GrammarParsingResult>(delegate(string str)
            {
                return new GrammarParsingResult(str)
                {
                    NumberStyle = NumberStyle.UpperLetter,
                    NumericValue = AlphabeticNumerals.ToInteger(str)
                };
            },
                                                                                                    delegate(string str)
                                                                                                    {
                                                                                                        // Accepts one character, or two equal characters,
                                                                                                        // where the first is a letter and the string is
                                                                                                        // unchanged by ToUpperInvariant. "A" and "BB" pass.
                                                                                                        // "AB" fails the equality test, "a" fails the case
                                                                                                        // test and "1" fails IsLetter. On an empty string
                                                                                                        // both length tests are false, so str[0] is never
                                                                                                        // read.
                                                                                                        return (str.Length == 1 ||
                                                                                                               str.Length ==
                                                                                                               2 && str[0] == str[1]) && char.IsLetter(str[0]) && str == str.ToUpperInvariant();
                                                                                                    }, "upper-letter-extended"));
            // Lower-case counterpart of the terminal above. It builds the same kind of result but
            // tags it NumberStyle.LowerLetter, and NumericValue again comes from
            // AlphabeticNumerals.ToInteger.
            dictElements.Add("lower-letter-extended", new Terminal<string, GrammarParsingResult>(delegate(string str)
            {
                return new GrammarParsingResult(str)
                           {
                               NumberStyle = NumberStyle.LowerLetter,
                               NumericValue = AlphabeticNumerals.ToInteger(str)
                           };
            },
                                                                                                    delegate(string str)
                                                                                                    {
                                                                                                        // Same shape test as the upper-case predicate, but
                                                                                                        // the string must equal its ToLowerInvariant form:
                                                                                                        // "a" and "cc" pass, "A" fails. A letter that has no
                                                                                                        // case is unchanged by both conversions, so it
                                                                                                        // passes this test and the upper-case one.
                                                                                                        return (str.Length == 1 ||
                                                                                                               str.Length ==
                                                                                                               2 && str[0] == str[1]) && char.IsLetter(str[0]) && str == str.ToLowerInvariant();
                                                                                                    }, "lower-letter-extended"));
        }

        /// <summary>
        /// Starts from the base class's render case string and appends a division name only when
        /// the point has at least two values. A one-value point keeps the base string unchanged, so
        /// a bare division and a division with a tractate get different render cases.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder(base.DeterminePointRenderCase(point));

            // add tractate name to end of cache name if applicable
            if (point.Values.Count > 1)
            {
                // The first value selects the name: with Values [3, 2] the result is the base
                // string followed by "nashim". A first value outside 1 to 6 matches no case, and
                // the base string is returned unchanged. These numbers match the ones the tractate
                // productions in GenerateGrammar assign to field1.
                switch (point.Values[0])
                {
                    case 1:
                        sb.Append("zeraim");
                        break;
                    case 2:
                        sb.Append("moed");
                        break;
                    case 3:
                        sb.Append("nashim");
                        break;
                    case 4:
                        sb.Append("nezaqin");
                        break;
                    case 5:
                        sb.Append("qodashin");
                        break;
                    case 6:
                        sb.Append("toharot");
                        break;
                }
            }

            return sb.ToString();
        }

        #endregion

        #region String to object conversion methods

        /// <summary>
        /// Writes the values as a dot-separated string, using invariant digits for the first five
        /// and letters for the sixth. Nesting by count means each later value is written only if
        /// every earlier position exists. PointValuesFromStringData is the reader for this format,
        /// so a change here must be mirrored in its regex.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder();
            var values = point.Values;
            int count = values.Count;

            // A point with no values gives an empty string. A point with one value gives just that
            // number, for example [4] gives "4".
            if (count > 0)
            {
                // InvariantCulture keeps the digits and the absence of group separators
                // independent of the current culture. The regex only accepts [0-9], so
                // culture-specific digits would not read back.
                sb.Append(values[0].ToString(CultureInfo.InvariantCulture));

                if (count > 1)
                {
                    sb.Append(".");
                    sb.Append(values[1].ToString(CultureInfo.InvariantCulture));

                    if (count > 2)
                    {
                        // Under the first toharot tractate a zero sub-tractate is written when a chapter
                        // follows, so the chapter is not read back as the sub-tractate.
                        if (values[2] != 0 || count > 3 && values[0] == 6 && values[1] == 1)
                        {
                            sb.Append(".");
                            sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
                        }

                        if (count > 3)
                        {
                            sb.Append(".");
                            sb.Append(values[3].ToString(CultureInfo.InvariantCulture));

                            if (count > 4)
                            {
                                sb.Append(".");
                                sb.Append(values[4].ToString(CultureInfo.InvariantCulture));

                                // The sixth value is written with
                                // AlphabeticNumerals.ToLowerCaseString, matching the regex, which
                                // accepts only lower-case letters in that position. Any values
                                // after the sixth are not written.
                                if (count > 5)
                                {
                                    sb.Append(".");
                                    sb.Append(AlphabeticNumerals.ToLowerCaseString(values[5]));
                                }
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Anchored at both ends, so the whole string must match. The optional third segment is a
        /// single digit 0 to 3, and a lookbehind admits it only when the text so far ends in
        /// "6.1.". The last segment is one lower-case letter, optionally doubled through the
        /// firstletter backreference: "a" and "aa" match, "ab" does not. ExplicitCapture keeps the
        /// unnamed groups from capturing.
        /// </summary>
        private static readonly Regex s_reToseftaDataTypeReference =
            new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'(?<=6\.1\.)[0123]))?(\.(?'segment4'[0-9]+)(\.(?'segment5'[0-9]+)(\.(?'letters'(?'firstletter'[a-z])\k'firstletter'?))?)?)?)?$",
                      RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        /// <summary>
        /// Parses the stored dotted form back into the integer array, in the order
        /// PointToStringData writes it. Any text the regex rejects raises FormatException, so there
        /// is no partial result.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            var list = new List<int>();

            // The segment is turned into a string once and matched as a whole. Because of the
            // anchors, leading or trailing spaces make the match fail.
            Match m = s_reToseftaDataTypeReference.Match(segData.ToString());
            // The message reports segData.Owner rather than the matched segment text.
            if (!m.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.",
                                                                        segData.Owner));

            // NumberStyles.None allows only digits: no sign, no whitespace and no thousands
            // separator. A run of digits too large for an int makes int.Parse throw
            // OverflowException, even though the regex accepted it.
            if (m.Groups["segment1"].Success)
                list.Add(int.Parse(m.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            if (m.Groups["segment2"].Success)
                list.Add(int.Parse(m.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            // The third segment appears only after "6.1.", so for every other prefix the third
            // number in the text falls through to segment4.
            if (m.Groups["segment3"].Success)
                list.Add(int.Parse(m.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            if (m.Groups["segment4"].Success)
            {
                if (!m.Groups["segment3"].Success)
                    list.Add(0);

                list.Add(int.Parse(m.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }

            if (m.Groups["segment5"].Success)
                list.Add(int.Parse(m.Groups["segment5"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            // The captured letter text, single or doubled, goes through
            // AlphabeticNumerals.ToInteger, the inverse direction of the ToLowerCaseString call
            // used when writing.
            if (m.Groups["letters"].Success)
                list.Add(AlphabeticNumerals.ToInteger(m.Groups["letters"].Value));

            // The array length follows the deepest segment present. "6" yields one value,
            // "6.1.0.3.2" yields five, and a letter makes six.
            return list.ToArray();
        }

        #endregion

        /// <summary>
        /// Lists the start-side field names in order, field1 to field6. These are the names the
        /// start-* productions in GenerateGrammar tag their results with through AsField. A new
        /// array is returned on every read.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new[]
                           {
                               "start-field1",
                               "start-field2",
                               "start-field3",
                               "start-field4",
                               "start-field5",
                               "start-field6"
                           };
            }
        }

        /// <summary>
        /// Lists the end-side field names, parallel to StartHierarchy, used by the end-*
        /// productions so that the two ends of a range fill separate field sets.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new[]
                           {
                               "end-field1",
                               "end-field2",
                               "end-field3",
                               "end-field4",
                               "end-field5",
                               "end-field6"
                           };
            }
        }


        /// <summary>
        /// Factory that builds the type under the given name and returns it only after Initialize
        /// has run on it. The DataTypeManager argument is not used by the code shown.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var result = new ToseftaDataType(strName);
            result.Initialize();

            return result;

        }

        /// <summary>
        /// All set-up is in the base class and in Initialize, which Create calls next.
        /// </summary>
        public ToseftaDataType(string strName) : base(strName)
        {
        }

        /// <summary>
        /// Builds the whole grammar for one culture and parse type, and returns the name-to-element
        /// dictionary. Nonterminals are created on first mention, so the order of the blocks below
        /// does not matter for references between them. It does matter for direct Add calls, which
        /// must come before any lookup of the same name. Entry points are "parse-none",
        /// "parse-data-type" and "parse-level0" to "parse-level6".
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            #region Terminal and non-terminal definitions

            #region Dictionary and functions
            // The single registry for this grammar: terminals, shared base elements and every
            // nonterminal live here under their string names.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element registered under a name, or creates and registers an empty
            // NonTerminal with that name. This lets a production refer to a nonterminal whose own
            // productions are added later, or are never added.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                delegate(string str)
                {
                    return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
                };
            // The "as" cast yields null for a name already registered as a terminal or other
            // non-NonTerminal element. Calling AddProduction on that null would throw, so only
            // pure nonterminal names are passed here.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
            #endregion

            #region common elements
            // These shared elements from the base class are added directly, before any
            // fnGetElement call for the same names. Otherwise a placeholder NonTerminal would
            // already hold the key and Add would throw.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // A number written with a comma group separator. The value is the first part times
            // 1000 plus the three-digit part: "12,345" gives 12 * 1000 + 345 = 12345, and Original
            // joins all three pieces. The comma uses MatchString with no whitespace around it.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                nonTerminal.AddProduction(
                    new Production<string, GrammarParsingResult>(
                        list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                                                   str => Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                                                   str => Regex.IsMatch(str, "[0-9]{3}"))));
            }));
            // Must follow the dictionary's creation and precede any lookup of the two letter
            // terminal names.
            AddTerminals(dictElements, culture, parseType);

            // Each table element is built by ValuesFromTitleTable from a named table. The same key
            // is given twice: once as the dictionary name and once as an argument.
            dictElements.Add("work-table",
                             ValuesFromTitleTable(culture, parseType, "work-table", "work"));
            dictElements.Add("division-table",
                             ValuesFromTitleTable(culture, parseType, "division-table", "division"));
            dictElements.Add("zeraim-table",
                             ValuesFromTitleTable(culture, parseType, "zeraim-table", "zeraim"));
            dictElements.Add("moed-table",
                             ValuesFromTitleTable(culture, parseType, "moed-table", "moed"));
            dictElements.Add("nashim-table",
                             ValuesFromTitleTable(culture, parseType, "nashim-table", "nashim"));
            dictElements.Add("nezaqin-table",
                             ValuesFromTitleTable(culture, parseType, "nezaqin-table", "nezaqin"));
            dictElements.Add("qodashin-table",
                             ValuesFromTitleTable(culture, parseType, "qodashin-table", "qodashin"));
            dictElements.Add("toharot-table",
                             ValuesFromTitleTable(culture, parseType, "toharot-table", "toharot"));

            #region kelim (mishnah tractate)
            // Only kelim-table feeds the sub-tractate field, through the SubTractate-default
            // productions below.
            dictElements.Add("kelim-table",
                             ValuesFromTitleTable(culture, parseType, "kelim-table", "kelim"));
            #endregion
            #endregion

            #region Punctuation
            // Reused for every production below. Each value is built and attached immediately, so
            // reassigning it does not affect earlier nonterminals.
            Production<string, GrammarParsingResult> production;

            // A dash is any Unicode dash punctuation character (\p{Pd}), with optional whitespace
            // on either side, so "3-5", "3 - 5" and "3–5" all match.
            production =
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchRegex(@"\p{Pd}"),
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                 );
            fnGetNonTerminal("dash").AddProduction(production);

            production =
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(".", culture, parseType),
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                 );
            fnGetNonTerminal("period").AddProduction(production);

            production =
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(":", culture, parseType),
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                 );
            fnGetNonTerminal("colon").AddProduction(production);

            // Unlike period and colon, the semicolon and comma forms require whitespace after the
            // sign, because "ws" is not wrapped as optional. "1, 2" matches comma-ws but "1,2"
            // does not.
            production =
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(";", culture, parseType),
                                 fnGetElement("ws")
                                 );
            fnGetNonTerminal("semicolon-ws").AddProduction(production);

            production =
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(",", culture, parseType),
                                 fnGetElement("ws")
                                 );
            fnGetNonTerminal("comma-ws").AddProduction(production);

            #region letter
            // Letters of either case can end a range, and the result is tagged end-field6, the
            // last field in EndHierarchy.
            production = CreateProduction(fnGetElement("lower-letter-extended").Transform(GrammarParsingResult.AsField("end-field6")));
            fnGetNonTerminal("end-VerseLetter-default").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-letter-extended").Transform(GrammarParsingResult.AsField("end-field6")));
            fnGetNonTerminal("end-VerseLetter-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-letter-extended").Transform(GrammarParsingResult.AsField("start-field6")));
            fnGetNonTerminal("start-VerseLetter-default").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-letter-extended").Transform(GrammarParsingResult.AsField("start-field6")));
            fnGetNonTerminal("start-VerseLetter-default").AddProduction(production);
            #endregion

            // The verse level is plain arabic digits, tagged field5. The same production is
            // attached twice to each of end-Verse-default and start-Verse-default.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));
            fnGetNonTerminal("end-Verse-default").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));
            fnGetNonTerminal("end-Verse-default").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));
            fnGetNonTerminal("start-Verse-default").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));
            fnGetNonTerminal("start-Verse-default").AddProduction(production);

            // A chapter is a plain arabic number tagged field4. It also carries the pair field3 =
            // 0, the same zero PointValuesFromStringData inserts when no sub-tractate is present.
            // A null from this CreateProduction overload is skipped, not added.
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field3", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
            if (production != null)
                fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field3", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
            if (production != null)
                fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            // A sub-tractate name is looked up in kelim-table and tagged field3.
            production = CreateProduction(fnGetElement("kelim-table").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-SubTractate-default").AddProduction(production);

            production = CreateProduction(fnGetElement("kelim-table").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-SubTractate-default").AddProduction(production);

            // Only toharot-table names feed end-Tractate-SubTractate, which is the one tractate
            // form that may be followed by a kelim-table sub-tractate. The pair sets field1 to 6,
            // matching the number DeterminePointRenderCase maps to "toharot".
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field1", 6) }, fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNonTerminal("end-Tractate-SubTractate").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field1", 6) }, fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production);

            // Each of the other five tables feeds the default end tractate and fixes field1 to its
            // own number: qodashin 5, nezaqin 4, nashim 3, moed 2, zeraim 1. A tractate name
            // therefore implies its division without the division being written.
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field1", 5) }, fnGetElement("qodashin-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field1", 4) }, fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field1", 3) }, fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field1", 2) }, fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field1", 1) }, fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production);

            // Start-side copies of the tractate productions above, with the same table-to-number
            // pairs, tagging field2 and pairing field1 on the start side.
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field1", 6) }, fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNonTerminal("start-Tractate-SubTractate").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field1", 6) }, fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field1", 5) }, fnGetElement("qodashin-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field1", 4) }, fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field1", 3) }, fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field1", 2) }, fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field1", 1) }, fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production);

            // A division name comes from division-table and is tagged field1 directly, with no
            // implied pair.
            production = CreateProduction(fnGetElement("division-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Division-default").AddProduction(production);

            production = CreateProduction(fnGetElement("division-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Division-default").AddProduction(production);

            // The work name is not tagged with any field, so it adds no value to the point.
            production = CreateProduction(fnGetElement("work-table"));
            fnGetNonTerminal("Work-default").AddProduction(production);
            #endregion

            #region list separators
            // Items in a list may be separated by "; " or ", ", each needing whitespace after the
            // sign.
            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);

            // Only the dash separates the two ends of a range.
            production = CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(production);

            // Between a verse and the next level the separator may be whitespace, comma-ws or a
            // period.
            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("XVerse-YProposition-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("XVerse-YProposition-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("XVerse-YProposition-separator").AddProduction(production);

            // A tractate or sub-tractate may be followed by a chapter after whitespace or
            // comma-ws.
            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("XWord-Y-separator").AddProduction(production);

            // Between chapter and verse, and between verse and letter, any of whitespace,
            // comma-ws, colon or period is accepted, so "3:5", "3.5", "3 5" and "3, 5" all split
            // the same way.
            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            // Defined but not referenced by any production shown here. The chapter-verse
            // productions use X-Y-separator instead.
            production = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("XChapter-YVerse-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("XChapter-YVerse-separator").AddProduction(production);
            #endregion

            #region anchored
            // An internal anchor restarts at tractate or division level. The external one below
            // restarts at work level.
            production = CreateProduction(fnGetElement("Tractate-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Division-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);

            production = CreateProduction(fnGetElement("Work-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("Work-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            // Each anchored form is one alternative that lets a lower-level list or range jump
            // back to a full tractate, division or work reference.
            production = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);
            #endregion

            #region SubTractate asc

            // After a list separator, the next sub-tractate item may be a new sub-tractate range
            // or a full anchored range.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-SubTractate").AddProduction(production);
            production = CreateProduction(fnGetElement("SubTractate-range"));
            fnGetNonTerminal("next-SubTractate").AddProduction(production);

            // List continuations are left out in Detect mode, so detection does not carry on past
            // a list separator through these productions.
            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SubTractate").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-SubTractate-ending").AddProduction(production);
            }
            // The optional wrapper lets this alternative yield GrammarParsingResult.Empty.
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-SubTractate-ending").AddProduction(production);

            // Built through the parseType overload. When it returns null, SubTractate-ending-cont
            // gets no production from here.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-SubTractate-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("SubTractate-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("SubTractate-ending-cont"));
            fnGetNonTerminal("SubTractate-default-ending-cont").AddProduction(production);

            // The end of a sub-tractate range may go on to a chapter-level ending after whitespace
            // or comma-ws.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("SubTractate-default-ending-cont").AddProduction(production);
            // The end of a sub-tractate range is a kelim-table name followed by its optional
            // continuation.
            production = CreateProduction(fnGetElement("end-SubTractate-default"), fnGetElement("SubTractate-default-ending-cont"));
            fnGetNonTerminal("SubTractate-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("SubTractate-ending-asc"));
            fnGetNonTerminal("SubTractate-ending").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SubTractate").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-SubTractate").AddProduction(production);
            }
            // A sub-tractate can end a range at an anchored reference or at another sub-tractate
            // ending, each after a dash.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-SubTractate").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("SubTractate-ending"));
            fnGetNonTerminal("more-SubTractate").AddProduction(production);

            // As with the ending continuation, a null from this overload leaves SubTractate-cont
            // without this alternative.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-SubTractate").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("SubTractate-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("SubTractate-cont"));
            fnGetNonTerminal("SubTractate-default-cont").AddProduction(production);

            // A sub-tractate at the start may go straight into a chapter-level ascent, for example
            // a name followed by a chapter and verse.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Chapter-asc"));
            fnGetNonTerminal("SubTractate-default-cont").AddProduction(production);

            // SubTractate-asc is the only way into SubTractate-range.
            production = CreateProduction(fnGetElement("start-SubTractate-default"), fnGetElement("SubTractate-default-cont"));
            fnGetNonTerminal("SubTractate-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("SubTractate-asc"));
            fnGetNonTerminal("SubTractate-range").AddProduction(production);
            #endregion

            #region letter asc

            // Letter-level continuations mirror the sub-tractate ones: an anchored range or
            // another letter range after a list separator.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-VerseLetter").AddProduction(production);
            production = CreateProduction(fnGetElement("VerseLetter-range"));
            fnGetNonTerminal("next-VerseLetter").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-VerseLetter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-VerseLetter-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-VerseLetter-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("more-VerseLetter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("VerseLetter-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("VerseLetter-ending-cont"));
            fnGetNonTerminal("VerseLetter-default-ending-cont").AddProduction(production);

            // The end letter may be preceded by an end verse and separator, and that verse by the
            // end chapter prefix, so a range can end at "4:2b" and not just "b".
            production = CreateProduction(fnGetElement("desc-from-Verse-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Verse-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-VerseLetter-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("end-VerseLetter-default"), fnGetElement("VerseLetter-default-ending-cont"));
            fnGetNonTerminal("VerseLetter-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("VerseLetter-ending").AddProduction(production);
            // The letter ending is either an anchored ending or an end letter with an optional
            // verse or chapter prefix.
            production = CreateProduction(fnGetElement("desc-from-VerseLetter-ending").AsOptional(GrammarParsingResult.Empty),
                                          fnGetElement("VerseLetter-ending-asc"));
            fnGetNonTerminal("VerseLetter-ending").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-VerseLetter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-VerseLetter").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-VerseLetter").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("VerseLetter-ending"));
            fnGetNonTerminal("more-VerseLetter").AddProduction(production);

            production = CreateProduction(fnGetElement("more-VerseLetter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("VerseLetter-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("VerseLetter-cont"));
            fnGetNonTerminal("VerseLetter-default-cont").AddProduction(production);

            // Start-side prefix for letters: an optional chapter prefix, a verse, then a
            // separator.
            production = CreateProduction(fnGetElement("desc-from-Verse").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Verse-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-VerseLetter").AddProduction(production);

            production = CreateProduction(fnGetElement("start-VerseLetter-default"), fnGetElement("VerseLetter-default-cont"));
            fnGetNonTerminal("VerseLetter-asc").AddProduction(production);
            // A letter range is a start letter with an optional verse or chapter prefix in front,
            // and then its continuation.
            production = CreateProduction(fnGetElement("desc-from-VerseLetter").AsOptional(GrammarParsingResult.Empty),
                                          fnGetElement("VerseLetter-asc"));
            fnGetNonTerminal("VerseLetter-range").AddProduction(production);
            #endregion

            #region Verse asc

            // Verse-level continuations follow the same pattern as the letter level.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Verse").AddProduction(production);
            production = CreateProduction(fnGetElement("Verse-range"));
            fnGetNonTerminal("next-Verse").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Verse").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Verse-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Verse-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("more-Verse-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Verse-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Verse-ending-cont"));
            fnGetNonTerminal("Verse-default-ending-cont").AddProduction(production);

            // The end verse may be followed directly by a letter ("5a") or by a separator and then
            // a letter ("5.a"), besides the plain continuation.
            production = CreateProduction(fnGetElement("VerseLetter-ending-asc"));
            fnGetNonTerminal("Verse-default-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("VerseLetter-ending-asc"));
            fnGetNonTerminal("Verse-default-ending-cont").AddProduction(production);

            // The "some" prefix is just a chapter and separator. The "all" prefix adds a
            // sub-tractate before the chapter.
            production = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-some-from-Verse-ending").AddProduction(production);
            // This prefix needs a sub-tractate, a chapter and a separator before the verse ascent
            // in Verse-ending.
            production = CreateProduction(fnGetElement("desc-from-Chapter-ending"), fnGetElement("end-Chapter-default"),
                                          fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-all-from-Verse-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                                          fnGetElement("end-Chapter-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Verse-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Verse-default"), fnGetElement("Verse-default-ending-cont"));
            fnGetNonTerminal("Verse-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Verse-ending").AddProduction(production);
            // An end verse with an optional chapter prefix and optional list continuation;
            // "3:5-4:2" ends at chapter 4, verse 2.
            production = CreateProduction(fnGetElement("desc-some-from-Verse-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Verse-default"),
                                          fnGetElement("more-Verse-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Verse-ending").AddProduction(production);

            // The sub-tractate-and-chapter prefix leads into the full verse ascent, so a letter
            // can follow at the end.
            production = CreateProduction(fnGetElement("desc-all-from-Verse-ending"), fnGetElement("Verse-ending-asc"));
            fnGetNonTerminal("Verse-ending").AddProduction(production);
            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Verse").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Verse").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Verse").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("Verse-ending"));
            fnGetNonTerminal("more-Verse").AddProduction(production);

            production = CreateProduction(fnGetElement("more-Verse").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Verse-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Verse-cont"));
            fnGetNonTerminal("Verse-default-cont").AddProduction(production);

            // Like the ending side, a start verse may be followed by a letter with or without a
            // separator.
            production = CreateProduction(fnGetElement("VerseLetter-asc"));
            fnGetNonTerminal("Verse-default-cont").AddProduction(production);

            // With colon in X-Y-separator, "5:a" is also read as a verse followed by a letter.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("VerseLetter-asc"));
            fnGetNonTerminal("Verse-default-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-some-from-Verse").AddProduction(production);

            production = CreateProduction(fnGetElement("desc-from-Chapter"), fnGetElement("start-Chapter-default"),
                                          fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-all-from-Verse").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Chapter-default"),
                                          fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Verse").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Verse-default"), fnGetElement("Verse-default-cont"));
            fnGetNonTerminal("Verse-asc").AddProduction(production);
            // The common verse range: an optional chapter prefix, a start verse, and an optional
            // dash or list continuation.
            production = CreateProduction(fnGetElement("desc-some-from-Verse").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Verse-default"), 
                fnGetElement("more-Verse").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Verse-range").AddProduction(production);

            // A full prefix of sub-tractate, chapter and separator before a verse ascent.
            production = CreateProduction(fnGetElement("desc-all-from-Verse"), fnGetElement("Verse-asc"));
            fnGetNonTerminal("Verse-range").AddProduction(production);
            #endregion

            #region Chapter asc

            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Chapter-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Chapter-ending-cont"));
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            // A chapter ending may run down to a verse and letter through X-Y-separator, as in the
            // "4:2" of "3-4:2".
            production = CreateProduction(fnGetElement("X-Y-separator"),
                                          fnGetElement("Verse-ending-asc"));
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            // A chapter ending may carry a sub-tractate name in front of it.
            production = CreateProduction(fnGetElement("end-SubTractate-default"),
                                          fnGetElement("X-YWord-separator"));
            fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
            fnGetNonTerminal("Chapter-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);
            // A bare end chapter with optional list continuation, with no verse under it.
            production = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);
            // A sub-tractate prefix followed by the full chapter ascent.
            production = CreateProduction(fnGetElement("desc-from-Chapter-ending"), fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Chapter").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Chapter").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
            fnGetNonTerminal("more-Chapter").AddProduction(production);

            production = CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Chapter-cont"));
            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

            // A start chapter followed by a separator and a verse ascent, as in "3:5".
            production = CreateProduction(fnGetElement("X-Y-separator"),
                                          fnGetElement("Verse-asc"));
            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);
            // The sub-tractate prefix on the start side has the same shape as the end-side one.
            production = CreateProduction(fnGetElement("start-SubTractate-default"),
                                          fnGetElement("X-YWord-separator"));
            fnGetNonTerminal("desc-from-Chapter").AddProduction(production);

            production = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
            fnGetNonTerminal("Chapter-asc").AddProduction(production);
            // The simplest chapter range: a chapter with an optional dash or list continuation, as
            // in "3-4".
            production = CreateProduction(fnGetElement("start-Chapter-default"),
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-range").AddProduction(production);
            // Only this alternative accepts a sub-tractate before the chapter in a standalone
            // chapter range.
            production = CreateProduction(fnGetElement("desc-from-Chapter"), fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Chapter-range").AddProduction(production);
            #endregion

            #region Tractate asc

            // Unlike the lower levels, next-Tractate has only the anchored-range alternative, so a
            // list item after a tractate must itself be a full tractate, division or work
            // reference.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Tractate").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Tractate-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Tractate-ending").AddProduction(production);

            // A null from this overload leaves Tractate-ending-cont without this alternative.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Tractate-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Tractate-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Tractate-ending-cont"));
            fnGetNonTerminal("Tractate-SubTractate-ending-cont").AddProduction(production);

            // Only the toharot-table end tractate continues into a kelim-table sub-tractate, and
            // it needs whitespace between them.
            production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("SubTractate-ending-asc"));
            fnGetNonTerminal("Tractate-SubTractate-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Tractate-ending-cont"));
            fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(production);

            // Any end tractate may continue to a chapter-level ending after whitespace or
            // comma-ws.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(production);

            // The two alternatives keep the sub-tractate path tied to toharot-table names.
            production = CreateProduction(fnGetElement("end-Tractate-SubTractate"), fnGetElement("Tractate-SubTractate-ending-cont"));
            fnGetNonTerminal("Tractate-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Tractate-default"), fnGetElement("Tractate-default-ending-cont"));
            fnGetNonTerminal("Tractate-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Tractate-ending-asc"));
            fnGetNonTerminal("Tractate-ending").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Tractate").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Tractate").AddProduction(production);

            // More-Tractate has only the list form and the dash-to-anchored-ending form, so a
            // tractate range must end at a full anchored reference.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Tractate").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Tractate-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Tractate-cont"));
            fnGetNonTerminal("Tractate-SubTractate-cont").AddProduction(production);

            // On the start side, too, only toharot-table names can be followed by a sub-tractate
            // ascent.
            production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("SubTractate-asc"));
            fnGetNonTerminal("Tractate-SubTractate-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Tractate-cont"));
            fnGetNonTerminal("Tractate-default-cont").AddProduction(production);

            // A start tractate may descend directly to chapter, verse and letter.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Tractate-default-cont").AddProduction(production);


            // Both tractate forms feed Tractate-asc, which Tractate-range wraps unchanged.
            production = CreateProduction(fnGetElement("start-Tractate-SubTractate"), fnGetElement("Tractate-SubTractate-cont"));
            fnGetNonTerminal("Tractate-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Tractate-default"), fnGetElement("Tractate-default-cont"));
            fnGetNonTerminal("Tractate-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Tractate-asc"));
            fnGetNonTerminal("Tractate-range").AddProduction(production);
            #endregion

            #region Division asc
            // The division level copies the tractate level's shape, but nothing descends beneath
            // the division here.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Division").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Division-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Division-ending").AddProduction(production);

            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Division-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Division-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Division-ending-cont"));
            fnGetNonTerminal("Division-default-ending-cont").AddProduction(production);

            // An end division followed only by its continuation, with no lower level.
            production = CreateProduction(fnGetElement("end-Division-default"), fnGetElement("Division-default-ending-cont"));
            fnGetNonTerminal("Division-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Division-ending-asc"));
            fnGetNonTerminal("Division-ending").AddProduction(production);

            if (parseType != ParseType.Detect)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Division").AddProduction(production);
            }
            // A division range must end at an anchored reference after the dash.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Division").AddProduction(production);

            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Division").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Division-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Division-cont"));
            fnGetNonTerminal("Division-default-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("start-Division-default"), fnGetElement("Division-default-cont"));
            fnGetNonTerminal("Division-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Division-asc"));
            fnGetNonTerminal("Division-range").AddProduction(production);
            #endregion

            #region Work asc
            // A work name may be followed by a tractate or a division ending after whitespace or
            // comma-ws.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Tractate-ending-asc"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Division-ending-asc"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Work-default"), fnGetElement("Work-default-ending-cont"));
            fnGetNonTerminal("Work-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Work-ending-asc"));
            fnGetNonTerminal("Work-ending").AddProduction(production);

            // On the start side a work name leads into a tractate or division ascent in the same
            // way.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Tractate-asc"));
            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Division-asc"));
            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            // Work-range is the external anchored range, so a reference starting with a work name
            // can appear wherever an anchored range is allowed.
            production = CreateProduction(fnGetElement("Work-default"), fnGetElement("Work-default-cont"));
            fnGetNonTerminal("Work-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Work-asc"));
            fnGetNonTerminal("Work-range").AddProduction(production);
            #endregion

            #region detect
            // Detection accepts a tractate range and a division range through the parseType
            // overload with two numeric arguments, and skips a null result. A work-anchored range
            // is always added.
            production = CreateProduction(parseType, 80, 80, null, fnGetElement("Tractate-range"));
            if (production != null)
                fnGetNonTerminal("detect").AddProduction(production);
            production = CreateProduction(parseType, 80, 80, null, fnGetElement("Division-range"));
            if (production != null)
                fnGetNonTerminal("detect").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(production);
            #endregion

            #region detection-level

            // parse-none is used only for detection.
            production = CreateProduction(fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(production);

            // parse-data-type accepts work, tractate and division references, but nothing starting
            // below tractate level.
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);
            production = CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);
            production = CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            // Each parse-levelN-anchors includes the level before it, so anchors build up: level0
            // holds work and division ranges, and level1 adds tractate ranges.
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(production);

            // Tractate-range joins the anchors at level1, so it stays available at every deeper
            // level.
            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level1").AddProduction(production);

            // Level 2 adds nothing of its own and only passes the level1 anchors through.
            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level2").AddProduction(production);

            // From level 3 on, each new range is added only to parse-levelN, not to its anchors.
            // SubTractate-range is therefore accepted at level 3 but not at level 4.
            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level3").AddProduction(production);
            production = CreateProduction(fnGetElement("SubTractate-range"));
            fnGetNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level4-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level4").AddProduction(production);
            // Level 4 accepts a standalone chapter range along with the anchors.
            production = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("parse-level4").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level5-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level5-anchors"));
            fnGetNonTerminal("parse-level5").AddProduction(production);
            // parse-level5 accepts verse ranges and the cumulative anchors, but not chapter or
            // sub-tractate ranges.
            production = CreateProduction(fnGetElement("Verse-range"));
            fnGetNonTerminal("parse-level5").AddProduction(production);



            production = CreateProduction(fnGetElement("parse-level5-anchors"));
            fnGetNonTerminal("parse-level6-anchors").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level6-anchors"));
            fnGetNonTerminal("parse-level6").AddProduction(production);
            // Level 6 adds standalone letter ranges. "3:5a" still parses at this level as a
            // division, tractate or work anchored reference descending to a letter.
            production = CreateProduction(fnGetElement("VerseLetter-range"));
            fnGetNonTerminal("parse-level6").AddProduction(production);



            #endregion

            #endregion

            // The caller receives every registered element, including placeholder nonterminals
            // that fnGetElement created but no production filled.
            return dictElements;
        }
    }
}
