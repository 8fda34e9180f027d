using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
	/// <summary>
	/// Encapsulates a preposition usage summary.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class GrammaticalPreposition
	{
		private readonly LemmaReference m_dtrLemma;
		private readonly ReadOnlyCollection<GrammaticalHit> m_collUsages;
		private readonly string m_strCase;

		/// <summary>
		/// Constructs an instance of <see cref="GrammaticalPreposition"/>.
		/// </summary>
		/// <param name="dtrLemma">The lemma associated with the prepositional usage.</param>
		/// <param name="strCaseFilter">The case filter for this preposition.</param>
		/// <param name="seqPrepositionUsages">The individual preposition usage matches for this preposition.</param>
		public GrammaticalPreposition(LemmaReference dtrLemma, string strCaseFilter, IEnumerable<GrammaticalHit> seqPrepositionUsages)
		{
			// All three arguments are checked up front, so Lemma, Case and Usages are never null
			// afterwards.
			if (dtrLemma == null)
				throw new ArgumentNullException("dtrLemma");
			if (strCaseFilter == null)
				throw new ArgumentNullException("strCaseFilter");
			if (seqPrepositionUsages == null)
				throw new ArgumentNullException("seqPrepositionUsages");

			m_dtrLemma = dtrLemma;
			m_strCase = strCaseFilter;
			// Copying the usages decouples them from the caller's sequence, so the collection
			// stays fixed.
			m_collUsages = seqPrepositionUsages.ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the lemma for this preposition.
		/// </summary>
		/// <value>The lemma.</value>
		public LemmaReference Lemma
		{
			get { return m_dtrLemma; }
		}

		/// <summary>
		/// Gets the case filter for this preposition.
		/// </summary>
		/// <value>The case filter.</value>
		public string Case
		{
			get { return m_strCase; }
		}

		/// <summary>
		/// Gets the usage of this preposition.
		/// </summary>
		/// <value>A list of preposition usages.</value>
		public ReadOnlyCollection<GrammaticalHit> Usages
		{
			get { return m_collUsages; }
		}
	}
}
