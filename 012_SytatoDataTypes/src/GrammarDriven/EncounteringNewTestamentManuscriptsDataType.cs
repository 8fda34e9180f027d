/*
 * Builds a grammar for references made of an optional title from a title table followed by a
 * number or number range, with start numbers tagged as "start-field1" and end numbers as
 * "end-field1". GenerateGrammar first registers fixed elements in a name-keyed dictionary:
 * whitespace, number tables, a long arabic number and the name table. It then wires non-terminals
 * together by name, creating each on first mention, so a rule can refer to a non-terminal whose
 * productions are added further down. Some alternatives are added only for a non-default
 * parseType, or only when CreateProduction returns a production rather than null. Create calls
 * Initialize on the new instance before returning it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.DataTypes.Grammar;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class EncounteringNewTestamentManuscriptsDataType : GrammarDrivenDataTypeBase
	{
		public EncounteringNewTestamentManuscriptsDataType( string strName )
			: base( strName )
		{ }

		/// <summary>
		/// Names the single field a parsed start number is stored in, matching the AsField
		/// transform applied to "start-section" in GenerateGrammar.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] { "start-field1" }; }
		}

		/// <summary>
		/// Names the single field a parsed end number is stored in, matching the AsField transform
		/// applied to "end-section".
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1" }; }
		}

		/// <summary>
		/// Lists both fields, so a start and an end parsed from one range are treated as linked.
		/// </summary>
		protected override string[] LinkedFields
		{
			get { return new[] { "start-field1", "end-field1" }; }
		}

		public static DataType Create( DataTypeManager dtm, string strName )
		{
			var dt = new EncounteringNewTestamentManuscriptsDataType( strName );
			dt.Initialize();
			return dt;
		}


		/// <summary>
		/// Returns every grammar element keyed by rule name. Culture and parseType reach
		/// MatchString, the name table lookup and the CreateProduction overloads, so the grammar
		/// can differ per call.
		/// </summary>
		protected override Dictionary<string,IProductionElement<string,GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
		{
			var dictElements = new Dictionary<string,IProductionElement<string,GrammarParsingResult>>();
			// Looks the name up and, if it is absent, stores a new empty NonTerminal under it. A
			// name can therefore be referenced before its productions exist; for example,
			// "title-ending" is used by "anchored-ending" but only receives its production later.
			Func<string,IProductionElement<string,GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );
			// The as cast yields null for any stored element that is not a NonTerminal. Every call
			// here passes a rule name, never one of the table or whitespace keys registered
			// directly.
			Func<string,NonTerminal<string,GrammarParsingResult>> fnGetNonTerminal = ( str => fnGetElement( str ) as NonTerminal<string,GrammarParsingResult> );
			
			// *** ELEMENTS ***
			
			// whitespace
			dictElements.Add( "ws", Whitespace );

			// number tables
			dictElements.Add( "upper-roman", UpperRomanNumber );
			dictElements.Add( "lower-roman", LowerRomanNumber );
			dictElements.Add( "arabic", ArabicNumber );
			dictElements.Add( "upper-letter", UpperLetterNumber );
			dictElements.Add( "lower-letter", LowerLetterNumber );

			// long arabic numbers
			dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" )
				.With( nonTerminal =>
				{
					// Matches one or two digits, a comma, then three digits. The comma is list[1]
					// and is left out of the value: "12,345" gives 12 * 1000 + 345 = 12345, while
					// Original concatenates all three parts back to "12,345".
					nonTerminal.AddProduction( new Production<string,GrammarParsingResult>(
						list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => ( str + result.Original ) ) ) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
						new Terminal<string,GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{1,2}" ) ),
						MatchString( ",", culture, parseType ),
						new Terminal<string,GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{3}" ) ) ) );
				 } ) );

			// title table
			dictElements.Add( "name-table", ValuesFromTitleTable( culture, parseType, "name-table", "name" ) );


			// *** PRODUCTIONS ***

			Production<string,GrammarParsingResult> production;

			// dash
			production = CreateProduction
				(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchRegex( "\\p{Pd}" ),
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
				);
			// \p{Pd} accepts any Unicode dash punctuation character, not only a hyphen, with
			// optional whitespace on either side.
			fnGetNonTerminal( "dash" ).AddProduction( production );

			// period
			production = CreateProduction
				(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( ".", culture, parseType ),
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
				);
			fnGetNonTerminal( "period" ).AddProduction( production );

			// semicolon
			production = CreateProduction
				(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( ";", culture, parseType ),
				fnGetElement( "ws" )
				);
			// Unlike the dash and period rules, whitespace after the semicolon is required, not
			// optional.
			fnGetNonTerminal( "semicolon-ws" ).AddProduction( production );

			// comma
			production = CreateProduction
				(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( ",", culture, parseType ),
				fnGetElement( "ws" )
				);
			// As with the semicolon, the comma must be followed by whitespace.
			fnGetNonTerminal( "comma-ws" ).AddProduction( production );

			// very basic number styles (primarily for parsing section endings without titles)
			production = CreateProduction
				(
				parseType, null, 80, null,
				fnGetElement( "upper-roman" )
				);
			// This CreateProduction overload can return null depending on parseType. The roman
			// alternatives are added only when it does not.
			if ( production != null )
				fnGetNonTerminal( "number-styles" ).AddProduction( production );
			production = CreateProduction
				(
				parseType, null, 80, null,
				fnGetElement( "lower-roman" )
				);
			if ( production != null )
				fnGetNonTerminal( "number-styles" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "arabic" )
				);
			// Arabic numbers are always an alternative, so "number-styles" never ends up empty.
			fnGetNonTerminal( "number-styles" ).AddProduction( production );

			// starting ascension or anchoring
			production = CreateProduction
				(
				fnGetElement( "number-styles" ).Transform( GrammarParsingResult.AsField( "start-field1" ) )
				);
			// The same number rules serve both ends of a range; only this tag, or "end-field1"
			// below, decides which field receives the value.
			fnGetNonTerminal( "start-section" ).AddProduction( production );

			// ending ascension or anchoring
			production = CreateProduction
				(
				fnGetElement( "number-styles" ).Transform( GrammarParsingResult.AsField( "end-field1" ) )
				);
			fnGetNonTerminal( "end-section" ).AddProduction( production );

			// book title
			production = CreateProduction
				(
				fnGetElement( "name-table" )
				);
			fnGetNonTerminal( "title" ).AddProduction( production );

			// list seperators
			production = CreateProduction
				(
				fnGetElement( "comma-ws" )
				);
			fnGetNonTerminal( "list-sep" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "semicolon-ws" )
				);
			fnGetNonTerminal( "list-sep" ).AddProduction( production );

			// title-section seperators
			production = CreateProduction
				(
				fnGetElement( "comma-ws" )
				);
			fnGetNonTerminal( "title-section-sep" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
				);
			// With this alternative, "Name 3" and "Name, 3" both reach the section, because
			// whitespace between them is optional.
			fnGetNonTerminal( "title-section-sep" ).AddProduction( production );

			// anchored ending
			production = CreateProduction
				(
				fnGetElement( "title-ending" )
				);
			fnGetNonTerminal( "anchored-ending" ).AddProduction( production );

			// anchored range
			production = CreateProduction
				(
				fnGetElement( "title-range" )
				);
			fnGetNonTerminal( "anchored-range" ).AddProduction( production );

			// valid secions
			production = CreateProduction
				(
				fnGetElement( "anchored-range" )
				);
			// A following section may repeat a title through "anchored-range" or be a bare number
			// range.
			fnGetNonTerminal( "next-section" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "section-range" )
				);
			fnGetNonTerminal( "next-section" ).AddProduction( production );


			// section ending - ascension
			if ( parseType != default( ParseType ) )
			{
				production = CreateProduction
					(
					fnGetElement( "end-section" ).Validate( ValidateSequence ).FollowedBy( GrammarParsingResult.Combine, fnGetElement( "list-sep" ) ).FollowedBy( GrammarParsingResult.Combine, fnGetElement( "next-section" ).Transform( GrammarParsingResult.AsNext ) ).Validate( ValidateSequence )
					);
				fnGetNonTerminal( "section-ending-asc" ).AddProduction( production );
			}
			// A lone end number stays available for every parse type and is the only ascension
			// ending under the default one.
			production = CreateProduction
				(
				fnGetElement( "end-section" )
				);
			fnGetNonTerminal( "section-ending-asc" ).AddProduction( production );

			// section ending
			production = CreateProduction
				(
				fnGetElement( "anchored-ending" )
				);
			// An ending may carry its own title, through "anchored-ending", or just a number.
			fnGetNonTerminal( "section-ending" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "section-ending-asc" )
				);
			fnGetNonTerminal( "section-ending" ).AddProduction( production );

			// section - ascension
			if ( parseType != default( ParseType ) )
			{
				production = CreateProduction
					(
					fnGetElement( "start-section" ).Validate( ValidateSequence ).FollowedBy( GrammarParsingResult.Combine, fnGetElement( "list-sep" ) ).FollowedBy( GrammarParsingResult.Combine, fnGetElement( "next-section" ).Transform( GrammarParsingResult.AsNext ) ).Validate( ValidateSequence )
					);
				fnGetNonTerminal( "section-asc" ).AddProduction( production );
			}
			// The dash-and-ending part is optional, so "3" alone and "3-5" both match.
			production = CreateProduction
				(
				fnGetElement( "start-section" ),
				fnGetElement( "dash" ).FollowedBy( GrammarParsingResult.Combine, fnGetElement( "section-ending" ) ).AsOptional( GrammarParsingResult.Empty )
				);
			fnGetNonTerminal( "section-asc" ).AddProduction( production );

			// section range
			production = CreateProduction
				(
				fnGetElement( "section-asc" ).Validate( ValidateRange ).Validate( ValidateRange )
				);
			fnGetNonTerminal( "section-range" ).AddProduction( production );

			// title
			production = CreateProduction
				(
				fnGetElement( "title" ),
				fnGetElement( "title-section-sep" ),
				fnGetElement( "section-ending-asc" )
				);
			// Lets a range end under a different title than the one it starts with, as the
			// "anchored-ending" alternative of "section-ending".
			fnGetNonTerminal( "title-ending" ).AddProduction( production );

			// title ascension
			production = CreateProduction
				(
				fnGetElement( "title" ).Validate( ValidateRange ).FollowedBy( GrammarParsingResult.Combine, fnGetElement( "title-section-sep" ) ).FollowedBy( GrammarParsingResult.Combine, fnGetElement( "section-asc" ) ).Validate( ValidateRange )
				);
			// Both the title and the complete title-plus-section sequence pass through
			// ValidateRange.
			fnGetNonTerminal( "title-range" ).AddProduction( production );

			// optional detection-only parse rule
			production = CreateProduction
				(
				fnGetElement( "title-range" )
				);
			// Detection only accepts "title-range", so bare numbers without a title are never
			// detected.
			fnGetNonTerminal( "detect" ).AddProduction( production );

			// the rest
			production = CreateProduction
				(
				parseType, 80, 0, null,
				fnGetElement( "section-range" )
				);
			// A bare "section-range" becomes a parse alternative only when this overload returns a
			// production for the given parseType. A titled range is always accepted.
			if ( production != null )
				fnGetNonTerminal( "parse" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "title-range" )
				);
			fnGetNonTerminal( "parse" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "anchored-range" )
				);
			fnGetNonTerminal( "parse-level1" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "parse" )
				);
			fnGetNonTerminal( "parse-level1" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "parse-none" )
				);
			// "parse-data-type" reaches "parse" only through "parse-none", adding one level of
			// indirection with no transform.
			fnGetNonTerminal( "parse-data-type" ).AddProduction( production );
			production = CreateProduction
				(
				fnGetElement( "parse" )
				);
			fnGetNonTerminal( "parse-none" ).AddProduction( production );

			// return grammar elements
			return dictElements;
		}
	}
}
