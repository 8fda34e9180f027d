/*
 * Defines a data type that recognizes text-number references, such as "5", "5–7", "5; 8" or a
 * title from the title table followed by a number. It does this by building a named grammar of
 * terminals and non-terminals. GenerateGrammar fills one dictionary keyed by element name, and
 * later rules reach earlier or not-yet-defined elements only by name, which lets the rules refer
 * to each other recursively. Matched numbers are tagged as the fields listed in StartHierarchy and
 * EndHierarchy. When parseType is Detect, the grammar leaves out list continuations, so detection
 * covers single numbers and ranges but not lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.DataTypes.Grammar;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// A grammar-driven data type whose start and end values are each a single Arabic number field,
    /// optionally led by a title.
    /// </summary>
    public sealed class TextsFromThePyramidAgeDataType : GrammarDrivenDataTypeBase
    {
        public TextsFromThePyramidAgeDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// Names the field that start numbers are tagged with; it matches the
        /// AsField("start-field1") transform on start-TextNumber-default below.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1" };
            }
        }

        /// <summary>
        /// Names the field that end numbers are tagged with; it matches the AsField("end-field1")
        /// transform on end-TextNumber-default below.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1" };
            }
        }

        /// <summary>
        /// Returns the new type only after Initialize has run on it, so callers never receive an
        /// uninitialized instance.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            TextsFromThePyramidAgeDataType type = new TextsFromThePyramidAgeDataType( strName );

            type.Initialize();

            return type;
        }

        /// <summary>
        /// Builds a fresh grammar for one culture and parse type and returns every element keyed by
        /// name. The entry non-terminals are detect, parse-none, parse-data-type, parse-level0 and
        /// parse-level1.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
        {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements =
                new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up in dictElements and, if it is absent, adds an empty NonTerminal
            // under it. Any name can therefore be used before its productions are added, and each
            // later AddProduction on that name extends the same object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );

            // Uses an `as` cast, so it yields null for any name whose entry is not a NonTerminal;
            // only call it for names that receive productions here.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

            // These direct Adds must run before any fnGetElement call uses the same names, because
            // Dictionary.Add throws on a key that the lazy lookup has already inserted.
            dictElements.Add( "ws", Whitespace );
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );

            // Builds a number written with a thousands comma from three parts: a digit group, a
            // culture-aware comma and a three-digit group. The parts sit at list[0], list[1] and
            // list[2].
            dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal =>
            {
                nonTerminal.AddProduction( new Production<string, GrammarParsingResult>( list =>
                {
                    // The original text is the concatenation of all three parts. The value puts
                    // the first group in the thousands, so "12,345" gives 12 * 1000 + 345 = 12345.
                    return new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) )
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    };
                },
                    new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) },
                                      str => Regex.IsMatch( str, "[0-9]{1,2}" ) ),
                    MatchString( ",", culture, parseType ),
                    new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) },
                                      str => Regex.IsMatch( str, "[0-9]{3}" ) )
                ) );
            } ) );

            // Title entries come from the "Title-table" table, and each produces a result for the
            // "title" field.
            dictElements.Add( "Title-table", ValuesFromTitleTable( culture, parseType, "Title-table", "title" ) );

            Production<string, GrammarParsingResult> production;

            // A dash is any Unicode dash-punctuation character, with optional whitespace on both
            // sides, so "5-7" and "5 – 7" both match.
            production = CreateProduction(
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchRegex( "\\p{Pd}" ),
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "dash" ).AddProduction( production );

            // After a semicolon or comma, whitespace is required, not optional, so "5,8" with no
            // space does not match a list separator.
            production = CreateProduction(
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ";", culture, parseType ),
                fnGetElement( "ws" )
            );
            fnGetNonTerminal( "semicolon-ws" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ",", culture, parseType ),
                fnGetElement( "ws" )
            );
            fnGetNonTerminal( "comma-ws" ).AddProduction( production );

            // start/end
            production = CreateProduction(
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field1" ) )
            );
            // A bare Arabic number becomes the end field here and, in the next rule, the start
            // field. For "5–7", 5 is tagged start-field1 and 7 is tagged end-field1.
            fnGetNonTerminal( "end-TextNumber-default" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field1" ) )
            );
            fnGetNonTerminal( "start-TextNumber-default" ).AddProduction( production );

            // Title
            production = CreateProduction(
                fnGetElement( "Title-table" )
            );
            fnGetNonTerminal( "Title-default" ).AddProduction( production );

            // Separators
            production = CreateProduction(
                fnGetElement( "semicolon-ws" )
            );
            // "list-separator" gets two alternatives: a semicolon followed by whitespace, or a
            // comma followed by whitespace.
            fnGetNonTerminal( "list-separator" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "comma-ws" )
            );
            fnGetNonTerminal( "list-separator" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "dash" )
            );
            fnGetNonTerminal( "range-separator" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "ws" )
            );
            // Between a title and its number, either plain whitespace or a comma followed by
            // whitespace is accepted.
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "comma-ws" )
            );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );

            // Anchored endings
            production = CreateProduction(
                fnGetElement( "TextNumber-ending" )
            );
            // Internal anchors are bare numbers and external anchors are title-led numbers; the
            // anchored-ending and anchored-range rules below accept either kind.
            fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "TextNumber-range" )
            );
            fnGetNonTerminal( "internal-anchored-range" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "Title-ending" )
            );
            fnGetNonTerminal( "external-anchored-ending" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "Title-range" )
            );
            fnGetNonTerminal( "external-anchored-range" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "internal-anchored-ending" )
            );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "external-anchored-ending" )
            );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "internal-anchored-range" )
            );
            fnGetNonTerminal( "anchored-range" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "external-anchored-range" )
            );
            fnGetNonTerminal( "anchored-range" ).AddProduction( production );

            // These are primarily pseudo non-terminals used to connect the other higher level non-terminals
            production = CreateProduction(
                fnGetElement( "anchored-range" )
            );
            fnGetNonTerminal( "next-TextNumber" ).AddProduction( production );

            // List continuation is skipped in Detect mode, so detection never chains items with
            // list separators.
            if( parseType != ParseType.Detect )
            {
                production = CreateProduction(
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-TextNumber" ).Transform( GrammarParsingResult.AsNext )
                );
                // The continuation after a range end is a list separator plus another full range,
                // and that item is marked with AsNext.
                fnGetNonTerminal("more-TextNumber-ending").AddProduction( production );
            }
            
            // "undefined" gets no productions in this method. Because it is wrapped optional, this
            // alternative matches nothing and yields GrammarParsingResult.Empty.
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "more-TextNumber-ending" ).AddProduction( production );

            
            production = CreateProduction(
                fnGetElement( "more-TextNumber-ending" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "TextNumber-ending-cont" ).AddProduction( production );
            
            production = CreateProduction(
                fnGetElement( "TextNumber-ending-cont" )
            );
            fnGetNonTerminal( "TextNumber-default-ending-cont" ).AddProduction( production );

            // An ending is an end-field number followed by optional further list items, for
            // example the "7; 9" in "5–7; 9".
            production = CreateProduction(
                fnGetElement( "end-TextNumber-default" ),
                fnGetElement( "TextNumber-default-ending-cont" )
            );
            fnGetNonTerminal( "TextNumber-ending-asc" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "TextNumber-ending-asc" )
            );
            fnGetNonTerminal( "TextNumber-ending" ).AddProduction( production );

            // This term is used to connect the other higher level non-terminals
            if( parseType != ParseType.Detect )
            {
                production = CreateProduction(
                    fnGetElement( "list-separator" ),
                    fnGetElement( "next-TextNumber" ).Transform( GrammarParsingResult.AsNext )
                );
                // Next-TextNumber leads back to TextNumber-range through anchored-range. Lists are
                // therefore parsed by recursion, one separator and item at a time.
                fnGetNonTerminal( "more-TextNumber" ).AddProduction( production );
            }

            // A range is continued by a dash and then an ending that is either a bare number or a
            // title followed by a number.
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "more-TextNumber" ).AddProduction( production );

            // Because more-TextNumber is optional, a single start number such as "5" is already a
            // complete TextNumber-range.
            production = CreateProduction(
                fnGetElement( "more-TextNumber" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "TextNumber-cont" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "TextNumber-cont" )
            );
            fnGetNonTerminal( "TextNumber-default-cont" ).AddProduction( production );

            // A default range starts with a number tagged start-field1; any dash, end or list
            // follows through TextNumber-default-cont.
            production = CreateProduction(
                fnGetElement( "start-TextNumber-default" ),
                fnGetElement( "TextNumber-default-cont" )
            );
            fnGetNonTerminal( "TextNumber-asc" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "TextNumber-asc" )
            );
            fnGetNonTerminal( "TextNumber-range" ).AddProduction( production );

            // Used for an ending that names a title: the title, a separator, then an end number
            // with its own continuation.
            production = CreateProduction(
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "TextNumber-ending-asc" )
            );
            fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "Title-default" ),
                fnGetElement( "Title-default-ending-cont" )
            );
            fnGetNonTerminal( "Title-ending-asc" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "Title-ending-asc" )
            );
            fnGetNonTerminal( "Title-ending" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "X-YWord-separator" ),
                fnGetElement( "TextNumber-asc" )
            );
            // A title-led range is the title, then whitespace or a comma with whitespace, then a
            // start number and its continuation. The number fields are the same as in a bare
            // range.
            fnGetNonTerminal( "Title-default-cont" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "Title-default" ),
                fnGetElement( "Title-default-cont" )
            );
            fnGetNonTerminal( "Title-asc" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "Title-asc" )
            );
            fnGetNonTerminal( "Title-range" ).AddProduction( production );

            // This overload can return null depending on parseType, which is why the result is
            // checked. When it is null, detect is left with only the title-led alternative below.
            production = CreateProduction( parseType, 80, 80, null, fnGetElement( "TextNumber-range" ) );
            if( production != null )
            {
                fnGetNonTerminal( "detect" ).AddProduction( production );
            }

            production = CreateProduction(
                fnGetElement( "external-anchored-range" )
            );
            fnGetNonTerminal( "detect" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "detect" )
            );
            // Parse-none reuses whatever detect accepts, including the Detect-mode restrictions
            // built above.
            fnGetNonTerminal( "parse-none" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "external-anchored-range" )
            );
            // Parse-data-type accepts both title-led ranges and bare ranges, with list
            // continuations when parseType is not Detect.
            fnGetNonTerminal( "parse-data-type" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "TextNumber-range" )
            );
            fnGetNonTerminal( "parse-data-type" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "external-anchored-range" )
            );
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "TextNumber-range" )
            );
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "parse-level0-anchors" )
            );
            // Level 0 and level 1 both pass straight through to the same two anchor alternatives,
            // so they accept the same input.
            fnGetNonTerminal( "parse-level0" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "parse-level0-anchors" )
            );
            fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( production );

            production = CreateProduction(
                fnGetElement( "parse-level1-anchors" )
            );
            fnGetNonTerminal( "parse-level1" ).AddProduction( production );

            // The dictionary now holds both the directly added terminals and every non-terminal
            // created by name along the way.
            return dictElements;
        }
    }
}
