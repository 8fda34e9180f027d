/*
 * Converts reference points of up to ten integer slots to and from a dotted storage string, and
 * builds the grammar that parses written references of the same shape. Slot 0 holds the chapter,
 * slot 1 the section, and slots 2 to 9 hold four number/letter pairs. PointToStringData writes the
 * dotted form that PointValuesFromStringData reads, and both treat zero as an empty slot.
 * GenerateGrammar builds named nonterminals in one dictionary, creating each one on first
 * reference so rules may name levels defined later. It tags matched values with the start-field
 * and end-field names listed by StartHierarchy and EndHierarchy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed subclass of GrammarDrivenDataTypeBase whose protected overrides supply the storage
    /// format, the ten field tags and the grammar that the base declares; instances come from
    /// Create, which also runs Initialize.
    /// </summary>
    public sealed class MHTGrammarOfNewTestamentGreekIIIDataType : GrammarDrivenDataTypeBase
    {
        #region Private Static Fields

        /// <summary>
        /// Anchored pattern for the storage form: one required number, then up to five more parts
        /// after dots, each nested inside the one before, so a part can only appear when all
        /// earlier parts do. Part two is digits only; parts three to six are digits or letters,
        /// never both, captured by separate Number and Letter groups. IgnoreCase lets the letter
        /// classes match upper case too, ExplicitCapture stops the unnamed parentheses from
        /// capturing, and IgnorePatternWhitespace lets the pattern span lines. Example: "3.12.4.b"
        /// sets field1, field2, field3Number and field4Letter.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex(@"^
            (?'field1'[0-9]+)
     (\.(?'field2'[0-9]+)
(\.((?'field3Number'[0-9]+)|(?'field3Letter'[a-z]+))
(\.((?'field4Number'[0-9]+)|(?'field4Letter'[a-z]+))
(\.((?'field5Number'[0-9]+)|(?'field5Letter'[a-z]+))
(\.((?'field6Number'[0-9]+)|(?'field6Letter'[a-z]+)))?)?)?)?)?$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        #endregion

        #region Protected Methods

        /// <summary>
        /// Writes a point in the dotted form that PointValuesFromStringData reads. Slots 0 and 1
        /// are written whenever present, even if zero; slots 2 to 9 are written only when non-zero,
        /// even slots as decimal numbers and odd slots as letters through AlphabeticNumerals.
        /// Example: [3, 12, 4] gives "3.12.4", and [3, 12, 0, x] with x non-zero gives "3.12."
        /// followed by the letters for x. An empty value collection gives an empty string.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder();
            var pointValueCollection = point.Values;

            // Each deeper block tests this count first, so a point with fewer than ten values
            // stops writing where its values end rather than reading past the end of the
            // collection.
            int cValues = pointValueCollection.Count;

            if (cValues > 0)
            {
                // The first value is written with no dot and no zero test, so a point holding just
                // [0] still yields "0" rather than an empty string.
                sb.Append(pointValueCollection[0].ToString());

                if (cValues > 1)
                {
                    // The section slot is also written even when it is zero: [3, 0, 5] gives
                    // "3.0.5", which the storage pattern reads back as [3, 0, 5].
                    sb.Append(".");
                    sb.Append(pointValueCollection[1].ToString());

                    if (cValues > 2)
                    {
                        // From slot 2 on, values come in number/letter pairs, and a zero in either
                        // slot means that part is absent, so neither its dot nor its text is
                        // written; [3, 12, 0, 0, 7] gives "3.12.7".
                        int field3Number = pointValueCollection[2];
                        if (field3Number != 0)
                        {
                            sb.Append(".");
                            sb.Append(field3Number.ToString());
                        }

                        if (cValues > 3)
                        {
                            // Letter slots hold an integer, and
                            // AlphabeticNumerals.ToLowerCaseString turns it back into the letter
                            // text placed after the dot.
                            int field3Letter = pointValueCollection[3];
                            if (field3Letter != 0)
                            {
                                sb.Append(".");
                                sb.Append(AlphabeticNumerals.ToLowerCaseString(field3Letter));
                            }

                            if (cValues > 4)
                            {
                                // Field4Number always sits in slot 4, after both field3 slots, so
                                // the fixed slot layout holds whichever half of the field3 pair
                                // was used.
                                int field4Number = pointValueCollection[4];
                                if (field4Number != 0)
                                {
                                    sb.Append(".");
                                    sb.Append(field4Number.ToString());
                                }

                                if (cValues > 5)
                                {
                                    // The letter half of the field4 pair; when both halves of a
                                    // pair are non-zero, both are written, each after its own dot.
                                    int field4Letter = pointValueCollection[5];
                                    if (field4Letter != 0)
                                    {
                                        sb.Append(".");
                                        sb.Append(AlphabeticNumerals.ToLowerCaseString(field4Letter));
                                    }

                                    if (cValues > 6)
                                    {
                                        // The remaining pairs repeat the same rule: slots 6 and 7
                                        // hold field5 and slots 8 and 9 hold field6.
                                        int field5Number = pointValueCollection[6];
                                        if (field5Number != 0)
                                        {
                                            sb.Append(".");
                                            sb.Append(field5Number.ToString());
                                        }

                                        if (cValues > 7)
                                        {
                                            int field5Letter = pointValueCollection[7];
                                            if (field5Letter != 0)
                                            {
                                                sb.Append(".");
                                                sb.Append(AlphabeticNumerals.ToLowerCaseString(field5Letter));
                                            }

                                            if (cValues > 8)
                                            {
                                                int field6Number = pointValueCollection[8];
                                                if (field6Number != 0)
                                                {
                                                    sb.Append(".");
                                                    sb.Append(field6Number.ToString());
                                                }

                                                if (cValues > 9)
                                                {
                                                    // Slot 9 is the last slot read; any values past it
                                                    // are ignored by this method.
                                                    int field6Letter = pointValueCollection[9];
                                                    if (field6Letter != 0)
                                                    {
                                                        sb.Append(".");
                                                        sb.Append(AlphabeticNumerals.ToLowerCaseString(field6Letter));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Trailing zero slots leave no trace in the text, so [3, 12, 0, 0] and [3, 12] both
            // give "3.12".
            return sb.ToString();
        }

        /// <summary>
        /// Parses the dotted storage string into the ten-slot layout that PointToStringData writes,
        /// then drops trailing zero slots. Each of parts three to six goes to the number slot or
        /// the letter slot of its pair, depending on which group matched, and the other slot of
        /// that pair stays zero. Example: "3.12.b" gives [3, 12, 0, L], where L is
        /// AlphabeticNumerals.ToInteger of "b", and "3.12" gives [3, 12]. Text that does not match
        /// the pattern throws FormatException.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // Ten slots, all zero to start; zero marks an unused part both here and in
            // PointToStringData.
            var pointValues = new int[10];

            string strPoint = segData.ToString();

            // The pattern is anchored with ^ and $, so the whole segment text must match; a
            // leading or trailing space, an empty string, or a trailing dot such as "3.12." all
            // fail.
            Match m = s_reStringFormatReference.Match(strPoint);

            if (!m.Success)
            {
                // No partial result is returned: a non-matching string always ends here, with a
                // message built from segData.Owner using invariant formatting.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }
            
            // field1 is not optional in the pattern, so once m.Success is true it has matched and
            // this test always passes.
            Group field1 = m.Groups["field1"];

            if (field1.Success)
            {
                // Int32.Parse throws OverflowException for a digit run too large for an int, e.g.
                // "3000000000"; the pattern limits which characters appear but not how many.
                pointValues[0] = Int32.Parse(field1.Value);

                // Every later group sits inside field2's optional group, so when field2 did not
                // match none of them did; "3" gives [3] after trimming.
                Group field2 = m.Groups["field2"];

                if (field2.Success)
                {
                    pointValues[1] = Int32.Parse(field2.Value);

                    Group field3Number = m.Groups["field3Number"];

                    // The pattern alternates the Number and Letter group for each part, so at most
                    // one of each pair succeeds and the other slot keeps its zero.
                    if (field3Number.Success)
                    {
                        pointValues[2] = Int32.Parse(field3Number.Value);
                    }

                    Group field3Letter = m.Groups["field3Letter"];

                    if (field3Letter.Success)
                    {
                        // AlphabeticNumerals.ToInteger converts the letter run; because the
                        // pattern uses IgnoreCase, this call may also receive upper-case letters.
                        pointValues[3] = AlphabeticNumerals.ToInteger(field3Letter.Value);
                    }

                    Group field4Number = m.Groups["field4Number"];

                    // Deeper groups are read without checking that the earlier part matched; no
                    // extra check is needed, because the nesting in the pattern already rules out
                    // a gap such as a field4 part without a field3 part.
                    if (field4Number.Success)
                    {
                        pointValues[4] = Int32.Parse(field4Number.Value);
                    }

                    Group field4Letter = m.Groups["field4Letter"];

                    if (field4Letter.Success)
                    {
                        pointValues[5] = AlphabeticNumerals.ToInteger(field4Letter.Value);
                    }

                    Group field5Number = m.Groups["field5Number"];

                    if (field5Number.Success)
                    {
                        pointValues[6] = Int32.Parse(field5Number.Value);
                    }

                    Group field5Letter = m.Groups["field5Letter"];

                    if (field5Letter.Success)
                    {
                        pointValues[7] = AlphabeticNumerals.ToInteger(field5Letter.Value);
                    }

                    Group field6Number = m.Groups["field6Number"];

                    if (field6Number.Success)
                    {
                        // Field6 fills the last two slots, 8 and 9: "1.2.3.4.5.6" gives [1, 2, 3,
                        // 0, 4, 0, 5, 0, 6, 0], and the trim then returns nine values.
                        pointValues[8] = Int32.Parse(field6Number.Value);
                    }

                    Group field6Letter = m.Groups["field6Letter"];

                    if (field6Letter.Success)
                    {
                        pointValues[9] = AlphabeticNumerals.ToInteger(field6Letter.Value);
                    }
                }
            }

            // Trim off all of the trailing zeros.
            return pointValues.TrimEndWhere(nValue => (nValue == 0)).ToArray();
        }

        #endregion

        #region .Ctor

        /// <summary>
        /// Only hands the name to the base constructor; Create additionally calls Initialize, which
        /// this constructor does not do.
        /// </summary>
        public MHTGrammarOfNewTestamentGreekIIIDataType(String strName)
            : base(strName)
        { }
        
        #endregion

        #region Protected Overrides

        /// <summary>
        /// Ten start tags in slot order. The grammar labels a chapter value start-field1, a section
        /// start-field2, Field3Number start-field3, Field3Letter start-field4, Field4Number
        /// start-field5, and so on down to Field6Letter at start-field10, so the n-th tag names
        /// slot n - 1 of the point. Example: in "3:12" the 3 is tagged start-field1 and the 12
        /// start-field2. Each read builds a new array.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] 
                {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                    "start-field4",
                    "start-field5",
                    "start-field6",
                    "start-field7",
                    "start-field8",
                    "start-field9",
                    "start-field10"
                };
            }
        }

        /// <summary>
        /// End tags in the same order, used for the closing value of a range. In "3:12-4:2" the 4
        /// is tagged end-field1 and the 2 end-field2; in "3:12-15" only the 15 carries an end tag,
        /// end-field2, because the end section rule is reached there without a chapter.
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
                    "end-field5",
                    "end-field6",
                    "end-field7",
                    "end-field8",
                    "end-field9",
                    "end-field10"
                };
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Constructs the type with the given name and calls Initialize before returning it, so
        /// callers of this factory receive an initialized instance.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, String strName)
        {
            var dt = new MHTGrammarOfNewTestamentGreekIIIDataType(strName);

            dt.Initialize();

            return dt;
        }

        /// <summary>
        /// Builds the grammar for one culture and parse type as a dictionary from names to
        /// elements. After the terminals and separators, rules are added level by level:
        /// Field3Letter through Field6Letter, then Field6Number back up to Field3Number, then
        /// Section, the section word, Chapter and Title. The entry rules detect, parse-none,
        /// parse-data-type and parse-level0 to parse-level10 come last. Each level uses one pattern
        /// of start and end values, prefixes that give higher levels, and list or range
        /// continuations. When parseType is Detect, every list continuation is left out.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // The one store behind both lambdas below: every lookup of a name returns the same
            // element, so productions added under that name from different places accumulate on
            // one nonterminal.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // GetOrAddValue creates a NonTerminal the first time a name is asked for, which lets a
            // rule name an element such as Field4Letter-ending-asc before its own productions are
            // added. Names registered with dictElements.Add must be added before any lookup of
            // that name, since Dictionary.Add throws on a duplicate key.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (string str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The as cast gives null for a name mapped to an element that is not a NonTerminal;
            // every call below uses names never registered as terminals, so AddProduction always
            // has a nonterminal to act on.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (string str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Create whitespace data element.
            dictElements.Add("ws", Whitespace);

            // Create number terminals
            dictElements.Add("upper-roman", UpperRomanNumber);    // Upper Case Roman
            // These number terminals decide what each level accepts below: chapters take
            // upper-roman, lower-roman or arabic, the section and every Field*Number level take
            // arabic only, and every Field*Letter level takes upper-letter or lower-letter.
            dictElements.Add("lower-roman", LowerRomanNumber);    // Lower Case Roman
            dictElements.Add("arabic", ArabicNumber);             // Arabic
            dictElements.Add("upper-letter", UpperLetterNumber);  // Upper Case
            dictElements.Add("lower-letter", LowerLetterNumber);  // Lower Case

            // Create a number terminal for comma-grouped Arabic numbers of up to 5 digits.
            dictElements.Add("long-arabic",
            new NonTerminal<string, GrammarParsingResult>("long-arabic")
            .With(nonTerminal =>
            {
                // long-arabic has a single production of three parts: a one- or two-digit run, a
                // comma matched for the culture and parse type, and a three-digit run.
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        // The comma result at list[1] is left out of the value: "12,345" gives 12
                        // * 1000 + 345 = 12345, while Original keeps "12,345" by concatenating the
                        // text of every part.
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue,
                    },
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Int32.Parse(str),
                        },
                        fnAccept: str => Regex.IsMatch(str, "[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Int32.Parse(str),
                        },
                        fnAccept: str => Regex.IsMatch(str, "[0-9]{3}"))));
            }));


            // Create terminals from the NumberMappingTable
            dictElements.Add("Title-table", this.ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            // Both table elements come from ValuesFromTitleTable with their own key and tag;
            // Title-table is used only through Title-default, and SectionWord-table only through
            // SectionWord-default further down.
            dictElements.Add("SectionWord-table", this.ValuesFromTitleTable(culture, parseType, "SectionWord-table", "section"));

            // Define the production for the dash.
            Production<string, GrammarParsingResult> prod =
               CreateProduction(
                   fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                   MatchRegex(@"\p{Pd}"),
                   fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)); 
            
               // \p{Pd} is the Unicode dash-punctuation category, so a hyphen-minus, an en dash or
               // an em dash all serve as the range separator, with optional whitespace on either
               // side.
               fnGetNonTerminal("dash").AddProduction(prod);

            // Define the production for the semicolon and optional whitespace.
            prod =
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws"));

            // The trailing ws here is not wrapped in AsOptional, so the semicolon needs whitespace
            // after it: "3:12; 4" can separate list items while "3:12;4" cannot match this rule.
            fnGetNonTerminal("semicolon-ws").AddProduction(prod);

            // Define the production for the colon and optional whitespace.
            prod =
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(":", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

            // Whitespace on both sides of the colon is optional, so "3:12" and "3 : 12" both
            // match.
            fnGetNonTerminal("colon").AddProduction(prod);

            // Define the production for the period and optional whitespace.
            prod =
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

            // Same shape as the colon rule; it supplies the other punctuation choice of
            // X-Y-separator, e.g. the dot in "3.12".
            fnGetNonTerminal("period").AddProduction(prod);

            // Define the production for the comma and optional whitespace.
            prod =
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws"));

            // Like semicolon-ws, the comma needs whitespace after it. This rule is reused as a
            // list separator and as a choice in both Title-Y-separator and X-YWord-separator, so
            // "3, 4" matches here and "3,4" does not.
            fnGetNonTerminal("comma-ws").AddProduction(prod);

            // Define the production for optional whitespace.
            prod =
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

            // Wraps ws in AsOptional, so it also matches empty input; this lets X-Y-separator and
            // XWord-Y-separator put nothing at all between two parts.
            fnGetNonTerminal("optional-ws").AddProduction(prod);

            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field10")));
            // Each level gets a start rule and an end rule that take the bare number or letter and
            // relabel it with AsField, so the value lands in that level's slot. Field6Letter, the
            // letter of the last pair, uses start-field10 and end-field10, the tenth names in
            // StartHierarchy and EndHierarchy.
            fnGetNonTerminal("end-Field6Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field10")));
            // A second production on the same name offers the other case; both carry the same tag,
            // so "b" and "B" fill the same slot.
            fnGetNonTerminal("end-Field6Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field10")));
            // The start side mirrors the end side; it tags a single value or the first value of a
            // range.
            fnGetNonTerminal("start-Field6Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field10")));
            fnGetNonTerminal("start-Field6Letter-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field9")));
            // Field6Number takes only arabic values, tagged field9. Going up, each Number/Letter
            // pair steps two tags back: Field5 uses field7 and field8, Field4 uses field5 and
            // field6, and Field3 uses field3 and field4.
            fnGetNonTerminal("end-Field6Number-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field9")));
            fnGetNonTerminal("start-Field6Number-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field8")));
            // Field5Letter accepts either letter case, tagged end-field8 here and start-field8
            // below.
            fnGetNonTerminal("end-Field5Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field8")));
            fnGetNonTerminal("end-Field5Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field8")));
            fnGetNonTerminal("start-Field5Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field8")));
            fnGetNonTerminal("start-Field5Letter-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field7")));
            // Field5Number takes arabic only, tagged field7.
            fnGetNonTerminal("end-Field5Number-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field7")));
            fnGetNonTerminal("start-Field5Number-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field6")));
            // Field4Letter accepts either letter case, tagged field6.
            fnGetNonTerminal("end-Field4Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field6")));
            fnGetNonTerminal("end-Field4Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field6")));
            fnGetNonTerminal("start-Field4Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field6")));
            fnGetNonTerminal("start-Field4Letter-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));
            // Field4Number takes arabic only, tagged field5.
            fnGetNonTerminal("end-Field4Number-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));
            fnGetNonTerminal("start-Field4Number-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4")));
            // Field3Letter accepts either letter case, tagged field4, the letter slot of the first
            // pair.
            fnGetNonTerminal("end-Field3Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNonTerminal("end-Field3Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNonTerminal("start-Field3Letter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNonTerminal("start-Field3Letter-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            // Field3Number takes arabic only, tagged field3, the number slot of the first pair.
            fnGetNonTerminal("end-Field3Number-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Field3Number-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            // The section takes arabic values only and carries the field2 tags, the point's slot
            // 1; a roman numeral is not accepted as a section.
            fnGetNonTerminal("end-Section-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Section-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("SectionWord-table"));
            // SectionWord-default is the table element itself, not wrapped with AsField, so unlike
            // the numeric levels it is given no field tag in this method.
            fnGetNonTerminal("SectionWord-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field1")));
            // A chapter has three end productions, one per number style; upper-roman, lower-roman
            // and arabic all tag end-field1, so "IV", "iv" and "4" are each accepted as a chapter.
            fnGetNonTerminal("end-Chapter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field1")));
            // The same three number styles on the start side, all tagged start-field1.
            fnGetNonTerminal("start-Chapter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(prod);
            
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-table"));      // Title
            // Title-default wraps the title table the same way SectionWord-default wraps its
            // table, again without AsField.
            fnGetNonTerminal("Title-default").AddProduction(prod);

            // The parsing culture supports a separator for a list.  For en-US, a semicolon or a comma is used as the separator.
            prod = CreateProduction(fnGetElement("semicolon-ws"));
            // Either semicolon-ws or comma-ws splits list items, so both list separators need
            // whitespace after the punctuation.
            fnGetNonTerminal("list-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(prod);

            // The parsing culture supports a separator for a range.  For en-US, a dash is used as the separator.
            prod = CreateProduction(fnGetElement("dash"));
            // Only the dash rule separates the two ends of a range.
            fnGetNonTerminal("range-separator").AddProduction(prod);

            // The parse culture supports a separator between successive numbers.  For en-US, a colon or a period is used as the separator.
            prod = CreateProduction(fnGetElement("optional-ws"));
            // X-Y-separator, placed between successive levels, has three choices: nothing or
            // whitespace, a colon, or a period. So "3:12" and "3.12" both step from chapter to
            // section, and because optional-ws may be empty, two parts may also sit directly next
            // to each other.
            fnGetNonTerminal("X-Y-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(prod);

            // Title-Y-separator
            prod = CreateProduction(fnGetElement("ws"));
            // Between a title and its chapter: whitespace, comma plus whitespace, or a colon; here
            // ws is used without AsOptional, unlike in optional-ws.
            fnGetNonTerminal("Title-Y-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("Title-Y-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("Title-Y-separator").AddProduction(prod);

            // X-YWord-separator
            prod = CreateProduction(fnGetElement("ws"));
            // Between a chapter and a section word: whitespace, or comma plus whitespace; a colon
            // or a period is not offered here.
            fnGetNonTerminal("X-YWord-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("optional-ws"));
            // Between a section word and its section number, the whitespace is optional.
            fnGetNonTerminal("XWord-Y-separator").AddProduction(prod);

            prod = CreateProduction(fnGetElement("SectionWord-ending"));
            // Anchored references carry their own word: internal ones start from a section word,
            // external ones from a title. Ranges and list items at every level can switch to one
            // of these, since each more-* rule offers range-separator plus anchored-ending and
            // each next-* rule offers anchored-range.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("SectionWord-range")); 
            fnGetNonTerminal("internal-anchored-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-ending"));
            // The external anchored forms are titled references: Title-ending for the end of a
            // range and Title-range for a new reference.
            fnGetNonTerminal("external-anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("internal-anchored-ending"));
            // anchored-ending and anchored-range each accept the internal or the external form.
            fnGetNonTerminal("anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // What may follow a list separator at the Field3Letter level: a new anchored
            // reference, or another Field3Letter-range, which may itself carry a fuller prefix
            // naming higher levels.
            fnGetNonTerminal("next-Field3Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field3Letter-range"));
            fnGetNonTerminal("next-Field3Letter").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field3Letter").Transform(GrammarParsingResult.AsNext));
                // Added only outside Detect: a list separator followed by the next item wrapped by
                // AsNext. Under Detect this alternative is not added here or in any other more-*
                // rule, and the next-* rules are reached only through it, so lists are not
                // recognized at all in that mode.
                fnGetNonTerminal("more-Field3Letter-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            // The other alternative is the optional undefined element, which falls back to
            // GrammarParsingResult.Empty; in Detect mode it is the only alternative.
            fnGetNonTerminal("more-Field3Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field3Letter-ending").AsOptional(GrammarParsingResult.Empty));
            // After an end Field3Letter value, more list items may optionally follow.
            fnGetNonTerminal("Field3Letter-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field3Letter-ending-cont"));
            // Either stop with the plain continuation, or descend after an X-Y-separator into a
            // Field4 end value, as a letter or as a number, so a range end can name deeper parts.
            fnGetNonTerminal("Field3Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field4Letter-ending-asc"));
                fnGetNonTerminal("Field3Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field4Number-ending-asc"));
                fnGetNonTerminal("Field3Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Section-default"),
                              fnGetElement("X-Y-separator"));
                // Three prefix forms can come before an end Field3Letter. This some form is just
                // the end section and a separator; the all form below also requires the end
                // chapter through desc-from-Section-ending; the plain desc-from form makes that
                // chapter part optional. Example: for the range end "4:12.b" the 4 and 12 come
                // from the all form.
                fnGetNonTerminal("desc-some-from-Field3Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section-ending"),
                                 fnGetElement("end-Section-default"),
                                 fnGetElement("X-Y-separator"));
                // The all form requires the chapter: end chapter, separator, end section,
                // separator.
                fnGetNonTerminal("desc-all-from-Field3Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section-ending").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("end-Section-default"),
                       fnGetElement("X-Y-separator"));
                // The chapter part is optional, so this matches either "12." or "4:12." before the
                // letter; the Field4 plain prefix rules build on it.
                fnGetNonTerminal("desc-from-Field3Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Field3Letter-default"),
                 fnGetElement("Field3Letter-default-ending-cont"));
            // The ascending form: the end letter followed by a continuation that may descend to
            // Field4, so an end written from the chapter down can go on to lower parts.
            fnGetNonTerminal("Field3Letter-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            // Three ways to end a range at this level: an anchored ending, an optional short
            // prefix with the end letter and optional list items, or a full prefix from the
            // chapter with the ascending form.
            fnGetNonTerminal("Field3Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Letter-ending").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("end-Field3Letter-default"),
                   fnGetElement("more-Field3Letter-ending").AsOptional(GrammarParsingResult.Empty));
                // The short form cannot descend below Field3Letter, since its tail is
                // more-Field3Letter-ending rather than the default ending continuation.
                fnGetNonTerminal("Field3Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Letter-ending"),
                 fnGetElement("Field3Letter-ending-asc"));
                // The full form needs the all prefix, so only an end that names its chapter can
                // continue into Field4 parts.
                fnGetNonTerminal("Field3Letter-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field3Letter").Transform(GrammarParsingResult.AsNext));
                // After a start Field3Letter, the list alternative is again added only outside
                // Detect.
                fnGetNonTerminal("more-Field3Letter").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            // A range may end at an anchored reference, that is a titled or section-word
            // reference.
            fnGetNonTerminal("more-Field3Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Field3Letter-ending"));
            // Or it may end at a Field3Letter ending. Example: "3:12.a-c" goes through Chapter-asc
            // (3), the colon, Section-asc (12), the period, Field3Letter-asc (a), then this dash
            // and Field3Letter-ending (c), so a gets start-field4 and c gets end-field4.
            fnGetNonTerminal("more-Field3Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field3Letter").AsOptional(GrammarParsingResult.Empty));
            // The continuation after a start letter is optional, so a single letter with no list
            // or range is complete.
            fnGetNonTerminal("Field3Letter-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field3Letter-cont"));
            // Either the plain continuation, or an X-Y-separator and a Field4 start value, letter
            // or number, for a reference that descends further.
            fnGetNonTerminal("Field3Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field4Letter-asc"));
                fnGetNonTerminal("Field3Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field4Number-asc"));
                fnGetNonTerminal("Field3Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Section-default"),
                                 fnGetElement("X-Y-separator"));
                // Start-side prefixes mirror the end side: the some form gives only the start
                // section and a separator, the all form requires the start chapter first, and the
                // plain form leaves the chapter optional.
                fnGetNonTerminal("desc-some-from-Field3Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section"),
                                 fnGetElement("start-Section-default"),
                                 fnGetElement("X-Y-separator"));
                // The all form: start chapter, separator, start section, separator.
                fnGetNonTerminal("desc-all-from-Field3Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Section-default"),
                       fnGetElement("X-Y-separator"));
                // The plain form with an optional chapter part; the Field4 start-side plain
                // prefixes build on it.
                fnGetNonTerminal("desc-from-Field3Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Field3Letter-default"),
                 fnGetElement("Field3Letter-default-cont"));
            // Ascending form: the start letter and a continuation that may descend to Field4.
            fnGetNonTerminal("Field3Letter-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Letter").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field3Letter-default"),
                   fnGetElement("more-Field3Letter").AsOptional(GrammarParsingResult.Empty));
                // First form of a Field3Letter-range: an optional section prefix, the letter and
                // an optional list or range, with no descent to Field4. Example: in "3:12.a, c"
                // the item c is read through this form with no prefix after the list separator.
                fnGetNonTerminal("Field3Letter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Letter"),
                 fnGetElement("Field3Letter-asc"));
                // Second form: a prefix that must include the chapter, then the ascending form;
                // this is how parse-level4 reads a reference such as "3:12.a.2", whose 2 descends
                // to Field4Number.
                fnGetNonTerminal("Field3Letter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Field4Letter repeats the Field3Letter pattern one level lower; a list item here may
            // be an anchored reference or another Field4Letter-range.
            fnGetNonTerminal("next-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field4Letter-range"));
            fnGetNonTerminal("next-Field4Letter").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field4Letter").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end Field4Letter, again added only outside Detect.
                fnGetNonTerminal("more-Field4Letter-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            // The optional undefined element is the fallback, as at Field3Letter.
            fnGetNonTerminal("more-Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field4Letter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field4Letter-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field4Letter-ending-cont"));
            // Either stop here, or descend after an X-Y-separator to a Field5 end value, letter or
            // number.
            fnGetNonTerminal("Field4Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field5Letter-ending-asc"));
                fnGetNonTerminal("Field4Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field5Number-ending-asc"));
                fnGetNonTerminal("Field4Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Letter-ending").AsOptional(GrammarParsingResult.Empty),
                                fnGetElement("end-Field3Letter-default"),
                                 fnGetElement("X-Y-separator"));
                // Because the parent part may be written as a number or a letter, each Field4
                // prefix rule has two productions, one through Field3Letter and one through
                // Field3Number, each optionally preceded by the same kind of prefix for its own
                // parent. The some form reaches up to the section but never the chapter, e.g.
                // "12.3." before an end letter.
                fnGetNonTerminal("desc-some-from-Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field3Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-some-from-Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Letter-ending"),
             fnGetElement("end-Field3Letter-default"),
             fnGetElement("X-Y-separator"));
                // The all form needs the whole chain from the end chapter, e.g. "4:12.3." before
                // the end letter.
                fnGetNonTerminal("desc-all-from-Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Number-ending"),
            fnGetElement("end-Field3Number-default"),
            fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-all-from-Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field3Letter-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field3Letter-default"),
                    fnGetElement("X-Y-separator"));
                // The plain form lets the chain begin at any level from the chapter down, so "3."
                // alone, "12.3." or "4:12.3." all fit before the end letter.
                fnGetNonTerminal("desc-from-Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field3Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field3Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-from-Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Field4Letter-default"),
                 fnGetElement("Field4Letter-default-ending-cont"));
            // Ascending end form: the end letter, then a continuation that may descend to Field5.
            fnGetNonTerminal("Field4Letter-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            // Three forms, as at Field3Letter: anchored, a short prefix with optional list items,
            // or a full prefix with the ascending form.
            fnGetNonTerminal("Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Letter-ending").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("end-Field4Letter-default"),
                   fnGetElement("more-Field4Letter-ending").AsOptional(GrammarParsingResult.Empty));
                fnGetNonTerminal("Field4Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Letter-ending"),
                 fnGetElement("Field4Letter-ending-asc"));
                fnGetNonTerminal("Field4Letter-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field4Letter").Transform(GrammarParsingResult.AsNext));
                // After a start Field4Letter: a list item outside Detect, or a dash followed by an
                // anchored ending or a Field4Letter ending.
                fnGetNonTerminal("more-Field4Letter").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Field4Letter-ending"));
            fnGetNonTerminal("more-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field4Letter").AsOptional(GrammarParsingResult.Empty));
            // Optional, so a lone Field4Letter start value is complete.
            fnGetNonTerminal("Field4Letter-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field4Letter-cont"));
            // Either stop, or descend after an X-Y-separator to a Field5 start value, letter or
            // number.
            fnGetNonTerminal("Field4Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field5Letter-asc"));
                fnGetNonTerminal("Field4Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field5Number-asc"));
                fnGetNonTerminal("Field4Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field3Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side some prefixes, again one through Field3Letter and one through
                // Field3Number, each optionally preceded by the section.
                fnGetNonTerminal("desc-some-from-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field3Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-some-from-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Letter"),
                     fnGetElement("start-Field3Letter-default"),
                     fnGetElement("X-Y-separator"));
                // Start-side all prefixes, which reach back to the start chapter through the
                // Field3 all prefixes.
                fnGetNonTerminal("desc-all-from-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Number"),
                   fnGetElement("start-Field3Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-all-from-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field3Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field3Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side plain prefixes, with the chain free to begin at any level; the Field5
                // plain prefix rules build on these.
                fnGetNonTerminal("desc-from-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field3Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field3Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Field4Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Field4Letter-default"),
                 fnGetElement("Field4Letter-default-cont"));
            fnGetNonTerminal("Field4Letter-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Letter").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field4Letter-default"),
                   fnGetElement("more-Field4Letter").AsOptional(GrammarParsingResult.Empty));
                // A Field4Letter-range without the chapter can take list or range continuations
                // but cannot descend; with a full prefix from the chapter it takes the ascending
                // form and can descend to Field5.
                fnGetNonTerminal("Field4Letter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Letter"),
                 fnGetElement("Field4Letter-asc"));
                fnGetNonTerminal("Field4Letter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Field5Letter follows the same pattern again: list items may be anchored references
            // or Field5Letter ranges.
            fnGetNonTerminal("next-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field5Letter-range"));
            fnGetNonTerminal("next-Field5Letter").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field5Letter").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end Field5Letter, omitted under Detect.
                fnGetNonTerminal("more-Field5Letter-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field5Letter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field5Letter-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field5Letter-ending-cont"));
            fnGetNonTerminal("Field5Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field6Letter-ending-asc"));
                // After an X-Y-separator, an end value may continue to Field6, letter or number,
                // the last pair of slots.
                fnGetNonTerminal("Field5Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field6Number-ending-asc"));
                fnGetNonTerminal("Field5Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Letter-ending").AsOptional(GrammarParsingResult.Empty),
                                fnGetElement("end-Field4Letter-default"),
                                 fnGetElement("X-Y-separator"));
                // Some prefixes for Field5Letter ends, through a Field4 end value of either kind,
                // each optionally preceded by its own some prefix.
                fnGetNonTerminal("desc-some-from-Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field4Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-some-from-Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Letter-ending"),
             fnGetElement("end-Field4Letter-default"),
             fnGetElement("X-Y-separator"));
                // All prefixes, requiring the chain back to the end chapter.
                fnGetNonTerminal("desc-all-from-Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Number-ending"),
            fnGetElement("end-Field4Number-default"),
            fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-all-from-Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field4Letter-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field4Letter-default"),
                    fnGetElement("X-Y-separator"));
                // Plain prefixes; desc-from-Field6Letter-ending and desc-from-Field6Number-ending
                // are built from these.
                fnGetNonTerminal("desc-from-Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field4Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field4Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-from-Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Field5Letter-default"),
                 fnGetElement("Field5Letter-default-ending-cont"));
            fnGetNonTerminal("Field5Letter-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field5Letter-ending").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("end-Field5Letter-default"),
                   fnGetElement("more-Field5Letter-ending").AsOptional(GrammarParsingResult.Empty));
                // Short form with optional list items; like the other short forms it cannot
                // descend.
                fnGetNonTerminal("Field5Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field5Letter-ending"),
                 fnGetElement("Field5Letter-ending-asc"));
                // Full form with the ascending end, which can descend to Field6.
                fnGetNonTerminal("Field5Letter-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field5Letter").Transform(GrammarParsingResult.AsNext));
                // After a start Field5Letter: a list item outside Detect, or a dash to an anchored
                // ending or a Field5Letter ending.
                fnGetNonTerminal("more-Field5Letter").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Field5Letter-ending"));
            fnGetNonTerminal("more-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field5Letter").AsOptional(GrammarParsingResult.Empty));
            // Optional continuation, so a lone start letter is complete.
            fnGetNonTerminal("Field5Letter-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field5Letter-cont"));
            fnGetNonTerminal("Field5Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field6Letter-asc"));
                // Or descend to a Field6 start value after an X-Y-separator.
                fnGetNonTerminal("Field5Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field6Number-asc"));
                fnGetNonTerminal("Field5Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field4Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side some prefixes through a Field4 start value of either kind.
                fnGetNonTerminal("desc-some-from-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field4Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-some-from-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Letter"),
                     fnGetElement("start-Field4Letter-default"),
                     fnGetElement("X-Y-separator"));
                // Start-side all prefixes, reaching back to the start chapter.
                fnGetNonTerminal("desc-all-from-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Number"),
                   fnGetElement("start-Field4Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-all-from-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field4Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field4Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side plain prefixes, which the Field6 range rules build on.
                fnGetNonTerminal("desc-from-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field4Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field4Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Field5Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Field5Letter-default"),
                 fnGetElement("Field5Letter-default-cont"));
            fnGetNonTerminal("Field5Letter-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field5Letter").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field5Letter-default"),
                   fnGetElement("more-Field5Letter").AsOptional(GrammarParsingResult.Empty));
                // The two Field5Letter-range forms: a short prefix with list or range but no
                // descent, or a full prefix with the ascending form.
                fnGetNonTerminal("Field5Letter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field5Letter"),
                 fnGetElement("Field5Letter-asc"));
                fnGetNonTerminal("Field5Letter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Field6Letter is the last level, so its rules are simpler: no some or all prefixes
            // and no descent.
            fnGetNonTerminal("next-Field6Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field6Letter-range"));
            fnGetNonTerminal("next-Field6Letter").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field6Letter").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end Field6Letter, omitted under Detect.
                fnGetNonTerminal("more-Field6Letter-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Field6Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field6Letter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field6Letter-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field6Letter-ending-cont"));
            // The default ending continuation has only the plain alternative, as there is no lower
            // level to descend to.
            fnGetNonTerminal("Field6Letter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field5Letter-ending").AsOptional(GrammarParsingResult.Empty),
                                fnGetElement("end-Field5Letter-default"),
                                 fnGetElement("X-Y-separator"));
                // The only Field6 prefix kind is the plain one, through a Field5 end value of
                // either kind, with the chain free to begin at any higher level.
                fnGetNonTerminal("desc-from-Field6Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field5Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field5Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-from-Field6Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Field6Letter-default"),
                 fnGetElement("Field6Letter-default-ending-cont"));
            // Ascending end form: the end letter and optional list items.
            fnGetNonTerminal("Field6Letter-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            // Only two forms here: an anchored ending, or an optional prefix with the ascending
            // end form.
            fnGetNonTerminal("Field6Letter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field6Letter-ending").AsOptional(GrammarParsingResult.Empty),
             fnGetElement("Field6Letter-ending-asc"));
                fnGetNonTerminal("Field6Letter-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field6Letter").Transform(GrammarParsingResult.AsNext));
                // After a start Field6Letter: a list item outside Detect, or a dash to an anchored
                // or Field6Letter ending. Example: in "3:12.1.a.2.c-d" the c is tagged
                // start-field10 and the d end-field10.
                fnGetNonTerminal("more-Field6Letter").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Field6Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Field6Letter-ending"));
            fnGetNonTerminal("more-Field6Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field6Letter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field6Letter-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field6Letter-cont"));
            // The start continuation likewise has only the plain alternative.
            fnGetNonTerminal("Field6Letter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field5Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field5Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side plain prefixes through a Field5 start value of either kind.
                fnGetNonTerminal("desc-from-Field6Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field5Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field5Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Field6Letter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Field6Letter-default"),
                 fnGetElement("Field6Letter-default-cont"));
            fnGetNonTerminal("Field6Letter-asc").AddProduction(prod);


            prod = CreateProduction(fnGetElement("desc-from-Field6Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("Field6Letter-asc"));
            // Field6Letter-range has a single production: an optional plain prefix and the
            // ascending form; since the prefix chain may begin at any level, a reference naming
            // every level above fits here too.
            fnGetNonTerminal("Field6Letter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Field6Number mirrors Field6Letter with arabic values tagged field9: the same
            // plain-only prefixes and no descent.
            fnGetNonTerminal("next-Field6Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field6Number-range"));
            fnGetNonTerminal("next-Field6Number").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field6Number").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end Field6Number, omitted under Detect.
                fnGetNonTerminal("more-Field6Number-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Field6Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field6Number-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field6Number-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field6Number-ending-cont"));
            // No descent: only the plain ending continuation.
            fnGetNonTerminal("Field6Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field5Letter-ending").AsOptional(GrammarParsingResult.Empty),
                                fnGetElement("end-Field5Letter-default"),
                                 fnGetElement("X-Y-separator"));
                // Plain end prefixes through a Field5 end value of either kind, the same rules as
                // for Field6Letter ends.
                fnGetNonTerminal("desc-from-Field6Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field5Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field5Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-from-Field6Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Field6Number-default"),
                 fnGetElement("Field6Number-default-ending-cont"));
            fnGetNonTerminal("Field6Number-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Field6Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field6Number-ending").AsOptional(GrammarParsingResult.Empty),
             fnGetElement("Field6Number-ending-asc"));
                // An anchored ending, or an optional prefix with the ascending end form.
                fnGetNonTerminal("Field6Number-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field6Number").Transform(GrammarParsingResult.AsNext));
                // After a start Field6Number: a list item outside Detect, or a dash to an anchored
                // or Field6Number ending.
                fnGetNonTerminal("more-Field6Number").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Field6Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Field6Number-ending"));
            fnGetNonTerminal("more-Field6Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field6Number").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field6Number-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field6Number-cont"));
            fnGetNonTerminal("Field6Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field5Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field5Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side plain prefixes, the same as for Field6Letter.
                fnGetNonTerminal("desc-from-Field6Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field5Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field5Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Field6Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Field6Number-default"),
                 fnGetElement("Field6Number-default-cont"));
            fnGetNonTerminal("Field6Number-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field6Number").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("Field6Number-asc"));
            // A single production: an optional prefix and the ascending form.
            fnGetNonTerminal("Field6Number-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Field5Number has the full pattern of the letter levels, with arabic values tagged
            // field7.
            fnGetNonTerminal("next-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field5Number-range"));
            fnGetNonTerminal("next-Field5Number").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field5Number").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end Field5Number, omitted under Detect.
                fnGetNonTerminal("more-Field5Number-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field5Number-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field5Number-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field5Number-ending-cont"));
            fnGetNonTerminal("Field5Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field6Letter-ending-asc"));
                // Like Field5Letter, a Field5Number end can descend after an X-Y-separator to a
                // Field6 letter or number.
                fnGetNonTerminal("Field5Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field6Number-ending-asc"));
                fnGetNonTerminal("Field5Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Letter-ending").AsOptional(GrammarParsingResult.Empty),
                                fnGetElement("end-Field4Letter-default"),
                                 fnGetElement("X-Y-separator"));
                // Some prefixes through a Field4 end value, letter or number, each optionally
                // preceded by its own some prefix.
                fnGetNonTerminal("desc-some-from-Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field4Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-some-from-Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Letter-ending"),
             fnGetElement("end-Field4Letter-default"),
             fnGetElement("X-Y-separator"));
                // All prefixes, reaching back to the end chapter.
                fnGetNonTerminal("desc-all-from-Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Number-ending"),
            fnGetElement("end-Field4Number-default"),
            fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-all-from-Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field4Letter-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field4Letter-default"),
                    fnGetElement("X-Y-separator"));
                // Plain prefixes, which the Field6 plain end prefixes also use.
                fnGetNonTerminal("desc-from-Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field4Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field4Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-from-Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Field5Number-default"),
                 fnGetElement("Field5Number-default-ending-cont"));
            fnGetNonTerminal("Field5Number-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field5Number-ending").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("end-Field5Number-default"),
                   fnGetElement("more-Field5Number-ending").AsOptional(GrammarParsingResult.Empty));
                // Short form with optional list items, no descent.
                fnGetNonTerminal("Field5Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field5Number-ending"),
                 fnGetElement("Field5Number-ending-asc"));
                // Full form with the ascending end, which can descend.
                fnGetNonTerminal("Field5Number-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field5Number").Transform(GrammarParsingResult.AsNext));
                // After a start Field5Number: a list item outside Detect, or a dash to an anchored
                // or Field5Number ending.
                fnGetNonTerminal("more-Field5Number").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Field5Number-ending"));
            fnGetNonTerminal("more-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field5Number").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field5Number-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field5Number-cont"));
            fnGetNonTerminal("Field5Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field6Letter-asc"));
                // A start value may descend after an X-Y-separator to a Field6 start value, letter
                // or number.
                fnGetNonTerminal("Field5Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field6Number-asc"));
                fnGetNonTerminal("Field5Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field4Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side some prefixes through a Field4 start value of either kind.
                fnGetNonTerminal("desc-some-from-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field4Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-some-from-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Letter"),
                     fnGetElement("start-Field4Letter-default"),
                     fnGetElement("X-Y-separator"));
                // Start-side all prefixes, reaching back to the start chapter.
                fnGetNonTerminal("desc-all-from-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Number"),
                   fnGetElement("start-Field4Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-all-from-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field4Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field4Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side plain prefixes, used by the Field6 range rules.
                fnGetNonTerminal("desc-from-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field4Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field4Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Field5Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Field5Number-default"),
                 fnGetElement("Field5Number-default-cont"));
            fnGetNonTerminal("Field5Number-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field5Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field5Number-default"),
                   fnGetElement("more-Field5Number").AsOptional(GrammarParsingResult.Empty));
                // The two Field5Number-range forms, as for the letter levels; parse-level7 reads
                // ranges that start here.
                fnGetNonTerminal("Field5Number-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field5Number"),
                 fnGetElement("Field5Number-asc"));
                fnGetNonTerminal("Field5Number-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Field4Number repeats the pattern with arabic values tagged field5; its prefixes go
            // through Field3Letter or Field3Number and its descent reaches Field5.
            fnGetNonTerminal("next-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field4Number-range"));
            fnGetNonTerminal("next-Field4Number").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field4Number").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end Field4Number, omitted under Detect.
                fnGetNonTerminal("more-Field4Number-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field4Number-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field4Number-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field4Number-ending-cont"));
            fnGetNonTerminal("Field4Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field5Letter-ending-asc"));
                // End values may descend to Field5, letter or number.
                fnGetNonTerminal("Field4Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field5Number-ending-asc"));
                fnGetNonTerminal("Field4Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Letter-ending").AsOptional(GrammarParsingResult.Empty),
                                fnGetElement("end-Field3Letter-default"),
                                 fnGetElement("X-Y-separator"));
                // Some prefixes through a Field3 end value of either kind.
                fnGetNonTerminal("desc-some-from-Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field3Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-some-from-Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Letter-ending"),
             fnGetElement("end-Field3Letter-default"),
             fnGetElement("X-Y-separator"));
                // All prefixes, requiring the chain back to the end chapter.
                fnGetNonTerminal("desc-all-from-Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Number-ending"),
            fnGetElement("end-Field3Number-default"),
            fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-all-from-Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field3Letter-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field3Letter-default"),
                    fnGetElement("X-Y-separator"));
                // Plain prefixes, which the Field5 plain end prefixes use.
                fnGetNonTerminal("desc-from-Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field3Number-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-Field3Number-default"),
                    fnGetElement("X-Y-separator"));
                fnGetNonTerminal("desc-from-Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Field4Number-default"),
                 fnGetElement("Field4Number-default-ending-cont"));
            fnGetNonTerminal("Field4Number-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Number-ending").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("end-Field4Number-default"),
                   fnGetElement("more-Field4Number-ending").AsOptional(GrammarParsingResult.Empty));
                // Short form, no descent.
                fnGetNonTerminal("Field4Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Number-ending"),
                 fnGetElement("Field4Number-ending-asc"));
                // Full form with the ascending end.
                fnGetNonTerminal("Field4Number-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field4Number").Transform(GrammarParsingResult.AsNext));
                // After a start Field4Number: a list item outside Detect, or a dash to an anchored
                // or Field4Number ending.
                fnGetNonTerminal("more-Field4Number").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Field4Number-ending"));
            fnGetNonTerminal("more-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field4Number").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field4Number-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field4Number-cont"));
            fnGetNonTerminal("Field4Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field5Letter-asc"));
                // Start values may descend to Field5, letter or number.
                fnGetNonTerminal("Field4Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field5Number-asc"));
                fnGetNonTerminal("Field4Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field3Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side some prefixes through a Field3 start value of either kind.
                fnGetNonTerminal("desc-some-from-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field3Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-some-from-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Letter"),
                     fnGetElement("start-Field3Letter-default"),
                     fnGetElement("X-Y-separator"));
                // Start-side all prefixes, reaching back to the start chapter.
                fnGetNonTerminal("desc-all-from-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Number"),
                   fnGetElement("start-Field3Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-all-from-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field3Letter").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Field3Letter-default"),
                       fnGetElement("X-Y-separator"));
                // Start-side plain prefixes, with the chain free to begin at any level.
                fnGetNonTerminal("desc-from-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Field3Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field3Number-default"),
                   fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Field4Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Field4Number-default"),
                 fnGetElement("Field4Number-default-cont"));
            fnGetNonTerminal("Field4Number-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field4Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field4Number-default"),
                   fnGetElement("more-Field4Number").AsOptional(GrammarParsingResult.Empty));
                // The two Field4Number-range forms; parse-level5 reads ranges that start here.
                fnGetNonTerminal("Field4Number-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field4Number"),
                 fnGetElement("Field4Number-asc"));
                fnGetNonTerminal("Field4Number-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Field3Number, arabic values tagged field3, sits directly below the section, so its
            // prefixes name only the section and the chapter.
            fnGetNonTerminal("next-Field3Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field3Number-range"));
            fnGetNonTerminal("next-Field3Number").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field3Number").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end Field3Number, omitted under Detect.
                fnGetNonTerminal("more-Field3Number-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Field3Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field3Number-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field3Number-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field3Number-ending-cont"));
            fnGetNonTerminal("Field3Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field4Letter-ending-asc"));
                fnGetNonTerminal("Field3Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field4Number-ending-asc"));
                // End values may descend to Field4, letter or number.
                fnGetNonTerminal("Field3Number-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Section-default"),
                              fnGetElement("X-Y-separator"));
                // Some prefix: just the end section and a separator, as for Field3Letter.
                fnGetNonTerminal("desc-some-from-Field3Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section-ending"),
                                 fnGetElement("end-Section-default"),
                                 fnGetElement("X-Y-separator"));
                   // All prefix: end chapter, separator, end section, separator.
                   fnGetNonTerminal("desc-all-from-Field3Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section-ending").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("end-Section-default"),
                       fnGetElement("X-Y-separator"));
                // Plain prefix, with the chapter part optional.
                fnGetNonTerminal("desc-from-Field3Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Field3Number-default"),
                 fnGetElement("Field3Number-default-ending-cont"));
            fnGetNonTerminal("Field3Number-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Field3Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Number-ending").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("end-Field3Number-default"),
                   fnGetElement("more-Field3Number-ending").AsOptional(GrammarParsingResult.Empty));
                // Short form, no descent.
                fnGetNonTerminal("Field3Number-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Number-ending"),
                 fnGetElement("Field3Number-ending-asc"));
                // Full form with the ascending end.
                fnGetNonTerminal("Field3Number-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Field3Number").Transform(GrammarParsingResult.AsNext));
                // After a start Field3Number: a list item outside Detect, or a dash to an anchored
                // or Field3Number ending.
                fnGetNonTerminal("more-Field3Number").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Field3Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Field3Number-ending"));
            fnGetNonTerminal("more-Field3Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Field3Number").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Field3Number-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field3Number-cont"));
            fnGetNonTerminal("Field3Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field4Letter-asc"));
                fnGetNonTerminal("Field3Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field4Number-asc"));
                // Start values may descend to Field4, letter or number.
                fnGetNonTerminal("Field3Number-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Section-default"),
                                 fnGetElement("X-Y-separator"));
                // Start-side some prefix: the start section and a separator.
                fnGetNonTerminal("desc-some-from-Field3Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section"),
                                 fnGetElement("start-Section-default"),
                                 fnGetElement("X-Y-separator"));
                // Start-side all prefix, beginning at the start chapter.
                fnGetNonTerminal("desc-all-from-Field3Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section").AsOptional(GrammarParsingResult.Empty),
                       fnGetElement("start-Section-default"),
                       fnGetElement("X-Y-separator"));
            // Start-side plain prefix, with the chapter part optional.
            fnGetNonTerminal("desc-from-Field3Number").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Field3Number-default"),
                 fnGetElement("Field3Number-default-cont"));
            fnGetNonTerminal("Field3Number-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-some-from-Field3Number").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-Field3Number-default"),
                   fnGetElement("more-Field3Number").AsOptional(GrammarParsingResult.Empty));
                // Field3Number-range: a short form with an optional section prefix, or a full form
                // from the chapter that can descend. Example: "3:12.4-6" reaches Field3Number
                // through Section-asc and tags 4 start-field3 and 6 end-field3.
                fnGetNonTerminal("Field3Number-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-all-from-Field3Number"),
                 fnGetElement("Field3Number-asc"));
                fnGetNonTerminal("Field3Number-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Section-level list items may be an anchored reference or another Section-range.
            fnGetNonTerminal("next-Section").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Section-range"));
            fnGetNonTerminal("next-Section").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end section, omitted under Detect.
                fnGetNonTerminal("more-Section-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Section-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Section-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Section-ending-cont"));
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field3Letter-ending-asc"));
                // An end section may descend after an X-Y-separator to a Field3 end value, letter
                // or number.
                fnGetNonTerminal("Section-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field3Number-ending-asc"));
                fnGetNonTerminal("Section-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Chapter-default"),
                              fnGetElement("X-Y-separator"));
                // The only end prefix for a section is the end chapter and a separator; there are
                // no some or all variants at this level.
                fnGetNonTerminal("desc-from-Section-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Section-default"),
                 fnGetElement("Section-default-ending-cont"));
            fnGetNonTerminal("Section-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-ending"));
            // Three forms end a section range: an anchored ending, a bare end section with
            // optional list items, or an end chapter prefix with the ascending form.
            fnGetNonTerminal("Section-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Section-default"),
                  fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty));
                // A bare end section, e.g. the 15 in "3:12-15"; this form cannot descend.
                fnGetNonTerminal("Section-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section-ending"),
             fnGetElement("Section-ending-asc"));
                // Example: in "3:12-4:2" the dash leads here, the 4 is tagged end-field1 through
                // desc-from-Section-ending and the 2 end-field2.
                fnGetNonTerminal("Section-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
                // After a start section: a list item outside Detect, or a dash to an anchored
                // ending or a section ending.
                fnGetNonTerminal("more-Section").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Section").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Section-ending"));
            fnGetNonTerminal("more-Section").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Section-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Section-cont"));
            fnGetNonTerminal("Section-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field3Letter-asc"));
                // A start section may descend after an X-Y-separator to a Field3 start value,
                // letter or number.
                fnGetNonTerminal("Section-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Field3Number-asc"));
                fnGetNonTerminal("Section-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Chapter-default"),
                                 fnGetElement("X-Y-separator"));
                // The start-side prefix is the start chapter and a separator.
                fnGetNonTerminal("desc-from-Section").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Section-default"),
                 fnGetElement("Section-default-cont"));
            fnGetNonTerminal("Section-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Section-default"),
                        fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty));
                // A bare start section with optional continuations; this is how the 15 in "3:12,
                // 15" is read after the list separator, tagged start-field2.
                fnGetNonTerminal("Section-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-Section"),
                 fnGetElement("Section-asc"));
                // A section with its chapter prefix takes the ascending form and can descend;
                // parse-level2 reads ranges that start here.
                fnGetNonTerminal("Section-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XWord-Y-separator"),
                 fnGetElement("Section-ending-asc"));
            // A section-word ending is the word, optional whitespace and an ascending end section,
            // so the word must be followed by a number.
            fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Chapter-default"),
                              fnGetElement("X-YWord-separator"));
                // The chapter before a section word is joined by X-YWord-separator rather than
                // X-Y-separator.
                fnGetNonTerminal("desc-from-SectionWord-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("SectionWord-default"),
                 fnGetElement("SectionWord-default-ending-cont"));
            fnGetNonTerminal("SectionWord-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-SectionWord-ending").AsOptional(GrammarParsingResult.Empty),
                      fnGetElement("SectionWord-ending-asc"));
                // An optional chapter prefix followed by the word form; anchored-ending reaches
                // this through internal-anchored-ending.
                fnGetNonTerminal("SectionWord-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XWord-Y-separator"),
                 fnGetElement("Section-asc"));
            // On the start side the word must likewise be followed by an ascending start section,
            // so the word alone is not a complete reference.
            fnGetNonTerminal("SectionWord-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Chapter-default"),
                              fnGetElement("X-YWord-separator"));
                // The start-side chapter prefix for a section word, again using X-YWord-separator.
                fnGetNonTerminal("desc-from-SectionWord").AddProduction(prod);

            prod = CreateProduction(fnGetElement("SectionWord-default"),
                 fnGetElement("SectionWord-default-cont"));
            fnGetNonTerminal("SectionWord-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-SectionWord").AsOptional(GrammarParsingResult.Empty),
                      fnGetElement("SectionWord-asc"));
                // SectionWord-range: an optional chapter with its separator, then the word and the
                // section; parse-level1 and every deeper anchor set accept it.
                fnGetNonTerminal("SectionWord-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("anchored-range"));
            // Chapter-level list items may be an anchored reference or another Chapter-range.
            fnGetNonTerminal("next-Chapter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                // List continuation after an end chapter, omitted under Detect.
                fnGetNonTerminal("more-Chapter-ending").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Chapter-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Chapter-ending-cont"));
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Section-ending-asc"));
                // An end chapter may descend to an end section after an X-Y-separator.
                fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-YWord-separator"),
                    fnGetElement("SectionWord-ending-asc"));
                // Or to a section word after an X-YWord-separator.
                fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Chapter-default"),
                 fnGetElement("Chapter-default-ending-cont"));
            fnGetNonTerminal("Chapter-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Chapter-ending-asc"));
            // The chapter ending has only the ascending form; no higher level can prefix a
            // chapter.
            fnGetNonTerminal("Chapter-ending").AddProduction(prod);

            if (parseType != ParseType.Detect)
            {
                prod =
                    CreateProduction(fnGetElement("list-separator"),
                                     fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                // After a start chapter: a list item outside Detect, or a dash to an anchored
                // ending or a chapter ending.
                fnGetNonTerminal("more-Chapter").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Chapter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("range-separator"),
                 fnGetElement("Chapter-ending"));
            // Example: "3-5" tags 3 start-field1 and 5 end-field1, and "3-5:2" also gives the 2
            // end-field2 through the descent in Chapter-default-ending-cont.
            fnGetNonTerminal("more-Chapter").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Chapter-cont"));
            fnGetNonTerminal("Chapter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("Section-asc"));
                // A start chapter may descend to a section after an X-Y-separator.
                fnGetNonTerminal("Chapter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-YWord-separator"),
                 fnGetElement("SectionWord-asc"));
                // Or to a section word after an X-YWord-separator.
                fnGetNonTerminal("Chapter-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Chapter-default"),
                 fnGetElement("Chapter-default-cont"));
            fnGetNonTerminal("Chapter-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Chapter-asc"));
            // Chapter-range has just the ascending form, since no prefix can come before a
            // chapter.
            fnGetNonTerminal("Chapter-range").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-Y-separator"),
                 fnGetElement("Chapter-ending-asc"));
            // After a title, Title-Y-separator and an ascending end chapter are both required, so
            // a title alone does not end a range.
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-default"),
                 fnGetElement("Title-default-ending-cont"));
            fnGetNonTerminal("Title-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-ending-asc"));
            // Title-ending has one form, reached from anchored-ending through
            // external-anchored-ending.
            fnGetNonTerminal("Title-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-Y-separator"),
                 fnGetElement("Chapter-asc"));
            // On the start side a title is likewise followed by a separator and an ascending
            // chapter, so every level below the chapter can follow a title.
            fnGetNonTerminal("Title-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-default"),
                 fnGetElement("Title-default-cont"));
            fnGetNonTerminal("Title-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-asc"));
            // Title-range has one form; it is the external anchored range used by detect,
            // parse-data-type and every parse-level anchor set.
            fnGetNonTerminal("Title-range").AddProduction(prod);

            // This CreateProduction overload takes the parse type and further arguments and may
            // return null; the Chapter-range alternative of detect is added only when a production
            // comes back.
            if ((prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Chapter-range"))) != null)
            {
                fnGetNonTerminal("detect").AddProduction(prod);
            }

            prod = CreateProduction(fnGetElement("external-anchored-range"));
            // The titled form is an alternative of detect in every case.
            fnGetNonTerminal("detect").AddProduction(prod);

            prod = CreateProduction(fnGetElement("detect"));
            // parse-none simply uses detect.
            fnGetNonTerminal("parse-none").AddProduction(prod);

            prod = CreateProduction(fnGetElement("external-anchored-range"));
            // parse-data-type accepts a titled range or a plain Chapter-range, without the
            // conditional step used for detect.
            fnGetNonTerminal("parse-data-type").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(prod);

            prod = CreateProduction(fnGetElement("external-anchored-range"));
            // Level 0 anchors are titled ranges only, and parse-level0 offers nothing else.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level0-anchors"));
            // Anchor sets grow by level: level 1 adds section-word ranges to the level 0 set, and
            // each later level takes the previous set unchanged.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("SectionWord-range"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level1-anchors"));
            // Each parse-levelN accepts its anchor set or the range that starts at level N; for
            // level 1 that is Chapter-range, whose first value is tagged start-field1.
            fnGetNonTerminal("parse-level1").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("parse-level1").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level2").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Section-range"));
            // Level 2 starts at the section, tagged start-field2.
            fnGetNonTerminal("parse-level2").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level3").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field3Number-range"));
            // Level 3 starts at Field3Number, tagged start-field3.
            fnGetNonTerminal("parse-level3").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level4-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level4").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field3Letter-range"));
            // Level 4 starts at Field3Letter, tagged start-field4.
            fnGetNonTerminal("parse-level4").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level5-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level5-anchors"));
            fnGetNonTerminal("parse-level5").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field4Number-range"));
            // Level 5 starts at Field4Number, tagged start-field5.
            fnGetNonTerminal("parse-level5").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level5-anchors"));
            fnGetNonTerminal("parse-level6-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level6-anchors"));
            fnGetNonTerminal("parse-level6").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field4Letter-range"));
            // Level 6 starts at Field4Letter, tagged start-field6.
            fnGetNonTerminal("parse-level6").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level6-anchors"));
            fnGetNonTerminal("parse-level7-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level7-anchors"));
            fnGetNonTerminal("parse-level7").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field5Number-range"));
            // Level 7 starts at Field5Number, tagged start-field7.
            fnGetNonTerminal("parse-level7").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level7-anchors"));
            fnGetNonTerminal("parse-level8-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level8-anchors"));
            fnGetNonTerminal("parse-level8").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field5Letter-range"));
            // Level 8 starts at Field5Letter, tagged start-field8.
            fnGetNonTerminal("parse-level8").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level8-anchors"));
            fnGetNonTerminal("parse-level9-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level9-anchors"));
            fnGetNonTerminal("parse-level9").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field6Number-range"));
            // Level 9 starts at Field6Number, tagged start-field9.
            fnGetNonTerminal("parse-level9").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level9-anchors"));
            fnGetNonTerminal("parse-level10-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level10-anchors"));
            fnGetNonTerminal("parse-level10").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Field6Letter-range"));
            // Level 10 starts at Field6Letter, tagged start-field10, so level N lines up with the
            // N-th name of StartHierarchy.
            fnGetNonTerminal("parse-level10").AddProduction(prod);

            // The returned dictionary holds the terminals added at the top and every nonterminal
            // created by lookup.
            return dictElements;
        }
        #endregion
    }
}
