/*
 * Converts references of up to six levels between a point of integer values and text, in two
 * forms. The dotted storage form is written by PointToStringData and read back by
 * PointValuesFromStringData. The human-entered form is described by the grammar that
 * GenerateGrammar builds: a title, a comma after level one, periods below it, dashes for ranges
 * and semicolon-separated lists. The fifth position holds either digits or letters. Both forms
 * record that choice as a 0/1 flag in the fourth value (start-field4/end-field4), so the point
 * layout is the same whichever form produced it. StartHierarchy and EndHierarchy name the six
 * fields that the grammar's AsField transforms fill, in point order.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Supplies the base class with the string conversion, the field-name hierarchies and the
	/// grammar for this reference type.
	/// </summary>
	public sealed class IdiomsoftheGreekNewTestamentDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Level four has no group of its own. The fifth position is either digits or a single
		/// lowercase letter, and that choice is stored as the fourth value. segment2 takes one or
		/// more digits, like segment1 and segment3. segment6 is nested inside segment5 and cannot
		/// appear without it. ExplicitCapture keeps only the named groups, and
		/// IgnorePatternWhitespace lets the pattern be laid out over several lines.
		/// </summary>
		private static readonly Regex s_reIdiomsoftheGreekNewTestamentDataTypeReference = new Regex(@"^
	(?'segment1'[0-9]+)
	(\.(?'segment2'[0-9]+)
		(\.(?'segment3'[0-9]+)
			(\.((?'segment5number'[0-9]+)|(?'segment5letter'[a-z]))
				(\.(?'segment6'[a-z]+)
				)?
			)?
		)?
	)?
	$",
			RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

		protected override String PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			Int32 valCount = values.Count;
			// The first value is written without any count check, so every point reaching here
			// needs at least one value.
			builder.Append(values[0].ToString(CultureInfo.InvariantCulture));
			if (valCount > 1)
			{
				builder.Append('.');
				builder.Append(values[1].ToString(CultureInfo.InvariantCulture));
				if (valCount > 2)
				{
					builder.Append('.');
					builder.Append(values[2].ToString(CultureInfo.InvariantCulture));
					// The test is > 4 rather than > 3 because index 3 is the digit/letter flag and
					// is never written itself. A point with exactly four values therefore prints
					// as three segments.
					if (valCount > 4)
					{
						builder.Append('.');
						// Flag 0 selects digits. Any other flag value selects lowercase letters.
						// PointValuesFromStringData only ever stores 0 or 1 here.
						if (values[3] == 0)
						{
							builder.Append(values[4].ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							// Letters come from AlphabeticNumerals, the same helper whose
							// ToInteger is used when parsing, so this form reads back through
							// segment5letter.
							builder.Append(AlphabeticNumerals.ToLowerCaseString(values[4]));
						}
						if (valCount > 5)
						{
							builder.Append('.');
							// The sixth value is always written as letters, matching the segment6
							// group, which accepts only lowercase letters.
							builder.Append(AlphabeticNumerals.ToLowerCaseString(values[5]));
						}
					}
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Reads the dotted storage form back into point values. The regex nests each group inside
		/// the previous one, so a group can only succeed when every earlier group did. That keeps
		/// the appended values aligned with their field positions.
		/// </summary>
		protected override Int32[] PointValuesFromStringData(StringSegment segData)
		{
			List<Int32> _values = new List<Int32>();

			//Parse
			Match match = s_reIdiomsoftheGreekNewTestamentDataTypeReference.Match(segData.ToString());
			// The message quotes segData.Owner, the whole owning string, rather than just the
			// segment that failed.
			if (!match.Success)
			{
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}
			if (match.Groups["segment1"].Success)
			{
				// NumberStyles.None accepts only digits, which the regex already guarantees. A
				// digit run too large for Int32 still makes Int32.Parse throw OverflowException
				// rather than FormatException.
				_values.Add(Int32.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment2"].Success)
			{
				_values.Add(Int32.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment3"].Success)
			{
				_values.Add(Int32.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			// The two alternatives of the fifth position are exclusive in the regex, so at most
			// one of these branches adds values.
			if (match.Groups["segment5number"].Success)
			{
				_values.Add(0);
				_values.Add(Int32.Parse(match.Groups["segment5number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment5letter"].Success)
			{
				// Flag 1 marks a letter in the fifth position, so "3.12.4.b" yields [3, 12, 4, 1,
				// x], where x is AlphabeticNumerals.ToInteger("b").
				_values.Add(1);
				_values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment5letter"].Value));
			}
			// segment6 sits inside the segment5 group, so when it succeeds the list already has
			// five entries and this value becomes index 5.
			if (match.Groups["segment6"].Success)
			{
				_values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment6"].Value));
			}
			// The array can hold 1, 2, 3, 5 or 6 values but never 4, because the flag and the
			// fifth value are always added together.
			return _values.ToArray();
		}

		/// <summary>
		/// Passes the name straight to the base; the instance is not usable until Initialize runs,
		/// as Create does.
		/// </summary>
		public IdiomsoftheGreekNewTestamentDataType(String strName) : base(strName) { }

		protected override String[] StartHierarchy
		{
			// Position i names the field for point index i. The fourth name receives the 0/1
			// digit/letter flag that the level-five productions attach.
			get { return new String[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" }; }
		}

		protected override String[] EndHierarchy
		{
			// This must stay parallel to StartHierarchy so that start and end fields of the same
			// level line up by index.
			get { return new String[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" }; }
		}

		/// <summary>
		/// Factory that constructs the type and calls Initialize before handing it out.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, String strName)
		{
			IdiomsoftheGreekNewTestamentDataType dataType = new IdiomsoftheGreekNewTestamentDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <summary>
		/// Builds the grammar for one culture and parse type as a dictionary from rule names to
		/// elements. Rules are defined in an order where a name is often used before its
		/// productions are added. This works because fnGetElement creates a shared placeholder that
		/// later AddProduction calls fill. Entry points such as "parse", "detect" and
		/// "parse-level1" through "parse-level6" are plain dictionary keys.
		/// </summary>
		protected override Dictionary<String, IProductionElement<String, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Holds the basic elements added directly and every nonterminal created on demand by
			// fnGetElement. It is the value returned at the end.
			Dictionary<String, IProductionElement<String, GrammarParsingResult>> dictElements = new Dictionary<String, IProductionElement<String, GrammarParsingResult>>();

			#region Helper Functions

			// GetOrAddValue makes each name map to exactly one element. A rule referenced early,
			// such as "title-ending", is therefore the same object that receives productions
			// further down.
			Func<String, IProductionElement<String, GrammarParsingResult>> fnGetElement =
				str => dictElements.GetOrAddValue(str, () => new NonTerminal<String, GrammarParsingResult>(str));

			// The as cast gives null for names bound to basic elements such as "ws", so this
			// helper is used only with rule names.
			Func<String, NonTerminal<String, GrammarParsingResult>> fnGetNonTerminal =
				str => fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;

			#endregion

			#region Basic Elements

			// Dictionary.Add throws on a duplicate key. Basic elements must therefore be
			// registered before any fnGetElement call creates a placeholder under the same name.
			dictElements.Add("ws", Whitespace);		//', '

			dictElements.Add("upper-roman", UpperRomanNumber); //'I'
			dictElements.Add("lower-roman", LowerRomanNumber); //'i'
			dictElements.Add("arabic", ArabicNumber); //'1234567890'
			dictElements.Add("upper-letter", UpperLetterNumber); //'A'
			dictElements.Add("lower-letter", LowerLetterNumber); //'a'

			// Matches a number written with a thousands comma as three parts: one or two digits,
			// the culture-matched ",", then exactly three digits.
			dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<String, GrammarParsingResult>
				(
					list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
					{
						// list[1] is the comma, so only indexes 0 and 2 count. For "12,345" the
						// value is 12 * 1000 + 345 = 12345, and Original is the concatenation
						// "12,345".
						NumberStyle = NumberStyle.Arabic,
						NumericValue = (list[0].NumericValue * 1000) + (list[2].NumericValue)
					},

					new Terminal<String, GrammarParsingResult>
					(
						str => new GrammarParsingResult(str)
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = Int32.Parse(str)
						},

						str => Regex.IsMatch(str, @"[0-9]{1,2}")
					),

					MatchString(",", culture, parseType),

					new Terminal<String, GrammarParsingResult>
					(
						str => new GrammarParsingResult(str)
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = Int32.Parse(str)
						},

						str => Regex.IsMatch(str, @"[0-9]{3}")
					)
				));
			}));

			// The title text comes from the title table under the "datatype-name"/"name" keys for
			// the given culture and parse type, not from a literal in this file.
			dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name")); //'Idioms of the Greek New Testament'

			#endregion

			#region Separators

			//Dash
			fnGetNonTerminal("dash").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), //Whitespace
				MatchRegex(@"\p{Pd}"), //'-'
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()) //Whitespace
			)); //'-' with optional whitespace

			//Period
			fnGetNonTerminal("period").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), //Whitespace
				MatchString(".", culture, parseType), //'.'
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()) //Whitespace
			)); //'.' with optional whitespace

			//Semicolon
			fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), //Whitespace
				MatchString(";", culture, parseType), //';'
				fnGetElement("ws") //Whitespace
			)); //';' with trailing whitespace

			//Comma
			fnGetNonTerminal("comma-ws").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), //Whitespace
				MatchString(",", culture, parseType), //','
				fnGetElement("ws") //Whitespace
			)); //',' with trailing whitespace

			#endregion

			#region Level Six

			//Build mode lists out of the mode lists.
			fnGetNonTerminal("end-level6").AddProduction(CreateProduction
			(
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field6")) //End 6 : 'd'
			)); //'d'
			// Level six accepts a letter in either case for both start and end. Unlike level five,
			// its productions carry no field4 condition.
			fnGetNonTerminal("start-level6").AddProduction(CreateProduction
			(
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field6")) //Start 6 : 'c'
			)); //'c'
			// The upper-case end shares the "end-level6" nonterminal with the lower-case one, so
			// either case can end a level-six range.
			fnGetNonTerminal("end-level6").AddProduction(CreateProduction
			(
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field6")) //End 6 : 'D'
			)); //'D'
			fnGetNonTerminal("start-level6").AddProduction(CreateProduction
			(
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field6")) //Start 6 : 'C'
			)); //'C'

			#endregion

			#region Level Five

			// Reused for each level-five rule built through the parse-type-aware CreateProduction
			// overload, whose result is null-checked before it is added.
			Production<String, GrammarParsingResult> production;

			// The key/value pair attaches end-field4 = 1 to a lowercase-letter end. That is the
			// flag PointValuesFromStringData stores for segment5letter, so both forms give the
			// same point. The two empty Nullable<Int32> arguments are left unset here.
			production = CreateProduction
			(
				parseType, new Nullable<Int32>(), new Nullable<Int32>(), new KeyValuePair<String, Int32>[] { new KeyValuePair<String, Int32>("end-field4", 1) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5")) //End 5 : 'b'
			); //!+end-field4, lower-letter : 'b'
			// A null result is skipped, leaving "end-level5" without this alternative for the
			// current parse type.
			if (production != null)
				fnGetNonTerminal("end-level5").AddProduction(production);

			// Same as the end case, but sets start-field4 = 1 for a lowercase-letter start.
			production = CreateProduction
			(
				parseType, new Nullable<Int32>(), new Nullable<Int32>(), new KeyValuePair<String, Int32>[] { new KeyValuePair<String, Int32>("start-field4", 1) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5")) //Start 5 : 'a'
			); //!+start-field4, lower-letter : 'a'
			if (production != null)
				fnGetNonTerminal("start-level5").AddProduction(production);

			// Upper-case letters are also accepted and carry flag 1. The storage form only writes
			// lowercase, so case is not kept in the point.
			production = CreateProduction
			(
				parseType, new Nullable<Int32>(), new Nullable<Int32>(), new KeyValuePair<String, Int32>[] { new KeyValuePair<String, Int32>("end-field4", 1) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field5")) //End 5 : 'B'
			); //!+end-field4, upper-letter : 'B'
			if (production != null)
				fnGetNonTerminal("end-level5").AddProduction(production);

			production = CreateProduction
			(
				parseType, new Nullable<Int32>(), new Nullable<Int32>(), new KeyValuePair<String, Int32>[] { new KeyValuePair<String, Int32>("start-field4", 1) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field5")) //Start 5 : 'A'
			); //!+start-field4, upper-letter : 'A'
			if (production != null)
				fnGetNonTerminal("start-level5").AddProduction(production);

			// A digit end at level five carries end-field4 = 0. So "4.7" and "4.g" differ both in
			// the value and in the flag, just as in the storage form.
			production = CreateProduction
			(
				parseType, new Nullable<Int32>(), new Nullable<Int32>(), new KeyValuePair<String, Int32>[] { new KeyValuePair<String, Int32>("end-field4", 0) },
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")) //End 5 : '4'
			); //!+end-field4, arabic : '4'
			if (production != null)
				fnGetNonTerminal("end-level5").AddProduction(production);

			// The start counterpart sets start-field4 = 0 for digits.
			production = CreateProduction
			(
				parseType, new Nullable<Int32>(), new Nullable<Int32>(), new KeyValuePair<String, Int32>[] { new KeyValuePair<String, Int32>("start-field4", 0) },
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")) //Start 5 : '4'
			); //!+start-field4, arabic : '4'
			if (production != null)
				fnGetNonTerminal("start-level5").AddProduction(production);

			#endregion

			#region Level Three

			//Build mode lists out of the mode lists.
			fnGetNonTerminal("end-level3").AddProduction(CreateProduction
			(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")) //End 3 : '3'
			)); //arabic : '3'

			// Levels one to three take only Arabic numerals for their start and end values.
			fnGetNonTerminal("start-level3").AddProduction(CreateProduction
			(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")) //Start 3 : '3'
			)); //arabic : '3'

			#endregion

			#region Level Two

			//Build mode lists out of the mode lists.
			fnGetNonTerminal("end-level2").AddProduction(CreateProduction
			(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")) //End 2 : '2'
			)); //arabic : '2'

			// Start of level two, stored in start-field2.
			fnGetNonTerminal("start-level2").AddProduction(CreateProduction
			(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")) //Start 2 : '2'
			)); //arabic : '2'

			#endregion

			#region Level One

			//Build mode lists out of the mode lists.
			fnGetNonTerminal("end-level1").AddProduction(CreateProduction
			(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")) //End 1 : 1
			)); //arabic : 1

			// Start of level one, stored in start-field1, the first value of a point.
			fnGetNonTerminal("start-level1").AddProduction(CreateProduction
			(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")) //Start 1 : 1
			)); //arabic : 1

			#endregion

			#region Hierarchy

			// Wraps the culture-specific title so that range and ending rules can refer to a
			// single "title" name.
			fnGetNonTerminal("title").AddProduction(CreateProduction
			(
				fnGetElement("datatype-name") //'Idioms of the Greek New Testament'
			));

			// Items in a list are separated by ';'. The trailing "ws" in "semicolon-ws" is not
			// wrapped in AsOptional, so whitespace is required after it.
			fnGetNonTerminal("list-sep").AddProduction(CreateProduction
			(
				fnGetElement("semicolon-ws") //';' with trailing whitespace
			));//'; '

			// Level four has no separator or rule of its own. It rides on level five through the
			// field4 flag, so the separators jump from level three straight to five.
			fnGetNonTerminal("level5-level6-sep").AddProduction(CreateProduction
			(
				fnGetElement("period") //'.'
			)); //'.'

			// A period separates level three from the fifth position, matching the storage form.
			fnGetNonTerminal("level3-level5-sep").AddProduction(CreateProduction
			(
				fnGetElement("period") //'.'
			)); //'.'

			fnGetNonTerminal("level2-level3-sep").AddProduction(CreateProduction
			(
				fnGetElement("period") //'.'
			)); //'.'

			// Unlike storage, levels one and two are separated by a comma with required trailing
			// whitespace. So "3, 12" is the entered form of the stored "3.12".
			fnGetNonTerminal("level1-level2-sep").AddProduction(CreateProduction
			(
				fnGetElement("comma-ws") //',' with trailing whitespace
			)); //', '

			// The whitespace between title and level one is optional, so the number may follow the
			// title directly.
			fnGetNonTerminal("title-level1-sep").AddProduction(CreateProduction
			(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()) //Whitespace
			)); //' ' or ''

			#endregion

			#region Specific Hierarchy

			// Lets the end of a range restate the full titled reference instead of a bare value.
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction
			(
				fnGetElement("title-ending") //<title-ending>
			));

			// Lets a list item restart as a full titled reference.
			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction
			(
				fnGetElement("title-range") //<title-range>
			));

			// After a list separator comes either a new titled range or another level-six range.
			// The callers apply AsNext to mark it as the following item.
			fnGetNonTerminal("next-level6").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("next-level6").AddProduction(CreateProduction
			(
				fnGetElement("level6-range") //<six range>
			)); //<six range>

			// List forms are added only when parseType is not Reference. A Reference parse
			// therefore accepts one range per input, with no ';' lists.
			if (parseType != ParseType.Reference)
			{
				// The first ValidateSequence checks the end value alone, and the outer one checks
				// the whole chain once the next item is joined by Combine.
				fnGetNonTerminal("level6-ending-asc").AddProduction(CreateProduction
				(
					fnGetElement("end-level6").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level6").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<six ending><list-sep><six range>
			}

			// The plain level-six end, with no list after it.
			fnGetNonTerminal("level6-ending-asc").AddProduction(CreateProduction
			(
				fnGetElement("end-level6") //End
			)); //<six ending>

			// A level-six ending may be a complete titled reference.
			fnGetNonTerminal("level6-ending").AddProduction(CreateProduction
			(
				fnGetElement("anchored-ending") //<title-ending>
			));

			// An ending may restate higher levels before the level-six value through the optional
			// level5-ending-desc, for example "c-5.d" moving to a new fifth position.
			fnGetNonTerminal("level6-ending").AddProduction(CreateProduction
			(
				fnGetElement("level5-ending-desc").AsOptional(() => GrammarParsingResult.Empty()), //<five desc>
				fnGetElement("level6-ending-asc")
			));//<five()><six ending>

			if (parseType != ParseType.Reference)
			{
				// Start value followed by a list of further ranges, checked as a sequence like the
				// ending form.
				fnGetNonTerminal("level6-asc").AddProduction(CreateProduction
				(
					fnGetElement("start-level6").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level6").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<six start><list-sep><six range>
			}

			// A start letter optionally followed by a dash and an ending, as in "b-d". Without the
			// dash part this is a single position.
			fnGetNonTerminal("level6-asc").AddProduction(CreateProduction
			(
				fnGetElement("start-level6"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level6-ending"))
					.AsOptional(() => GrammarParsingResult.Empty())
			)); //<six lower>(<dash><six ending>)()

			// The inner ValidateRange covers the optional level-five prefix. The outer one covers
			// the prefix joined with the level-six part.
			fnGetNonTerminal("level6-range").AddProduction(CreateProduction
			(
				fnGetElement("level5-desc").AsOptional(() => GrammarParsingResult.Empty()) //<five desc>
					.Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level6-asc"))
					.Validate(ValidateRange) //[6Start, 6End]
			)); //<five desc>( [6Start, 6End]?(<six ascending>)/R )

			#endregion

			#region Level Five

			//Build mode lists out of the mode lists.
			fnGetNonTerminal("next-level5").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("next-level5").AddProduction(CreateProduction
			(
				fnGetElement("level5-range") //<five range>
			)); //<five range>

			// The "-all" variant requires the higher-level ending prefix, while
			// "level5-ending-desc" below makes it optional. Both end with the separator into level
			// six.
			fnGetNonTerminal("level5-ending-desc-all").AddProduction(CreateProduction
			(
				fnGetElement("level3-ending-desc"), //<level3-ending-desc>
				fnGetElement("end-level5"), //End5
				fnGetElement("level5-level6-sep") //<five-six-sep>
			)); //<level3-ending-desc><EndUnique_1><five-six-sep>
			// Used where an ending may descend through level five into level six, with level three
			// and above restated only when they change.
			fnGetNonTerminal("level5-ending-desc").AddProduction(CreateProduction
			(
				fnGetElement("level3-ending-desc").AsOptional(() => GrammarParsingResult.Empty()), //<level3-ending-desc>
				fnGetElement("end-level5"), //<five_lower>
				fnGetElement("level5-level6-sep") //<five-six-sep>
			)); //<level3-ending-desc>()<EndUnique_1><five-six-sep>

			if (parseType != ParseType.Reference)
			{
				// An end value at level five followed by a list, with the next item either titled
				// or another level-five range.
				fnGetNonTerminal("level5-ending-asc").AddProduction(CreateProduction
				(
					fnGetElement("end-level5").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<EndUnique_1><list-sep><five ending>
			}

			// An end at level five, optionally continued with '.' and a level-six end, such as
			// "c.d".
			fnGetNonTerminal("level5-ending-asc").AddProduction(CreateProduction
			(
				fnGetElement("end-level5"), //EndUnique_1
				fnGetElement("level5-level6-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level6-ending-asc"))
					.AsOptional(() => GrammarParsingResult.Empty())
			)); //EndUnique_1((<five-six-sep><starting_6s())

			// A level-five ending may be a complete titled reference.
			fnGetNonTerminal("level5-ending").AddProduction(CreateProduction
			(
				fnGetElement("anchored-ending") //<title-ending>
			));

			if (parseType != ParseType.Reference)
			{
				// An ending that may restate level three and above, then the level-five end, then
				// a list. Sequence validation spans the whole chain.
				fnGetNonTerminal("level5-ending").AddProduction(CreateProduction
				(
					fnGetElement("level3-ending-desc").AsOptional(() => GrammarParsingResult.Empty()).Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level5"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<level3-ending-desc><EndUnique_1><list-sep><five ending>
			}

			// An ending that restates all higher levels and must then drop into level six.
			fnGetNonTerminal("level5-ending").AddProduction(CreateProduction
			(
				fnGetElement("level3-ending-desc-all"), //<level3-ending-desc-all>
				fnGetElement("end-level5"), //End5
				fnGetElement("level5-level6-sep"), //<five-six-sep>
				fnGetElement("level6-ending-asc") //<starting_6s>
			)); //<level3-ending-desc-all><EndUnique_1><five-six-sep> <starting_6s>

			// The simplest ending: an optional restated higher prefix and the level-five end
			// alone.
			fnGetNonTerminal("level5-ending").AddProduction(CreateProduction
			(
				fnGetElement("level3-ending-desc").AsOptional(() => GrammarParsingResult.Empty()), //<level3-ending-desc>
				fnGetElement("end-level5")
			)); //<level3-ending-desc>()EndUnique_1

			// A start prefix where level three and above are all required before the level-five
			// start and its separator.
			fnGetNonTerminal("level5-desc-all").AddProduction(CreateProduction
			(
				fnGetElement("level3-desc-all"), //<level3_desc_all>
				fnGetElement("start-level5"), //<StartUnique_1>
				fnGetElement("level5-level6-sep") //<five-six-sep>
			)); //<level3_desc_all><StartUnique_1><five-six-sep>
			// Same prefix, but level three and above are optional, for ranges that begin below the
			// top level.
			fnGetNonTerminal("level5-desc").AddProduction(CreateProduction
			(
				fnGetElement("level3-desc").AsOptional(() => GrammarParsingResult.Empty()), //<level3_desc>
				fnGetElement("start-level5"), //Start StartUnique_1
				fnGetElement("level5-level6-sep") //<five-six-sep>
			)); //<level3_desc>()<StartUnique_1><five-six-sep>

			// After a level-five start, either a dash leads to an ending, or '.' leads down into
			// level six.
			fnGetNonTerminal("level5-cont").AddProduction(CreateProduction
			(
				fnGetElement("dash"), //'-'
				fnGetElement("level5-ending") //<level5 ending>
			)); //'-'<level5_ending>
			// The '.' branch hands over to level-six ranges, so "b.c-d" is a range within fifth
			// position b.
			fnGetNonTerminal("level5-cont").AddProduction(CreateProduction
			(
				fnGetElement("level5-level6-sep"), //'.'
				fnGetElement("level6-asc") //<level6 asc>
			)); //'.'<six_mb_lower_range>

			if (parseType != ParseType.Reference)
			{
				// A level-five start followed by a list of further level-five ranges.
				fnGetNonTerminal("level5-asc").AddProduction(CreateProduction
				(
					fnGetElement("start-level5").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<five_lower><list-sep><five_range>
			}

			// A level-five start with an optional continuation, so a bare value is a single
			// position.
			fnGetNonTerminal("level5-asc").AddProduction(CreateProduction
			(
				fnGetElement("start-level5"), //<five_lower>
				fnGetElement("level5-cont").AsOptional(() => GrammarParsingResult.Empty())
			)); //<five_lower>((<five_cont())

			// Requires the full higher prefix and a continuation. The outer ValidateRange then
			// checks the start and end points built from the whole match.
			fnGetNonTerminal("level5-range").AddProduction(CreateProduction
			(
				fnGetElement("level3-desc-all").Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level5"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-cont"))
					.Validate(ValidateRange) //[Start4Unique_1, End4Unique_1]
			)); //<level3_desc_all><Start4Unique_1><mb five cont> [Start4Unique_1, End4Unique_1]

			if (parseType != ParseType.Reference)
			{
				// Optional higher prefix, then a level-five start and a list, checked with
				// ValidateSequence rather than ValidateRange.
				fnGetNonTerminal("level5-range").AddProduction(CreateProduction
				(
					fnGetElement("level3-desc").AsOptional(() => GrammarParsingResult.Empty()), //<three_desc()>
					fnGetElement("start-level5")
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<level3_mb_desc()><five_lower><list-sep><five_range>
			}

			// The inner ValidateRange checks the start alone, and the outer one checks it with the
			// optional dash ending. For example, after "4." the text "b-c" gives start field5 b
			// and end field5 c, both with field4 = 1.
			fnGetNonTerminal("level5-range").AddProduction(CreateProduction
			(
				fnGetElement("level3-desc").AsOptional(() => GrammarParsingResult.Empty()), //<three_desc()>
				fnGetElement("start-level5") //<Start4Unique_1>
					.Validate(ValidateRange) //[Start4Unique_1, Start4Unique_1]
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash") //'-'
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-ending")).AsOptional(() => GrammarParsingResult.Empty()))
					.Validate(ValidateRange) //[Start4Unique_1, End4Unique_1]
			)); //<level3-desc()><Start4Unique_1>(<dash><five_ending>)() [Start4Unique_1, End4Unique_1]

			#endregion

			#region Level Three And Four

			//Build mode lists out of the mode lists.
			fnGetNonTerminal("next-level3").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("next-level3").AddProduction(CreateProduction
			(
				fnGetElement("level3-range") //<three range>
			)); //<three range>

			// End prefix down to level three with levels one and two required, followed by the
			// separator into level five.
			fnGetNonTerminal("level3-ending-desc-all").AddProduction(CreateProduction
			(
				fnGetElement("level2-ending-desc"), //<level2-ending-desc>
				fnGetElement("end-level3"), //End3
				fnGetElement("level3-level5-sep") //<three-five-sep>
			));//<level2-lower-end-desc><EndUnique_2><three-five-sep>
			// Same as above, but the level-two prefix is optional, so "13.2" or just "2" can
			// precede the next level.
			fnGetNonTerminal("level3-ending-desc").AddProduction(CreateProduction
			(
				fnGetElement("level2-ending-desc").AsOptional(() => GrammarParsingResult.Empty()), //<level2-ending-desc>
				fnGetElement("end-level3"), //<three_lower>
				fnGetElement("level3-level5-sep") //<three-five-sep>
			)); //<level2-lower-end-desc>()<EndUnique_2><three-five-sep>

			if (parseType != ParseType.Reference)
			{
				// An end value at level three followed by a list of further level-three ranges.
				fnGetNonTerminal("level3-ending-asc").AddProduction(CreateProduction
				(
					fnGetElement("end-level3") //<EndUnique_2>
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<EndUnique_2><list-sep><three ending>
			}

			// A level-three end, optionally continued with '.' and a level-five end, as in "7.c".
			fnGetNonTerminal("level3-ending-asc").AddProduction(CreateProduction
			(
				fnGetElement("end-level3"), //<EndUnique_2>
				fnGetElement("level3-level5-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-ending-asc"))
					.AsOptional(() => GrammarParsingResult.Empty())
				)); //EndUnique_2((<three-five-sep><startings_46())

			// A level-three ending may be a complete titled reference.
			fnGetNonTerminal("level3-ending").AddProduction(CreateProduction
			(
				fnGetElement("anchored-ending") //<title-ending>
			));

			if (parseType != ParseType.Reference)
			{
				// An ending with optional higher levels restated, then the level-three end and a
				// list.
				fnGetNonTerminal("level3-ending").AddProduction(CreateProduction
				(
					fnGetElement("level2-ending-desc").AsOptional(() => GrammarParsingResult.Empty()).Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level3"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<level2-lower-end-desc><three_lower><list-sep><three ending>
			}

			// An ending that restates all higher levels and continues into level five.
			fnGetNonTerminal("level3-ending").AddProduction(CreateProduction
			(
				fnGetElement("level2-ending-desc-all"), //<level2-ending-desc-all>
				fnGetElement("end-level3"), //End3
				fnGetElement("level3-level5-sep"), //<three-five-sep>
				fnGetElement("level5-ending-asc") //<startings_46>
			)); //<level2-ending-desc-all><EndUnique_2><three-five-sep> <startings_46>

			// For example, "12.4-13.2" ends through level2-ending-desc "13." and then end-level3
			// "2", moving the end into the next level-two value.
			fnGetNonTerminal("level3-ending").AddProduction(CreateProduction
			(
				fnGetElement("level2-ending-desc").AsOptional(() => GrammarParsingResult.Empty()), //<level2-lower-end-desc>
				fnGetElement("end-level3")
			)); //<level2-lower-end-desc>()EndUnique_2

			// Start prefix with a required level-two part, used by level3-range to demand a full
			// reference above level three.
			fnGetNonTerminal("level3-desc-all").AddProduction(CreateProduction
			(
				fnGetElement("level2-desc"), //<level2_desc>
				fnGetElement("start-level3"), //<StartUnique_2>
				fnGetElement("level3-level5-sep") //<three-five-sep>
			)); //<level2-level2-upper-desc><StartUnique_2><three-five-sep>
			// Start prefix with an optional level-two part.
			fnGetNonTerminal("level3-desc").AddProduction(CreateProduction
			(
				fnGetElement("level2-desc").AsOptional(() => GrammarParsingResult.Empty()), //<level2-level2-upper-desc>
				fnGetElement("start-level3"), //<StartUnique_2>
				fnGetElement("level3-level5-sep") //<three-five-sep>
			)); //<level2-level2-upper-desc>()<StartUnique_2><three-five-sep>

			// After a level-three start, either a dash leads to an ending, or '.' leads into the
			// fifth position.
			fnGetNonTerminal("level3-cont").AddProduction(CreateProduction
			(
				fnGetElement("dash"), //'-'
				fnGetElement("level3-ending") //<level3 ending>
			)); //'-'<level3 ending>
			// The '.' branch passes into level-five ranges, which carry the field4 flag.
			fnGetNonTerminal("level3-cont").AddProduction(CreateProduction
			(
				fnGetElement("level3-level5-sep"), //'.'
				fnGetElement("level5-asc") //<star5lower range>
			)); //'.'<star5 range>

			if (parseType != ParseType.Reference)
			{
				// A level-three start followed by a list of further level-three ranges.
				fnGetNonTerminal("level3-asc").AddProduction(CreateProduction
				(
					fnGetElement("start-level3").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<three_lower><list-sep><three_range>
			}

			// A level-three start with an optional continuation. For example, "4-7" takes the dash
			// branch and "4.b" takes the period branch.
			fnGetNonTerminal("level3-asc").AddProduction(CreateProduction
			(
				fnGetElement("start-level3"), //<three_lower>
				fnGetElement("level3-cont").AsOptional(() => GrammarParsingResult.Empty())
			)); //<three_lower>((<three_cont())

			// Needs level-two-and-above prefix plus a continuation. The range check applies first
			// to the prefix and then to the combined result.
			fnGetNonTerminal("level3-range").AddProduction(CreateProduction
			(
				fnGetElement("level2-desc-all").Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level3"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-cont"))
					.Validate(ValidateRange) //[StartUnique_2, EndUnique_2]
			)); //<level2-desc_all><StartUnique_2><star3 cont> [StartUnique_2, EndUnique_2]

			if (parseType != ParseType.Reference)
			{
				// Optional higher prefix, then a level-three start and a list, checked as a
				// sequence.
				fnGetNonTerminal("level3-range").AddProduction(CreateProduction
				(
					fnGetElement("level2-desc").AsOptional(() => GrammarParsingResult.Empty()), //<two_desc()>
					fnGetElement("start-level3")
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<level2-desc()><three_lower><list-sep><three_range>
			}

			// The inner ValidateRange checks the single start, and the outer one checks it with
			// the optional dash ending.
			fnGetNonTerminal("level3-range").AddProduction(CreateProduction
			(
				fnGetElement("level2-desc").AsOptional(() => GrammarParsingResult.Empty()), //<two_desc()>
				fnGetElement("start-level3") //<StartUnique_2>
					.Validate(ValidateRange) //[StartUnique_2, StartUnique_2]
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash") //'-'
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending")).AsOptional(() => GrammarParsingResult.Empty()))
					.Validate(ValidateRange) //[StartUnique_2, EndUnique_2]
			)); //<level2-desc()><StartUnique_2>(<dash><three_ending>)() [StartUnique_2, EndUnique_2]

			#endregion

			#region Level Two

			//Build mode lists out of the mode lists.
			fnGetNonTerminal("next-level2").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("next-level2").AddProduction(CreateProduction
			(
				fnGetElement("level2-range") //<two range>
			)); //<two range>

			// Level-two end prefix with a required level-one end before it.
			fnGetNonTerminal("level2-ending-desc-all").AddProduction(CreateProduction
			(
				fnGetElement("level1-ending-desc"), //<level1-ending-desc>
				fnGetElement("end-level2"), //End2
				fnGetElement("level2-level3-sep") //<two-three-sep>
			));//<level1_lower_end_desc><EndUnique_3><two-three-sep>
			// Level-two end prefix where the level-one end is optional.
			fnGetNonTerminal("level2-ending-desc").AddProduction(CreateProduction
			(
				fnGetElement("level1-ending-desc").AsOptional(() => GrammarParsingResult.Empty()), //<level1-ending-desc>
				fnGetElement("end-level2"), //<two_lower>
				fnGetElement("level2-level3-sep") //<two-three-sep>
			)); //<level1_lower_end_desc>()<EndUnique_3><two-three-sep>

			if (parseType != ParseType.Reference)
			{
				// An end value at level two followed by a list of further level-two ranges.
				fnGetNonTerminal("level2-ending-asc").AddProduction(CreateProduction
				(
					fnGetElement("end-level2") //<EndUnique_3>
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<EndUnique_3><list-sep><two ending>
			}

			// A level-two end, optionally continued with '.' and a level-three end.
			fnGetNonTerminal("level2-ending-asc").AddProduction(CreateProduction
			(
				fnGetElement("end-level2"), //<EndUnique_3>
				fnGetElement("level2-level3-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending-asc"))
					.AsOptional(() => GrammarParsingResult.Empty())
			)); //EndUnique_3((<two-three-sep><startings_346())

			// A level-two ending may be a complete titled reference.
			fnGetNonTerminal("level2-ending").AddProduction(CreateProduction
			(
				fnGetElement("anchored-ending") //<title-ending>
			));

			if (parseType != ParseType.Reference)
			{
				// An ending with an optional level-one prefix, then the level-two end and a list.
				fnGetNonTerminal("level2-ending").AddProduction(CreateProduction
				(
					fnGetElement("level1-ending-desc").AsOptional(() => GrammarParsingResult.Empty()).Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level2"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<level1_lower_end_desc><two_lower><list-sep><two ending>
			}

			// Requires a level-one end first, so an ending can switch level one, as in "3, 12-4,
			// 2".
			fnGetNonTerminal("level2-ending").AddProduction(CreateProduction
			(
				fnGetElement("level1-ending-desc"), //<level1_lower_end_desc>
				fnGetElement("level2-ending-asc")
			)); // <level1_lower_end_desc><EndUnique_3>(<two-three-sep> <startings_346>)()

			// The bare level-two end value.
			fnGetNonTerminal("level2-ending").AddProduction(CreateProduction
			(
				fnGetElement("end-level2")
			)); //EndUnique_3

			// Start prefix with a required level-one start and its comma separator.
			fnGetNonTerminal("level2-desc-all").AddProduction(CreateProduction
			(
				fnGetElement("level1-desc"), //<level1_desc>
				fnGetElement("start-level2"), //<StartUnique_3>
				fnGetElement("level2-level3-sep") //<two-three-sep>
			)); //<level1-level1-upper-desc><StartUnique_3><two-three-sep>
			// Start prefix with an optional level-one part.
			fnGetNonTerminal("level2-desc").AddProduction(CreateProduction
			(
				fnGetElement("level1-desc").AsOptional(() => GrammarParsingResult.Empty()), //<level1-level1-upper-desc>
				fnGetElement("start-level2"), //<StartUnique_3>
				fnGetElement("level2-level3-sep") //<two-three-sep>
			)); //<level1-level1-upper-desc>()<StartUnique_3><two-three-sep>

			// After a level-two start, either a dash leads to an ending, or '.' leads into level
			// three.
			fnGetNonTerminal("level2-cont").AddProduction(CreateProduction
			(
				fnGetElement("dash"), //'-'
				fnGetElement("level2-ending") //<level2 ending>
			)); //'-'<level2 ending>
			// The '.' branch passes into level-three ranges.
			fnGetNonTerminal("level2-cont").AddProduction(CreateProduction
			(
				fnGetElement("level2-level3-sep"), //'.'
				fnGetElement("level3-asc") //<three lower range>
			)); //'.'<three range>

			if (parseType != ParseType.Reference)
			{
				// A level-two start followed by a list of further level-two ranges.
				fnGetNonTerminal("level2-asc").AddProduction(CreateProduction
				(
					fnGetElement("start-level2").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<two_lower><list-sep><two_range>
			}

			// A level-two start with an optional continuation.
			fnGetNonTerminal("level2-asc").AddProduction(CreateProduction
			(
				fnGetElement("start-level2"), //<two_lower>
				fnGetElement("level2-cont").AsOptional(() => GrammarParsingResult.Empty())
			)); //<two_lower>((<two_cont())

			// Unlike levels three and five, this requires level1-desc and then any level-two
			// ascending form. The range is checked before and after the join.
			fnGetNonTerminal("level2-range").AddProduction(CreateProduction
			(
				fnGetElement("level1-desc").Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-asc"))
					.Validate(ValidateRange) //[StartUnique_3, EndUnique_3]
			)); //<level1_desc><two_ascending> [StartUnique_3, EndUnique_3]

			if (parseType != ParseType.Reference)
			{
				// Optional level-one prefix, then a level-two start and a list, checked as a
				// sequence.
				fnGetNonTerminal("level2-range").AddProduction(CreateProduction
				(
					fnGetElement("level1-desc").AsOptional(() => GrammarParsingResult.Empty()), //<one_desc()>
					fnGetElement("start-level2")
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<level1_desc()><two_lower><list-sep><two_range>
			}

			// The inner ValidateRange checks the single start, and the outer one checks it with
			// the optional dash ending.
			fnGetNonTerminal("level2-range").AddProduction(CreateProduction
			(
				fnGetElement("level1-desc").AsOptional(() => GrammarParsingResult.Empty()), //<one_desc()>
				fnGetElement("start-level2") //<StartUnique_3>
					.Validate(ValidateRange) //[StartUnique_3, StartUnique_3]
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash") //'-'
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-ending")).AsOptional(() => GrammarParsingResult.Empty()))
					.Validate(ValidateRange) //[StartUnique_3, EndUnique_3]
			)); //<level1_desc()><StartUnique_3>(<dash><two_ending>)() [StartUnique_3, EndUnique_3]



			#endregion

			#region Level One

			//Build mode lists out of the mode lists.
			fnGetNonTerminal("next-level1").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("next-level1").AddProduction(CreateProduction
			(
				fnGetElement("level1-range") //<one range>
			)); //<one range>

			// A level-one end followed by the comma separator, used when an ending restates level
			// one.
			fnGetNonTerminal("level1-ending-desc").AddProduction(CreateProduction
			(
				fnGetElement("end-level1"), //<one_lower_end>
				fnGetElement("level1-level2-sep") //<one-two-sep>
			)); //<one_lower_end_ascending><one-two-sep>

			if (parseType != ParseType.Reference)
			{
				// A level-one end followed by a list, where the next item may be titled or another
				// level-one range.
				fnGetNonTerminal("level1-ending-asc").AddProduction(CreateProduction
				(
					fnGetElement("end-level1") //<one_lower_end>
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				)); //<one_lower_end><list-sep><one ending>
			}

			// A level-one end, optionally continued with ", " and a level-two end, as in "-4, 2".
			fnGetNonTerminal("level1-ending-asc").AddProduction(CreateProduction
			(
				fnGetElement("end-level1"), //<one_lower_end>
				fnGetElement("level1-level2-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-ending-asc"))
					.AsOptional(() => GrammarParsingResult.Empty())
			)); //<one_lower_end>((<one-two-sep><startings_3465())

			// A level-one ending may be a complete titled reference.
			fnGetNonTerminal("level1-ending").AddProduction(CreateProduction
			(
				fnGetElement("anchored-ending") //<title-ending>
			));

			// Otherwise the ending is an ascending level-one end.
			fnGetNonTerminal("level1-ending").AddProduction(CreateProduction
			(
				fnGetElement("level1-ending-asc") //<Arabic EndUnique_3>
			));

			// Level-one start followed by the comma, the prefix that lower levels use as
			// level1-desc.
			fnGetNonTerminal("level1-desc").AddProduction(CreateProduction
			(
				fnGetElement("start-level1"), //<one_lower_start>
				fnGetElement("level1-level2-sep") //<one-two-sep>
			)); //<one_lower_start_ascending><one-two-sep>

			// After a level-one start, either a dash leads to an ending, or ", " leads into level
			// two.
			fnGetNonTerminal("level1-cont").AddProduction(CreateProduction
			(
				fnGetElement("dash"), //'-'
				fnGetElement("level1-ending") //<one layer ending>
			));//'-'<one layer ending>
			// The comma branch passes into level-two ranges, so "3, 12" continues below level one.
			fnGetNonTerminal("level1-cont").AddProduction(CreateProduction
			(
				fnGetElement("level1-level2-sep"), //', '
				fnGetElement("level2-asc") //<two lower range>
			));//', '<two range>

			if (parseType != ParseType.Reference)
			{
				// A level-one start followed by a list of further level-one ranges.
				fnGetNonTerminal("level1-asc").AddProduction(CreateProduction
				(
					fnGetElement("start-level1").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)
				));//<one_lower><list-sep><one_range>
			}

			// A level-one start with an optional continuation. A bare "3" is a whole level-one
			// unit.
			fnGetNonTerminal("level1-asc").AddProduction(CreateProduction
			(
				fnGetElement("start-level1"), //<one_lower>
				fnGetElement("level1-cont").AsOptional(() => GrammarParsingResult.Empty())
			)); //<one_lower>((<one_cont())

			// The level-one range is the ascending form wrapped in ValidateRange.
			fnGetNonTerminal("level1-range").AddProduction(CreateProduction
			(
				fnGetElement("level1-asc").Validate(ValidateRange).Validate(ValidateRange) //[StartUnique_4, EndUnique_4]
			)); //<one_ascending> [StartUnique_3, EndUnique_3]

			#endregion

			#region Whole Reference Grammar

			//MyLibrary Content Query
			fnGetNonTerminal("title-ending").AddProduction(CreateProduction
			(
				fnGetElement("title"), //<title>
				fnGetElement("title-level1-sep"), //<title-one-sep>
				fnGetElement("level1-ending-asc") //<Arabic End>
			));

			// The full entered form: the title, optional whitespace, then a level-one ascending
			// range. For example, "<title> 3, 12.4.b-c" fills start fields 3, 12, 4, 1 and b, and
			// end fields 1 and c at the fourth and fifth positions.
			fnGetNonTerminal("title-range").AddProduction(CreateProduction
			(
				fnGetElement("title")
					.Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level1-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-asc"))
					.Validate(ValidateRange) //[Start_0, End_4]
			)); //<title>[Start_0, Start_0]<title-one-sep><one_ascending> [Start_0, End_4]

			//Normal Exact-Match Query
			fnGetNonTerminal("detect").AddProduction(CreateProduction
			(
				fnGetElement("title-range") //<title-range>
			)); //<title-range> [Start_0, End_4]

			//Parsing (Single)
			production = CreateProduction
			(
				parseType, new Nullable<Int32>(60), new Nullable<Int32>(60), null,
				fnGetElement("level1-range") //<one_range>
			); //60, 60: <one_range>
			// The untitled level-one range is added to "parse" only when the parse-type-aware
			// overload returns a production. Otherwise "parse" has just the titled form.
			if (production != null)
				fnGetNonTerminal("parse").AddProduction(production);
			// The titled range is always an alternative of "parse", whichever parse type built the
			// grammar.
			fnGetNonTerminal("parse").AddProduction(CreateProduction
			(
				fnGetElement("title-range") //<title-range>
			)); //<title-range> [Start_0, End_4]

			//Parsing (TopLevel)
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction
			(
				fnGetElement("parse")
			)); //<parse>

			//Parsing (SecondLevel)
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction
			(
				fnGetElement("level2-range") //<two_range>
			));

			//Parsing (LowerLevels)
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction
			(
				fnGetElement("level3-range") //<three_range>
			));

			//<five_range>
			fnGetNonTerminal("parse-level5").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("parse-level5").AddProduction(CreateProduction
			(
				fnGetElement("level5-range") //<five_range>
			));
				
			//<six_range>
			fnGetNonTerminal("parse-level6").AddProduction(CreateProduction
			(
				fnGetElement("anchored-range") //<title-range>
			)); //[unanchored]
				// OR
			fnGetNonTerminal("parse-level6").AddProduction(CreateProduction
			(
				fnGetElement("level6-range") //<six_range>
			));

			//<parse-none>
			fnGetNonTerminal("parse-none").AddProduction(CreateProduction
			(
				fnGetElement("parse") //<parse>
			));

			//Top-Level
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction
			(
				fnGetElement("parse-none")
			));

			#endregion

			// The dictionary holds the basic elements and every rule name, including the entry
			// points. These are "detect", "parse", "parse-level1", "parse-level2", "parse-level3",
			// "parse-level5", "parse-level6", "parse-none" and "parse-data-type". There is no
			// "parse-level4", since level four shares level five's rules.
			return dictElements;
		}
	}
}
