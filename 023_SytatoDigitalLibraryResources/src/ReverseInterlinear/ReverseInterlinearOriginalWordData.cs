using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
	/// <summary>
	/// Information about a word in the original text in an original translation.
	/// </summary>
	public sealed class ReverseInterlinearOriginalWordData
	{
		/// <summary>
		/// The original word in the OT and NT text based on the encoding of the text.
		/// </summary>
		private readonly string m_strForm;

		private readonly List<DataTypeReference> m_listReferences;
		/// <summary>
		/// Set only once, by the first lemma reference added; later lemma references do not replace
		/// it.
		/// </summary>
		private LemmaReference m_lemma;
		/// <summary>
		/// Built from the form key alone; references are added afterwards through AddData.
		/// </summary>
		public ReverseInterlinearOriginalWordData(string strForm)
		{
			m_strForm = strForm;
			m_listReferences = new List<DataTypeReference>();
		}

		/// <summary>
		/// Gets the original word in the OT and NT text based on the encoding of the text.
		/// </summary>
		public string Form
		{
			get { return m_strForm; }
		}

		/// <summary>
		/// Gets the data type references associated with the word.
		/// </summary>
		public ReadOnlyCollection<DataTypeReference> References
		{
			get { return m_listReferences.AsReadOnly(); }
		}

		/// <summary>
		/// Gets the first lemma associated with the word, or <see langword="null"/> if there is none.
		/// </summary>
		public LemmaReference Lemma
		{
			get { return m_lemma; }
		}

		internal void AddData(DataTypeReference reference)
		{
			var lemma = reference as LemmaReference;
			// The reference is kept only when no lemma has been set yet and this reference is a
			// lemma.
			if (ReferenceEquals(m_lemma, null) && !ReferenceEquals(lemma, null))
			{
				m_lemma = lemma;
			}

			// Every reference is added to the list, lemma or not, so References keeps all of them
			// in the order they were added.
			m_listReferences.Add(reference);
		}
	}
}
