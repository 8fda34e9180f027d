using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// A Lorvinix book: the shim over a <see cref="LorvinixResourceCore"/>. Articles, offsets and article ids come from the
	/// book's native core data; milestones come from the core's text-segment indexes.
	/// </summary>
	public sealed class LorvinixResource : StandardResource
	{
		readonly LorvinixResourceCore m_core;

		internal LorvinixResource( LorvinixResourceCore core )
		{
			m_core = core;
		}

		/// <summary>
		/// Reads and writes the rich text of the book display's macros and user input.
		/// </summary>
		internal static readonly Sytato.RichText.RichTextSerializer s_RichTextSerializer = Sytato.RichText.RichTextSerializer.Default;

		/// <summary>
		/// The control that shows this book for a display model (a display element in its scroll and paging frame).
		/// </summary>
		internal LorvinixDisplayControl CreateDisplayControl( LorvinixResourceDisplayModel model )
		{
			return new LorvinixDisplayControl( new LorvinixDisplayElement( this, model ) );
		}

		/// <summary>
		/// Finds the work state's text from the range on: the native engine reads the text, so the stand-in finds
		/// nothing (null).
		/// </summary>
		internal ResourceTextRange FindTextW( LorvinixResourceTextRange trStart, LorvinixResourceFindWorkState state )
		{
			return null;
		}

		#region Resource Overrides
		public override string ResourceId
		{
			get { return m_core.ResourceId; }
		}

		public override string Version
		{
			get { return m_core.Version; }
		}

		public override bool SupportsTextRanges
		{
			get { return true; }
		}

		public override bool SupportsWpfDisplay
		{
			get { return true; }
		}

		/// <summary>
		/// The book's display (its control is made on first use).
		/// </summary>
		protected override ResourceDisplay CreateWpfDisplayCore()
		{
			return new LorvinixResourceDisplayModel( this, false );
		}

		public override bool HasDisplayArticles
		{
			get { return true; }
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			// The metadata is read by the native engine from the book itself.
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}

		protected override byte[] GetCoverImage()
		{
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}

		protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore()
		{
			TextSegmentIndexManager manager = m_core.GetIndexManager();
			if ( manager == null )
				return ListUtility.CreateReadOnlyCollection<ResourceMilestoneIndex>();
			return manager.Indexes.Select( index => (ResourceMilestoneIndex) new LorvinixResourceMilestoneIndex( this, index ) ).ToList().AsReadOnly();
		}

		protected override ResourcePosition CreatePositionFromIndexedOffsetCore( int nOffset )
		{
			uint nArticle = GetArticleAtAbsoluteOffset( (uint) nOffset );
			return new LorvinixResourcePosition( this, nArticle, (uint) nOffset - GetArticleStart( nArticle ) );
		}

		protected override ResourceTextRange CreateTextRangeFromIndexedOffsetCore( int nOffset, int nLength )
		{
			uint nArticleStart = GetArticleAtAbsoluteOffset( (uint) nOffset );
			uint nArticleEnd = GetArticleAtAbsoluteOffset( (uint) (nOffset + nLength) );
			return new LorvinixResourceTextRange( this, nArticleStart, (uint) nOffset - GetArticleStart( nArticleStart ),
				nArticleEnd, (uint) (nOffset + nLength) - GetArticleStart( nArticleEnd ) );
		}

		protected override ResourcePosition LoadPositionCore( string strSaved )
		{
			ParametersDictionary pd = ParseResourceParameters( strSaved );
			return new LorvinixResourcePosition( this, UInt32.Parse( pd["Article"], NumberStyles.None, CultureInfo.InvariantCulture ),
				UInt32.Parse( pd["Offset"], NumberStyles.None, CultureInfo.InvariantCulture ) );
		}

		protected override ResourceTextRange LoadTextRangeCore( string strSaved )
		{
			ParametersDictionary pd = ParseResourceParameters( strSaved );
			Func<string, uint> fnRead = strName => UInt32.Parse( pd[strName], NumberStyles.None, CultureInfo.InvariantCulture );
			return new LorvinixResourceTextRange( this, fnRead( "ArticleStart" ), fnRead( "OffsetStart" ), fnRead( "ArticleEnd" ), fnRead( "OffsetEnd" ) );
		}

		protected override ResourceMilestone LoadMilestoneCore( string strSaved )
		{
			return LorvinixResourceMilestone.CreateMilestoneFromParameters( this, ParseResourceParameters( strSaved ) );
		}

		protected override ResourceDisplayArticle GetDisplayArticleCore( string strName )
		{
			uint nArticle;
			if ( !UInt32.TryParse( strName, NumberStyles.None, CultureInfo.InvariantCulture, out nArticle ) || nArticle >= GetArticleCount() )
				return null;
			return new LorvinixResourceDisplayArticle( this, (int) nArticle );
		}

		protected override bool IsValidArticle( int nArticle )
		{
			return nArticle >= 0 && nArticle < GetArticleCount();
		}

		protected override ResourcePosition CreatePositionFromArticle( int nArticle )
		{
			return new LorvinixResourcePosition( this, (uint) nArticle, 0 );
		}

		protected override ResourceDisplayArticle GetPreviousArticle( int nArticle )
		{
			return nArticle > 0 ? new LorvinixResourceDisplayArticle( this, nArticle - 1 ) : null;
		}

		protected override ResourceDisplayArticle GetNextArticle( int nArticle )
		{
			return nArticle + 1 < GetArticleCount() ? new LorvinixResourceDisplayArticle( this, nArticle + 1 ) : null;
		}
		#endregion

		#region Media
		/// <summary>
		/// Gets the metadata of a media item (image, XPS page, audio, video) stored in the book.
		/// </summary>
		public MediaMetadata GetMediaMetadataForName( string strMediaName, IWorkState state )
		{
			// Media metadata is read by the native engine from the book itself.
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}

		/// <summary>
		/// Gets the metadata of the media item a display article shows.
		/// </summary>
		public MediaMetadata GetMediaMetadataForDisplayArticle( ResourceDisplayArticle article, IWorkState state )
		{
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}
		#endregion

		#region Internal methods
		internal LorvinixResourceCore Core
		{
			get { return m_core; }
		}

		/// <summary>
		/// Two shims are equivalent when they share a core or show the same resource id and version.
		/// </summary>
		internal bool IsEquivalentTo( LorvinixResource other )
		{
			return !ReferenceEquals( other, null ) && ( ReferenceEquals( m_core, other.m_core ) || ( ResourceId == other.ResourceId && Version == other.Version ) );
		}

		internal unsafe string ArticleNumberToArticleId( uint nArticle )
		{
			char* pszId = Module1.GetArticleId( m_core.GetCoreData(), nArticle );
			return pszId == null ? null : new string( pszId );
		}

		internal uint GetAbsoluteCharacterOffset( uint nArticle, uint nOffset )
		{
			return GetArticleStart( nArticle ) + nOffset;
		}

		internal unsafe float? GetAbsoluteOffsetAsPercentage( uint nArticle, uint nOffset )
		{
			uint nTotal = Module1.GetTotalCharacters( m_core.GetCoreData() );
			if ( nTotal == 0 )
				return null;
			return (float) GetAbsoluteCharacterOffset( nArticle, nOffset ) / nTotal;
		}

		/// <summary>
		/// Gets the table-of-contents entry holding a position; the contents are read by the native engine.
		/// </summary>
		internal int ConvertPositionToTOCEntry( LorvinixResourcePosition position )
		{
			throw new NotSupportedException( "The Lorvinix book engine is not available." );
		}

		/// <summary>
		/// Gets the milestone of an index at an indexed offset. When no segment holds the offset, a fallback with
		/// <see cref="ResourceMilestoneFallback.Before"/> takes the segment before it, one with
		/// <see cref="ResourceMilestoneFallback.After"/> or <see cref="ResourceMilestoneFallback.Last"/> the segment after it.
		/// </summary>
		internal LorvinixResourceMilestone CreateMilestoneAtOffset( TextSegmentIndex index, uint nOffset, ResourceMilestoneFallback fallback )
		{
			TextSegment? ts = index.FindTextSegmentContainingOffset( (int) nOffset );
			if ( ts == null && fallback != ResourceMilestoneFallback.None )
			{
				var insert = index.FindInsertPosition( (int) nOffset );
				if ( ( fallback & ResourceMilestoneFallback.Before ) != 0 )
					ts = insert.previous;
				else
					ts = insert.next;
			}
			return ts == null ? null : new LorvinixResourceMilestone( this, index, ts.Value );
		}

		internal LorvinixResourceMilestone CreateMilestoneAtOffsetForDataType( string strDataTypeName, uint nOffset, ResourceMilestoneFallback fallback )
		{
			TextSegmentIndexManager manager = m_core.GetIndexManager();
			TextSegmentReferenceIndex index;
			if ( manager == null || !manager.ReferenceIndexes.TryGetValue( strDataTypeName, out index ) )
				return null;
			return CreateMilestoneAtOffset( index, nOffset, fallback );
		}

		internal LorvinixResourceMilestone CreateMilestoneAtOffsetForHeadword( LanguageName language, uint nOffset, ResourceMilestoneFallback fallback )
		{
			TextSegmentIndexManager manager = m_core.GetIndexManager();
			TextSegmentHeadwordIndex index;
			if ( manager == null || !manager.HeadwordIndexes.TryGetValue( language, out index ) )
				return null;
			return CreateMilestoneAtOffset( index, nOffset, fallback );
		}
		#endregion

		#region Private methods
		internal unsafe uint GetArticleCount()
		{
			return Module1.GetArticleCount( m_core.GetCoreData() );
		}

		unsafe uint GetArticleStart( uint nArticle )
		{
			return Module1.GetArticleStart( m_core.GetCoreData(), nArticle );
		}

		/// <summary>
		/// The last article starting at or before the offset.
		/// </summary>
		uint GetArticleAtAbsoluteOffset( uint nOffset )
		{
			uint nArticle = 0;
			uint nCount = GetArticleCount();
			while ( nArticle + 1 < nCount && GetArticleStart( nArticle + 1 ) <= nOffset )
				nArticle++;
			return nArticle;
		}
		#endregion
	}
}
