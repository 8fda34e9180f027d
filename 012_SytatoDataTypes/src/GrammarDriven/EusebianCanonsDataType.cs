/*
 * Builds the parsing grammar for a data type whose values are references of three start fields: a
 * section taken from a title table, followed by two arabic numbers. GenerateGrammar registers
 * every grammar element by name in one dictionary. Names are looked up lazily, so a rule can refer
 * to a NonTerminal before that NonTerminal gets its productions. Each parsed reference becomes a
 * GrammarParsingResult whose fields are named after StartHierarchy. Only the first reference in a
 * sequence carries the data type name, and ParseType.Limited leaves out the rules that chain
 * references with semicolons.
 */
using System;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Datatype for Eusebian Canon numbers.
    /// </summary>
    public sealed class EusebianCanonsDataType : GrammarDrivenDataTypeBase
    {
        public EusebianCanonsDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// Names of the three start fields, from the section (field 1) to the last number (field
        /// 3); the AsField wrappers in GenerateGrammar use exactly these names.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1", "start-field2", "start-field3" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1", "end-field2", "end-field3" };
            }
        }

        /// <summary>
        /// Pairs each start field with the end field of the same level, level by level.
        /// </summary>
        protected override string[] LinkedFields
        {
            get
            {
                return new string[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3" };
            }
        }

        /// <summary>
        /// Initialize runs here before the instance is returned, because the constructor does not
        /// call it.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            EusebianCanonsDataType etKalDataType = new EusebianCanonsDataType( strName );
            etKalDataType.Initialize();
            return etKalDataType;
        }

        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
        {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // If the name is not in the dictionary yet, an empty NonTerminal is added under it. A
            // rule can therefore name "sequences3" inside its own production and still reach the
            // same object that receives productions elsewhere.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );
            // The `as` cast gives null for entries registered as something other than a
            // NonTerminal, such as the shared base elements added below.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

            // The base elements must be added before any lookup of the same name: a lookup would
            // first insert an empty NonTerminal, and Dictionary.Add would then throw on the
            // duplicate key.
            dictElements.Add( "ws", Whitespace );
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );
            dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal => 
            {
                // The value is the first part times 1000 plus the third part, with list[1] being
                // the comma. For example, "12,345" gives 12 * 1000 + 345 = 12345, and Original is
                // the three matched pieces joined back together.
                nonTerminal.AddProduction( new Production<string, GrammarParsingResult>( list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) )
                { NumberStyle = NumberStyle.Arabic, NumericValue = list[ 0 ].NumericValue * 1000 + list[ 2 ].NumericValue }, 
                new Terminal<string, GrammarParsingResult>[] 
                {
                    new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{1,2}" ) ), 
                    MatchString( ",", culture, parseType ), 
                    new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{3}" ) ) 
                } ) );
            } ) );

            // The name and section words come from title tables for the given culture and parse
            // type, not from fixed strings.
            dictElements.Add( "datatype-name", ValuesFromTitleTable( culture, parseType, "datatype-name", "name" ) );
            dictElements.Add( "section", ValuesFromTitleTable( culture, parseType, "section", "section" ) );

            // Colon, semicolon and period each allow optional whitespace on both sides. When
            // whitespace is missing, GrammarParsingResult.Empty supplies an empty result so the
            // sequence still yields a value.
            Production<string, GrammarParsingResult> production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ":", culture, parseType ), 
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "colon" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ";", culture, parseType ), 
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "semicolon" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ".", culture, parseType ), 
                fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
            fnGetNonTerminal( "period" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( "§", culture, parseType ) ); // For now, we're not allowing any spaces between the § and the number, since § can be a stand-alone datatype
            fnGetNonTerminal( "section-sign" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
                MatchString( ",", culture, parseType ),
                fnGetElement( "ws" ) ); // This one has an optional WS before it, but not after. This is because it is used to separate fields.
            fnGetNonTerminal( "comma-ws" ).AddProduction( production );

            // A name separator may be a colon, a period or plain whitespace; each AddProduction
            // call on the same NonTerminal adds one more alternative.
            production = CreateProduction( fnGetElement( "colon" ) );
            fnGetNonTerminal( "name-sep" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "period" ) );
            fnGetNonTerminal( "name-sep" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "ws" ) );
            fnGetNonTerminal( "name-sep" ).AddProduction( production );

            // seq-sep is only the semicolon, so it separates whole references, while field-sep
            // below separates the fields within one reference.
            production = CreateProduction( fnGetElement( "semicolon" ) );
            fnGetNonTerminal( "seq-sep" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "colon" ) );
            fnGetNonTerminal( "field-sep" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "period" ) );
            fnGetNonTerminal( "field-sep" ).AddProduction( production );

            // The field separators are the name separators plus comma-ws, which needs whitespace
            // after the comma.
            production = CreateProduction( fnGetElement( "comma-ws" ) );
            fnGetNonTerminal( "field-sep" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "ws" ) );
            fnGetNonTerminal( "field-sep" ).AddProduction( production );

            // Fields 3 and 2 are plain arabic numbers. Transform wraps each one under its field
            // name, so the number ends up in Fields["start-field3"] or Fields["start-field2"] of
            // the wrapping result.
            production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
            fnGetNonTerminal( "start-field3" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
            fnGetNonTerminal( "start-field2" ).AddProduction( production );

            // For references after the first, field 1 is the section alone. The first reference,
            // defined by start-field1 below, must put the data type name and a name separator in
            // front of the section.
            production = CreateProduction( fnGetElement( "section" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) );
            fnGetNonTerminal( "start-field1-not-first" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "datatype-name" ), fnGetElement( "name-sep" ), fnGetElement( "section" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) );
            fnGetNonTerminal( "start-field1" ).AddProduction( production );

            // A full reference is field 1, a separator, field 2, a separator and field 3. For
            // example, a section followed by " 4:12" yields the section, 4 and 12 as the three
            // start fields.
            production = CreateProduction( fnGetElement( "start-field1-not-first" ), fnGetElement( "field-sep" ), fnGetElement( "start-field2" ), fnGetElement( "field-sep" ), fnGetElement( "start-field3" ) );
            fnGetNonTerminal( "field1-to-field3-point-not-first" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "start-field1" ), fnGetElement( "field-sep" ), fnGetElement( "start-field2" ), fnGetElement( "field-sep" ), fnGetElement( "start-field3" ) );
            fnGetNonTerminal( "field1-to-field3-point" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "field1-to-field3-point-not-first" ) );
            fnGetNonTerminal( "sequences3" ).AddProduction( production );

            // Chaining with semicolons is added only when the parse type is not Limited. Each
            // later reference is wrapped by AsNext, so Combine links it as the next element of the
            // result chain instead of merging its fields into the first reference.
            if ( parseType != ParseType.Limited )
            {
                production = CreateProduction( fnGetElement( "field1-to-field3-point-not-first" ), fnGetElement( "seq-sep" ), fnGetElement( "sequences3" ).Transform( result => GrammarParsingResult.AsNext( result ) ) );
                fnGetNonTerminal( "sequences3" ).AddProduction( production );
            }

            production = CreateProduction( fnGetElement( "field1-to-field3-point" ) );
            fnGetNonTerminal( "sequences1" ).AddProduction( production );

            if ( parseType != ParseType.Limited )
            {
                // The first reference may carry the name; every following one is parsed through
                // sequences3, which uses the form without the name.
                production = CreateProduction( fnGetElement( "field1-to-field3-point" ), fnGetElement( "seq-sep" ), fnGetElement( "sequences3" ).Transform( result => GrammarParsingResult.AsNext( result ) ) );
                fnGetNonTerminal( "sequences1" ).AddProduction( production );
            }

            // parse, and through it detect and parse-none, all require the named form of the first
            // reference.
            production = CreateProduction( fnGetElement( "sequences1" ) );
            fnGetNonTerminal( "parse" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "parse" ) );
            fnGetNonTerminal( "detect" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "parse" ) );
            fnGetNonTerminal( "parse-none" ).AddProduction( production );

            // parse-level3 starts straight at the form without the name, so input for this level
            // begins with a section.
            production = CreateProduction( fnGetElement( "sequences3" ) );
            fnGetNonTerminal( "parse-level3" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "sequences2" ) );
            fnGetNonTerminal( "parse-level2" ).AddProduction( production );

            production = CreateProduction( fnGetElement( "sequences1-not-first" ) );
            fnGetNonTerminal( "parse-level1" ).AddProduction( production );

            // parse-data-type reaches the grammar through parse-none, so it also expects the data
            // type name first.
            production = CreateProduction( fnGetElement( "parse-none" ) );
            fnGetNonTerminal( "parse-data-type" ).AddProduction( production );

            return dictElements;
        }
    }
}
