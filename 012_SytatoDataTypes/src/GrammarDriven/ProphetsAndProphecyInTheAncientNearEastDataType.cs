/*
 * Defines a grammar-driven data type for hierarchical references with up to four numeric levels.
 * It converts stored points to and from a compact dotted string and builds the grammar used to
 * parse free-text forms. PointToStringData and PointValuesFromStringData handle the two directions
 * of the compact form: the first level is a number, the second is a letter form when nonzero, and
 * the remaining levels are numbers. GenerateGrammar fills a dictionary of named grammar elements
 * whose productions tag matched numbers with the start-field and end-field names that
 * StartHierarchy and EndHierarchy list. The grammar is built in layers: separators and number
 * terminals first, then per-level rules for SpecialLine, Section, Line, SubCategory, Letter and
 * Title (with word-table variants), then the detect and parse-level entry points that choose which
 * of those forms each parse type accepts.
 */
using System;
using System.Collections.Generic;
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
	/// Overrides the string conversion, the hierarchy field names and the grammar of
	/// GrammarDrivenDataTypeBase; instances are built through Create so that Initialize runs before
	/// use.
	/// </summary>
	public sealed class ProphetsAndProphecyInTheAncientNearEastDataType
		: GrammarDrivenDataTypeBase
	{
		#region Overrides to GrammarDrivenDataTypeBase

		/// <summary>
		/// Writes the point's values as a dot-separated string: slot 0 as a number, slot 1 in
		/// lower-case alphabetic form, slots 2 and 3 as numbers. For example, values {5, 0, 3, 7}
		/// become "5.3.7" because the zero in slot 1 is skipped, while values {5, 2} become "5."
		/// followed by the lower-case alphabetic form of 2.
		/// </summary>
		protected override String PointToStringData( NumericHierarchyReferencePoint point )
		{
			StringBuilder sb = new StringBuilder();

			NumericHierarchyReferencePointValueCollection values = point.Values;

			// Each deeper slot is written only when the collection is long enough, so an empty
			// collection yields an empty string and a one-value point yields just the number.
			int cValues = values.Count;
			if( cValues > 0 )
			{
				sb.Append( values[ 0 ].ToString() );
				if( cValues > 1 )
				{
					// Slot 1 holds the sub-category level; zero there means the level is absent,
					// which is why it is tested against the default instead of by count.
					int nSubCategoryValue = values[ 1 ];

					// When slot 1 is zero, neither its dot nor its text is written, so the next
					// numeric slot follows the first directly after a single dot; the parser reads
					// such a numeric second field back into slot 2.
					if( nSubCategoryValue != default( int ) )
					{
						sb.Append( '.' );
						sb.Append( AlphabeticNumerals.ToLowerCaseString( nSubCategoryValue ) );
					}

					// Slot 2 gets its own leading dot whether or not slot 1 was written, so {5, 2,
					// 3} produces the first number, a dot, the letter form, a dot, then 3.
					if( cValues > 2 )
					{
						sb.Append( '.' );
						sb.Append( values[ 2 ].ToString() );
						if( cValues > 3 )
						{
							sb.Append( '.' );
							sb.Append( values[ 3 ].ToString() );
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Parses the compact form that PointToStringData writes back into a value array with up to
		/// four slots. A letter second field goes to slot 1 and its optional third field to slot 2.
		/// A numeric second field goes to slot 2 and its optional third field to slot 3, leaving
		/// slot 1 zero. For example, "5.3.7" fills {5, 0, 3, 7}.
		/// </summary>
		protected override Int32[] PointValuesFromStringData( StringSegment segData )
		{
			// Unfilled slots keep the Int32 default of zero, which is the same value the formatter
			// treats as an absent sub-category.
			Int32[] anValues = new Int32[ 4 ];

			// Matching uses the whole segment text; the pattern is anchored at both ends, so any
			// extra character, space or a fifth field makes the match fail.
			Match result = s_reStringFormatReference.Match( segData.ToString() );

			// A non-matching string raises FormatException with a message built by
			// StringUtility.FormatInvariant around segData.Owner.
			if( !result.Success )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			// field1 is the only required group in the pattern, so it succeeds whenever the
			// overall match does.
			Group group = result.Groups[ "field1" ];
			if( group.Success )
			{
				// Int32.Parse throws OverflowException for a digit run beyond Int32.MaxValue; the
				// regex limits characters, not magnitude.
				anValues[ 0 ] = Int32.Parse( group.Value );

				// The pattern's alternation lets at most one of field2Letter and field2Number
				// succeed for a given match.
				Group group2Letter = result.Groups[ "field2Letter" ];
				Group group2Number = result.Groups[ "field2Number" ];
				Group group3 = result.Groups[ "field3" ];
				// Letter branch: "5.b.7" stores the AlphabeticNumerals value of "b" in slot 1 and
				// 7 in slot 2, so the third field lands one slot lower than in the numeric branch.
				if( group2Letter.Success )
				{
					// Upper-case letters also reach this call because the regex is
					// case-insensitive.
					anValues[ 1 ] = AlphabeticNumerals.ToInteger( group2Letter.Value );

					if( group3.Success )
						anValues[ 2 ] = Int32.Parse( group3.Value );
				}
				else if( group2Number.Success )
				{
					// Numeric branch: "5.3" gives {5, 0, 3, 0}; slot 1 stays zero, which matches
					// how PointToStringData writes the value.
					anValues[ 2 ] = Int32.Parse( group2Number.Value );
					if( group3.Success )
						anValues[ 3 ] = Int32.Parse( group3.Value );
				}				
			}

			// Passes the four-slot array to TrimEndWhere with a predicate that selects zero
			// entries, then copies the result to a new array; for "5.3" the array handed over is
			// {5, 0, 3, 0}.
			return anValues.TrimEndWhere( nValue => ( nValue == default( Int32 ) ) ).ToArray();
		}

		#endregion

		/// <summary>
		/// The compact-form pattern is a required run of digits, then optionally a dot and either
		/// digits or letters, then optionally another dot and digits. ExplicitCapture keeps the
		/// unnamed grouping parentheses from capturing, so only the named groups are read.
		/// IgnoreCase widens [a-z] to upper-case letters as well.
		/// </summary>
		private static readonly Regex s_reStringFormatReference = new Regex
		(
			"^(?'field1'[0-9]+)(\\.((?'field2Number'[0-9]+)|(?'field2Letter'[a-z]+))(\\.(?'field3'[0-9]+))?)?$"
			, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture
		);

		/// <summary>
		/// The constructor only passes the name to the base; Create also calls Initialize, so code
		/// building instances directly would skip that step.
		/// </summary>
		public ProphetsAndProphecyInTheAncientNearEastDataType( String strName )
			: base( strName )
		{ }

		/// <summary>
		/// Lists the four field names that the grammar uses to tag the start of a reference; a new
		/// array is returned on each read.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				// In GenerateGrammar, start-field1 tags Letter numbers, start-field2 tags
				// SubCategory values, start-field3 tags both Section and Line numbers, and
				// start-field4 tags SpecialLine numbers.
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };
			}
		}

		/// <summary>
		/// Lists the end-of-range field names in the same order as StartHierarchy; the grammar's
		/// ending productions tag values with these names.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };
			}
		}

        /// <summary>
        /// Factory that constructs the type under the given name and runs Initialize before
        /// returning it.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, String strName )
        {
            var dt = new ProphetsAndProphecyInTheAncientNearEastDataType( strName );

            dt.Initialize();

            return dt;
        }

        /// <summary>
        /// Builds the whole grammar as a name-to-element dictionary for one culture and parse type.
        /// Rules are added in any order: a name used before its productions exist becomes an empty
        /// NonTerminal that later AddProduction calls fill. A ParseType of Conceptual drops every
        /// list continuation (separator followed by another reference) and keeps only ranges.
        /// </summary>
        protected override Dictionary<String, IProductionElement<String, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
		{
			var dictElements = new Dictionary<String, IProductionElement<String, GrammarParsingResult>>();
			// Looks a name up in the shared dictionary and, if it is missing, creates and stores a
			// NonTerminal of that name, so every reference to a name resolves to the same object
			// and forward references work.
			Func<String, IProductionElement<String, GrammarParsingResult>> fnGetElement = ( str ) => dictElements.GetOrAddValue
			(
				str, () => new NonTerminal<String, GrammarParsingResult>( str )
			);
			// Uses an as-cast, so it returns null for a name stored with an element that is not a
			// NonTerminal; it should only be used on names that the on-demand path creates.
			Func<String, NonTerminal<String, GrammarParsingResult>> fnGetNonTerminal = ( str ) => ( fnGetElement( str ) as NonTerminal<String, GrammarParsingResult> );
			Production<String, GrammarParsingResult> production;

			// These predefined elements must be added before any fnGetElement call with the same
			// name; otherwise a placeholder NonTerminal would already occupy the key and
			// Dictionary.Add would throw ArgumentException.
			dictElements.Add( "ws", Whitespace );
			dictElements.Add( "upper-roman", UpperRomanNumber );
			dictElements.Add( "lower-roman", LowerRomanNumber );
			dictElements.Add( "arabic", ArabicNumber );
			dictElements.Add( "upper-letter", UpperLetterNumber );
			dictElements.Add( "lower-letter", LowerLetterNumber );

			// The long-arabic element reads a number written with a comma group separator: a
			// leading digit token, a culture-matched comma, then a digit token.
			dictElements.Add
			(
				"long-arabic"
				, new NonTerminal<String, GrammarParsingResult>( "long-arabic" ).With
				(
					nonTerminal =>
					{ 
						nonTerminal.AddProduction
						(
							new Production<String, GrammarParsingResult>
							(
								list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) )
								{
									// The value combines the first and third matched parts,
									// skipping the comma at index 1: for "12,345" it is 12 * 1000
									// + 345 = 12345, and Original concatenates the original text
									// of all three parts.
									NumberStyle = NumberStyle.Arabic, NumericValue = list[ 0 ].NumericValue * 1000 + list[ 2 ].NumericValue
								}
								, new Terminal<String, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{1,2}" ) )
								, MatchString( ",", culture, parseType )
								, new Terminal<String, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{3}" ) )
							)
						);
					}
				)
			);

			// Each word table is registered under the name the later productions use, paired with
			// a second key passed to ValuesFromTitleTable.
			dictElements.Add( "Title-table", ValuesFromTitleTable( culture, parseType, "Title-table", "title" ) );
			dictElements.Add( "letter-word-table", ValuesFromTitleTable( culture, parseType, "letter-word-table", "letter" ) );
			dictElements.Add( "sub-category-table", ValuesFromTitleTable( culture, parseType, "sub-category-table", "sub-category" ) );
			dictElements.Add( "section-word-table", ValuesFromTitleTable( culture, parseType, "section-word-table", "section" ) );
			dictElements.Add( "line-word-table", ValuesFromTitleTable( culture, parseType, "line-word-table", "line" ) );

			#region production

			// A dash is any Unicode dash-punctuation character (regex category Pd), with optional
			// whitespace on both sides, so "3-5", "3 - 5" and "3 – 5" all match.
			production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchRegex( "\\p{Pd}" ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "dash" ).AddProduction( production );
			#endregion

			#region production

			// Unlike the dash, the semicolon and comma separators require whitespace after them,
			// so "3;5" does not form a list through these rules while "3; 5" does.
			production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ";", culture, parseType ), fnGetElement( "ws" ) );
			fnGetNonTerminal( "semicolon-ws" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ",", culture, parseType ), fnGetElement( "ws" ) );
			fnGetNonTerminal( "comma-ws" ).AddProduction( production );
			#endregion
			#region production

			// optional-ws can match nothing, which lets X-Y-separator accept two levels written
			// with no separator at all, as in "12a".
			production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "optional-ws" ).AddProduction( production );
			#endregion
			#region production

			// Period and colon take optional whitespace on both sides; together with optional-ws
			// they form the three alternatives of X-Y-separator.
			production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ".", culture, parseType ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "period" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ":", culture, parseType ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "colon" ).AddProduction( production );
			#endregion
			#region production

			// SpecialLine is the deepest level and is the only one tagged with field4, using plain
			// Arabic numbers for both its start and end.
			production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field4" ) ) );
			fnGetNonTerminal( "end-SpecialLine-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field4" ) ) );
			fnGetNonTerminal( "start-SpecialLine-default" ).AddProduction( production );
			#endregion
			#region production

			// SpecialLine and Line share line-word-table, so the same words introduce both; which
			// rule applies depends on the surrounding productions.
			production = CreateProduction( fnGetElement( "line-word-table" ) );
			fnGetNonTerminal( "SpecialLineWord-default" ).AddProduction( production );
			#endregion
			#region production

			// Line numbers are tagged with field3, the same field that Section numbers use; the
			// two levels are separate alternatives below a Letter, not nested.
			production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			fnGetNonTerminal( "end-Line-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			fnGetNonTerminal( "start-Line-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "line-word-table" ) );
			fnGetNonTerminal( "LineWord-default" ).AddProduction( production );
			#endregion
			#region production

			// A Section value may be Arabic, lower-case Roman or upper-case Roman; all three forms
			// are tagged end-field3, and the start rules below do the same with start-field3.
			production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			fnGetNonTerminal( "end-Section-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			fnGetNonTerminal( "end-Section-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
			fnGetNonTerminal( "end-Section-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			fnGetNonTerminal( "start-Section-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			fnGetNonTerminal( "start-Section-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
			fnGetNonTerminal( "start-Section-default" ).AddProduction( production );
			#endregion
			#region production

			// SectionWord-default matches an entry from section-word-table.
			production = CreateProduction( fnGetElement( "section-word-table" ) );
			fnGetNonTerminal( "SectionWord-default" ).AddProduction( production );
			#endregion
			#region production

			// SubCategory accepts upper-case letters, lower-case letters or a sub-category table
			// entry, each tagged with field2; the start side below repeats the same three choices.
			production = CreateProduction( fnGetElement( "upper-letter" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
			fnGetNonTerminal( "end-SubCategory-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
			fnGetNonTerminal( "end-SubCategory-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "sub-category-table" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
			fnGetNonTerminal( "end-SubCategory-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "upper-letter" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
			fnGetNonTerminal( "start-SubCategory-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
			fnGetNonTerminal( "start-SubCategory-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "sub-category-table" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
			fnGetNonTerminal( "start-SubCategory-default" ).AddProduction( production );
			#endregion
			#region production

			// Letter is the top numbered level and is tagged with field1.
			production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) );
			fnGetNonTerminal( "end-Letter-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) );
			fnGetNonTerminal( "start-Letter-default" ).AddProduction( production );
			#endregion
			#region production

			// LetterWord-default and Title-default are wrappers over their word tables so that the
			// range rules can refer to them by level name.
			production = CreateProduction( fnGetElement( "letter-word-table" ) );
			fnGetNonTerminal( "LetterWord-default" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Title-table" ) );
			fnGetNonTerminal( "Title-default" ).AddProduction( production );
			#endregion

			#region production

			// A list separator is either a semicolon or a comma, each needing trailing whitespace.
			production = CreateProduction( fnGetElement( "semicolon-ws" ) );
			fnGetNonTerminal( "list-separator" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "comma-ws" ) );
			fnGetNonTerminal( "list-separator" ).AddProduction( production );
			#endregion
			#region production

			// A range is separated only by a dash.
			production = CreateProduction( fnGetElement( "dash" ) );
			fnGetNonTerminal( "range-separator" ).AddProduction( production );
			#endregion
			#region production

			// X-Y-separator joins a parent number to a child number: colon, period, or optional
			// whitespace (possibly nothing), so "12:3", "12.3", "12 3" and "12a" all fit.
			production = CreateProduction( fnGetElement( "colon" ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "period" ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "optional-ws" ) );
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
			#endregion
			#region production

			// XWord-Y-separator requires whitespace, so a level word must be separated from its
			// number, as in a section word followed by a space and 4.
			production = CreateProduction( fnGetElement( "ws" ) );
			fnGetNonTerminal( "XWord-Y-separator" ).AddProduction( production );
			#endregion
			#region production

			// X-YWord-separator joins a parent number to a following level word with whitespace or
			// with a comma and whitespace.
			production = CreateProduction( fnGetElement( "ws" ) );
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "comma-ws" ) );
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );
			#endregion

			#region production

			// Internal anchored endings are range endings that begin with a level word or a
			// sub-category and can close a range started at a deeper level.
			production = CreateProduction( fnGetElement( "SectionWord-ending" ) );
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "SubCategory-ending" ) );
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "LetterWord-ending" ) );
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( production );
			#endregion
			#region production

			// Internal anchored ranges are the SectionWord, SubCategory and LetterWord forms; the
			// Title form below is the only external one.
			production = CreateProduction( fnGetElement( "SectionWord-range" ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "SubCategory-range" ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "LetterWord-range" ) );
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( production );
			#endregion

			#region production

			// The Title forms start from a title table entry and are grouped separately as
			// external anchors.
			production = CreateProduction( fnGetElement( "Title-ending" ) );
			fnGetNonTerminal( "external-anchored-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "Title-range" ) );
			fnGetNonTerminal( "external-anchored-range" ).AddProduction( production );
			#endregion

			#region production

			// anchored-ending and anchored-range merge the internal and external choices; every
			// level's range can end in, and every list can continue with, one of them.
			production = CreateProduction( fnGetElement( "internal-anchored-ending" ) );
			fnGetNonTerminal( "anchored-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "external-anchored-ending" ) );
			fnGetNonTerminal( "anchored-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "internal-anchored-range" ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "anchored-range" ).AddProduction( production );
			#endregion

			#region production

			// After a list separator a SpecialLine reference can continue with another SpecialLine
			// range or jump to any anchored form.
			production = CreateProduction( fnGetElement( "anchored-range" ) );
			fnGetNonTerminal( "next-SpecialLine" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "SpecialLine-range" ) );
			fnGetNonTerminal( "next-SpecialLine" ).AddProduction( production );
			#endregion
			#region production
			// Conceptual parsing omits this list continuation; the same guard wraps every
			// separator-plus-next production in the grammar. AsNext marks the following reference
			// as a new list item.
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-SpecialLine" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-SpecialLine-ending" ).AddProduction( production );
			}
			#endregion
			#region production

			// The second more-SpecialLine-ending production is built from the "undefined" element
			// wrapped with AsOptional and GrammarParsingResult.Empty.
			production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-SpecialLine-ending" ).AddProduction( production );
			#endregion
			#region production

			// After a range ending, more list items may follow, so "3-5; 7" continues with 7 once
			// the range 3-5 is closed.
			production = CreateProduction( fnGetElement( "more-SpecialLine-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "SpecialLine-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "SpecialLine-ending-cont" ) );
			fnGetNonTerminal( "SpecialLine-default-ending-cont" ).AddProduction( production );
			#endregion

			#region production

			// Prefixes that let a SpecialLine ending restate its parents: either a line word
			// followed by whitespace, or a Section end number and an X-Y separator, optionally
			// preceded by its own Letter prefix.
			production = CreateProduction( fnGetElement( "desc-from-SpecialLineWord-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SpecialLineWord-default" ), fnGetElement( "XWord-Y-separator" ) );
			fnGetNonTerminal( "desc-from-SpecialLine-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "desc-from-Section-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "end-Section-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-SpecialLine-ending" ).AddProduction( production );
			#endregion

			#region production

			// The ascending part of a SpecialLine ending is the end-field4 number followed by
			// whatever list continuation is allowed after it.
			production = CreateProduction( fnGetElement( "end-SpecialLine-default" ), fnGetElement( "SpecialLine-default-ending-cont" ) );
			fnGetNonTerminal( "SpecialLine-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "SpecialLine-ending" ).AddProduction( production );
			#endregion
			#region production

			// A SpecialLine ending is either an anchored ending or an end number with an optional
			// descending prefix; for example, after "2:4-" the text "3:1" closes the range with
			// end-field3 3 and end-field4 1.
			production = CreateProduction( fnGetElement( "desc-from-SpecialLine-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SpecialLine-ending-asc" ) );
			fnGetNonTerminal( "SpecialLine-ending" ).AddProduction( production );
			#endregion
			#region production
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-SpecialLine" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-SpecialLine" ).AddProduction( production );
			}
			#endregion
			#region production

			// more-SpecialLine holds the list continuation and three range forms: the dash may be
			// followed by an anchored ending, a SpecialLine ending or a SpecialLineWord ending.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-SpecialLine" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "SpecialLine-ending" ) );
			fnGetNonTerminal( "more-SpecialLine" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "SpecialLineWord-ending" ) );
			fnGetNonTerminal( "more-SpecialLine" ).AddProduction( production );
			#endregion

			#region production

			// SpecialLine-cont makes the continuation optional, so a single number with nothing
			// after it is still a complete SpecialLine.
			production = CreateProduction( fnGetElement( "more-SpecialLine" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "SpecialLine-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "SpecialLine-cont" ) );
			fnGetNonTerminal( "SpecialLine-default-cont" ).AddProduction( production );
			#endregion

			#region production

			// The start side mirrors the ending side: a SpecialLine range may be preceded by a
			// line word or by its Section number and separator, the latter optionally preceded by
			// its Letter.
			production = CreateProduction( fnGetElement( "desc-from-SpecialLineWord" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SpecialLineWord-default" ), fnGetElement( "XWord-Y-separator" ) );
			fnGetNonTerminal( "desc-from-SpecialLine" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "desc-from-Section" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "start-Section-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-SpecialLine" ).AddProduction( production );
			#endregion

			#region production

			// SpecialLine-asc is the start-field4 number followed by its optional continuation;
			// SpecialLine-default-cont offers nothing else, because SpecialLine has no child
			// level.
			production = CreateProduction( fnGetElement( "start-SpecialLine-default" ), fnGetElement( "SpecialLine-default-cont" ) );
			fnGetNonTerminal( "SpecialLine-asc" ).AddProduction( production );
			#endregion

			#region production

			// SpecialLine-range is the entry used by next-SpecialLine and by parse-level4; its
			// prefix is optional, so a bare number qualifies.
			production = CreateProduction( fnGetElement( "desc-from-SpecialLine" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SpecialLine-asc" ) );
			fnGetNonTerminal( "SpecialLine-range" ).AddProduction( production );
			#endregion

			#region production

			// The SpecialLineWord rules put a line word, whitespace and a SpecialLine number in
			// front of the same ascending chains as the plain SpecialLine rules.
			production = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "SpecialLine-ending-asc" ) );
			fnGetNonTerminal( "SpecialLineWord-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			// desc-all-from-SpecialLineWord-ending requires a Section ending with its Letter
			// prefix before the word, while desc-from-SpecialLineWord-ending below makes the
			// Letter prefix optional.
			production = CreateProduction( fnGetElement( "desc-from-Section-ending" ), fnGetElement( "end-Section-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-all-from-SpecialLineWord-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "desc-from-Section-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "end-Section-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-SpecialLineWord-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "SpecialLineWord-default" ), fnGetElement( "SpecialLineWord-default-ending-cont" ) );
			fnGetNonTerminal( "SpecialLineWord-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "SpecialLineWord-ending" ).AddProduction( production );
			#endregion
			#region production

			// A SpecialLineWord ending uses the stricter desc-all prefix, so it must restate the
			// Letter, the Section and the word.
			production = CreateProduction( fnGetElement( "desc-all-from-SpecialLineWord-ending" ), fnGetElement( "SpecialLineWord-ending-asc" ) );
			fnGetNonTerminal( "SpecialLineWord-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "SpecialLine-asc" ) );
			fnGetNonTerminal( "SpecialLineWord-default-cont" ).AddProduction( production );
			#endregion
			#region production

			// For the start side, desc-all-from-SpecialLineWord likewise requires the Letter and
			// Section numbers before the word; SpecialLineWord-range below uses this required
			// form.
			production = CreateProduction( fnGetElement( "desc-from-Section" ), fnGetElement( "start-Section-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-all-from-SpecialLineWord" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "desc-from-Section" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "start-Section-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-SpecialLineWord" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "SpecialLineWord-default" ), fnGetElement( "SpecialLineWord-default-cont" ) );
			fnGetNonTerminal( "SpecialLineWord-asc" ).AddProduction( production );
			#endregion

			#region production

			// SpecialLineWord-range is reached only from parse-level4, where it is one of the
			// three alternatives.
			production = CreateProduction( fnGetElement( "desc-all-from-SpecialLineWord" ), fnGetElement( "SpecialLineWord-asc" ) );
			fnGetNonTerminal( "SpecialLineWord-range" ).AddProduction( production );
			#endregion
			#region production

			// A list item after a Section may be another Section range or any anchored form.
			production = CreateProduction( fnGetElement( "anchored-range" ) );
			fnGetNonTerminal( "next-Section" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Section-range" ) );
			fnGetNonTerminal( "next-Section" ).AddProduction( production );
			#endregion
			#region production
			// Conceptual parsing omits this Section list continuation.
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Section-ending" ).AddProduction( production );
			}
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Section-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "more-Section-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Section-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Section-ending-cont" ) );
			fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			// After a Section end number, a range ending may descend to a SpecialLine through an
			// X-Y separator, or to a SpecialLineWord through an X-YWord separator.
			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "SpecialLine-ending-asc" ) );
			fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SpecialLineWord-ending-asc" ) );
			fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( production );
			#endregion

			#region production

			// A Section ending may restate its Letter: an end-field1 number followed by an X-Y
			// separator.
			production = CreateProduction( fnGetElement( "end-Letter-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Section-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "end-Section-default" ), fnGetElement( "Section-default-ending-cont" ) );
			fnGetNonTerminal( "Section-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "Section-ending" ).AddProduction( production );
			#endregion
			#region production

			// The second Section-ending form is a bare end number with its optional list
			// continuation, so in "ii-iv" the iv closes the range without restating the Letter.
			production = CreateProduction( fnGetElement( "end-Section-default" ), fnGetElement( "more-Section-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Section-ending" ).AddProduction( production );
			#endregion
			#region production

			// The third form requires the Letter prefix and then allows descent into SpecialLine
			// through Section-ending-asc, as in "-13:2.4".
			production = CreateProduction( fnGetElement( "desc-from-Section-ending" ), fnGetElement( "Section-ending-asc" ) );
			fnGetNonTerminal( "Section-ending" ).AddProduction( production );
			#endregion
			#region production
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Section" ).AddProduction( production );
			}
			#endregion
			#region production

			// more-Section holds the list continuation and four range forms: after the dash it
			// accepts an anchored ending and the Line, LineWord and Section endings.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Section" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Line-ending" ) );
			fnGetNonTerminal( "more-Section" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "LineWord-ending" ) );
			fnGetNonTerminal( "more-Section" ).AddProduction( production );
			#endregion
			#region production

			// A Section range can close at Section level; for example "ii-iv" tags start-field3
			// from ii and end-field3 from iv.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Section-ending" ) );
			fnGetNonTerminal( "more-Section" ).AddProduction( production );
			#endregion

			#region production

			// As at the other levels, the continuation is optional so a lone Section number is
			// complete.
			production = CreateProduction( fnGetElement( "more-Section" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Section-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Section-cont" ) );
			fnGetNonTerminal( "Section-default-cont" ).AddProduction( production );
			#endregion
			#region production

			// After a Section start the reference may descend to a SpecialLine with an X-Y
			// separator, as in "ii.4", or to a SpecialLineWord with an X-YWord separator.
			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "SpecialLine-asc" ) );
			fnGetNonTerminal( "Section-default-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SpecialLineWord-asc" ) );
			fnGetNonTerminal( "Section-default-cont" ).AddProduction( production );
			#endregion

			#region production

			// desc-from-Section lets a Section range begin with its Letter number and a separator,
			// as in "12:ii".
			production = CreateProduction( fnGetElement( "start-Letter-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Section" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "start-Section-default" ), fnGetElement( "Section-default-cont" ) );
			fnGetNonTerminal( "Section-asc" ).AddProduction( production );
			#endregion

			#region production

			// Section-range has two alternatives: a bare start number with an optional
			// more-Section, or a required Letter prefix followed by Section-asc, which also
			// permits descent into SpecialLine.
			production = CreateProduction( fnGetElement( "start-Section-default" ), fnGetElement( "more-Section" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Section-range" ).AddProduction( production );
			#endregion
			#region production

			// With the Letter prefix, "12:ii.4" tags start-field1 12, start-field3 ii and
			// start-field4 4.
			production = CreateProduction( fnGetElement( "desc-from-Section" ), fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "Section-range" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Section-ending-asc" ) );
			fnGetNonTerminal( "SectionWord-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			// The SectionWord ending prefix is an end Letter number joined to the section word by
			// whitespace or a comma.
			production = CreateProduction( fnGetElement( "end-Letter-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-SectionWord-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "SectionWord-default" ), fnGetElement( "SectionWord-default-ending-cont" ) );
			fnGetNonTerminal( "SectionWord-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			// SectionWord ending: optional Letter prefix, the section word, whitespace, then the
			// Section ending chain.
			production = CreateProduction( fnGetElement( "desc-from-SectionWord-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SectionWord-ending-asc" ) );
			fnGetNonTerminal( "SectionWord-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "SectionWord-default-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "start-Letter-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-SectionWord" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "SectionWord-default" ), fnGetElement( "SectionWord-default-cont" ) );
			fnGetNonTerminal( "SectionWord-asc" ).AddProduction( production );
			#endregion

			#region production

			// SectionWord-range makes its Letter prefix optional, unlike LineWord-range and
			// SpecialLineWord-range, which require theirs.
			production = CreateProduction( fnGetElement( "desc-from-SectionWord" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SectionWord-asc" ) );
			fnGetNonTerminal( "SectionWord-range" ).AddProduction( production );
			#endregion

			#region production

			// A list item after a Line may be another Line range or any anchored form.
			production = CreateProduction( fnGetElement( "anchored-range" ) );
			fnGetNonTerminal( "next-Line" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Line-range" ) );
			fnGetNonTerminal( "next-Line" ).AddProduction( production );
			#endregion
			#region production
			// Conceptual parsing omits this Line list continuation.
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Line" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Line-ending" ).AddProduction( production );
			}
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Line-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "more-Line-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Line-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Line-ending-cont" ) );
			fnGetNonTerminal( "Line-default-ending-cont" ).AddProduction( production );
			#endregion

			#region production

			// A Line ending may restate its Letter either through a line word and whitespace
			// (optionally preceded by a Letter and word separator) or through an end Letter number
			// and X-Y separator.
			production = CreateProduction( fnGetElement( "desc-from-LineWord-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "LineWord-default" ), fnGetElement( "XWord-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Line-ending" ).AddProduction( production );
			#endregion
			#region production

			// With this prefix, "12:3-13:2" closes the range with end-field1 13 and end-field3 2.
			production = CreateProduction( fnGetElement( "end-Letter-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Line-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "end-Line-default" ), fnGetElement( "Line-default-ending-cont" ) );
			fnGetNonTerminal( "Line-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "Line-ending" ).AddProduction( production );
			#endregion
			#region production

			// Line ending: anchored ending, or an optional descending prefix followed by the end
			// number and its optional list continuation.
			production = CreateProduction( fnGetElement( "desc-from-Line-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "Line-ending-asc" ) );
			fnGetNonTerminal( "Line-ending" ).AddProduction( production );
			#endregion
			#region production
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Line" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Line" ).AddProduction( production );
			}
			#endregion
			#region production

			// more-Line accepts a range to an anchored ending or to a Line, LineWord or Section
			// ending, so "12:3-5" tags start-field3 3 and end-field3 5 under start Letter 12.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Line" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Line-ending" ) );
			fnGetNonTerminal( "more-Line" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "LineWord-ending" ) );
			fnGetNonTerminal( "more-Line" ).AddProduction( production );
			#endregion
			#region production

			// The Section ending is another choice after a Line start; both levels are tagged
			// field3, so such a range ends in the same field it started in.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Section-ending" ) );
			fnGetNonTerminal( "more-Line" ).AddProduction( production );
			#endregion

			#region production

			// An optional continuation keeps a lone Line number valid; Line-default-cont offers no
			// further descent.
			production = CreateProduction( fnGetElement( "more-Line" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Line-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Line-cont" ) );
			fnGetNonTerminal( "Line-default-cont" ).AddProduction( production );
			#endregion

			#region production

			// A Line range may be preceded by a line word with whitespace, optionally preceded by
			// a Letter and word separator, or by a start Letter number and separator.
			production = CreateProduction( fnGetElement( "desc-from-LineWord" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "LineWord-default" ), fnGetElement( "XWord-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Line" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "start-Letter-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-Line" ).AddProduction( production );
			#endregion

			#region production

			// Line-asc is the start-field3 number followed by its optional continuation.
			production = CreateProduction( fnGetElement( "start-Line-default" ), fnGetElement( "Line-default-cont" ) );
			fnGetNonTerminal( "Line-asc" ).AddProduction( production );
			#endregion

			#region production

			// Line-range is used by next-Line and parse-level3 and through the SubCategory and
			// Letter descents.
			production = CreateProduction( fnGetElement( "desc-from-Line" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "Line-asc" ) );
			fnGetNonTerminal( "Line-range" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Line-ending-asc" ) );
			fnGetNonTerminal( "LineWord-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "end-Letter-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-LineWord-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "LineWord-default" ), fnGetElement( "LineWord-default-ending-cont" ) );
			fnGetNonTerminal( "LineWord-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "LineWord-ending" ).AddProduction( production );
			#endregion
			#region production

			// A LineWord ending requires the Letter prefix: an end Letter number, a word
			// separator, the line word, whitespace and the end number.
			production = CreateProduction( fnGetElement( "desc-from-LineWord-ending" ), fnGetElement( "LineWord-ending-asc" ) );
			fnGetNonTerminal( "LineWord-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Line-asc" ) );
			fnGetNonTerminal( "LineWord-default-cont" ).AddProduction( production );
			#endregion
			#region production

			// The start side likewise needs a start Letter number and whitespace or a comma before
			// the line word.
			production = CreateProduction( fnGetElement( "start-Letter-default" ), fnGetElement( "X-YWord-separator" ) );
			fnGetNonTerminal( "desc-from-LineWord" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "LineWord-default" ), fnGetElement( "LineWord-default-cont" ) );
			fnGetNonTerminal( "LineWord-asc" ).AddProduction( production );
			#endregion

			#region production

			// LineWord-range requires the Letter prefix, so a line word and number on their own do
			// not form a LineWord-range.
			production = CreateProduction( fnGetElement( "desc-from-LineWord" ), fnGetElement( "LineWord-asc" ) );
			fnGetNonTerminal( "LineWord-range" ).AddProduction( production );
			#endregion

			#region production

			// After a SubCategory, a list can continue only with an anchored form; no
			// next-SubCategory production refers to SubCategory-range.
			production = CreateProduction( fnGetElement( "anchored-range" ) );
			fnGetNonTerminal( "next-SubCategory" ).AddProduction( production );
			#endregion
			#region production
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-SubCategory" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-SubCategory-ending" ).AddProduction( production );
			}
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-SubCategory-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "more-SubCategory-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "SubCategory-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "SubCategory-ending-cont" ) );
			fnGetNonTerminal( "SubCategory-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			// A SubCategory ending may descend to a Line ending or a LineWord ending, as in "-b:7"
			// after a SubCategory start.
			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Line-ending-asc" ) );
			fnGetNonTerminal( "SubCategory-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "LineWord-ending-asc" ) );
			fnGetNonTerminal( "SubCategory-default-ending-cont" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "end-Letter-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-SubCategory-ending" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "end-SubCategory-default" ), fnGetElement( "SubCategory-default-ending-cont" ) );
			fnGetNonTerminal( "SubCategory-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "desc-from-SubCategory-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SubCategory-ending-asc" ) );
			fnGetNonTerminal( "SubCategory-ending" ).AddProduction( production );
			#endregion
			#region production
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-SubCategory" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-SubCategory" ).AddProduction( production );
			}
			#endregion
			#region production

			// more-SubCategory accepts a dash only before an anchored ending, and
			// SubCategory-ending itself is one of those anchored endings, so "12a-c" closes
			// through that path.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-SubCategory" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "more-SubCategory" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "SubCategory-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "SubCategory-cont" ) );
			fnGetNonTerminal( "SubCategory-default-cont" ).AddProduction( production );
			#endregion

			#region production

			// After a SubCategory start the reference may descend to a Line with an X-Y separator
			// or to a LineWord with a word separator; for example "12a:3" tags start-field1 12,
			// start-field2 a and start-field3 3.
			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Line-asc" ) );
			fnGetNonTerminal( "SubCategory-default-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "LineWord-asc" ) );
			fnGetNonTerminal( "SubCategory-default-cont" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "start-Letter-default" ), fnGetElement( "X-Y-separator" ) );
			fnGetNonTerminal( "desc-from-SubCategory" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "start-SubCategory-default" ), fnGetElement( "SubCategory-default-cont" ) );
			fnGetNonTerminal( "SubCategory-asc" ).AddProduction( production );
			#endregion

			#region production

			// SubCategory-range takes an optional Letter prefix and is itself one of the internal
			// anchored ranges, so it can appear after any list separator.
			production = CreateProduction( fnGetElement( "desc-from-SubCategory" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "SubCategory-asc" ) );
			fnGetNonTerminal( "SubCategory-range" ).AddProduction( production );
			#endregion

			#region production

			// After a Letter, a list can continue with another Letter range or any anchored form,
			// as in "12:3; 14:1".
			production = CreateProduction( fnGetElement( "anchored-range" ) );
			fnGetNonTerminal( "next-Letter" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Letter-range" ) );
			fnGetNonTerminal( "next-Letter" ).AddProduction( production );
			#endregion
			#region production
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Letter" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Letter-ending" ).AddProduction( production );
			}
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "more-Letter-ending" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "more-Letter-ending" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Letter-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Letter-ending-cont" ) );
			fnGetNonTerminal( "Letter-default-ending-cont" ).AddProduction( production );
			#endregion

			#region production

			// A Letter ending may descend to Line, LineWord, Section, SectionWord or SubCategory
			// endings, the same five children that Letter-default-cont offers on the start side.
			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Line-ending-asc" ) );
			fnGetNonTerminal( "Letter-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "LineWord-ending-asc" ) );
			fnGetNonTerminal( "Letter-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Section-ending-asc" ) );
			fnGetNonTerminal( "Letter-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SectionWord-ending-asc" ) );
			fnGetNonTerminal( "Letter-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "SubCategory-ending-asc" ) );
			fnGetNonTerminal( "Letter-default-ending-cont" ).AddProduction( production );
			#endregion

			#region production

			// Letter ending: the end-field1 number followed by its continuation; Letter-ending has
			// no prefix because Letter is the top numbered level.
			production = CreateProduction( fnGetElement( "end-Letter-default" ), fnGetElement( "Letter-default-ending-cont" ) );
			fnGetNonTerminal( "Letter-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "Letter-ending-asc" ) );
			fnGetNonTerminal( "Letter-ending" ).AddProduction( production );
			#endregion
			#region production
			if( parseType != ParseType.Conceptual )
			{

				production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Letter" ).Transform( GrammarParsingResult.AsNext ) );
				fnGetNonTerminal( "more-Letter" ).AddProduction( production );
			}
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
			fnGetNonTerminal( "more-Letter" ).AddProduction( production );
			#endregion
			#region production

			// more-Letter accepts a range to an anchored ending or to another Letter ending, so
			// "12-14" tags start-field1 12 and end-field1 14.
			production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Letter-ending" ) );
			fnGetNonTerminal( "more-Letter" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "more-Letter" ).AsOptional( GrammarParsingResult.Empty ) );
			fnGetNonTerminal( "Letter-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Letter-cont" ) );
			fnGetNonTerminal( "Letter-default-cont" ).AddProduction( production );
			#endregion

			#region production

			// From a Letter start the reference descends to Line, LineWord, Section, SectionWord
			// or SubCategory; SectionWord and LineWord need the word separator, the others the X-Y
			// separator.
			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Line-asc" ) );
			fnGetNonTerminal( "Letter-default-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "LineWord-asc" ) );
			fnGetNonTerminal( "Letter-default-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Section-asc" ) );
			fnGetNonTerminal( "Letter-default-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "SectionWord-asc" ) );
			fnGetNonTerminal( "Letter-default-cont" ).AddProduction( production );
			#endregion
			#region production

			// SubCategory is joined with X-Y-separator, whose empty choice allows "12a" with no
			// punctuation between the number and the letter.
			production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "SubCategory-asc" ) );
			fnGetNonTerminal( "Letter-default-cont" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "start-Letter-default" ), fnGetElement( "Letter-default-cont" ) );
			fnGetNonTerminal( "Letter-asc" ).AddProduction( production );
			#endregion

			#region production

			// Letter-range is just Letter-asc; it is used directly by detect, parse-data-type,
			// parse-level1 and next-Letter.
			production = CreateProduction( fnGetElement( "Letter-asc" ) );
			fnGetNonTerminal( "Letter-range" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Letter-ending-asc" ) );
			fnGetNonTerminal( "LetterWord-default-ending-cont" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "LetterWord-default" ), fnGetElement( "LetterWord-default-ending-cont" ) );
			fnGetNonTerminal( "LetterWord-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "LetterWord-ending-asc" ) );
			fnGetNonTerminal( "LetterWord-ending" ).AddProduction( production );
			#endregion

			#region production

			// LetterWord-range is a letter word, required whitespace and then a full Letter-asc
			// chain, so everything a Letter range allows may follow the word.
			production = CreateProduction( fnGetElement( "XWord-Y-separator" ), fnGetElement( "Letter-asc" ) );
			fnGetNonTerminal( "LetterWord-default-cont" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "LetterWord-default" ), fnGetElement( "LetterWord-default-cont" ) );
			fnGetNonTerminal( "LetterWord-asc" ).AddProduction( production );
			#endregion

			#region production

			// LetterWord-range serves as an internal anchor and also as a top-level choice in
			// detect, parse-data-type and parse-level0-anchors.
			production = CreateProduction( fnGetElement( "LetterWord-asc" ) );
			fnGetNonTerminal( "LetterWord-range" ).AddProduction( production );
			#endregion

			#region production

			// A Title may be followed by a Letter ending or a LetterWord ending, joined by
			// whitespace or a comma.
			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Letter-ending-asc" ) );
			fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "LetterWord-ending-asc" ) );
			fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "Title-default" ), fnGetElement( "Title-default-ending-cont" ) );
			fnGetNonTerminal( "Title-ending-asc" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "Title-ending-asc" ) );
			fnGetNonTerminal( "Title-ending" ).AddProduction( production );
			#endregion

			#region production

			// On the start side a Title is followed by a Letter chain or a LetterWord chain after
			// a word separator; the Title itself does not match the part after the comma.
			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Letter-asc" ) );
			fnGetNonTerminal( "Title-default-cont" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "LetterWord-asc" ) );
			fnGetNonTerminal( "Title-default-cont" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "Title-default" ), fnGetElement( "Title-default-cont" ) );
			fnGetNonTerminal( "Title-asc" ).AddProduction( production );
			#endregion

			#region production

			// Title-range is the single external anchored range.
			production = CreateProduction( fnGetElement( "Title-asc" ) );
			fnGetNonTerminal( "Title-range" ).AddProduction( production );
			#endregion
			#region production

			// The base CreateProduction takes the parse type and two numeric arguments and may
			// return null; only a non-null result is added to detect.
			production = base.CreateProduction( parseType, 80, 80, null, fnGetElement( "Letter-range" ) );
			if( production != null )
			{ fnGetNonTerminal( "detect" ).AddProduction( production ); }
			#endregion
			#region production

			production = base.CreateProduction( parseType, 80, 80, null, fnGetElement( "LetterWord-range" ) );
			if( production != null )
			{ fnGetNonTerminal( "detect" ).AddProduction( production ); }
			#endregion
			#region production

			// The Title range is added to detect unconditionally, so detect keeps at least this
			// production when both base calls return null.
			production = CreateProduction( fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "detect" ).AddProduction( production );
			#endregion

			#region production

			// parse-none uses exactly the detect alternatives.
			production = CreateProduction( fnGetElement( "detect" ) );
			fnGetNonTerminal( "parse-none" ).AddProduction( production );
			#endregion

			#region production

			// parse-data-type accepts the Title range plus bare Letter and LetterWord ranges,
			// without the base CreateProduction wrapping that detect uses.
			production = CreateProduction( fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Letter-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "LetterWord-range" ) );
			fnGetNonTerminal( "parse-data-type" ).AddProduction( production );
			#endregion

			#region production

			// The parse-levelN-anchors sets grow cumulatively: each one contains the previous set
			// plus, at levels 1 and 2, one more anchored form.
			production = CreateProduction( fnGetElement( "external-anchored-range" ) );
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "LetterWord-range" ) );
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );
			#endregion

			#region production

			// parse-level0 accepts only the level-0 anchors: the Title range and LetterWord
			// ranges.
			production = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
			fnGetNonTerminal( "parse-level0" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
			fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( production );
			#endregion
			#region production

			// Level 1 adds SubCategory ranges to the anchors, and parse-level1 also accepts a bare
			// Letter range.
			production = CreateProduction( fnGetElement( "SubCategory-range" ) );
			fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "parse-level1-anchors" ) );
			fnGetNonTerminal( "parse-level1" ).AddProduction( production );
			#endregion
			#region production

			// Letter-range is added to parse-level1 only; parse-level2 takes just its anchor set,
			// which does not include it.
			production = CreateProduction( fnGetElement( "Letter-range" ) );
			fnGetNonTerminal( "parse-level1" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "parse-level1-anchors" ) );
			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( production );
			#endregion
			#region production

			// Level 2 adds SectionWord ranges to the anchors.
			production = CreateProduction( fnGetElement( "SectionWord-range" ) );
			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "parse-level2-anchors" ) );
			fnGetNonTerminal( "parse-level2" ).AddProduction( production );
			#endregion

			#region production

			// Level 3 adds no anchors but accepts bare Line, LineWord and Section ranges.
			production = CreateProduction( fnGetElement( "parse-level2-anchors" ) );
			fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "parse-level3-anchors" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( production );
			#endregion
			#region production

			// At this level a reference may start directly at Line or Section depth, with its
			// Letter prefix optional where the Line and Section rules allow it.
			production = CreateProduction( fnGetElement( "Line-range" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "LineWord-range" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "Section-range" ) );
			fnGetNonTerminal( "parse-level3" ).AddProduction( production );
			#endregion

			#region production

			production = CreateProduction( fnGetElement( "parse-level3-anchors" ) );
			fnGetNonTerminal( "parse-level4-anchors" ).AddProduction( production );
			#endregion
			#region production

			// Level 4 keeps the level-3 anchors and adds the SpecialLine and SpecialLineWord
			// ranges.
			production = CreateProduction( fnGetElement( "parse-level4-anchors" ) );
			fnGetNonTerminal( "parse-level4" ).AddProduction( production );
			#endregion
			#region production

			// parse-level4 does not repeat the bare Line, LineWord and Section ranges from
			// parse-level3; only the anchors carry over.
			production = CreateProduction( fnGetElement( "SpecialLine-range" ) );
			fnGetNonTerminal( "parse-level4" ).AddProduction( production );
			#endregion
			#region production

			production = CreateProduction( fnGetElement( "SpecialLineWord-range" ) );
			fnGetNonTerminal( "parse-level4" ).AddProduction( production );
			#endregion

			// The returned dictionary holds the predefined elements, the word tables, the
			// long-arabic element and every NonTerminal that fnGetElement created on demand, all
			// keyed by name.
			return dictElements;
		}
	}
}
