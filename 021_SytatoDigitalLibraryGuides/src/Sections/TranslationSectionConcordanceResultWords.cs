using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Represents a concordance based on multi-word search criteria..
	/// </summary>
	[ObjectiveCVisible]
	public sealed class TranslationSectionConcordanceResultWords : TranslationSectionConcordanceResultBase
	{
		/// <summary>
		/// Constructs an instance of the <see cref="TranslationSectionConcordanceResultWords"/> class with the specified parameters.
		/// </summary>
		public TranslationSectionConcordanceResultWords(IEnumerable<WordGuideKey> seqKeys, IEnumerable<ReferenceHit> seqReferenceHits, int nHitCount, int nTotalHitCount)
			: base(seqReferenceHits, nHitCount, nTotalHitCount)
		{
			// The sequence is materialized once, so a lazy sequence is enumerated only here. A
			// null seqKeys fails here, unlike the lemma class, which checks its arguments.
			m_collKeys = seqKeys.ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the list of guide word keys associated with this concordance.
		/// </summary>
		public ReadOnlyCollection<WordGuideKey> Keys
		{
			get
			{
				return m_collKeys;
			}
		}

		private readonly ReadOnlyCollection<WordGuideKey> m_collKeys;
	}
}
