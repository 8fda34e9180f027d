/*
 * Builds terminal grammar elements for runs of digits and adds them to a shared dictionary keyed
 * by element name. Each terminal splits its token into one-digit Arabic child results, stored
 * under start- or end- prefixed field names. The file also adjusts the render case returned by the
 * base class. IsNumberOfExactLength is the accept test for every digit-run terminal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A datatype for a more formal mathematical syntax of references based on the hierarchy of propositions and thier logical operators in Tractetus Logico-Philosophicus.
	/// </summary>
	public sealed partial class WittgensteinDataType : GrammarDrivenDataTypeBase
	{
		private void AddTerminals( Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType )
		{
			// Given field names, returns a converter that maps the i-th character of the token to
			// the i-th field. For example, fields start-field3 and start-field4 with token "47"
			// give field3 = 4 and field4 = 7. The accept predicate paired with each converter
			// requires the token length to equal the field count, so token[index] stays in range.
			Func<IEnumerable<string>, Func<string, GrammarParsingResult>> createConversion = delegate( IEnumerable<string> fields )
			{
				return ( string token ) =>
				{
					GrammarParsingResult parsingResult = new GrammarParsingResult( token ) { ReferenceStart = 0 };
					fields.ForEach(( field, index ) =>
					{
						string digit = token[ index ].ToString( CultureInfo.InvariantCulture );
						parsingResult.Fields.Add( field, new GrammarParsingResult( digit ) { NumberStyle = NumberStyle.Arabic, NumericValue = Convert.ToInt32( digit ), ReferenceStart = 0, ReferenceLength = 1 } );
					} );
					// Each child has length 1, so the total equals the number of fields, e.g. 2
					// for "47".
					parsingResult.ReferenceLength = parsingResult.Fields.Sum( field => field.Value.ReferenceLength );
					return parsingResult;
				};
			};
			// Registers a start- and an end- terminal that share one accept predicate.
			// Dictionary.Add throws on a duplicate key, so each name may be registered only once
			// per dictionary.
			Action<string, IEnumerable<string>, Func<string, bool>> addField = delegate( string name, IEnumerable<string> fields, Func<string, bool> accept )
			{
				dictElements.Add( "start-{0}-default".FormatInvariant( name ), new Terminal<string, GrammarParsingResult>( createConversion( fields.Select( field => "start-" + field ) ), accept ) );
				dictElements.Add( "end-{0}-default".FormatInvariant( name ), new Terminal<string, GrammarParsingResult>( createConversion( fields.Select( field => "end-" + field ) ), accept ) );
			};
			// In every call the required digit count equals the number of fields. SubPropositionN
			// covers field3 onward, and LevelXSameY covers field(Y+1) through fieldX; for example,
			// Level6Same4 covers field5 and field6 with two digits.
			addField( "SubProposition2", new[] { "field3", "field4" }, ( token ) => IsNumberOfExactLength( token, 2 ) );
			addField( "SubProposition3", new[] { "field3", "field4", "field5" }, ( token ) => IsNumberOfExactLength( token, 3 ) );
			addField( "SubProposition4", new[] { "field3", "field4", "field5", "field6" }, ( token ) => IsNumberOfExactLength( token, 4 ) );
			addField( "SubProposition5", new[] { "field3", "field4", "field5", "field6", "field7" }, ( token ) => IsNumberOfExactLength( token, 5 ) );
			addField( "SubPropositionLevel4Same3", new[] { "field4" }, ( token ) => IsNumberOfExactLength( token, 1 ) );
			addField( "SubPropositionLevel4Same2", new[] { "field3", "field4" }, ( token ) => IsNumberOfExactLength( token, 2 ) );
			addField( "SubPropositionLevel5Same4", new[] { "field5" }, ( token ) => IsNumberOfExactLength( token, 1 ) );
			addField( "SubPropositionLevel5Same3", new[] { "field4", "field5" }, ( token ) => IsNumberOfExactLength( token, 2 ) );
			addField( "SubPropositionLevel5Same2", new[] { "field3", "field4", "field5" }, ( token ) => IsNumberOfExactLength( token, 3 ) );
			addField( "SubPropositionLevel6Same5", new[] { "field6" }, ( token ) => IsNumberOfExactLength( token, 1 ) );
			addField( "SubPropositionLevel6Same4", new[] { "field5", "field6" }, ( token ) => IsNumberOfExactLength( token, 2 ) );
			addField( "SubPropositionLevel6Same3", new[] { "field4", "field5", "field6" }, ( token ) => IsNumberOfExactLength( token, 3 ) );
			addField( "SubPropositionLevel6Same2", new[] { "field3", "field4", "field5", "field6" }, ( token ) => IsNumberOfExactLength( token, 4 ) );
			addField( "SubPropositionLevel7Same6", new[] { "field7" }, ( token ) => IsNumberOfExactLength( token, 1 ) );
			addField( "SubPropositionLevel7Same5", new[] { "field6", "field7" }, ( token ) => IsNumberOfExactLength( token, 2 ) );
			addField( "SubPropositionLevel7Same4", new[] { "field5", "field6", "field7" }, ( token ) => IsNumberOfExactLength( token, 3 ) );
			addField( "SubPropositionLevel7Same3", new[] { "field4", "field5", "field6", "field7" }, ( token ) => IsNumberOfExactLength( token, 4 ) );
			addField( "SubPropositionLevel7Same2", new[] { "field3", "field4", "field5", "field6", "field7" }, ( token ) => IsNumberOfExactLength( token, 5 ) );
			// Accepts exactly one character that char.IsDigit reports as a digit, and parses it
			// with int.Parse for its numeric value.
			dictElements.Add( "single-digit-arabic", new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => str.Length == 1 && char.IsDigit( str[ 0 ] ), "single-digit-arabic" ) );
		}

		protected override string DeterminePointRenderCase( NumericHierarchyReferencePoint point )
		{
			string result = base.DeterminePointRenderCase( point );
			// The zeroN markers are kept whenever "zero2" appears anywhere in the key. Otherwise
			// each "zero" followed by one digit is removed; for example, "zero3" disappears, but a
			// bare "zero" stays.
			if( result.Contains( "zero" ) && !result.Contains( "zero2" ) )
			{
				result = Regex.Replace( result, @"zero\d", "" );
			}
			return result;
		}

		private static bool IsNumberOfExactLength( string text, int numberOfDigits )
		{
			// A null token is rejected. Any other token must have exactly numberOfDigits
			// characters, and every one must satisfy char.IsDigit.
			return text != null && text.Length == numberOfDigits && text.All( char.IsDigit );
		}
	}
}
