/*
 * Reads and writes three-level references made of a lesson number, a subsection number and a
 * lowercase letter, held in the fields start-field1..3 and end-field1..3.
 * PointValuesFromStringData uses a regular expression to turn compact dotted text such as "4.2.b"
 * into an integer array. PointToStringData writes such values back in the same dotted form.
 * GenerateGrammar builds the grammar for freer input: dash ranges, lists joined by commas or
 * semicolons, and references led by a title from a name table. All of its nonterminals live in one
 * shared dictionary, so a rule can name another rule before that rule gets its productions.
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
    /// Ties the three-level lesson/subsection/letter layout to the grammar-driven base class: the
    /// compact dotted text form, the start and end field names, and the parse grammar.
    /// </summary>
    public sealed class EssentialsOfNewTestamentGreekDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Matches digits, then optionally a dot and digits, then optionally a dot and lowercase
        /// letters; the letter segment can only appear after the second number, so "4.b" fails and
        /// "4.2.b" passes. IgnorePatternWhitespace makes the line breaks inside the verbatim string
        /// insignificant, and ExplicitCapture keeps the unnamed dot groups from capturing. The ^
        /// and $ anchors force the whole string to match.
        /// </summary>
        private static readonly Regex s_reEssentialsOfNewTestamentGreekDataTypeReference = new Regex(
@"^(?'segment1'[0-9]+)
(\.(?'segment2'[0-9]+)
(\.(?'segment3'[a-z]+))?)?$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        #region Methods protected

        /// <summary>
        /// Writes the values out, dot-separated, in the order they are stored, stopping as soon as
        /// they run out, so [4] gives "4", [4, 2] gives "4.2", and an empty collection gives "".
        /// Any values past the third are ignored.
        /// </summary>
        protected override String PointToStringData(NumericHierarchyReferencePoint point)
        {
	        StringBuilder builder = new StringBuilder();

	        // Both number levels are written with the invariant culture, so the digits do not
	        // depend on the current culture; this matches how PointValuesFromStringData parses
	        // them.
	        NumericHierarchyReferencePointValueCollection values = point.Values;
	        Int32 count = values.Count;

	        // Each early return leaves off the trailing dot, so the text never ends in a
	        // separator, which the regex would reject.
	        if (count <= 0) return builder.ToString();
	        builder.Append(values[0].ToString(CultureInfo.InvariantCulture));
	        if (count <= 1) return builder.ToString();
	        builder.Append(".");
	        builder.Append(values[1].ToString(CultureInfo.InvariantCulture));
	        if (count <= 2) return builder.ToString();
	        builder.Append(".");
	        // The third level is written as lowercase letters through AlphabeticNumerals, the
	        // counterpart of the AlphabeticNumerals.ToInteger call in PointValuesFromStringData.
	        builder.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));

	        return builder.ToString();
        }

        /// <summary>
        /// Gives one, two or three integers for one, two or three matched segments, so "4" gives
        /// [4] and "4.2" gives [4, 2]. "4.2.b" gives [4, 2] plus whatever
        /// AlphabeticNumerals.ToInteger returns for "b".
        /// </summary>
        protected override Int32[] PointValuesFromStringData(StringSegment segData)
        {
            List<Int32> listValues = new List<Int32>();
            // The whole segment must match, so an empty string or stray spaces fail, because
            // segment1 needs at least one digit.
            Match match = s_reEssentialsOfNewTestamentGreekDataTypeReference.Match(segData.ToString());
            // The exception message quotes segData.Owner, the text that owns the segment, rather
            // than the segment on its own.
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            // NumberStyles.None allows digits only, which the regex already guarantees. A number
            // too large for Int32 still makes Int32.Parse throw an OverflowException.
            if (match.Groups["segment1"].Success)
                listValues.Add(Int32.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            if (match.Groups["segment2"].Success)
                listValues.Add(Int32.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            // The segments are checked in order and the regex nests them, so each group can only
            // succeed if the ones before it did; the array never has gaps.
            if (match.Groups["segment3"].Success)
                listValues.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3"].Value));
            return listValues.ToArray();
        }

        #endregion

		#region Constructor

		/// <summary>
		/// Only passes the name to the base class. Create also calls Initialize, so callers outside
		/// the class should use Create.
		/// </summary>
		public EssentialsOfNewTestamentGreekDataType(String strName) : base(strName) { }

		#endregion

		#region Properties

        /// <summary>
        /// The level-one to level-three field names that the literal rules in GenerateGrammar fill
        /// for the start of a reference: the lesson goes to field1, the subsection to field2 and
        /// the letter to field3. Each call returns a new array.
        /// </summary>
        protected override String[] StartHierarchy
        {
            get
            {
                return new[]
                {
                    "start-field1",
                    "start-field2",
                    "start-field3"
                };
            }
        }

        /// <summary>
        /// Mirrors StartHierarchy for the end of a range, using the same level order that
        /// end-lesson, end-subsection and end-letter fill in GenerateGrammar.
        /// </summary>
        protected override String[] EndHierarchy
        {
            get
            {
                return new[]
                {
                    "end-field1",
                    "end-field2",
                    "end-field3"
                };
            }
        }

        /// <summary>
        /// Lists the start and end fields paired level by level (field1 pair, then field2, then
        /// field3), unlike the two hierarchies, which each hold one side only.
        /// </summary>
        protected override String[] LinkedFields
        {
            get
            {
                return new[]
                {
                    "start-field1",
                    "end-field1",
                    "start-field2",
                    "end-field2",
                    "start-field3",
                    "end-field3"
                };
            }
        }

		#endregion

		#region Create

		/// <summary>
		/// Factory with the signature DataTypeManager expects; the DataTypeManager argument is not
		/// used here.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, String strName)
		{
			EssentialsOfNewTestamentGreekDataType essentialsOfNewTestamentGreekDataType = new EssentialsOfNewTestamentGreekDataType(strName);
			// Initialize must run before the instance is handed out; the constructor on its own
			// does not call it.
			essentialsOfNewTestamentGreekDataType.Initialize();
			return essentialsOfNewTestamentGreekDataType;
		}

		#endregion

        #region GenerateGrammar

        /// <summary>
        /// Returns a dictionary from rule names to grammar elements. The entry points are detect,
        /// parse, parse-level1 to parse-level3 and parse-data-type. Every optional branch depends
        /// on parseType, so different parse types give different grammars from the same code.
        /// </summary>
        protected override Dictionary<String, IProductionElement<String, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            Dictionary<String, IProductionElement<String, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Function Definitions
            Func<String, IProductionElement<String, GrammarParsingResult>> fnGetElement = strElementName => dictElements.GetOrAddValue(strElementName, () => new NonTerminal<String, GrammarParsingResult>(strElementName));
            // fnGetElement returns the element stored under a name, or creates and stores an empty
            // NonTerminal for it on first use. This lets rules refer forward, as anchored-ending
            // does to letter-ending before letter-ending has productions. fnGetNonTerminal casts
            // with as, so it gives null for core elements that are not NonTerminals; it is only
            // used on rule names.
            Func<String, NonTerminal<String, GrammarParsingResult>> fnGetNonTerminal = strElementName => fnGetElement(strElementName) as NonTerminal<String, GrammarParsingResult>;

            // Core Elements
            dictElements.Add("ws", Whitespace);                                                         //1 or more whitespace chars
            // The core elements are added with Add before fnGetElement ever looks them up. If
            // GetOrAddValue had already made a placeholder under one of these names, Add would
            // throw on the duplicate key.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Accepts a number written with a thousands comma: one or two digits, a comma, then
            // three digits. Its value is the first part times 1000 plus the third part, so
            // "12,345" gives 12*1000+345 = 12345. Its Original text joins the three pieces, comma
            // included.
            dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                nonTerminal.AddProduction(new Production<String, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = (list[0].NumericValue * 1000) + (list[2].NumericValue)
                    },
                    new Terminal<String, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<String, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}"))));
            }));
            // Registers the title lookup built by ValuesFromTitleTable under "name-table"; the
            // title rule below is its only user.
            dictElements.Add("name-table", ValuesFromTitleTable(culture, parseType, "name-table", "name"));
            //Punctuation
            fnGetNonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                      MatchRegex("\\p{Pd}"),
                                                      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // "dash" above accepts any Unicode dash punctuation (\p{Pd}), not only the hyphen.
            // Both dash and period allow optional whitespace on either side, so "3 - 5" and "3-5"
            // parse alike.
            fnGetNonTerminal("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                      MatchString(".", culture, parseType),
                                                      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Unlike dash and period, the semicolon and comma forms require whitespace after the
            // mark, so "3; 4" is a list while "3;4" cannot match through these rules.
            fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                      MatchString(";", culture, parseType),
                                                      fnGetElement("ws")));
            fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                      MatchString(",", culture, parseType),
                                                      fnGetElement("ws")));
            // Number Styles
            Production<String, GrammarParsingResult> production = CreateProduction(parseType, null, 80, null, fnGetElement("upper-roman"));
            // This CreateProduction overload can return null, depending on parseType; when it
            // does, that Roman numeral style is left out of number-styles.
            if (production != null)
                fnGetNonTerminal("number-styles").AddProduction(production);
            production = CreateProduction(parseType, null, 80, null, fnGetElement("lower-roman"));
            if (production != null)
                fnGetNonTerminal("number-styles").AddProduction(production);
            // Arabic numbers are added with no parseType condition, so number-styles always has at
            // least this one production.
            fnGetNonTerminal("number-styles").AddProduction(
                CreateProduction(fnGetElement("arabic")));

            //Literals
            fnGetNonTerminal("start-letter").AddProduction(
                CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3"))));
            // The literal rules tie each number or letter to its field: lesson to field1,
            // subsection to field2, letter to field3, for both start and end. These names match
            // StartHierarchy and EndHierarchy.
            fnGetNonTerminal("end-letter").AddProduction(
                CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3"))));
            fnGetNonTerminal("start-subsection").AddProduction(
                CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2"))));
            fnGetNonTerminal("end-subsection").AddProduction(
                CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2"))));
            fnGetNonTerminal("start-lesson").AddProduction(
                CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("end-lesson").AddProduction(
                CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("title").AddProduction(
                CreateProduction(fnGetElement("name-table")));

            //Lists
            fnGetNonTerminal("list-sep").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));
            // A list item can be separated by a comma or a semicolon, each requiring the trailing
            // whitespace defined above.
            fnGetNonTerminal("list-sep").AddProduction(
                CreateProduction(fnGetElement("semicolon-ws")));

            //Connectors
            fnGetNonTerminal("subsection-letter-sep").AddProduction(
                CreateProduction(fnGetElement("period")));
            // Both level connectors are the period, so "4.2.b" reads as lesson "4", subsection
            // "2", letter "b".
            fnGetNonTerminal("lesson-subsection-sep").AddProduction(
                CreateProduction(fnGetElement("period")));
            fnGetNonTerminal("title-lesson-sep").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));
            // A title can be followed by a comma and whitespace or by whitespace alone before the
            // lesson number.
            fnGetNonTerminal("title-lesson-sep").AddProduction(
                CreateProduction(fnGetElement("ws")));


            //Letter Range

            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement("letter-ending")));
            // An anchored ending is the part after a dash. It can be a letter-level ending, or a
            // title-led ending that starts a new reference from the title.
            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement("title-ending")));
            
            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement("letter-range")));
            // An anchored range is a letter range or a title range; the next-* rules reuse it so a
            // list item can start a fresh reference of either kind.
            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement("title-range")));
            
            // After a list separator at the letter level, only an anchored range may follow, not a
            // bare subsection or lesson.
            fnGetNonTerminal("next-letter").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));

            // The list form needs the end letter, a separator and a following range that passes
            // ValidateSequence. When parseType is None this production is not added, so only the
            // single end letter below remains.
            if (parseType != ParseType.None)                //Don't make a range out of one letter.
                fnGetNonTerminal("letter-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-letter").Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-letter").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            fnGetNonTerminal("letter-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-letter")));
            // A letter ending can repeat the lesson and subsection, as in "3.2.a-3.2.c", or repeat
            // only the subsection or neither, as in "3.2.a-c".
            fnGetNonTerminal("letter-ending").AddProduction(
                CreateProduction(
                    fnGetElement("lesson-ending-desc"),
                    fnGetElement("subsection-ending-desc"), 
                    fnGetElement("letter-ending-asc")));
            fnGetNonTerminal("letter-ending").AddProduction(
                CreateProduction(
                    fnGetElement("subsection-ending-desc").AsOptional(GrammarParsingResult.Empty), 
                    fnGetElement("letter-ending-asc")));





            // Same list form as letter-ending-asc, but for the start letter. It is likewise added
            // only when parseType is not None.
            if (parseType != ParseType.None)                //Don't start a range with two of the same letter
                fnGetNonTerminal("letter-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-letter").Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            // A start letter stands alone, or is followed by a dash and an anchored ending. The
            // dash and ending are combined first and made optional together, so a dash with no
            // ending does not match this production.
            fnGetNonTerminal("letter-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-letter"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty)));


            // Trace "3.2.a-c": lesson-desc takes "3.", subsection-desc takes "2.", and letter-asc
            // takes "a", the dash and the ending "c". ValidateRange checks both the first part and
            // the whole chain.
            fnGetNonTerminal("letter-range").AddProduction(
                CreateProduction(
                    fnGetElement("lesson-desc").Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("subsection-desc"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("letter-asc")).Validate(ValidateRange)));
            // The second letter-range form has no lesson prefix, and its subsection prefix is
            // optional too, so "2.a-c" and a bare "a-c" are both tried.
            fnGetNonTerminal("letter-range").AddProduction(
                CreateProduction(
                    fnGetElement("subsection-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("letter-asc")).Validate(ValidateRange)));




            //Subsection Range

            fnGetNonTerminal("next-subsection").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            // At the subsection level a list item may be an anchored range or a further subsection
            // range, so subsection lists can chain.
            fnGetNonTerminal("next-subsection").AddProduction(
                CreateProduction(fnGetElement("subsection-range")));

            // A subsection number with its trailing period, used where a letter must follow, as in
            // the "2." of "3.2.c".
            fnGetNonTerminal("subsection-ending-desc").AddProduction(
                CreateProduction(fnGetElement("end-subsection"),
                                 fnGetElement("subsection-letter-sep")));
            // The subsection-level list form; as at the letter level, it is added only when
            // parseType is not None.
            if (parseType != ParseType.None)                //Don't make a range out of one subsection
                fnGetNonTerminal("subsection-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-subsection").Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-subsection").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            // An end subsection can carry a period and letter ending, but the two are only
            // optional together.
            fnGetNonTerminal("subsection-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-subsection"),
                                 fnGetElement("subsection-letter-sep").FollowedBy(GrammarParsingResult.Combine,
                                     fnGetElement("letter-ending-asc")).AsOptional(GrammarParsingResult.Empty)));

            // The subsection-ending productions are tried as alternatives: an anchored ending; a
            // list form with an optional repeated lesson; a repeated lesson with a subsection
            // ending; or a bare end subsection, as in "3.2-4".
            fnGetNonTerminal("subsection-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));
            if (parseType != ParseType.None)                //Don't make a range out of one subsection
                fnGetNonTerminal("subsection-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("lesson-ending-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-subsection"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-subsection").Transform(
                                    GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            fnGetNonTerminal("subsection-ending").AddProduction(
                CreateProduction(fnGetElement("lesson-ending-desc"), fnGetElement("subsection-ending-asc")));
            fnGetNonTerminal("subsection-ending").AddProduction(
                CreateProduction(fnGetElement("end-subsection")));
            fnGetNonTerminal("subsection-desc").AddProduction(
                CreateProduction(fnGetElement("start-subsection"), 
                                 fnGetElement("subsection-letter-sep")));
            // After a start subsection, either a dash leads to a subsection ending, or a period
            // leads into the letter level, as in "2.a-c".
            fnGetNonTerminal("subsection-cont").AddProduction(
                CreateProduction(fnGetElement("dash"), fnGetElement("subsection-ending")));
            fnGetNonTerminal("subsection-cont").AddProduction(
                CreateProduction(fnGetElement("subsection-letter-sep"),
                                 fnGetElement("letter-asc")));
            if (parseType != ParseType.None)                //Don't make a range out of one subsection
                fnGetNonTerminal("subsection-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-subsection").Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-subsection").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            // The subsection-asc fallback is a start subsection on its own, or followed by a
            // continuation, so "2" and "2-4" are both accepted.
            fnGetNonTerminal("subsection-asc").AddProduction(
                CreateProduction(fnGetElement("start-subsection"), 
                                 fnGetElement("subsection-cont").AsOptional(GrammarParsingResult.Empty)));

            // Three subsection-range forms: a required lesson prefix with subsection-asc; a list
            // form gated on parseType; and an optional lesson prefix with a start subsection and
            // an optional dash ending. ValidateRange wraps the whole form in the first and third.
            fnGetNonTerminal("subsection-range").AddProduction(
                CreateProduction(fnGetElement("lesson-desc").Validate(ValidateRange)
                                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("subsection-asc")).Validate(ValidateRange)));
            if (parseType != ParseType.None)            //Don't start a range with two of the same letter
                fnGetNonTerminal("subsection-range").AddProduction(
                    CreateProduction(
                        fnGetElement("lesson-desc").AsOptional(GrammarParsingResult.Empty),
                        fnGetElement("start-subsection").Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-subsection").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            fnGetNonTerminal("subsection-range").AddProduction(
                CreateProduction(fnGetElement("lesson-desc").AsOptional(GrammarParsingResult.Empty),
                                 fnGetElement("start-subsection").Validate(ValidateRange)
                                    .FollowedBy(GrammarParsingResult.Combine,
                                        fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("subsection-ending")).AsOptional(GrammarParsingResult.Empty)).Validate(ValidateRange)));


            fnGetNonTerminal("next-lesson").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            // Lesson-level list items may be an anchored range or another lesson range, mirroring
            // next-subsection.
            fnGetNonTerminal("next-lesson").AddProduction(
                CreateProduction(fnGetElement("lesson-range")));

            // End lesson with its trailing period, used when a subsection number follows, as in
            // the "3." of "3.4".
            fnGetNonTerminal("lesson-ending-desc").AddProduction(
                CreateProduction(fnGetElement("end-lesson"),
                                 fnGetElement("lesson-subsection-sep")));
            if (parseType != ParseType.None)            //Don't make a range out of one lesson
                fnGetNonTerminal("lesson-ending-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("end-lesson").Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-lesson").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            // An end lesson may carry a period and a subsection ending, but only together, as in
            // "5.2".
            fnGetNonTerminal("lesson-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-lesson"),
                                 fnGetElement("lesson-subsection-sep").FollowedBy(GrammarParsingResult.Combine,
                                    fnGetElement("subsection-ending-asc")).AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("lesson-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));
            // A lesson ending is either anchored (a letter-level or title-led ending) or a
            // lesson-level ascending ending.
            fnGetNonTerminal("lesson-ending").AddProduction(
                CreateProduction(fnGetElement("lesson-ending-asc")));

            fnGetNonTerminal("lesson-desc").AddProduction(
                CreateProduction(
                    fnGetElement("start-lesson"),
                    fnGetElement("lesson-subsection-sep")));
            // After a start lesson, a dash leads to a lesson ending ("3-5"), or a period descends
            // into subsection-asc ("3.2-4").
            fnGetNonTerminal("lesson-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("lesson-ending")));
            fnGetNonTerminal("lesson-cont").AddProduction(
                CreateProduction(fnGetElement("lesson-subsection-sep"),
                                 fnGetElement("subsection-asc")));
            if (parseType != ParseType.None)                //Don't make a range out of one lesson
                fnGetNonTerminal("lesson-asc").AddProduction(
                    CreateProduction(
                        fnGetElement("start-lesson").Validate(ValidateSequence)
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                            .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-lesson").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            // The lesson-asc fallback is a start lesson alone or followed by one continuation; the
            // list form above it is added only when parseType is not None.
            fnGetNonTerminal("lesson-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-lesson"), 
                    fnGetElement("lesson-cont").AsOptional(GrammarParsingResult.Empty)));

            // Top of the number-only hierarchy: a lesson range is a lesson-asc with ValidateRange
            // applied.
            fnGetNonTerminal("lesson-range").AddProduction(
                CreateProduction(
                    fnGetElement("lesson-asc").Validate(ValidateRange).Validate(ValidateRange)));

            // A title ending lets the text after a dash start with a title, then a separator, then
            // a lesson ending.
            fnGetNonTerminal("title-ending").AddProduction(
                CreateProduction(
                    fnGetElement("title"),
                    fnGetElement("title-lesson-sep"),
                    fnGetElement("lesson-ending-asc")));

            // A title range is a title from the name table, a comma or whitespace, then a
            // lesson-level reference, with ValidateRange around the whole sequence.
            fnGetNonTerminal("title-range").AddProduction(
                CreateProduction(fnGetElement("title").Validate(ValidateRange)
                                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-lesson-sep"))
                                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("lesson-asc")).Validate(ValidateRange)));

            //Public Productions
            fnGetNonTerminal("detect").AddProduction(
                CreateProduction(fnGetElement("title-range")));

            // As with the Roman styles, this overload may return null for some parseType values;
            // parse then accepts only title-led ranges.
            production = CreateProduction(parseType, 80, 0, null, fnGetElement("lesson-range"));
            if (production != null)
                fnGetNonTerminal("parse").AddProduction(production);
            fnGetNonTerminal("parse").AddProduction(
                CreateProduction(fnGetElement("title-range")));

            // Each parse-levelN rule starts its search at one level: level 3 at letter ranges,
            // level 2 at subsection ranges, and level 1 at the full parse rule. Every one of them
            // also accepts an anchored range.
            fnGetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("letter-range")));

            fnGetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("subsection-range")));

            fnGetNonTerminal("parse-level1").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("parse-level1").AddProduction(
                CreateProduction(fnGetElement("parse")));
            
            // parse-data-type reaches parse through parse-none, adding no productions of its own.
            fnGetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("parse-none")));
            fnGetNonTerminal("parse-none").AddProduction(
                CreateProduction(fnGetElement("parse")));

            // The dictionary holds the core elements plus every name that fnGetElement was given,
            // including rules that ended up with no productions, such as parse when the optional
            // lesson-range production was left out.
            return dictElements;
        }

        #endregion
    }
}
