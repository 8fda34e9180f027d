namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>
	/// The forms a citation is rendered in.
	/// </summary>
	public enum CitationStyle
	{
		Bibliographic,
		Footnote,
		Inline,
		Short,
		RichTextFootNote,
	}
}
