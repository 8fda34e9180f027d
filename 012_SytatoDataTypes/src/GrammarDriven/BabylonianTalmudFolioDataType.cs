/*
 * Converts four-level folio references (division number, tractate number, folio number, side
 * letter) between point values, compact dotted strings and free text. PointToStringData and
 * PointValuesFromStringData convert a point's values to and from strings of up to three
 * dot-separated numbers plus a letter, with the letter level going through AlphabeticNumerals.
 * DeterminePointRenderCase appends a division name to the base render case once a point has a
 * second level. GenerateGrammar builds a name-keyed table of terminals and nonterminals for a
 * culture and parse type, whose Transform steps write parsed numbers into the field names listed
 * by StartHierarchy and EndHierarchy.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

using Wintellect.PowerCollections;

#endregion


namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>Defines a grammar for the Babylonian Talmud Folio data type.</summary>
    public sealed class BabylonianTalmudFolioDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>Determines the point render case to use by inspecting a given point's data.</summary>
        /// <param name="point">The point whose point render case is rendered.</param>
        /// <returns>The rendering case to use for the given point.</returns>
        protected override sealed string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // Starts from the base class's render case and may append a division name, so the
            // result is always the base string plus at most one suffix.
            var strRet = new StringBuilder(base.DeterminePointRenderCase(point));
            // A division name is added only when the point goes deeper than its first level. For
            // example, Values [2, 5] yields the base case followed by "moed", while Values [2]
            // alone yields the base case unchanged.
            if (2 <= point.Values.Count())
            {
                // The first value is the division number, numbered 1 to 6 in the same order that
                // GenerateGrammar uses when pairing each division's tractate table with field1.
                // Any other number falls through the switch and appends nothing.
                switch (point.Values[0])
                {
                    case 1: strRet.Append("zeraim"); break;
                    case 2: strRet.Append("moed"); break;
                    case 3: strRet.Append("nashim"); break;
                    case 4: strRet.Append("nezaqin"); break;
                    case 5: strRet.Append("qodashin"); break;
                    case 6: strRet.Append("toharot"); break;
                }
            }
            // With an empty suffix this returns exactly the base class's render case.
            return strRet.ToString();
        }
        /// <summary>
        /// Anchored pattern for the compact string form: one run of digits, then optionally a
        /// second and a third dot-separated run, then optionally a dot and one lowercase letter.
        /// Each optional part is nested inside the previous one, so "12.3.45.b" and "12.3" match,
        /// but "12.b" and "12.3.b" do not, because the letter may only follow the third number.
        /// ExplicitCapture keeps only the named groups.
        /// </summary>
        static readonly Regex s_reBabylonianTalmudFolioDataTypeReference = new Regex(
            @"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'letters'[a-z]))?)?)?$",
            RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
        /// <summary>Converts the values of a specified NumericHierarchyReferencePoint to string data.</summary>
        /// <param name="point">The point whose values are converted to string data.</param>
        /// <returns>The string data.</returns>
        protected override sealed string PointToStringData(NumericHierarchyReferencePoint point)
        {
            // Builds the dotted form that PointValuesFromStringData parses back, so the two
            // methods must change together.
            var strRet = new StringBuilder();
            var values = point.Values;
            // Only the first four values are written, and any further values are ignored. A point
            // with no values produces an empty string.
            int numValues = values.Count();
            if (0 < numValues)
            {
                // Invariant culture keeps digits and signs independent of the current thread
                // culture, so the stored form parses the same everywhere.
                strRet.Append(values[0].ToString(CultureInfo.InvariantCulture));
                if (1 < numValues)
                {
                    strRet.Append(".");
                    strRet.Append(values[1].ToString(CultureInfo.InvariantCulture));
                    if (2 < numValues)
                    {
                        strRet.Append(".");
                        strRet.Append(values[2].ToString(CultureInfo.InvariantCulture));
                        if (3 < numValues)
                        {
                            strRet.Append(".");
                            // The fourth level is the side letter. It is written by
                            // AlphabeticNumerals in lowercase to match the [a-z] group of the
                            // regex, and a result longer than one letter would not parse back.
                            strRet.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
                        }
                    }
                }
            }
            return strRet.ToString();
        }
        /// <summary>Converts a StringSegment that represents string data to int [] point values.</summary>
        /// <param name="segData">The string data.</param>
        /// <returns>The int [] of point values.</returns>
        protected override sealed int[] PointValuesFromStringData(StringSegment segData)
        {
            // Values are collected in level order, and the result has between one and four entries
            // depending on how much of the pattern matched.
            var listRet = new List<int>();
            // The segment is turned into its own string before matching, so the ^ and $ anchors
            // apply to the segment and not to the whole owning string.
            var match = s_reBabylonianTalmudFolioDataTypeReference.Match(segData.ToString());
            if(!match.Success)
            {
                // The message quotes segData.Owner, the full string the segment belongs to, rather
                // than just the rejected segment.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }
            // Because the groups are nested, a later group can succeed only when every earlier one
            // did, so adding them in this order never leaves a gap in the levels. For example,
            // "7.2.10" gives [7, 2, 10].
            if (match.Groups["segment1"].Success)
                listRet.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            if (match.Groups["segment2"].Success)
                listRet.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            if (match.Groups["segment3"].Success)
                listRet.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            if (match.Groups["letters"].Success)
                listRet.Add(AlphabeticNumerals.ToInteger(match.Groups["letters"].Value));
            return listRet.ToArray();
        }
        /// <summary>Initializes an instance of the BabylonianTalmudFolioDataType class.</summary>
        /// <param name="strName">The name of the BabylonianTalmudFolioDataType.</param>
        public BabylonianTalmudFolioDataType(string strName)
            : base(strName)
        {
        }
        /// <summary>Gets the names of the Start hierarchy fields.</summary>
        protected override sealed string[] StartHierarchy
        {
            // Four names, one for each level from division to side letter. The grammar's AsField
            // transforms write into exactly these strings, so renaming one here requires the same
            // change in GenerateGrammar. A new array is returned on every read.
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }
        /// <summary>Gets the names of the End hierarchy fields.</summary>
        protected override sealed string[] EndHierarchy
        {
            // End-point counterpart of StartHierarchy. Its position-by-position names must match
            // the "end-field" names used by the grammar's ending productions.
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }
        /// <summary>Creates a Babylonian Talmud Folio range in a given DataTypeManager.</summary>
        /// <param name="dtm">The DataTypeManager in which to initialize the range.</param>
        /// <param name="strName">The name of the range.</param>
        /// <returns>A new instance of a Babylonian Talmud Folio range.</returns>
        #pragma warning disable 1573
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Runs Initialize on the freshly constructed instance inside With before handing it
            // back, so callers receive an initialized data type.
            return new BabylonianTalmudFolioDataType(strName).With(dTemp => dTemp.Initialize());
        }
        /// <summary>Creates and returns the dictionary of IProductionElements this GrammarDrivenDataType uses.</summary>
        /// <param name="parseType">The ParseType for which to generate this grammar.</param>
        /// <param name="culture">The culture for which to generate this grammar.</param>
        #pragma warning restore 1573
        protected override sealed Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Holds every grammar element by name and is returned as the finished grammar.
            // Nonterminals referenced before their productions exist are created here on first
            // use.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // The first lookup of an unknown name creates an empty NonTerminal under that name, so
            // productions can refer to nonterminals whose alternatives are added later in this
            // method, and every later lookup returns the same object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // This cast succeeds only for elements stored as NonTerminal. It is used below only on
            // names created by fnGetElement, which are NonTerminals, and never on the shared
            // terminals registered directly.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // The base class's shared elements are registered with Add before any fnGetElement
            // call. Otherwise fnGetElement would already have stored an empty NonTerminal under
            // the same name, and Add would throw on the duplicate key.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Parses a grouped number of the form two digits, comma, three digits. Its value is
            // list[0] * 1000 + list[2], with list[1] (the comma) ignored, so "12,345" gives 12 *
            // 1000 + 345 = 12345. Original is the concatenation of all three pieces' text.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal => nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        // The three terminals below are matched in order: the one-to-two-digit
                        // test, the culture-aware comma, and the three-digit test.
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
                    },
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        },
                        str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        },
                        str => Regex.IsMatch(str, @"[0-9]{3}")
                        )))));
            // Each table element comes from ValuesFromTitleTable for the current culture and parse
            // type. Its first name is the dictionary key used below, and its second selects the
            // title table.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));
            dictElements.Add("division-table", ValuesFromTitleTable(culture, parseType, "division-table", "division"));
            // One tractate table per division. Each is tied to its division number in the Tractate
            // productions below.
            dictElements.Add("zeraim-table", ValuesFromTitleTable(culture, parseType, "zeraim-table", "zeraim"));
            dictElements.Add("moed-table", ValuesFromTitleTable(culture, parseType, "moed-table", "moed"));
            dictElements.Add("nashim-table", ValuesFromTitleTable(culture, parseType, "nashim-table", "nashim"));
            dictElements.Add("nezaqin-table", ValuesFromTitleTable(culture, parseType, "nezaqin-table", "nezaqin"));
            dictElements.Add("qodashin-table", ValuesFromTitleTable(culture, parseType, "qodashin-table", "qodashin"));
            dictElements.Add("toharot-table", ValuesFromTitleTable(culture, parseType, "toharot-table", "toharot"));
            // Recognizes the folio word. It carries no AsField transform, so it assigns no level
            // value by itself.
            dictElements.Add("folio-table", ValuesFromTitleTable(culture, parseType, "folio-table", "folio"));
            Production<string, GrammarParsingResult> prod;

            // Whitespace that may be absent. The optional wrapper then yields an empty result
            // instead of failing.
            prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("ws-optional").AddProduction(prod);

            // \p{Pd} matches any Unicode dash-punctuation character, so hyphens and en or em
            // dashes all separate a range, with optional whitespace around them.
            prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("dash").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("period").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("colon").AddProduction(prod);

            // Unlike the period and colon rules, semicolon and comma here require whitespace after
            // the mark, so "3;4" does not match semicolon-ws, but "3; 4" does.
            prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(";", culture, parseType), fnGetElement("ws"));
            fnGetNonTerminal("semicolon-ws").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(",", culture, parseType), fnGetElement("ws"));
            fnGetNonTerminal("comma-ws").AddProduction(prod);


            // Upper- and lower-case side letters are two alternatives of the same nonterminal, and
            // both write into field4.
            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNonTerminal("end-SideLetter-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNonTerminal("end-SideLetter-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNonTerminal("start-SideLetter-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNonTerminal("start-SideLetter-default").AddProduction(prod);

            // A plain Arabic number becomes the folio level, field3, at the end of a range. The
            // next production does the same for the start.
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-FolioNumber-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-FolioNumber-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("folio-table"));
            fnGetNonTerminal("Folio-default").AddProduction(prod);

            // Each production pairs the end tractate table of one division with that division's
            // number in end-field1 (6 here, down to 1 below), so naming a tractate also sets its
            // division. This CreateProduction overload can return null depending on parseType, and
            // then the alternative is omitted.
            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 6) }, fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 5) }, fnGetElement("qodashin-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 4) }, fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 3) }, fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 2) }, fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 1) }, fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("end-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
            }

            // Start-side counterpart of the block above: the tractate goes to start-field2, and
            // the pair sets start-field1 to the division number from 6 down to 1.
            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 6) }, fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 5) }, fnGetElement("qodashin-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 4) }, fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 3) }, fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 2) }, fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
            }

            prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 1) }, fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("start-field2")));
            if(null != prod)
            {
                fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
            }


            // A division title sets the division level directly, end-field1 here and start-field1
            // in the next production.
            prod = CreateProduction(fnGetElement("division-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Division-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("division-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Division-default").AddProduction(prod);

            // The work title matches but writes no field, so it only anchors the reference.
            prod = CreateProduction(fnGetElement("work-table"));
            fnGetNonTerminal("Work-default").AddProduction(prod);

            // Separates a folio number from its side letter. Whitespace is optional, so both "12a"
            // and "12 a" are accepted.
            prod = CreateProduction(fnGetElement("ws-optional"));
            fnGetNonTerminal("XFolio-YSideLetter-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ws"));
            // Four alternatives separate the folio word from the folio number: whitespace,
            // semicolon or comma followed by whitespace, or a period.
            fnGetNonTerminal("X-YFolio-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("X-YFolio-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YFolio-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-YFolio-separator").AddProduction(prod);

            // Items of a list may be split only by semicolon or comma, each followed by
            // whitespace, and never by bare whitespace.
            prod = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(prod);

            // Ranges are always joined by a dash.
            prod = CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("XWord-Y-separator").AddProduction(prod);

            // X-Y-separator sits between a tractate and a folio number. It adds colon and period
            // to the whitespace and comma alternatives.
            prod = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(prod);

            // Internal anchors are references beginning at a tractate or division, and external
            // anchors begin at the work title. The anchored-ending and anchored-range unions below
            // combine both kinds.
            prod = CreateProduction(fnGetElement("Tractate-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Division-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Work-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Work-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(prod);

            // After a list separator, the next item may be a fully anchored reference or just
            // another folio number with side letter, which keeps the earlier higher levels.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-SideLetter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("SideLetter-range"));
            fnGetNonTerminal("next-SideLetter").AddProduction(prod);

            // List continuations are added only outside Detect parsing, so detection never extends
            // a match across separators into further items. The same guard recurs at every level
            // below.
            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SideLetter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-SideLetter-ending").AddProduction(prod);
            }

            // This alternative may match nothing through the optional wrapper, so an ending can
            // stop without any further list item.
            prod = CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("more-SideLetter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-SideLetter-ending").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("SideLetter-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("SideLetter-ending-cont"));
            fnGetNonTerminal("SideLetter-default-ending-cont").AddProduction(prod);

            // An end side letter may be preceded by an end folio number and its separator, and
            // optionally by the folio word before that. For example, the end of "12a-13b" supplies
            // both field3 and field4.
            prod = CreateProduction(
                fnGetElement("desc-from-FolioNumber-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("end-FolioNumber-default"),
                fnGetElement("XFolio-YSideLetter-separator")
                );
            fnGetNonTerminal("desc-from-SideLetter-ending").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("end-SideLetter-default"),
                fnGetElement("SideLetter-default-ending-cont"));
            fnGetNonTerminal("SideLetter-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("SideLetter-ending").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("desc-from-SideLetter-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("SideLetter-ending-asc"));
            fnGetNonTerminal("SideLetter-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SideLetter").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-SideLetter").AddProduction(prod);
            }

            // After a dash, a range can end in a fully anchored reference or in a side-letter
            // ending, which covers both "12a-b" and "12a-13b".
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-SideLetter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("SideLetter-ending"));
            fnGetNonTerminal("more-SideLetter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-SideLetter").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("SideLetter-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("SideLetter-cont"));
            fnGetNonTerminal("SideLetter-default-cont").AddProduction(prod);

            // Start-side mirror of desc-from-SideLetter-ending: an optional folio word, a start
            // folio number, then the separator before the side letter.
            prod = CreateProduction(
                fnGetElement("desc-from-FolioNumber").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("start-FolioNumber-default"),
                fnGetElement("XFolio-YSideLetter-separator"));
            fnGetNonTerminal("desc-from-SideLetter").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("start-SideLetter-default"),
                fnGetElement("SideLetter-default-cont"));
            fnGetNonTerminal("SideLetter-asc").AddProduction(prod);

            // A side-letter range is a start side letter with an optional continuation. Because
            // the folio number prefix is optional, a bare letter such as "b" is also a valid range
            // at this level.
            prod = CreateProduction(
                fnGetElement("desc-from-SideLetter").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("SideLetter-asc"));
            fnGetNonTerminal("SideLetter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-FolioNumber").AddProduction(prod);

            prod = CreateProduction(fnGetElement("FolioNumber-range"));
            fnGetNonTerminal("next-FolioNumber").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-FolioNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-FolioNumber-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("more-FolioNumber-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-FolioNumber-ending").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("FolioNumber-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("FolioNumber-ending-cont"));
            fnGetNonTerminal("FolioNumber-default-ending-cont").AddProduction(prod);

            // An ending folio number may be followed directly by its side letter, which is why
            // this alternative sits beside the plain list continuation.
            prod = CreateProduction(
                fnGetElement("XFolio-YSideLetter-separator"),
                fnGetElement("SideLetter-ending-asc"));
            fnGetNonTerminal("FolioNumber-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("Folio-default"),
                fnGetElement("X-YFolio-separator"));
            fnGetNonTerminal("desc-from-FolioNumber-ending").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("end-FolioNumber-default"),
                fnGetElement("FolioNumber-default-ending-cont"));
            fnGetNonTerminal("FolioNumber-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("FolioNumber-ending").AddProduction(prod);

            // The ending may be a bare end folio number with an optional list tail, or the folio
            // word followed by a folio number in the next alternative.
            prod = CreateProduction(
                fnGetElement("end-FolioNumber-default"),
                fnGetElement("more-FolioNumber-ending").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("FolioNumber-ending").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("desc-from-FolioNumber-ending"),
                fnGetElement("FolioNumber-ending-asc"));
            fnGetNonTerminal("FolioNumber-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-FolioNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-FolioNumber").AddProduction(prod);
            }

            // A folio-number range may end in a fully anchored reference, in another folio number,
            // or in a folio-word ending. Its range end can therefore sit at any of these levels.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-FolioNumber").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("FolioNumber-ending"));
            fnGetNonTerminal("more-FolioNumber").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Folio-ending"));
            fnGetNonTerminal("more-FolioNumber").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-FolioNumber").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("FolioNumber-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("FolioNumber-cont"));
            fnGetNonTerminal("FolioNumber-default-cont").AddProduction(prod);

            // After a start folio number comes either its side letter or the general continuation,
            // which allows "12a-13b" as well as "12-13".
            prod = CreateProduction(
                fnGetElement("XFolio-YSideLetter-separator"),
                fnGetElement("SideLetter-asc"));
            fnGetNonTerminal("FolioNumber-default-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("Folio-default"),
                fnGetElement("X-YFolio-separator"));
            fnGetNonTerminal("desc-from-FolioNumber").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("start-FolioNumber-default"),
                fnGetElement("FolioNumber-default-cont"));
            fnGetNonTerminal("FolioNumber-asc").AddProduction(prod);

            // A folio-number range starts with a number, optionally preceded by the folio word
            // through desc-from-FolioNumber, which then requires the full ascending form.
            prod = CreateProduction(
                fnGetElement("start-FolioNumber-default"),
                fnGetElement("more-FolioNumber").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("FolioNumber-range").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("desc-from-FolioNumber"),
                fnGetElement("FolioNumber-asc"));
            fnGetNonTerminal("FolioNumber-range").AddProduction(prod);

            // A folio-word ending is the folio word, a separator, and an ascending folio number,
            // so "folio 13b" works as a range end.
            prod = CreateProduction(
                fnGetElement("X-YFolio-separator"),
                fnGetElement("FolioNumber-ending-asc"));
            fnGetNonTerminal("Folio-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("Folio-default"),
                fnGetElement("Folio-default-ending-cont"));
            fnGetNonTerminal("Folio-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Folio-ending-asc"));
            fnGetNonTerminal("Folio-ending").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("X-YFolio-separator"),
                fnGetElement("FolioNumber-asc"));
            fnGetNonTerminal("Folio-default-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("Folio-default"),
                fnGetElement("Folio-default-cont"));
            fnGetNonTerminal("Folio-asc").AddProduction(prod);

            // Folio-range always begins with the folio word, unlike FolioNumber-range.
            prod = CreateProduction(fnGetElement("Folio-asc"));
            fnGetNonTerminal("Folio-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Tractate").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Tractate-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("more-Tractate-ending").AddProduction(prod);

            // The Tractate, Division and detection productions use the CreateProduction overload
            // that can return null for some parse types, so each is added only when non-null.
            prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Tractate-ending").AsOptional(() => GrammarParsingResult.Empty()));
            if (null != prod)
            {
                fnGetNonTerminal("Tractate-ending-cont").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("Tractate-ending-cont"));
            fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(prod);

            // After an end tractate, the reference may go on to a folio number through
            // X-Y-separator, or to the folio word through X-YWord-separator.
            prod = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("FolioNumber-ending-asc"));
            fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Folio-ending-asc"));
            fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("end-Tractate-default"),
                fnGetElement("Tractate-default-ending-cont"));
            fnGetNonTerminal("Tractate-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Tractate-ending-asc"));
            fnGetNonTerminal("Tractate-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Tractate").AddProduction(prod);
            }

            // A tractate range can only end in a fully anchored reference. A bare number after the
            // dash is not accepted at this level, because no production here leads to a
            // folio-number ending.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Tractate").AddProduction(prod);

            prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Tractate").AsOptional(() => GrammarParsingResult.Empty()));
            if (null != prod)
            {
                fnGetNonTerminal("Tractate-cont").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("Tractate-cont"));
            fnGetNonTerminal("Tractate-default-cont").AddProduction(prod);

            // The start tractate may be followed by an ascending folio-number range or a
            // folio-word range. These are the same two paths used by the ending side.
            prod = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("FolioNumber-asc"));
            fnGetNonTerminal("Tractate-default-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Folio-asc"));
            fnGetNonTerminal("Tractate-default-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("start-Tractate-default"),
                fnGetElement("Tractate-default-cont"));
            fnGetNonTerminal("Tractate-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Tractate-asc"));
            fnGetNonTerminal("Tractate-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Division").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Division-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            fnGetNonTerminal("more-Division-ending").AddProduction(prod);

            prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Division-ending").AsOptional(() => GrammarParsingResult.Empty()));
            if(null != prod)
            {
                fnGetNonTerminal("Division-ending-cont").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("Division-ending-cont"));
            fnGetNonTerminal("Division-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("end-Division-default"),
                fnGetElement("Division-default-ending-cont"));
            fnGetNonTerminal("Division-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Division-ending-asc"));
            fnGetNonTerminal("Division-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Division").AddProduction(prod);
            }

            // A division range likewise ends only in an anchored reference. Division-default-cont
            // offers no folio path, so a division is never followed directly by a folio number.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Division").AddProduction(prod);

            prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Division").AsOptional(() => GrammarParsingResult.Empty()));
            if(null != prod)
            {
                fnGetNonTerminal("Division-cont").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("Division-cont"));
            fnGetNonTerminal("Division-default-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("start-Division-default"),
                fnGetElement("Division-default-cont"));
            fnGetNonTerminal("Division-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Division-asc"));
            fnGetNonTerminal("Division-range").AddProduction(prod);

            // After the work title, a reference continues to either a tractate or a division, each
            // joined by whitespace or comma-plus-whitespace.
            prod = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Tractate-ending-asc"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Division-ending-asc"));
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("Work-default"),
                fnGetElement("Work-default-ending-cont"));
            fnGetNonTerminal("Work-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Work-ending-asc"));
            fnGetNonTerminal("Work-ending").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Tractate-asc"));
            fnGetNonTerminal("Work-default-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Division-asc"));
            fnGetNonTerminal("Work-default-cont").AddProduction(prod);

            prod = CreateProduction(
                fnGetElement("Work-default"),
                fnGetElement("Work-default-cont"));
            fnGetNonTerminal("Work-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Work-asc"));
            fnGetNonTerminal("Work-range").AddProduction(prod);

            // Detection accepts tractate and division ranges only through this overload, whose
            // result may be null and is then skipped. References anchored by the work title are
            // always added by the production that follows.
            prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Tractate-range"));
            if(null != prod)
            {
                fnGetNonTerminal("detect").AddProduction(prod);
            }

            prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Division-range"));
            if(null != prod)
            {
                fnGetNonTerminal("detect").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(prod);

            // With no parse type, parsing falls back to detection rules.
            prod = CreateProduction(fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(prod);

            // Parsing as this data type accepts references anchored by a work, tractate or
            // division, but not bare folio numbers or letters.
            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(prod);

            // The level rules nest: each level's anchors include all of the previous level's, and
            // each parse-levelN points at its own anchors. Level 0 accepts work- and
            // division-anchored references, and level 1 adds tractates.
            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level1").AddProduction(prod);

            // parse-level2-anchors receives only the level-1 anchors, so levels 1 and 2 accept the
            // same inputs.
            prod = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level2").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level3").AddProduction(prod);

            // Level 3 is the first level at which a reference may start with a folio number or the
            // folio word, with no tractate.
            prod = CreateProduction(fnGetElement("FolioNumber-range"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Folio-range"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level4-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level4").AddProduction(prod);

            // Only parse-level4 itself, and not its anchors, also accepts a bare side-letter
            // range, so a lone letter is valid input only at this level.
            prod = CreateProduction(fnGetElement("SideLetter-range"));
            fnGetNonTerminal("parse-level4").AddProduction(prod);

            // The returned table holds the shared terminals, the title tables and every
            // nonterminal created on demand, including any for which no production was added
            // above.
            return dictElements;
        }
    }
}
