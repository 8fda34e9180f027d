/*
 * Parses, validates, saves and renders references made of an optional grammatical label, a label,
 * a sub-label and a license code, each written as a short code. Four static tables, filled once by
 * the static constructor, map codes to enum values. String-to-enum conversion is a dictionary
 * lookup and enum-to-string conversion is a linear scan. GetReferenceStyle sorts a combination of
 * the four parts into one of six shapes or Invalid, and every path that builds a reference goes
 * through DoCreateReference, which rejects Invalid. Text and byte loading, parsed-field building,
 * saving and rendering all depend on that same classification, so a change there affects all of
 * them.
 */
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;
using System;
using System.Text;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// This data type handles references to Andersen-Forbes syntax, for example, Cl.C1.
	/// </summary>
	public sealed class AndersenForbesSyntaxDataType : StandardDataType<AndersenForbesSyntaxReference>
	{
		/// <summary>
		/// The shapes GetReferenceStyle can assign; each Legacy shape is its non-legacy counterpart
		/// without a grammatical label, and Invalid marks a combination DoCreateReference refuses
		/// to build.
		/// </summary>
		enum AndersenForbesSyntaxRefStyle
		{
			Invalid,		// "".
			Bigraph,		// "Cs,br"
			Noun,			// "NP,gr,+"
			Standard,		// "Cl.C1",
			LegacyBigraph,	// "Cs,br"
			LegacyNoun,		// "gr,+"
			LegacyStandard,	// "C1"
		}

		/// <summary>
		/// Private, so in this class instances come only from Create.
		/// </summary>
		private AndersenForbesSyntaxDataType( string strName )
			: base( strName )
		{
			// Nothing to do here
		}

		/// <summary>
		/// Shared by every instance and filled once by the static constructor; forward lookups use
		/// TryGetValue, while the *ToString methods scan for the value, so their cost grows with
		/// table size. Keys are compared case-sensitively, so "N" and "n" are different entries.
		/// </summary>
		private static readonly Dictionary<string, AndersenForbesSyntaxCategory> s_htCategories = new Dictionary<string, AndersenForbesSyntaxCategory>( 6 );
		/// <summary>
		/// Licenses are single characters, which is why the string loader reads exactly one
		/// character for the license.
		/// </summary>
		private static readonly Dictionary<string, AndersenForbesSyntaxLicense>  s_htLicenses   = new Dictionary<string, AndersenForbesSyntaxLicense>( 32 );
		/// <summary>
		/// Most keys have one or two characters; GetReferenceStyle uses the key's length to tell a
		/// bigraph label from a single-letter label.
		/// </summary>
		private static readonly Dictionary<string, AndersenForbesSyntaxLabel>    s_htLabels     = new Dictionary<string, AndersenForbesSyntaxLabel>( 181 );
		/// <summary>
		/// Several characters are keys both here and in the label table (for example "N", "t",
		/// "y"), so the loader must decide by position which table a character belongs to.
		/// </summary>
		private static readonly Dictionary<string, AndersenForbesSyntaxSubLabel> s_htSubLabels = new Dictionary<string, AndersenForbesSyntaxSubLabel>( 41 );

		/// <summary>
		/// Static field initializers run before this body, so the dictionaries already exist when
		/// the Load methods add to them. A repeated key would make Dictionary.Add throw, failing
		/// type initialization and making the whole type unusable.
		/// </summary>
		static AndersenForbesSyntaxDataType()
		{
			LoadCategories();
			LoadLicenses();
			LoadLabels();
			LoadSubLabels();
		}

		#region Constructor

		/// <summary>
		/// Create a new DataType instance with ownership by the given DataTypeManager.  The returned
		/// DataType should be in a valid state.
		/// </summary>
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			// Initialize is called before the instance is returned, so callers never see it
			// uninitialized.
			AndersenForbesSyntaxDataType adt = new AndersenForbesSyntaxDataType( strName );
			adt.Initialize();
			return adt;
		}

		#endregion

		#region Public interface

		/// <summary>
		/// Maximum possible sort key length for an Andersen-Forbes Syntax reference.
		/// </summary>
		public override int? MaxSortKeyLength
		{
			// Fixed for every reference, whatever its shape.
			get { return 8; }
		}

		/// <summary>
		/// Attempts to create a reference of this type from the given components.  If the components don't form a
		/// valid reference, then null is returned.
		/// </summary>
		public bool TryCreateReference(
			AndersenForbesSyntaxLabel afsGrammaticalLabel,
			AndersenForbesSyntaxLabel afsLabel,
			AndersenForbesSyntaxSubLabel afsSubLabel,
			AndersenForbesSyntaxLicense afsLicense,
			out AndersenForbesSyntaxReference reference )
		{
			// On failure the out parameter is set to null and false is returned; ThrowOnError.No
			// keeps DoCreateReference from throwing for an Invalid combination.
			return (reference = DoCreateReference( ThrowOnError.No, afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense )) != null;
		}

		#endregion

		#region Category, License, Label, SubLabel

		/// <summary>
		/// Convert a AndersenForbesSyntaxCategory to a string
		/// </summary>
		public static string CategoryToString( AndersenForbesSyntaxCategory afsCategory )
		{
			// Reverse lookup by value: the first key whose value matches is returned. Only this
			// method reads the category table, turning a reference's Category into its digit key
			// for rendering.
			foreach( KeyValuePair<string, AndersenForbesSyntaxCategory> kvp in s_htCategories )
			{
				if( kvp.Value == afsCategory )
					return kvp.Key;
			}

			return "";
		}

		/// <summary>
		/// Convert a AndersenForbesSyntaxLicense to a string
		/// </summary>
		public static string LicenseToString( AndersenForbesSyntaxLicense afsLicense )
		{
			// Same linear reverse scan as CategoryToString, over the license table.
			foreach( KeyValuePair<string, AndersenForbesSyntaxLicense> kvp in s_htLicenses )
			{
				if( kvp.Value == afsLicense )
					return kvp.Key;
			}

			return "";
		}

		/// <summary>
		/// Convert a string to an AndersenForbesSyntaxLicense
		/// </summary>
		public static AndersenForbesSyntaxLicense StringToLicense( string strLicense )
		{
			// An unknown code gives None, the same result as the entry that maps to None, so
			// callers cannot tell "absent" from "unrecognized". Lookup is case-sensitive: "A" is
			// found, "a" is not. Passing null makes TryGetValue throw ArgumentNullException.
			AndersenForbesSyntaxLicense afsLicense;
			if( !s_htLicenses.TryGetValue( strLicense, out afsLicense ) )
				return AndersenForbesSyntaxLicense.None;

			return afsLicense;
		}

		/// <summary>
		/// Convert a AndersenForbesSyntaxLabel to a string
		/// </summary>
		public static string LabelToString( AndersenForbesSyntaxLabel afsLabel )
		{
			// NounVerbNounParticiple is reachable from both "pc" and "Pc", so this returns
			// whichever of the two the dictionary enumerates first.
			foreach( KeyValuePair<string, AndersenForbesSyntaxLabel> kvp in s_htLabels )
			{
				if( kvp.Value == afsLabel )
					return kvp.Key;
			}

			return "";
		}

		/// <summary>
		/// Convert a string to an AndersenForbesSyntaxLabel
		/// </summary>
		public static AndersenForbesSyntaxLabel StringToLabel( string strLabel )
		{
			// Unknown or wrongly cased codes fall back to None, which GetReferenceStyle later
			// treats as no label.
			AndersenForbesSyntaxLabel afsLabel;
			if( !s_htLabels.TryGetValue( strLabel, out afsLabel ) )
				return AndersenForbesSyntaxLabel.None;

			return afsLabel;
		}

		/// <summary>
		/// Convert a string to an AndersenForbesSyntaxSubLabel
		/// </summary>
		public static AndersenForbesSyntaxSubLabel StringToSubLabel( string strSubLabel )
		{
			// Single-character codes; an unknown code gives None, so a caller cannot tell a bad
			// code from an absent sub-label.
			AndersenForbesSyntaxSubLabel afsSubLabel;
			if( !s_htSubLabels.TryGetValue( strSubLabel, out afsSubLabel ) )
				return AndersenForbesSyntaxSubLabel.None;

			return afsSubLabel;
		}

		/// <summary>
		/// Convert an AndersenForbesSyntaxSubLabel to a string
		/// </summary>
		public static string SubLabelToString( AndersenForbesSyntaxSubLabel afsSubLabel )
		{
			// Same linear reverse scan as the other *ToString methods, over the sub-label table.
			foreach( KeyValuePair<string, AndersenForbesSyntaxSubLabel> kvp in s_htSubLabels )
			{
				if( kvp.Value == afsSubLabel )
					return kvp.Key;
			}

			return "";
		}

		#endregion

		#region Reference loading and saving

		/// <summary>
		/// Load a reference from its byte form.
		/// </summary>
		protected override AndersenForbesSyntaxReference LoadReferenceFromBytes( byte[] aby, int nOffset, out int nBytesRead )
		{
			// Labels and licenses are ASCII, so each byte read below becomes one character of the
			// string passed to LoadReferenceFromStringData.
			UTF8Encoding encoding = new UTF8Encoding();

			// Check for truncated data
			if( (nOffset + 4) > aby.Length )
				throw new FormatException();

			string str;

			// The 7-character form "Cs,br,+" has its second comma at index 5, so a comma there
			// selects 7 bytes. When more bytes follow a 4-byte record, index 5 falls in the
			// following data; with exactly 4 to 6 bytes left, the 4-byte form is chosen.
			if( (nOffset + 7) <= aby.Length && aby[nOffset + 5] == (byte)',' )
			{
				str = encoding.GetString( new byte[] { aby[nOffset], aby[nOffset + 1], aby[nOffset + 2], aby[nOffset + 3], aby[nOffset + 4], aby[nOffset + 5], aby[nOffset + 6] }, 0, 7 );
				nBytesRead = 7;
			}
			else
			{
				str = encoding.GetString( new byte[] { aby[nOffset], aby[nOffset + 1], aby[nOffset + 2], aby[nOffset + 3] }, 0, 4 );
				nBytesRead = 4;
			}

			// The string goes through the same parser as text input, so byte and string forms
			// accept exactly the same references.
			return LoadReferenceFromStringData( new StringSegment( str ) );
		}

		/// <summary>
		/// Gets the format provider for the culture, using the title table versions
		/// of the format where the render style calls for them.
		/// </summary>
		protected override IFormatProvider GetFormatProvider( StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
		{
			// Starts from the culture's own format provider and lets GetTitleTableFormatProvider
			// replace it when the render style calls for it.
			IFormatProvider formatProvider = infoCulture.Culture.FormatCultureInfo;

			// Handle the title table versions of the format
			formatProvider = GetTitleTableFormatProvider( style, infoCulture, formatProvider );

			return formatProvider;
		}

		/// <summary>
		/// Convert reference into format arguments for the standard types
		/// </summary>
		protected override object[] GetRenderValuesForReference( AndersenForbesSyntaxReference reference )
		{
			// The array order fixes which argument is which: category first, then grammatical
			// label, label, sub-label and license.
			string s1 = CategoryToString( reference.Category );
			string s2 = LabelToString( reference.GrammaticalLabel );
			string s3 = LabelToString( reference.Label );
			string s4 = SubLabelToString( reference.SubLabel );
			string s5 = LicenseToString( reference.License );

			return new object[] { s1, s2, s3, s4, s5 };
		}

		/// <summary>
		/// Determine if a reference is legacy or not.
		/// </summary>
		protected override string DetermineRenderCase( AndersenForbesSyntaxReference point )
		{
			string s;

			// The returned names match the enum member names; a new shape needs a case here and in
			// SaveReferenceToStringData, or it renders with the default case.
			switch( GetReferenceStyle( point.GrammaticalLabel, point.Label, point.SubLabel, point.License ) )
			{
					case AndersenForbesSyntaxRefStyle.Bigraph:
					{
						s = "Bigraph";
						break;
					}
					case AndersenForbesSyntaxRefStyle.Noun:
					{
						s = "Noun";
						break;
					}
					case AndersenForbesSyntaxRefStyle.Standard:
					{
						s = "Standard";
						break;
					}
					case AndersenForbesSyntaxRefStyle.LegacyBigraph:
					{
						s = "LegacyBigraph";
						break;
					}
					case AndersenForbesSyntaxRefStyle.LegacyNoun:
					{
						s = "LegacyNoun";
						break;
					}
					case AndersenForbesSyntaxRefStyle.LegacyStandard:
					{
						s = "LegacyStandard";
						break;
					}
					default:
					{
						s = "";
						break;
					}
			}

			return s;
		}

		/// <summary>
		/// Construct an Andersen-Forbes syntax reference from a string consisting of
		/// optional grammatical label, required label, optional two-letter noun label,
		/// optional sub-label followed by a licensing code.
		/// </summary>
		protected override AndersenForbesSyntaxReference LoadReferenceFromStringData( StringSegment segData )
		{
			AndersenForbesSyntaxLabel grammaticalLabel = AndersenForbesSyntaxLabel.None;
			AndersenForbesSyntaxLabel label = AndersenForbesSyntaxLabel.None;
			AndersenForbesSyntaxSubLabel subLabel = AndersenForbesSyntaxSubLabel.None;
			AndersenForbesSyntaxLicense license = AndersenForbesSyntaxLicense.None;

			// Expected layouts are "GG,LL,X" with a grammatical label, or "LL,X" without one,
			// where LL is either a two-letter label or a one-letter label combined with a
			// sub-label, and X is a one-character license.
			string dataString = segData.ToString();

			// Check that the string has a valid length.
			// It has to be either 7 (if grammatical label exists) or 4.
			if( dataString.Length != 7 && dataString.Length != 4 )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			int offset = 0;
			if( dataString.Length == 7 )
			{
				// Only a two-character key can match here, because exactly two characters are
				// taken.
				grammaticalLabel = StringToLabel( dataString.Substring( 0, 2 ) );
				// The grammatical label has to exist since at least one character is required for the syntactic label.
				if( grammaticalLabel == AndersenForbesSyntaxLabel.None )
					throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );
				// Skips the grammatical label and its comma, so the rest of the string is read
				// exactly like a 4-character reference. The separator characters at indexes 2 and
				// offset+2 are never examined.
				offset = 3;
			}

			string first = dataString.Substring( offset, 1 );
			string second = dataString.Substring( offset + 1, 1 );

			// If this character is not a known license, the label and sub-label stay None,
			// DoCreateReference gets an Invalid combination, and the FormatException below is
			// thrown.
			string strLicense = dataString.Substring( offset + 3, 1 );

			if( StringToLicense( strLicense ) != AndersenForbesSyntaxLicense.None )
			{
				license = StringToLicense( strLicense );

				// Since a syntactic label is already a combination of a bigraph or a sub and main syntax label,
				// check to see if first + second is a label (like cl.co)
				if( StringToLabel( first + second ) != AndersenForbesSyntaxLabel.None )
				{
					label = StringToLabel( first + second );
					subLabel = AndersenForbesSyntaxSubLabel.None;
				}
				// Check if the first character is a sub and the second character is a Noun label.
				// A noun can't take one of the prepositional sub-labels.
				else if( ( StringToLabel( second ) == AndersenForbesSyntaxLabel.Noun_Noun ||
					StringToLabel( second ) == AndersenForbesSyntaxLabel.NounParticiple_Noun ) &&
					StringToSubLabel( first ) != AndersenForbesSyntaxSubLabel.None && !"acgipqrmsty".Contains( first ) )
				{
					label = StringToLabel( second );
					subLabel = StringToSubLabel( first );
				}
				// First has to be a label, and second has to be a sub.
				else if( StringToLabel( first ) != AndersenForbesSyntaxLabel.None &&
					StringToSubLabel( second ) != AndersenForbesSyntaxSubLabel.None )
				{
					label = StringToLabel( first );
					subLabel = StringToSubLabel( second );
				}
			}

			AndersenForbesSyntaxReference result;

			// All validity rules live in GetReferenceStyle; this only turns its rejection into the
			// same FormatException the length checks use.
			if( ( result = DoCreateReference( ThrowOnError.No, grammaticalLabel, label, subLabel, license ) ) == null )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			return result;
		}

		/// <summary>
		/// Builds an Andersen-Forbes syntax reference from parsed fields.
		/// </summary>
		protected override AndersenForbesSyntaxReference BuildParsedReferenceCore(
			SortedList<string, object> listFields,
			Culture culture,
			string strContextType,
			object context,
			StandardDataTypeParseSettings settings,
			ref int nScore )
		{
			object objGrammaticalLabel;
			// Each field is read as a string; a missing field or a non-string value becomes null.
			string strGrammaticalLabel = listFields.TryGetValue( "GrammaticalLabel", out objGrammaticalLabel ) ? objGrammaticalLabel as string : null;

			object objLabel;
			string strLabel = listFields.TryGetValue( "Label", out objLabel ) ? objLabel as string : null;

			object objSublabel;
			string strSublabel = listFields.TryGetValue( "Sublabel", out objSublabel ) ? objSublabel as string : null;

			object objNoun;
			string strNoun = listFields.TryGetValue( "Noun", out objNoun ) ? objNoun as string : null;

			object objLicense;
			string strLicense = listFields.TryGetValue( "License", out objLicense ) ? objLicense as string : null;
			// A license is required, so without one no reference is built at all. An unrecognized
			// license becomes None and is rejected later by TryCreateReference.
			if( string.IsNullOrEmpty( strLicense ) )
				return null;

			AndersenForbesSyntaxLabel afsGrammaticalLabel = AndersenForbesSyntaxLabel.None;
			AndersenForbesSyntaxLabel afsLabel = AndersenForbesSyntaxLabel.None;
			AndersenForbesSyntaxSubLabel afsSubLabel = AndersenForbesSyntaxSubLabel.None;
			AndersenForbesSyntaxLicense afsLicense = StringToLicense( strLicense );

			// An unrecognized grammatical label is not rejected: it becomes None, and the
			// reference is classified as one of the legacy shapes.
			if( !string.IsNullOrEmpty( strGrammaticalLabel ) )
				afsGrammaticalLabel = StringToLabel( strGrammaticalLabel );

			if( strLabel != null && strLabel.Length == 2 && string.IsNullOrEmpty( strSublabel ) && string.IsNullOrEmpty( strNoun ) )		// Detects bigraph
			{
				afsLabel = StringToLabel( strLabel );
			}
			else if( string.IsNullOrEmpty( strLabel ) && !string.IsNullOrEmpty( strNoun ) && !string.IsNullOrEmpty( strSublabel ) )
			{
				afsLabel = AndersenForbesSyntaxDataType.StringToLabel( strNoun );
				afsSubLabel = AndersenForbesSyntaxDataType.StringToSubLabel( strSublabel );

				// A noun can't take one of the prepositional sub-labels.
				if( !string.IsNullOrEmpty( strNoun ) && "acgipqrmsty".Contains( strSublabel ) )
					return null;
			}
			else if( strLabel != null && strLabel.Length == 1 && !string.IsNullOrEmpty( strSublabel ) )
			{
				afsLabel = AndersenForbesSyntaxDataType.StringToLabel( strLabel );
				afsSubLabel = AndersenForbesSyntaxDataType.StringToSubLabel( strSublabel );
			}

			AndersenForbesSyntaxReference result;
			// nScore is returned unchanged whether or not a reference is built.
			if( !TryCreateReference( afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense, out result ) )
				return null;

			return result;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Save a reference that was loaded from this data type to its string form.
		/// Uses the name of this AndersenForbesSyntaxDataType.
		/// </summary>
		internal string SaveReferenceToString( AndersenForbesSyntaxReference reference )
		{
			// Prefixes the data type's name and a period, so "HN,+" becomes Name + ".HN,+".
			return this.Name + '.' + SaveReferenceToStringData( reference );
		}

		#endregion

		#region Private helpers

		/// <summary>
		/// Converts the reference stored in this data type to its string format.
		/// Meant to recreate the original string that was used to initialize this object.
		/// </summary>
		private string SaveReferenceToStringData( AndersenForbesSyntaxReference reference )
		{
			// Reverse lookups give the short codes. Which of them appear, and in what order,
			// depends on the shape chosen below.
			string strGrammaticalLabel = LabelToString( reference.GrammaticalLabel );
			string strLabel = LabelToString( reference.Label );
			string strSubLabel = SubLabelToString( reference.SubLabel );
			string strLicense = LicenseToString( reference.License );

			string result;

			// With a two-character grammatical key and a one-character license, the non-legacy
			// shapes produce 7 characters and the legacy shapes 4, the only lengths
			// LoadReferenceFromStringData accepts.
			switch( GetReferenceStyle( reference.GrammaticalLabel, reference.Label, reference.SubLabel, reference.License ) )
			{
					case AndersenForbesSyntaxRefStyle.Bigraph:
					{
						result = strGrammaticalLabel + "," + strLabel + "," + strLicense;
						break;
					}
					case AndersenForbesSyntaxRefStyle.Noun:
					{
						// Noun shapes put the sub-label before the label ("H" + "N"), while
						// standard shapes put it after ("e" + "A"), matching the positions the
						// loader tests.
						result = strGrammaticalLabel + "," + strSubLabel + strLabel + "," + strLicense;
						break;
					}
					case AndersenForbesSyntaxRefStyle.Standard:
					{
						result = strGrammaticalLabel + "," + strLabel + strSubLabel + "," + strLicense;
						break;
					}
					case AndersenForbesSyntaxRefStyle.LegacyBigraph:
					{
						result = strLabel + "," + strLicense;
						break;
					}
					case AndersenForbesSyntaxRefStyle.LegacyNoun:
					{
						result = strSubLabel + strLabel + "," + strLicense;
						break;
					}
					case AndersenForbesSyntaxRefStyle.LegacyStandard:
					{
						result = strLabel + strSubLabel + "," + strLicense;
						break;
					}
					default:
					{
						result = "";
						break;
					}
			}

			return result;
		}

		private AndersenForbesSyntaxReference DoCreateReference(
			 ThrowOnError throws,
			 AndersenForbesSyntaxLabel afsGrammaticalLabel,
			 AndersenForbesSyntaxLabel afsLabel,
			 AndersenForbesSyntaxSubLabel afsSubLabel,
			 AndersenForbesSyntaxLicense afsLicense )
		{
			// The only validation before construction; the reference itself is built with the enum
			// values exactly as given.
			if( GetReferenceStyle( afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense ) == AndersenForbesSyntaxRefStyle.Invalid )
			{
				if( throws == ThrowOnError.Yes )
					throw new FormatException( Messages.InvalidLoadReferenceFormat );

				return null;
			}

			return new AndersenForbesSyntaxReference( this, afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense );
		}

		private AndersenForbesSyntaxRefStyle GetReferenceStyle(
			 AndersenForbesSyntaxLabel afsGrammaticalLabel,
			 AndersenForbesSyntaxLabel afsLabel,
			 AndersenForbesSyntaxSubLabel afsSubLabel,
			 AndersenForbesSyntaxLicense afsLicense )
		{
			// Without a license every combination is Invalid. The grammatical label is never
			// checked for type or length, only for whether it is None.
			if( afsLicense != AndersenForbesSyntaxLicense.None )
			{
				// A two-character label must have no sub-label. With a sub-label it falls through
				// every branch to Invalid, because the branches form one else-if chain.
				if( LabelToString( afsLabel ).Length == 2 && afsSubLabel == AndersenForbesSyntaxSubLabel.None )
				{
					if( afsGrammaticalLabel == AndersenForbesSyntaxLabel.None )
						return AndersenForbesSyntaxRefStyle.LegacyBigraph;
					else
						return AndersenForbesSyntaxRefStyle.Bigraph;
				}
				else if( afsLabel == AndersenForbesSyntaxLabel.Noun_Noun || afsLabel == AndersenForbesSyntaxLabel.NounParticiple_Noun )
				{
					if( afsSubLabel != AndersenForbesSyntaxSubLabel.None )
					{
						if( afsGrammaticalLabel == AndersenForbesSyntaxLabel.None )
							return AndersenForbesSyntaxRefStyle.LegacyNoun;
						else
							return AndersenForbesSyntaxRefStyle.Noun;
					}
				}
				else if( LabelToString( afsLabel ).Length == 1 )
				{
					if( afsSubLabel != AndersenForbesSyntaxSubLabel.None )
					{
						if( afsGrammaticalLabel == AndersenForbesSyntaxLabel.None )
							return AndersenForbesSyntaxRefStyle.LegacyStandard;
						else
							return AndersenForbesSyntaxRefStyle.Standard;
					}
				}
			}

			return AndersenForbesSyntaxRefStyle.Invalid;
		}
		#endregion

		#region Static data

		private static void LoadCategories()
		{
			// Digit keys are used only for rendering, through CategoryToString.
			s_htCategories.Add( "", AndersenForbesSyntaxCategory.None );
			s_htCategories.Add( "0", AndersenForbesSyntaxCategory.Unknown );
			s_htCategories.Add( "1", AndersenForbesSyntaxCategory.SupraClausal );
			s_htCategories.Add( "2", AndersenForbesSyntaxCategory.Clause );
			s_htCategories.Add( "3", AndersenForbesSyntaxCategory.ClauseIc );
			s_htCategories.Add( "4", AndersenForbesSyntaxCategory.Phrase );
		}

		private static void LoadLicenses()
		{
			// The capacity passed to this dictionary equals the number of entries added here;
			// adding more only makes the dictionary grow.
			s_htLicenses.Add( "", AndersenForbesSyntaxLicense.None );
			s_htLicenses.Add( "A", AndersenForbesSyntaxLicense.Apposition );
			s_htLicenses.Add( "B", AndersenForbesSyntaxLicense.BondedCorrelation );
			s_htLicenses.Add( "C", AndersenForbesSyntaxLicense.Construct );
			s_htLicenses.Add( "D", AndersenForbesSyntaxLicense.DistributedApposition );
			s_htLicenses.Add( "E", AndersenForbesSyntaxLicense.Echo );
			s_htLicenses.Add( "F", AndersenForbesSyntaxLicense.FirstInCoordinatingConjunction );
			s_htLicenses.Add( "G", AndersenForbesSyntaxLicense.Grammar );
			s_htLicenses.Add( "H", AndersenForbesSyntaxLicense.Discourse );
			s_htLicenses.Add( "I", AndersenForbesSyntaxLicense.InvertedModification );
			s_htLicenses.Add( "J", AndersenForbesSyntaxLicense.Juxtaposition );
			s_htLicenses.Add( "K", AndersenForbesSyntaxLicense.OpenInterrogative );
			s_htLicenses.Add( "L", AndersenForbesSyntaxLicense.LexicalClass );
			s_htLicenses.Add( "M", AndersenForbesSyntaxLicense.Modification );
			s_htLicenses.Add( "N", AndersenForbesSyntaxLicense.Nominalization );
			s_htLicenses.Add( "O", AndersenForbesSyntaxLicense.Obliqueness );
			s_htLicenses.Add( "P", AndersenForbesSyntaxLicense.Preposition );
			s_htLicenses.Add( "Q", AndersenForbesSyntaxLicense.CuePhrasePresent );
			s_htLicenses.Add( "R", AndersenForbesSyntaxLicense.Resumption );
			s_htLicenses.Add( "S", AndersenForbesSyntaxLicense.Suspension );
			s_htLicenses.Add( "T", AndersenForbesSyntaxLicense.Distributive );
			s_htLicenses.Add( "U", AndersenForbesSyntaxLicense.UnionDisjunction );
			s_htLicenses.Add( "V", AndersenForbesSyntaxLicense.Nested );
			s_htLicenses.Add( "W", AndersenForbesSyntaxLicense.Waived );
			s_htLicenses.Add( "X", AndersenForbesSyntaxLicense.StrictlySubsetting );
			s_htLicenses.Add( "Y", AndersenForbesSyntaxLicense.StrictlySupersetting );
			s_htLicenses.Add( "Z", AndersenForbesSyntaxLicense.MixedList );
			s_htLicenses.Add( "&", AndersenForbesSyntaxLicense.Subordination );
			s_htLicenses.Add( "@", AndersenForbesSyntaxLicense.Definite );
			s_htLicenses.Add( "+", AndersenForbesSyntaxLicense.Suffixation );
			// "8" and "+" map to different license values, so each survives a round trip as
			// written.
			s_htLicenses.Add( "8", AndersenForbesSyntaxLicense.Suffixation_8 );
			s_htLicenses.Add( "-", AndersenForbesSyntaxLicense.LacksCuePhrase );
		}

		private static void LoadLabels()
		{
			// Single-letter keys are the labels that take a sub-label, and two-letter keys are
			// bigraphs; the same table also resolves the two-character grammatical label in
			// 7-character references.
			s_htLabels.Add( "", AndersenForbesSyntaxLabel.None );
			s_htLabels.Add( "N", AndersenForbesSyntaxLabel.Noun_Noun );
			s_htLabels.Add( "n", AndersenForbesSyntaxLabel.NounParticiple_Noun );
			s_htLabels.Add( "e", AndersenForbesSyntaxLabel.Accusative_Preposition );
			s_htLabels.Add( "f", AndersenForbesSyntaxLabel.PrepFrom_Preposition );
			s_htLabels.Add( "j", AndersenForbesSyntaxLabel.PrepIn_Preposition );
			s_htLabels.Add( "k", AndersenForbesSyntaxLabel.PrepLike_Preposition );
			s_htLabels.Add( "l", AndersenForbesSyntaxLabel.PrepToL_Preposition );
			s_htLabels.Add( "t", AndersenForbesSyntaxLabel.PrepUnto_Preposition );
			s_htLabels.Add( "u", AndersenForbesSyntaxLabel.PrepUpon_Preposition );
			s_htLabels.Add( "v", AndersenForbesSyntaxLabel.PrepUntil_Preposition );
			s_htLabels.Add( "w", AndersenForbesSyntaxLabel.PrepWith_Preposition );
			s_htLabels.Add( "y", AndersenForbesSyntaxLabel.PrepOther_Preposition );
			s_htLabels.Add( "il", AndersenForbesSyntaxLabel.Includer );
			s_htLabels.Add( "rs", AndersenForbesSyntaxLabel.Restricter );
			s_htLabels.Add( "ac", AndersenForbesSyntaxLabel.Accompanier );
			s_htLabels.Add( "ag", AndersenForbesSyntaxLabel.Agent );
			s_htLabels.Add( "ah", AndersenForbesSyntaxLabel.AttachesHigher );
			s_htLabels.Add( "ai", AndersenForbesSyntaxLabel.Aim );
			s_htLabels.Add( "aj", AndersenForbesSyntaxLabel.Adjunct );
			s_htLabels.Add( "al", AndersenForbesSyntaxLabel.Alternate );
			s_htLabels.Add( "ar", AndersenForbesSyntaxLabel.Area );
			s_htLabels.Add( "as", AndersenForbesSyntaxLabel.Assembly );
			s_htLabels.Add( "bd", AndersenForbesSyntaxLabel.Described );
			s_htLabels.Add( "bf", AndersenForbesSyntaxLabel.Benefactive );
			s_htLabels.Add( "bn", AndersenForbesSyntaxLabel.Description );
			s_htLabels.Add( "br", AndersenForbesSyntaxLabel.ButRather );
			s_htLabels.Add( "cc", AndersenForbesSyntaxLabel.DiscourseAnd );
			s_htLabels.Add( "cd", AndersenForbesSyntaxLabel.Condition );
			s_htLabels.Add( "cl", AndersenForbesSyntaxLabel.Clause );
			s_htLabels.Add( "cm", AndersenForbesSyntaxLabel.MaterialComposition );
			s_htLabels.Add( "cn", AndersenForbesSyntaxLabel.Concessive );
			s_htLabels.Add( "co", AndersenForbesSyntaxLabel.Cost );
			s_htLabels.Add( "cp", AndersenForbesSyntaxLabel.Comparison );
			s_htLabels.Add( "cr", AndersenForbesSyntaxLabel.Core );
			s_htLabels.Add( "cs", AndersenForbesSyntaxLabel.Cause );
			s_htLabels.Add( "cw", AndersenForbesSyntaxLabel.DiscourseConsecutive );
			s_htLabels.Add( "cy", AndersenForbesSyntaxLabel.Capacity );
			s_htLabels.Add( "dc", AndersenForbesSyntaxLabel.DiscourseConstituent );
			s_htLabels.Add( "dd", AndersenForbesSyntaxLabel.DefaultSubject );
			s_htLabels.Add( "dm", AndersenForbesSyntaxLabel.Dominion );
			s_htLabels.Add( "dp", AndersenForbesSyntaxLabel.Deprivation );
			s_htLabels.Add( "ds", AndersenForbesSyntaxLabel.DirectSpeech );
			s_htLabels.Add( "du", AndersenForbesSyntaxLabel.DiscourseUnit );
			s_htLabels.Add( "dy", AndersenForbesSyntaxLabel.DefaultSubjectComplement );
			s_htLabels.Add( "ex", AndersenForbesSyntaxLabel.Exclamation );
			s_htLabels.Add( "gm", AndersenForbesSyntaxLabel.Gam );
			s_htLabels.Add( "gr", AndersenForbesSyntaxLabel.Greeting );
			s_htLabels.Add( "hd", AndersenForbesSyntaxLabel.Heading );
			s_htLabels.Add( "ia", AndersenForbesSyntaxLabel.InfinitiveIntensifier );
			s_htLabels.Add( "im", AndersenForbesSyntaxLabel.Impermanent );
			s_htLabels.Add( "iy", AndersenForbesSyntaxLabel.Intermediary );
			s_htLabels.Add( "is", AndersenForbesSyntaxLabel.IndirectSpeech );
			s_htLabels.Add( "am", AndersenForbesSyntaxLabel.InfinitiveAmplifier );
			s_htLabels.Add( "pi", AndersenForbesSyntaxLabel.InfinitiveConstruct_Predication );
			s_htLabels.Add( "pa", AndersenForbesSyntaxLabel.InfinitiveAbsolute_Predicator );
			s_htLabels.Add( "in", AndersenForbesSyntaxLabel.Instrument );
			s_htLabels.Add( "zc", AndersenForbesSyntaxLabel.InfinitivalObject );
			s_htLabels.Add( "mc", AndersenForbesSyntaxLabel.CognitiveComplement );
			s_htLabels.Add( "it", AndersenForbesSyntaxLabel.Interrogative );
			s_htLabels.Add( "pu", AndersenForbesSyntaxLabel.InfinitiveOfUtterance );
			s_htLabels.Add( "kd", AndersenForbesSyntaxLabel.Classified );
			s_htLabels.Add( "kl", AndersenForbesSyntaxLabel.LapsusCalami );
			s_htLabels.Add( "k1", AndersenForbesSyntaxLabel.Class );
			s_htLabels.Add( "ln", AndersenForbesSyntaxLabel.Length );
			s_htLabels.Add( "lo", AndersenForbesSyntaxLabel.Location );
			s_htLabels.Add( "ma", AndersenForbesSyntaxLabel.MovementAim );
			s_htLabels.Add( "mb", AndersenForbesSyntaxLabel.MovementBearing );
			s_htLabels.Add( "md", AndersenForbesSyntaxLabel.Modal );
			s_htLabels.Add( "mi", AndersenForbesSyntaxLabel.MovementInterval );
			s_htLabels.Add( "ml", AndersenForbesSyntaxLabel.Malefactive );
			s_htLabels.Add( "mn", AndersenForbesSyntaxLabel.Manner );
			s_htLabels.Add( "mo", AndersenForbesSyntaxLabel.MovementOrigin );
			s_htLabels.Add( "nb", AndersenForbesSyntaxLabel.Nebulous );
			s_htLabels.Add( "nc", AndersenForbesSyntaxLabel.NumberCount );
			s_htLabels.Add( "ng", AndersenForbesSyntaxLabel.Negative );
			s_htLabels.Add( "nt", AndersenForbesSyntaxLabel.NumberOfTimes );
			s_htLabels.Add( "nv", AndersenForbesSyntaxLabel.InvolvedOnes );
			s_htLabels.Add( "o2", AndersenForbesSyntaxLabel.SecondObject );
			s_htLabels.Add( "oa", AndersenForbesSyntaxLabel.ObjectOfAddress );
			s_htLabels.Add( "ob", AndersenForbesSyntaxLabel.DirectObject );
			s_htLabels.Add( "oc", AndersenForbesSyntaxLabel.ObjectComplement );
			s_htLabels.Add( "od", AndersenForbesSyntaxLabel.DistributiveObject );
			s_htLabels.Add( "oi", AndersenForbesSyntaxLabel.IndirectObject );
			s_htLabels.Add( "id", AndersenForbesSyntaxLabel.DistributiveIndirectObject );
			s_htLabels.Add( "op", AndersenForbesSyntaxLabel.ScopingOperator );
			s_htLabels.Add( "pc", AndersenForbesSyntaxLabel.NounVerbNounParticiple );
			s_htLabels.Add( "pd", AndersenForbesSyntaxLabel.Predicator );
			s_htLabels.Add( "pf", AndersenForbesSyntaxLabel.FiniteVerb );
			s_htLabels.Add( "pq", AndersenForbesSyntaxLabel.QuasiverbalPredicator );
			s_htLabels.Add( "pg", AndersenForbesSyntaxLabel.NounVerbParticiple );
			s_htLabels.Add( "pt", AndersenForbesSyntaxLabel.Patient );
			s_htLabels.Add( "pv", AndersenForbesSyntaxLabel.PureVerbParticiple );
			s_htLabels.Add( "ph", AndersenForbesSyntaxLabel.Peripheral );
			s_htLabels.Add( "qd", AndersenForbesSyntaxLabel.Therefore );
			s_htLabels.Add( "qp", AndersenForbesSyntaxLabel.CuePhrase );
			s_htLabels.Add( "qr", AndersenForbesSyntaxLabel.Qere );
			s_htLabels.Add( "qt", AndersenForbesSyntaxLabel.Quoter );
			s_htLabels.Add( "qu", AndersenForbesSyntaxLabel.Quantity );
			s_htLabels.Add( "ra", AndersenForbesSyntaxLabel.Remainder );
			s_htLabels.Add( "re", AndersenForbesSyntaxLabel.Resource );
			s_htLabels.Add( "rf", AndersenForbesSyntaxLabel.Reference );
			s_htLabels.Add( "rl", AndersenForbesSyntaxLabel.RuledOverOne );
			s_htLabels.Add( "rn", AndersenForbesSyntaxLabel.Reason );
			s_htLabels.Add( "rp", AndersenForbesSyntaxLabel.Recipient );
			s_htLabels.Add( "rr", AndersenForbesSyntaxLabel.JanusLabels );
			s_htLabels.Add( "rt", AndersenForbesSyntaxLabel.Result );
			s_htLabels.Add( "sa", AndersenForbesSyntaxLabel.SubjectOfAddress );
			s_htLabels.Add( "sb", AndersenForbesSyntaxLabel.Subject );
			s_htLabels.Add( "sc", AndersenForbesSyntaxLabel.SubjectComplement );
			s_htLabels.Add( "sd", AndersenForbesSyntaxLabel.DistributiveSubject );
			s_htLabels.Add( "se", AndersenForbesSyntaxLabel.Sentence );
			s_htLabels.Add( "si", AndersenForbesSyntaxLabel.SyntacticIsolate );
			s_htLabels.Add( "st", AndersenForbesSyntaxLabel.Stimulus );
			s_htLabels.Add( "th", AndersenForbesSyntaxLabel.Theme );
			s_htLabels.Add( "un", AndersenForbesSyntaxLabel.Unit );
			s_htLabels.Add( "uo", AndersenForbesSyntaxLabel.UndesirableOutcome );
			s_htLabels.Add( "uu", AndersenForbesSyntaxLabel.ObjectTwin );
			s_htLabels.Add( "vl", AndersenForbesSyntaxLabel.Volume );
			s_htLabels.Add( "vo", AndersenForbesSyntaxLabel.Vocative );
			s_htLabels.Add( "ww", AndersenForbesSyntaxLabel.WithWho );
			s_htLabels.Add( "xp", AndersenForbesSyntaxLabel.Experiencer );
			s_htLabels.Add( "xt", AndersenForbesSyntaxLabel.Extent );
			s_htLabels.Add( "xx", AndersenForbesSyntaxLabel.ObjectSr );
			s_htLabels.Add( "za", AndersenForbesSyntaxLabel.TimeAim );
			s_htLabels.Add( "zi", AndersenForbesSyntaxLabel.TimeInterval );
			s_htLabels.Add( "zo", AndersenForbesSyntaxLabel.TimeOrigin );
			s_htLabels.Add( "zp", AndersenForbesSyntaxLabel.TimePoint );
			s_htLabels.Add( "sj", AndersenForbesSyntaxLabel.JanusScSb );
			s_htLabels.Add( "xo", AndersenForbesSyntaxLabel.Exocentric );
			s_htLabels.Add( "ab", AndersenForbesSyntaxLabel.Ablative );
			s_htLabels.Add( "Ni", AndersenForbesSyntaxLabel.NominalizedInfinitive );
			s_htLabels.Add( "Np", AndersenForbesSyntaxLabel.NominalizedParticiple );
			s_htLabels.Add( "Nr", AndersenForbesSyntaxLabel.NominalizedRelative );
			s_htLabels.Add( "Nu", AndersenForbesSyntaxLabel.CardinalNumber );
			s_htLabels.Add( "OR", AndersenForbesSyntaxLabel.OrdinalNumber );
			s_htLabels.Add( "Aj", AndersenForbesSyntaxLabel.Adjective );
			s_htLabels.Add( "PP", AndersenForbesSyntaxLabel.PersonalPronoun );
			s_htLabels.Add( "DP", AndersenForbesSyntaxLabel.DemonstrativePronoun );
			s_htLabels.Add( "SP", AndersenForbesSyntaxLabel.SuffixedPronoun );
			s_htLabels.Add( "CC", AndersenForbesSyntaxLabel.CoordinatingConjunction );
			s_htLabels.Add( "CW", AndersenForbesSyntaxLabel.AndOfSequentialW );
			s_htLabels.Add( "TC", AndersenForbesSyntaxLabel.TightlyCoordinatingConjunction );
			s_htLabels.Add( "Cs", AndersenForbesSyntaxLabel.SubordinatingConjunction );
			s_htLabels.Add( "Rn", AndersenForbesSyntaxLabel.BecauseConjunction );
			s_htLabels.Add( "Rt", AndersenForbesSyntaxLabel.OtherConjunctions );
			s_htLabels.Add( "V|", AndersenForbesSyntaxLabel.CohortativeSequential );
			s_htLabels.Add( "V!", AndersenForbesSyntaxLabel.Jussive );
			s_htLabels.Add( "V/", AndersenForbesSyntaxLabel.PerfectSequential );
			s_htLabels.Add( "V\\", AndersenForbesSyntaxLabel.ImperfectSequential );
			s_htLabels.Add( "V%", AndersenForbesSyntaxLabel.Preterit );
			s_htLabels.Add( "VC", AndersenForbesSyntaxLabel.Cohortative );
			s_htLabels.Add( "VI", AndersenForbesSyntaxLabel.Imperative );
			s_htLabels.Add( "VJ", AndersenForbesSyntaxLabel.InsistentImperative );
			s_htLabels.Add( "VS", AndersenForbesSyntaxLabel.Perfect );
			s_htLabels.Add( "VV", AndersenForbesSyntaxLabel.Imperfect );
			// Same value as "pc" above, under a differently cased key, so both codes parse, but
			// saving writes only one of them.
			s_htLabels.Add( "Pc", AndersenForbesSyntaxLabel.NounVerbNounParticiple );
			s_htLabels.Add( "IA", AndersenForbesSyntaxLabel.InfinitiveAbsolute );
			s_htLabels.Add( "IC", AndersenForbesSyntaxLabel.InfinitiveConstruct );
			s_htLabels.Add( "QV", AndersenForbesSyntaxLabel.Quasiverbal );
			s_htLabels.Add( "Am", AndersenForbesSyntaxLabel.AdverbOfManner );
			s_htLabels.Add( "As", AndersenForbesSyntaxLabel.SpatialAdverb );
			s_htLabels.Add( "At", AndersenForbesSyntaxLabel.TemporalAdverb );
			s_htLabels.Add( "Fr", AndersenForbesSyntaxLabel.PrepFrom );
			s_htLabels.Add( "In", AndersenForbesSyntaxLabel.PrepIn );
			s_htLabels.Add( "Lk", AndersenForbesSyntaxLabel.PrepLike );
			s_htLabels.Add( "Na", AndersenForbesSyntaxLabel.Accusative );
			s_htLabels.Add( "Tl", AndersenForbesSyntaxLabel.PrepUntil );
			s_htLabels.Add( "T2", AndersenForbesSyntaxLabel.PrepUnto );
			s_htLabels.Add( "To", AndersenForbesSyntaxLabel.PrepToL );
			s_htLabels.Add( "Up", AndersenForbesSyntaxLabel.PrepUpon );
			s_htLabels.Add( "Wt", AndersenForbesSyntaxLabel.PrepWith );
			s_htLabels.Add( "Pp", AndersenForbesSyntaxLabel.CompoundPreposition );
			s_htLabels.Add( "Al", AndersenForbesSyntaxLabel.AllNoun );
			s_htLabels.Add( "Ar", AndersenForbesSyntaxLabel.Article );
			s_htLabels.Add( "Gm", AndersenForbesSyntaxLabel.AlsoGam );
			s_htLabels.Add( "Of", AndersenForbesSyntaxLabel.Possessive );
			s_htLabels.Add( "Re", AndersenForbesSyntaxLabel.WhichReason );
			s_htLabels.Add( "Vr", AndersenForbesSyntaxLabel.Very );
			s_htLabels.Add( "UT", AndersenForbesSyntaxLabel.Utterance );
			s_htLabels.Add( "qo", AndersenForbesSyntaxLabel.OpenQuestion );
			s_htLabels.Add( "qc", AndersenForbesSyntaxLabel.ClosedQuestion );
		}

		private static void LoadSubLabels()
		{
			// The capacity passed to this dictionary equals the number of entries added here.
			s_htSubLabels.Add( "", AndersenForbesSyntaxSubLabel.None );
			s_htSubLabels.Add( "+", AndersenForbesSyntaxSubLabel.Particle );
			s_htSubLabels.Add( "A", AndersenForbesSyntaxSubLabel.Appliance );
			s_htSubLabels.Add( "B", AndersenForbesSyntaxSubLabel.Building );
			s_htSubLabels.Add( "C", AndersenForbesSyntaxSubLabel.Creature );
			s_htSubLabels.Add( "D", AndersenForbesSyntaxSubLabel.Deity );
			s_htSubLabels.Add( "E", AndersenForbesSyntaxSubLabel.Event );
			s_htSubLabels.Add( "F", AndersenForbesSyntaxSubLabel.Food );
			s_htSubLabels.Add( "G", AndersenForbesSyntaxSubLabel.GeographicName );
			s_htSubLabels.Add( "H", AndersenForbesSyntaxSubLabel.Human );
			s_htSubLabels.Add( "J", AndersenForbesSyntaxSubLabel.Thing );
			s_htSubLabels.Add( "K", AndersenForbesSyntaxSubLabel.Color );
			s_htSubLabels.Add( "L", AndersenForbesSyntaxSubLabel.Livery );
			s_htSubLabels.Add( "M", AndersenForbesSyntaxSubLabel.Medical );
			s_htSubLabels.Add( "N", AndersenForbesSyntaxSubLabel.NaturalSubstance );
			s_htSubLabels.Add( "O", AndersenForbesSyntaxSubLabel.MentalState );
			s_htSubLabels.Add( "P", AndersenForbesSyntaxSubLabel.Part );
			s_htSubLabels.Add( "Q", AndersenForbesSyntaxSubLabel.NounOfQuality );
			s_htSubLabels.Add( "S", AndersenForbesSyntaxSubLabel.SpatialAndDirectional );
			s_htSubLabels.Add( "T", AndersenForbesSyntaxSubLabel.TimeSeason );
			s_htSubLabels.Add( "U", AndersenForbesSyntaxSubLabel.Utensil );
			s_htSubLabels.Add( "V", AndersenForbesSyntaxSubLabel.Vegetation );
			s_htSubLabels.Add( "W", AndersenForbesSyntaxSubLabel.Work );
			s_htSubLabels.Add( "X", AndersenForbesSyntaxSubLabel.Document );
			s_htSubLabels.Add( "Y", AndersenForbesSyntaxSubLabel.WarTerm );
			s_htSubLabels.Add( "Z", AndersenForbesSyntaxSubLabel.AbstractConcept );
			s_htSubLabels.Add( "#", AndersenForbesSyntaxSubLabel.Quantity );
			s_htSubLabels.Add( "$", AndersenForbesSyntaxSubLabel.Riches );
			s_htSubLabels.Add( "!", AndersenForbesSyntaxSubLabel.Vocable );
			s_htSubLabels.Add( "x", AndersenForbesSyntaxSubLabel.UnknownSemantics );
			// The keys from here to the end are the letters in "acgipqrmsty", the sub-labels that
			// both noun checks refuse in front of a noun label.
			s_htSubLabels.Add( "a", AndersenForbesSyntaxSubLabel.PrepAll );
			s_htSubLabels.Add( "c", AndersenForbesSyntaxSubLabel.PrepInfinitiveConstruct );
			s_htSubLabels.Add( "g", AndersenForbesSyntaxSubLabel.PrepParticiple );
			s_htSubLabels.Add( "i", AndersenForbesSyntaxSubLabel.PrepInterrogative );
			s_htSubLabels.Add( "p", AndersenForbesSyntaxSubLabel.PrepPronoun );
			s_htSubLabels.Add( "q", AndersenForbesSyntaxSubLabel.PrepQuasiverbal );
			s_htSubLabels.Add( "r", AndersenForbesSyntaxSubLabel.PrepRelative );
			s_htSubLabels.Add( "m", AndersenForbesSyntaxSubLabel.PrepMannerAdverb );
			s_htSubLabels.Add( "s", AndersenForbesSyntaxSubLabel.PrepSpatialAdverb );
			s_htSubLabels.Add( "t", AndersenForbesSyntaxSubLabel.PrepTemporalAdverb );
			s_htSubLabels.Add( "y", AndersenForbesSyntaxSubLabel.PrepInfinitiveAbsolute );
		}

		#endregion
	}
}
