using System;
using System.Collections.Generic;
using System.Globalization;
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
	/// This class is used for the KTU data type. <see cref="GrammarDrivenDataTypeBase"/> 
	/// for more details about this class.
	/// </summary>
	public sealed class KTUDataType : GrammarDrivenDataTypeBase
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
			// The values come from PointValuesFromStringData: number, number, number, then a flag
			// and a fourth value, so a full point has five entries and a bare three-part reference
			// has three.
			StringBuilder strb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection npvc = point.Values;
			int n = npvc.Count;

			// Start the conversion
			// ie. KTU 2.74.45
			// First segment
			if ( n > 0 )
			{
				//Add the first section to the string
				strb.Append( npvc[0].ToString( CultureInfo.InvariantCulture ) );

				// Second segment
				if ( n > 1 )
				{
					//Concatenate with the second section to the string
					strb.Append( "." );
					// Second and third parts are always plain numbers, joined with dots, as in
					// 2.74.45.
					strb.Append( npvc[1].ToString( CultureInfo.InvariantCulture ) );

					// Third segment
					if ( n > 2 )
					{
						//Concatenate with the third section to the string
						strb.Append( "." );
						strb.Append( npvc[2].ToString( CultureInfo.InvariantCulture ) );

						// Fourth segment
						if ( n > 4 )
						{
							// Index 3 is only a flag, so the fourth part is written only when the
							// value after it exists; a count of four prints nothing past the third
							// number.
							strb.Append( "." );

							// Check to see if the number is not the alphabetic value
							if ( npvc[3] == 0 )
							{
								//Append to the string
								strb.Append( npvc[4].ToString( CultureInfo.InvariantCulture ) );
							}
							else // Using the alphabetic value
							{
								// Concatenate the already string
								strb.Append( AlphabeticNumerals.ToLowerCaseString( npvc[4] ) );
							}
						}
					}
				}
			}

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
			Match m = s_reKTUDataTypeReference.Match( segData.ToString() );

			// If the string does not meet the requirement then throw an exception
			if ( !m.Success )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			// jNumber
			if ( m.Groups["segment1"].Success )
				vlValues.Add( Int32.Parse( m.Groups["segment1"].Value , NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture) );

			// Chapter
			if ( m.Groups["segment2"].Success )
				vlValues.Add( Int32.Parse( m.Groups["segment2"].Value , NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture ) );

			// Verse
            if (m.Groups["segment3"].Success)
                vlValues.Add(Int32.Parse(m.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			// Segment4 number
			if ( m.Groups["segment4number"].Success )
			{
				vlValues.Add( 0 );
				vlValues.Add( Int32.Parse( m.Groups["segment4number"].Value , NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture) );
			}
			// Segment4 letter
			else if ( m.Groups["segment4letter"].Success )
			{
				// Flag 1 marks a lettered fourth part, so PointToStringData writes it back as a
				// lower-case letter rather than a number.
				vlValues.Add( 1 );
				vlValues.Add( AlphabeticNumerals.ToInteger( m.Groups["segment4letter"].Value ) );
			}

			// Return the value list in an array
			return vlValues.ToArray();
		}

		#endregion

		#region Public Constructors

		/// <summary>
		/// This method serves as the, one-and-only, constructor for a new instance.
		/// </summary>
		/// <param name="strName">The name for the new instance.</param>
		public KTUDataType( string strName )
			: base( strName ) { }

		#endregion Public Constructors

		#region Static Methods

		/// <summary>
		/// This method is used by the <see cref="DataTypeManager"/> to create new instances of this class.
		/// </summary>
		/// <param name="dtm">A <see cref="DataTypeManager"/> to create this instance for.</param>
		/// <param name="strName">The name for the new instance.</param>
		/// <returns>A fully constructed and initialized database access object.</returns>
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			// Create the new instance
			KTUDataType dt = new KTUDataType( strName );

			// Initialize it
			dt.Initialize();

			// Return the newly initialize instance
			return dt;
		}

		#endregion Public Static Methods

		#region Public Properties

		/// <summary>
		/// Five start fields match the five values a full reference yields, with the flag taking
		/// the fourth field.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
			}
		}

		/// <summary>
		/// The end hierarchy mirrors the start hierarchy field for field.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
			}
		}

		/// <summary>
		/// Only the first three levels, the plain numbers, are listed as linked between start and
		/// end; the flag and fourth part are not.
		/// </summary>
		protected override string[] LinkedFields
		{
			get
			{
				return new[] { "start-field1",
							   "end-field1",
							   "start-field2",
							   "end-field2",
							   "start-field3",
							   "end-field3" };
			}
		}

		#endregion Public Properties

		#region Private Fields

		/// <summary>
		/// This is the format for external references to KTU
		/// In the format x.x.x.a or x.x.x.x
		/// </summary>
		private static readonly Regex s_reKTUDataTypeReference = new Regex( @"^
			(?'segment1'[0-9]+)
			(
				\.
				(?'segment2'[0-9]+)
				(
					\.
					(?'segment3'[0-9]+)
					(
						\.
						(
							(?'segment4number'[0-9]+)
							|
							(?'segment4letter'[a-z]+)
						)
					)?
				)?
			)?
			$",
			RegexOptions.CultureInvariant |
			RegexOptions.ExplicitCapture |
			RegexOptions.IgnorePatternWhitespace );

		#endregion Private Fields
	}

	#endregion Public Classes
}
