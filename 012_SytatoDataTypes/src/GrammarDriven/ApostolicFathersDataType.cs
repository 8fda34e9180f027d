/*
 * Defines a reference data type whose grammar reads citations along two hierarchy shapes. The
 * plain path fills result fields 1 to 3 (book, chapter, verse). The path opened by a "book-herm"
 * table word fills all five (book, section, part, chapter, verse). GenerateGrammar registers every
 * rule in one dictionary by name and tags each matched number or word with one of the
 * start-/end-field names listed by StartHierarchy and EndHierarchy. Rules are attached from
 * separators up to book-range, which is the top rule of "detect" and "parse"; the parse-level
 * entries begin lower down. A first point value of 13 selects the deeper layout in GetFirstBook
 * and GetFirstChapter and adds the "Hermas" prefix to render cases.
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
	/// Grammar-driven reference type with five hierarchy slots. Plain-path rules fill fields 1 to
	/// 3, and Hermas-path rules fill all five. Instances come from Create, which runs Initialize
	/// after construction.
	/// </summary>
	public sealed class ApostolicFathersDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Prefixes that make ScoreDetectResult return 80. Matching is ordinal, so only these exact
		/// casings count: "Did It" starts with "Did I" and matches, while "did I" matches neither
		/// entry.
		/// </summary>
		private static readonly string[] s_astrBlackList =
		{
			"Did I", "DID I"
		};

		/// <summary>
		/// Takes the base render case and, for points whose first value is 13, prefixes the literal
		/// "Hermas" with no separator, so a base case S becomes "HermasS". The point must carry at
		/// least one value, since Values[0] is read unconditionally.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			string strFinalCase = base.DeterminePointRenderCase(point);

			// Only the first value is tested; a point such as {13, 2, 4} gets the prefix whatever
			// its remaining values are.
			if (point.Values[0] == 13)
				strFinalCase = ("Hermas" + strFinalCase);

			return strFinalCase;
		}

		/// <summary>
		/// Scores a detected match. A result whose original text begins with a listed prefix gets
		/// 80, and the base score is not computed for it. Every other result keeps the base score
		/// unchanged.
		/// </summary>
		protected override int ScoreDetectResult(GrammarParsingResult result)
		{
			// Any stops at the first prefix that matches. StartsWith with Ordinal compares
			// characters exactly, with no culture rules or case folding.
			if( s_astrBlackList.Any( strBad => result.Original.StartsWith( strBad, StringComparison.Ordinal ) ))
				return 80;

			return base.ScoreDetectResult(result);
		}

		/// <summary>
		/// Builds a point cut down to the book level of a reference's start point. For a start of
		/// {13, 2, 4, 1, 5} the book level spans three values, giving {13, 2, 4}; for {3, 7, 2} it
		/// spans one, giving {3}. With bForContext a trailing 0 is appended, so these become {13,
		/// 2, 4, 0} and {3, 0}. A null reference gives null.
		/// </summary>
		public static NumericHierarchyReferencePoint GetFirstBook(NumericHierarchyReference reference, bool bForContext)
		{
			if (reference == null)
			{
				return (null);
			}

			// 13 selects the five-slot layout, where the prefix kept here covers the first three
			// values; every other first value keeps only the first. StartPoint.Values needs at
			// least one element for this read.
			int iLength = (reference.StartPoint.Values[0] == 13) ? 3 : 1;
			// Take stops at the end of the sequence, so a start point shorter than iLength yields
			// only the values it has instead of throwing.
			IEnumerable<int> ienVerseDescriptors = reference.StartPoint.Values.Take(iLength);
			if (bForContext)
			{
				// Append returns a new lazy sequence, so the result has to be assigned back; the
				// sequence it was called on is left as it was.
				ienVerseDescriptors = ienVerseDescriptors.Append(0);
			}

			// ToArray runs the deferred Take and Append once and hands the point a concrete array;
			// the new point keeps the reference's own data type.
			return (new NumericHierarchyReferencePoint(reference.DataType, ienVerseDescriptors.ToArray()));
		}

		/// <summary>
		/// Same as GetFirstBook but one level deeper: the prefix is four values when the first is
		/// 13 and two otherwise. Example: {13, 2, 4, 1, 5} gives {13, 2, 4, 1}, and {3, 7, 2} gives
		/// {3, 7}; with bForContext they become {13, 2, 4, 1, 0} and {3, 7, 0}.
		/// </summary>
		public static NumericHierarchyReferencePoint GetFirstChapter(NumericHierarchyReference reference, bool bForContext)
		{
			if (reference == null)
			{
				return (null);
			}

			// Four values reach start-field4, the slot the grammar gives the Hermas chapter; two
			// values reach start-field2, the plain chapter slot. Changing which field a chapter
			// rule fills below would put these counts out of step.
			int iLength = (reference.StartPoint.Values[0] == 13) ? 4 : 2;
			IEnumerable<int> ienVerseDescriptors = reference.StartPoint.Values.Take(iLength);
			if (bForContext)
			{
				ienVerseDescriptors = ienVerseDescriptors.Append(0);
			}

			return (new NumericHierarchyReferencePoint(reference.DataType, ienVerseDescriptors.ToArray()));
		}

		/// <summary>
		/// Only forwards the name. Create also runs Initialize, so instances made through this
		/// constructor alone skip that step.
		/// </summary>
		public ApostolicFathersDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Names of the five fields that hold a reference's start values, in hierarchy order. The
		/// grammar's Transform(AsField(...)) calls write into exactly these strings, so renaming
		/// one here requires the same change in GenerateGrammar. A new array is returned on each
		/// read.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return (new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" });
			}
		}

		/// <summary>
		/// End-of-range counterpart of StartHierarchy. The end-X rules write into these names,
		/// position for position with the start fields.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return (new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" });
			}
		}

		/// <summary>
		/// Factory that constructs the type under the given name and runs Initialize on it before
		/// handing it out.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var newDataType = new ApostolicFathersDataType(strName);
			// Initialize is called on the fully constructed object rather than from the
			// constructor, after every field of this class is set.
			newDataType.Initialize();
			return newDataType;
		}

		/// <summary>
		/// Builds the whole grammar for one culture and parse type as a name-to-element map.
		/// Terminals and table elements are registered first, then productions are attached level
		/// by level: separators, verse, chapter, part, section, title, book and finally the entry
		/// names. Names resolve lazily, so a rule may refer to another before that one has any
		/// productions. For ParseType.InvertibleReference every list form (item, separator, next
		/// item) is left out, so only single references and ranges can parse.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// The only map for this grammar. Every name used below ends up in it, either
			// registered here or created on first reference.
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// These keys already hold elements when the rules below look them up, so fnGetElement
			// returns those elements instead of creating empty rules.
			dictElements.Add("ws", Whitespace);
		dictElements.Add("upper-roman", UpperRomanNumber);
		dictElements.Add("lower-roman", LowerRomanNumber);
		dictElements.Add("arabic", ArabicNumber);
		dictElements.Add("upper-letter", UpperLetterNumber);
		dictElements.Add("lower-letter", LowerLetterNumber);
		// Number written with a thousands comma: one or two digits, a culture-aware comma match,
		// then three digits. For "12,345" the parts are 12, "," and 345, giving NumericValue 12 *
		// 1000 + 345 = 12345 and Original "12,345".
		dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list =>
					{
						// list holds the three matched parts in order. The comma sits at index 1
						// and is skipped in the arithmetic, while Aggregate joins all three
						// originals to rebuild the source text.
						return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
						};
					},
					new Terminal<string, GrammarParsingResult>(str =>
						{
							// Builds the leading part's result with int.Parse on the token; the
							// second lambda passed to this Terminal is the regex test that token
							// must pass.
							return new GrammarParsingResult(str)
							{
								NumberStyle = NumberStyle.Arabic,
								NumericValue = int.Parse(str)
							};
						},
						str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")),
					MatchString(",", culture, parseType),
					new Terminal<string, GrammarParsingResult>(str =>
						{
							// Same construction for the part after the comma; its test looks for a
							// run of three digits.
							return new GrammarParsingResult(str)
							{
								NumberStyle = NumberStyle.Arabic,
								NumericValue = int.Parse(str)
							};
						},
						str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))
					));
			}));

		// Elements built from the base class's title tables under the listed table keys. Book
		// names come from "book" for the plain path and from "hermas" for the five-level path, so
		// the table a name is found in decides which hierarchy shape it starts.
		dictElements.Add("book", ValuesFromTitleTable(culture, parseType, "book", "book"));
		dictElements.Add("book-herm", ValuesFromTitleTable(culture, parseType, "book-herm", "hermas"));
		dictElements.Add("sec", ValuesFromTitleTable(culture, parseType, "sec", "section"));
		dictElements.Add("part-table", ValuesFromTitleTable(culture, parseType, "part-table", "part"));
		dictElements.Add("chap-table", ValuesFromTitleTable(culture, parseType, "chap-table", "chap"));
		dictElements.Add("verse-table", ValuesFromTitleTable(culture, parseType, "verse-table", "verse"));
		// Both title elements read the "title" table with different selector values, "1" and "0".
		// The start-title and end-title rules below route them to different fields: field3 for "1"
		// and field2 for "0".
		dictElements.Add("title-table", SpecificValuesFromTitleTable(culture, parseType, "title-table", "title", "1"));
		dictElements.Add("other-title-table", SpecificValuesFromTitleTable(culture, parseType, "other-title-table", "title", "0"));
		dictElements.Add("section-word-table", ValuesFromTitleTable(culture, parseType, "section-word-table", "section-word"));

		// fnGetElement is the lookup every production uses. A missing name becomes a new empty
		// NonTerminal stored in the map, so one name always resolves to one object. This is what
		// lets a rule such as "anchored-range" be referenced well before its productions are
		// added.
		Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictionary = dictElements;
		IProductionElement<string, GrammarParsingResult> fnGetElement(string str) { return dictionary.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)); };
		// The as cast gives null for names whose element is not a NonTerminal, and AddProduction
		// on that null would throw. Productions are therefore attached only under rule names.
		Func<string, NonTerminal<string, GrammarParsingResult>> dictGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// One variable serves every production; each value is attached to its rule before the
			// next assignment replaces it.
			Production<string, GrammarParsingResult> production;

			// Dash: any Unicode dash punctuation (\p{Pd}, such as hyphen-minus or en dash) with
			// optional whitespace on both sides. "4-6", "4 - 6" and "4–6" therefore all split the
			// same way.
			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("dash").AddProduction(production);

			// Colon and period get the same optional-whitespace wrapping but match through
			// MatchString, which receives the culture and parse type.
			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("colon").AddProduction(production);

			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("period").AddProduction(production);

			// Unlike dash, colon and period, the list marks require whitespace after them: "1; 2"
			// and "1, 2" match, "1;2" and "1,2" do not.
			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
			dictGetNonTerminal("semicolon-ws").AddProduction(production);

			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
			dictGetNonTerminal("comma-ws").AddProduction(production);

			// number-styles is the numeric form every plain number slot below reads: lower roman,
			// upper roman or arabic.
			production = CreateProduction(fnGetElement("lower-roman"));
			dictGetNonTerminal("number-styles").AddProduction(production);

			production = CreateProduction(fnGetElement("upper-roman"));
			dictGetNonTerminal("number-styles").AddProduction(production);

			production = CreateProduction(fnGetElement("arabic"));
			dictGetNonTerminal("number-styles").AddProduction(production);

			// Each start-/end- rule reads a number and tags it with the field it fills. Hermas
			// verse goes to field5, plain verse to field3, Hermas chapter to field4, plain chapter
			// to field2 and part to field3.
			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field5")));
			dictGetNonTerminal("start-verse-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field5")));
			dictGetNonTerminal("end-verse-herm").AddProduction(production);

			// The word rules match an entry from the verse or chapter table. They set no field;
			// they precede a number, joined by word-ref-sep.
			production = CreateProduction(fnGetElement("verse-table"));
			dictGetNonTerminal("verse-word-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field3")));
			dictGetNonTerminal("start-verse").AddProduction(production);

			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field3")));
			dictGetNonTerminal("end-verse").AddProduction(production);

			production = CreateProduction(fnGetElement("verse-table"));
			dictGetNonTerminal("verse-word").AddProduction(production);

			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field4")));
			dictGetNonTerminal("start-chap-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field4")));
			dictGetNonTerminal("end-chap-herm").AddProduction(production);

			// A section-table word can fill the Hermas chapter slot (field4), here for the end of
			// a range and just below for the start. This CreateProduction overload may return
			// null, so its result is checked before use, as every call of this overload is.
			production = CreateProduction(parseType, null, 80, null, fnGetElement("section-word-table").Transform(GrammarParsingResult.AsField("end-field4")));
			if (production != null)
				dictGetNonTerminal("end-section-word-herm").AddProduction(production);

			production = CreateProduction(parseType, null, 80, null, fnGetElement("section-word-table").Transform(GrammarParsingResult.AsField("start-field4")));
			if (production != null)
				dictGetNonTerminal("start-section-word-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-table"));
			dictGetNonTerminal("chap-word-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2")));
			dictGetNonTerminal("start-chap").AddProduction(production);

			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2")));
			dictGetNonTerminal("end-chap").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-table"));
			dictGetNonTerminal("chap-word").AddProduction(production);

			// Part numbers share field3 with the plain verse, and section words share field2 with
			// the plain chapter. The two paths tell them apart by which rules produced them, not
			// by field name.
			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field3")));
			dictGetNonTerminal("start-part").AddProduction(production);

			production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field3")));
			dictGetNonTerminal("end-part").AddProduction(production);

			production = CreateProduction(fnGetElement("part-table"));
			dictGetNonTerminal("part-word").AddProduction(production);

			// Section is a word from the "sec" table rather than a number and fills field2.
			production = CreateProduction(fnGetElement("sec").Transform(GrammarParsingResult.AsField("start-field2")));
			dictGetNonTerminal("start-sec").AddProduction(production);

			production = CreateProduction(fnGetElement("sec").Transform(GrammarParsingResult.AsField("end-field2")));
			dictGetNonTerminal("end-sec").AddProduction(production);

			// Titles have two forms: an other-title-table word filling field2, created with the 80
			// argument, or a title-table word filling field3, created with a field pair naming
			// field2 and 0. end-title and start-title each get both forms.
			production = CreateProduction(parseType, null, 80, null, fnGetElement("other-title-table").Transform(GrammarParsingResult.AsField("end-field2")));
			if (production != null)
				dictGetNonTerminal("end-title").AddProduction(production);

			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field2", 0) }, fnGetElement("title-table").Transform(GrammarParsingResult.AsField("end-field3")));
			if (production != null)
				dictGetNonTerminal("end-title").AddProduction(production);

			production = CreateProduction(parseType, null, 80, null, fnGetElement("other-title-table").Transform(GrammarParsingResult.AsField("start-field2")));
			if (production != null)
				dictGetNonTerminal("start-title").AddProduction(production);

			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field2", 0) }, fnGetElement("title-table").Transform(GrammarParsingResult.AsField("start-field3")));
			if (production != null)
				dictGetNonTerminal("start-title").AddProduction(production);

			// Book names from either table fill field1. start-any-book and end-any-book accept
			// either table's names, while the specific rules below commit to one path.
			production = CreateProduction(fnGetElement("book-herm").Transform(GrammarParsingResult.AsField("start-field1")));
			dictGetNonTerminal("start-book-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("book-herm").Transform(GrammarParsingResult.AsField("end-field1")));
			dictGetNonTerminal("end-book-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("book").Transform(GrammarParsingResult.AsField("start-field1")));
			dictGetNonTerminal("start-book").AddProduction(production);

			production = CreateProduction(fnGetElement("book").Transform(GrammarParsingResult.AsField("end-field1")));
			dictGetNonTerminal("end-book").AddProduction(production);

			// The -any-book rules are used only where nothing follows the book name: a bare book
			// as a range end, or a book range with an anchored ending.
			production = CreateProduction(fnGetElement("end-book-herm"));
			dictGetNonTerminal("end-any-book").AddProduction(production);

			production = CreateProduction(fnGetElement("end-book"));
			dictGetNonTerminal("end-any-book").AddProduction(production);

			production = CreateProduction(fnGetElement("start-book-herm"));
			dictGetNonTerminal("start-any-book").AddProduction(production);

			production = CreateProduction(fnGetElement("start-book"));
			dictGetNonTerminal("start-any-book").AddProduction(production);

			// Separators
			production = CreateProduction(fnGetElement("ws"));
			// Between Hermas chapter and verse, part and verse, or part and chapter the separator
			// may be whitespace, comma, period or colon. "3.4", "3:4", "3, 4" and "3 4" therefore
			// all read as a higher number followed by a lower one there.
			dictGetNonTerminal("chap-herm-verse-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("comma-ws"));
			dictGetNonTerminal("chap-herm-verse-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("period"));
			dictGetNonTerminal("chap-herm-verse-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("colon"));
			dictGetNonTerminal("chap-herm-verse-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws"));
			dictGetNonTerminal("part-verse-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("comma-ws"));
			dictGetNonTerminal("part-verse-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("period"));
			dictGetNonTerminal("part-verse-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("colon"));
			dictGetNonTerminal("part-verse-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws"));
			dictGetNonTerminal("part-chap-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("comma-ws"));
			dictGetNonTerminal("part-chap-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("period"));
			dictGetNonTerminal("part-chap-herm-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("colon"));
			dictGetNonTerminal("part-chap-herm-sep").AddProduction(production);

			// list-sep separates items in a sequence: comma or semicolon, each followed by
			// required whitespace.
			production = CreateProduction(fnGetElement("comma-ws"));
			dictGetNonTerminal("list-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("semicolon-ws"));
			dictGetNonTerminal("list-sep").AddProduction(production);

			// The plain chapter-to-verse separator has no comma: "3:4", "3.4" and "3 4" split
			// chapter from verse, but "3, 4" can only be read through list-sep as two chapters.
			production = CreateProduction(fnGetElement("ws"));
			dictGetNonTerminal("chap-verse-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("period"));
			dictGetNonTerminal("chap-verse-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("colon"));
			dictGetNonTerminal("chap-verse-sep").AddProduction(production);

			// Other joins: section to part by whitespace or comma; a table word to its number
			// (word-ref-sep) and book to chapter by whitespace only; a number to a following table
			// word (ref-word-sep) by whitespace or comma.
			production = CreateProduction(fnGetElement("ws"));
			dictGetNonTerminal("sec-part-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("comma-ws"));
			dictGetNonTerminal("sec-part-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws"));
			dictGetNonTerminal("word-ref-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws"));
			dictGetNonTerminal("book-chap-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws"));
			dictGetNonTerminal("ref-word-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("comma-ws"));
			dictGetNonTerminal("ref-word-sep").AddProduction(production);

			// anchored-ending lets the end of a range begin with a table word or book name instead
			// of a bare number, for example a dash followed by a chapter word and its number.
			production = CreateProduction(fnGetElement("verse-word-herm-ending"));
			dictGetNonTerminal("anchored-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-herm-ending"));
			dictGetNonTerminal("anchored-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("verse-word-ending"));
			dictGetNonTerminal("anchored-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-ending"));
			dictGetNonTerminal("anchored-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("part-word-ending"));
			dictGetNonTerminal("anchored-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("sec-ending"));
			dictGetNonTerminal("anchored-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("book-ending"));
			dictGetNonTerminal("anchored-ending").AddProduction(production);

			// anchored-range gathers every rule that opens with a word or book name, so a list
			// item or parse entry can state its level explicitly. Through book-range it leads back
			// to the top, which is how lists of whole references chain.
			production = CreateProduction(fnGetElement("verse-word-herm-range"));
			dictGetNonTerminal("anchored-range").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-herm-range"));
			dictGetNonTerminal("anchored-range").AddProduction(production);

			production = CreateProduction(fnGetElement("verse-word-range"));
			dictGetNonTerminal("anchored-range").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-range"));
			dictGetNonTerminal("anchored-range").AddProduction(production);

			production = CreateProduction(fnGetElement("part-word-range"));
			dictGetNonTerminal("anchored-range").AddProduction(production);

			production = CreateProduction(fnGetElement("sec-range"));
			dictGetNonTerminal("anchored-range").AddProduction(production);

			production = CreateProduction(fnGetElement("book-range"));
			dictGetNonTerminal("anchored-range").AddProduction(production);

			// next-X is what may follow a list separator at level X: either an anchored reference
			// or another range at the same level. The same pair of alternatives repeats for verse,
			// chapter, Hermas chapter, part and title.
			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("next-verse-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("verse-herm-range"));
			dictGetNonTerminal("next-verse-herm").AddProduction(production);

			// List form: a first item, list-sep, then the next item passed through AsNext and
			// joined by Combine. ValidateSequence runs on the first item and again on the joined
			// whole. Like every list production here, it is skipped for InvertibleReference
			// parses.
			if (parseType != ParseType.InvertibleReference)
			{
				// Validate on the first item runs before the separator is read, and the outer
				// Validate sees the combined result of all three parts.
				production = CreateProduction(
					fnGetElement("end-verse-herm").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-verse-herm").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("verse-herm-ending-asc").AddProduction(production);
			}

			// A lone end verse is the non-list alternative and is added whatever the parse type.
			production = CreateProduction(fnGetElement("end-verse-herm"));
			dictGetNonTerminal("verse-herm-ending-asc").AddProduction(production);

			// A Hermas-verse ending (the text after a dash) may be anchored, may restate part and
			// verse, or may restate chapter and verse. Example: after "2:3-", the text "4:1" reads
			// end chapter 4, a separator, then end verse 1.
			production = CreateProduction(fnGetElement("anchored-ending"));
			dictGetNonTerminal("verse-herm-ending").AddProduction(production);

			// This form goes from part straight to verse and matches no chapter (field4); the call
			// passes a field pair naming end-field4 and 0.
			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 0) }, fnGetElement("part-ending-desc-from-verse-herm"), fnGetElement("verse-herm-ending-asc"));
			if (production != null)
				dictGetNonTerminal("verse-herm-ending").AddProduction(production);

			// The chapter-and-verse prefix is optional, so a bare end verse such as "6" also ends
			// the range.
			production = CreateProduction(fnGetElement("chap-herm-ending-desc-from-verse-herm").AsOptional(GrammarParsingResult.Empty), fnGetElement("verse-herm-ending-asc"));
			dictGetNonTerminal("verse-herm-ending").AddProduction(production);

			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("start-verse-herm").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-verse-herm").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("verse-herm-asc").AddProduction(production);
			}

			// A single Hermas verse with an optional dash and ending: "4" alone, or "4-6", where 6
			// lands in end-field5.
			production = CreateProduction(fnGetElement("start-verse-herm"), fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-herm-ending")).AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("verse-herm-asc").AddProduction(production);

			// A range may be prefixed by its higher levels. The desc-from rules consume a part or
			// chapter together with its separator, and ValidateRange checks the prefix and the
			// whole. The part-only prefix passes a start-field4 and 0 pair, as the ending side
			// does.
			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 0) }, fnGetElement("part-desc-from-verse-herm").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-herm-asc")).Validate(ValidateRange));
			if (production != null)
				dictGetNonTerminal("verse-herm-range").AddProduction(production);

			// Here the chapter prefix is optional, so a bare verse range also matches.
			production = CreateProduction(fnGetElement("chap-herm-desc-from-verse-herm").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-herm-asc")).Validate(ValidateRange));
			dictGetNonTerminal("verse-herm-range").AddProduction(production);

			// Word-led forms put a verse-table word and whitespace before the usual ending or
			// range.
			production = CreateProduction(fnGetElement("verse-word-herm"), fnGetElement("word-ref-sep"), fnGetElement("verse-herm-ending-asc"));
			dictGetNonTerminal("verse-word-herm-ending-asc").AddProduction(production);

			// The word-led ending accepts the same part or chapter prefixes as the bare numeric
			// ending, with the same end-field4 pair on the part-only form.
			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 0) }, fnGetElement("part-ending-desc-from-verse-word-herm"), fnGetElement("verse-word-herm-ending-asc"));
			if (production != null)
				dictGetNonTerminal("verse-word-herm-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-herm-ending-desc-from-verse-word-herm").AsOptional(GrammarParsingResult.Empty), fnGetElement("verse-word-herm-ending-asc"));
			dictGetNonTerminal("verse-word-herm-ending").AddProduction(production);

			// The word-led range accepts the same prefixes as the numeric range, with the word
			// placed between prefix and number.
			production = CreateProduction(fnGetElement("verse-word-herm"), fnGetElement("word-ref-sep"), fnGetElement("verse-herm-asc"));
			dictGetNonTerminal("verse-word-herm-asc").AddProduction(production);

			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 0) }, fnGetElement("part-desc-from-verse-word-herm").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-word-herm-asc")).Validate(ValidateRange));
			if (production != null)
				dictGetNonTerminal("verse-word-herm-range").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-herm-desc-from-verse-word-herm").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-word-herm-asc")).Validate(ValidateRange));
			dictGetNonTerminal("verse-word-herm-range").AddProduction(production);

			// Plain-path verse rules mirror the Hermas ones but have no part prefix; a chapter is
			// the only higher level they restate.
			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("next-verse").AddProduction(production);

			production = CreateProduction(fnGetElement("verse-range"));
			dictGetNonTerminal("next-verse").AddProduction(production);

			// Plain verse lists: end or start verse, separator, then next-verse.
			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("end-verse").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-verse").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("verse-ending-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("end-verse"));
			dictGetNonTerminal("verse-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			dictGetNonTerminal("verse-ending").AddProduction(production);

			// Example: in "3:4-5:2" the ending "5:2" reads end chapter 5 through
			// chap-ending-desc-from-verse, then end verse 2 into end-field3.
			production = CreateProduction(fnGetElement("chap-ending-desc-from-verse").AsOptional(GrammarParsingResult.Empty), fnGetElement("verse-ending-asc"));
			dictGetNonTerminal("verse-ending").AddProduction(production);

			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("start-verse").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-verse").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("verse-asc").AddProduction(production);
			}

			// Start verse, then optional dash and ending: "4" or "4-6".
			production = CreateProduction(fnGetElement("start-verse"), fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-ending")).AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("verse-asc").AddProduction(production);
			// The optional chapter prefix lets "3:4-6" match verse-range as well: chapter 3 and
			// the colon are consumed before verse-asc reads 4-6.
			production = CreateProduction(fnGetElement("chap-desc-from-verse").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-asc")).Validate(ValidateRange));
			dictGetNonTerminal("verse-range").AddProduction(production);

			// Verse-word forms put a verse-table word and whitespace before the ending or the
			// verse sequence.
			production = CreateProduction(fnGetElement("verse-word"), fnGetElement("word-ref-sep"), fnGetElement("verse-ending-asc"));
			dictGetNonTerminal("verse-word-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-ending-desc-from-verse-word").AsOptional(GrammarParsingResult.Empty), fnGetElement("verse-word-ending-asc"));
			dictGetNonTerminal("verse-word-ending").AddProduction(production);

			// The chapter prefix on verse-word-range is optional as well.
			production = CreateProduction(fnGetElement("verse-word"), fnGetElement("word-ref-sep"), fnGetElement("verse-asc"));
			dictGetNonTerminal("verse-word-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-desc-from-verse-word").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-word-asc")).Validate(ValidateRange));
			dictGetNonTerminal("verse-word-range").AddProduction(production);

			// Hermas chapter level. chap-herm-ending-cont lets an ending continue from chapter
			// into verse, through a separator and a verse or through a verse word.
			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("next-chap-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-herm-range"));
			dictGetNonTerminal("next-chap-herm").AddProduction(production);

			// After an end chapter, a verse ending follows a chapter-verse separator, and a
			// verse-word ending follows a ref-word separator.
			production = CreateProduction(fnGetElement("chap-herm-verse-herm-sep"), fnGetElement("verse-herm-ending-asc"));
			dictGetNonTerminal("chap-herm-ending-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("verse-word-herm-ending-asc"));
			dictGetNonTerminal("chap-herm-ending-cont").AddProduction(production);

			// Desc-from rules end with the separator the next level expects, so the higher level
			// and its join are consumed together before the verse starts.
			production = CreateProduction(fnGetElement("part-ending-desc-from-chap-herm").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-chap-herm"), fnGetElement("chap-herm-verse-herm-sep"));
			dictGetNonTerminal("chap-herm-ending-desc-from-verse-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("part-ending-desc-from-chap-herm").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-chap-herm"), fnGetElement("ref-word-sep"));
			dictGetNonTerminal("chap-herm-ending-desc-from-verse-word-herm").AddProduction(production);

			// Hermas chapter lists: end or start chapter, separator, then next-chap-herm.
			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("end-chap-herm").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-chap-herm").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("chap-herm-ending-asc").AddProduction(production);
			}

			// End chapter with optional continuation: "5" or "5:2" after the dash.
			production = CreateProduction(fnGetElement("end-chap-herm"), fnGetElement("chap-herm-ending-cont").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("chap-herm-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			dictGetNonTerminal("chap-herm-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("part-ending-desc-from-chap-herm").AsOptional(GrammarParsingResult.Empty), fnGetElement("chap-herm-ending-asc"));
			dictGetNonTerminal("chap-herm-ending").AddProduction(production);

			// After a start chapter, chap-herm-cont offers a dash into a chapter-level ending, a
			// separator into a verse sequence, or a verse word. Example: "2-3" ends at chapter 3,
			// while "2:4" moves on to verse 4.
			production = CreateProduction(fnGetElement("dash"), fnGetElement("chap-herm-ending"));
			dictGetNonTerminal("chap-herm-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-herm-verse-herm-sep"), fnGetElement("verse-herm-asc"));
			dictGetNonTerminal("chap-herm-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("verse-word-herm-asc"));
			dictGetNonTerminal("chap-herm-cont").AddProduction(production);

			// Chapter prefixes for verse ranges may carry a part in front, so one range can state
			// part, chapter and verse.
			production = CreateProduction(fnGetElement("part-desc-from-chap-herm").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-chap-herm"), fnGetElement("chap-herm-verse-herm-sep"));
			dictGetNonTerminal("chap-herm-desc-from-verse-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("part-desc-from-chap-herm").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-chap-herm"), fnGetElement("ref-word-sep"));
			dictGetNonTerminal("chap-herm-desc-from-verse-word-herm").AddProduction(production);

			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("start-chap-herm").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-chap-herm").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("chap-herm-asc").AddProduction(production);
			}

			// Start chapter with optional continuation; chap-herm-range then allows an optional
			// part prefix before it.
			production = CreateProduction(fnGetElement("start-chap-herm"), fnGetElement("chap-herm-cont").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("chap-herm-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("part-desc-from-chap-herm").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("chap-herm-asc")).Validate(ValidateRange));
			dictGetNonTerminal("chap-herm-range").AddProduction(production);

			// A section word alone can fill the Hermas chapter slot, as an alternative to a
			// chapter word plus a number.
			production = CreateProduction(fnGetElement("end-section-word-herm"));
			dictGetNonTerminal("chap-word-herm-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-herm"), fnGetElement("word-ref-sep"), fnGetElement("chap-herm-ending-asc"));
			dictGetNonTerminal("chap-word-herm-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("part-ending-desc-from-chap-word-herm").AsOptional(GrammarParsingResult.Empty), fnGetElement("chap-word-herm-ending-asc"));
			dictGetNonTerminal("chap-word-herm-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("start-section-word-herm"));
			dictGetNonTerminal("chap-word-herm-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-herm"), fnGetElement("word-ref-sep"), fnGetElement("chap-herm-asc"));
			dictGetNonTerminal("chap-word-herm-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("part-desc-from-chap-word-herm").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("chap-word-herm-asc")).Validate(ValidateRange));
			dictGetNonTerminal("chap-word-herm-range").AddProduction(production);

			// The plain chapter level follows the same scheme: next-chap, a continuation into
			// verse after an end chapter, and desc-from rules that consume chapter plus separator.
			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("next-chap").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-range"));
			dictGetNonTerminal("next-chap").AddProduction(production);

			// A chapter ending continues either with a chapter-verse separator and verse ending,
			// or with a ref-word separator and verse-word ending.
			production = CreateProduction(fnGetElement("chap-verse-sep"), fnGetElement("verse-ending-asc"));
			dictGetNonTerminal("chap-ending-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("verse-word-ending-asc"));
			dictGetNonTerminal("chap-ending-cont").AddProduction(production);

			// Plain desc-from rules have no part in front; only the chapter and its separator are
			// consumed.
			production = CreateProduction(fnGetElement("end-chap"), fnGetElement("chap-verse-sep"));
			dictGetNonTerminal("chap-ending-desc-from-verse").AddProduction(production);

			production = CreateProduction(fnGetElement("end-chap"), fnGetElement("ref-word-sep"));
			dictGetNonTerminal("chap-ending-desc-from-verse-word").AddProduction(production);

			// Plain chapter lists: end or start chapter, separator, then next-chap.
			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("end-chap").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-chap").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("chap-ending-asc").AddProduction(production);
			}

			// Example: after a dash, "5:2" reads end chapter 5, chap-verse-sep, then end verse 2.
			production = CreateProduction(fnGetElement("end-chap"), fnGetElement("chap-ending-cont").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("chap-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			dictGetNonTerminal("chap-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-ending-asc"));
			dictGetNonTerminal("chap-ending").AddProduction(production);

			// chap-cont: a dash into a chapter ending, a separator into a verse sequence, or a
			// verse word. Example: for "3:4-6", start chapter 3 fills start-field2, then after the
			// colon verse-asc reads 4 into start-field3 and 6 into end-field3.
			production = CreateProduction(fnGetElement("dash"), fnGetElement("chap-ending"));
			dictGetNonTerminal("chap-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-verse-sep"), fnGetElement("verse-asc"));
			dictGetNonTerminal("chap-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("verse-word-asc"));
			dictGetNonTerminal("chap-cont").AddProduction(production);

			// Start chapter plus separator is the optional prefix consumed by verse-range and
			// verse-word-range.
			production = CreateProduction(fnGetElement("start-chap"), fnGetElement("chap-verse-sep"));
			dictGetNonTerminal("chap-desc-from-verse").AddProduction(production);

			production = CreateProduction(fnGetElement("start-chap"), fnGetElement("ref-word-sep"));
			dictGetNonTerminal("chap-desc-from-verse-word").AddProduction(production);

			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("start-chap").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-chap").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("chap-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("start-chap"), fnGetElement("chap-cont").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("chap-asc").AddProduction(production);

			// chap-range has no prefix. In the plain path the only level above chapter is the
			// book, which book-range handles.
			production = CreateProduction(fnGetElement("chap-asc").Validate(ValidateRange).Validate(ValidateRange));
			dictGetNonTerminal("chap-range").AddProduction(production);

			// Chapter-word forms put a chapter-table word and whitespace before a chapter ending
			// or chapter sequence.
			production = CreateProduction(fnGetElement("chap-word"), fnGetElement("word-ref-sep"), fnGetElement("chap-ending-asc"));
			dictGetNonTerminal("chap-word-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-ending-asc"));
			dictGetNonTerminal("chap-word-ending").AddProduction(production);

			// chap-word-asc is reachable after a book through book-cont-swapper and on its own
			// through anchored-range.
			production = CreateProduction(fnGetElement("chap-word"), fnGetElement("word-ref-sep"), fnGetElement("chap-asc"));
			dictGetNonTerminal("chap-word-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-asc").Validate(ValidateRange).Validate(ValidateRange));
			dictGetNonTerminal("chap-word-range").AddProduction(production);

			// Part level, reached after a section and through anchored-range. A part continues
			// into verse, into a Hermas chapter through part-chap-herm-sep, or into a verse word
			// or chapter word.
			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("next-part").AddProduction(production);

			production = CreateProduction(fnGetElement("part-range"));
			dictGetNonTerminal("next-part").AddProduction(production);

			// A part followed directly by a verse matches no chapter slot. These ending
			// alternatives pass an end-field4 and 0 pair and may be null.
			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 0) }, fnGetElement("part-verse-herm-sep"), fnGetElement("verse-herm-ending-asc"));
			if (production != null)
				dictGetNonTerminal("part-ending-cont").AddProduction(production);
			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("end-field4", 0) }, fnGetElement("ref-word-sep"), fnGetElement("verse-word-herm-ending-asc"));
			if (production != null)
				dictGetNonTerminal("part-ending-cont").AddProduction(production);

			// Part into Hermas chapter needs no field pair, since the chapter slot is matched.
			production = CreateProduction(fnGetElement("part-chap-herm-sep"), fnGetElement("chap-herm-ending-asc"));
			dictGetNonTerminal("part-ending-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("chap-word-herm-ending-asc"));
			dictGetNonTerminal("part-ending-cont").AddProduction(production);

			// Part desc-from rules consume an end or start part with the separator the following
			// level needs.
			production = CreateProduction(fnGetElement("end-part"), fnGetElement("part-verse-herm-sep"));
			dictGetNonTerminal("part-ending-desc-from-verse-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("end-part"), fnGetElement("ref-word-sep"));
			dictGetNonTerminal("part-ending-desc-from-verse-word-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("end-part"), fnGetElement("part-chap-herm-sep"));
			dictGetNonTerminal("part-ending-desc-from-chap-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("end-part"), fnGetElement("ref-word-sep"));
			dictGetNonTerminal("part-ending-desc-from-chap-word-herm").AddProduction(production);

			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("end-part").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-part").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("part-ending-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("end-part"), fnGetElement("part-ending-cont").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("part-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			dictGetNonTerminal("part-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("part-ending-asc"));
			dictGetNonTerminal("part-ending").AddProduction(production);

			// Part continuation can start with a dash into a part ending. Example: in the Hermas
			// path, "2-3" after a section reads parts 2 through 3.
			production = CreateProduction(fnGetElement("dash"), fnGetElement("part-ending"));
			dictGetNonTerminal("part-cont").AddProduction(production);

			// Start-side counterparts of the part-to-verse forms, each with a start-field4 and 0
			// pair and a null check.
			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 0) }, fnGetElement("part-verse-herm-sep"), fnGetElement("verse-herm-asc"));
			if (production != null)
				dictGetNonTerminal("part-cont").AddProduction(production);
			production = CreateProduction(parseType, null, null, new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("start-field4", 0) }, fnGetElement("ref-word-sep"), fnGetElement("verse-word-herm-asc"));
			if (production != null)
				dictGetNonTerminal("part-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("part-chap-herm-sep"), fnGetElement("chap-herm-asc"));
			dictGetNonTerminal("part-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("chap-word-herm-asc"));
			dictGetNonTerminal("part-cont").AddProduction(production);

			// Start-part desc-from rules are the optional prefixes of the Hermas verse and chapter
			// ranges.
			production = CreateProduction(fnGetElement("start-part"), fnGetElement("part-verse-herm-sep"));
			dictGetNonTerminal("part-desc-from-verse-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("start-part"), fnGetElement("ref-word-sep"));
			dictGetNonTerminal("part-desc-from-verse-word-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("start-part"), fnGetElement("part-chap-herm-sep"));
			dictGetNonTerminal("part-desc-from-chap-herm").AddProduction(production);

			production = CreateProduction(fnGetElement("start-part"), fnGetElement("ref-word-sep"));
			dictGetNonTerminal("part-desc-from-chap-word-herm").AddProduction(production);

			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("start-part").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-part").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("part-asc").AddProduction(production);
			}

			// Start part, then optional continuation.
			production = CreateProduction(fnGetElement("start-part"), fnGetElement("part-cont").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("part-asc").AddProduction(production);

			// part-range wraps the part sequence in range validation; part-word-range below adds a
			// part-table word in front.
			production = CreateProduction(fnGetElement("part-asc").Validate(ValidateRange).Validate(ValidateRange));
			dictGetNonTerminal("part-range").AddProduction(production);

			// Part-word forms put a part-table word and whitespace before a part ending or part
			// sequence.
			production = CreateProduction(fnGetElement("part-word"), fnGetElement("word-ref-sep"), fnGetElement("part-ending-asc"));
			dictGetNonTerminal("part-word-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("part-word-ending-asc"));
			dictGetNonTerminal("part-word-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("part-word"), fnGetElement("word-ref-sep"), fnGetElement("part-asc"));
			dictGetNonTerminal("part-word-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("part-word-asc").Validate(ValidateRange).Validate(ValidateRange));
			dictGetNonTerminal("part-word-range").AddProduction(production);

			// Section level: an end section may continue into a part ending or a part-word ending.
			production = CreateProduction(fnGetElement("sec-part-sep"), fnGetElement("part-ending-asc"));
			dictGetNonTerminal("sec-ending-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("part-word-ending-asc"));
			dictGetNonTerminal("sec-ending-cont").AddProduction(production);

			// Section lists accept only anchored references after the separator. No next-sec rule
			// exists, so a bare number cannot follow a section as a list item.
			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("end-sec").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("sec-ending-asc").AddProduction(production);
			}

			// End section with optional continuation into a part.
			production = CreateProduction(fnGetElement("end-sec"), fnGetElement("sec-ending-cont").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("sec-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("sec-ending-asc"));
			dictGetNonTerminal("sec-ending").AddProduction(production);

			// After a start section: a dash into an anchored ending only, a separator into a part
			// sequence, or a part-word sequence.
			production = CreateProduction(fnGetElement("dash"), fnGetElement("anchored-ending"));
			dictGetNonTerminal("sec-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("sec-part-sep"), fnGetElement("part-asc"));
			dictGetNonTerminal("sec-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("part-word-asc"));
			dictGetNonTerminal("sec-cont").AddProduction(production);

			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("start-sec").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("sec-asc").AddProduction(production);
			}

			// Start section with optional continuation; sec-range adds range validation.
			production = CreateProduction(fnGetElement("start-sec"), fnGetElement("sec-cont").AsOptional(GrammarParsingResult.Empty));
			dictGetNonTerminal("sec-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("sec-asc").Validate(ValidateRange).Validate(ValidateRange));
			dictGetNonTerminal("sec-range").AddProduction(production);

			// Titles: after a list separator either an anchored reference or a plain chapter range
			// may follow. A title has no continuation of its own.
			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("next-title").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-range"));
			dictGetNonTerminal("next-title").AddProduction(production);

			// Title lists: end or start title, separator, then next-title.
			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("end-title").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-title").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("title-ending-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("end-title"));
			dictGetNonTerminal("title-ending-asc").AddProduction(production);

			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(
					fnGetElement("start-title").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-title").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				dictGetNonTerminal("title-asc").AddProduction(production);
			}

			// A single start title is the non-list alternative.
			production = CreateProduction(fnGetElement("start-title"));
			dictGetNonTerminal("title-asc").AddProduction(production);

			// Hermas book ending: a ref-word separator, then a section ending.
			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("sec-ending-asc"));
			dictGetNonTerminal("book-herm-ending-cont").AddProduction(production);

			// The swapper rules hold what may follow a plain book after a ref-word separator: a
			// title or a chapter word.
			production = CreateProduction(fnGetElement("title-ending-asc"));
			dictGetNonTerminal("book-ending-cont-swapper").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-ending-asc"));
			dictGetNonTerminal("book-ending-cont-swapper").AddProduction(production);

			// Plain book ending: whitespace then a chapter ending, or a separator then a title or
			// chapter-word ending.
			production = CreateProduction(fnGetElement("book-chap-sep"), fnGetElement("chap-ending-asc"));
			dictGetNonTerminal("book-ending-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("book-ending-cont-swapper"));
			dictGetNonTerminal("book-ending-cont").AddProduction(production);

			// Book lists: end book, separator, then anchored references. This form goes through
			// the nullable overload with the 0 argument.
			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(parseType, null, 0, null,
					fnGetElement("end-book").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				if (production != null)
					dictGetNonTerminal("book-ending").AddProduction(production);
			}

			// Each book ending requires its path's continuation; the end-any-book form just below
			// covers a book name with nothing after it.
			production = CreateProduction(fnGetElement("end-book-herm"), fnGetElement("book-herm-ending-cont"));
			dictGetNonTerminal("book-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("end-book"), fnGetElement("book-ending-cont"));
			dictGetNonTerminal("book-ending").AddProduction(production);

			// A bare book name from either table can also end a range; it too goes through the
			// nullable overload.
			production = CreateProduction(parseType, null, 0, null, fnGetElement("end-any-book"));
			if (production != null)
				dictGetNonTerminal("book-ending").AddProduction(production);
			// Hermas book start continues with a ref-word separator and a section sequence.
			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("sec-asc"));
			dictGetNonTerminal("book-herm-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("title-asc"));
			dictGetNonTerminal("book-cont-swapper").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-word-asc"));
			dictGetNonTerminal("book-cont-swapper").AddProduction(production);

			// A plain book start continues with whitespace and a chapter sequence, or with a
			// separator and a title or chapter-word sequence.
			production = CreateProduction(fnGetElement("book-chap-sep"), fnGetElement("chap-asc"));
			dictGetNonTerminal("book-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("book-cont-swapper"));
			dictGetNonTerminal("book-cont").AddProduction(production);

			// Book list: start book, separator, then anchored references such as further books. It
			// is kept out of InvertibleReference parses.
			if (parseType != ParseType.InvertibleReference)
			{
				production = CreateProduction(parseType, null, 0, null,
					fnGetElement("start-book").Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence));
				if (production != null)
					dictGetNonTerminal("book-range").AddProduction(production);
			}

			// Hermas books require the section continuation and plain books require a chapter or
			// title continuation; ValidateRange checks the book alone and then the whole.
			production = CreateProduction(fnGetElement("start-book-herm").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("book-herm-cont")).Validate(ValidateRange));
			dictGetNonTerminal("book-range").AddProduction(production);

			production = CreateProduction(fnGetElement("start-book").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("book-cont")).Validate(ValidateRange));
			dictGetNonTerminal("book-range").AddProduction(production);

			// A book name alone, optionally followed by a dash and an anchored ending. For
			// example, one book through another book name with its chapter.
			production = CreateProduction(parseType, null, 0, null,
				fnGetElement("start-any-book").FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty)));
			if (production != null)
				dictGetNonTerminal("book-range").AddProduction(production);

			// "detect" and "parse" both start at book-range, so input at these entries must open
			// with a book name.
			production = CreateProduction(fnGetElement("book-range"));
			dictGetNonTerminal("detect").AddProduction(production);

			production = CreateProduction(fnGetElement("book-range"));
			dictGetNonTerminal("parse").AddProduction(production);

			// Level entries begin below the book, and each accepts anchored references. Levels 1,
			// 4 and 5 accept only those.
			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-level1").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-level2").AddProduction(production);

			// Level 2 also accepts a bare chapter range, and level 3 a bare verse range.
			production = CreateProduction(fnGetElement("chap-range"));
			dictGetNonTerminal("parse-level2").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("verse-range"));
			dictGetNonTerminal("parse-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-level4").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-level5").AddProduction(production);

			// Hermas entries follow the five-slot layout: level 2 adds a section range, level 3 a
			// part range, level 4 a chapter range and level 5 a verse range. Level 1 accepts
			// anchored references only.
			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-hermas-level1").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-hermas-level2").AddProduction(production);

			production = CreateProduction(fnGetElement("sec-range"));
			dictGetNonTerminal("parse-hermas-level2").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-hermas-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("part-range"));
			dictGetNonTerminal("parse-hermas-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-hermas-level4").AddProduction(production);

			production = CreateProduction(fnGetElement("chap-herm-range"));
			dictGetNonTerminal("parse-hermas-level4").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			dictGetNonTerminal("parse-hermas-level5").AddProduction(production);

			production = CreateProduction(fnGetElement("verse-herm-range"));
			dictGetNonTerminal("parse-hermas-level5").AddProduction(production);

			// parse-data-type leads through parse-none to parse, so all three accept the same
			// input.
			production = CreateProduction(fnGetElement("parse"));
			dictGetNonTerminal("parse-none").AddProduction(production);

			production = CreateProduction(fnGetElement("parse-none"));
			dictGetNonTerminal("parse-data-type").AddProduction(production);

			// The returned map holds the registered elements plus every NonTerminal that
			// fnGetElement created along the way.
			return dictElements;
		}
	}
}
