using System;
using System.Linq;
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
	/// This class is used for Laws of X data type. <see cref="GrammarDrivenDataTypeBase"/> 
	/// for more details about this class.
	/// </summary>
	public sealed class LawsOfXDataType : GrammarDrivenDataTypeBase
	{
		#region Overriden Methods

		/// <summary>
		/// A custom method to determine what formatting case needs to be 
		/// applied to the values of this hierarchical point.
		/// </summary>
		/// <param name="point">A point in this hierarchy with msValues having being filled in.</param>
		/// <returns>A string containing all the rendering cases (whether used 
		/// or not by the datatype).</returns>
		protected override string DeterminePointRenderCase( NumericHierarchyReferencePoint point )
		{
			// Check to see if it is the section 20 so I can differentiate the epilogue marker
			if ( point.Values.Count != 0 && point.Values[ 0 ] == 20 )
			{
				// Section 20 is the letter t, the last one the pattern accepts, and it is styled
				// as the epilogue on top of the base cases.
				return base.DeterminePointRenderCase( point ) + "epilogue";
			}

			// Call the base method
			return base.DeterminePointRenderCase( point );
		}

		/// <summary>
		/// A method to convert the start hierarchy into a string.
		/// </summary>
		/// <param name="point">A point in this hierarchy with msValues being filled in.</param>
		/// <returns>The formatted string.</returns>
		/// <remarks>Derived classes should override this to perform more complex functionality.
		///  The base class calls the <see cref="NumericHierarchyReferencePoint.ToString"/> method.</remarks>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			// The single value is a section stored as its letter's number and printed back as a
			// lower-case letter.
			StringBuilder strb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection npvc = point.Values;

			// Section
			if ( npvc.Count > 0 )
				strb.Append( AlphabeticNumerals.ToLowerCaseString( npvc[ 0 ] ) );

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
			int[] vlValues = new int[ 1 ];

			// Match the string passed in with the regular expression
			Match m = s_reStringFormatReference.Match( segData.ToString() );

			// If the string does not meet the requirement then throw an exception
			if ( !m.Success )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			// Get the section Group
			Group gSection = m.Groups[ "section" ];

			// Section
			if ( gSection.Success )
				vlValues[ 0 ] = AlphabeticNumerals.ToInteger( gSection.Value );

			// A failed section group leaves zero, which is trimmed away, so an empty array is
			// possible rather than a point holding 0.
			return vlValues.TrimEndWhere( nValue => nValue == 0 ).ToArray();
		}

		#endregion /// End Overriden Methods

		#region Public Constructors

		/// <summary>
		/// This method serves as the, one-and-only, constructor for a new instance.
		/// </summary>
		/// <param name="strName">The name for the new instance.</param>
		public LawsOfXDataType( string strName )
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
			LawsOfXDataType dt = new LawsOfXDataType( strName );

			// Initialize it
			dt.Initialize();

			// Return it
			return dt;
		}

		#endregion Public Static Methods

		#region Public Properties

		/// <summary>
		/// One level holding the section letter a to t.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1" };
			}
		}

		/// <summary>
		/// The end hierarchy mirrors the start hierarchy.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1" };
			}
		}

		#endregion /// End Public Properties

		#region Private Fields

		/// <summary>
		/// A regular expression to match the input for the data type (a single letter from a to t)
		/// </summary>
		private static readonly Regex s_reStringFormatReference = new Regex( @"^
			(?'section'[a-t])
			$",
			RegexOptions.CultureInvariant |
			RegexOptions.ExplicitCapture |
			RegexOptions.IgnoreCase |
			RegexOptions.IgnorePatternWhitespace );

		#endregion Private Fields
	}

	#endregion /// End Public Classes
}
