using System;

namespace Sytato.DigitalLibrary.Resources.PreachingThemes
{
	/// <summary>
	/// A class encapsulating information about a resource related to another resource.
	/// </summary>
	public sealed class RelatedResource
	{
		/// <summary>
		/// Readonly fields make an instance fixed once the constructor returns.
		/// </summary>
		private readonly String m_resourceId;
		private readonly String m_articleId;
		private readonly ResourceRelevance m_relevance;

		/// <summary>
		/// The <see cref="Resource.ResourceId"/> of the resource.
		/// </summary>
		public String ResourceId
		{
			get
			{
				return m_resourceId;
			}
		}

		/// <summary>
		/// An ArticleId uniquely identifying the article that is related.
		/// </summary>
		public String ArticleId
		{
			get
			{
				return m_articleId;
			}
		}

		/// <summary>
		/// Information about how relevant the article is to the resource it is related to.
		/// </summary>
		public ResourceRelevance Relevance
		{
			get
			{
				return m_relevance;
			}
		}

		/// <summary>
		/// Internal, so only this assembly creates instances; values are stored without validation,
		/// and null identifiers pass through as is.
		/// </summary>
		internal RelatedResource(String resourceId, String articleId, ResourceRelevance relevance)
		{
			m_resourceId = resourceId;
			m_articleId = articleId;
			m_relevance = relevance;
		}
	}
}
