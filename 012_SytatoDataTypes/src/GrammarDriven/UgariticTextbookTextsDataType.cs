/*
 * Converts references between a dotted text form and an integer code list, and builds the grammar
 * used to recognise such references in running text. PointValuesFromStringData matches the text
 * with a static regex and writes codes. PointToStringData turns those codes back into text. Both
 * follow the same layout: values[0] tells a number-led reference from a letter-led one, and later
 * flag positions say whether the next code is printed as digits or as lowercase letters through
 * AlphabeticNumerals. GenerateGrammar fills one dictionary of named elements. Nonterminals are
 * created on first mention, so rules can refer to one another in any order, and the rules tag
 * parsed parts with the nine field names from StartHierarchy and EndHierarchy. Create constructs
 * an instance and initialises it.
 */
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





namespace Sytato.DataTypes.GrammarDriven
{

    /// <summary>
    /// Reference data type whose behaviour comes from the overrides below, layered on
    /// GrammarDrivenDataTypeBase. It keeps no instance state of its own beyond what the base
    /// constructor stores, so each member works only from its arguments and the shared static
    /// regex.
    /// </summary>
    public sealed class UgariticTextbookTextsDataType : GrammarDrivenDataTypeBase
    {

        #region Data Manipulation Methods

        /// <summary>
        /// Has two alternatives. The first is a number-led reference with up to four more
        /// dot-separated parts: the second, third and fourth are each lowercase letters or digits,
        /// and the last is digits only. The second is a letter-led reference with an optional dot
        /// and number. ExplicitCapture keeps only the named groups, so the unnamed parentheses
        /// merely group. IgnorePatternWhitespace lets the pattern span several lines with its tabs
        /// and newlines ignored. The a, b and c suffixes mark the numeric choice at the second,
        /// third and fourth part, so "12.3.4" fills segment2number, segment8anumber and
        /// segment8bnumber.
        /// </summary>
        static readonly Regex s_reUgariticTextbookTextsDataTypeReference = new Regex(
@"^
	((?'segment2number'[0-9]+)
	(\.((?'segment4letter'[a-z]+)|(?'segment8anumber'[0-9]+))
		(\.((?'segment6letter'[a-z]+)|(?'segment8bnumber'[0-9]+))
			(\.((?'segment8letter'[a-z]+)|(?'segment8cnumber'[0-9]+))
				(\.(?'segment9'[0-9]+))?)?)?)?)|
	((?'segment2letter'[a-z]+)
	(\.(?'segment3'[0-9]+))?)
	$",
RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        /// <summary>
        /// Rebuilds the dotted text from the codes that PointValuesFromStringData produces.
        /// values[0] picks the form: 0 prints values[1] as digits; any other value prints values[1]
        /// as lowercase letters, followed by "." and values[2]. In the number-led form, values[2],
        /// values[4] and values[6] act as flags that choose how the next code is printed.
        /// values[8], when present, is always printed as digits. With one code or none, nothing is
        /// appended and the result is an empty string.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            // Every branch below only appends to the builder, so a short code list yields the
            // prefix built so far; for example, [0, 12] gives "12".
            StringBuilder sb = new StringBuilder();
            // Count is read once, and every later index is guarded by a comparison with it, so a
            // short list never indexes past its end.
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nCount = values.Count;
            // A single code holds only the form flag and no printable part, so it is skipped.
            if (nCount > 1)
            {
                // Number-led branch. Trace for [0, 12, 0, 0, 0, 0, 0, 3, 4], the codes for
                // "12.3.4": "12" is written, then a dot because there are more than three codes.
                // values[2] is 0, so the plain-number branch prints values[7] as "3", and ".4"
                // follows from values[8].
                if (values[0] == 0)
                {
                    // The invariant culture keeps the digits free of any group separators or
                    // culture-specific symbols.
                    sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
                    // The dot is written as soon as there are more than three codes, before any
                    // branch decides which code follows, so the branches below rely on it already
                    // being there.
                    if (nCount > 3)
                    {
                        sb.Append(".");
                        // values[2] of 1 means the second part is letters. The parser puts that
                        // letter code either in values[3] (codes of 5 or more) or, leaving
                        // values[3] at 0, in values[7].
                        if (values[2] == 1)
                        {
                            // A non-zero values[3] is the letter code of the second part itself.
                            // Zero sends control to the else branch, which reads the letter from
                            // values[7] instead.
                            if (values[3] != 0)
                            {
                                // AlphabeticNumerals turns the code back into lowercase letters,
                                // the inverse of the ToInteger calls in PointValuesFromStringData.
                                sb.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
                                // A third part needs more than five codes. This one dot serves
                                // both the values[4] == 1 branch and the else-if branch below, so
                                // the else-if branch appends no dot of its own before values[7].
                                if (nCount > 5)
                                {
                                    sb.Append(".");
                                    // values[4] of 1 means the third part is letters stored in
                                    // values[5]. This matches codes such as [0, n, 1, L4, 1, L6,
                                    // ...], which the parser builds when both letter codes are 5
                                    // or more.
                                    if (values[4] == 1)
                                    {
                                        sb.Append(AlphabeticNumerals.ToLowerCaseString(values[5]));
                                        // The fourth part sits in values[7] behind its flag in
                                        // values[6], so it needs more than seven codes.
                                        if (nCount > 7)
                                        {
                                            sb.Append(".");
                                            // values[6] of 0 marks a numeric fourth part; any
                                            // other value prints values[7] as letters.
                                            if (values[6] == 0)
                                            {
                                                sb.Append(values[7].ToString(CultureInfo.InvariantCulture));
                                            }
                                            else
                                            {
                                                sb.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));
                                            }
                                            // A ninth code is the trailing number and is always
                                            // printed as digits after a dot.
                                            if (nCount > 8)
                                            {
                                                sb.Append(".");
                                                sb.Append(values[8].ToString(CultureInfo.InvariantCulture));
                                            }
                                        }
                                    }
                                    else if (nCount > 7)
                                    {
                                        // Reached when values[4] is not 1. With codes [0, n, 1,
                                        // L4, 0, 0, 0, m], values[6] is 0 and m prints as digits.
                                        // With [0, n, 1, L4, 0, 0, 1, L6], written for a
                                        // third-part letter code below 5, L6 prints as letters. In
                                        // both cases the dot appended above already separates the
                                        // part from the letters of the second part.
                                        if (values[6] == 0)
                                        {
                                            sb.Append(values[7].ToString(CultureInfo.InvariantCulture));
                                        }
                                        else
                                        {
                                            sb.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));
                                        }
                                        if (nCount > 8)
                                        {
                                            sb.Append(".");
                                            sb.Append(values[8].ToString(CultureInfo.InvariantCulture));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The letter code of the second part sits in values[7] here; the
                                // parser uses this layout when that code is below 5. Codes [0, n,
                                // 1, 0, 0, 0, 1, L, m] print as n, ".", the letters for L, then
                                // ".m". No dot is added before values[7] because the one written
                                // earlier already separates it.
                                if (nCount > 7)
                                {
                                    sb.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));
                                }
                                // values[8] is the optional number that follows the letters.
                                if (nCount > 8)
                                {
                                    sb.Append(".");
                                    sb.Append(values[8].ToString(CultureInfo.InvariantCulture));
                                }
                            }
                        }
                        else if (nCount > 7)
                        {
                            // values[2] other than 1 marks the layout with zeros at positions 2 to
                            // 6. The second part is then the number in values[7], and an optional
                            // third part is values[8].
                            sb.Append(values[7].ToString(CultureInfo.InvariantCulture));
                            if (nCount > 8)
                            {
                                sb.Append(".");
                                sb.Append(values[8].ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
                else
                {
                    // Letter-led form. values[1] becomes lowercase letters, and an optional
                    // values[2] follows as digits, so codes [1, L, 7] print as the letters for L
                    // followed by ".7".
                    sb.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
                    if (nCount > 2)
                    {
                        sb.Append(".");
                        sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        ///   Gets the values from the reference string data.
        ///   The returned values are the codes from the original reference data.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> lstValues = new List<int>();
            // The segment is converted to a string and matched once. The regex has two
            // alternatives, so the code tells which one applied by checking which named groups
            // succeeded.
            Match match = s_reUgariticTextbookTextsDataTypeReference.Match(segData.ToString());
            // A failed match throws FormatException whose message quotes segData.Owner rather than
            // the segment's own text.
            if (!match.Success)
            {
                throw new FormatException(
                    StringUtility.FormatInvariant(@"The string '{0}' has an invalid format.", segData.Owner));
            }
            // Number-led form. The list starts with flag 0 and the number, matching the values[0]
            // == 0 branch of PointToStringData. NumberStyles.None with the invariant culture
            // accepts plain digits only. A digit run too large for Int32 still makes Int32.Parse
            // throw OverflowException.
            if (match.Groups["segment2number"].Success)
            {
                lstValues.Add(0);
                lstValues.Add(Int32.Parse(
                    match.Groups["segment2number"].Value,
                    NumberStyles.None,
                    CultureInfo.InvariantCulture));
                // A letter second part is placed according to its AlphabeticNumerals code. A code
                // of 5 or more stays at values[3], with flag 1 at values[2]. A code below 5 goes
                // to values[7], behind the marker sequence 1, 0, 0, 0, 1.
                if (match.Groups["segment4letter"].Success)
                {
                    if (AlphabeticNumerals.ToInteger(
                            match.Groups["segment4letter"].Value) >= 5)
                    {
                        // The codes so far are [0, n, 1, L4]. PointToStringData prints L4 from
                        // values[3] because it is non-zero.
                        lstValues.Add(1);
                        lstValues.Add(AlphabeticNumerals.ToInteger(
                            match.Groups["segment4letter"].Value));
                        // A letter third part is placed by its code in the same way. A code of 5
                        // or more appends [1, L6], giving [0, n, 1, L4, 1, L6]. A code below 5
                        // appends [0, 0, 1, L6], so L6 lands at values[7] with values[6] set to 1.
                        if (match.Groups["segment6letter"].Success)
                        {
                            if (AlphabeticNumerals.ToInteger(
                                    match.Groups["segment6letter"].Value) >= 5)
                            {
                                lstValues.Add(1);
                                lstValues.Add(AlphabeticNumerals.ToInteger(
                                    match.Groups["segment6letter"].Value));
                                // A digit fourth part appends flag 0 and then the number, so
                                // values[6] is 0 and values[7] prints as digits.
                                if (match.Groups["segment8cnumber"].Success)
                                {
                                    lstValues.Add(0);
                                    lstValues.Add(Int32.Parse(
                                        match.Groups["segment8cnumber"].Value,
                                        NumberStyles.None,
                                        CultureInfo.InvariantCulture));
                                    // segment9 can match only when a fourth part exists, so on
                                    // this path it always lands at values[8].
                                    if (match.Groups["segment9"].Success)
                                    {
                                        lstValues.Add(Int32.Parse(
                                            match.Groups["segment9"].Value,
                                            NumberStyles.None,
                                            CultureInfo.InvariantCulture));
                                    }
                                }
                                // A letter fourth part appends flag 1 and then the letter code, so
                                // values[6] is 1 and values[7] prints as letters. The regex lets
                                // only one of segment8cnumber and segment8letter match, so at most
                                // one of these two blocks adds codes.
                                if (match.Groups["segment8letter"].Success)
                                {
                                    lstValues.Add(1);
                                    lstValues.Add(AlphabeticNumerals.ToInteger(
                                        match.Groups["segment8letter"].Value));
                                    if (match.Groups["segment9"].Success)
                                    {
                                        lstValues.Add(Int32.Parse(
                                            match.Groups["segment9"].Value,
                                            NumberStyles.None,
                                            CultureInfo.InvariantCulture));
                                    }
                                }
                            }
                            else
                            {
                                // Third-part letter code below 5. Positions 4 and 5 become zeros,
                                // and L6 goes to values[7] with flag 1 at values[6]. A fourth
                                // part, whether a number or a letter code, is appended without a
                                // flag at values[8].
                                lstValues.Add(0);
                                lstValues.Add(0);
                                lstValues.Add(1);
                                lstValues.Add(AlphabeticNumerals.ToInteger(
                                    match.Groups["segment6letter"].Value));
                                if (match.Groups["segment8cnumber"].Success)
                                {
                                    lstValues.Add(Int32.Parse(
                                        match.Groups["segment8cnumber"].Value,
                                        NumberStyles.None,
                                        CultureInfo.InvariantCulture));
                                }
                                if (match.Groups["segment8letter"].Success)
                                {
                                    lstValues.Add(AlphabeticNumerals.ToInteger(
                                        match.Groups["segment8letter"].Value));
                                }
                            }
                        }
                        else if (match.Groups["segment8bnumber"].Success)
                        {
                            // Numeric third part. Zeros fill positions 4 to 6, so the number lands
                            // at values[7], giving [0, n, 1, L4, 0, 0, 0, m]. PointToStringData
                            // prints this as n, the letters for L4, then m as digits, because
                            // values[4] is not 1 and values[6] is 0. A numeric fourth part follows
                            // at values[8].
                            lstValues.Add(0);
                            lstValues.Add(0);
                            lstValues.Add(0);
                            lstValues.Add(Int32.Parse(
                                match.Groups["segment8bnumber"].Value,
                                NumberStyles.None,
                                CultureInfo.InvariantCulture));
                            if (match.Groups["segment8cnumber"].Success)
                            {
                                lstValues.Add(Int32.Parse(
                                    match.Groups["segment8cnumber"].Value,
                                    NumberStyles.None,
                                    CultureInfo.InvariantCulture));
                                if (match.Groups["segment9"].Success)
                                {
                                    lstValues.Add(Int32.Parse(
                                        match.Groups["segment9"].Value,
                                        NumberStyles.None,
                                        CultureInfo.InvariantCulture));
                                }
                            }
                            // A letter fourth part after a numeric third appends the block 0, 0, 1
                            // and its code after the codes already in the list, then an optional
                            // trailing number.
                            if (match.Groups["segment8letter"].Success)
                            {
                                lstValues.Add(0);
                                lstValues.Add(0);
                                lstValues.Add(1);
                                lstValues.Add(AlphabeticNumerals.ToInteger(
                                    match.Groups["segment8letter"].Value));
                                if (match.Groups["segment9"].Success)
                                {
                                    lstValues.Add(Int32.Parse(
                                        match.Groups["segment9"].Value,
                                        NumberStyles.None,
                                        CultureInfo.InvariantCulture));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Second-part letter code below 5. The marker 1, 0, 0, 0, 1 sets values[2]
                        // to 1 and values[3] to 0, the combination that makes PointToStringData
                        // read the letter from values[7]. For a number n followed by letters with
                        // code L below 5, the result is [0, n, 1, 0, 0, 0, 1, L], which prints
                        // back as n, ".", then the letters for L.
                        lstValues.Add(1);
                        lstValues.Add(0);
                        lstValues.Add(0);
                        lstValues.Add(0);
                        lstValues.Add(1);
                        lstValues.Add(AlphabeticNumerals.ToInteger(
                            match.Groups["segment4letter"].Value));
                        // Only a numeric third part is picked up on this path. It is appended at
                        // values[8], which PointToStringData prints after a dot.
                        if (match.Groups["segment8bnumber"].Success)
                        {
                            lstValues.Add(Int32.Parse(
                                match.Groups["segment8bnumber"].Value,
                                NumberStyles.None,
                                CultureInfo.InvariantCulture));
                        }
                    }
                }
                else if (match.Groups["segment8anumber"].Success)
                {
                    // Numeric second part. Five zeros put it at values[7], giving [0, 12, 0, 0, 0,
                    // 0, 0, 3] for "12.3". values[2] being 0 sends PointToStringData to the branch
                    // that prints values[7] and values[8] as digits. A numeric third part follows
                    // at values[8], as in "12.3.4".
                    lstValues.Add(0);
                    lstValues.Add(0);
                    lstValues.Add(0);
                    lstValues.Add(0);
                    lstValues.Add(0);
                    lstValues.Add(Int32.Parse(
                        match.Groups["segment8anumber"].Value,
                        NumberStyles.None,
                        CultureInfo.InvariantCulture));
                    if (match.Groups["segment8bnumber"].Success)
                    {
                        lstValues.Add(Int32.Parse(
                            match.Groups["segment8bnumber"].Value,
                            NumberStyles.None,
                            CultureInfo.InvariantCulture));
                    }
                }
            }
            else if (match.Groups["segment2letter"].Success)
            {
                // Letter-led form: flag 1, the letter code, then an optional number. Letters
                // followed by ".7" give [1, L, 7]. PointToStringData prints any non-zero values[0]
                // in this form.
                lstValues.Add(1);
                lstValues.Add(AlphabeticNumerals.ToInteger(
                    match.Groups["segment2letter"].Value));
                if (match.Groups["segment3"].Success)
                {
                    lstValues.Add(Int32.Parse(
                        match.Groups["segment3"].Value,
                        NumberStyles.None,
                        CultureInfo.InvariantCulture));
                }
            }
            // After a successful match, either segment2number or segment2letter has succeeded, so
            // the returned array holds at least two codes.
            return lstValues.ToArray();
        }

        #endregion




        #region Tag and Hierarchy Definitions

        /// <summary>
        /// Lists the nine start field names in order; the grammar below tags parsed values with
        /// these names. The flag usage matches the code layout: start-field1 goes with 0 for an
        /// arabic start-field2 and with 1 for a letter start-field2, just as values[0] is 0 for
        /// number-led codes and 1 for letter-led ones. Each get returns a new array.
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
                };
            }
        }

        /// <summary>
        /// End-side counterparts of the start names, in the same order and count. The end-level
        /// rules tag the closing value of a range with these names.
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
                };
            }
        }

        #endregion




        /// <summary>
        /// Only passes the name to the base constructor. Initialize is not called here; Create does
        /// that.
        /// </summary>
        public UgariticTextbookTextsDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Constructs the type and runs Initialize before returning it as a DataType, so the caller
        /// receives an instance the base class has already set up.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            UgariticTextbookTextsDataType dataType = new UgariticTextbookTextsDataType(strName);
            dataType.Initialize();
            return dataType;
        }




        #region Grammar Definition

        /// <summary>
        /// Builds the grammar as a dictionary from names to production elements. Shared elements
        /// from the base class are registered first, then each nonterminal receives its
        /// alternatives through AddProduction. The comma and semicolon list alternatives, built
        /// with ValidateSequence and the next-* rules, are added only when parseType is not
        /// ParseType.None. CreateProduction overloads that take parseType may return null, so their
        /// results are added only when non-null.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Holds every named element. It is the dictionary this method returns, so nonterminals
            // created lazily through fnGetElement end up in the result.
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements =
                new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Looks a name up through GetOrAddValue, with a factory that creates a NonTerminal of
            // that name. This lets a rule refer to a nonterminal such as next-level3 before that
            // nonterminal has any productions, and every mention of a name resolves to the same
            // object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The same lookup, cast to NonTerminal so productions can be added. The as-cast gives
            // null for an element that is not a NonTerminal, so it is called only with names of
            // nonterminals defined in this method.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNTElement =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Base-class elements are registered under fixed names with Add before any lookup, so
            // fnGetElement finds them rather than creating empty nonterminals. Add throws if a
            // name is already present.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // A number written with a thousands comma: a terminal tested with [0-9]{1,2}, a comma,
            // and a terminal tested with [0-9]{3}. The production joins the original texts and
            // computes first * 1000 + third; "12", ",", "345" give 12 * 1000 + 345 = 12345. Each
            // digit terminal parses its text with Int32.Parse in the current culture.
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                        results => new GrammarParsingResult(results.Aggregate("", (str, result) => str + result.Original))
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = results[0].NumericValue * 1000 + results[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = Int32.Parse(str)
                            },
                            str => Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = Int32.Parse(str)
                            },
                            str => Regex.IsMatch(str, "[0-9]{3}"))));
                }));
            // Title words come from a title table through ValuesFromTitleTable, with the given
            // culture and parse type. datatype-name reads the name column and crazy-table reads
            // the description column.
            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
            dictElements.Add("crazy-table", ValuesFromTitleTable(culture, parseType, "crazy-table", "description"));

            // Reused for each production from the parseType overload of CreateProduction. That
            // overload can return null, so each result is checked before it is added.
            Production<string, GrammarParsingResult> production;

            // dash allows optional whitespace on both sides of any Unicode dash-punctuation
            // character (\p{Pd}), so a hyphen and an en dash are treated alike. period and colon
            // allow the same surrounding whitespace.
            fnGetNTElement("dash").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex("\\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("period").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Unlike the other separators, semicolon-ws and comma-ws require the ws element after
            // the mark instead of making it optional.
            fnGetNTElement("semicolon-ws").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")));
            fnGetNTElement("colon").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(":", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("comma-ws").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws")));
            // Level 3 is an arabic number tagged start-field3 or end-field3. It follows a
            // letter-led level 2B, mirroring the ".number" after the letters in the code layout.
            fnGetNTElement("start-level3").AddProduction(
                CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));
            fnGetNTElement("end-level3").AddProduction(
                CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));
            // Level 2B start: an upper-case or lower-case letter number tagged start-field2,
            // passed with the pair start-field1 = 1, the flag values[0] carries for letter-led
            // codes. Both letter cases feed the same nonterminal, so either case parses, while
            // PointToStringData writes lowercase.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNTElement("start-level2B").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNTElement("start-level2B").AddProduction(production);
            // End-side twin of the level 2B rules, passed with end-field1 = 1 and tagging
            // end-field2.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNTElement("end-level2B").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNTElement("end-level2B").AddProduction(production);
            // Level 9 is a plain arabic number tagged start-field9 or end-field9, the last
            // position in the hierarchy.
            fnGetNTElement("start-level9").AddProduction(
                CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field9"))));
            fnGetNTElement("end-level9").AddProduction(
                CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field9"))));
            // start-level8-spec is a letter number tagged start-field8, passed with start-field3 =
            // 1. start-level8 then offers it with start-field7 = 1, or offers an arabic number
            // with start-field7 = 0. This is the same 1-for-letters, 0-for-digits flag that
            // values[6] holds before values[7].
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field8")));
            if (production != null)
                fnGetNTElement("start-level8-spec").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field8")));
            if (production != null)
                fnGetNTElement("start-level8-spec").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field7", 1) },
                fnGetElement("start-level8-spec"));
            if (production != null)
                fnGetNTElement("start-level8").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field7", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field8")));
            if (production != null)
                fnGetNTElement("start-level8").AddProduction(production);
            // End-side twin of the level 8 rules, using end-field3, end-field7 and end-field8.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 1) },
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field8")));
            if (production != null)
                fnGetNTElement("end-level8-spec").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 1) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field8")));
            if (production != null)
                fnGetNTElement("end-level8-spec").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field7", 1) },
                fnGetElement("end-level8-spec"));
            if (production != null)
                fnGetNTElement("end-level8").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field7", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field8")));
            if (production != null)
                fnGetNTElement("end-level8").AddProduction(production);
            // start-field6czy tags a crazy-table entry as start-field6. start-level6czy accepts it
            // bare or inside parentheses, both passed with start-field5 = 1, so the bracketed and
            // unbracketed forms set the same field.
            fnGetNTElement("start-field6czy").AddProduction(
                CreateProduction(
                    fnGetElement("crazy-table").Transform(GrammarParsingResult.AsField("start-field6"))));
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field5", 1) },
                fnGetElement("start-field6czy"));
            if (production != null)
                fnGetNTElement("start-level6czy").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field5", 1) },
                MatchString("(", culture, parseType),
                fnGetElement("start-field6czy"),
                MatchString(")", culture, parseType));
            if (production != null)
                fnGetNTElement("start-level6czy").AddProduction(production);
            // End-side twin of the level 6 rules, tagging end-field6 and passing end-field5 = 1.
            fnGetNTElement("end-field6czy").AddProduction(
                CreateProduction(
                    fnGetElement("crazy-table").Transform(GrammarParsingResult.AsField("end-field6"))));
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field5", 1) },
                fnGetElement("end-field6czy"));
            if (production != null)
                fnGetNTElement("end-level6czy").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field5", 1) },
                MatchString("(", culture, parseType),
                fnGetElement("end-field6czy"),
                MatchString(")", culture, parseType));
            if (production != null)
                fnGetNTElement("end-level6czy").AddProduction(production);
            // Level 4 follows the same pattern as level 6: a crazy-table entry tagged
            // start-field4, bare or in parentheses, passed with start-field3 = 1.
            fnGetNTElement("start-field4czy").AddProduction(
                CreateProduction(
                    fnGetElement("crazy-table").Transform(GrammarParsingResult.AsField("start-field4"))));
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 1) },
                fnGetElement("start-field4czy"));
            if (production != null)
                fnGetNTElement("start-level4czy").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field3", 1) },
                MatchString("(", culture, parseType),
                fnGetElement("start-field4czy"),
                MatchString(")", culture, parseType));
            if (production != null)
                fnGetNTElement("start-level4czy").AddProduction(production);
            fnGetNTElement("end-field4czy").AddProduction(
                CreateProduction(
                    fnGetElement("crazy-table").Transform(GrammarParsingResult.AsField("end-field4"))));
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 1) },
                fnGetElement("end-field4czy"));
            if (production != null)
                fnGetNTElement("end-level4czy").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field3", 1) },
                MatchString("(", culture, parseType),
                fnGetElement("end-field4czy"),
                MatchString(")", culture, parseType));
            if (production != null)
                fnGetNTElement("end-level4czy").AddProduction(production);
            // Level 2A is an arabic number tagged start-field2 or end-field2 with field1 = 0,
            // matching values[0] = 0 in number-led codes.
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNTElement("start-level2A").AddProduction(production);
            production = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNTElement("end-level2A").AddProduction(production);
            // The title is the datatype-name element alone. title-range and title-ending place it
            // in front of a level 2 part.
            fnGetNTElement("title").AddProduction(
                CreateProduction(
                    fnGetElement("datatype-name")));
            // A list separator is a comma or a semicolon, each followed by whitespace. The list
            // alternatives of every level use it between items.
            fnGetNTElement("list-sep").AddProduction(
                CreateProduction(
                    fnGetElement("comma-ws")));
            fnGetNTElement("list-sep").AddProduction(
                CreateProduction(
                    fnGetElement("semicolon-ws")));
            // Between levels 2B and 3, between levels 8 and 9, and between level 2A and level 8,
            // either a period or a colon is accepted.
            fnGetNTElement("level2B-level3-sep").AddProduction(
                CreateProduction(
                    fnGetElement("period")));
            fnGetNTElement("level2B-level3-sep").AddProduction(
                CreateProduction(
                    fnGetElement("colon")));
            fnGetNTElement("level8-level9-sep").AddProduction(
                CreateProduction(
                    fnGetElement("period")));
            fnGetNTElement("level8-level9-sep").AddProduction(
                CreateProduction(
                    fnGetElement("colon")));
            // The separators into and between the table-based levels 4 and 6 are optional
            // whitespace, an optional colon and optional whitespace. Because every piece is
            // optional, they can match nothing, so adjacent entries need no punctuation between
            // them.
            fnGetNTElement("level6czy-level8-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("colon").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("level4czy-level8-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("colon").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("level4czy-level6czy-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("colon").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Level 2A to level 8 needs a period or colon, while level 2A to level 4 uses the
            // separator below, which can be empty.
            fnGetNTElement("level2A-level8-sep").AddProduction(
                CreateProduction(
                    fnGetElement("period")));
            fnGetNTElement("level2A-level8-sep").AddProduction(
                CreateProduction(
                    fnGetElement("colon")));
            fnGetNTElement("level2A-level4czy-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("colon").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // A title and its level 2 part are separated only by the ws element.
            fnGetNTElement("title-level2B-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws")));
            fnGetNTElement("title-level2A-sep").AddProduction(
                CreateProduction(
                    fnGetElement("ws")));
            // anchored-ending and anchored-range wrap the title forms, so an item after a list
            // separator, or the end of a range, may start again with a title instead of continuing
            // at the current level.
            fnGetNTElement("anchored-ending").AddProduction(
                CreateProduction(
                    fnGetElement("title-ending")));
            fnGetNTElement("anchored-range").AddProduction(
                CreateProduction(
                    fnGetElement("title-range")));
            // next-level3 is the item after a separator in a level 3 list: either another level 3
            // range or a full title range.
            fnGetNTElement("next-level3").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("next-level3").AddProduction(
                CreateProduction(
                    fnGetElement("level3-range")));
            // List alternative for the end of a level 3 range: an end value, list-sep, then the
            // next item transformed by AsNext, with ValidateSequence applied before and after the
            // join. It is added only for parse types other than None, so with ParseType.None a
            // level 3 end never continues into a list.
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level3-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-level3")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            // Plain alternative: the end value alone, added after the list form.
            fnGetNTElement("level3-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level3")));
            // The end of a level 3 range is either a title form, or an optional level 2B end and
            // separator followed by the level 3 end. The end may therefore repeat the level 2B
            // part or leave it out.
            fnGetNTElement("level3-ending").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-ending")));
            fnGetNTElement("level3-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level2B-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("level3-ending-asc")));
            if (parseType != ParseType.None)
            {
                // The same list alternative on the start side of level 3.
                fnGetNTElement("level3-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-level3")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            // A level 3 start, optionally followed by a dash and a level 3 ending, which turns it
            // into a range.
            fnGetNTElement("level3-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level3"),
                    fnGetElement("dash")
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending"))
                        .AsOptional(GrammarParsingResult.Empty)));
            // A level 3 range may be preceded by a level 2B start and its separator. ValidateRange
            // runs on the optional prefix and again after the level 3 part is joined.
            fnGetNTElement("level3-range").AddProduction(
                CreateProduction(
                    fnGetElement("level2B-desc").AsOptional(GrammarParsingResult.Empty)
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-asc"))
                        .Validate(ValidateRange)));
            // Level 2B mirrors level 3 one level up, and the other levels reuse this naming. next-
            // is the item after a separator; -ending-desc is an end value plus separator;
            // -ending-asc and -ending close a range; -desc is start context; -cont is what follows
            // a start; -asc is an item; -range is the validated item.
            fnGetNTElement("next-level2B").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("next-level2B").AddProduction(
                CreateProduction(
                    fnGetElement("level2B-range")));
            // An end value followed by the period or colon separator, used as an optional prefix
            // before a deeper end value.
            fnGetNTElement("level2B-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level2B"),
                    fnGetElement("level2B-level3-sep")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level2B-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-level2B")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2B").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            // A level 2B end, optionally continued by its separator and a level 3 end.
            fnGetNTElement("level2B-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level2B"),
                    fnGetElement("level2B-level3-sep")
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("level2B-ending").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-ending")));
            fnGetNTElement("level2B-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level2B-ending-asc")));
            // level2B-desc is a start value plus separator. It serves as the optional context
            // before a level 3 range.
            fnGetNTElement("level2B-desc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level2B"),
                    fnGetElement("level2B-level3-sep")));
            // After a level 2B start, a dash and a 2B ending form a range at this level, or the
            // separator and a level 3 part descend one level.
            fnGetNTElement("level2B-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("level2B-ending")));
            fnGetNTElement("level2B-cont").AddProduction(
                CreateProduction(
                    fnGetElement("level2B-level3-sep"),
                    fnGetElement("level3-asc")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level2B-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-level2B")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2B").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            // The level 2B start with its continuation optional, so a bare letter reference is a
            // complete 2B item.
            fnGetNTElement("level2B-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level2B"),
                    fnGetElement("level2B-cont").AsOptional(GrammarParsingResult.Empty)));
            // level2B-range is level2B-asc wrapped in ValidateRange; the parse rule uses it as a
            // top-level entry.
            fnGetNTElement("level2B-range").AddProduction(
                CreateProduction(
                    fnGetElement("level2B-asc")
                        .Validate(ValidateRange)
                        .Validate(ValidateRange)));
            // Level 9 repeats the level 3 shape under level 8: list forms built on next-level9, an
            // ending that may repeat the level 8 part, and a range with an optional level 8
            // prefix.
            fnGetNTElement("next-level9").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("next-level9").AddProduction(
                CreateProduction(
                    fnGetElement("level9-range")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level9-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-level9")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level9").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level9-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level9")));
            fnGetNTElement("level9-ending").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-ending")));
            fnGetNTElement("level9-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level8-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("level9-ending-asc")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level9-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-level9")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level9").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level9-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level9"),
                    fnGetElement("dash")
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level9-ending"))
                        .AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("level9-range").AddProduction(
                CreateProduction(
                    fnGetElement("level8-desc").AsOptional(GrammarParsingResult.Empty)
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level9-asc"))
                        .Validate(ValidateRange)));
            fnGetNTElement("next-level8").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("next-level8").AddProduction(
                CreateProduction(
                    fnGetElement("level8-range")));
            // The -all forms require the parent part, while the plain -desc forms below make it
            // optional. Each comes in three versions, one for each possible parent of level 8:
            // level 2A, level 4 or level 6.
            fnGetNTElement("level8-ending-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc"),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-ending-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-ending-desc"),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-ending-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-ending-desc"),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep")));
            // Optional-parent forms of the level 8 end prefix. With the parent absent, all three
            // reduce to an end value plus separator.
            fnGetNTElement("level8-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level8-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-level8")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level8-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep")
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level9-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("level8-ending").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-ending")));
            // List forms of the level 8 ending, one per parent kind. Each has the parent part
            // optional and ValidateSequence around the whole, and each is added only when
            // parseType is not None.
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level8-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("level2A-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level8"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level8-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("level4czy-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level8"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level8-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("level6czy-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level8"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            // These ending forms run from a required parent end through level 8 to a level 9 end.
            // They alternate with forms that stop at level 8 and make the parent optional.
            fnGetNTElement("level8-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc-all"),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep"),
                    fnGetElement("level9-ending-asc")));
            fnGetNTElement("level8-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level8")));
            fnGetNTElement("level8-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-ending-desc-all"),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep"),
                    fnGetElement("level9-ending-asc")));
            fnGetNTElement("level8-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level8")));
            fnGetNTElement("level8-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-ending-desc-all"),
                    fnGetElement("end-level8"),
                    fnGetElement("level8-level9-sep"),
                    fnGetElement("level9-ending-asc")));
            fnGetNTElement("level8-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level8")));
            // Start-side descent prefixes for level 9: a parent part, a level 8 start and the
            // level 8 to 9 separator, in required (-all) and optional versions.
            fnGetNTElement("level8-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc-all"),
                    fnGetElement("start-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-desc-all"),
                    fnGetElement("start-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-desc-all"),
                    fnGetElement("start-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level8"),
                    fnGetElement("level8-level9-sep")));
            fnGetNTElement("level8-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level8"),
                    fnGetElement("level8-level9-sep")));
            // After a level 8 start, a dash and an ending close a range, or the separator leads to
            // a level 9 part.
            fnGetNTElement("level8-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("level8-ending")));
            fnGetNTElement("level8-cont").AddProduction(
                CreateProduction(
                    fnGetElement("level8-level9-sep"),
                    fnGetElement("level9-asc")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level8-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-level8")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            // A plain level 8 item: a start with its continuation optional.
            fnGetNTElement("level8-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level8"),
                    fnGetElement("level8-cont").AsOptional(GrammarParsingResult.Empty)));
            // The range alternatives with a required parent use level8-cont, so something must
            // follow the parent and the start.
            fnGetNTElement("level8-range").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc-all")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level8"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-cont"))
                        .Validate(ValidateRange)));
            fnGetNTElement("level8-range").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-desc-all")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level8"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-cont"))
                        .Validate(ValidateRange)));
            fnGetNTElement("level8-range").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-desc-all")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level8"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-cont"))
                        .Validate(ValidateRange)));
            // Parent-optional list and range forms for level 8. The list form is guarded by
            // parseType; the dash range is always added and is checked with ValidateRange.
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level8-range").AddProduction(
                    CreateProduction(
                        fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level8")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level8-range").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level8")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash")
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending"))
                            .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level8-range").AddProduction(
                    CreateProduction(
                        fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level8")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level8-range").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level8")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash")
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending"))
                            .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level8-range").AddProduction(
                    CreateProduction(
                        fnGetElement("level6czy-desc").AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level8")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level8-range").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level8")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash")
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending"))
                            .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            // Level 6 follows the level 8 pattern, with level 4 as its only parent and level 8 as
            // its child through level6czy-level8-sep.
            fnGetNTElement("next-level6czy").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("next-level6czy").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-range")));
            // A required level 4 end, then a level 6 end and the separator into level 8. It is
            // used where a level 6 ending continues down to level 8.
            fnGetNTElement("level6czy-ending-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-ending-desc"),
                    fnGetElement("end-level6czy"),
                    fnGetElement("level6czy-level8-sep")));
            fnGetNTElement("level6czy-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level6czy"),
                    fnGetElement("level6czy-level8-sep")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level6czy-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-level6czy")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level6czy").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level6czy-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level6czy"),
                    fnGetElement("level6czy-level8-sep")
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("level6czy-ending").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-ending")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level6czy-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("level4czy-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level6czy"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level6czy").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level6czy-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-ending-desc-all"),
                    fnGetElement("end-level6czy"),
                    fnGetElement("level6czy-level8-sep"),
                    fnGetElement("level8-ending-asc")));
            fnGetNTElement("level6czy-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level6czy")));
            // Level 6 start context with a required level 4 prefix; the next rule makes that
            // prefix optional.
            fnGetNTElement("level6czy-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-desc"),
                    fnGetElement("start-level6czy"),
                    fnGetElement("level6czy-level8-sep")));
            fnGetNTElement("level6czy-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level6czy"),
                    fnGetElement("level6czy-level8-sep")));
            // After a level 6 start, a dash and an ending form a range, or the separator leads
            // into a level 8 item.
            fnGetNTElement("level6czy-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("level6czy-ending")));
            fnGetNTElement("level6czy-cont").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-level8-sep"),
                    fnGetElement("level8-asc")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level6czy-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-level6czy")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level6czy").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level6czy-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level6czy"),
                    fnGetElement("level6czy-cont").AsOptional(GrammarParsingResult.Empty)));
            // A level 6 range either requires the level 4 prefix and a continuation, or takes an
            // optional level 4 prefix with a list or dash form.
            fnGetNTElement("level6czy-range").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-desc-all")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level6czy"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level6czy-cont"))
                        .Validate(ValidateRange)));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level6czy-range").AddProduction(
                    CreateProduction(
                        fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level6czy")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level6czy").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level6czy-range").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level6czy")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash")
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level6czy-ending"))
                            .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            // Level 4 has two children: level 8 through level4czy-level8-sep and level 6 through
            // level4czy-level6czy-sep. Its desc, ending-desc, ending-asc and cont rules therefore
            // come in pairs, one per child.
            fnGetNTElement("next-level4czy").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("next-level4czy").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-range")));
            // Both level 4 end prefixes require a level 2A end first and differ only in the
            // separator after the level 4 end.
            fnGetNTElement("level4czy-ending-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc"),
                    fnGetElement("end-level4czy"),
                    fnGetElement("level4czy-level8-sep")));
            fnGetNTElement("level4czy-ending-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc"),
                    fnGetElement("end-level4czy"),
                    fnGetElement("level4czy-level6czy-sep")));
            fnGetNTElement("level4czy-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level4czy"),
                    fnGetElement("level4czy-level8-sep")));
            fnGetNTElement("level4czy-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-level4czy"),
                    fnGetElement("level4czy-level6czy-sep")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level4czy-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-level4czy")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level4czy").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level4czy-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level4czy"),
                    fnGetElement("level4czy-level8-sep")
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            // A level 4 end may continue toward a level 6 end; the level 8 path above allows the
            // same.
            fnGetNTElement("level4czy-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level4czy"),
                    fnGetElement("level4czy-level6czy-sep")
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level6czy-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("level4czy-ending").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-ending")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level4czy-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("level2A-ending-desc")
                            .AsOptional(GrammarParsingResult.Empty)
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level4czy"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level4czy").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            // Besides the title and list forms, a level 4 ending may repeat the level 2A part
            // before the level 4 ending, or be a bare level 4 end.
            fnGetNTElement("level4czy-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-desc"),
                    fnGetElement("level4czy-ending-asc")));
            fnGetNTElement("level4czy-ending").AddProduction(
                CreateProduction(
                    fnGetElement("end-level4czy")));
            // Start context for descending below level 4: a required level 2A start, a level 4
            // start and one of the two child separators.
            fnGetNTElement("level4czy-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc"),
                    fnGetElement("start-level4czy"),
                    fnGetElement("level4czy-level8-sep")));
            fnGetNTElement("level4czy-desc-all").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc"),
                    fnGetElement("start-level4czy"),
                    fnGetElement("level4czy-level6czy-sep")));
            fnGetNTElement("level4czy-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level4czy"),
                    fnGetElement("level4czy-level8-sep")));
            fnGetNTElement("level4czy-desc").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level4czy"),
                    fnGetElement("level4czy-level6czy-sep")));
            // After a level 4 start, a dash and an ending form a range, or a separator leads into
            // level 8 or level 6.
            fnGetNTElement("level4czy-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("level4czy-ending")));
            fnGetNTElement("level4czy-cont").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-level8-sep"),
                    fnGetElement("level8-asc")));
            fnGetNTElement("level4czy-cont").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-level6czy-sep"),
                    fnGetElement("level6czy-asc")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level4czy-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-level4czy")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level4czy").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level4czy-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level4czy"),
                    fnGetElement("level4czy-cont").AsOptional(GrammarParsingResult.Empty)));
            // The first range form requires the level 2A prefix; the later forms make it optional.
            fnGetNTElement("level4czy-range").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level4czy-asc"))
                        .Validate(ValidateRange)));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level4czy-range").AddProduction(
                    CreateProduction(
                        fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-level4czy")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level4czy").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level4czy-range").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-level4czy")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash")
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level4czy-ending"))
                            .AsOptional(GrammarParsingResult.Empty))
                        .Validate(ValidateRange)));
            // Level 2A is the top level of number-led references. Its children are level 8, after
            // a period or colon, and level 4, after a separator that can be empty.
            fnGetNTElement("next-level2A").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("next-level2A").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-range")));
            // A level 2A end followed by either child separator, used as an optional prefix in
            // deeper endings.
            fnGetNTElement("level2A-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level2A"),
                    fnGetElement("level2A-level8-sep")));
            fnGetNTElement("level2A-ending-desc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level2A"),
                    fnGetElement("level2A-level4czy-sep")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level2A-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-level2A")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2A").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            // A level 2A end followed by the level 8 separator requires a level 8 end. On the
            // level 4 path, both the separator and the level 4 end are optional.
            fnGetNTElement("level2A-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level2A"),
                    fnGetElement("level2A-level8-sep"),
                    fnGetElement("level8-ending-asc")));
            fnGetNTElement("level2A-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-level2A"),
                    fnGetElement("level2A-level4czy-sep")
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level4czy-ending-asc"))
                        .AsOptional(GrammarParsingResult.Empty)));
            fnGetNTElement("level2A-ending").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-ending")));
            fnGetNTElement("level2A-ending").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-ending-asc")));
            // Start context with a level 2A start and either child separator.
            fnGetNTElement("level2A-desc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level2A"),
                    fnGetElement("level2A-level8-sep")));
            fnGetNTElement("level2A-desc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level2A"),
                    fnGetElement("level2A-level4czy-sep")));
            // After a level 2A start, a dash and an ending form a range, or a separator leads into
            // level 8 or level 4.
            fnGetNTElement("level2A-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("level2A-ending")));
            fnGetNTElement("level2A-cont").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-level8-sep"),
                    fnGetElement("level8-asc")));
            fnGetNTElement("level2A-cont").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-level4czy-sep"),
                    fnGetElement("level4czy-asc")));
            if (parseType != ParseType.None)
            {
                fnGetNTElement("level2A-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-level2A")
                            .Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2A").Transform(GrammarParsingResult.AsNext))
                            .Validate(ValidateSequence)));
            }
            fnGetNTElement("level2A-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-level2A"),
                    fnGetElement("level2A-cont").AsOptional(GrammarParsingResult.Empty)));
            // level2A-range is the level 2A item wrapped in ValidateRange; the parse rule uses it
            // as an entry.
            fnGetNTElement("level2A-range").AddProduction(
                CreateProduction(
                    fnGetElement("level2A-asc")
                        .Validate(ValidateRange)
                        .Validate(ValidateRange)));
            // Title forms: the title, whitespace, then a level 2B or level 2A part. title-ending
            // uses the end-side ending-asc rules.
            fnGetNTElement("title-ending").AddProduction(
                CreateProduction(
                    fnGetElement("title"),
                    fnGetElement("title-level2B-sep"),
                    fnGetElement("level2B-ending-asc")));
            // title-range uses the start-side asc rules and is wrapped in ValidateRange, like the
            // other range rules.
            fnGetNTElement("title-range").AddProduction(
                CreateProduction(
                    fnGetElement("title")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level2B-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2B-asc"))
                        .Validate(ValidateRange)));
            fnGetNTElement("title-ending").AddProduction(
                CreateProduction(
                    fnGetElement("title"),
                    fnGetElement("title-level2A-sep"),
                    fnGetElement("level2A-ending-asc")));
            fnGetNTElement("title-range").AddProduction(
                CreateProduction(
                    fnGetElement("title")
                        .Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level2A-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2A-asc"))
                        .Validate(ValidateRange)));
            // detect accepts only title-range, so detection needs the datatype name in front,
            // whereas parse also accepts bare references.
            fnGetNTElement("detect").AddProduction(
                CreateProduction(
                    fnGetElement("title-range")));
            // parse offers level 2B and level 2A ranges through the parseType overload, with 60
            // for both numeric arguments. Each is added only if that call returns a production,
            // and title-range is always offered.
            production = CreateProduction(
                parseType,
                60,
                60,
                null,
                fnGetElement("level2B-range"));
            if (production != null)
                fnGetNTElement("parse").AddProduction(production);
            production = CreateProduction(
                parseType,
                60,
                60,
                null,
                fnGetElement("level2A-range"));
            if (production != null)
                fnGetNTElement("parse").AddProduction(production);
            fnGetNTElement("parse").AddProduction(
                CreateProduction(
                    fnGetElement("title-range")));
            // Each parse-levelN rule accepts either a title range or a range that starts at that
            // level. parse-level2 defers to parse, which covers both level 2 forms.
            fnGetNTElement("parse-level2").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("parse-level2").AddProduction(
                CreateProduction(
                    fnGetElement("parse")));
            fnGetNTElement("parse-level3").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("parse-level3").AddProduction(
                CreateProduction(
                    fnGetElement("level3-range")));
            fnGetNTElement("parse-level4").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("parse-level4").AddProduction(
                CreateProduction(
                    fnGetElement("level4czy-range")));
            fnGetNTElement("parse-level6").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("parse-level6").AddProduction(
                CreateProduction(
                    fnGetElement("level6czy-range")));
            fnGetNTElement("parse-level8").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("parse-level8").AddProduction(
                CreateProduction(
                    fnGetElement("level8-range")));
            fnGetNTElement("parse-level9").AddProduction(
                CreateProduction(
                    fnGetElement("anchored-range")));
            fnGetNTElement("parse-level9").AddProduction(
                CreateProduction(
                    fnGetElement("level9-range")));
            // parse-data-type goes through parse-none to parse, so it accepts the same inputs as
            // parse.
            fnGetNTElement("parse-none").AddProduction(
                CreateProduction(
                    fnGetElement("parse")));
            fnGetNTElement("parse-data-type").AddProduction(
                CreateProduction(
                    fnGetElement("parse-none")));

            // The returned dictionary holds the base elements, long-arabic, the two title tables
            // and every nonterminal named above, including those only ever reached through
            // fnGetElement.
            return dictElements;
        }

        #endregion

    }

}
