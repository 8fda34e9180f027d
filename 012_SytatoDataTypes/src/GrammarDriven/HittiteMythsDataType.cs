/*
 * Defines a reference data type with four numeric levels: a text number, an optional letter, a
 * section and a subsection. PointToStringData and PointValuesFromStringData convert between a
 * dotted storage string (for example "12.c.1.34", or "12.5.3" when no letter is given) and an int
 * array. GenerateGrammar builds a name-keyed set of grammar rules that parse reference text. Those
 * rules tag each matched number with a start-fieldN or end-fieldN name, and these names line up
 * with StartHierarchy and EndHierarchy in level order. Create constructs an instance and calls
 * Initialize before handing it out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using System.Text.RegularExpressions;
using Sytato.Utility.Numerals;

/*
HittiteMythsDataType
• Data Type Name: HittiteMythsDataType.
• Field1 - Text, e.g. 12.
• Field2 - Text lower-case letter code, e.g. c.
• Field3 - Section, e.g. 1.
• Field4 - Subsection, e.g. 34.
*/

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class HittiteMythsDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Rebuilds the dotted string from point.Values. Index 0 is always written, index 1 as a
		/// lower-case alphabetic numeral, and indices 2 and 3 as decimals, each joined by '.'. For
		/// Values [12, 0, 5, 3] the result is "12.5.3", which is the inverse of the number branch
		/// in PointValuesFromStringData.
		/// </summary>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			var bld = new StringBuilder();
			var values = point.Values;
			int nLength = values.Count;

			if( nLength > 0 )
			{
				bld.Append( values[0].ToString() );

				// A zero at index 1 means no letter, so neither a dot nor a letter is written.
				// Indices 2 and 3 are still appended, so [12, 0, 5] prints as "12.5".
				if( nLength > 1 && values[1] != 0 )
				{
					bld.Append( '.' );
					bld.Append( AlphabeticNumerals.ToLowerCaseString( values[1] ) );
				}

				// Index 3 is written only inside this block, so a subsection always has a section
				// position before it. A zero section is printed as "0" here, unlike a zero letter.
				if( nLength > 2 )
				{
					bld.Append( '.' );
					bld.Append( values[2].ToString() );

					if( nLength > 3 )
					{
						bld.Append( '.' );
						bld.Append( values[3].ToString() );
					}
				}
			}

			// An empty Values list yields an empty string.
			return bld.ToString();
		}
		/// <summary>
		/// Parses the dotted string back into up to four level values using
		/// s_reStringFormatFreference. The second part decides the layout. Letters fill index 1 and
		/// put section and subsection into indices 2 and 3. A number there leaves index 1 at 0,
		/// goes into index 2, and puts any following number into index 3. For "12.5.3" the array
		/// holds [12, 0, 5, 3] before the final step.
		/// </summary>
		protected override int[] PointValuesFromStringData( StringSegment segData )
		{
			// A new int array is zero-filled, so any level the input omits stays 0. Zero is also
			// the value PointToStringData reads as no letter.
			int[] values = new int[4];
			var reMatch = s_reStringFormatFreference.Match( segData.ToString() );
			// The pattern is anchored with ^ and $, so the whole segment must match. Any other
			// text, including an empty segment, raises FormatException naming segData.Owner.
			if( !reMatch.Success )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			var grp = reMatch.Groups["text"];
			if( grp.Success )
			{
				// The digit runs have no length limit in the pattern, so a number too large for
				// int makes int.Parse throw OverflowException instead of FormatException.
				values[0] = int.Parse( grp.Value );
				var grpSL = reMatch.Groups["subLetter"];
				var grpSN = reMatch.Groups["subNumber"];
				var grpS = reMatch.Groups["section"];
				var grpSS = reMatch.Groups["subsection"];

				if( grpSL.Success )
				{
					// A fourth part after the letter and section is the subsection. With
					// IgnoreCase the letter may be upper case and is passed to
					// AlphabeticNumerals as typed.
					values[1] = AlphabeticNumerals.ToInteger( grpSL.Value );
					if( grpS.Success )
						values[2] = int.Parse( grpS.Value );
					if( grpSS.Success )
						values[3] = int.Parse( grpSS.Value );
				}
				else if( grpSN.Success )
				{
					// In the number branch, index 1 is set to 0 so the number lands in index 2 and
					// a following one in index 3. The section group name is shared by both
					// alternatives of the pattern, so here it holds the third dotted part, not a
					// part after a letter.
					values[1] = 0;
					values[2] = int.Parse( grpSN.Value );
					if( grpS.Success )
						values[3] = int.Parse( grpS.Value );
				}
			}

			// The array goes through TrimEndWhere with a test for zero, the value that unset
			// levels hold, and the result is copied with ToArray.
			return values.TrimEndWhere( nValue => nValue == 0 ).ToArray();
		}
		private static readonly Regex s_reStringFormatFreference = new Regex( @"^(?'text'[0-9]+)(\.((?'subLetter'[a-z]+)(\.(?'section'[0-9]+)(\.(?'subsection'[0-9]+))?)?|(?'subNumber'[0-9]+)(\.(?'section'[0-9]+))?))?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace );
		public HittiteMythsDataType( string strName ) : base( strName ) { }
		/// <summary>
		/// Position i names the field for level i, in the order the grammar assigns them:
		/// start-field1 for the text number, start-field2 for the letter, start-field3 for the
		/// section and start-field4 for the subnumber.
		/// </summary>
		protected override string[] StartHierarchy { get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; } }
		protected override string[] EndHierarchy { get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; } }

		/// <summary>
		/// Initialize runs before the instance is returned, so callers always receive an
		/// initialized data type.
		/// </summary>
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			HittiteMythsDataType dt = new HittiteMythsDataType( strName );
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Builds every rule into dictElements, keyed by name, and returns it. The levels run from
		/// Title through TextNumber and TextLetter to Section or SectionWord and down to SubNumber.
		/// Each level X has X-range and X-asc for a starting point, X-ending and X-ending-asc for
		/// the point after a range dash, and an optional desc prefix that supplies the higher
		/// levels. It also has more-X for a following list item or range end. The detect and parse
		/// rules at the end choose which levels may open a reference.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// The first lookup of a name creates and registers an empty NonTerminal. Rules can
			// therefore be referenced before their productions are added, and productions added
			// later are visible wherever that same object was already used.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );
			// The 'as' cast yields null for any element that is not a NonTerminal. Every call
			// below passes a name that was first created through fnGetElement.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

			// These built-ins must be registered before any fnGetElement call names them.
			// Dictionary.Add throws on a key that a lookup has already filled with a placeholder
			// NonTerminal.
			dictElements.Add( "ws", Whitespace );
			dictElements.Add( "upper-roman", UpperRomanNumber );
			dictElements.Add( "lower-roman", LowerRomanNumber );
			dictElements.Add( "arabic", ArabicNumber );
			dictElements.Add( "upper-letter", UpperLetterNumber );
			dictElements.Add( "lower-letter", LowerLetterNumber );

			// long-arabic reads a comma-grouped number: one or two digits, a comma, then three
			// digits. For "12,345" the value is 12 * 1000 + 345 = 12345, list[1] being the comma.
			// Original is the three parts concatenated.
			dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).
				With( nonTerminal => nonTerminal.AddProduction( new Production<string, GrammarParsingResult>(
					list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) )
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = ( list[0].NumericValue * 1000 ) + list[2].NumericValue
						},
					new Terminal<string, GrammarParsingResult>(
						str => new GrammarParsingResult( str )
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = int.Parse( str )
						},
						str => Regex.IsMatch( str, @"[0-9]{1,2}" )
					),
					MatchString( ",", culture, parseType ),
					new Terminal<string, GrammarParsingResult>(
						str => new GrammarParsingResult( str )
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = int.Parse( str )
						},
						str => Regex.IsMatch( str, @"[0-9]{3}" )
					)
				) )
			));

			// Both tables come from the base helper ValuesFromTitleTable, one keyed on "title" and
			// one on "section". Title-default and SectionWord-default wrap them further down.
			dictElements.Add( "Title-table", ValuesFromTitleTable( culture, parseType, "Title-table", "title" ) );
			dictElements.Add( "section-table", ValuesFromTitleTable( culture, parseType, "section-table", "section" ) );

			//*****
			Production<string, GrammarParsingResult> pr;
			// dash := ws* DASH ws* ;
			// LIST_SEPERATOR := list-separator := ws* ';' ws | ws* ',' ws ;
			// RANGE_SEPERATOR := range-separator := dash ;
			// X-TextLetter := ws* | colon | period ;
			// X-Y := ws | colon | period ;
			// X-YWord := ws | ws* ',' ws ;
			// XWord-Y := ws* ;
			pr = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchRegex( "\\p{Pd}" ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			// Whitespace on either side of the dash is optional, so "3-5" and "3 - 5" both match.
			fnGetNonTerminal( "dash" ).AddProduction( pr );

			// regex( "\\p{Pd}" );	- Unicode "dash" characters .
			pr = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( ";", culture, parseType ),
				fnGetElement( "ws" ) );
			// Unlike the colon and period rules, the semicolon and comma rules require whitespace
			// after the mark. So "3;5" is not a list while "3; 5" is.
			fnGetNonTerminal( "semicolon-ws" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( ":", culture, parseType ),
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "colon" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( ".", culture, parseType ),
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "period" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( ",", culture, parseType ),
				fnGetElement( "ws" ) );
			fnGetNonTerminal( "comma-ws" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			// optional-ws lets a separator be empty, for example between a text number and its
			// letter.
			fnGetNonTerminal( "optional-ws" ).AddProduction( pr );

			//*******
			pr = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field4" ) ) );
			// Each start- or end- rule wraps one number and tags it with the field it fills:
			// TextNumber field1, TextLetter field2, Section field3, SubNumber field4. Start- rules
			// fill the start of a range and end- rules the end after a dash.
			fnGetNonTerminal( "end-SubNumber-default" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field4" ) ) );
			fnGetNonTerminal( "start-SubNumber-default" ).AddProduction( pr );

			pr = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			fnGetNonTerminal( "end-Section-default" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			fnGetNonTerminal( "start-Section-default" ).AddProduction( pr );

			pr = CreateProduction( fnGetElement( "section-table" ) );
			// The section word comes from the table unchanged; no field tag is applied here.
			fnGetNonTerminal( "SectionWord-default" ).AddProduction( pr );

			pr = CreateProduction( fnGetElement( "upper-letter" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
			// A letter may be either case. The two productions differ only in which letter element
			// they wrap.
			fnGetNonTerminal( "end-TextLetter-default" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
			fnGetNonTerminal( "end-TextLetter-default" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "upper-letter" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
			fnGetNonTerminal( "start-TextLetter-default" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
			fnGetNonTerminal( "start-TextLetter-default" ).AddProduction( pr );

			pr = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) );
			fnGetNonTerminal( "end-TextNumber-default" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) );
			fnGetNonTerminal( "start-TextNumber-default" ).AddProduction( pr );
			//*******

			//*******
			pr = CreateProduction( fnGetElement( "Title-table" ) );
			fnGetNonTerminal( "Title-default" ).AddProduction( pr );

			pr = CreateProduction( fnGetElement( "semicolon-ws" ) );
			// A list item follows ';' or ',' with whitespace, while a range uses the dash rule.
			fnGetNonTerminal( "list-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "comma-ws" ) );
			fnGetNonTerminal( "list-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "dash" ) );
			fnGetNonTerminal( "range-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "optional-ws" ) );
			// Separators between levels differ. X-TextLetter may be empty, a colon or a period.
			// X-Y needs whitespace, a colon or a period. X-YWord, which joins a number to a
			// following section word and a title to its text number, needs whitespace or a comma
			// with whitespace. XWord-Y, after a section word, may be empty.
			fnGetNonTerminal( "X-TextLetter-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "colon" ) );
			fnGetNonTerminal( "X-TextLetter-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "period" ) );
			fnGetNonTerminal( "X-TextLetter-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "ws" ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "colon" ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "period" ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "ws" ) );
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "comma-ws" ) );
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "optional-ws" ) );
			fnGetNonTerminal( "XWord-Y-separator" ).AddProduction( pr );

			//===========
			// Anchoring.
			//===========
			// Internal
			// Ending
			pr = CreateProduction( fnGetElement( "TextLetter-ending" ) );
			// Anchored forms restart a reference from a fixed point: internally from a
			// letter-level reference, externally from a title. anchored-range and anchored-ending
			// accept either. List items and range ends at the TextNumber, TextLetter, Section and
			// SubNumber levels can fall back to them.
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( pr );
			// Range
			pr = CreateProduction( fnGetElement( "TextLetter-range" ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( pr );

			//===========
			// External
			// Ending
			pr = CreateProduction( fnGetElement( "Title-ending" ) );
			fnGetNonTerminal( "external-anchored-ending" ).AddProduction( pr );
			// Range
			pr = CreateProduction( fnGetElement( "Title-range" ) );
			fnGetNonTerminal( "external-anchored-range" ).AddProduction( pr );

			//===========
			// Combined
			// Ending
			pr = CreateProduction( fnGetElement( "internal-anchored-ending" ) );
			fnGetNonTerminal( "anchored-ending" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "external-anchored-ending" ) );
			fnGetNonTerminal( "anchored-ending" ).AddProduction( pr );
			// Range
			pr = CreateProduction( fnGetElement( "internal-anchored-range" ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( pr );
			//===========

			pr = CreateProduction( fnGetElement( "anchored-range" ) );
			// A list item after a subnumber may be an anchored reference or another subnumber,
			// possibly with its own higher levels.
			fnGetNonTerminal( "next-SubNumber" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "SubNumber-range" ) );
			fnGetNonTerminal( "next-SubNumber" ).AddProduction( pr );

			// With NoParsing this list continuation is not added, so only single references and
			// ranges are described. The same check guards each more-X and more-X-ending list rule
			// below.
			if( parseType != ParseType.NoParsing )
			{
				pr = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-SubNumber" ).Transform( GrammarParsingResult.AsNext )
				);
				fnGetNonTerminal( "more-SubNumber-ending" ).AddProduction( pr );
			}

			pr = CreateProduction(
				fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "more-SubNumber-ending" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "more-SubNumber-ending" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "SubNumber-ending-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "SubNumber-ending-cont" )
			);
			fnGetNonTerminal( "SubNumber-default-ending-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "desc-from-Section-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "end-Section-default" ),
				fnGetElement( "X-Y-separator" )
			);
			// After a range dash, the end may restate higher levels: an optional section-level
			// prefix, then a section number and an X-Y separator before the end subnumber.
			fnGetNonTerminal( "desc-from-SubNumber-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "end-SubNumber-default" ),
				fnGetElement( "SubNumber-default-ending-cont" )
			);
			// An end subnumber may be followed only by a list item, never another dash, because
			// SubNumber-ending-cont offers only more-SubNumber-ending.
			fnGetNonTerminal( "SubNumber-ending-asc" ).AddProduction( pr );
			pr = CreateProduction( fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "SubNumber-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-SubNumber-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "SubNumber-ending-asc" )
			);
			fnGetNonTerminal( "SubNumber-ending" ).AddProduction( pr );

			if( parseType != ParseType.NoParsing )
			{
				pr = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-SubNumber" ).Transform( GrammarParsingResult.AsNext )
				);
				fnGetNonTerminal( "more-SubNumber" ).AddProduction( pr );
			}

			pr = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" )
			);
			// A dash goes on to either an anchored end or a SubNumber-ending. So "12.3.4-6" ends
			// at subnumber 6, while "12.3.4-12.4.6" also restates the text number and section.
			fnGetNonTerminal( "more-SubNumber" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "SubNumber-ending" )
			);
			fnGetNonTerminal( "more-SubNumber" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "more-SubNumber" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "SubNumber-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "SubNumber-cont" )
			);
			fnGetNonTerminal( "SubNumber-default-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "desc-from-Section" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "start-Section-default" ),
				fnGetElement( "X-Y-separator" )
			);
			// The start prefix for a subnumber supplies the section. It may be preceded by a text
			// number or a section-word prefix, each followed by its separator.
			fnGetNonTerminal( "desc-from-SubNumber" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "start-SubNumber-default" ),
				fnGetElement( "SubNumber-default-cont" )
			);
			fnGetNonTerminal( "SubNumber-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "anchored-range" )
			);
			fnGetNonTerminal( "next-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "Section-range" )
			);
			fnGetNonTerminal( "next-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-SubNumber" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "SubNumber-asc" ) );
			// Trace "12.3.4": desc-from-Section takes 12 as start-field1 and the period.
			// desc-from-SubNumber then takes 3 as start-field3 and the next period. Finally
			// SubNumber-asc takes 4 as start-field4, with its continuation left empty.
			fnGetNonTerminal( "SubNumber-range" ).AddProduction( pr );

			//******
			if( parseType != ParseType.NoParsing )
			{
				pr = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext )
				);
				// The Section level repeats the SubNumber pattern: an end section takes list items
				// only, through more-Section-ending.
				fnGetNonTerminal( "more-Section-ending" ).AddProduction( pr );
			}
			pr = CreateProduction(
				fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "more-Section-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "more-Section-ending" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "Section-ending-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "Section-ending-cont" )
			);
			fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "SubNumber-ending-asc" )
			);
			// An end section may go one level down. For example, the end "4.6" of a range sets
			// end-field3 to 4 and end-field4 to 6.
			fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "end-TextNumber-default" ),
				fnGetElement( "X-Y-separator" )
			);
			// There are three ways to supply higher levels before an end section. 'Once' is a text
			// number alone, 'some' is a section word alone, and 'all' is a text number, a section
			// word and their separators. Each is paired with a different Section-ending production
			// below.
			fnGetNonTerminal( "desc-once-from-Section-ending" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "XWord-Y-separator" )
			);
			fnGetNonTerminal( "desc-some-from-Section-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-SectionWord-ending" ),
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "XWord-Y-separator" )
			);
			fnGetNonTerminal( "desc-all-from-Section-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-SectionWord-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "XWord-Y-separator" )
			);
			fnGetNonTerminal( "desc-from-Section-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "end-TextNumber-default" ),
				fnGetElement( "X-Y-separator" )
			);
			// desc-from-Section-ending, used by the subnumber end, accepts either the word-based
			// or the number-based prefix.
			fnGetNonTerminal( "desc-from-Section-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "end-Section-default" ),
				fnGetElement( "Section-default-ending-cont" )
			);
			fnGetNonTerminal( "Section-ending-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "anchored-ending" )
			);
			fnGetNonTerminal( "Section-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-once-from-Section-ending" ),
				fnGetElement( "Section-ending-asc" )
			);
			fnGetNonTerminal( "Section-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-some-from-Section-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "end-Section-default" ),
				fnGetElement( "more-Section-ending" ).AsOptional( GrammarParsingResult.Empty )
			);
			// With a section word but no text number, the end section goes no deeper and may only
			// be followed by a list item. The 'once' and 'all' forms use Section-ending-asc and
			// can descend to a subnumber.
			fnGetNonTerminal( "Section-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-all-from-Section-ending" ),
				fnGetElement( "Section-ending-asc" )
			);
			fnGetNonTerminal( "Section-ending" ).AddProduction( pr );

			if( parseType != ParseType.NoParsing )
			{
				pr = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext )
				);
				fnGetNonTerminal( "more-Section" ).AddProduction( pr );
			}
			pr = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" )
			);
			fnGetNonTerminal( "more-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "Section-ending" )
			);
			fnGetNonTerminal( "more-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "SectionWord-ending" )
			);
			// A section range may also end on a word-based reference through SectionWord-ending.
			fnGetNonTerminal( "more-Section" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "more-Section" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "Section-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "Section-cont" )
			);
			fnGetNonTerminal( "Section-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "SubNumber-asc" )
			);
			// After a start section, X-Y followed by SubNumber-asc descends to a subnumber.
			// Otherwise Section-cont allows an optional list item or dash.
			fnGetNonTerminal( "Section-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "start-TextNumber-default" ),
				fnGetElement( "X-Y-separator" )
			);
			fnGetNonTerminal( "desc-once-from-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "XWord-Y-separator" )
			);
			fnGetNonTerminal( "desc-some-from-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-SectionWord" ),
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "XWord-Y-separator" )
			);
			fnGetNonTerminal( "desc-all-from-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-SectionWord" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "XWord-Y-separator" )
			);
			fnGetNonTerminal( "desc-from-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "start-TextNumber-default" ),
				fnGetElement( "X-Y-separator" )
			);
			fnGetNonTerminal( "desc-from-Section" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "start-Section-default" ),
				fnGetElement( "Section-default-cont" ) );
			fnGetNonTerminal( "Section-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-once-from-Section" ),
				fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "Section-range" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-some-from-Section" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "start-Section-default" ),
				fnGetElement( "more-Section" ).AsOptional( GrammarParsingResult.Empty ) );
			// The section-word form without a text number ends right after the section number and
			// its optional more-Section, so it cannot descend to a subnumber. The 'once' and 'all'
			// forms go through Section-asc and can.
			fnGetNonTerminal( "Section-range" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-all-from-Section" ),
				fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "Section-range" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "XWord-Y-separator" ),
				fnGetElement( "Section-ending-asc" )
			);
			// A section word is always followed by a section number, because
			// SectionWord-default-ending-cont and SectionWord-default-cont continue only into the
			// Section rules.
			fnGetNonTerminal( "SectionWord-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "end-TextNumber-default" ),
				fnGetElement( "X-YWord-separator" )
			);
			fnGetNonTerminal( "desc-from-SectionWord-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "SectionWord-default-ending-cont" )
			);
			fnGetNonTerminal( "SectionWord-ending-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "anchored-ending" )
			);
			fnGetNonTerminal( "SectionWord-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-SectionWord-ending" ),
				fnGetElement( "SectionWord-ending-asc" )
			);
			fnGetNonTerminal( "SectionWord-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "XWord-Y-separator" ),
				fnGetElement( "Section-asc" )
			);
			fnGetNonTerminal( "SectionWord-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "start-TextNumber-default" ),
				fnGetElement( "X-YWord-separator" )
			);
			fnGetNonTerminal( "desc-from-SectionWord" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "SectionWord-default-cont" )
			);
			fnGetNonTerminal( "SectionWord-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-SectionWord" ),
				fnGetElement( "SectionWord-asc" )
			);
			// desc-from-SectionWord is not optional here. The shape is therefore: text number,
			// X-YWord separator, section word, optional whitespace, section number, then whatever
			// Section-asc allows.
			fnGetNonTerminal( "SectionWord-range" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "anchored-range" )
			);
			// next-TextLetter offers only anchored-range, which itself includes TextLetter-range
			// through internal-anchored-range.
			fnGetNonTerminal( "next-TextLetter" ).AddProduction( pr );
			if( parseType != ParseType.NoParsing )
			{
				pr = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-TextLetter" ).Transform( GrammarParsingResult.AsNext )
				);
				fnGetNonTerminal( "more-TextLetter-ending" ).AddProduction( pr );
			}
			pr = CreateProduction(
				fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "more-TextLetter-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "more-TextLetter-ending" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "TextLetter-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextLetter-ending-cont" )
			);
			fnGetNonTerminal( "TextLetter-default-ending-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "Section-ending-asc" )
			);
			// An end letter can descend to a section number or to a section word, just as a start
			// letter can.
			fnGetNonTerminal( "TextLetter-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "SectionWord-ending-asc" )
			);
			fnGetNonTerminal( "TextLetter-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "end-TextNumber-default" ),
				fnGetElement( "X-TextLetter-separator" )
			);
			// The prefix before an end letter is a text number and an X-TextLetter separator, so
			// both "12.a-c" and "12.a-12.c" have an end letter.
			fnGetNonTerminal( "desc-from-TextLetter-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "end-TextLetter-default" ),
				fnGetElement( "TextLetter-default-ending-cont" ) );
			fnGetNonTerminal( "TextLetter-ending-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-TextLetter-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "TextLetter-ending-asc" ) );
			fnGetNonTerminal( "TextLetter-ending" ).AddProduction( pr );

			if( parseType != ParseType.NoParsing )
			{
				pr = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-TextLetter" ).Transform( GrammarParsingResult.AsNext )
				);
				fnGetNonTerminal( "more-TextLetter" ).AddProduction( pr );
			}
			pr = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" )
			);
			// more-TextLetter has no dash-plus-TextLetter-ending production of its own. The end
			// letter is reached through anchored-ending, whose internal branch is
			// TextLetter-ending.
			fnGetNonTerminal( "more-TextLetter" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "more-TextLetter" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "TextLetter-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextLetter-cont" )
			);
			fnGetNonTerminal( "TextLetter-default-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "Section-asc" )
			);
			fnGetNonTerminal( "TextLetter-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "SectionWord-asc" )
			);
			fnGetNonTerminal( "TextLetter-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "start-TextNumber-default" ),
				fnGetElement( "X-TextLetter-separator" )
			);
			fnGetNonTerminal( "desc-from-TextLetter" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "start-TextLetter-default" ),
				fnGetElement( "TextLetter-default-cont" )
			);
			fnGetNonTerminal( "TextLetter-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "desc-from-TextLetter" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "TextLetter-asc" )
			);
			// Trace "12.c.3": desc-from-TextLetter takes 12 as start-field1 and the period, and
			// start-TextLetter takes c as start-field2. TextLetter-default-cont then uses the
			// second period as X-Y before Section-asc takes 3 as start-field3.
			fnGetNonTerminal( "TextLetter-range" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "anchored-range" )
			);
			// After a list separator, either a new text-number reference or an anchored one may
			// follow.
			fnGetNonTerminal( "next-TextNumber" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextNumber-range" )
			);
			fnGetNonTerminal( "next-TextNumber" ).AddProduction( pr );
			if( parseType != ParseType.NoParsing )
			{
				pr = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-TextNumber" ).Transform( GrammarParsingResult.AsNext )
				);
				fnGetNonTerminal( "more-TextNumber-ending" ).AddProduction( pr );
			}
			pr = CreateProduction(
				fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "more-TextNumber-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "more-TextNumber-ending" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "TextNumber-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextNumber-ending-cont" )
			);
			fnGetNonTerminal( "TextNumber-default-ending-cont" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "Section-ending-asc" )
			);
			fnGetNonTerminal( "TextNumber-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "SectionWord-ending-asc" )
			);
			fnGetNonTerminal( "TextNumber-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-TextLetter-separator" ),
				fnGetElement( "TextLetter-ending-asc" )
			);
			// An end text number may descend through any of the three lower paths (section,
			// section word or letter), each with its own separator.
			fnGetNonTerminal( "TextNumber-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "end-TextNumber-default" ),
				fnGetElement( "TextNumber-default-ending-cont" )
			);
			fnGetNonTerminal( "TextNumber-ending-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextNumber-ending-asc" )
			);
			// TextNumber-ending takes no prefix. A title above it is reachable only through an
			// anchored end.
			fnGetNonTerminal( "TextNumber-ending" ).AddProduction( pr );
			if( parseType != ParseType.NoParsing )
			{
				pr = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-TextNumber" ).Transform( GrammarParsingResult.AsNext )
				);
				fnGetNonTerminal( "more-TextNumber" ).AddProduction( pr );
			}
			pr = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" )
			);
			fnGetNonTerminal( "more-TextNumber" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "TextNumber-ending" )
			);
			// A text-number dash may end at another text-number reference, as in "12-14.2", where
			// the end descends through TextNumber-default-ending-cont.
			fnGetNonTerminal( "more-TextNumber" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "more-TextNumber" ).AsOptional( GrammarParsingResult.Empty )
			);
			fnGetNonTerminal( "TextNumber-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextNumber-cont" )
			);
			fnGetNonTerminal( "TextNumber-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "TextNumber-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "SectionWord-asc" ) );
			fnGetNonTerminal( "TextNumber-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-TextLetter-separator" ),
				fnGetElement( "TextLetter-asc" ) );
			// After the start text number, the reference can go down to a section, a section word
			// or a letter. It can also stop there and take an optional list item or dash.
			fnGetNonTerminal( "TextNumber-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "start-TextNumber-default" ),
				fnGetElement( "TextNumber-default-cont" ) );
			fnGetNonTerminal( "TextNumber-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextNumber-asc" ) );
			// TextNumber-range has no prefix, since the text number is the top numeric level.
			fnGetNonTerminal( "TextNumber-range" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "TextNumber-ending-asc" ) );
			// A title is always followed by an X-YWord separator and a text-number reference.
			// There is no title-only rule and no list or dash continuation at the title level.
			fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "Title-default" ),
				fnGetElement( "Title-default-ending-cont" ) );
			fnGetNonTerminal( "Title-ending-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "Title-ending-asc" ) );
			fnGetNonTerminal( "Title-ending" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "TextNumber-asc" ) );
			fnGetNonTerminal( "Title-default-cont" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "Title-default" ),
				fnGetElement( "Title-default-cont" ) );
			fnGetNonTerminal( "Title-asc" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "Title-asc" ) );
			fnGetNonTerminal( "Title-range" ).AddProduction( pr );
			
			//*******

			//*******
			// Detect-related.
			pr = CreateProduction( parseType, 80, 80, null,
				fnGetElement( "TextNumber-range" )
			);
			if( pr != null )
				fnGetNonTerminal( "detect" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "external-anchored-range" )
			);
			fnGetNonTerminal( "detect" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "detect" )
			);
			// No rule in this grammar refers to detect, parse-none, parse-data-type or any
			// parse-level rule. parse-none uses detect, and parse-data-type accepts a
			// title-anchored or a bare text-number reference.
			fnGetNonTerminal( "parse-none" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "external-anchored-range" )
			);
			fnGetNonTerminal( "parse-data-type" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextNumber-range" )
			);
			fnGetNonTerminal( "parse-data-type" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "external-anchored-range" )
			);
			// The anchors accumulate by level: level0 allows title anchors, level1 adds
			// letter-anchored ranges, and levels 2 to 4 inherit those. The non-anchored extras do
			// not accumulate. TextNumber-range appears only at level1, Section-range and
			// SectionWord-range only at level3, SubNumber-range only at level4, and level2 has
			// anchors alone.
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "parse-level0-anchors" )
			);
			fnGetNonTerminal( "parse-level0" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "parse-level0-anchors" )
			);
			fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextLetter-range" )
			);
			fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "parse-level1-anchors" )
			);
			fnGetNonTerminal( "parse-level1" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "TextNumber-range" )
			);
			fnGetNonTerminal( "parse-level1" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "parse-level1-anchors" )
			);
			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "parse-level2-anchors" )
			);
			fnGetNonTerminal( "parse-level2" ).AddProduction( pr );

			pr = CreateProduction(
				fnGetElement( "parse-level2-anchors" )
			);
			fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "parse-level3-anchors" )
			);
			fnGetNonTerminal( "parse-level3" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "Section-range" )
			);
			fnGetNonTerminal( "parse-level3" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "SectionWord-range" )
			);
			fnGetNonTerminal( "parse-level3" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "parse-level3-anchors" )
			);
			fnGetNonTerminal( "parse-level4-anchors" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "parse-level4-anchors" )
			);
			fnGetNonTerminal( "parse-level4" ).AddProduction( pr );
			pr = CreateProduction(
				fnGetElement( "SubNumber-range" )
			);
			// SubNumber-range lets a level4 reference open at a subnumber, with its own optional
			// higher-level prefix as in the "12.3.4" trace.
			fnGetNonTerminal( "parse-level4" ).AddProduction( pr );
			//*******

			return dictElements;
		}
	}
}
