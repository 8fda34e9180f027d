/*
 * Models sermon-archive entries grouped for display. Each SermonArchivesItem pairs a sermon link
 * with its reference and date rich text. SermonArchivesItemGroup holds a list of them under a
 * SermonArchivesGroupTitle, whose count text is built once at construction. A group starts
 * expanded and, when large, shows only its first ten links until ShowMore reveals the rest.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public class SermonArchivesGroupTitle
	{
		readonly string m_title;
		readonly string m_displayCount;

		public SermonArchivesGroupTitle(string title, string displayCount)
		{
			m_title = title;
			m_displayCount = displayCount;
		}

		public string ResourceName
		{
			get { return m_title; }
		}

		public string ArticleDisplayCount
		{
			get { return m_displayCount; }
		}
	}

	[ObjectiveCVisible]
	public class SermonArchivesItemGroup : NotifyPropertyChangedDispatcherBase
	{
		/// <summary>
		/// Number of links shown while a group is truncated; truncation only starts above this plus
		/// one.
		/// </summary>
		const int c_MaxArticlesDisplayed = 10;

		public static readonly string LinksProperty = ExpressionUtility.GetPropertyName((SermonArchivesItemGroup s) => s.Links);
		public static readonly string HasMoreProperty = ExpressionUtility.GetPropertyName((SermonArchivesItemGroup s) => s.HasMore);
		public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName((SermonArchivesItemGroup s) => s.IsExpanded);
		readonly SermonArchivesGroupTitle m_title;
		readonly ReadOnlyCollection<SermonArchivesItem> m_links;
		bool m_isExpanded;
		bool m_hasMore;

		public SermonArchivesItemGroup(IEnumerable<SermonArchivesItem> links, string title)
		{
			m_links = links.ToReadOnlyCollection();
			// Truncate only above 11 links: with 11, HasMore is false and all 11 are shown; with
			// 12, HasMore is true and Links yields the first 10.
			m_hasMore = m_links.Count > (c_MaxArticlesDisplayed + 1);
			// Uses the singular wording for a count of 1 and the plural for 2 or more; the text is
			// fixed here and not rebuilt after ShowMore.
			var displayCount = Culture.Current.Format(OurResources.SermonArchivesArticleCountInfoTemplate,
				m_links.Count, m_links.Count > 1 ? OurResources.SermonArchivesSermonPlural : OurResources.SermonArchivesSermonSingular);
			m_title = new SermonArchivesGroupTitle(title, displayCount);
			// Set through the property, so the group starts expanded.
			IsExpanded = true;
		}

		public ReadOnlyCollection<SermonArchivesItem> Links
		{
			get
			{
				VerifyAccess();
				if (!HasMore)
					return m_links;
				// While truncated, each read builds a new 10-item collection.
				return m_links.Take(c_MaxArticlesDisplayed).ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// If true, there are more sermons to be found in this collection.
		/// </summary>
		public bool HasMore
		{
			get
			{
				VerifyAccess();
				return m_hasMore;
			}
			// Only ShowMore changes this after construction, and only from true to false; nothing
			// sets it back.
			private set { SetPropertyField(HasMoreProperty, value, ref m_hasMore); }
		}

		public bool IsExpanded
		{
			get
			{
				VerifyAccess();
				return m_isExpanded;
			}
			set { SetPropertyField(IsExpandedProperty, value, ref m_isExpanded); }
		}

		public SermonArchivesGroupTitle Title
		{
			get { return m_title; }
		}

		public void ShowMore()
		{
			// HasMore is cleared first, so the Links read prompted by the next notification
			// returns the full list.
			HasMore = false;
			RaisePropertyChanged(LinksProperty);
		}
	}

	[ObjectiveCVisible]
	public class SermonArchivesItem
	{
		readonly ResourceLink m_sermon;
		readonly ReadOnlyCollection<RichTextElement> m_referenceLinks;
		readonly ReadOnlyCollection<RichTextElement> m_date;

		/// <summary>
		/// Stores the values as given, without checks.
		/// </summary>
		public SermonArchivesItem(ResourceLink sermon, ReadOnlyCollection<RichTextElement> referenceLinks, ReadOnlyCollection<RichTextElement> date)
		{
			m_sermon = sermon;
			m_referenceLinks = referenceLinks;
			m_date = date;
		}

		public ResourceLink Sermon
		{
			get { return m_sermon; }
		}

		public ReadOnlyCollection<RichTextElement> ReferenceLinks
		{
			get { return m_referenceLinks; }
		}

		public ReadOnlyCollection<RichTextElement> Date
		{
			get { return m_date; }
		}
	}
}
