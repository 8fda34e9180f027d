using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
	/// <summary>
	/// Data from the index of a <see cref="ReverseInterlinearResource"/> used to represent a word in the translation text.
	/// </summary>
	public sealed class ReverseInterlinearTranslationWordData
	{
		private readonly string m_strWord;
		private readonly List<ReverseInterlinearOriginalWordData> m_listOriginalWords;

		/// <summary>
		/// Initializes a new instance of the <see cref="ReverseInterlinearTranslationWordData"/> class.
		/// </summary>
		/// <param name="strWord">The word in the translation text.</param>
		public ReverseInterlinearTranslationWordData(string strWord)
		{
			m_strWord = strWord;
			// Starts empty; original words are added afterwards by the index provider in mapping
			// order.
			m_listOriginalWords = new List<ReverseInterlinearOriginalWordData>();
		}

		/// <summary>
		/// Gets the word in the translation text.
		/// </summary>
		/// <value>The word.</value>
		public string Word
		{
			get { return m_strWord; }
		}

		/// <summary>
		/// Gets the words in the original text that are associated with the word in the translation text.
		/// </summary>
		/// <value>
		/// The words in the original text that are associated with the word in the translation text.
		/// </value>
		public ReadOnlyCollection<ReverseInterlinearOriginalWordData> OriginalWords
		{
			// A new read-only wrapper is returned, but it reflects words added later, since it
			// wraps the same list.
			get { return m_listOriginalWords.AsReadOnly(); }
		}

		/// <summary>
		/// Internal so that only the index reader fills the list; callers see a read-only view.
		/// </summary>
		internal void AddOriginalWord(ReverseInterlinearOriginalWordData originalWordData)
		{
			m_listOriginalWords.Add(originalWordData);
		}
	}
}
