namespace Sytato.Utility.WikiParser.PageWriters
{
	/// <summary>
	/// Configuration settings for the parser.
	/// </summary>
	public class HtmlWikiPageWriterSettings
	{
		///<summary>
		///  Initializes a new instance with the default heading section class format.
		///</summary>
		public HtmlWikiPageWriterSettings()
		{
			// The format receives the zero-based heading level, so a top-level heading gets the
			// class "Level0" and the next level down gets "Level1".
			this.HeadingSectionClassFormat = "Level{0}";
		}

		/// <summary>
		/// Gets or sets a value indicating whether RDFa support should be enabled in the HTML output.
		/// </summary>
		public bool RdfaEnabled { get; set; }

		/// <summary>
		/// Gets or sets the format to emit for class names on heading sections. The format string is passed the zero-based heading level.
		/// </summary>
		public string HeadingSectionClassFormat { get; set; }

		/// <summary>
		/// Gets or sets the value of the target attribute to emit for anchors that reference external links.
		/// </summary>
		/// <value>
		/// The value of the target attribute to emit for anchors that reference external links.
		/// When null, no target attribute will be emitted.
		/// </value>
		public string ExternalLinkTarget { get; set; }

		/// <summary>
		/// Gets or sets the value of the class attribute to emit for anchors that reference external links.
		/// </summary>
		/// <value>
		/// The value of the class attribute to emit for anchors that reference external links.
		/// When null, no class attribute will be emitted.
		/// </value>
		public string ExternalLinkClass { get; set; }
	}
}
