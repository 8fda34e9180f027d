using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// The lemmas and their occurrences for a particular biblical entity.
	/// </summary>
	public sealed class BiblicalEntityLemmaInfo
	{
		private readonly ReadOnlyCollection<BiblicalEntityLemma> m_lemmas;
		private readonly ReadOnlyCollection<BiblicalEntityLemmaOccurrence> m_occurrences;

		/// <summary>
		/// The lemmas used to describe the biblical entity.
		/// </summary>
		[NotNull] public ReadOnlyCollection<BiblicalEntityLemma> Lemmas { get { return m_lemmas; } }

		/// <summary>
		/// The occurrences of <see cref="Lemmas"/>, sorted by <see cref="BiblicalEntityLemmaOccurrence.LemmaTextLocation"/>.
		/// </summary>
		[NotNull] public ReadOnlyCollection<BiblicalEntityLemmaOccurrence> Occurrences { get { return m_occurrences; } }

		internal BiblicalEntityLemmaInfo(
			[NotNull] IEnumerable<BiblicalEntityLemma> lemmas,
			[NotNull] IEnumerable<BiblicalEntityLemmaOccurrence> occurrences)
		{
			// Null is rejected but an empty sequence is accepted, so an entity may have no lemmas
			// and no occurrences.
			if(lemmas == null) throw new ArgumentNullException("lemmas");
			if(occurrences == null) throw new ArgumentNullException("occurrences");

			// Both sequences are copied into read-only collections here, so the instance cannot
			// change through them later. The constructor does not sort the occurrences. The
			// documented ordering by text location must already hold in the input sequence.
			m_lemmas = lemmas.ToReadOnlyCollection();
			m_occurrences = occurrences.ToReadOnlyCollection();
		}
	}
}
