/*
 * Converts references in a four-field numeric hierarchy between dotted data strings, arrays of
 * point values and free text. PointValuesFromStringData and PointToStringData turn a string of up
 * to three dotted numbers plus an optional letter into an int array and back, with a shifted
 * encoding of the fourth value under 1.1.11, while DeterminePointRenderCase builds a render-case
 * key from the leading values. GenerateGrammar builds a dictionary of named grammar elements whose
 * transforms tag matched pieces as start-field1..4 or end-field1..4, the names StartHierarchy and
 * EndHierarchy return. Its nonterminals nest from Work through Division, Tractate, Folio and
 * FolioNumber down to SideLetter and ExtraPage, and the detect, parse-none, parse-data-type and
 * parse-levelN nonterminals gather the top-level alternatives. Create constructs the type and
 * calls Initialize before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class JerusalemTalmudFolioDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Matches the whole data string: one to three dot-separated runs of ASCII digits, then
		/// optionally a dot, one lowercase letter and an optional '*'. The groups nest, so a later
		/// segment can only be present when every earlier one is. ExplicitCapture keeps the unnamed
		/// wrapper groups from capturing, so only the named groups are read below.
		/// </summary>
		private static readonly Regex s_reJerusalemTalmudFolioDataTypeReference =
			new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'side'(?'letters'[a-z])(?'asterisk'\*)?))?)?)?$",
					  RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

		/// <summary>
		/// Extends the base render case by appending a suffix chosen from the point's values, with
		/// no separator between the base text and the suffix. For example values [3, 2] append
		/// "nashim", and [1, 1, 11, 7] append "zeraim" and then "extra".
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder strBuilder = new StringBuilder(base.DeterminePointRenderCase(point));

			// A point holding only its first value gets no suffix from the first value, so the
			// suffix depends both on the first value and on the point having at least two values.
			if (point.Values.Count > 1)
			{
				switch (point.Values[0])
				{
					case 1:
						strBuilder.Append("zeraim");
						break;
					case 2:
						strBuilder.Append("moed");
						break;
					case 3:
						strBuilder.Append("nashim");
						break;
					case 4:
						strBuilder.Append("nezaqin");
						break;
					case 6:
						strBuilder.Append("toharot");
						break;
					// A first value of 5, or any value outside 1 to 4 and 6, appends nothing; the
					// grammar likewise pairs no tractate table with field1 equal to 5.
					default:
						break;
				}
			}

			// The same 1.1.11 prefix with a fourth value above 4 drives the asterisk encoding in
			// PointToStringData and PointValuesFromStringData. The Count check comes first, so
			// shorter points never index past the end.
			if (point.Values.Count > 3 &&
				point.Values[0] == 1 && point.Values[1] == 1 && point.Values[2] == 11 && point.Values[3] > 4)
			{
				strBuilder.Append("extra");
			}

			return strBuilder.ToString();
		}

		/// <summary>
		/// Writes the values as a dotted string: the first three as invariant-culture integers, the
		/// fourth through AlphabeticNumerals.ToLowerCaseString. Values past the fourth are not
		/// written.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder strBuilder = new StringBuilder();
			var pointValues = point.Values;

			int numberOfPointValues = pointValues.Count;

			// Each level of nesting adds one dot and one value, so a point with no values yields
			// an empty string and [2, 5] yields "2.5".
			if (numberOfPointValues > 0)
			{
				strBuilder.Append(pointValues[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
				if (numberOfPointValues > 1)
				{
					strBuilder.Append('.');
					strBuilder.Append(pointValues[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
					if (numberOfPointValues > 2)
					{
						strBuilder.Append('.');
						strBuilder.Append(pointValues[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
						if (numberOfPointValues > 3)
						{
							strBuilder.Append('.');
							// Under 1.1.11 a fourth value above 4 is written as the letter form of
							// the value minus 4 followed by '*'. Traced: [1, 1, 11, 6] writes
							// "1.1.11.", then ToLowerCaseString(2), then "*".
							// PointValuesFromStringData adds the 4 back when it sees the asterisk.
							if (pointValues[0] == 1 && pointValues[1] == 1 && pointValues[2] == 11 && pointValues[3] > 4)
							{
								strBuilder.Append(AlphabeticNumerals.ToLowerCaseString(pointValues[3] - 4));
								strBuilder.Append('*');
							}
							else
							{
								strBuilder.Append(AlphabeticNumerals.ToLowerCaseString(pointValues[3]));
							}
						}
					}
				}
			}

			return strBuilder.ToString();
		}

		/// <summary>
		/// Parses a data string back into point values with the anchored regular expression; the
		/// array holds one entry per matched group, so its length is from one to four.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> pointValues = new List<int>();
			// The whole segment text must match, because the pattern is anchored with ^ and $;
			// surrounding whitespace or a capital letter makes the match fail.
			Match match = s_reJerusalemTalmudFolioDataTypeReference.Match(segData.ToString());

			// A non-matching string raises FormatException, and the message quotes segData.Owner.
			if (!match.Success)
			{
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}

			// NumberStyles.None accepts only the digit run the pattern already guarantees; a run
			// too large for int still makes int.Parse throw OverflowException.
			if (match.Groups["segment1"].Success)
			{
				pointValues.Add(int.Parse(match.Groups["segment1"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
			}

			if (match.Groups["segment2"].Success)
			{
				pointValues.Add(int.Parse(match.Groups["segment2"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
			}

			if (match.Groups["segment3"].Success)
			{
				pointValues.Add(int.Parse(match.Groups["segment3"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
			}

			// The letter is converted with AlphabeticNumerals.ToInteger. Without an asterisk a
			// value under 5 is stored as is; with an asterisk, or when the value is 5 or more, 4
			// is added. So a letter read as 2 gives 2 bare and 6 with '*', and one read as 5 gives
			// 9 either way.
			if (match.Groups["side"].Success)
			{
				int side = AlphabeticNumerals.ToInteger(match.Groups["letters"].Value);
				if (!match.Groups["asterisk"].Success && side < 5)
				{
					pointValues.Add(side);
				}
				else
				{
					pointValues.Add(side + 4);
				}
			}

			return pointValues.ToArray();
		}

		/// <summary>
		/// Takes only the name; Create is the path that also runs Initialize.
		/// </summary>
		public JerusalemTalmudFolioDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Field names for the start of a reference, one per point value in order; the grammar's
		/// AsField transforms write matched values under these names. A new array is built on each
		/// read.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1", "start-field2", "start-field3", "start-field4" };
			}
		}

		/// <summary>
		/// Field names for the end of a range, in the same order as StartHierarchy; the grammar's
		/// end-side transforms write to these.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1", "end-field2", "end-field3", "end-field4" };
			}
		}

		/// <summary>
		/// Builds the type and runs Initialize before returning it, so callers get it already
		/// initialized.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			JerusalemTalmudFolioDataType JerusalemFolioDataType = new JerusalemTalmudFolioDataType(strName);
			JerusalemFolioDataType.Initialize();
			return JerusalemFolioDataType;
		}

		/// <summary>
		/// Builds the grammar as a name-to-element dictionary. Terminals and table lookups are
		/// added first, then productions are attached to nonterminals by name, and the filled
		/// dictionary is returned. parseType decides whether list continuations are added and is
		/// passed to the guarded CreateProduction overload, which may return null.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Sytato.Globalization.Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Looks a name up and, if absent, inserts a new empty NonTerminal under it, so a
			// production can refer to a nonterminal before any production of that nonterminal has
			// been added.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// Casts with as, so it yields null for a name already bound to an element that is not
			// a NonTerminal; it is only called on names this method fills as nonterminals.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str =>
				fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// These Add calls must stay before any fnGetElement call on the same name: once
			// GetOrAddValue has inserted a NonTerminal under a name, Dictionary.Add with that key
			// throws ArgumentException.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// Number with a thousands comma: one or two digits, a comma matched through
			// MatchString, then three digits. The value is first times 1000 plus third, and
			// Original joins the Original text of all three parts. For "12,345" that is 12 * 1000
			// + 345 = 12345; the comma's own value is not used.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
				.With(nonTerminal =>
				{
					nonTerminal.AddProduction(
						new Production<string, GrammarParsingResult>(
							list => new GrammarParsingResult(list.Aggregate<GrammarParsingResult, string>("", (str, result) => str + result.Original)) 
										{ NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
								str => Regex.IsMatch(str, "[0-9]{1,2}")
							),
							MatchString(",", culture, parseType),
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
								str => Regex.IsMatch(str, "[0-9]{3}")
							)
						)
					);
				})
			);

			// Each table element is built by ValuesFromTitleTable from a title key. Division
			// values go to field1, the five per-division tables to field2, and the folio, side,
			// extrapage and work tables are referenced further down.
			dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));
			dictElements.Add("division-table", ValuesFromTitleTable(culture, parseType, "division-table", "division"));
			dictElements.Add("zeraim-table", ValuesFromTitleTable(culture, parseType, "zeraim-table", "zeraim"));
			dictElements.Add("moed-table", ValuesFromTitleTable(culture, parseType, "moed-table", "moed"));
			dictElements.Add("nashim-table", ValuesFromTitleTable(culture, parseType, "nashim-table", "nashim"));
			dictElements.Add("nezaqin-table", ValuesFromTitleTable(culture, parseType, "nezaqin-table", "nezaqin"));
			dictElements.Add("toharot-table", ValuesFromTitleTable(culture, parseType, "toharot-table", "toharot"));
			dictElements.Add("folio-table", ValuesFromTitleTable(culture, parseType, "folio-table", "folio"));
			dictElements.Add("side-table", ValuesFromTitleTable(culture, parseType, "side-table", "side"));
			dictElements.Add("extrapage-table", ValuesFromTitleTable(culture, parseType, "extrapage-table", "extrapage"));

			Production<string, GrammarParsingResult> prod;

			// ws-optional matches either whitespace or nothing, yielding
			// GrammarParsingResult.Empty when nothing is there.
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("ws-optional").AddProduction(prod);

			// dash accepts any character in the Unicode dash-punctuation class, with optional
			// whitespace on both sides.
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex("\\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("dash").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("period").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("colon").AddProduction(prod);

			// Unlike period and colon, semicolon-ws and comma-ws require whitespace after the
			// mark; only the whitespace before it is optional.
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")
			);
			fnGetNonTerminal("semicolon-ws").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")
			);
			fnGetNonTerminal("comma-ws").AddProduction(prod);

			// Tables
			prod = CreateProduction(
				fnGetElement("extrapage-table").Transform(GrammarParsingResult.AsField("end-field4"))
			);
			// The extrapage and side tables both fill field4, so the fourth point value comes from
			// whichever of the two matched; start- and end- variants differ only in the field
			// name.
			fnGetNonTerminal("end-ExtraPage-default").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("extrapage-table").Transform(GrammarParsingResult.AsField("start-field4"))
			);
			fnGetNonTerminal("start-ExtraPage-default").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("side-table").Transform(GrammarParsingResult.AsField("end-field4"))
			);
			fnGetNonTerminal("end-SideLetter-default").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("side-table").Transform(GrammarParsingResult.AsField("start-field4"))
			);
			fnGetNonTerminal("start-SideLetter-default").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
			);
			// Folio numbers are plain arabic numbers stored as field3.
			fnGetNonTerminal("end-FolioNumber-default").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
			);
			fnGetNonTerminal("start-FolioNumber-default").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("folio-table")
			);
			// Folio-default matches a title from the folio table but writes no field, so it only
			// marks context before a folio number.
			fnGetNonTerminal("Folio-default").AddProduction(prod);

			// Each tractate table is tied to one division value through the key-value pair, using
			// the same numbering as DeterminePointRenderCase: 6, 4, 3, 2 and 1.
			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("end-field1", 6) },
				fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("end-field2"))
			);
			// This CreateProduction overload may return null, so each result is checked before it
			// is attached.
			if (prod != null)
			{
				fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("end-field1", 4) },
				fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("end-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("end-field1", 3) },
				fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("end-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("end-field1", 2) },
				fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("end-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("end-field1", 1) },
				fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("end-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("end-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("start-field1", 6) },
				fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("start-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("start-field1", 4) },
				fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("start-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("start-field1", 3) },
				fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("start-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("start-field1", 2) },
				fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("start-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("start-field1", 1) },
				fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("start-field2"))
			);
			if (prod != null)
			{
				fnGetNonTerminal("start-Tractate-default").AddProduction(prod);
			}

			// Division titles fill field1, the first point value.
			prod = CreateProduction(
				fnGetElement("division-table").Transform(GrammarParsingResult.AsField("end-field1"))
			);
			fnGetNonTerminal("end-Division-default").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("division-table").Transform(GrammarParsingResult.AsField("start-field1"))
			);
			fnGetNonTerminal("start-Division-default").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("work-table")
			);
			// Work-default, like Folio-default, writes no field.
			fnGetNonTerminal("Work-default").AddProduction(prod);

			// Parts

			prod = CreateProduction(
				fnGetElement("ws-optional")
			);
			// Between a folio number and its letter whitespace is optional, so both a joined and a
			// spaced form are accepted.
			fnGetNonTerminal("XFolio-YSideLetter-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws")
			);
			// Between a folio title and its number any of whitespace, semicolon, comma or period
			// is accepted.
			fnGetNonTerminal("X-YFolio-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("semicolon-ws")
			);
			fnGetNonTerminal("X-YFolio-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("comma-ws")
			);
			fnGetNonTerminal("X-YFolio-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("period")
			);
			fnGetNonTerminal("X-YFolio-separator").AddProduction(prod);

			// Lists are separated only by a semicolon or comma followed by whitespace.
			prod = CreateProduction(
				fnGetElement("semicolon-ws")
			);
			fnGetNonTerminal("list-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("comma-ws")
			);
			fnGetNonTerminal("list-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("dash")
			);
			// A range is joined by any dash with optional surrounding whitespace.
			fnGetNonTerminal("range-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws")
			);
			// Separator after a title word: whitespace or comma.
			fnGetNonTerminal("X-YWord-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("comma-ws")
			);
			fnGetNonTerminal("X-YWord-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws")
			);
			fnGetNonTerminal("XWord-Y-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws")
			);
			// Separator between a tractate and its folio number: whitespace, comma, colon or
			// period.
			fnGetNonTerminal("X-Y-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("comma-ws")
			);
			fnGetNonTerminal("X-Y-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("colon")
			);
			fnGetNonTerminal("X-Y-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("period")
			);
			fnGetNonTerminal("X-Y-separator").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Tractate-ending")
			);
			// Tractate and Division references are the internal anchors, Work is the external
			// anchor; anchored-ending and anchored-range accept either, so a range or list can
			// restart from a higher level.
			fnGetNonTerminal("internal-anchored-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Division-ending")
			);
			fnGetNonTerminal("internal-anchored-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Tractate-range")
			);
			fnGetNonTerminal("internal-anchored-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Division-range")
			);
			fnGetNonTerminal("internal-anchored-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Work-ending")
			);
			fnGetNonTerminal("external-anchored-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Work-range")
			);
			fnGetNonTerminal("external-anchored-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("internal-anchored-ending")
			);
			fnGetNonTerminal("anchored-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("external-anchored-ending")
			);
			fnGetNonTerminal("anchored-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("internal-anchored-range")
			);
			fnGetNonTerminal("anchored-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("external-anchored-range")
			);
			fnGetNonTerminal("anchored-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("anchored-range")
			);
			// An item after a list separator is either a new anchored reference or another
			// extra-page range.
			fnGetNonTerminal("next-ExtraPage").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ExtraPage-range")
			);
			fnGetNonTerminal("next-ExtraPage").AddProduction(prod);

			// List continuations are added only when input does not come from the user, so user
			// input can give ranges but not lists.
			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-ExtraPage").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-ExtraPage-ending").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			// This alternative lets a range end with no continuation, giving
			// GrammarParsingResult.Empty.
			fnGetNonTerminal("more-ExtraPage-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("more-ExtraPage-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("ExtraPage-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ExtraPage-ending-cont")
			);
			fnGetNonTerminal("ExtraPage-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-FolioNumber-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-FolioNumber-default"),
				fnGetElement("XFolio-YSideLetter-separator")
			);
			// Optional context before the ending letter: folio title and number, written to
			// end-field3, then the number-letter separator.
			fnGetNonTerminal("desc-from-ExtraPage-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("end-ExtraPage-default"),
				fnGetElement("ExtraPage-default-ending-cont")
			);
			// The end letter comes from the extrapage table into end-field4, followed by any list
			// continuation.
			fnGetNonTerminal("ExtraPage-ending-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("anchored-ending")
			);
			// A range end is either a new anchored reference or an extra-page letter with its
			// optional folio context.
			fnGetNonTerminal("ExtraPage-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-ExtraPage-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("ExtraPage-ending-asc")
			);
			fnGetNonTerminal("ExtraPage-ending").AddProduction(prod);

			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-ExtraPage").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-ExtraPage").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			// After a start letter a dash may lead to an anchored reference, another extra-page
			// end or a side-letter end, so the two letter kinds can be mixed across a range.
			fnGetNonTerminal("more-ExtraPage").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("ExtraPage-ending")
			);
			fnGetNonTerminal("more-ExtraPage").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("SideLetter-ending")
			);
			fnGetNonTerminal("more-ExtraPage").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("more-ExtraPage").AsOptional(GrammarParsingResult.Empty)
			);
			// The continuation is optional, so a single letter is a complete extra-page range.
			fnGetNonTerminal("ExtraPage-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ExtraPage-cont")
			);
			fnGetNonTerminal("ExtraPage-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-FolioNumber").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-FolioNumber-default"),
				fnGetElement("XFolio-YSideLetter-separator")
			);
			// The start-side context fills start-field3 from the folio number, mirroring the
			// ending form.
			fnGetNonTerminal("desc-from-ExtraPage").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("start-ExtraPage-default"),
				fnGetElement("ExtraPage-default-cont")
			);
			fnGetNonTerminal("ExtraPage-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-ExtraPage").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("ExtraPage-asc")
			);
			// An extra-page range is an optional folio context, a start letter from the extrapage
			// table and an optional list or range continuation.
			fnGetNonTerminal("ExtraPage-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("anchored-range")
			);
			// The side-letter rules below mirror the extra-page ones, but take letters from the
			// side table instead; both write field4.
			fnGetNonTerminal("next-SideLetter").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("SideLetter-range")
			);
			fnGetNonTerminal("next-SideLetter").AddProduction(prod);

			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-SideLetter").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SideLetter-ending").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-SideLetter-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("more-SideLetter-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SideLetter-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("SideLetter-ending-cont")
			);
			fnGetNonTerminal("SideLetter-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-FolioNumber-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-FolioNumber-default"),
				fnGetElement("XFolio-YSideLetter-separator")
			);
			// As for extra pages, the end folio number is filled only when given before the
			// letter.
			fnGetNonTerminal("desc-from-SideLetter-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("end-SideLetter-default"),
				fnGetElement("SideLetter-default-ending-cont")
			);
			fnGetNonTerminal("SideLetter-ending-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("SideLetter-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-SideLetter-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SideLetter-ending-asc")
			);
			fnGetNonTerminal("SideLetter-ending").AddProduction(prod);

			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-SideLetter").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SideLetter").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-SideLetter").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("ExtraPage-ending")
			);
			// A side-letter range may end on an extra-page letter, and the extra-page rules allow
			// the reverse.
			fnGetNonTerminal("more-SideLetter").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("SideLetter-ending")
			);
			fnGetNonTerminal("more-SideLetter").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("more-SideLetter").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SideLetter-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("SideLetter-cont")
			);
			fnGetNonTerminal("SideLetter-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-FolioNumber").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-FolioNumber-default"),
				fnGetElement("XFolio-YSideLetter-separator")
			);
			fnGetNonTerminal("desc-from-SideLetter").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("start-SideLetter-default"),
				fnGetElement("SideLetter-default-cont")
			);
			fnGetNonTerminal("SideLetter-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-SideLetter").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SideLetter-asc")
			);
			// Side-letter ranges join the level-4 entry below along with extra-page ranges.
			fnGetNonTerminal("SideLetter-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("anchored-range")
			);
			// The folio-number rules below build ranges over field3, each able to drop down to a
			// letter for field4.
			fnGetNonTerminal("next-FolioNumber").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("FolioNumber-range")
			);
			fnGetNonTerminal("next-FolioNumber").AddProduction(prod);

			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-FolioNumber").Transform(GrammarParsingResult.AsNext)
				);
				// In a folio-number ending a list item may follow only when input is not from the
				// user.
				fnGetNonTerminal("more-FolioNumber-ending").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-FolioNumber-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("more-FolioNumber-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("FolioNumber-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("FolioNumber-ending-cont")
			);
			fnGetNonTerminal("FolioNumber-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("XFolio-YSideLetter-separator"),
				fnGetElement("ExtraPage-ending-asc")
			);
			// After an end folio number a letter may follow, taking the ending through the
			// extra-page or side-letter ending rules so end-field4 is filled too.
			fnGetNonTerminal("FolioNumber-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("XFolio-YSideLetter-separator"),
				fnGetElement("SideLetter-ending-asc")
			);
			fnGetNonTerminal("FolioNumber-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Folio-default"),
				fnGetElement("X-YFolio-separator")
			);
			fnGetNonTerminal("desc-from-FolioNumber-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("end-FolioNumber-default"),
				fnGetElement("FolioNumber-default-ending-cont")
			);
			fnGetNonTerminal("FolioNumber-ending-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("FolioNumber-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("end-FolioNumber-default"),
				fnGetElement("more-FolioNumber-ending").AsOptional(GrammarParsingResult.Empty)
			);
			// Besides the anchored form, an end folio number may stand alone with an optional
			// list, or follow a folio title via desc-from-FolioNumber-ending.
			fnGetNonTerminal("FolioNumber-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-FolioNumber-ending"),
				fnGetElement("FolioNumber-ending-asc")
			);
			fnGetNonTerminal("FolioNumber-ending").AddProduction(prod);
			
			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-FolioNumber").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-FolioNumber").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-FolioNumber").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("FolioNumber-ending")
			);
			fnGetNonTerminal("more-FolioNumber").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Folio-ending")
			);
			// A folio-number range may end on a full Folio-ending, which starts with a folio title
			// again.
			fnGetNonTerminal("more-FolioNumber").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("more-FolioNumber").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("FolioNumber-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("FolioNumber-cont")
			);
			fnGetNonTerminal("FolioNumber-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("XFolio-YSideLetter-separator"),
				fnGetElement("ExtraPage-asc")
			);
			// After a start folio number the parse may move on to a start letter, from which that
			// letter's own continuation handles the rest of the range.
			fnGetNonTerminal("FolioNumber-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("XFolio-YSideLetter-separator"),
				fnGetElement("SideLetter-asc")
			);
			fnGetNonTerminal("FolioNumber-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Folio-default"),
				fnGetElement("X-YFolio-separator")
			);
			fnGetNonTerminal("desc-from-FolioNumber").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("start-FolioNumber-default"),
				fnGetElement("FolioNumber-default-cont")
			);
			fnGetNonTerminal("FolioNumber-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("start-FolioNumber-default"),
				fnGetElement("more-FolioNumber").AsOptional(GrammarParsingResult.Empty)
			);
			// A folio-number range starts with either a bare number and an optional continuation,
			// or a folio title, separator and number.
			fnGetNonTerminal("FolioNumber-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("desc-from-FolioNumber"),
				fnGetElement("FolioNumber-asc")
			);
			fnGetNonTerminal("FolioNumber-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-YFolio-separator"),
				fnGetElement("FolioNumber-ending-asc")
			);
			// Folio-ending always needs a folio title, a separator and then an end folio number.
			fnGetNonTerminal("Folio-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Folio-default"),
				fnGetElement("Folio-default-ending-cont")
			);
			fnGetNonTerminal("Folio-ending-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Folio-ending-asc")
			);
			fnGetNonTerminal("Folio-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-YFolio-separator"),
				fnGetElement("FolioNumber-asc")
			);
			fnGetNonTerminal("Folio-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Folio-default"),
				fnGetElement("Folio-default-cont")
			);
			// Folio-asc is a folio title followed by a separator and a start folio number;
			// Folio-range is just this form.
			fnGetNonTerminal("Folio-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Folio-asc")
			);
			fnGetNonTerminal("Folio-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("anchored-range")
			);
			// After a tractate only an anchored range can follow a list separator.
			fnGetNonTerminal("next-Tractate").AddProduction(prod);

			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-Tractate-ending").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-Tractate-ending").AddProduction(prod);

			// Both Tractate-ending-cont and Tractate-cont use the guarded overload with null, 0
			// and null, so they may be left without a production depending on parseType.
			prod = CreateProduction(
				parseType,
				null,
				0,
				null,
				fnGetElement("more-Tractate-ending").AsOptional(GrammarParsingResult.Empty)
			);
			if (prod != null)
			{
				fnGetNonTerminal("Tractate-ending-cont").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("Tractate-ending-cont")
			);
			fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(prod);
	
			prod = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("FolioNumber-ending-asc")
			);
			// After an end tractate the ending may drop to a folio number via X-Y-separator, or to
			// a folio title via X-YWord-separator.
			fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Folio-ending-asc")
			);
			fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("end-Tractate-default"),
				fnGetElement("Tractate-default-ending-cont")
			);
			// Tractate endings fill end-field2, and end-field1 through the division pairing
			// attached to each tractate table.
			fnGetNonTerminal("Tractate-ending-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Tractate-ending-asc")
			);
			fnGetNonTerminal("Tractate-ending").AddProduction(prod);

			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-Tractate").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			// Tractate and Division ranges can only continue to an anchored ending, not to a bare
			// lower-level value.
			fnGetNonTerminal("more-Tractate").AddProduction(prod);

			prod = CreateProduction(
				parseType,
				null,
				0,
				null,
				fnGetElement("more-Tractate").AsOptional(GrammarParsingResult.Empty)
			);
			if (prod != null)
			{
				fnGetNonTerminal("Tractate-cont").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("Tractate-cont")
			);
			fnGetNonTerminal("Tractate-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("FolioNumber-asc")
			);
			// Mirroring the ending, a start tractate may be followed by a folio number or by a
			// folio title, filling start-field3 onward.
			fnGetNonTerminal("Tractate-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Folio-asc")
			);
			fnGetNonTerminal("Tractate-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("start-Tractate-default"),
				fnGetElement("Tractate-default-cont")
			);
			fnGetNonTerminal("Tractate-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Tractate-asc")
			);
			fnGetNonTerminal("Tractate-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("anchored-range")
			);
			// Division rules have the same shape as Tractate but do not descend to a lower level.
			fnGetNonTerminal("next-Division").AddProduction(prod);

			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-Division-ending").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-Division-ending").AddProduction(prod);

			prod = CreateProduction(
				parseType,
				null,
				0,
				null,
				fnGetElement("more-Division-ending").AsOptional(GrammarParsingResult.Empty)
			);
			if (prod != null)
			{
				fnGetNonTerminal("Division-ending-cont").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("Division-ending-cont")
			);
			fnGetNonTerminal("Division-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("end-Division-default"),
				fnGetElement("Division-default-ending-cont")
			);
			fnGetNonTerminal("Division-ending-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Division-ending-asc")
			);
			fnGetNonTerminal("Division-ending").AddProduction(prod);

			if (parseType != ParseType.FromUser)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-Division").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-Division").AddProduction(prod);

			prod = CreateProduction(
				parseType,
				null,
				0,
				null,
				fnGetElement("more-Division").AsOptional(GrammarParsingResult.Empty)
			);
			if (prod != null)
			{
				fnGetNonTerminal("Division-cont").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("Division-cont")
			);
			fnGetNonTerminal("Division-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("start-Division-default"),
				fnGetElement("Division-default-cont")
			);
			fnGetNonTerminal("Division-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Division-asc")
			);
			// A Division range is a division title, into start-field1, with an optional list or
			// range continuation.
			fnGetNonTerminal("Division-range").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Tractate-ending-asc")
			);
			// A work title is followed by X-YWord-separator and then either a tractate or a
			// division, in both the ending and start forms.
			fnGetNonTerminal("Work-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Division-ending-asc")
			);
			fnGetNonTerminal("Work-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Work-default"),
				fnGetElement("Work-default-ending-cont")
			);
			fnGetNonTerminal("Work-ending-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Work-ending-asc")
			);
			fnGetNonTerminal("Work-ending").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Tractate-asc")
			);
			fnGetNonTerminal("Work-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Division-asc")
			);
			fnGetNonTerminal("Work-default-cont").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Work-default"),
				fnGetElement("Work-default-cont")
			);
			// Work-asc is the external anchor used by external-anchored-range and
			// external-anchored-ending.
			fnGetNonTerminal("Work-asc").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Work-asc")
			);
			fnGetNonTerminal("Work-range").AddProduction(prod);

			// detect accepts tractate and division ranges only through the guarded overload with
			// the two arguments 80 and 80, so each may be absent depending on parseType;
			// external-anchored-range is always added.
			prod = CreateProduction(
				parseType,
				80,
				80,
				null,
				fnGetElement("Tractate-range")
			);
			if (prod != null)
			{
				fnGetNonTerminal("detect").AddProduction(prod);
			}

			prod = CreateProduction(
				parseType,
				80,
				80,
				null,
				fnGetElement("Division-range")
			);
			if (prod != null)
			{
				fnGetNonTerminal("detect").AddProduction(prod);
			}

			prod = CreateProduction(
				fnGetElement("external-anchored-range")
			);
			fnGetNonTerminal("detect").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("detect")
			);
			// parse-none accepts exactly what detect accepts.
			fnGetNonTerminal("parse-none").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("external-anchored-range")
			);
			// parse-data-type accepts any reference starting at Work, Tractate or Division.
			fnGetNonTerminal("parse-data-type").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Tractate-range")
			);
			fnGetNonTerminal("parse-data-type").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Division-range")
			);
			fnGetNonTerminal("parse-data-type").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("external-anchored-range")
			);
			// Level-0 anchors are a Work range or a Division range.
			fnGetNonTerminal("parse-level0-anchors").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Division-range")
			);
			fnGetNonTerminal("parse-level0-anchors").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level0-anchors")
			);
			fnGetNonTerminal("parse-level0").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level0-anchors")
			);
			// Level 1 adds Tractate ranges to the level-0 anchors; level-2 anchors are the same
			// set.
			fnGetNonTerminal("parse-level1-anchors").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Tractate-range")
			);
			fnGetNonTerminal("parse-level1-anchors").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level1-anchors")
			);
			fnGetNonTerminal("parse-level1").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level1-anchors")
			);
			fnGetNonTerminal("parse-level2-anchors").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level2-anchors")
			);
			fnGetNonTerminal("parse-level2").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level2-anchors")
			);
			fnGetNonTerminal("parse-level3-anchors").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level3-anchors")
			);
			fnGetNonTerminal("parse-level3").AddProduction(prod);

			// Level 3 allows the level-2 anchors plus bare folio-number and folio-title ranges,
			// but these two are not carried into parse-level3-anchors.
			prod = CreateProduction(
				fnGetElement("FolioNumber-range")
			);
			fnGetNonTerminal("parse-level3").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("Folio-range")
			);
			fnGetNonTerminal("parse-level3").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level3-anchors")
			);
			fnGetNonTerminal("parse-level4-anchors").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("parse-level4-anchors")
			);
			fnGetNonTerminal("parse-level4").AddProduction(prod);

			// Level 4 allows the anchors plus extra-page and side-letter ranges, but not bare
			// folio-number or folio ranges.
			prod = CreateProduction(
				fnGetElement("ExtraPage-range")
			);
			fnGetNonTerminal("parse-level4").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("SideLetter-range")
			);
			fnGetNonTerminal("parse-level4").AddProduction(prod);

			// The dictionary holds the pre-added terminals and tables and every nonterminal
			// created through fnGetElement, each with its attached productions.
			return dictElements;
		}
	}
}
