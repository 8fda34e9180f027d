/*
 * Defines a grammar-driven data type for references with up to three levels: a council value taken
 * from a title table, then a series number, then a canon number, each stored as a start or end
 * field. GenerateGrammar builds a graph of named grammar elements for one culture and parse type,
 * and binds matched values to the field names that StartHierarchy and EndHierarchy list. It
 * returns the dictionary of elements. List productions are added only when the parse type is not
 * Detect. Create constructs an instance and calls Initialize before returning it, and
 * DeterminePointRenderCase adjusts the render case for some two-level points.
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
    /// Levels run in the order council, series, canon. The field1, field2 and field3 names in the
    /// hierarchies and in the AsField transforms below follow that order, so changing one side
    /// without the other binds values to the wrong level.
    /// </summary>
    public sealed class CanonsOfTheEcumenicalCouncilsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Takes the base render case and appends "document" when the point has exactly two values
        /// and the first is 15, 16 or 17. For Values [16, 4] the result is the base case followed
        /// by "document". For [16, 4, 2] or [14, 4] the base case is returned unchanged.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            var rc = base.DeterminePointRenderCase(point);

            var councilNum = point.Values[0];
            if (point.Values.Count == 2 && (councilNum == 15 || councilNum == 16 || councilNum == 17)) {
                rc += "document";
            }

            return rc;
        }

        /// <summary>
        /// Only passes the name to the base; Create pairs this construction with the Initialize
        /// call.
        /// </summary>
        public CanonsOfTheEcumenicalCouncilsDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// Start field names in level order. The grammar writes start-field1 from the council
        /// table, start-field2 from a series number and start-field3 from a canon number.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1", "start-field2", "start-field3" };
            }
        }

        /// <summary>
        /// End field names, matching StartHierarchy position by position; the end-*-default rules
        /// in the grammar write them.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1", "end-field2", "end-field3" };
            }
        }

        /// <summary>
        /// Builds the instance and runs Initialize on it before returning it as a DataType.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            var dt = new CanonsOfTheEcumenicalCouncilsDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Rules refer to each other by name, so recursive paths work without ordering the
        /// definitions. For example, more-Canon reaches next-Canon, then Canon-range, Canon-asc,
        /// Canon-default-cont and Canon-cont, and so reaches more-Canon again.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
            Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element stored under a name and creates an empty NonTerminal for it on
            // first use. A rule can therefore be referenced before its productions are added, and
            // every reference to one name shares one object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // The as cast yields null for an element that is not a NonTerminal, so add productions
            // through this only for names this method creates as nonterminals.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Dictionary.Add throws if the key already exists. These fixed elements must be
            // registered before any fnGetElement call for the same name, which would otherwise
            // store a new NonTerminal under it first.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Matches a number written with a thousands comma: a one- or two-digit token, a comma
            // matched for the culture, and a token checked against [0-9]{3}. The value is list[0]
            // * 1000 + list[2], skipping the comma at index 1, and the original text joins all
            // three originals. "12,345" gives 12 * 1000 + 345 = 12345 with original "12,345".
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
                nonTerminal => {
                    nonTerminal.AddProduction(
                        new Production<string, GrammarParsingResult>(
                            list =>
                            new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                                }
                            , new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                    {
                                        NumberStyle = NumberStyle.Arabic,
                                        NumericValue = int.Parse(str)
                                    }, str => Regex.IsMatch(str, "[0-9]{1,2}"))
                            , MatchString(",", culture, parseType)
                            , new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                    {
                                        NumberStyle = NumberStyle.Arabic,
                                        NumericValue = int.Parse(str)
                                    }, str => Regex.IsMatch(str, "[0-9]{3}"))));
                }));
            // The council table supplies the council value itself (start-field1 and end-field1
            // below). The canon table only supplies a word that introduces a number and is never
            // bound to a field.
            dictElements.Add("Council-table", ValuesFromTitleTable(culture, parseType, "Council-table", "council"));
            dictElements.Add("Canon-table", ValuesFromTitleTable(culture, parseType, "Canon-table", "canon"));
            // Colon and period allow optional whitespace on both sides. Missing whitespace yields
            // GrammarParsingResult.Empty instead of failing the match.
            fnGetNonTerminal("colon").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                       MatchString(":", culture, parseType),
                                                       fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                        MatchString(".", culture, parseType),
                                                        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // \p{Pd} is the Unicode dash-punctuation category, so a hyphen, an en dash or an em
            // dash can separate a range.
            fnGetNonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                      MatchRegex("\\p{Pd}"),
                                                      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // Semicolon and comma take optional whitespace before the mark but require whitespace
            // after it, so semicolon-ws matches "; " but not a bare ";" followed directly by text.
            fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                              MatchString(";", culture, parseType), fnGetElement("ws")));
            fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                          MatchString(",", culture, parseType), fnGetElement("ws")));
            // Plain Arabic numbers bind to the canon slot (field3) and the series slot (field2),
            // and council table values bind to field1. The end-* rules fill a range's end fields
            // and the start-* rules its start fields.
            fnGetNonTerminal("end-Canon-default").AddProduction(
                             CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));
            fnGetNonTerminal("start-Canon-default").AddProduction(
                             CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));
            // Both canon words read the same table. As the -asc rules below show, CanonWord
            // introduces a series number and CanonWord2 introduces a canon number.
            fnGetNonTerminal("CanonWord2-default").AddProduction(CreateProduction(fnGetElement("Canon-table")));
            fnGetNonTerminal("end-Series-default").AddProduction(
                             CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
            fnGetNonTerminal("start-Series-default").AddProduction(
                             CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));
            fnGetNonTerminal("CanonWord-default").AddProduction(CreateProduction(fnGetElement("Canon-table")));
            fnGetNonTerminal("end-Council-default").AddProduction(
                             CreateProduction(fnGetElement("Council-table").Transform(GrammarParsingResult.AsField("end-field1"))));
            fnGetNonTerminal("start-Council-default").AddProduction(
                             CreateProduction(
                                 fnGetElement("Council-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            // List items are separated by a semicolon or a comma, each followed by whitespace.
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            fnGetNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            fnGetNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));

            // Separators between levels differ by position. After a number, whitespace, comma,
            // colon or period may lead to the next level. Before a canon word only whitespace or a
            // comma is allowed, and after a canon word only whitespace.
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("colon")));
            fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(fnGetElement("period")));

            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            fnGetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            
            // External anchors are full council references, so a range end or list item can
            // restart from a council. anchored-ending and anchored-range accept either these or
            // the internal variants.
            fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Council-ending")));
            fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Council-range")));

            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
            fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));

            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
            fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // CanonWord-asc is a canon word, whitespace, and then a series number with its
            // continuation. The -ending forms mirror this shape using end fields.
            fnGetNonTerminal("CanonWord-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Series-ending-asc")));

            fnGetNonTerminal("CanonWord-ending-asc").AddProduction(
                CreateProduction(fnGetElement("CanonWord-default"), fnGetElement("CanonWord-default-ending-cont")));
            fnGetNonTerminal("CanonWord-ending").AddProduction(CreateProduction(fnGetElement("CanonWord-ending-asc")));

            fnGetNonTerminal("CanonWord-default-cont").AddProduction(
                CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Series-asc")));

            fnGetNonTerminal("CanonWord-asc").AddProduction(
                CreateProduction(fnGetElement("CanonWord-default"), fnGetElement("CanonWord-default-cont")));
            fnGetNonTerminal("CanonWord-range").AddProduction(CreateProduction(fnGetElement("CanonWord-asc")));

            // CanonWord2 introduces the canon number directly, after the series number that
            // precedes it.
            fnGetNonTerminal("CanonWord2-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Canon-ending-asc")));

            // desc-all-from-CanonWord2-ending requires the leading canon word through
            // desc-from-Series-ending, while desc-from-CanonWord2-ending makes that word optional.
            // Both then read an end series number and whitespace or a comma before the second
            // word.
            fnGetNonTerminal("desc-all-from-CanonWord2-ending").AddProduction(
                CreateProduction(fnGetElement("desc-from-Series-ending"), fnGetElement("end-Series-default"),
                                 fnGetElement("X-YWord-separator")));

            fnGetNonTerminal("desc-from-CanonWord2-ending").AddProduction(
                CreateProduction(fnGetElement("desc-from-Series-ending").AsOptional(GrammarParsingResult.Empty),
                                 fnGetElement("end-Series-default"), fnGetElement("X-YWord-separator")));

            fnGetNonTerminal("CanonWord2-ending-asc").AddProduction(
                CreateProduction(fnGetElement("CanonWord2-default"), fnGetElement("CanonWord2-default-ending-cont")));
            // A range end at CanonWord2 level is either an anchored reference or the full sequence
            // of word, series, word, canon.
            fnGetNonTerminal("CanonWord2-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
            fnGetNonTerminal("CanonWord2-ending").AddProduction(
                CreateProduction(fnGetElement("desc-all-from-CanonWord2-ending"), fnGetElement("CanonWord2-ending-asc")));

            fnGetNonTerminal("CanonWord2-default-cont").AddProduction(
                CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Canon-asc")));

            fnGetNonTerminal("desc-all-from-CanonWord2").AddProduction(
                CreateProduction(fnGetElement("desc-from-Series"), fnGetElement("start-Series-default"),
                                 fnGetElement("X-YWord-separator")));

            fnGetNonTerminal("desc-from-CanonWord2").AddProduction(
                CreateProduction(fnGetElement("desc-from-Series").AsOptional(GrammarParsingResult.Empty),
                                 fnGetElement("start-Series-default"), fnGetElement("X-YWord-separator")));

            fnGetNonTerminal("CanonWord2-asc").AddProduction(
                CreateProduction(fnGetElement("CanonWord2-default"), fnGetElement("CanonWord2-default-cont")));

            // A CanonWord2 range is either the full word, series, word, canon sequence with start
            // fields, or an anchored reference.
            fnGetNonTerminal("CanonWord2-range").AddProduction(
                CreateProduction(fnGetElement("desc-all-from-CanonWord2"), fnGetElement("CanonWord2-asc")));
            fnGetNonTerminal("CanonWord2-range").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            
            // next-Canon is what may follow a list separator at canon level: an anchored reference
            // or another canon range.
            fnGetNonTerminal("next-Canon").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Canon").AddProduction(CreateProduction(fnGetElement("Canon-range")));
            // List continuations are added only outside Detect. In Detect mode the more-* rules
            // keep only their range or empty alternatives, so a list separator does not extend a
            // detected reference.
            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Canon-ending").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Canon").Transform(GrammarParsingResult.AsNext)));
            }

            // AsOptional wraps this alternative, so more-Canon-ending can also match nothing and
            // yield Empty.
            fnGetNonTerminal("more-Canon-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Canon-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Canon-ending").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Canon-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Canon-ending-cont")));

            // Before the final canon number of a range end, higher levels may repeat in one of two
            // forms. The first is an optional word and series, then the second canon word and
            // whitespace. The second is an optional canon word, then an end series number and any
            // X-Y separator. For an end of "4.2", the second form reads 4 as end-field2 and the
            // period, and Canon-ending-asc reads 2 as end-field3.
            fnGetNonTerminal("desc-from-Canon-ending").AddProduction(CreateProduction(fnGetElement("desc-from-CanonWord2-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("CanonWord2-default"),
                fnGetElement("XWord-Y-separator")));
            fnGetNonTerminal("desc-from-Canon-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Series-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Series-default"),
                fnGetElement("X-Y-separator")));

            fnGetNonTerminal("Canon-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Canon-default"), fnGetElement("Canon-default-ending-cont")));
            fnGetNonTerminal("Canon-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
            fnGetNonTerminal("Canon-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Canon-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Canon-ending-asc")));

            // After a canon start, a range separator may lead to an anchored end, a canon end with
            // optional higher levels, or a CanonWord2 end. For "5–7", the dash is the
            // range-separator and Canon-ending reads 7 as end-field3.
            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Canon").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Canon").Transform(GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Canon").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Canon").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Canon-ending")));
            fnGetNonTerminal("more-Canon").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("CanonWord2-ending")));

            fnGetNonTerminal("Canon-cont").AddProduction(CreateProduction(fnGetElement("more-Canon").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Canon-default-cont").AddProduction(CreateProduction(fnGetElement("Canon-cont")));

            // These are optional prefixes for a canon range and mirror desc-from-Canon-ending with
            // start fields. The prefix is either a CanonWord2 prefix, or an optional canon word
            // followed by a start series number and any X-Y separator.
            fnGetNonTerminal("desc-from-Canon").AddProduction(
                CreateProduction(fnGetElement("desc-from-CanonWord2").AsOptional(GrammarParsingResult.Empty),
                                 fnGetElement("CanonWord2-default"), fnGetElement("XWord-Y-separator")));
            fnGetNonTerminal("desc-from-Canon").AddProduction(CreateProduction(
                                                                  fnGetElement("desc-from-Series").AsOptional(GrammarParsingResult.Empty),
                                                                  fnGetElement("start-Series-default"), fnGetElement("X-Y-separator")));
            fnGetNonTerminal("Canon-asc").AddProduction(CreateProduction(fnGetElement("start-Canon-default"),
                                                                         fnGetElement("Canon-default-cont")));
            // A canon-level list item restarts here and may carry a new series. In "3.5; 4.1",
            // desc-from-Canon reads 4 as the start series and the period, and Canon-asc reads 1 as
            // start-field3, all marked AsNext.
            fnGetNonTerminal("Canon-range").AddProduction(CreateProduction(fnGetElement("desc-from-Canon").AsOptional(GrammarParsingResult.Empty), fnGetElement("Canon-asc")));

            // The series level repeats the canon-level pattern one level up.
            fnGetNonTerminal("next-Series").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            fnGetNonTerminal("next-Series").AddProduction(CreateProduction(fnGetElement("Series-range")));
            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Series-ending").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Series").Transform(GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Series-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Series-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Series-ending").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Series-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Series-ending-cont")));
            fnGetNonTerminal("Series-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("CanonWord2-ending-asc")));
            fnGetNonTerminal("Series-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Canon-ending-asc")));

            
            // A series number may be introduced by a canon word and whitespace.
            fnGetNonTerminal("desc-from-Series-ending").AddProduction(CreateProduction(fnGetElement("CanonWord-default"), fnGetElement("XWord-Y-separator")));
            fnGetNonTerminal("Series-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Series-default"), fnGetElement("Series-default-ending-cont")));
            fnGetNonTerminal("Series-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
            // Besides the anchored form, a series end is either a bare end series number with an
            // optional list continuation, or a canon word followed by Series-ending-asc.
            fnGetNonTerminal("Series-ending").AddProduction(CreateProduction(fnGetElement("end-Series-default"), fnGetElement("more-Series-ending").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Series-ending").AddProduction(CreateProduction(fnGetElement("desc-from-Series-ending"),
                                                                                 fnGetElement("Series-ending-asc")));


            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Series").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Series").Transform(GrammarParsingResult.AsNext)));
            }
            // A range after a series start may end at an anchored reference, a series end, or a
            // canon-word end.
            fnGetNonTerminal("more-Series").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            fnGetNonTerminal("more-Series").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("Series-ending")));
            fnGetNonTerminal("more-Series").AddProduction(CreateProduction(fnGetElement("range-separator"),
                                                                               fnGetElement("CanonWord-ending")));
            fnGetNonTerminal("Series-cont").AddProduction(CreateProduction(fnGetElement("more-Series").AsOptional(GrammarParsingResult.Empty)));
            fnGetNonTerminal("Series-default-cont").AddProduction(CreateProduction(fnGetElement("Series-cont")));
            // Series-default-cont tries three alternatives: no continuation, a separator plus
            // canon word plus canon number, or an X-Y separator plus canon number. In "3.5", the
            // period and 5 become start-field3 through the last alternative.
            fnGetNonTerminal("Series-default-cont").AddProduction(
                CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("CanonWord2-asc")));
            fnGetNonTerminal("Series-default-cont").AddProduction(
                CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Canon-asc")));

            fnGetNonTerminal("desc-from-Series").AddProduction(CreateProduction(fnGetElement("CanonWord-default"),
                                                                                fnGetElement("XWord-Y-separator")));
            fnGetNonTerminal("Series-asc").AddProduction(CreateProduction(fnGetElement("start-Series-default"),
                                                                          fnGetElement("Series-default-cont")));

            // Series-range accepts a bare series number with optional more-Series, which never
            // descends to a canon number, or a canon word followed by Series-asc, which can.
            fnGetNonTerminal("Series-range").AddProduction(CreateProduction(fnGetElement("start-Series-default"),
                                                                            fnGetElement("more-Series")
                                                                                .AsOptional(
                                                                                    GrammarParsingResult.Empty)));
            fnGetNonTerminal("Series-range").AddProduction(CreateProduction(fnGetElement("desc-from-Series"),
                                                                            fnGetElement("Series-asc")));

            // At council level, a list item can only be another anchored reference, and a range
            // can end only at an anchored ending.
            fnGetNonTerminal("next-Council").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Council-ending").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Council").Transform(GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Council-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
            // This CreateProduction overload takes the parse type and may return null, so its
            // result is added only when present. When it is null, Council-ending-cont gets no
            // production.
            var councilEndingCont = CreateProduction(parseType, null, 0, null, fnGetElement("more-Council-ending").AsOptional(GrammarParsingResult.Empty));
            if (councilEndingCont != null)
                fnGetNonTerminal("Council-ending-cont").AddProduction(councilEndingCont);
            fnGetNonTerminal("Council-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Council-ending-cont")));
            fnGetNonTerminal("Council-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("CanonWord-ending-asc")));
            fnGetNonTerminal("Council-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Series-ending-asc")));

            // Council-ending-asc is a council value as end-field1 followed by an optional
            // continuation, a canon-word path, or a separator and an end series.
            fnGetNonTerminal("Council-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Council-default"), fnGetElement("Council-default-ending-cont")));
            fnGetNonTerminal("Council-ending").AddProduction(CreateProduction(fnGetElement("Council-ending-asc")));

            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Council").AddProduction(
                    CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Council").Transform(GrammarParsingResult.AsNext)));
            }
            fnGetNonTerminal("more-Council").AddProduction(CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending")));
            var councilCont = CreateProduction(parseType, null, 0, null, fnGetElement("more-Council").AsOptional(GrammarParsingResult.Empty));
            if (councilCont != null)
                fnGetNonTerminal("Council-cont").AddProduction(councilCont);
            fnGetNonTerminal("Council-default-cont").AddProduction(CreateProduction(fnGetElement("Council-cont")));
            fnGetNonTerminal("Council-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("CanonWord-asc")));
            fnGetNonTerminal("Council-default-cont").AddProduction(CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Series-asc")));
            
            // Trace of a full reference made of a council value, a space and "3.5".
            // start-Council-default stores the council as start-field1, and X-Y-separator takes
            // the space. Series-asc reads 3 as start-field2, and Series-default-cont takes the
            // period and 5 as start-field3.
            fnGetNonTerminal("Council-asc").AddProduction(CreateProduction(fnGetElement("start-Council-default"), fnGetElement("Council-default-cont")));
            fnGetNonTerminal("Council-range").AddProduction(CreateProduction(fnGetElement("Council-asc")));

            // Detection accepts a series range or a canon-word range through the parse-type
            // overload, with 80 as both numeric arguments, and each is added only when non-null. A
            // full council reference is added unconditionally.
            var detectSeries = CreateProduction(parseType, 80, 80, null, fnGetElement("Series-range"));
            if (detectSeries != null)
                fnGetNonTerminal("detect").AddProduction(detectSeries);
            var detectCanonWord = CreateProduction(parseType, 80, 80, null, fnGetElement("CanonWord-range"));
            if (detectCanonWord != null)
                fnGetNonTerminal("detect").AddProduction(detectCanonWord);
            fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            // parse-none delegates entirely to detect.
            fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));
            // parse-data-type accepts a full council reference, a bare series range or a
            // canon-word range.
            fnGetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("Series-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("CanonWord-range")));

            // Each parse-levelN-anchors wraps the level below, so every level accepts a full
            // council reference. Level 2 adds series and canon-word ranges. Level 3 adds canon
            // ranges and CanonWord2 ranges, but not the series forms of level 2.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));
            fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));

            fnGetNonTerminal("parse-level1-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level0-anchors")));
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));

            fnGetNonTerminal("parse-level2-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level1-anchors")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("Series-range")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("CanonWord-range")));

            fnGetNonTerminal("parse-level3-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level2-anchors")));
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("parse-level3-anchors")));
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("Canon-range")));
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("CanonWord2-range")));
            // The returned dictionary holds the fixed elements plus every name that fnGetElement
            // created while the rules were built.
            return dictElements;
        }
    }
}
