/*
 * Converts reference points of up to three levels to and from text, and builds the grammar used to
 * find and parse such references in free text. The values are a lesson number, a sub-number and a
 * sub-letter. PointToStringData writes the compact "lesson.sub.letter" form, and
 * PointValuesFromStringData reads the same form back through one anchored regex. GenerateGrammar
 * fills a dictionary of named grammar elements. It tags each matched number with a field name that
 * equals an entry of StartHierarchy or EndHierarchy, so those arrays and the grammar must change
 * together. Create is the factory: it constructs the type and runs Initialize before handing it
 * out.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    using System.Collections.Generic;
    using System.Linq;
    using Sytato.DataTypes.Grammar;
    using System.Text.RegularExpressions;
    using System;
    using System.Text;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;
    using Sytato.Utility.With;
    using Sytato.Globalization;

    /// <summary>
    /// Every point handled here has up to three values in a fixed order: lesson, sub-number,
    /// sub-letter. The regex groups and the field1/field2/field3 grammar tags both follow this
    /// order.
    /// </summary>
    public sealed class LearningBiblicalHebrewDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Joins the point's values with periods. The first two are written as decimal integers,
        /// and the third goes through AlphabeticNumerals in lower case. Any values after the third
        /// are not written. Values [3, 2] give "3.2", [3, 2, 1] give "3.2." followed by the
        /// lowercase alphabetic form of 1, and an empty collection gives an empty string.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var saBuf = new StringBuilder();
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int count = values.Count;
            // Each period is appended only when a further value exists, so the result never ends
            // with a separator.
            if (count > 0)
            {
                saBuf.Append(values[0].ToString());

                if (count > 1)
                {
                    saBuf.Append('.');
                    saBuf.Append(values[1].ToString());

                    if (count > 2)
                    {
                        saBuf.Append('.');
                        // Only the third level is written as a letter, which matches the subLetter
                        // group that PointValuesFromStringData parses back.
                        saBuf.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
                    }
                }
            }

            return saBuf.ToString();
        }

        /// <summary>
        /// The inverse of PointToStringData. It accepts "lesson", "lesson.sub" or
        /// "lesson.sub.letter", fills a three-slot array and drops trailing zeros. A string that
        /// does not fit the pattern throws FormatException rather than returning a partial result.
        /// </summary>
        protected override Int32[] PointValuesFromStringData(StringSegment segData)
        {
            // Levels absent from the text stay 0, so the trim at the end can remove them.
            var anValues = new[]{0, 0, 0};

            // The pattern is anchored with ^ and $, so the whole segment text must match. Leading
            // or trailing whitespace therefore makes the match fail.
            Match match = s_reStringFormatReference.Match(segData.ToString());

            if (match.Success == false)
            {
                // The message quotes segData.Owner, the string the segment belongs to, not only
                // the segment's own text.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.",
                    segData.Owner));
            }

            Group lessonGroup = match.Groups["lesson"];
            // The pattern requires the lesson group, so after a successful match this test always
            // passes. The nested checks mirror the regex, where subLetter can only match after a
            // subNumber.
            if (lessonGroup.Success == true)
            {
                // Int32.Parse throws OverflowException when the digit run is larger than Int32
                // allows, for example eleven digits.
                anValues[0] = Int32.Parse(lessonGroup.Value);

                Group subNumberGroup = match.Groups["subNumber"];
                if (subNumberGroup.Success == true)
                {
                    anValues[1] = Int32.Parse(subNumberGroup.Value);

                    Group subLetterGroup = match.Groups["subLetter"];
                    if (subLetterGroup.Success == true)
                    {
                        // IgnoreCase lets an uppercase letter match as well. The letter is handed
                        // to AlphabeticNumerals.ToInteger exactly as written.
                        anValues[2] = AlphabeticNumerals.ToInteger(subLetterGroup.Value);
                    }
                }
            }

            // Zero values are trimmed from the end, so "4" yields [4] and "4.2" yields [4, 2].
            // "4.0" also yields [4], because an explicit zero looks the same as a missing level.
            return anValues.TrimEndWhere(nValue => nValue==0).ToArray();
        }


        /// <summary>
        /// A single static instance is shared by every instance of the type, and Regex matching is
        /// thread-safe. ExplicitCapture stops the unnamed parentheses from capturing, so only
        /// lesson, subNumber and subLetter are produced. CultureInvariant keeps the
        /// case-insensitive letter test independent of the current culture.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex(
            @"^(?'lesson'[0-9]+)(\.(?'subNumber'[0-9]+)(\.(?'subLetter'[a-z]))?)?$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);


        public LearningBiblicalHebrewDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// The field names for the start point's three levels, in level order. They equal the tags
        /// given through AsField in start-Lesson-default, start-SubNumber-default and
        /// start-SubLetter-default. A new array is built on every read.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] {"start-field1", "start-field2", "start-field3"}; }
        }

        /// <summary>
        /// The end-point counterpart of StartHierarchy. Its names must match the AsField tags in
        /// end-Lesson-default, end-SubNumber-default and end-SubLetter-default.
        /// </summary>
        protected override String[] EndHierarchy
        {
            get { return new[] {"end-field1", "end-field2", "end-field3"}; }
        }

        /// <summary>
        /// Runs Initialize on the new instance before returning it, so callers of this factory
        /// always receive an initialized data type.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, String strName)
        {
            var dt = new LearningBiblicalHebrewDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Builds the named grammar for one culture and parse type. Each numeric level (Lesson,
        /// SubNumber, SubLetter) has "asc" rules that start at that level and may descend to lower
        /// levels. "range" rules cover a start point with an optional continuation, and "ending"
        /// rules cover the end point after a dash. Repeated AddProduction calls on one name add
        /// alternatives to it. Word-anchored forms put a title or lesson word in front of the
        /// numbers.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // GetOrAddValue returns the stored element or stores a new NonTerminal under that
            // name. A rule can therefore refer to a name whose productions are added later in this
            // method; for example, internal-anchored-ending names SubLetter-ending before it is
            // defined. A misspelled name silently creates an empty rule instead of failing.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

            // The as cast yields null for an entry that is not a NonTerminal, and AddProduction on
            // that null would throw. Use this only for names that are created lazily here or are
            // known to be NonTerminals.
            Func<string, NonTerminal<string, GrammarParsingResult>> getNonTerminal =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // ====
            // Common
            // ====

            dictElements.Add("ws", Whitespace);

            // These Add calls must run before any lookup of the same key. A lookup through
            // fnGetElement would insert a NonTerminal first, and Add would then throw
            // ArgumentException for the duplicate key; the same holds for "ws" above.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // A number written with a thousands comma, built from three parts: the leading digits,
            // the culture-matched comma, and the trailing digits. The comma's value is skipped
            // when the number is computed.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                // Original concatenates the Original text of all three parts, and NumericValue
                // combines the outer two. For tokens "12", "," and "345" the value is 12 * 1000 +
                // 345 = 12345 and the text is "12,345".
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    ls => new GrammarParsingResult(ls.Aggregate("", (st,r) => st + r.Original))
                        { NumberStyle = NumberStyle.Arabic, NumericValue = (ls[0].NumericValue * 1000) + ls[2].NumericValue },
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
                        str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
                        str => Regex.IsMatch(str, @"[0-9]{3}")))
                );
            }));

            // Both tables come from the base class's ValuesFromTitleTable, with the keys "title"
            // and "lesson". They are reached only through Title-default and LessonWord-default,
            // which are the word anchors that can introduce a reference.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            dictElements.Add("lesson-word-table", ValuesFromTitleTable(culture, parseType, "lesson-word-table", "lesson"));

            // production is reassigned by every statement below, but its value is only tested and
            // reused for the two conditional detect alternatives.
            Production<string, GrammarParsingResult> production;
            // \p{Pd} accepts any Unicode dash punctuation, such as hyphen-minus or en dash, with
            // optional whitespace on either side. So "3-5" and "3 – 5" both read as a range.
            getNonTerminal("dash").AddProduction(
                production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                              MatchRegex(@"\p{Pd}"),
                                              fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // Unlike dash, the semicolon and comma separators require whitespace after the mark.
            // "3; 4" is split by them but "3;4" is not.
            getNonTerminal("semicolon-ws").AddProduction(
                production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                              MatchString(";", culture, parseType),
                                              fnGetElement("ws")));

            getNonTerminal("comma-ws").AddProduction(
                production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                              MatchString(",", culture, parseType),
                                              fnGetElement("ws")));

            // Can match nothing, which lets X-SubLetter-separator accept "2b" as well as "2 b".
            getNonTerminal("optional-ws").AddProduction(
                production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("period").AddProduction(
                production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                              MatchString(".", culture, parseType),
                                              fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("colon").AddProduction(
                production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                              MatchString(":", culture, parseType),
                                              fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // Upper and lower case letters are two alternatives that both tag end-field3, so "c"
            // and "C" fill the same level.
            getNonTerminal("end-SubLetter-default").AddProduction(
                production = CreateProduction(
                    fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field3"))
                    ));

            getNonTerminal("end-SubLetter-default").AddProduction(
                production = CreateProduction(
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3"))
                    ));

            getNonTerminal("start-SubLetter-default").AddProduction(
                production = CreateProduction(
                    fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field3"))
                    ));

            getNonTerminal("start-SubLetter-default").AddProduction(
                production = CreateProduction(
                    fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3"))
                    ));

            // Each default number rule reads one Arabic number and tags it with a field name.
            // Those names are the only link between grammar matches and the levels listed in
            // StartHierarchy and EndHierarchy.
            getNonTerminal("end-SubNumber-default").AddProduction(
                production = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
                    ));

            getNonTerminal("start-SubNumber-default").AddProduction(
                production = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
                    ));

            getNonTerminal("end-Lesson-default").AddProduction(
                production = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
                    ));

            getNonTerminal("start-Lesson-default").AddProduction(
                production = CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
                    ));

            // Wraps the table element so the lesson-word and title anchors can be used like any
            // other default rule.
            getNonTerminal("LessonWord-default").AddProduction(
                production = CreateProduction(fnGetElement("lesson-word-table")));

            getNonTerminal("Title-default").AddProduction(
                production = CreateProduction(fnGetElement("Title-table")));

            // Separates items of a list. It is referenced only inside the non-Strict branches
            // below, so Strict grammars never split a reference into list items.
            getNonTerminal("list-separator").AddProduction(
                production = CreateProduction(fnGetElement("semicolon-ws")));

            getNonTerminal("list-separator").AddProduction(
                production = CreateProduction(fnGetElement("comma-ws")));




            getNonTerminal("range-separator").AddProduction(
                production = CreateProduction(fnGetElement("dash")));

            getNonTerminal("X-SubLetter-separator").AddProduction(
                production = CreateProduction(fnGetElement("optional-ws")));

            // Separates a lesson from its sub-number with a colon, a period or bare whitespace.
            // "3:2", "3.2" and "3 2" all give lesson 3, sub-number 2.
            getNonTerminal("X-Y-separator").AddProduction(
                production = CreateProduction(fnGetElement("colon")));

            getNonTerminal("X-Y-separator").AddProduction(
                production = CreateProduction(fnGetElement("period")));

            getNonTerminal("X-Y-separator").AddProduction(
                production = CreateProduction(fnGetElement("ws")));

            // After a lesson word only whitespace may follow. After a title, X-YWord-separator
            // below also allows a comma with whitespace.
            getNonTerminal("XWord-Y-separator").AddProduction(
                production = CreateProduction(
                    fnGetElement("ws")
                    ));

            getNonTerminal("X-YWord-separator").AddProduction(
                production = CreateProduction(
                    fnGetElement("ws")
                    ));

            getNonTerminal("X-YWord-separator").AddProduction(
                production = CreateProduction(fnGetElement("comma-ws")));


            // Internal anchored forms are sub-letter references and lesson-word references.
            // External anchored forms start with a title. anchored-ending and anchored-range below
            // accept either group.
            getNonTerminal("internal-anchored-ending").AddProduction(
                production = CreateProduction(fnGetElement("SubLetter-ending")));

            getNonTerminal("internal-anchored-ending").AddProduction(
                production = CreateProduction(fnGetElement("LessonWord-ending")));

            getNonTerminal("internal-anchored-range").AddProduction(
                production = CreateProduction(fnGetElement("SubLetter-range")));

            getNonTerminal("internal-anchored-range").AddProduction(
                production = CreateProduction(fnGetElement("LessonWord-range")));

            getNonTerminal("external-anchored-ending").AddProduction(
                production = CreateProduction(fnGetElement("Title-ending")));

            getNonTerminal("external-anchored-range").AddProduction(
                production = CreateProduction(fnGetElement("Title-range")));

            getNonTerminal("anchored-ending").AddProduction(
                production = CreateProduction(fnGetElement("internal-anchored-ending")));

            getNonTerminal("anchored-ending").AddProduction(
                production = CreateProduction(fnGetElement("external-anchored-ending")));

            getNonTerminal("anchored-range").AddProduction(
                production = CreateProduction(fnGetElement("internal-anchored-range")));

            getNonTerminal("anchored-range").AddProduction(
                production = CreateProduction(fnGetElement("external-anchored-range")));

            // A list item after a sub-letter reference must be an anchored range: a sub-letter
            // range, a lesson-word reference or a title reference. A bare lesson number is not
            // accepted here.
            getNonTerminal("next-SubLetter").AddProduction(
                production = CreateProduction(fnGetElement("anchored-range")));

            // Added only outside Strict parsing. The following reference is tagged with AsNext,
            // which lets a comma or semicolon list such as "3:2a; 4:1b" continue.
            if (parseType != ParseType.Strict)
            {
                getNonTerminal("more-SubLetter-ending").AddProduction(
                    production = CreateProduction(fnGetElement("list-separator"),
                                                  fnGetElement("next-SubLetter")
                                                      .Transform(GrammarParsingResult.AsNext)));
            }

            // "undefined" is never given a production in this method, so with the optional wrapper
            // this alternative matches empty input. In Strict parsing it is the only alternative.
            getNonTerminal("more-SubLetter-ending").AddProduction(
                production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("SubLetter-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("more-SubLetter-ending").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("SubLetter-default-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("SubLetter-ending-cont")));

            // Supplies the higher levels of an end point before its letter: an optional "lesson:"
            // part, then the sub-number, then the separator. After "3:2a-" the ending may be "c",
            // "4c" or "4:5c", and each level present sets its end field.
            getNonTerminal("desc-from-SubLetter-ending").AddProduction(
                production = CreateProduction(fnGetElement("desc-from-SubNumber-ending").AsOptional(GrammarParsingResult.Empty),
                                              fnGetElement("end-SubNumber-default"),
                                              fnGetElement("X-SubLetter-separator")));

            getNonTerminal("SubLetter-ending-asc").AddProduction(
                production = CreateProduction(fnGetElement("end-SubLetter-default"),
                                              fnGetElement("SubLetter-default-ending-cont")));

            getNonTerminal("SubLetter-ending").AddProduction(
                production = CreateProduction(fnGetElement("desc-from-SubLetter-ending").AsOptional(GrammarParsingResult.Empty),
                                              fnGetElement("SubLetter-ending-asc")));

            if (parseType != ParseType.Strict)
            {
                getNonTerminal("more-SubLetter").AddProduction(
                    production = CreateProduction(fnGetElement("list-separator"),
                                                  fnGetElement("next-SubLetter")
                                                      .Transform(GrammarParsingResult.AsNext)));
            }

            // A sub-letter start may run to any anchored ending, for example "3:2a-c" through
            // SubLetter-ending, or a title-anchored ending.
            getNonTerminal("more-SubLetter").AddProduction(
                production = CreateProduction(fnGetElement("range-separator"),
                                              fnGetElement("anchored-ending")));

            // The optional wrapper makes a start point with no range or list after it a complete
            // match.
            getNonTerminal("SubLetter-cont").AddProduction(
                production = CreateProduction(fnGetElement("more-SubLetter").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("SubLetter-default-cont").AddProduction(
                production = CreateProduction(fnGetElement("SubLetter-cont")));

            // Lets a sub-letter range carry its higher levels, so "2a" and "3:2a" both match
            // SubLetter-range. This is how a full three-level reference also counts as an anchored
            // form.
            getNonTerminal("desc-from-SubLetter").AddProduction(
                production = CreateProduction(fnGetElement("desc-from-SubNumber").AsOptional(GrammarParsingResult.Empty),
                                              fnGetElement("start-SubNumber-default"),
                                              fnGetElement("X-SubLetter-separator")));

            getNonTerminal("SubLetter-asc").AddProduction(
                production = CreateProduction(fnGetElement("start-SubLetter-default"),
                                              fnGetElement("SubLetter-default-cont")));

            getNonTerminal("SubLetter-range").AddProduction(
                production = CreateProduction(fnGetElement("desc-from-SubLetter").AsOptional(GrammarParsingResult.Empty),
                                              fnGetElement("SubLetter-asc")));


            // A list item after a sub-number may be an anchored range or a SubNumber-range,
            // including a bare sub-number such as the "4" in "3:2; 4".
            getNonTerminal("next-SubNumber").AddProduction(
                production = CreateProduction(fnGetElement("anchored-range")));

            getNonTerminal("next-SubNumber").AddProduction(
                production = CreateProduction(fnGetElement("SubNumber-range")));

            if (parseType != ParseType.Strict)
            {
                getNonTerminal("more-SubNumber-ending").AddProduction(
                    production = CreateProduction(fnGetElement("list-separator"),
                                                  fnGetElement("next-SubNumber")
                                                      .Transform(GrammarParsingResult.AsNext)));
            }

            getNonTerminal("more-SubNumber-ending").AddProduction(
                production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("SubNumber-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("more-SubNumber-ending").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("SubNumber-default-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("SubNumber-ending-cont")));

            // The end sub-number either stops (or continues a list) or descends to an end letter,
            // as in the "5b" of "3:2-4:5b".
            getNonTerminal("SubNumber-default-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("X-SubLetter-separator"),
                                              fnGetElement("SubLetter-ending-asc")));

            getNonTerminal("desc-from-SubNumber-ending").AddProduction(
                production = CreateProduction(fnGetElement("end-Lesson-default"),
                                              fnGetElement("X-Y-separator")));

            getNonTerminal("SubNumber-ending-asc").AddProduction(
                production = CreateProduction(fnGetElement("end-SubNumber-default"),
                                              fnGetElement("SubNumber-default-ending-cont")));

            // Three ending shapes follow a sub-number start: an anchored ending, a bare end
            // sub-number as in "3:2-5", or a "lesson:sub" end as in "3:2-4:5".
            getNonTerminal("SubNumber-ending").AddProduction(
                production = CreateProduction(fnGetElement("anchored-ending")));

            getNonTerminal("SubNumber-ending").AddProduction(
                production = CreateProduction(fnGetElement("end-SubNumber-default"),
                                              fnGetElement("more-SubNumber-ending").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("SubNumber-ending").AddProduction(
                production = CreateProduction(fnGetElement("desc-from-SubNumber-ending"),
                                              fnGetElement("SubNumber-ending-asc")));

            if (parseType != ParseType.Strict)
            {
                getNonTerminal("more-SubNumber").AddProduction(
                    production = CreateProduction(fnGetElement("list-separator"),
                                                  fnGetElement("next-SubNumber")
                                                      .Transform(GrammarParsingResult.AsNext)));
            }

            // Both range alternatives start with the dash. A sub-number range may end at an
            // anchored form or at a plain SubNumber-ending.
            getNonTerminal("more-SubNumber").AddProduction(
                production = CreateProduction(fnGetElement("range-separator"),
                                              fnGetElement("anchored-ending")));

            getNonTerminal("more-SubNumber").AddProduction(
                production = CreateProduction(fnGetElement("range-separator"),
                                              fnGetElement("SubNumber-ending")));

            getNonTerminal("SubNumber-cont").AddProduction(
                production = CreateProduction(fnGetElement("more-SubNumber").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("SubNumber-default-cont").AddProduction(
                production = CreateProduction(fnGetElement("SubNumber-cont")));

            // After the start sub-number, the reference either continues (range, list or nothing)
            // or descends into a sub-letter, as in "3:2b".
            getNonTerminal("SubNumber-default-cont").AddProduction(
                production = CreateProduction(fnGetElement("X-SubLetter-separator"),
                                              fnGetElement("SubLetter-asc")));

            getNonTerminal("desc-from-SubNumber").AddProduction(
                production = CreateProduction(fnGetElement("start-Lesson-default"),
                                              fnGetElement("X-Y-separator")));

            getNonTerminal("SubNumber-asc").AddProduction(
                production = CreateProduction(fnGetElement("start-SubNumber-default"),
                                              fnGetElement("SubNumber-default-cont")));

            // The first alternative is a sub-number without a lesson, as in "2-5". The second
            // requires "lesson" and a separator first, as in "3:2-5".
            getNonTerminal("SubNumber-range").AddProduction(
                production = CreateProduction(fnGetElement("start-SubNumber-default"),
                                              fnGetElement("more-SubNumber").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("SubNumber-range").AddProduction(
                production = CreateProduction(fnGetElement("desc-from-SubNumber"),
                                              fnGetElement("SubNumber-asc")));

            // A list item after a lesson reference may be an anchored range or another
            // Lesson-range, as in "3-5; 7".
            getNonTerminal("next-Lesson").AddProduction(
                production = CreateProduction(fnGetElement("anchored-range")));

            getNonTerminal("next-Lesson").AddProduction(
                production = CreateProduction(fnGetElement("Lesson-range")));

            if (parseType != ParseType.Strict)
            {
                getNonTerminal("more-Lesson-ending").AddProduction(
                    production = CreateProduction(fnGetElement("list-separator"),
                                                  fnGetElement("next-Lesson")
                                                      .Transform(GrammarParsingResult.AsNext)));
            }


            getNonTerminal("more-Lesson-ending").AddProduction(
                production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("Lesson-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("more-Lesson-ending").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("Lesson-default-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("Lesson-ending-cont")));

            // An end lesson may carry an end sub-number: in "3-4:5" the ending sets end-field1 to
            // 4 and end-field2 to 5.
            getNonTerminal("Lesson-default-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("X-Y-separator"),
                                              fnGetElement("SubNumber-ending-asc")));

            getNonTerminal("Lesson-ending-asc").AddProduction(
                production = CreateProduction(fnGetElement("end-Lesson-default"),
                                              fnGetElement("Lesson-default-ending-cont")));

            getNonTerminal("Lesson-ending").AddProduction(
                production = CreateProduction(fnGetElement("Lesson-ending-asc")));

            if (parseType != ParseType.Strict)
            {
                getNonTerminal("more-Lesson").AddProduction(
                    production = CreateProduction(fnGetElement("list-separator"),
                                                  fnGetElement("next-Lesson")
                                                      .Transform(GrammarParsingResult.AsNext)));
            }

            getNonTerminal("more-Lesson").AddProduction(
                production = CreateProduction(fnGetElement("range-separator"),
                                              fnGetElement("anchored-ending")));

            getNonTerminal("more-Lesson").AddProduction(
                production = CreateProduction(fnGetElement("range-separator"),
                                              fnGetElement("Lesson-ending")));

            getNonTerminal("Lesson-cont").AddProduction(
                production = CreateProduction(fnGetElement("more-Lesson").AsOptional(GrammarParsingResult.Empty)));

            getNonTerminal("Lesson-default-cont").AddProduction(
                production = CreateProduction(fnGetElement("Lesson-cont")));

            // A start lesson stands alone, as in "3" or "3-5", or descends through the separator
            // into a sub-number, as in "3:2".
            getNonTerminal("Lesson-default-cont").AddProduction(
                production = CreateProduction(fnGetElement("X-Y-separator"),
                                              fnGetElement("SubNumber-asc")));

            getNonTerminal("Lesson-asc").AddProduction(
                production = CreateProduction(fnGetElement("start-Lesson-default"),
                                              fnGetElement("Lesson-default-cont")));

            getNonTerminal("Lesson-range").AddProduction(
                production = CreateProduction(fnGetElement("Lesson-asc")));



            // A lesson word must be followed by whitespace and a lesson ending, so a lesson-word
            // ending is the word plus an end lesson number.
            getNonTerminal("LessonWord-default-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("XWord-Y-separator"),
                                              fnGetElement("Lesson-ending-asc")));

            getNonTerminal("LessonWord-ending-asc").AddProduction(
                production = CreateProduction(fnGetElement("LessonWord-default"),
                                              fnGetElement("LessonWord-default-ending-cont")));

            getNonTerminal("LessonWord-ending").AddProduction(
                production = CreateProduction(fnGetElement("LessonWord-ending-asc")));

            // A lesson-word start is the word, whitespace, then an ordinary Lesson-asc, so the
            // numbers after it follow the same rules as a bare lesson reference.
            getNonTerminal("LessonWord-default-cont").AddProduction(
                production = CreateProduction(fnGetElement("XWord-Y-separator"),
                                              fnGetElement("Lesson-asc")));

            getNonTerminal("LessonWord-asc").AddProduction(
                production = CreateProduction(fnGetElement("LessonWord-default"),
                                              fnGetElement("LessonWord-default-cont")));

            getNonTerminal("LessonWord-range").AddProduction(
                production = CreateProduction(fnGetElement("LessonWord-asc")));



            // A title is followed by whitespace or comma-plus-whitespace, then either lesson
            // numbers or a lesson-word reference.
            getNonTerminal("Title-default-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("X-YWord-separator"),
                                              fnGetElement("Lesson-ending-asc")));

            getNonTerminal("Title-default-ending-cont").AddProduction(
                production = CreateProduction(fnGetElement("X-YWord-separator"),
                                              fnGetElement("LessonWord-ending-asc")));

            getNonTerminal("Title-ending-asc").AddProduction(
                production = CreateProduction(fnGetElement("Title-default"),
                                              fnGetElement("Title-default-ending-cont")));

            getNonTerminal("Title-ending").AddProduction(
                production = CreateProduction(fnGetElement("Title-ending-asc")));

            getNonTerminal("Title-default-cont").AddProduction(
                production = CreateProduction(fnGetElement("X-YWord-separator"),
                                              fnGetElement("Lesson-asc")));

            getNonTerminal("Title-default-cont").AddProduction(
                production = CreateProduction(fnGetElement("X-YWord-separator"),
                                              fnGetElement("LessonWord-asc")));

            getNonTerminal("Title-asc").AddProduction(
                production = CreateProduction(fnGetElement("Title-default"),
                                              fnGetElement("Title-default-cont")));

            getNonTerminal("Title-range").AddProduction(
                production = CreateProduction(fnGetElement("Title-asc")));

            // The five-argument CreateProduction can return null. When it does, that alternative
            // is left out of detect.
            production = CreateProduction(
                parseType,
                80,
                80,
                null,
                fnGetElement("Lesson-range"));

            if (production != null)
            {
                getNonTerminal("detect").AddProduction(production);
            }

            production = CreateProduction(
                parseType,
                80,
                80,
                null,
                fnGetElement("LessonWord-range"));

            if (production != null)
            {
                getNonTerminal("detect").AddProduction(production);
            }

            // Added unconditionally, so detect always accepts title-anchored references whatever
            // happens to the two alternatives above.
            getNonTerminal("detect").AddProduction(
                production = CreateProduction(fnGetElement("external-anchored-range")));

            getNonTerminal("parse-none").AddProduction(
                production = CreateProduction(fnGetElement("detect")));

            // Accepts the three top-level forms: title-anchored, bare lesson and lesson-word
            // references.
            getNonTerminal("parse-data-type").AddProduction(
                production = CreateProduction(fnGetElement("external-anchored-range")));

            getNonTerminal("parse-data-type").AddProduction(
                production = CreateProduction(fnGetElement("Lesson-range")));

            getNonTerminal("parse-data-type").AddProduction(
                production = CreateProduction(fnGetElement("LessonWord-range")));

            // Level 0 accepts only word-anchored references: a title or a lesson word.
            getNonTerminal("parse-level0-anchors").AddProduction(
                production = CreateProduction(fnGetElement("external-anchored-range")));

            getNonTerminal("parse-level0-anchors").AddProduction(
                production = CreateProduction(fnGetElement("LessonWord-range")));

            getNonTerminal("parse-level0").AddProduction(
                production = CreateProduction(fnGetElement("parse-level0-anchors")));

            getNonTerminal("parse-level1-anchors").AddProduction(
                production = CreateProduction(fnGetElement("parse-level0-anchors")));

            // parse-level1 adds bare Lesson-range to the anchors. parse-level1-anchors itself has
            // only the level-0 anchors.
            getNonTerminal("parse-level1").AddProduction(
                production = CreateProduction(fnGetElement("parse-level1-anchors")));

            getNonTerminal("parse-level1").AddProduction(
                production = CreateProduction(fnGetElement("Lesson-range")));

            getNonTerminal("parse-level2-anchors").AddProduction(
                production = CreateProduction(fnGetElement("parse-level1-anchors")));

            getNonTerminal("parse-level2").AddProduction(
                production = CreateProduction(fnGetElement("parse-level2-anchors")));

            // This second alternative joins parse-level2-anchors even though parse-level2 was
            // already built from it. Both statements add to the same stored object, so the order
            // of these calls does not matter.
            getNonTerminal("parse-level2-anchors").AddProduction(
                production = CreateProduction(fnGetElement("SubLetter-range")));

            getNonTerminal("parse-level2").AddProduction(
                production = CreateProduction(fnGetElement("SubNumber-range")));

            // Level 3 adds nothing new: parse-level3-anchors and parse-level3 each accept only
            // what parse-level2-anchors accepts.
            getNonTerminal("parse-level3-anchors").AddProduction(
                production = CreateProduction(fnGetElement("parse-level2-anchors")));

            getNonTerminal("parse-level3").AddProduction(
                production = CreateProduction(fnGetElement("parse-level3-anchors")));


            // The returned dictionary holds every element by name, including rules that were only
            // created through fnGetElement lookups.
            return dictElements;
        }
    }
}
