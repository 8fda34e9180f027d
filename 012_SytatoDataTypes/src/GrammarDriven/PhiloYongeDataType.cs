/*
 * Defines a grammar-driven data type whose grammar reads references built from three field levels,
 * tagged start-field1 to start-field3 and end-field1 to end-field3, plus a "book-par" separator
 * field. The overridden properties give the base class those field names, and GenerateGrammar
 * returns a dictionary of named grammar elements. Its "detect", "parse", "parse-level1" to
 * "parse-level3", "parse-none" and "parse-data-type" entries act as roots. Rules refer to each
 * other by name and are created on first lookup, so a rule can be used before its alternatives are
 * added. Points whose first value is 51 render as "app2", matching the app2 rules that set field1
 * to 51.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using Sytato.Utility;
using Sytato.RichText;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Create pairs construction with the Initialize call, so instances built through it have that
	/// step done before use.
	/// </summary>
	public sealed class PhiloYongeDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Picks the render case for a parsed point. [51, 4] has two values with 51 first, so it
		/// gets "app2". [51], [51, 4, 2] and [21, 4] all go to the base class.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// Count is tested first, so Values[0] is only read when the point holds exactly two
			// values.
			if(point.Values.Count == 2 && point.Values[0] == 51)
				return "app2";
			return base.DeterminePointRenderCase(point);
		}

		/// <summary>
		/// Returns the same score of 80 for every detection result, so the score never varies with
		/// what was matched.
		/// </summary>
		protected override int ScoreDetectResult(GrammarParsingResult result)
		{
			return 80;
		}

		/// <summary>
		/// Only passes the name to the base class; Create adds the Initialize call on top of this.
		/// </summary>
		public PhiloYongeDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// The start fields in level order: field1 is set by the work rules, field2 by the book,
		/// normal-par and app2-work rules, and field3 by start-par.
		/// </summary>
		protected override string[] StartHierarchy { get { return new[] { "start-field1", "start-field2", "start-field3" }; } }
		/// <summary>
		/// Mirrors StartHierarchy for range ends; each end-* rule tags the same level as its
		/// start-* counterpart.
		/// </summary>
		protected override string[] EndHierarchy { get { return new[] { "end-field1", "end-field2", "end-field3" }; } }
		/// <summary>
		/// Names the paragraph-level pair, which start-par and end-par are the only rules to set.
		/// </summary>
		protected override string[] LinkedFields { get { return new[] { "start-field3", "end-field3" }; } }
		/// <summary>
		/// book-par is the field that book-par-sep tags onto its whitespace, period or colon, so it
		/// holds the text that stood between a book number and a paragraph number.
		/// </summary>
		protected override string[] ConsistentFields { get { return new[] { "book-par" }; } }

		/// <summary>
		/// Builds the type under the given name and runs Initialize before handing it back.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataTypePhiloYonge = new PhiloYongeDataType(strName);
			dataTypePhiloYonge.Initialize();
			return dataTypePhiloYonge;
		}

		/// <summary>
		/// Builds the grammar for one culture and parse type. Fixed elements and title tables go
		/// into dictElements first, then each rule's alternatives are attached with AddProduction.
		/// When parseType is ExternalInfo, every alternative that joins items with list-sep is
		/// skipped, so only single references and dash ranges remain. Alternatives built with the
		/// parseType overload of CreateProduction are added only when that call returns a
		/// production.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Keys are the rule names used in the BNF comments below; this dictionary is the whole
			// grammar that is returned.
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Returns the element stored under a name, first storing a new empty NonTerminal if
			// the name is unknown. This is what lets par-word use word-ref-sep before
			// word-ref-sep's alternatives exist.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (string str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// Uses an as-cast, so if the element stored under the name is not a NonTerminal, it
			// returns null. Only names that resolve to a NonTerminal can take AddProduction calls.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTermElement = (string str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// Add throws on a duplicate key, so fixed elements must be stored before any
			// fnGetElement lookup of the same name creates an empty NonTerminal for it.
			dictElements.Add("ws", Whitespace);

			// Number parsers come from the base class; of these, number-styles below uses only the
			// two Roman forms and arabic.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// Reads a number written with a thousands separator: a token of one or two digits, the
			// comma as matched for this culture and parse type, then a three-digit group.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With((nonTerminal) =>
			{
				// The result text joins every part's Original, so "12,345" keeps its comma.
				// NumericValue takes list[0] and list[2] and skips the comma at list[1]: 12 * 1000
				// + 345 = 12345.
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
				{
						// Both digit groups get their NumericValue from Int32.Parse in the
						// terminals that follow.
						NumberStyle = NumberStyle.Arabic,
						NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
				}, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
				{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = Int32.Parse(str)
				}, str => Regex.IsMatch(str, "[0-9]{1,2}")), MatchString(",", culture, parseType), new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
				{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = Int32.Parse(str)
				}, str => Regex.IsMatch(str, "[0-9]{3}"))));
			}));

			// The "work" title table feeds three rules: work-table, built with "21" and "51", and
			// special-work-table and app2-table, each built with one of those values. Each feeds
			// its own chain of work rules below.
			dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", "21", "51"));
			dictElements.Add("special-work-table", SpecificValuesFromTitleTable(culture, parseType, "special-work-table", "work", "21"));
			dictElements.Add("app2-table", SpecificValuesFromTitleTable(culture, parseType, "app2-table", "work", "51"));
			// Words from app2-work-table are tagged start-field2 or end-field2 in the app2 work
			// rules, one level below the 51 held in field1.
			dictElements.Add("app2-work-table", ValuesFromTitleTable(culture, parseType, "app2-work-table", "app2-work"));
			// book-table is reached only through book-word, which is always followed by
			// word-ref-sep.
			dictElements.Add("book-table", ValuesFromTitleTable(culture, parseType, "book-table", "book"));
			// par-table is reached only through par-word, as a paragraph marker word before the
			// number.
			dictElements.Add("par-table", ValuesFromTitleTable(culture, parseType, "par-table", "par"));
			// pref-table values can stand in place of a number for field2 in start-normal-par and
			// end-normal-par.
			dictElements.Add("pref-table", ValuesFromTitleTable(culture, parseType, "pref-table", "pref"));
			// phil-table feeds the philo prefix, which is optional in front of every work name.
			dictElements.Add("phil-table", ValuesFromTitleTable(culture, parseType, "phil-table", "phil"));

			// Reused for each alternative. The parseType overload of CreateProduction can yield
			// null, which is why some results are checked before AddProduction.
			Production<string, GrammarParsingResult> prod;

			// section ::= "§"+ \s*
			prod = CreateProduction(MatchRegex("§{1,2}"), fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
			// One or two § signs with optional whitespace after them; par-word accepts this as a
			// paragraph marker.
			fnGetNonTermElement("section").AddProduction(prod);
			// dash ::= \s* [-,–,—,―,–,‑,‒,־,᠆,‐,‑] \s*
			prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
			// \p{Pd} is the Unicode dash-punctuation category, so a hyphen, an en dash, an em dash
			// or another dash separates range ends, with spaces allowed on either side.
			fnGetNonTermElement("dash").AddProduction(prod);
			// colon ::= \s* ":" \s*
			prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
			fnGetNonTermElement("colon").AddProduction(prod);
			// period ::= \s* "." \s*
			prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
			// Period and colon allow whitespace on both sides but need none, so "2.3" and "2 . 3"
			// both match.
			fnGetNonTermElement("period").AddProduction(prod);
			// semicolon-ws ::= \s* ";" \s+
			prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(";", culture, parseType),
				fnGetElement("ws"));
			// Unlike colon and period, the trailing ws here is not optional, so a semicolon must
			// be followed by whitespace; "1;2" does not split into a list.
			fnGetNonTermElement("semicolon-ws").AddProduction(prod);
			// comma-ws ::= \s* "," \s+
			prod = CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(",", culture, parseType),
				fnGetElement("ws"));

			// comma-ws serves as list-sep, word-ref-sep and phil-ref-sep alike, and it too needs
			// whitespace after the comma.
			fnGetNonTermElement("comma-ws").AddProduction(prod);

			// number-styles ::= upper-roman
			prod = CreateProduction(fnGetElement("upper-roman"));
			// number-styles leaves out the letter forms and long-arabic, so only Roman numerals or
			// plain arabic digits fill the number fields.
			fnGetNonTermElement("number-styles").AddProduction(prod);
			// number-styles ::= lower-roman
			prod = CreateProduction(fnGetElement("lower-roman"));
			fnGetNonTermElement("number-styles").AddProduction(prod);
			// number-styles ::= arabic
			prod = CreateProduction(fnGetElement("arabic"));
			fnGetNonTermElement("number-styles").AddProduction(prod);

			// start-normal-par ::= pref-table:field2 | number-styles:field2
			prod = CreateProduction(fnGetElement("pref-table").Transform(GrammarParsingResult.AsField("start-field2")));
			// In the normal chain the number is field2, not field3. Works reached through work-asc
			// have their second level directly under the work, with no book between.
			fnGetNonTermElement("start-normal-par").AddProduction(prod);
			prod = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNonTermElement("start-normal-par").AddProduction(prod);
			// end-normal-par ::= pref-table:field2 | number-styles:field2
			prod = CreateProduction(fnGetElement("pref-table").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTermElement("end-normal-par").AddProduction(prod);
			prod = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTermElement("end-normal-par").AddProduction(prod);

			// start-par ::= number-styles:field3
			prod = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field3")));
			// Paragraphs reached from a book sit at field3, one level below the book's field2.
			fnGetNonTermElement("start-par").AddProduction(prod);
			// end-par ::= number-styles:field3
			prod = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTermElement("end-par").AddProduction(prod);

			// par-word ::= section
			prod = CreateProduction(fnGetElement("section"));
			// A paragraph reference may open with a marker: § alone, or a par-table word followed
			// by a separator such as whitespace, colon, period or comma.
			fnGetNonTermElement("par-word").AddProduction(prod);
			// par-word ::= par-table word-ref-sep
			prod = CreateProduction(fnGetElement("par-table"), fnGetElement("word-ref-sep"));
			fnGetNonTermElement("par-word").AddProduction(prod);



			// start-book ::= number-styles:field2
			prod = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2")));
			// Book numbers take field2, the same level that normal-par uses for works without
			// books.
			fnGetNonTermElement("start-book").AddProduction(prod);
			// end-book ::= number-styles:field2
			prod = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNonTermElement("end-book").AddProduction(prod);
			// book-word ::= book-table
			prod = CreateProduction(fnGetElement("book-table"));
			// book-word is only used in book-word-ending-asc and book-word-asc, where word-ref-sep
			// follows it.
			fnGetNonTermElement("book-word").AddProduction(prod);



			// start-special-work ::= philo? special-work-table:field1
			prod = CreateProduction(fnGetElement("philo").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("special-work-table").Transform(GrammarParsingResult.AsField("start-field1")));
			// Special works come from special-work-table and lead into book-level references
			// through work-special-asc and work-special-ending-asc.
			fnGetNonTermElement("start-special-work").AddProduction(prod);
			// end-special-work ::= philo? special-work-table:field1
			prod = CreateProduction(fnGetElement("philo").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("special-work-table").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNonTermElement("end-special-work").AddProduction(prod);

			// start-work-app2 ::= philo? app2-work-table:field2
			prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 51) }, // app2
				fnGetElement("philo").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("app2-work-table").Transform(GrammarParsingResult.AsField("start-field2")));
			// start-work-app2 pairs start-field1 with 51 while the table word fills start-field2,
			// giving two-value points such as [51, n] that DeterminePointRenderCase renders as
			// "app2". When the call returns null for this parse type, the rule gets no
			// alternative.
			if(prod != null)
				fnGetNonTermElement("start-work-app2").AddProduction(prod);
			// end-work-app2 ::= philo? app2-work-table:field2
			prod = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 51) }, // app2
				fnGetElement("philo").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("app2-work-table").Transform(GrammarParsingResult.AsField("end-field2")));
			// End counterpart: end-field1 is paired with 51 and the table word fills end-field2.
			if(prod != null)
				fnGetNonTermElement("end-work-app2").AddProduction(prod);

			// start-app2 ::= philo? app2-table:field1
			prod = CreateProduction(fnGetElement("philo").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("app2-table").Transform(GrammarParsingResult.AsField("start-field1")));
			// start-app2 reads the app2-table entry into start-field1. The work-range rule at the
			// end can follow it with work-app2-asc, which adds an app2 work via start-work-app2.
			fnGetNonTermElement("start-app2").AddProduction(prod);
			// end-app2 ::= philo? app2-table:field1
			prod = CreateProduction(fnGetElement("philo").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("app2-table").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNonTermElement("end-app2").AddProduction(prod);

			// start-work ::= philo? work-table:field1
			prod = CreateProduction(fnGetElement("philo").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
			// A plain work is tagged field1. Through start-work it must be followed by work-asc,
			// but through start-any-work it may also stand alone or open a dash range.
			fnGetNonTermElement("start-work").AddProduction(prod);
			// end-work ::= philo? work-table:field1
			prod = CreateProduction(fnGetElement("philo").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNonTermElement("end-work").AddProduction(prod);

			// end-any-work ::= end-special-work
			prod = CreateProduction(fnGetElement("end-special-work"));
			// end-any-work and start-any-work merge the special and plain work rules, so one
			// alternative in work-range or work-ending covers both.
			fnGetNonTermElement("end-any-work").AddProduction(prod);
			// end-any-work ::= end-work
			prod = CreateProduction(fnGetElement("end-work"));
			fnGetNonTermElement("end-any-work").AddProduction(prod);
			// start-any-work ::= start-special-work
			prod = CreateProduction(fnGetElement("start-special-work"));
			fnGetNonTermElement("start-any-work").AddProduction(prod);
			// start-any-work ::= start-work
			prod = CreateProduction(fnGetElement("start-work"));
			fnGetNonTermElement("start-any-work").AddProduction(prod);



			// list-sep ::= comma-ws
			prod = CreateProduction(fnGetElement("comma-ws"));
			// list-sep joins list items. Every list alternative below sits inside a parseType !=
			// ExternalInfo check.
			fnGetNonTermElement("list-sep").AddProduction(prod);
			// list-sep ::= semicolon-ws
			prod = CreateProduction(fnGetElement("semicolon-ws"));
			fnGetNonTermElement("list-sep").AddProduction(prod);

			// book-par-sep ::= ws:book-par
			prod = CreateProduction(fnGetElement("ws").Transform(GrammarParsingResult.AsField("book-par")));
			// Each book-par-sep form is tagged book-par, so whichever separator stood between book
			// and paragraph is recorded in that field.
			fnGetNonTermElement("book-par-sep").AddProduction(prod);
			// book-par-sep ::= period:book-par
			prod = CreateProduction(fnGetElement("period").Transform(GrammarParsingResult.AsField("book-par")));
			fnGetNonTermElement("book-par-sep").AddProduction(prod);
			// book-par-sep ::= colon:book-par
			prod = CreateProduction(fnGetElement("colon").Transform(GrammarParsingResult.AsField("book-par")));
			fnGetNonTermElement("book-par-sep").AddProduction(prod);

			// word-ref-sep ::= ws
			prod = CreateProduction(fnGetElement("ws"));
			// word-ref-sep follows a marker word or a work name. It includes comma-ws but has no
			// semicolon form, so a semicolon is only ever read as list-sep.
			fnGetNonTermElement("word-ref-sep").AddProduction(prod);
			// word-ref-sep ::= colon
			prod = CreateProduction(fnGetElement("colon"));
			fnGetNonTermElement("word-ref-sep").AddProduction(prod);
			// word-ref-sep ::= period
			prod = CreateProduction(fnGetElement("period"));
			fnGetNonTermElement("word-ref-sep").AddProduction(prod);
			// word-ref-sep ::= comma-ws
			prod = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTermElement("word-ref-sep").AddProduction(prod);

			// phil-ref-sep ::= comma-ws
			prod = CreateProduction(fnGetElement("comma-ws"));
			// After a phil-table word either a comma with whitespace or plain whitespace separates
			// it from the work name.
			fnGetNonTermElement("phil-ref-sep").AddProduction(prod);
			// phil-ref-sep ::= ws
			prod = CreateProduction(fnGetElement("ws"));
			fnGetNonTermElement("phil-ref-sep").AddProduction(prod);

			// philo ::= phil-table phil-ref-sep
			prod = CreateProduction(fnGetElement("phil-table"), fnGetElement("phil-ref-sep"));
			fnGetNonTermElement("philo").AddProduction(prod);

			// anchored-common-ending ::= work-app2-ending
			prod = CreateProduction(fnGetElement("work-app2-ending"));
			// Anchored forms open with a name rather than a bare number: a work, a book word or a
			// paragraph word. The common ones are the work-level forms shared by both chains.
			fnGetNonTermElement("anchored-common-ending").AddProduction(prod);
			// anchored-common-ending ::= work-ending
			prod = CreateProduction(fnGetElement("work-ending"));
			fnGetNonTermElement("anchored-common-ending").AddProduction(prod);

			// anchored-common-range ::= work-app2-range
			prod = CreateProduction(fnGetElement("work-app2-range"));
			fnGetNonTermElement("anchored-common-range").AddProduction(prod);
			// anchored-common-range ::= work-range
			prod = CreateProduction(fnGetElement("work-range"));
			fnGetNonTermElement("anchored-common-range").AddProduction(prod);

			// anchored-normal-ending ::= par-normal-word-ending
			prod = CreateProduction(fnGetElement("par-normal-word-ending"));
			// The normal variants swap the book-based par-word and book-word forms for
			// par-normal-word forms, since there is no book level here.
			fnGetNonTermElement("anchored-normal-ending").AddProduction(prod);
			// anchored-normal-ending ::= anchored-common-ending
			prod = CreateProduction(fnGetElement("anchored-common-ending"));
			fnGetNonTermElement("anchored-normal-ending").AddProduction(prod);

			// anchored-normal-range ::= par-normal-word-range
			prod = CreateProduction(fnGetElement("par-normal-word-range"));
			fnGetNonTermElement("anchored-normal-range").AddProduction(prod);
			// anchored-normal-range ::= anchored-common-range
			prod = CreateProduction(fnGetElement("anchored-common-range"));
			fnGetNonTermElement("anchored-normal-range").AddProduction(prod);


			// anchored-ending ::= par-word-ending
			prod = CreateProduction(fnGetElement("par-word-ending"));
			// The book-based anchored ending may name a paragraph word, a book word, or a work.
			fnGetNonTermElement("anchored-ending").AddProduction(prod);
			// anchored-ending ::= book-word-ending
			prod = CreateProduction(fnGetElement("book-word-ending"));
			fnGetNonTermElement("anchored-ending").AddProduction(prod);
			// anchored-ending ::= anchored-common-ending
			prod = CreateProduction(fnGetElement("anchored-common-ending"));
			fnGetNonTermElement("anchored-ending").AddProduction(prod);

			// anchored-range ::= par-word-range
			prod = CreateProduction(fnGetElement("par-word-range"));
			fnGetNonTermElement("anchored-range").AddProduction(prod);
			// anchored-range ::= book-word-range
			prod = CreateProduction(fnGetElement("book-word-range"));
			fnGetNonTermElement("anchored-range").AddProduction(prod);
			// anchored-range ::= anchored-common-range
			prod = CreateProduction(fnGetElement("anchored-common-range"));
			fnGetNonTermElement("anchored-range").AddProduction(prod);

			// next-par ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			// next-par is what may follow list-sep after a paragraph: another paragraph range, or
			// an anchored range that names a new marker word or work.
			fnGetNonTermElement("next-par").AddProduction(prod);
			// next-par ::= par-range
			prod = CreateProduction(fnGetElement("par-range"));
			fnGetNonTermElement("next-par").AddProduction(prod);

			// par-ending-asc ::= par-ending list-sep par-table
			// appends as desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				// A paragraph ending can continue a list. In "3–5; 8", end-par reads 5 as one
				// sequence item, list-sep takes "; ", and next-par reads 8, which AsNext wraps as
				// the next item. ValidateSequence checks both the first item and the joined
				// result.
				prod = CreateProduction(fnGetElement("end-par").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-par").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				fnGetNonTermElement("par-ending-asc").AddProduction(prod);
			}
			// par-ending-asc ::= book-ending-desc-from-par? par-table
			// appends as desired-base
			prod = CreateProduction(fnGetElement("book-ending-desc-from-par").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement("end-par"));
			// Without a list, an ending may first switch book. After a dash, "4.5" is read by
			// book-ending-desc-from-par as end-field2 4 with "." as book-par, then end-par reads
			// 5.
			fnGetNonTermElement("par-ending-asc").AddProduction(prod);

			// par-ending ::= anchored-ending
			// lookaheads are preserved
			prod = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTermElement("par-ending").AddProduction(prod);
			// par-ending ::= par-ending-asc
			prod = CreateProduction(fnGetElement("par-ending-asc"));
			fnGetNonTermElement("par-ending").AddProduction(prod);

			// par-asc ::= par-table list-sep par-table
			// creates desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				// List form of par-asc: "3; 7" reads start-par 3, then next-par 7. Because
				// next-par can again hold a list, lists of any length chain through this
				// recursion.
				prod = CreateProduction(fnGetElement("start-par").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-par").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				fnGetNonTermElement("par-asc").AddProduction(prod);
			}
			// par-asc ::= par-table (book-ending-desc-from-par | par-ending)?
			// creates desired-base
			prod = CreateProduction(fnGetElement("start-par"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-ending"))
				.AsOptional(() => GrammarParsingResult.Empty()));
			// A single paragraph or a range: "3" alone, or "3–5". The dash and par-ending are
			// wrapped together as one optional part, so a dash is only taken when an ending
			// follows it.
			fnGetNonTermElement("par-asc").AddProduction(prod);

			// par-range ::= par-table book-desc-from-par? par-asc
			// copies preexisting desired-base values over
			prod = CreateProduction(fnGetElement("book-desc-from-par")
				.AsOptional(() => GrammarParsingResult.Empty()).Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-asc")).Validate(ValidateRange));
			// par-range allows a leading book. In "2.3–5", book-desc-from-par reads 2 as
			// start-field2 and "." as book-par, then par-asc supplies 3 and 5.
			fnGetNonTermElement("par-range").AddProduction(prod);



			// par-word-ending-asc ::= par-word par-ending-asc
			prod = CreateProduction(fnGetElement("par-word"), fnGetElement("par-ending-asc"));
			fnGetNonTermElement("par-word-ending-asc").AddProduction(prod);
			// par-word-ending ::= book-ending-desc-from-par-word? par-word-ending-asc
			// appends as desired-base
			prod = CreateProduction(fnGetElement("book-ending-desc-from-par-word").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("par-word-ending-asc"));
			// Here the book switch before the marker word uses word-ref-sep rather than
			// book-par-sep, so "4 § 5" reads book 4 and then a § paragraph.
			fnGetNonTermElement("par-word-ending").AddProduction(prod);

			// par-word-asc ::= par-word par-asc
			prod = CreateProduction(fnGetElement("par-word"), fnGetElement("par-asc"));
			fnGetNonTermElement("par-word-asc").AddProduction(prod);
			// par-word-range ::= book-desc-from-par-word? par-word-asc
			// copies preexisting desired-base values over
			prod = CreateProduction(fnGetElement("book-desc-from-par-word").AsOptional(() => GrammarParsingResult.Empty()).Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-word-asc")).Validate(ValidateRange));
			// Same shape as par-range, with a marker word between the optional book and the
			// paragraph range.
			fnGetNonTermElement("par-word-range").AddProduction(prod);


			// next-normal-par ::= anchored-normal-range
			prod = CreateProduction(fnGetElement("anchored-normal-range"));
			fnGetNonTermElement("next-normal-par").AddProduction(prod);
			// next-normal-par ::= par-normal-range
			prod = CreateProduction(fnGetElement("par-normal-range"));
			// The normal chain repeats the paragraph rules with field2 numbers and pref-table
			// values, for works with no book level. None of its rules take a book prefix.
			fnGetNonTermElement("next-normal-par").AddProduction(prod);

			// par-normal-ending-asc ::= par-normal-ending list-sep par-table
			// appends as desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				prod = CreateProduction(fnGetElement("end-normal-par").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-normal-par").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				fnGetNonTermElement("par-normal-ending-asc").AddProduction(prod);
			}
			// par-normal-ending-asc ::= par-normal-ending
			// appends as desired-base
			prod = CreateProduction(fnGetElement("end-normal-par"));
			// The non-list normal ending is a bare end-normal-par; unlike par-ending-asc, it
			// cannot switch book first.
			fnGetNonTermElement("par-normal-ending-asc").AddProduction(prod);

			// par-normal-ending ::= anchored-normal-ending
			// lookaheads are preserved
			prod = CreateProduction(fnGetElement("anchored-normal-ending"));
			fnGetNonTermElement("par-normal-ending").AddProduction(prod);
			// par-normal-ending ::= par-normal-ending-asc
			prod = CreateProduction(fnGetElement("par-normal-ending-asc"));
			fnGetNonTermElement("par-normal-ending").AddProduction(prod);

			// par-normal-asc ::= par-table list-sep par-table
			// creates desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				prod = CreateProduction(fnGetElement("start-normal-par").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-normal-par").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				fnGetNonTermElement("par-normal-asc").AddProduction(prod);
			}
			// par-normal-asc ::= par-table (par-normal-ending)?
			// creates desired-base
			prod = CreateProduction(fnGetElement("start-normal-par"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-normal-ending"))
				.AsOptional(() => GrammarParsingResult.Empty()));
			// Like par-asc, the dash is taken only together with an ending; "12" alone or "12–14"
			// both match.
			fnGetNonTermElement("par-normal-asc").AddProduction(prod);

			// par-normal-range ::= par-normal-asc
			// copies preexisting desired-base values over
			prod = CreateProduction(fnGetElement("par-normal-asc").Validate(ValidateRange).Validate(ValidateRange));
			fnGetNonTermElement("par-normal-range").AddProduction(prod);



			// par-normal-word-ending-asc ::= par-word par-normal-ending-asc
			prod = CreateProduction(fnGetElement("par-word"), fnGetElement("par-normal-ending-asc"));
			fnGetNonTermElement("par-normal-word-ending-asc").AddProduction(prod);
			// par-normal-word-ending ::= par-normal-word-ending-asc
			// appends as desired-base
			prod = CreateProduction(fnGetElement("par-normal-word-ending-asc"));
			fnGetNonTermElement("par-normal-word-ending").AddProduction(prod);

			// par-normal-word-asc ::= par-word par-normal-asc
			prod = CreateProduction(fnGetElement("par-word"), fnGetElement("par-normal-asc"));
			// A normal reference may open with § or a par-table word before its field2 number.
			fnGetNonTermElement("par-normal-word-asc").AddProduction(prod);
			// par-normal-word-range ::= par-normal-word-asc
			// copies preexisting desired-base values over
			prod = CreateProduction(fnGetElement("par-normal-word-asc").Validate(ValidateRange).Validate(ValidateRange));
			fnGetNonTermElement("par-normal-word-range").AddProduction(prod);



			// next-book ::= anchored-range
			prod = CreateProduction(fnGetElement("anchored-range"));
			// next-book is what may follow list-sep after a book: another book range, or an
			// anchored range.
			fnGetNonTermElement("next-book").AddProduction(prod);
			// next-book ::= book-range
			prod = CreateProduction(fnGetElement("book-range"));
			fnGetNonTermElement("next-book").AddProduction(prod);

			// book-ending-cont ::= book-par-sep par-ending-asc
			// appends as desired-base
			prod = CreateProduction(fnGetElement("book-par-sep"), fnGetElement("par-ending-asc"));
			// After an end book, the ending can go on into a paragraph. In "2–4.6", book-cont
			// takes the dash, book-ending-asc reads end book 4, and this rule reads "." and end
			// paragraph 6.
			fnGetNonTermElement("book-ending-cont").AddProduction(prod);
			// book-ending-cont ::= word-ref-sep par-word-ending-asc
			// appends as desired-base
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("par-word-ending-asc"));
			fnGetNonTermElement("book-ending-cont").AddProduction(prod);

			// book-ending-desc-from-par ::= end-book book-par-sep
			prod = CreateProduction(fnGetElement("end-book"), fnGetElement("book-par-sep"));
			// Used as the optional book switch at the start of par-ending-asc.
			fnGetNonTermElement("book-ending-desc-from-par").AddProduction(prod);
			// book-ending-desc-from-par-word ::= end-book word-ref-sep
			prod = CreateProduction(fnGetElement("end-book"), fnGetElement("word-ref-sep"));
			// Used as the optional book switch at the start of par-word-ending.
			fnGetNonTermElement("book-ending-desc-from-par-word").AddProduction(prod);

			// book-ending-asc ::= end-book list-sep next-book
			// appends as desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				// List form: an end book followed by list-sep and next-book, as in "2–4; 7".
				prod = CreateProduction(fnGetElement("end-book").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-book").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				fnGetNonTermElement("book-ending-asc").AddProduction(prod);
			}
			// book-ending-asc ::= end-book book-ending-cont?
			// appends as desired-base
			prod = CreateProduction(fnGetElement("end-book"), fnGetElement("book-ending-cont").AsOptional(() => GrammarParsingResult.Empty()));
			// Without book-ending-cont, the range ends at book level only, as in "2–4".
			fnGetNonTermElement("book-ending-asc").AddProduction(prod);

			// book-ending ::= anchored-ending
			prod = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTermElement("book-ending").AddProduction(prod);
			// book-ending ::= book-ending-asc
			prod = CreateProduction(fnGetElement("book-ending-asc"));
			fnGetNonTermElement("book-ending").AddProduction(prod);

			// book-cont ::= dash book-ending
			prod = CreateProduction(fnGetElement("dash"), fnGetElement("book-ending"));
			// The three ways a start book can continue: a dash to a book ending, a book-par-sep
			// into a paragraph range, or word-ref-sep into a marker-word paragraph range.
			fnGetNonTermElement("book-cont").AddProduction(prod);
			// book-cont ::= book-par-sep par-asc
			prod = CreateProduction(fnGetElement("book-par-sep"), fnGetElement("par-asc"));
			fnGetNonTermElement("book-cont").AddProduction(prod);
			// book-cont ::= word-ref-sep par-word-asc
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("par-word-asc"));
			fnGetNonTermElement("book-cont").AddProduction(prod);

			// book-desc-from-par ::= start-book book-par-sep
			prod = CreateProduction(fnGetElement("start-book"), fnGetElement("book-par-sep"));
			// Used as the optional leading book in par-range.
			fnGetNonTermElement("book-desc-from-par").AddProduction(prod);
			// book-desc-from-par-word ::= start-book word-ref-sep
			prod = CreateProduction(fnGetElement("start-book"), fnGetElement("word-ref-sep"));
			fnGetNonTermElement("book-desc-from-par-word").AddProduction(prod);

			// book-asc ::= start-book list-sep next-book
			// creates desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				// List form of book-asc: "2; 5" reads start book 2 and then next-book 5 as the
				// next item.
				prod = CreateProduction(fnGetElement("start-book").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-book").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				fnGetNonTermElement("book-asc").AddProduction(prod);
			}
			// book-asc ::= start-book book-cont?
			// creates desired-base
			prod = CreateProduction(fnGetElement("start-book"), fnGetElement("book-cont").AsOptional(() => GrammarParsingResult.Empty()));
			// "2" alone, "2–4", or "2.3–5", where book-cont goes down into par-asc.
			fnGetNonTermElement("book-asc").AddProduction(prod);

			// book-range ::= book-asc
			// copies preexisting desired-base values over
			prod = CreateProduction(fnGetElement("book-asc").Validate(ValidateRange).Validate(ValidateRange));
			fnGetNonTermElement("book-range").AddProduction(prod);



			// book-word-ending-asc ::= book-word word-ref-sep book-ending-asc
			prod = CreateProduction(fnGetElement("book-word"), fnGetElement("word-ref-sep"), fnGetElement("book-ending-asc"));
			// A book word must be followed by word-ref-sep before the book numbers.
			fnGetNonTermElement("book-word-ending-asc").AddProduction(prod);
			// book-word-ending ::= book-word-ending-asc
			prod = CreateProduction(fnGetElement("book-word-ending-asc"));
			fnGetNonTermElement("book-word-ending").AddProduction(prod);

			// book-word-asc ::= book-word word-ref-sep book-asc
			prod = CreateProduction(fnGetElement("book-word"), fnGetElement("word-ref-sep"), fnGetElement("book-asc"));
			fnGetNonTermElement("book-word-asc").AddProduction(prod);
			// book-word-range ::= book-word-asc
			// copies preexisting desired-base values over
			prod = CreateProduction(fnGetElement("book-word-asc").Validate(ValidateRange).Validate(ValidateRange));
			fnGetNonTermElement("book-word-range").AddProduction(prod);


			// work-app2-ending ::= end-work-app2 list-sep anchored-range
			// appends as desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				// The app2 ending can continue a list with any anchored range after list-sep.
				prod = CreateProduction(fnGetElement("end-work-app2").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				fnGetNonTermElement("work-app2-ending").AddProduction(prod);
			}
			// work-app2-ending ::= end-work-app2
			prod = CreateProduction(fnGetElement("end-work-app2"));
			fnGetNonTermElement("work-app2-ending").AddProduction(prod);

			// work-app2-range ::= start-work-app2 list-sep anchored-range
			// creates desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				// List form: an app2 work start, list-sep, then an anchored range as the next
				// item.
				prod = CreateProduction(fnGetElement("start-work-app2").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				fnGetNonTermElement("work-app2-range").AddProduction(prod);
			}
			// work-app2-range ::= start-work-app2 (dash anchored-ending)?
			// creates desired-base
			prod = CreateProduction(fnGetElement("start-work-app2").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine,
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(() => 
				GrammarParsingResult.Empty())).Validate(ValidateRange));
			// ValidateRange runs on the start alone and again on the start combined with the
			// optional dash ending.
			fnGetNonTermElement("work-app2-range").AddProduction(prod);




			// work-special-ending-asc ::= word-ref-sep book-ending-asc
			// appends as prevous-base
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("book-ending-asc"));
			// An ending that names a special work must go on into its book part, either directly
			// or after a book word.
			fnGetNonTermElement("work-special-ending-asc").AddProduction(prod);
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("book-word-ending-asc"));
			fnGetNonTermElement("work-special-ending-asc").AddProduction(prod);

			// work-app2-ending-asc ::= word-ref-sep work-app2-ending
			// appends as prevous-base
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("work-app2-ending"));
			// After an app2 ending, a separator may introduce an app2 work ending.
			fnGetNonTermElement("work-app2-ending-asc").AddProduction(prod);

			// work-ending-asc ::= word-ref-sep par-normal-ending-asc
			// appends as prevous-base
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("par-normal-ending-asc"));
			// After a plain work in an ending, a separator leads to a field2 ending from the
			// normal chain, with or without a marker word.
			fnGetNonTermElement("work-ending-asc").AddProduction(prod);
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("par-normal-word-ending-asc"));
			fnGetNonTermElement("work-ending-asc").AddProduction(prod);


			// work-ending ::= end-any-work list-sep anchored-range
			// appends as desired-base
			if(parseType != ParseType.ExternalInfo)
			{
				// This work-ending list form and several alternatives below go through the
				// parseType overload and are added only when it returns a production.
				prod = CreateProduction(parseType, null, 0, null, fnGetElement("end-any-work").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				if(prod != null) fnGetNonTermElement("work-ending").AddProduction(prod);
			}
			// work-ending ::= end-special-work work-special-ending-asc
			// appends as desired-base, or prevous-base?
			prod = CreateProduction(fnGetElement("end-special-work"), fnGetElement("work-special-ending-asc"));
			// A special work at the end of a range needs its book part here. The bare special work
			// is covered by the end-any-work alternative at the end of this group.
			fnGetNonTermElement("work-ending").AddProduction(prod);
			// work-ending ::= work-app2-ending
			// appends as desired-base, or prevous-base?
			prod = CreateProduction(parseType, null, 0, null, fnGetElement("work-app2-ending"));
			if(prod != null) fnGetNonTermElement("work-ending").AddProduction(prod);
			// work-ending ::= end-app2 work-app2-ending-asc? | end-work work-ending-asc | end-any-work
			// appends as preferred-base, or desired-base?
			prod = CreateProduction(parseType, null, 0, null, fnGetElement("end-app2"), fnGetElement("work-app2-ending-asc").AsOptional(() => GrammarParsingResult.Empty()));
			// end-app2 may stand alone or go on into an app2 work ending.
			if(prod != null) fnGetNonTermElement("work-ending").AddProduction(prod);
			prod = CreateProduction(fnGetElement("end-work"), fnGetElement("work-ending-asc"));
			// A plain end-work needs work-ending-asc here; the bare name is reachable only through
			// the end-any-work alternative.
			fnGetNonTermElement("work-ending").AddProduction(prod);
			prod = CreateProduction(parseType, null, 0, null, fnGetElement("end-any-work"));
			if(prod != null) fnGetNonTermElement("work-ending").AddProduction(prod);


			// work-special-asc ::= word-ref-sep book-asc
			// creates desired-base
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("book-asc"));
			// After a special work comes a book reference, either directly or after a book word.
			fnGetNonTermElement("work-special-asc").AddProduction(prod);
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("book-word-asc"));
			fnGetNonTermElement("work-special-asc").AddProduction(prod);

			// work-app2-asc ::= word-ref-sep work-app2-range
			// creates desired-base
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("work-app2-range"));
			// After start-app2, a separator may lead into an app2 work range.
			fnGetNonTermElement("work-app2-asc").AddProduction(prod);

			// work-asc ::= word-ref-sep par-normal-asc
			// creates desired-base
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("par-normal-asc"));
			// After a plain work comes a field2 reference from the normal chain, with or without a
			// marker word, never a book-based paragraph.
			fnGetNonTermElement("work-asc").AddProduction(prod);
			prod = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("par-normal-word-asc"));
			fnGetNonTermElement("work-asc").AddProduction(prod);


			// work-range ::= start-any-work list-sep anchored-range
			// copies preexisting desired-base values over
			if(parseType != ParseType.ExternalInfo)
			{
				// List form: any work name, list-sep, then an anchored range as the next item.
				prod = CreateProduction(parseType, null, 0, null, fnGetElement("start-any-work").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence));
				if(prod != null) fnGetNonTermElement("work-range").AddProduction(prod);
			}
			// work-range ::= start-any-work (dash anchored-ending)?
			// copies preexisting desired-base values over
			prod = CreateProduction(parseType, null, 0, null, fnGetElement("start-any-work").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine,
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(() => 
				GrammarParsingResult.Empty())).Validate(ValidateRange));
			// A work name alone, or a range from one work to an anchored ending, which may name
			// another work or a deeper reference.
			if(prod != null) fnGetNonTermElement("work-range").AddProduction(prod);
			// work-range ::= start-special-work work-special-asc
			// copies preexisting desired-base values over
			prod = CreateProduction(fnGetElement("start-special-work").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("work-special-asc")).Validate(ValidateRange));
			// A special work opening a reference must be followed by work-special-asc, so its book
			// part is required.
			fnGetNonTermElement("work-range").AddProduction(prod);
			// work-range ::= work-app2-range
			// copies preexisting desired-base values over, or makes desired-base independent?
			prod = CreateProduction(parseType, null, 0, null, fnGetElement("work-app2-range"));
			if(prod != null) fnGetNonTermElement("work-range").AddProduction(prod);
			// start-app2 with an optional app2 work part, validated as a range before and after
			// the optional part is joined.
			prod = CreateProduction(parseType, null, 0, null, fnGetElement("start-app2").Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("work-app2-asc").AsOptional(() => GrammarParsingResult.Empty())).Validate(ValidateRange));
			if(prod != null) fnGetNonTermElement("work-range").AddProduction(prod);
			// work-range ::= start-work work-asc
			// copies preexisting desired-base values over
			prod = CreateProduction(fnGetElement("start-work").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("work-asc")).Validate(ValidateRange));
			// A plain work opening a reference must be followed by work-asc, so a field2 reference
			// is required on this path.
			fnGetNonTermElement("work-range").AddProduction(prod);



			// detect and parse both start at work-range, so text is only recognized when it opens
			// with a work name, special or app2 work, possibly after a philo prefix.
			prod = CreateProduction(fnGetElement("work-range"));
			fnGetNonTermElement("detect").AddProduction(prod);
			prod = CreateProduction(fnGetElement("work-range"));
			fnGetNonTermElement("parse").AddProduction(prod);
			// Each level root accepts anchored-range, which names its own work, book word or
			// paragraph word. parse-level2 adds a book-range with no work, and parse-level3 adds a
			// par-range with no work or book.
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTermElement("parse-level1").AddProduction(prod);
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTermElement("parse-level2").AddProduction(prod);
			prod = CreateProduction(fnGetElement("book-range"));
			fnGetNonTermElement("parse-level2").AddProduction(prod);
			prod = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTermElement("parse-level3").AddProduction(prod);
			prod = CreateProduction(fnGetElement("par-range"));
			fnGetNonTermElement("parse-level3").AddProduction(prod);
			// parse-none and parse-data-type resolve, in that chain, to the same work-range
			// grammar as parse.
			prod = CreateProduction(fnGetElement("parse"));
			fnGetNonTermElement("parse-none").AddProduction(prod);
			prod = CreateProduction(fnGetElement("parse-none"));
			fnGetNonTermElement("parse-data-type").AddProduction(prod);

			// The dictionary holds every named element, including rules created only by lookup;
			// roots are picked from it by name.
			return dictElements;
		}
	}
}
