/*
 * Defines a grammar-driven reference data type whose values are hierarchical points of up to five
 * integers. In stored text they are written as "section.subsection", optionally followed by a
 * number-or-letter segment and then a letter segment. GenerateGrammar builds a dictionary of named
 * rules, creating each nonterminal the first time it is mentioned, and connects them to entry
 * points such as detect, parse-data-type and parse-level0 to parse-level5.
 * PointValuesFromStringData turns the stored string into an integer array, putting a 0 or 1 flag
 * at index 2 to record whether the third segment was numeric or alphabetic. PointToStringData
 * reads that flag to write the array back out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using Sytato.RichText;
using Sytato.DataTypes.Grammar;
using Wintellect.PowerCollections;
using KeyValuePairStringInt32 = System.Collections.Generic.KeyValuePair<string, int>;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Levels 1 and 2 are Arabic numbers, level 4 is a number or a letter, and level 5 is a letter.
	/// Field 3 does not hold a written segment; it holds the number/letter flag for level 4. The
	/// grammar and both string conversion methods follow this layout.
	/// </summary>
	public sealed class WaltkeHebrewSyntaxDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only forwards the name; the grammar is not built here, and Create calls Initialize after
		/// construction.
		/// </summary>
		public WaltkeHebrewSyntaxDataType( string strName )
			: base( strName )
		{
		}

		/// <summary>
		/// Start field names from the outermost level to the innermost, in the same position order
		/// as the values PointValuesFromStringData produces. Every name except start-field3 is
		/// assigned through AsField in GenerateGrammar. start-field3 is instead paired with 0 or 1
		/// in the start-field4 rules, matching the flag stored at index 2.
		/// </summary>
		protected override string[] StartHierarchy { get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; } }

		/// <summary>
		/// End-side counterpart of StartHierarchy. end-field3 likewise receives no AsField and is
		/// only paired with 0 or 1 in the end-field4 rules.
		/// </summary>
		protected override string[] EndHierarchy { get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; } }

		/// <summary>
		/// Hides the base factory. It builds the instance and runs Initialize on it before
		/// returning, so callers get an initialized data type.
		/// </summary>
		public new static DataType Create( DataTypeManager dtm, string strName )
		{
			WaltkeHebrewSyntaxDataType dt = new WaltkeHebrewSyntaxDataType( strName );
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Builds the rule set for one culture and parse type and returns every named element by
		/// name. The order is: predefined terminals, punctuation and separators, the per-level
		/// start/end number rules, then the ending/continuation/range chains from the deepest level
		/// (SubSection3) up through SubSection2, SubSection, Section and Title, and finally the
		/// entry points. When parseType is SafeAndFast, every list rule (list-separator followed by
		/// a next-item) is left out, so only single references and ranges remain.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
		{
			// Shared by both lookup helpers, so every mention of a name in the rules below
			// resolves to the same element object, and productions added later are visible to
			// rules built earlier.
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Returns the stored element for a name, or stores and returns a new empty
			// NonTerminal. This lets a rule refer to a name such as "SubSection3-range" before
			// that name's own productions are added further down.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );

			// Uses as, so a name whose stored element is not a NonTerminal would give null. Each
			// name passed to it below is created by fnGetElement, not taken from the predefined
			// entries.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

			// The predefined entries are added before any rule is built. Otherwise fnGetElement
			// could already have stored an empty NonTerminal under one of these names, and
			// Dictionary.Add would throw on the duplicate key.
			dictElements.Add( "ws",                     Whitespace );
			dictElements.Add( "upper-roman",            UpperRomanNumber );
			dictElements.Add( "lower-roman",            LowerRomanNumber );
			dictElements.Add( "arabic",                 ArabicNumber );
			dictElements.Add( "upper-letter",           UpperLetterNumber );
			dictElements.Add( "lower-letter",           LowerLetterNumber );
			// long-arabic is a three-part sequence: a number token, a comma matched with the
			// culture and parse type, and a second number token. list[1] is the comma, and its
			// value is ignored. NumericValue is first × 1000 + third, and Original concatenates
			// all three originals. For example, "12,345" gives 12 × 1000 + 345 = 12345 with
			// Original "12,345". Each number terminal parses its token with int.Parse after the
			// regex test passes.
			dictElements.Add( "long-arabic",            new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal =>
				nonTerminal.AddProduction(
					new Production<string, GrammarParsingResult>(
						list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) )
								{
									NumberStyle = NumberStyle.Arabic,
									NumericValue = ( list[0].NumericValue * 1000 ) + list[2].NumericValue
					
								},
						new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{1,2}" ) ),
						MatchString( ",", culture, parseType ),
						new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{3}" ) )
					)
				)
			) );
			// Both tables come from ValuesFromTitleTable, given a table name and a column key.
			// Title-default and SectionWord-default wrap them further down, and they act as anchor
			// words that can open a reference.
			dictElements.Add( "Title-table",            ValuesFromTitleTable( culture, parseType, "Title-table", "name" ) );
			dictElements.Add( "SectionSign-table",      ValuesFromTitleTable( culture, parseType, "SectionSign-table", "section-sign" ) );

			// Reused for each rule. Every CreateProduction result is added to its nonterminal
			// right away, before the variable is overwritten.
			Production<string, GrammarParsingResult> production;


			// Dash
			production = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchRegex( @"\p{Pd}" ),
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
			);

			// \p{Pd} matches any Unicode dash punctuation character, such as a hyphen-minus or an
			// en dash. Whitespace on either side is optional. This rule is used only through
			// range-separator.
			fnGetNonTerminal( "dash" ).AddProduction( production );

			// Period
			production = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( @"." , culture, parseType ),
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
			);

			// The period takes optional whitespace on both sides. It serves both as one
			// Section-Letter-separator alternative and as one X-Y-separator alternative.
			fnGetNonTerminal( "period" ).AddProduction( production );

			// Colon
			production = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( @":" , culture, parseType ),
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
			);

			// The colon is one of the four X-Y-separator choices between Section and SubSection.
			fnGetNonTerminal( "colon" ).AddProduction( production );

			// Semicolon (w/ ws)
			production = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( @";" , culture, parseType ),
				fnGetElement( "ws" )
			);

			// Unlike period and colon, the trailing ws here is not wrapped in AsOptional. That
			// difference separates list punctuation from the tighter separators.
			fnGetNonTerminal( "semicolon-ws" ).AddProduction( production );

			// Comma (w/ ws)
			production = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ),
				MatchString( @"," , culture, parseType ),
				fnGetElement( "ws" )
			);

			// comma-ws is shared by list-separator, X-Y-separator and X-YWord-separator. A comma
			// can therefore either start a new list item or join Section to SubSection, and the
			// surrounding rule decides which.
			fnGetNonTerminal( "comma-ws" ).AddProduction( production );

			// Optional-ws
			production = CreateProduction(
				fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty )
			);

			// Used by Section-Sign-separator and as one Section-Letter-separator alternative.
			// Because the ws is optional, the element may consume no text at all.
			fnGetNonTerminal( "optional-ws" ).AddProduction( production );

			// end-field5 = upper letter
			production = CreateProduction(
				fnGetElement( "upper-letter" ).Transform( GrammarParsingResult.AsField( "end-field5" ) )
			);

			// The deepest level accepts an uppercase or lowercase letter, and both are assigned to
			// end-field5. PointToStringData always writes this level in lowercase.
			fnGetNonTerminal( "end-SubSection3-default" ).AddProduction( production );

			// end-field5 = lower letter
			production = CreateProduction(
				fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field5" ) )
			);

			// Second alternative for the same nonterminal, so either letter case is tried.
			fnGetNonTerminal( "end-SubSection3-default" ).AddProduction( production );

			// start-field5 = upper letter
			production = CreateProduction(
				fnGetElement( "upper-letter" ).Transform( GrammarParsingResult.AsField( "start-field5" ) )
			);

			// Start-side mirror of the level-5 letter rules above.
			fnGetNonTerminal( "start-SubSection3-default" ).AddProduction( production );

			// start-field5 = lower letter
			production = CreateProduction(
				fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field5" ) )
			);

			// Second start-side letter alternative.
			fnGetNonTerminal( "start-SubSection3-default" ).AddProduction( production );

			// end-field4 1.1.1.A
			production = CreateProduction( parseType, null, null, new[]{ new KeyValuePairStringInt32( "end-field3", 1 ) },
				fnGetElement( "upper-letter" ).Transform( GrammarParsingResult.AsField( "end-field4" ) )
			);

			// This CreateProduction overload pairs end-field3 with 1 for both letter forms and
			// with 0 for the Arabic form. That is the same 0/1 flag PointValuesFromStringData
			// stores at index 2 and PointToStringData tests. The overload can return null, so the
			// rule is added only when one is produced.
			if ( production != null )
				fnGetNonTerminal( "end-SubSection2-default" ).AddProduction( production );

			// end-field4 1.1.1.b
			production = CreateProduction( parseType, null, null, new[]{ new KeyValuePairStringInt32( "end-field3", 1 ) },
				fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "end-field4" ) )
			);

			// Lowercase letter alternative for level 4, also paired with end-field3 = 1.
			if ( production != null )
				fnGetNonTerminal( "end-SubSection2-default" ).AddProduction( production );

			// end-field4 1.1.1.1
			production = CreateProduction( parseType, null, null, new[]{ new KeyValuePairStringInt32( "end-field3", 0 ) },
				fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field4" ) )
			);

			// Arabic alternative for level 4, paired with end-field3 = 0, which makes
			// PointToStringData write the value as digits.
			if ( production != null )
				fnGetNonTerminal( "end-SubSection2-default" ).AddProduction( production );

			// start-field4 1.1.1.A
			production = CreateProduction( parseType, null, null, new[]{ new KeyValuePairStringInt32( "start-field3", 1 ) },
				fnGetElement( "upper-letter" ).Transform( GrammarParsingResult.AsField( "start-field4" ) )
			);

			// Start-side version of the uppercase level-4 rule, with start-field3 = 1.
			if ( production != null )
				fnGetNonTerminal( "start-SubSection2-default" ).AddProduction( production );

			// start-field4 1.1.1.b
			production = CreateProduction( parseType, null, null, new[]{ new KeyValuePairStringInt32( "start-field3", 1 ) },
				fnGetElement( "lower-letter" ).Transform( GrammarParsingResult.AsField( "start-field4" ) )
			);

			// Start-side lowercase level-4 rule, with start-field3 = 1.
			if ( production != null )
				fnGetNonTerminal( "start-SubSection2-default" ).AddProduction( production );

			// start-field4 1.1.1.1
			production = CreateProduction( parseType, null, null, new[]{ new KeyValuePairStringInt32( "start-field3", 0 ) },
				fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field4" ) )
			);

			// Start-side Arabic level-4 rule, with start-field3 = 0.
			if ( production != null )
				fnGetNonTerminal( "start-SubSection2-default" ).AddProduction( production );

			// end-field2 1.1
			production = CreateProduction(
				fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) )
			);

			// SubSection (field 2) accepts only Arabic numbers.
			fnGetNonTerminal( "end-SubSection-default" ).AddProduction( production );

			// start-field2 1.1
			production = CreateProduction(
				fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) )
			);

			fnGetNonTerminal( "start-SubSection-default" ).AddProduction( production );

			// end-field1 1
			production = CreateProduction(
				fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field1" ) )
			);

			// Section (field 1) also accepts only Arabic numbers.
			fnGetNonTerminal( "end-Section-default" ).AddProduction( production );

			// start-field1 1
			production = CreateProduction(
				fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field1" ) )
			);

			fnGetNonTerminal( "start-Section-default" ).AddProduction( production );

			// SectionWord
			production = CreateProduction(
				fnGetElement( "SectionSign-table" )
			);

			// A section-sign word from the table, which opens an internally anchored reference.
			fnGetNonTerminal( "SectionWord-default" ).AddProduction( production );

			// Title
			production = CreateProduction(
				fnGetElement( "Title-table" )
			);

			// A title word from the table, which opens an externally anchored reference.
			fnGetNonTerminal( "Title-default" ).AddProduction( production );


			// Section-Sign-separator
			production = CreateProduction(
				fnGetElement( "optional-ws" )
			);

			// Between the section-sign word and the Section number, whitespace is optional.
			fnGetNonTerminal( "Section-Sign-separator" ).AddProduction( production );

			// Section-Letter-separator
			production = CreateProduction(
				fnGetElement( "optional-ws" )
			);

			// Section-Letter-separator joins SubSection to SubSection2 and SubSection2 to
			// SubSection3. This first alternative allows nothing but optional whitespace.
			fnGetNonTerminal( "Section-Letter-separator" ).AddProduction( production );

			// Section-Letter-separator
			production = CreateProduction(
				fnGetElement( "period" )
			);

			// Second alternative: a period, so a dotted form is also accepted between these deeper
			// levels.
			fnGetNonTerminal( "Section-Letter-separator" ).AddProduction( production );

			// list-separator
			production = CreateProduction(
				fnGetElement( "semicolon-ws" )
			);

			// List items may be separated by a semicolon or a comma, each followed by ws. Both
			// alternatives are used only by the list rules, which are dropped under SafeAndFast.
			fnGetNonTerminal( "list-separator" ).AddProduction( production );

			// list-separator
			production = CreateProduction(
				fnGetElement( "comma-ws" )
			);

			fnGetNonTerminal( "list-separator" ).AddProduction( production );

			// range-separator
			production = CreateProduction(
				fnGetElement( "dash" )
			);

			// A dash, with optional surrounding whitespace, is the only range separator.
			fnGetNonTerminal( "range-separator" ).AddProduction( production );

			// X-Y-separator
			production = CreateProduction(
				fnGetElement( "ws" )
			);

			// X-Y-separator joins Section to SubSection. It has four alternatives: whitespace,
			// comma, colon or period. For example, "3:2" and "3.2" both parse to start-field1 = 3
			// and start-field2 = 2.
			fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );

			// X-Y-separator
			production = CreateProduction(
				fnGetElement( "comma-ws" )
			);

			fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );

			// X-Y-separator
			production = CreateProduction(
				fnGetElement( "colon" )
			);

			fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );

			// X-Y-separator
			production = CreateProduction(
				fnGetElement( "period" )
			);

			fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );

			// XWord-Y-separator
			production = CreateProduction(
				fnGetElement( "ws" )
			);

			fnGetNonTerminal( "XWord-Y-separator" ).AddProduction( production );

			// X-YWord-separator
			production = CreateProduction(
				fnGetElement( "ws" )
			);

			// X-YWord-separator joins a Title word to what follows it, using either whitespace or
			// a comma with whitespace.
			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );

			// X-YWord-separator
			production = CreateProduction(
				fnGetElement( "comma-ws" )
			);

			fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );


			// internal-anchored-ending
			production = CreateProduction(
				fnGetElement( "SectionWord-ending" )
			);

			// An internal anchor starts with a section-sign word; SectionWord-ending is its
			// end-of-range form.
			fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( production );

			// internal-anchored-range
			production = CreateProduction(
				fnGetElement( "SectionWord-range" )
			);

			// Range form of the internal anchor, starting with a section-sign word.
			fnGetNonTerminal( "internal-anchored-range" ).AddProduction( production );


			// external-anchored-ending
			production = CreateProduction(
				fnGetElement( "Title-ending" )
			);

			// An external anchor starts with a Title word.
			fnGetNonTerminal( "external-anchored-ending" ).AddProduction( production );

			// external-anchored-range
			production = CreateProduction(
				fnGetElement( "Title-range" )
			);

			// Range form of the external anchor.
			fnGetNonTerminal( "external-anchored-range" ).AddProduction( production );


			// anchored-ending
			production = CreateProduction(
				fnGetElement( "internal-anchored-ending" )
			);

			// anchored-ending and anchored-range each choose between the internal and external
			// forms. The next-* and more-* rules use them so that a list item or a range end can
			// restart with an anchor word instead of continuing at the current level.
			fnGetNonTerminal( "anchored-ending" ).AddProduction( production );

			// anchored-ending
			production = CreateProduction(
				fnGetElement( "external-anchored-ending" )
			);

			fnGetNonTerminal( "anchored-ending" ).AddProduction( production );

			// anchored-range
			production = CreateProduction(
				fnGetElement( "internal-anchored-range" )
			);

			// Range counterpart of anchored-ending, with the same two alternatives.
			fnGetNonTerminal( "anchored-range" ).AddProduction( production );

			// anchored-range
			production = CreateProduction(
				fnGetElement( "external-anchored-range" )
			);

			fnGetNonTerminal( "anchored-range" ).AddProduction( production );



			// SectionWord-default-ending-cont
			production = CreateProduction(
				fnGetElement( "Section-Sign-separator" ),
				fnGetElement( "Section-ending-asc" )
			);

			// After the section-sign word and its separator, an ending continues with a full
			// Section-ending-asc, meaning a Section number and possibly deeper levels.
			fnGetNonTerminal( "SectionWord-default-ending-cont" ).AddProduction( production );

			// SectionWord-ending-asc
			production = CreateProduction(
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "SectionWord-default-ending-cont" )
			);

			// Sequence of the section-sign word followed by the continuation above.
			fnGetNonTerminal( "SectionWord-ending-asc" ).AddProduction( production );

			// SectionWord-ending
			production = CreateProduction(
				fnGetElement( "SectionWord-ending-asc" )
			);

			fnGetNonTerminal( "SectionWord-ending" ).AddProduction( production );


			// SectionWord-default-cont
			production = CreateProduction(
				fnGetElement( "Section-Sign-separator" ),
				fnGetElement( "Section-asc" )
			);

			// Start-side counterpart of the rule above: sign separator, then Section-asc.
			fnGetNonTerminal( "SectionWord-default-cont" ).AddProduction( production );

			// SectionWord-asc
			production = CreateProduction(
				fnGetElement( "SectionWord-default" ),
				fnGetElement( "SectionWord-default-cont" )
			);

			// The section-sign word followed by the start-side continuation.
			fnGetNonTerminal( "SectionWord-asc" ).AddProduction( production );

			// SectionWord-range
			production = CreateProduction(
				fnGetElement( "SectionWord-asc" )
			);

			// A range anchored by a section-sign word; it is also a parse-level0-anchors
			// alternative.
			fnGetNonTerminal( "SectionWord-range" ).AddProduction( production );



			// next-SubSection3
			production = CreateProduction(
				fnGetElement( "anchored-range" )
			);

			// One list item after a separator at the deepest level. It can be a freshly anchored
			// reference or another SubSection3-range, and that range may restate higher levels
			// through desc-from-SubSection3.
			fnGetNonTerminal( "next-SubSection3" ).AddProduction( production );

			// next-SubSection3
			production = CreateProduction(
				fnGetElement( "SubSection3-range" )
			);

			fnGetNonTerminal( "next-SubSection3" ).AddProduction( production );

			// The list rule is added only outside SafeAndFast. In SafeAndFast mode,
			// more-SubSection3-ending keeps only the 'undefined' alternative below.
			if ( parseType != ParseType.SafeAndFast )
			{
				// more-SubSection3-ending
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-SubSection3" ).Transform( GrammarParsingResult.AsNext )
				);

				fnGetNonTerminal( "more-SubSection3-ending" ).AddProduction( production );
			}

			// more-SubSection3-ending
			production = CreateProduction(
				fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
			);

			// No productions are added to 'undefined' in this method. Wrapped in AsOptional, it
			// contributes GrammarParsingResult.Empty, so more-SubSection3-ending still has an
			// alternative in every parse type.
			fnGetNonTerminal( "more-SubSection3-ending" ).AddProduction( production );


			// SubSection3-ending-cont
			production = CreateProduction(
				fnGetElement( "more-SubSection3-ending" ).AsOptional( GrammarParsingResult.Empty )
			);

			// Makes the whole ending continuation optional.
			fnGetNonTerminal( "SubSection3-ending-cont" ).AddProduction( production );



			// SubSection3-default-ending-cont
			production = CreateProduction(
				fnGetElement( "SubSection3-ending-cont" )
			);

			// SubSection3 is the deepest level, so its ending continuation has only this
			// alternative. The higher levels add a second alternative that descends through a
			// separator into the next level's -asc rule.
			fnGetNonTerminal( "SubSection3-default-ending-cont" ).AddProduction( production );



			// desc-from-SubSection3-ending
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection2-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "end-SubSection2-default" ),
				fnGetElement( "Section-Letter-separator" )
			);

			// The higher-level prefix written before a level-5 end letter. For an end written
			// "1.2.b.c", desc-from-SubSection-ending takes "1." (end-field1). end-SubSection takes
			// "2", then a separator. end-SubSection2-default takes "b" (end-field4, flag 1), then
			// another separator. SubSection3-ending-asc then reads "c" as end-field5.
			fnGetNonTerminal( "desc-from-SubSection3-ending" ).AddProduction( production );


			// SubSection3-ending-asc
			production = CreateProduction(
				fnGetElement( "end-SubSection3-default" ),
				fnGetElement( "SubSection3-default-ending-cont" )
			);

			// The level-5 end letter followed by its optional list continuation.
			fnGetNonTerminal( "SubSection3-ending-asc" ).AddProduction( production );



			// SubSection3-ending
			production = CreateProduction(
				fnGetElement( "anchored-ending" )
			);

			// A range end at level 5 may be an anchored reference instead of a bare letter.
			fnGetNonTerminal( "SubSection3-ending" ).AddProduction( production );

			// SubSection3-ending
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection3-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "SubSection3-ending-asc" )
			);

			// The optional prefix lets a range end restate any of the higher levels before the
			// letter.
			fnGetNonTerminal( "SubSection3-ending" ).AddProduction( production );



			// The list rule is again added only outside SafeAndFast. The two range rules after it
			// are always added: a dash followed by either an anchored ending or a
			// SubSection3-ending.
			if ( parseType != ParseType.SafeAndFast )
			{
				// more-SubSection3
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-SubSection3" ).Transform( GrammarParsingResult.AsNext )
				);

				fnGetNonTerminal( "more-SubSection3" ).AddProduction( production );
			}

			// more-SubSection3
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" )
			);

			fnGetNonTerminal( "more-SubSection3" ).AddProduction( production );

			// more-SubSection3
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "SubSection3-ending" )
			);

			fnGetNonTerminal( "more-SubSection3" ).AddProduction( production );


			// SubSection3-cont
			production = CreateProduction(
				fnGetElement( "more-SubSection3" ).AsOptional( GrammarParsingResult.Empty )
			);
			
			// The start-side continuation is optional, so a single letter with no list or range is
			// accepted.
			fnGetNonTerminal( "SubSection3-cont" ).AddProduction( production );


			// SubSection3-default-cont
			production = CreateProduction(
				fnGetElement( "SubSection3-cont" )
			);

			// Like the ending side, the deepest level has no deeper -asc alternative here.
			fnGetNonTerminal( "SubSection3-default-cont" ).AddProduction( production );


			// desc-from-SubSection3
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection2" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "start-SubSection2-default" ),
				fnGetElement( "Section-Letter-separator" )
			);

			// The higher-level prefix before a level-5 start letter. It is the start-side mirror
			// of desc-from-SubSection3-ending.
			fnGetNonTerminal( "desc-from-SubSection3" ).AddProduction( production );



			// SubSection3-asc
			production = CreateProduction(
				fnGetElement( "start-SubSection3-default" ),
				fnGetElement( "SubSection3-default-cont" )
			);

			// A start letter followed by its optional list or range continuation.
			fnGetNonTerminal( "SubSection3-asc" ).AddProduction( production );


			// SubSection3-range
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection3" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "SubSection3-asc" )
			);

			// For "1.2.b.c-d", the prefix sets start fields 1, 2 and 4. "c" is start-field5, and
			// "-d" goes through more-SubSection3 to end-field5 = d.
			fnGetNonTerminal( "SubSection3-range" ).AddProduction( production );


			// next-SubSection2
			production = CreateProduction(
				fnGetElement( "anchored-range" )
			);

			// List item at level 4: either an anchored reference or another SubSection2-range.
			fnGetNonTerminal( "next-SubSection2" ).AddProduction( production );

			// next-SubSection2
			production = CreateProduction(
				fnGetElement( "SubSection2-range" )
			);

			fnGetNonTerminal( "next-SubSection2" ).AddProduction( production );


			// The list continuation for level-4 endings exists only outside SafeAndFast.
			if ( parseType != ParseType.SafeAndFast )
			{
				// more-SubSection2-ending
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-SubSection2" ).Transform( GrammarParsingResult.AsNext )
				);

				fnGetNonTerminal( "more-SubSection2-ending" ).AddProduction( production );
			}

			// more-SubSection2-ending
			production = CreateProduction(
				fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
			);

			// Same 'undefined' optional alternative as at level 5, so more-SubSection2-ending
			// always has at least one production.
			fnGetNonTerminal( "more-SubSection2-ending" ).AddProduction( production );


			// SubSection2-ending-cont
			production = CreateProduction(
				fnGetElement( "more-SubSection2-ending" ).AsOptional( GrammarParsingResult.Empty )
			);

			fnGetNonTerminal( "SubSection2-ending-cont" ).AddProduction( production );


			// SubSection2-default-ending-cont
			production = CreateProduction(
				fnGetElement( "SubSection2-ending-cont" )
			);

			fnGetNonTerminal( "SubSection2-default-ending-cont" ).AddProduction( production );

			// SubSection2-default-ending-cont
			production = CreateProduction(
				fnGetElement( "Section-Letter-separator" ),
				fnGetElement( "SubSection3-ending-asc" )
			);

			// Second continuation: a Section-Letter-separator followed by SubSection3-ending-asc.
			// This lets an ending at level 4 go on down to a level-5 letter.
			fnGetNonTerminal( "SubSection2-default-ending-cont" ).AddProduction( production );


			// desc-some-from-SubSection2-ending
			production = CreateProduction(
				fnGetElement( "end-SubSection-default" ),
				fnGetElement( "Section-Letter-separator" )
			);

			// Prefix that restates only the SubSection number before a level-4 end.
			fnGetNonTerminal( "desc-some-from-SubSection2-ending" ).AddProduction( production );


			// desc-all-from-SubSection2-ending
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection-ending" ),
				fnGetElement( "end-SubSection-default" ),
				fnGetElement( "Section-Letter-separator" )
			);

			// Prefix that restates both Section and SubSection; unlike
			// desc-from-SubSection2-ending below, the Section part is required here.
			fnGetNonTerminal( "desc-all-from-SubSection2-ending" ).AddProduction( production );


			// desc-from-SubSection2-ending
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "end-SubSection-default" ),
				fnGetElement( "Section-Letter-separator" )
			);

			// Here the Section part is optional. This rule is used only inside
			// desc-from-SubSection3-ending.
			fnGetNonTerminal( "desc-from-SubSection2-ending" ).AddProduction( production );



			// SubSection2-ending-asc
			production = CreateProduction(
				fnGetElement( "end-SubSection2-default" ),
				fnGetElement( "SubSection2-default-ending-cont" )
			);

			// The level-4 end value followed by a continuation that may descend to level 5.
			fnGetNonTerminal( "SubSection2-ending-asc" ).AddProduction( production );



			// SubSection2-ending
			production = CreateProduction(
				fnGetElement( "anchored-ending" )
			);

			fnGetNonTerminal( "SubSection2-ending" ).AddProduction( production );

			// SubSection2-ending
			production = CreateProduction(
				fnGetElement( "desc-some-from-SubSection2-ending" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "end-SubSection2-default" ),
				fnGetElement( "more-SubSection2-ending" ).AsOptional( GrammarParsingResult.Empty )
			);

			// The second alternative allows an optional SubSection prefix but cannot descend to
			// level 5. Descent is possible only through the third alternative, which requires the
			// full Section and SubSection prefix.
			fnGetNonTerminal( "SubSection2-ending" ).AddProduction( production );

			// SubSection2-ending
			production = CreateProduction(
				fnGetElement( "desc-all-from-SubSection2-ending" ),
				fnGetElement( "SubSection2-ending-asc" )
			);

			fnGetNonTerminal( "SubSection2-ending" ).AddProduction( production );



			if ( parseType != ParseType.SafeAndFast )
			{
				// more-SubSection2
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-SubSection2" ).Transform( GrammarParsingResult.AsNext )
				);

				// The level-4 list rule is added only outside SafeAndFast.
				fnGetNonTerminal( "more-SubSection2" ).AddProduction( production );
			}

			// more-SubSection2
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" )
			);

			fnGetNonTerminal( "more-SubSection2" ).AddProduction( production );

			// more-SubSection2
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "SubSection2-ending" )
			);

			// A range from level 4 ends either with an anchored reference or with a
			// SubSection2-ending, which can itself restate SubSection or Section.
			fnGetNonTerminal( "more-SubSection2" ).AddProduction( production );


			// SubSection2-cont
			production = CreateProduction(
				fnGetElement( "more-SubSection2" ).AsOptional( GrammarParsingResult.Empty )
			);
			
			// The whole continuation is optional, so a single level-4 value stands alone.
			fnGetNonTerminal( "SubSection2-cont" ).AddProduction( production );


			// SubSection2-default-cont
			production = CreateProduction(
				fnGetElement( "SubSection2-cont" )
			);

			fnGetNonTerminal( "SubSection2-default-cont" ).AddProduction( production );

			// SubSection2-default-cont
			production = CreateProduction(
				fnGetElement( "Section-Letter-separator" ),
				fnGetElement( "SubSection3-asc" )
			);

			// Descends from level 4 to a level-5 start letter through Section-Letter-separator.
			fnGetNonTerminal( "SubSection2-default-cont" ).AddProduction( production );


			// desc-some-from-SubSection2
			production = CreateProduction(
				fnGetElement( "start-SubSection-default" ),
				fnGetElement( "Section-Letter-separator" )
			);

			// Start-side prefix restating only the SubSection number.
			fnGetNonTerminal( "desc-some-from-SubSection2" ).AddProduction( production );


			// desc-all-from-SubSection2
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection" ),
				fnGetElement( "start-SubSection-default" ),
				fnGetElement( "Section-Letter-separator" )
			);

			// Start-side prefix restating both Section and SubSection.
			fnGetNonTerminal( "desc-all-from-SubSection2" ).AddProduction( production );


			// desc-from-SubSection2
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "start-SubSection-default" ),
				fnGetElement( "Section-Letter-separator" )
			);

			// Prefix with an optional Section part; it is used only by desc-from-SubSection3.
			fnGetNonTerminal( "desc-from-SubSection2" ).AddProduction( production );


			// SubSection2-asc
			production = CreateProduction(
				fnGetElement( "start-SubSection2-default" ),
				fnGetElement( "SubSection2-default-cont" )
			);

			// A level-4 start value followed by a continuation that may descend to level 5.
			fnGetNonTerminal( "SubSection2-asc" ).AddProduction( production );


			// SubSection2-range
			production = CreateProduction(
				fnGetElement( "desc-some-from-SubSection2" ).AsOptional( GrammarParsingResult.Empty ),
				fnGetElement( "start-SubSection2-default" ),
				fnGetElement( "more-SubSection2" ).AsOptional( GrammarParsingResult.Empty )
			);

			// The same split as SubSection2-ending: with only a SubSection prefix the range stays
			// at level 4, and descending to level 5 needs the full prefix.
			fnGetNonTerminal( "SubSection2-range" ).AddProduction( production );

			// SubSection2-range
			production = CreateProduction(
				fnGetElement( "desc-all-from-SubSection2" ),
				fnGetElement( "SubSection2-asc" )
			);

			fnGetNonTerminal( "SubSection2-range" ).AddProduction( production );



			// next-SubSection
			production = CreateProduction(
				fnGetElement( "anchored-range" )
			);

			// List item at SubSection level: an anchored reference or another SubSection-range.
			fnGetNonTerminal( "next-SubSection" ).AddProduction( production );

			// next-SubSection
			production = CreateProduction(
				fnGetElement( "SubSection-range" )
			);

			fnGetNonTerminal( "next-SubSection" ).AddProduction( production );


			// The list continuation for SubSection endings exists only outside SafeAndFast.
			if ( parseType != ParseType.SafeAndFast )
			{
				// more-SubSection-ending
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-SubSection" ).Transform( GrammarParsingResult.AsNext )
				);

				fnGetNonTerminal( "more-SubSection-ending" ).AddProduction( production );
			}

			// more-SubSection-ending
			production = CreateProduction(
				fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
			);

			// Same empty 'undefined' alternative, so more-SubSection-ending always has at least
			// one production.
			fnGetNonTerminal( "more-SubSection-ending" ).AddProduction( production );


			// SubSection-ending-cont
			production = CreateProduction(
				fnGetElement( "more-SubSection-ending" ).AsOptional( GrammarParsingResult.Empty )
			);

			fnGetNonTerminal( "SubSection-ending-cont" ).AddProduction( production );


			// SubSection-default-ending-cont
			production = CreateProduction(
				fnGetElement( "SubSection-ending-cont" )
			);

			fnGetNonTerminal( "SubSection-default-ending-cont" ).AddProduction( production );

			// SubSection-default-ending-cont
			production = CreateProduction(
				fnGetElement( "Section-Letter-separator" ),
				fnGetElement( "SubSection2-ending-asc" )
			);

			// Descends from a SubSection end through Section-Letter-separator into a level-4
			// ending.
			fnGetNonTerminal( "SubSection-default-ending-cont" ).AddProduction( production );


			// desc-from-SubSection-ending
			production = CreateProduction(
				fnGetElement( "end-Section-default" ),
				fnGetElement( "X-Y-separator" )
			);

			// The Section prefix before a SubSection end uses X-Y-separator, not
			// Section-Letter-separator.
			fnGetNonTerminal( "desc-from-SubSection-ending" ).AddProduction( production );



			// SubSection-ending-asc
			production = CreateProduction(
				fnGetElement( "end-SubSection-default" ),
				fnGetElement( "SubSection-default-ending-cont" )
			);

			fnGetNonTerminal( "SubSection-ending-asc" ).AddProduction( production );



			// SubSection-ending
			production = CreateProduction(
				fnGetElement( "anchored-ending" )
			);

			fnGetNonTerminal( "SubSection-ending" ).AddProduction( production );

			// SubSection-ending
			production = CreateProduction(
				fnGetElement( "end-SubSection-default" ),
				fnGetElement( "more-SubSection-ending" ).AsOptional( GrammarParsingResult.Empty )
			);

			// A bare SubSection end with an optional list continuation. In "3.2-4", this
			// alternative reads "4" as end-field2, and no end-field1 is produced.
			fnGetNonTerminal( "SubSection-ending" ).AddProduction( production );

			// SubSection-ending
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection-ending" ),
				fnGetElement( "SubSection-ending-asc" )
			);

			// A full Section-prefixed end that can descend to deeper levels.
			fnGetNonTerminal( "SubSection-ending" ).AddProduction( production );



			if ( parseType != ParseType.SafeAndFast )
			{
				// more-SubSection
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-SubSection" ).Transform( GrammarParsingResult.AsNext )
				);

				// The SubSection list rule is added only outside SafeAndFast.
				fnGetNonTerminal( "more-SubSection" ).AddProduction( production );
			}

			// more-SubSection
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" )
			);

			fnGetNonTerminal( "more-SubSection" ).AddProduction( production );

			// more-SubSection
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "SubSection-ending" )
			);

			// In "3.2-4", the dash and "4" are read here as range-separator plus
			// SubSection-ending.
			fnGetNonTerminal( "more-SubSection" ).AddProduction( production );


			// SubSection-cont
			production = CreateProduction(
				fnGetElement( "more-SubSection" ).AsOptional( GrammarParsingResult.Empty )
			);
			
			fnGetNonTerminal( "SubSection-cont" ).AddProduction( production );


			// SubSection-default-cont
			production = CreateProduction(
				fnGetElement( "SubSection-cont" )
			);

			// Continuation at SubSection level alone.
			fnGetNonTerminal( "SubSection-default-cont" ).AddProduction( production );
			
			// SubSection-default-cont
			production = CreateProduction(
				fnGetElement( "Section-Letter-separator" ),
				fnGetElement( "SubSection2-asc" )
			);

			// Descends from SubSection through Section-Letter-separator into level 4.
			fnGetNonTerminal( "SubSection-default-cont" ).AddProduction( production );


			// desc-from-SubSection
			production = CreateProduction(
				fnGetElement( "start-Section-default" ),
				fnGetElement( "X-Y-separator" )
			);

			// The Section number plus X-Y-separator, restated before a SubSection start.
			fnGetNonTerminal( "desc-from-SubSection" ).AddProduction( production );

			// SubSection-asc
			production = CreateProduction(
				fnGetElement( "start-SubSection-default" ),
				fnGetElement( "SubSection-default-cont" )
			);

			// A SubSection start number followed by its continuation.
			fnGetNonTerminal( "SubSection-asc" ).AddProduction( production );



			// SubSection-range
			production = CreateProduction(
				fnGetElement( "start-SubSection-default" ),
				fnGetElement( "more-SubSection" ).AsOptional( GrammarParsingResult.Empty )
			);

			// A bare SubSection start, used when a list item continues at this level without
			// restating the Section.
			fnGetNonTerminal( "SubSection-range" ).AddProduction( production );

			// SubSection-range
			production = CreateProduction(
				fnGetElement( "desc-from-SubSection" ),
				fnGetElement( "SubSection-asc" )
			);

			// A Section-prefixed SubSection start that can descend further.
			fnGetNonTerminal( "SubSection-range" ).AddProduction( production );



			// next-Section
			production = CreateProduction(
				fnGetElement( "anchored-range" )
			);

			// List item at Section level: an anchored reference or another Section-range.
			fnGetNonTerminal( "next-Section" ).AddProduction( production );

			// next-Section
			production = CreateProduction(
				fnGetElement( "Section-range" )
			);

			fnGetNonTerminal( "next-Section" ).AddProduction( production );


			// The Section list continuation exists only outside SafeAndFast.
			if ( parseType != ParseType.SafeAndFast )
			{
				// more-Section-ending
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext )
				);

				fnGetNonTerminal( "more-Section-ending" ).AddProduction( production );
			}

			// more-Section-ending
			production = CreateProduction(
				fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
			);

			// The same optional 'undefined' alternative as at the lower levels.
			fnGetNonTerminal( "more-Section-ending" ).AddProduction( production );


			// Section-ending-cont
			production = CreateProduction(
				fnGetElement( "more-Section-ending" ).AsOptional( GrammarParsingResult.Empty )
			);

			fnGetNonTerminal( "Section-ending-cont" ).AddProduction( production );


			// Section-default-ending-cont
			production = CreateProduction(
				fnGetElement( "Section-ending-cont" )
			);

			fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( production );

			// Section-default-ending-cont
			production = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "SubSection-ending-asc" )
			);

			// Descends from a Section end through X-Y-separator into a SubSection ending.
			fnGetNonTerminal( "Section-default-ending-cont" ).AddProduction( production );


			// Section-ending-asc
			production = CreateProduction(
				fnGetElement( "end-Section-default" ),
				fnGetElement( "Section-default-ending-cont" )
			);

			// The Section end number followed by its continuation.
			fnGetNonTerminal( "Section-ending-asc" ).AddProduction( production );



			// Section-ending
			production = CreateProduction(
				fnGetElement( "Section-ending-asc" )
			);

			// Section is the top numeric level, so its ending has no prefix alternative.
			fnGetNonTerminal( "Section-ending" ).AddProduction( production );



			// The Section list rule is added only outside SafeAndFast.
			if ( parseType != ParseType.SafeAndFast )
			{
				// more-Section
				production = CreateProduction(
					fnGetElement( "list-separator" ),
					fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext )
				);

				fnGetNonTerminal( "more-Section" ).AddProduction( production );
			}

			// more-Section
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "anchored-ending" )
			);

			fnGetNonTerminal( "more-Section" ).AddProduction( production );

			// more-Section
			production = CreateProduction(
				fnGetElement( "range-separator" ),
				fnGetElement( "Section-ending" )
			);

			// A Section range may end with a Section-ending, or with an anchored ending added just
			// above.
			fnGetNonTerminal( "more-Section" ).AddProduction( production );


			// Section-cont
			production = CreateProduction(
				fnGetElement( "more-Section" ).AsOptional( GrammarParsingResult.Empty )
			);
			
			fnGetNonTerminal( "Section-cont" ).AddProduction( production );


			// Section-default-cont
			production = CreateProduction(
				fnGetElement( "Section-cont" )
			);

			// Continuation at Section level alone.
			fnGetNonTerminal( "Section-default-cont" ).AddProduction( production );
			

			// Section-default-cont
			production = CreateProduction(
				fnGetElement( "X-Y-separator" ),
				fnGetElement( "SubSection-asc" )
			);

			// In "3.2-4", X-Y-separator consumes ".", and SubSection-asc reads "2" as start-field2
			// and then the "-4" range.
			fnGetNonTerminal( "Section-default-cont" ).AddProduction( production );


			// Section-asc
			production = CreateProduction(
				fnGetElement( "start-Section-default" ),
				fnGetElement( "Section-default-cont" )
			);

			// Section start number followed by its continuation; with "3.2-4" this sets
			// start-field1 = 3.
			fnGetNonTerminal( "Section-asc" ).AddProduction( production );


			// Section-range
			production = CreateProduction(
				fnGetElement( "Section-asc" )
			);

			// Section-range has no higher-level prefix, so it always begins with the Section
			// number.
			fnGetNonTerminal( "Section-range" ).AddProduction( production );



			// Title-default-ending-cont
			production = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "SectionWord-ending-asc" )
			);

			// After a Title word and X-YWord-separator, an ending continues with either a
			// section-sign form or a bare Section form.
			fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( production );

			// Title-default-ending-cont
			production = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "Section-ending-asc" )
			);

			fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction( production );


			// Title-ending-asc
			production = CreateProduction(
				fnGetElement( "Title-default" ),
				fnGetElement( "Title-default-ending-cont" )
			);

			// The Title word followed by the ending continuation.
			fnGetNonTerminal( "Title-ending-asc" ).AddProduction( production );


			// Title-ending
			production = CreateProduction(
				fnGetElement( "Title-ending-asc" )
			);

			fnGetNonTerminal( "Title-ending" ).AddProduction( production );


			// Title-default-cont
			production = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "SectionWord-asc" )
			);

			// Start-side version: after the Title word, either a section-sign range or a Section
			// range.
			fnGetNonTerminal( "Title-default-cont" ).AddProduction( production );

			// Title-default-cont
			production = CreateProduction(
				fnGetElement( "X-YWord-separator" ),
				fnGetElement( "Section-asc" )
			);

			fnGetNonTerminal( "Title-default-cont" ).AddProduction( production );


			// Title-asc
			production = CreateProduction(
				fnGetElement( "Title-default" ),
				fnGetElement( "Title-default-cont" )
			);

			// The Title word followed by the start-side continuation.
			fnGetNonTerminal( "Title-asc" ).AddProduction( production );


			// Title-range
			production = CreateProduction(
				fnGetElement( "Title-asc" )
			);

			// Title-range is what external-anchored-range resolves to.
			fnGetNonTerminal( "Title-range" ).AddProduction( production );



			// detect
			production = CreateProduction(
				parseType, 80, 80, null,
				fnGetElement( "Section-range" )
			);

			// The Section-range alternative of detect goes through the conditional
			// CreateProduction overload with two numeric arguments. If that returns null, detect
			// keeps only the Title-anchored alternative added next.
			if ( production != null )
				fnGetNonTerminal( "detect" ).AddProduction( production );

			// detect
			production = CreateProduction(
				fnGetElement( "external-anchored-range" )
			);

			// Always added, so detect can still match references that begin with a Title word.
			fnGetNonTerminal( "detect" ).AddProduction( production );
			
			
			// parse-none
			production = CreateProduction(
				fnGetElement( "detect" )
			);

			// parse-none delegates entirely to detect.
			fnGetNonTerminal( "parse-none" ).AddProduction( production );



			// parse-data-type
			production = CreateProduction(
				fnGetElement( "external-anchored-range" )
			);

			// parse-data-type accepts a Title-anchored range or a bare Section range.
			fnGetNonTerminal( "parse-data-type" ).AddProduction( production );

			// parse-data-type
			production = CreateProduction(
				fnGetElement( "Section-range" )
			);

			fnGetNonTerminal( "parse-data-type" ).AddProduction( production );



			// parse-level0-anchors
			production = CreateProduction(
				fnGetElement( "external-anchored-range" )
			);

			// The level-0 anchors are Title-anchored and section-sign-anchored ranges, and every
			// higher anchor set includes them through the chain below.
			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );
			
			// parse-level0-anchors
			production = CreateProduction(
				fnGetElement( "SectionWord-range" )
			);

			fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );

			// parse-level0
			production = CreateProduction(
				fnGetElement( "parse-level0-anchors" )
			);

			// At level 0 only anchored references are accepted.
			fnGetNonTerminal( "parse-level0" ).AddProduction( production );



			// parse-level1-anchors
			production = CreateProduction(
				fnGetElement( "parse-level0-anchors" )
			);

			// Each parse-levelN-anchors rule has a single production pointing at the previous
			// level's anchors, so the anchor set is the same at every level.
			fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( production );
			
			// parse-level1
			production = CreateProduction(
				fnGetElement( "parse-level1-anchors" )
			);

			fnGetNonTerminal( "parse-level1" ).AddProduction( production );

			// parse-level1
			production = CreateProduction(
				fnGetElement( "Section-range" )
			);

			// Besides the anchors, each level adds the numeric range that starts at its own level:
			// Section-range here.
			fnGetNonTerminal( "parse-level1" ).AddProduction( production );



			// parse-level2-anchors
			production = CreateProduction(
				fnGetElement( "parse-level1-anchors" )
			);

			fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( production );

			// parse-level2
			production = CreateProduction(
				fnGetElement( "parse-level2-anchors" )
			);

			fnGetNonTerminal( "parse-level2" ).AddProduction( production );
			
			// parse-level2
			production = CreateProduction(
				fnGetElement( "SubSection-range" )
			);

			// Level 2 adds SubSection-range.
			fnGetNonTerminal( "parse-level2" ).AddProduction( production );



			// parse-level3-anchors
			production = CreateProduction(
				fnGetElement( "parse-level2-anchors" )
			);

			fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( production );
			
			// parse-level3
			production = CreateProduction(
				fnGetElement( "parse-level3-anchors" )
			);

			// Level 3 adds no numeric range of its own, matching the flag role of field 3.
			fnGetNonTerminal( "parse-level3" ).AddProduction( production );



			// parse-level4-anchors
			production = CreateProduction(
				fnGetElement( "parse-level3-anchors" )
			);

			fnGetNonTerminal( "parse-level4-anchors" ).AddProduction( production );
			
			// parse-level4
			production = CreateProduction(
				fnGetElement( "parse-level4-anchors" )
			);

			fnGetNonTerminal( "parse-level4" ).AddProduction( production );
			
			// parse-level4
			production = CreateProduction(
				fnGetElement( "SubSection2-range" )
			);

			// Level 4 adds SubSection2-range.
			fnGetNonTerminal( "parse-level4" ).AddProduction( production );



			// parse-level5-anchors
			production = CreateProduction(
				fnGetElement( "parse-level4-anchors" )
			);

			fnGetNonTerminal( "parse-level5-anchors" ).AddProduction( production );
			
			// parse-level5
			production = CreateProduction(
				fnGetElement( "parse-level5-anchors" )
			);

			fnGetNonTerminal( "parse-level5" ).AddProduction( production );
			
			// parse-level5
			production = CreateProduction(
				fnGetElement( "SubSection3-range" )
			);

			// Level 5 adds SubSection3-range.
			fnGetNonTerminal( "parse-level5" ).AddProduction( production );


			// The dictionary also contains every helper name created on demand by fnGetElement,
			// not just the entry points.
			return dictElements;
		}



		/// <summary>
		/// Rebuilds the stored text from the values, joining segments with ".". Values[2] is not
		/// written; it only chooses how Values[3] is written. For example, [3, 2, 0, 7] gives
		/// "3.2.7", while [3, 2, 1, n, m] writes n and m as lowercase alphabetic numerals after
		/// "3.2.".
		/// </summary>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			StringBuilder sb = new StringBuilder();

			int nCount = point.Values.Count;
			if ( nCount > 0 )
			{
				sb.Append( point.Values[0].ToString( CultureInfo.InvariantCulture ) );

				// With exactly three values, only the first two are written, because the flag is
				// never written without the value it describes.
				if ( nCount > 1 )
				{
					sb.Append( "." );
					sb.Append( point.Values[1].ToString( CultureInfo.InvariantCulture ) );

					if ( nCount > 3 )
					{
						sb.Append( "." );
						// A flag of 0 means the third segment was numeric; any other value writes
						// it as a letter.
						if ( point.Values[2] == 0 )
						{
							sb.Append( point.Values[3].ToString( CultureInfo.InvariantCulture ) );
						}
						else
						{
							sb.Append( AlphabeticNumerals.ToLowerCaseString( point.Values[3] ) );
						}

						if ( nCount > 4 )
						{
							sb.Append( "." );
							// The fifth value is always written as lowercase letters, matching
							// segment4's [a-z]+ in the regex.
							sb.Append( AlphabeticNumerals.ToLowerCaseString( point.Values[4] ) );
						}
					}
				}
			}
			return sb.ToString();
		}



		protected override Int32[] PointValuesFromStringData( StringSegment segData )
		{
			List<int> listPoint = new List<int>();

			// Matches the segment's text against the anchored regex, so the whole segment must
			// match, not just a prefix.
			Match match = s_reWaltkeHebrewSyntaxDataTypeReference.Match( segData.ToString() );
			if ( !match.Success )
			{
				// The message reports segData.Owner rather than the segment text that was matched.
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );
			}

			if ( ( match.Groups["segment1"].Success ) )
			{
				// The regex has already restricted this group to digits. NumberStyles.None allows
				// no sign or whitespace, and a digit run beyond the Int32 range makes int.Parse
				// throw OverflowException.
				listPoint.Add( int.Parse( match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			}

			if ( ( match.Groups["segment2"].Success ) )
			{
				listPoint.Add( int.Parse( match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			}

			// Writes flag 0 and then the number, so the numeric value lands at index 3 and
			// PointToStringData writes it back as digits.
			if ( ( match.Groups["segment3number"].Success ) )
			{
				listPoint.Add( 0 );
				listPoint.Add( int.Parse( match.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			}
			else if ( ( match.Groups["segment3letter"].Success ) )
			{
				// Writes flag 1 and then the letter's integer value from
				// AlphabeticNumerals.ToInteger.
				listPoint.Add( 1 );
				listPoint.Add( AlphabeticNumerals.ToInteger( match.Groups["segment3letter"].Value ) );
			}

			// The regex allows segment4 only after a third segment, so this value always lands at
			// index 4.
			if ( ( match.Groups["segment4"].Success ) )
			{
				listPoint.Add( AlphabeticNumerals.ToInteger( match.Groups["segment4"].Value ) );
			}

			// The result has 1, 2, 4 or 5 values, never 3, because the flag is always followed by
			// its value. For example, "12.3.7" gives [12, 3, 0, 7].
			return listPoint.ToArray();
		}



		/// <summary>
		/// ExplicitCapture keeps the unnamed groups from capturing, and IgnorePatternWhitespace
		/// makes the line breaks and tabs in the pattern insignificant. Letters are limited to a–z
		/// and IgnoreCase is not set, so "1.2.B" fails to match and PointValuesFromStringData
		/// throws FormatException.
		/// </summary>
		private static readonly Regex s_reWaltkeHebrewSyntaxDataTypeReference = new Regex(
			@"^
(?'segment1'[0-9]+)
(
	\.
		(?'segment2'[0-9]+)
	(
		\.
		(
			(?'segment3number'[0-9]+)
			|
			(?'segment3letter'[a-z]+)
		)
		(
			\.
				(?'segment4'[a-z]+)
		)?
	)?
)?
$",
			RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant
		);
	}
}
