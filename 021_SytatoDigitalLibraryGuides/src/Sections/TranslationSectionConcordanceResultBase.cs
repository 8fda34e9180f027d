/*
 * Immutable base for concordance results: it copies the reference hits into a read-only list at
 * construction and keeps two hit counts supplied by the caller. Derived types add whatever
 * identifies the result, such as a phrase.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public abstract class TranslationSectionConcordanceResultBase : NotifyPropertyChangedImmutableBase
	{
		#region Construction and finalization

		protected TranslationSectionConcordanceResultBase(IEnumerable<ReferenceHit> seqReferenceHits, int nHitCount, int nTotalHitCount)
		{
			// Null hits throw; an empty sequence is accepted.
			if(seqReferenceHits == null)
				throw new System.ArgumentNullException(@"seqReferenceHits");

			// ToList copies the sequence, so later changes to the caller's collection, or a lazy
			// query being run again, don't alter ReferenceHits.
			m_seqHits = seqReferenceHits.ToList().AsReadOnly();
			// Both counts are stored as given, with no check against the list size or against each
			// other.
			m_nHitCount = nHitCount;
			m_nTotalHitCount = nTotalHitCount;
		}

		#endregion

		#region Public members

		public ReadOnlyCollection<ReferenceHit> ReferenceHits
		{
			get { return m_seqHits; }
		}

		public int HitCount
		{
			get { return m_nHitCount; }
		}

		public int TotalHitCount
		{
			get { return m_nTotalHitCount; }
		}

		#endregion

		#region Private data

		private readonly ReadOnlyCollection<ReferenceHit> m_seqHits;
		private readonly int m_nHitCount;
		private readonly int m_nTotalHitCount;

		#endregion
	}
}
