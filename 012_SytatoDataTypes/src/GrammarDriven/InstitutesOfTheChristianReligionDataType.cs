/*
 * Builds the named grammar that recognises references to a work split into books, chapters and
 * sections, such as III.2.5, with optional words from title tables. The static Create constructs
 * an instance and runs Initialize, and the grammar itself comes from the GenerateGrammar override,
 * which receives a culture and a parse type. GenerateGrammar first registers fixed elements
 * supplied by the base class, then wires dozens of non-terminals by name. A name mentioned before
 * its productions exist is created empty on first use and filled in later, so rules can refer to
 * each other recursively in any order. Numbers are tagged start-field1..3 or end-field1..3 for
 * book, chapter and section, matching StartHierarchy and EndHierarchy, and semicolon-separated
 * lists are accepted only when the parse type is not ParseType.Parse.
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
    /// Sealed data type whose behaviour comes from the three field-name overrides and the grammar
    /// built in GenerateGrammar.
    /// </summary>
    public sealed class InstitutesOfTheChristianReligionDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The name is passed straight to the base constructor; nothing else is set up here.
        /// </summary>
        public InstitutesOfTheChristianReligionDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Start fields ordered from the outermost level to the innermost: field1 holds the book
        /// number, field2 the chapter and field3 the section, as assigned by the start-book,
        /// start-chap and start-sec rules in GenerateGrammar. Each read returns a new array.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1", "start-field2", "start-field3" }; }
        }

        /// <summary>
        /// End fields in the same outer-to-inner order; these are the same strings that the
        /// end-book, end-chap and end-sec rules write through AsField, so a rename must be made in
        /// both places.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2", "end-field3" }; }
        }

        /// <summary>
        /// Lists the start and end fields of levels one and three (book and section); the chapter
        /// fields, field2, are not in this list.
        /// </summary>
        protected override string[] LinkedFields
        {
            get { return new[] { "start-field1", "end-field1", "start-field3", "end-field3" }; }
        }

        /// <summary>
        /// Factory that builds the data type and calls Initialize before returning it, so the
        /// caller receives an instance that has already been initialized.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var datMe = new InstitutesOfTheChristianReligionDataType(strName);
            datMe.Initialize();
            return datMe;
        }

        /// <summary>
        /// Returns a fresh dictionary mapping element names to grammar elements for one culture and
        /// parse type. Punctuation other than the dash goes through MatchString with the culture
        /// and parse type, so separators can vary per culture; the parse type also decides whether
        /// the list productions are added.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>>
            GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Holds every element by name; it ends up with both the explicitly added base elements
            // and every non-terminal created on first reference.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up and, if it is absent, stores and returns a new empty NonTerminal of
            // that name. This is what lets a rule mention chap-ending-desc-from-sec or
            // sec-word-ending long before their productions are added further down; the later
            // AddProduction calls fill that same object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement
                = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

            // Same lookup, cast to NonTerminal; the as cast yields null for an entry of another
            // type, so use it only with names whose entry was created through fnGetElement.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal
                = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These Add calls must run before any fnGetElement call for the same names:
            // Dictionary.Add throws ArgumentException on an existing key, so a ws non-terminal
            // created lazily beforehand would make this line fail.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Joins the Original text of each child result in order, seeded with an empty string,
            // so an empty sequence gives an empty string.
            Func<IEnumerable<GrammarParsingResult>, string> fn1 = (seq) => seq.Aggregate("", (str, result) => str + result.Original);

            // Number written with a thousands comma: a digit group, the culture's comma, then a
            // three-digit group. The value is list[0] times 1000 plus list[2]; list[1] is the
            // comma and only contributes text through fn1. For 12,345 this gives 12 * 1000 + 345 =
            // 12345, and the Original is rebuilt from the three parts.
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal => nonTerminal.AddProduction(
                    new Production<string, GrammarParsingResult>(
                        (list) => new GrammarParsingResult(fn1(list))
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str)
                            },
                            str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str)
                            },
                            str => Regex.IsMatch(str, @"[0-9]{3}"))))));

            // Word elements drawn from title tables, one per kind of word (name, book, chapter,
            // section), each built for this culture and parse type.
            dictElements.Add("name-table", ValuesFromTitleTable(culture, parseType, "name-table", "name"));
            dictElements.Add("book-table", ValuesFromTitleTable(culture, parseType, "book-table", "book"));
            dictElements.Add("chap-table", ValuesFromTitleTable(culture, parseType, "chap-table", "chap"));
            dictElements.Add("sec-table", ValuesFromTitleTable(culture, parseType, "sec-table", "sec"));

            #region dash
            // A dash is any Unicode dash punctuation character (\p{Pd}), with optional whitespace
            // on each side; an absent whitespace yields GrammarParsingResult.Empty.
            var prodDash = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("dash").AddProduction(prodDash);
            #endregion

            #region colon
            // Colon and period below have the same shape as the dash but match a culture-aware
            // string instead of a regex.
            var prodColon = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("colon").AddProduction(prodColon);
            #endregion

            #region period
            var prodPeriod = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("period").AddProduction(prodPeriod);
            #endregion

            #region semicolon-ws
            // Unlike colon and period, the trailing ws here is not optional, so the semicolon must
            // be followed by whatever ws matches before list-sep succeeds.
            var prodSemicolonWs = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws"));
            fnGetNonTerminal("semicolon-ws").AddProduction(prodSemicolonWs);
            #endregion

            #region comma-ws
            // comma-ws also requires trailing whitespace; it serves both as a field separator and
            // as a separator before a reference word.
            var prodCommaWs = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws"));
            fnGetNonTerminal("comma-ws").AddProduction(prodCommaWs);
            #endregion

            #region number-styles

            // Numbers at every level may be upper-case Roman, lower-case Roman or Arabic; these
            // three are the only alternatives added to number-styles.
            var prodNumberStyle1 = CreateProduction(
                fnGetElement("upper-roman"));

            fnGetNonTerminal("number-styles").AddProduction(prodNumberStyle1);

            var prodNumberStyle2 = CreateProduction(
                fnGetElement("lower-roman"));

            fnGetNonTerminal("number-styles").AddProduction(prodNumberStyle2);

            var prodNumberStyle3 = CreateProduction(
                fnGetElement("arabic"));

            fnGetNonTerminal("number-styles").AddProduction(prodNumberStyle3);

            #endregion

            #region start-sec

            // Each level's start and end rules reuse number-styles and differ only in the field
            // name the result is tagged with: section numbers go to field3, chapters to field2 and
            // books to field1.
            var prodStartSec = CreateProduction(
                fnGetElement("number-styles")
                .Transform(GrammarParsingResult.AsField("start-field3")));

            fnGetNonTerminal("start-sec").AddProduction(prodStartSec);

            #endregion

            #region end-sec

            var prodEndSec = CreateProduction(
                fnGetElement("number-styles")
                .Transform(GrammarParsingResult.AsField("end-field3")));

            fnGetNonTerminal("end-sec").AddProduction(prodEndSec);

            #endregion

            #region sec-word

            // The -word rules wrap the title-table elements so that the rest of the grammar refers
            // to them through a non-terminal.
            var prodSecWord = CreateProduction(
                fnGetElement("sec-table"));

            fnGetNonTerminal("sec-word").AddProduction(prodSecWord);

            #endregion

            #region start-chap

            var prodStartChap = CreateProduction(
                fnGetElement("number-styles")
                .Transform(GrammarParsingResult.AsField("start-field2")));

            fnGetNonTerminal("start-chap").AddProduction(prodStartChap);

            #endregion

            #region end-chap

            var prodEndChap = CreateProduction(
                fnGetElement("number-styles")
                .Transform(GrammarParsingResult.AsField("end-field2")));

            fnGetNonTerminal("end-chap").AddProduction(prodEndChap);

            #endregion

            #region chap-word

            var prodChapWord = CreateProduction(
                fnGetElement("chap-table"));

            fnGetNonTerminal("chap-word").AddProduction(prodChapWord);

            #endregion

            #region start-book

            var prodStartBook = CreateProduction(
                fnGetElement("number-styles")
                .Transform(GrammarParsingResult.AsField("start-field1")));

            fnGetNonTerminal("start-book").AddProduction(prodStartBook);

            #endregion

            #region end-book

            var prodEndBook = CreateProduction(
                fnGetElement("number-styles")
                .Transform(GrammarParsingResult.AsField("end-field1")));

            fnGetNonTerminal("end-book").AddProduction(prodEndBook);

            #endregion

            #region book-word

            var prodBookWord = CreateProduction(
                fnGetElement("book-table"));

            fnGetNonTerminal("book-word").AddProduction(prodBookWord);

            #endregion

            #region name

            var prodName = CreateProduction(
                fnGetElement("name-table"));

            fnGetNonTerminal("name").AddProduction(prodName);

            #endregion

            #region list-sep

            // A list separator is only a semicolon plus whitespace; it appears solely in the
            // productions that are added when parseType is not Parse.
            var prodListSep1 = CreateProduction(
                fnGetElement("semicolon-ws"));

            fnGetNonTerminal("list-sep").AddProduction(prodListSep1);

            #endregion

            #region field-sep

            // Between numbers of adjacent levels any of whitespace, period, colon or comma-ws may
            // appear, so III.2.5 and III:2:5 take the same path through the grammar.
            var prodFieldSep1 = CreateProduction(
                fnGetElement("ws"));

            fnGetNonTerminal("field-sep").AddProduction(prodFieldSep1);

            var prodFieldSep2 = CreateProduction(
                fnGetElement("period"));

            fnGetNonTerminal("field-sep").AddProduction(prodFieldSep2);

            var prodFieldSep3 = CreateProduction(
                fnGetElement("colon"));

            fnGetNonTerminal("field-sep").AddProduction(prodFieldSep3);

            var prodFieldSep4 = CreateProduction(
                fnGetElement("comma-ws"));

            fnGetNonTerminal("field-sep").AddProduction(prodFieldSep4);

            #endregion

            #region ref-word-sep

            // ref-word-sep sits between a number and a following title word and also allows a
            // comma; word-ref-sep below, between a word and its number, allows whitespace only.
            var prodRefWordSep1 = CreateProduction(
                fnGetElement("ws"));

            fnGetNonTerminal("ref-word-sep").AddProduction(prodRefWordSep1);

            var prodRefWordSep2 = CreateProduction(
                fnGetElement("comma-ws"));

            fnGetNonTerminal("ref-word-sep").AddProduction(prodRefWordSep2);

            #endregion

            #region word-ref-sep

            var prodWordRefSep1 = CreateProduction(
                fnGetElement("ws"));

            fnGetNonTerminal("word-ref-sep").AddProduction(prodWordRefSep1);

            #endregion

            #region anchored-ending

            // anchored-ending and anchored-range gather the alternatives that contain a title word
            // (section, chapter, book or name) before their numbers, at whichever level the word
            // applies.
            var prodAnchoredEnding1 = CreateProduction(
                fnGetElement("sec-word-ending"));

            fnGetNonTerminal("anchored-ending").AddProduction(prodAnchoredEnding1);

            var prodAnchoredEnding2 = CreateProduction(
                fnGetElement("chap-word-ending"));

            fnGetNonTerminal("anchored-ending").AddProduction(prodAnchoredEnding2);

            var prodAnchoredEnding3 = CreateProduction(
                fnGetElement("book-word-ending"));

            fnGetNonTerminal("anchored-ending").AddProduction(prodAnchoredEnding3);

            var prodAnchoredEnding4 = CreateProduction(
                fnGetElement("name-ending"));

            fnGetNonTerminal("anchored-ending").AddProduction(prodAnchoredEnding4);

            #endregion

            #region anchored-range

            var prodAnchoredRange1 = CreateProduction(
                fnGetElement("sec-word-range"));

            fnGetNonTerminal("anchored-range").AddProduction(prodAnchoredRange1);

            var prodAnchoredRange2 = CreateProduction(
                fnGetElement("chap-word-range"));

            fnGetNonTerminal("anchored-range").AddProduction(prodAnchoredRange2);

            var prodAnchoredRange3 = CreateProduction(
                fnGetElement("book-word-range"));

            fnGetNonTerminal("anchored-range").AddProduction(prodAnchoredRange3);

            var prodAnchoredRange4 = CreateProduction(
                fnGetElement("name-range"));

            fnGetNonTerminal("anchored-range").AddProduction(prodAnchoredRange4);

            #endregion

            #region next-sec

            // After a list separator the next section item may be a word-anchored range or another
            // plain section range; sec-range can reach sec-asc and next-sec again, so lists of any
            // length are matched by recursion.
            var prodNextSec1 = CreateProduction(
                fnGetElement("anchored-range"));

            fnGetNonTerminal("next-sec").AddProduction(prodNextSec1);

            var prodNextSec2 = CreateProduction(
                fnGetElement("sec-range"));

            fnGetNonTerminal("next-sec").AddProduction(prodNextSec2);

            #endregion

            #region sec-ending-asc

            // Added only when parseType is not Parse: an end section checked by ValidateSequence,
            // a list separator, then the next item tagged through AsNext, with the whole chain
            // checked by ValidateSequence again. It is added ahead of the plain end-sec
            // alternative, and the same pattern recurs at the chapter and book levels.
            if (parseType != ParseType.Parse)
            {
                var prodSecEndingAsc1 = CreateProduction(
                    (
                        fnGetElement("end-sec")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-sec")
                                                               .Transform(GrammarParsingResult.AsNext))
                    ).Validate(ValidateSequence));

                fnGetNonTerminal("sec-ending-asc").AddProduction(prodSecEndingAsc1);
            }

            var prodSecEndingAsc2 = CreateProduction(
                fnGetElement("end-sec"));

            fnGetNonTerminal("sec-ending-asc").AddProduction(prodSecEndingAsc2);

            #endregion

            #region sec-ending

            // After a dash, a section range ends either in a word-anchored ending or in an
            // optional chapter prefix followed by the end section. For 5-7 end-sec takes 7; for
            // 2.5-3.1 chap-ending-desc-from-sec takes 3. and end-sec takes 1.
            var prodSecEnding1 = CreateProduction(
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("sec-ending").AddProduction(prodSecEnding1);

            var prodSecEnding2 = CreateProduction(
                fnGetElement("chap-ending-desc-from-sec")
                .AsOptional(GrammarParsingResult.Empty),
                fnGetElement("sec-ending-asc"));

            fnGetNonTerminal("sec-ending").AddProduction(prodSecEnding2);

            #endregion

            #region sec-asc

            // Same list pattern as sec-ending-asc, but starting from start-sec.
            if (parseType != ParseType.Parse)
            {
                var prodSecAsc1 = CreateProduction(
                    (
                        fnGetElement("start-sec")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-sec")
                                                               .Transform(GrammarParsingResult.AsNext))
                    ).Validate(ValidateSequence));

                fnGetNonTerminal("sec-asc").AddProduction(prodSecAsc1);
            }

            // A start section optionally followed by a dash and a section ending; the dash and the
            // ending are made optional together as one group.
            var prodSecAsc2 = CreateProduction(
                fnGetElement("start-sec"),
                fnGetElement("dash")
                .FollowedBy(GrammarParsingResult.Combine, fnGetElement("sec-ending"))
                .AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("sec-asc").AddProduction(prodSecAsc2);

            #endregion

            #region sec-range

            // Optional chapter (and book) prefix, then sec-asc; an absent prefix yields Empty.
            // ValidateRange checks the prefix alone and then the combined result.
            var prodSecRange1 = CreateProduction(
                (
                    fnGetElement("chap-desc-from-sec")
                        .AsOptional(GrammarParsingResult.Empty)
                        .Validate(ValidateRange)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("sec-asc"))
                ).Validate(ValidateRange));

            fnGetNonTerminal("sec-range").AddProduction(prodSecRange1);

            #endregion

            #region sec-word-ending-asc

            // A section word, word-ref-sep, then an end section or its list form; used where a
            // range end is introduced by a word.
            var prodSecWordEndingAsc1 = CreateProduction(
                fnGetElement("sec-word"),
                fnGetElement("word-ref-sep"),
                fnGetElement("sec-ending-asc"));

            fnGetNonTerminal("sec-word-ending-asc").AddProduction(prodSecWordEndingAsc1);

            #endregion

            #region sec-word-ending

            // The optional chapter prefix here ends with ref-word-sep, because a section word
            // rather than a number follows it.
            var prodSecWordEnding1 = CreateProduction(
                fnGetElement("chap-ending-desc-from-sec-word")
                .AsOptional(GrammarParsingResult.Empty),
                fnGetElement("sec-word-ending-asc"));

            fnGetNonTerminal("sec-word-ending").AddProduction(prodSecWordEnding1);

            #endregion

            #region sec-word-asc

            // Word-led form of sec-asc: a section-table word, whitespace, then a section number
            // with an optional dash and ending.
            var prodSecWordAsc1 = CreateProduction(
                fnGetElement("sec-word"),
                fnGetElement("word-ref-sep"),
                fnGetElement("sec-asc"));

            fnGetNonTerminal("sec-word-asc").AddProduction(prodSecWordAsc1);

            #endregion

            #region sec-word-range

            // Like sec-range, but the optional chapter prefix must end in ref-word-sep so that a
            // section word can follow.
            var prodSecWordRange1 = CreateProduction(
                (
                    fnGetElement("chap-desc-from-sec-word")
                        .AsOptional(GrammarParsingResult.Empty)
                        .Validate(ValidateRange)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("sec-word-asc"))
                ).Validate(ValidateRange));

            fnGetNonTerminal("sec-word-range").AddProduction(prodSecWordRange1);

            #endregion

            #region next-chap

            // Next item of a chapter list: a word-anchored range or another chapter range, which
            // can recurse through next-chap again.
            var prodNextChap1 = CreateProduction(
                fnGetElement("anchored-range"));

            fnGetNonTerminal("next-chap").AddProduction(prodNextChap1);

            var prodNextChap2 = CreateProduction(
                fnGetElement("chap-range"));

            fnGetNonTerminal("next-chap").AddProduction(prodNextChap2);

            #endregion

            #region chap-ending-cont

            // What may follow an end chapter: a field separator and an end section, or a
            // reference-word separator and a section-word ending; either way the ending continues
            // one level down.
            var prodChapEndingCont2 = CreateProduction(
                fnGetElement("field-sep"),
                fnGetElement("sec-ending-asc"));

            fnGetNonTerminal("chap-ending-cont").AddProduction(prodChapEndingCont2);

            var prodChapEndingCont3 = CreateProduction(
                fnGetElement("ref-word-sep"),
                fnGetElement("sec-word-ending-asc"));

            fnGetNonTerminal("chap-ending-cont").AddProduction(prodChapEndingCont3);

            #endregion

            #region chap-ending-desc-from-sec-word

            // Chapter prefix of a section ending that leads into a section word, optionally
            // preceded by an end-book prefix.
            var prodChapEndingDescFromSecWord1 = CreateProduction(
                fnGetElement("book-ending-desc-from-chap")
                .AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-chap"),
                fnGetElement("ref-word-sep"));

            fnGetNonTerminal("chap-ending-desc-from-sec-word").AddProduction(prodChapEndingDescFromSecWord1);

            #endregion

            #region chap-ending-desc-from-sec

            // Same prefix before a numeric section ending, so its trailing separator is field-sep.
            var prodChapEndingDescFromSec1 = CreateProduction(
                fnGetElement("book-ending-desc-from-chap")
                .AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-chap"),
                fnGetElement("field-sep"));

            fnGetNonTerminal("chap-ending-desc-from-sec").AddProduction(prodChapEndingDescFromSec1);

            #endregion

            #region chap-ending-asc

            // List form of an end chapter, added only outside Parse mode.
            if (parseType != ParseType.Parse)
            {
                var prodChapEndingAsc1 = CreateProduction(
                    (
                        fnGetElement("end-chap")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-chap")
                                                               .Transform(GrammarParsingResult.AsNext))
                    ).Validate(ValidateSequence));

                fnGetNonTerminal("chap-ending-asc").AddProduction(prodChapEndingAsc1);
            }

            var prodChapEndingAsc2 = CreateProduction(
                fnGetElement("end-chap"),
                fnGetElement("chap-ending-cont").AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("chap-ending-asc").AddProduction(prodChapEndingAsc2);
            #endregion

            #region chap-ending
            // The four alternatives for a chapter range's end: word-anchored, the list form
            // outside Parse mode, a bare end chapter, and a book prefix followed by
            // chap-ending-asc.
            var prodChapEnding1 = CreateProduction(
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("chap-ending").AddProduction(prodChapEnding1);

            if (parseType != ParseType.Parse)
            {
                var prodChapEnding2 = CreateProduction(
                    (
                        fnGetElement("end-chap")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-chap")
                                                               .Transform(GrammarParsingResult.AsNext))
                    ).Validate(ValidateSequence));

                fnGetNonTerminal("chap-ending").AddProduction(prodChapEnding2);
            }

            var prodChapEnding3 = CreateProduction(
                fnGetElement("end-chap"));

            fnGetNonTerminal("chap-ending").AddProduction(prodChapEnding3);

            // For 1.4-2.7 taken through book-desc-from-chap and chap-asc, this alternative takes
            // 2.7: book-ending-desc-from-chap consumes 2. and chap-ending-asc consumes 7 as
            // end-field2.
            var prodChapEnding4 = CreateProduction(
                fnGetElement("book-ending-desc-from-chap"),
                fnGetElement("chap-ending-asc"));

            fnGetNonTerminal("chap-ending").AddProduction(prodChapEnding4);
            #endregion

            #region chap-desc-from-sec-word
            // Book-and-chapter prefix before a section word; the book part is optional and the
            // chapter is followed by ref-word-sep.
            var prodChapDescFromSecWord1 = CreateProduction(
                fnGetElement("book-desc-from-chap").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-chap"),
                fnGetElement("ref-word-sep"));

            fnGetNonTerminal("chap-desc-from-sec-word").AddProduction(prodChapDescFromSecWord1);

            #endregion

            #region chap-desc-from-sec
            // Book-and-chapter prefix before a numeric section, separated by field-sep.
            var prodChapDescFromSec1 = CreateProduction(
                fnGetElement("book-desc-from-chap").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-chap"),
                fnGetElement("field-sep"));

            fnGetNonTerminal("chap-desc-from-sec").AddProduction(prodChapDescFromSec1);
            #endregion

            #region chap-cont
            // After a start chapter: a dash and a chapter ending, a field separator and a section
            // range, or a word separator and a section-word range. Tracing III.2.5: book-cont
            // takes . and chap-asc; chap-asc takes 2 and chap-cont; chap-cont takes . and sec-asc
            // with 5.
            var prodChapCont1 = CreateProduction(
                fnGetElement("dash"),
                fnGetElement("chap-ending"));

            fnGetNonTerminal("chap-cont").AddProduction(prodChapCont1);

            var prodChapCont2 = CreateProduction(
                fnGetElement("field-sep"),
                fnGetElement("sec-asc"));

            fnGetNonTerminal("chap-cont").AddProduction(prodChapCont2);

            var prodChapCont3 = CreateProduction(
                fnGetElement("ref-word-sep"),
                fnGetElement("sec-word-asc"));

            fnGetNonTerminal("chap-cont").AddProduction(prodChapCont3);

            #endregion

            #region chap-asc
            // List form of a start chapter, added only outside Parse mode.
            if (parseType != ParseType.Parse)
            {
                var prodChapAsc1 = CreateProduction(
                (
                    fnGetElement("start-chap")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-chap")
                                                           .Transform(GrammarParsingResult.AsNext))
                ).Validate(ValidateSequence));
                fnGetNonTerminal("chap-asc").AddProduction(prodChapAsc1);
            }

            // The continuation is optional, so a bare chapter number is a complete chap-asc.
            var prodChapAsc2 = CreateProduction(
                fnGetElement("start-chap"),
                fnGetElement("chap-cont").AsOptional(GrammarParsingResult.Empty)
                );
            fnGetNonTerminal("chap-asc").AddProduction(prodChapAsc2);
            #endregion

            #region chap-range

            // The same list pattern, offered directly as a chapter range outside Parse mode.
            if (parseType != ParseType.Parse)
            {
                var prodChapRange1 = CreateProduction(
                    (
                        fnGetElement("start-chap")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-chap")
                                                               .Transform(GrammarParsingResult.AsNext))
                    ).Validate(ValidateSequence));
                fnGetNonTerminal("chap-range").AddProduction(prodChapRange1);
            }

            // A chapter range with no book prefix; ValidateRange is applied to the element and
            // again to the wrapping group.
            var prodChapRange2 = CreateProduction(
                (
                    fnGetElement("chap-asc")
                    .Validate(ValidateRange)
                ).Validate(ValidateRange));
            fnGetNonTerminal("chap-range").AddProduction(prodChapRange2);

            // Book prefix followed by a chapter range; unlike sec-range, where the prefix is
            // optional, here the prefixed form is a separate alternative.
            var prodChapRange3 = CreateProduction(
                (
                    fnGetElement("book-desc-from-chap")
                    .Validate(ValidateRange)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("chap-asc"))
                ).Validate(ValidateRange));
            fnGetNonTerminal("chap-range").AddProduction(prodChapRange3);
            #endregion

            #region chap-word-ending-asc

            // A chapter word, whitespace, then a chapter ending that may continue down to
            // sections.
            var prodChapWordEndingAsc1 = CreateProduction(
                fnGetElement("chap-word"),
                fnGetElement("word-ref-sep"),
                fnGetElement("chap-ending-asc"));

            fnGetNonTerminal("chap-word-ending-asc").AddProduction(prodChapWordEndingAsc1);
            #endregion

            #region chap-word-ending

            // Optional end-book prefix ending in ref-word-sep, then the word-led chapter ending.
            var prodChapWordEnding1 = CreateProduction(
                fnGetElement("book-ending-desc-from-chap-word")
                .AsOptional(GrammarParsingResult.Empty),
                fnGetElement("chap-word-ending-asc"));

            fnGetNonTerminal("chap-word-ending").AddProduction(prodChapWordEnding1);

            #endregion

            #region chap-word-asc

            // Word-led chapter range: a chapter-table word, whitespace, then chap-asc.
            var prodChapWordAsc1 = CreateProduction(
                fnGetElement("chap-word"),
                fnGetElement("word-ref-sep"),
                fnGetElement("chap-asc"));

            fnGetNonTerminal("chap-word-asc").AddProduction(prodChapWordAsc1);

            #endregion

            #region chap-word-range

            // Optional start-book prefix ending in ref-word-sep, then the word-led chapter range,
            // checked by ValidateRange.
            var prodChapWordRange1 = CreateProduction(
                (
                    fnGetElement("book-desc-from-chap-word")
                        .AsOptional(GrammarParsingResult.Empty)
                        .Validate(ValidateRange)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("chap-word-asc"))
                ).Validate(ValidateRange));

            fnGetNonTerminal("chap-word-range").AddProduction(prodChapWordRange1);

            #endregion

            #region next-book

            // Next item of a book list: a word-anchored range or another book range.
            var prodNextBook1 = CreateProduction(
                fnGetElement("anchored-range"));

            fnGetNonTerminal("next-book").AddProduction(prodNextBook1);

            var prodNextBook2 = CreateProduction(
                fnGetElement("book-range"));

            fnGetNonTerminal("next-book").AddProduction(prodNextBook2);

            #endregion

            #region book-ending-cont

            // What may follow an end book: a field separator and a chapter ending, or a
            // reference-word separator and a chapter-word ending.
            var prodBookEndingCont2 = CreateProduction(
                fnGetElement("field-sep"),
                fnGetElement("chap-ending-asc"));

            fnGetNonTerminal("book-ending-cont").AddProduction(prodBookEndingCont2);

            var prodBookEndingCont3 = CreateProduction(
                fnGetElement("ref-word-sep"),
                fnGetElement("chap-word-ending-asc"));

            fnGetNonTerminal("book-ending-cont").AddProduction(prodBookEndingCont3);

            #endregion

            #region book-ending-desc-from-chap-word

            // End-book prefix that precedes a chapter word, so it ends with ref-word-sep.
            var prodBookEndingDescFromChapWord1 = CreateProduction(
                fnGetElement("end-book"),
                fnGetElement("ref-word-sep"));

            fnGetNonTerminal("book-ending-desc-from-chap-word").AddProduction(prodBookEndingDescFromChapWord1);

            #endregion

            #region book-ending-desc-from-chap

            // End-book prefix that precedes a numeric chapter ending, ending with field-sep.
            var prodBookEndingDescFromChap1 = CreateProduction(
                fnGetElement("end-book"),
                fnGetElement("field-sep"));

            fnGetNonTerminal("book-ending-desc-from-chap").AddProduction(prodBookEndingDescFromChap1);

            #endregion

            #region book-ending-asc

            // List form of an end book, added only outside Parse mode.
            if (parseType != ParseType.Parse)
            {
                var prodBookEndingAsc1 = CreateProduction(
                    (
                        fnGetElement("end-book")
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-book")
                                                               .Transform(GrammarParsingResult.AsNext))
                    ).Validate(ValidateSequence));

                fnGetNonTerminal("book-ending-asc").AddProduction(prodBookEndingAsc1);
            }

            // End book, optionally continued down to chapter level through book-ending-cont.
            var prodBookEndingAsc2 = CreateProduction(
                fnGetElement("end-book"),
                fnGetElement("book-ending-cont").AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("book-ending-asc").AddProduction(prodBookEndingAsc2);

            #endregion

            #region book-ending

            // A book range's end is either word-anchored or numeric starting at the book level.
            var prodBookEnding1 = CreateProduction(
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("book-ending").AddProduction(prodBookEnding1);

            var prodBookEnding2 = CreateProduction(
                fnGetElement("book-ending-asc"));

            fnGetNonTerminal("book-ending").AddProduction(prodBookEnding2);

            #endregion

            #region book-cont

            // After a start book: a dash and a book ending, a field separator and a chapter range,
            // or a word separator and a chapter-word range.
            var prodBookCont1 = CreateProduction(
                fnGetElement("dash"),
                fnGetElement("book-ending"));

            fnGetNonTerminal("book-cont").AddProduction(prodBookCont1);

            var prodBookCont2 = CreateProduction(
                fnGetElement("field-sep"),
                fnGetElement("chap-asc"));

            fnGetNonTerminal("book-cont").AddProduction(prodBookCont2);

            var prodBookCont3 = CreateProduction(
                fnGetElement("ref-word-sep"),
                fnGetElement("chap-word-asc"));

            fnGetNonTerminal("book-cont").AddProduction(prodBookCont3);

            #endregion

            #region book-desc-from-chap-word

            // Start-book prefix before a chapter word, ending with ref-word-sep.
            var prodBookDescFromChapWord1 = CreateProduction(
                fnGetElement("start-book"),
                fnGetElement("ref-word-sep"));

            fnGetNonTerminal("book-desc-from-chap-word").AddProduction(prodBookDescFromChapWord1);

            #endregion

            #region book-desc-from-chap

            // Start-book prefix before a numeric chapter, ending with field-sep.
            var prodBookDescFromChap1 = CreateProduction(
                fnGetElement("start-book"),
                fnGetElement("field-sep"));

            fnGetNonTerminal("book-desc-from-chap").AddProduction(prodBookDescFromChap1);

            #endregion

            #region book-asc
            // List form of a start book, added only outside Parse mode.
            if (parseType != ParseType.Parse)
            {
                var prodBookAsc1 = CreateProduction(
                (
                    fnGetElement("start-book")
                    .Validate(ValidateSequence)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-book")
                                                           .Transform(GrammarParsingResult.AsNext))
                ).Validate(ValidateSequence));

                fnGetNonTerminal("book-asc").AddProduction(prodBookAsc1);
            }

            // Start book with an optional continuation, so a lone book number is a complete
            // book-asc.
            var prodBookAsc2 = CreateProduction(
                fnGetElement("start-book"),
                fnGetElement("book-cont").AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("book-asc").AddProduction(prodBookAsc2);

            #endregion

            #region book-range

            // Books are the top numeric level, so book-range has no prefix; ValidateRange is
            // applied to both the element and the group.
            var prodBookRange1 = CreateProduction(
                (
                    fnGetElement("book-asc")
                    .Validate(ValidateRange)
                ).Validate(ValidateRange));

            fnGetNonTerminal("book-range").AddProduction(prodBookRange1);

            #endregion

            #region book-word-ending-asc

            // A book word, whitespace, then a book ending that may continue down to chapters and
            // sections.
            var prodBookWordEndingAsc1 = CreateProduction(
                fnGetElement("book-word"),
                fnGetElement("word-ref-sep"),
                fnGetElement("book-ending-asc"));

            fnGetNonTerminal("book-word-ending-asc").AddProduction(prodBookWordEndingAsc1);

            #endregion

            #region book-word-ending

            // Since book is the top numeric level, book-word-ending has no prefix and simply
            // forwards to book-word-ending-asc.
            var prodBookWordEnding1 = CreateProduction(
                fnGetElement("book-word-ending-asc"));

            fnGetNonTerminal("book-word-ending").AddProduction(prodBookWordEnding1);

            #endregion

            #region book-word-asc

            // Word-led book range: a book-table word, whitespace, then book-asc.
            var prodBookWordAsc1 = CreateProduction(
                fnGetElement("book-word"),
                fnGetElement("word-ref-sep"),
                fnGetElement("book-asc"));

            fnGetNonTerminal("book-word-asc").AddProduction(prodBookWordAsc1);

            #endregion

            #region book-word-range

            var prodBookWordRange1 = CreateProduction(
                (
                    fnGetElement("book-word-asc")
                        .Validate(ValidateRange)
                ).Validate(ValidateRange));

            fnGetNonTerminal("book-word-range").AddProduction(prodBookWordRange1);

            #endregion

            #region name-ending

            // A name word must be followed by whitespace and then a book ending that is either
            // numeric or led by a book word.
            var prodNameEnding1 = CreateProduction(
                fnGetElement("name"),
                fnGetElement("word-ref-sep"),
                fnGetElement("book-ending-asc"));

            fnGetNonTerminal("name-ending").AddProduction(prodNameEnding1);

            var prodNameEnding2 = CreateProduction(
                fnGetElement("name"),
                fnGetElement("word-ref-sep"),
                fnGetElement("book-word-ending-asc"));

            fnGetNonTerminal("name-ending").AddProduction(prodNameEnding2);

            #endregion

            #region name-range

            // Name-led range: a name, whitespace, then a numeric book range or a book-word range,
            // each form checked by ValidateRange on the name and on the whole group.
            var prodNameRange1 = CreateProduction(
                (
                    fnGetElement("name")
                    .Validate(ValidateRange)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("word-ref-sep"))
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("book-asc"))
                ).Validate(ValidateRange));

            fnGetNonTerminal("name-range").AddProduction(prodNameRange1);

            var prodNameRange2 = CreateProduction(
                (
                    fnGetElement("name")
                    .Validate(ValidateRange)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("word-ref-sep"))
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("book-word-asc"))
                ).Validate(ValidateRange));

            fnGetNonTerminal("name-range").AddProduction(prodNameRange2);

            #endregion

            #region detect

            // Detection has a single alternative, name-range, so every detected reference begins
            // with a word from the name-table.
            var prodDetect = CreateProduction(
                fnGetElement("name-range"));

            fnGetNonTerminal("detect").AddProduction(prodDetect);

            #endregion

            #region parse

            // The base helper builds a parse production over book-range from the parse type and
            // the other arguments shown; it may return null, in which case only the name-range
            // alternative is added to parse.
            var prodParse1 = base.CreateProduction(
                parseType,
                60,
                null,
                null,
                fnGetElement("book-range"));

            if (prodParse1 != null)
                fnGetNonTerminal("parse").AddProduction(prodParse1);

            var prodParse2 = CreateProduction(
                fnGetElement("name-range"));

            fnGetNonTerminal("parse").AddProduction(prodParse2);

            // parse-level1, parse-level2 and parse-level3 start at the book, chapter and section
            // level respectively, and each also accepts a word-anchored range.
            var prodParse3 = CreateProduction(
                fnGetElement("anchored-range"));

            fnGetNonTerminal("parse-level1").AddProduction(prodParse3);

            var prodParse4 = CreateProduction(
                fnGetElement("book-range"));

            fnGetNonTerminal("parse-level1").AddProduction(prodParse4);

            var prodParse5 = CreateProduction(
                fnGetElement("anchored-range"));

            fnGetNonTerminal("parse-level2").AddProduction(prodParse5);

            var prodParse6 = CreateProduction(
                fnGetElement("chap-range"));

            fnGetNonTerminal("parse-level2").AddProduction(prodParse6);

            var prodParse7 = CreateProduction(
                fnGetElement("anchored-range"));

            fnGetNonTerminal("parse-level3").AddProduction(prodParse7);

            var prodParse8 = CreateProduction(
                fnGetElement("sec-range"));

            fnGetNonTerminal("parse-level3").AddProduction(prodParse8);

            // parse-none forwards to parse and parse-data-type forwards to parse-none, so all
            // three accept the same input.
            var prodParse9 = CreateProduction(
                fnGetElement("parse"));

            fnGetNonTerminal("parse-none").AddProduction(prodParse9);

            var prodParse10 = CreateProduction(
                fnGetElement("parse-none"));

            fnGetNonTerminal("parse-data-type").AddProduction(prodParse10);

            #endregion

            // Every non-terminal reached through fnGetElement is in this dictionary, including
            // names that only appear on the right side of a rule.
            return dictElements;
        }
    }
}
