using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A lemma/word pair used to retrieve matching lemmas.
	/// </summary>
	public sealed class WordLemma
	{
		/// <summary>
		/// Initializes a new instance of the WordLemma class.
		/// </summary>
		/// <param name="lemma">The lemma to associate with the supplied word.</param>
		/// <param name="strWord">The word to associate with the supplied lemma.</param>
		public WordLemma(LemmaReference lemma, string strWord)
		{
			// Neither argument is checked, so null is stored as given.
			m_lemmaReference = lemma;
			m_strWord = strWord;
		}

		/// <summary>
		/// Gets the LemmaReference instance used when constructing this WordLemma.
		/// </summary>
		public LemmaReference LemmaReference
		{
			get { return m_lemmaReference; }
		}

		/// <summary>
		/// Gets the string used when constructing this WordLemma.
		/// </summary>
		public string Word
		{
			get { return m_strWord; }
		}

		private readonly LemmaReference m_lemmaReference;
		private readonly string m_strWord;
	}
}
