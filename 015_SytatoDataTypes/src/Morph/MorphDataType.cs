/*
 * Defines an abstract morphology data type whose references pair a part of speech with an ordered
 * list of field values, and converts them to and from a compact code string. Derived types call
 * SetPartsOfSpeechAndFieldKinds to install the parts of speech and field kinds, and every lookup,
 * parse and render below reads what it installs. Parsing runs from LoadReferenceFromStringData or
 * ParseStandardReferenceCore through DoLoadReferenceFromCodes. That method splits off secondary
 * data at '+', parses the primary codes with GetReferenceDataFromCodes, appends and reorders the
 * secondary values, and hands the result to CreateReference, which pads it. Display rendering
 * walks the same values and looks their names and formats up in the culture's title tables, while
 * other styles emit the codes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Globalization;
using Sytato.DataTypes.ProtoBuf;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// A Morph reference is comprised of a part of speech and a set of property's and e.g for Greek might be a noun that
    /// is masculine, singular and in the nominative case.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class MorphDataType : StandardDataType< MorphReference >
    {
        /// <summary>
        /// Required non-empty by the constructor and exposed through AnalysisName.
        /// </summary>
        private readonly string                                         m_strAnalysis;
        private readonly LanguageName                                   m_language;
        /// <summary>
        /// All parts of speech in the order given to SetPartsOfSpeechAndFieldKinds; lookups take
        /// the first match, so this order decides which entry wins when codes collide. These three
        /// lists stay null until that method runs, so members reading them throw
        /// NullReferenceException before then.
        /// </summary>
        private ReadOnlyCollection< MorphPartOfSpeech >                 m_listAllPartsOfSpeech;
        /// <summary>
        /// The primary and secondary lists partition the full list by IsSecondary and keep its
        /// order.
        /// </summary>
        private ReadOnlyCollection< MorphPartOfSpeech >                 m_listPrimaryPartsOfSpeech;
        private ReadOnlyCollection< MorphPartOfSpeech >                 m_listSecondaryPartsOfSpeech;

        public ReadOnlyCollection< MorphPartOfSpeech >                  SecondaryPartsOfSpeech { get { return m_listSecondaryPartsOfSpeech; } }

        /// <summary>
        /// True because the code parser accepts '?', '*' and bracketed include or exclude sets.
        /// </summary>
        public override bool                                            SupportsWildcards { get { return true; } }

        /// <summary>
        /// Uses exact, ordinal string equality on Code, unlike the parser, which uses
        /// CompareSimilarCodes; returns null when no part of speech has that code.
        /// AddSecondaryFieldValues relies on it to resolve secondary part-of-speech sets.
        /// </summary>
        public MorphPartOfSpeech                                        FindPartOfSpeechByCode( string strCode )
        {
            return m_listAllPartsOfSpeech.FirstOrDefault( x => x.Code == strCode );
        }
        /// <summary>
        /// The values must be a positional prefix of the part of speech's FieldKinds, and any
        /// trailing kinds without a value get that kind's InsertedNone, so every reference carries
        /// one value per field kind. For example, with three field kinds and one matching value the
        /// result is [value, kind2.InsertedNone, kind3.InsertedNone].
        /// </summary>
        public MorphReference                                           CreateReference( MorphPartOfSpeech partOfSpeech, ReadOnlyCollection< MorphFieldValue > listValues )
        {
            if ( partOfSpeech == null ) throw new ArgumentNullException( "partOfSpeech" );
            if ( listValues == null ) throw new ArgumentNullException( "listValues" );
            // The part of speech must belong to this data type instance.
            if ( partOfSpeech.DataType != this ) throw new WrongDataTypeException( null, "partOfSpeech" );

            var listFieldKinds = partOfSpeech.FieldKinds;
            var nValueCount = listValues.Count;

            if ( nValueCount > listFieldKinds.Count ) throw new ArgumentException( "Too many values specified.", "listValues" );

           		for ( var iValue = 0; iValue < nValueCount; iValue++ )
	            {
		            // Value i must carry exactly the field kind at position i; order matters, not
		            // just membership.
		            if ( listValues[ iValue ].FieldKind != listFieldKinds[ iValue ] )
			            throw new ArgumentException( "Field kinds of values must exactly match the FieldKinds of the specified part of speech." );
	            }

            if ( listValues.Count < partOfSpeech.FieldKinds.Count )
            {
                // Padding works on a new list, so the caller's collection is left as it was.
                var listFullValueSet = listValues.ToList();

                for ( var ki = listFullValueSet.Count; ki < partOfSpeech.FieldKinds.Count; ++ki )
                    listFullValueSet.Add( partOfSpeech.FieldKinds[ ki ].InsertedNone );

                listValues = listFullValueSet.AsReadOnly();
            }

            return new MorphReference( this, partOfSpeech, listValues );
        }

        #region StandardDataType< MorphReference > implementation

        public override int?                                            MaxSortKeyLength { get { return null; } }

        #endregion

        public string                                                   AnalysisName { get { return m_strAnalysis; } }
        public LanguageName                                             Language { get { return m_language; } }


        /// <summary>
        /// The name goes to the base class; only the analysis name is validated here, and the
        /// language is stored as given.
        /// </summary>
        protected                                                       MorphDataType( string strName, string strAnalysis, LanguageName language )
            : base( strName )
        {
            if ( strAnalysis == null ) throw new ArgumentNullException( "strAnalysis" );
            if ( strAnalysis.Length == 0 ) throw new ArgumentException( "Analysis Name cannot be empty", "strAnalysis" );

            m_strAnalysis = strAnalysis;
            m_language = language;
        }


        /// <summary>
        /// Each format info wraps this data type, which lets MorphDataTypeFormatInfo cast its
        /// DataType back.
        /// </summary>
        protected override DataTypeFormatInfo                           CreateFormatInfoCore( Culture culture, StandardDataTypeCultureInfo infoCulture )
        {
            return new MorphDataTypeFormatInfo( this, culture, infoCulture );
        }
        /// <summary>
        /// Hook run by DoLoadReferenceFromCodes after base and secondary text are split and before
        /// either is parsed. An override may rewrite both parts, and setting strError to non-null
        /// aborts the parse. The default does nothing.
        /// </summary>
        protected virtual void                                          FixCodes( ref string strBase, ref string strSecondary, ref string strError )
        {
        }
        /// <summary>
        /// Hook applied to codes read from bytes before they are parsed; that path neither splits
        /// at '+' nor calls FixCodes. The default does nothing.
        /// </summary>
        protected virtual void                                          FixCodesLoadedFromBytes( ref string strCodes )
        {
        }

        /// <summary>
        /// Must run before any parse, lookup or render, since it fills the three part-of-speech
        /// lists. Field kinds are built first and keyed by name so that parts of speech can refer
        /// to them by name. Duplicate field kind names make ToDictionary throw ArgumentException,
        /// and a part of speech naming an unknown field kind throws KeyNotFoundException when its
        /// field kind sequence is enumerated.
        /// </summary>
        protected void SetPartsOfSpeechAndFieldKinds( IEnumerable< PartOfSpeechInfo > seqPartsOfSpeech, IEnumerable< FieldKindInfo > seqFieldKinds )
        {
            // set up field kinds so we can use them when creating them
            var dictFieldKinds = seqFieldKinds.Select( info => new MorphFieldKind( this, info.Name, info.AnalysisColumnNameOverrideSpecified ? info.AnalysisColumnNameOverride : null, info.Values, info.IsSecondary ) ).ToDictionary( x => x.Name );
            m_listAllPartsOfSpeech = seqPartsOfSpeech.Select( info => new MorphPartOfSpeech( this, info.Name, info.Code, info.IsCodeCaseSensitive, info.FieldKinds.Select( x => dictFieldKinds[x] ), info.IsSecondary, info.SimilarValues.ToArray() ) ).ToReadOnlyCollection();
            m_listPrimaryPartsOfSpeech = m_listAllPartsOfSpeech.Where( p => !p.IsSecondary ).ToList().AsReadOnly();
            m_listSecondaryPartsOfSpeech = m_listAllPartsOfSpeech.Where( p => p.IsSecondary ).ToList().AsReadOnly();
        }



        // Called when we're saving a reference to a string.
        protected virtual string                                        SaveReferenceToStringData( MorphReference reference )
        {
            // note that SaveReferenceToString( strReference ) uses Codes here.
            return reference.GetCodes();
        }
        /// <summary>
        /// Goes through DoLoadReferenceFromCodes, so '+' secondary data and FixCodes apply. Any
        /// null result, including the one for empty input, becomes a FormatException carrying
        /// strError; success goes through CreateReference, which pads missing trailing fields.
        /// </summary>
        protected override MorphReference                               LoadReferenceFromStringData( StringSegment segData )
        {
            string strError = null;
            var result = DoLoadReferenceFromCodes( segData.ToString(), ref strError );
            if ( result == null ) throw new FormatException( strError );

            return CreateReference( result.Value.Key, result.Value.Value.AsReadOnly() );
        }
        /// <summary>
        /// Reads a length-prefixed string starting at nOffset and reports the bytes consumed
        /// through nBytesRead. Unlike the string path, the codes go straight to
        /// GetReferenceDataFromCodes with only primary parts of speech allowed, so no '+' split or
        /// secondary handling happens here.
        /// </summary>
        protected override MorphReference                               LoadReferenceFromBytes( byte[] aby, int nOffset, out int nBytesRead )
        {
            var strCodes = aby.GetStringFromLengthPrefixedBytes( nOffset, out nBytesRead );

            FixCodesLoadedFromBytes( ref strCodes );

            string strError = null;
            var data = GetReferenceDataFromCodes( strCodes, true, ref strError );
            if ( data == null ) throw new FormatException( strError );

            return CreateReference( data.Value.Key, data.Value.Value.AsReadOnly() );
        }

        /// <summary>
        /// Accepts text only when it is a complete, valid code string. The score is 100 on success
        /// and 0 with a null result otherwise, with no partial credit, and the error text is
        /// discarded.
        /// </summary>
        protected override MorphReference                               ParseStandardReferenceCore( string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore )
        {
            string strError = null;
            var result = DoLoadReferenceFromCodes( strText, ref strError );
            nScore = ( result != null ) ? 100 : 0;

            if ( result == null )
                return null;

            return CreateReference( result.Value.Key, result.Value.Value.AsReadOnly() );
        }

        /// <summary>
        /// Produces the rendered pieces in order, with the three delegates turning text, the part
        /// of speech and each field value into elements of type T. Non-Display styles yield only
        /// the render codes as one piece. Display yields the part of speech, then for each rendered
        /// value a separator, an optional secondary prefix and the value; a part of speech with two
        /// values gives [pos, ", ", v1, ", ", v2].
        /// </summary>
        private IEnumerable< T >                                        GetRenderReferenceInformation< T >( MorphReference reference, StandardDataTypeCultureInfo cultureInfo, DataTypeRenderStyle style, Func< string, T > fnRenderText, Func< MorphPartOfSpeech, StandardDataTypeCultureInfo, DataTypeRenderStyle, IEnumerable< T > > fnRenderPartOfSpeech, Func< MorphFieldValue, StandardDataTypeCultureInfo, DataTypeRenderStyle, IEnumerable< T > > fnRenderFieldValue )
        {
            if ( style != DataTypeRenderStyle.Display )
                return fnRenderText( reference.GetCodesForRender() ).ToEnumerable();

            // Taken from the 'field-separator' entry of the 'formats' table, defaulting to ", ".
            var strFieldSeparator = cultureInfo.TitleTables.RenderValueOrNull( "field-separator", "formats", style ) ?? ", ";

            // Tracks the secondary part of speech whose group is open and the closing text it
            // still owes. That text is emitted only when a different secondary group starts or
            // after the loop ends.
            MorphPartOfSpeech speechPartLastRendered = null;
            string strPostRender = null;

            var StrResult = new List<T>();
            StrResult.AddRange( fnRenderPartOfSpeech( reference.PartOfSpeech, cultureInfo, DataTypeRenderStyle.Display ) );
            foreach ( var value in reference.FieldValues )
            {
                // only render plain values and include wildcards
                if ( value.WildcardKind != MorphFieldWildcardKind.None && value.WildcardKind != MorphFieldWildcardKind.Includes )
                    continue;

                // A null from the delegate skips the value entirely, separator included;
                // RenderStandardReferenceCore returns null when
                // ShouldRenderFieldValueInFullReference rejects the value.
                var render = fnRenderFieldValue( value, cultureInfo, DataTypeRenderStyle.Display );
                if ( render == null )  continue;

                string strBefore = null;

                // Secondary values are grouped by the first secondary part of speech whose
                // FieldKinds contain the value's kind. Entering a new group closes the previous
                // one and fetches the new group's before and after text.
                if ( value.FieldKind.IsSecondary )
                {
                    var fieldKind = value.FieldKind;
                    var speechPart = m_listSecondaryPartsOfSpeech.FirstOrDefault( x => x.FieldKinds.Contains( fieldKind ) );
                    if ( speechPart != speechPartLastRendered )
                    {
                        if ( !string.IsNullOrEmpty( strPostRender ) )
                            StrResult.Add( fnRenderText( strPostRender ) );

                        GetPartOfSpeechRenderContext( speechPart, cultureInfo, DataTypeRenderStyle.Display, out strBefore, out strPostRender );
                        speechPartLastRendered = speechPart;
                    }
                }

                // The separator precedes every value, the first included, because the part of
                // speech is always rendered ahead of it.
                StrResult.Add( fnRenderText( strFieldSeparator ) );

                // strBefore is non-null only for the first value of a newly opened group, so the
                // prefix appears once per group, right after its separator.
                if ( !string.IsNullOrEmpty( strBefore ) )
                    StrResult.Add( fnRenderText( strBefore ) );

                StrResult.AddRange( render );
            }

            if ( !string.IsNullOrEmpty( strPostRender ) )
                StrResult.Add( fnRenderText( strPostRender ) );

            return StrResult;
        }

        /// <summary>
        /// Binds GetRenderReferenceInformation to plain strings and joins the pieces. Values
        /// rejected by ShouldRenderFieldValueInFullReference come back null and are dropped.
        /// </summary>
        protected override string                                       RenderStandardReferenceCore( MorphReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context )
        {
            return StringUtility.Join( GetRenderReferenceInformation( reference, infoCulture, style, ( strText ) => strText, ( speech, cultureInfo, renderStyle ) => RenderPartOfSpeech( speech, cultureInfo, renderStyle ).ToEnumerable(), ( fieldValue, cultureInfo, renderStyle ) => ( ShouldRenderFieldValueInFullReference( fieldValue, renderStyle ) ) ? RenderFieldValue( fieldValue, cultureInfo, renderStyle ).ToEnumerable() : null ) );
        }

        /// <summary>
        /// Lets derived types leave individual values out of the full rendering; the default keeps
        /// all of them.
        /// </summary>
        protected virtual bool                                          ShouldRenderFieldValueInFullReference( MorphFieldValue value, DataTypeRenderStyle style )
        {
            return true;
        }

        /// <summary>
        /// The part of speech name is the key into the 'names' title table.
        /// </summary>
        internal string                                                 RenderPartOfSpeech( MorphPartOfSpeech speech, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
        {
            return infoCulture.TitleTables.RenderValue( MakeRenderTableName( speech ), "names", style, infoCulture, this );
        }

        /// <summary>
        /// Splits the part of speech's 'formats' entry around the first "{0}" to get the text
        /// rendered before and after its group of values; a format "({0})" gives before "(" and
        /// after ")". Both outputs are null when there is no entry or it lacks "{0}".
        /// </summary>
        internal static void                                            GetPartOfSpeechRenderContext( MorphPartOfSpeech speech, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, out string strBefore, out string strAfter )
        {
            var strPlacement = infoCulture.TitleTables.RenderValueOrNull( speech.Name, "formats", style );

            if ( strPlacement != null )
            {
                var n = strPlacement.IndexOf( "{0}", StringComparison.Ordinal );
                if ( n != -1 )
                {
                    strBefore = strPlacement.Substring( 0, n );
                    // n + 3 skips the three characters of "{0}".
                    strAfter = strPlacement.Substring( n + 3 );
                    return;
                }
            }

            strBefore = strAfter = null;
        }

        internal static string                                          MakeRenderTableName( MorphPartOfSpeech speech )
        {
            return speech.Name;
        }
        /// <summary>
        /// Field values are keyed as kind name, dot, value name, so kind "Case" and value
        /// "Nominative" give "Case.Nominative". This keeps equal value names under different kinds
        /// apart.
        /// </summary>
        internal static string                                          MakeRenderTableName( MorphFieldValue val )
        {
            return val.FieldKind.Name + "." + val.Name;
        }

        /// <summary>
        /// Plain values get their name from the 'names' table and, when the field kind has a
        /// non-empty 'formats' entry, are passed through it as the format argument. Include
        /// wildcards render as a fixed "[multiple]" marker, and every other wildcard kind returns
        /// null so callers skip it.
        /// </summary>
        internal string                                                 RenderFieldValue( MorphFieldValue val, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
        {
            if ( val.WildcardKind == MorphFieldWildcardKind.None )
            {
                var strValue = infoCulture.TitleTables.RenderValue( MakeRenderTableName( val ), "names", style, infoCulture, this );

                var strFormat = infoCulture.TitleTables.RenderValueOrNull( val.FieldKind.Name, "formats", style );
                if ( !string.IsNullOrEmpty( strFormat ) )
                    strValue = infoCulture.Culture.Format( strFormat, strValue );

                return strValue;
            }
            else if ( val.WildcardKind == MorphFieldWildcardKind.Includes )
                return "[multiple]";

            // shows up as part of a wildcard exclude list, don't render
            return null;
        }
        /// <summary>
        /// Looks an arbitrary key up in the 'names' table; MorphDataTypeFormatInfo.RenderMorphField
        /// uses it.
        /// </summary>
        internal string                                                 RenderMorphValue( string strValue, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
        {
            return infoCulture.TitleTables.RenderValue( strValue, "names", style, infoCulture, this );
        }


        protected override object[]                                     GetRenderValuesForReference( MorphReference reference )
        {
            // this should never be called because RenderStandardReferenceCore( MorphReference, ... ) is overridden
            throw new InvalidOperationException();
        }

        protected override IFormatProvider                              GetFormatProvider( StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
        {
            // isn't currently used for morph rendering -- 
            throw new InvalidOperationException();
        }


        protected override MorphReference                               BuildParsedReferenceCore( SortedList< string, object > listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore )
        {
            // this should never be called because ParseStandardReferenceCore( ... ) is overridden and handles parsing.
            throw new InvalidOperationException();
        }


        /// <summary>
        /// True only when SetPartsOfSpeechAndFieldKinds received at least one secondary part of
        /// speech; gates the '+' split and secondary parsing.
        /// </summary>
        internal bool                                                   CanHaveSecondary { get { return m_listSecondaryPartsOfSpeech.Count > 0; } }


        //
        // data loading/saving
        //
        //  given some strings, finds the morph (note that we can't handle strings with multiple morphs here)
        //      returns null if the string is empty
        //      or error info
        internal KeyValuePair< MorphPartOfSpeech, List< MorphFieldValue > >? DoLoadReferenceFromCodes( string strCodes, ref string strError )
        {
            // Null or empty input returns null without setting strError.
            if ( string.IsNullOrEmpty( strCodes ) )
                return null;

            var strBase = strCodes;
            string strSecondary = null;
            // Without secondary parts of speech no '+' is split off, and it is parsed as part of
            // the primary codes.
            if ( CanHaveSecondary )
                SeparateBaseAndSecondaryData( ref strBase, ref strSecondary );

            // after separation has occurred there is a possibility that there is no primary data.
            // this is true if we are a preview and the user hasn't typed any data yet.
            if ( strBase.Length == 0 ) return null;

            // Every caller shown passes strError as null, so a non-null value after FixCodes can
            // only come from that hook.
            Verify.IsNull( strError );
            FixCodes( ref strBase, ref strSecondary, ref strError );
            if ( strError != null ) return null;

            // Primary codes may only resolve to a primary part of speech.
            var result = GetReferenceDataFromCodes( strBase, true, ref strError );
            if ( result == null ) return null;

            var primaryPartOfSpeech = result.Value.Key;
            var listFieldValues = result.Value.Value;

            // Secondary values are appended after the primary ones, so they must be reordered into
            // the part of speech's field-kind order; this runs only when at least one value was
            // added. AddSecondaryFieldValues also returns 0 on its errors, so failure is detected
            // only through strError below.
            if ( CanHaveSecondary && AddSecondaryFieldValues( primaryPartOfSpeech, strSecondary, listFieldValues, ref strError ) != 0 )
            {
                // If we had secondaries then we need to normalize our list so it will be complete.
                NormalizeFieldValues( primaryPartOfSpeech, listFieldValues, ref strError );
            }

            // Any error from the secondary or normalize steps discards the otherwise parsed
            // result.
            return string.IsNullOrEmpty( strError ) ? result : null;
        }

        /// <summary>
        /// Parses one part of speech code followed by at most one code per field kind, in order.
        /// Returns null for empty input, an unknown code, a bracket at the end of the text or
        /// leftover text, setting strError in most of these cases. Codes may run out early, leaving
        /// fewer values than field kinds for CreateReference or NormalizeFieldValues to fill. For a
        /// part of speech matching code "N" with three field kinds, "N?*" gives WildcardAny for
        /// '?', WildcardAny for '*', and a filled WildcardAny for the third kind.
        /// </summary>
        internal KeyValuePair< MorphPartOfSpeech, List< MorphFieldValue > >? GetReferenceDataFromCodes( string strCodes, bool bPrimarySpeechPartOnly, ref string strError )
        {
            var nCodeIndex = 0;
            var nLastCodeIndex = strCodes.Length;
            if ( nLastCodeIndex == 0 )
                return null;

            //
            // find part of speech
            //
            var partOfSpeech = m_listAllPartsOfSpeech.FirstOrDefault( x => x.CompareSimilarCodes( strCodes, nCodeIndex ));
            // The first part of speech whose code matches at the start wins. With
            // bPrimarySpeechPartOnly a secondary match is rejected rather than searched past.
            if ( partOfSpeech == null || ( bPrimarySpeechPartOnly && partOfSpeech.IsSecondary ))
            {
                // The message quotes only the first character, whatever the code's length.
                strError = StringUtility.FormatInvariant( "Unknown part of speech code '{0}' (in \"{1}\")", strCodes[ 0 ], strCodes );
                return null;
            }

            // Advance past the matched part of speech's code.
            nCodeIndex += partOfSpeech.Code.Length;

            //
            // find field values, a big complicated boolean fest
            //
            var fBeginnningOfFields = false;
            // After '*', fBeginnningOfFields fills the remaining kinds with WildcardAny without
            // consuming codes, but only while IsSecondary stays the same as on the kind where '*'
            // appeared; when it changes, reading codes resumes.
            var fFieldResetIfSecondary = false;
            var listFieldValues = new List< MorphFieldValue >();

            foreach ( var fieldKind in partOfSpeech.FieldKinds )
            {
                if ( fBeginnningOfFields && fFieldResetIfSecondary != fieldKind.IsSecondary )
                    fBeginnningOfFields = false;


                if ( fBeginnningOfFields == true )
                {
                    // if we've gotten a wildcard, all proceeding values should be wildcards
                    // (no codes are read for them, so nCodeIndex stays where it is)
                    listFieldValues.Add( fieldKind.WildcardAny );
                    continue;
                }

                // Running out of codes ends the loop without error; the remaining field kinds get
                // no value here.
                if ( nCodeIndex >= nLastCodeIndex )
                    break;


                var chCode = strCodes[ nCodeIndex ];
                switch ( chCode )
                {
                    // 1 letter 
                    case '?':
                        listFieldValues.Add( fieldKind.WildcardAny );
                        ++nCodeIndex;
                        break;
                    case '-':
                        listFieldValues.Add( fieldKind.GeneralNone );
                        ++nCodeIndex;
                        break;
                    case '*':
                        // wildcards for the rest!
                        listFieldValues.Add( fieldKind.WildcardAny );
                        ++nCodeIndex;
                        fBeginnningOfFields = true;
                        fFieldResetIfSecondary = fieldKind.IsSecondary;
                        break;

                    // the last wildcard: full-blown wildcard:
                    //      [eiou?] -- includes any value of [eiou]
                    //      [^eiou?] -- excludes any value of [eiou]
                    //      ulformat esc: [\[\]] to escape [ and ]
                    // end wildcard   []
                    case '[':
                        // An optional '^' after '[' selects excludes instead of includes, and
                        // GetWildcardValues reads the set and moves nCodeIndex past it by ref.
                        // Reaching the end right after '[' or '^' returns null without a message,
                        // and an ArgumentException from the wildcard helpers becomes strError.
                        try
                        {
                            // move past '['
                            ++nCodeIndex;

                            if ( nCodeIndex >= nLastCodeIndex )
                                return null;

                            if ( strCodes[ nCodeIndex ] == '^' )
                            {
                                ++nCodeIndex;

                                if ( nCodeIndex >= nLastCodeIndex )
                                    return null;

                                listFieldValues.Add( fieldKind.CreateWildcardExcludes( MorphFieldValue.GetWildcardValues( fieldKind, strCodes, ref nCodeIndex ) ) );
                            }
                            else
                                listFieldValues.Add( fieldKind.CreateWildcardIncludes( MorphFieldValue.GetWildcardValues( fieldKind, strCodes, ref nCodeIndex ) ) );
                        }
                        catch ( ArgumentException ex )
                        {
                            strError = ex.Message;
                            return null;
                        }
                        break;

                    default:
                        // normal field
                        var morphValue = fieldKind.Values.FirstOrDefault( x => x.CompareSimilarCodes( strCodes, nCodeIndex ));
                        // A value with a null Code marks that none of this kind's values matched
                        // at this index.
                        if ( morphValue.Code == null )
                        {
                            // The quoted snippet is as long as the kind's first value code,
                            // clipped to the remaining text; a code length of 2 with one character
                            // left quotes just that character.
                            var nLength = Math.Min( fieldKind.Values.First().Code.Length, strCodes.Length - nCodeIndex );
                            strError = StringUtility.FormatInvariant( "Field '{1}': Unknown code '{0}' (at index {2} in \"{3}\")", strCodes.Substring( nCodeIndex, nLength ), fieldKind.Name, nCodeIndex, strCodes );
                            return null;
                        }

                        nCodeIndex += morphValue.Code.Length;
                        listFieldValues.Add( morphValue );
                        break;
                }
            }

            // Codes left over after every field kind has been read are an error, so extra
            // characters never pass unreported.
            if ( nCodeIndex < nLastCodeIndex )
            {
                strError = StringUtility.FormatInvariant( "Unused codes: '{0}' in {1}", strCodes.Substring( nCodeIndex ), strCodes );
                return null;
            }


            return new KeyValuePair< MorphPartOfSpeech, List< MorphFieldValue > >( partOfSpeech, listFieldValues );
        }

        /// <summary>
        /// Appends the values described by the secondary text to listValues and returns how many
        /// were added. A lone "*" adds WildcardAny for each secondary field kind of the primary
        /// part of speech. Otherwise the text is split into sets, each secondary part of speech
        /// code is followed by one set per field kind, and each chunk is rejoined and parsed. On
        /// error it returns 0 with strError set, though values from earlier chunks may already have
        /// been appended.
        /// </summary>
        internal int                                                    AddSecondaryFieldValues( MorphPartOfSpeech partOfSpeech, string strSecondary, List< MorphFieldValue > listValues, ref string strError )
        {
            var nStartValues = listValues.Count;

            if ( !strSecondary.IsNullOrEmpty() )
            {
                if ( ( strSecondary.Length == 1 ) && ( strSecondary[ 0 ] == '*' ) )
                {
                    foreach ( var fieldKind in partOfSpeech.FieldKinds.Where( f => f.IsSecondary ) )
                        listValues.Add( fieldKind.WildcardAny );
                }
                else
                {
                    var aSets = SplitIntoSets( strSecondary );
                    if ( aSets == null )
                    {
                        strError = "Invalid Secondary format.";
                        return 0;
                    }

                    var nCount = aSets.Length;
                    for ( var i = 0; i < nCount; i++ )
                    {
                        // grab the next secondary speech part
                        var partOfSpeechSub = FindPartOfSpeechByCode( aSets[ i ] );
                        // The set must exactly equal the code of a secondary part of speech.
                        if ( partOfSpeechSub == null || !partOfSpeechSub.IsSecondary )
                        {
                            strError = StringUtility.FormatInvariant( "Unknown Secondary Speech part '{0}'", aSets[ i ] );
                            return 0;
                        }

                        // the SubCodes we're about to processes consist of the primary code and the field values
                        // fortunately, we know all the info about it having just looked it up => number of field
                        // kinds
                        var nSubCount = partOfSpeechSub.FieldKinds.Count + 1;

                        // if we ahve enough code sets to fulfill the above then process it
                        if ( i + nSubCount <= nCount )
                        {
                            // JoinSets puts brackets back around multi-character sets, so the
                            // parser sees them as bracketed sets again.
                            var strSubCodes = JoinSets( aSets, i, nSubCount );

                            var data = GetReferenceDataFromCodes( strSubCodes, false, ref strError );
                            if ( data == null ) return 0;

                            listValues.AddRange( data.Value.Value );

                            // skip over the next few codes (as we just consumed them)
                            i += nSubCount - 1;
                        }
                        else
                        {
                            // we don't have enough codes left to fulfill the edict.  Pass the whole rest of the list to
                            // GetReferenceDataFromCodes.
                            // Now consume the rest of the codes we have left over.
                            var data = GetReferenceDataFromCodes( JoinSets( aSets, i, nCount - i ), false, ref strError );
                            if ( data == null ) return 0;

                            // A short chunk yields fewer values than field kinds;
                            // NormalizeFieldValues later fills the gaps with InsertedNone.
                            listValues.AddRange( data.Value.Value );

                            // since we read the rest of the codes in a few lines we need to break out now
                            break;
                        }
                    }
                }
            }

            // Measured as growth of the list, which tells DoLoadReferenceFromCodes whether to
            // normalize.
            return ( listValues.Count - nStartValues );
        }


        /// <summary>
        /// Prefixes the codes with this data type's name and a dot.
        /// </summary>
        internal string                                                 SaveReferenceToString( MorphReference reference )
        {
            return Name + "." + SaveReferenceToStringData( reference );
        }

        /// <summary>
        /// Splits at the first '+', so "abc+de" leaves strData "abc" and strSecondary "de". Without
        /// '+' both stay unchanged and strSecondary keeps its incoming value, null from
        /// DoLoadReferenceFromCodes.
        /// </summary>
        protected virtual void                                          SeparateBaseAndSecondaryData( ref string strData, ref string strSecondary )
        {
            var nPosSecondary = strData.IndexOf( '+' );
            if ( nPosSecondary == -1 )
                return;

            strSecondary = strData.Substring( nPosSecondary + 1 );
            strData = strData.Substring( 0, nPosSecondary );
        }

        /// <summary>
        /// Reorders list into the order of the part of speech's FieldKinds, taking the first value
        /// of each kind and inserting InsertedNone for kinds with none; kinds [A,B,C] with values
        /// [C1,A1] become [A1, B's InsertedNone, C1]. Values whose kind is not in FieldKinds, or
        /// second values of a kind, are left over and cause an error, and on that path list holds
        /// only those leftovers.
        /// </summary>
        internal static void NormalizeFieldValues( MorphPartOfSpeech morphPartOfSpeech, List<MorphFieldValue> list, ref string strError )
        {
            var normalizedList = new List<MorphFieldValue>();
            foreach ( var kind in morphPartOfSpeech.FieldKinds )
            {
                var index = list.FindIndex( val => val.FieldKind == kind );
                if ( index == -1 )
                {
                    // the list doesn't include an entry for this field kind.  Stick a 'none' for it.
                    normalizedList.Add( kind.InsertedNone );
                    continue;
                }

                // The list does include an entry for this field kind.  Take that one and remove it from
                // the original list.
                normalizedList.Add( list[ index ] );
                list.RemoveAt( index );
            }

            //
            // If we're in a bad state we'll just fire the list at them.  This useful in cases when a secondary,
            // that is not yet complete, is entered into the input box.
            //
            if ( list.Count > 0 )
            {
                strError = StringUtility.FormatInvariant( "Can't normalize. Too many field values. (remainder: {0})", list.Count );
                return;
            }

            list.AddRange( normalizedList );
        }


        /// <summary>
        /// Each bracketed run becomes one set without its brackets and every other character
        /// becomes its own set, so "X[ab]c" gives ["X","ab","c"]. An unclosed '[' returns null.
        /// </summary>
        private static string[] SplitIntoSets( string strCodes )
        {
            var list = new List< string >();

            // separate codes with '[' and ']' into one element each in the array
            // all others get split into letter elements
            var nLen = strCodes.Length;
            for ( var i = 0; i < nLen; i++ )
            {
                if ( strCodes[ i ] == '[' )
                {
                    var nEnd = strCodes.IndexOf( ']', i );
                    if ( nEnd == -1 )
                        return null;

                    list.Add( strCodes.Substring( i + 1, nEnd - i - 1 ) );
                    i = nEnd;
                }
                else
                    list.Add( strCodes.Substring( i, 1 ) );
            }

            return list.ToArray();
        }
        /// <summary>
        /// Rebuilds text from nCount sets starting at nIndex, bracketing only sets longer than one
        /// character, so ["X","ab","c"] gives "X[ab]c".
        /// </summary>
        private static string JoinSets( string[] aSets, int nIndex, int nCount )
        {
            var result = string.Empty;

            var nEnd = nIndex + nCount;
            for ( var i = nIndex; i < nEnd; i++ )
            {
                var fWrap = ( aSets[ i ].Length > 1 );
                if ( fWrap )
                    result += "[";

                result += aSets[ i ];

                if ( fWrap )
                    result += "]";
            }

            return result;
        }

    }







    /// <summary>
    /// Culture-specific format info created by MorphDataType.CreateFormatInfoCore, exposing morph
    /// name rendering through IMorphFieldFormatInfo.
    /// </summary>
    public class MorphDataTypeFormatInfo : StandardDataTypeFormatInfo< MorphReference >, IMorphFieldFormatInfo
    {
        public                                                                      MorphDataTypeFormatInfo( MorphDataType dt, Culture culture, StandardDataTypeCultureInfo infoCulture ) : base( dt, culture, infoCulture )
        {
        }

        /// <summary>
        /// The cast holds because the constructor accepts only a MorphDataType.
        /// </summary>
        public new MorphDataType                                                    DataType { get { return ( MorphDataType )base.DataType; } }

        /// <summary>
        /// Renders any 'names' table key in Display style through the wrapped data type.
        /// </summary>
        public string                                                               RenderMorphField( string strMorphFieldName )
        {
            return DataType.RenderMorphValue( strMorphFieldName, CultureInfo, DataTypeRenderStyle.Display );
        }
    }

}
