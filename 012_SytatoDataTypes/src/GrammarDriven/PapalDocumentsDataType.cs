/*
 * Builds a grammar for hierarchical references of up to four levels. Each recognized title word or
 * number is tagged with one of four start fields or, after a range dash, one of four end fields.
 * GenerateGrammar registers primitive number, whitespace and title-table elements in one
 * dictionary, then wires named nonterminals into per-level families: a range rule that fills start
 * fields, an ending rule that fills end fields, and continuation rules that chain another item
 * after a list separator or close a range after a dash. The parse type decides whether list
 * chaining is added at all. The parse-levelN rules at the end widen from title-anchored references
 * to bare numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Data type whose recognition is defined by the grammar built in GenerateGrammar; the
    /// primitive elements, title tables and production helpers used there come from the base class.
    /// </summary>
    public sealed class PapalDocumentsDataType : GrammarDrivenDataTypeBase
    {
        #region Hierarchy Generation

        /// <summary>
        /// Field names that range rules write into, ordered from the outermost level (document
        /// title, field1) to the innermost (subsection number, field4). GenerateGrammar tags
        /// results with these exact strings through AsField, so a rename here must be matched
        /// there.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] 
                { 
                    "start-field1", 
                    "start-field2", 
                    "start-field3", 
                    "start-field4" 
                };
            }
        }

        /// <summary>
        /// End counterparts of StartHierarchy, in the same order. They are assigned by the -ending
        /// rules that follow a range-separator, so a start number, a dash and an end number at one
        /// level fill field N in both arrays.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] 
                { 
                    "end-field1", 
                    "end-field2", 
                    "end-field3", 
                    "end-field4" 
                };
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only passes the name to the base; no grammar is built here, and Create calls Initialize
        /// afterwards.
        /// </summary>
        public PapalDocumentsDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Factory form: constructs the instance and calls Initialize on it before returning it as
        /// a DataType.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new PapalDocumentsDataType(strName);
            dt.Initialize();
            return dt;
        }

        #endregion

        #region Grammar Generation

        /// <summary>
        /// Returns every grammar element keyed by name. Culture and parse type flow into
        /// MatchString, the title tables and CreateProduction, and parseType also gates the
        /// list-chaining productions. The rules built last (detect, parse-none, parse-data-type,
        /// parse-level0 to parse-level4) combine the families built before them.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Sytato.Globalization.Culture culture, ParseType parseType)
        {
            // Single registry for all elements. A name used before its productions are written
            // resolves to the same object stored here, which lets rules refer forward and
            // recursively: next-Intro uses anchored-range, which reaches Intro-range, which leads
            // back to next-Intro.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up and, when it is absent, creates and stores an empty NonTerminal
            // under it, so the first mention of a name, as a rule body or as a target, creates it
            // and every later mention reuses it.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Only for names that hold NonTerminals: the as cast yields null for any registered
            // element that is not a NonTerminal, and AddProduction on that would throw a
            // NullReferenceException.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These fixed entries must be added before any fnGetElement call with the same name.
            // Dictionary.Add throws ArgumentException on a duplicate key, so a lookup that had
            // already auto-created, say, ws would make this line fail.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // long-arabic reads a number written with a thousands comma as three pieces: one or
            // two digits, the comma matched for this culture and parse type, and a three-digit
            // group.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                                 list =>
                                 {
                                     // Original is the concatenation of all three pieces' Original
                                     // text, comma included, so the matched text is kept as
                                     // written.
                                     return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                     {
                                         // Only list[0] and list[2] carry numbers; list[1] is the
                                         // comma. For 12,345 the value is 12 * 1000 + 345 = 12345;
                                         // a first part of 7 and a group of 050 give 7 * 1000 + 50
                                         // = 7050.
                                         NumberStyle = NumberStyle.Arabic,
                                         NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                                     };
                                 },
                                 new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                                 MatchString(",", culture, parseType),
                                 new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}"))
                             ));
            }));
            // Each title element comes from ValuesFromTitleTable with the table name given last.
            // The document and intro elements are later tagged as field1 and field2, while
            // article-table and section-table feed Article-default and Section-default with no
            // field tag.
            dictElements.Add("document-table", ValuesFromTitleTable(culture, parseType, "document-table", "document"));
            dictElements.Add("article-table", ValuesFromTitleTable(culture, parseType, "article-table", "article"));
            dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
            dictElements.Add("intro-table", ValuesFromTitleTable(culture, parseType, "intro-table", "intro"));

            // Reused holder for each production in turn. Every CreateProduction result is attached
            // to its nonterminal before the variable is overwritten, and a nonterminal given
            // several productions accepts any of them as alternatives.
            Production<string, GrammarParsingResult> production;


            // optionalws matches whitespace or nothing; the empty case yields
            // GrammarParsingResult.Empty instead of failing.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("optionalws").AddProduction(production);

            // dash accepts any Unicode dash punctuation character (category Pd), with optional
            // whitespace on both sides, so hyphen-minus, en dash and em dash all separate a range.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("dash").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                );
            fnGetNonTerminal("period").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                );
            fnGetNonTerminal("colon").AddProduction(production);

            // Unlike dash, period and colon, the semicolon and comma separators require whitespace
            // after the mark. A comma with no following space, as inside 12,345, therefore does
            // not match comma-ws.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")
                );
            fnGetNonTerminal("semicolon-ws").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")
                );
            fnGetNonTerminal("comma-ws").AddProduction(production);


            // Number slots per level: an arabic number at the subsection level becomes field4, and
            // an upper-roman or arabic number at the section paragraph level becomes field3. Each
            // start- and end- pair differs only in which hierarchy array's name it tags.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNonTerminal("end-SubSectionParagraphNumber-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNonTerminal("start-SubSectionParagraphNumber-default").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-SectionParagraphNumber-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-SectionParagraphNumber-default").AddProduction(production);
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-SectionParagraphNumber-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-SectionParagraphNumber-default").AddProduction(production);

            // Section-default is the bare section-table match with no field tag; the field3 number
            // that must follow it comes from Section-default-cont.
            production = CreateProduction(fnGetElement("section-table"));
            fnGetNonTerminal("Section-default").AddProduction(production);

            // An intro title word takes field2, the same slot the upper-roman or arabic
            // chapter/article number below uses, so an intro and a numbered chapter are
            // alternatives at one level.
            production = CreateProduction(fnGetElement("intro-table").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Intro-default").AddProduction(production);
            production = CreateProduction(fnGetElement("intro-table").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Intro-default").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-ChapterArticleSectionParagraphNumber-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-ChapterArticleSectionParagraphNumber-default").AddProduction(production);
            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-ChapterArticleSectionParagraphNumber-default").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-ChapterArticleSectionParagraphNumber-default").AddProduction(production);

            // Article-default is the untagged article-table match; its field2 number comes
            // afterwards through Article-default-cont.
            production = CreateProduction(fnGetElement("article-table"));
            fnGetNonTerminal("Article-default").AddProduction(production);

            // The document title from document-table is the outermost level, field1.
            production = CreateProduction(fnGetElement("document-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Document-default").AddProduction(production);
            production = CreateProduction(fnGetElement("document-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Document-default").AddProduction(production);

            // list-separator joins list items with a semicolon or a comma, each followed by
            // whitespace. It is referenced only inside the blocks guarded by parseType !=
            // ParseNone.
            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);

            // range-separator is the dash alone; what follows it is parsed by an -ending rule,
            // which writes end fields.
            production = CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(production);

            // X-YClose-separator, used between a section word and its number, also allows no
            // separator at all through optionalws. The X-Y-separator below instead needs
            // whitespace, comma-ws, a colon or a period, and the last two allow touching text such
            // as two numbers joined by a bare period.
            production = CreateProduction(fnGetElement("optionalws"));
            fnGetNonTerminal("X-YClose-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YClose-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-YClose-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-YClose-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            // X-YWord-separator, used after article, intro and document words, allows only
            // whitespace or comma-ws, so a period or colon cannot link such a word to its number.
            production = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);


            // (internal) anchored ending

            production = CreateProduction(fnGetElement("Section-ending"));
            // Anchored references begin with a title-table word. Section and Article references
            // are the internal ones; Intro and Document references below are the external ones.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Article-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

            // (internal) anchored range

            production = CreateProduction(fnGetElement("Section-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("Article-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);

            // (external) anchored ending

            production = CreateProduction(fnGetElement("Intro-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Document-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            // (external) anchored range

            production = CreateProduction(fnGetElement("Intro-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("Document-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            // anchored ending and anchored range

            production = CreateProduction(fnGetElement("internal-anchored-ending"));
            // anchored-ending and anchored-range accept either kind, and are what list items and
            // range ends fall back to at every level.
            fnGetNonTerminal("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);



            // Intro section

            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Intro").AddProduction(production);
            production = CreateProduction(fnGetElement("ChapterArticleSectionParagraphNumber-range"));
            fnGetNonTerminal("next-Intro").AddProduction(production);

            // Intro family. List chaining is wired in only when parseType isn't ParseNone: a
            // list-separator, then another item (an anchored range or a bare chapter/article
            // range) whose result passes through AsNext.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Intro").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Intro-ending").AddProduction(production);
            }
            // The other alternative is the optional undefined element, yielding Empty when absent;
            // Intro-ending-cont wraps the whole continuation as optional again, so an ending may
            // stand alone.
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Intro-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("more-Intro-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Intro-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Intro-ending-cont"));
            fnGetNonTerminal("Intro-default-ending-cont").AddProduction(production);
            // After an intro ending word, an end field3 number may follow through
            // X-YWord-separator, descending one level while staying on the end side.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionParagraphNumber-ending-asc"));
            fnGetNonTerminal("Intro-default-ending-cont").AddProduction(production);
            // Intro-ending-asc: end-Intro-default tags the intro word as end-field2, then either
            // the plain continuation or the descent above.
            production = CreateProduction(fnGetElement("end-Intro-default"), fnGetElement("Intro-default-ending-cont"));
            fnGetNonTerminal("Intro-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Intro-ending-asc"));
            fnGetNonTerminal("Intro-ending").AddProduction(production);


            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Intro").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Intro").AddProduction(production);
            }
            // After a start intro, a dash may close the range with any anchored ending or with a
            // chapter/article ending, whose own rules allow further descent.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Intro").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("ChapterArticleSectionParagraphNumber-ending"));
            fnGetNonTerminal("more-Intro").AddProduction(production);
            // Intro-cont makes more-Intro optional, so a start intro word alone is a complete
            // range.
            production = CreateProduction(fnGetElement("more-Intro").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Intro-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Intro-cont"));
            fnGetNonTerminal("Intro-default-cont").AddProduction(production);
            // As on the end side, a start intro word may be followed by a start field3 number
            // through X-YWord-separator.
            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionParagraphNumber-asc"));
            fnGetNonTerminal("Intro-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-Intro-default"), fnGetElement("Intro-default-cont"));
            fnGetNonTerminal("Intro-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Intro-asc"));
            fnGetNonTerminal("Intro-range").AddProduction(production);




            // Level3 Subsection section

            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-SubSectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("SubSectionParagraphNumber-range"));
            fnGetNonTerminal("next-SubSectionParagraphNumber").AddProduction(production);

            // Subsection family (field4), built like the others: next-SubSectionParagraphNumber
            // offers an anchored range or another subsection range as the next list item.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SubSectionParagraphNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-SubSectionParagraphNumber-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-SubSectionParagraphNumber-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("more-SubSectionParagraphNumber-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("SubSectionParagraphNumber-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("SubSectionParagraphNumber-ending-cont"));
            fnGetNonTerminal("SubSectionParagraphNumber-default-ending-cont").AddProduction(production);
            // desc-from-SubSectionParagraphNumber-ending supplies higher context before an end
            // field4 number: an end field3 number and an X-Y-separator, optionally preceded by an
            // end field2 number and separator through desc-from-SectionParagraphNumber-ending. An
            // end side may thus read field2, separator, field3, separator, field4, all as end
            // fields.
            production = CreateProduction(fnGetElement("desc-from-SectionParagraphNumber-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-SectionParagraphNumber-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-SubSectionParagraphNumber-ending").AddProduction(production);
            // SubSectionParagraphNumber-ending-asc is the end field4 number plus its continuation;
            // the section paragraph family reuses it to descend after an end field3 number.
            production = CreateProduction(fnGetElement("end-SubSectionParagraphNumber-default"), fnGetElement("SubSectionParagraphNumber-default-ending-cont"));
            fnGetNonTerminal("SubSectionParagraphNumber-ending-asc").AddProduction(production);

            // A subsection ending is any anchored ending, or the descending form: optional higher
            // end numbers, then the end field4 number.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("SubSectionParagraphNumber-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-SubSectionParagraphNumber-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("SubSectionParagraphNumber-ending-asc"));
            fnGetNonTerminal("SubSectionParagraphNumber-ending").AddProduction(production);

            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SubSectionParagraphNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-SubSectionParagraphNumber").AddProduction(production);
            }
            // After a start subsection item, a dash leads to an anchored ending or a subsection
            // ending, and the latter may restate higher levels through its desc-from prefix.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-SubSectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("SubSectionParagraphNumber-ending"));
            fnGetNonTerminal("more-SubSectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("more-SubSectionParagraphNumber").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("SubSectionParagraphNumber-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("SubSectionParagraphNumber-cont"));
            fnGetNonTerminal("SubSectionParagraphNumber-default-cont").AddProduction(production);
            // Start-side counterpart of the prefix. With three arabic numbers separated by
            // periods, the first becomes start-field2 and its period the X-Y-separator of
            // desc-from-SectionParagraphNumber, the second becomes start-field3 followed by
            // another X-Y-separator, and the third becomes start-field4.
            production = CreateProduction(fnGetElement("desc-from-SectionParagraphNumber").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-SectionParagraphNumber-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-SubSectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("start-SubSectionParagraphNumber-default"), fnGetElement("SubSectionParagraphNumber-default-cont"));
            fnGetNonTerminal("SubSectionParagraphNumber-asc").AddProduction(production);
            // A subsection range always goes through SubSectionParagraphNumber-asc, so a start
            // field4 number is required; only the higher-level prefix is optional.
            production = CreateProduction(fnGetElement("desc-from-SubSectionParagraphNumber").AsOptional(GrammarParsingResult.Empty), fnGetElement("SubSectionParagraphNumber-asc"));
            fnGetNonTerminal("SubSectionParagraphNumber-range").AddProduction(production);



            // Level2 Section section

            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-SectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("SectionParagraphNumber-range"));
            fnGetNonTerminal("next-SectionParagraphNumber").AddProduction(production);

            // Section paragraph family (field3), built like the subsection family;
            // next-SectionParagraphNumber offers an anchored range or another field3 range as the
            // next list item.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SectionParagraphNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-SectionParagraphNumber-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-SectionParagraphNumber-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("more-SectionParagraphNumber-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("SectionParagraphNumber-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("SectionParagraphNumber-ending-cont"));
            fnGetNonTerminal("SectionParagraphNumber-default-ending-cont").AddProduction(production);
            // Descends from an end field3 number into an end field4 number through an
            // X-Y-separator.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SubSectionParagraphNumber-ending-asc"));
            fnGetNonTerminal("SectionParagraphNumber-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-ChapterArticleSectionParagraphNumber-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-SectionParagraphNumber-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-SectionParagraphNumber-default"), fnGetElement("SectionParagraphNumber-default-ending-cont"));
            fnGetNonTerminal("SectionParagraphNumber-ending-asc").AddProduction(production);

            // Three ways to end at this level: any anchored ending; a bare end field3 number with
            // optional list continuation and no descent into field4; or a required end field2
            // prefix followed by the ascending form, which may continue into field4.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("SectionParagraphNumber-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("end-SectionParagraphNumber-default"), fnGetElement("more-SectionParagraphNumber-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("SectionParagraphNumber-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-SectionParagraphNumber-ending"), fnGetElement("SectionParagraphNumber-ending-asc"));
            fnGetNonTerminal("SectionParagraphNumber-ending").AddProduction(production);

            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-SectionParagraphNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-SectionParagraphNumber").AddProduction(production);
            }
            // After a start field3 item, a dash leads to an anchored ending or to a section
            // paragraph ending chosen from the three forms above.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-SectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("SectionParagraphNumber-ending"));
            fnGetNonTerminal("more-SectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("more-SectionParagraphNumber").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("SectionParagraphNumber-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("SectionParagraphNumber-cont"));
            fnGetNonTerminal("SectionParagraphNumber-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SubSectionParagraphNumber-asc"));
            fnGetNonTerminal("SectionParagraphNumber-default-cont").AddProduction(production);
            // desc-from-SectionParagraphNumber is a start field2 number and an X-Y-separator;
            // unlike the subsection prefix it has no optional outer part.
            production = CreateProduction(fnGetElement("start-ChapterArticleSectionParagraphNumber-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-SectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("start-SectionParagraphNumber-default"), fnGetElement("SectionParagraphNumber-default-cont"));
            fnGetNonTerminal("SectionParagraphNumber-asc").AddProduction(production);
            // Two range forms: a start field3 number with optional continuation and no descent, or
            // a required field2 prefix followed by the ascending form, which may descend into
            // field4. A bare field3 number, separator and field4 number is therefore matched
            // through the subsection family's own prefix, not here.
            production = CreateProduction(fnGetElement("start-SectionParagraphNumber-default"), fnGetElement("more-SectionParagraphNumber").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("SectionParagraphNumber-range").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-SectionParagraphNumber"), fnGetElement("SectionParagraphNumber-asc"));
            fnGetNonTerminal("SectionParagraphNumber-range").AddProduction(production);




            // Level3 Section section

            production = CreateProduction(fnGetElement("X-YClose-separator"), fnGetElement("SectionParagraphNumber-ending-asc"));
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(production);
            // Section word family: a section-table word, an X-YClose-separator (possibly nothing)
            // and a field3 number, optionally preceded by a field2 number and X-Y-separator. This
            // level has no list or dash continuation of its own; those come from the field3 rules
            // it ends in.
            production = CreateProduction(fnGetElement("end-ChapterArticleSectionParagraphNumber-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Section-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("Section-default"), fnGetElement("Section-default-ending-cont"));
            fnGetNonTerminal("Section-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Section-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Section-ending-asc"));
            fnGetNonTerminal("Section-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("X-YClose-separator"), fnGetElement("SectionParagraphNumber-asc"));
            fnGetNonTerminal("Section-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-ChapterArticleSectionParagraphNumber-default"), fnGetElement("X-Y-separator"));
            fnGetNonTerminal("desc-from-Section").AddProduction(production);
            // Section-asc, the start-side form, is also what chapter/article and document numbers
            // descend into.
            production = CreateProduction(fnGetElement("Section-default"), fnGetElement("Section-default-cont"));
            fnGetNonTerminal("Section-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("desc-from-Section").AsOptional(GrammarParsingResult.Empty), fnGetElement("Section-asc"));
            fnGetNonTerminal("Section-range").AddProduction(production);




            // Level1 Article/Chapter section

            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-ChapterArticleSectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("ChapterArticleSectionParagraphNumber-range"));
            fnGetNonTerminal("next-ChapterArticleSectionParagraphNumber").AddProduction(production);

            // Chapter/article number family (field2). Its continuations can descend to a field3
            // number or to a section word reference, each after an X-Y-separator.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ChapterArticleSectionParagraphNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-ChapterArticleSectionParagraphNumber-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-ChapterArticleSectionParagraphNumber-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("more-ChapterArticleSectionParagraphNumber-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("ChapterArticleSectionParagraphNumber-ending-cont"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-default-ending-cont").AddProduction(production);
            // An end field2 number may be followed by an end field3 number or a section word
            // ending after an X-Y-separator, besides the plain list continuation.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SectionParagraphNumber-ending-asc"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Section-ending-asc"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-ChapterArticleSectionParagraphNumber-default"), fnGetElement("ChapterArticleSectionParagraphNumber-default-ending-cont"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("ChapterArticleSectionParagraphNumber-ending-asc"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-ending").AddProduction(production);

            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ChapterArticleSectionParagraphNumber").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-ChapterArticleSectionParagraphNumber").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-ChapterArticleSectionParagraphNumber").AddProduction(production);
            // After a start field2 item, a dash leads to an anchored ending or a chapter/article
            // ending, which itself may descend.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("ChapterArticleSectionParagraphNumber-ending"));
            fnGetNonTerminal("more-ChapterArticleSectionParagraphNumber").AddProduction(production);
            production = CreateProduction(fnGetElement("more-ChapterArticleSectionParagraphNumber").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("ChapterArticleSectionParagraphNumber-cont"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("SectionParagraphNumber-asc"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Section-asc"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("start-ChapterArticleSectionParagraphNumber-default"), fnGetElement("ChapterArticleSectionParagraphNumber-default-cont"));
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("ChapterArticleSectionParagraphNumber-asc"));
            // There is no descent prefix here: a chapter/article range always starts with its own
            // start field2 number.
            fnGetNonTerminal("ChapterArticleSectionParagraphNumber-range").AddProduction(production);


            // Level2 Article section

            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterArticleSectionParagraphNumber-ending-asc"));
            // Article word family: an article-table word, an X-YWord-separator and a field2
            // number, with everything the field2 rules allow after it, including descent and list
            // or range continuation.
            fnGetNonTerminal("Article-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Article-default"), fnGetElement("Article-default-ending-cont"));
            fnGetNonTerminal("Article-ending-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Article-ending-asc"));
            fnGetNonTerminal("Article-ending").AddProduction(production);


            production = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterArticleSectionParagraphNumber-asc"));
            fnGetNonTerminal("Article-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("Article-default"), fnGetElement("Article-default-cont"));
            fnGetNonTerminal("Article-asc").AddProduction(production);
            production = CreateProduction(fnGetElement("Article-asc"));
            fnGetNonTerminal("Article-range").AddProduction(production);




            // Level1 Document section

            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Document").AddProduction(production);

            // Document family (field1). next-Document offers only an anchored range, so a list
            // item after a document reference must itself begin with a title word.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Document").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Document-ending").AddProduction(production);
            }
            production = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Document-ending").AddProduction(production);
            // This CreateProduction overload also takes the parse type and can return null; in
            // that case Document-ending-cont receives no production here.
            production = CreateProduction(parseType, default(int?), 0, null, fnGetElement("more-Document-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Document-ending-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Document-ending-cont"));
            fnGetNonTerminal("Document-default-ending-cont").AddProduction(production);
            // After an end document title, an X-Y-separator can lead into a chapter/article
            // ending, an intro ending, a section word ending or an article word ending, all
            // writing end fields.
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("ChapterArticleSectionParagraphNumber-ending-asc"));
            fnGetNonTerminal("Document-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Intro-ending-asc"));
            fnGetNonTerminal("Document-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Section-ending-asc"));
            fnGetNonTerminal("Document-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Article-ending-asc"));
            fnGetNonTerminal("Document-default-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("end-Document-default"), fnGetElement("Document-default-ending-cont"));
            fnGetNonTerminal("Document-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Document-ending-asc"));
            fnGetNonTerminal("Document-ending").AddProduction(production);

            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Document").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Document").AddProduction(production);
            }
            // Unlike the lower families, a document range's dash can be followed only by an
            // anchored ending, not by a bare number.
            production = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Document").AddProduction(production);
            // Same null-returning overload as on the ending side; Document-cont gets no production
            // from it when null comes back.
            production = CreateProduction(parseType, default(int?), 0, null, fnGetElement("more-Document").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Document-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("Document-cont"));
            fnGetNonTerminal("Document-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("ChapterArticleSectionParagraphNumber-asc"));
            fnGetNonTerminal("Document-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Intro-asc"));
            fnGetNonTerminal("Document-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Section-asc"));
            fnGetNonTerminal("Document-default-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Article-asc"));
            fnGetNonTerminal("Document-default-cont").AddProduction(production);
            // Document-asc: a start-field1 title, then the optional continuation or a descent into
            // chapter/article, intro, section or article starts.
            production = CreateProduction(fnGetElement("start-Document-default"), fnGetElement("Document-default-cont"));
            fnGetNonTerminal("Document-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Document-asc"));
            fnGetNonTerminal("Document-range").AddProduction(production);


            // Top-level rules. detect, and through it parse-none, reduce to external anchored
            // ranges (intro or document titles); parse-data-type accepts the same set.
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(production);
            production = CreateProduction(fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(production);
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            // The parse-levelN-anchors rules are cumulative, each including the previous level's
            // anchors; parse-levelN then adds only the bare range for its own depth, not the bare
            // ranges of shallower levels.
            production = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);
            // Level 1 adds article word ranges to the anchors but no bare number rule.
            production = CreateProduction(fnGetElement("Article-range"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level1").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("Section-range"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level2").AddProduction(production);
            // Level 2 adds section word ranges to the anchors and is the first to accept a bare
            // chapter/article number range.
            production = CreateProduction(fnGetElement("ChapterArticleSectionParagraphNumber-range"));
            fnGetNonTerminal("parse-level2").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level3").AddProduction(production);
            // Level 3 anchors are the level 2 anchors unchanged; parse-level3 adds the field3
            // range, which can still carry a field2 prefix.
            production = CreateProduction(fnGetElement("SectionParagraphNumber-range"));
            fnGetNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level4-anchors").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level4").AddProduction(production);
            // Level 4 adds the subsection range, whose optional prefix can restate field2 and
            // field3.
            production = CreateProduction(fnGetElement("SubSectionParagraphNumber-range"));
            fnGetNonTerminal("parse-level4").AddProduction(production);

            // The returned dictionary holds every element, primitives and nonterminals alike,
            // keyed by the names used above.
            return dictElements;
        }
        #endregion
    }
}
