using System;
using System.Collections.ObjectModel;
using System.Windows;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// One item of the media overview: its article, thumbnail, texts and size, and whether it matches the
	/// overview's filter (by its title or description text).
	/// </summary>
	public sealed class MediaItemPreviewModel : DataModel
	{
		public static readonly string MatchesFilterProperty = ExpressionUtility.GetPropertyName((MediaItemPreviewModel x) => x.MatchesFilter);
		public static readonly string VisibleIndexProperty = ExpressionUtility.GetPropertyName((MediaItemPreviewModel x) => x.VisibleIndex);
		public static readonly string NeedsFilterUpdateProperty = ExpressionUtility.GetPropertyName((MediaItemPreviewModel x) => x.FilterNeedsUpdate);

		internal MediaItemPreviewModel(Resource resource, ResourceDisplayArticle article, string strThumbnailName, byte[] thumbnailData,
			ReadOnlyCollection<RichTextElement> collCopyrights, ReadOnlyCollection<RichTextElement> collCredits,
			ReadOnlyCollection<RichTextElement> collDescriptions, ReadOnlyCollection<RichTextElement> collTitles,
			MediaMetadataMapSpots mapSpots, Size size, MediaItemType type, AsyncWorkGroup workGroup, TimeSpan tsVideoLength,
			string strTitleText, string strDescriptionText)
		{
			if (article == null)
				throw new ArgumentNullException("article");

			m_resource = resource;
			m_article = article;
			m_strThumbnailName = strThumbnailName;
			m_thumbnailData = thumbnailData;
			m_collCopyrights = collCopyrights;
			m_collCredits = collCredits;
			m_collDescriptions = collDescriptions;
			m_collTitles = collTitles;
			m_mapSpots = mapSpots;
			m_size = size;
			m_type = type;
			m_workGroup = workGroup;
			m_tsVideoLength = tsVideoLength;
			m_strTitleText = strTitleText ?? "";
			m_strDescriptionText = strDescriptionText ?? "";
			m_bMatchesFilter = true;
			m_bFilterNeedsUpdate = true;
		}

		public ResourceDisplayArticle Article
		{
			get { return m_article; }
		}

		/// <summary>
		/// Gets whether the item matches the last filter applied (every item matches an empty filter).
		/// </summary>
		public bool MatchesFilter
		{
			get { return m_bMatchesFilter; }
			private set { SetPropertyField(MatchesFilterProperty, value, ref m_bMatchesFilter); }
		}

		/// <summary>
		/// Gets or sets the item's place among the items that match the filter.
		/// </summary>
		public int VisibleIndex
		{
			get { return m_nVisibleIndex; }
			set { SetPropertyField(VisibleIndexProperty, value, ref m_nVisibleIndex); }
		}

		/// <summary>
		/// Gets whether the item has not been filtered yet.
		/// </summary>
		public bool FilterNeedsUpdate
		{
			get { return m_bFilterNeedsUpdate; }
			private set { SetPropertyField(NeedsFilterUpdateProperty, value, ref m_bFilterNeedsUpdate); }
		}

		/// <summary>
		/// Matches the item's title, then its description, against the filter.
		/// </summary>
		public void Filter(UserTitleFilter filter)
		{
			MatchesFilter = filter.IsEmpty || filter.Matches(m_strTitleText) || filter.Matches(m_strDescriptionText);
			FilterNeedsUpdate = false;
		}

		readonly Resource m_resource;
		readonly ResourceDisplayArticle m_article;
		readonly string m_strThumbnailName;
		readonly byte[] m_thumbnailData;
		readonly ReadOnlyCollection<RichTextElement> m_collCopyrights;
		readonly ReadOnlyCollection<RichTextElement> m_collCredits;
		readonly ReadOnlyCollection<RichTextElement> m_collDescriptions;
		readonly ReadOnlyCollection<RichTextElement> m_collTitles;
		readonly MediaMetadataMapSpots m_mapSpots;
		readonly Size m_size;
		readonly MediaItemType m_type;
		readonly AsyncWorkGroup m_workGroup;
		readonly TimeSpan m_tsVideoLength;
		readonly string m_strTitleText;
		readonly string m_strDescriptionText;
		bool m_bMatchesFilter;
		bool m_bFilterNeedsUpdate;
		int m_nVisibleIndex;
	}
}
