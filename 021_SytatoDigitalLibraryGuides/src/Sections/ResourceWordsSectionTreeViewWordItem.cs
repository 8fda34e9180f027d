/*
 * View model for one word row in a section tree. It wraps a weighted word together with the
 * preaching themes and concepts it was found in, plus its article links. At first it shows at most
 * the first ten links, and ShowMoreArticles switches it to the full list. Property setters go
 * through SetPropertyField so bound UI gets change notifications. The owner sets visibility and
 * expansion as plain flags.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// A read only wrapper for the word selection UI view model.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceWordsSectionTreeViewWordItem : NotifyPropertyChangedBase
	{
		#region Construction
		/// <summary>
		/// Creates a view model instance for a given weighted word.
		/// </summary>
		public ResourceWordsSectionTreeViewWordItem( WeightedWord resourceWord, ReadOnlyCollection<PreachingTheme> preachingThemes, ReadOnlyCollection<Concept> concepts, ResourceLinkCollection articles )
		{
			m_resourceWord		= resourceWord;
			m_preachingThemes	= preachingThemes;
			m_concepts			= concepts;
			// articles must not be null, because its Items are read at once. ToList takes a copy,
			// so later changes to the source collection are not seen here.
			m_availableArticles	= articles.Items.ToList().AsReadOnly();
            m_visibleArticles   = articles.Items.Take( 10 ).ToReadOnlyCollection();
			m_bIsExpanded		= false;
			// ShowAllArticles starts true when nothing is hidden. With 7 links, 7 >= 7 gives true.
			// With 25 links, 10 >= 25 gives false, so the UI can offer more.
			m_showAllArticles	= m_visibleArticles.Count >= m_availableArticles.Count;
		}
		#endregion

		public static readonly string ArticlesProperty = ExpressionUtility.GetPropertyName<ResourceWordsSectionTreeViewWordItem, ReadOnlyCollection<ResourceLink>>( x=>x.Articles );

		public static readonly string IsVisibleProperty = ExpressionUtility.GetPropertyName<ResourceWordsSectionTreeViewWordItem, bool>( x => x.IsVisible );
		
		public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName<ResourceWordsSectionTreeViewWordItem, bool>( x => x.IsExpanded );

		public static readonly string ShowAllArticlesProperty = ExpressionUtility.GetPropertyName<ResourceWordsSectionTreeViewWordItem, bool>( x => x.ShowAllArticles );

		#region Properties
		/// <summary>
		/// Gets the weighted word model used to construct the view model.
		/// </summary>
		public WeightedWord ResourceWord
		{
			get { return m_resourceWord; }
		}

		/// <summary>
		/// Gets a list of preaching themes in which the word was found.
		/// </summary>
		public ReadOnlyCollection<PreachingTheme> PreachingThemes
		{
			get { return m_preachingThemes; }
		}
		
		/// <summary>
		/// Gets a list of concepts in which the word was found.
		/// </summary>
		public ReadOnlyCollection<Concept> Concepts
		{
			get { return m_concepts; }
		}
		
		public ReadOnlyCollection<ResourceLink> Articles
		{
			get { return m_visibleArticles; }
			set { SetPropertyField( ArticlesProperty, value, ref m_visibleArticles ); }
		}
		
		public bool IsVisible
		{
			get { return m_bIsVisible; }
			set { SetPropertyField( IsVisibleProperty, value, ref m_bIsVisible ); }
		}

		public bool IsExpanded
		{
			get { return m_bIsExpanded; }
			set { SetPropertyField( IsExpandedProperty, value, ref m_bIsExpanded ); }
		}

		public bool ShowAllArticles
		{
			get { return m_showAllArticles; }
			set { SetPropertyField( ShowAllArticlesProperty, value, ref m_showAllArticles ); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// The flag is set before the list is swapped. After the call, Articles holds every link
		/// captured at construction.
		/// </summary>
		public void ShowMoreArticles()
		{
			ShowAllArticles = true;
			Articles = m_availableArticles;
		}
		#endregion
		
		#region Private Members
		private readonly WeightedWord								m_resourceWord;
		private readonly ReadOnlyCollection<PreachingTheme>			m_preachingThemes;
		private readonly ReadOnlyCollection<Concept>				m_concepts;
		private readonly ReadOnlyCollection<ResourceLink>			m_availableArticles;
		private ReadOnlyCollection<ResourceLink>					m_visibleArticles;
		private bool m_bIsVisible;
		private bool m_bIsExpanded;
		private bool m_showAllArticles;
		#endregion
	}
}
