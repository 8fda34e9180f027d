/*
 * Converts syntax references between enum values, a compact comma-separated text form and a byte
 * form, and supplies the values used to render them. Four static dictionaries, filled once by the
 * static constructor, map short codes to category, license, label and sub-label enums; lookups
 * from enum back to code scan those dictionaries. LoadReferenceFromBytes picks a four- or
 * seven-byte window and passes the decoded text to LoadReferenceFromStringData, which splits it by
 * position and calls DoCreateReference. GetReferenceStyle is the single validity test:
 * DoCreateReference, DetermineRenderCase and SaveReferenceToStringData all switch on its result,
 * so any reference that passes creation has both a text form and a render case. The ...ToEmdros
 * methods give each enum value a separate lowercase name with underscores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sytato.Utility;
using Sytato.Globalization;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Deals with AndersenForbesSyntax, and saving, loading and converting references.
    /// </summary>
    public sealed class AndersenForbesSyntaxDataType : StandardDataType< AndersenForbesSyntaxReference >
    {
        // this are all a specific order, please do not change!  they are all technically hardcoded, until a better solution is introduced!
        private const string c_strPrepSubstantives = "acgipqrmsty";

        /// <summary>
        /// Keyed by code string with the default case-sensitive comparer. The "" key maps to None,
        /// so StringToCategory("") gives None and CategoryToString(None) gives "". The enum-to-code
        /// direction has no index of its own; the ...ToString methods scan every pair.
        /// </summary>
        private static readonly Dictionary< string, AndersenForbesSyntaxCategory > s_htCategories = new Dictionary< string, AndersenForbesSyntaxCategory >( c_nCapacityCategories );
        /// <summary>
        /// License codes are single characters, so LoadReferenceFromStringData can look up the last
        /// character of a saved reference directly. The comparer is case-sensitive and lowercase
        /// letters have no license entry.
        /// </summary>
        private static readonly Dictionary< string, AndersenForbesSyntaxLicense > s_htLicenses = new Dictionary< string, AndersenForbesSyntaxLicense >( c_nCapacityLicenses );
        /// <summary>
        /// Holds both one-character labels, which take a sub-label, and two-character labels, which
        /// stand alone. GetReferenceStyle tells these forms apart by the length of the code
        /// LabelToString returns, so the key length of each entry is part of its meaning.
        /// </summary>
        private static readonly Dictionary< string, AndersenForbesSyntaxLabel > s_htLabels = new Dictionary< string, AndersenForbesSyntaxLabel >( c_nCapacityLabels );
        /// <summary>
        /// Some sub-label codes are also label codes with a different meaning ("N", "t" and "y"
        /// appear in both dictionaries). The parsers decide which dictionary to consult from the
        /// character's position and the order of their branches, not from the character alone.
        /// </summary>
        private static readonly Dictionary< string, AndersenForbesSyntaxSubLabel > s_htSubLabels = new Dictionary< string, AndersenForbesSyntaxSubLabel >( c_nCapacitySubLabels );

        /// <summary>
        /// Initial capacities for the four dictionaries. Because they are constants, their value is
        /// fixed at compile time, so the field initializers above can use them even though they
        /// appear later in the text. They are sizing hints only: adding more entries than a
        /// capacity makes the dictionary grow rather than fail.
        /// </summary>
        private const int c_nCapacityCategories = 6;
        private const int c_nCapacityLicenses = 32;
        private const int c_nCapacityLabels = 181;
        private const int c_nCapacitySubLabels = 41;

        /// <summary>
        /// Factory for the data type. The constructor is private, so this is the way to get an
        /// instance, and the base Initialize runs before the object is handed out.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            AndersenForbesSyntaxDataType af = new AndersenForbesSyntaxDataType( strName );
            af.Initialize( );
            return af;
        }

        /// <summary>
        /// Throwing variant. If GetReferenceStyle rates the combination Invalid, DoCreateReference
        /// raises FormatException with Messages.InvalidLoadReferenceFormat instead of returning
        /// null. The category is not a parameter; only the two labels, the sub-label and the
        /// license decide whether a reference is valid.
        /// </summary>
        public AndersenForbesSyntaxReference CreateReference( AndersenForbesSyntaxLabel afsGrammaticalLabel, AndersenForbesSyntaxLabel afsLabel, AndersenForbesSyntaxSubLabel afsSubLabel, AndersenForbesSyntaxLicense afsLicense )
        {
            return DoCreateReference( ThrowOnError.True, afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense );
        }

        /// <summary>
        /// Non-throwing variant. The assignment inside the return expression sets reference to null
        /// on failure and returns false, so callers must check the result before using the out
        /// value. Example: DirectObject with sub-label None and license None gives false, because a
        /// license is always required.
        /// </summary>
        public bool TryCreateReference( AndersenForbesSyntaxLabel afsGrammaticalLabel, AndersenForbesSyntaxLabel afsLabel, AndersenForbesSyntaxSubLabel afsSubLabel, AndersenForbesSyntaxLicense afsLicense, out AndersenForbesSyntaxReference reference )
        {
            return ( reference = DoCreateReference( ThrowOnError.False, afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense ) ) != null;
        }

        /// <summary>
        /// The override returns a fixed value and does not look at any reference.
        /// </summary>
        public override int? MaxSortKeyLength
        {
            get
            {
                return 8; // eight is the max, no more!
            }
        }

        /// <summary>
        /// Reverse lookup by linear scan: returns the first key whose value equals afsCategory, or
        /// "" when none matches. None is stored under the empty key and also yields "", so from the
        /// result alone a caller cannot tell None apart from an unmapped value.
        /// </summary>
        public static string CategoryToString( AndersenForbesSyntaxCategory afsCategory )
        {
            foreach( KeyValuePair< string, AndersenForbesSyntaxCategory > kvp in s_htCategories )
            {
                if( kvp.Value == afsCategory )
                    return kvp.Key;
            }
            return "";
        }

        /// <summary>
        /// Unknown codes, including ones that differ only in letter case, return None instead of
        /// throwing, and the stored empty key also gives None. A null strCategory makes
        /// Dictionary.TryGetValue throw ArgumentNullException.
        /// </summary>
        public static AndersenForbesSyntaxCategory StringToCategory( string strCategory )
        {
            AndersenForbesSyntaxCategory category;
            if( !s_htCategories.TryGetValue( strCategory, out category ) )
                return AndersenForbesSyntaxCategory.None;

            return category;
        }

        /// <summary>
        /// Public wrapper over the private switch in CategoryToEmdros. ClauseIc, for example, gives
        /// "clause_ic", and None gives "".
        /// </summary>
        public static string GetCategoryToEmdros( AndersenForbesSyntaxCategory afsCategory )
        {
            return CategoryToEmdros( afsCategory );
        }

        /// <summary>
        /// Scans s_htLicenses in enumeration order. Suffixation and Suffixation_8 are separate enum
        /// values with separate codes ("+" and "8"), so each license value has exactly one key and
        /// the result is unambiguous.
        /// </summary>
        public static string LicenseToString( AndersenForbesSyntaxLicense afsLicense )
        {
            foreach( KeyValuePair< string, AndersenForbesSyntaxLicense > kvp in s_htLicenses )
            {
                if( kvp.Value == afsLicense )
                    return kvp.Key;
            }
            return "";
        }

        /// <summary>
        /// Any character outside LoadLicenses gives None. GetReferenceStyle treats None as invalid,
        /// so an unknown license code always ends in a failed load or parse, never in a reference
        /// without a license.
        /// </summary>
        public static AndersenForbesSyntaxLicense StringToLicense( string strLicense )
        {
            AndersenForbesSyntaxLicense license;
            if( !s_htLicenses.TryGetValue( strLicense, out license ) )
                return AndersenForbesSyntaxLicense.None;

            return license;
        }

        /// <summary>
        /// Public wrapper over LicenseToEmdros; the returned name can differ from the member name,
        /// as LicenseToEmdros shows.
        /// </summary>
        public static string GetLicenseToEmdros( AndersenForbesSyntaxLicense afsLicense )
        {
            return LicenseToEmdros( afsLicense );
        }

        /// <summary>
        /// Linear scan over every label entry. NounVerbNounParticiple is stored under both "pc" and
        /// "Pc", so for that value the code returned depends on which pair the enumeration reaches
        /// first. Both codes have two characters, so GetReferenceStyle, which only checks the
        /// length, classifies it the same way in either case.
        /// </summary>
        public static string LabelToString( AndersenForbesSyntaxLabel afsLabel )
        {
            foreach( KeyValuePair< string, AndersenForbesSyntaxLabel > kvp in s_htLabels )
            {
                if( kvp.Value == afsLabel )
                    return kvp.Key;
            }
            return "";
        }

        /// <summary>
        /// Case-sensitive: "N" gives Noun_Noun, "n" gives NounParticiple_Noun, "Nu" gives
        /// CardinalNumber and "nu" gives None. A two-character input that is not a key returns
        /// None, which LoadReferenceFromStringData uses as its signal to try the one-character
        /// forms.
        /// </summary>
        public static AndersenForbesSyntaxLabel StringToLabel( string strLabel )
        {
            AndersenForbesSyntaxLabel label;
            if( !s_htLabels.TryGetValue( strLabel, out label ) )
                return AndersenForbesSyntaxLabel.None;

            return label;
        }

        /// <summary>
        /// Public wrapper over LabelToEmdros; several labels share one output name there, so the
        /// result does not identify a single label.
        /// </summary>
        public static string GetLabelToEmdros( AndersenForbesSyntaxLabel afsLabel )
        {
            return LabelToEmdros( afsLabel );
        }

        /// <summary>
        /// Returns None for unknown codes. In LoadReferenceFromStringData this None is what rejects
        /// a character as a sub-label. For example, "b" has no entry, so "lb" cannot be read as
        /// label "l" with a sub-label.
        /// </summary>
        public static AndersenForbesSyntaxSubLabel StringToSubLabel( string strSubLabel )
        {
            AndersenForbesSyntaxSubLabel subLabel;
            if( !s_htSubLabels.TryGetValue( strSubLabel, out subLabel ) )
                return AndersenForbesSyntaxSubLabel.None;

            return subLabel;
        }

        /// <summary>
        /// Same scan-and-fallback scheme as the other reverse lookups. None and unmapped values
        /// both give "", and for None that empty code is what SaveReferenceToStringData writes, so
        /// the pair contains only the label.
        /// </summary>
        public static string SubLabelToString( AndersenForbesSyntaxSubLabel afsSubLabel )
        {
            foreach( KeyValuePair< string, AndersenForbesSyntaxSubLabel > kvp in s_htSubLabels )
            {
                if( kvp.Value == afsSubLabel )
                    return kvp.Key;
            }
            return "";
        }

        /// <summary>
        /// Public wrapper over SubLabelToEmdros.
        /// </summary>
        public static string GetSubLabelToEmdros( AndersenForbesSyntaxSubLabel afsSubLabel )
        {
            return SubLabelToEmdros( afsSubLabel );
        }

        /// <summary>
        /// Reads one serialized reference from aby starting at nOffset and reports through
        /// nBytesRead how far the caller should advance. The bytes hold the same text
        /// SaveReferenceToStringData writes, so after choosing the length this method only decodes
        /// and delegates; all checks on content happen in LoadReferenceFromStringData.
        /// </summary>
        protected override AndersenForbesSyntaxReference LoadReferenceFromBytes( byte[] aby, int nOffset, out int nBytesRead )
        {
            // Every code in the dictionaries is ASCII, so under UTF-8 each character is one byte,
            // and the four- or seven-byte windows decode to four or seven characters.
            UTF8Encoding enc = new UTF8Encoding( );
            // Fewer than four bytes from nOffset cannot hold even the short "BB,L" form. Example:
            // offset 12 in a 15-byte array leaves three bytes, so this throws before any byte is
            // indexed.
            if( nOffset + 4 > aby.Length )
                throw new FormatException( ); // must be either 4 or 7 bytes long!

            string strReference;
            // Seven bytes are taken when at least seven remain and the byte at position 5 is the
            // second separator of the "GG,BB,L" form; otherwise four are taken. Example: with
            // nOffset 10 in a 15-byte array, five bytes remain, so four are read and nBytesRead
            // is 4.
            if( nOffset + 7 <= aby.Length && aby[ 5 + nOffset ] == (byte)',' )
            {
                // Copies the seven bytes of the "GG,BB,L" form into a new array, decodes them and
                // consumes all seven. For example, "cl,ob,M" has its second comma at index 5 and
                // is read whole.
                strReference = enc.GetString( new byte[] { aby[ nOffset ], aby[ 1 + nOffset ], aby[ 2 + nOffset ], aby[ 3 + nOffset ], aby[ 4 + nOffset ], aby[ 5 + nOffset ], aby[ 6 + nOffset ] } );
                nBytesRead = 7;
            }
            else
            {
                // Short "BB,L" form: only the label pair, the separator and the license are
                // decoded, and any following bytes are left for the caller's next read.
                strReference = enc.GetString( new byte[] { aby[ nOffset ], aby[ 1 + nOffset ], aby[ 2 + nOffset ], aby[ 3 + nOffset ] } );
                nBytesRead = 4;
            }

            // Errors in the content, such as an unknown code, surface as FormatException from
            // LoadReferenceFromStringData rather than from this method.
            return LoadReferenceFromStringData( new StringSegment( strReference ) );
        }

        /// <summary>
        /// Starts from the culture's FormatCultureInfo and passes it through
        /// GetTitleTableFormatProvider with the render style. The provider used is whatever that
        /// call returns for this style and culture.
        /// </summary>
        protected override IFormatProvider GetFormatProvider( StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
        {
            IFormatProvider provider = infoCulture.Culture.FormatCultureInfo;
            // The base helper receives the culture's provider as input; its return value replaces
            // the local variable, so later steps see only the result for this style.
            provider = GetTitleTableFormatProvider( style, infoCulture, provider );
            return provider;
        }

        /// <summary>
        /// Builds the values a render format can refer to, as codes rather than enum names: index 0
        /// category, 1 grammatical label, 2 label, 3 sub-label, 4 license. Parts that are None come
        /// out as "". For example, a LegacyBigraph reference has "" at index 1 and index 3.
        /// Reordering the array changes which value each index denotes.
        /// </summary>
        protected override object[] GetRenderValuesForReference( AndersenForbesSyntaxReference reference )
        {
            // Each code comes from a linear reverse scan, so rendering one reference performs five
            // dictionary scans, two of them over the label table.
            string strCategory = CategoryToString( reference.Category );
            string strGrammaticalLabel = LabelToString( reference.GrammaticalLabel );
            string strLabel = LabelToString( reference.Label );
            string strSubLabel = SubLabelToString( reference.SubLabel );
            string strLicense = LicenseToString( reference.License );

            return new object[ ] { strCategory, strGrammaticalLabel, strLabel, strSubLabel, strLicense };
        }

        /// <summary>
        /// Names the render case after the reference style, using exactly the RefStyle member
        /// names, so a renderer can choose a layout per form. Example: grammatical label None,
        /// label "e" and sub-label "H" give "LegacyStandard".
        /// </summary>
        protected override string DetermineRenderCase( AndersenForbesSyntaxReference point )
        {
            string asCase;
            // The style is recomputed from the reference's parts each time rather than stored on
            // the reference.
            switch( GetReferenceStyle( point.GrammaticalLabel, point.Label, point.SubLabel, point.License ) )
            {
                // reduced
                case AndersenForbesSyntaxRefStyle.Bigraph:
                    asCase = "Bigraph";
                    break;

                case AndersenForbesSyntaxRefStyle.Noun:
                    asCase = "Noun";
                    break;

                case AndersenForbesSyntaxRefStyle.Standard:
                    asCase = "Standard";
                    break;

                // legacy
                case AndersenForbesSyntaxRefStyle.LegacyBigraph:
                    asCase = "LegacyBigraph";
                    break;

                case AndersenForbesSyntaxRefStyle.LegacyNoun:
                    asCase = "LegacyNoun";
                    break;

                case AndersenForbesSyntaxRefStyle.LegacyStandard:
                    asCase = "LegacyStandard";
                    break;

                // Reached for Invalid, which DoCreateReference never lets through when it builds a
                // reference. The case name is then empty.
                default:
                    asCase = "";
                    break;
            }

            return asCase;
        }

        /// <summary>
        /// Parses the saved text form. Seven characters mean a two-character grammatical label
        /// followed by "BB,L"; four characters mean the legacy "BB,L" alone. The pair BB is tried
        /// in order as a two-character label, then as sub-label plus noun label, then as label plus
        /// sub-label, and the first match wins. A text that matches none of these throws
        /// FormatException.
        /// </summary>
        protected override AndersenForbesSyntaxReference LoadReferenceFromStringData( StringSegment segData )
        {
            // All parts start as None. A branch that does not match leaves them empty, and the
            // final DoCreateReference call then rejects the result, so no separate error path is
            // needed.
            AndersenForbesSyntaxLabel afsGrammaticalLabel = AndersenForbesSyntaxLabel.None;
            AndersenForbesSyntaxLabel afsLabel = AndersenForbesSyntaxLabel.None;
            AndersenForbesSyntaxSubLabel afsSubLabel = AndersenForbesSyntaxSubLabel.None;
            AndersenForbesSyntaxLicense afsLicense = AndersenForbesSyntaxLicense.None;

            string strReference = segData.ToString( );
            // Length is the only shape check before the text is split; the separator positions are
            // skipped, not compared to a comma. Any other length, for example the five characters
            // of "ob,MM", throws here.
            if( strReference.Length != 7 && strReference.Length != 4 )
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

            int nOffset = 0;
            if( strReference.Length == 7 )
            {
                // The first two characters must be a label code. An unknown prefix such as "zz"
                // becomes None and throws; in "cl,ob,M" the prefix reads as Clause.
                afsGrammaticalLabel = StringToLabel( strReference.Substring( 0, 2 ) );
                if( afsGrammaticalLabel == AndersenForbesSyntaxLabel.None )
                    throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

                // Index 2 is the first separator, so the remaining "BB,L" starts at index 3 and
                // the index arithmetic below serves both lengths.
                nOffset = 3;
            }

            // strLabel1 and strLabel2 are the two characters of the pair, and strLicense sits at
            // offset+3, after the separator at offset+2. For "eH,P" with offset 0, and for
            // "cl,eH,P" with offset 3, the three values are "e", "H" and "P".
            string strLabel1 = strReference.Substring( nOffset, 1 );
            string strLabel2 = strReference.Substring( nOffset + 1, 1 );
            string strLicense = strReference.Substring( nOffset + 3, 1 );
            // Nothing else is parsed unless the license is known. With an unknown license every
            // part stays None and the reference is rejected below.
            if( StringToLicense( strLicense ) != AndersenForbesSyntaxLicense.None )
            {
                afsLicense = StringToLicense( strLicense );
                // The two-character label is tried first, so a pair that is itself a label code is
                // read as a bigraph even when its characters also form a label and a sub-label.
                // For example, "ex" reads as Exclamation, not as label "e" with sub-label "x".
                if( StringToLabel( strLabel1 + strLabel2 ) != AndersenForbesSyntaxLabel.None )
                {
                    afsLabel = StringToLabel( strLabel1 + strLabel2 );
                    afsSubLabel = AndersenForbesSyntaxSubLabel.None;
                }
                else if( ( ( StringToLabel( strLabel2 ) == AndersenForbesSyntaxLabel.Noun_Noun ) || ( StringToLabel( strLabel2 ) == AndersenForbesSyntaxLabel.NounParticiple_Noun ) )
                    && ( StringToSubLabel( strLabel1 ) != AndersenForbesSyntaxSubLabel.None ) && !c_strPrepSubstantives.Contains( strLabel1 ) )
                {
                    // Noun form, sub-label first. In "HN,M", "N" is Noun_Noun and "H" is Human. A
                    // first character from c_strPrepSubstantives, such as "a" in "aN,M", is
                    // refused here; "a" is not a label either, so the standard branch also fails
                    // and the load throws.
                    afsLabel = StringToLabel( strLabel2 );
                    afsSubLabel = StringToSubLabel( strLabel1 );
                }
                else if( ( StringToLabel( strLabel1 ) != AndersenForbesSyntaxLabel.None ) && ( StringToSubLabel( strLabel2 ) != AndersenForbesSyntaxSubLabel.None ) )
                {
                    // Standard form, label first. "eH,P" gives Accusative_Preposition with Human.
                    // This branch also takes pairs the noun branch refused: "tN" reads as label
                    // "t" with sub-label NaturalSubstance, because "t" is in
                    // c_strPrepSubstantives.
                    afsLabel = StringToLabel( strLabel1 );
                    afsSubLabel = StringToSubLabel( strLabel2 );
                }
            }

            // Validation goes through DoCreateReference without throwing, so an unknown license
            // and an unmatched pair both end in the same FormatException below, which quotes the
            // input.
            AndersenForbesSyntaxReference reference = DoCreateReference( ThrowOnError.False, afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense );
            if( reference == null )
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

            return reference;
        }

        /// <summary>
        /// Builds a reference from named fields found by the base parser, using the exact keys
        /// "GrammaticalLabel", "Label", "Sublabel", "Noun" and "License". A value that is present
        /// but not a string becomes null through the as-cast. Every failure returns null instead of
        /// throwing, so the caller can treat the input as not parsed.
        /// </summary>
        protected override AndersenForbesSyntaxReference BuildParsedReferenceCore( SortedList< string, object > listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore )
        {
            object value;
            string strGrammaticalLabel = listFields.TryGetValue( "GrammaticalLabel", out value ) ? value as string : null;
            string strLabel = listFields.TryGetValue( "Label", out value ) ? value as string : null;
            string strSubLabel = listFields.TryGetValue( "Sublabel", out value ) ? value as string : null;
            string strNoun = listFields.TryGetValue( "Noun", out value ) ? value as string : null;
            string strLicense = listFields.TryGetValue( "License", out value ) ? value as string : null;

            // Without a license no style is valid, so the method gives up before any label
            // lookups.
            if( string.IsNullOrEmpty( strLicense ) )
                return null; // unable to render without a license

            AndersenForbesSyntaxLabel afsGrammaticalLabel = AndersenForbesSyntaxLabel.None;
            AndersenForbesSyntaxLabel afsLabel = AndersenForbesSyntaxLabel.None;
            AndersenForbesSyntaxSubLabel afsSubLabel = AndersenForbesSyntaxSubLabel.None;
            // An unrecognized license text becomes None here, and TryCreateReference then produces
            // the null return.
            AndersenForbesSyntaxLicense afsLicense = StringToLicense( strLicense );

            // A grammatical label that is given but not recognized becomes None, and the reference
            // then comes out in a legacy style instead of failing. For example, "zz" with Label
            // "ob" and License "M" yields a LegacyBigraph reference.
            if( !string.IsNullOrEmpty( strGrammaticalLabel ) )
                afsGrammaticalLabel = StringToLabel( strGrammaticalLabel );

            // One of three field shapes is used, tested in order: a two-character Label with
            // neither Sublabel nor Noun (bigraph); Noun plus Sublabel with no Label (noun); or a
            // one-character Label plus Sublabel (standard, where any Noun is ignored). Any other
            // shape leaves the label None, so creation below fails.
            if( ( strLabel != null ) && ( strLabel.Length == 2 ) && string.IsNullOrEmpty( strSubLabel ) && string.IsNullOrEmpty( strNoun ) ) // bigraph case
                afsLabel = StringToLabel( strLabel );
            else if( string.IsNullOrEmpty( strLabel ) && !string.IsNullOrEmpty( strNoun ) && !string.IsNullOrEmpty( strSubLabel ) ) // noun case
            {
                // The Noun text is looked up as an ordinary label, so the final style comes from
                // GetReferenceStyle, not from this branch. Noun "N" with Sublabel "H" gives a
                // Noun-style reference, while Noun "e" with Sublabel "H" gives a Standard-style
                // one.
                afsLabel = StringToLabel( strNoun );
                afsSubLabel = StringToSubLabel( strSubLabel );
                // Same rule as the string loader: a sub-label from c_strPrepSubstantives is
                // refused in the noun shape. Contains is a substring test, so a one-character
                // Sublabel such as "a" is caught here.
                if( !string.IsNullOrEmpty( strNoun ) && c_strPrepSubstantives.Contains( strSubLabel ) )
                    return null;
            }
            else if( ( strLabel != null ) && ( strLabel.Length == 1 ) && !string.IsNullOrEmpty( strSubLabel ) ) // standard case
            {
                // The standard shape needs a one-character label. A two-character Label together
                // with a Sublabel reaches no branch and yields null.
                afsLabel = StringToLabel( strLabel );
                afsSubLabel = StringToSubLabel( strSubLabel );
            }

            AndersenForbesSyntaxReference reference;
            // Validity follows the same GetReferenceStyle rules as CreateReference and the string
            // loader, since all three go through DoCreateReference.
            if( !TryCreateReference( afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense, out reference ) )
                return null; // could not render

            return reference;
        }

        /// <summary>
        /// Prefixes the saved data with the data type's Name and a dot, as in Name + "." +
        /// "cl,ob,M". An Invalid-style reference produces only the name and the dot, because
        /// SaveReferenceToStringData returns "" for it.
        /// </summary>
        internal string SaveReferenceToString( AndersenForbesSyntaxReference reference )
        {
            return ( Name + "." + SaveReferenceToStringData( reference ) );
        }

        /// <summary>
        /// Private, so instances come only from Create, which also runs Initialize. The name goes
        /// to the base unchanged.
        /// </summary>
        private AndersenForbesSyntaxDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// Runs once before the type is first used, after the static field initializers have
        /// created the empty dictionaries; every lookup method depends on these tables being
        /// filled. Dictionary.Add throws on a repeated key, so a duplicate code in any Load method
        /// makes type initialization fail and leaves the type unusable.
        /// </summary>
        static AndersenForbesSyntaxDataType()
        {
            // The four loads fill separate dictionaries and do not read each other, so their order
            // does not matter.
            LoadCategories( );
            LoadLicenses( );
            LoadLabels( );
            LoadSubLabels( );
        }

        /// <summary>
        /// Writes the text form that LoadReferenceFromStringData reads: the grammatical label, the
        /// label pair and the license, separated by commas. The style decides which parts appear
        /// and the order within the pair: label then sub-label for Standard, sub-label then label
        /// for Noun.
        /// </summary>
        private string SaveReferenceToStringData( AndersenForbesSyntaxReference reference )
        {
            string strGrammaticalLabel = LabelToString( reference.GrammaticalLabel );
            string strLabel = LabelToString( reference.Label );
            string strSubLabel = SubLabelToString( reference.SubLabel );
            string strLicense = LicenseToString( reference.License );

            string strRefString;
            // The style is recomputed from the parts, so the output matches what DoCreateReference
            // and DetermineRenderCase decide for the same parts.
            AndersenForbesSyntaxRefStyle aRefStyle = GetReferenceStyle( reference.GrammaticalLabel, reference.Label, reference.SubLabel, reference.License );
            switch( aRefStyle )
            {
                // reduced
                case AndersenForbesSyntaxRefStyle.Bigraph:
                    // For example, grammatical label "cl", label "ob" and license "M" give
                    // "cl,ob,M". That is seven characters when the grammatical code has two
                    // characters.
                    strRefString = string.Concat( strGrammaticalLabel, ",", strLabel, ",", strLicense );
                    break;

                case AndersenForbesSyntaxRefStyle.Noun:
                    // The sub-label code comes before the noun label: "cl" with Human, Noun_Noun
                    // and license "M" gives "cl,HN,M".
                    strRefString = string.Concat( strGrammaticalLabel, ",", strSubLabel, strLabel, ",", strLicense );
                    break;

                case AndersenForbesSyntaxRefStyle.Standard:
                    // Label then sub-label: Accusative_Preposition with Human and license
                    // Preposition gives "cl,eH,P" after a "cl" grammatical code.
                    strRefString = string.Concat( strGrammaticalLabel, ",", strLabel, strSubLabel, ",", strLicense );
                    break;
                
                    // legacy
                case AndersenForbesSyntaxRefStyle.LegacyBigraph:
                    // Legacy forms drop the grammatical label and its comma, for example "ob,M".
                    // This is the four-byte form LoadReferenceFromBytes takes when fewer than
                    // seven bytes remain or byte offset+5 is not a comma.
                    strRefString = string.Concat( strLabel, ",", strLicense );
                    break;

                case AndersenForbesSyntaxRefStyle.LegacyNoun:
                    // For example, Human with Noun_Noun and license "M" gives "HN,M".
                    strRefString = string.Concat( strSubLabel, strLabel, ",", strLicense );
                    break;

                case AndersenForbesSyntaxRefStyle.LegacyStandard:
                    // For example, Accusative_Preposition with Human and license "P" gives "eH,P".
                    strRefString = string.Concat( strLabel, strSubLabel, ",", strLicense );
                    break;

                default:
                    // Invalid has no text form, so an empty string comes back instead of an
                    // exception.
                    strRefString = "";
                    break;
            }

            return strRefString;
        }

        /// <summary>
        /// The one place in this class where a reference is constructed. It validates with
        /// GetReferenceStyle first and passes this data type into the reference. The throws flag
        /// only chooses how an Invalid combination is reported: FormatException for
        /// CreateReference, null for TryCreateReference and the string loader.
        /// </summary>
        private AndersenForbesSyntaxReference DoCreateReference( ThrowOnError throws, AndersenForbesSyntaxLabel afsGrammaticalLabel, AndersenForbesSyntaxLabel afsLabel, AndersenForbesSyntaxSubLabel afsSubLabel, AndersenForbesSyntaxLicense afsLicense )
        {
            AndersenForbesSyntaxRefStyle style = GetReferenceStyle( afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense );
            if( style == AndersenForbesSyntaxRefStyle.Invalid )
            {
                if( throws == ThrowOnError.True )
                    throw new FormatException( Messages.InvalidLoadReferenceFormat );
                else
                    return null;
            }

            // The parts are stored exactly as given, with nothing normalized. A grammatical label
            // of None stays None, so the reference keeps its legacy style.
            return new AndersenForbesSyntaxReference( this, afsGrammaticalLabel, afsLabel, afsSubLabel, afsLicense );
        }

        /// <summary>
        /// Six valid text forms plus Invalid. The three reduced members carry a grammatical label;
        /// the three Legacy members do not. Bigraph is a two-character label without a sub-label,
        /// Noun is Noun_Noun or NounParticiple_Noun with a sub-label, and Standard is any other
        /// one-character label with a sub-label.
        /// </summary>
        private enum AndersenForbesSyntaxRefStyle
        {
            /// <summary>
            /// Zero, so default(AndersenForbesSyntaxRefStyle) is Invalid and an unset style never
            /// counts as valid.
            /// </summary>
            Invalid = 0,

            // reduced
            Bigraph,
            Noun,
            Standard,

            // legacy
            LegacyBigraph,
            LegacyNoun,
            LegacyStandard
        }

        /// <summary>
        /// Classifies the four parts into a RefStyle and is the single validity test used by
        /// creation, saving and render-case selection. The checks run in order and the first match
        /// wins. Whether the result is legacy depends only on the grammatical label being None, not
        /// on its value. A label's form is judged by the length of its code, and None has code "",
        /// so it passes no length test.
        /// </summary>
        private AndersenForbesSyntaxRefStyle GetReferenceStyle( AndersenForbesSyntaxLabel afsGrammaticalLabel, AndersenForbesSyntaxLabel afsLabel, AndersenForbesSyntaxSubLabel afsSubLabel, AndersenForbesSyntaxLicense afsLicense )
        {
            // license is always required
            if( afsLicense == AndersenForbesSyntaxLicense.None )
                return AndersenForbesSyntaxRefStyle.Invalid;

            // Bigraph needs a two-character label code and no sub-label. DirectObject ("ob") with
            // sub-label None and license Modification is LegacyBigraph without a grammatical label
            // and Bigraph with one. A two-character label that has a sub-label matches no case and
            // is Invalid.
            if( ( LabelToString( afsLabel ).Length == 2 ) && ( afsSubLabel == AndersenForbesSyntaxSubLabel.None ) )
            {
                // bigraph case
                return ( afsGrammaticalLabel == AndersenForbesSyntaxLabel.None ) ? AndersenForbesSyntaxRefStyle.LegacyBigraph : AndersenForbesSyntaxRefStyle.Bigraph;
            }

            // The noun labels have one-character codes, so this test must come before the standard
            // one; otherwise these references would be classified Standard. A noun label with
            // sub-label None falls through and also fails the next test.
            if( ( afsLabel == AndersenForbesSyntaxLabel.Noun_Noun ) || ( afsLabel == AndersenForbesSyntaxLabel.NounParticiple_Noun ) )
            {
                // noun case (for reference rendering of prep substantives)
                if( afsSubLabel != AndersenForbesSyntaxSubLabel.None )
                    return ( afsGrammaticalLabel == AndersenForbesSyntaxLabel.None ) ? AndersenForbesSyntaxRefStyle.LegacyNoun : AndersenForbesSyntaxRefStyle.Noun;
            }

            // Covers every other one-character label with a sub-label, for example "e" with Human.
            if( ( LabelToString( afsLabel ).Length == 1 ) && ( afsSubLabel != AndersenForbesSyntaxSubLabel.None ) )
            {
                // standard case
                return ( afsGrammaticalLabel == AndersenForbesSyntaxLabel.None ) ? AndersenForbesSyntaxRefStyle.LegacyStandard : AndersenForbesSyntaxRefStyle.Standard;
            }

            // Reached for a None label, a one-character label without a sub-label, or a
            // two-character label with a sub-label.
            return AndersenForbesSyntaxRefStyle.Invalid;
        }

        /// <summary>
        /// Category codes are the digits "0" to "4" plus "" for None. In this class, categories
        /// take no part in the saved text or in GetReferenceStyle; they appear only in render
        /// values and in the category conversion methods.
        /// </summary>
        private static void LoadCategories()
        {
            // The empty key lets None convert both ways: StringToCategory("") gives None and
            // CategoryToString(None) gives "". Every Load method starts with such an entry.
            s_htCategories.Add( "", AndersenForbesSyntaxCategory.None );
            s_htCategories.Add( "0", AndersenForbesSyntaxCategory.Unknown );
            s_htCategories.Add( "1", AndersenForbesSyntaxCategory.SupraClausal );
            s_htCategories.Add( "2", AndersenForbesSyntaxCategory.Clause );
            s_htCategories.Add( "3", AndersenForbesSyntaxCategory.ClauseIc );
            s_htCategories.Add( "4", AndersenForbesSyntaxCategory.Phrase );
        }

        /// <summary>
        /// Maps each category to a lowercase name with underscores. None and any unlisted value
        /// both give "", so the name alone cannot be turned back into a category.
        /// </summary>
        private static string CategoryToEmdros( AndersenForbesSyntaxCategory afsCategory )
        {
            string strCategory;
            switch( afsCategory )
            {
                case AndersenForbesSyntaxCategory.None:
                    strCategory = "";
                    break;

                case AndersenForbesSyntaxCategory.Unknown:
                    strCategory = "unknown";
                    break;

                case AndersenForbesSyntaxCategory.SupraClausal:
                    strCategory = "supra_clausal";
                    break;

                case AndersenForbesSyntaxCategory.Clause:
                    strCategory = "clause";
                    break;

                case AndersenForbesSyntaxCategory.ClauseIc:
                    strCategory = "clause_ic";
                    break;

                case AndersenForbesSyntaxCategory.Phrase:
                    strCategory = "phrase";
                    break;

                default:
                    strCategory = "";
                    break;
            }
            return strCategory;
        }

        /// <summary>
        /// License codes are single characters: the uppercase letters A to Z plus "&amp;", "@",
        /// "+", "8" and "-". LoadReferenceFromStringData reads exactly one character for the
        /// license, so a longer key added here could never be matched from saved text.
        /// </summary>
        private static void LoadLicenses()
        {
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
            // Some symbol codes also occur as sub-label codes ("+" is Particle there). The
            // dictionaries are separate, so a character's meaning depends on the position it is
            // read from.
            s_htLicenses.Add( "&", AndersenForbesSyntaxLicense.Subordination);
            s_htLicenses.Add( "@", AndersenForbesSyntaxLicense.Definite );
            s_htLicenses.Add( "+", AndersenForbesSyntaxLicense.Suffixation );
            // Suffixation_8 has its own code "8" beside "+" for Suffixation. The two remain
            // distinct through loading and saving, but LicenseToEmdros gives both the same name.
            s_htLicenses.Add( "8", AndersenForbesSyntaxLicense.Suffixation_8 );
            s_htLicenses.Add( "-", AndersenForbesSyntaxLicense.LacksCuePhrase );
        }

        /// <summary>
        /// Returns the lowercase name for a license. None has no case of its own and falls to the
        /// default "". Several names do not follow the member name: FirstInCoordinatingConjunction
        /// gives "first_in_main_clause" and MixedList gives "mixed_lists", so names must come from
        /// here rather than be built from the enum.
        /// </summary>
        private static string LicenseToEmdros( AndersenForbesSyntaxLicense afsLicense )
        {
            string strLicense;
            switch( afsLicense )
            {
                case AndersenForbesSyntaxLicense.Apposition:
                    strLicense = "apposition";
                    break;

                case AndersenForbesSyntaxLicense.BondedCorrelation:
                    strLicense = "bonded_correlation";
                    break;

                case AndersenForbesSyntaxLicense.Construct:
                    strLicense = "construct";
                    break;

                case AndersenForbesSyntaxLicense.DistributedApposition:
                    strLicense = "distributed_apposition";
                    break;

                case AndersenForbesSyntaxLicense.Echo:
                    strLicense = "echo";
                    break;

                case AndersenForbesSyntaxLicense.FirstInCoordinatingConjunction:
                    strLicense = "first_in_main_clause";
                    break;

                case AndersenForbesSyntaxLicense.Grammar:
                    strLicense = "grammar";
                    break;

                case AndersenForbesSyntaxLicense.Discourse:
                    strLicense = "discourse";
                    break;

                case AndersenForbesSyntaxLicense.InvertedModification:
                    strLicense = "inverted_modification";
                    break;

                case AndersenForbesSyntaxLicense.Juxtaposition:
                    strLicense = "juxtaposition";
                    break;

                case AndersenForbesSyntaxLicense.OpenInterrogative:
                    strLicense = "open_interrogative";
                    break;

                case AndersenForbesSyntaxLicense.LexicalClass:
                    strLicense = "lexical_class";
                    break;

                case AndersenForbesSyntaxLicense.Modification:
                    strLicense = "modification";
                    break;

                case AndersenForbesSyntaxLicense.Nominalization:
                    strLicense = "nominalization";
                    break;

                case AndersenForbesSyntaxLicense.Obliqueness:
                    strLicense = "obliqueness";
                    break;

                case AndersenForbesSyntaxLicense.Preposition:
                    strLicense = "preposition";
                    break;

                case AndersenForbesSyntaxLicense.CuePhrasePresent:
                    strLicense = "cue_phrase_present";
                    break;

                case AndersenForbesSyntaxLicense.Resumption:
                    strLicense = "resumption";
                    break;

                case AndersenForbesSyntaxLicense.Suspension:
                    strLicense = "suspension";
                    break;

                case AndersenForbesSyntaxLicense.Distributive:
                    strLicense = "distributive";
                    break;

                case AndersenForbesSyntaxLicense.UnionDisjunction:
                    strLicense = "union_disjunction";
                    break;

                case AndersenForbesSyntaxLicense.Nested:
                    strLicense = "nested";
                    break;

                case AndersenForbesSyntaxLicense.Waived:
                    strLicense = "waived";
                    break;

                case AndersenForbesSyntaxLicense.StrictlySubsetting:
                    strLicense = "strictly_subsetting";
                    break;

                case AndersenForbesSyntaxLicense.StrictlySupersetting:
                    strLicense = "strictly_supersetting";
                    break;

                case AndersenForbesSyntaxLicense.MixedList:
                    strLicense = "mixed_lists";
                    break;

                case AndersenForbesSyntaxLicense.Subordination:
                    strLicense = "subordination";
                    break;

                case AndersenForbesSyntaxLicense.Definite:
                    strLicense = "definite";
                    break;

                case AndersenForbesSyntaxLicense.Suffixation:
                    strLicense = "suffixation";
                    break;

                // Shares "suffixation" with Suffixation above, so this name cannot be mapped back
                // to a single license.
                case AndersenForbesSyntaxLicense.Suffixation_8:
                    strLicense = "suffixation";
                    break;

                case AndersenForbesSyntaxLicense.LacksCuePhrase:
                    strLicense = "lacks_cue_phrase";
                    break;

                // None and any value not listed above end here.
                default:
                    strLicense = "";
                    break;
            }
            return strLicense;
        }

        /// <summary>
        /// Label codes are either one character ("N", "n" and the lowercase preposition codes) or
        /// two characters. The length decides the reference form in GetReferenceStyle, so a new
        /// label needs a code whose length matches how it is used. Keys are case-sensitive: "In"
        /// (PrepIn) and "in" (Instrument) are different labels.
        /// </summary>
        private static void LoadLabels()
        {
            // None gets code "", length 0, so it never passes the length tests in
            // GetReferenceStyle.
            s_htLabels.Add( "", AndersenForbesSyntaxLabel.None );
            // Noun_Noun and NounParticiple_Noun are the only labels GetReferenceStyle treats as
            // noun labels. Their codes are "N" and "n", which is why LoadReferenceFromStringData
            // compares the second character of a pair against them.
            s_htLabels.Add( "N", AndersenForbesSyntaxLabel.Noun_Noun );
            s_htLabels.Add( "n", AndersenForbesSyntaxLabel.NounParticiple_Noun );
            // Lowercase one-character preposition labels, which take a sub-label in the standard
            // form. "t" and "y" are also sub-label codes listed in c_strPrepSubstantives, so the
            // loader reads "tN" as label plus sub-label.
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
            // NounVerbNounParticiple also has the code "Pc" further down. Either code loads it,
            // but LabelToString returns only one of the two.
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
            // Capitalized two-character codes such as "Ni" or "PP" are separate keys from any
            // lowercase code with the same letters.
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
            // Codes may contain punctuation such as "|", "!", "/", "\" and "%". The C# literal
            // "V\\" is the two characters V and backslash.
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
            // Second key for NounVerbNounParticiple; see "pc" above.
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

        /// <summary>
        /// Returns the lowercase name for a label; None and unlisted values give "". The mapping is
        /// many-to-one: PrepFrom and PrepFrom_Preposition both give "prep_from", and
        /// InfinitiveConstruct_Predication and InfinitiveConstruct both give
        /// "infinitive_construct", so a name does not identify one label.
        /// </summary>
        private static string LabelToEmdros( AndersenForbesSyntaxLabel afsLabel )
        {
            string strLabel;
            switch( afsLabel )
            {
                case AndersenForbesSyntaxLabel.Noun_Noun:
                    strLabel = "noun";
                    break;

                case AndersenForbesSyntaxLabel.NounParticiple_Noun:
                    strLabel = "noun_participle";
                    break;

                // Accusative_Preposition shares "accusative" with Accusative further down.
                case AndersenForbesSyntaxLabel.Accusative_Preposition:
                    strLabel = "accusative";
                    break;

                case AndersenForbesSyntaxLabel.PrepFrom_Preposition:
                    strLabel = "prep_from";
                    break;

                case AndersenForbesSyntaxLabel.PrepIn_Preposition:
                    strLabel = "prep_in";
                    break;

                case AndersenForbesSyntaxLabel.PrepLike_Preposition:
                    strLabel = "prep_like";
                    break;

                case AndersenForbesSyntaxLabel.PrepToL_Preposition:
                    strLabel = "prep_to_L";
                    break;

                case AndersenForbesSyntaxLabel.PrepUnto_Preposition:
                    strLabel = "prep_unto";
                    break;

                case AndersenForbesSyntaxLabel.PrepUpon_Preposition:
                    strLabel = "prep_upon";
                    break;

                case AndersenForbesSyntaxLabel.PrepUntil_Preposition:
                    strLabel = "prep_until";
                    break;

                case AndersenForbesSyntaxLabel.PrepWith_Preposition:
                    strLabel = "prep_with";
                    break;

                case AndersenForbesSyntaxLabel.PrepOther_Preposition:
                    strLabel = "prep_misc";
                    break;

                case AndersenForbesSyntaxLabel.Includer:
                    strLabel = "includer";
                    break;

                case AndersenForbesSyntaxLabel.Restricter:
                    strLabel = "restricter";
                    break;

                case AndersenForbesSyntaxLabel.Accompanier:
                    strLabel = "accompaniment";
                    break;

                case AndersenForbesSyntaxLabel.Agent:
                    strLabel = "agent";
                    break;

                case AndersenForbesSyntaxLabel.AttachesHigher:
                    strLabel = "attaches_higher";
                    break;

                case AndersenForbesSyntaxLabel.Aim:
                    strLabel = "aim";
                    break;

                case AndersenForbesSyntaxLabel.Adjunct:
                    strLabel = "adjunct";
                    break;

                case AndersenForbesSyntaxLabel.Alternate:
                    strLabel = "alternate";
                    break;

                case AndersenForbesSyntaxLabel.Area:
                    strLabel = "area";
                    break;

                case AndersenForbesSyntaxLabel.Assembly:
                    strLabel = "assembly";
                    break;

                case AndersenForbesSyntaxLabel.Described:
                    strLabel = "described";
                    break;

                case AndersenForbesSyntaxLabel.Benefactive:
                    strLabel = "benefactive";
                    break;

                case AndersenForbesSyntaxLabel.Description:
                    strLabel = "description";
                    break;

                case AndersenForbesSyntaxLabel.ButRather:
                    strLabel = "but_rather";
                    break;

                case AndersenForbesSyntaxLabel.DiscourseAnd:
                    strLabel = "discourse_and";
                    break;

                case AndersenForbesSyntaxLabel.Condition:
                    strLabel = "condition";
                    break;

                case AndersenForbesSyntaxLabel.Clause:
                    strLabel = "clause";
                    break;

                case AndersenForbesSyntaxLabel.MaterialComposition:
                    strLabel = "composition";
                    break;

                case AndersenForbesSyntaxLabel.Concessive:
                    strLabel = "concessive";
                    break;

                case AndersenForbesSyntaxLabel.Cost:
                    strLabel = "cost";
                    break;

                case AndersenForbesSyntaxLabel.Comparison:
                    strLabel = "comparison";
                    break;

                case AndersenForbesSyntaxLabel.Core:
                    strLabel = "core";
                    break;

                case AndersenForbesSyntaxLabel.Cause:
                    strLabel = "cause";
                    break;

                case AndersenForbesSyntaxLabel.DiscourseConsecutive:
                    strLabel = "discourse_consecutive";
                    break;

                case AndersenForbesSyntaxLabel.Capacity:
                    strLabel = "capacity";
                    break;

                case AndersenForbesSyntaxLabel.DiscourseConstituent:
                    strLabel = "discourse_constituent";
                    break;

                // Output names do not always follow the member name: DefaultSubject gives
                // "identified" and DefaultSubjectComplement gives "identity".
                case AndersenForbesSyntaxLabel.DefaultSubject:
                    strLabel = "identified";
                    break;

                case AndersenForbesSyntaxLabel.Dominion:
                    strLabel = "dominion";
                    break;

                case AndersenForbesSyntaxLabel.Deprivation:
                    strLabel = "deprivation";
                    break;

                case AndersenForbesSyntaxLabel.DirectSpeech:
                    strLabel = "direct_speech";
                    break;

                case AndersenForbesSyntaxLabel.DiscourseUnit:
                    strLabel = "discourse_unit";
                    break;

                case AndersenForbesSyntaxLabel.DefaultSubjectComplement:
                    strLabel = "identity";
                    break;

                case AndersenForbesSyntaxLabel.Exclamation:
                    strLabel = "exclamation";
                    break;

                case AndersenForbesSyntaxLabel.Gam:
                    strLabel = "gam";
                    break;

                case AndersenForbesSyntaxLabel.Greeting:
                    strLabel = "greeting";
                    break;

                case AndersenForbesSyntaxLabel.Heading:
                    strLabel = "heading";
                    break;

                case AndersenForbesSyntaxLabel.InfinitiveIntensifier:
                    strLabel = "infinitive_intensifier";
                    break;

                case AndersenForbesSyntaxLabel.Impermanent:
                    strLabel = "impermanent";
                    break;

                case AndersenForbesSyntaxLabel.Intermediary:
                    strLabel = "intermediary";
                    break;

                case AndersenForbesSyntaxLabel.IndirectSpeech:
                    strLabel = "indirect_speech";
                    break;

                case AndersenForbesSyntaxLabel.InfinitiveAmplifier:
                    strLabel = "infinitive_amplifier";
                    break;

                case AndersenForbesSyntaxLabel.InfinitiveConstruct_Predication:
                    strLabel = "infinitive_construct";
                    break;

                case AndersenForbesSyntaxLabel.InfinitiveAbsolute_Predicator:
                    strLabel = "infinitive_absolute";
                    break;

                case AndersenForbesSyntaxLabel.Instrument:
                    strLabel = "instrument";
                    break;

                case AndersenForbesSyntaxLabel.InfinitivalObject:
                    strLabel = "infinitival_object";
                    break;

                case AndersenForbesSyntaxLabel.CognitiveComplement:
                    strLabel = "cognitive_complement";
                    break;

                case AndersenForbesSyntaxLabel.Interrogative:
                    strLabel = "interrogative";
                    break;

                case AndersenForbesSyntaxLabel.InfinitiveOfUtterance:
                    strLabel = "infinitive_of_utterance";
                    break;

                case AndersenForbesSyntaxLabel.Classified:
                    strLabel = "classified";
                    break;

                case AndersenForbesSyntaxLabel.LapsusCalami:
                    strLabel = "lapsus_calami";
                    break;

                case AndersenForbesSyntaxLabel.Class:
                    strLabel = "class";
                    break;

                case AndersenForbesSyntaxLabel.Length:
                    strLabel = "length";
                    break;

                case AndersenForbesSyntaxLabel.Location:
                    strLabel = "location";
                    break;

                case AndersenForbesSyntaxLabel.MovementAim:
                    strLabel = "movement_aim";
                    break;

                case AndersenForbesSyntaxLabel.MovementBearing:
                    strLabel = "movement_bearing";
                    break;

                case AndersenForbesSyntaxLabel.Modal:
                    strLabel = "modal";
                    break;

                case AndersenForbesSyntaxLabel.MovementInterval:
                    strLabel = "movement_interval";
                    break;

                case AndersenForbesSyntaxLabel.Malefactive:
                    strLabel = "malefactive";
                    break;

                case AndersenForbesSyntaxLabel.Manner:
                    strLabel = "manner";
                    break;

                case AndersenForbesSyntaxLabel.MovementOrigin:
                    strLabel = "movement_origin";
                    break;

                case AndersenForbesSyntaxLabel.Nebulous:
                    strLabel = "nebulous";
                    break;

                case AndersenForbesSyntaxLabel.NumberCount:
                    strLabel = "number_count";
                    break;

                case AndersenForbesSyntaxLabel.Negative:
                    strLabel = "negative";
                    break;

                case AndersenForbesSyntaxLabel.NumberOfTimes:
                    strLabel = "number_of_times";
                    break;

                case AndersenForbesSyntaxLabel.InvolvedOnes:
                    strLabel = "involvement";
                    break;

                case AndersenForbesSyntaxLabel.SecondObject:
                    strLabel = "second_object";
                    break;

                case AndersenForbesSyntaxLabel.ObjectOfAddress:
                    strLabel = "object_of_address";
                    break;

                case AndersenForbesSyntaxLabel.DirectObject:
                    strLabel = "direct_object";
                    break;

                case AndersenForbesSyntaxLabel.ObjectComplement:
                    strLabel = "object_complement";
                    break;

                case AndersenForbesSyntaxLabel.DistributiveObject:
                    strLabel = "distributive_object";
                    break;

                case AndersenForbesSyntaxLabel.IndirectObject:
                    strLabel = "indirect_object";
                    break;

                case AndersenForbesSyntaxLabel.DistributiveIndirectObject:
                    strLabel = "distributive_indirect_object";
                    break;

                case AndersenForbesSyntaxLabel.ScopingOperator:
                    strLabel = "scoping_operator";
                    break;

                // NounVerbNounParticiple gives this name whichever of its two codes it was loaded
                // from.
                case AndersenForbesSyntaxLabel.NounVerbNounParticiple:
                    strLabel = "construct_participle";
                    break;

                case AndersenForbesSyntaxLabel.Predicator:
                    strLabel = "predicator";
                    break;

                case AndersenForbesSyntaxLabel.FiniteVerb:
                    strLabel = "finite_verb";
                    break;

                case AndersenForbesSyntaxLabel.QuasiverbalPredicator:
                    strLabel = "quasiverbal_predicator";
                    break;

                case AndersenForbesSyntaxLabel.NounVerbParticiple:
                    strLabel = "noun_verb_participle";
                    break;

                case AndersenForbesSyntaxLabel.Patient:
                    strLabel = "patient";
                    break;

                case AndersenForbesSyntaxLabel.PureVerbParticiple:
                    strLabel = "pure_verb_participle";
                    break;

                case AndersenForbesSyntaxLabel.Peripheral:
                    strLabel = "peripheral";
                    break;

                case AndersenForbesSyntaxLabel.Therefore:
                    strLabel = "therefore";
                    break;

                case AndersenForbesSyntaxLabel.CuePhrase:
                    strLabel = "cue_phrase";
                    break;

                case AndersenForbesSyntaxLabel.Qere:
                    strLabel = "qere";
                    break;

                case AndersenForbesSyntaxLabel.Quoter:
                    strLabel = "quoter";
                    break;

                case AndersenForbesSyntaxLabel.Quantity:
                    strLabel = "quantity";
                    break;

                case AndersenForbesSyntaxLabel.Remainder:
                    strLabel = "remainder";
                    break;

                case AndersenForbesSyntaxLabel.Resource:
                    strLabel = "resource";
                    break;

                case AndersenForbesSyntaxLabel.Reference:
                    strLabel = "reference";
                    break;

                case AndersenForbesSyntaxLabel.RuledOverOne:
                    strLabel = "ruled";
                    break;

                case AndersenForbesSyntaxLabel.Reason:
                    strLabel = "reason";
                    break;

                case AndersenForbesSyntaxLabel.Recipient:
                    strLabel = "recipient";
                    break;

                case AndersenForbesSyntaxLabel.JanusLabels:
                    strLabel = "janus_labels";
                    break;

                case AndersenForbesSyntaxLabel.Result:
                    strLabel = "result";
                    break;

                case AndersenForbesSyntaxLabel.SubjectOfAddress:
                    strLabel = "subject_of_address";
                    break;

                case AndersenForbesSyntaxLabel.Subject:
                    strLabel = "subject";
                    break;

                case AndersenForbesSyntaxLabel.SubjectComplement:
                    strLabel = "subject_complement";
                    break;

                case AndersenForbesSyntaxLabel.DistributiveSubject:
                    strLabel = "distributive_subject";
                    break;

                case AndersenForbesSyntaxLabel.Sentence:
                    strLabel = "sentence";
                    break;

                case AndersenForbesSyntaxLabel.SyntacticIsolate:
                    strLabel = "syntactic_isolate";
                    break;

                case AndersenForbesSyntaxLabel.Stimulus:
                    strLabel = "stimulus";
                    break;

                case AndersenForbesSyntaxLabel.Theme:
                    strLabel = "theme";
                    break;

                case AndersenForbesSyntaxLabel.Unit:
                    strLabel = "unit";
                    break;

                case AndersenForbesSyntaxLabel.UndesirableOutcome:
                    strLabel = "undesirable_outcome";
                    break;

                case AndersenForbesSyntaxLabel.ObjectTwin:
                    strLabel = "object_twin";
                    break;

                case AndersenForbesSyntaxLabel.Volume:
                    strLabel = "volume";
                    break;

                case AndersenForbesSyntaxLabel.Vocative:
                    strLabel = "vocative";
                    break;

                case AndersenForbesSyntaxLabel.WithWho:
                    strLabel = "with_who";
                    break;

                case AndersenForbesSyntaxLabel.Experiencer:
                    strLabel = "experiencer";
                    break;

                case AndersenForbesSyntaxLabel.Extent:
                    strLabel = "extent";
                    break;

                case AndersenForbesSyntaxLabel.ObjectSr:
                    strLabel = "object_sr";
                    break;

                case AndersenForbesSyntaxLabel.TimeAim:
                    strLabel = "time_aim";
                    break;

                case AndersenForbesSyntaxLabel.TimeInterval:
                    strLabel = "time_interval";
                    break;

                case AndersenForbesSyntaxLabel.TimeOrigin:
                    strLabel = "time_of_onset";
                    break;

                case AndersenForbesSyntaxLabel.TimePoint:
                    strLabel = "time_point";
                    break;

                case AndersenForbesSyntaxLabel.JanusScSb:
                    strLabel = "janus_sc_sb";
                    break;

                case AndersenForbesSyntaxLabel.Exocentric:
                    strLabel = "exocentric";
                    break;

                case AndersenForbesSyntaxLabel.Ablative:
                    strLabel = "ablative";
                    break;

                case AndersenForbesSyntaxLabel.NominalizedInfinitive:
                    strLabel = "nominalized_infinitive";
                    break;

                case AndersenForbesSyntaxLabel.NominalizedParticiple:
                    strLabel = "nominalized_participle";
                    break;

                case AndersenForbesSyntaxLabel.NominalizedRelative:
                    strLabel = "nominalized_relative";
                    break;

                case AndersenForbesSyntaxLabel.CardinalNumber:
                    strLabel = "cardinal_number";
                    break;

                case AndersenForbesSyntaxLabel.OrdinalNumber:
                    strLabel = "ordinal_number";
                    break;

                case AndersenForbesSyntaxLabel.Adjective:
                    strLabel = "adjective";
                    break;

                case AndersenForbesSyntaxLabel.PersonalPronoun:
                    strLabel = "personal_pronoun";
                    break;

                case AndersenForbesSyntaxLabel.DemonstrativePronoun:
                    strLabel = "demonstrative_pronoun";
                    break;

                case AndersenForbesSyntaxLabel.SuffixedPronoun:
                    strLabel = "suffixed_pronoun";
                    break;

                case AndersenForbesSyntaxLabel.CoordinatingConjunction:
                    strLabel = "coordinating_conjunction";
                    break;

                case AndersenForbesSyntaxLabel.AndOfSequentialW:
                    strLabel = "and_of_sequential_W";
                    break;

                case AndersenForbesSyntaxLabel.TightlyCoordinatingConjunction:
                    strLabel = "tightly_coordinating_conjunction";
                    break;

                case AndersenForbesSyntaxLabel.SubordinatingConjunction:
                    strLabel = "subordinating_conjunction";
                    break;

                case AndersenForbesSyntaxLabel.BecauseConjunction:
                    strLabel = "because_conjunction";
                    break;

                case AndersenForbesSyntaxLabel.OtherConjunctions:
                    strLabel = "miscellaneous_conjunctions";
                    break;

                case AndersenForbesSyntaxLabel.CohortativeSequential:
                    strLabel = "cohortative_sequential";
                    break;

                case AndersenForbesSyntaxLabel.Jussive:
                    strLabel = "jussive";
                    break;

                case AndersenForbesSyntaxLabel.PerfectSequential:
                    strLabel = "perfect_sequential";
                    break;

                case AndersenForbesSyntaxLabel.ImperfectSequential:
                    strLabel = "imperfect_sequential";
                    break;

                case AndersenForbesSyntaxLabel.Preterit:
                    strLabel = "preterit";
                    break;

                case AndersenForbesSyntaxLabel.Cohortative:
                    strLabel = "cohortative";
                    break;

                case AndersenForbesSyntaxLabel.Imperative:
                    strLabel = "imperative";
                    break;

                case AndersenForbesSyntaxLabel.InsistentImperative:
                    strLabel = "insistent_imperative";
                    break;

                case AndersenForbesSyntaxLabel.Perfect:
                    strLabel = "perfect";
                    break;

                case AndersenForbesSyntaxLabel.Imperfect:
                    strLabel = "imperfect";
                    break;

                case AndersenForbesSyntaxLabel.InfinitiveAbsolute:
                    strLabel = "infinitive_absolute";
                    break;

                case AndersenForbesSyntaxLabel.InfinitiveConstruct:
                    strLabel = "infinitive_construct";
                    break;

                case AndersenForbesSyntaxLabel.Quasiverbal:
                    strLabel = "quasiverbal";
                    break;

                case AndersenForbesSyntaxLabel.AdverbOfManner:
                    strLabel = "adverb_of_manner";
                    break;

                case AndersenForbesSyntaxLabel.SpatialAdverb:
                    strLabel = "adverb_of_space";
                    break;

                case AndersenForbesSyntaxLabel.TemporalAdverb:
                    strLabel = "adverb_of_time";
                    break;

                case AndersenForbesSyntaxLabel.PrepFrom:
                    strLabel = "prep_from";
                    break;

                case AndersenForbesSyntaxLabel.PrepIn:
                    strLabel = "prep_in";
                    break;

                case AndersenForbesSyntaxLabel.PrepLike:
                    strLabel = "prep_like";
                    break;

                case AndersenForbesSyntaxLabel.Accusative:
                    strLabel = "accusative";
                    break;

                case AndersenForbesSyntaxLabel.PrepUntil:
                    strLabel = "prep_until";
                    break;

                case AndersenForbesSyntaxLabel.PrepUnto:
                    strLabel = "prep_unto";
                    break;

                case AndersenForbesSyntaxLabel.PrepToL:
                    strLabel = "prep_to_L";
                    break;

                case AndersenForbesSyntaxLabel.PrepUpon:
                    strLabel = "prep_upon";
                    break;

                case AndersenForbesSyntaxLabel.PrepWith:
                    strLabel = "prep_with";
                    break;

                case AndersenForbesSyntaxLabel.CompoundPreposition:
                    strLabel = "compound_preposition";
                    break;

                case AndersenForbesSyntaxLabel.AllNoun:
                    strLabel = "all_noun";
                    break;

                case AndersenForbesSyntaxLabel.Article:
                    strLabel = "article";
                    break;

                case AndersenForbesSyntaxLabel.AlsoGam:
                    strLabel = "also_gam";
                    break;

                case AndersenForbesSyntaxLabel.Possessive:
                    strLabel = "possessive";
                    break;

                case AndersenForbesSyntaxLabel.WhichReason:
                    strLabel = "which_reason";
                    break;

                case AndersenForbesSyntaxLabel.Very:
                    strLabel = "very";
                    break;

                case AndersenForbesSyntaxLabel.Utterance:
                    strLabel = "utterance";
                    break;

                case AndersenForbesSyntaxLabel.OpenQuestion:
                    strLabel = "open_question";
                    break;

                case AndersenForbesSyntaxLabel.ClosedQuestion:
                    strLabel = "closed_question";
                    break;

                // None and any label not listed above end here.
                default:
                    strLabel = "";
                    break;
            }
            return strLabel;
        }

        /// <summary>
        /// Sub-label codes are single characters: uppercase letters for semantic classes, a few
        /// symbols, "x", and the lowercase codes of the Prep sub-labels.
        /// LoadReferenceFromStringData looks up one character of the pair as the sub-label, so only
        /// single-character keys can be matched from saved text.
        /// </summary>
        private static void LoadSubLabels()
        {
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
            // Lowercase "x" is a sub-label, while uppercase "X" is Document; the lookup is
            // case-sensitive.
            s_htSubLabels.Add( "x", AndersenForbesSyntaxSubLabel.UnknownSemantics );
            // The lowercase Prep sub-labels. Each of their codes appears in c_strPrepSubstantives,
            // so neither the loader nor BuildParsedReferenceCore accepts one of them in front of a
            // noun label.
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

        /// <summary>
        /// Returns the lowercase name for a sub-label. Unlike the license version, None has an
        /// explicit case, with the same "" result as the default for unlisted values.
        /// </summary>
        private static string SubLabelToEmdros( AndersenForbesSyntaxSubLabel afsSubLabel )
        {
            string strSubLabel;
            switch( afsSubLabel )
            {
                case AndersenForbesSyntaxSubLabel.None:
                    strSubLabel = "";
                    break;

                case AndersenForbesSyntaxSubLabel.Particle:
                    strSubLabel = "particle";
                    break;

                case AndersenForbesSyntaxSubLabel.Appliance:
                    strSubLabel = "appliance";
                    break;

                case AndersenForbesSyntaxSubLabel.Building:
                    strSubLabel = "building";
                    break;

                case AndersenForbesSyntaxSubLabel.Creature:
                    strSubLabel = "creature";
                    break;

                case AndersenForbesSyntaxSubLabel.Deity:
                    strSubLabel = "deity";
                    break;

                case AndersenForbesSyntaxSubLabel.Event:
                    strSubLabel = "event";
                    break;

                case AndersenForbesSyntaxSubLabel.Food:
                    strSubLabel = "food";
                    break;

                case AndersenForbesSyntaxSubLabel.GeographicName:
                    strSubLabel = "geographic_name";
                    break;

                case AndersenForbesSyntaxSubLabel.Human:
                    strSubLabel = "human";
                    break;

                case AndersenForbesSyntaxSubLabel.Thing:
                    strSubLabel = "thing";
                    break;

                case AndersenForbesSyntaxSubLabel.Color:
                    strSubLabel = "color";
                    break;

                case AndersenForbesSyntaxSubLabel.Livery:
                    strSubLabel = "livery";
                    break;

                case AndersenForbesSyntaxSubLabel.Medical:
                    strSubLabel = "medical";
                    break;

                case AndersenForbesSyntaxSubLabel.NaturalSubstance:
                    strSubLabel = "natural_substance";
                    break;

                case AndersenForbesSyntaxSubLabel.MentalState:
                    strSubLabel = "mental_state";
                    break;

                case AndersenForbesSyntaxSubLabel.Part:
                    strSubLabel = "part";
                    break;

                case AndersenForbesSyntaxSubLabel.NounOfQuality:
                    strSubLabel = "noun_of_quality";
                    break;

                case AndersenForbesSyntaxSubLabel.SpatialAndDirectional:
                    strSubLabel = "spatial_and_directional";
                    break;

                case AndersenForbesSyntaxSubLabel.TimeSeason:
                    strSubLabel = "time_season";
                    break;

                case AndersenForbesSyntaxSubLabel.Utensil:
                    strSubLabel = "utensil";
                    break;

                case AndersenForbesSyntaxSubLabel.Vegetation:
                    strSubLabel = "vegetation";
                    break;

                case AndersenForbesSyntaxSubLabel.Work:
                    strSubLabel = "work";
                    break;

                case AndersenForbesSyntaxSubLabel.Document:
                    strSubLabel = "document";
                    break;

                case AndersenForbesSyntaxSubLabel.WarTerm:
                    strSubLabel = "war_term";
                    break;

                case AndersenForbesSyntaxSubLabel.AbstractConcept:
                    strSubLabel = "abstract_concept";
                    break;

                case AndersenForbesSyntaxSubLabel.Quantity:
                    strSubLabel = "quantity";
                    break;

                case AndersenForbesSyntaxSubLabel.Riches:
                    strSubLabel = "riches";
                    break;

                case AndersenForbesSyntaxSubLabel.Vocable:
                    strSubLabel = "vocable";
                    break;

                case AndersenForbesSyntaxSubLabel.UnknownSemantics:
                    strSubLabel = "unknown_semantics";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepAll:
                    strSubLabel = "prep_all";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepInfinitiveConstruct:
                    strSubLabel = "prep_infinitive_construct";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepParticiple:
                    strSubLabel = "prep_participle";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepInterrogative:
                    strSubLabel = "prep_interrogative";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepPronoun:
                    strSubLabel = "prep_pronoun";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepQuasiverbal:
                    strSubLabel = "prep_quasiverbal";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepRelative:
                    strSubLabel = "prep_relative";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepMannerAdverb:
                    strSubLabel = "prep_manner_adverb";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepSpatialAdverb:
                    strSubLabel = "prep_spatial_adverb";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepTemporalAdverb:
                    strSubLabel = "prep_temporal_adverb";
                    break;

                case AndersenForbesSyntaxSubLabel.PrepInfinitiveAbsolute:
                    strSubLabel = "prep_infinitive_absolute";
                    break;

                default:
                    strSubLabel = "";
                    break;
            }
            return strSubLabel;
        }
    }
}
