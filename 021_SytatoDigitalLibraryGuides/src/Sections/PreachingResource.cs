using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Defines a type that contains some data from a <see cref="Resources.Preaching.PreachingResource"/> needed for
	/// displaying the Preaching tab on the Guides pane.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class PreachingResource
	{
		#region Construction and finalization

		/// <summary>
		/// The article collection is kept as passed in, not copied; nothing here checks any
		/// argument for null.
		/// </summary>
		public PreachingResource(string resourceId, string title, ReadOnlyCollection<PreachingResourceArticle> articles)
		{
			m_resourceId = resourceId;
			m_title = title;
			m_articles = articles;
		}

		#endregion

		#region Public members

		public string ResourceId
		{
			get { return m_resourceId; }
		}

		public string Title
		{
			get { return m_title; }
		}

		public ReadOnlyCollection<PreachingResourceArticle> Articles
		{
			get { return m_articles; }
		}

		#endregion

		#region Private data

		private readonly string m_resourceId;
		private readonly string m_title;
		private readonly ReadOnlyCollection<PreachingResourceArticle> m_articles;

		#endregion
	}
}
