/*
 * Defines a data type whose grammar reads references made of an optional author and a work, both
 * taken from title tables, then a book and a chapter written as Roman or Arabic numerals, with
 * ranges and lists of such references. GenerateGrammar fills a name-keyed dictionary of grammar
 * elements. Names are looked up through a helper that creates an empty non-terminal on first use,
 * so a rule can refer to another before that rule is defined, and recursive rules share one
 * instance. Parsed numbers are tagged with the field names listed in StartHierarchy and
 * EndHierarchy: field1 for the work, field2 for the book and field3 for the chapter. The parse
 * type decides whether list continuations are added, and it is passed to a CreateProduction
 * overload that may return no production.
 */
using System;
using System.Collections.Generic;
using Sytato.DataTypes.Grammar;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using NonTerminal = Sytato.DataTypes.Grammar.NonTerminal<System.String, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using Terminal = Sytato.DataTypes.Grammar.Terminal<System.String, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using Production = Sytato.DataTypes.Grammar.Production<System.String, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using IProductionElement = Sytato.DataTypes.Grammar.IProductionElement<System.String, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using ProductionElementExtensions = Sytato.DataTypes.Grammar.ProductionElementExtensions;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Grammar-driven data type with a three-level position hierarchy; its own members are only the
	/// two hierarchy properties, the factory and the grammar built by GenerateGrammar.
	/// </summary>
	public sealed class LeoDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only hands the name to the base; Create pairs construction with the Initialize call,
		/// which direct construction skips.
		/// </summary>
		public LeoDataType( string strName ) : base( strName ) { }

		/// <summary>
		/// Start field names, ordered work, book, chapter. GenerateGrammar tags work-table matches
		/// as start-field1, book numbers as start-field2 and chapter numbers as start-field3, so
		/// these strings must stay identical to the AsField arguments below.
		/// </summary>
		protected override string[] StartHierarchy { get { return new string[] { "start-field1", "start-field2", "start-field3" }; } }
		/// <summary>
		/// End field names in the same order, matching the end-field1, end-field2 and end-field3
		/// tags used for range endings below.
		/// </summary>
		protected override string[] EndHierarchy { get { return new string[] { "end-field1", "end-field2", "end-field3" }; } }

		/// <summary>
		/// Builds the instance and runs Initialize on it before returning it as a DataType.
		/// </summary>
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			LeoDataType type = new LeoDataType( strName );
			type.Initialize();
			return type;
		}

		/// <summary>
		/// Returns every named element of the grammar for one culture and parse type. Separators
		/// are matched through MatchString with that culture and parse type. Each AddProduction
		/// call on an existing name adds another alternative to the same non-terminal, so the order
		/// of calls only groups alternatives; it does not replace any.
		/// </summary>
		protected override Dictionary<string, IProductionElement> GenerateGrammar( Culture culture, ParseType parseType )
		{
			// Holds both the base-class terminals and every non-terminal built here; this same map
			// is the return value.
			var dictElements = new Dictionary<string, IProductionElement>();

			// Build up the references to reuse nest non terminals in the grammar

			Func<string, IProductionElement> fnGetElement = ( str ) =>
			{
				// Returns the element stored under the name, or stores and returns a new empty
				// NonTerminal. This lets a rule mention, say, Chapter-range before its productions
				// exist, and every later lookup of the name returns the same instance, which is
				// how recursive rules such as more-Chapter, next-Chapter and Chapter-range close
				// their loops.
				return dictElements.GetOrAddValue( str, () => { return new NonTerminal( str ); } );
			};

			Func<string, NonTerminal> fnGetNonTerminal = ( str ) =>
			{
				// Casts with as, so a name stored as an element that is not a NonTerminal comes
				// back null; it is only called on names that are built here as non-terminals.
				return fnGetElement( str ) as NonTerminal;
			};

			// go generate the structure

			// terminals
			dictElements.Add( "ws", Whitespace );
			// These Add calls run before any lookup through fnGetElement. A lookup of an unknown
			// name inserts a placeholder, and a later Add of the same key would then throw on the
			// duplicate.
			dictElements.Add( "upper-roman", UpperRomanNumber );
			dictElements.Add( "lower-roman", LowerRomanNumber );
			dictElements.Add( "arabic", ArabicNumber );
			dictElements.Add( "upper-letter", UpperLetterNumber );
			dictElements.Add( "lower-letter", LowerLetterNumber );


			// Reads a number with a thousands comma as three parts: a part tested against
			// [0-9]{1,2}, a comma matched for the culture and parse type, and a part tested
			// against [0-9]{3}. The value is built from the first and third parts only, so
			// "12,345" gives 12 * 1000 + 345 = 12345, and list[1], the comma, is skipped.
			dictElements.Add( "long-arabic", new NonTerminal( "long-arabic" ).With( nonTerminal =>
				{
					nonTerminal.AddProduction( new Production( ( list ) =>
					{
						// Joins every child's Original in order, so the result keeps the matched
						// text, comma included.
						return new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) )
							{
								NumberStyle = NumberStyle.Arabic,
								NumericValue = list[ 0 ].NumericValue * 1000 + list[ 2 ].NumericValue,
							};
					},
					new Terminal( ( str ) =>
					{
						// Each digit part carries its own parsed value so that the production
						// above can read list[0].NumericValue and list[2].NumericValue.
						return new GrammarParsingResult( str )
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = Int32.Parse( str )
						};
					},
					( str ) => Regex.IsMatch( str, @"[0-9]{1,2}" ) ) ,
					MatchString(",", culture, parseType),
					new Terminal( ( str ) =>
					{
						// Same conversion for the trailing part, which is read back as list[2].
						return new GrammarParsingResult( str )
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = Int32.Parse( str )
						};
					},
					( str ) => Regex.IsMatch( str, @"[0-9]{3}" ) ) ) );
				} ) );

			// Author and work names come from title tables through the base-class helper.
			// work-table is the only source of field1 values below, while author-table matches are
			// never tagged with a field.
			dictElements.Add( "author-table", ValuesFromTitleTable( culture, parseType, "author-table", "author" ) );
			dictElements.Add( "work-table", ValuesFromTitleTable( culture, parseType, "work-table", "work" ) );

			// single character structures

			fnGetNonTerminal( "dash" ).AddProduction( CreateProduction(
				fnGetElement( "ws" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ),
				MatchRegex( @"\p{Pd}" ),
				fnGetElement( "ws" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			// Dash (any Unicode Pd dash character, matched above), period and colon allow optional
			// whitespace on both sides, and each missing side yields GrammarParsingResult.Empty().
			// So "3:4", "3 : 4" and "3. 4" all pass.
			fnGetNonTerminal( "period" ).AddProduction( CreateProduction(
				fnGetElement( "ws" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ),
				MatchString( ".", culture, parseType ),
				fnGetElement( "ws" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			fnGetNonTerminal( "colon" ).AddProduction( CreateProduction(
				fnGetElement( "ws" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ),
				MatchString( ":", culture, parseType ),
				fnGetElement( "ws" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			// Semicolon and comma differ: the whitespace after the sign is required, so "1; 2"
			// matches semicolon-ws while "1;2" does not.
			fnGetNonTerminal( "semicolon-ws" ).AddProduction( CreateProduction(
				fnGetElement( "ws" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ),
				MatchString( ";", culture, parseType ),
				fnGetElement( "ws" ) ) );
			fnGetNonTerminal( "comma-ws" ).AddProduction( CreateProduction(
				fnGetElement( "ws" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ),
				MatchString( ",", culture, parseType ),
				fnGetElement( "ws" ) ) );

			// internal low level structures

			fnGetNonTerminal( "end-Chapter-default" ).AddProduction(
				CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );

			// Together with the alternative above, end chapters accept upper Roman, lower Roman or
			// Arabic numerals, and each result is tagged as end-field3. Start chapters below
			// follow the same pattern with start-field3.
			fnGetNonTerminal( "end-Chapter-default" ).AddProduction(
				CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );

			fnGetNonTerminal( "end-Chapter-default" ).AddProduction(
				CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );

			fnGetNonTerminal( "start-Chapter-default" ).AddProduction(
				CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );

			fnGetNonTerminal( "start-Chapter-default" ).AddProduction(
				CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );

			fnGetNonTerminal( "start-Chapter-default" ).AddProduction(
				CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );

			// Books accept the same three numeral forms but are tagged as field2, one level above
			// chapters.
			fnGetNonTerminal( "end-Book-default" ).AddProduction(
				CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );

			fnGetNonTerminal( "end-Book-default" ).AddProduction(
				CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );

			fnGetNonTerminal( "end-Book-default" ).AddProduction(
				CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );

			fnGetNonTerminal( "start-Book-default" ).AddProduction(
				CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );

			fnGetNonTerminal( "start-Book-default" ).AddProduction(
				CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );

			fnGetNonTerminal( "start-Book-default" ).AddProduction(
				CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );

			// A work is matched only from work-table and is tagged as field1, the top level of
			// both hierarchies.
			fnGetNonTerminal( "end-Work-default" ).AddProduction(
				CreateProduction( fnGetElement( "work-table" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) ) );

			fnGetNonTerminal( "start-Work-default" ).AddProduction(
				CreateProduction( fnGetElement( "work-table" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) ) );

			// Passes the author-table result through untagged, so an author sets no start or end
			// field.
			fnGetNonTerminal( "Author-default" ).AddProduction(
				CreateProduction( fnGetElement( "author-table" ) ) );

			// List items are separated by "; " or ", ".
			fnGetNonTerminal( "list-separator" ).AddProduction( CreateProduction( fnGetElement( "semicolon-ws" ) ) );
			fnGetNonTerminal( "list-separator" ).AddProduction( CreateProduction( fnGetElement( "comma-ws" ) ) );

			// Range ends are separated by a dash.
			fnGetNonTerminal( "range-separator" ).AddProduction( CreateProduction( fnGetElement( "dash" ) ) );

			// Between a book and its chapter, X-Y-separator accepts plain whitespace, a comma, a
			// colon or a period. So "2 5", "2, 5", "2:5" and "2.5" all split book 2 from chapter
			// 5.
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "ws" ) ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "comma-ws" ) ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "colon" ) ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "period" ) ) );

			// After a work or an author name, only whitespace or a comma may follow; a colon or
			// period does not.
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( CreateProduction( fnGetElement( "ws" ) ) );
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( CreateProduction( fnGetElement( "comma-ws" ) ) );

			// The internal anchored forms restate the work and the external ones restate the
			// author and the work. anchored-ending and anchored-range below accept either form.
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "Work-ending" ) ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( CreateProduction( fnGetElement( "Work-range" ) ) );
			fnGetNonTerminal( "external-anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "Author-ending" ) ) );
			fnGetNonTerminal( "external-anchored-range" ).AddProduction( CreateProduction( fnGetElement( "Author-range" ) ) );

			fnGetNonTerminal( "anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "internal-anchored-ending" ) ) );
			fnGetNonTerminal( "anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-ending" ) ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( CreateProduction( fnGetElement( "internal-anchored-range" ) ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );

			// The top level anchors

			fnGetNonTerminal( "next-Chapter" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
			// With the alternative above, an item after a list separator at chapter level is
			// either a fresh anchored range or a bare chapter range.
			fnGetNonTerminal( "next-Chapter" ).AddProduction( CreateProduction( fnGetElement( "Chapter-range" ) ) );

			// cannot set parse hint in a terminal
			if ( parseType != ParseType.DirectParse )
			{
				// The list alternative exists only when parseType is not DirectParse, and its next
				// item is passed through GrammarParsingResult.AsNext. Under DirectParse, a chapter
				// ending cannot be followed by a list.
				fnGetNonTerminal( "more-Chapter-ending" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) ) );
			}

			// Cannot set a parse hint until the actual parse
			fnGetNonTerminal( "more-Chapter-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			// Wraps the continuation as optional, so an ending with nothing after it still matches
			// and yields Empty for this slot.
			fnGetNonTerminal( "Chapter-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Chapter-ending" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			fnGetNonTerminal( "Chapter-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "Chapter-ending-cont" ) ) );
			// An ending may name its book first. In "1:3-2:7", the "2:" part sets end-field2 = 2
			// before Chapter-ending-asc sets end-field3 = 7.
			fnGetNonTerminal( "desc-from-Chapter-ending" ).AddProduction(
				CreateProduction( fnGetElement( "end-Book-default" ), fnGetElement( "X-Y-separator" ) ) );
			fnGetNonTerminal( "Chapter-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "end-Chapter-default" ), fnGetElement( "Chapter-default-ending-cont" ) ) );

			// One alternative is a full anchored ending; the other is the optional book prefix
			// followed by the chapter.
			fnGetNonTerminal( "Chapter-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );
			fnGetNonTerminal( "Chapter-ending" ).AddProduction(
				CreateProduction(
					fnGetElement( "desc-from-Chapter-ending" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ),
					fnGetElement( "Chapter-ending-asc" ) ) );

			// cannot set parse hint in a terminal
			if ( parseType != ParseType.DirectParse )
			{
				// After a chapter start, more-Chapter continues with a list item (not under
				// DirectParse), or with a dash followed by either an anchored ending or a chapter
				// ending.
				fnGetNonTerminal( "more-Chapter" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) ) );
			}

			fnGetNonTerminal( "more-Chapter" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) ) );
			fnGetNonTerminal( "more-Chapter" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Chapter-ending" ) ) );
			// The continuation is optional, so a lone chapter number is a complete range.
			fnGetNonTerminal( "Chapter-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Chapter" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			fnGetNonTerminal( "Chapter-default-cont" ).AddProduction( CreateProduction( fnGetElement( "Chapter-cont" ) ) );
			fnGetNonTerminal( "desc-from-Chapter" ).AddProduction( CreateProduction( fnGetElement( "start-Book-default" ), fnGetElement( "X-Y-separator" ) ) );
			fnGetNonTerminal( "Chapter-asc" ).AddProduction( CreateProduction( fnGetElement( "start-Chapter-default" ), fnGetElement( "Chapter-default-cont" ) ) );
			// Trace "3:4-6": desc-from-Chapter takes 3 as start-field2 and the colon, Chapter-asc
			// takes 4 as start-field3, and more-Chapter takes "-6" as a Chapter-ending, giving
			// end-field3 = 6.
			fnGetNonTerminal( "Chapter-range" ).AddProduction(
				CreateProduction(
					fnGetElement( "desc-from-Chapter" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ),
					fnGetElement( "Chapter-asc" ) ) );

			// Book level mirrors chapter level one step up: a list item is either an anchored
			// range or a book range.
			fnGetNonTerminal( "next-Book" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
			fnGetNonTerminal( "next-Book" ).AddProduction( CreateProduction( fnGetElement( "Book-range" ) ) );
			// cannot set parse hint in a terminal
			if ( parseType != ParseType.DirectParse )
			{
				fnGetNonTerminal( "more-Book-ending" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-Book" ).Transform( GrammarParsingResult.AsNext ) ) );
			}

			// Cannot set a parse hint until the actual parse
			fnGetNonTerminal( "more-Book-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			fnGetNonTerminal( "Book-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Book-ending" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			fnGetNonTerminal( "Book-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "Book-ending-cont" ) ) );
			// After an end book, an ending may continue to an end chapter through an X-Y
			// separator, so "-4:2" ends at book 4, chapter 2.
			fnGetNonTerminal( "Book-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Chapter-ending-asc" ) ) );
			fnGetNonTerminal( "Book-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "end-Book-default" ), fnGetElement( "Book-default-ending-cont" ) ) );

			// Book-ending has no anchored alternative of its own; more-Book adds the dash plus
			// anchored-ending case separately.
			fnGetNonTerminal( "Book-ending" ).AddProduction( CreateProduction( fnGetElement( "Book-ending-asc" ) ) );

			// cannot set parse hint in a terminal
			if ( parseType != ParseType.DirectParse )
			{
				fnGetNonTerminal( "more-Book" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-Book" ).Transform( GrammarParsingResult.AsNext ) ) );
			}

			fnGetNonTerminal( "more-Book" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) ) );
			fnGetNonTerminal( "more-Book" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Book-ending" ) ) );
			fnGetNonTerminal( "Book-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Book" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			fnGetNonTerminal( "Book-default-cont" ).AddProduction( CreateProduction( fnGetElement( "Book-cont" ) ) );
			// A book start may also descend into a chapter range. In "2:5-7", book 2 becomes
			// start-field2, then Chapter-asc takes 5 and its own continuation "-7", so 7 is tagged
			// only as end-field3.
			fnGetNonTerminal( "Book-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Chapter-asc" ) ) );
			fnGetNonTerminal( "Book-asc" ).AddProduction( CreateProduction( fnGetElement( "start-Book-default" ), fnGetElement( "Book-default-cont" ) ) );
			fnGetNonTerminal( "Book-range" ).AddProduction( CreateProduction( fnGetElement( "Book-asc" ) ) );
			// At work level, the only list item is an anchored range, so the next item in a list
			// after a work must again start with a work or an author.
			fnGetNonTerminal( "next-Work" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
			// cannot set parse hint in a terminal
			if ( parseType != ParseType.DirectParse )
			{
				fnGetNonTerminal( "more-Work-ending" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-Work" ).Transform( GrammarParsingResult.AsNext ) ) );
			}

			// Cannot set a parse hint until the actual parse
			fnGetNonTerminal( "more-Work-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) ) );
			// This CreateProduction overload also takes parseType and may return null. The check
			// below then leaves Work-ending-cont without this production.
			Production workEndingContProduction = CreateProduction(
				parseType,
				null,
				0,
				null,
				fnGetElement( "more-Work-ending" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) );
			if ( workEndingContProduction != null )
				fnGetNonTerminal( "Work-ending-cont" ).AddProduction( workEndingContProduction );
			fnGetNonTerminal( "Work-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "Work-ending-cont" ) ) );
			// An end work can continue to an end book after whitespace or a comma, and through
			// Book-ending-asc to an end chapter.
			fnGetNonTerminal( "Work-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Book-ending-asc" ) ) );
			fnGetNonTerminal( "Work-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "end-Work-default" ), fnGetElement( "Work-default-ending-cont" ) ) );

			fnGetNonTerminal( "Work-ending" ).AddProduction( CreateProduction( fnGetElement( "Work-ending-asc" ) ) );

			// cannot set parse hint in a terminal
			if ( parseType != ParseType.DirectParse )
			{
				fnGetNonTerminal( "more-Work" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-Work" ).Transform( GrammarParsingResult.AsNext ) ) );
			}

			// After a work start, a dash must be followed by an anchored ending. Unlike the book
			// and chapter levels, there is no bare-ending alternative here.
			fnGetNonTerminal( "more-Work" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) ) );
			// Same nullable overload as for Work-ending-cont, guarded the same way.
			Production workContProduction = CreateProduction(
				parseType,
				null,
				0,
				null,
				fnGetElement( "more-Work" ).AsOptional( () => { return GrammarParsingResult.Empty(); } ) );
			if ( workContProduction != null )
				fnGetNonTerminal( "Work-cont" ).AddProduction( workContProduction );
			fnGetNonTerminal( "Work-default-cont" ).AddProduction( CreateProduction( fnGetElement( "Work-cont" ) ) );
			// Trace "W 2:5", where W is a work-table entry: start-Work-default tags W as
			// start-field1, X-YWord-separator takes the space, and Book-asc sets start-field2 = 2
			// and then, after the colon, start-field3 = 5.
			fnGetNonTerminal( "Work-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Book-asc" ) ) );
			fnGetNonTerminal( "Work-asc" ).AddProduction( CreateProduction( fnGetElement( "start-Work-default" ), fnGetElement( "Work-default-cont" ) ) );
			fnGetNonTerminal( "Work-range" ).AddProduction( CreateProduction( fnGetElement( "Work-asc" ) ) );

			// The author forms require a work after the author, so an author name alone is neither
			// an ending nor a range.
			fnGetNonTerminal( "Author-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Work-ending-asc" ) ) );
			fnGetNonTerminal( "Author-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "Author-default" ), fnGetElement( "Author-default-ending-cont" ) ) );
			fnGetNonTerminal( "Author-ending" ).AddProduction( CreateProduction( fnGetElement( "Author-ending-asc" ) ) );

			fnGetNonTerminal( "Author-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Work-asc" ) ) );
			fnGetNonTerminal( "Author-asc" ).AddProduction( CreateProduction( fnGetElement( "Author-default" ), fnGetElement( "Author-default-cont" ) ) );
			fnGetNonTerminal( "Author-range" ).AddProduction( CreateProduction( fnGetElement( "Author-asc" ) ) );

			// Work-range reaches detect only through the nullable overload, with its own
			// arguments. The external anchored range below is added as an alternative in every
			// case.
			Production detectProduction = CreateProduction(
				parseType,
				80,
				80,
				null,
				fnGetElement( "Work-range" ) );
			if ( detectProduction != null )
				fnGetNonTerminal( "detect" ).AddProduction( detectProduction );
			fnGetNonTerminal( "detect" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
			fnGetNonTerminal( "parse-none" ).AddProduction( CreateProduction( fnGetElement( "detect" ) ) );

			// No other rule here refers to parse-none, parse-data-type or parse-level0 to
			// parse-level3. parse-data-type and the level 0 and level 1 anchors accept a
			// Work-range or an external anchored range.
			fnGetNonTerminal( "parse-data-type" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( CreateProduction( fnGetElement( "Work-range" ) ) );
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( CreateProduction( fnGetElement( "Work-range" ) ) );
			fnGetNonTerminal( "parse-level0" ).AddProduction( CreateProduction( fnGetElement( "parse-level0-anchors" ) ) );
			fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level0-anchors" ) ) );
			fnGetNonTerminal( "parse-level1" ).AddProduction( CreateProduction( fnGetElement( "parse-level1-anchors" ) ) );
			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level1-anchors" ) ) );
			fnGetNonTerminal( "parse-level2" ).AddProduction( CreateProduction( fnGetElement( "parse-level2-anchors" ) ) );
			// Each anchors set includes the one below it. Level 2 also accepts a bare book range
			// such as "2:5", and level 3 also accepts a bare chapter range such as "5".
			fnGetNonTerminal( "parse-level2" ).AddProduction( CreateProduction( fnGetElement( "Book-range" ) ) );
			fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level2-anchors" ) ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( CreateProduction( fnGetElement( "parse-level3-anchors" ) ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( CreateProduction( fnGetElement( "Chapter-range" ) ) );
			// The returned map includes every placeholder non-terminal created by fnGetElement
			// lookups, alongside the terminals added at the start.
			return dictElements;
		}
	}
}
