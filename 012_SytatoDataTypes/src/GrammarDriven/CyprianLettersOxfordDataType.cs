/*
 * Builds a parsing grammar for citations. Each citation holds a volume number and an article
 * number, and it may be led by a title word or by an author word followed by a title word. The
 * grammar supports ranges, lists and several separator styles. GenerateGrammar fills one
 * dictionary keyed by element name. Terminal sets are registered first. Non-terminals are then
 * created lazily by name, so a rule can refer to another before that rule gets its productions.
 * Parsed numbers are tagged with the field names listed in StartHierarchy and EndHierarchy.
 * Several entry non-terminals ("detect", "parse-none", "parse-data-type", "parse-level0" to
 * "parse-level2") choose which citation shapes count at each entry point.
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
    /// Grammar-driven data type whose grammar tags the volume level as field1 and the article level
    /// as field2.
    /// </summary>
    public sealed class CyprianLettersOxfordDataType : GrammarDrivenDataTypeBase
    {
      
        /// <summary>
        /// The constructor only passes the name to the base class; Create is the path that also
        /// calls Initialize before handing the instance out.
        /// </summary>
        public CyprianLettersOxfordDataType(string strName)
            : base(strName)
        {
        }
        
        /// <summary>
        /// Order is outer to inner: start-field1 is set by start-Volume-default and start-field2 by
        /// start-Article-default.
        /// </summary>
        protected override string[] StartHierarchy {
            get {
                return new[] { "start-field1", "start-field2" };
            }
        }
        
        /// <summary>
        /// Mirrors StartHierarchy for the end of a range: end-Volume-default sets end-field1 and
        /// end-Article-default sets end-field2.
        /// </summary>
        protected override string[] EndHierarchy {
            get {
                return new[] { "end-field1", "end-field2" };
            }
        }
        
        /// <summary>
        /// Builds the instance and runs Initialize on it, then returns it as a DataType.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var cyprianLettersOxfordDataType = new CyprianLettersOxfordDataType(strName);
            cyprianLettersOxfordDataType.Initialize();
            return cyprianLettersOxfordDataType;
        }
        
        /// <summary>
        /// Returns every named element of the grammar, both terminals and non-terminals, for the
        /// given culture and parse type. The parseType value decides whether list alternatives are
        /// added and is passed on to the string matchers and to the numbered CreateProduction
        /// calls.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element registered under a name, with the factory supplying a new
            // NonTerminal of that name for names not yet present. Because of this, rules can be
            // referenced before they are defined.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The as cast yields null for an element that is not a NonTerminal, so this helper is
            // only used for names that receive productions in this method.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Terminal sets
            dictElements.Add("ws", Whitespace);
            // The terminal sets must be added before any fnGetElement lookup of these names.
            // Otherwise a NonTerminal would be created first, and the later Dictionary.Add would
            // throw on the duplicate key.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Number written with a thousands comma: one or two digits, a comma matched per
            // culture, then three digits. The Original text is the concatenation of all three
            // parts, so "12,345" keeps "12,345" as its text.
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list =>
                            new GrammarParsingResult(list.Aggregate("",
                                (str, result) =>
                                str + result.Original
                                )) {
                            // list[1] is the comma and takes no part in the value; for "12,345"
                            // the value is 12 * 1000 + 345 = 12345.
                            NumberStyle = NumberStyle.Arabic,  NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                        },
                            new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {
                            NumberStyle = NumberStyle.Arabic,  NumericValue = Int32.Parse(str)
                            }, str => Regex.IsMatch(str, "[0-9]{1,2}")),
                            MatchString(",", culture, parseType),
                            new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {
                            NumberStyle = NumberStyle.Arabic,  NumericValue = Int32.Parse(str)
                            }, str => Regex.IsMatch(str, "[0-9]{3}"))))));
            
            // Author words come from the title table under the "author" key and are exposed as the
            // element "author-table".
            dictElements.Add( // AuthorWord
                "author-table",
                ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            // Title words are read from the same table source under the "title" key.
            dictElements.Add( // TitleWord
                "title-table",
                ValuesFromTitleTable(culture, parseType, "title-table", "title"));

            // Divider
            fnGetNonTerminal("dash").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // One period
            fnGetNonTerminal("period").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // Colon
            fnGetNonTerminal("colon").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // Standard list separator
            fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")));

            // As in semicolon-ws, whitespace before the comma is optional but whitespace after it
            // is required, so "3,4" is not a list separator here.
            fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")));

            // These four rules turn a plain arabic number into a tagged field; which field it
            // fills depends only on its position in the rule that uses it.
            fnGetNonTerminal("end-Article-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
            fnGetNonTerminal("start-Article-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
            fnGetNonTerminal("end-Volume-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("start-Volume-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
            // Title and author words are used without any field tag; they act as anchors that lead
            // a citation.
            fnGetNonTerminal("Title-default").AddProduction(CreateProduction(
                fnGetElement("title-table")));
            fnGetNonTerminal("Author-default").AddProduction(CreateProduction(
                fnGetElement("author-table")));

            // Alternatives for separating list items: a semicolon or a comma, each followed by
            // whitespace.
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(
                fnGetElement("semicolon-ws")));
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")));

            // The dash matches the Unicode Pd (dash punctuation) category with optional whitespace
            // around it, so a hyphen, an en dash or an em dash all mark a range.
            fnGetNonTerminal("range-separator").AddProduction(CreateProduction(
                fnGetElement("dash")));

            // The separator between volume and article may be whitespace, a colon or a period, for
            // example "12 5", "12:5" or "12.5".
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("ws")));
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("colon")));
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("period")));

            // Between a title word and the volume number, only whitespace is accepted.
            fnGetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(
                fnGetElement("ws")));

            // Between an author word and a title word, either whitespace or a comma followed by
            // whitespace is accepted.
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(
                fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")));

            // "Internal" anchoring starts at a title word and "external" anchoring starts at an
            // author word. Each has a range form and an ending form, and the latter is used after
            // a range dash.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
                fnGetElement("Title-ending")));
            fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(
                fnGetElement("Title-range")));
            
            fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(
                fnGetElement("Author-ending")));
            fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(
                fnGetElement("Author-range")));

            // Either kind of anchor may end a range or start a new one.
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(
                fnGetElement("internal-anchored-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(
                fnGetElement("external-anchored-ending")));

            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(
                fnGetElement("internal-anchored-range")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));

            // A list item after an article may be a fully anchored citation or another bare
            // article range.
            fnGetNonTerminal("next-Article").AddProduction(CreateProduction(
                fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Article").AddProduction(CreateProduction(
                fnGetElement("Article-range")));
            // List continuations are only added when parseType is not ParseNone, so in that mode a
            // separator never continues the citation.
            if (parseType != ParseType.ParseNone) {
                fnGetNonTerminal("more-Article-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Article")
                        .Transform(GrammarParsingResult.AsNext)));

            }
            fnGetNonTerminal("more-Article-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            // The continuation after an end article is optional and defaults to
            // GrammarParsingResult.Empty.
            fnGetNonTerminal("Article-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-Article-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Article-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Article-ending-cont")));
 
            // An ending may repeat the volume first. In "3:5-12:7", the "12:" part fills
            // end-field1, and "7" then fills end-field2 through Article-ending-asc.
            fnGetNonTerminal("desc-from-Article-ending").AddProduction(CreateProduction(
                fnGetElement("end-Volume-default"),
                fnGetElement("X-Y-separator")));
            
            fnGetNonTerminal("Article-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Article-default"),
                fnGetElement("Article-default-ending-cont")));

            // A range end may also restart with an author or title anchor rather than a bare
            // number.
            fnGetNonTerminal("Article-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")));
            fnGetNonTerminal("Article-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Article-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Article-ending-asc")));


            // After a start article, the continuation is a list item, a dash to an anchored end,
            // or a dash to an article end.
            if (parseType != ParseType.ParseNone) {
                fnGetNonTerminal("more-Article").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Article")
                        .Transform(GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Article").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Article").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Article-ending")));

            // The continuation is optional, so a single article such as "5" is a complete
            // Article-range.
            fnGetNonTerminal("Article-cont").AddProduction(CreateProduction(
                fnGetElement("more-Article").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Article-default-cont").AddProduction(CreateProduction(
                fnGetElement("Article-cont")));
            fnGetNonTerminal("desc-from-Article").AddProduction(CreateProduction(
                fnGetElement("start-Volume-default"),
                fnGetElement("X-Y-separator")));
            // Traced for "3:5-12:7": desc-from-Article reads "3" and ":", start-Article-default
            // reads "5", and Article-default-cont reaches more-Article, which takes "-" and then
            // Article-ending.
            fnGetNonTerminal("Article-asc").AddProduction(CreateProduction(
                fnGetElement("start-Article-default"),
                fnGetElement("Article-default-cont")));

            // The leading volume and separator are optional. So both "5" and "3:5" match, and only
            // the latter fills start-field1.
            fnGetNonTerminal("Article-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-Article").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Article-asc")));

            // Volume range
            fnGetNonTerminal("next-Volume").AddProduction(CreateProduction(
                fnGetElement("anchored-range")));
            // List items after a volume follow the same pattern as for articles: either anchored
            // or a bare volume range.
            fnGetNonTerminal("next-Volume").AddProduction(CreateProduction(
                fnGetElement("Volume-range")));
            if (parseType != ParseType.ParseNone) {
                fnGetNonTerminal("more-Volume-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Volume")
                        .Transform(GrammarParsingResult.AsNext)));
            }
            // The fallback continuation is optional, so a citation can stop right after its end
            // volume.
            fnGetNonTerminal("more-Volume-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Volume-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-Volume-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Volume-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Volume-ending-cont")));
            // After an end volume, a separator and an article may follow, so "3-4.2" ends with
            // end-field1 = 4 and end-field2 = 2.
            fnGetNonTerminal("Volume-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Article-ending-asc")));

            // A volume ending is always led by the end volume number, tagged end-field1.
            fnGetNonTerminal("Volume-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Volume-default"),
                fnGetElement("Volume-default-ending-cont")));

            fnGetNonTerminal("Volume-ending").AddProduction(CreateProduction(
                fnGetElement("Volume-ending-asc")));

            if (parseType != ParseType.ParseNone) {
                fnGetNonTerminal("more-Volume").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Volume")
                        .Transform(GrammarParsingResult.AsNext)));
            }
            // As for articles, a dash may lead either to an anchored end or to a volume ending.
            fnGetNonTerminal("more-Volume").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Volume").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Volume-ending")));

            fnGetNonTerminal("Volume-cont").AddProduction(CreateProduction(
                fnGetElement("more-Volume").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Volume-default-cont").AddProduction(CreateProduction(
                fnGetElement("Volume-cont")));
            // A start volume followed by a separator switches to article parsing. For "3:5-7",
            // start-field1 = 3 and start-field2 = 5, and the article-level range then sets
            // end-field2 = 7 without an end volume.
            fnGetNonTerminal("Volume-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Article-asc")));

            fnGetNonTerminal("Volume-asc").AddProduction(CreateProduction(
                fnGetElement("start-Volume-default"),
                fnGetElement("Volume-default-cont")));

            // A bare volume citation is a start volume with its volume or article continuation.
            fnGetNonTerminal("Volume-range").AddProduction(CreateProduction(
                fnGetElement("Volume-asc")));

            // Title range
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Volume-ending-asc")));

            // A title-led ending is a title word, whitespace, then a volume-led ending. It is
            // reached after a range dash through internal-anchored-ending.
            fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(
                fnGetElement("Title-default"),
                fnGetElement("Title-default-ending-cont")));

            fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(
                fnGetElement("Title-ending-asc")));

            // After a title word, the citation continues as a full volume range, including its own
            // ranges and lists.
            fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Volume-asc")));

            fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(
                fnGetElement("Title-default"),
                fnGetElement("Title-default-cont")));

            fnGetNonTerminal("Title-range").AddProduction(CreateProduction(
                fnGetElement("Title-asc")));

            // Author range
            fnGetNonTerminal("Author-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Title-ending-asc")));

            // An author-led ending requires a title word after the author word, then a volume-led
            // ending.
            fnGetNonTerminal("Author-ending-asc").AddProduction(CreateProduction(
                fnGetElement("Author-default"),
                fnGetElement("Author-default-ending-cont")));

            fnGetNonTerminal("Author-ending").AddProduction(CreateProduction(
                fnGetElement("Author-ending-asc")));

            // The author word is always followed by a title-led range, never directly by numbers.
            fnGetNonTerminal("Author-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Title-asc")));

            fnGetNonTerminal("Author-asc").AddProduction(CreateProduction(
                fnGetElement("Author-default"),
                fnGetElement("Author-default-cont")));

            fnGetNonTerminal("Author-range").AddProduction(CreateProduction(
                fnGetElement("Author-asc")));

            // This CreateProduction overload can return null, depending on parseType and the
            // numeric arguments. The null check leaves the alternative out in that case.
            var detectVolumeProduction = CreateProduction(parseType, 60, 60, null, 
                fnGetElement("Volume-range"));
            if (detectVolumeProduction != null)
                fnGetNonTerminal("detect").AddProduction(detectVolumeProduction);
            // The title-led alternative is added under the same null rule with its own numeric
            // arguments.
            var detectTitleProduction = CreateProduction(parseType, 80, 80, null, 
                fnGetElement("Title-range"));
            if (detectTitleProduction != null)
                fnGetNonTerminal("detect").AddProduction(detectTitleProduction);
            // The author-led form is added to detect unconditionally, so detect always has at
            // least this alternative.
            fnGetNonTerminal("detect").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            // parse-none accepts exactly what detect accepts.
            fnGetNonTerminal("parse-none").AddProduction(CreateProduction(
                fnGetElement("detect")));

            // parse-data-type accepts author-led and title-led citations unconditionally, and bare
            // volume ranges only when that production is created.
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            var parseVolumeProduction = CreateProduction(parseType, 60, 60, null,
                fnGetElement("Volume-range"));
            if (parseVolumeProduction != null)
                fnGetNonTerminal("parse-data-type").AddProduction(parseVolumeProduction);
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("Title-range")));
            
            // grammar for parsing only lookup type, will depend on context whether it is a anchored range or not
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            // At level 0 only anchored citations are accepted, either author-led or title-led.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(
                fnGetElement("Title-range")));
            // Each higher level reuses the anchors of the level below and adds one bare form:
            // level 1 adds Volume-range and level 2 adds Article-range.
            fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")));
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(
                fnGetElement("Volume-range")));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(
                fnGetElement("parse-level2-anchors")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(
                fnGetElement("Article-range")));

            // The dictionary holds the terminal sets, the explicitly added elements and every
            // non-terminal created on demand by fnGetElement.
            return dictElements;
        }
    }
}
