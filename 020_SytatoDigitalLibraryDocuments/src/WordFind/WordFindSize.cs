namespace Sytato.DigitalLibrary.Documents.WordFind
{
	/// <summary>
	/// The grid size of a word find (the sync contract's WordFindSize by name).
	/// </summary>
	public enum WordFindSize
	{
		Small,
		Medium,
		Large,
	}
}
