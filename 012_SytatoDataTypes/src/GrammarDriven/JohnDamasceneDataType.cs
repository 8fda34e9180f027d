/*
 * Defines a grammar-driven data type for references made of an author, a work, a book and a
 * chapter, where the base class parses with the grammar this class supplies. GenerateGrammar
 * builds that grammar as a map of named elements: number and whitespace recognizers from the base
 * class, three title tables, and non-terminals that get their productions in layers. The layers
 * run from punctuation through chapter, book, work and author ranges up to entry points named
 * detect, parse-none, parse-data-type and parse-level0 to parse-level3. Numbers and table values
 * are tagged start-field1..3 or end-field1..3, the same names StartHierarchy and EndHierarchy
 * return, so work, book and chapter fill the first, second and third hierarchy fields. When the
 * parse type is ParseNone, the list-continuation productions are left out.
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
	/// A data type for references by author, work, book and chapter. It delegates its work to the
	/// GrammarDrivenDataTypeBase class and is defined by a Grammar, a specification of rules that
	/// define the structure of the text that it parses.
	/// </summary>
	public sealed class JohnDamasceneDataType
		: GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only passes the name to the base class; Create also calls Initialize, which this
		/// constructor does not do.
		/// </summary>
		public JohnDamasceneDataType( string strName )
			: base( strName )
		{
		}

		/// <summary>
		/// Start field names in hierarchy order: field1 holds the work, field2 the book and field3
		/// the chapter, matching the AsField tags on start-Work-default, start-Book-default and
		/// start-Chapter-default below. The author is never tagged with a field, so it has no slot
		/// here. A new array is built on each get.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2", "start-field3" };
			}
		}

		/// <summary>
		/// End counterparts of StartHierarchy, in the same order; end-field1..3 are set by the
		/// end-Work, end-Book and end-Chapter non-terminals when a range closes, e.g. the 7 in 5-7.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3" };
			}
		}

		/// <summary>
		/// Constructs the type and runs Initialize on it before returning it.
		/// </summary>
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			var dt = new JohnDamasceneDataType( strName );
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Returns the whole grammar as a name-to-element map for the given culture and parse type.
		/// Lookups go through GetOrAddValue with a NonTerminal factory, so a name can be used
		/// inside a production before its own productions are added; Work-ending, for instance,
		/// appears in external-anchored-ending long before it is defined. Names given several
		/// productions, such as X-Y-separator or more-Chapter, hold each production as an
		/// alternative.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
		{
			// create the element dictionary
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// this function will return a non-terminal from a string
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
				dictElements.GetOrAddValue<string, IProductionElement<string, GrammarParsingResult>>( str,
					() =>
					new NonTerminal<string, GrammarParsingResult>( str ) );
			// Typed view of fnGetElement so AddProduction can be called; it is used only on
			// composite names, while the atomic entries added below are read through fnGetElement.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

			// add the atomic non-terminals to the element dictionary
			dictElements.Add( "ws", Whitespace );
			// The atomic recognizers are registered before any production is built, so
			// fnGetElement finds them rather than creating empty non-terminals under these names.
			dictElements.Add( "upper-roman", UpperRomanNumber );
			dictElements.Add( "lower-roman", LowerRomanNumber );
			dictElements.Add( "arabic", ArabicNumber );
			dictElements.Add( "upper-letter", UpperLetterNumber );
			dictElements.Add( "lower-letter", LowerLetterNumber );
			// long-arabic reads a number written with a thousands comma as three parts: a token
			// tested against [0-9]{1,2}, a comma matched through MatchString, and a token tested
			// against [0-9]{3}. Its Original is the three Originals joined, and its value is the
			// first part times 1000 plus the third; for 12,345 that gives 12 * 1000 + 345 = 12345.
			dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With(
				nonTerminal => nonTerminal.AddProduction(
						new Production<string, GrammarParsingResult>( list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) ) 
							{
								// list[1] is the comma and adds nothing to the value; each digit
								// terminal converts its token with int.Parse.
								NumberStyle = NumberStyle.Arabic,
								NumericValue = list[ 0 ].NumericValue * 1000 + list[ 2 ].NumericValue
							},
								new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str )
									{
										NumberStyle = NumberStyle.Arabic,
										NumericValue = int.Parse( str )
									},
									str => Regex.IsMatch( str, @"[0-9]{1,2}" ) ),
								MatchString( ",", culture, parseType ),
								new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str )
									{
										NumberStyle = NumberStyle.Arabic,
										NumericValue = int.Parse( str )
									},
									str => Regex.IsMatch( str, @"[0-9]{3}" ) )
							) ) ) );
			
			// Title tables for authors, works and the intro value that can stand where a book
			// number goes, each built by ValuesFromTitleTable from the element name and the short
			// name passed last.
			dictElements.Add( "author-table", ValuesFromTitleTable( culture, parseType, "author-table", "author" ) );
			dictElements.Add( "work-table", ValuesFromTitleTable( culture, parseType, "work-table", "work" ) );
			dictElements.Add( "intro-table", ValuesFromTitleTable( culture, parseType, "intro-table", "intro" ) );

			// add productions
			Production<string, GrammarParsingResult> production;
			// Punctuation layer: dash accepts any Unicode dash punctuation (\p{Pd}) with optional
			// whitespace on both sides, so 5-7 and 5 – 7 both reach range-separator. The local
			// production variable is reused for every production built further down.
			fnGetNonTerminal( "dash" ).AddProduction( production = CreateProduction(
														fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
														MatchRegex( @"\p{Pd}" ),
														fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
			fnGetNonTerminal( "period" ).AddProduction( CreateProduction(
															fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
															MatchString( ".", culture, parseType ),
															fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
			fnGetNonTerminal( "colon" ).AddProduction( CreateProduction(
															fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
															MatchString( ":", culture, parseType ),
															fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
			// Unlike dash, period and colon, the trailing ws in semicolon-ws and comma-ws is not
			// wrapped in AsOptional, so whatever Whitespace requires must follow the mark.
			fnGetNonTerminal( "semicolon-ws" ).AddProduction( CreateProduction(
															fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
															MatchString( @";", culture, parseType ),
															fnGetElement( "ws" ) ) );
			fnGetNonTerminal( "comma-ws" ).AddProduction( CreateProduction(
															fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
															MatchString( @",", culture, parseType ),
															fnGetElement( "ws" ) ) );
			// Chapter numbers may be upper or lower Roman or Arabic; each alternative keeps the
			// number's result and tags it end-field3 here and start-field3 in the three
			// productions after these.
			fnGetNonTerminal( "end-Chapter-default" ).AddProduction( CreateProduction(
															fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );
			fnGetNonTerminal( "end-Chapter-default" ).AddProduction( CreateProduction(
															fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );
			fnGetNonTerminal( "end-Chapter-default" ).AddProduction( CreateProduction(
															fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );
			fnGetNonTerminal( "start-Chapter-default" ).AddProduction( CreateProduction(
															fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );
			fnGetNonTerminal( "start-Chapter-default" ).AddProduction( CreateProduction(
															fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );
			fnGetNonTerminal( "start-Chapter-default" ).AddProduction( CreateProduction(
															fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );
			// Book numbers take the same three styles plus an intro-table value, tagged end-field2
			// or start-field2.
			fnGetNonTerminal( "end-Book-default" ).AddProduction( CreateProduction(
															fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );
			fnGetNonTerminal( "end-Book-default" ).AddProduction( CreateProduction(
															fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );
			fnGetNonTerminal( "end-Book-default" ).AddProduction( CreateProduction(
															fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );
			fnGetNonTerminal( "end-Book-default" ).AddProduction( CreateProduction(
															fnGetElement( "intro-table" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );
			fnGetNonTerminal( "start-Book-default" ).AddProduction( CreateProduction(
															fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );
			fnGetNonTerminal( "start-Book-default" ).AddProduction( CreateProduction(
															fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );
			fnGetNonTerminal( "start-Book-default" ).AddProduction( CreateProduction(
															fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );
			fnGetNonTerminal( "start-Book-default" ).AddProduction( CreateProduction(
															fnGetElement( "intro-table" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );
			// Works come only from the work table and fill field1.
			fnGetNonTerminal( "end-Work-default" ).AddProduction( CreateProduction(
															fnGetElement( "work-table" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) ) );
			fnGetNonTerminal( "start-Work-default" ).AddProduction( CreateProduction(
															fnGetElement( "work-table" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) ) );
			// The author is matched from its table with no AsField transform, so it takes no
			// hierarchy field.
			fnGetNonTerminal( "Author-default" ).AddProduction( CreateProduction(
															fnGetElement( "author-table" ) ) );
			// list-separator joins the items of a list (semicolon or comma with whitespace after);
			// range-separator joins the two ends of a range.
			fnGetNonTerminal( "list-separator" ).AddProduction( CreateProduction(
															fnGetElement( "semicolon-ws" ) ) );
			fnGetNonTerminal( "list-separator" ).AddProduction( CreateProduction(
															fnGetElement( "comma-ws" ) ) );
			fnGetNonTerminal( "range-separator" ).AddProduction( CreateProduction(
															fnGetElement( "dash" ) ) );
			// X-Y-separator sits between a book and its chapter and allows whitespace, comma,
			// colon or period, as in 3:5 or 3.5.
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction(
															fnGetElement( "ws" ) ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction(
															fnGetElement( "comma-ws" ) ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction(
															fnGetElement( "colon" ) ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction(
															fnGetElement( "period" ) ) );
			// X-YWord-separator follows a title-table word (author or work) and allows only
			// whitespace or comma, not colon or period.
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( CreateProduction(
															fnGetElement( "ws" ) ) );
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( CreateProduction(
															fnGetElement( "comma-ws" ) ) );
			// External anchored forms start with a work or an author name and come from the Work
			// and Author layers defined later; anchored-ending and anchored-range add
			// internal-anchored variants as alternatives.
			fnGetNonTerminal( "external-anchored-ending" ).AddProduction( CreateProduction(
															fnGetElement( "Work-ending" ) ) );
			fnGetNonTerminal( "external-anchored-ending" ).AddProduction( CreateProduction(
															fnGetElement( "Author-ending" ) ) );
			fnGetNonTerminal( "external-anchored-range" ).AddProduction( CreateProduction(
															fnGetElement( "Work-range" ) ) );
			fnGetNonTerminal( "external-anchored-range" ).AddProduction( CreateProduction(
															fnGetElement( "Author-range" ) ) );
			fnGetNonTerminal( "anchored-ending" ).AddProduction( CreateProduction(
															fnGetElement( "internal-anchored-ending" ) ) );
			fnGetNonTerminal( "anchored-ending" ).AddProduction( CreateProduction(
															fnGetElement( "external-anchored-ending" ) ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( CreateProduction(
															fnGetElement( "internal-anchored-range" ) ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( CreateProduction(
															fnGetElement( "external-anchored-range" ) ) );
			// A list item after a chapter may restart with an anchored range or be another chapter
			// range.
			fnGetNonTerminal( "next-Chapter" ).AddProduction( CreateProduction(
															fnGetElement( "anchored-range" ) ) );
			fnGetNonTerminal( "next-Chapter" ).AddProduction( CreateProduction(
															fnGetElement( "Chapter-range" ) ) );

			// Chapter layer. The list continuation, a separator then next-Chapter marked by
			// AsNext, is added only when parseType is not ParseNone; in ParseNone mode
			// more-Chapter-ending keeps only the optional undefined alternative.
			if ( parseType != ParseType.ParseNone )
			{
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Chapter-ending" ).AddProduction( production );
			}
			// This alternative is optional, and Chapter-ending-cont makes more-Chapter-ending
			// optional again, so an ending may be followed by nothing.
			production = CreateProduction(
										  fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Chapter-ending" ).AddProduction( production );
			production = CreateProduction(
										  fnGetElement( "more-Chapter-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Chapter-ending-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Chapter-ending-cont" ) );
			fnGetNonTerminal( "Chapter-default-ending-cont" ).AddProduction( production );
			// desc-from-Chapter-ending lets the end of a range name a new book before its chapter,
			// e.g. the 4.2 in 3.5-4.2, which sets end-field2 to 4 and end-field3 to 2.
			production = CreateProduction(
				fnGetElement( "end-Book-default" ),
				fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Chapter-ending" ).AddProduction( production );
			// Chapter-ending-asc closes a range at a chapter and may carry on through
			// Chapter-default-ending-cont into a following list item.
			production = CreateProduction(
				fnGetElement( "end-Chapter-default" ),
				fnGetElement( "Chapter-default-ending-cont" ) );
			fnGetNonTerminal( "Chapter-ending-asc" ).AddProduction( production );
			// Chapter-ending alternatives: an anchored ending that names a work or author, or a
			// chapter with an optional book before it.
			production = CreateProduction(
				fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "Chapter-ending" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "desc-from-Chapter-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "Chapter-ending-asc" ) );
			fnGetNonTerminal( "Chapter-ending" ).AddProduction( production );
			if ( parseType != ParseType.ParseNone )
			{
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Chapter" ).AddProduction( production );
			}
			// After a start chapter, a dash leads to an ending that is either anchored or
			// chapter-level; with parsing enabled, a list separator also leads to a new item.
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Chapter" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "Chapter-ending" ) );
			fnGetNonTerminal( "more-Chapter" ).AddProduction( production );
			production = CreateProduction(
										  fnGetElement( "more-Chapter" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Chapter-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Chapter-cont" ) );
			fnGetNonTerminal( "Chapter-default-cont" ).AddProduction( production );
			// desc-from-Chapter is the start-side twin of desc-from-Chapter-ending and tags the
			// book start-field2.
			production = CreateProduction(
				fnGetElement( "start-Book-default" ),
				fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Chapter" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "start-Chapter-default" ),
				fnGetElement( "Chapter-default-cont" ) );
			fnGetNonTerminal( "Chapter-asc" ).AddProduction( production );
			// One derivation of 3.5-7: start-Book-default 3 (start-field2), X-Y-separator period,
			// start-Chapter-default 5 (start-field3), then more-Chapter with dash and
			// Chapter-ending 7 (end-field3). Without the optional book, 5-7 alone fits as well.
			production = CreateProduction(
				fnGetElement( "desc-from-Chapter" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "Chapter-asc" ) );
			fnGetNonTerminal( "Chapter-range" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "anchored-range" ) );
			// A list item after a book may be anchored or another book range.
			fnGetNonTerminal( "next-Book" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Book-range" ) );
			fnGetNonTerminal( "next-Book" ).AddProduction( production );

			// now process the more non-terminals
			if ( parseType != ParseType.ParseNone )
			{
				// Book layer, built like the chapter layer; the list continuation again depends on
				// parseType.
				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Book" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Book-ending" ).AddProduction( production );
			}
			production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Book-ending" ).AddProduction( production );
			production = CreateProduction( fnGetElement( "more-Book-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Book-ending-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Book-ending-cont" ) );
			fnGetNonTerminal( "Book-default-ending-cont" ).AddProduction( production );

			// A book ending may go on to a chapter after an X-Y-separator, so 3-4:2 ends at book 4
			// (end-field2), chapter 2 (end-field3).
			production = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "Chapter-ending-asc" ) );
			fnGetNonTerminal( "Book-default-ending-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "end-Book-default" ),
				fnGetElement( "Book-default-ending-cont" ) );
			fnGetNonTerminal( "Book-ending-asc" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Book-ending-asc" ) );
			fnGetNonTerminal( "Book-ending" ).AddProduction( production );

			if ( parseType != ParseType.ParseNone )
			{
				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Book" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Book" ).AddProduction( production );
			}
			// A dash after a book start leads to an anchored ending or a book ending.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Book" ).AddProduction( production );
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Book-ending" ) );
			fnGetNonTerminal( "more-Book" ).AddProduction( production );
			production = CreateProduction( fnGetElement( "more-Book" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Book-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Book-cont" ) );
			fnGetNonTerminal( "Book-default-cont" ).AddProduction( production );
			// A start book may likewise go on to a chapter: 3:5 parses as Book-asc with
			// start-field2 3 and Chapter-asc giving start-field3 5.
			production = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "Chapter-asc" ) );
			fnGetNonTerminal( "Book-default-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "start-Book-default" ),
				fnGetElement( "Book-default-cont" ) );
			fnGetNonTerminal( "Book-asc" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Book-asc" ) );
			fnGetNonTerminal( "Book-range" ).AddProduction( production );
			// next-Work accepts only anchored ranges.
			production = CreateProduction(
				fnGetElement( "anchored-range" ) );
			fnGetNonTerminal( "next-Work" ).AddProduction( production );

			if ( parseType != ParseType.ParseNone )
			{
				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Work" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Work-ending" ).AddProduction( production );
			}
			production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Work-ending" ).AddProduction( production );
			// Work layer. This CreateProduction overload also takes the parse type and may return
			// null, in which case Work-ending-cont gets no production from this call.
			production = CreateProduction( parseType, null, 0, null,
				fnGetElement( "more-Work-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			if ( production != null )
			{
				fnGetNonTerminal( "Work-ending-cont" ).AddProduction( production );
			}
			production = CreateProduction(
				fnGetElement( "Work-ending-cont" ) );
			fnGetNonTerminal( "Work-default-ending-cont" ).AddProduction( production );

			// After a work name, the ending may go on to a book, and through it a chapter, via
			// X-YWord-separator.
			production = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "Book-ending-asc" ) );
			fnGetNonTerminal( "Work-default-ending-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "end-Work-default" ),
				fnGetElement( "Work-default-ending-cont" ) );
			fnGetNonTerminal( "Work-ending-asc" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Work-ending-asc" ) );
			fnGetNonTerminal( "Work-ending" ).AddProduction( production );

			if ( parseType != ParseType.ParseNone )
			{
				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Work" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Work" ).AddProduction( production );
			}
			// Unlike the book and chapter layers, a dash after a work-level start leads only to
			// anchored-ending, which names a work or author again.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Work" ).AddProduction( production );
			// Same parse-type overload and null check as for Work-ending-cont.
			production = CreateProduction( parseType, null, 0, null,
				fnGetElement( "more-Work" ).AsOptional( GrammarParsingResult.Empty ) );
			if ( production != null )
			{
				fnGetNonTerminal( "Work-cont" ).AddProduction( production );
			}
			production = CreateProduction(
				fnGetElement( "Work-cont" ) );
			fnGetNonTerminal( "Work-default-cont" ).AddProduction( production );

			// After the work name, X-YWord-separator then Book-asc, so a work, whitespace, book 3,
			// period and chapter 5 fill field1, field2 and field3 in turn.
			production = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "Book-asc" ) );
			fnGetNonTerminal( "Work-default-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "start-Work-default" ),
				fnGetElement( "Work-default-cont" ) );
			fnGetNonTerminal( "Work-asc" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Work-asc" ) );
			fnGetNonTerminal( "Work-range" ).AddProduction( production );

			// Author layer: an author has only the production that continues to a work, so an
			// author name must be followed by X-YWord-separator and a work.
			production = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "Work-ending-asc" ) );
			fnGetNonTerminal( "Author-default-ending-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Author-default" ),
				fnGetElement( "Author-default-ending-cont" ) );
			fnGetNonTerminal( "Author-ending-asc" ).AddProduction( production );
			production = CreateProduction(
				 fnGetElement( "Author-ending-asc" ) );
			fnGetNonTerminal( "Author-ending" ).AddProduction( production );

			// The start side mirrors the ending: an author followed by a separator and a full
			// Work-asc.
			production = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "Work-asc" ) );
			fnGetNonTerminal( "Author-default-cont" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Author-default" ),
				fnGetElement( "Author-default-cont" ) );
			fnGetNonTerminal( "Author-asc" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "Author-asc" ) );
			fnGetNonTerminal( "Author-range" ).AddProduction( production );

			// Entry points. detect, parse-none and parse-data-type all reduce to
			// external-anchored-range, so they require a leading work or author name.
			production = CreateProduction(
				fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "detect" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "detect" ) );
			fnGetNonTerminal( "parse-none" ).AddProduction( production );

			production = CreateProduction(
				 fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( production );

			// The level names form a chain through the -anchors names only: level0 and level1
			// accept external-anchored-range, level2 adds a bare Book-range, and level3 adds a
			// bare Chapter-range but not Book-range.
			production = CreateProduction(
				fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "parse-level0-anchors" ) );
			fnGetNonTerminal( "parse-level0" ).AddProduction( production );

			production = CreateProduction(
				fnGetElement( "parse-level0-anchors" ) );
			fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "parse-level1-anchors" ) );
			fnGetNonTerminal( "parse-level1" ).AddProduction( production );

			production = CreateProduction(
				fnGetElement( "parse-level1-anchors" ) );
			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "parse-level2-anchors" ) );
			fnGetNonTerminal( "parse-level2" ).AddProduction( production );
			// Unanchored book range, e.g. 3:5-7, accepted at level 2.
			production = CreateProduction(
				fnGetElement( "Book-range" ) );
			fnGetNonTerminal( "parse-level2" ).AddProduction( production );

			production = CreateProduction(
				fnGetElement( "parse-level2-anchors" ) );
			fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( production );
			production = CreateProduction(
				fnGetElement( "parse-level3-anchors" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( production );
			// Unanchored chapter range, e.g. 5-7, accepted at level 3; the optional book prefix of
			// Chapter-range also admits 3.5-7 here.
			production = CreateProduction(
				fnGetElement( "Chapter-range" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( production );

			// return the element dictionary
			return dictElements;
		}
	}
}
