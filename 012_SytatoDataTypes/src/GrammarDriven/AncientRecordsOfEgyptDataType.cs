/*
 * Defines a data type for references made of three integer fields, a volume, a section number and
 * a section letter, together with a grammar that recognises such references in text. Points are
 * written to text as dot-separated fields, with the third field as an alphabetic numeral, and are
 * read back the same way. GenerateGrammar builds a dictionary of named grammar elements for one
 * culture and parse type. Punctuation and number terminals feed default rules that tag values as
 * start or end fields, and those rules are composed into ranges, lists and endings for each level.
 * Entry nonterminals such as detect, parse-data-type and parse-level0 to parse-level3 choose which
 * levels may begin a reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Supplies the serialization hooks, the start and end field names and the grammar that
    /// GrammarDrivenDataTypeBase works with.
    /// </summary>
    public sealed class AncientRecordsOfEgyptDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Joins the point's values with "." and writes the value at index 2 through
        /// AlphabeticNumerals.ToLowerCaseString, so values {4, 17, n} become "4.17." followed by
        /// the lower-case alphabetic form of n. The literal 2 here and c_alphaFieldIndex in the
        /// parser must stay equal, or text written here will not read back.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            return StringUtility.Join(point.Values.Select((value, index) => (index == 2) ?
                AlphabeticNumerals.ToLowerCaseString(value) : Convert.ToString(value, CultureInfo.InvariantCulture)), c_fieldSeparator);
        }

        /// <summary>
        /// Reverses PointToStringData by splitting on "." and converting the field at
        /// c_alphaFieldIndex with AlphabeticNumerals.ToInteger and every other field with
        /// Convert.ToInt32 under the invariant culture. "4.17.x" gives {4, 17, ToInteger("x")}. The
        /// array has one entry per field, and the field count is not checked. A non-numeric digit
        /// field makes Convert.ToInt32 throw a FormatException, and so does an empty input, because
        /// it splits into one empty field.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            return (segData.ToString().Split(m_fieldSeparators).Select((value, index) => (index == c_alphaFieldIndex) ? AlphabeticNumerals.ToInteger(value.ToString()) : Convert.ToInt32(value.ToString(), CultureInfo.InvariantCulture)).ToArray());
        }

        /// <summary>
        /// Separator characters for String.Split, built from the one-character separator constant
        /// so that joining and splitting use the same dot.
        /// </summary>
        private readonly char[] m_fieldSeparators = c_fieldSeparator.ToCharArray();
        /// <summary>
        /// Position of the letter field, which matches the third entry in the start and end
        /// hierarchies that the letter rules fill.
        /// </summary>
        private const int c_alphaFieldIndex = 2;

        /// <summary>
        /// Used both to join fields in PointToStringData and, through m_fieldSeparators, to split
        /// them when parsing.
        /// </summary>
        const string c_fieldSeparator = ".";

        /// <summary>
        /// Only passes the name to the base class. Create is the path that also runs Initialize.
        /// </summary>
        public AncientRecordsOfEgyptDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// The grammar fills start-field1 from volume numbers, start-field2 from section numbers
        /// and start-field3 from section letters, so these strings must match the AsField names
        /// used in GenerateGrammar.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2", "start-field3" };
            }
        }

        /// <summary>
        /// End counterparts of StartHierarchy, filled by the end-*-default rules after a range
        /// separator. Renaming one means renaming the matching AsField string too.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2", "end-field3" };
            }
        }

        /// <summary>
        /// Factory that constructs the type and calls Initialize before returning it, so callers
        /// get an initialized instance. Constructing directly skips that step.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            AncientRecordsOfEgyptDataType dtReturn = new AncientRecordsOfEgyptDataType(strName);
            dtReturn.Initialize();
            return dtReturn;
        }

        /// <summary>
        /// Builds a new dictionary on each call, keyed by element name. Productions that depend on
        /// parseType are added only when it allows them, so the comparison grammar has no list
        /// continuations and may lack the productions that the parseType-aware CreateProduction
        /// overload declines.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Fixed terminals and tables are added with Add before any lazy lookup, because Add
            // throws on a duplicate key. If a name were first created through fnGetElement and
            // then added here, construction would fail.
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks up an element by name, or has GetOrAddValue build a NonTerminal with that
            // name. This lets rules refer to nonterminals such as SectionWord-ending before their
            // productions are written further down.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The as cast yields null when the name is bound to an element that is not a
            // NonTerminal, so call this only for names meant to receive productions.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // "ws" stands for "whitespace"
            dictElements.Add("ws", Whitespace);

            // Roman and arabic Numbers
            dictElements.Add("upper-roman", UpperRomanNumber);
            // Lower-case and upper-case Roman numbers and Arabic numbers serve volumes, and the
            // letter numbers serve section letters.
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Long Arabic, e.g. 2,083
            dictElements.Add("long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    // One production with three parts: digits tested against [0-9]{1,2}, a
                    // culture-aware comma, and digits tested against [0-9]{3}. Original
                    // concatenates the matched text of all three.
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                        list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                        {
                            // The value is first*1000 + third, and list[1] (the comma) is ignored.
                            // For "2,083" this is 2*1000 + 83 = 2083.
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
                        },
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Int32.Parse(str)
                        }, str => Regex.IsMatch(str, "[0-9]{1,2}")),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Int32.Parse(str)
                        }, str => Regex.IsMatch(str, "[0-9]{3}"))
                    ));
                }));

            // tables
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            // Each table element is built by ValuesFromTitleTable from the culture, the parse
            // type, the element name and a key. Both section tables feed SectionWord-default
            // below.
            dictElements.Add("SectionWord-table", ValuesFromTitleTable(culture, parseType, "SectionWord-table", "section"));
            dictElements.Add("SectionSign-table", ValuesFromTitleTable(culture, parseType, "SectionSign-table", "section-sign"));

            // misc. context markers
            fnGetNonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Each marker allows optional whitespace on both sides. The dash accepts any character
            // in the Unicode dash punctuation category \p{Pd}, not only a hyphen-minus.
            fnGetNonTerminal("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("colon").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Unlike the other markers, semicolon-ws and comma-ws require whitespace after the
            // sign, because the trailing ws is not wrapped in AsOptional.
            fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")));
            fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")));
            fnGetNonTerminal("optional-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // end & start scope defaults
            fnGetNonTerminal("end-SectionLetter-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field3"))));
            // Letters in either case become the third field: start-field3 for the first letter of
            // a reference and end-field3 after a range separator.
            fnGetNonTerminal("end-SectionLetter-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3"))));
            fnGetNonTerminal("start-SectionLetter-default").AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field3"))));
            fnGetNonTerminal("start-SectionLetter-default").AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3"))));

            // This CreateProduction overload takes parseType and further arguments and can return
            // null. In that case the production is skipped, and end-SectionNoWord-default may have
            // no alternatives for that parse type.
            Production<string, GrammarParsingResult> production = CreateProduction(
                parseType, null, 80, null,
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            if (production != null)
                fnGetNonTerminal("end-SectionNoWord-default").AddProduction(production);

            production = CreateProduction(
                parseType, null, 80, null,
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            if (production != null)
                fnGetNonTerminal("start-SectionNoWord-default").AddProduction(production);

            // Also maps Arabic numbers to the second field, but unconditionally. Section and
            // letter rules use these defaults, so they do not depend on the overload above.
            fnGetNonTerminal("end-Section-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
            fnGetNonTerminal("start-Section-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

            // A section word is a match from either the section-sign table or the section-word
            // table.
            fnGetNonTerminal("SectionWord-default").AddProduction(CreateProduction(fnGetElement("SectionSign-table")));
            fnGetNonTerminal("SectionWord-default").AddProduction(CreateProduction(fnGetElement("SectionWord-table")));

            // e.g. I. or II. or III.
            fnGetNonTerminal("end-Volume-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field1"))));
            // A volume number may be upper-case Roman, lower-case Roman or Arabic, and in each
            // case it fills the first field.
            fnGetNonTerminal("end-Volume-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("end-Volume-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("start-Volume-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("start-Volume-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field1"))));
            fnGetNonTerminal("start-Volume-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));

            // A title is whatever the title table matches. It carries no field assignment of its
            // own.
            fnGetNonTerminal("Title-default").AddProduction(CreateProduction(fnGetElement("Title-table")));

            // separators
            fnGetNonTerminal("Section-Sign-separator")
                .AddProduction(CreateProduction(fnGetElement("optional-ws")));
            // A letter may follow its section number directly, after whitespace, or after a
            // period, so "12a", "12 a" and "12.a" all fit.
            fnGetNonTerminal("Section-Letter-separator")
                .AddProduction(CreateProduction(fnGetElement("optional-ws")));
            fnGetNonTerminal("Section-Letter-separator")
                .AddProduction(CreateProduction(fnGetElement("period")));

            // Items of a list are separated by a semicolon or comma, either of which must be
            // followed by whitespace.
            fnGetNonTerminal("list-separator")
                .AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            fnGetNonTerminal("list-separator")
                .AddProduction(CreateProduction(fnGetElement("comma-ws")));
            // Ranges use only the dash marker, with optional whitespace around it.
            fnGetNonTerminal("range-separator")
                .AddProduction(CreateProduction(fnGetElement("dash")));
            // Between a higher level and a lower number, such as a volume and a section number,
            // whitespace, comma, colon or period is accepted.
            fnGetNonTerminal("X-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("comma-ws")));
            fnGetNonTerminal("X-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("colon")));
            fnGetNonTerminal("X-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("period")));

            // After a section word only whitespace may come before the number. Before a word,
            // whitespace or a comma-with-whitespace is allowed.
            fnGetNonTerminal("XWord-Y-separator")
                .AddProduction(CreateProduction(fnGetElement("ws")));

            fnGetNonTerminal("X-YWord-separator")
                .AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator")
                .AddProduction(CreateProduction(fnGetElement("comma-ws")));

            // anchors
            fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(fnGetElement("SectionWord-ending")));
            fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(fnGetElement("SectionWord-range")));
            fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Title-ending")));
            fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Title-range")));

            // Either kind of anchor can end a range or start the next list item at any level.
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // numbered sections
            fnGetNonTerminal("next-SectionNoWord").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            // A list item after a section number may start a new anchored reference or another
            // plain section-number range.
            fnGetNonTerminal("next-SectionNoWord").AddProduction(CreateProduction(fnGetElement("SectionNoWord-range")));

            // Lists separated by semicolons or commas are accepted only outside comparison
            // parsing. In comparison mode a reference is a single value or range.
            if (parseType != ParseType.comparison)
            {
                fnGetNonTerminal("more-SectionNoWord-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SectionNoWord").Transform(GrammarParsingResult.AsNext)
                ));
            }
            // The second alternative is only an optional element, so an ending may stand alone
            // with nothing after it.
            fnGetNonTerminal("more-SectionNoWord-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            ));
            fnGetNonTerminal("SectionNoWord-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-SectionNoWord-ending").AsOptional(GrammarParsingResult.Empty)
            ));
            fnGetNonTerminal("SectionNoWord-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("SectionNoWord-ending-cont")
            ));
            // After an end section number, either the reference stops or continues as a list, or
            // it descends to an end letter, as in the end of "3-5b".
            fnGetNonTerminal("SectionNoWord-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Section-Letter-separator"),
                fnGetElement("SectionLetter-ending-asc")
            ));
            // An end volume plus separator placed before an end section number lets a range cross
            // volumes, as in "I.4-II.2".
            fnGetNonTerminal("desc-from-SectionNoWord-ending").AddProduction(CreateProduction(
                fnGetElement("end-Volume-default"),
                fnGetElement("X-Y-separator")
            ));
            fnGetNonTerminal("SectionNoWord-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-SectionNoWord-default"),
                fnGetElement("SectionNoWord-default-ending-cont")
            ));
            fnGetNonTerminal("SectionNoWord-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")
            ));
            // The usual ending is a bare end section number, optionally followed by a list
            // continuation.
            fnGetNonTerminal("SectionNoWord-ending").AddProduction(CreateProduction(
                fnGetElement("end-SectionNoWord-default"),
                fnGetElement("more-SectionNoWord-ending").AsOptional(GrammarParsingResult.Empty)
            ));
            // The volume-qualified form: the descending prefix, then the number with its optional
            // letter.
            fnGetNonTerminal("SectionNoWord-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-SectionNoWord-ending"),
                fnGetElement("SectionNoWord-ending-asc")
            ));

            if (parseType != ParseType.comparison)
            {
                fnGetNonTerminal("more-SectionNoWord").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SectionNoWord").Transform(GrammarParsingResult.AsNext)
               ));
            }
            // A start section number may be followed by a dash and an anchored reference, a
            // section-number ending or a section ending. The last two parse the same number text
            // into end-field2.
            fnGetNonTerminal("more-SectionNoWord").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            ));
            fnGetNonTerminal("more-SectionNoWord").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("SectionNoWord-ending")
            ));
            fnGetNonTerminal("more-SectionNoWord").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Section-ending")
            ));
            fnGetNonTerminal("SectionNoWord-cont").AddProduction(CreateProduction(
                fnGetElement("more-SectionNoWord").AsOptional(GrammarParsingResult.Empty)
            ));
            fnGetNonTerminal("SectionNoWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("SectionNoWord-cont")
            ));
            // After the start number, the reference may continue at this level or descend to a
            // start letter.
            fnGetNonTerminal("SectionNoWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("Section-Letter-separator"),
                fnGetElement("SectionLetter-asc")
            ));
            // Optional volume prefix before a start section number, which fills start-field1
            // before start-field2.
            fnGetNonTerminal("desc-from-SectionNoWord").AddProduction(CreateProduction(
                fnGetElement("start-Volume-default"),
                fnGetElement("X-Y-separator")
            ));
            fnGetNonTerminal("SectionNoWord-asc").AddProduction(CreateProduction(
                fnGetElement("start-SectionNoWord-default"),
                fnGetElement("SectionNoWord-default-cont")
            ));
            // A bare start number with an optional continuation, for example "14-16": 14 goes to
            // start-field2, the dash is range-separator, and 16 goes through SectionNoWord-ending
            // into end-field2.
            fnGetNonTerminal("SectionNoWord-range").AddProduction(CreateProduction(
                fnGetElement("start-SectionNoWord-default"),
                fnGetElement("more-SectionNoWord").AsOptional(GrammarParsingResult.Empty)
            ));
            // With a volume prefix, "II. 14-16" would read as II into start-field1 through
            // upper-roman, ". " as the X-Y-separator period, then 14 into start-field2 and 16 into
            // end-field2 as above.
            fnGetNonTerminal("SectionNoWord-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-SectionNoWord"),
                fnGetElement("SectionNoWord-asc")
            ));

            // lettered sections
            fnGetNonTerminal("next-SectionLetter").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
            ));
            // Letter-level list items may be anchored references or new letter ranges, which can
            // themselves carry a number prefix.
            fnGetNonTerminal("next-SectionLetter").AddProduction(CreateProduction(
                fnGetElement("SectionLetter-range")
            ));
            // As at the other levels, list continuation exists only for non-comparison parsing.
            if (parseType != ParseType.comparison)
            {
                fnGetNonTerminal("more-SectionLetter-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SectionLetter").Transform(GrammarParsingResult.AsNext)
                ));
            }
            fnGetNonTerminal("more-SectionLetter-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            ));
            fnGetNonTerminal("SectionLetter-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-SectionLetter-ending").AsOptional(GrammarParsingResult.Empty)
            ));
            fnGetNonTerminal("SectionLetter-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("SectionLetter-ending-cont")
            ));
            // An end letter may be preceded by an end section number (itself optionally
            // volume-qualified) and a letter separator, which allows "4a-5c".
            fnGetNonTerminal("desc-from-SectionLetter-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-SectionNoWord-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-SectionNoWord-default"),
                fnGetElement("Section-Letter-separator")
            ));
            // The same prefix built from end-Section-default, which does not go through the
            // parseType-aware overload.
            fnGetNonTerminal("desc-from-SectionLetter-ending").AddProduction(CreateProduction(
                fnGetElement("end-Section-default"),
                fnGetElement("Section-Letter-separator")
            ));
            fnGetNonTerminal("SectionLetter-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-SectionLetter-default"),
                fnGetElement("SectionLetter-default-ending-cont")
            ));
            fnGetNonTerminal("SectionLetter-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")
            ));
            // The prefix is optional, so a bare letter such as "c" after a dash ends the range and
            // sets only end-field3.
            fnGetNonTerminal("SectionLetter-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-SectionLetter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("SectionLetter-ending-asc")
            ));

            if (parseType != ParseType.comparison)
            {
                fnGetNonTerminal("more-SectionLetter").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SectionLetter").Transform(GrammarParsingResult.AsNext)
               ));
            }
            fnGetNonTerminal("more-SectionLetter").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            ));
            // From a start letter, a dash may be followed by an anchored ending or a letter
            // ending.
            fnGetNonTerminal("more-SectionLetter").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("SectionLetter-ending")
            ));
            fnGetNonTerminal("SectionLetter-cont").AddProduction(CreateProduction(
                fnGetElement("more-SectionLetter").AsOptional(GrammarParsingResult.Empty)
            ));
            fnGetNonTerminal("SectionLetter-default-cont").AddProduction(CreateProduction(
                fnGetElement("SectionLetter-cont")
            ));
            // A start letter may be preceded by a section number, optionally volume-qualified,
            // with the letter separator between them.
            fnGetNonTerminal("desc-from-SectionLetter").AddProduction(CreateProduction(
                fnGetElement("desc-from-SectionNoWord").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-SectionNoWord-default"),
                fnGetElement("Section-Letter-separator")
            ));
            fnGetNonTerminal("desc-from-SectionLetter").AddProduction(CreateProduction(
                fnGetElement("start-Section-default"),
                fnGetElement("Section-Letter-separator")
            ));
            // A start letter fills start-field3 and may be followed by its continuation. In
            // "12a-c", 12 goes to start-field2 through the Section path, a to start-field3, and c
            // to end-field3.
            fnGetNonTerminal("SectionLetter-asc").AddProduction(CreateProduction(
                fnGetElement("start-SectionLetter-default"),
                fnGetElement("SectionLetter-default-cont")
            ));
            // Because the prefix is optional, a letter range may begin with a letter alone, which
            // the parse-level3 entry allows.
            fnGetNonTerminal("SectionLetter-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-SectionLetter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("SectionLetter-asc")
            ));

            // sections
            fnGetNonTerminal("next-Section").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
            ));
            // Section-level list items may be anchored references or further section ranges.
            fnGetNonTerminal("next-Section").AddProduction(CreateProduction(
                fnGetElement("Section-range")
            ));
            // List continuation after a section ending is added only outside comparison parsing.
            if (parseType != ParseType.comparison)
            {
                fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
                ));
            }
            fnGetNonTerminal("more-Section-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
           );
            fnGetNonTerminal("Section-ending-cont").AddProduction(CreateProduction(
                  fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)
               ));
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Section-ending-cont")
            ));
            // After an end section number, the ending may continue as a list or descend to an end
            // letter.
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Section-Letter-separator"),
                fnGetElement("SectionLetter-ending-asc")
            ));
            // An end section is an Arabic number written to end-field2 with its optional
            // continuation. Section-ending has this as its only alternative.
            fnGetNonTerminal("Section-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Section-default"),
                fnGetElement("Section-default-ending-cont")
            ));
            fnGetNonTerminal("Section-ending").AddProduction(CreateProduction(
                fnGetElement("Section-ending-asc")
            ));

            if (parseType != ParseType.comparison)
            {
                fnGetNonTerminal("more-Section").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
               ));
            }
            // A start section may end with an anchored ending, a section-number ending (which
            // allows a volume-qualified end) or a plain section ending.
            fnGetNonTerminal("more-Section").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            ));
            fnGetNonTerminal("more-Section").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("SectionNoWord-ending")
            ));
            fnGetNonTerminal("more-Section").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Section-ending")
            ));
            fnGetNonTerminal("Section-cont").AddProduction(CreateProduction(
                fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)
            ));
            fnGetNonTerminal("Section-default-cont").AddProduction(CreateProduction(
                fnGetElement("Section-cont")
            ));
            // A start section may instead descend to a letter range, as in "12a-c".
            fnGetNonTerminal("Section-default-cont").AddProduction(CreateProduction(
                fnGetElement("Section-Letter-separator"),
                fnGetElement("SectionLetter-asc")
            ));
            fnGetNonTerminal("Section-asc").AddProduction(CreateProduction(
                fnGetElement("start-Section-default"),
                fnGetElement("Section-default-cont")
            ));
            // Section-range has no volume prefix, unlike SectionNoWord-range, so a volume before a
            // section is reached only through SectionNoWord or the volume rules.
            fnGetNonTerminal("Section-range").AddProduction(CreateProduction(
                fnGetElement("Section-asc")
            ));

            // section words
            fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(CreateProduction(
                   fnGetElement("Section-Sign-separator"),
                   fnGetElement("Section-ending-asc")
          ));
            // After a section word, a number follows either with the sign separator (optional
            // whitespace) or with required whitespace, and then an end section with optional
            // letter.
            fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(CreateProduction(
                   fnGetElement("XWord-Y-separator"),
                   fnGetElement("Section-ending-asc")
          ));
            // An end volume plus a word separator may precede the section word, so a range can end
            // in another volume's section.
            fnGetNonTerminal("desc-from-SectionWord-ending").AddProduction(CreateProduction(
               fnGetElement("end-Volume-default"),
               fnGetElement("X-YWord-separator")
          ));
            fnGetNonTerminal("SectionWord-ending-asc").AddProduction(CreateProduction(
                fnGetElement("SectionWord-default"),
                fnGetElement("SectionWord-default-ending-cont")
            ));
            // The section-word ending used by internal anchors: an optional volume prefix, then
            // the word and the number.
            fnGetNonTerminal("SectionWord-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-SectionWord-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("SectionWord-ending-asc")
            ));

            fnGetNonTerminal("SectionWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("Section-Sign-separator"),
                fnGetElement("Section-asc")
            ));
            // The start form mirrors the ending: a word from the sign or word table, a separator,
            // then a start section that may continue or descend to a letter.
            fnGetNonTerminal("SectionWord-default-cont").AddProduction(CreateProduction(
                fnGetElement("XWord-Y-separator"),
                fnGetElement("Section-asc")
            ));
            // A start volume before a section word fills start-field1. The separator may be
            // whitespace or a comma followed by whitespace.
            fnGetNonTerminal("desc-from-SectionWord").AddProduction(CreateProduction(
                fnGetElement("start-Volume-default"),
                fnGetElement("X-YWord-separator")
            ));
            fnGetNonTerminal("SectionWord-asc").AddProduction(CreateProduction(
                fnGetElement("SectionWord-default"),
                fnGetElement("SectionWord-default-cont")
            ));
            // Reached from internal-anchored-range and parse-level1-anchors. The volume prefix is
            // optional.
            fnGetNonTerminal("SectionWord-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-SectionWord").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("SectionWord-asc")
            ));

            // volumes
            fnGetNonTerminal("next-Volume").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
            ));
            // Volume-level list items may be anchored references or new volume ranges.
            fnGetNonTerminal("next-Volume").AddProduction(CreateProduction(
                fnGetElement("Volume-range")
            ));
            // List continuation after a volume ending is added only outside comparison parsing.
            if (parseType != ParseType.comparison)
            {
                fnGetNonTerminal("more-Volume-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext))
                );
            }
            fnGetNonTerminal("more-Volume-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
            );
            // Built with the parseType-aware overload, so Volume-ending-cont may end up with no
            // production for some parse types. Its only use is the first
            // Volume-default-ending-cont alternative.
            production = CreateProduction(
                parseType, null, 0, null,
                fnGetElement("more-Volume-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Volume-ending-cont").AddProduction(production);
            fnGetNonTerminal("Volume-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Volume-ending-cont")
            ));
            // An end volume may descend to an end section number after an X-Y separator, or to a
            // section word after an X-YWord separator.
            fnGetNonTerminal("Volume-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("SectionNoWord-ending-asc")
            ));
            fnGetNonTerminal("Volume-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("SectionWord-ending-asc")
            ));
            // An end volume number is written to end-field1 and followed by one of the
            // continuations above.
            fnGetNonTerminal("Volume-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Volume-default"),
                fnGetElement("Volume-default-ending-cont")
            ));
            fnGetNonTerminal("Volume-ending").AddProduction(CreateProduction(
                fnGetElement("Volume-ending-asc")
            ));

            if (parseType != ParseType.comparison)
            {
                fnGetNonTerminal("more-Volume").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)
               ));
            }
            // From a start volume, a dash may lead to an anchored ending or to a volume ending,
            // which can itself descend to sections.
            fnGetNonTerminal("more-Volume").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
            ));
            fnGetNonTerminal("more-Volume").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Volume-ending")
            ));
            // Like Volume-ending-cont, this may be left without a production when the overload
            // returns null for the parse type.
            production = CreateProduction(
                parseType, null, 0, null,
                fnGetElement("more-Volume").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonTerminal("Volume-cont").AddProduction(production);
            fnGetNonTerminal("Volume-default-cont").AddProduction(CreateProduction(
                fnGetElement("Volume-cont")
            ));
            // A start volume may descend to a section number or to a section word, using the
            // separator that matches each.
            fnGetNonTerminal("Volume-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("SectionNoWord-asc")
            ));
            fnGetNonTerminal("Volume-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("SectionWord-asc")
            ));
            // A start volume number fills start-field1 and is followed by one of the
            // Volume-default-cont alternatives.
            fnGetNonTerminal("Volume-asc").AddProduction(CreateProduction(
                fnGetElement("start-Volume-default"),
                fnGetElement("Volume-default-cont")
            ));
            // Volume-range is the top of the non-anchored chain and is used by detect,
            // parse-data-type and parse-level1.
            fnGetNonTerminal("Volume-range").AddProduction(CreateProduction(
                fnGetElement("Volume-asc")
            ));

            // titles
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Volume-ending-asc")
            ));
            // A title ending is a title-table match, a word separator and an end volume with its
            // continuations. It is the target of external-anchored-ending.
            fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(
                fnGetElement("Title-default"),
                fnGetElement("Title-default-ending-cont")
            ));
            fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(
                fnGetElement("Title-ending-asc")
            ));

            // A title range requires a volume after the title, since Title-default-cont has only
            // this alternative.
            fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Volume-asc")
            ));
            fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(
                fnGetElement("Title-default"),
                fnGetElement("Title-default-cont")
            ));
            // Reached through external-anchored-range, which makes title-led references available
            // at every parse level.
            fnGetNonTerminal("Title-range").AddProduction(CreateProduction(
                fnGetElement("Title-asc")
            ));

            // Detection may accept a bare volume range only when the parseType-aware overload
            // returns a production. Title-anchored ranges are always added.
            production = CreateProduction(
                parseType, 80, 80, null,
                fnGetElement("Volume-range"));
            if (production != null)
                fnGetNonTerminal("detect").AddProduction(production);
            fnGetNonTerminal("detect").AddProduction(CreateProduction(
                 fnGetElement("external-anchored-range")
            ));

            // With no specific parse level, parsing falls back to the detection rules.
            fnGetNonTerminal("parse-none").AddProduction(CreateProduction(
                fnGetElement("detect")));

            // Parsing the data type itself accepts a title-anchored range or a volume range.
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("Volume-range")));

            // Level 0 accepts only title-anchored ranges.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

            // Each level's anchor set includes the previous level's. Level 1 adds section-word
            // ranges to the title anchors.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
               fnGetElement("SectionWord-range")));
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            // Level 1 also accepts volume ranges without an anchor.
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(
               fnGetElement("Volume-range")));

            // Level 2 adds no anchors of its own and reuses the level-1 anchor set.
            fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
            // Level 2 accepts section ranges with or without a volume prefix, but not
            // Volume-range, which is listed only under level 1.
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(
                fnGetElement("SectionNoWord-range")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(
               fnGetElement("Section-range")));

            // Level 3 reuses the level-2 anchor set.
            fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level2-anchors")));
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
            // Level 3 adds letter ranges, which may begin with a bare letter.
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(
                fnGetElement("SectionLetter-range")));

            // The dictionary holds the fixed elements and every nonterminal created through
            // fnGetElement, including the entry points above, under their names.
            return dictElements;
        }
    }
}
