/*
 * Defines a grammar-driven reference data type whose points hold up to eight numeric levels, from
 * a division number down to a repeated-letter statement marker. GenerateGrammar builds a
 * dictionary of named grammar elements: terminals, separators and, for each level, ascending,
 * descending-prefix, range, ending and list forms. It also exposes entry points such as detect,
 * parse-none, parse-data-type and parse-level0 through parse-level8. Productions tag parsed values
 * with the start-field and end-field names listed by StartHierarchy and EndHierarchy.
 * PointToStringData and PointValuesFromStringData convert a point's values to and from a dotted
 * storage string, and DeterminePointRenderCase adds a per-division suffix to the base render case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Class BabylonianTalmudDataType.
    /// </summary>
    public sealed class BabylonianTalmudDataType : GrammarDrivenDataTypeBase
    {
        #region Overrides of GrammarDrivenDataTypeBase
        /// <summary>
        /// Gets the start hierarchy.
        /// </summary>
        /// <value>The start hierarchy.</value>
        protected override string[] StartHierarchy
        {
            // Builds a new array on every read, so no caller shares or can alter another's copy.
            // Element i names the start field of level i+1. The productions in GenerateGrammar tag
            // values with these exact strings through AsField: start-field1 for the division
            // table, start-field2 for a tractate table, and so on down to start-field8 for the
            // repeated-letter statement. Renaming an entry here means renaming it in every
            // matching AsField call.
            get { return new [] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7", "start-field8" }; }
        }

        /// <summary>
        /// Gets the end hierarchy.
        /// </summary>
        /// <value>The end hierarchy.</value>
        protected override string[] EndHierarchy
        {
            // The end-side counterpart of StartHierarchy, also rebuilt on every read. The end-*
            // non-terminals in GenerateGrammar tag the closing value of a range with these names.
            // Level order must stay aligned with StartHierarchy, because index i in both arrays
            // refers to the same level.
            get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7", "end-field8" }; }
        }

        /// <summary>
        /// Generates the grammar.
        /// </summary>
        /// <param name="culture">The current culture in use.</param>
        /// <param name="parseType">The type of parsing to perform.</param>
        /// <returns>System.Collections.Generic.Dictionary&lt;System.String, IProductionElement&lt;System.String, GrammarParsingResult&gt;&gt;.</returns>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Maps element names to grammar elements; this dictionary is the method's result.
            // Dictionary.Add throws ArgumentException on a duplicate key. Every element registered
            // with Add must therefore go in before anything calls fnGetElement with that name;
            // otherwise the helper will already have stored a NonTerminal under it.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>( );

            // helper
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                ( str => dictElements.GetOrAddValue( str, ( ) => new NonTerminal<string, GrammarParsingResult>( str ) ) );

            // fnGetElement, just above, returns the stored element for a name or creates, stores
            // and returns an empty NonTerminal. This lets a production refer to a non-terminal
            // whose own productions are added further down. fnGetNonTerminal casts that result
            // with 'as', so a name already bound to any element that is not a NonTerminal<string,
            // GrammarParsingResult> yields null. The following AddProduction call then fails with
            // a NullReferenceException, so use it only for names meant as non-terminals.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = ( str => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult> );

            // add the required elements to the grammar
            dictElements.Add( "ws", GrammarDrivenDataTypeBase.Whitespace );
            // Shared numeral elements from the base class go under fixed names, alongside the
            // whitespace element registered just above. The level productions below pick among
            // them: arabic for chapters, verses and paragraphs, upper or lower roman for
            // propositions, and upper or lower single letters for verse letters.
            dictElements.Add( "upper-roman", GrammarDrivenDataTypeBase.UpperRomanNumber );
            dictElements.Add( "lower-roman", GrammarDrivenDataTypeBase.LowerRomanNumber );
            dictElements.Add( "arabic", GrammarDrivenDataTypeBase.ArabicNumber );
            dictElements.Add( "upper-letter", GrammarDrivenDataTypeBase.UpperLetterNumber );
            dictElements.Add( "lower-letter", GrammarDrivenDataTypeBase.LowerLetterNumber );

            // Builds a three-part number from a digit group matched against one or two digits, a
            // comma matched through MatchString, and a group matched against three digits. The
            // value is list[0] * 1000 + list[2], skipping the comma at index 1, and Original
            // concatenates all three pieces. For the pieces "12", "," and "345" this gives
            // NumericValue 12345 and Original "12,345". Each digit terminal gets its value from
            // int.Parse of its own token.
            dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal =>
            {
                nonTerminal.AddProduction( 
                    new Production<string, GrammarParsingResult>( 
                        list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) ) { NumberStyle = NumberStyle.Arabic, NumericValue = list[ 0 ].NumericValue * 1000 + list[ 2 ].NumericValue },
                        new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{1,2}" ) ),
                        MatchString( ",", culture, parseType ),
                        new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{3}" ) )
                ) );
            } ) );

            // Must run before the first fnGetElement call for lower-letter-extended or
            // upper-letter-extended, which the statement-level productions make. Otherwise the
            // helper would create empty NonTerminals under those names, and the Add calls in
            // AddTerminals would throw on the duplicate keys.
            AddTerminals( dictElements, culture, parseType );

            // add divisions

            dictElements.Add( "work-table", ValuesFromTitleTable( culture, parseType, "work-table", "work" ) );
            // ValuesFromTitleTable supplies an element matching the entries of a named title
            // table. work-table feeds Work-default with no AsField transform, while division-table
            // feeds the division level, field1 on both the start and end side.
            dictElements.Add( "division-table", ValuesFromTitleTable( culture, parseType, "division-table", "division" ) );

            // Builds one tractate table per division. Each table is used only by tractate
            // productions carrying the division number that DeterminePointRenderCase maps to the
            // same name: zeraim 1, moed 2, nashim 3, nezaqin 4, qodashin 5, toharot 6. Adding or
            // renumbering a division means changing the table list, both tractate blocks and that
            // switch together.
            dictElements.Add( "zeraim-table", ValuesFromTitleTable( culture, parseType, "zeraim-table", "zeraim" ) );
            dictElements.Add( "moed-table", ValuesFromTitleTable( culture, parseType, "moed-table", "moed" ) );
            dictElements.Add( "nashim-table", ValuesFromTitleTable( culture, parseType, "nashim-table", "nashim" ) );
            dictElements.Add( "nezaqin-table", ValuesFromTitleTable( culture, parseType, "nezaqin-table", "nezaqin" ) );
            dictElements.Add( "qodashin-table", ValuesFromTitleTable( culture, parseType, "qodashin-table", "qodashin" ) );
            dictElements.Add( "toharot-table", ValuesFromTitleTable( culture, parseType, "toharot-table", "toharot" ) );

            // \p{Pd} matches any Unicode dash-punctuation character, such as hyphen-minus, en dash
            // or em dash. It may have whitespace on either side; when that whitespace is absent,
            // the optional part yields GrammarParsingResult.Empty. This dash element becomes the
            // only alternative of range-separator, so every range in the grammar is written with
            // some kind of dash.
            var production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchRegex( @"\p{Pd}" ),
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "dash" ).AddProduction( production );

            // The period, like the colon after it, allows optional whitespace on both sides, so
            // "3.5", "3 . 5" and "3:5" all qualify. Both feed X-Y-separator; the period also feeds
            // XVerse-YProposition-separator, and both feed XChapter-YVerse-separator.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            
            fnGetNonTerminal( "period" ).AddProduction( production );

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("colon").AddProduction( production );

            // Unlike period and colon, the whitespace after the semicolon is required, not
            // optional. "1; 2" matches semicolon-ws, but "1;2" does not. comma-ws, built next,
            // follows the same rule for commas.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ";", culture, parseType ),
                fnGetElement( "ws" ) );
            
            fnGetNonTerminal( "semicolon-ws" ).AddProduction( production );

            // comma-ws serves two roles: it is a list separator, and it is also one alternative of
            // X-Y-separator and X-YWord-separator between levels. A comma followed by whitespace
            // can therefore either continue a list or step down a level, with the grammar's
            // alternatives deciding which.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws"));

            fnGetNonTerminal( "comma-ws" ).AddProduction( production );

            // add the productions that identify what are wanting to parse
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-letter-extended").Transform(GrammarParsingResult.AsField("end-field8")));
            // Statement level, field8: a run of up to five copies of one letter in either case,
            // using the extended terminals from AddTerminals. AsField tags the parsed value with
            // the field name, so the result lands in the right hierarchy slot. Each of the start
            // and end statement non-terminals gets two productions, one per letter case.
            fnGetNonTerminal("end-Statement-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-letter-extended").Transform(GrammarParsingResult.AsField("end-field8")));
            fnGetNonTerminal("end-Statement-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-letter-extended").Transform(GrammarParsingResult.AsField("start-field8")));
            fnGetNonTerminal("start-Statement-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-letter-extended").Transform(GrammarParsingResult.AsField("start-field8")));
            fnGetNonTerminal("start-Statement-default").AddProduction(production);

            // Paragraph level, field7: plain arabic numbers, one production each for the end and
            // start side.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field7")));
            fnGetNonTerminal("end-Paragraph-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field7")));
            fnGetNonTerminal("start-Paragraph-default").AddProduction(production);

            // Proposition level, field6: roman numerals. Each side gets one production for lower
            // case and one for upper case, so "iv" and "IV" are both accepted.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field6")));
            fnGetNonTerminal("end-Proposition-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field6")));
            fnGetNonTerminal("end-Proposition-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field6")));
            fnGetNonTerminal("start-Proposition-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field6")));
            fnGetNonTerminal("start-Proposition-default").AddProduction(production);

            // Verse-letter level, field5: the single-letter numerals from the base class. The
            // statement level uses the extended repeated-letter terminals instead.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5")));
            fnGetNonTerminal("end-VerseLetter-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field5")));
            fnGetNonTerminal("end-VerseLetter-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5")));
            fnGetNonTerminal("start-VerseLetter-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field5")));
            fnGetNonTerminal("start-VerseLetter-default").AddProduction(production);

            // end-Verse-VerseLetter is the verse number used when a verse letter follows it. It is
            // built with the plain CreateProduction and carries no field pair, unlike
            // end-Verse-default below.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNonTerminal("end-Verse-VerseLetter").AddProduction( production );

            // end-Verse-default is built through the parse-type-aware CreateProduction overload,
            // with the pair (end-field5, 0). Zero is the fifth value that PointToStringData leaves
            // out and PointValuesFromStringData puts back when no verse letter is stored, so a
            // verse written without a letter still fills slot five. The overload can return null,
            // and the production is added only when it doesn't.
            var production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field5", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));

            if (production1 != null)
                fnGetNonTerminal("end-Verse-default").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNonTerminal("start-Verse-VerseLetter").AddProduction( production );

            // The start-side twin of end-Verse-default. It pairs start-field5 with 0 and is added
            // only when the overload returns a production.
            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field5", 0) },
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));

            if (production1 != null)
                fnGetNonTerminal("start-Verse-default").AddProduction(production1);

            // Chapter level, field3: plain arabic numbers on both sides, with no field pairs and
            // no parse-type check.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerminal("end-Chapter-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerminal("start-Chapter-default").AddProduction(production);

            // End-side tractate productions, one per division table from toharot 6 down to zeraim
            // 1. Each pairs end-field1 with that division's number and tags the matched tractate
            // title as end-field2. Each result is checked for null before being added. The start
            // side repeats the same six entries with start-field names.
            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 6) },
                fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("end-field2")));

            if (production1 != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 5) },
                fnGetElement("qodashin-table").Transform(GrammarParsingResult.AsField("end-field2")));

            if (production1 != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 4) },
                fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("end-field2")));

            if (production1 != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 3) },
                fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("end-field2")));

            if (production1 != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 2) },
                fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("end-field2")));

            if (production1 != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("end-field1", 1) },
                fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("end-field2")));

            if (production1 != null)
                fnGetNonTerminal("end-Tractate-default").AddProduction(production1);

            // Start-side tractate block: the same six table-and-number pairings as the end side,
            // using start-field1 and start-field2. Keep the numbers identical on both sides and in
            // the DeterminePointRenderCase switch.
            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 6) },
                fnGetElement("toharot-table").Transform(GrammarParsingResult.AsField("start-field2")));

            if (production1 != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 5) },
                fnGetElement("qodashin-table").Transform(GrammarParsingResult.AsField("start-field2")));

            if (production1 != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 4) },
                fnGetElement("nezaqin-table").Transform(GrammarParsingResult.AsField("start-field2")));

            if (production1 != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 3) },
                fnGetElement("nashim-table").Transform(GrammarParsingResult.AsField("start-field2")));

            if (production1 != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 2) },
                fnGetElement("moed-table").Transform(GrammarParsingResult.AsField("start-field2")));

            if (production1 != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                null,
                null,
                new[] { new KeyValuePair<string, int>("start-field1", 1) },
                fnGetElement("zeraim-table").Transform(GrammarParsingResult.AsField("start-field2")));

            if (production1 != null)
                fnGetNonTerminal("start-Tractate-default").AddProduction(production1);

            // Division level, field1, comes straight from division-table with no pair. The Work
            // level, set up next, takes work-table with no AsField transform.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("division-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerminal("end-Division-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("division-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerminal("start-Division-default").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("work-table"));
            fnGetNonTerminal("Work-default").AddProduction(production);

            // A list item may be separated by a semicolon or a comma, and either must be followed
            // by whitespace. These alternatives only come into use where parseType allows lists,
            // because the list productions that reference list-separator are skipped for
            // SingleReference.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("list-separator").AddProduction(production);

            // range-separator has only the dash alternative, optional whitespace around it
            // included.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("dash"));
            fnGetNonTerminal("range-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("XVerse-YProposition-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("XVerse-YProposition-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("XVerse-YProposition-separator").AddProduction(production);

            // X-YWord-separator is whitespace or comma-ws, with no period or colon. It joins the
            // named levels (work, division, tractate) to the level below, as in Work-default-cont
            // and Tractate-default-cont.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-YWord-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("XWord-Y-separator").AddProduction(production);

            // X-Y-separator joins numeric levels from chapter down to statement. It accepts
            // whitespace, comma plus whitespace, colon or period, so "3:5", "3.5", "3 5" and "3,
            // 5" all step from one level to the next.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("comma-ws"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("X-Y-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("colon"));
            fnGetNonTerminal("XChapter-YVerse-separator").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("period"));
            fnGetNonTerminal("XChapter-YVerse-separator").AddProduction(production);

            // An anchored form starts at a named level. Tractate and Division forms are internal,
            // and the Work form, set up below, is external. Because every level's next-X and
            // more-X rules accept anchored forms, a list item or a range end can restart from a
            // full named reference, whichever level is being parsed.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Tractate-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Division-ending"));
            fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("internal-anchored-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-ending"));
            fnGetNonTerminal("external-anchored-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-range"));
            fnGetNonTerminal("external-anchored-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-ending"));
            fnGetNonTerminal("anchored-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("internal-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("anchored-range").AddProduction(production);

            // After a list separator at verse-letter level, the next item may be a new anchored
            // range or another verse-letter range. Each finer level builds the same pair of
            // alternatives; the tractate and division levels accept only an anchored range here.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-VerseLetter").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("VerseLetter-range"));
            fnGetNonTerminal("next-VerseLetter").AddProduction(production);

            // List continuations are added only when parseType is not SingleReference. For a
            // single reference, a list separator followed by another item therefore has no
            // matching production, while the range continuations added below are present for every
            // parse type.
            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-VerseLetter").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-VerseLetter-ending").AddProduction(production);
            }

            // The second alternative wraps the element named undefined as optional with an Empty
            // result. This gives more-VerseLetter-ending an alternative besides a further list
            // item, whether or not lists are allowed.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-VerseLetter-ending").AddProduction(production);

            // The verse-letter ending continuation goes through the parse-type-aware overload with
            // the arguments null, 0, null. It is added only when that overload returns a
            // production, so for some parse types this non-terminal may have none.
            production1 = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("more-VerseLetter-ending").AsOptional(GrammarParsingResult.Empty));

            if (production1 != null)
                fnGetNonTerminal("VerseLetter-ending-cont").AddProduction(production1);

            // A default ending continuation is either the plain continuation or X-Y-separator
            // followed by Proposition-ending-asc. A range end can therefore run from the verse
            // letter into the finer proposition level instead of stopping at the letter.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("VerseLetter-ending-cont"));
            fnGetNonTerminal("VerseLetter-default-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Proposition-ending-asc"));

            fnGetNonTerminal("VerseLetter-default-ending-cont").AddProduction(production);

            // The desc-* elements are prefixes naming the coarser levels written before a verse
            // letter. The desc-some form needs only the verse number. The desc-all form requires
            // the chapter-and-separator prefix from desc-from-Verse-ending before the verse. The
            // desc-from form makes that chapter prefix optional.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("end-Verse-VerseLetter"));
            fnGetNonTerminal("desc-some-from-VerseLetter-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse-ending"),
                fnGetElement("end-Verse-VerseLetter"));

            fnGetNonTerminal("desc-all-from-VerseLetter-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Verse-VerseLetter"));

            fnGetNonTerminal("desc-from-VerseLetter-ending").AddProduction(production);

            // Ascending ending: a verse letter followed by its default continuation, which may
            // descend further through a separator into the proposition ending.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-VerseLetter-default"),
                fnGetElement("VerseLetter-default-ending-cont"));

            fnGetNonTerminal("VerseLetter-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-ending"));
            // VerseLetter-ending alternatives: a complete anchored ending; an optional verse
            // prefix, a letter and an optional further list; or a full chapter-and-verse prefix
            // followed by the ascending ending. The middle one is built with the parse-type-aware
            // overload and is added only when that returns a production.
            fnGetNonTerminal("VerseLetter-ending").AddProduction(production);

            production1 = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("desc-some-from-VerseLetter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-VerseLetter-default"),
                fnGetElement("more-VerseLetter-ending").AsOptional(GrammarParsingResult.Empty));

            if (production1 != null)
                fnGetNonTerminal("VerseLetter-ending").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-VerseLetter-ending"),
                fnGetElement("VerseLetter-ending-asc"));

            fnGetNonTerminal("VerseLetter-ending").AddProduction(production);

            // A verse-letter range may continue in two ways. With lists allowed, it can take a
            // list separator and a next item tagged AsNext. It can also take a dash and then
            // either a full anchored ending or a verse-letter ending.
            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-VerseLetter").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-VerseLetter").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("more-VerseLetter").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("VerseLetter-ending"));

            fnGetNonTerminal("more-VerseLetter").AddProduction(production);

            // Optional continuation for a verse-letter range, built with the same null, 0, null
            // overload arguments as the ending side and added only when non-null.
            production1 = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("more-VerseLetter").AsOptional(GrammarParsingResult.Empty));

            if (production1 != null)
                fnGetNonTerminal("VerseLetter-cont").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("VerseLetter-cont"));
            fnGetNonTerminal("VerseLetter-default-cont").AddProduction(production);

            // Either the plain continuation or a separator leading straight into Proposition-asc.
            // A verse-letter start can therefore be followed by a proposition, the next finer
            // level.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Proposition-asc"));

            fnGetNonTerminal("VerseLetter-default-cont").AddProduction(production);

            // Start-side prefixes mirror the end side: desc-some needs the verse number, desc-all
            // requires chapter, separator and verse, and desc-from makes the chapter part
            // optional.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("start-Verse-VerseLetter"));
            fnGetNonTerminal("desc-some-from-VerseLetter").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse"),
                fnGetElement("start-Verse-VerseLetter"));

            fnGetNonTerminal("desc-all-from-VerseLetter").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Verse-VerseLetter"));

            fnGetNonTerminal("desc-from-VerseLetter").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-VerseLetter-default"),
                fnGetElement("VerseLetter-default-cont"));

            fnGetNonTerminal("VerseLetter-asc").AddProduction(production);

            // A verse-letter range is either an optional verse prefix, a start letter and an
            // optional continuation, or a full chapter-and-verse prefix with the ascending chain.
            // The first is added only when the overload returns a production.
            production1 = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("desc-some-from-VerseLetter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-VerseLetter-default"),
                fnGetElement("more-VerseLetter").AsOptional(GrammarParsingResult.Empty));

            if (production1 != null)
                fnGetNonTerminal("VerseLetter-range").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-VerseLetter"),
                fnGetElement("VerseLetter-asc"));

            fnGetNonTerminal("VerseLetter-range").AddProduction(production);

            // Statement level, the finest. next-Statement offers the same two alternatives as the
            // other fine levels: an anchored range or another statement range.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Statement").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Statement-range"));
            fnGetNonTerminal("next-Statement").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Statement").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Statement-ending").AddProduction(production);
            }

            // The statement ending continuations use the plain CreateProduction, so unlike the
            // verse-letter level they never depend on the overload's null result.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Statement-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Statement-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Statement-ending-cont").AddProduction(production);

            // Statement-default-ending-cont has only the plain continuation, because there is no
            // finer level to descend into. The other numeric levels from chapter down each also
            // offer a separator into the next level.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Statement-ending-cont"));
            fnGetNonTerminal("Statement-default-ending-cont").AddProduction(production);

            // The prefix before a statement end is an optional paragraph-level prefix, the
            // paragraph number and an X-Y-separator. A statement end can thus be written alone or
            // after its paragraph, and the paragraph prefix can itself carry coarser levels.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Paragraph-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Statement-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Statement-default"),
                fnGetElement("Statement-default-ending-cont"));

            fnGetNonTerminal("Statement-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Statement-ending").AddProduction(production);

            // A statement ending is either a complete anchored ending, or an optional paragraph
            // prefix followed by the statement letters and their continuation.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Statement-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Statement-ending-asc"));

            fnGetNonTerminal("Statement-ending").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Statement").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Statement").AddProduction(production);
            }

            // The range continuation after a statement start: a dash followed by a full anchored
            // ending or a statement ending. The list form before it exists only when parseType
            // permits lists.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("more-Statement").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Statement-ending"));

            fnGetNonTerminal("more-Statement").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Statement").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Statement-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Statement-cont"));
            fnGetNonTerminal("Statement-default-cont").AddProduction(production);

            // Start-side prefix: an optional coarser paragraph prefix, the paragraph number and a
            // separator. Statement-range, below, puts it in front of Statement-asc.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Paragraph-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Statement").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Statement-default"),
                fnGetElement("Statement-default-cont"));

            fnGetNonTerminal("Statement-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Statement").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Statement-asc"));

            fnGetNonTerminal("Statement-range").AddProduction(production);

            // Paragraph level: next-Paragraph takes an anchored range or another paragraph range
            // after a list separator.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Paragraph").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Paragraph-range"));
            fnGetNonTerminal("next-Paragraph").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Paragraph-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Paragraph-ending-cont"));
            fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(production);

            // A paragraph ending may step down through X-Y-separator into the statement ending
            // chain, so a range end such as a paragraph followed by statement letters is accepted.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Statement-ending-asc"));

            fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(production);

            // Paragraph-level end prefixes end with the proposition number and a separator.
            // desc-some leaves the proposition's own prefix optional, desc-all requires the full
            // prefix, and desc-from keeps it optional.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-some-from-Proposition-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Proposition-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-some-from-Paragraph-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-Proposition-ending"),
                fnGetElement("end-Proposition-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-all-from-Paragraph-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Proposition-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Proposition-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Paragraph-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Paragraph-default"),
                fnGetElement("Paragraph-default-ending-cont"));

            fnGetNonTerminal("Paragraph-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Paragraph-ending").AddProduction(production);

            // A paragraph ending has three alternatives: an anchored ending; an optional
            // proposition prefix, the paragraph number and an optional list continuation; or the
            // full prefix followed by the ascending chain that may continue into statements.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-some-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Paragraph-default"),
                fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("Paragraph-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-Paragraph-ending"),
                fnGetElement("Paragraph-ending-asc"));

            fnGetNonTerminal("Paragraph-ending").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Paragraph").AddProduction(production);
            }

            // A dash after a paragraph start may lead to a full anchored ending or to a paragraph
            // ending. The paragraph ending may itself carry coarser prefixes, so a range can close
            // at a different proposition or verse.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("more-Paragraph").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Paragraph-ending"));

            fnGetNonTerminal("more-Paragraph").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Paragraph-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Paragraph-cont"));
            fnGetNonTerminal("Paragraph-default-cont").AddProduction(production);

            // A paragraph start may descend through a separator into Statement-asc, giving forms
            // with a paragraph followed by statement letters.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Statement-asc"));

            fnGetNonTerminal("Paragraph-default-cont").AddProduction(production);

            // Start-side paragraph prefixes, mirroring the end side: each ends with the
            // proposition number and a separator, with the proposition's own prefix optional or
            // required as the name says.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-some-from-Proposition").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Proposition-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-some-from-Paragraph").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-Proposition"),
                fnGetElement("start-Proposition-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-all-from-Paragraph").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Proposition").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Proposition-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Paragraph").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Paragraph-default"),
                fnGetElement("Paragraph-default-cont"));

            fnGetNonTerminal("Paragraph-asc").AddProduction(production);

            // A paragraph range is either an optional proposition prefix, a paragraph number and
            // an optional continuation, or a full prefix with the ascending chain.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-some-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Paragraph-default"),
                fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("Paragraph-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-Paragraph"),
                fnGetElement("Paragraph-asc"));

            fnGetNonTerminal("Paragraph-range").AddProduction(production);

            // Proposition level: next-Proposition takes an anchored range or another proposition
            // range.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Proposition").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Proposition-range"));
            fnGetNonTerminal("next-Proposition").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Proposition").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Proposition-ending").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Proposition-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Proposition-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Proposition-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Proposition-ending-cont"));
            fnGetNonTerminal("Proposition-default-ending-cont").AddProduction(production);

            // A proposition ending may continue through a separator into Paragraph-ending-asc, and
            // from there into statements.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Paragraph-ending-asc"));

            fnGetNonTerminal("Proposition-default-ending-cont").AddProduction(production);

            // The first alternative reaches the proposition through a verse letter. The second
            // goes straight from end-Verse-default, skipping the letter level. The default verse
            // production carries the (end-field5, 0) pair, so the letter slot still gets a value.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-some-from-VerseLetter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-VerseLetter-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-some-from-Proposition-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Verse-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-some-from-Proposition-ending").AddProduction(production);

            // The desc-all forms require the coarser chain. Through the verse letter, this means
            // the complete verse-letter prefix. Without the letter, it means the chapter prefix
            // from desc-from-Verse-ending followed by the default verse number.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-VerseLetter-ending"),
                fnGetElement("end-VerseLetter-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-all-from-Proposition-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse-ending"),
                fnGetElement("end-Verse-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-all-from-Proposition-ending").AddProduction(production);

            // The desc-from forms are the same two routes as desc-all, with the coarser prefix
            // optional.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-VerseLetter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-VerseLetter-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Proposition-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Verse-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Proposition-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Proposition-default"),
                fnGetElement("Proposition-default-ending-cont"));

            fnGetNonTerminal("Proposition-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Proposition-ending").AddProduction(production);

            // A proposition ending has three alternatives: an anchored ending; an optional verse
            // or verse-letter prefix, the roman numeral and an optional list continuation; or the
            // full prefix with the ascending chain into paragraphs.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-some-from-Proposition-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Proposition-default"),
                fnGetElement("more-Proposition-ending").AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("Proposition-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-Proposition-ending"),
                fnGetElement("Proposition-ending-asc"));

            fnGetNonTerminal("Proposition-ending").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Proposition").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Proposition").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("more-Proposition").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Proposition-ending"));

            fnGetNonTerminal("more-Proposition").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Proposition").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Proposition-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Proposition-cont"));
            fnGetNonTerminal("Proposition-default-cont").AddProduction(production);

            // A proposition start may descend through a separator into Paragraph-asc. Together
            // with the paragraph and statement chains, a single start can name proposition,
            // paragraph and statement in sequence.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Paragraph-asc"));

            fnGetNonTerminal("Proposition-default-cont").AddProduction(production);

            // Start-side proposition prefixes: either via the verse letter, with its optional
            // prefix, or directly from start-Verse-default, which carries the (start-field5, 0)
            // pair.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-some-from-VerseLetter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-VerseLetter-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-some-from-Proposition").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Verse-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-some-from-Proposition").AddProduction(production);

            // Required-prefix forms for the start side: the full verse-letter prefix, or chapter,
            // separator and default verse.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-VerseLetter"),
                fnGetElement("start-VerseLetter-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-all-from-Proposition").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse"),
                fnGetElement("start-Verse-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-all-from-Proposition").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-VerseLetter").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-VerseLetter-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Proposition").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Verse-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Proposition").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Proposition-default"),
                fnGetElement("Proposition-default-cont"));

            fnGetNonTerminal("Proposition-asc").AddProduction(production);

            // A proposition range is either an optional prefix, the roman numeral and an optional
            // continuation, or the full prefix with the ascending chain.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-some-from-Proposition").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("start-Proposition-default"),
                fnGetElement("more-Proposition").AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("Proposition-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-all-from-Proposition"),
                fnGetElement("Proposition-asc"));

            fnGetNonTerminal("Proposition-range").AddProduction(production);

            // Verse level: next-Verse takes an anchored range or another verse range after a list
            // separator.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Verse").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Verse-range"));
            fnGetNonTerminal("next-Verse").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Verse").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Verse-ending").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Verse-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Verse-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Verse-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Verse-ending-cont"));
            fnGetNonTerminal("Verse-VerseLetter-ending-cont").AddProduction(production);

            // The verse-letter variant of a verse may be followed directly by
            // VerseLetter-ending-asc. No separator element sits between the verse number and its
            // letter, while the default variant's continuation below uses X-Y-separator into
            // propositions.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("VerseLetter-ending-asc"));
            fnGetNonTerminal("Verse-VerseLetter-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Verse-ending-cont"));
            fnGetNonTerminal("Verse-default-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Proposition-ending-asc"));

            fnGetNonTerminal("Verse-default-ending-cont").AddProduction(production);

            // The prefix before a verse end is exactly the chapter number and a separator, with no
            // optional coarser part at this level.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Chapter-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Verse-ending").AddProduction(production);

            // Ascending verse ending: the letter variant continues into letters, and the default
            // variant continues into propositions.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Verse-VerseLetter"),
                fnGetElement("Verse-VerseLetter-ending-cont"));

            fnGetNonTerminal("Verse-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Verse-default"),
                fnGetElement("Verse-default-ending-cont"));

            fnGetNonTerminal("Verse-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonTerminal("Verse-ending").AddProduction(production);

            // Verse ending alternatives. In the letter variant, more-Verse-ending is required; in
            // the default variant it is optional. The last alternative needs the chapter prefix
            // followed by the ascending chain.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Verse-VerseLetter"),
                fnGetElement("more-Verse-ending"));

            fnGetNonTerminal("Verse-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Verse-default"),
                fnGetElement("more-Verse-ending").AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("Verse-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse-ending"),
                fnGetElement("Verse-ending-asc"));

            fnGetNonTerminal("Verse-ending").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Verse").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Verse").AddProduction(production);
            }

            // A dash after a verse start may lead to a full anchored ending or to a verse ending,
            // and the latter may restate the chapter.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("more-Verse").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Verse-ending"));

            fnGetNonTerminal("more-Verse").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Verse").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Verse-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Verse-cont"));
            fnGetNonTerminal("Verse-VerseLetter-cont").AddProduction(production);

            // The start-side letter variant may continue straight into VerseLetter-asc, with no
            // separator element in between.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("VerseLetter-asc"));
            fnGetNonTerminal("Verse-VerseLetter-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Verse-cont"));
            fnGetNonTerminal("Verse-default-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Proposition-asc"));

            fnGetNonTerminal("Verse-default-cont").AddProduction(production);

            // The start-side verse prefix: chapter number then X-Y-separator. Traced on "3:5":
            // desc-from-Verse takes "3" as start-field3 and the colon. Verse-asc then takes "5" as
            // start-field4 through start-Verse-default, which also pairs start-field5 with 0, and
            // the optional continuation yields Empty.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Chapter-default"),
                fnGetElement("X-Y-separator"));

            fnGetNonTerminal("desc-from-Verse").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Verse-VerseLetter"),
                fnGetElement("Verse-VerseLetter-cont"));

            fnGetNonTerminal("Verse-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Verse-default"),
                fnGetElement("Verse-default-cont"));

            fnGetNonTerminal("Verse-asc").AddProduction(production);

            // A verse range is a letter-variant verse with a required continuation, a default
            // verse with an optional continuation, or the chapter prefix followed by the ascending
            // chain traced above.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Verse-VerseLetter"),
                fnGetElement("more-Verse"));

            fnGetNonTerminal("Verse-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Verse-default"),
                fnGetElement("more-Verse").AsOptional(GrammarParsingResult.Empty));

            fnGetNonTerminal("Verse-range").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("desc-from-Verse"),
                fnGetElement("Verse-asc"));

            fnGetNonTerminal("Verse-range").AddProduction(production);

            // Chapter level: no descending prefix is built for chapters. Chapter-range and
            // Chapter-ending each have a single ascending alternative.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("next-Chapter").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Chapter-ending").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Chapter-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-ending-cont"));
            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            // A chapter ending may continue through a separator into Verse-ending-asc, so a range
            // end can give a chapter and verse.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Verse-ending-asc"));

            fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Chapter-default"),
                fnGetElement("Chapter-default-ending-cont"));

            fnGetNonTerminal("Chapter-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-ending-asc"));
            fnGetNonTerminal("Chapter-ending").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Chapter").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("more-Chapter").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("Chapter-ending"));

            fnGetNonTerminal("more-Chapter").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("Chapter-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-cont"));
            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

            // A chapter start may descend through X-Y-separator into Verse-asc, reaching verse,
            // letter, proposition, paragraph and statement in turn.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-Y-separator"),
                fnGetElement("Verse-asc"));

            fnGetNonTerminal("Chapter-default-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Chapter-default"),
                fnGetElement("Chapter-default-cont"));

            fnGetNonTerminal("Chapter-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-asc"));
            fnGetNonTerminal("Chapter-range").AddProduction(production);

            // Tractate level: next-Tractate accepts only an anchored range. Tractate-range is
            // itself an internal anchored range, so a list can still continue with another
            // tractate.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Tractate").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Tractate-ending").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Tractate-ending").AddProduction(production);

            // The tractate and division continuations use the parse-type-aware overload with the
            // arguments null, 0, null, and each is added only when non-null.
            production1 = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("more-Tractate-ending").AsOptional(GrammarParsingResult.Empty));

            if (production1 != null)
                fnGetNonTerminal("Tractate-ending-cont").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Tractate-ending-cont"));
            fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(production);

            // A tractate ending may continue into Chapter-ending-asc through X-YWord-separator,
            // which allows whitespace or a comma but not a period or colon.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Chapter-ending-asc"));

            fnGetNonTerminal("Tractate-default-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Tractate-default"),
                fnGetElement("Tractate-default-ending-cont"));

            fnGetNonTerminal("Tractate-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Tractate-ending-asc"));
            fnGetNonTerminal("Tractate-ending").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Tractate").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Tractate").AddProduction(production);
            }

            // After a dash, a tractate range accepts only a full anchored ending. A tractate
            // ending is one of the internal anchored endings, so that alternative also covers a
            // closing tractate.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("more-Tractate").AddProduction(production);

            production1 = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("more-Tractate").AsOptional(GrammarParsingResult.Empty));

            if (production1 != null)
                fnGetNonTerminal("Tractate-cont").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Tractate-cont"));
            fnGetNonTerminal("Tractate-default-cont").AddProduction(production);

            // A tractate start may descend through X-YWord-separator into Chapter-asc, linking the
            // tractate title to chapter, verse and finer numbers.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Chapter-asc"));

            fnGetNonTerminal("Tractate-default-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Tractate-default"),
                fnGetElement("Tractate-default-cont"));

            fnGetNonTerminal("Tractate-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Tractate-asc"));
            fnGetNonTerminal("Tractate-range").AddProduction(production);

            // Division level: built like the tractate level, except that Division-default-cont has
            // only the plain continuation. Tractates are therefore not reached through
            // Division-asc; the Work level, set up below, offers tractates and divisions as
            // separate alternatives.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("anchored-range"));
            fnGetNonTerminal("next-Division").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Division-ending").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerminal("more-Division-ending").AddProduction(production);

            production1 = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("more-Division-ending").AsOptional(GrammarParsingResult.Empty));

            if (production1 != null)
                fnGetNonTerminal("Division-ending-cont").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Division-ending-cont"));
            fnGetNonTerminal("Division-default-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("end-Division-default"),
                fnGetElement("Division-default-ending-cont"));

            fnGetNonTerminal("Division-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Division-ending-asc"));
            fnGetNonTerminal("Division-ending").AddProduction(production);

            if (parseType != ParseType.SingleReference)
            {
                production = GrammarDrivenDataTypeBase.CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Division").Transform(GrammarParsingResult.AsNext));

                fnGetNonTerminal("more-Division").AddProduction(production);
            }

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"));

            fnGetNonTerminal("more-Division").AddProduction(production);

            production1 = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("more-Division").AsOptional(GrammarParsingResult.Empty));

            if (production1 != null)
                fnGetNonTerminal("Division-cont").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Division-cont"));
            fnGetNonTerminal("Division-default-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("start-Division-default"),
                fnGetElement("Division-default-cont"));

            fnGetNonTerminal("Division-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Division-asc"));
            fnGetNonTerminal("Division-range").AddProduction(production);

            // After a work title, the ending chain continues through X-YWord-separator into either
            // a tractate or a division ending.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Tractate-ending-asc"));

            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Division-ending-asc"));

            fnGetNonTerminal("Work-default-ending-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("Work-default"),
                fnGetElement("Work-default-ending-cont"));

            fnGetNonTerminal("Work-ending-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-ending-asc"));
            fnGetNonTerminal("Work-ending").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Tractate-asc"));

            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("X-YWord-separator"),
                fnGetElement("Division-asc"));

            fnGetNonTerminal("Work-default-cont").AddProduction(production);

            // Ascending work start: the work title, X-YWord-separator, then Tractate-asc or
            // Division-asc. Every tractate production carries its division number as a
            // start-field1 or end-field1 pair, so a tractate reached this way still has a division
            // value attached.
            production = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("Work-default"),
                fnGetElement("Work-default-cont"));

            fnGetNonTerminal("Work-asc").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Work-asc"));
            fnGetNonTerminal("Work-range").AddProduction(production);

            // Tractate-range and Division-range enter detect through the parse-type-aware overload
            // with the two 80 arguments, and each is added only when non-null.
            // external-anchored-range is added to detect unconditionally.
            production1 = CreateProduction(
                parseType,
                80,
                80,
                null,
                fnGetElement("Tractate-range"));

            if (production1 != null)
                fnGetNonTerminal("detect").AddProduction(production1);

            production1 = CreateProduction(
                parseType,
                80,
                80,
                null,
                fnGetElement("Division-range"));

            if (production1 != null)
                fnGetNonTerminal("detect").AddProduction(production1);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("detect").AddProduction(production);

            // parse-none delegates to detect. parse-data-type accepts external-anchored-range,
            // Tractate-range or Division-range.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("detect"));
            fnGetNonTerminal("parse-none").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("parse-data-type").AddProduction(production);

            // The parse-levelN anchors are cumulative. Level 0 allows the work and division forms,
            // and level 1 adds tractate ranges; levels 2 to 8 inherit those without adding any.
            // Each parse-levelN other than 0 to 2 adds only its own bare range: chapter at 3,
            // verse at 4, verse letter at 5, proposition at 6, paragraph at 7, statement at 8.
            // Parse-level6, for instance, accepts a work, division or tractate range, or a
            // Proposition-range.
            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("external-anchored-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Division-range"));
            fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level0").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Tractate-range"));
            fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level1").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGetNonTerminal("parse-level2-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level2").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGetNonTerminal("parse-level3-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level3").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Chapter-range"));
            fnGetNonTerminal("parse-level3").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGetNonTerminal("parse-level4-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level4").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Verse-range"));
            fnGetNonTerminal("parse-level4").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGetNonTerminal("parse-level5-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level5-anchors"));
            fnGetNonTerminal("parse-level5").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("VerseLetter-range"));
            fnGetNonTerminal("parse-level5").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level5-anchors"));
            fnGetNonTerminal("parse-level6-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level6-anchors"));
            fnGetNonTerminal("parse-level6").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Proposition-range"));
            fnGetNonTerminal("parse-level6").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level6-anchors"));
            fnGetNonTerminal("parse-level7-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level7-anchors"));
            fnGetNonTerminal("parse-level7").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Paragraph-range"));
            fnGetNonTerminal("parse-level7").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level7-anchors"));
            fnGetNonTerminal("parse-level8-anchors").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("parse-level8-anchors"));
            fnGetNonTerminal("parse-level8").AddProduction(production);

            production = GrammarDrivenDataTypeBase.CreateProduction(fnGetElement("Statement-range"));
            fnGetNonTerminal("parse-level8").AddProduction(production);

            // finally, return all the productions
            return dictElements;
        }

        #endregion

        #region Non-Overriden Methods

        /// <summary>
        /// Registers the statement-level letter terminals. A token qualifies when it has at most
        /// five characters and is one letter repeated: "c" and "ccc" pass, but "cd" fails the
        /// pattern and "cccccc" fails the length test. An empty string passes the length test but
        /// fails the pattern, which needs at least one letter. The value comes from
        /// AlphabeticNumerals.ToInteger. The upper variant accepts only A–Z and the lower only a–z,
        /// each with its matching NumberStyle.
        /// </summary>
        void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
        {
            dictElements.Add("upper-letter-extended", new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.UpperLetter, NumericValue = AlphabeticNumerals.ToInteger(str) }, 
                str => ( str.Length <= 5 ) && Regex.IsMatch( str, @"^([A-Z])\1*$" ), "upper-letter-extended" ) );

            dictElements.Add("lower-letter-extended", new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerLetter, NumericValue = AlphabeticNumerals.ToInteger(str) }, 
                str => ( str.Length <= 5 ) && Regex.IsMatch( str, @"^([a-z])\1*$" ), "lower-letter-extended" ) );
        }

        /// <summary>
        /// Determines the render case of a point, appending the name of the order when the point is deeper than one level.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>string.</returns>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // Starts from the base class's render case and may append a division name to it.
            var sb = new StringBuilder(base.DeterminePointRenderCase(point));

            // a case specific to this data type is if the point is deeper than 1 level:
            // based on the value of the 1st level index, another value is appended to the returns string
            if (point.Values.Count > 1)
            {
                // Only points with more than one value get a suffix, so a point naming just a
                // division is rendered with the base case alone. The first value picks the name: 1
                // zeraim, 2 moed, 3 nashim, 4 nezaqin, 5 qodashin, 6 toharot. Any other value
                // appends nothing, since no default case is present.
                switch (point.Values[0])
                {
                    case 1:
                        // zeraim
                        sb.Append("zeraim");
                        break;

                    case 2:
                        // moed
                        sb.Append("moed");
                        break;

                    case 3:
                        // nashim
                        sb.Append("nashim");
                        break;

                    case 4:
                        // nezaqin
                        sb.Append("nezaqin");
                        break;

                    case 5:
                        // qodashin
                        sb.Append("qodashin");
                        break;

                    case 6:
                        // toharot
                        sb.Append("toharot");
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Turns a NumericHierarchyReferencePoint into a string representation.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>string.</returns>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            // Writes the values as a dot-separated string: invariant-culture integers, with
            // lower-case letter numerals in the fifth and eighth positions. The nested ifs stop at
            // the last value present, so a two-value point gives "x.y". Values beyond the eighth
            // are ignored.
            var sb = new StringBuilder( );

            // retrieve the numeric hierarchy reference point values
            var values = point.Values;

            // retrieve the count so that it only has to do this once
            int ixMax = values.Count;

            // if there is at least one value, print it
            // note: checking for Indexing violation is necessary... 
            // lots of 'if' statements in this section...
            if (ixMax > 0)
            {
                // InvariantCulture keeps the digits free of culture-specific formatting, so the
                // stored form parses back the same way on any machine.
                sb.Append( values[ 0 ].ToString( CultureInfo.InvariantCulture ) );

                // if there are two or more values, print the second
                if (ixMax > 1)
                {
                    sb.Append( "." );
                    sb.Append( values[ 1 ].ToString( CultureInfo.InvariantCulture ) );

                    // if there are three or more values, print the third
                    if (ixMax > 2)
                    {
                        sb.Append( "." );
                        sb.Append( values[ 2 ].ToString( CultureInfo.InvariantCulture ) );

                        // if there are four or more values, print the fourth
                        if (ixMax > 3)
                        {
                            sb.Append( "." );
                            sb.Append( values[ 3 ].ToString( CultureInfo.InvariantCulture ) );

                            // if there are five or more values, print the fifth
                            if (ixMax > 4)
                            {
                                if (values[ 4 ] != 0)
                                {
                                    sb.Append( "." );
                                    sb.Append( AlphabeticNumerals.ToLowerCaseString( values[ 4 ] ) );
                                }

                                // if there are six or more values, print the sixth
                                if (ixMax > 5)
                                {
                                    // The sixth value is written even when the fifth was left out.
                                    // The parser tells the two cases apart because the segment
                                    // after the fourth is digits rather than letters, and it
                                    // reinserts the missing 0.
                                    sb.Append( "." );
                                    sb.Append( values[ 5 ].ToString( CultureInfo.InvariantCulture ) );

                                    // if there are seven or more values, print the seventh
                                    if (ixMax > 6)
                                    {
                                        sb.Append( "." );
                                        sb.Append( values[ 6 ].ToString( CultureInfo.InvariantCulture ) );

                                        // if there are eight or more values, print the eighth
                                        if (ixMax > 7)
                                        {
                                            sb.Append( "." );
                                            // The eighth value is written as lower-case letters.
                                            // The storage regex accepts only one letter repeated
                                            // in this position, so the numeral form must have that
                                            // shape to parse back.
                                            sb.Append( AlphabeticNumerals.ToLowerCaseString( values[ 7 ] ) );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return sb.ToString( );
        }

        /// <summary>
        /// Converts from a StringSegment of a stored name, to the numerical part of the DataType.
        /// </summary>
        /// <param name="segData">The StringSegment being converted.</param>
        /// <returns>int[].</returns>
        /// <exception cref="System.FormatException"></exception>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // Parses the dotted form written by PointToStringData back into level values, in the
            // same order, by matching the whole string against the class regex.
            var nums = new List<int>();

            Match m = s_reBabylonianTalmudDataTypeReference.Match(segData.ToString());

            // Any string the regex rejects, such as an empty one, one with a trailing dot or one
            // with mixed letters in a letter segment, throws FormatException. The message is built
            // from segData.Owner.
            if (!m.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            // NumberStyles.None accepts digits only, with no sign or whitespace; the regex already
            // limits these groups to digits. A group longer than int.MaxValue still makes
            // int.Parse throw OverflowException.
            if (m.Groups["segment1"].Success)
                nums.Add(int.Parse(m.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            if (m.Groups["segment2"].Success)
                nums.Add(int.Parse(m.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            if (m.Groups["segment3"].Success)
                nums.Add(int.Parse(m.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            if (m.Groups["segment4"].Success)
                nums.Add(int.Parse(m.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            // The fifth segment, when present, is a repeated lower-case letter, converted by
            // AlphabeticNumerals.ToInteger.
            if (m.Groups["segment5"].Success)
                nums.Add(AlphabeticNumerals.ToInteger(m.Groups["segment5"].Value));

            // When digits follow the fourth segment directly, 0 is inserted first so the sixth
            // value keeps its index. "2.3.10.5.4" gives [2, 3, 10, 5, 0, 4], matching what
            // PointToStringData wrote.
            if (m.Groups["segment6"].Success)
            {
                if (!m.Groups["segment5"].Success)
                    nums.Add(0);
                nums.Add(int.Parse(m.Groups["segment6"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }

            if (m.Groups["segment7"].Success)
                nums.Add(int.Parse(m.Groups["segment7"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            // The letters group can match only after segment7, so it always lands as the eighth
            // value when segments one to four and six and seven are present.
            if (m.Groups["letters"].Success)
                nums.Add(AlphabeticNumerals.ToInteger(m.Groups["letters"].Value));

            return nums.ToArray();
        }
        #endregion

        #region Instance Methods

        /// <summary>
        /// Initializes a new instance of the data type.
        /// </summary>
        public BabylonianTalmudDataType( string strName ) : base( strName ) { }

        /// <summary>
        /// Factory that builds the data type and calls Initialize before returning it, so a caller
        /// using Create receives an initialized instance.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            var dataType = new BabylonianTalmudDataType( strName );
            dataType.Initialize( );
            return dataType;
        }

        #endregion

        /// <summary>
        /// Anchored with ^ and $, so the entire string must match. Each deeper segment sits inside
        /// the previous one's optional group, so a segment can appear only after all earlier ones,
        /// except segment5, which may be skipped. Letter segments require one letter repeated,
        /// enforced by the backreference, with no length limit. ExplicitCapture keeps unnamed
        /// parentheses from capturing, and CultureInvariant fixes matching to the invariant
        /// culture.
        /// </summary>
        static readonly private Regex s_reBabylonianTalmudDataTypeReference = new Regex( @"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'segment4'[0-9]+)(\.(?'segment5'(?'firstverseletter'[a-z])\k'firstverseletter'*))?(\.(?'segment6'[0-9]+)(\.(?'segment7'[0-9]+)(\.(?'letters'(?'firststatementletter'[a-z])\k'firststatementletter'*))?)?)?)?)?)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture );
    }
}
