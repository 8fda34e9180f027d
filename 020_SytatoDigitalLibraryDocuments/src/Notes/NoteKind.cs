namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// What a note is attached to.
	/// </summary>
	public enum NoteKind
	{
		None,
		Reference,
		TextRange,
		Headword,
		Unattached,
		Highlight,
	}
}
