/*
 * Identifies a kind of content line by a sub-kind plus an optional language or data type, and
 * round-trips it through XML. Instances come from the Create overloads, which set at most one of
 * the two qualifiers, or from Load, which reads whatever attributes are present. Equality and
 * hashing use all three fields, and ordering groups by sub-kind before qualifiers, so the type can
 * serve as a sorted or hashed key.
 */
using System;
using System.Xml;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.RichText
{
	[ObjectiveCVisible]
	public sealed class RichTextContentLineKind : IEquatable<RichTextContentLineKind>, IComparable<RichTextContentLineKind>, IComparable
	{
        private readonly RichTextContentLineSubKind m_subKind;
        /// <summary>
        /// Create sets at most one of m_languageName and m_dataType; Load can set both when both
        /// attributes exist.
        /// </summary>
        private readonly LanguageName? m_languageName;
        private readonly DataType m_dataType;

        /// <summary>
        /// Kind for RichTextContentLineSubKind.None with neither language nor data type.
        /// </summary>
        public static readonly RichTextContentLineKind None = Create( RichTextContentLineSubKind.None );
        public static readonly string XmlName = "RichTextContentLineKind";

        private RichTextContentLineKind(RichTextContentLineSubKind subKind, LanguageName? languageName, DataType dataType )
        {
            m_subKind = subKind;
            m_languageName = languageName;
            m_dataType = dataType;
        }

        public static RichTextContentLineKind Create( RichTextContentLineSubKind subKind)
        {
            return new RichTextContentLineKind(subKind, null, null);
        }

        public static RichTextContentLineKind Create(RichTextContentLineSubKind subKind, LanguageName language)
        {
            return new RichTextContentLineKind(subKind, language, null );
        }

        public static RichTextContentLineKind Create(RichTextContentLineSubKind subKind, DataType dataType)
        {
            return new RichTextContentLineKind(subKind, null, dataType);
        }

        /// <summary>
        /// Reads only attributes of the current element and does not move the reader. A missing
        /// Language or DataTypeName attribute yields null; a present DataTypeName is looked up by
        /// name in DataTypeManager's DataTypes.
        /// </summary>
        public static RichTextContentLineKind Load(XmlReader reader)
        {
            string language = reader.GetAttribute("Language");
            string dataTypeName = reader.GetAttribute("DataTypeName");

            RichTextContentLineSubKind subKind = EnumUtility.Parse<RichTextContentLineSubKind>( reader.GetAttribute( "SubKind" ) );
            
            return new RichTextContentLineKind(
                subKind, 
                ( language != null ? new LanguageName( language ) : (LanguageName?)null ), 
                dataTypeName != null ? DataTypeManager.Instance.DataTypes[ dataTypeName ] : null 
                );
        }

        public RichTextContentLineSubKind SubKind
        {
            get { return m_subKind; }
        }

        public LanguageName? Language
        {
            get { return m_languageName; }
        }

        public DataType DataType
        {
            get { return m_dataType; }
        }

        /// <summary>
        /// Writes the same attribute names that Load reads, so a saved kind loads back equal; null
        /// qualifiers are left out rather than written empty.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            using(var element = writer.WriteScopedElement( XmlName, "SubKind", m_subKind.ToString() ))
            {
                if ( m_languageName != null )
                {
                    writer.WriteAttribute("Language", m_languageName.Value.FullName );
                }

                if ( m_dataType != null )
                {
                    writer.WriteAttribute( "DataTypeName", m_dataType.Name );
                }
            }
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal kinds get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes( SubKind.GetHashCode(), ObjectUtility.GetHashCode( Language ), ObjectUtility.GetHashCode( DataType ) );
        }

        public bool Equals( RichTextContentLineKind other )
        {
            if ( other == null )
                return false;

            if ( m_subKind != other.m_subKind )
                return false;

            // Lifted nullable comparison: two null languages are equal, while a null and a
            // non-null one are not.
            if ( m_languageName != other.m_languageName )
                return false;

            if ( m_dataType != other.m_dataType )
                return false;

            return true;
        }

        public override bool Equals( object obj )
        {
            return obj is RichTextContentLineKind && Equals( (RichTextContentLineKind) obj );
        }

        /// <summary>
        /// Sub-kind decides first. For equal sub-kinds, a kind without qualifiers must meet another
        /// without qualifiers (checked by Verify), two languages compare by LanguageName, and two
        /// data types by ordinal name; mixed cases return 1 when this has a language and -1
        /// otherwise. Example: same sub-kind, this with a language, other with only a data type:
        /// both paired checks fail and 1 is returned.
        /// </summary>
        public int CompareTo( RichTextContentLineKind other )
        {
            if ( m_subKind != other.m_subKind )
                return m_subKind.CompareTo( other.m_subKind );

            if (m_languageName == null && m_dataType == null )
            {
                Verify.IsTrue( other.m_languageName == null && other.m_dataType == null );
                return 0;
            }

            if ( m_languageName != null && other.m_languageName != null )
            {
                return ((LanguageName) m_languageName).CompareTo(other.m_languageName.Value);
            }

            if ( m_dataType != null && other.m_dataType != null )
            {
                return String.CompareOrdinal( m_dataType.Name, other.m_dataType.Name );
            }

            if ( m_languageName != null )
            {
                return 1;
            }

            return -1;
        }

        public int CompareTo( object obj )
        {
            return this.CompareToObject( obj );
        }

        #region Operators
        /// <summary>
        /// All six operators delegate to same-named helper methods called on the left operand.
        /// </summary>
        public static bool operator ==( RichTextContentLineKind left, RichTextContentLineKind right )
        {
            return left.OperatorEquality( right );
        }

        public static bool operator !=( RichTextContentLineKind left, RichTextContentLineKind right )
        {
            return left.OperatorInequality( right );
        }

        public static bool operator <( RichTextContentLineKind left, RichTextContentLineKind right )
        {
            return left.OperatorLessThan( right );
        }

        public static bool operator >( RichTextContentLineKind left, RichTextContentLineKind right )
        {
            return left.OperatorGreaterThan( right );
        }

        public static bool operator <=( RichTextContentLineKind left, RichTextContentLineKind right )
        {
            return left.OperatorLessThanOrEqual( right );
        }

        public static bool operator >=( RichTextContentLineKind left, RichTextContentLineKind right )
        {
            return left.OperatorGreaterThanOrEqual( right );
        }
        #endregion
    }
}
