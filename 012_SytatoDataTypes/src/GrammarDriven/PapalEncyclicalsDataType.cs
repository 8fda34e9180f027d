/*
 * Builds the grammar that recognises references to papal encyclicals: a document matched from a
 * title table, optionally followed by a section number, along with lists and ranges of these.
 * Parsed values go into two start fields and two end fields. GenerateGrammar fills one dictionary
 * of named elements. The fixed number, whitespace and table elements go in first. Non-terminals
 * are created on first mention and given productions afterwards, so a rule may refer to a name
 * before that name's own productions are added. The culture picks separator strings and the parse
 * type decides whether list continuations exist, while the closing parse-level rules set how
 * loosely anchored an accepted reference may be.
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
    public sealed class PapalEncyclicalsDataType : GrammarDrivenDataTypeBase
    {

        public PapalEncyclicalsDataType(string strName) : base(strName) { }

        /// <summary>
        /// Names of the fields holding the start of a reference, document level first and section
        /// level second. They are the same strings passed to GrammarParsingResult.AsField for start
        /// values in GenerateGrammar, and a new array is returned on each access.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2" };
            }
        }

        /// <summary>
        /// End-of-range counterpart in the same order. These fields are only written when a range
        /// separator is followed by an end document or an end section.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2" };
            }
        }

        /// <summary>
        /// Runs Initialize on the new instance before returning it, so callers always receive an
        /// initialised data type.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var instance = new PapalEncyclicalsDataType(strName);
            instance.Initialize();
            return instance;
        }

        /// <summary>
        /// Rebuilt for each culture and parse type. It returns the dictionary of every element it
        /// creates, keyed by rule name.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
            Culture culture,
            ParseType parseType)
        {
            // Single registry shared by both helper lambdas. Every rule reference goes through it,
            // so the same name always yields the same element object.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up and, when it is absent, inserts and returns a new empty NonTerminal
            // of that name. This is what lets rules refer to names whose productions come further
            // down, for example "Section-range" being used by next-Section before Section-range
            // gets its own production.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
            {
                return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            };

            // Casts with as, so it returns null for any stored element that is not a NonTerminal.
            // It is only called for names that this method creates as non-terminals.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str =>
            {
                return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
            };

            // These fixed elements are added with Add before either lambda runs. If a lookup of
            // one of these names came first, the lazily inserted NonTerminal would make Add throw
            // for a duplicate key.
            dictElements.Add("ws", Whitespace);

            dictElements.Add("upper-roman", UpperRomanNumber);

            dictElements.Add("lower-roman", LowerRomanNumber);

            dictElements.Add("arabic", ArabicNumber);

            dictElements.Add("upper-letter", UpperLetterNumber);

            dictElements.Add("lower-letter", LowerLetterNumber);

            // Matches a thousands-grouped number in three parts: one or two digits, the culture's
            // comma string, then three digits. The value is first*1000 plus third, and Original is
            // the three originals concatenated. For "12,345" that gives 12*1000+345 = 12345, and
            // list[1], the comma, adds nothing to the value.
            dictElements.Add("long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                {
                    nonTerminal.AddProduction(
                        new Production<string, GrammarParsingResult>(
                            list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
                            },
                            new Terminal<string, GrammarParsingResult>(
                                str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                str => Regex.IsMatch(str, @"[0-9]{1,2}")), MatchString(",", culture, parseType),
                            new Terminal<string, GrammarParsingResult>(
                                str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                str => Regex.IsMatch(str, @"[0-9]{3}"))));
                })
                );

            // Document names and the section keyword are matched from title tables built for this
            // culture and parse type. Document-table values become field1 below, while
            // section-table matches only introduce a section number.
            dictElements.Add("document-table", ValuesFromTitleTable(culture, parseType, "document-table", "document"));

            dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));

            // Reused holder for each production. Its value is only tested at the two calls below
            // where CreateProduction may return null.
            Production<string, GrammarParsingResult> prod;

            // Matches any Unicode dash punctuation character (\p{Pd}, such as hyphen-minus or en
            // dash), with optional whitespace on either side.
            fnGetNonTerminal("dash").AddProduction(prod =
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // Semicolon and comma separators make whitespace before the mark optional but require
            // a ws match after it, unlike the dash.
            fnGetNonTerminal("semicolon-ws").AddProduction(prod =
                CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")));

            fnGetNonTerminal("comma-ws").AddProduction(prod =
               CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws")));

            // the end-Section start/end fields can be populated directly, because the Section
            // content should never contain anything other than a range of Sections (which means
            // that a single Section cannot contain the fields).
            fnGetNonTerminal("end-Section-default").AddProduction(prod =
                CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))));

            // A section end is a single number, upper roman, lower roman or arabic, written
            // directly to end-field2.
            fnGetNonTerminal("end-Section-default").AddProduction(prod =
                CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))));

            fnGetNonTerminal("end-Section-default").AddProduction(prod =
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

            // the start-Section start/end fields can be populated directly, because the Section
            // content should never contain anything other than a range of Sections (which means
            // that a single Section cannot contain the fields).
            fnGetNonTerminal("start-Section-default").AddProduction(prod =
                CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))));

            // The same three number forms are accepted for a section start, written to
            // start-field2.
            fnGetNonTerminal("start-Section-default").AddProduction(prod =
                CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))));

            fnGetNonTerminal("start-Section-default").AddProduction(prod =
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

            // The section keyword carries no field of its own and only anchors the number that
            // follows it.
            fnGetNonTerminal("SectionWord-default").AddProduction(prod =
                CreateProduction(fnGetElement("section-table")));

            // the end-Document start/end fields can be populated directly, because the Document content
            // should never contain anything other than a single Document or a range of Documents.

            fnGetNonTerminal("end-Document-default").AddProduction(prod =
                CreateProduction(fnGetElement("document-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            // A document start is a document-table match stored in start-field1, mirroring
            // end-Document-default above for end-field1.
            fnGetNonTerminal("start-Document-default").AddProduction(prod =
                CreateProduction(fnGetElement("document-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            // Either the ";" form or the "," form is accepted wherever a list continues.
            fnGetNonTerminal("list-separator").AddProduction(prod =
                CreateProduction(fnGetElement("semicolon-ws")));

            fnGetNonTerminal("list-separator").AddProduction(prod =
                CreateProduction(fnGetElement("comma-ws")));

            // A range separator is the only route into the end fields, through the more-Section
            // and more-Document rules.
            fnGetNonTerminal("range-separator").AddProduction(prod =
                CreateProduction(fnGetElement("dash")));

            // Between a section word and its number, this separator may be optional-ws, ws, colon
            // or period.
            fnGetNonTerminal("X-Y-separator").AddProduction(prod =
                CreateProduction(fnGetElement("optional-ws")));
            
            fnGetNonTerminal("X-Y-separator").AddProduction(prod =
                CreateProduction(fnGetElement("ws")));

            fnGetNonTerminal("X-Y-separator").AddProduction(prod =
                CreateProduction(fnGetElement("colon")));

            fnGetNonTerminal("X-Y-separator").AddProduction(prod =
                CreateProduction(fnGetElement("period")));

            // Between a document and a following section, with or without the section word, only
            // ws or comma-ws is allowed.
            fnGetNonTerminal("XWord-Y-separator").AddProduction(prod =
                CreateProduction(fnGetElement("ws")));

            fnGetNonTerminal("XWord-Y-separator").AddProduction(prod =
                CreateProduction(fnGetElement("comma-ws")));

            fnGetNonTerminal("X-YWord-separator").AddProduction(prod =
                CreateProduction(fnGetElement("ws")));

            fnGetNonTerminal("X-YWord-separator").AddProduction(prod =
                CreateProduction(fnGetElement("comma-ws")));

            // Internal references are anchored by a section word, external ones by a document. The
            // anchored-ending and anchored-range rules below accept either kind.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(prod =
                CreateProduction(fnGetElement("SectionWord-ending")));

            fnGetNonTerminal("internal-anchored-range").AddProduction(prod =
                CreateProduction(fnGetElement("SectionWord-range")));

            fnGetNonTerminal("external-anchored-ending").AddProduction(prod =
                CreateProduction(fnGetElement("Document-ending")));

            fnGetNonTerminal("external-anchored-range").AddProduction(prod =
                CreateProduction(fnGetElement("Document-range")));

            fnGetNonTerminal("anchored-ending").AddProduction(prod =
                CreateProduction(fnGetElement("internal-anchored-ending")));

            fnGetNonTerminal("anchored-ending").AddProduction(prod =
                CreateProduction(fnGetElement("external-anchored-ending")));

            fnGetNonTerminal("anchored-range").AddProduction(prod =
                CreateProduction(fnGetElement("internal-anchored-range")));

            fnGetNonTerminal("anchored-range").AddProduction(prod =
                CreateProduction(fnGetElement("external-anchored-range")));

            // After a list separator inside a section context, the next item may be a document, a
            // section-word reference or a bare section number.
            fnGetNonTerminal("next-Section").AddProduction(prod =
                CreateProduction(fnGetElement("anchored-range")));

            fnGetNonTerminal("next-Section").AddProduction(prod =
                CreateProduction(fnGetElement("Section-range")));

            // List continuations are only built outside Detect, so detection never joins items
            // with ";" or ",", although it still accepts dash ranges.
            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Section-ending").AddProduction(prod =
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext))
                    );
            }

            // This alternative matches the "undefined" element or nothing, so a section end may
            // stand alone.
            fnGetNonTerminal("more-Section-ending").AddProduction(prod =
                CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
                );

            fnGetNonTerminal("Section-ending-cont").AddProduction(prod =
                CreateProduction(
                    fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Section-default-ending-cont").AddProduction(prod =
                CreateProduction(fnGetElement("Section-ending-cont")));

            // A section end is its number followed by an optional list continuation. It is reached
            // only after a range dash.
            fnGetNonTerminal("Section-ending-asc").AddProduction(prod =
                CreateProduction(
                    fnGetElement("end-Section-default"),
                    fnGetElement("Section-default-ending-cont")));

            fnGetNonTerminal("Section-ending").AddProduction(prod =
                CreateProduction(fnGetElement("Section-ending-asc")));

            if (parseType != ParseType.Detect)
            {
                // A listed item is wrapped with AsNext, which marks it as a following entry rather
                // than part of the current one.
                fnGetNonTerminal("more-Section").AddProduction(prod =
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext))
                );
            }

            // a range separator is supported between Sections (applies to all grammars)
            fnGetNonTerminal("more-Section").AddProduction(prod =
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"))
            );

            // Trace for "III–V" at parse-level2: Section-range reaches start-Section-default,
            // which stores the first number in start-field2. The en dash then matches
            // range-separator, and Section-ending stores the second number in end-field2.
            fnGetNonTerminal("more-Section").AddProduction(prod =
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Section-ending"))
            );

            // Because more-Section is optional, a single section number is accepted without any
            // continuation.
            fnGetNonTerminal("Section-cont").AddProduction(prod =
                CreateProduction(fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)));

            fnGetNonTerminal("Section-default-cont").AddProduction(prod =
                CreateProduction(fnGetElement("Section-cont")));

            fnGetNonTerminal("Section-asc").AddProduction(prod =
                CreateProduction(
                    fnGetElement("start-Section-default"),
                    fnGetElement("Section-default-cont")));

            fnGetNonTerminal("Section-range").AddProduction(prod =
                CreateProduction(fnGetElement("Section-asc")));

            // A section-word form of a range end: the section word, an X-Y separator, then the end
            // number and its continuation.
            fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(prod =
                CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Section-ending-asc")));

            fnGetNonTerminal("SectionWord-ending-asc").AddProduction(prod =
                CreateProduction(
                    fnGetElement("SectionWord-default"),
                    fnGetElement("SectionWord-default-ending-cont")));

            fnGetNonTerminal("SectionWord-ending").AddProduction(prod =
                CreateProduction(fnGetElement("SectionWord-ending-asc")));

            // A section-word reference start: the word, an X-Y separator, then the start number
            // and its optional continuation.
            fnGetNonTerminal("SectionWord-default-cont").AddProduction(prod =
                CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Section-asc")));

            fnGetNonTerminal("SectionWord-asc").AddProduction(prod =
                CreateProduction(
                    fnGetElement("SectionWord-default"),
                    fnGetElement("SectionWord-default-cont")));

            fnGetNonTerminal("SectionWord-range").AddProduction(prod =
                CreateProduction(fnGetElement("SectionWord-asc")));

            // Only anchored references may follow a document in a list, so a bare number cannot be
            // the next item there.
            fnGetNonTerminal("next-Document").AddProduction(prod =
                CreateProduction(fnGetElement("anchored-range")));

            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Document-ending").AddProduction(prod =
                   CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Document").Transform(GrammarParsingResult.AsNext))
                       );
            }

            fnGetNonTerminal("more-Document-ending").AddProduction(prod =
                   CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
                   );

            // This CreateProduction overload, given the parse type, may return null. When it does,
            // Document-ending-cont receives no production here, and prod is reassigned on the next
            // statement anyway.
            if ((prod = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Document-ending").AsOptional(GrammarParsingResult.Empty))) != null)
            {
                fnGetNonTerminal("Document-ending-cont").AddProduction(prod);
            }

            fnGetNonTerminal("Document-default-ending-cont").AddProduction(prod =
                   CreateProduction(fnGetElement("Document-ending-cont")));

            // A document end may be followed, after ws or comma-ws, by a section end with or
            // without the section word, filling end-field2 as well.
            fnGetNonTerminal("Document-default-ending-cont").AddProduction(prod =
                CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("Section-ending-asc")));

            fnGetNonTerminal("Document-default-ending-cont").AddProduction(prod =
                CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("SectionWord-ending-asc")));

            // A document end fills end-field1 from the document table, then takes one of the three
            // continuations above.
            fnGetNonTerminal("Document-ending-asc").AddProduction(prod =
                CreateProduction(
                    fnGetElement("end-Document-default"),
                    fnGetElement("Document-default-ending-cont"))
                    );

            fnGetNonTerminal("Document-ending").AddProduction(prod =
                CreateProduction(fnGetElement("Document-ending-asc")));

            if (parseType != ParseType.Detect)
            {
                fnGetNonTerminal("more-Document").AddProduction(prod =
                   CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Document").Transform(GrammarParsingResult.AsNext))
                       );
            }

            // After a document, a dash must lead to an anchored ending, meaning a document or a
            // section-word end, and never a bare number.
            fnGetNonTerminal("more-Document").AddProduction(prod =
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending"))
            );

            // Same null handling as for Document-ending-cont: the production is only added when
            // the overload returns one.
            if ((prod = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Document").AsOptional(GrammarParsingResult.Empty))) != null)
            {
                fnGetNonTerminal("Document-cont").AddProduction(prod);
            }

            fnGetNonTerminal("Document-default-cont").AddProduction(prod =
                CreateProduction(fnGetElement("Document-cont")));

            // A document start may be followed by a section start, with or without the word, so
            // start-field1 and start-field2 both get filled.
            fnGetNonTerminal("Document-default-cont").AddProduction(prod =
                CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("Section-asc")));

            fnGetNonTerminal("Document-default-cont").AddProduction(prod =
                CreateProduction(
                    fnGetElement("XWord-Y-separator"),
                    fnGetElement("SectionWord-asc")));

            // A document reference is start-field1 from the table plus one of the three
            // continuations above.
            fnGetNonTerminal("Document-asc").AddProduction(prod =
                CreateProduction(
                    fnGetElement("start-Document-default"),
                    fnGetElement("Document-default-cont"))
                    );

            fnGetNonTerminal("Document-range").AddProduction(prod =
                CreateProduction(fnGetElement("Document-asc")));

            // The entry rules for detect, parse-none, parse-data-type and parse-level0 all accept
            // only document-anchored ranges.
            fnGetNonTerminal("detect").AddProduction(prod =
                CreateProduction(fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-none").AddProduction(prod =
                CreateProduction(fnGetElement("detect")));

            fnGetNonTerminal("parse-data-type").AddProduction(prod =
                CreateProduction(fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-level0-anchors").AddProduction(prod =
                CreateProduction(fnGetElement("external-anchored-range")));

            fnGetNonTerminal("parse-level0").AddProduction(prod =
                CreateProduction(fnGetElement("parse-level0-anchors")));

            // Level 1 adds references anchored by the section word alone, and level 2 further adds
            // bare section-number ranges.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(prod =
                CreateProduction(fnGetElement("parse-level0-anchors")));

            fnGetNonTerminal("parse-level1-anchors").AddProduction(prod =
                CreateProduction(fnGetElement("SectionWord-range")));

            fnGetNonTerminal("parse-level1").AddProduction(prod =
                CreateProduction(fnGetElement("parse-level1-anchors")));

            fnGetNonTerminal("parse-level2-anchors").AddProduction(prod =
                CreateProduction(fnGetElement("parse-level1-anchors")));

            fnGetNonTerminal("parse-level2").AddProduction(prod =
                CreateProduction(fnGetElement("parse-level2-anchors")));

            fnGetNonTerminal("parse-level2").AddProduction(prod =
                CreateProduction(fnGetElement("Section-range")));


            // The result holds the fixed elements and every non-terminal created by name,
            // including names that were only ever referenced.
            return dictElements;

        }
    }
}
