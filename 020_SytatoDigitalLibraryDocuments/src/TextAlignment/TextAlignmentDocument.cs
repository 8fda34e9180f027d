namespace Sytato.DigitalLibrary.Documents.TextAlignment
{
	/// <summary>
	/// A text alignment document; its manager stores no content for it yet, so it loads, saves and
	/// indexes nothing beyond its document info.
	/// </summary>
	public sealed class TextAlignmentDocument : Document
	{
		/// <summary>
		/// The DocumentKind instance for this type of document.
		/// </summary>
		public static readonly DocumentKind DocumentKind = new StandardDocumentKind("TextAlignment", dm => new TextAlignmentManager(dm));

		public TextAlignmentDocument(DocumentInfo info)
			: base(info)
		{
		}
	}
}
