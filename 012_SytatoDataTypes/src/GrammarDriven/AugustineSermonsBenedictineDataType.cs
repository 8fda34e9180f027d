/*
 * Builds a grammar for references into a three-level numbered collection, where volume, article
 * and page numbers become fields 1 to 3, and a reference can also start from a named author or
 * title taken from lookup tables. GenerateGrammar fills one dictionary that maps rule names to
 * production elements. A rule name gets its nonterminal object the first time it is looked up, so
 * rules can refer to names whose productions are added further down. The culture and parse type
 * passed in decide how punctuation is matched and whether lists of references are accepted. Create
 * builds an instance and calls Initialize before returning it.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class AugustineSermonsBenedictineDataType : GrammarDrivenDataTypeBase
	{
		public AugustineSermonsBenedictineDataType(string strName) : base(strName) { }

        /// <summary>
        /// Field names in order from outermost to innermost level; the grammar below tags volume
        /// numbers as field1, article numbers as field2 and page numbers as field3, so these names
        /// must match the AsField calls in GenerateGrammar.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
        }

        /// <summary>
        /// Ending counterpart of StartHierarchy, in the same order; the end-*-default rules tag
        /// range ends with these names.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
        }

		/// <summary>
		/// Factory entry point that calls Initialize on the new instance before returning it; an
		/// instance made with the constructor alone has not had Initialize called.
		/// </summary>
		public static DataType Create(
			DataTypeManager dtm,
			string strName)
		{
			AugustineSermonsBenedictineDataType esdt =
				new AugustineSermonsBenedictineDataType(strName);
			esdt.Initialize();
			return esdt;
		}

        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
            Culture culture,
            ParseType parseType
        )
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // GetOrAddValue returns the existing element for a name or stores a new empty
            // NonTerminal under it. Because of this, a name such as "Title-ending", used at the
            // external-anchored-ending rule before its own productions are added further down,
            // resolves to the same object that later receives those productions. nt casts with
            // "as", so it is only useful for names that hold nonterminals; for a predefined
            // terminal like "arabic" it yields null.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            Func<string, NonTerminal<string, GrammarParsingResult>> nt = str =>
                fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
			// The predefined elements go in with Add, which throws on a duplicate key. They must
			// be added before any fnGetElement call on the same name; otherwise a placeholder
			// NonTerminal would already occupy the key.
			dictElements.Add("ws",             Whitespace);
			dictElements.Add("upper-roman",    UpperRomanNumber);
			dictElements.Add("lower-roman",    LowerRomanNumber);
			dictElements.Add("arabic",         ArabicNumber);
			dictElements.Add("upper-letter",   UpperLetterNumber);
			dictElements.Add("lower-letter",   LowerLetterNumber);
			// Matches one or two digits, a comma, then exactly three digits. The value is the
			// first number times 1000 plus the third, while the comma's result at list[1] is
			// ignored. For "12,345" that gives 12*1000+345 = 12345, and the Original text is
			// rebuilt by joining the three parts into "12,345".
			dictElements.Add("long-arabic",new NonTerminal<string,GrammarParsingResult>("long-arabic")
                .With(nonTerminal => 
                    nonTerminal.AddProduction(
                        new Production<string, GrammarParsingResult>(
                            list => new GrammarParsingResult(
                                list.Aggregate("", (str, result) => str + result.Original)) {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = list[0].NumericValue*1000 + list[2].NumericValue },
                            new Terminal<string,GrammarParsingResult>(str => new GrammarParsingResult(str) {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = Int32.Parse(str) },
                                    str => Regex.IsMatch(str, "[0-9]{1,2}")),
                            MatchString(",", culture, parseType),
                            new Terminal<string,GrammarParsingResult>(str => new GrammarParsingResult(str) {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = Int32.Parse(str) },
                                    str => Regex.IsMatch(str, "[0-9]{3}"))))));
			// Author and title anchors accept only the values ValuesFromTitleTable supplies for
			// the named table and column.
			dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
			dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));
			// Whitespace around the dash is optional on both sides. \p{Pd} is the Unicode
			// dash-punctuation class, so hyphens, en dashes and em dashes all count as a range
			// dash.
			nt("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex("\\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			nt("period").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			nt("colon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			// Unlike period and colon, the semicolon and comma separators require whitespace after
			// the mark, since the trailing ws is not optional.
			nt("semicolon-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")));
			nt("comma-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")));
			// Each default number rule reads a plain arabic number and tags it with its field:
			// pages are field3, articles field2, volumes field1, for both start and end.
			nt("end-Page-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));
			nt("start-Page-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));
			nt("end-Article-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
			nt("start-Article-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
			nt("end-Volume-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
			nt("start-Volume-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
			nt("Title-default").AddProduction(CreateProduction(
				fnGetElement("title-table")));
			nt("Author-default").AddProduction(CreateProduction(
				fnGetElement("author-table")));
			// A list separator is "; " or ", ". A range uses a dash. Numbers nested one level
			// deeper follow after whitespace, a colon or a period, so "3:12", "3.12" and "3 12"
			// all mean article 3, page 12.
			nt("list-separator").AddProduction(CreateProduction(
				fnGetElement("semicolon-ws")));
			nt("list-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")));
			nt("range-separator").AddProduction(CreateProduction(
				fnGetElement("dash")));
			nt("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("ws")));
			nt("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("colon")));
			nt("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("period")));
			// After a title only whitespace may come before the volume number. After an author,
			// either whitespace or a comma may come before the title.
			nt("XWord-Y-separator").AddProduction(CreateProduction(
				fnGetElement("ws")));
			nt("X-YWord-separator").AddProduction(CreateProduction(
				fnGetElement("ws")));
			nt("X-YWord-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")));
			// External anchors are references that begin with a title or an author; the anchored
			// rules choose between these and the internal-anchored forms.
			nt("external-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("Title-ending")));
			nt("external-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("Author-ending")));
			nt("external-anchored-range").AddProduction(CreateProduction(
				fnGetElement("Title-range")));
			nt("external-anchored-range").AddProduction(CreateProduction(
				fnGetElement("Author-range")));
			nt("anchored-ending").AddProduction(CreateProduction(
				fnGetElement("internal-anchored-ending")));
			nt("anchored-ending").AddProduction(CreateProduction(
				fnGetElement("external-anchored-ending")));
			nt("anchored-range").AddProduction(CreateProduction(
				fnGetElement("internal-anchored-range")));
			nt("anchored-range").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));

			// Page level, the innermost one. next-Page is what may follow a list separator: either
			// another anchored reference or a plain page range.
			nt("next-Page").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));
			nt("next-Page").AddProduction(CreateProduction(
				fnGetElement("Page-range")));
			// List continuations exist only when parseType is not DEFAULT. In DEFAULT mode "3; 5"
			// is not read as one result, and AsNext, which marks the item after the separator, is
			// never applied.
			if(parseType != ParseType.DEFAULT) {
				nt("more-Page-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Page").Transform(GrammarParsingResult.AsNext)));
			}
			// When no list follows, the ending falls back to the optional "undefined" element, so
			// an empty continuation still matches.
			nt("more-Page-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			nt("Page-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Page-ending").AsOptional(GrammarParsingResult.Empty)));
			nt("Page-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Page-ending-cont")));
			// Optional prefix that lets a range end restate its outer levels. In "1:2:3-1:5:7" the
			// end side reads volume 1 and article 5 through this rule, and page 7 through
			// Page-ending-asc.
			nt("desc-from-Page-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Article-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Article-default"),
				fnGetElement("X-Y-separator")));
			nt("Page-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Page-default"),
				fnGetElement("Page-default-ending-cont")));
			// A page range end is either a new anchored reference or page numbers, optionally
			// preceded by the restated outer levels.
			nt("Page-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")));
			nt("Page-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Page-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("Page-ending-asc")));
			if(parseType != ParseType.DEFAULT) {
				nt("more-Page").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Page").Transform(GrammarParsingResult.AsNext)));
			}
			// Worked trace for "1:2:3-4": start fields 1/2/3 come from Volume-asc, Article-asc and
			// Page-asc. Then range-separator matches "-" and Page-ending reads 4 as end-field3,
			// leaving the outer end fields unset.
			nt("more-Page").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));
			nt("more-Page").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Page-ending")));
			nt("Page-cont").AddProduction(CreateProduction(
				fnGetElement("more-Page").AsOptional(GrammarParsingResult.Empty)));
			nt("Page-default-cont").AddProduction(CreateProduction(
				fnGetElement("Page-cont")));
			nt("desc-from-Page").AddProduction(CreateProduction(
				fnGetElement("desc-from-Article").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Article-default"),
				fnGetElement("X-Y-separator")));
			nt("Page-asc").AddProduction(CreateProduction(
				fnGetElement("start-Page-default"),
				fnGetElement("Page-default-cont")));
			// A page range can carry its own optional volume and article prefix, so it can be
			// parsed directly at page depth without entering through Volume-range.
			nt("Page-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-Page").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("Page-asc")));
			// The article level mirrors the page level one step out. Its default continuations may
			// also descend through X-Y-separator into page numbers.
			nt("next-Article").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));
			nt("next-Article").AddProduction(CreateProduction(
				fnGetElement("Article-range")));
			if(parseType != ParseType.DEFAULT) {
				nt("more-Article-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Article").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Article-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			nt("Article-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Article-ending").AsOptional(GrammarParsingResult.Empty)));
			nt("Article-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Article-ending-cont")));
			// After an article end, a separator and a page end may follow, so "-5:7" reads article
			// 5, page 7 as the range end.
			nt("Article-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Page-ending-asc")));
			nt("desc-from-Article-ending").AddProduction(CreateProduction(
				fnGetElement("end-Volume-default"),
				fnGetElement("X-Y-separator")));
			nt("Article-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Article-default"),
				fnGetElement("Article-default-ending-cont")));
			nt("Article-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")));
			// A bare article end with an optional list continuation, taken without descending to a
			// page.
			nt("Article-ending").AddProduction(CreateProduction(
				fnGetElement("end-Article-default"),
				fnGetElement("more-Article-ending").AsOptional(GrammarParsingResult.Empty)));
			// Ending that restates the volume before the article, as in "...-2:5" where 2 is the
			// end volume.
			nt("Article-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Article-ending"),
				fnGetElement("Article-ending-asc")));
			if(parseType != ParseType.DEFAULT) {
				nt("more-Article").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Article").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Article").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));
			nt("more-Article").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Article-ending")));
			nt("Article-cont").AddProduction(CreateProduction(
				fnGetElement("more-Article").AsOptional(GrammarParsingResult.Empty)));
			nt("Article-default-cont").AddProduction(CreateProduction(
				fnGetElement("Article-cont")));
			// Inside Article-range, "2:3" descends to give article 2, page 3. A lone "2" takes the
			// Article-cont path with no page.
			nt("Article-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Page-asc")));
			nt("desc-from-Article").AddProduction(CreateProduction(
				fnGetElement("start-Volume-default"),
				fnGetElement("X-Y-separator")));
			nt("Article-asc").AddProduction(CreateProduction(
				fnGetElement("start-Article-default"),
				fnGetElement("Article-default-cont")));
			// An article range either starts with a bare article number or with a volume prefix
			// followed by Article-asc.
			nt("Article-range").AddProduction(CreateProduction(
				fnGetElement("start-Article-default"),
				fnGetElement("more-Article").AsOptional(GrammarParsingResult.Empty)));
			nt("Article-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-Article"),
				fnGetElement("Article-asc")));
			// Volume is the outermost numeric level, so unlike the inner levels its endings and
			// ranges have no desc-from prefix.
			nt("next-Volume").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));
			nt("next-Volume").AddProduction(CreateProduction(
				fnGetElement("Volume-range")));
			if(parseType != ParseType.DEFAULT) {
				nt("more-Volume-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Volume-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			nt("Volume-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Volume-ending").AsOptional(GrammarParsingResult.Empty)));
			nt("Volume-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Volume-ending-cont")));
			// After a volume end, the range end may continue to an article and then a page, giving
			// full end triples like "-1:5:7".
			nt("Volume-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Article-ending-asc")));
			nt("Volume-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Volume-default"),
				fnGetElement("Volume-default-ending-cont")));
			nt("Volume-ending").AddProduction(CreateProduction(
				fnGetElement("Volume-ending-asc")));
			if(parseType != ParseType.DEFAULT) {
				nt("more-Volume").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)));
			}
			nt("more-Volume").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));
			nt("more-Volume").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Volume-ending")));
			nt("Volume-cont").AddProduction(CreateProduction(
				fnGetElement("more-Volume").AsOptional(GrammarParsingResult.Empty)));
			nt("Volume-default-cont").AddProduction(CreateProduction(
				fnGetElement("Volume-cont")));
			nt("Volume-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Article-asc")));
			nt("Volume-asc").AddProduction(CreateProduction(
				fnGetElement("start-Volume-default"),
				fnGetElement("Volume-default-cont")));
			nt("Volume-range").AddProduction(CreateProduction(
				fnGetElement("Volume-asc")));
			// A title anchor is a title, whitespace, then a volume-started number chain. The
			// ending form uses the end fields so it can close a range.
			nt("Title-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Volume-ending-asc")));
			nt("Title-ending-asc").AddProduction(CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-ending-cont")));
			nt("Title-ending").AddProduction(CreateProduction(
				fnGetElement("Title-ending-asc")));
			nt("Title-default-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Volume-asc")));
			nt("Title-asc").AddProduction(CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-cont")));
			nt("Title-range").AddProduction(CreateProduction(
				fnGetElement("Title-asc")));
			// An author anchor needs a title after it, separated by whitespace or a comma, for
			// example "Author, Title 3:4". An author alone does not match.
			nt("Author-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Title-ending-asc")));
			nt("Author-ending-asc").AddProduction(CreateProduction(
				fnGetElement("Author-default"),
				fnGetElement("Author-default-ending-cont")));
			nt("Author-ending").AddProduction(CreateProduction(
				fnGetElement("Author-ending-asc")));
			nt("Author-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Title-asc")));
			nt("Author-asc").AddProduction(CreateProduction(
				fnGetElement("Author-default"),
				fnGetElement("Author-default-cont")));
			nt("Author-range").AddProduction(CreateProduction(
				fnGetElement("Author-asc")));
			// The base class builds a wrapper production around Volume-range from the parse type
			// and these arguments, and may return null, in which case detect holds only the
			// anchored alternative. In detect the volume production is added before the anchored
			// one.
			var prod = base.CreateProduction(parseType, 60, 60, null,
				fnGetElement("Volume-range"));
			if(prod != null) nt("detect").AddProduction(prod);
			nt("detect").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));
			// parse-none simply delegates to detect.
			nt("parse-none").AddProduction(CreateProduction(
				fnGetElement("detect")));
			nt("parse-data-type").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));
			// The same wrapper is built again for parse-data-type, this time added after the
			// anchored alternative, with the same null check.
			prod = base.CreateProduction(parseType, 60, 60, null,
				fnGetElement("Volume-range"));
			if(prod != null) nt("parse-data-type").AddProduction(prod);
			// parse-levelN rules form a chain: each level's anchors include the previous level's
			// anchors. Level 0 accepts only anchored references, and levels 1, 2 and 3 add a bare
			// Volume-range, Article-range and Page-range in turn. So a bare "5" read at level 3
			// may become a page, while at level 1 it may become a volume.
			nt("parse-level0-anchors").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));
			nt("parse-level0").AddProduction(CreateProduction(
				fnGetElement("parse-level0-anchors")));
			nt("parse-level1-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level0-anchors")));
			nt("parse-level1").AddProduction(CreateProduction(
				fnGetElement("parse-level1-anchors")));
			nt("parse-level1").AddProduction(CreateProduction(
				fnGetElement("Volume-range")));
			nt("parse-level2-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level1-anchors")));
			nt("parse-level2").AddProduction(CreateProduction(
				fnGetElement("parse-level2-anchors")));
			nt("parse-level2").AddProduction(CreateProduction(
				fnGetElement("Article-range")));
			nt("parse-level3-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level2-anchors")));
			nt("parse-level3").AddProduction(CreateProduction(
				fnGetElement("parse-level3-anchors")));
			nt("parse-level3").AddProduction(CreateProduction(
				fnGetElement("Page-range")));
			// The returned dictionary holds every name touched above, including the predefined
			// terminals and any placeholders fnGetElement created.
			return dictElements;
		}
	}
}
