/*
 * Parses and formats hierarchical references of up to three dotted levels: a leading number, an
 * optional second level that is either a number or a letter, and an optional third level that is
 * again either a number or a letter. PointValuesFromStringData and PointToStringData convert
 * between the compact stored form, such as 12.3.b, and an integer array of up to five slots. The
 * slots are, in order, main number, second-level number, second-level letter, third-level number
 * and third-level letter. StartHierarchy and EndHierarchy name the same five slots as
 * start-field1..5 and end-field1..5, and the -default rules built by GenerateGrammar tag each
 * value they read in free text with one of those names, so the slot order has to stay the same in
 * all four places. The grammar covers single references, dash ranges, comma or semicolon lists and
 * references introduced by a title word, and which rules exist depends on the ParseType passed in;
 * Create returns an instance that has already run Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.Globalization;
using Wintellect.PowerCollections;
using Sytato.Utility.Numerals;
using T_code=Sytato.DataTypes.GrammarDriven.GrammarParsingResult;
using T_symbol=System.String;
namespace Sytato.DataTypes.GrammarDriven
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Sealed grammar-driven data type that gives the base class its string conversions, its ten
    /// field names and its grammar; it declares no instance fields of its own.
    /// </summary>
    public sealed class TextsFromTheAmarnaPeriodDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Validates the stored dotted form: one or more ASCII digits, then optionally a dot and
        /// either digits or letters, then optionally a dot and either digits or letters again.
        /// IgnorePatternWhitespace lets the pattern span lines, IgnoreCase admits upper-case
        /// letters, and ExplicitCapture keeps only the named groups. Because each level is an
        /// alternation, it is a number or a letter, never both: 12.3.b fills text, subNumber and
        /// subSubLetter, while 12.b.4 fills text, subLetter and subSubNumber. The third level is
        /// nested inside the optional second, so it cannot appear alone.
        /// </summary>
        private static readonly Regex s_reStringFormatReference =
            new Regex(
@"^
(?'text'[0-9]+)
(
    \.
    (
        (?'subNumber'[0-9]+)
        |
        (?'subLetter'[a-z]+)
    )
    (
        \.
        (
            (?'subSubNumber'[0-9]+)
            |
            (?'subSubLetter'[a-z]+)
        )
    )?
)?
$"
                    ,
                RegexOptions.CultureInvariant |
                    RegexOptions.IgnorePatternWhitespace |
                        RegexOptions.IgnoreCase |
                            RegexOptions.ExplicitCapture);


        /// <summary>
        /// Writes a point back in the dotted form. The first value is written unconditionally, even
        /// when it is zero. Each later slot is written with a leading dot only when it is non-zero:
        /// numeric slots as decimal, and the letter slots at indexes 2 and 4 through
        /// AlphabeticNumerals.ToLowerCaseString. Example: [12, 3, 0, 4] gives 12, then .3, then
        /// skips the zero letter slot, then .4, so the result is 12.3.4.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            // nCount gates every nested block, so a short Values list stops the output early
            // without an index error. An empty list yields an empty string, and values past the
            // fifth are never read.
            int nCount = point.Values.Count;
            var sb = new System.Text.StringBuilder();

            if (nCount > 0)
            {
                // Slot 0 is the main number and has no leading dot.
                sb.Append(point.Values[0].ToString());
                if (nCount > 1)
                {
                    int subNumber = point.Values[1];
                    // Zero marks an absent level. This pairs with the parser, which leaves every
                    // slot the input did not fill at zero, so a zero sub number is simply not
                    // written.
                    if (subNumber != 0)
                    {
                        sb.Append('.');
                        sb.Append(subNumber.ToString());
                    }

                    // The letter slot is checked independently of the number slot before it, so
                    // [12, 0, 2] skips slot 1 and still writes the letter for slot 2.
                    if (nCount > 2)
                    {
                        // Slot 2 holds the second-level letter as an integer, so it is turned back
                        // into letters rather than digits.
                        int subLetter = point.Values[2];
                        if (subLetter != 0)
                        {
                            sb.Append('.');
                            // Letter slots are rendered through
                            // AlphabeticNumerals.ToLowerCaseString instead of ToString.
                            sb.Append(AlphabeticNumerals.ToLowerCaseString(subLetter));
                        }

                        if (nCount > 3)
                        {
                            // Slot 3 is the third-level number; like slot 1 it is skipped when
                            // zero.
                            int subSubNumber = point.Values[3];
                            if (subSubNumber != 0)
                            {
                                sb.Append('.');
                                sb.Append(subSubNumber.ToString());
                            }

                            if (nCount > 4)
                            {
                                int subSubLetter = point.Values[4];
                                // Slot 4, the third-level letter, is the deepest slot read;
                                // anything after it in Values is ignored.
                                if (subSubLetter != 0)
                                {
                                    sb.Append('.');
                                    sb.Append(AlphabeticNumerals.ToLowerCaseString(subSubLetter));
                                }
                            }
                        }
                    }
                }
            }

            // For Values [5] the result is just 5; for [5, 0, 2] the zero at slot 1 is skipped,
            // and a single dot plus the letter form of 2 follows the 5.
            return sb.ToString();
        }

        /// <summary>
        /// Parses the stored dotted form into the slot array used for points. Input that does not
        /// match the whole pattern raises FormatException. Each level lands in a fixed slot by
        /// kind, numbers at 1 and 3 and letters at 2 and 4, so 12.b.4 fills slots 0, 2 and 3 and
        /// leaves 1 and 4 at zero before trimming.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // Five fixed slots start at zero. Every slot the input does not fill keeps that zero,
            // which PointToStringData treats as absent.
            int[] listValues = new int[5];
            // The segment is converted to a string and matched as a whole; the ^ and $ anchors in
            // the pattern keep a partial match from succeeding.
            Match matchReference = s_reStringFormatReference.Match(segData.ToString());
            if (!matchReference.Success)
            {
                // The message quotes segData.Owner, the string the segment belongs to, rather than
                // the segment text.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            Group matchText = matchReference.Groups["text"];
            if (matchText.Success)
            {
                // Only ASCII digits reach int.Parse here, so the one way this call can still fail
                // is OverflowException for a digit run larger than Int32.MaxValue; the same holds
                // for the other int.Parse calls below.
                listValues[0] = int.Parse(matchText.Value);

                // The third level is parsed the same way whatever kind the second level was. It is
                // therefore kept in one closure over matchReference and listValues and invoked
                // from both branches below; the closure writes into the captured array itself.
                Action fnParseSubSub =
                    () =>
                    {
                        Group matchSubSubNumber = matchReference.Groups["subSubNumber"];
                        Group matchSubSubLetter = matchReference.Groups["subSubLetter"];
                        // The two groups are alternatives in the pattern, so at most one succeeds:
                        // a number goes to slot 3 and a letter to slot 4, and the other slot stays
                        // zero.
                        if (matchSubSubNumber.Success)
                        {
                            listValues[3] = int.Parse(matchSubSubNumber.Value);
                        }
                        else if (matchSubSubLetter.Success)
                        {
                            // Any run of a–z in either case passes the pattern, for example b or
                            // aa, and AlphabeticNumerals.ToInteger turns it into the stored
                            // integer.
                            listValues[4] = AlphabeticNumerals.ToInteger(matchSubSubLetter.Value);
                        }
                    };

                Group matchSubNumber = matchReference.Groups["subNumber"];
                Group matchSubLetter = matchReference.Groups["subLetter"];
                // Slot 1 takes a numeric second level and slot 2 a letter one. The sub-sub closure
                // is called only once a second level has matched, mirroring the pattern, where a
                // third level cannot occur without a second.
                if (matchSubNumber.Success)
                {
                    listValues[1] = int.Parse(matchSubNumber.Value);
                    // Calling the closure after slot 1 is set keeps the slots filled in hierarchy
                    // order; it does not read slot 1, so the order here only affects readability.
                    fnParseSubSub();
                }
                else if (matchSubLetter.Success)
                {
                    listValues[2] = AlphabeticNumerals.ToInteger(matchSubLetter.Value);
                    fnParseSubSub();
                }
            }

            // TrimEndWhere is given a predicate that selects zeros, which trims zero slots off the
            // end before the array is built, so shallow references give short arrays. Example:
            // 12.3 fills [12, 3, 0, 0, 0] and becomes [12, 3], while 12.3.4 fills [12, 3, 0, 4, 0]
            // and becomes [12, 3, 0, 4], because the zero in slot 2 is not at the end. An explicit
            // zero component behaves like an absent one, so 12.0 becomes [12].
            int[] iValues =
                listValues
                .TrimEndWhere(
                    nValue => nValue == 0)
                .ToArray();

            // The returned length therefore varies from one to five, and PointToStringData accepts
            // any of these lengths.
            return iValues;
        }


        /// <summary>
        /// Passes only the name to the base constructor; unlike Create it does not call Initialize,
        /// so an instance built this way has not run it yet.
        /// </summary>
        public TextsFromTheAmarnaPeriodDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Start field names in slot order. field1 is the main number, field2 the numeric second
        /// level, field3 the letter second level, field4 the numeric third level and field5 the
        /// letter third level. This matches the indexes used by both conversion methods and the
        /// AsField names used by the start-…-default rules in GenerateGrammar.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                // A new array is built on every get, so a caller that changes the returned array
                // does not affect later reads.
                return new string[]
                {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                    "start-field4",
                    "start-field5",
                };
            }
        }


        /// <summary>
        /// End counterparts of StartHierarchy. The end-…-default rules in the grammar write the
        /// closing value of a range into these, in the same position as the matching start name.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                // Same length and order as the start names, so index i of one list pairs with
                // index i of the other.
                return new string[]
                {
                    "end-field1",
                    "end-field2",
                    "end-field3",
                    "end-field4",
                    "end-field5",
                };
            }
        }

        /// <summary>
        /// Factory that constructs the type and runs the base Initialize before returning it, so
        /// callers get an instance ready for use. The name argument becomes the data type's name.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dataType = new TextsFromTheAmarnaPeriodDataType(strName);
            // Initialize is called after the constructor has finished, so it runs on a fully
            // constructed instance of this sealed type.
            dataType.Initialize();
            return dataType;
        }

        /// <summary>
        /// Builds the symbol table used to parse free text for the given culture and parse type.
        /// Fixed elements are registered first; every rule is then attached to a named
        /// non-terminal, and names can be used before their productions exist because lookup
        /// creates an empty non-terminal on demand. Each value read by a -default rule is tagged
        /// with its start- or end-field name, and list items are passed through AsNext. The
        /// returned dictionary holds the roots detect, parse-none, parse-data-type and parse-level0
        /// to parse-level5 together with every intermediate rule.
        /// </summary>
        protected override Dictionary<T_symbol, IProductionElement<T_symbol, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Single map from symbol name to element; every rule below reaches its parts through
            // it by name.
            var dictElements = new Dictionary<T_symbol, IProductionElement<T_symbol, GrammarParsingResult>>();
            // Returns the element registered under a name, creating and storing an empty
            // NonTerminal on first use. This is what allows forward references, such as
            // Title-ending being used by external-anchored-ending before its own production is
            // added further down.
            Func<T_symbol, IProductionElement<T_symbol, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<T_symbol, GrammarParsingResult>(str));
            // Narrows the lookup with as. If a name was registered through Add with an element of
            // another type, this returns null and the following AddProduction call throws
            // NullReferenceException, so productions belong only on names that are, or will be
            // created as, NonTerminals.
            Func<T_symbol, NonTerminal<T_symbol, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<T_symbol, GrammarParsingResult>;


            // The fixed elements are added with Add before any fnGetElement call. Dictionary.Add
            // throws ArgumentException on a duplicate key, so moving one of these after a lookup
            // that had already created the same name would fail.
            dictElements.Add("ws", Whitespace);     // whitespace

            // Number recognizers supplied by the base class, keyed so the rules below can refer to
            // them by name.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            // arabic feeds the main number, the second-level number and the third-level number
            // fields, for both the start and the end of a range.
            dictElements.Add("arabic", ArabicNumber);
            // Each letter -default rule below has one alternative per case, using upper-letter and
            // lower-letter, so both cases are accepted for the letter levels.
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Thousands-separated number made of one group of digits, a comma, then another group
            // of digits: 12,345 yields NumericValue 12 * 1000 + 345 = 12345, and its Original
            // joins the Original text of the three parts in order.
            dictElements.Add("long-arabic",
                new NonTerminal<T_symbol, GrammarParsingResult>("long-arabic")
                .With(nonTerminal =>
                {
                    nonTerminal.AddProduction(
                        new Production<T_symbol, GrammarParsingResult>(
                            list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                    {
                                        // Indexes 0 and 2 skip the comma result at index 1.
                                        // Because the right-hand part goes through int.Parse, a
                                        // left part of 7 and a right part of 005 give 7 * 1000 + 5
                                        // = 7005.
                                        NumberStyle = NumberStyle.Arabic,
                                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                                    },
                            new Terminal<T_symbol, GrammarParsingResult>(str => new GrammarParsingResult(str){ NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                            MatchString(",", culture, parseType),
                            new Terminal<T_symbol, GrammarParsingResult>(str => new GrammarParsingResult(str){ NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}"))));
                }));

            // Title words come from the base class's title table for this culture and parse type.
            // Through Title-default they start the anchored forms: Title-asc is a title, then
            // whitespace or comma-ws, then a full reference, so a title word followed by 12.3
            // parses as an external-anchored-range. Every list item and every range end at each
            // level can also take such an anchored form.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));



            // hierarchy productions:

            // dash = [ws] "-" [ws]
            fnGetNonTerminal("dash").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchRegex(@"\p{Pd}"),
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // semicolon-ws = [ws] ";" ws
            fnGetNonTerminal("semicolon-ws").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(";", culture, parseType),
                                 fnGetElement("ws")));

            // comma-ws = [ws] "," ws
            fnGetNonTerminal("comma-ws").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(",", culture, parseType),
                                 fnGetElement("ws")));


            // period = [ws] "." [ws]
            fnGetNonTerminal("period").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(".", culture, parseType),
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // colon = [ws] ":" [ws]
            fnGetNonTerminal("colon").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(":", culture, parseType),
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

            // optional-ws = [ws]
            fnGetNonTerminal("optional-ws").AddProduction(
                CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));


            // end-SubSubLetter-default = upper-letter as end-field5
            fnGetNonTerminal("end-SubSubLetter-default").AddProduction(
                CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field5"))));
            // end-SubSubLetter-default = lower-letter as end-field5
            fnGetNonTerminal("end-SubSubLetter-default").AddProduction(
                CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5"))));


            // start-SubSubLetter-default = upper-letter as start-field5
            fnGetNonTerminal("start-SubSubLetter-default").AddProduction(
                CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field5"))));
            // start-SubSubLetter-default = lower-letter as start-field5
            fnGetNonTerminal("start-SubSubLetter-default").AddProduction(
                CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5"))));


            // end-SubSubNumber-default = arabic as end-field4
            fnGetNonTerminal("end-SubSubNumber-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))));

            // start-SubSubNumber-default = arabic as start-field4
            fnGetNonTerminal("start-SubSubNumber-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))));


            // end-SubLetter-default = upper-letter as end-field3
            fnGetNonTerminal("end-SubLetter-default").AddProduction(
                CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field3"))));
            // end-SubLetter-default = lower-letter as end-field3
            fnGetNonTerminal("end-SubLetter-default").AddProduction(
                CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3"))));


            // start-SubLetter-default = upper-letter as start-field3
            fnGetNonTerminal("start-SubLetter-default").AddProduction(
                CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field3"))));
            // start-SubLetter-default = lower-letter as start-field3
            fnGetNonTerminal("start-SubLetter-default").AddProduction(
                CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3"))));


            // end-SubNumber-default = arabic as end-field2
            fnGetNonTerminal("end-SubNumber-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));

            // start-SubNumber-default = arabic as start-field2
            fnGetNonTerminal("start-SubNumber-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));


            // end-Text-default = arabic as end-field1
            fnGetNonTerminal("end-Text-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));

            // start-Text-default = arabic as start-field1
            fnGetNonTerminal("start-Text-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));


            // Title-default = Title-table
            fnGetNonTerminal("Title-default").AddProduction(
                CreateProduction(fnGetElement("Title-table")));


            // list-separator = semicolon-ws
            fnGetNonTerminal("list-separator").AddProduction(
                CreateProduction(fnGetElement("semicolon-ws")));
            // list-separator = comma-ws
            fnGetNonTerminal("list-separator").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));


            // range-separator = dash
            fnGetNonTerminal("range-separator").AddProduction(
                CreateProduction(fnGetElement("dash")));


            // X-Y-separator = ws
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction(fnGetElement("ws")));
            // X-Y-separator = period
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction(fnGetElement("period")));
            // X-Y-separator = colon
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction(fnGetElement("colon")));


            // letter-number-separator = optional-ws
            fnGetNonTerminal("letter-number-separator").AddProduction(
                CreateProduction(fnGetElement("optional-ws")));
            // letter-number-separator = period
            fnGetNonTerminal("letter-number-separator").AddProduction(
                CreateProduction(fnGetElement("period")));
            // letter-number-separator = colon
            fnGetNonTerminal("letter-number-separator").AddProduction(
                CreateProduction(fnGetElement("colon")));


            // X-YWord-separator = ws
            fnGetNonTerminal("X-YWord-separator").AddProduction(
                CreateProduction(fnGetElement("ws")));
            // X-YWord-separator = comma-ws
            fnGetNonTerminal("X-YWord-separator").AddProduction(
                CreateProduction(fnGetElement("comma-ws")));



            // external-anchored-ending = Title-ending
            fnGetNonTerminal("external-anchored-ending").AddProduction(
                CreateProduction(fnGetElement("Title-ending")));


            // external-anchored-range = Title-range
            fnGetNonTerminal("external-anchored-range").AddProduction(
                CreateProduction(fnGetElement("Title-range")));


            // anchored-ending = internal-anchored-ending
            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement("internal-anchored-ending")));
            // anchored-ending = external-anchored-ending
            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction(fnGetElement("external-anchored-ending")));


            // anchored-range = internal-anchored-range
            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement("internal-anchored-range")));
            // anchored-range = external-anchored-range
            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));



            // next-SubLetter = anchored-range
            fnGetNonTerminal("next-SubLetter").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            // next-SubLetter = SubLetter-range
            fnGetNonTerminal("next-SubLetter").AddProduction(
                CreateProduction(fnGetElement("SubLetter-range")));


            // more-SubLetter-ending = list-separator next-SubLetter as next
            if (parseType != ParseType.Detect)
            {
                // List continuation after a second-level letter range end, such as the , d in
                // 12b-c, d. list-separator consumes the comma or semicolon with the whitespace it
                // requires afterwards, and the next item is either another second-level letter
                // range or a title-anchored range, passed through AsNext. In a Detect grammar this
                // alternative is left out, which leaves only the optional undefined one.
                fnGetNonTerminal("more-SubLetter-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-SubLetter").Transform(GrammarParsingResult.AsNext)));
            }

            // more-SubLetter-ending = undefined?
            fnGetNonTerminal("more-SubLetter-ending").AddProduction(
                CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));


            // SubLetter-ending-cont = more-SubLetter-ending?
            fnGetNonTerminal("SubLetter-ending-cont").AddProduction(
                CreateProduction(fnGetElement("more-SubLetter-ending").AsOptional(GrammarParsingResult.Empty)));


            // SubLetter-default-ending-cont = SubLetter-ending-cont
            fnGetNonTerminal("SubLetter-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("SubLetter-ending-cont")));

            // SubLetter-default-ending-cont = X-Y-separator SubSubLetter-ending-asc
            fnGetNonTerminal("SubLetter-default-ending-cont").AddProduction(
                CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("SubSubLetter-ending-asc")));

            // SubLetter-default-ending-cont = letter-number-separator SubSubNumber-ending-asc
            fnGetNonTerminal("SubLetter-default-ending-cont").AddProduction(
                CreateProduction(
                    fnGetElement("letter-number-separator"),
                    fnGetElement("SubSubNumber-ending-asc")));

            // desc-from-SubLetter-ending = end-Text-default letter-number-separator
            fnGetNonTerminal("desc-from-SubLetter-ending").AddProduction(
                CreateProduction(
                    fnGetElement("end-Text-default"),
                    fnGetElement("letter-number-separator")));


            // SubLetter-ending-asc = end-SubLetter-default SubLetter-default-ending-cont
            fnGetNonTerminal("SubLetter-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-SubLetter-default"),
                    fnGetElement("SubLetter-default-ending-cont")));


            // SubLetter-ending = anchored-ending
            fnGetNonTerminal("SubLetter-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));
            // SubLetter-ending = end-SubLetter-default more-SubLetter-ending?
            fnGetNonTerminal("SubLetter-ending").AddProduction(
                CreateProduction(fnGetElement("end-SubLetter-default"),
                                 fnGetElement("more-SubLetter-ending").AsOptional(GrammarParsingResult.Empty)));
            // SubLetter-ending = desc-from-SubLetter-ending SubLetter-ending-asc
            fnGetNonTerminal("SubLetter-ending").AddProduction(
                CreateProduction(fnGetElement("desc-from-SubLetter-ending"),
                                 fnGetElement("SubLetter-ending-asc")));


            // Continuations after a starting second-level letter: a list item, a range to an
            // anchored end, or a range to another second-level letter. range-separator is the dash
            // rule, which accepts any \p{Pd} dash with optional whitespace around it. 12b-c sets
            // start-field1 12, start-field3 b and end-field3 c. 12b-13c instead goes through
            // desc-from-SubLetter-ending and also sets end-field1 13. Between a number and a
            // letter the separator is letter-number-separator, which may be empty, so 12b, 12.b
            // and 12:b all reach SubLetter-asc.
            if (parseType != ParseType.Detect)
            {
                // more-SubLetter = list-separator next-SubLetter as next
                fnGetNonTerminal("more-SubLetter").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-SubLetter").Transform(GrammarParsingResult.AsNext)));
            }

            // more-SubLetter = range-separator anchored-ending
            fnGetNonTerminal("more-SubLetter").AddProduction(
                CreateProduction(fnGetElement("range-separator"),
                                 fnGetElement("anchored-ending")));

            // more-SubLetter = range-separator SubLetter-ending
            fnGetNonTerminal("more-SubLetter").AddProduction(
                CreateProduction(fnGetElement("range-separator"),
                                 fnGetElement("SubLetter-ending")));


            // SubLetter-cont = more-SubLetter?
            fnGetNonTerminal("SubLetter-cont").AddProduction(
                CreateProduction(fnGetElement("more-SubLetter").AsOptional(GrammarParsingResult.Empty)));

            // SubLetter-default-cont = SubLetter-cont
            fnGetNonTerminal("SubLetter-default-cont").AddProduction(
                CreateProduction(fnGetElement("SubLetter-cont")));

            // SubLetter-default-cont = X-Y-separator SubSubLetter-asc
            fnGetNonTerminal("SubLetter-default-cont").AddProduction(
                CreateProduction(fnGetElement("X-Y-separator"),
                                 fnGetElement("SubSubLetter-asc")));

            // SubLetter-default-cont = letter-number-separator SubSubNumber-asc
            fnGetNonTerminal("SubLetter-default-cont").AddProduction(
                CreateProduction(fnGetElement("letter-number-separator"),
                                 fnGetElement("SubSubNumber-asc")));

            // desc-from-SubLetter = start-Text-default letter-number-separator
            fnGetNonTerminal("desc-from-SubLetter").AddProduction(
                CreateProduction(fnGetElement("start-Text-default"),
                                 fnGetElement("letter-number-separator")));

            // SubLetter-asc = start-SubLetter-default SubLetter-default-cont
            fnGetNonTerminal("SubLetter-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-SubLetter-default"),
                    fnGetElement("SubLetter-default-cont")));


            // SubLetter-range = start-SubLetter-default more-SubLetter?
            fnGetNonTerminal("SubLetter-range").AddProduction(
                CreateProduction(fnGetElement("start-SubLetter-default"), 
                                 fnGetElement("more-SubLetter").AsOptional(GrammarParsingResult.Empty)));

            // SubLetter-range = desc-from-SubLetter SubLetter-asc
            fnGetNonTerminal("SubLetter-range").AddProduction(
                CreateProduction(fnGetElement("desc-from-SubLetter"), 
                                 fnGetElement("SubLetter-asc")));



            // next-SubSubLetter = anchored-range
            fnGetNonTerminal("next-SubSubLetter").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            // next-SubSubLetter = SubSubLetter-range
            fnGetNonTerminal("next-SubSubLetter").AddProduction(
                CreateProduction(fnGetElement("SubSubLetter-range")));


            // more-SubSubLetter-ending = list-separator next-SubSubLetter as next
            if (parseType != ParseType.Detect)
            {
                // The same list continuation as at the other levels, here after a third-level
                // letter range end. The AsNext item may be a title-anchored range or another
                // SubSubLetter-range, which can restate higher levels through
                // desc-from-SubSubLetter. It is excluded from Detect.
                fnGetNonTerminal("more-SubSubLetter-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-SubSubLetter").Transform(GrammarParsingResult.AsNext)));
            }

            // more-SubSubLetter-ending = undefined?
            fnGetNonTerminal("more-SubSubLetter-ending").AddProduction(
                CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

            // SubSubLetter-ending-cont = more-SubSubLetter-ending?
            fnGetNonTerminal("SubSubLetter-ending-cont").AddProduction(
                CreateProduction(fnGetElement("more-SubSubLetter-ending").AsOptional(GrammarParsingResult.Empty)));

            // SubSubLetter-default-ending-cont = SubSubLetter-ending-cont
            fnGetNonTerminal("SubSubLetter-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("SubSubLetter-ending-cont")));

            // desc-from-SubSubLetter-ending = desc-from-SubLetter-ending? end-SubLetter-default X-Y-separator
            fnGetNonTerminal("desc-from-SubSubLetter-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubLetter-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-SubLetter-default"),
                    fnGetElement("X-Y-separator")));

            // desc-from-SubSubLetter-ending = desc-from-SubNumber-ending? end-SubNumber-default letter-number-separator
            fnGetNonTerminal("desc-from-SubSubLetter-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubNumber-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-SubNumber-default"),
                    fnGetElement("letter-number-separator")));

            // SubSubLetter-ending-asc = end-SubSubLetter-default SubSubLetter-default-ending-cont
            fnGetNonTerminal("SubSubLetter-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-SubSubLetter-default"),
                    fnGetElement("SubSubLetter-default-ending-cont")));


            // SubSubLetter-ending = anchored-ending
            fnGetNonTerminal("SubSubLetter-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));
            // SubSubLetter-ending = desc-from-SubSubLetter-ending? SubSubLetter-ending-asc
            fnGetNonTerminal("SubSubLetter-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubSubLetter-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("SubSubLetter-ending-asc")));


            // Third-level letter continuations. A letter after a second-level number joins through
            // letter-number-separator, which may be empty, while a letter after a second-level
            // letter needs X-Y-separator, which is whitespace, a period or a colon and has no
            // empty alternative. 12.3b-c sets start-field5 b and end-field5 c; 12.3b-4c restates
            // the second level through desc-from-SubSubLetter-ending and sets end-field2 4 before
            // end-field5 c.
            if (parseType != ParseType.Detect)
            {
                // more-SubSubLetter = list-separator next-SubSubLetter as next
                fnGetNonTerminal("more-SubSubLetter").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-SubSubLetter").Transform(GrammarParsingResult.AsNext)));
            }

            // more-SubSubLetter = range-separator anchored-ending
            fnGetNonTerminal("more-SubSubLetter").AddProduction(
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending")));

            // more-SubSubLetter = range-separator SubSubLetter-ending
            fnGetNonTerminal("more-SubSubLetter").AddProduction(
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("SubSubLetter-ending")));

            // SubSubLetter-cont = more-SubSubLetter?
            fnGetNonTerminal("SubSubLetter-cont").AddProduction(
                CreateProduction(fnGetElement("more-SubSubLetter").AsOptional(GrammarParsingResult.Empty)));

            // SubSubLetter-default-cont = SubSubLetter-cont
            fnGetNonTerminal("SubSubLetter-default-cont").AddProduction(
                CreateProduction(fnGetElement("SubSubLetter-cont")));

            // desc-from-SubSubLetter = desc-from-SubLetter? start-SubLetter-default X-Y-separator
            fnGetNonTerminal("desc-from-SubSubLetter").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubLetter").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-SubLetter-default"),
                    fnGetElement("X-Y-separator")));

            // desc-from-SubSubLetter = desc-from-SubNumber? start-SubNumber-default letter-number-separator
            fnGetNonTerminal("desc-from-SubSubLetter").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubNumber").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-SubNumber-default"),
                    fnGetElement("letter-number-separator")));

            // SubSubLetter-asc = start-SubSubLetter-default SubSubLetter-default-cont
            fnGetNonTerminal("SubSubLetter-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-SubSubLetter-default"),
                    fnGetElement("SubSubLetter-default-cont")));


            // SubSubLetter-range = desc-from-SubSubLetter? SubSubLetter-asc
            fnGetNonTerminal("SubSubLetter-range").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubSubLetter").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("SubSubLetter-asc")));


            // next-SubSubNumber = anchored-range
            fnGetNonTerminal("next-SubSubNumber").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            // next-SubSubNumber = SubSubNumber-range
            fnGetNonTerminal("next-SubSubNumber").AddProduction(
                CreateProduction(fnGetElement("SubSubNumber-range")));


            // more-SubSubNumber-ending = list-separator next-SubSubNumber as next
            if (parseType != ParseType.Detect)
            {
                // List continuation after a third-level number range end, such as the , 5 in
                // 12.3.1-2, 5. The item is a SubSubNumber-range or a title-anchored range tagged
                // through AsNext, and it is absent when building for Detect.
                fnGetNonTerminal("more-SubSubNumber-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-SubSubNumber").Transform(GrammarParsingResult.AsNext)));
            }

            // more-SubSubNumber-ending = undefined?
            fnGetNonTerminal("more-SubSubNumber-ending").AddProduction(
                CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
            

            // SubSubNumber-ending-cont = more-SubSubNumber-ending?
            fnGetNonTerminal("SubSubNumber-ending-cont").AddProduction(
                CreateProduction(fnGetElement("more-SubSubNumber-ending").AsOptional(GrammarParsingResult.Empty)));


            // SubSubNumber-default-ending-cont = SubSubNumber-ending-cont
            fnGetNonTerminal("SubSubNumber-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("SubSubNumber-ending-cont")));

            // desc-from-SubSubNumber-ending = desc-from-SubLetter-ending? end-SubLetter-default letter-number-separator
            fnGetNonTerminal("desc-from-SubSubNumber-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubLetter-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-SubLetter-default"),
                    fnGetElement("letter-number-separator")));

            // desc-from-SubSubNumber-ending = desc-from-SubNumber-ending? end-SubNumber-default X-Y-separator
            fnGetNonTerminal("desc-from-SubSubNumber-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubNumber-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("end-SubNumber-default"),
                    fnGetElement("X-Y-separator")));


            // SubSubNumber-ending-asc = end-SubSubNumber-default SubSubNumber-default-ending-cont
            fnGetNonTerminal("SubSubNumber-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-SubSubNumber-default"),
                    fnGetElement("SubSubNumber-default-ending-cont")));


            // SubSubNumber-ending = anchored-ending
            fnGetNonTerminal("SubSubNumber-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));
            // SubSubNumber-ending = desc-from-SubSubNumber-ending? SubSubNumber-ending-asc
            fnGetNonTerminal("SubSubNumber-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubSubNumber-ending").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("SubSubNumber-ending-asc")));


            // Third-level number continuations. 12.3.1-2 reaches here through X-Y-separator
            // between the two numbers and sets start-field4 1 and end-field4 2; 12b.1-2 comes in
            // through letter-number-separator after the letter. An end like 12.3.1-4.2 can restate
            // the second level through desc-from-SubSubNumber-ending, setting end-field2 4 before
            // end-field4 2.
            if (parseType != ParseType.Detect)
            {
                // more-SubSubNumber = list-separator next-SubSubNumber as next
                fnGetNonTerminal("more-SubSubNumber").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-SubSubNumber").Transform(GrammarParsingResult.AsNext)));
            }

            // more-SubSubNumber = range-separator anchored-ending
            fnGetNonTerminal("more-SubSubNumber").AddProduction(
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending")));

            // more-SubSubNumber = range-separator SubSubNumber-ending
            fnGetNonTerminal("more-SubSubNumber").AddProduction(
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("SubSubNumber-ending")));


            // SubSubNumber-cont = more-SubSubNumber?
            fnGetNonTerminal("SubSubNumber-cont").AddProduction(
                CreateProduction(fnGetElement("more-SubSubNumber").AsOptional(GrammarParsingResult.Empty)));
            
            // SubSubNumber-default-cont = SubSubNumber-cont
            fnGetNonTerminal("SubSubNumber-default-cont").AddProduction(
                CreateProduction(fnGetElement("SubSubNumber-cont")));

            // desc-from-SubSubNumber = desc-from-SubLetter? start-SubLetter-default letter-number-separator
            fnGetNonTerminal("desc-from-SubSubNumber").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubLetter").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-SubLetter-default"),
                    fnGetElement("letter-number-separator")));

            // desc-from-SubSubNumber = desc-from-SubNumber? start-SubNumber-default X-Y-separator
            fnGetNonTerminal("desc-from-SubSubNumber").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubNumber").AsOptional(GrammarParsingResult.Empty),
                    fnGetElement("start-SubNumber-default"),
                    fnGetElement("X-Y-separator")));

            // SubSubNumber-asc = start-SubSubNumber-default SubSubNumber-default-cont
            fnGetNonTerminal("SubSubNumber-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-SubSubNumber-default"),
                    fnGetElement("SubSubNumber-default-cont")));


            // SubSubNumber-range = desc-from-SubSubNumber? SubSubNumber-asc
            fnGetNonTerminal("SubSubNumber-range").AddProduction(
                CreateProduction(fnGetElement("desc-from-SubSubNumber").AsOptional(GrammarParsingResult.Empty), fnGetElement("SubSubNumber-asc")));


            // next-SubNumber = anchored-range
            fnGetNonTerminal("next-SubNumber").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            // next-SubNumber = SubNumber-range
            fnGetNonTerminal("next-SubNumber").AddProduction(
                CreateProduction(fnGetElement("SubNumber-range")));

            // more-SubNumber-ending = list-separator next-SubNumber as next
            if (parseType != ParseType.Detect)
            {
                // List continuation after a second-level number range end, such as the ; 7 in
                // 12.3-5; 7. semicolon-ws and comma-ws both demand whitespace after the mark, so a
                // bare 5,7 is not split here. The list alternative is added only when parseType is
                // not Detect.
                fnGetNonTerminal("more-SubNumber-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-SubNumber").Transform(GrammarParsingResult.AsNext)));
            }

            // more-SubNumber-ending = undefined?
            fnGetNonTerminal("more-SubNumber-ending").AddProduction(
                CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));


            // SubNumber-ending-cont = more-SubNumber-ending?
            fnGetNonTerminal("SubNumber-ending-cont").AddProduction(
                CreateProduction(fnGetElement("more-SubNumber-ending").AsOptional(GrammarParsingResult.Empty)));


            // SubNumber-default-ending-cont = SubNumber-ending-cont
            fnGetNonTerminal("SubNumber-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("SubNumber-ending-cont")));

            // SubNumber-default-ending-cont = letter-number-separator SubSubLetter-ending-asc
            fnGetNonTerminal("SubNumber-default-ending-cont").AddProduction(
                CreateProduction(
                    fnGetElement("letter-number-separator"),
                    fnGetElement("SubSubLetter-ending-asc")));

            // SubNumber-default-ending-cont = X-Y-separator SubSubNumber-ending-asc
            fnGetNonTerminal("SubNumber-default-ending-cont").AddProduction(
                CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("SubSubNumber-ending-asc")));


            // desc-from-SubNumber-ending = end-Text-default X-Y-separator
            fnGetNonTerminal("desc-from-SubNumber-ending").AddProduction(
                CreateProduction(
                    fnGetElement("end-Text-default"),
                    fnGetElement("X-Y-separator")));


            // SubNumber-ending-asc = end-SubNumber-default SubNumber-default-ending-cont
            fnGetNonTerminal("SubNumber-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-SubNumber-default"),
                    fnGetElement("SubNumber-default-ending-cont")));


            // SubNumber-ending = anchored-ending
            fnGetNonTerminal("SubNumber-ending").AddProduction(
                CreateProduction(fnGetElement("anchored-ending")));
            // SubNumber-ending = end-SubNumber-default more-SubNumber-ending?
            fnGetNonTerminal("SubNumber-ending").AddProduction(
                CreateProduction(
                    fnGetElement("end-SubNumber-default"),
                    fnGetElement("more-SubNumber-ending").AsOptional(GrammarParsingResult.Empty)));
            // SubNumber-ending = desc-from-SubNumber-ending SubNumber-ending-asc
            fnGetNonTerminal("SubNumber-ending").AddProduction(
                CreateProduction(
                    fnGetElement("desc-from-SubNumber-ending"),
                    fnGetElement("SubNumber-ending-asc")));


            // Continuations after a starting second-level number, tried as list item, range to an
            // anchored end, then range to another second-level number. 12.3-5 ends through
            // end-SubNumber-default and sets only end-field2 5. 12.3-13.5 goes through
            // desc-from-SubNumber-ending and sets end-field1 13 and end-field2 5. With a list,
            // 12.3, 5 adds a next item whose start-field2 is 5.
            if (parseType != ParseType.Detect)
            {
                // more-SubNumber = list-separator next-SubNumber as next
                fnGetNonTerminal("more-SubNumber").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-SubNumber").Transform(GrammarParsingResult.AsNext)));
            }

            // more-SubNumber = range-separator anchored-ending
            fnGetNonTerminal("more-SubNumber").AddProduction(
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending")));

            // more-SubNumber = range-separator SubNumber-ending
            fnGetNonTerminal("more-SubNumber").AddProduction(
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("SubNumber-ending")));


            // SubNumber-cont = more-SubNumber?
            fnGetNonTerminal("SubNumber-cont").AddProduction(
                CreateProduction(fnGetElement("more-SubNumber").AsOptional(GrammarParsingResult.Empty)));

            // SubNumber-default-cont = SubNumber-cont
            fnGetNonTerminal("SubNumber-default-cont").AddProduction(
                CreateProduction(fnGetElement("SubNumber-cont")));

            // SubNumber-default-cont = letter-number-separator SubSubLetter-asc
            fnGetNonTerminal("SubNumber-default-cont").AddProduction(
                CreateProduction(
                    fnGetElement("letter-number-separator"),
                    fnGetElement("SubSubLetter-asc")));

            // SubNumber-default-cont = X-Y-separator SubSubNumber-asc
            fnGetNonTerminal("SubNumber-default-cont").AddProduction(
                CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("SubSubNumber-asc")));


            // desc-from-SubNumber = start-Text-default X-Y-separator
            fnGetNonTerminal("desc-from-SubNumber").AddProduction(
                CreateProduction(
                    fnGetElement("start-Text-default"),
                    fnGetElement("X-Y-separator")));


            // SubNumber-asc = start-SubNumber-default SubNumber-default-cont
            fnGetNonTerminal("SubNumber-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-SubNumber-default"), 
                    fnGetElement("SubNumber-default-cont")));


            // SubNumber-range = start-SubNumber-default more-SubNumber?
            fnGetNonTerminal("SubNumber-range").AddProduction(
                CreateProduction(fnGetElement("start-SubNumber-default"), 
                                 fnGetElement("more-SubNumber").AsOptional(GrammarParsingResult.Empty)));

            // SubNumber-range = desc-from-SubNumber SubNumber-asc
            fnGetNonTerminal("SubNumber-range").AddProduction(
                CreateProduction(fnGetElement("desc-from-SubNumber"), 
                                 fnGetElement("SubNumber-asc")));



            // next-Text = anchored-range
            fnGetNonTerminal("next-Text").AddProduction(
                CreateProduction(fnGetElement("anchored-range")));
            // next-Text = Text-range
            fnGetNonTerminal("next-Text").AddProduction(
                CreateProduction(fnGetElement("Text-range")));
            
            // After a top-level range end, a list separator may introduce another Text-range or an
            // anchored range, such as the , 20 in 12-15, 20. Only this list form is left out for
            // Detect; the optional undefined alternative below is always added.
            if (parseType != ParseType.Detect)
            {
                // more-Text-ending = list-separator next-Text as next
                fnGetNonTerminal("more-Text-ending").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)));
            }

            // more-Text-ending = undefined?
            fnGetNonTerminal("more-Text-ending").AddProduction(
                CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));


            // Text-ending-cont = more-Text-ending?
            fnGetNonTerminal("Text-ending-cont").AddProduction(
                CreateProduction(fnGetElement("more-Text-ending").AsOptional(GrammarParsingResult.Empty)));


            // Text-default-ending-cont = Text-ending-cont
            fnGetNonTerminal("Text-default-ending-cont").AddProduction(
                CreateProduction(fnGetElement("Text-ending-cont")));

            // Text-default-ending-cont = letter-number-separator SubLetter-ending-asc
            fnGetNonTerminal("Text-default-ending-cont").AddProduction(
                CreateProduction(
                    fnGetElement("letter-number-separator"),
                    fnGetElement("SubLetter-ending-asc")));

            // Text-default-ending-cont = X-Y-separator SubNumber-ending-asc
            fnGetNonTerminal("Text-default-ending-cont").AddProduction(
                CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("SubNumber-ending-asc")));


            // Text-ending-asc = end-Text-default Text-default-ending-cont
            fnGetNonTerminal("Text-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("end-Text-default"),
                    fnGetElement("Text-default-ending-cont")));


            // Text-ending = Text-ending-asc
            fnGetNonTerminal("Text-ending").AddProduction(
                CreateProduction(fnGetElement("Text-ending-asc")));


            // Continuations after a starting main number. 12-15 sets start-field1 12 and
            // end-field1 15, and 12-15.2 descends through Text-default-ending-cont into
            // SubNumber-ending-asc to set end-field2 2 as well. Text-ending has no desc-from step
            // like the lower levels, because the main number is the top of the hierarchy.
            if (parseType != ParseType.Detect)
            {
                // more-Text = list-separator next-Text as next
                fnGetNonTerminal("more-Text").AddProduction(
                    CreateProduction(
                        fnGetElement("list-separator"),
                        fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)));
            }

            // more-Text = range-separator anchored-ending
            fnGetNonTerminal("more-Text").AddProduction(
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending")));

            // more-Text = range-separator Text-ending
            fnGetNonTerminal("more-Text").AddProduction(
                CreateProduction(
                    fnGetElement("range-separator"),
                    fnGetElement("Text-ending")));


            // Text-cont = more-Text?
            fnGetNonTerminal("Text-cont").AddProduction(
                CreateProduction(
                    fnGetElement("more-Text").AsOptional(GrammarParsingResult.Empty)));

            // Text-default-cont = Text-cont
            fnGetNonTerminal("Text-default-cont").AddProduction(
                CreateProduction(fnGetElement("Text-cont")));

            // Text-default-cont = letter-number-separator SubLetter-asc
            fnGetNonTerminal("Text-default-cont").AddProduction(
                CreateProduction(
                    fnGetElement("letter-number-separator"),
                    fnGetElement("SubLetter-asc")));

            // Text-default-cont = X-Y-separator SubNumber-asc
            fnGetNonTerminal("Text-default-cont").AddProduction(
                CreateProduction(
                    fnGetElement("X-Y-separator"),
                    fnGetElement("SubNumber-asc")));


            // Text-asc = start-Text-default Text-default-cont
            fnGetNonTerminal("Text-asc").AddProduction(
                CreateProduction(
                    fnGetElement("start-Text-default"),
                    fnGetElement("Text-default-cont")));


            // Text-range = Text-asc
            fnGetNonTerminal("Text-range").AddProduction(
                CreateProduction(fnGetElement("Text-asc")));


            // Title-default-ending-cont = X-YWord-separator Text-ending-asc
            fnGetNonTerminal("Title-default-ending-cont").AddProduction(
                CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Text-ending-asc")));


            // Title-ending-asc = Title-default Title-default-ending-cont
            fnGetNonTerminal("Title-ending-asc").AddProduction(
                CreateProduction(
                    fnGetElement("Title-default"),
                    fnGetElement("Title-default-ending-cont")));


            // Title-ending = Title-ending-asc
            fnGetNonTerminal("Title-ending").AddProduction(
                CreateProduction(fnGetElement("Title-ending-asc")));


            // Title-default-cont = X-YWord-separator Text-asc
            fnGetNonTerminal("Title-default-cont").AddProduction(
                CreateProduction(
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Text-asc")));


            // Title-asc = Title-default Title-default-cont
            fnGetNonTerminal("Title-asc").AddProduction(
                CreateProduction(
                    fnGetElement("Title-default"),
                    fnGetElement("Title-default-cont")));


            // Title-range = Title-asc
            fnGetNonTerminal("Title-range").AddProduction(
                CreateProduction(fnGetElement("Title-asc")));




            // start
            Production<T_symbol, T_code> psStart = CreateProduction(parseType, 80, 80, null, fnGetElement("Text-range"));
            // The parse type and the two numeric arguments are passed to CreateProduction, and the
            // result is checked for null. When it is null, a bare Text-range start rule is not
            // added to detect, and detection rests on the anchored form added next.
            if (psStart != null)
            {
                fnGetNonTerminal("detect").AddProduction(psStart);
            }

            // Title-anchored references are added to detect in every case, whatever
            // CreateProduction returned above.
            fnGetNonTerminal("detect").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));


            // parse-none reuses the detect rules unchanged.
            fnGetNonTerminal("parse-none").AddProduction(
                CreateProduction(fnGetElement("detect")));



            // parse-data-type = external-anchored-range
            fnGetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));

            // parse-data-type = Text-range
            fnGetNonTerminal("parse-data-type").AddProduction(
                CreateProduction(fnGetElement("Text-range")));



            // parse-level0-anchors = external-anchored-range
            fnGetNonTerminal("parse-level0-anchors").AddProduction(
                CreateProduction(fnGetElement("external-anchored-range")));


            // parse-level0 = parse-level0-anchors
            fnGetNonTerminal("parse-level0").AddProduction(
                CreateProduction(fnGetElement("parse-level0-anchors")));

            // parse-level1-anchors = parse-level0-anchors
            fnGetNonTerminal("parse-level1-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level0-anchors")));

            // parse-level1 = parse-level1-anchors
            fnGetNonTerminal("parse-level1").AddProduction(
                CreateProduction(fnGetElement("parse-level1-anchors")));

            // parse-level1 = Text-range
            fnGetNonTerminal("parse-level1").AddProduction(
                CreateProduction(fnGetElement("Text-range")));


            // parse-level2-anchors = parse-level1-anchors
            fnGetNonTerminal("parse-level2-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level1-anchors")));

            // parse-level2 = parse-level2-anchors
            fnGetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("parse-level2-anchors")));

            // parse-level2 = SubNumber-range
            fnGetNonTerminal("parse-level2").AddProduction(
                CreateProduction(fnGetElement("SubNumber-range")));


            // parse-level3-anchors = parse-level2-anchors
            fnGetNonTerminal("parse-level3-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level2-anchors")));

            // parse-level3 = parse-level3-anchors
            fnGetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("parse-level3-anchors")));

            // parse-level3 = SubLetter-range
            fnGetNonTerminal("parse-level3").AddProduction(
                CreateProduction(fnGetElement("SubLetter-range")));


            // parse-level4-anchors = parse-level3-anchors
            fnGetNonTerminal("parse-level4-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level3-anchors")));

            // parse-level4 = parse-level4-anchors
            fnGetNonTerminal("parse-level4").AddProduction(
                CreateProduction(fnGetElement("parse-level4-anchors")));

            // parse-level4 = SubSubNumber-range
            fnGetNonTerminal("parse-level4").AddProduction(
                CreateProduction(fnGetElement("SubSubNumber-range")));


            // parse-level5-anchors = parse-level4-anchors
            fnGetNonTerminal("parse-level5-anchors").AddProduction(
                CreateProduction(fnGetElement("parse-level4-anchors")));

            // parse-level5 = parse-level5-anchors
            fnGetNonTerminal("parse-level5").AddProduction(
                CreateProduction(fnGetElement("parse-level5-anchors")));

            // parse-level5 = SubSubLetter-range
            fnGetNonTerminal("parse-level5").AddProduction(
                CreateProduction(fnGetElement("SubSubLetter-range")));

            // The level roots nest through the -anchors chain, since parse-level5-anchors leads
            // down to parse-level0-anchors and so to external-anchored-range. Every parse-levelN
            // therefore accepts title-anchored input, and each level from 1 to 5 adds the range
            // rule that starts at its own field: Text, SubNumber, SubLetter, SubSubNumber and
            // SubSubLetter, in field order 1 to 5. parse-data-type accepts either an anchored
            // range or a Text-range.
            return dictElements;
        }
    }
}
