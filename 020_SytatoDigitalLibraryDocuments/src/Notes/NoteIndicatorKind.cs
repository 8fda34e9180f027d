namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// The icon that marks a note in the text.
	/// </summary>
	public enum NoteIndicatorKind
	{
		Box,
		Circle,
		Exclamation,
		Hidden,
		Question,
		Star,
		Triangle,
		X,
	}
}
