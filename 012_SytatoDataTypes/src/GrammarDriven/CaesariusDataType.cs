/*
 * Builds the parsing grammar for a data type whose references name an author, a work, a book and a
 * chapter, with ranges and lists between them. GenerateGrammar fills one dictionary of named
 * grammar elements. It starts from inherited number and whitespace elements and two title tables,
 * then wires nonterminals from separators and single numbers up to work and author ranges, and
 * finally to the "detect" and "parse-..." entry rules. Each start or end value is tagged with one
 * of the field names from StartHierarchy or EndHierarchy: field1 for the work, field2 for the book
 * and field3 for the chapter. Nonterminals are created the first time their name is used, so a
 * rule may name another rule that only gets its productions further down. The ParseType argument
 * leaves out the list-continuation rules for Pointify, and in a few places it is passed to a
 * CreateProduction overload that may return null.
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
    /// <summary>
    /// This class represents the "Caesarius of Arles" data type.
    /// </summary>
    public sealed class CaesariusDataType : GrammarDrivenDataTypeBase
        {
        #region Constructor

        /// <summary>
        /// The constructor only hands the name to the base class. Create is the path that also runs
        /// Initialize, the base-class setup the constructor alone does not perform.
        /// </summary>
        public CaesariusDataType(string strName)
            : base(strName)
            {
                // This is intentionally left blank.
            } // CaesariusDataType constructor

        #endregion

        #region Protected Override Properties

        /// <summary>
        /// Start-point field names, outermost first. The work rules tag their result with
        /// start-field1, the book rules with start-field2 and the chapter rules with start-field3.
        /// A new array is built on every read, so changing a returned array does not affect later
        /// reads.
        /// </summary>
        protected override string[] StartHierarchy
            {
            get
                {
                    return new string[]
                        {
                        "start-field1",
                        "start-field2",
                        "start-field3"
                        };
                } // get
            }

        /// <summary>
        /// End-point field names, in the same order as StartHierarchy. Each string must match an
        /// AsField name used in GenerateGrammar, or the tagged end values would not line up with
        /// this hierarchy.
        /// </summary>
        protected override string[] EndHierarchy
            {
            get
                {
                    return new string[]
                        {
                        "end-field1",
                        "end-field2",
                        "end-field3"
                        };
                } // get
            }

        #endregion

        /// <summary>
        /// Factory that constructs the instance and runs Initialize before handing it out, so the
        /// caller never sees an object that has skipped that step.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
            {
            var result = new CaesariusDataType(strName);
            // Initialize runs after construction because the base-class setup it performs is not
            // part of the constructor.
            result.Initialize();
            return result;
            } // Create

        /// <summary>
        /// Returns every element created here, keyed by name. This includes the built-ins, the
        /// table lookups, the entry rules such as "detect" and "parse-level3", and every
        /// intermediate nonterminal. The culture and parse type passed in change which literal
        /// strings match and which productions exist.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
            Culture culture, ParseType parseType)
            {
            // Shared state for the two lambdas below. Every rule is reached through this map, so
            // each name resolves to one object wherever it is used.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Looks a name up and, through GetOrAddValue, falls back to a new empty NonTerminal
            // with that name. Because of this, "internal-anchored-ending" can refer to
            // "Work-ending" long before Work-ending receives its production, and both uses share
            // the same object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Same lookup as fnGetElement, cast with "as". It yields null for a name already bound
            // to an element that is not a NonTerminal. It is only called with names that are not
            // registered directly in this method.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetProduction =
                str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // The built-ins are registered with Add before any fnGetElement call touches these
            // names. Dictionary.Add throws ArgumentException on a duplicate key, so if
            // fnGetElement("ws") ran first, its placeholder would make this line throw.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // The long-arabic element is a sequence of three parts: a one-to-two-digit terminal,
            // the culture-matched comma and a three-digit terminal. The comma at list[1] only
            // contributes text.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                .With(nonTerminal =>
                    {
                        // The production callback receives the matched results in sequence order.
                        // Original is the concatenation of their texts, built by Aggregate
                        // starting from an empty string. NumericValue is list[0] * 1000 + list[2].
                        // For "12,345" that gives 12 * 1000 + 345 = 12345, with Original "12,345".
                        nonTerminal.AddProduction(
                            new Production<string, GrammarParsingResult>(
                                list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                    {
                                    // Both the combined result and each numeric part are marked
                                    // NumberStyle.Arabic, and each part gets its value from
                                    // int.Parse of the matched text.
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
                                    },
                                new []
                                    {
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
                                        str => Regex.IsMatch(str, "[0-9]{3}"))
                                    }));
                    }));

            // Author and work values come only from these two title tables. The table name and a
            // second key string are passed through to ValuesFromTitleTable unchanged. Books and
            // chapters, by contrast, use the number elements.
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));

            // 'Dash' declaration
            fnGetProduction("dash")
                .AddProduction(CreateProduction(
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // 'Period' declaration
            fnGetProduction("period").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // 'Colon' declaration
            fnGetProduction("colon").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // 'Semicolon-ws' declaration
            fnGetProduction("semicolon-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")));

            // 'Comma-ws' declaration
            fnGetProduction("comma-ws").AddProduction(CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")));

            // 'End-Chapter-default' declaration
            fnGetProduction("end-Chapter-default").AddProduction(CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))
                ));
            // The end chapter accepts upper-case Roman, lower-case Roman or Arabic numbers. Each
            // style is its own production, and each tags its result as end-field3, the third entry
            // of EndHierarchy.
            fnGetProduction("end-Chapter-default").AddProduction(CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))
                ));
            fnGetProduction("end-Chapter-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
                ));

            // 'Start-Chapter-default' declaration
            fnGetProduction("start-Chapter-default").AddProduction(CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))
                ));
            // Mirrors the end-chapter rules but tags start-field3, so a start chapter may also be
            // written in any of the three number styles.
            fnGetProduction("start-Chapter-default").AddProduction(CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))
                ));
            fnGetProduction("start-Chapter-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
                ));

            // 'End-Book-default' declaration
            fnGetProduction("end-Book-default").AddProduction(CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))
                ));
            // Book numbers use the same three styles as chapters but are tagged end-field2. This
            // is what lets "II.4" and "2.4" follow the same path.
            fnGetProduction("end-Book-default").AddProduction(CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))
                ));
            fnGetProduction("end-Book-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
                ));

            // 'Start-Book-default' declaration
            fnGetProduction("start-Book-default").AddProduction(CreateProduction(
                fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))
                ));
            // The start book is tagged start-field2, matching the second entry of StartHierarchy.
            fnGetProduction("start-Book-default").AddProduction(CreateProduction(
                fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))
                ));
            // Unlike book and chapter, the work start and end below come only from work-table, as
            // field1. Author-default passes the author-table result through without AsField, so
            // the author is not one of the hierarchy fields.
            fnGetProduction("start-Book-default").AddProduction(CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
                ));

            // 'End-Work-default' declaration
            fnGetProduction("end-Work-default").AddProduction(CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))
                ));

            // 'Start-Work-default' declaration
            fnGetProduction("start-Work-default").AddProduction(CreateProduction(
                fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))
                ));

            // 'Author-default' declaration
            fnGetProduction("Author-default").AddProduction(CreateProduction(
                fnGetElement("author-table")
                ));
                
            // =========== Agnostic Transitions ===================

            // 'List-separator' declaration
            fnGetProduction("list-separator").AddProduction(CreateProduction(
                fnGetElement("semicolon-ws")
                ));

            // A list item may be separated by semicolon-ws or comma-ws. Both of these take the ws
            // element after the mark as required, while dash, period and colon treat the
            // whitespace on both sides as optional.
            fnGetProduction("list-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")
                ));

            // 'Range-separator' declaration
            fnGetProduction("range-separator").AddProduction(CreateProduction(
                fnGetElement("dash")
                ));

            // 'X-Y-separator' declaration
            fnGetProduction("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("ws")
                ));

            // Separators allowed between a book and its chapter: whitespace, comma, colon or
            // period. So "2 4", "2, 4", "2:4" and "2.4" all descend from book to chapter through
            // desc-from-Chapter, Book-default-cont and related rules.
            fnGetProduction("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")
                ));

            fnGetProduction("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("colon")
                ));

            fnGetProduction("X-Y-separator").AddProduction(CreateProduction(
                fnGetElement("period")
                ));

            // 'X-YWord-separator' declaration
            fnGetProduction("X-YWord-separator").AddProduction(CreateProduction(
                fnGetElement("ws")
                ));

            // After a work or author name only whitespace or comma-ws is accepted. Colon and
            // period are limited to separating numbers through X-Y-separator.
            fnGetProduction("X-YWord-separator").AddProduction(CreateProduction(
                fnGetElement("comma-ws")
                ));

            // 'Internal-anchored-ending' declaration
            fnGetProduction("internal-anchored-ending").AddProduction(CreateProduction(
                fnGetElement("Work-ending")
                ));

            // 'Internal-anchored-range' declaration
            fnGetProduction("internal-anchored-range").AddProduction(CreateProduction(
                fnGetElement("Work-range")
                ));

            // 'External-anchored-ending' declaration
            fnGetProduction("external-anchored-ending").AddProduction(CreateProduction(
                fnGetElement("Author-ending")
                ));

            // 'External-anchored-range' declaration
            fnGetProduction("external-anchored-range").AddProduction(CreateProduction(
                fnGetElement("Author-range")
                ));

            // 'Anchored-ending' declaration
            fnGetProduction("anchored-ending").AddProduction(CreateProduction(
                fnGetElement("internal-anchored-ending")
                ));

            // A range end may restart at work level (internal, through Work-ending) or at author
            // level (external, through Author-ending). The same choice is offered at every level
            // that accepts anchored-ending.
            fnGetProduction("anchored-ending").AddProduction(CreateProduction(
                fnGetElement("external-anchored-ending")
                ));

            // 'Anchored-range' declaration
            fnGetProduction("anchored-range").AddProduction(CreateProduction(
                fnGetElement("internal-anchored-range")
                ));

            // Likewise, a new list item or range may restart with a work (Work-range) or an author
            // (Author-range) instead of a bare number.
            fnGetProduction("anchored-range").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")
                ));
                
            // =========== Chapter Transitions ===================

            // 'Next-Chapter' declaration
            fnGetProduction("next-Chapter").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
                ));

            // After a list separator that follows a chapter, the next item may be anchored to a
            // work or author. It may also be a bare Chapter-range, which itself accepts an
            // optional book prefix.
            fnGetProduction("next-Chapter").AddProduction(CreateProduction(
                fnGetElement("Chapter-range")
                ));

            // For Pointify the list continuation is left out, so no AsNext item is produced and a
            // list separator is not consumed at this point. AsNext wraps the following item so it
            // is marked as a new list entry instead of part of the current one.
            if (parseType != ParseType.Pointify)
                {
                // 'More-Chapter-ending' declaration
                fnGetProduction("more-Chapter-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
                    ));
                }

            // The fallback alternative wraps the "undefined" element in AsOptional with
            // GrammarParsingResult.Empty. For Pointify this is the only production of
            // more-Chapter-ending.
            fnGetProduction("more-Chapter-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                ));

            // 'Chapter-ending-cont' declaration
            fnGetProduction("Chapter-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)
                ));

            // 'Chapter-default-ending-cont' declaration
            fnGetProduction("Chapter-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Chapter-ending-cont")
                ));

            // 'Desc-from-Chapter-ending' declaration
            fnGetProduction("desc-from-Chapter-ending").AddProduction(CreateProduction(
                fnGetElement("end-Book-default"),
                fnGetElement("X-Y-separator")
                ));

            // 'Chapter-ending-asc' declaration
            fnGetProduction("Chapter-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Chapter-default"),
                fnGetElement("Chapter-default-ending-cont")
                ));

            // 'Chapter-ending' declaration
            fnGetProduction("Chapter-ending").AddProduction(CreateProduction(
                fnGetElement("anchored-ending")
                ));

            // The other way to end a chapter range is an optional end book plus separator,
            // followed by the end chapter. For "4.7-5.2", the end part matches "5." as end-field2
            // through desc-from-Chapter-ending and "2" as end-field3.
            fnGetProduction("Chapter-ending").AddProduction(CreateProduction(
                fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Chapter-ending-asc")
                ));

            // Same Pointify guard as for the ending rules. Only the range alternatives below
            // remain when parsing single points.
            if (parseType != ParseType.Pointify)
                {
                // 'More-Chapter' declaration
                fnGetProduction("more-Chapter").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
                    ));
                }

            // A range that starts at a chapter may end at an anchored work or author position.
            // This is tried as a separate production from the plain chapter ending.
            fnGetProduction("more-Chapter").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
                ));

            // Trace of "II.4-7": start-Book-default tags "II" as start-field2, X-Y-separator takes
            // ".", start-Chapter-default tags "4" as start-field3, more-Chapter takes "-" and then
            // Chapter-ending, and with no book prefix "7" becomes end-field3.
            fnGetProduction("more-Chapter").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Chapter-ending")
                ));

            // 'Chapter-cont' declaration
            fnGetProduction("Chapter-cont").AddProduction(CreateProduction(
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)
                ));

            // 'Chapter-default-cont' declaration
            fnGetProduction("Chapter-default-cont").AddProduction(CreateProduction(
                fnGetElement("Chapter-cont")
                ));

            // 'Desc-from-Chapter' declaration
            fnGetProduction("desc-from-Chapter").AddProduction(CreateProduction(
                fnGetElement("start-Book-default"),
                fnGetElement("X-Y-separator")
                ));

            // 'Chapter-asc' declaration
            fnGetProduction("Chapter-asc").AddProduction(CreateProduction(
                fnGetElement("start-Chapter-default"),
                fnGetElement("Chapter-default-cont")
                ));

            // 'Chapter-range' declaration
            fnGetProduction("Chapter-range").AddProduction(CreateProduction(
                fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Chapter-asc")
                ));

            // =========== Book Transitions ===================

            // 'Next-Book' declaration
            fnGetProduction("next-Book").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
                ));

            // After a list separator that follows a book-level start, the next item is either
            // anchored or a Book-range. So in "2.4; 3.1" the second item starts again at book
            // level, because Book-range can itself descend to a chapter.
            fnGetProduction("next-Book").AddProduction(CreateProduction(
                fnGetElement("Book-range")
                ));

            // The Pointify guard again removes the list continuation for book-level references.
            if (parseType != ParseType.Pointify)
                {
                // 'More-Book-ending' declaration
                fnGetProduction("more-Book-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
                    ));
                }

            // Same optional "undefined" fallback as more-Chapter-ending. For Pointify it is the
            // only production here.
            fnGetProduction("more-Book-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                ));

            // 'Book-ending-cont' declaration
            fnGetProduction("Book-ending-cont").AddProduction(CreateProduction(
                fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty)
                ));

            // 'Book-default-ending-cont' declaration
            fnGetProduction("Book-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Book-ending-cont")
                ));

            // After an end book, the reference either stops or descends through X-Y-separator into
            // a chapter end. In "2-3.1", "3" is end-field2 and "1" is end-field3.
            fnGetProduction("Book-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-ending-asc")
                ));

            // 'Book-ending-asc' declaration
            fnGetProduction("Book-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Book-default"),
                fnGetElement("Book-default-ending-cont")
                ));

            // 'Book-ending' declaration
            fnGetProduction("Book-ending").AddProduction(CreateProduction(
                fnGetElement("Book-ending-asc")
                ));

            // The Pointify guard leaves only the range forms of more-Book.
            if (parseType != ParseType.Pointify)
                {
                // 'More-Book' declaration
                fnGetProduction("more-Book").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
                    ));
                }

            // A book range may end at an anchored work or author position.
            fnGetProduction("more-Book").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
                ));

            // Or it may end at a book, which can carry its own chapter through
            // Book-default-ending-cont. This path is used when the start had no chapter, as in
            // "2-3" or "2-3.1".
            fnGetProduction("more-Book").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Book-ending")
                ));

            // 'Book-cont' declaration
            fnGetProduction("Book-cont").AddProduction(CreateProduction(
                fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty)
                ));

            // 'Book-default-cont' declaration
            fnGetProduction("Book-default-cont").AddProduction(CreateProduction(
                fnGetElement("Book-cont")
                ));

            // Descends from the start book into a chapter, so "2.4" sets start-field2 to 2 and
            // start-field3 to 4. A later range or list then continues from the chapter rules, not
            // from more-Book.
            fnGetProduction("Book-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-asc")
                ));

            // 'Book-asc' declaration
            fnGetProduction("Book-asc").AddProduction(CreateProduction(
                fnGetElement("start-Book-default"),
                fnGetElement("Book-default-cont")
                ));

            // 'Book-range' declaration
            fnGetProduction("Book-range").AddProduction(CreateProduction(
                fnGetElement("Book-asc")
                ));

            // =========== Work Transitions ===================
                
            // 'Next-Work' declaration
            fnGetProduction("next-Work").AddProduction(CreateProduction(
                fnGetElement("anchored-range")
                ));

            // The Pointify guard removes the list continuation after a work.
            if (parseType != ParseType.Pointify)
                {
                // 'More-Work-ending' declaration
                fnGetProduction("more-Work-ending").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
                    ));
                }

            // Same optional "undefined" fallback, which is the only production for Pointify.
            fnGetProduction("more-Work-ending").AddProduction(CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                ));

            // 'Work-ending-cont' declaration
            var prod = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
            // This CreateProduction overload takes the parse type and can return null.
            // Work-ending-cont gets a production only when it does not, so for some parse types it
            // may have none from this call.
            if (prod != null)
                fnGetProduction("Work-ending-cont").AddProduction(prod);

            // 'Work-default-ending-cont' declaration
            fnGetProduction("Work-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("Work-ending-cont")
                ));

            // After an end work, the reference either stops or continues with a word separator and
            // an end book, which may carry a chapter.
            fnGetProduction("Work-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-ending-asc")
                ));

            // 'Work-ending-asc' declaration
            fnGetProduction("Work-ending-asc").AddProduction(CreateProduction(
                fnGetElement("end-Work-default"),
                fnGetElement("Work-default-ending-cont")
                ));

            // 'Work-ending' declaration
            fnGetProduction("Work-ending").AddProduction(CreateProduction(
                fnGetElement("Work-ending-asc")
                ));

            // The Pointify guard removes the list continuation for work-level starts.
            if (parseType != ParseType.Pointify)
                {
                // 'More-Work' declaration
                fnGetProduction("more-Work").AddProduction(CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
                    ));
                }

            // A work range may end only through anchored-ending. A work-level end is still
            // reachable because anchored-ending includes Work-ending through
            // internal-anchored-ending, and an author-level end is reachable as well.
            fnGetProduction("more-Work").AddProduction(CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending")
                ));

            // 'Work-cont' declaration
            prod = CreateProduction(parseType, null, 0, null,
                fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
            // The same nullable pattern as Work-ending-cont: the optional more-Work is attached
            // only when the overload returns a production for this parse type.
            if (prod != null)
                fnGetProduction("Work-cont").AddProduction(prod);

            // 'Work-default-cont' declaration
            fnGetProduction("Work-default-cont").AddProduction(CreateProduction(
                fnGetElement("Work-cont")
                ));

            // A start work may be followed by a word separator and a book start, so a title
            // followed by "2.4" fills field1, field2 and field3.
            fnGetProduction("Work-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-asc")
                ));

            // 'Work-asc' declaration
            fnGetProduction("Work-asc").AddProduction(CreateProduction(
                fnGetElement("start-Work-default"),
                fnGetElement("Work-default-cont")
                ));

            // 'Work-range' declaration
            fnGetProduction("Work-range").AddProduction(CreateProduction(
                fnGetElement("Work-asc")
                ));

            // =========== Author Transitions ===================

            // 'Author-default-ending-cont' declaration
            fnGetProduction("Author-default-ending-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Work-ending-asc")
                ));

            // 'Author-ending-asc' declaration
            fnGetProduction("Author-ending-asc").AddProduction(CreateProduction(
                fnGetElement("Author-default"),
                fnGetElement("Author-default-ending-cont")
                ));

            // 'Author-ending' declaration
            fnGetProduction("Author-ending").AddProduction(CreateProduction(
                fnGetElement("Author-ending-asc")
                ));
                
            // 'Author-default-cont' declaration
            fnGetProduction("Author-default-cont").AddProduction(CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Work-asc")
                ));

            // 'Author-asc' declaration
            fnGetProduction("Author-asc").AddProduction(CreateProduction(
                fnGetElement("Author-default"),
                fnGetElement("Author-default-cont")
                ));

            // 'Author-range' declaration
            fnGetProduction("Author-range").AddProduction(CreateProduction(
                fnGetElement("Author-asc")
                ));

            // =========== Valid References ===========

            // 'Detect' declaration
            prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Work-range"));
            // The Work-range alternative of detect exists only when this overload returns non-null
            // for the parse type. Otherwise detect consists only of the author-anchored range
            // below.
            if (prod != null)
                fnGetProduction("detect").AddProduction(prod);

            // Detect also accepts external-anchored-range, which resolves to Author-range, so this
            // alternative needs an author from author-table at the start.
            fnGetProduction("detect").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")
                ));

            // 'Parse-none' declaration
            fnGetProduction("parse-none").AddProduction(CreateProduction(
                fnGetElement("detect")
                ));

            // 'Parse-data-type' declaration
            fnGetProduction("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")
                ));

            // A full data-type parse accepts a range that starts with an author or one that starts
            // with a work. Bare book or chapter numbers are not accepted here.
            fnGetProduction("parse-data-type").AddProduction(CreateProduction(
                fnGetElement("Work-range")
                ));

            // 'Parse-level0-anchors' declaration
            fnGetProduction("parse-level0-anchors").AddProduction(CreateProduction(
                fnGetElement("external-anchored-range")
                ));

            // The same two alternatives form level 0. Levels 1, 2 and 3 each have one anchors
            // production that forwards to the previous level, so all four anchor rules accept the
            // same inputs.
            fnGetProduction("parse-level0-anchors").AddProduction(CreateProduction(
                fnGetElement("Work-range")
                ));

            // 'Parse-level0' declaration
            fnGetProduction("parse-level0").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")
                ));

            // 'Parse-level1-anchors' declaration
            fnGetProduction("parse-level1-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level0-anchors")
                ));

            // 'Parse-level1' declaration
            fnGetProduction("parse-level1").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")
                ));

            // 'Parse-level2-anchors' declaration
            fnGetProduction("parse-level2-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level1-anchors")
                ));

            // 'Parse-level2' declaration
            fnGetProduction("parse-level2").AddProduction(CreateProduction(
                fnGetElement("parse-level2-anchors")
                ));

            // Level 2 also accepts a Book-range, so at this level a reference may start with a
            // bare book number without a work or author.
            fnGetProduction("parse-level2").AddProduction(CreateProduction(
                fnGetElement("Book-range")
                ));

            // 'Parse-level3-anchors' declaration
            fnGetProduction("parse-level3-anchors").AddProduction(CreateProduction(
                fnGetElement("parse-level2-anchors")
                ));

            // 'Parse-level3' declaration
            fnGetProduction("parse-level3").AddProduction(CreateProduction(
                fnGetElement("parse-level3-anchors")
                ));

            // Level 3 adds Chapter-range, which accepts an optional start book through
            // desc-from-Chapter. It does not list Book-range directly, because
            // parse-level3-anchors leads back only to the level 0 anchors.
            fnGetProduction("parse-level3").AddProduction(CreateProduction(
                fnGetElement("Chapter-range")
                ));

            // The caller gets the whole map. This includes every placeholder nonterminal that
            // fnGetElement created along the way and the long-arabic element.
            return dictElements;
            } // GenerateGrammar
        } // CaesariusDataType class
} // Sytato.DataTypes.GrammarDriven namespace
