/*
 * Localizable search-field text with a flag marking it as a title. The base constructor rejects
 * null text.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public sealed class SearchFieldAlias : SearchFieldLocalizableText
	{
		private readonly bool m_isTitle;

		public SearchFieldAlias(string text, LanguageName language, bool isTitle)
			: base(text, language)
		{
			m_isTitle = isTitle;
		}

		public bool IsTitle

		{
			get { return m_isTitle; }
		}
	}
}
