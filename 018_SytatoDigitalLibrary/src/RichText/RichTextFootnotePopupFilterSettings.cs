namespace Sytato.DigitalLibrary.RichText
{
	/// <summary>
	/// What the footnote popup filter does with the popup links it meets: remove the ones that only
	/// indicate a child footnote, or keep them all to find the note.
	/// </summary>
	public enum RichTextFootnotePopupFilterSettings
	{
		RemoveChildFootnoteIndicators,
		FindNote,
	}
}
