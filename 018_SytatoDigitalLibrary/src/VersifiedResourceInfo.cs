/*
 * Immutable description of a versified resource: its id, title, abbreviation and language.
 */
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[PublicAPI]
	public sealed class VersifiedResourceInfo
	{
		public string ResourceId { get { return m_resourceId; } }
		public string Title { get { return m_title; } }
		public string Abbreviation { get { return m_abbreviation; } }
		public LanguageName Language { get { return m_language; } }

		/// <summary>
		/// Internal, so instances are created only inside this assembly; the values are stored
		/// without validation.
		/// </summary>
		internal VersifiedResourceInfo(string resourceId, string title, string abbreviation, LanguageName language)
		{
			m_resourceId = resourceId;
			m_title = title;
			m_abbreviation = abbreviation;
			m_language = language;
		}

		private readonly string m_resourceId;
		private readonly string m_title;
		private readonly string m_abbreviation;
		private readonly LanguageName m_language;
	}
}
