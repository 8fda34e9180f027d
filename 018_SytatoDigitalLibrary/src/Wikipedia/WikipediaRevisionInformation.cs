using Sytato.Utility;

namespace Sytato.DigitalLibrary.Wikipedia
{
	/// <summary>
	/// Information about a particular revision of a Wikipedia article
	/// </summary>
	public sealed class WikipediaRevisionInformation
	{
		/// <summary>
		/// Nothing is validated here; ArticleId throws later if the title is null or empty or the
		/// language is unset.
		/// </summary>
		internal WikipediaRevisionInformation(string title, int version, System.DateTime creationDate, LanguageName languageName)
		{
			m_title = title;
			m_version = version;
			m_creationDate = creationDate;
			m_languageName = languageName;
		}

		/// <summary>
		/// Gets the title of the wikipedia article.
		/// </summary>
		public string Title
		{
			get { return m_title; }
		}

		/// <summary>
		/// Gets the version of this revision.
		/// </summary>
		public int Version
		{
			get { return m_version; }
		}

		/// <summary>
		/// Gets the revision date of this revision.
		/// </summary>
		public System.DateTime CreationDate
		{
			get { return m_creationDate; }
		}

		/// <summary>
		/// Gets the language this Wikipeda article is written in.
		/// </summary>
		public LanguageName LanguageName
		{
			get { return m_languageName; }
		}

		/// <summary>
		/// Gets the article id built from the title and language.
		/// </summary>
		public string ArticleId
		{
			// Computed on each read, so it throws when the title is empty or the language name is
			// the default value.
			get { return WikipediaUtility.GetArticleId(m_title, m_languageName); }
		}

		readonly string m_title;
		readonly int m_version;
		readonly System.DateTime m_creationDate;
		readonly LanguageName m_languageName;
	}
}
