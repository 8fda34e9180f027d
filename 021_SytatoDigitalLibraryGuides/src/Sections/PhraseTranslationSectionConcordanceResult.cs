/*
 * Concordance result for a single phrase: the base class keeps the reference hits and both counts,
 * and this type only adds the phrase text given at construction.
 */
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public sealed class PhraseTranslationSectionConcordanceResult : TranslationSectionConcordanceResultBase
	{
		#region Construction and finalization

		public PhraseTranslationSectionConcordanceResult(string phrase, IEnumerable<ReferenceHit> seqReferenceHits, int nHitCount, int nTotalHitCount)
			: base(seqReferenceHits, nHitCount, nTotalHitCount)
		{
			// The phrase is stored as given, null included; only the hits are checked by the base.
			m_phrase = phrase;
		}

		#endregion

		#region Public members

		public string Phrase
		{
			get { return m_phrase; }
		}

		#endregion

		#region Private data

		private readonly string m_phrase;

		#endregion
	}
}
