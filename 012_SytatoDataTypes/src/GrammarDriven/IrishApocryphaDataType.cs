/*
 * Converts references of a number plus up to two further segments between a hierarchy of values
 * and text, and builds the grammar that finds such references in prose. A point is held as
 * section, kind, third field and fourth field. The kind is never written: 0 is numeric, 1 is
 * letter and 2 is roman, and it is implied by which segment style was read.
 * PointValuesFromStringData and PointToStringData move between that array and dotted text such as
 * 5.3.b. DeterminePointRenderCase and DetermineParseContextType pick a roman or letter variant
 * from the first two values. GenerateGrammar registers named nonterminals, and its rom- and let-
 * level names line up with the prefixes DetermineParseContextType adds.
 */
namespace Sytato.DataTypes.GrammarDriven
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;
	using Grammar;
	using Sytato.Globalization;
	using Utility;
	using Utility.Numerals;
	using Utility.With;

	public sealed class IrishApocryphaDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Matches a whole string of digits, optionally followed by a dot and a run of digits or
		/// lowercase letters, then optionally a second such dot segment; the third segment can only
		/// appear after the second. IgnorePatternWhitespace lets the pattern span lines without the
		/// line breaks and tabs being matched. ExplicitCapture keeps only the named groups, and
		/// because IgnoreCase is not set, uppercase letters fail. Examples: 12, 12.3, 12.c.4 and
		/// 12.3.c match; 12.C and 12. do not.
		/// </summary>
		private static readonly Regex s_reIrishApocryphaDataTypeReference = new Regex(@"^
(?'segment1'[0-9]+)
(
	\.
    (
		(?'segment2number'[0-9]+)
		|
		(?'segment2letter'[a-z]+)
	)
	(
		\.
		(
			(?'segment3number'[0-9]+)
			|
			(?'segment3letter'[a-z]+)
		)
	)?
)?
$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

		#region JSON Format

		/// <summary>
		/// Start field names in hierarchy order. Index 1 is the unwritten kind, which the grammar
		/// only supplies through the start-field2 pairs passed to CreateProduction, never from
		/// matched text.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] {"start-field1", "start-field2", "start-field3", "start-field4"}; }
		}

		/// <summary>
		/// End field names, in the same order and with the same unwritten kind at index 1 as the
		/// start names.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] {"end-field1", "end-field2", "end-field3", "end-field4"}; }
		}

		/// <summary>
		/// Only the first-level start and end fields are listed as the linked pair; levels two to
		/// four are not included.
		/// </summary>
		protected override string[] LinkedFields
		{
			get { return new[] {"start-field1", "end-field1"}; }
		}

		/// <summary>
		/// Returns level3rom for a three-value point, and level4rom for any other count above one,
		/// when the first value is 19 or the kind is 2; every other point keeps the base case. The
		/// builder is seeded with the base result and returned with nothing appended. Example: {19,
		/// 0, 5} gives level3rom, {5, 2, 3, 4} gives level4rom, and {5, 1, 3} gives the base case.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var caseBuilder = new StringBuilder(base.DeterminePointRenderCase(point));
			if (point.Values.Count > 1)
			{
				if ((point.Values[0] == 19) || (point.Values[1] == 2))
				{
					if (point.Values.Count == 3)
						return "level3rom";
					return "level4rom";
				}
			}
			return caseBuilder.ToString();
		}

		#region PointToStringData

		/// <summary>
		/// Writes the first value as invariant digits. Only when there are at least three values
		/// does it write the third value, and with a fourth also the fourth, each after a dot, so a
		/// two-value point prints only its first value. The kind in values[1] picks the style: 0
		/// gives digits then letters, 1 gives letters then digits, 2 gives digits then digits. Any
		/// other kind writes neither segment. Example: {5, 2, 3, 4} gives 5.3.4, and {5, 0, 3, 2}
		/// gives 5.3 followed by a dot and the letters for 2.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
            var strBuilder = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int iValues = values.Count;
			// An empty point yields an empty string.
			if (iValues >= 1)
			{
				strBuilder.Append(values[0].ToString(CultureInfo.InvariantCulture));
				if (iValues > 2)
				{
					if ((values[1] == 0) || (values[1] == 2))
					{
						strBuilder.Append(".");
						strBuilder.Append(values[2].ToString(CultureInfo.InvariantCulture));
					}
					else if (point.Values[1] == 1)
					{
						strBuilder.Append(".");
						strBuilder.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
					}

					// Kinds 1 and 2 put the fourth value in digits and kind 0 puts it in letters,
					// so each kind alternates or repeats styles exactly as the parser reads them
					// back.
					if (iValues > 3)
					{
						if ((values[1] == 1) || (values[1] == 2))
						{
							strBuilder.Append(".");
							strBuilder.Append(values[3].ToString(CultureInfo.InvariantCulture));
						}
						else if (point.Values[1] == 0)
						{
							strBuilder.Append(".");
							strBuilder.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
						}
					}
				}
			}

		    return strBuilder.ToString();
		}

		#endregion

		#region PointValuesFromStringData

		/// <summary>
		/// The result is laid out as section, kind, third field, fourth field. The kind is not
		/// written in the text; it comes from the second segment: 0 when that is digits, 1 when it
		/// is letters, and 2 when digits follow digits. Examples: "5" gives {5}, "5.3" gives {5,
		/// 0, 3}, "5.3.4" gives {5, 2, 3, 4}, and "5.c.4" gives {5, 1, value of c from
		/// AlphabeticNumerals, 4}.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var values = new List<int>();
			// The regex runs on the segment's own text, while the error message below quotes
			// segData.Owner.
			string strInput = segData.ToString();

			Match match = s_reIrishApocryphaDataTypeReference.Match(strInput);

			// Any text the pattern rejects, such as uppercase letters or a trailing dot, ends in a
			// FormatException rather than a partial result.
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			// segment1 is mandatory in the pattern, so after a successful match this branch always
			// adds the first value. NumberStyles.None accepts digits only, and a run too large for
			// int makes int.Parse throw OverflowException.
			if (match.Groups["segment1"].Success)
			{
				values.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None,
				                     CultureInfo.InvariantCulture));
			}

			// The kind is added before the second segment's value, so values[1] is the kind and
			// values[2] the value. The 0 here is provisional and is replaced when a digit third
			// segment follows.
			if (match.Groups["segment2number"].Success)
			{
				values.Add(0);
				values.Add(int.Parse(match.Groups["segment2number"].Value, NumberStyles.None,
				                     CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment2letter"].Success)
			{
				values.Add(1);
				values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2letter"].Value));
			}

			// The third segment's value always lands at index 3, because the pattern only lets it
			// match after a second segment.
			if (match.Groups["segment3number"].Success)
			{
				// PointToStringData writes digits after digits only for kind 2.
				if (match.Groups["segment2number"].Success)
					values[1] = 2;
				values.Add(int.Parse(match.Groups["segment3number"].Value, NumberStyles.None,
				                     CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment3letter"].Success)
			{
				// A letter third segment leaves the kind as set above, so 5.3.c stays kind 0 and
				// 5.c.d stays kind 1.
				values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3letter"].Value));
			}

			// The array holds one, three or four values; two values are never produced.
			return values.ToArray();
		}

		#endregion

		#endregion

		/// <summary>
		/// Determines the parse context type associated with the supplied context. This context type is meant to be used
		/// as a lookup value in an implementation specific Parse Context Data Dictionary.
		/// </summary>
		protected override string DetermineParseContextType(object context)
		{
			var inr = context as NumericHierarchyReference;
			// Contexts other than a NumericHierarchyReference fall straight back to the base type.
			if (inr == null)
				return base.DetermineParseContextType(context);

            // Only the end point is examined, so the start of a range does not affect the prefix.
            NumericHierarchyReferencePointValueCollection values = inr.EndPoint.Values;
			if (values.Count > 1)
			{
                int[] valueArray = values.ToArray();
				// The roman test runs first, so an end point such as {19, 1, ...} gets rom- rather
				// than let-. The prefixed results match the rom-parse-level and let-parse-level
				// nonterminals GenerateGrammar adds.
				if ((valueArray[0] == 19) || (valueArray[1] == 2))
					return "rom-" + base.DetermineParseContextType(context);
			}
            // Kind 1 with a first value other than 19 gives the let- prefix; kind 0 and
            // single-value end points keep the base name.
            if ((values.Count > 1) && (values.ToArray()[1] == 1))
                return "let-" + base.DetermineParseContextType(context);
        
            return base.DetermineParseContextType(context);
		}

		public IrishApocryphaDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Runs Initialize on the new instance before returning it; calling the constructor alone
		/// does not do this.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new IrishApocryphaDataType(strName);

			dataType.Initialize();

			return dataType;
		}

		/// <summary>
		/// Builds every named grammar element for one culture and parse type and returns them keyed
		/// by name. Names are created on first mention, so a production may refer to a nonterminal
		/// whose own productions are added further down.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
			Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Looks up a name and stores an empty NonTerminal under it when absent. This is what
			// allows forward references such as anchored-range before its productions exist.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
				delegate(string str) { return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)); };
			// The as cast gives null for a name registered with an element that is not a
			// NonTerminal, so productions must only be added to names that hold a NonTerminal.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
				delegate(string str) { return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>; };
			Action<string, Production<string, GrammarParsingResult>> fnAddProduction =
				(strName, production) => fnGetNonTerminal(strName).AddProduction(production);
			// Adds nothing when CreateProduction returned null, which leaves the name with only
			// its other productions, or with none.
			Action<string, Production<string, GrammarParsingResult>> fnAddProductionIfCreated =
				(strName, production) =>
				{
					if (production != null)
						fnGetNonTerminal(strName).AddProduction(production);
				};
			// Builds first ; next: the first element, the list separator, then the next element
			// marked with AsNext. ValidateSequence checks the first element and then the whole
			// chain.
			Func<string, string, IProductionElement<string, GrammarParsingResult>> fnCreateSequence =
				(strFirst, strNext) => fnGetElement(strFirst).Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement(strNext).Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence);
			// Builds a start element optionally followed by a dash and an ending, so a lone start
			// also counts as a range, with GrammarParsingResult.Empty standing for the missing
			// tail. ValidateRange wraps both the start and the combined result.
			Func<string, string, IProductionElement<string, GrammarParsingResult>> fnCreateRange =
				(strStart, strEnding) => fnGetElement(strStart).Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine,
						fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement(strEnding)).AsOptional(GrammarParsingResult.Empty))
					.Validate(ValidateRange);
			// Each production that uses the list separator is added only when parseType differs
			// from its default, so default parsing accepts ranges but not semicolon lists.
			bool bAllowSequences = parseType != default(ParseType);

			///////////////////////////////
			// Default Building Blocks
			///////////////////////////////
			dictElements.Add("ws", Whitespace);
			// Dictionary.Add throws on a duplicate key, so these base elements must be added
			// before any fnGetElement call mentions the same name; otherwise an empty NonTerminal
			// would already occupy it.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches a number with a thousands comma: one or two digits, a comma from
			// MatchString, then three digits. The value is the first part times 1000 plus the
			// third, and the text is the three originals joined together. Example: 12,345 gives 12
			// * 1000 + 345 = 12345; list[1] is the comma and is left out of the sum.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
				{
					NumberStyle = NumberStyle.Arabic,
					NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
				},
					new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
					{
						NumberStyle = NumberStyle.Arabic,
						NumericValue = int.Parse(str)
					},
						str => Regex.IsMatch(str, "[0-9]{1,2}")),
					MatchString(",", culture, parseType),
					new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
					{
						NumberStyle = NumberStyle.Arabic,
						NumericValue = int.Parse(str)
					}, str => Regex.IsMatch(str, "[0-9]{3}"))));
			}));

			// INTERNAL NON-NUMERIC TOKENS

			dictElements.Add("title", ValuesFromTitleTable(culture, parseType, "title", "name"));

			// Each punctuation token allows optional whitespace on both sides, so 5 : 3 and 5:3
			// are read the same way.
			fnAddProduction("colon", CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			fnAddProduction("semicolon", CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			// \p{Pd} accepts any Unicode dash punctuation character, not only the hyphen-minus.
			fnAddProduction("dash", CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			fnAddProduction("period", CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			// Unlike the other tokens, comma-ws requires whitespace after the comma.
			fnAddProduction("comma-ws", CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType), fnGetElement("ws")));
			// colon-dot accepts either a period or a colon and is used as the separator at several
			// levels below.
			fnAddProduction("colon-dot", CreateProduction(fnGetElement("period")));
			fnAddProduction("colon-dot", CreateProduction(fnGetElement("colon")));

			// SEPARATORS

			fnAddProduction("field3-rom-field4-separator", CreateProduction(fnGetElement("comma-ws")));
			// A letter field 3 is split from its field 4 by a colon or period, while a roman field
			// 3 uses a comma followed by whitespace.
			fnAddProduction("field3-let-field4-separator", CreateProduction(fnGetElement("colon-dot")));
			// No separator is defined between field 1 and a letter field 3; those productions put
			// the letter directly after the first number, as in 5c.
			fnAddProduction("field1-field3-rom-separator", CreateProduction(fnGetElement("colon-dot")));
			fnAddProduction("field1-field3-num-separator", CreateProduction(fnGetElement("colon-dot")));
			fnAddProduction("list-separator", CreateProduction(fnGetElement("semicolon")));
			// A title is followed by plain whitespace or by a comma with whitespace.
			fnAddProduction("title-field1-separator", CreateProduction(fnGetElement("ws")));
			fnAddProduction("title-field1-separator", CreateProduction(fnGetElement("comma-ws")));

			// NUMERAL TYPES

			fnAddProduction("letters", CreateProduction(fnGetElement("lower-letter")));
			// Letters may be either case here, although the stored dotted text form accepts only
			// lowercase.
			fnAddProduction("letters", CreateProduction(fnGetElement("upper-letter")));

			// Roman and letter third fields take an arabic fourth field, while a numeric third
			// field takes letters. This matches the digit and letter order PointToStringData
			// writes for kinds 2, 1 and 0.
			fnAddProduction("end-field4-rom", CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))));
			fnAddProduction("end-field4-let", CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))));
			fnAddProduction("end-field4-num", CreateProduction(fnGetElement("letters").Transform(GrammarParsingResult.AsField("end-field4"))));

			fnAddProduction("start-field4-rom", CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))));
			fnAddProduction("start-field4-let", CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))));
			fnAddProduction("start-field4-num", CreateProduction(fnGetElement("letters").Transform(GrammarParsingResult.AsField("start-field4"))));

			// Each third-field production passes a pair giving field2 its kind: 2 for upper roman,
			// 1 for letters and 0 for arabic. The kind is therefore inferred from which numeral
			// style matched and is never read from the text.
			fnAddProductionIfCreated("end-field3-rom", CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("end-field2", 2) },
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))));
			fnAddProductionIfCreated("end-field3-let", CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("end-field2", 1) },
				fnGetElement("letters").Transform(GrammarParsingResult.AsField("end-field3"))));
			fnAddProductionIfCreated("end-field3-num", CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("end-field2", 0) },
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));

			fnAddProductionIfCreated("start-field3-rom", CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("start-field2", 2) },
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))));
			fnAddProductionIfCreated("start-field3-let", CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("start-field2", 1) },
				fnGetElement("letters").Transform(GrammarParsingResult.AsField("start-field3"))));
			fnAddProductionIfCreated("start-field3-num", CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("start-field2", 0) },
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

			// The first field at both ends of a range is always an arabic number.
			fnAddProduction("end-field1", CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
			fnAddProduction("start-field1", CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));

			// ANCHORED PRODUCTIONS

			fnAddProduction("anchored-ending", CreateProduction(fnGetElement("field1-field3-ending")));
			// Anchored forms restart from a first field or a title. Every next- and -ending rule
			// below offers them, so a range or list can end at a reference on a higher level.
			fnAddProduction("anchored-ending", CreateProduction(fnGetElement("title-ending")));
			fnAddProduction("anchored-range", CreateProduction(fnGetElement("field1-field3-range")));
			fnAddProduction("anchored-range", CreateProduction(fnGetElement("title-range")));

			// FIELD 4 (ROMAN FIELD 3) PRODUCTIONS

			fnAddProduction("next-field4-rom", CreateProduction(fnGetElement("anchored-range")));
			// The field 4 rules follow one pattern for each kind: next- is what may follow a
			// semicolon, -ending what may follow a dash, -asc a start with an optional
			// continuation, and -range an optional field 3 prefix before it.
			fnAddProduction("next-field4-rom", CreateProduction(fnGetElement("field4-rom-range")));
			if (bAllowSequences)
				fnAddProduction("field4-rom-ending-asc", CreateProduction(fnCreateSequence("end-field4-rom", "next-field4-rom")));
			fnAddProduction("field4-rom-ending-asc", CreateProduction(fnGetElement("end-field4-rom")));
			fnAddProduction("field4-rom-ending", CreateProduction(fnGetElement("anchored-ending")));
			// An ending may restate a roman field 3 with its comma separator before the field 4
			// value, letting a range cross from one field 3 into another.
			fnAddProduction("field4-rom-ending", CreateProduction(fnGetElement("field3-rom-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("field4-rom-ending-asc")));
			if (bAllowSequences)
			{
				fnAddProduction("field4-rom-asc", CreateProduction(fnGetElement("list-separator").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-field4-rom").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)));
			}
			fnAddProduction("field4-rom-asc", CreateProduction(fnGetElement("start-field4-rom"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("field4-rom-ending")).AsOptional(GrammarParsingResult.Empty)));
			// The optional prefix lets a field 4 range carry its own roman field 3. Example: IV,
			// 3-5 goes through start-field3-rom IV, comma-ws, start-field4-rom 3, dash and
			// end-field4-rom 5.
			fnAddProduction("field4-rom-range", CreateProduction(fnGetElement("field3-rom-desc").AsOptional(GrammarParsingResult.Empty)
				.Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("field4-rom-asc"))
				.Validate(ValidateRange)));

			// FIELD 4 (LETTER FIELD 3) PRODUCTIONS

			fnAddProduction("next-field4-let", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("next-field4-let", CreateProduction(fnGetElement("field4-let-range")));
			if (bAllowSequences)
				fnAddProduction("field4-let-ending-asc", CreateProduction(fnCreateSequence("end-field4-let", "next-field4-let")));
			fnAddProduction("field4-let-ending-asc", CreateProduction(fnGetElement("end-field4-let")));
			fnAddProduction("field4-let-ending", CreateProduction(fnGetElement("anchored-ending")));
			fnAddProduction("field4-let-ending", CreateProduction(fnGetElement("field3-let-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("field4-let-ending-asc")));
			if (bAllowSequences)
				fnAddProduction("field4-let-asc", CreateProduction(fnCreateSequence("start-field4-let", "next-field4-let")));
			fnAddProduction("field4-let-asc", CreateProduction(fnGetElement("start-field4-let"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("field4-let-ending")).AsOptional(GrammarParsingResult.Empty)));
			// This has the same shape as the roman range, but with a colon or period between the
			// letter field 3 and field 4, as in c:3-5.
			fnAddProduction("field4-let-range", CreateProduction(fnGetElement("field3-let-desc").AsOptional(GrammarParsingResult.Empty)
				.Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("field4-let-asc"))
				.Validate(ValidateRange)));

			// FIELD 4 (NUMERIC FIELD 3) PRODUCTIONS

			fnAddProduction("next-field4-num", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("next-field4-num", CreateProduction(fnGetElement("field4-num-range")));
			if (bAllowSequences)
				fnAddProduction("field4-num-ending-asc", CreateProduction(fnCreateSequence("end-field4-num", "next-field4-num")));
			fnAddProduction("field4-num-ending-asc", CreateProduction(fnGetElement("end-field4-num")));
			fnAddProduction("field4-num-ending", CreateProduction(fnGetElement("anchored-ending")));
			// A numeric field 3 is written directly before its letter field 4, because
			// field3-num-ending-desc has no separator.
			fnAddProduction("field4-num-ending", CreateProduction(fnGetElement("field3-num-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("field4-num-ending-asc")));
			if (bAllowSequences)
			{
				fnAddProduction("field4-num-asc", CreateProduction(fnGetElement("list-separator").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-field4-num").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)));
			}
			fnAddProduction("field4-num-asc", CreateProduction(fnGetElement("start-field4-num"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("field4-num-ending")).AsOptional(GrammarParsingResult.Empty)));
			// Here the prefix is a bare start field 3 number, so 3b-d reads as field 3, then a
			// field 4 range from b to d.
			fnAddProduction("field4-num-range", CreateProduction(fnGetElement("field3-num-desc").AsOptional(GrammarParsingResult.Empty)
				.Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("field4-num-asc"))
				.Validate(ValidateRange)));

			// FIELD 3 (ROMAN) PRODUCTIONS

			fnAddProduction("next-field3-rom", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("next-field3-rom", CreateProduction(fnGetElement("field3-rom-range")));
			// The -desc forms end in the field 3 to field 4 separator, so they only appear in
			// front of a field 4 value.
			fnAddProduction("field3-rom-ending-desc", CreateProduction(fnGetElement("end-field3-rom"), fnGetElement("field3-rom-field4-separator")));
			if (bAllowSequences)
				fnAddProduction("field3-rom-ending-asc", CreateProduction(fnCreateSequence("end-field3-rom", "next-field3-rom")));
			// After a dash, a roman ending may carry its own field 4, as in IV, 3.
			fnAddProduction("field3-rom-ending-asc", CreateProduction(fnGetElement("end-field3-rom"),
				fnGetElement("field3-rom-field4-separator").FollowedBy(GrammarParsingResult.Combine, fnGetElement("field4-rom-ending-asc")).AsOptional(GrammarParsingResult.Empty)));
			fnAddProduction("field3-rom-ending", CreateProduction(fnGetElement("anchored-ending")));
			if (bAllowSequences)
				fnAddProduction("field3-rom-ending", CreateProduction(fnCreateSequence("end-field3-rom", "next-field3-rom")));
			fnAddProduction("field3-rom-ending", CreateProduction(fnGetElement("end-field3-rom")));
			fnAddProduction("field3-rom-ending", CreateProduction(fnGetElement("field3-rom-ending-asc")));
			fnAddProduction("field3-rom-desc", CreateProduction(fnGetElement("start-field3-rom"), fnGetElement("field3-rom-field4-separator")));
			// After a start field 3, either a dash and an ending follow, or the separator and a
			// field 4 start, which can itself continue into a range.
			fnAddProduction("field3-rom-cont", CreateProduction(fnGetElement("dash"), fnGetElement("field3-rom-ending")));
			fnAddProduction("field3-rom-cont", CreateProduction(fnGetElement("field3-rom-field4-separator"), fnGetElement("field4-rom-asc")));
			if (bAllowSequences)
				fnAddProduction("field3-rom-asc", CreateProduction(fnCreateSequence("start-field3-rom", "next-field3-rom")));
			fnAddProduction("field3-rom-asc", CreateProduction(fnGetElement("start-field3-rom"),
				fnGetElement("field3-rom-cont").AsOptional(GrammarParsingResult.Empty)));
			if (bAllowSequences)
				fnAddProduction("field3-rom-range", CreateProduction(fnCreateSequence("start-field3-rom", "next-field3-rom")));
			// Ranges at this level come from fnCreateRange over start-field3-rom and
			// field3-rom-ending, so a lone numeral also counts as a range.
			fnAddProduction("field3-rom-range", CreateProduction(fnCreateRange("start-field3-rom", "field3-rom-ending")));
			if (bAllowSequences)
				fnAddProduction("field3-rom-range", CreateProduction(fnCreateSequence("start-field3-rom", "next-field3-rom")));
			fnAddProduction("field3-rom-range", CreateProduction(fnCreateRange("start-field3-rom", "field3-rom-ending")));

			// FIELD 3 (LETTER) PRODUCTIONS

			fnAddProduction("next-field3-let", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("next-field3-let", CreateProduction(fnGetElement("field3-let-range")));
			fnAddProduction("field3-let-ending-desc", CreateProduction(fnGetElement("end-field3-let"), fnGetElement("field3-let-field4-separator")));
			if (bAllowSequences)
				fnAddProduction("field3-let-ending-asc", CreateProduction(fnCreateSequence("end-field3-let", "next-field3-let")));
			// As with roman, a letter ending may bring its own field 4 after a colon or period.
			fnAddProduction("field3-let-ending-asc", CreateProduction(fnGetElement("end-field3-let"),
				fnGetElement("field3-let-field4-separator").FollowedBy(GrammarParsingResult.Combine, fnGetElement("field4-let-ending-asc")).AsOptional(GrammarParsingResult.Empty)));
			fnAddProduction("field3-let-ending", CreateProduction(fnGetElement("anchored-ending")));
			if (bAllowSequences)
				fnAddProduction("field3-let-ending", CreateProduction(fnCreateSequence("end-field3-let", "next-field3-let")));
			fnAddProduction("field3-let-ending", CreateProduction(fnGetElement("end-field3-let")));
			fnAddProduction("field3-let-ending", CreateProduction(fnGetElement("field3-let-ending-asc")));
			fnAddProduction("field3-let-desc", CreateProduction(fnGetElement("start-field3-let"), fnGetElement("field3-let-field4-separator")));
			fnAddProduction("field3-let-cont", CreateProduction(fnGetElement("dash"), fnGetElement("field3-let-ending")));
			fnAddProduction("field3-let-cont", CreateProduction(fnGetElement("field3-let-field4-separator"), fnGetElement("field4-let-asc")));
			if (bAllowSequences)
				fnAddProduction("field3-let-asc", CreateProduction(fnCreateSequence("start-field3-let", "next-field3-let")));
			fnAddProduction("field3-let-asc", CreateProduction(fnGetElement("start-field3-let"),
				fnGetElement("field3-let-cont").AsOptional(GrammarParsingResult.Empty)));
			if (bAllowSequences)
				fnAddProduction("field3-let-range", CreateProduction(fnCreateSequence("start-field3-let", "next-field3-let")));
			fnAddProduction("field3-let-range", CreateProduction(fnCreateRange("start-field3-let", "field3-let-ending")));
			if (bAllowSequences)
				fnAddProduction("field3-let-range", CreateProduction(fnCreateSequence("start-field3-let", "next-field3-let")));
			fnAddProduction("field3-let-range", CreateProduction(fnCreateRange("start-field3-let", "field3-let-ending")));

			// FIELD 3 (NUMERIC) PRODUCTIONS

			fnAddProduction("next-field3-num", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("next-field3-num", CreateProduction(fnGetElement("field3-num-range")));
			fnAddProduction("field3-num-ending-desc", CreateProduction(fnGetElement("end-field3-num")));
			if (bAllowSequences)
				fnAddProduction("field3-num-ending-asc", CreateProduction(fnCreateSequence("end-field3-num", "next-field3-num")));
			// A numeric ending may be followed directly by its letter field 4, with no separator.
			fnAddProduction("field3-num-ending-asc", CreateProduction(fnGetElement("end-field3-num"),
				fnGetElement("field4-num-ending-asc").AsOptional(GrammarParsingResult.Empty)));
			fnAddProduction("field3-num-ending", CreateProduction(fnGetElement("anchored-ending")));
			if (bAllowSequences)
				fnAddProduction("field3-num-ending", CreateProduction(fnCreateSequence("end-field3-num", "next-field3-num")));
			fnAddProduction("field3-num-ending", CreateProduction(fnGetElement("end-field3-num")));
			fnAddProduction("field3-num-ending", CreateProduction(fnGetElement("field3-num-ending-asc")));
			fnAddProduction("field3-num-desc", CreateProduction(fnGetElement("start-field3-num")));
			fnAddProduction("field3-num-cont", CreateProduction(fnGetElement("dash"), fnGetElement("field3-num-ending")));
			// After a start field 3 number comes either a dash and an ending, or a letter field 4
			// written right after it.
			fnAddProduction("field3-num-cont", CreateProduction(fnGetElement("field4-num-asc")));
			if (bAllowSequences)
				fnAddProduction("field3-num-asc", CreateProduction(fnCreateSequence("start-field3-num", "next-field3-num")));
			fnAddProduction("field3-num-asc", CreateProduction(fnGetElement("start-field3-num"),
				fnGetElement("field3-num-cont").AsOptional(GrammarParsingResult.Empty)));
			if (bAllowSequences)
				fnAddProduction("field3-num-range", CreateProduction(fnCreateSequence("start-field3-num", "next-field3-num")));
			fnAddProduction("field3-num-range", CreateProduction(fnCreateRange("start-field3-num", "field3-num-ending")));

			// FIELD 1 PRODUCTIONS

			fnAddProduction("next-field1", CreateProduction(fnGetElement("anchored-range")));
			// Lists what may follow a semicolon after a first-field value: another first-field
			// range or an anchored reference.
			fnAddProduction("next-field1", CreateProduction(fnGetElement("field1-range")));
			if (bAllowSequences)
				fnAddProduction("field1-ending-asc", CreateProduction(fnCreateSequence("end-field1", "next-field1")));
			fnAddProduction("field1-ending-asc", CreateProduction(fnGetElement("end-field1")));
			fnAddProduction("field1-ending", CreateProduction(fnGetElement("anchored-ending")));
			fnAddProduction("field1-ending", CreateProduction(fnGetElement("field1-ending-asc")));
			// A dash may lead to a plain number or to an anchored ending. Example: 5-7:2 goes
			// start-field1 5, dash, then field1-field3-ending-asc with end-field1 7, colon-dot and
			// a numeric end field 3 of 2.
			fnAddProduction("field1-cont", CreateProduction(fnGetElement("dash"), fnGetElement("field1-ending")));
			if (bAllowSequences)
				fnAddProduction("field1-asc", CreateProduction(fnCreateSequence("start-field1", "next-field1")));
			fnAddProduction("field1-asc", CreateProduction(fnGetElement("start-field1"),
				fnGetElement("field1-cont").AsOptional(GrammarParsingResult.Empty)));
			fnAddProduction("field1-range", CreateProduction(fnGetElement("field1-asc").Validate(ValidateRange).Validate(ValidateRange)));

			// FIELD 1 AND FIELD 3 PRODUCTIONS

			fnAddProduction("field1-field3-ending-asc", CreateProduction(fnGetElement("end-field1"),
				fnGetElement("field1-field3-rom-separator"), fnGetElement("field3-rom-ending-asc")));
			// The letter variant has no separator between the first number and the letter, as in
			// 5c, while the roman and numeric variants need a colon or period, as in 5:IV or 5.3.
			fnAddProduction("field1-field3-ending-asc", CreateProduction(fnGetElement("end-field1"),
				fnGetElement("field3-let-ending-asc")));
			fnAddProduction("field1-field3-ending-asc", CreateProduction(fnGetElement("end-field1"),
				fnGetElement("field1-field3-num-separator"), fnGetElement("field3-num-ending-asc")));
			fnAddProduction("field1-field3-ending", CreateProduction(fnGetElement("field1-field3-ending-asc")));
			fnAddProduction("field1-field3-cont", CreateProduction(fnGetElement("field1-field3-rom-separator"),
				fnGetElement("field3-rom-asc")));
			fnAddProduction("field1-field3-cont", CreateProduction(fnGetElement("field3-let-asc")));
			fnAddProduction("field1-field3-cont", CreateProduction(fnGetElement("field1-field3-num-separator"),
				fnGetElement("field3-num-asc")));
			// This form always needs a field 3 continuation after the first number; a bare number
			// is matched by field1-range instead. Example: 5:IV, 3 goes start-field1 5, colon-dot,
			// start-field3-rom IV, comma-ws, start-field4-rom 3.
			fnAddProduction("field1-field3-asc", CreateProduction(fnGetElement("start-field1"), fnGetElement("field1-field3-cont")));
			fnAddProduction("field1-field3-range", CreateProduction(fnGetElement("field1-field3-asc").Validate(ValidateRange).Validate(ValidateRange)));

			// TITLE PRODUCTIONS

			fnAddProduction("title-ending", CreateProduction(fnGetElement("title"), fnGetElement("title-field1-separator"),
				fnGetElement("field1-field3-ending-asc")));
			// A title ending restates the title, then a first field with or without a field 3.
			fnAddProduction("title-ending", CreateProduction(fnGetElement("title"), fnGetElement("title-field1-separator"),
				fnGetElement("field1-ending-asc")));
			// Accepts a title, its separator and a first-field start that may go on to field 3.
			// ValidateRange checks the title alone and then the whole result.
			fnAddProduction("title-range", CreateProduction(fnGetElement("title").Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-field1-separator"))
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("field1-field3-asc"))
				.Validate(ValidateRange)));
			fnAddProduction("title-range", CreateProduction(fnGetElement("title").Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-field1-separator"))
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("field1-asc"))
				.Validate(ValidateRange)));

			// 1.3.3 DETECTION PRODUCTION

			fnAddProduction("detect", CreateProduction(fnGetElement("title-range")));

			// PARSE PRODUCTIONS

			fnAddProductionIfCreated("parse", CreateProduction(parseType, 60, null, default(KeyValuePair<string, int>[]),
				fnGetElement("field1-field3-range")));
			fnAddProductionIfCreated("parse", CreateProduction(parseType, 60, null, default(KeyValuePair<string, int>[]),
				fnGetElement("field1-range")));
			// Unlike the two parse productions above, which exist only when CreateProduction
			// builds them, the title form is always added. It is also the only alternative of
			// detect, so detection needs a title before the number.
			fnAddProduction("parse", CreateProduction(fnGetElement("title-range")));

			// Each level entry limits a parse to one level and kind, but it also allows an
			// anchored range, so a full reference is still accepted in that context.
			fnAddProduction("parse-level1", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("parse-level1", CreateProduction(fnGetElement("field1-range")));

			// The let- and rom- names pair with the prefixes DetermineParseContextType takes from
			// the end point's kind; the unprefixed level 3 and level 4 entries use the numeric
			// rules.
			fnAddProduction("let-parse-level3", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("let-parse-level3", CreateProduction(fnGetElement("field3-let-range")));

			fnAddProduction("rom-parse-level3", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("rom-parse-level3", CreateProduction(fnGetElement("field3-rom-range")));

			fnAddProduction("parse-level3", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("parse-level3", CreateProduction(fnGetElement("field3-num-range")));

			fnAddProduction("rom-parse-level4", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("rom-parse-level4", CreateProduction(fnGetElement("field4-rom-range")));

			fnAddProduction("let-parse-level4", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("let-parse-level4", CreateProduction(fnGetElement("field4-let-range")));

			fnAddProduction("parse-level4", CreateProduction(fnGetElement("anchored-range")));
			fnAddProduction("parse-level4", CreateProduction(fnGetElement("field4-num-range")));

			// parse-none and parse-data-type both reduce to parse, so they accept the same text.
			fnAddProduction("parse-none", CreateProduction(fnGetElement("parse")));

			fnAddProduction("parse-data-type", CreateProduction(fnGetElement("parse-none")));

			// The dictionary holds the building blocks plus every name ever passed to
			// fnGetElement, including any that received no production.
			return dictElements;
		}
	}
}
