/*
 * Converts references made of a numeric law and an optional letter between their stored form (such
 * as "12" or "12.b") and integer point values, and builds the grammar that recognises such
 * references in text. PointToStringData and PointValuesFromStringData are inverses over at most
 * two levels: the law number first, then the letter's alphabetic value. GenerateGrammar builds a
 * dictionary of named elements whose Transform(AsField(...)) calls fill the same field names that
 * StartHierarchy and EndHierarchy list. Create is the entry point: it constructs the type and
 * calls Initialize before handing it out.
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
    /// Grammar-driven data type with two hierarchy levels, a law number and a letter under it; the
    /// stored form and the grammar fields both follow that two-level order.
    /// </summary>
    public sealed class HammurabiBALDataType : GrammarDrivenDataTypeBase
    {
        #region GrammarDrivenDataTypeBase content

        /// <summary>
        /// Accepts only a whole string of decimal digits, optionally followed by a dot and letters;
        /// IgnoreCase lets "12.B" through, and ExplicitCapture keeps only the named groups "law"
        /// and "letter".
        /// </summary>
        private static readonly Regex s_reHammurabibalgapDataTypeReference = new Regex(
                                                              @"^(?'law'[0-9]+)(\.(?'letter'[a-z]+))?$",
                                                              RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Writes the first value in decimal and, when there is a second, appends '.' and its
        /// lowercase alphabetic form; any value after the second is not written, and an empty
        /// collection gives an empty string.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var sbResult = new StringBuilder();

            NumericHierarchyReferencePointValueCollection nhpvcValues = point.Values;
            int cValues = nhpvcValues.Count;

            if (cValues > 0)
            {
                sbResult.Append(nhpvcValues[0].ToString());

                if (cValues > 1)
                {
                    sbResult.Append('.');
                    // The letter level is stored as an integer and only turned into letters here,
                    // so the reverse step in PointValuesFromStringData must use the matching
                    // AlphabeticNumerals conversion.
                    sbResult.Append(AlphabeticNumerals.ToLowerCaseString(nhpvcValues[1]));
                }
            }

            return sbResult.ToString();
        }

        /// <summary>
        /// Parses the stored form back into point values: slot 0 holds the law number and slot 1
        /// the letter value, and unset slots stay 0 until the final trim.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            var anValues = new int[2];

            Match matchReference = s_reHammurabibalgapDataTypeReference.Match(segData.ToString());
            // The exception message quotes segData.Owner rather than the segment text that failed
            // to match.
            if (!matchReference.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            Group groupLaw = matchReference.Groups["law"];
            // The law group is required by the pattern, so once the match succeeds this test
            // always passes; the letter is read only inside it.
            if (groupLaw.Success)
            {
                // int.Parse throws OverflowException for a digit run too large for Int32, even
                // though the regex accepts any number of digits.
                anValues[0] = int.Parse(groupLaw.Value);

                Group groupLetter = matchReference.Groups["letter"];
                if (groupLetter.Success)
                    anValues[1] = AlphabeticNumerals.ToInteger(groupLetter.Value);
            }

            // Trailing zero entries are dropped, so "12" gives a one-element array instead of {
            // 12, 0 }; a law of "0" with no letter gives an empty array.
            return anValues.TrimEndWhere(nValue => nValue == 0).ToArray();
        }

        public HammurabiBALDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// These names must match the AsField names used in GenerateGrammar: field1 carries the law
        /// and field2 the letter, for the start and the end of a range.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1", "start-field2" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2" }; }
        }

        /// <summary>
        /// Normal DataType creation function, hooked into the proper parts of <see cref="DataTypeManager"/>.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Initialize has to run before the instance is returned, so callers always get a fully
            // set-up data type. The dtm argument is not used here.
            var dt = new HammurabiBALDataType(strName);
            dt.Initialize();
            return dt;
        }

        #endregion GrammarDrivenDataTypeBase content

        /// <summary>
        /// Builds the grammar for one culture and parse type as a map from element name to
        /// production element. Rules refer to each other by name, and the parse entry points at the
        /// end ("detect", "parse-data-type", "parse-level0" to "parse-level2") are reached through
        /// this map.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element stored under a name, creating and storing an empty NonTerminal
            // on first use, so a rule can name another rule (such as "Letter-ending") before that
            // rule's productions are added.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = delegate(string str)
                {
                    return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
                };

            // The 'as' cast gives null for names already holding a non-NonTerminal element such as
            // "ws" or "arabic", so it is only used for rule names that no element added with Add
            // takes.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = delegate(string str) { return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>; };

            // The shared elements must be added before any fnGetElement call uses these names:
            // otherwise fnGetElement would have stored an empty NonTerminal under the name and
            // this Add would throw on the duplicate key.
            dictElements.Add("ws", Whitespace);

            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Matches one or two digits, a comma and three digits, and computes list[0] * 1000 +
            // list[2], skipping the comma at list[1]; "12,345" gives 12 * 1000 + 345 = 12345, and
            // Original joins the three original texts.
            dictElements.Add("long-arabic",
                             new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
                                 nonTerminal => nonTerminal.AddProduction(
                                     new Production<string, GrammarParsingResult>(
                                         list =>
                                         new GrammarParsingResult(
                                             list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                                         new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                                         MatchString(",", culture, parseType),
                                         new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}"))))));

            // Title names come from the "title" values of the title table. In the rules below,
            // "dash" accepts any Unicode dash punctuation (\p{Pd}) and "plus" a '+', each with
            // optional whitespace on both sides, while ';' and ',' need whitespace after them but
            // not before.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));

            //dash
            fnGetNonTerminal("dash").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            //plus
            fnGetNonTerminal("plus").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString("+", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            //semicolon-ws
            fnGetNonTerminal("semicolon-ws").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")));

            //comma-ws
            fnGetNonTerminal("comma-ws").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")));

            //end-Letter-default

            fnGetNonTerminal("end-Letter-default").AddProduction(
                CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))));

            // Upper and lower case letters are both accepted and tagged as the letter field; the
            // start rules below do the same for start-field2, and the Law rules tag arabic numbers
            // as field1.
            fnGetNonTerminal("end-Letter-default").AddProduction(
                CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))));

            //start-Letter-default

            fnGetNonTerminal("start-Letter-default").AddProduction(
                CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))));

            fnGetNonTerminal("start-Letter-default").AddProduction(
                CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))));

            //end-Law-default

            fnGetNonTerminal("end-Law-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));

            //start-Law-default

            fnGetNonTerminal("start-Law-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));

            //Title-default
            fnGetNonTerminal("Title-default").AddProduction(
                CreateProduction(fnGetElement("Title-table")));

            //list-separator
            fnGetNonTerminal("list-separator").AddProduction(
                CreateProduction(fnGetElement("semicolon-ws")));
            // A list item may follow either a semicolon or a comma, each followed by whitespace.
            fnGetNonTerminal("list-separator").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));

            //range-separator
            fnGetNonTerminal("range-separator").AddProduction(
                CreateProduction(fnGetElement("dash")));

            //X-Y-separator
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction(fnGetElement("plus")));

            //X-YWord-separator
            fnGetNonTerminal("X-YWord-separator").AddProduction(
                CreateProduction(fnGetElement("ws")));
            // A title is separated from the law that follows it by whitespace or by a comma and
            // whitespace.
            fnGetNonTerminal("X-YWord-separator").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));

            //internal-anchored-ending

            fnGetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("Letter-ending")));

            // Internal endings and ranges begin with a bare law or letter, while external ones
            // begin with a title; anchored-ending and anchored-range accept either kind.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("Law-ending")));

            //internal-anchored-range

            fnGetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("Letter-range")));

            fnGetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("Law-range")));

            //external-anchored-ending

            fnGetNonTerminal("external-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("Title-ending")));

            //external-anchored-range

            fnGetNonTerminal("external-anchored-range").AddProduction(
                CreateProduction(fnGetElement("Title-range")));

            //anchored-ending

            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement("internal-anchored-ending")));

            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement("external-anchored-ending")));

            //anchored-range

            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement("internal-anchored-range")));

            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            //next-Letter

            fnGetNonTerminal("next-Letter").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));

            //more-Letter-ending

            if (parseType != ParseType.Navigation)
                fnGetNonTerminal("more-Letter-ending").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)));

            // In Navigation parsing the list continuation above is not added, so this optional
            // production is the only alternative and a reference is not continued into a list.
            fnGetNonTerminal("more-Letter-ending").AddProduction(
                CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            //Letter-ending-cont

            fnGetNonTerminal("Letter-ending-cont").AddProduction(
                CreateProduction(fnGetElement("more-Letter-ending").AsOptional(GrammarParsingResult.Empty)));

            //Letter-default-ending-cont

            fnGetNonTerminal("Letter-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("Letter-ending-cont")));

            //Letter-ending-asc

            fnGetNonTerminal("Letter-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-Letter-default"), fnGetElement("Letter-default-ending-cont")));

            //Letter-ending

            fnGetNonTerminal("Letter-ending").AddProduction(
                CreateProduction(fnGetElement("Letter-ending-asc")));

            //more-Letter

            if (parseType != ParseType.Navigation)
                fnGetNonTerminal("more-Letter").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)));

            // A range separator must be followed by a full anchored ending, so a range's end can
            // be a letter, a law, a law with a letter, or a title-prefixed law.
            fnGetNonTerminal("more-Letter").AddProduction(
                CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));

            //Letter-cont

            fnGetNonTerminal("Letter-cont").AddProduction(
                CreateProduction(fnGetElement("more-Letter").AsOptional(GrammarParsingResult.Empty)));

            //Letter-default-cont

            fnGetNonTerminal("Letter-default-cont").AddProduction(
                CreateProduction(fnGetElement("Letter-cont")));

            //Letter-asc

            fnGetNonTerminal("Letter-asc").AddProduction(
                CreateProduction(fnGetElement("start-Letter-default"), fnGetElement("Letter-default-cont")));

            //Letter-range

            fnGetNonTerminal("Letter-range").AddProduction(
                CreateProduction(fnGetElement("Letter-asc")));

            //next-Law

            fnGetNonTerminal("next-Law").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));

            //more-Law-ending

            if (parseType != ParseType.Navigation)
                fnGetNonTerminal("more-Law-ending").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Law").Transform(GrammarParsingResult.AsNext)));

            // As with more-Letter-ending, Navigation parsing gets only this optional alternative
            // and never continues into a list after a law ending.
            fnGetNonTerminal("more-Law-ending").AddProduction(
                CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            //Law-ending-cont

            fnGetNonTerminal("Law-ending-cont").AddProduction(
                CreateProduction(fnGetElement("more-Law-ending").AsOptional(GrammarParsingResult.Empty)));

            //Law-default-ending-cont

            fnGetNonTerminal("Law-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("Law-ending-cont")));

            // Lets a range end be a law followed by "+" and a letter, filling end-field1 from the
            // number and end-field2 from the letter.
            fnGetNonTerminal("Law-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Letter-ending-asc")));

            //Law-ending-asc

            fnGetNonTerminal("Law-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-Law-default"), fnGetElement("Law-default-ending-cont")));

            //Law-ending

            fnGetNonTerminal("Law-ending").AddProduction(
                CreateProduction(fnGetElement("Law-ending-asc")));

            //more-Law

            if (parseType != ParseType.Navigation)
                fnGetNonTerminal("more-Law").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Law").Transform(GrammarParsingResult.AsNext)));

            // A law start is followed either by another list item, which is tagged AsNext and can
            // again be any anchored range, or by a dash and an ending such as in "12-15".
            fnGetNonTerminal("more-Law").AddProduction(
                CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));

            //Law-cont

            fnGetNonTerminal("Law-cont").AddProduction(
                CreateProduction(fnGetElement("more-Law").AsOptional(GrammarParsingResult.Empty)));

            //Law-default-cont

            fnGetNonTerminal("Law-default-cont").AddProduction(
                CreateProduction(fnGetElement("Law-cont")));

            // Lets a range start be written as a law, "+" and a letter, filling start-field1 and
            // start-field2 before the Letter-default-cont continuation.
            fnGetNonTerminal("Law-default-cont").AddProduction(
                CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Letter-asc")));

            //Law-asc

            fnGetNonTerminal("Law-asc").AddProduction(
                CreateProduction(fnGetElement("start-Law-default"), fnGetElement("Law-default-cont")));

            //Law-range

            fnGetNonTerminal("Law-range").AddProduction(
                CreateProduction(fnGetElement("Law-asc")));

            //Title-default-ending-cont

            fnGetNonTerminal("Title-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Law-ending-asc")));

            //Title-ending-asc

            fnGetNonTerminal("Title-ending-asc").AddProduction(
                CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));

            //Title-ending

            fnGetNonTerminal("Title-ending").AddProduction(
                CreateProduction(fnGetElement("Title-ending-asc")));

            //Title-default-cont

            fnGetNonTerminal("Title-default-cont").AddProduction(
                CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Law-asc")));

            //Title-asc

            fnGetNonTerminal("Title-asc").AddProduction(
                CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));

            //Title-range

            fnGetNonTerminal("Title-range").AddProduction(
                CreateProduction(fnGetElement("Title-asc")));

            //detect

            var optDetect = CreateProduction(parseType, 80, 80, null, fnGetElement("Law-range"));
            // CreateProduction can return null for some parse types, in which case "detect" has
            // only the title-prefixed alternative added below.
            if (optDetect != null)
                fnGetNonTerminal("detect").AddProduction(optDetect);

            // Detection always accepts a title-prefixed range, whatever the result above.
            fnGetNonTerminal("detect").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            //parse-none
            fnGetNonTerminal("parse-none").AddProduction(
                CreateProduction(fnGetElement("detect")));

            //parse-data-type
            fnGetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            // The data type parse accepts either a title-prefixed range or a bare law range; a
            // reference that starts with a letter is not accepted here.
            fnGetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("Law-range")));

            //parse-level0-anchors
            fnGetNonTerminal("parse-level0-anchors").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-level0-anchors").AddProduction(
                CreateProduction(fnGetElement("Law-range")));

            //parse-level0
            fnGetNonTerminal("parse-level0").AddProduction(
                CreateProduction(fnGetElement("parse-level0-anchors")));

            //parse-level1-anchors
            fnGetNonTerminal("parse-level1-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level0-anchors")));

            // Level 1 adds references that start with a bare letter on top of everything level 0
            // accepts; level 2 below adds nothing further and delegates straight to level 1.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(
                CreateProduction(fnGetElement("Letter-range")));

            //parse-level1
            fnGetNonTerminal("parse-level1").AddProduction(
                CreateProduction(fnGetElement("parse-level1-anchors")));

            //parse-level2-anchors
            fnGetNonTerminal("parse-level2-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level1-anchors")));

            //parse-level2
            fnGetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("parse-level2-anchors")));

            // The returned map holds the shared base elements, "long-arabic", "Title-table" and
            // every NonTerminal created by name while building the rules.
            return dictElements;
        }
    }
}
