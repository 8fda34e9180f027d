/*
 * Builds a grammar that reads references to a canon, optionally followed by a second number and a
 * third, and stores the parsed values in three start fields and three end fields. GenerateGrammar
 * fills a dictionary of named grammar elements for one culture and parse type. Terminals come
 * first: whitespace, number forms and elements built by ValuesFromTitleTable. Nonterminals then
 * combine them into single points, ranges and lists. Top-level groups such as parse-none,
 * parse-data-type and parse-level0 to parse-level3 decide which of these forms each parse type
 * accepts. DeterminePointRenderCase adds a suffix for two-value points whose first value is in
 * s_noSection.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

#endregion

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// The data type for the Code of Canons of the Eastern Churches.
	/// </summary>
	public sealed class CodeOfCanonsOfTheEasternChurchesDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Canon numbers whose two-value points get the extra "number" render case in
		/// DeterminePointRenderCase. A HashSet gives a constant-time Contains check. Only the first
		/// value of a point is compared against it, so adding or removing an entry changes
		/// rendering for every two-value point of that canon.
		/// </summary>
		private static readonly HashSet<int> s_noSection =
			new HashSet<int>
			{
				6,
				80,
				128,
				159,
				180,
				220,
				221,
				223,
				230,
				254,
				266,
				286,
				363,
				383,
				394,
				450,
				464,
				527,
				534,
				591,
				647,
				729,
				763,
				781,
				789,
				814,
				818,
				857,
				918,
				924,
				928,
				939,
				1025,
				1030,
				1037,
				1079,
				1098,
				1154,
				1171,
				1172,
				1187,
				1194,
				1199,
				1253,
				1274,
				1294,
				1310,
				1322,
				1335,
				1359,
				1360,
				1390,
				1394,
				1542
			};

		/// <summary>
		/// Determines the render case for the provided point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>The render case.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// The base class picks the render case first; this override can only append to that
			// string, never replace it.
			string strCase = base.DeterminePointRenderCase(point);

			// if canon number with no section number
			if (point.Values.Count == 2 &&
				s_noSection.Contains(point.Values[0]))
				strCase += "number";

			// Example: a point with values [6, 2] has Count 2 and 6 is in s_noSection, so "number"
			// is appended to the base case. The points [6, 2, 1] and [7, 2] return the base case
			// unchanged, the first because it has three values and the second because 7 is not in
			// the set.
			return strCase;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CodeOfCanonsOfTheEasternChurchesDataType"/> class.
		/// </summary>
		/// <param name="strName">The name.</param>
		public CodeOfCanonsOfTheEasternChurchesDataType(string strName)
			: base(strName)
		{
		}

		// the start hierarchy for this DataType
		protected override string[] StartHierarchy { get { return new[] { "start-field1", "start-field2", "start-field3"}; } }

		// the end hierarchy for this DataType
		protected override string[] EndHierarchy { get { return new[] { "end-field1", "end-field2", "end-field3" }; } }

		/// <summary>
		/// Creates the specified <see cref="DataType" />.
		/// </summary>
		/// <param name="dtm">The data type manager.</param>
		/// <param name="strName">The name of the data type.</param>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// The dtm argument is not read here; the instance depends only on strName.
			var dataType = new CodeOfCanonsOfTheEasternChurchesDataType(strName);
			// Initialize runs before the instance is handed out, so callers of Create never see an
			// uninitialized data type.
			dataType.Initialize();
			return dataType;
		}

		/// <summary>
		/// Generates the grammar for this DataType.
		/// </summary>
		/// <param name="culture">The culture.</param>
		/// <param name="parseType">The parse type.</param>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// create dictionary of terminals and comply with pattern of create only if it doesn't exist yet
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Returns the element already stored under a name, or creates and stores an empty
			// NonTerminal for it. Because of this, a name can be referenced before its productions
			// are added, and every later lookup of that name returns the same object. Productions
			// added afterwards are therefore seen by every rule that referenced it earlier.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// The "as" cast yields null for entries that are not NonTerminal instances, so this
			// helper is called only for names that are nonterminals.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			#region Define Terminal Elements

			// Terminals are added with Add before any lookup of the same name. If fnGetElement ran
			// first, it would already have stored a NonTerminal under that name, and
			// Dictionary.Add would throw on the duplicate key.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches a number written with a thousands comma: one or two digits, a comma matched
			// through MatchString for the culture and parse type, then three digits. The Original
			// texts of all three parts are concatenated to form the result's original string.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
						nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
							list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
										{
											// list[1] is the comma and is skipped in the value.
											// For example, "1,234" gives 1 * 1000 + 234 = 1234.
											NumberStyle = NumberStyle.Arabic,
											NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
										},
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
								str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")),
							MatchString(",", culture, parseType),
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
								str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))))));
			// Each of these four elements comes from ValuesFromTitleTable, keyed by a table name
			// and a value key. The *Word-default and Title-default nonterminals below wrap them,
			// so they act as anchors in front of a number.
			dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));
			dictElements.Add("canon-table", ValuesFromTitleTable(culture, parseType, "canon-table", "canon"));
			dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
			dictElements.Add("number-table", ValuesFromTitleTable(culture, parseType, "number-table", "number"));

			#endregion // Define Terminal Elements

			#region Define Non-Terminal Elements

			#region NT: Dash

			// A dash is any Unicode dash punctuation character, matched by the regex class \p{Pd},
			// with optional whitespace on either side. So "12-15" and "12 – 15" both fit.
			fnGetNonTerminal("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex("\\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			#endregion // NT: Dash

			#region NT: Period

			// The period and the colon below have the same shape as the dash: optional whitespace,
			// the punctuation mark, then optional whitespace. Either can sit tightly between two
			// numbers, as in "12.3" or "12:3".
			fnGetNonTerminal("period").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			#endregion // NT: Period

			#region NT: Colon

			fnGetNonTerminal("colon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			#endregion // NT: Colon

			#region NT: SemicolonWs

			// Unlike period and colon, semicolon-ws and comma-ws require whitespace after the
			// mark. "3, 4" matches comma-ws but "3,4" does not.
			fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")));

			#endregion // NT: SemicolonWs

			#region NT: CommaWs

			fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")));

			#endregion // NT: CommaWs

			#region NT: Optional-Ws

			// May match nothing at all; it is used where a word and the number after it can be
			// written together or apart.
			fnGetNonTerminal("optional-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			#endregion // Optional-Ws

			#region NT: NumberWord-default

			// The number word carries no numeric value of its own; only the arabic-number rules
			// below assign fields.
			fnGetNonTerminal("NumberWord-default").AddProduction(CreateProduction(
				fnGetElement("number-table")));

			#endregion // NT: NumberWord-default

			#region NT: end-NoSectionNumber-default

			// The arabic number after an end-point prefix is stored in end-field2, the same field
			// that end-Section-default uses. The second level holds either a number that has no
			// section or a section, and both go to field2.
			fnGetNonTerminal("end-NoSectionNumber-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

			#endregion // NT: end-NoSectionNumber-default

			#region NT: start-NoSectionNumber-default

			fnGetNonTerminal("start-NoSectionNumber-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

			#endregion // NT: start-NoSectionNumber-default

			#region NT: end-Number-default

			// The third level goes to end-field3, and start-Number-default below writes
			// start-field3.
			fnGetNonTerminal("end-Number-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));

			#endregion // NT: end-Number-default

			#region NT: start-Number-default

			fnGetNonTerminal("start-Number-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

			#endregion // NT: start-Number-default

			#region NT: end-Section-default

			// The section and the no-section number share field2, so for a given point only one of
			// them is filled.
			fnGetNonTerminal("end-Section-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

			#endregion // NT: end-Section-default

			#region NT: start-Section-default

			fnGetNonTerminal("start-Section-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

			#endregion // NT: start-Section-default

			#region NT: SectionWord-default

			fnGetNonTerminal("SectionWord-default").AddProduction(CreateProduction(
				fnGetElement("section-table")));

			#endregion // NT: SectionWord-default

			#region NT: end-Canon-default

			// The canon is the top level and is written to field1, matching the first entry of
			// StartHierarchy and EndHierarchy.
			fnGetNonTerminal("end-Canon-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));

			#endregion // NT: end-Canon-default

			#region NT: start-Canon-default

			fnGetNonTerminal("start-Canon-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));

			#endregion // NT: start-Canon-default

			#region NT: CanonWord-default

			fnGetNonTerminal("CanonWord-default").AddProduction(CreateProduction(
				fnGetElement("canon-table")));

			#endregion // NT: CanonWord-default

			#region NT: Title-default

			fnGetNonTerminal("Title-default").AddProduction(CreateProduction(
				fnGetElement("title-table")));

			#endregion // NT: Title-default

			#region NT: list-separator

			// Items in a list may be separated by a semicolon or a comma, each followed by
			// required whitespace.
			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			#endregion // NT: list-separator

			#region NT: range-separator

			// Only a dash separates the two ends of a range.
			fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

			#endregion // NT: range-separator

			#region NT: X-Y-separator

			// The separator between two hierarchy numbers may be whitespace, a colon, a period or
			// a comma with whitespace. For example, "12 3", "12:3", "12.3" and "12, 3" all
			// separate canon 12 from 3.
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			#endregion // NT: X-Y-separator

			#region NT: XWord-Y-separator

			// Between a word anchor and its number, whitespace is optional.
			fnGetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("optional-ws")));

			#endregion // NT: XWord-Y-separator

			#region NT: X-YWord-separator

			// Between a title and the canon after it, the separator is whitespace or a comma with
			// whitespace.
			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			#endregion // NT: X-YWord-separator

			#region NT: internal-anchored-ending

			// possibly incomplete ranges from a point to the end of the field
			fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending")));
			// Internal anchors are the section word and the canon word; the external anchor is the
			// title, added below.
			fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("CanonWord-ending")));

			#endregion // NT: internal-anchored-ending

			#region NT: internal-anchored-range

			// possibly incomplete ranges having a range
			fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));
			fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("CanonWord-range")));

			#endregion // NT: internal-anchored-range

			#region NT: external-anchored-ending

			// possibly incomplete ranges from a point to the end of the field
			fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));

			#endregion // NT: external-anchored-ending

			#region NT: external-anchored-range

			// possibly incomplete ranges having a range
			fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));

			#endregion // NT: external-anchored-range

			#region NT: anchored-ending

			// possibly incomplete ranges from a point to the end of the field
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));

			#endregion // NT: anchored-ending

			#region NT: anchored-range

			// possibly incomplete ranges having a range
			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			#endregion // NT: anchored-range

			#region NT: next-NoSectionNumber

			fnGetNonTerminal("next-NoSectionNumber").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTerminal("next-NoSectionNumber").AddProduction(CreateProduction(fnGetElement("NoSectionNumber-range")));

			#endregion // NT: next-NoSectionNumber

			// List continuations are added only when a parse type is set. Under
			// ParseType.ParseNone, detection does not follow list separators into further items.
			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-NoSectionNumber-ending

				fnGetNonTerminal("more-NoSectionNumber-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-NoSectionNumber").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-NoSectionNumber-ending
			}

			#region NT: NoSectionNumber-ending-cont

			fnGetNonTerminal("more-NoSectionNumber-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("NoSectionNumber-ending-cont").AddProduction(CreateProduction(fnGetElement("more-NoSectionNumber-ending").AsOptional(GrammarParsingResult.Empty)));

			#endregion

			#region NT: NoSectionNumber-default-ending-cont

			// After an end number with no section, the rule either ends, may continue with a list,
			// or takes a number word followed by an ending, with optional whitespace between.
			fnGetNonTerminal("NoSectionNumber-default-ending-cont").AddProduction(CreateProduction(fnGetElement("NoSectionNumber-ending-cont")));
			fnGetNonTerminal("NoSectionNumber-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("NumberWord-ending-asc")));

			#endregion // NT: NoSectionNumber-default-ending-cont

			#region NT: desc-from-NoSectionNumber-ending

			// The higher-level prefix of an end point: an end canon followed by an X-Y separator.
			fnGetNonTerminal("desc-from-NoSectionNumber-ending").AddProduction(CreateProduction(fnGetElement("end-Canon-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-from-NoSectionNumber-ending

			#region NT: NoSectionNumber-ending-asc

			// The ascending part of an ending: the end-field2 number first, then its continuation.
			fnGetNonTerminal("NoSectionNumber-ending-asc").AddProduction(CreateProduction(fnGetElement("end-NoSectionNumber-default"), fnGetElement("NoSectionNumber-default-ending-cont")));

			#endregion // NT: NoSectionNumber-ending-asc

			#region NT: NoSectionNumber-ending

			// There are three endings for a no-section number. The first is an anchored ending.
			// The second is a bare end-field2 value, optionally followed by a list. The third is a
			// full "canon, separator, number" end point, as in the "15:2" of "12:1-15:2".
			fnGetNonTerminal("NoSectionNumber-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
			fnGetNonTerminal("NoSectionNumber-ending").AddProduction(CreateProduction(fnGetElement("end-NoSectionNumber-default"), fnGetElement("more-NoSectionNumber-ending").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("NoSectionNumber-ending").AddProduction(CreateProduction(fnGetElement("desc-from-NoSectionNumber-ending"), fnGetElement("NoSectionNumber-ending-asc")));

			#endregion

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-NoSectionNumber

				fnGetNonTerminal("more-NoSectionNumber").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-NoSectionNumber").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-NoSectionNumber
			}

			#region NT: more-NoSectionNumber

			// A no-section start may be followed by a range to an anchored ending, a no-section
			// ending or a section ending. This allows ranges between points whose second level
			// differs.
			fnGetNonTerminal("more-NoSectionNumber").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			fnGetNonTerminal("more-NoSectionNumber").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("NoSectionNumber-ending")));
			fnGetNonTerminal("more-NoSectionNumber").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Section-ending")));

			#endregion // NT: more-NoSectionNumber

			#region NT: NoSectionNumber-cont

			// Lets a no-section start stand alone when nothing follows it.
			fnGetNonTerminal("NoSectionNumber-cont").AddProduction(CreateProduction(fnGetElement("more-NoSectionNumber").AsOptional(GrammarParsingResult.Empty)));

			#endregion // NT: NoSectionNumber-cont

			#region NT: NoSectionNumber-default-cont

			fnGetNonTerminal("NoSectionNumber-default-cont").AddProduction(CreateProduction(fnGetElement("NoSectionNumber-cont")));
			// The second alternative lets a number word follow the no-section number directly,
			// with optional whitespace between.
			fnGetNonTerminal("NoSectionNumber-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("NumberWord-asc")));

			#endregion // NT: NoSectionNumber-default-cont

			#region NT: desc-from-NoSectionNumber

			// The start-side prefix: a start canon and an X-Y separator, written to start-field1.
			fnGetNonTerminal("desc-from-NoSectionNumber").AddProduction(CreateProduction(fnGetElement("start-Canon-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-from-NoSectionNumber

			#region NT: NoSectionNumber-asc

			fnGetNonTerminal("NoSectionNumber-asc").AddProduction(CreateProduction(fnGetElement("start-NoSectionNumber-default"), fnGetElement("NoSectionNumber-default-cont")));

			#endregion // NT: NoSectionNumber-asc

			#region NT: NoSectionNumber-range

			// The first alternative is a bare start-field2 value with an optional range or list.
			// The second has a canon prefix before it, so "12:3" sets start-field1 = 12 and
			// start-field2 = 3.
			fnGetNonTerminal("NoSectionNumber-range").AddProduction(CreateProduction(fnGetElement("start-NoSectionNumber-default"), fnGetElement("more-NoSectionNumber").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("NoSectionNumber-range").AddProduction(CreateProduction(fnGetElement("desc-from-NoSectionNumber"), fnGetElement("NoSectionNumber-asc")));

			#endregion // NT: NoSectionNumber-range

			#region NT: next-NumberWord

			// Items after a number-word range in a list are either anchored ranges or further
			// number-word ranges.
			fnGetNonTerminal("next-NumberWord").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTerminal("next-NumberWord").AddProduction(CreateProduction(fnGetElement("NumberWord-range")));

			#endregion // next-NumberWord

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-NumberWord-ending

				// As above, list continuation here exists only when parseType is not ParseNone.
				fnGetNonTerminal("more-NumberWord-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-NumberWord").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-NumberWord-ending
			}

			#region NT: NumberWord-ending-cont

			fnGetNonTerminal("more-NumberWord-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("NumberWord-ending-cont").AddProduction(CreateProduction(fnGetElement("more-NumberWord-ending").AsOptional(GrammarParsingResult.Empty)));

			#endregion

			#region NT: NumberWord-default-ending-cont

			fnGetNonTerminal("NumberWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("NumberWord-ending-cont")));

			#endregion // NT: NumberWord-default-ending-cont

			#region NT: desc-from-NumberWord-ending

			// The number before the word may be a no-section end number or a third-level end
			// number. Each may carry its own optional higher-level prefix, so a word ending can
			// follow a full end point.
			fnGetNonTerminal("desc-from-NumberWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-NoSectionNumber-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-NoSectionNumber-default"), fnGetElement("XWord-Y-separator")));
			fnGetNonTerminal("desc-from-NumberWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Number-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Number-default"), fnGetElement("XWord-Y-separator")));

			#endregion // NT: desc-from-NumberWord-ending

			#region NT: NumberWord-ending-asc

			// A number-word ending is the word followed by its optional list continuation.
			fnGetNonTerminal("NumberWord-ending-asc").AddProduction(CreateProduction(fnGetElement("NumberWord-default"), fnGetElement("NumberWord-default-ending-cont")));

			#endregion // NT: NumberWord-ending-asc

			#region NT: NumberWord-ending

			fnGetNonTerminal("NumberWord-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
			// The descending prefix is optional, so a bare number word can also end a range.
			fnGetNonTerminal("NumberWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-NumberWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("NumberWord-ending-asc")));

			#endregion

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-NumberWord

				fnGetNonTerminal("more-NumberWord").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-NumberWord").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-NumberWord
			}

			#region NT: more-NumberWord

			// A number-word start may run by dash to an anchored ending or to another number-word
			// ending.
			fnGetNonTerminal("more-NumberWord").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			fnGetNonTerminal("more-NumberWord").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("NumberWord-ending")));

			#endregion // NT: more-NumberWord

			#region NT: NumberWord-cont

			fnGetNonTerminal("NumberWord-cont").AddProduction(CreateProduction(fnGetElement("more-NumberWord").AsOptional(GrammarParsingResult.Empty)));

			#endregion // NT: NumberWord-cont

			#region NT: NumberWord-default-cont

			fnGetNonTerminal("NumberWord-default-cont").AddProduction(CreateProduction(fnGetElement("NumberWord-cont")));

			#endregion // NT: NumberWord-default-cont

			#region NT: desc-from-NumberWord

			// The number-word start mirrors the ending: a no-section or third-level start number,
			// each with an optional higher prefix, then optional whitespace.
			fnGetNonTerminal("desc-from-NumberWord").AddProduction(CreateProduction(fnGetElement("desc-from-NoSectionNumber").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-NoSectionNumber-default"), fnGetElement("XWord-Y-separator")));
			fnGetNonTerminal("desc-from-NumberWord").AddProduction(CreateProduction(fnGetElement("desc-from-Number").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Number-default"), fnGetElement("XWord-Y-separator")));

			#endregion // NT: desc-from-NumberWord

			#region NT: NumberWord-asc

			fnGetNonTerminal("NumberWord-asc").AddProduction(CreateProduction(fnGetElement("NumberWord-default"), fnGetElement("NumberWord-default-cont")));

			#endregion // NT: NumberWord-asc

			#region NT: NumberWord-range

			// With the optional prefix absent, the range begins directly at the number word.
			fnGetNonTerminal("NumberWord-range").AddProduction(CreateProduction(fnGetElement("desc-from-NumberWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("NumberWord-asc")));

			#endregion // NT: NumberWord-range

			#region NT: next-Number

			// A list item after a third-level number is either an anchored range or another
			// Number-range.
			fnGetNonTerminal("next-Number").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTerminal("next-Number").AddProduction(CreateProduction(fnGetElement("Number-range")));

			#endregion // next-Number

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-Number-ending

				fnGetNonTerminal("more-Number-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Number").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-Number-ending
			}

			#region NT: Number-ending-cont

			fnGetNonTerminal("more-Number-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Number-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Number-ending").AsOptional(GrammarParsingResult.Empty)));

			#endregion

			#region NT: Number-default-ending-cont

			fnGetNonTerminal("Number-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Number-ending-cont")));
			fnGetNonTerminal("Number-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("NumberWord-ending-asc")));

			#endregion // NT: Number-default-ending-cont

			#region NT: desc-some-from-Number-ending

			// The short prefix for a third-level end: only an end section and a separator, with no
			// canon. For example, the "3.6" in "12:3.4-3.6" sets end-field2 = 3 and end-field3 =
			// 6.
			fnGetNonTerminal("desc-some-from-Number-ending").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-some-from-Number-ending

			#region NT: desc-all-from-Number-ending

			// The full prefix: an end canon, then a section, then a separator, so the end names
			// all three levels.
			fnGetNonTerminal("desc-all-from-Number-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Section-ending"), fnGetElement("end-Section-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-all-from-Number-ending

			#region NT: desc-from-Number-ending

			// Same as desc-all-from-Number-ending but with the canon part optional. It is used by
			// the NumberWord endings.
			fnGetNonTerminal("desc-from-Number-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Section-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Section-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-from-Number-ending

			#region NT: Number-ending-asc

			fnGetNonTerminal("Number-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Number-default"), fnGetElement("Number-default-ending-cont")));

			#endregion // NT: Number-ending-asc

			#region NT: Number-ending

			fnGetNonTerminal("Number-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
			// The second alternative allows a bare third-level end such as the "6" in "12:3.4-6",
			// or one with a section prefix. Either may be followed by a list.
			fnGetNonTerminal("Number-ending").AddProduction(CreateProduction(fnGetElement("desc-some-from-Number-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Number-default"), fnGetElement("more-Number-ending").AsOptional(GrammarParsingResult.Empty)));
			// The third alternative sets every end field and then allows the ascending
			// continuation, including a trailing number word.
			fnGetNonTerminal("Number-ending").AddProduction(CreateProduction(fnGetElement("desc-all-from-Number-ending"), fnGetElement("Number-ending-asc")));

			#endregion

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-Number

				fnGetNonTerminal("more-Number").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Number").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-Number
			}

			#region NT: more-Number

			// A third-level start may run by dash to an anchored ending or to a third-level ending
			// of any of the shapes above.
			fnGetNonTerminal("more-Number").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			fnGetNonTerminal("more-Number").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Number-ending")));

			#endregion // NT: more-Number

			#region NT: Number-cont

			fnGetNonTerminal("Number-cont").AddProduction(CreateProduction(fnGetElement("more-Number").AsOptional(GrammarParsingResult.Empty)));

			#endregion // NT: Number-cont

			#region NT: Number-default-cont

			fnGetNonTerminal("Number-default-cont").AddProduction(CreateProduction(fnGetElement("Number-cont")));
			// A number word may follow the third-level start directly, with optional whitespace
			// between.
			fnGetNonTerminal("Number-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("NumberWord-asc")));

			#endregion // NT: Number-default-cont

			#region NT: desc-some-from-Number

			// The start-side counterparts of the ending prefixes: a section alone, or a canon plus
			// a section.
			fnGetNonTerminal("desc-some-from-Number").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-some-from-Number

			#region NT: desc-all-from-Number

			// The full start prefix requires the canon, whereas desc-from-Number below makes it
			// optional.
			fnGetNonTerminal("desc-all-from-Number").AddProduction(CreateProduction(fnGetElement("desc-from-Section"), fnGetElement("start-Section-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-all-from-Number

			#region NT: desc-from-Number

			fnGetNonTerminal("desc-from-Number").AddProduction(CreateProduction(fnGetElement("desc-from-Section").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Section-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-from-Number

			#region NT: Number-asc

			fnGetNonTerminal("Number-asc").AddProduction(CreateProduction(fnGetElement("start-Number-default"), fnGetElement("Number-default-cont")));

			#endregion // NT: Number-asc

			#region NT: Number-range

			// This accepts a third-level start with an optional section prefix, then an optional
			// range or list. It is reached from next-Number and from parse-level3.
			fnGetNonTerminal("Number-range").AddProduction(CreateProduction(fnGetElement("desc-some-from-Number").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Number-default"), fnGetElement("more-Number").AsOptional(GrammarParsingResult.Empty)));
			// Here the full canon and section prefix is followed by the ascending part. For
			// example, "12:3.4" gives start fields 12, 3 and 4.
			fnGetNonTerminal("Number-range").AddProduction(CreateProduction(fnGetElement("desc-all-from-Number"), fnGetElement("Number-asc")));

			#endregion // NT: Number-range

			#region NT: next-Section

			// A list item after a section is either an anchored range or another Section-range.
			fnGetNonTerminal("next-Section").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTerminal("next-Section").AddProduction(CreateProduction(fnGetElement("Section-range")));

			#endregion // next-Section

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-Section-ending

				fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-Section-ending
			}

			#region NT: Section-ending-cont

			fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Section-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)));

			#endregion

			#region NT: Section-default-ending-cont

			fnGetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Section-ending-cont")));
			// After an end section, a separator and a third-level ending may follow, so
			// "12:3-15:2.1" can set all three end fields.
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Number-ending-asc")));

			#endregion // NT: Section-default-ending-cont

			#region NT: desc-from-Section-ending

			fnGetNonTerminal("desc-from-Section-ending").AddProduction(CreateProduction(fnGetElement("end-Canon-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-from-Section-ending

			#region NT: Section-ending-asc

			fnGetNonTerminal("Section-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("Section-default-ending-cont")));

			#endregion // NT: Section-ending-asc

			#region NT: Section-ending

			fnGetNonTerminal("Section-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
			// A bare end section, as the "5" in "12:3-5", sets only end-field2 = 5 and may be
			// followed by a list.
			fnGetNonTerminal("Section-ending").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)));
			// Here an end canon and separator come before the ascending section ending.
			fnGetNonTerminal("Section-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Section-ending"), fnGetElement("Section-ending-asc")));

			#endregion

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-Section

				fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-Section
			}

			#region NT: more-Section

			fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			// A section start may also run to a no-section ending. Both write field2, so "12:3-5"
			// has more than one grammar path.
			fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("NoSectionNumber-ending")));
			fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Section-ending")));

			#endregion // NT: more-Section

			#region NT: Section-cont

			// Section-cont
			fnGetNonTerminal("Section-cont").AddProduction(CreateProduction(fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)));

			#endregion // NT: Section-cont

			#region NT: Section-default-cont

			// Section-default-cont
			fnGetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("Section-cont")));
			// A third number may follow a section start after an X-Y separator, as the 4 in
			// "12:3.4".
			fnGetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Number-asc")));

			#endregion // NT: Section-default-cont

			#region NT: desc-from-Section

			fnGetNonTerminal("desc-from-Section").AddProduction(CreateProduction(fnGetElement("start-Canon-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-from-Section

			#region NT: Section-asc

			// A section start is a start-field2 number followed by its continuation.
			fnGetNonTerminal("Section-asc").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("Section-default-cont")));

			#endregion // NT: Section-asc

			#region NT: Section-range

			// A bare section start is reached through next-Section after a list separator and
			// through parse-level2.
			fnGetNonTerminal("Section-range").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)));
			// The section start may have a start canon and separator before it.
			fnGetNonTerminal("Section-range").AddProduction(CreateProduction(fnGetElement("desc-from-Section"), fnGetElement("Section-asc")));

			#endregion // NT: Section-range

			#region NT: SectionWord-default-ending-cont

			// After the section word, optional whitespace and an ascending section ending are
			// required; the word cannot stand alone.
			fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-ending-asc")));

			#endregion // NT: SectionWord-default-ending-cont

			#region NT: desc-from-SectionWord-ending

			fnGetNonTerminal("desc-from-SectionWord-ending").AddProduction(CreateProduction(fnGetElement("end-Canon-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-from-SectionWord-ending

			#region NT: SectionWord-ending-asc

			fnGetNonTerminal("SectionWord-ending-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-ending-cont")));

			#endregion // NT: SectionWord-ending-asc

			#region NT: SectionWord-ending

			// The canon prefix before the section word is optional, so "12, <section word> 3" and
			// "<section word> 3" both match.
			fnGetNonTerminal("SectionWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-SectionWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("SectionWord-ending-asc")));

			#endregion // NT: SectionWord-ending

			#region NT: SectionWord-default-cont

			// The section word must be followed by a section start, with optional whitespace
			// between.
			fnGetNonTerminal("SectionWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-asc")));

			#endregion // NT: SectionWord-default-cont

			#region NT: desc-from-SectionWord

			fnGetNonTerminal("desc-from-SectionWord").AddProduction(CreateProduction(fnGetElement("start-Canon-default"), fnGetElement("X-Y-separator")));

			#endregion // NT: desc-from-SectionWord

			#region NT: SectionWord-asc

			fnGetNonTerminal("SectionWord-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-cont")));

			#endregion // NT: SectionWord-asc

			#region NT: SectionWord-range

			// This rule is the internal anchored range for sections and is offered directly by
			// parse-level1-anchors.
			fnGetNonTerminal("SectionWord-range").AddProduction(CreateProduction(fnGetElement("desc-from-SectionWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("SectionWord-asc")));

			#endregion // NT: SectionWord-range

			#region NT: next-Canon

			// each of these productions has a core that might not be at the same hierarchy level
			fnGetNonTerminal("next-Canon").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			// A list item after a canon is either an anchored range or another Canon-range.
			fnGetNonTerminal("next-Canon").AddProduction(CreateProduction(fnGetElement("Canon-range")));

			#endregion // next-Canon

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-Canon-ending

				fnGetNonTerminal("more-Canon-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Canon").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-Canon-ending
			}

			#region NT: Canon-ending-cont

			fnGetNonTerminal("more-Canon-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Canon-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Canon-ending").AsOptional(GrammarParsingResult.Empty)));

			#endregion

			#region NT: Canon-default-ending-cont

			fnGetNonTerminal("Canon-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Canon-ending-cont")));
			// After an end canon, the ending may stop, continue as a list, or go on to a
			// no-section, section or section-word ending after an X-Y separator.
			fnGetNonTerminal("Canon-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("NoSectionNumber-ending-asc")));
			fnGetNonTerminal("Canon-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Section-ending-asc")));
			fnGetNonTerminal("Canon-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SectionWord-ending-asc")));

			#endregion // NT: Canon-default-ending-cont

			#region NT: Canon-ending-asc

			// Every canon ending starts with the end-field1 value.
			fnGetNonTerminal("Canon-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Canon-default"), fnGetElement("Canon-default-ending-cont")));

			#endregion // NT: Canon-ending-asc

			#region NT: Canon-ending

			// Canon-ending has a single alternative, so a range ending at canon level always needs
			// an end canon number.
			fnGetNonTerminal("Canon-ending").AddProduction(CreateProduction(fnGetElement("Canon-ending-asc")));

			#endregion

			if (parseType != ParseType.ParseNone)
			{
				#region NT: more-Canon

				fnGetNonTerminal("more-Canon").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Canon").Transform(GrammarParsingResult.AsNext)));

				#endregion // NT: more-Canon
			}

			#region NT: more-Canon

			// A canon start runs by dash either to an anchored ending or to a canon ending. For
			// example, "12-15" gives start-field1 = 12 and end-field1 = 15.
			fnGetNonTerminal("more-Canon").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			fnGetNonTerminal("more-Canon").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Canon-ending")));

			#endregion // NT: more-Canon

			#region NT: Canon-cont

			fnGetNonTerminal("Canon-cont").AddProduction(CreateProduction(fnGetElement("more-Canon").AsOptional(GrammarParsingResult.Empty)));

			#endregion // NT: Canon-cont

			#region NT: Canon-default-cont

			fnGetNonTerminal("Canon-default-cont").AddProduction(CreateProduction(fnGetElement("Canon-cont")));
			// The deeper levels of a canon start: after an X-Y separator, a no-section number, a
			// section or a section word may follow.
			fnGetNonTerminal("Canon-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("NoSectionNumber-asc")));
			fnGetNonTerminal("Canon-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Section-asc")));
			fnGetNonTerminal("Canon-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SectionWord-asc")));

			#endregion // NT: Canon-default-cont

			#region NT: Canon-asc

			// A canon start is the start-field1 number followed by one of the continuations above.
			fnGetNonTerminal("Canon-asc").AddProduction(CreateProduction(fnGetElement("start-Canon-default"), fnGetElement("Canon-default-cont")));

			#endregion // NT: Canon-asc

			#region NT: Canon-range

			// Canon-range is the main bare form: it is offered to parse-data-type, parse-level1
			// and detect, and it is reached through next-Canon.
			fnGetNonTerminal("Canon-range").AddProduction(CreateProduction(fnGetElement("Canon-asc")));

			#endregion // NT: Canon-range

			#region NT: CanonWord-default-ending-cont

			// A canon-word ending is the canon word, optional whitespace, then a full canon
			// ending.
			fnGetNonTerminal("CanonWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Canon-ending-asc")));

			#endregion // NT: CanonWord-default-ending-cont

			#region NT: CanonWord-ending-asc

			fnGetNonTerminal("CanonWord-ending-asc").AddProduction(CreateProduction(fnGetElement("CanonWord-default"), fnGetElement("CanonWord-default-ending-cont")));

			#endregion // NT: CanonWord-ending-asc

			#region NT: CanonWord-ending

			fnGetNonTerminal("CanonWord-ending").AddProduction(CreateProduction(fnGetElement("CanonWord-ending-asc")));

			#endregion // NT: CanonWord-ending

			#region NT: CanonWord-default-cont

			// The canon word must be followed by a canon start, with optional whitespace between.
			fnGetNonTerminal("CanonWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Canon-asc")));

			#endregion // NT: CanonWord-default-cont

			#region NT: CanonWord-asc

			fnGetNonTerminal("CanonWord-asc").AddProduction(CreateProduction(fnGetElement("CanonWord-default"), fnGetElement("CanonWord-default-cont")));

			#endregion // NT: CanonWord-asc

			#region NT: CanonWord-range

			// This is the internal anchored range at canon level, offered to parse-data-type,
			// parse-level0-anchors and detect.
			fnGetNonTerminal("CanonWord-range").AddProduction(CreateProduction(fnGetElement("CanonWord-asc")));

			#endregion // NT: CanonWord-range

			#region NT: Title-default-ending-cont

			// A title ending continues with either a bare canon ending or a canon-word ending,
			// after whitespace or a comma with whitespace.
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Canon-ending-asc")));
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("CanonWord-ending-asc")));

			#endregion // NT: Title-default-ending-cont

			#region NT: Title-ending-asc

			// The title is matched first; no title ending is possible without the element from
			// title-table.
			fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));

			#endregion // NT: Title-ending-asc

			#region NT: Title-ending

			fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(fnGetElement("Title-ending-asc")));

			#endregion

			#region NT: Title-default-cont

			// The title start has the same two continuations: a bare canon start or a canon-word
			// start.
			fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Canon-asc")));
			fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("CanonWord-asc")));

			#endregion // NT: Title-default-cont

			#region NT: Title-asc

			// Title-asc and Title-range are reached only as the external anchored range.
			fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));

			#endregion // NT: Title-asc

			#region NT: Title-range

			// This is the only form offered by external-anchored-range, which appears in every
			// parse-level*-anchors group and in detect.
			fnGetNonTerminal("Title-range").AddProduction(CreateProduction(fnGetElement("Title-asc")));

			#endregion // NT: Title-range

			#endregion // Define Non-Terminal Elements

			#region Define Tilde Non-Terminal Elements

			// create level3 tilde group
			var productionLevel3 = CreateProduction
				(
				parseType,
				80,
				80,
				null,
				fnGetElement("Canon-range"));
			// This overload of CreateProduction receives the parse type and two thresholds of 80,
			// and may return null. The result is added to detect only when it is not null.
			if (productionLevel3 != null) fnGetNonTerminal("detect").AddProduction(productionLevel3);

			// create level3 anchored tilde group
			var productionLevel3Anchored = CreateProduction
				(
				parseType,
				80,
				80,
				null,
				fnGetElement("CanonWord-range"));
			// The canon-word form gets the same guarded treatment. The external anchored range,
			// added next, is put into detect without that check.
			if (productionLevel3Anchored != null) fnGetNonTerminal("detect").AddProduction(productionLevel3Anchored);

			// create level3 external anchored tilde group
			fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			// complete the development of detect
			fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));


			// create parse-data-type tilde group
			// create level0 anchored tilde group
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			// create level0 tilde group
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("Canon-range")));

			// create level3 anchored tilde group
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("CanonWord-range")));


			// create parse-level0-anchors tilde group
			// create level0 anchored tilde group
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			// create level3 anchored tilde group
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("CanonWord-range")));

			// complete the development of parse-level0-anchors
			fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));


			// create parse-level1-anchors tilde group
			// complete the development of parse-level0-anchors
			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

			// create level2 anchored tilde group
			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));


			// create parse-level1 tilde group
			// complete the development of parse-level1-anchors
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));

			// create level0 tilde group
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("Canon-range")));


			// create parse-level2-anchors tilde group
			// complete the development of parse-level1-anchors
			fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));


			// create parse-level2 tilde group
			// complete the development of parse-level2-anchors
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));

			// create level1 tilde group
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("NoSectionNumber-range")));

			// create level2 tilde group
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("Section-range")));


			// create parse-level3-anchors tilde group
			// complete the development of parse-level2-anchors
			fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));


			// create parse-level3 tilde group
			// complete the development of parse-level3-anchors
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));

			// create level3 tilde group
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("Number-range")));

			#endregion // Define Tilde Non-Terminal Elements

			// The returned dictionary holds every named element, including the top-level groups.
			// parse-level0 offers only the title and canon-word anchors. parse-level1 adds
			// section-word anchors and bare canon ranges. parse-level2 offers the level-1 anchors
			// plus bare no-section and section ranges. parse-level3 offers the level-2 anchors
			// plus bare third-level ranges.
			return dictElements;
		}
	}
}
