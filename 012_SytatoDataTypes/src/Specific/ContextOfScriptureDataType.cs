using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using System.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// A specific instance of abstract base class <see cref="Sytato.DataTypes.NumericHierarchyDataTypeBase"/>.
	/// </summary>
	/// <remarks>
	/// <see cref="Sytato.DataTypes.SpecificHierarchicalNumberToWord"/> references look like this: 1.8.a.
	/// </remarks>
	public sealed class ContextOfScriptureDataType : NumericHierarchyDataTypeBase
	{
		// Constructors

		public static DataType Create( DataTypeManager dtm, string strName )
		{
			// DataTypeManager finds this static method by name and signature when the type is
			// first requested. Initialize runs before the instance is returned.
			ContextOfScriptureDataType dtRef = new ContextOfScriptureDataType( strName );
			dtRef.Initialize( );
			return dtRef;
		}

		private ContextOfScriptureDataType( string strName )
			: base( strName )
		{
		}

		// Instance Methods

		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			StringBuilder sbStringData = new StringBuilder( );
			NumericHierarchyReferencePointValueCollection colValues = point.Values;
			// Writes at most three levels. For example, values [1, 8, x] give "1.8." followed by
			// the lowercase letters for x. Extra values are ignored, and no values give an empty
			// string. The shape mirrors what the regex below accepts.
			int cLevel = colValues.Count;
			if ( cLevel > 0 )
			{
				sbStringData.Append( colValues[0].ToString( CultureInfo.InvariantCulture ) );
				if ( cLevel > 1 )
				{
					sbStringData.Append( '.' );
					sbStringData.Append( colValues[1].ToString( CultureInfo.InvariantCulture ) );
					if ( cLevel > 2 )
					{
						sbStringData.Append( '.' );
						sbStringData.Append( colValues[2].ToLowerCaseString( ) );
					}
				}
			}

			return sbStringData.ToString( );
		} // PointToStringData( point )

		/// <summary>
		/// The letters group sits inside the second segment, so letters can only follow two
		/// numbers. "1", "1.8" and "1.8.a" match; "1.a" and "1.8.A" don't.
		/// </summary>
		private static readonly Regex s_reDataTypeReference = new Regex(
			@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'letters'[a-z]+))?)?$",
			// NOTE: we MUST use CultureInvariant, or, based on the current UI culture, different regex engines
			// will be used when testing to verify a string is a match.
			RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant );

		protected override int[] PointValuesFromStringData( StringSegment segData )
		{
			List<int> listValues = new List<int>( );

			Match m = s_reDataTypeReference.Match( segData.ToString( ) );

			if ( !m.Success )
			{
				// The message quotes the whole owning string, not just this segment.
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );
			}

			if ( m.Groups["segment1"].Success )
			{
				// NumberStyles.None allows digits only. A digit run too large for int makes
				// int.Parse throw OverflowException.
				listValues.Add( int.Parse( m.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );

				if ( m.Groups["segment2"].Success )
				{
					listValues.Add( int.Parse( m.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
				}
				if ( m.Groups["letters"].Success )
				{
					listValues.Add( m.Groups["letters"].Value.ToInteger( ) );
				}
			}

			return listValues.ToArray( );
		} // PointValuesFromStringData( segData )
	} // ContextOfScriptureDataType
} // Sytato.DataTypes.Specific
