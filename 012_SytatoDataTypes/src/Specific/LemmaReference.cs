/*
 * Represents a lemma as four strings (analysis, language code, text and homograph) that can be
 * compared, sorted, hashed, turned into byte sort keys and written back to text. References are
 * built from two text forms: FromData reads dot-separated data and throws on bad input, while
 * Parse reads slash-separated input and returns null instead. The text may also hold a query: a
 * regex written as /pattern/options, or a wildcard using *, ? and [...] or untransliterated ASCII
 * characters. Intersects turns such a query into an anchored .NET regex, rewriting transliteration
 * characters through per-language tables for Greek and Hebrew. It normalizes that pattern to NFC
 * and matches it against the other reference's plain text.
 */
using System ;
using System.Runtime.Serialization ;
using System.Security.Permissions ;
using System.Collections ;
using System.Collections.Generic ;
using Sytato.Utility ;
using System.Text ;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// An immutable lemma reference: all five fields are set once in the constructor and only read
    /// afterwards, so equality, hash code and sort position never change after creation.
    /// </summary>
    [ObjectiveCVisibleAttribute]
    public class LemmaReference : DataTypeReference, IEquatable<LemmaReference>, IComparable<LemmaReference>
    {
        readonly LemmaDataType m_dt ;
        readonly string m_strAnalysis ;
        readonly LanguageName m_language ;
        /// <summary>
        /// Holds either plain lemma text or a query. A leading '/' marks a regex, and wildcard
        /// characters or transliteration characters mark a standard wildcard (see HasWildcard).
        /// </summary>
        readonly string m_strText ;
        /// <summary>
        /// Empty when there is no homograph. Both FromData and Parse default it to string.Empty,
        /// and ToData omits the trailing ".homograph" part in that case.
        /// </summary>
        readonly string m_strHomograph ;

        /// <summary>
        /// Maps each language to a function that turns one transliteration character, or its
        /// escaped form, into the replacement text used in patterns. Languages missing here get
        /// null from GetValueOrDefault, and their patterns are left unchanged.
        /// </summary>
        static readonly SortedList<LemmaLanguage, Func<string, string>> s_dictUntransliterateCharacter = new SortedList<LemmaLanguage, Func<string, string>>
        {
            { LemmaLanguage.Greek, UntransliterateGreekCharacter },
            { LemmaLanguage.Hebrew, UntransliterateHebrewCharacter },
        } ;
        /// <summary>
        /// Lists, per language, the characters that count as untransliterated. Any of them in the
        /// text makes HasWildcard true, and in plain pattern runs each match is passed to the
        /// matching function above.
        /// </summary>
        static readonly SortedList<LemmaLanguage, Regex> s_dictUntransliteratedCharacterRegex = new SortedList<LemmaLanguage, Regex>
        {
            { LemmaLanguage.Greek, new Regex( @"[a-zA-Z\\/=~\[\]]", RegexOptions.CultureInvariant ) },
            { LemmaLanguage.Hebrew, new Regex( @"[a-zA-Z,\.<>\-\[\]'`""]", RegexOptions.CultureInvariant ) },
        } ;

        internal LemmaReference( LemmaDataType dt, string strAnalysis, LanguageName language, string strText,
                        string strHomograph )
        {
            m_dt = dt ;
            m_strAnalysis = strAnalysis ;
            m_language = language ;
            m_strText = strText ;
            m_strHomograph = strHomograph ;
        }

        public LemmaDataType DataType
        {
            get { return m_dt ; }
        }

        public string Analysis
        {
            get { return m_strAnalysis ; }
        }

        public LanguageName Language
        {
            get { return m_language ; }
        }

        public string Text
        {
            get { return m_strText ; }
        }

        public string Homograph
        {
            get { return m_strHomograph ; }
        }

        //
        // IEquatable<LemmaReference>
        //

        public bool Equals( LemmaReference other )
        {
            // References of different data types are never equal. A null or non-lemma argument,
            // which the Equals overloads below turn into null through 'as', gives false.
            if ( ( other == null ) || ( DataType != other.DataType ) )
                return false ;

            // Uses ordinal string equality on the same four fields that GetHashCode hashes, so
            // equal references always hash alike.
            return m_strAnalysis == other.m_strAnalysis
                && m_language == other.m_language
                && m_strText == other.m_strText
                && m_strHomograph == other.m_strHomograph ;
        }

        //
        // DataTypeReference
        //

        public override bool Equals( DataTypeReference other )
        {
            return Equals( other as LemmaReference ) ;
        }

        public override bool Equals( object obj )
        {
            return Equals( obj as LemmaReference ) ;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                m_strAnalysis.GetHashCode(),
                m_language.GetHashCode(),
                m_strText.GetHashCode(),
                m_strHomograph.GetHashCode()
                ) ;
        }

        //
        // IComparable<LemmaReference>
        //

        public int CompareTo( LemmaReference other )
        {
            // A null reference sorts before every lemma, so any reference compares greater than
            // null.
            if ( other == null )
                return 1 ;
            // Lemmas from different data types have no common order, so comparing them throws
            // rather than returning a value.
            if ( DataType != other.DataType )
                throw new WrongDataTypeException( null, "other" ) ;

            // Sort by:
            // Analysis, Language, Text, Homograph
            return s_comparison( this, other ) ;
        }

        /// <summary>
        /// Each step of the chain runs only while all earlier steps return 0. So analysis "A" sorts
        /// before analysis "B" whatever the texts are, and text decides only when analysis and
        /// language tie.
        /// </summary>
        static readonly Func<LemmaReference, LemmaReference, int> s_comparison =
            ComparisonUtility.CreateChainedComparison<LemmaReference>(
                ( left, right ) =>  string.CompareOrdinal( left.m_strAnalysis, right.m_strAnalysis ),
                ( left, right ) => left.m_language.CompareTo( right.m_language ),
                ( left, right ) => StringUtility.CompareByCodePoint( left.m_strText, right.m_strText ),
                ( left, right ) =>  string.CompareOrdinal( left.m_strHomograph, right.m_strHomograph )
                ) ;

        //
        // DataTypeReference
        //

        public override int CompareTo( DataTypeReference other )
        {
            // CastReference converts the argument to a LemmaReference, with "other" given as the
            // parameter name for its errors.
            return CompareTo( DataType.CastReference( other, "other" ) ) ;
        }

        public override int CompareTo( object obj )
        {
            return CompareTo( obj as DataTypeReference ) ;
        }

        /// <summary>
        /// A lemma is a single point rather than a range, so the range comparison is just the point
        /// comparison. An argument that is not a LemmaReference arrives as null and yields 1.
        /// </summary>
        public sealed override RangeCompare CompareToRange( DataTypeReference other )
        {
            return new RangeCompare( CompareTo( other as LemmaReference ) ) ;
        }

        public override bool Intersects( DataTypeReference other )
        {
            if ( other == null )
                return false ;
            if ( DataType != other.DataType )
                throw new WrongDataTypeException( null, "other" ) ;

            LemmaReference lemmaOther = (LemmaReference)other ;

            // Analysis and language must match exactly even for queries; only the text takes part
            // in pattern matching.
            if ( Analysis != lemmaOther.Analysis )
                return false ;
            if ( Language != lemmaOther.Language )
                return false ;

            // Two queries never intersect each other. A query intersects a plain reference when
            // its pattern matches that reference's whole text, regardless of homograph, so "lo*"
            // intersects text "logos" with homograph "2".
            if ( HasWildcard )
            {
                if ( lemmaOther.HasWildcard )
                    return false ;
                
                return WildcardIntersect( lemmaOther ) ;
            }
            else if ( other.HasWildcard )
            {
                return lemmaOther.WildcardIntersect( this ) ;
            }

            // Two plain references intersect only when both text and homograph are equal.
            return Text == lemmaOther.Text
                && Homograph == lemmaOther.Homograph ;
        }

        public override GetBytesResult GetSortKey( byte[] aby, int nOffset )
        {
            // The fields appear in the same order the chained comparison uses, analysis, language
            // code, text and homograph, each as UTF-8 bytes, with DataTypeAlgorithms.ZeroByte in
            // both separator positions.
            return GetBytesUtility.JoinBytes(
                aby,
                nOffset,
                null,
                DataTypeAlgorithms.ZeroByte,
                DataTypeAlgorithms.ZeroByte,
                GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strAnalysis ) ),
                GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_language.Language ) ),
                GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strText ) ),
                GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strHomograph ) )
                ) ;
        }

        public override GetBytesResult GetStartSortKey( byte[] aby, int nOffset )
        {
            // A non-range reference starts at itself, so its start key is the ordinary sort key.
            return GetSortKey( aby, nOffset ) ;
        }

        public override GetBytesResult SaveToBytes( byte[] aby, int nOffset )
        {
            // Stores each field as a length-prefixed string in the order analysis, language, text,
            // homograph, with null in the three arguments where the sort key passes separators.
            return GetBytesUtility.JoinBytes(
                aby,
                nOffset,
                null,
                null,
                null,
                ( a, n ) => GetBytesUtility.GetLengthPrefixedBytesForString( m_strAnalysis, a, n ),
                ( a, n ) => GetBytesUtility.GetLengthPrefixedBytesForString( m_language.Language, a, n ),
                ( a, n ) => GetBytesUtility.GetLengthPrefixedBytesForString( m_strText, a, n ),
                ( a, n ) => GetBytesUtility.GetLengthPrefixedBytesForString( m_strHomograph, a, n )
                ) ;
        }

        public override bool IsRange
        {
            get { return false ; }
        }

        public override bool HasWildcard
        {
            get
            {
                // Empty text is a plain value, and this check also keeps IsRegex from indexing an
                // empty string.
                if ( m_strText.Length == 0 )
                    return false ;

                if ( IsRegex() )
                    return true ;

                // Greek or Hebrew text still written in ASCII transliteration, such as "lo/gos",
                // counts as a query here, while text already in the target script does not.
                if ( IsStandardWildcard() )
                    return true ;

                return false ;
            }
        }

        public override void SplitRange( out DataTypeReference refStart, out DataTypeReference refEnd )
        {
            // A single point: start and end are the same reference.
            refStart = this ;
            refEnd = this ;
        }

        public override int ComparePastEndTo( DataTypeReference other )
        {
            return ComparePastEndTo( other as LemmaReference ) ;
        }

        public int ComparePastEndTo( LemmaReference other )
        {
            // The past-end of a point lies just after it, so a differing reference keeps its
            // ordinary order. An equal reference falls before this past-end, giving 1.
            int n = CompareTo( other ) ;
            if ( n != 0 )
                return n ;

            return 1 ;
        }

        public override int ComparePastEndToPastEnd( DataTypeReference other )
        {
            return ComparePastEndToPastEnd( other as LemmaReference ) ;
        }

        public int ComparePastEndToPastEnd( LemmaReference other )
        {
            // The past-end positions of two points keep the points' own order.
            return CompareTo( other ) ;
        }

        public override GetBytesResult GetPastEndSortKey( byte[] aby, int nOffset )
        {
            // Same layout as GetSortKey except that DataTypeAlgorithms.OneByte replaces ZeroByte
            // in the second separator argument, which is the only difference between a reference's
            // start and past-end keys.
            return GetBytesUtility.JoinBytes(
                aby,
                nOffset,
                null,
                DataTypeAlgorithms.ZeroByte,
                DataTypeAlgorithms.OneByte,
                GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strAnalysis ) ),
                GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_language.Language ) ),
                GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strText ) ),
                GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strHomograph ) )
                ) ;
        }

        public override string SaveToString()
        {
            return DataType.SaveReferenceToString( this ) ;
        }

        [SecurityPermission( SecurityAction.LinkDemand, SerializationFormatter = true)]
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            if ( info == null )
                throw new ArgumentNullException( "info" ) ;

            info.AddValue( "dt", m_dt.Name ) ;

            throw new InvalidOperationException();
        }

        [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true)]
        LemmaReference( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
            m_dt = (LemmaDataType)DataTypeManager.Instance.DataTypes[ info.GetString( "dt" ) ] ;
            throw new InvalidOperationException();
        }

        public static bool operator==( LemmaReference left, LemmaReference right )
        {
            return ObjectImpl.OperatorEquality( left, right ) ;
        }

        public static bool operator!=( LemmaReference left, LemmaReference right )
        {
            return ObjectImpl.OperatorInequality( left, right ) ;
        }

        public static bool operator<( LemmaReference left, LemmaReference right )
        {
            return ComparableImpl.OperatorLessThan( left, right ) ;
        }

        public static bool operator>( LemmaReference left, LemmaReference right )
        {
            return ComparableImpl.OperatorGreaterThan( left, right ) ;
        }

        public static bool operator<=( LemmaReference left, LemmaReference right )
        {
            return ComparableImpl.OperatorLessThanOrEqual( left, right ) ;
        }

        public static bool operator>=( LemmaReference left, LemmaReference right )
        {
            return ComparableImpl.OperatorGreaterThanOrEqual( left, right ) ;
        }

        protected sealed override DataType DataTypeCore
        {
            // Exposes the typed DataType to the base class.
            get { return DataType ; }
        }

        //
        // Library
        //

        internal static LemmaReference FromData( LemmaDataType dt, string strData )
        {
            // The data form is analysis.language.text[.homograph]. The split limit of 3 keeps
            // every later dot inside the third part, so "A.el.logos.2" splits into "A", "el" and
            // "logos.2".
            string[] astr = strData.Split( new char[] { '.' }, 3 ) ;
            if ( astr.Length != 3 )
                throw new FormatException( 
                    StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) ) ;

            string strAnalysis = astr[ 0 ] ;
            string strLanguage = astr[ 1 ] ;
            string strText = astr[ 2 ] ;
            string strHomograph = string.Empty ;
            // Regex text starts with '/', and its dots are not treated as a homograph separator.
            bool fRegex = strText.Length != 0 && strText[0] == '/' ;
            if ( ! fRegex )
            {
                // The first dot splits off the homograph, so "logos.2" gives text "logos" and
                // homograph "2". Any later dots stay in the homograph.
                int i = strText.IndexOf( '.' ) ;
                if ( i != -1 )
                {
                    // A trailing dot such as "logos." would give an empty homograph and is
                    // rejected.
                    if ( i == strText.Length - 1 )
                        throw new FormatException( 
                            StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) ) ;

                    strHomograph = strText.Substring( i + 1 ) ;
                    strText = strText.Substring( 0, i ) ;
                }
            }

            // After the homograph split, a dot can remain only in regex text. So data-form regexes
            // must write '.' as '·', the form ToData produces.
            if ( strText.IndexOf( '.' ) != -1 )
                throw new FormatException( 
                    StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) ) ;

            // Undoes ToData's escaping: '·' goes back to '.' and '_' back to a space.
            strText = strText.Replace( '·', '.' ) ;
            strText = strText.Replace( '_', ' ' ) ;

            // TryCreateReference returns null when the parts are not acceptable, which this method
            // turns into the same FormatException.
            LemmaReference lemma = dt.TryCreateReference( strAnalysis, strLanguage, strText, strHomograph ) ;
            if ( lemma == null )
                throw new FormatException( 
                    StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) ) ;
            return lemma ;
        }

        internal static LemmaReference Parse( LemmaDataType dt, string strData )
        {
            // This form uses '/' between fields and ':' before the homograph, and returns null
            // rather than throwing. For example, "A/el/logos:2" parses fully, and the split limit
            // keeps a regex intact, so "A/el//ab/i" splits into "A", "el" and "/ab/i".
            string[] astr = strData.Split( new char[] { '/' }, 3 ) ;
            if ( astr.Length != 3 )
                return null ;

            string strAnalysis = astr[ 0 ] ;
            string strLanguage = astr[ 1 ] ;
            string strText = astr[ 2 ] ;
            string strHomograph = string.Empty ;
            bool fRegex = strText.Length != 0 && strText[0] == '/' ;
            if ( ! fRegex )
            {
                // Unlike FromData, no '·' or '_' substitution is done, and only the first ':'
                // separates the homograph.
                int i = strText.IndexOf( ':' ) ;
                if ( i != -1 )
                {
                    // A trailing colon would leave an empty homograph, so the input is refused.
                    if ( i == strText.Length - 1 )
                        return null ;

                    strHomograph = strText.Substring( i + 1 ) ;
                    strText = strText.Substring( 0, i ) ;
                }
            }

            return dt.TryCreateReference( strAnalysis, strLanguage, strText, strHomograph ) ;
        }

        internal string ToData()
        {
            // This is the inverse of FromData. Analysis "A", language "el", text "a b.c" and
            // homograph "2" give "A.el.a_b·c.2", and with no homograph the final ".2" is omitted.
            bool hasHomograph = m_strHomograph.Length != 0 ;
            return m_strAnalysis + "." + m_language.Language + "." +
                m_strText.Replace( '.', '·' ).Replace( ' ', '_' ) +
                ( hasHomograph ? "." : string.Empty ) +
                ( hasHomograph ? m_strHomograph : string.Empty ) ;
        }

        bool WildcardIntersect( LemmaReference lemmaOther )
        {
            if ( IsRegex() )
            {
                // For "/ab/i" the last '/' is at index 3, giving pattern "ab" and options "i". For
                // "/ab" the only '/' is at index 0, so the whole rest is the pattern with no
                // options.
                int nEndOfRegex = m_strText.LastIndexOf( '/' ) ;
                string strPattern ;
                string strOptions ;
                if ( nEndOfRegex != 0 )
                {
                    strPattern = m_strText.Substring( 1, nEndOfRegex - 1 ) ;
                    strOptions = m_strText.Substring( nEndOfRegex + 1 ) ;
                }
                else
                {
                    strPattern = m_strText.Substring( 1 ) ;
                    strOptions = string.Empty ;
                }

                return WildcardIntersectPattern( lemmaOther, strPattern, strOptions ) ;
            }
            else if ( IsStandardWildcard() )
            {
                // Hebrew uses a stricter bracket rule (see s_regexWildcardHebrew); every other
                // language uses s_regexWildcard.
                Regex regexWildcard = GetLemmaLanguage() == LemmaLanguage.Hebrew
                    ? s_regexWildcardHebrew
                    : s_regexWildcard ;

                // Converts wildcard syntax to regex syntax before the shared preprocessing. For
                // example, "lo?os" becomes "lo", then a pattern for one base character with its
                // marks, then "os".
                string strPattern = regexWildcard.Replace( m_strText, WildcardReplacement ) ;

                return WildcardIntersectPattern( lemmaOther, strPattern, string.Empty ) ;
            }
            else
                throw new InvalidOperationException() ;
        }

        static string WildcardReplacement( Match match )
        {
            // Each match is one character or a bracketed group (see s_regexWildcard), and its
            // first character chooses the rewrite.
            string strMatch = match.ToString() ;
            char ch = strMatch[ 0 ] ;
            switch ( ch )
            {
                case '*':
                    // '*' matches zero or more base characters, each with the nonspacing marks
                    // that follow it. The lookahead stops a match from ending between a character
                    // and its marks.
                    return @"(?:\P{Mn}\p{Mn}*(?!\p{Mn}))*" ;
                case '?':
                    // '?' matches exactly one base character together with all its marks, so a
                    // marked letter counts as one character.
                    return @"\P{Mn}\p{Mn}*(?!\p{Mn})" ;
                case '[':
                    // A '[' matched alone, without a closing bracket, is escaped as a literal.
                    if ( strMatch.Length <= 2 )
                        return @"\[" ;

                    // A group like "[abc]" keeps its contents as a regex character class.
                    return "[" + strMatch.Substring( 1, strMatch.Length - 2 ) + "]" ;
                default:
                    // Any other regex metacharacter is escaped so it stays literal, so '.' becomes
                    // "\." and '+' becomes "\+". In Hebrew the escape "\." is then rewritten by
                    // the Hebrew table during preprocessing.
                    return @"\" + ch ;
            }
        }

        bool IsRegex()
        {
            // Requires non-empty text; HasWildcard checks the length before calling this.
            return m_strText[ 0 ] == '/' ;
        }

        bool IsStandardWildcard()
        {
            // Literal wildcard characters make the text a query in every language.
            if ( m_strText.IndexOf( '*' ) != -1 || m_strText.IndexOf( '?' ) != -1 || m_strText.IndexOf( '[' ) != -1 )
                return true ;

            // For Greek and Hebrew, any character from the language's transliteration set also
            // makes the text a query. Other languages have no set, so their text stays plain.
            var regex = s_dictUntransliteratedCharacterRegex.GetValueOrDefault( GetLemmaLanguage() ) ;
            return regex != null && regex.IsMatch( m_strText ) ;
        }

        bool WildcardIntersectPattern( LemmaReference lemmaOther, string strPattern, string strOptions )
        {
            strPattern = PreprocessPattern( strPattern, strOptions ) ;
            // Anchors the whole pattern, and the non-capturing group keeps alternations inside. So
            // "a|b" must match all of the other text rather than just its start or end.
            strPattern = "^(?:" + strPattern + ")$" ;

            try
            {
                return Regex.IsMatch( lemmaOther.Text, strPattern, RegexOptions.CultureInvariant ) ;
            }
            catch ( ArgumentException )
            {
                // An invalid pattern, whether from a user's regex or after rewriting, yields no
                // intersection instead of an exception.
                return false ;
            }
        }

        string PreprocessPattern( string strPattern, string strOptions )
        {
            LemmaLanguage lemmaLanguage = GetLemmaLanguage() ;

            // Tokenizes with s_regexRegex so that escapes, character groups, quantifiers and group
            // openers are handled as whole units, and only literal runs are rewritten character by
            // character.
            strPattern = s_regexRegex.Replace( strPattern, ( m ) =>
                PreprocessPatternSegment( m, lemmaLanguage, strOptions ) ) ;

            // We must ensure the pattern is always in NFC
            if ( ! strPattern.IsNormalized( NormalizationForm.FormC ) )
                strPattern = strPattern.Normalize( NormalizationForm.FormC ) ;

            return strPattern ;
        }

        /// <summary>
        /// Other is the default and has no tables, so its patterns are used as written.
        /// </summary>
        enum LemmaLanguage
        {
            Other = 0,
            Greek = 1,
            Hebrew = 2,
        }

        LemmaLanguage GetLemmaLanguage()
        {
            // "el" selects the Greek tables, "he" and "arc" share the Hebrew tables, and any other
            // code gets none.
            switch ( Language.Language )
            {
                case "el":
                    return LemmaLanguage.Greek ;
                case "he":
                case "arc":
                    return LemmaLanguage.Hebrew ;
            }

            return LemmaLanguage.Other ;
        }

        static string PreprocessPatternSegment( Match match, LemmaLanguage lemmaLanguage, string strOptions )
        {
            string strMatch = match.ToString() ;
            switch ( strMatch[ 0 ] )
            {
                // Grouping and quantifier tokens such as "(?:", ")" and "{2,3}" are kept verbatim.
                case '(':
                case ')':
                case ']':
                case '}':
                case '{':
                    return strMatch ;
                case '\\':
                    // Escapes like "\/" go to the language table. Unknown escapes, such as
                    // "\P{Mn}" produced by WildcardReplacement, fall to the table's default case
                    // and come back unchanged.
                    var fnUntransliterateCharacter = s_dictUntransliterateCharacter.GetValueOrDefault( lemmaLanguage ) ;
                    if ( fnUntransliterateCharacter != null )
                        return fnUntransliterateCharacter( strMatch ) ;

                    return strMatch ;
                case '[':
                    return PreprocessPatternSegmentCharacterGroup( strMatch, lemmaLanguage, strOptions ) ;
                default:
                    return PreprocessPatternSegmentText( strMatch, lemmaLanguage, strOptions ) ;
            }
        }

        static string PreprocessPatternSegmentText( string strMatch, LemmaLanguage lemmaLanguage, string strOptions )
        {
            // Within a literal run, each character in the language's set is replaced on its own,
            // and other characters, including regex operators like '*' and '|', pass through. In
            // Greek, "lo*" becomes the replacements for 'l' and 'o' followed by an unchanged '*'.
            var fnUntransliteratedRegex = s_dictUntransliteratedCharacterRegex.GetValueOrDefault( lemmaLanguage ) ;
            var fnUntransliterateCharacter = s_dictUntransliterateCharacter.GetValueOrDefault( lemmaLanguage ) ;
            if ( fnUntransliteratedRegex == null || fnUntransliterateCharacter == null )
                return strMatch ;

            return fnUntransliteratedRegex.Replace( strMatch, m =>
                fnUntransliterateCharacter( m.ToString() ) ) ;
        }

        static string PreprocessPatternSegmentCharacterGroup( string strMatch, LemmaLanguage lemmaLanguage, string strOptions )
        {
            var fnUntransliterateCharacter = s_dictUntransliterateCharacter.GetValueOrDefault( lemmaLanguage ) ;
            // A token shorter than two characters is a lone '[' that s_regexRegex matched as a
            // single character, so it is returned as is.
            if ( fnUntransliterateCharacter == null || strMatch.Length < 2 )
                return strMatch ;

            // Strips the outer brackets and rewrites each member, then puts the brackets back at
            // the end.
            string strGroup = s_regexCharacterGroup.Replace( strMatch.Substring( 1, strMatch.Length - 2 ), m =>
                {
                    string strCharacter = m.ToString() ;
                    // Escaped members inside a class stay as written, unlike escapes outside
                    // classes, which go through the table.
                    if ( strCharacter[ 0 ] == '\\' )
                        return strCharacter ;

                    // a character class is unwrapped, since it already sits inside a group
                    string strReplacement = fnUntransliterateCharacter( strCharacter ) ;
                    // Single-character replacements are used directly. In Greek, 's' gives a
                    // two-member class, so "[as]" becomes one class holding the replacement for
                    // 'a' plus both of those members.
                    if ( strReplacement[ 0 ] != '[' || strReplacement.Length <= 2 )
                        return strReplacement ;

                    return strReplacement.Substring( 1, strReplacement.Length - 2 ) ;
                } ) ;

            return "[" + strGroup + "]" ;
        }

        /// <summary>
        /// Splits a .NET regex into tokens. A token is an escape with its arguments, a whole
        /// character group (with one level of nested brackets), a {...} quantifier, a "(?" group
        /// opener with its name or options, a run of ordinary characters, or else any one
        /// character. The alternatives are tried in order, so a '[' with no closing ']' falls
        /// through to the last case.
        /// </summary>
        static readonly Regex s_regexRegex = new Regex( @"
(?:
	\\ # backslash
    (?:
	[0-9][0-9]?[0-9]? # backreference or octal
	|
	x[0-9a-fA-F]{2} # hex ASCII
	|
	c[a-zA-Z] # ASCII control character
	|
	k<[^>]+> # backreference
	|
	k'[^']+' # backreference
	|
	u[0-9a-fA-F]{4} # hex Unicode
	|
	[pP]\{[^\}]+\} # Unicode general category
	|
	. # special or escaped character
	)
|
	\[(?:\\.|(?:\[(?:\\.|.)*?\])|.)*?\] # character groups
|
	\{(?:\\.|.)*?\} # character groups
|
	\(\? # special group
	(?:
	[:=!>] # miscellaneous
	|
	<[=!] # miscellaneous
	|
	<[^>]+> # subexpression
	|
	'[^']+' # subexpression
	|
	[a-z]+(?:-[a-z]+)?:? # options
	|
	-[a-z]+:? # options
	)?
|
	[^\\\[\]\{\}\(\)]+ # runs of anything else
|
	. # single character if we must
)
", RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant ) ;

        /// <summary>
        /// Splits the inside of a character group into members, each an escape with its arguments
        /// or one character. A range like "a-z" is three members, so each end is rewritten on its
        /// own.
        /// </summary>
        static readonly Regex s_regexCharacterGroup = new Regex( @"
(?:
	\\ # backslash
    (?:
	[0-9][0-9]?[0-9]? # backreference or octal
	|
	x[0-9a-fA-F]{2} # hex ASCII
	|
	c[a-zA-Z] # ASCII control character
	|
	u[0-9a-fA-F]{4} # hex Unicode
	|
	[pP]\{[^\}]+\} # Unicode general category
	|
	. # special or escaped character
	)
|
	. # single character
)
", RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant ) ;

        /// <summary>
        /// Tokens for standard wildcards: one regex metacharacter, a non-empty bracket group, or a
        /// bare '['.
        /// </summary>
        static readonly Regex s_regexWildcard = new Regex( @"[\\\(\)\{\}\]\.\+\*\?]|\[([^\[]+?)\]|\[", RegexOptions.CultureInvariant ) ;
        /// <summary>
        /// In this Hebrew variant, a bracket group counts only when the character before its ']' is
        /// neither 'S' nor '['. So "[ab]" is a group, while in "[aS]" each bracket is matched alone
        /// and escaped as a literal.
        /// </summary>
        static readonly Regex s_regexWildcardHebrew = new Regex( @"[\\\(\)\{\}\]\.\+\*\?]|\[([^\[]*?)[^S\[]\]|\[", RegexOptions.CultureInvariant ) ;

        /// <summary>
        /// Maps a Greek transliteration character, or the escaped form of characters that are regex
        /// syntax, to replacement text. The result is a single character or a bracketed class of
        /// alternatives that should all match, such as the one shared by 's' and 'v'. Anything not
        /// listed, including most escapes, is returned unchanged.
        /// </summary>
        static string UntransliterateGreekCharacter( string str )
        {
            switch ( str )
            {
                // Diacritics
                case @"\\":
                    return "\u0300" ;
                case "/":
                case @"\/":
                    return "\u0301" ;
                case "=":
                case @"\=":
                    return "[\u0303\u0311\u0342]" ;
                case "~":
                case @"\~":
                    return "[\u0303\u0311\u0342]" ;
                case "]":
                case @"\]":
                    return "\u0313" ;
                case "[":
                case @"\[":
                    return "\u0314" ;
                case "j":
                    return "[\u037A\u0345]" ;

                // Upper case
                case "A":
                    return "\u0391" ;
                case "B":
                    return "\u0392" ;
                case "G":
                    return "\u0393" ;
                case "D":
                    return "\u0394" ;
                case "E":
                    return "\u0395" ;
                case "Z":
                    return "\u0396" ;
                case "H":
                    return "\u0397" ;
                case "Q":
                    return "\u0398" ;
                case "I":
                    return "\u0399" ;
                case "K":
                    return "\u039A" ;
                case "L":
                    return "\u039B" ;
                case "M":
                    return "\u039C" ;
                case "N":
                    return "\u039D" ;
                case "X":
                    return "\u039E" ;
                case "O":
                    return "\u039F" ;
                case "P":
                    return "\u03A0" ;
                case "R":
                    return "\u03A1" ;
                case "S":
                    return "\u03A3" ;
                case "T":
                    return "\u03A4" ;
                case "U":
                    return "\u03A5" ;
                case "F":
                    return "\u03A6" ;
                case "C":
                    return "\u03A7" ;
                case "Y":
                    return "\u03A8" ;
                case "W":
                    return "\u03A9" ;

                // Lower case
                case "a":
                    return "\u03B1" ;
                case "b":
                    return "\u03B2" ;
                case "g":
                    return "\u03B3" ;
                case "d":
                    return "\u03B4" ;
                case "e":
                    return "\u03B5" ;
                case "z":
                    return "\u03B6" ;
                case "h":
                    return "\u03B7" ;
                case "q":
                    return "\u03B8" ;
                case "i":
                    return "\u03B9" ;
                case "k":
                    return "\u03BA" ;
                case "l":
                    return "\u03BB" ;
                case "m":
                    return "\u03BC" ;
                case "n":
                    return "\u03BD" ;
                case "x":
                    return "\u03BE" ;
                case "o":
                    return "\u03BF" ;
                case "p":
                    return "\u03C0" ;
                case "r":
                    return "\u03C1" ;
                case "v":
                    return "[\u03C2\u03C3]" ;
                case "s":
                    return "[\u03C2\u03C3]" ;
                case "t":
                    return "\u03C4" ;
                case "u":
                    return "\u03C5" ;
                case "f":
                    return "\u03C6" ;
                case "c":
                    return "\u03C7" ;
                case "y":
                    return "\u03C8" ;
                case "w":
                    return "\u03C9" ;

                default:
                    return str ;
            }
        }

        /// <summary>
        /// Applies the same scheme to Hebrew. '.', '[' and ']' are mapped only in escaped form, so
        /// a bare '.' in a user regex keeps its any-character meaning. Several inputs share one
        /// result, such as 'i' and 'I', or 'w' and 'v'.
        /// </summary>
        static string UntransliterateHebrewCharacter( string str )
        {
            switch ( str )
            {
                // Vowels
                case @",":
                case @"\,":
                    return "\u05B0" ;
                case @"<":
                case @"\<":
                    return "\u05B0" ;
                case "D":
                    return "\u05B1" ;
                case "L":
                    return "\u05B2" ;
                case "Z":
                    return "\u05B3" ;
                case "i":
                    return "\u05B4" ;
                case "I":
                    return "\u05B4" ;
                case "E":
                    return "\u05B5" ;
                case "e":
                    return "\u05B6" ;
                case "a":
                    return "\u05B7" ;
                case "A":
                    return "[\u05B8\u05C7]" ;
                case "o":
                    return "[\u05B8\u05C7]" ;
                case "O":
                    return "[\u05B9\u05BA]" ;
                case "u":
                    return "\u05BB" ;
                case @"\.":
                    return "\u05BC" ;
                case @">":
                case @"\>":
                    return "\u05BC" ;
                case@"-":
                case @"\-":
                    return "\u05BE" ;
                case @"\]":
                    return "\u05C1" ;
                case @"\[":
                    return "\u05C2" ;

                // Consonants
                case @"'":
                case @"\'":
                    return "\u05D0" ;
                case "b":
                    return "\u05D1" ;
                case "g":
                    return "\u05D2" ;
                case "d":
                    return "\u05D3" ;
                case "h":
                    return "\u05D4" ;
                case "w":
                    return "\u05D5" ;
                case "v":
                    return "\u05D5" ;
                case "z":
                    return "\u05D6" ;
                case "H":
                    return "\u05D7" ;
                case "j":
                    return "\u05D7" ;
                case "f":
                    return "\u05D8" ;
                case "T":
                    return "\u05D8" ;
                case "y":
                    return "\u05D9" ;
                case "K":
                    return "\u05DA" ;
                case "k":
                    return "\u05DB" ;
                case "l":
                    return "\u05DC" ;
                case "M":
                    return "\u05DD" ;
                case "m":
                    return "\u05DE" ;
                case "N":
                    return "\u05DF" ;
                case "n":
                    return "\u05E0" ;
                case "s":
                    return "\u05E1" ;
                case "`":
                case @"\`":
                    return "\u05E2" ;
                case "\"":
                case @"\""":
                    return "\u05E2" ;
                case "P":
                    return "\u05E3" ;
                case "p":
                    return "\u05E4" ;
                case "C":
                    return "\u05E5" ;
                case "c":
                    return "\u05E6" ;
                case "q":
                    return "\u05E7" ;
                case "r":
                    return "\u05E8" ;
                case "S":
                    return "\u05E9" ;
                case "t":
                    return "\u05EA" ;

                default:
                    return str ;
            }
        }
    }
}
