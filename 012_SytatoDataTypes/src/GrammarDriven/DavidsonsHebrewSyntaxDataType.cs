/*
 * Defines a reference data type whose grammar reads citations of up to three numbered levels, each
 * optionally led by a title, section or remark word taken from a table, and stores each point as
 * up to five integers. GenerateGrammar builds a name-keyed dictionary of terminals and
 * non-terminals that covers ranges (a dash), lists (";" or "," followed by space) and bracketed
 * sublevels. It tags each parsed number with a field name from StartHierarchy or EndHierarchy.
 * Field2 and field4 record the style of the value after them: 0 for arabic and 1 for a letter.
 * PointToStringData and PointValuesFromStringData convert between that integer layout and a dotted
 * text form such as 12.b.3, so they must agree with the presets the grammar sets.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Sealed grammar-driven type: every parsing rule comes from GenerateGrammar, and the two
	/// overrides at the end define the stored text form of a point.
	/// </summary>
	public sealed class DavidsonsHebrewSyntaxDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only forwards the name to the base. Create is the path that also runs Initialize.
		/// </summary>
		public DavidsonsHebrewSyntaxDataType( string strName ) : base( strName )
		{
		}

		/// <summary>
		/// Field names for the start of a reference, outermost first. GenerateGrammar tags values
		/// through AsField and through its KeyValuePair presets using these same strings, so a
		/// rename here must be repeated there.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				// A new array is built on each read. Position i names point value i: field1 holds
				// the section number, field2 holds the style flag for field3, and field4 holds the
				// style flag for field5, matching the layout PointToStringData reads.
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
			}
		}

		/// <summary>
		/// Field names for the end of a range, in the same order and layout as StartHierarchy.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				// Each name pairs with the start-field at the same position. The end-SubSection
				// and end-SubSubSection productions fill these names with the same 0/1 flags.
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
			}
		}

		/// <summary>
		/// Hides the base Create with new. It builds the instance and runs Initialize before
		/// handing it out, which the bare constructor does not do.
		/// </summary>
		public static new DataType Create( DataTypeManager dtm , string strName )
		{
			DavidsonsHebrewSyntaxDataType datPassageKeyPublisher = new DavidsonsHebrewSyntaxDataType( strName );
			// Initialize has to run before the instance is returned, so callers that construct
			// directly skip this step.
			datPassageKeyPublisher.Initialize();
			return datPassageKeyPublisher;
		}

		
		/// <summary>
		/// Builds the grammar for one culture and parse type and returns it as a name-to-element
		/// map. Rules are added bottom-up by name. Because fnGetElement creates an empty
		/// NonTerminal on first mention, a rule can refer to a name whose productions are only
		/// added further down, and the recursive chains (more-X to next-X to X-range) link through
		/// the shared dictionary. When parseType is InternalAnchored, every list continuation is
		/// left out. The parseType overload of CreateProduction may return null, so its results are
		/// checked before use.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Every terminal, table and non-terminal lives here under its name. Both lambdas below
			// read from it and write to it.
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			//
			// lambda que permite el acceso a un elemento del diccionario
			//
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
			{return dictElements.GetOrAddValue( str , () => { return new NonTerminal<string , GrammarParsingResult>( str ); } );} ;



			// Uses 'as', so if the element stored under the name is not a NonTerminal (for example
			// a terminal registered below), the result is null and the following AddProduction
			// call throws NullReferenceException.
			Func<string , NonTerminal<string , GrammarParsingResult >> fnNonTerminal =
				str => fnGetElement( str ) as NonTerminal<string , GrammarParsingResult>;

			//
			// generamos los tipos de numeración
			//
			dictElements.Add( "ws" , Whitespace );
			// These Add calls must run before any fnGetElement call on the same names. Otherwise
			// fnGetElement would first insert an empty NonTerminal, and Dictionary.Add would then
			// throw ArgumentException for the duplicate key.
			dictElements.Add( "upper-roman" , UpperRomanNumber );
			dictElements.Add( "lower-roman" , LowerRomanNumber );
			dictElements.Add( "arabic" , ArabicNumber );
			dictElements.Add( "upper-letter" , UpperLetterNumber );
			dictElements.Add( "lower-letter" , LowerLetterNumber );

			// A thousands-grouped number in three tokens: one or two digits, a culture-aware
			// comma, then three digits. The result joins the tokens' Original text. For example,
			// '12' ',' '345' gives Original '12,345'. Regex.IsMatch is unanchored here, so each
			// match test accepts any token that contains the required run of digits, and int.Parse
			// then reads the whole token.
			dictElements.Add( "long-arabic" , new NonTerminal<string , GrammarParsingResult>( "long-arabic" )
								.With( nonTerminal =>
								{nonTerminal.AddProduction(
										new Production<string , GrammarParsingResult>(				// el resultado de la producción
													 list => new GrammarParsingResult( list.Aggregate( "" , ( str , result ) => str + result.Original) )
																			
																		{
																			// list[1] is the comma and takes no part in the
																			// value. '12' ',' '345' gives 12*1000+345 = 12345,
																			// and '1' ',' '005' gives 1005 because the group
																			// keeps its leading zeros in place.
																			NumberStyle = NumberStyle.Arabic ,
																			NumericValue = ( list[0].NumericValue * 1000 )
																						+ list[2].NumericValue
																		}
												,
												new Terminal<string , GrammarParsingResult>(
																str => new GrammarParsingResult( str )
																		{
																			NumberStyle = NumberStyle.Arabic ,
																			NumericValue = int.Parse( str )
																		}
																,						// función para obtener el valor
																str => Regex.IsMatch( str , @"[0-9]{1,2}" )	// función de coincidencia
															 ) ,
												MatchString( "," , culture , parseType ) ,
												new Terminal<string , GrammarParsingResult>(
																str => new GrammarParsingResult( str )
																		{
																			NumberStyle = NumberStyle.Arabic ,
																			NumericValue = int.Parse( str )
																		}
																,						// función para obtener el valor
																str => Regex.IsMatch( str , @"[0-9]{3}" )	// función de coincidencia
															 )
										)
								);} )
							);


			// The third argument names each element and the fourth selects the table key ('title',
			// 'section', 'remark'). These feed Title-default, SectionWord-default and
			// SubSectionWord-default below.
			dictElements.Add( "Title-table" , ValuesFromTitleTable( culture , parseType , "Title-table" , "title" ) );
			dictElements.Add( "SectionWord-table" , ValuesFromTitleTable( culture , parseType , "SectionWord-table" , "section" ) );
			dictElements.Add( "SubSectionWord-table" , ValuesFromTitleTable( culture , parseType , "SubSectionWord-table" , "remark" ) );

			// Range separator: any Unicode dash-punctuation character (\p{Pd}) with optional space
			// on either side, so '3-5' and '3 – 5' both match.
			Production<string , GrammarParsingResult> prod =
				CreateProduction(
					fnGetElement( "ws" ).AsOptional(()=>GrammarParsingResult.Empty()) ,
					MatchRegex( @"\p{Pd}" ) ,	// entre los niveles no es necesario usar espacio
					fnGetElement( "ws" ).AsOptional( () => GrammarParsingResult.Empty() )			
				);

			fnNonTerminal( "dash" ).AddProduction( prod );

			// puntuación
			prod =
				CreateProduction(
					fnGetElement( "ws" ).AsOptional(()=>GrammarParsingResult.Empty()) ,
					MatchString( ";" , culture , parseType ) ,
					fnGetElement( "ws" )			// necesitamos espacio
				);

			// The trailing ws is required, so in '3;5' the semicolon is not a list separator,
			// while in '3; 5' it is.
			fnNonTerminal( "semicolon-ws" ).AddProduction( prod );

			// Colon and period allow space on both sides and are used only inside X-Y-separator,
			// between numeric levels.
			prod =
				CreateProduction(
					fnGetElement( "ws" ).AsOptional(()=>GrammarParsingResult.Empty()) ,
					MatchString( ":" , culture , parseType ) ,
					fnGetElement( "ws" ).AsOptional(() => GrammarParsingResult.Empty()) 
				);

			fnNonTerminal( "colon" ).AddProduction( prod );

			prod =
				CreateProduction(
					fnGetElement( "ws" ).AsOptional(()=>GrammarParsingResult.Empty()) ,
					MatchString( "." , culture , parseType ) ,
					fnGetElement( "ws" ).AsOptional(() => GrammarParsingResult.Empty()) 
				);

			fnNonTerminal( "period" ).AddProduction( prod );

			// Like semicolon-ws, the space after the comma is required: '3, 5' separates list
			// items. X-YWord-separator also uses this rule after a number or title.
			prod =
				CreateProduction(
					fnGetElement( "ws" ).AsOptional(()=>GrammarParsingResult.Empty()) ,
					MatchString( "," , culture , parseType ) ,
					fnGetElement( "ws" )			// necesitamos espacio
				);

			fnNonTerminal( "comma-ws" ).AddProduction( prod );


			// only space
			prod =
				CreateProduction(
					fnGetElement( "ws" ).AsOptional( () => GrammarParsingResult.Empty() )			// el espacio es opcional
				);

			// May match nothing. This lets X-Y-separator and the word separators join two levels
			// with no separating character at all.
			fnNonTerminal( "optional-ws" ).AddProduction( prod );

			// paréntesis de cierre
			prod = CreateProduction(
				fnGetElement( "ws" ).AsOptional( () => GrammarParsingResult.Empty() ) ,
				MatchRegex( @"[\)\]]" )
				);
			// Either ')' or ']' closes, whichever opening bracket was used, and space may come
			// before it.
			fnNonTerminal( "right-paren" ).AddProduction( prod );

			// paréntesis de apertura
			prod = CreateProduction(
				fnGetElement( "ws" ).AsOptional( () => GrammarParsingResult.Empty() ),
				MatchRegex( @"[\(\[]" ),					// no es necesario el espacio
				fnGetElement( "ws" ).AsOptional( () => GrammarParsingResult.Empty() )
				);
			// Opening bracket '(' or '[' with optional space on both sides. Every bracketed level
			// starts through this rule.
			fnNonTerminal( "left-paren" ).AddProduction( prod );


			/*** fields ************************/
			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "end-field4" , 1 ) } , fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field5" ) ) );
			if ( prod != null )
				fnNonTerminal( "end-SubSubSectionParen-default" ).AddProduction( prod );

			// Same level, arabic form: '7' gives end-field5 = 7 and end-field4 = 0.
			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "end-field4" , 0 ) } , fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field5" ) ) );
			if ( prod != null )
				fnNonTerminal( "end-SubSubSectionParen-default" ).AddProduction( prod );

			// Start-side counterparts of the two rules above, writing start-field5 and
			// start-field4.
			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "start-field4" , 1 ) } , fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field5" ) ) );
			if ( prod != null )
				fnNonTerminal( "start-SubSubSectionParen-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "start-field4" , 0 ) } , fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field5" ) ) );
			if ( prod != null )
				fnNonTerminal( "start-SubSubSectionParen-default" ).AddProduction( prod );

			// LeftParenForSubSub-default is only the opening bracket. The value inside it comes
			// from the start- or end-SubSubSectionParen-default rules, reached through the -asc
			// rules.
			fnNonTerminal( "LeftParenForSubSub-default" ).AddProduction( CreateProduction( fnGetElement( "left-paren" ) ) );


			// Second level in the bracketed form: the value goes to field3, and field2 records 1
			// for a letter or 0 for digits. For example, 'b' as a range end sets end-field2 to 1.
			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "end-field2" , 1 ) } , fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			if ( prod != null )
				fnNonTerminal( "end-SubSectionParen-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "end-field2" , 0 ) } , fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			if ( prod != null )
				fnNonTerminal( "end-SubSectionParen-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "start-field2" , 1 ) } , fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			if ( prod != null )
				fnNonTerminal( "start-SubSectionParen-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "start-field2" , 0 ) } , fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			if ( prod != null )
				fnNonTerminal( "start-SubSectionParen-default" ).AddProduction( prod );

			fnNonTerminal( "LeftParenForSub-default" ).AddProduction( CreateProduction( fnGetElement( "left-paren" ) ) );


			// The plain third-level forms get the same productions as the bracketed ones above.
			// The two differ only in the rules that follow them, where the Paren forms require a
			// closing bracket.
			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "end-field4" , 1 ) } , fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field5" ) ) );
			if ( prod != null )
				fnNonTerminal( "end-SubSubSection-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "end-field4" , 0 ) } , fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field5" ) ) );
			if ( prod != null )
				fnNonTerminal( "end-SubSubSection-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "start-field4" , 1 ) } , fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field5" ) ) );
			if ( prod != null )
				fnNonTerminal( "start-SubSubSection-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "start-field4" , 0 ) } , fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field5" ) ) );
			if ( prod != null )
				fnNonTerminal( "start-SubSubSection-default" ).AddProduction( prod );


			// Plain second-level forms, identical in tagging to the bracketed second level.
			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "end-field2" , 1 ) } , fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			if ( prod != null )
				fnNonTerminal( "end-SubSection-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "end-field2" , 0 ) } , fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			if ( prod != null )
				fnNonTerminal( "end-SubSection-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "start-field2" , 1 ) } , fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			if ( prod != null )
				fnNonTerminal( "start-SubSection-default" ).AddProduction( prod );

			prod = CreateProduction( parseType , null , null , new[] { new KeyValuePair<string , int>( "start-field2" , 0 ) } , fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			if ( prod != null )
				fnNonTerminal( "start-SubSection-default" ).AddProduction( prod );


			// Section numbers are arabic only and go straight into start-field1 or end-field1,
			// with no style flag before them.
			fnNonTerminal( "SubSectionWord-default" ).AddProduction( CreateProduction( fnGetElement( "SubSectionWord-table" ) ) );
			fnNonTerminal( "end-Section-default" ).AddProduction( CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) ) );
			fnNonTerminal( "start-Section-default" ).AddProduction( CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) ) );
			fnNonTerminal( "SectionWord-default" ).AddProduction( CreateProduction( fnGetElement( "SectionWord-table" ) ) );
			fnNonTerminal( "Title-default" ).AddProduction( CreateProduction( fnGetElement( "Title-table" ) ) );


			// A list boundary is ';' or ',', each of which must be followed by space.
			fnNonTerminal( "list-separator" ).AddProduction( CreateProduction( fnGetElement( "semicolon-ws" ) ) );
			fnNonTerminal( "list-separator" ).AddProduction( CreateProduction( fnGetElement( "comma-ws" ) ) );

			fnNonTerminal( "range-separator" ).AddProduction( CreateProduction( fnGetElement( "dash" ) ) );

			// Between a number and the next numeric level, the separator may be nothing or space,
			// ':' or '.'. So '3:4', '3.4' and '3 4' all descend from section to subsection.
			fnNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "optional-ws" ) ) );
			fnNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "colon" ) ) );
			fnNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "period" ) ) );
			// Used where a table word follows a number, and after a title: nothing or space, or ',
			// '.
			fnNonTerminal( "X-YWord-separator" ).AddProduction( CreateProduction( fnGetElement( "optional-ws" ) ) );
			fnNonTerminal( "X-YWord-separator" ).AddProduction( CreateProduction( fnGetElement( "comma-ws" ) ) );
			// Used after a word and around an opening bracket: only optional space.
			fnNonTerminal( "XWord-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "optional-ws" ) ) );


			// A word-led reference is 'anchored': internal ones start with a section or remark
			// word, external ones with a title. The -ending and -range names used here are defined
			// further down. fnGetElement creates them now as empty non-terminals, and later
			// AddProduction calls fill them.
			fnNonTerminal( "internal-anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "SubSectionWord-ending" ) ) );
			fnNonTerminal( "internal-anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "SectionWord-ending" ) ) );

			fnNonTerminal( "internal-anchored-range" ).AddProduction( CreateProduction( fnGetElement( "SubSectionWord-range" ) ) );
			fnNonTerminal( "internal-anchored-range" ).AddProduction( CreateProduction( fnGetElement( "SectionWord-range" ) ) );

			fnNonTerminal( "external-anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "Title-ending" ) ) );
			fnNonTerminal( "external-anchored-range" ).AddProduction( CreateProduction( fnGetElement( "Title-range" ) ) );

			// anchored-ending and anchored-range sit as alternatives after range separators and in
			// next-X rules, so a range or list may switch to a word-led reference partway through.
			fnNonTerminal( "anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "internal-anchored-ending" ) ) );
			fnNonTerminal( "anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-ending" ) ) );

			fnNonTerminal( "anchored-range" ).AddProduction( CreateProduction( fnGetElement( "internal-anchored-range" ) ) );
			fnNonTerminal( "anchored-range" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );


			// What may follow a list separator at the bracketed-subsection level: another
			// bracketed range or a word-led range.
			fnNonTerminal( "next-SubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
			fnNonTerminal( "next-SubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "SubSectionParen-range" ) ) );

			// The closing bracket is tagged as field 'terminator'.
			fnNonTerminal( "SubSectionParen-terminator" ).AddProduction(
							CreateProduction(
										fnGetElement( "right-paren" ).Transform( GrammarParsingResult.AsField( "terminator" ) )
							)
			);

			// When parseType is InternalAnchored, the list continuation is not added, so only the
			// 'undefined' alternative below remains. The same condition guards every more-X and
			// more-X-ending rule in this method.
			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-SubSectionParen-ending" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-SubSectionParen" ).Transform( GrammarParsingResult.AsNext ) )
				);

			// No production is added to 'undefined' anywhere in this method, so this alternative
			// has only its AsOptional fallback to offer.
			fnNonTerminal( "more-SubSectionParen-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( () => GrammarParsingResult.Empty() ) ) );

			// After a range end in brackets comes the closing bracket, then optionally a list
			// continuation.
			fnNonTerminal( "SubSectionParen-ending-cont" ).AddProduction(
												CreateProduction( fnGetElement( "SubSectionParen-terminator" ),
																 fnGetElement( "more-SubSectionParen-ending" ).AsOptional( () => GrammarParsingResult.Empty() )
												)
			);

			fnNonTerminal( "SubSectionParen-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "SubSectionParen-ending-cont" ) ) );

			// Prefix for a bracketed range end: an optional section number with its separator
			// (desc-from-LeftParenForSub-ending), then the opening bracket and optional space. For
			// the range end '4(c)', '4' fills end-field1.
			fnNonTerminal( "desc-from-SubSectionParen-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-LeftParenForSub-ending" ).AsOptional( () => GrammarParsingResult.Empty() ),
									fnGetElement( "LeftParenForSub-default" ),
									fnGetElement( "XWord-Y-separator" )
								)
			);

			// The value, then the closing bracket and whatever may follow it.
			fnNonTerminal( "SubSectionParen-ending-asc" ).AddProduction(
									CreateProduction( fnGetElement( "end-SubSectionParen-default" ),
													 fnGetElement( "SubSectionParen-default-ending-cont" )
									)
			);

			// A bracketed subsection range end is either word-led or the bracket form. Because the
			// prefix, including the opening bracket, is optional in the second alternative, 'c)'
			// alone also derives.
			fnNonTerminal( "SubSectionParen-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );

			fnNonTerminal( "SubSectionParen-ending" ).AddProduction(
							CreateProduction( fnGetElement( "desc-from-SubSectionParen-ending" ).AsOptional( () => GrammarParsingResult.Empty() ),
											fnGetElement( "SubSectionParen-ending-asc" )
							)
			);

			// Continuations after a bracketed subsection start: a list item, or a dash followed by
			// one of four endings.
			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-SubSectionParen" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-SubSectionParen" ).Transform( GrammarParsingResult.AsNext ) )
				);

			// Range ends after a dash. The end may be word-led, bracketed, section-prefixed
			// bracketed, or a plain subsection. For example, '(a)-(c)' derives through
			// range-separator, then SubSectionParen-ending with the '(' prefix, then 'c' and ')'.
			fnNonTerminal( "more-SubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "anchored-ending" ) ) );
			fnNonTerminal( "more-SubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "SubSectionParen-ending" ) ) );
			fnNonTerminal( "more-SubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "LeftParenForSub-ending" ) ) );
			fnNonTerminal( "more-SubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "SubSection-ending" ) ) );

			// The closing bracket is required before any continuation.
			fnNonTerminal( "SubSectionParen-cont" ).AddProduction(
										CreateProduction( fnGetElement( "SubSectionParen-terminator" ) , fnGetElement( "more-SubSectionParen" ).AsOptional( () => GrammarParsingResult.Empty() ) ) );

			fnNonTerminal( "SubSectionParen-default-cont" ).AddProduction( CreateProduction( fnGetElement( "SubSectionParen-cont" ) ) );

			// Start-side prefix: an optional section number and separator, then the opening
			// bracket.
			fnNonTerminal( "desc-from-SubSectionParen" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-LeftParenForSub" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "LeftParenForSub-default" ),
								fnGetElement( "XWord-Y-separator" ) ) );

			// Reads the value into start-field3, with start-field2 set to 0 or 1, then the closing
			// bracket and an optional continuation.
			fnNonTerminal( "SubSectionParen-asc" ).AddProduction(
										CreateProduction( fnGetElement( "start-SubSectionParen-default" ),
														fnGetElement( "SubSectionParen-default-cont" ) ) );

			// Example '3(b)': the optional prefix reads '3' into start-field1 and then '('. Then
			// 'b' sets start-field3 with start-field2 = 1, and ')' becomes the terminator.
			fnNonTerminal( "SubSectionParen-range" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSectionParen" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "SubSectionParen-asc" ) ) );


			// After the opening bracket: optional space, then the bracketed range end.
			fnNonTerminal( "LeftParenForSub-default-ending-cont" ).AddProduction(
							CreateProduction( fnGetElement( "XWord-Y-separator" ),
											fnGetElement( "SubSectionParen-ending-asc" ) )
			);

			// Section number as range end, followed by optional space before the bracket.
			fnNonTerminal( "desc-from-LeftParenForSub-ending" ).AddProduction(
										CreateProduction( fnGetElement( "end-Section-default" ),
														fnGetElement( "XWord-Y-separator" ) )
			);

			// Opening bracket, then the value and closing bracket.
			fnNonTerminal( "LeftParenForSub-ending-asc" ).AddProduction(
							CreateProduction( fnGetElement( "LeftParenForSub-default" ),
											fnGetElement( "LeftParenForSub-default-ending-cont" ) )
			);

			fnNonTerminal( "LeftParenForSub-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );

			// Unlike SubSectionParen-ending, the section prefix is required here, so this
			// alternative covers range ends such as '4(c)' but not '(c)'.
			fnNonTerminal( "LeftParenForSub-ending" ).AddProduction(
							CreateProduction( fnGetElement( "desc-from-LeftParenForSub-ending" ),
											fnGetElement( "LeftParenForSub-ending-asc" ) )
			);

			// Start-side counterpart: optional space, then the bracketed subsection start.
			fnNonTerminal( "LeftParenForSub-default-cont" ).AddProduction(
							CreateProduction( fnGetElement( "XWord-Y-separator" ),
											fnGetElement( "SubSectionParen-asc" ) )
			);

			// Section number for the start, followed by optional space.
			fnNonTerminal( "desc-from-LeftParenForSub" ).AddProduction(
							CreateProduction( fnGetElement( "start-Section-default" ),
											fnGetElement( "XWord-Y-separator" ) )
			);

			fnNonTerminal( "LeftParenForSub-asc" ).AddProduction(
				CreateProduction( fnGetElement( "LeftParenForSub-default" ) , fnGetElement( "LeftParenForSub-default-cont" ) )
			);

			// Bracketed subsection with a required section prefix, such as '3(b)'. parse-level3
			// offers this rule alongside SubSectionParen-range, where the prefix is optional.
			fnNonTerminal( "LeftParenForSub-range" ).AddProduction(
				CreateProduction(
					fnGetElement( "desc-from-LeftParenForSub" ),
					fnGetElement( "LeftParenForSub-asc" ) )
			);


			// The bracketed third level mirrors the bracketed second level, with fields 4 and 5 in
			// place of 2 and 3.
			fnNonTerminal( "next-SubSubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
			fnNonTerminal( "next-SubSubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "SubSubSectionParen-range" ) ) );

			// The closing bracket of a third-level bracket is also tagged 'terminator'.
			fnNonTerminal( "SubSubSectionParen-terminator" ).AddProduction(
				CreateProduction( fnGetElement( "right-paren" ).Transform( GrammarParsingResult.AsField( "terminator" ) ) )
			);

			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-SubSubSectionParen-ending" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-SubSubSectionParen" ).Transform( GrammarParsingResult.AsNext ) ) );

			fnNonTerminal( "more-SubSubSectionParen-ending" ).AddProduction(
															CreateProduction( fnGetElement( "undefined" ).AsOptional( () => GrammarParsingResult.Empty() ) ) );

			fnNonTerminal( "SubSubSectionParen-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "SubSubSectionParen-terminator" ),
								 fnGetElement( "more-SubSubSectionParen-ending" ).AsOptional( () => GrammarParsingResult.Empty() )
				)
			);

			fnNonTerminal( "SubSubSectionParen-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "SubSubSectionParen-ending-cont" ) ) );

			// Prefix for a bracketed third-level end: an optional subsection prefix (which may
			// itself carry a section), then the opening bracket.
			fnNonTerminal( "desc-from-SubSubSectionParen-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-LeftParenForSubSub-ending" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "LeftParenForSubSub-default" ),
								fnGetElement( "XWord-Y-separator" )
								)
			);

			// Value into end-field5 with end-field4 as its flag, then the closing bracket.
			fnNonTerminal( "SubSubSectionParen-ending-asc" ).AddProduction(
				CreateProduction( fnGetElement( "end-SubSubSectionParen-default" ),
								 fnGetElement( "SubSubSectionParen-default-ending-cont" ) )
			);

			fnNonTerminal( "SubSubSectionParen-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );

			// As at the second level, the prefix is optional, so 'a)' alone also derives as a
			// range end.
			fnNonTerminal( "SubSubSectionParen-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSubSectionParen-ending" ).AsOptional( () => GrammarParsingResult.Empty() ),
								 fnGetElement( "SubSubSectionParen-ending-asc" ) )
			);

			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-SubSubSectionParen" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-SubSubSectionParen" ).Transform( GrammarParsingResult.AsNext ) ) );

			// After a dash, a bracketed third level may end in a word, another bracket, a fully
			// prefixed bracket, or a plain third-level value.
			fnNonTerminal( "more-SubSubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "anchored-ending" ) ) );
			fnNonTerminal( "more-SubSubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "SubSubSectionParen-ending" ) ) );
			fnNonTerminal( "more-SubSubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "LeftParenForSubSub-ending" ) ) );
			fnNonTerminal( "more-SubSubSectionParen" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "SubSubSection-ending" ) ) );

			fnNonTerminal( "SubSubSectionParen-cont" ).AddProduction(
				CreateProduction( fnGetElement( "SubSubSectionParen-terminator" ),
								 fnGetElement( "more-SubSubSectionParen" ).AsOptional( () => GrammarParsingResult.Empty() )
				)
			);

			fnNonTerminal( "SubSubSectionParen-default-cont" ).AddProduction( CreateProduction( fnGetElement( "SubSubSectionParen-cont" ) ) );

			// Start-side prefix: an optional subsection (and section) followed by the opening
			// bracket.
			fnNonTerminal( "desc-from-SubSubSectionParen" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-LeftParenForSubSub" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "LeftParenForSubSub-default" ),
								fnGetElement( "XWord-Y-separator" )
								)
			);

			fnNonTerminal( "SubSubSectionParen-asc" ).AddProduction(
				CreateProduction( fnGetElement( "start-SubSubSectionParen-default" ),
								fnGetElement( "SubSubSectionParen-default-cont" ) )
			);

			// For example, '(a)' alone reads 'a' into start-field5 with start-field4 = 1, and ')'
			// becomes the terminator.
			fnNonTerminal( "SubSubSectionParen-range" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSubSectionParen" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "SubSubSectionParen-asc" )
							)
			);


			fnNonTerminal( "LeftParenForSubSub-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								fnGetElement( "SubSubSectionParen-ending-asc" ) ) );

			// Requires both section and subsection before the bracket, since
			// desc-from-SubSection-ending is not optional here. The rule below allows the
			// subsection alone.
			fnNonTerminal( "desc-all-from-LeftParenForSubSub-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSection-ending" ),
								fnGetElement( "end-SubSection-default" ),
								fnGetElement( "XWord-Y-separator" ) )
			);

			fnNonTerminal( "desc-from-LeftParenForSubSub-ending" ).AddProduction(
									CreateProduction( fnGetElement( "desc-from-SubSection-ending" ).AsOptional( () => GrammarParsingResult.Empty() ),
													fnGetElement( "end-SubSection-default" ),
													fnGetElement( "XWord-Y-separator" ) )
			);

			fnNonTerminal( "LeftParenForSubSub-ending-asc" ).AddProduction(
				CreateProduction( fnGetElement( "LeftParenForSubSub-default" ),
								 fnGetElement( "LeftParenForSubSub-default-ending-cont" ) )
			);

			fnNonTerminal( "LeftParenForSubSub-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );

			// Uses the 'all' prefix, so this ending needs the full section, subsection and bracket
			// form, such as '5:6(c)'.
			fnNonTerminal( "LeftParenForSubSub-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-all-from-LeftParenForSubSub-ending" ),
								 fnGetElement( "LeftParenForSubSub-ending-asc" ) )
			);

			fnNonTerminal( "LeftParenForSubSub-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "SubSubSectionParen-asc" ) )
			);

			// Start-side 'all' prefix: section, separator, subsection, then optional space before
			// the bracket.
			fnNonTerminal( "desc-all-from-LeftParenForSubSub" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSection" ),
								 fnGetElement( "start-SubSection-default" ),
								 fnGetElement( "XWord-Y-separator" ) )
			);

			fnNonTerminal( "desc-from-LeftParenForSubSub" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSection" ).AsOptional( () => GrammarParsingResult.Empty() ),
								 fnGetElement( "start-SubSection-default" ),
								 fnGetElement( "XWord-Y-separator" ) )
			);

			fnNonTerminal( "LeftParenForSubSub-asc" ).AddProduction(
				CreateProduction( fnGetElement( "LeftParenForSubSub-default" ) , fnGetElement( "LeftParenForSubSub-default-cont" ) )
			);

			// Example '3:4(a)': '3' goes to start-field1, ':' is the X-Y-separator, '4' goes to
			// start-field3 with start-field2 = 0, '(' opens, 'a' goes to start-field5 with
			// start-field4 = 1, and ')' terminates.
			fnNonTerminal( "LeftParenForSubSub-range" ).AddProduction(
				CreateProduction( fnGetElement( "desc-all-from-LeftParenForSubSub" ),
								fnGetElement( "LeftParenForSubSub-asc" )
							)
			);


			// The third level written without brackets, such as '3.b.2'. This form has no
			// terminator, so its -cont rules hold only the optional continuation.
			fnNonTerminal( "next-SubSubSection" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
			fnNonTerminal( "next-SubSubSection" ).AddProduction( CreateProduction( fnGetElement( "SubSubSection-range" ) ) );

			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-SubSubSection-ending" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-SubSubSection" ).Transform( GrammarParsingResult.AsNext ) ) );

			fnNonTerminal( "more-SubSubSection-ending" ).AddProduction(
				CreateProduction( fnGetElement( "undefined" ).AsOptional( () => GrammarParsingResult.Empty() ) )
			);

			// Unlike the bracketed form, nothing is required after the value.
			fnNonTerminal( "SubSubSection-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "more-SubSubSection-ending" ).AsOptional( () => GrammarParsingResult.Empty() ) )
			);

			fnNonTerminal( "SubSubSection-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "SubSubSection-ending-cont" ) ) );

			// Range-end prefix: an optional section with separator, then the subsection and an
			// X-Y-separator.
			fnNonTerminal( "desc-from-SubSubSection-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSection-ending" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "end-SubSection-default" ),
								fnGetElement( "X-Y-separator" )
								)
			);

			fnNonTerminal( "SubSubSection-ending-asc" ).AddProduction(
				CreateProduction( fnGetElement( "end-SubSubSection-default" ),
								 fnGetElement( "SubSubSection-default-ending-cont" )
				)
			);

			fnNonTerminal( "SubSubSection-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );

			// With the prefix present, '5.c.4' as a range end fills end-field1, end-field3 and
			// end-field5.
			fnNonTerminal( "SubSubSection-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSubSection-ending" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "SubSubSection-ending-asc" ) )
			);

			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-SubSubSection" ).AddProduction(
					CreateProduction( fnGetElement( "list-separator" ),
									fnGetElement( "next-SubSubSection" ).Transform( GrammarParsingResult.AsNext ) ) );

			// After a dash, a plain third level may end in any of the four third-level forms,
			// including the bracketed ones.
			fnNonTerminal( "more-SubSubSection" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "anchored-ending" ) ) );
			fnNonTerminal( "more-SubSubSection" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "SubSubSectionParen-ending" ) ) );
			fnNonTerminal( "more-SubSubSection" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "LeftParenForSubSub-ending" ) ) );
			fnNonTerminal( "more-SubSubSection" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "SubSubSection-ending" ) ) );

			fnNonTerminal( "SubSubSection-cont" ).AddProduction(
				CreateProduction( fnGetElement( "more-SubSubSection" ).AsOptional( () => GrammarParsingResult.Empty() ) )
			);

			fnNonTerminal( "SubSubSection-default-cont" ).AddProduction( CreateProduction( fnGetElement( "SubSubSection-cont" ) ) );

			// Start prefix: an optional section, then the subsection number or letter and an
			// X-Y-separator.
			fnNonTerminal( "desc-from-SubSubSection" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSection" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "start-SubSection-default" ),
								fnGetElement( "X-Y-separator" ) )
			);

			fnNonTerminal( "SubSubSection-asc" ).AddProduction(
				CreateProduction( fnGetElement( "start-SubSubSection-default" ),
								 fnGetElement( "SubSubSection-default-cont" ) )
			);

			// Example '3.b.2': '3' goes to start-field1, 'b' to start-field3 with start-field2 =
			// 1, and '2' to start-field5 with start-field4 = 0.
			fnNonTerminal( "SubSubSection-range" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSubSection" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "SubSubSection-asc" )
							)
			);


			// Second-level continuations of a list may be word-led or another subsection range.
			fnNonTerminal( "next-SubSection" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
			fnNonTerminal( "next-SubSection" ).AddProduction( CreateProduction( fnGetElement( "SubSection-range" ) ) );

			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-SubSection-ending" ).AddProduction(
					CreateProduction(
						fnGetElement( "list-separator" ),
						fnGetElement( "next-SubSection" ).Transform( GrammarParsingResult.AsNext ) ) );

			fnNonTerminal( "more-SubSection-ending" ).AddProduction(
				CreateProduction( fnGetElement( "undefined" ).AsOptional( () => GrammarParsingResult.Empty() ) )
			);

			fnNonTerminal( "SubSection-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "more-SubSection-ending" ).AsOptional( () => GrammarParsingResult.Empty() ) ) );

			// A subsection range end may stop here or descend. Descending goes through a bracket
			// (next alternative) or through an X-Y-separator and a plain third level, so '5-6.c'
			// ends at the third level.
			fnNonTerminal( "SubSection-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "SubSection-ending-cont" ) ) );

			fnNonTerminal( "SubSection-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "LeftParenForSubSub-ending-asc" ) )
			);

			fnNonTerminal( "SubSection-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-Y-separator" ),
			 fnGetElement( "SubSubSection-ending-asc" ) ) );

			// Section number and X-Y-separator as the prefix of a subsection range end.
			fnNonTerminal( "desc-from-SubSection-ending" ).AddProduction(
				CreateProduction( fnGetElement( "end-Section-default" ),
								 fnGetElement( "X-Y-separator" )
				)
			);

			fnNonTerminal( "SubSection-ending-asc" ).AddProduction(
				CreateProduction( fnGetElement( "end-SubSection-default" ),
								 fnGetElement( "SubSection-default-ending-cont" )
				)
			);

			fnNonTerminal( "SubSection-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );

			// A bare subsection end without a section prefix. This alternative cannot descend to
			// the third level; the prefixed one below can.
			fnNonTerminal( "SubSection-ending" ).AddProduction(
				CreateProduction( fnGetElement( "end-SubSection-default" ),
								fnGetElement( "more-SubSection-ending" ).AsOptional( () => GrammarParsingResult.Empty() )
				)
			);

			// The prefix is required here, so the descending forms such as '4:6.c' are reached
			// only with a section number in front.
			fnNonTerminal( "SubSection-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSection-ending" ),
								fnGetElement( "SubSection-ending-asc" ) ) );

			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-SubSection" ).AddProduction(
					CreateProduction( fnGetElement( "list-separator" ),
									fnGetElement( "next-SubSection" ).Transform( GrammarParsingResult.AsNext ) ) );

			// After a dash, a subsection may end at the bracketed or plain second level, or with a
			// word.
			fnNonTerminal( "more-SubSection" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "anchored-ending" ) ) );
			fnNonTerminal( "more-SubSection" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "SubSectionParen-ending" ) ) );
			fnNonTerminal( "more-SubSection" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "LeftParenForSub-ending" ) ) );
			fnNonTerminal( "more-SubSection" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "SubSection-ending" ) ) );

			fnNonTerminal( "SubSection-cont" ).AddProduction(
				CreateProduction( fnGetElement( "more-SubSection" ).AsOptional( () => GrammarParsingResult.Empty() ) )
			);

			// After a subsection start, the reference may stop or continue, descend into a bracket
			// with '(x)', or descend with a separator and a plain third level.
			fnNonTerminal( "SubSection-default-cont" ).AddProduction( CreateProduction( fnGetElement( "SubSection-cont" ) ) );

			fnNonTerminal( "SubSection-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "LeftParenForSubSub-asc" ) )
			);

			fnNonTerminal( "SubSection-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-Y-separator" ),
			 fnGetElement( "SubSubSection-asc" ) ) );

			// Section number and X-Y-separator. This rule is reused as the prefix for the plain
			// and bracketed third-level rules.
			fnNonTerminal( "desc-from-SubSection" ).AddProduction(
				CreateProduction( fnGetElement( "start-Section-default" ),
								fnGetElement( "X-Y-separator" )
							)
			);

			fnNonTerminal( "SubSection-asc" ).AddProduction(
				CreateProduction( fnGetElement( "start-SubSection-default" ),
								fnGetElement( "SubSection-default-cont" )
							)
			);

			// A bare subsection such as '4-6', with no section prefix and no descent.
			fnNonTerminal( "SubSection-range" ).AddProduction(
				CreateProduction( fnGetElement( "start-SubSection-default" ),
								 fnGetElement( "more-SubSection" ).AsOptional( () => GrammarParsingResult.Empty() ) )
			);

			// Example '3:4-6': '3' goes to start-field1, '4' to start-field3 with start-field2 =
			// 0, the dash is the range-separator, and '6' goes through SubSection-ending to
			// end-field3 with end-field2 = 0.
			fnNonTerminal( "SubSection-range" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSection" ),
								fnGetElement( "SubSection-asc" )
							)
			);


			// After a remark word, the reference must descend. Both alternatives lead into a
			// subsection, bracketed or plain, and there is no alternative that stops at the word.
			fnNonTerminal( "SubSectionWord-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "LeftParenForSub-ending-asc" ) )
			);

			fnNonTerminal( "SubSectionWord-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-Y-separator" ),
			 fnGetElement( "SubSection-ending-asc" ) ) );

			// An end-side section number, then ', ' or optional space before the remark word.
			fnNonTerminal( "desc-from-SubSectionWord-ending" ).AddProduction(
				CreateProduction( fnGetElement( "end-Section-default" ),
								 fnGetElement( "X-YWord-separator" )
				)
			);

			fnNonTerminal( "SubSectionWord-ending-asc" ).AddProduction(
				CreateProduction( fnGetElement( "SubSectionWord-default" ),
								fnGetElement( "SubSectionWord-default-ending-cont" )
							)
			);

			// The section prefix is optional, so a range end may begin directly with the remark
			// word.
			fnNonTerminal( "SubSectionWord-ending" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSectionWord-ending" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "SubSectionWord-ending-asc" ) ) );

			fnNonTerminal( "SubSectionWord-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "LeftParenForSub-asc" ) )
			);

			fnNonTerminal( "SubSectionWord-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-Y-separator" ),
			 fnGetElement( "SubSection-asc" ) ) );

			// Start-side section prefix before a remark word.
			fnNonTerminal( "desc-from-SubSectionWord" ).AddProduction(
				CreateProduction( fnGetElement( "start-Section-default" ),
								fnGetElement( "X-YWord-separator" )
							)
			);

			fnNonTerminal( "SubSectionWord-asc" ).AddProduction(
				CreateProduction( fnGetElement( "SubSectionWord-default" ),
								fnGetElement( "SubSectionWord-default-cont" ) ) );

			// Covers a section number, then a word from the 'remark' table, then a subsection
			// value or bracket, with the section part optional.
			fnNonTerminal( "SubSectionWord-range" ).AddProduction(
				CreateProduction( fnGetElement( "desc-from-SubSectionWord" ).AsOptional( () => GrammarParsingResult.Empty() ),
								fnGetElement( "SubSectionWord-asc" )
							)
			);


			// Continuations at section level after a list separator: word-led or another section
			// range.
			fnNonTerminal( "next-Section" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
			fnNonTerminal( "next-Section" ).AddProduction( CreateProduction( fnGetElement( "Section-range" ) ) );

			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-Section-ending" ).AddProduction(
					CreateProduction( fnGetElement( "list-separator" ),
									 fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext ) ) );

			fnNonTerminal( "more-Section-ending" ).AddProduction(
				CreateProduction( fnGetElement( "undefined" ).AsOptional( () => GrammarParsingResult.Empty() ) )
			);

			fnNonTerminal( "Section-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "more-Section-ending" ).AsOptional( () => GrammarParsingResult.Empty() ) ) );

			// A section range end may stop here, or descend into a bracket, a separated
			// subsection, or a remark word followed by a subsection.
			fnNonTerminal( "Section-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "Section-ending-cont" ) ) );

			fnNonTerminal( "Section-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "LeftParenForSub-ending-asc" ) )
			);

			fnNonTerminal( "Section-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-Y-separator" ),
			 fnGetElement( "SubSection-ending-asc" ) ) );

			fnNonTerminal( "Section-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-YWord-separator" ),
			 fnGetElement( "SubSectionWord-ending-asc" ) ) );

			fnNonTerminal( "Section-ending-asc" ).AddProduction(
				CreateProduction( fnGetElement( "end-Section-default" ),
			 fnGetElement( "Section-default-ending-cont" ) ) );

			// Only the numeric form. Word-led section endings reach more-Section through
			// anchored-ending instead.
			fnNonTerminal( "Section-ending" ).AddProduction( CreateProduction( fnGetElement( "Section-ending-asc" ) ) );

			if ( parseType != ParseType.InternalAnchored )
				fnNonTerminal( "more-Section" ).AddProduction(
					CreateProduction( fnGetElement( "list-separator" ),
									 fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext ) ) );

			// After a dash, a section may end word-led or with another section number and its own
			// descents.
			fnNonTerminal( "more-Section" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "anchored-ending" ) ) );
			fnNonTerminal( "more-Section" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ) , fnGetElement( "Section-ending" ) ) );

			fnNonTerminal( "Section-cont" ).AddProduction(
				CreateProduction( fnGetElement( "more-Section" ).AsOptional( () => GrammarParsingResult.Empty() ) )
			);

			// The start-side choices mirror Section-default-ending-cont: stop, or descend by
			// bracket, by separator or by remark word.
			fnNonTerminal( "Section-default-cont" ).AddProduction( CreateProduction( fnGetElement( "Section-cont" ) ) );

			fnNonTerminal( "Section-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "LeftParenForSub-asc" ) )
			);

			fnNonTerminal( "Section-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-Y-separator" ),
			 fnGetElement( "SubSection-asc" ) ) );

			fnNonTerminal( "Section-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-YWord-separator" ),
			 fnGetElement( "SubSectionWord-asc" ) ) );

			fnNonTerminal( "Section-asc" ).AddProduction(
				CreateProduction( fnGetElement( "start-Section-default" ),
			 fnGetElement( "Section-default-cont" ) ) );

			// Section ranges take no prefix, because the section is the outermost numeric level.
			fnNonTerminal( "Section-range" ).AddProduction( CreateProduction( fnGetElement( "Section-asc" ) ) );


			// A section word is followed by optional space and a full section ending.
			fnNonTerminal( "SectionWord-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "Section-ending-asc" ) ) );

			fnNonTerminal( "SectionWord-ending-asc" ).AddProduction(
				CreateProduction( fnGetElement( "SectionWord-default" ),
								 fnGetElement( "SectionWord-default-ending-cont" )
							)
			);

			fnNonTerminal( "SectionWord-ending" ).AddProduction( CreateProduction( fnGetElement( "SectionWord-ending-asc" ) ) );

			// A section word, optional space, then a section reference with all its descents, such
			// as a 'section' table word followed by '3:4'.
			fnNonTerminal( "SectionWord-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "XWord-Y-separator" ),
								 fnGetElement( "Section-asc" ) ) );

			fnNonTerminal( "SectionWord-asc" ).AddProduction(
				CreateProduction( fnGetElement( "SectionWord-default" ),
			 fnGetElement( "SectionWord-default-cont" ) ) );

			fnNonTerminal( "SectionWord-range" ).AddProduction( CreateProduction( fnGetElement( "SectionWord-asc" ) ) );


			// A title may be followed by a bare section or a section-word reference, and both
			// alternatives use X-YWord-separator.
			fnNonTerminal( "Title-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-YWord-separator" ),
								 fnGetElement( "Section-ending-asc" ) ) );

			fnNonTerminal( "Title-default-ending-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-YWord-separator" ),
								 fnGetElement( "SectionWord-ending-asc" ) ) );

			fnNonTerminal( "Title-ending-asc" ).AddProduction(
				CreateProduction( fnGetElement( "Title-default" ),
								 fnGetElement( "Title-default-ending-cont" ) )
			);

			fnNonTerminal( "Title-ending" ).AddProduction( CreateProduction( fnGetElement( "Title-ending-asc" ) ) );

			// Start-side counterparts. Title-range below is what external-anchored-range uses.
			fnNonTerminal( "Title-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-YWord-separator" ),
								 fnGetElement( "Section-asc" ) ) );

			fnNonTerminal( "Title-default-cont" ).AddProduction(
				CreateProduction( fnGetElement( "X-YWord-separator" ),
								 fnGetElement( "SectionWord-asc" ) ) );

			fnNonTerminal( "Title-asc" ).AddProduction(
				CreateProduction( fnGetElement( "Title-default" ),
								 fnGetElement( "Title-default-cont" ) ) );

			fnNonTerminal( "Title-range" ).AddProduction( CreateProduction( fnGetElement( "Title-asc" ) ) );

			// The numeric and section-word alternatives for detect use the parseType overload with
			// 80, 80 and no presets, and are added only when it returns a production. The
			// title-led alternative is always added.
			Production<string , GrammarParsingResult> prodDetect;
			prodDetect = CreateProduction( parseType , 80 , 80 , null , fnGetElement( "Section-range" ) );

			if ( prodDetect != null)
				fnNonTerminal( "detect" ).AddProduction( prodDetect );

			prodDetect = CreateProduction( parseType , 80 , 80 , null , fnGetElement( "SectionWord-range" ) );

			if ( prodDetect != null)
				fnNonTerminal( "detect" ).AddProduction( prodDetect );

			fnNonTerminal( "detect" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );

			// parse-none delegates entirely to detect.
			fnNonTerminal( "parse-none" ).AddProduction( CreateProduction( fnGetElement( "detect" ) ) );


			// Accepts a title-led, section-number or section-word reference. None of these entry
			// rules starts below section level.
			fnNonTerminal( "parse-data-type" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
			fnNonTerminal( "parse-data-type" ).AddProduction( CreateProduction( fnGetElement( "Section-range" ) ) );
			fnNonTerminal( "parse-data-type" ).AddProduction( CreateProduction( fnGetElement( "SectionWord-range" ) ) );


			// Each parse-levelN-anchors includes the previous level's anchors, so word-led starts
			// accumulate. Level 0 has title and section word, and level 2 adds the remark word.
			fnNonTerminal( "parse-level0-anchors" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
			fnNonTerminal( "parse-level0-anchors" ).AddProduction( CreateProduction( fnGetElement( "SectionWord-range" ) ) );

			fnNonTerminal( "parse-level0" ).AddProduction( CreateProduction( fnGetElement( "parse-level0-anchors" ) ) );


			fnNonTerminal( "parse-level1-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level0-anchors" ) ) );

			fnNonTerminal( "parse-level1" ).AddProduction( CreateProduction( fnGetElement( "parse-level1-anchors" ) ) );
			// parse-levelN adds the numeric ranges that start at that level: level 1 the section,
			// level 3 the three subsection forms, level 5 the three third-level forms. Levels 0, 2
			// and 4 accept only word-led starts.
			fnNonTerminal( "parse-level1" ).AddProduction( CreateProduction( fnGetElement( "Section-range" ) ) );


			fnNonTerminal( "parse-level2-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level1-anchors" ) ) );
			fnNonTerminal( "parse-level2-anchors" ).AddProduction( CreateProduction( fnGetElement( "SubSectionWord-range" ) ) );

			fnNonTerminal( "parse-level2" ).AddProduction( CreateProduction( fnGetElement( "parse-level2-anchors" ) ) );


			fnNonTerminal( "parse-level3-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level2-anchors" ) ) );

			fnNonTerminal( "parse-level3" ).AddProduction( CreateProduction( fnGetElement( "parse-level3-anchors" ) ) );
			// Level 3 offers the bracketed subsection with an optional section prefix, with a
			// required prefix, and in plain form.
			fnNonTerminal( "parse-level3" ).AddProduction( CreateProduction( fnGetElement( "SubSectionParen-range" ) ) );
			fnNonTerminal( "parse-level3" ).AddProduction( CreateProduction( fnGetElement( "LeftParenForSub-range" ) ) );
			fnNonTerminal( "parse-level3" ).AddProduction( CreateProduction( fnGetElement( "SubSection-range" ) ) );


			fnNonTerminal( "parse-level4-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level3-anchors" ) ) );
			fnNonTerminal( "parse-level4" ).AddProduction( CreateProduction( fnGetElement( "parse-level4-anchors" ) ) );


			fnNonTerminal( "parse-level5-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level4-anchors" ) ) );
			fnNonTerminal( "parse-level5" ).AddProduction( CreateProduction( fnGetElement( "parse-level5-anchors" ) ) );
			// Level 5 offers the same three choices for the third level.
			fnNonTerminal( "parse-level5" ).AddProduction( CreateProduction( fnGetElement( "SubSubSectionParen-range" ) ) );
			fnNonTerminal( "parse-level5" ).AddProduction( CreateProduction( fnGetElement( "LeftParenForSubSub-range" ) ) );
			fnNonTerminal( "parse-level5" ).AddProduction( CreateProduction( fnGetElement( "SubSubSection-range" ) ) );

			// The dictionary holds the terminals, the word tables and every non-terminal,
			// including any that were created only by reference.
			return dictElements;
		}

		/// <summary>
		/// Writes the dotted text form that PointValuesFromStringData reads back. [12, 0, 4, 0, 7]
		/// gives '12.4.7', and [12, 1, v, 0, 7] gives '12.', then
		/// AlphabeticNumerals.ToLowerCaseString(v), then '.7'.
		/// </summary>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection coll = point.Values;
			int cValues = coll.Count;

			// An empty collection gives an empty string.
			if ( cValues > 0 )
			{
				// Section numbers are written in invariant culture, so no group separators or
				// native digits appear.
				sb.Append( coll[0].ToString( CultureInfo.InvariantCulture ) );
				// Values after the first come in flag/value pairs, so the count is tested against
				// 2 and 4. One or two values write only the section, three or four write two
				// segments, and five or more write three.
				if ( cValues > 2 )
				{
					sb.Append( "." );
					// The flag is 0 for digits, and any other value writes the letter form. The
					// grammar presets and PointValuesFromStringData both set this flag as 0 or 1.
					if ( coll[1] == 0 )
						sb.Append( coll[2].ToString( CultureInfo.InvariantCulture ) );
					else
						sb.Append( AlphabeticNumerals.ToLowerCaseString( coll[2] ) );
					// The third segment uses coll[3] as its flag and coll[4] as its value, in the
					// same way.
					if ( cValues > 4 )
					{
						sb.Append( "." );
						if ( coll[3] == 0 )
							sb.Append( coll[4].ToString( CultureInfo.InvariantCulture ) );
						else
							sb.Append( AlphabeticNumerals.ToLowerCaseString( coll[4] ) );
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// A number, then optionally '.' with digits or lowercase letters, and a third such segment
		/// only after a second. IgnorePatternWhitespace drops the spaces and line breaks inside the
		/// pattern, so the input itself may contain none. ExplicitCapture keeps only the named
		/// groups. Without IgnoreCase, uppercase letters fail to match.
		/// </summary>
		private static readonly Regex s_reDavidsonDataTypeReference = new Regex( @"^ (?'segment1'[0-9]+)
					(\.  ( (?'segment2number'[0-9]+)  |  (?'segment2letter'[a-z]+) )	
							(\.  ( (?'segment3number'[0-9]+)  |  (?'segment3letter'[a-z]+) )	  )?				
					)?
			$" , RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant );

		/// <summary>
		/// Inverse of PointToStringData. It returns 1, 3 or 5 values, with a 0/1 style flag before
		/// each lower segment. '7' gives [7], '7.3' gives [7, 0, 3], and '7.c.2' gives [7, 1,
		/// AlphabeticNumerals.ToInteger("c"), 0, 2].
		/// </summary>
		protected override int[] PointValuesFromStringData( StringSegment segData )
		{
			List<int> lstValues = new List<int>();
			Match match = s_reDavidsonDataTypeReference.Match( segData.ToString() );
			// Any mismatch, such as '7.C', '7..3' or a leading space, raises FormatException. The
			// message quotes segData.Owner rather than the segment text.
			if ( !match.Success )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format." , segData.Owner ) );

			// segment1 is mandatory in the pattern, so this test always holds once the match has
			// succeeded.
			if ( match.Groups["segment1"].Success )
				lstValues.Add( int.Parse( match.Groups["segment1"].Value , NumberStyles.None , CultureInfo.InvariantCulture ) );

			if ( match.Groups["segment2number"].Success )
			{
				// Flag 0 marks a numeric segment, matching the test in PointToStringData and the
				// arabic presets in the grammar.
				lstValues.Add( 0 );
				lstValues.Add( int.Parse( match.Groups["segment2number"].Value , NumberStyles.None , CultureInfo.InvariantCulture ) );
			}
			else if ( match.Groups["segment2letter"].Success )
			{
				// Flag 1 marks a letter segment, whose value comes from
				// AlphabeticNumerals.ToInteger.
				lstValues.Add( 1 );
				lstValues.Add( AlphabeticNumerals.ToInteger( match.Groups["segment2letter"].Value ) );
			}

			// The pattern allows a third segment only inside the second, so the list never holds 2
			// or 4 values.
			if ( match.Groups["segment3number"].Success )
			{
				lstValues.Add( 0 );
				lstValues.Add( int.Parse( match.Groups["segment3number"].Value , NumberStyles.None , CultureInfo.InvariantCulture ) );
			}
			else if ( match.Groups["segment3letter"].Success )
			{
				lstValues.Add( 1 );
				lstValues.Add( AlphabeticNumerals.ToInteger( match.Groups["segment3letter"].Value ) );
			}
			// The array order is section, flag, value, flag, value, the same layout StartHierarchy
			// and EndHierarchy name.
			return lstValues.ToArray();
		}
	}
}
