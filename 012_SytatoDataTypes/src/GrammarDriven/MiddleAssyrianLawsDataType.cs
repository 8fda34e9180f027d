/*
 * Defines a grammar-driven data type for references with up to three levels: a letter-numbered
 * first level, an Arabic-numbered second level and a letter-numbered third level, held as start
 * and end fields of a numeric hierarchy point. PointValuesFromStringData and PointToStringData
 * convert between a point's integer values and a compact dotted string such as "b.12.a".
 * GenerateGrammar builds the named nonterminals that parse free-text references, including dash
 * ranges and comma or semicolon lists. The field names returned by the hierarchy properties must
 * match the names the grammar assigns results to, or parsed values would not land in the point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    using Grammar;
    using System.Linq.Expressions;

    /// <summary>
    /// Sealed subclass that supplies the field layout, string form and grammar; the parsing and
    /// hierarchy machinery itself comes from GrammarDrivenDataTypeBase.
    /// </summary>
    public sealed class MiddleAssyrianLawsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Accepts one, two or three dot-separated segments, letters then digits then letters,
        /// anchored at both ends. For example, "b.12.a" fills all three groups, "b.12" fills two
        /// and "b" fills one. ExplicitCapture keeps the unnamed groups from capturing, so only the
        /// three named groups are read.
        /// </summary>
        private static readonly Regex s_reMiddleAssyrianLawsDataTypeReference = new Regex(
    @"^(?'segment1'[a-z]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[a-z]+))?)?$",
    RegexOptions.ExplicitCapture |
    RegexOptions.IgnorePatternWhitespace |
    RegexOptions.CultureInvariant);

        /// <summary>
        /// Initializes a new instance of the <see cref="MiddleAssyrianLawsDataType"/> class.
        /// </summary>
        /// <param name="strName">Name of the data type.</param>
        public MiddleAssyrianLawsDataType(string strName)
            : base(strName)
        {
        }

        #region StartHierarchy/EndHierarchy/LinkedFields

        /// <summary>
        /// Level order is field1, field2, field3; GenerateGrammar fills field1 from letters, field2
        /// from Arabic numbers and field3 from lower-case letters.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3", }; }
        }

        /// <summary>
        /// Mirrors StartHierarchy level for level, so index i of each array names the same level of
        /// a range's start and end.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3", }; }
        }

        /// <summary>
        /// Interleaves each start field with the end field of the same level, pairing them by
        /// level.
        /// </summary>
        protected override string[] LinkedFields
        {
            get { return new string[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3", }; }
        }

        #endregion

        #region RenderCase

        /// <summary>
        /// Keeps the base render case and appends "typeCG" only when the first value is 85, the
        /// same value that the tablet-combo productions in GenerateGrammar assign to start-field1
        /// or end-field1.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder builder = new StringBuilder(base.DeterminePointRenderCase(point));

            // check for CG type
            if (point.Values.Count >= 1 && point.Values[0] == 85)
                builder.Append("typeCG");

            return (builder.ToString());
        }

        #endregion

        #region ToString

        /// <summary>
        /// Produces the compact form that PointValuesFromStringData reads back: the first and third
        /// values are rendered as lower-case letter numerals and the second as an invariant-culture
        /// integer, joined by periods.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder builder = new StringBuilder();
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int iValues = values.Count;
            // A point with no values yields an empty string. Each deeper level is written only
            // when the level above it exists, so gaps cannot appear.
            if (iValues > 0)
            {
                builder.Append(AlphabeticNumerals.ToLowerCaseString(values[0]));
                if (iValues > 1)
                {
                    builder.Append(".");
                    builder.Append(values[1].ToString(CultureInfo.InvariantCulture));
                    if (iValues > 2)
                    {
                        builder.Append(".");
                        builder.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
                    }
                }
            }
            return (builder.ToString());
        }

        #endregion

        #region Parsing

        /// <summary>
        /// Reverses PointToStringData: each regex segment that matched adds one value in level
        /// order, so the returned array has one to three entries. For example, "b.12" gives the
        /// letter value of "b" followed by 12.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> lstValues = new List<int>();
            Match match = s_reMiddleAssyrianLawsDataTypeReference.Match(segData.ToString());
            // A string that fails the pattern, such as "b..a", an upper-case segment or an empty
            // segment, throws FormatException, and the message quotes segData.Owner.
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            if (match.Groups["segment1"].Success)
                lstValues.Add(AlphabeticNumerals.ToInteger(match.Groups["segment1"].Value));
            // NumberStyles.None permits only the digits the regex already guarantees. A digit run
            // too long for an int still throws OverflowException.
            if (match.Groups["segment2"].Success)
                lstValues.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            if (match.Groups["segment3"].Success)
                lstValues.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3"].Value));
            return (lstValues.ToArray());
        }

        #endregion

        #region Grammar

        /// <summary>
        /// Factory that constructs the type and calls Initialize on it before returning it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            MiddleAssyrianLawsDataType result = new MiddleAssyrianLawsDataType(strName);
            result.Initialize();
            return (result);
        }

        /// <summary>
        /// Builds every grammar element as a named entry in one dictionary and returns that
        /// dictionary. Separators and single fields are defined first, then range, list and
        /// entry-point nonterminals are composed from them. Nonterminals are looked up by name, so
        /// a production may refer to one whose own productions are added further down.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Looks a name up and creates an empty NonTerminal on first use. This lets rules refer
            // to elements such as "tablet-ending" before their productions are added.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The `as` cast yields null for any entry that is not a NonTerminal, so fnGetEl is
            // used only on names this method defines itself.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetEl = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These base elements must be added before any fnGetElement call asks for their names;
            // otherwise the lazy lookup would already have created a placeholder and Add would
            // throw on the duplicate key.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Reads a comma-grouped number: one or two digits, a comma, then three digits. For
            // example, "12,345" gives 12 * 1000 + 345 = 12345, and its Original is the
            // concatenation of the three parts' Original text.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal => nonTerminal
                    .AddProduction(new Production<string, GrammarParsingResult>(
                        list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                            str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                            str => Regex.IsMatch(str, @"[0-9]{3}"))))));

            // Both entries come from the title table; "datatype-name" supplies the reference title
            // and "tablet-combo" an alternative spelling for the first level.
            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
            dictElements.Add("tablet-combo", ValuesFromTitleTable(culture, parseType, "tablet-combo", "CandG"));

            Production<string, GrammarParsingResult> production;

            // Colon, dash and period tolerate optional whitespace on both sides.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(":", culture, parseType),
                                          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetEl("colon").AddProduction(production);

            // \p{Pd} matches any Unicode dash punctuation character, so a hyphen and other dash
            // characters all act as a range separator.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchRegex(@"\p{Pd}"),
                                          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetEl("dash").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(".", culture, parseType),
                                          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetEl("period").AddProduction(production);

            // Unlike the colon and dash, semicolon and comma require whitespace after them, so
            // "a;b" is not read as a list.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(";", culture, parseType),
                                          fnGetElement("ws"));
            fnGetEl("semicolon-ws").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(",", culture, parseType),
                                          fnGetElement("ws"));
            fnGetEl("comma-ws").AddProduction(production);

            production = CreateProduction(MatchString("§", culture, parseType));
            fnGetEl("section-sym").AddProduction(production);

            // Each level's start and end elements parse the same token and differ only in the
            // field the result is stored in.
            production = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetEl("end-subsection").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetEl("start-subsection").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetEl("end-section").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetEl("start-section").AddProduction(production);

            // Maps a tablet-combo title value to end-field1 = 85. The keyed CreateProduction
            // overload can return null, and the alternative is then omitted.
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] {new KeyValuePair<string, int>("end-field1", 85)}, fnGetElement("tablet-combo"));
            if (production != null) fnGetEl("end-tablet").AddProduction(production);
            // end-tablet always has the upper-letter alternative, whether or not the tablet-combo
            // production was added above it.
            production = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetEl("end-tablet").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetEl("start-tablet").AddProduction(production);
            production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] {new KeyValuePair<string, int>("start-field1", 85)}, fnGetElement("tablet-combo"));
            if (production != null) fnGetEl("start-tablet").AddProduction(production);

            production = CreateProduction(fnGetElement("datatype-name"));
            fnGetEl("title").AddProduction(production);

            // A list item may be separated by ", " or "; ".
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetEl("list-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetEl("list-sep").AddProduction(production);

            // Only optional whitespace lies between section and subsection, so both "12a" and "12
            // a" parse.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetEl("section-subsection-sep").AddProduction(production);

            // Between tablet and section, either a colon or optional whitespace followed by an
            // optional § sign. Because both parts of the second form are optional, a section
            // number may follow the tablet letter directly.
            production = CreateProduction(fnGetElement("colon"));
            fnGetEl("tablet-section-sep").AddProduction(production);
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          fnGetElement("section-sym").AsOptional(GrammarParsingResult.Empty));
            fnGetEl("tablet-section-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetEl("title-tablet-sep").AddProduction(production);

            // An anchored reference begins at tablet level, either with a bare tablet or with a
            // title before it; "-ending" forms describe a range end and "-range" forms a complete
            // start.
            production = CreateProduction(fnGetElement("tablet-ending"));
            fnGetEl("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("tablet-range"));
            fnGetEl("anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("title-ending"));
            fnGetEl("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("title-range"));
            fnGetEl("anchored-range").AddProduction(production);

            // After a list separator, the next subsection item may be a fully anchored reference
            // or just another subsection range; for tablets only an anchored reference is allowed.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetEl("next-subsection").AddProduction(production);
            production = CreateProduction(fnGetElement("subsection-range"));
            fnGetEl("next-subsection").AddProduction(production);
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetEl("next-tablet").AddProduction(production);

            // List productions are added only when parseType is not Frozen. Each list rule
            // validates the first item alone and then again after the separator and the
            // AsNext-tagged next item are combined with it.
            if (parseType != ParseType.Frozen)
            {
                production = CreateProduction(
                    fnGetElement("end-subsection")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-subsection").Transform(GrammarParsingResult.AsNext))
                        .Validate(ValidateSequence));
                fnGetEl("subsection-ending-asc").AddProduction(production);
            }
            // The single-subsection ending is added in every parse type, so end-subsection stays
            // available when list forms are left out.
            production = CreateProduction(fnGetElement("end-subsection"));
            fnGetEl("subsection-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetEl("subsection-ending").AddProduction(production);
            // A subsection range end is either a full anchored end or an optional section plus a
            // subsection. For example, "12a-13c" ends at section 13 subsection c, and "12a-c" ends
            // at subsection c alone.
            production = CreateProduction(fnGetElement("section-ending-desc").AsOptional(GrammarParsingResult.Empty),
                                          fnGetElement("subsection-ending-asc"));
            fnGetEl("subsection-ending").AddProduction(production);
            if (parseType != ParseType.Frozen)
            {
                production = CreateProduction(fnGetElement("start-subsection")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-subsection").Transform(GrammarParsingResult.AsNext))
                        .Validate(ValidateSequence));
                fnGetEl("subsection-asc").AddProduction(production);
            }
            // A start subsection with an optional dash and end. For example, "a-c" sets
            // start-field3 to a and end-field3 to c.
            production = CreateProduction(fnGetElement("start-subsection"),
                                          fnGetElement("dash")
                                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("subsection-ending"))
                                              .AsOptional(GrammarParsingResult.Empty));
            fnGetEl("subsection-asc").AddProduction(production);
            // The leading section is optional, so a subsection range may be "12a-c" or just "a-c";
            // ValidateRange runs on the section part and again on the combined result.
            production = CreateProduction(fnGetElement("section-desc").AsOptional(GrammarParsingResult.Empty)
                                              .Validate(ValidateRange)
                                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("subsection-asc"))
                                              .Validate(ValidateRange));
            fnGetEl("subsection-range").AddProduction(production);
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetEl("next-section").AddProduction(production);
            production = CreateProduction(fnGetElement("section-range"));
            fnGetEl("next-section").AddProduction(production);
            // An end section must be followed by the section-subsection separator when it precedes
            // an end subsection.
            production = CreateProduction(fnGetElement("end-section"), fnGetElement("section-subsection-sep"));
            fnGetEl("section-ending-desc").AddProduction(production);
            if (parseType != ParseType.Frozen)
            {
                production = CreateProduction(fnGetElement("end-section")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-section").Transform(GrammarParsingResult.AsNext))
                        .Validate(ValidateSequence));
                fnGetEl("section-ending-asc").AddProduction(production);
            }
            // An end section may carry its own end subsection. For example, "14b" sets end-field2
            // = 14 and end-field3 = b.
            production = CreateProduction(fnGetElement("end-section"),
                                          fnGetElement("section-subsection-sep")
                                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("subsection-ending-asc"))
                                              .AsOptional(GrammarParsingResult.Empty));
            fnGetEl("section-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetEl("section-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("section-ending-asc"));
            fnGetEl("section-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("start-section"), fnGetElement("section-subsection-sep"));
            fnGetEl("section-desc").AddProduction(production);
            // After a start section, either a dash and a section ending such as "12-14", or a
            // start subsection continuing downward such as "12a-c".
            production = CreateProduction(fnGetElement("dash"), fnGetElement("section-ending"));
            fnGetEl("section-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("section-subsection-sep"), fnGetElement("subsection-asc"));
            fnGetEl("section-cont").AddProduction(production);
            if (parseType != ParseType.Frozen)
            {
                production = CreateProduction(
                    fnGetElement("start-section")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-section").Transform(GrammarParsingResult.AsNext))
                        .Validate(ValidateSequence));
                fnGetEl("section-asc").AddProduction(production);
            }
            // A start section with an optional continuation. For example, "12" alone sets only
            // start-field2, while "12-14" adds end-field2 = 14.
            production = CreateProduction(fnGetElement("start-section"),
                                          fnGetElement("section-cont").AsOptional(GrammarParsingResult.Empty));
            fnGetEl("section-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("section-asc")
                                              .Validate(ValidateRange)
                                              .Validate(ValidateRange));
            fnGetEl("section-range").AddProduction(production);

            if (parseType != ParseType.Frozen)
            {
                production = CreateProduction(fnGetElement("end-tablet")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-tablet").Transform(GrammarParsingResult.AsNext))
                        .Validate(ValidateSequence));
                fnGetEl("tablet-ending-asc").AddProduction(production);
            }
            // An end tablet may carry an end section chain. For example, "B 3b" sets end-field1,
            // end-field2 = 3 and end-field3 = b.
            production = CreateProduction(fnGetElement("end-tablet"),
                                          fnGetElement("tablet-section-sep")
                                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("section-ending-asc"))
                                              .AsOptional(GrammarParsingResult.Empty));
            fnGetEl("tablet-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("tablet-ending-asc"));
            fnGetEl("tablet-ending").AddProduction(production);

            // After a start tablet, either a dash and a full anchored end such as "A-B 3", or a
            // section range below the same tablet.
            production = CreateProduction(fnGetElement("dash"), fnGetElement("anchored-ending"));
            fnGetEl("tablet-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("tablet-section-sep"), fnGetElement("section-asc"));
            fnGetEl("tablet-cont").AddProduction(production);
            if (parseType != ParseType.Frozen)
            {
                production = CreateProduction(
                    fnGetElement("start-tablet")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                        .Validate(ValidateSequence));
                fnGetEl("tablet-asc").AddProduction(production);
            }
            // Trace of "A 12a-c": start-tablet reads A, the whitespace form of tablet-section-sep
            // leads into section-asc with start-section 12, and subsection-asc then takes a as the
            // start subsection and c as the end subsection.
            production = CreateProduction(fnGetElement("start-tablet"),
                                          fnGetElement("tablet-cont").AsOptional(GrammarParsingResult.Empty));
            fnGetEl("tablet-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("tablet-asc")
                                              .Validate(ValidateRange)
                                              .Validate(ValidateRange));
            fnGetEl("tablet-range").AddProduction(production);
            // A title-anchored end, such as a title followed by "B 3", used when a range's end
            // repeats the title.
            production = CreateProduction(fnGetElement("title"),
                                          fnGetElement("title-tablet-sep"),
                                          fnGetElement("tablet-ending-asc"));
            fnGetEl("title-ending").AddProduction(production);
            // A title, optional whitespace and a tablet range; ValidateRange checks the title
            // alone and then the combined reference.
            production = CreateProduction(fnGetElement("title")
                                              .Validate(ValidateRange)
                                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-tablet-sep"))
                                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("tablet-asc"))
                                              .Validate(ValidateRange));
            fnGetEl("title-range").AddProduction(production);

            // detect results
            production = CreateProduction(fnGetElement("title-range"));
            // Detection accepts only title-anchored references, so untitled text such as "A 12" is
            // not detected.
            fnGetEl("detect").AddProduction(production);

            // parse-full results
            production = CreateProduction(parseType, 80, 80, null, fnGetElement("tablet-range"));
            // A bare tablet range is accepted for full parsing only when this keyed
            // CreateProduction overload returns a production; a title range is always accepted.
            if (production != null) fnGetEl("parse").AddProduction(production);
            production = CreateProduction(fnGetElement("title-range"));
            fnGetEl("parse").AddProduction(production);

            // parse-subsection results
            production = CreateProduction(fnGetElement("anchored-range"));
            // Each level entry point accepts an anchored reference plus one shorter form: level1
            // falls back to the full parse rule, level2 to a bare section range and level3 to a
            // bare subsection range.
            fnGetEl("parse-level1").AddProduction(production);
            production = CreateProduction(fnGetElement("parse"));
            fnGetEl("parse-level1").AddProduction(production);

            // parse-section results
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetEl("parse-level2").AddProduction(production);
            production = CreateProduction(fnGetElement("section-range"));
            fnGetEl("parse-level2").AddProduction(production);

            // parse-tablet results
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetEl("parse-level3").AddProduction(production);
            production = CreateProduction(fnGetElement("subsection-range"));
            fnGetEl("parse-level3").AddProduction(production);

            // parse-none results
            production = CreateProduction(fnGetElement("parse"));
            // parse-none and parse-data-type are aliases that both resolve to the full parse rule.
            fnGetEl("parse-none").AddProduction(production);

            // parse-data-type
            production = CreateProduction(fnGetElement("parse-none"));
            fnGetEl("parse-data-type").AddProduction(production);

            // The dictionary holds every element by name, including the base elements added at the
            // start.
            return dictElements;
        }

        #endregion
    }
}
