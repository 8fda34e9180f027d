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
	/// This class is used for the Lawcode of Lipit-Ishtar data type. <see cref="GrammarDrivenDataTypeBase"/> 
	/// for more details about this class.
	/// </summary>
	public sealed class LawcodeofLipitIshtarDataType : GrammarDrivenDataTypeBase
	{
		#region Overriden  Methods

		/// <summary>
		/// A method to convert the start hierarchy into a string.
		/// </summary>
		/// <param name="point">A point in this hierarchy with msValues being filled in.</param>
		/// <returns>The formatted string.</returns>
		/// <remarks>Derived classes should override this to perform more complex functionality.
		///  The base class calls the <see cref="NumericHierarchyReferencePoint.ToString"/> method.</remarks>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			// Index 0 is a flag chosen in PointValuesFromStringData: 0 means the first part was a
			// number, 1 means a letter; the part itself sits at index 1.
			StringBuilder strb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection npvc = point.Values;
			int n = npvc.Count;

			// Start the conversion
			// First segment
			if ( n > 1 )
			{
				// It is this number
				if ( npvc[0] == 0 )
				{
					// Add to the string
					strb.Append( npvc[1].ToString( CultureInfo.InvariantCulture ) );
				}
				else //It is in alphabetic value
				{
					// Add to string
					strb.Append( AlphabeticNumerals.ToLowerCaseString( npvc[1] ) );
				}

				// Second segment
				if ( n > 2 )
				{
					// Concatenate with the already built string
					strb.Append( "." );
					// The second part is always a letter, so 34.a parses to 0, 34, 1 and prints
					// back as 34.a.
					strb.Append( AlphabeticNumerals.ToLowerCaseString( npvc[2] ) );
				}
			}

			return strb.ToString();
		}

		/// <summary>
		/// A custom method to determine what formatting case needs to be 
		/// applied to the values of this hierarchical point.
		/// </summary>
		/// <param name="point">A point in this hierarchy with msValues having being filled in.</param>
		/// <returns>A string containing all the rendering cases (whether used or not by the datatype).</returns>
		/// <remarks>
		/// This method returns a string containing all the rendering cases (whether used 
		/// or not by the datatype).
		/// </remarks>
		protected override string DeterminePointRenderCase( NumericHierarchyReferencePoint point )
		{
			// Create string builder to gather to do string concatenation
			StringBuilder sb = new StringBuilder( base.DeterminePointRenderCase( point ) );

			// Check to see if this is the epilogue
			if ( point.Values.Count > 1 )
			{
				// Only the numeric section 39 is styled as the epilogue; a lettered first part
				// with the same value is not, because its flag is 1.
				if ( point.Values[ 0 ] == 0 && point.Values[ 1 ] == 39 )
				{
					// Appended to whatever cases the base class already returned.
					sb.Append( "epilogue" );
				}
			}

			// Convert the string builder to a string
			return sb.ToString();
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
			List<int> listValues = new List<int>();

			// Match the string passed in with the regular expression
			Match m = s_reLawsofEshnunnaDataTypeReference.Match( segData.ToString() );

			// If the string does not meet the requirement then throw an exception
			if ( !m.Success )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			//the start_field 1 can either be 0 or 1, to indicate if segment1 is number or letter
			if ( m.Groups[ "segment1number"].Success )
			{
				// Flag 0 for a numeric first part, so 34 becomes 0, 34.
				listValues.Add( 0 );
				listValues.Add( Int32.Parse( m.Groups[ "segment1number"].Value, NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture ) );
			}
			else if ( m.Groups["segment1letter"].Success )
			{
				// Flag 1 for a lettered first part, so the same number can stand for a letter
				// without clashing with a numeric section.
				listValues.Add( 1 );
				listValues.Add( AlphabeticNumerals.ToInteger( m.Groups[ "segment1letter" ].Value ) );
			}

			// The pattern allows only one letter here, a through z.
			if ( m.Groups[ "segment2"].Success )
				listValues.Add( AlphabeticNumerals.ToInteger( m.Groups[ "segment2" ].Value ) );

			// Return the values in an array
			return listValues.ToArray();
		}

		#endregion	/// End Overridable Methods

		#region Public Constructors

		/// <summary>
		/// This method serves as the, one-and-only, constructor for a new instance.
		/// </summary>
		/// <param name="strName">The name for the new instance.</param>
		public LawcodeofLipitIshtarDataType( string strName )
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
			LawcodeofLipitIshtarDataType dt = new LawcodeofLipitIshtarDataType( strName );

			// Initialize it
			dt.Initialize();

			// Return it
			return dt;
		}

		#endregion	/// End Static Methods

		#region Public Properties

		/// <summary>
		/// Three fields hold the flag, the first part and the optional letter.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1",
							   "start-field2",
							   "start-field3" };
			}
		}

		/// <summary>
		/// The end hierarchy mirrors the start hierarchy field for field.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1",
							   "end-field2",
							   "end-field3" };
			}
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// This is the format for external references to the Lawcode of Lipit-Ishtar.
		/// The format is 34, a or 34.a.
		/// </summary>
		private static readonly Regex s_reLawsofEshnunnaDataTypeReference = 
			new Regex(
			@"^
			((?'segment1number'[0-9]+)|(?'segment1letter'[a-z]+))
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

	#endregion Public Classes
}
