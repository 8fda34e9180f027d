/*
 * Defines a reference data type whose points have up to seven levels, driven by a grammar: a
 * division, a tractate taken from per-division title tables, then chapter, verse, proposition,
 * paragraph and a letter-numbered statement. The start and end field names name these levels.
 * GenerateGrammar returns, for one culture and parse type, a dictionary of named terminals and
 * nonterminals whose alternatives write parsed values into those fields. PointToStringData and
 * PointValuesFromStringData turn a point into a dotted string and back. Strict parsing leaves out
 * every list alternative. The division numbers 1, 2, 3, 4 and 6 tie the tractate tables in the
 * grammar to the render-case suffixes.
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

namespace Sytato.DataTypes.GrammarDriven {
/// <summary>
/// The base hooks are overridden to supply the field names, the render-case suffix, the dotted
/// string form and the grammar. Create builds an instance and runs Initialize on it before handing
/// it out.
/// </summary>
public sealed class JerusalemTalmudDataType : GrammarDrivenDataTypeBase {
	public JerusalemTalmudDataType(String strName)
		: base(strName) { }

	/// <summary>
	/// Field names for the start point, from level 1 (division) to level 7 (statement). Every
	/// start-side AsField transform in GenerateGrammar uses one of these names. A new array is
	/// built on each read.
	/// </summary>
	protected override string[] StartHierarchy {
		get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7" }; }
	}

	/// <summary>
	/// End-side names, in the same order and with the same count as StartHierarchy. The end-side
	/// rules in GenerateGrammar (the "-ending" symbols) tag values with these names.
	/// </summary>
	protected override string[] EndHierarchy {
		get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7" }; }
	}

	/// <summary>
	/// Hides the base Create with "new". Initialize runs before the instance is returned. An
	/// instance made through the public constructor alone has not been initialized.
	/// </summary>
	public static new DataType Create(DataTypeManager dtm, string strName) {
		JerusalemTalmudDataType dt = new JerusalemTalmudDataType(strName);
		dt.Initialize();
		return dt;
	}

	/// <summary>
	/// Each optional group nests inside the one before it, so the numbers must form a contiguous
	/// prefix: one to six digit runs separated by periods, and a letter run only after all six
	/// numbers. The letter run repeats one lowercase letter (firstletter, then backreferences to
	/// it). ExplicitCapture keeps the unnamed wrapper groups from capturing. Example: "2.4" matches
	/// with two number groups, "1.2.3.4.5.6.bb" matches with six numbers and letters "bb", and
	/// "2.4.b" fails.
	/// </summary>
	private readonly static Regex s_reJerusalemTalmudDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'segment4'[0-9]+)(\.(?'segment5'[0-9]+)(\.(?'segment6'[0-9]+)(\.(?'letters'(?'firstletter'[a-z])\k'firstletter'*))?)?)?)?)?)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

	/// <summary>
	/// Registers the letter terminals used for statement values. They accept a single letter
	/// repeated up to three times in total, such as "a", "aa" or "AAA". The numeric value comes
	/// from AlphabeticNumerals.ToInteger applied to the whole run.
	/// </summary>
	private void AddTerminals(Dictionary<String, IProductionElement<String, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType) {
		// Accepts only strings of at most three characters that repeat one uppercase letter. "AB"
		// and "AAAA" are rejected. The result is tagged NumberStyle.UpperLetter.
		dictElements.Add("upper-letter-extended", new Terminal<String, GrammarParsingResult>(
			str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.UpperLetter, NumericValue = AlphabeticNumerals.ToInteger(str) },
			str => str.Length <= 3 && Regex.IsMatch(str, @"^([A-Z])\1*$"),
			"upper-letter-extended"));
		// Lowercase counterpart, tagged NumberStyle.LowerLetter. The dotted string form also
		// spells the statement field in lowercase letters.
		dictElements.Add("lower-letter-extended", new Terminal<String, GrammarParsingResult>(
			str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerLetter, NumericValue = AlphabeticNumerals.ToInteger(str) },
			str => str.Length <= 3 && Regex.IsMatch(str, @"^([a-z])\1*$"),
			"lower-letter-extended"));
	}

	/// <summary>
	/// Adds a division suffix to the base render case. The suffix is added only when the point has
	/// at least two values and the first value is 1, 2, 3, 4 or 6. These are the numbers that
	/// GenerateGrammar pairs with the tractate tables. Example: values [2, 5] give the base case
	/// followed by "moed". Values [5, 1], or a lone [2], give the base case unchanged.
	/// </summary>
	protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point) {
		StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));
		if (point.Values.Count > 1) {
			switch (point.Values[0]) {
			case 1:
				sb.Append("zeraim");
				break;
			case 2:
				sb.Append("moed");
				break;
			case 3:
				sb.Append("nashim");
				break;
			case 4:
				sb.Append("nezaqin");
				break;
			case 6:
				sb.Append("toharot");
				break;
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Writes at most seven values joined by periods, in the format that PointValuesFromStringData
	/// reads. Positions 0 to 5 are written as invariant-culture integers and position 6 as a
	/// lowercase letter numeral. Values past the seventh are dropped. Example: [3, 12, 4] becomes
	/// "3.12.4".
	/// </summary>
	protected override string PointToStringData(NumericHierarchyReferencePoint point) {
		StringBuilder sb = new StringBuilder();
		NumericHierarchyReferencePointValueCollection values = point.Values;
		int count = values.Count;
		for (int index = 0; index < count && index < 7; index++) {
			if (index != 0)
				sb.Append(".");
			// Index 6 holds the statement field, so it is spelled in letters to fit the trailing
			// letter group of the regex, not written as digits.
			if (index < 6)
				sb.Append(values[index].ToString(CultureInfo.InvariantCulture));
			else
				sb.Append(AlphabeticNumerals.ToLowerCaseString(values[index]));
		}
		return sb.ToString();
	}

	/// <summary>
	/// Turns the dotted form back into the value array. Because of the nesting in the pattern, the
	/// segment groups that succeed always form a prefix, and reading them in this order gives the
	/// values in field order. Example: "6.3.2" gives [6, 3, 2]. "1.2.3.4.5.6.c" gives six numbers
	/// followed by ToInteger("c").
	/// </summary>
	protected override int[] PointValuesFromStringData(StringSegment segData) {
		List<int> values = new List<int>();
		Match match = s_reJerusalemTalmudDataTypeReference.Match(segData.ToString());
		// Text that does not fit the pattern raises FormatException, including surrounding spaces,
		// an empty segment or a letter run before six numbers. The message quotes segData.Owner
		// rather than the segment text.
		if (!match.Success)
			throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

		// NumberStyles.None accepts only the digits the regex has already matched. A digit run too
		// large for Int32 still makes int.Parse throw OverflowException.
		foreach (string strSegment in new[] { "segment1", "segment2", "segment3", "segment4", "segment5", "segment6" }) {
			Group group = match.Groups[strSegment];
			if (group.Success)
				values.Add(int.Parse(group.Value, NumberStyles.None, CultureInfo.InvariantCulture));
		}

		// The letters group can succeed only after all six numbers, so the letter value always
		// lands at index 6, matching PointToStringData.
		Group groupLetters = match.Groups["letters"];
		if (groupLetters.Success)
			values.Add(AlphabeticNumerals.ToInteger(groupLetters.Value));

		return values.ToArray();
	}

	/// <summary>
	/// Builds the symbol table for one culture and parse type. Terminals and table symbols come
	/// first. After that, each level's nonterminals receive their alternatives through
	/// AddProduction. A symbol may be named before its productions are added, because fnGetElement
	/// creates empty nonterminals on demand. The entry symbols at the end (detect, parse-none,
	/// parse-data-type, parse-level0 to parse-level7) choose which parts of the hierarchy a parse
	/// may start from.
	/// </summary>
	sealed override protected Dictionary<String, IProductionElement<String, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType) {
		Dictionary<String, IProductionElement<String, GrammarParsingResult>> dictElements =
			 new Dictionary<String, IProductionElement<String, GrammarParsingResult>>();

		// Looks up a name and, if it is absent, inserts a new NonTerminal under it. Every
		// reference to the same name therefore gets the same element, and a forward reference
		// resolves to the nonterminal that later receives productions.
		Func<string, IProductionElement<String, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<String, GrammarParsingResult>(str));
		// Casts with "as", so it returns null for a name already bound to a terminal or table
		// element. GetNT(...).AddProduction must be used only on nonterminal names; otherwise it
		// throws NullReferenceException.
		Func<string, NonTerminal<String, GrammarParsingResult>> GetNT = str => fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;

		// base terminals
		dictElements.Add("ws", Whitespace);
		// These Dictionary.Add calls must run before any fnGetElement call asks for the same name.
		// If fnGetElement("arabic") ran first, it would insert a NonTerminal, and the later Add
		// would throw ArgumentException for the duplicate key.
		dictElements.Add("upper-roman", UpperRomanNumber);
		dictElements.Add("lower-roman", LowerRomanNumber);
		dictElements.Add("arabic", ArabicNumber);
		dictElements.Add("upper-letter", UpperLetterNumber);
		dictElements.Add("lower-letter", LowerLetterNumber);

		// A number with a thousands comma: one or two digits, a comma matched through MatchString
		// for this culture and parse type, then three digits. list[1] is the comma, so the value
		// is list[0] * 1000 + list[2], and Original joins all three parts. Example: "12,345" gives
		// 12 * 1000 + 345 = 12345.
		dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic")
			.With(nonTerminal => nonTerminal.AddProduction(new Production<String, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
				{
					NumberStyle = NumberStyle.Arabic,
					NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
				},
				new Terminal<String, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
				MatchString(",", culture, parseType),
				new Terminal<String, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}"))))));

		// Must run before anything asks fnGetElement for "upper-letter-extended" or
		// "lower-letter-extended", for the same duplicate-key reason as the base terminals.
		AddTerminals(dictElements, culture, parseType);

		// Table symbols
		dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));
		// Each table symbol comes from ValuesFromTitleTable under its own table name.
		// division-table feeds field 1. The five division-specific tables feed field 2 through the
		// Tractate-default rules, and work-table is matched without any field.
		dictElements.Add("division-table", ValuesFromTitleTable(culture, parseType, "division-table", "division"));
		dictElements.Add("zeraim-table", ValuesFromTitleTable(culture, parseType, "zeraim-table", "zeraim"));
		dictElements.Add("moed-table", ValuesFromTitleTable(culture, parseType, "moed-table", "moed"));
		dictElements.Add("nashim-table", ValuesFromTitleTable(culture, parseType, "nashim-table", "nashim"));
		dictElements.Add("nezaqin-table", ValuesFromTitleTable(culture, parseType, "nezaqin-table", "nezaqin"));
		dictElements.Add("toharot-table", ValuesFromTitleTable(culture, parseType, "toharot-table", "toharot"));

		// Reused for every production below. Each CreateProduction result is added to one
		// nonterminal before the variable is overwritten.
		Production<String, GrammarParsingResult> prod;

		/* *** Base symbols *** */

		// dash
		prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
		// Any Unicode dash-punctuation character (\p{Pd}), with optional whitespace on either
		// side. It is the only alternative of range-separator.
		GetNT("dash").AddProduction(prod);

		// period
		prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
		// Period and colon both allow whitespace on either side. Both are used only as
		// X-Y-separator alternatives between two numeric levels.
		GetNT("period").AddProduction(prod);

		// colon
		prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
		GetNT("colon").AddProduction(prod);

		// semicolon-ws
		prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
		// Unlike the marks above, semicolon-ws and comma-ws require whitespace after the mark.
		// "3;4" cannot match semicolon-ws, while "3; 4" can.
		GetNT("semicolon-ws").AddProduction(prod);

		// comma-ws
		prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
		GetNT("comma-ws").AddProduction(prod);

		// end-Statement-default
		prod = CreateProduction(fnGetElement("lower-letter-extended").Transform(GrammarParsingResult.AsField("end-field7")));
		// Statement (field 7) values are letter runs of either case, tagged end-field7. The
		// start-Statement-default rules below do the same for start-field7.
		GetNT("end-Statement-default").AddProduction(prod);

		prod = CreateProduction(fnGetElement("upper-letter-extended").Transform(GrammarParsingResult.AsField("end-field7")));
		GetNT("end-Statement-default").AddProduction(prod);

		// start-Statement-default
		prod = CreateProduction(fnGetElement("lower-letter-extended").Transform(GrammarParsingResult.AsField("start-field7")));
		GetNT("start-Statement-default").AddProduction(prod);

		prod = CreateProduction(fnGetElement("upper-letter-extended").Transform(GrammarParsingResult.AsField("start-field7")));
		GetNT("start-Statement-default").AddProduction(prod);

		// end-Paragraph-default
		prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field6")));
		// Paragraph (field 6) uses plain Arabic numbers.
		GetNT("end-Paragraph-default").AddProduction(prod);

		// start-Paragraph-default
		prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field6")));
		GetNT("start-Paragraph-default").AddProduction(prod);

		// end-Proposition-default
		prod = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field5")));
		// Proposition (field 5) is written in Roman numerals of either case. It is the only level
		// that uses Roman numerals, and the letter level is field 7.
		GetNT("end-Proposition-default").AddProduction(prod);

		prod = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field5")));
		GetNT("end-Proposition-default").AddProduction(prod);

		// start-Proposition-default
		prod = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field5")));
		GetNT("start-Proposition-default").AddProduction(prod);

		prod = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field5")));
		GetNT("start-Proposition-default").AddProduction(prod);

		// end-Verse-default
		prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
		// Verse (field 4) and, below, Chapter (field 3) are both plain Arabic numbers. Which of
		// the two a number becomes depends only on its position in the sequences built later.
		GetNT("end-Verse-default").AddProduction(prod);

		// start-Verse-default
		prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
		GetNT("start-Verse-default").AddProduction(prod);

		// end-Chapter-default
		prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
		GetNT("end-Chapter-default").AddProduction(prod);

		// start-Chapter-default
		prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
		GetNT("start-Chapter-default").AddProduction(prod);

		// end-Tractate-default
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 6) }, fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("end-field2")));
		// Each tractate alternative assigns one division's title table to end-field2 and passes
		// the pair end-field1 = that division's number (6, 4, 3, 2, then 1). This is the same
		// numbering as the switch in DeterminePointRenderCase. This CreateProduction overload
		// takes the parse type and can return null, in which case the alternative is not added.
		if (prod != null) {
			GetNT("end-Tractate-default").AddProduction(prod);
		}
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 4) }, fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("end-field2")));
		if (prod != null) {
			GetNT("end-Tractate-default").AddProduction(prod);
		}
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 3) }, fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("end-field2")));
		if (prod != null) {
			GetNT("end-Tractate-default").AddProduction(prod);
		}
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 2) }, fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("end-field2")));
		if (prod != null) {
			GetNT("end-Tractate-default").AddProduction(prod);
		}
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 1) }, fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("end-field2")));
		if (prod != null) {
			GetNT("end-Tractate-default").AddProduction(prod);
		}

		// start-Tractate-default
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 6) }, fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("start-field2")));
		// Start-side mirror of the five alternatives above. It uses start-field1 and start-field2
		// and applies the same null check.
		if (prod != null) {
			GetNT("start-Tractate-default").AddProduction(prod);
		}
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 4) }, fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("start-field2")));
		if (prod != null) {
			GetNT("start-Tractate-default").AddProduction(prod);
		}
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 3) }, fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("start-field2")));
		if (prod != null) {
			GetNT("start-Tractate-default").AddProduction(prod);
		}
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 2) }, fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("start-field2")));
		if (prod != null) {
			GetNT("start-Tractate-default").AddProduction(prod);
		}
		prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 1) }, fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("start-field2")));
		if (prod != null) {
			GetNT("start-Tractate-default").AddProduction(prod);
		}

		// end-Division-default
		prod = CreateProduction(fnGetElement("division-table").Transform(GrammarParsingResult.AsField("end-field1")));
		// Division (field 1) is matched from division-table.
		GetNT("end-Division-default").AddProduction(prod);

		// start-Division-default
		prod = CreateProduction(fnGetElement("division-table").Transform(GrammarParsingResult.AsField("start-field1")));
		GetNT("start-Division-default").AddProduction(prod);

		// Work-default
		prod = CreateProduction(fnGetElement("work-table"));
		// Work-default passes the work-table match through without an AsField transform, so a work
		// title adds no hierarchy field.
		GetNT("Work-default").AddProduction(prod);

		// list-separator
		prod = CreateProduction(fnGetElement("semicolon-ws"));
		// List items are separated by a semicolon or comma followed by whitespace. Only the
		// non-strict list alternatives of the more-X symbols use this.
		GetNT("list-separator").AddProduction(prod);

		prod = CreateProduction(fnGetElement("comma-ws"));
		GetNT("list-separator").AddProduction(prod);

		// range-separator
		prod = CreateProduction(fnGetElement("dash"));
		GetNT("range-separator").AddProduction(prod);

		// X-YWord-separator
		prod = CreateProduction(fnGetElement("ws"));
		// X-YWord-separator follows a title (work or tractate) before the next part: whitespace or
		// comma-ws. The numeric levels use X-Y-separator instead.
		GetNT("X-YWord-separator").AddProduction(prod);

		prod = CreateProduction(fnGetElement("comma-ws"));
		GetNT("X-YWord-separator").AddProduction(prod);

		// XWord-Y-separator
		prod = CreateProduction(fnGetElement("ws"));
		GetNT("XWord-Y-separator").AddProduction(prod);

		// X-Y-separator
		prod = CreateProduction(fnGetElement("ws"));
		// X-Y-separator sits between two numeric levels, such as chapter and verse: whitespace,
		// comma-ws, colon or period. Outside Strict parsing, ", " between numbers can therefore be
		// read either as a step down a level or as a list separator.
		GetNT("X-Y-separator").AddProduction(prod);

		prod = CreateProduction(fnGetElement("comma-ws"));
		GetNT("X-Y-separator").AddProduction(prod);

		prod = CreateProduction(fnGetElement("colon"));
		GetNT("X-Y-separator").AddProduction(prod);

		prod = CreateProduction(fnGetElement("period"));
		GetNT("X-Y-separator").AddProduction(prod);

		// internal-anchored-ending
		prod = CreateProduction(fnGetElement("Tractate-ending"));
		// Anchored symbols start again at a named point: internal ones at a tractate or division
		// title, external ones at a work title. A range end or a list item can then jump to a new
		// title instead of going on with a bare number.
		GetNT("internal-anchored-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Division-ending"));
		GetNT("internal-anchored-ending").AddProduction(prod);

		// internal-anchored-range
		prod = CreateProduction(fnGetElement("Tractate-range"));
		GetNT("internal-anchored-range").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Division-range"));
		GetNT("internal-anchored-range").AddProduction(prod);

		// external-anchored-ending
		prod = CreateProduction(fnGetElement("Work-ending"));
		GetNT("external-anchored-ending").AddProduction(prod);

		// external-anchored-range
		prod = CreateProduction(fnGetElement("Work-range"));
		GetNT("external-anchored-range").AddProduction(prod);

		// anchored-ending
		prod = CreateProduction(fnGetElement("internal-anchored-ending"));
		// anchored-ending and anchored-range accept either kind of anchor. Every level's next-X
		// and more-X rules refer to these.
		GetNT("anchored-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("external-anchored-ending"));
		GetNT("anchored-ending").AddProduction(prod);

		// anchored-range
		prod = CreateProduction(fnGetElement("internal-anchored-range"));
		GetNT("anchored-range").AddProduction(prod);

		prod = CreateProduction(fnGetElement("external-anchored-range"));
		GetNT("anchored-range").AddProduction(prod);

		/* *** "Statement" symbols *** */

		// next-Statement
		prod = CreateProduction(fnGetElement("anchored-range"));
		// Each numeric level below follows one pattern. next-X is a list item: a new anchored
		// range or another X-range. more-X-ending may follow a closing value, and more-X may
		// follow a start value with a list or a dash to an ending. X-asc starts at level X and may
		// step down through X-default-cont. desc-... symbols supply the higher-level values
		// written before X.
		GetNT("next-Statement").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Statement-range"));
		GetNT("next-Statement").AddProduction(prod);

		// more-Statement-ending (optional-used-only-in-closing)
		if (parseType != ParseType.Strict) {
			// Only non-strict parsing accepts a list after a closing value. The following item
			// goes through GrammarParsingResult.AsNext instead of being tagged with fields
			// directly.
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Statement").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Statement-ending").AddProduction(prod);
		}

		// "undefined" gets no production in this method, so this alternative can take only its
		// optional empty path. This lets an ending finish with nothing after it, in Strict mode as
		// well.
		prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
		GetNT("more-Statement-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("more-Statement-ending").AsOptional(GrammarParsingResult.Empty));
		GetNT("Statement-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Statement-ending-cont"));
		// Statement is the lowest level, so its default continuation has no step down. The higher
		// levels add an X-Y-separator alternative that leads into the next lower level.
		GetNT("Statement-default-ending-cont").AddProduction(prod);

		// desc-from-Statement-ending
		prod = CreateProduction(fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Paragraph-default"), fnGetElement("X-Y-separator"));
		// Higher values written before a closing statement letter: optionally the values above
		// paragraph, then the paragraph number and a separator. The chain can reach up to chapter
		// through desc-from-Paragraph-ending, desc-from-Proposition-ending and
		// desc-from-Verse-ending.
		GetNT("desc-from-Statement-ending").AddProduction(prod);

		// Statement-ending-asc
		prod = CreateProduction(fnGetElement("end-Statement-default"), fnGetElement("Statement-default-ending-cont"));
		GetNT("Statement-ending-asc").AddProduction(prod);

		// Statement-ending
		prod = CreateProduction(fnGetElement("anchored-ending"));
		GetNT("Statement-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("desc-from-Statement-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Statement-ending-asc"));
		// A statement ending is either an anchored title ending or optional higher-level values
		// followed by a letter run. Example: in "4.b - 5.d", the part "5.d" is
		// desc-from-Statement-ending ("5.") followed by Statement-ending-asc ("d").
		GetNT("Statement-ending").AddProduction(prod);

		// more-Statement (optional-used-in-cont)
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Statement").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Statement").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
		// After a start statement, a dash may lead to an anchored ending (a new title) or to a
		// Statement-ending, which may itself restate higher levels.
		GetNT("more-Statement").AddProduction(prod);

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Statement-ending"));
		GetNT("more-Statement").AddProduction(prod);

		// Statement-cont
		prod = CreateProduction(fnGetElement("more-Statement").AsOptional(GrammarParsingResult.Empty));
		GetNT("Statement-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Statement-cont"));
		GetNT("Statement-default-cont").AddProduction(prod);

		// desc-from-Statement
		prod = CreateProduction(fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Paragraph-default"), fnGetElement("X-Y-separator"));
		// Mirror of desc-from-Statement-ending for the start side: optional higher prefixes, then
		// a start paragraph number and a separator.
		GetNT("desc-from-Statement").AddProduction(prod);

		// Statement-asc
		prod = CreateProduction(fnGetElement("start-Statement-default"), fnGetElement("Statement-default-cont"));
		GetNT("Statement-asc").AddProduction(prod);

		// Statement-range
		prod = CreateProduction(fnGetElement("desc-from-Statement").AsOptional(GrammarParsingResult.Empty), fnGetElement("Statement-asc"));
		// A statement range is a letter run with an optional prefix of higher values, followed by
		// its optional continuation. Example: "4.b-d" is prefix "4.", start "b", then
		// more-Statement with a dash and ending "d".
		GetNT("Statement-range").AddProduction(prod);

		/* *** "Paragraph" symbols *** */

		// next-Paragraph
		prod = CreateProduction(fnGetElement("anchored-range"));
		// A paragraph, like each lower numeric level below, may be followed in a list by a new
		// anchored range or by another paragraph range.
		GetNT("next-Paragraph").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Paragraph-range"));
		GetNT("next-Paragraph").AddProduction(prod);

		// more-Paragraph-ending (optional-used-only-in-closing)
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Paragraph-ending").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
		GetNT("more-Paragraph-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
		GetNT("Paragraph-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Paragraph-ending-cont"));
		GetNT("Paragraph-default-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Statement-ending-asc"));
		// The second alternative steps down: a separator and then a statement ending, so an ending
		// such as "4.c" can close at statement depth.
		GetNT("Paragraph-default-ending-cont").AddProduction(prod);

		// desc-some-from-Paragraph-ending
		prod = CreateProduction(fnGetElement("desc-some-from-Proposition-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Proposition-default"), fnGetElement("X-Y-separator"));
		// "some" prefixes allow only adjacent higher levels with optional parts: a proposition, or
		// a verse then a proposition. A chapter is not allowed here.
		GetNT("desc-some-from-Paragraph-ending").AddProduction(prod);

		// desc-all-from-Paragraph-ending
		prod = CreateProduction(fnGetElement("desc-all-from-Proposition-ending"), fnGetElement("end-Proposition-default"), fnGetElement("X-Y-separator"));
		// "all" prefixes need the full chain from chapter: desc-all-from-Proposition-ending
		// requires desc-from-Verse-ending, which requires the chapter.
		GetNT("desc-all-from-Paragraph-ending").AddProduction(prod);

		// desc-from-Paragraph-ending
		prod = CreateProduction(fnGetElement("desc-from-Proposition-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Proposition-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-from-Paragraph-ending").AddProduction(prod);

		// Paragraph-ending-asc
		prod = CreateProduction(fnGetElement("end-Paragraph-default"), fnGetElement("Paragraph-default-ending-cont"));
		GetNT("Paragraph-ending-asc").AddProduction(prod);

		// Paragraph-ending
		prod = CreateProduction(fnGetElement("anchored-ending"));
		GetNT("Paragraph-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("desc-some-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Paragraph-default"), fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
		// Closing paragraph after a partial prefix: it can be followed only by a list, not by a
		// step down to a statement.
		GetNT("Paragraph-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("desc-all-from-Paragraph-ending"), fnGetElement("Paragraph-ending-asc"));
		// Closing paragraph after the full chain from chapter: it may step down to a statement
		// through Paragraph-ending-asc.
		GetNT("Paragraph-ending").AddProduction(prod);

		// more-Paragraph (optional-used-in-cont)
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Paragraph").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
		GetNT("more-Paragraph").AddProduction(prod);

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Paragraph-ending"));
		GetNT("more-Paragraph").AddProduction(prod);

		// Paragraph-cont
		prod = CreateProduction(fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
		GetNT("Paragraph-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Paragraph-cont"));
		GetNT("Paragraph-default-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Statement-asc"));
		// Step down from a start paragraph to a statement through a separator and Statement-asc.
		GetNT("Paragraph-default-cont").AddProduction(prod);

		// desc-some-from-Paragraph
		prod = CreateProduction(fnGetElement("desc-some-from-Proposition").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Proposition-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-some-from-Paragraph").AddProduction(prod);

		// desc-all-from-Paragraph
		prod = CreateProduction(fnGetElement("desc-all-from-Proposition"), fnGetElement("start-Proposition-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-all-from-Paragraph").AddProduction(prod);

		// desc-from-Paragraph
		prod = CreateProduction(fnGetElement("desc-from-Proposition").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Proposition-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-from-Paragraph").AddProduction(prod);

		// Paragraph-asc
		prod = CreateProduction(fnGetElement("start-Paragraph-default"), fnGetElement("Paragraph-default-cont"));
		GetNT("Paragraph-asc").AddProduction(prod);

		// Paragraph-range
		prod = CreateProduction(fnGetElement("desc-some-from-Paragraph").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Paragraph-default"), fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
		// A paragraph range written with a partial prefix stops at paragraph depth. Example:
		// "ii.4" is desc-some ("ii.") and then paragraph 4.
		GetNT("Paragraph-range").AddProduction(prod);

		prod = CreateProduction(fnGetElement("desc-all-from-Paragraph"), fnGetElement("Paragraph-asc"));
		// A paragraph range written with the full prefix may go down to a statement. Example:
		// "3.5.ii.4.b" is desc-all ("3.5.ii."), paragraph 4, then X-Y-separator and Statement-asc
		// "b".
		GetNT("Paragraph-range").AddProduction(prod);

		/* *** "Proposition" symbols *** */

		// next-Proposition
		prod = CreateProduction(fnGetElement("anchored-range"));
		GetNT("next-Proposition").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Proposition-range"));
		GetNT("next-Proposition").AddProduction(prod);

		// more-Proposition-ending (optional-used-only-in-closing)
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Proposition").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Proposition-ending").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
		GetNT("more-Proposition-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("more-Proposition-ending").AsOptional(GrammarParsingResult.Empty));
		GetNT("Proposition-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Proposition-ending-cont"));
		GetNT("Proposition-default-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Paragraph-ending-asc"));
		GetNT("Proposition-default-ending-cont").AddProduction(prod);

		// desc-some-from-Proposition-ending
		prod = CreateProduction(fnGetElement("end-Verse-default"), fnGetElement("X-Y-separator"));
		// The partial prefix at proposition level is just a verse and a separator. The full prefix
		// below needs the chapter as well.
		GetNT("desc-some-from-Proposition-ending").AddProduction(prod);

		// desc-all-from-Proposition-ending
		prod = CreateProduction(fnGetElement("desc-from-Verse-ending"), fnGetElement("end-Verse-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-all-from-Proposition-ending").AddProduction(prod);

		// desc-from-Proposition-ending
		prod = CreateProduction(fnGetElement("desc-from-Verse-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Verse-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-from-Proposition-ending").AddProduction(prod);

		// Proposition-ending-asc
		prod = CreateProduction(fnGetElement("end-Proposition-default"), fnGetElement("Proposition-default-ending-cont"));
		GetNT("Proposition-ending-asc").AddProduction(prod);

		// Proposition-ending
		prod = CreateProduction(fnGetElement("anchored-ending"));
		GetNT("Proposition-ending").AddProduction(prod);

		// Same split as at paragraph level: a partial prefix closes at proposition depth, while a
		// full prefix from chapter may step down to a paragraph through Proposition-ending-asc.
		prod = CreateProduction(fnGetElement("desc-some-from-Proposition-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Proposition-default"), fnGetElement("more-Proposition-ending").AsOptional(GrammarParsingResult.Empty));
		GetNT("Proposition-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("desc-all-from-Proposition-ending"), fnGetElement("Proposition-ending-asc"));
		GetNT("Proposition-ending").AddProduction(prod);

		// more-Proposition (optional-used-in-cont)
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Proposition").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Proposition").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
		GetNT("more-Proposition").AddProduction(prod);

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Proposition-ending"));
		GetNT("more-Proposition").AddProduction(prod);

		// Proposition-cont
		prod = CreateProduction(fnGetElement("more-Proposition").AsOptional(GrammarParsingResult.Empty));
		GetNT("Proposition-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Proposition-cont"));
		GetNT("Proposition-default-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Paragraph-asc"));
		// Step down from a start proposition into a paragraph through Paragraph-asc, which can in
		// turn step down to a statement.
		GetNT("Proposition-default-cont").AddProduction(prod);

		// desc-some-from-Proposition
		prod = CreateProduction(fnGetElement("start-Verse-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-some-from-Proposition").AddProduction(prod);

		// desc-all-from-Proposition
		prod = CreateProduction(fnGetElement("desc-from-Verse"), fnGetElement("start-Verse-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-all-from-Proposition").AddProduction(prod);

		// desc-from-Proposition
		prod = CreateProduction(fnGetElement("desc-from-Verse").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Verse-default"), fnGetElement("X-Y-separator"));
		GetNT("desc-from-Proposition").AddProduction(prod);

		// Proposition-asc
		prod = CreateProduction(fnGetElement("start-Proposition-default"), fnGetElement("Proposition-default-cont"));
		GetNT("Proposition-asc").AddProduction(prod);

		// Proposition-range
		prod = CreateProduction(fnGetElement("desc-some-from-Proposition").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Proposition-default"), fnGetElement("more-Proposition").AsOptional(GrammarParsingResult.Empty));
		GetNT("Proposition-range").AddProduction(prod);

		prod = CreateProduction(fnGetElement("desc-all-from-Proposition"), fnGetElement("Proposition-asc"));
		GetNT("Proposition-range").AddProduction(prod);

		/* *** "Verse" symbols *** */

		// next-Verse
		prod = CreateProduction(fnGetElement("anchored-range"));
		GetNT("next-Verse").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Verse-range"));
		GetNT("next-Verse").AddProduction(prod);

		// more-Verse-ending (optional-used-only-in-closing)
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Verse").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Verse-ending").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
		GetNT("more-Verse-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("more-Verse-ending").AsOptional(GrammarParsingResult.Empty));
		GetNT("Verse-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Verse-ending-cont"));
		GetNT("Verse-default-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Proposition-ending-asc"));
		GetNT("Verse-default-ending-cont").AddProduction(prod);

		// desc-from-Verse-ending
		prod = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("X-Y-separator"));
		// The only higher value a verse can carry is the chapter, followed by a separator.
		GetNT("desc-from-Verse-ending").AddProduction(prod);

		// Verse-ending-asc
		prod = CreateProduction(fnGetElement("end-Verse-default"), fnGetElement("Verse-default-ending-cont"));
		GetNT("Verse-ending-asc").AddProduction(prod);

		// Verse-ending
		prod = CreateProduction(fnGetElement("anchored-ending"));
		GetNT("Verse-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("end-Verse-default"), fnGetElement("more-Verse-ending").AsOptional(GrammarParsingResult.Empty));
		// A bare closing verse can be followed only by a list or nothing. A chapter-prefixed one
		// (next alternative) may step down through Verse-ending-asc.
		GetNT("Verse-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("desc-from-Verse-ending"), fnGetElement("Verse-ending-asc"));
		GetNT("Verse-ending").AddProduction(prod);

		// more-Verse (optional-used-in-cont)
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Verse").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Verse").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
		GetNT("more-Verse").AddProduction(prod);

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Verse-ending"));
		GetNT("more-Verse").AddProduction(prod);

		// Verse-cont
		prod = CreateProduction(fnGetElement("more-Verse").AsOptional(GrammarParsingResult.Empty));
		GetNT("Verse-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Verse-cont"));
		GetNT("Verse-default-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Proposition-asc"));
		GetNT("Verse-default-cont").AddProduction(prod);

		// desc-from-Verse
		prod = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("X-Y-separator"));
		// Prefix for a start verse: a chapter number and a separator.
		GetNT("desc-from-Verse").AddProduction(prod);

		// Verse-asc
		prod = CreateProduction(fnGetElement("start-Verse-default"), fnGetElement("Verse-default-cont"));
		GetNT("Verse-asc").AddProduction(prod);

		prod = CreateProduction(fnGetElement("start-Verse-default"), fnGetElement("more-Verse").AsOptional(GrammarParsingResult.Empty));
		// A bare verse with an optional continuation. Example: "5-7" is start verse 5, then
		// more-Verse with a dash and Verse-ending 7.
		GetNT("Verse-range").AddProduction(prod);

		prod = CreateProduction(fnGetElement("desc-from-Verse"), fnGetElement("Verse-asc"));
		// A chapter-prefixed verse that may step down. Example: "3:5" is desc-from-Verse ("3:")
		// followed by Verse-asc starting at 5.
		GetNT("Verse-range").AddProduction(prod);
		/* *** "Chapter" symbols *** */

		// next-Chapter
		prod = CreateProduction(fnGetElement("anchored-range"));
		// Chapter is the top numeric level, so it has no desc- prefixes. Chapter-range and
		// Chapter-ending are just their -asc forms.
		GetNT("next-Chapter").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Chapter-range"));
		GetNT("next-Chapter").AddProduction(prod);

		// more-Chapter-ending (optional-used-only-in-closing)
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Chapter-ending").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
		GetNT("more-Chapter-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
		GetNT("Chapter-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Chapter-ending-cont"));
		GetNT("Chapter-default-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-ending-asc"));
		// From a closing chapter the ending may step down into a verse ending, and through that
		// into the lower levels.
		GetNT("Chapter-default-ending-cont").AddProduction(prod);

		// Chapter-ending-asc
		prod = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
		GetNT("Chapter-ending-asc").AddProduction(prod);

		// Chapter-ending
		prod = CreateProduction(fnGetElement("Chapter-ending-asc"));
		GetNT("Chapter-ending").AddProduction(prod);

		// Outside Strict parsing, a start chapter may be followed by a list of further chapters or
		// anchored ranges.
		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Chapter").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
		GetNT("more-Chapter").AddProduction(prod);

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
		GetNT("more-Chapter").AddProduction(prod);

		// Chapter-cont
		prod = CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
		GetNT("Chapter-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Chapter-cont"));
		GetNT("Chapter-default-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-asc"));
		// Step down from a start chapter into Verse-asc.
		GetNT("Chapter-default-cont").AddProduction(prod);

		// Chapter-asc
		prod = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
		GetNT("Chapter-asc").AddProduction(prod);

		// Chapter-range
		prod = CreateProduction(fnGetElement("Chapter-asc"));
		GetNT("Chapter-range").AddProduction(prod);

		/* *** "Tractate" symbols *** */

		// next-Tractate
		prod = CreateProduction(fnGetElement("anchored-range"));
		// next-Tractate has only the anchored-range alternative. Tractate-range is reached through
		// it, by way of internal-anchored-range.
		GetNT("next-Tractate").AddProduction(prod);

		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Tractate-ending").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
		GetNT("more-Tractate-ending").AddProduction(prod);

		prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Tractate-ending").AsOptional(GrammarParsingResult.Empty));
		// Uses the overload that takes the parse type and can return null. The continuation symbol
		// is left without this production when it does.
		if (prod != null) {
			GetNT("Tractate-ending-cont").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("Tractate-ending-cont"));
		GetNT("Tractate-default-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Chapter-ending-asc"));
		// A tractate title is followed by whitespace or comma-ws and then a chapter ending, so a
		// closing tractate reference can reach any numeric depth.
		GetNT("Tractate-default-ending-cont").AddProduction(prod);

		// Tractate-ending-asc
		prod = CreateProduction(fnGetElement("end-Tractate-default"), fnGetElement("Tractate-default-ending-cont"));
		GetNT("Tractate-ending-asc").AddProduction(prod);

		// Tractate-ending
		prod = CreateProduction(fnGetElement("Tractate-ending-asc"));
		GetNT("Tractate-ending").AddProduction(prod);

		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Tractate").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
		// After a start tractate, a dash can lead only to an anchored ending. Tractate-ending is
		// reachable that way through internal-anchored-ending.
		GetNT("more-Tractate").AddProduction(prod);

		prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Tractate").AsOptional(GrammarParsingResult.Empty));
		// Same parse-type-aware overload and null check as Tractate-ending-cont.
		if (prod != null) {
			GetNT("Tractate-cont").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("Tractate-cont"));
		GetNT("Tractate-default-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Chapter-asc"));
		// A tractate title followed by a chapter. Example: "<title> 2:3" is the tractate table
		// match, whitespace, then Chapter-asc with verse 3 below it.
		GetNT("Tractate-default-cont").AddProduction(prod);

		// Tractate-asc
		prod = CreateProduction(fnGetElement("start-Tractate-default"), fnGetElement("Tractate-default-cont"));
		GetNT("Tractate-asc").AddProduction(prod);

		// Tractate-range
		prod = CreateProduction(fnGetElement("Tractate-asc"));
		GetNT("Tractate-range").AddProduction(prod);

		/* *** "Division" symbols *** */

		// next-Division
		prod = CreateProduction(fnGetElement("anchored-range"));
		// Divisions follow the same list and dash shape as tractates. Their default continuations
		// have no step-down alternative, so a division title cannot be followed directly by a
		// chapter.
		GetNT("next-Division").AddProduction(prod);

		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Division-ending").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
		GetNT("more-Division-ending").AddProduction(prod);

		prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Division-ending").AsOptional(GrammarParsingResult.Empty));
		// Parse-type-aware overload. When it returns null, Division-ending-cont gets no production
		// from this call.
		if (prod != null) {
			GetNT("Division-ending-cont").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("Division-ending-cont"));
		GetNT("Division-default-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("end-Division-default"), fnGetElement("Division-default-ending-cont"));
		// A closing division is the title match and its continuation only.
		GetNT("Division-ending-asc").AddProduction(prod);

		// Division-ending
		prod = CreateProduction(fnGetElement("Division-ending-asc"));
		GetNT("Division-ending").AddProduction(prod);

		if (parseType != ParseType.Strict) {
			prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext));
			GetNT("more-Division").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
		GetNT("more-Division").AddProduction(prod);

		prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Division").AsOptional(GrammarParsingResult.Empty));
		// Same parse-type-aware overload and null check for the start-side continuation.
		if (prod != null) {
			GetNT("Division-cont").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("Division-cont"));
		GetNT("Division-default-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("start-Division-default"), fnGetElement("Division-default-cont"));
		// A start division is the title match and its continuation only.
		GetNT("Division-asc").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Division-asc"));
		GetNT("Division-range").AddProduction(prod);

		/* *** "Work" symbols *** */

		prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Tractate-ending-asc"));
		// A work title must be followed by a tractate or division. The work itself sets no field,
		// so the reference is carried by the parts after it.
		GetNT("Work-default-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Division-ending-asc"));
		GetNT("Work-default-ending-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Work-default"), fnGetElement("Work-default-ending-cont"));
		GetNT("Work-ending-asc").AddProduction(prod);

		// Work-ending
		prod = CreateProduction(fnGetElement("Work-ending-asc"));
		GetNT("Work-ending").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Tractate-asc"));
		GetNT("Work-default-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Division-asc"));
		GetNT("Work-default-cont").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Work-default"), fnGetElement("Work-default-cont"));
		// Start-side work reference: the work title, a word separator, then a tractate or division
		// range with its lower levels.
		GetNT("Work-asc").AddProduction(prod);

		// Work-range
		prod = CreateProduction(fnGetElement("Work-asc"));
		GetNT("Work-range").AddProduction(prod);

		/* *** Initial Rules *** */

		prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Tractate-range"));
		if (prod != null) {
			// Detection tries a tractate range, a division range, or a work-anchored range. The
			// first two use the parse-type-aware overload with the constants 80 and 80 and are
			// left out when it returns null.
			GetNT("detect").AddProduction(prod);
		}

		prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Division-range"));
		if (prod != null) {
			GetNT("detect").AddProduction(prod);
		}

		prod = CreateProduction(fnGetElement("external-anchored-range"));
		GetNT("detect").AddProduction(prod);

		prod = CreateProduction(fnGetElement("detect"));
		// parse-none falls back to detection, so it accepts whatever detect accepts.
		GetNT("parse-none").AddProduction(prod);

		prod = CreateProduction(fnGetElement("external-anchored-range"));
		// parse-data-type accepts references that start at a work, tractate or division title.
		GetNT("parse-data-type").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Tractate-range"));
		GetNT("parse-data-type").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Division-range"));
		GetNT("parse-data-type").AddProduction(prod);

		prod = CreateProduction(fnGetElement("external-anchored-range"));
		// Anchors build up level by level: level 0 has work and division ranges, and from level 1
		// upward tractate ranges are added too. No bare numeric range is ever added to an anchors
		// symbol.
		GetNT("parse-level0-anchors").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Division-range"));
		GetNT("parse-level0-anchors").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level0-anchors"));
		GetNT("parse-level0").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level0-anchors"));
		GetNT("parse-level1-anchors").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Tractate-range"));
		GetNT("parse-level1-anchors").AddProduction(prod);


		prod = CreateProduction(fnGetElement("parse-level1-anchors"));
		GetNT("parse-level1").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level1-anchors"));
		GetNT("parse-level2-anchors").AddProduction(prod);


		prod = CreateProduction(fnGetElement("parse-level2-anchors"));
		GetNT("parse-level2").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level2-anchors"));
		GetNT("parse-level3-anchors").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level3-anchors"));
		GetNT("parse-level3").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Chapter-range"));
		// From level 3 on, each parse-levelN also accepts the bare range that starts at that
		// level: Chapter, then Verse, Proposition, Paragraph and Statement.
		GetNT("parse-level3").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level3-anchors"));
		GetNT("parse-level4-anchors").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level4-anchors"));
		GetNT("parse-level4").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Verse-range"));
		// Because Chapter-range is not in the anchors, parse-level4 accepts the anchors or a bare
		// verse range, but not a bare chapter range.
		GetNT("parse-level4").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level4-anchors"));
		GetNT("parse-level5-anchors").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level5-anchors"));
		GetNT("parse-level5").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Proposition-range"));
		GetNT("parse-level5").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level5-anchors"));
		GetNT("parse-level6-anchors").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level6-anchors"));
		GetNT("parse-level6").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Paragraph-range"));
		GetNT("parse-level6").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level6-anchors"));
		GetNT("parse-level7-anchors").AddProduction(prod);

		prod = CreateProduction(fnGetElement("parse-level7-anchors"));
		GetNT("parse-level7").AddProduction(prod);

		prod = CreateProduction(fnGetElement("Statement-range"));
		// parse-level7 accepts the anchors or a bare statement range. The bare range can still
		// carry the full chain of higher numbers through its desc- prefixes.
		GetNT("parse-level7").AddProduction(prod);

		// The dictionary holds every symbol created above, including nonterminals created only
		// because their names were referenced.
		return dictElements;
	}
}
}
