using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.LibApi.Models;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LibApi
{
	/// <summary>
	/// Represents the results of searching the resources.
	/// </summary>
	public sealed class LibApiResourceSearchHits
	{
		private readonly int m_totalHitCount;
		private readonly int m_articleHitCount;
		private readonly int m_resourceHitCount;
		private readonly ReadOnlyCollection<LibApiResourceSearchHit> m_hits;

		/// <summary>
		/// Total search hits in all matched resources
		/// </summary>
		public int TotalHitCount
		{
			get { return m_totalHitCount; }
		}

		/// <summary>
		/// Search hits in article titles in all matched resources
		/// </summary>
		public int ArticleHitCount
		{
			get { return m_articleHitCount; }
		}

		/// <summary>
		/// Search hits in all matched resource titles
		/// </summary>
		public int ResourceHitCount
		{
			get { return m_resourceHitCount; }
		}

		/// <summary>
		/// List of matched library resources
		/// </summary>
		public ReadOnlyCollection<LibApiResourceSearchHit> Hits
		{
			get { return m_hits; }
		}

		/// <summary>
		/// The three counts are copied as reported by the service and are not recomputed from the
		/// hit list, so they can exceed Hits.Count when results are paged.
		/// </summary>
		internal LibApiResourceSearchHits(ResourceHitsDto dto)
		{
			m_totalHitCount = dto.HitCount;
			m_articleHitCount = dto.ArticleCount;
			m_resourceHitCount = dto.ResourceCount;
			// The hits are materialized immediately, so the DTO's sequence is enumerated only once
			// and the collection cannot change afterwards.
			m_hits = dto.ResourceHits == null ? new ReadOnlyCollection<LibApiResourceSearchHit>(new LibApiResourceSearchHit[0]) : dto.ResourceHits.Select(x => new LibApiResourceSearchHit(x)).ToReadOnlyCollection();
		}
	}
}
