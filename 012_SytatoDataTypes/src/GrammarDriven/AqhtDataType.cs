/*
 * Converts between a reference point of up to four integers and its compact dotted string, and
 * builds the grammar that reads written references and ranges of such points. The compact form is
 * parsed with an anchored regex into a value array. The second entry of that array is a flag: 0
 * when the next segment is digits and 1 when it is a letter. Formatting reads the flag back to
 * choose how the segment is printed. GenerateGrammar first registers terminal elements, then wires
 * named non-terminals level by level (Text, Name, ColumnSide, Line), each writing a numeral into
 * one of the start or end fields named by StartHierarchy and EndHierarchy. The parse-level and
 * detect rules at the end group these ranges into top-level choices.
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
using Sytato.Utility.With;
using ProductionDefinitionDictionary = System.Collections.Generic.Dictionary<string, Sytato.DataTypes.Grammar.IProductionElement<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>>;

namespace Sytato.DataTypes.GrammarDriven {
	/// <summary>
	/// Sealed data type whose point values are read and written through the regex and the two
	/// overrides below, and whose free-text references are recognized by the grammar that
	/// GenerateGrammar returns.
	/// </summary>
	public sealed class AqhtDataType : GrammarDrivenDataTypeBase {
		/// <summary>
		/// Accepts a number, optionally followed by a dot and either a number or one of the letters
		/// e, r or v, optionally followed by another dot and a number. IgnorePatternWhitespace
		/// discards the layout spaces, so input may not contain spaces. ExplicitCapture keeps only
		/// the named groups. The ^ and $ anchors make the whole text fit. "12", "12.3", "12.r",
		/// "12.3.4" and "12.r.4" match, while "12.x" and "12..3" do not.
		/// </summary>
		private static readonly Regex s_reAqhtDataTypeReference = new Regex(
@"^ (?'segment1'[0-9]+)
					(\.  ( (?'segment2number'[0-9]+)  |  (?'segment2letter'[erv]) )
							(\. (?'segment3number'[0-9]+) )?				
					)?
			$",
			RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

		/// <summary>
		/// Turns point values back into the compact form produced for PointValuesFromStringData.
		/// values[1] is only the digit/letter flag and is never printed. Examples: [12, 0, 3, 4]
		/// gives "12.3.4", [7] gives "7", and an empty collection gives "".
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point) {
			StringBuilder sb = new StringBuilder();

			NumericHierarchyReferencePointValueCollection values = point.Values;
			int valueCount = values.Count;
			if (valueCount > 0) {
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
				// A count of exactly 2 writes only the first value, since the flag alone has no
				// segment to print. A count of 3 or more prints the second segment after a dot.
				if (valueCount > 2) {
					sb.Append(".");

					// Flag 0 means the segment was written in digits. Any other flag value prints
					// it as a lower-case alphabetic numeral, which pairs with the letter branch of
					// the parser.
					if (values[1] == 0) {
						sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
					} else {
						sb.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
					}

					// The third segment is always printed as digits, whichever form the second
					// segment took.
					if (valueCount > 3) {
						sb.Append(".");

						sb.Append(values[3].ToString(CultureInfo.InvariantCulture));
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Builds the value array in order: the first number; then, if a second segment exists, a
		/// flag (0 for digits, 1 for a letter) followed by that segment's value; then the optional
		/// third number. Results therefore have length 1, 3 or 4, never 2. Example: "12.3.4" gives
		/// [12, 0, 3, 4], and "7" gives [7].
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData) {
			List<int> lstValues = new List<int>();

			// The regex is matched against the segment's own text, and its anchors require the
			// whole segment to fit the pattern.
			Match match = s_reAqhtDataTypeReference.Match(segData.ToString());
			if (!match.Success) {
				// The message quotes the segment's Owner string, not the segment text itself.
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}

			// segment1 is not optional in the pattern, so this holds after every successful match.
			if (match.Groups["segment1"].Success) {
				// NumberStyles.None admits only digits, which the pattern already guarantees. A
				// digit run too large for int makes int.Parse throw OverflowException instead of
				// FormatException.
				lstValues.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment2number"].Success) {
				// Flag 0 records that the second segment was digits; PointToStringData tests this
				// same value to print digits again.
				lstValues.Add(0);
				lstValues.Add(int.Parse(match.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			} else if (match.Groups["segment2letter"].Success) {
				// Flag 1 records a letter segment. The side-table grammar rules are paired with
				// field2 value 1 in their level checks.
				lstValues.Add(1);
				// The letter becomes an integer through AlphabeticNumerals.ToInteger;
				// PointToStringData uses AlphabeticNumerals.ToLowerCaseString when formatting it
				// back.
				lstValues.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2letter"].Value));
			}
			if (match.Groups["segment3number"].Success) {
				lstValues.Add(int.Parse(match.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}

			return lstValues.ToArray();
		}

		public AqhtDataType(string strName)
			: base(strName) {
		}
		/// <summary>
		/// Names the four start fields. The grammar writes start-field1 from Text numbers,
		/// start-field3 from column or side values, and start-field4 from Line numbers.
		/// start-field2 appears only in level checks.
		/// </summary>
		protected override string[] StartHierarchy {
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
		}
		/// <summary>
		/// End-side counterpart of StartHierarchy, with the same four positions; the grammar's
		/// ending rules write into these names.
		/// </summary>
		protected override string[] EndHierarchy {
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
		}

		/// <summary>
		/// Initialize runs before the instance is returned, so callers of this factory always get
		/// an initialized data type.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName) {
			AqhtDataType dt = new AqhtDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Builds the grammar as a name-to-element dictionary. Terminals are registered first.
		/// After that, every rule is a NonTerminal that is fetched or created by name, and
		/// productions are appended to it. A name can have several productions, which act as
		/// alternatives. When parseType is Anchors, each list continuation (separator plus next
		/// item) is left out.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType) {
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new ProductionDefinitionDictionary();

			// Get-or-create by name, so a rule may refer to a non-terminal before its productions
			// are added. This also permits cycles such as Line-range → Line-asc →
			// Line-default-cont → Line-cont → more-Line → next-Line → Line-range.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// The "as" cast yields null for an element that is not a NonTerminal, so this is used
			// only with names that fnGetElement creates rather than the terminals registered with
			// Add.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetMutableElement = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			//=======================================================
			//  literals

			dictElements.Add("ws", Whitespace);

			// Terminals are added with Add before any fnGetElement call names them. If a name were
			// looked up first, a NonTerminal would be created under it, and this Add would then
			// throw for the duplicate key.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);


			// A number with a thousands comma: one or two digits, the culture-aware comma match,
			// then three digits. Example: "12,345" gives Original "12,345" and NumericValue 12 *
			// 1000 + 345 = 12345.
			dictElements.Add(
				"long-arabic",
				new NonTerminal<string, GrammarParsingResult>(
					"long-arabic"
				).With((NonTerminal<string, GrammarParsingResult> nonTerminal) => {
					nonTerminal.AddProduction(
						new Production<string, GrammarParsingResult>(
							lst => new GrammarParsingResult(lst.Aggregate("", (str, result) => str + result.Original)) {
								NumberStyle = NumberStyle.Arabic,
								NumericValue = lst[0].NumericValue * 1000 + lst[2].NumericValue
							},
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
								str => System.Text.RegularExpressions.Regex.IsMatch(str, @"[0-9]{1,2}")
							),
							MatchString(",", culture, parseType),
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
								str => System.Text.RegularExpressions.Regex.IsMatch(str, @"[0-9]{3}")
							)
						)
					);
				})
			);


			// Name-default reads from name-table, and the side forms of ColumnSide read from
			// side-table, so both tables must be registered under these exact names.
			dictElements.Add("name-table", ValuesFromTitleTable(culture, parseType, "name-table", "name"));

			dictElements.Add("side-table", ValuesFromTitleTable(culture, parseType, "side-table", "side"));

			Production<string, GrammarParsingResult> production;

			// dash is any Unicode dash-punctuation character (\p{Pd}) with optional whitespace on
			// either side; it is the only range separator.
			production =
				CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchRegex(@"\p{Pd}"),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("dash").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(".", culture, parseType),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("period").AddProduction(production);

			// Colon uses the same optional-whitespace shape as period; both serve as separators
			// between a ColumnSide value and a Line number.
			production =
				CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(":", culture, parseType),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("colon").AddProduction(production);

			// Unlike dash, period and colon, this separator requires whitespace after the
			// semicolon; comma-ws below has the same rule.
			production =
				CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(";", culture, parseType),
					fnGetElement("ws")
				);
			fnGetMutableElement("semicolon-ws").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(",", culture, parseType),
					fnGetElement("ws")
				);
			fnGetMutableElement("comma-ws").AddProduction(production);


			// Line numbers are arabic digits only and land in field4, the last hierarchy position.
			production =
				CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
				);
			fnGetMutableElement("end-Line-default").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
				);
			fnGetMutableElement("start-Line-default").AddProduction(production);


			// A side-table value fills end-field3, and the level check pairs end-field2 with 1.
			// CreateProduction can return null for these arguments, so the production is added
			// only when one is produced.
			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					null /*maxLevel*/,
					new[] { new KeyValuePair<string, int>("end-field2", 1) },
					fnGetElement("side-table").Transform(GrammarParsingResult.AsField("end-field3"))
				);
			if (production != null) { fnGetMutableElement("end-ColumnSide-side").AddProduction(production); }

			// The column form of end-field3 has three alternatives: lower-case roman, upper-case
			// roman or arabic. Each is paired with end-field2 value 0, the digit flag.
			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					null /*maxLevel*/,
					new[] { new KeyValuePair<string, int>("end-field2", 0) },
					fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))
				);
			if (production != null) { fnGetMutableElement("end-ColumnSide-column").AddProduction(production); }

			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					null /*maxLevel*/,
					new[] { new KeyValuePair<string, int>("end-field2", 0) },
					fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))
				);
			if (production != null) { fnGetMutableElement("end-ColumnSide-column").AddProduction(production); }

			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					null /*maxLevel*/,
					new[] { new KeyValuePair<string, int>("end-field2", 0) },
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
				);
			if (production != null) { fnGetMutableElement("end-ColumnSide-column").AddProduction(production); }


			// Start-side mirror of the end-ColumnSide rules above: side-table values pair with
			// start-field2 value 1, and column numerals pair with value 0.
			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					null /*maxLevel*/,
					new[] { new KeyValuePair<string, int>("start-field2", 1) },
					fnGetElement("side-table").Transform(GrammarParsingResult.AsField("start-field3"))
				);
			if (production != null) { fnGetMutableElement("start-ColumnSide-side").AddProduction(production); }

			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					null /*maxLevel*/,
					new[] { new KeyValuePair<string, int>("start-field2", 0) },
					fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))
				);
			if (production != null) { fnGetMutableElement("start-ColumnSide-column").AddProduction(production); }

			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					null /*maxLevel*/,
					new[] { new KeyValuePair<string, int>("start-field2", 0) },
					fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))
				);
			if (production != null) { fnGetMutableElement("start-ColumnSide-column").AddProduction(production); }

			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					null /*maxLevel*/,
					new[] { new KeyValuePair<string, int>("start-field2", 0) },
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
				);
			if (production != null) { fnGetMutableElement("start-ColumnSide-column").AddProduction(production); }


			// A Name is a single name-table entry; no field transform is applied at this point.
			production =
				CreateProduction(
					fnGetElement("name-table")
				);
			fnGetMutableElement("Name-default").AddProduction(production);

			// Text numbers are arabic digits and fill field1, the top hierarchy position.
			production =
				CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
				);
			fnGetMutableElement("end-Text-default").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
				);
			fnGetMutableElement("start-Text-default").AddProduction(production);


			// Items in a list are separated by a semicolon or a comma, each followed by
			// whitespace.
			production =
				CreateProduction(
					fnGetElement("semicolon-ws")
				);
			fnGetMutableElement("list-separator").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("comma-ws")
				);
			fnGetMutableElement("list-separator").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("dash")
				);
			fnGetMutableElement("range-separator").AddProduction(production);

			// Separates a ColumnSide value from a Line number: whitespace, colon or period.
			production =
				CreateProduction(
					fnGetElement("ws")
				);
			fnGetMutableElement("X-Y-separator").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("colon")
				);
			fnGetMutableElement("X-Y-separator").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("period")
				);
			fnGetMutableElement("X-Y-separator").AddProduction(production);

			// Separates a Text number from a Name; only whitespace is allowed here.
			production =
				CreateProduction(
					fnGetElement("ws")
				);
			fnGetMutableElement("XWord-Y-separator").AddProduction(production);

			// Separates a Name from a ColumnSide value: whitespace, comma-plus-whitespace or
			// colon.
			production =
				CreateProduction(
					fnGetElement("ws")
				);
			fnGetMutableElement("X-YWord-separator").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("comma-ws")
				);
			fnGetMutableElement("X-YWord-separator").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("colon")
				);
			fnGetMutableElement("X-YWord-separator").AddProduction(production);

			// A list item after a Line may be an anchored range or a new Line-range.
			production =
				CreateProduction(
					fnGetElement("anchored-range")
				);
			fnGetMutableElement("next-Line").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Line-range")
				);
			fnGetMutableElement("next-Line").AddProduction(production);

			// Under ParseType.Anchors this alternative is omitted, so no list may follow; the same
			// guard recurs for every level.
			if (parseType != ParseType.Anchors) {
				production =
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)
					);
				fnGetMutableElement("more-Line-ending").AddProduction(production);
			}

			// No production is added to "undefined" here, so this alternative can only take its
			// empty optional form, which lets an ending close without a list.
			production =
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("more-Line-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("Line-ending-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Line-ending-cont")
				);
			fnGetMutableElement("Line-default-ending-cont").AddProduction(production);


			// Descending prefix of a Line ending. It optionally takes the higher levels, then an
			// end column or side, then an X-Y separator, so that end-field3 is set before the end
			// Line number.
			production =
				CreateProduction(
					fnGetElement("desc-from-ColumnSide-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-ColumnSide-side"),
					fnGetElement("X-Y-separator")
				);
			fnGetMutableElement("desc-from-Line-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-from-ColumnSide-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-ColumnSide-column"),
					fnGetElement("X-Y-separator")
				);
			fnGetMutableElement("desc-from-Line-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("end-Line-default"),
					fnGetElement("Line-default-ending-cont")
				);
			fnGetMutableElement("Line-ending-asc").AddProduction(production);

			// A Line ending is either an anchored ending or an optional descending prefix followed
			// by an end Line number and an optional list.
			production =
				CreateProduction(
					fnGetElement("anchored-ending")
				);
			fnGetMutableElement("Line-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Line-ending-asc")
				);
			fnGetMutableElement("Line-ending").AddProduction(production);


			// After a starting Line comes either a list item or a dash followed by an anchored or
			// Line-level ending; a ColumnSide or Name ending is not offered here.
			if (parseType != ParseType.Anchors) {
				production =
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)
					);
				fnGetMutableElement("more-Line").AddProduction(production);
			}

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				);
			fnGetMutableElement("more-Line").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Line-ending")
				);
			fnGetMutableElement("more-Line").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("Line-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Line-cont")
				);
			fnGetMutableElement("Line-default-cont").AddProduction(production);


			// Descending prefix of a starting Line: optional Name and Text parts, a start column
			// or side, then an X-Y separator.
			production =
				CreateProduction(
					fnGetElement("desc-from-ColumnSide").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-ColumnSide-side"),
					fnGetElement("X-Y-separator")
				);
			fnGetMutableElement("desc-from-Line").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-from-ColumnSide").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-ColumnSide-column"),
					fnGetElement("X-Y-separator")
				);
			fnGetMutableElement("desc-from-Line").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("start-Line-default"),
					fnGetElement("Line-default-cont")
				);
			fnGetMutableElement("Line-asc").AddProduction(production);

			// Example "ii:5-9": "ii" (lower roman) sets start-field3, ":" is the X-Y separator,
			// and "5" sets start-field4. more-Line then takes the dash and a Line-ending whose "9"
			// sets end-field4, and the optional list is empty.
			production =
				CreateProduction(
					fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Line-asc")
				);
			fnGetMutableElement("Line-range").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("anchored-range")
				);
			fnGetMutableElement("next-ColumnSide").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("ColumnSide-range")
				);
			fnGetMutableElement("next-ColumnSide").AddProduction(production);

			if (parseType != ParseType.Anchors) {
				production =
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-ColumnSide").Transform(GrammarParsingResult.AsNext)
					);
				fnGetMutableElement("more-ColumnSide-ending").AddProduction(production);
			}

			production =
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("more-ColumnSide-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("more-ColumnSide-ending").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("ColumnSide-ending-cont").AddProduction(production);

			// After an end side, the ending either stops or may descend through an X-Y separator
			// into an end Line number.
			production =
				CreateProduction(
					fnGetElement("ColumnSide-ending-cont")
				);
			fnGetMutableElement("ColumnSide-side-ending-cont").AddProduction(production);


			production =
				CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Line-ending-asc")
				);
			fnGetMutableElement("ColumnSide-side-ending-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("ColumnSide-ending-cont")
				);
			fnGetMutableElement("ColumnSide-column-ending-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Line-ending-asc")
				);
			fnGetMutableElement("ColumnSide-column-ending-cont").AddProduction(production);

			// The "some" prefix is a Name plus separator only, while the "all" prefix below also
			// requires a Text number before the Name.
			production =
				CreateProduction(
					fnGetElement("Name-default"),
					fnGetElement("X-YWord-separator")
				);
			fnGetMutableElement("desc-some-from-ColumnSide-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-from-Name-ending"),
					fnGetElement("Name-default"),
					fnGetElement("X-YWord-separator")
				);
			fnGetMutableElement("desc-all-from-ColumnSide-ending").AddProduction(production);

			// Prefix used by descending Line endings; here the Text part is optional.
			production =
				CreateProduction(
					fnGetElement("desc-from-Name-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Name-default"),
					fnGetElement("X-YWord-separator")
				);
			fnGetMutableElement("desc-from-ColumnSide-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("end-ColumnSide-side"),
					fnGetElement("ColumnSide-side-ending-cont")
				);
			fnGetMutableElement("ColumnSide-ending-asc").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("end-ColumnSide-column"),
					fnGetElement("ColumnSide-column-ending-cont")
				);
			fnGetMutableElement("ColumnSide-ending-asc").AddProduction(production);


			// ColumnSide ending has three forms. The first is an anchored ending. The second is an
			// end side or end column with an optional Name prefix; the side form lists
			// more-ColumnSide-ending directly, while the column form wraps it in AsOptional. The
			// third is a full Text+Name prefix followed by the ascending form, which can descend
			// to a Line.
			production =
				CreateProduction(
					fnGetElement("anchored-ending")
				);
			fnGetMutableElement("ColumnSide-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-some-from-ColumnSide-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-ColumnSide-side"),
					fnGetElement("more-ColumnSide-ending")
				);
			fnGetMutableElement("ColumnSide-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-some-from-ColumnSide-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-ColumnSide-column"),
					fnGetElement("more-ColumnSide-ending").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("ColumnSide-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-all-from-ColumnSide-ending"),
					fnGetElement("ColumnSide-ending-asc")
				);
			fnGetMutableElement("ColumnSide-ending").AddProduction(production);

			// After a starting ColumnSide: a list item, or a dash followed by an anchored,
			// ColumnSide-level or Name-level ending.
			if (parseType != ParseType.Anchors) {
				production =
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-ColumnSide").Transform(GrammarParsingResult.AsNext)
					);
				fnGetMutableElement("more-ColumnSide").AddProduction(production);
			}

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				);
			fnGetMutableElement("more-ColumnSide").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("ColumnSide-ending")
				);
			fnGetMutableElement("more-ColumnSide").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Name-ending")
				);
			fnGetMutableElement("more-ColumnSide").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("more-ColumnSide").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("ColumnSide-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("ColumnSide-cont")
				);
			fnGetMutableElement("ColumnSide-side-cont").AddProduction(production);


			// A starting column or side may also descend through an X-Y separator into a Line
			// number, setting field3 and then field4.
			production =
				CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Line-asc")
				);
			fnGetMutableElement("ColumnSide-side-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("ColumnSide-cont")
				);
			fnGetMutableElement("ColumnSide-column-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Line-asc")
				);
			fnGetMutableElement("ColumnSide-column-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Name-default"),
					fnGetElement("X-YWord-separator")
				);
			fnGetMutableElement("desc-some-from-ColumnSide").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-from-Name"),
					fnGetElement("Name-default"),
					fnGetElement("X-YWord-separator")
				);
			fnGetMutableElement("desc-all-from-ColumnSide").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-from-Name").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Name-default"),
					fnGetElement("X-YWord-separator")
				);
			fnGetMutableElement("desc-from-ColumnSide").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("start-ColumnSide-side"),
					fnGetElement("ColumnSide-side-cont")
				);
			fnGetMutableElement("ColumnSide-asc").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("start-ColumnSide-column"),
					fnGetElement("ColumnSide-column-cont")
				);
			fnGetMutableElement("ColumnSide-asc").AddProduction(production);

			// Mirrors ColumnSide-ending: side or column with an optional Name prefix, or a full
			// Text+Name prefix followed by the ascending form.
			production =
				CreateProduction(
					fnGetElement("desc-some-from-ColumnSide").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-ColumnSide-side"),
					fnGetElement("more-ColumnSide")
				);
			fnGetMutableElement("ColumnSide-range").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-some-from-ColumnSide").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-ColumnSide-column"),
					fnGetElement("more-ColumnSide").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("ColumnSide-range").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-all-from-ColumnSide"),
					fnGetElement("ColumnSide-asc")
				);
			fnGetMutableElement("ColumnSide-range").AddProduction(production);


			production =
				CreateProduction(
					fnGetElement("anchored-range")
				);
			fnGetMutableElement("next-Name").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Name-range")
				);
			fnGetMutableElement("next-Name").AddProduction(production);

			if (parseType != ParseType.Anchors) {
				production =
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Name").Transform(GrammarParsingResult.AsNext)
					);
				fnGetMutableElement("more-Name-ending").AddProduction(production);
			}

			production =
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("more-Name-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("more-Name-ending").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("Name-ending-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Name-ending-cont")
				);
			fnGetMutableElement("Name-default-ending-cont").AddProduction(production);

			// After an end Name, the ending may descend through an X-YWord separator into an end
			// column or side, and further to a Line.
			production =
				CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("ColumnSide-ending-asc")
				);
			fnGetMutableElement("Name-default-ending-cont").AddProduction(production);

			// End-side Text prefix: an end Text number (end-field1) followed by whitespace before
			// the Name.
			production =
				CreateProduction(
					fnGetElement("end-Text-default"),
					fnGetElement("XWord-Y-separator")
				);
			fnGetMutableElement("desc-from-Name-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Name-default"),
					fnGetElement("Name-default-ending-cont")
				);
			fnGetMutableElement("Name-ending-asc").AddProduction(production);

			// Name ending has three forms: an anchored ending, a Name with an optional list, or a
			// Text prefix with the ascending form.
			production =
				CreateProduction(
					fnGetElement("anchored-ending")
				);
			fnGetMutableElement("Name-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Name-default"),
					fnGetElement("more-Name-ending").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("Name-ending").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-from-Name-ending"),
					fnGetElement("Name-ending-asc")
				);
			fnGetMutableElement("Name-ending").AddProduction(production);


			// After a starting Name: a list item, or a dash followed by an anchored,
			// ColumnSide-level or Name-level ending.
			if (parseType != ParseType.Anchors) {
				production =
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Name").Transform(GrammarParsingResult.AsNext)
					);
				fnGetMutableElement("more-Name").AddProduction(production);
			}

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				);
			fnGetMutableElement("more-Name").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("ColumnSide-ending")
				);
			fnGetMutableElement("more-Name").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Name-ending")
				);
			fnGetMutableElement("more-Name").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("more-Name").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("Name-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Name-cont")
				);
			fnGetMutableElement("Name-default-cont").AddProduction(production);

			// A starting Name may continue at Name level or descend through an X-YWord separator
			// into a ColumnSide and possibly a Line.
			production =
				CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("ColumnSide-asc")
				);
			fnGetMutableElement("Name-default-cont").AddProduction(production);

			// Start-side Text prefix: a Text number (start-field1) and whitespace.
			production =
				CreateProduction(
					fnGetElement("start-Text-default"),
					fnGetElement("XWord-Y-separator")
				);
			fnGetMutableElement("desc-from-Name").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Name-default"),
					fnGetElement("Name-default-cont")
				);
			fnGetMutableElement("Name-asc").AddProduction(production);

			// A bare Name takes an optional continuation, while the Text-prefixed form continues
			// through Name-asc. For example, a Text number, whitespace, a name-table entry, ", ",
			// a column numeral, ":" and a Line number set start fields 1, 3 and 4.
			production =
				CreateProduction(
					fnGetElement("Name-default"),
					fnGetElement("more-Name").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("Name-range").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("desc-from-Name"),
					fnGetElement("Name-asc")
				);
			fnGetMutableElement("Name-range").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("anchored-range")
				);
			fnGetMutableElement("next-Text").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Text-range")
				);
			fnGetMutableElement("next-Text").AddProduction(production);


			if (parseType != ParseType.Anchors) {
				production =
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)
					);
				fnGetMutableElement("more-Text-ending").AddProduction(production);
			}

			production =
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetMutableElement("more-Text-ending").AddProduction(production);

			// This Text continuation is built with maxLevel 0 and may come back null, in which
			// case Text-ending-cont gets no production here.
			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					0 /*maxLevel*/,
					null /*levelCheck*/,
					fnGetElement("more-Text-ending").AsOptional(GrammarParsingResult.Empty)
				);
			if (production != null) { fnGetMutableElement("Text-ending-cont").AddProduction(production); }

			production =
				CreateProduction(
					fnGetElement("Text-ending-cont")
				);
			fnGetMutableElement("Text-default-ending-cont").AddProduction(production);

			// An end Text number may instead descend by whitespace into an end Name and the levels
			// below it.
			production =
				CreateProduction(
					fnGetElement("XWord-Y-separator"),
					fnGetElement("Name-ending-asc")
				);
			fnGetMutableElement("Text-default-ending-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("end-Text-default"),
					fnGetElement("Text-default-ending-cont")
				);
			fnGetMutableElement("Text-ending-asc").AddProduction(production);

			// Unlike the other levels, a Text ending has only the ascending form, with no anchored
			// or prefixed alternative.
			production =
				CreateProduction(
					fnGetElement("Text-ending-asc")
				);
			fnGetMutableElement("Text-ending").AddProduction(production);


			// After a starting Text: a list item, or a dash followed by an anchored or Text-level
			// ending.
			if (parseType != ParseType.Anchors) {
				production =
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)
					);
				fnGetMutableElement("more-Text").AddProduction(production);
			}

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				);
			fnGetMutableElement("more-Text").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Text-ending")
				);
			fnGetMutableElement("more-Text").AddProduction(production);

			// Same maxLevel-0 construction as Text-ending-cont; the null check keeps Text-cont
			// without this production when none is produced.
			production =
				CreateProduction(
					parseType /*ParseType*/,
					null /*minLevel*/,
					0 /*maxLevel*/,
					null /*levelCheck*/,
					fnGetElement("more-Text").AsOptional(GrammarParsingResult.Empty)
				);
			if (production != null) { fnGetMutableElement("Text-cont").AddProduction(production); }

			production =
				CreateProduction(
					fnGetElement("Text-cont")
				);
			fnGetMutableElement("Text-default-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("XWord-Y-separator"),
					fnGetElement("Name-asc")
				);
			fnGetMutableElement("Text-default-cont").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("start-Text-default"),
					fnGetElement("Text-default-cont")
				);
			fnGetMutableElement("Text-asc").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Text-asc")
				);
			// Example "3-5": "3" sets start-field1, and more-Text takes the dash and a Text-ending
			// whose "5" sets end-field1. This needs the Text-cont production above to have been
			// created.
			fnGetMutableElement("Text-range").AddProduction(production);



			// detect accepts a Text-range or an external anchored range; parse-none below simply
			// reuses it.
			production =
				CreateProduction(
					fnGetElement("Text-range")
				);
			fnGetMutableElement("detect").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("external-anchored-range")
				);
			fnGetMutableElement("detect").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("detect")
				);
			fnGetMutableElement("parse-none").AddProduction(production);

			// Same two choices as detect, listed with the external anchored range first.
			production =
				CreateProduction(
					fnGetElement("external-anchored-range")
				);
			fnGetMutableElement("parse-data-type").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Text-range")
				);
			fnGetMutableElement("parse-data-type").AddProduction(production);

			// Each parse-levelN-anchors includes the previous level's anchors, so every level
			// reduces to external-anchored-range. parse-level1 adds Text-range, parse-level3 adds
			// ColumnSide-range and Name-range, and parse-level4 adds Line-range. Levels 0 and 2
			// accept anchors only.
			production =
				CreateProduction(
					fnGetElement("external-anchored-range")
				);
			fnGetMutableElement("parse-level0-anchors").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level0-anchors")
				);
			fnGetMutableElement("parse-level0").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level0-anchors")
				);
			fnGetMutableElement("parse-level1-anchors").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level1-anchors")
				);
			fnGetMutableElement("parse-level1").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Text-range")
				);
			fnGetMutableElement("parse-level1").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level1-anchors")
				);
			fnGetMutableElement("parse-level2-anchors").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level2-anchors")
				);
			fnGetMutableElement("parse-level2").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level2-anchors")
				);
			fnGetMutableElement("parse-level3-anchors").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level3-anchors")
				);
			fnGetMutableElement("parse-level3").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("ColumnSide-range")
				);
			fnGetMutableElement("parse-level3").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Name-range")
				);
			fnGetMutableElement("parse-level3").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level3-anchors")
				);
			fnGetMutableElement("parse-level4-anchors").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("parse-level4-anchors")
				);
			fnGetMutableElement("parse-level4").AddProduction(production);

			production =
				CreateProduction(
					fnGetElement("Line-range")
				);
			fnGetMutableElement("parse-level4").AddProduction(production);


			// The dictionary holds the terminals plus every non-terminal created by name,
			// including names that received no production in this method.
			return dictElements;
		}
	}
}
