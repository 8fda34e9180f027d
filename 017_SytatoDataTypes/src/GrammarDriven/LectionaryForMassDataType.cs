using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Database;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// References are a number, optionally followed by a second part that is a number or one of the
	/// letters a, b or c.
	/// </summary>
	public sealed class LectionaryForMassDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// The regular expression to validate and parse the data type
		/// </summary>
		private static readonly Regex s_reStringFormatReference =
		    new Regex(@"^(?'field1'[0-9]+)(\.((?'field2Number'[0-9]+)|(?'field2Letter'[abc])))?$",
		              RegexOptions.CultureInvariant |
		              RegexOptions.ExplicitCapture |
		              RegexOptions.IgnoreCase |
		              RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// This method serves as the, one-and-only, constructor for a new instance.
		/// </summary>
		/// <param name="strName">The name for the new instance.</param>
		public LectionaryForMassDataType(string strName)
			: base(strName)
		{ }

		/// <summary>
		/// This method is used by the <see cref="DataTypeManager"/> to 
		/// create new instances of this class.
		/// </summary>
		/// <param name="dtm">A <see cref="DataTypeManager"/> to create this instance for.</param>
		/// <param name="strName">The name for the new instance.</param>
		/// <returns>A fully constructed and initialized database access object.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Created through the constructor and then initialized before it is handed to the
			// manager.
			LectionaryForMassDataType dt = new LectionaryForMassDataType(strName);

			dt.Initialize();

			return dt;
		}

		/// <summary>
		/// Two levels: the first number and the second part.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1", "start-field2" };
			}
		}

		/// <summary>
		/// The end hierarchy mirrors the start hierarchy.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1", "end-field2" };
			}
		}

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
			// Create a string builder to concatenate the string pieces.
			StringBuilder sb = new StringBuilder( base.DeterminePointRenderCase( point ) );

			// First hierarchy element greater than 304 and less than 509 
			// indicates that we're in the Arrangement By Days part of the resource
			if ( point.Values.Count > 1 && point.Values[ 0 ] > 304 && point.Values[ 0 ] < 509 )
			{
				// Days range only counts when a second value exists; a bare first number between
				// 305 and 508 gets no extra case.
				sb.Append( "dailyyear" );
			}

			// Return the string to the calling method
			return sb.ToString();
		}

		/// <summary>
		/// A method to convert the start hierarchy into a string.
		/// </summary>
		/// <param name="point">A point in this hierarchy with msValues being filled in.</param>
		/// <returns>The formatted string.</returns>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			StringBuilder sb = new StringBuilder();

			int nCount = point.Values.Count;

			if ( nCount > 0 )
			{
				// Uses the current culture, unlike the other types that format with the invariant
				// culture.
				sb.Append( point.Values[ 0 ].ToString() );

				if ( nCount > 1 )
				{
					sb.Append( '.' );

					// The {4 sundays + rest of easter} comes as numeric
					if ( point.Values[ 0 ] == 37 || 
						( point.Values[ 0 ] > 509 && point.Values[ 0 ] < 701 ) )
					{
						// For 37 and for 510 through 700 the second value is shown as a letter, so
						// 37 with 2 prints as 37.b; the bounds exclude 509 and 701.
						sb.Append( AlphabeticNumerals.ToLowerCaseString( point.Values[ 1 ] ) );
					}
					else
					{
						// Everywhere else the second value is printed as a number.
						sb.Append( point.Values[ 1 ].ToString() );
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// A method to convert a string into an array of values for the start hierarchy.
		/// </summary>
		/// <param name="segData">The <see cref="StringSegment"/> containing just the
		/// string to format.</param>
		/// <returns></returns>
		protected override int[] PointValuesFromStringData( StringSegment segData )
		{
			List<int> list = new List<int>();

            Match m = s_reStringFormatReference.Match(segData.ToString());

            if (!m.Success)
            {
                // Any text outside the pattern is rejected before any value is parsed.
                throw new FormatException(Messages.InvalidLoadReferenceFormat);
            }

            // field1 always matches once the pattern succeeds, so the first value is always
            // present.
            list.Add(Int32.Parse(m.Groups["field1"].Value));

			// field2Number and field2Letter are alternatives, so at most one of these two adds a
			// value.
			if ( m.Groups[ "field2Number" ].Success )
			{
				list.Add( Int32.Parse( m.Groups[ "field2Number" ].Value ) );
			}

			if ( m.Groups[ "field2Letter" ].Success )
			{
				// A letter a, b or c becomes its number; the display only turns it back into a
				// letter for the ranges listed in PointToStringData.
				list.Add( AlphabeticNumerals.ToInteger( m.Groups[ "field2Letter" ].Value ) );
			}

			// A second part typed as a letter outside those ranges will print back as a number.
			return list.ToArray();
		}

		#endregion /// End Overriden Fields
	}
}
