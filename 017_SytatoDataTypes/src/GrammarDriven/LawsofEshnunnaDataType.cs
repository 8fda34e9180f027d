using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Database;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	#region Public Classes

	/// <summary>
	/// This class is used for Laws of Eshnunna data type. <see cref="GrammarDrivenDataTypeBase"/> 
	/// for more details about this class.
	/// </summary>
	public sealed class LawsofEshnunnaDataType : GrammarDrivenDataTypeBase
	{
		#region Overriden Methods

		/// <summary>
		/// A method to convert the start hierarchy into a string.
		/// </summary>
		/// <param name="point">A point in this hierarchy with msValues being filled in.</param>
		/// <returns>The formatted string.</returns>
		/// <remarks>Derived classes should override this to perform more complex functionality.
		///  The base class calls the <see cref="NumericHierarchyReferencePoint.ToString"/> method.</remarks>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			// The first value is a paragraph number and the optional second value a letter, so
			// 12.b is stored as 12 and the number for b.
			StringBuilder strb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection npvc = point.Values;
			int n = npvc.Count;

			// First segment
			if ( n > 0 )
			{
				// Printed with the invariant culture so digits do not change with the user's
				// locale.
				strb.Append( npvc[0].ToString( CultureInfo.InvariantCulture ) );

				// Second segment
				if ( n > 1 )
				{
					strb.Append( "." );
					// The letter comes back in lower case whatever case it was typed in, though
					// the pattern only accepts lower case.
					strb.Append( AlphabeticNumerals.ToLowerCaseString( npvc[1] ) );
				}
			}
			// The string builder is being converted to the string and will be returned
			return strb.ToString();
		}

		/// <summary>
		/// A method to convert a string into an array of values for the start hierarchy.
		/// </summary>
		/// <param name="segData">The <see cref="StringSegment"/> containing just the
		/// string to format.</param>
		/// <remarks>Derived classes should override this to perform more complex functionality.</remarks>
		protected override int[] PointValuesFromStringData( StringSegment segData )
		{
			// Initialize the value list
			List<int> vlValues = new List<int>();

			// Match the string passed in with the regular expression
			Match m = s_reLawsofEshnunnaDataTypeReference.Match( segData.ToString() );

			// If the string does not meet the requirement then throw an exception
			if ( !m.Success )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			// Paragraph Number
			if ( m.Groups[ "segment1"].Success )
				vlValues.Add( Int32.Parse( m.Groups[ "segment1" ].Value, NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture ) );

			// Verse
			if ( m.Groups[ "segment2"].Success )
				vlValues.Add( AlphabeticNumerals.ToInteger( m.Groups[ "segment2" ].Value ) );

			// Return the value list as an array
			return vlValues.ToArray();
		}

		#endregion	/// End Overriden Methods

		#region Public Constructors

		/// <summary>
		/// This method serves as the, one-and-only, constructor for a new instance.
		/// </summary>
		/// <param name="strName">The name for the new instance.</param>
		public LawsofEshnunnaDataType( string strName )
			: base( strName ) { }

		#endregion Public Constructors

		#region Public Static Methods

		/// <summary>
		/// This method is used by the <see cref="DataTypeManager"/> to create new instances of this class.
		/// </summary>
		/// <param name="dtm">A <see cref="DataTypeManager"/> to create this instance for.</param>
		/// <param name="strName">The name for the new instance.</param>
		/// <returns>A fully constructed and initialized database access object.</returns>
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			// Create the new instance
			LawsofEshnunnaDataType dt = new LawsofEshnunnaDataType( strName );

			// Initialize it
			dt.Initialize();

			// Return it
			return dt;
		}

		#endregion /// End Public Static Methods

		#region Public Properties

		/// <summary>
		/// Two levels: paragraph and letter; a reference with no letter yields one value.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1",
							   "start-field2" };
			}
		}

		/// <summary>
		/// The end hierarchy mirrors the start hierarchy.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1",
							   "end-field2" };
			}
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// This is the format for external references to Laws of Eshnunna
		/// </summary>
		private static readonly Regex s_reLawsofEshnunnaDataTypeReference =
			new Regex( @"^
			(?'segment1'[0-9]+)
			(
				\.
				(?'segment2'[a-z])
			)?
			$",
			RegexOptions.CultureInvariant |
			RegexOptions.ExplicitCapture |
			RegexOptions.IgnorePatternWhitespace );

		#endregion Private Fields
	}

	#endregion /// End Public Classes
}
