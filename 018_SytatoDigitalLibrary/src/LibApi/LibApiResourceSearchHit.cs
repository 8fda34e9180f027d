using System;
using Sytato.DigitalLibrary.LibApi.Models;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LibApi
{
	/// <summary>
	/// Represents a single library resource search hit.
	/// </summary>
	public sealed class LibApiResourceSearchHit
	{
		private readonly String m_resourceId;
		private readonly String m_title;
		private readonly int m_articleHitCount;
		private readonly int m_totalHitCount;

		/// <summary>
		/// The resource identifier
		/// </summary>
		public String ResourceId
		{
			get { return m_resourceId; }
		}

		/// <summary>
		/// Title of resource
		/// </summary>
		public string Title
		{
			get { return m_title; }
		}

		/// <summary>
		/// Number of hits in article titles for this resource
		/// </summary>
		public int ArticleHitCount
		{
			get { return m_articleHitCount; }
		}

		/// <summary>
		/// Total hit count for this resource
		/// </summary>
		public int TotalHitCount
		{
			get { return m_totalHitCount; }
		}

		/// <summary>
		/// Title comes from the DTO's ResourceTitle and TotalHitCount from HitCount; a null dto
		/// throws on the first read.
		/// </summary>
		internal LibApiResourceSearchHit(ResourceHitDto dto)
		{
			m_resourceId = dto.ResourceId;
			m_title = dto.ResourceTitle;
			m_articleHitCount = dto.ArticleCount;
			m_totalHitCount = dto.HitCount;
		}
	}
}
