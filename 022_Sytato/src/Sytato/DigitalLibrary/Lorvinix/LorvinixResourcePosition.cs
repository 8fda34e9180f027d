/*
 * Represents a location inside a Lorvinix resource as an article number plus an offset within that
 * article. It answers the library's position queries by passing those two numbers to the resource,
 * or to new display-article, contents-entry and text-range objects built on it. The absolute
 * character offset is fetched from the resource on the first IndexedOffset read and then kept in a
 * field. Equality and ordering both compare article and then offset, and both require the two
 * resources to be equivalent.
 */
using System;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Lorvinix
{
	internal sealed partial class LorvinixResourcePosition : ResourcePosition, IEquatable<LorvinixResourcePosition>, IComparable<LorvinixResourcePosition>
	{
		private LorvinixResource m_resource;
		private uint m_nArticle;
		private uint m_nOffset;
		/// <summary>
		/// Stays at uint.MaxValue until IndexedOffset first computes it from the resource.
		/// </summary>
		private uint m_nAbsoluteCharacterOffset;

		public LorvinixResourcePosition( LorvinixResource resource, uint nArticle, uint nOffset )
			: base( resource )
		{
			m_resource = resource;
			m_nArticle = nArticle;
			m_nOffset = nOffset;
			m_nAbsoluteCharacterOffset = uint.MaxValue; // invalid value
		}

		#region ResourcePosition Override
		public override ResourceDisplayArticle DisplayArticle
		{
			get { return new LorvinixResourceDisplayArticle( m_resource, (int)m_nArticle ); }
		}
		
		public override ResourceContentsEntry ContentsEntry 
		{
			// The resource maps this position to a table-of-contents entry, so a new lookup runs
			// on each read.
			get { return new LorvinixResourceContentsEntry( m_resource, m_resource.ConvertPositionToTOCEntry( this ) ); }
		}
		
		public override ResourceTextRange TextRange 
		{ 
			get { return new LorvinixResourceTextRange( m_resource, m_nArticle, m_nOffset ); }
		}

		public override int? IndexedOffset 
		{
			get 
			{
				// The first read asks the resource for the value, and later reads return the
				// stored field without another call.
				if (m_nAbsoluteCharacterOffset == uint.MaxValue)
				{
					// Cache the absolute character offset
					m_nAbsoluteCharacterOffset = m_resource.GetAbsoluteCharacterOffset(m_nArticle, m_nOffset);
				}

				return (int) m_nAbsoluteCharacterOffset;
			}
		}

		public override float? RelativeResourcePosition
		{
			// Not cached, unlike IndexedOffset, so each read asks the resource again.
			get { return m_resource.GetAbsoluteOffsetAsPercentage( m_nArticle, m_nOffset ); }
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LorvinixResourcePosition);
		}

		public override bool Equals(ResourcePosition other)
		{
			return Equals(other as LorvinixResourcePosition);
		}
		
		public bool Equals( LorvinixResourcePosition other )
		{
			// Null gives false. Two distinct resource objects still count as equal when
			// IsEquivalentTo holds and the article and offset match.
			return !ReferenceEquals( other, null ) && m_resource.IsEquivalentTo( other.m_resource ) &&
				m_nArticle == other.m_nArticle &&
				m_nOffset == other.m_nOffset;
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes( m_resource.ResourceId.GetHashCode(), (int)m_nArticle, (int)m_nOffset );
		}

		public override int CompareTo(ResourcePosition other)
		{
			return ComparableImpl.CompareToObject(this, other);
		}
		
		public int CompareTo( LorvinixResourcePosition other )
		{
			// A null position sorts before any real one.
			if ( ReferenceEquals( other, null ) )
				return 1;
			// Positions from resources that are not equivalent have no order, so an exception is
			// thrown rather than a result returned.
			if ( ! m_resource.IsEquivalentTo( other.m_resource ) )
				throw new System.ArgumentException( "Underlying Resources for Positions are different." );
			// Article decides first, and offset only breaks ties within one article; for example,
			// article 2 offset 500 against article 3 offset 0 gives -1.
			if ( m_nArticle != other.m_nArticle )
				return (int)m_nArticle - (int)other.m_nArticle;
			return (int)m_nOffset - (int)other.m_nOffset;
		}
		
		public override string SaveToString()
		{
			return SaveToString( false );
		}

		public override string SaveToLegacyString()
		{
			LorvinixResource resource = (LorvinixResource) Resource;
			ParametersDictionaryBuilder builder = new ParametersDictionaryBuilder();
			builder["pty"]="jump";
			// The position key holds the article id converted from the stored article number,
			// followed by the in-article offset.
			builder["pos"]=StringUtility.FormatInvariant( "LLS-AOL:0<{0}>.{1}.0", resource.ArticleNumberToArticleId( GetArticle() ), m_nOffset );
			builder["res"]=resource.ResourceId;
			return builder.ToParametersDictionary().ToString();
		}

		#endregion

		internal string SaveToStringWithoutResourceInformation()
		{
			return SaveToString( true );
		}

		internal uint GetArticle()
		{
			return m_nArticle;
		}

		internal uint GetOffset()
		{
			return m_nOffset;
		}

		
	}
}
