/*
 * Defines a reference data type whose points have up to three levels: a section number, an
 * optional letter, and an optional asterisk marker. Two conversions turn a point into and out of a
 * compact string: a number, then optionally "." and a lowercase letter or "ast". The grammar
 * builder wires these three levels into named nonterminals for single references, lists and
 * ranges. Those nonterminals write the start-field and end-field names that StartHierarchy and
 * EndHierarchy list. Entry nonterminals such as "detect", "parse-data-type" and "parse-levelN" are
 * built at the end, on top of every earlier rule.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Grammar-driven data type whose point values are laid out as section, letter, asterisk, in
    /// the order given by StartHierarchy and EndHierarchy.
    /// </summary>
    public sealed class SourcesOfCatholicDogmaDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Builds the compact form of a point. For example values [12, 3] give "12." followed by
        /// the lowercase alphabetic numeral for 3, and [12, 0, 1] give "12.ast".
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int count = values.Count;

            // The first value is always written, as an invariant-culture integer, so a point needs
            // at least one value.
            sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
            // A point with only a section number stops here, so [12] gives just "12".
            if (count > 1)
            {
                sb.Append(".");
                // A nonzero second value is a letter. Zero in the second slot is how the asterisk
                // level is stored, so it is written as "ast" only when a third value exists.
                if (0 != values[1])
                {
                    sb.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
                }
                else if (count > 2)
                {
                    // Matches the [n, 0, 1] layout that the asterisk productions and
                    // PointValuesFromStringData both produce.
                    sb.Append("ast");
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Inverse of PointToStringData. It parses "12" to [12], "12.ast" to [12, 0, 1], and
        /// "12.&lt;letter&gt;" to [12, letter value], using s_reStringFormatReference to split the
        /// fields.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> ints = new List<int>();
            var m = s_reStringFormatReference.Match(segData.ToString());

            // The regex is anchored at both ends, so any extra text, such as "12.ab" or "12-13",
            // fails here.
            if (false == m.Success)
            {
                // The message reports segData.Owner rather than the segment text that was matched.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            // field1 is a required group of the pattern, so after a successful match this branch
            // is always taken.
            if (m.Groups["field1"].Success)
            {
                ints.Add(int.Parse(m.Groups["field1"].Value));

                if (m.Groups["field2"].Success)
                {
                    // This comparison is case-sensitive even though the regex ignores case. Only
                    // the lowercase "ast" takes the asterisk path.
                    if ("ast" == m.Groups["field2"].Value)
                    {
                        // Zero in the letter slot plus 1 in the third slot encodes the asterisk
                        // level. It uses the same values that the asterisk productions in
                        // GenerateGrammar set for field2 and field3.
                        ints.Add(0);
                        ints.Add(1);
                    }
                    else
                    {
                        // Any other field2 is a single letter, turned into its integer value by
                        // AlphabeticNumerals.
                        ints.Add(AlphabeticNumerals.ToInteger(m.Groups["field2"].Value));
                    }
                }
            }
            // The array has one entry for a bare number, two for a letter, and three for an
            // asterisk.
            return ints.ToArray();
        }

        public SourcesOfCatholicDogmaDataType(string strName)
            : base(strName)
        {
        }
        /// <summary>
        /// Field names for the start of a reference, from the outermost level to the innermost. The
        /// grammar's Transform(AsField(...)) calls use these same strings, so a rename has to be
        /// made in both places.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new[]
                {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                };
            }
        }
        /// <summary>
        /// End-of-range counterparts of StartHierarchy. The "end-*-default" nonterminals in
        /// GenerateGrammar write these names.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new[]
                {
                    "end-field1",
                    "end-field2",
                    "end-field3",
                };
            }
        }
        /// <summary>
        /// Hides the base Create. It builds the instance and runs Initialize before returning it.
        /// The DataTypeManager argument is not used here.
        /// </summary>
        public static new DataType Create(DataTypeManager dtm, string strName)
        {
            SourcesOfCatholicDogmaDataType dt = new SourcesOfCatholicDogmaDataType(strName);
            // Initialize is required before the instance is handed out; construction alone does
            // not run it.
            dt.Initialize();
            return dt;
        }
        /// <summary>
        /// Builds the grammar as a dictionary of named elements. Names may be referenced before
        /// their productions are added, because lookup creates an empty nonterminal on first use
        /// and later AddProduction calls fill it in. The parseType argument controls whether list
        /// continuations are included and what the parseType-aware CreateProduction overload
        /// returns.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Sytato.Globalization.Culture culture, ParseType parseType)
        {
            // Shared by every rule below. Each name maps to exactly one element, so rules that
            // mention the same name share the same node.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element already stored under a name, or creates and stores a new
            // NonTerminal under it. This lets rules refer to nonterminals that are only defined
            // further down.
            var fnGetElement = new Func<string, IProductionElement<string, GrammarParsingResult>>(
                str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)));
            // Same lookup, cast with "as" to NonTerminal so that productions can be added. For the
            // base-class elements added directly below, this cast gives null unless they happen to
            // be NonTerminals, so it is only used on names created through fnGetElement.
            var fnF = new Func<string, NonTerminal<string, GrammarParsingResult>>(
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);

            // These use Dictionary.Add, which throws on a duplicate key. They must therefore run
            // before any fnGetElement call for the same name, or the lookup would already have
            // inserted an empty nonterminal under it.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            #region long-arabic
            // A number written with a thousands comma. It is a 1 to 2 digit group, a comma, then a
            // 3 digit group.
            dictElements.Add("long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    // The value combines the first and third results and skips the comma. For
                    // example "12,345" gives 12 * 1000 + 345 = 12345, and Original joins all three
                    // pieces back into "12,345".
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list =>
                            new GrammarParsingResult(
                                list.Aggregate("", (str, result) => str + result.Original))
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str)
                            },
                            str => Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(
                            str => new GrammarParsingResult(str)
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = int.Parse(str)
                            },
                            str => Regex.IsMatch(str, "[0-9]{3}"))));
                }));
            #endregion
            #region title-table
            // Title words come from the base-class title table for this culture and parse type.
            // They are the only anchor that "external-anchored-range" reaches in this file.
            dictElements.Add("title-table", this.ValuesFromTitleTable(culture, parseType, "title-table", "title"));
            #endregion

            #region dash
            // A dash is any Unicode dash-punctuation character, with optional whitespace on either
            // side. So "12-14" and "12 – 14" both separate a range.
            fnF("dash").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            #endregion
            #region period
            fnF("period").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            #endregion
            #region colon
            fnF("colon").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            #endregion
            #region semicolon
            // Unlike the dash, period and colon, the semicolon and comma here require whitespace
            // after them. "12; 14" matches, but "12;14" does not.
            fnF("semicolon-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")));
            #endregion
            #region comma
            fnF("comma-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")));
            #endregion
            #region asterisk
            // A whitespace-or-nothing separator. Number-Letter-separator uses it so that a letter
            // or asterisk can follow the number directly, as in "12a" or "12*".
            fnF("optional-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnF("asterisk").AddProduction(CreateProduction(
                MatchString("*", culture, parseType)));
            // Besides mapping "*" to end-field3, this production sets end-field2 to 0 and
            // end-field3 to 1. That is the same [n, 0, 1] layout the string conversions use for
            // the asterisk level.
            var endAsteriskProduction = CreateProduction(parseType, null, null,
                new[] { new KeyValuePair<string, int>("end-field2", 0), new KeyValuePair<string, int>("end-field3", 1) },
                fnGetElement("asterisk").Transform(GrammarParsingResult.AsField("end-field3")));
            // This CreateProduction overload can return null, so the asterisk nonterminals are
            // only populated when it returns a production.
            if (endAsteriskProduction != null)
                fnF("end-Asterisk-default").AddProduction(endAsteriskProduction);
            var startAsteriskProduction = CreateProduction(parseType, null, null,
                new[] { new KeyValuePair<string, int>("start-field2", 0), new KeyValuePair<string, int>("start-field3", 1) },
                fnGetElement("asterisk").Transform(GrammarParsingResult.AsField("start-field3")));
            if (startAsteriskProduction != null)
                fnF("start-Asterisk-default").AddProduction(startAsteriskProduction);
            #endregion
            #region lettere
            // The letter level accepts either case and stores the letter in field2. The lowercase
            // and uppercase alternatives are separate productions of one nonterminal.
            fnF("end-Letter-default").AddProduction(CreateProduction(
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))));
            fnF("end-Letter-default").AddProduction(CreateProduction(
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))));
            fnF("start-Letter-default").AddProduction(CreateProduction(
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))));
            fnF("start-Letter-default").AddProduction(CreateProduction(
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))));
            #endregion
            #region numbere
            // The section level is a plain arabic number stored in field1. The long-arabic element
            // is registered above but is not used by these rules.
            fnF("end-Section-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnF("start-Section-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
            #endregion
            #region Title
            // Title-default wraps the title table so that the title rules below refer to it by one
            // name.
            fnF("Title-default").AddProduction(CreateProduction(
                fnGetElement("title-table")));
            #endregion
            #region little-punc
            // Lists may be split by "; " or ", ", since both separators require trailing
            // whitespace.
            fnF("list-separator").AddProduction(CreateProduction(
                fnGetElement("semicolon-ws")));
            fnF("list-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")));
            fnF("range-separator").AddProduction(CreateProduction(
                fnGetElement("dash")));
            // X-Y-separator, XWord-Y-separator and X-YWord-separator are only defined here. Of the
            // three, only XWord-Y-separator is used, between a title and its section number.
            fnF("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("ws")));
            fnF("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("colon")));
            fnF("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("period")));
            fnF("XWord-Y-separator").AddProduction(CreateProduction(
                fnGetElement("ws")));
            fnF("X-YWord-separator").AddProduction(CreateProduction(
                fnGetElement("ws")));
            fnF("X-YWord-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")));
            // Either "." or optional whitespace may separate a section number from its letter or
            // asterisk. So "12.a", "12 a" and "12a" all reach the same fields.
            fnF("Number-Letter-separator").AddProduction(CreateProduction(
                fnGetElement("period")));
            fnF("Number-Letter-separator").AddProduction(CreateProduction(
                fnGetElement("optional-ws")));
            #endregion
            #region tweener
            // Anchored forms are references that start from a title. Only the external
            // (title-based) alternatives get productions in this file.
            fnF("external-anchored-ending").AddProduction(CreateProduction(
                fnGetElement("Title-ending")));
            fnF("external-anchored-range").AddProduction(CreateProduction(
                fnGetElement("Title-range")));
            fnF("anchored-ending").AddProduction(CreateProduction(
                fnGetElement("internal-anchored-ending")));
            fnF("anchored-ending").AddProduction(CreateProduction(
                fnGetElement("external-anchored-ending")));
            fnF("anchored-range").AddProduction(CreateProduction(
                fnGetElement("internal-anchored-range")));
            fnF("anchored-range").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            #endregion
            #region conte
            // Each level repeats one pattern: next-X, more-X-ending, X-ending-cont,
            // desc-from-X-ending, X-ending-asc, X-ending, more-X, X-cont, desc-from-X, X-asc,
            // X-range. A list item after a separator may be another reference at the same level or
            // one anchored to a title.
            fnF("next-Asterisk").AddProduction(CreateProduction(
                fnGetElement("anchored-range")));
            fnF("next-Asterisk").AddProduction(CreateProduction(
                fnGetElement("Asterisk-range")));
            // List continuations (separator plus another reference marked AsNext) are only added
            // for a non-None parse type. With ParseType.None, only the range form and the empty
            // continuation remain.
            if (ParseType.None != parseType)
            {
                fnF("more-Asterisk-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Asterisk").Transform(GrammarParsingResult.AsNext)));
            }
            // The optional element lets the continuation after a range end be empty, so a range
            // can simply stop there.
            fnF("more-Asterisk-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            fnF("Asterisk-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-Asterisk-ending").AsOptional(GrammarParsingResult.Empty)));
            fnF("Asterisk-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Asterisk-ending-cont")));

            // An optional leading section number lets a range end restate its section. For example
            // "12a-13b" gives end-field1 13, while "12a-b" keeps only the end letter.
            fnF("desc-from-Asterisk-ending").AddProduction(CreateProduction(
                fnGetElement("end-Section-default"),
                fnGetElement("Number-Letter-separator")));

            fnF("Asterisk-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Asterisk-default"),
                fnGetElement("Asterisk-default-ending-cont")));
            fnF("Asterisk-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")));
            // The second alternative is the descending form. An optional "section plus separator"
            // comes before the asterisk end, so the end may give a new section number or only the
            // asterisk.
            fnF("Asterisk-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Asterisk-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Asterisk-ending-asc")));
            if (ParseType.None != parseType)
            {
                fnF("more-Asterisk").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Asterisk").Transform(GrammarParsingResult.AsNext)));
            }
            // A range end may be title-anchored or a same-level ending. The dash form is always
            // allowed, whatever the parse type.
            fnF("more-Asterisk").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")));
            fnF("more-Asterisk").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Asterisk-ending")));

            fnF("Asterisk-cont").AddProduction(CreateProduction(
                fnGetElement("more-Asterisk").AsOptional(GrammarParsingResult.Empty)));
            fnF("Asterisk-default-cont").AddProduction(CreateProduction(
                fnGetElement("Asterisk-cont")));

            fnF("desc-from-Asterisk").AddProduction(CreateProduction(
                fnGetElement("start-Section-default"),
                fnGetElement("Number-Letter-separator")));

            fnF("Asterisk-asc").AddProduction(CreateProduction(
                fnGetElement("start-Asterisk-default"),
                fnGetElement("Asterisk-default-cont")));
            // A starting asterisk reference may carry its section number first, as in "12*" or
            // "12.*".
            fnF("Asterisk-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-Asterisk").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Asterisk-asc")));

            // The Letter level mirrors the Asterisk level above with letter fields in place of the
            // asterisk fields.
            fnF("next-Letter").AddProduction(CreateProduction(
                fnGetElement("anchored-range")));
            fnF("next-Letter").AddProduction(CreateProduction(
                fnGetElement("Letter-range")));
            if (ParseType.None != parseType)
            {
                fnF("more-Letter-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)));
            }
            fnF("more-Letter-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            fnF("Letter-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-Letter-ending").AsOptional(GrammarParsingResult.Empty)));
            fnF("Letter-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Letter-ending-cont")));

            fnF("desc-from-Letter-ending").AddProduction(CreateProduction(
                fnGetElement("end-Section-default"),
                fnGetElement("Number-Letter-separator")));

            fnF("Letter-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Letter-default"),
                fnGetElement("Letter-default-ending-cont")));
            fnF("Letter-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")));
            fnF("Letter-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Letter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Letter-ending-asc")));
            if (ParseType.None != parseType)
            {
                fnF("more-Letter").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)));
            }
            fnF("more-Letter").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")));
            fnF("more-Letter").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Letter-ending")));

            fnF("Letter-cont").AddProduction(CreateProduction(
                fnGetElement("more-Letter").AsOptional(GrammarParsingResult.Empty)));
            fnF("Letter-default-cont").AddProduction(CreateProduction(
                fnGetElement("Letter-cont")));

            fnF("desc-from-Letter").AddProduction(CreateProduction(
                fnGetElement("start-Section-default"),
                fnGetElement("Number-Letter-separator")));

            fnF("Letter-asc").AddProduction(CreateProduction(
                fnGetElement("start-Letter-default"),
                fnGetElement("Letter-default-cont")));
            fnF("Letter-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-Letter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Letter-asc")));

            // The Section level differs from the letter and asterisk levels. Its continuation can
            // also descend into a letter or asterisk after a Number-Letter-separator, and
            // Section-range has no optional leading part.
            fnF("next-Section").AddProduction(CreateProduction(
                fnGetElement("anchored-range")));
            fnF("next-Section").AddProduction(CreateProduction(
                fnGetElement("Section-range")));
            if (ParseType.None != parseType)
            {
                fnF("more-Section-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));
            }
            fnF("more-Section-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            fnF("Section-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)));
            fnF("Section-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Section-ending-cont")));
            // After an end section number, the range end may go on to an end letter or end
            // asterisk. So "12-14b" sets end-field1 to 14 and end-field2 to the letter value.
            fnF("Section-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Number-Letter-separator"),
                fnGetElement("Asterisk-ending-asc")));
            fnF("Section-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Number-Letter-separator"),
                fnGetElement("Letter-ending-asc")));

            fnF("Section-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Section-default"),
                fnGetElement("Section-default-ending-cont")));
            fnF("Section-ending").AddProduction(CreateProduction(
                fnGetElement("Section-ending-asc")));
            if (ParseType.None != parseType)
            {
                fnF("more-Section").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)));
            }
            fnF("more-Section").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")));
            fnF("more-Section").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Section-ending")));

            fnF("Section-cont").AddProduction(CreateProduction(
                fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)));
            fnF("Section-default-cont").AddProduction(CreateProduction(
                fnGetElement("Section-cont")));
            // After a start section number, the reference may descend into an asterisk or a
            // letter. For "12.a-c", the letter range then supplies end-field2 from "c".
            fnF("Section-default-cont").AddProduction(CreateProduction(
                fnGetElement("Number-Letter-separator"),
                fnGetElement("Asterisk-asc")));
            fnF("Section-default-cont").AddProduction(CreateProduction(
                fnGetElement("Number-Letter-separator"),
                fnGetElement("Letter-asc")));

            fnF("Section-asc").AddProduction(CreateProduction(
                fnGetElement("start-Section-default"),
                fnGetElement("Section-default-cont")));
            fnF("Section-range").AddProduction(CreateProduction(
                fnGetElement("Section-asc")));

            // A title ending is the title, whitespace, then a section ending. The title itself is
            // not written into any hierarchy field by the rules in this file.
            fnF("Title-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Section-ending-asc")));

            fnF("Title-ending-asc").AddProduction(CreateProduction(
                fnGetElement("Title-default"),
                fnGetElement("Title-default-ending-cont")));
            fnF("Title-ending").AddProduction(CreateProduction(
                fnGetElement("Title-ending-asc")));

            // A title reference is a title word, whitespace, then a full section reference with
            // its own ranges or lists.
            fnF("Title-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Section-asc")));

            fnF("Title-asc").AddProduction(CreateProduction(
                fnGetElement("Title-default"),
                fnGetElement("Title-default-cont")));
            fnF("Title-range").AddProduction(CreateProduction(
                fnGetElement("Title-asc")));
            #endregion
            #region toplevel
            // Free-text detection tries a plain section range through the parseType-aware
            // overload, which takes the two 80 arguments. That production is only added when the
            // overload returns one.
            var detectProduction = CreateProduction(
                parseType, 80, 80, null,
                fnGetElement("Section-range"));
            if (detectProduction != null)
                fnF("detect").AddProduction(detectProduction);
            // Title-anchored references are always part of detection, whether or not the plain
            // section alternative was added.
            fnF("detect").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            fnF("parse-none").AddProduction(CreateProduction(
                fnGetElement("detect")));
            // Parsing a whole value accepts either a title-anchored range or a bare section range.
            fnF("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            fnF("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("Section-range")));

            // Each parse level accepts the same title-anchored forms, which chain from level 0
            // upward. Level N adds the range that starts at its own hierarchy field: none at level
            // 0, Section at 1, Letter at 2, Asterisk at 3.
            fnF("parse-level0-anchors").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            fnF("parse-level0").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")));
            fnF("parse-level1-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")));
            fnF("parse-level1").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")));
            fnF("parse-level1").AddProduction(CreateProduction(
                fnGetElement("Section-range")));
            fnF("parse-level2-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")));
            fnF("parse-level2").AddProduction(CreateProduction(
                fnGetElement("parse-level2-anchors")));
            // Level 2 does not include Section-range, so input here has to start with a letter
            // reference, optionally preceded by its section number, or with a title.
            fnF("parse-level2").AddProduction(CreateProduction(
                fnGetElement("Letter-range")));
            fnF("parse-level3-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level2-anchors")));
            fnF("parse-level3").AddProduction(CreateProduction(
                fnGetElement("parse-level3-anchors")));
            // Level 3 starts at the asterisk, optionally preceded by its section number.
            fnF("parse-level3").AddProduction(CreateProduction(
                fnGetElement("Asterisk-range")));
            #endregion
            // The returned dictionary holds every element created through fnGetElement, as well as
            // the base elements added directly.
            return dictElements;
        }
        /// <summary>
        /// Matches the compact point string from PointToStringData: digits, then optionally "." and
        /// either "ast" or one letter. ExplicitCapture keeps the unnamed groups from capturing, and
        /// IgnoreCase also admits an uppercase letter or "AST".
        /// </summary>
        static readonly Regex s_reStringFormatReference = new Regex(@"^(?'field1'[0-9]+)(\.(?'field2'(ast|[a-z])))?$",
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
    }
}
