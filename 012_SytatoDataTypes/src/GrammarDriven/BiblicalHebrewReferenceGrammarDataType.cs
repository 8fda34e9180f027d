/*
 * Defines a reference data type with up to six nested levels, where each point has a start and an
 * end, and converts reference points to and from a dotted string. GenerateGrammar builds named
 * non-terminals for separators, per-level start and end values, descending prefixes, dash ranges
 * and semicolon lists, and returns them keyed by name. Levels one to five take Arabic numbers and
 * level six takes a letter. At levels three to five, a bare letter may stand in for the number,
 * and the skipped intermediate fields are paired with zero. PointToStringData writes point values
 * joined by periods and drops zero middle values. PointValuesFromStringData parses that form back
 * and re-inserts zeros, so a letter written after segment one always ends up in the sixth slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using System.Globalization;
using System.Text;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// The names passed to GrammarParsingResult.AsField throughout GenerateGrammar are exactly the
	/// entries of StartHierarchy and EndHierarchy. Keep the two in step when renaming a field.
	/// </summary>
	public sealed class BiblicalHebrewReferenceGrammarDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only forwards the name to the base class. Create is the path that also runs Initialize,
		/// so prefer it over calling the constructor directly.
		/// </summary>
		public BiblicalHebrewReferenceGrammarDataType(string strName) : base(strName)
		{
		}

		/// <summary>
		/// A new array is built on every read, ordered from start-field1, the outermost level, to
		/// start-field6, the letter level. This is the same order as EndHierarchy.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" }; }
		}

		/// <summary>
		/// Mirrors StartHierarchy position for position, with end- names in place of start- names.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" }; }
		}

		/// <summary>
		/// Interleaves the two hierarchies level by level, so every start field is immediately
		/// followed by the end field of the same level.
		/// </summary>
		protected override string[] LinkedFields
		{
			get { return new[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3", "start-field4", "end-field4", "start-field5", "end-field5", "start-field6", "end-field6" }; }
		}

		/// <summary>
		/// Constructs the type and calls Initialize before returning it, so callers receive an
		/// instance whose base-class setup has already run.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BiblicalHebrewReferenceGrammarDataType result = new BiblicalHebrewReferenceGrammarDataType(strName);
			result.Initialize();
			return result;
		}

		/// <summary>
		/// Builds the grammar for one culture and parse type. Non-terminals are created on first
		/// mention by name, so a rule can refer to a level whose productions are only added further
		/// down. Every production is appended to those shared instances. The dictionary returned at
		/// the end holds every element by name, including entry points such as parse, detect and
		/// parse-level1 to parse-level6. When parseType is ParseType.Parse, the semicolon-list
		/// alternatives guarded by the repeated checks are never added.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// GetOrAddValue returns the element already stored under the name, or inserts a new
			// empty NonTerminal. This allows forward and recursive references, such as next-level6
			// pointing back at level6-range. Because first use inserts the name, the fixed
			// elements registered with dictElements.Add below must be added before any
			// fnGetElement call names them. Otherwise Add would throw on the duplicate key.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// The as-cast yields null for a name bound to an element that is not a NonTerminal.
			// Call it only with names that receive productions in this method, never with ws, the
			// number elements or title.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// These building blocks come from the base class and are registered before any lookup,
			// for the duplicate-key reason given on fnGetElement.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// Matches one or two digits, a comma, then exactly three digits, and computes the
			// value as the first part times 1000 plus the third. For example, "12,345" gives 12 *
			// 1000 + 345 = 12345. The Original text is the concatenation of the three pieces'
			// Original strings, and list[1] (the comma) is ignored in the arithmetic.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>
					(
						list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
						new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}")),
						MatchString(",", culture, parseType),
						new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}"))
					));
			}));

			// Title alternatives come from the title table for this culture and parse type. A
			// title is what anchors a reference in title-ending and title-range.
			dictElements.Add("title", ValuesFromTitleTable(culture, parseType, "title", "name"));

			Production<string, GrammarParsingResult> production;

			// Punctuation separators allow optional whitespace on both sides. For example, both
			// "1;2" and "1 ; 2" match semicolon, and the same holds for dash and period below.
			production = CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(";", culture, parseType),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("semicolon").AddProduction(production);

			// \p{Pd} is the Unicode dash-punctuation category. A hyphen-minus, an en dash and an
			// em dash all separate the two ends of a range.
			production = CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchRegex("\\p{Pd}"),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("dash").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(".", culture, parseType),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("period").AddProduction(production);

			// Unlike the other punctuation separators, the section sign allows whitespace only
			// before it. Any space after it must be consumed by whatever follows.
			production = CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString("§", culture, parseType)
				);
			fnGetNonTerminal("section").AddProduction(production);

			// The trailing whitespace here is required rather than optional. "1, 2" matches
			// comma-ws, but "1,2" does not.
			production = CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(",", culture, parseType),
					fnGetElement("ws")
				);
			fnGetNonTerminal("comma-ws").AddProduction(production);
						
			// name-sep has four alternatives: section, period, comma-ws and whitespace. Only this
			// separator admits the section sign, and it is used only between a title and level
			// one, through title-level1-separator.
			production = CreateProduction(fnGetElement("section"));
			fnGetNonTerminal("name-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("period"));
			fnGetNonTerminal("name-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("name-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("name-sep").AddProduction(production);

			// field-sep, which separates numeric levels, accepts a period, a comma followed by
			// whitespace, or plain whitespace. The section sign is not accepted here.
			production = CreateProduction(fnGetElement("period"));
			fnGetNonTerminal("field-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("field-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("field-sep").AddProduction(production);

			// Each boundary between adjacent levels has its own non-terminal, even though all five
			// currently just delegate to field-sep. This lets one boundary's punctuation be
			// changed without affecting the others.
			production = CreateProduction(fnGetElement("field-sep"));
			fnGetNonTerminal("level5-level6-separator").AddProduction(production);

			production = CreateProduction(fnGetElement("field-sep"));
			fnGetNonTerminal("level4-level5-separator").AddProduction(production);

			production = CreateProduction(fnGetElement("field-sep"));
			fnGetNonTerminal("level3-level4-separator").AddProduction(production);

			production = CreateProduction(fnGetElement("field-sep"));
			fnGetNonTerminal("level2-level3-separator").AddProduction(production);

			production = CreateProduction(fnGetElement("field-sep"));
			fnGetNonTerminal("level1-level2-separator").AddProduction(production);

			// Items of a list are joined only by a semicolon; commas are already used as field and
			// name separators.
			production = CreateProduction(fnGetElement("semicolon"));
			fnGetNonTerminal("list-separator").AddProduction(production);

			production = CreateProduction(fnGetElement("name-sep"));
			fnGetNonTerminal("title-level1-separator").AddProduction(production);

			// The overload that takes parseType may return null, so its result is checked before
			// being added. The upper-case letter alternative is built this way with 80 as an
			// argument, while the lower-case alternative below is added unconditionally.
			production = CreateProduction(parseType, null, 80, null,
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field6")));
			if (production != null) fnGetNonTerminal("end-level6").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field6"))
				);
			fnGetNonTerminal("end-level6").AddProduction(production);

			production = CreateProduction(parseType, null, 80, null,
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field6")));
			if (production != null) fnGetNonTerminal("start-level6").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field6"))
				);
			fnGetNonTerminal("start-level6").AddProduction(production);

			// end-level5 accepts an Arabic number for end-field5. It also accepts a bare letter
			// that goes straight into end-field6, with end-field5 passed in a pair with 0, because
			// the letter replaces the level-5 number.
			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5"))
				);
			fnGetNonTerminal("end-level5").AddProduction(production);

			production = CreateProduction(parseType, null, 80, new[] { new KeyValuePair<string, int>("end-field5", 0) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field6")));
			if (production != null) fnGetNonTerminal("end-level5").AddProduction(production);

			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field5", 0) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field6")));
			if (production != null) fnGetNonTerminal("end-level5").AddProduction(production);

			// The -num variants accept only a number. They are used inside descending prefixes,
			// where a level that is followed by a deeper level must be numeric, so a letter can
			// appear only at the last level written.
			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5"))
				);
			fnGetNonTerminal("end-level5-num").AddProduction(production);
			
			// The start side repeats the end side exactly: a number fills start-field5, or a
			// letter fills start-field6 with start-field5 paired with 0.
			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5"))
				);
			fnGetNonTerminal("start-level5").AddProduction(production);

			production = CreateProduction(parseType, null, 80, new[] { new KeyValuePair<string, int>("start-field5", 0) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field6")));
			if (production != null) fnGetNonTerminal("start-level5").AddProduction(production);

			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field5", 0) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field6")));
			if (production != null) fnGetNonTerminal("start-level5").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5"))
				);
			fnGetNonTerminal("start-level5-num").AddProduction(production);

			// At level four, the letter form pairs both end-field4 and end-field5 with 0, because
			// a letter written in the level-4 position skips two numeric levels.
			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
				);
			fnGetNonTerminal("end-level4").AddProduction(production);

			production = CreateProduction(parseType, null, 80,
				new[] { new KeyValuePair<string, int>("end-field4", 0), new KeyValuePair<string, int>("end-field5", 0) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field6")));
			if (production != null) fnGetNonTerminal("end-level4").AddProduction(production);

			production = CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("end-field4", 0), new KeyValuePair<string, int>("end-field5", 0) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field6")));
			if (production != null) fnGetNonTerminal("end-level4").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
				);
			fnGetNonTerminal("end-level4-num").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
				);
			fnGetNonTerminal("start-level4").AddProduction(production);

			// For example, a start written as a single lower-case letter at level four fills
			// start-field6 with the letter's value and leaves start-field4 and start-field5 paired
			// with 0.
			production = CreateProduction(parseType, null, 80,
				new[] { new KeyValuePair<string, int>("start-field4", 0), new KeyValuePair<string, int>("start-field5", 0) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field6")));
			if (production != null) fnGetNonTerminal("start-level4").AddProduction(production);

			production = CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("start-field4", 0), new KeyValuePair<string, int>("start-field5", 0) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field6")));
			if (production != null) fnGetNonTerminal("start-level4").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
				);
			fnGetNonTerminal("start-level4-num").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
				);
			fnGetNonTerminal("end-level3").AddProduction(production);

			// At level three, the letter form pairs three intervening fields with 0. The zeros
			// mirror the padding that PointValuesFromStringData inserts when a letter appears in
			// segment three.
			production = CreateProduction(parseType, null, 80,
				new[] { new KeyValuePair<string, int>("end-field3", 0), new KeyValuePair<string, int>("end-field4", 0), new KeyValuePair<string, int>("end-field5", 0) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field6")));
			if (production != null) fnGetNonTerminal("end-level3").AddProduction(production);

			production = CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("end-field3", 0), new KeyValuePair<string, int>("end-field4", 0), new KeyValuePair<string, int>("end-field5", 0) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field6")));
			if (production != null) fnGetNonTerminal("end-level3").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
				);
			fnGetNonTerminal("end-level3-num").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
				);
			fnGetNonTerminal("start-level3").AddProduction(production);

			production = CreateProduction(parseType, null, 80,
				new[] { new KeyValuePair<string, int>("start-field3", 0), new KeyValuePair<string, int>("start-field4", 0), new KeyValuePair<string, int>("start-field5", 0) },
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field6")));
			if (production != null) fnGetNonTerminal("start-level3").AddProduction(production);

			production = CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("start-field3", 0), new KeyValuePair<string, int>("start-field4", 0), new KeyValuePair<string, int>("start-field5", 0) },
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field6")));
			if (production != null) fnGetNonTerminal("start-level3").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
				);
			fnGetNonTerminal("start-level3-num").AddProduction(production);

			// Levels two and one have only a number form and no -num variant. Their descending
			// rules therefore use start-level2, end-level2, start-level1 and end-level1 directly.
			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
				);
			fnGetNonTerminal("end-level2").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
				);
			fnGetNonTerminal("start-level2").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
				);
			fnGetNonTerminal("end-level1").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
				);
			fnGetNonTerminal("start-level1").AddProduction(production);

			// anchored-ending and anchored-range are the titled forms. Every next-levelN and
			// parse-levelN offers them as an alternative, so a titled reference can appear at any
			// list position.
			production = CreateProduction(fnGetElement("title-ending"));
			fnGetNonTerminal("anchored-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("anchored-range").AddProduction(production);

			// After a semicolon at level six, the next item may be a full titled reference or
			// another level-6 range.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level6").AddProduction(production);
			production = CreateProduction(fnGetElement("level6-range"));
			fnGetNonTerminal("next-level6").AddProduction(production);

			// Each list production has the same shape. The first item is checked with
			// ValidateSequence. A semicolon and the next item, wrapped with AsNext, are then
			// combined into one result, and the whole result is checked with ValidateSequence
			// again. Because next-level6 leads back to level6-range, a chain like "a; b; c" nests
			// as a followed by (b; c).
			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level6")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level6")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level6-ending-asc").AddProduction(production);
			}

			// The plain alternative is a single ending letter with no list.
			production = CreateProduction(fnGetElement("end-level6"));
			fnGetNonTerminal("level6-ending-asc").AddProduction(production);

			// level6-ending has three routes: a titled ending, a list (from level6-ending-asc), or
			// an optional level-5 descending prefix before the letter. The prefix lets the end of
			// a range restate its level-5 number before the letter.
			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level6-ending").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("level5-ending-desc").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("level6-ending-asc")
				);
			fnGetNonTerminal("level6-ending").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("start-level6")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level6")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level6-asc").AddProduction(production);
			}

			// A starting letter, optionally followed by a dash and an ending. When the dash part
			// is absent, GrammarParsingResult.Empty stands in for it.
			production = CreateProduction(
				fnGetElement("start-level6"),
				fnGetElement("dash")
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level6-ending")
				)
					.AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level6-asc").AddProduction(production);

			// The optional level-5 prefix can itself chain upward to level one through level4-desc
			// and the lower prefixes. ValidateRange runs once on the prefix and once on the
			// combined result.
			production = CreateProduction(
				fnGetElement("level5-desc").AsOptional(GrammarParsingResult.Empty)
					.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level6-asc")
				)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level6-range").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level5").AddProduction(production);
			production = CreateProduction(fnGetElement("level5-range"));
			fnGetNonTerminal("next-level5").AddProduction(production);

			// level5-ending-desc is a descending prefix for an ending: optionally the level-4
			// prefix, then a numeric end-field5 and a separator. Levels are consumed in order,
			// from the highest one written down to five.
			production = CreateProduction(
				fnGetElement("level4-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-level5-num"),
				fnGetElement("level5-level6-separator")
				);
			fnGetNonTerminal("level5-ending-desc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level5")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level5")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level5-ending-asc").AddProduction(production);
			}

			// An ending that starts at level five may continue through a separator into a level-6
			// ending. For example, "7.c" fills end-field5 with 7 and end-field6 with c's value.
			production = CreateProduction(
				fnGetElement("end-level5"),
				fnGetElement("level5-level6-separator")
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level6-ending-asc")
				)
					.AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level5-ending-asc").AddProduction(production);

			// Beyond the titled and list routes, level5-ending accepts an optional level-4 prefix
			// before end-level5. It also accepts a full prefix from level one followed by
			// level5-ending-asc.
			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level5-ending").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level5")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level5")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level5-ending").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("level4-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-level5")
				);
			fnGetNonTerminal("level5-ending").AddProduction(production);

			// The -desc-all prefixes differ from the -desc ones in that every level from one
			// downward is mandatory. This production therefore covers endings that restate the
			// whole reference from level one.
			production = CreateProduction
				(
					fnGetElement("level4-ending-desc-all"),
					fnGetElement("level5-ending-asc")
				);
			fnGetNonTerminal("level5-ending").AddProduction(production);

			// level5-desc is the start-side prefix: an optional level-4 prefix, a numeric
			// start-field5 and a separator, ready for a level-6 start.
			production = CreateProduction(
				fnGetElement("level4-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-level5-num"),
				fnGetElement("level5-level6-separator")
				);
			fnGetNonTerminal("level5-desc").AddProduction(production);

			// After a level-5 start, the reference either closes as a range (a dash then
			// level5-ending) or descends through a separator into level six.
			production = CreateProduction
				(
					fnGetElement("dash"),
					fnGetElement("level5-ending")
				);
			fnGetNonTerminal("level5-cont").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("level5-level6-separator"),
					fnGetElement("level6-asc")
				);
			fnGetNonTerminal("level5-cont").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("start-level5")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level5")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level5-asc").AddProduction(production);
			}

			// When neither continuation is present, the reference is a single level-5 start value
			// and the continuation becomes Empty.
			production = CreateProduction(
				fnGetElement("start-level5"),
				fnGetElement("level5-cont").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level5-asc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				// List variant with an optional level-4 prefix: the prefix and the first start are
				// combined before the semicolon, so the prefix belongs to the first item only.
				production = CreateProduction(
					fnGetElement("level4-desc").AsOptional(GrammarParsingResult.Empty)
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("start-level5")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level5")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level5-range").AddProduction(production);
			}

			// Main range form. For example, "4.7-9" reads level4-desc as 4 and a period,
			// start-level5 as 7, then a dash and level5-ending as 9. The result is start-field4 4,
			// start-field5 7 and end-field5 9, and ValidateRange checks both the prefix and the
			// whole.
			production = CreateProduction(
				fnGetElement("level4-desc").AsOptional(GrammarParsingResult.Empty)
				.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("start-level5")
				)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("dash")
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("level5-ending")
					)
						.AsOptional(GrammarParsingResult.Empty)
				)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level5-range").AddProduction(production);

			// Alternative in which the range starts with the full prefix from level one.
			// level5-asc may then go deeper or carry its own dash.
			production = CreateProduction(
				fnGetElement("level4-desc-all")
					.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level5-asc")
					)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level5-range").AddProduction(production);

			// From here down to level one, each level repeats the level-5 pattern with its
			// neighbours shifted by one. A change to one level's rules usually has to be mirrored
			// at the others.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level4").AddProduction(production);
			production = CreateProduction(fnGetElement("level4-range"));
			fnGetNonTerminal("next-level4").AddProduction(production);

			// The full ending prefix down to level four: everything from level one, then a numeric
			// end-field4 and a separator.
			production = CreateProduction(
				fnGetElement("level3-ending-desc-all"),
				fnGetElement("end-level4-num"),
				fnGetElement("level4-level5-separator")
				);
			fnGetNonTerminal("level4-ending-desc-all").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level3-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-level4-num"),
				fnGetElement("level4-level5-separator")
				);
			fnGetNonTerminal("level4-ending-desc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level4")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level4")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level4-ending-asc").AddProduction(production);
			}

			// end-field4, optionally followed by a separator and an ending that keeps descending
			// from level five.
			production = CreateProduction(
				fnGetElement("end-level4"),
				fnGetElement("level4-level5-separator")
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level5-ending-asc")
				)
					.AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level4-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level4-ending").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level4")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level4")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level4-ending").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("level3-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-level4")
				);
			fnGetNonTerminal("level4-ending").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level3-ending-desc-all"),
				fnGetElement("level4-ending-asc")
				);
			fnGetNonTerminal("level4-ending").AddProduction(production);

			// A level-4 start preceded by a mandatory prefix from level one, used by the desc-all
			// alternative of level5-range.
			production = CreateProduction(
				fnGetElement("level3-desc-all"),
				fnGetElement("start-level4-num"),
				fnGetElement("level4-level5-separator")
				);
			fnGetNonTerminal("level4-desc-all").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level3-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-level4-num"),
				fnGetElement("level4-level5-separator")
				);
			fnGetNonTerminal("level4-desc").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("dash"),
					fnGetElement("level4-ending")
				);
			// Either close at level four with a dash and an ending, or descend through a separator
			// into level five.
			fnGetNonTerminal("level4-cont").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("level4-level5-separator"),
					fnGetElement("level5-asc")
				);
			fnGetNonTerminal("level4-cont").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("start-level4")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level4")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level4-asc").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("start-level4"),
				fnGetElement("level4-cont").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level4-asc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("level3-desc").AsOptional(GrammarParsingResult.Empty)
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("start-level4")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level4")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level4-range").AddProduction(production);
			}

			// For example, "2.5-8" parses with level3-desc as 2 and a period, start-level4 as 5,
			// and level4-ending as 8.
			production = CreateProduction(
				fnGetElement("level3-desc").AsOptional(GrammarParsingResult.Empty)
				.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("start-level4")
				)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("dash")
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("level4-ending")
					)
						.AsOptional(GrammarParsingResult.Empty)
				)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level4-range").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level3-desc-all")
					.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level4-asc")
					)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level4-range").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level3").AddProduction(production);
			production = CreateProduction(fnGetElement("level3-range"));
			fnGetNonTerminal("next-level3").AddProduction(production);

			// Level-three counterparts of the prefixes above. The -all form requires
			// level2-ending-desc-all, which in turn requires the level-1 ending prefix.
			production = CreateProduction(
				fnGetElement("level2-ending-desc-all"),
				fnGetElement("end-level3-num"),
				fnGetElement("level3-level4-separator")
				);
			fnGetNonTerminal("level3-ending-desc-all").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level2-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-level3-num"),
				fnGetElement("level3-level4-separator")
				);
			fnGetNonTerminal("level3-ending-desc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level3")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level3")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level3-ending-asc").AddProduction(production);
			}

			// end-field3 may run on through level four and below, as in "6.2.4", which fills
			// end-field3, end-field4 and end-field5.
			production = CreateProduction(
				fnGetElement("end-level3"),
				fnGetElement("level3-level4-separator")
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level4-ending-asc")
				)
					.AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level3-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level3-ending").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level3")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level3")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level3-ending").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("level2-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-level3")
				);
			fnGetNonTerminal("level3-ending").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level2-ending-desc-all"),
				fnGetElement("level3-ending-asc")
				);
			fnGetNonTerminal("level3-ending").AddProduction(production);

			// level3-desc-all starts at level one by way of level2-desc-all.
			production = CreateProduction(
				fnGetElement("level2-desc-all"),
				fnGetElement("start-level3-num"),
				fnGetElement("level3-level4-separator")
				);
			fnGetNonTerminal("level3-desc-all").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level2-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-level3-num"),
				fnGetElement("level3-level4-separator")
				);
			fnGetNonTerminal("level3-desc").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("dash"),
					fnGetElement("level3-ending")
				);
			fnGetNonTerminal("level3-cont").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("level3-level4-separator"),
					fnGetElement("level4-asc")
				);
			fnGetNonTerminal("level3-cont").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("start-level3")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level3")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level3-asc").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("start-level3"),
				fnGetElement("level3-cont").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level3-asc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("level2-desc").AsOptional(GrammarParsingResult.Empty)
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("start-level3")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level3")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level3-range").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("level2-desc").AsOptional(GrammarParsingResult.Empty)
				.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("start-level3")
				)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("dash")
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("level3-ending")
					)
						.AsOptional(GrammarParsingResult.Empty)
				)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level3-range").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level2-desc-all")
					.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level3-asc")
					)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level3-range").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level2").AddProduction(production);
			production = CreateProduction(fnGetElement("level2-range"));
			fnGetNonTerminal("next-level2").AddProduction(production);

			// At level two, the -all prefix is level1-ending-desc without the AsOptional wrapper.
			// The plain prefix below is the same sequence with that part optional.
			production = CreateProduction(
				fnGetElement("level1-ending-desc"),
				fnGetElement("end-level2"),
				fnGetElement("level2-level3-separator")
				);
			fnGetNonTerminal("level2-ending-desc-all").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level1-ending-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-level2"),
				fnGetElement("level2-level3-separator")
				);
			fnGetNonTerminal("level2-ending-desc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level2")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level2")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level2-ending-asc").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("end-level2"),
				fnGetElement("level2-level3-separator")
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level3-ending-asc")
				)
					.AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level2-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level2-ending").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level2")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level2")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level2-ending").AddProduction(production);
			}

			// Unlike the deeper levels, the plain level-2 ending takes no prefix. The level-1
			// prefix is offered by the next alternative together with level2-ending-asc, which
			// allows "3.5" after a dash to mean end-field1 3 and end-field2 5.
			production = CreateProduction(
				fnGetElement("end-level2")
				);
			fnGetNonTerminal("level2-ending").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level1-ending-desc"),
				fnGetElement("level2-ending-asc")
				);
			fnGetNonTerminal("level2-ending").AddProduction(production);

			// level2-desc-all and level2-desc differ only in whether level1-desc is required.
			production = CreateProduction(
				fnGetElement("level1-desc"),
				fnGetElement("start-level2"),
				fnGetElement("level2-level3-separator")
				);
			fnGetNonTerminal("level2-desc-all").AddProduction(production);

			production = CreateProduction(
				fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-level2"),
				fnGetElement("level2-level3-separator")
				);
			fnGetNonTerminal("level2-desc").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("dash"),
					fnGetElement("level2-ending")
				);
			fnGetNonTerminal("level2-cont").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("level2-level3-separator"),
					fnGetElement("level3-asc")
				);
			fnGetNonTerminal("level2-cont").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("start-level2")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level2")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level2-asc").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("start-level2"),
				fnGetElement("level2-cont").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level2-asc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty)
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("start-level2")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level2")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level2-range").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty)
				.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("start-level2")
				)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("dash")
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("level2-ending")
					)
						.AsOptional(GrammarParsingResult.Empty)
				)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level2-range").AddProduction(production);

			// The variant whose level1-desc is not optional. level2-asc may continue downward or
			// take a dash.
			production = CreateProduction(
				fnGetElement("level1-desc")
					.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level2-asc")
					)
					.Validate(ValidateRange)
				);
			fnGetNonTerminal("level2-range").AddProduction(production);

			// next-level1 follows the same pattern: a titled reference or another range starting
			// at level one.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level1").AddProduction(production);
			production = CreateProduction(fnGetElement("level1-range"));
			fnGetNonTerminal("next-level1").AddProduction(production);

			// level1-ending-desc is the top of every ending prefix: an end-field1 value followed
			// by the level-1 separator.
			production = CreateProduction(
				fnGetElement("end-level1"),
				fnGetElement("level1-level2-separator")
				);
			fnGetNonTerminal("level1-ending-desc").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("end-level1")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level1")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level1-ending-asc").AddProduction(production);
			}

			// A level-1 ending may continue down through every level, for example "3.4.5" after a
			// dash.
			production = CreateProduction(
				fnGetElement("end-level1"),
				fnGetElement("level1-level2-separator")
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("level2-ending-asc")
				)
					.AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level1-ending-asc").AddProduction(production);

			// There is no prefix form at level one, because it is the outermost level. A plain
			// ending is the titled route or level1-ending-asc.
			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level1-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("level1-ending-asc"));
			fnGetNonTerminal("level1-ending").AddProduction(production);

			// The top of every start prefix: a start-field1 value and the level-1 separator.
			production = CreateProduction(
				fnGetElement("start-level1"),
				fnGetElement("level1-level2-separator")
				);
			fnGetNonTerminal("level1-desc").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("dash"),
					fnGetElement("level1-ending")
				);
			fnGetNonTerminal("level1-cont").AddProduction(production);

			production = CreateProduction
				(
					fnGetElement("level1-level2-separator"),
					fnGetElement("level2-asc")
				);
			fnGetNonTerminal("level1-cont").AddProduction(production);

			if (parseType != ParseType.Parse)
			{
				production = CreateProduction(
					fnGetElement("start-level1")
					.Validate(ValidateSequence)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("list-separator")
					)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("next-level1")
						.Transform(GrammarParsingResult.AsNext)
					)
						.Validate(ValidateSequence)
					);
				fnGetNonTerminal("level1-asc").AddProduction(production);
			}

			production = CreateProduction(
				fnGetElement("start-level1"),
				fnGetElement("level1-cont").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("level1-asc").AddProduction(production);

			// The outermost untitled range is just level1-asc, with ValidateRange applied around
			// it. There is no prefix above level one.
			production = CreateProduction(
				fnGetElement("level1-asc")
				.Validate(ValidateRange)
				.Validate(ValidateRange)
			);
			fnGetNonTerminal("level1-range").AddProduction(production);

			// A titled ending must continue from level one, because only level1-ending-asc follows
			// the title and its separator.
			production = CreateProduction(
				fnGetElement("title"),
				fnGetElement("title-level1-separator"),
				fnGetElement("level1-ending-asc")
			);
			fnGetNonTerminal("title-ending").AddProduction(production);

			// A titled range consists of the title, a separator (which may be the section sign),
			// and a level-1 start that can run down through the levels or across a dash.
			// ValidateRange checks the title and the whole combined result.
			production = CreateProduction(
				fnGetElement("title")
				.Validate(ValidateRange)
				.FollowedBy(
					GrammarParsingResult.Combine,
					fnGetElement("title-level1-separator")
				)
					.FollowedBy(
						GrammarParsingResult.Combine,
						fnGetElement("level1-asc")
					)
						.Validate(ValidateRange)
			);
			fnGetNonTerminal("title-range").AddProduction(production);

			// detect accepts only titled ranges, so bare numbers alone do not form a detected
			// reference.
			production = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("detect").AddProduction(production);

			// parse adds the untitled level-1 range only when the parseType-aware overload, called
			// here with 60, returns a production. The titled form below is always added.
			production = CreateProduction(parseType, 60, null, null,
				fnGetElement("level1-range"));
			if (production != null) fnGetNonTerminal("parse").AddProduction(production);

			production = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("parse").AddProduction(production);

			// Each parse-levelN entry point accepts a titled reference or a range that begins at
			// level N. This allows text that omits the outer levels to be parsed.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level1").AddProduction(production);
			production = CreateProduction(fnGetElement("level1-range"));
			fnGetNonTerminal("parse-level1").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level2").AddProduction(production);
			production = CreateProduction(fnGetElement("level2-range"));
			fnGetNonTerminal("parse-level2").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level3").AddProduction(production);
			production = CreateProduction(fnGetElement("level3-range"));
			fnGetNonTerminal("parse-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level4").AddProduction(production);
			production = CreateProduction(fnGetElement("level4-range"));
			fnGetNonTerminal("parse-level4").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level5").AddProduction(production);
			production = CreateProduction(fnGetElement("level5-range"));
			fnGetNonTerminal("parse-level5").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level6").AddProduction(production);
			production = CreateProduction(fnGetElement("level6-range"));
			fnGetNonTerminal("parse-level6").AddProduction(production);

			// parse-data-type resolves through parse-none to parse, so all three names accept the
			// same input.
			production = CreateProduction(fnGetElement("parse"));
			fnGetNonTerminal("parse-none").AddProduction(production);

			production = CreateProduction(fnGetElement("parse-none"));
			fnGetNonTerminal("parse-data-type").AddProduction(production);

			return dictElements;
		}

		/// <summary>
		/// Writes the values joined by periods, using invariant-culture digits. The first value is
		/// always written. A zero among the second to fifth values is skipped, and the sixth value,
		/// when present, is written as a lower-case alphabetic numeral. For example, values 3, 4,
		/// 0, 0, 0 and a letter value give "3.4." followed by that letter.
		/// PointValuesFromStringData restores the three zeros from where the letter appears.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			// nMin holds the number of values in the point. Each nested check below reads a
			// further index only when the count reaches it.
			int nMin = values.Count;
			// Invariant culture keeps the output free of culture-specific digits or separators, so
			// it matches the digit-only regex used for parsing.
			sb.Append(values[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (nMin > 1)
			{
				// Zero middle values are dropped rather than written as "0". For example, values
				// 3, 5 give "3.5", and values 3, 0 give just "3".
				if (values[1] != 0)
				{
					sb.Append(".");
					sb.Append(values[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				if (nMin > 2)
				{
					if (values[2] != 0)
					{
						sb.Append(".");
						sb.Append(values[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
					if (nMin > 3)
					{
						if (values[3] != 0)
						{
							sb.Append(".");
							sb.Append(values[3].ToString(System.Globalization.CultureInfo.InvariantCulture));
						}
						if (nMin > 4)
						{
							if (values[4] != 0)
							{
								sb.Append(".");
								sb.Append(values[4].ToString(System.Globalization.CultureInfo.InvariantCulture));
							}
							// The sixth value is written even when it is zero, and it is always
							// written as a letter form. This matches the regex, whose sixth
							// segment accepts only lower-case letters.
							if (nMin > 5)
							{
								sb.Append(".");
								sb.Append(AlphabeticNumerals.ToLowerCaseString(values[5]));
							}
						}
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Parses the dotted form into a value list. Numeric segments are added in order, and a
		/// letter in segment k (k from 2 to 5) adds 6 - k zeros before its value, so the letter
		/// lands at index 5. For example, "3.4.b" gives 3, 4, 0, 0, 0 and the value of b.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> list = new List<int>();
			// The whole segment text must match the anchored pattern. Any other shape, including
			// upper-case letters or empty parts between periods, fails the match.
			Match m = s_reBiblicalHebrewReferenceGrammarDataTypeReference.Match(segData.ToString());
			// The exception quotes segData.Owner, the full owning string, rather than just the
			// segment that failed.
			if (!m.Success) throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			// NumberStyles.None accepts only digits, with no sign or whitespace. A digit run too
			// large for int makes int.Parse throw OverflowException.
			if (m.Groups["segment1"].Success) list.Add((int.Parse(m.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture)));
			if (m.Groups["segment2number"].Success) list.Add((int.Parse(m.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture)));
			else if (m.Groups["segment2letter"].Success)
			{
				// Segment two is the earliest position where a letter can appear. Four zeros fill
				// indices 1 to 4 so that the letter's value is the sixth entry.
				list.Add(0);
				list.Add(0);
				list.Add(0);
				list.Add(0);
				list.Add(AlphabeticNumerals.ToInteger(m.Groups["segment2letter"].Value));
			}
			if (m.Groups["segment3number"].Success) list.Add((int.Parse(m.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture)));
			else if (m.Groups["segment3letter"].Success)
			{
				// A letter in segment three follows two values already in the list, so three zeros
				// bring it to index 5.
				list.Add(0);
				list.Add(0);
				list.Add(0);
				list.Add(AlphabeticNumerals.ToInteger(m.Groups["segment3letter"].Value));
			}
			if (m.Groups["segment4number"].Success) list.Add((int.Parse(m.Groups["segment4number"].Value, NumberStyles.None, CultureInfo.InvariantCulture)));
			else if (m.Groups["segment4letter"].Success)
			{
				// Two zeros follow the three values already present.
				list.Add(0);
				list.Add(0);
				list.Add(AlphabeticNumerals.ToInteger(m.Groups["segment4letter"].Value));
			}
			if (m.Groups["segment5number"].Success) list.Add((int.Parse(m.Groups["segment5number"].Value, NumberStyles.None, CultureInfo.InvariantCulture)));
			else if (m.Groups["segment5letter"].Success)
			{
				// One zero follows four values, for example "1.2.3.4.a" gives 1, 2, 3, 4, 0 and
				// the value of a.
				list.Add(0);
				list.Add(AlphabeticNumerals.ToInteger(m.Groups["segment5letter"].Value));
			}
			// A sixth segment can only be present if segment five matched, and it accepts letters
			// only.
			if (m.Groups["segment6letter"].Success) list.Add((AlphabeticNumerals.ToInteger(m.Groups["segment6letter"].Value)));
			return list.ToArray();
		}

		/// <summary>
		/// Each further segment is nested inside the optional group of the one before it, so
		/// segment k can match only if segment k - 1 did. Segments two to five are either digits or
		/// lower-case letters, and segment six is letters only. ExplicitCapture makes only the
		/// named groups capture, and ^ and $ require the whole string to match.
		/// </summary>
		static readonly Regex s_reBiblicalHebrewReferenceGrammarDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.((?'segment2number'[0-9]+)|(?'segment2letter'[a-z]+))(\.((?'segment3number'[0-9]+)|(?'segment3letter'[a-z]+))(\.((?'segment4number'[0-9]+)|(?'segment4letter'[a-z]+))(\.((?'segment5number'[0-9]+)|(?'segment5letter'[a-z]+))(\.(?'segment6letter'[a-z]+)?)?)?)?)?)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
	}
}
