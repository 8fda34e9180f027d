/*
 * Builds the grammar for references made of a document name taken from a title table, optionally
 * followed by paragraph numbers, with ranges, lists and anchored forms. GenerateGrammar fills one
 * dictionary keyed by rule name, and nonterminals are created on first reference, so a rule can
 * use a name before its productions are added. The ParseType argument decides whether list
 * continuations are included at all. Results are tagged with the field keys that StartHierarchy
 * and EndHierarchy list, so those arrays and the AsField calls have to use the same keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

using Base = Sytato.DataTypes.GrammarDriven.GrammarDrivenDataTypeBase;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Supplies its base class with the start and end field hierarchies and a grammar of named
    /// elements for this reference format.
    /// </summary>
    public sealed class VaticanIIDataType: Base
    {
        /// <summary>
        /// Runs Initialize on the new instance before returning it, so callers of Create receive an
        /// initialized data type.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            VaticanIIDataType dt = new VaticanIIDataType(strName);

            dt.Initialize();

            return dt;
        }
        public VaticanIIDataType(string strName) : base(strName) { }
        /// <summary>
        /// Each call returns a new array ordered from the document field to the paragraph field;
        /// "start-field1" and "start-field2" are the keys attached by the start-Document-default
        /// and start-Paragraph-default rules.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[]
                    {
                        "start-field1",
                        "start-field2"
                    };
            }
        }
        /// <summary>
        /// Mirrors StartHierarchy for range ends: "end-field1" is attached to end-Document-default
        /// results and "end-field2" to end-Paragraph-default results.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[]
                    {
                        "end-field1",
                        "end-field2"
                    };
            }
        }
        /// <summary>
        /// Returns every element by name, including the nonterminals that fnGetElement created on
        /// demand.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks the name up in dictElements and otherwise supplies a new, empty NonTerminal
            // under that name, so the same instance is shared by every rule that refers to it.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => { return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)); };
            // Because of the 'as' cast, any name bound to an element that is not a NonTerminal
            // yields null, so this is only used for rule names that this method itself creates.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnNonTerminal = (str) => { return (fnGetElement(str) as NonTerminal<string, GrammarParsingResult>); };
            
            // The base-class elements are registered before any fnGetElement call so that those
            // names resolve to these elements and not to new empty nonterminals; Dictionary.Add
            // throws on a repeated key, so each name is registered exactly once.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // A single production with three parts (a terminal tested against [0-9]{1,2}, a comma,
            // and a terminal tested against [0-9]{3}); the comma result at list[1] is only used
            // for the concatenated Original text.
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
                    nonTerminal =>
                    nonTerminal.AddProduction(
                        new Production<string, GrammarParsingResult>(
                        list =>
                            new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                            {
                                // The value is list[0] * 1000 + list[2], so "12,345" yields 12 *
                                // 1000 + 345 = 12345 with Original "12,345".
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                            }
                        ,
                      new Terminal<string, GrammarParsingResult>(
                                str =>
                                new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = Int32.Parse(str)
                                }
                                ,
                                str => Regex.IsMatch(str, "[0-9]{1,2}")
                        ),
                      MatchString(",", culture, parseType),
                      new Terminal<string, GrammarParsingResult>(
                                str =>
                                new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = Int32.Parse(str)
                                }
                                ,
                                str => Regex.IsMatch(str, "[0-9]{3}")
                            )
                        )
                    )
                    )
            );

            // The document name is matched against a title table built by the base class for this
            // culture and parse type.
            dictElements.Add("document-table", ValuesFromTitleTable(culture, parseType, "document-table", "document"));

            // \p{Pd} matches any Unicode dash punctuation, such as a hyphen or an en dash;
            // whitespace on either side is optional and yields an empty result when absent.
            fnNonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())));
            // Whitespace after the semicolon is required while whitespace before it is optional,
            // so "; " separates but ";" followed directly by a number does not.
            fnNonTerminal("semicolon-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(";", culture, parseType), fnGetElement("ws")));
            fnNonTerminal("comma-ws").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(",", culture, parseType), fnGetElement("ws")));

            //Special values       
            fnNonTerminal("end-Paragraph-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))));
            // Each number style is its own alternative, and every one is tagged as end-field2, the
            // paragraph level of EndHierarchy.
            fnNonTerminal("end-Paragraph-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))));
            fnNonTerminal("end-Paragraph-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

            // The same alternatives as the end rule, but tagged as start-field2 so that a range
            // start and a range end land in different fields.
            fnNonTerminal("start-Paragraph-default").AddProduction(CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))));
            fnNonTerminal("start-Paragraph-default").AddProduction(CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))));
            fnNonTerminal("start-Paragraph-default").AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

            // The document-table match is tagged as end-field1 here and as start-field1 in the
            // next rule.
            fnNonTerminal("end-Document-default").AddProduction(CreateProduction(fnGetElement("document-table").Transform(GrammarParsingResult.AsField("end-field1"))));

            fnNonTerminal("start-Document-default").AddProduction(CreateProduction(fnGetElement("document-table").Transform(GrammarParsingResult.AsField("start-field1"))));

            //Separators
            fnNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
            // Lists may use either a semicolon or a comma, but both need the trailing whitespace
            // that semicolon-ws and comma-ws require.
            fnNonTerminal("list-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));
            fnNonTerminal("range-separator").AddProduction(CreateProduction(fnGetElement("dash")));
            // Joins a document to its paragraph number either by whitespace alone or by a comma
            // followed by whitespace.
            fnNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("ws")));
            fnNonTerminal("X-YWord-separator").AddProduction(CreateProduction(fnGetElement("comma-ws")));

            //Anchored
            fnNonTerminal("external-anchored-ending").AddProduction(CreateProduction(fnGetElement("Document-ending")));
            fnNonTerminal("external-anchored-range").AddProduction(CreateProduction(fnGetElement("Document-range")));
            fnNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("internal-anchored-ending")));
            fnNonTerminal("anchored-ending").AddProduction(CreateProduction(fnGetElement("external-anchored-ending")));
            fnNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("internal-anchored-range")));
            fnNonTerminal("anchored-range").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            // An item after a list separator may restart with a document or be a bare paragraph
            // range.
            fnNonTerminal("next-Paragraph").AddProduction(CreateProduction(fnGetElement("anchored-range")));
            fnNonTerminal("next-Paragraph").AddProduction(CreateProduction(fnGetElement("Paragraph-range")));

            // List continuation is added only when parseType is not ParseNone, and AsNext marks
            // the following item as a separate entry.
            if (parseType != ParseType.ParseNone)
            {//If viewing more paragraphs is possible
                fnNonTerminal("more-Paragraph-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)
                    )
                );
            }

            // This alternative accepts an optional "undefined" element, so the rule can also match
            // without consuming input.
            fnNonTerminal("more-Paragraph-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())));
            fnNonTerminal("Paragraph-ending-cont").AddProduction(CreateProduction(fnGetElement("more-Paragraph-ending").AsOptional(() => GrammarParsingResult.Empty())));
            fnNonTerminal("Paragraph-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Paragraph-ending-cont")));

            // A paragraph range end is an end number followed by the optional continuation, which
            // lets a list follow a range.
            fnNonTerminal("Paragraph-ending-asc").AddProduction(CreateProduction(fnGetElement("end-Paragraph-default"), fnGetElement("Paragraph-default-ending-cont")));

            fnNonTerminal("Paragraph-ending").AddProduction(CreateProduction(fnGetElement("Paragraph-ending-asc")));


            if (parseType != ParseType.ParseNone)
            {//If viewing more paragraphs is possible
                fnNonTerminal("more-Paragraph").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)
                    )
                );
            }

            // A range after a start paragraph may end in a full anchored reference that begins
            // with a document.
            fnNonTerminal("more-Paragraph").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
                )
            );

            // Or the range ends in a plain paragraph number; given numbers n, m and k, "n-m; k"
            // parses as start n, dash, end m, then ";" followed by k tagged AsNext through
            // more-Paragraph-ending.
            fnNonTerminal("more-Paragraph").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Paragraph-ending")
                )
            );

            fnNonTerminal("Paragraph-cont").AddProduction(CreateProduction(fnGetElement("more-Paragraph").AsOptional(() => GrammarParsingResult.Empty())));
            fnNonTerminal("Paragraph-default-cont").AddProduction(CreateProduction(fnGetElement("Paragraph-cont")));


            // A paragraph range is a start number followed by the optional continuation, which
            // covers a single number, a range or a list.
            fnNonTerminal("Paragraph-asc").AddProduction(CreateProduction(fnGetElement("start-Paragraph-default"), fnGetElement("Paragraph-default-cont")));

            fnNonTerminal("Paragraph-range").AddProduction(CreateProduction(fnGetElement("Paragraph-asc")));

            // After a list separator, another document item has to be a full anchored range.
            fnNonTerminal("next-Document").AddProduction(CreateProduction(fnGetElement("anchored-range")));

            if (parseType != ParseType.ParseNone)
            {//If viewing more documents is possible
                fnNonTerminal("more-Document-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Document").Transform(GrammarParsingResult.AsNext)
                    )
                );
            }

            fnNonTerminal("more-Document-ending").AddProduction(CreateProduction(fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())));
            {
                // This CreateProduction overload can return null for some parse types, and in that
                // case Document-ending-cont receives no production.
                Production<String, GrammarParsingResult> production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Document-ending").AsOptional(() => GrammarParsingResult.Empty()));
                if (production != null)
                    fnNonTerminal("Document-ending-cont").AddProduction(production);
            }
            fnNonTerminal("Document-default-ending-cont").AddProduction(CreateProduction(fnGetElement("Document-ending-cont")));
            // A document range end can instead carry a paragraph ending after a space or comma,
            // with its number tagged end-field2.
            fnNonTerminal("Document-default-ending-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Paragraph-ending-asc")));

            fnNonTerminal("Document-ending-asc").AddProduction(
                CreateProduction(fnGetElement("end-Document-default"), fnGetElement("Document-default-ending-cont"))
            );

            fnNonTerminal("Document-ending").AddProduction(CreateProduction(fnGetElement("Document-ending-asc")));


            if (parseType != ParseType.ParseNone)
            {//If viewing more documents is possible
                fnNonTerminal("more-Document").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Document").Transform(GrammarParsingResult.AsNext)
                    )
                );
            }
            // Unlike paragraphs, a document range continues only into a full anchored ending after
            // the dash.
            fnNonTerminal("more-Document").AddProduction(CreateProduction(fnGetElement("range-separator"),fnGetElement("anchored-ending")));

            {
                // The same null check as for Document-ending-cont: the production is added only
                // when the overload returns one.
                Production<String, GrammarParsingResult> production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Document").AsOptional(() => GrammarParsingResult.Empty()));
                if(production != null)
                    fnNonTerminal("Document-cont").AddProduction(production);
            }
            fnNonTerminal("Document-default-cont").AddProduction(CreateProduction(fnGetElement("Document-cont")));
            // A document followed by a space or comma and then paragraph numbers continues through
            // Paragraph-asc, so its paragraph ranges and lists apply.
            fnNonTerminal("Document-default-cont").AddProduction(CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Paragraph-asc")));

            fnNonTerminal("Document-asc").AddProduction(CreateProduction(fnGetElement("start-Document-default"), fnGetElement("Document-default-cont")));
            
            fnNonTerminal("Document-range").AddProduction(CreateProduction(fnGetElement("Document-asc")));

            // Detection reuses external-anchored-range, so it only recognises references that
            // begin with a document.
            fnNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));

            fnNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("detect")));


            // Each level is built on the anchors of the level below, so a higher level accepts
            // everything a lower one does.
            fnNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement("external-anchored-range")));
            fnNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
            fnNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement("parse-level0-anchors")));
            fnNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            fnNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement("parse-level1-anchors")));
            fnNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("parse-level2-anchors")));
            // Only level 2 also accepts a bare paragraph range with no leading document.
            fnNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("Paragraph-range")));

            return dictElements;
        }
    }
}
