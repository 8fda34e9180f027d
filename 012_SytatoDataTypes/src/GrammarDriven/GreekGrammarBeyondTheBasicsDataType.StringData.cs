/*
 * Converts a hierarchical reference point to and from dotted text such as "3.2.b". In that text
 * the first segment is digits and up to eight further segments are each digits or lowercase
 * letters. Parsing matches the whole string against one static regex, then flattens the match into
 * an int array: the first number, then one flag and value pair per later segment. The flag is 0
 * for digits and 1 for letters, which AlphabeticNumerals converts. Formatting reads the point's
 * values in that same layout, using each flag to choose between decimal and letter output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven {
	public sealed partial class GreekGrammarBeyondTheBasicsDataType : GrammarDrivenDataTypeBase {
		
		/// <summary>
		/// Anchored at both ends, so the whole string must match. The first segment is required, so
		/// an empty string fails. Each later segment can only match if the one before it matched,
		/// which keeps the captured segments contiguous. Letters are limited to lowercase a-z
		/// because no IgnoreCase option is set, so "3.B" is rejected. ExplicitCapture keeps the
		/// unnamed nesting groups from capturing, and IgnorePatternWhitespace lets the pattern be
		/// laid out across lines.
		/// </summary>
		static readonly Regex s_reGreekGrammarBeyondTheBasicsDataTypeReference = new Regex( @"^
(?'segment1'[0-9]+)
(
	\.
    (
		(?'segment2number'[0-9]+)
		|
		(?'segment2letter'[a-z]+)
	)
	(
		\.
		(
			(?'segment3number'[0-9]+)
			|
			(?'segment3letter'[a-z]+)
		)
		(
			\.
			(
				(?'segment4number'[0-9]+)
				|
				(?'segment4letter'[a-z]+)
			)
			(
				\.
				(
					(?'segment5number'[0-9]+)
					|
					(?'segment5letter'[a-z]+)
				)
				(
					\.
					(
						(?'segment6number'[0-9]+)
						|
						(?'segment6letter'[a-z]+)		
					)
					(
						\.
						(
							(?'segment7number'[0-9]+)
							|
							(?'segment7letter'[a-z]+)
						)
						(
							\.
							(
								(?'segment8number'[0-9]+)
								|
								(?'segment8letter'[a-z]+)
							)
							(
								\.
								(
									(?'segment9number'[0-9]+)
									|
									(?'segment9letter'[a-z]+)
								)
							)?
						)?
					)?
				)?
			)?
		)?
	)?
)?
$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant );

		/// <summary>
		/// Builds the dotted text from the flattened values. Index 0 is printed as a plain number,
		/// then each pair at odd index i and index i+1 adds one segment. For example, values [3, 0,
		/// 2, 1, x] give "3.2." followed by AlphabeticNumerals' lowercase form of x. Nesting stops
		/// at index 16, which matches the nine-segment limit of the parser.
		/// </summary>
		protected override string PointToStringData( NumericHierarchyReferencePoint point ) {
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection vals = point.Values;
			int cVals = vals.Count;
			if ( cVals > 0  ) {
				sb.Append( vals[ 0 ].ToString( CultureInfo.InvariantCulture ) );
				if ( cVals > 1 ) {
					sb.Append( "." );
					// A flag of 0 marks a segment written in digits; any other flag writes the
					// value as letters.
					if ( vals[ 1 ] == 0  ) {
						sb.Append( vals[ 2 ].ToString( CultureInfo.InvariantCulture ) );
					} else {
						sb.Append( AlphabeticNumerals.ToLowerCaseString( vals[ 2 ] ) );
					}
					if ( cVals > 3 ) {
						sb.Append( "." );
						if ( vals[ 3 ] == 0  ) {
							sb.Append( vals[ 4 ].ToString( CultureInfo.InvariantCulture ) );
						} else {
							sb.Append( AlphabeticNumerals.ToLowerCaseString( vals[ 4 ] ) );
						}
						if ( cVals > 5 ) {
							sb.Append( "." );
							if ( vals[ 5 ] == 0  ) {
								sb.Append( vals[ 6 ].ToString( CultureInfo.InvariantCulture ) );
							} else {
								sb.Append( AlphabeticNumerals.ToLowerCaseString( vals[ 6 ] ) );
							}
							if ( cVals > 7  ) {
								sb.Append( "." );
								if ( vals[ 7 ] == 0  ) {
									sb.Append( vals[ 8 ].ToString( CultureInfo.InvariantCulture ) );
				} else {
										sb.Append( AlphabeticNumerals.ToLowerCaseString( vals[ 8 ] ) );
								}
								if ( cVals > 9 ) {
									sb.Append( "." );
									if ( vals[ 9 ] == 0  ) {
										sb.Append( vals[ 10 ].ToString( CultureInfo.InvariantCulture ) );
									} else {
											sb.Append( AlphabeticNumerals.ToLowerCaseString( vals[ 10 ] ) );
									}
									if ( cVals > 11 ) {
										sb.Append( "." );
										if ( vals[ 11 ] == 0  ) {
											sb.Append( vals[ 12 ].ToString( CultureInfo.InvariantCulture ) );
									} else {
											sb.Append( AlphabeticNumerals.ToLowerCaseString( vals[ 12 ] ) );
										}
										if ( cVals > 13 ) {
											sb.Append( "." );
											if ( vals[ 13 ] == 0 ) {
												sb.Append( vals[ 14 ].ToString( CultureInfo.InvariantCulture ) );
										} else {
												sb.Append( AlphabeticNumerals.ToLowerCaseString( vals[ 14 ] ) );
											}
											// This is the ninth and last segment; any values past
											// index 16 are not written.
											if ( cVals > 15 ) {
												sb.Append( "." );
												if ( vals[ 15 ] == 0  ) {
													sb.Append( vals[ 16 ].ToString( CultureInfo.InvariantCulture ) );
												} else {
													sb.Append( AlphabeticNumerals.ToLowerCaseString( vals[ 16 ] ) );
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// An empty value collection yields an empty string.
			return sb.ToString();  
		}
		
		/// <summary>
		/// Produces the flat layout read by PointToStringData: the first segment, then a flag and a
		/// value for each later segment. For example, "3.2.5" gives [3, 0, 2, 0, 5], and "3.b"
		/// gives [3, 1, ToInteger("b")].
		/// </summary>
		protected override int[] PointValuesFromStringData( StringSegment segData ) {
			List<int> nhrpValues = new List<int>();
			// The segment is turned into a string before matching, so the anchors apply to the
			// segment's text alone.
			Match m = s_reGreekGrammarBeyondTheBasicsDataTypeReference .Match( segData.ToString() );
			if ( !m.Success ) {
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );
			}
			// This group always succeeds once the match has succeeded, because the pattern
			// requires it. NumberStyles.None accepts bare digits only, and a digit run beyond the
			// int range makes int.Parse throw OverflowException.
			if ( m.Groups["segment1"].Success ) {
				nhrpValues.Add( int.Parse( m.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			}
			// Each flag is added before its value so that index parity stays fixed. Later segments
			// are skipped once one is missing, because the regex cannot match a later segment
			// without the earlier ones.
			if ( m.Groups["segment2number"].Success ) {
				nhrpValues.Add( 0 );
				nhrpValues.Add( int.Parse( m.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			} else if ( m.Groups["segment2letter"].Success ) {
				nhrpValues.Add( 1 );
				nhrpValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment2letter"].Value ) );
			}
			if ( m.Groups["segment3number"].Success ) {
				nhrpValues.Add( 0 );
				nhrpValues.Add( int.Parse( m.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			} else if ( m.Groups["segment3letter"].Success ) {
				nhrpValues.Add( 1 );
				nhrpValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment3letter"].Value ) );
			}
			if ( m.Groups["segment4number"].Success ) {
				nhrpValues.Add( 0 );
				nhrpValues.Add( int.Parse( m.Groups["segment4number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			} else if ( m.Groups["segment4letter"].Success ) {
				nhrpValues.Add( 1 );
				nhrpValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment4letter"].Value ) );
			}
			if ( m.Groups["segment5number"].Success ) {
				nhrpValues.Add( 0 );
				nhrpValues.Add( int.Parse( m.Groups["segment5number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			} else if ( m.Groups["segment5letter"].Success ) {
				nhrpValues.Add( 1 );
				nhrpValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment5letter"].Value ) );
			}
			if ( m.Groups["segment6number"].Success ) {
				nhrpValues.Add( 0 );
				nhrpValues.Add( int.Parse( m.Groups["segment6number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			} else if ( m.Groups["segment6letter"].Success ) {
				nhrpValues.Add( 1 );
				nhrpValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment6letter"].Value ) );
			}
			if ( m.Groups["segment7number"].Success ) {
				nhrpValues.Add( 0 );
				nhrpValues.Add( int.Parse( m.Groups["segment7number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			} else if ( m.Groups["segment7letter"].Success ) {
				nhrpValues.Add( 1 );
				nhrpValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment7letter"].Value ) );
			}
			if ( m.Groups["segment8number"].Success ) {
				nhrpValues.Add( 0 );
				nhrpValues.Add( int.Parse( m.Groups["segment8number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			} else if ( m.Groups["segment8letter"].Success ) {
				nhrpValues.Add( 1 );
				nhrpValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment8letter"].Value ) );
			}
			if ( m.Groups["segment9number"].Success ) {
				nhrpValues.Add( 0 );
				nhrpValues.Add( int.Parse( m.Groups["segment9number"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
			} else if ( m.Groups["segment9letter"].Success ) {
				nhrpValues.Add( 1 );
				nhrpValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment9letter"].Value ) );
			}
			// The array length is always odd, from 1 for a lone number up to 17 for nine segments.
			return nhrpValues.ToArray();
		}
		
	}
}
