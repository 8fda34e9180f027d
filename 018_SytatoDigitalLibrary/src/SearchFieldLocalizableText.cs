using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Generic field that contain text that can be localized.
	/// </summary>
	public class SearchFieldLocalizableText
	{
		private readonly string m_strText;
		private readonly LanguageName m_language;

		public SearchFieldLocalizableText(string strText, LanguageName language)
		{
			// Text is never null, so consumers can read Text without a null check; Language is not
			// checked.
			if (strText == null)
				throw new ArgumentNullException(nameof(strText));

			m_strText = strText;
			m_language = language;
		}

		/// <summary>
		/// The actual text.
		/// </summary>
		public string Text
		{
			get { return m_strText; }
		}

		/// <summary>
		/// The language the text is in.
		/// </summary>
		public LanguageName Language
		{
			get { return m_language; }
		}
	}
}
