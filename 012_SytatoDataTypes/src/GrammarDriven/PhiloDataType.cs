/*
 * Builds a citation grammar for Philo in which a reference runs from a work title, through an
 * optional book number, down to a paragraph number, with each level held in a start/end field
 * pair. GenerateGrammar fills one dictionary of named elements: terminals first, then
 * non-terminals whose productions refer to each other by name, so a rule may be used before it
 * gets its own productions. Works matched from the special-work table go on to book and paragraph
 * levels, while ordinary works go straight to paragraph numbers. Comma- or semicolon-separated
 * lists are added only for parse types other than ParseType.Forward, and the head names (detect,
 * parse, parse-level1..3) set how high a citation must start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// PhiloDataType is a subclass of GrammarDrivenDataTypeBase that defines the grammar needed to parse text
	/// based on content defined for Philo. This data type is quite different from that of others in that
	/// Philo uses numbers in its citations. The grammar is based on the number styles that Sytato supports
	/// defined by the <see cref="NumberStyle"/> enumeration. Simply use this class as you would any other data
	/// type and you will be using this unique citations structure.
	/// </summary>
	public sealed class PhiloDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only hands the name to the base class; the grammar is not built here.
		/// </summary>
		public PhiloDataType(string strName) : base(strName) { }
		
		/// <summary>
		/// The fields hierarchy to use when replacing the full reference value.
		/// </summary>
		protected override string[] StartHierarchy
		{
			// Index 0 is the work, 1 the book and 2 the paragraph; the start-work, start-book and
			// start-par productions below tag their matches with exactly these names.
			get { return new[] { "start-field1", "start-field2", "start-field3" }; }
		}

		/// <summary>
		/// The fields hierarchy to use when replacing the ending of a reference.
		/// </summary>
		protected override string[] EndHierarchy
		{
			// Mirrors StartHierarchy; the end-work, end-book and end-par productions tag their
			// matches with these names.
			get { return new[] { "end-field1", "end-field2", "end-field3" }; }
		}

		/// <summary>
		/// The fields that need to be un-set when finding an inconsistent value in the highest hierarchy
		/// in the full reference value.
		/// </summary>
		protected override string[] LinkedFields
		{
			// Lists the book and paragraph fields of both sides, the two levels below the work
			// held in start-field1 and end-field1.
			get { return new[] { "start-field2", "end-field2", "start-field3", "end-field3" }; }
		}

		/// <summary>
		/// The set of fields that are basically the value of the data type before any others are parsed.
		/// </summary>
		protected override string[] ConsistentFields
		{
			// book-par is the field that every book-par-sep match (whitespace, period or colon
			// between a book and a paragraph number) is tagged with below.
			get { return new[] { "book-par" }; }
		}

		/// <summary>
		/// Hides the base Create with new; it builds the instance and calls Initialize on it before
		/// returning it.
		/// </summary>
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new PhiloDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <summary>
		/// Returns a fresh dictionary on each call; culture reaches only the MatchString
		/// punctuation and the title-table lookups, while parseType decides whether the list
		/// productions and the parseType-aware CreateProduction results are added.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Maps every grammar name to its element; it is both the result and the lookup used
			// while building, so all references to one name share one instance.
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Returns the element already stored under the name or stores a new empty NonTerminal
			// for it, which lets a rule be referenced before its productions exist, e.g.
			// book-ending-desc-from-par is used inside par-ending-asc well before its own
			// production is added.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
				str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// Casts with as, so it yields null for any name whose stored element is not a
			// NonTerminal; it is only used on names that receive productions in this method.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnNonTerminal =
				str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			#region Terminals and Special Non-Terminals

			// These Add calls must come before any fnGetElement call for the same names: a
			// placeholder stored first would make Dictionary.Add throw on the duplicate key.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches one or two digits, a culture-specific comma and three digits, joins the
			// original texts and computes the value from the two number parts (list[1] is the
			// comma), e.g. "12,345" gives 12 × 1000 + 345 = 12345.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal => {
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
				{
					NumberStyle = NumberStyle.Arabic,
					NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
				}, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
				{
					NumberStyle = NumberStyle.Arabic,
					NumericValue = int.Parse(str)
				}, str => Regex.IsMatch(str, "[0-9]{1,2}")), MatchString(",", culture, parseType), new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
				{
					NumberStyle = NumberStyle.Arabic,
					NumericValue = int.Parse(str)
				}, str => Regex.IsMatch(str, "[0-9]{3}"))));
			}));

			#endregion

			#region Hard Coded Values

			// Both work tables read the same "work" title set with the same two extra arguments;
			// they differ only in the helper used, and the special one is what start-special-work
			// and end-special-work match.
			dictElements.Add(
				"work-table",
				ValuesFromTitleTable(culture, parseType, "work-table", "work", "21", "37"));

			dictElements.Add(
				"special-work-table",
				SpecificValuesFromTitleTable(culture, parseType, "special-work-table", "work", "21", "37"));

			// Book, paragraph and philo words each come from their own title set; they supply the
			// wording used by book-word, par-word and the philo prefix.
			dictElements.Add(
				"book-table",
				ValuesFromTitleTable(culture, parseType, "book-table", "book"));

			dictElements.Add(
				"par-table",
				ValuesFromTitleTable(culture, parseType, "par-table", "par"));

			dictElements.Add(
				"phil-table",
				ValuesFromTitleTable(culture, parseType, "phil-table", "phil"));

			#endregion

			#region Punctuation

			// One or two section signs, with trailing whitespace taken as optional so the
			// paragraph number can follow directly.
			fnNonTerminal("section").AddProduction(CreateProduction(
				MatchRegex(@"§{1,2}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// \p{Pd} accepts any Unicode dash punctuation, so hyphens and en or em dashes all
			// split a range; whitespace on either side is optional.
			fnNonTerminal("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			fnNonTerminal("colon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			fnNonTerminal("period").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// Unlike colon and period, these require a ws match after the mark, where those two
			// take it as optional.
			fnNonTerminal("semicolon-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")));
			fnNonTerminal("comma-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")));

			#endregion

			#region Numbers

			// Only upper Roman, lower Roman and Arabic numerals count as level numbers in the
			// rules below.
			fnNonTerminal("number-styles").AddProduction(CreateProduction(fnGetElement("upper-roman")));
			fnNonTerminal("number-styles").AddProduction(CreateProduction(fnGetElement("lower-roman")));
			fnNonTerminal("number-styles").AddProduction(CreateProduction(fnGetElement("arabic")));

			#endregion

			#region Work/Book/Par/Philo base productions

			#region Par productions

			// Paragraph numbers are tagged as the third field of each hierarchy.
			fnNonTerminal("start-par").AddProduction(CreateProduction(
				fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field3"))));
			fnNonTerminal("end-par").AddProduction(CreateProduction(
				fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field3"))));
			// The section form carries its own optional whitespace, while the par-table form needs
			// a word-ref-sep (whitespace, colon, period or comma) before the number.
			fnNonTerminal("par-word").AddProduction(CreateProduction(fnGetElement("section")));
			fnNonTerminal("par-word").AddProduction(CreateProduction(fnGetElement("par-table"), fnGetElement("word-ref-sep")));
			
			#endregion

			#region Book productions

			// Book numbers are tagged as the second field; book-word takes a book-table entry
			// alone, and the rules using it add the separator themselves.
			fnNonTerminal("start-book").AddProduction(CreateProduction(
				fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2"))));
			fnNonTerminal("end-book").AddProduction(CreateProduction(
				fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2"))));
			fnNonTerminal("book-word").AddProduction(CreateProduction(fnGetElement("book-table")));

			#endregion

			#region Work productions

			// The philo prefix is optional before either kind of work; only the table match
			// becomes start-field1 or end-field1, the prefix gets no field.
			fnNonTerminal("start-special-work").AddProduction(CreateProduction(
				fnGetElement("philo").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("special-work-table").Transform(GrammarParsingResult.AsField("start-field1"))));
			fnNonTerminal("end-special-work").AddProduction(CreateProduction(
				fnGetElement("philo").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("special-work-table").Transform(GrammarParsingResult.AsField("end-field1"))));

			fnNonTerminal("start-work").AddProduction(CreateProduction(
				fnGetElement("philo").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))));
			fnNonTerminal("end-work").AddProduction(CreateProduction(
				fnGetElement("philo").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))));

			// These accept either table, for places where a work with no lower levels is enough.
			fnNonTerminal("end-any-work").AddProduction(CreateProduction(fnGetElement("end-special-work")));
			fnNonTerminal("end-any-work").AddProduction(CreateProduction(fnGetElement("end-work")));

			fnNonTerminal("start-any-work").AddProduction(CreateProduction(fnGetElement("start-special-work")));
			fnNonTerminal("start-any-work").AddProduction(CreateProduction(fnGetElement("start-work")));

			#endregion

			#region List/Reference/Word Separators

			// Used between items in the non-Forward list productions; both forms need whitespace
			// after the mark.
			fnNonTerminal("list-sep").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			fnNonTerminal("list-sep").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));

			// Each alternative tags its match as book-par, so the separator used between book and
			// paragraph lands in the field named by ConsistentFields.
			fnNonTerminal("book-par-sep").AddProduction(CreateProduction(fnGetElement("ws").Transform(GrammarParsingResult.AsField("book-par"))));
			fnNonTerminal("book-par-sep").AddProduction(CreateProduction(fnGetElement("period").Transform(GrammarParsingResult.AsField("book-par"))));
			fnNonTerminal("book-par-sep").AddProduction(CreateProduction(fnGetElement("colon").Transform(GrammarParsingResult.AsField("book-par"))));

			// Sits between a word (a title, book word or par word) and what follows it; it accepts
			// comma-ws as well, which book-par-sep does not.
			fnNonTerminal("word-ref-sep").AddProduction(CreateProduction(fnGetElement("ws")));
			fnNonTerminal("word-ref-sep").AddProduction(CreateProduction(fnGetElement("colon")));
			fnNonTerminal("word-ref-sep").AddProduction(CreateProduction(fnGetElement("period")));
			fnNonTerminal("word-ref-sep").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			fnNonTerminal("phil-ref-sep").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			fnNonTerminal("phil-ref-sep").AddProduction(CreateProduction(fnGetElement("ws")));

			// A phil-table word must be followed by a comma or whitespace to count as the prefix.
			fnNonTerminal("philo").AddProduction(CreateProduction(fnGetElement("phil-table"), fnGetElement("phil-ref-sep")));

			#endregion

			#endregion

			#region Anchored head productions

			// Anchored forms start with a word (a work title, book word or par word) rather than a
			// bare number; the normal variants leave out the book-word forms.
			fnNonTerminal("anchored-normal-ending").AddProduction(CreateProduction(fnGetElement("par-normal-word-ending")));
			fnNonTerminal("anchored-normal-ending").AddProduction(CreateProduction(fnGetElement("work-ending")));
			fnNonTerminal("anchored-normal-range").AddProduction(CreateProduction(fnGetElement("par-normal-word-range")));
			fnNonTerminal("anchored-normal-range").AddProduction(CreateProduction(fnGetElement("work-range")));

			fnNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("par-word-ending")));
			fnNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("book-word-ending")));
			fnNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("work-ending")));
			fnNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("par-word-range")));
			fnNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("book-word-range")));
			fnNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("work-range")));

			// What may follow a list separator after a paragraph: either a new anchored citation
			// or another paragraph range.
			fnNonTerminal("next-par").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			fnNonTerminal("next-par").AddProduction(CreateProduction(fnGetElement("par-range")));

			// For parse types other than ParseType.Forward: an end paragraph, a list separator and
			// a further range tagged through AsNext, with ValidateSequence checking the first item
			// and the whole chain. Each -asc rule below repeats this pattern at its own level.
			if (ParseType.Forward != parseType)
				fnNonTerminal("par-ending-asc").AddProduction(CreateProduction(
					fnGetElement("end-par").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-par").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)));
			// The plain ending may restate the book, e.g. in "3.7-4.2" the "4." matches
			// book-ending-desc-from-par so 4 becomes end-field2, and 2 becomes end-field3.
			fnNonTerminal("par-ending-asc").AddProduction(CreateProduction(
				fnGetElement("book-ending-desc-from-par").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-par")));
			fnNonTerminal("par-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
			fnNonTerminal("par-ending").AddProduction(CreateProduction(fnGetElement("par-ending-asc")));

			if (ParseType.Forward != parseType)
				fnNonTerminal("par-asc").AddProduction(CreateProduction(
					fnGetElement("start-par").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-par").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)));
			// A start paragraph alone, or followed by a dash and an ending; the dash and ending
			// are taken or skipped as one unit.
			fnNonTerminal("par-asc").AddProduction(CreateProduction(
				fnGetElement("start-par"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-ending")).AsOptional(GrammarParsingResult.Empty)));
			// An optional leading book (start-book plus book-par-sep), then the paragraph part;
			// ValidateRange checks the prefix and again the combined result.
			fnNonTerminal("par-range").AddProduction(CreateProduction(
				fnGetElement("book-desc-from-par").AsOptional(GrammarParsingResult.Empty)
					.Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-asc"))
					.Validate(ValidateRange)));

			fnNonTerminal("par-word-ending-asc").AddProduction(CreateProduction(
				fnGetElement("par-word"),
				fnGetElement("par-ending-asc")));

			// Like par-ending-asc with a par word before the number; a book restated before that
			// word is closed by word-ref-sep instead of book-par-sep.
			fnNonTerminal("par-word-ending").AddProduction(CreateProduction(
				fnGetElement("book-ending-desc-from-par-word").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("par-word-ending-asc")));

			fnNonTerminal("par-word-asc").AddProduction(CreateProduction(
				fnGetElement("par-word"),
				fnGetElement("par-asc")));
			fnNonTerminal("par-word-range").AddProduction(CreateProduction(
				fnGetElement("book-desc-from-par-word").AsOptional(GrammarParsingResult.Empty)
					.Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-word-asc"))
					.Validate(ValidateRange)));

			// The normal chain mirrors the par rules without book parts: par-normal-ending-asc is
			// only end-par and par-normal-range has no leading book, because these rules follow
			// ordinary works, which go from title to paragraph.
			fnNonTerminal("next-normal-par").AddProduction(CreateProduction(fnGetElement("anchored-normal-range")));

			fnNonTerminal("next-normal-par").AddProduction(CreateProduction(fnGetElement("par-normal-range")));

			if (ParseType.Forward != parseType)
				fnNonTerminal("par-normal-ending-asc").AddProduction(CreateProduction(
					fnGetElement("end-par").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-normal-par").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)));
			fnNonTerminal("par-normal-ending-asc").AddProduction(CreateProduction(fnGetElement("end-par")));
			fnNonTerminal("par-normal-ending").AddProduction(CreateProduction(fnGetElement("anchored-normal-ending")));
			fnNonTerminal("par-normal-ending").AddProduction(CreateProduction(fnGetElement("par-normal-ending-asc")));

			if (ParseType.Forward != parseType)
				fnNonTerminal("par-normal-asc").AddProduction(CreateProduction(
					fnGetElement("start-par").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-normal-par").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)));
			fnNonTerminal("par-normal-asc").AddProduction(CreateProduction(
				fnGetElement("start-par"),
				fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-normal-ending")).AsOptional(GrammarParsingResult.Empty)));

			fnNonTerminal("par-normal-range").AddProduction(CreateProduction(
				fnGetElement("par-normal-asc").Validate(ValidateRange).Validate(ValidateRange)));

			fnNonTerminal("par-normal-word-ending-asc").AddProduction(CreateProduction(
				fnGetElement("par-word"),
				fnGetElement("par-normal-ending-asc")));

			fnNonTerminal("par-normal-word-ending").AddProduction(CreateProduction(fnGetElement("par-normal-word-ending-asc")));

			fnNonTerminal("par-normal-word-asc").AddProduction(CreateProduction(
				fnGetElement("par-word"),
				fnGetElement("par-normal-asc")));
			fnNonTerminal("par-normal-word-range").AddProduction(CreateProduction(
				fnGetElement("par-normal-word-asc").Validate(ValidateRange).Validate(ValidateRange)));

			#endregion

			#region Unanchored head productions

			// The list continuation after a book: a new anchored citation or another book range.
			fnNonTerminal("next-book").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			fnNonTerminal("next-book").AddProduction(CreateProduction(fnGetElement("book-range")));

			// After an end book, the ending may go down to a paragraph either through a number
			// separator or through a par word.
			fnNonTerminal("book-ending-cont").AddProduction(CreateProduction(
				fnGetElement("book-par-sep"),
				fnGetElement("par-ending-asc")));
			fnNonTerminal("book-ending-cont").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("par-word-ending-asc")));
			fnNonTerminal("book-ending-desc-from-par").AddProduction(CreateProduction(
				fnGetElement("end-book"),
				fnGetElement("book-par-sep")));
			fnNonTerminal("book-ending-desc-from-par-word").AddProduction(CreateProduction(
				fnGetElement("end-book"),
				fnGetElement("word-ref-sep")));

			if (ParseType.Forward != parseType)
				fnNonTerminal("book-ending-asc").AddProduction(CreateProduction(
					fnGetElement("end-book").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-book").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)));
			// e.g. "3-4.2": after the dash, end book 4 is end-field2, and book-ending-cont ".2"
			// makes 2 end-field3.
			fnNonTerminal("book-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-book"),
				fnGetElement("book-ending-cont").AsOptional(GrammarParsingResult.Empty)));
			fnNonTerminal("book-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
			fnNonTerminal("book-ending").AddProduction(CreateProduction(fnGetElement("book-ending-asc")));
			// Lets a start book go on by a dash to an ending or down to a paragraph, e.g. "3.7-9"
			// gives start-field2 = 3, book-par ".", start-field3 = 7 and, through par-ending,
			// end-field3 = 9.
			fnNonTerminal("book-cont").AddProduction(CreateProduction(
				fnGetElement("dash"),
				fnGetElement("book-ending")));
			fnNonTerminal("book-cont").AddProduction(CreateProduction(
				fnGetElement("book-par-sep"),
				fnGetElement("par-asc")));
			fnNonTerminal("book-cont").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("par-word-asc")));
			fnNonTerminal("book-desc-from-par").AddProduction(CreateProduction(
				fnGetElement("start-book"),
				fnGetElement("book-par-sep")));
			fnNonTerminal("book-desc-from-par-word").AddProduction(CreateProduction(
				fnGetElement("start-book"),
				fnGetElement("word-ref-sep")));

			if (ParseType.Forward != parseType)
				fnNonTerminal("book-asc").AddProduction(CreateProduction(
					fnGetElement("start-book").Validate(ValidateSequence)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-book").Transform(GrammarParsingResult.AsNext))
					.Validate(ValidateSequence)));
			fnNonTerminal("book-asc").AddProduction(CreateProduction(
				fnGetElement("start-book"),
				fnGetElement("book-cont").AsOptional(GrammarParsingResult.Empty)));

			fnNonTerminal("book-range").AddProduction(CreateProduction(
				fnGetElement("book-asc").Validate(ValidateRange).Validate(ValidateRange)));

			// A book word, a separator and the book ending; book-word-asc below has the same shape
			// for the start side.
			fnNonTerminal("book-word-ending-asc").AddProduction(CreateProduction(
				fnGetElement("book-word"),
				fnGetElement("word-ref-sep"),
				fnGetElement("book-ending-asc")));

			fnNonTerminal("book-word-ending").AddProduction(CreateProduction(fnGetElement("book-word-ending-asc")));

			fnNonTerminal("book-word-asc").AddProduction(CreateProduction(
				fnGetElement("book-word"),
				fnGetElement("word-ref-sep"),
				fnGetElement("book-asc")));
			fnNonTerminal("book-word-range").AddProduction(CreateProduction(
				fnGetElement("book-word-asc").Validate(ValidateRange).Validate(ValidateRange)));

			#endregion

			#region Context-specific productions

			// After a special work the next level is a book, so its continuations use the book
			// rules; after an ordinary work, work-ending-asc goes to the normal paragraph rules.
			fnNonTerminal("work-special-ending-asc").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("book-ending-asc")));
			fnNonTerminal("work-special-ending-asc").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("book-word-ending-asc")));
			fnNonTerminal("work-ending-asc").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("par-normal-ending-asc")));
			fnNonTerminal("work-ending-asc").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("par-normal-word-ending-asc")));

			// Holds each parseType-aware CreateProduction result below; those are added only when
			// not null, unlike the plain CreateProduction calls.
			Production<string, GrammarParsingResult> production;
			if (ParseType.Forward != parseType)
			{
				// In the list form after an end work, the next item must be an anchored range, so
				// a bare number cannot follow a work in a list.
				production = CreateProduction(
					parseType,
					null,
					new int?(0),
					null,
					fnGetElement("end-work")
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				if (production != null)
					fnNonTerminal("work-ending").AddProduction(production);
			}
			fnNonTerminal("work-ending").AddProduction(CreateProduction(
				fnGetElement("end-special-work"),
				fnGetElement("work-special-ending-asc")));
			// For an ordinary work followed by a paragraph ending, end-field2 is passed paired
			// with 0, as this path never matches a book number.
			production = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("end-field2", 0) },
				fnGetElement("end-work"),
				fnGetElement("work-ending-asc"));
			if (production != null)
				fnNonTerminal("work-ending").AddProduction(production);
			// A work title with no lower levels as the whole ending.
			production = CreateProduction(
				parseType,
				null,
				new int?(0),
				null,
				fnGetElement("end-any-work"));
			if (production != null)
				fnNonTerminal("work-ending").AddProduction(production);

			// Start-side counterparts of the continuations above: special works go on to books,
			// ordinary works to paragraphs.
			fnNonTerminal("work-special-asc").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("book-asc")));
			fnNonTerminal("work-special-asc").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("book-word-asc")));
			fnNonTerminal("work-asc").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("par-normal-asc")));
			fnNonTerminal("work-asc").AddProduction(CreateProduction(
				fnGetElement("word-ref-sep"),
				fnGetElement("par-normal-word-asc")));

			if (ParseType.Forward != parseType)
			{
				production = CreateProduction(
					parseType,
					null,
					new int?(0),
					null,
					fnGetElement("start-work")
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				if (production != null)
					fnNonTerminal("work-range").AddProduction(production);
			}
			// A work alone, or a work, a dash and an anchored ending, e.g. one titled reference
			// running to another; ValidateRange checks the start and the whole.
			production = CreateProduction(
				parseType,
				null,
				new int?(0),
				null,
				fnGetElement("start-any-work").Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash")
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty))
					.Validate(ValidateRange));
			if (production != null)
				fnNonTerminal("work-range").AddProduction(production);
			fnNonTerminal("work-range").AddProduction(CreateProduction(
				fnGetElement("start-special-work")
				.Validate(ValidateRange)
				.FollowedBy(GrammarParsingResult.Combine, fnGetElement("work-special-asc"))
				.Validate(ValidateRange)));
			// e.g. an ordinary work-table entry, a space and "7" gives start-field1 from the table
			// and start-field3 = 7, with start-field2 passed paired with 0.
			production = CreateProduction(
				parseType,
				null,
				null,
				new[] { new KeyValuePair<string, int>("start-field2", 0) },
				fnGetElement("start-work")
					.Validate(ValidateRange)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("work-asc"))
					.Validate(ValidateRange));
			if (production != null)
				fnNonTerminal("work-range").AddProduction(production);

			#endregion

			#region Head productions

			// Both detect and parse map only to work-range, so a match for either must begin with
			// a work.
			fnNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("work-range")));
			fnNonTerminal("parse").AddProduction(CreateProduction(fnGetElement("work-range")));

			// The level heads relax that start: level1 takes only anchored ranges, which begin
			// with a work, book word or par word.
			fnNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			// Level2 also allows a range that starts at a bare book number.
			fnNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("book-range")));

			// Level3 also allows a range that starts at a bare paragraph number.
			fnNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("par-range")));

			// parse-data-type reaches work-range through parse-none and parse.
			fnNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("parse")));

			fnNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("parse-none")));

			#endregion

			// The dictionary also holds every placeholder created by fnGetElement, each of which
			// got its productions above.
			return dictElements;
		}
	}
}
