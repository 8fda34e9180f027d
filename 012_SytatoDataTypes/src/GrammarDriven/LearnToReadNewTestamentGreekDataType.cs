/*
 * Builds the parsing grammar for a data type that reads an optional title or section word from
 * lookup tables, followed by arabic section numbers given singly, as a dash range, or as a list.
 * GenerateGrammar fills one dictionary of named grammar elements, and non-terminals are created
 * lazily by name, so a rule may refer to another that gets its productions further down. Start and
 * end numbers are tagged with the field names that StartHierarchy and EndHierarchy return. The
 * parse type decides whether list continuations are added and which productions make up "detect".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class LearnToReadNewTestamentGreekDataType : GrammarDrivenDataTypeBase
    {
        public LearnToReadNewTestamentGreekDataType(string strName)
            : base(strName)
        { }

        /// <summary>
        /// Each call returns a fresh one-element array naming the field that the start-number
        /// productions tag.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1" }; }
        }

        /// <summary>
        /// Matches the "end-field1" tag applied by end-Section-default, so a range end such as the
        /// 5 in "3-5" lands in this field.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1" }; }
        }

        /// <summary>
        /// Initialize runs before the instance is returned, so callers receive a ready object;
        /// using the constructor alone skips that step.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, String strName)
        {
            var dt = new LearnToReadNewTestamentGreekDataType(strName);
            dt.Initialize();
            return dt;
        }

        #region Grammar

        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element stored under a name, or registers a new empty NonTerminal under
            // it. This lets productions mention rules that are only filled in later. Fixed entries
            // must be added with Add before any lookup of the same name, since Dictionary.Add
            // throws on a duplicate key.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => DictionaryUtility.GetOrAddValue(dictElements, str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The "as" cast gives null when the stored element is not a NonTerminal, so use this
            // helper only on names that this method builds as rules.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            dictElements.Add("ws", Whitespace);

            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Matches 1–2 digits, a comma, then 3 digits. For "12,345" the value is 12*1000+345 =
            // 12345, and Original is the three parts joined back as "12,345".
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list =>
                {
                    // Index 1 holds the comma result, so only entries 0 and 2 feed the numeric
                    // value.
                    return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue };
                }, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}")), 
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}"))));
            }));

            // Both tables are filled from base-class title data, under the keys "title" and
            // "section".
            dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));
            dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));

            // Matches any Unicode dash-punctuation character, with optional whitespace on either
            // side. Missing whitespace yields an empty result, so spacing does not change the
            // parse.
            fnGetNonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchRegex("\\p{Pd}"), fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));
            // Whitespace before ";" is optional but whitespace after it is required: "1; 2"
            // matches here, "1;2" does not. comma-ws follows the same rule.
            fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(";", culture, parseType), fnGetElement("ws")));
            fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(",", culture, parseType), fnGetElement("ws")));
            fnGetNonTerminal("optional-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));

            // Tags a plain arabic number as the range end; the next line tags it as the range
            // start.
            fnGetNonTerminal("end-Section-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("start-Section-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));

            fnGetNonTerminal("SectionWord-default").AddProduction(CreateProduction(fnGetElement("section-table")));
            fnGetNonTerminal("Title-default").AddProduction(CreateProduction(fnGetElement("title-table")));

            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

            // A title must be separated from what follows by whitespace or a comma, while
            // XWord-Y-separator below also allows no gap between a section word and its number.
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            fnGetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("optional-ws")));

            fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending")));
            fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));
            fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));

            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // Section-ending-asc gets its production later in this method; the lazy lookup makes
            // the forward reference valid.
            fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-ending-asc")));

            fnGetNonTerminal("SectionWord-ending-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-ending-cont")));

            fnGetNonTerminal("SectionWord-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending-asc")));

            fnGetNonTerminal("SectionWord-default-cont").AddProduction(CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-asc")));

            fnGetNonTerminal("SectionWord-asc").AddProduction(CreateProduction(fnGetElement("SectionWord-default"), fnGetElement("SectionWord-default-cont")));

            fnGetNonTerminal("SectionWord-range").AddProduction(CreateProduction(fnGetElement("SectionWord-asc")));

            // After a list separator, the next item may begin with a title or section word, or be
            // a bare number range.
            fnGetNonTerminal("next-Section").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Section").AddProduction(CreateProduction(fnGetElement("Section-range")));

            // In Recognize mode no list continuation is added, so only a single item or range is
            // accepted there.
            if (parseType != ParseType.Recognize)
            {
                fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));
            }
            // The alternative to a list continuation is an optional "undefined" element, so an
            // ending may stop after its number.
            fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            fnGetNonTerminal("Section-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Section-ending").AsOptional(() => GrammarParsingResult.Empty())));
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Section-ending-cont")));
            fnGetNonTerminal("Section-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Section-default"), fnGetElement("Section-default-ending-cont")));
            fnGetNonTerminal("Section-ending").AddProduction(CreateProduction(fnGetElement("Section-ending-asc")));

            if (parseType != ParseType.Recognize)
            {
                // more-Section either continues a list or, after a dash, takes a range end that
                // may itself carry an anchor. For "3-5", 3 becomes start-field1, the dash is
                // matched, and 5 becomes end-field1.
                fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Section").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Section-ending")));

            // Being optional, the continuation lets a lone number form a complete Section-asc.
            fnGetNonTerminal("Section-cont").AddProduction(CreateProduction(fnGetElement("more-Section").AsOptional(() => GrammarParsingResult.Empty())));
            fnGetNonTerminal("Section-default-cont").AddProduction(CreateProduction(fnGetElement("Section-cont")));

            // A section range is always a start number first, with any dash or list continuation
            // following it.
            fnGetNonTerminal("Section-asc").AddProduction(CreateProduction(fnGetElement("start-Section-default"), fnGetElement("Section-default-cont")));

            fnGetNonTerminal("Section-range").AddProduction(CreateProduction(fnGetElement("Section-asc")));

            // After a title and separator, the range end can be a section word with a number or a
            // bare number.
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-ending-asc")));
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-ending-asc")));

            fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));
            fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(fnGetElement("Title-ending-asc")));

            fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SectionWord-asc")));
            fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Section-asc")));

            // A title-anchored range is a title entry, a separator, then either a section-word
            // range or a bare number range, for example "<title> 3-5".
            fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));

            fnGetNonTerminal("Title-range").AddProduction(CreateProduction(fnGetElement("Title-asc")));

            // Reused for each optional detect production below.
            Production<string, GrammarParsingResult> production;

            // This CreateProduction overload can return null for some parse types; a production is
            // added only when one comes back.
            if (null != (production = CreateProduction(parseType, 80, 80, null, fnGetElement("Section-range"))))
            {
                fnGetNonTerminal("detect").AddProduction(production);
            }
            if (null != (production = CreateProduction(parseType, 80, 80, null, fnGetElement("SectionWord-range"))))
            {
                fnGetNonTerminal("detect").AddProduction(production);
            }
            // Unlike the two above, the title-anchored form is added to detect in every parse
            // type.
            fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));

            // Accepts any of the three top-level forms: title-anchored, bare number, or
            // section-word-anchored.
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("Section-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            // Level 0 accepts only anchored forms, with a title or section word; level 1 below
            // also accepts a bare number range.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));

            fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("Section-range")));
            
            // Every name used above is now a key, including the non-terminals created lazily on
            // first reference.
            return dictElements;
        }

        #endregion // Grammar
    }
}
