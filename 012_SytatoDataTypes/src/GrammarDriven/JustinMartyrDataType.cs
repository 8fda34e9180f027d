/*
 * Defines a grammar-driven data type for references made of an author, a work title and a book
 * number, with lists and ranges of them. Create builds the instance and calls Initialize.
 * GenerateGrammar returns a dictionary of named grammar elements: shared number and whitespace
 * rules, author and work title tables, and non-terminals wired together by name, so a rule can be
 * referenced before its productions are added. Parsed pieces are tagged with the field names that
 * StartHierarchy and EndHierarchy report: field1 holds the work and field2 the book. In
 * NonGreedy_Parsable mode every list-separator production is left out, so lists are not continued.
 */
namespace Sytato.DataTypes.GrammarDriven
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.RegularExpressions;

	using Sytato.DataTypes.Grammar;
	using Sytato.Globalization;
	using Sytato.Utility;
	using Sytato.Utility.With;

	/// <summary>
	/// Supplies the field hierarchy and the grammar rules to GrammarDrivenDataTypeBase through its
	/// overrides.
	/// </summary>
	public sealed class JustinMartyrDataType : GrammarDrivenDataTypeBase
	{
		public JustinMartyrDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Field names a range start can fill, in order: work titles are tagged start-field1 and
		/// book numbers start-field2. Each read returns a new array.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2" }; }
		}

		/// <summary>
		/// End-side counterparts: end-field1 for the closing work title and end-field2 for the
		/// closing book number.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2" }; }
		}

		/// <summary>
		/// Hides the base Create with a factory that constructs the type and calls Initialize
		/// before returning it, so callers of this factory receive an initialized instance.
		/// </summary>
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			JustinMartyrDataType dt = new JustinMartyrDataType(strName);
			dt.Initialize();
			return dt;
		}

		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var grammarRules = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Looks up a name and, when it is absent, registers an empty NonTerminal under it.
			// This lets rules refer to names whose productions are added later in the method; for
			// example, Work-ending is referenced before its production is added.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => grammarRules.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// Casts with as, so it would yield null for a name first registered as something other
			// than a NonTerminal. Here it is only applied to names that fnGetElement creates.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// The fixed rules go in through Dictionary.Add before any fnGetElement call. Add
			// throws on a duplicate key, and an earlier lookup of ws would already have registered
			// a placeholder under that name.
			grammarRules.Add("ws", GrammarDrivenDataTypeBase.Whitespace);
			grammarRules.Add(
				"upper-roman",
				GrammarDrivenDataTypeBase.UpperRomanNumber);
			grammarRules.Add(
				"lower-roman",
				GrammarDrivenDataTypeBase.LowerRomanNumber);
			grammarRules.Add(
				"arabic",
				GrammarDrivenDataTypeBase.ArabicNumber);
			grammarRules.Add(
				"upper-letter",
				GrammarDrivenDataTypeBase.UpperLetterNumber);
			// The long-arabic rule after this one reads one or two digits, a comma and three
			// digits. It sets Original to the three pieces concatenated and computes the value as
			// first * 1000 + third, so 12,345 yields 12345.
			grammarRules.Add(
				"lower-letter",
				GrammarDrivenDataTypeBase.LowerLetterNumber);

			// Support combined arabic numbers written with a thousands separator.
			grammarRules.Add(
				"long-arabic",
				new NonTerminal<string, GrammarParsingResult>("long-arabic")
				.With(
					nonTerminal => nonTerminal.AddProduction(
					new Production<string, GrammarParsingResult>(
						list => new GrammarParsingResult(
							list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
						new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
							str => Regex.IsMatch(str, "[0-9]{1,2}")),
						GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
						new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
							str => Regex.IsMatch(str, "[0-9]{3}"))))));

			// Author and work names are matched against entries that ValuesFromTitleTable supplies
			// for this culture and parse type.
			grammarRules.Add(
				"author-table",
				ValuesFromTitleTable(culture, parseType, "author-table", "author"));

			grammarRules.Add(
				"work-table",
				ValuesFromTitleTable(culture, parseType, "work-table", "work"));

			// Separators
			fnGetNonTerminal("dash").AddProduction(
				CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchRegex(@"\p{Pd}"),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// The dash rule above accepts any Unicode dash-punctuation character, with optional
			// whitespace on both sides. Here and in comma-ws, the whitespace after the separator
			// is not wrapped in AsOptional, unlike the whitespace before it.
			fnGetNonTerminal("semicolon-ws").AddProduction(
				CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(";", culture, parseType),
					fnGetElement("ws")));

			fnGetNonTerminal("comma-ws").AddProduction(
				CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(",", culture, parseType),
					fnGetElement("ws")));

			// Book numbers

			fnGetNonTerminal("end-Book-default").AddProduction(
				CreateProduction(
					fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))));

			// Each number style is a separate alternative of end-Book-default, and each is tagged
			// end-field2.
			fnGetNonTerminal("end-Book-default").AddProduction(
				CreateProduction(
					fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))));

			fnGetNonTerminal("end-Book-default").AddProduction(
				CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

			// The start side mirrors the end side, tagging the same three number styles as
			// start-field2.
			fnGetNonTerminal("start-Book-default").AddProduction(
				CreateProduction(
					fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))));

			fnGetNonTerminal("start-Book-default").AddProduction(
				CreateProduction(
					fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))));

			fnGetNonTerminal("start-Book-default").AddProduction(
				CreateProduction(
					fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));


			// Work titles

			fnGetNonTerminal("end-Work-default").AddProduction(
				CreateProduction(
					fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))));

			// Work titles fill field1 on both sides. The Author-default production below gets no
			// AsField transform.
			fnGetNonTerminal("start-Work-default").AddProduction(
				CreateProduction(
					fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))));

			// Author titles

			fnGetNonTerminal("Author-default").AddProduction(
				CreateProduction(fnGetElement("author-table")));

			// List vs Range Separator
			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
			// A list item may be introduced by either a semicolon or a comma separator.
			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			// A range is formed only by the dash rule.
			fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

			// X-YWord Separator
			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			// Between author, work and book, either whitespace or a comma separator is accepted.
			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));


			// Anchored Endings

			fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Work-ending")));
			// An external anchor is an ending or range that begins with a work or with an author.
			fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Author-ending")));

			// Anchored Ranges

			fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Work-range")));
			fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Author-range")));

			// anchored-ending and anchored-range offer the internal and external variants as
			// alternatives.
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));

			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			// After a list separator at book level, the next item may be a fully anchored range or
			// just another book range, as with the 7 in 3-5; 7.
			fnGetNonTerminal("next-Book").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTerminal("next-Book").AddProduction(CreateProduction(fnGetElement("Book-range")));

			// List Next Book

			if ((parseType) != ParseType.NonGreedy_Parsable)
			{
				fnGetNonTerminal("more-Book-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)));
			}

			// The alternative wraps undefined in AsOptional, so a book ending can also finish with
			// nothing more.
			fnGetNonTerminal("more-Book-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			// Book-ending-cont and Book-default-ending-cont are pass-through layers over the
			// optional more-Book-ending.
			fnGetNonTerminal("Book-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Book-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Book-ending-cont")));

			// The closing book number of a range is end-field2, followed by the optional
			// continuation.
			fnGetNonTerminal("Book-ending-asc").AddProduction(
				CreateProduction(
					fnGetElement("end-Book-default"),
					fnGetElement("Book-default-ending-cont")));

			fnGetNonTerminal("Book-ending").AddProduction(CreateProduction(fnGetElement("Book-ending-asc")));

			if ((parseType) != ParseType.NonGreedy_Parsable)
			{
				// more-Book continues a started book number in one of three ways: a list item
				// tagged AsNext, a dash with an anchored ending, or a dash with a plain book
				// ending.
				fnGetNonTerminal("more-Book").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)));
			}

			fnGetNonTerminal("more-Book").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			// For 3-5, Book-asc reads 3 as start-field2, this production takes the dash, and
			// Book-ending reads 5 as end-field2.
			fnGetNonTerminal("more-Book").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Book-ending")));

			// Book-cont makes the whole continuation optional, so a single book number is a
			// complete Book-range.
			fnGetNonTerminal("Book-cont").AddProduction(CreateProduction(fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Book-default-cont").AddProduction(CreateProduction(fnGetElement("Book-cont")));

			fnGetNonTerminal("Book-asc").AddProduction(
				CreateProduction(
					fnGetElement("start-Book-default"),
					fnGetElement("Book-default-cont")));

			fnGetNonTerminal("Book-range").AddProduction(CreateProduction(fnGetElement("Book-asc")));

			// Work Next

			fnGetNonTerminal("next-Work").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			if ((parseType) != ParseType.NonGreedy_Parsable)
			{
				// At work level, a list item must be an anchored range, whereas next-Book also
				// accepts a bare book range.
				fnGetNonTerminal("more-Work-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)));
			}

			fnGetNonTerminal("more-Work-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			// This CreateProduction overload takes the parse type and may return null. When it
			// does, Work-ending-cont gets no production here.
			var production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
			if (production != null)
			{
				fnGetNonTerminal("Work-ending-cont").AddProduction(production);
			}

			fnGetNonTerminal("Work-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Work-ending-cont")));
			// A work ending may instead be followed by a separator and a book ending, so a range
			// can close on a title plus a book number.
			fnGetNonTerminal("Work-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc")));

			fnGetNonTerminal("Work-ending-asc").AddProduction(
				CreateProduction(
					fnGetElement("end-Work-default"),
					fnGetElement("Work-default-ending-cont")));

			fnGetNonTerminal("Work-ending").AddProduction(CreateProduction(fnGetElement("Work-ending-asc")));

			if ((parseType) != ParseType.NonGreedy_Parsable)
			{
				fnGetNonTerminal("more-Work").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)));
			}

			// After the dash, more-Work offers only an anchored ending; more-Book also accepts a
			// plain book ending.
			fnGetNonTerminal("more-Work").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
			// As with Work-ending-cont, a null result from this overload leaves Work-cont without
			// this production.
			var prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
			if (prod != null)
			{
				fnGetNonTerminal("Work-cont").AddProduction(prod);
			}

			fnGetNonTerminal("Work-default-cont").AddProduction(CreateProduction(fnGetElement("Work-cont")));
			// A work may be followed by a separator and a book range. For a title, a space and
			// 3-5, the title becomes start-field1 and 3 and 5 become start-field2 and end-field2.
			fnGetNonTerminal("Work-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc")));

			fnGetNonTerminal("Work-asc").AddProduction(
				CreateProduction(
					fnGetElement("start-Work-default"),
					fnGetElement("Work-default-cont")));

			fnGetNonTerminal("Work-range").AddProduction(CreateProduction(fnGetElement("Work-asc")));

			// Author Next

			fnGetNonTerminal("Author-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-ending-asc")));

			// An author ending requires a separator and a work ending after the author; there is
			// no author-only alternative.
			fnGetNonTerminal("Author-ending-asc").AddProduction(
				CreateProduction(
					fnGetElement("Author-default"),
					fnGetElement("Author-default-ending-cont")));

			fnGetNonTerminal("Author-ending").AddProduction(CreateProduction(fnGetElement("Author-ending-asc")));

			// Trace of an author entry, a comma, a work entry, a space and 3-5: Author-default,
			// then comma-ws, then Work-asc with start-field1, then ws, then Book-asc with 3, the
			// dash and 5.
			fnGetNonTerminal("Author-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-asc")));

			fnGetNonTerminal("Author-asc").AddProduction(
				CreateProduction(
					fnGetElement("Author-default"),
					fnGetElement("Author-default-cont")));

			fnGetNonTerminal("Author-range").AddProduction(CreateProduction(fnGetElement("Author-asc")));

			// Entry points

			fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			// detect, parse-none, parse-data-type and levels 0 and 1 all reduce to
			// external-anchored-range.
			fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
			// Only parse-level2 also accepts a bare Book-range, that is, a book number with no
			// author or work before it.
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("Book-range")));

			// The returned dictionary also holds every NonTerminal that the name lookups created
			// along the way.
			return grammarRules;
		}
	}
}
