/*
 * Parses and formats references with up to three levels on top of GrammarDrivenDataTypeBase: a
 * section number, a subsection number and a lettered third level, written as "12.3a", "12.3-5" or
 * in lists. GenerateGrammar builds a dictionary of named grammar elements, and its productions tag
 * each recognised number with a field name from start-field1..3 or end-field1..3. StartHierarchy
 * and EndHierarchy list the same names in level order. PointToStringData and
 * PointValuesFromStringData convert between a point's integer values and the compact "12.3.a" text
 * form. ScoreDetectResult gives a detection match a higher score when a lettered level was found,
 * and Create builds an instance and calls Initialize before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Utility.Numerals;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// A data type whose points hold at most three values: the section, the subsection and the
    /// alphabetic third level, in that order.
    /// </summary>
    public sealed class HammurabiDSDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The section digits are required. The subsection is optional, and the letter part can
        /// only follow a subsection. The ^ and $ anchors make any extra text fail, and IgnoreCase
        /// accepts "12.3.A" as well as "12.3.a". ExplicitCapture keeps only the named groups.
        /// Example: "12.3.b" gives section "12", subsection "3" and subsubsection "b", while "12.b"
        /// does not match at all.
        /// </summary>
        static readonly Regex s_reStringFormatReference =
            new Regex( @"^(?'section'[0-9]+)(\.(?'subsection'[0-9]+)(\.(?'subsubsection'[a-z]+))?)?$",
                RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | 
                RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant );

        /// <summary>
        /// Joins the values with '.'. The first two are written in decimal, and the third is turned
        /// into lower-case letters by AlphabeticNumerals. An empty point gives an empty string, and
        /// values after the third are not written. Example: [12, 3] gives "12.3".
        /// </summary>
        protected override string PointToStringData( NumericHierarchyReferencePoint point )
        {
            StringBuilder sb = new StringBuilder();
            var values = point.Values;
            int count = values.Count;
            // The nesting writes a level only when every level before it exists, so the output
            // never has a gap or a trailing dot.
            if ( count > 0 )
            {
                sb.Append( values[0].ToString() );
                if ( count > 1 )
                {
                    sb.Append( '.' );
                    sb.Append( values[1].ToString() );
                    if ( count > 2 )
                    {
                        sb.Append( '.' );
                        sb.Append( AlphabeticNumerals.ToLowerCaseString( values[2] ) );
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns text back into point values. Levels that are absent stay 0 in the fixed three-slot
        /// array. Trailing zeros are then trimmed, so the result length equals the depth written.
        /// Example: "12.3" fills [12, 3, 0] and returns [12, 3].
        /// </summary>
        protected override int[] PointValuesFromStringData( StringSegment segData )
        {
            int[] result = new int[3];
            Match match = s_reStringFormatReference.Match( segData.ToString() );
            // Text that does not match the pattern raises FormatException, and the message quotes
            // segData.Owner.
            if ( !match.Success )
                throw new FormatException( StringUtility.FormatInvariant(
                    "The string '{0}' has an invalid format.", segData.Owner ) );
            Group sectionGroup = match.Groups["section"];
            if ( sectionGroup.Success )
            {
                // The pattern puts no limit on the number of digits, so a section or subsection
                // too large for Int32 makes int.Parse throw OverflowException.
                result[0] = int.Parse( sectionGroup.Value );
                Group subsectionGroup = match.Groups["subsection"];
                if ( subsectionGroup.Success )
                {
                    result[1] = int.Parse( subsectionGroup.Value );
                    Group subsubsectionGroup = match.Groups["subsubsection"];
                    if ( subsubsectionGroup.Success )
                        result[2] = AlphabeticNumerals.ToInteger( subsubsectionGroup.Value );
                }
            }
            // Only zeros at the end are removed. An explicit zero subsection is lost, so "12.0"
            // returns [12]. A leading zero stays in place, so "0.3" returns [0, 3], and "0"
            // returns an empty array.
            return result.TrimEndWhere( nValue => nValue == 0 ).ToArray();
        }

        /// <summary>
        /// Scores a detection match at 100 when the grammar captured start-field3 or end-field3,
        /// meaning a lettered level appeared at either end of the match. Otherwise the score is 80.
        /// Example: "12.3a" scores 100 and "12.3" scores 80.
        /// </summary>
        protected override int ScoreDetectResult( GrammarParsingResult result )
        {
            const int MAX_PROB = 100;
            const int MIN_PROB = 80;
            int probability = MAX_PROB;
            var fields = result.Fields;
            if ( !fields.ContainsKey( "start-field3" ) && !fields.ContainsKey( "end-field3" ) )
                probability = MIN_PROB;
            return probability;
        }

        public HammurabiDSDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// These names must match, exactly and in level order, the AsField names the grammar uses
        /// for the start of a reference. A new array is built on every get.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1", "start-field2", "start-field3" }; }
        }

        /// <summary>
        /// These are the end-point field names, in the same level order and spelled exactly as the
        /// AsField calls for end fields spell them.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2", "end-field3" }; }
        }

        /// <summary>
        /// Factory method: Initialize runs on the new instance before it is returned as a DataType.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            var result = new HammurabiDSDataType( strName );
            result.Initialize();
            return result;
        }

        /// <summary>
        /// Builds the grammar bottom-up. First come the basic elements, then punctuation and
        /// separators, then the rules for the letter, subsection and section levels. Above those
        /// are the forms led by a title or a section word, and last the entry points: detect,
        /// parse-none, parse-data-type and parse-level0 to parse-level3. Productions that continue
        /// a list are only added when parseType is not Complete.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>>
            GenerateGrammar( Sytato.Globalization.Culture culture, ParseType parseType )
        {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements =
                new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the entry already stored under a name, or stores and returns an empty
            // NonTerminal. This lets a rule refer to a nonterminal before that nonterminal's own
            // productions are added. The cyclic rules depend on this, for example
            // more-SubSubSection → next-SubSubSection → anchored-range → internal-anchored-range →
            // SubSubSection-range → more-SubSubSection.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement;
            fnGetElement = ( string str ) => dictElements.GetOrAddValue( str,
                () => new NonTerminal<string, GrammarParsingResult>( str ) );

            // The cast uses 'as', so it yields null for any entry that is not a NonTerminal.
            // AddProduction is therefore only called on names that fnGetElement creates here.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal;
            fnGetNonTerminal = ( string str ) => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

            #region Initialization of elements

            // These Add calls must come before any fnGetElement call for the same names. Otherwise
            // fnGetElement would already have stored an empty NonTerminal under the name, and
            // Dictionary.Add would throw ArgumentException on the duplicate key.
            dictElements.Add( "ws", Whitespace );
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );
            // Matches a one- or two-digit group, a comma and a three-digit group. The value is the
            // first group times 1000 plus the third, and Original is the text of all three parts
            // joined. Example: "12,345" gives 12*1000+345 = 12345, with Original "12,345". list[1]
            // is the comma and is left out of the value.
            dictElements.Add( "long-arabic", 
                new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal =>
                {
                    nonTerminal.AddProduction( new Production<string, GrammarParsingResult>( list => new GrammarParsingResult(
                        list.Aggregate( "", ( str, result ) => str + result.Original ) ) {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                        new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{1,2}" ) ),
                        MatchString( ",", culture, parseType ),
                        new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{3}" ) ) ) );
                } ) );
            // Title and section-word elements come from ValuesFromTitleTable for this culture and
            // parseType. They are wrapped below by Title-default and SectionWord-default.
            dictElements.Add( "Title-table", ValuesFromTitleTable( culture, parseType,
                "Title-table", "title" ) );
            dictElements.Add( "SectionWord-table", ValuesFromTitleTable( culture, parseType,
                "SectionWord-table", "section" ) );

            #endregion

            #region Production elements

            // The dash accepts any Unicode dash punctuation character (\p{Pd}) with optional
            // whitespace on both sides. Semicolon and comma need at least one whitespace character
            // after them. Colon and period take optional whitespace on both sides.
            Production<string, GrammarParsingResult> production;
            production = CreateProduction(
                    fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                    MatchRegex( @"\p{Pd}" ),
                    fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "dash" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ";", culture, parseType ), fnGetElement( "ws" ) );
            fnGetNonTerminal( "semicolon-ws" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ":", culture, parseType ),
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "colon" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ".", culture, parseType ),
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "period" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ",", culture, parseType ), fnGetElement( "ws" ) );
            fnGetNonTerminal( "comma-ws" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "optional-ws" ).AddProduction( production );
            // The third level is an upper- or lower-case letter number, and the first two levels
            // are arabic numbers. Each one is tagged through AsField with the start or end field
            // name that StartHierarchy and EndHierarchy list.
            production = CreateProduction( fnGetElement( "upper-letter" ).Transform(
                GrammarParsingResult.AsField( "end-field3" ) ) );
            fnGetNonTerminal( "end-SubSubSection-default" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "lower-letter" ).Transform(
                GrammarParsingResult.AsField( "end-field3" ) ) );
            fnGetNonTerminal( "end-SubSubSection-default" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "upper-letter" ).Transform(
                GrammarParsingResult.AsField( "start-field3" ) ) );
            fnGetNonTerminal( "start-SubSubSection-default" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "lower-letter" ).Transform(
                GrammarParsingResult.AsField( "start-field3" ) ) );
            fnGetNonTerminal( "start-SubSubSection-default" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "arabic" ).Transform(
                GrammarParsingResult.AsField( "end-field2" ) ) );
            fnGetNonTerminal( "end-SubSection-default" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "arabic" ).Transform(
                GrammarParsingResult.AsField( "start-field2" ) ) );
            fnGetNonTerminal( "start-SubSection-default" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "arabic" ).Transform(
                GrammarParsingResult.AsField( "end-field1" ) ) );
            fnGetNonTerminal( "end-Section-default" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "arabic" ).Transform(
                GrammarParsingResult.AsField( "start-field1" ) ) );
            fnGetNonTerminal( "start-Section-default" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SectionWord-table" ) );
            fnGetNonTerminal( "SectionWord-default" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "Title-table" ) );
            fnGetNonTerminal( "Title-default" ).AddProduction( production );
            // List items are separated by "; " or ", ", and the two ends of a range by a dash.
            production = CreateProduction( fnGetElement( "semicolon-ws" ) );
            fnGetNonTerminal( "list-separator" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "comma-ws" ) );
            fnGetNonTerminal( "list-separator" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "dash" ) );
            fnGetNonTerminal( "range-separator" ).AddProduction( production );
            // This separator sits between a subsection and its letter: nothing or whitespace, a
            // colon or a period. So "3a", "3 a", "3:a" and "3.a" all lead to the letter.
            production = CreateProduction( fnGetElement( "optional-ws" ) );
            fnGetNonTerminal( "X-SubSubSection-separator" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "colon" ) );
            fnGetNonTerminal( "X-SubSubSection-separator" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "period" ) );
            fnGetNonTerminal( "X-SubSubSection-separator" ).AddProduction( production );
            // The separator between section and subsection must be whitespace, a colon or a
            // period, unlike the letter separator, which can be empty.
            production = CreateProduction( fnGetElement( "ws" ) );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "colon" ) );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "period" ) );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
            // After a title, the section word or number follows whitespace or a comma plus
            // whitespace. After a section word, the number follows optional whitespace.
            production = CreateProduction( fnGetElement( "ws" ) );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "comma-ws" ) );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "optional-ws" ) );
            fnGetNonTerminal( "XWord-Y-separator" ).AddProduction( production );
            // Internal anchored forms are lettered-level forms and forms led by a section word,
            // while external ones are led by a title. anchored-ending and anchored-range accept
            // either kind.
            production = CreateProduction( fnGetElement( "SubSubSection-ending" ) );
            fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SectionWord-ending" ) );
            fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SubSubSection-range" ) );
            fnGetNonTerminal( "internal-anchored-range" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SectionWord-range" ) );
            fnGetNonTerminal( "internal-anchored-range" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Title-ending" ) );
            fnGetNonTerminal( "external-anchored-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Title-range" ) );
            fnGetNonTerminal( "external-anchored-range" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "internal-anchored-ending" ) );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "external-anchored-ending" ) );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "internal-anchored-range" ) );
            fnGetNonTerminal( "anchored-range" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "external-anchored-range" ) );
            fnGetNonTerminal( "anchored-range" ).AddProduction( production );
            // After a list separator at the letter level, any anchored range may follow, including
            // another lettered range such as "b" or "12.4c".
            production = CreateProduction( fnGetElement( "anchored-range" ) );
            fnGetNonTerminal( "next-SubSubSection" ).AddProduction( production );
            // The list continuation is only built outside Complete mode, so a Complete parse
            // cannot continue a list here. The next item is passed through AsNext.
            if ( parseType != ParseType.Complete )
            {
                production = CreateProduction( fnGetElement( "list-separator" ),
                    fnGetElement( "next-SubSubSection" ).Transform(
                    GrammarParsingResult.AsNext ) );
                fnGetNonTerminal( "more-SubSubSection-ending" ).AddProduction( production );
            }
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "more-SubSubSection-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement(
                "more-SubSubSection-ending" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "SubSubSection-ending-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SubSubSection-ending-cont" ) );
            fnGetNonTerminal( "SubSubSection-default-ending-cont" ).AddProduction( production );
            // Lets the end of a range repeat the subsection, and optionally the section, before
            // the end letter. Examples are "-4b" and "-13.4b", where 13 becomes end-field1, 4
            // end-field2 and b end-field3.
            production = CreateProduction( fnGetElement(
                "desc-from-SubSection-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-SubSection-default" ),
                fnGetElement( "X-SubSubSection-separator" ) );
            fnGetNonTerminal( "desc-from-SubSubSection-ending" ).AddProduction( production );
            // The end letter may be followed only by the continuation built just above.
            production = CreateProduction( fnGetElement( "end-SubSubSection-default" ),
                fnGetElement( "SubSubSection-default-ending-cont" ) );
            fnGetNonTerminal( "SubSubSection-ending-asc" ).AddProduction( production );
            production = CreateProduction( fnGetElement(
                "desc-from-SubSubSection-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "SubSubSection-ending-asc" ) );
            // A range end at the letter level is the optional higher-level prefix followed by the
            // end letter.
            fnGetNonTerminal( "SubSubSection-ending" ).AddProduction( production );
            if ( parseType != ParseType.Complete )
            {
                production = CreateProduction( fnGetElement( "list-separator" ),
                    fnGetElement( "next-SubSubSection" ).Transform(
                    GrammarParsingResult.AsNext ) );
                fnGetNonTerminal( "more-SubSubSection" ).AddProduction( production );
            }
            // After a start letter, either a list item (outside Complete mode) or a range to an
            // anchored ending may follow. Example: "12.3a-c" sets start-field1=12, start-field2=3,
            // start-field3=a and end-field3=c.
            production = CreateProduction( fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" ) );
            fnGetNonTerminal( "more-SubSubSection" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "more-SubSubSection" ).AsOptional(
                GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "SubSubSection-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SubSubSection-cont" ) );
            fnGetNonTerminal( "SubSubSection-default-cont" ).AddProduction( production );
            // The optional prefix before the start letter means "a", "3a" and "12.3a" all parse as
            // SubSubSection-range, filling only the levels actually written.
            production = CreateProduction( fnGetElement(
                "desc-from-SubSection" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-SubSection-default" ),
                fnGetElement( "X-SubSubSection-separator" ) );
            fnGetNonTerminal( "desc-from-SubSubSection" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "start-SubSubSection-default" ),
                fnGetElement( "SubSubSection-default-cont" ) );
            fnGetNonTerminal( "SubSubSection-asc" ).AddProduction( production );
            production = CreateProduction( fnGetElement(
                "desc-from-SubSubSection" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "SubSubSection-asc" ) );
            fnGetNonTerminal( "SubSubSection-range" ).AddProduction( production );
            // After a list separator at the subsection level, an anchored range or another
            // subsection range may follow.
            production = CreateProduction( fnGetElement( "anchored-range" ) );
            fnGetNonTerminal( "next-SubSection" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SubSection-range" ) );
            fnGetNonTerminal( "next-SubSection" ).AddProduction( production );
            if ( parseType != ParseType.Complete )
            {
                production = CreateProduction( fnGetElement( "list-separator" ),
                    fnGetElement( "next-SubSection" ).Transform(
                    GrammarParsingResult.AsNext ) );
                fnGetNonTerminal( "more-SubSection-ending" ).AddProduction( production );
            }
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "more-SubSection-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement(
                "more-SubSection-ending" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "SubSection-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubSection-ending-cont" ) );
            fnGetNonTerminal( "SubSection-default-ending-cont" ).AddProduction( production );
            // An ending subsection may go on down to an end letter, as in "-4b".
            production = CreateProduction(
                fnGetElement( "X-SubSubSection-separator" ), fnGetElement( "SubSubSection-ending-asc" ) );
            fnGetNonTerminal( "SubSection-default-ending-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "end-Section-default" ),
                fnGetElement( "X-Y-separator" ) );
            fnGetNonTerminal( "desc-from-SubSection-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "end-SubSection-default" ),
                fnGetElement( "SubSection-default-ending-cont" ) );
            fnGetNonTerminal( "SubSection-ending-asc" ).AddProduction( production );
            // A range end at the subsection level can be an anchored ending, a bare end subsection
            // with an optional list, or an end section, a separator and an end subsection.
            production = CreateProduction( fnGetElement( "anchored-ending" ) );
            fnGetNonTerminal( "SubSection-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "end-SubSection-default" ),
                fnGetElement( "more-SubSection-ending" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "SubSection-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "desc-from-SubSection-ending" ),
                fnGetElement( "SubSection-ending-asc" ) );
            fnGetNonTerminal( "SubSection-ending" ).AddProduction( production );
            if ( parseType != ParseType.Complete )
            {
                production = CreateProduction( fnGetElement( "list-separator" ),
                    fnGetElement( "next-SubSection" ).Transform(
                    GrammarParsingResult.AsNext ) );
                fnGetNonTerminal( "more-SubSection" ).AddProduction( production );
            }
            // Example: "12.3-5" takes the path start-Section 12, X-Y-separator ".",
            // start-SubSection 3, more-SubSection "-", SubSection-ending 5. That sets
            // start-field1=12, start-field2=3 and end-field2=5.
            production = CreateProduction( fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" ) );
            fnGetNonTerminal( "more-SubSection" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "range-separator" ),
                fnGetElement( "SubSection-ending" ) );
            fnGetNonTerminal( "more-SubSection" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "more-SubSection" ).AsOptional(
                GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "SubSection-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SubSection-cont" ) );
            fnGetNonTerminal( "SubSection-default-cont" ).AddProduction( production );
            // After a start subsection, parsing either continues with more-SubSection or goes down
            // to a start letter, as in "3a-c".
            production = CreateProduction( fnGetElement( "X-SubSubSection-separator" ),
                fnGetElement( "SubSubSection-asc" ) );
            fnGetNonTerminal( "SubSection-default-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "start-Section-default" ),
                fnGetElement( "X-Y-separator" ) );
            fnGetNonTerminal( "desc-from-SubSection" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "start-SubSection-default" ),
                fnGetElement( "SubSection-default-cont" ) );
            fnGetNonTerminal( "SubSection-asc" ).AddProduction( production );
            // A subsection range is either a bare start subsection with an optional continuation,
            // or a section and separator before it, as in "12.3".
            production = CreateProduction( fnGetElement( "start-SubSection-default" ),
                fnGetElement( "more-SubSection" ).AsOptional(
                GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "SubSection-range" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "desc-from-SubSection" ),
                fnGetElement( "SubSection-asc" ) );
            fnGetNonTerminal( "SubSection-range" ).AddProduction( production );
            // The section level mirrors the subsection level. After a list separator, either an
            // anchored range or another section range may follow.
            production = CreateProduction( fnGetElement( "anchored-range" ) );
            fnGetNonTerminal( "next-Section" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Section-range" ) );
            fnGetNonTerminal( "next-Section" ).AddProduction( production );
            if ( parseType != ParseType.Complete )
            {
                production = CreateProduction( fnGetElement( "list-separator" ),
                    fnGetElement( "next-Section" ).Transform(
                    GrammarParsingResult.AsNext ) );
                fnGetNonTerminal( "more-Section-ending" ).AddProduction( production );
            }
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "more-Section-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement(
                "more-Section-ending" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "Section-ending-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Section-ending-cont" ) );
            fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( production );
            // An ending section may go down to an end subsection and letter, as in "12-14.2" or
            // "12.3-14.2b".
            production = CreateProduction( fnGetElement(
                "X-Y-separator" ), fnGetElement( "SubSection-ending-asc" ) );
            fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement(
                "end-Section-default" ), fnGetElement( "Section-default-ending-cont" ) );
            fnGetNonTerminal( "Section-ending-asc" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Section-ending-asc" ) );
            // A section-level range end has only the ascending form; there is no anchored
            // alternative here.
            fnGetNonTerminal( "Section-ending" ).AddProduction( production );
            if ( parseType != ParseType.Complete )
            {
                production = CreateProduction( fnGetElement( "list-separator" ),
                    fnGetElement( "next-Section" ).Transform(
                    GrammarParsingResult.AsNext ) );
                fnGetNonTerminal( "more-Section" ).AddProduction( production );
            }
            production = CreateProduction( fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" ) );
            fnGetNonTerminal( "more-Section" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "range-separator" ),
                fnGetElement( "Section-ending" ) );
            fnGetNonTerminal( "more-Section" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "more-Section" ).AsOptional(
                GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "Section-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Section-cont" ) );
            fnGetNonTerminal( "Section-default-cont" ).AddProduction( production );
            // After a start section, parsing either continues with more-Section or goes down to a
            // subsection, and from there optionally to a letter, as in "12.3a".
            production = CreateProduction( fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubSection-asc" ) );
            fnGetNonTerminal( "Section-default-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "start-Section-default" ),
                fnGetElement( "Section-default-cont" ) );
            fnGetNonTerminal( "Section-asc" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Section-asc" ) );
            fnGetNonTerminal( "Section-range" ).AddProduction( production );
            // A section-word form is a word from the section table, optional whitespace, then a
            // full section-level start or end.
            production = CreateProduction( fnGetElement( "XWord-Y-separator" ),
                fnGetElement( "Section-ending-asc" ) );
            fnGetNonTerminal( "SectionWord-default-ending-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SectionWord-default" ),
                fnGetElement( "SectionWord-default-ending-cont" ) );
            fnGetNonTerminal( "SectionWord-ending-asc" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SectionWord-ending-asc" ) );
            fnGetNonTerminal( "SectionWord-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "XWord-Y-separator" ),
                fnGetElement( "Section-asc" ) );
            fnGetNonTerminal( "SectionWord-default-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SectionWord-default" ),
                fnGetElement( "SectionWord-default-cont" ) );
            fnGetNonTerminal( "SectionWord-asc" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SectionWord-asc" ) );
            fnGetNonTerminal( "SectionWord-range" ).AddProduction( production );
            // A title form is a title word and a separator followed by either a section number or
            // a section-word form, for the end of a range as well as its start.
            production = CreateProduction( fnGetElement( "X-YWord-separator" ),
                fnGetElement( "Section-ending-asc" ) );
            fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "X-YWord-separator" ),
                fnGetElement( "SectionWord-ending-asc" ) );
            fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Title-default" ),
                fnGetElement( "Title-default-ending-cont" ) );
            fnGetNonTerminal( "Title-ending-asc" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Title-ending-asc" ) );
            fnGetNonTerminal( "Title-ending" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "X-YWord-separator" ),
                fnGetElement( "Section-asc" ) );
            fnGetNonTerminal( "Title-default-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "X-YWord-separator" ),
                fnGetElement( "SectionWord-asc" ) );
            fnGetNonTerminal( "Title-default-cont" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Title-default" ),
                fnGetElement( "Title-default-cont" ) );
            fnGetNonTerminal( "Title-asc" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Title-asc" ) );
            fnGetNonTerminal( "Title-range" ).AddProduction( production );

            // This CreateProduction overload takes parseType and two values of 80, and it can
            // return null. In that case detect gets no plain Section-range alternative, but
            // title-led ranges are always added.
            production = CreateProduction( parseType, 80, 80, null,
                fnGetElement( "Section-range" ) );
            if ( production != null )
                fnGetNonTerminal( "detect" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "external-anchored-range" ) );
            fnGetNonTerminal( "detect" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "detect" ) );
            // parse-none uses the detect rules unchanged.
            fnGetNonTerminal( "parse-none" ).AddProduction( production );

            // parse-data-type accepts a title-led range or a plain section range.
            production = CreateProduction( fnGetElement( "external-anchored-range" ) );
            fnGetNonTerminal( "parse-data-type" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Section-range" ) );
            fnGetNonTerminal( "parse-data-type" ).AddProduction( production );

            // Anchors accumulate from level to level. Level 0 has the title and section-word
            // ranges, level 1 anchors are the same, level 2 anchors add the lettered ranges, and
            // level 3 anchors equal level 2's. parse-level1 adds a bare Section-range and
            // parse-level2 a bare SubSection-range on top of their anchors.
            production = CreateProduction( fnGetElement( "external-anchored-range" ) );
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SectionWord-range" ) );
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
            fnGetNonTerminal( "parse-level0" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
            fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "parse-level1-anchors" ) );
            fnGetNonTerminal( "parse-level1" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "Section-range" ) );
            fnGetNonTerminal( "parse-level1" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "parse-level1-anchors" ) );
            fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SubSubSection-range" ) );
            fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "parse-level2-anchors" ) );
            fnGetNonTerminal( "parse-level2" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "SubSection-range" ) );
            fnGetNonTerminal( "parse-level2" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "parse-level2-anchors" ) );
            fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( production );
            production = CreateProduction( fnGetElement( "parse-level3-anchors" ) );
            fnGetNonTerminal( "parse-level3" ).AddProduction( production );

            #endregion

            // The dictionary holds every named element, including the nonterminals that
            // fnGetElement created on demand.
            return dictElements;
        }
    }
}
