/*
 * Defines a grammar-driven data type that recognizes references to sections: a plain number or
 * colophon entry, a range joined by a dash, a list joined by commas or semicolons, and forms led
 * by a section word or a title taken from lookup tables. GenerateGrammar collects every rule in
 * one dictionary keyed by rule name. A non-terminal is created the first time it is mentioned, so
 * rules can refer to each other, even recursively, before they receive productions. The start and
 * end values of a range are written under the field names that StartHierarchy and EndHierarchy
 * report. The entry rules ("detect", "parse-none", "parse-data-type", "parse-level0",
 * "parse-level1") are built last, and the parse type decides whether list continuations and some
 * detect alternatives are included.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Utility.With;
using System.Text.RegularExpressions;
using Sytato.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Defines a data type for sections of the Neo-Babylonian Laws.
    /// </summary>
    public sealed class NeoBabylonianLawsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Constructs the data type object using the passed in name for the type
        /// </summary>
        /// <param name="strName"></param>
        public NeoBabylonianLawsDataType(String strName) : base(strName) { }

        #region Override properties
        /// <summary>
        /// Provide the trailer field names for the hierarchy of fields on the start page
        /// </summary>
        protected override string[] StartHierarchy
        {
            // The only start field name; it must stay equal to the name that start-Section-default
            // writes through AsField("start-field1") in GenerateGrammar, or parsed start values
            // would land in a field the hierarchy does not list.
            get { return new string[] { "start-field1" }; }
        }

        /// <summary>
        /// Provide the trailer field names for the hierarchy of fields on the last page
        /// </summary>
        protected override string[] EndHierarchy
        {
            // The only end field name; it must stay equal to the name used by
            // AsField("end-field1") on the end-Section-default alternatives.
            get { return new string[] { "end-field1" }; }
        }
        #endregion

        /// <summary>
        /// Utility Create method returns a new datatype with the name passed.
        /// Initializes the CFG and updates internal tables in the object
        /// </summary>
        /// <param name="dtm"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static DataType Create(DataTypeManager dtm, String strName)
        {
            NeoBabylonianLawsDataType ntaDT = new NeoBabylonianLawsDataType(strName);
            // Initialize runs on the new instance before it is returned, so a caller going through
            // Create never receives the object before that step.
            ntaDT.Initialize();
            return ntaDT;
        }

        /// <summary>
        /// Defines the grammar for the data type
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            //Collects all the Terminal and NonTerminal rules into one dict, since they're created on-the-fly. Ignored once the grammar is generated
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            //Helpers to keep out the clutter. Somewhat arbitrary. Uses the above dictionary
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // fnGetElement returns the element stored under a name, or stores and returns a new
            // empty NonTerminal with that name, so every mention of a name shares one object and a
            // rule can reference another whose productions are added later. This wrapper casts
            // with "as": a name bound to an element that is not a NonTerminal gives null, and the
            // AddProduction call that follows would throw NullReferenceException.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = //Casted version of the above
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            //Add terminal definitions to the dict based on the rules. Many of these look always similar, and could be done via a helper function,
            //but since Library is very likely to have new data types in the future we're copying and pasting for now
            dictElements.Add("ws", Whitespace);
            // These elements are stored with Dictionary.Add before any lookup through
            // fnGetElement. Add throws on a duplicate key, so looking one of these names up first
            // would leave a lazily created NonTerminal under the key and make this Add fail.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            //Arabic numbers with a thousands separator
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                // A single three-part production: one or two digits, a comma matched by
                // MatchString for the culture and parse type, then three digits. The combined
                // result's text joins the Original text of all three parts.
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                        list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        {
                            // The value uses only list[0] and list[2], skipping the comma at index
                            // 1. For "12,345", Original is "12,345" and NumericValue is 12 * 1000
                            // + 345 = 12345.
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = Int32.Parse(str) //Range(0,99)
                            },
                            str => Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = Int32.Parse(str)
                            },
                            str => Regex.IsMatch(str, "[0-9]{3}")))
                    );
            })
            );

            // Each table element comes from ValuesFromTitleTable under its own key. "title" feeds
            // Title-default, "section" feeds SectionWord-default, and "colophon" is the
            // alternative to an Arabic number at both the start and the end of a section.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
            dictElements.Add("colophon-table", ValuesFromTitleTable(culture, parseType, "colophon-table", "colophon"));

            //Add rules to our NonTerminals that we added above. This happens after they are added to the dict
            //since we use recursion to add productions to itself (dash, edash = ws ; ws)
            fnGetNonTerminal("dash")
                .AddProduction(
                CreateProduction( //dash, ws ;
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty)
                ));

            // Separator for semicolon lists. The whitespace before ";" is wrapped in AsOptional
            // but the whitespace after it is not, so the two sides are treated differently.
            fnGetNonTerminal("semicolon-ws")
                .AddProduction(
                CreateProduction( //(ws*), (;) (ws)
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")
                ));

            // Separator for comma lists, with the same asymmetry: optional whitespace before the
            // comma, plain ws after it.
            fnGetNonTerminal("comma-ws")
                .AddProduction(
                CreateProduction( //(ws*), (,) (ws)
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws")
                ));


            // Gives optional whitespace a rule name so that XWord-Y-separator can refer to it.
            fnGetNonTerminal("optional-ws")
                .AddProduction(
                CreateProduction( //(ws)*
                    fnGetElement("ws")
                        .AsOptional(GrammarParsingResult.Empty)
                ));

            // First alternative for the end of a range: an Arabic number, stored through AsField
            // under the field that EndHierarchy names.
            fnGetNonTerminal("end-Section-default")
                .AddProduction(
                CreateProduction( //Arabic numbers
                    fnGetElement("arabic")
                        .Transform(GrammarParsingResult.AsField("end-field1"))
                ));

            // Second alternative for the end of a range: a colophon table entry, stored in the
            // same end field.
            fnGetNonTerminal("end-Section-default")
                .AddProduction(
                CreateProduction( //Colophon
                    fnGetElement("colophon-table")
                        .Transform(GrammarParsingResult.AsField("end-field1"))
                ));

            // First alternative for the start of a section: an Arabic number, stored in the field
            // that StartHierarchy names.
            fnGetNonTerminal("start-Section-default")
                .AddProduction(
                CreateProduction( //Arabic numers
                    fnGetElement("arabic")
                        .Transform(GrammarParsingResult.AsField("start-field1"))
                ));

            // Second alternative for the start of a section: a colophon entry, stored in the same
            // start field.
            fnGetNonTerminal("start-Section-default")
                .AddProduction(
                CreateProduction( //Colophon
                    fnGetElement("colophon-table")
                        .Transform(GrammarParsingResult.AsField("start-field1"))
                ));

            // Gives the section-word table a rule name; SectionWord-asc and SectionWord-ending-asc
            // reference it.
            fnGetNonTerminal("SectionWord-default")
                .AddProduction(
                CreateProduction( //Section
                    fnGetElement("section-table")
                ));

            // Gives the title table a rule name; Title-asc and Title-ending-asc reference it.
            fnGetNonTerminal("Title-default")
                .AddProduction(
                CreateProduction( //Default
                    fnGetElement("Title-table")
                ));

            // First alternative for joining list items: the semicolon separator.
            fnGetNonTerminal("list-separator")
                .AddProduction
                (CreateProduction( //Semicolon
                        fnGetElement("semicolon-ws")
                ));

            // Second alternative for joining list items: the comma separator.
            fnGetNonTerminal("list-separator") //Then CreateProduction comma-ws
                .AddProduction
                (CreateProduction(
                        fnGetElement("comma-ws")
                ));


            // A range is joined only by the dash rule: any Unicode dash punctuation (\p{Pd}, which
            // includes hyphen-minus, en dash and em dash), with optional whitespace on both sides.
            fnGetNonTerminal("range-separator")
                .AddProduction
                (CreateProduction(
                        fnGetElement("dash")
                ));

            // Between a section word and its number the separator is just optional whitespace, so
            // the word and the number may sit directly next to each other.
            fnGetNonTerminal("XWord-Y-separator")
                .AddProduction(
                CreateProduction( //(ws)*
                        fnGetElement("optional-ws")
                ));

            // Between a title and what follows, plain whitespace is the first alternative.
            fnGetNonTerminal("X-YWord-separator")
                .AddProduction(
                CreateProduction( //ws
                        fnGetElement("ws")
                ));

            // The other alternative after a title is a comma followed by whitespace.
            fnGetNonTerminal("X-YWord-separator")
                .AddProduction
                (CreateProduction( // , ws
                        fnGetElement("comma-ws")
                ));

            // Internal-anchored forms start from a bare section or from a section word; this
            // alternative covers the bare form of a range end.
            fnGetNonTerminal("internal-anchored-ending")
                .AddProduction(
                CreateProduction(
                        fnGetElement("Section-ending")
                ));
            // Covers a range end led by a section word.
            fnGetNonTerminal("internal-anchored-ending")
                .AddProduction(
                CreateProduction(
                        fnGetElement("SectionWord-ending")
                ));
            // Internal-anchored range led by a bare section.
            fnGetNonTerminal("internal-anchored-range")
                .AddProduction(
                CreateProduction(
                        fnGetElement("Section-range")
                ));
            // Internal-anchored range led by a section word.
            fnGetNonTerminal("internal-anchored-range")
                .AddProduction(
                CreateProduction(
                        fnGetElement("SectionWord-range")
                ));
            // External-anchored forms start from a title; each has only the title-led alternative.
            fnGetNonTerminal("external-anchored-ending")
                .AddProduction(
                CreateProduction(
                        fnGetElement("Title-ending")
                ));
            fnGetNonTerminal("external-anchored-range")
                .AddProduction(
                CreateProduction(
                        fnGetElement("Title-range")
                ));
            // anchored-ending merges internal and external forms. It is what more-Section accepts
            // after a dash, so a range end may repeat a section word or a title.
            fnGetNonTerminal("anchored-ending")
                .AddProduction(
                CreateProduction(
                        fnGetElement("internal-anchored-ending")
                ));
            fnGetNonTerminal("anchored-ending")
                .AddProduction(
                CreateProduction(
                        fnGetElement("external-anchored-ending")
                ));
            // anchored-range merges internal and external forms. It is what may follow a list
            // separator.
            fnGetNonTerminal("anchored-range")
                .AddProduction(
                CreateProduction(
                        fnGetElement("internal-anchored-range")
                ));
            fnGetNonTerminal("anchored-range")
                .AddProduction(
                CreateProduction(
                        fnGetElement("external-anchored-range")
                ));
            // next-Section is each item after the first in a list. anchored-range leads back into
            // Section-range, SectionWord-range and Title-range, and their continuations reach
            // next-Section again, so a list of any length is parsed by this recursion. For "3; 5;
            // 7", each later item nests inside the continuation of the one before it.
            fnGetNonTerminal("next-Section")
                .AddProduction( 
                CreateProduction(
                        fnGetElement("anchored-range")
                ));

            // The list continuation after a range end is added only when the parse type is not
            // kDetectOnly. In detect-only mode a range end therefore cannot introduce further list
            // items.
            if (parseType != ParseType.kDetectOnly)
            {
                // A list separator followed by another item. The item's result passes through
                // GrammarParsingResult.AsNext.
                fnGetNonTerminal("more-Section-ending")
                    .AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Section")
                            .Transform(GrammarParsingResult.AsNext)
                    ));
            }
            // This alternative is always present: the "undefined" element, optional with an Empty
            // fallback, so it can match no input. In kDetectOnly mode it is the only alternative.
            fnGetNonTerminal("more-Section-ending")
                .AddProduction(
                CreateProduction(
                    fnGetElement("undefined")
                        .AsOptional(GrammarParsingResult.Empty)
                ));

            // The continuation after a range end is optional as a whole, so the end value may be
            // the last thing in the input.
            fnGetNonTerminal("Section-ending-cont")
                .AddProduction(
                CreateProduction( //more-Section
                    fnGetElement("more-Section-ending")
                        .AsOptional(GrammarParsingResult.Empty)
                ));

            // Pass-through layer between the range-end rule and its continuation.
            fnGetNonTerminal("Section-default-ending-cont") //Default
                .AddProduction(
                CreateProduction(
                    fnGetElement("Section-ending-cont")
                ));
            // A range end is a number or colophon in the end field, then the optional
            // continuation. In "3–5; 8" this rule takes "5" and, outside detect-only mode, "; 8".
            fnGetNonTerminal("Section-ending-asc")
                .AddProduction
                (CreateProduction(
                        fnGetElement("end-Section-default"), //number or colophon
                        fnGetElement("Section-default-ending-cont")
                ));
            fnGetNonTerminal("Section-ending")
                .AddProduction(
                CreateProduction(
                        fnGetElement("Section-ending-asc")
                ));

            // As above, list continuation after a start value is left out for kDetectOnly.
            if (parseType != ParseType.kDetectOnly)
            {
                // A list that follows a start value with no range, as in "3, 5": separator, then
                // the next item through AsNext.
                fnGetNonTerminal("more-Section")
                    .AddProduction(
                    CreateProduction( //list of further sections
                        fnGetElement("list-separator"),
                        fnGetElement("next-Section")
                            .Transform(GrammarParsingResult.AsNext)
                    ));
            }
            // A dash followed by an anchored ending. For "3–5": start-field1 = 3, then the dash,
            // then anchored-ending, internal-anchored-ending, Section-ending and
            // end-Section-default, which sets end-field1 = 5.
            fnGetNonTerminal("more-Section")
                .AddProduction(
                CreateProduction( 
                    fnGetElement("range-separator"), //Dash
                    fnGetElement("anchored-ending")
                ));

            // Optional, so a single number or colophon entry alone forms a complete Section-asc.
            fnGetNonTerminal("Section-cont")
                .AddProduction(
                CreateProduction( //more-Section
                    fnGetElement("more-Section")
                        .AsOptional(GrammarParsingResult.Empty)
                ));

            // Pass-through layer between Section-asc and Section-cont.
            fnGetNonTerminal("Section-default-cont") //Default
                .AddProduction(
                CreateProduction(
                    fnGetElement("Section-cont")
                ));

            // Core bare form: a start value, then the optional continuation. For "4",
            // start-Section-default stores 4 in start-field1 and Section-cont matches empty.
            fnGetNonTerminal("Section-asc")
                .AddProduction(
                CreateProduction(
                    fnGetElement("start-Section-default"), //number or colophon
                    fnGetElement("Section-default-cont")
                ));
            // Names the bare form. internal-anchored-range, detect and the parse rules all
            // reference it.
            fnGetNonTerminal("Section-range")
                .AddProduction(
                CreateProduction(
                    fnGetElement("Section-asc")
                ));


            // Section word, optional whitespace, then the same range-end shape as the bare form.
            fnGetNonTerminal("SectionWord-default-ending-cont")
                .AddProduction(
                CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("Section-ending-asc")
                ));
            // A range end led by a section word.
            fnGetNonTerminal("SectionWord-ending-asc")
                .AddProduction
                (CreateProduction(
                        fnGetElement("SectionWord-default"),
                        fnGetElement("SectionWord-default-ending-cont")
                ));
            fnGetNonTerminal("SectionWord-ending")
                .AddProduction(
                CreateProduction(
                        fnGetElement("SectionWord-ending-asc")
                ));

            // Section word, optional whitespace, then the full bare form with its optional range
            // or list.
            fnGetNonTerminal("SectionWord-default-cont")
                .AddProduction(
                CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("Section-asc")
                ));
            // A section reference led by a section word.
            fnGetNonTerminal("SectionWord-asc")
                .AddProduction
                (CreateProduction(
                    fnGetElement("SectionWord-default"),
                    fnGetElement("SectionWord-default-cont")
                ));
            fnGetNonTerminal("SectionWord-range")
                .AddProduction(
                CreateProduction(
                    fnGetElement("SectionWord-asc")
                ));

            // After a title and its separator, the end may be a bare range end.
            fnGetNonTerminal("Title-default-ending-cont")
                .AddProduction(
                CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Section-ending-asc")
                ));
            // Or a range end led by a section word.
            fnGetNonTerminal("Title-default-ending-cont")
                .AddProduction(
                CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("SectionWord-ending-asc")
                ));
            // A range end led by a title.
            fnGetNonTerminal("Title-ending-asc")
                .AddProduction(
                CreateProduction(
                    fnGetElement("Title-default"),
                    fnGetElement("Title-default-ending-cont")
                ));
            fnGetNonTerminal("Title-ending")
                .AddProduction(
                 CreateProduction(
                    fnGetElement("Title-ending-asc")
                ));

            // A title, its separator, then a bare section, as in a title followed by a space and a
            // number.
            fnGetNonTerminal("Title-default-cont")
                .AddProduction(
                CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Section-asc")
                ));
            // Or a title, its separator and a section-word form, as in a title, ", ", a section
            // word, then a number.
            fnGetNonTerminal("Title-default-cont")
                .AddProduction(
                CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("SectionWord-asc")
                ));
            // A section reference led by a title.
            fnGetNonTerminal("Title-asc")
                .AddProduction(
                CreateProduction(
                    fnGetElement("Title-default"),
                    fnGetElement("Title-default-cont")
                ));
            // Names the title-led range. external-anchored-range uses it.
            fnGetNonTerminal("Title-range")
                .AddProduction(
                 CreateProduction(
                    fnGetElement("Title-asc")
                ));

            // Entry rule for detection. Its alternatives are added below, some depending on the
            // parse type.
            NonTerminal<string, GrammarParsingResult> Detect = fnGetNonTerminal("detect");
            // Holds the result of the parse-type-aware CreateProduction overload, which can return
            // null.
            Production<string, GrammarParsingResult> production;

            // The bare form is offered to detection through the overload that receives parseType.
            production = CreateProduction(parseType, 80, 80, null, //Section header only e.g. <Section#>
                        fnGetElement("Section-range"));
            // A null result adds no alternative instead of adding a null production.
            if (production != null) Detect.AddProduction(production);

            // The section-word form is offered to detection the same way.
            production =
                CreateProduction(parseType, 80, 80, null, //Word header only e.g. <Category><Category#>
                        fnGetElement("SectionWord-range")); //Only if this "Word header" is valid for the data type
            // As above, this is added only when the overload returned a production.
            if (production != null) Detect.AddProduction(production);

            // The title-led range is added to detect unconditionally, through the plain overload.
            Detect.AddProduction(
                CreateProduction( //Standalone anchored TITLE ranges (first external-anchored-range which has anchors above) 
                    fnGetElement("external-anchored-range")
            ));

            //parseType is none so does not need to trigger another rule, only detect
            fnGetNonTerminal("parse-none").AddProduction(
                CreateProduction(
                    fnGetElement("detect")));


            //Parsing
            //Same as above
            fnGetNonTerminal("parse-data-type")
                .AddProduction(
                CreateProduction(
                    fnGetElement("external-anchored-range")
            ));
            //Same as above
            fnGetNonTerminal("parse-data-type")
                .AddProduction(
                CreateProduction(
                    fnGetElement("Section-range")
                ));
            // Together with the two alternatives above, parse-data-type accepts the title-led,
            // bare and section-word forms, in that order.
            fnGetNonTerminal("parse-data-type")
                .AddProduction(
                CreateProduction(
                    fnGetElement("SectionWord-range")
                ));

            // parse-level0-anchors lists the same three forms: title-led first.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(
                CreateProduction(
                    fnGetElement("external-anchored-range")
            ));
            // Then the bare form.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(
                CreateProduction(
                    fnGetElement("Section-range")
            ));
            // Then the section-word form.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(
                CreateProduction(
                    fnGetElement("SectionWord-range")
            ));
            // parse-level0 wraps parse-level0-anchors unchanged.
            fnGetNonTerminal("parse-level0").AddProduction(
                CreateProduction(
                    fnGetElement("parse-level0-anchors")
            ));

            //Same as above
            fnGetNonTerminal("parse-level1-anchors").AddProduction(
                CreateProduction(
                    fnGetElement("parse-level0-anchors")
            ));
            // parse-level1 reaches parse-level0-anchors through parse-level1-anchors, so levels 0
            // and 1 accept the same input.
            fnGetNonTerminal("parse-level1").AddProduction(
                CreateProduction(
                    fnGetElement("parse-level1-anchors")
            ));


            // Every element goes into the returned dictionary under its name: terminals, tables,
            // lazily created intermediate rules and entry rules. Nothing is removed after the
            // grammar is built.
            return dictElements;
        }
    }
}
