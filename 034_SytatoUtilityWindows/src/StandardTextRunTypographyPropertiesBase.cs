/*
 * Implements the WPF typography property set for text runs by storing every OpenType flag as one
 * bit of a single unsigned integer, and each enum or numeric setting in its own field. The public
 * getters are sealed overrides, so derived classes cannot change how values are read; they can
 * change values only through the protected setters. Each setter first rejects the change if the
 * instance is read-only, then writes the value, then calls OnPropertiesChanged from the base
 * class. A new instance starts with standard ligatures, contextual ligatures, contextual
 * alternates and kerning switched on. The copy constructor clones all state and picks the
 * read-only flag of the copy independently. Once an instance is marked read-only, it cannot be
 * made writable again.
 */
using System;
using System.Windows;
using System.Windows.Media.TextFormatting;
namespace Sytato.Utility.Windows
{
	// ****************************************************************
	public class StandardTextRunTypographyPropertiesBase : TextRunTypographyProperties
	{
		// ----------------------------------------------------------------
		public sealed override bool StandardLigatures { get { return GetBitFieldValue( Property.StandardLigatures ); } }
		/// <summary>
		/// Every boolean getter and setter pair in this block works the same way: the getter tests
		/// one bit and the setter sets or clears that bit. The bit index comes from the matching
		/// member of the private Property enum, not from where the pair is declared. For example,
		/// CaseSensitiveForms is declared after CapitalSpacing but uses bit 4.
		/// </summary>
		protected void SetStandardLigatures( bool bStandardLigatures ) { SetBitFieldValue( Property.StandardLigatures, bStandardLigatures ); }
		public sealed override bool ContextualLigatures { get { return GetBitFieldValue( Property.ContextualLigatures ); } }
		protected void SetContextualLigatures( bool bContextualLigatures ) { SetBitFieldValue( Property.ContextualLigatures, bContextualLigatures ); }
		public sealed override bool DiscretionaryLigatures { get { return GetBitFieldValue( Property.DiscretionaryLigatures ); } }
		protected void SetDiscretionaryLigatures( bool bDiscretionaryLigatures ) { SetBitFieldValue( Property.DiscretionaryLigatures, bDiscretionaryLigatures ); }
		public sealed override bool HistoricalLigatures { get { return GetBitFieldValue( Property.HistoricalLigatures ); } }
		protected void SetHistoricalLigatures( bool bHistoricalLigatures ) { SetBitFieldValue( Property.HistoricalLigatures, bHistoricalLigatures ); }
		public sealed override bool ContextualAlternates { get { return GetBitFieldValue( Property.ContextualAlternates ); } }
		protected void SetContextualAlternates( bool bContextualAlternates ) { SetBitFieldValue( Property.ContextualAlternates, bContextualAlternates ); }
		public sealed override bool HistoricalForms { get { return GetBitFieldValue( Property.HistoricalForms ); } }
		protected void SetHistoricalForms( bool bHistoricalForms ) { SetBitFieldValue( Property.HistoricalForms, bHistoricalForms ); }
		public sealed override bool Kerning { get { return GetBitFieldValue( Property.Kerning ); } }
		protected void SetKerning( bool bKerning ) { SetBitFieldValue( Property.Kerning, bKerning ); }
		public sealed override bool CapitalSpacing { get { return GetBitFieldValue( Property.CapitalSpacing ); } }
		protected void SetCapitalSpacing( bool bCapitalSpacing ) { SetBitFieldValue( Property.CapitalSpacing, bCapitalSpacing ); }
		/// <summary>
		/// This flag's bit position (4) sits between HistoricalLigatures and ContextualAlternates
		/// in the enum, even though its accessors are declared later in the class.
		/// </summary>
		public sealed override bool CaseSensitiveForms { get { return GetBitFieldValue( Property.CaseSensitiveForms ); } }
		protected void SetCaseSensitiveForms( bool bCaseSensitiveForms ) { SetBitFieldValue( Property.CaseSensitiveForms, bCaseSensitiveForms ); }
		/// <summary>
		/// The twenty stylistic set flags occupy bits 9 through 28, in numeric order. StylisticSet1
		/// uses bit 9 and StylisticSet20 uses bit 28.
		/// </summary>
		public sealed override bool StylisticSet1 { get { return GetBitFieldValue( Property.StylisticSet1 ); } }
		protected void SetStylisticSet1( bool bStylisticSet1 ) { SetBitFieldValue( Property.StylisticSet1, bStylisticSet1 ); }
		public sealed override bool StylisticSet2 { get { return GetBitFieldValue( Property.StylisticSet2 );  } }
		protected void SetStylisticSet2( bool bStylisticSet2 ) { SetBitFieldValue( Property.StylisticSet2, bStylisticSet2 ); }
		public sealed override bool StylisticSet3 { get { return GetBitFieldValue( Property.StylisticSet3 ); } }
		protected void SetStylisticSet3( bool bStylisticSet3 ) { SetBitFieldValue( Property.StylisticSet3, bStylisticSet3 ); }
		public sealed override bool StylisticSet4 { get { return GetBitFieldValue( Property.StylisticSet4 ); } }
		protected void SetStylisticSet4( bool bStylisticSet4 ) { SetBitFieldValue( Property.StylisticSet4, bStylisticSet4 ); }
		public sealed override bool StylisticSet5 { get { return GetBitFieldValue( Property.StylisticSet5 ); } }
		protected void SetStylisticSet5( bool bStylisticSet5 ) { SetBitFieldValue( Property.StylisticSet5, bStylisticSet5 ); }
		public sealed override bool StylisticSet6 { get { return GetBitFieldValue( Property.StylisticSet6 ); } }
		protected void SetStylisticSet6( bool bStylisticSet6 ) { SetBitFieldValue( Property.StylisticSet6, bStylisticSet6 ); }
		public sealed override bool StylisticSet7 { get { return GetBitFieldValue( Property.StylisticSet7 ); } }
		protected void SetStylisticSet7( bool bStylisticSet7 ) { SetBitFieldValue( Property.StylisticSet7, bStylisticSet7 ); }
		public sealed override bool StylisticSet8 { get { return GetBitFieldValue( Property.StylisticSet8 ); } }
		protected void SetStylisticSet8( bool bStylisticSet8 ) { SetBitFieldValue( Property.StylisticSet8, bStylisticSet8 ); }
		public sealed override bool StylisticSet9 { get { return GetBitFieldValue( Property.StylisticSet9 ); } }
		protected void SetStylisticSet9( bool bStylisticSet9 ) { SetBitFieldValue( Property.StylisticSet9, bStylisticSet9 ); }
		public sealed override bool StylisticSet10 { get { return GetBitFieldValue( Property.StylisticSet10 ); } }
		protected void SetStylisticSet10( bool bStylisticSet10 ) { SetBitFieldValue( Property.StylisticSet10, bStylisticSet10 ); }
		public sealed override bool StylisticSet11 { get { return GetBitFieldValue( Property.StylisticSet11 ); } }
		protected void SetStylisticSet11( bool bStylisticSet11 ) { SetBitFieldValue( Property.StylisticSet11, bStylisticSet11 ); }
		public sealed override bool StylisticSet12 { get { return GetBitFieldValue( Property.StylisticSet12 ); } }
		protected void SetStylisticSet12( bool bStylisticSet12 ) { SetBitFieldValue( Property.StylisticSet12, bStylisticSet12 ); }
		public sealed override bool StylisticSet13 { get { return GetBitFieldValue( Property.StylisticSet13 ); } }
		protected void SetStylisticSet13( bool bStylisticSet13 ) { SetBitFieldValue( Property.StylisticSet13, bStylisticSet13 ); }
		public sealed override bool StylisticSet14 { get { return GetBitFieldValue( Property.StylisticSet14 ); } }
		protected void SetStylisticSet14( bool bStylisticSet14 ) { SetBitFieldValue( Property.StylisticSet14, bStylisticSet14 ); }
		public sealed override bool StylisticSet15 { get { return GetBitFieldValue( Property.StylisticSet15 ); } }
		protected void SetStylisticSet15( bool bStylisticSet15 ) { SetBitFieldValue( Property.StylisticSet15, bStylisticSet15 ); }
		public sealed override bool StylisticSet16 { get { return GetBitFieldValue( Property.StylisticSet16 ); } }
		protected void SetStylisticSet16( bool bStylisticSet16 ) { SetBitFieldValue( Property.StylisticSet16, bStylisticSet16 ); }
		public sealed override bool StylisticSet17 { get { return GetBitFieldValue( Property.StylisticSet17 ); } }
		protected void SetStylisticSet17( bool bStylisticSet17 ) { SetBitFieldValue( Property.StylisticSet17, bStylisticSet17 ); }
		public sealed override bool StylisticSet18 { get { return GetBitFieldValue( Property.StylisticSet18 ); } }
		protected void SetStylisticSet18( bool bStylisticSet18 ) { SetBitFieldValue( Property.StylisticSet18, bStylisticSet18 ); }
		public sealed override bool StylisticSet19 { get { return GetBitFieldValue( Property.StylisticSet19 ); } }
		protected void SetStylisticSet19( bool bStylisticSet19 ) { SetBitFieldValue( Property.StylisticSet19, bStylisticSet19 ); }
		public sealed override bool StylisticSet20 { get { return GetBitFieldValue( Property.StylisticSet20 ); } }
		protected void SetStylisticSet20( bool bStylisticSet20 ) { SetBitFieldValue( Property.StylisticSet20, bStylisticSet20 ); }
		public sealed override bool SlashedZero { get { return GetBitFieldValue( Property.SlashedZero ); } }
		protected void SetSlashedZero( bool bSlashedZero ) { SetBitFieldValue( Property.SlashedZero, bSlashedZero ); }
		public sealed override bool MathematicalGreek { get { return GetBitFieldValue( Property.MathematicalGreek ); } }
		protected void SetMathematicalGreek( bool bMathematicalGreek ) { SetBitFieldValue( Property.MathematicalGreek, bMathematicalGreek ); }
		public sealed override bool EastAsianExpertForms { get { return GetBitFieldValue( Property.EastAsianExpertForms ); } }
		protected void SetEastAsianExpertForms( bool bEastAsianExpertForms ) { SetBitFieldValue( Property.EastAsianExpertForms, bEastAsianExpertForms ); }
		/// <summary>
		/// The enum-valued and integer properties below are not packed into the bit field. Each has
		/// its own field, and each starts at the default value of its type (zero) unless the copy
		/// constructor overwrites it.
		/// </summary>
		public sealed override FontVariants Variants { get { return m_fontVariants; } }
		/// <summary>
		/// Every non-bit setter follows the same order: read-only check, then store, then notify. A
		/// throw from VerifyNotReadOnly therefore leaves the field untouched and skips the
		/// notification.
		/// </summary>
		protected void SetVariants( FontVariants fontVariants ) { VerifyNotReadOnly(); m_fontVariants = fontVariants; OnPropertiesChanged(); }
		public sealed override FontCapitals Capitals { get { return m_fontCapitals; } }
		protected void SetCapitals( FontCapitals fontCapitals ) { VerifyNotReadOnly(); m_fontCapitals = fontCapitals; OnPropertiesChanged(); }
		public sealed override FontFraction Fraction { get { return m_fontFraction; } }
		protected void SetFraction( FontFraction fontFraction ) { VerifyNotReadOnly(); m_fontFraction = fontFraction; OnPropertiesChanged(); }
		public sealed override FontNumeralStyle NumeralStyle { get { return m_fontNumeralStyle; } }
		protected void SetNumeralStyle( FontNumeralStyle fontNumeralStyle ) { VerifyNotReadOnly(); m_fontNumeralStyle = fontNumeralStyle; OnPropertiesChanged(); }
		public sealed override FontNumeralAlignment NumeralAlignment { get { return m_fontNumeralAlignment; } }
		protected void SetNumeralAlignment( FontNumeralAlignment fontNumeralAlignment ) { VerifyNotReadOnly(); m_fontNumeralAlignment = fontNumeralAlignment; OnPropertiesChanged(); }
		public sealed override FontEastAsianWidths EastAsianWidths { get { return m_fontEastAsianWidths; } }
		protected void SetEastAsianWidths( FontEastAsianWidths fontEastAsianWidths ) { VerifyNotReadOnly(); m_fontEastAsianWidths = fontEastAsianWidths; OnPropertiesChanged(); }
		public sealed override FontEastAsianLanguage EastAsianLanguage { get { return m_fontEastAsianLanguage; } }
		protected void SetEastAsianLanguage( FontEastAsianLanguage fontEastAsianLanguage ) { VerifyNotReadOnly(); m_fontEastAsianLanguage = fontEastAsianLanguage; OnPropertiesChanged(); }
		/// <summary>
		/// The four swash and alternate counts are stored exactly as given. Nothing here checks
		/// their range or sign.
		/// </summary>
		public sealed override int StandardSwashes { get { return m_nStandardSwashes; } }
		protected void SetStandardSwashes( int nStandardSwashes ) { VerifyNotReadOnly(); m_nStandardSwashes = nStandardSwashes; OnPropertiesChanged(); }
		public sealed override int ContextualSwashes { get { return m_nContextualSwashes; } }
		protected void SetContextualSwashes( int nContextualSwashes ) { VerifyNotReadOnly(); m_nContextualSwashes = nContextualSwashes; OnPropertiesChanged(); }
		public sealed override int StylisticAlternates { get { return m_nStylisticAlternates; } }
		protected void SetStylisticAlternates( int nStylisticAlternates ) { VerifyNotReadOnly(); m_nStylisticAlternates = nStylisticAlternates; OnPropertiesChanged(); }
		public sealed override int AnnotationAlternates { get { return m_nAnnotationAlternates; } }
		protected void SetAnnotationAlternates( int nAnnotationAlternates ) { VerifyNotReadOnly(); m_nAnnotationAlternates = nAnnotationAlternates; OnPropertiesChanged(); }
		// ----------------------------------------------------------------
		public bool IsReadOnly {
			// Reports whether the protected setters will throw. It does not stop a writable copy
			// being made through the copy constructor.
			get { return m_bReadOnly; }
			// The flag can only move from false to true. Setting the current value again is a
			// silent no-op, so assigning false to a writable instance does not throw. Assigning
			// false to a read-only instance throws ArgumentException.
			set
			{
				// Comparing first makes repeated assignments of the same value harmless. Only an
				// actual change reaches the check below.
				if ( value != m_bReadOnly ) {
					// Reaching this point with false means the instance is already read-only and
					// the caller is trying to unfreeze it, which is refused.
					if ( !value ) {
						throw new ArgumentException( "Cannot set IsReadOnly to false.", "value" );
					}
					// Assigning true directly is enough here because the only remaining case is
					// false changing to true.
					m_bReadOnly = true;
				}
			}
		}
		// ----------------------------------------------------------------
		protected StandardTextRunTypographyPropertiesBase()
		{
			// Sets the default features to bits 0, 1, 5 and 7, giving 1 + 2 + 32 + 128 = 163
			// (0xA3). A fresh instance therefore reports Kerning as true and
			// DiscretionaryLigatures as false. This constructor sets no read-only state, so the
			// instance starts writable.
			m_nBitField = ( 1u << ( int )Property.StandardLigatures ) | ( 1u << ( int )Property.ContextualLigatures ) | ( 1u << ( int )Property.ContextualAlternates ) | ( 1u << ( int )Property.Kerning );
		}
		// ----------------------------------------------------------------
		protected StandardTextRunTypographyPropertiesBase( StandardTextRunTypographyPropertiesBase other, bool bReadOnly )
		{
			// Copying the whole integer carries over all 32 boolean flags in one assignment.
			// Passing a null source throws NullReferenceException at this first field access.
			m_nBitField = other.m_nBitField;
			m_fontVariants = other.m_fontVariants;
			m_fontCapitals = other.m_fontCapitals;
			m_fontFraction = other.m_fontFraction;
			m_fontNumeralStyle = other.m_fontNumeralStyle;
			m_fontNumeralAlignment = other.m_fontNumeralAlignment;
			m_fontEastAsianWidths = other.m_fontEastAsianWidths;
			m_fontEastAsianLanguage = other.m_fontEastAsianLanguage;
			m_nStandardSwashes = other.m_nStandardSwashes;
			m_nContextualSwashes = other.m_nContextualSwashes;
			m_nStylisticAlternates = other.m_nStylisticAlternates;
			m_nAnnotationAlternates = other.m_nAnnotationAlternates;
			// The copy's read-only flag comes only from the argument, not from the source. A
			// read-only instance can therefore be cloned into a writable one, and a writable one
			// into a frozen one.
			m_bReadOnly = bReadOnly;
		}
		// ----------------------------------------------------------------
		private void VerifyNotReadOnly()
		{
			// Every protected setter calls this guard as its first step, so no field changes once
			// the flag is true.
			if ( m_bReadOnly ) {
				throw new InvalidOperationException( "Cannot modify a read-only object." );
			}
		}
		// ----------------------------------------------------------------
		private bool GetBitFieldValue( Property property )
		{
			// Builds a one-bit mask from the enum value. Kerning (7) gives 0x80, and
			// StylisticSet20 (28) gives 0x10000000.
			uint nValue = ( ( uint )1 ) << ( int )property;
			// With the default field 0xA3 and the Kerning mask 0x80, the AND gives 0x80, which
			// equals the mask, so the result is true. With the DiscretionaryLigatures mask 0x04,
			// the AND gives 0, so the result is false.
			return ( m_nBitField & nValue ) == nValue;
		}
		// ----------------------------------------------------------------
		private void SetBitFieldValue( Property property, bool bValue )
		{
			// The guard runs before any bit changes. A rejected call leaves the field exactly as
			// it was.
			VerifyNotReadOnly();
			// The shift is done on an unsigned value, so bit 31 (EastAsianExpertForms) yields
			// 0x80000000 with no sign problems.
			uint nValue = ( ( uint )1 ) << ( int )property;
			// Setting ORs the mask in and clearing ANDs with its complement. For example, clearing
			// Kerning from 0xA3 gives 0xA3 & ~0x80 = 0x23. All other bits are kept in both cases.
			m_nBitField = ( bValue ? ( m_nBitField | nValue ) : ( m_nBitField & ~nValue ) );
			// The notification fires even when the bit already had the requested value, so setting
			// a flag to its current state still counts as a change.
			OnPropertiesChanged();
		}
		// ----------------------------------------------------------------
		private enum Property
		{
			/// <summary>
			/// Each member's numeric value is its bit index in the field. Counting from zero, the
			/// members run up to 31, which uses exactly all 32 bits of the unsigned integer. Adding
			/// a member would need a wider field, and reordering members would change what stored
			/// bit patterns mean.
			/// </summary>
			StandardLigatures = 0,
			ContextualLigatures,
			DiscretionaryLigatures,
			HistoricalLigatures,
			/// <summary>
			/// This member sits at bit 4 here, which is why its position differs from where its
			/// accessors appear in the class.
			/// </summary>
			CaseSensitiveForms,
			ContextualAlternates,
			HistoricalForms,
			Kerning,
			CapitalSpacing,
			StylisticSet1,
			StylisticSet2,
			StylisticSet3,
			StylisticSet4,
			StylisticSet5,
			StylisticSet6,
			StylisticSet7,
			StylisticSet8,
			StylisticSet9,
			StylisticSet10,
			StylisticSet11,
			StylisticSet12,
			StylisticSet13,
			StylisticSet14,
			StylisticSet15,
			StylisticSet16,
			StylisticSet17,
			StylisticSet18,
			StylisticSet19,
			StylisticSet20,
			/// <summary>
			/// The last three members use bits 29, 30 and 31, so the field has no spare bits left.
			/// </summary>
			SlashedZero,
			MathematicalGreek,
			EastAsianExpertForms,
		}
		// ----------------------------------------------------------------
		private bool m_bReadOnly;
		/// <summary>
		/// This one integer holds every boolean property. It is read only through GetBitFieldValue
		/// and changed only through SetBitFieldValue or the constructors.
		/// </summary>
		private uint m_nBitField;
		/// <summary>
		/// These enum fields are copied one by one in the copy constructor. A new field added here
		/// must also be copied there, or clones will lose its value.
		/// </summary>
		private FontVariants m_fontVariants;
		private FontCapitals m_fontCapitals;
		private FontFraction m_fontFraction;
		private FontNumeralStyle m_fontNumeralStyle;
		private FontNumeralAlignment m_fontNumeralAlignment;
		private FontEastAsianWidths m_fontEastAsianWidths;
		private FontEastAsianLanguage m_fontEastAsianLanguage;
		/// <summary>
		/// Like the enum fields above, these counts must also be copied in the copy constructor, or
		/// clones will silently reset them to zero.
		/// </summary>
		private int m_nStandardSwashes;
		private int m_nContextualSwashes;
		private int m_nStylisticAlternates;
		private int m_nAnnotationAlternates;
	}
}
