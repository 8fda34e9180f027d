/*
 * Builds the BDFDataType parsing grammar as a map from element names to grammar elements, for one
 * culture and parse type. Terminals are stored first. Productions are then wired by name through a
 * get-or-create lookup, so a nonterminal can be used before its alternatives are added, and every
 * use shares one object. The rules cover items of up to five levels, Section (field1) down to
 * Field5, in plain, square-bracket or parenthesis form. Items join into ranges with a dash and
 * into lists with a comma or semicolon, and each value is tagged start-fieldN or end-fieldN. The
 * entry nonterminals come last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.Globalization;
using System.Text.RegularExpressions;


namespace Sytato.DataTypes.GrammarDriven
{
    public sealed partial class BDFDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Returns the same dictionary it fills, so the caller picks an entry point by name, such
        /// as parse-level3, parse-data-type or parse-none. parseType changes the result in two
        /// ways. Every list continuation (list-separator followed by a next- element) is left out
        /// when it is ParseType.Identification. The two detect alternatives built by the
        /// parseType-aware CreateProduction overload are added only if that overload returns a
        /// production. The culture reaches the punctuation rules through MatchString and reaches
        /// the word tables through ValuesFromTitleTable.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Single store for every element: terminals are added directly, and nonterminals are
            // created on first lookup. The default string comparer is ordinal and case-sensitive,
            // so "Field3-range" and "field3-range" would be separate entries. A name has to be
            // spelled the same way at its definition and at each use.
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>(); //we need this in order to build a grammar from the production lists
                // Get-or-create lookup. It returns the element already stored under the name, or
                // stores and returns a new NonTerminal carrying that name. This is why a
                // production can refer to "Field5-ending" long before the statements that give
                // Field5-ending its alternatives. It is also why a misspelt name produces a new
                // nonterminal with no productions instead of an exception.
                Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) =>
                    dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
                // Same lookup, followed by an as-cast. For a name bound to an element that is not
                // a NonTerminal, the result is null and the chained AddProduction would throw a
                // NullReferenceException. Every fnGetNonTerminal call below must therefore name a
                // nonterminal, never one of the terminal entries stored with Add.
                Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) =>
                    fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

        #region Terminals and other patterns
            // Dictionary.Add throws ArgumentException on an existing key. These fixed entries must
            // therefore be stored before any fnGetElement call for the same name, which would
            // otherwise have inserted an empty NonTerminal first. ws is reused by each punctuation
            // rule below, sometimes as a required part and sometimes wrapped with AsOptional.
            dictElements.Add("ws", Whitespace);
            // The field rules choose numbering elements by name. arabic supplies Section and
            // Field3, and the upper-letter and lower-letter pair supplies Field2 and Field4.
            dictElements.Add("upper-roman",      UpperRomanNumber);
            dictElements.Add("lower-roman",      LowerRomanNumber);
            dictElements.Add("arabic",           ArabicNumber);
            dictElements.Add("upper-letter",  UpperLetterNumber);
            dictElements.Add("lower-letter",  LowerLetterNumber);
            // Comma-grouped number built from three parts in order: a one- or two-digit token, a
            // comma matched through MatchString with the culture and parse type, and a three-digit
            // token. The result joins the Original text of all three parts and computes list[0] *
            // 1000 + list[2]; the comma at list[1] adds only text. For "12,345" that gives 12 *
            // 1000 + 345 = 12345, with NumberStyle set to Arabic. Each digit token gets its own
            // value from int.Parse on its text.
            dictElements.Add("long-arabic",     new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal => nonTerminal.AddProduction(new Production<string, GrammarParsingResult>( 
                                                list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)){ NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue}
                ,
                                                new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str){NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{1,2}"))
                ,
                                                MatchString (",", culture, parseType)
                ,
                                                new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str){NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, "[0-9]{3}")))
                        )
                    )
            );

            // Runs after the fixed terminals and before any production is wired. Whatever it
            // places in dictElements is therefore what the later name lookups return, not a
            // freshly created empty NonTerminal.
            AddTerminals(dictElements, culture, parseType);
            
            // Both word elements come from ValuesFromTitleTable, each with its own table key and
            // kind string. Title-default and SectionWord-default below wrap them, so every
            // title-anchored or section-word-anchored item begins with a match from one of these
            // tables.
            dictElements.Add("Title-table", ValuesFromTitleTable (culture, parseType, "Title-table", "title"));
            dictElements.Add("SectionWord-table", ValuesFromTitleTable(culture, parseType, "SectionWord-table", "section"));

        #endregion // Terminals
            /* Because some of the productions use the same Terminals/NonTerminals, and I want to be able to manipulate those NonTerminals/Terminals, I need to be able to 
             * return multiple References to the same object. So we'll build a Dictionary first, then add them to NonTerminals */
            
            #region Whitespace and other odd symbols
            fnGetNonTerminal("dash").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional (() => GrammarParsingResult.Empty()), MatchRegex(@"\p{Pd}"), fnGetElement ("ws").AsOptional (() => GrammarParsingResult.Empty())));

            // Whitespace before the semicolon is optional, but whitespace after it is required
            // because the final ws is not wrapped in AsOptional. "5; 12" fits this rule and "5;12"
            // does not.
            fnGetNonTerminal("semicolon-ws").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(";", culture, parseType), fnGetElement ("ws")));                                      // ;  non-space characters are tested with a period
            
            // Same shape as semicolon-ws: a comma counts here only when whitespace follows it. A
            // comma directly followed by a digit, as in "1,2", does not form comma-ws and so
            // cannot act as a list separator.
            fnGetNonTerminal("comma-ws").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(",", culture, parseType), fnGetElement ("ws")));                                      // ,

            // Unlike the list punctuation, the period takes optional whitespace on both sides, so
            // "1.6", "1 .6" and "1 . 6" all qualify. Period and colon are the two punctuation
            // choices inside X-Y-separator.
            fnGetNonTerminal("period").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(".", culture, parseType), fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty())));      // .

            // Same shape as period, so "1:6" and "1 : 6" both match.
            fnGetNonTerminal("colon").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(":", culture, parseType), fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty())));      // :

            // A single optional ws, so it can succeed while consuming nothing. One alternative of
            // X-Y-separator and all of XWord-Y-separator rest on it, which is why adjacent fields
            // may also be joined by nothing or by plain whitespace.
            fnGetNonTerminal("optional-ws").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty())));                      // ws?  This is the least restrictive of the punctuation terminals for anchored things.

            // Only leading whitespace is taken and nothing after the bracket. Whatever follows,
            // such as a list or range separator, brings its own whitespace handling. Each
            // square-bracket terminator rule wraps this element.
            fnGetNonTerminal("right-square-bracket").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString("]", culture, parseType)));                       // ws?]

            // Opening bracket with optional whitespace on both sides, reached only through
            // LeftSquareBracket-default. The matching close is the terminator at the deepest field
            // inside the bracket, not a rule of the LeftSquareBracket family.
            fnGetNonTerminal("left-square-bracket").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString("[", culture, parseType), fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty())));   // ws?[ws?
            
            // Closing parenthesis, shaped like right-square-bracket; the terminator rules of the
            // Parens families wrap it.
            fnGetNonTerminal("right-paren").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString(")", culture, parseType)));                       // ws?)
            
            // Opening parenthesis with optional whitespace around it; only LeftParen-default
            // refers to it.
            fnGetNonTerminal("left-paren").AddProduction(
                CreateProduction(fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty()), MatchString("(", culture, parseType), fnGetElement ("ws").AsOptional(() => GrammarParsingResult.Empty())));     // ws?( ws?
            #endregion
            

            #region  anchored productions
            
            // The regex "^$" matches only an empty string, and AsOptional supplies an empty result
            // when it is absent. The element therefore succeeds without consuming input, and
            // nothing-separator uses it to let Field2 follow a Section value with no separator
            // token.
            fnGetNonTerminal("nothing").AddProduction(
                CreateProduction(MatchRegex("^$").AsOptional(() => GrammarParsingResult.Empty())));            // ^$

            // Each start-/end- pair below parses the same element and differs only in the field
            // name attached by Transform. start-fieldN marks the value that opens an item, and
            // end-fieldN marks the value after a range separator. Field5 values come from the
            // element named greek.
            fnGetNonTerminal("end-Field5SquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("greek").Transform(GrammarParsingResult.AsField("end-field5"))));                   // d:d:d:d:d:d:d  we only need 4

            // Start counterpart of the rule above. The square-bracket, parenthesis and plain
            // Field5 rules all attach the same start-field5 and end-field5 names, so the bracket
            // kind appears in the result only through the terminator element.
            fnGetNonTerminal("start-Field5SquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("greek").Transform(GrammarParsingResult.AsField("start-field5"))));                 // d:d:d:d:d:d:d

            // Parenthesis variant of the end-field5 rule; it has the same single alternative as
            // the square-bracket one.
            fnGetNonTerminal("end-Field5Parens-default").AddProduction(
                CreateProduction(fnGetElement ("greek").Transform(GrammarParsingResult.AsField("end-field5"))));                   // d:d:d:d:d:d:d   we only need 4

            fnGetNonTerminal("start-Field5Parens-default").AddProduction(
                CreateProduction(fnGetElement ("greek").Transform(GrammarParsingResult.AsField("start-field5"))));              // d:d:d:d:d:d:d




            // Two alternatives, upper-letter then lower-letter, both tagged end-field4, so a
            // letter of either case fills Field4. Field2 uses the same letter pair, and the two
            // levels are told apart only by their position in the rule chain.
            fnGetNonTerminal("end-Field4SquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("upper-letter").Transform(GrammarParsingResult.AsField("end-field4")))); // NP:d:d:d:d:d:d
            fnGetNonTerminal("end-Field4SquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))));      // np:d:d:d:d:d:d

            // Start-side letters for Field4 inside square brackets; same two alternatives as the
            // end side, tagged start-field4.
            fnGetNonTerminal("start-Field4SquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))));// NP:d:d:d:d:d:d
            fnGetNonTerminal("start-Field4SquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))));     // np:d:d:d:d:d:d

            // Parenthesis variant of the Field4 letter rules. It is kept as its own nonterminal so
            // the parenthesis chains refer to their own names.
            fnGetNonTerminal("end-Field4Parens-default").AddProduction(
                CreateProduction(fnGetElement ("upper-letter").Transform(GrammarParsingResult.AsField("end-field4"))));      // NP:d:d:d:d:d:d
            fnGetNonTerminal("end-Field4Parens-default").AddProduction(
                CreateProduction(fnGetElement ("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))));      // np:d:d:d:d:d:d

            fnGetNonTerminal("start-Field4Parens-default").AddProduction(
                CreateProduction(fnGetElement ("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))));  // NP:d:d:d:d:d:d
            fnGetNonTerminal("start-Field4Parens-default").AddProduction(
                CreateProduction(fnGetElement ("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))));     // np:d:d:d:d:d:d




            // Field3 reads an arabic number, like Section (field1). Whether a bare number becomes
            // Section or Field3 depends on the entry rule and the surrounding separators, not on
            // the value.
            fnGetNonTerminal("end-Field3SquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));     // d:d:d4:d:d:d
            fnGetNonTerminal("start-Field3SquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));     // d:d:d4:d:d:d

            // Parenthesis variant of the Field3 value rules, again tagging end-field3 and
            // start-field3.
            fnGetNonTerminal("end-Field3Parens-default").AddProduction(
                CreateProduction(fnGetElement ("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));      // d:d:d4:d:d:d
            fnGetNonTerminal("start-Field3Parens-default").AddProduction(
                CreateProduction(fnGetElement ("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));      // d:d:d4:d:d:d

            // Gives the opening bracket the same *-default naming as the field values.
            // LeftSquareBracket-asc and LeftSquareBracket-ending-asc both start with it.
            fnGetNonTerminal("LeftSquareBracket-default").AddProduction(
                CreateProduction(fnGetElement ("left-square-bracket")));                                    // [

            // Same wrapper for the opening parenthesis, used by LeftParen-asc and
            // LeftParen-ending-asc.
            fnGetNonTerminal("LeftParen-default").AddProduction(
                CreateProduction(fnGetElement ("left-paren")));                                             // (




            // Plain, unbracketed field rules from here down. They attach the same field names as
            // the bracketed rules above, so bracketed and plain forms produce identical field
            // tags.
            fnGetNonTerminal("end-Field5-default").AddProduction(
                CreateProduction(fnGetElement ("greek").Transform(GrammarParsingResult.AsField("end-field5"))));                          // d:d:d:d:d:d:d  

            fnGetNonTerminal("start-Field5-default").AddProduction(
                CreateProduction(fnGetElement ("greek").Transform(GrammarParsingResult.AsField("start-field5"))));                          // d:d:d:d:d:d:d
            



            // Plain Field4 end value: either letter case, tagged end-field4.
            fnGetNonTerminal("end-Field4-default").AddProduction(
                CreateProduction(fnGetElement ("upper-letter").Transform(GrammarParsingResult.AsField("end-field4")))); // NP:d:d:d:d:d:d
            fnGetNonTerminal("end-Field4-default").AddProduction(
                CreateProduction(fnGetElement ("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))));      // np:d:d:d:d:d:d

            fnGetNonTerminal("start-Field4-default").AddProduction(
                CreateProduction(fnGetElement ("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))));  // NP:d:d:d:d:d:d
            fnGetNonTerminal("start-Field4-default").AddProduction(
                CreateProduction(fnGetElement ("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))));     // np:d:d:d:d:d:d




            // Plain Field3 value; used by the Field3, Field4, Field4Field5 and Field5 prefix rules
            // as well as by the Field3 family itself.
            fnGetNonTerminal("end-Field3-default").AddProduction(
                CreateProduction(fnGetElement ("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));      // d:d:d4:d:d:d
            fnGetNonTerminal("start-Field3-default").AddProduction(
                CreateProduction(fnGetElement ("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));     // d:d:d4:d:d:d




            // Field2 is the letter level directly under Section. It is joined to a Section value
            // with nothing-separator, whereas Field3 and the deeper levels are joined with
            // X-Y-separator.
            fnGetNonTerminal("end-Field2-default").AddProduction(
                CreateProduction(fnGetElement ("upper-letter").Transform(GrammarParsingResult.AsField("end-field2")))); // NB:d:d:d:d:d:d
            fnGetNonTerminal("end-Field2-default").AddProduction(
                CreateProduction(fnGetElement ("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))));      // nb:d:d:d:d:d:d

            fnGetNonTerminal("start-Field2-default").AddProduction(
                CreateProduction(fnGetElement ("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))));  // NB:d:d:d:d:d:d
            fnGetNonTerminal("start-Field2-default").AddProduction(
                CreateProduction(fnGetElement ("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))));     // nb:d:d:d:d:d:d




            // Section is field1. Every descending prefix that climbs all the way to the top level
            // begins with end-Section-default or start-Section-default.
            fnGetNonTerminal("end-Section-default").AddProduction(
                CreateProduction(fnGetElement ("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));    // d:d:d:d4:d:d:d
            fnGetNonTerminal("start-Section-default").AddProduction(
                CreateProduction(fnGetElement ("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));    // d:d:d:d4:d:d:d




            // Matches an entry from SectionWord-table. The SectionWord chains follow it with
            // XWord-Y-separator and then a Section chain.
            fnGetNonTerminal("SectionWord-default").AddProduction(
                CreateProduction(fnGetElement ("SectionWord-table")));                                                                                         // Vs. 3



            // Title-asc and Title-ending-asc follow this with X-YWord-separator, which needs
            // whitespace, plain or after a comma. A title directly followed by a number with no
            // space does not match.
            fnGetNonTerminal("Title-default").AddProduction(
                CreateProduction(fnGetElement ("Title-table")));          // Titleization - a readable string to show the end user, takes the place of Romans in some languages.
            #endregion

            #region word-non-word
            // A list continues only on a semicolon or comma followed by whitespace. Every more-*
            // rule that uses list-separator sits inside a parseType check. In Identification mode
            // this element is still built, but no production reaches it.
            fnGetNonTerminal("list-separator").AddProduction(
                CreateProduction(fnGetElement ("semicolon-ws")));                       // ;
            fnGetNonTerminal("list-separator").AddProduction(
                CreateProduction(fnGetElement ("comma-ws")));                          // ,

            // The dash rule accepts any Unicode dash-punctuation character (\p{Pd}) with optional
            // whitespace on either side. "1-5", "1 – 5" and "1—5" therefore all split a range.
            fnGetNonTerminal("range-separator").AddProduction(
                CreateProduction(fnGetElement ("dash")));                          // - to separate ranges

            // Used where a word or bracket meets a number: SectionWord to Section, an opening
            // bracket or parenthesis to its first field, and Section or Field2 to a bracket. It
            // can match nothing, so "[1" and "[ 1" both pass.
            fnGetNonTerminal("XWord-Y-separator").AddProduction(
                CreateProduction(fnGetElement ("optional-ws")));                        // This is the least restrictive of the punctuation terminals for anchored things.
            // Requires whitespace, either plain or after a comma. It is used only between
            // Title-default and the SectionWord or Section chain that follows it.
            fnGetNonTerminal("X-YWord-separator").AddProduction(
                CreateProduction(fnGetElement ("ws")));                                 // ws
            fnGetNonTerminal("X-YWord-separator").AddProduction(
                CreateProduction(fnGetElement ("comma-ws")));                          // ,
            

            // General join between successive fields: Section to Field3, Field2 to Field3, Field3
            // to Field4, Field4 to Field5, and inside the desc- prefixes. The empty choice is
            // allowed, so "1:6", "1.6" and "1 6" are joined the same way, and the levels are told
            // apart by which rule chain is active.
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction(fnGetElement ("optional-ws")));                        // This is the least restrictive of the punctuation terminals for anchored things.
            
            // Alternatives are tried as a set, so a colon and a period are interchangeable
            // wherever X-Y-separator appears.
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction(fnGetElement ("colon")));                             // :
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction(fnGetElement ("period")));                            // .
            
            // Consumes nothing. It is used only between Section and Field2: in
            // Section-default-cont, Section-default-ending-cont, desc-from-Field2 and
            // desc-from-Field2-ending.
            fnGetNonTerminal("nothing-separator").AddProduction(
                CreateProduction(fnGetElement ("nothing")));                           // nothing
            #endregion

            #region tail ends  (endings and compound endings)

            // Anchored forms begin with their own marker: an opening bracket, an opening
            // parenthesis, a section word or a title. Every more-* rule offers a range separator
            // followed by anchored-ending, so the end of a range may restart from such a marker
            // instead of continuing the field chain.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement ("LeftSquareBracket-ending")));            // ws?[ws?anchored-cont
            fnGetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement ("LeftParen-ending")));                    // ws?(ws?anchored-cont
            // A section word counts as an inner anchor, alongside the two bracket forms.
            fnGetNonTerminal("internal-anchored-ending").AddProduction(
                CreateProduction(fnGetElement ("SectionWord-ending")));                  // SectionWord be anchored

            // Range-side counterpart. Square brackets, parentheses and section words are inner
            // anchors, and Title-range is the only outer one. parse-level4-anchors also pulls
            // LeftSquareBracket-range and LeftParen-range in directly.
            fnGetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement ("LeftSquareBracket-range")));             // ws?[ws?anchored-cont
            fnGetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement ("LeftParen-range")));                     // ws?(ws?anchored-cont
            fnGetNonTerminal("internal-anchored-range").AddProduction(
                CreateProduction(fnGetElement ("SectionWord-range")));                   // SectionWord be anchored

            // The title form is the only outer anchor for endings.
            fnGetNonTerminal("external-anchored-ending").AddProduction(
                CreateProduction(fnGetElement ("Title-ending")));                        // Titleization be anchored

            fnGetNonTerminal("external-anchored-range").AddProduction(
                CreateProduction(fnGetElement ("Title-range")));                         // Titleization be anchored

            // Union of inner and outer anchors for the end of a range. It is referenced from the
            // more-* range alternatives and from several *-ending rules, and never from an entry
            // point, since those use the -range forms.
            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement ("internal-anchored-ending")));            // ending with anchor inside
            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement ("external-anchored-ending")));            // ending with anchor outside

            // Range-side union. Each next-* rule offers it first, so after a list separator the
            // next item may open with a bracket, a section word or a title instead of repeating
            // the current level.
            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement ("internal-anchored-range")));             // range with anchor inside
            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement ("external-anchored-range")));             // range with anchor outside



            // After a section word the chain drops straight to Section. The ending variant feeds
            // Section-ending-asc, so its values are tagged end-field1 and below.
            fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement ("XWord-Y-separator"), fnGetElement("Section-ending-asc")));                 // Sects. 1:1-5 anchored

            // Section word, then the optional-whitespace join and a Section-level end chain.
            fnGetNonTerminal("SectionWord-ending-asc").AddProduction(
                CreateProduction(fnGetElement ("SectionWord-default"), fnGetElement ("SectionWord-default-ending-cont")));        //  Sects. 1:1-5 anchored

            fnGetNonTerminal("SectionWord-ending").AddProduction(
                CreateProduction(fnGetElement ("SectionWord-ending-asc")));                                                                   // Sects. 1:1-5 anchored




            // Start-side counterpart. Section-asc tags start-field1, so a section-word item yields
            // the same field tags as a bare Section item, with the word matched from
            // SectionWord-table.
            fnGetNonTerminal("SectionWord-default-cont").AddProduction(
                CreateProduction(fnGetElement ("XWord-Y-separator"), fnGetElement("Section-asc")));                                 // Sects. 1:1-5 anchored

            fnGetNonTerminal("SectionWord-asc").AddProduction(
                                CreateProduction(fnGetElement ("SectionWord-default"), fnGetElement ("SectionWord-default-cont")));       //  Sects. 1:1-5 anchored

            // Reached from internal-anchored-range and directly from parse-data-type and
            // parse-level0-anchors. Because each higher anchors rule includes the one below it,
            // every level from parse-level0 to parse-level5 accepts an item that opens with a
            // section word.
            fnGetNonTerminal("SectionWord-range").AddProduction(
                CreateProduction(fnGetElement ("SectionWord-asc")));                                                                // Sects. 1:1-5 anchored


            //=================================================

            fnGetNonTerminal("next-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction(fnGetElement ("anchored-range")));
            // Second choice for the next list item: another bracketed Field4-Field5 item, which
            // may again start with an optional Field3 prefix.
            fnGetNonTerminal("next-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction(fnGetElement ("Field4SquareBracketField5SquareBracket-range")));

            // The closing bracket is tagged with the field name "terminator" in the result. Each
            // bracketed family has its own terminator nonterminal, but all four square-bracket
            // ones wrap the same right-square-bracket element.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-terminator").AddProduction(
                CreateProduction(fnGetElement ("right-square-bracket").Transform(GrammarParsingResult.AsField("terminator"))));

        // When parseType is Identification this alternative is never added, leaving
        // more-Field4SquareBracketField5SquareBracket-ending with only its undefined alternative.
        // An identified item then cannot be extended by a following comma- or semicolon-separated
        // item through this rule.
        if (parseType != ParseType.Identification)
        {
            // The whole next item is passed through GrammarParsingResult.AsNext before it joins
            // this production's result, keeping it apart from the current item's own fields.
            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket-ending").AddProduction(
                CreateProduction(fnGetElement ("list-separator"), // Parse definition should only be returned once per string
                                   fnGetElement ("next-Field4SquareBracketField5SquareBracket")
                                   .Transform(GrammarParsingResult.AsNext)));

        }
            // Optional element named undefined with an empty fallback. When no list follows, this
            // continuation still succeeds with an empty result.
            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket-ending").AddProduction(
                CreateProduction(fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // End side of a bracketed item: the closing bracket, then at most a list continuation.
            // No range separator is offered after an ending, so a second dash after a completed
            // range has no path here.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-ending-cont").AddProduction(
                CreateProduction(fnGetElement ("Field4SquareBracketField5SquareBracket-terminator"),
                                   fnGetElement ("more-Field4SquareBracketField5SquareBracket-ending").AsOptional(
                                       () => GrammarParsingResult.Empty())));

            // A single pass-through here. The Field4 and Field3 square-bracket families add
            // further alternatives to their own default-ending-cont rules to descend into deeper
            // fields.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement ("Field4SquareBracketField5SquareBracket-ending-cont")));                                             // Field4.Field5.ew], Field4.Field5.ew]

            // Field3 prefix for a bracketed Field4-Field5 end value, tagged end-field3 and
            // followed by X-Y-separator. It is wrapped in AsOptional where it is used, so a range
            // end may restate Field3 or leave it out.
            fnGetNonTerminal("desc-from-Field4SquareBracketField5SquareBracket-ending").AddProduction(
                CreateProduction(fnGetElement ("end-Field3SquareBracket-default"), fnGetElement ("X-Y-separator")));       // 2d.Field3], Field4.Field5.ew], Field4.Field5.ew]

            // End value followed by the terminator path. After this only a list or the empty
            // undefined tail can follow, never another range.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-ending-asc").AddProduction(
                CreateProduction(fnGetElement ("end-Field4SquareBracketField5SquareBracket-default"), fnGetElement ("Field4SquareBracketField5SquareBracket-default-ending-cont")));                   // 1.Field4.Field5.ew], Field4.Field5.ew]

            // Two ways to end a range inside this family: restart from an anchor, or give the
            // bracketed value with its optional Field3 prefix.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-ending").AddProduction(
                CreateProduction(fnGetElement ("anchored-ending")));                                     // Ps 19:1,2-3; 25:3 ext
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-ending").AddProduction(
                CreateProduction(fnGetElement ("desc-from-Field4SquareBracketField5SquareBracket-ending").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("Field4SquareBracketField5SquareBracket-ending-asc")));            // 2d.1.Field4.Field5.ew], 1.Field4.Field5.ew], Field4.Field5.ew]


            //////////////////////////////////////

            if (parseType != ParseType.Identification)
            {
        // Start-side list continuation, under the same Identification rule as the ending side. The
        // remaining more-* alternatives all begin with range-separator and list what may follow
        // the dash.
        fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction(fnGetElement ("list-separator"),                   // Parse definition should only be returned once per string
                                   fnGetElement ("next-Field4SquareBracketField5SquareBracket")
                                   .Transform(GrammarParsingResult.AsNext)));
            }

            // After a dash the end may be an anchor or any Field4/Field5 ending, bracketed,
            // parenthesised or plain. The end does not have to use the same bracket kind as the
            // start.
            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction (fnGetElement("range-separator"), fnGetElement ("anchored-ending")));                           // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement("Field4SquareBracketField5SquareBracket-ending")));                        // -4.Field5.ew], complete range

            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement("Field4ParensField5Parens-ending")));                            // -4.Field5.ew), complete range

            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5SquareBracket-ending")));                        // -.Field5.ew]  complete range

            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5Parens-ending")));                            // -.Field5.ew)  complete range

            // Plain endings are also allowed after a bracketed start. The start closes its own
            // bracket before the dash, and the plain end brings no terminator.
            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4Field5-ending")));                                // .Field5.ew incomplete range

            fnGetNonTerminal("more-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5-ending")));                        // -.Field5  incomplete range


            // Start side of a bracketed item: the terminator comes first, then an optional range
            // or list continuation. A bracketed start therefore has to close before any dash or
            // list separator, and the range end supplies its own bracket or none.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-cont").AddProduction
            (
                CreateProduction
                (
                    fnGetElement ("Field4SquareBracketField5SquareBracket-terminator"),
                    fnGetElement ("more-Field4SquareBracketField5SquareBracket")
                        .AsOptional(() => GrammarParsingResult.Empty())
                )
            );

            // Single pass-through, mirroring the ending side.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4SquareBracketField5SquareBracket-cont")));                                             // Field4.Field5.ew], Field4.Field5.ew]-

            // Optional Field3 prefix on the start side, tagged start-field3 and followed by
            // X-Y-separator.
            fnGetNonTerminal("desc-from-Field4SquareBracketField5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("start-Field3SquareBracket-default"), fnGetElement ("X-Y-separator")));       // 2d.Field3], Field4.Field5.ew], Field4.Field5.ew]

            // Start value, then the terminator path of the cont rule above.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field4SquareBracketField5SquareBracket-default"), fnGetElement ("Field4SquareBracketField5SquareBracket-default-cont")));                   // 1.Field4.Field5.ew], Field4.Field5.ew ... or 4.Field5.ew], Field4.Field5.ew

            // Entry for this family, reached from parse-level5 and from the next-item rule. The
            // Field3 prefix is optional here.
            fnGetNonTerminal("Field4SquareBracketField5SquareBracket-range").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field4SquareBracketField5SquareBracket").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("Field4SquareBracketField5SquareBracket-asc")));            // 2d.1.Field4.Field5.ew], 1.Field4.Field5.ew ... : or 4.Field5.ew], Field4.Field5.ew
            #endregion

            #region Field5SquareBracket
            // Next item after a list separator in the Field5 square-bracket family: an anchored
            // item or another Field5 square-bracket range.
            fnGetNonTerminal("next-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("Field5SquareBracket-range")));




            // Same closing-bracket terminator shape as the other square-bracket families.
            fnGetNonTerminal("Field5SquareBracket-terminator").AddProduction(
                CreateProduction (fnGetElement ("right-square-bracket").Transform(GrammarParsingResult.AsField("terminator"))));

            if (parseType != ParseType.Identification)
            {
                // Skipped in Identification mode, like every list alternative in this method.
                fnGetNonTerminal("more-Field5SquareBracket-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field5SquareBracket").Transform(GrammarParsingResult.AsNext)));
            }
            // Empty-result fallback, so an ending with nothing after it still completes.
            fnGetNonTerminal("more-Field5SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Close the bracket, then an optional list tail; no dash can follow an ending.
            fnGetNonTerminal("Field5SquareBracket-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field5SquareBracket-terminator"),
                                   fnGetElement ("more-Field5SquareBracket-ending").AsOptional(
                                       () => GrammarParsingResult.Empty())));


            // Pass-through. Field5 is the deepest level, so there is nothing further to descend
            // into.
            fnGetNonTerminal("Field5SquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field5SquareBracket-ending-cont")));                                               // .Field5.ew], .Field5.ew]

        // Prefix down to Field4 for a Field5 end value: an optional Field3 part, then the Field4
        // value tagged end-field4, then X-Y-separator. desc-from-Field4SquareBracket-ending has
        // one production, which always contains Field3, so the prefix is either Field4 alone or
        // Field3 followed by Field4.
        fnGetNonTerminal("desc-from-Field5SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field4SquareBracket-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field4SquareBracket-default"), 
                    fnGetElement ("X-Y-separator")));    // .1.Field4.Field5.ew], Field4.Field5.ew]




            // Field5 end value tagged end-field5, then the terminator path.
            fnGetNonTerminal("Field5SquareBracket-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field5SquareBracket-default"), 
                    fnGetElement ("Field5SquareBracket-default-ending-cont")));  // .1.Field4.Field5.ew] ... or .Field5.ew], .Field5.ew]


            // Anchored restart as an alternative way to end a range at this level.
            fnGetNonTerminal("Field5SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));    // Tit 2:3,6 ext   important when a book is provided; see Requests 0000466.
            // The prefix is optional, so a Field5 end may stand alone or restate Field4, or Field3
            // and Field4.
            fnGetNonTerminal("Field5SquareBracket-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field5SquareBracket-ending").AsOptional(() => GrammarParsingResult.Empty()),
                    fnGetElement ("Field5SquareBracket-ending-asc"))
                );          // .1.Field4.Field5.ew], Field4.Field5.ew]

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation for this family; omitted in Identification mode.
                fnGetNonTerminal("more-Field5SquareBracket").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),              // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field5SquareBracket").Transform(GrammarParsingResult.AsNext)));
            }

            // After a dash, any anchored or Field4/Field5 ending is accepted, bracketed,
            // parenthesised or plain, matching the targets of the other Field5-level more-* rules.
            fnGetNonTerminal("more-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));                  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4SquareBracketField5SquareBracket-ending")));               // -4.Field5.ew], complete range

            fnGetNonTerminal("more-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4ParensField5Parens-ending")));                   // -4.Field5.ew), complete range

            fnGetNonTerminal("more-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5SquareBracket-ending")));               // -.Field5.ew]  complete range

            fnGetNonTerminal("more-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5Parens-ending")));                   // -.Field5.ew)  complete range

            fnGetNonTerminal("more-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4Field5-ending")));                       // .Field5.ew incomplete range

            fnGetNonTerminal("more-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5-ending")));               // -.Field5  incomplete range


            // Start side of a Field5 bracketed item: the bracket closes before any continuation.
            fnGetNonTerminal("Field5SquareBracket-cont").AddProduction
            (
                CreateProduction
                (
                    fnGetElement ("Field5SquareBracket-terminator"),
                    fnGetElement ("more-Field5SquareBracket")
                        .AsOptional(() => GrammarParsingResult.Empty())
                )
            );

            // Single pass-through to the cont rule above.
            fnGetNonTerminal("Field5SquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field5SquareBracket-cont")));                                                    // .Field5.ew], .Field5.ew]-

        // Start-side prefix: an optional Field3 value and separator, then the Field4 value tagged
        // start-field4 and X-Y-separator.
        fnGetNonTerminal("desc-from-Field5SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field4SquareBracket").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field4SquareBracket-default"), 
                    fnGetElement ("X-Y-separator")));    // .1.Field4.Field5.ew], Field4.Field5.ew]


            // Field5 start value tagged start-field5, then the terminator path.
            fnGetNonTerminal("Field5SquareBracket-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field5SquareBracket-default"), fnGetElement ("Field5SquareBracket-default-cont")));  // .1.Field4.Field5.ew], Field4.Field5.ew ... or .4.Field5.ew], Field4.Field5.ew

            // Entry for this family, reached from parse-level5 and from next-Field5SquareBracket.
            fnGetNonTerminal("Field5SquareBracket-range").AddProduction(
                CreateProduction(fnGetElement ("desc-from-Field5SquareBracket").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("Field5SquareBracket-asc")));   // .2.1.Field4.Field5.ew], 1.Field4.Field5.ew ... : or .4.Field5.ew], Field4.Field5.ew
            #endregion

            #region Field4SquareBracket
            // Next list item for the Field4 square-bracket family: an anchor or another Field4
            // square-bracket range.
            fnGetNonTerminal("next-Field4SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field4SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("Field4SquareBracket-range")));

            // Terminator for the Field4 square-bracket family; same closing-bracket shape.
            fnGetNonTerminal("Field4SquareBracket-terminator").AddProduction(
                CreateProduction (fnGetElement ("right-square-bracket").Transform(GrammarParsingResult.AsField("terminator"))));

            if (parseType != ParseType.Identification)
            {
                // List continuation after a Field4 bracketed ending, absent in Identification
                // mode.
                fnGetNonTerminal("more-Field4SquareBracket-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),                  // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field4SquareBracket")
                                                   .Transform(GrammarParsingResult.AsNext)));
            }
            // Empty fallback, so a Field4 bracketed ending may be the last thing in the input.
            fnGetNonTerminal("more-Field4SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Close, then an optional list tail; no dash after an ending.
            fnGetNonTerminal("Field4SquareBracket-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4SquareBracket-terminator"),
                                   fnGetElement ("more-Field4SquareBracket-ending").AsOptional(
                                       () => GrammarParsingResult.Empty())));


            // First choice: close the bracket directly after the Field4 value.
            fnGetNonTerminal("Field4SquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4SquareBracket-ending-cont")));                                           //   1:6], 1:6]

            // Second choice: pass X-Y-separator and descend into Field5 through
            // Field5SquareBracket-ending-asc, which carries its own terminator. The bracket
            // therefore closes after the deepest field given.
            fnGetNonTerminal("Field4SquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field5SquareBracket-ending-asc")));   // .1.Field4.Field5.ew], Field4.Field5.ew]




        // This rule has one production: the Field3 end value and a separator. The second
        // Field4SquareBracket-ending alternative uses it without AsOptional, so that alternative
        // always has a Field3 prefix.
        fnGetNonTerminal("desc-from-Field4SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Field3SquareBracket-default"), fnGetElement ("X-Y-separator")));       // 2d.Field3], Field4.Field5.ew], ew]

            // Field4 end value, then either the close or a descent into Field5.
            fnGetNonTerminal("Field4SquareBracket-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field4SquareBracket-default"), 
                    fnGetElement ("Field4SquareBracket-default-ending-cont")));       // 1.Field4.Field5.ew], Field4.Field5.ew]

            // Anchored restart for a range ending at this level.
            fnGetNonTerminal("Field4SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));  // Tit 2:6 ext   important when a book is provided; see Requests 0000466.




        // Field4 end value closed at once, with no Field3 prefix and no descent to Field5.
        // Together with the next alternative, this means a Field4 end can continue into Field5
        // only after a Field3 prefix.
        fnGetNonTerminal("Field4SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Field4SquareBracket-default"),             // should not be able to go to 2d.Field3], 4.Field5]... has to be 2d.Field3], 4.Field5.ew].
                                   fnGetElement ("Field4SquareBracket-terminator"),
                                   fnGetElement ("more-Field4SquareBracket-ending").AsOptional(() => GrammarParsingResult.Empty())));
        // Required Field3 prefix followed by the Field4 chain that may descend into Field5.
        fnGetNonTerminal("Field4SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field4SquareBracket-ending"),
                                   fnGetElement ("Field4SquareBracket-ending-asc")));      // 1.Field4.Field5.ew], Field4.Field5.ew]




            //////////////////////////////////////

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation for the Field4 square-bracket family; not added in
                // Identification mode.
                fnGetNonTerminal("more-Field4SquareBracket").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field4SquareBracket").Transform(GrammarParsingResult.AsNext)));
            }

            // After a dash, this family accepts an anchor or a Field4-level end in square
            // brackets, in parentheses or plain. Field5-level ends are not listed here.
            fnGetNonTerminal("more-Field4SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field4SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4SquareBracket-ending")));   // -4:2], complete range

            fnGetNonTerminal("more-Field4SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4Parens-ending")));       // -4:2), complete range

            fnGetNonTerminal("more-Field4SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4-ending")));       // -4:2  incomplete range




            // The bracket must close before any range or list continuation.
            fnGetNonTerminal("Field4SquareBracket-cont").AddProduction
            (
                CreateProduction(fnGetElement ("Field4SquareBracket-terminator"), 
                    fnGetElement ("more-Field4SquareBracket").AsOptional(
                        () => GrammarParsingResult.Empty())));



            // Start side mirrors the end side: either close at Field4 here, or descend to Field5
            // in the next alternative.
            fnGetNonTerminal("Field4SquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4SquareBracket-cont")));       //  1:6], 1:6]-

            // Descent into Field5 through X-Y-separator; the Field5 chain closes the bracket
            // itself.
            fnGetNonTerminal("Field4SquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field5SquareBracket-asc")));    // .4.Field5.ew], Field4.Field5.ew


            // Field3 start value and separator, used as the required prefix of the second range
            // alternative.
            fnGetNonTerminal("desc-from-Field4SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("start-Field3SquareBracket-default"), fnGetElement ("X-Y-separator")));       // 2d.Field3], Field4.Field5.ew], ew]

            // Field4 start value, then either close or descend.
            fnGetNonTerminal("Field4SquareBracket-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field4SquareBracket-default"), 
                    fnGetElement ("Field4SquareBracket-default-cont")));       // 1.Field4.Field5.ew], Field4.Field5.ew ... or 4.Field5.ew], Field4.Field5.ew

            // Prefix-free Field4 start that closes at once and may be followed by a range or list.
            // It cannot descend to Field5.
            fnGetNonTerminal("Field4SquareBracket-range").AddProduction(
                CreateProduction (fnGetElement ("start-Field4SquareBracket-default"), 
                    fnGetElement ("Field4SquareBracket-terminator"), 
                    fnGetElement ("more-Field4SquareBracket").AsOptional(() => GrammarParsingResult.Empty())));        // 1.1.Field4], 1.Field4]

            // Required Field3 prefix, then Field4-asc, which may descend to Field5. Both this and
            // the alternative above are reachable from parse-level4 and from
            // next-Field4SquareBracket.
            fnGetNonTerminal("Field4SquareBracket-range").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field4SquareBracket"), fnGetElement ("Field4SquareBracket-asc")));            // 2d.1.Field4.Field5.ew], 1.Field4.Field5.ew ... : or 4.Field5.ew], Field4.Field5.ew
            #endregion

            #region Field3SquareBracket            

            // Next list item for the Field3 square-bracket family: an anchor or another Field3
            // square-bracket range.
            fnGetNonTerminal("next-Field3SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));                                                      // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field3SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("Field3SquareBracket-range")));




            // Terminator for the Field3 square-bracket family.
            fnGetNonTerminal("Field3SquareBracket-terminator").AddProduction(
                CreateProduction (fnGetElement ("right-square-bracket").Transform(GrammarParsingResult.AsField("terminator"))));

            // List continuation after a Field3 bracketed ending exists only outside Identification
            // mode.
            if (parseType != ParseType.Identification)
            {
                fnGetNonTerminal("more-Field3SquareBracket-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field3SquareBracket").Transform(GrammarParsingResult.AsNext)));
            }
            // Empty fallback so the ending may be final.
            fnGetNonTerminal("more-Field3SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Close, then an optional list tail.
            fnGetNonTerminal("Field3SquareBracket-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field3SquareBracket-terminator"),
                                   fnGetElement ("more-Field3SquareBracket-ending").AsOptional(
                                       () => GrammarParsingResult.Empty())));

            // Three ways on from a Field3 end value: close here, or go through X-Y-separator into
            // the combined Field4-Field5 ending or into the Field4 ending.
            fnGetNonTerminal("Field3SquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field3SquareBracket-ending-cont")));                               //   1], 1]

            // Descent into the combined Field4-Field5 bracketed ending. That chain ends with its
            // own terminator, so the bracket closes only once.
            fnGetNonTerminal("Field3SquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4SquareBracketField5SquareBracket-ending-asc")));   // .2:2.1.Field4.Field5.ew], 1.Field4.Field5.ew]

            // Descent into the Field4 bracketed ending, which may in turn descend into Field5.
            fnGetNonTerminal("Field3SquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4SquareBracket-ending-asc")));   // .2:1.Field4.Field5.ew], Field4.Field5.ew]




            // Field3 end value tagged end-field3, then the continuation choices above.
            fnGetNonTerminal("Field3SquareBracket-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field3SquareBracket-default"), 
                    fnGetElement ("Field3SquareBracket-default-ending-cont")));                 // 6], Field4.Field5.ew]


            // This is the only alternative. Unlike the Field4 and Field5 bracket families, Field3
            // square-bracket endings offer no anchored restart and no prefix; inside a bracket,
            // Field3 is the top level.
            fnGetNonTerminal("Field3SquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("Field3SquareBracket-ending-asc")));                         // 2d.6], 1.Field4.Field5.ew], Field4.Field5.ew]



            // Start-side list continuation; omitted in Identification mode.
            if (parseType != ParseType.Identification)
            {
                fnGetNonTerminal("more-Field3SquareBracket").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field3SquareBracket").Transform(GrammarParsingResult.AsNext)));
            }

            // A Field3 bracketed start may range to an anchor, a Field3 end of either bracket
            // kind, or a plain Field3 end. Field4- and Field5-level endings are not offered.
            fnGetNonTerminal("more-Field3SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));                  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field3SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field3SquareBracket-ending")));               // -4.Field5.ew], complete range

            fnGetNonTerminal("more-Field3SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field3Parens-ending")));                   // -4.Field5.ew), complete range

            fnGetNonTerminal("more-Field3SquareBracket").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field3-ending")));                       // -.Field5.ew incomplete range

            // The bracket closes before any range or list continuation.
            fnGetNonTerminal("Field3SquareBracket-cont").AddProduction
            (
                CreateProduction
                (
                    fnGetElement ("Field3SquareBracket-terminator"),
                    fnGetElement ("more-Field3SquareBracket")
                        .AsOptional(() => GrammarParsingResult.Empty())
                )
            );

            // Close directly after Field3.
            fnGetNonTerminal("Field3SquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field3SquareBracket-cont")));       //  1:6], 1:6]

            // Descend through X-Y-separator into the combined Field4-Field5 start chain.
            fnGetNonTerminal("Field3SquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4SquareBracketField5SquareBracket-asc")));    // .4.Field5.ew], Field4.Field5.ew

            // Descend into the Field4 start chain, which may itself reach Field5.
            fnGetNonTerminal("Field3SquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4SquareBracket-asc")));     // .1.Field4.Field5.ew], Field4.Field5.ew


            // Field3 start value, then one of the three continuations.
            fnGetNonTerminal("Field3SquareBracket-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field3SquareBracket-default"), 
                    fnGetElement ("Field3SquareBracket-default-cont")));       // 1.1.Field4.Field5.ew], 1.Field4.Field5.ew ... or 4.Field5.ew], Field4.Field5.ew

            // Single alternative with no prefix, reached from parse-level3 and from
            // next-Field3SquareBracket.
            fnGetNonTerminal("Field3SquareBracket-range").AddProduction(
                CreateProduction (fnGetElement ("Field3SquareBracket-asc")));                                            // 1.1.Field4.Field5.ew], 1.Field4.Field5.ew ... : or 4.Field5.ew], Field4.Field5.ew
            #endregion

            #region LeftSquareBracket
            // Inside the opening bracket the content may start at Field4-Field5, Field4 or Field3.
            // Each of those chains ends with the right-square-bracket terminator, so the whole
            // bracket closes there.
            fnGetNonTerminal("LeftSquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field4SquareBracketField5SquareBracket-ending-asc")));   // [.1.Field4.Field5.ew], 1.Field4.Field5.ew]

            // Field4 start inside the bracket after optional whitespace.
            fnGetNonTerminal("LeftSquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field4SquareBracket-ending-asc")));       // [.1.Field4.Field5.ew], Field4.Field5.ew]

            // Field3 start inside the bracket after optional whitespace.
            fnGetNonTerminal("LeftSquareBracket-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field3SquareBracket-ending-asc")));      // [.1.Field4.Field5.ew], Field4.Field5.ew]

        // Prefix outside the bracket: Field2, optionally preceded by a Section value through
        // desc-from-Field2-ending, and then XWord-Y-separator, which can be empty.
        fnGetNonTerminal("desc-from-LeftSquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2-ending").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("end-Field2-default"), fnGetElement ("XWord-Y-separator")));   // 23.2b.[23:1.Field4.Field5.ew]
            // Alternatively Section alone before the bracket.
            fnGetNonTerminal("desc-from-LeftSquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Section-default"), 
                    fnGetElement ("XWord-Y-separator")));   // [.1.Field4.Field5.ew]

        // Opening bracket, then the bracketed end chain.
        fnGetNonTerminal("LeftSquareBracket-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("LeftSquareBracket-default"), fnGetElement ("LeftSquareBracket-default-ending-cont")));           // [1.Field4.Field5.ew], 1.Field4.Field5.ew]... or [Field4.Field5.ew], Field4.Field5.ew

        // Reached through internal-anchored-ending and therefore from anchored-ending.
        // Field2-default-ending-cont and Section-default-ending-cont use
        // LeftSquareBracket-ending-asc directly.
        fnGetNonTerminal("LeftSquareBracket-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-LeftSquareBracket-ending").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("LeftSquareBracket-ending-asc")));             // 23.2b.[23:1.Field4.Field5.ew], 1.Field4.Field5.ew
            



            // Start-side counterpart of the bracketed content choices: Field4-Field5, Field4 or
            // Field3.
            fnGetNonTerminal("LeftSquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field4SquareBracketField5SquareBracket-asc")));    // [.4.Field5.ew], Field4.Field5.ew

            fnGetNonTerminal("LeftSquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field4SquareBracket-asc")));     // [.1.Field4.Field5.ew], Field4.Field5.ew


            fnGetNonTerminal("LeftSquareBracket-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field3SquareBracket-asc")));       // ;1.Field3], 1.Field4.Field5.ew], Field4.Field5.ew]


        // Start-side outside prefix: Field2, optionally preceded by Section, then
        // XWord-Y-separator.
        fnGetNonTerminal("desc-from-LeftSquareBracket").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("start-Field2-default"), fnGetElement ("XWord-Y-separator")));     // 23.2b.[23:1.Field4.Field5.ew]
            // Or Section alone before the bracket.
            fnGetNonTerminal("desc-from-LeftSquareBracket").AddProduction(
                CreateProduction (fnGetElement ("start-Section-default"), 
                    fnGetElement ("XWord-Y-separator")));     // [.1.Field4.Field5.ew]

            // Opening bracket, then one of the three start chains.
            fnGetNonTerminal("LeftSquareBracket-asc").AddProduction(
                CreateProduction (fnGetElement ("LeftSquareBracket-default"), fnGetElement ("LeftSquareBracket-default-cont")));       // [1.Field4.Field5.ew], 1.Field4.Field5.ew

            // Reached from internal-anchored-range and from parse-level4-anchors, so levels 4 and
            // 5 accept it directly.
            fnGetNonTerminal("LeftSquareBracket-range").AddProduction(
                CreateProduction(fnGetElement ("desc-from-LeftSquareBracket").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("LeftSquareBracket-asc")));           // 23.2b.[23:1.Field4.Field5.ew], 1.Field4.Field5.ew
            #endregion
            #region LeftParen
            // Next list item for the parenthesised Field4-Field5 family: an anchor or another item
            // of the same family.
            fnGetNonTerminal("next-Field4ParensField5Parens").AddProduction(
                                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field4ParensField5Parens").AddProduction(
                CreateProduction (fnGetElement ("Field4ParensField5Parens-range")));




            // The closing parenthesis is tagged "terminator", just as the bracket is in the
            // square-bracket families.
            fnGetNonTerminal("Field4ParensField5Parens-terminator").AddProduction(
                CreateProduction (fnGetElement ("right-paren").Transform(GrammarParsingResult.AsField("terminator"))));

            if (parseType != ParseType.Identification)
            {
                // List continuation after a parenthesised Field4-Field5 ending; absent in
                // Identification mode.
                fnGetNonTerminal("more-Field4ParensField5Parens-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field4ParensField5Parens").Transform(GrammarParsingResult.AsNext)));
            }
            // Empty fallback so the ending may be final.
            fnGetNonTerminal("more-Field4ParensField5Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Close the parenthesis, then an optional list tail.
            fnGetNonTerminal("Field4ParensField5Parens-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4ParensField5Parens-terminator"),
                                   fnGetElement ("more-Field4ParensField5Parens-ending").AsOptional(
                                       () => GrammarParsingResult.Empty())));


            // Single pass-through to the close path.
            fnGetNonTerminal("Field4ParensField5Parens-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4ParensField5Parens-ending-cont")));                                      // .Field5.ew), .Field5.ew)

          // This prefix is Field3 only, tagged end-field3, unlike the Field5 parenthesis prefix,
          // which can also restate Field4.
          fnGetNonTerminal("desc-from-Field4ParensField5Parens-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("end-Field3Parens-default"), 
                    fnGetElement ("X-Y-separator")));    // .1.Field4.Field5.ew), Field4.Field5.ew)




            // End value, then the close path.
            fnGetNonTerminal("Field4ParensField5Parens-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field4ParensField5Parens-default"), 
                    fnGetElement ("Field4ParensField5Parens-default-ending-cont")));   // .1.Field4.Field5.ew) ... or .Field5.ew), .Field5.ew)


            // Anchored restart as one way to end a range at this level.
            fnGetNonTerminal("Field4ParensField5Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));    // Tit 2:3,6 ext   important when a book is provided; see Requests 0000466.
            // Optional Field3 prefix, then the parenthesised end.
            fnGetNonTerminal("Field4ParensField5Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field4ParensField5Parens-ending").AsOptional(
                    () => GrammarParsingResult.Empty()), fnGetElement ("Field4ParensField5Parens-ending-asc")));                 // .1.Field4.Field5.ew), Field4.Field5.ew)

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; not added in Identification mode.
                fnGetNonTerminal("more-Field4ParensField5Parens").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),              // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field4ParensField5Parens").Transform(GrammarParsingResult.AsNext)));
            }

            // Same range targets as the square-bracket Field4-Field5 family. A parenthesised start
            // can end in a bracketed, parenthesised or plain Field4/Field5 value, or in an anchor.
            fnGetNonTerminal("more-Field4ParensField5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));                  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field4ParensField5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4SquareBracketField5SquareBracket-ending")));               // -4.Field5.ew], complete range

            fnGetNonTerminal("more-Field4ParensField5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4ParensField5Parens-ending")));                   // -4.Field5.ew), complete range

            fnGetNonTerminal("more-Field4ParensField5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5SquareBracket-ending")));               // -.Field5.ew]  complete range

            fnGetNonTerminal("more-Field4ParensField5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5Parens-ending")));                   // -.Field5.ew)  complete range

            fnGetNonTerminal("more-Field4ParensField5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4Field5-ending")));                       // .Field5.ew incomplete range

            fnGetNonTerminal("more-Field4ParensField5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5-ending")));               // -.Field5  incomplete range


            // The parenthesis closes before any range or list continuation.
            fnGetNonTerminal("Field4ParensField5Parens-cont").AddProduction
            (
                CreateProduction
                (
                    fnGetElement ("Field4ParensField5Parens-terminator"),
                    fnGetElement ("more-Field4ParensField5Parens")
                        .AsOptional(() => GrammarParsingResult.Empty())
                )
            );

            // Single pass-through to the cont rule.
            fnGetNonTerminal("Field4ParensField5Parens-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4ParensField5Parens-cont")));                                                    // .Field5.ew), .Field5.ew-

        // Start-side Field3 prefix, tagged start-field3.
        fnGetNonTerminal("desc-from-Field4ParensField5Parens").AddProduction(
                CreateProduction (
                    fnGetElement ("start-Field3Parens-default"), 
                    fnGetElement ("X-Y-separator")));    // .1.Field4.Field5.ew), Field4.Field5.ew)




            // Start value, then the close path.
            fnGetNonTerminal("Field4ParensField5Parens-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field4ParensField5Parens-default"), 
                    fnGetElement ("Field4ParensField5Parens-default-cont")));  // .1.Field4.Field5.ew), Field4.Field5.ew ... or .4.Field5.ew), Field4.Field5.ew

            // Entry for this family, reached from parse-level5 and from the next-item rule; the
            // Field3 prefix is optional.
            fnGetNonTerminal("Field4ParensField5Parens-range").AddProduction(
                CreateProduction(fnGetElement ("desc-from-Field4ParensField5Parens").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("Field4ParensField5Parens-asc")));  // .2.1.Field4.Field5.ew), 1.Field4.Field5.ew ... : or .4.Field5.ew), Field4.Field5.ew
            #endregion

            #region Field5Parens
            // Next list item for the parenthesised Field5 family.
            fnGetNonTerminal("next-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("Field5Parens-range")));

            // Closing-parenthesis terminator for Field5.
            fnGetNonTerminal("Field5Parens-terminator").AddProduction(
                CreateProduction (fnGetElement ("right-paren").Transform(GrammarParsingResult.AsField("terminator"))));

            if (parseType != ParseType.Identification)
            {
                // List continuation, omitted in Identification mode.
                fnGetNonTerminal("more-Field5Parens-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field5Parens").Transform(GrammarParsingResult.AsNext)));
            }
            // Empty fallback so the ending may be final.
            fnGetNonTerminal("more-Field5Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Close, then an optional list tail.
            fnGetNonTerminal("Field5Parens-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field5Parens-terminator"),
                                   fnGetElement ("more-Field5Parens-ending").AsOptional(
                                       () => GrammarParsingResult.Empty())));
            


            // Pass-through; Field5 has nothing deeper.
            fnGetNonTerminal("Field5Parens-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field5Parens-ending-cont")));                                                       // .Field5.ew), .Field5.ew)


        // Optional Field3 part, then Field4 tagged end-field4 and X-Y-separator.
        // desc-from-Field4Parens-ending always holds a Field3 value, so the prefix is Field4 alone
        // or Field3 then Field4.
        fnGetNonTerminal("desc-from-Field5Parens-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field4Parens-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field4Parens-default"), 
                    fnGetElement ("X-Y-separator")));    // .1.Field4.Field5.ew), Field4.Field5.ew)




            // Field5 end value, then the close path.
            fnGetNonTerminal("Field5Parens-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field5Parens-default"), 
                    fnGetElement ("Field5Parens-default-ending-cont")));  // .1.Field4.Field5.ew) ... or .Field5.ew), .Field5.ew)

            // Anchored restart for a range ending here.
            fnGetNonTerminal("Field5Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));    // Tit 2:3,6 ext   important when a book is provided; see Requests 0000466.
            // Optional prefix, then the Field5 end chain.
            fnGetNonTerminal("Field5Parens-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field5Parens-ending").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("Field5Parens-ending-asc")));                 // .1.Field4.Field5.ew), Field4.Field5.ew)

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation for parenthesised Field5.
                fnGetNonTerminal("more-Field5Parens").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),              // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field5Parens").Transform(GrammarParsingResult.AsNext)));
            }

            // After a dash, the same seven Field5-level targets as the other Field5 families.
            fnGetNonTerminal("more-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));                  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4SquareBracketField5SquareBracket-ending")));               // -4.Field5.ew], complete range

            fnGetNonTerminal("more-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4ParensField5Parens-ending")));                   // -4.Field5.ew), complete range

            fnGetNonTerminal("more-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5SquareBracket-ending")));               // -.Field5.ew]  complete range

            fnGetNonTerminal("more-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5Parens-ending")));                   // -.Field5.ew)  complete range

            fnGetNonTerminal("more-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4Field5-ending")));                       // .Field5.ew incomplete range

            fnGetNonTerminal("more-Field5Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5-ending")));               // -.Field5  incomplete range


            // Close before any continuation.
            fnGetNonTerminal("Field5Parens-cont").AddProduction
            (
                CreateProduction(fnGetElement ("Field5Parens-terminator"), 
                    fnGetElement ("more-Field5Parens").AsOptional(
                        () => GrammarParsingResult.Empty())));

            // Pass-through to the cont rule.
            fnGetNonTerminal("Field5Parens-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field5Parens-cont")));                                                    // .Field5.ew), .Field5.ew-

            // Start-side prefix: optional Field3 part, then Field4 tagged start-field4 and a
            // separator.
            fnGetNonTerminal("desc-from-Field5Parens").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field4Parens").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field4Parens-default"), 
                    fnGetElement ("X-Y-separator")));    // .1.Field4.Field5.ew), Field4.Field5.ew)




            // Field5 start value, then the close path.
            fnGetNonTerminal("Field5Parens-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field5Parens-default"), 
                    fnGetElement ("Field5Parens-default-cont")));  // .1.Field4.Field5.ew), Field4.Field5.ew ... or .4.Field5.ew), Field4.Field5.ew

            // Entry for this family, reached from parse-level5 and next-Field5Parens.
            fnGetNonTerminal("Field5Parens-range").AddProduction(
                CreateProduction(
                        fnGetElement ("desc-from-Field5Parens").AsOptional(() => GrammarParsingResult.Empty()), 
                        fnGetElement ("Field5Parens-asc")));  // .2.1.Field4.Field5.ew), 1.Field4.Field5.ew ... : or .4.Field5.ew), Field4.Field5.ew
            #endregion

            #region Field4Parens
            // Next list item for the parenthesised Field4 family.
            fnGetNonTerminal("next-Field4Parens").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field4Parens").AddProduction(
                CreateProduction (fnGetElement ("Field4Parens-range")));




            // Closing-parenthesis terminator for Field4.
            fnGetNonTerminal("Field4Parens-terminator").AddProduction(
                CreateProduction (fnGetElement ("right-paren").Transform(GrammarParsingResult.AsField("terminator"))));

            if (parseType != ParseType.Identification)
            {
                // List continuation, absent in Identification mode.
                fnGetNonTerminal("more-Field4Parens-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field4Parens").Transform(GrammarParsingResult.AsNext)));
            }
            // Empty fallback for a final ending.
            fnGetNonTerminal("more-Field4Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Close, then an optional list tail.
            fnGetNonTerminal("Field4Parens-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4Parens-terminator"),
                                   fnGetElement ("more-Field4Parens-ending").AsOptional(
                                       () => GrammarParsingResult.Empty())));



            // Either close at Field4 here, or descend to Field5 in the next alternative.
            fnGetNonTerminal("Field4Parens-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4Parens-ending-cont")));                                             //  2:1), 1:6)

            // Descent into the parenthesised Field5 end chain, which closes the parenthesis
            // itself.
            fnGetNonTerminal("Field4Parens-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field5Parens-ending-asc")));   // .1.Field4.Field5.ew), Field4.Field5.ew)




       // Single production: the Field3 end value and a separator. The third Field4Parens-ending
       // alternative requires it.
       fnGetNonTerminal("desc-from-Field4Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Field3Parens-default"), 
                    fnGetElement ("X-Y-separator")));    // 2d.Field3), Field4.Field5.ew), Field4.Field5.ew)
       

        // Field4 end value, then close or descend.
        fnGetNonTerminal("Field4Parens-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field4Parens-default"), 
                    fnGetElement ("Field4Parens-default-ending-cont")));    // 1.Field4.Field5.ew), Field4.Field5.ew)

            // Anchored restart for a range ending here.
            fnGetNonTerminal("Field4Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));    // Tit 2:6 ext   important when a book is provided; see Requests 0000466.
            // Field4 end closed at once, with no prefix and no descent to Field5.
            fnGetNonTerminal("Field4Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Field4Parens-default"), 
                    fnGetElement ("Field4Parens-terminator"),
                    fnGetElement ("more-Field4Parens-ending").AsOptional(() => GrammarParsingResult.Empty())));      // 2d.Field3), 4.Field5.ew), should be 2d.Field3), 4.Field5.ew)





            // Required Field3 prefix, then the chain that may descend to Field5; this matches the
            // square-bracket Field4 ending.
            fnGetNonTerminal("Field4Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field4Parens-ending"), 
                    fnGetElement ("Field4Parens-ending-asc")));      // 2d.Field3), 1.Field4.Field5.ew)

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; omitted in Identification mode.
                fnGetNonTerminal("more-Field4Parens").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                    fnGetElement ("next-Field4Parens").Transform(GrammarParsingResult.AsNext)));
            }

            // Range targets for a parenthesised Field4 start: an anchor, or a Field4 end in square
            // brackets, in parentheses or plain.
            fnGetNonTerminal("more-Field4Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("anchored-ending")));  // -5:2 or can be a part of the range

            // Bracketed Field4 end after a parenthesised start: the bracket kinds on the two sides
            // of a range are independent.
            fnGetNonTerminal("more-Field4Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("Field4SquareBracket-ending")));   // -4:2], complete range

            fnGetNonTerminal("more-Field4Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("Field4Parens-ending")));       // -4:2), complete range

            fnGetNonTerminal("more-Field4Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4-ending")));       // -4:2  incomplete range




            // Close before any continuation.
            fnGetNonTerminal("Field4Parens-cont").AddProduction
            (
                CreateProduction (fnGetElement ("Field4Parens-terminator"), 
                    fnGetElement ("more-Field4Parens").AsOptional(() => GrammarParsingResult.Empty())));


            // Close at Field4.
            fnGetNonTerminal("Field4Parens-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4Parens-cont")));                          //  1:6), 1:6)-

            // Or descend to Field5, whose chain carries the close.
            fnGetNonTerminal("Field4Parens-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field5Parens-asc")));    // .4.Field5.ew), Field4.Field5.ew




            // Field3 start value and separator, required by the second range alternative.
            fnGetNonTerminal("desc-from-Field4Parens").AddProduction(
                CreateProduction (fnGetElement ("start-Field3Parens-default"), 
                    fnGetElement ("X-Y-separator")));    // 2d.Field3), Field4.Field5.ew), 1.Field4.Field5.ew)




            // Field4 start value, then close or descend.
            fnGetNonTerminal("Field4Parens-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field4Parens-default"), 
                    fnGetElement ("Field4Parens-default-cont")));  // .1.Field4.Field5.ew), Field4.Field5.ew ... or .4.Field5.ew), Field4.Field5.ew

            // Prefix-free Field4 start that closes at once and cannot descend.
            fnGetNonTerminal("Field4Parens-range").AddProduction(
                CreateProduction (fnGetElement ("start-Field4Parens-default"), 
                    fnGetElement ("Field4Parens-terminator"), 
                    fnGetElement ("more-Field4Parens").AsOptional(() => GrammarParsingResult.Empty())));        // 1.1.Field4), 1.Field4) - as long as next terminator is not ew.


            // Required Field3 prefix, then the chain that may reach Field5.
            fnGetNonTerminal("Field4Parens-range").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field4Parens"), fnGetElement ("Field4Parens-asc")));        // 2d.1.Field4.Field5.ew), 1.Field4.Field5.ew ... : or .4.Field5.ew), Field4.Field5.ew
            #endregion

            #region Field3Parens


            // Next list item for the parenthesised Field3 family.
            fnGetNonTerminal("next-Field3Parens").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field3Parens").AddProduction(
                CreateProduction (fnGetElement ("Field3Parens-range")));




            // Closing-parenthesis terminator for Field3.
            fnGetNonTerminal("Field3Parens-terminator").AddProduction(
                CreateProduction (fnGetElement ("right-paren").Transform(GrammarParsingResult.AsField("terminator"))));

            if (parseType != ParseType.Identification)
            {
                // List continuation, absent in Identification mode.
                fnGetNonTerminal("more-Field3Parens-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field3Parens").Transform(GrammarParsingResult.AsNext)));
            }
            // Empty fallback for a final ending.
            fnGetNonTerminal("more-Field3Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Close, then an optional list tail.
            fnGetNonTerminal("Field3Parens-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field3Parens-terminator"),
                                   fnGetElement ("more-Field3Parens-ending").AsOptional(
                                       () => GrammarParsingResult.Empty())));



            // Close right after Field3.
            fnGetNonTerminal("Field3Parens-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field3Parens-ending-cont")));                          //   1), 1)

            // Descend into the parenthesised Field4-Field5 end chain, which carries the close.
            fnGetNonTerminal("Field3Parens-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4ParensField5Parens-ending-asc")));   // .1.Field4.Field5.ew), Field4.Field5.ew)

            // Or descend into the parenthesised Field4 end chain.
            fnGetNonTerminal("Field3Parens-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4Parens-ending-asc")));   // .1.Field4.Field5.ew), Field4.Field5.ew)




            // Field3 end value, then one of the three continuations.
            fnGetNonTerminal("Field3Parens-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field3Parens-default"), 
                    fnGetElement ("Field3Parens-default-ending-cont")));               // 6), Field4.Field5.ew)


            // Single alternative, as for the square-bracket Field3 family: no anchored restart and
            // no prefix.
            fnGetNonTerminal("Field3Parens-ending").AddProduction(
                CreateProduction (fnGetElement ("Field3Parens-ending-asc")));                    // 2d.6), 1.Field4.Field5.ew), Field4.Field5.ew)



            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; omitted in Identification mode.
                fnGetNonTerminal("more-Field3Parens").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),              // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field3Parens").Transform(GrammarParsingResult.AsNext)));
            }

            // Range targets for a parenthesised Field3 start: an anchor, or a Field3 end of either
            // bracket kind or plain.
            fnGetNonTerminal("more-Field3Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));                  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field3Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field3SquareBracket-ending")));               // -4.Field5.ew], complete range

            fnGetNonTerminal("more-Field3Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field3Parens-ending")));                   // -4.Field5.ew), complete range

            fnGetNonTerminal("more-Field3Parens").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field3-ending")));                       // -.Field5.ew incomplete range

            // Close before any continuation.
            fnGetNonTerminal("Field3Parens-cont").AddProduction
            (
                CreateProduction
                (
                    fnGetElement ("Field3Parens-terminator"),
                    fnGetElement ("more-Field3Parens")
                        .AsOptional(() => GrammarParsingResult.Empty())
                )
            );

            // Close at Field3.
            fnGetNonTerminal("Field3Parens-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field3Parens-cont")));                          // 1:6), 1:6)-

            // Descend into the parenthesised Field4-Field5 start chain.
            fnGetNonTerminal("Field3Parens-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4ParensField5Parens-asc")));    // .4.Field5.ew), Field4.Field5.ew

            // Descend into the parenthesised Field4 start chain.
            fnGetNonTerminal("Field3Parens-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4Parens-asc")));     // .1.Field4.Field5.ew), Field4.Field5.ew




            // Field3 start value, then one of the continuations.
            fnGetNonTerminal("Field3Parens-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field3Parens-default"), fnGetElement ("Field3Parens-default-cont")));           // 1.Field4.Field5.ew), Field4.Field5.ew ... or 4.Field5.ew), Field4.Field5.ew

            // Entry reached from parse-level3 and next-Field3Parens.
            fnGetNonTerminal("Field3Parens-range").AddProduction(
                CreateProduction (fnGetElement ("Field3Parens-asc")));   // 1.1.Field4.Field5.ew), Field4.Field5.ew ... or 4.Field5.ew), Field4.Field5.ew
            #endregion

            #region LeftParen continued

            // Inside the opening parenthesis, content may start at Field4-Field5, Field4 or
            // Field3. Each chain ends with the right-paren terminator.
            fnGetNonTerminal("LeftParen-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field4ParensField5Parens-ending-asc")));   // (.1.Field4.Field5.ew), Field4.Field5.ew)
            // Field4 end chain inside the parenthesis.
            fnGetNonTerminal("LeftParen-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field4Parens-ending-asc")));   // (.1.Field4.Field5.ew), Field4.Field5.ew)




            // Field3 end chain inside the parenthesis.
            fnGetNonTerminal("LeftParen-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field3Parens-ending-asc")));   // (.1.Field4.Field5.ew), Field4.Field5.ew)


        // Outside prefix: Field2, optionally preceded by Section, then XWord-Y-separator.
        fnGetNonTerminal("desc-from-LeftParen-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field2-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field2-default"), 
                    fnGetElement ("XWord-Y-separator")));   // 23.2b.(23:1.Field4.Field5.ew)
        // Or Section alone before the parenthesis.
        fnGetNonTerminal("desc-from-LeftParen-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Section-default"), 
                    fnGetElement ("XWord-Y-separator")));   // (.1.Field4.Field5.ew)
 
// Opening parenthesis, then one of the end chains.
fnGetNonTerminal("LeftParen-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("LeftParen-default"), 
                    fnGetElement ("LeftParen-default-ending-cont")));                                  // (1.Field4.Field5.ew), Field4.Field5.ew ... or 4.Field5.ew, Field4.Field5.ew



// Reached through internal-anchored-ending. Field2 and Section ending continuations also use
// LeftParen-ending-asc directly.
fnGetNonTerminal("LeftParen-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-LeftParen-ending").AsOptional(() => GrammarParsingResult.Empty()), fnGetElement ("LeftParen-ending-asc")));                  // 23.2b.(23:1.Field4.Field5.ew), Field4.Field5.ew



            // Start-side content choices inside the parenthesis.
            fnGetNonTerminal("LeftParen-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field4ParensField5Parens-asc")));    // (.4.Field5.ew), Field4.Field5.ew




            // Field4 start chain inside the parenthesis.
            fnGetNonTerminal("LeftParen-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field4Parens-asc")));     // (.1.Field4.Field5.ew), Field4.Field5.ew


            // Field3 start chain inside the parenthesis.
            fnGetNonTerminal("LeftParen-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("Field3Parens-asc")));       // ;1.Field3), 1.Field4.Field5.ew), Field4.Field5.ew)


        // Start-side outside prefix: Field2, optionally preceded by Section.
        fnGetNonTerminal("desc-from-LeftParen").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field2").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field2-default"), 
                    fnGetElement ("XWord-Y-separator")));     // 23.2b.(23:1.Field4.Field5.ew)
        // Or Section alone.
        fnGetNonTerminal("desc-from-LeftParen").AddProduction(
                CreateProduction (fnGetElement ("start-Section-default"), 
                    fnGetElement ("XWord-Y-separator")));     // (.1.Field4.Field5.ew)




            // Opening parenthesis, then one of the start chains.
            fnGetNonTerminal("LeftParen-asc").AddProduction(
                CreateProduction (
                    fnGetElement ("LeftParen-default"), 
                    fnGetElement ("LeftParen-default-cont")));                       // (1.Field4.Field5.ew), Field4.Field5.ew




            // Reached from internal-anchored-range and parse-level4-anchors.
            fnGetNonTerminal("LeftParen-range").AddProduction(
                CreateProduction (fnGetElement ("desc-from-LeftParen").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("LeftParen-asc")));           // 23.2b.(23:1.Field4.Field5.ew), 1.Field4.Field5.ew
            #endregion

            #region detection and other levels
            // Plain combined Field4-Field5 family. There is no terminator, so the -cont and
            // -ending-cont rules hold only the optional continuation.
            fnGetNonTerminal("next-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("Field4Field5-range")));




            // List continuation for plain Field4-Field5 endings, skipped in Identification mode.
            if (parseType != ParseType.Identification)
            {
                // The next item goes through AsNext, as in the bracketed families.
                fnGetNonTerminal("more-Field4Field5-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field4Field5").Transform(GrammarParsingResult.AsNext)));
            }
            // Empty fallback, so a plain ending may be the last thing in the input.
            fnGetNonTerminal("more-Field4Field5-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // With no closing token, the ending continuation is just the optional list or
            // undefined tail.
            fnGetNonTerminal("Field4Field5-ending-cont").AddProduction(
                    CreateProduction (fnGetElement ("more-Field4Field5-ending").AsOptional(() => GrammarParsingResult.Empty())));                                                       // :6 surprise

            // Single pass-through.
            fnGetNonTerminal("Field4Field5-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4Field5-ending-cont")));                                                       // .6


            // Three prefixes for a plain Field4-Field5 end: Field3 with its own optional prefix,
            // Field2 with an optional Section, or Section alone. Each is followed by
            // X-Y-separator.
            fnGetNonTerminal("desc-from-Field4Field5-ending").AddProduction(
                            CreateProduction (
                                fnGetElement ("desc-from-Field3-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                                fnGetElement ("end-Field3-default"), 
                                fnGetElement ("X-Y-separator")));   // 21.3b.6    - 23.2b.:1.Field4.Field5.ew     23.2b.6 for 2 digit chapters


            // Field2 prefix, optionally preceded by Section joined with nothing-separator.
            fnGetNonTerminal("desc-from-Field4Field5-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field2-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field2-default"), 
                    fnGetElement ("X-Y-separator")));   // 21.3b.:1.Field4.Field5.ew     23.2b.6

            // Section-only prefix.
            fnGetNonTerminal("desc-from-Field4Field5-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Section-default"), 
                    fnGetElement ("X-Y-separator")));    // .1.Field4.Field5.ew



            // End value, then the optional tail.
            fnGetNonTerminal("Field4Field5-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field4Field5-default"), 
                    fnGetElement ("Field4Field5-default-ending-cont")));            // 1:6


            // Anchored restart for a range ending here.
            fnGetNonTerminal("Field4Field5-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));  // Tit 2:3,6 ext   important when a book is provided; see Requests 0000466.
            // Optional prefix, then the end value.
            fnGetNonTerminal("Field4Field5-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field4Field5-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("Field4Field5-ending-asc")));                  // 21.3b.1:6      23.3b.:1.Field4.Field5.ew

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; omitted in Identification mode.
                fnGetNonTerminal("more-Field4Field5").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),              // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field4Field5").Transform(GrammarParsingResult.AsNext)));
            }

            // After a dash, the same Field4/Field5 targets as the bracketed families, plus
            // anchors.
            fnGetNonTerminal("more-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));                  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4SquareBracketField5SquareBracket-ending")));               // -4.Field5.ew], complete range

            fnGetNonTerminal("more-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4ParensField5Parens-ending")));                   // -4.Field5.ew), complete range

            fnGetNonTerminal("more-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5SquareBracket-ending")));               // -.Field5.ew]  complete range

            fnGetNonTerminal("more-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5Parens-ending")));                   // -.Field5.ew)  complete range

            fnGetNonTerminal("more-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4Field5-ending")));                       // .Field5.ew incomplete range

            fnGetNonTerminal("more-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5-ending")));               // -.Field5  incomplete range


            // No terminator, so the start side is only an optional range or list continuation.
            fnGetNonTerminal("Field4Field5-cont").AddProduction(
                CreateProduction(
                    fnGetElement ("more-Field4Field5").AsOptional(() => GrammarParsingResult.Empty())));

            // Single pass-through.
            fnGetNonTerminal("Field4Field5-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4Field5-cont")));                                                    // .Field5.ew), .Field5.ew-

            // Start-side prefixes mirror the ending side: Field3 with an optional prefix of its
            // own, Field2 with an optional Section, or Section alone.
            fnGetNonTerminal("desc-from-Field4Field5").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field3").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field3-default"), 
                    fnGetElement ("X-Y-separator")));    // .4.Field5.ew), 1.Field4.Field5.ew  23.2b.1:1.4.Field5.ew

            // Field2 prefix with an optional leading Section.
            fnGetNonTerminal("desc-from-Field4Field5").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field2").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field2-default"), 
                    fnGetElement ("X-Y-separator")));    //  23.2b.1:1.4.Field5.ew


            // Section-only prefix.
            fnGetNonTerminal("desc-from-Field4Field5").AddProduction(
                CreateProduction (fnGetElement ("start-Section-default"), 
                    fnGetElement ("X-Y-separator")));    // .4.Field5.ew), Field4.Field5.ew




            // Start value, then the optional continuation.
            fnGetNonTerminal("Field4Field5-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field4Field5-default"), 
                    fnGetElement ("Field4Field5-default-cont")));  // .1.Field4.Field5.ew), Field4.Field5.ew ... or .4.Field5.ew), Field4.Field5.ew

            // Entry reached from parse-level5 and next-Field4Field5.
            fnGetNonTerminal("Field4Field5-range").AddProduction(
                CreateProduction(
                    fnGetElement ("desc-from-Field4Field5").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("Field4Field5-asc")));  // .2.1.Field4.Field5.ew), 1.Field4.Field5.ew ... : or .4.Field5.ew), Field4.Field5.ew




            // Next list item for the plain Field5 family.
            fnGetNonTerminal("next-Field5").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field5").AddProduction(
                CreateProduction (fnGetElement ("Field5-range")));




            if (parseType != ParseType.Identification)
            {
                // List continuation; not added in Identification mode.
                fnGetNonTerminal("more-Field5-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),                  // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field5").Transform(GrammarParsingResult.AsNext)));
            }

            // Empty fallback for a final plain ending.
            fnGetNonTerminal("more-Field5-ending").AddProduction(
                                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Only the optional tail, since plain forms have no terminator.
            fnGetNonTerminal("Field5-ending-cont").AddProduction(
                CreateProduction (
                        fnGetElement ("more-Field5-ending").AsOptional(() => GrammarParsingResult.Empty())));


            // Single pass-through; Field5 has nothing deeper.
            fnGetNonTerminal("Field5-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field5-ending-cont")));                                                            // ..6; .Field5.ew] 1:1:6 is not ld.6


            // Prefix down to Field4: an optional higher part from desc-from-Field4-ending, then
            // Field4 tagged end-field4 and X-Y-separator.
            fnGetNonTerminal("desc-from-Field5-ending").AddProduction(
                                CreateProduction (fnGetElement ("desc-from-Field4-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                                    fnGetElement ("end-Field4-default"), 
                                    fnGetElement ("X-Y-separator")));    // 23.2b.1:(23:1).Field4.Field5.ew), 23.2b.(23:1).Field4.Field5.ew) - this allows ld.(24:1)- ld.(24:2) only because X-Y-separator allows ws

            // Field5 end value, then the optional tail.
            fnGetNonTerminal("Field5-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field5-default"), 
                    fnGetElement ("Field5-default-ending-cont")));                // 1:(1:6)



            // Anchored restart for a range ending here.
            fnGetNonTerminal("Field5-ending").AddProduction(
                                CreateProduction (fnGetElement ("anchored-ending")));    // Tit 2:3,6 ext   important when a book is provided; see Requests 0000466.
            // Optional prefix, then the Field5 end chain.
            fnGetNonTerminal("Field5-ending").AddProduction(
                                CreateProduction (
                                    fnGetElement ("desc-from-Field5-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                                    fnGetElement ("Field5-ending-asc")));      // 23.2b.(23:1).1:6        23.2b.1:(1:6)

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; omitted in Identification mode.
                fnGetNonTerminal("more-Field5").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),              // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field5").Transform(GrammarParsingResult.AsNext)));
            }

            // After a dash: an anchor, or any Field4/Field5 ending, bracketed, parenthesised or
            // plain.
            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));                  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                        fnGetElement ("Field4SquareBracketField5SquareBracket-ending")));               // -4.Field5.ew], complete range

            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4ParensField5Parens-ending")));                   // -4.Field5.ew), complete range

            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5SquareBracket-ending")));               // -.Field5.ew]  complete range

            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5Parens-ending")));                   // -.Field5.ew)  complete range

            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4Field5-ending")));                       // .Field5.ew incomplete range

            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field5-ending")));               // -.Field5  incomplete range


            // Only an optional continuation, since there is no terminator.
            fnGetNonTerminal("Field5-cont").AddProduction(
                CreateProduction (fnGetElement ("more-Field5").AsOptional(() => GrammarParsingResult.Empty())));

            // Single pass-through.
            fnGetNonTerminal("Field5-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field5-cont")));                                                    // .Field5.ew), .Field5.ew-

            // Start-side prefix: optional higher part, then Field4 tagged start-field4 and a
            // separator.
            fnGetNonTerminal("desc-from-Field5").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-from-Field4").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field4-default"), 
                    fnGetElement ("X-Y-separator")));    // .1.Field4.Field5.ew), Field4.Field5.ew




            // Field5 start value, then the optional continuation.
            fnGetNonTerminal("Field5-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field5-default"), 
                    fnGetElement ("Field5-default-cont")));  // .1.Field4.Field5.ew), Field4.Field5.ew ... or .4.Field5.ew), Field4.Field5.ew

            // Entry reached from parse-level5 and next-Field5.
            fnGetNonTerminal("Field5-range").AddProduction(
                                CreateProduction(fnGetElement ("desc-from-Field5").AsOptional(() => GrammarParsingResult.Empty()), 
                                    fnGetElement ("Field5-asc")));  // .2.1.Field4.Field5.ew), 1.Field4.Field5.ew ... : or .4.Field5.ew), Field4.Field5.ew



            // Next list item for the plain Field4 family.
            fnGetNonTerminal("next-Field4").AddProduction(
                                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field4").AddProduction(
                                CreateProduction (fnGetElement ("Field4-range")));




            if (parseType != ParseType.Identification)
            {
                // List continuation; not added in Identification mode.
                fnGetNonTerminal("more-Field4-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field4").Transform(GrammarParsingResult.AsNext)));
            }

            // Empty fallback for a final plain ending.
            fnGetNonTerminal("more-Field4-ending").AddProduction(
                                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Only the optional tail.
            fnGetNonTerminal("Field4-ending-cont").AddProduction(
                                CreateProduction (fnGetElement ("more-Field4-ending").AsOptional(() => GrammarParsingResult.Empty())));                                              //  1:6


            // Stop at Field4.
            fnGetNonTerminal("Field4-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4-ending-cont")));                                              // 1:6

            // Or pass X-Y-separator and continue with a Field5 end value.
            fnGetNonTerminal("Field4-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field5-ending-asc")));         // 23.2b.1:1.6        23.2b.1.:36   23.2b.1:6

            // Partial prefix: Field3, optionally preceded by Field2, then a separator. The
            // desc-some chains never contain Section.
            fnGetNonTerminal("desc-some-from-Field4-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-some-from-Field3-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field3-default"), 
                    fnGetElement ("X-Y-separator")));    // 23.2b.1:6        23.2b.1.:36   23.2b.6

            // Or Field2 alone with a separator.
            fnGetNonTerminal("desc-some-from-Field4-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Field2-default"), 
                    fnGetElement ("X-Y-separator")));    // 23.2b.1:6        23.2b.1.:36

            // Full prefix that always starts at Section. desc-all-from-Field3-ending expands to
            // Section, Field2 and a separator, and is followed here by Field3 and a separator.
            fnGetNonTerminal("desc-all-from-Field4-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-all-from-Field3-ending"), 
                    fnGetElement ("end-Field3-default"), 
                    fnGetElement ("X-Y-separator")));    // 23.2b.1:1.6 - could be better in Field4 because this could return Jude:24,25 for ld.23.2b.1.:1.6

            // Or Section joined to Field2 by nothing-separator, then a separator.
            fnGetNonTerminal("desc-all-from-Field4-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2-ending"), 
                    fnGetElement ("end-Field2-default"), 
                    fnGetElement ("X-Y-separator")));    // 23.2b.1:1.6

            // General prefix used by desc-from-Field5-ending: Field3 with an optional higher
            // prefix.
            fnGetNonTerminal("desc-from-Field4-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field3-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field3-default"), 
                    fnGetElement ("X-Y-separator")));    // 21.3b.6    - 23.2b.:1.Field4.Field5.ew     23.2b.6 for 2 digit chapters


            // Or Field2 with an optional Section.
            fnGetNonTerminal("desc-from-Field4-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field2-default"), 
                    fnGetElement ("X-Y-separator")));   // 21.3b.:1.Field4.Field5.ew     23.2b.6




            // Field4 end value, then stop or descend to Field5.
            fnGetNonTerminal("Field4-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field4-default"), 
                    fnGetElement ("Field4-default-ending-cont")));             // 23.2b.21:22  (2nd century only - 23.2b.1:36  - ) 23.2b.4 - 



            // Anchored restart for a range ending here.
            fnGetNonTerminal("Field4-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));  // Tit 2:6 ext   important when a book is provided; see Requests 0000466.
            // Field4 end with an optional partial prefix and an optional list tail. This path
            // cannot descend to Field5.
            fnGetNonTerminal("Field4-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-some-from-Field4-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field4-default"), 
                    fnGetElement ("more-Field4-ending").AsOptional(() => GrammarParsingResult.Empty())));      // 2d.Field3), 4.Field5.ew), should be 2d.Field3), 4.Field5.ew)


            // Full Section-rooted prefix with Field4-ending-asc. This is the only Field4-ending
            // alternative where a plain Field4 end continues into Field5.
            fnGetNonTerminal("Field4-ending").AddProduction(
                                CreateProduction (
                                    fnGetElement ("desc-all-from-Field4-ending"),
                                    fnGetElement ("Field4-ending-asc")));      // 2d.Field3), 1.Field4.Field5.ew)

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; omitted in Identification mode.
                fnGetNonTerminal("more-Field4").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                    fnGetElement ("next-Field4").Transform(GrammarParsingResult.AsNext)));
            }

            // Range targets for a plain Field4 start: an anchor or a Field4 end in any bracket
            // form.
            fnGetNonTerminal("more-Field4").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("anchored-ending")));  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field4").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("Field4SquareBracket-ending")));   // -4:2], complete range

            fnGetNonTerminal("more-Field4").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4Parens-ending")));       // -4:2), complete range

            fnGetNonTerminal("more-Field4").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field4-ending")));       // -4:2  incomplete range


            // Only an optional continuation.
            fnGetNonTerminal("Field4-cont").AddProduction(
                CreateProduction (fnGetElement ("more-Field4").AsOptional(() => GrammarParsingResult.Empty())));

            // Stop at Field4.
            fnGetNonTerminal("Field4-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field4-cont")));                                                    // 1:6; .1:36 ; 1.1:36

            // Or continue through X-Y-separator into a Field5 start chain.
            fnGetNonTerminal("Field4-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field5-asc")));

            // Partial start prefix: Field3, optionally preceded by Field2, then a separator.
            // Section is not part of it.
            fnGetNonTerminal("desc-some-from-Field4").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-some-from-Field3").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field3-default"), 
                    fnGetElement ("X-Y-separator"))); // 23.2b.1:1.4.Field5.ew    only 2 digit chapters

            // Or Field2 alone with a separator.
            fnGetNonTerminal("desc-some-from-Field4").AddProduction(
                CreateProduction (fnGetElement ("start-Field2-default"), 
                    fnGetElement ("X-Y-separator"))); // 23.2b.1:1.4.Field5.ew


            // Full start prefix rooted at Section: Section, Field2 and a separator, then Field3
            // and a separator.
            fnGetNonTerminal("desc-all-from-Field4").AddProduction(
                CreateProduction (fnGetElement ("desc-all-from-Field3"), 
                    fnGetElement ("start-Field3-default"), 
                    fnGetElement ("X-Y-separator")));  // 23.2b.1:1.4.Field5.ew    only 2 digit chapters

            // Or Section and Field2, then a separator.
            fnGetNonTerminal("desc-all-from-Field4").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2"), 
                    fnGetElement ("start-Field2-default"), 
                    fnGetElement ("X-Y-separator"))); // 23.2b.1:1.4.Field5.ew


            // General start prefix used by desc-from-Field5: Field3 with an optional higher
            // prefix.
            fnGetNonTerminal("desc-from-Field4").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field3").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field3-default"), 
                    fnGetElement ("X-Y-separator")));    // 23.2b.1:1.4.Field5.ew    only 2 digit chapters
            // Or Field2 with an optional Section.
            fnGetNonTerminal("desc-from-Field4").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field2-default"), 
                    fnGetElement ("X-Y-separator")));    // 23.2b.1:1.4.Field5.ew




            // Field4 start value, then stop or descend.
            fnGetNonTerminal("Field4-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field4-default"), 
                    fnGetElement ("Field4-default-cont")));





            // Partial or no prefix, Field4, then an optional range or list. This path cannot
            // descend to Field5.
            fnGetNonTerminal("Field4-range").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-some-from-Field4").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field4-default"), 
                    fnGetElement ("more-Field4").AsOptional(() => GrammarParsingResult.Empty())));   // 23.2b.1:1.4-5 (only 2 digit chapters)   - do not allow 23.2b.4-5 because that wants to be 23:4-5


            // Full Section-rooted prefix with Field4-asc, the only Field4-range path that may
            // continue into Field5.
            fnGetNonTerminal("Field4-range").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-all-from-Field4"), 
                    fnGetElement ("Field4-asc")));   // 23.2b.1:1.4.Field5.ew    only 2 digit chapters




            // Next list item for the plain Field3 family.
            fnGetNonTerminal("next-Field3").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));                                                      // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field3").AddProduction(
                CreateProduction (fnGetElement ("Field3-range")));




            if (parseType != ParseType.Identification)
            {
                // List continuation; not added in Identification mode.
                fnGetNonTerminal("more-Field3-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field3").Transform(GrammarParsingResult.AsNext)));
            }

            // Empty fallback for a final plain ending.
            fnGetNonTerminal("more-Field3-ending").AddProduction(
                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Only the optional tail.
            fnGetNonTerminal("Field3-ending-cont").AddProduction(
                                CreateProduction (fnGetElement ("more-Field3-ending").AsOptional(() => GrammarParsingResult.Empty())));                          //   1], 1)

            // Stop at Field3.
            fnGetNonTerminal("Field3-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field3-ending-cont")));                           //   1

            // Or descend through X-Y-separator into a plain Field4-Field5 end.
            fnGetNonTerminal("Field3-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4Field5-ending-asc")));   // .2:2.1.Field4.Field5.ew)

            // Or descend into a plain Field4 end.
            fnGetNonTerminal("Field3-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4-ending-asc")));   // .2:1.Field4.Field5.ew)




            // Three prefix kinds for Field3 ends: once is Section alone, some is Field2 alone, and
            // all is Section then Field2.
            fnGetNonTerminal("desc-once-from-Field3-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Section-default"), 
                    fnGetElement ("X-Y-separator")));                    // 23.3b: ... ld.5,12 vs . ld.5;12



            // Field2 and separator only.
            fnGetNonTerminal("desc-some-from-Field3-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Field2-default"), 
                    fnGetElement ("X-Y-separator")));                    // 23.3b: ... ld.5,12 vs . ld.5;12

            // Section joined to Field2 by nothing-separator, then a separator.
            fnGetNonTerminal("desc-all-from-Field3-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2-ending"), 
                    fnGetElement ("end-Field2-default"), 
                    fnGetElement ("X-Y-separator")));   // 21.3b.:1.Field4.Field5.ew     23.2b.6




            // General prefix: Field2, optionally preceded by Section.
            fnGetNonTerminal("desc-from-Field3-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field2-default"), 
                    fnGetElement ("X-Y-separator")));    // 23.2b.1:2.1:6

            // Or Section alone.
            fnGetNonTerminal("desc-from-Field3-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Section-default"), 
                    fnGetElement ("X-Y-separator")));    // 21.3b.1:6



            // Field3 end value, then stop or descend.
            fnGetNonTerminal("Field3-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field3-default"), 
                    fnGetElement ("Field3-default-ending-cont")));                 // 6], Field4.Field5.ew)


            // Anchored restart for a range ending here.
            fnGetNonTerminal("Field3-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));                // 2d.6)
            // Section-only prefix, then the chain that may descend deeper.
            fnGetNonTerminal("Field3-ending").AddProduction(
                                CreateProduction (fnGetElement ("desc-once-from-Field3-ending"), 
                                fnGetElement ("Field3-ending-asc")));

            // Optional Field2 prefix, Field3, and an optional list tail. This path cannot descend
            // past Field3.
            fnGetNonTerminal("Field3-ending").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-some-from-Field3-ending").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("end-Field3-default"), 
                    fnGetElement ("more-Field3-ending").AsOptional(() => GrammarParsingResult.Empty())));      // 2d.Field3), 4.Field5.ew), should be 2d.Field3), 4.Field5.ew)

            // Section and Field2 prefix, then the chain that may descend deeper.
            fnGetNonTerminal("Field3-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-all-from-Field3-ending"), 
                    fnGetElement ("Field3-ending-asc")));      // 2d.Field3], 1.Field4.Field5.ew], Field4.Field5.ew]

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; omitted in Identification mode.
                fnGetNonTerminal("more-Field3").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                    fnGetElement ("next-Field3").Transform(GrammarParsingResult.AsNext)));
            }

            // Range targets for a plain Field3 start: an anchor or a Field3 end in any bracket
            // form.
            fnGetNonTerminal("more-Field3").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("anchored-ending")));  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field3").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("Field3SquareBracket-ending")));   // -4.6], complete range

            fnGetNonTerminal("more-Field3").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field3Parens-ending")));       // -4.6), complete range

            fnGetNonTerminal("more-Field3").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Field3-ending")));       // -.6 incomplete range




            // Only an optional continuation.
            fnGetNonTerminal("Field3-cont").AddProduction(
                CreateProduction (fnGetElement ("more-Field3").AsOptional(() => GrammarParsingResult.Empty())));

            // Stop at Field3.
            fnGetNonTerminal("Field3-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field3-cont")));                          //  1:6); 1:6)-

            // Descend into a plain Field4-Field5 start.
            fnGetNonTerminal("Field3-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4Field5-asc")));    // .4.Field5.ew)

            // Or descend into a plain Field4 start.
            fnGetNonTerminal("Field3-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4-asc")));     // .1.Field4.Field5.ew)
 
// Section and separator only.
fnGetNonTerminal("desc-once-from-Field3").AddProduction(
                CreateProduction (fnGetElement ("start-Section-default"), 
                    fnGetElement ("X-Y-separator")));                // must match divider of the end...

        // Field2 and separator only.
        fnGetNonTerminal("desc-some-from-Field3").AddProduction(
                CreateProduction (fnGetElement ("start-Field2-default"), 
                    fnGetElement ("X-Y-separator")));                // must match divider of the end...

            // Section joined to Field2, then a separator; here desc-from-Field2 is required.
            fnGetNonTerminal("desc-all-from-Field3").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2"), 
                    fnGetElement ("start-Field2-default"), 
                    fnGetElement ("X-Y-separator")));                // must match divider of the end...

            // General start prefix: Field2, optionally preceded by Section.
            fnGetNonTerminal("desc-from-Field3").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field2-default"), 
                    fnGetElement ("X-Y-separator")));                // must match divider of the end...
        // Or Section alone.
        fnGetNonTerminal("desc-from-Field3").AddProduction(
                CreateProduction (fnGetElement ("start-Section-default"), 
                    fnGetElement ("X-Y-separator")));                // must match divider of the end...




            // Field3 start value, then stop or descend.
            fnGetNonTerminal("Field3-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field3-default"), fnGetElement ("Field3-default-cont")));           // 1.Field4.Field5.ew], Field4.Field5.ew ... or 4.Field5.ew], Field4.Field5.ew

            // Section-prefixed Field3 that may descend deeper.
            fnGetNonTerminal("Field3-range").AddProduction(
                CreateProduction (fnGetElement ("desc-once-from-Field3"), fnGetElement ("Field3-asc")));

            // Optional Field2 prefix, Field3, and an optional continuation. This is the only
            // Field3-range alternative without a Section, and it cannot descend.
            fnGetNonTerminal("Field3-range").AddProduction(
                CreateProduction (
                    fnGetElement ("desc-some-from-Field3").AsOptional(() => GrammarParsingResult.Empty()), 
                    fnGetElement ("start-Field3-default"), 
                    fnGetElement ("more-Field3").AsOptional(() => GrammarParsingResult.Empty())));  // 1.1.Field4], 1.Field4]

            // Section and Field2 prefix with a chain that may descend deeper.
            fnGetNonTerminal("Field3-range").AddProduction(
                CreateProduction (fnGetElement ("desc-all-from-Field3"), fnGetElement ("Field3-asc")));        // 2d.1.Field4.Field5.ew], 1.Field4.Field5.ew ... : or 4.Field5.ew], Field4.Field5.ew




            // Next list item for the plain Field2 family.
            fnGetNonTerminal("next-Field2").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Field2").AddProduction(
                CreateProduction (fnGetElement ("Field2-range")));




            if (parseType != ParseType.Identification)
            {
                // List continuation; not added in Identification mode.
                fnGetNonTerminal("more-Field2-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Field2").Transform(GrammarParsingResult.AsNext)));
            }

            // Empty fallback for a final ending.
            fnGetNonTerminal("more-Field2-ending").AddProduction(
                                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Only the optional tail.
            fnGetNonTerminal("Field2-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("more-Field2-ending").AsOptional(() => GrammarParsingResult.Empty())));                          //   1], 1)

            // Stop at Field2.
            fnGetNonTerminal("Field2-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("Field2-ending-cont")));

            // Open a square bracket after Field2 with optional whitespace.
            fnGetNonTerminal("Field2-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("LeftSquareBracket-ending-asc")));   // [.1.Field4.Field5.ew), 1.Field4.Field5.ew)

            // Or open a parenthesis.
            fnGetNonTerminal("Field2-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("LeftParen-ending-asc")));   // (.1.Field4.Field5.ew), 1.Field4.Field5.ew)

            // Or descend through X-Y-separator into a Field4-Field5 end, skipping Field3.
            fnGetNonTerminal("Field2-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4Field5-ending-asc")));   // .2:2.1.Field4.Field5.ew)

            // Or into a Field4 end.
            fnGetNonTerminal("Field2-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4-ending-asc")));   // .1.Field4.Field5.ew)

            // Or into a Field3 end.
            fnGetNonTerminal("Field2-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field3-ending-asc")));   // .1.Field4.Field5.ew)




            // Section glued to Field2 with nothing-separator.
            fnGetNonTerminal("desc-from-Field2-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Section-default"), 
                    fnGetElement ("nothing-separator")));                    // 23.3b: ... ld.5,12 vs . ld.5;12




            // Field2 end value, then one of the continuations.
            fnGetNonTerminal("Field2-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Field2-default"), 
                    fnGetElement ("Field2-default-ending-cont")));                 // 6], Field4.Field5.ew)


            // Anchored restart for a range ending here.
            fnGetNonTerminal("Field2-ending").AddProduction(
                CreateProduction (fnGetElement ("anchored-ending")));                // 2d.6)
            // Field2 end with no prefix and an optional list tail; it cannot descend.
            fnGetNonTerminal("Field2-ending").AddProduction(
                CreateProduction (fnGetElement ("end-Field2-default"), 
                    fnGetElement ("more-Field2-ending").AsOptional(() => GrammarParsingResult.Empty())));      // 2d.Field3), 4.Field5.ew), should be 2d.Field3), 4.Field5.ew)

            // Section-prefixed Field2 end that may descend.
            fnGetNonTerminal("Field2-ending").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2-ending"), 
                    fnGetElement ("Field2-ending-asc")));      // 2d.Field3], 1.Field4.Field5.ew], Field4.Field5.ew]

            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; omitted in Identification mode.
                fnGetNonTerminal("more-Field2").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                    fnGetElement ("next-Field2").Transform(GrammarParsingResult.AsNext)));
            }

            // Range targets for a Field2 start: an anchor or a Field2 end.
            fnGetNonTerminal("more-Field2").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("anchored-ending")));  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Field2").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("Field2-ending")));       // -4:2], complete range




            // Only an optional continuation.
            fnGetNonTerminal("Field2-cont").AddProduction(
                CreateProduction (fnGetElement ("more-Field2").AsOptional(() => GrammarParsingResult.Empty())));

            // Stop at Field2.
            fnGetNonTerminal("Field2-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Field2-cont")));                          //  1:6); 1:6)-

            // Open a square bracket.
            fnGetNonTerminal("Field2-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("LeftSquareBracket-asc")));   // [.1.Field4.Field5.ew), 1.Field4.Field5.ew)

            // Or open a parenthesis.
            fnGetNonTerminal("Field2-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("LeftParen-asc")));   // (.1.Field4.Field5.ew), 1.Field4.Field5.ew)

            // Or descend into Field4-Field5.
            fnGetNonTerminal("Field2-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4Field5-asc")));    // .4.Field5.ew)

            // Or descend into Field4.
            fnGetNonTerminal("Field2-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4-asc")));     // .1.Field4.Field5.ew)

            // Or descend into Field3.
            fnGetNonTerminal("Field2-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field3-asc")));     // .1.Field4.Field5.ew)
 
// Section glued to Field2 with nothing-separator.
fnGetNonTerminal("desc-from-Field2").AddProduction(
                CreateProduction (fnGetElement ("start-Section-default"), 
                    fnGetElement ("nothing-separator")));                                    // must match divider of the end...




            // Field2 start value, then one of the continuations.
            fnGetNonTerminal("Field2-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Field2-default"), fnGetElement ("Field2-default-cont")));           // 1.Field4.Field5.ew], Field4.Field5.ew ... or 4.Field5.ew], Field4.Field5.ew

            // Field2 with no prefix and an optional continuation; it cannot descend.
            fnGetNonTerminal("Field2-range").AddProduction(
                CreateProduction (fnGetElement ("start-Field2-default"), 
                    fnGetElement ("more-Field2").AsOptional(() => GrammarParsingResult.Empty())));  // 1.1.Field4], 1.Field4]

            // Section-prefixed Field2 that may descend; reached from parse-level2 and next-Field2.
            fnGetNonTerminal("Field2-range").AddProduction(
                CreateProduction (fnGetElement ("desc-from-Field2"), fnGetElement ("Field2-asc")));        // 2d.1.Field4.Field5.ew], 1.Field4.Field5.ew ... : or 4.Field5.ew], Field4.Field5.ew




            // Next list item at Section level: an anchor or another Section range.
            fnGetNonTerminal("next-Section").AddProduction(
                CreateProduction (fnGetElement ("anchored-range")));    // Tit 2:3-6 ext   important when a book is provided; see Requests 0000466.
            fnGetNonTerminal("next-Section").AddProduction(
                CreateProduction (fnGetElement ("Section-range")));




            if (parseType != ParseType.Identification)
            {
                // List continuation; not added in Identification mode.
                fnGetNonTerminal("more-Section-ending").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                                   fnGetElement ("next-Section").Transform(GrammarParsingResult.AsNext)));
            }

            // Empty fallback for a final ending.
            fnGetNonTerminal("more-Section-ending").AddProduction(
                                CreateProduction (fnGetElement ("undefined").AsOptional(() => GrammarParsingResult.Empty())));

            // Only the optional tail.
            fnGetNonTerminal("Section-ending-cont").AddProduction(
                                CreateProduction (fnGetElement ("more-Section-ending").AsOptional(() => GrammarParsingResult.Empty())));                            //   Ps 2 19:10

            // Stop at Section.
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(
                                CreateProduction (fnGetElement ("Section-ending-cont")));                                         // Ps 2 19:10

            // Open a square bracket after optional whitespace.
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("LeftSquareBracket-ending-asc")));   // [.1.Field4.Field5.ew), 1.Field4.Field5.ew)

            // Or open a parenthesis.
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                    fnGetElement ("LeftParen-ending-asc")));   // (.1.Field4.Field5.ew), 1.Field4.Field5.ew)

            // Or descend to Field4-Field5 through X-Y-separator.
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field4Field5-ending-asc")));   // .1.Field4.Field5.ew)

            // Or descend to Field3.
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field3-ending-asc")));   // .1]Field4.Field5.ew)

            // Or attach Field2 directly with nothing-separator.
            fnGetNonTerminal("Section-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("nothing-separator"), 
                    fnGetElement ("Field2-ending-asc")));   // .1]Field4.Field5.ew)




            // Section end value tagged end-field1, then one of the continuations.
            fnGetNonTerminal("Section-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("end-Section-default"), 
                    fnGetElement ("Section-default-ending-cont")));                 // 6], Field4.Field5.ew)


            // Single alternative with no anchor and no prefix, since Section is the top level.
            fnGetNonTerminal("Section-ending").AddProduction(
                CreateProduction (fnGetElement ("Section-ending-asc")));                // 2d.6), 1.Field4.Field5.ew], Field4.Field5.ew)




            if (parseType != ParseType.Identification)
            {
                // Start-side list continuation; omitted in Identification mode.
                fnGetNonTerminal("more-Section").AddProduction(
                                CreateProduction (fnGetElement ("list-separator"),          // Parse definition should only be returned once per string
                                    fnGetElement ("next-Section").Transform(GrammarParsingResult.AsNext)));
            }

            // After a dash, a Section item may end in an anchor or another Section ending.
            fnGetNonTerminal("more-Section").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("anchored-ending")));  // -5:2 or can be a part of the range

            fnGetNonTerminal("more-Section").AddProduction(
                CreateProduction (fnGetElement ("range-separator"), 
                    fnGetElement ("Section-ending")));   // -4.6], complete range




            // Only an optional continuation.
            fnGetNonTerminal("Section-cont").AddProduction(
                CreateProduction (fnGetElement ("more-Section").AsOptional(() => GrammarParsingResult.Empty())));

            // Stop at Section.
            fnGetNonTerminal("Section-default-cont").AddProduction(
                CreateProduction (fnGetElement ("Section-cont")));                          //  1:6); 1:6)-

            // Open a square bracket.
            fnGetNonTerminal("Section-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                        fnGetElement ("LeftSquareBracket-asc")));     // .[6], Field4.Field5.ew)

            // Or a parenthesis.
            fnGetNonTerminal("Section-default-cont").AddProduction(
                CreateProduction (fnGetElement ("XWord-Y-separator"), 
                        fnGetElement ("LeftParen-asc")));     // .[6], Field4.Field5.ew)

            // Or descend to Field4-Field5.
            fnGetNonTerminal("Section-default-cont").AddProduction(
                                CreateProduction (fnGetElement ("X-Y-separator"), 
                                    fnGetElement ("Field4Field5-asc")));    // .4.Field5.ew)

            // Or descend to Field3.
            fnGetNonTerminal("Section-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-Y-separator"), 
                    fnGetElement ("Field3-asc")));     // .1.Field4.Field5.ew)

            // Or attach Field2 directly.
            fnGetNonTerminal("Section-default-cont").AddProduction(
                CreateProduction (fnGetElement ("nothing-separator"), 
                    fnGetElement ("Field2-asc")));     // .1.Field4.Field5.ew)




            // Section start value tagged start-field1, then one of the continuations.
            fnGetNonTerminal("Section-asc").AddProduction(
                CreateProduction (fnGetElement ("start-Section-default"), 
                    fnGetElement ("Section-default-cont")));       // 1.Field4.Field5.ew], Field4.Field5.ew ... or 4.Field5.ew], Field4.Field5.ew

            // Reached from parse-data-type, parse-level1, next-Section, and detect when its
            // conditional production exists.
            fnGetNonTerminal("Section-range").AddProduction(
                CreateProduction (fnGetElement ("Section-asc")));        // 1.Field4.Field5.ew], 1.Field4.Field5.ew ... : or 4.Field5.ew], Field4.Field5.ew




            // After a title, a required-whitespace join, then a section-word end chain.
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("SectionWord-ending-asc")));               // Tit self:6 ext.

            // Or a Section end chain.
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(
                CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("Section-ending-asc")));               // Tit self:6 ext.




            // Title-table entry, then one of the end chains.
            fnGetNonTerminal("Title-ending-asc").AddProduction(
                CreateProduction (fnGetElement ("Title-default"), fnGetElement ("Title-default-ending-cont")));            // Multiple choice Titles

            // Reached through external-anchored-ending.
            fnGetNonTerminal("Title-ending").AddProduction(
                CreateProduction (fnGetElement ("Title-ending-asc")));                                   // Multiple choice Titles with or without Rly



            // Start side: title, whitespace join, section-word chain.
            fnGetNonTerminal("Title-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("SectionWord-asc")));                                     // Tit self:6 ext.

            // Or a Section chain.
            fnGetNonTerminal("Title-default-cont").AddProduction(
                CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("Section-asc")));                                     // Tit self:6 ext.




            // Title-table entry, then one of the start chains.
            fnGetNonTerminal("Title-asc").AddProduction(
                CreateProduction (fnGetElement ("Title-default"), fnGetElement ("Title-default-cont")));                 // Multiple choice Titles

            // Reached through external-anchored-range, which every entry point offers.
            fnGetNonTerminal("Title-range").AddProduction(
                                CreateProduction (fnGetElement ("Title-asc")));                                          // Multiple choice Titles with or without Rly
            #endregion

            #region Parse Levels (laid out with the narrowest at the bottom, one level on top of another)
            // This CreateProduction overload also takes parseType, two numeric arguments and a
            // null, and can return null. Only a non-null result is added to detect, so detect's
            // alternatives vary with parseType.
            Production<string, GrammarParsingResult> productionDetectSectionWord = CreateProduction(
                                        parseType, 80, 80, null,
                fnGetElement ("SectionWord-range"));
            if (productionDetectSectionWord != null)
                fnGetNonTerminal("detect").AddProduction(productionDetectSectionWord);

            // Same conditional build for Section-range.
            Production<string, GrammarParsingResult> productionDetectSection = CreateProduction(
                                        parseType, 80, 80, null,
                fnGetElement ("Section-range"));
            if (productionDetectSection != null)
                fnGetNonTerminal("detect").AddProduction(productionDetectSection);

            // Added unconditionally, so detect has at least this alternative even when both
            // conditional productions are null.
            fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement ("external-anchored-range")));

            // parse-none accepts exactly what detect accepts.
            fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement ("detect")));

            // Data-type entry: a title-anchored item, a section-word item or a Section item.
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement ("external-anchored-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement ("SectionWord-range")));
            fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement ("Section-range")));
            
            // Level 0 has anchors only: title and section-word items.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement ("external-anchored-range")));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(fnGetElement ("SectionWord-range")));

            // Level 0 offers its anchors and no plain range.
            fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(fnGetElement ("parse-level0-anchors")));

            // Each parse-levelN-anchors includes the previous level's anchors, so anchors
            // accumulate upward. Plain ranges belong to one level: Section-range is reachable from
            // parse-level1 but not from parse-level2.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(fnGetElement ("parse-level0-anchors")));

            // Level 1 adds Section-range.
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement ("parse-level1-anchors")));
            fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement ("Section-range")));

            fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(fnGetElement ("parse-level1-anchors")));

            // Level 2 adds Field2-range.
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement ("parse-level2-anchors")));
            fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement ("Field2-range")));

            fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(fnGetElement ("parse-level2-anchors")));

            // Level 3 adds the Field3 ranges in all three forms.
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement ("parse-level3-anchors")));
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement ("Field3SquareBracket-range")));
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement ("Field3Parens-range")));
            fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement ("Field3-range")));

            // Level 4 anchors add the bracket and parenthesis openers, which level 5 inherits.
            fnGetNonTerminal("parse-level4-anchors").AddProduction(CreateProduction(fnGetElement ("parse-level3-anchors")));
            fnGetNonTerminal("parse-level4-anchors").AddProduction(CreateProduction(fnGetElement ("LeftSquareBracket-range")));
            fnGetNonTerminal("parse-level4-anchors").AddProduction(CreateProduction(fnGetElement ("LeftParen-range")));

            // Level 4 adds the Field4 ranges.
            fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(fnGetElement ("parse-level4-anchors")));
            fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(fnGetElement ("Field4SquareBracket-range")));
            fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(fnGetElement ("Field4Parens-range")));
            fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(fnGetElement ("Field4-range")));

            fnGetNonTerminal("parse-level5-anchors").AddProduction(CreateProduction(fnGetElement ("parse-level4-anchors")));

            // Level 5 adds the Field4-Field5 and Field5 ranges.
            fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(fnGetElement ("parse-level5-anchors")));
            fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(fnGetElement ("Field4SquareBracketField5SquareBracket-range")));
            fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(fnGetElement ("Field4ParensField5Parens-range")));
            fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(fnGetElement ("Field5SquareBracket-range")));
            fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(fnGetElement ("Field5Parens-range")));
            fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(fnGetElement ("Field4Field5-range")));
            fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(fnGetElement ("Field5-range")));
                #endregion

            // The map returned holds every terminal and every nonterminal named above.
            return dictElements;
        }
    }
}
