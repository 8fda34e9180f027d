using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// The translations of a lemma whose words stem alike: every surface form (word set) merged into it, the stemmed words
	/// they share and the references of every match.
	/// </summary>
	public sealed class CombinedTranslationResult
	{
		public CombinedTranslationResult(IEnumerable<string> seqWords, IEnumerable<string> seqStemmedWords, IEnumerable<DataTypeReference> seqReferences)
		{
			m_listWordSets = new List<ReadOnlyCollection<string>>();
			m_collStemmedWords = seqStemmedWords.ToList().AsReadOnly();
			m_listReferences = new List<DataTypeReference>();
			AddWordSet(seqWords);
			AddReferences(seqReferences);
		}

		public ReadOnlyCollection<string> StemmedWords { get { return m_collStemmedWords; } }

		public ReadOnlyCollection<DataTypeReference> References { get { return m_listReferences.AsReadOnly(); } }

		/// <summary>
		/// The words of the first surface form (a null word is one left untranslated).
		/// </summary>
		public ReadOnlyCollection<string> GetWords()
		{
			return m_listWordSets[0];
		}

		/// <summary>
		/// The label of the result: its words separated by spaces, e.g. "the lord".
		/// </summary>
		public string GetLabelText()
		{
			return string.Join(" ", GetWords().Where(str => str != null));
		}

		/// <summary>
		/// Adds the references of another match (each once).
		/// </summary>
		public void AddReferences(IEnumerable<DataTypeReference> seqReferences)
		{
			m_listReferences.AddRange(seqReferences.Where(r => !m_listReferences.Contains(r)));
		}

		/// <summary>
		/// Adds another surface form of the words (each form once).
		/// </summary>
		public void AddWordSet(IEnumerable<string> seqWords)
		{
			var collWords = seqWords.ToList().AsReadOnly();
			if (!m_listWordSets.Any(set => set.SequenceEqual(collWords)))
				m_listWordSets.Add(collWords);
		}

		readonly List<ReadOnlyCollection<string>> m_listWordSets;
		readonly ReadOnlyCollection<string> m_collStemmedWords;
		readonly List<DataTypeReference> m_listReferences;
	}
}
