/*
 * Defines a reference data type whose text is matched by a grammar of named elements. Each part of
 * a reference is mapped onto four ordered start fields and four ordered end fields.
 * GenerateGrammar fills one dictionary with several kinds of element: primitive recognizers from
 * the base class, title tables, punctuation rules, and a ladder of non-terminals for the Work,
 * Book, Chapter and Paragraph levels plus an Author level above them. Non-terminals are created on
 * first lookup by name, so a rule can name another before that one receives its productions. The
 * culture and parse type passed in shape punctuation matching and whether lists of references are
 * accepted. The parse-* entry rules at the end choose which levels a reference may start from.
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
    /// Gives its base class the field hierarchy and the grammar. It declares no fields of its own.
    /// </summary>
    public sealed class EusebiusDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Only forwards the name to the base constructor. Create is the path that also calls
        /// Initialize on the new instance.
        /// </summary>
        public EusebiusDataType(string strName)
            : base(strName)
        {
        }

        #region Override properties

        /// <summary>
        /// Start fields ordered from the outermost level to the innermost. The grammar below tags
        /// Work values start-field1, Book values start-field2, Chapter values start-field3 and
        /// Paragraph values start-field4. A fresh array is returned on every read.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2", "start-field3", "start-field4" };
            }
        }

        /// <summary>
        /// End-field counterpart with the same order and level mapping: end-field1 for Work through
        /// end-field4 for Paragraph. Keep both arrays aligned by index with the AsField names used
        /// in GenerateGrammar.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2", "end-field3", "end-field4" };
            }
        }

        #endregion

        /// <summary>
        /// Builds the type under the given name and runs Initialize on it before returning it as a
        /// DataType.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new EusebiusDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Builds and returns the name-to-element table for one culture and parse type. Each call
        /// creates a new dictionary and new non-terminals. Nothing built in one call is reused by
        /// another, apart from whatever the base-class properties and helpers return.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>>
            GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Every element lives in this one dictionary, which is also the return value. A name
            // used in any production refers to the entry stored here under that name.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up and, when it is absent, stores a new empty NonTerminal under it.
            // This is what lets rules name elements that get their productions further down; for
            // example, next-Paragraph names Paragraph-range well before Paragraph-range is filled.
            // Productions added later to that same object reach every rule that already refers to
            // it.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

            // The same lookup, cast so productions can be added. The `as` cast gives null when the
            // stored element is not a NonTerminal, so AddProduction targets must be names created
            // through fnGetElement or stored as NonTerminals.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str =>
                fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These Add calls must run before any fnGetElement lookup of the same names. A lookup
            // would insert an empty NonTerminal first, and Dictionary.Add would then throw on the
            // duplicate key.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // long-arabic is built in place with a single production of three parts. The first
            // digit group is tested against the pattern [0-9]{1,2}. Next comes a comma matched
            // through MatchString with the culture and parse type. The second digit group is
            // tested against [0-9]{3}. The With lambda adds that production to the new
            // non-terminal before it is stored.
            dictElements.Add

            (
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic")
                    .With(nonTerminal =>
                    {
                        // The combining function concatenates each part's Original text, so the
                        // comma stays in the result's text. The value is computed from parts 0 and
                        // 2 only. For "12,345" that gives 12 * 1000 + 345 = 12345. Each digit
                        // group's own value comes from int.Parse of its matched text.
                        nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        {
                            // The combined result carries the Arabic style, the same as each digit
                            // group's own result.
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str)
                            },
                            str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")
                        ),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str)
                            },
                            str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}")
                        )));
                    })
            );

            // Each title-table element is built by the base class from an element name and a key.
            // The prologue and introduction tables are used below only as alternative values for
            // the Chapter and Book levels.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));
            dictElements.Add("prologue-table", ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));
            dictElements.Add("introduction-table", ValuesFromTitleTable(culture, parseType, "introduction-table", "introduction"));

            // dash matches one character of the Unicode dash-punctuation class \p{Pd}, which
            // covers the hyphen-minus and the en and em dashes, among others. Whitespace on either
            // side is optional, and an absent space yields GrammarParsingResult.Empty.
            var production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // This production is the only one given to dash. range-separator below is built from
            // dash alone.
            fnGetNonTerminal("dash").AddProduction(production);

            // period is a culture-aware "." with optional whitespace on both sides. It is one of
            // the X-Y-separator choices between numbered levels.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("period").AddProduction(production);

            // colon has the same shape as period. It is also an X-Y-separator choice, so "3:4" and
            // "3.4" split levels in the same way.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("colon").AddProduction(production);

            // Unlike the three rules above, semicolon-ws requires its trailing whitespace. So "1;
            // 2" can match it, but "1;2" cannot match through this rule. It is used only as a
            // list-separator.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(@";", culture, parseType),
                fnGetElement("ws")
            );
            fnGetNonTerminal("semicolon-ws").AddProduction(production);

            // comma-ws also requires trailing whitespace. It is used as a list-separator, an
            // X-Y-separator and an X-YWord-separator, so the same ", " can fit more than one of
            // those rules.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(@",", culture, parseType),
                fnGetElement("ws")
            );
            fnGetNonTerminal("comma-ws").AddProduction(production);

            // Paragraph values accept only arabic numbers. Transform attaches the AsField marker,
            // so this match is tagged end-field4.
            production = CreateProduction
            (
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
            );

            fnGetNonTerminal("end-Paragraph-default").AddProduction(production);

            // The start counterpart uses the same arabic element, tagged start-field4.
            production = CreateProduction
            (
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
            );

            fnGetNonTerminal("start-Paragraph-default").AddProduction(production);

            // Chapter ends accept five kinds of value, each tagged end-field3. They are upper
            // roman, lower roman, arabic, and entries from the introduction and prologue tables,
            // added as alternatives of one non-terminal.
            production = CreateProduction
            (
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))
            );

            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))
            );

            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
            );

            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("introduction-table").Transform(GrammarParsingResult.AsField("end-field3"))
            );

            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field3"))
            );

            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            // start-Chapter-default repeats the same five kinds, tagged start-field3. When a kind
            // is added to the end list, add it here too.
            production = CreateProduction
            (
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))
            );

            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))
            );

            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
            );

            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("introduction-table").Transform(GrammarParsingResult.AsField("start-field3"))
            );

            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field3"))
            );

            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            // Book values take the same five kinds as Chapter. They are tagged end-field2 here and
            // start-field2 in the start-Book-default group that follows.
            production = CreateProduction
            (
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))
            );

            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))
            );

            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
            );

            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("introduction-table").Transform(GrammarParsingResult.AsField("end-field2"))
            );

            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2"))
            );

            fnGetNonTerminal("end-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))
            );

            fnGetNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))
            );

            fnGetNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
            );

            fnGetNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("introduction-table").Transform(GrammarParsingResult.AsField("start-field2"))
            );

            fnGetNonTerminal("start-Book-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2"))
            );

            fnGetNonTerminal("start-Book-default").AddProduction(production);

            // Work values come only from work-table, tagged end-field1 here and start-field1 in
            // the next production.
            production = CreateProduction
            (
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))
            );

            fnGetNonTerminal("end-Work-default").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))
            );

            fnGetNonTerminal("start-Work-default").AddProduction(production);

            // Author-default wraps author-table without an AsField transform. An author match
            // therefore tags none of the four start or end fields through this rule.
            production = CreateProduction
            (
                fnGetElement("author-table")
            );

            fnGetNonTerminal("Author-default").AddProduction(production);

            // list-separator is "; " or ", ". These are the two rules that require whitespace
            // after the mark, and they separate the items of a list of references.
            production = CreateProduction
            (
                fnGetElement("semicolon-ws")
            );

            fnGetNonTerminal("list-separator").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("comma-ws")
            );

            fnGetNonTerminal("list-separator").AddProduction(production);

            // range-separator is the dash alone. Every more-X rule puts it before an ending.
            production = CreateProduction
            (
                fnGetElement("dash")
            );

            fnGetNonTerminal("range-separator").AddProduction(production);

            // X-Y-separator joins numbered levels, such as Book to Chapter or Chapter to
            // Paragraph. It may be whitespace, comma-ws, colon or period. In "2.3.4", both periods
            // match here.
            production = CreateProduction
            (
                fnGetElement("ws")
            );

            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("comma-ws")
            );

            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("colon")
            );

            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("period")
            );

            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            // X-YWord-separator is narrower, allowing only whitespace or comma-ws. It sits between
            // Author and Work and between Work and Book, where a colon or period is not offered.
            production = CreateProduction
            (
                fnGetElement("ws")
            );

            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("comma-ws")
            );

            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            // The external forms are the Author-led and Work-led references. The Work-ending,
            // Author-ending, Work-range and Author-range rules they name receive their productions
            // further down.
            production = CreateProduction
            (
                fnGetElement("Work-ending")
            );

            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Author-ending")
            );

            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Work-range")
            );

            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Author-range")
            );

            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            // anchored-ending is either internal-anchored-ending or the external form. This method
            // adds no productions to internal-anchored-ending or internal-anchored-range; it only
            // creates them by lookup.
            production = CreateProduction
            (
                fnGetElement("internal-anchored-ending")
            );

            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("external-anchored-ending")
            );

            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("internal-anchored-range")
            );

            fnGetNonTerminal("anchored-range").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("external-anchored-range")
            );

            fnGetNonTerminal("anchored-range").AddProduction(production);

            // next-Paragraph is what may follow a list separator after a paragraph: either a full
            // anchored reference or a bare Paragraph-range. In "2.3.4; 5", the "5" after "; " can
            // match Paragraph-range as a start-field4 value.
            production = CreateProduction
            (
                fnGetElement("anchored-range")
            );

            fnGetNonTerminal("next-Paragraph").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Paragraph-range")
            );

            fnGetNonTerminal("next-Paragraph").AddProduction(production);

            // List continuations are added only when parseType is not ParseNone. The following
            // reference's result passes through GrammarParsingResult.AsNext. With ParseNone,
            // more-Paragraph-ending keeps only its empty alternative.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction
                (
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)
                );

                fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);
            }

            // The optional "undefined" element with an Empty default lets more-Paragraph-ending
            // succeed with nothing after it. This method only creates "undefined" by lookup.
            production = CreateProduction
            (
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);

            // Paragraph-ending-cont makes the list continuation optional. Its -default- wrapper
            // has this single alternative at Paragraph level, while the Chapter, Book and Work
            // versions add a descent to the level below.
            production = CreateProduction
            (
                fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("Paragraph-ending-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Paragraph-ending-cont")
            );

            fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(production);

            // desc-from-Paragraph-ending is the prefix in front of an end paragraph. It takes an
            // optional Book prefix, then an end chapter and an X-Y-separator. In "2.3.4-3.7", the
            // "3." before 7 matches here and is tagged end-field3.
            production = CreateProduction
            (
                fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Chapter-default"),
                fnGetElement("X-Y-separator")
            );

            fnGetNonTerminal("desc-from-Paragraph-ending").AddProduction(production);

            // An end paragraph number followed by its optional list continuation.
            production = CreateProduction
            (
                fnGetElement("end-Paragraph-default"),
                fnGetElement("Paragraph-default-ending-cont")
            );

            fnGetNonTerminal("Paragraph-ending-asc").AddProduction(production);

            // Paragraph-ending offers two alternatives: a whole anchored reference, or an end
            // paragraph with an optional Chapter or Book prefix. In "2.3.4-5", the "5" after the
            // dash matches the second alternative alone and is tagged end-field4.
            production = CreateProduction
            (
                fnGetElement("anchored-ending")
            );

            fnGetNonTerminal("Paragraph-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Paragraph-ending-asc")
            );

            fnGetNonTerminal("Paragraph-ending").AddProduction(production);

            // After a start paragraph, more-Paragraph takes a list separator and the next
            // reference (when lists are enabled), or a dash and then an ending. The ending may be
            // an anchored one, led by Work or Author, or a Paragraph-ending.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction
                (
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)
                );

                fnGetNonTerminal("more-Paragraph").AddProduction(production);
            }

            production = CreateProduction
            (
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            );

            fnGetNonTerminal("more-Paragraph").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("range-separator"),
                fnGetElement("Paragraph-ending")
            );

            fnGetNonTerminal("more-Paragraph").AddProduction(production);

            // Paragraph-cont makes more-Paragraph optional, so a lone paragraph number is
            // complete.
            production = CreateProduction
            (
                fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("Paragraph-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Paragraph-cont")
            );

            fnGetNonTerminal("Paragraph-default-cont").AddProduction(production);

            // desc-from-Paragraph is an optional Book prefix (desc-from-Chapter), then a start
            // chapter, then a separator. This is how "2.3.4" reaches Paragraph level from Book 2
            // and Chapter 3.
            production = CreateProduction
            (
                fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Chapter-default"),
                fnGetElement("X-Y-separator")
            );

            fnGetNonTerminal("desc-from-Paragraph").AddProduction(production);

            // Paragraph-asc is a start paragraph followed by its optional continuation.
            production = CreateProduction
            (
                fnGetElement("start-Paragraph-default"),
                fnGetElement("Paragraph-default-cont")
            );

            fnGetNonTerminal("Paragraph-asc").AddProduction(production);

            // Traced for "2.3.4": desc-from-Chapter takes "2" as start-field2 plus ".".
            // desc-from-Paragraph then adds "3" as start-field3 plus ".". Finally Paragraph-asc
            // takes "4" as start-field4 with an empty continuation.
            production = CreateProduction
            (
                fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Paragraph-asc")
            );

            fnGetNonTerminal("Paragraph-range").AddProduction(production);

            // next-Chapter mirrors next-Paragraph one level up: an anchored reference or a bare
            // Chapter-range.
            production = CreateProduction
            (
                fnGetElement("anchored-range")
            );

            fnGetNonTerminal("next-Chapter").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Chapter-range")
            );

            fnGetNonTerminal("next-Chapter").AddProduction(production);

            // As at Paragraph level, the list continuation exists only when parseType is not
            // ParseNone.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction
                (
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
                );

                fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            }

            production = CreateProduction
            (
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("more-Chapter-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("Chapter-ending-cont").AddProduction(production);

            // Chapter-default-ending-cont adds a descent to Chapter-ending-cont: an X-Y-separator
            // and then an end paragraph. Through it, an ending such as "5.2" sets end-field3 from
            // 5 and end-field4 from 2.
            production = CreateProduction
            (
                fnGetElement("Chapter-ending-cont")
            );

            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("X-Y-separator"),
                fnGetElement("Paragraph-ending-asc")
            );

            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            // desc-from-Chapter-ending is an end book plus a separator. It is the Book prefix used
            // by Chapter and Paragraph endings.
            production = CreateProduction
            (
                fnGetElement("end-Book-default"),
                fnGetElement("X-Y-separator")
            );

            fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(production);

            // An end chapter followed by its continuation, which can descend to an end paragraph.
            production = CreateProduction
            (
                fnGetElement("end-Chapter-default"),
                fnGetElement("Chapter-default-ending-cont")
            );

            fnGetNonTerminal("Chapter-ending-asc").AddProduction(production);

            // Chapter-ending offers three alternatives. The first is an anchored reference. The
            // second is an end chapter with an optional list continuation and no descent. The
            // third is a required Book prefix followed by Chapter-ending-asc. Without a book
            // prefix, this rule gives no path down to a paragraph ending.
            production = CreateProduction
            (
                fnGetElement("anchored-ending")
            );

            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("end-Chapter-default"),
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("desc-from-Chapter-ending"),
                fnGetElement("Chapter-ending-asc")
            );

            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            // more-Chapter is a list item (when lists are enabled), or a dash followed by an
            // anchored ending or a Chapter-ending.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction
                (
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
                );

                fnGetNonTerminal("more-Chapter").AddProduction(production);
            }

            production = CreateProduction
            (
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            );

            fnGetNonTerminal("more-Chapter").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("range-separator"),
                fnGetElement("Chapter-ending")
            );

            fnGetNonTerminal("more-Chapter").AddProduction(production);

            // Chapter-cont makes more-Chapter optional.
            production = CreateProduction
            (
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("Chapter-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Chapter-cont")
            );

            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

            // This descent lets a chapter continue with an X-Y-separator and a start paragraph. At
            // Chapter level, "3.4" then sets start-field3 from 3 and start-field4 from 4.
            production = CreateProduction
            (
                fnGetElement("X-Y-separator"),
                fnGetElement("Paragraph-asc")
            );

            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

            // desc-from-Chapter is a start book plus a separator. Chapter-range's second
            // alternative requires it, while desc-from-Paragraph takes it as optional.
            production = CreateProduction
            (
                fnGetElement("start-Book-default"),
                fnGetElement("X-Y-separator")
            );

            fnGetNonTerminal("desc-from-Chapter").AddProduction(production);

            // Chapter-asc is a start chapter followed by either its continuation or a descent to
            // Paragraph.
            production = CreateProduction
            (
                fnGetElement("start-Chapter-default"),
                fnGetElement("Chapter-default-cont")
            );

            fnGetNonTerminal("Chapter-asc").AddProduction(production);

            // Chapter-range's first alternative is a start chapter with an optional more-Chapter
            // and no descent. The second requires a Book prefix and may then descend through
            // Chapter-asc. So "3" matches the first alternative, while "2.3" and "2.3.4" match the
            // second.
            production = CreateProduction
            (
                fnGetElement("start-Chapter-default"),
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("Chapter-range").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("desc-from-Chapter"),
                fnGetElement("Chapter-asc")
            );

            fnGetNonTerminal("Chapter-range").AddProduction(production);

            // next-Book is an anchored reference or a Book-range.
            production = CreateProduction
            (
                fnGetElement("anchored-range")
            );

            fnGetNonTerminal("next-Book").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Book-range")
            );

            fnGetNonTerminal("next-Book").AddProduction(production);

            // The Book list continuation is also gated on parseType not being ParseNone.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction
                (
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
                );

                fnGetNonTerminal("more-Book-ending").AddProduction(production);
            }

            production = CreateProduction
            (
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("more-Book-ending").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("Book-ending-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Book-ending-cont")
            );

            fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);

            // A Book ending can descend through an X-Y-separator to a Chapter ending. For example,
            // "4.2.1" as an ending sets end-field2, end-field3 and end-field4 through
            // Chapter-ending-asc and Paragraph-ending-asc.
            production = CreateProduction
            (
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-ending-asc")
            );

            fnGetNonTerminal("Book-default-ending-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("end-Book-default"),
                fnGetElement("Book-default-ending-cont")
            );

            fnGetNonTerminal("Book-ending-asc").AddProduction(production);

            // Book-ending has a single form. Unlike the Chapter and Paragraph endings, it adds no
            // anchored-ending alternative of its own.
            production = CreateProduction
            (
                fnGetElement("Book-ending-asc")
            );

            fnGetNonTerminal("Book-ending").AddProduction(production);

            // more-Book follows the same pattern: a list item when lists are enabled, or a dash
            // with an anchored ending or a Book-ending.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction
                (
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
                );

                fnGetNonTerminal("more-Book").AddProduction(production);
            }

            production = CreateProduction
            (
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            );

            fnGetNonTerminal("more-Book").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("range-separator"),
                fnGetElement("Book-ending")
            );

            fnGetNonTerminal("more-Book").AddProduction(production);

            // Book-cont makes more-Book optional.
            production = CreateProduction
            (
                fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("Book-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Book-cont")
            );

            fnGetNonTerminal("Book-default-cont").AddProduction(production);

            // The descent from Book goes through an X-Y-separator into Chapter-asc, which can
            // itself descend to Paragraph.
            production = CreateProduction
            (
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-asc")
            );

            fnGetNonTerminal("Book-default-cont").AddProduction(production);

            // Book-asc is a start book followed by its continuation or descent. Book-range has
            // Book-asc as its only form.
            production = CreateProduction
            (
                fnGetElement("start-Book-default"),
                fnGetElement("Book-default-cont")
            );

            fnGetNonTerminal("Book-asc").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Book-asc")
            );

            fnGetNonTerminal("Book-range").AddProduction(production);

            // next-Work has only the anchored-reference alternative and no bare Work-range.
            production = CreateProduction
            (
                fnGetElement("anchored-range")
            );

            fnGetNonTerminal("next-Work").AddProduction(production);

            // The Work list continuation is gated on parseType like the other levels.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction
                (
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
                );

                fnGetNonTerminal("more-Work-ending").AddProduction(production);
            }

            production = CreateProduction
            (
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            );

            fnGetNonTerminal("more-Work-ending").AddProduction(production);

            // This CreateProduction overload also takes parseType along with null and zero
            // arguments, and it may return null. In that case Work-ending-cont gets no alternative
            // from here.
            production = CreateProduction
            (
                parseType,
                null,
                0,
                null,
                fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty)
            );

            if (production != null)
                fnGetNonTerminal("Work-ending-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Work-ending-cont")
            );

            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            // Work-default-ending-cont offers the continuation, or an X-YWord-separator followed
            // by a Book ending. A Work-led ending can therefore reach down to end-field4.
            production = CreateProduction
            (
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-ending-asc")
            );

            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            // Work-ending-asc is an end work from work-table followed by its continuation or
            // descent. Work-ending uses this single form.
            production = CreateProduction
            (
                fnGetElement("end-Work-default"),
                fnGetElement("Work-default-ending-cont")
            );

            fnGetNonTerminal("Work-ending-asc").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Work-ending-asc")
            );

            fnGetNonTerminal("Work-ending").AddProduction(production);

            // more-Work offers a list item or a dash with an anchored ending. It has no separate
            // Work-ending alternative, and the Work-led ending is reached through
            // anchored-ending's external form.
            if (parseType != ParseType.ParseNone)
            {
                production = CreateProduction
                (
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
                );

                fnGetNonTerminal("more-Work").AddProduction(production);
            }

            production = CreateProduction
            (
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            );

            fnGetNonTerminal("more-Work").AddProduction(production);

            // Work-cont uses the same null-returning overload, so it may be left without this
            // alternative.
            production = CreateProduction
            (
                parseType,
                null,
                0,
                null,
                fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty)
            );

            if (production != null)
                fnGetNonTerminal("Work-cont").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Work-cont")
            );

            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            // Descent from a work goes through an X-YWord-separator into Book-asc. For example, a
            // work-table entry, a space, then "2.3.4" fills start-field1 through start-field4.
            production = CreateProduction
            (
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-asc")
            );

            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            // Work-asc is a start work followed by its continuation or descent. Work-range has
            // Work-asc as its only form.
            production = CreateProduction
            (
                fnGetElement("start-Work-default"),
                fnGetElement("Work-default-cont")
            );

            fnGetNonTerminal("Work-asc").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Work-asc")
            );

            fnGetNonTerminal("Work-range").AddProduction(production);

            // Author-default-ending-cont has only the descent alternative. An author ending must
            // be followed by an X-YWord-separator and a Work ending.
            production = CreateProduction
            (
                fnGetElement("X-YWord-separator"),
                fnGetElement("Work-ending-asc")
            );

            fnGetNonTerminal("Author-default-ending-cont").AddProduction(production);

            // Author-ending-asc, which is also the only form of Author-ending, is an author-table
            // entry followed by that required Work ending.
            production = CreateProduction
            (
                fnGetElement("Author-default"),
                fnGetElement("Author-default-ending-cont")
            );

            fnGetNonTerminal("Author-ending-asc").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Author-ending-asc")
            );

            fnGetNonTerminal("Author-ending").AddProduction(production);

            // Author-default-cont likewise requires a work after the author, and there is no
            // author-only alternative.
            production = CreateProduction
            (
                fnGetElement("X-YWord-separator"),
                fnGetElement("Work-asc")
            );

            fnGetNonTerminal("Author-default-cont").AddProduction(production);

            // Author-asc is an author followed by a Work-asc. Author-range has it as its only
            // form.
            production = CreateProduction
            (
                fnGetElement("Author-default"),
                fnGetElement("Author-default-cont")
            );

            fnGetNonTerminal("Author-asc").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("Author-asc")
            );

            fnGetNonTerminal("Author-range").AddProduction(production);

            // detect, parse-none, parse-data-type and parse-level0-anchors all resolve to
            // external-anchored-range, so they accept only references led by an Author or a Work.
            production = CreateProduction
            (
                fnGetElement("external-anchored-range")
            );

            fnGetNonTerminal("detect").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("detect")
            );

            fnGetNonTerminal("parse-none").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("external-anchored-range")
            );

            fnGetNonTerminal("parse-data-type").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("external-anchored-range")
            );

            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            // Each parse-levelN-anchors chains to the anchors of the level below, ending at
            // parse-level0-anchors. parse-level0 and parse-level1 add nothing beyond their
            // anchors.
            production = CreateProduction
            (
                fnGetElement("parse-level0-anchors")
            );

            fnGetNonTerminal("parse-level0").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("parse-level0-anchors")
            );

            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("parse-level1-anchors")
            );

            fnGetNonTerminal("parse-level1").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("parse-level1-anchors")
            );

            fnGetNonTerminal("parse-level2-anchors").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("parse-level2-anchors")
            );

            fnGetNonTerminal("parse-level2").AddProduction(production);

            // parse-level2 also accepts a bare Book-range, so a reference may start at Book level
            // with no work in front.
            production = CreateProduction
            (
                fnGetElement("Book-range")
            );

            fnGetNonTerminal("parse-level2").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("parse-level2-anchors")
            );

            fnGetNonTerminal("parse-level3-anchors").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("parse-level3-anchors")
            );

            fnGetNonTerminal("parse-level3").AddProduction(production);

            // parse-level3 adds Chapter-range. Its anchors chain does not include Book-range, so a
            // bare book start is not offered at this level.
            production = CreateProduction
            (
                fnGetElement("Chapter-range")
            );

            fnGetNonTerminal("parse-level3").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("parse-level3-anchors")
            );

            fnGetNonTerminal("parse-level4-anchors").AddProduction(production);

            production = CreateProduction
            (
                fnGetElement("parse-level4-anchors")
            );

            fnGetNonTerminal("parse-level4").AddProduction(production);

            // parse-level4 adds Paragraph-range. That rule still covers "2.3.4" through its
            // optional Book and Chapter prefixes.
            production = CreateProduction
            (
                fnGetElement("Paragraph-range")
            );

            fnGetNonTerminal("parse-level4").AddProduction(production);

            // The dictionary holds every element created above under the names used in the
            // lookups. This includes names only created by lookup and never given productions
            // here.
            return dictElements;
        }
    }
}
