using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// The lemmas a translation word joins with and the references of every match merged into it.
	/// </summary>
	public sealed class CombinedLemmaResult
	{
		public CombinedLemmaResult(IEnumerable<LemmaReference> seqLemmas, IEnumerable<DataTypeReference> seqReferences)
		{
			m_collLemmas = seqLemmas.ToList().AsReadOnly();
			m_listReferences = seqReferences.ToList();
		}

		public ReadOnlyCollection<LemmaReference> Lemmas { get { return m_collLemmas; } }

		public ReadOnlyCollection<DataTypeReference> References { get { return m_listReferences.AsReadOnly(); } }

		/// <summary>
		/// Adds the references of another match (each once).
		/// </summary>
		public void AddReferences(IEnumerable<DataTypeReference> seqReferences)
		{
			m_listReferences.AddRange(seqReferences.Where(r => !m_listReferences.Contains(r)));
		}

		readonly ReadOnlyCollection<LemmaReference> m_collLemmas;
		readonly List<DataTypeReference> m_listReferences;
	}
}
