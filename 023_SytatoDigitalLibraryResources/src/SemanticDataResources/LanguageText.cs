using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
	/// <summary>
	/// Localized text.
	/// </summary>
	public class LanguageText
	{
		private readonly LanguageName m_language;
		private readonly string m_strText;

		public LanguageText(string strLanguage, string strText)
			: this(new LanguageName(strLanguage), strText)
		{ }

		/// <summary>
		/// The text is checked for null but the language is not, so an empty text is allowed.
		/// </summary>
		public LanguageText(LanguageName language, string strText)
		{
			strText.VerifyParameterIsNotNull("strText");
			m_language = language;
			m_strText = strText;
		}

		/// <summary>
		/// Gets the language of the text.
		/// </summary>
		/// <value>The language.</value>
		public LanguageName Language { get { return m_language; } }

		/// <summary>
		/// Gets the localized text.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get { return m_strText; } }
	}
}
