/*
 * Immutable pairing of a language with a piece of text, where the string constructor wraps its
 * language argument in a LanguageName and chains to the main constructor.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public class LanguageText
	{
		public LanguageText(string strLanguage, string strText)
			: this(new LanguageName(strLanguage), strText)
		{
		}
		public LanguageText(LanguageName language, string strText)
		{
			// Only the text is checked for null; the language value is stored exactly as given.
			if (strText == null)
				throw new System.ArgumentNullException("strText");

			m_language = language;
			m_strText = strText;
		}

		public LanguageName Language
		{
			get { return m_language; }
		}
		public string Text
		{
			get { return m_strText; }
		}

		private readonly LanguageName m_language;
		private readonly string m_strText;
	}
}
