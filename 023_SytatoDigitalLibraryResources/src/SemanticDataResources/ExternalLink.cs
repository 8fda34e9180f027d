namespace Sytato.DigitalLibrary.Resources.SemanticDataResources {
	/// <summary>
	/// A link to a web page about a semantic data object (a row of its ExternalLinks table).
	/// </summary>
	public sealed class ExternalLink {
		public ExternalLink( string url, string title, string websiteTitle ) {
			m_url = url;
			m_title = title;
			m_websiteTitle = websiteTitle;
		}

		public string Url { get { return m_url; } }
		public string Title { get { return m_title; } }
		public string WebsiteTitle { get { return m_websiteTitle; } }

		private readonly string m_url;
		private readonly string m_title;
		private readonly string m_websiteTitle;
	}
}
