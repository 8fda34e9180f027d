/*
 * Builds a grammar, keyed by element name, that reads references of up to four numbered levels and
 * tags each matched number as a start- or end-field so the base class can assemble a reference.
 * GenerateGrammar fills one dictionary per culture and parse type. It adds the fixed number,
 * whitespace and word-table elements first, then nonterminals that refer to each other by name and
 * are created on first mention. Productions that let a reference run on into a list are added only
 * when the parse type is not ParseType.Parse. The later overrides choose render and parse-context
 * names from the leading value of a point, and lower the detection score for one pattern.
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
    /// Grammar-driven data type whose four levels are a work (field1), a book or preface (field2),
    /// a chapter (field3) and a paragraph (field4). Those are the levels that the start-/end-
    /// nonterminals in GenerateGrammar tag with AsField.
    /// </summary>
    public sealed class JosephusWhistonDataType : GrammarDrivenDataTypeBase
    {
        public JosephusWhistonDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Field names for the start of a reference, outermost level first. The grammar writes into
        /// these same names through GrammarParsingResult.AsField, so renaming one here means
        /// renaming every matching AsField call as well.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }

        /// <summary>
        /// End-side counterpart of StartHierarchy. It has the same order and length, so index i
        /// names the same level on both sides.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }

        /// <summary>
        /// Lists the chapter and paragraph fields on both sides. These are the fields filled by
        /// start-chap/end-chap (field3) and start-par/end-par (field4); the book, preface and work
        /// fields are left out.
        /// </summary>
        protected override string[] LinkedFields
        {
            get { return new[] { "start-field3", "end-field3", "start-field4", "end-field4" }; }
        }

        /// <summary>
        /// These names are the ones the separator nonterminals tag through AsField: book-chap-sep,
        /// chap-par-sep, book-par-sep and preface-par-sep. A new kind of separator field needs an
        /// entry here and a matching Transform in GenerateGrammar.
        /// </summary>
        protected override string[] ConsistentFields
        {
            get { return new[] { "book-chap", "chap-par", "book-par", "preface-par" }; }
        }


        /// <summary>
        /// Factory that builds the instance and runs Initialize before handing it out, so callers
        /// never receive a data type that has not been initialized. The manager argument is not
        /// read in this body.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new JosephusWhistonDataType(strName);
            dt.Initialize();

            return dt;
        }


        /// <summary>
        /// Returns a fresh name-to-element map holding the whole grammar for one culture and parse
        /// type. Entry points such as "detect", "parse-none", "parse-data-type" and the
        /// parse-levelN nonterminals are looked up by name in the returned dictionary, and every
        /// other element is reachable from them through name references.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture,
                                                                                                                ParseType parseType)
        {
            #region local helper functions

            // Single store for every grammar element in this call. A production holds a reference
            // to the element object, so each name must map to exactly one object for the recursive
            // rules to link up.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks up an element by name and creates an empty NonTerminal under that name if none
            // exists yet. This lets a rule mention a nonterminal, for example "next-life-par"
            // using "life-anchored-range", before that nonterminal gets any productions.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

            // Same lookup, cast with 'as' to NonTerminal so productions can be added. Use it only
            // for names that hold a NonTerminal; for an entry added directly with another element
            // type the cast gives null and AddProduction would then throw.
            Func<string, NonTerminal<string, GrammarParsingResult>> GetNonTerminal =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Adds a production only when it is non-null. Calls that use the parseType overload of
            // CreateProduction pass through here so that a null from that overload simply adds
            // nothing.
            Action<string, Production<string, GrammarParsingResult>> fnAddCreatedProduction =
                (str, production) =>
                {
                    if (production != null)
                        GetNonTerminal(str).AddProduction(production);
                };

            #endregion

            #region BNF definition
            #region Constant Memory
            // These entries must be added before any fnGetElement call for the same names.
            // Otherwise GetOrAddValue would already have stored an empty NonTerminal, and
            // Dictionary.Add would throw on the duplicate key.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            #endregion

            #region Tokens Memory

            // A three-part sequence: one or two digits, a culture-matched comma, then three
            // digits. The combined Original is all three parts' Original text joined with
            // Aggregate, so the comma is kept in it.
            dictElements.Add("long-arabic",
                             new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
                                 nonTerminal =>
                                 nonTerminal.AddProduction(
                                     new Production<string, GrammarParsingResult>(
                                         list =>
                                         new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                             {
                                                 // NumericValue scales the leading group by a
                                                 // thousand. For "12,345", list[0] is 12 and list[2]
                                                 // is 345, giving 12*1000 + 345 = 12345; list[1] is
                                                 // the comma and is skipped.
                                                 NumberStyle = NumberStyle.Arabic,
                                                 NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
                                             },
                                         new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, 
                                                                                str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")), 
                                         MatchString(",", culture, parseType), 
                                         new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                                                                str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))
                                     ))));
            // Word tables come from the title table of this culture under the key given as the
            // fourth argument. The par, chap and book word tables supply the level words that the
            // *-word nonterminals match in front of a number.
            dictElements.Add("par-word-table", ValuesFromTitleTable(culture, parseType, "par-word-table", "par"));
            dictElements.Add("chap-word-table", ValuesFromTitleTable(culture, parseType, "chap-word-table", "chap"));
            dictElements.Add("book-word-table", ValuesFromTitleTable(culture, parseType, "book-word-table", "book"));
            // Both work tables are limited to the entries "1" and "4". These are the same two
            // leading values that DeterminePointRenderCase and DetermineParseContextType test for.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", new[] {"1", "4"}));
            dictElements.Add("internal-work-table", ValuesFromTitleTable(culture, parseType, "internal-work-table", "internal-work", 
                                                                         new[] {"1", "4"}));
            // The life and apion tables use SpecificValuesFromTitleTable on the work and
            // internal-work keys, each limited to a single entry: "1" for life and "4" for apion.
            // The life- and apion- rule families below start from these tables.
            dictElements.Add("life-table",
                             SpecificValuesFromTitleTable(culture, parseType, "life-table", "work", new[] {"1"}));
            dictElements.Add("internal-life-table",
                             SpecificValuesFromTitleTable(culture, parseType, "internal-life-table", "internal-work", new[] {"1"}));
            dictElements.Add("apion-table",
                             SpecificValuesFromTitleTable(culture, parseType, "apion-table", "work", new[] {"4"}));
            dictElements.Add("internal-apion-table",
                             SpecificValuesFromTitleTable(culture, parseType, "internal-apion-table", "internal-work", 
                                                          new[] {"4"}));
            // Preface and title words. Only preface-table feeds a numbered field
            // (start-field2/end-field2); title-table is read through the "title" nonterminal and
            // is not tagged as a field.
            dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType, "preface-table", "preface"));
            dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));

            #endregion

            #region Dashes, Colons and such.

            // A dash is any character in the Unicode dash-punctuation category (\p{Pd}), with
            // optional whitespace on each side. An absent ws yields GrammarParsingResult.Empty
            // rather than failing.
            GetNonTerminal("dash").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                    ));

            // The colon and period below follow the dash pattern, but match a literal through
            // MatchString, which receives the culture and parse type.
            GetNonTerminal("colon").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(":", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                    ));

            GetNonTerminal("period").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                    ));

            // Unlike colon and period, semicolon-ws and comma-ws require whitespace after the
            // mark, because the trailing ws is not optional. "3; 4" fits this rule and "3;4" does
            // not.
            GetNonTerminal("semicolon-ws").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")));

            GetNonTerminal("comma-ws").AddProduction(
               CreateProduction(
                   fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                   MatchString(",", culture, parseType),
                   fnGetElement("ws")));

            #endregion Dashes, Colons and such.

            #region number-styles

            // A level number may be upper Roman, lower Roman or Arabic. The letter styles
            // registered above are not alternatives here, so a letter cannot stand in a level
            // position.
            GetNonTerminal("number-styles").AddProduction(
                CreateProduction(fnGetElement("upper-roman"))
                );

            GetNonTerminal("number-styles").AddProduction(
                CreateProduction(fnGetElement("lower-roman"))
                );

            GetNonTerminal("number-styles").AddProduction(
                CreateProduction(fnGetElement("arabic"))
                );

            #endregion

            #region hierarchy definitions

            #region start hierarchy

            // The preface word fills the same field2 slot as a book number. A reference therefore
            // names either a preface or a book at that level, never both.
            GetNonTerminal("start-preface").AddProduction(
                CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field2")))
                );

            GetNonTerminal("end-preface").AddProduction(
                CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field2"))));

            // Each start-/end- level nonterminal wraps number-styles and tags the result with its
            // field: par is field4, chap is field3 and book is field2. The tag is what later
            // decides which level a bare number belongs to.
            GetNonTerminal("start-par").AddProduction(
                CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field4"))));

            GetNonTerminal("end-par").AddProduction(
                CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field4"))));


            // The *-word nonterminals only match the level word from the table. They add no field,
            // so the number that follows carries the level.
            GetNonTerminal("par-word").AddProduction(
                CreateProduction(fnGetElement("par-word-table")));

            GetNonTerminal("start-chap").AddProduction(
                CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field3"))));

            GetNonTerminal("end-chap").AddProduction(
               CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field3"))));

            GetNonTerminal("chap-word").AddProduction(
                CreateProduction(fnGetElement("chap-word-table")));

            GetNonTerminal("start-book").AddProduction(
               CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2"))));

            GetNonTerminal("end-book").AddProduction(
               CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2"))));

            GetNonTerminal("book-word").AddProduction(
                CreateProduction(fnGetElement("book-word-table")));

            // All six work-level nonterminals, life, apion and plain work in both their internal
            // and external forms, write to field1. Only the table they read differs, so the
            // "1"/"4" filters above decide which rule family a work name leads into.
            GetNonTerminal("start-internal-life").AddProduction(
               CreateProduction(fnGetElement("internal-life-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            GetNonTerminal("end-internal-life").AddProduction(
               CreateProduction(fnGetElement("internal-life-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            GetNonTerminal("start-internal-apion").AddProduction(
              CreateProduction(fnGetElement("internal-apion-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            GetNonTerminal("end-internal-apion").AddProduction(
               CreateProduction(fnGetElement("internal-apion-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            GetNonTerminal("start-internal-work").AddProduction(
             CreateProduction(fnGetElement("internal-work-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            GetNonTerminal("end-internal-work").AddProduction(
               CreateProduction(fnGetElement("internal-work-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            GetNonTerminal("start-life").AddProduction(
                CreateProduction(fnGetElement("life-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            GetNonTerminal("end-life").AddProduction(
                CreateProduction(fnGetElement("life-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            GetNonTerminal("start-apion").AddProduction(
                 CreateProduction(fnGetElement("apion-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            GetNonTerminal("end-apion").AddProduction(
                 CreateProduction(fnGetElement("apion-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            GetNonTerminal("start-work").AddProduction(
                 CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            GetNonTerminal("end-work").AddProduction(
                 CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            // These "any" groupings gather the three internal or external work starts and ends
            // under one name each.
            GetNonTerminal("end-any-internal-work").AddProduction(
                CreateProduction(fnGetElement("end-internal-apion")));

            GetNonTerminal("end-any-internal-work").AddProduction(
                CreateProduction(fnGetElement("end-internal-life")));

            GetNonTerminal("end-any-internal-work").AddProduction(
                CreateProduction(fnGetElement("end-internal-work")));

            GetNonTerminal("start-any-internal-work").AddProduction(
                CreateProduction(fnGetElement("start-internal-apion")));

            GetNonTerminal("start-any-internal-work").AddProduction(
              CreateProduction(fnGetElement("start-internal-life")));

            GetNonTerminal("start-any-internal-work").AddProduction(
              CreateProduction(fnGetElement("start-internal-work")));

            GetNonTerminal("end-any-work").AddProduction(
                CreateProduction(fnGetElement("end-apion")));

            GetNonTerminal("end-any-work").AddProduction(
                CreateProduction(fnGetElement("end-life")));

            GetNonTerminal("end-any-work").AddProduction(
                CreateProduction(fnGetElement("end-work")));

            GetNonTerminal("start-any-work").AddProduction(
                CreateProduction(fnGetElement("start-apion")));

            GetNonTerminal("start-any-work").AddProduction(
                CreateProduction(fnGetElement("start-life")));

            GetNonTerminal("start-any-work").AddProduction(
                CreateProduction(fnGetElement("start-work")));

            GetNonTerminal("title").AddProduction(
                CreateProduction(fnGetElement("title-table")));

            // list-sep separates items in a list of references and needs whitespace after its
            // comma or semicolon. field-sep below separates levels inside one reference and also
            // accepts plain whitespace, a colon or a period.
            GetNonTerminal("list-sep").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));

            GetNonTerminal("list-sep").AddProduction(
                CreateProduction(fnGetElement("semicolon-ws")));

            // The four alternatives let "2 3", "2, 3", "2:3" and "2.3" all count as a level break.
            GetNonTerminal("field-sep").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));

            GetNonTerminal("field-sep").AddProduction(
                CreateProduction(fnGetElement("ws")));

            GetNonTerminal("field-sep").AddProduction(
                CreateProduction(fnGetElement("colon")));

            GetNonTerminal("field-sep").AddProduction(
                CreateProduction(fnGetElement("period")));

            // Each level-pair separator is field-sep tagged with a field name from
            // ConsistentFields. The parse result therefore records which separator joined which
            // two levels.
            GetNonTerminal("preface-par-sep").AddProduction(
               CreateProduction(fnGetElement("field-sep").Transform(GrammarParsingResult.AsField("preface-par"))));

            GetNonTerminal("chap-par-sep").AddProduction(
                 CreateProduction(fnGetElement("field-sep").Transform(GrammarParsingResult.AsField("chap-par"))));

            GetNonTerminal("book-par-sep").AddProduction(
                CreateProduction(fnGetElement("field-sep").Transform(GrammarParsingResult.AsField("book-par"))));

            GetNonTerminal("book-chap-sep").AddProduction(
                 CreateProduction(fnGetElement("field-sep").Transform(GrammarParsingResult.AsField("book-chap"))));

            // word-ref-sep sits between a level word and its number and is whitespace only.
            // ref-word-sep, between a reference and the next level word, also takes a comma.
            GetNonTerminal("word-ref-sep").AddProduction(
                CreateProduction(fnGetElement("ws")));

            GetNonTerminal("ref-word-sep").AddProduction(
                CreateProduction(fnGetElement("ws")));

            GetNonTerminal("ref-word-sep").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));

            #endregion

            #region life hierarchy

            // Life references have no book or chapter level. A life ending or range can only drop
            // to a paragraph word form or to an internal work, besides the external forms.
            GetNonTerminal("life-internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("life-par-word-ending")));

            GetNonTerminal("life-internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("internal-work-ending")));

            GetNonTerminal("life-internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("life-par-word-range")));

            GetNonTerminal("life-internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("life-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("life-internal-anchored-ending")));

            GetNonTerminal("life-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("external-anchored-ending")));

            GetNonTerminal("life-anchored-range").AddProduction(
                CreateProduction(fnGetElement("life-internal-anchored-range")));

            GetNonTerminal("life-anchored-range").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            #endregion

            #region apion hierarchy

            // Apion references add a book word form on top of the paragraph word form, but have no
            // chapter form.
            GetNonTerminal("apion-internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("apion-par-word-ending")));

            GetNonTerminal("apion-internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("apion-book-word-ending")));

            GetNonTerminal("apion-internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("internal-work-ending")));

            GetNonTerminal("apion-internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("apion-par-word-range")));

            GetNonTerminal("apion-internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("apion-book-word-range")));

            GetNonTerminal("apion-internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("apion-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("apion-internal-anchored-ending")));

            GetNonTerminal("apion-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("external-anchored-ending")));

            GetNonTerminal("apion-anchored-range").AddProduction(
                CreateProduction(fnGetElement("apion-internal-anchored-range")));

            GetNonTerminal("apion-anchored-range").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            #endregion

            #region everything else hierarchy

            // The general family covers preface, paragraph, chapter and book word forms plus
            // internal works. The external forms are a named work or a title.
            GetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("preface-ending")));

            GetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("par-word-ending")));

            GetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("chap-word-ending")));

            GetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("book-word-ending")));

            GetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("internal-work-ending")));

            GetNonTerminal("external-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("work-ending")));

            GetNonTerminal("external-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("title-ending")));

            GetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("preface-range")));

            GetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("par-word-range")));

            GetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("chap-word-range")));

            GetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("book-word-range")));

            GetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("external-anchored-range").AddProduction(
                CreateProduction(fnGetElement("work-range")));

            GetNonTerminal("external-anchored-range").AddProduction(
                CreateProduction(fnGetElement("title-range")));

            // anchored-ending and anchored-range join the internal and external forms. They are
            // the targets that a dash ("-" then anchored-ending) or a list item reaches when it
            // restarts with an explicit word.
            GetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement("internal-anchored-ending")));

            GetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement("external-anchored-ending")));

            GetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement("internal-anchored-range")));

            GetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            #endregion

            #region Particular life Level: Par

            // The next list item after a life paragraph is either a new anchored reference or just
            // another life paragraph range.
            GetNonTerminal("next-life-par").AddProduction(
                CreateProduction(fnGetElement("life-anchored-range")));
            GetNonTerminal("next-life-par").AddProduction(
                CreateProduction(fnGetElement("life-par-range")));

            // List continuations are added only when the parse type is not ParseType.Parse. Under
            // ParseType.Parse an end paragraph followed by a list separator has no rule to match.
            // AsNext marks the item after the separator as the following reference.
            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("life-par-ending-asc").AddProduction(
                   CreateProduction(
                       fnGetElement("end-par"),
                       fnGetElement("list-sep"),
                       fnGetElement("next-life-par").Transform(GrammarParsingResult.AsNext)));
            }

            GetNonTerminal("life-par-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-par")));

            GetNonTerminal("life-par-ending").AddProduction(
                CreateProduction(fnGetElement("life-anchored-ending")));

            GetNonTerminal("life-par-ending").AddProduction(
                CreateProduction(fnGetElement("life-par-ending-asc")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("life-par-asc").AddProduction(
                   CreateProduction(
                        fnGetElement("start-par"),
                        fnGetElement("list-sep"),
                        fnGetElement("next-life-par").Transform(GrammarParsingResult.AsNext)));
            }
            // FollowedBy with AsOptional makes the dash and its ending one optional unit. Either
            // both are present ("3-5") or neither is ("3"), and a lone trailing dash is not
            // accepted by this production.
            GetNonTerminal("life-par-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-par"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("life-par-ending")).AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("life-par-range").AddProduction(
                CreateProduction(fnGetElement("life-par-asc")));

            // Word forms put the paragraph word, word-ref-sep whitespace and then the numbered
            // rule in sequence.
            GetNonTerminal("life-par-word-ending-asc").AddProduction(
                CreateProduction(fnGetElement("par-word"), fnGetElement("word-ref-sep"), fnGetElement("life-par-ending-asc")));


            GetNonTerminal("life-par-word-ending").AddProduction(
                CreateProduction(fnGetElement("life-par-word-ending-asc")));

            GetNonTerminal("life-par-word-asc").AddProduction(
                CreateProduction(fnGetElement("par-word"), fnGetElement("word-ref-sep"), fnGetElement("life-par-asc")));


            GetNonTerminal("life-par-word-range").AddProduction(
                CreateProduction(fnGetElement("life-par-word-asc")));
            #endregion

            #region Particular apion Level: Par

            // The apion paragraph rules mirror the life ones. The difference is that an optional
            // book number and book-par separator may come before the paragraph.
            GetNonTerminal("next-apion-par").AddProduction(
               CreateProduction(fnGetElement("apion-anchored-range")));

            GetNonTerminal("next-apion-par").AddProduction(
               CreateProduction(fnGetElement("apion-par-range")));

            // The optional book prefix is written as one FollowedBy unit, so a book number is
            // taken only together with its book-par separator. "2.5" fills end-field2=2 and
            // end-field4=5, while "5" fills only end-field4.
            GetNonTerminal("desc-from-apion-par-ending").AddProduction(
                CreateProduction(fnGetElement("end-book").FollowedBy(GrammarParsingResult.Combine, fnGetElement("book-par-sep")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-par")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("apion-par-ending-asc").AddProduction(
                   CreateProduction(
                        fnGetElement("end-par"),
                        fnGetElement("list-sep"),
                        fnGetElement("next-apion-par").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("apion-par-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-par")));

            GetNonTerminal("apion-par-ending").AddProduction(
                CreateProduction(fnGetElement("apion-anchored-ending")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("apion-par-ending").AddProduction(
                   CreateProduction(
                        fnGetElement("desc-from-apion-par-ending"),
                        fnGetElement("list-sep"),
                        fnGetElement("next-apion-par").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("apion-par-ending").AddProduction(
                CreateProduction(fnGetElement("desc-from-apion-par-ending")));

            // This is the start-side twin of desc-from-apion-par-ending and tags start-field2 and
            // start-field4.
            GetNonTerminal("desc-from-apion-par").AddProduction(
                CreateProduction(fnGetElement("start-book").FollowedBy(GrammarParsingResult.Combine, fnGetElement("book-par-sep")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-par")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("apion-par-asc").AddProduction(
                   CreateProduction(
                        fnGetElement("start-par"),
                        fnGetElement("list-sep"),
                        fnGetElement("next-apion-par").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("apion-par-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-par"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("apion-par-ending")).AsOptional(GrammarParsingResult.Empty)));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("apion-par-range").AddProduction(
                   CreateProduction(
                        fnGetElement("desc-from-apion-par"),
                        fnGetElement("list-sep"),
                        fnGetElement("next-apion-par").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("apion-par-range").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-apion-par"),
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("apion-par-ending")).AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("apion-par-word-ending-asc").AddProduction(
                CreateProduction(fnGetElement("par-word"), fnGetElement("word-ref-sep"), fnGetElement("apion-par-ending-asc")));

            // The apion word forms place the optional book-and-separator unit before the paragraph
            // word, not after it.
            GetNonTerminal("apion-par-word-ending").AddProduction(
                CreateProduction(fnGetElement("end-book").FollowedBy(GrammarParsingResult.Combine, fnGetElement("book-par-sep")).AsOptional(GrammarParsingResult.Empty), fnGetElement("apion-par-word-ending-asc")));

            GetNonTerminal("apion-par-word-asc").AddProduction(
                CreateProduction(fnGetElement("par-word"), fnGetElement("word-ref-sep"), fnGetElement("apion-par-asc")));

            GetNonTerminal("apion-par-word-range").AddProduction(
                CreateProduction(fnGetElement("start-book").FollowedBy(GrammarParsingResult.Combine, fnGetElement("book-par-sep")).AsOptional(GrammarParsingResult.Empty), fnGetElement("apion-par-word-asc")));
            #endregion

            #region Particular Life/Work Level: Par

            // In the general family the next list item is a new anchored reference or another
            // paragraph range.
            GetNonTerminal("next-par").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));

            GetNonTerminal("next-par").AddProduction(
                CreateProduction(fnGetElement("par-range")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("par-ending-cont").AddProduction(
                    CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-par").Transform(GrammarParsingResult.AsNext)));
            }

            // Descends from chapter to paragraph on the end side. It may be preceded by the book
            // part of desc-from-chap-ending, then needs a chapter number and a chap-par separator,
            // so "2.3." reaches the paragraph level.
            GetNonTerminal("desc-from-par-ending").AddProduction(
               CreateProduction(
                   fnGetElement("desc-from-chap-ending").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("end-chap"),
                   fnGetElement("chap-par-sep")));

            // A paragraph ending is an end number followed optionally by a list continuation. The
            // continuation exists only outside ParseType.Parse, so in that mode the option always
            // falls back to Empty.
            GetNonTerminal("par-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-par"),
                    fnGetElement("par-ending-cont").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("par-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));

            // The second alternative lets an ending repeat the chapter, and optionally the book,
            // before the paragraph number, as in "3.4-4.2".
            GetNonTerminal("par-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-par-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("par-ending-asc")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("par-cont").AddProduction(
                    CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-par").Transform(GrammarParsingResult.AsNext)));
            }
            // The dash continuation is added in every parse type. The list continuation before it
            // is added only outside ParseType.Parse.
            GetNonTerminal("par-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("par-ending")));

            // Optional book and chapter prefix for a start paragraph. The book part comes only
            // through desc-from-chap, so a book without a chapter cannot prefix a paragraph here.
            GetNonTerminal("desc-from-par").AddProduction(
                CreateProduction(
                   fnGetElement("desc-from-chap").AsOptional(GrammarParsingResult.Empty),
                   fnGetElement("start-chap"),
                   fnGetElement("chap-par-sep")));

            GetNonTerminal("par-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-par"),
                    fnGetElement("par-cont").AsOptional(GrammarParsingResult.Empty)));

            // For "2.3.4-5" the parts are: desc-from-chap reads 2 plus "." as book-chap,
            // start-chap takes 3 and chap-par takes ".", start-par takes 4, and par-cont reads
            // "-5" through par-ending-asc. That fills start-field2=2, start-field3=3,
            // start-field4=4 and end-field4=5.
            GetNonTerminal("par-range").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-par").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("par-asc")));

            GetNonTerminal("par-word-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("par-word"),
                    fnGetElement("word-ref-sep"),
                    fnGetElement("par-ending-asc")));

            // Paragraph-word forms reuse the chapter-descent pattern, but with chap-par-word-sep
            // in place of chap-par-sep between the chapter number and the paragraph word.
            GetNonTerminal("desc-from-par-word-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-chap-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-chap"),
                    fnGetElement("chap-par-word-sep")));

            GetNonTerminal("par-word-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-par-word-ending").FollowedBy(GrammarParsingResult.Combine, fnGetElement("chap-par-sep")).AsOptional(GrammarParsingResult.Empty), 
                    fnGetElement("par-word-ending-asc")));

            GetNonTerminal("desc-from-par-word").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-chap").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-chap"),
                    fnGetElement("chap-par-word-sep")));

            GetNonTerminal("par-word-asc").AddProduction(
                CreateProduction(
                    fnGetElement("par-word"),
                    fnGetElement("word-ref-sep"),
                    fnGetElement("par-asc")));

            GetNonTerminal("par-word-range").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-par-word").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("par-word-asc")));
            #endregion

            #region Particular Book/Work Level: Chap
            // The chapter level repeats the paragraph pattern one level up. A continuation is a
            // list item, a dash to an ending, or a drop into paragraphs after a chap-par separator
            // or a paragraph word.
            GetNonTerminal("next-chap").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));

            GetNonTerminal("next-chap").AddProduction(
                CreateProduction(fnGetElement("chap-range")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("more-chap-ending").AddProduction(
                   CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-chap").Transform(GrammarParsingResult.AsNext)));
            }
            // After an end chapter the reference may go on into a list, into paragraph numbers
            // ("...-4.2") or into a paragraph word form.
            GetNonTerminal("chap-ending-cont").AddProduction(
                CreateProduction(fnGetElement("more-chap-ending")));

            GetNonTerminal("chap-ending-cont").AddProduction(
                CreateProduction(fnGetElement("chap-par-sep"), fnGetElement("par-ending-asc")));

            GetNonTerminal("chap-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("par-word-ending-asc")));


            GetNonTerminal("chap-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-chap"), fnGetElement("chap-ending-cont").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("desc-from-chap-ending").AddProduction(
                CreateProduction(fnGetElement("end-book"), fnGetElement("book-chap-sep")));

            GetNonTerminal("chap-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));

            // An ending that is a bare chapter only allows the list continuation. The full
            // chap-ending-asc, with a paragraph drop, needs the book prefix from
            // desc-from-chap-ending in the next alternative.
            GetNonTerminal("chap-ending").AddProduction(
                CreateProduction(fnGetElement("end-chap"), fnGetElement("more-chap-ending").AsOptional(GrammarParsingResult.Empty)));
            

            GetNonTerminal("chap-ending").AddProduction(
                CreateProduction(fnGetElement("desc-from-chap-ending"), fnGetElement("chap-ending-asc")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("more-chap").AddProduction(
                   CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-chap").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("more-chap").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("chap-ending")));

            // A start chapter may be followed by a dash range, a paragraph number after
            // chap-par-sep, or a paragraph word after ref-word-sep.
            GetNonTerminal("chap-cont").AddProduction(
                CreateProduction(fnGetElement("more-chap")));

            GetNonTerminal("chap-cont").AddProduction(
                CreateProduction(fnGetElement("chap-par-sep"), fnGetElement("par-asc")));

            GetNonTerminal("chap-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("par-word-asc")));

            GetNonTerminal("desc-from-chap").AddProduction(
                CreateProduction(fnGetElement("start-book"), fnGetElement("book-chap-sep")));

            GetNonTerminal("chap-asc").AddProduction(
                CreateProduction(fnGetElement("start-chap"), fnGetElement("chap-cont").AsOptional(GrammarParsingResult.Empty)));

            // chap-range allows a bare chapter with an optional dash or list. A reference that
            // also goes down to paragraphs needs the book prefix, through desc-from-chap and
            // chap-asc.
            GetNonTerminal("chap-range").AddProduction(
                CreateProduction(fnGetElement("start-chap"), fnGetElement("more-chap").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("chap-range").AddProduction(
                CreateProduction(fnGetElement("desc-from-chap"), fnGetElement("chap-asc")));

            GetNonTerminal("chap-word-ending-asc").AddProduction(
                CreateProduction(fnGetElement("chap-word"), fnGetElement("word-ref-sep"), fnGetElement("chap-ending-asc")));

            // The chapter-word forms accept an optional book number joined to the chapter word by
            // ref-word-sep, for example a book number, whitespace or a comma, then the chapter
            // word and number.
            GetNonTerminal("chap-word-ending").AddProduction(
                CreateProduction(
                    fnGetElement("end-book").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ref-word-sep")).AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("chap-word-ending-asc")));

            GetNonTerminal("chap-word-asc").AddProduction(
                CreateProduction(fnGetElement("chap-word"), fnGetElement("word-ref-sep"), fnGetElement("chap-asc")));

            GetNonTerminal("chap-word-range").AddProduction(
                CreateProduction(
                    fnGetElement("start-book").FollowedBy(GrammarParsingResult.Combine, fnGetElement("ref-word-sep")).AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("chap-word-asc")));

            #endregion

            #region Particular Work Level: Book

            // A preface ending may be followed by a list item that restarts at book level, a
            // paragraph word form, or a paragraph number after preface-par-sep. No chapter level
            // sits between preface and paragraph.
            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("preface-ending-cont").AddProduction(
                    CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-book").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("preface-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("par-word-ending-asc")));

            GetNonTerminal("preface-ending-cont").AddProduction(
                CreateProduction(fnGetElement("preface-par-sep"), fnGetElement("par-ending-asc")));

            GetNonTerminal("preface-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-preface"), fnGetElement("preface-ending-cont").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("preface-ending").AddProduction(
                CreateProduction(fnGetElement("preface-ending-asc")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("preface-cont").AddProduction(
                    CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-book").Transform(GrammarParsingResult.AsNext)));
            }
            // A preface range can only be closed through anchored-ending, so the end after the
            // dash must name its level explicitly.
            GetNonTerminal("preface-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("anchored-ending")));

            GetNonTerminal("preface-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("par-word-asc")));

            GetNonTerminal("preface-cont").AddProduction(
                CreateProduction(fnGetElement("preface-par-sep"), fnGetElement("par-asc")));


            GetNonTerminal("preface-asc").AddProduction(
                CreateProduction(fnGetElement("start-preface"), fnGetElement("preface-cont").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("preface-range").AddProduction(
                CreateProduction(fnGetElement("preface-asc")));



            // The apion book rules mirror the general book rules, but drop straight from book to
            // the apion paragraph rules through book-par-sep or a paragraph word, with no chapter
            // level.
            GetNonTerminal("next-apion-book").AddProduction(
                CreateProduction(fnGetElement("apion-anchored-range")));

            GetNonTerminal("next-apion-book").AddProduction(
                CreateProduction(fnGetElement("apion-book-range")));


            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("apion-book-ending-cont").AddProduction(
                    CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-apion-book").Transform(GrammarParsingResult.AsNext)));
            }
            // These continuations go to apion-par-ending-asc and apion-par-word-ending-asc, so a
            // life or general paragraph rule cannot follow an apion book.
            GetNonTerminal("apion-book-ending-cont").AddProduction(
                CreateProduction(fnGetElement("book-par-sep"), fnGetElement("apion-par-ending-asc")));

            GetNonTerminal("apion-book-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("apion-par-word-ending-asc")));


            GetNonTerminal("apion-book-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-book"), fnGetElement("apion-book-ending-cont").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("apion-book-ending").AddProduction(
                CreateProduction(fnGetElement("apion-anchored-ending")));

            GetNonTerminal("apion-book-ending").AddProduction(
                CreateProduction(fnGetElement("apion-book-ending-asc")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("apion-book-cont").AddProduction(
                    CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-apion-book").Transform(GrammarParsingResult.AsNext)));
            }
            GetNonTerminal("apion-book-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("apion-book-ending")));

            GetNonTerminal("apion-book-cont").AddProduction(
                CreateProduction(fnGetElement("book-par-sep"), fnGetElement("apion-par-asc")));

            GetNonTerminal("apion-book-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("apion-par-word-asc")));

            
            GetNonTerminal("apion-book-asc").AddProduction(
                CreateProduction(fnGetElement("start-book"), fnGetElement("apion-book-cont").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("apion-book-range").AddProduction(
                CreateProduction(fnGetElement("apion-book-asc")));



            GetNonTerminal("apion-book-word-ending-asc").AddProduction(
                CreateProduction(fnGetElement("book-word"), fnGetElement("word-ref-sep"), fnGetElement("apion-book-ending-asc")));

            GetNonTerminal("apion-book-word-ending").AddProduction(
                CreateProduction(fnGetElement("apion-book-word-ending-asc")));

            GetNonTerminal("apion-book-word-asc").AddProduction(
                CreateProduction(fnGetElement("book-word"), fnGetElement("word-ref-sep"), fnGetElement("apion-book-asc")));

            GetNonTerminal("apion-book-word-range").AddProduction(
                CreateProduction(fnGetElement("apion-book-word-asc")));


            // The general book rules drop from book to chapter through book-chap-sep or a chapter
            // word. They follow the same cont/ending-cont split as the chapter and paragraph
            // levels.
            GetNonTerminal("next-book").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));

            GetNonTerminal("next-book").AddProduction(
                CreateProduction(fnGetElement("book-range")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("book-ending-cont").AddProduction(
                    CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-book").Transform(GrammarParsingResult.AsNext)));
            }
            // An end book may run on into an end chapter, "...-3.4", or into a chapter-word
            // ending.
            GetNonTerminal("book-ending-cont").AddProduction(
                CreateProduction(fnGetElement("book-chap-sep"), fnGetElement("chap-ending-asc")));

            GetNonTerminal("book-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("chap-word-ending-asc")));



            GetNonTerminal("book-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-book"), fnGetElement("book-ending-cont").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("book-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));

            GetNonTerminal("book-ending").AddProduction(
                CreateProduction(fnGetElement("book-ending-asc")));

            if (parseType != ParseType.Parse)
            {
                GetNonTerminal("book-cont").AddProduction(
                    CreateProduction(
                        fnGetElement("list-sep"),
                        fnGetElement("next-book").Transform(GrammarParsingResult.AsNext)));
            }
            // A start book may be followed by a dash to a book ending, a chapter after
            // book-chap-sep, or a chapter word after ref-word-sep.
            GetNonTerminal("book-cont").AddProduction(
                CreateProduction(
                    fnGetElement("dash"),
                    fnGetElement("book-ending")));

            GetNonTerminal("book-cont").AddProduction(
                CreateProduction(fnGetElement("book-chap-sep"), fnGetElement("chap-asc")));

            GetNonTerminal("book-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("chap-word-asc")));

            
            GetNonTerminal("book-asc").AddProduction(
                CreateProduction(fnGetElement("start-book"), fnGetElement("book-cont").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("book-range").AddProduction(
                CreateProduction(fnGetElement("book-asc")));

            GetNonTerminal("book-word-ending-asc").AddProduction(
                CreateProduction(fnGetElement("book-word"), fnGetElement("word-ref-sep"), fnGetElement("book-ending-asc")));

            GetNonTerminal("book-word-ending").AddProduction(
                CreateProduction(fnGetElement("book-word-ending-asc")));

            GetNonTerminal("book-word-asc").AddProduction(
                CreateProduction(fnGetElement("book-word"), fnGetElement("word-ref-sep"), fnGetElement("book-asc")));

            GetNonTerminal("book-word-range").AddProduction(
                CreateProduction(fnGetElement("book-word-asc")));

            #endregion

            #region Particular Internal Work Levels
            // An internal work name chooses its continuation rule family: life, apion or general
            // work. The table that matched decides which of the three alternatives can succeed.
            GetNonTerminal("internal-work-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-internal-life"), fnGetElement("life-ending-cont")));

            GetNonTerminal("internal-work-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-internal-apion"), fnGetElement("apion-ending-cont")));

            GetNonTerminal("internal-work-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-internal-work"), fnGetElement("work-ending-cont")));

            GetNonTerminal("internal-work-ending").AddProduction(
                CreateProduction(fnGetElement("internal-work-ending-asc")));


            // This is the start-side twin. It uses the *-cont rules, which can also open a dash
            // range to an anchored ending.
            GetNonTerminal("internal-work-asc").AddProduction(
                CreateProduction(fnGetElement("start-internal-life"), fnGetElement("life-cont")));

            GetNonTerminal("internal-work-asc").AddProduction(
                CreateProduction(fnGetElement("start-internal-apion"), fnGetElement("apion-cont")));

            GetNonTerminal("internal-work-asc").AddProduction(
                CreateProduction(fnGetElement("start-internal-work"), fnGetElement("work-cont")));

            GetNonTerminal("internal-work-range").AddProduction(
                CreateProduction(fnGetElement("internal-work-asc")));

            #endregion

            #region Particular Larger Work Level
            // The larger-work continuations use the parseType overload of CreateProduction and go
            // through fnAddCreatedProduction, so a null result adds nothing. The list variant is
            // again added only outside ParseType.Parse.
            if (parseType != ParseType.Parse)
            {
                fnAddCreatedProduction("life-ending-cont",
                    CreateProduction(parseType, null, 0, null,
                        fnGetElement("list-sep"),
                        fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)));
            }
            // Because the element is optional, this alternative can succeed with
            // GrammarParsingResult.Empty. A work name can then end the reference without any lower
            // level after it.
            fnAddCreatedProduction("life-ending-cont",
                CreateProduction(parseType, null, 0, null, fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));


            // After a life name the reference may go straight to a life paragraph ending or a life
            // paragraph-word ending, separated by whitespace or a comma.
            GetNonTerminal("life-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("life-par-ending-asc")));

            GetNonTerminal("life-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("life-par-word-ending-asc")));


            if (parseType != ParseType.Parse)
            {
                fnAddCreatedProduction("apion-ending-cont",
                    CreateProduction(parseType, null, 0, null,
                        fnGetElement("list-sep"),
                        fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)));
            }
            fnAddCreatedProduction("apion-ending-cont",
                CreateProduction(parseType, null, 0, null, fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            
            GetNonTerminal("apion-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("apion-book-ending-asc")));

            GetNonTerminal("apion-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("apion-book-word-ending-asc")));


            if (parseType != ParseType.Parse)
            {
                fnAddCreatedProduction("work-ending-cont",
                    CreateProduction(parseType, null, 0, null,
                        fnGetElement("list-sep"),
                        fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)));
            }
            fnAddCreatedProduction("work-ending-cont",
                CreateProduction(parseType, null, 0, null, fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            GetNonTerminal("work-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("preface-ending-asc")));

            GetNonTerminal("work-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("book-ending-asc")));

            GetNonTerminal("work-ending-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("book-word-ending-asc")));


            // Each work-level ending name pairs with the continuation of its own family. end-life
            // leads to life-ending-cont, end-apion to apion-ending-cont and end-work to
            // work-ending-cont.
            GetNonTerminal("work-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-life"), fnGetElement("life-ending-cont")));

            GetNonTerminal("work-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-apion"), fnGetElement("apion-ending-cont")));

            GetNonTerminal("work-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-work"), fnGetElement("work-ending-cont")));

            GetNonTerminal("work-ending").AddProduction(
                CreateProduction(fnGetElement("work-ending-asc")));


            // past-life is what may follow a life name and a ref-word separator: a life paragraph
            // range or a paragraph-word range.
            GetNonTerminal("past-life").AddProduction(
                CreateProduction(fnGetElement("life-par-asc")));

            GetNonTerminal("past-life").AddProduction(
                CreateProduction(fnGetElement("life-par-word-asc")));

            if (parseType != ParseType.Parse)
            {
                fnAddCreatedProduction("life-cont",
                   CreateProduction(parseType, null, 0, null,
                        fnGetElement("list-sep"),
                        fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)));
            }
            // The dash-to-ending unit is optional, so this alternative also matches when nothing
            // follows the life name.
            fnAddCreatedProduction("life-cont",
                CreateProduction(parseType, null, 0, null,
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty)
                    ));

            GetNonTerminal("life-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("past-life")));

            GetNonTerminal("past-apion").AddProduction(
                CreateProduction(fnGetElement("apion-book-asc")));

            GetNonTerminal("past-apion").AddProduction(
                CreateProduction(fnGetElement("apion-book-word-asc")));

            if (parseType != ParseType.Parse)
            {
                fnAddCreatedProduction("apion-cont",
                    CreateProduction(parseType, null, 0, null,
                        fnGetElement("list-sep"),
                        fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)));
            }
            fnAddCreatedProduction("apion-cont",
                CreateProduction(parseType, null, 0, null,
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty)
                    ));

            GetNonTerminal("apion-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("past-apion")));

            
            // A general work name may be followed by a preface, a book or a book-word start.
            GetNonTerminal("past-work").AddProduction(
                CreateProduction(fnGetElement("preface-asc")));

            GetNonTerminal("past-work").AddProduction(
                CreateProduction(fnGetElement("book-asc")));

            GetNonTerminal("past-work").AddProduction(
                CreateProduction(fnGetElement("book-word-asc")));

            if (parseType != ParseType.Parse)
            {
                fnAddCreatedProduction("work-cont",
                    CreateProduction(parseType, null, 0, null,
                        fnGetElement("list-sep"),
                        fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)));
            }
            fnAddCreatedProduction("work-cont",
                CreateProduction(parseType, null, 0, null,
                    fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty)
                    ));

            GetNonTerminal("work-cont").AddProduction(
                CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("past-work")));

            // The external work starts mirror internal-work-asc: each of life, apion and work
            // leads into its own *-cont rule.
            GetNonTerminal("work-asc").AddProduction(
                CreateProduction(fnGetElement("start-life"), fnGetElement("life-cont")));

            GetNonTerminal("work-asc").AddProduction(
                CreateProduction(fnGetElement("start-apion"), fnGetElement("apion-cont")));

            GetNonTerminal("work-asc").AddProduction(
                CreateProduction(fnGetElement("start-work"), fnGetElement("work-cont")));

            GetNonTerminal("work-range").AddProduction(
                CreateProduction(fnGetElement("work-asc")));
            #endregion

            #region Particular Internal Title Level

            // A title reference is the title word, then ref-word-sep, then a full internal or
            // external work reference.
            GetNonTerminal("title-ending-cont").AddProduction(
                CreateProduction(fnGetElement("internal-work-ending-asc")));

            GetNonTerminal("title-ending-cont").AddProduction(
                CreateProduction(fnGetElement("work-ending-asc")));


            // The title forms reuse the work-level rules entirely and add only the leading title
            // word and its separator.
            GetNonTerminal("title-ending").AddProduction(
                CreateProduction(fnGetElement("title"), fnGetElement("ref-word-sep"), fnGetElement("title-ending-cont")));

            GetNonTerminal("title-cont").AddProduction(
                CreateProduction(fnGetElement("internal-work-asc")));

            GetNonTerminal("title-cont").AddProduction(
                CreateProduction(fnGetElement("work-asc")));


            GetNonTerminal("title-range").AddProduction(
                CreateProduction(fnGetElement("title"), fnGetElement("ref-word-sep"), fnGetElement("title-cont")));
            #endregion

            #region Particular Configuration for detect and parse operations

            // "detect" tries an internal work range through the parseType overload, with fixed
            // arguments passed to it. It also accepts any external anchored range, so bare numbers
            // without a work, book or title word are not detected.
            fnAddCreatedProduction("detect",
                CreateProduction(parseType, 80, 80, null, fnGetElement("internal-work-range")));

            GetNonTerminal("detect").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            // The parse entry points share two alternatives, internal-work-range and
            // external-anchored-range. From level 2 on, each adds the bare range rules of its own
            // level.
            GetNonTerminal("parse-none").AddProduction(
                CreateProduction(fnGetElement("detect")));

            // Levels 1 and data-type add nothing beyond a work or title. The grammar also defines
            // life- and apion- variants of the parse-level entries alongside the plain ones.
            GetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            GetNonTerminal("parse-life-level1").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("parse-life-level1").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            GetNonTerminal("parse-apion-level1").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("parse-apion-level1").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            GetNonTerminal("parse-level1").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("parse-level1").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));



            // At level 2 a reference may also begin at book level, either as a number or through
            // the book word, apion or general depending on the entry.
            GetNonTerminal("parse-apion-level2").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("parse-apion-level2").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            GetNonTerminal("parse-apion-level2").AddProduction(
                CreateProduction(fnGetElement("apion-book-word-range")));

            GetNonTerminal("parse-apion-level2").AddProduction(
                CreateProduction(fnGetElement("apion-book-range")));



            GetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            GetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("book-word-range")));

            GetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("book-range")));


            // Level 3 adds book-word, chapter-word and bare chapter ranges. No apion or life
            // variant is defined for this level.
            GetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("internal-work-range")));

            GetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            GetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("book-word-range")));

            GetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("chap-word-range")));

            GetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("chap-range")));

            // At level 4 only paragraph ranges and anchored ranges are accepted, each from its own
            // rule family.
            GetNonTerminal("parse-life-level4").AddProduction(
                CreateProduction(fnGetElement("life-anchored-range")));

            GetNonTerminal("parse-life-level4").AddProduction(
                CreateProduction(fnGetElement("life-par-range")));

            GetNonTerminal("parse-apion-level4").AddProduction(
                CreateProduction(fnGetElement("apion-anchored-range")));

            GetNonTerminal("parse-apion-level4").AddProduction(
                CreateProduction(fnGetElement("apion-par-range")));

            GetNonTerminal("parse-level4").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));

            GetNonTerminal("parse-level4").AddProduction(
                CreateProduction(fnGetElement("par-range")));

            #endregion
            #endregion

            #endregion

            // The dictionary is returned with every element created in this call. Names that were
            // mentioned through fnGetElement but never given a production stay in it as empty
            // NonTerminals.
            return dictElements;
        }

        /// <summary>
        /// Overrides the render case only for a point with all four levels whose first value is 1.
        /// That point is rendered as "life"; every other point uses the base choice.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            switch (point.Values.Count)
            {
                default:
                    return base.DeterminePointRenderCase(point);
                // For example, values {1, 2, 3, 4} give "life", while {4, 2, 3, 4} or a
                // three-value point starting with 1 fall back to the base result.
                case 4:
                    if (point.Values[0] == 1)
                        return "life";
                    return base.DeterminePointRenderCase(point);
            }
        }

        /// <summary>
        /// Prefixes the base context name with "apion-" or "life-" according to the reference's end
        /// point. Anything that is not a NumericHierarchyReference goes straight to the base.
        /// </summary>
        protected override string DetermineParseContextType(object context)
        {
            var hierarchyRef = context as NumericHierarchyReference;

            if (hierarchyRef == null)
                return base.DetermineParseContextType(context);

            // Only the end point is read, so the start point's values do not affect the chosen
            // context.
            var values = hierarchyRef.EndPoint.Values;
            // The Count != 0 test comes first, so ToArray()[0] is never read on an empty list. A
            // leading 4 counts as apion at 1, 2 or 4 values but not at 3; for example {4, 2} gives
            // "apion-" plus the base name.
            if (values.Count != 0 && values.Count != 3 && values.ToArray()[0] == 4)
                return "apion-" + base.DetermineParseContextType(context);

            // A leading 1 gives "life-" only at one or four values, the same four-value case that
            // DeterminePointRenderCase treats as life. The apion test runs first, but both need
            // different leading values, so at most one prefix applies.
            if ((values.Count == 1 || values.Count == 4) && values.ToArray()[0] == 1)
                return "life-" + base.DetermineParseContextType(context);

            return base.DetermineParseContextType(context);
        }

        protected override int ScoreDetectResult(GrammarParsingResult result)
        {
            var dict = result.Fields;
            int score = 100;
            // The test needs start-field1's Original to equal "Life" exactly, compared by case and
            // character, and start-field4 to have the value 1 in the UpperRoman style. An Arabic 1
            // or a lower-case i keeps the score at 100.
            if (dict.ContainsKey("start-field1"))
            {
                var res = dict["start-field1"];
                if (res.Original == "Life")
                {
                    if (dict.ContainsKey("start-field4"))
                    {
                        var roman = dict["start-field4"];
                        if (roman.NumericValue == 1 && roman.NumberStyle == NumberStyle.UpperRoman)
                        {
                            score = 80;
                        }
                    }
                }
            }

            // The end side repeats the same test. Meeting it on both sides still gives 80, because
            // score is assigned, not reduced step by step.
            if (dict.ContainsKey("end-field1"))
            {
                var res = dict["end-field1"];
                if (res.Original == "Life")
                {
                    if (dict.ContainsKey("end-field4"))
                    {
                        var roman = dict["end-field4"];
                        if (roman.NumericValue == 1 && roman.NumberStyle == NumberStyle.UpperRoman)
                        {
                            score = 80;
                        }
                    }
                }
            }

            // Returns either 100 or 80; no other value is produced here.
            return score;
        }
    }
}
