/*
 * Defines a legal-citation data type as a context-free grammar built from named production
 * elements. GenerateGrammar creates one grammar per culture and parse type. It first registers the
 * shared number, whitespace and word-table elements. It then wires non-terminals that recognise a
 * bare section number, a section word followed by a number, or a title word followed by either of
 * those. Each can form a range through a dash or a list through semicolons or commas. Matched
 * start and end numbers are tagged as the fields "start-field1" and "end-field1", which are the
 * names the hierarchy properties report.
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
    /// Grammar-driven data type whose only behaviour beyond the base class is the grammar it builds
    /// and the field names it reports.
    /// </summary>
    public sealed class LawsOfUrNammaDataType : GrammarDrivenDataTypeBase
    {
        public LawsOfUrNammaDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Each hierarchy holds the single field name that the start-Section-default and
        /// end-Section-default rules assign with AsField, so references resolve to one level.
        /// </summary>
        protected override string[] StartHierarchy { get { return new[] {"start-field1"}; } }
        protected override string[] EndHierarchy { get { return new[] {"end-field1"}; } }

        /// <summary>
        /// Factory that constructs the type and runs the base Initialize before handing it out, so
        /// callers never receive an uninitialised instance.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new LawsOfUrNammaDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Builds and returns the name-to-element map for one culture and parse type. Separators
        /// use MatchString with the culture and parse type, and list continuations are left out for
        /// ParseOneReference, so the resulting grammar depends on both arguments.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks an element up by name and creates an empty NonTerminal on first use. Because
            // of this, a rule can refer to a name whose productions are added further down, for
            // example "Section-ending" is referenced before its own production is added.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The as-cast yields null for a name registered below whose element is not a
            // NonTerminal, so productions are only added through this helper to names it creates
            // itself.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These fixed elements are added with Add before any lookup helper runs; if a helper
            // created one of these names first, Add would throw on the duplicate key.
            dictElements.Add("ws", Whitespace);

            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // A number written with a thousands comma. It is built as a single production of three
            // tokens: one or two digits, a comma, then three digits.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal =>
                {
                    // The value joins the Original text of all three tokens and computes
                    // list[0]*1000 + list[2], ignoring the comma at list[1]. For example, "12",
                    // ",", "345" gives 12*1000 + 345 = 12345.
                    nonTerminal.AddProduction(new Production<string,GrammarParsingResult>
                    (
                        list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
                        },
                        new Terminal<string,GrammarParsingResult>(str => new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str)}, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string,GrammarParsingResult>(str => new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str)}, str => Regex.IsMatch(str, @"[0-9]{3}"))
                    ));
                })
            );

            // Word tables for title, section and prologue, each keyed by the name used in the
            // grammar and a lookup key passed to ValuesFromTitleTable.
            dictElements.Add("Title-table",     ValuesFromTitleTable(culture, parseType, "Title-table",     "title"));
            dictElements.Add("section-table",   ValuesFromTitleTable(culture, parseType, "section-table",   "section"));
            dictElements.Add("prologue-table", ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));

            // A range dash is any character in the Unicode dash-punctuation category, with
            // optional whitespace on both sides.
            fnGetNonTerminal("dash")
                .AddProduction(
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // For semicolons and commas, whitespace before the sign is optional, but the trailing
            // ws is not wrapped in AsOptional, so whitespace after the sign is required.
            fnGetNonTerminal("semicolon-ws")
                .AddProduction(
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")));

            fnGetNonTerminal("comma-ws")
                .AddProduction(
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws")));

            fnGetNonTerminal("optional-ws")
                .AddProduction(
                    CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // An end number is either an arabic number or a prologue-table word. In both cases it
            // is stored as the end field, matching EndHierarchy.
            fnGetNonTerminal("end-Section-default")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("arabic")
                        .Transform(GrammarParsingResult.AsField("end-field1"))));

            fnGetNonTerminal("end-Section-default")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("prologue-table")
                        .Transform(GrammarParsingResult.AsField("end-field1"))));

            // A start number accepts the same two forms as an end number but is stored as the
            // start field, matching StartHierarchy.
            fnGetNonTerminal("start-Section-default")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("arabic")
                        .Transform(GrammarParsingResult.AsField("start-field1"))));

            fnGetNonTerminal("start-Section-default")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("prologue-table")
                        .Transform(GrammarParsingResult.AsField("start-field1"))));

            fnGetNonTerminal("SectionWord-default")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("section-table")));

            fnGetNonTerminal("Title-default")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Title-table")));

            // A list may be separated by either a semicolon or a comma; a range uses only a dash.
            fnGetNonTerminal("list-separator")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("semicolon-ws")));

            fnGetNonTerminal("list-separator")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("comma-ws")));

            fnGetNonTerminal("range-separator")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("dash")));

            // A section word may sit directly against its number, because only optional whitespace
            // is needed between them.
            fnGetNonTerminal("XWord-Y-separator")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("optional-ws")));

            // After a title word, either plain whitespace or a comma with whitespace must come
            // before the section part.
            fnGetNonTerminal("X-YWord-separator")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("ws")));

            fnGetNonTerminal("X-YWord-separator")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("comma-ws")));

            fnGetNonTerminal("internal-anchored-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Section-ending")));

            fnGetNonTerminal("internal-anchored-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("SectionWord-ending")));

            fnGetNonTerminal("internal-anchored-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Section-range")));

            fnGetNonTerminal("internal-anchored-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("SectionWord-range")));

            fnGetNonTerminal("external-anchored-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Title-ending")));

            fnGetNonTerminal("external-anchored-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Title-range")));

            fnGetNonTerminal("anchored-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("internal-anchored-ending")));

            fnGetNonTerminal("anchored-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("external-anchored-ending")));

            fnGetNonTerminal("anchored-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("internal-anchored-range")));

            fnGetNonTerminal("anchored-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("external-anchored-range")));

            // The item that follows a list separator can be any anchored range: a bare section, a
            // section word, or a title form. Through Section-cont and more-Section, this rule
            // leads back to itself, which is what allows lists of any length.
            fnGetNonTerminal("next-Section")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("anchored-range")));

            // List continuation is only added when more than one reference may be parsed. With
            // ParseOneReference, parsing stops after the first reference and its optional range.
            if (parseType != ParseType.ParseOneReference)
            {
                fnGetNonTerminal("more-Section-ending")
                    .AddProduction(
                        CreateProduction(
                            fnGetElement("list-separator"),
                            fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));
            }

            // Alternative that lets an ending be followed by nothing from the list rule. After an
            // end number only a further list item may follow, never another dash.
            fnGetNonTerminal("more-Section-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Section-ending-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Section-default-ending-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Section-ending-cont")));

            // An ending is an end number followed by an optional list continuation.
            fnGetNonTerminal("Section-ending-asc")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("end-Section-default"),
                        fnGetElement("Section-default-ending-cont")));

            fnGetNonTerminal("Section-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Section-ending-asc")));

            if (parseType != ParseType.ParseOneReference)
            {
                fnGetNonTerminal("more-Section")
                    .AddProduction(
                        CreateProduction(
                            fnGetElement("list-separator"),
                            fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));
            }

            // Range form: a dash, then an anchored ending. For example, in "3-5", "3" comes from
            // start-Section-default and "5" reaches end-Section-default through anchored-ending,
            // internal-anchored-ending, Section-ending and Section-ending-asc.
            fnGetNonTerminal("more-Section")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("range-separator"),
                        fnGetElement("anchored-ending")));

            fnGetNonTerminal("Section-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Section-default-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Section-cont")));

            fnGetNonTerminal("Section-asc")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("start-Section-default"),
                        fnGetElement("Section-default-cont")));

            fnGetNonTerminal("Section-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Section-asc")));

            // The ending side of a section-word range repeats the section word, so "section 3 -
            // section 5" can be parsed as well as a bare "5".
            fnGetNonTerminal("SectionWord-default-ending-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("XWord-Y-separator"),
                        fnGetElement("Section-ending-asc")));

            fnGetNonTerminal("SectionWord-ending-asc")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("SectionWord-default"),
                        fnGetElement("SectionWord-default-ending-cont")));

            fnGetNonTerminal("SectionWord-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("SectionWord-ending-asc")));

            fnGetNonTerminal("SectionWord-default-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("XWord-Y-separator"),
                        fnGetElement("Section-asc")));

            fnGetNonTerminal("SectionWord-asc")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("SectionWord-default"),
                        fnGetElement("SectionWord-default-cont")));

            fnGetNonTerminal("SectionWord-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("SectionWord-asc")));

            // A title ending offers two alternatives after its separator: a bare section ending or
            // a section-word ending.
            fnGetNonTerminal("Title-default-ending-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("X-YWord-separator"),
                        fnGetElement("Section-ending-asc")));

            fnGetNonTerminal("Title-default-ending-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("X-YWord-separator"),
                        fnGetElement("SectionWord-ending-asc")));

            fnGetNonTerminal("Title-ending-asc")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Title-default"),
                        fnGetElement("Title-default-ending-cont")));

            fnGetNonTerminal("Title-ending")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Title-ending-asc")));

            fnGetNonTerminal("Title-default-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("X-YWord-separator"),
                        fnGetElement("Section-asc")));

            fnGetNonTerminal("Title-default-cont")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("X-YWord-separator"),
                        fnGetElement("SectionWord-asc")));

            fnGetNonTerminal("Title-asc")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Title-default"),
                        fnGetElement("Title-default-cont")));

            fnGetNonTerminal("Title-range")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Title-asc")));

            // This CreateProduction overload takes the parse type and two numeric arguments and
            // may return null. Each detect alternative built this way is therefore only added when
            // it is non-null.
            var prodTemp = CreateProduction(parseType, 80, 80, null,
                    fnGetElement("Section-range")
                );
            if(prodTemp != null)
                fnGetNonTerminal("detect")
                    .AddProduction(prodTemp);

            prodTemp = CreateProduction(parseType, 80, 80, null,
                    fnGetElement("SectionWord-range")
                );
            if(prodTemp != null)
                fnGetNonTerminal("detect")
                    .AddProduction(prodTemp);

            // The title-anchored alternative is added to detect unconditionally, so detect has at
            // least this production for every parse type.
            fnGetNonTerminal("detect")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-none")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("detect")));

            // parse-data-type and parse-level0-anchors accept the same three alternatives: a title
            // range, a bare section range, or a section-word range. The order of addition is the
            // same for both.
            fnGetNonTerminal("parse-data-type")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-data-type")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Section-range")));

            fnGetNonTerminal("parse-data-type")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("SectionWord-range")));

            fnGetNonTerminal("parse-level0-anchors")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-level0-anchors")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("Section-range")));

            fnGetNonTerminal("parse-level0-anchors")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("SectionWord-range")));

            // parse-level0 and parse-level1 each wrap one anchors rule. parse-level1-anchors
            // reuses parse-level0-anchors, so both levels currently accept the same input.
            fnGetNonTerminal("parse-level0")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("parse-level0-anchors")));

            fnGetNonTerminal("parse-level1-anchors")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("parse-level0-anchors")));

            fnGetNonTerminal("parse-level1")
                .AddProduction(
                    CreateProduction(
                        fnGetElement("parse-level1-anchors")));

            // The map holds the fixed elements and every non-terminal created by name above,
            // including the top-level names detect, parse-none, parse-data-type, parse-level0 and
            // parse-level1. No rule in this method refers to those top-level names.
            return dictElements;
        }
    }
}
