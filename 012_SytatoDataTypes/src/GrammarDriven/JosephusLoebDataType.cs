/*
 * Defines a grammar-driven data type that recognizes three-level references of the form work,
 * book, par, where the work text comes from title tables and the book and par are roman or arabic
 * numbers. GenerateGrammar builds a dictionary of named production elements: separators and number
 * styles first, then start and end pieces that tag their matches as start-field1..3 and
 * end-field1..3, then ranges, lists and anchored forms, and finally root entries such as detect,
 * parse and parse-level1..3. Works drawn from the life tables skip the book level and go straight
 * to a par. The hierarchy properties name the same field tags the grammar writes.
 * ScoreDetectResult and DeterminePointRenderCase adjust detection scores and rendering for results
 * whose work text is Life or whose first value is 1, and Create builds an instance and runs
 * Initialize on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using Wintellect.PowerCollections;

using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven {
    /// <summary>
    /// Sealed data type whose own behaviour is the grammar table built in GenerateGrammar plus
    /// small overrides for scoring and render-case selection; anything not overridden here is
    /// inherited from GrammarDrivenDataTypeBase.
    /// </summary>
    public sealed class JosephusLoebDataType : GrammarDrivenDataTypeBase {
        #region Constructor

        /// <summary>
        /// Only forwards the name to the base; Create pairs this constructor with a call to
        /// Initialize.
        /// </summary>
        public JosephusLoebDataType(string strName)
            : base(strName) {

        }

        #endregion

        #region Overrides

        /// <summary>
        /// Field tags written by the start-* rules, from outermost (field1, the work from the title
        /// tables) to innermost (field3, the par number); they match the AsField tags used in
        /// GenerateGrammar character for character.
        /// </summary>
        protected override string[] StartHierarchy { get { return new string[] { "start-field1", "start-field2", "start-field3" }; } }
        /// <summary>
        /// Mirror of StartHierarchy for the end point of a range, filled by end-book, end-par and
        /// the end-* work rules.
        /// </summary>
        protected override string[] EndHierarchy { get { return new string[] { "end-field1", "end-field2", "end-field3" }; } }
        /// <summary>
        /// Only the book and par levels are listed; the work level, field1, is not in this set.
        /// </summary>
        protected override string[] LinkedFields { get { return new string[] { "start-field2", "end-field2", "start-field3", "end-field3" }; } }
        /// <summary>
        /// book-par is the tag every book-par-sep alternative puts on the separator between a book
        /// and a par number, such as the period in 3.4.
        /// </summary>
        protected override string[] ConsistentFields { get { return new string[] { "book-par" }; } }

        /// <summary>
        /// Builds the grammar for one culture and parse type. Literal punctuation goes through
        /// MatchString with both, and every production that only serves lists is left out when
        /// parseType is Detect. Non-terminals are created on first reference, so a name may be used
        /// before the lines that add its productions.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType) {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element stored under a name, creating an empty NonTerminal the first
            // time an unknown name is asked for. This is what allows forward references, e.g.
            // anchored-ending refers to par-word-ending long before par-word-ending receives its
            // production.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Uses an as cast, so the result is null for a name whose stored element is not a
            // NonTerminal; productions are added only to names that are first created through
            // fnGetElement.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str =>
                fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These fixed entries are added with Dictionary.Add before any fnGetElement call can
            // create the same names; reversing that order would make Add throw on the duplicate
            // key.
            dictElements.Add("ws", GrammarDrivenDataTypeBase.Whitespace);
            dictElements.Add("upper-roman", GrammarDrivenDataTypeBase.UpperRomanNumber);
            dictElements.Add("lower-roman", GrammarDrivenDataTypeBase.LowerRomanNumber);
            dictElements.Add("arabic", GrammarDrivenDataTypeBase.ArabicNumber);
            dictElements.Add("upper-letter", GrammarDrivenDataTypeBase.UpperLetterNumber);
            dictElements.Add("lower-letter", GrammarDrivenDataTypeBase.LowerLetterNumber);
            // Matches a number written with a thousands comma as three tokens: one or two digits,
            // a culture-aware comma, then three digits. With With, the non-terminal is set up
            // inline before it is stored.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal => {
                // The result keeps the concatenated original text of all three parts; list[0] and
                // list[2] carry the values and the comma at list[1] adds only text, e.g. 12,345
                // gives 12 * 1000 + 345 = 12345.
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) {
                    NumberStyle = NumberStyle.Arabic,
                    NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                },
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = int.Parse(str)
                    }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                    GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = int.Parse(str)
                    }, str => Regex.IsMatch(str, @"[0-9]{3}"))));
                })
            );

            // Title-table lookups from the base class; the work and pen-work entries here feed the
            // ordinary work rules, and book-table and par-table below feed the book and par words.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", "1"));
            dictElements.Add("pen-work-table", ValuesFromTitleTable(culture, parseType, "pen-work-table", "pen-work", "1"));

            // The life entries read the same work and pen-work tables through
            // SpecificValuesFromTitleTable; every rule built on life-table or pen-life goes
            // straight from the work to a par, with no book level.
            dictElements.Add("life-table", SpecificValuesFromTitleTable(culture, parseType, "life-table", "work", "1"));
            dictElements.Add("pen-life", SpecificValuesFromTitleTable(culture, parseType, "pen-life", "pen-work", "1"));
            dictElements.Add("book-table", ValuesFromTitleTable(culture, parseType, "book-table", "book"));
            dictElements.Add("par-table", ValuesFromTitleTable(culture, parseType, "par-table", "par"));

            // jos entries form the prefix matched by the josephus rule, which must be followed by
            // a jos-sep.
            dictElements.Add("jos", ValuesFromTitleTable(culture, parseType, "jos", "jos"));

            Production<string, GrammarParsingResult> production;

            // One or two section signs, with trailing whitespace optional, so both "§ 5" and "§§5"
            // can lead into a number.
            fnGetNonTerminal("section").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(GrammarDrivenDataTypeBase.MatchRegex(@"§{1,2}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // \p{Pd} accepts any Unicode dash punctuation, so a hyphen, en dash or em dash all
            // separate a range; whitespace on either side is optional.
            fnGetNonTerminal("dash").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Colon and period allow optional whitespace on both sides and are used below only as
            // book-par separators.
            fnGetNonTerminal("colon").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("period").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Unlike colon and period, the semicolon and comma forms end with ws that is not
            // wrapped in AsOptional, so the whitespace after the mark is required.
            fnGetNonTerminal("semicolon-ws").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(";", culture, parseType),
                fnGetElement("ws")));
            fnGetNonTerminal("comma-ws").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
                fnGetElement("ws")));

            // jos-sep lets the prefix be joined to the work by a comma plus whitespace or by
            // whitespace alone.
            fnGetNonTerminal("jos-sep").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws")));
            fnGetNonTerminal("jos-sep").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("josephus").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("jos"),
                    fnGetElement("jos-sep")));

            // number-styles is the shared choice of lower roman, upper roman or arabic used for
            // every book and par number below.
            fnGetNonTerminal("number-styles").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("lower-roman")));
            fnGetNonTerminal("number-styles").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("upper-roman")));
            fnGetNonTerminal("number-styles").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("arabic")));

            // life-start-par matches only a par number, tagged start-field3; no book is parsed,
            // and the base overload receives start-field2 paired with 1. The overload can return
            // null, so the production is added only when one comes back.
            production = this.CreateProduction(parseType,
                       null, null,
                     new[] { new KeyValuePair<string, int>("start-field2", 1) },
                     fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field3"))
                     );
            if (production != null)
                fnGetNonTerminal("life-start-par").AddProduction(production);
            // Same shape for the end of a life range, pairing end-field2 with 1 and tagging the
            // par as end-field3.
            production = this.CreateProduction(parseType,
                     null, null,
                     new[] { new KeyValuePair<string, int>("end-field2", 1) },
                     fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field3"))
                     );
            if (production != null)
                fnGetNonTerminal("life-end-par").AddProduction(production);

            // Plain par numbers are tagged start-field3 or end-field3, and the book rules below
            // tag theirs field2, which lines up with the two hierarchy arrays.
            fnGetNonTerminal("start-par").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field3"))));
            fnGetNonTerminal("end-par").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field3"))));

            // A par may be introduced either by section signs or by a par-table word followed by
            // required whitespace.
            fnGetNonTerminal("par-word").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("section")));
            fnGetNonTerminal("par-word").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-table"),
                fnGetElement("ws")));

            // Book numbers use the same number styles as pars but are tagged field2.
            fnGetNonTerminal("start-book").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2"))));
            fnGetNonTerminal("end-book").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2"))));
            // book-word is a book-table entry; the rules that use it add word-ref-sep before the
            // numbers.
            fnGetNonTerminal("book-word").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-table")));

            // Each work-level table is wrapped twice, once tagged end-field1 and once
            // start-field1, so the same text can open or close a range.
            fnGetNonTerminal("end-pen-life").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("pen-life").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("start-pen-life").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("pen-life").Transform(GrammarParsingResult.AsField("start-field1"))));

            fnGetNonTerminal("start-life").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-table").Transform(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("end-life").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            fnGetNonTerminal("end-pen-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("pen-work-table").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("start-pen-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("pen-work-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            fnGetNonTerminal("start-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("end-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            // start-any-work and end-any-work accept a work from any of the four tables; they are
            // used where a work stands alone without a book or par after it.
            fnGetNonTerminal("start-any-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-pen-life")));
            fnGetNonTerminal("start-any-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-pen-work")));
            fnGetNonTerminal("start-any-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-life")));
            fnGetNonTerminal("start-any-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-work")));

            fnGetNonTerminal("end-any-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-pen-life")));
            fnGetNonTerminal("end-any-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-pen-work")));
            fnGetNonTerminal("end-any-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-life")));
            fnGetNonTerminal("end-any-work").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-work")));

            // Items in a list are separated by a comma or a semicolon, each followed by
            // whitespace.
            fnGetNonTerminal("list-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("comma-ws")));
            fnGetNonTerminal("list-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("semicolon-ws")));

            // Four ways to separate a book from its par: whitespace, comma, period or colon. Each
            // is tagged book-par, so the separator actually used is recorded, e.g. "3.4" stores
            // the period and "3:4" the colon under book-par.
            fnGetNonTerminal("book-par-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").Transform(GrammarParsingResult.AsField("book-par"))));
            fnGetNonTerminal("book-par-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("comma-ws").Transform(GrammarParsingResult.AsField("book-par"))));
            fnGetNonTerminal("book-par-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("period").Transform(GrammarParsingResult.AsField("book-par"))));
            fnGetNonTerminal("book-par-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("colon").Transform(GrammarParsingResult.AsField("book-par"))));

            // Before a par word only whitespace or a comma is allowed, and unlike book-par-sep
            // this separator is not tagged.
            fnGetNonTerminal("book-par-word-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws")));
            fnGetNonTerminal("book-par-word-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("comma-ws")));

            // Whitespace between a work or book word and the numbers that follow it.
            fnGetNonTerminal("word-ref-sep").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws")));

            // Anchored forms start with something that names their level, such as a par word or a
            // whole work. The life variants have no book-word alternative, matching the missing
            // book level in life works.
            fnGetNonTerminal("life-anchored-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-word-ending")));
            fnGetNonTerminal("life-anchored-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("common-anchored-ending")));
            fnGetNonTerminal("life-anchored-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-word-range")));
            fnGetNonTerminal("life-anchored-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("common-anchored-range")));

            // The common anchored forms are whole work references, so a list or range item can
            // move to another work.
            fnGetNonTerminal("common-anchored-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("work-ending")));
            fnGetNonTerminal("common-anchored-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("work-range")));

            // Outside life works an anchored ending may also begin with a book word.
            fnGetNonTerminal("anchored-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-word-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-word-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("common-anchored-ending")));

            // Same three alternatives for a range; anchored-range is what list items after a
            // separator use to restate a higher level.
            fnGetNonTerminal("anchored-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-word-range")));
            fnGetNonTerminal("anchored-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-word-range")));
            fnGetNonTerminal("anchored-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("common-anchored-range")));

            // After a list separator inside a life work, the next item may be another bare par
            // range or any life-anchored form.
            fnGetNonTerminal("next-life-par").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-anchored-range")));
            fnGetNonTerminal("next-life-par").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-range")));
            // Left out in Detect mode. The end par is checked with ValidateSequence on its own,
            // combined with the separator and the next item marked by AsNext, and the combined
            // result is checked with ValidateSequence again.
            if (parseType != ParseType.Detect) {
                fnGetNonTerminal("life-par-ending-asc").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("life-end-par").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-life-par").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            }
            // The single-item form, used on its own in Detect mode.
            fnGetNonTerminal("life-par-ending-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-end-par")));
            fnGetNonTerminal("life-par-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-anchored-ending")));
            fnGetNonTerminal("life-par-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-ending-asc")));
            if (parseType != ParseType.Detect) {
                fnGetNonTerminal("life-par-asc").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("life-start-par").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-life-par").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            }
            // A start par optionally followed by a dash and an ending; when the dash part is
            // absent AsOptional supplies GrammarParsingResult.Empty. For a life work "5-7" tags 5
            // as start-field3 and 7 as end-field3.
            fnGetNonTerminal("life-par-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-start-par"),
                fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("life-par-ending")).AsOptional(GrammarParsingResult.Empty)));
            // Wraps the ascending forms so ValidateRange checks the combined start and end.
            fnGetNonTerminal("life-par-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-asc").Validate(ValidateRange).Validate(ValidateRange)));
            // A par word such as a section sign before the life par ending or range.
            fnGetNonTerminal("life-par-word-ending-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-word"),
                fnGetElement("life-par-ending-asc")));
            fnGetNonTerminal("life-par-word-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-word-ending-asc")));
            fnGetNonTerminal("life-par-word-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-word"),
                fnGetElement("life-par-asc")));
            fnGetNonTerminal("life-par-word-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-word-asc").Validate(ValidateRange).Validate(ValidateRange)));

            // After a list separator the next par item may be another par range or any anchored
            // range.
            fnGetNonTerminal("next-par").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("anchored-range")));
            fnGetNonTerminal("next-par").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-range")));
            // Same list pattern as the life version, for ordinary pars.
            if (parseType != ParseType.Detect) {
                fnGetNonTerminal("par-ending-asc").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("end-par").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-par").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            }
            fnGetNonTerminal("par-ending-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-par")));
            fnGetNonTerminal("par-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("anchored-ending")));
            // par-ending may carry its own end book first: in "3.4-5.2" the part after the dash
            // matches end-book 5, the period as book-par-sep, then end-par 2. Without that prefix
            // only a par follows the dash, e.g. "3.4-6".
            fnGetNonTerminal("par-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-ending-desc-from-par").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("par-ending-asc")));
            if (parseType != ParseType.Detect) {
                fnGetNonTerminal("par-asc").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("start-par").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-par").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            }
            // Start par with an optional dash and ending, as in the life version.
            fnGetNonTerminal("par-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-par"),
                fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-ending")).AsOptional(GrammarParsingResult.Empty)));
            // The optional leading book lets a par item restate its book, e.g. in "3.4, 5.2" the
            // item after the comma reaches par-range and matches book 5, the period, then par 2.
            // ValidateRange checks the optional book part and again after par-asc is combined.
            fnGetNonTerminal("par-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-desc-from-par").AsOptional(GrammarParsingResult.Empty)
                 .Validate(ValidateRange)
                 .FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-asc")).Validate(ValidateRange)));
            fnGetNonTerminal("par-word-ending-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-word"),
                fnGetElement("par-ending-asc")));
            // A par-word ending may also be preceded by an end book and its separator.
            fnGetNonTerminal("par-word-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-ending-desc-from-par-word").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("par-word-ending-asc")));
            fnGetNonTerminal("par-word-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-word"),
                fnGetElement("par-asc")));
            // Same optional restated book for par ranges introduced by a par word.
            fnGetNonTerminal("par-word-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-desc-from-par-word").AsOptional(GrammarParsingResult.Empty)
                 .Validate(ValidateRange)
                 .FollowedBy(GrammarParsingResult.Combine, fnGetElement("par-word-asc")).Validate(ValidateRange)));

            // After a list separator the next book item may be another book range or any anchored
            // range.
            fnGetNonTerminal("next-book").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("anchored-range")));
            fnGetNonTerminal("next-book").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-range")));

            // End book plus separator before a par-word ending; the variant below uses the tagged
            // book-par-sep before a bare par.
            fnGetNonTerminal("book-ending-desc-from-par-word").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-book"),
                fnGetElement("book-par-word-sep")));
            fnGetNonTerminal("book-ending-desc-from-par").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-book"),
                fnGetElement("book-par-sep")));
            // After an end book the range may continue into a par, as a bare number after a
            // book-par separator or as a par word, e.g. "3-5.2" matches end-book 5, the period,
            // then end-par 2.
            fnGetNonTerminal("book-ending-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-par-sep"),
                fnGetElement("par-ending-asc")));
            fnGetNonTerminal("book-ending-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-par-word-sep"),
                fnGetElement("par-word-ending-asc")));
            // List form for an end book, e.g. "2-3, 5" closes the range at book 3 and lists book 5
            // as the next item.
            if (parseType != ParseType.Detect) {
                fnGetNonTerminal("book-ending-asc").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("end-book").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-book").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            }
            // A lone end book with an optional continuation into a par.
            fnGetNonTerminal("book-ending-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-book"),
                fnGetElement("book-ending-cont").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("book-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("anchored-ending")));
            fnGetNonTerminal("book-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-ending-asc")));

            // Three ways to continue after a start book: a dash to an end book, a book-par
            // separator into a par range, or a par word. Because plain whitespace is one of the
            // book-par separators, "3 4" reads as book 3, par 4.
            fnGetNonTerminal("book-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("dash"),
                fnGetElement("book-ending")));
            fnGetNonTerminal("book-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-par-sep"),
                fnGetElement("par-asc")));
            fnGetNonTerminal("book-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-par-word-sep"),
                fnGetElement("par-word-asc")));
            // Start book plus separator, used as the optional restated book at the head of par
            // ranges.
            fnGetNonTerminal("book-desc-from-par-word").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-book"),
                fnGetElement("book-par-word-sep")));
            fnGetNonTerminal("book-desc-from-par").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-book"),
                fnGetElement("book-par-sep")));
            // List form for a start book, e.g. "3; 5" lists two books.
            if (parseType != ParseType.Detect) {
                fnGetNonTerminal("book-asc").AddProduction(
                    GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("start-book").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-book").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence)));
            }
            fnGetNonTerminal("book-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-book"),
                fnGetElement("book-cont").AsOptional(GrammarParsingResult.Empty)));
            // Ascending book forms checked by ValidateRange.
            fnGetNonTerminal("book-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-asc").Validate(ValidateRange).Validate(ValidateRange)));

            // A book word needs word-ref-sep before the book ending or range that follows.
            fnGetNonTerminal("book-word-ending-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-word"),
                fnGetElement("word-ref-sep"),
                fnGetElement("book-ending-asc")));
            fnGetNonTerminal("book-word-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-word-ending-asc")));
            fnGetNonTerminal("book-word-asc").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-word"),
                fnGetElement("word-ref-sep"),
                fnGetElement("book-asc")));
            fnGetNonTerminal("book-word-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-word-asc").Validate(ValidateRange).Validate(ValidateRange)));


            // After an end life work the reference continues straight into a par ending, with or
            // without a par word.
            fnGetNonTerminal("work-life-ending-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-ending-asc")));

            fnGetNonTerminal("work-life-ending-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-word-ending-asc")));

            // After other end works it continues into a book ending, with or without a book word.
            fnGetNonTerminal("work-ending-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-ending-asc")));
            fnGetNonTerminal("work-ending-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-word-ending-asc")));


            // First of three end-work forms: the base overload with the 80, 80 arguments and no
            // prefix, added only when it returns a production.
            production = this.CreateProduction(parseType, 80, 80,
                    null, fnGetElement("end-pen-work"));
            if (production != null)
                fnGetNonTerminal("end-work-swapper").AddProduction(production);
            // A pen-work entry here must follow a jos prefix, while the work-table form below
            // makes the prefix optional.
            fnGetNonTerminal("end-work-swapper").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("josephus"),
                fnGetElement("end-pen-work")));
            fnGetNonTerminal("end-work-swapper").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("josephus").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-work")));
            // The same three-way pattern for life works: base overload, pen-life after a required
            // jos prefix, or a life-table entry with an optional prefix.
            production = this.CreateProduction(parseType, 80, 80,
                    null, fnGetElement("end-pen-life"));
            if (production != null)
                fnGetNonTerminal("end-life-swapper").AddProduction(production);
            fnGetNonTerminal("end-life-swapper").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("josephus"),
                fnGetElement("end-pen-life")));
            fnGetNonTerminal("end-life-swapper").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("josephus").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-life")));

            // Left out in Detect mode: a lone end work of any kind followed by a list separator
            // and an anchored range marked with AsNext, checked by ValidateSequence before and
            // after the list part; added only when the base overload returns a production.
            if (parseType != ParseType.Detect) {
                production = this.CreateProduction(parseType, null, 0, null,
                        fnGetElement("josephus").AsOptional(GrammarParsingResult.Empty)
                .Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-any-work")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
                if (production != null)
                    fnGetNonTerminal("work-ending").AddProduction(production);
            }
            // A closing life work goes straight to a life par ending, while other closing works go
            // on to a book ending, each after word-ref-sep.
            fnGetNonTerminal("work-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-life-swapper"),
                fnGetElement("word-ref-sep"),
                fnGetElement("work-life-ending-cont")));
            fnGetNonTerminal("work-ending").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-work-swapper"),
                fnGetElement("word-ref-sep"),
                fnGetElement("work-ending-cont")));
            // A work may also close the range by itself, with an optional jos prefix; built
            // through the base overload with null and 0 and added only when non-null.
            production = this.CreateProduction(parseType, null, 0, null,
                fnGetElement("josephus").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-any-work"));
            if (production != null)
                fnGetNonTerminal("work-ending").AddProduction(production);

            // Continuations after a start life work are par ranges only; after other works they
            // are book ranges, with or without a book word.
            fnGetNonTerminal("work-life-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-asc")));
            fnGetNonTerminal("work-life-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("life-par-word-asc")));

            fnGetNonTerminal("work-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-word-asc")));
            fnGetNonTerminal("work-cont").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-asc")));

            // Start-side counterparts of the end swappers, with the same prefix rules: the base
            // overload form is added only when non-null.
            production = this.CreateProduction(parseType, 80, 80,
                    null, fnGetElement("start-pen-life"));
            if (production != null)
                fnGetNonTerminal("start-life-swapper").AddProduction(production);
            fnGetNonTerminal("start-life-swapper").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("josephus"),
                fnGetElement("start-pen-life")));
            fnGetNonTerminal("start-life-swapper").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("josephus").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-life")));
            production = this.CreateProduction(parseType, 80, 80,
                    null, fnGetElement("start-pen-work"));
            if (production != null)
                fnGetNonTerminal("start-work-swapper").AddProduction(production);
            fnGetNonTerminal("start-work-swapper").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("josephus"),
                fnGetElement("start-pen-work")));
            fnGetNonTerminal("start-work-swapper").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("josephus").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-work")));
            // Left out in Detect mode: a lone start work followed by a list of anchored ranges,
            // checked with ValidateSequence before and after the list part.
            if (parseType != ParseType.Detect) {
                production = this.CreateProduction(parseType, null, 0, null,
                        fnGetElement("josephus").AsOptional(GrammarParsingResult.Empty).Validate(ValidateSequence)
                 .FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-any-work")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
                if (production != null)
                    fnGetNonTerminal("work-range").AddProduction(production);
            }
            // A work on its own, optionally followed by a dash and any anchored ending, so a range
            // can run from a whole work to a later par word, book word or work.
            production = this.CreateProduction(parseType, null, 0, null,
                    fnGetElement("josephus").AsOptional(GrammarParsingResult.Empty)
                 .Validate(ValidateRange)
                 .FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-any-work")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty)).Validate(ValidateRange));
            if (production != null)
                fnGetNonTerminal("work-range").AddProduction(production);
            // Life works continue straight into a par: the life swapper, whitespace, then a life
            // par or par-word range. ValidateRange checks the work alone and again once the
            // continuation is combined.
            fnGetNonTerminal("work-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-life-swapper")
                 .Validate(ValidateRange)
                 .FollowedBy(GrammarParsingResult.Combine, fnGetElement("word-ref-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("work-life-cont"))
                 .Validate(ValidateRange)));
            // Other works continue into a book range, with or without a book word, under the same
            // two ValidateRange checks.
            fnGetNonTerminal("work-range").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-work-swapper")
                 .Validate(ValidateRange)
                 .FollowedBy(GrammarParsingResult.Combine, fnGetElement("word-ref-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("work-cont"))
                 .Validate(ValidateRange)));

            // detect and parse both start from work-range, so both accept the same top-level
            // shapes, with Detect having dropped the list productions when the grammar was built.
            fnGetNonTerminal("detect").AddProduction(
            GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("work-range")));

            fnGetNonTerminal("parse").AddProduction(
            GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("work-range")));

            // parse-level1 starts at the work level through parse.
            fnGetNonTerminal("parse-level1").AddProduction(
            GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("parse")));
            // parse-level2 starts below the work: a bare book range or any anchored form.
            fnGetNonTerminal("parse-level2").AddProduction(
            GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("anchored-range")));
            fnGetNonTerminal("parse-level2").AddProduction(
            GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("book-range")));
            // parse-level3 starts at the par level: a bare par range or any anchored form.
            fnGetNonTerminal("parse-level3").AddProduction(
            GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("anchored-range")));
            fnGetNonTerminal("parse-level3").AddProduction(
            GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("par-range")));


            // parse-data-type reaches work-range through parse-none and parse.
            fnGetNonTerminal("parse-none").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("parse")));
            fnGetNonTerminal("parse-data-type").AddProduction(
                GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("parse-none")));

            // Every element is returned, including helper names, keyed by the names used above.
            return dictElements;
        }

        /// <summary>
        /// Selects the life render case for a point holding exactly three values whose first is 1;
        /// any other point falls back to the base choice.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point) {
            if (point.Values.Count == 3 && point.Values[0] == 1) {
                return "life";
            }

            return base.DeterminePointRenderCase(point);
        }

        /// <summary>
        /// Gives each detected result a score of 100, lowered to 80 when either end pairs the work
        /// text Life with an upper-roman 1 as its par, e.g. "Life" with par "I" scores 80 while
        /// "Life" with arabic 1 keeps 100.
        /// </summary>
        protected override int ScoreDetectResult(GrammarParsingResult result) {
            var dct = result.Fields;

            int nScore = 100;

            // Each end is checked only when its fields are present, so a result without
            // start-field1 or start-field3 skips the start test.
            if (dct.ContainsKey("start-field1")) {
                var result1 = dct["start-field1"];
                // Original is compared with ==, an exact case-sensitive match, so "life" in
                // lowercase does not lower the score.
                if (result1.Original == "Life" && dct.ContainsKey("start-field3")) {
                    var result3 = dct["start-field3"];
                    if (result3.NumericValue == 1 && result3.NumberStyle == NumberStyle.UpperRoman) {
                        nScore = 80;
                    }
                }
            }

            if (dct.ContainsKey("end-field1")) {
                var result1 = dct["end-field1"];
                if (result1.Original == "Life" && dct.ContainsKey("end-field3")) {
                    var result3 = dct["end-field3"];
                    if (result3.NumericValue == 1 && result3.NumberStyle == NumberStyle.UpperRoman) {
                        nScore = 80;
                    }
                }
            }

            return nScore;
        }

        #endregion

        #region Factory

        /// <summary>
        /// Builds an instance and runs Initialize on it before returning; dtm is not read here.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName) {
            var dataType = new JosephusLoebDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        #endregion
    }
}
