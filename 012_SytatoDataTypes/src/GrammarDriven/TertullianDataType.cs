/*
 * Builds the parser grammar for a reference data type. A reference is an optional author, a work
 * title from a title table, then book, chapter and line numbers, which can be joined into ranges
 * with dashes and into lists with commas or semicolons. GenerateGrammar fills one dictionary that
 * maps element names to terminals and nonterminals, and rules may refer to names that are defined
 * further down. Each matched title or number is tagged with one of four start or end field names,
 * which StartHierarchy and EndHierarchy list in the order the grammar nests them. Create builds an
 * instance and calls Initialize before returning it.
 */
using System;
using Sytato.DataTypes.Grammar;
using Sytato.Utility.With;
using Sytato.Utility;
using System.Linq;
using Sytato.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// The only members are the two field lists and the grammar, so all parsing behaviour comes
	/// from the productions built in GenerateGrammar.
	/// </summary>
	public sealed class TertullianDataType : GrammarDrivenDataTypeBase
	{
		public TertullianDataType(string strName) : base(strName)
		{	}
		
		/// <summary>
		/// The grammar tags the work title as start-field1, book as start-field2, chapter as
		/// start-field3 and line as start-field4, so each position here matches one level of the
		/// grammar.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1","start-field2","start-field3","start-field4" }; }
		}

		/// <summary>
		/// These are the end-of-range counterparts of StartHierarchy, in the same order; the
		/// *-ending rules fill them from the part after a range dash.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1","end-field2","end-field3","end-field4" }; }
		}

		/// <summary>
		/// The manager argument is not used here; the instance is initialized before it is
		/// returned, so callers get a ready data type rather than a bare constructed one.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var tertullant = new TertullianDataType(strName);
			tertullant.Initialize();
			return tertullant;
		}

		/// <summary>
		/// Builds a separate grammar for each culture and parse type: culture reaches the literal
		/// separators through MatchString and the title tables, and parseType decides whether list
		/// alternatives are added at all.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// The factory supplies a new NonTerminal named after the key when the name is absent,
			// which is what lets a rule use a name such as AmbiguousWork-ending before its own
			// productions are added.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => dictElements.GetOrAddValue(str,
				() => new NonTerminal<string,GrammarParsingResult>(str));
			// The as cast yields null for names registered as non-NonTerminal elements, such as ws
			// or the tables, so productions must only be added to names that hold NonTerminals.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) =>
				fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
			/**** BEGIN DICTIONARY ELEMENTS ****/
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic",ArabicNumber);
			dictElements.Add("upper-letter",UpperLetterNumber);
			dictElements.Add("lower-letter",LowerLetterNumber);
			// Matches a number written with a thousands comma: one or two digits, a comma, then
			// three digits. For 12,345 the parts give 12 and 345, NumericValue is 12 * 1000 + 345
			// = 12345, and the original text is the three tokens joined again.
			dictElements.Add("long-arabic",new NonTerminal<string,GrammarParsingResult>("long-arabic").With(
				nonTerminal => nonTerminal.AddProduction(new Production<string,GrammarParsingResult>(
					list => new GrammarParsingResult(list.Aggregate("",(str,result) => str + result.Original)) {
						NumberStyle = NumberStyle.Arabic,
						NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
					},
					new Terminal<string,GrammarParsingResult>(str => new GrammarParsingResult(str) {
						NumberStyle = NumberStyle.Arabic,
						NumericValue = int.Parse(str)
					}, str => Regex.IsMatch(str,@"[0-9]{1,2}")),
					MatchString(",",culture,parseType),
					new Terminal<string,GrammarParsingResult>(str => new GrammarParsingResult(str) {
						NumberStyle = NumberStyle.Arabic,
						NumericValue = int.Parse(str)
					}, str => Regex.IsMatch(str,@"[0-9]{3}"))
					))));
			// The author table entries carry no field tag, even where Author-default uses them
			// below, so the author is matched but is not stored in any of the four fields.
			dictElements.Add("author-table",ValuesFromTitleTable(culture,parseType,"author-table","author"));
			// The work-table and ambiguouswork-table elements are both built from the work title
			// table with the same seven identifiers, one through ValuesFromTitleTable and one
			// through SpecificValuesFromTitleTable. Keep the two lists in step when editing them.
			dictElements.Add("work-table",ValuesFromTitleTable(culture,parseType,"work-table","work",new string[] { "1","7","9","19","20","21","24" }));
			dictElements.Add("ambiguouswork-table",SpecificValuesFromTitleTable(culture,parseType,"ambiguouswork-table","work",new string[] { "1","7","9","19","20","21","24" }));
			// Reused for the CreateProduction overload that takes parseType, because that overload
			// may return null, and each result is null-checked before it is added.
			Production<string,GrammarParsingResult> production;
			/**** END DICTIONARY ELEMENTS ****/
			/**** BEGIN GRAMMAR PRODUCTION RULES ****/
			fnGetNonTerminal("dash")
				.AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),MatchRegex(@"\p{Pd}"),fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("period")
				.AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),MatchString(".",culture,parseType),fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("colon")
				.AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),MatchString(":",culture,parseType),fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("semicolon-ws")
				.AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),MatchString(";",culture,parseType),fnGetElement("ws")));
			fnGetNonTerminal("comma-ws")
				.AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),MatchString(",",culture,parseType),fnGetElement("ws")));

			// Line numbers accept only the arabic element, while chapters and books below also
			// accept upper and lower roman forms.
			fnGetNonTerminal("end-Line-default")
				.AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))));
			fnGetNonTerminal("start-Line-default")
				.AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))));

			// Each level offers several alternatives by adding more productions to the same
			// nonterminal name, here upper roman, lower roman or arabic for a chapter end.
			fnGetNonTerminal("end-Chapter-default")
				.AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))));
			fnGetNonTerminal("end-Chapter-default")
				.AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))));
			fnGetNonTerminal("end-Chapter-default")
				.AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));
			fnGetNonTerminal("start-Chapter-default")
				.AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))));
			fnGetNonTerminal("start-Chapter-default")
				.AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))));
			fnGetNonTerminal("start-Chapter-default")
				.AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

			fnGetNonTerminal("end-Book-default")
				.AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))));
			fnGetNonTerminal("end-Book-default")
				.AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))));
			fnGetNonTerminal("end-Book-default")
				.AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
			fnGetNonTerminal("start-Book-default")
				.AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))));
			fnGetNonTerminal("start-Book-default")
				.AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))));
			fnGetNonTerminal("start-Book-default")
				.AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

			// Titles are tagged as field1 whether they come from the ambiguous table or the plain
			// work table, so both fill the same slot.
			fnGetNonTerminal("end-AmbiguousWork-default")
				.AddProduction(CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("end-field1"))));
			fnGetNonTerminal("start-AmbiguousWork-default")
				.AddProduction(CreateProduction(fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("start-field1"))));

			fnGetNonTerminal("end-Work-default")
				.AddProduction(CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))));
			fnGetNonTerminal("start-Work-default")
				.AddProduction(CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))));
			
			// The author table result passes through untagged, unlike every other default element.
			fnGetNonTerminal("Author-default").AddProduction(CreateProduction(fnGetElement("author-table")));
			
			// Lists are separated by semicolon or comma followed by whitespace, and ranges by any
			// Unicode dash.
			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			
			fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));
			
			// Between numeric levels, whitespace, comma, colon or period may separate values, for
			// example 2.3 or 2:3. Between a title and its first number only whitespace or a comma
			// is allowed.
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));

			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

			// Internal-anchored covers references anchored by an ambiguous-table title.
			// External-anchored covers references anchored by a work-table title or an author.
			// Anchored-ending and anchored-range accept either kind.
			fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-ending")));
			fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));
			fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Work-ending")));
			fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Author-ending")));
			fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Work-range")));
			fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Author-range")));
			
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

			// After an ambiguous-work reference, a list item has to start again with a title,
			// because the only next alternative is an anchored range.
			fnGetNonTerminal("next-AmbiguousWork").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			// List continuations are added only when parseType is not its default value. With the
			// default value, no list-separator alternative exists at this level.
			if (parseType != default(ParseType))
			{
				// The next item is wrapped with AsNext so its result is marked as a following list
				// entry, not merged into the current fields.
				fnGetNonTerminal("more-AmbiguousWork-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)));
			}
			// This second alternative is an optional undefined element with Empty as its result.
			fnGetNonTerminal("more-AmbiguousWork-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			// With the null arguments and zero passed here, whether AmbiguousWork-ending-cont gets
			// a production depends on what this overload returns for parseType. A null result
			// leaves that nonterminal without this production.
			production = CreateProduction(parseType,null,0,null,
				fnGetElement("more-AmbiguousWork-ending").AsOptional(GrammarParsingResult.Empty));
			if (production != null)
				fnGetNonTerminal("AmbiguousWork-ending-cont").AddProduction(production);
			
			// An ending after an ambiguous title either stops or descends into a book ending after
			// whitespace or a comma, and from there into chapter and line endings.
			fnGetNonTerminal("AmbiguousWork-default-ending-cont").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-ending-cont")));
			fnGetNonTerminal("AmbiguousWork-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),fnGetElement("Book-ending-asc")));

			fnGetNonTerminal("AmbiguousWork-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-AmbiguousWork-default"),fnGetElement("AmbiguousWork-default-ending-cont")));

			fnGetNonTerminal("AmbiguousWork-ending").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-ending-asc")));

			// Ranges at the ambiguous-work level may continue into a list when parseType allows
			// it, or always into a dash and an anchored ending, which means the end of such a
			// range must itself start with a title.
			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-AmbiguousWork").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal("more-AmbiguousWork").AddProduction(CreateProduction(
				fnGetElement("range-separator"),fnGetElement("anchored-ending")));

			production = CreateProduction(parseType,null,0,null,
				fnGetElement("more-AmbiguousWork").AsOptional(GrammarParsingResult.Empty));
			if (production != null)
				fnGetNonTerminal("AmbiguousWork-cont").AddProduction(production);
			
			// A title may be followed directly by book numbers via Book-asc, which in turn can
			// descend to chapter and line, giving forms like title 2.3.4.
			fnGetNonTerminal("AmbiguousWork-default-cont").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-cont")));
			fnGetNonTerminal("AmbiguousWork-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),fnGetElement("Book-asc")));

			fnGetNonTerminal("AmbiguousWork-asc").AddProduction(CreateProduction(
				fnGetElement("start-AmbiguousWork-default"),fnGetElement("AmbiguousWork-default-cont")));

			fnGetNonTerminal("AmbiguousWork-range").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-asc")));
			
			// A list item after a line may be a new anchored reference or just another line range,
			// so in 3.10, 12 the 12 is read as a line.
			fnGetNonTerminal("next-Line").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTerminal("next-Line").AddProduction(CreateProduction(fnGetElement("Line-range")));

			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-Line-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal("more-Line-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Line-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Line-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Line-ending-cont")));
			// Lets an end line be preceded by an end chapter, and optionally by an end book, so
			// the part after a dash can restate the outer levels, as in 3.10-4.2.
			fnGetNonTerminal("desc-from-Line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),fnGetElement("end-Chapter-default"),fnGetElement("X-Y-separator")));

			fnGetNonTerminal("Line-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Line-default"),fnGetElement("Line-default-ending-cont")));

			fnGetNonTerminal("Line-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")));
			// The second alternative lets the part after a dash be only a line number, with no
			// restated chapter.
			fnGetNonTerminal("Line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty),fnGetElement("Line-ending-asc")));

			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-Line").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
			}
			// A line range may end at an anchored reference with a title, or at a line ending.
			fnGetNonTerminal("more-Line").AddProduction(CreateProduction(
				fnGetElement("range-separator"),fnGetElement("anchored-ending")));
			fnGetNonTerminal("more-Line").AddProduction(CreateProduction(
				fnGetElement("range-separator"),fnGetElement("Line-ending")));

			fnGetNonTerminal("Line-cont").AddProduction(CreateProduction(
				fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Line-default-cont").AddProduction(CreateProduction(fnGetElement("Line-cont")));
			// Mirrors desc-from-Line-ending for the start side. Given arabic numbers, one
			// derivation of 2.3.10-12 takes 2 as start-field2, 3 as start-field3, 10 as
			// start-field4, then the dash, and then 12 as end-field4.
			fnGetNonTerminal("desc-from-Line").AddProduction(CreateProduction(
				fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),fnGetElement("start-Chapter-default"),fnGetElement("X-Y-separator")));

			fnGetNonTerminal("Line-asc").AddProduction(CreateProduction(
				fnGetElement("start-Line-default"),fnGetElement("Line-default-cont")));
			
			// The descending prefix is optional, so a bare line number or line range also forms a
			// Line-range.
			fnGetNonTerminal("Line-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty),fnGetElement("Line-asc")));

			fnGetNonTerminal("next-Chapter").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTerminal("next-Chapter").AddProduction(CreateProduction(fnGetElement("Chapter-range")));

			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-Chapter-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal("more-Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Chapter-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Chapter-ending-cont")));
			// A chapter ending either stops or continues through a separator into a line ending,
			// as in the 4.2 of 3.10-4.2.
			fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"),fnGetElement("Line-ending-asc")));

			fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("end-Book-default"),fnGetElement("X-Y-separator")));

			fnGetNonTerminal("Chapter-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Chapter-default"),fnGetElement("Chapter-default-ending-cont")));

			// Chapter-ending has three forms: an anchored ending; a bare end chapter that can
			// continue into a list; or a book prefix followed by a chapter that can descend to a
			// line.
			fnGetNonTerminal("Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")));
			fnGetNonTerminal("Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("end-Chapter-default"),fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Chapter-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Chapter-ending"),fnGetElement("Chapter-ending-asc")));

			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-Chapter").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal("more-Chapter").AddProduction(CreateProduction(
				fnGetElement("range-separator"),fnGetElement("anchored-ending")));
			fnGetNonTerminal("more-Chapter").AddProduction(CreateProduction(
				fnGetElement("range-separator"),fnGetElement("Chapter-ending")));

			fnGetNonTerminal("Chapter-cont").AddProduction(CreateProduction(
				fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Chapter-default-cont").AddProduction(CreateProduction(fnGetElement("Chapter-cont")));
			fnGetNonTerminal("Chapter-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"),fnGetElement("Line-asc")));

			fnGetNonTerminal("desc-from-Chapter").AddProduction(CreateProduction(
				fnGetElement("start-Book-default"),fnGetElement("X-Y-separator")));

			fnGetNonTerminal("Chapter-asc").AddProduction(CreateProduction(
				fnGetElement("start-Chapter-default"),fnGetElement("Chapter-default-cont")));

			// Chapter-range likewise accepts a bare start chapter with an optional range or list
			// continuation, or a book prefix followed by Chapter-asc.
			fnGetNonTerminal("Chapter-range").AddProduction(CreateProduction(
				fnGetElement("start-Chapter-default"),fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)));
			fnGetNonTerminal("Chapter-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-Chapter"),fnGetElement("Chapter-asc")));

			// List items after a book may be anchored references or further book ranges.
			fnGetNonTerminal("next-Book").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			fnGetNonTerminal("next-Book").AddProduction(CreateProduction(fnGetElement("Book-range")));

			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-Book-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal("more-Book-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Book-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Book-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Book-ending-cont")));
			fnGetNonTerminal("Book-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"),fnGetElement("Chapter-ending-asc")));

			fnGetNonTerminal("Book-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Book-default"),fnGetElement("Book-default-ending-cont")));

			// Book-ending has no anchored-ending alternative of its own, but more-Book below
			// already offers the dash followed by an anchored ending.
			fnGetNonTerminal("Book-ending").AddProduction(CreateProduction(
				fnGetElement("Book-ending-asc")));

			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-Book").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal("more-Book").AddProduction(CreateProduction(
				fnGetElement("range-separator"),fnGetElement("anchored-ending")));
			fnGetNonTerminal("more-Book").AddProduction(CreateProduction(
				fnGetElement("range-separator"),fnGetElement("Book-ending")));

			fnGetNonTerminal("Book-cont").AddProduction(CreateProduction(
				fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Book-default-cont").AddProduction(CreateProduction(fnGetElement("Book-cont")));
			fnGetNonTerminal("Book-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"),fnGetElement("Chapter-asc")));

			fnGetNonTerminal("Book-asc").AddProduction(CreateProduction(
				fnGetElement("start-Book-default"),fnGetElement("Book-default-cont")));

			fnGetNonTerminal("Book-range").AddProduction(CreateProduction(
				fnGetElement("Book-asc")));
			
			// As at the ambiguous-work level, list items after a work must be anchored references.
			fnGetNonTerminal("next-Work").AddProduction(CreateProduction(fnGetElement("anchored-range")));
			
			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-Work-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal("more-Work-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			// These are the same nullable overload and null check as for the ambiguous-work
			// continuations, applied to work-table titles.
			production = CreateProduction(parseType,null,0,null,
				fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
			if (production != null)
				fnGetNonTerminal("Work-ending-cont").AddProduction(production);

			fnGetNonTerminal("Work-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Work-ending-cont")));
			fnGetNonTerminal("Work-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),fnGetElement("Book-ending-asc")));

			fnGetNonTerminal("Work-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Work-default"),fnGetElement("Work-default-ending-cont")));

			fnGetNonTerminal("Work-ending").AddProduction(CreateProduction(
				fnGetElement("Work-ending-asc")));

			if (parseType != default(ParseType))
			{
				fnGetNonTerminal("more-Work").AddProduction(CreateProduction(
					fnGetElement("list-separator"),fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal("more-Work").AddProduction(CreateProduction(
				fnGetElement("range-separator"),fnGetElement("anchored-ending")));

			production = CreateProduction(parseType,null,0,null,
				fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
			if (production != null)
				fnGetNonTerminal("Work-cont").AddProduction(production);

			fnGetNonTerminal("Work-default-cont").AddProduction(CreateProduction(fnGetElement("Work-cont")));
			fnGetNonTerminal("Work-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),fnGetElement("Book-asc")));

			fnGetNonTerminal("Work-asc").AddProduction(CreateProduction(
				fnGetElement("start-Work-default"),fnGetElement("Work-default-cont")));

			fnGetNonTerminal("Work-range").AddProduction(CreateProduction(fnGetElement("Work-asc")));
			
			// An author is never used alone: after whitespace or a comma it must be followed by
			// either an ambiguous-table title or a work-table title, which then carries the field
			// tags.
			fnGetNonTerminal("Author-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),fnGetElement("AmbiguousWork-ending-asc")));
			fnGetNonTerminal("Author-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),fnGetElement("Work-ending-asc")));
			fnGetNonTerminal("Author-ending-asc").AddProduction(CreateProduction(
				fnGetElement("Author-default"),fnGetElement("Author-default-ending-cont")));

			fnGetNonTerminal("Author-ending").AddProduction(CreateProduction(
				fnGetElement("Author-ending-asc")));
			
			// The start side of an author reference mirrors the ending side, but descends into
			// AmbiguousWork-asc or Work-asc.
			fnGetNonTerminal("Author-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),fnGetElement("AmbiguousWork-asc")));
			fnGetNonTerminal("Author-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"),fnGetElement("Work-asc")));

			fnGetNonTerminal("Author-asc").AddProduction(CreateProduction(
				fnGetElement("Author-default"),fnGetElement("Author-default-cont")));

			fnGetNonTerminal("Author-range").AddProduction(CreateProduction(fnGetElement("Author-asc")));
			
			// The detect rule gets the ambiguous-work form only if the parseType overload returns
			// a production for these arguments. The external anchored form is always added.
			production = CreateProduction(parseType,80,80,null,
				fnGetElement("AmbiguousWork-range"));
			if (production != null)
				fnGetNonTerminal("detect").AddProduction(production);
			fnGetNonTerminal("detect").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));

			// These are the entry nonterminals. parse-none uses detect, and parse-data-type and
			// parse-level0 accept only title-anchored ranges.
			fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("AmbiguousWork-range")));
			// Each anchors level adds nothing but the level below it, so every parse-levelN
			// accepts the anchored forms of level 0.
			fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
			// Levels 2, 3 and 4 each add one unanchored form: book ranges, chapter ranges and line
			// ranges respectively. A reference at those levels may therefore start without a
			// title.
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("Book-range")));
			fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("Chapter-range")));
			fnGetNonTerminal("parse-level4-anchors").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
			fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(fnGetElement("parse-level4-anchors")));
			// parse-level4 adds Line-range but not Book-range or Chapter-range. Its chapter and
			// book numbers come only through the optional descending prefix of Line-range.
			fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(fnGetElement("Line-range")));
			/**** END GRAMMAR PRODUCTION RULES ****/
			return dictElements;
		}
	}
}
