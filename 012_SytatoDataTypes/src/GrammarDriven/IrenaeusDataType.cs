using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Parser for references to one author's writings, built as a grammar whose results are written
    /// into four levels of start and end fields: field1 is the work, field2 the book, field3 the
    /// chapter and field4 the paragraph.
    /// </summary>
    public sealed class IrenaeusDataType : GrammarDrivenDataTypeBase
    {
        public IrenaeusDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Field names ordered from coarsest to finest: work, book, chapter, paragraph. They must
        /// match the names given to AsField in GenerateGrammar. A new array is built on every call,
        /// so a caller that changes the array does not affect later calls.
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
                                 "start-field4",
                             };
            }
        }

        /// <summary>
        /// End counterparts of StartHierarchy, in the same order. Productions reached after a range
        /// separator write into these fields.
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
                                 "end-field4",
                             };
            }
        }

        /// <summary>
        /// Initialize runs right after construction. The constructor alone does not call it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new IrenaeusDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Builds the complete grammar for one culture and parse type. The returned dictionary
        /// holds every terminal and non-terminal by name. The entry points are "detect",
        /// "parse-none", "parse-data-type" and "parse-level0" to "parse-level4".
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // The first lookup of a name creates an empty NonTerminal, and every later lookup
            // returns that same instance. This is what lets a production refer to a non-terminal
            // whose own productions are only added further down. Keys are compared
            // case-sensitively, so "more-Paragraph" and "More-Paragraph" would be two separate
            // non-terminals. The "Id:" lines in the comments below do not always spell the key the
            // same way; the string passed in the code is the one that counts.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                                                                                              dictElements.GetOrAddValue(str,
                                                                                                                         () =>
                                                                                                                         new NonTerminal
                                                                                                                             <
                                                                                                                             string,
                                                                                                                             GrammarParsingResult
                                                                                                                             >(str));

            // The "as" cast returns null for the terminal entries registered directly below (ws,
            // the number styles and the tables). AddProduction must therefore only go through this
            // helper for names that are not among them.
            Func<string, NonTerminal<string, GrammarParsingResult>> get_non_terminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            //-----general terminal symbols that I need
            dictElements.Add("ws", GrammarDrivenDataTypeBase.Whitespace);
            // Dictionary.Add throws if the key already exists. These registrations have to run
            // before any fnGetElement lookup of the same name, because such a lookup would already
            // have inserted a NonTerminal under that key.
            dictElements.Add("upper-roman", GrammarDrivenDataTypeBase.UpperRomanNumber);
            dictElements.Add("lower-roman", GrammarDrivenDataTypeBase.LowerRomanNumber);
            dictElements.Add("arabic", GrammarDrivenDataTypeBase.ArabicNumber);
            dictElements.Add("upper-letter", GrammarDrivenDataTypeBase.UpperLetterNumber);
            dictElements.Add("lower-letter", GrammarDrivenDataTypeBase.LowerLetterNumber);
            // A number written with a thousands comma: one or two digits, a comma, then three
            // digits. Original is the three pieces joined back together, so the source text
            // "12,345" is kept as written.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                                                .With(nonTerminal => nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                                                                                                   list =>
                                                                                                   new GrammarParsingResult(list.Aggregate(
                                                                                                                                    "",
                                                                                                                                    (str, result) => str + result.Original))
                                                                                                   {
                                                                                                       // list[1] is the comma, so only list[0] and list[2]
                                                                                                       // add to the value. For example, "12,345" gives 12 *
                                                                                                       // 1000 + 345 = 12345.
                                                                                                       NumberStyle = NumberStyle.Arabic,
                                                                                                       NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue,
                                                                                                   }
                                                                                                   ,
                                                                                                   new Terminal<string, GrammarParsingResult>(
                                                                                                       str =>
                                                                                                       new GrammarParsingResult(str)
                                                                                                       {
                                                                                                           NumberStyle = NumberStyle.Arabic,
                                                                                                           NumericValue = int.Parse(str),
                                                                                                       }
                                                                                                       ,
                                                                                                       str => Regex.IsMatch(str, "[0-9]{1,2}")),
                                                                                                   GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
                                                                                                   new Terminal<string, GrammarParsingResult>(
                                                                                                       str =>
                                                                                                       new GrammarParsingResult(str)
                                                                                                       {
                                                                                                           NumberStyle = NumberStyle.Arabic,
                                                                                                           NumericValue = int.Parse(str),
                                                                                                       }
                                                                                                       ,
                                                                                                       str => Regex.IsMatch(str, "[0-9]{3}"))))));

            // Author, work and preface names come from tables chosen by culture and parse type, so
            // which words are recognised depends on the culture passed in.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));
            // Preface names are used only at chapter level, where a preface takes the place of a
            // chapter number in start-field3 or end-field3.
            dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType, "preface-table", "preface"));

            //------
            Production<string, GrammarParsingResult> production;

            // Id: dash
            //  RE: \s*\p{Pd}\s*
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    GrammarDrivenDataTypeBase.MatchRegex(@"\p{Pd}"),
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            // \p{Pd} matches any Unicode dash punctuation, so a hyphen, an en dash and an em dash
            // all act as range separators. Whitespace is optional on both sides.
            get_non_terminal("dash").AddProduction(production);

            // Id: period
            //  RE: \s*.\s*
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    GrammarDrivenDataTypeBase.MatchString(".", culture, parseType),
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            // A period here separates levels, as in "3.4". It is not a decimal point.
            get_non_terminal("period").AddProduction(production);

            // Id: colon
            //  RE: \s*:\s*
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    GrammarDrivenDataTypeBase.MatchString(":", culture, parseType),
                                                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            get_non_terminal("colon").AddProduction(production);

            // Id: semicolon-ws
            //  RE: \s*;\s*
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    GrammarDrivenDataTypeBase.MatchString(";", culture, parseType),
                                                                    fnGetElement("ws"));
            // Only the leading whitespace is wrapped in AsOptional. The trailing ws is therefore
            // required, so "1;2" with no space after the semicolon does not match semicolon-ws.
            get_non_terminal("semicolon-ws").AddProduction(production);

            // Id: comma-ws
            //  RE: \s*,\s*
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                                    GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
                                                                    fnGetElement("ws"));
            // The whitespace after the comma is required, as with semicolon-ws, so "2,3" without a
            // space does not match comma-ws.
            get_non_terminal("comma-ws").AddProduction(production);

            //----------------
            /* Paragraph hierarchy here */

            // Id: end-Paragraph-default
            //  See if:
            //      3
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
            // Paragraphs are numbered only in arabic figures, unlike books and chapters.
            get_non_terminal("end-Paragraph-default").AddProduction(production);

            // Id: start-Paragraph-default
            //  See if:
            //      3
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
            get_non_terminal("start-Paragraph-default").AddProduction(production);



            // Id: end-Chapter-default
            //  See if:
            //      X
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            // Each chapter alternative (upper roman, lower roman, arabic, preface) writes the same
            // field, so the number style does not change where the value is stored.
            get_non_terminal("end-Chapter-default").AddProduction(production);
            //      x
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
            get_non_terminal("end-Chapter-default").AddProduction(production);
            //      3
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            get_non_terminal("end-Chapter-default").AddProduction(production);
            //      Pref.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field3")));
            get_non_terminal("end-Chapter-default").AddProduction(production);

            // Id: start-Chapter-default
            //  See if:
            //      X
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            get_non_terminal("start-Chapter-default").AddProduction(production);
            //      x
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
            get_non_terminal("start-Chapter-default").AddProduction(production);
            //      3
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            get_non_terminal("start-Chapter-default").AddProduction(production);
            //      Pref.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field3")));
            get_non_terminal("start-Chapter-default").AddProduction(production);



            // Id: end-Book-default
            //  See if:
            //      X
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            // Books take roman or arabic numbers but never a preface.
            get_non_terminal("end-Book-default").AddProduction(production);
            //      x
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));
            get_non_terminal("end-Book-default").AddProduction(production);
            //      3
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            get_non_terminal("end-Book-default").AddProduction(production);

            // Id: start-Book-default
            //  See if:
            //      X
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            get_non_terminal("start-Book-default").AddProduction(production);
            //      x
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));
            get_non_terminal("start-Book-default").AddProduction(production);
            //      3
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            get_non_terminal("start-Book-default").AddProduction(production);

            // Id: end-Work-default
            //  See if:
            //      Romans
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
            // A work is recognised only by a name from the work table, never by a number.
            get_non_terminal("end-Work-default").AddProduction(production);

            // Id: start-Work-default
            //  See if:
            //      Romans
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
            get_non_terminal("start-Work-default").AddProduction(production);

            // Id: Author-default
            //  See if:
            //      Isaiah
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("author-table"));
            // Author-default has no Transform. An author name is matched but is not stored in any
            // of the four fields, so the hierarchy starts at the work.
            get_non_terminal("Author-default").AddProduction(production);

            //----------------
            /* Range separators follow */

            // Id: list-separator
            //  See if:
            //      ;  or  ,
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("semicolon-ws"));
            // Both separators require whitespace after the punctuation, as defined in semicolon-ws
            // and comma-ws.
            get_non_terminal("list-separator").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            get_non_terminal("list-separator").AddProduction(production);

            // Id: range-separator
            //  See if:
            //      -
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("dash"));
            get_non_terminal("range-separator").AddProduction(production);

            // Id: X:Y-separator
            //  See if:
            //      :  or  .  or  ,  or  space
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws"));
            // Separates two levels, for example book and chapter or chapter and paragraph. Plain
            // whitespace is enough, so "II 3" is accepted as well as "II.3" or "II:3".
            get_non_terminal("X-Y-separator").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            get_non_terminal("X-Y-separator").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("colon"));
            get_non_terminal("X-Y-separator").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("period"));
            get_non_terminal("X-Y-separator").AddProduction(production);

            // Id: X-YWord-separator
            //  See if:
            //      space  or  ,
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws"));
            // Used right after a work or author name. Only whitespace or a comma may follow the
            // name, never a colon or a period.
            get_non_terminal("X-YWord-separator").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            get_non_terminal("X-YWord-separator").AddProduction(production);



            //---------------------------
            /* unit non-terminal parsing */

            // Id: external-anchored-ending
            //  See if:
            //      Romel 1:2.1
            //  See also: More-Paragraph-ending
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-ending"));
            // An external reference begins with a work or author name. That is what distinguishes
            // it from the bare numbers handled under internal-anchored-*.
            get_non_terminal("external-anchored-ending").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Author-ending"));
            get_non_terminal("external-anchored-ending").AddProduction(production);

            // Id: external-anchored-range
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2
            //      Romel 1-3
            //      Romel 1-2.1
            //  See also: More-Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-range"));
            get_non_terminal("external-anchored-range").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Author-range"));
            get_non_terminal("external-anchored-range").AddProduction(production);

            // Id: native-anchored-ending
            //  See if:
            //      1 (of 1:2) (from the previous verses)
            //      1:2
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("internal-anchored-ending"));
            // This adds to "anchored-ending". Its alternatives are the internal and the external
            // anchored endings.
            get_non_terminal("anchored-ending").AddProduction(production);

            // Id: anchored-ending
            //  See if:
            //      native-anchored-ending (1:2)
            //      Romel 1:2
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-ending"));
            get_non_terminal("anchored-ending").AddProduction(production);

            // Id: native-anchored-range
            //  See if:
            //      1:2
            //      1
            //      1-3
            //      1-2.1
            //      1.2-in
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("internal-anchored-range"));
            // This adds to "anchored-range". Its alternatives are the internal and the external
            // anchored ranges.
            get_non_terminal("anchored-range").AddProduction(production);

            // Id: anchored-range
            //  See if:
            //      native-anchored-range (1:2-3)
            //      Romel 1:2-3
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            get_non_terminal("anchored-range").AddProduction(production);

            // Id: next-Paragraph
            //  See if:
            //      More-Paragraph
            //      Paragraph-range
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            // What may follow a list separator at paragraph level: either a fully anchored
            // reference or a bare paragraph range.
            get_non_terminal("next-Paragraph").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Paragraph-range"));
            get_non_terminal("next-Paragraph").AddProduction(production);


            // With StartAtBeginning, no level is given the list production, so a parse covers a
            // single reference or range and stops before a ";" or ",". The other parse types can
            // follow a list of references.
            if (parseType != ParseType.StartAtBeginning)
            {
                // Id: More-Paragraph-ending
                //  See if:
                //      Roman 1:2.1,Roman 1,Roman,Preface; Roman 1:2.3,Roman 1,Roman,Preface
                production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
                get_non_terminal("more-Paragraph-ending").AddProduction(production);
            }
            // Optional alternative, so that more-Paragraph-ending still has a production in
            // StartAtBeginning mode, where the list production above is left out.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            get_non_terminal("more-Paragraph-ending").AddProduction(production);

            // Id: Paragraph-ending-cont
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:2.1,Roman 1:2.1,Roman 1,Roman,Preface; Roman 1:2.3,Roman 1,Roman,Preface
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
            // Wrapped in AsOptional, so a paragraph ending may stand alone with no list after it.
            get_non_terminal("Paragraph-ending-cont").AddProduction(production);

            // Id: Paragraph-default-ending-cont
            //  See if:
            //      Romel 1:2.1 (when Paragraph-ending-asc failed due to options - see L99)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Paragraph-ending-cont"));
            get_non_terminal("Paragraph-default-ending-cont").AddProduction(production);

            // Id: desc-from-Paragraph-ending
            //  See if:
            //      Romel 1:
            //      Ronmel 1:2-:
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                                                                    fnGetElement("end-Chapter-default"),
                                                                    fnGetElement("X-Y-separator"));
            // The optional desc-from-Chapter-ending lets a range end restate the book before the
            // chapter, for example "-II 4.2".
            get_non_terminal("desc-from-Paragraph-ending").AddProduction(production);

            // Id: Paragraph-ending-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:2.1,Roman 1:2.1,Roman 1,Roman,Preface; Roman 1:2.3,Roman 1,Roman,Preface
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("end-Paragraph-default"), fnGetElement("Paragraph-default-ending-cont"));
            // The ending paragraph number comes first. Only after it can a list continuation
            // follow.
            get_non_terminal("Paragraph-ending-asc").AddProduction(production);

            // Id: Paragraph-ending
            //  See if:
            //      2.1
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Paragraph;Paragraph
            //      2.1,Paragraph
            //      1:2.1
            //      1:2.1,2.1
            //      1:Paragraph; Paragraph
            //      Romel 1:2.1,Paragraph;Paragraph
            //  See also: Paragraph-Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-ending"));
            get_non_terminal("Paragraph-ending").AddProduction(production);
            // The descriptor is optional. "-6" sets only end-field4 = 6, while "-4.2" sets
            // end-field3 = 4 and end-field4 = 2.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
                                                                    fnGetElement("Paragraph-ending-asc"));
            get_non_terminal("Paragraph-ending").AddProduction(production);


            // Only the list alternative depends on the parse type. The dash alternatives below are
            // always added, so ranges parse in every mode.
            if (parseType != ParseType.StartAtBeginning)
            {
                // Id: more-Paragraph
                //  See if:
                //      -2.3;Roman 1,Roman,Preface-2.3,Roman 1,Roman,Preface
                production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
                get_non_terminal("more-Paragraph").AddProduction(production);
            }
            // Id: more-Paragraph
            //  See if:
            //      -2.3
            //      -Roman 1:2.3
            //      -Roman 1:2.3,3.2
            //      -Roman 1:2.3,Roman 1:2.2
            //      -Roman 1:2.3,Roman 1,Roman,Preface
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            // A range end is either fully anchored, starting again from a work or author name, or
            // a bare paragraph ending relative to the start.
            get_non_terminal("more-Paragraph").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("range-separator"), fnGetElement("Paragraph-ending"));
            get_non_terminal("more-Paragraph").AddProduction(production);

            // Id: Paragraph-cont
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:2.1-2
            //      Romel 1:2.1-Romel 1:2.2
            //      Romel 1:2.1,Paragraph-Paragraph;Paragraph-Paragraph
            //      Romel 1:2.1-Paragraph,Paragraph
            //      Romel 1:2.1,Paragraph-Paragraph;Paragraph-Paragraph-Paragraph-Paragraph
            //      Romel 1:2.1,Paragraph;Paragraph
            //      Romel 1:2.1,Paragraph;Paragraph-Paragraph;Paragraph-Paragraph
            //      Romel 1:2.1,Paragraph;Paragraph-Paragraph;Paragraph,Paragraph-Paragraph
            //      1:2.1
            //      1:2.1,2.1
            //      1:2.1-2
            //      1:2.1-Romel 1:2.1
            //      1:2.1,Paragraph;Paragraph
            //      1:2.1-Paragraph,Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
            // Optional, so a single paragraph with no range or list is a complete Paragraph-range.
            get_non_terminal("Paragraph-cont").AddProduction(production);

            // Id: Paragraph-default-cont
            //  See if:
            //      Romel 1:2.1 (when Paragraph-asc failed due to options - see L99)
            //      Romel 1:2.1-2 (when Paragraph-asc failed due to options - see L99)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Paragraph-cont"));
            get_non_terminal("Paragraph-default-cont").AddProduction(production);

            // Id: desc-from-Paragraph
            //  See if:
            //      Isaiah 1:
            //      Isaiah 1:2-:
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                                                                    fnGetElement("start-Chapter-default"),
                                                                    fnGetElement("X-Y-separator"));
            // The optional desc-from-Chapter lets a paragraph reference carry its book as well as
            // its chapter before the paragraph number.
            get_non_terminal("desc-from-Paragraph").AddProduction(production);

            // Id: Paragraph-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:2.1-2
            //      Romel 1:2.1-Romel 1:2.2
            //      Romel 1:2.1,Paragraph-Paragraph;Paragraph-Paragraph
            //      Romel 1:2.1-Paragraph,Paragraph
            //      Romel 1:2.1,Paragraph-Paragraph;Paragraph-Paragraph-Paragraph-Paragraph
            //      Romel 1:2.1,Paragraph;Paragraph
            //      Romel 1:2.1,Paragraph;Paragraph-Paragraph;Paragraph-Paragraph
            //      Romel 1:2.1,Paragraph;Paragraph-Paragraph;Paragraph,Paragraph-Paragraph
            //      2.1
            //      Romel 1:2.1
            //      1:2.1
            //      1:2.1,2.1
            //      1:2.1-2
            //      1:2.1-Romel 1:2.1
            //      1:2.1,Paragraph;Paragraph
            //      1:2.1-Paragraph,Paragraph
            //      2:Paragraph;Paragraph;Paragraph
            //      Romel 1:2.1,Paragraph;Paragraph
            //  See also: Paragraph-Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("start-Paragraph-default"), fnGetElement("Paragraph-default-cont"));
            // The starting paragraph number is always read first. Any range or list follows
            // through Paragraph-default-cont.
            get_non_terminal("Paragraph-asc").AddProduction(production);

            // Id: Paragraph-range
            //  This non-terminal is included because it abstracts out the override of the descriptor.
            //  This simply allows an External (as defined below) to include a preceding 3 or Paragraph 3
            //      next-Paragraph - For selection List (as discussed above)
            //      Paragraph-ending - For the anchored (ending) elements - 3:2
            //      Paragraph-ending-asc - For verse elements ending in a word (desc and Paragraph required)
            //      Paragraph-default-ending-cont - For verse elements ending in a verse
            //      Paragraph-cont - For verse elements continuing from a previous verse element
            //      Paragraph-default-cont - For verse elements continuing from a previous verse element after a sentence
            //      Paragraph-range - Needed to encapsulate the optional Paragraph descriptor for asc and desc elements
            //      Paragraph-asc - For verse elements starting with a word (desc and Paragraph required)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty), fnGetElement("Paragraph-asc"));
            // Worked example: "II 3.4-6" gives start-field2 = II, start-field3 = 3, start-field4 =
            // 4 and end-field4 = 6. "II " and "3." come from the descriptors, "4" from
            // Paragraph-asc, and "-6" from more-Paragraph.
            get_non_terminal("Paragraph-range").AddProduction(production);

            // Id: next-Chapter
            //  See if:
            //      More-Chapter
            //      Chapter-range
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            // What may follow a list separator at chapter level: either a fully anchored reference
            // or a bare chapter range.
            get_non_terminal("next-Chapter").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-range"));
            get_non_terminal("next-Chapter").AddProduction(production);


            if (parseType != ParseType.StartAtBeginning)
            {
                // Id: More-Chapter-ending
                //  See if:
                //      Romel 1; Romel 2-Paragraph-Paragraph; 3.2-Paragraph,Paragraph
                production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                get_non_terminal("more-Chapter-ending").AddProduction(production);
            }
            // Same as at paragraph level: this keeps more-Chapter-ending non-empty when the list
            // production is skipped.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            get_non_terminal("more-Chapter-ending").AddProduction(production);

            // Id: Chapter-ending-cont
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 2; Romel 3.2 (because of the definition of More-Chapter-ending)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            // Optional, so a chapter ending may stand alone.
            get_non_terminal("Chapter-ending-cont").AddProduction(production);

            // Id: Chapter-default-ending-cont
            //  See if:
            //      Romel 1:2.1 (when Chapter-ending-asc failed due to options - see L146)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-ending-cont"));
            get_non_terminal("Chapter-default-ending-cont").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Paragraph-ending-asc"));
            // After an ending chapter, an X-Y separator and a paragraph may follow, which carries
            // the range end down one level.
            get_non_terminal("Chapter-default-ending-cont").AddProduction(production);

            // Id: desc-from-Chapter-ending
            //  See if:
            //      Romel
            //      Ronmel 1:
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("end-Book-default"), fnGetElement("X-Y-separator"));
            // A range end may restate the book before the chapter. No higher descriptor is offered
            // here.
            get_non_terminal("desc-from-Chapter-ending").AddProduction(production);

            // Id: Chapter-ending-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:2.1,Roman 1:2.1,Roman 1,Roman,Preface; Roman 1:2.3,Roman 1,Roman,Preface
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
            // For example, "5.2" read here gives end-field3 = 5 and end-field4 = 2.
            get_non_terminal("Chapter-ending-asc").AddProduction(production);

            // Id: Chapter-ending
            //  See if:
            //     2.1
            //     Romel 1:2.1
            //     Romel 1:2.1,2.1
            //     Romel 1:2.1,Romel; Romel-Paragraph,2.1
            //     2.1,Paragraph
            //     1:2.1
            //     1:2.1,2.1
            //     1:Paragraph; Paragraph
            //     Romel 1:2.1,Romel; Romel-Paragraph,2.1
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-ending"));
            get_non_terminal("Chapter-ending").AddProduction(production);
            // A bare ending chapter. It may be followed only by a list continuation, never by a
            // paragraph.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            get_non_terminal("Chapter-ending").AddProduction(production);
            // Book, separator, then chapter. For example, "1:5.2" gives end-field2 = 1, end-field3
            // = 5 and end-field4 = 2.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("desc-from-Chapter-ending"), fnGetElement("Chapter-ending-asc"));
            get_non_terminal("Chapter-ending").AddProduction(production);


            if (parseType != ParseType.StartAtBeginning)
            {
                // Id: more-Chapter
                //  See if:
                //      -2; -Paragraph-Paragraph; -2.3,Paragraph
                production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
                get_non_terminal("more-Chapter").AddProduction(production);
            }
            // Id: more-Chapter
            //  See if:
            //      -Roman
            //      -Roman 2
            //      -Roman,Roman
            //      -Roman-Paragraph,Paragraph
            //      -Roman 2.3
            //      -Roman 2:3
            //      -Roman 2-Paragraph-Paragraph
            //      -Roman 2-Paragraph-Paragraph,Paragraph-Paragraph
            //      -2.3,Paragraph-Paragraph
            //      Romel 1; Romel 2-Paragraph-Paragraph; 2,2.3,Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            // A range end either starts again from a work or author name or stays a bare chapter
            // ending.
            get_non_terminal("more-Chapter").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
            get_non_terminal("more-Chapter").AddProduction(production);

            // Id: Chapter-cont
            //  See if:
            //      1:2.1
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:Romel 2: Romel 3; Romel 1-Romel 2; Romel 4-Romel 3
            //      Romel 1-Paragraph-Paragraph-Roman 2-Paragraph-Paragraph
            //      Romel 1-Paragraph-Paragraph;Romel 2-Paragraph-Paragraph
            //      Romel 1-Paragraph-Paragraph-Paragraph-Paragraph;Romel 2-Paragraph-Paragraph-Paragraph-Paragraph
            //      Romel 1-Paragraph-Paragraph;Romel 2-Paragraph-Paragraph;Romel 3-Paragraph-Paragraph-Paragraph
            //      Romel 1-Paragraph-Paragraph;Romel 2-Paragraph-Paragraph-Paragraph;Romel 3-Paragraph-Paragraph-Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            // Optional, so a single chapter needs nothing after it.
            get_non_terminal("Chapter-cont").AddProduction(production);

            // Id: Chapter-default-cont
            //  See if:
            //      Romel 1:2.1 (when Chapter-asc failed due to options - see L146)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-cont"));
            get_non_terminal("Chapter-default-cont").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Paragraph-asc"));
            // After a starting chapter, an X-Y separator and Paragraph-asc may follow. For
            // example, "3.4" gives start-field3 = 3 and start-field4 = 4.
            get_non_terminal("Chapter-default-cont").AddProduction(production);

            // Id: desc-from-Chapter
            //  See if:
            //      Romel
            //      Ronmel-:
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("start-Book-default"), fnGetElement("X-Y-separator"));
            // The book descriptor in front of a chapter. The separator is required, so the book
            // and chapter numbers never run together.
            get_non_terminal("desc-from-Chapter").AddProduction(production);

            // Id: Chapter-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:Romel 2: Romel 3; Romel 1-Romel 2; Romel 4-Romel 3
            //      Romel 1-Paragraph-Paragraph-Roman 2-Paragraph-Paragraph
            //      1:2.1
            //      Romel 1:2.1
            //      1:2.1,2.1
            //      1:Roman 2; Romel 1-Romel 2; Romel 4-Romel 3
            //      1-Paragraph-Paragraph-Roman 2-Paragraph-Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
            // The starting chapter is read first. Either a range or list, or a step down to a
            // paragraph, follows.
            get_non_terminal("Chapter-asc").AddProduction(production);

            // Id: Chapter-range
            //  This non-terminal is included because it abstracts out the override of the descriptor.
            //  This simply allows an External (as defined below) to include a preceding 3 or Paragraph 3
            //      next-Chapter - For selection List (as discussed above)
            //      Chapter-ending - For the anchored (ending) elements - 3:2
            //      Chapter-ending-asc - For verse elements ending in a word (desc and Paragraph required)
            //      Chapter-default-ending-cont - For verse elements ending in a verse
            //      Chapter-cont - For verse elements continuing from a previous verse element
            //      Chapter-default-cont - For verse elements continuing from a previous verse element after a sentence
            //      Chapter-range - Needed to encapsulate the optional Paragraph descriptor for asc and desc elements
            //      Chapter-asc - For verse elements starting with a word (desc and Paragraph required)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("start-Chapter-default"),
                                                                    fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            // Two forms. The first, a bare chapter, can only be followed by a range or list,
            // because it has no production for a paragraph after the chapter. The second form
            // needs a book first, as in "II 3" (start-field2 = II, start-field3 = 3), and goes
            // through Chapter-asc, so it can also step down to a paragraph.
            get_non_terminal("Chapter-range").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("desc-from-Chapter"), fnGetElement("Chapter-asc"));
            get_non_terminal("Chapter-range").AddProduction(production);

            // Id: next-Book
            //  See if:
            //      More-Book
            //      Book-range
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            // What may follow a list separator at book level: either a fully anchored reference or
            // a bare book range.
            get_non_terminal("next-Book").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Book-range"));
            get_non_terminal("next-Book").AddProduction(production);


            if (parseType != ParseType.StartAtBeginning)
            {
                // Id: More-Book-ending
                //  See if:
                //      Romel 1:2.1; Romel 2-Paragraph-Paragraph; Romel 3.2-Paragraph,Paragraph
                production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                get_non_terminal("more-Book-ending").AddProduction(production);
            }
            // Keeps more-Book-ending non-empty when the list production is skipped.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            get_non_terminal("more-Book-ending").AddProduction(production);

            // Id: Book-ending-cont
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 2; Romel 3.2 (because of the definition of More-Book-ending)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty));
            // Optional, so a book ending may stand alone.
            get_non_terminal("Book-ending-cont").AddProduction(production);

            // Id: Book-default-ending-cont
            //  See if:
            //      Romel 1:2.1 (when Book-ending-asc failed due to options - see L193)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Book-ending-cont"));
            get_non_terminal("Book-default-ending-cont").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
            // After an ending book, an X-Y separator and a chapter ending may follow, and through
            // that a paragraph.
            get_non_terminal("Book-default-ending-cont").AddProduction(production);

            // Id: Book-ending-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:2.1,Roman 1:2.1,Roman 1,Roman,Preface; Roman 1:2.3,Roman 1,Roman,Preface
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("end-Book-default"), fnGetElement("Book-default-ending-cont"));
            // The ending book number is read first, then either a list continuation or a step down
            // to a chapter.
            get_non_terminal("Book-ending-asc").AddProduction(production);

            // Id: Book-ending
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 2; Romel 3.2
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Book-ending-asc"));
            // Only one form. Unlike chapters and paragraphs, a book ending takes no descriptor
            // from a higher level.
            get_non_terminal("Book-ending").AddProduction(production);


            if (parseType != ParseType.StartAtBeginning)
            {
                // Id: more-Book
                //  See if:
                //      -2; -Paragraph-Paragraph; -2.3,Paragraph
                production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext));
                get_non_terminal("more-Book").AddProduction(production);
            }
            // Id: more-Book
            //  See if:
            //      -Roman
            //      -Roman 2
            //      -Roman,Roman
            //      -Roman-Paragraph,Paragraph
            //      -Roman 2.3
            //      -Roman 2:3
            //      -Roman 2-Paragraph-Paragraph
            //      -Roman 2-Paragraph-Paragraph,Paragraph-Paragraph
            //      -2.3,Paragraph-Paragraph
            //      Romel 1; Romel 2-Paragraph-Paragraph; 2,2.3,Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            // A range end either starts again from a work or author name or is a bare book ending.
            get_non_terminal("more-Book").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("range-separator"), fnGetElement("Book-ending"));
            get_non_terminal("more-Book").AddProduction(production);

            // Id: Book-cont
            //  See if:
            //      1:2.1
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:Romel 2: Romel 3; Romel 1-Romel 2; Romel 4-Romel 3
            //      Romel 1-Paragraph-Paragraph-Roman 2-Paragraph-Paragraph
            //      Romel 1-Paragraph-Paragraph;Romel 2-Paragraph-Paragraph
            //      Romel 1-Paragraph-Paragraph-Paragraph-Paragraph;Romel 2-Paragraph-Paragraph-Paragraph-Paragraph
            //      Romel 1-Paragraph-Paragraph;Romel 2-Paragraph-Paragraph;Romel 3-Paragraph-Paragraph-Paragraph
            //      Romel 1-Paragraph-Paragraph;Romel 2-Paragraph-Paragraph-Paragraph;Romel 3-Paragraph-Paragraph-Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty));
            // Optional, so a single book needs nothing after it.
            get_non_terminal("Book-cont").AddProduction(production);

            // Id: Book-default-cont
            //  See if:
            //      Romel 1:2.1 (when Book-asc failed due to options - see L193)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Book-cont"));
            get_non_terminal("Book-default-cont").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
            // After a starting book, an X-Y separator and Chapter-asc may follow. For example, "II
            // 3.4" gives start-field2 = II, start-field3 = 3 and start-field4 = 4.
            get_non_terminal("Book-default-cont").AddProduction(production);

            // Id: Book-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:Romel 2: Romel 3; Romel 1-Romel 2; Romel 4-Romel 3
            //      Romel 1-Paragraph-Paragraph-Roman 2-Paragraph-Paragraph
            //      1:2.1
            //      Romel 1:2.1
            //      1:2.1,2.1
            //      1:Roman 2; Romel 1-Romel 2; Romel 4-Romel 3
            //      1-Paragraph-Paragraph-Roman 2-Paragraph-Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("start-Book-default"), fnGetElement("Book-default-cont"));
            // The starting book number comes first, then either a range or list or a step down to
            // a chapter.
            get_non_terminal("Book-asc").AddProduction(production);

            // Id: Book-range
            //  This non-terminal is included because it abstracts out the override of the descriptor.
            //  This simply allows an External (as defined below) to include a preceding 3 or Paragraph 3
            //      next-Book - For selection List (as discussed above)
            //      Book-ending - For the anchored (ending) elements - 3:2
            //      Book-ending-asc - For verse elements ending in a word (desc and Paragraph required)
            //      Book-default-ending-cont - For verse elements ending in a verse
            //      Book-cont - For verse elements continuing from a previous verse element
            //      Book-default-cont - For verse elements continuing from a previous verse element after a sentence
            //      Book-range - Needed to encapsulate the optional Paragraph descriptor for asc and desc elements
            //      Book-asc - For verse elements starting with a word (desc and Paragraph required)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Book-asc"));
            // A bare Book-range always starts with a book number. No higher descriptor is allowed
            // in front of it.
            get_non_terminal("Book-range").AddProduction(production);

            // Id: next-Work
            //  See if:
            //      More-Work
            //      Work-range
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            // Unlike the lower levels, there is no bare Work-range alternative. After a list
            // separator at this level, only an anchored range may follow.
            get_non_terminal("next-Work").AddProduction(production);


            if (parseType != ParseType.StartAtBeginning)
            {
                // Id: More-Work-ending
                //  See if:
                //      Romel 1:2.1,Romel 2; Romel 2.3,Paragraph; Romel 1:3.2
                //      Romel 1:2.1,Romel 1:2.3; Romel 3.2
                production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                get_non_terminal("more-Work-ending").AddProduction(production);
            }
            // Keeps more-Work-ending non-empty when the list production is skipped.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            get_non_terminal("more-Work-ending").AddProduction(production);

            // This overload can return null, which is checked below. When it does,
            // Work-ending-cont gets no production from this call.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
            {
                get_non_terminal("Work-ending-cont").AddProduction(production);
            }

            // Id: Work-default-ending-cont
            //  See if:
            //      Romel 1:2.1,Romel 1:3.2 (when Book-ending-asc failed due to options - see L280)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-ending-cont"));
            get_non_terminal("Work-default-ending-cont").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-ending-asc"));
            // Between a work name and its book, only whitespace or a comma is accepted, through
            // X-YWord-separator.
            get_non_terminal("Work-default-ending-cont").AddProduction(production);

            // Id: Work-ending-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:2.1,Roman 1:2.1,Roman 1,Roman,Preface; Roman 1:2.3,Roman 1,Roman,Preface
            //      Romel 1:2.1,Romel 1:3.2
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont"));
            // The ending work name is read first. Either a list continuation or the book, chapter
            // and paragraph below it follow.
            get_non_terminal("Work-ending-asc").AddProduction(production);

            // Id: Work-ending
            //  See if:
            //     2.1
            //     Romel 1:2.1
            //     Romel 1:2.1,2.1
            //     Romel 1:2.1,Romel; Romel-Paragraph,2.1
            //     2.1,Paragraph
            //     1:2.1
            //     1:2.1,2.1
            //     1:Paragraph; Paragraph
            //     Romel 1:2.1,Romel; Romel-Paragraph,2.1
            //     Romel 1:2.1,Romel 1:3.2
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-ending-asc"));
            // A work ending has only one form, which starts with a work name.
            get_non_terminal("Work-ending").AddProduction(production);


            if (parseType != ParseType.StartAtBeginning)
            {
                // Id: more-Work
                //  See if:
                //      -Romel 1; Romel 2-Paragraph-Paragraph; 3.2-Paragraph,Paragraph
                //      -2; 3.2,Paragraph
                production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
                get_non_terminal("more-Work").AddProduction(production);
            }
            // Id: more-Work
            //  See if:
            //      -Roman 1:2.3
            //      -Roman 1:2.3,3.2
            //      -Roman 1:2.3,Roman 2
            //      -Roman 1:2.3,Roman 1:2.2
            //      -Romel 1:2.3,Romel 2.3,Paragraph;1:3.,Romel 1,Preface-Paragraph
            //      -Romel 1:2.3,Romel 1,Roman,Roman
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            // At work level, a range end has to be anchored. There is no bare Work-ending
            // alternative after the dash.
            get_non_terminal("more-Work").AddProduction(production);

            // Same null check as for Work-ending-cont. On null, Work-cont gets no production here.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
            if (production != null)
            {
                get_non_terminal("Work-cont").AddProduction(production);
            }

            // Id: Work-default-cont
            //  See if:
            //      Romel 1:2.1,Romel 1:3.2 (when Book-asc failed due to options - see L126)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-cont"));
            get_non_terminal("Work-default-cont").AddProduction(production);
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Book-asc"));
            // After a starting work name, whitespace or a comma and then Book-asc may follow. This
            // is how a work name leads into its numbers.
            get_non_terminal("Work-default-cont").AddProduction(production);

            // Id: Work-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 2
            //      Romel 1:2.1,Romel 2.1
            //      Romel 1:Romel 2.1
            //      Romel 1:2.1,Romel 1:2.1
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("start-Work-default"), fnGetElement("Work-default-cont"));
            // A work range always starts with a name from the work table, stored in start-field1.
            get_non_terminal("Work-asc").AddProduction(production);

            // Id: Work-range
            //  This non-terminal is included because it abstracts out the override of the descriptor.
            //  This simply allows an External (as defined below) to include a preceding 3 or Paragraph 3
            //      next-Work - For selection List (as discussed above)
            //      Work-ending - For the anchored (ending) elements - 3:2
            //      Work-ending-asc - For verse elements ending in a word (desc and Paragraph required)
            //      Work-default-ending-cont - For verse elements ending in a verse
            //      Work-cont - For verse elements continuing from a previous verse element
            //      Work-default-cont - For verse elements continuing from a previous verse element after a sentence
            //      Work-range - Needed to encapsulate the optional Paragraph descriptor for asc and desc elements
            //      Work-asc - For verse elements starting with a word (desc and Paragraph required)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-asc"));
            // Work-range has only the Work-asc form, with no descriptor from above.
            get_non_terminal("Work-range").AddProduction(production);

            // Id: Author-default-ending-cont
            //  See if:
            //      Romel 1:2.1
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-ending-asc"));
            // An author name at a range end must be followed by a work ending. An author alone
            // cannot end a range.
            get_non_terminal("Author-default-ending-cont").AddProduction(production);

            // Id: Author-ending-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel 1:2.1,Romel 1:2.3
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-ending-cont"));
            // The author is matched but stores no field. The work and the numbers after it carry
            // the values.
            get_non_terminal("Author-ending-asc").AddProduction(production);

            // Id: Author-ending
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 2; Romel 3.2
            //      Romel 1:2.1,Romel 1:3.2
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Author-ending-asc"));
            get_non_terminal("Author-ending").AddProduction(production);

            // Id: Author-default-cont
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,Romel 2.2,Romel 1:3.2
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Work-asc"));
            // An author name must be followed by a work. The author alone is never a complete
            // reference.
            get_non_terminal("Author-default-cont").AddProduction(production);

            // Id: Author-asc
            //  See if:
            //      Romel 1:2.1
            //      Romel 1:2.1,2.1
            //      Romel 1:2.1,Romel 2
            //      Romel 1:2.1,Romel 2.1
            //      Romel 1:Romel 2.1
            //      Romel 1:2.1,Romel 1:2.1
            //      Romel-Paragraph,Paragraph
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Author-default"), fnGetElement("Author-default-cont"));
            // An author range is the author name followed by a work range.
            get_non_terminal("Author-asc").AddProduction(production);

            // Id: Author-range
            //  This non-terminal is included because it abstracts out the override of the descriptor.
            //  This simply allows an External (as defined below) to include a preceding 3 or Paragraph 3
            //      next-Author - For selection List (as discussed above)
            //      Author-ending - For the anchored (ending) elements - 3:2
            //      Author-ending-asc - For verse elements ending in a word (desc and Paragraph required)
            //      Author-default-ending-cont - For verse elements ending in a verse
            //      Author-cont - For verse elements continuing from a previous verse element
            //      Author-default-cont - For verse elements continuing from a previous verse element after a sentence
            //      Author-range - Needed to encapsulate the optional Paragraph descriptor for asc and desc elements
            //      Author-asc - For verse elements starting with a word (desc and Paragraph required)
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Author-asc"));
            get_non_terminal("Author-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            // Detection accepts only external anchored ranges, so a bare number such as "3.4" is
            // never detected on its own. A work or author name is needed.
            get_non_terminal("detect").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("detect"));
            // parse-none behaves the same as detect.
            get_non_terminal("parse-none").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            // Parsing a value of this data type also needs a work or author name.
            get_non_terminal("parse-data-type").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            // Level 0 accepts only anchored references.
            get_non_terminal("parse-level0-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level0-anchors"));
            // parse-level0 has no unanchored alternative of its own.
            get_non_terminal("parse-level0").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level0-anchors"));
            // Each parse-levelN-anchors contains the previous level's anchors, so every level
            // accepts a fully anchored reference.
            get_non_terminal("parse-level1-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level1-anchors"));
            // parse-level1 adds no bare work range, because a work is always named.
            get_non_terminal("parse-level1").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level1-anchors"));
            get_non_terminal("parse-level2-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level2-anchors"));
            get_non_terminal("parse-level2").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Book-range"));
            // From level 2 on, a bare reference starting at the book is also accepted, for example
            // "II 3.4".
            get_non_terminal("parse-level2").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level2-anchors"));
            get_non_terminal("parse-level3-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level3-anchors"));
            get_non_terminal("parse-level3").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-range"));
            // Level 3 adds a bare chapter reference, for example "3-5" (start-field3 = 3,
            // end-field3 = 5).
            get_non_terminal("parse-level3").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level3-anchors"));
            get_non_terminal("parse-level4-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level4-anchors"));
            get_non_terminal("parse-level4").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Paragraph-range"));
            // Level 4 adds a bare paragraph reference, which may still carry its chapter and book
            // descriptors in front of it.
            get_non_terminal("parse-level4").AddProduction(production);

            // The dictionary contains the terminals and every non-terminal created by a lookup,
            // including names that received no production.
            return dictElements;
        }
    }
}
