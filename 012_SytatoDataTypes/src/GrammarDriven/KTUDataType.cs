/*
 * Parses and formats references with up to three numbered levels and an optional fourth segment,
 * which the grammar calls level 5 and which is written as digits or lower-case letters. Each
 * endpoint is stored as integers: the three level numbers, then a flag (0 for digits, 1 for
 * letters), then the fourth segment's value, so the compact form holds 1, 2, 3 or 5 values.
 * PointValuesFromStringData and PointToStringData convert between that dotted string and the
 * integers, and each uses the same layout as the other. GenerateGrammar builds named productions
 * that read free-text references, dash ranges and comma or semicolon lists, with or without a
 * title in front. Each matched number goes into a start or end field named like those in
 * StartHierarchy and EndHierarchy. Create builds an instance and calls Initialize before returning
 * it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using Wintellect.PowerCollections;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.DataTypes.Grammar;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using System.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Each reference endpoint is five values: three level numbers, a digit/letter flag, and the
	/// level-5 value. The serialized point, the hierarchy field names and the grammar's field
	/// assignments all use this layout.
	/// </summary>
	public sealed class KTUDataType: GrammarDrivenDataTypeBase
	{
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sbResult = new StringBuilder();
			NumericHierarchyReferencePointValueCollection pointValues = point.Values;
			int iValue = pointValues.Count;
			if (iValue > 0)
			{
				// Invariant culture keeps the digits independent of the thread culture, so
				// PointValuesFromStringData can read the text back.
				sbResult.Append(pointValues[0].ToString(CultureInfo.InvariantCulture));
				if (iValue > 1)
				{
					sbResult.Append(".");
					sbResult.Append(pointValues[1].ToString(CultureInfo.InvariantCulture));
					if (iValue > 2)
					{
						sbResult.Append(".");
						sbResult.Append(pointValues[2].ToString(CultureInfo.InvariantCulture));
						// The test is > 4, not > 3, because the flag at index 3 and the value at
						// index 4 are needed together. With exactly four values only the first
						// three segments are written, and the flag itself is never printed.
						if (iValue > 4)
						{
							sbResult.Append(".");
							// A flag of 0 matches the digit branch used when parsing. Any other
							// flag value prints letters, which mirrors the 1 stored for the letter
							// branch.
							if (pointValues[3] == 0)
							{
								sbResult.Append(pointValues[4].ToString(CultureInfo.InvariantCulture));
							}
							else
							{
								sbResult.Append(AlphabeticNumerals.ToLowerCaseString(pointValues[4]));
							}
						}
					}
				}
			}
			return sbResult.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> arrResult = new List<int>();

			// The segment's own text is matched; the error message below quotes the segment's
			// Owner string instead.
			Match match = s_reKTUDataTypeReference.Match(segData.ToString());
			if (!match.Success)
			{
				// No partial result is returned. Any text outside the anchored pattern raises
				// FormatException, for example upper-case letters, a leading sign, a trailing dot
				// or an empty string.
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}
			// Check segment1.
			if (match.Groups["segment1"].Success)
			{
				// NumberStyles.None allows only digits, which the regex already guarantees. A
				// digit run too large for int still makes int.Parse throw OverflowException.
				arrResult.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			// Check segment2.
			if (match.Groups["segment2"].Success)
			{
				arrResult.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			// Check segment3.
			if (match.Groups["segment3"].Success)
			{
				arrResult.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			// Check segment4.
			if (match.Groups["segment4number"].Success)
			{
				// The 0 written before the number is the flag PointToStringData checks to print
				// this segment as digits again.
				arrResult.Add(0);
				arrResult.Add(int.Parse(match.Groups["segment4number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment4letter"].Success)
			{
				// A flag of 1 marks the letter form. AlphabeticNumerals turns the letters into an
				// integer, so both forms share the fifth slot.
				arrResult.Add(1);
				arrResult.Add(AlphabeticNumerals.ToInteger(match.Groups["segment4letter"].Value));
			}
			return arrResult.ToArray();
		}

		/// <summary>
		/// The name goes straight to the base constructor; Create is the path that also calls
		/// Initialize.
		/// </summary>
		public KTUDataType(string strName): base(strName) { }

		/// <summary>
		/// Field names for the start endpoint. The grammar sets start-field4 to 0 or 1 next to a
		/// level-5 number or letter, the same flag values the string form uses, and start-field5
		/// receives the level-5 value. A new array is returned on every access.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
		}

		/// <summary>
		/// Same layout as StartHierarchy for the end of a range. The end-level productions in the
		/// grammar write into these names.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
		}

		/// <summary>
		/// Pairs each start field with its end field for the first three levels only. The flag
		/// fields and the level-5 fields are not listed.
		/// </summary>
		protected override string[] LinkedFields
		{
			get { return new string[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3" }; }
		}

		/// <summary>
		/// Hides the base Create with 'new' so this type has its own factory. Initialize runs on
		/// the new instance before it is handed out.
		/// </summary>
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			KTUDataType dtData = new KTUDataType(strName);
			dtData.Initialize();
			return dtData;
		}

		/// <summary>
		/// Builds the grammar for one culture and parse type as a dictionary of named elements.
		/// Rules are built bottom-up: separators, then single level numbers, then prefixes that
		/// restate higher levels, then endings, ranges and lists, and last the entry rules. The
		/// grammar's own comments give each rule's shape.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			Production<string, GrammarParsingResult> prod = null;
			// GetOrAddValue creates an empty NonTerminal the first time a name is asked for. This
			// is how forward references resolve, such as level3-ending-desc inside level5-ending
			// before its own productions exist. It also means a misspelled name becomes a new rule
			// with no productions.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => (dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)));
			// The 'as' cast gives null for names registered as terminals (ws, arabic and so on),
			// so this helper is used only with rule names.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) => (fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);

			// Terminals
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// long-arabic reads a grouped number as three tokens: digits, a comma, digits. Its
			// value is the first part times 1000 plus the last part. Example: "12", ",", "345"
			// gives 12 * 1000 + 345 = 12345, and Original is the three tokens' Original strings
			// joined together.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
					list => new GrammarParsingResult(list.Aggregate("", (str, result) => (str + result.Original))) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
					new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
						str => Regex.IsMatch(str, "[0-9]{1,2}")),
					MatchString(",", culture, parseType),
					new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
						str => Regex.IsMatch(str, "[0-9]{3}"))
				));
			}));

			// Title names come from a title table for this culture and parse type. The title rule
			// wraps this element, and every anchored form begins with it.
			dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));

			// dash ::= ws? dash ws?
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			);
			// \p{Pd} matches any Unicode dash punctuation character, so a hyphen or a longer dash
			// can separate the two ends of a range, with optional whitespace on either side.
			fnGetNonTerminal("dash").AddProduction(prod);

			// period ::= ws? '.' ws?
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			);
			fnGetNonTerminal("period").AddProduction(prod);
			// semicolon-ws ::= ws? ';' ws
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(";", culture, parseType),
				fnGetElement("ws")
			);
			// semicolon-ws and comma-ws require the ws element after the mark instead of making it
			// optional, unlike period and colon.
			fnGetNonTerminal("semicolon-ws").AddProduction(prod);
			// colon ::= ws? ':' ws?
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			);
			fnGetNonTerminal("colon").AddProduction(prod);
			// comma-ws ::= ws? ',' ws
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(",", culture, parseType),
				fnGetElement("ws")
			);
			fnGetNonTerminal("comma-ws").AddProduction(prod);
			
			// Level-5 letter alternatives are paired with start-field4 = 1, the flag
			// PointValuesFromStringData stores before a letter segment. The arabic alternatives
			// below pair the flag with 0. This CreateProduction overload can return null, so each
			// result is checked before it is added.
			prod = CreateProduction(
				parseType,
				null, null,
				new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 1) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("start-level5").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null, null,
				new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 1) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("end-level5").AddProduction(prod);
			}

			// Upper-case letters are also accepted at level 5 and get the same flag as lower-case
			// ones. PointToStringData writes any nonzero flag as lower-case letters.
			prod = CreateProduction(
				parseType,
				null, null,
				new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 1) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field5"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("start-level5").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null, null,
				new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 1) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field5"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("end-level5").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null, null,
				new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 0) },
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("start-level5").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null, null,
				new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 0) },
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("end-level5").AddProduction(prod);
			}

			// start-level3 ::= 'I'
			prod = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
			// Level 3 accepts an upper-case roman numeral or arabic digits, while levels 1 and 2
			// below accept arabic digits only.
			fnGetNonTerminal("start-level3").AddProduction(prod);
			// start-level3 ::= '1'
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal("start-level3").AddProduction(prod);
			// end-level3 ::= '1'
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal("end-level3").AddProduction(prod);
			// end-level3 ::= 'I'
			prod = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal("end-level3").AddProduction(prod);

			// start-level2 ::= '1'
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal("start-level2").AddProduction(prod);
			// end-level2 ::= '1'
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTerminal("end-level2").AddProduction(prod);
			// start-level1 ::= '1'
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
			fnGetNonTerminal("start-level1").AddProduction(prod);
			// end-level1 ::= '1'
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNonTerminal("end-level1").AddProduction(prod);

			// title ::= datatype-name
			prod = CreateProduction(fnGetElement("datatype-name"));
			fnGetNonTerminal("title").AddProduction(prod);

			// field-sep ::= ws
			prod = CreateProduction(fnGetElement("ws"));
			// A level separator may be whitespace, a colon or a period.
			fnGetNonTerminal("field-sep").AddProduction(prod);

			// field-sep ::= colon
			prod = CreateProduction(fnGetElement("colon"));
			fnGetNonTerminal("field-sep").AddProduction(prod);

			// field-sep ::= period
			prod = CreateProduction(fnGetElement("period"));
			fnGetNonTerminal("field-sep").AddProduction(prod);

			// list-sep ::= comma-ws
			prod = CreateProduction(fnGetElement("comma-ws"));
			// List items are separated by a comma or a semicolon.
			fnGetNonTerminal("list-sep").AddProduction(prod);

			// list-sep ::= semicolon-ws
			prod = CreateProduction(fnGetElement("semicolon-ws"));
			fnGetNonTerminal("list-sep").AddProduction(prod);

			// level3-level5-sep ::= field-sep
			prod = CreateProduction(fnGetElement("field-sep"));
			// Each pair of adjacent levels has its own separator name, but all three names reduce
			// to field-sep.
			fnGetNonTerminal("level3-level5-sep").AddProduction(prod);
			// level2-level3-sep ::= field-sep
			prod = CreateProduction(fnGetElement("field-sep"));
			fnGetNonTerminal("level2-level3-sep").AddProduction(prod);
			// level1-level2-sep ::= field-sep
			prod = CreateProduction(fnGetElement("field-sep"));
			fnGetNonTerminal("level1-level2-sep").AddProduction(prod);
			// title-level1-sep ::= ws
			prod = CreateProduction(fnGetElement("ws"));
			// Between the title and the first level only whitespace is allowed, not a colon or a
			// period.
			fnGetNonTerminal("title-level1-sep").AddProduction(prod);

			// anchored-ending ::= title-ending
			prod = CreateProduction(fnGetElement("title-ending"));
			// anchored-ending and anchored-range are the title-prefixed forms. They let an end
			// point, or a later list item, start again with the title.
			fnGetNonTerminal("anchored-ending").AddProduction(prod);
			// anchored-range ::= title-range
			prod = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("anchored-range").AddProduction(prod);
			// next-level5 ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			// next-levelN is what may follow a list separator at level N: a title-prefixed range,
			// or another range starting at the same level.
			fnGetNonTerminal("next-level5").AddProduction(prod);
			// next-level5 ::= level5-range
			prod = CreateProduction(fnGetElement("level5-range"));
			fnGetNonTerminal("next-level5").AddProduction(prod);

			// level5-ending-asc ::= (end-level5 list-sep next-level5).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				// List alternatives are built only when parseType is not Pure, so a Pure grammar
				// accepts single references and ranges but no comma or semicolon lists. The item
				// before the separator and the whole combination both pass through
				// ValidateSequence. The item after the separator is wrapped with AsNext before it
				// is combined.
				prod = CreateProduction(
					fnGetElement("end-level5").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level5-ending-asc").AddProduction(prod);
			}
			// level5-ending-asc ::= end-level5
			prod = CreateProduction(
				fnGetElement("end-level5")
			);
			fnGetNonTerminal("level5-ending-asc").AddProduction(prod);

			// level5-ending ::= anchored-ending
			prod = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level5-ending").AddProduction(prod);

			// level5-ending ::= level3-ending-desc? level5-ending-asc
			prod = CreateProduction(
				fnGetElement("level3-ending-desc").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("level5-ending-asc")
			);
			// level5-ending is what follows a dash at level 5. It is either a title-prefixed end,
			// or an end that may restate level 3 and higher before the level-5 value.
			fnGetNonTerminal("level5-ending").AddProduction(prod);

			// level5-asc ::= (start-level5 list-sep next-level5).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("start-level5").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level5-asc").AddProduction(prod);
			}

			// level5-asc ::= start-level5 (dash level5-ending)?
			prod = CreateProduction(
				fnGetElement("start-level5"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-ending")).AsOptional(() => GrammarParsingResult.Empty())
			);
			// Without a list, a level-5 start can be followed by a dash and an ending. The
			// optional part gives Empty when it is absent.
			fnGetNonTerminal("level5-asc").AddProduction(prod);

			// level5-range ::= level3-desc? level5-asc
			prod = CreateProduction(
				fnGetElement("level3-desc").AsOptional(() => GrammarParsingResult.Empty())
				.Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-asc"))
				.Validate(ValidateRange)
			);
			// A level-5 range may restate level 3 and higher before its start. The prefix alone
			// and the combined result both go through ValidateRange.
			fnGetNonTerminal("level5-range").AddProduction(prod);

			// next-level3 ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level3").AddProduction(prod);
			// next-level3 ::= level3-range
			prod = CreateProduction(fnGetElement("level3-range"));
			fnGetNonTerminal("next-level3").AddProduction(prod);

			// level3-ending-desc-all ::= level2-ending-desc end-level3 level3-level5-sep
			prod = CreateProduction(
				fnGetElement("level2-ending-desc"),
				fnGetElement("end-level3"),
				fnGetElement("level3-level5-sep")
			);
			// The -desc-all variants make the next higher restated level mandatory, while the
			// plain -desc variants make it optional.
			fnGetNonTerminal("level3-ending-desc-all").AddProduction(prod);

			// level3-ending-desc ::= level2-ending-desc? end-level3 level3-level5-sep
			prod = CreateProduction(
				fnGetElement("level2-ending-desc").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("end-level3"),
				fnGetElement("level3-level5-sep")
			);
			fnGetNonTerminal("level3-ending-desc").AddProduction(prod);

			// level3-ending-asc ::= (end-level3 list-sep next-level3).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("end-level3").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level3-ending-asc").AddProduction(prod);
			}

			// level3-ending-asc ::= end-level3 (level3-level5-sep level5-ending-asc)?
			prod = CreateProduction(
				fnGetElement("end-level3"),
				fnGetElement("level3-level5-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-ending-asc")).AsOptional(() => GrammarParsingResult.Empty())
			);
			// An ascending end: end-level3, optionally followed by a separator and a level-5 end,
			// as in the "3.a" of a longer range.
			fnGetNonTerminal("level3-ending-asc").AddProduction(prod);

			// level3-ending ::= anchored-ending
			prod = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level3-ending").AddProduction(prod);

			// level3-ending ::= (level2-ending-desc? end-level3 list-sep next-level3).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("level2-ending-desc").AsOptional(() => GrammarParsingResult.Empty()).Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level3"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level3-ending").AddProduction(prod);
			}

			// level3-ending ::= level2-ending-desc-all end-level3 level3-level5-sep level5-ending-asc
			prod = CreateProduction(
				fnGetElement("level2-ending-desc-all"),
				fnGetElement("end-level3"),
				fnGetElement("level3-level5-sep"),
				fnGetElement("level5-ending-asc")
			);
			// An end that reaches level 5 needs the full level2-ending-desc-all chain, so it must
			// restate both level 1 and level 2 before level 3.
			fnGetNonTerminal("level3-ending").AddProduction(prod);

			// level3-ending ::= level2-ending-desc? end-level3
			prod = CreateProduction(
				fnGetElement("level2-ending-desc").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("end-level3")
			);
			// The simplest ending after a dash at level 3. In "1.2.3-5" the "5" sets only
			// end-field3. In "1.2.3-3.1", level2-ending-desc sets end-field2 = 3 first and
			// end-level3 then sets end-field3 = 1.
			fnGetNonTerminal("level3-ending").AddProduction(prod);

			// level3-desc-all ::= level2-desc-all start-level3 level3-level5-sep
			prod = CreateProduction(
				fnGetElement("level2-desc-all"),
				fnGetElement("start-level3"),
				fnGetElement("level3-level5-sep")
			);
			fnGetNonTerminal("level3-desc-all").AddProduction(prod);

			// level3-desc ::= level2-desc? start-level3 level3-level5-sep
			prod = CreateProduction(
				fnGetElement("level2-desc").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("start-level3"),
				fnGetElement("level3-level5-sep")
			);
			// A level-3 start used as the prefix of a level-5 range, with any higher levels before
			// it optional.
			fnGetNonTerminal("level3-desc").AddProduction(prod);

			// level3-cont ::= dash level3-ending
			prod = CreateProduction(
				fnGetElement("dash"),
				fnGetElement("level3-ending")
			);
			// level3-cont is what may follow a level-3 start: a dash and an ending, or a separator
			// and a level-5 part.
			fnGetNonTerminal("level3-cont").AddProduction(prod);

			// level3-cont ::= level3-level5-sep level5-asc
			prod = CreateProduction(
				fnGetElement("level3-level5-sep"),
				fnGetElement("level5-asc")
			);
			fnGetNonTerminal("level3-cont").AddProduction(prod);

			// level3-asc ::= (start-level3 list-sep next-level3).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("start-level3").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level3-asc").AddProduction(prod);
			}

			// level3-asc ::= start-level3 level3-cont?
			prod = CreateProduction(
				fnGetElement("start-level3"),
				fnGetElement("level3-cont").AsOptional(() => GrammarParsingResult.Empty())
			);
			// Trace for "1.2.3.a": level2-cont supplies the separator and level3-asc, and
			// start-level3 reads "3". level3-cont then takes the separator and level5-asc, whose
			// start-level5 reads "a" as lower-letter with start-field4 = 1.
			fnGetNonTerminal("level3-asc").AddProduction(prod);

			// level3-range ::= level2-desc-all start-level3 level3-cont
			prod = CreateProduction(
				fnGetElement("level2-desc-all")
				.Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level3"))
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-cont"))
				.Validate(ValidateRange)
			);
			// The level-5 continuation of a level-3 range is reachable only through this
			// alternative, which needs the full level2-desc-all prefix. The alternatives below
			// take an optional prefix but end at level 3, with a dash ending or in a list.
			fnGetNonTerminal("level3-range").AddProduction(prod);
			if (parseType != ParseType.Pure)
			{
				// level3-range ::= level2-desc? (start-level3 list-sep next-level3).Validate(ValidateSequence)
				prod = CreateProduction(
					fnGetElement("level2-desc").AsOptional(() => GrammarParsingResult.Empty()),
					fnGetElement("start-level3").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level3-range").AddProduction(prod);
			}

			// level3-range ::= level2-desc? (start-level3 (dash level3-ending)?).Validate(ValidateRange)
			prod = CreateProduction(
				fnGetElement("level2-desc").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("start-level3").Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine,
					fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending")).AsOptional(() => GrammarParsingResult.Empty())
				)
				.Validate(ValidateRange)
			);
			fnGetNonTerminal("level3-range").AddProduction(prod);

			// next-level2 ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level2").AddProduction(prod);
			// next-level2 ::= level2-range
			prod = CreateProduction(fnGetElement("level2-range"));
			fnGetNonTerminal("next-level2").AddProduction(prod);

			// level2-ending-desc-all ::= level1-ending-desc end-level2 level2-level3-sep
			prod = CreateProduction(
				fnGetElement("level1-ending-desc"),
				fnGetElement("end-level2"),
				fnGetElement("level2-level3-sep")
			);
			fnGetNonTerminal("level2-ending-desc-all").AddProduction(prod);
			// level2-ending-desc ::= level1-ending-desc? end-level2 level2-level3-sep
			prod = CreateProduction(
				fnGetElement("level1-ending-desc").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("end-level2"),
				fnGetElement("level2-level3-sep")
			);
			// Optional restated level 1, then the level-2 end and a separator; this is the prefix
			// for a level-3 end.
			fnGetNonTerminal("level2-ending-desc").AddProduction(prod);

			// level2-ending-asc ::= (end-level2 list-sep next-level2).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("end-level2").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level2-ending-asc").AddProduction(prod);
			}

			// level2-ending-asc ::= end-level2 (level2-level3-sep level3-ending-asc)?
			prod = CreateProduction(
				fnGetElement("end-level2"),
				fnGetElement("level2-level3-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending-asc")).AsOptional(() => GrammarParsingResult.Empty())
			);
			fnGetNonTerminal("level2-ending-asc").AddProduction(prod);

			// level2-ending ::= anchored-ending
			prod = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level2-ending").AddProduction(prod);

			// level2-ending ::= (level1-ending-desc? end-level2 list-sep next-level2).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("level1-ending-desc").AsOptional(() => GrammarParsingResult.Empty()).Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level2"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level2-ending").AddProduction(prod);
			}

			// level2-ending ::= level1-ending-desc level2-ending-asc
			prod = CreateProduction(
				fnGetElement("level1-ending-desc"),
				fnGetElement("level2-ending-asc")
			);
			// A level-2 ending that restates level 1. In "1.2-3.4", level1-ending-desc sets
			// end-field1 = 3 and level2-ending-asc sets end-field2 = 4.
			fnGetNonTerminal("level2-ending").AddProduction(prod);

			// level2-ending ::= end-level2
			prod = CreateProduction(fnGetElement("end-level2"));
			// Only the level-2 number, such as the "5" in "1.2-5".
			fnGetNonTerminal("level2-ending").AddProduction(prod);

			// level2-desc-all ::= level1-desc start-level2 level2-level3-sep
			prod = CreateProduction(
				fnGetElement("level1-desc"),
				fnGetElement("start-level2"),
				fnGetElement("level2-level3-sep")
			);
			fnGetNonTerminal("level2-desc-all").AddProduction(prod);

			// level2-desc ::= level1-desc? start-level2 level2-level3-sep
			prod = CreateProduction(
				fnGetElement("level1-desc").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("start-level2"),
				fnGetElement("level2-level3-sep")
			);
			fnGetNonTerminal("level2-desc").AddProduction(prod);

			// level2-cont ::= dash level2-ending
			prod = CreateProduction(
				fnGetElement("dash"),
				fnGetElement("level2-ending")
			);
			fnGetNonTerminal("level2-cont").AddProduction(prod);

			// level2-cont ::= level2-level3-sep level3-asc
			prod = CreateProduction(
				fnGetElement("level2-level3-sep"),
				fnGetElement("level3-asc")
			);
			fnGetNonTerminal("level2-cont").AddProduction(prod);

			// level2-asc ::= (start-level2 list-sep next-level2).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("start-level2").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level2-asc").AddProduction(prod);
			}

			// level2-asc ::= start-level2 level2-cont?
			prod = CreateProduction(
				fnGetElement("start-level2"),
				fnGetElement("level2-cont").AsOptional(() => GrammarParsingResult.Empty())
			);
			// start-level2, then optionally level2-cont, which either continues with a dash or
			// descends to level 3.
			fnGetNonTerminal("level2-asc").AddProduction(prod);

			// level2-range ::= level1-desc level2-asc
			prod = CreateProduction(
				fnGetElement("level1-desc")
				.Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-asc"))
				.Validate(ValidateRange)
			);
			// A level-2 range with a mandatory level-1 prefix. level1-desc alone and the whole
			// result both pass ValidateRange.
			fnGetNonTerminal("level2-range").AddProduction(prod);

			if (parseType != ParseType.Pure)
			{
				// level2-range ::= level1-desc? (start-level2 list-sep next-level2).Validate(ValidateSequence)
				prod = CreateProduction(
					fnGetElement("level1-desc").AsOptional(() => GrammarParsingResult.Empty()),
					fnGetElement("start-level2").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level2-range").AddProduction(prod);
			}

			// level2-range ::= level1-desc? (start-level2 (dash level2-ending)?).Validate(ValidateRange)
			prod = CreateProduction(
				fnGetElement("level1-desc").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("start-level2").Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-ending")).AsOptional(() => GrammarParsingResult.Empty()))
				.Validate(ValidateRange)
			);
			fnGetNonTerminal("level2-range").AddProduction(prod);

			// next-level1 ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level1").AddProduction(prod);
			// next-level1 ::= level1-range
			prod = CreateProduction(fnGetElement("level1-range"));
			fnGetNonTerminal("next-level1").AddProduction(prod);

			// level1-ending-desc ::= end-level1 level1-level2-sep
			prod = CreateProduction(
				fnGetElement("end-level1"),
				fnGetElement("level1-level2-sep")
			);
			// end-level1 plus a separator: the prefix used when an end restates level 1.
			fnGetNonTerminal("level1-ending-desc").AddProduction(prod);

			// level1-ending-asc ::= (end-level1 list-sep next-level1).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("end-level1").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level1-ending-asc").AddProduction(prod);
			}

			// level1-ending-asc ::= end-level1 (level1-level2-sep level2-ending-asc)?
			prod = CreateProduction(
				fnGetElement("end-level1"),
				fnGetElement("level1-level2-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-ending-asc")).AsOptional(() => GrammarParsingResult.Empty())
			);
			fnGetNonTerminal("level1-ending-asc").AddProduction(prod);

			// level1-ending ::= anchored-ending
			prod = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level1-ending").AddProduction(prod);

			// level1-ending ::= level1-ending-asc
			prod = CreateProduction(fnGetElement("level1-ending-asc"));
			// A dash at level 1 leads to level1-ending-asc, which can descend through levels 2, 3
			// and 5 along the -ending-asc chain. Example: "1-2.4" sets end-field1 = 2 and
			// end-field2 = 4.
			fnGetNonTerminal("level1-ending").AddProduction(prod);

			// level1-desc ::= start-level1 level1-level2-sep
			prod = CreateProduction(
				fnGetElement("start-level1"),
				fnGetElement("level1-level2-sep")
			);
			fnGetNonTerminal("level1-desc").AddProduction(prod);

			// level1-cont ::= dash level1-ending
			prod = CreateProduction(
				fnGetElement("dash"),
				fnGetElement("level1-ending")
			);
			fnGetNonTerminal("level1-cont").AddProduction(prod);

			// level1-cont ::= level1-level2-sep level2-asc
			prod = CreateProduction(
				fnGetElement("level1-level2-sep"),
				fnGetElement("level2-asc")
			);
			fnGetNonTerminal("level1-cont").AddProduction(prod);

			// level1-asc ::= (start-level1 list-sep next-level1).Validate(ValidateSequence)
			if (parseType != ParseType.Pure)
			{
				prod = CreateProduction(
					fnGetElement("start-level1").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)
				);
				fnGetNonTerminal("level1-asc").AddProduction(prod);
			}

			// level1-asc ::= start-level1 level1-cont?
			prod = CreateProduction(
				fnGetElement("start-level1"),
				fnGetElement("level1-cont").AsOptional(() => GrammarParsingResult.Empty())
			);
			// Root of a reference without a title: start-level1, then optionally a dash ending or
			// a separator that leads into level2-asc.
			fnGetNonTerminal("level1-asc").AddProduction(prod);

			// level1-range ::= level1-asc
			prod = CreateProduction(fnGetElement("level1-asc").Validate(ValidateRange).Validate(ValidateRange));
			fnGetNonTerminal("level1-range").AddProduction(prod);

			// title-ending ::= title title-level1-sep level1-ending-asc
			prod = CreateProduction(
				fnGetElement("title"),
				fnGetElement("title-level1-sep"),
				fnGetElement("level1-ending-asc")
			);
			// An end point restated with its title, used after a dash or as anchored-ending.
			fnGetNonTerminal("title-ending").AddProduction(prod);

			// title-range ::= title title-level1-sep level1-asc
			prod = CreateProduction(
				fnGetElement("title")
				.Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level1-sep"))
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-asc"))
				.Validate(ValidateRange)
			);
			// The title, whitespace, then a full level1-asc. detect accepts only this form, so
			// detection needs the title to be present.
			fnGetNonTerminal("title-range").AddProduction(prod);

			// detect ::= title-range
			prod = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("detect").AddProduction(prod);

			// parse ::= level1-range
			prod = CreateProduction(
				parseType,
				60, 60,
				null,
				fnGetElement("level1-range")
			);
			// Bare references without a title come from this overload, which takes two numeric
			// arguments (both 60 here) and may return null. The title-range alternative below is
			// added without a check, so parse always accepts titled references.
			if (prod != null)
			{
				fnGetNonTerminal("parse").AddProduction(prod);
			}
			// parse ::= title-range
			prod = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("parse").AddProduction(prod);

			// parse-level1 ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			// Each parse-levelN entry rule accepts a titled range or a range rooted at level N.
			// parse-level1 goes through parse, so its bare form depends on the null-checked
			// alternative above.
			fnGetNonTerminal("parse-level1").AddProduction(prod);
			// parse-level1 ::= parse
			prod = CreateProduction(fnGetElement("parse"));
			fnGetNonTerminal("parse-level1").AddProduction(prod);
			// parse-level2 ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level2").AddProduction(prod);
			// parse-level2 ::= level2-range
			prod = CreateProduction(fnGetElement("level2-range"));
			fnGetNonTerminal("parse-level2").AddProduction(prod);
			// parse-level3 ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level3").AddProduction(prod);
			// parse-level3 ::= level3-range
			prod = CreateProduction(fnGetElement("level3-range"));
			fnGetNonTerminal("parse-level3").AddProduction(prod);
			// parse-level5 ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level5").AddProduction(prod);
			// parse-level5 ::= level5-range
			prod = CreateProduction(fnGetElement("level5-range"));
			fnGetNonTerminal("parse-level5").AddProduction(prod);

			// parse-none ::= parse
			prod = CreateProduction(fnGetElement("parse"));
			// parse-none and parse-data-type are aliases that both lead to parse.
			fnGetNonTerminal("parse-none").AddProduction(prod);

			// parse-data-type ::= parse-none
			prod = CreateProduction(fnGetElement("parse-none"));
			fnGetNonTerminal("parse-data-type").AddProduction(prod);

			// The dictionary holds every terminal and nonterminal created above, keyed by name,
			// including entry rules such as parse, detect and the parse-level variants.
			return dictElements;
		}

		/// <summary>
		/// Compact reference pattern for PointValuesFromStringData. IgnorePatternWhitespace makes
		/// the regex ignore the layout's line breaks and tabs, and ExplicitCapture stops the
		/// unnamed groups from capturing. The pattern is anchored at both ends. Each optional group
		/// nests inside the previous one, so a segment appears only when all earlier segments do.
		/// The last segment is either all digits or lower-case a-z letters, and without IgnoreCase
		/// upper-case letters fail to match.
		/// </summary>
		static readonly Regex s_reKTUDataTypeReference = new Regex(@"^
(?'segment1'[0-9]+)
(
	\.
		(?'segment2'[0-9]+)
	(
		\.
		(?'segment3'[0-9]+)
		(
			\.
			(
				(?'segment4number'[0-9]+)
				|
				(?'segment4letter'[a-z]+)
			)
		)?
	)?
)?
$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
	}
}
