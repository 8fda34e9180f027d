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
	/// This class is used for Letters From Early Mesopotamia data type. <see cref="GrammarDrivenDataTypeBase"/> 
	/// for more details about this class.
	/// </summary>
	public sealed class LettersFromEarlyMesopotamiaDataType : GrammarDrivenDataTypeBase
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
			// Values are in fixed slots: 0 text, 1 document part letter, 2 number, 3 p or q mark,
			// 4 trailing number; unused slots are zero.
			StringBuilder strb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection npvc = point.Values;
			int nCount = npvc.Count;

			if ( nCount > 0 )
			{
				strb.Append( npvc[ 0 ].ToString() );

				if ( nCount > 1 )
				{
					int nValue = npvc[ 1 ];

					// A zero document part is skipped, since zero marks an empty slot.
					if ( nValue != 0 )
					{
						strb.Append( '.' );
						strb.Append( AlphabeticNumerals.ToLowerCaseString( nValue ) );
					}

					if ( nCount > 2 )
					{
						int nValue1 = npvc[ 2 ];
						int nValue2;

						// Which layout is printed depends on how many slots survived trimming of
						// trailing zeros.
						if ( nCount > 3 )
						{
							nValue2 = npvc[ 3 ];

							if ( nCount > 4 )
							{
								// With all five slots present, each zero middle slot is skipped,
								// save a zero number with no mark (so 5.0.7 is not read back as
								// 5.7), and the trailing number is always printed.
								if ( nValue1 != 0 || nValue2 == 0 )
								{
									strb.Append( '.' );
									strb.Append( nValue1.ToString() );
								}

								if ( nValue2 != 0 )
								{
									strb.Append( '.' );
									strb.Append( AlphabeticNumerals.ToLowerCaseString( nValue2 ) );
								}

								strb.Append( '.' );
								strb.Append( npvc[ 4 ].ToString() );
							}
							else
							{
								// With four slots the number, if any, is printed before the mark, so 5.12.p
								// parses to 5, 0, 12, p and prints back in that order.
								if ( nValue1 != 0 )
								{
									strb.Append( '.' );
									strb.Append( nValue1.ToString() );
								}

								strb.Append( '.' );
								strb.Append( AlphabeticNumerals.ToLowerCaseString( nValue2 ) );
							}
						}
						else
						{
							// With three slots only the number remains, as in 5.12.
							strb.Append( '.' );
							strb.Append( nValue1.ToString() );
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
			// Five fixed slots let each part land in its own position whatever order it was typed
			// in.
			int[] vlValues = new int[ 5 ];

			Match m = s_reStringFormatReference.Match( segData.ToString() );

			if ( !m.Success )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			Group gText = m.Groups[ "text" ];

			if ( gText.Success )
			{
				vlValues[ 0 ] = Int32.Parse( gText.Value );

				Group gDocumentPart = m.Groups[ "documentPart" ];
				Group gField2Number = m.Groups[ "field2Number" ];
				Group gField2Prime = m.Groups[ "field2Prime" ];

				if ( gDocumentPart.Success )
				{
					// Document part letters e, l, o, r, s and t go into slot 1.
					vlValues[ 1 ] = AlphabeticNumerals.ToInteger( gDocumentPart.Value );
				}
				else if ( gField2Number.Success )
				{
					vlValues[ 2 ] = Int32.Parse( gField2Number.Value );
				}
				else if ( gField2Prime.Success )
				{
					vlValues[ 3 ] = AlphabeticNumerals.ToInteger( gField2Prime.Value );
				}

				Group gField3Number = m.Groups[ "field3Number" ];
				Group gField3Prime = m.Groups[ "field3Prime" ];

				if ( gField3Number.Success )
				{
					// A number after a document part, or before a fourth-level number while slot 2
					// is free, is the middle number; otherwise it is the trailing number, in slot 4.
					if ( vlValues[ 1 ] != 0 || ( vlValues[ 2 ] == 0 && m.Groups[ "field4Number" ].Success ) )
					{
						vlValues[ 2 ] = Int32.Parse( gField3Number.Value );
					}
					else
					{
						// Here 5.p.12 stores p in slot 3 and 12 in slot 4.
						vlValues[ 4 ] = Int32.Parse( gField3Number.Value );
					}
				}
				else if ( gField3Prime.Success )
				{
					// A later p or q overwrites any earlier mark in slot 3, since there is only
					// one slot for it.
					vlValues[ 3 ] = AlphabeticNumerals.ToInteger( gField3Prime.Value );
				}

				Group gField4Number = m.Groups[ "field4Number" ];
				Group gField4Prime = m.Groups[ "field4Prime" ];

				if ( gField4Number.Success )
				{
					// A fourth-level number always goes into slot 4.
					vlValues[ 4 ] = Int32.Parse( gField4Number.Value );
				}
				else if ( gField4Prime.Success )
				{
					vlValues[ 3 ] = AlphabeticNumerals.ToInteger( gField4Prime.Value );

					Group gField5Number = m.Groups[ "field5Number" ];

					if ( gField5Number.Success )
					{
						// A fifth part exists only after a fourth-level mark.
						vlValues[ 4 ] = Int32.Parse( gField5Number.Value );
					}
				}
			}

			// Trailing zero slots are removed so a short reference gives a short point, for
			// example 5 gives just 5.
			return vlValues.TrimEndWhere( nValue => nValue == 0 ).ToArray();
		}

		#endregion /// End Overridden Methods

		#region Public Constructors

		/// <summary>
		/// This method serves as the, one-and-only, constructor for a new instance.
		/// </summary>
		/// <param name="strName">The name for the new instance.</param>
		public LettersFromEarlyMesopotamiaDataType( string strName )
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
			LettersFromEarlyMesopotamiaDataType dt = new LettersFromEarlyMesopotamiaDataType( strName );

			// Initialize it
			dt.Initialize();

			// Return it
			return dt;
		}

		#endregion Public Static Methods

		#region Public Properties

		/// <summary>
		/// Five start fields match the five fixed slots.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1",
							   "start-field2",
							   "start-field3",
							   "start-field4",
							   "start-field5" };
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
							   "end-field3",
							   "end-field4",
							   "end-field5" };
			}
		}

		#endregion Public Properties

		#region Private Fields

		/// <summary>
		/// The format for Letters From Early Mesopotamia for external references 
		/// from this document into a linked book.
		/// </summary>
		private static readonly Regex s_reStringFormatReference =
		    new Regex(@"^(?'text'[0-9]+)(\.((?'documentPart'[elorst])|(?'field2Number'[0-9]+)|(?'field2Prime'[pq]))(\.((?'field3Number'[0-9]+)|(?'field3Prime'[pq]))(\.((?'field4Number'[0-9]+)|(?'field4Prime'[pq]))(\.(?'field5Number'[0-9]+))?)?)?)?$",
		              RegexOptions.CultureInvariant |
		              RegexOptions.ExplicitCapture |
		              RegexOptions.IgnoreCase |
		              RegexOptions.IgnorePatternWhitespace);

		#endregion Private Fields
	}

	#endregion Public Classes
}
