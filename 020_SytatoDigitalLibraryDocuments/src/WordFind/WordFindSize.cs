namespace Sytato.DigitalLibrary.Documents.WordFind
{
	/// <summary>
	/// The grid size of a word find (the sync contract's WordFindSize by name); its value is the number of words the
	/// puzzle takes (WordFindData casts it to a count), a multiple of the word list's three columns.
	/// </summary>
	public enum WordFindSize
	{
		Small = 12,
		Medium = 24,
		Large = 36,
	}
}
