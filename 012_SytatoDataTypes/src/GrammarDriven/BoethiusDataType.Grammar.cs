/*
 * Builds the grammar for BT references for one culture and parse type, as a dictionary from rule
 * name to production element. Terminals (whitespace, numeral styles, title tables) are registered
 * first. Every other name is created on first lookup as an empty NonTerminal, so rules can refer
 * to each other in any order, and later AddProduction calls fill in those shared instances.
 * Matched numbers and table values are tagged as start- or end- fields, field1 to field5, from the
 * outermost unit down to the line. Rules nest level by level, Strict parse type leaves out every
 * list-continuation production, and the parse-level and parse-consolation-level names give entry
 * points of growing depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.DataTypes.GrammarDriven;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// The Boethius data type. Abbreviated as "BT".
    /// </summary>
    /// <seealso cref="Sytato.DataTypes.GrammarDriven.GrammarDrivenDataTypeBase" />
    public sealed partial class BoethiusDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Generates the grammar.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="parseType">The parse type.</param>
        /// <returns></returns>
        protected override Dictionary<string, Grammar.IProductionElement<String, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Returned whole at the end. Every rule name used below becomes a key here, either
            // through an explicit Add or through the first fnGetElement lookup of that name.
            var dictElements = new Dictionary<String, Grammar.IProductionElement<String, GrammarParsingResult>>();

            // Looks a name up and, when it is absent, inserts a new empty NonTerminal under it.
            // This lets a rule mention a name such as "MinorTractateLineNumber-ending" long before
            // that name's productions are added. The reference and the later GetNonTerminal call
            // get the same instance, so productions added afterwards are seen by every earlier
            // reference.
            Func<String, Grammar.IProductionElement<String, GrammarParsingResult>> fnGetElement
                = str => dictElements.GetOrAddValue(str, () => new NonTerminal<String, GrammarParsingResult>(str));

            // Same lookup, but cast with 'as' so that AddProduction can be called. For a name
            // registered as a terminal, such as "ws", the cast yields null and the AddProduction
            // call would throw NullReferenceException, so only non-terminal names may be passed
            // here.
            Func<String, NonTerminal<String, GrammarParsingResult>> GetNonTerminal
                = str => fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;

            #region TERMINAL ELEMENTS

            // Terminals must be added with Add before any fnGetElement call uses their names. If a
            // lookup came first, it would insert a NonTerminal placeholder under the same key, and
            // this Add would then throw ArgumentException for a duplicate key.
            dictElements.Add("ws", Whitespace);

            // Each numeral style gets its own name so that each level can pick the styles it
            // accepts. Book levels take arabic, lower-roman and upper-roman, TractateNumber takes
            // arabic and upper-roman, consolation chapters and lines take arabic and lower-roman,
            // and tractate line numbers take arabic alone.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Matches #### - ####, #### - ####, and so forth
            dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                // A single production of three parts: a one- or two-digit group, a comma matched
                // through MatchString for the current culture and parse type, and a three-digit
                // group. The lambda folds their three results into one.
                nonTerminal.AddProduction(new Production<String, GrammarParsingResult>(list =>
                {
                    // Rebuilds the source text by joining each part's Original in order, so the
                    // tokens "12", "," and "345" give "12,345".
                    return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        // Only list[0] and list[2] carry numbers, because list[1] is the comma.
                        // For "12,345" the value is 12 * 1000 + 345 = 12345.
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    };
                },
                new Terminal<String, GrammarParsingResult>(
                    str =>
                    {
                        // Leading group. The second lambda below decides whether a token may be
                        // taken here, and the integer parsed in this lambda becomes the thousands
                        // part in the combining lambda above.
                        return new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        };
                    },
                    str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                MatchString(",", culture, parseType),
                new Terminal<String, GrammarParsingResult>(
                    str =>
                    {
                        // Trailing group, tested against exactly three digits. It is added
                        // unscaled, so it supplies the hundreds, tens and units.
                        return new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse(str)
                        };
                    },
                    str => Regex.IsMatch(str, @"[0-9]{3}"))));
            }));

            // Both tables read the "work" symbol but pass different value lists, {"1"} and {"2"}.
            // The Work rules later send opus-table into the default branch (tractates) and
            // consphil-table into the consolation branch, so the value matched here decides which
            // sub-grammar follows a work.
            dictElements.Add("opus-table", SpecificValuesFromTitleTable(culture: culture, parseType: parseType, strTitleTableName: "opus-table", strSymbolName: "work", astrValues: new String[] { "1" }));
            dictElements.Add("consphil-table", SpecificValuesFromTitleTable(culture: culture, parseType: parseType, strTitleTableName: "consphil-table", strSymbolName: "work", astrValues: new String[] { "2" }));
            // These tables pass no value list. Their results are used as follows: tractate-table
            // fills field2 of a Tractate, preface-table fills field3, and stanza-table fills
            // field4. tractatesymbol-table and booksymbol-table are used without AsField, so they
            // mark a level without writing a field.
            dictElements.Add("tractate-table", ValuesFromTitleTable(culture: culture, parseType: parseType, strTitleTableName: "tractate-table", strSymbolName: "tractate"));
            dictElements.Add("tractatesymbol-table", ValuesFromTitleTable(culture: culture, parseType: parseType, strTitleTableName: "tractatesymbol-table", strSymbolName: "tractatesymbol"));
            dictElements.Add("preface-table", ValuesFromTitleTable(culture: culture, parseType: parseType, strTitleTableName: "preface-table", strSymbolName: "preface"));
            dictElements.Add("booksymbol-table", ValuesFromTitleTable(culture: culture, parseType: parseType, strTitleTableName: "booksymbol-table", strSymbolName: "booksymbol"));
            dictElements.Add("stanza-table", ValuesFromTitleTable(culture: culture, parseType: parseType, strTitleTableName: "stanza-table", strSymbolName: "stanza"));

            #endregion

            #region NON-TERMINAL ELEMENTS

            // Optional whitespace
            GetNonTerminal("optionalws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));

            // Matches all dash types
            GetNonTerminal("dash").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));

            // Matches '.'
            GetNonTerminal("period").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));

            // Matches ':'
            GetNonTerminal("colon").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));

            // Matches ';'
            GetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                MatchString(";", culture, parseType),
                fnGetElement("ws")));

            // Matches ','
            GetNonTerminal("comma-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
                MatchString(",", culture, parseType),
                fnGetElement("ws")));

            //
            // Description: BT1.3-4,2-5
            // Range Example: BT2.5,6-BT3.7
            // List Example: BT4.2,5,BT5.6
            // Basic Example: BT3.4
            //

            #region Consolation

            var production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field4", 3) },
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field5")));

            // The overload taking parseType and an array of field pairs may return null, and then
            // nothing is added; the check keeps AddProduction from getting null. Here the line
            // number goes to end-field5, and the pair couples end-field4 with the constant 3. That
            // constant is all that separates this rule from its MetreFirst twin below.
            if (production != null)
                GetNonTerminal("end-ConsLineNumberNoStanzaProsaFirst-default").AddProduction(production);

            // Arabic alternative of the same ending, so a prose-first line number may be written
            // in lower-roman or arabic. Each alternative goes through its own null check.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field4", 3) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));

            if (production != null)
                GetNonTerminal("end-ConsLineNumberNoStanzaProsaFirst-default").AddProduction(production);

            // Start-side twins of the two rules above: they write start-field5 and pair
            // start-field4 with 3. The -range rules use start- fields and the -ending rules use
            // end- fields, so a range such as 4-7 fills start-field5 with 4 and end-field5 with 7.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field4", 3) },
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null)
                GetNonTerminal("start-ConsLineNumberNoStanzaProsaFirst-default").AddProduction(production);

            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field4", 3) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null)
                GetNonTerminal("start-ConsLineNumberNoStanzaProsaFirst-default").AddProduction(production);

            // MetreFirst line numbers accept the same tokens and write the same field as
            // ProsaFirst, but pair field4 with 1 instead of 3. The tokens alone therefore do not
            // tell the two kinds apart.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field4", 1) },
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field5")));

            if (production != null)
                GetNonTerminal("end-ConsLineNumberNoStanzaMetreFirst-default").AddProduction(production);

            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field4", 1) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));

            if (production != null)
                GetNonTerminal("end-ConsLineNumberNoStanzaMetreFirst-default").AddProduction(production);

            // Start-side MetreFirst rules, again with field4 paired with 1 and the same null
            // check.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field4", 1) },
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null)
                GetNonTerminal("start-ConsLineNumberNoStanzaMetreFirst-default").AddProduction(production);

            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field4", 1) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null)
                GetNonTerminal("start-ConsLineNumberNoStanzaMetreFirst-default").AddProduction(production);

            // Stanza line numbers use the plain CreateProduction overload, with no field pair, and
            // are added without a null check. In their chain, field4 comes from the stanza table
            // matched earlier: ConsStanza, then ConsChapterStanza, then these lines.
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field5")));
            GetNonTerminal("end-ConsLineNumberStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));
            GetNonTerminal("end-ConsLineNumberStanza-default").AddProduction(production);

            // Start-side stanza line numbers, in lower-roman or arabic, written to start-field5.
            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field5")));
            GetNonTerminal("start-ConsLineNumberStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));
            GetNonTerminal("start-ConsLineNumberStanza-default").AddProduction(production);

            //
            // (XVII) 3: gives a value of 17.3
            // (XVIII) 9: gives a value of 18.9
            // (XX) 10: gives a value of 20.10
            // (XX) 11: gives a value of 20.11
            // (XXI) 7: 21.7
            //
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            // Chapter inside a stanza, written to field3 in arabic or lower-roman. In the chain
            // the stanza (field4) is matched before this chapter, so the written order is book,
            // stanza, chapter, line, while the field numbers run 2, 4, 3, 5.
            GetNonTerminal("end-ConsChapterStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            GetNonTerminal("end-ConsChapterStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            // Start side of the chapter-in-stanza number, with the same two numeral styles.
            GetNonTerminal("start-ConsChapterStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            GetNonTerminal("start-ConsChapterStanza-default").AddProduction(production);

            // Stanza values come only from stanza-table, never from a numeric terminal, and are
            // written to field4.
            production = CreateProduction(fnGetElement("stanza-table").Transform(GrammarParsingResult.AsField("end-field4")));
            GetNonTerminal("end-ConsStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("stanza-table").Transform(GrammarParsingResult.AsField("start-field4")));
            GetNonTerminal("start-ConsStanza-default").AddProduction(production);
            #endregion

            #region End Chapter/Stanza
            // Chapters outside stanzas fill field3 with the same terminals as ConsChapterStanza.
            // The two differ only in what may follow them (NoStanza chapters lead to ProsaFirst or
            // MetreFirst lines, Stanza chapters to Stanza lines) and in what may come before them.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            GetNonTerminal("end-ConsChapterNoStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            GetNonTerminal("end-ConsChapterNoStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            GetNonTerminal("start-ConsChapterNoStanza-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            GetNonTerminal("start-ConsChapterNoStanza-default").AddProduction(production);

            // Consolation book number, written to field2 in any of the three numeral styles.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            GetNonTerminal("end-ConsBook-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            GetNonTerminal("end-ConsBook-default").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            GetNonTerminal("end-ConsBook-default").AddProduction(production);

            // Start-side book number with the same three alternatives, written to start-field2.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            GetNonTerminal("start-ConsBook-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            GetNonTerminal("start-ConsBook-default").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            GetNonTerminal("start-ConsBook-default").AddProduction(production);

            // The book symbol is taken as matched from booksymbol-table, with no AsField, so
            // ConsBookSymbol-default sets no field and serves only as a prefix before a book
            // number.
            production = CreateProduction(fnGetElement("booksymbol-table"));
            GetNonTerminal("ConsBookSymbol-default").AddProduction(production);

            // Book numbers inside a tractate go to field3, one level below the tractate name in
            // field2, and accept all three numeral styles.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            GetNonTerminal("end-BookNumber-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            GetNonTerminal("end-BookNumber-default").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            GetNonTerminal("end-BookNumber-default").AddProduction(production);

            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            GetNonTerminal("start-BookNumber-default").AddProduction(production);

            production = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            GetNonTerminal("start-BookNumber-default").AddProduction(production);

            production = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            GetNonTerminal("start-BookNumber-default").AddProduction(production);
            #endregion

            #region Tractate Line Numbers
            // Major tractate line numbers: arabic only, written to field5, with field4 paired with
            // 0. They follow a book number or a preface, which supplies field3.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field4", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));

            if (production != null)
                GetNonTerminal("end-MajorTractateLineNumber-default").AddProduction(production);

            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field4", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null)
                GetNonTerminal("start-MajorTractateLineNumber-default").AddProduction(production);

            // Minor tractate line numbers pair both field3 and field4 with 0, because they follow
            // the tractate name directly with no book or preface between. Example: a tractate
            // name, then 12-15, gives start-field5 = 12 and end-field5 = 15, with both paired
            // fields at 0.
            production = CreateProduction(parseType, null, null, new[]
            {
                new KeyValuePair<string, int>("end-field3", 0),
                new KeyValuePair<string, int>("end-field4", 0)
            },
            fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));

            if (production != null)
                GetNonTerminal("end-MinorTractateLineNumber-default").AddProduction(production);

            production = CreateProduction(parseType, null, null, new[]
            {
                new KeyValuePair<string, int>("start-field3", 0),
                new KeyValuePair<string, int>("start-field4", 0)
            },
            fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));

            if (production != null)
                GetNonTerminal("start-MinorTractateLineNumber-default").AddProduction(production);
            #endregion

            #region Preface
            // Preface values share field3 with BookNumber, so a preface takes the place of a book
            // number before Major line numbers.
            production = CreateProduction(
                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field3")));
            GetNonTerminal("end-Preface-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field3")));
            GetNonTerminal("start-Preface-default").AddProduction(production);
            #endregion

            #region Tractate
            // Tractate names go to field2 and pair field1 with 1, the same value opus-table is
            // limited to, so a tractate name also fixes the work field.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("tractate-table").Transform(GrammarParsingResult.AsField("end-field2")));

            if (production != null)
                GetNonTerminal("end-Tractate-default").AddProduction(production);

            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("tractate-table").Transform(GrammarParsingResult.AsField("start-field2")));

            if (production != null)
                GetNonTerminal("start-Tractate-default").AddProduction(production);

            // Tractate numbers also fill field2 but accept only arabic and upper-roman. Unlike the
            // Tractate rule, they pair no field1 value.
            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));

            GetNonTerminal("end-TractateNumber-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));

            GetNonTerminal("end-TractateNumber-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));

            GetNonTerminal("start-TractateNumber-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));

            GetNonTerminal("start-TractateNumber-default").AddProduction(production);

            // Like the book symbol, the tractate symbol records no field and only leads into a
            // tractate number.
            production = CreateProduction(fnGetElement("tractatesymbol-table"));
            GetNonTerminal("TractateSymbol-default").AddProduction(production);
            #endregion

            #region Work
            // Both work tables write field1. Each goes into its own start- or end- non-terminal so
            // that Work-asc and Work-ending-asc can give each a different continuation.
            production = CreateProduction(
                fnGetElement("consphil-table").Transform(GrammarParsingResult.AsField("end-field1")));
            GetNonTerminal("end-Work-consolation").AddProduction(production);

            production = CreateProduction(
                fnGetElement("opus-table").Transform(GrammarParsingResult.AsField("end-field1")));
            GetNonTerminal("end-Work-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("consphil-table").Transform(GrammarParsingResult.AsField("start-field1")));
            GetNonTerminal("start-Work-consolation").AddProduction(production);

            production = CreateProduction(
                fnGetElement("opus-table").Transform(GrammarParsingResult.AsField("start-field1")));
            GetNonTerminal("start-Work-default").AddProduction(production);
            #endregion

            #region Separators
            // A list separator is ';' or ','. Each was built with optional whitespace before it
            // and required whitespace after it, because the trailing ws is not wrapped in
            // AsOptional. So "4.2; 5.1" and "4.2, 5.1" split a list, but a comma followed directly
            // by a digit cannot start a list entry.
            production = CreateProduction(
                    fnGetElement("semicolon-ws"));
            GetNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("comma-ws"));
            GetNonTerminal("list-separator").AddProduction(production);

            // Range separator: any character of the Unicode dash-punctuation category \p{Pd}, such
            // as hyphen-minus, en dash or em dash, with optional whitespace on both sides.
            production = CreateProduction(
                fnGetElement("dash"));
            GetNonTerminal("range-separator").AddProduction(production);

            // Close separator between a stanza and its chapter. Its optionalws alternative can
            // match nothing, so a stanza value and a chapter number may be written side by side
            // with no separator; comma, colon and period are also accepted.
            production = CreateProduction(fnGetElement("optionalws"));
            GetNonTerminal("X-YClose-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("comma-ws"));
            GetNonTerminal("X-YClose-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("colon"));
            GetNonTerminal("X-YClose-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("period"));
            GetNonTerminal("X-YClose-separator").AddProduction(production);

            // X-Y-separator joins two numeric levels, such as book and chapter. Unlike X-YClose it
            // must consume something: whitespace, a comma with whitespace, a colon or a period.
            production = CreateProduction(fnGetElement("ws"));
            GetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("comma-ws"));
            GetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("colon"));
            GetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("period"));
            GetNonTerminal("X-Y-separator").AddProduction(production);

            // Word separator after a table value such as a work or tractate name, or a symbol.
            // Only whitespace, or a comma followed by whitespace, is accepted.
            production = CreateProduction(fnGetElement("ws"));
            GetNonTerminal("X-YWord-separator").AddProduction(production);

            production = CreateProduction(fnGetElement("comma-ws"));
            GetNonTerminal("X-YWord-separator").AddProduction(production);
            #endregion

            #region Endings

            // Internal anchors restart a reference inside the current work. The consolation branch
            // restarts from a book symbol, and the internal-anchored rules below restart from a
            // tractate symbol.
            production = CreateProduction(
                fnGetElement("ConsBookSymbol-ending"));
            GetNonTerminal("consolation-internal-anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsBookSymbol-range"));
            GetNonTerminal("consolation-internal-anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("TractateSymbol-ending"));
            GetNonTerminal("internal-anchored-ending").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("TractateSymbol-range"));
            GetNonTerminal("internal-anchored-range").AddProduction(production);

            // external anchor endings 
            production = CreateProduction(
                fnGetElement("Tractate-ending"));
            // External anchors restart from an outer level that names its unit anew: a tractate
            // name, a tractate number or a work.
            GetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("TractateNumber-ending"));
            GetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-ending"));
            GetNonTerminal("external-anchored-ending").AddProduction(production);

            // external anchor ranges
            production = CreateProduction(
                fnGetElement("Tractate-range"));
            // Range forms of the external endings. external-anchored-range is also the whole body
            // of detect, parse-data-type and both level0 entry points.
            GetNonTerminal("external-anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("TractateNumber-range"));
            GetNonTerminal("external-anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-range"));
            GetNonTerminal("external-anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("consolation-internal-anchored-ending"));
            // consolation-anchored rules join book-symbol anchors with external ones, and the
            // anchored rules below join tractate-symbol anchors with external ones, so each branch
            // re-anchors through its own kind of symbol.
            GetNonTerminal("consolation-anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-ending"));
            GetNonTerminal("consolation-anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("consolation-internal-anchored-range"));
            GetNonTerminal("consolation-anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            GetNonTerminal("consolation-anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("internal-anchored-ending"));
            GetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-ending"));
            GetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("internal-anchored-range"));
            GetNonTerminal("anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            GetNonTerminal("anchored-range").AddProduction(production);

            #endregion

            #region next-MinorTractateLineNumber
            // <X> [..., <X>, ...]
            production = CreateProduction(
                fnGetElement("anchored-range"));
            // This pattern repeats for every level X below. next-X is a further list entry: a
            // fresh anchored range or another X-range. more-X continues after a start value with a
            // list, or with a range separator and an ending. X-asc is a start value followed
            // either by that continuation or by a separator and the next lower level's -asc. The
            // -ending rules mirror all of this with end- fields.
            GetNonTerminal("next-MinorTractateLineNumber").AddProduction(production);

            // [1, 2, ...]
            production = CreateProduction(
                fnGetElement("MinorTractateLineNumber-range"));
            // A list entry at the same level, such as 15 in the list 12, 15. It goes back into
            // MinorTractateLineNumber-range, so the entry may carry its own range or list.
            GetNonTerminal("next-MinorTractateLineNumber").AddProduction(production);
            #endregion

            #region more-MinorTractateLineNumber-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                // List continuation inside an ending, added only outside Strict parse type. In
                // Strict mode an ending holds one value and no list. The result of each further
                // entry passes through AsNext.
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-MinorTractateLineNumber").Transform(GrammarParsingResult.AsNext));
                GetNonTerminal("more-MinorTractateLineNumber-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Wrapped in AsOptional, so this alternative can also match no input and give
            // GrammarParsingResult.Empty(). In Strict mode it is the only alternative of
            // more-MinorTractateLineNumber-ending.
            GetNonTerminal("more-MinorTractateLineNumber-ending").AddProduction(production);
            #endregion

            #region MinorTractateLineNumber-default-ending
            // For double list of default ranges, we never allow <...> between to resolve conflict
            // 1.5.2.11
            production = CreateProduction(
                fnGetElement("more-MinorTractateLineNumber-ending").AsOptional(() => GrammarParsingResult.Empty()));
            // The continuation after an end value is optional, so an ending may stop right after
            // its number.
            GetNonTerminal("MinorTractateLineNumber-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("MinorTractateLineNumber-ending-cont"));
            // Pass-through layer. Line numbers have no lower level, so the default continuation
            // here is only the plain one; at higher levels this is the point where a separator and
            // a lower -ending-asc are added.
            GetNonTerminal("MinorTractateLineNumber-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-MinorTractateLineNumber-default"),
                fnGetElement("MinorTractateLineNumber-default-ending-cont"));
            // An ending at this level is the end line number (end-field5) followed by any
            // continuation. In 12-15, 18 the 15 is matched here, and, outside Strict, ", 18" is
            // matched by the continuation as a new list entry.
            GetNonTerminal("MinorTractateLineNumber-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("MinorTractateLineNumber-ending-asc"));
            // MinorTractateLineNumber-ending has only this alternative: there is no anchored
            // alternative and no higher-level prefix, unlike the Major ending.
            GetNonTerminal("MinorTractateLineNumber-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-MinorTractateLineNumber").Transform(GrammarParsingResult.AsNext));
                // List continuation after a start value, outside Strict only. "12, 15" takes 12 as
                // the start, then the list separator, then a whole new
                // next-MinorTractateLineNumber passed through AsNext.
                GetNonTerminal("more-MinorTractateLineNumber").AddProduction(production);
            }

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"));
            // A range may end in another anchored reference, so its end can name a different
            // tractate or work than its start.
            GetNonTerminal("more-MinorTractateLineNumber").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("MajorTractateLineNumber-ending"));
            // A minor line range may also end in a Major line ending, and that ending may restate
            // a book number before its line.
            GetNonTerminal("more-MinorTractateLineNumber").AddProduction(production);

            // 1.5.2.3, where: start-ConsLineNumberNoStanzaMetreFirst-default is 1.5.2
            // and end-ConsLineNumberNoStanzaMetreFirst-default is 1.5.3
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("MinorTractateLineNumber-ending"));
            // Plain line-to-line range: start 12, a dash, then end 15, which fills start-field5 =
            // 12 and end-field5 = 15.
            GetNonTerminal("more-MinorTractateLineNumber").AddProduction(production);

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("more-MinorTractateLineNumber").AsOptional(() => GrammarParsingResult.Empty()));
            // The continuation after a start line number is optional, so a single value with
            // nothing after it is a complete range.
            GetNonTerminal("MinorTractateLineNumber-cont").AddProduction(production);
            #endregion

            #region open-MinorTractateLineNumber-ending
            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("MinorTractateLineNumber-cont"));
            // Pass-through, as on the ending side. There is no lower level to descend into.
            GetNonTerminal("MinorTractateLineNumber-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-MinorTractateLineNumber-default"),
                fnGetElement("MinorTractateLineNumber-default-cont"));
            // A minor range is the start line number (start-field5) followed by its optional
            // continuation. It is reached from a tractate name through Tractate-default-cont, and
            // at top level through parse-level5.
            GetNonTerminal("MinorTractateLineNumber-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("MinorTractateLineNumber-asc"));
            GetNonTerminal("MinorTractateLineNumber-range").AddProduction(production);
            #endregion

            #region next-BookNumber
            // <Range>
            production = CreateProduction(
                fnGetElement("anchored-range"));
            // Further list entries at book level: a fresh anchored range or another
            // BookNumber-range.
            GetNonTerminal("next-BookNumber").AddProduction(production);

            // [Close]
            // [..., <X>, ...]
            production = CreateProduction(
                fnGetElement("BookNumber-range"));
            GetNonTerminal("next-BookNumber").AddProduction(production);
            #endregion

            #region more-BookNumber-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-BookNumber").Transform(GrammarParsingResult.AsNext));
                // Outside Strict, a list may follow the end book number of a range.
                GetNonTerminal("more-BookNumber-ending").AddProduction(production);
            }

            // Single Range: <Range>
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative, as at the other levels, so the ending continuation can match
            // nothing.
            GetNonTerminal("more-BookNumber-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-BookNumber-ending").AsOptional(() => GrammarParsingResult.Empty()));
            // The whole ending continuation is optional, so a range may end on the book number
            // alone.
            GetNonTerminal("BookNumber-ending-cont").AddProduction(production);

            production = CreateProduction(
               fnGetElement("BookNumber-ending-cont"));
            // Plain continuation. The next alternative adds descent from the end book into line
            // numbers.
            GetNonTerminal("BookNumber-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("MajorTractateLineNumber-ending-asc"));
            // After an end book number, a separator may lead into a Major line ending. For
            // example, "3.4" used as the end of a range fills end-field3 = 3 and end-field5 = 4.
            GetNonTerminal("BookNumber-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-BookNumber-default"),
                fnGetElement("BookNumber-default-ending-cont"));
            // Book ending: the end book number (end-field3), then its optional continuation or
            // descent.
            GetNonTerminal("BookNumber-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("BookNumber-ending-asc"));
            GetNonTerminal("BookNumber-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-BookNumber").Transform(GrammarParsingResult.AsNext));
                // List after a start book number, outside Strict only.
                GetNonTerminal("more-BookNumber").AddProduction(production);
            }

            // <Range>
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"));
            // A book range may end in another anchored reference.
            GetNonTerminal("more-BookNumber").AddProduction(production);

            // [start]
            // [..., <X>, ...]
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("BookNumber-ending"));
            // Book-to-book range: 2-3 gives start-field3 = 2 and end-field3 = 3.
            GetNonTerminal("more-BookNumber").AddProduction(production);

            // 1.2.3:4.5-6.7
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Preface-ending"));
            // A book range may end at a preface, which also writes end-field3.
            GetNonTerminal("more-BookNumber").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-BookNumber").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a lone book number is a complete range.
            GetNonTerminal("BookNumber-cont").AddProduction(production);

            production = CreateProduction(
               fnGetElement("BookNumber-cont"));
            GetNonTerminal("BookNumber-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("MajorTractateLineNumber-asc"));
            // Descent from a start book into Major line numbers. "2.7" gives start-field3 = 2,
            // then start-field5 = 7, with start-field4 paired with 0 by the Major rule.
            GetNonTerminal("BookNumber-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-BookNumber-default"),
                fnGetElement("BookNumber-default-cont"));
            // Book core: the start book number followed by its continuation or descent.
            GetNonTerminal("BookNumber-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(fnGetElement("BookNumber-asc"));
            // Book range. It is reached from a tractate through Tractate-default-cont, and at top
            // level through parse-level3.
            GetNonTerminal("BookNumber-range").AddProduction(production);
            #endregion

            #region next-MajorTractateLineNumber
            // <Range>
            production = CreateProduction(
                fnGetElement("anchored-range"));
            // List entries after Major line numbers. Because a Major range may start with a book
            // number, "2.7, 3.4" lists two book-qualified lines.
            GetNonTerminal("next-MajorTractateLineNumber").AddProduction(production);

            // [1, 2, ...]
            production = CreateProduction(
                fnGetElement("MajorTractateLineNumber-range"));
            GetNonTerminal("next-MajorTractateLineNumber").AddProduction(production);
            #endregion

            #region more-MajorTractateLineNumber-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-MajorTractateLineNumber").Transform(GrammarParsingResult.AsNext));
                // List after a Major end line, outside Strict only.
                GetNonTerminal("more-MajorTractateLineNumber-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative, so the ending continuation can match nothing.
            GetNonTerminal("more-MajorTractateLineNumber-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-MajorTractateLineNumber-ending").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional wrapper, so a Major ending may stop at its line number.
            GetNonTerminal("MajorTractateLineNumber-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("MajorTractateLineNumber-ending-cont"));
            GetNonTerminal("MajorTractateLineNumber-default-ending-cont").AddProduction(production);

            // 1.2.3-4.5
            production = CreateProduction(
                    fnGetElement("end-BookNumber-default"),
                    fnGetElement("X-Y-separator")
                    );
            GetNonTerminal("desc-from-MajorTractateLineNumber-ending").AddProduction(production);

            // 1.2.3-Preface
            production = CreateProduction(
                    fnGetElement("end-Preface-default"),
                    fnGetElement("X-YWord-separator")
                    );
            // The same for a preface: an ending may name a preface value and a word separator
            // before its end line.
            GetNonTerminal("desc-from-MajorTractateLineNumber-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-MajorTractateLineNumber-default"),
                fnGetElement("MajorTractateLineNumber-default-ending-cont"));
            // Core of a Major ending: the end line (end-field5, with end-field4 paired with 0)
            // plus its continuation.
            GetNonTerminal("MajorTractateLineNumber-ending-asc").AddProduction(production);

            // Anchor Points to Other Works
            production = CreateProduction(
                fnGetElement("anchored-ending"));
            // A Major ending may be a whole anchored reference instead of a line number.
            GetNonTerminal("MajorTractateLineNumber-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-MajorTractateLineNumber-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("MajorTractateLineNumber-ending-asc"));
            // Otherwise, the optional book or preface prefix, then the core. With no prefix, "7-9"
            // ends at end-field5 = 9.
            GetNonTerminal("MajorTractateLineNumber-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-MajorTractateLineNumber").Transform(GrammarParsingResult.AsNext));
                // List after a Major start line, outside Strict only.
                GetNonTerminal("more-MajorTractateLineNumber").AddProduction(production);
            }

            // <Range>
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"));
            // A Major range may end in an anchored reference.
            GetNonTerminal("more-MajorTractateLineNumber").AddProduction(production);

            // [4.2, 4.3]
            // [4.2-3]
            // [4.2-5]
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("MajorTractateLineNumber-ending"));
            // Line-to-line or line-to-book-line ranges, such as 2.7-9 or 2.7-3.4. The second form
            // uses the book prefix of the ending.
            GetNonTerminal("more-MajorTractateLineNumber").AddProduction(production);

            // [4.1-2]
            // where 4.2 as above is 1.5.2 and 4.3 as above is 1.5.3
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("MinorTractateLineNumber-ending"));
            // A Major range may also end in a Minor line ending, which takes no book prefix.
            GetNonTerminal("more-MajorTractateLineNumber").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-MajorTractateLineNumber").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a single Major line is a complete range.
            GetNonTerminal("MajorTractateLineNumber-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("MajorTractateLineNumber-cont"));
            // Pass-through. Major lines have no lower level to descend into.
            GetNonTerminal("MajorTractateLineNumber-default-cont").AddProduction(production);

            // 1.2.3-4.5
            // 1.2.3-Preface.4
            production = CreateProduction(
                fnGetElement("start-BookNumber-default"),
                fnGetElement("X-Y-separator"));
            // Start-side prefix: a book number and an X-Y-separator before the start line. "2.7"
            // at top level matches MajorTractateLineNumber-range with start-field3 = 2 and
            // start-field5 = 7.
            GetNonTerminal("desc-from-MajorTractateLineNumber").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Preface-default"),
                fnGetElement("X-YWord-separator"));
            // Or a preface value and a word separator before the start line.
            GetNonTerminal("desc-from-MajorTractateLineNumber").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-MajorTractateLineNumber-default"),
                fnGetElement("MajorTractateLineNumber-default-cont"));
            // Core of a Major range: the start line (start-field5) and its continuation. There is
            // no descent alternative.
            GetNonTerminal("MajorTractateLineNumber-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-MajorTractateLineNumber").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("MajorTractateLineNumber-asc"));
            // Used by parse-level5 and as a list entry. The prefix is optional, so a bare line
            // number matches here as well as in MinorTractateLineNumber-range.
            GetNonTerminal("MajorTractateLineNumber-range").AddProduction(production);
            #endregion

            #region next-Preface
            // <Range>
            production = CreateProduction(
                fnGetElement("anchored-range"));
            // List entries at preface level: an anchored range or another preface range.
            GetNonTerminal("next-Preface").AddProduction(production);

            // [4.2, 4.3]
            production = CreateProduction(
                fnGetElement("Preface-range"));
            GetNonTerminal("next-Preface").AddProduction(production);
            #endregion
 
            #region more-Preface-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Preface").Transform(GrammarParsingResult.AsNext));
                // List after an end preface, outside Strict only.
                GetNonTerminal("more-Preface-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the preface ending continuation.
            GetNonTerminal("more-Preface-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Preface-ending").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a preface ending may stop at the preface value.
            GetNonTerminal("Preface-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("Preface-ending-cont"));
            GetNonTerminal("Preface-default-ending-cont").AddProduction(production);

            // Preface.4.5
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("MajorTractateLineNumber-ending-asc"));
            // After an end preface, a word separator may lead into a Major line ending. A word
            // separator is used here because the preface comes from a table.
            GetNonTerminal("Preface-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Preface-default"),
                fnGetElement("Preface-default-ending-cont"));
            // Preface ending: the end preface (end-field3) followed by its continuation.
            GetNonTerminal("Preface-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Preface-ending-asc"));
            GetNonTerminal("Preface-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Preface").Transform(GrammarParsingResult.AsNext));
                // List after a start preface, outside Strict only.
                GetNonTerminal("more-Preface").AddProduction(production);
            }

            // <Range>
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"));
            // A preface range may end in an anchored reference.
            GetNonTerminal("more-Preface").AddProduction(production);

            // [Close]
            // [..., <X>, ...]
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("BookNumber-ending"));
            // A preface range may end in a book number ending, which also writes end-field3.
            GetNonTerminal("more-Preface").AddProduction(production);

            // [Preface]
            // [Preface.5]
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Preface-ending"));
            // Preface to preface, or to a preface followed by a line.
            GetNonTerminal("more-Preface").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-Preface").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a lone preface is a complete range.
            GetNonTerminal("Preface-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("Preface-cont"));
            GetNonTerminal("Preface-default-cont").AddProduction(production);

            // Preface.4.5
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("MajorTractateLineNumber-asc"));
            // Descent from a start preface into Major line numbers.
            GetNonTerminal("Preface-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Preface-default"),
                fnGetElement("Preface-default-cont"));
            // Core of a preface range: the start preface (start-field3) and its continuation or
            // descent.
            GetNonTerminal("Preface-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(fnGetElement("Preface-asc"));
            // Reached from a tractate through Tractate-default-cont, and at top level through
            // parse-level3.
            GetNonTerminal("Preface-range").AddProduction(production);
            #endregion
 
            #region next-Tractate
            // <Range>
            production = CreateProduction(
                fnGetElement("anchored-range"));
            // next-Tractate has only the anchored-range alternative, so a further list entry after
            // a tractate must name its own anchor.
            GetNonTerminal("next-Tractate").AddProduction(production);
            #endregion

            #region more-Tractate-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));
                // List after an end tractate name, outside Strict only.
                GetNonTerminal("more-Tractate-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the tractate ending continuation.
            GetNonTerminal("more-Tractate-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Tractate-ending").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a tractate ending may stop at its name.
            GetNonTerminal("Tractate-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("Tractate-ending-cont"));
            GetNonTerminal("Tractate-default-ending-cont").AddProduction(production);

            // 1.2.3,4.5
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("MinorTractateLineNumber-ending-asc"));
            // After an end tractate name, the ending may go on to minor line numbers, a book
            // number or a preface, each after a word separator.
            GetNonTerminal("Tractate-default-ending-cont").AddProduction(production);


            // 1.2.3,4.5
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("BookNumber-ending-asc"));
            GetNonTerminal("Tractate-default-ending-cont").AddProduction(production);

            // 1.2.3,4.5
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Preface-ending-asc"));
            GetNonTerminal("Tractate-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Tractate-default"),
                fnGetElement("Tractate-default-ending-cont"));
            // Tractate ending: end-field2 from tractate-table, with end-field1 paired with 1,
            // followed by its continuation.
            GetNonTerminal("Tractate-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Tractate-ending-asc"));
            GetNonTerminal("Tractate-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));
                // List after a start tractate, outside Strict only.
                GetNonTerminal("more-Tractate").AddProduction(production);
            }

            // 1.2.3,4.5
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"));
            // The only range form at this level: a tractate range must end in an anchored
            // reference, such as another tractate name with its own book and line.
            GetNonTerminal("more-Tractate").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-Tractate").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a lone tractate name is a complete range.
            GetNonTerminal("Tractate-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("Tractate-cont"));
            GetNonTerminal("Tractate-default-cont").AddProduction(production);

            // 1.2.3,4.5
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("MinorTractateLineNumber-asc"));
            // Descents from a start tractate go straight to minor line numbers, or to a book
            // number or a preface, each after a word separator.
            GetNonTerminal("Tractate-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("BookNumber-asc"));
            GetNonTerminal("Tractate-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Preface-asc"));
            GetNonTerminal("Tractate-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Tractate-default"),
                fnGetElement("Tractate-default-cont"));
            // Core of a tractate range: start-field2 from the table, with start-field1 paired with
            // 1, followed by its continuation or descent.
            GetNonTerminal("Tractate-asc").AddProduction(production);
            
            // Single Range: <Range>
            production = CreateProduction(fnGetElement("Tractate-asc"));
            // Tractate-range is part of external-anchored-range, so it is reachable from every
            // top-level entry.
            GetNonTerminal("Tractate-range").AddProduction(production);
            #endregion

            #region next-ConsLineNumberStanza
            // <Range>
            production = CreateProduction(
                fnGetElement("consolation-anchored-range"));
            // From here on the consolation levels use consolation-anchored rules for list entries,
            // which allow a book symbol as the anchor.
            GetNonTerminal("next-ConsLineNumberStanza").AddProduction(production);

            // [Close]
            // [..., <X>, ...]
            production = CreateProduction(
                fnGetElement("ConsLineNumberStanza-range"));
            GetNonTerminal("next-ConsLineNumberStanza").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsLineNumberStanza").Transform(GrammarParsingResult.AsNext));
                // List after an end stanza line, outside Strict only.
                GetNonTerminal("more-ConsLineNumberStanza-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the stanza line ending continuation.
            GetNonTerminal("more-ConsLineNumberStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-ConsLineNumberStanza-ending").AsOptional(() => GrammarParsingResult.Empty()));
            GetNonTerminal("ConsLineNumberStanza-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsLineNumberStanza-ending-cont"));
            GetNonTerminal("ConsLineNumberStanza-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsChapterStanza-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("end-ConsChapterStanza-default"),
                fnGetElement("X-Y-separator"));
            GetNonTerminal("desc-from-ConsLineNumberStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsLineNumberStanza-default"),
                fnGetElement("ConsLineNumberStanza-default-ending-cont"));
            // Core of the ending: the end line (end-field5) and its continuation.
            GetNonTerminal("ConsLineNumberStanza-ending-asc").AddProduction(production);

            // Anchor Points to Other Works
            production = CreateProduction(
                fnGetElement("anchored-ending"));
            // This alternative, like the matching ones in the other consolation endings, uses
            // anchored-ending. The internal branch of anchored-ending is TractateSymbol-ending,
            // not the book-symbol branch of consolation-anchored-ending.
            GetNonTerminal("ConsLineNumberStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsLineNumberStanza-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("ConsLineNumberStanza-ending-asc"));
            // Otherwise, the optional higher-level prefix, then the core.
            GetNonTerminal("ConsLineNumberStanza-ending").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsLineNumberStanza").Transform(GrammarParsingResult.AsNext));
                // List after a start stanza line, outside Strict only.
                GetNonTerminal("more-ConsLineNumberStanza").AddProduction(production);
            }

            // <Range>
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("consolation-anchored-ending"));
            // A stanza line range may end in a consolation-anchored reference.
            GetNonTerminal("more-ConsLineNumberStanza").AddProduction(production);

            // [2.4-4.2]
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberNoStanzaProsaFirst-ending"));
            // It may also end in a line of either NoStanza kind; that end then pairs end-field4
            // with 3 or 1 instead of taking a stanza value.
            GetNonTerminal("more-ConsLineNumberStanza").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberNoStanzaMetreFirst-ending"));
            GetNonTerminal("more-ConsLineNumberStanza").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberStanza-ending"));
            // Or it may end in another stanza line ending.
            GetNonTerminal("more-ConsLineNumberStanza").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-ConsLineNumberStanza").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a single stanza line is a complete range.
            GetNonTerminal("ConsLineNumberStanza-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsLineNumberStanza-cont"));
            GetNonTerminal("ConsLineNumberStanza-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsChapterStanza").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("start-ConsChapterStanza-default"),
                fnGetElement("X-Y-separator"));
            // Start-side prefix: an optional book and stanza, then the start chapter and an
            // X-Y-separator before the start line.
            GetNonTerminal("desc-from-ConsLineNumberStanza").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsLineNumberStanza-default"),
                fnGetElement("ConsLineNumberStanza-default-cont"));
            // Core: the start line (start-field5) and its continuation. There is no lower level.
            GetNonTerminal("ConsLineNumberStanza-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(
                fnGetElement("desc-from-ConsLineNumberStanza").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("ConsLineNumberStanza-asc"));
            // Used by parse-consolation-level5. The whole book, stanza and chapter prefix is
            // optional, so a bare line number matches too.
            GetNonTerminal("ConsLineNumberStanza-range").AddProduction(production);
            #endregion

            #region more-ConsChapterStanza-ending
            // 1.2
            // [..., <X>, ...]
            production = CreateProduction(
                fnGetElement("consolation-anchored-range"));
            // List entries at the chapter-in-stanza level: a consolation-anchored range or another
            // chapter range.
            GetNonTerminal("next-ConsChapterStanza").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsChapterStanza-range"));
            GetNonTerminal("next-ConsChapterStanza").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsChapterStanza").Transform(GrammarParsingResult.AsNext));
                // List after an end chapter, outside Strict only.
                GetNonTerminal("more-ConsChapterStanza-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the chapter ending continuation.
            GetNonTerminal("more-ConsChapterStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-ConsChapterStanza-ending").AsOptional(() => GrammarParsingResult.Empty()));
            GetNonTerminal("ConsChapterStanza-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsChapterStanza-ending-cont"));
            GetNonTerminal("ConsChapterStanza-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsLineNumberStanza-ending-asc"));
            // After an end chapter, an X-Y-separator may lead into a stanza line ending.
            GetNonTerminal("ConsChapterStanza-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsStanza-default"),
                fnGetElement("X-YClose-separator"));
            // Short prefix for a chapter ending: only a stanza value and a close separator.
            GetNonTerminal("desc-some-from-ConsChapterStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsStanza-ending"),
                fnGetElement("end-ConsStanza-default"),
                fnGetElement("X-YClose-separator"));
            // Full prefix: a book and separator (desc-from-ConsStanza-ending), the stanza value
            // and a close separator. It is required before ConsChapterStanza-ending-asc below.
            GetNonTerminal("desc-all-from-ConsChapterStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsStanza-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("end-ConsStanza-default"),
                fnGetElement("X-YClose-separator"));
            // Prefix used by line endings, where the book part is optional. See
            // desc-from-ConsLineNumberStanza-ending.
            GetNonTerminal("desc-from-ConsChapterStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsChapterStanza-default"),
                fnGetElement("ConsChapterStanza-default-ending-cont"));
            // Core of the chapter ending: the end chapter (end-field3) followed by its
            // continuation or descent.
            GetNonTerminal("ConsChapterStanza-ending-asc").AddProduction(production);

            // Anchor Points to Other Works
            production = CreateProduction(
                fnGetElement("anchored-ending"));
            GetNonTerminal("ConsChapterStanza-ending").AddProduction(production);

            // 4.2.M.4.1, 4.2.M.4.1.3, 4.2.M.4.1.3.4
            production = CreateProduction(
                fnGetElement("desc-some-from-ConsChapterStanza-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("end-ConsChapterStanza-default"),
                fnGetElement("more-ConsChapterStanza-ending").AsOptional(() => GrammarParsingResult.Empty()));
            // Ending with an optional stanza prefix, the end chapter and an optional list
            // continuation, but without descent to lines.
            GetNonTerminal("ConsChapterStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-all-from-ConsChapterStanza-ending"),
                fnGetElement("ConsChapterStanza-ending-asc"));
            // Ending with the full book and stanza prefix, which does allow descent to lines
            // through ConsChapterStanza-ending-asc.
            GetNonTerminal("ConsChapterStanza-ending").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsChapterStanza").Transform(GrammarParsingResult.AsNext));
                // List after a start chapter, outside Strict only.
                GetNonTerminal("more-ConsChapterStanza").AddProduction(production);
            }

            // <Range>
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("consolation-anchored-ending"));
            // A chapter range may end in a consolation-anchored reference.
            GetNonTerminal("more-ConsChapterStanza").AddProduction(production);

            // [4.1]
            // [4.1,7,4.5,7]
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsChapterStanza-ending"));
            // Chapter to chapter within stanzas.
            GetNonTerminal("more-ConsChapterStanza").AddProduction(production);

            // [1.2,1.4]
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsChapterNoStanza-ending"));
            // Or to a chapter outside stanzas; more-ConsChapterNoStanza allows the reverse.
            GetNonTerminal("more-ConsChapterStanza").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-ConsChapterStanza").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a single chapter is a complete range.
            GetNonTerminal("ConsChapterStanza-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsChapterStanza-cont"));
            GetNonTerminal("ConsChapterStanza-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsLineNumberStanza-asc"));
            // Descent from a start chapter into stanza line numbers.
            GetNonTerminal("ConsChapterStanza-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsStanza-default"),
                fnGetElement("X-YClose-separator"));
            // Start-side short prefix: a stanza value and a close separator.
            GetNonTerminal("desc-some-from-ConsChapterStanza").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsStanza"),
                fnGetElement("start-ConsStanza-default"),
                fnGetElement("X-YClose-separator"));
            // Start-side full prefix: a book, a separator, a stanza and a close separator.
            GetNonTerminal("desc-all-from-ConsChapterStanza").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsStanza").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("start-ConsStanza-default"),
                fnGetElement("X-YClose-separator"));
            // Start-side prefix used by line ranges, with an optional book part.
            GetNonTerminal("desc-from-ConsChapterStanza").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsChapterStanza-default"),
                fnGetElement("ConsChapterStanza-default-cont"));
            // Core: the start chapter (start-field3) followed by its continuation or descent.
            GetNonTerminal("ConsChapterStanza-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(
                fnGetElement("desc-some-from-ConsChapterStanza").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("start-ConsChapterStanza-default"),
                fnGetElement("more-ConsChapterStanza").AsOptional(() => GrammarParsingResult.Empty()));
            // Range with only an optional stanza prefix: the start chapter, then an optional
            // more-ConsChapterStanza. Descent to lines needs the alternative below.
            GetNonTerminal("ConsChapterStanza-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-all-from-ConsChapterStanza"),
                fnGetElement("ConsChapterStanza-asc"));
            // Range with the full prefix (book, separator, stanza, close separator), which allows
            // descent through ConsChapterStanza-asc. Both alternatives feed
            // parse-consolation-level3.
            GetNonTerminal("ConsChapterStanza-range").AddProduction(production);

            #endregion

            #region more-ConsStanza-ending
            // close 
            production = CreateProduction(
                fnGetElement("consolation-anchored-range"));
            // List entries at the stanza level: a consolation-anchored range or another stanza
            // range.
            GetNonTerminal("next-ConsStanza").AddProduction(production);

            // [..., <X>, ...]
            production = CreateProduction(
                fnGetElement("ConsStanza-range"));
            GetNonTerminal("next-ConsStanza").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsStanza").Transform(GrammarParsingResult.AsNext));
                // List after an end stanza, outside Strict only.
                GetNonTerminal("more-ConsStanza-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the stanza ending continuation.
            GetNonTerminal("more-ConsStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-ConsStanza-ending").AsOptional(() => GrammarParsingResult.Empty()));
            GetNonTerminal("ConsStanza-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsStanza-ending-cont"));
            GetNonTerminal("ConsStanza-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YClose-separator"),
                fnGetElement("ConsChapterStanza-ending-asc"));
            // After an end stanza, a close separator, which may be empty, leads into a chapter
            // ending.
            GetNonTerminal("ConsStanza-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsBook-default"),
                fnGetElement("X-Y-separator"));
            // Book prefix for a stanza ending: the end book number (end-field2) and an
            // X-Y-separator.
            GetNonTerminal("desc-from-ConsStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsStanza-default"),
                fnGetElement("ConsStanza-default-ending-cont"));
            // Core of the stanza ending: the end stanza (end-field4) followed by its continuation
            // or descent.
            GetNonTerminal("ConsStanza-ending-asc").AddProduction(production);

            // Anchor Points to Other Works
            production = CreateProduction(
                fnGetElement("anchored-ending"));
            GetNonTerminal("ConsStanza-ending").AddProduction(production);

            // 4.2.M.4.1, 4.2.M.4.1.3, 4.2.M.4.1.3.4
            production = CreateProduction(
                fnGetElement("end-ConsStanza-default"),
                fnGetElement("more-ConsStanza-ending").AsOptional(() => GrammarParsingResult.Empty()));
            // Ending without a book prefix: the end stanza and an optional list continuation, with
            // no descent.
            GetNonTerminal("ConsStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsStanza-ending"),
                fnGetElement("ConsStanza-ending-asc"));
            // Ending with a book prefix, which allows descent into the chapter.
            GetNonTerminal("ConsStanza-ending").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsStanza").Transform(GrammarParsingResult.AsNext));
                // List after a start stanza, outside Strict only.
                GetNonTerminal("more-ConsStanza").AddProduction(production);
            }

            // U1.3-U4
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("consolation-anchored-ending"));
            // A stanza range may end in a consolation-anchored reference.
            GetNonTerminal("more-ConsStanza").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsStanza-ending"));
            // Or it may end in another stanza ending.
            GetNonTerminal("more-ConsStanza").AddProduction(production);

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("more-ConsStanza").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a lone stanza is a complete range.
            GetNonTerminal("ConsStanza-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsStanza-cont"));
            GetNonTerminal("ConsStanza-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YClose-separator"),
                fnGetElement("ConsChapterStanza-asc"));
            // Descent from a start stanza into a chapter, through the close separator.
            GetNonTerminal("ConsStanza-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsBook-default"),
                fnGetElement("X-Y-separator"));
            // Book prefix on the start side: the start book (start-field2) and an X-Y-separator.
            GetNonTerminal("desc-from-ConsStanza").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsStanza-default"),
                fnGetElement("ConsStanza-default-cont"));
            // Core: the start stanza (start-field4) followed by its continuation or descent.
            GetNonTerminal("ConsStanza-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(
                fnGetElement("start-ConsStanza-default"),
                fnGetElement("more-ConsStanza").AsOptional(() => GrammarParsingResult.Empty()));
            // Range without a book prefix. It cannot descend below the stanza.
            GetNonTerminal("ConsStanza-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsStanza"),
                fnGetElement("ConsStanza-asc"));
            // Range with a book prefix, which descends through ConsStanza-asc. A book 4, then a
            // stanza value, then chapter 1 gives start-field2 = 4, start-field4 from the table and
            // start-field3 = 1.
            GetNonTerminal("ConsStanza-range").AddProduction(production);
            #endregion

            #region next-ConsLineNumberNoStanzaProsaFirst
            // 4.2.M.4.1-1.3-4
            production = CreateProduction(
                fnGetElement("consolation-anchored-range"));
            // The ProsaFirst and MetreFirst sections below have the same rule shapes under
            // different names. Only the field4 constants set near the top of the method tell them
            // apart.
            GetNonTerminal("next-ConsLineNumberNoStanzaProsaFirst").AddProduction(production);

            // 4.2.M.4.1-4
            production = CreateProduction(
                fnGetElement("ConsLineNumberNoStanzaProsaFirst-range"));
            GetNonTerminal("next-ConsLineNumberNoStanzaProsaFirst").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsLineNumberNoStanzaProsaFirst").Transform(GrammarParsingResult.AsNext));
                // List after an end prose-first line, outside Strict only.
                GetNonTerminal("more-ConsLineNumberNoStanzaProsaFirst-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the prose-first ending continuation.
            GetNonTerminal("more-ConsLineNumberNoStanzaProsaFirst-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-ConsLineNumberNoStanzaProsaFirst-ending").AsOptional(() => GrammarParsingResult.Empty()));
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsLineNumberNoStanzaProsaFirst-ending-cont"));
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsChapterNoStanza-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("end-ConsChapterNoStanza-default"),
                fnGetElement("X-Y-separator"));
            // End-side prefix: an optional book, then the end chapter (end-field3) and a separator
            // before the end line.
            GetNonTerminal("desc-from-ConsLineNumberNoStanzaProsaFirst-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsLineNumberNoStanzaProsaFirst-default"),
                fnGetElement("ConsLineNumberNoStanzaProsaFirst-default-ending-cont"));
            // Core: the end line (end-field5, with end-field4 paired with 3) and its continuation.
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("anchored-ending"));
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsLineNumberNoStanzaProsaFirst-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("ConsLineNumberNoStanzaProsaFirst-ending-asc"));
            // Otherwise, the optional chapter prefix, then the core.
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-ending").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsLineNumberNoStanzaProsaFirst").Transform(GrammarParsingResult.AsNext));
                // List after a start prose-first line, outside Strict only.
                GetNonTerminal("more-ConsLineNumberNoStanzaProsaFirst").AddProduction(production);
            }

            // H2.3-H3
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("consolation-anchored-ending"));
            // A prose-first line range may end in a consolation-anchored reference.
            GetNonTerminal("more-ConsLineNumberNoStanzaProsaFirst").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberNoStanzaProsaFirst-ending"));
            // It may also end in a line of any of the three consolation line kinds.
            GetNonTerminal("more-ConsLineNumberNoStanzaProsaFirst").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberNoStanzaMetreFirst-ending"));
            GetNonTerminal("more-ConsLineNumberNoStanzaProsaFirst").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberStanza-ending"));
            GetNonTerminal("more-ConsLineNumberNoStanzaProsaFirst").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-ConsLineNumberNoStanzaProsaFirst").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a single line is a complete range.
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsLineNumberNoStanzaProsaFirst-cont"));
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsChapterNoStanza").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("start-ConsChapterNoStanza-default"),
                fnGetElement("X-Y-separator"));
            // Start-side prefix: an optional book, then the start chapter and a separator.
            GetNonTerminal("desc-from-ConsLineNumberNoStanzaProsaFirst").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsLineNumberNoStanzaProsaFirst-default"),
                fnGetElement("ConsLineNumberNoStanzaProsaFirst-default-cont"));
            // Core: the start line (start-field5, with start-field4 paired with 3) and its
            // continuation.
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(
                fnGetElement("desc-from-ConsLineNumberNoStanzaProsaFirst").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("ConsLineNumberNoStanzaProsaFirst-asc"));
            // Used by parse-consolation-level5. The chapter prefix is optional.
            GetNonTerminal("ConsLineNumberNoStanzaProsaFirst-range").AddProduction(production);
            #endregion

            #region next-ConsLineNumberNoStanzaMetreFirst
            // 4.2.M.4.1-1.3-4
            production = CreateProduction(
                fnGetElement("consolation-anchored-range"));
            // Mirror of the ProsaFirst section under MetreFirst names. The line numbers here pair
            // field4 with 1.
            GetNonTerminal("next-ConsLineNumberNoStanzaMetreFirst").AddProduction(production);

            // 4.2.M.4.1-4
            production = CreateProduction(
                fnGetElement("ConsLineNumberNoStanzaMetreFirst-range"));
            GetNonTerminal("next-ConsLineNumberNoStanzaMetreFirst").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsLineNumberNoStanzaMetreFirst").Transform(GrammarParsingResult.AsNext));
                // List after an end metre-first line, outside Strict only.
                GetNonTerminal("more-ConsLineNumberNoStanzaMetreFirst-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the metre-first ending continuation.
            GetNonTerminal("more-ConsLineNumberNoStanzaMetreFirst-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-ConsLineNumberNoStanzaMetreFirst-ending").AsOptional(() => GrammarParsingResult.Empty()));
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsLineNumberNoStanzaMetreFirst-ending-cont"));
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsChapterNoStanza-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("end-ConsChapterNoStanza-default"),
                fnGetElement("X-Y-separator"));
            // End-side prefix: an optional book, then the end chapter and a separator.
            GetNonTerminal("desc-from-ConsLineNumberNoStanzaMetreFirst-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsLineNumberNoStanzaMetreFirst-default"),
                fnGetElement("ConsLineNumberNoStanzaMetreFirst-default-ending-cont"));
            // Core: the end line (end-field5, with end-field4 paired with 1) and its continuation.
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("anchored-ending"));
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsLineNumberNoStanzaMetreFirst-ending").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("ConsLineNumberNoStanzaMetreFirst-ending-asc"));
            // Optional chapter prefix, then the core.
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-ending").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsLineNumberNoStanzaMetreFirst").Transform(GrammarParsingResult.AsNext));
                // List after a start metre-first line, outside Strict only.
                GetNonTerminal("more-ConsLineNumberNoStanzaMetreFirst").AddProduction(production);
            }

            // H2.3-H3
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("consolation-anchored-ending"));
            GetNonTerminal("more-ConsLineNumberNoStanzaMetreFirst").AddProduction(production);

            // A metre-first range may end in a prose-first line, a metre-first line or a stanza
            // line.
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberNoStanzaProsaFirst-ending"));
            GetNonTerminal("more-ConsLineNumberNoStanzaMetreFirst").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberNoStanzaMetreFirst-ending"));
            GetNonTerminal("more-ConsLineNumberNoStanzaMetreFirst").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsLineNumberStanza-ending"));
            GetNonTerminal("more-ConsLineNumberNoStanzaMetreFirst").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-ConsLineNumberNoStanzaMetreFirst").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a single line is a complete range.
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsLineNumberNoStanzaMetreFirst-cont"));
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsChapterNoStanza").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("start-ConsChapterNoStanza-default"),
                fnGetElement("X-Y-separator"));
            // Start-side prefix: an optional book, then the start chapter and a separator.
            GetNonTerminal("desc-from-ConsLineNumberNoStanzaMetreFirst").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsLineNumberNoStanzaMetreFirst-default"),
                fnGetElement("ConsLineNumberNoStanzaMetreFirst-default-cont"));
            // Core: the start line (start-field5, with start-field4 paired with 1) and its
            // continuation.
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(
                fnGetElement("desc-from-ConsLineNumberNoStanzaMetreFirst").AsOptional(() => GrammarParsingResult.Empty()),
                fnGetElement("ConsLineNumberNoStanzaMetreFirst-asc"));
            // Used by parse-consolation-level5, next to the prose-first and stanza line ranges.
            GetNonTerminal("ConsLineNumberNoStanzaMetreFirst-range").AddProduction(production);
            #endregion

            #region next-ConsChapterNoStanza
            // 4.2.M.4.1-1.3-4
            production = CreateProduction(
                fnGetElement("consolation-anchored-range"));
            // List entries for chapters outside stanzas: a consolation-anchored range or another
            // chapter range.
            GetNonTerminal("next-ConsChapterNoStanza").AddProduction(production);

            // 4.2.M.4.1-4
            production = CreateProduction(
                fnGetElement("ConsChapterNoStanza-range"));
            GetNonTerminal("next-ConsChapterNoStanza").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsChapterNoStanza").Transform(GrammarParsingResult.AsNext));
                // List after an end chapter, outside Strict only.
                GetNonTerminal("more-ConsChapterNoStanza-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the chapter ending continuation.
            GetNonTerminal("more-ConsChapterNoStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-ConsChapterNoStanza-ending").AsOptional(() => GrammarParsingResult.Empty()));
            GetNonTerminal("ConsChapterNoStanza-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsChapterNoStanza-ending-cont"));
            GetNonTerminal("ConsChapterNoStanza-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsLineNumberNoStanzaProsaFirst-ending-asc"));
            // After an end chapter outside stanzas, descent goes to a line of either NoStanza
            // kind.
            GetNonTerminal("ConsChapterNoStanza-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsLineNumberNoStanzaMetreFirst-ending-asc"));
            GetNonTerminal("ConsChapterNoStanza-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsBook-default"),
                fnGetElement("X-Y-separator"));
            // Book prefix for the ending: the end book (end-field2) and an X-Y-separator.
            GetNonTerminal("desc-from-ConsChapterNoStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsChapterNoStanza-default"),
                fnGetElement("ConsChapterNoStanza-default-ending-cont"));
            // Core: the end chapter (end-field3) and its continuation or descent.
            GetNonTerminal("ConsChapterNoStanza-ending-asc").AddProduction(production);

            // Anchor Points to Other Works
            production = CreateProduction(
                fnGetElement("anchored-ending"));
            GetNonTerminal("ConsChapterNoStanza-ending").AddProduction(production);

            // 4.2.M.4.1:1.3:4, 4.2.M.4.1.3.4
            production = CreateProduction(
                fnGetElement("end-ConsChapterNoStanza-default"),
                fnGetElement("more-ConsChapterNoStanza-ending").AsOptional(() => GrammarParsingResult.Empty()));
            // Ending without a book prefix: the end chapter and an optional list continuation,
            // with no descent.
            GetNonTerminal("ConsChapterNoStanza-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsChapterNoStanza-ending"),
                fnGetElement("ConsChapterNoStanza-ending-asc"));
            // Ending with a book prefix, which allows descent to lines.
            GetNonTerminal("ConsChapterNoStanza-ending").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsChapterNoStanza").Transform(GrammarParsingResult.AsNext));
                // List after a start chapter, outside Strict only.
                GetNonTerminal("more-ConsChapterNoStanza").AddProduction(production);
            }

            // H2.3-H3
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("consolation-anchored-ending"));
            // A chapter range may end in a consolation-anchored reference.
            GetNonTerminal("more-ConsChapterNoStanza").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsChapterStanza-ending"));
            // A chapter range outside stanzas may end in a chapter inside a stanza.
            GetNonTerminal("more-ConsChapterNoStanza").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsChapterNoStanza-ending"));
            // Or it may end in another chapter outside stanzas.
            GetNonTerminal("more-ConsChapterNoStanza").AddProduction(production);

            production = CreateProduction(
                    fnGetElement("more-ConsChapterNoStanza").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a single chapter is a complete range.
            GetNonTerminal("ConsChapterNoStanza-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsChapterNoStanza-cont"));
            GetNonTerminal("ConsChapterNoStanza-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsLineNumberNoStanzaProsaFirst-asc"));
            // Descent from a start chapter into either NoStanza line kind.
            GetNonTerminal("ConsChapterNoStanza-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsLineNumberNoStanzaMetreFirst-asc"));
            GetNonTerminal("ConsChapterNoStanza-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsBook-default"),
                fnGetElement("X-Y-separator"));
            // Book prefix on the start side.
            GetNonTerminal("desc-from-ConsChapterNoStanza").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsChapterNoStanza-default"),
                fnGetElement("ConsChapterNoStanza-default-cont"));
            // Core: the start chapter (start-field3) and its continuation or descent.
            GetNonTerminal("ConsChapterNoStanza-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(
                fnGetElement("start-ConsChapterNoStanza-default"),
                fnGetElement("more-ConsChapterNoStanza").AsOptional(() => GrammarParsingResult.Empty()));
            // Range without a book prefix, with no descent.
            GetNonTerminal("ConsChapterNoStanza-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-ConsChapterNoStanza"),
                fnGetElement("ConsChapterNoStanza-asc"));
            // Range with a book prefix, which allows descent. Both alternatives feed
            // parse-consolation-level3.
            GetNonTerminal("ConsChapterNoStanza-range").AddProduction(production);
            #endregion

            #region more-ConsBook-ending
            // 1.2.3-5.6
            production = CreateProduction(
                fnGetElement("consolation-anchored-range"));
            // List entries at the consolation book level: a consolation-anchored range or another
            // book range.
            GetNonTerminal("next-ConsBook").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsBook-range"));
            GetNonTerminal("next-ConsBook").AddProduction(production);

            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsBook").Transform(GrammarParsingResult.AsNext));
                // List after an end book, outside Strict only.
                GetNonTerminal("more-ConsBook-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the book ending continuation.
            GetNonTerminal("more-ConsBook-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-ConsBook-ending").AsOptional(() => GrammarParsingResult.Empty()));
            GetNonTerminal("ConsBook-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsBook-ending-cont"));
            GetNonTerminal("ConsBook-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsStanza-ending-asc"));
            // After an end book, an X-Y-separator leads to either a stanza ending or a
            // chapter-without-stanza ending, the two consolation sub-hierarchies.
            GetNonTerminal("ConsBook-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsChapterNoStanza-ending-asc"));
            GetNonTerminal("ConsBook-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-ConsBook-default"),
                fnGetElement("ConsBook-default-ending-cont"));
            // Core: the end book (end-field2) and its continuation or descent.
            GetNonTerminal("ConsBook-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("ConsBook-ending-asc"));
            // ConsBook-ending has no anchored alternative of its own. Anchored ends come in
            // through more-ConsBook.
            GetNonTerminal("ConsBook-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ConsBook").Transform(GrammarParsingResult.AsNext));
                // List after a start book, outside Strict only.
                GetNonTerminal("more-ConsBook").AddProduction(production);
            }

            // <Range>
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("consolation-anchored-ending"));
            // A book range may end in a consolation-anchored reference.
            GetNonTerminal("more-ConsBook").AddProduction(production);

            // [2.4-3.2]
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("ConsBook-ending"));
            // Book to book: 2-3 gives start-field2 = 2 and end-field2 = 3.
            GetNonTerminal("more-ConsBook").AddProduction(production);

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("more-ConsBook").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a lone book number is a complete range.
            GetNonTerminal("ConsBook-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("ConsBook-cont"));
            GetNonTerminal("ConsBook-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsStanza-asc"));
            // Descent from a start book into stanzas, or into chapters outside stanzas.
            GetNonTerminal("ConsBook-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("ConsChapterNoStanza-asc"));
            GetNonTerminal("ConsBook-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-ConsBook-default"),
                fnGetElement("ConsBook-default-cont"));
            // Core: the start book (start-field2) followed by its continuation or descent.
            GetNonTerminal("ConsBook-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(fnGetElement("ConsBook-asc"));
            // Used by parse-consolation-level2, and after a book symbol or a consolation work in
            // deeper references.
            GetNonTerminal("ConsBook-range").AddProduction(production);
            #endregion

            #region more-ConsBookSymbol-ending
            // 1.2.3-5.6..
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("ConsBook-ending-asc"));
            // A book-symbol ending is followed by a word separator and a book ending. It has no
            // list or optional continuation of its own, so the book number is required.
            GetNonTerminal("ConsBookSymbol-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsBookSymbol-default"),
                fnGetElement("ConsBookSymbol-default-ending-cont"));
            // The symbol itself writes no field, so every field of this ending comes from the book
            // ending after it.
            GetNonTerminal("ConsBookSymbol-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("ConsBookSymbol-ending-asc"));
            GetNonTerminal("ConsBookSymbol-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // 1.2.3-5.6
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("ConsBook-asc"));
            // Start side: a word separator, then a full book range with its descent.
            GetNonTerminal("ConsBookSymbol-default-cont").AddProduction(production);

            // 1.2.3-5.6
            production = CreateProduction(
                fnGetElement("ConsBookSymbol-default"),
                fnGetElement("ConsBookSymbol-default-cont"));
            GetNonTerminal("ConsBookSymbol-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(fnGetElement("ConsBookSymbol-asc"));
            // Used as the consolation internal anchor and by parse-consolation-level1.
            GetNonTerminal("ConsBookSymbol-range").AddProduction(production);
            #endregion

            #region next-TractateNumber
            // <Range>
            production = CreateProduction(
                fnGetElement("anchored-range"));
            // Only anchored ranges can follow in a list at the tractate number level.
            GetNonTerminal("next-TractateNumber").AddProduction(production);
            #endregion

            #region more-TractateNumber-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-TractateNumber").Transform(GrammarParsingResult.AsNext));
                // List after an end tractate number, outside Strict only.
                GetNonTerminal("more-TractateNumber-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the tractate number ending continuation.
            GetNonTerminal("more-TractateNumber-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-TractateNumber-ending").AsOptional(() => GrammarParsingResult.Empty()));
            GetNonTerminal("TractateNumber-ending-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("TractateNumber-ending-cont"));
            GetNonTerminal("TractateNumber-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-TractateNumber-default"),
                fnGetElement("TractateNumber-default-ending-cont"));
            // Tractate number ending: end-field2 and its continuation. There is no descent to
            // lower levels.
            GetNonTerminal("TractateNumber-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("TractateNumber-ending-asc"));
            GetNonTerminal("TractateNumber-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-TractateNumber").Transform(GrammarParsingResult.AsNext));
                // List after a start tractate number, outside Strict only.
                GetNonTerminal("more-TractateNumber").AddProduction(production);
            }

            // <Range>
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"));
            // The only range form here ends in an anchored reference, for instance a
            // TractateNumber-ending through external-anchored-ending, so 3-5 gives start-field2 =
            // 3 and end-field2 = 5.
            GetNonTerminal("more-TractateNumber").AddProduction(production);

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("more-TractateNumber").AsOptional(() => GrammarParsingResult.Empty()));
            // Optional, so a lone tractate number is a complete range.
            GetNonTerminal("TractateNumber-cont").AddProduction(production);

            // for setting up conflict for arbitrary content
            production = CreateProduction(
               fnGetElement("TractateNumber-cont"));
            GetNonTerminal("TractateNumber-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-TractateNumber-default"),
                fnGetElement("TractateNumber-default-cont"));
            // Core: the start tractate number (start-field2) and its continuation.
            GetNonTerminal("TractateNumber-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(fnGetElement("TractateNumber-asc"));
            // Reached through external-anchored-range, from a default work, and after a tractate
            // symbol.
            GetNonTerminal("TractateNumber-range").AddProduction(production);
            #endregion

            #region more-TractateSymbol-ending
            // 1.2.3,4.5
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("TractateNumber-ending-asc"));
            // A tractate symbol must be followed by a word separator and a tractate number ending.
            GetNonTerminal("TractateSymbol-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("TractateSymbol-default"),
                fnGetElement("TractateSymbol-default-ending-cont"));
            // The symbol writes no field, so the fields come from the tractate number that
            // follows.
            GetNonTerminal("TractateSymbol-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("TractateSymbol-ending-asc"));
            GetNonTerminal("TractateSymbol-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // 1.2.3,4.5.
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("TractateNumber-asc"));
            // Start side: a word separator, then a tractate number range.
            GetNonTerminal("TractateSymbol-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("TractateSymbol-default"),
                fnGetElement("TractateSymbol-default-cont"));
            GetNonTerminal("TractateSymbol-asc").AddProduction(production);

            // Single Range: <Range>
            production = CreateProduction(fnGetElement("TractateSymbol-asc"));
            // Internal anchor for the tractate side, added to parse-level1-anchors.
            GetNonTerminal("TractateSymbol-range").AddProduction(production);
            #endregion

            #region next-Work
            // <Range>
            production = CreateProduction(
                fnGetElement("anchored-range"));
            // Only anchored ranges can follow in a list at the work level.
            GetNonTerminal("next-Work").AddProduction(production);
            #endregion

            #region more-Work-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                // List after an end work, outside Strict only.
                GetNonTerminal("more-Work-ending").AddProduction(production);
            }

            // Handing Undefined
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty()));
            // Empty alternative for the work ending continuation.
            GetNonTerminal("more-Work-ending").AddProduction(production);

            // Uses the parseType overload with 0 as the third argument and no field pairs. It may
            // return null, and then Work-ending-cont gets no production, which is why the add is
            // guarded.
            production = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Work-ending").AsOptional(() => GrammarParsingResult.Empty()));
            if (production != null)
                GetNonTerminal("Work-ending-cont").AddProduction(production);

            production = CreateProduction(
               fnGetElement("Work-ending-cont"));
            // A consolation work ending may go straight on to its continuation, or descend through
            // a word separator into a book or a book-symbol ending.
            GetNonTerminal("Work-consolation-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("ConsBook-ending-asc"));
            GetNonTerminal("Work-consolation-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("ConsBookSymbol-ending-asc"));
            GetNonTerminal("Work-consolation-ending-cont").AddProduction(production);

            production = CreateProduction(
               fnGetElement("Work-ending-cont"));
            // A default work ending may go on to its continuation, or descend into a tractate
            // number or a tractate-symbol ending.
            GetNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("TractateNumber-ending-asc"));
            GetNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("TractateSymbol-ending-asc"));
            GetNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Work-consolation"),
                fnGetElement("Work-consolation-ending-cont"));
            // end-Work-consolation (consphil-table) selects the consolation continuation, and
            // end-Work-default (opus-table) the default one. Both write end-field1.
            GetNonTerminal("Work-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Work-default"),
                fnGetElement("Work-default-ending-cont"));
            GetNonTerminal("Work-ending-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Work-ending-asc"));
            // Work ending, reached through external-anchored-ending.
            GetNonTerminal("Work-ending").AddProduction(production);
            #endregion

            #region more-ConsLineNumberSomething-ending
            // Multiple Ranges
            if (parseType != ParseType.Strict)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                // List after a start work, outside Strict only.
                GetNonTerminal("more-Work").AddProduction(production);
            }

            // <Range>
            production = CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"));
            // A work range must end in an anchored reference, the only range form at this level.
            GetNonTerminal("more-Work").AddProduction(production);

            // Same null-returning overload as for Work-ending-cont, with the same guard.
            production = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Work").AsOptional(() => GrammarParsingResult.Empty()));
            if (production != null)
                GetNonTerminal("Work-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-cont"));
            // Consolation work start: go on to the continuation, or descend into a book or a book
            // symbol.
            GetNonTerminal("Work-consolation-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("ConsBook-asc"));
            GetNonTerminal("Work-consolation-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("ConsBookSymbol-asc"));
            GetNonTerminal("Work-consolation-cont").AddProduction(production);

            production = CreateProduction(
               fnGetElement("Work-cont"));
            // Default work start: go on to the continuation, or descend into a tractate number or
            // a tractate symbol.
            GetNonTerminal("Work-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("TractateNumber-asc"));
            GetNonTerminal("Work-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("TractateSymbol-asc"));
            GetNonTerminal("Work-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Work-consolation"),
                fnGetElement("Work-consolation-cont"));
            // Start side of the same choice. The work table that matched decides which branch
            // applies.
            GetNonTerminal("Work-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Work-default"),
                fnGetElement("Work-default-cont"));
            GetNonTerminal("Work-asc").AddProduction(production);

            production = CreateProduction(fnGetElement("Work-asc"));
            // Work-range is part of external-anchored-range, so a full reference that starts with
            // a work is accepted at every top-level entry.
            GetNonTerminal("Work-range").AddProduction(production);
            #endregion

            #region Top-level rules
            // Parse a reference
            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            // detect and parse-data-type accept only references that start with an external
            // anchor: a tractate, a tractate number or a work.
            GetNonTerminal("detect").AddProduction(production);

            production = CreateProduction(
                fnGetElement("detect"));
            // parse-none passes straight through to detect.
            GetNonTerminal("parse-none").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            GetNonTerminal("parse-data-type").AddProduction(production);

            // For UI
            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            // Level entries build up in steps. Each levelN-anchors includes the levelN-1 anchors,
            // and each parse-levelN adds the ranges that start at that level. Level 0 holds the
            // external anchors only.
            GetNonTerminal("parse-consolation-level0-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level0-anchors"));
            GetNonTerminal("parse-consolation-level0").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            GetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level0-anchors"));
            GetNonTerminal("parse-level0").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level0-anchors"));
            GetNonTerminal("parse-consolation-level1-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsBookSymbol-range"));
            // Consolation level 1 adds the book-symbol range, as the other chain adds the
            // tractate-symbol range below.
            GetNonTerminal("parse-consolation-level1-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level1-anchors"));
            GetNonTerminal("parse-consolation-level1").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level0-anchors"));
            GetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("TractateSymbol-range"));
            // The tractate-symbol range goes into the anchors, so it carries up to every higher
            // level.
            GetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level1-anchors"));
            // Level-specific alternatives go on parse-levelN, not on its anchors, so they do not
            // carry over: parse-level5 accepts anchors and line ranges but not a bare
            // BookNumber-range.
            GetNonTerminal("parse-level1").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level1-anchors"));
            GetNonTerminal("parse-consolation-level2-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level2-anchors"));
            GetNonTerminal("parse-consolation-level2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsBook-range"));
            // Consolation level 2 adds a bare book range. The default chain adds nothing at level
            // 2.
            GetNonTerminal("parse-consolation-level2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level1-anchors"));
            GetNonTerminal("parse-level2-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level2-anchors"));
            GetNonTerminal("parse-level2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level2-anchors"));
            GetNonTerminal("parse-consolation-level3-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level3-anchors"));
            GetNonTerminal("parse-consolation-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsChapterStanza-range"));
            // Consolation level 3 adds chapter ranges, both inside and outside stanzas.
            GetNonTerminal("parse-consolation-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsChapterNoStanza-range"));
            GetNonTerminal("parse-consolation-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level2-anchors"));
            GetNonTerminal("parse-level3-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level3-anchors"));
            GetNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("BookNumber-range"));
            // Default level 3 adds book-number and preface ranges, which both write field3.
            GetNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Preface-range"));
            GetNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level3-anchors"));
            GetNonTerminal("parse-consolation-level4-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level4-anchors"));
            GetNonTerminal("parse-consolation-level4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsStanza-range"));
            // Consolation level 4 adds stanza ranges. The default chain adds nothing at level 4.
            GetNonTerminal("parse-consolation-level4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level3-anchors"));
            GetNonTerminal("parse-level4-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level4-anchors"));
            GetNonTerminal("parse-level4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level4-anchors"));
            GetNonTerminal("parse-consolation-level5-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-consolation-level5-anchors"));
            GetNonTerminal("parse-consolation-level5").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsLineNumberNoStanzaProsaFirst-range"));
            // Consolation level 5 adds the three consolation line kinds.
            GetNonTerminal("parse-consolation-level5").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsLineNumberNoStanzaMetreFirst-range"));
            GetNonTerminal("parse-consolation-level5").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ConsLineNumberStanza-range"));
            GetNonTerminal("parse-consolation-level5").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level4-anchors"));
            GetNonTerminal("parse-level5-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level5-anchors"));
            GetNonTerminal("parse-level5").AddProduction(production);

            production = CreateProduction(
                fnGetElement("MajorTractateLineNumber-range"));
            // Default level 5 adds Major and Minor tractate line ranges.
            GetNonTerminal("parse-level5").AddProduction(production);

            production = CreateProduction(
                fnGetElement("MinorTractateLineNumber-range"));
            GetNonTerminal("parse-level5").AddProduction(production);
            #endregion
            #endregion

            // The rules are only linked here, not run. The dictionary holds every terminal and
            // non-terminal by name, including each top-level entry point.
            return dictElements;
        }
    }
}
