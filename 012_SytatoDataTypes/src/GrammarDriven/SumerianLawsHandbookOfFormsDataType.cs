/*
 * Builds a parsing grammar for references that name a title from a title table, then a column in
 * upper- or lower-case Roman numerals, then a line in Arabic numerals, with dash ranges and comma-
 * or semicolon-separated lists. Create constructs the type and runs Initialize, and the base class
 * then asks GenerateGrammar for the named grammar elements for a given culture and parse type.
 * Column values are stored in field1 and line values in field2, with "start-" and "end-" prefixes
 * telling the two ends of a range apart. StartHierarchy and EndHierarchy give the base class those
 * field names from outermost to innermost.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Grammar-driven data type whose only behaviour is the field hierarchy and the grammar built
    /// below.
    /// </summary>
    public sealed class SumerianLawsHandbookOfFormsDataType : GrammarDrivenDataTypeBase
    {
        public SumerianLawsHandbookOfFormsDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Field order of a range's start, outermost first: field1 holds the column and field2
        /// holds the line, matching the AsField names used in the grammar.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1", "start-field2" }; }
        }

        /// <summary>
        /// Same order for the end of a range, matching the "end-field" names given to the ending
        /// productions.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2" }; }
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Initialize must run before the instance is returned, so callers get a fully set-up
            // data type rather than a bare constructed one.
            var dataType = new SumerianLawsHandbookOfFormsDataType(strName);
            dataType.Initialize();

            return dataType;
        }

        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
            Culture culture, ParseType parseType)
        {
            // Maps each grammar element's name to its element. Rules refer to each other only by
            // name through this dictionary, so rules can point to one another in a cycle.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element registered under a name, or creates and stores an empty
            // NonTerminal for it. A rule can therefore use a name before that name's own
            // productions are added further down.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The 'as' cast gives null when the stored element is not a NonTerminal. Here it is
            // only called with names that are not registered beforehand, so it returns the lazily
            // created NonTerminal.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // These prebuilt elements must be added before any fnGetElement call uses their names.
            // Otherwise a placeholder would already sit under the key, and Dictionary.Add would
            // throw on the duplicate.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // A thousands number written with a comma. The value is the first group times 1000
            // plus the third element. For "3,017": 3 * 1000 + 17 = 3017. The comma, at list[1],
            // only adds to the Original text, which joins all three parts.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        {NumberStyle= NumberStyle.Arabic, NumericValue=list[0].NumericValue*1000+list[2].NumericValue},    // 3,017
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, 
                        str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                        str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))
                ));
            }));

            // Title names come from a culture-dependent table under the key "title".
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));

            // separators
            fnGetNonTerminal("dash").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex("\\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // The semicolon and comma separators need whitespace after the sign but only allow it
            // before. The dash above allows whitespace on both sides and accepts any Unicode dash
            // punctuation (\p{Pd}).
            fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")));
            fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")));

            // fields
            fnGetNonTerminal("end-Line-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
            // Line numbers are Arabic and go into field2. Both cases of Roman numerals are
            // accepted for columns, which go into field1.
            fnGetNonTerminal("start-Line-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
            fnGetNonTerminal("end-Column-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("end-Column-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("start-Column-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("start-Column-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("Title-default").AddProduction(CreateProduction(fnGetElement("Title-table")));

            // A list item may follow either a semicolon or a comma. Between a column and its line
            // only whitespace is allowed, but between a title and its column a comma is allowed
            // too.
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
            fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            // anchors
            fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("Line-ending")));
            // Internal anchors are Line or Column references, and external anchors start with a
            // Title. Splitting them lets the entry points below choose whether a bare Line or
            // Column may start a match.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("Column-ending")));
            fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("Line-range")));
            fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("Column-range")));
            fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));
            fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // Line
            fnGetNonTerminal("next-Line").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            // List continuations are only added when a parse type is set. With ParseType.None,
            // each match holds a single reference or range, not a list.
            if (parseType != ParseType.None)
                fnGetNonTerminal("more-Line-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
            // This optional production lets an ending stop without a following list item.
            fnGetNonTerminal("more-Line-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Line-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Line-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Line-ending-cont")));
            fnGetNonTerminal("Line-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Line-default"), fnGetElement("Line-default-ending-cont")));
            fnGetNonTerminal("Line-ending").AddProduction(CreateProduction(fnGetElement("Line-ending-asc")));

            if (parseType != ParseType.None)
                fnGetNonTerminal("more-Line").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
            // After a start line, a dash leads to an ending, which may be a bare line, a column
            // with an optional line, or a full title reference. For example, with a title followed
            // by "iv 12–15", the 15 becomes end-field2.
            fnGetNonTerminal("more-Line").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            fnGetNonTerminal("Line-cont").AddProduction(CreateProduction(fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Line-default-cont").AddProduction(CreateProduction(fnGetElement("Line-cont")));
            // A Line reference is a start line followed by an optional list continuation or range
            // ending.
            fnGetNonTerminal("Line-asc").AddProduction(CreateProduction(fnGetElement("start-Line-default"), fnGetElement("Line-default-cont")));
            fnGetNonTerminal("Line-range").AddProduction(CreateProduction(fnGetElement("Line-asc")));

            // Column
            fnGetNonTerminal("next-Column").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            if (parseType != ParseType.None)
                fnGetNonTerminal("more-Column-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext)));
            fnGetNonTerminal("more-Column-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Column-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Column-ending").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Column-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Column-ending-cont")));
            // A column ending may be followed by whitespace and a line ending, so "v 3" as an
            // ending fills end-field1 and end-field2.
            fnGetNonTerminal("Column-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-ending-asc")));
            fnGetNonTerminal("Column-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Column-default"), fnGetElement("Column-default-ending-cont")));
            fnGetNonTerminal("Column-ending").AddProduction(CreateProduction(fnGetElement("Column-ending-asc")));

            if (parseType != ParseType.None)
                fnGetNonTerminal("more-Column").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext)));
            fnGetNonTerminal("more-Column").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            fnGetNonTerminal("Column-cont").AddProduction(CreateProduction(fnGetElement("more-Column").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Column-default-cont").AddProduction(CreateProduction(fnGetElement("Column-cont")));
            // A start column is either alone with an optional continuation, or followed by
            // whitespace and a full Line reference. The line's own continuation then supplies any
            // range or list.
            fnGetNonTerminal("Column-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-asc")));
            fnGetNonTerminal("Column-asc").AddProduction(CreateProduction(fnGetElement("start-Column-default"), fnGetElement("Column-default-cont")));
            fnGetNonTerminal("Column-range").AddProduction(CreateProduction(fnGetElement("Column-asc")));

            // Title
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Column-ending-asc")));
            // A title is always followed by a separator and a column, so there is no production
            // for a bare title.
            fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont")));
            fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(fnGetElement("Title-ending-asc")));
            fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Column-asc")));
            fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont")));
            fnGetNonTerminal("Title-range").AddProduction(CreateProduction(fnGetElement("Title-asc")));

            // entry points
            var detectProduction = CreateProduction(parseType, 80, 80, null, fnGetElement("Column-range"));
            if (detectProduction != null)
                fnGetNonTerminal("detect").AddProduction(detectProduction);
            // Detection always accepts a title-anchored range, whether or not the conditional
            // bare-column production was added.
            fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // Each parse type has its own entry name. The data type and level 0 accept a
            // title-anchored or bare column range. Level 1 also accepts a bare line range. Level 2
            // accepts exactly what level 1 does.
            fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("Column-range")));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("Column-range")));
            fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("Line-range")));
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));

            // The returned dictionary holds every element that was named, including the prebuilt
            // ones and the placeholders created on first use.
            return dictElements;
        }
    }
}
