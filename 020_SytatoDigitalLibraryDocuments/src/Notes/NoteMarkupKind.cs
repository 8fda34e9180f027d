namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// How a note marks up its text: no markup, one of the built-in markups, a custom or named style, a colour;
	/// Removed and Renamed record that the note's style was deleted or renamed.
	/// </summary>
	public enum NoteMarkupKind
	{
		None,
		Highlight,
		Underline,
		DoubleUnderline,
		Glow,
		Custom,
		Color,
		Style,
		Removed,
		Renamed,
	}
}
