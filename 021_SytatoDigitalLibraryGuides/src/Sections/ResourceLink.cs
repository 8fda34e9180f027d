using System;
using System.ComponentModel;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Xml;
using Sytato.Utility.Windows.Globalization;
using Clump = Sytato.DigitalLibrary.Clump;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// A link to a resource position or range.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceLink : DataModel
	{
		/// <summary>
		/// The name of the <see cref="IsSelected"/> property.
		/// </summary>
		public static readonly string IsSelectedProperty = ExpressionUtility.GetPropertyName<ResourceLink, bool>( s => s.IsSelected );
		
		/// <summary>
		/// The name of the <see cref="IsStarred"/> property.
		/// </summary>
		public static readonly string IsStarredProperty = ExpressionUtility.GetPropertyName<ResourceLink, bool>( s => s.IsStarred );
		
		/// <summary>
		/// Creates a ResourceLink with a specific title.
		/// </summary>
		public static ResourceLink Create( string resourceTitle, string resourceId, ResourcePosition articlePosition )
		{
			// Forwards to the four-argument overload with the link unstarred; the description
			// comes from the article at the given position.
			return Create( resourceTitle, resourceId, articlePosition, false );
		}

		/// <summary>
		/// Creates a ResourceLink with a specific title.
		/// </summary>
		public static ResourceLink Create( string resourceTitle, string resourceId, ResourcePosition articlePosition, bool isStarred )
		{
			// An empty title is accepted here, unlike the range overloads, which reject it.
			if( resourceTitle == null )
				throw new ArgumentNullException( "resourceTitle" );

			// A null or an empty resource id both throw ArgumentNullException.
			if( string.IsNullOrEmpty( resourceId ) )
				throw new ArgumentNullException( "resourceId" );

			if( articlePosition == null )
				throw new ArgumentNullException( "articlePosition" );

			// ResourcePosition is always the resource's first display article, not the linked
			// position; ArticlePosition keeps the actual target.
			var resourcePosition = articlePosition.Resource.FirstDisplayArticle.Position;
			// The description defaults to the title of the display article that contains the
			// position.
			var strDescription = articlePosition.DisplayArticle.Title;

			// Position-based links carry no range, so Range stays null for them.
			return new ResourceLink( resourceTitle, strDescription, resourceId, resourcePosition, articlePosition, null, isStarred );
		}

		/// <summary>
		/// Creates a ResourceLink with a specific title and description.
		/// </summary>
		public static ResourceLink Create( string resourceTitle, string resourceId, string description, ResourcePosition articlePosition )
		{
			return Create( resourceTitle, resourceId, description, articlePosition, false );
		}

		/// <summary>
		/// Creates a ResourceLink with a specific title and description.
		/// </summary>
		public static ResourceLink Create( string resourceTitle, string resourceId, string description, ResourcePosition articlePosition, bool isStarred )
		{
			if( resourceTitle == null )
				throw new ArgumentNullException( "resourceTitle" );

			if( string.IsNullOrEmpty( resourceId ) )
				throw new ArgumentNullException( "resourceId" );

			if( description == null )
				throw new ArgumentNullException( "description" );

			if( articlePosition == null )
				throw new ArgumentNullException( "articlePosition" );

			// Same as the title-only overload, except the caller supplies the description.
			var resourcePosition = articlePosition.Resource.FirstDisplayArticle.Position;
			return new ResourceLink( resourceTitle, description, resourceId, resourcePosition, articlePosition, null, isStarred );
		}
		
		/// <summary>
		/// Creates a ResourceLink with a specific title.
		/// </summary>
		public static ResourceLink Create( ResourceMilestoneRange range, string resourceTitle )
		{
			// Range links default to an empty description and are not starred.
			return Create( range, resourceTitle, "", false );
		}
		
		/// <summary>
		/// Creates a ResourceLink with a specific title.
		/// </summary>
		public static ResourceLink Create( ResourceMilestoneRange range, string resourceTitle, bool isStarred )
		{
			return Create( range, resourceTitle, "", isStarred );
		}

		/// <summary>
		/// Creates a ResourceLink with a specific title and description.
		/// </summary>
		public static ResourceLink Create( ResourceMilestoneRange range, string resourceTitle, string description )
		{
			return Create( range, resourceTitle, description, false );
		}

		/// <summary>
		/// Creates a ResourceLink with a specific title and description.
		/// </summary>
		public static ResourceLink Create( ResourceMilestoneRange range, string resourceTitle, string description, bool isStarred )
		{
			if( range == null )
				throw new ArgumentNullException( "range" );
			
			if( resourceTitle == null )
				throw new ArgumentNullException( "resourceTitle" );
			
			if( description == null )
				throw new ArgumentNullException( "description" );
			
			// Range links need a non-empty title, while the position overloads allow an empty one.
			if( resourceTitle.Length == 0 )
				throw new ArgumentException( "value cannot be empty.", "resourceTitle" );

			// Both ResourcePosition and ArticlePosition are set to the start of the range, and the
			// resource id comes from the range's first milestone.
			var resourcePosition = range.First.Position;
			return new ResourceLink( resourceTitle, description, range.First.Resource.ResourceId, resourcePosition, resourcePosition, range, isStarred );
		}

		/// <summary>
		/// Every field except the selection and star flags is fixed once constructed.
		/// </summary>
		private ResourceLink( string strTitle, string strDescription, string resourceId, ResourcePosition resourcePosition, ResourcePosition articlePosition, ResourceMilestoneRange range, bool isStarred )
		{
			m_strResourceTitle = strTitle;		
			m_strDescription = strDescription;
			m_resourceId = resourceId;
			m_resourcePosition = resourcePosition;
			m_articlePosition = articlePosition;
			m_range = range;
			m_isStarred = isStarred;
		}

		#region Properties

		/// <summary>
		/// The title of the link.
		/// </summary>
		public string ResourceTitle
		{
			get { return m_strResourceTitle; }
		}

		/// <summary>
		/// The description of the link.
		/// </summary>
		public string Description
		{
			get { return m_strDescription; }
		}

		/// <summary>
		/// Gets the underlying range for the link.
		/// </summary>
		public ResourceMilestoneRange Range
		{
			get { return m_range; }
		}

		/// <summary>
		/// Gets the underlying ResourceId for the link.
		/// </summary>
		public string ResourceId
		{
			get { return m_resourceId; }
		}
		
		/// <summary>
		/// Gets the underlying ResourcePosition for the link.
		/// </summary>
		public ResourcePosition ResourcePosition
		{
			get { return m_resourcePosition; }
		}

		/// <summary>
		/// Gets the underlying ResourcePosition of the article this link is in.
		/// </summary>
		public ResourcePosition ArticlePosition
		{
			get { return m_articlePosition; }
		}
		
		/// <summary>
		/// Gets or sets whether the link is selected in the UI.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return m_isSelected;
			}
			set
			{
				// Setters must run on the owning thread; VerifyAccess enforces this before any
				// change notification is raised.
				VerifyAccess();
				SetPropertyField( IsSelectedProperty, value, ref m_isSelected );
			}
		}
		
		/// <summary>
		/// Gets or sets whether the link is starred in the UI.
		/// </summary>
		public bool IsStarred
		{
			get
			{
				return m_isStarred;
			}
			set
			{
				VerifyAccess();
				// A change here marks an owning ResourceLinkCollection as needing saving.
				SetPropertyField( IsStarredProperty, value, ref m_isStarred );
			}
		}
		#endregion

		#region Private Fields

		private readonly ResourceMilestoneRange m_range;
		private readonly string m_strResourceTitle;
		private readonly string m_strDescription;
		private readonly string m_resourceId;
		private readonly ResourcePosition m_resourcePosition;
		private readonly ResourcePosition m_articlePosition;

		/// <summary>
		/// Selection is UI state only and does not make the collection need saving.
		/// </summary>
		private bool m_isSelected;
		private bool m_isStarred;
		#endregion
	}
}
