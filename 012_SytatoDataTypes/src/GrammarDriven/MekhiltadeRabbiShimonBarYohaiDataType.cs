/*
 * Defines a reference data type whose points have up to four levels: three numbers and a fourth
 * level stored as lowercase letters. PointToStringData and PointValuesFromStringData convert
 * between a point's value list and a dotted storage string such as "12.3.4", using the static
 * regex for parsing. GenerateGrammar builds, for one culture and parse type, a dictionary of named
 * grammar elements. These run from separators and titled fields up through single points, ranges,
 * semicolon-separated sequences and the entry nonterminals. DeterminePointRenderCase appends to
 * the base render case a suffix chosen from the range the first value falls in, and Create
 * constructs and initializes an instance.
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
    /// Sealed subclass of GrammarDrivenDataTypeBase. All of its behaviour comes from the overrides
    /// below plus the static Create factory; it keeps no instance fields of its own.
    /// </summary>
    public sealed class MekhiltadeRabbiShimonBarYohaiDataType : GrammarDrivenDataTypeBase
    {        
        /// <summary>
        /// Takes the base class's render case for the point and appends a suffix chosen only by the
        /// first value. The second to fourth values never affect the suffix.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // The base result becomes a prefix, and the suffix is appended directly after it with
            // no separator.
            var sb = new StringBuilder( base.DeterminePointRenderCase( point ) );

            // Only the first value is read; the deeper levels are ignored here.
            int field1Value = point.Values[0];

            // The ranges 1–2, 3–19, 20–26, 27–36, 37–43, 44–47, 48–57, 58–75, 76–83 and 84–86 are
            // contiguous and do not overlap, so at most one branch appends. For example, a first
            // value of 30 falls in 27–36 and "shirata" is appended. Zero, negative values and
            // anything above 86 match no branch, and the base string is returned unchanged.
            if ((field1Value >= 1) && (field1Value <= 2))
                sb.Append("sanya");
            else if ((field1Value >= 3) && (field1Value <= 19))
                sb.Append("pisha");
            else if ((field1Value >= 20) && (field1Value <= 26))
                sb.Append("beshallah");
            else if ((field1Value >= 27) && (field1Value <= 36))
                sb.Append("shirata");
            else if ((field1Value >= 37) && (field1Value <= 43))
                sb.Append("vayassa");
            else if ((field1Value >= 44) && (field1Value <= 47))
                sb.Append("amalek");
            else if ((field1Value >= 48) && (field1Value <= 57))
                sb.Append("bahodesh");
            else if ((field1Value >= 58) && (field1Value <= 75))
                sb.Append("nezikin");
            else if ((field1Value >= 76) && (field1Value <= 83))
                sb.Append("kaspa");
            else if ((field1Value >= 84) && (field1Value <= 86))
                sb.Append("shabbata");

            // Either the base string alone or the base string followed by exactly one suffix.
            return sb.ToString();
        }
        
        /// <summary>
        /// Writes the values as a dot-separated string. The first three are written as decimal
        /// numbers; the fourth is written as lowercase letters by
        /// AlphabeticNumerals.ToLowerCaseString. For example, the values 12, 3, 4 give "12.3.4". An
        /// empty collection gives an empty string, and values beyond the fourth are not written.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder();

            // Held in a local so the nested checks below read the count only once.
            NumericHierarchyReferencePointValueCollection collection = point.Values;
            int count = collection.Count;
            
            // The nesting writes a dot only when another value follows, so the result never starts
            // or ends with a dot. This is what the anchored regex in PointValuesFromStringData
            // needs in order to read it back.
            if (count > 0)
            {
                // The invariant culture keeps the digits independent of the current thread
                // culture, matching the invariant parsing on the read side.
                sb.Append(collection[0].ToString(CultureInfo.InvariantCulture));

                // A second value is written only if there are at least two, and always after a
                // single dot.
                if (count > 1)
                {
                    // The dot written here is the only separator the storage regex accepts between
                    // segments.
                    sb.Append(".");
                    sb.Append(collection[1].ToString(CultureInfo.InvariantCulture));

                    // The third level follows the same pattern and is reached only when the second
                    // was written.
                    if (count > 2)
                    {
                        sb.Append(".");
                        sb.Append(collection[2].ToString(CultureInfo.InvariantCulture));

                        // The fourth level is written in a different notation from the three
                        // numeric levels above it.
                        if (count > 3)
                        {
                            sb.Append(".");
                            // Lowercase letters are required because the storage regex accepts
                            // only [a-z]+ in the fourth segment.
                            sb.Append(AlphabeticNumerals.ToLowerCaseString(collection[3]));
                        }
                    }
                }
            }
            
            // For example, three values 12, 3, 4 produce "12.3.4"; a single value 7 produces "7".
            return sb.ToString();
        }
        
        /// <summary>
        /// Parses the storage string back into a value array. The whole text must match the
        /// anchored regex, or a FormatException is thrown. Each named group that matched adds one
        /// value in level order, so the result has one to four entries. For example, "12.3.4" gives
        /// {12, 3, 4}, while "12.3.b" throws because the third segment must be digits.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // Values are collected in a list because their count (one to four) is known only after
            // matching.
            var pointValues = new List<int>();

            // The segment is turned into a string first because the regex works on strings.
            Match m = s_reMiddleAssyrianLawsDataTypeReference.Match(segData.ToString());

            // A failed match means the text is not one to four dot-separated segments of the
            // allowed shapes. Empty text also fails here, because segment1 needs at least one
            // digit.
            if (!m.Success)
            {
                // The message is formatted with the invariant culture and quotes segData.Owner
                // rather than the segment's own text.
                throw new FormatException(StringUtility.FormatInvariant(
                    "The string '{0}' has an invalid format.", segData.Owner
                ));
            }

            // segment1 is not optional in the pattern, so after a successful match this check
            // always passes; it keeps the four blocks uniform.
            if (m.Groups["segment1"].Success)
            {
                // NumberStyles.None accepts only digits, with no sign, whitespace or separators.
                // Because the regex already guarantees digits, the remaining failure is a digit
                // run too large for int, which makes int.Parse throw an OverflowException.
                pointValues.Add(int.Parse(
                    m.Groups["segment1"].Value,
                    NumberStyles.None,
                    CultureInfo.InvariantCulture
                ));
            }

            // segment2 sits inside an optional group that follows segment1, so it can succeed only
            // when segment1 did. Each list position therefore always corresponds to the same
            // level.
            if (m.Groups["segment2"].Success)
            {
                pointValues.Add(int.Parse(
                    m.Groups["segment2"].Value,
                    NumberStyles.None,
                    CultureInfo.InvariantCulture
                ));
            }

            // segment3 can match only after segment2, which keeps the third list entry at the
            // third level.
            if (m.Groups["segment3"].Success)
            {
                pointValues.Add(int.Parse(
                    m.Groups["segment3"].Value,
                    NumberStyles.None,
                    CultureInfo.InvariantCulture
                ));
            }

            // The letter segment is present only when all three numeric segments are also present.
            if (m.Groups["segment4"].Success)
            {
                // AlphabeticNumerals.ToInteger turns the letters back into a number, pairing with
                // ToLowerCaseString in PointToStringData.
                pointValues.Add(AlphabeticNumerals.ToInteger(m.Groups["segment4"].Value));
            }

            // Returns an array whose length is the number of matched segments.
            return pointValues.ToArray();
        }

        /// <summary>
        /// Passes only the name to the base class. Create also calls Initialize, so constructing an
        /// instance directly leaves that call to the caller.
        /// </summary>
        public MekhiltadeRabbiShimonBarYohaiDataType(string strName) : base(strName)
        {
        }


        /// <summary>
        /// A static regex, built once and shared by every instance. The ^ and $ anchors require the
        /// whole string to match, and the optional groups nest. As a result "12", "12.3", "12.3.4"
        /// and "12.3.4.b" match, while "12.b", "12..3", a leading dot or uppercase letters do not.
        /// ExplicitCapture stops the unnamed wrapper groups from capturing, so only the four named
        /// groups are captured; CultureInvariant makes the match independent of culture.
        /// </summary>
        static readonly Regex s_reMiddleAssyrianLawsDataTypeReference =
            new Regex( @"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'segment4'[a-z]+))?)?)?$",
                RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant
            );


        /// <summary>
        /// Start field names from the outermost to the innermost level. They are the same names the
        /// grammar assigns with GrammarParsingResult.AsField("start-fieldN"). Each access builds a
        /// new array.
        /// </summary>
        protected override string[] StartHierarchy => new[] { "start-field1", "start-field2", "start-field3", "start-field4" };
        /// <summary>
        /// End field names in the same level order, matching the AsField("end-fieldN") tags in the
        /// end-field productions.
        /// </summary>
        protected override string[] EndHierarchy => new[] { "end-field1", "end-field2", "end-field3", "end-field4" };
        /// <summary>
        /// Pairs each start field with the end field of the same level, interleaved in level order
        /// from field1 to field4.
        /// </summary>
        protected override string[] LinkedFields => new[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3", "start-field4", "end-field4" };

        /// <summary>
        /// Factory that constructs an instance with the given name and initializes it before
        /// returning it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new MekhiltadeRabbiShimonBarYohaiDataType(strName);
            // Initialize runs only after the constructor has finished, on a fully constructed
            // instance.
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Returns a dictionary from element names to grammar elements. Nonterminals are fetched by
        /// name through fnGetElement, which creates them on first use. This lets rules refer to
        /// nonterminals whose productions are added later, and lets recursive rules such as
        /// sequences4 refer to themselves. Productions added to the same nonterminal become its
        /// alternatives in the order written. parseType is passed to the conditional
        /// CreateProduction overload and also decides whether the semicolon-chaining alternatives
        /// exist.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // The single shared table, captured by both lambdas below and returned at the end.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element already registered under the name, or creates an empty
            // NonTerminal with that name, registers it and returns it. For this reason the atomic
            // and title elements are registered with Add before any lookup: once a name has been
            // created lazily, a later Add of the same key would throw ArgumentException.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                (str) =>
                    dictElements.GetOrAddValue(str,
                        () => new NonTerminal<string, GrammarParsingResult>(str)
                    );

            // Casts with "as". It is only called with names that are never added directly, so the
            // element it finds is the NonTerminal that fnGetElement created on first use.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                (str) =>
                    fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            //Atomic
            dictElements.Add("ws", Whitespace);

            // Roman-numeral recognizers for both cases, taken from the base class and registered
            // under fixed names.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            // Arabic numbers supply the values of the first three levels in every field production
            // below.
            dictElements.Add("arabic", ArabicNumber);
            // Letter numbers supply the fourth level. Uppercase letters are always accepted there;
            // lowercase letters are accepted through a conditional production.
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // A nonterminal with a single production of three parts: a terminal of one or two
            // digits, a comma, and a terminal of three digits.
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic")
                    .With((nonTerminal) =>
                        {
                            // The production's result joins the Original text of all three parts,
                            // so the comma is kept in the text but left out of the arithmetic.
                            nonTerminal.AddProduction(
                                new Production<string, GrammarParsingResult>(
                                    (list) =>
                                        new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)){
                                            // The value is the first part times 1000 plus the
                                            // third part. For example, "12,345" gives 12 * 1000 +
                                            // 345 = 12345; list[1] is the comma and is skipped.
                                            NumberStyle = NumberStyle.Arabic,
                                            NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
                                        },
                                        new Terminal<string, GrammarParsingResult>(
                                            (str) =>
                                                new GrammarParsingResult(str){
                                                    NumberStyle = NumberStyle.Arabic,
                                                    NumericValue = int.Parse(str)
                                                },
                                            (str) =>
                                                Regex.IsMatch(str, "[0-9]{1,2}")
                                        ),
                                        MatchString(",", culture, parseType),
                                        new Terminal<string, GrammarParsingResult>(
                                            (str) =>
                                                new GrammarParsingResult(str){
                                                    NumberStyle = NumberStyle.Arabic,
                                                    NumericValue = int.Parse(str)
                                                },
                                            (str) =>
                                                Regex.IsMatch(str, "[0-9]{3}")
                                        )
                                )
                            );
                        }
                    )
            );
            
            //Texts
            dictElements.Add(
                "datatype-name",
                ValuesFromTitleTable(culture, parseType, "datatype-name", "name")
            );
            // Title-table values for the current culture and parse type. Here and in the other
            // title entries below, the third argument is the element name used in this grammar and
            // the fourth is the table key.
            dictElements.Add(
                "tractates",
                ValuesFromTitleTable(culture, parseType, "tractates", "tractates")
            );

            //Fields
            dictElements.Add(
                "section",
                ValuesFromTitleTable(culture, parseType, "section", "section")
            );
            // The chapter title is used as an optional label before end-field1 and as the label in
            // front of the first level in the point rules.
            dictElements.Add(
                "chapter",
                ValuesFromTitleTable(culture, parseType, "chapter", "chapter")
            );
            // The sub-section title may precede a third-level value in the start-field3 and
            // end-field3 productions.
            dictElements.Add(
                "sub-section",
                ValuesFromTitleTable(culture, parseType, "sub-section", "sub-section")
            );
            // The line title may precede a fourth-level letter in the start-field4 and end-field4
            // productions.
            dictElements.Add(
                "line",
                ValuesFromTitleTable(culture, parseType, "line", "line")
            );

            // A single variable is reused for every rule. Each result is added to its nonterminal
            // right after it is built, so no production is lost by the reuse.
            Production<string, GrammarParsingResult> production;

            //Syntax
            production = CreateProduction(
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() ),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() )
            );
            // dash: a character in the Unicode dash punctuation category (\p{Pd}), with optional
            // whitespace on each side. Both "12-14" and "12 – 14" therefore contain a dash. Each
            // optional whitespace yields an empty result when absent.
            fnGetNonTerminal("dash").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() ),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() )
            );
            // colon: ":" with optional whitespace on each side, matched through MatchString for
            // the culture and parse type.
            fnGetNonTerminal("colon").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() ),
                MatchString(";", culture, parseType),
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() )
            );
            // semicolon: ";" with optional whitespace on each side. It is the only sequence
            // separator.
            fnGetNonTerminal("semicolon").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() ),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() )
            );
            // period: "." with optional whitespace on each side. It serves both as a name
            // separator and as a field separator.
            fnGetNonTerminal("period").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() ),
                MatchString("§", culture, parseType)
            );
            // section-symbol: "§" with optional whitespace before it and none after it.
            fnGetNonTerminal("section-symbol").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional( () => GrammarParsingResult.Empty() ),
                MatchString(",", culture, parseType),
                fnGetElement("ws")
            );
            // comma-ws requires whitespace after the comma. A comma directly followed by a digit,
            // as in "12,3", is therefore not a field separator through this rule, while "12, 3"
            // is.
            fnGetNonTerminal("comma-ws").AddProduction(production);


            production = CreateProduction(
                fnGetElement("dash")
            );
            // Ranges are separated only by a dash.
            fnGetNonTerminal("range-sep").AddProduction(production);

            production = CreateProduction(
                fnGetElement("colon")
            );
            // name-sep, the separator after the data type name, has three alternatives: a colon, a
            // period, or bare whitespace.
            fnGetNonTerminal("name-sep").AddProduction(production);

            production = CreateProduction(
                fnGetElement("period")
            );
            // The second name-sep alternative is the period.
            fnGetNonTerminal("name-sep").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws")
            );
            // The third name-sep alternative is plain whitespace, so the name and the number may
            // simply be separated by a space.
            fnGetNonTerminal("name-sep").AddProduction(production);

            production = CreateProduction(
                fnGetElement("semicolon")
            );
            // seq-sep has the semicolon as its only alternative.
            fnGetNonTerminal("seq-sep").AddProduction(production);

            production = CreateProduction(
                fnGetElement("colon")
            );
            // field-sep, which separates levels within a point, has four alternatives: colon,
            // period, comma with whitespace, or whitespace. "12:3", "12.3", "12, 3" and "12 3" can
            // therefore all separate the first two levels.
            fnGetNonTerminal("field-sep").AddProduction(production);

            production = CreateProduction(
                fnGetElement("period")
            );
            // The period alternative gives "12.3", the same form as the storage string.
            fnGetNonTerminal("field-sep").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws")
            );
            // The comma alternative needs trailing whitespace, as described for comma-ws.
            fnGetNonTerminal("field-sep").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws")
            );
            // The whitespace alternative lets levels be written with only a space between them.
            fnGetNonTerminal("field-sep").AddProduction(production);

            // Lowercase end letter, built with the CreateProduction overload that also takes
            // parseType and three further arguments. An optional line title with its following
            // whitespace is combined into one result before the letter, which is tagged as
            // end-field4.
            production = CreateProduction(
                parseType, 60, 0, null,
                fnGetElement("line").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))
            );
            // That overload can return null, and then the lowercase alternative is not added,
            // leaving only the uppercase one.
            if (production!=null)
                fnGetNonTerminal("end-field4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("line").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4"))
            );
            // The uppercase alternative is always added, so end-field4 is never left without
            // productions.
            fnGetNonTerminal("end-field4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("sub-section").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
            );
            // end-field3: an optional sub-section title with whitespace, then an arabic number
            // tagged end-field3.
            fnGetNonTerminal("end-field3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("section").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
            );
            // end-field2: an optional section title with whitespace, then an arabic number tagged
            // end-field2.
            fnGetNonTerminal("end-field2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("chapter").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
            );
            // end-field1: an optional chapter title with whitespace, then an arabic number tagged
            // end-field1. Only the end side carries this optional title in the field rule itself.
            fnGetNonTerminal("end-field1").AddProduction(production);

            production = CreateProduction(
                parseType, 60, 0, null,
                fnGetElement("line").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))
            );
            // The same conditional lowercase-letter rule as for end-field4, here tagged
            // start-field4; it is added only when CreateProduction returns a production.
            if (production!=null)
                fnGetNonTerminal("start-field4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("line").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))
            );
            // The uppercase start letter is always available.
            fnGetNonTerminal("start-field4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("sub-section").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
            );
            // start-field3: an optional sub-section title, then an arabic number tagged
            // start-field3.
            fnGetNonTerminal("start-field3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("section").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ws"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
            );
            // start-field2: an optional section title, then an arabic number tagged start-field2.
            fnGetNonTerminal("start-field2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
            );
            // start-field1 is a bare arabic number with no optional title. The chapter, tractates
            // and name labels for the first level are attached in the point rules that wrap it.
            fnGetNonTerminal("start-field1").AddProduction(production);

            //Hierarchies
            //Unanch
            production = CreateProduction(
                fnGetElement("field1-to-field3-point-unanch"),
                fnGetElement("field-sep"), fnGetElement("start-field4")
            );
            // Points with no label in front are built as left-nested chains: the depth-four point
            // is the depth-three point, a field-sep and a start-field4. "12.3.4.b" is therefore
            // read as ((12 . 3) . 4) . b.
            fnGetNonTerminal("field1-to-field4-point-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point-unanch"),
                fnGetElement("field-sep"), fnGetElement("start-field3")
            );
            // The depth-three point is the depth-two point, a field-sep and a start-field3.
            fnGetNonTerminal("field1-to-field3-point-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point-unanch"),
                fnGetElement("field-sep"), fnGetElement("start-field2")
            );
            // The depth-two point is the depth-one point, a field-sep and a start-field2.
            fnGetNonTerminal("field1-to-field2-point-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-field1")
            );
            // The chain ends at a bare number, so this family accepts points with no label at all.
            fnGetNonTerminal("field1-to-field1-point-unanch").AddProduction(production);

            //Not first
            production = CreateProduction(
                fnGetElement("field1-to-field3-point-not-first"),
                fnGetElement("field-sep"), fnGetElement("start-field4")
            );
            // The same left-nested chain as above, but resting on a first level that must carry a
            // label.
            fnGetNonTerminal("field1-to-field4-point-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point-not-first"),
                fnGetElement("field-sep"), fnGetElement("start-field3")
            );
            // The depth-three labelled point adds a field-sep and start-field3 to the depth-two
            // labelled point.
            fnGetNonTerminal("field1-to-field3-point-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point-not-first"),
                fnGetElement("field-sep"), fnGetElement("start-field2")
            );
            // The depth-two labelled point adds a field-sep and start-field2 to the labelled first
            // level.
            fnGetNonTerminal("field1-to-field2-point-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("chapter"), fnGetElement("field-sep"),
                fnGetElement("start-field1")
            );
            // First label form: the chapter title, a field-sep, and the number.
            fnGetNonTerminal("field1-to-field1-point-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("tractates"), fnGetElement("field-sep"),
                fnGetElement("start-field1")
            );
            // Second label form: the tractates title, a field-sep, and the number.
            fnGetNonTerminal("field1-to-field1-point-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("datatype-name"), fnGetElement("name-sep"),
                fnGetElement("tractates")
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("field-sep"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("start-field1")
            );
            // Third label form: the data type name, a name-sep, an optional tractates title
            // combined with its field-sep, and then the number.
            fnGetNonTerminal("field1-to-field1-point-not-first").AddProduction(production);

            //Simple points
            production = CreateProduction(
                fnGetElement("start-field4")
            );
            // Points that begin at a deeper level have no label. A field4-to-field4-point is just
            // a letter, as in "b".
            fnGetNonTerminal("field4-to-field4-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field3-point"), fnGetElement("field-sep"),
                fnGetElement("start-field4")
            );
            // A number, a separator and a letter, as in "4.b", starting at the third level.
            fnGetNonTerminal("field3-to-field4-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-field3")
            );
            // A lone third-level number.
            fnGetNonTerminal("field3-to-field3-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field3-point"), fnGetElement("field-sep"),
                fnGetElement("start-field4")
            );
            // Second level down to the fourth: "3.4.b".
            fnGetNonTerminal("field2-to-field4-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point"), fnGetElement("field-sep"),
                fnGetElement("start-field3")
            );
            // Second level down to the third: "3.4".
            fnGetNonTerminal("field2-to-field3-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-field2")
            );
            // A lone second-level number.
            fnGetNonTerminal("field2-to-field2-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point"), fnGetElement("field-sep"),
                fnGetElement("start-field4")
            );
            // A first-level point down to the fourth level, resting on the labelled
            // field1-to-field1-point below.
            fnGetNonTerminal("field1-to-field4-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point"), fnGetElement("field-sep"),
                fnGetElement("start-field3")
            );
            // A first-level point down to the third level.
            fnGetNonTerminal("field1-to-field3-point").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point"), fnGetElement("field-sep"),
                fnGetElement("start-field2")
            );
            // A first-level point down to the second level.
            fnGetNonTerminal("field1-to-field2-point").AddProduction(production);

            // Chapter-labelled first level, built with the conditional overload, which may return
            // null for this parseType.
            production = CreateProduction(
                parseType, null, 60, null,
                fnGetElement("chapter"), fnGetElement("field-sep"),
                fnGetElement("start-field1")
            );
            // This alternative is added only when the production exists. The corresponding
            // not-first rule adds it unconditionally.
            if (production!=null)
                fnGetNonTerminal("field1-to-field1-point").AddProduction(production);

            // Tractates-labelled first level, built with the conditional overload using different
            // arguments from the chapter case.
            production = CreateProduction(
                parseType, null, 80, null,
                fnGetElement("tractates"), fnGetElement("field-sep"),
                fnGetElement("start-field1")
            );
            // This alternative is likewise skipped when the result is null.
            if (production != null)
                fnGetNonTerminal("field1-to-field1-point").AddProduction(production);

            // The name-labelled form is always added. field1-to-field1-point has no bare-number
            // alternative, so a first-level point here always carries at least a data type name.
            production = CreateProduction(
                fnGetElement("datatype-name"), fnGetElement("name-sep"),
                fnGetElement("tractates")
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("field-sep"))
                    .AsOptional( () => GrammarParsingResult.Empty() ),
                fnGetElement("start-field1")
            );
            fnGetNonTerminal("field1-to-field1-point").AddProduction(production);

            //Ranges
            production = CreateProduction(
                fnGetElement("field4-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field4")
            );
            // A range is a start point, a dash and an end. The end can be as short as the deepest
            // level alone, as in "b-c".
            fnGetNonTerminal("field4-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field4-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end restates the third level before the letter, as in "b-5.c".
            fnGetNonTerminal("field4-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field4-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end restates the second level down to the letter.
            fnGetNonTerminal("field4-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field4-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end restates all four levels.
            fnGetNonTerminal("field4-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field4-to-field4-point")
            );
            // Without a dash, the point alone is a range with no end, so every range nonterminal
            // also accepts a single point.
            fnGetNonTerminal("field4-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field4")
            );
            // For a point starting at the third level, the end may give only the letter.
            fnGetNonTerminal("field3-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end may give the third level and the letter.
            fnGetNonTerminal("field3-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end may start at the second level.
            fnGetNonTerminal("field3-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end may give all four levels.
            fnGetNonTerminal("field3-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field4-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field3-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field3")
            );
            // For a point that stops at the third level, the end may give just that level, as in
            // "4-6".
            fnGetNonTerminal("field3-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // The end may restate from the second level.
            fnGetNonTerminal("field3-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // The end may restate from the first level.
            fnGetNonTerminal("field3-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // This alternative continues the end through end-field4, so the end may go one level
            // deeper than the start.
            fnGetNonTerminal("field3-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field3-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field3-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field4")
            );
            // For a point from the second level to the fourth, the end may give only the letter.
            fnGetNonTerminal("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end may give the third level and the letter.
            fnGetNonTerminal("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end may start at the second level.
            fnGetNonTerminal("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end may give all four levels.
            fnGetNonTerminal("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field2-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field3")
            );
            // For a point from the second level to the third, the end may give only the third
            // level.
            fnGetNonTerminal("field2-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // The end may give the second and third levels, as in "3.4-5.1".
            fnGetNonTerminal("field2-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // The end may restate from the first level.
            fnGetNonTerminal("field2-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // As at the third-level range, this end continues to end-field4, one level deeper than
            // the start.
            fnGetNonTerminal("field2-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field3-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field2-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2")
            );
            // For a point at the second level alone, the end may give only that level, as in
            // "3-5".
            fnGetNonTerminal("field2-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2")
            );
            // The end may restate from the first level.
            fnGetNonTerminal("field2-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // This end continues to end-field3, deeper than the start point.
            fnGetNonTerminal("field2-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field2-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // Ranges over unlabelled points list the longest end first. The end can restate from
            // the first level down to the start's depth; for example, "12.3.4.b-13.1.1.a".
            fnGetNonTerminal("field1-to-field4-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end begins at the second level.
            fnGetNonTerminal("field1-to-field4-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end begins at the third level.
            fnGetNonTerminal("field1-to-field4-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field4")
            );
            // The end gives only the letter.
            fnGetNonTerminal("field1-to-field4-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-unanch")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field4-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // For an unlabelled point of depth three, the end may restate from the first level.
            fnGetNonTerminal("field1-to-field3-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // The end begins at the second level.
            fnGetNonTerminal("field1-to-field3-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field3")
            );
            // The end gives only the third level, as in "12.3.4-6".
            fnGetNonTerminal("field1-to-field3-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point-unanch")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field3-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2")
            );
            // For an unlabelled point of depth two, the end restates both levels, as in
            // "12.3-13.1".
            fnGetNonTerminal("field1-to-field2-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field2")
            );
            // The end gives only the second level, as in "12.3-5".
            fnGetNonTerminal("field1-to-field2-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point-unanch")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field2-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point-unanch"), fnGetElement("range-sep"),
                fnGetElement("end-field1")
            );
            // For a bare first-level number, the end is another first-level number, as in "12-14".
            fnGetNonTerminal("field1-to-field1-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point-unanch")
            );
            // A single bare number with no end.
            fnGetNonTerminal("field1-to-field1-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // Ranges over labelled not-first points have the same end shapes as the unlabelled
            // ones, starting with the end that restates all levels.
            fnGetNonTerminal("field1-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end begins at the second level.
            fnGetNonTerminal("field1-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end begins at the third level.
            fnGetNonTerminal("field1-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field4")
            );
            // The end gives only the letter.
            fnGetNonTerminal("field1-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point-not-first")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field4-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // For a labelled point of depth three, the end may restate from the first level.
            fnGetNonTerminal("field1-to-field3-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // The end begins at the second level.
            fnGetNonTerminal("field1-to-field3-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field3")
            );
            // The end gives only the third level.
            fnGetNonTerminal("field1-to-field3-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point-not-first")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field3-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2")
            );
            // For a labelled point of depth two, the end restates both levels.
            fnGetNonTerminal("field1-to-field2-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field2")
            );
            // The end gives only the second level.
            fnGetNonTerminal("field1-to-field2-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point-not-first")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field2-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point-not-first"), fnGetElement("range-sep"),
                fnGetElement("end-field1")
            );
            // For a labelled first level, the end is another first-level number.
            fnGetNonTerminal("field1-to-field1-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point-not-first")
            );
            // A labelled single number with no end.
            fnGetNonTerminal("field1-to-field1-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The same end shapes again, over the point family whose first level comes from
            // field1-to-field1-point.
            fnGetNonTerminal("field1-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end begins at the second level.
            fnGetNonTerminal("field1-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field3"), fnGetElement("field-sep"),
                fnGetElement("end-field4")
            );
            // The end begins at the third level.
            fnGetNonTerminal("field1-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point"), fnGetElement("range-sep"),
                fnGetElement("end-field4")
            );
            // The end gives only the letter.
            fnGetNonTerminal("field1-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field4-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // For a point of depth three in this family, the end may restate from the first level.
            fnGetNonTerminal("field1-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2"), fnGetElement("field-sep"),
                fnGetElement("end-field3")
            );
            // The end begins at the second level.
            fnGetNonTerminal("field1-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point"), fnGetElement("range-sep"),
                fnGetElement("end-field3")
            );
            // The end gives only the third level.
            fnGetNonTerminal("field1-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field3-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1"), fnGetElement("field-sep"),
                fnGetElement("end-field2")
            );
            // For a point of depth two in this family, the end restates both levels.
            fnGetNonTerminal("field1-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point"), fnGetElement("range-sep"),
                fnGetElement("end-field2")
            );
            // The end gives only the second level.
            fnGetNonTerminal("field1-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field2-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point"), fnGetElement("range-sep"),
                fnGetElement("end-field1")
            );
            // For the first level of this family, the end is another first-level number.
            fnGetNonTerminal("field1-to-field1-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-point")
            );
            // A single point with no end.
            fnGetNonTerminal("field1-to-field1-range").AddProduction(production);

            //Seqs
            //Not first
            production = CreateProduction(
                fnGetElement("field1-to-field4-range-not-first")
            );
            // field1-range-not-first gathers the four depth variants of labelled not-first ranges
            // into one nonterminal.
            fnGetNonTerminal("field1-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-range-not-first")
            );
            // The depth-three variant.
            fnGetNonTerminal("field1-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-range-not-first")
            );
            // The depth-two variant.
            fnGetNonTerminal("field1-range-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-range-not-first")
            );
            // The depth-one variant.
            fnGetNonTerminal("field1-range-not-first").AddProduction(production);

            //Unanch
            production = CreateProduction(
                fnGetElement("field1-to-field4-range-unanch")
            );
            // field1-range-unanch gathers the four depth variants of unlabelled ranges.
            fnGetNonTerminal("field1-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-range-unanch")
            );
            // The depth-three variant.
            fnGetNonTerminal("field1-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-range-unanch")
            );
            // The depth-two variant.
            fnGetNonTerminal("field1-range-unanch").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-range-unanch")
            );
            // The depth-one variant.
            fnGetNonTerminal("field1-range-unanch").AddProduction(production);

            //Simple range
            production = CreateProduction(
                fnGetElement("field1-to-field4-range")
            );
            // field1-range gathers the four depth variants built on field1-to-field1-point.
            fnGetNonTerminal("field1-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-range")
            );
            // The depth-three variant.
            fnGetNonTerminal("field1-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-range")
            );
            // The depth-two variant.
            fnGetNonTerminal("field1-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field1-range")
            );
            // The depth-one variant.
            fnGetNonTerminal("field1-range").AddProduction(production);

            // The semicolon chains are added only when parseType is not MatchOnly. In MatchOnly
            // mode field1-seq gets no productions, and every sequences rule keeps only its
            // single-item alternatives.
            if (parseType != ParseType.MatchOnly)
            {
                // A labelled range of depth four, a semicolon, and the rest of the list parsed by
                // sequences4 and tagged with GrammarParsingResult.AsNext. The continuation rule is
                // picked by the depth at which the first range ends.
                production = CreateProduction(
                    fnGetElement("field1-to-field4-range-not-first"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // Each field1-seq alternative pairs a range depth with the sequences rule of the
                // same number.
                fnGetNonTerminal("field1-seq").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field3-range-not-first"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences3")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a range of depth three, the rest is parsed by sequences3.
                fnGetNonTerminal("field1-seq").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field2-range-not-first"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences2")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a range of depth two, the rest is parsed by sequences2. For example, a
                // chapter-labelled "12.3; 5" continues with "5" as a field2-to-field2-range.
                fnGetNonTerminal("field1-seq").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field1-range-not-first"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences1-not-first")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a first-level range, the rest is parsed by sequences1-not-first, which
                // also accepts another unlabelled first-level number.
                fnGetNonTerminal("field1-seq").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("field1-to-field4-range-unanch")
            );
            // sequences4 lists what may follow an item that ends at the fourth level. One
            // alternative is an unlabelled range of depth four.
            fnGetNonTerminal("sequences4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-range-unanch")
            );
            // An unlabelled range of depth three is also allowed.
            fnGetNonTerminal("sequences4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field4-range")
            );
            // A range that starts at the second level, as in "5.1.c".
            fnGetNonTerminal("sequences4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field4-range")
            );
            // A range that starts at the third level.
            fnGetNonTerminal("sequences4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field4-to-field4-range")
            );
            // A lone letter range such as "c".
            fnGetNonTerminal("sequences4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-range")
            );
            // A range built on a labelled first level.
            fnGetNonTerminal("sequences4").AddProduction(production);

            if (parseType != ParseType.MatchOnly)
            {
                production = CreateProduction(
                    fnGetElement("field1-to-field4-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // Chaining: an unlabelled range of depth four, a semicolon, and another sequences4
                // list tagged AsNext. This recursion lets a list hold any number of items.
                fnGetNonTerminal("sequences4").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field3-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences3")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth three, the list continues in sequences3.
                fnGetNonTerminal("sequences4").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field2-to-field4-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a range starting at the second level, the list stays in sequences4.
                fnGetNonTerminal("sequences4").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field3-to-field4-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a range starting at the third level, the list stays in sequences4.
                fnGetNonTerminal("sequences4").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field4-to-field4-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a letter-only range, the list stays in sequences4.
                fnGetNonTerminal("sequences4").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("field1-seq")
            );
            // A labelled list that starts over is also allowed, through field1-seq.
            fnGetNonTerminal("sequences4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-range-unanch")
            );
            // sequences3 plays the same role for items that end at the third level. Fourth-level
            // ranges that begin below the first level are not among its alternatives.
            fnGetNonTerminal("sequences3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-range-unanch")
            );
            // An unlabelled range of depth three.
            fnGetNonTerminal("sequences3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field3-range")
            );
            // A range from the second level to the third.
            fnGetNonTerminal("sequences3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field3-to-field3-range")
            );
            // A range at the third level alone, as in "6".
            fnGetNonTerminal("sequences3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-range")
            );
            // A range built on a labelled first level.
            fnGetNonTerminal("sequences3").AddProduction(production);

            if (parseType != ParseType.MatchOnly)
            {
                production = CreateProduction(
                    fnGetElement("field1-to-field4-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth four, the list continues in sequences4.
                fnGetNonTerminal("sequences3").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field3-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences3")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth three, the list continues in sequences3.
                fnGetNonTerminal("sequences3").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field2-to-field3-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences3")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a range from the second level to the third, the list stays in sequences3.
                fnGetNonTerminal("sequences3").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field3-to-field3-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences3")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a third-level-only range, the list stays in sequences3.
                fnGetNonTerminal("sequences3").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("field1-seq")
            );
            // A labelled list that starts over, through field1-seq.
            fnGetNonTerminal("sequences3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field4-range-unanch")
            );
            // sequences2 plays the same role for items that end at the second level. It offers
            // unlabelled ranges of depth four, three and two, a second-level range and a labelled
            // range.
            fnGetNonTerminal("sequences2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field3-range-unanch")
            );
            // An unlabelled range of depth three.
            fnGetNonTerminal("sequences2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-to-field2-range-unanch")
            );
            // An unlabelled range of depth two.
            fnGetNonTerminal("sequences2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field2-to-field2-range")
            );
            // A range at the second level alone, as in "5".
            fnGetNonTerminal("sequences2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-range")
            );
            // A range built on a labelled first level.
            fnGetNonTerminal("sequences2").AddProduction(production);

            if (parseType != ParseType.MatchOnly)
            {
                production = CreateProduction(
                    fnGetElement("field1-to-field4-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth four, the list continues in sequences4.
                fnGetNonTerminal("sequences2").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field3-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences3")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth three, the list continues in sequences3.
                fnGetNonTerminal("sequences2").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field2-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences2")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth two, the list stays in sequences2.
                fnGetNonTerminal("sequences2").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field2-to-field2-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences2")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a second-level-only range, the list stays in sequences2.
                fnGetNonTerminal("sequences2").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("field1-seq")
            );
            // A labelled list that starts over, through field1-seq.
            fnGetNonTerminal("sequences2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-range-not-first")
            );
            // sequences1-not-first accepts a first-level range either with a label or as a bare
            // number. No deeper-only items are accepted here.
            fnGetNonTerminal("sequences1-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-range-unanch")
            );
            // The unlabelled alternative, so "12; 14" can follow a first-level range.
            fnGetNonTerminal("sequences1-not-first").AddProduction(production);

            if (parseType != ParseType.MatchOnly)
            {
                production = CreateProduction(
                    fnGetElement("field1-to-field4-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth four, the list continues in sequences4.
                fnGetNonTerminal("sequences1-not-first").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field3-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences3")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth three, the list continues in sequences3.
                fnGetNonTerminal("sequences1-not-first").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field2-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences2")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled range of depth two, the list continues in sequences2.
                fnGetNonTerminal("sequences1-not-first").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field1-range-unanch"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences1-not-first")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After an unlabelled first-level range, the list stays in sequences1-not-first.
                fnGetNonTerminal("sequences1-not-first").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("field1-seq")
            );
            // A labelled list that starts over, through field1-seq.
            fnGetNonTerminal("sequences1-not-first").AddProduction(production);

            production = CreateProduction(
                fnGetElement("field1-range")
            );
            // sequences1 starts from field1-range, whose points all rest on
            // field1-to-field1-point, so its first item always needs a label.
            fnGetNonTerminal("sequences1").AddProduction(production);

            if (parseType != ParseType.MatchOnly)
            {
                production = CreateProduction(
                    fnGetElement("field1-to-field4-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences4")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a range of depth four, the list continues in sequences4, where unlabelled
                // and deeper-level items are accepted.
                fnGetNonTerminal("sequences1").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field3-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences3")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a range of depth three, the list continues in sequences3.
                fnGetNonTerminal("sequences1").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field2-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences2")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a range of depth two, the list continues in sequences2.
                fnGetNonTerminal("sequences1").AddProduction(production);

                production = CreateProduction(
                    fnGetElement("field1-to-field1-range"),
                    fnGetElement("seq-sep"),
                    fnGetElement("sequences1")
                        .Transform(GrammarParsingResult.AsNext)
                );
                // After a first-level range, the list continues in sequences1 again, so the next
                // item must carry a label too.
                fnGetNonTerminal("sequences1").AddProduction(production);
            }

            //Parse
            production = CreateProduction(
                fnGetElement("sequences1")
            );
            // parse is sequences1, so a full parse must open with a labelled first item.
            fnGetNonTerminal("parse").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse")
            );
            // detect has parse as its only alternative.
            fnGetNonTerminal("detect").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse")
            );
            // parse-none likewise has parse as its only alternative.
            fnGetNonTerminal("parse-none").AddProduction(production);

            production = CreateProduction(
                fnGetElement("sequences4")
            );
            // parse-level4 begins at sequences4, so its input may open with an unlabelled or
            // deeper-level item such as a lone letter.
            fnGetNonTerminal("parse-level4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("sequences3")
            );
            // parse-level3 begins at sequences3.
            fnGetNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("sequences2")
            );
            // parse-level2 begins at sequences2.
            fnGetNonTerminal("parse-level2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("sequences1-not-first")
            );
            // parse-level1 begins at sequences1-not-first, which accepts a bare first-level number
            // as the opening item.
            fnGetNonTerminal("parse-level1").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-none")
            );
            // parse-data-type reaches parse-none, and through it parse and sequences1. No rule in
            // this method refers to parse-data-type, detect or the parse-level rules; they are
            // reached only by name from the returned dictionary.
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            // The dictionary holds every element by name: the atomic and title entries added
            // directly and all the nonterminals created through fnGetElement.
            return dictElements;
        }
    }
}
