/*
 * Converts this calendar type's reference points to and from dotted text and picks the render case
 * used to display each point. PointToStringData writes up to five values joined by periods, and
 * PointValuesFromStringData parses that text back with the anchored pattern at the end.
 * HasWeekField and HasLiturgyField look at a point's leading values and decide whether the third
 * and fourth levels are written as decimals or as alphabetic numerals. IsNamedReference and those
 * same helpers decide which "Named" suffix DeterminePointRenderCase adds to the base case. Create
 * builds an instance and calls Initialize before returning it.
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

namespace Sytato.DataTypes.GrammarDriven
{
// ---- class RevisedCommonLectionaryLiturgicalCalendarDataType --------------------------------------------------------
	public sealed class RevisedCommonLectionaryLiturgicalCalendarDataType : GrammarDrivenDataTypeBase
	{
	// ---- public instance methods ------------------------------------------------------------------------------------
		public RevisedCommonLectionaryLiturgicalCalendarDataType( String strName )
			: base( strName )
		{}

	// ---- inherited methods ------------------------------------------------------------------------------------------
		protected override String DeterminePointRenderCase( NumericHierarchyReferencePoint point )
		{
			// The base class's case is the prefix, and the suffix built below is added only for
			// points with two or more values.
			StringBuilder sb = new StringBuilder( base.DeterminePointRenderCase( point ));

			point.SaveToString();

			if( point.Values.Count > 1 )
			{
				// Points that are not named and start with 11 get "Proper" instead, and all other
				// points keep the base case unchanged.
				if( IsNamedReference( point.Values ))
				{
					// Neither field applies, so only the first value is used; for example [20,4]
					// gives "Named20".
					if( !HasWeekField( point.Values ) && !HasLiturgyField( point.Values ))
						sb.Append( String.Format( "Named{0}", point.Values[ 0 ].ToString( CultureInfo.InvariantCulture )));
					else if( !HasLiturgyField( point.Values ) || !HasWeekField( point.Values ))
					{
						// Exactly one of the two fields applies here; for example [9,7,1] has a
						// week field but no liturgy field and gives "Named9-7", and [2,1,5] has a
						// liturgy field but no week field and gives "Named2-1".
						if( point.Values.Count == 2 )
							sb.Append( String.Format( "Named{0}", point.Values[ 0 ].ToString( CultureInfo.InvariantCulture )));
						else
							sb.Append( String.Format( "Named{0}-{1}", point.Values[ 0 ].ToString( CultureInfo.InvariantCulture ), point.Values[ 1 ].ToString( CultureInfo.InvariantCulture )));
					}
					else if( HasWeekField( point.Values ))
					{
						// Both fields apply, which HasLiturgyField allows only for points starting
						// 5,6,4 or 9,1,4 with at least four values; for example [9,1,4,2] gives
						// "Named9-1-4".
						if( point.Values.Count == 2 )
							sb.Append( String.Format( "Named{0}", point.Values[ 0 ].ToString( CultureInfo.InvariantCulture )));
						else if( point.Values.Count == 3 )
							sb.Append( String.Format( "Named{0}-{1}",  point.Values[ 0 ].ToString( CultureInfo.InvariantCulture ), point.Values[ 1 ].ToString( CultureInfo.InvariantCulture )));
						else
							sb.Append( String.Format( "Named{0}-{1}-{2}", point.Values[ 0 ].ToString( CultureInfo.InvariantCulture ), point.Values[ 1 ].ToString( CultureInfo.InvariantCulture ), point.Values[ 2 ].ToString( CultureInfo.InvariantCulture )));
					}
				}
				else if( point.Values[ 0 ] == 11 )
					sb.Append( "Proper" );
			}

			return sb.ToString();
		}

		protected override String PointToStringData( NumericHierarchyReferencePoint point )
		{
			StringBuilder sb = new StringBuilder();

			if( point.Values.Count > 0 )
			{
				sb.Append( point.Values[ 0 ].ToString( CultureInfo.InvariantCulture ));
				if( point.Values.Count > 1 )
				{
					sb.Append( "." );
					sb.Append( point.Values[ 1 ].ToString( CultureInfo.InvariantCulture ));
					if( point.Values.Count > 2 )
					{
						sb.Append( "." );
						// Level three stays decimal if either field applies and otherwise becomes
						// an alphabetic numeral.
						if( HasWeekField( point.Values ) || HasLiturgyField( point.Values ))
							sb.Append( point.Values[ 2 ].ToString( CultureInfo.InvariantCulture ));
						else
							sb.Append( AlphabeticNumerals.ToLowerCaseString( point.Values[ 2 ] ));

						if( point.Values.Count > 3 )
						{
							sb.Append( "." );
							// Level four stays decimal only when both fields apply.
							if( HasLiturgyField( point.Values ) && HasWeekField( point.Values ))
								sb.Append( point.Values[ 3 ] );
							else
								sb.Append( AlphabeticNumerals.ToLowerCaseString( point.Values[ 3 ] ));

							if( point.Values.Count > 4 )
							{
								sb.Append( "." );
								sb.Append( AlphabeticNumerals.ToLowerCaseString( point.Values[ 4 ] ));
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Reverses PointToStringData, except that whether level three or four is read as a number
		/// or a letter depends only on the text at that level (digits or a–c), not on the field
		/// helpers.
		/// </summary>
		protected override Int32[] PointValuesFromStringData( StringSegment segData )
		{
			List<Int32> vnValues = new List<Int32>();

			// The pattern is anchored at both ends, so any extra character fails the match and
			// raises FormatException; letters are limited to a–c.
			Match match = s_catholicCalendarDataTypeReferencePattern.Match( segData.ToString()) ;
			if( !match.Success )
				throw new FormatException( Messages.InvalidLoadReferenceFormat );

			// Int32.Parse throws OverflowException for a digit run outside the Int32 range.
			vnValues.Add( Int32.Parse( match.Groups[ "segment1" ].Value ));

			if( match.Groups["segment2"].Success )
				vnValues.Add( Int32.Parse( match.Groups[ "segment2" ].Value ));

			// Groups 3 and 4 are alternatives in the pattern, so at most one of them adds a value;
			// the same holds for groups 5 and 6.
			if( match.Groups[ "segment3" ].Success )
				vnValues.Add( Int32.Parse( match.Groups[ "segment3" ].Value ));
			else if( match.Groups["segment4"].Success )
				vnValues.Add( AlphabeticNumerals.ToInteger( match.Groups[ "segment4" ].Value ));

			if( match.Groups[ "segment5" ].Success )
				vnValues.Add( Int32.Parse( match.Groups[ "segment5" ].Value ));
			else if( match.Groups["segment6"].Success )
				vnValues.Add( AlphabeticNumerals.ToInteger( match.Groups[ "segment6" ].Value ));

			if( match.Groups[ "segment7" ].Success )
				vnValues.Add( AlphabeticNumerals.ToInteger( match.Groups[ "segment7" ].Value ));

			return vnValues.ToArray();
		}

		/// <summary>
		/// Every point has a week field unless its first value is 2 or 20.
		/// </summary>
		private static Boolean HasWeekField( NumericHierarchyReferencePointValueCollection values )
		{
			return (values[ 0 ] != 2 && values[ 0 ] != 20);
		}

		/// <summary>
		/// True only for four fixed prefixes: 2,1 and 2,9 with at least three values, and 5,6,4 and
		/// 9,1,4 with at least four values.
		/// </summary>
		private static Boolean HasLiturgyField( NumericHierarchyReferencePointValueCollection values )
		{
			if( values.Count > 2 && values[ 0 ] == 2 && values[ 1 ] == 1	// Advent, L1
			 || values.Count > 2 && values[ 0 ] == 2 && values[ 1 ] == 9	// Advent, L9
			 || values.Count > 3 && values[ 0 ] == 5 && values[ 1 ] == 6 && values[ 2 ] == 4 // Lent, Mass During the Day, D4
			 || values.Count > 3 && values[ 0 ] == 9 && values[ 1 ] == 1 && values[ 2 ] == 4 )	// Sundays After Trinity, SUN 4
				return true;

			return false;
		}

		/// <summary>
		/// Each check tests a leading prefix of the values, and some need a third value; any point
		/// starting with 2 or 20 that has at least two values counts as named.
		/// </summary>
		private static Boolean IsNamedReference( NumericHierarchyReferencePointValueCollection values )
		{

			if( values.Count > 1 && values[ 0 ] == 1 && values[ 1 ] == 5 ) // Christmastide, named A
				return true;
			if( values.Count > 1 && values[ 0 ] == 2 )	// Advent, named
				return true;

			if( values.Count > 1 && values[ 0 ] == 3 && values[ 1 ] == 0 ) // Epiphanytide, named EPIPHANY SUNDAY
				return true;
			if( values.Count > 1 && values[ 0 ] == 3 && values[ 1 ] == 1 )	// Epiphanytide, named FRANCIS XAVIER
				return true;
			if( values.Count > 1 && values[ 0 ] == 3 && values[ 1 ] == 10 ) // Epiphanytide, named LAST SUNDAY AFTER EPIPHANY
				return true;

			if( values.Count > 2 && values[ 0 ] == 5 && values[ 1 ] == 1 && values[ 2 ] == 0 ) // Lent, named ASH WEDNESDAY
				return true;
			// This check needs at least three values, so a two-value point [5,6] is not named.
			if( values.Count > 2 && values[ 0 ] == 5 && values[ 1 ] == 6 ) // Lent, named second color H. WEEK, OHC
				return true;
			if (values.Count > 1 && values[0] == 5 && values[1] == 7) // Lent, named THE EVE OF ALL SAINTS
				return true;

			// This check needs at least three values; it covers every point starting 9,1,
			// including those matched by HasLiturgyField.
			if( values.Count > 2 && values[ 0 ] == 9 && values[ 1 ] == 1 ) // Sundays After Trinity, named TRINITY SUNDAY
				return true;
			if( values.Count > 2 && values[ 0 ] == 9 && values[ 1 ] == 7 && values[ 2 ] == 1 ) // Sundays After Trinity, named ALL SAINTS DAY
				return true;
			if( values.Count > 1 && values[ 0 ] == 9 && values[ 1 ] == 8 ) // Sundays After Trinity, named THANKSGIVING DAY (US)
				return true;

			if (values.Count > 1 && values[0] == 11 && values[1] == 0) // Saints, named LUKE (2ND COLOR)
				return true;
			if (values.Count > 1 && values[0] == 11 && values[1] == 29) // Saints, named CONVERSIO PAULI
				return true;
				
			if ( values.Count > 1 && values[0] == 20)	// Special Liturgical Days
				return true;

			return false;
		}

	// ---- inherited protected properties -----------------------------------------------------------------------------
		protected override String[]	StartHierarchy   { get { return new String[]{ "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }}
		/// <summary>
		/// Both hierarchies name five fields, matching the largest number of values that the
		/// pattern and PointToStringData handle.
		/// </summary>
		protected override String[]	EndHierarchy	 { get { return new String[]{ "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }}

		/// <summary>
		/// The grammar of the 5 levels this type holds: the numbers of a point joined by periods (as its string
		/// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
		/// by a comma or semicolon.
		/// No titles are read, so a detection finds nothing; an untitled parse scores 60.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			return GenerateNumberedLevelsGrammar(culture, parseType);
		}

	// ---- inherited public class methods -----------------------------------------------------------------------------
		public static DataType Create( DataTypeManager dtm, String strName )
		{
			RevisedCommonLectionaryLiturgicalCalendarDataType dt = new RevisedCommonLectionaryLiturgicalCalendarDataType( strName );
			// Initialize runs before the instance is returned, so callers of Create receive a type
			// that is already initialized.
			dt.Initialize();

			return dt;
		}

	// ---- local data -------------------------------------------------------------------------------------------------
		static readonly Regex s_catholicCalendarDataTypeReferencePattern = new Regex
		(
			@"^
			(?'segment1'\d+)
			(\.(?'segment2'\d+)
				(\.((?'segment3'\d+)|(?'segment4'[a-c]))
					(\.((?'segment5'\d+)|(?'segment6'[a-c]))
						(\.(?'segment7'[a-c]))?
					)?
				)?
			)?$"
			,RegexOptions.CultureInvariant
			 | RegexOptions.ExplicitCapture
			 | RegexOptions.IgnorePatternWhitespace
		);
	}
}
