/*
 * Builds a grammar for values that name a Column by Roman numeral or table word and a Line by
 * Arabic number. Such values may be led by a Title word and joined into ranges or lists.
 * GenerateGrammar fills a dictionary of named grammar elements. A few leaf elements from the base
 * class and two table-backed word lists are registered first. Every other name is a NonTerminal,
 * created the first time it is mentioned and given its alternatives by later AddProduction calls.
 * Matched numbers are tagged into the start and end field pairs that StartHierarchy and
 * EndHierarchy list, and some list alternatives exist only when the parse type is not
 * AbbrevValueOnly.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Column values are tagged into field1 and Line values into field2. A full value such as iv.12
    /// fills both start fields. A bare Line value fills only start-field2, and the grammar accepts
    /// it only under the parse-level1 and parse-level2 anchors.
    /// </summary>
    public sealed class HammurabiLouvreDataType : GrammarDrivenDataTypeBase
    {
        public HammurabiLouvreDataType(string strName) : base(strName) { }

        /// <summary>
        /// These are the field names that start values get through AsField in GenerateGrammar:
        /// field1 holds the Column part and field2 the Line part. A new array is built on each
        /// read.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2" };
            }
        }


        /// <summary>
        /// These are the end-of-range counterparts, filled by the end-* defaults when a range
        /// separator is followed by an anchored ending.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2" };
            }
        }


        /// <summary>
        /// Builds the type and runs Initialize on it before returning it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dtHammurabiLouvre = new HammurabiLouvreDataType(strName);
            dtHammurabiLouvre.Initialize();
            return dtHammurabiLouvre;
        }


        /// <summary>
        /// Builds the grammar for one culture and parse type. MatchString receives both, so
        /// punctuation matching can depend on them, and parseType also decides which list and
        /// detect alternatives are added. Returns the whole name-to-element map.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Looks a name up and, when it is absent, registers an empty NonTerminal under it
            // through GetOrAddValue. This lets productions mention names such as Line-ending
            // before their own alternatives are added further down.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str, () => { return new NonTerminal<string, GrammarParsingResult>(str); });

            // The as cast yields null for an entry that is not a NonTerminal. Only names created
            // through fnGetElement should be given productions through this helper.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
            Production<string, GrammarParsingResult> pro;

            // These leaf elements must be added before any fnGetElement call names them. Otherwise
            // a NonTerminal would already sit under the key, and Dictionary.Add would throw on the
            // duplicate.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // long-arabic is a one- or two-digit number, followed by a comma, followed by three digits.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal => nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    (list) => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                        str => Regex.IsMatch(str, "[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                        str => Regex.IsMatch(str, "[0-9]{3}"))))));

            // Title-table and ColumnWord-table take their values from lookup tables.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            // Both tables go through the same helper and differ only in the element name and the
            // table key passed last.
            dictElements.Add("ColumnWord-table", ValuesFromTitleTable(culture, parseType, "ColumnWord-table", "column"));

            // Dash matches any Unicode dash-punctuation character (\p{Pd}), so hyphens and en or
            // em dashes all mark a range, with optional whitespace on either side.
            pro = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("dash").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString("+", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("plus").AddProduction(pro);

            // Semicolon and comma need whitespace after them, because their trailing ws is not
            // wrapped in AsOptional. So "1; 2" fits semicolon-ws but "1;2" does not.
            pro = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
            fnGetNonTerminal("semicolon-ws").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
            fnGetNonTerminal("comma-ws").AddProduction(pro);

            // Period and colon, like dash, allow whitespace on either side but do not need it, so
            // iv.12 and iv . 12 both fit.
            pro = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("period").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("colon").AddProduction(pro);

            // Line values are Arabic numbers tagged into field2; the start and end variants differ
            // only in the field name.
            pro = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerminal("end-Line-default").AddProduction(pro);

            pro = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerminal("start-Line-default").AddProduction(pro);

            // Column values accept lower or upper Roman numerals as two alternatives of the same
            // non-terminal, and both are tagged into field1.
            pro = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Column-default").AddProduction(pro);

            pro = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Column-default").AddProduction(pro);

            pro = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Column-default").AddProduction(pro);

            pro = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Column-default").AddProduction(pro);

            // The word defaults wrap the table elements in their own non-terminals, which is the
            // form the ColumnWord and Title productions below refer to.
            pro = CreateProduction(fnGetElement("ColumnWord-table"));
            fnGetNonTerminal("ColumnWord-default").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Title-table"));
            fnGetNonTerminal("Title-default").AddProduction(pro);

            // List items are separated by a semicolon or a comma, each needing trailing
            // whitespace; range ends are separated only by a dash.
            pro = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(pro);

            pro = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(pro);

            pro = CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(pro);

            // Between a Column and its Line, bare whitespace, a comma, a period or a colon may
            // appear, so iv 12, iv, 12, iv.12 and iv:12 are all alternatives.
            pro = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(pro);

            pro = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(pro);

            pro = CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(pro);

            pro = CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(pro);

            // After a word the separators are narrower: a Title may be followed by whitespace or a
            // comma, a ColumnWord only by whitespace.
            pro = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(pro);

            pro = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("XWord-Y-separator").AddProduction(pro);


            // An anchored ending is the end side of a range. It may be a Line, Column or
            // ColumnWord ending, or a Title ending through the external branch added below.
            pro = CreateProduction(fnGetElement("Line-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Column-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ColumnWord-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(pro);



            pro = CreateProduction(fnGetElement("Line-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Column-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ColumnWord-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(pro);


            // Title forms sit in the external branch, apart from the internal Line, Column and
            // ColumnWord forms, because detect and the parse-* entries refer to
            // external-anchored-range directly.
            pro = CreateProduction(fnGetElement("Title-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Title-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(pro);



            pro = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(pro);

            pro = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(pro);


            // this is needed by 'Line-range'.  It shouldn't cause infinite recursion since
            // the expression 'A = A X B' is valid when the set of expansions is ordered.
            pro = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(pro);

            pro = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(pro);

            // anchored-range must come before next-Line, else there might be a match ambiguity
            pro = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Line").AddProduction(pro);



            // In AbbrevValueOnly mode this alternative is never added, so nothing can follow an
            // end Line value as a separator and a next item.
            if (parseType != ParseType.AbbrevValueOnly)
            {
                pro = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Line-ending").AddProduction(pro);
            }

            pro = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Line-ending").AddProduction(pro);

            // The continuation is optional, so a bare end number such as 15 completes Line-ending
            // on its own.
            pro = CreateProduction(fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Line-ending-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Line-ending-cont"));
            fnGetNonTerminal("Line-default-ending-cont").AddProduction(pro);

            // Line-ending-asc is the end Line number plus any continuation. Column and Title
            // endings reuse it as their innermost part.
            pro = CreateProduction(fnGetElement("end-Line-default"), fnGetElement("Line-default-ending-cont"));
            fnGetNonTerminal("Line-ending-asc").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Line-ending-asc"));
            fnGetNonTerminal("Line-ending").AddProduction(pro);


            // As for endings, the list alternative exists only outside AbbrevValueOnly, while the
            // range alternative below is always present.
            if (parseType != ParseType.AbbrevValueOnly)
            {
                pro = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Line").AddProduction(pro);
            }

            // A dash followed by any anchored ending makes a range. For example, 12-15 tags 12 as
            // start-field2 and 15 as end-field2 through end-Line-default.
            pro = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Line").AddProduction(pro);

            pro = CreateProduction(fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Line-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Line-cont"));
            fnGetNonTerminal("Line-default-cont").AddProduction(pro);

            // Line-asc is the start Line number followed by an optional range or list. The Column
            // productions embed it after their X-Y separator.
            pro = CreateProduction(fnGetElement("start-Line-default"), fnGetElement("Line-default-cont"));
            fnGetNonTerminal("Line-asc").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Line-asc"));
            fnGetNonTerminal("Line-range").AddProduction(pro);



            // next-Column has the same single alternative as next-Line, so the item after a list
            // separator may be of any internal or external kind, not only a Column.
            pro = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Column").AddProduction(pro);

            if (parseType != ParseType.AbbrevValueOnly)
            {
                pro = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Column-ending").AddProduction(pro);
            }

            pro = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Column-ending").AddProduction(pro);

            pro = CreateProduction(fnGetElement("more-Column-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Column-ending-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Column-ending-cont"));
            fnGetNonTerminal("Column-default-ending-cont").AddProduction(pro);

            // An end Column may carry its own Line. In iv.12-v.3 the ending takes v as end-field1,
            // then the period, then 3 as end-field2 through Line-ending-asc.
            pro = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-ending-asc"));
            fnGetNonTerminal("Column-default-ending-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("end-Column-default"), fnGetElement("Column-default-ending-cont"));
            fnGetNonTerminal("Column-ending-asc").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Column-ending-asc"));
            fnGetNonTerminal("Column-ending").AddProduction(pro);





            if (parseType != ParseType.AbbrevValueOnly)
            {
                pro = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerminal("more-Column").AddProduction(pro);
            }

            pro = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGetNonTerminal("more-Column").AddProduction(pro);

            pro = CreateProduction(fnGetElement("more-Column").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Column-cont").AddProduction(pro);


            pro = CreateProduction(fnGetElement("Column-cont"));
            fnGetNonTerminal("Column-default-cont").AddProduction(pro);

            // To trace iv.12-v.3 from the start: start-Column-default takes iv as start-field1,
            // and the period is the X-Y-separator. Line-asc then takes 12 as start-field2, and its
            // Line-cont reaches the dash and the Column ending traced above.
            pro = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-asc"));
            fnGetNonTerminal("Column-default-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("start-Column-default"), fnGetElement("Column-default-cont"));
            fnGetNonTerminal("Column-asc").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Column-asc"));
            fnGetNonTerminal("Column-range").AddProduction(pro);


            // A ColumnWord is always followed by whitespace and a Column value, which may in turn
            // carry a Line. No production accepts the word alone.
            pro = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Column-ending-asc"));
            fnGetNonTerminal("ColumnWord-default-ending-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ColumnWord-default"), fnGetElement("ColumnWord-default-ending-cont"));
            fnGetNonTerminal("ColumnWord-ending-asc").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ColumnWord-ending-asc"));
            fnGetNonTerminal("ColumnWord-ending").AddProduction(pro);


            pro = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Column-asc"));
            fnGetNonTerminal("ColumnWord-default-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ColumnWord-default"), fnGetElement("ColumnWord-default-cont"));
            fnGetNonTerminal("ColumnWord-asc").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ColumnWord-asc"));
            fnGetNonTerminal("ColumnWord-range").AddProduction(pro);




            // A Title may lead either a plain Column form or a ColumnWord form, each after
            // whitespace or a comma with whitespace.
            pro = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Column-ending-asc"));
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ColumnWord-ending-asc"));
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont"));
            fnGetNonTerminal("Title-ending-asc").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Title-ending-asc"));
            fnGetNonTerminal("Title-ending").AddProduction(pro);


            pro = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Column-asc"));
            fnGetNonTerminal("Title-default-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ColumnWord-asc"));
            fnGetNonTerminal("Title-default-cont").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont"));
            fnGetNonTerminal("Title-asc").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Title-asc"));
            fnGetNonTerminal("Title-range").AddProduction(pro);


            // This CreateProduction overload takes the parse type and may return null. In that
            // case the null check leaves the alternative out of detect.
            pro = CreateProduction(parseType, 80, 80, null,
                fnGetElement("Column-range"));
            if (pro != null)
                fnGetNonTerminal("detect").AddProduction(pro);

            pro = CreateProduction(parseType, 80, 80, null,
                fnGetElement("ColumnWord-range"));
            if (pro != null)
                fnGetNonTerminal("detect").AddProduction(pro);

            // The Title range is added without that check, so detect always has at least this
            // alternative.
            pro = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(pro);




            // parse-none has detect as its only alternative.
            pro = CreateProduction(fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(pro);


            // parse-data-type and parse-level0-anchors offer the same three anchored forms; a bare
            // Line-range is not among them.
            pro = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Column-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ColumnWord-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(pro);



            pro = CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Column-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(pro);

            pro = CreateProduction(fnGetElement("ColumnWord-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(pro);


            pro = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(pro);


            // Each level's anchors include the previous level's. Level1 adds a standalone
            // Line-range, and level2 adds nothing further.
            pro = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(pro);

            pro = CreateProduction(fnGetElement("Line-range"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(pro);

            pro = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level1").AddProduction(pro);


            pro = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(pro);



            pro = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level2").AddProduction(pro);

            // Returns the map with every element created above, helper non-terminals included.
            return dictElements;
        }
    }
}
