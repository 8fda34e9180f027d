/*
 * Defines a grammar-driven data type for PdRK references. It converts reference points to and from
 * a compact string form such as "12.3", "12.b" or "s.5". It also builds, per culture and
 * ParseType, a grammar of named productions. PointValuesFromStringData and PointToStringData are
 * the two directions of the compact form, and both use a leading style code (0, 1 or 2).
 * DeterminePointRenderCase uses that same code to pick a localized string key. GenerateGrammar
 * nests levels from Title down through Supplement and Piska to SupplementalSection and Section,
 * writing numbers into the start-field1..3 and end-field1..3 names listed by StartHierarchy and
 * EndHierarchy.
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

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type that handles PdRK references.
	/// </summary>
	public sealed class PdRKDataType :
		GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// The pattern accepts a first segment of digits or lowercase letters, then optionally a
		/// dot and a second segment of digits or letters, then optionally a dot and a digit-only
		/// third segment. The anchors force the whole string to match. ExplicitCapture keeps only
		/// the named groups, which PointValuesFromStringData reads by name. No IgnoreCase is set,
		/// so uppercase letters fail. Examples: "12", "12.3", "12.b.4" and "s.5" match; "12.",
		/// "12.3.c" and "S.5" do not.
		/// </summary>
		private static readonly Regex s_rePdRKDataTypeReference = new Regex(
			@"^((?'segment1number'[0-9]+)|(?'segment1letter'[a-z]+))(\.((?'segment2number'[0-9]+)|(?'segment2letter'[a-z]+))(\.(?'segment3'[0-9]+))?)?$",
			RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant
		);

		/// <summary>
		/// Determines the string case key to use in retrieving localized strings for a point.
		/// </summary>
		protected override string DeterminePointRenderCase( NumericHierarchyReferencePoint point )
		{
			NumericHierarchyReferencePointValueCollection values = point.Values;
			// Style code 1, the number-dot-number form, gets the base key with "one1" appended so
			// it can have its own localized strings. Codes 0 and 2 use the base key unchanged.
			// values[0] is read without a count check, so the point must carry at least one value.
			if( values[ 0 ] == 1 ) { return base.DeterminePointRenderCase(point) + "one1"; }
			return base.DeterminePointRenderCase(point);
		}

		/// <summary>
		/// Converts a point to its string data.
		/// </summary>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int iValueCount = values.Count;
			// Points with fewer than two values render as an empty string; for example, [2] from
			// parsing "s" alone gives "".
			if( iValueCount > 1 )
			{
				// values[0] is the style code set by PointValuesFromStringData: 0 for a number
				// followed by letters or by nothing, 1 for number-dot-number, and 2 for a
				// letter-led first segment.
				int iStyle = values[ 0 ];
				// Style 2 is written with a literal "s." prefix. Parsing does not store the first
				// segment's letters, so a letter-led reference always renders back with "s.".
				if( iStyle == 2 ) { sb.Append( "s." ); }
				// InvariantCulture keeps the digits ASCII whatever the current culture is.
				sb.Append( values[ 1 ].ToString( CultureInfo.InvariantCulture ) );
				if( iValueCount > 2 )
				{
					// Style 0 turns the third value back into lowercase letters through
					// AlphabeticNumerals, the counterpart of ToInteger used in parsing; the other
					// styles write it as digits. Traces: [1,12,3] gives "12" then ".3", so "12.3";
					// [2,5,7] gives "s." then "5" then ".7", so "s.5.7".
					if( iStyle == 0 ) { sb.Append( '.' + AlphabeticNumerals.ToLowerCaseString( values[ 2 ] ) ); }
					else { sb.Append( '.' + values[ 2 ].ToString( CultureInfo.InvariantCulture ) ); }
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets the point values from the specified segment.
		/// </summary>
		protected override int[] PointValuesFromStringData( StringSegment segData )
		{
			// Values are appended in a fixed order: style code, the first segment's number (only
			// when it is numeric), the second segment, and the third segment.
			List<int> values = new List<int>();
			Match m = s_rePdRKDataTypeReference.Match( segData.ToString() );
			// Any text the regex rejects throws FormatException, and the message quotes
			// segData.Owner.
			if( !m.Success ) { throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) ); }
			if( m.Groups[ "segment1number" ].Success )
			{
				// The style code is 1 only when both the first and second segments are numeric; a
				// numeric first segment followed by letters or by nothing gives 0. So "12" gives
				// [0,12] and "12.3" gives [1,12,3].
				if( m.Groups[ "segment2number" ].Success ) { values.Add( 1 ); }
				else { values.Add( 0 ); }
				// NumberStyles.None accepts only plain digits, which the regex already ensures. A
				// digit string larger than Int32.MaxValue makes int.Parse throw OverflowException.
				values.Add( int.Parse( m.Groups[ "segment1number" ].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			}
			else if( m.Groups[ "segment1letter" ].Success ) { values.Add( 2 ); }
			// The second segment becomes the next value whatever the style; letters go through
			// AlphabeticNumerals.ToInteger.
			if( m.Groups[ "segment2number" ].Success ) { values.Add( int.Parse( m.Groups[ "segment2number" ].Value, NumberStyles.None, CultureInfo.InvariantCulture ) ); }
			else if( m.Groups[ "segment2letter" ].Success ) { values.Add( AlphabeticNumerals.ToInteger( m.Groups[ "segment2letter" ].Value ) ); }
			// The digit-only third segment is appended last, so at most four values come out; for
			// example, "12.b.4" gives [0, 12, value of b, 4].
			if( m.Groups[ "segment3" ].Success ) { values.Add( int.Parse( m.Groups[ "segment3" ].Value, NumberStyles.None, CultureInfo.InvariantCulture ) ); }
			return values.ToArray();
		}

		/// <summary>
		/// Initializes a new instance of the PdRKDataType class.
		/// </summary>
		public PdRKDataType( string strName )
			: base( strName )
		{ }

		/// <summary>
		/// Gets the fields defined in a start point.
		/// </summary>
		protected override string[] StartHierarchy { get { return new[] { "start-field1", "start-field2", "start-field3" }; } }

		/// <summary>
		/// Gets the fields defined in an end point.
		/// </summary>
		protected override string[] EndHierarchy { get { return new[] { "end-field1", "end-field2", "end-field3" }; } }

		/// <summary>
		/// Creates a new instance of a data type.
		/// </summary>
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			PdRKDataType dt = new PdRKDataType( strName );
			// Initialize runs right after construction, so callers of Create receive an instance
			// that has already gone through it; constructing with new alone skips this step.
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Generate the grammar.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
		{
			// Every named element for this culture and parse type goes into this dictionary, which
			// is the method's result. The keys are the names productions use to refer to each
			// other.
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// fnGetElement looks up a name and, if it is absent, creates and stores an empty
			// NonTerminal under it. This lets a rule refer to a name whose productions are added
			// further down, for example the word endings used by the anchor rules. Every use of a
			// name gets the same object.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = delegate( string str )
			{ return dictElements.GetOrAddValue( str, delegate() { return new NonTerminal<string, GrammarParsingResult>( str ); } ); };
			// The as cast returns null for any entry that is not a NonTerminal, such as the
			// aliases and word tables, so productions are added only to names that fnGetElement
			// creates here.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = delegate( string str ) { return fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>; };

			// define some general sequences of characters
			dictElements.Add( "ws", Whitespace ); // define as alias for base
			dictElements.Add( "upper-roman", UpperRomanNumber ); // define as alias for base
			dictElements.Add( "lower-roman", LowerRomanNumber ); // define as alias for base
			dictElements.Add( "arabic", ArabicNumber ); // define as alias for base
			dictElements.Add( "upper-letter", UpperLetterNumber ); // define as alias for base
			dictElements.Add( "lower-letter", LowerLetterNumber ); // define as alias for base
			// special case for long arabic numbers like 4,000
			dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal =>
			{
				// The value is first part times 1000 plus the third part; the comma result at
				// list[1] is not used. "4,000" gives 4*1000+0 = 4000, and "12,345" gives
				// 12*1000+345 = 12345. Original is rebuilt by concatenating each part's Original.
				nonTerminal.AddProduction( new Production<string, GrammarParsingResult>( list =>
					new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) ) { NumberStyle = NumberStyle.Arabic, NumericValue = list[ 0 ].NumericValue * 1000 + list[ 2 ].NumericValue },
					new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{1,2}" ) ),
					MatchString( ",", culture, parseType ),
					new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{3}" ) )
				) );
			} ) );
			// Each word table comes from ValuesFromTitleTable with a table name and a key.
			// SupplementalSectionWord-table uses the same "section" key as SectionWord-table.
			dictElements.Add( "Title-table", ValuesFromTitleTable( culture, parseType, "Title-table", "title" ) );
			dictElements.Add( "PiskaWord-table", ValuesFromTitleTable( culture, parseType, "PiskaWord-table", "piska" ) );
			dictElements.Add( "SectionWord-table", ValuesFromTitleTable( culture, parseType, "SectionWord-table", "section" ) );
			dictElements.Add( "SupplementWord-table", ValuesFromTitleTable( culture, parseType, "SupplementWord-table", "supplement" ) );
			dictElements.Add( "SupplementalSectionWord-table", ValuesFromTitleTable( culture, parseType, "SupplementalSectionWord-table", "section" ) );
			// separators, optionally surrounded by whitespace
			Production<string, GrammarParsingResult> p;
			// dash matches any Unicode dash-punctuation character (\p{Pd}), such as a hyphen-minus
			// or an en dash, with optional whitespace on both sides.
			p = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchRegex( @"\p{Pd}" ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "dash" ).AddProduction( p );
			// period allows whitespace on either side, so "12 . 3" separates in the same way as
			// "12.3".
			p = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ".", culture, parseType ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "period" ).AddProduction( p );
			// colon-ws requires whitespace after the colon, while colon leaves it optional. The
			// word-led separator uses colon-ws; the number-to-number separator uses colon.
			p = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ":", culture, parseType ), fnGetElement( "ws" ) );
			fnGetNonTerminal( "colon-ws" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ":", culture, parseType ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "colon" ).AddProduction( p );
			// semicolon-ws and comma-ws both require trailing whitespace, so "1, 2" splits through
			// these rules but "1,2" does not.
			p = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ";", culture, parseType ), fnGetElement( "ws" ) );
			fnGetNonTerminal( "semicolon-ws" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ",", culture, parseType ), fnGetElement( "ws" ) );
			fnGetNonTerminal( "comma-ws" ).AddProduction( p );

			// then, define the levels
			// SupplementalSection
			// end-field3
			p = CreateProduction
			(
				parseType,
				null, null, aFieldAssignments: new[] { new KeyValuePair<string, int>( "end-field1", 2 ) },
				elements: fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) )
			);
			// The end SupplementalSection number goes into end-field3, with end-field1 fixed at 2,
			// the same style code PointValuesFromStringData gives letter-led strings. This
			// CreateProduction overload takes the parse type and can return null, so the
			// production is added only when one comes back.
			if( p != null ) { fnGetNonTerminal( "end-SupplementalSection-default" ).AddProduction( p ); }
			// start-field3
			p = CreateProduction
			(
				parseType,
				null, null, aFieldAssignments: new[] { new KeyValuePair<string, int>( "start-field1", 2 ) },
				elements: fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) )
			);
			// This is the start-point twin of the rule above, writing start-field3 and setting
			// start-field1 to 2.
			if( p != null ) { fnGetNonTerminal( "start-SupplementalSection-default" ).AddProduction( p ); }
			// SupplementalSectionWord
			p = CreateProduction( fnGetElement( "SupplementalSectionWord-table" ) );
			// Each word-level default defers to its table entry; the other word levels below
			// follow the same shape.
			fnGetNonTerminal( "SupplementalSectionWord-default" ).AddProduction( p );
			// Supplement
			// end-field2
			p = CreateProduction
			(
				parseType,
				null, null, aFieldAssignments: new[] { new KeyValuePair<string, int>( "end-field1", 2 ) },
				elements: fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) )
			);
			// A Supplement number goes into field2, again with field1 set to 2. Together with a
			// SupplementalSection number in field3 this gives [2, supplement, supplemental
			// section], the same layout "s.5.7" parses to: [2,5,7].
			if( p != null ) { fnGetNonTerminal( "end-Supplement-default" ).AddProduction( p ); }
			// start-field2
			p = CreateProduction
			(
				parseType,
				null, null, aFieldAssignments: new[] { new KeyValuePair<string, int>( "start-field1", 2 ) },
				elements: fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) )
			);
			if( p != null ) { fnGetNonTerminal( "start-Supplement-default" ).AddProduction( p ); }
			// SupplementWord
			p = CreateProduction( fnGetElement( "SupplementWord-table" ) );
			fnGetNonTerminal( "SupplementWord-default" ).AddProduction( p );
			// Section
			// end-field3
			p = CreateProduction
			(
				parseType,
				null, null, aFieldAssignments: new[] { new KeyValuePair<string, int>( "end-field1", 1 ) },
				elements: fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) )
			);
			// An arabic Section number goes into field3 with field1 set to 1, the
			// number-dot-number style code. For example, Piska 12 followed by Section 3 fills
			// [1,12,3], as "12.3" does in PointValuesFromStringData.
			if( p != null ) { fnGetNonTerminal( "end-Section-default" ).AddProduction( p ); }
			p = CreateProduction( fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			// A lowercase-letter Section also fills field3, but this rule assigns no field1 value,
			// and it uses the overload without a parse type, so no null check is made.
			fnGetNonTerminal( "end-Section-default" ).AddProduction( p );
			// start-field3
			p = CreateProduction
			(
				parseType,
				null, null, aFieldAssignments: new[] { new KeyValuePair<string, int>( "start-field1", 1 ) },
				elements: fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) )
			);
			if( p != null ) { fnGetNonTerminal( "start-Section-default" ).AddProduction( p ); }
			p = CreateProduction( fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			fnGetNonTerminal( "start-Section-default" ).AddProduction( p );
			// SecWord
			p = CreateProduction( fnGetElement( "SectionWord-table" ) );
			fnGetNonTerminal( "SectionWord-default" ).AddProduction( p );
			// Piska
			// end-field2
			p = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
			// A Piska number fills only field2; no field1 assignment is made and no parse type is
			// passed.
			fnGetNonTerminal( "end-Piska-default" ).AddProduction( p );
			// start-field2
			p = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
			fnGetNonTerminal( "start-Piska-default" ).AddProduction( p );
			// PisWord
			p = CreateProduction( fnGetElement( "PiskaWord-table" ) );
			fnGetNonTerminal( "PiskaWord-default" ).AddProduction( p );
			// Title
			p = CreateProduction( fnGetElement( "Title-table" ) );
			fnGetNonTerminal( "Title-default" ).AddProduction( p );
			// define punctuation
			// the 2 alternate separator
			p = CreateProduction( fnGetElement( "semicolon-ws" ) );
			// A list separator is either "; " or ", ", and both need trailing whitespace.
			fnGetNonTerminal( "list-separator" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "comma-ws" ) );
			fnGetNonTerminal( "list-separator" ).AddProduction( p );
			// X-Y-range-sep
			p = CreateProduction( fnGetElement( "dash" ) );
			// Only a dash, with optional surrounding whitespace, separates the start and end of a
			// range.
			fnGetNonTerminal( "range-separator" ).AddProduction( p );
			// X-Y-sep
			// the separator between fields: " " or ":" or "."
			p = CreateProduction( fnGetElement( "ws" ) );
			// Two numeric levels may be joined by whitespace, a colon or a period, so "12 3",
			// "12:3" and "12.3" take the same path.
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "colon" ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "period" ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( p );
			// XWord-Y-sep
			p = CreateProduction( fnGetElement( "ws" ) );
			// After a level word, the numbers follow whitespace or a colon that has whitespace
			// after it.
			fnGetNonTerminal( "XWord-Y-separator" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "colon-ws" ) );
			fnGetNonTerminal( "XWord-Y-separator" ).AddProduction( p );
			// X-YWord-sep
			p = CreateProduction( fnGetElement( "ws" ) );
			// Before a level word, the preceding number is followed by whitespace or a comma with
			// trailing whitespace.
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "comma-ws" ) );
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( p );
			// internal anchors
			p = CreateProduction( fnGetElement( "SupplementalSectionWord-ending" ) );
			// Internal anchors are the word-led forms below Title. They are the alternatives used
			// where a list item or a range end starts again with a level word.
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementWord-ending" ) );
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SectionWord-ending" ) );
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "PiskaWord-ending" ) );
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementalSectionWord-range" ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementWord-range" ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SectionWord-range" ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "PiskaWord-range" ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( p );
			// external anchors
			p = CreateProduction( fnGetElement( "Title-ending" ) );
			// External anchors are the Title-led forms.
			fnGetNonTerminal( "external-anchored-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Title-range" ) );
			fnGetNonTerminal( "external-anchored-range" ).AddProduction( p );
			// all anchors
			p = CreateProduction( fnGetElement( "internal-anchored-ending" ) );
			// anchored-ending and anchored-range accept either kind of anchor.
			fnGetNonTerminal( "anchored-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "external-anchored-ending" ) );
			fnGetNonTerminal( "anchored-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "internal-anchored-range" ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( p );
			// other sub-strings
			// SupplementalSection nexts
			p = CreateProduction( fnGetElement( "anchored-range" ) );
			// Each level X is built from the same parts. next-X is what may follow a list
			// separator: an anchored range or another X range. more-X and more-X-ending are either
			// a list continuation or a dash plus an ending. X-asc is the start number followed by
			// an optional continuation or a step down to a lower level. desc-from-X optionally
			// puts a higher level's number in front, and X-range is the full start form.
			fnGetNonTerminal( "next-SupplementalSection" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementalSection-range" ) );
			fnGetNonTerminal( "next-SupplementalSection" ).AddProduction( p );
			// List continuations exist only when parseType is not None. Under None, the
			// more-…-ending rules keep only the optional "undefined" alternative, and more-… keeps
			// only the dash forms.
			if( parseType != ParseType.None )
			{
				// The item after the list separator is wrapped with GrammarParsingResult.AsNext.
				p = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-SupplementalSection" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-SupplementalSection-ending" ).AddProduction( p );
			}
			p = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-SupplementalSection-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "more-SupplementalSection-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			// The continuation after an end point is optional, so an end point may stand alone.
			fnGetNonTerminal( "SupplementalSection-ending-cont" ).AddProduction( p );
			// SupplementalSection defaulted endings
			p = CreateProduction( fnGetElement( "SupplementalSection-ending-cont" ) );
			fnGetNonTerminal( "SupplementalSection-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "end-Supplement-default" ), fnGetElement( "X-Y-separator" ) );
			// An end Supplement number plus a number separator may come before the end
			// SupplementalSection number, so a range end can restate the higher level. Under these
			// rules "5.2-6.4" gives start fields 2,5,2 and end fields 2,6,4.
			fnGetNonTerminal( "desc-from-SupplementalSection-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "end-SupplementalSection-default" ), fnGetElement( "SupplementalSection-default-ending-cont" ) );
			fnGetNonTerminal( "SupplementalSection-ending-asc" ).AddProduction( p );
			// SupplementalSection endings
			p = CreateProduction( fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "SupplementalSection-ending" ).AddProduction( p );
			// A SupplementalSection ending is either a word- or Title-led ending, or the optional
			// higher-level prefix followed by the end number and its continuation.
			p = CreateProduction( fnGetElement( "desc-from-SupplementalSection-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SupplementalSection-ending-asc" ) );
			fnGetNonTerminal( "SupplementalSection-ending" ).AddProduction( p );
			// SupplementalSection nexts
			if( parseType != ParseType.None )
			{
				p = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-SupplementalSection" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-SupplementalSection" ).AddProduction( p );
			}
			// After a dash, a SupplementalSection range may end with an anchored ending, another
			// SupplementalSection ending, or a Section ending.
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-SupplementalSection" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "SupplementalSection-ending" ) );
			fnGetNonTerminal( "more-SupplementalSection" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Section-ending" ) );
			fnGetNonTerminal( "more-SupplementalSection" ).AddProduction( p );
			// Making more-SupplementalSection optional lets a single start point stand without a
			// list or a range.
			p = CreateProduction( fnGetElement( "more-SupplementalSection" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "SupplementalSection-cont" ).AddProduction( p );
			// SupplementalSection defaulted nexts
			p = CreateProduction( fnGetElement( "SupplementalSection-cont" ) );
			fnGetNonTerminal( "SupplementalSection-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "start-Supplement-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-SupplementalSection" ).AddProduction( p );
			// The start number comes first, then either nothing more or the continuation; the
			// continuation is reached only through SupplementalSection-default-cont.
			p = CreateProduction( fnGetElement( "start-SupplementalSection-default" ), fnGetElement( "SupplementalSection-default-cont" ) );
			fnGetNonTerminal( "SupplementalSection-asc" ).AddProduction( p );
			// SupplementalSection ranges
			p = CreateProduction( fnGetElement( "desc-from-SupplementalSection" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SupplementalSection-asc" ) );
			fnGetNonTerminal( "SupplementalSection-range" ).AddProduction( p );
			// SupplementalSectionWord endings
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "SupplementalSection-ending-asc" ) );
			fnGetNonTerminal( "SupplementalSectionWord-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "end-Supplement-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-SupplementalSectionWord-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementalSectionWord-default" ), fnGetElement( "SupplementalSectionWord-default-ending-cont" ) );
			fnGetNonTerminal( "SupplementalSectionWord-ending-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "desc-from-SupplementalSectionWord-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SupplementalSectionWord-ending-asc" ) );
			fnGetNonTerminal( "SupplementalSectionWord-ending" ).AddProduction( p );
			// SupplementalSectionWord nexts
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "SupplementalSection-asc" ) );
			fnGetNonTerminal( "SupplementalSectionWord-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "start-Supplement-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-SupplementalSectionWord" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementalSectionWord-default" ), fnGetElement( "SupplementalSectionWord-default-cont" ) );
			fnGetNonTerminal( "SupplementalSectionWord-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "desc-from-SupplementalSectionWord" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SupplementalSectionWord-asc" ) );
			fnGetNonTerminal( "SupplementalSectionWord-range" ).AddProduction( p );
			// Supplement nexts
			p = CreateProduction( fnGetElement( "anchored-range" ) );
			fnGetNonTerminal( "next-Supplement" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Supplement-range" ) );
			fnGetNonTerminal( "next-Supplement" ).AddProduction( p );
			if( parseType != ParseType.None )
			{
				p = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Supplement" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Supplement-ending" ).AddProduction( p );
			}
			p = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Supplement-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "more-Supplement-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Supplement-ending-cont" ).AddProduction( p );
			// Supplement defaulted endings
			p = CreateProduction( fnGetElement( "Supplement-ending-cont" ) );
			fnGetNonTerminal( "Supplement-default-ending-cont" ).AddProduction( p );
			// After an end Supplement number, the ending can step down one level inside the same
			// point: through a number separator to a SupplementalSection ending, or through the
			// before-word separator to a word-led one.
			p = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "SupplementalSection-ending-asc" ) );
			fnGetNonTerminal( "Supplement-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SupplementalSectionWord-ending-asc" ) );
			fnGetNonTerminal( "Supplement-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "end-Supplement-default" ), fnGetElement( "Supplement-default-ending-cont" ) );
			fnGetNonTerminal( "Supplement-ending-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Supplement-ending-asc" ) );
			// Unlike Section-ending, Supplement-ending has no anchored or higher-level prefix
			// alternative; it is only the end Supplement number and its continuation.
			fnGetNonTerminal( "Supplement-ending" ).AddProduction( p );
			// Supplement nexts
			if( parseType != ParseType.None )
			{
				p = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Supplement" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Supplement" ).AddProduction( p );
			}
			// After a dash, a Supplement range may end with an anchored ending, a Supplement
			// ending, or a Piska ending.
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Supplement" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Supplement-ending" ) );
			fnGetNonTerminal( "more-Supplement" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Piska-ending" ) );
			fnGetNonTerminal( "more-Supplement" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "more-Supplement" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Supplement-cont" ).AddProduction( p );
			// Supplement defaulted nexts
			p = CreateProduction( fnGetElement( "Supplement-cont" ) );
			fnGetNonTerminal( "Supplement-default-cont" ).AddProduction( p );
			// The start form can also step down. For example, start Supplement 5, a period, then
			// SupplementalSection-asc 2 fills start fields 2,5,2.
			p = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "SupplementalSection-asc" ) );
			fnGetNonTerminal( "Supplement-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SupplementalSectionWord-asc" ) );
			fnGetNonTerminal( "Supplement-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "start-Supplement-default" ), fnGetElement( "Supplement-default-cont" ) );
			fnGetNonTerminal( "Supplement-asc" ).AddProduction( p );
			// Supplement ranges
			p = CreateProduction( fnGetElement( "Supplement-asc" ) );
			// Supplement-range has no prefix of its own; it is just Supplement-asc.
			fnGetNonTerminal( "Supplement-range" ).AddProduction( p );
			// SupplementWord endings
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Supplement-ending-asc" ) );
			// A SupplementWord ending is the word, a word-to-number separator, then a Supplement
			// ending with its own possible descent.
			fnGetNonTerminal( "SupplementWord-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementWord-default" ), fnGetElement( "SupplementWord-default-ending-cont" ) );
			fnGetNonTerminal( "SupplementWord-ending-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementWord-ending-asc" ) );
			fnGetNonTerminal( "SupplementWord-ending" ).AddProduction( p );
			// SupplementWord nexts
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Supplement-asc" ) );
			// The start form again mirrors the ending: the word, a separator, then Supplement-asc.
			fnGetNonTerminal( "SupplementWord-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementWord-default" ), fnGetElement( "SupplementWord-default-cont" ) );
			fnGetNonTerminal( "SupplementWord-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementWord-asc" ) );
			fnGetNonTerminal( "SupplementWord-range" ).AddProduction( p );
			// Section nexts
			p = CreateProduction( fnGetElement( "anchored-range" ) );
			// Section follows the SupplementalSection pattern, except that its higher-level prefix
			// is a Piska number instead of a Supplement number.
			fnGetNonTerminal( "next-Section" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Section-range" ) );
			fnGetNonTerminal( "next-Section" ).AddProduction( p );
			if( parseType != ParseType.None )
			{
				p = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Section-ending" ).AddProduction( p );
			}
			p = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Section-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "more-Section-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Section-ending-cont" ).AddProduction( p );
			// Section defaulted endings
			p = CreateProduction( fnGetElement( "Section-ending-cont" ) );
			fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "end-Piska-default" ), fnGetElement( "X-Y-separator" ) );
			// An end Piska number plus a number separator may come before the end Section number.
			fnGetNonTerminal( "desc-from-Section-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "end-Section-default" ), fnGetElement( "Section-default-ending-cont" ) );
			fnGetNonTerminal( "Section-ending-asc" ).AddProduction( p );
			// Section endings
			p = CreateProduction( fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "Section-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "desc-from-Section-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "Section-ending-asc" ) );
			fnGetNonTerminal( "Section-ending" ).AddProduction( p );
			// Section nexts
			if( parseType != ParseType.None )
			{
				p = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Section" ).AddProduction( p );
			}
			// After a dash, a Section range may end with an anchored ending, a SupplementalSection
			// ending, or another Section ending.
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Section" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "SupplementalSection-ending" ) );
			fnGetNonTerminal( "more-Section" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Section-ending" ) );
			fnGetNonTerminal( "more-Section" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "more-Section" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Section-cont" ).AddProduction( p );
			// Section defaulted nexts
			p = CreateProduction( fnGetElement( "Section-cont" ) );
			fnGetNonTerminal( "Section-default-cont" ).AddProduction( p );
			// Trace of "12.3-5" through Section-range: start Piska 12 sets start-field2=12. The
			// period is a number separator. Start Section 3 sets start-field3=3 and
			// start-field1=1. Then the dash leads to end Section 5, which sets end-field3=5 and
			// end-field1=1.
			p = CreateProduction( fnGetElement( "start-Piska-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Section" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "start-Section-default" ), fnGetElement( "Section-default-cont" ) );
			fnGetNonTerminal( "Section-asc" ).AddProduction( p );
			// Section ranges
			p = CreateProduction( fnGetElement( "desc-from-Section" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "Section-range" ).AddProduction( p );
			// SectionWord endings
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Section-ending-asc" ) );
			fnGetNonTerminal( "SectionWord-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "end-Piska-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-SectionWord-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SectionWord-default" ), fnGetElement( "SectionWord-default-ending-cont" ) );
			fnGetNonTerminal( "SectionWord-ending-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "desc-from-SectionWord-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SectionWord-ending-asc" ) );
			fnGetNonTerminal( "SectionWord-ending" ).AddProduction( p );
			// SectionWord nexts
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "SectionWord-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "start-Piska-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-SectionWord" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SectionWord-default" ), fnGetElement( "SectionWord-default-cont" ) );
			fnGetNonTerminal( "SectionWord-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "desc-from-SectionWord" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SectionWord-asc" ) );
			fnGetNonTerminal( "SectionWord-range" ).AddProduction( p );
			// Piska nexts
			p = CreateProduction( fnGetElement( "anchored-range" ) );
			fnGetNonTerminal( "next-Piska" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Piska-range" ) );
			fnGetNonTerminal( "next-Piska" ).AddProduction( p );
			if( parseType != ParseType.None )
			{
				p = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Piska" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Piska-ending" ).AddProduction( p );
			}
			p = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Piska-ending" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "more-Piska-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Piska-ending-cont" ).AddProduction( p );
			// Piska defaulted endings
			p = CreateProduction( fnGetElement( "Piska-ending-cont" ) );
			fnGetNonTerminal( "Piska-default-ending-cont" ).AddProduction( p );
			// After an end Piska number, the ending may step down to a Section ending through a
			// number separator, or to a SectionWord ending through the before-word separator.
			p = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Section-ending-asc" ) );
			fnGetNonTerminal( "Piska-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SectionWord-ending-asc" ) );
			fnGetNonTerminal( "Piska-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "end-Piska-default" ), fnGetElement( "Piska-default-ending-cont" ) );
			fnGetNonTerminal( "Piska-ending-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Piska-ending-asc" ) );
			fnGetNonTerminal( "Piska-ending" ).AddProduction( p );
			// Piska nexts
			if( parseType != ParseType.None )
			{
				p = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Piska" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Piska" ).AddProduction( p );
			}
			// After a dash, a Piska range may end with an anchored ending, a Supplement ending, or
			// a Piska ending. For example, "12-14" sets start-field2=12 and end-field2=14.
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Piska" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Supplement-ending" ) );
			fnGetNonTerminal( "more-Piska" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Piska-ending" ) );
			fnGetNonTerminal( "more-Piska" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "more-Piska" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Piska-cont" ).AddProduction( p );
			// Piska defaulted nexts
			p = CreateProduction( fnGetElement( "Piska-cont" ) );
			fnGetNonTerminal( "Piska-default-cont" ).AddProduction( p );
			// Piska-default-cont allows a Piska number alone, a descent to Section numbers, or a
			// descent to a word-led Section.
			p = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "Piska-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SectionWord-asc" ) );
			fnGetNonTerminal( "Piska-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "start-Piska-default" ), fnGetElement( "Piska-default-cont" ) );
			fnGetNonTerminal( "Piska-asc" ).AddProduction( p );
			// Piska ranges
			p = CreateProduction( fnGetElement( "Piska-asc" ) );
			fnGetNonTerminal( "Piska-range" ).AddProduction( p );
			// PiskaWord endings
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Piska-ending-asc" ) );
			fnGetNonTerminal( "PiskaWord-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "PiskaWord-default" ), fnGetElement( "PiskaWord-default-ending-cont" ) );
			fnGetNonTerminal( "PiskaWord-ending-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "PiskaWord-ending-asc" ) );
			fnGetNonTerminal( "PiskaWord-ending" ).AddProduction( p );
			// PiskaWord nexts
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Piska-asc" ) );
			fnGetNonTerminal( "PiskaWord-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "PiskaWord-default" ), fnGetElement( "PiskaWord-default-cont" ) );
			fnGetNonTerminal( "PiskaWord-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "PiskaWord-asc" ) );
			fnGetNonTerminal( "PiskaWord-range" ).AddProduction( p );
			// Title defaulted endings
			p = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SupplementWord-ending-asc" ) );
			fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Piska-ending-asc" ) );
			fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "PiskaWord-ending-asc" ) );
			fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Title-default" ), fnGetElement( "Title-default-ending-cont" ) );
			fnGetNonTerminal( "Title-ending-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Title-ending-asc" ) );
			fnGetNonTerminal( "Title-ending" ).AddProduction( p );
			// Title nexts
			p = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SupplementWord-asc" ) );
			fnGetNonTerminal( "Title-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Piska-asc" ) );
			fnGetNonTerminal( "Title-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "PiskaWord-asc" ) );
			fnGetNonTerminal( "Title-default-cont" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Title-default" ), fnGetElement( "Title-default-cont" ) );
			fnGetNonTerminal( "Title-asc" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Title-asc" ) );
			fnGetNonTerminal( "Title-range" ).AddProduction( p );
			// define grammar to detect
			p = base.CreateProduction( parseType, 80, 80, null, fnGetElement( "Supplement-range" ) );
			if( p != null ) { fnGetNonTerminal( "detect" ).AddProduction( p ); }
			p = base.CreateProduction( parseType, 80, 80, null, fnGetElement( "SupplementWord-range" ) );
			if( p != null ) { fnGetNonTerminal( "detect" ).AddProduction( p ); }
			p = base.CreateProduction( parseType, 80, 80, null, fnGetElement( "Piska-range" ) );
			if( p != null ) { fnGetNonTerminal( "detect" ).AddProduction( p ); }
			p = base.CreateProduction( parseType, 80, 80, null, fnGetElement( "PiskaWord-range" ) );
			if( p != null ) { fnGetNonTerminal( "detect" ).AddProduction( p ); }
			p = CreateProduction( fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "detect" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "detect" ) );
			// parse-none accepts exactly what detect accepts.
			fnGetNonTerminal( "parse-none" ).AddProduction( p );

			// define grammar to parse
			// priority 1
			p = CreateProduction( fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Supplement-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementWord-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Piska-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "PiskaWord-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( p );
			// priority 2
			p = CreateProduction( fnGetElement( "external-anchored-range" ) );
			// Level 0 admits only anchored forms: Title-led, SupplementWord-led and PiskaWord-led
			// ranges.
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( p );
			// Because fnGetElement returns the same NonTerminal object for a name, alternatives
			// added to parse-level0-anchors after this production still count through it.
			p = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
			fnGetNonTerminal( "parse-level0" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementWord-range" ) );
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "PiskaWord-range" ) );
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
			fnGetNonTerminal( "parse-level0" ).AddProduction( p );
			// priority 3
			p = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
			// Level 2 adds SupplementalSectionWord- and SectionWord-led ranges to the level 0
			// anchors, and parse-level2 also accepts bare Supplement and Piska ranges.
			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementalSectionWord-range" ) );
			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SectionWord-range" ) );
			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "parse-level2-anchors" ) );
			fnGetNonTerminal( "parse-level2" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Supplement-range" ) );
			fnGetNonTerminal( "parse-level2" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Piska-range" ) );
			fnGetNonTerminal( "parse-level2" ).AddProduction( p );
			// priority 4
			p = CreateProduction( fnGetElement( "parse-level2-anchors" ) );
			// Level 3 reuses the level 2 anchors and adds bare SupplementalSection and Section
			// ranges, the only entry points here that start directly with those numbers.
			fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "parse-level3-anchors" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "SupplementalSection-range" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( p );
			p = CreateProduction( fnGetElement( "Section-range" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( p );
			// The result holds the aliases, the word tables and every nonterminal created on
			// demand, including the entry names parse-none, parse-data-type, parse-level0,
			// parse-level2 and parse-level3.
			return dictElements;
		}
	}
}
