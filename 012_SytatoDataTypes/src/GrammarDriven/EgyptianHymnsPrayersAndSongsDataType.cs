/*
 * Builds a parsing grammar for references with a lower numbered Text level and an upper SubSection
 * level, plus word anchors looked up from title and text-word tables. Create constructs an
 * instance and initializes it. GenerateGrammar fills a dictionary of named grammar elements,
 * creating nonterminals lazily by name so rules can refer to each other before their productions
 * exist. Productions go in bottom-up: separators, level numbers, table sources, range and list
 * rules, detection, then the parse entry points. Number results are tagged with the field names
 * that StartHierarchy and EndHierarchy list. List continuations are added only when the parse type
 * is not None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Represents level data for the Egyptian Hymns, Prayers, and Songs reference
	/// </summary>
	public sealed class EgyptianHymnsPrayersAndSongsDataType : GrammarDrivenDataTypeBase
	{
		#region Constructors, Overrides and Abstract function implementations
		/// <summary>
		/// Initializes a new instance of the EgyptianHymnsPrayersAndSongsDataType class
		/// </summary>
		/// <param name="strName">The non-localized name of this DataType</param>
		public EgyptianHymnsPrayersAndSongsDataType(string strName)
			: base(strName) { }

		/// <summary>
		/// Gets a list of Aggregates that define the start of a hierarchical group.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				// Text numbers are tagged "start-field1" and SubSection numbers "start-field2" by
				// the AsField transforms in GenerateGrammar, so a rename here needs the same
				// rename there.
				return new string[] { "start-field1", "start-field2" };
			}
		}

		/// <summary>
		/// Gets a list of Aggregates that define the end of a hierarchical group.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				// Text endings are tagged "end-field1" and SubSection endings "end-field2" in
				// GenerateGrammar; these strings must stay in step with those transforms.
				return new string[] { "end-field1", "end-field2" };
			}
		}

		/// <summary>
		/// Creates and initializes a DataType from an DataTypeManager based on a unique name
		/// </summary>
		/// <param name="dtm">The DataTypeManager creating this data type</param>
		/// <param name="strName">The unique name of the DataType</param>
		/// <returns>The new instance of the specified DataType</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var vDataType = new EgyptianHymnsPrayersAndSongsDataType(strName);
			// Initialize runs before the instance is returned, so callers of Create receive a
			// ready DataType.
			vDataType.Initialize();
			return vDataType;
		}
		#endregion

		#region Grammar

		/// <summary>
		/// Returns every grammar element keyed by rule name. The culture and parse type reach the
		/// literal matchers through MatchString, and the parse type also decides which
		/// list-continuation and detection productions exist.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Looks up a name and, if it is absent, stores a new empty NonTerminal under it. Every
			// use of a name therefore gets the same object, so productions added later are seen by
			// rules built earlier.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
				dictElements.GetOrAddValue(str, () =>
				{
					var element = new NonTerminal<string, GrammarParsingResult>(str);

					return element;
				});

			// The `as` cast gives null when the name maps to an element that is not a NonTerminal,
			// so this helper is only used for names whose productions are built here.
			Func<string, NonTerminal<string, GrammarParsingResult>> nonTerminal = str =>
				fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// These use Add, which throws on a duplicate key, so they must be registered before
			// any fnGetElement call could create a NonTerminal under the same name.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches one or two digits, a comma, then three digits, and computes first × 1000 +
			// third; list[1] is the comma. For example, "12,345" gives 12 × 1000 + 345 = 12345,
			// with Arabic style.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(longArabic =>
			{
				longArabic.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
					new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")), MatchString(",", culture, parseType), new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))));
			}));

			// Both table elements come from ValuesFromTitleTable and differ only in element name
			// and the "title" or "text" argument. They supply the word anchors for the outer Title
			// rules and the inner TextWord rules.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			dictElements.Add("TextWord-table", ValuesFromTitleTable(culture, parseType, "TextWord-table", "text"));

			// Reused as a scratch variable for each production before it is attached to its
			// nonterminal.
			Production<string, GrammarParsingResult> prod;

			#region Separators

			// Matches any Unicode dash punctuation (\p{Pd}) with optional whitespace on either
			// side, so "3-5" and "3 – 5" both give a range separator.
			nonTerminal("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// A semicolon or comma needs whitespace after it but not before, while a period or
			// colon has optional whitespace on both sides. So "1;2" fails semicolon-ws, but "1.2"
			// matches period.
			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws"));
			nonTerminal("semicolon-ws").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws"));
			nonTerminal("comma-ws").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			nonTerminal("period").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			nonTerminal("colon").AddProduction(prod);

			#endregion

			#region Upper Level Ending

			// The SubSection ending accepts an upper Roman, lower Roman or Arabic number, and each
			// alternative tags its result as end-field2.
			nonTerminal("end-SubSection-default").AddProduction(CreateProduction(
					fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))));
			nonTerminal("end-SubSection-default").AddProduction(CreateProduction(
					fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))));
			nonTerminal("end-SubSection-default").AddProduction(CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

			#endregion

			#region Upper Level Start

			// The SubSection start mirrors the ending rules, with the same three number styles
			// tagged start-field2.
			nonTerminal("start-SubSection-default").AddProduction(CreateProduction(
					fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))));
			nonTerminal("start-SubSection-default").AddProduction(CreateProduction(
					fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))));
			nonTerminal("start-SubSection-default").AddProduction(CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
			#endregion

			#region End Lower Level
			// The Text level accepts only Arabic numbers, tagged end-field1 here and start-field1
			// below.
			nonTerminal("end-Text-default").AddProduction(CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
			#endregion

			#region Start Lower Level
			nonTerminal("start-Text-default").AddProduction(CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
			#endregion

			#region Table Sources
			// These wrappers give the table elements the "-default" names that the TextWord and
			// Title rules refer to.
			nonTerminal("TextWord-default").AddProduction(CreateProduction(
					fnGetElement("TextWord-table")));

			nonTerminal("Title-default").AddProduction(CreateProduction(
					fnGetElement("Title-table")));
			#endregion

			#region Contextual Default Rules

			// X-Y-separator sits between a Text number and the SubSection number after it, so
			// "5:ii", "5.ii" and "5 ii" all split the two levels.
			nonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
			nonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			nonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));
			nonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			nonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));
			nonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));
			nonTerminal("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			nonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			nonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			// Internal anchors come from TextWord and external anchors from Title. anchored-ending
			// and anchored-range accept either kind, and next-SubSection accepts an anchored range
			// or a plain SubSection range.
			nonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("TextWord-ending")));
			nonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("TextWord-range")));
			nonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));
			nonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));
			nonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
			nonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
			nonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
			nonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			nonTerminal("next-SubSection").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			nonTerminal("next-SubSection").AddProduction(CreateProduction(fnGetElement("SubSection-range")));

			// With ParseType.None there is no list alternative, so only the optional "undefined"
			// branch remains. "undefined" gets no productions in this method, and AsOptional lets
			// it end with an Empty result.
			if (parseType != ParseType.None)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSection").Transform(GrammarParsingResult.AsNext));
				nonTerminal("more-SubSection-ending").AddProduction(prod);
			}
			nonTerminal("more-SubSection-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			nonTerminal("SubSection-ending-cont").AddProduction(CreateProduction(fnGetElement("more-SubSection-ending").AsOptional(GrammarParsingResult.Empty)));
			nonTerminal("SubSection-default-ending-cont").AddProduction(CreateProduction(fnGetElement("SubSection-ending-cont")));
			// An optional Text number and separator may come before the SubSection ending. "7:iii"
			// sets end-field1 = 7 and end-field2 = iii, while "iii" alone sets only end-field2.
			nonTerminal("desc-from-SubSection-ending").AddProduction(CreateProduction(fnGetElement("end-Text-default"), fnGetElement("X-Y-separator")));
			nonTerminal("SubSection-ending-asc").AddProduction(CreateProduction(fnGetElement("end-SubSection-default"), fnGetElement("SubSection-default-ending-cont")));
			nonTerminal("SubSection-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
			nonTerminal("SubSection-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-SubSection-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSection-ending-asc")));
			if (parseType != ParseType.None)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSection").Transform(GrammarParsingResult.AsNext));
				nonTerminal("more-SubSection").AddProduction(prod);
			}
			// After a range separator, the ending may be an anchored ending or a SubSection
			// ending. For example, "ii-iv" yields start-field2 = ii and end-field2 = iv.
			nonTerminal("more-SubSection").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			nonTerminal("more-SubSection").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("SubSection-ending")));
			// Wrapping more-SubSection in AsOptional lets a bare SubSection start such as "ii"
			// parse as a complete range.
			nonTerminal("SubSection-cont").AddProduction(CreateProduction(
				fnGetElement("more-SubSection").AsOptional(GrammarParsingResult.Empty)));
			nonTerminal("SubSection-default-cont").AddProduction(CreateProduction(fnGetElement("SubSection-cont")));
			nonTerminal("desc-from-SubSection").AddProduction(CreateProduction(fnGetElement("start-Text-default"), fnGetElement("X-Y-separator")));
			nonTerminal("SubSection-asc").AddProduction(CreateProduction(fnGetElement("start-SubSection-default"), fnGetElement("SubSection-default-cont")));
			// A Text number may come before the SubSection start through desc-from-SubSection.
			// "5:ii" then sets start-field1 = 5 and start-field2 = ii.
			nonTerminal("SubSection-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-SubSection").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSection-asc")));
			// Text follows the same pattern as SubSection: a list item continues with an anchored
			// range or another Text range.
			nonTerminal("next-Text").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			nonTerminal("next-Text").AddProduction(CreateProduction(fnGetElement("Text-range")));
			if (parseType != ParseType.None)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext));
				nonTerminal("more-Text-ending").AddProduction(prod);
			}
			nonTerminal("more-Text-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			nonTerminal("Text-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Text-ending").AsOptional(GrammarParsingResult.Empty)));
			nonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Text-ending-cont")));
			// Besides a plain continuation, a Text ending may be followed by a separator and a
			// SubSection ending, so a range can end with "6:iii".
			nonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SubSection-ending-asc")));
			// Text-ending-asc always begins with an Arabic Text number tagged end-field1, followed
			// by one of the two continuations above.
			nonTerminal("Text-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Text-default"), fnGetElement("Text-default-ending-cont")));
			nonTerminal("Text-ending").AddProduction(CreateProduction(fnGetElement("Text-ending-asc")));
			if (parseType != ParseType.None)
			{
				prod = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext));
				nonTerminal("more-Text").AddProduction(prod);
			}
			// "5-9" goes through this path: start-field1 = 5, then the dash, then Text-ending
			// gives end-field1 = 9.
			nonTerminal("more-Text").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));
			nonTerminal("more-Text").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Text-ending")));
			nonTerminal("Text-cont").AddProduction(CreateProduction(fnGetElement("more-Text").AsOptional(GrammarParsingResult.Empty)));
			nonTerminal("Text-default-cont").AddProduction(CreateProduction(fnGetElement("Text-cont")));
			// Traced example for "5:ii-6:iii": Text-asc reads 5, the colon matches X-Y-separator,
			// and SubSection-asc reads ii. Its continuation then takes the dash,
			// desc-from-SubSection-ending reads "6:", and SubSection-ending-asc reads iii. The
			// result is start-field1 = 5, start-field2 = ii, end-field1 = 6 and end-field2 = iii.
			nonTerminal("Text-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SubSection-asc")));
			nonTerminal("Text-asc").AddProduction(CreateProduction(
				fnGetElement("start-Text-default"),
				fnGetElement("Text-default-cont")));
			nonTerminal("Text-range").AddProduction(CreateProduction(fnGetElement("Text-asc")));
			// A TextWord ending is a table word, whitespace, then a Text ending.
			nonTerminal("TextWord-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"), fnGetElement("Text-ending-asc")));
			nonTerminal("TextWord-ending-asc").AddProduction(CreateProduction(
				fnGetElement("TextWord-default"), fnGetElement("TextWord-default-ending-cont")));
			nonTerminal("TextWord-ending").AddProduction(CreateProduction(fnGetElement("TextWord-ending-asc")));
			// A TextWord range is a table word, whitespace, then a full Text range. Neither
			// TextWord rule has a word-only alternative, so a Text number must follow the word.
			nonTerminal("TextWord-default-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Text-asc")));
			nonTerminal("TextWord-asc").AddProduction(CreateProduction(
				fnGetElement("TextWord-default"),
				fnGetElement("TextWord-default-cont")));
			nonTerminal("TextWord-range").AddProduction(CreateProduction(fnGetElement("TextWord-asc")));
			// After a Title word, whitespace or a comma with whitespace leads into either a
			// numeric Text ending or a TextWord ending.
			nonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Text-ending-asc")));
			nonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("TextWord-ending-asc")));
			nonTerminal("Title-ending-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));
			nonTerminal("Title-ending").AddProduction(CreateProduction(fnGetElement("Title-ending-asc")));
			// A Title range is a title word followed by a numeric Text range or by a TextWord
			// range, for example a title, a comma and "5-8".
			nonTerminal("Title-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Text-asc")));
			nonTerminal("Title-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("TextWord-asc")));
			nonTerminal("Title-asc").AddProduction(CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-cont")));
			nonTerminal("Title-range").AddProduction(CreateProduction(fnGetElement("Title-asc")));
			#endregion

			#region detection

			// This CreateProduction overload can return null, and then the alternative is left out
			// of detect. The external-anchored-range alternative below is added unconditionally.
			prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Text-range"));
			if (prod != null)
				nonTerminal("detect").AddProduction(prod);

			prod = CreateProduction(parseType, 80, 80, null, fnGetElement("TextWord-range"));
			if (prod != null)
				nonTerminal("detect").AddProduction(prod);

			prod = CreateProduction(fnGetElement("external-anchored-range"));
			nonTerminal("detect").AddProduction(prod);

			#endregion

			#region Parsing

			// parse-none uses detection, and parse-data-type accepts an external anchored range, a
			// Text range or a TextWord range. Level 0 accepts only anchored forms, level 1 adds
			// Text ranges, and level 2 adds SubSection ranges; each level's anchors include the
			// previous level's through the anchors chain.
			prod = CreateProduction(fnGetElement("detect"));
			nonTerminal("parse-none").AddProduction(prod);

			prod = CreateProduction(fnGetElement("external-anchored-range"));
			nonTerminal("parse-data-type").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Text-range"));
			nonTerminal("parse-data-type").AddProduction(prod);

			prod = CreateProduction(fnGetElement("TextWord-range"));
			nonTerminal("parse-data-type").AddProduction(prod);

			prod = CreateProduction(fnGetElement("external-anchored-range"));
			nonTerminal("parse-level0-anchors").AddProduction(prod);

			prod = CreateProduction(fnGetElement("TextWord-range"));
			nonTerminal("parse-level0-anchors").AddProduction(prod);

			prod = CreateProduction(fnGetElement("parse-level0-anchors"));
			nonTerminal("parse-level0").AddProduction(prod);

			prod = CreateProduction(fnGetElement("parse-level0-anchors"));
			nonTerminal("parse-level1-anchors").AddProduction(prod);

			prod = CreateProduction(fnGetElement("parse-level1-anchors"));
			nonTerminal("parse-level1").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Text-range"));
			nonTerminal("parse-level1").AddProduction(prod);

			prod = CreateProduction(fnGetElement("parse-level1-anchors"));
			nonTerminal("parse-level2-anchors").AddProduction(prod);

			prod = CreateProduction(fnGetElement("parse-level2-anchors"));
			nonTerminal("parse-level2").AddProduction(prod);

			prod = CreateProduction(fnGetElement("SubSection-range"));
			nonTerminal("parse-level2").AddProduction(prod);

			#endregion

			// The dictionary holds both the elements registered with Add and every NonTerminal
			// created by name lookups while building the rules.
			return dictElements;
		}
		#endregion
	}
}
