using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// One grammatical context of the usage summary: its title and the hits shown for it.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class UsageSummaryContextModel
	{
		public UsageSummaryContextModel(string strTitle, IEnumerable<UsageSummaryHitModel> seqHits)
		{
			m_strTitle = strTitle;
			m_collHits = seqHits.ToList().AsReadOnly();
		}

		public string Title { get { return m_strTitle; } }

		public ReadOnlyCollection<UsageSummaryHitModel> Hits { get { return m_collHits; } }

		/// <summary>
		/// The hits of the context: those shown and the similar ones each stands for.
		/// </summary>
		public int TotalCount { get { return m_collHits.Sum(hit => hit.SimilarMarkCount + 1); } }

		readonly string m_strTitle;
		readonly ReadOnlyCollection<UsageSummaryHitModel> m_collHits;
	}
}
