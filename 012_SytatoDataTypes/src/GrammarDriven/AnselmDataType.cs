/*
 * Defines a four-level reference type (Work, Book, Chapter and Paragraph) that text is parsed into
 * through a grammar and that is stored as numeric hierarchy points. GenerateGrammar builds a
 * dictionary of named grammar elements for a given culture and parse type. The start and end
 * variants of each level tag their values with the start-fieldN and end-fieldN names that
 * StartHierarchy and EndHierarchy list in level order. At every level the rules allow a range
 * joined by a dash, a descent to the next level down and, unless the parse type is
 * ParseByHierarchy, a list of further references. PointToStringData and PointValuesFromStringData
 * convert a point to and from a compact dotted form: up to three numbers and, after the third, a
 * single letter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// The base class drives parsing and conversion through the overrides below: two field-name
    /// lists, the grammar, and the two string conversions.
    /// </summary>
    public sealed class AnselmDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Matches the whole string only: one to three dot-separated digit runs, then after the
        /// third an optional letter a or b in either case. Each later group is nested inside the
        /// one before, so a field can appear only when every earlier field does. For example, 3.a
        /// is rejected because a letter may only follow a third number. ExplicitCapture stops the
        /// unnamed nesting groups from capturing, which leaves only the four named groups.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex(
            @"^(?'field1'[0-9]+)(\.(?'field2'[0-9]+)(\.(?'field3'[0-9]+)(\.(?'field4'[ab]))?)?)?$",
            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        public AnselmDataType(string strName)
            : base(strName)
        {
        }
        /// <summary>
        /// Field names for the start point, from field1 at the top level down to field4 for the
        /// paragraph letter. The start-...-default rules in GenerateGrammar tag their values with
        /// exactly these strings, so renaming one here means changing the matching AsField call
        /// too. Each read builds a new array.
        /// </summary>
        protected override String[] StartHierarchy
        {
            get { return new String[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }
        /// <summary>
        /// End-point counterpart of StartHierarchy; its names must match the AsField calls in the
        /// end-...-default rules.
        /// </summary>
        protected override String[] EndHierarchy
        {
            get { return new String[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }
        /// <summary>
        /// Runs Initialize on the new instance before returning it; the constructor alone does not
        /// call Initialize.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, String strName)
        {
            var dt = new AnselmDataType(strName);
            dt.Initialize();
            return dt;
        }
        /// <summary>
        /// Elements are created lazily. fnGetElement returns the entry stored under a name, or
        /// stores and returns a fresh empty NonTerminal. This lets a rule refer to a nonterminal
        /// whose productions are added later; for example, Work-ending is used long before its own
        /// rule is built. Each further AddProduction call on the same name adds another alternative
        /// to that nonterminal. The culture only reaches MatchString and the title tables; the
        /// parse type also controls the ParseByHierarchy checks and the two CreateProduction calls
        /// that may return null.
        /// </summary>
        protected override Dictionary<String, IProductionElement<String, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<String, IProductionElement<String, GrammarParsingResult>>();
            Func<String, IProductionElement<String, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Narrowing accessor used only for names given rules in this method; the as cast
            // yields null for an element that is not a NonTerminal.
            Func<String, NonTerminal<String, GrammarParsingResult>> fnNT = str => fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;

            // The fixed elements come from the base class and must be added before any
            // fnGetElement lookup of the same name. If a lookup stored a placeholder first, the
            // Add here would throw, because Dictionary.Add rejects a duplicate key.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // One or two digits, a culture-matched comma, and then three digits form a single
            // Arabic number. The result keeps the joined original text and weights the first part
            // by 1000. For 12,345 the value is 12 * 1000 + 345 = 12345; list[1], the comma, adds
            // nothing to the value.
            dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic").With(
                nonTerminal => nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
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

            // Work values come only from the work title table. The preface table gives an
            // alternative to a book number; see start-Book-default and end-Book-default.
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, @"work-table", @"work"));
            dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType, @"preface-table", @"preface"));

            // A dash is any character in the Unicode dash-punctuation category (\p{Pd}), with
            // optional whitespace on each side. So both 3-5 and 3 - 5 join a range.
            var production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex("\\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnNT("dash").AddProduction(production);

            // Period and colon likewise allow whitespace on both sides, but neither side requires
            // it.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnNT("period").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnNT("colon").AddProduction(production);

            // Unlike period and colon, a semicolon or comma must be followed by whitespace,
            // because the trailing ws here is not optional. For example, 3, 4 matches comma-ws but
            // 3,4 does not.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws"));
            fnNT("semicolon-ws").AddProduction(production);

            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws"));
            fnNT("comma-ws").AddProduction(production);

            // Matches whitespace or nothing; it lets chapter and paragraph be written with no
            // separator at all.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnNT("optional-ws").AddProduction(production);

            // Leaf values: a paragraph is an upper- or lower-case letter, a chapter is an Arabic
            // number, a book is an Arabic number or a preface title, and a work is a work-table
            // title. Each value is tagged with its level's field name for either the start point
            // or the end point of a range.
            production = CreateProduction(
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField(@"end-field4")));
            fnNT("end-Paragraph-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(@"end-field4")));
            fnNT("end-Paragraph-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField(@"start-field4")));
            fnNT("start-Paragraph-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(@"start-field4")));
            fnNT("start-Paragraph-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField(@"end-field3")));
            fnNT("end-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField(@"start-field3")));
            fnNT("start-Chapter-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField(@"end-field2")));
            fnNT("end-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField(@"end-field2")));
            fnNT("end-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField(@"start-field2")));
            fnNT("start-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("preface-table").Transform(GrammarParsingResult.AsField(@"start-field2")));
            fnNT("start-Book-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField(@"end-field1")));
            fnNT("end-Work-default").AddProduction(production);

            production = CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField(@"start-field1")));
            fnNT("start-Work-default").AddProduction(production);

            // A list item follows either a semicolon or a comma, each with whitespace after it.
            production = CreateProduction(
                fnGetElement("semicolon-ws"));
            fnNT("list-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws"));
            fnNT("list-separator").AddProduction(production);

            // Ranges are joined by a dash only.
            production = CreateProduction(
                fnGetElement("dash"));
            fnNT("range-separator").AddProduction(production);

            // Between book and chapter the separator is whitespace, a comma with whitespace, a
            // colon or a period, so 2 14, 2:14 and 2.14 all descend from book 2 to chapter 14.
            // Because comma-ws is also a list separator, 2, 14 fits both readings, and the grammar
            // keeps both alternatives.
            production = CreateProduction(
                fnGetElement("ws"));
            fnNT("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws"));
            fnNT("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("colon"));
            fnNT("X-Y-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("period"));
            fnNT("X-Y-separator").AddProduction(production);

            // Between chapter and paragraph the separator may be empty as well, so 14a and 14 a
            // both give chapter 14, paragraph a.
            production = CreateProduction(
                fnGetElement("optional-ws"));
            fnNT("Arabic-Letter-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws"));
            fnNT("Arabic-Letter-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("colon"));
            fnNT("Arabic-Letter-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("period"));
            fnNT("Arabic-Letter-separator").AddProduction(production);

            // Between work and book, only whitespace or a comma with whitespace is allowed.
            production = CreateProduction(
                fnGetElement("ws"));
            fnNT("X-YWord-separator").AddProduction(production);

            production = CreateProduction(
                fnGetElement("comma-ws"));
            fnNT("X-YWord-separator").AddProduction(production);

            // The external anchored forms are the full Work-level rules, which start from a work
            // title. Every level's continuation accepts them after a dash or a list separator.
            production = CreateProduction(
                fnGetElement("Work-ending"));
            fnNT("external-anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-range"));
            fnNT("external-anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("internal-anchored-ending"));
            fnNT("anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-ending"));
            fnNT("anchored-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("internal-anchored-range"));
            fnNT("anchored-range").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnNT("anchored-range").AddProduction(production);

            // A list item after a paragraph may be an anchored reference or a bare paragraph
            // range.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnNT("next-Paragraph").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Paragraph-range"));
            fnNT("next-Paragraph").AddProduction(production);

            // List continuations exist only when the parse type is not ParseByHierarchy; in that
            // mode a reference cannot continue into a list. The following item's result goes
            // through AsNext before it joins this one.
            if (parseType != ParseType.ParseByHierarchy)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph")
                        .Transform(GrammarParsingResult.AsNext));
                fnNT("more-Paragraph-ending").AddProduction(production);
            }

            // AsOptional lets this alternative match empty input. In ParseByHierarchy mode it is
            // the only alternative for more-Paragraph-ending.
            production = CreateProduction(
                fnGetElement(@"undefined").AsOptional(GrammarParsingResult.Empty));

            fnNT("more-Paragraph-ending").AddProduction(production);

            // At paragraph level these two wrappers only make the list continuation optional. The
            // higher levels give their default-ending-cont a second alternative that descends one
            // level.
            production = CreateProduction(
                fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
            fnNT("Paragraph-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Paragraph-ending-cont"));
            fnNT("Paragraph-default-ending-cont").AddProduction(production);

            // Optional prefix of a paragraph end: an end chapter number and its separator,
            // optionally preceded by an end book number and an X-Y separator. This lets the end of
            // a range repeat the chapter, as in 14 a-15 b.
            production = CreateProduction(
                fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Chapter-default"),
                fnGetElement("Arabic-Letter-separator")
                );
            fnNT("desc-from-Paragraph-ending").AddProduction(production);

            // A paragraph-level end: the end letter followed by an optional list continuation.
            production = CreateProduction(
                fnGetElement("end-Paragraph-default"),
                fnGetElement("Paragraph-default-ending-cont"));
            fnNT("Paragraph-ending-asc").AddProduction(production);

            // A paragraph range may instead end in a full anchored reference.
            production = CreateProduction(
                fnGetElement("anchored-ending"));
            fnNT("Paragraph-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Paragraph-ending-asc"));
            fnNT("Paragraph-ending").AddProduction(production);

            if (parseType != ParseType.ParseByHierarchy)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph")
                        .Transform(GrammarParsingResult.AsNext));
                fnNT("more-Paragraph").AddProduction(production);
            }

            // After a paragraph start, a dash leads either to an anchored end or to a paragraph
            // end, with or without its chapter and book prefix. Examples are 14 a-c and 14 a-15 b.
            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnNT("more-Paragraph").AddProduction(production);

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Paragraph-ending"));
            fnNT("more-Paragraph").AddProduction(production);

            // Wrapped as optional so that a single letter with no continuation is still accepted.
            production = CreateProduction(
                fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));

            fnNT("Paragraph-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Paragraph-cont"));
            fnNT("Paragraph-default-cont").AddProduction(production);

            // Optional prefix of a start paragraph: a chapter number and its separator, optionally
            // preceded by a book number and an X-Y separator.
            production = CreateProduction(
                fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Chapter-default"),
                fnGetElement("Arabic-Letter-separator"));
            fnNT("desc-from-Paragraph").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Paragraph-default"),
                fnGetElement("Paragraph-default-cont"));
            fnNT("Paragraph-asc").AddProduction(production);

            // A paragraph-level reference has an optional book/chapter prefix, the start letter,
            // and then an optional range or list continuation. Parsing 14 a-c: chapter 14 goes to
            // start-field3, a goes to start-field4, then the dash is read, and c goes to
            // end-field4.
            production = CreateProduction(
                fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Paragraph-asc"));
            fnNT("Paragraph-range").AddProduction(production);

            // After a chapter, a list item may be an anchored reference or a chapter range.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnNT("next-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-range"));
            fnNT("next-Chapter").AddProduction(production);

            if (parseType != ParseType.ParseByHierarchy)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter")
                        .Transform(GrammarParsingResult.AsNext));
                fnNT("more-Chapter-ending").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnNT("more-Chapter-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnNT("Chapter-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-ending-cont"));
            fnNT("Chapter-default-ending-cont").AddProduction(production);

            // A chapter end may stop at the chapter or descend, through the chapter-letter
            // separator, to a paragraph end.
            production = CreateProduction(
                fnGetElement("Arabic-Letter-separator"),
                fnGetElement("Paragraph-ending-asc"));
            fnNT("Chapter-default-ending-cont").AddProduction(production);

            // Book prefix on the end side; the Chapter-ending alternative that uses it requires
            // it.
            production = CreateProduction(
                fnGetElement("end-Book-default"),
                fnGetElement("X-Y-separator"));
            fnNT("desc-from-Chapter-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Chapter-default"),
                fnGetElement("Chapter-default-ending-cont"));
            fnNT("Chapter-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("anchored-ending"));
            fnNT("Chapter-ending").AddProduction(production);

            // A bare chapter end, as in 14-15, followed by an optional list continuation; this
            // form cannot descend to a paragraph.
            production = CreateProduction(
                fnGetElement("end-Chapter-default"),
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnNT("Chapter-ending").AddProduction(production);

            // With a book prefix, a chapter end can descend to a paragraph through
            // Chapter-ending-asc, as in 14-2 15 b.
            production = CreateProduction(
                fnGetElement("desc-from-Chapter-ending"),
                fnGetElement("Chapter-ending-asc"));
            fnNT("Chapter-ending").AddProduction(production);

            if (parseType != ParseType.ParseByHierarchy)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter")
                        .Transform(GrammarParsingResult.AsNext));
                fnNT("more-Chapter").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnNT("more-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Chapter-ending"));
            fnNT("more-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));

            fnNT("Chapter-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-cont"));
            fnNT("Chapter-default-cont").AddProduction(production);

            // On the start side, a chapter number is followed either by the chapter continuation
            // or by a separator and a paragraph start that carries its own continuation.
            production = CreateProduction(
                fnGetElement("Arabic-Letter-separator"),
                fnGetElement("Paragraph-asc"));
            fnNT("Chapter-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Book-default"),
                fnGetElement("X-Y-separator"));
            fnNT("desc-from-Chapter").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Chapter-default"),
                fnGetElement("Chapter-default-cont"));
            fnNT("Chapter-asc").AddProduction(production);

            // A bare chapter number with an optional continuation; it does not descend here. A
            // chapter followed by a paragraph is matched by Paragraph-range instead, through
            // desc-from-Paragraph.
            production = CreateProduction(
                fnGetElement("start-Chapter-default"),
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnNT("Chapter-range").AddProduction(production);

            // A book-prefixed chapter start, which may descend to a paragraph through Chapter-asc.
            production = CreateProduction(
                fnGetElement("desc-from-Chapter"),
                fnGetElement("Chapter-asc"));
            fnNT("Chapter-range").AddProduction(production);

            // After a book, a list item may be an anchored reference or another book range.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnNT("next-Book").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Book-range"));
            fnNT("next-Book").AddProduction(production);

            if (parseType != ParseType.ParseByHierarchy)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book")
                        .Transform(GrammarParsingResult.AsNext));
                fnNT("more-Book-ending").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

            fnNT("more-Book-ending").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty));
            fnNT("Book-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Book-ending-cont"));
            fnNT("Book-default-ending-cont").AddProduction(production);

            // A book end can descend to a chapter end through an X-Y separator.
            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-ending-asc"));
            fnNT("Book-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Book-default"),
                fnGetElement("Book-default-ending-cont"));
            fnNT("Book-ending-asc").AddProduction(production);

            // Book-ending has only the ascending form. A dash followed by an anchored end is still
            // offered through more-Book.
            production = CreateProduction(
                fnGetElement("Book-ending-asc"));
            fnNT("Book-ending").AddProduction(production);

            if (parseType != ParseType.ParseByHierarchy)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book")
                        .Transform(GrammarParsingResult.AsNext));
                fnNT("more-Book").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnNT("more-Book").AddProduction(production);

            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Book-ending"));
            fnNT("more-Book").AddProduction(production);

            production = CreateProduction(
                fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty));

            fnNT("Book-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Book-cont"));
            fnNT("Book-default-cont").AddProduction(production);

            // A book start can descend to a chapter-level start through an X-Y separator.
            production = CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-asc"));
            fnNT("Book-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Book-default"),
                fnGetElement("Book-default-cont"));
            fnNT("Book-asc").AddProduction(production);

            // A book range has no prefix alternative; the level above it is reached only through
            // the work rules.
            production = CreateProduction(
                fnGetElement("Book-asc"));
            fnNT("Book-range").AddProduction(production);

            // After a work, a list item must be another anchored reference.
            production = CreateProduction(
                fnGetElement("anchored-range"));
            fnNT("next-Work").AddProduction(production);

            if (parseType != ParseType.ParseByHierarchy)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work")
                        .Transform(GrammarParsingResult.AsNext));
                fnNT("more-Work-ending").AddProduction(production);
            }

            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnNT("more-Work-ending").AddProduction(production);
            // This CreateProduction overload takes the parse type plus three more arguments and
            // may return null. When it does, the null check leaves Work-ending-cont without this
            // production.
            production = CreateProduction(
                parseType, null, 0, null,
                fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnNT("Work-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-ending-cont"));
            fnNT("Work-default-ending-cont").AddProduction(production);

            // A work end can descend to a book end through the work-book separator, that is,
            // whitespace or a comma with whitespace after the title.
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-ending-asc"));
            fnNT("Work-default-ending-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("end-Work-default"),
                fnGetElement("Work-default-ending-cont"));
            fnNT("Work-ending-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-ending-asc"));
            fnNT("Work-ending").AddProduction(production);

            if (parseType != ParseType.ParseByHierarchy)
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work")
                        .Transform(GrammarParsingResult.AsNext));
                fnNT("more-Work").AddProduction(production);
            }

            // A dash after a work start leads only to a full anchored end; there is no bare
            // work-level end.
            production = CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));
            fnNT("more-Work").AddProduction(production);

            // This uses the same nullable overload as Work-ending-cont, so Work-cont gets this
            // production only when the call returns a value.
            production = CreateProduction(
                parseType, null, 0, null,
                fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));

            if (production != null)
            fnNT("Work-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-cont"));
            fnNT("Work-default-cont").AddProduction(production);

            // A work start can descend to a book-level start through the work-book separator.
            production = CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-asc"));
            fnNT("Work-default-cont").AddProduction(production);

            production = CreateProduction(
                fnGetElement("start-Work-default"),
                fnGetElement("Work-default-cont"));
            fnNT("Work-asc").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Work-asc"));
            fnNT("Work-range").AddProduction(production);

            // Detection and data-type parsing accept only anchored references, that is, ones that
            // start from a work title.
            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnNT("detect").AddProduction(production);

            production = CreateProduction(
                fnGetElement("detect"));
            fnNT("parse-none").AddProduction(production);

            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnNT("parse-data-type").AddProduction(production);

            // Each parse-levelN-anchors rule chains to the one below, so all of them reduce to
            // external-anchored-range. From level 2 up, the parse-levelN rule also accepts a bare
            // range at that depth: Book-range at 2, Chapter-range at 3 and Paragraph-range at 4.
            production = CreateProduction(
                fnGetElement("external-anchored-range"));
            fnNT("parse-level0-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level0-anchors"));
            fnNT("parse-level0").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level0-anchors"));
            fnNT("parse-level1-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level1-anchors"));
            fnNT("parse-level1").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level1-anchors"));
            fnNT("parse-level2-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level2-anchors"));
            fnNT("parse-level2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Book-range"));
            fnNT("parse-level2").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level2-anchors"));
            fnNT("parse-level3-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level3-anchors"));
            fnNT("parse-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Chapter-range"));
            fnNT("parse-level3").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level3-anchors"));
            fnNT("parse-level4-anchors").AddProduction(production);

            production = CreateProduction(
                fnGetElement("parse-level4-anchors"));
            fnNT("parse-level4").AddProduction(production);

            production = CreateProduction(
                fnGetElement("Paragraph-range"));
            fnNT("parse-level4").AddProduction(production);

            // The dictionary holds the fixed elements, the two title tables, long-arabic, and
            // every name that fnGetElement touched, including the placeholders created on first
            // reference.
            return dictElements;
        }

        /// <summary>
        /// Writes up to four values joined by periods: the first three with ToString and the fourth
        /// with ToLowerCaseString. Values beyond the fourth are not written, and a point with no
        /// values gives an empty string. The values 2, 14 and 3 give 2.14.3.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var builder = new StringBuilder();
            var collection = point.Values;
            int count = collection.Count;
            if (count > 0)
            {
                builder.Append(collection[0].ToString());
                if (count > 1)
                {
                    builder.Append('.');
                    builder.Append(collection[1].ToString());
                    if (count > 2)
                    {
                        builder.Append('.');
                        builder.Append(collection[2].ToString());
                        if (count > 3)
                        {
                            builder.Append('.');
                            builder.Append(collection[3].ToLowerCaseString());
                        }
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Parses the dotted form back into values by matching the whole segment text against
        /// s_reStringFormatReference. A string that does not match raises FormatException, whose
        /// message quotes segData.Owner rather than the segment itself. A digit run beyond the
        /// Int32 range makes int.Parse throw OverflowException.
        /// </summary>
        protected override Int32[] PointValuesFromStringData(StringSegment segData)
        {
            var match = s_reStringFormatReference.Match(segData.ToString());
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            var listInts = new List<Int32>();
            // The pattern requires field1, so this check passes on every successful match. The
            // nested checks mirror the regex, where a field is present only together with every
            // earlier field.
            var group = match.Groups["field1"];
            if (group.Success)
            {
                listInts.Add(int.Parse(group.Value));
                group = match.Groups["field2"];
                if (group.Success)
                {
                    listInts.Add(int.Parse(group.Value));
                    group = match.Groups["field3"];
                    if (group.Success)
                    {
                        listInts.Add(int.Parse(group.Value));
                        group = match.Groups["field4"];
                        if (group.Success)
                        {
                            // The letter is converted with the ToInteger extension rather than
                            // int.Parse.
                            listInts.Add(group.Value.ToInteger());
                        }
                        else if (listInts[2] == 0)
                        {
                            // A third value of 0 with no letter is dropped. So 2.14.0 yields 2 and
                            // 14, while 2.14.0.a keeps all four values.
                            listInts.RemoveAt(2);
                        }
                    }
                }
            }
            // The result holds one to four values, in the same order as the fields in the string.
            return listInts.ToArray();
        }
    }
}
