/*
 * Converts a four-level reference between a stored dotted string and an array of integers, and
 * builds the grammar used to recognize such references in text. PointValuesFromStringData reads
 * the stored form with a fixed regex. PointToStringData writes a point back in the same dotted
 * shape, so the two are expected to round-trip. GenerateGrammar builds a dictionary of named
 * productions for one culture and parse type; in it, the Section, SubSection, Line and LineLetter
 * levels write their numbers into the field names that StartHierarchy and EndHierarchy list.
 * Create constructs an instance and calls Initialize on it before returning it.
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
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed. All of its behavior comes from the overrides below, which sit on top of
    /// GrammarDrivenDataTypeBase.
    /// </summary>
    public sealed class EpicsOfSumerianKingsDataType : GrammarDrivenDataTypeBase
    {
        #region constants
        /// <summary>
        /// Matches the whole stored string, since it is anchored with ^ and $. The first segment is
        /// 1 or 2 (segment1onetwo) or 3 (segment1three). It may be followed by a dotted number,
        /// then a dotted letter or number, then a dotted letter. ExplicitCapture limits captures to
        /// the named groups, and IgnoreCase accepts upper-case letters. Examples: "2.15.c" fills
        /// segment1onetwo, segment2 and segment3letter. "3.4.12.b" fills segment1three, segment2,
        /// segment3number and segment4. "4.1" does not match.
        /// </summary>
        private static readonly Regex s_reEpskDataTypeReference = new Regex("^" +
            @"((?'segment1onetwo'[1-2])" + "|" + @"(?'segment1three'[3]))" + 
            @"(\.(?'segment2'[0-9]+)" + @"(\.((?'segment3letter'[a-z])" + "|" + @"(?'segment3number'[0-9]+))" + @"(\.(?'segment4'[a-z]))?)?)?" + "$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
        #endregion //constants

        #region implement GrammarDrivenDataTypeBase
        /// <summary>
        /// Writes up to four values as dot-separated text. The first and third values are written
        /// as decimal integers and the fourth as a lower-case alphabetic numeral. The second value
        /// is written only when it is nonzero. An empty value collection yields an empty string.
        /// Example: [2, 0, 15] prints as "2.15" because the zero second value is skipped, and [3,
        /// 4, 12] prints as "3.4.12".
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();
            NumericHierarchyReferencePointValueCollection points = point.Values;
            int nCount = points.Count;
            if (nCount > 0)
            {
                sb.Append(points[0].ToString());
                if (nCount > 1)
                {
                    // PointValuesFromStringData stores a zero here for references starting with 1
                    // or 2. Skipping both the value and its separator keeps such a reference in
                    // the short shape the regex accepts.
                    int nSecondValue = points[1];
                    if (nSecondValue != 0)
                    {
                        sb.Append(".");
                        sb.Append(nSecondValue.ToString());
                    }
                    // The third value is printed whether or not the second was. When the second
                    // was skipped, this separator is the only one between the first and third
                    // values.
                    if (nCount > 2)
                    {
                        sb.Append(".");
                        sb.Append(points[2].ToString());
                        if (nCount > 3)
                        {
                            sb.Append(".");
                            // The fourth value is turned back into letters with
                            // AlphabeticNumerals, the same helper family whose ToInteger reads the
                            // letter segments when parsing.
                            sb.Append(AlphabeticNumerals.ToLowerCaseString(points[3]));
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses the stored text with the regex, not with the grammar. Slots that no group fills
        /// keep the array's default of 0, and trailing zeros are removed before the array is
        /// returned. Text that fails the regex throws FormatException, and the message quotes
        /// segData.Owner.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // Four slots, one for each level named in StartHierarchy.
            int[] rgValues = new int[4];

            string strData = segData.ToString();
            Match match = s_reEpskDataTypeReference.Match(strData);

            // No partial result is produced: text outside the regex's shape is rejected here,
            // before any slot is set.
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            Group segment1onetwo = match.Groups["segment1onetwo"];
            Group segment1three = match.Groups["segment1three"];
            // References starting with 1 or 2 leave the second slot at zero. Their dotted number
            // goes into the third slot, and only a letter in the third segment is read, into the
            // fourth slot. Example: "2.15.c" yields [2, 0, 15, ToInteger("c")].
            if (segment1onetwo.Success)
            {
                rgValues[0] = int.Parse(segment1onetwo.Value);
                Group segment2 = match.Groups["segment2"];
                if (segment2.Success)
                {
                    // Set to zero explicitly. PointToStringData checks for zero here so that it
                    // prints these references without an extra segment.
                    rgValues[1] = 0;
                    rgValues[2] = int.Parse(segment2.Value);
                    Group segment3letter = match.Groups["segment3letter"];
                    if (segment3letter.Success)
                    {
                        rgValues[3] = AlphabeticNumerals.ToInteger(segment3letter.Value);
                    }
                }
            }
            else if (segment1three.Success)
            {
                // References starting with 3 fill all four slots in order: number, number, number,
                // letter. Example: "3.4.12.b" yields [3, 4, 12, ToInteger("b")], and "3.4" yields
                // [3, 4, 0, 0] before trimming.
                rgValues[0] = int.Parse(segment1three.Value);
                Group segment2 = match.Groups["segment2"];
                if (segment2.Success)
                {
                    rgValues[1] = int.Parse(segment2.Value);
                    Group segment3number = match.Groups["segment3number"];
                    if (segment3number.Success)
                    {
                        rgValues[2] = int.Parse(segment3number.Value);
                        Group segment4 = match.Groups["segment4"];
                        if (segment4.Success)
                        {
                            rgValues[3] = AlphabeticNumerals.ToInteger(segment4.Value);
                        }
                    }
                }
            }

            // TrimEndWhere is given a zero test, so the returned length follows the deepest level
            // actually present. Example: "2" gives [2, 0, 0, 0], trimmed to [2]. "2.15" gives [2,
            // 0, 15, 0], trimmed to [2, 0, 15]; the inner zero stays because it is not at the end.
            return rgValues.TrimEndWhere(nValue => nValue == 0).ToArray();
        }
        #endregion  //implement GrammarDrivenDataTypeBase

        #region constructor
        /// <summary>
        /// Only passes the name to the base constructor. Create additionally calls Initialize, so
        /// an instance built directly here has not had Initialize run.
        /// </summary>
        public EpicsOfSumerianKingsDataType(string strName) : base(strName)
        {
        }
        #endregion //constructor

        /// <summary>
        /// Start field names, coarsest level first. The start-*-default rules in GenerateGrammar
        /// tag Section, SubSection, Line and LineLetter numbers as start-field1 through
        /// start-field4, in that order. A new array is built on every access.
        /// </summary>
        protected override string[] StartHierarchy { get { return new [] { "start-field1", "start-field2", "start-field3", "start-field4" }; } }
        /// <summary>
        /// The end-side counterparts, filled by the end-*-default rules that follow a range
        /// separator. They have the same count and order as StartHierarchy.
        /// </summary>
        protected override string[] EndHierarchy { get { return new [] { "end-field1", "end-field2", "end-field3", "end-field4" }; } }

        /// <summary>
        /// Factory method. It builds the instance and calls Initialize on it before handing it
        /// back.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            EpicsOfSumerianKingsDataType dt = new EpicsOfSumerianKingsDataType(strName);

            dt.Initialize();

            return dt;
        }

        #region GrammarDrivenDataTypeBase overrides
        /// <summary>
        /// Builds a fresh table of named grammar elements for one culture and parse type. Adding a
        /// production only records it, so rules may be declared in any order; the one exception is
        /// the primitives, which must be added first. Every level follows the same pattern. X-range
        /// reads a reference that starts at level X. X-asc reads a start number and may then
        /// continue with a list, a range or a finer level. The desc-from-X rules supply the coarser
        /// numbers written before X. X-ending and X-ending-asc mirror all of this on the end fields
        /// after a dash.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Keyed by element name. Because all lookups go through fnGetElement, a name used in
            // several productions resolves to the same element instance within one call.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the stored element for a name, or creates, stores and returns an empty
            // NonTerminal for it. This lets a production refer to a rule declared further down;
            // for example, desc-from-SubSection-ending is used well before its own production is
            // added.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => { return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)); };

            // Casts with as, so it yields null for any stored element that is not a NonTerminal.
            // It is called only on names that this method defines as nonterminals itself, never on
            // the primitives.
            Func<string, NonTerminal<string, GrammarParsingResult>> GetNonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // The primitives from the base class are added before any fnGetElement call.
            // Dictionary.Add throws on a duplicate key, so if a rule had looked up "ws" first, a
            // placeholder NonTerminal would already hold the name and this Add would fail.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // long-arabic reads a one- or two-digit terminal, a comma, then a terminal tested with
            // [0-9]{3}. The comma in list[1] is ignored for the value, which is list[0] * 1000 +
            // list[2]. Example: "12,345" gives 12 * 1000 + 345 = 12345, with Original rebuilt by
            // concatenating the three pieces.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                                                                       new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}")),
                                                                       MatchString(",", culture, parseType),
                                                                       new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}"))));
            }));

            // Word tables loaded through ValuesFromTitleTable, each under the name that its
            // *-default rule looks up below. They are registered here, before those rules run, for
            // the same duplicate-key reason as the primitives.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            dictElements.Add("SectionWord-table", ValuesFromTitleTable(culture, parseType, "SectionWord-table", "section"));
            dictElements.Add("SubSectionWord-table", ValuesFromTitleTable(culture, parseType, "SubSectionWord-table", "sub-section"));
            dictElements.Add("LineWord-table", ValuesFromTitleTable(culture, parseType, "LineWord-table", "line"));


            // Reused near the end for the detect productions, because that CreateProduction
            // overload can return null.
            Production<string, GrammarParsingResult> prod;
            // dash allows optional whitespace on both sides of any Unicode dash punctuation
            // character (\p{Pd}). Hyphens and longer dashes therefore all act as range separators.
            GetNonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                   MatchRegex(@"\p{Pd}"),
                                                                   fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // period and colon allow optional whitespace on both sides. semicolon-ws and comma-ws
            // below instead require whitespace after the mark. So "3.4" and "3 . 4" both separate
            // levels, while a list item needs "; " or ", ".
            GetNonTerminal("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                     MatchString(".", culture, parseType),
                                                                     fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("colon").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    MatchString(":", culture, parseType),
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // The trailing ws here is not optional, so this rule needs at least one whitespace
            // after the semicolon.
            GetNonTerminal("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                           MatchString(";", culture, parseType),
                                                                           fnGetElement("ws")));

            GetNonTerminal("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                      MatchString(",", culture, parseType),
                                                                      fnGetElement("ws")));

            // Matches whitespace or nothing. X-LineLetter-separator is built on it, so a letter
            // may follow a line number directly, as in "12a", or after a space, as in "12 a".
            GetNonTerminal("optional-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // A line letter may be upper- or lower-case; both alternatives are tagged as
            // end-field4 or start-field4. PointToStringData always writes the letter in lower
            // case.
            GetNonTerminal("end-LineLetter-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4"))));
            GetNonTerminal("end-LineLetter-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))));
            GetNonTerminal("start-LineLetter-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))));
            GetNonTerminal("start-LineLetter-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))));

            // Line, SubSection and Section numbers are all plain arabic numbers, tagged into
            // fields 3, 2 and 1 respectively. Only the tag tells the levels apart, so the same
            // digits fill different fields depending on which rule reaches them.
            GetNonTerminal("end-Line-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));
            GetNonTerminal("start-Line-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

            GetNonTerminal("LineWord-default").AddProduction(CreateProduction(fnGetElement("LineWord-table")));

            GetNonTerminal("end-SubSection-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
            GetNonTerminal("start-SubSection-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
            GetNonTerminal("SubSectionWord-default").AddProduction(CreateProduction(fnGetElement("SubSectionWord-table")));

            GetNonTerminal("end-Section-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
            GetNonTerminal("start-Section-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
            GetNonTerminal("SectionWord-default").AddProduction(CreateProduction(fnGetElement("SectionWord-table")));

            GetNonTerminal("Title-default").AddProduction(CreateProduction(fnGetElement("Title-table")));

            // A list separator is a semicolon or a comma followed by whitespace; a range separator
            // is a dash.
            GetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            GetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            GetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

            GetNonTerminal("X-LineLetter-separator").AddProduction(CreateProduction(fnGetElement("optional-ws")));

            // Between two numeric levels the separator may be a period, a colon or bare
            // whitespace. "3.4", "3:4" and "3 4" are therefore equivalent alternatives.
            GetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));
            GetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));
            GetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));

            // After a level word, only whitespace may come before the number. Before a level word,
            // the previous number may be followed by whitespace or by a comma and whitespace.
            GetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            GetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            GetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            // Anchored forms begin with a word from a table. Internal anchors use the LineWord,
            // SubSectionWord and SectionWord tables, and the external anchor uses the Title table.
            // anchored-ending and anchored-range each accept either group.
            GetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("LineWord-ending")));
            GetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("SubSectionWord-ending")));
            GetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending")));

            GetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("LineWord-range")));
            GetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("SubSectionWord-range")));
            GetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            GetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));

            GetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));

            GetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
            GetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));

            GetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
            GetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // Every list item after a separator may restart at the same level or switch to an
            // anchored form.
            GetNonTerminal("next-LineLetter").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            GetNonTerminal("next-LineLetter").AddProduction(CreateProduction(fnGetElement("LineLetter-range")));

            // For ForLexing_VoiceRecognition, the list alternative is left out here and in every
            // other more-* rule in this method. That mode keeps range continuations but never uses
            // list-separator.
            if (parseType != ParseType.ForLexing_VoiceRecognition)
            {
                GetNonTerminal("more-LineLetter-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LineLetter").Transform(GrammarParsingResult.AsNext)));
            }
            // undefined is created on demand and gets no production in this method. AsOptional
            // supplies GrammarParsingResult.Empty in its place, so this alternative lets an ending
            // stop without a list.
            GetNonTerminal("more-LineLetter-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("LineLetter-ending-cont").AddProduction(CreateProduction(fnGetElement("more-LineLetter-ending").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("LineLetter-default-ending-cont").AddProduction(CreateProduction(fnGetElement("LineLetter-ending-cont")));

            // Restates the coarser end fields before an end letter: an end line, optional
            // whitespace, and optionally the subsection and section parts through
            // desc-from-Line-ending.
            GetNonTerminal("desc-from-LineLetter-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Line-default"), fnGetElement("X-LineLetter-separator")));

            // After the end letter only list continuations are allowed. No *-ending-cont rule
            // contains a range separator, so a second dash cannot follow an ending.
            GetNonTerminal("LineLetter-ending-asc").AddProduction(CreateProduction(fnGetElement("end-LineLetter-default"), fnGetElement("LineLetter-default-ending-cont")));

            GetNonTerminal("LineLetter-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
            // Because the descending prefix is optional, a lone end letter is accepted after the
            // dash, as in "12a-b".
            GetNonTerminal("LineLetter-ending").AddProduction(CreateProduction(fnGetElement("desc-from-LineLetter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("LineLetter-ending-asc")));

            if (parseType != ParseType.ForLexing_VoiceRecognition)
            {
                GetNonTerminal("more-LineLetter").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LineLetter").Transform(GrammarParsingResult.AsNext)));
            }
            // After a start letter, a dash may lead to an anchored ending or to a
            // LineLetter-ending. When enabled, the list continuation is the first alternative.
            GetNonTerminal("more-LineLetter").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            GetNonTerminal("more-LineLetter").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("LineLetter-ending")));

            GetNonTerminal("LineLetter-cont").AddProduction(CreateProduction(fnGetElement("more-LineLetter").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("LineLetter-default-cont").AddProduction(CreateProduction(fnGetElement("LineLetter-cont")));

            // Supplies the start line, plus optional subsection and section parts, before a start
            // letter, followed by optional whitespace.
            GetNonTerminal("desc-from-LineLetter").AddProduction(CreateProduction(fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Line-default"), fnGetElement("X-LineLetter-separator")));

            GetNonTerminal("LineLetter-asc").AddProduction(CreateProduction(fnGetElement("start-LineLetter-default"), fnGetElement("LineLetter-default-cont")));

            // Example "12a-b": desc-from-LineLetter tags 12 as start-field3, LineLetter-asc tags a
            // as start-field4, and after the dash the ending tags b as end-field4.
            GetNonTerminal("LineLetter-range").AddProduction(CreateProduction(fnGetElement("desc-from-LineLetter").AsOptional(GrammarParsingResult.Empty), fnGetElement("LineLetter-asc")));

            GetNonTerminal("next-Line").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            GetNonTerminal("next-Line").AddProduction(CreateProduction(fnGetElement("Line-range")));

            if (parseType != ParseType.ForLexing_VoiceRecognition)
            {
                GetNonTerminal("more-Line-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("more-Line-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("Line-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("Line-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Line-ending-cont")));
            GetNonTerminal("Line-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-LineLetter-separator"), fnGetElement("LineLetter-ending-asc")));

            // desc-once, desc-some and desc-all cover the three shapes that can come before an end
            // line: section only, subsection only, or section then subsection. Each shape ends
            // with an X-Y-separator.
            GetNonTerminal("desc-once-from-Line-ending").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("desc-some-from-Line-ending").AddProduction(CreateProduction(fnGetElement("end-SubSection-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("desc-all-from-Line-ending").AddProduction(CreateProduction(fnGetElement("desc-from-SubSection-ending"), fnGetElement("end-SubSection-default"), fnGetElement("X-Y-separator")));

            // Merges those shapes into one rule used under letter endings: optional section with
            // subsection, or section alone.
            GetNonTerminal("desc-from-Line-ending").AddProduction(CreateProduction(fnGetElement("desc-from-SubSection-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-SubSection-default"), fnGetElement("X-Y-separator")));
            GetNonTerminal("desc-from-Line-ending").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("Line-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Line-default"), fnGetElement("Line-default-ending-cont")));

            // The third alternative reads a bare end line, with an optional subsection before it,
            // and then only list continuations. The other alternatives go through Line-ending-asc,
            // which can also take an end letter. In "3.4.12-15", the part after the dash can be
            // read as a bare end line, putting 15 in end-field3.
            GetNonTerminal("Line-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
            GetNonTerminal("Line-ending").AddProduction(CreateProduction(fnGetElement("desc-once-from-Line-ending"), fnGetElement("Line-ending-asc")));
            GetNonTerminal("Line-ending").AddProduction(CreateProduction(fnGetElement("desc-some-from-Line-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Line-default"), fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)));
            GetNonTerminal("Line-ending").AddProduction(CreateProduction(fnGetElement("desc-all-from-Line-ending"), fnGetElement("Line-ending-asc")));

            if (parseType != ParseType.ForLexing_VoiceRecognition)
            {
                // Range continuations from a start line end in either an anchored ending or a
                // Line-ending.
                GetNonTerminal("more-Line").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("more-Line").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            GetNonTerminal("more-Line").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Line-ending")));

            GetNonTerminal("Line-cont").AddProduction(CreateProduction(fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("Line-default-cont").AddProduction(CreateProduction(fnGetElement("Line-cont")));
            // After a start line, a letter may follow through X-LineLetter-separator, which moves
            // down to LineLetter-asc.
            GetNonTerminal("Line-default-cont").AddProduction(CreateProduction(fnGetElement("X-LineLetter-separator"), fnGetElement("LineLetter-asc")));

            GetNonTerminal("desc-once-from-Line").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("desc-some-from-Line").AddProduction(CreateProduction(fnGetElement("start-SubSection-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("desc-all-from-Line").AddProduction(CreateProduction(fnGetElement("desc-from-SubSection"), fnGetElement("start-SubSection-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("desc-from-Line").AddProduction(CreateProduction(fnGetElement("desc-from-SubSection").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-SubSection-default"), fnGetElement("X-Y-separator")));
            GetNonTerminal("desc-from-Line").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("Line-asc").AddProduction(CreateProduction(fnGetElement("start-Line-default"), fnGetElement("Line-default-cont")));

            // Example "3.4.12" through desc-all-from-Line: 3 goes to start-field1, 4 to
            // start-field2 after the period, and Line-asc puts 12 in start-field3. The middle
            // alternative also accepts "12" or "4.12".
            GetNonTerminal("Line-range").AddProduction(CreateProduction(fnGetElement("desc-once-from-Line"), fnGetElement("Line-asc")));
            GetNonTerminal("Line-range").AddProduction(CreateProduction(fnGetElement("desc-some-from-Line").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Line-default"), fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)));
            GetNonTerminal("Line-range").AddProduction(CreateProduction(fnGetElement("desc-all-from-Line"), fnGetElement("Line-asc")));

            // The LineWord rules mirror the Line rules but start with a LineWord-table word,
            // whitespace and a line number. An optional coarser prefix before the word is joined
            // by whitespace or by a comma and whitespace.
            GetNonTerminal("LineWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Line-ending-asc")));

            // Either subsection (with optional section) or section alone may come before the line
            // word, separated by X-YWord-separator.
            GetNonTerminal("desc-from-LineWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-SubSection-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-SubSection-default"), fnGetElement("X-YWord-separator")));
            GetNonTerminal("desc-from-LineWord-ending").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("X-YWord-separator")));

            GetNonTerminal("LineWord-ending-asc").AddProduction(CreateProduction(fnGetElement("LineWord-default"), fnGetElement("LineWord-default-ending-cont")));

            GetNonTerminal("LineWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-LineWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("LineWord-ending-asc")));

            // Once the word has been read, parsing continues exactly as for a numbered line,
            // through Line-asc.
            GetNonTerminal("LineWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Line-asc")));

            GetNonTerminal("desc-from-LineWord").AddProduction(CreateProduction(fnGetElement("desc-from-SubSection").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-SubSection-default"), fnGetElement("X-YWord-separator")));
            GetNonTerminal("desc-from-LineWord").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("X-YWord-separator")));

            GetNonTerminal("LineWord-asc").AddProduction(CreateProduction(fnGetElement("LineWord-default"), fnGetElement("LineWord-default-cont")));

            // The prefix is optional, so a reference may begin directly with the line word.
            GetNonTerminal("LineWord-range").AddProduction(CreateProduction(fnGetElement("desc-from-LineWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("LineWord-asc")));

            // Subsection rules follow the same pattern as the line rules. The only coarser level
            // above them is the section, through desc-from-SubSection.
            GetNonTerminal("next-SubSection").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            GetNonTerminal("next-SubSection").AddProduction(CreateProduction(fnGetElement("SubSection-range")));

            if (parseType != ParseType.ForLexing_VoiceRecognition)
            {
                GetNonTerminal("more-SubSection-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SubSection").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("more-SubSection-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("SubSection-ending-cont").AddProduction(CreateProduction(fnGetElement("more-SubSection-ending").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("SubSection-default-ending-cont").AddProduction(CreateProduction(fnGetElement("SubSection-ending-cont")));
            // After an end subsection, the ending may continue down to a line, either by number
            // after an X-Y-separator or by a LineWord after an X-YWord-separator.
            GetNonTerminal("SubSection-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-ending-asc")));
            GetNonTerminal("SubSection-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-ending-asc")));

            GetNonTerminal("desc-from-SubSection-ending").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("SubSection-ending-asc").AddProduction(CreateProduction(fnGetElement("end-SubSection-default"), fnGetElement("SubSection-default-ending-cont")));

            GetNonTerminal("SubSection-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
            // A bare end subsection, followed by optional list continuations, is accepted after
            // the dash.
            GetNonTerminal("SubSection-ending").AddProduction(CreateProduction(fnGetElement("end-SubSection-default"), fnGetElement("more-SubSection-ending").AsOptional(GrammarParsingResult.Empty)));
            GetNonTerminal("SubSection-ending").AddProduction(CreateProduction(fnGetElement("desc-from-SubSection-ending"), fnGetElement("SubSection-ending-asc")));

            if (parseType != ParseType.ForLexing_VoiceRecognition)
            {
                GetNonTerminal("more-SubSection").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SubSection").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("more-SubSection").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            GetNonTerminal("more-SubSection").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("SubSection-ending")));

            GetNonTerminal("SubSection-cont").AddProduction(CreateProduction(fnGetElement("more-SubSection").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("SubSection-default-cont").AddProduction(CreateProduction(fnGetElement("SubSection-cont")));
            GetNonTerminal("SubSection-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-asc")));
            GetNonTerminal("SubSection-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-asc")));

            GetNonTerminal("desc-from-SubSection").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("X-Y-separator")));

            GetNonTerminal("SubSection-asc").AddProduction(CreateProduction(fnGetElement("start-SubSection-default"), fnGetElement("SubSection-default-cont")));

            // A bare start subsection continues only with a list or a range at its own level. A
            // section prefix followed by SubSection-asc may also descend to lines.
            GetNonTerminal("SubSection-range").AddProduction(CreateProduction(fnGetElement("start-SubSection-default"), fnGetElement("more-SubSection").AsOptional(GrammarParsingResult.Empty)));
            GetNonTerminal("SubSection-range").AddProduction(CreateProduction(fnGetElement("desc-from-SubSection"), fnGetElement("SubSection-asc")));

            GetNonTerminal("SubSectionWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("SubSection-ending-asc")));

            // Only a section number can come before the subsection word, because section is the
            // only level above it.
            GetNonTerminal("desc-from-SubSectionWord-ending").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("X-YWord-separator")));

            GetNonTerminal("SubSectionWord-ending-asc").AddProduction(CreateProduction(fnGetElement("SubSectionWord-default"), fnGetElement("SubSectionWord-default-ending-cont")));

            GetNonTerminal("SubSectionWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-SubSectionWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("SubSectionWord-ending-asc")));

            // After the subsection word and whitespace, parsing continues as for a numbered
            // subsection.
            GetNonTerminal("SubSectionWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("SubSection-asc")));

            GetNonTerminal("desc-from-SubSectionWord").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("X-YWord-separator")));

            GetNonTerminal("SubSectionWord-asc").AddProduction(CreateProduction(fnGetElement("SubSectionWord-default"), fnGetElement("SubSectionWord-default-cont")));

            GetNonTerminal("SubSectionWord-range").AddProduction(CreateProduction(fnGetElement("desc-from-SubSectionWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("SubSectionWord-asc")));

            // Section is the top numeric level, so these rules have no desc-from prefixes, and
            // both range and ending reduce to their -asc forms.
            GetNonTerminal("next-Section").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            GetNonTerminal("next-Section").AddProduction(CreateProduction(fnGetElement("Section-range")));

            if (parseType != ParseType.ForLexing_VoiceRecognition)
            {
                GetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("Section-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Section-ending-cont")));
            // An end section may continue directly to a line or to a subsection, by number or by
            // level word. Both the section-line and section-subsection-line shapes are available
            // after any section number.
            GetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-ending-asc")));
            GetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-ending-asc")));
            GetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SubSection-ending-asc")));
            GetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SubSectionWord-ending-asc")));

            GetNonTerminal("Section-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("Section-default-ending-cont")));

            GetNonTerminal("Section-ending").AddProduction(CreateProduction(fnGetElement("Section-ending-asc")));

            if (parseType != ParseType.ForLexing_VoiceRecognition)
            {
                GetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            GetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Section-ending")));

            GetNonTerminal("Section-cont").AddProduction(CreateProduction(fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("Section-cont")));
            // Example "2.15": one reading goes from start section 2 through the period straight to
            // Line-asc, which fills start-field1 and start-field3. Another reading goes through
            // SubSection-asc and fills start-field2 instead.
            GetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-asc")));
            GetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-asc")));
            GetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SubSection-asc")));
            GetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SubSectionWord-asc")));

            GetNonTerminal("Section-asc").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("Section-default-cont")));

            GetNonTerminal("Section-range").AddProduction(CreateProduction(fnGetElement("Section-asc")));

            // A section word must be followed by whitespace and a section number; after that,
            // everything proceeds as for Section-asc or Section-ending-asc.
            GetNonTerminal("SectionWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-ending-asc")));

            GetNonTerminal("SectionWord-ending-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-ending-cont")));

            GetNonTerminal("SectionWord-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending-asc")));

            GetNonTerminal("SectionWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-asc")));

            GetNonTerminal("SectionWord-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-cont")));

            GetNonTerminal("SectionWord-range").AddProduction(CreateProduction(fnGetElement("SectionWord-asc")));

            // A title word must be followed by a section number or a section word, joined by
            // whitespace or by a comma and whitespace; there is no bare title.
            GetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-ending-asc")));
            GetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-ending-asc")));

            GetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));

            GetNonTerminal("Title-ending").AddProduction(CreateProduction(fnGetElement("Title-ending-asc")));

            GetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-asc")));
            GetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-asc")));

            // Title-range is the only route into the external anchor, and it always starts from
            // the title word.
            GetNonTerminal("Title-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));

            GetNonTerminal("Title-range").AddProduction(CreateProduction(fnGetElement("Title-asc")));

            // detect gets the unanchored Section and SectionWord ranges only when
            // CreateProduction, called with this parse type and the two 80 arguments, returns a
            // production. The title-anchored range is added in every case.
            if ((prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Section-range"))) != null) GetNonTerminal("detect").AddProduction(prod);
            if ((prod = CreateProduction(parseType, 80, 80, null, fnGetElement("SectionWord-range"))) != null) GetNonTerminal("detect").AddProduction(prod);
            GetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // parse-none accepts exactly what detect accepts.
            GetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));

            // parse-data-type accepts a title-anchored range, a bare section range or a
            // section-word range.
            GetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            GetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("Section-range")));
            GetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            // Each parse-levelN rule accepts the anchored forms gathered so far plus one
            // unanchored range that starts at level N: none at level 0, Section at 1, SubSection
            // at 2, Line at 3 and LineLetter at 4. The anchor set gains one word table per level
            // up to level 2, and levels 3 and 4 reuse level 2's set.
            GetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            GetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            GetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

            GetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
            GetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("SubSectionWord-range")));

            GetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            // At level 1 a bare number is read as a section. At level 2 a bare number is read as a
            // subsection, so "4" would fill start-field2 there.
            GetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("Section-range")));

            GetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            GetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("LineWord-range")));

            GetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
            GetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("SubSection-range")));

            GetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));

            GetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
            // At level 3 a bare number is read as a line, with an optional following letter
            // through Line-asc.
            GetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("Line-range")));

            GetNonTerminal("parse-level4-anchors").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));

            GetNonTerminal("parse-level4").AddProduction(CreateProduction(fnGetElement("parse-level4-anchors")));
            // At level 4 a bare reference may start with a line and letter, or with a letter
            // alone.
            GetNonTerminal("parse-level4").AddProduction(CreateProduction(fnGetElement("LineLetter-range")));

            // Returns every named element, including nonterminals created lazily through
            // fnGetElement, such as undefined.
            return dictElements;
        }
        #endregion //GrammarDrivenDataTypeBase overrides
    }
}
