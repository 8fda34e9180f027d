/*
 * Defines a four-level reference data type and builds the grammar that parses text into it. The
 * levels are, from outermost down, an Arabic number, a letter numeral, an Arabic number and a
 * letter numeral. GenerateGrammar fills one dictionary of named grammar elements, creating
 * nonterminals on first mention so a rule can name another before that one's productions exist.
 * Each matched level is tagged with a start-field or end-field name, the same names StartHierarchy
 * and EndHierarchy list. PointToStringData and PointValuesFromStringData convert a point to and
 * from a dotted string. Both leave out a zero second level, so 12.3 stands for the values 12, 0,
 * 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using Nonterminal = Sytato.DataTypes.Grammar.NonTerminal<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using Production = Sytato.DataTypes.Grammar.Production<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using Terminal = Sytato.DataTypes.Grammar.Terminal<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// All parsing and matching machinery comes from GrammarDrivenDataTypeBase. This type supplies
    /// three things: the grammar, the names of its four levels and the dotted text form of a point.
    /// </summary>
    public sealed class AncientAramaicAndHebrewLettersDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The constructor only hands the name to the base. Initialize is not called here, so code
        /// that builds an instance directly must call it itself, as Create does.
        /// </summary>
        public AncientAramaicAndHebrewLettersDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// The start names are listed outermost first, in the order the grammar nests the levels.
        /// Every AsField("start-fieldN") transform in GenerateGrammar uses one of these exact
        /// strings, so renaming an entry means renaming the matching transforms too.
        /// </summary>
        protected override string[] StartHierarchy
        {
            // A new array is built on every read, so a caller that changes the returned array
            // changes only its own copy.
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }

        /// <summary>
        /// These end names mirror StartHierarchy one for one. The grammar writes them when it
        /// parses the upper bound of a range such as 12a-c, where c becomes end-field2.
        /// </summary>
        protected override string[] EndHierarchy
        {
            // As with the start names, each read returns a fresh array.
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }

        /// <summary>
        /// This factory pairs construction with Initialize, so callers get an instance that has
        /// already been through initialization. Callers that use the constructor alone don't get
        /// that step.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // The instance is created under the name given to Create.
            var mthd = new AncientAramaicAndHebrewLettersDataType(strName);
            // Initialize runs on the new instance before it is handed back.
            mthd.Initialize();
            return mthd;
        }

        /// <summary>
        /// The grammar is built afresh for one culture and one parse type. The culture and parse
        /// type reach every MatchString call and every word table, and parseType also decides
        /// whether list continuations exist at all. The returned dictionary holds every element by
        /// name: the fixed numeral and whitespace elements, the word tables, the helper
        /// nonterminals, and the detect, parse-none, parse-data-type and parse-level0..4 entry
        /// rules that sit on top of them.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Globalization.Culture culture, ParseType parseType)
        {
            // This dictionary is the single store for the whole grammar. The fixed elements are
            // put in with Add before any fnGetElement call could create a placeholder under the
            // same name, because Dictionary.Add throws when a key already exists.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looking up a name either returns the element already stored under it or stores and
            // returns a new Nonterminal with that name. Two mentions of the same name therefore
            // always reach the same object, and a rule can refer to a nonterminal whose
            // productions are only added further down.
            var fnGetElement = new Func<string, IProductionElement<string, GrammarParsingResult>>(str =>
            {
                // The factory lambda passed to GetOrAddValue builds the new Nonterminal, so a
                // fresh one is created only when the name is not yet in the dictionary.
                return dictElements.GetOrAddValue(str, () => new Nonterminal(str));
            });

            // ahs casts the looked-up element with the as operator, which yields null for an
            // element that is not a Nonterminal. For that reason it is called only on names that
            // fnGetElement creates, never on the fixed elements added with Add.
            var ahs = new Func<string, Nonterminal>(s => fnGetElement(s) as Nonterminal);

            //------------------------------------
            // White space, numerals, data types
            //------------------------------------

            dictElements.Add("ws", Whitespace);

            // Roman numerals

            dictElements.Add("upper-roman", UpperRomanNumber);
            // The Roman numeral elements are stored under fixed names next to the other numeral
            // forms.
            dictElements.Add("lower-roman", LowerRomanNumber);

            // Special case numerals

            dictElements.Add("arabic", ArabicNumber);


            // --------------------------
            // letters upper and lower.
            // -------------------------
            dictElements.Add("upper-letter", UpperLetterNumber);
            // upper-letter and lower-letter are the only sources for the second and fourth levels
            // below. Each of those levels gets one production per case, so either case parses.
            dictElements.Add("lower-letter", LowerLetterNumber);
            
            // long-arabic reads a number written with one comma group. Its single production is
            // two digits or fewer, a comma, then three digits.
            dictElements.Add("long-arabic", new Nonterminal("long-arabic").With(nonTerminal =>
                                                                                  {
                                                                                      // The list holds the three part results in order.
                                                                                      // Index 1 is the comma, so only indexes 0 and 2 feed
                                                                                      // the numeric value, while Original joins the
                                                                                      // matched text of all three parts.
                                                                                      nonTerminal.AddProduction(new Production(list => new GrammarParsingResult(
                                                                                          list.
                                                                                              Aggregate(@"", (str, result) => str + result.Original))
                                                                                      {
                                                                                          // Worked example: for the text 12,345 the first
                                                                                          // terminal gives 12 and the last gives 345, so the
                                                                                          // value is 12*1000 + 345 = 12345 and Original is
                                                                                          // 12,345. Each terminal turns its own text into a
                                                                                          // number with int.Parse.
                                                                                          NumberStyle =
                                                                                              NumberStyle.Arabic,
                                                                                          NumericValue =
                                                                                              list[0].NumericValue*
                                                                                              1000 +
                                                                                              list[2].NumericValue
                                                                                      },
                                                                                                                new Terminal(ok => new GrammarParsingResult(ok)
                                                                                                                    {
                                                                                                                        NumberStyle
                                                                                                                            =
                                                                                                                            NumberStyle
                                                                                                                            .
                                                                                                                            Arabic
                                                                                                                        , NumericValue = int.Parse(ok)
                                                                                                                    }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                                                                                                                MatchString(@",", culture, parseType),
                                                                                                                new Terminal(ok => new GrammarParsingResult(ok)
                                                                                                                    {
                                                                                                                        NumberStyle
                                                                                                                            =
                                                                                                                            NumberStyle
                                                                                                                            .
                                                                                                                            Arabic
                                                                                                                        , NumericValue = int.Parse(ok)
                                                                                                                    }, str => Regex.IsMatch(str, @"[0-9]{3}"))));
                                                                                  }));

            // The title, letter, version and line words come from word tables built for the
            // current culture and parse type. They become the anchors that the Title-,
            // LetterWord-, VersionWord- and LineWord- rules start with.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            // This is the table of words that may introduce the first level.
            dictElements.Add("LetterWord-table", ValuesFromTitleTable(culture, parseType, "LetterWord-table", "letter"));
            // This is the table of words that may introduce the second, letter-numeral level.
            dictElements.Add("VersionWord-table", ValuesFromTitleTable(culture, parseType, "VersionWord-table", "version"));
            // This is the table of words that may introduce the third level.
            dictElements.Add("LineWord-table", ValuesFromTitleTable(culture, parseType, "LineWord-table", "line"));
            //---------------------------------------------
            // Basic character classes used in the grammar
            //---------------------------------------------

            ahs("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                                        , MatchRegex(@"\p{Pd}")
                                                        , fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // A period may carry whitespace on either side, so both 12.3 and 12 . 3 give a period
            // here.
            ahs("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                                          , MatchString(@".", culture, parseType)
                                                          , fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // The colon is built the same way as the period. Both are alternatives of
            // X-Line-separator, so 12:3 and 12.3 parse alike.
            ahs("colon").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                                          , MatchString(@":", culture, parseType)
                                                          , fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // Whitespace after the semicolon is required, not optional. So 12; 13 matches this
            // rule but 12;13 does not.
            ahs("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                                                , MatchString(@";", culture, parseType)
                                                                , fnGetElement("ws")));

            // As with the semicolon, the comma must be followed by whitespace. That is what
            // separates a list comma, as in 12, 13, from the comma inside long-arabic.
            ahs("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                                                , MatchString(@",", culture, parseType)
                                                                , fnGetElement("ws")));

            // optional-ws can match no text at all. That lets X-Y-separator join a number directly
            // to the letter after it, as in 12a.
            ahs("optional-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // A fourth-level end bound is a single letter numeral of either case, tagged
            // end-field4.
            ahs("end-LineSubDivision-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField(@"end-field4"))));
            ahs("end-LineSubDivision-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(@"end-field4"))));

            // This is the start counterpart of the rule above. Its letter is tagged start-field4.
            ahs("start-LineSubDivision-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField(@"start-field4"))));
            ahs("start-LineSubDivision-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(@"start-field4"))));

            // The third level is always an Arabic number. Here the bound is tagged end-field3.
            ahs("end-Line-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(@"end-field3"))));

            // A third-level start is an Arabic number tagged start-field3.
            ahs("start-Line-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(@"start-field3"))));
            // The -default wrappers give each word table a name that the -asc rules below can
            // share.
            ahs("LineWord-default").AddProduction(CreateProduction(fnGetElement("LineWord-table")));
            // The second level takes letters like the fourth level but writes end-field2.
            ahs("end-Version-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField(@"end-field2"))));
            ahs("end-Version-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(@"end-field2"))));

            // A second-level start is a letter of either case, tagged start-field2.
            ahs("start-Version-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField(@"start-field2"))));
            ahs("start-Version-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField(@"start-field2"))));
            // This wraps the version word table under a shared -default name.
            ahs("VersionWord-default").AddProduction(CreateProduction(fnGetElement("VersionWord-table")));

            // The first level is an Arabic number. Here it is tagged end-field1.
            ahs("end-Letter-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(@"end-field1"))));

            // Every reference that does not start with a title word begins here, with
            // start-field1.
            ahs("start-Letter-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(@"start-field1"))));
            // This wraps the letter word table under a shared -default name.
            ahs("LetterWord-default").AddProduction(CreateProduction(fnGetElement("LetterWord-table")));
            // This wraps the title word table under a shared -default name.
            ahs("Title-default").AddProduction(CreateProduction(fnGetElement("Title-table")));
            //---------------------------------------
            // Transitory characters used in grammar
            //---------------------------------------

            ahs("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            // A list item may be separated by a semicolon or a comma, in each case followed by
            // whitespace.
            ahs("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            // A range is always marked by a Unicode dash-punctuation character (\p{Pd}), as the
            // dash rule matches.
            ahs("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

            // This separator sits between a number and the letter below it: first to second level
            // (12a), third to fourth (3b). It also sits between a restated number and its letter
            // inside a range end.
            ahs("X-Y-separator").AddProduction(CreateProduction(fnGetElement("optional-ws")));

            // Whitespace, a period or a colon can each step down to the third level. So 12a.3,
            // 12a:3 and 12a 3 all reach start-field3.
            ahs("X-Line-separator").AddProduction(CreateProduction(fnGetElement("ws")));

            ahs("X-Line-separator").AddProduction(CreateProduction(fnGetElement("period")));

            ahs("X-Line-separator").AddProduction(CreateProduction(fnGetElement("colon")));

            // A word taken from a table must be followed by whitespace before the level it
            // introduces.
            ahs("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));

            // Before a table word, or after a title word, either whitespace or a comma plus
            // whitespace is accepted.
            ahs("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));

            ahs("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            // Internal anchors are the line, version and letter word forms. A range can end at one
            // of them after a dash.
            ahs("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("LineWord-ending")));

            ahs("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("VersionWord-ending")));

            ahs("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("LetterWord-ending")));

            // These are the same three word forms, used where a whole new range may start, as
            // after a list separator.
            ahs("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("LineWord-range")));

            ahs("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("VersionWord-range")));

            ahs("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("LetterWord-range")));

            // External anchors start with a title word.
            ahs("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));

            ahs("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));

            // anchored-ending is the single name for any word-introduced range end. Every more-
            // rule refers to it for its dash alternative.
            ahs("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));

            ahs("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));

            // anchored-range is the single name for any word-introduced range start. Every next-
            // rule refers to it.
            ahs("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));

            ahs("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // After a list separator, the next item at this level is either a word-anchored range
            // or a bare fourth-level range, which may itself restate the levels above.
            ahs("next-LineSubDivision").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            ahs("next-LineSubDivision").AddProduction(CreateProduction(fnGetElement("LineSubDivision-range")));

            // List continuations are left out when detecting the data type, so a detect grammar
            // has no rule that carries on past a semicolon or comma. The same condition guards
            // every more- rule below.
            if (parseType != ParseType.DetectDataType)
            {
                // AsNext marks the item that follows the separator, keeping it apart from the item
                // before it in the result.
                ahs("more-LineSubDivision-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LineSubDivision").Transform(GrammarParsingResult.AsNext)));
            }

            ahs("more-LineSubDivision-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            // The -ending-cont wrappers make the whole continuation optional. They give
            // GrammarParsingResult.Empty when nothing follows the end bound.
            ahs("LineSubDivision-ending-cont").AddProduction(CreateProduction(fnGetElement("more-LineSubDivision-ending").AsOptional(GrammarParsingResult.Empty)));

            ahs("LineSubDivision-default-ending-cont").AddProduction(CreateProduction(fnGetElement("LineSubDivision-ending-cont")));

            // A fourth-level range end may restate the third level, and optionally the levels
            // above it, before its own letter. For example, in 3b-4c the end part 4c sets
            // end-field3 to 4 and end-field4 to c.
            ahs("desc-from-LineSubDivision-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty)
                , fnGetElement("end-Line-default")
                , fnGetElement("X-Y-separator")));

            // Every -ending-asc rule has the same shape: the end bound at its own level, then a
            // continuation that may go down a level or start a list.
            ahs("LineSubDivision-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-LineSubDivision-default")
                , fnGetElement("LineSubDivision-default-ending-cont")));

            ahs("LineSubDivision-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));

            // Leaving out the optional prefix gives the short form. In 3b-c the end is just the
            // letter c, tagged end-field4.
            ahs("LineSubDivision-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-LineSubDivision-ending").AsOptional(GrammarParsingResult.Empty)
                , fnGetElement("LineSubDivision-ending-asc")));

            if (parseType != ParseType.DetectDataType)
            {
               // In a non-detect parse, a semicolon or comma may follow a fourth-level start and
               // begin the next item.
               ahs("more-LineSubDivision").AddProduction(CreateProduction(
                   fnGetElement("list-separator")
                   , fnGetElement("next-LineSubDivision").Transform(GrammarParsingResult.AsNext)));
            }

            // The dash may be followed by a word-anchored end, which allows ranges that end under
            // a different table word.
            ahs("more-LineSubDivision").AddProduction(CreateProduction(fnGetElement("range-separator")
                                                                        , fnGetElement("anchored-ending")));
            // The dash may be followed by a plain fourth-level end, as in b-c.
            ahs("more-LineSubDivision").AddProduction(CreateProduction(fnGetElement("range-separator")
                                                                        , fnGetElement("LineSubDivision-ending")));
            // AsOptional lets a fourth-level start stand alone. When no dash or list separator
            // follows, the continuation is Empty.
            ahs("LineSubDivision-cont").AddProduction(CreateProduction(fnGetElement("more-LineSubDivision").
                AsOptional(GrammarParsingResult.Empty)));

            ahs("LineSubDivision-default-cont").AddProduction(CreateProduction(fnGetElement("LineSubDivision-cont")));

            // This prefix supplies the third level, and optionally the levels above it, ahead of a
            // fourth-level start. Its separator is X-Y-separator, so no period is needed in 3b.
            ahs("desc-from-LineSubDivision").AddProduction(CreateProduction(
                 fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty)
                ,fnGetElement("start-Line-default")
                ,fnGetElement("X-Y-separator")
                ));

            ahs("LineSubDivision-asc").AddProduction(CreateProduction(
                fnGetElement("start-LineSubDivision-default")
               ,fnGetElement("LineSubDivision-default-cont")
                ));

            // This is the bare fourth-level range that parse-level4 and next-LineSubDivision
            // accept. A bare letter such as b is enough, because the line prefix is optional.
            ahs("LineSubDivision-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-LineSubDivision").AsOptional(GrammarParsingResult.Empty)
                ,fnGetElement("LineSubDivision-asc"))
                );

            // After a list separator at the third level, the next item is either a word-anchored
            // range or a new third-level range.
            ahs("next-Line").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            ahs("next-Line").AddProduction(CreateProduction(fnGetElement("Line-range")));

            if (parseType != ParseType.DetectDataType)
            {
                ahs("more-Line-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
            }

            // This alternative of more-Line-ending is wrapped with AsOptional and yields Empty
            // when it matches nothing.
            ahs("more-Line-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            ahs("Line-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)));

            // A third-level end continuation is either an optional list continuation, as here, or
            // a step down to a fourth-level end, as in the alternative that follows.
            ahs("Line-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Line-ending-cont")));

            // This alternative steps down to a fourth-level end, so 3b-4c parses through
            // end-field3 then end-field4.
            ahs("Line-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"), fnGetElement("LineSubDivision-ending-asc")));

            // The three desc- forms state which higher levels come before a third-level end. once
            // is only field1, some is only field2, and all is field1, then field2, then the
            // separator.
            ahs("desc-once-from-Line-ending").AddProduction(CreateProduction(fnGetElement("end-Letter-default"), fnGetElement("X-Line-separator")));
            ahs("desc-some-from-Line-ending").AddProduction(CreateProduction(fnGetElement("end-Version-default"), fnGetElement("X-Line-separator")));
            // desc-all reuses desc-from-Version-ending, which is end-field1 plus X-Y-separator. So
            // 12a. is end-field1 12 followed by end-field2 a.
            ahs("desc-all-from-Line-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Version-ending"), fnGetElement("end-Version-default"), fnGetElement("X-Line-separator")));
            // desc-from-Line-ending allows either field2 with an optional field1 in front of it,
            // or field1 alone. It is the optional prefix behind desc-from-LineSubDivision-ending.
            ahs("desc-from-Line-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Version-ending").AsOptional(GrammarParsingResult.Empty)
                , fnGetElement("end-Version-default")
                , fnGetElement("X-Line-separator")));
            ahs("desc-from-Line-ending").AddProduction(CreateProduction(fnGetElement("end-Letter-default"), fnGetElement("X-Line-separator")));

            ahs("Line-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Line-default")
               ,fnGetElement("Line-default-ending-cont")
                ));

            // A third-level range may end at a word anchor.
            ahs("Line-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")
                ));

            // This alternative restates only the first level. In 3-12.5 the end part 12.5 sets
            // end-field1 to 12 and end-field3 to 5.
            ahs("Line-ending").AddProduction(CreateProduction(
                fnGetElement("desc-once-from-Line-ending")
               ,fnGetElement("Line-ending-asc")
                ));

            // Here an optional second-level letter comes before the end number, which can then be
            // followed by a list. Unlike the asc alternatives, this one has no path down to the
            // fourth level.
            ahs("Line-ending").AddProduction(CreateProduction(
                fnGetElement("desc-some-from-Line-ending").AsOptional(GrammarParsingResult.Empty)
                , fnGetElement("end-Line-default")
                , fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)
                ));

            // This alternative restates both higher levels. 3-12a.5b sets end-field1 12,
            // end-field2 a, end-field3 5 and end-field4 b.
            ahs("Line-ending").AddProduction(CreateProduction(
                fnGetElement("desc-all-from-Line-ending")
               ,fnGetElement("Line-ending-asc")
                ));

            if (parseType != ParseType.DetectDataType)
            {
               // In a non-detect parse, a semicolon or comma after a third-level start begins the
               // next item.
               ahs("more-Line").AddProduction(CreateProduction(
                   fnGetElement("list-separator")
                   ,fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)
                   ));
            }

            // A dash after a third-level start may lead to a word-anchored end.
            ahs("more-Line").AddProduction(CreateProduction(fnGetElement("range-separator")
                ,fnGetElement("anchored-ending")
                ));
            // A dash after a third-level start may lead to any Line-ending form, so 3-5 sets
            // start-field3 3 and end-field3 5.
            ahs("more-Line").AddProduction(CreateProduction(fnGetElement("range-separator")
                ,fnGetElement("Line-ending")
                ));
            // The continuation is optional, so a lone third-level start such as 3 is complete on
            // its own.
            ahs("Line-cont").AddProduction(CreateProduction(
                fnGetElement("more-Line")
                .AsOptional(GrammarParsingResult.Empty)
                ));

            // After a third-level start comes either an optional range or list continuation, or a
            // step down to the fourth level.
            ahs("Line-default-cont").AddProduction(CreateProduction(fnGetElement("Line-cont")));

            // This step down has no period, as in 3b, because it uses X-Y-separator.
            ahs("Line-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator")
               ,fnGetElement("LineSubDivision-asc")
                ));

            // These prefixes mirror the desc- ending forms above but write start fields: field1
            // only, field2 only, or both.
            ahs("desc-once-from-Line").AddProduction(CreateProduction(
                fnGetElement("start-Letter-default"),
                 fnGetElement("X-Line-separator")
                ));
            ahs("desc-some-from-Line").AddProduction(CreateProduction(
                fnGetElement("start-Version-default")
               ,fnGetElement("X-Line-separator")
                ));
            // desc-all-from-Line needs field1 and field2 together, so 12a. comes before the line
            // number.
            ahs("desc-all-from-Line").AddProduction(CreateProduction(fnGetElement("desc-from-Version")
                ,fnGetElement("start-Version-default")
                ,fnGetElement("X-Line-separator")
                ));

            // desc-from-Line is the optional prefix behind desc-from-LineSubDivision. It takes
            // either the second level (with optional first) or the first level alone.
            ahs("desc-from-Line").AddProduction(CreateProduction(fnGetElement("desc-from-Version").AsOptional(GrammarParsingResult.Empty)
                , fnGetElement("start-Version-default")
                , fnGetElement("X-Line-separator")));

            ahs("desc-from-Line").AddProduction(CreateProduction(fnGetElement("start-Letter-default")
                                                                , fnGetElement("X-Line-separator")));

            // Line-asc is the shared downward chain from the third level. The Version, Letter and
            // LineWord rules reach the lower levels through it.
            ahs("Line-asc").AddProduction(CreateProduction(
                fnGetElement("start-Line-default")
               ,fnGetElement("Line-default-cont")
                ));

            // With a first-level prefix, 12.3 sets start-field1 12 and start-field3 3, and the
            // second level is left unset.
            ahs("Line-range").AddProduction(CreateProduction(
                fnGetElement("desc-once-from-Line")
               ,fnGetElement("Line-asc")
                ));

            // Both the letter prefix and the continuation are optional here, so a lone 3, a.3 and
            // a.3-5 all fit this alternative.
            ahs("Line-range").AddProduction(CreateProduction(fnGetElement("desc-some-from-Line").AsOptional(GrammarParsingResult.Empty)
                                                                , fnGetElement("start-Line-default")
                                                                , fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)));
            // This is the full form, with all three higher levels. 12a.3 sets start-field1 12,
            // start-field2 a and start-field3 3.
            ahs("Line-range").AddProduction(CreateProduction(
                fnGetElement("desc-all-from-Line")
               ,fnGetElement("Line-asc")
                ));

            // After a line word, whitespace must come before the number. The end then continues
            // like any third-level end.
            ahs("LineWord-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator")
               ,fnGetElement("Line-ending-asc")
                ));

            // The levels above a line word are separated from it by X-YWord-separator, that is
            // whitespace or a comma. For example, 12a, followed by a line word and then a number.
            ahs("desc-from-LineWord-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Version-ending").AsOptional(GrammarParsingResult.Empty)
                                                                , fnGetElement("end-Version-default")
              , fnGetElement("X-YWord-separator")));

            // This is the shorter prefix, with the first level alone before the line word.
            ahs("desc-from-LineWord-ending").AddProduction(CreateProduction(fnGetElement("end-Letter-default")
                      , fnGetElement("X-YWord-separator")));

            ahs("LineWord-ending-asc").AddProduction(CreateProduction(
                fnGetElement("LineWord-default")
               ,fnGetElement("LineWord-default-ending-cont")
                ));

            // The prefix is optional, so a range end may begin directly with the line word.
            ahs("LineWord-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-LineWord-ending").AsOptional(GrammarParsingResult.Empty)
               ,fnGetElement("LineWord-ending-asc")
                ));

            // A line word passes straight into Line-asc. Any fourth-level letter and any
            // continuation after it come from that shared chain.
            ahs("LineWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator")
               ,fnGetElement("Line-asc")
                ));

            // These are the start-side prefixes before a line word: either the second level with
            // an optional first, or the first level alone.
            ahs("desc-from-LineWord").AddProduction(CreateProduction(fnGetElement("desc-from-Version").AsOptional(GrammarParsingResult.Empty)
                , fnGetElement("start-Version-default")
                , fnGetElement("X-YWord-separator")));

            ahs("desc-from-LineWord").AddProduction(CreateProduction(fnGetElement("start-Letter-default")
                       , fnGetElement("X-YWord-separator")));

            ahs("LineWord-asc").AddProduction(CreateProduction(
                fnGetElement("LineWord-default")
               ,fnGetElement("LineWord-default-cont")
                ));

            // LineWord-range is one of the anchors that parse-level2 and higher accept through
            // parse-level2-anchors.
            ahs("LineWord-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-LineWord").AsOptional(GrammarParsingResult.Empty)
               ,fnGetElement("LineWord-asc")
                ));

            // After a list separator at the second level, the next item is either a word-anchored
            // range or another second-level range.
            ahs("next-Version").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            ahs("next-Version").AddProduction(CreateProduction(fnGetElement("Version-range")));

            if (parseType != ParseType.DetectDataType)
            {
                ahs("more-Version-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Version").Transform(GrammarParsingResult.AsNext)));
            }

            // This alternative of more-Version-ending is wrapped with AsOptional and yields Empty
            // when it matches nothing.
            ahs("more-Version-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            ahs("Version-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Version-ending").AsOptional(GrammarParsingResult.Empty)));

            // A second-level end continuation may stop here (through the optional list form), or
            // go down to a third-level end by separator or by line word.
            ahs("Version-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Version-ending-cont")));

            // This path goes down from a second-level end to a third-level end. In 12a-b.5 the end
            // part b.5 sets end-field2 b and end-field3 5.
            ahs("Version-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Line-separator")
               ,fnGetElement("Line-ending-asc")
                ));

            // Instead of a number, the third-level end may be introduced by a line word.
            ahs("Version-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("LineWord-ending-asc")
                ));

            // The only level above the second is the first. It is restated with X-Y-separator, so
            // 13b needs no period.
            ahs("desc-from-Version-ending").AddProduction(CreateProduction(
                fnGetElement("end-Letter-default")
               ,fnGetElement("X-Y-separator")
                ));

            ahs("Version-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Version-default")
               ,fnGetElement("Version-default-ending-cont")
                ));

            ahs("Version-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")
                ));

            // This is the plain form, a letter optionally followed by a list, as in a-c.
            ahs("Version-ending").AddProduction(CreateProduction(
                fnGetElement("end-Version-default")
               ,fnGetElement("more-Version-ending").AsOptional(GrammarParsingResult.Empty)
                ));

            // This form restates the first level. In 12a-13b the end part 13b sets end-field1 13
            // and end-field2 b.
            ahs("Version-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Version-ending")
               ,fnGetElement("Version-ending-asc")
                ));

            if (parseType != ParseType.DetectDataType)
            {
               // In a non-detect parse, a semicolon or comma after a second-level start begins the
               // next item.
               ahs("more-Version").AddProduction(CreateProduction(
                   fnGetElement("list-separator")
                   ,fnGetElement("next-Version").Transform(GrammarParsingResult.AsNext)
                   ));
            }

            // A dash after a second-level start may lead to a word-anchored end.
            ahs("more-Version").AddProduction(CreateProduction(fnGetElement("range-separator")
                ,fnGetElement("anchored-ending")
                ));
            // A dash after a second-level start may lead to any Version-ending form.
            ahs("more-Version").AddProduction(CreateProduction(fnGetElement("range-separator")
                ,fnGetElement("Version-ending")
                ));
            // The continuation is optional, so a second-level start can stand alone.
            ahs("Version-cont").AddProduction(CreateProduction(
                fnGetElement("more-Version")
                .AsOptional(GrammarParsingResult.Empty)
                ));

            // After a second-level start comes either a range or list continuation, or a step down
            // to the third level, given by number or by line word.
            ahs("Version-default-cont").AddProduction(CreateProduction(fnGetElement("Version-cont")));

            // This steps down to the third level by a separator and a number, as in a.3.
            ahs("Version-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Line-separator")
               ,fnGetElement("Line-asc")
                ));

            // This steps down to the third level through a line word instead of a number.
            ahs("Version-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("LineWord-asc")
                ));

            // This prefix supplies the first level before a second-level start, as 12 in 12a.
            ahs("desc-from-Version").AddProduction(CreateProduction(
                fnGetElement("start-Letter-default")
               ,fnGetElement("X-Y-separator")
                ));

            // Version-asc is the shared downward chain from the second level. Letter-asc and
            // VersionWord-asc both lead into it.
            ahs("Version-asc").AddProduction(CreateProduction(
                fnGetElement("start-Version-default")
               ,fnGetElement("Version-default-cont")
                ));

            // A bare second-level range is the kind parse-level2 accepts. It has no path down to
            // lower levels, only a range or list continuation.
            ahs("Version-range").AddProduction(CreateProduction(
                fnGetElement("start-Version-default")
               ,fnGetElement("more-Version").AsOptional(GrammarParsingResult.Empty)
                ));

            // With the first level in front, the full downward chain is available, so 12a.3b
            // parses through here.
            ahs("Version-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-Version")
               ,fnGetElement("Version-asc")
                ));

            // Before a version word, only the first level can be restated, and it is separated by
            // X-YWord-separator.
            ahs("desc-from-VersionWord-ending").AddProduction(CreateProduction(fnGetElement("end-Letter-default")
                      , fnGetElement("X-YWord-separator")));

            // After the version word comes whitespace, then the same end chain a plain
            // second-level end uses.
            ahs("VersionWord-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator")
               ,fnGetElement("Version-ending-asc")
                ));

            ahs("VersionWord-ending-asc").AddProduction(CreateProduction(
                fnGetElement("VersionWord-default")
               ,fnGetElement("VersionWord-default-ending-cont")
                ));

            // The first-level prefix is optional, so the range end may begin with the version word
            // itself.
            ahs("VersionWord-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-VersionWord-ending").AsOptional(GrammarParsingResult.Empty)
               ,fnGetElement("VersionWord-ending-asc")
                ));

            // A version word passes into Version-asc, so any lower levels and continuations follow
            // from there.
            ahs("VersionWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator")
               ,fnGetElement("Version-asc")
                ));

            // The first level may come before a version word, separated by whitespace or a comma.
            ahs("desc-from-VersionWord").AddProduction(CreateProduction(fnGetElement("start-Letter-default")
                       , fnGetElement("X-YWord-separator")));

            ahs("VersionWord-asc").AddProduction(CreateProduction(
                fnGetElement("VersionWord-default")
               ,fnGetElement("VersionWord-default-cont")
                ));

            // VersionWord-range is one of the anchors that parse-level1 and higher accept.
            ahs("VersionWord-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-VersionWord").AsOptional(GrammarParsingResult.Empty)
               ,fnGetElement("VersionWord-asc")
                ));

            // After a list separator at the first level, the next item is either a word-anchored
            // range or another full first-level range.
            ahs("next-Letter").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            ahs("next-Letter").AddProduction(CreateProduction(fnGetElement("Letter-range")));

            if (parseType != ParseType.DetectDataType)
            {
                ahs("more-Letter-ending").AddProduction(CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)));
            }

            // This alternative of more-Letter-ending is wrapped with AsOptional and yields Empty
            // when it matches nothing.
            ahs("more-Letter-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            ahs("Letter-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Letter-ending").AsOptional(GrammarParsingResult.Empty)));

            // A first-level end continuation may stop, or go down to any of the lower ends. It can
            // reach the third level directly, bypassing the second, or pass through a line word or
            // a version word.
            ahs("Letter-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Letter-ending-cont")));

            // This skips the second level. 12-13.5 sets end-field1 13 and end-field3 5 with no
            // end-field2.
            ahs("Letter-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Line-separator")
               ,fnGetElement("Line-ending-asc")
                ));

            ahs("Letter-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("LineWord-ending-asc")
                ));

            // This is the ordinary path down to a second-level end, as 13b in 12a-13b.
            ahs("Letter-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator")
               ,fnGetElement("Version-ending-asc")
                ));

            ahs("Letter-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("VersionWord-ending-asc")
                ));

            // The first level is the top, so its end has no desc- prefix. It always begins with
            // the end number itself.
            ahs("Letter-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Letter-default")
               ,fnGetElement("Letter-default-ending-cont")
                ));

            ahs("Letter-ending").AddProduction(CreateProduction(
                fnGetElement("Letter-ending-asc")
                ));

            if (parseType != ParseType.DetectDataType)
            {
               // In a non-detect parse, a semicolon or comma after a first-level start begins the
               // next item.
               ahs("more-Letter").AddProduction(CreateProduction(
                   fnGetElement("list-separator")
                   ,fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)
                   ));
            }

            // A dash after a first-level start may lead to a word-anchored end.
            ahs("more-Letter").AddProduction(CreateProduction(fnGetElement("range-separator")
                ,fnGetElement("anchored-ending")
                ));
            // A dash after a first-level start may lead to a Letter-ending, so 12-13 sets
            // start-field1 12 and end-field1 13.
            ahs("more-Letter").AddProduction(CreateProduction(fnGetElement("range-separator")
                ,fnGetElement("Letter-ending")
                ));
            // The continuation is optional, so a lone number such as 12 is a complete first-level
            // reference.
            ahs("Letter-cont").AddProduction(CreateProduction(
                fnGetElement("more-Letter")
                .AsOptional(GrammarParsingResult.Empty)
                ));

            // A first-level start may be followed by its own continuation, or by any of the four
            // step-down paths in the alternatives that follow.
            ahs("Letter-default-cont").AddProduction(CreateProduction(fnGetElement("Letter-cont")));

            // This skips the second level, as in 12.3 or 12:3.
            ahs("Letter-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Line-separator")
               ,fnGetElement("Line-asc")
                ));

            ahs("Letter-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("LineWord-asc")
                ));

            // This is the ordinary path down to the second level, as in 12a.
            ahs("Letter-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator")
               ,fnGetElement("Version-asc")
                ));

            ahs("Letter-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("VersionWord-asc")
                ));

            // Letter-asc is the top of the downward chain. Every full reference that does not
            // start with a word passes through it.
            ahs("Letter-asc").AddProduction(CreateProduction(
                fnGetElement("start-Letter-default")
               ,fnGetElement("Letter-default-cont")
                ));

            // The first level has no prefix, so Letter-range is Letter-asc alone.
            ahs("Letter-range").AddProduction(CreateProduction(
                fnGetElement("Letter-asc")
                ));

            // After a letter word comes whitespace, then the same end chain a plain first-level
            // end uses.
            ahs("LetterWord-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator")
               ,fnGetElement("Letter-ending-asc")
                ));

            ahs("LetterWord-ending-asc").AddProduction(CreateProduction(
                fnGetElement("LetterWord-default")
               ,fnGetElement("LetterWord-default-ending-cont")
                ));

            ahs("LetterWord-ending").AddProduction(CreateProduction(
                fnGetElement("LetterWord-ending-asc")
                ));

            // A letter word passes into Letter-asc, so all lower levels remain available after it.
            ahs("LetterWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator")
               ,fnGetElement("Letter-asc")
                ));

            ahs("LetterWord-asc").AddProduction(CreateProduction(
                fnGetElement("LetterWord-default")
               ,fnGetElement("LetterWord-default-cont")
                ));

            // LetterWord-range is accepted at every parse level, from parse-level0 upward, through
            // parse-level0-anchors.
            ahs("LetterWord-range").AddProduction(CreateProduction(
                fnGetElement("LetterWord-asc")
                ));

            // After a title word, an end may begin with a first-level number or with a letter
            // word.
            ahs("Title-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("Letter-ending-asc")
                ));

            ahs("Title-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("LetterWord-ending-asc")
                ));

            // A title-anchored end always starts with the title word itself.
            ahs("Title-ending-asc").AddProduction(CreateProduction(
                fnGetElement("Title-default")
               ,fnGetElement("Title-default-ending-cont")
                ));

            ahs("Title-ending").AddProduction(CreateProduction(
                fnGetElement("Title-ending-asc")
                ));

            // After a title word, a start may begin with a first-level number, separated by
            // whitespace or a comma.
            ahs("Title-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("Letter-asc")
                ));

            // A title word may instead be followed by a letter word.
            ahs("Title-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator")
               ,fnGetElement("LetterWord-asc")
                ));

            // Title-asc never descends below what Letter-asc or LetterWord-asc allow.
            ahs("Title-asc").AddProduction(CreateProduction(
                fnGetElement("Title-default")
               ,fnGetElement("Title-default-cont")
                ));

            // Title-range is the external-anchored-range that every entry rule below accepts.
            ahs("Title-range").AddProduction(CreateProduction(
                fnGetElement("Title-asc")
                ));

            //--------------------
            // Productions
            //--------------------
            Production prodDetectLetter = CreateProduction(parseType, 80, 80, null, fnGetElement("Letter-range"));
            // This CreateProduction overload takes parseType and may return null. Only a non-null
            // result is added, so detect can lack this alternative.
            if (prodDetectLetter != null)
                ahs("detect").AddProduction(prodDetectLetter);

            // The letter word form is added under the same condition as the plain first-level
            // form.
            Production prodDetectLetterWord = CreateProduction(parseType, 80, 80, null, fnGetElement("LetterWord-range"));
            if (prodDetectLetterWord != null)
                ahs("detect").AddProduction(prodDetectLetterWord);

            // Title-anchored ranges are always part of detect, whatever the two calls above
            // returned.
            ahs("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // parse-none matches exactly what detect matches.
            ahs("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));

            // parse-data-type accepts a reference that begins at the top level, whether by title
            // word, by letter word or by a plain first-level number.
            ahs("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            ahs("parse-data-type").AddProduction(CreateProduction(fnGetElement("Letter-range")));
            ahs("parse-data-type").AddProduction(CreateProduction(fnGetElement("LetterWord-range")));

            // The anchors accumulate upward: each parse-levelN-anchors includes the one below it.
            // Level 0 has title and letter words.
            ahs("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            ahs("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("LetterWord-range")));

            // Level 0 accepts only anchored forms and no bare number.
            ahs("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

            // Level 1 adds the version word.
            ahs("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
            ahs("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("VersionWord-range")));

            // Level 1 accepts its anchors.
            ahs("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            // Besides its anchors, level 1 accepts a bare first-level range.
            ahs("parse-level1").AddProduction(CreateProduction(fnGetElement("Letter-range")));

            // Level 2 adds the line word.
            ahs("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            ahs("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("LineWord-range")));

            // Level 2 accepts its anchors.
            ahs("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
            // Besides its anchors, level 2 accepts a bare second-level range, that is a letter
            // such as a.
            ahs("parse-level2").AddProduction(CreateProduction(fnGetElement("Version-range")));

            // Level 3 adds no new anchor.
            ahs("parse-level3-anchors").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));

            ahs("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
            // Besides its anchors, level 3 accepts a bare third-level range, optionally with its
            // letter prefix.
            ahs("parse-level3").AddProduction(CreateProduction(fnGetElement("Line-range")));

            // Level 4 also adds no new anchor.
            ahs("parse-level4-anchors").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));

            ahs("parse-level4").AddProduction(CreateProduction(fnGetElement("parse-level4-anchors")));
            // Besides its anchors, level 4 accepts a bare fourth-level range such as b.
            ahs("parse-level4").AddProduction(CreateProduction(fnGetElement("LineSubDivision-range")));


            return dictElements;
        }

        /// <summary>
        /// The point's values become a dotted string, one segment per value present. Numbers are
        /// written in decimal and the second and fourth levels as lowercase letter numerals. A zero
        /// second level is written as nothing at all. For example, values 12, 0, 3 give 12.3, which
        /// PointValuesFromStringData reads back as 12, 0, 3.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var s = new StringBuilder();

            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nCount = values.Count;
            // No values give an empty string.
            if (nCount > 0)
            {
                s.Append(values[0].ToString());
                if (nCount > 1)
                {
                    // The second value is read once into nValue, so it can be tested for zero
                    // before it is formatted.
                    int nValue = values[1];
                    // A zero second level has neither a period nor letters. The third value then
                    // follows directly after the first, as in 12.3.
                    if (nValue != 0)
                    {
                        s.Append("."); s.Append(AlphabeticNumerals.ToLowerCaseString(nValue));
                    }
                    // The third value is written even when the second was zero, so it always
                    // follows a period.
                    if (nCount > 2)
                    {
                        s.Append("."); s.Append(values[2].ToString());
                        if (nCount > 3)
                        {
                            // The fourth value is written in lowercase letters, like the second.
                            s.Append("."); s.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
                        }
                    }
                }
            }
            return s.ToString();
        }

        /// <summary>
        /// A dotted string is parsed into up to four level values using s_reAahlDataTypeReference.
        /// A non-matching string throws FormatException. The second segment decides the shape.
        /// Letters fill the second level, then an optional number and letter fill levels three and
        /// four. A number instead leaves the second level at 0 and fills the third, then an
        /// optional letter fills the fourth.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // Every level starts at 0. Any level the string does not supply stays 0 and is trimmed
            // off at the end.
            int[] rgn = new int[4] { 0, 0, 0, 0 };
            // The pattern is anchored at both ends and requires at least one digit. An empty
            // string or text with extra characters therefore fails to match.
            Match mtch = s_reAahlDataTypeReference.Match(segData.ToString());
            if (mtch.Success == false)
            {
                // The message quotes segData.Owner, the string the segment belongs to, rather than
                // the segment's own text.
                throw new System.FormatException(StringUtility.FormatInvariant(@"The string '{0}' has an invalid format.", segData.Owner));
            }
            System.Text.RegularExpressions.Group groupSegment1 = mtch.Groups[@"segment1"];
            // segment1 is required by the pattern, so this check holds for every successful match.
            if (groupSegment1.Success)
            {
                // int.Parse throws OverflowException for a digit run too large for an int.
                rgn[0] = int.Parse(groupSegment1.Value);

                System.Text.RegularExpressions.Group groupSegment2Letter = mtch.Groups[@"segment2letter"];
                System.Text.RegularExpressions.Group groupSegment2Number = mtch.Groups[@"segment2number"];
                // When the second segment is letters, it is the second level. It is converted to
                // an integer with AlphabeticNumerals.ToInteger.
                if (groupSegment2Letter.Success)
                {
                    rgn[1] = AlphabeticNumerals.ToInteger(groupSegment2Letter.Value);

                    // In the letter branch, the third segment is read only as a number.
                    System.Text.RegularExpressions.Group groupSegment3 = mtch.Groups[@"segment3number"];
                    if (groupSegment3.Success)
                    {
                        rgn[2] = int.Parse(groupSegment3.Value);

                        System.Text.RegularExpressions.Group group4 = mtch.Groups[@"segment4"];
                        if (group4.Success)
                        {
                            // The fourth segment exists only after a letter, a number and another
                            // period.
                            rgn[3] = AlphabeticNumerals.ToInteger(group4.Value);
                        }
                    }
                }
                else if (groupSegment2Number.Success)
                {
                    // When the second segment is a number, the second level is set to 0 and the
                    // number goes to the third level. For 12.3.b this gives 12, 0, 3 and the
                    // fourth level from b.
                    rgn[1] = 0;
                    rgn[2] = int.Parse(groupSegment2Number.Value);

                    System.Text.RegularExpressions.Group groupSegment3 = mtch.Groups[@"segment3letter"];
                    if (groupSegment3.Success)
                    {
                        // In the number branch, the third segment is read only as a letter and
                        // fills the fourth level.
                        rgn[3] = AlphabeticNumerals.ToInteger(groupSegment3.Value);
                    }
                }
            }
            // For 12 the array 12, 0, 0, 0 trims to just 12. For 12.3 the result is 12, 0, 3,
            // because only trailing zeros are removed and the inner zero stays.
            return rgn.TrimEndWhere(nValue => nValue == 0).ToArray(); // Make sure we don't give entries for trailing zeros.
        }

        /// <summary>
        /// The second segment is either a version letter or a line number, and the regex tells them
        /// apart by character class. Letter segments accept one or more letters, in either case, because of
        /// IgnoreCase. ExplicitCapture keeps the unnamed groups from capturing, so only the named
        /// groups below are looked up. The pattern is anchored at both ends, so trailing text makes
        /// the whole match fail.
        /// </summary>
        private static readonly Regex s_reAahlDataTypeReference = new Regex(
                @"^(?'segment1'[0-9]+)(\.((?'segment2letter'[a-z]+)|(?'segment2number'[0-9]+))(\.((?'segment3letter'[a-z]+)|(?'segment3number'[0-9]+))(\.(?'segment4'[a-z]+))?)?)?$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace);
    }
}
