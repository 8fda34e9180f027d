/*
 * Defines a data type whose references are parsed by a grammar: a title from a lookup table, then
 * numeric field1 and field2 values (the grammar's Volume and Article numbers), with ranges and
 * lists. Create builds an instance and runs Initialize, and the base class calls the
 * GenerateGrammar override for a given culture and parse type. GenerateGrammar fills one
 * name-keyed dictionary with leaf elements and non-terminals. Non-terminals are created on first
 * lookup, so a production can name an element whose own productions are added later. Detect mode
 * leaves out the list-continuation productions, and entry points such as detect, parse-data-type
 * and parse-level0 to parse-level2 each accept a different set of forms.
 */
using Sytato.DataTypes.Grammar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class ScgDataType : GrammarDrivenDataTypeBase
    {
        public ScgDataType(string strName) : base(strName) { }

        /// <summary>
        /// Field names for the start of a reference, in order. Volume numbers are tagged
        /// start-field1 and article numbers start-field2 through GrammarParsingResult.AsField
        /// further down.
        /// </summary>
        protected override string[] StartHierarchy => new[]
            {
                "start-field1",
                "start-field2",
            };

        /// <summary>
        /// Field names for the end of a range, filled by the end-Volume-default (end-field1) and
        /// end-Article-default (end-field2) productions.
        /// </summary>
        protected override string[] EndHierarchy => new[]
            {
                "end-field1",
                "end-field2",
            };

        /// <summary>
        /// Constructs with the given name and runs Initialize before returning, so callers never
        /// get an instance on which Initialize has not run.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var @this = new ScgDataType(strName);
            @this.Initialize();
            return @this;
        }

        /// <summary>
        /// Each call builds a fresh dictionary and fresh elements, so grammars for different
        /// cultures or parse types share no non-terminal objects. Culture and parseType reach the
        /// literal separators through MatchString.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Productions refer to the element objects returned from this dictionary. A
            // non-terminal that is referenced before its productions are added still sees those
            // productions once they are added.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element stored under a name. If the name is missing, it creates an empty
            // NonTerminal, stores it and returns it. This is how names such as Title-ending and
            // Volume-range can be used above the lines that give them productions.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str,() =>
                {
                    return new NonTerminal<string, GrammarParsingResult>(str);
                });

            // Uses an as-cast, so it yields null when the stored element is not a NonTerminal. It
            // is only called below with names that are non-terminals.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;


            /*
             * These elements are terminal, or leaf, elements of the grammar graph
             */

            dictElements.Add("ws", Whitespace);
            // These leaves must be added with Add before any fnGetElement lookup of the same name.
            // Add throws on a duplicate key, and an earlier lookup would already have stored an
            // empty NonTerminal under that name.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // A number written with a thousands comma: one or two digits, a culture-matched comma,
            // then exactly three digits. The value comes from the first and third parts only, so
            // 12,345 gives 12 * 1000 + 345 = 12345. Original is the three matched pieces
            // concatenated.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal =>
                {
                    nonTerminal
                        .AddProduction(new Production<string, GrammarParsingResult>(list =>
                            new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = list[0].NumericValue*1000 + list[2].NumericValue,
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
                                str => Regex.IsMatch(str, @"[0-9]{3}"))));
                }));

            
            // Title-default below is the only production in this method that refers to this
            // element.
            dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));

            /*
             * The sole purpose of this section of the grammar is to match a literal character sequence.
             */
            fnGetNonTerminal("dash")
                .AddProduction(CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            /*
             * Period separator
             */
            fnGetNonTerminal("period")
                .AddProduction(CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            /*
             * Colon separator
             */
            fnGetNonTerminal("colon")
                .AddProduction(CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(":", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));


            // Unlike dash, period and colon, the semicolon and comma separators end with ws that
            // is not wrapped in AsOptional, so the whitespace after the mark is required.
            fnGetNonTerminal("semicolon-ws")
                .AddProduction(CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")));

            fnGetNonTerminal("comma-ws")
                .AddProduction(CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws")));



            /*
             * These productions are for matching the last-most element of the field list
             */

            fnGetNonTerminal("end-Article-default")
                .AddProduction(CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

            // Article numbers are plain arabic digits tagged as field2 (start-field2 here,
            // end-field2 above). Volume numbers below are tagged as field1, which matches the
            // order of StartHierarchy and EndHierarchy.
            fnGetNonTerminal("start-Article-default")
                .AddProduction(CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));


            fnGetNonTerminal("end-Volume-default")
                .AddProduction(CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));

            fnGetNonTerminal("start-Volume-default")
                .AddProduction(CreateProduction(
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));


            /*
             * Title
             */
            fnGetNonTerminal("Title-default")
                .AddProduction(CreateProduction(fnGetElement("title-table")));
            



            /*
             * These productions are for matching element sequence delimiters.
             */
            fnGetNonTerminal("list-separator")
                .AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            // A second production on the same name adds an alternative, so list items may be
            // separated by a semicolon or a comma, each followed by whitespace.
            fnGetNonTerminal("list-separator")
                .AddProduction(CreateProduction(fnGetElement("comma-ws")));

            // A range uses any Unicode dash-punctuation character, such as a hyphen-minus or an en
            // dash, with optional whitespace on either side.
            fnGetNonTerminal("range-separator")
                .AddProduction(CreateProduction(fnGetElement("dash")));

            // Between a volume number and an article number, the three alternatives accept
            // whitespace, a colon or a period. So 3 7, 3:7 and 3.7 each split into field1 3 and
            // field2 7.
            fnGetNonTerminal("X-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("colon")));
            fnGetNonTerminal("X-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("period")));

            // Used only between a title and the volume number that follows it, and accepts only
            // whitespace there.
            fnGetNonTerminal("XWord-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("ws")));

            fnGetNonTerminal("X-YWord-separator")
                .AddProduction(CreateProduction(fnGetElement("ws")));

            fnGetNonTerminal("X-YWord-separator")
                .AddProduction(CreateProduction(fnGetElement("comma-ws")));




            /*
             * All end fields are treated as list options, except for the title, where the sole element is a title.
             */

            fnGetNonTerminal("external-anchored-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("Title-ending")));

            // Title-range is the only production of external-anchored-range, so a title-led range
            // always needs a title followed by a start volume.
            fnGetNonTerminal("external-anchored-range")
                .AddProduction(CreateProduction(
                    fnGetElement("Title-range")));

            fnGetNonTerminal("anchored-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("internal-anchored-ending")));

            fnGetNonTerminal("anchored-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("external-anchored-ending")));

            fnGetNonTerminal("anchored-range")
                .AddProduction(CreateProduction(
                    fnGetElement("internal-anchored-range")));

            fnGetNonTerminal("anchored-range")
                .AddProduction(CreateProduction(
                    fnGetElement("external-anchored-range")));

            // A list item after a separator is read either as a title-led range or as an article
            // range with an optional volume prefix.
            fnGetNonTerminal("next-Article")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            fnGetNonTerminal("next-Article")
                .AddProduction(CreateProduction(
                    fnGetElement("Article-range")));


            // In Detect mode no list-continuation production is added, so detection matches single
            // items and ranges only. The same condition guards more-Article, more-Volume-ending
            // and more-Volume.
            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Article-ending")
                    .AddProduction(CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Article").Transform(GrammarParsingResult.AsNext)));
            }

            // Outside Detect mode this is the second alternative, next to the list continuation
            // above.
            fnGetNonTerminal("more-Article-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));


            // AsOptional with GrammarParsingResult.Empty lets an ending stop right after its
            // number, giving an empty result when nothing follows.
            fnGetNonTerminal("Article-ending-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("more-Article-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Article-default-ending-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("Article-ending-cont")));

            // An optional volume prefix on an ending: the number is tagged end-field1 and must be
            // followed by an X-Y separator. In 2:5-4:9 this matches the 4: part.
            fnGetNonTerminal("desc-from-Article-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("end-Volume-default"),
                    fnGetElement("X-Y-separator")));

            fnGetNonTerminal("Article-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-Article-default"),
                    fnGetElement("Article-default-ending-cont")));

            fnGetNonTerminal("Article-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-ending")));
            // The numeric ending alternative. When the optional prefix is absent, 2:5-9 ends with
            // only end-field2 = 9 set, and end-field1 stays unset.
            fnGetNonTerminal("Article-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("desc-from-Article-ending")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("Article-ending-asc")));

            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Article")
                    .AddProduction(CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Article").Transform(GrammarParsingResult.AsNext)));
            }

            // A range end may be title-led or a numeric article ending. So 5-9 parses, and so does
            // 5 followed by a dash, a title and 2:3.
            fnGetNonTerminal("more-Article")
                .AddProduction(CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Article")
                .AddProduction(CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Article-ending")));

            fnGetNonTerminal("Article-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("more-Article").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Article-default-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("Article-cont")));

            // A leading volume tagged start-field1 lets an article range carry a volume, as in
            // 2:5. The wrapping AsOptional below still accepts a bare 5.
            fnGetNonTerminal("desc-from-Article")
                .AddProduction(CreateProduction(
                    fnGetElement("start-Volume-default"),
                    fnGetElement("X-Y-separator")));

            fnGetNonTerminal("Article-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-Article-default"),
                    fnGetElement("Article-default-cont")));

            // Trace of 2:5-9: desc-from-Article sets start-field1 2, Article-asc sets start-field2
            // 5, then more-Article takes the dash and Article-ending sets end-field2 9.
            fnGetNonTerminal("Article-range")
                .AddProduction(CreateProduction(
                    fnGetElement("desc-from-Article")
                        .AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("Article-asc")));



            /*
             * All end fields are treated as list options, except for the title, where the sole element is a title.
             */


            fnGetNonTerminal("next-Volume")
                .AddProduction(CreateProduction(
                    fnGetElement("anchored-range")));

            // Inside a volume list, a following item may be title-led or another volume range.
            fnGetNonTerminal("next-Volume")
                .AddProduction(CreateProduction(
                    fnGetElement("Volume-range")));


            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Volume-ending")
                    .AddProduction(CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)));
            }

            fnGetNonTerminal("more-Volume-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));


            fnGetNonTerminal("Volume-ending-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("more-Volume-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Volume-default-ending-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("Volume-ending-cont")));
            // The second alternative carries an ending volume on into an article number. In 2-4:9,
            // the ending sets end-field1 4 and end-field2 9, after start-field1 2.
            fnGetNonTerminal("Volume-default-ending-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Article-ending-asc")));

            // A volume ending always starts with a number tagged end-field1.
            fnGetNonTerminal("Volume-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("end-Volume-default"),
                    fnGetElement("Volume-default-ending-cont")));

            fnGetNonTerminal("Volume-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("Volume-ending-asc")));

            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Volume")
                    .AddProduction(CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)));
            }
            // A volume range may end title-led or with a volume ending. Lists reach next-Volume
            // only outside Detect mode.
            fnGetNonTerminal("more-Volume")
                .AddProduction(CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Volume")
                .AddProduction(CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Volume-ending")));

            fnGetNonTerminal("Volume-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("more-Volume").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Volume-default-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("Volume-cont")));
            // After the start volume, an X-Y separator moves down to article level. 2:5-9 then
            // continues through Article-asc and its own range handling: start-field1 2,
            // start-field2 5, end-field2 9.
            fnGetNonTerminal("Volume-default-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Article-asc")));

            fnGetNonTerminal("Volume-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("start-Volume-default"),
                    fnGetElement("Volume-default-cont")));

            fnGetNonTerminal("Volume-range")
                .AddProduction(CreateProduction(
                    fnGetElement("Volume-asc")));



            // A title ending needs whitespace and then an ending volume number, optionally
            // followed by an article part through Volume-default-ending-cont.
            fnGetNonTerminal("Title-default-ending-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("Volume-ending-asc")));

            fnGetNonTerminal("Title-ending-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("Title-default"),
                    fnGetElement("Title-default-ending-cont")));

            fnGetNonTerminal("Title-ending")
                .AddProduction(CreateProduction(
                    fnGetElement("Title-ending-asc")));


            // A title must be followed by whitespace and a start volume. No production in this
            // method accepts a title on its own.
            fnGetNonTerminal("Title-default-cont")
                .AddProduction(CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("Volume-asc")));

            fnGetNonTerminal("Title-asc")
                .AddProduction(CreateProduction(
                    fnGetElement("Title-default"),
                    fnGetElement("Title-default-cont")));

            fnGetNonTerminal("Title-range")
                .AddProduction(CreateProduction(
                    fnGetElement("Title-asc")));




            /*
             * Composite grammar elements, the "starting point for grammar parsing"
             */

            /*
             * This production is the starting point for the detection grammar parsing.
             */
            var vmatchAnyRange = CreateProduction(parseType, 60, 60, null,
                fnGetElement("Volume-range"));
            // CreateProduction with these arguments may return null, and then detect offers only
            // the title-led alternative. When it returns a production, that production is added
            // before the title-led one.
            if (vmatchAnyRange != null)
                fnGetNonTerminal("detect").AddProduction(vmatchAnyRange);
            fnGetNonTerminal("detect")
                .AddProduction(CreateProduction(
                    fnGetElement("external-anchored-range")));

            // parse-none delegates entirely to detect.
            fnGetNonTerminal("parse-none")
                .AddProduction(CreateProduction(
                    fnGetElement("detect")));



            /*
             * This production is the starting point for the data selection grammar parsing.
             */
            fnGetNonTerminal("parse-data-type")
                .AddProduction(CreateProduction(
                    fnGetElement("external-anchored-range")));

            // The same conditional Volume-range production as for detect, built by a separate
            // call. Here it is added after the title-led alternative rather than before it.
            var vmatchRange = CreateProduction(parseType, 60, 60, null,
                fnGetElement("Volume-range"));
            if (vmatchRange != null)
                fnGetNonTerminal("parse-data-type").AddProduction(vmatchRange);



            /*
             * These productions are used when one of the grammar parsing is forced for Level0.
             */
            fnGetNonTerminal("parse-level0-anchors")
                .AddProduction(CreateProduction(
                    fnGetElement("external-anchored-range")));

            // Level 0 accepts only title-led ranges.
            fnGetNonTerminal("parse-level0")
                .AddProduction(CreateProduction(
                    fnGetElement("parse-level0-anchors")));

            /*
             * These productions are used when one of the grammar parsings is forced for Level1.
             */
            fnGetNonTerminal("parse-level1-anchors")
                .AddProduction(CreateProduction(
                    fnGetElement("parse-level0-anchors")));

            // Level 1 adds bare volume ranges to the level 0 anchors, and adds them without
            // depending on the parse type.
            fnGetNonTerminal("parse-level1")
                .AddProduction(CreateProduction(
                    fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level1")
                .AddProduction(CreateProduction(
                    fnGetElement("Volume-range")));


            /*
             * These productions are used when one of the grammar parsings is forced for Level2.
             */
            fnGetNonTerminal("parse-level2-anchors")
                .AddProduction(CreateProduction(
                    fnGetElement("parse-level1-anchors")));

            // Level 2 adds article ranges, with an optional leading volume, to the anchors chained
            // through level 1. Volume-range is not an alternative here, but 2:5 is still reached
            // through Article-range.
            fnGetNonTerminal("parse-level2")
                .AddProduction(CreateProduction(
                    fnGetElement("parse-level2-anchors")));
            fnGetNonTerminal("parse-level2")
                .AddProduction(CreateProduction(
                    fnGetElement("Article-range")));

            // The dictionary holds the leaf elements and every non-terminal created by lookup,
            // including the entry-point names above.
            return dictElements;
        }
    }
}
