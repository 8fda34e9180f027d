/*
 * Defines a data type whose values name a root word by four parts: an alphanumeric analysis code,
 * a language without a region, the text, and an optional homograph. RootDataType checks and builds
 * references: CreateReference throws on bad input, while TryCreateReference returns null. It loads
 * references from a dotted storage string or from length-prefixed bytes, and parses and renders
 * the slash form analysis/language/text[:homograph]. RootReference holds the four parts immutably
 * and compares, hashes and builds sort keys from them in that order. It also converts between the
 * dotted form (ToData, FromData) and the slash form (Parse). References are single points, never
 * ranges.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using System.Collections.Generic;
using Sytato.DataTypes.Morph;

namespace Sytato.DataTypes.Specific
{
	public sealed class RootDataType : StandardDataType<RootReference>
	{
		public static DataType Create( DataTypeManager dtm, string strName ) 
		{
			// The type is built and initialized before it is returned to the caller.
			RootDataType dt = new RootDataType( strName );
			dt.Initialize();
			return dt;
		}

		private RootDataType( string strName ) : base( strName ) { }

		/// <summary>
		/// Stricter than TryCreateReference: it also rejects characters that would not survive the
		/// storage or slash forms, and it reports each problem with an exception instead of null.
		/// </summary>
		public RootReference CreateReference( string strAnalysis, LanguageName language, string strText, string strHomograph ) 
        {
            if( StringUtility.IsNullOrEmpty( strAnalysis ) )
            {
                throw new ArgumentException( "Analysis must be non-empty.", "strAnalysis" );
            }
            // IsValidAnalysis would also reject a period; checking here gives a specific message.
            if ( strAnalysis.IndexOf( '.' ) >= 0 )
            {
                throw new ArgumentException( "Analysis must not contain a period.", "strAnalysis" );
            }
            if ( language.Region.Length != 0 )
            {
                throw new ArgumentException( "Regional language codes are not supported.", "language" );
            }
            if ( StringUtility.IsNullOrEmpty( strText ) )
            {
                throw new ArgumentException( "Text must be non-empty.", "strText" );
            }
            // ToData writes periods in the text as middle dots and FromData turns middle dots back
            // into periods, so a literal middle dot would come back as a period.
            if ( strText.IndexOf( '·' ) >= 0 )
            {
                throw new ArgumentException( "Text must not contain a middle-dot.", "strText" );
            }
            // ToData writes each space in the text as '_', and FromData turns every '_' back into
            // a space, so a literal underscore would not survive storage either.
            if ( strText.IndexOf( '_' ) >= 0 )
            {
                throw new ArgumentException( "Text must not contain an underscore.", "strText" );
            }
            // Parse splits the text from the homograph at the first colon, so text "x:y" would
            // come back as text "x" with homograph "y".
            if ( strText.IndexOf( ':' ) >= 0 ) 
            {
                throw new ArgumentException( "Text should not contain a colon, because round-trip parse/render will fail.", "strText" );
            }

            // Equality, hashing, sort keys and ToData all call members on the homograph, so it
            // must be a string, never null.
            if ( strHomograph == null )
            {
                strHomograph = string.Empty;
            }
            
            // never degrade performance by converting a normalized call into a renormalized one
            if (!strText.IsNormalized(NormalizationForm.FormC))
            {
                strText = strText.Normalize(NormalizationForm.FormC);
            }
            // The language is passed as a string and parsed again by TryCreateReference.
            RootReference reference = TryCreateReference( strAnalysis, language.ToString(), 
                                                          strText, strHomograph );
            if (reference == null)
            {
                // Null here can still come from non-alphanumeric analysis characters, a language
                // string that fails to parse, or a homograph containing '/' or ':'.
                throw new ArgumentException("One or more of the parameter values are invalid.");
            }
            return reference;
        }

		public override int? MaxSortKeyLength
		{
			// There is no fixed bound because the key contains the text and homograph, which can
			// be any length.
			get { return null; }
		}

		protected override RootReference LoadReferenceFromStringData( StringSegment segData )
		{
			// The segment is the dotted storage form written by ToData.
			return RootReference.FromData( this, segData.ToString() );
		}

		protected override RootReference LoadReferenceFromBytes( byte[] aby, int nOffset, out int nBytesRead )
		{
			// The running total is an absolute position. The four strings are read in the order
			// SaveToBytes writes them: analysis, language, text, homograph.
			int nTotalBytesRead = nOffset;
			int nBytesReadCur;
			string strAnalysis = GetBytesUtility.GetStringFromLengthPrefixedBytes( aby, nTotalBytesRead, out nBytesReadCur );
			nTotalBytesRead += nBytesReadCur;
			string strLanguage = GetBytesUtility.GetStringFromLengthPrefixedBytes( aby, nTotalBytesRead, out nBytesReadCur );
			nTotalBytesRead += nBytesReadCur;
			string strText = GetBytesUtility.GetStringFromLengthPrefixedBytes( aby, nTotalBytesRead, out nBytesReadCur );
			nTotalBytesRead += nBytesReadCur;
			string strHomograph = GetBytesUtility.GetStringFromLengthPrefixedBytes( aby, nTotalBytesRead, out nBytesReadCur );
			nTotalBytesRead += nBytesReadCur;

			// Reported relative to the start, e.g. starting at offset 10 and ending at 30 gives 20
			// bytes read.
			nBytesRead = nTotalBytesRead - nOffset;

			// Bytes that decode but hold invalid parts raise FormatException rather than returning
			// null.
			RootReference reference = TryCreateReference( strAnalysis, strLanguage, strText, strHomograph );
			if ( reference == null )
			{
				throw new FormatException();
			}
			return reference;
		}

		protected override RootReference ParseStandardReferenceCore( 
		                                    string strText, StandardDataTypeCultureInfo infoCulture, 
											object context, StandardDataTypeParseSettings settings,
                                            out int nScore )
		{
            // never degrade performance by converting a normalized call into a renormalized one
			if (!strText.IsNormalized(NormalizationForm.FormC))
			{
				strText = strText.Normalize(NormalizationForm.FormC);
			}
            // The full slash form is tried first. Success scores 100 and failure scores 0.
            RootReference reference = RootReference.Parse( this, strText );
		    nScore = reference != null ? 100 : 0;
            
            if ( nScore < 100 )
			{
				// The fallback applies only when the context is a MorphDataType, whose analysis
				// name and language are used as the missing prefix.
				MorphDataType morphdt = context as MorphDataType;
				if ( morphdt != null )
				{
					// Try parsing as an unlabeled value
					string morphPrefix = morphdt.AnalysisName + "/" + morphdt.Language + "/";
					string endHomographPart = "";
					// For example, with prefix "a1/en/", input "run.2" is split at its first
					// period and parsed as "a1/en/run:2". Input already containing '/' or ':' is
					// prefixed unchanged.
					if (strText.IndexOf('/') == -1 && strText.IndexOf(':') == -1) // morph homographs cannot have either character in them
					{
						// This is allowed as a syntactic convenience
						const Char chSeparator = '.';
						string[] strings = strText.Split(new Char[] { chSeparator }, 2);
						if (strings.Length == 2)
						{
							endHomographPart = ":" + strings[1];
							strText = strings[0];
						}
					}
					reference = RootReference.Parse(this, morphPrefix + strText + endHomographPart);
                    // If both attempts fail, null is returned with a score of 0.
                    nScore = reference != null ? 100 : 0;
				}
			}
			return reference;
		}

        protected override string RenderStandardReferenceCore( RootReference reference, StandardDataTypeCultureInfo infoCulture,
                                                               DataTypeRenderStyle style, object context )
        {
        	string strResult;

            // Display is the only style without the analysis and language, e.g. text "run" with
            // homograph "2" shows as "run 2".
            if ( style == DataTypeRenderStyle.Display )
            {
                // the reference is displayed without quotes or brackets
                strResult = reference.Homograph.Length == 0 ? reference.Text :
                    reference.Text + " " + reference.Homograph;
            }
            else
            {
                // return a string such as eng-simple'/n12:99'
                // we build this in parts because that way it is easier to render other than the 
                // invariant culture e.g. when converting to the English name of a part of speech
                StringBuilder sb = new StringBuilder();
                // Every other style yields analysis/language/text with ":homograph" when present,
                // the same form Parse reads.
                sb.Append( reference.Analysis );
                sb.Append( "/" );
                sb.Append( reference.Language );
                sb.Append( "/" );
                sb.Append( reference.Text );
                if ( reference.Homograph.Length > 0 )
                {
                    sb.Append( ":" );
                    sb.Append( reference.Homograph );
                }
                strResult = sb.ToString();
            }

            return strResult;
        }

        protected override IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore( RootReference reference,
                                                              StandardDataTypeCultureInfo infoCulture,
                                                              DataTypeRenderStyle style, object context )
		{
			// A single run carries the plain rendering, tagged with a language built from the
			// reference's language code.
			return ListUtility.CreateReadOnlyCollection( new RichTextElement[]
			{
				new RichTextRun()
				{
					Text = this.RenderStandardReferenceCore( reference, infoCulture, style, context ),
					Language = new LanguageName( reference.Language.Language ),
				},
			} );
		}

        protected override object[] GetRenderValuesForReference( RootReference reference )
        {
            // Rendering goes through RenderStandardReferenceCore, so reaching this path throws.
            throw new InvalidOperationException();
        }

        // never called through Render methods - use standard instead
        protected override System.IFormatProvider GetFormatProvider( StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
        {
            throw new InvalidOperationException();
        }

        protected override RootReference BuildParsedReferenceCore(System.Collections.Generic.SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            // Parsing goes through ParseStandardReferenceCore and RootReference.Parse, so
            // field-based building is not supported and throws.
            throw new InvalidOperationException();
        }
        
        internal string SaveReferenceToString( RootReference reference )
        {
            // The data type's name is prepended to the dotted data, e.g. "<name>.a1.en.big_cat.2".
            return Name + "." + reference.ToData();
        }
        
        internal RootReference TryCreateReference( string strAnalysis, string strLanguage, string strText, string strHomograph )
        {
            // The analysis must be non-empty ASCII letters and digits.
            if ( !IsValidAnalysis( strAnalysis ) )
            {
                return null;
            }

            LanguageName language;
            // An empty language is rejected before LanguageName.TryCreate is tried.
            if ( strLanguage.Length == 0 )
            {
                return null;
            }
            else
            {
                if ( !LanguageName.TryCreate( strLanguage, out language ) )
                {
                    return null;
                }

                // A language with a region part is rejected, as in CreateReference.
                if ( language.Region.Length != 0 )
                {
                    return null;
                }
            }

            if ( strText.Length == 0 )
            {
                return null;
            }
            // Checked only when a homograph is present. Parse treats text starting with '/' as
            // having no homograph, and it splits on '/' and ':', so either case could not be read
            // back.
            if ( StringUtility.IsNullOrEmpty( strHomograph ) == false )
            {
                if ( strText[0] == '/' || ContainsChar( strHomograph, '/', ':' ) )
                {
                    return null;
                }
            }
            
            // never degrade performance by converting a normalized call into a renormalized one
            if (!strText.IsNormalized(NormalizationForm.FormC))
			{
                strText = strText.Normalize(NormalizationForm.FormC);
			}

            // The text is stored in Normalization Form C, so canonically equal texts compare and
            // hash equal.
            return new RootReference( this, strAnalysis, language, 
                                          strText, strHomograph );
        }

        static bool ContainsChar( string str, char chTest1, char chTest2 )
        {           
            foreach ( char ch in str )
            {
                if ( ch == chTest1 || ch == chTest2 )
                    return true;
            }

            return false;
        }

        static bool IsValidAnalysis( string strAnalysis )
        {
            // Only ASCII letters and digits pass, so 'é', '-' or '.' make the result false.
            for ( int i = 0; i < strAnalysis.Length; i++ )
            {
                char ch = strAnalysis[i];
                
                if ( ch >= 'a' && ch <= 'z' )
                {
                    continue;
                }
                if ( ch >= '0' && ch <= '9' )
                {
                    continue;
                }
                if ( ch >= 'A' && ch <= 'Z' )
                {
                    continue;
                }
                
                return false;
            }

            // An empty string skips the loop and is rejected here.
            return strAnalysis.Length > 0;
        }
	}

	#region RootReference
	[ ObjectiveCVisible ]
	public class RootReference : DataTypeReference, IEquatable<RootReference>, IComparable<RootReference>
	{
		/// <summary>
		/// All fields are set once. When a reference is built through RootDataType, the homograph
		/// is empty rather than null.
		/// </summary>
		private readonly RootDataType m_dt;

		private readonly string m_strAnalysis;
		private readonly LanguageName m_language;
		private readonly string m_strText;
		private readonly string m_strHomograph;

		internal RootReference( RootDataType dt, string strAnalysis, LanguageName language, string strText, string strHomograph )
		{
			m_dt = dt;
			m_strAnalysis = strAnalysis;
			m_language = language;
			m_strText = strText;
			m_strHomograph = strHomograph;
		}
		
		protected sealed override DataType DataTypeCore
		{
			get { return DataType; }
		}

		public RootDataType DataType
		{ 
			get { return m_dt; }
		}

		public string Analysis
		{
			get { return m_strAnalysis; }
		}

		public LanguageName Language
		{
			get { return m_language; }
		}

		public string Text
		{
			get { return m_strText; }
		}

		public string Homograph
		{
			get { return m_strHomograph; }
		}

		#region Equality and hashing

		public bool Equals( RootReference other )
		{
			// References of different RootDataType instances are never equal, even with identical
			// parts.
			if ( other == null || this.DataType != other.DataType )
			{
				return false;
			}
			return ( m_strAnalysis == other.m_strAnalysis && m_language == other.m_language &&
			         m_strText == other.m_strText && m_strHomograph == other.m_strHomograph );
		}

		public override bool Equals( DataTypeReference other )
		{
			return Equals( other as RootReference );
		}

		public override bool Equals( object obj )
		{
			return Equals( obj as RootReference );
		}

		public override int GetHashCode()
		{
			// Hashes the same four parts that Equals compares, so equal references hash alike.
			return HashCodeUtility.CombineHashCodes( m_strAnalysis.GetHashCode(),
			                                         m_language.GetHashCode(),
			                                         m_strText.GetHashCode(),
			                                         m_strHomograph.GetHashCode() );
		}

		public static bool operator ==( RootReference left, RootReference right )
		{
			return ObjectImpl.OperatorEquality( left, right );
		}

		public static bool operator !=( RootReference left, RootReference right )
		{
			return ObjectImpl.OperatorInequality( left, right );
		}

		#endregion

		#region Comparison

		/// <summary>
		/// Parts are compared in order: analysis, language, text, homograph. The first non-zero
		/// result decides, e.g. "a1/en/cat" sorts before "a1/en/dog" on text alone.
		/// </summary>
		static readonly Func<RootReference, RootReference, int> s_comparison =
				ComparisonUtility.CreateChainedComparison<RootReference>(
						( left, right ) => String.CompareOrdinal( left.m_strAnalysis, right.m_strAnalysis ),
						( left, right ) => left.m_language.CompareTo( right.m_language ),
						( left, right ) => StringUtility.CompareByCodePoint( left.m_strText, right.m_strText ),
						( left, right ) => String.CompareOrdinal( left.m_strHomograph, right.m_strHomograph ) );

		public int CompareTo( RootReference other )
		{
			// A non-null reference sorts after null.
			if ( other == null )
			{
				return 1; // other sorts first
			}
			// References of different data types are not ordered; comparing them throws.
			if ( this.DataType != other.DataType )
			{
				throw new WrongDataTypeException( null, "other" );
			}

			return s_comparison( this, other );
		}

		public override int CompareTo( DataTypeReference other )
		{
			return CompareTo( DataType.CastReference( other, "other" ) );
		}

		public override int CompareTo( object obj )
		{
			return CompareTo( obj as DataTypeReference );
		}

		public sealed override RangeCompare CompareToRange( DataTypeReference other )
		{
			// Any other kind of reference becomes null here, so the result says this reference is
			// greater.
			return new RangeCompare( CompareTo( other as RootReference ) );
		}

		public static bool operator <( RootReference left, RootReference right )
		{
			return ComparableImpl.OperatorLessThan( left, right );
		}

		public static bool operator >( RootReference left, RootReference right )
		{
			return ComparableImpl.OperatorGreaterThan( left, right );
		}

		public static bool operator <=( RootReference left, RootReference right )
		{
			return ComparableImpl.OperatorLessThanOrEqual( left, right );
		}

		public static bool operator >=( RootReference left, RootReference right )
		{
			return ComparableImpl.OperatorGreaterThanOrEqual( left, right );
		}

		#endregion

		#region Sort keys

		public override GetBytesResult GetSortKey( byte[] aby, int nOffset )
		{
			// The UTF-8 bytes of the four parts are joined with the ZeroByte arguments. Only the
			// language code is used, as in the byte serialization.
			return GetBytesUtility.JoinBytes( aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte,
				GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strAnalysis ) ),
				GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_language.Language ) ),
				GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strText ) ),
				GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strHomograph ) ) );
		}

		public override GetBytesResult GetStartSortKey( byte[] aby, int nOffset )
		{
			// A point's start key is its own sort key.
			return GetSortKey( aby, nOffset );
		}

		public override GetBytesResult GetPastEndSortKey( byte[] aby, int nOffset )
		{
			// This differs from GetSortKey only in the final OneByte argument, which gives a
			// past-end key for the same four parts.
			return GetBytesUtility.JoinBytes( aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte,
				GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strAnalysis ) ),
				GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_language.Language ) ),
				GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strText ) ),
				GetBytesUtility.CreateHandler( Encoding.UTF8.GetBytes( m_strHomograph ) ) );
		}

		#endregion

		#region Serialization / deserialization

		public override GetBytesResult SaveToBytes( byte[] aby, int nOffset )
		{
			// Writes four length-prefixed strings in the order LoadReferenceFromBytes reads them
			// back.
			return GetBytesUtility.JoinBytes( aby, nOffset, null, null, null,
				( abyResult, nOffsetResult ) => GetBytesUtility.GetLengthPrefixedBytesForString( m_strAnalysis,
					abyResult, nOffsetResult ),
				( abyResult, nOffsetResult ) => GetBytesUtility.GetLengthPrefixedBytesForString( m_language.Language,
					abyResult, nOffsetResult ),
				( abyResult, nOffsetResult ) => GetBytesUtility.GetLengthPrefixedBytesForString( m_strText,
					abyResult, nOffsetResult ),
				( abyResult, nOffsetResult ) => GetBytesUtility.GetLengthPrefixedBytesForString( m_strHomograph,
					abyResult, nOffsetResult ) );
		}

		public override string SaveToString()
		{
			// The data type adds its name in front of the dotted data.
			return DataType.SaveReferenceToString( this );
		}

		// Serializes like other kinds of DataTypeReference, but this does not support round-tripping through serialization
		// in a new process because we need to serialize the data type by name but deserializing is not supported in this
		// class hierarchy.
		[ SecurityPermission( SecurityAction.LinkDemand, SerializationFormatter = true ) ]
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			if ( info == null )
			{
				throw new ArgumentNullException( "info" );
			}

			info.AddValue( "dt", m_dt.Name );

			throw new InvalidOperationException();
		}

		// Deserialization is not supported by this class hierarchy, so we make the constructor private & always throw.
		[ SecurityPermission( SecurityAction.Demand, SerializationFormatter = true ) ]
		private RootReference( SerializationInfo info, StreamingContext context )
				: base( info, context )
		{
			m_dt = (RootDataType) DataTypeManager.Instance.DataTypes[info.GetString( "dt" )];

			throw new InvalidOperationException();
		}

		#endregion

		#region Loading and parsing

		internal static RootReference FromData( RootDataType dt, string strData )
		{
            // The split gives at most three pieces: analysis, language, and the rest. For example,
            // "a1.en.big_cat.2" gives rest "big_cat.2", which becomes text "big cat" with
            // homograph "2".
            string[] strings = strData.Split( new[] { '.' }, 3 );
            if ( strings.Length != 3 )
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) );
            string text, renderedForm;
            // Rest starting with '/' is all text, with no homograph. If it contains a period, the
            // check below rejects it.
            if ( strings[2].StartsWith("/") )
            {
                text = strings[2];
                renderedForm = string.Empty;
            }
            else
            {
                int i = strings[2].IndexOf(".");
                if ( i == -1 )
                {
                    text = strings[2];
                    renderedForm = string.Empty;
                }
                else
                {
                    // A trailing period with an empty homograph is invalid.
                    if ( i == strings[2].Length - 1 )
                    {
                        throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) );
                    }
                    text = strings[2].Substring( 0, i );
                    renderedForm = strings[2].Substring( i + 1 );
                }
            }
            // Only the '/' branch can leave a period in the text, because ToData encodes every
            // period as a middle dot.
            if ( text.IndexOf(".") != -1 )
            {
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) );
            }
            // Undoes the encoding done by ToData.
            text = text.Replace( '·', '.' );
            text = text.Replace( '_', ' ' );
            RootReference result = dt.TryCreateReference( strings[0], strings[1], text, renderedForm );
            if ( result == null )
            {
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) );
            }
            return result;
		}

		internal static RootReference Parse( RootDataType dt, string strData )
		{
			// For example, "a1/en/big cat:2" splits into "a1", "en" and "big cat:2". Any further
			// slashes stay in the third piece.
			string[] strings = strData.Split( new[] { '/' }, 3 );
			if ( strings.Length != 3 )
				return null;

            string text, renderedForm;
            // For example, "a1/en//x:y" keeps "/x:y" whole as text, with no homograph.
            if ( strings[2].StartsWith( "/" ) )
            {
                text = strings[2];
                renderedForm = string.Empty;
            }
            else
            {
                int i = strings[2].IndexOf(":");
                if ( i == -1 )
                {
                    text = strings[2];
                    renderedForm = string.Empty;
                }
                else
                {
                    // A trailing colon with an empty homograph returns null.
                    if ( i == strings[2].Length - 1 )
                    {
                        return null;
                    }
                    text = strings[2].Substring( 0, i );
                    renderedForm = strings[2].Substring( i + 1 );
                }
            }
			return dt.TryCreateReference( strings[0], strings[1], text, renderedForm );
		}

		#endregion

		internal string ToData()
		{
            // Periods become middle dots and spaces become underscores, so the only period after
            // the language is the one before the homograph. For example, text "St. Paul" is
            // written as "St·_Paul".
            bool hasHomograph = m_strHomograph.Length != 0;
            return m_strAnalysis + "." + m_language.Language + "." + m_strText.Replace('.', '·').Replace(' ', '_') + ( hasHomograph ? "." : String.Empty ) + ( hasHomograph ? m_strHomograph : String.Empty );
		}

		// The RootReference class doesn't support ranges, so the minimal stuff involving range splitting follows.

		public override bool IsRange
		{
			// Each reference is a single point, so SplitRange returns the same reference as both
			// start and end.
			get { return false; }
		}

		public override void SplitRange( out DataTypeReference refStart, out DataTypeReference refEnd )
		{
			refStart = this;
			refEnd = this;
		}

		public override int ComparePastEndTo( DataTypeReference other )
		{
			return ComparePastEndTo( other as RootReference );
		}

		public int ComparePastEndTo( RootReference other )
		{
			// A point's past-end falls just after the point: equal references give 1, and a null
			// argument also gives 1.
			int nCompareToResult = CompareTo( other );
			if ( nCompareToResult != 0 )
			{
				return nCompareToResult;
			}
			return 1;
		}

		public override int ComparePastEndToPastEnd( DataTypeReference other )
		{
			return ComparePastEndToPastEnd( other as RootReference );
		}

		public int ComparePastEndToPastEnd( RootReference other )
		{
			// Past-ends of two points compare the same way as the points themselves.
			return CompareTo( other );
		}
	}
	#endregion
}
