namespace Sytato.DigitalLibrary.Documents.WordFind
{
	/// <summary>
	/// How a word find shows its words (the sync contract's WordFindDisplay by name).
	/// </summary>
	public enum WordListDisplay
	{
		WordList,
		Grouped,
	}
}
