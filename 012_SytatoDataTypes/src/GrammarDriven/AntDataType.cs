/*
 * Converts references of this data type between text and four-level numeric points, and builds the
 * grammar that finds them in running text. Points take two forms. In the plain form, one or two
 * numbers are written n or n.m. In the other form, the first value is fixed at 16; it is written
 * p.x.y or p.x.y.z and appears in text after the literal pl. PointToStringData and
 * PointValuesFromStringData move between these strings and value arrays. GenerateGrammar wires
 * named nonterminals that tag parsed numbers with the field names listed in StartHierarchy and
 * EndHierarchy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Supplies the level field names, the string form of points and the grammar for the
	/// grammar-driven base; Create builds instances so that Initialize runs before use.
	/// </summary>
	public sealed class AntDataType : GrammarDrivenDataTypeBase
	{
		protected override string DetermineParseContextType(object context)
		{
			return base.DetermineParseContextType(context);
		}
		/// <summary>
		/// Two alternatives: one or two dot-separated numbers, or p. followed by two or three
		/// numbers. IgnorePatternWhitespace makes the spaces and line break in the pattern
		/// insignificant. ExplicitCapture keeps only the named groups, which
		/// PointValuesFromStringData reads by name.
		/// </summary>
		private static readonly Regex s_reAntDataTypeReference = new Regex(@"^ ((?'segment1'[0-9]+) (\. (?'segment2'[0-9]+))?) |
					(p\. (?'seg2'[0-9]+) \. (?'seg3'[0-9]+) (\. (?'seg4'[0-9]+))?)
			$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
		/// <summary>
		/// Writes a point in the syntax the regex reads back, using invariant digits so the current
		/// culture has no effect. Examples: [3] gives "3", [3, 5] gives "3.5", [16, 2, 3] gives
		/// "p.2.3" and [16, 2, 3, 4] gives "p.2.3.4". A point with zero or more than four values
		/// yields an empty string.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			System.Text.StringBuilder sbResult = new System.Text.StringBuilder();
			NumericHierarchyReferencePointValueCollection aiValues = point.Values;
			int cValues = aiValues.Count;
			if (cValues == 1)
			{
				sbResult.Append(aiValues[0].ToString(CultureInfo.InvariantCulture));
			}
			else if (cValues == 2)
			{
				sbResult.Append(aiValues[0].ToString(CultureInfo.InvariantCulture));
				sbResult.Append(".");
				sbResult.Append(aiValues[1].ToString(CultureInfo.InvariantCulture));
			}
			else if (cValues == 3)
			{
				// Value 0 is not written in the p. form; PointValuesFromStringData puts 16 back in
				// front when reading such a string.
				sbResult.Append("p.");
				sbResult.Append(aiValues[1].ToString(CultureInfo.InvariantCulture));
				sbResult.Append(".");
				sbResult.Append(aiValues[2].ToString(CultureInfo.InvariantCulture));
			}
			else if (cValues == 4)
			{
				sbResult.Append("p.");
				sbResult.Append(aiValues[1].ToString(CultureInfo.InvariantCulture));
				sbResult.Append(".");
				sbResult.Append(aiValues[2].ToString(CultureInfo.InvariantCulture));
				sbResult.Append(".");
				sbResult.Append(aiValues[3].ToString(CultureInfo.InvariantCulture));
			}
			return sbResult.ToString();
		}

		/// <summary>
		/// Inverse of PointToStringData: "3.5" becomes [3, 5] and "p.2.3.4" becomes [16, 2, 3, 4].
		/// NumberStyles.None admits digits alone. A digit run too large for int still passes the
		/// regex, but then int.Parse throws OverflowException.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> lst = new List<int>();
			Match match = s_reAntDataTypeReference.Match(segData.ToString());
			// Text matching neither alternative throws FormatException; the message quotes the
			// segment's Owner rather than the segment text itself.
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			// segment1 exists only in the first alternative, so its success tells which form
			// matched; otherwise seg2 to seg4 of the p. form are read.
			if (match.Groups["segment1"].Success)
			{
				lst.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				if (match.Groups["segment2"].Success)
					lst.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if (match.Groups["seg2"].Success)
			{
				// The p. form carries no first value in the text. 16 is the same fixed value the
				// grammar assigns to start-field1 and end-field1 when it reads the literal pl.
				lst.Add(16);
				lst.Add(int.Parse(match.Groups["seg2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				lst.Add(int.Parse(match.Groups["seg3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				if (match.Groups["seg4"].Success)
					lst.Add(int.Parse(match.Groups["seg4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}

			return lst.ToArray();
		}

		/// <summary>
		/// Does not call Initialize; Create does that after construction.
		/// </summary>
		public AntDataType(string strName)
			: base(strName)
		{

		}
		/// <summary>
		/// Field names per level, outermost first. GenerateGrammar tags parsed numbers with exactly
		/// these strings through AsField and the fixed-value pairs, so renaming one needs the
		/// matching change there. Each access returns a new array.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
		}

		/// <summary>
		/// End-of-range counterparts of StartHierarchy, in the same level order; used by the
		/// grammar's end-levelN rules.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
		}

		/// <summary>
		/// Factory that constructs the type and runs Initialize before handing it out.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new AntDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Returns the grammar as a dictionary of named elements. Nonterminals are created on first
		/// mention and filled in later, so rules can refer to each other recursively: next-level2a
		/// leads back to level2a-range. There are two hierarchies. The a-path is two arabic levels
		/// joined by a colon, as in 3:5. The b-path is pl, then a period, then arabic levels 2, 3
		/// and 4 joined by a colon and an optional ")". Each level has -asc rules that start at
		/// that level, and -desc and -ending rules for the parts around a dash.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// GetOrAddValue creates an empty NonTerminal under a name the first time it is asked
			// for. Later mentions get the same object, so productions added afterwards are seen by
			// every rule that already refers to it.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
				str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// The as-cast yields null for entries that are not NonTerminals, such as predefined
			// ones. Every name passed here is one that fnGetElement creates.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
				str => fnGetElement.Invoke(str) as NonTerminal<string, GrammarParsingResult>;

			// Optional whitespace produces GrammarParsingResult.Empty when no whitespace is
			// present, so callers can combine results uniformly.
			Func<IProductionElement<string, GrammarParsingResult>> fnOptionalWhitespace =
				() => fnGetElement.Invoke("ws").AsOptional(GrammarParsingResult.Empty);

			// first element, list separator, then the next element as a sequence
			Func<string, string, IProductionElement<string, GrammarParsingResult>> fnSequence =
				(strFirst, strNext) => fnGetElement.Invoke(strFirst).Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke(strNext).Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence);

			// When parseType equals its default value, none of the list productions built with
			// fnSequence or guarded by this flag are added, so comma- or semicolon-separated lists
			// are left out of the grammar.
			bool bSequences = parseType != default(ParseType);

			// Predefined elements must be added before any fnGetElement call with the same name.
			// Otherwise GetOrAddValue would already have created a NonTerminal, and Dictionary.Add
			// would throw ArgumentException for the duplicate key.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
				nonTerminal =>
					{
						// The production's list holds the three matched parts in order: number,
						// comma, number. For "12,345", list[0] is 12 and list[2] is 345, giving 12
						// * 1000 + 345 = 12345. Original is the concatenated source text "12,345".
						nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
							list =>
								new GrammarParsingResult(
									list.Aggregate("",
										(str, result) => str + result.Original))
								{
									NumberStyle = NumberStyle.Arabic,
									NumericValue = list[0].NumericValue*1000 + list[2].NumericValue,
								},
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str)
								{
									NumberStyle = NumberStyle.Arabic,
									NumericValue = int.Parse(str),
								},
								str => Regex.IsMatch(str, "[0-9]{1,2}")),
							MatchString(",", culture, parseType),
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str)
								{
									NumberStyle = NumberStyle.Arabic,
									NumericValue = int.Parse(str),
								},
								str => Regex.IsMatch(str, "[0-9]{3}"))));
					}));

			// Title words are taken from ValuesFromTitleTable under the keys name and name2; the
			// title rules below use name2 after an apostrophe and name on its own.
			dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
			dictElements.Add("datatype-name2", ValuesFromTitleTable(culture, parseType, "datatype-name2", "name2"));

			Production<string, GrammarParsingResult> prod;

			// dash with optional spaces
			prod = CreateProduction(
				fnOptionalWhitespace.Invoke(),
				MatchRegex(@"\p{Pd}"),
				fnOptionalWhitespace.Invoke());
			// \p{Pd} is the Unicode dash-punctuation category, so hyphen, en dash and em dash all
			// separate a range start from its ending.
			fnGetNonTerminal.Invoke("dash").AddProduction(prod);
			// period with optional spaces
			prod = CreateProduction(
				fnOptionalWhitespace.Invoke(),
				MatchString(".", culture, parseType),
				fnOptionalWhitespace.Invoke());
			fnGetNonTerminal.Invoke("period").AddProduction(prod);
			// colon with optional spaces
			prod = CreateProduction(
				fnOptionalWhitespace.Invoke(),
				MatchString(":", culture, parseType),
				fnOptionalWhitespace.Invoke());
			fnGetNonTerminal.Invoke("colon").AddProduction(prod);
			// semicolon with optional spaces
			prod = CreateProduction(
				fnOptionalWhitespace.Invoke(),
				MatchString(";", culture, parseType),
				fnGetElement.Invoke("ws"),
				MatchString("'", culture, parseType).AsOptional(GrammarParsingResult.Empty));
			// The whitespace after ";" is the plain ws element, not wrapped in AsOptional like the
			// whitespace before it, and an apostrophe may follow it.
			fnGetNonTerminal.Invoke("semicolon-ws").AddProduction(prod);
			// comma with spaces
			prod = CreateProduction(
				fnOptionalWhitespace.Invoke(),
				MatchString(",", culture, parseType),
				fnGetElement.Invoke("ws"));
			// As with the semicolon, the whitespace after the comma is ws itself rather than
			// optional, so this separator differs from the comma inside long-arabic.
			fnGetNonTerminal.Invoke("comma-ws").AddProduction(prod);

			// FIELDS
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
			// The same arabic element is reused for levels 2 to 4. Each rule only tags the number
			// with a different start or end field name, so the parsed value lands in the matching
			// hierarchy slot.
			fnGetNonTerminal.Invoke("start-level4b").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
			fnGetNonTerminal.Invoke("end-level4b").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal.Invoke("start-level3b").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal.Invoke("end-level3b").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal.Invoke("start-level2b").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTerminal.Invoke("end-level2b").AddProduction(prod);
			// Level 1 of the b-path reads no number. The literal pl sets start-field1, or
			// end-field1 below, to the fixed value 16. This CreateProduction overload can return
			// null, and the production is added only when one is returned.
			prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 16) },
				MatchString("pl", culture, parseType));
			if (prod != null)
				fnGetNonTerminal.Invoke("start-level1b").AddProduction(prod);
			prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 16) },
				MatchString("pl", culture, parseType));
			if (prod != null)
				fnGetNonTerminal.Invoke("end-level1b").AddProduction(prod);
			// The a-path levels 1 and 2 are plain arabic numbers. Level 2 shares the field names
			// start-field2 and end-field2 with b-path level 2.
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTerminal.Invoke("start-level2a").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTerminal.Invoke("end-level2a").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
			fnGetNonTerminal.Invoke("start-level1a").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNonTerminal.Invoke("end-level1a").AddProduction(prod);

			// titles
			prod = CreateProduction(
				MatchString("'", culture, parseType),
				fnGetElement.Invoke("datatype-name2"));
			// A title is either an apostrophe followed by a name2 entry or, by the next
			// production, a bare name entry.
			fnGetNonTerminal.Invoke("title").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("datatype-name"));
			fnGetNonTerminal.Invoke("title").AddProduction(prod);

			prod = CreateProduction(fnGetElement.Invoke("comma-ws"));
			// Items in a list may be separated by either comma-ws or semicolon-ws.
			fnGetNonTerminal.Invoke("list-sep").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("semicolon-ws"));
			fnGetNonTerminal.Invoke("list-sep").AddProduction(prod);
			// A closing parenthesis is kept as a field named terminator, which lets level3b-asc
			// end a reference at ")".
			prod = CreateProduction(MatchString(")", culture, parseType).Transform(GrammarParsingResult.AsField("terminator")));
			fnGetNonTerminal.Invoke("rparen").AddProduction(prod);

			prod = CreateProduction(
				fnOptionalWhitespace.Invoke(),
				MatchString(")", culture, parseType).AsOptional(GrammarParsingResult.Empty),
				fnOptionalWhitespace.Invoke());
			// Every part of this separator is optional, so a level-4 number may follow level 3
			// after ")", after spaces or with nothing between.
			fnGetNonTerminal.Invoke("level3b-level4b-sep").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("colon"));
			// Separators between levels: a colon between b levels 2 and 3, a period after pl, and
			// a colon between a levels 1 and 2. So "pl.2:3" is b-path text and "3:5" is a-path
			// text.
			fnGetNonTerminal.Invoke("level2b-level3b-sep").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("period"));
			fnGetNonTerminal.Invoke("level1b-level2b-sep").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("colon"));
			fnGetNonTerminal.Invoke("level1a-level2a-sep").AddProduction(prod);
			prod = CreateProduction(
				fnOptionalWhitespace.Invoke(),
				MatchString("(", culture, parseType).AsOptional(GrammarParsingResult.Empty),
				fnOptionalWhitespace.Invoke());
			// Between a title and pl an optional "(" with spaces is allowed. Between a title and
			// an a-path number, only optional whitespace is allowed.
			fnGetNonTerminal.Invoke("title-level1b-sep").AddProduction(prod);
			prod = CreateProduction(
				fnOptionalWhitespace.Invoke());
			fnGetNonTerminal.Invoke("title-level1a-sep").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement.Invoke("level1b-ending"));
			// Anchored alternatives fix the top level explicitly, through pl or a title. Rules
			// after a dash or a list separator at any level offer them, so the next item may
			// restart from the top instead of continuing at the current level.
			fnGetNonTerminal.Invoke("anchored-ending").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("title-ending"));
			fnGetNonTerminal.Invoke("anchored-ending").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("level1b-range"));
			fnGetNonTerminal.Invoke("anchored-range").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("title-range"));
			fnGetNonTerminal.Invoke("anchored-range").AddProduction(prod);

			// level 4b
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			// After a list separator, a level-4 list item is either an anchored range or another
			// level-4 range.
			fnGetNonTerminal.Invoke("next-level4b").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level4b-range"));
			fnGetNonTerminal.Invoke("next-level4b").AddProduction(prod);

			if (bSequences)
			{
				// List form of a level-4 ending, such as the "7, 9" in "…-7, 9", where 9 is a
				// further item.
				prod = CreateProduction(fnSequence.Invoke("end-level4b", "next-level4b"));
				fnGetNonTerminal.Invoke("level4b-ending-asc").AddProduction(prod);
			}
			prod = CreateProduction(fnGetElement.Invoke("end-level4b"));
			fnGetNonTerminal.Invoke("level4b-ending-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement.Invoke("anchored-ending"));
			fnGetNonTerminal.Invoke("level4b-ending").AddProduction(prod);
			// After a dash, a level-4 ending may repeat higher levels first through
			// level3b-ending-desc, for example ending at another level-3 number before the final
			// level-4 number.
			prod = CreateProduction(
				fnGetElement.Invoke("level3b-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement.Invoke("level4b-ending-asc"));
			fnGetNonTerminal.Invoke("level4b-ending").AddProduction(prod);

			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("start-level4b", "next-level4b"));
				fnGetNonTerminal.Invoke("level4b-asc").AddProduction(prod);
			}
			prod = CreateProduction(fnGetElement.Invoke("start-level4b"),
				fnGetElement.Invoke("dash").FollowedBy(GrammarParsingResult.Combine,
					fnGetElement.Invoke("level4b-ending")).AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal.Invoke("level4b-asc").AddProduction(prod);

			// A level-4 range may be preceded by a level-3 start plus separator. ValidateRange
			// runs on the optional prefix and again on the combined result.
			prod = CreateProduction(
				fnGetElement.Invoke("level3b-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine,
				fnGetElement.Invoke("level4b-asc")).Validate(ValidateRange));
			fnGetNonTerminal.Invoke("level4b-range").AddProduction(prod);

			// level 3b
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			fnGetNonTerminal.Invoke("next-level3b").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level3b-range"));
			fnGetNonTerminal.Invoke("next-level3b").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement.Invoke("level2b-ending-desc"),
				fnGetElement.Invoke("end-level3b"),
				fnGetElement.Invoke("level3b-level4b-sep"));
			fnGetNonTerminal.Invoke("level3b-ending-desc-all").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("level2b-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement.Invoke("end-level3b"),
				fnGetElement.Invoke("level3b-level4b-sep"));
			fnGetNonTerminal.Invoke("level3b-ending-desc").AddProduction(prod);
			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("end-level3b", "next-level3b"));
				fnGetNonTerminal.Invoke("level3b-ending-asc").AddProduction(prod);
			}
			// An end at level 3 may carry a level-4 end after the 3-4 separator, so "5)8" sets
			// both end-field3 and end-field4.
			prod = CreateProduction(fnGetElement.Invoke("end-level3b"),
				fnGetElement.Invoke("level3b-level4b-sep").FollowedBy(GrammarParsingResult.Combine,
					fnGetElement.Invoke("level4b-ending-asc")).AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal.Invoke("level3b-ending-asc").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("anchored-ending"));
			fnGetNonTerminal.Invoke("level3b-ending").AddProduction(prod);
			if (bSequences)
			{
				// List form of a level-3 ending that first repeats a level-2 end; ValidateSequence
				// checks both the prefix alone and the whole item.
				prod = CreateProduction(
					fnGetElement.Invoke("level2b-ending-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke("end-level3b"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke("next-level3b").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				fnGetNonTerminal.Invoke("level3b-ending").AddProduction(prod);
			}
			// A level-3 ending may repeat the level-2 end and continue down, or be a bare level-3
			// number.
			prod = CreateProduction(fnGetElement.Invoke("level2b-ending-desc"), fnGetElement.Invoke("level3b-ending-asc"));
			fnGetNonTerminal.Invoke("level3b-ending").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("end-level3b"));
			fnGetNonTerminal.Invoke("level3b-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement.Invoke("level2b-desc"),
				fnGetElement.Invoke("start-level3b"),
				fnGetElement.Invoke("level3b-level4b-sep"));
			fnGetNonTerminal.Invoke("level3b-desc-all").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("level2b-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement.Invoke("start-level3b"),
				fnGetElement.Invoke("level3b-level4b-sep"));
			fnGetNonTerminal.Invoke("level3b-desc").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("dash"),
				fnGetElement.Invoke("level3b-ending"));
			// After a level-3 start, either a dash and an ending or a level-4 continuation
			// follows. Because level3b-level4b-sep can match nothing, "3 4" and "3)4" both descend
			// to level 4.
			fnGetNonTerminal.Invoke("level3b-cont").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("level3b-level4b-sep"),
				fnGetElement.Invoke("level4b-asc"));
			fnGetNonTerminal.Invoke("level3b-cont").AddProduction(prod);

			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("start-level3b", "next-level3b"));
				fnGetNonTerminal.Invoke("level3b-asc").AddProduction(prod);
			}
			prod = CreateProduction(
				fnGetElement.Invoke("start-level3b"),
				fnGetElement.Invoke("rparen"));
			// A level-3 start must be followed by ")" or by level3b-cont; a level-3 number on its
			// own does not satisfy level3b-asc.
			fnGetNonTerminal.Invoke("level3b-asc").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("start-level3b"),
				fnGetElement.Invoke("level3b-cont"));
			fnGetNonTerminal.Invoke("level3b-asc").AddProduction(prod);
			// Three level-3 range shapes: with a required level-2 prefix, as a list with an
			// optional prefix, and as a start with an optional dash ending.
			prod = CreateProduction(fnGetElement.Invoke("level2b-desc").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine,
				fnGetElement.Invoke("level3b-asc")).Validate(ValidateRange));
			fnGetNonTerminal.Invoke("level3b-range").AddProduction(prod);
			if (bSequences)
			{
				prod = CreateProduction(
					fnGetElement.Invoke("level2b-desc").AsOptional(GrammarParsingResult.Empty),
					fnSequence.Invoke("start-level3b", "next-level3b"));
				fnGetNonTerminal.Invoke("level3b-range").AddProduction(prod);
			}
			prod = CreateProduction(
				fnGetElement.Invoke("level2b-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement.Invoke("start-level3b").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine,
					fnGetElement.Invoke("dash").FollowedBy(GrammarParsingResult.Combine,
					fnGetElement.Invoke("level3b-ending")).AsOptional(GrammarParsingResult.Empty)).Validate(ValidateRange));
			fnGetNonTerminal.Invoke("level3b-range").AddProduction(prod);

			// level 2b
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			fnGetNonTerminal.Invoke("next-level2b").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level2b-range"));
			fnGetNonTerminal.Invoke("next-level2b").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement.Invoke("end-level2b"),
				fnGetElement.Invoke("level2b-level3b-sep"));
			// A level-2 end followed by a colon, used as the prefix when a range ending continues
			// to level 3.
			fnGetNonTerminal.Invoke("level2b-ending-desc").AddProduction(prod);
			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("end-level2b", "next-level2b"));
				fnGetNonTerminal.Invoke("level2b-ending-asc").AddProduction(prod);
			}
			prod = CreateProduction(fnGetElement.Invoke("end-level2b"),
				fnGetElement.Invoke("level2b-level3b-sep").FollowedBy(GrammarParsingResult.Combine,
					fnGetElement.Invoke("level3b-ending-asc")).AsOptional(GrammarParsingResult.Empty));
			// A level-2 end may descend through a colon into a level-3 ending, so the range end
			// can be given to any depth.
			fnGetNonTerminal.Invoke("level2b-ending-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement.Invoke("anchored-ending"));
			fnGetNonTerminal.Invoke("level2b-ending").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level2b-ending-asc"));
			fnGetNonTerminal.Invoke("level2b-ending").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("start-level2b"),
				fnGetElement.Invoke("level2b-level3b-sep"));
			fnGetNonTerminal.Invoke("level2b-desc").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("dash"),
				fnGetElement.Invoke("level2b-ending"));
			fnGetNonTerminal.Invoke("level2b-cont").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("level2b-level3b-sep"),
				fnGetElement.Invoke("level3b-asc"));
			fnGetNonTerminal.Invoke("level2b-cont").AddProduction(prod);

			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("start-level2b", "next-level2b"));
				fnGetNonTerminal.Invoke("level2b-asc").AddProduction(prod);
			}
			prod = CreateProduction(
				fnGetElement.Invoke("start-level2b"),
				fnGetElement.Invoke("level2b-cont").AsOptional(GrammarParsingResult.Empty));
			// A level-2 start may stand alone or continue by a dash or a colon, for example "2-4"
			// or "2:3)".
			fnGetNonTerminal.Invoke("level2b-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement.Invoke("level2b-asc").Validate(ValidateRange).Validate(ValidateRange));
			fnGetNonTerminal.Invoke("level2b-range").AddProduction(prod);

			// level 1b
			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("end-level1b", "next-level1b"));
				fnGetNonTerminal.Invoke("level1b-ending-asc").AddProduction(prod);
			}
			// The b-path end starts with pl and may continue by a period into a level-2 ending.
			prod = CreateProduction(fnGetElement.Invoke("end-level1b"),
				fnGetElement.Invoke("level1b-level2b-sep").FollowedBy(GrammarParsingResult.Combine,
					fnGetElement.Invoke("level2b-ending-asc")).AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal.Invoke("level1b-ending-asc").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level1b-ending-asc"));
			fnGetNonTerminal.Invoke("level1b-ending").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("dash"),
				fnGetElement.Invoke("anchored-ending"));
			fnGetNonTerminal.Invoke("level1b-cont").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("level1b-level2b-sep"),
				fnGetElement.Invoke("level2b-asc"));
			fnGetNonTerminal.Invoke("level1b-cont").AddProduction(prod);

			if (bSequences)
			{
				// In a list that starts at pl, the next item must itself be anchored by pl or a
				// title.
				prod = CreateProduction(fnSequence.Invoke("start-level1b", "anchored-range"));
				fnGetNonTerminal.Invoke("level1b-asc").AddProduction(prod);
			}
			prod = CreateProduction(
				fnGetElement.Invoke("start-level1b"),
				fnGetElement.Invoke("level1b-cont").AsOptional(GrammarParsingResult.Empty));
			// Examples for the b-path: "pl" alone, "pl.2", or "pl.2:3)". The last sets
			// start-field1 = 16, start-field2 = 2 and start-field3 = 3, which PointToStringData
			// writes as "p.2.3".
			fnGetNonTerminal.Invoke("level1b-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement.Invoke("level1b-asc").Validate(ValidateRange).Validate(ValidateRange));
			fnGetNonTerminal.Invoke("level1b-range").AddProduction(prod);

			// level 2a
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			fnGetNonTerminal.Invoke("next-level2a").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level2a-range"));
			fnGetNonTerminal.Invoke("next-level2a").AddProduction(prod);

			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("end-level2a", "next-level2a"));
				fnGetNonTerminal.Invoke("level2a-ending-asc").AddProduction(prod);
			}
			prod = CreateProduction(fnGetElement.Invoke("end-level2a"));
			fnGetNonTerminal.Invoke("level2a-ending-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement.Invoke("anchored-ending"));
			fnGetNonTerminal.Invoke("level2a-ending").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("level1a-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement.Invoke("level2a-ending-asc"));
			// A level-2 ending on the a-path may repeat the level-1 end with its colon, so
			// "3:5-4:2" ends at level 1 = 4 and level 2 = 2.
			fnGetNonTerminal.Invoke("level2a-ending").AddProduction(prod);

			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("start-level2a", "next-level2a"));
				fnGetNonTerminal.Invoke("level2a-asc").AddProduction(prod);
			}
			prod = CreateProduction(fnGetElement.Invoke("start-level2a"),
				fnGetElement.Invoke("dash").FollowedBy(GrammarParsingResult.Combine,
					fnGetElement.Invoke("level2a-ending")).AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal.Invoke("level2a-asc").AddProduction(prod);

			// A level-2 range may start with a level-1 number and colon. In "3:5-7", level1a-desc
			// reads 3, start-level2a reads 5 and end-level2a reads 7.
			prod = CreateProduction(
				fnGetElement.Invoke("level1a-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine,
				fnGetElement.Invoke("level2a-asc")).Validate(ValidateRange));
			fnGetNonTerminal.Invoke("level2a-range").AddProduction(prod);

			// level 1a
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			fnGetNonTerminal.Invoke("next-level1a").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level1a-range"));
			fnGetNonTerminal.Invoke("next-level1a").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement.Invoke("end-level1a"),
				fnGetElement.Invoke("level1a-level2a-sep"));
			// A level-1 end followed by a colon, the prefix for an a-path ending that continues to
			// level 2.
			fnGetNonTerminal.Invoke("level1a-ending-desc").AddProduction(prod);
			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("end-level1a", "next-level1a"));
				fnGetNonTerminal.Invoke("level1a-ending-asc").AddProduction(prod);
			}
			prod = CreateProduction(fnGetElement.Invoke("end-level1a"),
				fnGetElement.Invoke("level1a-level2a-sep").FollowedBy(GrammarParsingResult.Combine,
					fnGetElement.Invoke("level2a-ending-asc")).AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal.Invoke("level1a-ending-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement.Invoke("anchored-ending"));
			fnGetNonTerminal.Invoke("level1a-ending").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level1a-ending-asc"));
			fnGetNonTerminal.Invoke("level1a-ending").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("start-level1a"),
				fnGetElement.Invoke("level1a-level2a-sep"));
			fnGetNonTerminal.Invoke("level1a-desc").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("dash"),
				fnGetElement.Invoke("level1a-ending"));
			// After a level-1 start comes either a dash and a level-1 ending ("3-4") or the colon
			// and a level-2 continuation ("3:5").
			fnGetNonTerminal.Invoke("level1a-cont").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("level1a-level2a-sep"),
				fnGetElement.Invoke("level2a-asc"));
			fnGetNonTerminal.Invoke("level1a-cont").AddProduction(prod);

			if (bSequences)
			{
				prod = CreateProduction(fnSequence.Invoke("start-level1a", "next-level1a"));
				fnGetNonTerminal.Invoke("level1a-asc").AddProduction(prod);
			}
			prod = CreateProduction(
				fnGetElement.Invoke("start-level1a"),
				fnGetElement.Invoke("level1a-cont").AsOptional(GrammarParsingResult.Empty));
			// The continuation is optional, so a bare arabic number is a complete level-1
			// reference on the a-path.
			fnGetNonTerminal.Invoke("level1a-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement.Invoke("level1a-asc").Validate(ValidateRange).Validate(ValidateRange));
			fnGetNonTerminal.Invoke("level1a-range").AddProduction(prod);

			// titled references
			prod = CreateProduction(
				fnGetElement.Invoke("title"),
				fnGetElement.Invoke("title-level1b-sep"),
				fnGetElement.Invoke("level1b-ending-asc"));
			// A titled reference is a title, its separator and then either a b-path or an a-path
			// reference; the -ending rules are the forms allowed after a dash.
			fnGetNonTerminal.Invoke("title-ending").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("title").Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke("title-level1b-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke("level1b-asc"))
					.Validate(ValidateRange));
			// ValidateRange checks the title on its own and then the title combined with the
			// level-1 part.
			fnGetNonTerminal.Invoke("title-range").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("title"),
				fnGetElement.Invoke("title-level1a-sep"),
				fnGetElement.Invoke("level1a-ending-asc"));
			fnGetNonTerminal.Invoke("title-ending").AddProduction(prod);
			prod = CreateProduction(
				fnGetElement.Invoke("title").Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke("title-level1a-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement.Invoke("level1a-asc"))
					.Validate(ValidateRange));
			fnGetNonTerminal.Invoke("title-range").AddProduction(prod);

			prod = CreateProduction(fnGetElement.Invoke("title-range"));
			// Detection offers nothing but titled ranges, so a reference is detected in text only
			// when a title is present.
			fnGetNonTerminal.Invoke("detect").AddProduction(prod);
			// Parsing additionally offers untitled b-path and a-path ranges. Each is added only
			// when the overload returns a production for this parseType; the titled form is added
			// unconditionally.
			prod = CreateProduction(parseType, 60, 60, null, fnGetElement.Invoke("level1b-range"));
			if (prod != null)
				fnGetNonTerminal.Invoke("parse").AddProduction(prod);
			prod = CreateProduction(parseType, 60, 60, null, fnGetElement.Invoke("level1a-range"));
			if (prod != null)
				fnGetNonTerminal.Invoke("parse").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("title-range"));
			fnGetNonTerminal.Invoke("parse").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			// The parse-levelN entry points accept an anchored range or a range that starts at
			// level N. Through parse-level2, a bare "5-7" reads as level2a-range with start-field2
			// = 5 and end-field2 = 7.
			fnGetNonTerminal.Invoke("parse-level1").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("parse"));
			fnGetNonTerminal.Invoke("parse-level1").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			fnGetNonTerminal.Invoke("parse-level2").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level2a-range"));
			fnGetNonTerminal.Invoke("parse-level2").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			fnGetNonTerminal.Invoke("parse-level3").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level3b-range"));
			fnGetNonTerminal.Invoke("parse-level3").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("anchored-range"));
			fnGetNonTerminal.Invoke("parse-level4").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("level4b-range"));
			fnGetNonTerminal.Invoke("parse-level4").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("parse"));
			// parse-data-type reaches the general parse rule through parse-none.
			fnGetNonTerminal.Invoke("parse-none").AddProduction(prod);
			prod = CreateProduction(fnGetElement.Invoke("parse-none"));
			fnGetNonTerminal.Invoke("parse-data-type").AddProduction(prod);

			// The dictionary holds the predefined elements plus every nonterminal created by
			// fnGetElement, keyed by its rule name.
			return dictElements;
		}
	}
}
