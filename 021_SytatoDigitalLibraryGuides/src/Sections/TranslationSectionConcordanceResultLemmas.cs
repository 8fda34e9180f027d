using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Represents a concordance based on lemmas.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class TranslationSectionConcordanceResultLemmas : TranslationSectionConcordanceResultBase
	{
		/// <summary>
		/// Constructs an instance of the <see cref="TranslationSectionConcordanceResultLemmas"/> class with the specified parameters.
		/// </summary>
		public TranslationSectionConcordanceResultLemmas(ReadOnlyCollection<ReadOnlyCollection<RichTextElement>> collTransliteration, ReadOnlyCollection<LemmaReference> collLemmas,
			IEnumerable<ReferenceHit> seqReferenceHits, int nHitCount, int nTotalHitCount)
			: base(seqReferenceHits, nHitCount, nTotalHitCount)
		{
			// Both collections are required, so the accessors never return null.
			if (collTransliteration == null) throw new ArgumentNullException("collTransliteration");
			if (collLemmas == null) throw new ArgumentNullException("collLemmas");

			// The collections are stored as given, not copied, so they share whatever the caller
			// holds.
			m_collTransliteration = collTransliteration;
			m_collLemmas = collLemmas;
		}

		/// <summary>
		/// Gets the list of transliteration contents associated with this concordance.
		/// </summary>
		public ReadOnlyCollection<ReadOnlyCollection<RichTextElement>> Transliterations
		{
			get
			{
				return m_collTransliteration;
			}
		}

		/// <summary>
		/// Gets the list of lemma references associated with this concordance.
		/// </summary>
		public ReadOnlyCollection<LemmaReference> Lemmas
		{
			get
			{
				return m_collLemmas;
			}
		}

		private readonly ReadOnlyCollection<ReadOnlyCollection<RichTextElement>> m_collTransliteration;
		private readonly ReadOnlyCollection<LemmaReference> m_collLemmas;
	}
}
