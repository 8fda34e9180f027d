/*
 * Converts multi-level numeric references for a grammar-driven data type between point values and
 * a period-separated string form, and adjusts how those references are scored, rendered and
 * parsed. Each point holds up to five integers, and the first one selects the per-level rules,
 * such as writing a level as alphabetic numerals instead of decimal digits. PointToStringData and
 * PointValuesFromStringData work as a pair: the format one writes is the one the other's regular
 * expression reads, so a layout change in one usually needs the mirror change in the other.
 * ScoreDetectResult and DeterminePointRenderCase read the same leading values to cap detection
 * scores and to pick render-case suffixes. The Create factory builds and initializes an instance.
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
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven {

    /// <summary>
    /// Sealed grammar-driven data type whose points carry up to five numeric levels, named by
    /// StartHierarchy and EndHierarchy; all of its behaviour lies in the overrides below.
    /// </summary>
    public sealed class PseudepigraphaDataType : GrammarDrivenDataTypeBase {

        #region Override Methods

        /// <summary>This override lowers the score if there is a potential conflict with
        /// the Apocalypse or Galatians data types</summary>
        protected override int ScoreDetectResult(GrammarParsingResult result) {
            // Missing fields count as 0 below, and 0 matches none of the special first values, so
            // a result without a start or end field falls through to the base score unless the
            // other end triggers a rule.
            var dictFields = result.Fields;
            var startBook = dictFields.GetValueOrDefault("start-field1");
            int startBookId = (startBook == null) ? 0 : startBook.NumericValue;
            var endBook = dictFields.GetValueOrDefault("end-field1");
            int endBookId = (endBook == null) ? 0 : endBook.NumericValue;
            // If either end of the range has one of these first values, the score is set to 80
            // instead of the base score.
            var hsetConflicts = new HashSet<int>(new int[] {26, 27, 28});
            if (hsetConflicts.Contains(startBookId) || hsetConflicts.Contains(endBookId)) {
                return 80;
            }
            // For first value 29 the base score is used only when a second value of 6 appears at
            // either end. For example, start 29.6 with end 29.9 reaches the base, while 29.3 alone
            // returns 80 because the missing end chapter is read as 0.
            if (startBookId == 29 || endBookId == 29) {
                var startCh = dictFields.GetValueOrDefault("start-field2");
                int startChapterId = (startCh == null) ? 0 : startCh.NumericValue;
                var endCh = dictFields.GetValueOrDefault("end-field2");
                int endChapterId = (endCh == null) ? 0 : endCh.NumericValue;
                if (startChapterId != 6 && endChapterId != 6) {
                    return 80;
                }
            }
            return base.ScoreDetectResult(result); // nothing unusual found
        }

        /// <summary>
        /// Override to determine if special case render is needed based on a point
        /// value
        /// </summary>
        /// <param name="point">point for which to determine case</param>
        /// <returns>case to render ("none" for no extra processing)</returns>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point) {
            // Starts from the base case string and appends at most one suffix from the chain
            // below, plus possibly ambig. The order of the else-if branches decides overlaps:
            // [89,0,3,2] gets title because that test comes before letter4, while [89,2,3,1] gets
            // letter4.
            var sb = new StringBuilder(base.DeterminePointRenderCase(point));
            int nValueCount = point.Values.Count;
            if (nValueCount > 0) {
                int nBookValue = point.Values[0];
                // Every suffix except ambig needs a second value, so a point with only a first
                // value keeps the base case unless that value is 21.
                if (nValueCount > 1) {
                    if (nBookValue == 2) { // Aris
                        sb.Append("aris");
                    }
                    else if (point.Values[1] == 0 && (nBookValue == 85 || nBookValue == 89)) {
                        sb.Append("title");  // for Odes of Solomon and Psalms of Solomon
                    }
                    else if (nBookValue == 84) {
                        sb.Append("letter2");
                    }
                    else if (nBookValue == 50) {
                        sb.Append("his-jos");
                    }
                    else if (nBookValue == 46) {
                        sb.Append("ja-ja");
                    }
                    else if (nValueCount == 4 &&
                        (nBookValue == 7 || nBookValue == 26 || nBookValue == 29 ||
                        nBookValue == 47 ||
                        nBookValue == 48 || nBookValue == 86 || nBookValue == 87 || 
                        nBookValue == 89)) {
                        sb.Append("letter4");
                    }
                    else if (nValueCount > 2 && nBookValue == 105 && point.Values[1] == 151) { // Psalm 151
                        sb.Append("ps151");
                    }
                    else if (nValueCount > 2 && nBookValue == 105 && (point.Values[1] == 154 || point.Values[1] == 155)) { // Psalm 154-155
                        sb.Append("ps154-155");
                    }
                    else if (nValueCount > 2 && nBookValue == 92) {
                        sb.Append("third-en");
                    }
                    else if (nBookValue == 42 && point.Values[1] == 0) {
                        sb.Append("tsol-pro");
                    }
                    else if (nBookValue == 51) {
                        sb.Append("aristexg");
                    }
                }
                // This check sits outside the count test, so first value 21 gets ambig even with a
                // single value; 21 matches none of the inner branches, so it never gets two
                // suffixes.
                if (nBookValue == 21) {
                    sb.Append("ambig");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Determine the parse context type for the parsing context provided
        /// </summary>
        /// <param name="context">context for which to determine parse context type
        /// </param>
        /// <returns>type of parsing context</returns>
        protected override string DetermineParseContextType(object context) {
            // The accepted contexts are null, this instance and references of this data type; any
            // other object, including a reference owned by another data type, throws.
            if (context == null) {
                return "none";
            }
            else if (context == this) {
                return "data-type";
            }
            else {
                var nh = context as NumericHierarchyReference;
                if (nh != null && nh.DataType == this) {
                    // Only the end point decides the aris prefix. A reference whose end point has
                    // first value 2 yields aris- followed by the base result, whatever its start
                    // point is.
                    var values = nh.EndPoint.Values;
                    if (values != null && values.Count > 0 && values[0] == 2) {
                        return "aris" + "-" + base.DetermineParseContextType(context);
                    }
                    else {
                        return base.DetermineParseContextType(context);
                    }
                }
                else {
                    throw new ArgumentOutOfRangeException("context");
                }
            }
        }

        /// <summary>
        /// Override this member function to convert a single point to the global
        /// verse representation of data (see <see cref="Sytato.Utility.StringSegment"/>
        /// </summary>
        /// <param name="point">point to convert</param>
        /// <returns>string of single point in global-verse data format</returns>
        protected override string PointToStringData(NumericHierarchyReferencePoint point) {
            // Writes each present value joined by periods, choosing per level between decimal
            // digits and the AlphabeticNumerals lower-case form based on the first value; an empty
            // Values list gives an empty string.
            var sb = new StringBuilder();
            var values = point.Values;
            int nNumberOfFields = values.Count;
            if (nNumberOfFields > 0) {
                int nBook = values[0];
                sb.Append(nBook.ToString(CultureInfo.InvariantCulture));
                if (nNumberOfFields > 1) {
                    int nChapterOrTitleNumber = values[1];
                    sb.Append(".");
                    switch (nBook) {
                        case 50: 
                        case 84:
                            // The second level uses alphabetic numerals for first values 50 and
                            // 84.
                            sb.Append(AlphabeticNumerals.ToLowerCaseString(nChapterOrTitleNumber));
                            break;
                        default:
                            sb.Append(nChapterOrTitleNumber.ToString(CultureInfo.InvariantCulture));
                            break;
                    }
                    if (nNumberOfFields > 2) {
                        int nSectionOrTitle4Number = values[2];
                        switch (nBook) {
                            case 50: 
                            case 92:
                                // For first value 92, a third value of 0 is dropped together with
                                // its period, so [92,3,0,5] becomes 92.3.5.
                                // PointValuesFromStringData restores the 0 when it reads a digit
                                // third segment after 92.
                                if (!(nBook == 92 && nSectionOrTitle4Number == 0)) {
                                    sb.Append("." + AlphabeticNumerals.ToLowerCaseString(nSectionOrTitle4Number));
                                }
                                break;
                            default:
                                // Under first value 105, only these three second values write the
                                // third level alphabetically; every other 105 point uses digits.
                                if (nBook == 105 && (nChapterOrTitleNumber == 151 || nChapterOrTitleNumber == 154 || nChapterOrTitleNumber == 155)) {
                                    sb.Append("." + AlphabeticNumerals.ToLowerCaseString(nSectionOrTitle4Number));
                                }
                                else {
                                    sb.Append("." + nSectionOrTitle4Number.ToString(CultureInfo.InvariantCulture));
                                }
                                break;
                        }
                        if (nNumberOfFields > 3) {
                            int section5Number = values[3];
                            sb.Append(".");
                            switch (nBook) {
                                // The fourth level is alphabetic for these first values and for
                                // 105 with second value 151; the fifth level below is always
                                // decimal.
                                case 7: case 21: case 26: case 29: case 86:
                                    sb.Append(AlphabeticNumerals.ToLowerCaseString(section5Number));
                                    break;
                                default:
                                    if (nBook == 105 && nChapterOrTitleNumber == 151) {
                                        sb.Append(AlphabeticNumerals.ToLowerCaseString(section5Number));
                                    }
                                    else {
                                        sb.Append(section5Number.ToString(CultureInfo.InvariantCulture));
                                    }
                                    break;
                            }
                            if (nNumberOfFields > 4) {
                                // Values past the fifth are not written.
                                int nVerseNumber = values[4];
                                sb.Append("." + nVerseNumber.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>Convert from string data (<see cref="Sytato.Utility.StringSegment"/>
        /// to point field values) to array of values per
        /// <see
        /// cref="Sytato.DataTypes.GrammarDriven.NumericHierarchyReferencePoint.Values"
        ///
        /// />
        /// </summary>
        /// <param name="segData">data to convert to an array of point field 
        /// values</param>
        /// <returns>corresponding array of point field values</returns>
        protected override int[] PointValuesFromStringData(StringSegment segData) {
            // Builds the value list level by level from the named regex groups, taking each of
            // levels two to four from whichever of its digit or letter groups matched.
            var listValues = new List<int>();
            Match refMatch = s_rePseudDataTypeReference.Match(segData.ToString());
            // Any text that does not fit the regex throws FormatException naming segData.Owner.
            // This includes an empty string and a letter in the first or fifth segment.
            if (!refMatch.Success) {
                throw new FormatException(
                    "The string '{0}' has an invalid format.".FormatInvariant(segData.Owner));
            }
            var segment1Group = refMatch.Groups["segment1"];
            if (segment1Group.Success) {
                // The regex makes segment one mandatory, so this branch runs on every successful
                // match. NumberStyles.None accepts only digits, and int.Parse throws
                // OverflowException for a digit run beyond the int range.
                listValues.Add(int.Parse(segment1Group.Value, NumberStyles.None, CultureInfo.InvariantCulture));
                var segment2Number = refMatch.Groups["segment2number"];
                var segment2Letter = refMatch.Groups["segment2letter"];
                if (segment2Number.Success || segment2Letter.Success) {
                    // chapter or title number
                    if (segment2Number.Success) {
                        listValues.Add(int.Parse(segment2Number.Value, NumberStyles.None, CultureInfo.InvariantCulture));
                    }
                    else {
                        listValues.Add(AlphabeticNumerals.ToInteger(segment2Letter.Value));
                    }
                    // section or title4(5) number
                    var segment3Number = refMatch.Groups["segment3number"];
                    var segment3Letter = refMatch.Groups["segment3letter"];
                    if (segment3Number.Success || segment3Letter.Success) {
                        // First value 92 is compared as text. A digit third segment after it is
                        // stored as 0 followed by that number, which inverts the omission
                        // PointToStringData makes; a letter third segment is stored directly.
                        if (segment1Group.Value != "92") {
                            if (segment3Number.Success) {
                                listValues.Add(int.Parse(segment3Number.Value, NumberStyles.None, CultureInfo.InvariantCulture));
                            }
                            else {
                                listValues.Add(AlphabeticNumerals.ToInteger(segment3Letter.Value));
                            }
                        }
                        else if (segment3Number.Success) {
                            listValues.Add(0);
                            listValues.Add(int.Parse(segment3Number.Value, NumberStyles.None, CultureInfo.InvariantCulture));
                        }
                        else {
                            listValues.Add(AlphabeticNumerals.ToInteger(segment3Letter.Value));
                        }
                        // section 4 number or title 4
                        var segment4Number = refMatch.Groups["segment4number"];
                        var segment4Letter = refMatch.Groups["segment4letter"];
                        // The nested optional groups in the regex let a later segment match only
                        // when every earlier one did, so each level is read only inside the
                        // previous level's check.
                        if (segment4Number.Success || segment4Letter.Success) {
                            if (segment4Number.Success) {
                                listValues.Add(int.Parse(segment4Number.Value, NumberStyles.None, CultureInfo.InvariantCulture));
                            }
                            else if (segment4Letter.Success) {
                                listValues.Add(AlphabeticNumerals.ToInteger(segment4Letter.Value));
                            }
                            var segment5Number = refMatch.Groups["segment5number"];
                            // Segment five is digits only, matching PointToStringData, which
                            // always writes the fifth value in decimal.
                            if (segment5Number.Success) {
                                listValues.Add(int.Parse(segment5Number.Value, NumberStyles.None, CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }
            return listValues.ToArray();
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Passes the name to the base; Create is the path that also calls Initialize.
        /// </summary>
        public PseudepigraphaDataType(string strName)
            : base(strName) {
        }

        #endregion

        #region Overridden Abstract Properties

        /// <summary>Gets the tokens to use in a reference</summary>
        /// <value>The tokens to use in a reference</value>
        protected override string[] StartHierarchy {
            // Names the grammar fields that hold each level, in the same order as the point
            // Values; ScoreDetectResult reads start-field1 and start-field2 by these names. A new
            // array is returned on every get.
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5"}; }
        }

        protected override string[] EndHierarchy {
            // Counterpart of StartHierarchy for the end point of a range, with the same five
            // levels in the same order.
            get { return new string [] {"end-field1", "end-field2", "end-field3", "end-field4", "end-field5"}; }
        }

        /// <summary>
        /// The grammar of the 5 levels this type holds: the numbers of a point joined by periods (as its string
        /// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
        /// by a comma or semicolon.
        /// No titles are read, so a detection finds nothing; an untitled parse scores 60.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            return GenerateNumberedLevelsGrammar(culture, parseType, null, null, new[] { "parse-aris" });
        }
        #endregion

        #region Creating Methods

        /// <summary>Creation method for the data type factory</summary>
        /// <param name="dtm">The data type manger</param>
        /// <param name="strName">the data type name</param>
        /// <returns>an instance of the data type</returns>
        public static DataType Create(DataTypeManager dtm, string strName) {
            // Initialize is called before the instance is returned to the factory caller; the dtm
            // argument is not used.
            var ptkdt = new PseudepigraphaDataType(strName);
            ptkdt.Initialize();
            return ptkdt;
        }

        #endregion

        #region RegularExpression

        /// <summary>
        /// Shared pattern for the string data format: a digit first segment, then up to three
        /// segments of digits or letters in either case, then a digit fifth segment, all separated
        /// by periods and anchored to the whole string. ExplicitCapture keeps only the named groups
        /// as captures.
        /// </summary>
        private static readonly Regex s_rePseudDataTypeReference =
            new Regex(@"^(?'segment1'[0-9]+)(\.((?'segment2number'[0-9]+)|(?'segment2letter'[a-zA-Z]+))(\.((?'segment3number'[0-9]+)|(?'segment3letter'[a-zA-Z]+))(\.((?'segment4number'[0-9]+)|(?'segment4letter'[a-zA-Z]+))(\.(?'segment5number'[0-9]+))?)?)?)?$",
                      RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        #endregion
    }
}
