/*
 * Converts four-level numeric references (volume, part, subpart, page) between stored point values
 * and dotted strings, and builds the grammar that parses free-text citations into named start and
 * end fields. PointToStringData and PointValuesFromStringData are used as a pair: the writer drops
 * a zero subpart, and the reader puts a lone third number back into the page slot unless the
 * reference is volume 4, part 3. GenerateGrammar registers shared number and whitespace elements,
 * then wires nonterminals from tokens up through volume, part, subpart and page ranges to the
 * "detect", "parse-none", "parse-data-type" and "parse-level0" to "parse-level4" entry points.
 * Those productions write into the field names given by StartHierarchy and EndHierarchy. List
 * separators are left out of the grammar when the parse type is SingleObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.Globalization;

using Wintellect.PowerCollections;



namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed data type whose point values have at most four positions: volume, part, subpart and
    /// page. Index i of a point lines up with entry i of StartHierarchy and EndHierarchy. The
    /// grammar and the dotted string format both follow that order.
    /// </summary>
    public sealed class KirchlicheDogmaticDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Creates a string representing a Citation from a NumericHierarchyReferencePoint
        /// </summary>
        /// <param name="nhrpPoint">The NumericHierarchyReferencePoint to generate a string from</param>
        /// <returns>The generated string</returns>
        protected override string PointToStringData( NumericHierarchyReferencePoint nhrpPoint )
        {
            // The output is built one field at a time, and each later field is appended only when
            // the earlier ones exist. So [1] gives "1", [1,2] gives "1.2", and no value ever shows
            // up without its parent volume.
            StringBuilder strReferencebuilder = new StringBuilder();

            // The point's values are read by position. Index 0 is the volume, 1 the part, 2 the
            // subpart and 3 the page, matching the order of StartHierarchy.
            NumericHierarchyReferencePointValueCollection points = nhrpPoint.Values;
            // The count decides how deep the output goes. Any value after the fourth is ignored
            // because the nested checks stop at index 3.
            int nFieldCount = points.Count;

            // With no values at all, every append is skipped and the method returns an empty
            // string.
            if( nFieldCount > 0 )
            {
                //
                // Start Volume
                //
                strReferencebuilder.Append( points[0].ToString() );

                // A part is written whenever two or more values exist, even if it is zero. For
                // [1,0] the output is "1.0".
                if( nFieldCount > 1 )
                {
                    //
                    // Start Part
                    //
                    strReferencebuilder.Append( '.' );
                    // Dots are appended as plain characters, so the output does not depend on
                    // culture. PointValuesFromStringData reads it back with a culture-invariant
                    // pattern.
                    strReferencebuilder.Append( points[1].ToString() );

                    if( nFieldCount > 2 )
                    {
                        // The subpart is copied into a local because it is tested for zero before
                        // anything is written.
                        int nStartSubPart = points[2];
                        // A zero subpart is left out of the text completely, dot included. For
                        // [1,2,0,5] the page still follows the part, giving "1.2.5". The reader
                        // later puts that third number back into the page slot.
                        if( nStartSubPart != 0 )
                        {
                            //
                            // Start SubPart
                            //
                            strReferencebuilder.Append( '.' );
                            strReferencebuilder.Append( nStartSubPart.ToString() );
                        }

                        if( nFieldCount > 3 )
                        {
                            //
                            // Start Page
                            //
                            strReferencebuilder.Append( '.' );
                            strReferencebuilder.Append( points[3].ToString() );
                        }
                    }
                }
            }

            // Returns the joined text. Empty input gives the empty string, and no trailing dot is
            // ever produced because each dot is written just before its value.
            return strReferencebuilder.ToString();
        }

        /// <summary>
        /// Accepts one to four dot-separated digit runs anchored to the whole string, with nothing
        /// else allowed. ExplicitCapture keeps the unnamed nesting groups from capturing, so only
        /// field1 to field4 are reported. The nesting means field3 can match only when field2 has,
        /// and field4 only when field3 has.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex( @"^(?'field1'[0-9]+)(\.(?'field2'[0-9]+)(\.(?'field3'[0-9]+)(\.(?'field4'[0-9]+))?)?)?$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant );

        /// <summary>
        /// Generates an array of NumericHierarchyReferencePoint points from the string representation of a Citation
        /// </summary>
        /// <param name="segData">The string representation of a Citation to generate the points from</param>
        /// <returns>The array of points</returns>
        protected override int[] PointValuesFromStringData( StringSegment segData )
        {
            // Every slot starts at zero, so missing fields stay zero. After parsing, trailing
            // zeros are trimmed before return. For example, "7" fills [7,0,0,0] and returns [7],
            // and "1.0" returns [1].
            int[] arynFormatStartPoints = new int[ 4 ];

            //
            // See if the input string has the overall correct format
            //

            Match match = s_reStringFormatReference.Match( segData.ToString() );
            // Any text that is not purely digits and dots in the accepted shape throws
            // FormatException. This includes empty text, spaces, a trailing dot and five fields.
            // The message formats segData.Owner, not just the segment.
            if( !match.Success )
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) ); // this should stay as an invariant string

            //
            // Parses and validate all of the fields.
            //

            //
            // Field 1
            //

            Group field1 = match.Groups[ "field1" ];
            // field1 is mandatory in the pattern, so once the match has succeeded this test always
            // passes. It only guards the nested structure below.
            if( field1.Success )
            {
                // The digit runs are parsed without a length limit. A run beyond the int range
                // makes int.Parse throw OverflowException instead of FormatException.
                arynFormatStartPoints[ 0 ] = int.Parse( field1.Value );

                //
                // Field 2
                //

                Group field2 = match.Groups[ "field2" ];
                // field3 is declared here but assigned inside the field2 branch. The regex never
                // lets field3 succeed without field2.
                Group field3;
                // With only one field, the array stays [n,0,0,0] and is trimmed to [n].
                if( field2.Success )
                {
                    arynFormatStartPoints[ 1 ] = int.Parse( field2.Value );

                    //
                    // Field 3
                    //

                    field3 = match.Groups[ "field3" ];
                    // With exactly two fields, as in "3.4", neither inner branch runs and the
                    // result is [3,4].
                    if( field3.Success )
                    {
                        Group field4 = match.Groups[ "field4" ];
                        if( field4.Success )
                        {
                            arynFormatStartPoints[ 2 ] = int.Parse( field3.Value );

                            //
                            // Field 4
                            //

                            arynFormatStartPoints[ 3 ] = int.Parse( field4.Value );
                        }
                        else
                        {
                            //
                            // Special case for volume 4, part 3, where the third field is a subpart.
                            //
                            if( arynFormatStartPoints[ 0 ] != 4 || arynFormatStartPoints[ 1 ] != 3 )
                                arynFormatStartPoints[ 3 ] = int.Parse( field3.Value );
                            else
                                arynFormatStartPoints[ 2 ] = int.Parse( field3.Value );
                        }
                    }
                }
            }

            //
            // Trim the zeros from the end of the array
            //
            return arynFormatStartPoints.TrimEndWhere(nValue => nValue == 0).ToArray();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">The name of the data type</param>
        public KirchlicheDogmaticDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// Hierarchy field names for the start of a range
        /// </summary>
        protected override string[] StartHierarchy
        {
            // Builds a new array on every get, so a caller that changes the returned array affects
            // no other caller.
            get
            {
                // These names match the GrammarParsingResult.AsField targets used by the
                // start-*-default productions in GenerateGrammar. Renaming one side without the
                // other would leave grammar output in a field no hierarchy position reads.
                return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };
            }
        }

        /// <summary>
        /// Hierarchy field names for the end of a range
        /// </summary>
        protected override string[] EndHierarchy
        {
            // Also a new array per get. Order is volume, part, subpart, page, the same order as
            // StartHierarchy.
            get
            {
                // These names match the AsField targets of the end-*-default productions, which
                // write the closing position of a range.
                return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };
            }
        }


        /// <summary>
        /// Creates a new datatype using grammar driven parser 
        /// </summary>
        /// <param name="dtm">The DataTypeManager to create the datatype under</param>
        /// <param name="strName">The name of the datatype to create</param>
        /// <returns>The new datatype</returns>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            // The constructor only passes the name to the base. The DataTypeManager argument is
            // not used here.
            KirchlicheDogmaticDataType dtNew = new KirchlicheDogmaticDataType( strName );
            // Initialize on the base runs right after construction. Code that calls the public
            // constructor directly does not get this step.
            dtNew.Initialize();
            // Returned as the general DataType. Callers keep only the base type.
            return dtNew;
        }

        /// <summary>
        /// Creates the grammar for this datatype
        /// </summary>
        /// <param name="culture">Culture of this grammar</param>
        /// <param name="parseType">Is this a Collection or List Datatype</param>
        /// <returns>A dictionary of production elements</returns>
        protected override Dictionary<string, Sytato.DataTypes.Grammar.IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
        {
            // Holds every grammar element by name and is the value this method returns.
            // Nonterminals that are referenced before their productions are added live here too.
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element stored under a name. If none exists yet, it creates and stores
            // an empty NonTerminal. This lets a production refer to a rule that is defined further
            // down, such as "PageWord-ending" being used before its own productions are added.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                ( str ) => dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );

            // Uses the same lookup but casts with as. If the stored element is not a NonTerminal,
            // the result is null and AddProduction on it would throw. That is why it is only
            // called with names this method builds itself.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                ( str ) => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

            // The shared base elements must be added before any fnGetElement call for the same
            // name. Otherwise the lazy lookup would already have stored a NonTerminal, and
            // Dictionary.Add would throw on the duplicate key.
            dictElements.Add( "ws", Whitespace );
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            // "arabic" is the number element for parts, subparts and pages. Volumes accept either
            // Roman element as well.
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );

            //
            // LONG ARABIC
            //
            dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With
            (
                nonTerminal =>
                {
                    // A number written with a thousands comma. Given the tokens "12", "," and
                    // "345", the production joins the Original texts to "12,345" and computes 12 *
                    // 1000 + 345 = 12345. list[1] is the comma token and is not part of the value.
                    nonTerminal.AddProduction
                    (
                        new Production<string, GrammarParsingResult>
                        (
                            list =>
                                new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) ) { NumberStyle = NumberStyle.Arabic, NumericValue = list[ 0 ].NumericValue * 1000 + list[ 2 ].NumericValue },             // SEMANTIC: combine the numerical values of the left and right side of the number
                            new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{1,2}" ) ),
                            MatchString( ",", culture, parseType ),
                            new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{3}" ) )
                        )
                    );
                }
            ) );

            //
            // Table lookups
            //
            dictElements.Add( "Title-table", ValuesFromTitleTable( culture, parseType, "Title-table", "title" ) );
            // Each keyword table is stored under its own name and later wrapped by a *-default
            // nonterminal. The last argument chooses which table from the base supplies the
            // entries.
            dictElements.Add( "VolumeWord-table", ValuesFromTitleTable( culture, parseType, "VolumeWord-table", "volume" ) );
            dictElements.Add( "PartWord-table", ValuesFromTitleTable( culture, parseType, "PartWord-table", "part" ) );
            // The page keyword table anchors the PageWord-* rules. Nothing in this grammar builds
            // a keyword-anchored subpart.
            dictElements.Add( "PageWord-table", ValuesFromTitleTable( culture, parseType, "PageWord-table", "page" ) );


            //
            // SEPARATOR TOKENS
            //

            Production<string, GrammarParsingResult> prodCurrent;

            //
            // Dash
            //
            prodCurrent =
                CreateProduction
                (
                    fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                    MatchRegex( @"\p{Pd}" ),
                    fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
                );

            // Dash accepts any Unicode dash-punctuation character, with optional whitespace on
            // either side. It is the only token used by "range-separator".
            fnGetNonTerminal( "dash" ).AddProduction( prodCurrent );



            //
            // Period
            //
            prodCurrent = CreateProduction
            (
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ".", culture, parseType ),
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
            );

            // Period, with whitespace allowed on both sides, so "1 . 2" separates the same way as
            // "1.2".
            fnGetNonTerminal( "period" ).AddProduction( prodCurrent );



            //
            // Colon
            //
            prodCurrent =
                CreateProduction
                (
                    fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                    MatchString( ":", culture, parseType ),
                    fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
                );

            // Colon acts as an alternative level separator to the period, through "X-Y-separator".
            fnGetNonTerminal( "colon" ).AddProduction( prodCurrent );



            //
            // Semicolon (with ws)
            //
            prodCurrent =
                CreateProduction
                (
                    fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                    MatchString( ";", culture, parseType ),
                    fnGetElement( "ws" )
                );

            // Unlike the dash, period and colon, the semicolon must be followed by whitespace
            // because the trailing "ws" is not optional. So "1;2" does not separate, while "1; 2"
            // does.
            fnGetNonTerminal( "semicolon-ws" ).AddProduction( prodCurrent );



            //
            // Comma (with ws)
            //
            prodCurrent =
                CreateProduction
                (
                    fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                    MatchString( ",", culture, parseType ),
                    fnGetElement( "ws" )
                );

            // Comma with required trailing whitespace. It serves both as a list separator and as a
            // separator before a keyword.
            fnGetNonTerminal( "comma-ws" ).AddProduction( prodCurrent );



            //
            // Optional ws
            //
            prodCurrent = CreateProduction
            (
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
            );

            // Wraps optional whitespace as its own nonterminal so that "XWord-Y-separator" can
            // allow a keyword to touch its number.
            fnGetNonTerminal( "optional-ws" ).AddProduction( prodCurrent );


            // ANCHORED ENDINGS & RANGES

            prodCurrent = CreateProduction
            (
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field4" ) )           // CUSTOMACTION: populate the collection with field4 end part
            );

            // Each *-default number rule parses one number and stores it under one hierarchy
            // field. The end-* rules write the EndHierarchy names.
            fnGetNonTerminal( "end-Page-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field4" ) )         // CUSTOMACTION: populate the collection with field4 start part
            );

            // The start-* rules write the StartHierarchy names, so the same digits land in
            // start-field4 or end-field4 depending on which rule matched them.
            fnGetNonTerminal( "start-Page-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PageWord-table" )
            );

            // The keyword wrappers pass the table match through without a field transform, so they
            // anchor the parse but fill no hierarchy slot.
            fnGetNonTerminal( "PageWord-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) )           // CUSTOMACTION: populate the collection with field3 end part
            );

            // Subpart and page numbers are Arabic only, field3 and field4 respectively.
            fnGetNonTerminal( "end-SubPart-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) )          // CUSTOMACTION: populate the collection with field3 start part
            );

            fnGetNonTerminal( "start-SubPart-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) )            // CUSTOMACTION: populate the collection with field2 end part
            );

            // The part number is field2. Like subpart and page, it does not accept Roman forms.
            fnGetNonTerminal( "end-Part-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) )          // CUSTOMACTION: populate the collection with field2 start part
            );

            fnGetNonTerminal( "start-Part-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PartWord-table" )
            );

            // The part keyword rule anchors PartWord-ending and PartWord-range.
            fnGetNonTerminal( "PartWord-default" ).AddProduction( prodCurrent );



            // Volume has a bunch of productions since it can be upper or lower Roman, or arabic.
            prodCurrent = CreateProduction
            (
                fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field1" ) )       // CUSTOMACTION: populate the collection with field1 end part
            );

            // A volume end has three alternatives: lower Roman, upper Roman or Arabic. Each writes
            // end-field1, so whichever form matches, the volume lands in the same slot.
            fnGetNonTerminal( "end-Volume-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field1" ) )       // CUSTOMACTION: populate the collection with field1 end part
            );

            fnGetNonTerminal( "end-Volume-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field1" ) )            // CUSTOMACTION: populate the collection with field1 end part
            );

            fnGetNonTerminal( "end-Volume-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field1" ) )     // CUSTOMACTION: populate the collection with field1 start part
            );

            // A volume start has the same three number forms, written to start-field1.
            fnGetNonTerminal( "start-Volume-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field1" ) )     // CUSTOMACTION: populate the collection with field1 start part
            );

            fnGetNonTerminal( "start-Volume-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field1" ) )          // CUSTOMACTION: populate the collection with field1 start part
            );

            fnGetNonTerminal( "start-Volume-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "VolumeWord-table" )
            );

            // The volume keyword rule anchors VolumeWord-range and VolumeWord-ending.
            fnGetNonTerminal( "VolumeWord-default" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Title-table" )
            );

            // The title keyword rule is the only external anchor. It leads the Title-* rules.
            fnGetNonTerminal( "Title-default" ).AddProduction( prodCurrent );




            //
            // Punctuation ANCHORED ENDINGS & RANGES
            //

            prodCurrent = CreateProduction
            (
                fnGetElement( "semicolon-ws" )
            );

            // A list item can be separated by a semicolon or a comma, each with required following
            // whitespace. This rule is only referenced from the branches that are added when the
            // parse type is not SingleObject.
            fnGetNonTerminal( "list-separator" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "comma-ws" )
            );

            fnGetNonTerminal( "list-separator" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "dash" )
            );

            // A range is always joined by a dash. Neither comma nor semicolon ever forms a range.
            fnGetNonTerminal( "range-separator" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "ws" )
            );

            // Levels inside one reference can be separated by whitespace, a period or a colon. For
            // example "1 2", "1.2" and "1:2" all link volume to part.
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "period" )
            );

            fnGetNonTerminal( "X-Y-separator" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "colon" )
            );

            fnGetNonTerminal( "X-Y-separator" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "optional-ws" )
            );

            // Between a keyword and its number, whitespace is optional, so the keyword may touch
            // the digits.
            fnGetNonTerminal( "XWord-Y-separator" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "ws" )
            );

            // Between a number and a following keyword, either required whitespace or a comma with
            // whitespace is needed.
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "comma-ws" )
            );

            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( prodCurrent );



            //
            // ENDINGS
            //



            //
            // ASCENDING
            //

            prodCurrent = CreateProduction
            (
                fnGetElement( "PageWord-ending" )
            );

            // Internal anchors are endings that start with a page, part or volume keyword.
            // PageWord-ending, PartWord-ending and VolumeWord-ending are defined later and
            // resolved by name.
            fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PartWord-ending" )
            );

            fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "VolumeWord-ending" )
            );

            fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( prodCurrent );



            //
            // ranges
            //

            prodCurrent = CreateProduction
            (
                fnGetElement( "PageWord-range" )
            );

            // The matching range forms that start with a keyword, used wherever "anchored-range"
            // is allowed.
            fnGetNonTerminal( "internal-anchored-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PartWord-range" )
            );

            fnGetNonTerminal( "internal-anchored-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "VolumeWord-range" )
            );

            fnGetNonTerminal( "internal-anchored-range" ).AddProduction( prodCurrent );



            //
            // endings
            //

            prodCurrent = CreateProduction
            (
                fnGetElement( "Title-ending" )
            );

            // The external ending starts with a title keyword instead of a level keyword.
            fnGetNonTerminal( "external-anchored-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Title-range" )
            );

            fnGetNonTerminal( "external-anchored-range" ).AddProduction( prodCurrent );


            //
            // CAT ALL KINDS OF ENDINGS AND RANGES TOGETHER
            //

            prodCurrent = CreateProduction
            (
                fnGetElement( "internal-anchored-ending" )
            );
            // Any keyword-led ending, internal or external, can close a range after a dash at any
            // level. See the range-separator plus anchored-ending alternatives in the more-*
            // rules.
            fnGetNonTerminal( "anchored-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "external-anchored-ending" )
            );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "internal-anchored-range" )
            );
            fnGetNonTerminal( "anchored-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "external-anchored-range" )
            );
            fnGetNonTerminal( "anchored-range" ).AddProduction( prodCurrent );





            //
            // PAGE ENDINGS
            //
            prodCurrent = CreateProduction
            (
                fnGetElement( "anchored-range" )
            );

            // After a list separator at page level, the next item may be either a keyword-anchored
            // range or a bare page range.
            fnGetNonTerminal( "next-Page" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Page-range" )
            );

            fnGetNonTerminal( "next-Page" ).AddProduction( prodCurrent );


            // The list continuation exists only when the grammar is not for a single object. In
            // SingleObject mode a semicolon or comma after an ending fails to match this rule.
            if( parseType != ParseType.SingleObject )
            {
                prodCurrent = CreateProduction
                (
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-Page" ).Transform( GrammarParsingResult.AsNext )
                );

                fnGetNonTerminal( "more-Page-ending" ).AddProduction( prodCurrent );
            }
            // The optional "undefined" element gives more-Page-ending an alternative that yields
            // GrammarParsingResult.Empty. This lets an ending stand with nothing after it.
            prodCurrent = CreateProduction
            (
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )                // CUSTOMACTION: nothing in the collection
            );

            fnGetNonTerminal( "more-Page-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "more-Page-ending" ).AsOptional( GrammarParsingResult.Empty )
            );

            // Optional wrapper, so the text after a page ending may also be empty.
            fnGetNonTerminal( "Page-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Page-ending-cont" )
            );

            // An extra layer with a single production. It gives the page level the same
            // *-default-ending-cont shape that the subpart, part and volume levels fill with more
            // alternatives.
            fnGetNonTerminal( "Page-default-ending-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-SubPart-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-SubPart-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // A page end can restate its parents before the page. With a subpart prefix, it writes
            // end-field3 and may chain further up through desc-from-SubPart-ending.
            fnGetNonTerminal( "desc-from-Page-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-Part-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // The second alternative restates the part directly with no subpart, writing
            // end-field2 before the page.
            fnGetNonTerminal( "desc-from-Page-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "end-Page-default" ),
                fnGetElement( "Page-default-ending-cont" )
            );

            // The page number itself is written to end-field4, followed by the optional list
            // continuation.
            fnGetNonTerminal( "Page-ending-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "anchored-ending" )
            );

            // A page ending is either a keyword-led ending or a plain page number with optional
            // higher-level prefixes.
            fnGetNonTerminal( "Page-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Page-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "Page-ending-asc" )
            );

            fnGetNonTerminal( "Page-ending" ).AddProduction( prodCurrent );



            //
            // RANGES
            //

            if( parseType != ParseType.SingleObject )
            {
                prodCurrent = CreateProduction
                (
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-Page" ).Transform( GrammarParsingResult.AsNext )
                );

                // At page level, a list separator starts another page-level item through
                // next-Page.
                fnGetNonTerminal( "more-Page" ).AddProduction( prodCurrent );
            }

            prodCurrent = CreateProduction
            (
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );

            // A dash followed by a keyword-led ending closes a range with the keyword form.
            fnGetNonTerminal( "more-Page" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "range-separator" ),
                fnGetElement( "Page-ending" )
            );

            // A dash followed by a page ending closes a page range, as in "4-5", which writes
            // start-field4 4 and end-field4 5.
            fnGetNonTerminal( "more-Page" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "more-Page" ).AsOptional( GrammarParsingResult.Empty )
            );

            // Optional, so a page number may also stand alone as a single reference with no range
            // or list after it.
            fnGetNonTerminal( "Page-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Page-cont" )
            );

            fnGetNonTerminal( "Page-default-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-SubPart" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-SubPart-default" ),
                fnGetElement( "X-Y-separator" )
            );

            fnGetNonTerminal( "desc-from-Page" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-Part-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // The other alternative skips the subpart, so "1.2.4" can bind the last number to the
            // page by this route.
            fnGetNonTerminal( "desc-from-Page" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "start-Page-default" ),
                fnGetElement( "Page-default-cont" )
            );

            // A page start writes start-field4, then goes into Page-cont for an optional dash or
            // list.
            fnGetNonTerminal( "Page-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Page" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "Page-asc" )
            );

            // Page-range is the bare page-level form. "parse-level4" and next-Page refer to it, so
            // a page list such as "4-5; 9" stays at page depth.
            fnGetNonTerminal( "Page-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "XWord-Y-separator" ),
                fnGetElement( "Page-ending-asc" )
            );

            // Between the page keyword and the end page number, whitespace is optional.
            fnGetNonTerminal( "PageWord-default-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-SubPart-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-SubPart-default" ),
                fnGetElement( "X-YWord-separator" )
            );

            // A keyword-led page ending can carry a subpart or part prefix before the keyword.
            // Here the prefix ends with X-YWord-separator, the space or comma that comes before a
            // word.
            fnGetNonTerminal( "desc-from-PageWord-ending" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-Part-default" ),
                fnGetElement( "X-YWord-separator" )
            );

            fnGetNonTerminal( "desc-from-PageWord-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PageWord-default" ),
                fnGetElement( "PageWord-default-ending-cont" )
            );

            // The page keyword must come first, then the page number ending.
            fnGetNonTerminal( "PageWord-ending-asc" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-PageWord-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "PageWord-ending-asc" )
            );

            // The optional prefix comes first and the keyword-led page ending follows.
            fnGetNonTerminal( "PageWord-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "XWord-Y-separator" ),
                fnGetElement( "Page-asc" )
            );

            // The starting form: the keyword, optional whitespace, then a page start with its own
            // continuation.
            fnGetNonTerminal( "PageWord-default-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-SubPart" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-SubPart-default" ),
                fnGetElement( "X-YWord-separator" )
            );

            // Prefixes for a keyword-led page start. Either the subpart or the part form ends in a
            // separator that is followed by the page keyword.
            fnGetNonTerminal( "desc-from-PageWord" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-Part-default" ),
                fnGetElement( "X-YWord-separator" )
            );

            fnGetNonTerminal( "desc-from-PageWord" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "PageWord-default" ),
                fnGetElement( "PageWord-default-cont" )
            );

            // The page keyword then a page start.
            fnGetNonTerminal( "PageWord-asc" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-PageWord" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "PageWord-asc" )
            );

            // The whole keyword-led page range, which "internal-anchored-range" and
            // "parse-level3-anchors" use.
            fnGetNonTerminal( "PageWord-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "anchored-range" )
            );

            // At subpart level, the next list item can be keyword-led or a bare subpart range.
            fnGetNonTerminal( "next-SubPart" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "SubPart-range" )
            );

            fnGetNonTerminal( "next-SubPart" ).AddProduction( prodCurrent );


            if( parseType != ParseType.SingleObject )
            {
                prodCurrent = CreateProduction
                (
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-SubPart" ).Transform( GrammarParsingResult.AsNext )
                );

                fnGetNonTerminal( "more-SubPart-ending" ).AddProduction( prodCurrent );
            }
            prodCurrent = CreateProduction
            (
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )                // CUSTOMACTION: nothing in the collection
            );

            // An empty alternative, so a subpart ending need not be followed by anything.
            fnGetNonTerminal( "more-SubPart-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "more-SubPart-ending" ).AsOptional( GrammarParsingResult.Empty )
            );

            fnGetNonTerminal( "SubPart-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "SubPart-ending-cont" )
            );

            fnGetNonTerminal( "SubPart-default-ending-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "Page-ending-asc" )
            );

            // After a subpart end, the ending can go down to a page end through a level separator.
            fnGetNonTerminal( "SubPart-default-ending-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "PageWord-ending-asc" )
            );

            // It can also go down to a keyword-led page ending after a space or comma.
            fnGetNonTerminal( "SubPart-default-ending-cont" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
                fnGetElement( "end-Part-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // The "some" prefix allows only a part number before the subpart. It has no volume.
            fnGetNonTerminal( "desc-some-from-SubPart-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part-ending" ),
                fnGetElement( "end-Part-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // The "all" prefix requires a volume through desc-from-Part-ending, then a part. Only
            // this form leads into SubPart-ending-asc, which can go down to a page.
            fnGetNonTerminal( "desc-all-from-SubPart-ending" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-Part-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // An optional volume, then a part, used by desc-from-Page-ending when a page end
            // restates its subpart.
            fnGetNonTerminal( "desc-from-SubPart-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "end-SubPart-default" ),
                fnGetElement( "SubPart-default-ending-cont" )
            );

            // A subpart end writes end-field3 and then may continue down or into a list.
            fnGetNonTerminal( "SubPart-ending-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "anchored-ending" )
            );

            fnGetNonTerminal( "SubPart-ending" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-some-from-SubPart-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-SubPart-default" ),
                fnGetElement( "more-SubPart-ending" ).AsOptional( GrammarParsingResult.Empty )
            );

            // This alternative is a short subpart ending with at most a part prefix. It can be
            // followed by a list but cannot go down to a page.
            fnGetNonTerminal( "SubPart-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-all-from-SubPart-ending" ),
                fnGetElement( "SubPart-ending-asc" )
            );

            // The fully prefixed subpart ending, volume and part included, which may then go down
            // through SubPart-default-ending-cont.
            fnGetNonTerminal( "SubPart-ending" ).AddProduction( prodCurrent );




            if( parseType != ParseType.SingleObject )
            {
                prodCurrent = CreateProduction
                (
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-SubPart" ).Transform( GrammarParsingResult.AsNext )
                );

                // The list continuation at subpart level, added only for collection or list parse
                // types.
                fnGetNonTerminal( "more-SubPart" ).AddProduction( prodCurrent );
            }

            prodCurrent = CreateProduction
            (
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );

            // A dash followed by a keyword-led ending.
            fnGetNonTerminal( "more-SubPart" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "range-separator" ),
                fnGetElement( "SubPart-ending" )
            );

            // A dash followed by a subpart ending, as in "1.2.3-5", which writes end-field3 5.
            fnGetNonTerminal( "more-SubPart" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "more-SubPart" ).AsOptional( GrammarParsingResult.Empty )
            );

            // Optional, so a subpart start may end there.
            fnGetNonTerminal( "SubPart-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "SubPart-cont" )
            );

            fnGetNonTerminal( "SubPart-default-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "Page-asc" )
            );

            // A subpart start can go down into a page start with a level separator.
            fnGetNonTerminal( "SubPart-default-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "PageWord-asc" )
            );

            // It can also go down into a keyword-led page start.
            fnGetNonTerminal( "SubPart-default-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "start-Part-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // The start-side counterpart of desc-some-from-SubPart-ending: a part only, with no
            // volume.
            fnGetNonTerminal( "desc-some-from-SubPart" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part" ),
                fnGetElement( "start-Part-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // The start-side "all" prefix: a volume, then a part, both required.
            fnGetNonTerminal( "desc-all-from-SubPart" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-Part-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // An optional volume, then a part, referred to by desc-from-Page and
            // desc-from-PageWord.
            fnGetNonTerminal( "desc-from-SubPart" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "start-SubPart-default" ),
                fnGetElement( "SubPart-default-cont" )
            );

            // A subpart start writes start-field3, then continues.
            fnGetNonTerminal( "SubPart-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-some-from-SubPart" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-SubPart-default" ),
                fnGetElement( "more-SubPart" ).AsOptional( GrammarParsingResult.Empty )
            );

            // A short subpart range, such as "2.3-4" with a part prefix. Its continuation is
            // more-SubPart only, so it never goes down to a page.
            fnGetNonTerminal( "SubPart-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-all-from-SubPart" ),
                fnGetElement( "SubPart-asc" )
            );

            // A fully prefixed subpart range, volume then part then subpart, which may go down to
            // a page through SubPart-asc.
            fnGetNonTerminal( "SubPart-range" ).AddProduction( prodCurrent );



            //
            // ANCHOR STUFF
            //

            prodCurrent = CreateProduction
            (
                fnGetElement( "anchored-range" )
            );

            // At part level, the next list item can be keyword-led or a bare part range.
            fnGetNonTerminal( "next-Part" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Part-range" )
            );

            fnGetNonTerminal( "next-Part" ).AddProduction( prodCurrent );


            if( parseType != ParseType.SingleObject )
            {
                prodCurrent = CreateProduction
                (
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-Part" ).Transform( GrammarParsingResult.AsNext )
                );

                fnGetNonTerminal( "more-Part-ending" ).AddProduction( prodCurrent );
            }

            prodCurrent = CreateProduction
            (
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )                // CUSTOMACTION: nothing in the collection
            );

            // An empty alternative for a part ending with nothing after it.
            fnGetNonTerminal( "more-Part-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "more-Part-ending" ).AsOptional( GrammarParsingResult.Empty )
            );

            fnGetNonTerminal( "Part-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Part-ending-cont" )
            );

            fnGetNonTerminal( "Part-default-ending-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "Page-ending-asc" )
            );

            // A part end can go down to a page end.
            fnGetNonTerminal( "Part-default-ending-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "PageWord-ending-asc" )
            );

            // It can also go down to a keyword-led page ending.
            fnGetNonTerminal( "Part-default-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubPart-ending-asc" )
            );

            // It can go down to a subpart end as well. This alternative comes after the two page
            // alternatives, and both begin with a number.
            fnGetNonTerminal( "Part-default-ending-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "end-Volume-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // The only part-end prefix: a volume number, then a level separator, writing
            // end-field1.
            fnGetNonTerminal( "desc-from-Part-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "end-Part-default" ),
                fnGetElement( "Part-default-ending-cont" )
            );

            // A part end writes end-field2, then follows Part-default-ending-cont.
            fnGetNonTerminal( "Part-ending-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "anchored-ending" )
            );

            fnGetNonTerminal( "Part-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "end-Part-default" ),
                fnGetElement( "more-Part-ending" ).AsOptional( GrammarParsingResult.Empty )
            );

            // A short part ending with no volume prefix. It can only be followed by a list and
            // never goes down.
            fnGetNonTerminal( "Part-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part-ending" ),
                fnGetElement( "Part-ending-asc" )
            );

            // A part ending led by a volume, which may go down to subpart or page.
            fnGetNonTerminal( "Part-ending" ).AddProduction( prodCurrent );



            if( parseType != ParseType.SingleObject )
            {
                prodCurrent = CreateProduction
                (
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-Part" ).Transform( GrammarParsingResult.AsNext )
                );

                // The list continuation at part level, dropped for SingleObject.
                fnGetNonTerminal( "more-Part" ).AddProduction( prodCurrent );
            }

            prodCurrent = CreateProduction
            (
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );

            // A dash followed by a keyword-led ending.
            fnGetNonTerminal( "more-Part" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "range-separator" ),
                fnGetElement( "Part-ending" )
            );

            // A dash followed by a part ending. For example, after "1.2" the text "-3" writes
            // end-field2 3, and "-1.3" also writes end-field1 1.
            fnGetNonTerminal( "more-Part" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "more-Part" ).AsOptional( GrammarParsingResult.Empty )
            );

            // Optional, so a part start may end there.
            fnGetNonTerminal( "Part-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Part-cont" )
            );

            fnGetNonTerminal( "Part-default-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "Page-asc" )
            );

            // A part start can go down into a page start.
            fnGetNonTerminal( "Part-default-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "PageWord-asc" )
            );

            // It can also go down into a keyword-led page start.
            fnGetNonTerminal( "Part-default-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubPart-asc" )
            );

            // It can go down into a subpart start as well, so "1.2.3" can reach start-field3 on
            // this route.
            fnGetNonTerminal( "Part-default-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "start-Volume-default" ),
                fnGetElement( "X-Y-separator" )
            );

            // Volume number then a level separator, writing start-field1. It prefixes part starts.
            fnGetNonTerminal( "desc-from-Part" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "start-Part-default" ),
                fnGetElement( "Part-default-cont" )
            );

            // A part start writes start-field2, then follows Part-default-cont.
            fnGetNonTerminal( "Part-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "start-Part-default" ),
                fnGetElement( "more-Part" ).AsOptional( GrammarParsingResult.Empty )
            );

            // A bare part range with no volume, as in "2-3". It does not go down.
            fnGetNonTerminal( "Part-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-Part" ),
                fnGetElement( "Part-asc" )
            );

            // A volume-led part range that may go down to a subpart or page.
            fnGetNonTerminal( "Part-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "XWord-Y-separator" ),
                fnGetElement( "Part-ending-asc" )
            );

            // The part keyword, optional whitespace, then a part ending.
            fnGetNonTerminal( "PartWord-default-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "end-Volume-default" ),
                fnGetElement( "X-YWord-separator" )
            );

            // A volume before the part keyword in an ending, separated by space or comma.
            fnGetNonTerminal( "desc-from-PartWord-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PartWord-default" ),
                fnGetElement( "PartWord-default-ending-cont" )
            );

            // The keyword-led part ending: the keyword then the number.
            fnGetNonTerminal( "PartWord-ending-asc" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-PartWord-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "PartWord-ending-asc" )
            );

            // The optional volume prefix comes first, then the keyword-led ending.
            fnGetNonTerminal( "PartWord-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "XWord-Y-separator" ),
                fnGetElement( "Part-asc" )
            );

            // The start form: the keyword, optional whitespace, then a part start that may go
            // down.
            fnGetNonTerminal( "PartWord-default-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "start-Volume-default" ),
                fnGetElement( "X-YWord-separator" )
            );

            // A volume before the part keyword in a start, writing start-field1.
            fnGetNonTerminal( "desc-from-PartWord" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PartWord-default" ),
                fnGetElement( "PartWord-default-cont" )
            );

            // The part keyword followed by its start continuation.
            fnGetNonTerminal( "PartWord-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "desc-from-PartWord" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "PartWord-asc" )
            );

            // The full keyword-led part range, which "internal-anchored-range" and
            // "parse-level1-anchors" use.
            fnGetNonTerminal( "PartWord-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "anchored-range" )
            );

            // At volume level, the next list item can be keyword-led or another bare volume range.
            fnGetNonTerminal( "next-Volume" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Volume-range" )
            );

            fnGetNonTerminal( "next-Volume" ).AddProduction( prodCurrent );




            // The "ff" element is labelled with the "terminator" field and made optional. The
            // outer Transform labels the result "terminator" again, so the empty case carries the
            // same field name as a match.
            prodCurrent = CreateProduction
            (
                fnGetElement( "ff" ).Transform( GrammarParsingResult.AsField( "terminator" ) )
                                    .AsOptional( GrammarParsingResult.Empty )
                                    .Transform( GrammarParsingResult.AsField( "terminator" ) )
            );

            // Volume-terminator comes before the volume continuations, so the optional terminator
            // sits right after the volume number when nothing lower follows.
            fnGetNonTerminal( "Volume-terminator" ).AddProduction( prodCurrent );


            if( parseType != ParseType.SingleObject )
            {
                prodCurrent = CreateProduction
                (
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-Volume" ).Transform( GrammarParsingResult.AsNext )
                );

                fnGetNonTerminal( "more-Volume-ending" ).AddProduction( prodCurrent );
            }

            prodCurrent = CreateProduction
            (
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )                // CUSTOMACTION: nothing in the collection
            );

            // An empty alternative, so a volume ending may close the input.
            fnGetNonTerminal( "more-Volume-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Volume-terminator" ),
                fnGetElement( "more-Volume-ending" ).AsOptional( GrammarParsingResult.Empty )
            );

            // After a volume end: the optional terminator, then an optional list continuation.
            fnGetNonTerminal( "Volume-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Volume-ending-cont" )
            );

            fnGetNonTerminal( "Volume-default-ending-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "Part-ending-asc" )
            );

            // A volume end can go down into a part ending with a level separator.
            fnGetNonTerminal( "Volume-default-ending-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "PartWord-ending-asc" )
            );

            // It can also go down into a keyword-led part ending.
            fnGetNonTerminal( "Volume-default-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "end-Volume-default" ),
                fnGetElement( "Volume-default-ending-cont" )
            );

            // A volume end writes end-field1 and then continues.
            fnGetNonTerminal( "Volume-ending-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "Volume-ending-asc" )
            );

            // The volume ending has no prefix alternatives because the volume is the top level.
            fnGetNonTerminal( "Volume-ending" ).AddProduction( prodCurrent );



            //
            // RANGES
            //

            if( parseType != ParseType.SingleObject )
            {
                prodCurrent = CreateProduction
                (
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-Volume" ).Transform( GrammarParsingResult.AsNext )
                );

                // The list continuation at volume level, present only outside SingleObject mode.
                fnGetNonTerminal( "more-Volume" ).AddProduction( prodCurrent );
            }

            prodCurrent = CreateProduction
            (
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );

            fnGetNonTerminal( "more-Volume" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "range-separator" ),
                fnGetElement( "Volume-ending" )
            );

            // A dash followed by a volume ending. For example, "1-2" writes start-field1 1 and
            // end-field1 2.
            fnGetNonTerminal( "more-Volume" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Volume-terminator" ),
                fnGetElement( "more-Volume" ).AsOptional( GrammarParsingResult.Empty )
            );

            // The optional terminator, then an optional dash or list. A bare volume start
            // therefore matches by itself.
            fnGetNonTerminal( "Volume-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Volume-cont" )
            );

            fnGetNonTerminal( "Volume-default-cont" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "Part-asc" )
            );

            // A volume start can go down into a part start. For example, "1.2-3" reads
            // start-field1 1, then Part-asc reads start-field2 2, and more-Part reads end-field2
            // 3.
            fnGetNonTerminal( "Volume-default-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "PartWord-asc" )
            );

            // Or into a keyword-led part start after a space or comma.
            fnGetNonTerminal( "Volume-default-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "start-Volume-default" ),
                fnGetElement( "Volume-default-cont" )
            );

            // A volume start writes start-field1. It may be upper Roman, lower Roman or Arabic.
            fnGetNonTerminal( "Volume-asc" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "Volume-asc" )
            );

            // The bare volume range used by next-Volume, "detect", "parse-data-type" and
            // "parse-level1".
            fnGetNonTerminal( "Volume-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "XWord-Y-separator" ),
                fnGetElement( "Volume-ending-asc" )
            );

            // The volume keyword, optional whitespace, then a volume ending.
            fnGetNonTerminal( "VolumeWord-default-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "VolumeWord-default" ),
                fnGetElement( "VolumeWord-default-ending-cont" )
            );

            fnGetNonTerminal( "VolumeWord-ending-asc" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "VolumeWord-ending-asc" )
            );

            // The keyword-led volume ending referred to by internal-anchored-ending and
            // Title-default-ending-cont.
            fnGetNonTerminal( "VolumeWord-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "XWord-Y-separator" ),
                fnGetElement( "Volume-asc" )
            );

            // The start form for the volume keyword.
            fnGetNonTerminal( "VolumeWord-default-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "VolumeWord-default" ),
                fnGetElement( "VolumeWord-default-cont" )
            );

            fnGetNonTerminal( "VolumeWord-asc" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "VolumeWord-asc" )
            );

            // The full keyword-led volume range, referred to by internal-anchored-range, "detect",
            // "parse-data-type" and "parse-level0-anchors".
            fnGetNonTerminal( "VolumeWord-range" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "Volume-ending-asc" )
            );

            // After a title keyword, an ending can continue with a bare volume ending, separated
            // by a space or comma.
            fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "VolumeWord-ending-asc" )
            );

            // Or with a keyword-led volume ending.
            fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Title-default" ),
                fnGetElement( "Title-default-ending-cont" )
            );

            // The title keyword, then one of the two volume-ending continuations. A title with no
            // volume after it has no ending alternative.
            fnGetNonTerminal( "Title-ending-asc" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Title-ending-asc" )
            );

            fnGetNonTerminal( "Title-ending" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "Volume-asc" )
            );

            // After a title, a range can begin with a bare volume start.
            fnGetNonTerminal( "Title-default-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "VolumeWord-asc" )
            );

            // Or with the volume keyword and a volume start.
            fnGetNonTerminal( "Title-default-cont" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "Title-default" ),
                fnGetElement( "Title-default-cont" )
            );

            fnGetNonTerminal( "Title-asc" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "Title-asc" )
            );

            // The title-led range is the only external anchored range, used by "detect" and every
            // parse level.
            fnGetNonTerminal( "Title-range" ).AddProduction( prodCurrent );

            // This CreateProduction overload takes the parse type and two 80 values and can return
            // null. When it does, "detect" gets no alternative for bare volume ranges, and the
            // same applies to the keyword-led form on the next call.
            if( ( prodCurrent = CreateProduction( parseType, 80, 80, null, fnGetElement( "Volume-range" ) ) ) != null )
                fnGetNonTerminal( "detect" ).AddProduction( prodCurrent );
            if( ( prodCurrent = CreateProduction( parseType, 80, 80, null, fnGetElement( "VolumeWord-range" ) ) ) != null )
                fnGetNonTerminal( "detect" ).AddProduction( prodCurrent );
            prodCurrent = CreateProduction
            (
                fnGetElement( "external-anchored-range" )
            );

            // The title-led range is always added to "detect", whatever the two overloads above
            // returned.
            fnGetNonTerminal( "detect" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "detect" )
            );

            // "parse-none" simply reuses "detect".
            fnGetNonTerminal( "parse-none" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
				fnGetElement( "external-anchored-range" )
            );

            fnGetNonTerminal( "parse-data-type" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
				fnGetElement( "Volume-range" )
            );

            // "parse-data-type" accepts a title-led, a bare volume or a keyword-led volume range,
            // each wrapped with the plain CreateProduction instead of the overload used for
            // "detect".
            fnGetNonTerminal( "parse-data-type" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
				fnGetElement( "VolumeWord-range" )
            );

            fnGetNonTerminal( "parse-data-type" ).AddProduction( prodCurrent );




            prodCurrent = CreateProduction
            (
                fnGetElement( "external-anchored-range" )
            );

            // Level 0 anchors are the forms led by a title or a volume keyword.
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( prodCurrent );

            prodCurrent = CreateProduction
            (
                fnGetElement( "VolumeWord-range" )
            );

            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level0-anchors" )
            );

            // Level 0 accepts only anchored forms, so a bare number does not start a level 0
            // parse.
            fnGetNonTerminal( "parse-level0" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level0-anchors" )
            );

            // Each anchors rule includes the one above it. Level 1 adds the part keyword to the
            // level 0 set.
            fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PartWord-range" )
            );

            fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level1-anchors" )
            );

            // Level 1 accepts its anchors or a bare volume range.
            fnGetNonTerminal( "parse-level1" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "Volume-range" )
            );

            // The bare volume range here starts at start-field1. For example, "1.2" reads volume 1
            // and part 2.
            fnGetNonTerminal( "parse-level1" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level1-anchors" )
            );

            // Level 2 adds no new keyword because there is no subpart keyword table, so its
            // anchors equal level 1's.
            fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level2-anchors" )
            );

            fnGetNonTerminal( "parse-level2" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "Part-range" )
            );

            // Level 2 takes a bare part range instead of a bare volume range, so "2-3" begins at
            // start-field2.
            fnGetNonTerminal( "parse-level2" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level2-anchors" )
            );

            // Level 3 adds the page keyword to the anchor set.
            fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "PageWord-range" )
            );

            fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level3-anchors" )
            );

            fnGetNonTerminal( "parse-level3" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "SubPart-range" )
            );

            // Level 3 takes a bare subpart range, so a bare number is read into field3 first.
            fnGetNonTerminal( "parse-level3" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level3-anchors" )
            );

            // Level 4 anchors equal level 3's because no new keyword is added.
            fnGetNonTerminal( "parse-level4-anchors" ).AddProduction( prodCurrent );



            prodCurrent = CreateProduction
            (
                fnGetElement( "parse-level4-anchors" )
            );

            fnGetNonTerminal( "parse-level4" ).AddProduction( prodCurrent );


            prodCurrent = CreateProduction
            (
                fnGetElement( "Page-range" )
            );

            // Level 4 takes a bare page range, so "4-5" fills start-field4 and end-field4.
            fnGetNonTerminal( "parse-level4" ).AddProduction( prodCurrent );



            // The dictionary holds the base number elements, the keyword tables and every named
            // nonterminal built above, including those that were only referenced and never given
            // productions here, such as "undefined" and "ff".
            return dictElements;
        }
    }
}
